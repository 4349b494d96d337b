/*
 * Lays out an RDL matrix as a top-down flow container holding one left-to-right line per header
 * row and per data row, each line made of fixed-size cells. Parsing collects the corner, the
 * column and row groupings, the column widths, and the row heights and cell items of each static
 * row. At render time Enumerate walks each axis's groupings depth-first over the matrix's data
 * set. It yields leaves, one per combination of members, each with its rows, the static index it
 * ends in and the Member it passes at each level. Header cells span adjacent leaves that share a
 * Member object. Each data cell is evaluated over the rows its row leaf and column leaf have in
 * common.
 */
using System.Collections.Generic;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine.Matrix
{
    /// <summary>
    /// A matrix (cross table): column and row groupings (dynamic: one member per group of the
    /// data; static: listed members) and the cells at each row and column, evaluated over the
    /// rows both share.
    /// </summary>
    public class Matrix : DataRegion
    {
        string dataSetName;
        ReportItems corner;
        readonly List<MatrixGrouping> columnGroupings = new List<MatrixGrouping>();
        readonly List<MatrixGrouping> rowGroupings = new List<MatrixGrouping>();
        readonly List<int> columnWidths = new List<int>();
        readonly List<int> rowHeights = new List<int>();
        readonly List<List<ReportItems>> cells = new List<List<ReportItems>>();
        readonly List<Filter> filters = new List<Filter>();

        internal Matrix(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // Without its own size, the matrix is as large as its corner, one column and one row.
            if (_width == 0)
            {
                foreach (MatrixGrouping grouping in rowGroupings) _width += grouping.Size;
                _width += ColumnWidth;
            }
            if (_height == 0)
            {
                foreach (MatrixGrouping grouping in columnGroupings) _height += grouping.Size;
                if (rowHeights.Count > 0) _height += rowHeights[0];
            }
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "datasetname": dataSetName = attr.InnerText; break;
                case "filters": Filter.Parse(attr, this, filters); break;
                case "corner":
                    foreach (XmlNode child in attr.ChildNodes)
                        if (child.Name == "ReportItems") corner = new ReportItems(child, this);
                    break;
                case "columngroupings":
                    foreach (XmlNode child in attr.ChildNodes)
                        if (child.Name == "ColumnGrouping") columnGroupings.Add(new MatrixGrouping(child, this));
                    break;
                case "rowgroupings":
                    foreach (XmlNode child in attr.ChildNodes)
                        if (child.Name == "RowGrouping") rowGroupings.Add(new MatrixGrouping(child, this));
                    break;
                case "matrixcolumns":
                    foreach (XmlNode column in attr.ChildNodes)
                        foreach (XmlNode child in column.ChildNodes)
                            if (child.Name == "Width") columnWidths.Add(SizeConverter.Convert(child.InnerText));
                    break;
                case "matrixrows":
                    foreach (XmlNode row in attr.ChildNodes)
                    {
                        // A cell without ReportItems is stored as null so that every cell keeps
                        // its column position; cells is indexed [static row][static column].
                        List<ReportItems> rowCells = new List<ReportItems>();
                        foreach (XmlNode child in row.ChildNodes)
                        {
                            if (child.Name == "Height") rowHeights.Add(SizeConverter.Convert(child.InnerText));
                            else if (child.Name == "MatrixCells")
                                foreach (XmlNode cell in child.ChildNodes)
                                {
                                    ReportItems items = null;
                                    foreach (XmlNode c in cell.ChildNodes)
                                        if (c.Name == "ReportItems") items = new ReportItems(c, this);
                                    rowCells.Add(items);
                                }
                        }
                        cells.Add(rowCells);
                    }
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        /// <summary>The width of the first data column.</summary>
        public int ColumnWidth
        {
            // Returns 0 when no column widths are given.
            get { return columnWidths.Count > 0 ? columnWidths[0] : 0; }
        }

        /// <summary>A leaf of the column or row groupings: its rows and its member at each level.</summary>
        class Leaf
        {
            /// <summary>
            /// The data rows of the leaf: a group's rows for dynamic levels, or the enclosing
            /// context's rows when every level is static.
            /// </summary>
            internal List<int> Rows;
            /// <summary>
            /// Index of the last static member on the path; dynamic levels pass on the value from
            /// above, and it stays 0 when there is none.
            /// </summary>
            internal int StaticIndex;
            internal Context Context;
            /// <summary>
            /// One Member per grouping level; the Member objects are shared by reference with the
            /// sibling leaves below that member.
            /// </summary>
            internal readonly List<Member> Path = new List<Member>();
        }

        /// <summary>
        /// Header items of one member and the context they render in. All leaves beneath the member
        /// share the same instance, and Render compares these references to merge header cells.
        /// </summary>
        class Member
        {
            internal ReportItems Items;
            internal Context Context;
        }

        /// <summary>
        /// The recursion ends at level == groupings.Count by copying the prefix path into a
        /// finished leaf with the context's rows. A dynamic grouping iterates its groups and gives
        /// each group a member context. A static grouping gives one member per listed item over the
        /// same context and passes that item's index on as StaticIndex. Example: a dynamic level
        /// with groups A and B over a static level with two members yields leaves A/0, A/1, B/0 and
        /// B/1, in that order.
        /// </summary>
        static void Enumerate(List<MatrixGrouping> groupings, int level, Context context, Leaf prefix, List<Leaf> leaves)
        {
            if (level == groupings.Count)
            {
                Leaf leaf = new Leaf { Rows = context.Rows, StaticIndex = prefix.StaticIndex, Context = context };
                leaf.Path.AddRange(prefix.Path);
                leaves.Add(leaf);
                return;
            }
            MatrixGrouping grouping = groupings[level];
            if (grouping.Grouping != null)
            {
                Context groups = new Context(context, null, grouping.Grouping, grouping.Sorting, null);
                for (; groups.GroupIndex < groups.GroupCount; groups.NextGroup())
                {
                    // The group's rows are copied, so the member context keeps them after groups
                    // moves on to the next group.
                    Context member = new Context(context, null, null, null, null, new List<int>(groups.Rows));
                    member.Grouping = grouping.Grouping;
                    // A dynamic level keeps the StaticIndex inherited from the levels above it.
                    Next(groupings, level, member, prefix, grouping.Items, prefix.StaticIndex, leaves);
                }
            }
            else
            {
                for (int i = 0; i < grouping.StaticItems.Count; i++)
                    Next(groupings, level, context, prefix, grouping.StaticItems[i], i, leaves);
            }
        }

        static void Next(List<MatrixGrouping> groupings, int level, Context context, Leaf prefix, ReportItems items, int staticIndex, List<Leaf> leaves)
        {
            // Each member gets its own Leaf prefix, so sibling members never share a path list.
            Leaf next = new Leaf { StaticIndex = staticIndex };
            next.Path.AddRange(prefix.Path);
            next.Path.Add(new Member { Items = items, Context = context });
            Enumerate(groupings, level + 1, context, next, leaves);
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            // The flow is placed in the parent before its lines are added.
            FlowContainer flow = box.AddFlowContainer(this, context, FlowContainer.FlowDirectionEnum.TopDown);
            Place(flow, box, context);
            Context matrixContext = new Context(context, Report.DataSets.Get(dataSetName, context), null, null, filters);
            matrixContext.ReportItemName = Name;
            List<Leaf> columns = new List<Leaf>();
            // An axis with no groupings yields one leaf holding the matrix's rows and an empty
            // path.
            Enumerate(columnGroupings, 0, matrixContext, new Leaf(), columns);
            List<Leaf> rows = new List<Leaf>();
            Enumerate(rowGroupings, 0, matrixContext, new Leaf(), rows);
            // The corner is as wide as all row-header columns together.
            int cornerWidth = 0;
            foreach (MatrixGrouping grouping in rowGroupings)
                cornerWidth += grouping.Size;

            // One header row per column grouping: the corner, then each member over its leaves.
            for (int level = 0; level < columnGroupings.Count; level++)
            {
                int height = columnGroupings[level].Size;
                FlowContainer line = flow.AddFlowContainer(this, matrixContext, FlowContainer.FlowDirectionEnum.LeftToRight);
                // The corner items fill only the first header row; lower header rows get an empty
                // cell of the same width, so the columns stay aligned.
                AddCell(line, cornerWidth, height, level == 0 ? corner : null, matrixContext);
                for (int c = 0; c < columns.Count; )
                {
                    Member member = columns[c].Path[level];
                    int width = 0;
                    // Adjacent leaves with the same Member object at this level merge into one
                    // cell whose width is the sum of theirs. Example: leaves A/0, A/1, B/0, B/1
                    // with static widths 1 and 2 give cells A (3) and B (3) on level 0, and four
                    // cells of 1, 2, 1, 2 below.
                    for (; c < columns.Count && columns[c].Path[level] == member; c++)
                        width += Width(columns[c]);
                    AddCell(line, width, height, member.Items, member.Context);
                }
            }
            // One row per row leaf: the row members (shown on a group's first leaf), then the cells.
            for (int r = 0; r < rows.Count; r++)
            {
                Leaf row = rows[r];
                // Row height comes from the row's static index, or 0 when no height is listed for
                // it.
                int height = row.StaticIndex < rowHeights.Count ? rowHeights[row.StaticIndex] : 0;
                FlowContainer line = flow.AddFlowContainer(this, row.Context, FlowContainer.FlowDirectionEnum.LeftToRight);
                for (int level = 0; level < rowGroupings.Count; level++)
                {
                    Member member = row.Path[level];
                    // A row member's items appear only on its first leaf; the later leaves of the
                    // same member get an empty cell of the same size.
                    bool first = r == 0 || rows[r - 1].Path[level] != member;
                    AddCell(line, rowGroupings[level].Size, height, first ? member.Items : null, member.Context);
                }
                foreach (Leaf column in columns)
                {
                    // The cell's rows are the row leaf's rows that also belong to the column leaf,
                    // kept in the row leaf's order; the HashSet makes each membership test
                    // constant time.
                    List<int> shared = new List<int>();
                    HashSet<int> inColumn = new HashSet<int>(column.Rows);
                    foreach (int i in row.Rows)
                        if (inColumn.Contains(i)) shared.Add(i);
                    Context cellContext = new Context(row.Context, null, null, null, null, shared);
                    // Cell items are looked up as [row static index][column static index]; a
                    // missing entry gives an empty cell.
                    List<ReportItems> rowCells = row.StaticIndex < cells.Count ? cells[row.StaticIndex] : null;
                    ReportItems items = rowCells != null && column.StaticIndex < rowCells.Count ? rowCells[column.StaticIndex] : null;
                    AddCell(line, Width(column), height, items, cellContext);
                }
            }
        }

        int Width(Leaf column)
        {
            // A column without its own width falls back to the first column's width.
            return column.StaticIndex < columnWidths.Count ? columnWidths[column.StaticIndex] : ColumnWidth;
        }

        void AddCell(FlowContainer line, int width, int height, ReportItems items, Context context)
        {
            FixedContainer cell = line.AddFixedContainer(this, context);
            // Cells carry no style of their own (index -1) and are set to match the line's height.
            cell.StyleIndex = -1;
            cell.Width = width;
            cell.Height = height;
            cell.MatchParentHeight = true;
            if (items != null)
                items.Render(cell, context);
        }
    }

    /// <summary>A column or row grouping: its size and its dynamic or static members.</summary>
    internal class MatrixGrouping : ReportElement
    {
        /// <summary>
        /// Read from Width or Height. Render uses a row grouping's Size as the width of its header
        /// column and a column grouping's Size as the height of its header row.
        /// </summary>
        internal int Size;
        internal Grouping Grouping;
        internal List<SortBy> Sorting;
        internal ReportItems Items;
        /// <summary>
        /// Items of each static member, in document order; their index becomes the StaticIndex that
        /// selects widths, heights and cells.
        /// </summary>
        internal readonly List<ReportItems> StaticItems = new List<ReportItems>();

        internal MatrixGrouping(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "width":
                case "height": Size = SizeConverter.Convert(attr.InnerText); break;
                case "dynamiccolumns":
                case "dynamicrows":
                    foreach (XmlNode child in attr.ChildNodes)
                    {
                        if (child.Name == "Grouping") Grouping = new Grouping(child, this);
                        else if (child.Name == "Sorting") Sorting = SortBy.Parse(child, this);
                        else if (child.Name == "ReportItems") Items = new ReportItems(child, this);
                    }
                    break;
                case "staticcolumns":
                case "staticrows":
                    foreach (XmlNode member in attr.ChildNodes)
                        foreach (XmlNode child in member.ChildNodes)
                            if (child.Name == "ReportItems") StaticItems.Add(new ReportItems(child, this));
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }
    }
}
