/*
 * Builds a thumbnail menu of screens from the Screen child elements of its configuration. Each
 * Type is resolved through the data manager and initialized with its own element, and only if that
 * succeeds and the window is valid is it added as an item with the window in its Tag. Screen icons
 * follow two overlay images in the shared image list, and each item's overlay tracks its window's
 * accessibility on activation and on AccessibilityChanged. Enter activates an accessible screen or
 * shows its restriction text. The menu title is the Name attribute looked up in the TPU resources
 * and refreshed when they reload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Implements a menu system.
    /// </summary>
    public class TpuWndMenu
        : TpuWindowBase
    {
        /// <summary>
        /// Protected so derived menus can fill and style the list themselves.
        /// </summary>
        protected TpuListView m_lvScreens;
        /// <summary>
        /// Resource key for the menu title; a placeholder until InitializeMenuSystem reads the Name
        /// attribute.
        /// </summary>
        private string m_strNameID;
        private Paint.Resources.Resources m_ResourcesTPU;

        private string m_strMenuName;

        public TpuWndMenu()
        {
            Size = new Size(320, 192);

            m_lvScreens = new TpuListView();
            m_lvScreens.Name = "lvScreens";
            m_lvScreens.Top = 0;
            m_lvScreens.Left = 0;
            // Sized after Size was set above, so the list covers the whole 320x192 client area.
            m_lvScreens.Width = ClientRectangle.Width;
            m_lvScreens.Height = ClientRectangle.Height;
            m_lvScreens.BackColor = Color.White;
            m_lvScreens.ViewMode = TpuListView.ViewModes.Thumbnails;
            m_lvScreens.OnEnter += new TpuListView.TpuListView_OnEnter(lvScreens_OnEnter);
            Controls.Add(m_lvScreens);

            m_strNameID = "[Menu]";
            // Do not use gettext, in the constructor.
            // All language-settings are changed after the
            // constructor has returned.
            m_strMenuName = "[Name]";
        }

        private void lvScreens_OnEnter()
        {
            // Cursor is the highlighted index; items whose Tag is not a window are ignored.
            TpuListViewItem iItem = m_lvScreens.Items[m_lvScreens.Cursor];
            TpuWindowBase screen = iItem.Tag as TpuWindowBase;
            if (screen == null)
                return;

            // Both Inaccessible and Locked screens are refused and the user sees the window's
            // restriction text instead.
            if (screen.Accessible == AccessibilityState.Accessible)
            {
                ActivateScreen(screen);
            }
            else
            {
                TpuShowMessage(screen.RestrictionText, enumIndicatorType.Warning);
                Log.Msg(Log.Severity.Level1, this.GetType().ToString() + "::lvScreens_OnEnter: Rejecting to activate '"+screen.GetType().ToString()+"' - window not accessible");
            }
        }

        /// <summary>
        /// Overridable; derived menus can activate screens differently, for example through the
        /// application.
        /// </summary>
        protected virtual void ActivateScreen(TpuWindowBase tpuWindow)
        {
            try
            {
                TpuShowWindow(tpuWindow);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        protected virtual bool InitializeMenuSystem(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            m_lvScreens.Items.Clear();

            // The OnLoaded handler re-reads the title whenever these resources load, so it follows
            // language changes.
            m_ResourcesTPU = ResourceManager.Instance.LoadResources("TPU");
            m_ResourcesTPU.OnLoaded += new ResourcesLoaded(m_ResourcesTPU_OnLoaded);

            m_lvScreens.ImageList = new ImageList();
            m_lvScreens.ImageList.ImageSize = new Size(32, 32);

            // Overlay images take indices 0 and 1; the OverlayIndex values set in AddWindow and
            // elsewhere depend on this order.
            m_lvScreens.ImageList.Images.Add(new System.Drawing.Bitmap(ResourceFolder + "OverlayForbidden32.gif"));
            m_lvScreens.ImageList.Images.Add(new System.Drawing.Bitmap(ResourceFolder + "OverlayLock32.gif"));

            TpuWindowBase tpuDialogBase;

            try
            {
                // A non-element node or a missing Name attribute throws here; the error is logged
                // and the title keeps its previous value.
                m_strNameID = (xmlConfiguration as XmlElement).Attributes["Name"].Value;
                m_strMenuName = m_ResourcesTPU.GetString( m_strNameID );
            }
            catch ( Exception ex )
            {
                Log.Exception( ex );
            }
            // we will later on use the string name as the name in the menu.

            foreach ( XmlElement e in xmlConfiguration.SelectNodes("Screen"))
            {
                if (e.HasAttribute("Type"))
                {
                    try
                    {
                        tpuDialogBase = m_iTpuApplication.DataManager.GetObject(e.Attributes["Type"].Value) as TpuWindowBase;
                        if (tpuDialogBase != null)
                        {
                            iTpuApplication.TpuStartup.Trace("Initializing screens", tpuDialogBase.GetType().Name);
                            // Each screen gets its own Screen element as configuration; a failed
                            // initialization or an invalid window is left out of the menu without
                            // a log entry.
                            if (tpuDialogBase.Initialize(m_iTpuApplication, e))
                            {
                                if (tpuDialogBase.Valid)
                                {
                                    AddWindow(tpuDialogBase);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(ex);
                    }
                }
            }
            // Succeeds even if no screen was added.
            return true;
        }

        protected override bool TpuInitialize(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            if (base.TpuInitialize(iTpuApplication, xmlConfiguration) == false)
            {
                return false;
            }

            // The base initialization runs first; the menu is built only if it succeeds.
            return InitializeMenuSystem(iTpuApplication, xmlConfiguration);
        }

        /// <summary>
        /// Makes each pixel the integer mean of its red, green and blue values in a 24-bit output,
        /// dropping alpha. For example, (200, 100, 0) becomes (100, 100, 100).
        /// </summary>
        protected Bitmap ConvertToGrayScale(Bitmap bitmap)
        {
            Bitmap output = new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            for (int iy = 0; iy < bitmap.Height; iy++)
            {
                for (int ix = 0; ix < bitmap.Width; ix++)
                { 
                    System.Drawing.Color col = bitmap.GetPixel(ix, iy);
                    output.SetPixel(ix, iy, Color.FromArgb((col.R + col.G + col.B) / 3, (col.R + col.G + col.B) / 3, (col.R + col.G + col.B) / 3));
                }
            }

            return output;
        }

        protected void AddWindow(TpuWindowBase tpuWindow)
        {
            TpuListViewItem iItem = new TpuListViewItem();
            iItem.Text = tpuWindow.GetWindowName();

            // Windows without an image get no ImageIndex and no AccessibilityChanged subscription,
            // so their overlay is refreshed only in TpuActivate.
            if (tpuWindow.GetImage() != null)
            {
                m_lvScreens.ImageList.Images.Add(tpuWindow.GetImage());
                // The new image is the last in the list; with the two overlays in place, the first
                // screen image gets index 2.
                iItem.ImageIndex = m_lvScreens.ImageList.Images.Count - 1;

                // Overlay -1 shows none, 0 is the forbidden image and 1 is the lock image,
                // matching the order they were added.
                switch (tpuWindow.Accessible)
                {
                    case AccessibilityState.Accessible:
                        iItem.OverlayIndex = -1;
                        break;
                    case AccessibilityState.Inaccessible:
                        iItem.OverlayIndex = 0;
                        break;
                    case AccessibilityState.Locked:
                        iItem.OverlayIndex = 1;
                        break;
                }
                tpuWindow.AccessibilityChanged += new EventHandler<TpuWindowBase, AccessibilityState>(tpuWindow_AccessibilityChanged);
            }
            iItem.Tag = tpuWindow;
            m_lvScreens.Items.Add(iItem);
        }

        /// <summary>
        /// A read-only snapshot of the menu's windows in display order; later changes to the list
        /// are not reflected.
        /// </summary>
        public IList<TpuWindowBase> Screens
        {
            get
            {
                TpuWindowBase tpuWindow;
                List<TpuWindowBase> screens = new List<TpuWindowBase>();
                foreach (TpuListViewItem iItem in m_lvScreens.Items)
                {
                    tpuWindow = iItem.Tag as TpuWindowBase;
                    if (tpuWindow != null)
                    {
                        screens.Add(tpuWindow);
                    }
                }
                return screens.AsReadOnly();
            }
        }

        private void tpuWindow_AccessibilityChanged(TpuWindowBase sender, AccessibilityState value)
        {
            try
            {
                // Events may arrive from another thread; the handler re-posts itself to the
                // control's thread and returns.
                if (InvokeRequired)
                {
                    EventHandler<TpuWindowBase, AccessibilityState> deleg = new EventHandler<TpuWindowBase, AccessibilityState>(tpuWindow_AccessibilityChanged);
                    BeginInvoke(deleg, new object[] { sender, value });
                    return;
                }

                try
                {
                    foreach (TpuListViewItem iItem in m_lvScreens.Items)
                    {
                        if (iItem.Tag == sender)
                        {
                            try
                            {
                                // The window's current Accessible state is read rather than the
                                // passed value, so the overlay reflects the latest state when the
                                // call runs.
                                switch (sender.Accessible)
                                {
                                    case AccessibilityState.Accessible:
                                        iItem.OverlayIndex = -1;
                                        break;
                                    case AccessibilityState.Inaccessible:
                                        iItem.OverlayIndex = 0;
                                        break;
                                    case AccessibilityState.Locked:
                                        iItem.OverlayIndex = 1;
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Exception(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }

                // Repaints the list so the changed overlay becomes visible.
                m_lvScreens.TpuInvalidate();
            }
            catch(Exception ex)
            {
                Log.Exception(ex);
            }
        }

        void m_ResourcesTPU_OnLoaded()
        {
            // Runs after the TPU resources reload, so the title follows the current language.
            m_strMenuName = m_ResourcesTPU.GetString( m_strNameID );
        }

        protected override string TpuGetWindowName()
        {
            return m_strMenuName;
        }

        public override bool LoadResources()
        {
            if (base.LoadResources() == false)
            {
                return false;
            }

            // Recomputed here because the background can change when resources reload.
            m_lvScreens.Transparent = HasBackground;
            
            foreach (TpuListViewItem iItem in m_lvScreens.Items)
            {
                try
                {
                    // Item names are re-read in the current language; an item without a window Tag
                    // throws, and that exception is ignored.
                    iItem.Text = (iItem.Tag as TpuWindowBase).GetWindowName();
                }
                catch { }
            }

            return true;
        }

        /// <summary>
        /// Refreshes every overlay on each activation, which also covers windows that have no image
        /// and so no accessibility subscription.
        /// </summary>
        protected override void TpuActivate()
        {
            base.TpuActivate();
            TpuWindowBase iTpuWindow;

            foreach (TpuListViewItem iItem in m_lvScreens.Items)
            {
                if ((iTpuWindow = iItem.Tag as TpuWindowBase) != null)
                {
                    switch (iTpuWindow.Accessible)
                    {
                        case AccessibilityState.Accessible:
                            iItem.OverlayIndex = -1;
                            break;
                        case AccessibilityState.Inaccessible:
                            iItem.OverlayIndex = 0;
                            break;
                        case AccessibilityState.Locked:
                            iItem.OverlayIndex = 1;
                            break;
                    }
                }
            }
            m_lvScreens.TpuInvalidate();
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                try
                {
                    // The font is passed on to the list and to every listed window; a failure for
                    // one window is logged and the rest still get the font.
                    base.Font = value;
                    m_lvScreens.Font = value;
                    foreach (TpuListViewItem iItem in m_lvScreens.Items)
                    {
                        try
                        {
                            if (iItem.Tag is TpuWindowBase)
                            {
                                (iItem.Tag as TpuWindowBase).Font = value;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Exception(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TpuWndMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TpuWndMenu";
            this.Size = new System.Drawing.Size(320, 192);
            this.ResumeLayout(false);
        }
    }
}
