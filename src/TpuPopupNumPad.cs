/*
 * Wraps a TpuNumPad control in a popup that is shared as a single instance, created the first time
 * Instance is read. Callers configure it through Set, which loads label, value and tag and then
 * widens Min and Max to the Int32 range. Arrow keys, with or without Shift, move the selection on
 * the pad, and F6 presses the selected button. Once OK is selected, F6 closes with OK and F5
 * closes with Cancel; F5 on any other button first jumps to OK. Callers read DialogResult and
 * Value after the window finishes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Convert;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuPopupNumPad : TpuPopupBase
    {
        /// <summary>
        /// Backing field for Instance. After the first read it is reused, so Value, Tag, Min, Max
        /// and DialogResult carry over from one use to the next.
        /// </summary>
        public static TpuPopupNumPad _instance;

        internal enum NumPadResult { OK = 0, Cancel = 1 }

        /// <summary>
        /// Starts as Cancel in the constructor, and afterwards only the F5 and F6 key handling
        /// changes it.
        /// </summary>
        public DialogResult DialogResult;

        private IContainer components;
        private TpuNumPad tpuNumPad;

        private TpuPopupNumPad()
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
        }

        public static TpuPopupNumPad Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TpuPopupNumPad();
                }

                return _instance;
            }
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();
            // Reading Handle makes WinForms create the window handle if it does not exist yet,
            // before the pad's selection is reset.
            IntPtr handle = Handle;
            // Each activation starts with the pad's default button selected, whatever was selected
            // when the shared instance was last shown.
            tpuNumPad.SetDefaultSelection();
        }

        public string Label
        {
            set { tpuNumPad.Label = value; }
        }

        public double Value
        {
            get { return tpuNumPad.Value; }
            set { tpuNumPad.Value = value; }
        }

        public void SetResources(DRAVEVIO.Robotics.Paint.Resources.Resources resources)
        {
            tpuNumPad.SetResources(resources);
        }

        protected override bool OnTpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
                case enumKeys.F5:
                    // A first F5 only moves the selection to OK; a second F5, with OK now
                    // selected, closes with Cancel.
                    if (tpuNumPad.SelectedButton().Type != (int)TpuNumPad.ButtonType.ok)
                    {
                        tpuNumPad.SetOkButton();
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                        TpuFinishWindow();
                    }
                    return true;

                case enumKeys.F6:
                    // On key down, F6 closes with OK only when OK is selected; otherwise the key
                    // falls through to the base handler.
                    if (tpuNumPad.SelectedButton().Type == (int)TpuNumPad.ButtonType.ok)
                    {
                        DialogResult = DialogResult.OK;
                        TpuFinishWindow();
                        return true;
                    }
                    break;
            }

            return base.OnTpuKeyDown(tpuKey);
        }

        protected override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            // The base handler gets the first chance; only keys it does not consume reach the
            // navigation below.
            if (base.OnTpuKeyChar(tpuKey))
                return true;

            switch (tpuKey.KeyData)
            {
                case enumKeys.Up:
                    tpuNumPad.Navigate(NavigationDirection.Up);
                    break;

                case enumKeys.Down:
                    tpuNumPad.Navigate(NavigationDirection.Down);
                    break;

                case enumKeys.Left:
                    if (TpuKeyPressed(enumKeys.Shift))
                        tpuNumPad.Navigate(NavigationDirection.ShiftLeft);
                    else
                        tpuNumPad.Navigate(NavigationDirection.Left);
                    break;

                case enumKeys.Right:
                    if (TpuKeyPressed(enumKeys.Shift))
                        tpuNumPad.Navigate(NavigationDirection.ShiftRight);
                    else
                        tpuNumPad.Navigate(NavigationDirection.Right);
                    break;

                case enumKeys.F6:
                    tpuNumPad.OnEnter();
                    break;
            }

            // Every key char that reaches this point is reported as handled, including keys not
            // listed above.
            return true;
        }

        public double Min
        {
            get { return tpuNumPad.Min; }
            set { tpuNumPad.Min = value; }
        }

        public double Max
        {
            get { return tpuNumPad.Max; }
            set { tpuNumPad.Max = value; }
        }

        public TpuPopupNumPad Set(double value)
        {
            return Set(value, null);
        }

        public TpuPopupNumPad Set(double value, string label)
        {
            return Set(value, label, null);
        }

        public TpuPopupNumPad Set(double value, string label, object tag)
        {
            Label = label;
            Value = value;
            Tag = tag;

            // Example: Instance.Set(5, "Speed", null) followed by Min = 0 and Max = 10 keeps the
            // range 0 to 10, but Min and Max set before Set are overwritten here.
            Min = Int32.MinValue;
            Max = Int32.MaxValue;

            // Returning the instance lets a caller chain the configuration directly onto Instance.
            return this;
        }

        public TpuPopupNumPad Set(int value, string label, object tag)
        {
            return Set((double)value, label, tag);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tpuNumPad = new TpuNumPad();
            SuspendLayout();
            // 
            // tpuNumPad
            // 
            tpuNumPad.BackColor = Color.WhiteSmoke;
            tpuNumPad.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            tpuNumPad.Dock = DockStyle.Fill;
            tpuNumPad.DoubleBuffered = true;
            tpuNumPad.Location = new Point(0, 0);
            tpuNumPad.Name = "tpuNumPad";
            tpuNumPad.Size = new Size(136, 164);
            tpuNumPad.TabIndex = 0;
            tpuNumPad.Transparent = false;
            tpuNumPad.Value = 0D;
            // 
            // TpuPopupNumPad
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(tpuNumPad);
            Name = "TpuPopupNumPad";
            Size = new Size(136, 164);
            ResumeLayout(false);
        }
    }
}
