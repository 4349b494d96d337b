/*
 * Follows the same pattern as the no-data message but uses a ChartTitle element. The overrides
 * only add the element and the name check, leaving the content to ChartTitleBase.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartTitle : ChartTitleBase
    {
        internal static string XmlName = "ChartTitle";

        public ChartTitle()
        {
        }

        /// <summary>
        /// The constructor calls the overriding LoadFromXML, so a node with another name leaves the
        /// title at its defaults.
        /// </summary>
        public ChartTitle(XmlNode node)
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
