using System.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Skin
{
    /// <summary>
    /// The look the windows share: a background image, or none.
    /// </summary>
    public class Skin
    {
        public Image Background { get; set; }
    }
}
