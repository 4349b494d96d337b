/*
 * Holds a report parameter read from the definition: its type, prompt, default values and the
 * valid values a viewer lists. Text from the definition passes through ConvertValue into the
 * parameter's type. LoadDefaultValues loads the constant defaults, while the Value getter
 * evaluates default expressions the first time it finds no value set. In both cases the stored
 * value is an ArrayList, and a single-valued parameter reads back as its first element. Valid
 * values come either from a fixed list or, on the first GetValidValues call, from the distinct
 * values of a data set field, and they are cached after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CyraVex.Rdl.Engine
{
    /// <summary>One of a parameter's valid values, as the viewer lists it.</summary>
    public class ParameterValue
    {
        public object Value;
        public string Label;
        public bool Selected;

        public ParameterValue(object value, string label)
        {
            Value = value;
            // Without a label, the value's text in the current culture is shown; for example, 3.5
            // shows as "3,5" under a culture that uses a comma as the decimal separator.
            Label = label ?? Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// A report parameter: Parameters!Name.Value in expressions. The viewer sets the value as an
    /// ArrayList; a single-valued parameter reads back as that one value.
    /// </summary>
    public class ReportParameter : ReportElement
    {
        public string Name;
        public Type DataType = typeof(string);
        public string Prompt;
        public bool Hidden;
        public bool MultiValue;
        public bool HasChanged;
        object value;
        readonly List<string> defaultValues = new List<string>();
        readonly List<Expression> defaultExpressions = new List<Expression>();
        List<ParameterValue> validValues;
        string dataSetName, valueField, labelField;
        bool hasValidValues;

        internal ReportParameter(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // A parameter without a Prompt element uses its name as the prompt.
            if (Prompt == null)
                Prompt = Name;
        }

        /// <summary>
        /// Builds a parameter in code instead of from XML, and marks it Hidden from the start.
        /// </summary>
        public ReportParameter(string name, Type dataType, ReportElement parent) : base(null, parent)
        {
            Name = Prompt = name;
            DataType = dataType;
            Hidden = true;
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "name": Name = attr.InnerText; break;
                case "prompt": Prompt = attr.InnerText; break;
                case "hidden": Hidden = ParseBool(attr); break;
                case "multivalue": MultiValue = ParseBool(attr); break;
                case "datatype":
                    // Every type name other than String, DateTime and Boolean, such as Integer or
                    // Float, is read as a double.
                    switch (attr.InnerText)
                    {
                        case "String": DataType = typeof(string); break;
                        case "DateTime": DataType = typeof(DateTime); break;
                        case "Boolean": DataType = typeof(bool); break;
                        default: DataType = typeof(double); break;
                    }
                    break;
                case "defaultvalue":
                    foreach (XmlNode values in attr.ChildNodes)
                        foreach (XmlNode v in values.ChildNodes)
                        {
                            // A leading = marks an expression. Other values are kept as text and
                            // are converted later in LoadDefaultValues.
                            if (v.InnerText.StartsWith("=")) defaultExpressions.Add(AddExpression(v));
                            else defaultValues.Add(v.InnerText);
                        }
                    break;
                case "validvalues":
                    // This is set even when the list is empty or only a data set reference is
                    // given, so HasValidValues is true for any ValidValues element.
                    hasValidValues = true;
                    foreach (XmlNode child in attr.ChildNodes)
                    {
                        if (child.Name == "ParameterValues")
                        {
                            // A second ParameterValues element replaces the first list.
                            validValues = new List<ParameterValue>();
                            foreach (XmlNode pv in child.ChildNodes)
                            {
                                string v = null, label = null;
                                foreach (XmlNode n in pv.ChildNodes)
                                {
                                    if (n.Name == "Value") v = n.InnerText;
                                    else if (n.Name == "Label") label = n.InnerText;
                                }
                                // An entry with no Value child converts to null.
                                validValues.Add(new ParameterValue(ConvertValue(v), label));
                            }
                        }
                        else if (child.Name == "DataSetReference")
                        {
                            foreach (XmlNode n in child.ChildNodes)
                            {
                                if (n.Name == "DataSetName") dataSetName = n.InnerText;
                                else if (n.Name == "ValueField") valueField = n.InnerText;
                                else if (n.Name == "LabelField") labelField = n.InnerText;
                            }
                        }
                    }
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        object ConvertValue(string text)
        {
            // Example with DataType double: "12.5" gives 12.5, and "abc" stays the string "abc". A
            // bool is true only for "true" in any letter case, so "1" gives false.
            if (text == null || DataType == typeof(string))
                return text;
            if (DataType == typeof(bool))
                return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            if (DataType == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture).ToOADate() - 2;
            double d;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : text;
        }

        /// <summary>The default values written in the definition (expressions are read on first use).</summary>
        public void LoadDefaultValues(Report report)
        {
            // With no constant defaults, the current value is left unchanged.
            if (defaultValues.Count == 0)
                return;
            ArrayList list = new ArrayList();
            foreach (string v in defaultValues)
                list.Add(ConvertValue(v));
            value = list;
        }

        public object Value
        {
            get
            {
                // The defaults are evaluated once, with a null context. Storing the list in value
                // makes later reads skip this block until Value is set to null again. If the first
                // expression's Execute is not yet set, value stays null.
                if (value == null && defaultExpressions.Count > 0 && defaultExpressions[0].Execute != null)
                {
                    ArrayList list = new ArrayList();
                    foreach (Expression e in defaultExpressions)
                        list.Add(e.Execute(null));
                    value = list;
                }
                ArrayList values = value as ArrayList;
                // Example: with value [5, 7], a single-valued parameter returns 5 and a
                // multi-valued one returns the whole list. An empty list gives null.
                if (!MultiValue && values != null)
                    return values.Count > 0 ? values[0] : null;
                return value;
            }
            set { this.value = value; }
        }

        public string ValueAsString()
        {
            // This reads the raw field, so a stored list is joined in full in the current culture;
            // for example, [1, 2] gives "1, 2".
            ArrayList values = value as ArrayList;
            if (values == null)
                return Convert.ToString(Value, CultureInfo.CurrentCulture);
            List<string> texts = new List<string>();
            foreach (object v in values)
                texts.Add(Convert.ToString(v, CultureInfo.CurrentCulture));
            return string.Join(", ", texts.ToArray());
        }

        public bool HasValidValues
        {
            get { return hasValidValues; }
        }

        /// <summary>The listed values, or the distinct values of the referenced data set's field.</summary>
        public List<ParameterValue> GetValidValues()
        {
            // Values are loaded here only for a parameter that has a data set reference and no
            // fixed list. The result is cached, so later changes to the data set are not picked
            // up.
            if (validValues == null && dataSetName != null && Report.DataSets != null)
            {
                DataSet set = Report.DataSets[dataSetName];
                if (set != null)
                {
                    validValues = new List<ParameterValue>();
                    HashSet<object> seen = new HashSet<object>();
                    foreach (int row in set.Rows)
                    {
                        // Null values are skipped. The HashSet keeps only the first row for each
                        // value, together with that row's label.
                        object v = Plain(set.GetValue(row, valueField));
                        if (v != null && seen.Add(v))
                            validValues.Add(new ParameterValue(v, labelField == null ? null : Convert.ToString(Plain(set.GetValue(row, labelField)))));
                    }
                }
            }
            return validValues;
        }

        /// <summary>
        /// Unwraps the data engine's double and decimal wrappers into their Value; all other values
        /// pass through unchanged.
        /// </summary>
        static object Plain(object v)
        {
            if (v is CyraVex.DataEngine.doubleType) return ((CyraVex.DataEngine.doubleType)v).Value;
            if (v is CyraVex.DataEngine.decimalType) return ((CyraVex.DataEngine.decimalType)v).Value;
            return v;
        }
    }
}
