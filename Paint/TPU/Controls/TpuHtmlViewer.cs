// Stand-in: an HTML renderer is not rebuilt. TpuHtmlViewer shows the page's text without its
// markup (line breaks for <br>, paragraphs, headings, list items, table rows and divs), word-wrapped
// and scrollable line by line with the pendant keys.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;

using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// Shows the text of an HTML page, read through file services or set as Html.
    /// </summary>
    public class TpuHtmlViewer : TpuScrollableControlBase
    {
        private static readonly Regex s_Hidden = new Regex(@"<!--.*?-->|<(head|script|style)\b[^>]*>.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex s_LineBreak = new Regex(@"<br\b[^>]*>|</(p|h[1-6]|li|tr|div)\s*>", RegexOptions.IgnoreCase);
        private static readonly Regex s_ListItem = new Regex(@"<li\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex s_Tag = new Regex(@"<[^>]*>");
        private static readonly Regex s_Space = new Regex(@"\s+");

        private DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices m_FileServices;
        private string m_Html = "";
        private string m_Path = "";
        private List<string> m_Lines = new List<string>();

        /// <summary>
        /// m_Lines wrapped to m_WrapWidth; null when it must be wrapped again.
        /// </summary>
        private List<string> m_Wrapped;
        private int m_WrapWidth;
        private int m_FirstLine;

        public TpuHtmlViewer(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public void SetFileservices(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices)
        {
            m_FileServices = fileServices;
        }

        /// <summary>
        /// Shows a file, given relative to the root of the file services. A file that cannot be
        /// read is logged and leaves an empty page.
        /// </summary>
        public void LoadFile(string fileName)
        {
            try
            {
                if (m_FileServices == null)
                {
                    throw new InvalidOperationException("TpuHtmlViewer.LoadFile(" + fileName + "): no file services");
                }
                Html = m_FileServices.ReadText(fileName);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                Html = "";
            }
        }

        /// <summary>
        /// The page as given; it is shown as text without its markup.
        /// </summary>
        public string Html
        {
            get { return m_Html; }
            set
            {
                m_Html = value ?? "";
                m_Lines = ToLines(m_Html);
                m_Wrapped = null;
                m_FirstLine = 0;
                Invalidate();
            }
        }

        /// <summary>
        /// Base path of the page; kept only, since the text shows no images or links.
        /// </summary>
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
                case enumKeys.Up:
                    if (m_FirstLine > 0)
                    {
                        m_FirstLine--;
                        Invalidate();
                    }
                    return true;
                case enumKeys.Down:
                    if (m_FirstLine < MaxFirstLine())
                    {
                        m_FirstLine++;
                        Invalidate();
                    }
                    return true;
            }
            return base.OnTpuKeyChar(tpuKey);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            m_Wrapped = null;
            base.OnFontChanged(e);
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Graphics graphics = e.Graphics;
            List<string> lines = GetLines(graphics);
            int lineHeight = Font.Height;
            int visible = Math.Max(1, rcClient.Height / lineHeight);
            m_FirstLine = Math.Max(0, Math.Min(m_FirstLine, lines.Count - visible));
            for (int i = m_FirstLine, y = rcClient.Top; i < lines.Count && y < rcClient.Bottom; i++, y += lineHeight)
            {
                if (y + lineHeight > e.ClipRectangle.Top && y < e.ClipRectangle.Bottom)
                {
                    graphics.DrawString(lines[i], Font, GdiProxy.BlackBrush, rcClient.Left + 2, y, StringFormat.GenericTypographic);
                }
            }
            DrawScrollBar(graphics, rcClient, m_FirstLine, visible, lines.Count);
        }

        private int MaxFirstLine()
        {
            using (Graphics graphics = CreateGraphics())
            {
                int visible = Math.Max(1, ClientSize.Height / Font.Height);
                return Math.Max(0, GetLines(graphics).Count - visible);
            }
        }

        /// <summary>
        /// The display lines wrapped to the current width, wrapped again when the width or the
        /// font changed.
        /// </summary>
        private List<string> GetLines(Graphics graphics)
        {
            int width = Math.Max(1, ClientSize.Width - ScrollBarWidth - 4);
            if (m_Wrapped == null || m_WrapWidth != width)
            {
                m_Wrapped = new List<string>();
                m_WrapWidth = width;
                foreach (string line in m_Lines)
                {
                    Wrap(graphics, line, width, m_Wrapped);
                }
            }
            return m_Wrapped;
        }

        private void Wrap(Graphics graphics, string line, int width, List<string> output)
        {
            string current = "";
            foreach (string word in line.Split(' '))
            {
                string candidate = current.Length == 0 ? word : current + " " + word;
                if (current.Length > 0 && TextWidth(graphics, candidate) > width)
                {
                    output.Add(current);
                    candidate = word;
                }
                // A word wider than the line is broken between characters.
                while (candidate.Length > 1 && TextWidth(graphics, candidate) > width)
                {
                    int length = candidate.Length - 1;
                    while (length > 1 && TextWidth(graphics, candidate.Substring(0, length)) > width)
                    {
                        length--;
                    }
                    output.Add(candidate.Substring(0, length));
                    candidate = candidate.Substring(length);
                }
                current = candidate;
            }
            output.Add(current);
        }

        private int TextWidth(Graphics graphics, string text)
        {
            return Drawing.Drawing.MeasureStringEx(graphics, text, Font).Width;
        }

        /// <summary>
        /// The text of the page, one entry a line: hidden parts and tags dropped, entities
        /// decoded, white space collapsed, no empty lines at the start or the end and no two empty
        /// lines after each other.
        /// </summary>
        private static List<string> ToLines(string html)
        {
            string text = s_Hidden.Replace(html, "");
            text = s_Space.Replace(text, " ");
            text = s_LineBreak.Replace(text, "\n");
            text = s_ListItem.Replace(text, "- ");
            text = s_Tag.Replace(text, "");
            text = System.Net.WebUtility.HtmlDecode(text);

            List<string> lines = new List<string>();
            foreach (string raw in text.Split('\n'))
            {
                string line = s_Space.Replace(raw, " ").Trim();
                if (line.Length > 0 || (lines.Count > 0 && lines[lines.Count - 1].Length > 0))
                {
                    lines.Add(line);
                }
            }
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
            {
                lines.RemoveAt(lines.Count - 1);
            }
            return lines;
        }
    }
}
