/*
 * Shows a borderless popup with a message, an optional icon and a row of buttons chosen by flag
 * bits, and records which button the user entered. The constructors chain down to the
 * parameterless one. Along the way they store the message, button flags, default selection and
 * tag, and place the icon and text. Each activation removes old buttons, rebuilds them from
 * m_Buttons, links their left/right navigation and focuses the default; deactivation removes them
 * again. Entering a button stores its flag in Result and finishes the window, so callers read
 * Result once the popup has closed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Resources;


namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuPopupFullscreen : TpuPopupBase
    {
        /// <summary>
        /// Gap in pixels between neighbouring buttons, and between the button row and the popup's
        /// right and bottom edges.
        /// </summary>
        private const int _Spacing = 8;

        /// <summary>
        /// Flags read at activation to decide which buttons to build; their MaskIcon bits also pick
        /// the icon in the constructor.
        /// </summary>
        private Buttons m_Buttons;
        /// <summary>
        /// Flag of the button to focus on activation. It is compared by equality with each button's
        /// Tag, so it must name exactly one button, otherwise focus falls back to TpuFocusFirst.
        /// </summary>
        private Buttons m_Default;
        /// <summary>
        /// Flag of the entered button; keeps the enum's zero value until some button is entered.
        /// </summary>
        private Buttons m_Result;
        public Buttons Result
        {
            get { return m_Result; }
        }

        public TpuPopupFullscreen(string message, Buttons buttons, Buttons selection, object tag) : this(message, buttons, selection)
        { Tag = tag; }

        /// <summary>
        /// An explicit image replaces any icon picked from the flags and moves the text beside it;
        /// a null image leaves the flag-based layout untouched.
        /// </summary>
        public TpuPopupFullscreen(string message, Buttons buttons, Buttons selection, Image image, object tag) : this(message, buttons, selection, tag)
        {
            if (image == null) { return; }
            pbImage.Image = image;
            tbText.Left = pbImage.Right + pbImage.Left;
            tbText.Width = ClientRectangle.Width - tbText.Left - 1 - pbImage.Left;
            pbImage.Visible = true;
        }

        public TpuPopupFullscreen(string message, Buttons buttons, Buttons selection) : this(message, buttons)
        { m_Default = selection; }

        public TpuPopupFullscreen(string message, Buttons buttons) : this()
        {
            tbText.Text = message;
            m_Buttons = buttons;
            // Only the MaskIcon bits are examined; with no known icon bit the default case returns
            // before any layout, so the text keeps its full designer width and the picture stays
            // hidden.
            switch (buttons & Buttons.MaskIcon)
            {
            case Buttons.IconInformation:
                pbImage.Image = Resources.Information32;
                break;

            case Buttons.IconWarning:
                pbImage.Image = Resources.Warning32;
                break;

            case Buttons.IconQuestion:
                pbImage.Image = Resources.Question32;
                break;

            case Buttons.IconError:
                pbImage.Image = Resources.Error32;
                break;

            case Buttons.IconStop:
                pbImage.Image = Resources.Stop32;
                break;

            default:
                return;
            }
            // Puts the text right of the picture with equal margins: with the picture at x 3 and
            // 24 wide, Left = 27 + 3 = 30, and for a 320-wide client area Width = 320 - 30 - 1 - 3
            // = 286.
            tbText.Left = pbImage.Right + pbImage.Left;
            tbText.Width = ClientRectangle.Width - tbText.Left - 1 - pbImage.Left;
            if (pbImage.Image != null) { pbImage.Visible = true; }
        }

        /// <summary>
        /// Border is switched off before the designer code runs; a popup built here shows a single
        /// Ok button that is also the default.
        /// </summary>
        public TpuPopupFullscreen()
        {
            m_Default = Buttons.Ok;
            m_Buttons = Buttons.Ok;
            Border = false;
            InitializeComponent();
        }

        /// <summary>
        /// Detaches and removes every TpuButton in Controls. They are gathered into a list first,
        /// because removing from Controls inside the foreach would modify the collection being
        /// enumerated.
        /// </summary>
        private void Cleanup()
        {
            List<TpuButton> buttons = new List<TpuButton>();
            foreach (Control c in Controls)
            {
                if (c is TpuButton)
                { buttons.Add((TpuButton)c); }
            }
            foreach (TpuButton button in buttons)
            {
                button.OnEnter -= tpuButton_OnEnter;
                Controls.Remove(button);
            }
        }

        /// <summary>
        /// Cleanup runs first so repeated activations do not stack duplicate buttons. Buttons are
        /// then placed right to left in the fixed order Cancel, Close, No, Ok, Yes, so Cancel sits
        /// rightmost and Yes leftmost.
        /// </summary>
        protected override void TpuActivate()
        {
            Cleanup();

            const int width = 64;
            const int height = 24;
            // Corner of the first button: for a 320x192 popup xpos = 320 - 64 - 8 = 248 and ypos =
            // 192 - 24 - 8 = 160; each later button moves 72 pixels left, to 176, 104 and so on.
            int xpos = Width - width - _Spacing;
            int ypos = Height - height - _Spacing;

            // nav_left is never changed, so every button starts with -1 as its left link until the
            // next button overwrites it; nav_right carries the tab index of the button just placed
            // to the right.
            int nav_left = -1;
            int nav_right = -1;

            int tabid = 1;

            TpuButton lastButton = null;

            if ((m_Buttons & Buttons.Cancel) != 0)
            {
                lastButton = new TpuButton(
                    this.GetString("Cancel"),
                    new Rectangle(xpos, ypos, width, height)
                    );
                lastButton.OnEnter += tpuButton_OnEnter;
                lastButton.SetSkin(Skin);
                lastButton.Font = Font;
                lastButton.Tag = Buttons.Cancel;
                Controls.Add(lastButton);
                lastButton.TabIndex = tabid++;
                lastButton.TpuNavigateLeft = nav_left;
                lastButton.TpuNavigateRight = nav_right;
                nav_right = lastButton.TabIndex;

                xpos -= width + _Spacing;
            }

            if ((m_Buttons & Buttons.Close) != 0)
            {
                // The previous button's left link is set to the button about to be created, whose
                // tab index will be the current tabid. With Ok and Cancel this gives Cancel tab 1,
                // left 2, right -1, and Ok tab 2, left -1, right 1.
                if (lastButton != null)
                { lastButton.TpuNavigateLeft = tabid; }
                lastButton = new TpuButton(
                    this.GetString("Close"),
                    new Rectangle(xpos, ypos, width, height)
                    );
                lastButton.OnEnter += tpuButton_OnEnter;
                lastButton.SetSkin(Skin);
                lastButton.Font = Font;
                lastButton.Tag = Buttons.Close;
                Controls.Add(lastButton);
                lastButton.TabIndex = tabid++;
                lastButton.TpuNavigateLeft = nav_left;
                lastButton.TpuNavigateRight = nav_right;
                nav_right = lastButton.TabIndex;

                xpos -= width + _Spacing;
            }

            if ((m_Buttons & Buttons.No) != 0)
            {
                if (lastButton != null)
                { lastButton.TpuNavigateLeft = tabid; }
                lastButton = new TpuButton(
                    this.GetString("No"),
                    new Rectangle(xpos, ypos, width, height)
                    );
                lastButton.OnEnter += tpuButton_OnEnter;
                lastButton.SetSkin(Skin);
                lastButton.Font = Font;
                lastButton.Tag = Buttons.No;
                Controls.Add(lastButton);
                lastButton.TabIndex = tabid++;
                lastButton.TpuNavigateLeft = nav_left;
                lastButton.TpuNavigateRight = nav_right;
                nav_right = lastButton.TabIndex;

                xpos -= width + _Spacing;
            }

            if ((m_Buttons & Buttons.Ok) != 0)
            {
                if (lastButton != null)
                { lastButton.TpuNavigateLeft = tabid; }
                lastButton = new TpuButton(
                    this.GetString("OK"),
                    new Rectangle(xpos, ypos, width, height)
                    );
                lastButton.OnEnter += tpuButton_OnEnter;
                lastButton.SetSkin(Skin);
                lastButton.Font = Font;
                lastButton.Tag = Buttons.Ok;
                Controls.Add(lastButton);
                lastButton.TabIndex = tabid++;
                lastButton.TpuNavigateLeft = nav_left;
                lastButton.TpuNavigateRight = nav_right;
                nav_right = lastButton.TabIndex;

                xpos -= width + _Spacing;
            }

            if ((m_Buttons & Buttons.Yes) != 0)
            {
                if (lastButton != null)
                { lastButton.TpuNavigateLeft = tabid; }
                lastButton = new TpuButton(
                    this.GetString("Yes"),
                    new Rectangle(xpos, ypos, width, height)
                    );
                lastButton.OnEnter += tpuButton_OnEnter;
                lastButton.SetSkin(Skin);
                lastButton.Font = Font;
                lastButton.Tag = Buttons.Yes;
                Controls.Add(lastButton);
                // Yes is the last block, so moving xpos before setting its tab index changes no
                // other button.
                xpos -= width + _Spacing;
                lastButton.TabIndex = tabid++;
                lastButton.TpuNavigateLeft = nav_left;
                lastButton.TpuNavigateRight = nav_right;
                nav_right = lastButton.TabIndex;
            }

            // Looks for the first button whose Tag equals the default flag; if none matches,
            // including when no button flags were set, TpuFocusFirst picks the focus.
            bool foundDefault = false;
            foreach (Control c in Controls)
            {
                lastButton = c as TpuButton;
                if (lastButton != null && (Buttons)lastButton.Tag == m_Default)
                {
                    TpuFocusControl(lastButton);
                    foundDefault = true;
                    break;
                }
            }
            if (!foundDefault)
            { TpuFocusFirst(); }

            // After the loop lastButton is the matched default, or the cast of the last control
            // examined. When it is a button, the text is shortened to end above the button row:
            // 192 - 24 - 16 = 152 for a 192-high popup.
            if (lastButton != null)
            {
                tbText.Height = Height - height - 2 * _Spacing;
                tbText.TpuInvalidate();
            }

            base.TpuActivate();
        }

        /// <summary>
        /// The base deactivates first; only then are the buttons removed and their Enter handlers
        /// detached.
        /// </summary>
        protected override void TpuDeactivate()
        {
            base.TpuDeactivate();
            Cleanup();
        }

        /// <summary>
        /// Shared Enter handler of every created button; the Buttons flag stored in Tag at creation
        /// becomes the result.
        /// </summary>
        private void tpuButton_OnEnter(TpuButton sender, TpuKeyEventArgs value)
        {
            m_Result = (Buttons)sender.Tag;
            TpuFinishWindow();
        }

        /// <summary>
        /// Arrow keys go to the text box and then still on to the base handler, so both receive
        /// them; other keys reach only the base.
        /// </summary>
        protected override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            switch (tpuKey.KeyData)
            {
            case enumKeys.Down:
            case enumKeys.Left:
            case enumKeys.Right:
            case enumKeys.Up:
                tbText.OnTpuKeyChar(tpuKey);
                break;
            }
            return base.OnTpuKeyChar(tpuKey);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private TpuTextBox tbText;
        private TpuPictureBox pbImage;

        /// <summary>
        /// The picture and text both start at 3,3, with the picture hidden. The constructors move
        /// the text aside only when an icon or image is set. The text starts at 307x192 until
        /// activation shortens it.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbText = new TpuTextBox();
            this.pbImage = new TpuPictureBox();
            this.SuspendLayout();
            this.tbText.Alignment = System.Drawing.StringAlignment.Near;
            this.tbText.BackColor = System.Drawing.Color.White;
            this.tbText.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.tbText.DoubleBuffered = false;
            this.tbText.Font = new System.Drawing.Font("Tahoma", 10F);
            this.tbText.LineAlignment = System.Drawing.StringAlignment.Near;
            this.tbText.Location = new System.Drawing.Point(3, 3);
            this.tbText.Name = "tbText";
            this.tbText.ScrollBars = TpuScrollableControlBase.enumScrollBars.NONE;
            this.tbText.Size = new System.Drawing.Size(307, 192);
            this.tbText.TabIndex = 0;
            this.tbText.Transparent = true;
            this.pbImage.BackColor = System.Drawing.Color.White;
            this.pbImage.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.pbImage.DoubleBuffered = false;
            this.pbImage.Font = new System.Drawing.Font("Tahoma", 10F);
            this.pbImage.Image = null;
            this.pbImage.Location = new System.Drawing.Point(3, 3);
            this.pbImage.Name = "pbImage";
            this.pbImage.Scale = true;
            this.pbImage.Size = new System.Drawing.Size(24, 24);
            this.pbImage.TabIndex = 0;
            this.pbImage.Transparent = true;
            this.pbImage.Visible = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);

            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.tbText);
            this.Name = "TpuPopupFullscreen";
            this.Size = new System.Drawing.Size(320, 192);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
