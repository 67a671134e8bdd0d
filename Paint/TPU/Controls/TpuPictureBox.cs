/*
 * Paints Image centred in the client area at a size picked on each paint: a size given to
 * SetScaleSize wins, else Scale stretches it to the client size, else it keeps its own size; the
 * setters just store and invalidate.
 */
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// An image, centred. Scale fits it to the box; SetScaleSize fits it to a fixed size instead.
    /// </summary>
    public class TpuPictureBox : TpuControlBase
    {
        private Image m_Image;
        private bool m_Scale;
        /// <summary>
        /// Size.Empty means no fixed size, so SetScaleSize(0, 0) turns the fixed size off again.
        /// </summary>
        private Size m_ScaleSize = Size.Empty;

        public TpuPictureBox()
        {
            m_bTpuCanFocus = false;
        }

        public Image Image
        {
            get { return m_Image; }
            set { m_Image = value; Invalidate(); }
        }

        public new bool Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; Invalidate(); }
        }

        public void SetScaleSize(int width, int height)
        {
            m_ScaleSize = new Size(width, height);
            Invalidate();
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            if (m_Image == null)
            {
                return;
            }
            Size size = m_Image.Size;
            if (!m_ScaleSize.IsEmpty)
            {
                size = m_ScaleSize;
            }
            else if (m_Scale)
            {
                size = rcClient.Size;
            }
            // The offsets go negative when the drawn size is larger than the client: a 100-wide
            // image in a 60-wide box starts 20 pixels left of it.
            e.Graphics.DrawImage(m_Image, new Rectangle(rcClient.X + (rcClient.Width - size.Width) / 2, rcClient.Y + (rcClient.Height - size.Height) / 2, size.Width, size.Height));
        }
    }
}
