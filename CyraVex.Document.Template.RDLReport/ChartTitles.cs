/*
 * Keeps an ordered list of chart titles and reads and writes it as a ChartTitles element, with one
 * ChartTitle child per entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartTitles : List<ChartTitle>
    {
        internal static string XmlName = "ChartTitles";

        public ChartTitles()
        {
        }

        public ChartTitles(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // The wrapper element is written even when the list is empty.
            writer.WriteStartElement(XmlName);

            foreach (ChartTitle title in this)
                title.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Loading appends, so calling it on a filled list adds to that list. Only children
            // named ChartTitle are taken, in document order.
            foreach (XmlNode nodeItem in node.ChildNodes)
                if (nodeItem.Name == ChartTitle.XmlName)
                {
                    ChartTitle title = new ChartTitle(nodeItem);
                    Add(title);
                }
        }
    }
}
