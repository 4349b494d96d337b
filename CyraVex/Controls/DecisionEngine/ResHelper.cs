/*
 * Looks up images, icons and localized text through the CyraVex resource helpers, passing this
 * assembly for local lookups. It also builds names that do not clash with a given list by raising
 * a trailing _number suffix, using StringSplitter to compare name cores.
 */
namespace CyraVex.Controls.DecisionEngine
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;

    internal static class ResHelper
    {
        public static Icon GetIcon(Image image)
        {
            return Icon.FromHandle(new Bitmap(image).GetHicon());
        }

        public static Image Img(string key)
        {
            return CyraVex.Resources.Graphic.GetLocalImage(assembly, key);
        }

        public static Icon Ico(string key)
        {
            return CyraVex.Resources.Graphic.GetLocalIcon16(assembly, key);
        }

        public static Icon Ico16(string key)
        {
            return Ico(key);
        }

        public static Icon Ico32(string key)
        {
            return CyraVex.Resources.Graphic.GetLocalIcon32(assembly, key);
        }

        public static Icon Ico48(string key)
        {
            return CyraVex.Resources.Graphic.GetLocalIcon48(assembly, key);
        }

        public static string T(string key)
        {
            return CyraVex.Resources.Text.GetLocal(assembly, key);
        }

        public static string T(string formatKey, params object[] arg)
        {
            return CyraVex.Resources.Text.GetLocal(assembly, formatKey, arg);
        }

        /// <summary>
        /// Unlike T, this lookup is not tied to this assembly's resources.
        /// </summary>
        public static string T0(string key)
        {
            return CyraVex.Resources.Text.Get(key);
        }

        /// <summary>
        /// Removing omit (first occurrence only) lets text equal to it count as free. If text is
        /// still taken, the result is its core plus a suffix one above the highest found among
        /// names with the same core. For example, Set with list Set, Set_1, Set_3 gives Set_4, and
        /// Set_2 with list Set_2 gives Set_3.
        /// </summary>
        public static string GetUniqueText(string text, IEnumerable<string> list, string omit = null)
        {
            List<string> listCopy = new List<string>(list);
            if (omit != null && listCopy.Contains(omit))
                listCopy.Remove(omit);
            if (!listCopy.Contains(text))
                return text;
            StringSplitter splitted = new StringSplitter(text, '_');
            int number = splitted.Suffix;
            string core = splitted.Core;
            foreach (var item in listCopy)
            {
                StringSplitter itemSplitted = new StringSplitter(item, '_');
                if (itemSplitted.Core == splitted.Core)
                {
                    if (number <= itemSplitted.Suffix)
                        number = itemSplitted.Suffix + 1;
                }
            }
            if (number > 0)
                core = core + "_" + number;
            return core;
        }

        /// <summary>
        /// Initialized by the static field initializer before its first use, although it is
        /// declared after the methods that read it.
        /// </summary>
        private static readonly Assembly assembly = Assembly.GetExecutingAssembly();

        /// <summary>
        /// Splits at the last separator only when that separator is not the first character and the
        /// rest parses as an int. For example, a_b_7 gives core a_b and suffix 7, while _7, a_b and
        /// a_ keep the whole text as core with suffix 0.
        /// </summary>
        private class StringSplitter
        {
            private readonly string core;
            private readonly int suffix;

            public string Core { get { return core; } }
            public int Suffix { get { return suffix; } }

            public StringSplitter(string text, char separator)
            {
                if (string.IsNullOrEmpty(text))
                {
                    core = string.Empty;
                    suffix = 0;
                }
                else
                {
                    int sep = text.LastIndexOf(separator);
                    if (sep > 0)
                    {
                        int s;
                        if (int.TryParse(text.Substring(sep + 1), out s))
                        {
                            core = text.Substring(0, sep);
                            suffix = s;
                        }
                        else
                            core = text;
                    }
                    else
                        core = text;
                }
            }
        }
    }
}
