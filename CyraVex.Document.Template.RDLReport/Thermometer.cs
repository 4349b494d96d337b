/*
 * Holds the thermometer settings of a gauge and moves them to and from a Thermometer XML element.
 * The settings are a style, bulb offset and bulb size kept as raw strings, and a ThermometerStyle
 * enum value. Write emits the style and non-empty strings only when present but always emits
 * ThermometerStyle. LoadFromXML reads the same children back. Both sides match the element name
 * through the public static XmlName field, so changing that field changes the name both sides use.
 */
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// ¿Â µµ°è Å¬·¡½º.
    /// </summary>
    public class Thermometer
    {
        //¿Â µµ°è Xml ³ëµå ÀÌ¸§.
        public static string XmlName = "Thermometer";

        /// <summary>
        /// Null until loaded or set; Write then omits the Style element.
        /// </summary>
        private Style style;
        /// <summary>
        /// Stored and written as raw text, without parsing. Null or empty text leaves out the
        /// element.
        /// </summary>
        private string bulbOffset;
        /// <summary>
        /// Same rule as BulbOffset: raw text, written only when non-empty.
        /// </summary>
        private string bulbSize;
        /// <summary>
        /// Always written, so an unset value goes out as the enum's zero-value name. On load,
        /// Enum.Parse throws for a name that is not in ThermometerStyle.
        /// </summary>
        private ThermometerStyle thermometerStyle;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public Style Style { get { return this.style; } set { this.style = value; } }
        public string BulbOffset { get { return this.bulbOffset; } set { this.bulbOffset = value; } }
        public string BulbSize { get { return this.bulbSize; } set { this.bulbSize = value; } }
        public ThermometerStyle ThermometerStyle { get { return this.thermometerStyle; } set { this.thermometerStyle = value; } }


        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Thermometer() : base() { }

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public Thermometer(XmlNode node)
            : this()
        {
            // A null node, or one not named by XmlName, leaves every field at its default.
            LoadFromXML(node);
        }

        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //Start ¿ä¼Ò
            writer.WriteStartElement(XmlName);

            //Style
            if (this.style != null)
                this.style.Write(writer, version);

            //BulbOffset
            if (string.IsNullOrEmpty(this.bulbOffset) == false)
                writer.WriteElementString("BulbOffset", this.bulbOffset);

            //BulbSize
            if (string.IsNullOrEmpty(this.bulbSize) == false)
                writer.WriteElementString("BulbSize", this.bulbSize);

            //ThermometerStyle
            writer.WriteElementString("ThermometerStyle", this.thermometerStyle.ToString());

            //End ¿ä¼Ò
            writer.WriteEndElement();
        }

        /// <summary>
        /// XmlNode¿¡ ÀÖ´Â µ¥ÀÌÅ¸¸¦ ÀÌ °´ÃëÀ¸·Î ·ÎµåÇÕ´Ï´Ù.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != XmlName)
                return;

            //Serilaize
            foreach (XmlNode subNode in node.ChildNodes)
            {
                //Style
                if (subNode.Name == "Style")
                    this.style = new Style(subNode);
                    
                //BulbOffset
                else if (subNode.Name == "BulbOffset")
                    this.bulbOffset = subNode.InnerText;

                //BulbSize
                else if (subNode.Name == "BulbSize")
                    this.bulbSize = subNode.InnerText;

                //ThermometerStyle
                else if (subNode.Name == "ThermometerStyle")
                    this.thermometerStyle = (ThermometerStyle)System.Enum.Parse(typeof(ThermometerStyle), subNode.InnerText);
            }
        }
        #endregion
    }
}
