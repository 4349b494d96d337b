/*
 * Shows the chosen time period as text on a dashboard, with a drop-down arrow beside it, and
 * exposes its style and data settings through attribute-driven properties. Each private *_Method
 * hook is named in a SimpleMethod attribute. It sets IsBrowsable or IsReadOnly from the current
 * data context, so the macro settings and the dimension settings swap places when the data space
 * origin is External. ReadXml and WriteXml walk the same element order: Tag, then Style (with Font
 * inside), then Data (with Dimensions inside). Draw picks one or two text areas from DisplayType
 * and fills them from the GetDescription* methods. Those methods gather dates from the time
 * selection or from each dimension space and format them through GetDateTimeDescription according
 * to SelectType.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Xml;

using CyraVex.Log;
using CyraVex.Rendering;
using CyraVex.Types.Attribute;
using CyraVex.Types.Data;
using CyraVex.Types.Time;
using CyraVex.Types.Util;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.TimeSelect.Design;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.UI.Design;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Data.Def;
using static CyraVex.DataEngine.DataSpace;

namespace CyraVex.Document.Template.Dashboard.Item
{
    public class TimeSelectItem : DashboardItem
    {
        /// <summary>
        /// Style backing fields. The Font* properties all read and write through the one font
        /// object, so it must never be null; the constructor sets a new FontInfo.
        /// </summary>
        private Color backColor;
        private FontInfo font;
        private Enums.Web.HorizontalAlign textHorizontalAlign;
        private Enums.Web.VerticalAlign textVerticalAlign;

        /// <summary>
        /// May be null, both by default and after reading a document with no usable Dimensions
        /// element. It may also hold null entries, one for each empty Dimension element that was
        /// read.
        /// </summary>
        private DataSpaceDimension[] dimensions;
        private Enums.Item.TimeSelectType selectType;
        private Enums.Item.TimeDisplayType displayType;

        /// <summary>
        /// These three values are only shown in the grid when the data space origin is External;
        /// see the matching hooks below.
        /// </summary>
        private string macro;
        private Enums.Item.TimeSelectMacroValueType macroValueType;
        private DateTime macroTime;

        /// <summary>
        /// Element name that WriteXml writes and ReadXml searches for. Documents written under
        /// another value would no longer be found by ReadXml.
        /// </summary>
        public override string Tag
        {
            get
            {
                return "TimeSelect";
            }
        }

        #region Item.Style

        [SimpleLocalizeAttribute("Item.Style.BackColor", "Item.Style.BackColor.Description", "Property.Category.Back")]
        [SimpleOrderAttribute(110)]
        [System.ComponentModel.Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// Hidden from the grid; the separate Font* properties edit it field by field. Assigning
        /// null here would make every one of them throw.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public CyraVex.Document.Template.Dashboard.UI.FontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Name", "UI.FontInfo.Name.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(150)]
        [System.ComponentModel.TypeConverter(typeof(FontNameConverter))]
        [System.ComponentModel.Editor(typeof(System.Drawing.Design.FontNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [SimpleMethod("FontName_Method")]
        public string FontName
        {
            get
            {
                return font.Name;
            }
            set
            {
                font.Name = value;
            }
        }

        /// <summary>
        /// Hook named in FontName's SimpleMethod attribute. It calls Validate on the shared font
        /// whenever that hook runs.
        /// </summary>
        private void FontName_Method(SimpleAttributes sa)
        {
            font.Validate();
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Size", "UI.FontInfo.Size.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(151)]
        [System.ComponentModel.TypeConverter(typeof(Int32PlusConverter))]
        public int FontSize
        {
            get
            {
                return font.Size;
            }
            set
            {
                font.Size = value;
            }
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Color", "UI.FontInfo.Color.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(152)]
        [System.ComponentModel.Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color FontColor
        {
            get
            {
                return font.Color;
            }
            set
            {
                font.Color = value;
            }
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Bold", "UI.FontInfo.Bold.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(153)]
        [SimpleMethod("FontBold_Method")]
        public bool FontBold
        {
            get
            {
                return font.Bold;
            }
            set
            {
                font.Bold = value;
            }
        }

        /// <summary>
        /// Makes Bold read-only when the current font cannot be resolved, or when the same face
        /// cannot be created at 8 points with Bold toggled. If Bold is on, XOR removes it
        /// (Bold|Italic becomes Italic); if off, OR adds it. A null from TryGetFont means the face
        /// has no such style.
        /// </summary>
        private void FontBold_Method(SimpleAttributes sa)
        {
            System.Drawing.Font baseFont = FontInfo.GetFont(this.font);
            sa.IsReadOnly = (baseFont == null || FontInfo.TryGetFont(this.font.Name, 8f, this.font.Bold ? baseFont.Style ^ System.Drawing.FontStyle.Bold : baseFont.Style | System.Drawing.FontStyle.Bold) == null);
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Italic", "UI.FontInfo.Italic.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(154)]
        [SimpleMethod("FontItalic_Method")]
        public bool FontItalic
        {
            get
            {
                return font.Italic;
            }
            set
            {
                font.Italic = value;
            }
        }

        /// <summary>
        /// Same probe as for Bold, applied to the Italic flag: the toggled style is tried at 8
        /// points and the property locks if it fails.
        /// </summary>
        private void FontItalic_Method(SimpleAttributes sa)
        {
            System.Drawing.Font baseFont = FontInfo.GetFont(this.font);
            sa.IsReadOnly = (baseFont == null || FontInfo.TryGetFont(this.font.Name, 8f, this.font.Italic ? baseFont.Style ^ System.Drawing.FontStyle.Italic : baseFont.Style | System.Drawing.FontStyle.Italic) == null);
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Underline", "UI.FontInfo.Underline.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(155)]
        [SimpleMethod("FontUnderline_Method")]
        public bool FontUnderline
        {
            get
            {
                return font.Underline;
            }
            set
            {
                font.Underline = value;
            }
        }

        /// <summary>
        /// Same probe as for Bold, applied to Underline.
        /// </summary>
        private void FontUnderline_Method(SimpleAttributes sa)
        {
            System.Drawing.Font baseFont = FontInfo.GetFont(this.font);
            sa.IsReadOnly = (baseFont == null || FontInfo.TryGetFont(this.font.Name, 8f, this.font.Underline ? baseFont.Style ^ System.Drawing.FontStyle.Underline : baseFont.Style | System.Drawing.FontStyle.Underline) == null);
        }

        [SimpleLocalizeAttribute("UI.FontInfo.Strikeout", "UI.FontInfo.Strikeout.Description", "Property.Category.Font")]
        [SimpleOrderAttribute(156)]
        [SimpleMethod("FontStrikeout_Method")]
        public bool FontStrikeout
        {
            get
            {
                return font.Strikeout;
            }
            set
            {
                font.Strikeout = value;
            }
        }

        /// <summary>
        /// Same probe as for Bold, applied to Strikeout.
        /// </summary>
        private void FontStrikeout_Method(SimpleAttributes sa)
        {
            System.Drawing.Font baseFont = FontInfo.GetFont(this.font);
            sa.IsReadOnly = (baseFont == null || FontInfo.TryGetFont(this.font.Name, 8f, this.font.Strikeout ? baseFont.Style ^ System.Drawing.FontStyle.Strikeout : baseFont.Style | System.Drawing.FontStyle.Strikeout) == null);
        }


        [SimpleLocalizeAttribute("Item.Style.TextHorizontalAlign", "Item.Style.TextHorizontalAlign.Description", "Property.Category.Text")]
        [SimpleOrderAttribute(160)]
        public Enums.Web.HorizontalAlign TextHorizontalAlign
        {
            get
            {
                return textHorizontalAlign;
            }
            set
            {
                textHorizontalAlign = value;
            }
        }

        [SimpleLocalizeAttribute("Item.Style.TextVerticalAlign", "Item.Style.TextVerticalAlign.Description", "Property.Category.Text")]
        [SimpleOrderAttribute(161)]
        public Enums.Web.VerticalAlign TextVerticalAlign
        {
            get
            {
                return textVerticalAlign;
            }
            set
            {
                textVerticalAlign = value;
            }
        }
        #endregion

        #region Item.Data

        /// <summary>
        /// Not kept in a field. It is stored in Globalization under this item's Id and a fixed key,
        /// so WriteXml and ReadXml here never touch it.
        /// </summary>
        [SimpleLocalizeAttribute("Item.TimeSelectItem.Text", "Item.TimeSelectItem.Text.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(200)]
        [System.ComponentModel.Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Text
        {
            get
            {
                return Globalization.GetString(Id, "Globalization.TimeSelect.Text");
            }
            set
            {
                Globalization.SetString(Id, "Globalization.TimeSelect.Text", value); 
            }
        }

        [SimpleLocalizeAttribute("Item.TimeSelectItem.Dimensions", "Item.TimeSelectItem.Dimensions.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(201)]
        [SimpleMethod("Dimensions_Method")]
        [System.ComponentModel.Editor(typeof(TimeSelectDimensionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverter(typeof(TimeSelectDimensionConverter))]
        public CyraVex.Document.Template.Dashboard.Data.Def.DataSpaceDimension[] Dimensions
        {
            get
            {
                return dimensions;
            }
            set
            {
                dimensions = value;
            }
        }

        /// <summary>
        /// Shown only when data exists and its origin is not External. With Context.Data null the
        /// list is hidden.
        /// </summary>
        private void Dimensions_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Context.Data != null && Context.Data.DataSpaceOrigin != DataSpaceOriginEnum.External;
        }

        [SimpleLocalizeAttribute("Item.TimeSelectItem.SelectType", "Item.TimeSelectItem.SelectType.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(202)]
        [SimpleMethod("SelectType_Method")]
        public Enums.Item.TimeSelectType SelectType
        {
            get
            {
                return selectType;
            }
            set
            {
                selectType = value;
            }
        }

        /// <summary>
        /// Always editable for an External origin. Otherwise, including when Context.Data is null,
        /// it stays read-only until at least one dimension is chosen, since the period only applies
        /// to chosen dimensions.
        /// </summary>
        private void SelectType_Method(SimpleAttributes sa)
        {
            if (Context.Data != null && Context.Data.DataSpaceOrigin == DataSpaceOriginEnum.External)
            {
                sa.IsReadOnly = false;
            }
            else
            {
                sa.IsReadOnly = (Dimensions == null || Dimensions.Length == 0);
            }
        }

        [SimpleLocalizeAttribute("Item.TimeSelectItem.DisplayType", "Item.TimeSelectItem.DisplayType.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(203)]
        [SimpleMethod("DisplayType_Method")]
        public Enums.Item.TimeDisplayType DisplayType
        {
            get
            {
                return displayType;
            }
            set
            {
                displayType = value;
            }
        }

        /// <summary>
        /// Hidden entirely for an External origin. Otherwise it is visible but read-only while no
        /// dimension is chosen.
        /// </summary>
        private void DisplayType_Method(SimpleAttributes sa)
        {
            if (Context.Data != null && Context.Data.DataSpaceOrigin == DataSpaceOriginEnum.External)
            {
                sa.IsBrowsable = false;
            }
            else
            {
                sa.IsBrowsable = true;
                sa.IsReadOnly = (Dimensions == null || Dimensions.Length == 0);
            }
        }

        [SimpleLocalizeAttribute("Item.TimeSelectItem.Macro", "Item.TimeSelectItem.Macro.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(204)]
        [SimpleMethod("Macro_Method")]
        [System.ComponentModel.TypeConverter(typeof(MacroEditorConverter))]
        public string Macro
        {
            get
            {
                return macro;
            }
            set
            {
                macro = value;
            }
        }

        /// <summary>
        /// The opposite test from Dimensions_Method. When data exists, exactly one of Macro and
        /// Dimensions is visible; with no data, neither is.
        /// </summary>
        private void Macro_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Context.Data != null && Context.Data.DataSpaceOrigin == DataSpaceOriginEnum.External;
        }

        [SimpleLocalizeAttribute("Item.TimeSelectItem.MacroValueType", "Item.TimeSelectItem.MacroValueType.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(205)]
        [SimpleMethod("MacroValueType_Method")]
        public Enums.Item.TimeSelectMacroValueType MacroValueType
        {
            get
            {
                return macroValueType;
            }
            set
            {
                macroValueType = value;
            }
        }

        private void MacroValueType_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Context.Data != null && Context.Data.DataSpaceOrigin == DataSpaceOriginEnum.External;
        }

        [SimpleLocalizeAttribute("Item.TimeSelectItem.MacroTime", "Item.TimeSelectItem.MacroTime.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(206)]
        [SimpleMethod("MacroTime_Method")]
        public DateTime MacroTime
        {
            get
            {
                return macroTime;
            }
            set
            {
                macroTime = value;
            }
        }

        /// <summary>
        /// Visible under the same External rule as Macro. It is editable only when MacroValueType
        /// is Selected; for any other value type the stored time is shown read-only.
        /// </summary>
        private void MacroTime_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Context.Data != null && Context.Data.DataSpaceOrigin == DataSpaceOriginEnum.External;
            sa.IsReadOnly = MacroValueType != Enums.Item.TimeSelectMacroValueType.Selected;
        }
        #endregion

        /// <summary>
        /// Base size limits and border come first, then the style defaults, then the data defaults.
        /// Dimensions starts null, so SelectType and DisplayType open read-only until dimensions
        /// are picked.
        /// </summary>
        public TimeSelectItem(DocumentFactory factory)
            : base(factory)
        {
            this.DefaultSize = new Size(170, 32);
            this.MaximumSize = new Size(4096, 512);
            this.MinimumSize = new Size(1, 1);

            this.Transform = TransformType.All;

            this.BorderStyle = Enums.Web.BorderStyle.Solid;
            this.BorderColor = Color.FromArgb(112, 112, 112);
            this.BorderWidth = 1;


            this.BackColor = Color.White;
            this.Font = new FontInfo();
            this.TextHorizontalAlign = Enums.Web.HorizontalAlign.Left;
            this.TextVerticalAlign = Enums.Web.VerticalAlign.Middle;

            this.Dimensions = null;
            this.SelectType = Enums.Item.TimeSelectType.Daily;
            this.DisplayType = Enums.Item.TimeDisplayType.Default;
            this.MacroValueType = Enums.Item.TimeSelectMacroValueType.Current;
        }


        /// <summary>
        /// Reads the full item, style and data together.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        /// <summary>
        /// Steps must follow WriteXml's order, because each ReadTo moves forward only. Missing
        /// attributes fall back to Color.Empty for BackColor (not the constructor's White),
        /// Left/Middle for alignment, Current for MacroValueType and DateTime.Now for MacroTime. A
        /// missing Macro becomes null.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);

            XmlUtil.ReadTo(reader, this.Tag);

            XmlUtil.ReadTo(reader, "Style");

            this.BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), System.Drawing.Color.Empty);
            this.TextHorizontalAlign = (Enums.Web.HorizontalAlign)XmlUtil.ToInt32(reader.GetAttribute("TextHorizontalAlign"), (int)Enums.Web.HorizontalAlign.Left);
            this.TextVerticalAlign = (Enums.Web.VerticalAlign)XmlUtil.ToInt32(reader.GetAttribute("TextVerticalAlign"), (int)Enums.Web.VerticalAlign.Middle);

            this.Macro = reader.GetAttribute("Macro");
            this.MacroValueType = (Enums.Item.TimeSelectMacroValueType)XmlUtil.ToInt32(reader.GetAttribute("MacroValueType"), (int)Enums.Item.TimeSelectMacroValueType.Current);
            this.MacroTime = XmlUtil.ToDateTime(reader.GetAttribute("MacroTime"), DateTime.Now);

            // An empty Font element leaves the current Font object in place. That is the
            // constructor's default, or whatever the item held before this read.
            XmlUtil.ReadTo(reader, "Font");
            if (!reader.IsEmptyElement)
            {
                this.Font = new FontInfo(reader);
            }

            XmlUtil.ReadTo(reader, "Data");

            // With styleOnly set, SelectType, DisplayType and Dimensions are left exactly as they
            // were.
            if (!styleOnly)
            {
                this.SelectType = (Enums.Item.TimeSelectType)XmlUtil.ToInt32(reader.GetAttribute("SelectType"), (int)Enums.Item.TimeSelectType.Daily);
                this.DisplayType = (Enums.Item.TimeDisplayType)XmlUtil.ToInt32(reader.GetAttribute("DisplayType"), (int)Enums.Item.TimeDisplayType.Default);

                // Reading stops at whichever of the two names comes first. Anything other than a
                // non-empty Dimensions element ends up as null Dimensions.
                XmlUtil.ReadTo(reader, new string[] { "Dimensions", this.Tag });
                if (reader.Name == "Dimensions" && !reader.IsEmptyElement)
                {
                    List<DataSpaceDimension> ds = new List<DataSpaceDimension>();

                    // Each Dimension element adds one entry in document order. An empty element
                    // adds null to keep its position, which mirrors WriteXml writing an empty
                    // Dimension for a null entry. The loop stops at the closing Dimensions tag, or
                    // when Read returns false.
                    while ( XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Dimension" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                            {
                                ds.Add(new DataSpaceDimension(reader));
                            }
                            else
                            {
                                ds.Add(null);
                            }
                        }
                        else if (reader.Name == "Dimensions" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }

                    // A non-empty Dimensions element with no Dimension children yields an empty
                    // array, not null.
                    this.Dimensions = ds.ToArray();
                }
                else 
                {
                    this.Dimensions = null;
                }
            }
        }

        /// <summary>
        /// Writes the full item, style and data together.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        /// <summary>
        /// Writes after the base item's content, in the layout ReadXml expects: Tag holds Style
        /// (attributes plus a Font child) and then Data (attributes plus a Dimensions child). Every
        /// element opened here is closed here.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);

            writer.WriteStartElement(this.Tag);
            writer.WriteStartElement("Style");

            writer.WriteAttributeString("BackColor", XmlUtil.ToString(this.BackColor));
            writer.WriteAttributeString("TextHorizontalAlign", XmlUtil.ToString((int)this.TextHorizontalAlign));
            writer.WriteAttributeString("TextVerticalAlign", XmlUtil.ToString((int)this.TextVerticalAlign));

            writer.WriteAttributeString("Macro", this.Macro);
            writer.WriteAttributeString("MacroValueType", XmlUtil.ToString((int)this.MacroValueType));
            writer.WriteAttributeString("MacroTime", XmlUtil.ToString(this.MacroTime));

            // The Font element is always written, even with no content. ReadXml treats an empty
            // one as "keep the current font".
            writer.WriteStartElement("Font");
            if (this.Font != null)
            {
                this.Font.WriteXml(writer);
            }
            writer.WriteEndElement();

            // Closes Style.
            writer.WriteEndElement();

            writer.WriteStartElement("Data");

            // With styleOnly set, Data is written as an empty element with no attributes and no
            // Dimensions child.
            if (!styleOnly)
            {
                writer.WriteAttributeString("SelectType", XmlUtil.ToString((int)this.SelectType));
                writer.WriteAttributeString("DisplayType", XmlUtil.ToString((int)this.DisplayType));

                writer.WriteStartElement("Dimensions");
                if (Dimensions != null)
                {
                    foreach (DataSpaceDimension ds in this.Dimensions)
                    {
                        writer.WriteStartElement("Dimension");
                        if (ds != null)
                        {
                            ds.WriteXml(writer);
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }

            // Closes Data.
            writer.WriteEndElement();

            // Closes the Tag element.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds the text for the default display and returns an empty string when there are no
        /// dimensions or no selection. With a time selection, each dimension's selected times are
        /// collected; if a dimension has no entry, the entry stored under an empty name is used
        /// instead. Without a time selection, each dimension's loaded date range is described.
        /// Duplicates are removed by the HashSet before joining with ", ".
        /// </summary>
        public virtual string GetDescriptionDefault()
        {
            StringBuilder sb = new StringBuilder();

            if (Dimensions != null && Context.Selection != null)
            {
                // The Selection check repeats the outer test, so only Selection.Time decides
                // between the two branches below.
                if (Context.Selection != null && Context.Selection.Time != null)
                {
                    List<DateTime> times = new List<DateTime>();

                    foreach (DataSpaceDimension d in Dimensions)
                    {
                        TimeSelection.DimensionSelection s = Context.Selection.Time.Dimensions[d.Name];
                        if (s == null)
                        {
                            s = Context.Selection.Time.Dimensions[string.Empty];
                        }

                        if (s != null)
                        {
                            foreach (CyraVex.Types.Objects.CyraVexTime time in s.Times)
                            {
                                // A macro time has no fixed date, so the current moment is
                                // described in its place.
                                times.Add(time.TimeStart.Type == CyraVex.Types.Objects.CyraVexTime.TimeType.Macro ? DateTime.Now : time.TimeStart.BaseTime);
                            }
                        }
                    }

                    // With Monthly, times on the 3rd and 20th of one month format to the same
                    // string and appear once. If no times were found, the current date is
                    // described instead of leaving the text blank.
                    if (times.Count > 0)
                    {
                        HashSet<string> descriptions = new HashSet<string>();

                        foreach (DateTime dt in times)
                        {
                            descriptions.Add(GetDateTimeDescription(dt));
                        }

                        foreach (string s in descriptions)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }

                            sb.Append(s);
                        }
                    }
                    else
                    {
                        sb.Append(GetDateTimeDescription(DateTime.Now));
                    }
                }
                else
                {
                    HashSet<string> descriptions = new HashSet<string>();

                    foreach (DataSpaceDimension d in Dimensions)
                    {
                        // Index 0 of a dimension space's ID array is never read as a date; dates
                        // start at index 1 and are read as DAY-granularity date points.
                        var space = DataSpaceOperation.GetDimensionSpace(Context.Data, d.Name);
                        if (space != null)
                        {
                            // More than two loaded rows gives a range from ID[1] to the last
                            // loaded row. For example, 5 rows gives ID[1] to ID[4]. Otherwise, if
                            // ID holds at least two entries, only the date at ID[1] is shown.
                            if (space.LoadedRows > 2)
                            {
                                descriptions.Add(
                                    string.Format("{0} - {1}",
                                    GetDateTimeDescription(new CyraVex.Types.Time.DatePoint(CyraVex.Types.Time.Granularity.DAY, space.ID[1]).GetDateTime()),
                                    GetDateTimeDescription(new CyraVex.Types.Time.DatePoint(CyraVex.Types.Time.Granularity.DAY, space.ID[space.LoadedRows - 1]).GetDateTime())
                                ));
                            }
                            else if (space.ID.Length > 1)
                            {
                                descriptions.Add(GetDateTimeDescription(new CyraVex.Types.Time.DatePoint(CyraVex.Types.Time.Granularity.DAY, space.ID[1]).GetDateTime()));
                            }
                        }
                    }

                    foreach (string s in descriptions)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }

                        sb.Append(s);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Start text for the FromTo display: the date at ID[1] of each dimension's space,
        /// deduplicated and joined with ", ". Selection must be non-null, but its contents are not
        /// read.
        /// </summary>
        public virtual string GetDescriptionFrom()
        {
            StringBuilder sb = new StringBuilder();

            if (Dimensions != null && Context.Selection != null)
            {
                HashSet<string> descriptions = new HashSet<string>();

                foreach (DataSpaceDimension d in Dimensions)
                {
                    var dim = DataSpaceOperation.GetDimensionSpace(Context.Data, d.Name);

                    if (dim != null && dim.ID.Length > 1)
                    {
                        descriptions.Add(
                            GetDateTimeDescription(new CyraVex.Types.Time.DatePoint(CyraVex.Types.Time.Granularity.DAY, dim.ID[1]).GetDateTime())
                        );
                    }
                }

                foreach (string s in descriptions)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(s);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// End text for the FromTo display, built like GetDescriptionFrom. For example, 5 loaded
        /// rows gives ID[4], while 1 loaded row gives Math.Max(0, 1) = 1, so ID[1].
        /// </summary>
        public virtual string GetDescriptionTo()
        {
            StringBuilder sb = new StringBuilder();

            if (Dimensions != null && Context.Selection != null)
            {
                HashSet<string> descriptions = new HashSet<string>();

                foreach (DataSpaceDimension d in Dimensions)
                {
                    var dim = DataSpaceOperation.GetDimensionSpace(Context.Data, d.Name);

                    if (dim != null && dim.ID.Length > 1)
                    {
                        // The end date is taken from the last loaded row, not from the end of the
                        // ID array. With fewer than two loaded rows it falls back to the date at
                        // ID[1], since index 0 is never read as a date.
                        descriptions.Add(
                            GetDateTimeDescription(new CyraVex.Types.Time.DatePoint(CyraVex.Types.Time.Granularity.DAY, dim.ID[Math.Max(dim.LoadedRows - 1, 1)]).GetDateTime())
                        );
                    }
                }

                foreach (string s in descriptions)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(s);
                }
            }

            return sb.ToString();
        }

        static string[] QUARTER = new string[] { "I", "II", "III", "IV" };
        static string[] QUARTER_TO_HALFYEAR = new string[] { "I", "I", "II", "II" };

        /// <summary>
        /// Formats one date at the granularity of SelectType. Daily and Monthly use the shared date
        /// formats. Weekly is "week year". Quarterly for an August date is Quarter 3, so "III"
        /// followed by the year. HalfYearly for the same date is "II" and the year. Yearly is the
        /// year alone. Any other SelectType gives an empty string.
        /// </summary>
        private string GetDateTimeDescription(DateTime dt)
        {
            switch (this.SelectType)
            {
                case Enums.Item.TimeSelectType.Daily:
                    return dt.ToString(CyraVex.Types.Format.DefaultFormat.GetDayMonthYearDateTimeFormat());
                case Enums.Item.TimeSelectType.Weekly:
                    return string.Format("{0} {1}", new CyraVex.Types.Time.DatePoint(dt).WeekNumber, dt.Year);
                case Enums.Item.TimeSelectType.Monthly:
                    return dt.ToString(CyraVex.Types.Format.DefaultFormat.GetMonthYearDateTimeFormat());
                case Enums.Item.TimeSelectType.Quarterly:
                    return string.Format("{0} {1}", QUARTER[new CyraVex.Types.Time.DatePoint(dt).Quarter - 1], dt.Year);
                case Enums.Item.TimeSelectType.HalfYearly:
                    return string.Format("{0} {1}", QUARTER_TO_HALFYEAR[new CyraVex.Types.Time.DatePoint(dt).Quarter - 1], dt.Year);
                case Enums.Item.TimeSelectType.Yearly:
                    return dt.Year.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Paints the background, then the text. Any exception is logged as a warning and not
        /// rethrown, so a failing description leaves whatever had been painted already.
        /// </summary>
        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");

            try
            {
                // Smoothing is turned off before painting.
                g.SmoothingMode = SmoothingMode.None;

                GraphicsLibrary.DrawBack(g, r, BackColor);

                // FromTo splits the area in two. With width 171, the left half gets 171/2+1 = 86
                // and the right half starts at X+85 with width 171-85 = 86, so the halves overlap
                // by one pixel. Each half gets its own text and drop-down arrow.
                if (DisplayType == Enums.Item.TimeDisplayType.FromTo)
                {
                    Draw(g, new Rectangle(r.X, r.Y, (r.Width / 2) + 1, r.Height), GetDescriptionFrom());
                    Draw(g, new Rectangle(r.X + r.Width / 2, r.Y, r.Width - r.Width / 2, r.Height), GetDescriptionTo());
                }
                else
                {
                    Draw(g, r, GetDescriptionDefault());
                }
            }
            catch(Exception e)
            {
                Logger.Warning(e);
            }

            Logger.Debug("Drawing completed.");
        }

        /// <summary>
        /// Insets the text 1 pixel from the top and left and 1 from the bottom, and stops it 20
        /// pixels short of the full width to leave room for the arrow. The drop-down is then drawn
        /// over the whole rectangle, after the text.
        /// </summary>
        private void Draw(MetaGraphics g, Rectangle r, string s)
        {
            GraphicsLibrary.DrawString(
                g,
                new Rectangle(r.X + 1, r.Y + 1, r.Width - 20, r.Height - 2),
                s,
                CyraVex.Document.Template.Dashboard.UI.FontInfo.GetFont(this.Font),
                this.Font.Color,
                this.TextHorizontalAlign,
                this.TextVerticalAlign,
                true);

            GraphicsLibrary.DrawDropDown(g, r);
        }
    }
}
