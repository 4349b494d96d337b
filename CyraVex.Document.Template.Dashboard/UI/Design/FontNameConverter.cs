/*
 * Offers installed font family names as a sorted list of standard values and turns typed text into
 * the matching listed name, ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;


namespace CyraVex.Document.Template.Dashboard.UI.Design
{
    public class FontNameConverter : TypeConverter
    {
        /// <summary>
        /// Cache of sorted family names, filled on the first request and kept for the life of this
        /// converter, so families installed later do not appear.
        /// </summary>
        StandardValuesCollection c;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (c == null)
            {
                List<string> sl = new List<string>();

                foreach (FontFamily ff in FontFamily.Families)
                {
                    sl.Add(ff.Name);
                }

                sl.Sort();

                c = new StandardValuesCollection(sl);
            }

            return c;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {            
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                string str = (string)value;
                if (str.Length > 0)
                {
                    IEnumerator enumerator = GetStandardValues().GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // Current-culture, case-insensitive match; typing "tahoma" returns the
                        // listed "Tahoma" when it is installed.
                        if (String.Compare(enumerator.Current.ToString(), str, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            return enumerator.Current;
                        }
                    }
                }
            }
            // Null, empty or unlisted text yields null rather than an exception.
            return null;
        }
    } 
}
