using System;

using DRAVEVIO.Robotics.Paint.Logging;
using FileInfo = DRAVEVIO.Robotics.Paint.IO.FileServices.FileInfo;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices
{
    /// <summary>
    /// The folders below a root, read through file services as they are expanded. Each node's Tag
    /// is the folder's FileInfo.
    /// </summary>
    public class TpuFolderTree : TpuTreeView
    {
        private DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices m_FileServices;
        private string m_Root = "";
        private TpuTreeNode m_RootNode;

        /// <summary>
        /// Shows the root, given relative to the root of the file services ("" for that root),
        /// expanded and selected.
        /// </summary>
        public void SetFileServices(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices, string root)
        {
            m_FileServices = fileServices;
            m_Root = Normalize(root);
            string text = m_Root.Length == 0 ? "/" : m_Root.Substring(m_Root.LastIndexOf('/') + 1);
            m_RootNode = new TpuTreeNode(text, new FileInfo(m_Root, true));
            SetRootNodes(m_RootNode);
            Expand(m_RootNode);
        }

        /// <summary>
        /// Expands the path down to the folder and selects it; where a part of the path is not
        /// found, the deepest folder found is selected. Null, or a folder outside the root,
        /// changes nothing.
        /// </summary>
        public void SetSelection(FileInfo selection)
        {
            if (selection == null || m_FileServices == null)
            {
                return;
            }
            string path = Normalize(selection.Path);
            string rest;
            if (path == m_Root)
            {
                rest = "";
            }
            else if (m_Root.Length == 0)
            {
                rest = path;
            }
            else if (path.StartsWith(m_Root + "/", StringComparison.Ordinal))
            {
                rest = path.Substring(m_Root.Length + 1);
            }
            else
            {
                return;
            }

            TpuTreeNode node = m_RootNode;
            if (rest.Length > 0)
            {
                foreach (string part in rest.Split('/'))
                {
                    Expand(node);
                    TpuTreeNode child = FindChild(node, part, StringComparison.Ordinal) ?? FindChild(node, part, StringComparison.OrdinalIgnoreCase);
                    if (child == null)
                    {
                        break;
                    }
                    node = child;
                }
            }
            SelectedNode = node;
        }

        /// <summary>
        /// The selected folder; null before SetFileServices.
        /// </summary>
        public FileInfo GetSelection()
        {
            return SelectedNode == null ? null : SelectedNode.Tag as FileInfo;
        }

        /// <summary>
        /// Setting null changes nothing (the designer sets it before any file services exist).
        /// </summary>
        public FileInfo Selection
        {
            get { return GetSelection(); }
            set { SetSelection(value); }
        }

        protected override void LoadChildren(TpuTreeNode node)
        {
            FileInfo folder = node.Tag as FileInfo;
            if (m_FileServices == null || folder == null)
            {
                return;
            }
            try
            {
                foreach (FileInfo entry in m_FileServices.GetEntries(folder.Path))
                {
                    if (entry.IsDirectory)
                    {
                        node.Add(new TpuTreeNode(entry.Name, entry));
                    }
                }
            }
            catch (Exception ex)
            {
                // A folder that cannot be read shows no children.
                Log.Exception(ex);
            }
        }

        private static TpuTreeNode FindChild(TpuTreeNode node, string name, StringComparison comparison)
        {
            foreach (TpuTreeNode child in node.Children)
            {
                if (string.Equals(child.Text, name, comparison))
                {
                    return child;
                }
            }
            return null;
        }

        private static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }
    }
}
