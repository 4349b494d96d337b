using System;
using System.IO;

namespace CyraVex.ApplicationSettings
{
    /// <summary>
    /// A file in the program's settings folder (the user's application-data folder, under
    /// "CyraVex BI"), optionally in a sub-folder of it.
    /// </summary>
    public class SettingsStream : FileStream
    {
        public enum OpenMode
        {
            Read,
            Write,
            Create
        }

        private const string FOLDER_APPLICATION = "CyraVex BI";

        public SettingsStream(string name, OpenMode mode)
            : this(null, name, mode)
        {
        }

        /// <summary>Read opens an existing file; Write and Create (re)write it from the start.</summary>
        public SettingsStream(string folder, string name, OpenMode mode)
            : base(GetPath(folder, name, mode != OpenMode.Read), mode == OpenMode.Read ? FileMode.Open : FileMode.Create, mode == OpenMode.Read ? FileAccess.Read : FileAccess.Write)
        {
        }

        /// <summary>Null when a file to read does not exist.</summary>
        public static SettingsStream Open(string name, OpenMode mode)
        {
            return mode == OpenMode.Read && !Exists(name) ? null : new SettingsStream(name, mode);
        }

        public static bool Exists(string name)
        {
            return File.Exists(GetPath(null, name, false));
        }

        public static void Delete(string name)
        {
            File.Delete(GetPath(null, name, false));
        }

        private static string GetPath(string folder, string name, bool create)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FOLDER_APPLICATION);
            if (folder != null)
                path = Path.Combine(path, folder);
            if (create)
                Directory.CreateDirectory(path);
            return Path.Combine(path, name);
        }
    }
}
