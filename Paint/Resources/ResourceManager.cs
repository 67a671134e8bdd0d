using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.Resources
{
    /// <summary>
    /// Knows the languages of the resource folder (one Resources/&lt;ID&gt;.xml file each) and
    /// hands out the Resources of a form in the current language.
    /// </summary>
    public class ResourceManager
    {
        private static readonly ResourceManager s_Instance = new ResourceManager();

        private readonly object m_Lock = new object();
        private readonly List<Language> m_Languages = new List<Language>();
        private readonly Dictionary<string, Resources> m_Resources = new Dictionary<string, Resources>();
        private Language m_Language;
        private XmlDocument m_Xml;

        /// <summary>
        /// Sender is the manager, value the new language.
        /// </summary>
        public event Handler<ResourceManager, Language> LanguageChanged;

        public static ResourceManager Instance
        {
            get { return s_Instance; }
        }

        public IList<Language> Languages
        {
            get { return m_Languages.AsReadOnly(); }
        }

        /// <summary>
        /// Reads the languages of the folder. A file that is no language file is logged and
        /// skipped.
        /// </summary>
        public void Load(string folder)
        {
            lock (m_Lock)
            {
                m_Languages.Clear();
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    try
                    {
                        XmlDocument xml = new XmlDocument();
                        xml.Load(file);
                        XmlElement root = xml.DocumentElement;
                        if (root.Name == "Resources" && root.HasAttribute("ID"))
                        {
                            m_Languages.Add(new Language(root.GetAttribute("ID"), root.GetAttribute("Text"), root.GetAttribute("Icon"), file));
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(ex);
                    }
                }
                m_Languages.Sort((a, b) => string.CompareOrdinal(a.ID, b.ID));
            }
        }

        /// <summary>
        /// Setting it reloads every Resources object handed out, each firing OnLoaded, then raises
        /// LanguageChanged.
        /// </summary>
        public Language Language
        {
            get { return m_Language; }
            set
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(value.File);
                List<Resources> reload;
                lock (m_Lock)
                {
                    m_Language = value;
                    m_Xml = xml;
                    reload = new List<Resources>(m_Resources.Values);
                }
                Log.Msg(Log.Severity.Info, "ResourceManager::Language: '" + value.ID + "'");
                foreach (Resources resources in reload)
                {
                    resources.Reload(xml);
                }
                Handler<ResourceManager, Language> changed = LanguageChanged;
                if (changed != null)
                {
                    changed(this, value);
                }
            }
        }

        public Resources LoadResources(Type type)
        {
            return LoadResources(type.ToString());
        }

        /// <summary>
        /// The Resources of the form of this name; null while no language is set.
        /// </summary>
        public Resources LoadResources(string name)
        {
            lock (m_Lock)
            {
                if (m_Xml == null)
                {
                    return null;
                }
                Resources resources;
                if (!m_Resources.TryGetValue(name, out resources))
                {
                    resources = new Resources(name, m_Xml);
                    m_Resources.Add(name, resources);
                }
                return resources;
            }
        }
    }
}
