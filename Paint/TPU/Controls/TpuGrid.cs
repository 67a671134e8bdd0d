using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// A table of text cells, moved through by rows with the pendant keys. The first RowsHeader
    /// rows are headers: they stay at the top, drawn bold on grey, and never take the cursor.
    /// </summary>
    public class TpuGrid : TpuScrollableControlBase
    {
        public delegate void TpuGrid_OnEnter();

        /// <summary>
        /// cursor.Y is the row, cursor.X the column.
        /// </summary>
        public delegate void TpuGrid_OnCursorChanged(Point cursor);

        public new event TpuGrid_OnEnter OnEnter;

        /// <summary>
        /// The current row changed, by a key or from code. Not raised by Clear or SetSize.
        /// </summary>
        public new event TpuGrid_OnCursorChanged OnCursorChanged;

        private static readonly Brush s_HighlightBrush = new SolidBrush(Color.LightBlue);

        private TpuGridItems m_Items;
        private int m_RowsHeader;
        private int m_ColumnsHeader;
        private int m_Row;
        private int m_Column;
        /// <summary>
        /// First data row shown below the header rows.
        /// </summary>
        private int m_TopRow;
        private Color m_Background = Color.White;
        private bool m_WholeLineSelection;
        private ImageList m_ImageList;

        public TpuGrid()
        {
            m_Items = new TpuGridItems(this);
        }

        public TpuGridItems Items
        {
            get { return m_Items; }
        }

        public int RowsHeader
        {
            get { return m_RowsHeader; }
            set
            {
                m_RowsHeader = Math.Max(0, value);
                Row = m_Row;
                EnsureRowVisible();
                Invalidate();
            }
        }

        /// <summary>
        /// The first ColumnsHeader columns are drawn like header cells.
        /// </summary>
        public int ColumnsHeader
        {
            get { return m_ColumnsHeader; }
            set { m_ColumnsHeader = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>
        /// The current row, counted with the header rows. A value outside the data rows is moved
        /// to the nearest data row; with no data rows it is RowsHeader.
        /// </summary>
        public int Row
        {
            get { return m_Row; }
            set
            {
                int row = Math.Max(m_RowsHeader, Math.Min(value, m_Items.Rows - 1));
                if (row == m_Row)
                {
                    return;
                }
                m_Row = row;
                EnsureRowVisible();
                Invalidate();
                if (OnCursorChanged != null)
                {
                    OnCursorChanged(new Point(m_Column, m_Row));
                }
            }
        }

        /// <summary>
        /// The current column: the highlighted cell when WholeLineSelection is false.
        /// </summary>
        public int Column
        {
            get { return m_Column; }
            set { m_Column = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>
        /// Fill of the data cells; BackColor shows only outside the columns.
        /// </summary>
        public Color Background
        {
            get { return m_Background; }
            set { m_Background = value; Invalidate(); }
        }

        public bool WholeLineSelection
        {
            get { return m_WholeLineSelection; }
            set { m_WholeLineSelection = value; Invalidate(); }
        }

        /// <summary>
        /// Images of the cells' ImageIndex, drawn 16x16.
        /// </summary>
        public ImageList ImageList
        {
            get { return m_ImageList; }
            set { m_ImageList = value; Invalidate(); }
        }

        public void SetSize(int columns, int rows)
        {
            m_Items.SetSize(columns, rows);
        }

        private int RowHeight
        {
            get { return Font.Height + 4; }
        }

        private int VisibleDataRows
        {
            get { return Math.Max(1, (ClientRectangle.Height - m_RowsHeader * RowHeight) / RowHeight); }
        }

        /// <summary>
        /// Called by Items after rows or columns were added or removed. Moves the cursor into
        /// the data rows without raising OnCursorChanged; after Clear it is on RowsHeader.
        /// </summary>
        private void ItemsChanged()
        {
            m_Row = Math.Max(m_RowsHeader, Math.Min(m_Row, m_Items.Rows - 1));
            EnsureRowVisible();
            Invalidate();
        }

        private void EnsureRowVisible()
        {
            int visible = VisibleDataRows;
            if (m_Row < m_TopRow)
            {
                m_TopRow = m_Row;
            }
            else if (m_Row >= m_TopRow + visible)
            {
                m_TopRow = m_Row - visible + 1;
            }
            m_TopRow = Math.Max(m_RowsHeader, Math.Min(m_TopRow, m_Items.Rows - visible));
        }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
                case enumKeys.Up:
                    Row = m_Row - 1;
                    return true;
                case enumKeys.Down:
                    Row = m_Row + 1;
                    return true;
                case enumKeys.Enter:
                    if (OnEnter != null)
                    {
                        OnEnter();
                    }
                    return true;
            }
            return false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            EnsureRowVisible();
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Graphics graphics = e.Graphics;
            int rowHeight = RowHeight;
            int headers = Math.Min(m_RowsHeader, m_Items.Rows);
            int visible = VisibleDataRows;
            int right = rcClient.Right - ScrollBarWidth;

            using (Font bold = new Font(Font, FontStyle.Bold))
            using (Brush background = new SolidBrush(m_Background))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                int y = rcClient.Top;
                for (int r = 0; r < m_Items.Rows && y < rcClient.Bottom; r++)
                {
                    if (r >= headers && r < m_TopRow)
                    {
                        continue;
                    }
                    int x = rcClient.Left;
                    for (int c = 0; c < m_Items.Columns && x < right; c++)
                    {
                        int width = Math.Min(m_Items.GetColumnInfo(c).Width, right - x);
                        Rectangle rcCell = new Rectangle(x, y, width, rowHeight);
                        bool header = r < m_RowsHeader || c < m_ColumnsHeader;
                        bool selected = r == m_Row && (m_WholeLineSelection || c == m_Column);
                        Brush fill = selected ? s_HighlightBrush : header ? GdiProxy.LightGrayBrush : background;
                        graphics.FillRectangle(fill, rcCell);
                        DrawCell(graphics, m_Items[c, r], rcCell, header ? bold : Font, format);
                        x += width;
                    }
                    y += rowHeight;
                }
                Rectangle rcData = Rectangle.FromLTRB(rcClient.Left, rcClient.Top + headers * rowHeight, rcClient.Right, rcClient.Bottom);
                DrawScrollBar(graphics, rcData, m_TopRow - m_RowsHeader, visible, m_Items.Rows - m_RowsHeader);
            }
        }

        /// <summary>
        /// The cell's image (when it has one) at the left, then its text.
        /// </summary>
        private void DrawCell(Graphics graphics, TpuGridCell cell, Rectangle rcCell, Font font, StringFormat format)
        {
            Rectangle rcText = Rectangle.FromLTRB(rcCell.Left + 2, rcCell.Top, rcCell.Right - 2, rcCell.Bottom);
            if (m_ImageList != null && cell.ImageIndex >= 0 && cell.ImageIndex < m_ImageList.Images.Count)
            {
                // Images[index] returns a new copy each time.
                using (Image image = m_ImageList.Images[cell.ImageIndex])
                {
                    graphics.DrawImage(image, new Rectangle(rcText.Left, rcCell.Top + (rcCell.Height - 16) / 2, 16, 16));
                }
                rcText = Rectangle.FromLTRB(rcText.Left + 18, rcText.Top, rcText.Right, rcText.Bottom);
            }
            if (!string.IsNullOrEmpty(cell.Text) && rcText.Width > 0)
            {
                graphics.DrawString(cell.Text, font, GdiProxy.BlackBrush, rcText, format);
            }
        }

        /// <summary>
        /// One cell of the grid.
        /// </summary>
        public class TpuGridCell
        {
            public string Text { get; set; }

            public object Tag { get; set; }

            /// <summary>
            /// Index into the grid's ImageList; -1 for no image.
            /// </summary>
            public int ImageIndex { get; set; } = -1;
        }

        public class TpuGridColumnInfo
        {
            public int Width { get; set; } = 80;
        }

        /// <summary>
        /// The cells of a grid, row by row, header rows included.
        /// </summary>
        public class TpuGridItems
        {
            private readonly TpuGrid m_Grid;
            private readonly List<TpuGridCell[]> m_Rows = new List<TpuGridCell[]>();
            /// <summary>
            /// Can hold more entries than there are columns: GetColumnInfo of a column beyond the
            /// count keeps its width for a later SetSize.
            /// </summary>
            private readonly List<TpuGridColumnInfo> m_ColumnInfos = new List<TpuGridColumnInfo>();
            private int m_Columns;

            internal TpuGridItems(TpuGrid grid)
            {
                m_Grid = grid;
            }

            public int Columns
            {
                get { return m_Columns; }
            }

            public int Rows
            {
                get { return m_Rows.Count; }
            }

            /// <summary>
            /// The cell, or null when column or row is out of range.
            /// </summary>
            public TpuGridCell this[int column, int row]
            {
                get
                {
                    if (column < 0 || column >= m_Columns || row < 0 || row >= m_Rows.Count)
                    {
                        return null;
                    }
                    return m_Rows[row][column];
                }
            }

            public TpuGridColumnInfo GetColumnInfo(int column)
            {
                while (m_ColumnInfos.Count <= column)
                {
                    m_ColumnInfos.Add(new TpuGridColumnInfo());
                }
                return m_ColumnInfos[column];
            }

            /// <summary>
            /// Appends a row of empty cells; returns the new row count.
            /// </summary>
            public int AddRow()
            {
                m_Rows.Add(NewRow(null));
                m_Grid.ItemsChanged();
                return m_Rows.Count;
            }

            /// <summary>
            /// Removes all rows and columns, and puts the cursor on the first data row.
            /// </summary>
            public void Clear()
            {
                m_Rows.Clear();
                m_ColumnInfos.Clear();
                m_Columns = 0;
                m_Grid.ItemsChanged();
            }

            /// <summary>
            /// Keeps the cells that still fit and fills the rest with empty cells.
            /// </summary>
            public void SetSize(int columns, int rows)
            {
                m_Columns = Math.Max(0, columns);
                for (int r = 0; r < m_Rows.Count; r++)
                {
                    m_Rows[r] = NewRow(m_Rows[r]);
                }
                rows = Math.Max(0, rows);
                if (m_Rows.Count > rows)
                {
                    m_Rows.RemoveRange(rows, m_Rows.Count - rows);
                }
                while (m_Rows.Count < rows)
                {
                    m_Rows.Add(NewRow(null));
                }
                m_Grid.ItemsChanged();
            }

            /// <summary>
            /// A row of Columns cells, taking over those of old (may be null) that fit.
            /// </summary>
            private TpuGridCell[] NewRow(TpuGridCell[] old)
            {
                TpuGridCell[] row = new TpuGridCell[m_Columns];
                for (int c = 0; c < m_Columns; c++)
                {
                    row[c] = old != null && c < old.Length ? old[c] : new TpuGridCell();
                }
                return row;
            }
        }
    }
}
