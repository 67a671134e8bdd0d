using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// One entry of a TpuListView.
    /// </summary>
    public class TpuListViewItem
    {
        public string Text { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// Index into the list view's ImageList; -1 for no image.
        /// </summary>
        public int ImageIndex { get; set; } = -1;

        /// <summary>
        /// Index into the list view's ImageList of an image drawn over the item's image; -1 for
        /// none.
        /// </summary>
        public int OverlayIndex { get; set; } = -1;
    }

    /// <summary>
    /// Items with a 32x32 icon each, as a grid of thumbnails or as one item a line. The pendant
    /// keys move the cursor; Enter raises OnEnter.
    /// </summary>
    public class TpuListView : TpuScrollableControlBase
    {
        public enum ViewModes
        {
            /// <summary>
            /// Cells of about 80x64 side by side: the icon centred on top, the text below.
            /// </summary>
            Thumbnails,
            /// <summary>
            /// One item a line: the icon at the left, the text after it.
            /// </summary>
            SmallIcons
        }

        public delegate void TpuListView_OnEnter();

        /// <summary>
        /// Enter pressed on an item; Items[Cursor] is that item. Not raised for an empty list.
        /// </summary>
        public new event TpuListView_OnEnter OnEnter;

        private const int IconSize = 32;
        private const int ThumbnailWidth = 80;

        private static readonly Brush s_HighlightBrush = new SolidBrush(Color.LightBlue);

        private TpuListViewItemCollection m_Items;
        private ViewModes m_ViewMode = ViewModes.Thumbnails;
        private ImageList m_ImageList;
        private int m_Spacing;
        private int m_Cursor;
        /// <summary>
        /// First visible line of items.
        /// </summary>
        private int m_TopRow;

        public TpuListView()
        {
            m_Items = new TpuListViewItemCollection(this);
        }

        public TpuListViewItemCollection Items
        {
            get { return m_Items; }
        }

        public ViewModes ViewMode
        {
            get { return m_ViewMode; }
            set { m_ViewMode = value; EnsureCursorVisible(); Invalidate(); }
        }

        public ImageList ImageList
        {
            get { return m_ImageList; }
            set { m_ImageList = value; Invalidate(); }
        }

        /// <summary>
        /// Pixels between neighbouring items.
        /// </summary>
        public int Spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = Math.Max(0, value); EnsureCursorVisible(); Invalidate(); }
        }

        /// <summary>
        /// Index of the current item; 0 for an empty list.
        /// </summary>
        public new int Cursor
        {
            get { return m_Cursor; }
        }

        public void RemoveAll()
        {
            m_Items.Clear();
        }

        private int ContentWidth
        {
            get { return Math.Max(1, ClientRectangle.Width - ScrollBarWidth); }
        }

        /// <summary>
        /// Items side by side: as many thumbnails as fit, or one.
        /// </summary>
        private int ItemsPerRow
        {
            get
            {
                if (m_ViewMode == ViewModes.SmallIcons)
                {
                    return 1;
                }
                return Math.Max(1, (ContentWidth + m_Spacing) / (ThumbnailWidth + m_Spacing));
            }
        }

        /// <summary>
        /// Thumbnails share the width; their height leaves room for two lines of text.
        /// </summary>
        private Size ItemSize
        {
            get
            {
                if (m_ViewMode == ViewModes.SmallIcons)
                {
                    return new Size(ContentWidth, Math.Max(IconSize, Font.Height) + 4);
                }
                int perRow = ItemsPerRow;
                return new Size((ContentWidth - (perRow - 1) * m_Spacing) / perRow, Math.Max(64, IconSize + 4 + 2 * Font.Height));
            }
        }

        private int VisibleRows
        {
            get { return Math.Max(1, (ClientRectangle.Height + m_Spacing) / (ItemSize.Height + m_Spacing)); }
        }

        /// <summary>
        /// Called by Items after a change.
        /// </summary>
        private void ItemsChanged()
        {
            m_Cursor = Math.Max(0, Math.Min(m_Cursor, m_Items.Count - 1));
            EnsureCursorVisible();
            Invalidate();
        }

        private void EnsureCursorVisible()
        {
            int perRow = ItemsPerRow;
            int row = m_Cursor / perRow;
            int visible = VisibleRows;
            if (row < m_TopRow)
            {
                m_TopRow = row;
            }
            else if (row >= m_TopRow + visible)
            {
                m_TopRow = row - visible + 1;
            }
            int rows = (m_Items.Count + perRow - 1) / perRow;
            m_TopRow = Math.Max(0, Math.Min(m_TopRow, rows - visible));
        }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            if (m_Items.Count == 0)
            {
                return false;
            }
            int cursor;
            switch (tpuKey.KeyData)
            {
                case enumKeys.Left:
                    cursor = m_Cursor - 1;
                    break;
                case enumKeys.Right:
                    cursor = m_Cursor + 1;
                    break;
                case enumKeys.Up:
                    cursor = m_Cursor - ItemsPerRow;
                    break;
                case enumKeys.Down:
                    cursor = m_Cursor + ItemsPerRow;
                    break;
                case enumKeys.Enter:
                    if (OnEnter != null)
                    {
                        OnEnter();
                    }
                    return true;
                default:
                    return false;
            }
            m_Cursor = Math.Max(0, Math.Min(cursor, m_Items.Count - 1));
            EnsureCursorVisible();
            Invalidate();
            return true;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            EnsureCursorVisible();
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Graphics graphics = e.Graphics;
            int perRow = ItemsPerRow;
            Size size = ItemSize;
            int rows = (m_Items.Count + perRow - 1) / perRow;

            using (StringFormat format = new StringFormat())
            {
                format.Trimming = StringTrimming.EllipsisWord;
                if (m_ViewMode == ViewModes.Thumbnails)
                {
                    format.Alignment = StringAlignment.Center;
                }
                else
                {
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.LineAlignment = StringAlignment.Center;
                }
                for (int i = m_TopRow * perRow; i < m_Items.Count; i++)
                {
                    int x = rcClient.Left + (i % perRow) * (size.Width + m_Spacing);
                    int y = rcClient.Top + (i / perRow - m_TopRow) * (size.Height + m_Spacing);
                    if (y >= rcClient.Bottom)
                    {
                        break;
                    }
                    DrawItem(graphics, m_Items[i], new Rectangle(x, y, size.Width, size.Height), i == m_Cursor, format);
                }
            }
            DrawScrollBar(graphics, rcClient, m_TopRow, VisibleRows, rows);
        }

        private void DrawItem(Graphics graphics, TpuListViewItem item, Rectangle rcItem, bool current, StringFormat format)
        {
            if (current)
            {
                graphics.FillRectangle(s_HighlightBrush, rcItem);
            }
            Rectangle rcImage;
            Rectangle rcText;
            if (m_ViewMode == ViewModes.Thumbnails)
            {
                rcImage = new Rectangle(rcItem.Left + (rcItem.Width - IconSize) / 2, rcItem.Top + 2, IconSize, IconSize);
                rcText = Rectangle.FromLTRB(rcItem.Left + 2, rcImage.Bottom + 2, rcItem.Right - 2, rcItem.Bottom);
            }
            else
            {
                rcImage = new Rectangle(rcItem.Left + 2, rcItem.Top + (rcItem.Height - IconSize) / 2, IconSize, IconSize);
                rcText = Rectangle.FromLTRB(rcImage.Right + 4, rcItem.Top, rcItem.Right - 2, rcItem.Bottom);
            }
            DrawImage(graphics, item.ImageIndex, rcImage);
            DrawImage(graphics, item.OverlayIndex, rcImage);
            if (!string.IsNullOrEmpty(item.Text) && rcText.Width > 0 && rcText.Height > 0)
            {
                graphics.DrawString(item.Text, Font, GdiProxy.BlackBrush, rcText, format);
            }
        }

        /// <summary>
        /// Nothing for -1, an index outside the ImageList or no ImageList.
        /// </summary>
        private void DrawImage(Graphics graphics, int index, Rectangle rcImage)
        {
            if (m_ImageList != null && index >= 0 && index < m_ImageList.Images.Count)
            {
                // Images[index] returns a new copy each time.
                using (Image image = m_ImageList.Images[index])
                {
                    graphics.DrawImage(image, rcImage);
                }
            }
        }

        /// <summary>
        /// The items in insertion order. Adding or clearing repaints the view; changing an item
        /// does not (call TpuInvalidate).
        /// </summary>
        public class TpuListViewItemCollection : IEnumerable<TpuListViewItem>
        {
            private readonly TpuListView m_ListView;
            private readonly List<TpuListViewItem> m_Items = new List<TpuListViewItem>();

            internal TpuListViewItemCollection(TpuListView listView)
            {
                m_ListView = listView;
            }

            public TpuListViewItem this[int index]
            {
                get { return m_Items[index]; }
            }

            public int Count
            {
                get { return m_Items.Count; }
            }

            public void Add(TpuListViewItem item)
            {
                m_Items.Add(item);
                m_ListView.ItemsChanged();
            }

            public void Clear()
            {
                m_Items.Clear();
                m_ListView.ItemsChanged();
            }

            public IEnumerator<TpuListViewItem> GetEnumerator()
            {
                return m_Items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return m_Items.GetEnumerator();
            }
        }
    }
}
