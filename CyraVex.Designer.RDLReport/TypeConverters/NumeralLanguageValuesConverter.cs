/*
 * Maps culture names from a fixed list to their display names and back, so a property holding one
 * of those names can be picked from a drop-down list. Both lookup tables are built together by
 * CreateLists on the first read of either lazy property, then kept for the converter's lifetime.
 * The list's standard values are the names themselves; ConvertTo turns a stored name into the text
 * the grid shows, and ConvertFrom turns picked text back into the name.
 */
namespace CyraVex.Designer.RDLReport.TypeConverters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    public class NumeralLanguageValuesConverter : TypeConverter

    {
        /// <summary>
        /// Keyed by culture name such as "ja"; filled only by CreateLists, together with
        /// displayNameToName.
        /// </summary>
        private SortedDictionary<string, string> nameToDisplayName;

        private SortedDictionary<string, string> displayNameToName;

        /// <summary>
        /// The null check makes the first access from either property build both tables at once.
        /// </summary>
        private SortedDictionary<string, string> NameToDisplayName
        {
            get
            {
                if (this.nameToDisplayName == null)
                {
                    this.CreateLists();
                }
                return this.nameToDisplayName;
            }
        }

        private SortedDictionary<string, string> DisplayNameToName
        {
            get
            {
                if (this.displayNameToName == null)
                {
                    this.CreateLists();
                }
                return this.displayNameToName;
            }
        }

        private void CreateLists()

        {
            // A culture is added only if its exact Name is in this list and GetCultures reports
            // it; a listed name the runtime does not know is left out of the drop-down.
            var NumeralLanguageList = new List<string>(new string[] {"ja", "kn", "kok", "ko", "lo", "ms", "mr", "or", "fa", "pa", "sa", "ta", "te", "th", "bo", "ur", "zh-CHT", "gu", "hi", "ar", "bn", "zh-CHS" });
            this.nameToDisplayName = new SortedDictionary<string, string>();
            this.displayNameToName = new SortedDictionary<string, string>();
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (NumeralLanguageList.Contains(ci.Name))
                {
                    this.nameToDisplayName.Add(ci.Name, ci.DisplayName);
                    this.displayNameToName.Add(ci.DisplayName, ci.Name);
                }
            }
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The values of this table are culture names, ordered by display name; the grid shows
            // each one through ConvertTo, so the user sees display names in that order.
            return new StandardValuesCollection(this.DisplayNameToName.Values);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text that matches no display name, or a null value, gives null rather than an error.
            if (value != null && this.DisplayNameToName.ContainsKey(value.ToString()))
            {
                return this.DisplayNameToName[value.ToString()];
            }
            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A name outside the list gives null for any destination type.
            if (value != null && this.NameToDisplayName.ContainsKey(value.ToString()))
            {
                return this.NameToDisplayName[value.ToString()];
            }
            return null;
        }
    }
}
