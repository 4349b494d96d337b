/*
 * Carries a loaded version record and the built-in fallback values. Each new instance starts with
 * an ApplicationItem built from the static VERSION and TIME and an empty assembly list, which
 * Manager fills while parsing. TryParseVersion converts a strict four-part dotted string into a
 * System.Version.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Version
{
    public class DefaultVersion
    {
        //默认版本信息
        public static System.Version VERSION = new System.Version(3, 0, 0, 0);
        /// <summary>
        /// VERSION and TIME are static and not readonly, so they can be reassigned. Instances
        /// created afterwards pick up the new values, while CurrentVersion reads them only once, in
        /// its static constructor.
        /// </summary>
        public static DateTime TIME = DateTime.MinValue;

        private ApplicationItem application = new ApplicationItem(VERSION, TIME);
        private List<AssemblyItem> assembly = new List<AssemblyItem>();

        public ApplicationItem Application
        {
            get { return application; }
            set { application = value; }
        }

        public List<AssemblyItem> Assembly
        {
            get { return assembly; }
            set { assembly = value; }
        }

        /// <summary>
        /// 版本解析, 1.2.3.4
        /// </summary>
        public static bool TryParseVersion(string value, out System.Version version)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string[] split = value.Split('.');
                if (split.Length == 4)
                {
                    int major;
                    if (int.TryParse(split[0], out major))
                    {
                        int minor;
                        if (int.TryParse(split[1], out minor))
                        {
                            int build;
                            if (int.TryParse(split[2], out build))
                            {
                                int revision;
                                if (int.TryParse(split[3], out revision))
                                {
                                    version = new System.Version(major, minor, build, revision);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // On any failure, the out value is the parameterless Version, 0.0, rather than null.
            version = new System.Version();
            return false;
        }
    }
}
