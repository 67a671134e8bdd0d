/*
 * Draws the control's Text in the client area through one StringFormat, whose horizontal and
 * vertical placement the two alignment properties expose; each setter invalidates so the next
 * paint uses the new placement.
 */
using System.Drawing;

using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// Text on one line, or wrapped when it does not fit, placed by Alignment and LineAlignment.
    /// </summary>
    public class TpuLabel : TpuControlBase
    {
        /// <summary>
        /// One format object for the control's lifetime; the alignment properties read and write it
        /// directly, so it is their only state.
        /// </summary>
        private readonly StringFormat m_Format = new StringFormat();

        public TpuLabel()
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

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            Drawing.Drawing.DrawText(e.Graphics, Text, Font, GdiProxy.BlackBrush, rcClient, m_Format);
        }
    }
}
