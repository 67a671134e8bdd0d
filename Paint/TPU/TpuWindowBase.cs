using System;
using System.Drawing;
using System.Xml;

using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
using DRAVEVIO.Robotics.Paint.TPU.TpuShortcutBar;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// Base of the windows: one of them is active in the window area at a time, with its name
    /// and icon in the title bar and its Menu in the shortcut bar.
    /// </summary>
    public class TpuWindowBase : TpuGuiBase
    {
        private Paint.Resources.Resources m_Resources;
        private TpuShortcutMenu m_Menu = new TpuShortcutMenu();
        private Image m_Image;
        private bool m_Valid;
        private AccessibilityState m_Accessible = AccessibilityState.Accessible;
        private string m_RestrictionText = string.Empty;

        /// <summary>
        /// Raised when Accessible changes, on the thread that changed it.
        /// </summary>
        public event EventHandler<TpuWindowBase, AccessibilityState> AccessibilityChanged;

        /// <summary>
        /// Runs TpuInitialize with the window's configuration element, then loads the resources.
        /// False, and not Valid, when TpuInitialize fails or throws.
        /// </summary>
        public bool Initialize(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            m_iTpuApplication = iTpuApplication;
            try
            {
                m_Valid = TpuInitialize(iTpuApplication, xmlConfiguration);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                m_Valid = false;
            }
            if (m_Valid)
            {
                LoadResources();
                if (TpuApplication != null)
                {
                    TpuApplication.Register(this);
                }
            }
            return m_Valid;
        }

        public bool Valid
        {
            get { return m_Valid; }
        }

        /// <summary>
        /// Reads the attributes Accessible, RestrictionText and Icon (a file in the resource
        /// folder) of the configuration element.
        /// </summary>
        protected virtual bool TpuInitialize(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            XmlElement element = xmlConfiguration as XmlElement;
            if (element != null)
            {
                if (element.HasAttribute("Accessible"))
                {
                    Accessible = (AccessibilityState)Enum.Parse(typeof(AccessibilityState), element.GetAttribute("Accessible"));
                }
                m_RestrictionText = element.GetAttribute("RestrictionText");
                if (element.HasAttribute("Icon"))
                {
                    SetIcon(new Bitmap(ResourceFolder + element.GetAttribute("Icon")));
                }
            }
            return true;
        }

        internal override void Attach(TpuApplication application)
        {
            base.Attach(application);
            if (m_Resources == null)
            {
                LoadResources();
            }
        }

        protected Paint.Resources.Resources Resources
        {
            get { return m_Resources; }
        }

        /// <summary>
        /// Loads this type's resources in the current language, sets the texts of its controls and
        /// builds the Menu from the form's Menu/Item elements.
        /// </summary>
        public virtual bool LoadResources()
        {
            m_Resources = DRAVEVIO.Robotics.Paint.Resources.ResourceManager.Instance.LoadResources(GetType());
            if (m_Resources == null)
            {
                return false;
            }
            m_Resources.InitForm(this);
            TpuShortcutMenu menu = new TpuShortcutMenu();
            XmlElement form = m_Resources.Form;
            if (form != null)
            {
                foreach (XmlElement item in form.SelectNodes("Menu/Item"))
                {
                    menu.AddSubItem(new TpuShortcut(item.GetAttribute("Text"), item.GetAttribute("ID"), null));
                }
            }
            Menu = menu;
            return true;
        }

        /// <summary>
        /// The form's Text in the resources, else Name.
        /// </summary>
        protected virtual string TpuGetWindowName()
        {
            XmlElement form = m_Resources == null ? null : m_Resources.Form;
            return form != null && form.HasAttribute("Text") ? form.GetAttribute("Text") : Name;
        }

        public string GetWindowName()
        {
            return TpuGetWindowName();
        }

        public Image GetImage()
        {
            return m_Image;
        }

        protected void SetIcon(Image image)
        {
            m_Image = image;
        }

        protected internal TpuShortcutMenu Menu
        {
            get { return m_Menu; }
            set { m_Menu = value; }
        }

        public AccessibilityState Accessible
        {
            get { return m_Accessible; }
            set
            {
                if (m_Accessible == value)
                {
                    return;
                }
                m_Accessible = value;
                EventHandler<TpuWindowBase, AccessibilityState> changed = AccessibilityChanged;
                if (changed != null)
                {
                    changed(this, value);
                }
            }
        }

        /// <summary>
        /// Shown instead of opening the window while it is not Accessible.
        /// </summary>
        public string RestrictionText
        {
            get { return m_RestrictionText; }
        }

        /// <summary>
        /// The window that showed this one with TpuShowWindow; null for one the application
        /// showed.
        /// </summary>
        protected TpuWindowBase TpuGetParentWindow()
        {
            return TpuApplication == null ? null : TpuApplication.GetParentWindow(this);
        }

        protected void TpuShowWindow(TpuWindowBase window)
        {
            TpuApplication.TpuShow(window, this);
        }

        /// <summary>
        /// Shows the window over this one; the text is not used.
        /// </summary>
        public void _TpuShowWindow(TpuWindowBase window, string text)
        {
            TpuShowWindow(window);
        }

        /// <summary>
        /// A shortcut of the Menu was chosen.
        /// </summary>
        public virtual void OnTpuCommand(TpuShortcut sender)
        {
        }
    }
}
