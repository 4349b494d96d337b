/*
 * Reads version information from an XML configuration file into a DefaultVersion. Manager looks
 * for the file next to this assembly, then in the application base directory, and opens it. The
 * Build element becomes an ApplicationItem stamped with the file's last-write time, and the
 * Assembly elements become AssemblyItem entries. ApplicationItem and AssemblyItem are set only
 * through their constructors. Any exception while opening or parsing is passed to
 * Log.Logger.Warning, and the load returns null.
 */
using System;
using System.IO;
using System.Xml;

namespace CyraVex.Version
{
    public class ApplicationItem
    {
        private System.Version version;
        public System.Version Version
        {
            get { return version; }
        }

        private DateTime time;
        public DateTime Time
        {
            get { return time; }
        }

        public ApplicationItem(System.Version version, DateTime time)
        {
            this.version = version;
            this.time = time;
        }
    }

    public class AssemblyItem
    {
        private string path;
        public string Path
        {
            get { return path; }
        }

        private string name;
        public string Name
        {
            get { return name; }
        }

        private System.Version version;
        public System.Version Version
        {
            get { return version; }
        }

        public AssemblyItem(string path, string name, System.Version version)
        {
            this.path = path;
            this.name = name;
            this.version = version;
        }
    }

    public class Manager
    {
        //所有程序集都将存于此文件中, 各个程序集通过文件时间和版本来读取版本信息. 
        private const string CONFIG_FILE = "CyraVex.Version.conf";

        /// <summary>
        /// 载入版本配置信息. 
        /// </summary>
        internal static DefaultVersion Load()
        {
            // Returns null when neither location holds the file, so callers must keep their own
            // defaults.
            string path = GetConfigPath();
            if (!string.IsNullOrEmpty(path))
                return Load(path);
            return null;
        }

        /// <summary>
        /// 尝试获取配置文件的路径, 将按程序集所在路径, 执行程序路径的次序查找. 
        /// </summary>
        private static string GetConfigPath()
        {
            // The directory of the assembly containing Manager is checked first, so a file there
            // wins over one in the application base directory.
            string path = Path.Combine(Path.GetDirectoryName(typeof(Manager).Assembly.Location), CONFIG_FILE);
            if (File.Exists(path))
                return path;

            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CONFIG_FILE);
            if (File.Exists(path))
                return path;

            return null;
        }

        public static DefaultVersion Load(string path)
        {
            Stream stream = null;
            try
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                // The file's last-write time, not any value inside the XML, becomes
                // ApplicationItem.Time.
                return Load(stream, File.GetLastWriteTime(path));
            }
            catch (Exception ex)
            {
                // A missing file or denied access is logged and turns into a null result instead
                // of an exception reaching the caller.
                Log.Logger.Warning(ex);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return null;
        }

        public static DefaultVersion Load(Stream stream, DateTime dt)
        {
            XmlTextReader reader = null;
            try
            {
                DefaultVersion version = new DefaultVersion();
                reader = new XmlTextReader(stream);
                // With no resolver, the reader does not fetch external resources such as DTDs that
                // the document references.
                reader.XmlResolver = null;

                reader.ReadToFollowing("CyraVex.Version");
                // If no Build element follows, the reader ends up past the last node and
                // GetAttribute yields null. The Version constructor then throws, so the whole load
                // returns null.
                reader.ReadToFollowing("Build");
                version.Application = new ApplicationItem(new System.Version(reader.GetAttribute("Version")), dt);

                // Reading stops at the CyraVex.Version end tag, so Assembly elements after the
                // root are ignored.
                while (reader.Read())
                {
                    if (reader.Name == "CyraVex.Version") break;  //结束
                    // The NodeType check skips Assembly end tags. One malformed Version attribute
                    // throws and discards the whole result, not only that entry.
                    if (reader.Name == "Assembly" && reader.NodeType == XmlNodeType.Element)
                        version.Assembly.Add(new AssemblyItem(reader.GetAttribute("Path")
                            , reader.GetAttribute("Name"), new System.Version(reader.GetAttribute("Version"))));
                }
                return version;
            }
            catch (Exception ex)
            {
                Log.Logger.Warning(ex);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return null;
        }
    }
}
