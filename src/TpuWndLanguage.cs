/*
 * Lists the languages known to the resource manager, each with a 32x32 icon, and applies the one
 * the user confirms. Pressing Enter on the list or choosing the OK shortcut opens an OK/Cancel
 * popup that carries the highlighted language in its Tag. When that popup closes with OK,
 * TpuPopupFinished queues SelectLanguage with the Tag. SelectLanguage shows a wait message, sets
 * the application's language and resets the hardware, then posts FinishLanguageSelection through
 * BeginInvoke to hide the message and close the window. Cancel closes the window without changing
 * the language.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using System.Drawing;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Hardware;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU.TpuShortcutBar;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Window for selecting language of Teach Pendant application.
    /// </summary>
    public class TpuWndLanguage
        : TpuWindowBase
    {
        /// <summary>
        /// Constructor of TpuWndLanguage.
        /// </summary>
        public TpuWndLanguage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Implements the initialization of the language selection dialog.
        /// </summary>
        /// <param name="iTpuApplication">Object from where the dialog is launched.</param>
        /// <param name="xmlConfiguration">Xml configuration of the object.</param>
        /// <returns>True if the initialization is successful.</returns>
        protected override bool TpuInitialize(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            try
            {
                // The base initialization must succeed first; if it fails, the list is never
                // populated.
                if (base.TpuInitialize(iTpuApplication, xmlConfiguration) == false)
                {
                    return false;
                }

                // Get all languages
                IList<Language> languages = ResourceManager.Instance.Languages;
                TpuListViewItem iItem;

                // Populate the language view
                ImageList iconsLarge = new ImageList();
                // Every icon added below is scaled to 32x32 by this image list.
                iconsLarge.ImageSize = new Size(32, 32);
                // Clearing first means a repeated initialization rebuilds the list instead of
                // appending duplicate entries.
                lvLanguages.RemoveAll();
                // Counts only the icons actually added, so each item's ImageIndex matches its
                // bitmap's position in iconsLarge. For example, languages A (icon loads), B (load
                // throws) and C (icon loads) give A index 0 and C index 1, and B keeps its default
                // ImageIndex.
                int iImagecount = 0;

                SuspendLayout();

                Bitmap image;
                foreach (Language iLanguage in languages)
                {
                    // A per-language try, so one bad entry is logged and the remaining languages
                    // are still listed.
                    try
                    {
                        iItem = new TpuListViewItem();
                        iItem.Text = iLanguage.Text;
                        iItem.Tag = iLanguage;

                        // A missing or unreadable icon file is only logged; the item is still
                        // added below, just without an image.
                        try
                        {
                            Log.Msg(Log.Severity.Level1, this.GetType().ToString() + "::TpuInitialize(...): Trying to load '" + ResourceFolder + iLanguage.Icon + "')");
                            // The path is ResourceFolder and the icon name joined by plain
                            // concatenation, with no separator inserted between them.
                            image = new Bitmap(ResourceFolder + iLanguage.Icon);
                            if (image != null)
                            {
                                iconsLarge.Images.Add(image);
                                iItem.ImageIndex = iImagecount;
                                iImagecount++;
                            }
                            else
                            {
                                Log.Msg(Log.Severity.Fault, this.GetType().ToString() + "::TpuInitialize(...): Trying to load '" + ResourceFolder + iLanguage.Icon + "'): Loading bitmap");
                            }
                        }
                        catch (Exception _ex)
                        {
                            Log.Exception(_ex);
                        }

                        lvLanguages.Items.Add(iItem);
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(ex);
                    }
                }

                // The image list is attached only after the loop, when it already holds every
                // image the item indices refer to.
                lvLanguages.ImageList = iconsLarge;

                ResumeLayout();
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
            // Reached only when an exception escaped the block above; the caller sees the
            // initialization as failed.
            return false;
        }

        /// <summary>
        /// Selects another language in the Teach Pendant application.
        /// </summary>
        /// <param name="user">Language object.</param>
        private void SelectLanguage(object user)
        {
            try
            {
                // The wait message stays up while the language and hardware change and is hidden
                // later in FinishLanguageSelection.
                TpuShowMessage(GetString("Message.Wait"), enumIndicatorType.None);

                // The object comes from the popup's Tag, which AskToChangeLanguage copied from the
                // list item; anything other than a Language goes to the else branch.
                Language iLanguage = user as Language;
                if (iLanguage != null)
                {
                    // The language is assigned before the hardware reset, so the reset runs with
                    // the new language already set.
                    m_iTpuApplication.Language = iLanguage;
                    (m_iTpuApplication.Hardware as Hardware.Hardware).Reset();
                }
                else
                {
                    TpuHideMessage();
                    Log.Msg(Log.Severity.Fault, this.GetType().ToString() + "::SelectLanguage(): No language");
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
            // Placed outside the try, so the window is closed after a success, a failure or a
            // missing language alike; BeginInvoke runs the close on the control's thread.
            BeginInvoke(new DRAVEVIO.Robotics.Paint.Handler(FinishLanguageSelection));
        }

        private void FinishLanguageSelection()
        {
            try
            {
                TpuHideMessage();
                TpuFinishWindow();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }


        /// <summary>
        /// Event handler when user presses enter for the list view
        /// </summary>
        private void lvLanguages_OnEnter()
        {
            // Cursor is the index of the highlighted item; its Tag holds the Language stored
            // during initialization.
            AskToChangeLanguage(lvLanguages.Items[lvLanguages.Cursor].Tag);
        }

        /// <summary>
        /// Ask the user to change the language of the TP application.
        /// </summary>
        /// <param name="tag">Language object.</param>
        private void AskToChangeLanguage(object tag)
        {
            // Buttons.Cancel is passed as the third argument alongside the OK/Cancel button set.
            TpuPopupMessage iDlg = new TpuPopupMessage(GetString("ChangeLanguageDialogue"), Buttons.Ok | Buttons.Cancel | Buttons.IconQuestion, Buttons.Cancel);
            // The language travels with the popup so TpuPopupFinished knows which one was
            // confirmed.
            iDlg.Tag = tag;
            TpuShowPopup(iDlg);
        }

        /// <summary>
        /// Event handler when user select a command from the short cut bar
        /// </summary>
        /// <param name="sender"></param>
        public override void OnTpuCommand(TpuShortcut sender)
        {
            base.OnTpuCommand(sender);
            // Shortcut IDs other than these two get only the base handling.
            switch (sender.ID)
            {
                case "mitemOk":
                    AskToChangeLanguage(lvLanguages.Items[lvLanguages.Cursor].Tag);
                    break;
                case "mitemCancel":
                    TpuFinishWindow();
                    break;
            }
        }

        protected override void TpuPopupFinished(TpuPopupBase tpuPopup)
        {
            base.TpuPopupFinished(tpuPopup);
            if (tpuPopup is TpuPopupMessage)
            {
                TpuPopupMessage iDlg = tpuPopup as TpuPopupMessage;
                // Only a confirmation with OK changes the language; Cancel just closes the popup.
                if (iDlg != null && iDlg.Result == Buttons.Ok)
                {
                    // The change is queued as a job with the confirmed language as its argument
                    // instead of running inline in the popup callback.
                    QueueJob(new TpuGuiBase.WorkHandler( SelectLanguage), iDlg.Tag);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component designer code
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TpuWndLanguage));
            lvLanguages = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuListView();
            SuspendLayout();
            // 
            // lvLanguages
            // 
            lvLanguages.DoubleBuffered = true;
            lvLanguages.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            lvLanguages.Location = new System.Drawing.Point(0, 0);
            lvLanguages.Name = "lvLanguages";
            lvLanguages.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.None;
            lvLanguages.Size = new System.Drawing.Size(320, 192);
            lvLanguages.Spacing = 2;
            lvLanguages.TabIndex = 0;
            lvLanguages.Text = "";
            lvLanguages.Transparent = true;
            lvLanguages.ViewMode = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuListView.ViewModes.SmallIcons;
            lvLanguages.OnEnter += new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuListView.TpuListView_OnEnter(lvLanguages_OnEnter);
            // 
            // TpuWndLanguage
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.Color.White;
            Controls.Add(lvLanguages);
            Name = "TpuWndLanguage";
            Size = new System.Drawing.Size(320, 192);
            ResumeLayout(false);

        }

        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuListView lvLanguages;
        #endregion
    }
}
