using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DRAVEVIO.Robotics.Paint.Drawing
{
    public enum FillDirection
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Drawing helpers shared by the controls.
    /// </summary>
    public static class Drawing
    {
        /// <summary>
        /// Size of the text without the padding GDI+ adds, rounded up. For one character of a
        /// fixed-width font this is the width of every character.
        /// </summary>
        public static Size MeasureStringEx(Graphics graphics, string text, Font font)
        {
            SizeF size = graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        public static void DrawText(Graphics graphics, string text, Font font, Brush brush, Rectangle rect, StringFormat format)
        {
            graphics.DrawString(text, font, brush, rect, format);
        }

        /// <summary>
        /// Fills the rectangle from the first colour to the second: top to bottom when Vertical,
        /// left to right when Horizontal. An empty rectangle draws nothing.
        /// </summary>
        public static void GradientFill(Graphics graphics, Rectangle rect, Color from, Color to, FillDirection direction)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            LinearGradientMode mode = direction == FillDirection.Vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
            using (LinearGradientBrush brush = new LinearGradientBrush(rect, from, to, mode))
            {
                graphics.FillRectangle(brush, rect);
            }
        }
    }

    /// <summary>
    /// Shared brushes and pens. They live as long as the program; users never dispose them.
    /// </summary>
    public static class GdiProxy
    {
        public static readonly Brush BlackBrush = new SolidBrush(Color.Black);
        public static readonly Brush WhiteBrush = new SolidBrush(Color.White);
        public static readonly Brush WhiteSmokeBrush = new SolidBrush(Color.WhiteSmoke);
        public static readonly Brush LightGrayBrush = new SolidBrush(Color.LightGray);
        public static readonly Brush GrayBrush = new SolidBrush(Color.Gray);

        public static readonly Pen BlackPen = new Pen(Color.Black);
        public static readonly Pen GrayPen = new Pen(Color.Gray);
        public static readonly Pen LightGrayPen = new Pen(Color.LightGray);
    }
}
