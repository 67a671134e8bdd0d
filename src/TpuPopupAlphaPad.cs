/*
 * Wraps a TpuAlphaPad in a popup window that is shared through the static Instance property, which
 * creates the window once and, on every read, turns password mode off and the symbols button on.
 * Key-down handling closes the popup: a first ESC moves the highlight to OK, a second ESC cancels,
 * and ENTER on OK accepts. Key-char handling forwards the arrow keys, ENTER and SHIFT to the pad.
 * The outcome is left in the public DialogResult field and the text in Value. Language changes
 * reload the form's resources through the ResourceManager event the constructor subscribes to.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Singleton class (handles only one instance).
    /// </summary>
    public class TpuPopupAlphaPad : TpuPopupBase
    {
        /// <summary>
        /// Set to Cancel only by the constructor; because the instance is reused, it keeps the
        /// previous outcome until ESC or ENTER on OK writes it again.
        /// </summary>
        public DialogResult DialogResult;

        public static TpuPopupAlphaPad _instance;

        private System.ComponentModel.IContainer components;

        private TpuPopupAlphaPad()
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            ResourceManager.Instance.LanguageChanged += new Handler<ResourceManager, Language>(Instance_LanguageChanged);
        }

        ~TpuPopupAlphaPad()
        {
            // Removing the handler with a new delegate works because delegates compare equal by
            // target and method.
            ResourceManager.Instance.LanguageChanged -= new Handler<ResourceManager, Language>(Instance_LanguageChanged);
        }

        private void Instance_LanguageChanged(ResourceManager sender, Language value)
        {
            // If no resources load for this type, the form keeps its current texts.
            Paint.Resources.Resources resources = sender.LoadResources(typeof(TpuPopupAlphaPad));
            if (resources != null)
            {
                resources.InitForm(this);
            }
        }

        /// <summary>
        /// Every read, not only the first, resets Password and SetSymbolsEnabled, so a caller that
        /// wants password mode or no symbols must set them after reading Instance.
        /// </summary>
        public static TpuPopupAlphaPad Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TpuPopupAlphaPad();
                }
                _instance.Password = false;
                _instance.SetSymbolsEnabled = true;
                return _instance;
            }
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();
            // Reading Handle makes Windows Forms create the window handle if it does not yet
            // exist; the value itself is not used.
            IntPtr pointer = Handle;
            tpuAlphaPad.SetDefaultSelection();
        }

        public bool Password
        {
            get { return tpuAlphaPad.Password; }
            set { tpuAlphaPad.Password = value; }
        }

        public override string Text
        {
            // Only a setter is overridden, and it sends the text to the pad's label.
            set { tpuAlphaPad.Label = value; }
        }

        public string Value
        {
            get { return tpuAlphaPad.Value; }
            set { tpuAlphaPad.Value = value; }
        }

        protected override bool OnTpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
                case enumKeys.NONE:
                    break;
                case enumKeys.UP:
                    break;
                case enumKeys.DOWN:
                    break;
                case enumKeys.LEFT:
                    break;
                case enumKeys.RIGHT:
                    break;
                case enumKeys.ESC:
                    // The first ESC moves the highlight to OK; only ESC while OK is already
                    // highlighted cancels and closes. Both paths consume the key.
                    if (tpuAlphaPad.SelectedButton().Type != (int)TpuAlphaPad.ButtonType.ok)
                    {
                        tpuAlphaPad.SetOkButton();
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                        TpuFinishWindow();
                    }
                    return true;
                case enumKeys.ENTER:
                    // ENTER on OK accepts and closes. On any other button the key goes on to the
                    // base handler, and the pad acts on ENTER in OnTpuKeyChar.
                    if (tpuAlphaPad.SelectedButton().Type == (int)TpuAlphaPad.ButtonType.ok)
                    {
                        DialogResult = DialogResult.OK;
                        TpuFinishWindow();
                        return true;
                    }
                    break;
                case enumKeys.HELP:
                    break;
                case enumKeys.MENU:
                    break;
                case enumKeys.SHIFT:
                    break;
                case enumKeys.CTRL:
                    break;
                case enumKeys.ALT:
                    break;
                default:
                    break;
            }
            return base.OnTpuKeyDown(tpuKey);
        }

        protected override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            // The base class gets the key first. Whatever it does not consume is handled here and
            // then reported as consumed, because the method ends by returning true for every key.
            if (base.OnTpuKeyChar(tpuKey))
            {
                return true;
            }
            switch (tpuKey.KeyData)
            {
                case enumKeys.NONE:
                    break;
                case enumKeys.UP:
                    tpuAlphaPad.Navigate(NavigationDirection.Up);
                    break;
                case enumKeys.DOWN:
                    tpuAlphaPad.Navigate(NavigationDirection.Down);
                    break;
                case enumKeys.LEFT:
                    // With SHIFT held, left and right pass ShiftLeft and ShiftRight instead of the
                    // plain directions.
                    if (TpuKeyPressed(enumKeys.SHIFT))
                        tpuAlphaPad.Navigate(NavigationDirection.ShiftLeft);
                    else
                        tpuAlphaPad.Navigate(NavigationDirection.Left);
                    break;
                case enumKeys.RIGHT:
                    if (TpuKeyPressed(enumKeys.SHIFT))
                        tpuAlphaPad.Navigate(NavigationDirection.ShiftRight);
                    else
                        tpuAlphaPad.Navigate(NavigationDirection.Right);
                    break;
                case enumKeys.ENTER:
                    tpuAlphaPad.OnEnter();
                    break;
                case enumKeys.ESC:
                    break;
                case enumKeys.HELP:
                    break;
                case enumKeys.MENU:
                    break;
                case enumKeys.SHIFT:
                    // A SHIFT key char toggles the pad's shift button.
                    tpuAlphaPad.ToggleShiftButton();
                    break;
                case enumKeys.CTRL:
                    break;
                case enumKeys.ALT:
                    break;
                default:
                    break;
            }
            return true;
        }

        public bool SetSymbolsEnabled
        {
            // Enables or reads the pad's symbols button; Instance sets it to true on every read.
            set { tpuAlphaPad.GetButton((int)TpuAlphaPad.ButtonType.symbols).SetEnabled(value); }
            get { return tpuAlphaPad.GetButton((int)TpuAlphaPad.ButtonType.symbols).Enabled; }
        }

        public void FilterSymbols(Char[] symbols)
        {
            // Passes the characters to the pad's FilterCharacters unchanged.
            tpuAlphaPad.FilterCharacters(symbols);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tpuAlphaPad = new DRAVEVIO.Robotics.Paint.TPU.Screens.TpuAlphaPad();
            this.SuspendLayout();
            // 
            // tpuAlphaPad
            // 
            this.tpuAlphaPad.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tpuAlphaPad.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.tpuAlphaPad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpuAlphaPad.DoubleBuffered = true;
            this.tpuAlphaPad.Location = new System.Drawing.Point(0, 0);
            this.tpuAlphaPad.Name = "tpuPopupAlphaPad";
            this.tpuAlphaPad.Size = new System.Drawing.Size(256, 164);
            this.tpuAlphaPad.TabIndex = 0;
            this.tpuAlphaPad.Transparent = false;
            this.tpuAlphaPad.Value = "";
            // 
            // TpuPopupAlphaPad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;            
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tpuAlphaPad);
            this.Name = "TpuPopupAlphaPad";
            this.Size = new System.Drawing.Size(256, 164);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Filled by InitializeComponent, which docks it to fill the 256 by 164 popup and starts it
        /// with an empty Value.
        /// </summary>
        private TpuAlphaPad tpuAlphaPad;
    }
}
