using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// A report item with no extra elements; everything it writes comes from ReportItem.
    /// </summary>
    public class Line : ReportItem
    {
        //¼± Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "Line";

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
        }
        #endregion

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Line()
            : base(null)
        {
            //±âº»°ªÀ¸·Î ¼±ÀÇ ¼Ó¼ºÀ» ÇÐÇüÀ¸·Î ÁöÁ¤
            this.Style.BorderStyle.Default = BorderStyleEnum.Solid;
        }

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Line(string name)
            : base(name)
        {
            // Lines default to a solid border, unlike other report items.
            this.Style.BorderStyle.Default = BorderStyleEnum.Solid;
        }

        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public Line(XmlNode node)
            : base(null)
        {
            // The XML constructor does not set the solid default, so a loaded line relies on its
            // Style as read.
            LoadFromXML(node);
        }

    }
}
