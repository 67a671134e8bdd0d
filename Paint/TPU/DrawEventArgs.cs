using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// What a control's DoDrawGraphics paints with: the graphics and the area being repainted.
    /// </summary>
    public class DrawEventArgs : EventArgs
    {
        public DrawEventArgs(Graphics graphics, Rectangle clipRectangle)
        {
            Graphics = graphics;
            ClipRectangle = clipRectangle;
        }

        public Graphics Graphics { get; private set; }

        public Rectangle ClipRectangle { get; private set; }
    }
}
