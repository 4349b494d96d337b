/*
 * Describes the marker symbol drawn at a chart data point: its type, its size as a Unit and an
 * optional style, written as a Marker element. Type and Size are always written, and Style only
 * when it is set.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Marker
    {
        internal const string XmlName = "Marker";

        /// <summary>
        /// Read-write.
        /// </summary>
        public MarkerTypeEnum Type
        {
            get { return type; }
            set { type = value; }
        } MarkerTypeEnum type;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Unit Size
        {
            get { return size; }
            set { size = value; }
        } Unit size;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        } Style style;

        public Marker()
        {
        }

        public Marker(XmlNode node): this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Marker.XmlName);
            writer.WriteElementString("Type", this.Type.ToString());
            // Size is formatted here, and parsed on load, with the invariant culture, so the text
            // does not depend on the machine's regional settings.
            writer.WriteElementString("Size", this.Size.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            if (this.Style != null) this.Style.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Marker.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                // Elements with no text are skipped, so a Marker element without Size keeps
                // whatever Size already held. Type text that is not a MarkerTypeEnum name makes
                // Enum.Parse throw.
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                if (n.Name == "Type") this.Type = (MarkerTypeEnum)Enum.Parse(typeof(MarkerTypeEnum), n.InnerText);
                else if (n.Name == "Style") this.Style = new Style(n);
                else if (n.Name == "Size") this.Size = Unit.Parse(n.InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
