/*
 * Shows a title and a grid of items in a popup and lets the user pick one row. The constructor
 * fills the grid from any IEnumerable, one item per row, and spreads the cells of object[] items
 * across columns when the first item is an array. Each cell keeps the original object in Tag and
 * shows its ToString text. Selection reads and sets the current row through the column-0 Tag.
 * Pressing Enter on the grid is the path that sets DialogResult to OK before the window finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuPopupSelect : TpuPopupBase
    {
        /// <summary>
        /// Stays Cancel until gridItems_OnEnter sets it to OK.
        /// </summary>
        private DialogResult m_DialogResult;

        private IContainer components;
        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel lblTitle;
        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid gridItems;

        public DialogResult DialogResult
        {
            get { return m_DialogResult; }
        }

        public TpuPopupSelect()
        {
            InitializeComponent();

            m_DialogResult = DialogResult.Cancel;
        }

        public TpuPopupSelect(string label, System.Collections.IEnumerable iEnumerable)
            : this(label, iEnumerable, null)
        {
        }

        public TpuPopupSelect(string label, System.Collections.IEnumerable iEnumerable, string[] titles)
            : this()
        {
            if (label != null)
                lblTitle.Text = label;

            // Starts from one column, no rows and no headers, with that single column spanning the
            // grid's width.
            gridItems.RowsHeader = 0;
            gridItems.ColumnsHeader = 0;
            gridItems.SetSize(1, 0);
            gridItems.Items.GetColumnInfo(0).Width = gridItems.Width;

            if (titles != null && titles.Length > 0)
            {
                // Titles give one column each and fill row 0, which then becomes a header row;
                // data rows are appended after it.
                gridItems.SetSize(titles.Length, 1);
                for (int i = 0; i < titles.Length; i++)
                {
                    gridItems.Items[i, 0].Text = titles[i];
                }
                gridItems.RowsHeader = 1;
            }

            // Now fill the table
            if (iEnumerable != null)
            #region Fill table
            {
                System.Collections.IEnumerator enumerator = iEnumerable.GetEnumerator();
                try
                {
                    enumerator.Reset();
                }
                catch (NotSupportedException)
                {
                    // Iterators and queries can't reset; a new enumerator is at the start anyway.
                }

                // If we deal with a nested structure (array of array(s)),
                // we have to determine the width first.
                if (enumerator.MoveNext() && enumerator.Current is object[])
                {
                    int c;
                    // Only the first item decides the layout. The foreach below takes a fresh
                    // enumerator from iEnumerable, so this first item is still added as a row.
                    object[] data = enumerator.Current as object[];
                    for (c = 0; c < data.Length; c++)
                    {
                        // Integer division: three cells in a 263-pixel grid give columns 87 pixels
                        // wide.
                        gridItems.Items.GetColumnInfo(c).Width = gridItems.Width / data.Length;
                    }

                    foreach (object obj in iEnumerable)
                    {
                        data = obj as object[];
                        // AddRow's return value minus one is used as the index of the newly added
                        // row.
                        int row = gridItems.Items.AddRow() - 1;
                        if (data != null) // array of array??
                        {
                            // Cells beyond the grid's column count are dropped, and null cells are
                            // left empty.
                            for (c = 0; c < gridItems.Items.Columns && c < data.Length; c++)
                            {
                                if (data[c] != null)
                                {
                                    gridItems.Items[c, row].Tag = data[c];
                                    gridItems.Items[c, row].Text = data[c].ToString();
                                }
                            }
                        }
                        else
                        {
                            // An item that is not an array, inside a list that started with an
                            // array, fills column 0 only.
                            gridItems.Items[0, row].Tag = obj;
                            gridItems.Items[0, row].Text = obj.ToString();
                        }
                    }
                }
                else
                {
                    foreach (object p in iEnumerable)
                    {
                        int row = gridItems.Items.AddRow() - 1;
                        gridItems.Items[0, row].Tag = p;
                        gridItems.Items[0, row].Text = p.ToString();
                    }
                }
            }
            #endregion
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();
        }

        public object Selection
        {
            // Returns the object kept in column 0 of the current row; for array items this is the
            // first cell, not the whole array.
            get { return gridItems.Items[0, gridItems.Row].Tag; }
            set
            {
                #region Set selected values.
                // Linear search by Equals on the column-0 Tag: the first match becomes the current
                // row, and without a match Row stays as it was. A title row has no Tag and is
                // skipped.
                for (int r = 0; r < gridItems.Items.Rows; r++)
                {
                    if (gridItems.Items[0, r].Tag != null && gridItems.Items[0, r].Tag.Equals(value))
                    {
                        gridItems.Row = r;
                        break;
                    }
                }
                #endregion
            }
        }

        private void gridItems_OnEnter()
        {
            // This handler is attached to gridItems.OnEnter in InitializeComponent and is the only
            // place that sets OK.
            m_DialogResult = DialogResult.OK;

            TpuFinishWindow();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblTitle = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel();
            gridItems = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.Alignment = StringAlignment.Near;
            lblTitle.BackColor = Color.White;
            lblTitle.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            lblTitle.DoubleBuffered = false;
            lblTitle.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            lblTitle.LineAlignment = StringAlignment.Center;
            lblTitle.Location = new Point(6, 3);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(263, 16);
            lblTitle.TabIndex = 0;
            lblTitle.Transparent = true;
            // 
            // gridItems
            // 
            gridItems.BackColor = Color.White;
            gridItems.Background = Color.White;
            gridItems.Column = 0;
            gridItems.ColumnsHeader = 0;
            gridItems.DoubleBuffered = true;
            gridItems.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            gridItems.Location = new Point(6, 21);
            gridItems.Name = "gridItems";
            gridItems.Row = 0;
            gridItems.RowsHeader = 1;
            gridItems.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.None;
            gridItems.Size = new Size(263, 123);
            gridItems.TabIndex = 1;
            gridItems.Text = "gridItems";
            gridItems.Transparent = false;
            gridItems.WholeLineSelection = true;
            gridItems.OnEnter += new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid.TpuGrid_OnEnter(gridItems_OnEnter);
            // 
            // TpuPopupSelect
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(gridItems);
            Controls.Add(lblTitle);
            Name = "TpuPopupSelect";
            Size = new Size(275, 150);
            ResumeLayout(false);
        }
    }
}
