/*
 * Radial gauge pointer that extends the shared pointer with a Type, an optional PointerCap and a
 * NeedleStyle. Write opens a RadialPointer element and writes the shared part first, so the Name
 * attribute comes before any child. It then writes Type, the cap when set, and NeedleStyle.
 * LoadFromXML, which the node constructor calls, reads the shared children and then scans the same
 * children again for its own three.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class RadialPointer : GaugePointer
    {
        private RadialPointerType type;
        private PointerCap pointerCap;
        private NeedleStyle needleStyle;

        #region Property
        public RadialPointerType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        public PointerCap PointerCap
        {
            get { return this.pointerCap; }
            set { this.pointerCap = value; }
        }
        public NeedleStyle NeedleStyle
        {
            get { return this.needleStyle; }
            set { this.needleStyle = value; }
        }
        #endregion

        #region Write/Load XML

        public static string XmlName = "RadialPointer";

        public RadialPointer() { }
        public RadialPointer(XmlNode node)
        {
            LoadFromXML(node);
        }

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            this.WriteProperties(writer, version);
            writer.WriteElementString("Type", this.type.ToString());
            if (this.pointerCap != null) this.pointerCap.Write(writer, version);
            // NeedleStyle is an enum and is always written, even when the cap is absent.
            writer.WriteElementString("NeedleStyle", this.needleStyle.ToString());
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            this.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Type")
                {
                    // Enum.Parse throws ArgumentException on an unknown Type name.
                    this.type = (RadialPointerType)Enum.Parse(typeof(RadialPointerType), n.InnerText);
                }
                else if (n.Name == PointerCap.XmlName)
                {
                    this.pointerCap = new PointerCap(n);
                }
                else if (n.Name == "NeedleStyle")
                {
                    this.needleStyle = (NeedleStyle)Enum.Parse(typeof(NeedleStyle), n.InnerText);
                }
            }
        }
        #endregion
    }
}
