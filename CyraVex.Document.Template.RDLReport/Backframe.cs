using CyraVex.Designer.Controls.Unit;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Object form of the BackFrame element, shared by the gauge panel and by each gauge. Write and
    /// LoadFromXML use the same element names, so a loaded frame can be written back.
    /// </summary>
    public class BackFrame
    {
        public static string BackFrameXmlName = "BackFrame";
        private Style style;
        /// <summary>
        /// Specifies the style properties of the BackFrame.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }
        #region <FrameStyle>
        private FrameStyle frameStyle;
        /// <summary>
        /// Gets or sets whether the BackFrame is rendered inside the gauge or as a border around the gauge.
        /// </summary>
        public FrameStyle FrameStyle
        {
            get { return frameStyle; }
            set { frameStyle = value; }
        }
        #endregion

        #region <FrameShape>
        private FrameShape frameShape;
        /// <summary>
        /// Gets or sets the shape of the BackFrame.
        /// </summary>
        public FrameShape FrameShape
        {
            get { return frameShape; }
            set { frameShape = value; }
        }
        #endregion

        #region <FrameWidth>
        private string frameWidth;
        /// <summary>
        /// Gets or sets the with of the frame.
        /// </summary>
        public string FrameWidth
        {
            get { return frameWidth; }
            set { frameWidth = value; }
        }
        #endregion

        #region <GlassEffect>
        private GlassEffect glassEffect;
        /// <summary>
        /// Gets or sets whether a glass effect is applied to the backframe
        /// </summary>
        public GlassEffect GlassEffect
        {
            get { return glassEffect; }
            set { glassEffect = value; }
        }
        #endregion

        #region <FrameBackground>
        private FrameBackground frameBackground;
        /// <summary>
        /// Gets or sets a description of the interior region of the backframe.
        /// </summary>
        public FrameBackground FrameBackground
        {
            get { return frameBackground; }
            set { frameBackground = value; }
        }
        #endregion

        #region <FrameImage>
        private FrameImage frameImage;
        /// <summary>
        /// Gets or sets image that is applied to the backframe.
        /// </summary>
        public FrameImage FrameImage
        {
            get { return frameImage; }
            set { frameImage = value; }
        }
        #endregion

        public BackFrame()
        {
        }

        /// <summary>
        /// Create a new instance of BackFrame using the existing XML node.
        /// </summary>
        /// <param name="node">XML node that contains the definition of the BackFrame.</param>
        public BackFrame(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Writes the BackFrame element. FrameStyle, FrameShape and GlassEffect are always written,
        /// using the enum default when nothing was set. Style, FrameWidth, FrameBackground and
        /// FrameImage are left out when null or empty.
        /// </summary>
        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(BackFrameXmlName);

            if(style != null)
            {
                style.Write(writer,version);
            }

            writer.WriteElementString("FrameStyle", frameStyle.ToString());

            writer.WriteElementString("FrameShape", frameShape.ToString());

            if(!string.IsNullOrEmpty(frameWidth))
            {
                writer.WriteElementString("FrameWidth", frameWidth);
            }

            writer.WriteElementString("GlassEffect", glassEffect.ToString());

            if(frameBackground != null)
            {
                frameBackground.Write(writer,version);
            }

            if(frameImage != null)
            {
                frameImage.Write(writer,version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns without changes when the node is null or is not named BackFrame. Unknown
        /// children are skipped, and a repeated child overwrites the earlier value.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != BackFrameXmlName)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "Style")
                {
                    style = new Style(nodeChild);
                }
                else if(nodeChild.Name == "FrameStyle")
                {
                    // Enum.Parse is case-sensitive and throws on text that is not an enum member
                    // name, so an unexpected value stops the load.
                    frameStyle = (FrameStyle) System.Enum.Parse(typeof(FrameStyle),nodeChild.InnerText);
                }
                else if(nodeChild.Name == "FrameShape")
                {
                    frameShape = (FrameShape) System.Enum.Parse(typeof(FrameShape), nodeChild.InnerText);
                }
                else if(nodeChild.Name == "FrameWidth")
                {
                    // Kept as raw text and written back unchanged; it is never parsed.
                    frameWidth = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "GlassEffect")
                {
                    glassEffect = (GlassEffect) System.Enum.Parse(typeof(GlassEffect), nodeChild.InnerText);
                }
                else if(nodeChild.Name == FrameBackground.XmlName)
                {
                    frameBackground = new FrameBackground(nodeChild);
                }
                else if(nodeChild.Name == FrameImage.FrameImageXmlName)
                {
                    frameImage = new FrameImage(nodeChild);
                }
            }
        }
    }
}
