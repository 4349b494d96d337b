/*
 * Models a text label placed on a gauge panel, serialized as a GaugeLabel element. It extends
 * GaugePanelItem, whose WriteProperties writes the Name attribute and the position, visibility,
 * tooltip and action elements. This class then adds text, style, angle, resize mode, shadow offset
 * and the font-percent flag. Loading follows the same chain: LoadFromXML checks the element name,
 * the base reads the Name attribute and its children, and this class scans the children again for
 * its own fields.
 */
using CyraVex.Designer.Controls.Unit;
using System.Xml;
using System.Globalization;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugeLabel : GaugePanelItem
    {
        public static string GaugeLabelXmlName = "GaugeLabel";
        #region <Text>
        private string text;
        /// <summary>
        /// Gets or sets the value to be displayed in the gauge label
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        #endregion

        #region <Style>
        private Style style;
        /// <summary>
        /// Gets or sets the text style.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }
        #endregion

        #region <Angle>
        private string angle;
        /// <summary>
        /// Gets or sets the angle of the rotation of the gauge label.
        /// </summary>
        public string Angle
        {
            get { return angle; }
            set { angle = value; }
        }
        #endregion

        #region <ResizeMode>
        /// <summary>
        /// The ResizeMode property is private, so outside code reaches this value only through the
        /// XML that is loaded and written.
        /// </summary>
        private ResizeMode resizeMode;
        /// <summary>
        /// Gets or sets whether the gauge labels resizes according to the gauge label content.
        /// </summary>
        private ResizeMode ResizeMode
        {
            get { return resizeMode; }
            set { resizeMode = value; }
        }
        #endregion

        #region <TextShadowOffset>
        private Unit textShadowOffset;
        /// <summary>
        /// Gets or sets the shadow offset of the text.
        /// </summary>
        public Unit TextShadowOffset
        {
            get { return textShadowOffset; }
            set { textShadowOffset = value; }
        }
        #endregion

        #region <UseFontPercent>
        private bool useFontPercent;
        /// <summary>
        /// Gets or sets the font size as a percentage of the gauge.
        /// </summary>
        public bool UseFontPercent
        {
            get { return useFontPercent; }
            set { useFontPercent = value; }
        }
        #endregion

        public GaugeLabel()
        {
        }

        /// <summary>
        /// The virtual LoadFromXML call dispatches to this class's override, so the node must be
        /// named GaugeLabel or nothing is read.
        /// </summary>
        public GaugeLabel(XmlNode node)
        {
            LoadFromXML(node);
        }

        #region <Write/Load>

        protected override void WriteProperties(XmlWriter writer,RDLVersion.Version version)
        {
            // The base call must come first because it writes the Name attribute. An XmlWriter
            // accepts attributes only before any child content of the open element.
            base.WriteProperties(writer, version);

            if(!string.IsNullOrEmpty(text))
            {
                writer.WriteElementString("Text", text);
            }

            if(style != null)
            {
                style.Write(writer, version);
            }

            if(!string.IsNullOrEmpty(angle))
            {
                writer.WriteElementString("Angle", angle);
            }

            // ResizeMode, TextShadowOffset and UseFontPercent are written every time, while Text,
            // Style and Angle are skipped when empty or null.
            writer.WriteElementString("ResizeMode",resizeMode.ToString());

            // The offset is formatted with the invariant culture, matching the parse in
            // LoadProperties.
            writer.WriteElementString("TextShadowOffset", textShadowOffset.ToStringType(CultureInfo.InvariantCulture));

            writer.WriteElementString("UseFontPercent",useFontPercent.ToString().ToLower());
        }

        protected override void LoadProperties(XmlNode node)
        {
            // The base reads the Name attribute and the common item elements. The loop below skips
            // those and matches only this class's names.
            base.LoadProperties(node);

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "Text")
                {
                    text = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "Style")
                {
                    style = new Style(nodeChild);
                }
                else if(nodeChild.Name == "Angle")
                {
                    angle = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "ResizeMode")
                {
                    // Enum.Parse throws ArgumentException when the text names no ResizeMode
                    // member.
                    resizeMode = (ResizeMode) System.Enum.Parse(typeof(ResizeMode), nodeChild.InnerText);
                }
                else if(nodeChild.Name == "TextShadowOffset")
                {
                    textShadowOffset = Unit.Parse(nodeChild.InnerText,CultureInfo.InvariantCulture);
                }
                else if(nodeChild.Name == "UseFontPercent")
                {
                    useFontPercent = System.Convert.ToBoolean(nodeChild.InnerText);
                }
            }
        }
        public override void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugeLabelXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A null node or another element name returns before anything is read.
            if(node == null || node.Name != GaugeLabelXmlName)
                return;

            LoadProperties(node);
        }
        #endregion

    }
}
