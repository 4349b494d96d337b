/*
 * Holds the series grouping tree of a chart and carries it to and from a ChartSeriesHierarchy
 * element. The element itself is always written, and all of its content comes from the nested
 * ChartMembers list, which recurses through ChartMember nodes.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Wrapper for the series grouping tree. When the member list is null or empty, it writes an
    /// empty ChartSeriesHierarchy element.
    /// </summary>
    public class ChartSeriesHierarchy
    {
        internal static string XmlName = "ChartSeriesHierarchy";

        ChartMembers chartMembers;

        public ChartMembers ChartMembers { get { return chartMembers; } set { chartMembers = value; } }

        public ChartSeriesHierarchy()
        {
        }

        public ChartSeriesHierarchy(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if (chartMembers != null)
                chartMembers.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                // If several ChartMembers children appear, each one builds a new list that
                // replaces the earlier one, so their members are not merged.
                if (nodeItem.Name == ChartMembers.XmlName)
                    chartMembers = new ChartMembers(nodeItem);
            }
        }
    }
}
