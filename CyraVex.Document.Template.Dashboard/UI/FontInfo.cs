/*
 * Describes a text font as family name, pixel size, color and four style flags, serializes it as a
 * FontInfo XML element, and builds System.Drawing fonts from it. GetFont turns the settings into a
 * Font in pixel units through TryGetFont, which swallows construction errors, and falls back to a
 * shared Tahoma 12 px font created once by the static constructor. The property grid hooks named
 * by SimpleMethod call back into these helpers. Changing the name runs Validate, which resets the
 * style flags to a style the family can build, and each style toggle becomes read-only when
 * flipping it would give a style the family cannot build.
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
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.UI
{
    [TypeConverter(typeof(ReadOnlyConverter))]
    public class FontInfo : IXmlSerializable
    {
        #region Class Member
        
        /// <summary>
        /// Family name as typed or read from XML; it may be null or empty, in which case GetFont
        /// uses Tahoma.
        /// </summary>
        string name;
        /// <summary>
        /// Size in pixels; zero or a negative value makes GetFont use 12.
        /// </summary>
        int size;
        Color color;
        bool bold, italic, underline, strikeout;

        /// <summary>
        /// Shared fallback font built once by the static constructor; it is null if that
        /// construction failed.
        /// </summary>
        static Font defaultFont;

        #endregion   

        #region Class Property

        [SimpleLocalize("UI.FontInfo.Name", "UI.FontInfo.Name.Description")]
        [SimpleOrder(1)]
        [TypeConverter(typeof(FontNameConverter))]
        [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
        [SimpleMethod("Name_Method")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Runs for the Name row through its SimpleMethod hook, so the style flags are reconciled
        /// with the family whenever the grid evaluates this row.
        /// </summary>
        void Name_Method(SimpleAttributes sa)
        {
            Validate();
        }

        [SimpleLocalize("UI.FontInfo.Size", "UI.FontInfo.Size.Description")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(Int32PlusConverter))]
        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        [SimpleLocalize("UI.FontInfo.Color", "UI.FontInfo.Color.Description")]
        [SimpleOrder(3)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [SimpleLocalize("UI.FontInfo.Bold", "UI.FontInfo.Bold.Description")]
        [SimpleOrder(4)]
        [SimpleMethod("Bold_Method")]
        public bool Bold
        {
            get { return bold; }
            set { bold = value; }
        }
        void Bold_Method(SimpleAttributes sa)
        {
            // A row already made read-only elsewhere stays that way and skips the probe.
            if (!sa.IsReadOnly)
            {
                Font font = FontInfo.GetFont(this);
                // Probes the family at 8 px with Bold flipped against the style of the font
                // GetFont returned: when bold is set, XOR clears it, and when it is clear, OR adds
                // it. If that style cannot be built, or no font is available at all, the Bold row
                // becomes read-only.
                sa.IsReadOnly = font == null || FontInfo.TryGetFont(name, 8f, (bold ? (font.Style ^ FontStyle.Bold) : (font.Style | FontStyle.Bold))) == null;
            }
        }

        [SimpleLocalize("UI.FontInfo.Italic", "UI.FontInfo.Italic.Description")]
        [SimpleOrder(5)]
        [SimpleMethod("Italic_Method")]
        public bool Italic
        {
            get { return italic; }
            set { italic = value; }
        }
        void Italic_Method(SimpleAttributes sa)
        {
            if (!sa.IsReadOnly)
            {
                Font font = FontInfo.GetFont(this);
                // Same probe as for Bold, flipping Italic.
                sa.IsReadOnly = font == null || FontInfo.TryGetFont(name, 8f, (italic ? (font.Style ^ FontStyle.Italic) : (font.Style | FontStyle.Italic))) == null;
            }
        }

        [SimpleLocalize("UI.FontInfo.Underline", "UI.FontInfo.Underline.Description")]
        [SimpleOrder(6)]
        [SimpleMethod("Underline_Method")]
        public bool Underline
        {
            get { return underline; }
            set { underline = value; }
        }
        void Underline_Method(SimpleAttributes sa)
        {
            if (!sa.IsReadOnly)
            {
                Font font = FontInfo.GetFont(this);
                // Same probe as for Bold, flipping Underline.
                sa.IsReadOnly = font == null || FontInfo.TryGetFont(name, 8f, (underline ? (font.Style ^ FontStyle.Underline) : (font.Style | FontStyle.Underline))) == null;
            }
        }

        [SimpleLocalize("UI.FontInfo.Strikeout", "UI.FontInfo.Strikeout.Description")]
        [SimpleOrder(7)]
        [SimpleMethod("Strikeout_Method")]
        public bool Strikeout
        {
            get { return strikeout; }
            set { strikeout = value; }
        }
        void Strikeout_Method(SimpleAttributes sa)
        {
            if (!sa.IsReadOnly)
            {
                Font font = FontInfo.GetFont(this);
                // Same probe as for Bold, flipping Strikeout.
                sa.IsReadOnly = font == null || FontInfo.TryGetFont(name, 8f, (strikeout ? (font.Style ^ FontStyle.Strikeout) : (font.Style | FontStyle.Strikeout))) == null;
            }
        }

        #endregion

        #region Class Constructor
        
        public FontInfo()
        {
            this.name = "Ubuntu Light";
            this.size = 12;
            this.color = Color.FromArgb(102, 102, 102);
            this.bold = false;
            this.italic = false;
            this.underline = false;
            this.strikeout = false;
        }

        public FontInfo(XmlReader xml)
            : this()
        {
            ReadXml(xml);
        }
        
        #endregion
        
        #region Class Method

        internal void Validate()
        {
            // GetFont returns the shared default when the requested style cannot be built, so a
            // result named like the default is accepted as is.
            Font font = GetFont(this);

            // Flags are reset only when no font is available, or when the font came back under a
            // family name that matches neither the requested name nor the default's.
            if ((font == null) || ((font.Name != name) && (font.Name != defaultFont.Name)))
            {
                // Tries Regular, then Bold, then Italic at 8 px and sets the flags to the first
                // style that builds; if none builds, both Bold and Italic are set. Every branch
                // clears Underline and Strikeout.
                font = TryGetFont(this.name, 8, FontStyle.Regular);
                if (font == null)
                {
                    font = TryGetFont(name, 8f, FontStyle.Bold);
                    if (font == null)
                    {
                        font = TryGetFont(name, 8f, FontStyle.Italic);
                        if (font == null)
                        {
                            this.bold = true;
                            this.italic = true;
                            this.underline = false;
                            this.strikeout = false;
                        }
                        else
                        {
                            this.bold = false;
                            this.italic = true;
                            this.underline = false;
                            this.strikeout = false;
                        }
                    }
                    else
                    {
                        this.bold = true;
                        this.italic = false;
                        this.underline = false;
                        this.strikeout = false;
                    }
                }
                else
                {
                    this.bold = false;
                    this.italic = false;
                    this.underline = false;
                    this.strikeout = false;
                }
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "FontInfo");
            // A missing Name attribute leaves name null, and GetFont then uses Tahoma.
            this.name = reader.GetAttribute("Name");
            // The fallbacks here are black, 12 px and false for each flag; the black differs from
            // the constructor's gray (102, 102, 102).
            this.color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.Black);
            this.size = XmlUtil.ToInt32(reader.GetAttribute("Size"), 12);
            this.bold = XmlUtil.ToBool(reader.GetAttribute("Bold"), false);
            this.italic = XmlUtil.ToBool(reader.GetAttribute("Italic"), false);
            this.underline = XmlUtil.ToBool(reader.GetAttribute("Underline"), false);
            this.strikeout = XmlUtil.ToBool(reader.GetAttribute("Strikeout"), false);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FontInfo");
            writer.WriteAttributeString("Name", this.name);
            writer.WriteAttributeString("Size", XmlUtil.ToString(this.size));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.color));
            writer.WriteAttributeString("Bold", XmlUtil.ToString(this.bold));
            writer.WriteAttributeString("Italic", XmlUtil.ToString(this.italic));
            writer.WriteAttributeString("Underline", XmlUtil.ToString(this.underline));
            writer.WriteAttributeString("Strikeout", XmlUtil.ToString(this.strikeout));
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Gives only the family name, which is null if none was read.
            return name;
        }

        #endregion
        
        #region Class Static

        static FontInfo()
        {
            // Tahoma at 12 px, regular, in pixel units, is the fallback that every failed GetFont
            // returns.
            defaultFont = TryGetFont("Tahoma", 12f, FontStyle.Regular);
        }

        public static Font GetDefaultFont()
        {
            return FontInfo.defaultFont;
        }

        /// <summary>
        /// Returns a new Font for the settings or the shared default; a null argument or a failed
        /// build gives the default, which may itself be null. Example: empty name, Size 0, and Bold
        /// and Underline set give Tahoma at 12 px with Bold | Underline.
        /// </summary>
        public static Font GetFont(FontInfo fontInfo)
        {
            if (fontInfo != null)
            {
                string name = "Tahoma";
                if (!String.IsNullOrEmpty(fontInfo.Name))
                {
                    name = fontInfo.Name;
                }
                float size = 12;
                if (fontInfo.Size > 0)
                {
                    size = fontInfo.Size;
                }
                FontStyle style = FontStyle.Regular;

                if (fontInfo.Bold)
                {
                    style = style ^ FontStyle.Regular;
                    style |= FontStyle.Bold;
                }
                if (fontInfo.Italic)
                {
                    style = style ^ FontStyle.Regular;
                    style |= FontStyle.Italic;
                }
                if (fontInfo.Underline)
                {
                    style = style ^ FontStyle.Regular;
                    style |= FontStyle.Underline;
                }
                if (fontInfo.Strikeout)
                {
                    style = style ^ FontStyle.Regular;
                    style |= FontStyle.Strikeout;
                }

                Font font = TryGetFont(name, size, style);

                // The fallback is the same shared instance for every caller, so disposing it would
                // affect all later calls.
                return font ?? defaultFont;
            }
            else
            {
                return defaultFont;
            }
        }

        /// <summary>
        /// Builds the font in pixel units, so emSize is a pixel height, not points. Any exception,
        /// such as a style the family lacks, returns null instead.
        /// </summary>
        internal static Font TryGetFont(string family, float emSize, FontStyle style)
        {
            try
            {
                return new Font(family, emSize, style, GraphicsUnit.Pixel);
            }
            catch
            {
                //do absolutely nothing..
            }
            return null;
        }

        #endregion
    }
}
