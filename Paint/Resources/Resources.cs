using System.Windows.Forms;
using System.Xml;

namespace DRAVEVIO.Robotics.Paint.Resources
{
    /// <summary>
    /// Raised after a Resources object was loaded again, for example after a language change.
    /// </summary>
    public delegate void ResourcesLoaded();

    /// <summary>
    /// The texts of one form (a type name, or a plain name such as "TPU") in the current language.
    /// The object stays the same across language changes; its Xml is replaced and OnLoaded fires.
    /// </summary>
    public class Resources
    {
        private readonly string m_Name;
        private XmlDocument m_Xml;

        public event ResourcesLoaded OnLoaded;

        internal Resources(string name, XmlDocument xml)
        {
            m_Name = name;
            m_Xml = xml;
        }

        /// <summary>
        /// The whole document of the current language.
        /// </summary>
        public XmlDocument Xml
        {
            get { return m_Xml; }
        }

        /// <summary>
        /// The Form element of this name, or null.
        /// </summary>
        internal XmlElement Form
        {
            get { return FindChild(m_Xml.SelectSingleNode("/Resources/Forms"), "Form", "Name", m_Name); }
        }

        internal void Reload(XmlDocument xml)
        {
            m_Xml = xml;
            ResourcesLoaded loaded = OnLoaded;
            if (loaded != null)
            {
                loaded();
            }
        }

        /// <summary>
        /// The form's own String first, then the global Strings; an unknown id comes back as it is.
        /// </summary>
        public string GetString(string id)
        {
            XmlElement entry = FindChild(Form, "String", "ID", id);
            if (entry == null)
            {
                entry = FindChild(m_Xml.SelectSingleNode("/Resources/Strings"), "String", "ID", id);
            }
            return entry == null ? id : entry.GetAttribute("Text");
        }

        /// <summary>
        /// Sets the Text of each control below the form that a Control element names.
        /// </summary>
        public void InitForm(Control form)
        {
            XmlElement xmlForm = Form;
            if (xmlForm == null)
            {
                return;
            }
            foreach (XmlElement control in xmlForm.SelectNodes("Control"))
            {
                foreach (Control found in form.Controls.Find(control.GetAttribute("Name"), true))
                {
                    found.Text = control.GetAttribute("Text");
                }
            }
        }

        internal static XmlElement FindChild(XmlNode parent, string element, string attribute, string value)
        {
            if (parent == null)
            {
                return null;
            }
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && child.Name == element && child.GetAttribute(attribute) == value)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
