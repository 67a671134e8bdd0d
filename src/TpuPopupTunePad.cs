/*
 * Wraps one tune pad in a popup that is created once and reused, and forwards Value, Min, Max and
 * Increment to the pad. Each key press arrives twice: OnTpuKeyDown handles F5 and F6 on the OK
 * button and finishes the window, and OnTpuKeyChar moves the selection with the arrows and lets F6
 * act on any other button. Callers reset DialogResult before showing the popup and read it after
 * it finishes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Popup that hosts the tune pad, as TpuPopupNumPad hosts the number pad: + and - step Value by
    /// Increment within Min and Max. It exists once, through Instance. The outcome is read from
    /// the DialogResult field after the window finishes.
    /// </summary>
    public class TpuPopupTunePad : TpuPopupBase
    {
        /// <summary>
        /// Created on first use by Instance and never replaced, so state from one showing carries
        /// over to the next.
        /// </summary>
        private static TpuPopupTunePad _instance;

        /// <summary>
        /// Public field, read by the owner after the window finishes; in this class only F6 on the
        /// OK button sets it to OK.
        /// </summary>
        public DialogResult DialogResult;

        private IContainer components;
        private TpuTunePad tpuTunePad;

        private TpuPopupTunePad()
        {
            InitializeComponent();
            // Only the first construction sets Cancel; later showings rely on the caller to reset
            // it.
            DialogResult = DialogResult.Cancel;
        }

        public static TpuPopupTunePad Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TpuPopupTunePad();
                }

                return _instance;
            }
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();
            // Reading Handle makes Windows Forms create the window handle if it does not exist
            // yet, before the selection is set.
            IntPtr handle = Handle;
            tpuTunePad.SetDefaultSelection();
        }

        public double Value
        {
            get { return tpuTunePad.Value; }
            set { tpuTunePad.Value = value; }
        }

        public double Min
        {
            get { return tpuTunePad.Min; }
            set { tpuTunePad.Min = value; }
        }

        public double Max
        {
            get { return tpuTunePad.Max; }
            set { tpuTunePad.Max = value; }
        }

        public double Increment
        {
            get { return tpuTunePad.Increment; }
            set { tpuTunePad.Increment = value; }
        }

        /// <summary>
        /// Min, Max and Increment stay as they are. Returns this so calls can be chained.
        /// </summary>
        public TpuPopupTunePad Set(double value, string label, object tag)
        {
            tpuTunePad.Label = label;
            Value = value;
            Tag = tag;
            return this;
        }

        /// <summary>
        /// F5 first moves the selection to OK; pressed again on OK, it cancels. F6 on OK accepts;
        /// elsewhere OnTpuKeyChar passes it to the pad.
        /// </summary>
        protected override bool OnTpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
                case enumKeys.F5:
                    // A first F5 only moves the selection to OK, and the popup stays open.
                    if (tpuTunePad.SelectedButton().Type != (int)TpuTunePad.ButtonType.ok)
                    {
                        tpuTunePad.SetOkButton();
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                        TpuFinishWindow();
                    }
                    return true;

                case enumKeys.F6:
                    if (tpuTunePad.SelectedButton().Type == (int)TpuTunePad.ButtonType.ok)
                    {
                        DialogResult = DialogResult.OK;
                        TpuFinishWindow();
                        return true;
                    }
                    // F6 on any other button falls through, and the key char that follows acts on
                    // that button.
                    break;
            }

            return base.OnTpuKeyDown(tpuKey);
        }

        protected override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            // The base class gets the key first; only keys it leaves unhandled reach the pad.
            if (base.OnTpuKeyChar(tpuKey))
                return true;

            switch (tpuKey.KeyData)
            {
                case enumKeys.Up:
                    tpuTunePad.Navigate(NavigationDirection.Up);
                    break;

                case enumKeys.Down:
                    tpuTunePad.Navigate(NavigationDirection.Down);
                    break;

                case enumKeys.Left:
                    tpuTunePad.Navigate(NavigationDirection.Left);
                    break;

                case enumKeys.Right:
                    tpuTunePad.Navigate(NavigationDirection.Right);
                    break;

                // On + or - this steps Value by Increment, clamped to Min and Max: with an
                // increment of 5, 98 gives 100 and 3 gives 0.
                case enumKeys.F6:
                    tpuTunePad.OnEnter();
                    break;
            }

            // Every key is claimed, whether the pad handled it or not.
            return true;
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
            tpuTunePad = new TpuTunePad();
            SuspendLayout();
            // 
            // tpuTunePad
            // 
            tpuTunePad.BackColor = Color.WhiteSmoke;
            tpuTunePad.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            tpuTunePad.Dock = DockStyle.Fill;
            tpuTunePad.DoubleBuffered = true;
            tpuTunePad.Location = new Point(0, 0);
            tpuTunePad.Name = "tpuTunePad";
            tpuTunePad.Size = new Size(136, 104);
            tpuTunePad.TabIndex = 0;
            tpuTunePad.Transparent = false;
            // 
            // TpuPopupTunePad
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(tpuTunePad);
            Name = "TpuPopupTunePad";
            Size = new Size(136, 104);
            ResumeLayout(false);
        }
    }
}
