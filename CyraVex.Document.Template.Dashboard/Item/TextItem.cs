/*
 * Shows one text value, taken from the document's data through a DataSpaceValue, inside a box with
 * a back color, font, alignment and wrap setting. The designer edits it through attributed
 * properties; the font properties read and write a shared FontInfo, and the _Method callbacks
 * named by SimpleMethod make bold, italic, underline and strikeout read-only when the font can't
 * take the toggled style. ReadXml and WriteXml mirror each other: after the base item's part comes
 * a Tag element holding Style (attributes plus a Font child) and Data (a Value child, left out
 * when styleOnly). Draw fills the back, then gets the text from GetTextString and draws it with
 * the current style.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.UI.Design;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Log;
using CyraVex.Rendering;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Data;
using CyraVex.Types.Util;
using Enums = CyraVex.Document.Template.Dashboard.Enums;

namespace CyraVex.Document.Template.Dashboard.Item
{
    public class TextItem : DashboardItem
    {
        private Color backColor;
        /// <summary>
        /// The font properties below read and write this object without a null check, so the
        /// constructor gives it a new FontInfo and ReadXml replaces it only when a non-empty Font
        /// element is found.
        /// </summary>
        private FontInfo font;
        private Enums.Web.HorizontalAlign textHorizontalAlign;
        private Enums.Web.VerticalAlign textVerticalAlign;
        private bool textWrap;
        /// <summary>
        /// Null means no data is bound: GetTextString then returns an empty string and WriteXml
        /// writes an empty Value element.
        /// </summary>
        private DataSpaceValue value;

        public override string Tag
        {
            // Names the XML element that wraps this item's own part, after the base item's part;
            // ReadXml and WriteXml both use it.
            get { return "Text"; }
        }

        [SimpleLocalize("Item.Style.BackColor", "Item.Style.BackColor.Description", "Property.Category.Back")]
        [SimpleOrder(110)]
        [Editor(typeof (ColorTransparencyEditor), typeof (UITypeEditor))]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        [Browsable(false)]
        public FontInfo Font
        {
            get { return font; }
            set { font = value; }
        }

        [SimpleLocalize("UI.FontInfo.Name", "UI.FontInfo.Name.Description", "Property.Category.Font")]
        [SimpleOrder(150)]
        [TypeConverter(typeof (FontNameConverter))]
        [Editor(typeof (System.Drawing.Design.FontNameEditor), typeof (UITypeEditor))]
        [SimpleMethod("FontName_Method")]
        public string FontName
        {
            // Like the other font properties, this goes straight to the shared FontInfo, so a
            // change shows up in Font and in what WriteXml writes.
            get { return font.Name; }
            set { font.Name = value; }
        }

        /// <summary>
        /// Named by the SimpleMethod attribute on FontName; it calls Validate on the shared
        /// FontInfo and leaves sa unchanged.
        /// </summary>
        private void FontName_Method(SimpleAttributes sa)
        {
            font.Validate();
        }

        [SimpleLocalize("UI.FontInfo.Size", "UI.FontInfo.Size.Description", "Property.Category.Font")]
        [SimpleOrder(151)]
        [TypeConverter(typeof (Int32PlusConverter))]
        public int FontSize
        {
            get { return font.Size; }
            set { font.Size = value; }
        }

        [SimpleLocalize("UI.FontInfo.Color", "UI.FontInfo.Color.Description", "Property.Category.Font")]
        [SimpleOrder(152)]
        [Editor(typeof (ColorTransparencyEditor), typeof (UITypeEditor))]
        public Color FontColor
        {
            get { return font.Color; }
            set { font.Color = value; }
        }

        [SimpleLocalize("UI.FontInfo.Bold", "UI.FontInfo.Bold.Description", "Property.Category.Font")]
        [SimpleOrder(153)]
        [SimpleMethod("FontBold_Method")]
        public bool FontBold
        {
            get { return font.Bold; }
            set { font.Bold = value; }
        }

        private void FontBold_Method(SimpleAttributes sa)
        {
            // Read-only when the current font can't be resolved, or when the same face at a trial
            // size of 8 points can't be made with Bold flipped. XOR flips the Bold bit of the
            // resolved style; OR sets it. Example: a Regular style with font.Bold false tries
            // Regular | Bold, which is Bold.
            Font fontNormal = FontInfo.GetFont(font);
            sa.IsReadOnly = fontNormal == null ||
                            FontInfo.TryGetFont(font.Name, 8f,
                                                font.Bold ? fontNormal.Style ^ FontStyle.Bold : fontNormal.Style | FontStyle.Bold) == null;
        }

        [SimpleLocalize("UI.FontInfo.Italic", "UI.FontInfo.Italic.Description", "Property.Category.Font")]
        [SimpleOrder(154)]
        [SimpleMethod("FontItalic_Method")]
        public bool FontItalic
        {
            get { return font.Italic; }
            set { font.Italic = value; }
        }

        private void FontItalic_Method(SimpleAttributes sa)
        {
            // Same check as FontBold_Method, with the Italic bit flipped or set.
            Font fontNormal = FontInfo.GetFont(font);
            sa.IsReadOnly = fontNormal == null ||
                            FontInfo.TryGetFont(font.Name, 8f,
                                                font.Italic ? fontNormal.Style ^ FontStyle.Italic : fontNormal.Style | FontStyle.Italic) == null;
        }

        [SimpleLocalize("UI.FontInfo.Underline", "UI.FontInfo.Underline.Description", "Property.Category.Font")]
        [SimpleOrder(155)]
        [SimpleMethod("FontUnderline_Method")]
        public bool FontUnderline
        {
            get { return font.Underline; }
            set { font.Underline = value; }
        }

        private void FontUnderline_Method(SimpleAttributes sa)
        {
            // Same check as FontBold_Method, with the Underline bit flipped or set.
            Font fontNormal = FontInfo.GetFont(font);
            sa.IsReadOnly = fontNormal == null ||
                            FontInfo.TryGetFont(font.Name, 8f,
                                                font.Underline ? fontNormal.Style ^ FontStyle.Underline : fontNormal.Style |
                                                                                                          FontStyle.Underline) == null;
        }

        [SimpleLocalize("UI.FontInfo.Strikeout", "UI.FontInfo.Strikeout.Description", "Property.Category.Font")]
        [SimpleOrder(156)]
        [SimpleMethod("FontStrikeout_Method")]
        public bool FontStrikeout
        {
            get { return font.Strikeout; }
            set { font.Strikeout = value; }
        }

        private void FontStrikeout_Method(SimpleAttributes sa)
        {
            // Same check as FontBold_Method, with the Strikeout bit flipped or set.
            Font fontNormal = FontInfo.GetFont(font);
            sa.IsReadOnly = fontNormal == null ||
                            FontInfo.TryGetFont(font.Name, 8f,
                                                font.Strikeout
                                                    ? fontNormal.Style ^ FontStyle.Strikeout
                                                    : fontNormal.Style | FontStyle.Strikeout) == null;
        }

        [SimpleLocalize("Item.Style.TextHorizontalAlign", "Item.Style.TextHorizontalAlign.Description", "Property.Category.Align")]
        [SimpleOrder(160)]
        public Enums.Web.HorizontalAlign TextHorizontalAlign
        {
            get { return textHorizontalAlign; }
            set { textHorizontalAlign = value; }
        }

        [SimpleLocalize("Item.Style.TextVerticalAlign", "Item.Style.TextVerticalAlign.Description", "Property.Category.Align")]
        [SimpleOrder(161)]
        public Enums.Web.VerticalAlign TextVerticalAlign
        {
            get { return textVerticalAlign; }
            set { textVerticalAlign = value; }
        }

        [SimpleLocalize("Item.Style.TextWrap", "Item.Style.TextWrap.Description", "Property.Category.Text")]
        [SimpleOrder(162)]
        public bool TextWrap
        {
            get { return textWrap; }
            set { textWrap = value; }
        }

        [SimpleLocalize("Item.TextItem.Value", "Item.TextItem.Value.Description", "Property.Category.Data")]
        [SimpleOrder(200)]
        [DataSpaceValueEditor(true, true)]
        [MergableProperty(false)]
        public DataSpaceValue Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public TextItem(DocumentFactory factory)
            : base(factory)
        {
            // A new item starts at 170 by 32, and its size is kept between 1 by 1 and 4096 by
            // 4096.
            DefaultSize = new Size(170, 32);
            MaximumSize = new Size(4096, 4096);
            MinimumSize = new Size(1, 1);

            Transform = TransformType.All;

            BorderStyle = Enums.Web.BorderStyle.Solid;
            BorderColor = Color.FromArgb(112, 112, 112);
            BorderWidth = 1;

            BackColor = Color.White;
            // Goes through the Font setter, so every font property has an object to work on from
            // here on.
            Font = new FontInfo();
            TextHorizontalAlign = Enums.Web.HorizontalAlign.Left;
            TextVerticalAlign = Enums.Web.VerticalAlign.Middle;

            // No data is bound until a value is chosen in the designer or read from XML.
            Value = null;
        }

        public override void ReadXml(XmlReader reader)
        {
            // Reads the style and the data value.
            ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // The base part comes first, because WriteXml writes it first. The ReadTo calls below
            // must follow the element order that WriteXml writes.
            base.ReadXml(reader, styleOnly);

            reader.ReadTo(Tag);

            reader.ReadTo("Style");

            // Each converter is given a fallback value. Alignments are stored as integers and cast
            // back to their enums.
            BackColor = reader.GetAttribute("BackColor").ToColor(Color.White);
            TextHorizontalAlign = (Enums.Web.HorizontalAlign) reader.GetAttribute("TextHorizontalAlign").ToInt32(1);
            TextVerticalAlign = (Enums.Web.VerticalAlign) reader.GetAttribute("TextVerticalAlign").ToInt32(2);
            TextWrap = reader.GetAttribute("TextWrap").ToBool(false);

            reader.ReadTo("Font");
            // An empty Font element keeps the FontInfo already in place, for example the
            // constructor's default. WriteXml writes an empty element when Font is null.
            if (!reader.IsEmptyElement)
            {
                Font = new FontInfo(reader);
            }

            // Data is read even when styleOnly, because WriteXml always writes the element and
            // leaves it empty in that case.
            reader.ReadTo("Data");

            // With styleOnly, the Value element is not read, so the item's current Value stays as
            // it is.
            if (!styleOnly)
            {
                reader.ReadTo("Value");
                // An empty Value element leaves Value unchanged; WriteXml writes one when Value is
                // null.
                if (!reader.IsEmptyElement)
                {
                    Value = new DataSpaceValue(reader);
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // Writes the style and the data value.
            WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);

            // Nesting is Tag, then Style with attributes and a Font child, then Data with a Value
            // child.
            writer.WriteStartElement(Tag);

            writer.WriteStartElement("Style");

            writer.WriteAttributeString("BackColor", XmlUtil.ToString(BackColor));
            // Enums are written as integers, which ReadXml casts back.
            writer.WriteAttributeString("TextHorizontalAlign", XmlUtil.ToString((int) TextHorizontalAlign));
            writer.WriteAttributeString("TextVerticalAlign", XmlUtil.ToString((int) TextVerticalAlign));
            writer.WriteAttributeString("TextWrap", XmlUtil.ToString(TextWrap));

            writer.WriteStartElement("Font");
            if (Font != null)
            {
                Font.WriteXml(writer);
            }
            writer.WriteEndElement();

            // Closes Style. The Font element above was closed first, so Data is written as a
            // sibling of Style.
            writer.WriteEndElement();

            writer.WriteStartElement("Data");

            // With styleOnly, Data is written empty and Value is left out.
            if (!styleOnly)
            {
                writer.WriteStartElement("Value");
                if (Value != null)
                {
                    Value.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

            // Closes Data, then the Tag element below closes the item's own part.
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        public string GetTextString()
        {
            // Passes a null trace.
            return GetTextString(null);
        }

        /// <summary>
        /// The trace is handed on unchanged to DataSpaceOperation.GetValueString, which resolves
        /// Value against Context.Data. With no Value bound, the result is an empty string.
        /// </summary>
        public string GetTextString(DataSpaceValueTrace valueTrace)
        {
            Logger.Debug("Data...");

            string s = string.Empty;

            if (Value != null)
            {
                s = DataSpaceOperation.GetValueString(Context.Data, Value, valueTrace);
            }

            Logger.Debug("Data completed.");

            return s;
        }

        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");

            try
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                // The back is filled first so the text is drawn on top of it.
                GraphicsLibrary.DrawBack(g, r, BackColor);
                // The last argument is true only when a Value is bound and DictionaryType returns
                // true for its Column on Context.Data. The text comes from GetTextString with no
                // trace.
                GraphicsLibrary.DrawString(g, r, GetTextString(),
                                           FontInfo.GetFont(Font), Font.Color,
                                           TextHorizontalAlign, TextVerticalAlign, TextWrap, Value != null && DataSpaceOperation.DictionaryType(Context.Data, Value.Column));
            }
            catch (Exception e)
            {
                // Any exception from resolving data or drawing is logged as a warning and not
                // rethrown. Whatever was drawn before it stays, and the rest is skipped.
                Logger.Warning(e);
            }

            Logger.Debug("Drawing completed.");
        }
    }
}
