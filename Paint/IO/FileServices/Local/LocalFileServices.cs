/*
 * Maps relative paths onto the local disk below a root folder to list a folder and read a file's
 * text. Folders come before files, and each group is sorted by name ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Paint.IO.FileServices.Local
{
    /// <summary>
    /// File services on the local disk below a root folder. The root may be written with '\' or
    /// '/'.
    /// </summary>
    public class LocalFileServices : FileServices
    {
        private readonly string m_Root;

        public LocalFileServices(string root)
        {
            m_Root = ToLocal(root);
        }

        public override IList<FileInfo> GetEntries(string folder)
        {
            // A leading separator is trimmed because Path.Combine returns the second part alone
            // when it is rooted, which would skip m_Root.
            string local = Path.Combine(m_Root, ToLocal(folder ?? "").TrimStart(Path.DirectorySeparatorChar));
            List<FileInfo> entries = new List<FileInfo>();
            List<string> names = new List<string>(Directory.GetDirectories(local));
            names.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string name in names)
            {
                // The entry path joins the caller's folder with the bare name, so folder "a/" and
                // name "x" give "a/x", and "" gives "x".
                entries.Add(new FileInfo(Combine(folder, Path.GetFileName(name)), true));
            }
            names = new List<string>(Directory.GetFiles(local));
            names.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string name in names)
            {
                entries.Add(new FileInfo(Combine(folder, Path.GetFileName(name)), false));
            }
            return entries;
        }

        public override string ReadText(string file)
        {
            return File.ReadAllText(Path.Combine(m_Root, ToLocal(file).TrimStart(Path.DirectorySeparatorChar)));
        }

        private static string ToLocal(string path)
        {
            // Both '\' and '/' become the platform separator, so either spelling works.
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
