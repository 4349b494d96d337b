/*
 * Models a frame image as a FrameImage element: the BaseGaugeImage fields plus hue color,
 * transparency and a clip flag. Unlike CapImage and TopImage, it overrides the protected
 * WriteProperties and LoadProperties. Write and LoadFromXML therefore only wrap the element, and
 * the overrides call the base first.
 */
using System.Xml;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public class FrameImage : BaseGaugeImage
    {
        public static string FrameImageXmlName = "FrameImage";
        #region <HueColor>
        private ReportColor hueColor;
        /// <summary>
        /// Gets or sets the hue color.
        /// </summary>
        public ReportColor HueColor
        {
            get { return hueColor; }
            set { hueColor = value; }
        }
        #endregion

        #region <Transparency>
        private string transparency;
        /// <summary>
        /// Gets or sets the image transparency.
        /// </summary>
        public string Transparency
        {
            get { return transparency; }
            set { transparency = value; }
        }
        #endregion

        #region <ClipImage>
        private bool clipImage;
        /// <summary>
        /// Gets or sets the image is clipped or scaled to the gauge.
        /// </summary>
        public bool ClipImage
        {
            get { return clipImage; }
            set { clipImage = value; }
        }
        #endregion

        public FrameImage()
        {
        }

        public FrameImage(XmlNode node)
        {
            LoadFromXML(node);
        }

        #region <Write & Load>
        /// <summary>
        /// Transparency is written only when non-empty, but ClipImage is written always, so a
        /// default instance still emits ClipImage false.
        /// </summary>
        protected override void WriteProperties(System.Xml.XmlWriter writer,RDLVersion.Version version)
        {
            base.WriteProperties(writer, version);

            if(hueColor != null)
            {
                writer.WriteElementString("HueColor", hueColor.GetReportColorName());
            }

            if(!string.IsNullOrEmpty(transparency))
            {
                writer.WriteElementString("Transparency",transparency);
            }

            // bool.ToString gives True or False, and lowercasing gives the XML Schema boolean
            // form, for example true.
            writer.WriteElementString("ClipImage",clipImage.ToString().ToLower());
        }

        protected override void LoadProperties(XmlNode node)
        {
            // The base call reads the shared image fields. The loop below then walks the same
            // children again and skips those, since it matches only its three names.
            base.LoadProperties(node);

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "HueColor")
                {
                    hueColor = new ReportColor(nodeChild.InnerText, Color.White);
                }
                else if(nodeChild.Name == "Transparency")
                {
                    transparency = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "ClipImage")
                {
                    // Convert.ToBoolean accepts true or false in any letter case and throws
                    // FormatException on other text, including 1.
                    clipImage = System.Convert.ToBoolean(nodeChild.InnerText);
                }
            }
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(FrameImageXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or another element name returns without changes, leaving every field at
            // its previous value.
            if(node == null || node.Name != FrameImageXmlName)
                return;

            LoadProperties(node);
        }
        #endregion
    }
}
