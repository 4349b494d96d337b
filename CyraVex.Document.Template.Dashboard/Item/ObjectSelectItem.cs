/*
 * Represents a dashboard item that draws a box with a drop-down glyph, showing a caption for the
 * current selection in one data-space dimension. Its style and data settings are exposed to a
 * property grid, and each method named in a SimpleMethod attribute sets IsReadOnly on the
 * attributes it is passed, based on other settings and on Context.Data. ReadXml and WriteXml store
 * the settings as Style and Data elements inside an element named by Tag, and must visit them in
 * the same order. Draw calls GetDescription, which reads the shared Context (selection and loaded
 * data) to pick a caption, a localized "Selected" text or a localized "Default" text.
 */
namespace CyraVex.Document.Template.Dashboard.Item
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Xml;

    using CyraVex.Designer.Controls;
    using CyraVex.Designer.Controls.Layout;
    using CyraVex.DataEngine;
    using CyraVex.DataSpace.Manager;
    using CyraVex.Document.Template.Dashboard.Data;
    using CyraVex.Document.Template.Dashboard.Data.Def;
    using static CyraVex.Document.Template.Dashboard.Data.DataSpaceValue;
    using CyraVex.Document.Template.Dashboard.Design;
    using CyraVex.Document.Template.Dashboard.Factory;
    using CyraVex.Document.Template.Dashboard.Item.Base;
    using CyraVex.Document.Template.Dashboard.UI;
    using CyraVex.Document.Template.Dashboard.UI.Design;
    using CyraVex.Document.Template.Dashboard.Util;
    using CyraVex.Document.Template.Dashboard.Enums.Item;
    using CyraVex.Document.Template.Dashboard.Enums.Web;
    using CyraVex.Log;
    using CyraVex.Rendering;
    using CyraVex.Resources;
    using CyraVex.Types.Attribute;
    using static CyraVex.Types.Data.ObjectSelection;
    using CyraVex.Document.Template.Dashboard.Item.ObjectSelect.Design;
    using CyraVex.Types.Util;
    using Assembly = System.Reflection.Assembly;

    public class ObjectSelectItem : DashboardItem
    {
        /// <summary>
        /// WriteXml opens an element with this name and ReadXml looks for it, so changing the value
        /// stops previously saved documents from loading this item's section.
        /// </summary>
        public override string Tag
        {
            get { return "ObjectSelect"; }
        }

        #region Style
        /// <summary>
        /// Draw fills the background with this colour. ReadXml sets it to Color.Empty when the
        /// attribute is missing, even though the constructor defaults it to white.
        /// </summary>
        private Color backColor;
        [SimpleLocalize("Item.Style.BackColor", "Item.Style.BackColor.Description", "Property.Category.Back")]
        [SimpleOrder(110)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
            }
        }

        /// <summary>
        /// Every Font* property and the *_Method checks dereference this field without a null
        /// check, so it must never be null. The constructor assigns a new FontInfo, and ReadXml
        /// only replaces it with one parsed from a non-empty Font element.
        /// </summary>
        private FontInfo font;
        [Browsable(false)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }

        [SimpleLocalize("UI.FontInfo.Name", "UI.FontInfo.Name.Description", "Property.Category.Font")]
        [SimpleOrder(150)]
        [TypeConverter(typeof(FontNameConverter))]
        [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
        [SimpleMethod("FontName_Method")]
        public string FontName
        {
            get
            {
                return this.font.Name;
            }
            set
            {
                this.font.Name = value;
            }
        }
        /// <summary>
        /// Calls Validate on the shared FontInfo whenever the framework evaluates this property's
        /// attributes, so the whole font is checked after a name change.
        /// </summary>
        private void FontName_Method(SimpleAttributes sa)
        {
            this.font.Validate();
        }
        [SimpleLocalize("UI.FontInfo.Size", "UI.FontInfo.Size.Description", "Property.Category.Font")]
        [SimpleOrder(151)]
        [TypeConverter(typeof(Int32PlusConverter))]
        public int FontSize
        {
            get
            {
                return this.font.Size;
            }
            set
            {
                this.font.Size = value;
            }
        }


        [SimpleLocalize("UI.FontInfo.Color", "UI.FontInfo.Color.Description", "Property.Category.Font")]
        [SimpleOrder(152)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color FontColor
        {
            get
            {
                return this.font.Color;
            }
            set
            {
                this.font.Color = value;
            }
        }
        [SimpleLocalize("UI.FontInfo.Bold", "UI.FontInfo.Bold.Description", "Property.Category.Font")]
        [SimpleOrder(153)]
        [SimpleMethod("FontBold_Method")]
        public bool FontBold
        {
            get
            {
                return this.font.Bold;
            }
            set
            {
                this.font.Bold = value;
            }
        }
        /// <summary>
        /// Makes Bold read-only when the current font cannot be resolved, or when the toggled style
        /// cannot be created for this family at 8.0f. For example, with Bold on and style
        /// Bold|Italic, the XOR probes Italic alone; with Bold off and style Regular, the OR probes
        /// Bold.
        /// </summary>
        private void FontBold_Method(SimpleAttributes sa)
        {
            Font font = FontInfo.GetFont(this.font);
            sa.IsReadOnly = font == null || FontInfo.TryGetFont(this.font.Name, 8.0f, this.font.Bold ? font.Style ^ FontStyle.Bold : font.Style | FontStyle.Bold) == null;
        }
        [SimpleLocalize("UI.FontInfo.Italic", "UI.FontInfo.Italic.Description", "Property.Category.Font")]
        [SimpleOrder(154)]
        [SimpleMethod("FontItalic_Method")]
        public bool FontItalic
        {
            get
            {
                return this.font.Italic;
            }
            set
            {
                this.font.Italic = value;
            }
        }
        /// <summary>
        /// Same probe as FontBold_Method, applied to the Italic bit: the box is editable only if
        /// the family can also be created with that bit flipped.
        /// </summary>
        private void FontItalic_Method(SimpleAttributes sa)
        {
            Font font = FontInfo.GetFont(this.font);
            sa.IsReadOnly = font == null || FontInfo.TryGetFont(this.font.Name, 8.0f, this.font.Italic ? font.Style ^ FontStyle.Italic : font.Style | FontStyle.Italic) == null;
        }
        [SimpleLocalize("UI.FontInfo.Underline", "UI.FontInfo.Underline.Description", "Property.Category.Font")]
        [SimpleOrder(155)]
        [SimpleMethod("FontUnderline_Method")]
        public bool FontUnderline
        {
            get
            {
                return this.font.Underline;
            }
            set
            {
                this.font.Underline = value;
            }
        }
        /// <summary>
        /// Same probe as FontBold_Method, applied to the Underline bit.
        /// </summary>
        private void FontUnderline_Method(SimpleAttributes sa)
        {
            Font font = FontInfo.GetFont(this.font);
            sa.IsReadOnly = font == null || FontInfo.TryGetFont(this.font.Name, 8.0f, this.font.Underline ? font.Style ^ FontStyle.Underline : font.Style | FontStyle.Underline) == null;
        }
        [SimpleLocalize("UI.FontInfo.Strikeout", "UI.FontInfo.Strikeout.Description", "Property.Category.Font")]
        [SimpleOrder(156)]
        [SimpleMethod("FontStrikeout_Method")]
        public bool FontStrikeout
        {
            get
            {
                return this.font.Strikeout;
            }
            set
            {
                this.font.Strikeout = value;
            }
        }
        /// <summary>
        /// Same probe as FontBold_Method, applied to the Strikeout bit.
        /// </summary>
        private void FontStrikeout_Method(SimpleAttributes sa)
        {
            Font font = FontInfo.GetFont(this.font);
            sa.IsReadOnly = font == null || FontInfo.TryGetFont(this.font.Name, 8.0f, this.font.Strikeout ? font.Style ^ FontStyle.Strikeout : font.Style | FontStyle.Strikeout) == null;
        }

        /// <summary>
        /// Passed to DrawString in Draw and serialized as its integer value; ReadXml falls back to
        /// Left when the attribute is missing.
        /// </summary>
        private HorizontalAlign textHorizontalAlign;
        [SimpleLocalize("Item.Style.TextHorizontalAlign", "Item.Style.TextHorizontalAlign.Description", "Property.Category.Text")]
        [SimpleOrder(160)]
        public HorizontalAlign TextHorizontalAlign
        {
            get
            {
                return this.textHorizontalAlign;
            }
            set
            {
                this.textHorizontalAlign = value;
            }
        }

        /// <summary>
        /// Passed to DrawString in Draw and serialized as its integer value; ReadXml falls back to
        /// Middle when the attribute is missing.
        /// </summary>
        private VerticalAlign textVerticalAlign;
        [SimpleLocalize("Item.Style.TextVerticalAlign", "Item.Style.TextVerticalAlign.Description", "Property.Category.Text")]
        [SimpleOrder(161)]
        public VerticalAlign TextVerticalAlign
        {
            get
            {
                return this.textVerticalAlign;
            }
            set
            {
                this.textVerticalAlign = value;
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// The text is not kept on the item but in Globalization, keyed by this item's Id and a
        /// fixed key. That makes it per item, and it is the reason WriteXml and ReadXml here never
        /// touch it.
        /// </summary>
        [SimpleLocalize("Item.ObjectSelectItem.Text", "Item.ObjectSelectItem.Text.Description", "Property.Category.Data")]
        [SimpleOrder(200)]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string Text
        {
            get
            {
                return Globalization.GetString(this.Id, "Globalization.ObjectSelect.Text");
            }
            set
            {
                Globalization.SetString(this.Id, "Globalization.ObjectSelect.Text", value);
            }
        }

        /// <summary>
        /// Null means no dimension is bound: GetDescription then returns null, and most of the data
        /// *_Method checks make their property read-only.
        /// </summary>
        private DataSpaceDimension dimension;
        [SimpleLocalize("Item.ObjectSelectItem.Dimension", "Item.ObjectSelectItem.Dimension.Description", "Property.Category.Data")]
        [SimpleOrder(201)]
        [TypeConverter(typeof(ObjectSelectDimensionConverter))]
        [MergableProperty(false)]
        public DataSpaceDimension Dimension
        {
            get
            {
                return this.dimension;
            }
            set
            {
                this.dimension = value;
            }
        }

        private ObjectSelectStyle selectStyle;
        [SimpleLocalize("Item.ObjectSelectItem.SelectStyle", "Item.ObjectSelectItem.SelectStyle.Description", "Property.Category.Data")]
        [SimpleOrder(202)]
        [SimpleMethod("SelectStyle_Method")]
        public ObjectSelectStyle SelectStyle
        {
            get
            {
                return this.selectStyle;
            }
            set
            {
                this.selectStyle = value;
            }
        }
        /// <summary>
        /// Locks SelectStyle once a dimension is set and CheckConvertToDimension reports true for
        /// it; with no dimension the style stays editable.
        /// </summary>
        private void SelectStyle_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.Dimension != null && DataSpaceOperation.CheckConvertToDimension(this.Context.Data, this.Dimension);
        }

        private DataSpaceDimension dimensionLimit;
        [SimpleLocalize("Item.ObjectSelectItem.DimensionLimit", "Item.ObjectSelectItem.DimensionLimit.Description", "Property.Category.Data")]
        [SimpleOrder(203)]
        [TypeConverter(typeof(ObjectSelectDimensionLimitConverter))]
        [SimpleMethod("DimensionLimit_Method")]
        [MergableProperty(false)]
        public DataSpaceDimension DimensionLimit
        {
            get
            {
                return this.dimensionLimit;
            }
            set
            {
                this.dimensionLimit = value;
            }
        }
        /// <summary>
        /// DimensionLimit is editable only when all of these hold: the style is not Local, a
        /// dimension is set, PCType is false for it, and CheckConvertToDimension is false for it.
        /// </summary>
        private void DimensionLimit_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.selectStyle == ObjectSelectStyle.Local || this.Dimension == null || DataSpaceOperation.PCType(this.Context.Data, this.Dimension) || (this.Dimension == null || DataSpaceOperation.CheckConvertToDimension(this.Context.Data, this.Dimension));
        }

        private SelectionItem dimensionConstraint;
        [SimpleLocalize("Item.ObjectSelectItem.DimensionConstraint", "Item.ObjectSelectItem.DimensionConstraint.Description", "Property.Category.Data")]
        [SimpleOrder(204)]
        [TypeConverter(typeof(ObjectSelectDimensionConstraintConverter))]
        [Editor(typeof(ObjectSelectDimensionConstraintEditor), typeof(UITypeEditor))]
        [SimpleMethod("DimensionConstraint_Method")]
        [MergableProperty(false)]
        public SelectionItem DimensionConstraint
        {
            get
            {
                return this.dimensionConstraint;
            }
            set
            {
                this.dimensionConstraint = value;
            }
        }
        /// <summary>
        /// Uses the same conditions as DimensionLimit_Method, so the limit and the constraint
        /// always become editable or locked together.
        /// </summary>
        private void DimensionConstraint_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.selectStyle == ObjectSelectStyle.Local || this.Dimension == null || DataSpaceOperation.PCType(this.Context.Data, this.Dimension) || (this.Dimension == null || DataSpaceOperation.CheckConvertToDimension(this.Context.Data, this.Dimension));
        }

        private ObjectSelectType selectType;
        [SimpleLocalize("Item.ObjectSelectItem.SelectType", "Item.ObjectSelectItem.SelectType.Description", "Property.Category.Data")]
        [SimpleOrder(205)]
        [SimpleMethod("SelectType_Method")]
        public ObjectSelectType SelectType
        {
            get
            {
                return this.selectType;
            }
            set
            {
                this.selectType = value;
            }
        }
        /// <summary>
        /// The selection type can only be chosen once a dimension is bound.
        /// </summary>
        private void SelectType_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.Dimension == null;
        }

        private ObjectHierarchyType hierarchyType;
        [SimpleLocalize("Item.ObjectSelectItem.HierarchyType", "Item.ObjectSelectItem.HierarchyType.Description", "Property.Category.Data")]
        [SimpleOrder(206)]
        [SimpleMethod("HierarchyType_Method")]
        public ObjectHierarchyType HierarchyType
        {
            get
            {
                return this.hierarchyType;
            }
            set
            {
                this.hierarchyType = value;
            }
        }
        /// <summary>
        /// The reverse of the limit and constraint checks: HierarchyType is editable only when a
        /// dimension is set, SelectType is Multi, and PCType is true for that dimension.
        /// </summary>
        private void HierarchyType_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.Dimension == null || this.SelectType != ObjectSelectType.Multi || !DataSpaceOperation.PCType(this.Context.Data, this.Dimension);
        }

        private bool objectInsert;
        [SimpleLocalize("Item.ObjectSelectItem.ObjectInsert", "Item.ObjectSelectItem.ObjectInsert.Description", "Property.Category.Data")]
        [SimpleOrder(207)]
        [SimpleMethod("ObjectInsert_Method")]
        public bool ObjectInsert
        {
            get
            {
                return this.objectInsert;
            }
            set
            {
                this.objectInsert = value;
            }
        }
        /// <summary>
        /// ObjectInsert is locked for Local style and when there is no dimension.
        /// </summary>
        private void ObjectInsert_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.selectStyle == ObjectSelectStyle.Local || this.Dimension == null;
        }

        private DataSpaceDimension objectInsertConstraint;
        [SimpleLocalize("Item.ObjectSelectItem.ObjectInsertConstraint", "Item.ObjectSelectItem.ObjectInsertConstraint.Description", "Property.Category.Data")]
        [SimpleOrder(208)]
        [TypeConverter(typeof(ObjectSelectObjectInsertConstraintConverter))]
        [SimpleMethod("ObjectInsertConstraint_Method")]
        [MergableProperty(false)]
        public DataSpaceDimension ObjectInsertConstraint
        {
            get
            {
                return this.objectInsertConstraint;
            }
            set
            {
                this.objectInsertConstraint = value;
            }
        }
        /// <summary>
        /// Also requires ObjectInsert to be on. Turning ObjectInsert off only locks this value; it
        /// keeps its stored value, and WriteXml still writes it.
        /// </summary>
        private void ObjectInsertConstraint_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.selectStyle == ObjectSelectStyle.Local || this.Dimension == null || this.ObjectInsert == false;
        }
        #endregion

        /// <summary>
        /// Font must be assigned before anything touches a Font* property, because they all go
        /// through the font field. Data settings start unbound: no dimension, Default style, Multi
        /// selection, All hierarchy, object insert off.
        /// </summary>
        public ObjectSelectItem(DocumentFactory factory)
            : base(factory)
        {
            // Size limits for the item on the canvas: it starts at 170x32 and can grow to at most
            // 4096 wide by 512 high.
            DefaultSize = new Size(170, 32);
            MaximumSize = new Size(4096, 512);
            MinimumSize = new Size(1, 1);
            Transform = TransformType.All;

            BorderStyle = BorderStyle.Solid;
            BorderColor = Color.FromArgb(0x70, 0x70, 0x70);
            BorderWidth = 1;

            /* Style */
            BackColor = Color.White;
            Font = new FontInfo();
            TextHorizontalAlign = HorizontalAlign.Left;
            TextVerticalAlign = VerticalAlign.Middle;

            /* Data */
            Dimension = null;
            SelectStyle = ObjectSelectStyle.Default;
            DimensionLimit = null;
            DimensionConstraint = null;
            SelectType = ObjectSelectType.Multi;
            HierarchyType = ObjectHierarchyType.All;
            ObjectInsert = false;
            ObjectInsertConstraint = null;
        }


        /// <summary>
        /// Reads everything, data included, by delegating with styleOnly false.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        /// <summary>
        /// The base reads its part first, then the reader moves to this item's Tag element. The
        /// later ReadTo calls follow the order WriteXml uses: Style, Font, Data, then Dimension,
        /// DimensionLimit, DimensionConstraint and ObjectInsertConstraint. Missing attributes fall
        /// back to the defaults given to ToInt32, ToBool and ToColor.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            reader.ReadTo(this.Tag);

            /* Style */
            reader.ReadTo("Style");
            this.BackColor = reader.GetAttribute("BackColor").ToColor(Color.Empty);
            this.TextHorizontalAlign = (HorizontalAlign)reader.GetAttribute("TextHorizontalAlign").ToInt32((int)HorizontalAlign.Left);
            this.TextVerticalAlign = (VerticalAlign)reader.GetAttribute("TextVerticalAlign").ToInt32((int)VerticalAlign.Middle);
            // WriteXml always writes a Font element, and leaves it empty when Font is null. An
            // empty element here keeps the existing FontInfo instead of parsing one.
            reader.ReadTo("Font");
            if (!reader.IsEmptyElement)
            {
                this.Font = new FontInfo(reader);
            }

            reader.ReadTo("Data");
            // When styleOnly is set, every data property keeps its current value, so style can be
            // applied without rebinding the item.
            if (styleOnly == false)
            {
                this.SelectStyle = (ObjectSelectStyle)(reader.GetAttribute("SelectStyle")).ToInt32((int)ObjectSelectStyle.Default);
                this.SelectType = (ObjectSelectType)(reader.GetAttribute("SelectType")).ToInt32((int)ObjectSelectType.Multi);
                this.HierarchyType = (ObjectHierarchyType)(reader.GetAttribute("HierarchyType")).ToInt32((int)ObjectHierarchyType.All);
                this.ObjectInsert = (reader.GetAttribute("ObjectInsert")).ToBool(false);
                reader.ReadTo("Dimension");
                // An empty Dimension element leaves Dimension unchanged, which is null for a
                // freshly built item.
                if (!reader.IsEmptyElement)
                {
                    this.Dimension = new DataSpaceDimension(reader);
                }
                // These ReadTo calls pass this.Tag as a second argument, and the reader.Name check
                // follows. When the named element is absent, the property is left unchanged
                // instead of parsing whatever node the reader stopped on.
                reader.ReadTo("DimensionLimit", this.Tag);
                if (reader.Name == "DimensionLimit" && !reader.IsEmptyElement)
                {
                    this.DimensionLimit = new DataSpaceDimension(reader);
                }
                reader.ReadTo("DimensionConstraint", this.Tag);
                if (reader.Name == "DimensionConstraint" && !reader.IsEmptyElement)
                {
                    this.DimensionConstraint = new SelectionItem(reader);
                }
                reader.ReadTo("ObjectInsertConstraint", this.Tag);
                if (reader.Name == "ObjectInsertConstraint" && !reader.IsEmptyElement)
                {
                    this.ObjectInsertConstraint = new DataSpaceDimension(reader);
                }
            }
        }

        /// <summary>
        /// Writes everything, data included, by delegating with styleOnly false.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        /// <summary>
        /// Writes the base part first, then this item's element. The Font element and the four data
        /// child elements are always written, and left empty for null values, because ReadXml
        /// relies on finding them in this order. Attribute order within Data does not matter to
        /// GetAttribute.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);

            writer.WriteStartElement(this.Tag);

            writer.WriteStartElement("Style");
            writer.WriteAttributeString("BackColor", XmlUtil.ToString(this.BackColor));
            writer.WriteAttributeString("TextHorizontalAlign", XmlUtil.ToString((int)this.TextHorizontalAlign));
            writer.WriteAttributeString("TextVerticalAlign", XmlUtil.ToString((int)this.TextVerticalAlign));
            writer.WriteStartElement("Font");
            if (this.Font != null)
            {
                this.Font.WriteXml(writer);
            }
            writer.WriteEndElement(); //</Font>
            writer.WriteEndElement(); //</Style>

            writer.WriteStartElement("Data");
            // With styleOnly the Data element is still written but empty, so the reader's
            // ReadTo("Data") still finds it.
            if (styleOnly == false)
            {
                writer.WriteAttributeString("SelectType", XmlUtil.ToString((int)this.SelectType));
                writer.WriteAttributeString("SelectStyle", XmlUtil.ToString((int)this.SelectStyle));
                writer.WriteAttributeString("HierarchyType", XmlUtil.ToString((int)this.HierarchyType));
                writer.WriteAttributeString("ObjectInsert", XmlUtil.ToString(this.ObjectInsert));
                writer.WriteStartElement("Dimension");
                if (this.Dimension != null)
                {
                    this.Dimension.WriteXml(writer);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("DimensionLimit");
                if (this.DimensionLimit != null)
                {
                    this.DimensionLimit.WriteXml(writer);
                }
                writer.WriteEndElement(); //</DimensionLimit>
                writer.WriteStartElement("DimensionConstraint");
                if (this.DimensionConstraint != null)
                {
                    this.DimensionConstraint.WriteXml(writer);
                }
                writer.WriteEndElement(); //</DimensionConstraint>
                writer.WriteStartElement("ObjectInsertConstraint");
                if (this.ObjectInsertConstraint != null)
                {
                    this.ObjectInsertConstraint.WriteXml(writer);
                }
                writer.WriteEndElement(); //</ObjectInsertConstraint>
            }
            writer.WriteEndElement(); //</Data>

            writer.WriteEndElement(); //</{this.Tag}>
        }

        /// <summary>
        /// Returns null when no dimension is bound, and "Default" text when no selection object
        /// exists. Otherwise it takes one of two paths: the dimension space's own filter state
        /// (when CheckConvertToDimension is true or the style is Local), or the groups in the
        /// selection object. Any path that reaches no decision ends at "Default".
        /// </summary>
        public virtual string GetDescription()
        {
            if (this.Dimension != null)
            {
                if (this.Context.Selection != null && this.Context.Selection.Object != null)
                {
                    DimensionSpace dimensionSpace = DataSpaceOperation.GetDimensionSpace(Context.Data, Dimension.Name);

                    if (DataSpaceOperation.CheckConvertToDimension(dimensionSpace) || this.SelectStyle == ObjectSelectStyle.Local)
                    {
                        // If FilteredDirectly is zero, the result is "Default". If it is any value
                        // other than LoadedRows - 1, the result is "Selected". Only when it equals
                        // LoadedRows - 1 does the caption of the first row with disable state 0
                        // become the result. For example, with LoadedRows 10, a value of 9 scans
                        // the rows, while 3 returns "Selected".
                        if (dimensionSpace.FilteredDirectly != 0)
                        {
                            if (dimensionSpace.FilteredDirectly != dimensionSpace.LoadedRows - 1)
                                return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Selected");
                            for (int r = 0; r < dimensionSpace.LoadedRows; r++)
                            {
                                if (dimensionSpace.GetDisableState(r) == 0)
                                    return dimensionSpace.Caption[r];
                            }
                        }
                    }
                    else
                    {
                        // First tries the outermost dimension whose columns reference this one, as
                        // found by GetDescriptionName, then falls back to this dimension's own
                        // name.
                        DimensionSelection dimensionSelection = Context.Selection.Object.Dimensions[GetDescriptionName(this.Dimension.Name)] ?? Context.Selection.Object.Dimensions[this.Dimension.Name];
                        if (dimensionSelection != null)
                        {
                            // Zero groups means nothing is chosen, and more than one group means
                            // "Selected". With exactly one group, the first group that has objects
                            // decides the result.
                            if (dimensionSelection.Groups.Count < 1)
                                return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Default");
                            if (dimensionSelection.Groups.Count > 1)
                                return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Selected");
                            foreach (GroupSelection groupSelection in dimensionSelection.Groups)
                            {
                                if (groupSelection.Objects.Count > 0)
                                {
                                    // Several objects or a negative (exclusion) group cannot be
                                    // shown as one caption. A single object shows its caption, and
                                    // if its caption cannot be found the result is "Selected".
                                    if (groupSelection.Objects.Count > 1 || groupSelection.Negative)
                                        return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Selected");
                                    foreach (String str in groupSelection.Objects)
                                    {
                                        string oName = GetObjectName(groupSelection.IdStr, str);
                                        if (oName != null)
                                            return oName;
                                    }
                                    return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Selected");
                                }
                            }
                        }
                        else
                        {
                            // With no selection entry for this dimension, exactly one enabled row
                            // in the data space gives its caption. Otherwise the selection under
                            // the empty-string key is checked against this dimension's group and
                            // the groups of related dimensions.
                            string name = GetDescriptionFromDataSpace(dimensionSpace);
                            if (name != null)
                                return name;
                            dimensionSelection = Context.Selection.Object.Dimensions[String.Empty];
                            if (dimensionSelection != null)
                            {
                                HashSet<string> set = new HashSet<string>();
                                set.Add(dimensionSpace.GroupIdStr);
                                // Adds the group of every other loaded dimension for which
                                // FindPath to this dimension returns a value below
                                // LoadedDimensions. A selection on any of those groups is reported
                                // as "Selected".
                                for (int i = 0; i < Context.Data.LoadedDimensions; i++)
                                {
                                    if (Context.Data.Dimensions[i] != dimensionSpace && Context.Data.Dimensions[i].FindPath(dimensionSpace) < Context.Data.LoadedDimensions)
                                    {
                                        set.Add(Context.Data.Dimensions[i].GroupIdStr);
                                    }
                                }
                                foreach (GroupSelection groupSelection in dimensionSelection.Groups)
                                {
                                    if (set.Contains(groupSelection.IdStr))
                                        return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Selected");
                                }
                            }
                        }
                    }
                }
                return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ObjectSelectItem.Display.Default");
            }
            return null;
        }

        /// <summary>
        /// Row 0 is skipped. The method returns a caption only when exactly one later row has
        /// disable state 0, and null when there are none or more than one. For example, states
        /// 1,0,1 on rows 1 to 3 give row 2's caption, while 0,0,1 return null as soon as row 2 is
        /// reached.
        /// </summary>
        private string GetDescriptionFromDataSpace(DimensionSpace dimensionSpace)
        {
            string name = null;
            for (int i = 1; i < dimensionSpace.LoadedRows; i++)
            {
                if (dimensionSpace.GetDisableState(i) == 0)
                {
                    if (name != null)
                    {
                        return null;
                    }
                    name = dimensionSpace.Caption[i];
                }
            }
            return name;
        }

        /// <summary>
        /// Finds the first loaded dimension with a column whose ReferenceName equals name, then
        /// recurses on that dimension's name to reach the outermost one. For example, if A
        /// references B and C references A, looking up "B" finds A, then C, then nothing, so it
        /// returns "C". It returns null when nothing references name or Context.Data is null.
        /// </summary>
        protected virtual string GetDescriptionName(string name)
        {
            if (Context.Data != null)
            {
                for (int i = 0; i < Context.Data.LoadedDimensions; i++)
                {
                    for (int j = 0; j < Context.Data.Dimensions[i].LoadedColumns; j++)
                    {
                        if (Context.Data.Dimensions[i].Columns[j].ReferenceName == name)
                        {
                            return GetDescriptionName(Context.Data.Dimensions[i].Name) ?? Context.Data.Dimensions[i].Name;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every loaded dimension with a matching GroupIdStr, and every row in each, so
        /// several dimensions sharing a group are all searched. It returns the caption of the first
        /// row whose IDStr matches, or null.
        /// </summary>
        protected virtual string GetObjectName(string groupIdStr, string idStr)
        {
            if (Context.Data != null)
            {
                for (int i = 0; i < Context.Data.LoadedDimensions; i++)
                {
                    if (Context.Data.Dimensions[i].GroupIdStr == groupIdStr)
                    {
                        for (int j = 0; j < Context.Data.Dimensions[i].LoadedRows; j++)
                        {
                            if (Context.Data.Dimensions[i].IDStr[j] == idStr)
                            {
                                return Context.Data.Dimensions[i].Caption[j];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Any exception is logged as a warning rather than thrown, so one failing item does not
        /// stop the rest of the dashboard from rendering. The steps after the failing one are
        /// skipped.
        /// </summary>
        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");
            try
            {
                g.SmoothingMode = SmoothingMode.None;
                GraphicsLibrary.DrawBack(g, r, BackColor);
                // The text area is inset by 1 pixel at the top, left and bottom, and leaves 20
                // pixels on the right for the drop-down glyph. For example, r = (0,0,170,32) gives
                // a text rectangle of (1,1,150,30).
                GraphicsLibrary.DrawString(g, new Rectangle(r.X + 1, r.Y + 1, r.Width - 20, r.Height - 2), GetDescription(), FontInfo.GetFont(Font), Font.Color, TextHorizontalAlign, TextVerticalAlign, false);
                // Drawn last, over the full rectangle, so the glyph sits on top of the background
                // and any text that reaches the right edge.
                GraphicsLibrary.DrawDropDown(g, r);
            }
            catch (Exception ex)
            {
                Logger.Warning(ex);
            }
            Logger.Debug("Drawing completed.");
        }
    }
}
