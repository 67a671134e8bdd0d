/*
 * Holds one character together with a visibility flag; a new instance starts visible, and ToString
 * gives just the character. Button.SetDecorator copies these two values into a button's name and
 * enabled state.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Drawing;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    internal struct CharDecorator
    {
        private char _value;
        private bool _visible;

        public CharDecorator(char value)
        {
            _visible = true;
            _value = value;
        }
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }
        public char Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
