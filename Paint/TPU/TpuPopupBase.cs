using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// Base of the pop-ups: shown centred over the window area, above all windows, with the keys
    /// until it finishes; then its owner's TpuPopupFinished runs.
    /// </summary>
    public class TpuPopupBase : TpuGuiBase
    {
        public TpuPopupBase()
        {
            Border = true;
        }

        /// <summary>
        /// A frame around the pop-up, inside its size; false leaves the whole size to the client
        /// area.
        /// </summary>
        protected bool Border
        {
            get { return BorderStyle != BorderStyle.None; }
            set { BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }
    }
}
