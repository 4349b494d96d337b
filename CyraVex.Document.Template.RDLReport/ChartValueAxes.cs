/*
 * Keeps an ordered list of value axes as ChartAxis objects and reads and writes it under a
 * ChartValueAxes element. Each axis handles its own content through ChartAxis.Write and its XML
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartValueAxes : List<ChartAxis>
    {
        internal static string XmlName = "ChartValueAxes";

        public ChartValueAxes()
        {
        }

        public ChartValueAxes(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // The wrapper element is written even when the list is empty.
            writer.WriteStartElement(XmlName);

            foreach (ChartAxis axis in this)
                axis.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // A child is kept only when its name equals ChartAxis.XmlName. Loading appends to any
            // existing entries, in document order.
            foreach (XmlNode nodeItem in node.ChildNodes)
                if (nodeItem.Name == ChartAxis.XmlName)
                {
                    ChartAxis axis = new ChartAxis(nodeItem);
                    Add(axis);
                }
        }
    }
}
