using System;
using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Logging;
using Resources = DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
using DRAVEVIO.Robotics.Paint.IO.FileServices;
using Local = DRAVEVIO.Robotics.Paint.IO.FileServices.Local;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// TpuWndMessageBox implements a message box.
    /// </summary>
    public class TpuWndMessageBox : DRAVEVIO.Robotics.Paint.TPU.TpuWindowBase
    {
        /// <summary>
        /// Raised after TpuFinishWindow with a null EventArgs. Read DlgResult from the sender to
        /// get the chosen button.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Stays None until a button is chosen, so None means the box was closed without any
        /// button.
        /// </summary>
        protected Buttons m_DlgResult;
        public Buttons DlgResult
        {
            get { return m_DlgResult; }
        }
        protected string m_strMessageBoxTitle;

        public string WindowText
        {
            get { return tpuHtmlViewer.Html; }
            set { tpuHtmlViewer.Html = value; }
        }
        protected override string TpuGetWindowName()
        {
            return m_strMessageBoxTitle;
        }


        /// <summary>
        /// The title is used as given as the window name. Buttons default to Ok.
        /// </summary>
        public TpuWndMessageBox()
            :this("MessageBox", "")
        {
        }

        /// <summary>
        /// Constructor for class TpuMessageBox.
        /// </summary>
        /// <param name="title">defines the title of the message box.</param>
        /// <param name="text">defines the contents of the message box.</param>
        public TpuWndMessageBox( string title, string text)
            : this(title, text, Buttons.Ok)
        {
        }

        /// <summary>
        /// Constructor for class TpuMessageBox.
        /// </summary>
        /// <param name="title">defines the title of the message box.</param>
        /// <param name="text">defines the contents of the message box.</param>
        /// <param name="buttons">defines the buttons in the message box.</param>
        public TpuWndMessageBox( string title, string text, Buttons buttons)
            : this(title, text, buttons, null, null)
        {
        }

        /// <summary>
        /// Constructor for class TpuMessageBox.
        /// </summary>
        /// <param name="title">defines the title of the message box.</param>
        /// <param name="text">defines the contents of the message box.</param>
        /// <param name="buttons">defines the buttons in the message box.</param>
        /// <param name="icon">defines an icon for the message box.</param>
        public TpuWndMessageBox(string title, string text, Buttons buttons, Image icon)
            : this(title, text, buttons, icon, null)
        {
        }

        private Buttons m_Buttons = Buttons.Ok;
        /// <summary>
        /// Constructor for class TpuMessageBox.
        /// </summary>
        /// <param name="title">defines the title of the message box.</param>
        /// <param name="text">defines the contents of the message box.</param>
        /// <param name="buttons">defines the buttons in the message box.</param>
        /// <param name="icon">defines an icon for the message box.</param>
        /// <param name="tag">defines information for the message box.</param>
        public TpuWndMessageBox( string title, string text, Buttons buttons, Image icon, object tag)
        {
            // Buttons must be stored before LoadResources runs, because that method builds the
            // shortcut menu from them.
            m_DlgResult = Buttons.None;

            m_Buttons = buttons;
            InitializeComponent();

            // Keep the FileServices as long as the app is running.
            if (m_FileServices == null)
            {
                // A single static file service instance is shared by all message boxes. It is
                // created by the first one and then reused.
                m_FileServices = new Local.LocalFileServices(ResourceFolder.Replace('\\', '/'));
            }
            tpuHtmlViewer.SetFileservices(m_FileServices);
            // Backslashes become forward slashes in the resource folder for the HTML viewer path.
            tpuHtmlViewer.Path = ResourceFolder.Replace('\\', '/');

            // We add gettext-capabilities to the message-box by
            // storing the textID from the constructor. LoadResources
            // will be called by the message-box later, when the resources
            // have been loaded and the language has been set.
            m_strMessageBoxTitle = title;
            // When text is null, the designer's placeholder text is left in the viewer.
            if (text != null)
            {
                tpuHtmlViewer.Html = text;
            }

            SetIcon(icon);

            this.Tag = tag;
        }

        public override bool LoadResources()
        {
            bool result = base.LoadResources();

            // The menu is rebuilt on every resource load, so the button captions follow the
            // current language. The button order is always Yes, OK, No, Cancel, whatever order the
            // flags are combined in.
            TpuShortcutBar.TpuShortcutMenu iMenu = new TpuShortcutBar.TpuShortcutMenu();
            if ((m_Buttons & Buttons.Yes) != 0)
                iMenu.AddSubItem(new TpuShortcutBar.TpuShortcut(GetString("Yes"), "Yes", Buttons.Yes));
            if ((m_Buttons & Buttons.Ok) != 0)
                iMenu.AddSubItem(new TpuShortcutBar.TpuShortcut(GetString("OK"), "Ok", Buttons.Ok));
            if ((m_Buttons & Buttons.No) != 0)
                iMenu.AddSubItem(new TpuShortcutBar.TpuShortcut(GetString("No"), "No", Buttons.No));
            if ((m_Buttons & Buttons.Cancel) != 0)
                iMenu.AddSubItem(new TpuShortcutBar.TpuShortcut(GetString("Cancel"), "Cancel", Buttons.Cancel));
            Menu = iMenu;

            return result;
        }


        public override void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
        {
            base.OnTpuCommand(sender);

            // Only shortcuts whose Tag is a Buttons value close the box. Other commands only reach
            // the base handler.
            if (sender.Tag is Buttons)
            {
                m_DlgResult = (Buttons)sender.Tag;
                TpuFinishWindow();
                if (Closed != null)
                {
                    Closed(this, null);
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

        /// <summary>
        /// Static, so it is never disposed with a message box.
        /// </summary>
        static Local.LocalFileServices m_FileServices;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tpuHtmlViewer = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuHtmlViewer(this.components);
            this.SuspendLayout();
            // 
            // tpuHtmlViewer
            // 
            this.tpuHtmlViewer.Html = "&lt;TODO: Add text here&gt;";
            this.tpuHtmlViewer.Location = new System.Drawing.Point(0, 0);
            this.tpuHtmlViewer.Name = "tpuHtmlViewer";
            this.tpuHtmlViewer.Path = "";
            this.tpuHtmlViewer.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.Vertical;
            this.tpuHtmlViewer.Size = new System.Drawing.Size(320, 192);
            this.tpuHtmlViewer.TabIndex = 0;
            // 
            // TpuWndMessageBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tpuHtmlViewer);
            this.Name = "TpuWndMessageBox";
            this.Size = new System.Drawing.Size(320, 192);
            this.BackColor = Color.White;
            this.ResumeLayout(false);

        }

        private IContainer components;
        protected DRAVEVIO.Robotics.Paint.TPU.Controls.TpuHtmlViewer tpuHtmlViewer;
    }
}
