/*
 * Holds the settings of one column in a dashboard table item: a localized caption and tooltip, a
 * cell type with progress, status and custom sub-settings, and display, aggregation, editing and
 * link options. Most settings name a SimpleMethod hook that sets IsBrowsable or IsReadOnly on a
 * SimpleAttributes object, so an editor offers only what fits the current type, styles, pivot mode
 * or bound data column. Data-dependent hooks pair this column's index in Item.Columns with the
 * same index in Item.Value.Columns and resolve that column by name in Item.Context.Data. WriteXml
 * and ReadXml share one fixed element order and a styleOnly flag. Setting Args rewrites caption
 * placeholders that GetNameString fills with data values.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Xml;
    using CyraVex.Document.Template.Dashboard.Data;
    using CyraVex.Types.Format;
    using CyraVex.Resources;
    using CyraVex.Types.Attribute;
    using CyraVex.Types.Attribute.Grid;
    using CyraVex.Document.Template.Dashboard.UI;
    using CyraVex.Document.Template.Dashboard.Util;
    using CyraVex.Document.Template.Dashboard.Design;
    using CyraVex.Document.Template.Dashboard.Data.Design;
    using CyraVex.Document.Template.Dashboard.Item.Table.Design;
    using Enums.Item;
    using Enums.Data;
    using CyraVex.Types.Util;
    using CyraVex.DataEngine;

    /// <summary>
    /// The constructor takes a TableItem and passes it to the base class, and the Item property
    /// below casts the base owner back to TableItem; the hooks, the caption store and the sub-item
    /// factory are all reached through that owner.
    /// </summary>
    public class TableColumn : Dashboard.Item.Base.DashboardSubItem
    {
        /// <summary>
        /// Element name for this column in WriteXml and ReadXml; ReadXml also passes it as a stop
        /// name to its later ReadTo calls, so those searches end at this column's closing tag.
        /// </summary>
        public const string Tag = "TableColumn";

        /// <summary>
        /// Key of this column's entries in Item.Globalization, shared by Name and Tooltip. The
        /// constructor gives each instance a fresh GUID string, and only full-mode reads and writes
        /// touch it, so two columns with the same Id would share one caption and one tooltip.
        /// </summary>
        private string Id;

        [SimpleLocalizeAttribute("Item.Table.TableColumn.Name", "Item.Table.TableColumn.Name.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(1)]
        public string Name
        {
            get
            {
                // The caption is not stored on this object but read from the owner's globalization
                // store, so it follows Id and the store's contents, and it may hold placeholders
                // such as {1} that GetNameString fills.
                return Item.Globalization.GetString(Id, "Globalization.Table.Column.Name");
            }
            set
            {
                Item.Globalization.SetString(Id, "Globalization.Table.Column.Name", value);
            }
        }

        /// <summary>
        /// Kept as a field so ApplyString can still see the previous array, and with it the old
        /// placeholder count, while the setter is running.
        /// </summary>
        private DataSpaceValue[] args;
        /// <summary>
        /// Values that fill the caption placeholders {1}..{n} in GetNameString, one per slot;
        /// entries may be null, and WriteXml writes a null entry as an empty Arg element.
        /// </summary>
        [SimpleLocalizeAttribute("Item.TableColumn.Args", "Item.TableColumn.Args.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(DataSpaceValueArrayConverter))]
        [SimpleArrayModify(true)]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public DataSpaceValue[] Args 
        {
            get
            {
                return args;
            }
            set
            {
                // Rewrites the caption placeholders while args still holds the previous array;
                // swapping these two lines would compare the new array with itself.
                ApplyString(value);
                args = value;
            }
        }

        [SimpleLocalizeAttribute("Item.Table.TableColumn.Tooltip", "Item.Table.TableColumn.Tooltip.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(3)]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string Tooltip
        {
            get
            {
                // Same store and Id as Name under a separate key, so the tooltip follows the
                // column's identity; unlike Name, setting Args never rewrites it.
                return Item.Globalization.GetString(Id, "Globalization.Table.Column.Tooltip");
            }
            set
            {
                Item.Globalization.SetString(Id, "Globalization.Table.Column.Tooltip", value);
            }
        }

        /// <summary>
        /// Cell type, String by default; most visibility hooks and the Editable getter branch on
        /// it, so changing it can hide or lock other settings without clearing their stored values.
        /// </summary>
        private TableColumnType type;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Type", "Item.Table.TableColumn.Type.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(4)]
        [SimpleMethod("Type_Method")]
        public TableColumnType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Type stays editable unless the bound data column is numeric and has a dictionary, or is
        /// not numeric at all. When the column, the data or the context cannot be found, it stays
        /// editable.
        /// </summary>
        private void Type_Method(SimpleAttributes sa)
        {
            // Each break below leaves the loop with this value untouched, so only the two explicit
            // assignments further down can lock the type.
            bool typeEditable = true;

            if (Item.Columns != null)
            {
                // The loop is a search for this instance; if it is not in Item.Columns, no index
                // matches and the type stays editable.
                for (int i = 0; i < Item.Columns.Length; i++)
                {
                    // Matched by reference; the position of this column in Item.Columns picks the
                    // value column at the same index in Item.Value.Columns.
                    if (Item.Columns[i] == this)
                    {
                        // Example: when this column is Item.Columns[3] but Item.Value.Columns
                        // holds only three entries, i=3 fails this bound check and the loop ends
                        // with the type still editable.
                        if (Item.Value == null || Item.Value.Columns == null || i >= Item.Value.Columns.Count)
                            break;

                        if (Item.Context == null || Item.Context.Data == null || Item.Value.Columns[i] == null)
                            break;

                        // Resolution is by the value column's Name against the context data; a
                        // null result is handled like any other unresolved binding.
                        ColumnBase cb = DataSpaceOperation.GetColumnBase(Item.Context.Data, Item.Value.Columns[i].Name);
                        if (cb == null)
                            break;

                        // A non-numeric source locks the type.
                        if (cb.DataType != ColumnBase.ColumnType.type_Decimal && cb.DataType != ColumnBase.ColumnType.type_Int32)
                        {
                            typeEditable = false;
                            break;
                        }

                        // Reaching here means the column is Decimal or Int32; without a dictionary
                        // this break keeps the type editable, the only resolved case that does.
                        if (cb.Dictionary == null)
                            break;

                        // A numeric column with a dictionary also locks the type.
                        typeEditable = false;
                        break;
                    }
                }
            }

            // The hook only flags the grid attribute and does not touch the stored type, so a type
            // chosen earlier stays in place when the field becomes read-only.
            sa.IsReadOnly = !typeEditable;
        }

        /// <summary>
        /// Defaults to 100 in both the constructor and the ReadXml fallback, so a file without the
        /// Width attribute reads back the value a new column starts with.
        /// </summary>
        private int width;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Width", "Item.Table.TableColumn.Width.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(5)]
        [TypeConverter(typeof(LengthConverter))]
        [SimpleMethod("Width_Method")]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Width applies to normal layout and Height to pivot layout, so only one of the two is
        /// shown.
        /// </summary>
        private void Width_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = !Item.Pivot;
        }

        /// <summary>
        /// Defaults to 25 in both the constructor and the ReadXml fallback, matching Width's
        /// handling.
        /// </summary>
        private int height;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Height", "Item.Table.TableColumn.Height.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(6)]
        [TypeConverter(typeof(LengthConverter))]
        [SimpleMethod("Height_Method")]
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Mirror of Width_Method: for any value of Item.Pivot exactly one of Width and Height is
        /// browsable, while both are always saved and loaded.
        /// </summary>
        private void Height_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Item.Pivot;
        }

        /// <summary>
        /// Lower bound of a progress cell as a data value, 0.0 by default; together with
        /// ProgressMaximum it is treated as a data binding, so style-only reads and writes skip
        /// both.
        /// </summary>
        private DataSpaceValueEx progressMinimum;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressMinimum", "Item.Table.TableColumn.ProgressMinimum.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(7)]
        [SimpleMethod("ProgressMinimum_Method")]
        [MergableProperty(false)]
        public DataSpaceValueEx ProgressMinimum
        {
            get
            {
                return progressMinimum;
            }
            set
            {
                progressMinimum = value;
            }
        }

        /// <summary>
        /// Both progress bounds are offered for any progress column whatever ProgressStyle is,
        /// unlike the style-specific settings that follow.
        /// </summary>
        private void ProgressMinimum_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress;
        }

        private DataSpaceValueEx progressMaximum;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressMaximum", "Item.Table.TableColumn.ProgressMaximum.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(8)]
        [SimpleMethod("ProgressMaximum_Method")]
        [MergableProperty(false)]
        public DataSpaceValueEx ProgressMaximum
        {
            get
            {
                return progressMaximum;
            }
            set
            {
                progressMaximum = value;
            }
        }

        private void ProgressMaximum_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress;
        }

        /// <summary>
        /// Chooses between the two progress layouts: Shape exposes ProgressShape, ProgressSegments
        /// and ProgressCalculation, while Default exposes ProgressColor and ProgressValue;
        /// Font_Method also requires Default for progress columns.
        /// </summary>
        private TableProgressStyle progressStyle;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressStyle", "Item.Table.TableColumn.ProgressStyle.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(9)]
        [SimpleMethod("ProgressStyle_Method")]
        public TableProgressStyle ProgressStyle
        {
            get
            {
                return progressStyle;
            }
            set
            {
                progressStyle = value;
            }
        }

        private void ProgressStyle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress;
        }

        private TableProgressShape progressShape;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressShape", "Item.Table.TableColumn.ProgressShape.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(10)]
        [SimpleMethod("ProgressShape_Method")]
        public TableProgressShape ProgressShape
        {
            get
            {
                return progressShape;
            }
            set
            {
                progressShape = value;
            }
        }

        private void ProgressShape_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress && ProgressStyle == TableProgressStyle.Shape;
        }

        /// <summary>
        /// Segments drawn by a shape-style progress. Null entries are allowed and round-trip as
        /// empty ProgressSegment elements; full-mode reads build new segments from the factory,
        /// while style-only reads refill the existing ones in order.
        /// </summary>
        private TableProgressSegment[] progressSegments;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressSegments", "Item.Table.TableColumn.ProgressSegments.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(11)]
        [SimpleArrayModify(true)]
        [SimpleMethod("ProgressSegments_Method")]
        [TypeConverter(typeof(TableColumnProgressSegmentArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public TableProgressSegment[] ProgressSegments
        {
            get
            {
                return progressSegments;
            }
            set
            {
                progressSegments = value;
            }
        }

        private void ProgressSegments_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress && ProgressStyle == TableProgressStyle.Shape;
        }

        /// <summary>
        /// Defaults to Discreet in both the constructor and ReadXml, and is shown only with the
        /// Shape style, like the shape and segment settings.
        /// </summary>
        private TableProgressCalculation progressCalculation;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressCalculation", "Item.Table.TableColumn.ProgressCalculation.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(12)]
        [SimpleMethod("ProgressCalculation_Method")]
        public TableProgressCalculation ProgressCalculation
        {
            get
            {
                return progressCalculation;
            }
            set
            {
                progressCalculation = value;
            }
        }

        private void ProgressCalculation_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress && ProgressStyle == TableProgressStyle.Shape;
        }

        /// <summary>
        /// Fill of a default-style progress bar; the constructor builds a solid ColorInfo with a
        /// fixed ARGB color, and ReadXml replaces it only when the ProgressColor element has
        /// content.
        /// </summary>
        private ColorInfo progressColor;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressColor", "Item.Table.TableColumn.ProgressColor.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(13)]
        [SimpleMethod("ProgressColor_Method")]
        [MergableProperty(false)]
        public ColorInfo ProgressColor
        {
            get
            {
                return progressColor;
            }
            set
            {
                progressColor = value;
            }
        }

        private void ProgressColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress && ProgressStyle == TableProgressStyle.Default;
        }

        /// <summary>
        /// Controls the text printed on a default-style progress bar. None hides Font and Alignment
        /// for progress columns, and only Value makes Format a candidate, so Percent shows a font
        /// but no format.
        /// </summary>
        private TableColumnStringType progressValue;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.ProgressValue", "Item.Table.TableColumn.ProgressValue.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(14)]
        [SimpleMethod("ProgressValue_Method")]
        [MergableProperty(false)]
        public TableColumnStringType ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                progressValue = value;
            }
        }

        private void ProgressValue_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Progress && ProgressStyle == TableProgressStyle.Default;
        }

        /// <summary>
        /// Picks the status source: Case shows StatusCases, Point shows StatusPoints, and Point is
        /// also the only status variant that Editable and Editable_Method accept.
        /// </summary>
        private TableColumnStatusType statusType;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.StatusType", "Item.Table.TableColumn.StatusType.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(15)]
        [SimpleMethod("GraphicType_Method")]
        [MergableProperty(false)]
        public TableColumnStatusType StatusType
        {
            get
            {
                return statusType;
            }
            set
            {
                statusType = value;
            }
        }

        /// <summary>
        /// The hook for StatusType; the SimpleMethod string on StatusType names it as
        /// GraphicType_Method, so the two must be renamed together.
        /// </summary>
        private void GraphicType_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Status;
        }

        /// <summary>
        /// Null by default. Entries may be null, are written as empty StatusCase elements and read
        /// back as nulls, so positions stay aligned across a save and a load.
        /// </summary>
        private TableColumnStatusCase[] statusCases;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.StatusCases", "Item.Table.TableColumn.StatusCases.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(16)]
        [SimpleArrayModify(true)]
        [SimpleMethod("StatusCases_Method")]
        [TypeConverter(typeof(TableColumnStatusCaseArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public TableColumnStatusCase[] StatusCases
        {
            get
            {
                return statusCases;
            }
            set
            {
                statusCases = value;
            }
        }

        private void StatusCases_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Status && StatusType == TableColumnStatusType.Case;
        }

        /// <summary>
        /// Null by default and handled like StatusCases, except that ReadXml searches for it after
        /// Link, stopping at this column's end tag, and accepts no second element name.
        /// </summary>
        private TableColumnStatusPoint[] statusPoints;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.StatusPoints", "Item.Table.TableColumn.StatusPoints.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(17)]
        [SimpleArrayModify(true)]
        [SimpleMethod("StatusPoints_Method")]
        [TypeConverter(typeof(TableColumnStatusPointArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public TableColumnStatusPoint[] StatusPoints
        {
            get
            {
                return statusPoints;
            }
            set
            {
                statusPoints = value;
            }
        }

        private void StatusPoints_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Status && StatusType == TableColumnStatusType.Point;
        }

        /// <summary>
        /// Null by default; read with the same null-entry and style-only rules as StatusCases.
        /// </summary>
        private TableColumnCustom[] customs;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Customs", "Item.Table.TableColumn.Customs.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(18)]
        [SimpleArrayModify(true)]
        [SimpleMethod("Customs_Method")]
        [TypeConverter(typeof(TableColumnCustomArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public TableColumnCustom[] Customs
        {
            get
            {
                return customs;
            }
            set
            {
                customs = value;
            }
        }

        private void Customs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == TableColumnType.Custom;
        }

        /// <summary>
        /// Unlike the other two aggregations this one has no hook, so it is always shown and
        /// editable. All three default to Sum in the constructor; ReadXml's fallback for each is
        /// the numeric value 1.
        /// </summary>
        private TableAggregationType agregation;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Agregation", "Item.Table.TableColumn.Agregation.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(19)]
        [TypeConverter(typeof(TableColumnTableAggregationTypeConverter))]
        public TableAggregationType Agregation
        {
            get
            {
                return agregation;
            }
            set
            {
                agregation = value;
            }
        }

        private TableAggregationType groupAgregation;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.GroupAgregation", "Item.Table.TableColumn.GroupAgregation.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(20)]
        [SimpleMethod("GroupAgregation_Method")]
        [TypeConverter(typeof(TableColumnTableAggregationTypeConverter))]
        public TableAggregationType GroupAgregation
        {
            get
            {
                return groupAgregation;
            }
            set
            {
                groupAgregation = value;
            }
        }

        /// <summary>
        /// Group aggregation matters only with more than one grouping level.
        /// </summary>
        private void GroupAgregation_Method(SimpleAttributes sa)
        {
            // Example: with one group, Count > 1 fails and the setting is hidden; with two groups
            // it shows. A null Value or Groups also hides it.
            sa.IsBrowsable = Item.Value != null && Item.Value.Groups != null && Item.Value.Groups.Count > 1;
        }

        private TableAggregationType footerAgregation;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.FooterAgregation", "Item.Table.TableColumn.FooterAgregation.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(21)]
        [SimpleMethod("FooterAgregation_Method")]
        [TypeConverter(typeof(TableColumnTableAggregationTypeConverter))]
        public TableAggregationType FooterAgregation
        {
            get
            {
                return footerAgregation;
            }
            set
            {
                footerAgregation = value;
            }
        }

        /// <summary>
        /// Read-only rather than hidden when the footer is off, so the stored aggregation stays
        /// visible in the grid and is still saved.
        /// </summary>
        private void FooterAgregation_Method(SimpleAttributes sa)
        {
            // Assumes Item.Footer is never null.
            sa.IsReadOnly = !Item.Footer.Enabled;
        }

        /// <summary>
        /// White by default, both here and as the ReadXml fallback for a missing BackColor
        /// attribute.
        /// </summary>
        private System.Drawing.Color backColor;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.BackColor", "Item.Table.TableColumn.BackColor.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(22)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public System.Drawing.Color BackColor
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
        /// Starts as a fresh FontInfo; ReadXml replaces it only when the Font element has content,
        /// and WriteXml passes it no styleOnly flag, so it is written the same way in both modes.
        /// </summary>
        private FontInfo font;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Font", "Item.Table.TableColumn.Font.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(23)]
        [SimpleMethod("Font_Method")]
        public FontInfo Font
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

        /// <summary>
        /// Font is offered only where text is drawn: strings, custom cells, and default progress
        /// bars that print a value.
        /// </summary>
        private void Font_Method(SimpleAttributes sa)
        {
            // Example: a progress column in Default style with ProgressValue None gets false, a
            // status column always gets false, and a custom column always gets true.
            sa.IsBrowsable =
                Type == TableColumnType.String ||
                (Type == TableColumnType.Progress && ProgressStyle == TableProgressStyle.Default && ProgressValue != TableColumnStringType.None) ||
                Type == TableColumnType.Custom;
        }

        /// <summary>
        /// Starts as DefaultFormat.GetDefaultNumberFormat(), but ReadXml assigns the raw attribute
        /// with no fallback.
        /// </summary>
        private string format;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Format", "Item.Table.TableColumn.Format.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(24)]
        [SimpleMethod("Format_Method")]
        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        /// <summary>
        /// Format is shown only for string, custom and progress-with-value columns whose bound data
        /// is numeric with no dictionary. When the binding cannot be resolved it stays visible.
        /// </summary>
        private void Format_Method(SimpleAttributes sa)
        {
            // Starts true for candidate types, and as in Type_Method each break keeps it; only a
            // non-numeric or dictionary-backed binding turns it off.
            bool visible = true;
            // For progress columns ProgressValue must be exactly Value here, a narrower test than
            // the not-None check in Font_Method and Alignment_Method.
            if (Type == TableColumnType.String || Type == TableColumnType.Custom ||
                (Type == TableColumnType.Progress && ProgressValue == TableColumnStringType.Value))
            {
                // This lookup repeats Type_Method's index pairing step for step, so a change to
                // how columns are bound has to be made in both places.
                if (Item.Columns != null)
                {
                    for (int i = 0; i < Item.Columns.Length; i++)
                    {
                        if (Item.Columns[i] == this)
                        {
                            if (Item.Value == null || Item.Value.Columns == null || i >= Item.Value.Columns.Count)
                                break;

                            if (Item.Context == null || Item.Context.Data == null || Item.Value.Columns[i] == null)
                                break;

                            ColumnBase cb = DataSpaceOperation.GetColumnBase(Item.Context.Data, Item.Value.Columns[i].Name);
                            if (cb == null)
                                break;

                            if (cb.DataType != ColumnBase.ColumnType.type_Decimal && cb.DataType != ColumnBase.ColumnType.type_Int32)
                            {
                                visible = false;
                                break;
                            }

                            if (cb.Dictionary == null)
                                break;

                            visible = false;
                            break;
                        }
                    }
                }
            }
            else
                visible = false;

            // Status columns, and progress columns that do not print Value, reach here as false
            // from the outer else, whatever the data type.
            sa.IsBrowsable = visible;
        }

        /// <summary>
        /// Raw stored flag; the getter filters it by type and link, and WriteXml saves the filtered
        /// value, so a true kept on an ineligible column is written as false.
        /// </summary>
        private bool editable;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Editable", "Item.Table.TableColumn.Editable.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(25)]
        [SimpleMethod("Editable_Method")]
        public bool Editable
        {
            // The stored flag only counts for string columns, and for status-point columns that
            // have no link, so other types never report themselves as editable.
            get
            {
                // Example: a status-point column with editable true returns false as soon as
                // Link.Enabled is true. Link must be set before this getter runs; the constructor
                // assigns it.
                return editable && (Type == TableColumnType.String ||
                    (Type == TableColumnType.Status && StatusType == TableColumnStatusType.Point && !Link.Enabled));
            }
            set
            {
                editable = value;
            }
        }

        /// <summary>
        /// Editable is writable only for string and status-point columns whose bound value the
        /// table item accepts through EditableFlag.
        /// </summary>
        private void Editable_Method(SimpleAttributes sa)
        {
            // Starts false, the opposite of Type_Method: any failed lookup or ineligible type
            // leaves Editable read-only.
            bool canEdit = false;

            if (Item.Columns != null)
            {
                for (int i = 0; i < Item.Columns.Length; i++)
                {
                    if (Item.Columns[i] == this)
                    {
                        // Item.Columns[i] is this instance here, so these tests read this column's
                        // own Type and StatusType; Link.Enabled is not checked, unlike in the
                        // Editable getter.
                        if (Item.Columns[i].Type == TableColumnType.String ||
                            (Item.Columns[i].Type == TableColumnType.Status && Item.Columns[i].StatusType == TableColumnStatusType.Point))
                        {
                            if (Item.Value == null || Item.Value.Columns == null || i >= Item.Value.Columns.Count)
                                break;

                            // The table item decides from the bound value column whether its cells
                            // can take edits.
                            canEdit = Item.EditableFlag(Item.Value.Columns[i]);
                            break;
                        }
                    }
                }
            }

            sa.IsReadOnly = !canEdit;
        }

        private TableColumnLink link;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Link", "Item.Table.TableColumn.Link.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(26)]
        [SimpleMethod("Link_Method")]
        [MergableProperty(false)]
        public TableColumnLink Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
            }
        }

        /// <summary>
        /// A column that edits its cells cannot have its link changed at the same time.
        /// </summary>
        private void Link_Method(SimpleAttributes sa)
        {
            // Uses the filtered getter, so only a column that actually reports Editable locks its
            // link; a status-point column with an enabled link reports false and keeps its link
            // writable.
            sa.IsReadOnly = Editable;
        }


        /// <summary>
        /// Sub-item created through the owner's factory; a full-mode ReadXml replaces it with a new
        /// one before reading, while style-only mode reads into the existing one.
        /// </summary>
        private TableAlignment alignment;
        [SimpleLocalizeAttribute("Item.Table.TableColumn.Alignment", "Item.Table.TableColumn.Alignment.Description", "Property.Category.Detail.TableColumn")]
        [SimpleOrder(27)]
        [SimpleMethod("Alignment_Method")]
        public TableAlignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }

        private void Alignment_Method(SimpleAttributes sa)
        {
            // Only progress columns printing no text hide Alignment; status columns keep it even
            // though Font is hidden for them.
            sa.IsBrowsable = Type == TableColumnType.String ||
                (Type == TableColumnType.Progress && ProgressValue != TableColumnStringType.None) ||
                Type == TableColumnType.Status ||
                Type == TableColumnType.Custom;
        }


        /// <summary>
        /// Hides the base Item with a typed view that casts on each access; Browsable(false) keeps
        /// it out of the grid.
        /// </summary>
        [Browsable(false)]
        public new TableItem Item
        {
            get 
            {
                return (TableItem)base.Item;
            }
        }

        /// <summary>
        /// Sets the defaults in one place; the ReadXml fallbacks for Width, Height, BackColor,
        /// ProgressStyle, ProgressShape and ProgressCalculation use the same values, so a sparse
        /// file reads back close to a new column.
        /// </summary>
        public TableColumn(TableItem item) : base(item)
        {
            // Each column gets its own key for the localized caption and tooltip strings; ReadXml
            // keeps it unless the file carries an Id.
            Id = Guid.NewGuid().ToString();

            Type = TableColumnType.String;
            Width = 100;
            Height = 25;

            // The default progress range runs from 0.0 to 100.0.
            ProgressMinimum = new DataSpaceValueEx(0.0d);
            ProgressMaximum = new DataSpaceValueEx(100.0d);
            ProgressValue = TableColumnStringType.Percent;
            ProgressColor = new ColorInfo();
            ProgressColor.Type = Enums.System.ColorType.Solid;
            ProgressColor.Color = System.Drawing.Color.FromArgb(128, 203, 196);

            StatusType = TableColumnStatusType.Case;
            // Status and custom lists start null rather than empty; WriteXml writes a null list as
            // an empty wrapper element.
            StatusCases = null;
            StatusPoints = null;

            Customs = null;

            Agregation = TableAggregationType.Sum;
            GroupAgregation = TableAggregationType.Sum;
            FooterAgregation = TableAggregationType.Sum;

            BackColor = System.Drawing.Color.White;

            Font = new FontInfo();

            // A number format is the default even though Format is offered only for numeric
            // bindings.
            Format = DefaultFormat.GetDefaultNumberFormat();

            Editable = false;

            // Link and Alignment come from the owner's factory by tag. Link must exist before the
            // Editable getter or Link_Method can run, since both reach Link.Enabled.
            Link = (TableColumnLink)item.Factory.GetSubItem(TableColumnLink.Tag, item);

            Alignment = (TableAlignment)item.Factory.GetSubItem(TableAlignment.Tag, item);
            // These values are set on the new sub-item after the factory returns it, so they
            // override whatever alignment it starts with.
            Alignment.HorizontalAlign = Enums.Web.HorizontalAlign.Right;
            Alignment.VerticalAlign = Enums.Web.VerticalAlign.Middle;
            Alignment.Wrap = true;

            ProgressStyle = TableProgressStyle.Default;
            ProgressShape = TableProgressShape.Circle;
            // Starts with a single default segment so a shape-style progress has something to
            // draw.
            ProgressSegments = new TableProgressSegment[1] { (TableProgressSegment)item.Factory.GetSubItem(TableProgressSegment.Tag, item) };
            ProgressCalculation = TableProgressCalculation.Discreet;
        }

        public override void ReadXml(XmlReader reader)
        {
            // The one-argument overloads on both sides run in full mode, which includes Id,
            // Editable, Args and the progress bounds.
            ReadXml(reader, false);
        }

        /// <summary>
        /// With styleOnly set, identity and data bindings (Id, Editable, Args, progress bounds) are
        /// left alone. Arrays are refilled by position into the existing sub-items, and no new ones
        /// are created.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // Child elements are looked for in the order WriteXml writes them; changing either
            // order will make the reader skip elements.
            XmlUtil.ReadTo(reader, Tag);
            // A missing Id attribute keeps the one from the constructor, so a file without Ids
            // still gives each column a distinct key.
            if (!styleOnly)
                Id = reader.GetAttribute("Id") ?? Id;
            // Enum values are stored as integers; a missing attribute falls back to the number
            // given, and the cast does not check that the number is a defined member.
            Type = (TableColumnType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            Width = XmlUtil.ToInt32(reader.GetAttribute("Width"), 100);
            Height = XmlUtil.ToInt32(reader.GetAttribute("Height"), 25);

            ProgressValue = (TableColumnStringType)XmlUtil.ToInt32(reader.GetAttribute("ProgressValue"), 1);

            StatusType = (TableColumnStatusType)XmlUtil.ToInt32(reader.GetAttribute("StatusType"), 0);

            Agregation = (TableAggregationType)XmlUtil.ToInt32(reader.GetAttribute("Agregation"), 1);
            GroupAgregation = (TableAggregationType)XmlUtil.ToInt32(reader.GetAttribute("GroupAgregation"), 1);
            FooterAgregation = (TableAggregationType)XmlUtil.ToInt32(reader.GetAttribute("FooterAgregation"), 1);

            BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), System.Drawing.Color.White);

            // A missing Format attribute gives null here, not the constructor default.
            Format = reader.GetAttribute("Format");

            ProgressStyle = (TableProgressStyle)XmlUtil.ToInt32(reader.GetAttribute("ProgressStyle"), ((int)TableProgressStyle.Default));

            ProgressShape = (TableProgressShape)XmlUtil.ToInt32(reader.GetAttribute("ProgressShape"), ((int)TableProgressShape.Circle));

            ProgressCalculation = (TableProgressCalculation)XmlUtil.ToInt32(reader.GetAttribute("ProgressCalculation"), ((int)TableProgressCalculation.Discreet));

            // Reads into the raw flag through the setter; the getter still filters it by type and
            // link.
            if (!styleOnly)
                Editable = XmlUtil.ToBool(reader.GetAttribute("Editable"), false);

            if (!styleOnly)
            {
                // The Name check confirms where ReadTo left the reader before a value is built; an
                // empty element, as WriteXml writes for a null bound, leaves the current value in
                // place.
                XmlUtil.ReadTo(reader, "ProgressMinimum");
                if (reader.Name == "ProgressMinimum" && !reader.IsEmptyElement)
                    ProgressMinimum = new DataSpaceValueEx(reader);

                XmlUtil.ReadTo(reader, "ProgressMaximum");
                if (reader.Name == "ProgressMaximum" && !reader.IsEmptyElement)
                    ProgressMaximum = new DataSpaceValueEx(reader);
            }

            // Read in both modes because it is style; when the element has content the object is
            // replaced by a new ColorInfo built from the reader.
            XmlUtil.ReadTo(reader, "ProgressColor");
            if (reader.Name == "ProgressColor" && !reader.IsEmptyElement)
                ProgressColor = new ColorInfo(reader);

            // "Graphics"/"Graphic" and "Images"/"Image" are also read as older element names for
            // the same lists.
            XmlUtil.ReadTo(reader, "StatusCases", "Graphics");
            // A missing or empty wrapper takes the else branch and sets the list to null in either
            // mode; WriteXml writes an empty wrapper for a null or empty list.
            if ((reader.Name == "StatusCases" || reader.Name == "Graphics") && !reader.IsEmptyElement)
            {
                // Collects entries in file order; the count so far doubles as the index into the
                // existing array in style-only mode.
                List<TableColumnStatusCase> statusCases = new List<TableColumnStatusCase>();
                // Each pass reads one node; only entry start elements are handled, and the
                // wrapper's end tag ends the loop.
                while (XmlUtil.Read(reader))
                {
                    if ((reader.Name == "StatusCase" || reader.Name == "Graphic") && reader.NodeType == XmlNodeType.Element)
                    {
                        // An empty entry element, as WriteXml writes for a null entry, takes the
                        // else branch and becomes a null slot, so later entries keep their
                        // positions.
                        if (!reader.IsEmptyElement)
                        {
                            TableColumnStatusCase statusCase = null;
                            if (!styleOnly)
                                statusCase = (TableColumnStatusCase)Item.Factory.GetSubItem(TableColumnStatusCase.Tag, Item);
                            else
                            {
                                // In style-only mode, items beyond the existing array are skipped,
                                // so the result can be shorter than the file.
                                if (StatusCases != null && statusCases.Count < StatusCases.Length)
                                    statusCase = StatusCases[statusCases.Count];
                            }
                            // This continue skips the end-element check below, which still works
                            // because the closing element turns up on a later read.
                            if (statusCase == null)
                                continue;
                            statusCase.ReadXml(reader, styleOnly);
                            statusCases.Add(statusCase);
                        }
                        else
                            statusCases.Add(null);
                    }
                    if ((reader.Name == "StatusCases" || reader.Name == "Graphics") && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
                // The array is replaced even in style-only mode. Example: existing cases A and B
                // with three filled entries in the file give {A, B}, each re-read from the file.
                StatusCases = statusCases.ToArray();
            }
            else
                StatusCases = null;

            // Same pattern as the status cases, for custom cells.
            XmlUtil.ReadTo(reader, "Customs", "Images");
            if ((reader.Name == "Customs" || reader.Name == "Images") && !reader.IsEmptyElement)
            {
                List<TableColumnCustom> customs = new List<TableColumnCustom>();
                while (XmlUtil.Read(reader))
                {
                    if ((reader.Name == "Custom" || reader.Name == "Image") && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            TableColumnCustom custom = null;
                            if (!styleOnly)
                                custom = (TableColumnCustom)Item.Factory.GetSubItem(TableColumnCustom.Tag, Item);
                            else
                            {
                                if (Customs != null && customs.Count < Customs.Length)
                                    custom = Customs[customs.Count];
                            }
                            if (custom == null)
                                continue;
                            custom.ReadXml(reader, styleOnly);
                            customs.Add(custom);
                        }
                        else
                            customs.Add(null);
                    }
                    if ((reader.Name == "Customs" || reader.Name == "Images") && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
                // As with status cases, style-only mode keeps at most as many entries as the
                // existing array held.
                Customs = customs.ToArray();
            }
            else
                Customs = null;

            // Font is replaced by a new FontInfo in both modes when the element has content.
            XmlUtil.ReadTo(reader, "Font");
            if (reader.Name == "Font" && !reader.IsEmptyElement)
                Font = new FontInfo(reader);

            XmlUtil.ReadTo(reader, "Alignment");
            if (reader.Name == "Alignment" && !reader.IsEmptyElement)
            {
                // Full mode starts from a fresh factory sub-item so nothing from the old alignment
                // survives; style-only mode reads into the existing one, which the constructor
                // creates.
                if (!styleOnly)
                    Alignment = (TableAlignment)Item.Factory.GetSubItem(TableAlignment.Tag, Item);
                Alignment.ReadXml(reader, styleOnly);
            }

            XmlUtil.ReadTo(reader, "Link");
            if (reader.Name == "Link" && !reader.IsEmptyElement)
            {
                // Same replacement rule as Alignment.
                if (!styleOnly)
                    Link = (TableColumnLink)Item.Factory.GetSubItem(TableColumnLink.Tag, Item);
                Link.ReadXml(reader, styleOnly);
            }

            // Reading stops at this column's end tag, so later columns' elements are not taken by
            // mistake.
            XmlUtil.ReadTo(reader, "StatusPoints", Tag);
            // The null test below is written the other way round from the two lists above, with
            // the same effect: an entry with no sub-item to fill is skipped without adding a slot.
            if (reader.Name == "StatusPoints" && !reader.IsEmptyElement)
            {
                List<TableColumnStatusPoint> statusRanges = new List<TableColumnStatusPoint>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "StatusPoint" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            TableColumnStatusPoint statusRange = null;
                            if (!styleOnly)
                                statusRange = (TableColumnStatusPoint)Item.Factory.GetSubItem(TableColumnStatusPoint.Tag, Item);
                            else
                            {
                                if (StatusPoints != null && statusRanges.Count < StatusPoints.Length)
                                    statusRange = StatusPoints[statusRanges.Count];
                            }
                            if (statusRange != null)
                            {
                                statusRange.ReadXml(reader, styleOnly);
                                statusRanges.Add(statusRange);
                            }
                        }
                        else
                            statusRanges.Add(null);
                    }
                    if (reader.Name == "StatusPoints" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
                // Replaced in both modes, like the other lists.
                StatusPoints = statusRanges.ToArray();
            }
            else
                StatusPoints = null;

            // Both outcomes assign through the Args setter and so run ApplyString against the old
            // array. Example: a new column has no args, so reading two gives ol=0, nl=2 and
            // appends any missing {1} or {2}; in full mode a column that held three args and reads
            // an empty wrapper gets ol=3, nl=0, removing {1}, {2} and {3}. Id is already set by
            // then, so the right caption is rewritten.
            XmlUtil.ReadTo(reader, "Args", Tag);
            if (reader.Name == "Args" && !reader.IsEmptyElement)
            {
                // Arg entries are built directly from the reader rather than through the factory,
                // so style-only mode has no existing items to reuse.
                List<DataSpaceValue> args = new List<DataSpaceValue>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Arg" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                            args.Add(new DataSpaceValue(reader));
                        else
                            args.Add(null);
                    }
                    if (reader.Name == "Args" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
                // Args are still read in style-only mode to move the reader past them, but they
                // are not applied.
                if (!styleOnly)
                    Args = args.ToArray();
            }
            else if (!styleOnly)
                Args = null;

            // Unlike the other lists there is no else branch: a missing or empty wrapper keeps the
            // current segments, which for a new column is the single default from the constructor.
            XmlUtil.ReadTo(reader, "ProgressSegments", Tag);
            if (reader.Name == "ProgressSegments" && !reader.IsEmptyElement)
            {
                List<TableProgressSegment> segments = new List<TableProgressSegment>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "ProgressSegment" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            TableProgressSegment segment = null;
                            if (!styleOnly)
                                segment = (TableProgressSegment)Item.Factory.GetSubItem(TableProgressSegment.Tag, Item);
                            else
                            {
                                if (ProgressSegments != null && segments.Count < ProgressSegments.Length)
                                    segment = ProgressSegments[segments.Count];
                            }
                            if (segment != null)
                            {
                                segment.ReadXml(reader, styleOnly);
                                segments.Add(segment);
                            }
                        }
                        else
                            segments.Add(null);
                    }
                    if (reader.Name == "ProgressSegments" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
                // Assigned in both modes; in style-only mode the result holds only existing
                // segments, re-read in order.
                ProgressSegments = segments.ToArray();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        /// <summary>
        /// After the attributes, child elements go out in the order ReadXml searches for them:
        /// ProgressMinimum, ProgressMaximum, ProgressColor, StatusCases, Customs, Font, Alignment,
        /// Link, StatusPoints, Args, ProgressSegments.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            // Attributes must all be written before the first child element, so every scalar
            // setting goes on this start tag.
            writer.WriteStartElement(Tag);

            // Id is identity rather than style, so style-only output leaves it out and a
            // style-only read keeps the target's own Id.
            if (!styleOnly)
                writer.WriteAttributeString("Id", Id);
            // Enums are written as their integer values and cast back by ReadXml, so changing an
            // enum member's numeric value would change what saved files mean.
            writer.WriteAttributeString("Type", XmlUtil.ToString(((int)Type)));
            writer.WriteAttributeString("Width", XmlUtil.ToString(Width));
            writer.WriteAttributeString("Height", XmlUtil.ToString(Height));

            writer.WriteAttributeString("ProgressValue", XmlUtil.ToString(((int)ProgressValue)));

            writer.WriteAttributeString("StatusType", XmlUtil.ToString(((int)StatusType)));

            writer.WriteAttributeString("Agregation", XmlUtil.ToString(((int)Agregation)));
            writer.WriteAttributeString("GroupAgregation", XmlUtil.ToString(((int)GroupAgregation)));
            writer.WriteAttributeString("FooterAgregation", XmlUtil.ToString(((int)FooterAgregation)));

            writer.WriteAttributeString("BackColor", XmlUtil.ToString(BackColor));

            // Format is written as it is; a null value writes no attribute, and reading that back
            // yields null.
            writer.WriteAttributeString("Format", Format);

            writer.WriteAttributeString("ProgressStyle", XmlUtil.ToString(((int)ProgressStyle)));

            writer.WriteAttributeString("ProgressShape", XmlUtil.ToString(((int)ProgressShape)));

            writer.WriteAttributeString("ProgressCalculation", XmlUtil.ToString(((int)ProgressCalculation)));

            if (!styleOnly)
                writer.WriteAttributeString("Editable", XmlUtil.ToString(Editable));

            // Progress bounds are data bindings, so style-only output leaves them out, as ReadXml
            // expects.
            if (!styleOnly)
            {
                // Each element is written even when its value is null, so the reader finds it in
                // the expected place and, seeing it empty, keeps its current value.
                writer.WriteStartElement("ProgressMinimum");
                if (ProgressMinimum != null)
                    ProgressMinimum.WriteXml(writer);
                writer.WriteEndElement();

                writer.WriteStartElement("ProgressMaximum");
                if (ProgressMaximum != null)
                    ProgressMaximum.WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("ProgressColor");
            if (ProgressColor != null)
                ProgressColor.WriteXml(writer);
            writer.WriteEndElement();

            // A null list and an empty list both produce an empty wrapper, which ReadXml reads
            // back as null.
            writer.WriteStartElement("StatusCases");
            if (StatusCases != null)
            {
                foreach (TableColumnStatusCase statusCase in StatusCases)
                {
                    // Null entries still get an element, keeping positions aligned with ReadXml's
                    // null slots.
                    writer.WriteStartElement("StatusCase");
                    if (statusCase != null)
                        statusCase.WriteXml(writer, styleOnly);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Customs");
            if (Customs != null)
            {
                foreach (TableColumnCustom custom in Customs)
                {
                    writer.WriteStartElement("Custom");
                    if (custom != null)
                        custom.WriteXml(writer, styleOnly);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // FontInfo and ColorInfo are written the same way in both modes, since their WriteXml
            // takes no styleOnly flag.
            writer.WriteStartElement("Font");
            if (Font != null)
                Font.WriteXml(writer);
            writer.WriteEndElement();

            // Alignment and Link receive the styleOnly flag and decide for themselves what to
            // leave out.
            writer.WriteStartElement("Alignment");
            if (Alignment != null)
                Alignment.WriteXml(writer, styleOnly);
            writer.WriteEndElement();

            writer.WriteStartElement("Link");
            if (Link != null)
                Link.WriteXml(writer, styleOnly);
            writer.WriteEndElement();

            // StatusPoints comes after Link, matching the reader, which searches for it only up to
            // this column's end tag.
            writer.WriteStartElement("StatusPoints");
            if (StatusPoints != null)
            {
                foreach (TableColumnStatusPoint statusRange in StatusPoints)
                {
                    writer.WriteStartElement("StatusPoint");
                    if (statusRange != null)
                        statusRange.WriteXml(writer, styleOnly);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // The Args and ProgressSegments wrappers are always written, but stay empty in
            // style-only mode, so a style-only read keeps the existing segments.
            writer.WriteStartElement("Args");
            if (!styleOnly)
            {
                if (Args != null)
                {
                    foreach (DataSpaceValue arg in Args)
                    {
                        // An empty Arg element stands for a null argument and is read back as
                        // null.
                        writer.WriteStartElement("Arg");
                        if (arg != null)
                            arg.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("ProgressSegments");
            if (!styleOnly)
            {
                if (ProgressSegments != null)
                {
                    foreach (TableProgressSegment progressSegment in ProgressSegments)
                    {
                        writer.WriteStartElement("ProgressSegment");
                        // Segments are written without the styleOnly flag, since this branch is
                        // only reached in full mode.
                        if (progressSegment != null)
                            progressSegment.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();

            // Closing this column's element marks where the reader's later searches stop.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Must run before the args field is replaced, because the old length is read from
        /// this.args and the new one from the parameter.
        /// </summary>
        private void ApplyString(DataSpaceValue[] args)
        {
            // A null array counts as zero placeholders on either side.
            int ol = this.args != null ? this.args.Length : 0;
            int nl = args != null ? args.Length : 0;

            // Without an owner, context or document nothing is rewritten, though the setter still
            // replaces the array. The single-language branch goes through the Name property, so
            // the new caption lands under the same Id and key that GetNameString reads.
            if (Item != null && Item.Context != null && Item.Context.Document != null)
            {
                // In multi-language documents every available language gets its own caption
                // updated; otherwise only the current Name is rewritten.
                if (Item.Context.Document.MultiLanguage)
                {
                    // Each language's caption is read with its own language argument, with null
                    // turned into an empty string, then rewritten and stored back under that
                    // language, so each language keeps its own wording. Example: an unset caption
                    // with the new count 2 becomes "{1}{2}".
                    foreach (Text.LanguagesInfo li in Text.GetAvailableLanguages())
                        Item.Globalization.SetString(Id, "Globalization.Table.Column.Name", ApplyString(Item.Globalization.GetString(Id, "Globalization.Table.Column.Name", li.Language) ?? string.Empty, ol, nl), li.Language);
                }
                else
                    Name = ApplyString(Name ?? string.Empty, ol, nl);

            }
        }

        /// <summary>
        /// Keeps placeholders {1}..{n} in step with the argument count: adds any missing one at the
        /// end, then strips those past n that the old count o had. Example: "Sales {1}" with o=1,
        /// n=3 becomes "Sales {1}{2}{3}"; going back from o=3 to n=1 removes "{2}" and "{3}".
        /// </summary>
        private string ApplyString(string s, int o, int n)
        {
            // Contains is checked per index, so placeholders already in the text stay where they
            // are. Example: "{2} of {1}" with n=2 is returned unchanged, and "{2}" with n=2
            // becomes "{2}{1}".
            for (int i = 0; i < n; i++)
            {
                if (!s.Contains("{" + (i + 1).ToString() + "}"))
                    s = s + "{" + (i + 1).ToString() + "}";
            }
            // Only indices from n up to o are removed, so a stray placeholder above the old count
            // stays in the text.
            for (int i = n; i < o; i++)
            {
                // Replace removes every occurrence of that placeholder, not just the first.
                s = s.Replace("{" + (i + 1).ToString() + "}", string.Empty);
            }
            return s;
        }

        /// <summary>
        /// Placeholders are 1-based: slot 0 is filled with an empty string, so "{0}" formats to
        /// nothing and "{1}" takes Args[0].
        /// </summary>
        public string GetNameString()
        {
            // A null or empty caption gives an empty string, so ToString never returns null.
            if (!string.IsNullOrEmpty(Name))
            {
                // values stays null unless Args and a context exist; when it is used, a
                // placeholder past its last slot, such as {3} with two Args, makes string.Format
                // throw FormatException, and literal braces in the caption must be doubled as {{
                // and }}.
                object[] values = null;
                // Args may be empty, in which case values holds only the empty slot 0.
                if (Args != null && Item != null && Item.Context != null)
                {
                    // One extra slot for index 0. Example: two Args give values of length 3, as
                    // {"", a, b}.
                    values = new object[Args.Length + 1];
                    values[0] = string.Empty;
                    // Each argument is turned into text through the context data on every call, so
                    // the caption reflects the current data each time it is asked for.
                    for (int i = 0; i < Args.Length; i++)
                        values[i + 1] = DataSpaceOperation.GetValueString(Item.Context.Data, Args[i]);
                }
                // Without Args or a context the raw caption is returned, placeholders and all.
                if (values != null)
                    return string.Format(Name, values);
                else
                    return Name;
            }
            return string.Empty;
        }

        public override string ToString()
        {
            // Returns the filled caption, so a list or grid that shows the column through ToString
            // displays data values rather than raw placeholders.
            return GetNameString();
        }
    }
}
