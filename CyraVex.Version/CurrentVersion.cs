/*
 * Holds the process-wide version information. The static constructor first sets the built-in
 * defaults from DefaultVersion, then replaces both the application item and the assembly list when
 * Manager.Load returns a result. A failed or absent load leaves the defaults in place.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CyraVex.Version
{
    public static class CurrentVersion
    {
        private static ApplicationItem application;
        private static List<AssemblyItem> assembly;
        public static ApplicationItem Application { get { return application; } }
        public static List<AssemblyItem> Assembly { get { return assembly; } }

        static CurrentVersion()
        {
            application = new ApplicationItem(DefaultVersion.VERSION, DefaultVersion.TIME);
            assembly = new List<AssemblyItem>();

            //读取配置文件. 
            DefaultVersion defaultVersion = Manager.Load();
            if (defaultVersion != null)
            {
                application = defaultVersion.Application;
                assembly = defaultVersion.Assembly;
            }
        }
    }
}
