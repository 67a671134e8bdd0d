/*
 * Lets the user step a number up or down with +, - and OK buttons laid out on the TpuPad base.
 * Value is kept as text in the inherited _value buffer and is parsed back on each read. Setting
 * Value selects the whole text and puts the cursor at the end. OnEnter applies the selected
 * button: + and - add or subtract Increment and clamp the result between Min and Max, while OK
 * leaves the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

using DRAVEVIO.Robotics.Paint.Convert;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
  public class TpuTunePad : TpuPad
  {
    internal enum ButtonType { plus, minus, ok };

    internal void SetResources(DRAVEVIO.Robotics.Paint.Resources.Resources resources)
    {
      // Buttons are matched by their current name; any name other than OK or Cancel keeps its
      // caption.
      foreach (TpuPad.Button button in _buttons)
      {
        switch (button.Name)
        {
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
    private double _max;
    private double _min;
    private double _increment;

    /// <summary>
    /// Row 0 holds the x and y of + and -, row 1 those of OK. The - button at x 46 sits directly
    /// right of + at 21, since buttons are 25 wide. OK starts at y 76, one pixel below the 20-high
    /// row at y 55.
    /// </summary>
    int[][,] _positions = new int[2][,];

    public TpuTunePad()
    {
      // With these limits the clamp has no effect. Increment keeps its default of 0, so + and -
      // leave the value as it is until Increment is set.
      _min = double.MinValue;
      _max = double.MaxValue;

      int buttonWidth = 25;
      int okWidth = 75;
      int height = 20;

      _positions[0] = new int[,] { { 21, 55 }, { 46, 55 } };
      _positions[1] = new int[,] { { 6, 76 } };

      _buttons.Add(new TpuPad.Button("+", (int)ButtonType.plus, _positions[0][0, 0], _positions[0][0, 1], buttonWidth, height, (int)ButtonType.minus, (int)ButtonType.minus, (int)ButtonType.ok, (int)ButtonType.ok));
      _buttons.Add(new TpuPad.Button("-", (int)ButtonType.minus, _positions[0][1, 0], _positions[0][1, 1], buttonWidth, height, (int)ButtonType.plus, (int)ButtonType.plus, (int)ButtonType.ok, (int)ButtonType.ok));
      _buttons.Add(new TpuPad.Button("OK", (int)ButtonType.ok, _positions[1][0, 0], _positions[1][0, 1], okWidth, height, (int)ButtonType.ok, (int)ButtonType.ok, (int)ButtonType.plus, (int)ButtonType.plus));
    }

    /// <summary>
    /// Accessor to the number to adjust.
    /// </summary>
    internal double Value
    {
      get { return Convert.Convert.ToDouble(_value.ToString()); }
      set
      {
        // The initial text and the buffer both get the same formatted string, and the whole of it
        // becomes the selection.
        _initValue = Convert.Convert.ToString(value);
        _value = new StringBuilder();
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

    internal double Increment
    {
      get { return _increment; }
      set { _increment = value; }
    }

    private void SetValue(double value)
    {
      // A selection is removed first, in either direction; only a forward selection also moves the
      // cursor back by the removed length.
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

      // Example: with "123" and the cursor at 1, the text goes in at index 1; with the cursor at 2
      // or later, it is appended.
      if (_cursor < (_value.Length - 1))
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

    internal void SetOkButton()
    {
      _button = GetButton((int)ButtonType.ok);
      Invalidate();
    }

    internal void OnEnter()
    {
      double oldValue = Value;

      switch (_button.Type)
      {
        case (int)ButtonType.plus:
          // Example: Value 10, Increment 0.5 and Max 10.2 give 10.5, which is clamped to 10.2.
          // Assigning Value also reselects the whole text.
          Value = ValidateMaxMin(oldValue + _increment);
          break;
        case (int)ButtonType.minus:
          Value = ValidateMaxMin(oldValue - _increment);
          break;
        case (int)ButtonType.ok:
          // OK returns before the redraw, because the value has not changed.
          return;
      }
      // Only the display area is redrawn; DrawButtonSymbol's clip test then skips the buttons
      // outside it.
      Invalidate(_displayRectangle);
    }

    private double ValidateMaxMin(double value)
    {
      if (value > Max)
        return Max;
      if (value < Min)
        return Min;
      return value;
    }

    internal void SetDefaultSelection()
    {
      _button = GetButton((int)ButtonType.plus);
      Invalidate();
    }

    internal override void DrawButtonSymbol(DrawEventArgs e, Graphics graphics, TpuPad.Button button, Rectangle rect, Pen penEnabled, Pen penDisabled)
    {
      if (rect.IntersectsWith(e.ClipRectangle))
      {
        base.DrawButtonSymbol(e, graphics, button, rect, penEnabled, penDisabled);
      }
    }
  }
}
