/*
 * A multi-page wizard window. Pages are added in order, and the first activation shows the first
 * page over the area to the right of the step strip. The menu commands Next, Previous and Cancel
 * move through the list or finish; on the last page Next finishes with OK, and its menu text
 * becomes the Finish string. Key presses go to the active page, except Escape, which ends the
 * wizard with Abort. Skin and initialization are passed down to the pages, and the step strip is
 * told which page is current.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    using DRAVEVIO.Robotics.Paint.Logging;
    using DRAVEVIO.Robotics.Paint.TPU.Controls;

    public class TpuWndWizard : TpuWindowBase
    {
        /// <summary>
        /// Pages in display order; the active page's index in this list drives Next, Previous and
        /// the button states.
        /// </summary>
        private List<TpuWndWizardPage> m_lstPages;
        /// <summary>
        /// Null until the first activation and again after AddPage. While set, the page is also a
        /// child control of the wizard.
        /// </summary>
        private TpuWndWizardPage m_ActivePage;

        /// <summary>
        /// Starts as Cancel and is set by Next on the last page, by Cancel or by Escape; callers
        /// read it through Result.
        /// </summary>
        private DialogResult m_Result;
        private string m_Title;
        private IContainer components;
        private Panel panel1;
        private TpuWizardStep wizardStep;

        /// <summary>
        /// The list itself is returned, so pages added through it bypass AddPage and leave the
        /// active page in place.
        /// </summary>
        public List<TpuWndWizardPage> Pages
        {
            get
            {
                return this.m_lstPages;
            }
        }

        public DialogResult Result
        {
            get
            {
                return this.m_Result;
            }
        }

        public TpuWndWizard()
        {
            this.InitializeComponent();

            this.m_Title = string.Empty;

            // The strip needs this link to read the page list when it paints.
            this.wizardStep.SetParent(this);

            this.m_lstPages = new List<TpuWndWizardPage>();

            this.m_Result = DialogResult.Cancel;

            this.m_ActivePage = null;
        }

        public void AddPage(TpuWndWizardPage page)
        {
            this.m_lstPages.Add(page);
            // Clearing the active page means the next activation starts from the first page again.
            // The page shown so far is deactivated and removed first, as ActivatePage does.
            if (this.m_ActivePage != null)
            {
                this.m_ActivePage.Deactivate();
                this.Controls.Remove(this.m_ActivePage);
            }
            this.m_ActivePage = null;
        }

        protected override void TpuActivate()
        {
            base.TpuActivate();

            // Only the first activation, or one after AddPage, starts from page one; otherwise the
            // page shown before is kept.
            if (this.m_ActivePage == null && this.m_lstPages.Count > 0)
            {
                this.ActivatePage(this.m_lstPages[0]);
            }
        }

        private void ActivatePage(TpuWndWizardPage page)
        {
            if (this.m_ActivePage != null)
            {
                this.m_ActivePage.Deactivate();
                this.Controls.Remove(this.m_ActivePage);

                this.panel1.Controls.Clear();

                this.m_ActivePage = null;
            }

            this.m_ActivePage = page;

            // The page is placed at the panel's corner, (90, 0) at the designer size, and brought
            // to front. At its own 230 by 192 size it covers the grey panel exactly.
            this.m_ActivePage.Top = this.panel1.Top;
            this.m_ActivePage.Left = this.panel1.Left;
            this.Controls.Add(this.m_ActivePage);
            this.m_ActivePage.BringToFront();
            page.Show();
            page.Visible = true;

            this.UpdateButtons();

            this.wizardStep.SetPage(this.m_ActivePage);

            // The page first receives the wizard through the virtual Activate(TpuWndWizard), which
            // is empty by default, and then gets the parameterless Activate.
            this.m_ActivePage.Activate(this);
            this.m_ActivePage.Activate();
        }

        public override void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
        {
            base.OnTpuCommand(sender);

            if (this.m_ActivePage == null)
            {
                return;
            }

            int index = this.m_lstPages.IndexOf(this.m_ActivePage);

            // IDs other than these three are ignored here after the base handling.
            switch (sender.ID)
            {
                case "Next":
                    // Example with three pages: from index 1 Next shows index 2, and from index 2
                    // it finishes with OK.
                    if (index < this.m_lstPages.Count - 1)
                    {
                        this.ActivatePage(this.m_lstPages[index + 1]);
                    }
                    else
                    {
                        this.m_Result = DialogResult.OK;
                        this.TpuFinishWindow();
                    }

                    break;
                case "Previous":
                    if (index > 0)
                    {
                        this.ActivatePage(this.m_lstPages[index - 1]);
                    }
                    break;
                case "Cancel":
                    this.m_Result = DialogResult.Cancel;
                    Log.Msg(Log.Severity.Info, this.GetType().ToString() + "::OnTpuCommand(...): TpuFinishWindow()");
                    this.TpuFinishWindow();
                    break;
            }
        }

        private void UpdateButtons()
        {
            if (this.m_ActivePage == null)
            {
                return;
            }

            int index = this.m_lstPages.IndexOf(this.m_ActivePage);

            TpuShortcutBar.TpuShortcut itemNext = this.Menu.GetItem("Next");
            TpuShortcutBar.TpuShortcut itemPrevious = this.Menu.GetItem("Previous");

            if (itemPrevious != null)
            {
                // Previous is disabled only on the first page: with three pages, index 0 disables
                // it and indexes 1 and 2 enable it.
                itemPrevious.Enabled = (index != 0);
            }

            if (itemNext != null)
            {
                // Either shortcut may be missing from the menu, and each is updated only if found.
                // Next shows the Wizard.Next string, or Wizard.Finish on the last page.
                if (index < this.m_lstPages.Count - 1)
                {
                    itemNext.Text = this.GetString("Wizard.Next");
                }
                else
                {
                    itemNext.Text = this.GetString("Wizard.Finish");
                }
            }

            this.Menu.Invalidate();
        }

        public void SetTitle(string text)
        {
            this.m_Title = text;
        }

        protected override string TpuGetWindowName()
        {
            // An empty title, which is the initial value, falls back to the base window name.
            if (this.m_Title.Length > 0)
            {
                return this.m_Title;
            }

            return base.TpuGetWindowName();
        }

        protected override bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            // With an active page, the page's return value is used and the base handler is not
            // called; the key down and key up handlers below do the same.
            if (this.m_ActivePage != null)
            {
                return this.m_ActivePage.TpuKeyChar(tpuKey);
            }

            return base.OnTpuKeyChar(tpuKey);
        }

        protected override bool OnTpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            // Escape is checked before the page, so a page never sees it, and the wizard ends with
            // Abort rather than Cancel.
            if (tpuKey.KeyData == enumKeys.Escape)
            {
                this.m_Result = DialogResult.Abort;
                this.TpuFinishWindow();
                return true;
            }

            if (this.m_ActivePage != null)
            {
                return this.m_ActivePage.TpuKeyDown(tpuKey);
            }

            return base.OnTpuKeyDown(tpuKey);
        }

        protected override bool OnTpuKeyUp(TpuKeyEventArgs tpuKey)
        {
            if (this.m_ActivePage != null)
            {
                return this.m_ActivePage.TpuKeyUp(tpuKey);
            }

            return base.OnTpuKeyUp(tpuKey);
        }

        internal override void SetSkin(DRAVEVIO.Robotics.Paint.TPU.Skin.Skin skin)
        {
            base.SetSkin(skin);

            // Only pages already in the list get the skin; a page added later does not receive it
            // here.
            foreach (TpuWndWizardPage page in this.Pages)
            {
                page.SetSkin(skin);
            }
        }

        protected override bool TpuInitialize(ITpuApplication iTpuApplication, System.Xml.XmlNode xmlConfiguration)
        {
            if (!base.TpuInitialize(iTpuApplication, xmlConfiguration))
            {
                return false;
            }

            try
            {
                foreach (TpuWndWizardPage page in this.Pages)
                {
                    // Pages get no XML configuration of their own. A failing page is logged,
                    // stops the remaining pages from initializing and fails the wizard.
                    if (!page.Initialize(iTpuApplication, null))
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception exc)
            {
                // An exception from any page's initialization is logged and fails the wizard.
                DRAVEVIO.Robotics.Paint.Logging.Log.Exception(exc);
                return false;
            }

            return true;
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The step strip at x 0 is 90 wide, and panel1 takes the remaining 230 of the 320 by 192
        /// window, the same size each page sets for itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.wizardStep = new DRAVEVIO.Robotics.Paint.TPU.Screens.Wizard.TpuWizardStep();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.Color.Gray;
            this.panel1.Location = new System.Drawing.Point(90, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(230, 192);
            //
            // wizardStep
            //
            this.wizardStep.DoubleBuffered = true;
            this.wizardStep.Location = new System.Drawing.Point(0, 0);
            this.wizardStep.Name = "wizardStep";
            this.wizardStep.Size = new System.Drawing.Size(90, 192);
            this.wizardStep.TabIndex = 999;
            this.wizardStep.Transparent = false;
            //
            // TpuWndWizard
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.wizardStep);
            this.Controls.Add(this.panel1);
            this.Name = "TpuWndWizard";
            this.Size = new System.Drawing.Size(320, 192);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
