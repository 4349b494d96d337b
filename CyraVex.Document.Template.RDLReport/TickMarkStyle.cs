/*
 * Describes how tick marks are drawn on a gauge scale and moves these settings to and from XML.
 * The class is built for subclassing. The protected virtual WriteProperties and LoadProperties
 * handle only the child elements. The public Write and LoadFromXML wrap them in a TickMarkStyle
 * element, opening it when writing and checking its name when loading. A subclass can override
 * Write and LoadFromXML to use its own element name while reusing the shared property code.
 * Strings pass through as raw text. Enums and booleans are always written, and on load they are
 * parsed strictly.
 */
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// ´«±Ý ½ºÅ¸ÀÏ Å¬·¡½º. (»ó¼Ó¿ë)
    /// </summary>
    public class TickMarkStyle
    {
        //´«±Ý Xml ³ëµå ÀÌ¸§.
        public static string TickMarkStyleXmlName = "TickMarkStyle";

        /// <summary>
        /// Null until set or loaded, and omitted by WriteProperties while null.
        /// </summary>
        private Style style;
        /// <summary>
        /// Raw text, written only when non-empty.
        /// </summary>
        private string distanceFromScale;
        /// <summary>
        /// Always written. On load, Enum.Parse throws for an unknown name.
        /// </summary>
        private Placement placement;
        /// <summary>
        /// Always written in lowercase, as "true" or "false". On load, Convert.ToBoolean throws
        /// FormatException for other text.
        /// </summary>
        private bool enableGradient;
        /// <summary>
        /// Raw text, written only when non-empty.
        /// </summary>
        private string gradientDensity;
        /// <summary>
        /// Written through its own Write when non-null. On load, the child is matched by
        /// TickMarkImage.XmlName rather than a literal name.
        /// </summary>
        private TickMarkImage tickMarkImage;
        /// <summary>
        /// Raw text, written only when non-empty, like Width.
        /// </summary>
        private string length;
        private string width;
        /// <summary>
        /// Always written. On load, an unknown name makes Enum.Parse throw.
        /// </summary>
        private TickMarkShape shape;
        /// <summary>
        /// Always written in lowercase, like EnableGradient, and parsed the same way on load.
        /// </summary>
        private bool hidden;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public Style Style { get { return this.style; } set { this.style = value; } }
        public string DistanceFromScale { get { return this.distanceFromScale; } set { this.distanceFromScale = value; } }
        public Placement Placement { get { return this.placement; } set { this.placement = value; } }
        public bool EnableGradient { get { return this.enableGradient; } set { this.enableGradient = value; } }
        public string GradientDensity { get { return this.gradientDensity; } set { this.gradientDensity = value; } }
        public TickMarkImage TickMarkImage { get { return this.tickMarkImage; } set { this.tickMarkImage = value; } }
        public string Length { get { return this.length; } set { this.length = value; } }
        public string Width { get { return this.width; } set { this.width = value; } }
        public TickMarkShape Shape { get { return this.shape; } set { this.shape = value; } }
        public bool Hidden { get { return this.hidden; } set { this.hidden = value; } }


        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public TickMarkStyle()
            : base()
        {
        }

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public TickMarkStyle(XmlNode node)
            : this()
        {
            // LoadFromXML is virtual, so a subclass override runs here, before the subclass
            // constructor body has run.
            LoadFromXML(node);
        }


        /// <summary>
        /// ³»¿ëÀ» Ãâ·Â ÇÕ´Ï´Ù.
        /// (»ó¼Ó °ü°è Å¬·¡½º¿¡¼­ »ç¿ë) - »ó¼Ó¿ë
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="version"></param>
        protected virtual void WriteProperties(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //Style
            if (this.style != null)
                this.style.Write(writer, version);

            //DistanceFromScale
            if (string.IsNullOrEmpty(this.distanceFromScale) == false)
                writer.WriteElementString("DistanceFromScale", this.distanceFromScale);

            //Placement
            writer.WriteElementString("Placement", this.placement.ToString());

            //EnableGradient
            writer.WriteElementString("EnableGradient", this.enableGradient.ToString().ToLower());

            //GradientDensity
            if (string.IsNullOrEmpty(this.gradientDensity) == false)
                writer.WriteElementString("GradientDensity", this.gradientDensity);

            //TickMarkImage
            if (this.tickMarkImage != null)
                this.tickMarkImage.Write(writer, version);

            //Length
            if (string.IsNullOrEmpty(this.length) == false)
                writer.WriteElementString("Length", this.length);

            //Width
            if (string.IsNullOrEmpty(this.width) == false)
                writer.WriteElementString("Width", this.width);

            //Shape
            writer.WriteElementString("Shape", this.shape.ToString());

            //Hidden
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
        }

        /// <summary>
        /// XmlNode¿¡ ÀÖ´Â µ¥ÀÌÅ¸¸¦ ÀÌ °´ÃëÀ¸·Î ·ÎµåÇÕ´Ï´Ù.
        /// (»ó¼Ó °ü°è Å¬·¡½º¿¡¼­ »ç¿ë) - »ó¼Ó¿ë
        /// </summary>
        protected virtual void LoadProperties(XmlNode node)
        {
            //Serilaize
            foreach (XmlNode subNode in node.ChildNodes)
            {
                //Style
                if (subNode.Name == "Style")
                    this.style = new Style(subNode);

                //DistanceFromScale
                else if (subNode.Name == "DistanceFromScale")
                    this.distanceFromScale = subNode.InnerText;

                //Placement
                else if (subNode.Name == "Placement")
                    this.placement = (Placement)System.Enum.Parse(typeof(Placement), subNode.InnerText);

                //EnableGradient
                else if (subNode.Name == "EnableGradient")
                    this.enableGradient = System.Convert.ToBoolean(subNode.InnerText);

                //GradientDensity
                else if (subNode.Name == "GradientDensity")
                    this.gradientDensity = subNode.InnerText;

                //TickMarkImage
                else if (subNode.Name == TickMarkImage.XmlName)
                    this.tickMarkImage = new TickMarkImage(subNode);

                //Length
                else if (subNode.Name == "Length")
                    this.length = subNode.InnerText;

                //Width
                else if (subNode.Name == "Width")
                    this.width = subNode.InnerText;

                //Shape
                else if (subNode.Name == "Shape")
                    this.shape = (TickMarkShape)System.Enum.Parse(typeof(TickMarkShape), subNode.InnerText);

                //Hidden
                else if (subNode.Name == "Hidden")
                    this.hidden = System.Convert.ToBoolean(subNode.InnerText);
            }
        }


        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public virtual void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //Start ¿ä¼Ò
            writer.WriteStartElement(TickMarkStyleXmlName);

            //³»¿ë Ãâ·Â
            WriteProperties(writer, version);

            //End ¿ä¼Ò
            writer.WriteEndElement();
        }

        /// <summary>
        /// XmlNode¿¡ ÀÖ´Â µ¥ÀÌÅ¸¸¦ ÀÌ °´ÃëÀ¸·Î ·ÎµåÇÕ´Ï´Ù.
        /// </summary>
        public virtual void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != TickMarkStyleXmlName)
                return;

            // LoadProperties itself does not check the element name. This check in LoadFromXML is
            // what guards it, so an override that calls LoadProperties directly must check the
            // name first.
            LoadProperties(node);
        }
        #endregion
    }
}
