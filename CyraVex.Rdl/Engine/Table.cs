/*
 * Reads a table from its XML definition and renders it as a top-down column of rows, where each
 * row is a left-to-right run of fixed-size cells. Render opens a context over the table's data set
 * and filters, then draws the header rows, the nested groups and the footer rows in that order.
 * RenderGroups recurses one level per TableGroup. For each instance of a group it draws the
 * group's header, then the deeper levels, then the group's footer; at the bottom level it draws
 * the detail rows once per group index. RenderRows is shared by all row kinds. It applies the
 * row's own or the inherited Visibility and returns the rows it drew, so callers can mark repeats
 * and page breaks.
 */
using System.Collections.Generic;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine.Table
{
    /// <summary>
    /// A table: header rows, groups (each with header and footer rows), detail rows repeated
    /// for each row of its data set, and footer rows; cells span columns.
    /// </summary>
    public class Table : DataRegion, IOrderInterface
    {
        /// <summary>
        /// Column widths in definition order. ColumnWidth sums slices of this list for both cells
        /// and the table's width.
        /// </summary>
        readonly List<int> columnWidths = new List<int>();
        List<TableRow> header, footer, details;
        bool repeatHeader;
        readonly List<TableGroup> groups = new List<TableGroup>();
        List<SortBy> detailSorting;
        Visibility detailVisibility;
        string dataSetName;
        readonly List<Filter> filters = new List<Filter>();

        internal Table(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // Without its own size, the table is as wide as its columns and as high as its rows.
            if (_width == 0)
                _width = ColumnWidth(0, columnWidths.Count);
            if (_height == 0)
            {
                foreach (List<TableRow> rows in new[] { header, details, footer })
                    if (rows != null) foreach (TableRow row in rows) _height += row.Height;
                foreach (TableGroup group in groups)
                    foreach (List<TableRow> rows in new[] { group.Header, group.Footer })
                        if (rows != null) foreach (TableRow row in rows) _height += row.Height;
            }
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "datasetname": dataSetName = attr.InnerText; break;
                case "filters": Filter.Parse(attr, this, filters); break;
                case "tablecolumns":
                    foreach (XmlNode column in attr.ChildNodes)
                        foreach (XmlNode child in column.ChildNodes)
                            if (child.Name == "Width") columnWidths.Add(SizeConverter.Convert(child.InnerText));
                    break;
                case "header":
                    header = TableRow.Parse(attr, this);
                    foreach (XmlNode child in attr.ChildNodes)
                        if (child.Name == "RepeatOnNewPage") repeatHeader = ParseBool(child);
                    break;
                case "footer": footer = TableRow.Parse(attr, this); break;
                case "details":
                    details = TableRow.Parse(attr, this);
                    foreach (XmlNode child in attr.ChildNodes)
                    {
                        if (child.Name == "Sorting") detailSorting = SortBy.Parse(child, this);
                        else if (child.Name == "Visibility") detailVisibility = new Visibility(child, this);
                    }
                    break;
                case "tablegroups":
                    foreach (XmlNode group in attr.ChildNodes)
                        if (group.Name == "TableGroup") groups.Add(new TableGroup(group, this));
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        public Grouping Groups
        {
            // The innermost (last) group's grouping, or null when the table has no groups.
            get { return groups.Count > 0 ? groups[groups.Count - 1].Grouping : null; }
        }

        public List<SortBy> Sort
        {
            get { return detailSorting; }
            set { detailSorting = value; }
        }

        internal int ColumnWidth(int column, int span)
        {
            int width = 0;
            // Columns past the end add nothing. Example with widths [100, 80, 60]: ColumnWidth(1,
            // 2) is 140, and ColumnWidth(2, 3) is 60.
            for (int i = column; i < column + span && i < columnWidths.Count; i++)
                width += columnWidths[i];
            return width;
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            FlowContainer flow = box.AddFlowContainer(this, context, FlowContainer.FlowDirectionEnum.TopDown);
            Place(flow, box, context);
            // This is set after Place, so the table is as wide as its columns, whatever width it
            // declares.
            flow.Width = ColumnWidth(0, columnWidths.Count);
            // Header, groups and footer share this context, so they all evaluate against the same
            // filtered data set.
            Context tableContext = new Context(context, Report.DataSets.Get(dataSetName, context), null, null, filters);
            tableContext.ReportItemName = Name;
            if (header != null)
            {
                // Header rows are rendered whether or not they repeat. With RepeatOnNewPage, each
                // one is also added to the repeat list.
                foreach (Element row in RenderRows(flow, header, tableContext, null))
                    if (repeatHeader) flow.AddRepeatList(row);
            }
            RenderGroups(flow, 0, tableContext);
            if (footer != null)
                RenderRows(flow, footer, tableContext, null);
        }

        void RenderGroups(FlowContainer flow, int level, Context context)
        {
            // Below the last group, the detail rows are drawn within the current group.
            if (level == groups.Count)
            {
                if (details == null)
                    return;
                // The detail context adds only the detail sorting and takes its rows from the
                // enclosing group context.
                Context detailContext = new Context(context, null, null, detailSorting, null);
                detailContext.SplitRows();
                for (; detailContext.GroupIndex < detailContext.GroupCount; detailContext.NextGroup())
                    RenderRows(flow, details, detailContext, detailVisibility);
                return;
            }
            TableGroup group = groups[level];
            // A new context per level keeps this level's group index separate from its parent's.
            Context groupContext = new Context(context, null, group.Grouping, group.Sorting, null);
            for (; groupContext.GroupIndex < groupContext.GroupCount; groupContext.NextGroup())
            {
                // The index is saved so that the footer, drawn after the deeper levels, evaluates
                // against the same group.
                int index = groupContext.GroupIndex;
                List<Element> rows = group.Header != null ? RenderRows(flow, group.Header, groupContext, group.Visibility) : new List<Element>();
                // The page break goes on the first header row drawn. If no header row is drawn, no
                // break is set.
                if (rows.Count > 0 && group.Grouping.PageBreakAtStart) rows[0].PageBreakBefore = true;
                RenderGroups(flow, level + 1, groupContext);
                // The group index is restored and the row index is reset to 0, so the footer's
                // expressions see this group from its first row, whatever the deeper levels left
                // behind.
                groupContext.GroupIndex = index;
                groupContext.RowIndex = 0;
                if (group.Footer != null)
                    rows = RenderRows(flow, group.Footer, groupContext, group.Visibility);
                if (rows.Count > 0 && group.Grouping.PageBreakAtEnd) rows[rows.Count - 1].PageBreakAfter = true;
            }
        }

        List<Element> RenderRows(FlowContainer flow, List<TableRow> rows, Context context, Visibility visibility)
        {
            List<Element> result = new List<Element>();
            foreach (TableRow row in rows)
            {
                // A row's own Visibility overrides the group or detail Visibility passed in.
                Visibility rowVisibility = row.Visibility ?? visibility;
                if (rowVisibility != null && rowVisibility.IsSkipped(context))
                    continue;
                FlowContainer line = flow.AddFlowContainer(row, context, FlowContainer.FlowDirectionEnum.LeftToRight);
                line.Height = row.Height;
                int column = 0;
                // Example with widths [100, 80, 60] and cells spanning 2 and 1: the cells get
                // widths 180 and 60, and the second cell starts at column 2.
                foreach (Cell cell in row.Cells)
                {
                    FixedContainer cellBox = line.AddFixedContainer(cell, context);
                    cellBox.Width = ColumnWidth(column, cell.ColSpan);
                    cellBox.Height = row.Height;
                    cellBox.MatchParentHeight = true;
                    column += cell.ColSpan;
                    if (cell.Items != null)
                        cell.Items.Render(cellBox, context);
                }
                if (rowVisibility != null)
                    rowVisibility.Apply(line, context);
                result.Add(line);
            }
            // Skipped rows are left out, so the list can be shorter than rows, or empty.
            return result;
        }
    }

    /// <summary>A row of a table: its height and cells.</summary>
    internal class TableRow : ReportElement
    {
        internal int Height;
        internal readonly List<Cell> Cells = new List<Cell>();
        internal Visibility Visibility;

        TableRow(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "height": Height = SizeConverter.Convert(attr.InnerText); break;
                case "tablecells":
                    foreach (XmlNode cell in attr.ChildNodes)
                        if (cell.Name == "TableCell") Cells.Add(new Cell(cell, this));
                    break;
                case "visibility": Visibility = new Visibility(attr, this); break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal static List<TableRow> Parse(XmlNode node, ReportElement parent)
        {
            List<TableRow> rows = new List<TableRow>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "TableRows")
                    foreach (XmlNode row in child.ChildNodes)
                        if (row.Name == "TableRow") rows.Add(new TableRow(row, parent));
            }
            return rows;
        }
    }

    /// <summary>A table cell: its report items and the number of columns it spans.</summary>
    public class Cell : ReportElement
    {
        /// <summary>
        /// A cell spans one column unless ColSpan says otherwise. int.Parse throws on non-numeric
        /// text.
        /// </summary>
        public int ColSpan = 1;
        internal ReportItems Items;

        internal Cell(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "colspan": ColSpan = int.Parse(attr.InnerText); break;
                case "reportitems": Items = new ReportItems(attr, this); break;
                default: base.ParseAttribute(attr); break;
            }
        }
    }

    /// <summary>A group of a table: grouping, sorting, header and footer rows.</summary>
    internal class TableGroup : ReportElement
    {
        internal Grouping Grouping;
        internal List<SortBy> Sorting;
        internal List<TableRow> Header, Footer;
        internal Visibility Visibility;

        internal TableGroup(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "grouping": Grouping = new Grouping(attr, this); break;
                case "sorting": Sorting = SortBy.Parse(attr, this); break;
                case "header": Header = TableRow.Parse(attr, this); break;
                case "footer": Footer = TableRow.Parse(attr, this); break;
                case "visibility": Visibility = new Visibility(attr, this); break;
                default: base.ParseAttribute(attr); break;
            }
        }
    }

    /// <summary>The Visibility of rows and groups: Hidden and the ToggleItem that shows them.</summary>
    internal class Visibility : ReportElement
    {
        Expression hidden;
        string toggleItem;

        internal Visibility(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            // Names are matched exactly here, unlike the lower-cased matching used by the other
            // elements.
            if (attr.Name == "Hidden") hidden = AddExpression(attr);
            else if (attr.Name == "ToggleItem") toggleItem = attr.InnerText;
        }

        bool IsHidden(Context context)
        {
            return hidden != null && IsTrue(hidden.Execute(context));
        }

        internal bool IsSkipped(Context context)
        {
            // As with report items, a toggled row is never skipped; its hidden state only sets the
            // toggle's starting state.
            return toggleItem == null && IsHidden(context);
        }

        internal void Apply(Element element, Context context)
        {
            // Without a toggle there is nothing to register, because IsSkipped has already removed
            // the hidden rows.
            if (toggleItem != null)
                context.AddToggle(toggleItem, element, IsHidden(context));
        }
    }
}
