/*
 * A focusable pendant button that paints a vertical gradient face and a one-pixel outline, blue
 * with a black outline while it holds the key focus and white-to-grey with a grey outline
 * otherwise, with its text centred. Left and Right ask the parent window to focus the control at
 * the configured tab index, and Enter raises OnEnter.
 */
using System.Drawing;

using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
    /// <summary>
    /// A button of a pop-up. With the key focus, Left and Right move the focus to the TabIndex in
    /// TpuNavigateLeft or TpuNavigateRight (-1: none), and Enter raises OnEnter.
    /// </summary>
    public class TpuButton : TpuControlBase
    {
        /// <summary>
        /// Centres the text both ways; it is set up once in the constructor and reused on every
        /// paint.
        /// </summary>
        private readonly StringFormat m_Format = new StringFormat();

        /// <summary>
        /// Hides the inherited OnEnter member; handlers get this button and the key that raised the
        /// event.
        /// </summary>
        public new event Handler<TpuButton, TpuKeyEventArgs> OnEnter;

        public TpuButton(string text, Rectangle bounds)
        {
            Text = text;
            Bounds = bounds;
            // -1 means no neighbour, so Left and Right report the key as unused until these are
            // set.
            TpuNavigateLeft = -1;
            TpuNavigateRight = -1;
            m_Format.Alignment = StringAlignment.Center;
            m_Format.LineAlignment = StringAlignment.Center;
        }

        public int TpuNavigateLeft { get; set; }

        public int TpuNavigateRight { get; set; }

        public override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            TpuGuiBase parent = Parent as TpuGuiBase;
            switch (tpuKey.KeyData)
            {
                case enumKeys.Left:
                    // The key counts as used only when the parent is a TpuGuiBase, a target is set
                    // and TpuFocusTabIndex accepts it.
                    return parent != null && TpuNavigateLeft >= 0 && parent.TpuFocusTabIndex(TpuNavigateLeft);
                case enumKeys.Right:
                    return parent != null && TpuNavigateRight >= 0 && parent.TpuFocusTabIndex(TpuNavigateRight);
                case enumKeys.Enter:
                    // The local copy keeps the null check and the call on the same delegate.
                    Handler<TpuButton, TpuKeyEventArgs> enter = OnEnter;
                    if (enter != null)
                    {
                        enter(this, tpuKey);
                    }
                    // Enter is reported as used even when no handler is attached.
                    return true;
            }
            return false;
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);
            // One pixel smaller, so DrawRectangle's right and bottom edges stay inside: a 100x30
            // button is outlined from 0,0 to 99,29.
            Rectangle rect = new Rectangle(rcClient.X, rcClient.Y, rcClient.Width - 1, rcClient.Height - 1);
            if (TpuFocused)
            {
                Drawing.Drawing.GradientFill(e.Graphics, rect, Color.FromArgb(206, 221, 245), Color.FromArgb(173, 195, 232), FillDirection.Vertical);
            }
            else
            {
                Drawing.Drawing.GradientFill(e.Graphics, rect, Color.White, Color.FromArgb(207, 207, 207), FillDirection.Vertical);
            }
            e.Graphics.DrawRectangle(TpuFocused ? GdiProxy.BlackPen : GdiProxy.GrayPen, rect);
            Drawing.Drawing.DrawText(e.Graphics, Text, Font, GdiProxy.BlackBrush, rcClient, m_Format);
        }
    }
}
