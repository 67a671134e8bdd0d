using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Paint.IO.FileServices
{
    /// <summary>
    /// Access to the files below a root. Paths are relative to the root, with '/' between the
    /// parts; "" is the root itself.
    /// </summary>
    public abstract class FileServices
    {
        /// <summary>
        /// The folders and files in a folder, in name order. Throws when the folder does not
        /// exist.
        /// </summary>
        public abstract IList<FileInfo> GetEntries(string folder);

        /// <summary>
        /// The whole text of a file. Throws when the file does not exist.
        /// </summary>
        public abstract string ReadText(string file);

        /// <summary>
        /// Joins a folder and a name into one relative path.
        /// </summary>
        public static string Combine(string folder, string name)
        {
            folder = (folder ?? "").Trim('/');
            return folder.Length == 0 ? name : folder + "/" + name;
        }
    }

    /// <summary>
    /// One entry of a folder.
    /// </summary>
    public class FileInfo
    {
        public FileInfo(string path, bool isDirectory)
        {
            Path = path;
            IsDirectory = isDirectory;
        }

        /// <summary>
        /// Relative to the root of the file services.
        /// </summary>
        public string Path { get; private set; }

        public string Name
        {
            get { return Path.Substring(Path.LastIndexOf('/') + 1); }
        }

        public bool IsDirectory { get; private set; }

        public override string ToString()
        {
            return Path;
        }
    }
}
