/*
 * Implements a numeric keypad on top of TpuPad. The constructor lays out sixteen buttons in five
 * rows and links each button to its four navigation neighbours. OnEnter then edits a text buffer
 * according to the current button. The buffer _value, the cursor and the selection come from the
 * base pad and are shared by SetValue, SetDot, SetPlusMinus and the left/right keys, and each of
 * these ends by moving the cursor and collapsing or adjusting the selection. Setting Value loads a
 * number as text with all of it selected, so the first digit typed replaces it, and reading Value
 * parses the text back. DrawButtonSymbol paints the arrow and delete glyphs itself and leaves all
 * other buttons to the base class.
 */
using System;
using System.Drawing;
using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Convert;
using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuNumPad : TpuPad
    {
        /// <summary>
        /// The member order fixes the numbers: n0..n9 are 0..9, then plusMinus 10, dot 11, left 12,
        /// delete 13, right 14, ok 15. OnEnter relies on each digit button's id being its own
        /// digit.
        /// </summary>
        internal enum ButtonType
        {
            n0,
            n1,
            n2,
            n3,
            n4,
            n5,
            n6,
            n7,
            n8,
            n9,
            plusMinus,
            dot,
            left,
            delete,
            right,
            ok,
            dummy
        }

        /// <summary>
        /// Matches each button by its current Name, so a button is renamed only while its name
        /// still equals one of the four keys; of the buttons the constructor creates, only "OK" is
        /// among them.
        /// </summary>
        internal void SetResources(Paint.Resources.Resources resources)
        {
            foreach (Button button in _buttons)
            {
                switch (button.Name)
                {
                    case "Clear":
                        button.SetName(resources.GetString("Clear"));
                        break;
                    case "Revert":
                        button.SetName(resources.GetString("Revert"));
                        break;
                    case "OK":
                        button.SetName(resources.GetString("OK"));
                        break;
                    case "Cancel":
                        button.SetName(resources.GetString("Cancel"));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Stored and returned by Max and Min; the constructor starts both at double.MinValue.
        /// </summary>
        double _max;
        double _min;

        /// <summary>
        /// One entry per keypad row, each holding pairs whose first value steps across the row and
        /// whose second is the row's vertical position; the constructor reads them as [row][column,
        /// 0] and [row][column, 1].
        /// </summary>
        int[][,] _positions;

        public TpuNumPad()
        {
            _min = double.MinValue;
            _max = double.MinValue;

            // Cells are one, two and three columns wide (25, 50, 75) and 20 high. Rows start 21
            // apart (55, 76, 97, 118, 139), leaving one pixel between rows, while columns start 25
            // apart and touch.
            int wCell = 25;
            int wCell2 = 50;
            int wCell3 = 75;
            int hCell = 20;

            _positions = new int[5][,];
            _positions[0] = new int[3, 2] { { 6, 55 }, { 31, 55 }, { 56, 55 } };
            _positions[1] = new int[4, 2] { { 6, 76 }, { 31, 76 }, { 56, 76 }, { 81, 76 } };
            _positions[2] = new int[3, 2] { { 6, 97 }, { 31, 97 }, { 56, 97 } };
            _positions[3] = new int[4, 2] { { 6, 118 }, { 31, 118 }, { 56, 118 }, { 81, 118 } };
            _positions[4] = new int[3, 2] { { 6, 139 }, { 81, 139 }, { 106, 139 } };
            // The last four ids are the left, right, up and down neighbours, so navigation wraps.
            // For example, "1" goes left to "3", right to "2", up to OK and down to "4".
            _buttons.Add(new Button("1", (int)ButtonType.n1, _positions[0][0, 0], _positions[0][0, 1], wCell, hCell, (int)ButtonType.n3, (int)ButtonType.n2, (int)ButtonType.ok, (int)ButtonType.n4));
            _buttons.Add(new Button("2", (int)ButtonType.n2, _positions[0][1, 0], _positions[0][1, 1], wCell, hCell, (int)ButtonType.n1, (int)ButtonType.n3, (int)ButtonType.ok, (int)ButtonType.n5));
            _buttons.Add(new Button("3", (int)ButtonType.n3, _positions[0][2, 0], _positions[0][2, 1], wCell, hCell, (int)ButtonType.n2, (int)ButtonType.n1, (int)ButtonType.ok, (int)ButtonType.n6));
            _buttons.Add(new Button("4", (int)ButtonType.n4, _positions[1][0, 0], _positions[1][0, 1], wCell, hCell, (int)ButtonType.n6, (int)ButtonType.n5, (int)ButtonType.n1, (int)ButtonType.n7));
            _buttons.Add(new Button("5", (int)ButtonType.n5, _positions[1][1, 0], _positions[1][1, 1], wCell, hCell, (int)ButtonType.n4, (int)ButtonType.n6, (int)ButtonType.n2, (int)ButtonType.n8));
            _buttons.Add(new Button("6", (int)ButtonType.n6, _positions[1][2, 0], _positions[1][2, 1], wCell, hCell, (int)ButtonType.n5, (int)ButtonType.n4, (int)ButtonType.n3, (int)ButtonType.n9));
            _buttons.Add(new Button("7", (int)ButtonType.n7, _positions[2][0, 0], _positions[2][0, 1], wCell, hCell, (int)ButtonType.n9, (int)ButtonType.n8, (int)ButtonType.n4, (int)ButtonType.plusMinus));
            _buttons.Add(new Button("8", (int)ButtonType.n8, _positions[2][1, 0], _positions[2][1, 1], wCell, hCell, (int)ButtonType.n7, (int)ButtonType.n9, (int)ButtonType.n5, (int)ButtonType.n0));
            _buttons.Add(new Button("9", (int)ButtonType.n9, _positions[2][2, 0], _positions[2][2, 1], wCell, hCell, (int)ButtonType.n8, (int)ButtonType.n7, (int)ButtonType.n6, (int)ButtonType.dot));
            _buttons.Add(new Button("±", (int)ButtonType.plusMinus, _positions[3][0, 0], _positions[3][0, 1], wCell, hCell, (int)ButtonType.delete, (int)ButtonType.n0, (int)ButtonType.n7, (int)ButtonType.ok));
            _buttons.Add(new Button("0", (int)ButtonType.n0, _positions[3][1, 0], _positions[3][1, 1], wCell, hCell, (int)ButtonType.plusMinus, (int)ButtonType.dot, (int)ButtonType.n8, (int)ButtonType.ok));
            _buttons.Add(new Button(".", (int)ButtonType.dot, _positions[3][2, 0], _positions[3][2, 1], wCell, hCell, (int)ButtonType.n0, (int)ButtonType.delete, (int)ButtonType.n9, (int)ButtonType.ok));
            // The delete button is two cells wide, running from 81 to 131 on the fourth row, and
            // both its up and down neighbours are the left-arrow button.
            _buttons.Add(new Button("«", (int)ButtonType.delete, _positions[3][3, 0], _positions[3][3, 1], wCell2, hCell, (int)ButtonType.dot, (int)ButtonType.plusMinus, (int)ButtonType.left, (int)ButtonType.left));
            // OK is three cells wide and covers 6 to 81, which is why left and right start at 81
            // and 106 on the same row.
            _buttons.Add(new Button("OK", (int)ButtonType.ok, _positions[4][0, 0], _positions[4][0, 1], wCell3, hCell, (int)ButtonType.right, (int)ButtonType.left, (int)ButtonType.plusMinus, (int)ButtonType.n1));
            _buttons.Add(new Button("<", (int)ButtonType.left, _positions[4][1, 0], _positions[4][1, 1], wCell, hCell, (int)ButtonType.ok, (int)ButtonType.right, (int)ButtonType.delete, (int)ButtonType.delete));
            _buttons.Add(new Button(">", (int)ButtonType.right, _positions[4][2, 0], _positions[4][2, 1], wCell, hCell, (int)ButtonType.left, (int)ButtonType.ok, (int)ButtonType.delete, (int)ButtonType.delete));
        }

        internal double Value
        {
            get 
            {
                // Parses the buffer's text; if that throws, the exception is logged and 0 is
                // returned, so a failed parse reads the same as a typed zero.
                try
                {
                    return Convert.Convert.ToDouble(_value.ToString());
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    return 0;
                }
            }

            // Keeps the loaded text in _initValue, replaces the buffer with it and selects all of
            // it with the cursor at the end. For a four-character value the selection is 0..4 and
            // the cursor 4; typing 7 then makes SetValue remove those four characters, move the
            // cursor to 0 and append, leaving "7" with the cursor at 1.
            set
            {
                _initValue = Convert.Convert.ToString(value);

                _value = new System.Text.StringBuilder();
                _value.Append(Convert.Convert.ToString(value));

                _selectionStart = 0;
                _selectionEnd = _value.Length;
                SetCursor(_selectionEnd);
            }
        }

        internal double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        internal double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        /// <summary>
        /// Inserts one digit at the cursor, first deleting any selection so that typed digits
        /// overwrite selected text.
        /// </summary>
        private void SetValue(double value)
        {
            if (_selectionEnd != _selectionStart && _value.Length > 0)
            {
                if (_selectionEnd > _selectionStart)
                {
                    _value.Remove(_selectionStart, _selectionEnd - _selectionStart);
                    // The cursor moves back by the removed length, which puts it at the start of a
                    // forward selection that ended at the cursor.
                    SetCursor(_cursor - Math.Abs(_selectionEnd - _selectionStart));              
                }
                else
                {
                    _value.Remove(_selectionEnd, _selectionStart - _selectionEnd);
                }
            }

            // Either way the cursor then steps one place past the new digit and the selection
            // collapses there.
            if (_cursor < _value.Length)
            {
                _value.Insert(_cursor, Convert.Convert.ToString(value));
            }
            else
            {
                _value.Append(Convert.Convert.ToString(value));
            }

            SetCursor(_cursor + 1);
            SetSelection(_cursor, _cursor);
        }

        /// <summary>
        /// Toggles the decimal point. After clearing any selection the same way SetValue does, a
        /// press when a dot already exists removes that dot together with every character after it,
        /// and a press when there is no dot inserts one.
        /// </summary>
        private void SetDot()
        {
            if (_selectionEnd != _selectionStart && _value.Length > 0)
            {
                if (_selectionEnd > _selectionStart)
                {
                    _value.Remove(_selectionStart, _selectionEnd - _selectionStart);
                    SetCursor(_cursor - Math.Abs(_selectionEnd - _selectionStart));
                }
                else
                {
                    _value.Remove(_selectionEnd, _selectionStart - _selectionEnd);
                }
            }

            // Example: "12.34" gives pos 2, so three characters go and "12" is left. The cursor
            // moves back only one place however many characters were removed, and the method
            // returns before the selection is collapsed.
            int pos = _value.ToString().IndexOf('.');
            if (pos != -1)
            {
                _value.Remove(pos, _value.Length - pos);
                SetCursor(_cursor - 1);
                return;
            }
            else
            {
                if (_cursor < _value.Length)
                {
                    _value.Insert(_cursor, ".");
                    SetCursor(_cursor + 1);
                }
                else
                    if (_value.Length == 0)
                    {
                        // An empty buffer gets "0." and the cursor moves two places, so the text
                        // never starts with a bare dot; "12" with the cursor at 2 becomes "12."
                        // with the cursor at 3.
                        _value.Append("0.");
                        SetCursor(_cursor + 2);
                    }
                    else
                    {
                        _value.Append(".");
                        SetCursor(_cursor + 1);
                    }
            }
            SetSelection(_cursor, _cursor);
        }

        /// <summary>
        /// Makes OK the current button and repaints the whole pad, not only the display.
        /// </summary>
        internal void SetOkButton()
        {
            _button = GetButton((int)ButtonType.ok);
            Invalidate();
        }

        /// <summary>
        /// Acts on the current button, with digit buttons falling to the default case. Pressing OK
        /// changes nothing here and returns before the repaint; every other case repaints only
        /// _displayRectangle.
        /// </summary>
        internal void OnEnter()
        {
            switch ((ButtonType)_button.Type)
            {
                case ButtonType.plusMinus:
                    SetPlusMinus();
                    break;
                case ButtonType.dot:
                    SetDot();
                    break;
                case ButtonType.left:
                    SetCursor(_cursor - 1);
                    SetSelection(_cursor, _cursor);
                    break;
                case ButtonType.delete:
                    Delete();
                    break;
                case ButtonType.right:
                    SetCursor(_cursor + 1);
                    SetSelection(_cursor, _cursor);
                    break;
                case ButtonType.ok:
                    return;
                default:
                    SetValue(_button.Id);
                    break;
            }
            Invalidate(_displayRectangle);
        }

        /// <summary>
        /// Makes the "0" button current and repaints the whole pad.
        /// </summary>
        internal void SetDefaultSelection()
        {
            _button = GetButton((int)ButtonType.n0);
            Invalidate();
        }

        /// <summary>
        /// Adds or removes a leading minus and shifts the cursor along with the text. When a
        /// selection exists it is reset to run from 0 to the cursor, so a fully selected "12" with
        /// the cursor at 2 becomes "-12" selected 0..3 and stays fully selected.
        /// </summary>
        private void SetPlusMinus()
        {
            if (_value.ToString().StartsWith("-"))
            {
                _value.Remove(0, 1);
                SetCursor(_cursor - 1);
            }
            else
            {
                _value.Insert(0, "-");
                SetCursor(_cursor + 1);
            }
            if (_selectionStart != _selectionEnd) SetSelection(0, _cursor);
        }

        /// <summary>
        /// Nothing is drawn for a button whose rectangle misses the clip area. Otherwise the glyph
        /// is centred on the button and drawn with the disabled pen when the button is disabled.
        /// </summary>
        internal override void DrawButtonSymbol(DrawEventArgs e, Graphics graphics, Button button, System.Drawing.Rectangle rect, System.Drawing.Pen penEnabled, System.Drawing.Pen penDisabled)
        {
            if (!rect.IntersectsWith(e.ClipRectangle))
            {
                return;
            }

            int top = rect.Top + button.Height / 2;
            int left = rect.Left + button.Width / 2;

            System.Drawing.Pen pen;
            if (button.Enabled)
            {
                pen = penEnabled;
            }
            else
            {
                pen = penDisabled;
            }

            switch ((ButtonType)button.Type)
            {
                // The arrow's tip sits 3 pixels left of centre, and its shaft runs to 5 pixels
                // right of centre.
                case ButtonType.left:
                    //<
                    graphics.DrawLine(pen, left - 3, top, left, top - 3);
                    graphics.DrawLine(pen, left - 3, top, left, top + 3);
                    graphics.DrawLine(pen, left - 2, top, left + 5, top);
                    break;
                // Draws a 10-by-10 box around the centre, closed on the left by a point 10 pixels
                // left of centre, with a small cross of plus or minus 2 pixels inside it.
                case ButtonType.delete:
                    // _|x|<
                    graphics.DrawLine(pen, left + 5, top - 5, left + 5, top + 5);
                    graphics.DrawLine(pen, left + 5, top - 5, left - 5, top - 5);
                    graphics.DrawLine(pen, left - 5, top - 5, left - 10, top);
                    graphics.DrawLine(pen, left + 5, top + 5, left - 5, top + 5);
                    graphics.DrawLine(pen, left - 5, top + 5, left - 10, top);
                    graphics.DrawLine(pen, left - 2, top - 2, left + 2, top + 2);
                    graphics.DrawLine(pen, left + 2, top - 2, left - 2, top + 2);
                    break;
                case ButtonType.right:
                    //>
                    graphics.DrawLine(pen, left + 3, top, left, top - 3);
                    graphics.DrawLine(pen, left + 3, top, left, top + 3);
                    graphics.DrawLine(pen, left + 2, top, left - 5, top);
                    break;
                // All other buttons are left to the base implementation.
                default:
                    base.DrawButtonSymbol(e, graphics, button, rect, penEnabled, penDisabled);
                    break;
            }
            pen = null;
        }
    }
}
