/*
 * Turns a DataSpaceValue into property-grid text, using the DataSpace given at construction to
 * build that text. The text can be prefixed with a localized Yes or No, but only for properties
 * marked with DataSpaceValueConverterAttribute and FormatEnabled set. ConvertTo finds that
 * attribute through the context's PropertyDescriptor. Text typed into the grid is never parsed:
 * ConvertFrom only clears the value or keeps the current one.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.DataEngine;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Util;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    //============================================================
    public class DataSpaceValueConverter : TypeConverter
    {
        /// <summary>
        /// Passed to each DataSpaceOperation call, so both the value text and the Yes or No check
        /// are worked out against this data space.
        /// </summary>
        private DataSpace dataSpace;

        //============================================================        
        public DataSpaceValueConverter(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
        }

        //============================================================        
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning false keeps the grid from showing the value's members as expandable
            // sub-properties.
            return false;
        }

        //============================================================        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        //============================================================        
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // When the property carries DataSpaceValueConverterAttribute with FormatEnabled set,
            // the text is prefixed with a localized Yes or No from CheckValue, for example "Yes
            // (Sales)".
            bool formatEnabled = false;
            // Without a context or descriptor the attribute cannot be looked up, so the prefix
            // stays off.
            if (context != null && context.PropertyDescriptor != null)
            {
                DataSpaceValueConverterAttribute formatAttribute = (DataSpaceValueConverterAttribute)context.PropertyDescriptor.Attributes[typeof(DataSpaceValueConverterAttribute)];
                // A property that lacks the attribute gets null here and keeps formatting off.
                if (formatAttribute != null)
                    formatEnabled = formatAttribute.FormatEnabled;
            }

            if (value != null)
            {
                // The value is cast to DataSpaceValue, so the converter must only be attached to
                // properties of that type.
                string text = DataSpaceOperation.GetValueString(this.dataSpace, (DataSpaceValue)value);
                if (formatEnabled)
                    text = string.Format("{0} ({1})", Text.Get(DataSpaceOperation.CheckValue(this.dataSpace, (DataSpaceValue)value) ? "Yes" : "No"), text);
                return text; 
            }
            else
            {
                // A null value shows as "Yes" when formatting is on, and as no text otherwise.
                if (formatEnabled)
                    return Text.Get("Yes");
                else
                    return null;
            }
        }

        //============================================================        
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted, matching CanConvertTo, so the grid's text box is the one
            // source of input.
            return (sourceType == typeof(string));
        }

        //============================================================        
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Typed text never becomes a new value. Empty text clears the value, and any other
            // text keeps the property's current value. context must not be null here.
            if (value == null || value.ToString().Length == 0)
                return null;
            else
                return context.PropertyDescriptor.GetValue(context.Instance);
        }
    }

    //============================================================
    [AttributeUsage(AttributeTargets.Property)]
    public class DataSpaceValueConverterAttribute : Attribute
    {
        /// <summary>
        /// Set only by the constructor, so each property's choice is fixed where the attribute is
        /// declared.
        /// </summary>
        private bool formatEnabled;
        public bool FormatEnabled { get { return this.formatEnabled; } }

        //============================================================        
        public DataSpaceValueConverterAttribute(bool formatEnabled)
        {
            this.formatEnabled = formatEnabled;
        }
    }
}
