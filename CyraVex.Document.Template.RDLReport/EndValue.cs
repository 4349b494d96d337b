/*
 * Gauge input value stored under an EndValue element. It reuses the base class's reading and
 * writing of child elements and changes only the wrapping element name that Write emits and
 * LoadFromXML requires.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class EndValue : GaugeInputValue
    {
        #region Write/Load XML
        public static string XmlName = "EndValue";
        public EndValue() { }
        public EndValue(XmlNode node)
        {
            LoadFromXML(node);
        }

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            LoadProperties(node);
        }
        #endregion
    }

}
