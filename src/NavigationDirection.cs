/*
 * Eleven navigation values: None, four directions, two page moves and four shifted directions.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public enum NavigationDirection
    {
        None,
        Up,
        Down,
        Left,
        Right,
        PageDown,
        PageUp,
        ShiftUp,
        ShiftDown,
        ShiftLeft,
        ShiftRight
    }
}
