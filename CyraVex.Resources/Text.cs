/*
 * Looks up display strings by key in per-language tables, loaded lazily from embedded resources
 * and cached for the life of the process. The current language picks the table, and changing it
 * raises OnCurrentLanguageChange for any subscribers. Every language maps to the prefix "en", so
 * all lookups read the same table, and the assembly arguments are not used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace CyraVex.Resources
{
    /// <summary>
    /// The strings the windows show: one table a language, shipped as the embedded resource
    /// Strings.{prefix}.txt with one "key=text" line a string (\n stands for a line break).
    /// </summary>
    public static class Text
    {
        public enum Languages
        {
            English = 1,
        }

        public class LanguagesInfo
        {
            private Languages language;
            public Languages Language
            {
                get { return language; }
            }

            private string name;
            public string Name
            {
                get { return name; }
            }

            public LanguagesInfo(Languages language, string name)
            {
                this.language = language;
                this.name = name;
            }
        }

        public delegate void CurrentLanguageChange();

        public static event CurrentLanguageChange OnCurrentLanguageChange;

        private static Languages currentLanguage = Languages.English;
        private static readonly Dictionary<Languages, Dictionary<string, string>> tables = new Dictionary<Languages, Dictionary<string, string>>();

        public static Languages CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                // Setting the same language again raises no event; handlers run synchronously
                // inside the setter.
                if (currentLanguage == value)
                    return;
                currentLanguage = value;
                if (OnCurrentLanguageChange != null)
                    OnCurrentLanguageChange();
            }
        }

        public static LanguagesInfo[] GetAvailableLanguages()
        {
            List<LanguagesInfo> list = new List<LanguagesInfo>();
            // Lists every member of Languages with its culture's native name, so a new enum member
            // appears here automatically.
            foreach (Languages language in Enum.GetValues(typeof(Languages)))
                list.Add(new LanguagesInfo(language, GetCulture(language).NativeName));
            return list.ToArray();
        }

        public static CultureInfo GetCulture(Languages language)
        {
            return CultureInfo.GetCultureInfo(ResolveLanguagePrefix(language));
        }

        /// <summary>The two-letter prefix the language's data and string table are kept under.</summary>
        public static string ResolveLanguagePrefix(Languages language)
        {
            // Every language falls through to "en", which names both the culture and the resource
            // table.
            switch (language)
            {
                default:
                    return "en";
            }
        }

        /// <summary>The text of a key in the shared table, or the key itself where the table has none.</summary>
        public static string Get(string key)
        {
            string value;
            // A null key returns null, and a key missing from the table is returned unchanged:
            // Get("Cancel") gives "Cancel" when no such line exists.
            if (key != null && GetTable(currentLanguage).TryGetValue(key, out value))
                return value;
            return key;
        }

        /// <summary>The text of an assembly's key, or the key itself where the table has none.</summary>
        public static string GetLocal(Assembly assembly, string key)
        {
            return Get(key);
        }

        public static string GetLocal(Assembly assembly, string key, params object[] args)
        {
            string format = GetLocal(assembly, key);
            // With arguments, the looked-up text is a string.Format pattern, and a placeholder
            // beyond the arguments throws FormatException; with none, the text is returned as is,
            // braces included.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        private static Dictionary<string, string> GetTable(Languages language)
        {
            // The lock makes concurrent first lookups load a table only once.
            lock (tables)
            {
                Dictionary<string, string> table;
                if (tables.TryGetValue(language, out table))
                    return table;
                table = new Dictionary<string, string>();
                Stream stream = typeof(Text).Assembly.GetManifestResourceStream("CyraVex.Resources.Strings." + ResolveLanguagePrefix(language) + ".txt");
                // A missing resource still caches an empty table, so every lookup returns its key.
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            int eq = line.IndexOf('=');
                            // A line needs a key before '='; lines without '=', starting with '='
                            // or starting with '#' are skipped. A later line with the same key
                            // wins, and the text keeps any further '=': "A=b=c" stores "b=c" under
                            // "A".
                            if (eq > 0 && !line.StartsWith("#"))
                                table[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
                        }
                    }
                }
                tables[language] = table;
                return table;
            }
        }
    }
}
