/*
 * Draws and drives an on-screen entry pad: a caption, a one-line value field with cursor,
 * selection and horizontal scrolling, and a grid of buttons linked to their neighbours by Id.
 * Navigate either moves the highlighted button or, with the Shift directions, grows the selection
 * from the cursor. SetCursor, SetSelection, Delete and Clear edit the shared StringBuilder and the
 * index fields that DoDrawGraphics reads on each paint. Painting lays out the caption and value
 * field, fills each button row with a two-part gradient and draws every button over it, while a
 * timer toggles the cursor and repaints only its rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuPad : TpuControlBase
    {
        private readonly StringFormat _stringFormatLeft;
        private readonly StringFormat _stringFormatCenter;
        private Brush _backgroundBrush;
        private Brush _selectionFillBrush;
        private Brush _buttonUpperFillBrush;
        private Brush _buttonLowerFillBrush;
        private Brush _buttonSelectedFillBrush;
        private Brush _errorBrush;
        /// <summary>
        /// Shared brush from GdiProxy; Dispose does not release it.
        /// </summary>
        private Brush _textBrush = GdiProxy.BlackBrush;

        private Font _fontText;
        private Font _fontNumbers;

        /// <summary>
        /// Width and height of one character in the numbers font; every pixel position in the value
        /// field is a character index times this width.
        /// </summary>
        private Size _numberSize;

        private string _label = string.Empty;
        private int spacer5px = 5;

        /// <summary>
        /// Text being edited; Clear replaces it with a new builder rather than emptying this one.
        /// </summary>
        internal System.Text.StringBuilder _value;
        /// <summary>
        /// Selection bounds as character indices: start is the anchor and end moves with Shift
        /// navigation, so end may lie before start, and equal values mean no selection.
        /// </summary>
        internal int _selectionStart;
        internal int _selectionEnd;
        /// <summary>
        /// Caret position as a character index, kept between 0 and the value length by SetCursor.
        /// </summary>
        internal int _cursor;

        private bool _cursorVisible = true;
        private bool _cursorBlink;
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private int _timerInterval = 500;
        private Rectangle _rectCursor;
        /// <summary>
        /// Last direction passed to Navigate; because it starts as Right, the first Shift move
        /// re-anchors the selection at the cursor.
        /// </summary>
        private NavigationDirection _previousNavigationDirection = NavigationDirection.Right;

        internal List<Button> _buttons;
        /// <summary>
        /// Highlighted button; Navigate and GetNextEnabledButton dereference it, so it must hold a
        /// button from _buttons before navigating, and the constructor leaves it null.
        /// </summary>
        internal Button _button;
        internal string _initValue;

        private bool disposed;

        internal Rectangle _displayRectangle;
        /// <summary>
        /// Range of visible character indices when the value is wider than the field; -1 until a
        /// paint first computes it.
        /// </summary>
        private int _displayValueStart = -1;
        private int _displayValueEnd = -1;

        internal bool _password;
        private bool _error;

        /// <summary>
        /// Localizes the standard buttons by using their current Name as the resource key; a button
        /// whose name was already replaced, for example by an earlier call, no longer matches and
        /// keeps its text.
        /// </summary>
        internal void SetResources(DRAVEVIO.Robotics.Paint.Resources.Resources resources)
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
                }
            }
        }
        /// <summary>
        /// Creates the pad's own brushes and fonts, measures one character of the numbers font and
        /// starts the blink timer through CursorBlink.
        /// </summary>
        public TpuPad()
        {
            this.m_bTpuCanFocus = false;
            BorderFrame = BorderFrame.Frame;
            Name = "TpuNumPad";
            Size = new Size(131, 185);
            Transparent = false;
            DoubleBuffered = true;

            _backgroundBrush = GdiProxy.WhiteSmokeBrush;
            _selectionFillBrush = new SolidBrush(System.Drawing.Color.FromArgb(212, 208, 200));
            _buttonUpperFillBrush = new SolidBrush(System.Drawing.Color.FromArgb(238, 238, 238));
            _buttonLowerFillBrush = new SolidBrush(System.Drawing.Color.FromArgb(207, 207, 207));
            _buttonSelectedFillBrush = new SolidBrush(System.Drawing.Color.FromArgb(173, 195, 232));
            _errorBrush = new SolidBrush(System.Drawing.Color.LightSalmon);

            _fontText = new Font("Tahoma", 10, FontStyle.Regular);
            // Courier New is monospaced, so the single width measured below fits every character
            // in the value field.
            _fontNumbers = new Font("Courier New", 10, FontStyle.Regular);

            // The Graphics is needed only for the measurement and is disposed straight after it.
            Graphics g = CreateGraphics();
            _numberSize = Drawing.Drawing.MeasureStringEx(g, "X", _fontNumbers);
            g.Dispose();

            // this is used for drawing the caption and the display
            StringFormat fLeft = new StringFormat();
            fLeft.Alignment = StringAlignment.Near;
            fLeft.LineAlignment = StringAlignment.Center;
            _stringFormatLeft = fLeft;

            // this is used for drawing the buttons
            StringFormat fCenter = new StringFormat();
            fCenter.Alignment = StringAlignment.Center;
            fCenter.LineAlignment = StringAlignment.Center;
            _stringFormatCenter = fCenter;

            _buttons = new List<Button>();

            _value = new System.Text.StringBuilder();

            _timer.Interval = _timerInterval;
            _timer.Tick += new EventHandler(_timer_Tick);
            CursorBlink = true;
        }
        /// <summary>
        /// Each tick flips the cursor, so with the 500 ms interval it is shown for half a second
        /// and hidden for half a second.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            CursorVisible = !CursorVisible;
        }
        /// <summary>
        /// Releases only the brushes, fonts and timer the pad created; the text font is kept when
        /// it is the base Font, since that one was assigned through the Font setter. The disposed
        /// flag makes later calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (_selectionFillBrush != null)
                    {
                        _selectionFillBrush.Dispose();
                        _selectionFillBrush = null;
                    }
                    if (_buttonUpperFillBrush != null)
                    {
                        _buttonUpperFillBrush.Dispose();
                        _buttonUpperFillBrush = null;
                    }
                    if (_buttonLowerFillBrush != null)
                    {
                        _buttonLowerFillBrush.Dispose();
                        _buttonLowerFillBrush = null;
                    }
                    if (_buttonSelectedFillBrush != null)
                    {
                        _buttonSelectedFillBrush.Dispose();
                        _buttonSelectedFillBrush = null;
                    }
                    if (_errorBrush != null)
                    {
                        _errorBrush.Dispose();
                        _errorBrush = null;
                    }
                    if (_fontText != null && _fontText != base.Font)
                    {
                        _fontText.Dispose();
                        _fontText = null;
                    }
                    if (_fontNumbers != null)
                    {
                        _fontNumbers.Dispose();
                        _fontNumbers = null;
                    }
                    if (_timer != null)
                    {
                        if (_timer.Enabled)
                        {
                            _timer.Enabled = false;
                        }
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                this.disposed = true;
                base.Dispose(disposing);
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The pad's own font is released; an assigned font stays its owner's, and Dispose
                // leaves it alone.
                if (_fontText != base.Font)
                {
                    _fontText.Dispose();
                }
                base.Font = value;
                _fontText = value;
            }
        }
        public string Label { set { _label = value; } }
        /// <summary>
        /// Setting this invalidates only the last cursor rectangle, so blinking does not repaint
        /// the whole pad.
        /// </summary>
        private bool CursorVisible
        {
            get
            {
                return _cursorVisible;
            }
            set
            {
                _cursorVisible = value;
                Invalidate(_rectCursor);
            }
        }
        /// <summary>
        /// Turns the blink timer on or off; when turned off, the cursor stays in whichever state
        /// the last tick left it.
        /// </summary>
        public bool CursorBlink
        {
            get
            {
                return _cursorBlink;
            }
            set
            {
                _cursorBlink = value;
                _timer.Enabled = _cursorBlink;
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                _backgroundBrush = new SolidBrush(value);
            }
        }

        /// <summary>
        /// Linear search by Id; returns null when no button has that Id.
        /// </summary>
        internal Button GetButton(int id)
        {
            foreach (Button button in _buttons)
            {
                if (button.Id == id)
                {
                    return button;
                }
            }
            return null;
        }
        internal Button SelectedButton()
        {
            return _button;
        }
        /// <summary>
        /// Invalidates the highlighted button before and after the move, so both the old and the
        /// new highlight repaint. Left, Right, Up and Down move the highlight along the button
        /// links; ShiftLeft and ShiftRight keep the highlight and extend the text selection
        /// instead.
        /// </summary>
        internal void Navigate(NavigationDirection direction)
        {
            Invalidate(new Rectangle(_button.X, _button.Y, _button.Width, _button.Height));

            switch (direction)
            {
                case NavigationDirection.Left:
                    _button = GetNextEnabledButton(_button.Left, direction);
                    break;
                case NavigationDirection.Right:
                    _button = GetNextEnabledButton(_button.Right, direction);
                    break;
                case NavigationDirection.ShiftLeft:
                    // The first Shift move after a non-Shift move collapses the selection onto the
                    // cursor, making the cursor the anchor; later Shift moves extend from it.
                    // Example: cursor 3 and ShiftLeft twice give selection 3 to 1 with the cursor
                    // at 1.
                    if (_previousNavigationDirection.ToString().IndexOf("Shift") == -1)
                    {
                        SetSelection(_cursor, _cursor);
                    }

                    SelectLeft();
                    break;
                case NavigationDirection.ShiftRight:
                    if (_previousNavigationDirection.ToString().IndexOf("Shift") == -1)
                    {
                        SetSelection(_cursor, _cursor);
                    }

                    SelectRight();
                    break;
                case NavigationDirection.Up:
                    _button = GetNextEnabledButton(_button.Up, direction);
                    break;
                case NavigationDirection.Down:
                    _button = GetNextEnabledButton(_button.Down, direction);
                    break;
            }

            Invalidate(new Rectangle(_button.X, _button.Y, _button.Width, _button.Height));

            _previousNavigationDirection = direction;
        }
        /// <summary>
        /// Starts at the linked Id and keeps following links in the same direction past buttons
        /// that have an empty name or are disabled, stopping at a usable one or on getting back to
        /// the current button. Example: moving Right from button 1 onto disabled button 2, whose
        /// Right is 3, returns button 3 if it is enabled and named.
        /// </summary>
        internal Button GetNextEnabledButton(int id, NavigationDirection direction)
        {
            Button newButton = GetButton(id);

            while (_button.Id != newButton.Id && (newButton.Name.Length == 0 || !newButton.Enabled))
            {
                switch (direction)
                {
                    case NavigationDirection.Up:
                        newButton = GetButton(newButton.Up);
                        break;
                    case NavigationDirection.Down:
                        newButton = GetButton(newButton.Down);
                        break;
                    case NavigationDirection.Left:
                        newButton = GetButton(newButton.Left);
                        break;
                    case NavigationDirection.Right:
                        newButton = GetButton(newButton.Right);
                        break;
                }
            }

            return newButton;
        }
        /// <summary>
        /// Value field as laid out by the most recent paint; empty until the first paint.
        /// </summary>
        internal Rectangle DisplayRectangle
        {
            get
            {
                return _displayRectangle;
            }
        }
        /// <summary>
        /// Stores both bounds as given, without clamping or ordering them.
        /// </summary>
        internal void SetSelection(int start, int end)
        {
            _selectionStart = start;
            _selectionEnd = end;
        }
        /// <summary>
        /// Clamps to the range 0 to the value length; with "123", a position of 5 becomes 3 and -2
        /// becomes 0.
        /// </summary>
        internal virtual void SetCursor(int position)
        {
            _cursor = position;

            if (_cursor < 0)
            {
                _cursor = 0;
            }
            if (_cursor > _value.Length)
            {
                _cursor = _value.Length;
            }
        }
        /// <summary>
        /// Empties the value and resets the selection and cursor to 0.
        /// </summary>
        internal void Clear()
        {
            _value = new System.Text.StringBuilder();

            _selectionStart = 0;
            _selectionEnd = 0;

            SetCursor(0);
        }
        /// <summary>
        /// With a selection, removes the characters between the two bounds whatever their order and
        /// collapses selection and cursor to the lower bound; start 4 and end 1 remove three
        /// characters from index 1. Without a selection it removes the character before the cursor,
        /// like Backspace, and at cursor 0 or on an empty value nothing changes.
        /// </summary>
        protected virtual void Delete()
        {
            if (_value.Length > 0)
            {
                if (_selectionStart != _selectionEnd)
                {
                    int start;
                    if (_selectionEnd > _selectionStart)
                    {
                        start = _selectionStart;
                    }
                    else
                    {
                        start = _selectionEnd;
                    }

                    _value.Remove(start, Math.Abs(_selectionEnd - _selectionStart));

                    SetSelection(start, start);
                    SetCursor(start);
                }
                else if (_cursor > 0)
                {
                    _value.Remove(_cursor - 1, 1);
                    SetCursor(_cursor - 1);
                }
            }
        }
        /// <summary>
        /// Moves the selection end one character right, capped at the value length, and places the
        /// cursor on it.
        /// </summary>
        private void SelectRight()
        {
            _selectionEnd++;
            if (_selectionEnd > _value.ToString().Length)
            {
                _selectionEnd = _value.ToString().Length;
            }
            SetCursor(_selectionEnd);
        }
        /// <summary>
        /// Moves the selection end one character left, not below 0, and places the cursor on it.
        /// </summary>
        private void SelectLeft()
        {
            _selectionEnd--;
            if (_selectionEnd < 0)
            {
                _selectionEnd = 0;
            }
            SetCursor(_selectionEnd);
        }
        /// <summary>
        /// Paints in layout order: background, border, the caption at (5,5) with height 18, the
        /// value field 5 pixels below it with height 22, then selection, text, cursor, row
        /// backgrounds and buttons. Each part is drawn only if it meets the clip rectangle, so
        /// small invalidations such as the cursor blink redraw little.
        /// </summary>
        protected override void DoDrawGraphics(DrawEventArgs e, Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);

            if (!this.Visible)
            {
                // Ei ole näkyvä, painella turhaan
                return;
            }

            Graphics g = e.Graphics;

            // Back color
            if (e.ClipRectangle.IntersectsWith(rcClient))
            {
                g.FillRectangle(_backgroundBrush, rcClient);
            }

            // Border frame
            Rectangle rect = rcClient;
            rect.Inflate(-1, -1);
            if (rect.IntersectsWith(e.ClipRectangle))
            {
                g.DrawRectangle(GdiProxy.BlackPen, rect);
            }

            // Caption
            Rectangle rectCaption = new Rectangle(spacer5px, spacer5px, rcClient.Width - 2 * spacer5px, 18);
            if (rectCaption.IntersectsWith(e.ClipRectangle))
            {
                Drawing.Drawing.DrawText(g, _label, _fontText, _textBrush, rectCaption, _stringFormatLeft);
            }

            // Value
            Rectangle rectValue = new Rectangle(spacer5px, rectCaption.Bottom + spacer5px, rcClient.Width - 2 * spacer5px, 22);
            // Records the value field for the DisplayRectangle property, replacing it only when
            // the width differs.
            if (_displayRectangle.Width != rectValue.Width)
            {
                _displayRectangle = rectValue;
            }

            if (rectValue.IntersectsWith(e.ClipRectangle))
            {
                if (Error)
                {
                    g.FillRectangle(_errorBrush, rectValue);
                }
                else
                {
                    g.FillRectangle(GdiProxy.WhiteBrush, rectValue);
                }
            }
            // The field shrinks by 1 pixel for the black border and by 2 more for padding, leaving
            // the area used for selection, text and cursor.
            rectValue.Inflate(-1, -1);
            if (rectValue.IntersectsWith(e.ClipRectangle))
            {
                g.DrawRectangle(GdiProxy.BlackPen, rectValue);
            }
            rectValue.Inflate(-2, -2);
            rectValue.Height += 1;

            Rectangle selection = rectValue;

            // Selection pixels come from character indices times the character width, starting at
            // the lower bound; bounds 2 and 5 with width 8 start 16 pixels in and span 24, then
            // are cut off at the field's right edge.
            if (_selectionStart != _selectionEnd)
            {
                if (_selectionEnd > _selectionStart)
                {
                    selection.X += _selectionStart * _numberSize.Width;
                }
                else
                {
                    selection.X += _selectionEnd * _numberSize.Width;
                }

                selection.Width = Math.Abs((_selectionEnd - _selectionStart) * _numberSize.Width);

                if (selection.Right > rectValue.Right)
                {
                    selection.Width = rectValue.Right - selection.Left;
                }

                if (selection.IntersectsWith(e.ClipRectangle))
                {
                    g.FillRectangle(_selectionFillBrush, selection);
                }
            }

            Rectangle rectText = rectValue;

            // Calculate value to display
            string s = String.Empty;

            // In password mode each character is shown as one asterisk, so lengths and indices
            // stay the same as in the value.
            if (_password)
            {
                System.Text.StringBuilder sText = new System.Text.StringBuilder(_value.Length);
                for (int i = 0; i < _value.Length; i++)
                {
                    sText.Append("*");
                }
                s = sText.ToString();
            }
            else
            {
                s = _value.ToString();
            }

            // When the text does not fit, only maxValueDisplayLength characters from
            // _displayValueStart are drawn, and that window slides to keep the cursor in view; a
            // 100-pixel field with width 8 shows 12 characters.
            if (s.Length * _numberSize.Width >= rectText.Width)
            {
                int maxValueDisplayLength = rectValue.Width / _numberSize.Width;

                //// try to calculate necessary start/end values
                if (_displayValueEnd < 0 || _displayValueEnd > s.Length)
                {
                    _displayValueEnd = _cursor;
                    _displayValueStart = _displayValueEnd - maxValueDisplayLength;
                }

                // A cursor left of the window makes the window start at the cursor.
                if (_cursor < _displayValueStart)
                {
                    _displayValueStart = _cursor;
                    _displayValueEnd = _displayValueStart + maxValueDisplayLength;
                }
                else if (_cursor >= _displayValueEnd)
                {
                    // A cursor inside the text scrolls one character past itself; at the end of
                    // the text, the window ends at the cursor. It starts no earlier than the first
                    // character.
                    if (_cursor != s.Length)
                    {
                        _displayValueEnd = _cursor + 1;
                    }
                    else
                    {
                        _displayValueEnd = _cursor;
                    }
                    _displayValueStart = Math.Max(0, _displayValueEnd - maxValueDisplayLength);
                }

                // Example: 30 characters, a 12-character window and the cursor at the end (30)
                // give end 30 and start 18, so characters 18 to 29 are shown.
                s = s.Substring(_displayValueStart, maxValueDisplayLength);

                rectText.Width = rectValue.Width;
            }
            else
            {
                // When the text fits, it is drawn from the field's left edge at its own width, and
                // the window starts at the first character.
                rectText.Width = s.Length * _numberSize.Width;
                _displayValueStart = 0;
                _displayValueEnd = rectText.Width;
            }

            if (rectText.IntersectsWith(e.ClipRectangle))
            {
                Drawing.Drawing.DrawText(g, s, _fontNumbers, _textBrush, rectText, _stringFormatLeft);
            }

            // Cursor
            if (_cursorVisible)
            {
                _rectCursor = rectValue;
                _rectCursor.Width = 1;
                // Cursor X is relative to the first visible character, e.g. cursor 12, window
                // start 4, width 8 gives rectText.X + 64.
                _rectCursor.X = rectText.X + (_cursor - _displayValueStart) * _numberSize.Width;
                if (_rectCursor.IntersectsWith(e.ClipRectangle))
                {
                    g.FillRectangle(GdiProxy.BlackBrush, _rectCursor);
                }
            }

            FillRectangleBackground(e, g);

            // Buttons
            foreach (Button button in _buttons)
            {
                DrawButton(e, g, button);
            }
        }
                   
        /// <summary>
        /// Groups buttons into rows by equal Y: scanning from the last button, the first one seen
        /// for each Y seeds that row's rectangle and the other buttons with the same Y are merged
        /// into it. Only rows that meet the clip rectangle are filled.
        /// </summary>
        private void FillRectangleBackground(DrawEventArgs e, Graphics graphics)
        {
            List<Button> buttons;

            Dictionary<int, Button> leftTopButtons = new Dictionary<int, Button>(); // i used this map to group the _buttons by yPosition => save the most left buttons in this map
            List<Rectangle> rectangles = new List<Rectangle>(); // this list is used to save the rectangles which are needed to fill the buttons

            // populate the temporary _buttons list
            buttons = new List<Button>(_buttons);

            // group them by yPosition
            for (int i = _buttons.Count - 1; i > -1; i--)
            {
                if (!leftTopButtons.ContainsKey(_buttons[i].Y))
                {
                    leftTopButtons.Add(_buttons[i].Y, buttons[i]);
                    buttons.RemoveAt(i);
                }
            }

            // now save the found rectangles
            foreach (KeyValuePair<int, Button> keyValuePair in leftTopButtons)
            {
                Rectangle rect = new Rectangle(keyValuePair.Value.X, keyValuePair.Value.Y, keyValuePair.Value.Width, keyValuePair.Value.Height);

                for (int j = buttons.Count - 1; j > -1; j--)
                {
                    if (buttons[j].Y == keyValuePair.Key)
                    {

                        rect = Rectangle.Union(rect, new Rectangle(buttons[j].X, buttons[j].Y, buttons[j].Width, buttons[j].Height));
                        buttons.RemoveAt(j);
                    }
                }

                if (rect.IntersectsWith(e.ClipRectangle))
                {
                    rectangles.Add(rect);
                }
            }

            // fill the rectangles
            Rectangle upperRect;
            foreach (Rectangle rect in rectangles)
            {
                // the fill area is not arbitrary, we need to ensure the colors fit excactly in the button row height => that is why
                // we take the height of the rectangle which was derived from the button layout and divide it into an upper and a lower part
                // to save some cpu-cycles we do this "two-divison" consequential dependent with two gradient fills for the upper and the lower part of the _buttons

                upperRect = rect;
                // The upper part is about five eighths of the row: height 40 gives 20 + 5 = 25
                // pixels, leaving 15 for the lower gradient.
                upperRect.Height = (rect.Height >> 1) + (rect.Height >> 3);
                // the upper part of the rectangle has two colors a gradient from white to color C2
                graphics.FillRectangle(_buttonUpperFillBrush, upperRect);
                Drawing.Drawing.GradientFill(graphics, upperRect, System.Drawing.Color.White, System.Drawing.Color.FromArgb(235, 235, 235), FillDirection.Vertical);

                // the lower part of the rectangle has one color a downwards-gradient from color C3 to color C4
                upperRect.Y += upperRect.Height;
                upperRect.Height = rect.Height - upperRect.Height;
                Drawing.Drawing.GradientFill(graphics, upperRect, System.Drawing.Color.FromArgb(221, 221, 221), System.Drawing.Color.FromArgb(191, 191, 191), FillDirection.Vertical);
            }
        }
        /// <summary>
        /// The highlighted button, found with Equals, which Button does not override, so by
        /// reference, gets a fill inset by one pixel. Every button that meets the clip rectangle
        /// gets a gray separator on its right edge before its label.
        /// </summary>
        private void DrawButton(DrawEventArgs e, Graphics graphics, Button button)
        {
            Rectangle rect = new Rectangle(button.X, button.Y, button.Width, button.Height);

            if (rect.IntersectsWith(e.ClipRectangle))
            {
                if (button.Equals(_button))
                {
                    rect.Inflate(-1, -1);
                    graphics.FillRectangle(_buttonSelectedFillBrush, rect);
                    rect.Inflate(1, 1);
                }

                graphics.DrawLine(GdiProxy.GrayPen, rect.Right - 1, rect.Bottom - 1, rect.Right - 1, rect.Top + 1);

                DrawButtonSymbol(e, graphics, button, rect, GdiProxy.BlackPen, GdiProxy.LightGrayPen);
            }
        }
        /// <summary>
        /// Draws the button's current Name centred, using a light gray brush for disabled buttons;
        /// derived pads can override it.
        /// </summary>
        internal virtual void DrawButtonSymbol(DrawEventArgs e, Graphics graphics, Button button, Rectangle rect, Pen penEnabled, Pen penDisabled)
        {
            if (rect.IntersectsWith(e.ClipRectangle))
            {
                if (button.Enabled)
                {
                    Drawing.Drawing.DrawText(graphics, button.Name, _fontText, _textBrush, rect, _stringFormatCenter);
                }
                else
                {
                    Drawing.Drawing.DrawText(graphics, button.Name, _fontText, GdiProxy.LightGrayBrush, rect, _stringFormatCenter);
                }
            }
        }

        /// <summary>
        /// Setting it repaints the whole pad; while it is true, the value field is filled light
        /// salmon instead of white.
        /// </summary>
        internal bool Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
                Invalidate();
            }
        }

        /// <summary>
        /// One pad key: Left, Right, Up and Down hold the Ids of its neighbours, resolved through
        /// GetButton, and OriginalName keeps the name given at construction after any renaming.
        /// </summary>
        internal class Button
        {
            internal string OriginalName { get; private set; }
            internal string Name { get; private set; }
            internal int Id { get; private set; }
            internal int X { get; private set; }
            internal int Y { get; private set; }
            internal int Width { get; private set; }
            internal int Height { get; private set; }
            internal bool Selected { get; private set; }
            internal bool Enabled { get; private set; }
            internal int Left { get; private set; }
            internal int Right { get; private set; }
            internal int Up { get; private set; }
            internal int Down { get; private set; }

            internal Button(string name, int id, int x, int y, int width, int height, int navigate_left, int navigate_right, int navigate_up, int navigate_down)
            {
                Name = name;
                OriginalName = name;
                Id = id;
                X = x;
                Y = y;
                Width = width;
                Height = height;
                Left = navigate_left;
                Right = navigate_right;
                Up = navigate_up;
                Down = navigate_down;
                Enabled = true;
            }
            /// <summary>
            /// Uses the decorator's character as the name and its visibility as the enabled state,
            /// so the button of a hidden character is skipped by navigation and drawn gray.
            /// </summary>
            public void SetDecorator(CharDecorator decorator)
            {
                Name = decorator.Value.ToString();
                Enabled = decorator.Visible;
            }

            public void SetSelection(bool value)
            {
                Selected = value;
            }

            public void SetEnabled(bool value)
            {
                Enabled = value;
            }

            public void SetName(string name)
            {
                Name = name;
            }

            /// <summary>
            /// Returns the same value as Id.
            /// </summary>
            public int Type
            {
                get
                {
                    return Id;
                }
            }
        }
    }
}
