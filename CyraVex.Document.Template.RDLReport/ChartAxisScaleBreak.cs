/*
 * Holds the scale break settings of a chart axis and moves them between an XML node and an
 * XmlWriter. LoadFromXML walks the child elements and sets only the fields it finds, so anything
 * missing keeps its field default. ChartAxis builds one through the node constructor and calls
 * Write near the end of its own element. Write emits Enabled every time, leaves out the enums when
 * they are None or Auto, drops empty strings, and hands the nested Style to its own Write.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Scale break settings of an axis, read from and written to a ChartAxisScaleBreak element.
    /// </summary>
    public class ChartAxisScaleBreak
    {
        /// <summary>
        /// ChartAxis compares child element names against this value to find the scale break, and
        /// LoadFromXML checks it too, so changing it makes existing elements load as defaults.
        /// </summary>
        internal static string XmlName = "ChartAxisScaleBreak";

        bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        BreakLineType breakLineType;
        public BreakLineType BreakLineType
        {
            get { return breakLineType; }
            set { breakLineType = value; }
        }

        string collapsibleSpaceThreshold;
        public string CollapsibleSpaceThreshold
        {
            get { return collapsibleSpaceThreshold; }
            set { collapsibleSpaceThreshold = value; }
        }

        string maxNumberOfBreaks;
        public string MaxNumberOfBreaks
        {
            get { return maxNumberOfBreaks; }
            set { maxNumberOfBreaks = value; }
        }

        string spacing;
        public string Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        /// <summary>
        /// Unlike the bool IncludeZero on ChartAxis, this is an enum, and it is written only when
        /// it is not Auto.
        /// </summary>
        IncludeZero includeZero;
        public IncludeZero IncludeZero
        {
            get { return includeZero; }
            set { includeZero = value; }
        }

        Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        public ChartAxisScaleBreak()
        {
        }

        /// <summary>
        /// A null node or one with a different name leaves every field at its default.
        /// </summary>
        public ChartAxisScaleBreak(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Children are written in a fixed order: Enabled, BreakLineType, the three text values,
        /// IncludeZero, then Style. New values should keep their place in this sequence.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Enabled is always written, even when false.
            writer.WriteElementString("Enabled", enabled.ToString().ToLower());//default value is "false"
            // The full name is needed because the property BreakLineType hides the enum type
            // inside this class.
            if (breakLineType != CyraVex.Document.Template.RDLReport.BreakLineType.None)
            {
                writer.WriteElementString("BreakLineType", breakLineType.ToString());
            }
            // The threshold, break count and spacing are kept as raw text and are written only
            // when not empty.
            if (!string.IsNullOrEmpty(collapsibleSpaceThreshold))
            {
                writer.WriteElementString("CollapsibleSpaceThreshold", collapsibleSpaceThreshold);
            }
            if (!string.IsNullOrEmpty(maxNumberOfBreaks))
            {
                writer.WriteElementString("MaxNumberOfBreaks", maxNumberOfBreaks);
            }
            if (!string.IsNullOrEmpty(spacing))
            {
                writer.WriteElementString("Spacing", spacing);
            }
            if (includeZero != IncludeZero.Auto)
            {
                writer.WriteElementString("IncludeZero", includeZero.ToString());
            }
            if (style != null)
            {
                style.Write(writer, version);
            }
           
            writer.WriteEndElement();
        }

        /// <summary>
        /// Ignores a null node or one with another name; unknown child elements are dropped.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            // The method returns silently here and leaves existing field values untouched.
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
                // A repeated child element overwrites the earlier one, so the last occurrence
                // wins.
                if (n.Name == "Enabled")
                {
                    // Convert.ToBoolean accepts true or false in any letter case and throws
                    // FormatException on other text, including empty.
                    enabled = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "BreakLineType")
                {
                    // Enum.Parse is case-sensitive and throws ArgumentException on unknown text.
                    breakLineType = (BreakLineType)Enum.Parse(typeof(BreakLineType), n.InnerText);
                }
                else if (n.Name == "CollapsibleSpaceThreshold")
                {
                    // The text is stored unchecked. An empty element loads as an empty string and
                    // is then left out by Write.
                    collapsibleSpaceThreshold = n.InnerText;
                }
                else if (n.Name == "MaxNumberOfBreaks")
                {
                    maxNumberOfBreaks = n.InnerText;
                }
                else if (n.Name == "Spacing")
                {
                    spacing = n.InnerText;
                }
                else if (n.Name == "IncludeZero")
                {
                    includeZero = (IncludeZero)Enum.Parse(typeof(IncludeZero), n.InnerText);
                }
                else if (n.Name == "Style")
                {
                    style = new Style(n);
                }
            }
        }
    }
}
