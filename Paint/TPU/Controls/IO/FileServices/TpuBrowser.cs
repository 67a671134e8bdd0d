using System;
using System.Collections.Generic;
using System.Drawing;

using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.Logging;
using FileInfo = DRAVEVIO.Robotics.Paint.IO.FileServices.FileInfo;
using Filter = DRAVEVIO.Robotics.Paint.Controls.IO.FileServices.Filter;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices
{
    /// <summary>
    /// The entries of one folder below a root, read through file services: ".." (when below the
    /// root), the folders, then the files that match a filter. Up/Down move the cursor; Enter
    /// raises OnEnter, then opens the folder under the cursor.
    /// </summary>
    public class TpuBrowser : TpuScrollableControlBase
    {
        private static readonly StringFormat s_Format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center };

        private DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices m_FileServices;
        private string m_Root = "";
        private string m_Path = "";
        private readonly List<Filter> m_Filters = new List<Filter>();
        private readonly List<FileInfo> m_Entries = new List<FileInfo>();

        /// <summary>
        /// True when m_Entries[0] is "..": a FileInfo of the parent folder.
        /// </summary>
        private bool m_HasParent;
        private int m_Cursor = -1;
        private int m_FirstLine;

        public new event Handler<TpuBrowser> OnEnter;

        public TpuBrowser()
        {
            ScrollBars = enumScrollBars.Vertical;
        }

        /// <summary>
        /// Shows the root, given relative to the root of the file services ("" for that root).
        /// </summary>
        public void SetFileServices(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices, string root)
        {
            m_FileServices = fileServices;
            m_Root = Normalize(root);
            m_Path = m_Root;
            Reload();
        }

        /// <summary>
        /// The folder shown, relative to the root of the file services like FileInfo.Path. Null or
        /// "" is the browser's root; a path that is not below the root is taken relative to it.
        /// </summary>
        public string Path
        {
            get { return m_Path; }
            set
            {
                string path = Normalize(value);
                if (path.Length == 0)
                {
                    path = m_Root;
                }
                else if (!IsBelowRoot(path))
                {
                    path = DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices.Combine(m_Root, path);
                }
                m_Path = path;
                Reload();
            }
        }

        /// <summary>
        /// The entry under the cursor, or null. Setting an entry of the list moves the cursor to
        /// it; setting null clears the cursor; any other value changes nothing.
        /// </summary>
        public FileInfo Selection
        {
            get { return m_Cursor >= 0 && m_Cursor < m_Entries.Count ? m_Entries[m_Cursor] : null; }
            set
            {
                if (value == null)
                {
                    MoveCursor(-1);
                    return;
                }
                for (int i = m_HasParent ? 1 : 0; i < m_Entries.Count; i++)
                {
                    if (m_Entries[i].Path == Normalize(value.Path))
                    {
                        MoveCursor(i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Files are shown only when they match one of the filters; with none, all are shown.
        /// </summary>
        public void AddFilter(Filter filter)
        {
            m_Filters.Add(filter);
            Reload();
        }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
                case enumKeys.Up:
                    MoveCursor(m_Cursor > 0 ? m_Cursor - 1 : (m_Entries.Count > 0 ? 0 : -1));
                    return true;
                case enumKeys.Down:
                    MoveCursor(Math.Min(m_Cursor + 1, m_Entries.Count - 1));
                    return true;
                case enumKeys.Enter:
                    FileInfo selection = Selection;
                    Handler<TpuBrowser> handler = OnEnter;
                    if (handler != null)
                    {
                        handler(this);
                    }
                    if (selection != null && selection.IsDirectory && !IsDisposed)
                    {
                        Path = selection.Path;
                    }
                    return true;
            }
            return base.OnTpuKeyChar(tpuKey);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            EnsureVisible();
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Graphics graphics = e.Graphics;
            int rowHeight = RowHeight;
            int width = rcClient.Width - ScrollBarWidth;
            for (int i = m_FirstLine, y = rcClient.Top; i < m_Entries.Count && y < rcClient.Bottom; i++, y += rowHeight)
            {
                Rectangle rcRow = new Rectangle(rcClient.Left, y, width, rowHeight);
                Brush textBrush = GdiProxy.BlackBrush;
                if (i == m_Cursor)
                {
                    graphics.FillRectangle(TpuFocused ? SystemBrushes.Highlight : GdiProxy.LightGrayBrush, rcRow);
                    textBrush = TpuFocused ? SystemBrushes.HighlightText : GdiProxy.BlackBrush;
                }
                rcRow.Inflate(-2, 0);
                graphics.DrawString(EntryText(i), Font, textBrush, rcRow, s_Format);
            }
            DrawScrollBar(graphics, rcClient, m_FirstLine, VisibleRows, m_Entries.Count);
        }

        private string EntryText(int index)
        {
            if (index == 0 && m_HasParent)
            {
                return "..";
            }
            FileInfo entry = m_Entries[index];
            return entry.IsDirectory ? "[" + entry.Name + "]" : entry.Name;
        }

        /// <summary>
        /// Reads the folder again; the cursor goes to the first entry.
        /// </summary>
        private void Reload()
        {
            m_Entries.Clear();
            m_HasParent = m_Path != m_Root;
            if (m_HasParent)
            {
                int slash = m_Path.LastIndexOf('/');
                m_Entries.Add(new FileInfo(slash < 0 ? "" : m_Path.Substring(0, slash), true));
            }
            if (m_FileServices != null)
            {
                try
                {
                    foreach (FileInfo entry in m_FileServices.GetEntries(m_Path))
                    {
                        if (entry.IsDirectory || Matches(entry.Name))
                        {
                            m_Entries.Add(entry);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A folder that cannot be read shows empty (but for "..").
                    Log.Exception(ex);
                }
            }
            m_FirstLine = 0;
            MoveCursor(m_Entries.Count > 0 ? 0 : -1);
        }

        private bool Matches(string name)
        {
            if (m_Filters.Count == 0)
            {
                return true;
            }
            foreach (Filter filter in m_Filters)
            {
                if (filter.Matches(name))
                {
                    return true;
                }
            }
            return false;
        }

        private void MoveCursor(int index)
        {
            m_Cursor = index;
            EnsureVisible();
            Invalidate();
        }

        private int RowHeight
        {
            get { return Font.Height + 2; }
        }

        private int VisibleRows
        {
            get { return Math.Max(1, ClientSize.Height / RowHeight); }
        }

        private void EnsureVisible()
        {
            int visible = VisibleRows;
            if (m_Cursor >= 0 && m_Cursor < m_FirstLine)
            {
                m_FirstLine = m_Cursor;
            }
            else if (m_Cursor >= m_FirstLine + visible)
            {
                m_FirstLine = m_Cursor - visible + 1;
            }
            m_FirstLine = Math.Max(0, Math.Min(m_FirstLine, m_Entries.Count - visible));
        }

        private bool IsBelowRoot(string path)
        {
            return m_Root.Length == 0 || path == m_Root || path.StartsWith(m_Root + "/", StringComparison.Ordinal);
        }

        private static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }
    }
}
