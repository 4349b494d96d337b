/*
 * Wraps the shared title content of ChartTitleBase in a ChartNoDataMessage element. Write opens
 * the element and lets the base write its contents. LoadFromXML checks the element name before
 * handing the same node to the base.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartNoDataMessage : ChartTitleBase
    {
        internal static string XmlName = "ChartNoDataMessage";

        public ChartNoDataMessage()
        {
        }

        public ChartNoDataMessage(XmlNode node)
        {
            LoadFromXML(node);
        }

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            base.Write(writer, version);

            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;

            base.LoadFromXML(node);
        }
    }
}
