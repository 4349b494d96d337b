/*
 * Models the top image of a gauge or gauge panel as a TopImage element: the BaseGaugeImage fields
 * plus an optional hue color. Write and LoadFromXML call the base helpers directly inside the
 * element, then handle HueColor themselves.
 */
using System.Xml;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public class TopImage : BaseGaugeImage
    {
        public static string XmlName = "TopImage";
        #region <HueColor>
        private ReportColor hueColor;
        /// <summary>
        /// Gets or sets the Hue color
        /// </summary>
        public ReportColor HueColor
        {
            get { return hueColor; }
            set { hueColor = value; }
        }
        #endregion

        public TopImage()
        {
        }

        public TopImage(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            base.WriteProperties(writer, version);
            // HueColor follows the base children and is written only when set, as the color's
            // report name.
            if(hueColor != null)
            {
                writer.WriteElementString("HueColor", hueColor.GetReportColorName());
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
                if (nodeChild.Name == "HueColor")
                {
                    // Color.White is passed here, as in the other HueColor loaders.
                    hueColor = new ReportColor(nodeChild.InnerText,Color.White);
                }
            }
        }
    }
}
