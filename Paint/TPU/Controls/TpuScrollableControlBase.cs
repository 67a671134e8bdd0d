using System.Drawing;

using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// Base of the controls whose content can be longer than they are: they scroll with the
    /// pendant keys, and show a vertical bar when ScrollBars asks for one.
    /// </summary>
    public class TpuScrollableControlBase : TpuControlBase
    {
        /// <summary>
        /// NONE and None are two spellings of one value.
        /// </summary>
        public enum enumScrollBars
        {
            None,
            NONE = None,
            Vertical
        }

        private enumScrollBars m_ScrollBars = enumScrollBars.None;

        public enumScrollBars ScrollBars
        {
            get { return m_ScrollBars; }
            set { m_ScrollBars = value; Invalidate(); }
        }

        /// <summary>
        /// Width the content leaves free for the bar.
        /// </summary>
        protected int ScrollBarWidth
        {
            get { return m_ScrollBars == enumScrollBars.Vertical ? 6 : 0; }
        }

        /// <summary>
        /// Draws the vertical bar at the right edge when ScrollBars is Vertical and not all of the
        /// content fits: first is the first visible line of count lines, visible fit at once.
        /// </summary>
        protected void DrawScrollBar(Graphics graphics, Rectangle rcClient, int first, int visible, int count)
        {
            if (m_ScrollBars != enumScrollBars.Vertical || count <= visible || count <= 0)
            {
                return;
            }
            Rectangle track = new Rectangle(rcClient.Right - ScrollBarWidth, rcClient.Top, ScrollBarWidth, rcClient.Height);
            graphics.FillRectangle(GdiProxy.WhiteSmokeBrush, track);
            int top = track.Top + track.Height * first / count;
            int height = System.Math.Max(4, track.Height * visible / count);
            graphics.FillRectangle(GdiProxy.GrayBrush, track.Left + 1, top, track.Width - 2, height);
        }
    }
}
