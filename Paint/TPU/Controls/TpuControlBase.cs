using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    public enum BorderFrame
    {
        None,
        /// <summary>
        /// A black line around the control.
        /// </summary>
        Frame,
        /// <summary>
        /// A black line along the top edge only.
        /// </summary>
        Top
    }

    public enum RectangleStyle
    {
        Flat,
        Raised
    }

    public enum enumIndicatorType
    {
        None,
        Warning
    }

    public enum AccessibilityState
    {
        Accessible,
        Inaccessible,
        Locked
    }

    /// <summary>
    /// Base of the pendant's controls. Paints through DoDrawGraphics on its background: the
    /// parent window's background when Transparent, else BackColor; then the border frame. A
    /// control with m_bTpuCanFocus gets the pendant keys while it has the window's focus.
    /// </summary>
    public class TpuControlBase : Control
    {
        /// <summary>
        /// False: the control never takes the pendant key focus.
        /// </summary>
        protected bool m_bTpuCanFocus = true;

        protected ImageAttributes m_ImageAttributes = new ImageAttributes();

        private BorderFrame m_BorderFrame = BorderFrame.None;
        private bool m_Transparent;
        private bool m_TpuFocused;

        public TpuControlBase()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        public BorderFrame BorderFrame
        {
            get { return m_BorderFrame; }
            set { m_BorderFrame = value; Invalidate(); }
        }

        public bool Transparent
        {
            get { return m_Transparent; }
            set { m_Transparent = value; Invalidate(); }
        }

        public new bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        internal bool TpuCanFocus
        {
            get { return m_bTpuCanFocus && Visible && Enabled; }
        }

        /// <summary>
        /// Set by the window: the control has the pendant key focus.
        /// </summary>
        internal bool TpuFocused
        {
            get { return m_TpuFocused; }
            set { m_TpuFocused = value; Invalidate(); }
        }

        /// <summary>
        /// A control shows the skin through its window's background where it is Transparent;
        /// nothing of its own changes.
        /// </summary>
        public void SetSkin(TPU.Skin.Skin skin)
        {
        }

        public void TpuInvalidate()
        {
            Invalidate();
        }

        /// <summary>
        /// A pendant key for the focused control; true when the control used it.
        /// </summary>
        public virtual bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            return false;
        }

        /// <summary>
        /// Paints the content; e.ClipRectangle is the area being repainted.
        /// </summary>
        protected virtual void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle rcClient = ClientRectangle;
            TpuGuiBase parent = Parent as TpuGuiBase;
            if (m_Transparent && parent != null)
            {
                parent.TpuDrawBackground(graphics, rcClient, Location);
            }
            else
            {
                Color back = m_Transparent && Parent != null ? Parent.BackColor : BackColor;
                using (SolidBrush brush = new SolidBrush(back))
                {
                    graphics.FillRectangle(brush, rcClient);
                }
            }

            DoDrawGraphics(new DrawEventArgs(graphics, e.ClipRectangle), rcClient);

            switch (m_BorderFrame)
            {
                case BorderFrame.Frame:
                    graphics.DrawRectangle(GdiProxy.BlackPen, 0, 0, rcClient.Width - 1, rcClient.Height - 1);
                    break;
                case BorderFrame.Top:
                    graphics.DrawLine(GdiProxy.BlackPen, 0, 0, rcClient.Width - 1, 0);
                    break;
            }
            base.OnPaint(e);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
