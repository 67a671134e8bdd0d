/*
 * Reports, as a diagnosis check, whether the help folder exists, giving a check text and, on
 * failure, a detail that names the folder.
 */
using System.IO;

using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Diagnosis entry: the folder of the help pages, which F1 opens, must exist.
    /// </summary>
    public class DocumentationCheck : ITpuTpuWndDiagnosisEntry
    {
        /// <summary>
        /// Backslashes become the platform separator, so a configured a\b is looked up as a/b where
        /// the separator is '/'.
        /// </summary>
        private readonly string m_Folder = HookupHelp.DocumentationFolder.Replace('\\', Path.DirectorySeparatorChar);

        public string CheckText
        {
            get { return GetString("CheckText"); }
        }

        public string ErrorDetails
        {
            get { return GetString("Missing") + " " + m_Folder; }
        }

        public bool Check()
        {
            return Directory.Exists(m_Folder);
        }

        private string GetString(string id)
        {
            DRAVEVIO.Robotics.Paint.Resources.Resources resources = ResourceManager.Instance.LoadResources(GetType());
            // Without resources, the id itself is shown.
            return resources == null ? id : resources.GetString(id);
        }
    }
}
