/*
 * Wraps one data-space column and generates C# and YAML text for it. The constructor resolves
 * name, data type, flags and contract settings from the column and the space's descriptions.
 * CreateProperty then writes a backing field, an optional allowed-value HashSet, a validating
 * property and a ShouldSerialize method. FlatProperty, CheckRequiredInjection and CreateYAML reuse
 * the same Name, DataType and ArrayType, so every generated piece for one column agrees on member
 * names and types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using System.Xml.Serialization;

namespace DecisionEngine
{
    internal class ModelColumn
    {
        internal enum ArrayTypeEnum { None, Number, Date, String, Object }

        /// <summary>
        /// Property name with the Path prefix cut off; used as the generated member name.
        /// </summary>
        internal string Name;
        internal const string IDENTITY_NAME = "schemeId";
        internal string Path;
        internal string PropertyName;
        internal int Index;
        /// <summary>
        /// Raw column flags. Bit 0x8 hides the column on the In side and 0x20 on the Out side, both
        /// through XmlIgnore and in the YAML output.
        /// </summary>
        internal int Settings;

        internal CyraVex.DataEngine.ColumnBase.ExternalTypeEnum DataType;

        internal CyraVex.DataEngine.MultiDictionary Dictionary;

        internal string Description;
        /// <summary>
        /// Integer parsed from the description stored under the column name plus Flag. ArrayType,
        /// IsBoolean and IsRequired are decoded from it, and it stays 0 when no such description
        /// exists.
        /// </summary>
        internal int ContractSettings;

        internal ModelColumn(MeasureSpace measure, ColumnBase column, int index)
        {
            PropertyName = DecisionLibrary.CorrectName(column.Text);
            Path = column.Path;
            // Drops as many leading characters as Path has; a Path of 8 characters removes the
            // first 8, and a null Path keeps the whole name. PropertyName must be at least as long
            // as Path or Substring throws.
            Name = PropertyName.Substring((this.Path != null ? Path.Length : 0));
            Index = index;
            Settings = column.Flags;
            GetContractSettings(column.Name, measure.DataSpace.Descriptions);
            // Takes the type code from the two low bits and falls back to bits 2 and 3 when those
            // are zero. For example, 8 gives 0, then (8 & 12) >> 2 = 2, which maps to String; a
            // result of 0 or 1 becomes Date or Number depending on ExternalType.
            int columnType = (int)column.Type & 3;
            if (columnType == 0)
                columnType = ((int)column.Type & 12) >> 2;
            switch (columnType)
            {
                case 2:
                    DataType = ColumnBase.ExternalTypeEnum.String;
                    break;
                case 3:
                    DataType = ColumnBase.ExternalTypeEnum.MultiDictionary;
                    break;
                default:
                    DataType = column.ExternalType == ColumnBase.ExternalTypeEnum.Date ? ColumnBase.ExternalTypeEnum.Date : ColumnBase.ExternalTypeEnum.Number;
                    break;
            }
            Dictionary = column.Dictionary;
        }
        void GetContractSettings(string key, MultiDescription settings)
        {
            // The description is kept even when empty. A flag description that is not an integer
            // makes int.Parse throw, and the constructor fails.
            var v = settings.GetDescription(key);
            Description = v;
            v = settings.GetDescription(key + "Flag");
            if (string.IsNullOrEmpty(v) == false)
                ContractSettings = int.Parse(v);
        }

        internal ArrayTypeEnum ArrayType
        {
            get
            {
                return (ArrayTypeEnum)CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.GetType(ContractSettings);
            }
        }
        internal bool IsBoolean
        {
            get
            {
                return CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsBoolean(ContractSettings);
            }
        }
        internal bool IsRequired
        {
            get
            {
                return CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsRequired(ContractSettings);
            }
        }

        /// <summary>
        /// Each type string has a leading and trailing space so callers can concatenate it
        /// directly: "private" + " double " + "_" + "Amount" gives private double _Amount.
        /// </summary>
        string GetFrameworkType()
        {
            switch (DataType)
            {
                case ColumnBase.ExternalTypeEnum.String:
                    switch (ArrayType)
                    {
                        case ArrayTypeEnum.Number: return " List<double> ";
                        case ArrayTypeEnum.Date: return " List<DateTime> ";
                        case ArrayTypeEnum.String: return " List<string> ";
                        case ArrayTypeEnum.Object: return " List<object> ";
                        default: return " string ";
                    }
                case ColumnBase.ExternalTypeEnum.Date:
                    return " DateTime ";
                default:
                    return IsBoolean ? " bool " : " double ";
            }
        }

        bool AddDictionary(StringBuilder sb)
        {
            // Returns false without emitting anything when there are no allowed values, which
            // tells CreateProperty to skip the setter check.
            if (Dictionary == null || Dictionary.Count == 0)
                return false;

            // Number and MultiDictionary columns and number arrays get a HashSet<double>;
            // everything else, dates included, gets a HashSet<string>. That is why CheckDictionary
            // turns dates into strings before the lookup.
            bool isNumeric = DataType == ColumnBase.ExternalTypeEnum.Number
                || DataType == ColumnBase.ExternalTypeEnum.MultiDictionary
                || ArrayType == ArrayTypeEnum.Number;

            string type = isNumeric ? "double" : "string";
            sb.Append("private static HashSet<").Append(type).Append("> hash").Append(Name).Append(" = new HashSet<").Append(type).Append(">(new ").Append(type).Append("[] { ");
            for (int i = 0; i < Dictionary.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                if (isNumeric)
                {
                    // Number columns emit the entry's Value in XML number format, so the literal
                    // does not depend on culture; the other numeric cases emit the Key text itself
                    // as the literal.
                    if (DataType == ColumnBase.ExternalTypeEnum.Number)
                        sb.Append(System.Xml.XmlConvert.ToString(Dictionary[i].Value));
                    else
                        sb.Append(Dictionary[i].Key);
                }
                else
                {
                    sb.Append('\"').Append(Dictionary[i].Key).Append('\"');
                }
            }
            sb.AppendLine("});");
            return true;
        }

        internal void CreateProperty(StringBuilder sb, ModelDirectionEnum spaceType)
        {
            // The identity column becomes a double property wrapping xRowId. It is public only for
            // Out spaces without flag 0x20, and it is always serialized. Values are truncated to
            // int and anything not above 0 is stored as 0, so 3.7 becomes 3 and -2 becomes 0.
            if (Name == IDENTITY_NAME)
            {
                sb.AppendLine();
                sb.Append(spaceType == ModelDirectionEnum.Out && (Settings & 0x20) == 0 ? "public" : "internal");
                sb.Append(" double ").Append(IDENTITY_NAME).AppendLine(" { get { return xRowId; } set { xRowId = (value > 0 ? (int)value : 0); } }");
                sb.Append("public bool ShouldSerialize").Append(IDENTITY_NAME).AppendLine("() { return true; }");
                return;
            }

            string type = GetFrameworkType();
            sb.AppendLine();
            // Backing fields start at null, DateTime.MinValue or NaN, and the generated value test
            // later checks these to tell whether a value was set; boolean fields keep the default
            // false.
            sb.Append("private").Append(type).Append("_").Append(Name);
            switch (DataType)
            {
                case ColumnBase.ExternalTypeEnum.String:
                    sb.AppendLine(";");
                    break;
                case ColumnBase.ExternalTypeEnum.Date:
                    sb.AppendLine(" = DateTime.MinValue;");
                    break;
                default:
                    sb.AppendLine(IsBoolean ? ";" : " = double.NaN;");
                    break;
            }

            // Emits the allowed-value set and reports whether one exists, which decides below
            // whether the setter validates.
            bool checkRequired = AddDictionary(sb);

            // Flag 0x8 on In spaces or 0x20 on Out spaces keeps the property out of XML
            // serialization.
            if ((Settings & (spaceType == ModelDirectionEnum.In ? 0x8 : 0x20)) > 0)
            {
                sb.AppendLine("[XmlIgnore]");
            }

            sb.Append("public").Append(type).AppendLine(Name);
            sb.AppendLine("{");
            sb.Append("  get { return _").Append(Name).AppendLine("; }");
            sb.Append("  set { ");
            if (checkRequired)
                CheckDictionary(sb);
            sb.Append("_").Append(Name).AppendLine(" = value; }");
            sb.AppendLine("}");
            sb.Append("public bool ShouldSerialize").Append(Name);
            // For Out columns with flag 0x20, ShouldSerialize returns false and the value test
            // below becomes an internal HasValue method. In every other case the value test is the
            // body of ShouldSerialize; the In mask is 0, so In columns always take that path.
            if ((Settings & (spaceType == ModelDirectionEnum.In ? 0x0 : 0x20)) > 0)
            {
                sb.AppendLine("() { return false; }");
                sb.Append("internal bool HasValue").Append(Name);
            }

            // The value test matches the field's starting value: non-empty text for plain strings,
            // non-null for lists, not MinValue for dates, not NaN for numbers. Booleans always
            // count as set.
            switch (DataType)
            {
                case ColumnBase.ExternalTypeEnum.String:
                    if (ArrayType == ArrayTypeEnum.None)
                    {
                        sb.Append("() { return (string.IsNullOrEmpty( _").Append(Name).AppendLine(" ) == false); }");
                    }
                    else
                    {
                        sb.Append("() { return (_").Append(Name).AppendLine(" != null); }");
                    }
                    break;
                case ColumnBase.ExternalTypeEnum.Date:
                    sb.Append("() { return (_").Append(Name).AppendLine(" != DateTime.MinValue); }");
                    break;
                default:
                    if (IsBoolean)
                    {
                        sb.Append("() { return true; }");
                    }
                    else
                    {
                        sb.Append("() { return !double.IsNaN(_").Append(Name).AppendLine("); }");
                    }
                    break;
            }
        }

        void CheckDictionary(StringBuilder sb)
        {
            // t picks the emptiness test in the generated condition: with Number, NaN is skipped;
            // otherwise null or empty strings are skipped. Unset values therefore never fail the
            // dictionary check.
            var t = ArrayTypeEnum.String;
            if (DataType == ColumnBase.ExternalTypeEnum.String)
            {
                switch (ArrayType)
                {
                    case ArrayTypeEnum.Number:
                        t = ArrayTypeEnum.Number;
                        sb.AppendLine("if (value != null) foreach (double v in value) {");
                        break;
                    case ArrayTypeEnum.String:
                        sb.AppendLine("if (value != null) foreach (string v in value) {");
                        break;
                    case ArrayTypeEnum.Date:
                        // Dates become round-trip XML strings so they can be looked up in the
                        // string HashSet that AddDictionary emits for date columns.
                        sb.AppendLine("if (value != null) foreach (DateTime d in value) { string v = System.Xml.XmlConvert.ToString(d, System.Xml.XmlDateTimeSerializationMode.RoundtripKind); ");
                        break;
                    case ArrayTypeEnum.Object:
                        sb.AppendLine("if (value != null) foreach (object o in value) { string v = System.Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture); ");
                        break;
                    default:
                        sb.AppendLine("{ string v = value; ");
                        break;
                }
            }
            else if (DataType == ColumnBase.ExternalTypeEnum.Date)
            {
                sb.AppendLine("{ string v = value == DateTime.MinValue ? null : System.Xml.XmlConvert.ToString(value, System.Xml.XmlDateTimeSerializationMode.RoundtripKind); ");
            }
            else
            {
                t = ArrayTypeEnum.Number;
                sb.AppendLine("{ double v = value; ");
            }
            if (t == ArrayTypeEnum.Number)
                sb.Append("if ((double.IsNaN(v) == false) ");
            else
                sb.Append("if ((string.IsNullOrEmpty(v) == false) ");
            // The generated code throws when a set value is missing from the hash. One closing
            // brace is enough because each opening line above opens exactly one block.
            sb.Append(" && !hash").Append(Name).Append(".Contains(v) ) throw new System.Exception(string.Format(\"Value '{0}' is incorrect for '").Append(Name).AppendLine("'.\", v)); ");
            sb.AppendLine("}");
        }

        internal void FlatProperty(StringBuilder sb, string spaceName)
        {
            // Emits an outer property that forwards get, set and ShouldSerialize to the same-named
            // member of the object named by spaceName, with the type from GetFrameworkType.
            var type = GetFrameworkType();
            sb.Append("public").Append(type).AppendLine(Name);
            sb.AppendLine("{");
            sb.Append("  get { return ").Append(spaceName).Append('.').Append(Name).AppendLine("; }");
            sb.Append("  set { ").Append(spaceName).Append('.').Append(Name).AppendLine(" = value; }");
            sb.AppendLine("}");
            sb.Append("public bool ShouldSerialize").Append(Name).Append("() { return ").Append(spaceName).Append(".ShouldSerialize").Append(Name).AppendLine("(); }");
        }

        internal void CheckRequiredInjection(StringBuilder sb)
        {
            if (IsRequired)
            {
                // Path is inserted as-is after xXspace., so the generated call and the error text
                // both use Path followed by Name.
                sb.Append("if (xXspace.").Append(Path).Append("ShouldSerialize").Append(Name).Append("() == false) throw new Exception(\"").Append(Path).Append(Name).AppendLine(" not set\");");
            }
        }

        internal void CreateYAML(StringBuilder sb, int level, ModelDirectionEnum spaceType)
        {
            // Columns hidden by flag 0x8 on the In side or 0x20 on the Out side are left out of
            // the schema, matching the XmlIgnore rule in CreateProperty.
            if ((Settings & (spaceType == ModelDirectionEnum.In ? 0x8 : 0x20)) > 0) return;
            // Each level indents by two spaces and the column's attributes sit one step deeper; at
            // level 3 the name gets 6 spaces and type gets 8.
            sb.Append(' ', level * 2).Append(Name).AppendLine(":");
            if (string.IsNullOrEmpty(this.Description) == false)
                sb.Append(' ', level * 2 + 2).Append("description: ").AppendLine(this.Description);
            sb.Append(' ', level * 2 + 2).Append("type: ");
            switch (DataType)
            {
                case ColumnBase.ExternalTypeEnum.String:
                    switch (ArrayType)
                    {
                        case ArrayTypeEnum.Number:
                            sb.AppendLine("array");
                            sb.Append(' ', level * 2 + 2).AppendLine("items:");
                            sb.Append(' ', level * 2 + 4).AppendLine("type: number");
                            break;
                        case ArrayTypeEnum.Date:
                            sb.AppendLine("array");
                            sb.Append(' ', level * 2 + 2).AppendLine("items:");
                            sb.Append(' ', level * 2 + 4).AppendLine("type: string");
                            sb.Append(' ', level * 2 + 4).AppendLine("format: date-time");
                            break;
                        case ArrayTypeEnum.String:
                            sb.AppendLine("array");
                            sb.Append(' ', level * 2 + 2).AppendLine("items:");
                            sb.Append(' ', level * 2 + 4).AppendLine("type: string");
                            break;
                        case ArrayTypeEnum.Object:
                            sb.AppendLine("array");
                            sb.Append(' ', level * 2 + 2).AppendLine("items:");
                            sb.Append(' ', level * 2 + 4).AppendLine("oneOf:");
                            sb.Append(' ', level * 2 + 6).AppendLine("- type: number");
                            sb.Append(' ', level * 2 + 6).AppendLine("- type: string");
                            sb.Append(' ', level * 2 + 6).AppendLine("- type: string");
                            sb.Append(' ', level * 2 + 8).AppendLine("format: date-time");
                            break;
                        default:
                            sb.AppendLine("string");
                            break;
                    }
                    break;
                case ColumnBase.ExternalTypeEnum.Date:
                    sb.AppendLine("string");
                    sb.Append(' ', level * 2 + 2).AppendLine("format: date-time");
                    break;
                default:
                    sb.AppendLine(IsBoolean ? "boolean" : "number");
                    break;
            }

            // Allowed values are listed by their Key text, one list item per entry, indented one
            // step below enum.
            if (this.Dictionary != null)
            {
                sb.Append(' ', level * 2 + 2).AppendLine("enum:");
                foreach (var n in this.Dictionary)
                {
                    sb.Append(' ', level * 2 + 4).Append("- ").AppendLine(n.Key);
                }
            }
        }
    }
}
