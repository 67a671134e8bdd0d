/*
 * Drives an on-screen QWERTY keyboard built on TpuPad. The constructor lays out five rows of keys
 * with coordinates, sizes and wrap-around neighbour links, and OnEnter applies the focused key to
 * a StringBuilder text buffer whose cursor and selection come from the base class. Character keys
 * go through SetValue, which replaces any selection before inserting; space, the arrows and delete
 * each take their own path. SetCursor switches Shift on automatically for an empty buffer and off
 * after the first character, and SetShift relabels the letter keys to match. A symbols mode swaps
 * in punctuation decorators from a table laid out like the key rows and disables Shift until it is
 * left again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
  /// <summary>
  /// Relies on inherited members not declared here: _buttons, _value, _cursor, _selectionStart,
  /// _selectionEnd, the focused key _button, _displayRectangle, and the GetButton and Invalidate
  /// helpers.
  /// </summary>
  public class TpuAlphaPad : TpuPad
  {
    #region Private Fields

    /// <summary>
    /// One entry per key row; each row is a 2-D array whose [column, 0] is the key's X and [column,
    /// 1] its Y.
    /// </summary>
    private int[][,] _positions;
    /// <summary>
    /// Starts true, matching the upper-case captions the constructor gives the letter keys, so an
    /// empty pad types a capital first.
    /// </summary>
    private bool _shiftEnabled = true;
    /// <summary>
    /// Bounds of the Shift key, built from the same position, width and height as its button.
    /// </summary>
    private Rectangle _shiftRectangle;
    /// <summary>
    /// True while the letter and digit keys show punctuation decorators; toggled by the symbols key
    /// and reset by the Value setter.
    /// </summary>
    private bool _symbolsEnabled;
    /// <summary>
    /// Punctuation table with rows of 10, 10, 9 and 7 entries, matching the digit, Q–P, A–L and Z–M
    /// key counts, so SetSymbols can index it as [row][column].
    /// </summary>
    private CharDecorator[][] _symbols;

    #endregion Private Fields

    #region Public Constructors

    public TpuAlphaPad()
    {
      // The width of most keys. Each key is 25 wide and sits 25 apart from the next, so
      // neighbouring keys touch.
      const int keyWidth = 25;
      // Shared by the Shift and delete keys, which frame the bottom letter row.
      const int deleteWidth = 40;
      const int okWidth = 50;
      const int spaceWidth = 95;
      // Rows sit 21 apart (55, 76, 97, 118, 139), so a 20-high key leaves a one-pixel gap between
      // rows.
      const int height = 20;

      _positions = new int[5][,];
      _positions[0] = new int[,] { { 6, 55 }, { 31, 55 }, { 56, 55 }, { 81, 55 }, { 106, 55 }, { 126, 55 }, { 151, 55 }, { 176, 55 }, { 201, 55 }, { 226, 55 } };
      _positions[1] = new int[,] { { 6, 76 }, { 31, 76 }, { 56, 76 }, { 81, 76 }, { 106, 76 }, { 126, 76 }, { 151, 76 }, { 176, 76 }, { 201, 76 }, { 226, 76 } };
      // The A–L row starts at 16 instead of 6, staggering it against the rows above.
      _positions[2] = new int[,] { { 16, 97 }, { 41, 97 }, { 66, 97 }, { 91, 97 }, { 116, 97 }, { 136, 97 }, { 161, 97 }, { 186, 97 }, { 211, 97 }, { 236, 97 } };
      _positions[3] = new int[,] { { 6, 118 }, { 41, 118 }, { 66, 118 }, { 91, 118 }, { 116, 118 }, { 136, 118 }, { 161, 118 }, { 186, 118 }, { 211, 118 }, { 236, 118 } };
      // Sym (6, width 50) ends at 56 where the 95-wide space key starts; space ends at 151 where
      // the left arrow starts, and OK at 201 with width 50 ends at 251. That matches the right
      // edge of the top row (226 + 25).
      _positions[4] = new int[,] { { 6, 139 }, { 56, 139 }, { 151, 139 }, { 176, 139 }, { 201, 139 } };

      // Read against the positions, the last four ids are the keys to the left, right, above and
      // below. For "1" they are 0, 2, Sym and Q, so moving off an edge wraps to the far side of
      // the same row or column.
      _buttons.Add(new Button("1", (int)ButtonType.n1, _positions[0][0, 0], _positions[0][0, 1], keyWidth, height, (int)ButtonType.n0, (int)ButtonType.n2, (int)ButtonType.symbols, (int)ButtonType.q));
      _buttons.Add(new Button("2", (int)ButtonType.n2, _positions[0][1, 0], _positions[0][1, 1], keyWidth, height, (int)ButtonType.n1, (int)ButtonType.n3, (int)ButtonType.symbols, (int)ButtonType.w));
      _buttons.Add(new Button("3", (int)ButtonType.n3, _positions[0][2, 0], _positions[0][2, 1], keyWidth, height, (int)ButtonType.n2, (int)ButtonType.n4, (int)ButtonType.space, (int)ButtonType.e));
      _buttons.Add(new Button("4", (int)ButtonType.n4, _positions[0][3, 0], _positions[0][3, 1], keyWidth, height, (int)ButtonType.n3, (int)ButtonType.n5, (int)ButtonType.space, (int)ButtonType.r));
      _buttons.Add(new Button("5", (int)ButtonType.n5, _positions[0][4, 0], _positions[0][4, 1], keyWidth, height, (int)ButtonType.n4, (int)ButtonType.n6, (int)ButtonType.space, (int)ButtonType.t));
      _buttons.Add(new Button("6", (int)ButtonType.n6, _positions[0][5, 0], _positions[0][5, 1], keyWidth, height, (int)ButtonType.n5, (int)ButtonType.n7, (int)ButtonType.space, (int)ButtonType.y));
      _buttons.Add(new Button("7", (int)ButtonType.n7, _positions[0][6, 0], _positions[0][6, 1], keyWidth, height, (int)ButtonType.n6, (int)ButtonType.n8, (int)ButtonType.left, (int)ButtonType.u));
      _buttons.Add(new Button("8", (int)ButtonType.n8, _positions[0][7, 0], _positions[0][7, 1], keyWidth, height, (int)ButtonType.n7, (int)ButtonType.n9, (int)ButtonType.right, (int)ButtonType.i));
      _buttons.Add(new Button("9", (int)ButtonType.n9, _positions[0][8, 0], _positions[0][8, 1], keyWidth, height, (int)ButtonType.n8, (int)ButtonType.n0, (int)ButtonType.ok, (int)ButtonType.o));
      _buttons.Add(new Button("0", (int)ButtonType.n0, _positions[0][9, 0], _positions[0][9, 1], keyWidth, height, (int)ButtonType.n9, (int)ButtonType.n1, (int)ButtonType.ok, (int)ButtonType.p));

      _buttons.Add(new Button("Q", (int)ButtonType.q, _positions[1][0, 0], _positions[1][0, 1], keyWidth, height, (int)ButtonType.p, (int)ButtonType.w, (int)ButtonType.n1, (int)ButtonType.a));
      _buttons.Add(new Button("W", (int)ButtonType.w, _positions[1][1, 0], _positions[1][1, 1], keyWidth, height, (int)ButtonType.q, (int)ButtonType.e, (int)ButtonType.n2, (int)ButtonType.s));
      _buttons.Add(new Button("E", (int)ButtonType.e, _positions[1][2, 0], _positions[1][2, 1], keyWidth, height, (int)ButtonType.w, (int)ButtonType.r, (int)ButtonType.n3, (int)ButtonType.d));
      _buttons.Add(new Button("R", (int)ButtonType.r, _positions[1][3, 0], _positions[1][3, 1], keyWidth, height, (int)ButtonType.e, (int)ButtonType.t, (int)ButtonType.n4, (int)ButtonType.f));
      _buttons.Add(new Button("T", (int)ButtonType.t, _positions[1][4, 0], _positions[1][4, 1], keyWidth, height, (int)ButtonType.r, (int)ButtonType.y, (int)ButtonType.n5, (int)ButtonType.g));
      _buttons.Add(new Button("Y", (int)ButtonType.y, _positions[1][5, 0], _positions[1][5, 1], keyWidth, height, (int)ButtonType.t, (int)ButtonType.u, (int)ButtonType.n6, (int)ButtonType.h));
      _buttons.Add(new Button("U", (int)ButtonType.u, _positions[1][6, 0], _positions[1][6, 1], keyWidth, height, (int)ButtonType.y, (int)ButtonType.i, (int)ButtonType.n7, (int)ButtonType.j));
      _buttons.Add(new Button("I", (int)ButtonType.i, _positions[1][7, 0], _positions[1][7, 1], keyWidth, height, (int)ButtonType.u, (int)ButtonType.o, (int)ButtonType.n8, (int)ButtonType.k));
      _buttons.Add(new Button("O", (int)ButtonType.o, _positions[1][8, 0], _positions[1][8, 1], keyWidth, height, (int)ButtonType.i, (int)ButtonType.p, (int)ButtonType.n9, (int)ButtonType.l));
      _buttons.Add(new Button("P", (int)ButtonType.p, _positions[1][9, 0], _positions[1][9, 1], keyWidth, height, (int)ButtonType.o, (int)ButtonType.q, (int)ButtonType.n0, (int)ButtonType.l));

      _buttons.Add(new Button("A", (int)ButtonType.a, _positions[2][0, 0], _positions[2][0, 1], keyWidth, height, (int)ButtonType.l, (int)ButtonType.s, (int)ButtonType.q, (int)ButtonType.shift));
      _buttons.Add(new Button("S", (int)ButtonType.s, _positions[2][1, 0], _positions[2][1, 1], keyWidth, height, (int)ButtonType.a, (int)ButtonType.d, (int)ButtonType.w, (int)ButtonType.z));
      _buttons.Add(new Button("D", (int)ButtonType.d, _positions[2][2, 0], _positions[2][2, 1], keyWidth, height, (int)ButtonType.s, (int)ButtonType.f, (int)ButtonType.e, (int)ButtonType.x));
      _buttons.Add(new Button("F", (int)ButtonType.f, _positions[2][3, 0], _positions[2][3, 1], keyWidth, height, (int)ButtonType.d, (int)ButtonType.g, (int)ButtonType.r, (int)ButtonType.c));
      _buttons.Add(new Button("G", (int)ButtonType.g, _positions[2][4, 0], _positions[2][4, 1], keyWidth, height, (int)ButtonType.f, (int)ButtonType.h, (int)ButtonType.t, (int)ButtonType.v));
      _buttons.Add(new Button("H", (int)ButtonType.h, _positions[2][5, 0], _positions[2][5, 1], keyWidth, height, (int)ButtonType.g, (int)ButtonType.j, (int)ButtonType.y, (int)ButtonType.b));
      _buttons.Add(new Button("J", (int)ButtonType.j, _positions[2][6, 0], _positions[2][6, 1], keyWidth, height, (int)ButtonType.h, (int)ButtonType.k, (int)ButtonType.u, (int)ButtonType.n));
      _buttons.Add(new Button("K", (int)ButtonType.k, _positions[2][7, 0], _positions[2][7, 1], keyWidth, height, (int)ButtonType.j, (int)ButtonType.l, (int)ButtonType.i, (int)ButtonType.m));
      _buttons.Add(new Button("L", (int)ButtonType.l, _positions[2][8, 0], _positions[2][8, 1], keyWidth, height, (int)ButtonType.k, (int)ButtonType.a, (int)ButtonType.o, (int)ButtonType.delete));

      // Shift's neighbours wrap along its row to delete on the left, and delete's right neighbour
      // is Shift again.
      _buttons.Add(new Button("Shift", (int)ButtonType.shift, _positions[3][0, 0], _positions[3][0, 1], deleteWidth, height, (int)ButtonType.delete, (int)ButtonType.z, (int)ButtonType.a, (int)ButtonType.symbols));
      _buttons.Add(new Button("Z", (int)ButtonType.z, _positions[3][1, 0], _positions[3][1, 1], keyWidth, height, (int)ButtonType.shift, (int)ButtonType.x, (int)ButtonType.s, (int)ButtonType.space));
      _buttons.Add(new Button("X", (int)ButtonType.x, _positions[3][2, 0], _positions[3][2, 1], keyWidth, height, (int)ButtonType.z, (int)ButtonType.c, (int)ButtonType.d, (int)ButtonType.space));
      _buttons.Add(new Button("C", (int)ButtonType.c, _positions[3][3, 0], _positions[3][3, 1], keyWidth, height, (int)ButtonType.x, (int)ButtonType.v, (int)ButtonType.f, (int)ButtonType.space));
      _buttons.Add(new Button("V", (int)ButtonType.v, _positions[3][4, 0], _positions[3][4, 1], keyWidth, height, (int)ButtonType.c, (int)ButtonType.b, (int)ButtonType.g, (int)ButtonType.space));
      _buttons.Add(new Button("B", (int)ButtonType.b, _positions[3][5, 0], _positions[3][5, 1], keyWidth, height, (int)ButtonType.v, (int)ButtonType.n, (int)ButtonType.h, (int)ButtonType.left));
      _buttons.Add(new Button("N", (int)ButtonType.n, _positions[3][6, 0], _positions[3][6, 1], keyWidth, height, (int)ButtonType.b, (int)ButtonType.m, (int)ButtonType.j, (int)ButtonType.right));
      _buttons.Add(new Button("M", (int)ButtonType.m, _positions[3][7, 0], _positions[3][7, 1], keyWidth, height, (int)ButtonType.n, (int)ButtonType.delete, (int)ButtonType.k, (int)ButtonType.ok));
      _buttons.Add(new Button("«", (int)ButtonType.delete, _positions[3][8, 0], _positions[3][8, 1], deleteWidth, height, (int)ButtonType.m, (int)ButtonType.shift, (int)ButtonType.l, (int)ButtonType.ok));

      // The bottom row's down links wrap to the digit row: Sym goes to 1, space to 3, the arrows
      // to 7 and 8, OK to 9.
      _buttons.Add(new Button("Sym", (int)ButtonType.symbols, _positions[4][0, 0], _positions[4][0, 1], okWidth, height, (int)ButtonType.ok, (int)ButtonType.space, (int)ButtonType.shift, (int)ButtonType.n1));
      _buttons.Add(new Button("_", (int)ButtonType.space, _positions[4][1, 0], _positions[4][1, 1], spaceWidth, height, (int)ButtonType.symbols, (int)ButtonType.left, (int)ButtonType.z, (int)ButtonType.n3));
      _buttons.Add(new Button("<", (int)ButtonType.left, _positions[4][2, 0], _positions[4][2, 1], keyWidth, height, (int)ButtonType.space, (int)ButtonType.right, (int)ButtonType.b, (int)ButtonType.n7));
      _buttons.Add(new Button(">", (int)ButtonType.right, _positions[4][3, 0], _positions[4][3, 1], keyWidth, height, (int)ButtonType.left, (int)ButtonType.ok, (int)ButtonType.n, (int)ButtonType.n8));
      _buttons.Add(new Button("OK", (int)ButtonType.ok, _positions[4][4, 0], _positions[4][4, 1], okWidth, height, (int)ButtonType.right, (int)ButtonType.symbols, (int)ButtonType.m, (int)ButtonType.n9));

      // Stored separately so the Shift key's bounds are available without looking up its button.
      _shiftRectangle = new Rectangle(_positions[3][0, 0], _positions[3][0, 1], deleteWidth, height);

      _symbols = new CharDecorator[4][];

      _symbols[0] = new CharDecorator[10];
      _symbols[0][0] = new CharDecorator('"');
      _symbols[0][1] = new CharDecorator('£');
      _symbols[0][2] = new CharDecorator('$');
      _symbols[0][3] = new CharDecorator((char)0);
      _symbols[0][4] = new CharDecorator('^');
      _symbols[0][5] = new CharDecorator('*');
      _symbols[0][6] = new CharDecorator('@');
      _symbols[0][7] = new CharDecorator('\'');
      _symbols[0][8] = new CharDecorator('=');
      _symbols[0][9] = new CharDecorator((char)0);

      _symbols[1] = new CharDecorator[10];
      _symbols[1][0] = new CharDecorator('?');
      _symbols[1][1] = new CharDecorator('{');
      _symbols[1][2] = new CharDecorator('}');
      _symbols[1][3] = new CharDecorator('[');
      _symbols[1][4] = new CharDecorator(']');
      _symbols[1][5] = new CharDecorator('(');
      _symbols[1][6] = new CharDecorator(')');
      _symbols[1][7] = new CharDecorator((char)0);
      _symbols[1][8] = new CharDecorator((char)0);
      _symbols[1][9] = new CharDecorator((char)0);

      // This row has nine entries because the A–L row has nine keys.
      _symbols[2] = new CharDecorator[9];
      _symbols[2][0] = new CharDecorator('\\');
      _symbols[2][1] = new CharDecorator('/');
      _symbols[2][2] = new CharDecorator('<');
      _symbols[2][3] = new CharDecorator('>');
      _symbols[2][4] = new CharDecorator('+');
      _symbols[2][5] = new CharDecorator('-');
      _symbols[2][6] = new CharDecorator('_');
      _symbols[2][7] = new CharDecorator('~');
      _symbols[2][8] = new CharDecorator((char)0);

      // Seven entries, one for each of Z through M; the Shift and delete keys in that row get no
      // decorator.
      _symbols[3] = new CharDecorator[7];
      _symbols[3][0] = new CharDecorator('!');
      _symbols[3][1] = new CharDecorator('#');
      _symbols[3][2] = new CharDecorator('%');
      _symbols[3][3] = new CharDecorator(';');
      _symbols[3][4] = new CharDecorator(':');
      _symbols[3][5] = new CharDecorator(',');
      _symbols[3][6] = new CharDecorator('.');
    }

    #endregion Public Constructors

    #region Internal Properties

    /// <summary>
    /// Reading returns the edited buffer. Assigning resets the pad for a new edit.
    /// </summary>
    internal string Value
    {
      get { return _value.ToString(); }

      set
      {
        // Leaving symbols mode first restores every key's name, re-enables disabled keys and
        // reapplies the case, before Shift is forced back on.
        if (_symbolsEnabled)
        {
          _symbolsEnabled = false;
          SetSymbols();
        }
        // Forces Shift on so that a cleared or fully selected value starts with capitals.
        if (!_shiftEnabled)
        {
          _shiftEnabled = true;
          SetShift();
        }
        // Keeps the assigned text separately from the buffer that the keys edit.
        _initValue = value;
        _value = new StringBuilder();
        _value.Append(value);
        // The whole text is selected so the first character key replaces it. The selection is set
        // before SetCursor, so its Shift rule sees a non-empty selection: assigning "abc" leaves
        // Shift on with 0..3 selected and the cursor at 3.
        _selectionStart = 0;
        _selectionEnd = _value.Length;
        SetCursor(_selectionEnd);
      }
    }

    /// <summary>
    /// Pass-through to the inherited _password field.
    /// </summary>
    internal bool Password
    {
      get { return _password; }
      set { _password = value; }
    }

    #endregion Internal Properties

    #region Private Methods

    /// <summary>
    /// Inserts a key's text at the cursor, first deleting any selected text.
    /// </summary>
    private void SetValue(string value)
    {
      // Nothing is removed when the selection is empty or the buffer is empty.
      if (_selectionEnd != _selectionStart && _value.Length > 0)
      {
        if (_selectionEnd > _selectionStart)
        {
          _value.Remove(_selectionStart, _selectionEnd - _selectionStart);
          // Moves the cursor back by the removed length. For "hello" with 1..4 selected and the
          // cursor at 4, "ell" is removed, the cursor goes to 1, and typing X gives "hXo" with the
          // cursor at 2.
          SetCursor(_cursor - Math.Abs(_selectionEnd - _selectionStart));
        }
        else _value.Remove(_selectionEnd, _selectionStart - _selectionEnd);
      }
      // Inserts at _cursor, so the cursor must already sit where the removed text began.
      _value.Insert(_cursor, value);
      // The selection is collapsed before SetCursor runs, so SetCursor's Shift rule sees no
      // selection and turns Shift off once text exists. Typing X over a fully selected "abc"
      // therefore leaves "X" in lower-case mode.
      SetSelection(_cursor, _cursor);
      SetCursor(_cursor + value.Length);
    }

    #endregion Private Methods

    #region Internal Methods

    /// <summary>
    /// Flips Shift by hand and repaints the whole pad.
    /// </summary>
    internal void ToggleShiftButton()
    {
      Button shiftButton = GetButton((int)ButtonType.shift);
      // Shift is disabled while symbols mode is on, so presses are ignored then.
      if (!shiftButton.Enabled) return;
      _shiftEnabled = !_shiftEnabled;
      SetShift();
      Invalidate();
    }

    /// <summary>
    /// Changes a key's enabled state and repaints only that key's bounds. Nothing is repainted if
    /// the state is already the requested one.
    /// </summary>
    internal void SetButtonEnabled(int id, bool value)
    {
      Button button = GetButton(id);
      // Skipping an unchanged state avoids a needless repaint.
      if (button.Enabled != value)
      {
        button.SetEnabled(value);
        Invalidate(new Rectangle(button.X, button.Y, button.Width, button.Height));
      }
    }

    /// <summary>
    /// Moves focus to the OK key and repaints. This has the same effect as SetDefaultSelection.
    /// </summary>
    internal void SetOkButton()
    {
      _button = GetButton((int)ButtonType.ok);
      Invalidate();
    }

    /// <summary>
    /// Acts on the focused key _button. All cases except OK end by repainting the text display.
    /// </summary>
    internal void OnEnter()
    {
      switch (_button.Type)
      {
        case (int)ButtonType.symbols:
          _symbolsEnabled = !_symbolsEnabled;
          SetSymbols();
          // Disables Shift on entering symbols mode. On leaving, SetSymbols has already re-enabled
          // every key, so this call finds Shift enabled and changes nothing.
          SetButtonEnabled((int)ButtonType.shift, !_symbolsEnabled);
          break;
        case (int)ButtonType.space:
          SetSpace();
          break;
        case (int)ButtonType.shift:
          ToggleShiftButton();
          break;
        case (int)ButtonType.left:
          // Collapsing the selection at the current cursor first makes an arrow press drop the
          // selection, and lets SetCursor's Shift rule see no selection.
          SetSelection(_cursor, _cursor);
          SetCursor(_cursor - 1);
          break;
        case (int)ButtonType.right:
          SetSelection(_cursor, _cursor);
          SetCursor(_cursor + 1);
          break;
        case (int)ButtonType.delete:
          Delete();
          break;
        // OK changes nothing here and returns before the display repaint.
        case (int)ButtonType.ok:
          return;
        default:
          // Any other key inserts its current Name, whose letter case SetShift keeps in line with
          // _shiftEnabled.
          SetValue(_button.Name);
          break;
      }
      // Only the text display is repainted here; helpers such as SetShift and SetSymbols repaint
      // the keys themselves.
      Invalidate(_displayRectangle);
    }

    /// <summary>
    /// Puts focus on the OK key and repaints the whole pad.
    /// </summary>
    internal void SetDefaultSelection()
    {
      _button = GetButton((int)ButtonType.ok);
      Invalidate();
    }

    #endregion Internal Methods

    #region Private Methods

    /// <summary>
    /// Inserts a space at the cursor without removing the selected text, unlike SetValue. The
    /// selection is cleared, so the next key inserts after the space.
    /// </summary>
    private void SetSpace()
    {
      _value.Insert(_cursor, " ");

      // Moving the collapsed selection past the space before SetCursor runs lets the Shift rule
      // see no selection.
      if (_selectionStart != _selectionEnd)
        SetSelection(_cursor + 1, _cursor + 1);

      SetCursor(_cursor + 1);
    }

    /// <summary>
    /// Sets each letter key's caption to upper or lower case from _shiftEnabled. Digits and special
    /// keys are left unchanged.
    /// </summary>
    private void SetShift()
    {
      foreach (Button button in _buttons)
      {
        switch (button.Type)
        {
          case (int)ButtonType.a:
          case (int)ButtonType.b:
          case (int)ButtonType.c:
          case (int)ButtonType.d:
          case (int)ButtonType.e:
          case (int)ButtonType.f:
          case (int)ButtonType.g:
          case (int)ButtonType.h:
          case (int)ButtonType.i:
          case (int)ButtonType.j:
          case (int)ButtonType.k:
          case (int)ButtonType.l:
          case (int)ButtonType.m:
          case (int)ButtonType.n:
          case (int)ButtonType.o:
          case (int)ButtonType.p:
          case (int)ButtonType.q:
          case (int)ButtonType.r:
          case (int)ButtonType.s:
          case (int)ButtonType.t:
          case (int)ButtonType.u:
          case (int)ButtonType.v:
          case (int)ButtonType.w:
          case (int)ButtonType.x:
          case (int)ButtonType.y:
          case (int)ButtonType.z:
            // Converts the caption the key currently has, so repeated calls in the same state
            // leave it unchanged.
            if (_shiftEnabled)
              button.SetName(button.Name.ToUpper());
            else
              button.SetName(button.Name.ToLower());
            break;
          default:
            break;
        }
        // Called inside the loop, so the whole pad is invalidated once per button.
        Invalidate();
      }
    }

    /// <summary>
    /// Switches the keys between letters and punctuation to match _symbolsEnabled, then reapplies
    /// letter case.
    /// </summary>
    private void SetSymbols()
    {
      Button symbols = GetButton((int)ButtonType.symbols);

      // In symbols mode the symbols key reads "Abc"; otherwise it gets back its original caption.
      if (_symbolsEnabled)
        symbols.SetName("Abc");
      else
        symbols.SetName(symbols.OriginalName);

      foreach (Button button in _buttons)
      {
        if (_symbolsEnabled)
        {
          // Each digit and letter key takes the _symbols entry at its own row and column: 1–0 map
          // to row 0, Q–P to row 1, A–L to row 2 and Z–M to row 3.
          switch (button.Type)
          {
            case (int)ButtonType.n1:
              button.SetDecorator(_symbols[0][0]);
              break;

            case (int)ButtonType.n2:
              button.SetDecorator(_symbols[0][1]);
              break;

            case (int)ButtonType.n3:
              button.SetDecorator(_symbols[0][2]);
              break;

            case (int)ButtonType.n4:
              button.SetDecorator(_symbols[0][3]);
              break;

            case (int)ButtonType.n5:
              button.SetDecorator(_symbols[0][4]);
              break;

            case (int)ButtonType.n6:
              button.SetDecorator(_symbols[0][5]);
              break;

            case (int)ButtonType.n7:
              button.SetDecorator(_symbols[0][6]);
              break;

            case (int)ButtonType.n8:
              button.SetDecorator(_symbols[0][7]);
              break;

            case (int)ButtonType.n9:
              button.SetDecorator(_symbols[0][8]);
              break;

            case (int)ButtonType.n0:
              button.SetDecorator(_symbols[0][9]);
              break;

            case (int)ButtonType.q:
              button.SetDecorator(_symbols[1][0]);
              break;

            case (int)ButtonType.w:
              button.SetDecorator(_symbols[1][1]);
              break;

            case (int)ButtonType.e:
              button.SetDecorator(_symbols[1][2]);
              break;

            case (int)ButtonType.r:
              button.SetDecorator(_symbols[1][3]);
              break;

            case (int)ButtonType.t:
              button.SetDecorator(_symbols[1][4]);
              break;

            case (int)ButtonType.y:
              button.SetDecorator(_symbols[1][5]);
              break;

            case (int)ButtonType.u:
              button.SetDecorator(_symbols[1][6]);
              break;

            case (int)ButtonType.i:
              button.SetDecorator(_symbols[1][7]);
              break;

            case (int)ButtonType.o:
              button.SetDecorator(_symbols[1][8]);
              break;

            case (int)ButtonType.p:
              button.SetDecorator(_symbols[1][9]);
              break;

            case (int)ButtonType.a:
              button.SetDecorator(_symbols[2][0]);
              break;

            case (int)ButtonType.s:
              button.SetDecorator(_symbols[2][1]);
              break;

            case (int)ButtonType.d:
              button.SetDecorator(_symbols[2][2]);
              break;

            case (int)ButtonType.f:
              button.SetDecorator(_symbols[2][3]);
              break;

            case (int)ButtonType.g:
              button.SetDecorator(_symbols[2][4]);
              break;

            case (int)ButtonType.h:
              button.SetDecorator(_symbols[2][5]);
              break;

            case (int)ButtonType.j:
              button.SetDecorator(_symbols[2][6]);
              break;

            case (int)ButtonType.k:
              button.SetDecorator(_symbols[2][7]);
              break;

            case (int)ButtonType.l:
              button.SetDecorator(_symbols[2][8]);
              break;

            case (int)ButtonType.z:
              button.SetDecorator(_symbols[3][0]);
              break;

            case (int)ButtonType.x:
              button.SetDecorator(_symbols[3][1]);
              break;

            case (int)ButtonType.c:
              button.SetDecorator(_symbols[3][2]);
              break;

            case (int)ButtonType.v:
              button.SetDecorator(_symbols[3][3]);
              break;

            case (int)ButtonType.b:
              button.SetDecorator(_symbols[3][4]);
              break;

            case (int)ButtonType.n:
              button.SetDecorator(_symbols[3][5]);
              break;

            case (int)ButtonType.m:
              button.SetDecorator(_symbols[3][6]);
              break;

            default:
              break;
          }
        }
        else
        {
          // Leaving symbols mode restores each key's original name and re-enables every disabled
          // key. This includes Shift and any key disabled through SetButtonEnabled.
          button.SetName(button.OriginalName);
          if (!button.Enabled)
            button.SetEnabled(true);
        }
        Invalidate();
      }

      // Runs last because the restored original names are upper case and must be brought back to
      // the current Shift state.
      SetShift();
    }

    #endregion Private Methods

    #region Internal Methods

    /// <summary>
    /// Moves the cursor through the base class, then keeps Shift on for an empty buffer and off
    /// once there is text and no selection.
    /// </summary>
    internal override void SetCursor(int position)
    {
      base.SetCursor(position);
      // Emptying the buffer, as in deleting the last character, turns Shift back on so the next
      // letter is a capital.
      if (!_shiftEnabled && _value.Length < 1)
      {
        _shiftEnabled = true;
        SetShift();
        return;
      }
      // A non-empty selection keeps Shift on. After the Value setter selects "abc", Shift stays on
      // until a key replaces the selection.
      if (_shiftEnabled && _value.Length > 0 && _selectionEnd == _selectionStart)
      {
        _shiftEnabled = false;
        SetShift();
      }
    }

    internal override void DrawButtonSymbol(DrawEventArgs e, Graphics graphics, Button button, Rectangle rect, Pen penEnabled, Pen penDisabled)
    {
      // Keys outside the area being repainted are skipped.
      if (!rect.IntersectsWith(e.ClipRectangle)) return;

      // Centre of the key; every icon below is drawn at fixed pixel offsets from this point.
      int y = rect.Top + button.Height / 2;
      int x = rect.Left + button.Width / 2;

      Pen pen;
      if (button.Enabled)
        pen = penEnabled;
      else
        pen = penDisabled;

      switch (button.Type)
      {
        case (int)ButtonType.delete:
          // Draws an outline tag with its point at x-10 on the left edge, plus a small cross
          // centred on the key.
          graphics.DrawLine(pen, x + 5, y - 5, x + 5, y + 5);
          graphics.DrawLine(pen, x + 5, y - 5, x - 5, y - 5);
          graphics.DrawLine(pen, x - 5, y - 5, x - 10, y);
          graphics.DrawLine(pen, x + 5, y + 5, x - 5, y + 5);
          graphics.DrawLine(pen, x - 5, y + 5, x - 10, y);
          graphics.DrawLine(pen, x - 2, y - 2, x + 2, y + 2);
          graphics.DrawLine(pen, x + 2, y - 2, x - 2, y + 2);
          break;

        case (int)ButtonType.shift:
          // Draws an outlined up arrow: a head from (x-6, y) to (x+6, y) with its tip at y-6, on a
          // stem four pixels wide reaching to y+5.
          graphics.DrawLine(pen, x, y - 6, x - 6, y);
          graphics.DrawLine(pen, x, y - 6, x + 6, y);
          graphics.DrawLine(pen, x - 6, y, x - 2, y);
          graphics.DrawLine(pen, x + 6, y, x + 2, y);
          graphics.DrawLine(pen, x - 2, y + 5, x + 2, y + 5);
          graphics.DrawLine(pen, x - 2, y + 5, x - 2, y);
          graphics.DrawLine(pen, x + 2, y + 5, x + 2, y);
          break;

        case (int)ButtonType.left:
          graphics.DrawLine(pen, x - 3, y, x, y - 3);
          graphics.DrawLine(pen, x - 3, y, x, y + 3);
          graphics.DrawLine(pen, x - 2, y, x + 5, y);
          break;

        case (int)ButtonType.right:
          graphics.DrawLine(pen, x + 3, y, x, y - 3);
          graphics.DrawLine(pen, x + 3, y, x, y + 3);
          graphics.DrawLine(pen, x + 2, y, x - 5, y);
          break;

        case (int)ButtonType.space:
          // Draws a 12-pixel baseline at y+4 with short upturned ends.
          graphics.DrawLine(pen, x - 6, y + 4, x + 6, y + 4);
          graphics.DrawLine(pen, x - 6, y + 4, x - 6, y + 2);
          graphics.DrawLine(pen, x + 6, y + 4, x + 6, y + 2);
          break;

        default:
          // Keys without a custom icon are drawn by TpuPad.
          base.DrawButtonSymbol(e, graphics, button, rect, penEnabled, penDisabled);
          break;
      }
      pen = null;
    }

    /// <summary>
    /// Hides the listed characters among the symbol decorators and shows all the others.
    /// FilterCharacters(new[] { '$', '@' }) hides those two entries and makes every other entry
    /// visible, including entries hidden by an earlier call.
    /// </summary>
    internal void FilterCharacters(char[] value)
    {
      SetCharFilter(value, false);
    }

    private void SetCharFilter(char[] value, bool visible)
    {
      for (int i = 0; i < _symbols.Length; i++)
      {
        for (int j = 0; j < _symbols[i].Length; j++)
        {
          // Every entry first gets the default state, then only the listed characters are
          // switched, so each call recomputes the whole table.
          _symbols[i][j].Visible = !visible;
          try
          {
            // Enumerable.Contains throws ArgumentNullException for a null array. The exception is
            // caught per entry, which leaves that entry at its default state and passes the
            // exception to Log.Exception.
            if (value.Contains(_symbols[i][j].Value))
              _symbols[i][j].Visible = visible;
          }
          catch (Exception ex)
          {
            DRAVEVIO.Robotics.Paint.Logging.Log.Exception(ex);
          }
        }
      }
    }

    #endregion Internal Methods

    #region Internal Enums

    /// <summary>
    /// Key ids: n1–n0 are 0–9 and a–z are 10–35, in alphabetical rather than keyboard order,
    /// followed by ok 36 through space 42. Keys are created and looked up by these values cast to
    /// int.
    /// </summary>
    internal enum ButtonType
    {
      n1,
      n2,
      n3,
      n4,
      n5,
      n6,
      n7,
      n8,
      n9,
      n0,
      a,
      b,
      c,
      d,
      e,
      f,
      g,
      h,
      i,
      j,
      k,
      l,
      m,
      n,
      o,
      p,
      q,
      r,
      s,
      t,
      u,
      v,
      w,
      x,
      y,
      z,
      ok,
      shift,
      delete,
      left,
      right,
      symbols,
      space,
    }

    #endregion Internal Enums
  }
}
