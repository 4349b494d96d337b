/*
 * Builds report items from definition XML and turns them into render-tree elements. Each item
 * reads its XML children through ParseAttribute. Render returns early when IsSkipped is true;
 * otherwise it adds an element to the given container, places it and sets item-specific state.
 * Text boxes are registered by name in Report.ReportItems and as toggle sources. A rectangle
 * renders its own ReportItems into a fixed container. A list renders its items once per group or
 * row into a top-down flow, using a child Context built from its data set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using CyraVex.DataEngine;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    /// <summary>A text box: its Value expression shown with its style's format.</summary>
    public class TextBox : ReportItem
    {
        /// <summary>
        /// String is 0, the value with no flag bits set.
        /// </summary>
        [Flags]
        public enum FieldTypeEnum
        {
            String = 0,
            Double = 1,
            Decimal = 2,
            Date = 4
        }

        internal Expression ValueExpression;
        /// <summary>The last evaluated value: ReportItems!Name.Value in expressions.</summary>
        public object Value;
        public bool CanGrow;
        public bool CanShrink;
        bool initialToggleState;
        /// <summary>
        /// Stays null until FieldType is first read. After that the cached kind is kept, so later
        /// changes to ValueExpression or the data space are not seen.
        /// </summary>
        FieldTypeEnum? fieldType;

        internal TextBox(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // A later text box with the same name replaces the earlier entry.
            if (Name != null)
                Report.ReportItems[Name] = this;
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "value": ValueExpression = AddExpression(attr); break;
                case "cangrow": CanGrow = ParseBool(attr); break;
                case "canshrink": CanShrink = ParseBool(attr); break;
                case "toggleimage":
                    foreach (XmlNode child in attr.ChildNodes)
                        if (child.Name == "InitialState") initialToggleState = ParseBool(child);
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        public string Formula
        {
            // Empty when the XML had no Value child.
            get { return ValueExpression == null ? string.Empty : ValueExpression.Formula; }
        }

        public Style Style
        {
            get { return _style; }
        }

        /// <summary>The kind of the value, read from the data-space column the value names.</summary>
        public FieldTypeEnum FieldType
        {
            get
            {
                if (fieldType == null)
                {
                    // String is stored before the checks, so a missing expression, a missing data
                    // space or any other column type all cache String.
                    fieldType = FieldTypeEnum.String;
                    if (ValueExpression != null && Report.DataSpace != null)
                    {
                        switch (Report.DataType(ValueExpression))
                        {
                            case ColumnBase.ExternalTypeEnum.typeDouble: fieldType = FieldTypeEnum.Double; break;
                            case ColumnBase.ExternalTypeEnum.typeDecimal: fieldType = FieldTypeEnum.Decimal; break;
                            case ColumnBase.ExternalTypeEnum.typeDate: fieldType = FieldTypeEnum.Date; break;
                        }
                    }
                }
                return fieldType.Value;
            }
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            TextElement element = box.AddTextElement(this, context);
            Place(element, box, context);
            // A zero declared size makes the element stretch in SetChildSizes: a parent width of
            // 500 and a left of 20 give 480.
            if (_width == 0) element.MatchParentWidth = true;
            if (_height == 0) element.MatchParentHeight = true;
            // IsOpen writes the IsClosed bit inverted.
            element.IsOpen = initialToggleState;
            if (Name != null)
                context.AddToggleSource(Name, element);
            // Replaces the height with the measured one, which may be smaller than the declared
            // height. RecalculateSize below keeps the declared height as a floor.
            if (CanGrow)
                element.Height = element.RecalculateSize(element.Width);
        }

        /// <summary>After a style change: the height the text needs with the new style.</summary>
        internal void RecalculateSize(TextElement element)
        {
            // With a declared height of 20, text needing 35 gives 35, while text needing 12 keeps
            // 20.
            element.Height = Math.Max(_height, element.RecalculateSize(element.Width));
        }

        /// <summary>The value as text: Nothing is empty, dates are data-space dates, Format applies.</summary>
        internal string FormatValue(object value, Context context)
        {
            if (value == null)
                return string.Empty;
            // Data-space wrappers are unwrapped to plain numbers. The NULL_DOUBLE sentinel and
            // decimal.MinValue mean no value and give empty text.
            if (value is doubleType)
            {
                double d = ((doubleType)value).Value;
                if (d == doubleType.NULL_DOUBLE) return string.Empty;
                value = d;
            }
            else if (value is decimalType)
            {
                decimal m = ((decimalType)value).Value;
                if (m == decimal.MinValue) return string.Empty;
                value = m;
            }
            if (FieldType == FieldTypeEnum.Date && value is double)
                value = DateTime.FromOADate((double)value + 2);
            string format = _style.Format(context);
            if (format != null)
            {
                // The style format is a composite format string such as {0:N2}. A malformed one
                // throws FormatException, which is swallowed, and the plain conversion below is
                // used instead.
                try { return string.Format(CultureInfo.CurrentCulture, format, value); }
                catch (FormatException) { }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A line from its top-left to its bottom-right corner (inverted when drawn upwards).</summary>
    public class Line : ReportItem
    {
        internal Line(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // Exactly one negative size means the line runs between the other two corners, so the
            // drawn image is flagged as inverted.
            if ((_width < 0) != (_height < 0))
                Flag |= FlagEnum.InvertImage;
            // Negative sizes are normalised to a positive box: a left of 100 with a width of -40
            // becomes a left of 60 with a width of 40.
            if (_width < 0) { _left += _width; _width = -_width; }
            if (_height < 0) { _top += _height; _height = -_height; }
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            LineElement element = box.AddLine(this, context);
            Place(element, box, context);
            if (_width == 0) element.Width = 0;
            if (_height == 0) element.Height = 0;
        }
    }

    /// <summary>A rectangle holding other items.</summary>
    public class RectangleItem : ReportItem
    {
        ReportItems items;

        internal RectangleItem(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            if (attr.Name == "ReportItems") items = new ReportItems(attr, this);
            else base.ParseAttribute(attr);
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            FixedContainer container = box.AddFixedContainer(this, context);
            Place(container, box, context);
            // Null when the XML had no ReportItems child; the container is then left empty.
            if (items != null)
                items.Render(container, context);
        }
    }

    /// <summary>
    /// A list: its items repeated for each group (or each row) of its data set.
    /// </summary>
    public class ListRegion : DataRegion, IOrderInterface
    {
        ReportItems items;
        string dataSetName;
        Grouping grouping;
        List<SortBy> sorting;
        readonly List<Filter> filters = new List<Filter>();

        internal ListRegion(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "reportitems": items = new ReportItems(attr, this); break;
                case "datasetname": dataSetName = attr.InnerText; break;
                case "grouping": grouping = new Grouping(attr, this); break;
                case "sorting": sorting = SortBy.Parse(attr, this); break;
                case "filters": Filter.Parse(attr, this, filters); break;
                default: base.ParseAttribute(attr); break;
            }
        }

        public Grouping Groups
        {
            get { return grouping; }
        }

        public List<SortBy> Sort
        {
            get { return sorting; }
            set { sorting = value; }
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            FlowContainer flow = box.AddFlowContainer(this, context, FlowContainer.FlowDirectionEnum.TopDown);
            Place(flow, box, context);
            // The child context joins the named data set with this list's grouping, sorting and
            // filters. Items inside it see ReportItemName as this list's name.
            Context listContext = new Context(context, Report.DataSets.Get(dataSetName, context), grouping, sorting, filters);
            listContext.ReportItemName = Name;
            bool byGroup = grouping != null;
            // With grouping there is one entry per group, otherwise one per row. A count of 0
            // leaves the flow empty.
            int count = byGroup ? listContext.GroupCount : listContext.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                // The same listContext is reused for every entry, so its index must be set before
                // that entry's items render.
                if (byGroup) listContext.GroupIndex = i; else listContext.RowIndex = i;
                FixedContainer entry = flow.AddFixedContainer(this, listContext);
                // -1 means no style, so the entry's Style is null and SetInvisibleByStyle skips
                // it.
                entry.StyleIndex = -1;
                // Each entry takes the flow's width and the list's declared height.
                entry.Width = flow.Width;
                entry.Height = _height;
                if (items != null)
                    items.Render(entry, listContext);
            }
        }
    }
}
