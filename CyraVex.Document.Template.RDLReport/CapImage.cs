/*
 * Models a cap image, serialized as one CapImage element: the shared image fields of
 * BaseGaugeImage plus a hue color and two offsets. Write opens the element, lets the base class
 * add its children, then appends the extras. LoadFromXML checks the element name and lets the base
 * class read its fields from the children. It then scans the same children again for HueColor,
 * OffsetX and OffsetY.
 */
using CyraVex.Designer.Controls.Unit;
using System.Globalization;
using System.Xml;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public class CapImage : BaseGaugeImage
    {
        public static string XmlName = "CapImage";
        
        #region <HueColor>
        private ReportColor hueColor;
        /// <summary>
        /// Gets Hue color
        /// </summary>
        public ReportColor HueColor
        {
            get { return hueColor; }
            set { hueColor = value; }
        }
        #endregion

        #region <OffsetX>
        private Unit offsetX;
        /// <summary>
        /// Gets or sets the horizontal caption offset.
        /// </summary>
        public Unit OffsetX
        {
            get { return offsetX; }
            set { offsetX = value; }
        }
        #endregion

        #region <OffsetY>
        private Unit offsetY;
        /// <summary>
        /// Gets or sets the vertical caption offset.
        /// </summary>
        public Unit OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }
        #endregion

        public CapImage()
        {
        }

        /// <summary>
        /// Loads through LoadFromXML, so a node with another name yields an instance with every
        /// field left at its default.
        /// </summary>
        public CapImage(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Base children come first, so the output order is Source, Value, MIMEType,
            // TransparentColor, then HueColor and the offsets.
            base.WriteProperties(writer, version);

            if(hueColor != null)
            {
                writer.WriteElementString("HueColor", hueColor.GetReportColorName());
            }

            if(offsetX != null)
            {
                // Offsets are formatted with the invariant culture so the decimal separator does
                // not depend on the machine. LoadFromXML parses with the same culture to read them
                // back.
                writer.WriteElementString("OffsetX", offsetX.ToStringType(CultureInfo.InvariantCulture));
            }

            if(offsetY != null)
            {
                writer.WriteElementString("OffsetY", offsetY.ToStringType(CultureInfo.InvariantCulture));
            }

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != XmlName)
                return;

            base.LoadProperties(node);

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "HueColor")
                {
                    hueColor = new ReportColor(nodeChild.InnerText,Color.White);
                }
                else if(nodeChild.Name == "OffsetX")
                {
                    offsetX = Unit.Parse(nodeChild.InnerText, CultureInfo.InvariantCulture);
                }
                else if(nodeChild.Name == "OffsetY")
                {
                    offsetY = Unit.Parse(nodeChild.InnerText, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
