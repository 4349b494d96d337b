/*
 * Defines a dashboard label that paints a background (a buffered image if one resolves, else a
 * colour) and a line of text whose {1}..{n} placeholders are filled from data values. Style, link
 * and data settings are stored in fields and exposed to a property grid, where callback methods
 * named by SimpleMethod attributes switch individual properties to hidden or read-only based on
 * other settings. Font properties all read and write one shared FontInfo. The text and tooltip are
 * not stored in fields but kept in the Globalization store keyed by the item's Id, so they can
 * differ per language. Setting Args rewrites the stored text so its placeholders match the new
 * argument count. ReadXml and WriteXml mirror each other element by element, and their styleOnly
 * flag limits both to the style part.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using CyraVex.Rendering;
using CyraVex.Types;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Grid;
using Enums = CyraVex.Document.Template.Dashboard.Enums;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Log;
using CyraVex.Designer.Controls;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.UI.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Data.Design;

namespace CyraVex.Document.Template.Dashboard.Item
{
    public class LabelItem : DashboardItem
    {
        #region ReadOnly Property

        /// <summary>
        /// Also serves as the name of the element that ReadXml seeks and WriteXml opens after the
        /// base item's XML.
        /// </summary>
        public override string Tag
        {
            get { return "Label"; }
        }

        #endregion

        #region Design Property

        #region Style

        #region Designer Attribute

        #region BackColor

        private Color backColor;

        [SimpleLocalize("Item.Style.BackColor", "Item.Style.BackColor.Description", "Property.Category.Back")]
        [SimpleOrder(110)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color BackColor
        {
            get { return backColor; }

            set
            {
                backColor = value;
            }
        }

        #endregion

        #region BackImage

        private CyraVexImage backImage;

        [SimpleLocalize("Item.Style.BackImage", "Item.Style.BackImage.Description", "Property.Category.Back")]
        [SimpleOrder(111)]
        public CyraVexImage BackImage
        {
            get { return backImage; }

            set
            {
                backImage = value;
            }
        }

        #endregion

        #region Font

        #region Font Composite

        /// <summary>
        /// Backing store for every Font* property below; the constructor creates it, and ReadXml
        /// replaces it only when a non-empty Font element is found, so it is expected to stay
        /// non-null.
        /// </summary>
        private FontInfo font;

        [Browsable(false)]
        public FontInfo Font
        {
            get { return font; }

            set
            {
                font = value;
            }
        }

        #endregion

        #region FontName

        [SimpleLocalize("UI.FontInfo.Name", "UI.FontInfo.Name.Description", "Property.Category.Font")]
        [SimpleOrder(150)]
        [TypeConverter(typeof(FontNameConverter))]
        [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
        [SimpleMethod("FontName_Method")]
        public string FontName
        {
            get { return font.Name; }

            set
            {
                font.Name = value;
            }
        }

        /// <summary>
        /// Named by the SimpleMethod attribute on FontName; it only calls Validate on the shared
        /// FontInfo and changes no grid flags.
        /// </summary>
        private void FontName_Method(SimpleAttributes sa)
        {
            font.Validate();
        }

        #endregion

        #region FontSize

        [SimpleLocalize("UI.FontInfo.Size", "UI.FontInfo.Size.Description", "Property.Category.Font")]
        [SimpleOrder(151)]
        [TypeConverter(typeof(Int32PlusConverter))]
        public int FontSize
        {
            get { return font.Size; }

            set
            {
                font.Size = value;
            }
        }

        #endregion

        #region FontColor

        [SimpleLocalize("UI.FontInfo.Color", "UI.FontInfo.Color.Description", "Property.Category.Font")]
        [SimpleOrder(152)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color FontColor
        {
            get { return font.Color; }

            set
            {
                font.Color = value;
            }
        }

        #endregion

        #region FontBold

        [SimpleLocalize("UI.FontInfo.Bold", "UI.FontInfo.Bold.Description", "Property.Category.Font")]
        [SimpleOrder(153)]
        [SimpleMethod("FontBold_Method")]
        public bool FontBold
        {
            get { return font.Bold; }

            set
            {
                font.Bold = value;
            }
        }

        /// <summary>
        /// Makes FontBold read-only when the font cannot be resolved, or when the opposite bold
        /// state cannot be created at a probe size of 8. XOR clears the bit if bold is on and OR
        /// sets it if off. For example, with Bold on and a resolved style of Bold|Italic, the probe
        /// asks for Italic alone; if TryGetFont returns null, the user cannot switch bold off.
        /// </summary>
        private void FontBold_Method(SimpleAttributes sa)
        {
            Font f = FontInfo.GetFont(font);
            sa.IsReadOnly = f == null
                || FontInfo.TryGetFont(font.Name, 8.0f, font.Bold ? f.Style ^ FontStyle.Bold : f.Style | FontStyle.Bold) == null;
        }

        #endregion

        #region FontItalic

        [SimpleLocalize("UI.FontInfo.Italic", "UI.FontInfo.Italic.Description", "Property.Category.Font")]
        [SimpleOrder(154)]
        [SimpleMethod("FontItalic_Method")]
        public bool FontItalic
        {
            get { return font.Italic; }

            set
            {
                font.Italic = value;
            }
        }

        /// <summary>
        /// Same toggle probe as FontBold_Method, applied to the Italic bit: read-only if the font
        /// does not resolve or the family has no variant with italic flipped.
        /// </summary>
        private void FontItalic_Method(SimpleAttributes sa)
        {
            Font f = FontInfo.GetFont(font);
            sa.IsReadOnly = f == null
                || FontInfo.TryGetFont(font.Name, 8.0f, font.Italic ? f.Style ^ FontStyle.Italic : f.Style | FontStyle.Italic) == null;
        }

        #endregion

        #region FontUnderline

        [SimpleLocalize("UI.FontInfo.Underline", "UI.FontInfo.Underline.Description", "Property.Category.Font")]
        [SimpleOrder(155)]
        [SimpleMethod("FontUnderline_Method")]
        public bool FontUnderline
        {
            get { return font.Underline; }

            set
            {
                font.Underline = value;
            }
        }

        /// <summary>
        /// Same toggle probe for the Underline bit of the resolved font's style.
        /// </summary>
        private void FontUnderline_Method(SimpleAttributes sa)
        {
            Font f = FontInfo.GetFont(font);
            sa.IsReadOnly = f == null
                || FontInfo.TryGetFont(font.Name, 8.0f, font.Underline ? f.Style ^ FontStyle.Underline : f.Style | FontStyle.Underline) == null;
        }

        #endregion

        #region FontStrikeout

        [SimpleLocalize("UI.FontInfo.Strikeout", "UI.FontInfo.Strikeout.Description", "Property.Category.Font")]
        [SimpleOrder(156)]
        [SimpleMethod("FontStrikeout_Method")]
        public bool FontStrikeout
        {
            get { return font.Strikeout; }

            set
            {
                font.Strikeout = value;
            }
        }

        /// <summary>
        /// Same toggle probe for the Strikeout bit of the resolved font's style.
        /// </summary>
        private void FontStrikeout_Method(SimpleAttributes sa)
        {
            Font f = FontInfo.GetFont(font);
            sa.IsReadOnly = f == null 
                || FontInfo.TryGetFont(font.Name, 8.0f, font.Strikeout ? f.Style ^ FontStyle.Strikeout : f.Style | FontStyle.Strikeout) == null;
        }

        #endregion

        #endregion

        #region Text

        #region TextHorizontalAlign

        private Enums.Web.HorizontalAlign textHorizontalAlign;

        [SimpleLocalize("Item.Style.TextHorizontalAlign", "Item.Style.TextHorizontalAlign.Description", "Property.Category.Text")]
        [SimpleOrder(160)]
        public Enums.Web.HorizontalAlign TextHorizontalAlign
        {
            get { return textHorizontalAlign; }

            set
            {
                textHorizontalAlign = value;
            }
        }

        #endregion

        #region TextVerticalAlign

        private Enums.Web.VerticalAlign textVerticalAlign;

        [SimpleLocalize("Item.Style.TextVerticalAlign", "Item.Style.TextVerticalAlign.Description", "Property.Category.Text")]
        [SimpleOrder(161)]
        public Enums.Web.VerticalAlign TextVerticalAlign
        {
            get { return textVerticalAlign; }

            set
            {
                textVerticalAlign = value;
            }
        }

        #endregion

        #region TextWrap

        private bool textWrap;

        [SimpleLocalize("Item.Style.TextWrap", "Item.Style.TextWrap.Description", "Property.Category.Text")]
        [SimpleOrder(162)]
        public bool TextWrap
        {
            get { return textWrap; }

            set
            {
                textWrap = value;
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Common

        #region Link

        #region LinkType

        private Enums.Item.LinkType linkType;

        [SimpleLocalize("Item.Link.Type", "Item.Link.Type.Description", "Property.Category.Link")]
        [SimpleOrder(130)]
        [MergableProperty(false)]
        public Enums.Item.LinkType LinkType
        {
            get { return linkType; }

            set
            {
                linkType = value;
            }
        }

        #endregion

        #region LinkPanel

        private CyraVexPanel linkPanel;

        [SimpleLocalize("Item.Link.Panel", "Item.Link.Panel.Description", "Property.Category.Link")]
        [SimpleOrder(131)]
        [SimpleMethod("LinkPanel_Method")]
        [MergableProperty(false)]
        public CyraVexPanel LinkPanel
        {
            get { return linkPanel; }

            set
            {
                linkPanel = value;
            }
        }

        /// <summary>
        /// Shows LinkPanel in the grid only when LinkType is Panel; the value itself is kept when
        /// the type changes.
        /// </summary>
        private void LinkPanel_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
        }

        #endregion

        #region LinkUrl

        private string linkUrl;

        [SimpleLocalize("Item.Link.Url", "Item.Link.Url.Description", "Property.Category.Link")]
        [SimpleOrder(132)]
        [SimpleMethod("LinkUrl_Method")]
        [MergableProperty(false)]
        public string LinkUrl
        {
            get { return linkUrl; }

            set
            {
                linkUrl = value;
            }
        }

        /// <summary>
        /// Shows LinkUrl only when LinkType is Url.
        /// </summary>
        private void LinkUrl_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Url;
        }

        #endregion

        #region LinkTab

        private bool linkTab;

        [SimpleLocalize("Item.Link.Tab", "Item.Link.Tab.Description", "Property.Category.Link")]
        [SimpleOrder(133)]
        [SimpleMethod("LinkTab_Method")]
        [MergableProperty(false)]
        public bool LinkTab
        {
            get { return linkTab; }

            set
            {
                linkTab = value;
            }
        }

        /// <summary>
        /// LinkTab is shown under the same condition as LinkUrl, only for Url links.
        /// </summary>
        private void LinkTab_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Url;
        }

        #endregion

        #region LinkHover

        private Color linkHover;

        [SimpleLocalize("Item.Link.Hover", "Item.Link.Hover.Description", "Property.Category.Link")]
        [SimpleOrder(134)]
        [SimpleMethod("LinkHover_Method")]
        [MergableProperty(false)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color LinkHover
        {
            get { return linkHover; }

            set
            {
                linkHover = value;
            }
        }

        /// <summary>
        /// The hover colour applies to every link kind, so it is hidden only when LinkType is None.
        /// </summary>
        private void LinkHover_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType != Enums.Item.LinkType.None;
        }

        #endregion

        #region LinkTime

        private DataSpaceDimension linkTime;

        [SimpleLocalize("Item.Link.Time", "Item.Link.Time.Description", "Property.Category.Link")]
        [SimpleOrder(135)]
        [TypeConverter(typeof(LinkTimeConverter))]
        [SimpleMethod("LinkTime_Method")]
        [MergableProperty(false)]
        public DataSpaceDimension LinkTime
        {
            get { return linkTime; }

            set
            {
                linkTime = value;
            }
        }

        /// <summary>
        /// LinkTime belongs to panel links: visible only for LinkType Panel, and read-only until a
        /// LinkPanel has been chosen.
        /// </summary>
        private void LinkTime_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
            sa.IsReadOnly = LinkPanel == null;
        }

        #endregion

        #region LinkArgs

        private DataSpaceDimension[] linkArgs;

        [SimpleLocalize("Item.Link.Args", "Item.Link.Args.Description", "Property.Category.Link")]
        [SimpleOrder(136)]
        [TypeConverter(typeof(LinkArgsConverter))]
        [Editor(typeof(LinkArgsEditor), typeof(UITypeEditor))]
        [SimpleMethod("LinkArgs_Method")]
        [MergableProperty(false)]
        public DataSpaceDimension[] LinkArgs
        {
            get { return linkArgs; }

            set
            {
                linkArgs = value;
            }
        }

        /// <summary>
        /// Same rule as LinkTime: visible for panel links, editable only once LinkPanel is set.
        /// </summary>
        private void LinkArgs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
            sa.IsReadOnly = LinkPanel == null;
        }

        #endregion

        #region LinkConfirm

        private bool linkConfirm;

        [SimpleLocalize("Item.Link.Confirm", "Item.Link.Confirm.Description", "Property.Category.Link")]
        [SimpleOrder(137)]
        [SimpleMethod("LinkConfirm_Method")]
        public bool LinkConfirm
        {
            get { return linkConfirm; }

            set
            {
                linkConfirm = value;
            }
        }

        /// <summary>
        /// Visible for any link kind, but read-only for a Url link whose LinkTab is true.
        /// </summary>
        private void LinkConfirm_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType != Enums.Item.LinkType.None;
            sa.IsReadOnly = LinkType == Enums.Item.LinkType.Url && LinkTab;
        }

        #endregion

        #endregion

        #region Data

        #region Text

        [SimpleLocalize("Item.LabelItem.Text", "Item.LabelItem.Text.Description", "Property.Category.Data")]
        [SimpleOrder(200)]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string Text
        {
            // Reads the text from the Globalization store under this item's Id, not from a field,
            // so ApplyString can rewrite every language's copy.
            get { return Globalization.GetString(Id, "Globalization.Label.Text"); }

            set
            {
                Globalization.SetString(Id, "Globalization.Label.Text", value);
            }
        }

        #endregion

        #region Args

        /// <summary>
        /// Values substituted into Text; element i fills placeholder {i+1}. ReadXml can store null
        /// entries here to keep positions.
        /// </summary>
        private DataSpaceValue[] args;

        [SimpleLocalize("Item.LabelItem.Args", "Item.LabelItem.Args.Description", "Property.Category.Data")]
        [SimpleOrder(201)]
        [TypeConverter(typeof(DataSpaceValueArrayConverter))]
        [SimpleArrayModifyAttribute(true)]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public DataSpaceValue[] Args
        {
            get { return args; }

            set
            {
                // Must run before the field is assigned: ApplyString reads this.args as the old
                // count, so swapping these lines would make old and new counts equal and no
                // placeholders would be added or removed.
                ApplyString(value);
                args = value;
            }
        }

        #endregion

        #region ToolTip

        [SimpleLocalize("Item.LabelItem.Tooltip", "Item.LabelItem.Tooltip.Description", "Property.Category.Data")]
        [SimpleOrder(202)]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string Tooltip
        {
            get { return Globalization.GetString(Id, "Globalization.Label.Tooltip"); }

            set
            {
                Globalization.SetString(Id, "Globalization.Label.Tooltip", value);
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Sets defaults for every setting; ReadXml later overwrites them from the stored XML.
        /// </summary>
        public LabelItem(DocumentFactory factory)
            : base(factory)
        {
            #region Default Size

            DefaultSize = new Size(170, 32);
            MaximumSize = new Size(4096, 4096);
            // The size range runs from 1x1 to 4096x4096, with a default of 170x32.
            MinimumSize = new Size(1, 1);

            Transform = TransformType.All;

            #endregion

            #region Style

            BackColor = Color.White;
            BackImage = null;

            // Creates the shared FontInfo that all Font* properties read and write; it has to
            // exist before any of those accessors runs.
            Font = new FontInfo();

            TextHorizontalAlign = Enums.Web.HorizontalAlign.Left;
            TextVerticalAlign = Enums.Web.VerticalAlign.Middle;
            TextWrap = false;

            #endregion

            #region Common

            #region Link

            LinkType = Enums.Item.LinkType.None;
            LinkPanel = null;
            LinkUrl = null;
            LinkTab = false;
            LinkTime = null;
            LinkArgs = null;
            // Color.Empty is also the value ReadXml falls back to when the LinkHover attribute is
            // missing.
            LinkHover = Color.Empty;
            LinkConfirm = false;

            #endregion

            #region Data

            // Goes through the Args setter; with old and new counts both zero ApplyString adds and
            // removes nothing, though a null text may become empty if a context is set.
            Args = null;

            #endregion

            #endregion
        }

        #endregion

        #region Method

        #region Xml

        /// <summary>
        /// Reads the full item, not just its style.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        /// <summary>
        /// Reads what WriteXml writes, in the same order. The base item's XML comes first, then
        /// this item's Tag element. With styleOnly set, it skips BackImage, the link settings and
        /// the arguments, and those keep their current values.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            #region Item

            base.ReadXml(reader, styleOnly);
            XmlUtil.ReadTo(reader, this.Tag);

            #region Style

            // Style values are attributes of the Style element; each one missing falls back to the
            // same default the constructor uses.
            XmlUtil.ReadTo(reader, "Style");
            BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), Color.White);
            TextHorizontalAlign = (Enums.Web.HorizontalAlign)XmlUtil.ToInt32(reader.GetAttribute("TextHorizontalAlign"), (int)Enums.Web.HorizontalAlign.Left);
            TextVerticalAlign = (Enums.Web.VerticalAlign)XmlUtil.ToInt32(reader.GetAttribute("TextVerticalAlign"), (int)Enums.Web.VerticalAlign.Middle);
            TextWrap = XmlUtil.ToBool(reader.GetAttribute("TextWrap"), false);
            if (!styleOnly)
            {
                XmlUtil.ReadTo(reader, "BackImage");
                // An empty BackImage element means no image, so BackImage keeps its current value.
                if (!reader.IsEmptyElement)
                    BackImage = new CyraVexImage(reader);
            }
            XmlUtil.ReadTo(reader, "Font");
            // An empty Font element keeps the existing FontInfo rather than clearing it, so the
            // Font* accessors never meet a null font.
            if (!reader.IsEmptyElement)
                Font = new FontInfo(reader);

            // Positions the reader on Common so the link attributes below are read from that
            // element even when styleOnly skips the link block.
            XmlUtil.ReadTo(reader, "Common");

            #endregion

            #region Common

            if (!styleOnly)
            {
                #region Link

                LinkType = (Enums.Item.LinkType)XmlUtil.ToInt32(reader.GetAttribute("LinkType"), (int)Enums.Item.LinkType.None);
                LinkUrl = reader.GetAttribute("LinkUrl");
                LinkTab = XmlUtil.ToBool(reader.GetAttribute("LinkTab"), false);
                LinkHover = XmlUtil.ToColor(reader.GetAttribute("LinkHover"), Color.Empty);
                LinkConfirm = XmlUtil.ToBool(reader.GetAttribute("LinkConfirm"), false);

                XmlUtil.ReadTo(reader, "LinkPanel");
                if (!reader.IsEmptyElement)
                    LinkPanel = new CyraVexPanel(reader);

                // The second argument of ReadTo is given as "Common"; the Name test confirms
                // LinkArgs was actually reached before its children are read.
                XmlUtil.ReadTo(reader, "LinkArgs", "Common");
                if (reader.Name == "LinkArgs" && !reader.IsEmptyElement)
                {
                    List<DataSpaceDimension> lLinkArgs = new List<DataSpaceDimension>();
                    // Collects LinkArg children until the closing LinkArgs tag. An empty LinkArg
                    // adds a null so later entries keep their index.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "LinkArg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                                lLinkArgs.Add(new DataSpaceDimension(reader));
                            else
                                lLinkArgs.Add(null);
                        }
                        else if (reader.Name == "LinkArgs" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                    }

                    // An empty LinkArgs element yields a zero-length array, while a missing one
                    // sets null in the else branch.
                    LinkArgs = lLinkArgs.ToArray();
                }
                else
                    LinkArgs = null;

                XmlUtil.ReadTo(reader, "LinkTime", "Common");
                // LinkTime is assigned only when a non-empty element is found; otherwise the
                // previous value remains.
                if (reader.Name == "LinkTime" && !reader.IsEmptyElement)
                    LinkTime = new DataSpaceDimension(reader);

                #endregion
            }

            #endregion

            #region Data

            XmlUtil.ReadTo(reader, "Data");
            if (!styleOnly)
            {
                // Args is replaced only when the element has content, so an empty Args element
                // leaves the current array in place.
                XmlUtil.ReadTo(reader, "Args");
                if (!reader.IsEmptyElement)
                {
                    List<DataSpaceValue> lArgs = new List<DataSpaceValue>();
                    // Same collection loop as LinkArgs: each empty Arg becomes a null entry, and
                    // the loop stops at the closing Args tag.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Arg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                                lArgs.Add(new DataSpaceValue(reader));
                            else
                                lArgs.Add(null);
                        }
                        else if (reader.Name == "Args" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                    }

                    // Assigned through the setter, so ApplyString runs and may append or strip
                    // placeholders in the stored text for the new argument count.
                    Args = lArgs.ToArray();
                }
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Writes the full item, including the link and data parts.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        /// <summary>
        /// Writes the base item, then the Tag element with Style, Common and Data children.
        /// Attributes go straight after each WriteStartElement, because XmlWriter accepts
        /// attributes only before child content. Null values still produce an empty element, which
        /// ReadXml's IsEmptyElement checks rely on.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            #region Item

            base.WriteXml(writer, styleOnly);
            writer.WriteStartElement(this.Tag);

            #region Style

            writer.WriteStartElement("Style");
            writer.WriteAttributeString("BackColor", XmlUtil.ToString(BackColor));
            writer.WriteAttributeString("TextHorizontalAlign", XmlUtil.ToString((int)TextHorizontalAlign));
            writer.WriteAttributeString("TextVerticalAlign", XmlUtil.ToString((int)TextVerticalAlign));
            writer.WriteAttributeString("TextWrap", XmlUtil.ToString(TextWrap));
            // BackImage is left out entirely in style-only output, matching the styleOnly skip in
            // ReadXml.
            if (!styleOnly)
            {
                writer.WriteStartElement("BackImage");
                if (BackImage != null)
                    BackImage.WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Font");
            if (Font != null)
                Font.WriteXml(writer);
            writer.WriteEndElement();            

            // Closes Style.
            writer.WriteEndElement();

            #endregion

            #region Common

            // Common is always written so ReadXml can position on it, but in style-only output it
            // carries no attributes or children.
            writer.WriteStartElement("Common");
            if (!styleOnly)
            {
                #region Link

                writer.WriteAttributeString("LinkType", XmlUtil.ToString((int)LinkType));
                writer.WriteAttributeString("LinkUrl", LinkUrl);
                writer.WriteAttributeString("LinkTab", XmlUtil.ToString(LinkTab));
                writer.WriteAttributeString("LinkHover", XmlUtil.ToString(LinkHover));
                writer.WriteAttributeString("LinkConfirm", XmlUtil.ToString(LinkConfirm));

                writer.WriteStartElement("LinkPanel");
                if (LinkPanel != null)
                    LinkPanel.WriteXml(writer);
                writer.WriteEndElement();

                writer.WriteStartElement("LinkArgs");
                if (LinkArgs != null)
                {
                    foreach (DataSpaceDimension dimension in LinkArgs)
                    {
                        // One LinkArg per entry, empty for null entries, so ReadXml restores the
                        // same length and positions.
                        writer.WriteStartElement("LinkArg");
                        if (dimension != null)
                            dimension.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("LinkTime");
                if (LinkTime != null)
                    LinkTime.WriteXml(writer);
                writer.WriteEndElement();

                #endregion
            }
            // Closes Common.
            writer.WriteEndElement();

            #endregion

            #region Data

            // Data is always written; in style-only output it is left empty.
            writer.WriteStartElement("Data");
            if (!styleOnly)
            {
                writer.WriteStartElement("Args");

                if (Args != null)
                {
                    foreach (DataSpaceValue value in Args)
                    {
                        // One Arg per entry, empty for null, so placeholder numbering survives a
                        // save and reload.
                        writer.WriteStartElement("Arg");
                        if (value != null)
                            value.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }
            // Closes Data.
            writer.WriteEndElement();

            #endregion

            // Closes the Tag element opened after the base item's XML.
            writer.WriteEndElement();

            #endregion
        }

        #endregion

        #region Value

        /// <summary>
        /// Rewrites the stored text so its placeholders follow an argument count change. It does
        /// nothing without a Context and Document. With a multi-language document it rewrites the
        /// text of every available language, treating a missing text as empty; otherwise it
        /// rewrites only the current Text.
        /// </summary>
        private void ApplyString(DataSpaceValue[] args)
        {
            int oldCount = this.args != null ? this.args.Length : 0;
            int newCount = args != null ? args.Length : 0;

            if (Context != null && Context.Document != null)
            {
                if (Context.Document.MultiLanguage)
                {
                    foreach (CyraVex.Resources.Text.LanguagesInfo info in CyraVex.Resources.Text.GetAvailableLanguages())
                        Globalization.SetString(Id, "Globalization.Label.Text", ApplyString(Globalization.GetString(Id, "Globalization.Label.Text", info.Language) ?? String.Empty, oldCount, newCount), info.Language);
                }
                else
                    Text = ApplyString(Text ?? String.Empty, oldCount, newCount);
            }
        }

        /// <summary>
        /// Appends each missing placeholder {1}..{n} to the end of s, then deletes every
        /// placeholder from {n+1} up to {o}. Example: "Total {1}" going from 1 to 3 becomes "Total
        /// {1}{2}{3}"; "A{1}B{2}{3}" going from 3 to 1 becomes "A{1}B". Placeholders above the old
        /// count are not touched.
        /// </summary>
        private string ApplyString(string s, int o, int n)
        {
            for (int i = 0; i < n; i++)
            {
                if (!s.Contains("{" + (i + 1) + "}"))
                    s += "{" + (i + 1) + "}";
            }

            for (int i = n; i < o; i++)
            {
                s = s.Replace("{" + (i + 1) + "}", String.Empty);
            }
            
            return s;
        }

        /// <summary>
        /// Builds the text to display by filling Text's placeholders with the current values of
        /// Args. Returns an empty string when Text is null or empty, and Text unchanged when Args
        /// is null, so the placeholders then appear literally.
        /// </summary>
        public string GetTextString()
        {
            if (!String.IsNullOrEmpty(Text))
            {
                object[] os = null;

                if (Args != null)
                {
                    // The array is one longer than Args, and slot 0 holds an empty string; that is
                    // why placeholders start at {1} and why {0} prints nothing.
                    os = new object[Args.Length + 1];
                    os[0] = String.Empty;
                    for (int i = 0; i < Args.Length; i++)
                        os[i + 1] = DataSpaceOperation.GetValueString(Context.Data, Args[i]);
                }

                if (os != null)
                    return String.Format(Text, os);
                else
                    return Text;
            }
            return String.Empty;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Paints the label into r: a background first, then the text from GetTextString, using the
        /// resolved font, colour, alignment and wrap settings.
        /// </summary>
        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");
            try
            {
                // Turns off smoothing for the fills and text drawn below.
                g.SmoothingMode = SmoothingMode.None;

                // Looks up the buffered image for BackImage; when none is found, the background
                // colour is painted instead.
                Image image = Context.ImageBuffer[BackImage];

                if (image != null)
                    GraphicsLibrary.DrawBack(g, r, image);
                else
                    GraphicsLibrary.DrawBack(g, r, BackColor);
                GraphicsLibrary.DrawString(g, r, 
                    GetTextString(), FontInfo.GetFont(Font), Font.Color, 
                    TextHorizontalAlign, TextVerticalAlign, TextWrap);
            }
            catch (Exception ex)
            {
                // Any failure, such as a format error in the text, is logged as a warning rather
                // than thrown, so a failed draw can leave the background painted without text.
                Logger.Warning(ex);
            }
            Logger.Debug("Drawing completed.");
        }

        #endregion

        #endregion
    }
}
