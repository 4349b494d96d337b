/*
 * Gauge input value written and read under a MaximumValue element. All child-element handling
 * comes from the base class. LoadFromXML ignores a node that is null or has another name, which
 * leaves the defaults in place.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class MaximumValue : GaugeInputValue
    {
        #region Write/Load XML
        public static string XmlName = "MaximumValue";
        public MaximumValue() { }
        public MaximumValue(XmlNode node)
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
