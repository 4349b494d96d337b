/*
 * A list of GaugeLabel items that writes itself as a GaugeLabels element, with one child per label
 * in list order, and rebuilds itself from such an element.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugeLabels : List<GaugeLabel>
    {
        public static string XmlName = "GaugeLabels";

        public GaugeLabels()
        {
        }

        public GaugeLabels(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach(GaugeLabel gaugeLabel in this)
            {
                gaugeLabel.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Matching children are appended without clearing the list first, and children with other
        /// names are skipped. An element with no GaugeLabel children adds nothing.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != XmlName)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
               if(nodeChild.Name == GaugeLabel.GaugeLabelXmlName)
                {
                    GaugeLabel gaugeLabel = new GaugeLabel(nodeChild);
                    Add(gaugeLabel);
                }
            }
        }
    }
}
