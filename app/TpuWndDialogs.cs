/*
 * Lists a fixed set of dialog names and, when Enter picks one, opens that dialog filled with
 * sample input, then writes its answer into the label at the bottom. Pop-ups are answered in
 * TpuPopupFinished, which checks the popup's type. The select window and the wizard are kept in
 * m_Window and read at the next TpuActivate, when this screen is shown again. The message box
 * writes the label from its own Closed event. The pads come from shared instances, so their text,
 * value and result are set again before each showing.
 */
using System.Drawing;
using System.IO;

using DRAVEVIO.Robotics.Paint.IO.FileServices.Local;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Wizard;
using Filter = DRAVEVIO.Robotics.Paint.Controls.IO.FileServices.Filter;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Example screen: Enter opens the selected dialog with sample input; the label shows what came
    /// back, read in TpuPopupFinished for a pop-up and at the next TpuActivate for a window.
    /// </summary>
    public class TpuWndDialogs : TpuWindowBase
    {
        /// <summary>
        /// Each name is both the list text and the key that the switch in lvDialogs_OnEnter
        /// matches, so an entry added here needs a case there, else Enter on it does nothing.
        /// </summary>
        private static readonly string[] s_Dialogs =
        {
            "TpuPopupAlphaPad", "TpuPopupAlphaPad (password)", "TpuPopupNumPad", "TpuPopupTunePad",
            "TpuPopupMessage", "TpuPopupFullscreen", "TpuPopupSelect", "TpuPopupSelect (table)", "TpuPopupText",
            "TpuPopupBrowser", "TpuPopupBrowseFolder", "TpuWndMessageBox", "TpuWndSelect", "TpuWndWizard"
        };

        private TpuListView lvDialogs;
        private TpuLabel lblAnswer;

        /// <summary>
        /// The window opened last; its answer is read when this screen is active again.
        /// </summary>
        private TpuWindowBase m_Window;

        public TpuWndDialogs()
        {
            InitializeComponent();
            foreach (string dialog in s_Dialogs)
            {
                lvDialogs.Items.Add(new TpuListViewItem { Text = dialog, Tag = dialog });
            }
        }

        private void lvDialogs_OnEnter()
        {
            // The program's folder is the root for the browser and the folder tree.
            string folder = Path.GetDirectoryName(GetType().Assembly.Location);
            // Cursor is the index of the highlighted item, the one Enter acted on.
            string dialog = (string)lvDialogs.Items[lvDialogs.Cursor].Tag;
            switch (dialog)
            {
                case "TpuPopupAlphaPad":
                case "TpuPopupAlphaPad (password)":
                    TpuPopupAlphaPad alphaPad = TpuPopupAlphaPad.Instance;
                    // Only the "(password)" entry turns on masking; the shared pad keeps whatever
                    // is set here until it is next opened.
                    alphaPad.Password = dialog != "TpuPopupAlphaPad";
                    alphaPad.Text = alphaPad.Password ? "Password:" : "Program name:";
                    alphaPad.Value = "";
                    // These symbols are disabled on the pad's symbol page.
                    alphaPad.FilterSymbols(new[] { '<', '>', '|' });
                    // The shared pad keeps the result of its last use, so it is reset; leaving
                    // without accepting then reads Cancel.
                    alphaPad.DialogResult = DialogResult.Cancel;
                    TpuShowPopup(alphaPad);
                    break;
                case "TpuPopupNumPad":
                    TpuPopupNumPad.Instance.DialogResult = DialogResult.Cancel;
                    TpuShowPopup(TpuPopupNumPad.Instance.Set(12.5, "Speed [mm/s]:", null));
                    break;
                case "TpuPopupTunePad":
                    // Set leaves Min, Max and Increment alone, so they are set afterwards; from
                    // 50, one + step gives 55.
                    TpuPopupTunePad tunePad = TpuPopupTunePad.Instance.Set(50, "Flow [%]:", null);
                    tunePad.Min = 0;
                    tunePad.Max = 100;
                    tunePad.Increment = 5;
                    tunePad.DialogResult = DialogResult.Cancel;
                    TpuShowPopup(tunePad);
                    break;
                case "TpuPopupMessage":
                    TpuShowPopup(new TpuPopupMessage("Save the changed paint program?", Buttons.YesNoCancel | Buttons.IconQuestion, Buttons.Yes));
                    break;
                case "TpuPopupFullscreen":
                    TpuShowPopup(new TpuPopupFullscreen("The paint supply pressure is low. Check the pump before painting.", Buttons.Ok | Buttons.Close | Buttons.IconWarning, Buttons.Close));
                    break;
                case "TpuPopupSelect":
                    TpuPopupSelect select = new TpuPopupSelect("Colour:", new[] { "Red", "Green", "Blue" });
                    // Preselected, so Enter alone answers "OK: Green".
                    select.Selection = "Green";
                    TpuShowPopup(select);
                    break;
                case "TpuPopupSelect (table)":
                    // Each row is an object array matched to the two column titles; the answer
                    // shows the first column, N3 for the last row.
                    TpuShowPopup(new TpuPopupSelect("Nozzle:", new object[] { new object[] { "N1", "0.8 mm" }, new object[] { "N2", "1.2 mm" }, new object[] { "N3", "1.6 mm" } }, new[] { "Nozzle", "Size" }));
                    break;
                case "TpuPopupText":
                    TpuShowPopup(new TpuPopupText("Paint robot 1\r\nColour changer: 12 colours\r\nNozzles: N1, N2, N3"));
                    break;
                case "TpuPopupBrowser":
                    TpuPopupBrowser browser = new TpuPopupBrowser(new LocalFileServices(folder), "", "Documentation", "Help page:");
                    browser.AddFilter(new Filter("*.htm"));
                    TpuShowPopup(browser);
                    break;
                case "TpuPopupBrowseFolder":
                    TpuShowPopup(new TpuPopupBrowseFolder(new LocalFileServices(folder), ""));
                    break;
                case "TpuWndMessageBox":
                    TpuWndMessageBox messageBox = new TpuWndMessageBox("Message box", "Start the paint program?", Buttons.YesNoCancel);
                    // The message box reports through Closed rather than m_Window, so TpuActivate
                    // leaves the label it writes untouched.
                    messageBox.Closed += (sender, e) => lblAnswer.Text = "DlgResult: " + ((TpuWndMessageBox)sender).DlgResult;
                    TpuShowWindow(messageBox);
                    break;
                case "TpuWndSelect":
                    TpuWndSelect wndSelect = new TpuWndSelect("Select", "Robot:", new[] { "Robot 1", "Robot 2", "Robot 3" });
                    // Items[1] is "Robot 2", the answer if Enter is pressed at once.
                    wndSelect.Selection = wndSelect.Items[1];
                    // Read back in TpuActivate once the window has closed and this screen is
                    // active again.
                    m_Window = wndSelect;
                    TpuShowWindow(wndSelect);
                    break;
                case "TpuWndWizard":
                    TpuWndWizard wizard = new TpuWndWizard();
                    wizard.SetTitle("Paint job");
                    // Each step becomes one page with a label; the page's Text holds the step
                    // name.
                    foreach (string step in new[] { "Nozzle", "Colour", "Speed" })
                    {
                        TpuWndWizardPage page = new TpuWndWizardPage { Text = step };
                        page.Controls.Add(new TpuLabel { Text = "Choose the " + step.ToLower() + ".", Bounds = new Rectangle(8, 8, 214, 20) });
                        wizard.AddPage(page);
                    }
                    m_Window = wizard;
                    TpuShowWindow(wizard);
                    break;
            }
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();
            // Only the select window and the wizard are read here; pop-ups and the message box are
            // answered elsewhere.
            if (m_Window is TpuWndSelect)
            {
                lblAnswer.Text = ((TpuWndSelect)m_Window).DialogResult + ": " + ((TpuWndSelect)m_Window).Selection;
            }
            else if (m_Window is TpuWndWizard)
            {
                lblAnswer.Text = "Result: " + ((TpuWndWizard)m_Window).Result;
            }
            // Cleared so that a later activation, after a pop-up for example, does not write the
            // old window's answer over the new one.
            m_Window = null;
        }

        protected override void TpuPopupFinished(TpuPopupBase tpuPopup)
        {
            base.TpuPopupFinished(tpuPopup);
            // The answer is the DialogResult and the value, e.g. "OK: 8" from the number pad, or
            // "Result: " with the pressed button for the message pop-ups.
            if (tpuPopup is TpuPopupAlphaPad)
            {
                lblAnswer.Text = ((TpuPopupAlphaPad)tpuPopup).DialogResult + ": " + ((TpuPopupAlphaPad)tpuPopup).Value;
            }
            else if (tpuPopup is TpuPopupNumPad)
            {
                lblAnswer.Text = ((TpuPopupNumPad)tpuPopup).DialogResult + ": " + Convert.Convert.ToString(((TpuPopupNumPad)tpuPopup).Value);
            }
            else if (tpuPopup is TpuPopupTunePad)
            {
                lblAnswer.Text = ((TpuPopupTunePad)tpuPopup).DialogResult + ": " + Convert.Convert.ToString(((TpuPopupTunePad)tpuPopup).Value);
            }
            else if (tpuPopup is TpuPopupMessage)
            {
                lblAnswer.Text = "Result: " + ((TpuPopupMessage)tpuPopup).Result;
            }
            else if (tpuPopup is TpuPopupFullscreen)
            {
                lblAnswer.Text = "Result: " + ((TpuPopupFullscreen)tpuPopup).Result;
            }
            else if (tpuPopup is TpuPopupSelect)
            {
                lblAnswer.Text = ((TpuPopupSelect)tpuPopup).DialogResult + ": " + ((TpuPopupSelect)tpuPopup).Selection;
            }
            else if (tpuPopup is TpuPopupBrowser)
            {
                lblAnswer.Text = "Selection: " + ((TpuPopupBrowser)tpuPopup).Selection;
            }
            else if (tpuPopup is TpuPopupBrowseFolder)
            {
                lblAnswer.Text = "Selection: " + ((TpuPopupBrowseFolder)tpuPopup).Selection;
            }
            else
            {
                // The text pop-up and any other type only report that they closed.
                lblAnswer.Text = "Closed";
            }
        }

        private void InitializeComponent()
        {
            lvDialogs = new TpuListView();
            lblAnswer = new TpuLabel();
            SuspendLayout();
            // 
            // lvDialogs
            // 
            lvDialogs.BackColor = Color.White;
            lvDialogs.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            lvDialogs.Location = new Point(0, 0);
            lvDialogs.Name = "lvDialogs";
            lvDialogs.ScrollBars = TpuScrollableControlBase.enumScrollBars.Vertical;
            lvDialogs.Size = new Size(320, 168);
            lvDialogs.TabIndex = 0;
            lvDialogs.ViewMode = TpuListView.ViewModes.SmallIcons;
            lvDialogs.OnEnter += new TpuListView.TpuListView_OnEnter(lvDialogs_OnEnter);
            // 
            // lblAnswer
            // 
            lblAnswer.BackColor = Color.WhiteSmoke;
            lblAnswer.BorderFrame = BorderFrame.Top;
            lblAnswer.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            lblAnswer.LineAlignment = StringAlignment.Center;
            lblAnswer.Location = new Point(0, 168);
            lblAnswer.Name = "lblAnswer";
            lblAnswer.Size = new Size(320, 24);
            lblAnswer.TabIndex = 1;
            // 
            // TpuWndDialogs
            // 
            BackColor = Color.White;
            Controls.Add(lvDialogs);
            Controls.Add(lblAnswer);
            Name = "TpuWndDialogs";
            Size = new Size(320, 192);
            ResumeLayout(false);
        }
    }
}
