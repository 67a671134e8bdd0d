/*
 * Keeps the items in the order they are added and paints five equal slots across the bar, the item
 * at position i in slot i. TpuApplication maps F2 to F6 onto positions 0 to 4 through GetItemAt,
 * so items past the fifth are kept but neither drawn nor chosen by a key.
 */
using System.Collections.Generic;
using System.Drawing;

using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.TpuShortcutBar
{
    /// <summary>
    /// The shortcut bar at the bottom of the screen: up to five items from the left, for F2 to F6.
    /// </summary>
    public class TpuShortcutMenu : TpuControlBase
    {
        private const int ItemCount = 5;

        private readonly List<TpuShortcut> m_Items = new List<TpuShortcut>();
        private readonly StringFormat m_Format = new StringFormat();

        public TpuShortcutMenu()
        {
            m_bTpuCanFocus = false;
            Size = new Size(320, 24);
            Font = new Font("Tahoma", 9F);
            m_Format.Alignment = StringAlignment.Center;
            m_Format.LineAlignment = StringAlignment.Center;
            m_Format.Trimming = StringTrimming.EllipsisCharacter;
        }

        public void AddSubItem(TpuShortcut item)
        {
            m_Items.Add(item);
            Invalidate();
        }

        /// <summary>
        /// The item of this ID, or null.
        /// </summary>
        public TpuShortcut GetItem(string id)
        {
            // With duplicate IDs, the first item added wins.
            return m_Items.Find(item => item.ID == id);
        }

        /// <summary>
        /// The item at this position from the left, or null.
        /// </summary>
        internal TpuShortcut GetItemAt(int index)
        {
            // For example, with three items F5 gives position 3, which returns null, so the key
            // does nothing.
            return index >= 0 && index < m_Items.Count ? m_Items[index] : null;
        }

        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            Graphics graphics = e.Graphics;
            Drawing.Drawing.GradientFill(graphics, rcClient, Color.WhiteSmoke, Color.Silver, FillDirection.Vertical);
            graphics.DrawLine(GdiProxy.BlackPen, rcClient.Left, rcClient.Top, rcClient.Right, rcClient.Top);
            // Integer division: 320 gives five slots of 64 pixels; for 322 the last 2 pixels get
            // only the gradient.
            int width = rcClient.Width / ItemCount;
            for (int i = 0; i < ItemCount; i++)
            {
                // Starts one pixel down so the black top line stays visible.
                Rectangle rect = new Rectangle(rcClient.Left + i * width, rcClient.Top + 1, width, rcClient.Height - 1);
                if (i > 0)
                {
                    // A separator goes before every slot but the first, inset 3 pixels at both
                    // ends.
                    graphics.DrawLine(GdiProxy.GrayPen, rect.Left, rect.Top + 3, rect.Left, rect.Bottom - 3);
                }
                TpuShortcut item = GetItemAt(i);
                if (item != null)
                {
                    // Disabled items are drawn gray; TpuApplication also ignores their F key.
                    // Texts too long for a slot end in an ellipsis.
                    graphics.DrawString(item.Text, Font, item.Enabled ? GdiProxy.BlackBrush : GdiProxy.GrayBrush, rect, m_Format);
                }
            }
        }
    }
}
