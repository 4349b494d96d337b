/*
 * Holds a legend title's caption, separator and style, and round-trips them through a
 * ChartLegendTitle element. ChartLegend creates one when it meets that element and calls its Write
 * in turn.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartLegendTitle
    {
        internal static string XmlName = "ChartLegendTitle";

        string caption;
        LineSeparator titleSeparator;
        Style style;

        public string Caption { get { return caption; } set { caption = value; } }
        public LineSeparator TitleSeparator { get { return titleSeparator; } set { titleSeparator = value; } }
        public Style Style { get { return style; } set { style = value; } }

        public ChartLegendTitle()
        {
        }

        public ChartLegendTitle(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Caption and TitleSeparator are always written. A null caption gives an empty Caption
            // element, which reads back as an empty string rather than null.
            writer.WriteElementString("Caption", caption);
            writer.WriteElementString("TitleSeparator", titleSeparator.ToString());

            if (style != null)
                style.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // Children are matched by name, so their order does not matter. An unknown
            // TitleSeparator name makes Enum.Parse throw.
            if (node == null || node.Name != XmlName) return;

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                if (nodeItem.Name == "Caption")
                    caption = nodeItem.InnerText;
                else if (nodeItem.Name == "TitleSeparator")
                    titleSeparator = (LineSeparator)Enum.Parse(typeof(LineSeparator), nodeItem.InnerText);
                else if (nodeItem.Name == "Style")
                    style = new Style(nodeItem);
            }
        }
    }
}
