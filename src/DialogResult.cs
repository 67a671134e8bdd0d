/*
 * Dialog outcomes; Init, being zero, is what an unset field holds.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public enum DialogResult
    {
        Init = 0,
        OK,
        Cancel
    };
}
