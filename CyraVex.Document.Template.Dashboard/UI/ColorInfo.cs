/*
 * Holds a fill color that is either solid or a two-color gradient, exposes it to the property grid
 * through localized, ordered attributes with a custom converter and editor, and round-trips it
 * through XML as one ColorInfo element. That element's attributes hold the type as an integer and
 * both colors. The GradientColor row is shown only while Type is Gradient, through the hook named
 * by SimpleMethod. Subclasses override ReadXml and WriteXml to wrap this element in their own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.UI.Design;
using CyraVex.Document.Template.Dashboard.Enums.System;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.UI
{
    [TypeConverter(typeof(ColorInfoConverter))]
    [Editor(typeof(ColorInfoEditor), typeof(UITypeEditor))]
    public class ColorInfo : IXmlSerializable
    {
        #region Class Member

        ColorType type;
        Color color, gradientColor;

        #endregion
        
        #region Class Property

        [SimpleLocalize("UI.ColorInfo.Type", "UI.ColorInfo.Type.Description")]
        [SimpleOrder(1)]
        public ColorType Type
        {
            get { return type; }
            set { type = value; }
        }

        [SimpleLocalize("UI.ColorInfo.Color", "UI.ColorInfo.Color.Description")]
        [SimpleOrder(2)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public virtual Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [SimpleLocalize("UI.ColorInfo.GradientColor", "UI.ColorInfo.GradientColor.Description")]
        [SimpleOrder(3)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        [SimpleMethod("GradientColor_Method")]
        public virtual Color GradientColor
        {
            get { return gradientColor; }
            set { gradientColor = value; }
        }
        void GradientColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Type == ColorType.Gradient;
        }

        #endregion
        
        #region Class Constructor
        
        /// <summary>
        /// A new instance is solid black, with white stored as the gradient end so switching Type
        /// to Gradient already has two colors.
        /// </summary>
        public ColorInfo()
        {
            this.type = ColorType.Solid;
            this.color = Color.Black;
            this.gradientColor = Color.White;
        }

        /// <summary>
        /// ReadXml is virtual, so a subclass that chains here would run its override rather than
        /// this one.
        /// </summary>
        public ColorInfo(XmlReader xml)
            : this()
        {
            ReadXml(xml);
        }
        
        #endregion

        #region Class Method

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Moves the reader to the next ColorInfo element before reading its attributes; the
        /// fallbacks passed here are Solid, gray (112, 112, 112) and white, so a missing Color
        /// gives gray rather than the constructor's black.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "ColorInfo");
            this.type = (ColorType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            this.color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(112, 112, 112));
            this.gradientColor = XmlUtil.ToColor(reader.GetAttribute("GradientColor"), Color.White);
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ColorInfo");
            // Type is written as its integer value, matching the int cast in ReadXml.
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.type));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.color));
            writer.WriteAttributeString("GradientColor", XmlUtil.ToString(this.gradientColor));
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Returns an empty string rather than describing the colors.
            return string.Empty;
        }

        #endregion
    }
}
