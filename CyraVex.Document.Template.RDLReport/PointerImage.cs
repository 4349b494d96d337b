/*
 * Image settings for a gauge pointer, extending the base gauge image with a hue color, a
 * transparency and X and Y offsets. Write opens a PointerImage element, lets the base class write
 * its part, then adds its own four children when they are set. LoadFromXML reads the base part and
 * then rescans the children for its own. Offsets are written and parsed with the invariant
 * culture, so their text does not change with the machine's regional settings.
 */
using System;
using System.Xml;
using System.Globalization;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class PointerImage : BaseGaugeImage
    {
        private ReportColor hueColor;
        /// <summary>
        /// Backs Transparency and is kept as raw text.
        /// </summary>
        private string trancparency;
        private Unit offsetX;
        private Unit offsetY;

        #region Property
        public ReportColor HueColor
        {
            get { return this.hueColor; }
            set { this.hueColor = value; }
        }
        public string Transparency
        {
            get
            {
                return this.trancparency;
            }
            set
            {
                this.trancparency = value;
            }
        }
        public Unit OffsetX
        {
            get { return this.offsetX; }
            set { this.offsetX = value; }
        }
        public Unit OffsetY
        {
            get { return this.offsetY; }
            set { this.offsetY = value; }
        }
        #endregion

        #region Write/Load XML

        public static string XmlName = "PointerImage";

        public PointerImage() { }
        public PointerImage(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            this.WriteProperties(writer, version);
            // The color is written as the name GetReportColorName returns, and LoadFromXML
            // rebuilds a ReportColor from that text.
            if (this.hueColor != null) writer.WriteElementString("HueColor", this.hueColor.GetReportColorName());
            if (!string.IsNullOrEmpty(this.trancparency))
            {
                writer.WriteElementString("Transparency", this.trancparency);
            }
            // A null offset is left out of the output. On load, a missing element leaves the field
            // null.
            if (this.offsetX != null) writer.WriteElementString("OffsetX", this.offsetX.ToStringType(CultureInfo.InvariantCulture));
            if (this.offsetY != null) writer.WriteElementString("OffsetY", this.offsetY.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            this.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "HueColor")
                {
                    this.hueColor = new ReportColor(n.InnerText, System.Drawing.Color.White);
                }
                else if (n.Name == "Transparency")
                {
                    this.trancparency = n.InnerText;
                }
                else if (n.Name == "OffsetX")
                {
                    // Parsing with the invariant culture mirrors the invariant-culture text that
                    // Write produces.
                    this.offsetX = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
                }
                else if (n.Name == "OffsetY")
                {
                    this.offsetY = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
                }
            }
        }
        #endregion
    }
}
