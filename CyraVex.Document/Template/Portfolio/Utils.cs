/*
 * Provides parsing helpers that return a default value instead of throwing, plus GetUniqueText,
 * which makes a name unique within a list by giving it a numbered "_n" suffix. StringSplitter
 * splits a name into a core and the integer after its last separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CyraVex.Document.Template.Portfolio
{
    internal static class Utils
    {
         /// <summary>
        /// 将指定的字符串转化为整型数值。如果无法转换则返回默认值
        /// </summary>
        /// <param name="intValue">待转化的字符串</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>转化后的整型数值</returns>
        public static int TryParseInt(string intValue, int defaultValue)
        {
            if (!String.IsNullOrEmpty(intValue) && Int32.TryParse(intValue, out int result))
                return result;
            return defaultValue;
        }

        /// <summary>
        /// 将指定的字符串转化为双精度数值。如果无法转化则返回默认值。
        /// </summary>
        /// <param name="doubleValue">待转化的字符串</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>转化后的双精度数值</returns>
        public static double TryParseDouble(string doubleValue, double defaultValue)
        {
            // NumberStyles.Any with the invariant culture accepts thousands separators and
            // exponents, so "1,234.5" gives 1234.5.
            if (!String.IsNullOrEmpty(doubleValue) && double.TryParse(doubleValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                return result;
            return defaultValue;
        }

        public static T TryParseEnum<T>(string stringValue, T defaultValue)
        {
            T result = defaultValue;
            if (!string.IsNullOrEmpty(stringValue))
            {
                try
                {
                    // Parsing ignores case. Any failure, including T not being an enum type, falls
                    // back to defaultValue.
                    result = (T)Enum.Parse(typeof(T), stringValue, true);
                }
                catch
                {
                    // Not valid value
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a unique string in the context of the
        /// specified list of entities.
        /// </summary>
        public static string GetUniqueText(string text, IEnumerable<string> list)
        {
            // For "Item" and the list ["Item", "Item_2"], the exact match raises the suffix from 0
            // to 1, then "Item_2" raises it to 3, giving "Item_3". Entries with another core are
            // ignored.
            StringSplitter splitter = new StringSplitter(text, '_');
            int suffix = splitter.Suffix;
            string result = text;
            foreach (string s in list)
            {
                StringSplitter listSplitter = new StringSplitter(s, '_');
                if (listSplitter.Core == splitter.Core)
                {
                    if (s == text)
                        suffix++;
                    else if (suffix <= listSplitter.Suffix)
                        suffix = listSplitter.Suffix + 1;
                }
            }
            // The suffix only changes when a same-core entry clashes; otherwise text comes back
            // unchanged, e.g. "A" with an empty list gives "A".
            if (suffix != splitter.Suffix)
            {
                result = splitter.Core + "_" + suffix.ToString(CultureInfo.InvariantCulture);
            }
            return result;
        }

        private class StringSplitter
        {
            private readonly string core;
            
            private readonly int suffix;

            public string Core
            {
                get { return this.core; }
            }

            public int Suffix
            {
                get { return this.suffix; }
            }

            public StringSplitter(string text, char separator)
            {
                if (string.IsNullOrEmpty(text))
                {
                    this.core = string.Empty;
                    this.suffix = 0;
                }
                else
                {
                    // Splits only when the separator is past the first character and is followed
                    // by an integer, so "Item_07" gives core "Item" and suffix 7, while "A_B" and
                    // "_5" keep the whole text as the core with suffix 0.
                    int iIndexOf = text.LastIndexOf(separator);

                    if (iIndexOf > 0)
                    {
                        if (int.TryParse(text.Substring(iIndexOf + 1), out int result))
                        {
                            this.core = text.Substring(0, iIndexOf);
                            this.suffix = result;
                        }
                        else
                        {
                            this.core = text;
                        }
                    }
                    else
                    {
                        this.core = text;
                    }
                }

            }
        }

    }

}
