/*
 * Provides the base of report definition nodes, plus the size conversion and expression holder
 * used while parsing. A ReportElement constructor hands every attribute and element child to the
 * virtual ParseAttribute, where subclasses pick out their own properties and pass the rest down;
 * the base keeps only Style. Expression-valued properties go to the root Report through
 * AddExpression, and an Expression receives its Execute delegate only once the report is compiled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    /// <summary>A data region whose groups and order the viewer can change (interactive sort).</summary>
    public interface IOrderInterface
    {
        Grouping Groups { get; }
        List<SortBy> Sort { get; set; }
    }

    /// <summary>
    /// A node of the report definition. The constructor hands each attribute and child node of
    /// the definition to ParseAttribute.
    /// </summary>
    public class ReportElement
    {
        [Flags]
        public enum FlagEnum
        {
            None = 0,
            HasError = 1,
            InvertImage = 2
        }

        internal FlagEnum Flag;
        readonly ReportElement _parent;
        protected Style _style;

        protected ReportElement(XmlNode node, ReportElement parent)
        {
            // Set before parsing so that ParseAttribute overrides that call AddExpression or
            // Report can already walk up to the root.
            _parent = parent;
            if (node == null)
                return;
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attr in node.Attributes)
                    ParseAttribute(attr);
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                // Text, whitespace and comment children are skipped; only elements are treated as
                // properties.
                if (child.NodeType == XmlNodeType.Element)
                    ParseAttribute(child);
            }
        }

        protected virtual void ParseAttribute(XmlNode attr)
        {
            if (attr.Name.ToLower() == "style")
                _style = new Style(attr, this);
        }

        public ReportElement Parent
        {
            get { return _parent; }
        }

        public Report Report
        {
            get
            {
                ReportElement element = this;
                while (element._parent != null)
                    element = element._parent;
                // Null when the topmost ancestor is not a Report, e.g. an element built with a
                // null parent.
                return element as Report;
            }
        }

        public Style PrivateStyle
        {
            get { return _style; }
        }

        /// <summary>The name of the nearest report item (this one or a parent).</summary>
        public string FindName()
        {
            for (ReportElement element = this; element != null; element = element._parent)
            {
                ReportItem item = element as ReportItem;
                if (item != null)
                    return item.Name;
            }
            return null;
        }

        /// <summary>An expression-valued property: registered with the report to be compiled.</summary>
        protected Expression AddExpression(XmlNode node)
        {
            // An empty property yields null rather than an Expression, so callers must handle a
            // missing value.
            return node.InnerText.Length == 0 ? null : Report.AddFunction(node.InnerText, this);
        }

        protected static bool ParseBool(XmlNode node)
        {
            return string.Equals(node.InnerText.Trim(), "true", StringComparison.OrdinalIgnoreCase);
        }

        internal static bool IsTrue(object value)
        {
            if (value == null) return false;
            if (value is bool) return (bool)value;
            bool b;
            return bool.TryParse(value.ToString(), out b) ? b : Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }
    }

    /// <summary>RDL sizes ("2.5cm", "10pt", "1in", "20mm", "96px") in points (1/72 inch).</summary>
    public static class SizeConverter
    {
        public static int Convert(string size)
        {
            if (string.IsNullOrEmpty(size))
                return 0;
            size = size.Trim();
            int unit = size.Length;
            // Scans back over trailing letters to split number from unit: for "2.5cm" unit ends at
            // 3, giving 2.5 and "cm", so 2.5 × 72 / 2.54 ≈ 70.87, rounded to 71.
            while (unit > 0 && char.IsLetter(size[unit - 1]))
                unit--;
            // A size with no digits before its unit, such as "cm", makes double.Parse throw.
            double value = double.Parse(size.Substring(0, unit).Trim(), CultureInfo.InvariantCulture);
            // "pt", a bare number or an unknown unit leaves the value unchanged, i.e. taken as
            // points.
            switch (size.Substring(unit).ToLowerInvariant())
            {
                case "in": value *= 72; break;
                case "cm": value *= 72 / 2.54; break;
                case "mm": value *= 72 / 25.4; break;
                case "pc": value *= 12; break;
                case "px": value *= 0.75; break;
            }
            return (int)Math.Round(value);
        }
    }

    /// <summary>An RDL expression ("=..." or a constant), compiled by Report.Compile.</summary>
    public class Expression
    {
        public string Formula;
        public string FunctionName;
        public int SourceLine;
        public ExpressionExecDelegate Execute;
        public ReportElement Parent;

        public Expression(string formula, ReportElement parent)
        {
            Formula = formula;
            Parent = parent;
        }

        public bool IsConstant
        {
            // Only a leading '=' marks a computed expression: "=Fields!Amount.Value" is not
            // constant, while "Total" and "" are.
            get { return Formula.Length == 0 || Formula[0] != '='; }
        }
    }
}
