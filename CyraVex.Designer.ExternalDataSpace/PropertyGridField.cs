/*
 * Exposes one ExternalField of an ExternalDataSpace to a WinForms PropertyGrid as localized,
 * editable properties. SetObject loads the field and its data space, and every property then reads
 * from or writes through to that field. With no field set, getters return neutral values (null,
 * -1, None, false) and setters do nothing. Array and IsRequired are packed into the field's
 * ContractFlag through ExternalContractFlag. FieldConverter turns the Convert integer into a
 * drop-down made of an empty entry, a dictionary entry and the data space's dimensions, which it
 * reaches through the PropertyGridField it caches from the grid context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Types.Attribute;

namespace CyraVex.Designer.ExternalDataSpace
{
    [TypeConverter(typeof(CyraVex.Types.Attribute.SimpleTypeConverter))]
    class PropertyGridField
    {
        /// <summary>
        /// Data space whose Dimensions FieldConverter lists for the Convert property; it is kept
        /// null whenever no field is set.
        /// </summary>
        internal CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace dataSpace = null;

        /// <summary>
        /// Field being edited; every property goes through it and falls back to a neutral value
        /// when it is null.
        /// </summary>
        internal CyraVex.Document.Template.ExternalDataSpace.ExternalField field = null;

        /// <summary>
        /// Clearing the field also clears the data space, so a null field never leaves a stale
        /// dimension list behind for FieldConverter.
        /// </summary>
        internal void SetObject(CyraVex.Document.Template.ExternalDataSpace.ExternalField field,
            CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace dataSpace)
        {
            this.field = field;
            
            if (field == null)
            {
                this.dataSpace = null;
                return;
            }

            this.dataSpace = dataSpace;
        }

        [SimpleLocalizeAttribute("Prop.Field.Name", "Prop.Field.Name.Desc",
            "Property.Category.Common")]
        public string Name
        {
            get
            {
                if (field == null)
                    return null;
                
                // An empty Name shows the column name instead, so the grid never shows a blank
                // name.
                return String.IsNullOrEmpty(field.Name) ? field.ColumnName : field.Name;
            }
            set
            {
                if (field != null)
                {
                    // Default name at column name then
                    if (value == field.ColumnName)
                        value = null;

                    // An empty entry becomes null and any other value is trimmed before it is
                    // stored; together with the column-name check above, the getter then falls
                    // back to the column name again.
                    value = String.IsNullOrEmpty(value) ? null : value.Trim();
                    field.Name = value;
                }
            }
        }

        [SimpleLocalizeAttribute("Prop.Field.Column", "Prop.Field.Column.Desc",
            "Property.Category.Common")]
        public string ColumnName
        {
            get
            {
                if (field == null)
                    return null;

                return field.ColumnName;
            }
        }

        [SimpleLocalizeAttribute("Prop.Specification.Name", "Prop.Specification.Name.Desc", 
            "Property.Category.Common")]
        public string Specification
        {
            get
            {
                if (field == null)
                    return null;

                return field.Specification;
            }
            set
            {
                if (field != null)
                    field.Specification = value;
            }
        }

        /// <summary>
        /// Holds a dimension Id, or 0 for the dictionary entry, or -1 for none; FieldConverter maps
        /// these to display text and back.
        /// </summary>
        [TypeConverter(typeof(FieldConverter))]
        [SimpleLocalizeAttribute("Prop.Field.Convert", "Prop.Field.Convert.Desc", 
            "Property.Category.Common")]
        public int Convert
        {
            get
            {
                if (field == null)
                    return -1;

                return field.ConvertToDimension;
            }
            set
            {
                if (field != null)
                {
                    field.ConvertToDimension = value;
                }
            }
        }

        /// <summary>
        /// Native properties can't be null
        /// </summary>
        [SimpleLocalizeAttribute("Prop.Field.Array", "Prop.Field.Array.Desc", "Property.Advanced")]
        [SimpleMethodAttribute("ArrayVisibility")]
        public ArrayElementUI Array
        {
            get
            {
                if (field == null)
                    return ArrayElementUI.None;

                // Reads the array element kind from ContractFlag and casts it straight to
                // ArrayElementUI, so the stored number must match the enum values 0 to 4.
                return (ArrayElementUI)ExternalContractFlag.GetType(field.ContractFlag);
            }
            set
            {
                if (field != null)
                    field.ContractFlag = ExternalContractFlag.SetFlag(field.ContractFlag, (int)value, 4, 0);
            }
        }
            #region Array
        /// <summary>
        /// Called by name through SimpleMethodAttribute on Array, so renaming it breaks the link;
        /// it shows Array only for fields of type External and leaves the attributes unchanged when
        /// no field is set.
        /// </summary>
        private void ArrayVisibility(SimpleAttributes sa)
        {
            if (field != null)
                sa.IsBrowsable = field.Type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.External;
        }

        /// <summary>
        /// Values are stored in ContractFlag as plain integers, so their numbers must stay as they
        /// are for existing documents to read back correctly.
        /// </summary>
        [TypeConverter(typeof(CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter))]
        public enum ArrayElementUI
        {
            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Array.None")]
            None = 0,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Array.Numeric")]
            Numeric = 1,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Array.Date")]
            Date = 2,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Array.String")]
            String = 3,

            [CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeAttribute("Enums.Array.Object")]
            Object = 4
        }
        #endregion

        [SimpleLocalizeAttribute("Prop.Field.Required", "Prop.Field.Required.Desc",
            "Property.Advanced")]
        public bool IsRequired
        {
            get
            {
                if (field == null)
                    return false;

                return ExternalContractFlag.IsRequired(field.ContractFlag);
            }
            set
            {
                if (field != null)
                    field.ContractFlag = ExternalContractFlag.SetFlag(field.ContractFlag, value, 5);
            }
        }
    }
    #region Field Converter
    /// <summary>
    /// Drop-down converter for PropertyGridField.Convert that maps between dimension Ids and their
    /// display text.
    /// </summary>
    public class FieldConverter : SimpleTypeConverter
    {
        /// <summary>
        /// Localized texts for -1 and 0, loaded once per converter; ConvertFrom compares user text
        /// against them.
        /// </summary>
        private string ITEM_EMPTY;
        private string ITEM_DICTIONARY;

        public FieldConverter()
            :base()
        {
            ITEM_EMPTY = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PGrid1");
            ITEM_DICTIONARY = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PGrid2");
        }

        /// <summary>
        /// Instance cached in GetStandardValuesSupported; GetStandardValues, ConvertTo and
        /// ConvertFrom depend on that call having come first.
        /// </summary>
        PropertyGridField field;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Caches the edited object here because the later calls read dimensions through it.
            field = context.Instance as PropertyGridField;
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (field != null)
            {
                List<int> q = new List<int>();
                // -1 and 0 always head the list; for example, dimensions with Ids 3 and 7 give the
                // list -1, 0, 3, 7.
                q.Add(-1);
                q.Add(0);

                foreach (ExternalDimensionSpace v in field.dataSpace.Dimensions)
                    q.Add(v.Id);

                return new StandardValuesCollection(q);
            }

            // Not possible to consider any kind of sources/space in device.
            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            // The value must be a boxed int, as the Convert property supplies.
            int q = (int)value;

            if (q < 0)
                return ITEM_EMPTY;

            if (q == 0)
                return ITEM_DICTIONARY;

            // An Id with no matching dimension gives null.
            if (field != null)
            {
                foreach (ExternalDimensionSpace v in field.dataSpace.Dimensions)
                {
                    if (v.Id == q)
                        return v.Name;
                }
            }
            
            // Default behavior based on the description 
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,
            object value)
        {
            String s = (String)value;

            // Text matching neither localized entry nor any dimension name falls through to -1;
            // for example, an unknown name maps to the empty entry.
            if (s == ITEM_DICTIONARY)
                return 0;

            if (s != ITEM_EMPTY)
            {
                if (field != null)
                {
                    foreach (ExternalDimensionSpace v in field.dataSpace.Dimensions)
                    {
                        if (v.Name == s)
                            return v.Id;
                    }
                }
            }
            
            // Default behavior based on the description 
            return -1;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Lock properties
            return false;
        }
    }
    #endregion
}
