using System;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// The keys of the pendant. The capitalised and the Pascal-case names are two spellings of one
    /// key; F2 to F6 follow each other, so a shortcut's position is the key less F2.
    /// </summary>
    public enum enumKeys
    {
        NONE,
        UP,
        DOWN,
        LEFT,
        RIGHT,
        ENTER,
        ESC,
        F1,
        F2,
        F3,
        F4,
        F5,
        F6,
        HELP,
        MENU,
        SHIFT,
        CTRL,
        ALT,
        Up = UP,
        Down = DOWN,
        Left = LEFT,
        Right = RIGHT,
        Enter = ENTER,
        Escape = ESC,
        Shift = SHIFT
    }

    /// <summary>
    /// One pendant key event.
    /// </summary>
    public class TpuKeyEventArgs : EventArgs
    {
        public TpuKeyEventArgs(enumKeys keyData)
        {
            KeyData = keyData;
        }

        public enumKeys KeyData { get; private set; }
    }
}
