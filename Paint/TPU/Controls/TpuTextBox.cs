/*
 * Shows Text wrapped to the control's width and scrolled by whole lines: m_FirstLine is the top
 * line shown, Up and Down move it within the range CountLines measures, and painting shifts the
 * text up by that many line heights inside a clip. New text starts again at the first line, and
 * the scroll bar is drawn from the same counts.
 */
using System;
using System.Drawing;

using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// Wrapped text that Up and Down scroll by one line. It takes no key focus: its window hands
    /// it the arrow keys through OnTpuKeyChar.
    /// </summary>
    public class TpuTextBox : TpuScrollableControlBase
    {
        private readonly StringFormat m_Format = new StringFormat();
        private int m_FirstLine;

        public TpuTextBox()
        {
            m_bTpuCanFocus = false;
        }

        public StringAlignment Alignment
        {
            get { return m_Format.Alignment; }
            set { m_Format.Alignment = value; Invalidate(); }
        }

        public StringAlignment LineAlignment
        {
            get { return m_Format.LineAlignment; }
            set { m_Format.LineAlignment = value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            m_FirstLine = 0;
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Lines the text takes at the control's width, and how many fit at once.
        /// </summary>
        private void CountLines(Graphics graphics, out int count, out int visible)
        {
            int width = Math.Max(1, ClientSize.Width - ScrollBarWidth);
            int lineHeight = Math.Max(1, Font.Height);
            // The count is the measured height of the wrapped text over the font height, rounded
            // up: 50 pixels of text with a 16-pixel font gives 4 lines.
            count = (int)Math.Ceiling(graphics.MeasureString(Text, Font, width, m_Format).Height / lineHeight);
            visible = Math.Max(1, ClientSize.Height / lineHeight);
        }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            int count, visible;
            using (Graphics graphics = CreateGraphics())
            {
                CountLines(graphics, out count, out visible);
            }
            int first = m_FirstLine;
            if (tpuKey.KeyData == enumKeys.Up)
            {
                first = Math.Max(0, m_FirstLine - 1);
            }
            else if (tpuKey.KeyData == enumKeys.Down)
            {
                // Down stops once the last line reaches the bottom: with 10 lines and 4 visible
                // the top line goes no further than 6, and with fewer lines than fit it stays 0.
                first = Math.Max(0, Math.Min(m_FirstLine + 1, count - visible));
            }
            else
            {
                return false;
            }
            if (first != m_FirstLine)
            {
                m_FirstLine = first;
                Invalidate();
            }
            return true;
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            int count, visible;
            CountLines(e.Graphics, out count, out visible);
            // The rectangle starts m_FirstLine lines above the client and grows by the same
            // amount, so its bottom stays 2 pixels above the client's; the clip hides the lines
            // scrolled above.
            Rectangle rect = new Rectangle(rcClient.X + 2, rcClient.Y + 2 - m_FirstLine * Font.Height, rcClient.Width - 4 - ScrollBarWidth, rcClient.Height - 4 + m_FirstLine * Font.Height);
            e.Graphics.SetClip(rcClient);
            Drawing.Drawing.DrawText(e.Graphics, Text, Font, GdiProxy.BlackBrush, rect, m_Format);
            DrawScrollBar(e.Graphics, rcClient, m_FirstLine, visible, count);
        }
    }
}
