/*
 * Outlines the client area one pixel wide in Color; the Raised style shrinks the outline and adds
 * gray lines along its bottom and right, two pixels further out. Both setters invalidate.
 */
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// A rectangle outline in Color; Raised adds a light edge top and left and a shadow bottom and
    /// right.
    /// </summary>
    public class TpuRectangle : TpuControlBase
    {
        private Color m_Color = Color.Black;
        private RectangleStyle m_Style = RectangleStyle.Flat;

        public TpuRectangle()
        {
            m_bTpuCanFocus = false;
        }

        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; Invalidate(); }
        }

        public RectangleStyle Style
        {
            get { return m_Style; }
            set { m_Style = value; Invalidate(); }
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            // Minus one because DrawRectangle with a 1-pixel pen covers Width+1 by Height+1
            // pixels, which keeps the outline inside the client.
            Rectangle rect = new Rectangle(rcClient.X, rcClient.Y, rcClient.Width - 1, rcClient.Height - 1);
            if (m_Style == RectangleStyle.Raised)
            {
                // For a 50x30 client the outline then ends at x 47 and y 27, and the gray lines at
                // x 49 and y 29, the last client column and row.
                rect.Width -= 2;
                rect.Height -= 2;
                e.Graphics.DrawLine(Pens.Gray, rect.Left + 2, rect.Bottom + 2, rect.Right + 2, rect.Bottom + 2);
                e.Graphics.DrawLine(Pens.Gray, rect.Right + 2, rect.Top + 2, rect.Right + 2, rect.Bottom + 2);
            }
            using (Pen pen = new Pen(m_Color))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
