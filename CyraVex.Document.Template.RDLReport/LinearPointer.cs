/*
 * Linear gauge pointer that adds a Type and an optional Thermometer to the shared pointer
 * settings. Write opens a LinearPointer element and writes the shared part first, so the Name
 * attribute precedes all child elements. It then writes Type and Thermometer. LoadFromXML reads
 * the shared children through LoadProperties and then scans the same children again for its own
 * two.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class LinearPointer : GaugePointer
    {
        private LinearPointerType type;
        private Thermometer thermometer;

        #region Property
        public LinearPointerType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        public Thermometer Thermometer
        {
            get { return this.thermometer; }
            set { this.thermometer = value; }
        }
        #endregion

        #region Write/Load XML

        public static string XmlName = "LinearPointer";

        public LinearPointer() { }
        public LinearPointer(XmlNode node)
        {
            LoadFromXML(node);
        }

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            this.WriteProperties(writer, version);
            writer.WriteElementString("Type", this.type.ToString());
            if (this.thermometer != null) this.thermometer.Write(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            this.LoadProperties(node);
            // A second pass over the same children. LoadProperties matches neither "Type" nor
            // "Thermometer", so each child is used by exactly one pass.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Type")
                {
                    this.type = (LinearPointerType)Enum.Parse(typeof(LinearPointerType), n.InnerText);
                }
                else if (n.Name == "Thermometer")
                {
                    this.thermometer = new Thermometer(n);
                }
            }
        }
        #endregion
    }
}
