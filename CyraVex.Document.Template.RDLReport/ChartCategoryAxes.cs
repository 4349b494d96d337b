/*
 * A list of ChartAxis objects that reads and writes them inside a ChartCategoryAxes wrapper
 * element, one ChartAxis child per item, in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartCategoryAxes : List<ChartAxis>
    {
        internal static string XmlName = "ChartCategoryAxes";

        public ChartCategoryAxes()
        {
        }

        public ChartCategoryAxes(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// The wrapper is written even for an empty list, giving an element with no children.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            foreach(ChartAxis a in this)
            {
                a.Write(writer,version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Appends to whatever the list already holds: loading a node with two axes into a list of
        /// one leaves three.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == ChartAxis.XmlName)
                {
                    ChartAxis chartAxis = new ChartAxis(n);
                    Add(chartAxis);
                }
            }
        }
    }
}
