/*
 * Extends the solid-or-gradient color with a transparency fraction and a gradient direction, and
 * turns the result into GDI+ pens and brushes for drawing shapes. Transparency becomes the alpha
 * of every color drawn, computed as (1 - transparency) * 255 and truncated. XML holds a
 * ShapeColorInfo element with its own two attributes and the base ColorInfo element nested inside,
 * and ReadXml reads them back in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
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
    [TypeConverter(typeof(ShapeColorInfoConverter))]
    [Editor(typeof(ShapeColorInfoEditor), typeof(UITypeEditor))]
    public class ShapeColorInfo : ColorInfo
    {
        #region Class Member

        /// <summary>
        /// Fraction that is see-through, 0 for opaque; values outside 0..1 give an alpha outside
        /// 0..255, which Color.FromArgb rejects with an exception.
        /// </summary>
        double transparency;
        GradientType gradientType;

        #endregion   

        #region Class Property

        /// <summary>
        /// Overridden only to attach the plain ColorEditor in place of the base
        /// ColorTransparencyEditor; the value is still stored by ColorInfo.
        /// </summary>
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public override Color Color
        {
            get { return base.Color; }
            set { base.Color = value; }
        }

        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public override Color GradientColor
        {
            get { return base.GradientColor; }
            set { base.GradientColor = value; }
        }

        [SimpleLocalize("UI.ShapeColorInfo.Transparency", "UI.ShapeColorInfo.Transparency.Description")]
        [SimpleOrder(4)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double Transparency
        {
            get { return transparency; }
            set { transparency = value; }
        }

        [SimpleLocalize("UI.ShapeColorInfo.GradientType", "UI.ShapeColorInfo.GradientType.Description")]
        [SimpleOrder(5)]
        [SimpleMethod("GradientType_Method")]
        public GradientType GradientType
        {
            get { return gradientType; }
            set { gradientType = value; }
        }
        /// <summary>
        /// Hides the GradientType row unless Type is Gradient, in the same way the base hook hides
        /// GradientColor.
        /// </summary>
        void GradientType_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Type == ColorType.Gradient;
        }

        #endregion

        #region Class Constructor
        
        /// <summary>
        /// The base constructor runs first and sets Solid, black and white; these lines add full
        /// opacity and a horizontal gradient.
        /// </summary>
        public ShapeColorInfo()
        {
            this.transparency = 0;
            this.gradientType = GradientType.Horizontal;
        }

        /// <summary>
        /// Chains to the parameterless constructor, not the base reader constructor, so ReadXml
        /// runs once, through this override.
        /// </summary>
        public ShapeColorInfo(XmlReader xml)
            : this()
        {
            ReadXml(xml);
        }
        #endregion

        #region Class Method

        public override void ReadXml(XmlReader reader)
        {
            // Its own attributes are read while the reader is on the ShapeColorInfo element, and
            // base.ReadXml then moves to the nested ColorInfo element; in the other order the
            // wrong element's attributes would be read. Missing values give transparency 0 and
            // GradientType 2.
            XmlUtil.ReadTo(reader, "ShapeColorInfo");
            this.transparency = XmlUtil.ToDouble(reader.GetAttribute("Transparency"), 0);
            this.gradientType = (GradientType)XmlUtil.ToInt32(reader.GetAttribute("GradientType"), 2);
            base.ReadXml(reader);
        }

        public override void WriteXml(XmlWriter writer)
        {
            // The attributes must be written before base.WriteXml opens the child ColorInfo
            // element, because XmlWriter allows no attributes after child content.
            writer.WriteStartElement("ShapeColorInfo");
            writer.WriteAttributeString("Transparency", XmlUtil.ToString(this.transparency));
            writer.WriteAttributeString("GradientType", XmlUtil.ToString((int)this.gradientType));
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns a new pen that the caller must dispose: a gradient pen draws with the gradient
        /// brush for r, and a solid pen uses the main color at the transparency alpha.
        /// </summary>
        internal Pen Pen(Rectangle r)
        {
            if (Type == ColorType.Gradient)
            {
                return new Pen(Brush(r));
            }

            Color c = this.Color;
            // Example: transparency 0.25 gives (int)(0.75 * 255) = (int)191.25 = 191, and 0 gives
            // 255, fully opaque.
            int i = ((int)((1 - transparency) * 255));
            // FromArgb keeps the RGB of c and replaces its alpha.
            Color color = Color.FromArgb(i, c);
            return new Pen(color);
        }

        /// <summary>
        /// Returns a new brush that the caller must dispose; a gradient runs across r from Color to
        /// GradientColor, both with the same alpha.
        /// </summary>
        internal Brush Brush(Rectangle r)
        {
            if (Type == ColorType.Gradient)
            {
                switch (GradientType)
                {
                    case GradientType.Vertical:
                        {
                            LinearGradientBrush brush =
                                new LinearGradientBrush(r,
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.Color),
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.GradientColor), LinearGradientMode.Vertical);

                            return brush;
                        }
                    case GradientType.ForwardDiagonal:
                        {
                            LinearGradientBrush brush =
                                new LinearGradientBrush(r,
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.Color),
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.GradientColor),
                                LinearGradientMode.ForwardDiagonal);

                            return brush;
                        }
                    case GradientType.BackwardDiagonal:
                        {
                            LinearGradientBrush brush =
                                new LinearGradientBrush(r,
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.Color),
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.GradientColor),
                                LinearGradientMode.BackwardDiagonal);

                            return brush;
                        }
                    // Horizontal, and any value not matched above, draws a horizontal gradient.
                    default:
                        {
                            LinearGradientBrush brush =
                                new LinearGradientBrush(r,
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.Color),
                                Color.FromArgb(((int)((1 - transparency) * 255)), this.GradientColor), LinearGradientMode.Horizontal);

                            return brush;
                        }
                }
            }

            // Solid, and any Type other than Gradient, gets a plain brush in the main color.
            return new SolidBrush(Color.FromArgb(((int)((1 - transparency) * 255)), this.Color));
        }

        #endregion
    }
}
