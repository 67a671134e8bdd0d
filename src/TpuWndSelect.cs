/*
 * A selection dialog that holds a list of objects and shows each as one text row of a
 * single-column grid, rebuilt every time the window is activated. The chosen row's object is read
 * back when the window is deactivated. Each activation starts the result at Cancel. Enter on the
 * window or the grid's OnEnter event sets OK, and the grid event also finishes the window. Callers
 * fill Items and may preset Selection before activation, then read DialogResult and Selection
 * afterwards.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;

    using System.Collections;

    using DRAVEVIO.Robotics.Paint.Logging;
    using DRAVEVIO.Robotics.Paint.TPU.Controls;

    public class TpuWndSelect : TpuWindowBase
    {
        private DialogResult m_DialogResult;
        private List<object> m_lstItems;
        private object m_Selection;
        private IContainer components;
        private TpuRectangle tpuRectangle;
        private TpuLabel labelCaption;
        private TpuGrid listviewItems;

        /// <summary>
        /// Items are copied from the enumerable at construction. A null enumerable leaves the list
        /// empty, and an exception while enumerating is logged, keeping the items added before it.
        /// </summary>
        public TpuWndSelect(string title, string caption, IEnumerable iEnumerable)
            : this()
        {
            try
            {
                this.labelCaption.Text = caption;
                if (iEnumerable != null)
                {
                    foreach (var item in iEnumerable)
                    {
                        this.m_lstItems.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        public TpuWndSelect()
        {
            this.InitializeComponent();
            this.listviewItems.RowsHeader = 0;
            this.listviewItems.ColumnsHeader = 0;

            // The list is created here so that it exists before the parameterized constructor,
            // which chains to this one, adds items.
            this.m_lstItems = new List<object>();
        }

        public DialogResult DialogResult
        {
            get
            {
                return this.m_DialogResult;
            }
        }

        public List<object> Items
        {
            get
            {
                return this.m_lstItems;
            }
        }

        public object Selection
        {
            get
            {
                return this.m_Selection;
            }

            set
            {
                this.m_Selection = value;
            }
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();

            // Cancel is the default on each activation, so leaving without Enter reports Cancel.
            this.m_DialogResult = DialogResult.Cancel;

            // The grid is cleared and rebuilt from Items on every activation, so changes to Items
            // show the next time the window is activated.
            this.listviewItems.Items.Clear();
            this.listviewItems.SetSize(1, 0);
            this.listviewItems.Items.GetColumnInfo(0).Width = this.listviewItems.Width - 1;

            // Selection is cleared so that only deactivation sets it again; the old value is kept
            // just to find the row to highlight.
            object previousSelection = this.m_Selection;
            this.m_Selection = null;

            foreach (var item in this.m_lstItems)
            {
                int i = this.listviewItems.Items.AddRow()-1;
                // The Tag keeps the object itself, which TpuDeactivate reads back, while the row
                // shows its ToString text.
                this.listviewItems.Items[0, i].Tag = item;
                this.listviewItems.Items[0, i].Text = item.ToString();
                // The match uses reference equality (== on object), so an equal but distinct
                // object does not reselect its row; with no match the grid's current row is not
                // changed here.
                if (previousSelection == item)
                {
                    this.listviewItems.Row = i;
                }
            }
        }

        protected override void TpuDeactivate()
        {
            base.TpuDeactivate();

            // Reads the cell at the grid's current row; a null cell leaves Selection as the null
            // set during activation.
            var cell = this.listviewItems.Items[0, this.listviewItems.Row];
            if (cell == null)
            {
                return;
            }

            this.m_Selection = cell.Tag;
        }

        internal override bool TpuKeyDown(TpuKeyEventArgs keyCode)
        {
            // Only the result is recorded here, and the key is always passed on to the base
            // handler afterwards.
            if (keyCode.KeyData == enumKeys.Enter)
            {
                this.m_DialogResult = DialogResult.OK;
            }
            else if (keyCode.KeyData == enumKeys.Escape)
            {
                this.m_DialogResult = DialogResult.Cancel;
            }

            return base.TpuKeyDown(keyCode);
        }

        /// <summary>
        /// Wired to the grid's OnEnter in InitializeComponent. The selected object is not read here
        /// but later, in TpuDeactivate.
        /// </summary>
        private void listviewItems_OnEnter()
        {
            this.m_DialogResult = DialogResult.OK;
            this.TpuFinishWindow();
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TpuWndSelect));
            this.tpuRectangle = new TpuRectangle();
            this.labelCaption = new TpuLabel();
            this.listviewItems = new TpuGrid();
            this.SuspendLayout();
            // 
            // tpuRectangle
            // 
            this.tpuRectangle.Color = System.Drawing.Color.Black;
            this.tpuRectangle.DoubleBuffered = true;
            this.tpuRectangle.Location = new System.Drawing.Point(11, 11);
            this.tpuRectangle.Name = "tpuRectangle";
            this.tpuRectangle.Size = new System.Drawing.Size(298, 170);
            this.tpuRectangle.Style = RectangleStyle.Raised;
            this.tpuRectangle.TabIndex = 0;
            this.tpuRectangle.Text = "";
            this.tpuRectangle.Transparent = true;
            // 
            // labelCaption
            // 
            this.labelCaption.Alignment = System.Drawing.StringAlignment.Near;
            this.labelCaption.BackColor = System.Drawing.Color.White;
            this.labelCaption.BorderFrame = BorderFrame.None;
            this.labelCaption.DoubleBuffered = false;
            this.labelCaption.LineAlignment = System.Drawing.StringAlignment.Near;
            this.labelCaption.Location = new System.Drawing.Point(19, 19);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(282, 20);
            this.labelCaption.TabIndex = 1;
            this.labelCaption.Text = "Select:";
            this.labelCaption.Transparent = false;
            // 
            // listviewItems
            // 
            this.listviewItems.DoubleBuffered = true;
            this.listviewItems.Location = new System.Drawing.Point(19, 45);
            this.listviewItems.Name = "listviewItems";
            this.listviewItems.ScrollBars = TpuScrollableControlBase.enumScrollBars.None;
            this.listviewItems.Size = new System.Drawing.Size(282, 128);
            this.listviewItems.TabIndex = 2;
            this.listviewItems.Transparent = false;
            this.listviewItems.OnEnter += new TpuGrid.TpuGrid_OnEnter(this.listviewItems_OnEnter);
            // 
            // TpuWndSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.listviewItems);
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.tpuRectangle);
            this.Name = "TpuWndSelect";
            this.Size = new System.Drawing.Size(320, 192);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
