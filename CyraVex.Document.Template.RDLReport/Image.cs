/*
 * Models an image report item. Write opens an Image element, lets ReportItem write the shared item
 * fields, then adds Source, Value, MIMEType and Sizing. LoadFromXML first lets the base class read
 * the shared fields from the same node, then reads these four children. Source and Sizing default
 * to Embedded and Fit, and those defaults survive when the XML leaves them out or empty.
 */
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// ÀÌ¹ÌÁö Å¬·¡½º
    /// </summary>
    public class Image : ReportItem
    {
        //ÀÌ¹ÌÁö Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "Image";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Kept as Embedded when the Source element is missing or has empty text.
        /// </summary>
        private SourceEnum     source    = SourceEnum.Embedded;
        /// <summary>
        /// Write turns a null value into an empty Value element, so a Value element is always
        /// present in the output.
        /// </summary>
        private string         value;
        private string         mimeType;
        /// <summary>
        /// Kept as Fit when the Sizing element is missing or has empty text.
        /// </summary>
        private SizingEnum     sizing    = SizingEnum.Fit;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public SourceEnum     Source       { get { return this.source; } set { this.source = value; } }
        public string         Value        { get { return this.value; } set { this.value = value; } }
        public string         MIMEType     { get { return this.mimeType; } set { this.mimeType = value; } }
        public SizingEnum     Sizing       { get { return this.sizing; } set { this.sizing = value; } }
        #endregion
       

        #region »ý¼ºÀÚ
        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Image()
            : this("")
        {
        }

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Image(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public Image(XmlNode node)
        {
            // If the node is null or not named Image, nothing is read and the defaults remain.
            LoadFromXML(node);
        }
        #endregion

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public override void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //Start ¿ä¼Ò
            writer.WriteStartElement(XmlName);

            //ReportItem ³»¿ë Ãâ·Â
            base.Write(writer, version);

            //Source
            writer.WriteElementString("Source", this.Source.ToString());

            //Value
            if (this.Value == null)
                writer.WriteElementString("Value", "");
            else
                writer.WriteElementString("Value", this.Value);

            //MIMEType
            writer.WriteElementString("MIMEType", this.MIMEType);

            //Sizing
            writer.WriteElementString("Sizing", this.Sizing.ToString());

            //End ¿ä¼Ò
            writer.WriteEndElement();
        }

        /// <summary>
        /// XmlNode¿¡ ÀÖ´Â µ¥ÀÌÅ¸¸¦ ÀÌ °´ÃëÀ¸·Î ·ÎµåÇÕ´Ï´Ù.
        /// </summary>
        public override void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != XmlName)
                return;

            //°¡»óÇÔ¼ö È£Ãâ
            base.LoadFromXML(node);

            //Serilaize
            foreach (XmlNode subNode in node.ChildNodes)
            {
                //Source
                if (subNode.Name == "Source")
                {
                    // Empty text keeps the current value. Non-empty text goes to Enum.Parse, which
                    // matches case-sensitively and throws ArgumentException for a name not in
                    // SourceEnum.
                    if (string.IsNullOrEmpty(subNode.InnerText) == false)
                        this.Source = (SourceEnum)System.Enum.Parse(typeof(SourceEnum), subNode.InnerText);
                }
                    
                //Value
                else if (subNode.Name == "Value")
                    Value = subNode.InnerText;

                //MIMEType
                else if (subNode.Name == "MIMEType")
                    this.MIMEType = subNode.InnerText;

                //Sizing
                else if (subNode.Name == "Sizing")
                {
                    // Same rule as Source: empty text keeps Fit, and an unknown name makes
                    // Enum.Parse throw.
                    if (string.IsNullOrEmpty(subNode.InnerText) == false)
                        this.Sizing = (SizingEnum)System.Enum.Parse(typeof(SizingEnum), subNode.InnerText);
                }
            }
        }
        #endregion
    }
}
