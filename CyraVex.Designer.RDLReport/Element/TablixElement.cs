/*
 * Wraps a Tablix report item as a designer element and lays out its cell contents as positioned
 * child elements. The constructors store the Tablix and the wizard type. The empty-Tablix
 * constructor also sizes the element to one inserted cell. DataSetName writes through to the
 * Tablix and, on a real change, refreshes the property grid, redraws the layout and marks the
 * stream as changed. CreateChildrens rebuilds the children from sizes filled in by GetSizes,
 * placing corner cells, then column headers, then row headers, then body cells, with paint order
 * rising across all four groups.
 */
using System.Collections.Generic;
using System.Drawing;

using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.Wizard;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;
using CyraVex.Designer.RDLReport.TypeConverters;
using System.ComponentModel;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
    public partial class TablixElement : StyleElement
    {
        /// <summary>
        /// Returns a bare Tablix with no rows, columns or data set; the wizard constructor builds
        /// on it.
        /// </summary>
        public static Tablix CreateEmptyTablix()
        {
            Tablix layout = new Tablix();
            
            return layout;
        }

        [TypeConverter(typeof(BaseElementDataSetNamesValuesConverter))]
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.DataSetName",
            "CyraVex.Designer.RDLReport.Property.Data.DataSetName.Description", "Property.Category.Data")]
        [Browsable(true)]
        public override string DataSetName
        {
            get
            {
                return this.item.DataSetName;
            }
            set
            {
                // Compared before assigning so the refresh, redraw and stream-changed mark run
                // only when the value really differs, while the base setter is called every time.
                bool changed = this.item.DataSetName != value;
                this.item.DataSetName = value;
                base.DataSetName = value;
                if (changed)
                {
                    UpdatePropertyGrid();
                    ReportLayout.Invalidate();
                    ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Chains through the single-argument constructor with a fresh Tablix, then sizes it to one
        /// inserted cell of 80 by 20 units, converted to pixels for DefaultSize.
        /// </summary>
        public TablixElement(TablixWizardType wizard)
            : this(CreateEmptyTablix())
        {
            this.item.Width = InsertedColWidth;
            this.item.Height = InsertedRowHeight;
            this.DefaultSize = new Size(ReportLayout.UnitToPixel(this.item.Width), ReportLayout.UnitToPixel(this.item.Height));
            this.MinimumSize = new Size(4, 4);
            this.wizard = wizard;
        }

        public TablixElement(Tablix item, TablixWizardType type)
            : this(item)
        {
            this.wizard = type;
        }

        Unit InsertedRowHeight = new Unit(20.0f);
        Unit InsertedColWidth = new Unit(80.0f);

        Unit DefaultPadding = new Unit(2.0f);

        Tablix item;

        ReportItem SelectedCell;

        TablixWizardType wizard;

        public TablixElement(Tablix item)
            : base(item, null)
        {
            this.item = item;
            this.Clipped = false;
            this.ParentDataSet = false;
        }

        public void CreateChildrens()
        {
            // Clearing first makes repeated calls rebuild the children instead of adding
            // duplicates.
            Childs.Clear();
            List<int> columns = new List<int>();
            List<int> rows = new List<int>();
            List<int> bodycolumns = new List<int>();
            List<int> bodyrows = new List<int>();
            GetSizes(columns, rows, bodycolumns, bodyrows);
            // colw and rowh are the total width and height of the corner area, taken from the
            // first two lists; headers and body are offset by them. For example, columns {30, 50}
            // gives colw 80, so the body starts 80 pixels from the left.
            int colw = 0, rowh = 0;
            foreach (int n in columns)
                colw += n;
            foreach (int n in rows)
                rowh += n;

            // Passed by ref into the header helpers, so paint order keeps increasing across
            // corner, headers and body.
            int orderPaint = 0;

            if (item.TablixCorner != null
                && item.TablixCorner.TablixCornerRows != null)
            {
                int curRow = 0;
                int top = 0;
                foreach (var c in item.TablixCorner.TablixCornerRows)
                {
                    int curCol = 0;
                    int left = 0;
                    foreach (var d in c.TablixCornerCells)
                    {
                        if (d.CellContents != null
                            && d.CellContents.ReportItem != null)
                        {
                            // A spanning cell's width is the sum of the columns it covers: with
                            // columns {30, 50, 40}, a cell at curCol 1 with ColSpan 2 gets 50 + 40
                            // = 90.
                            int w = columns[curCol];
                            
                            if (d.CellContents.ColSpan > 1)
                                for (int i = 1; i < d.CellContents.ColSpan; i++)
                                    w += columns[curCol + i];
                            
                            int h = rows[curRow];
                            if (d.CellContents.RowSpan > 1)
                                for (int i = 1; i < d.CellContents.RowSpan; i++)
                                    h += rows[curRow + i];

                            // Cells with no report item, or whose element comes back null, add no
                            // child, but the layout position still advances past them.
                            var child = CreateElementFromReportItem(d.CellContents.ReportItem);

                            if (child != null)
                            {
                                Rectangle rect = new Rectangle(left, top, w, h);
                                child.Bounds = rect;
                                child.PaintOrder = orderPaint++;
                                AddChild(child);
                            }
                        }
                        // Advances by one column per cell entry, whatever its span, so each entry
                        // in the row is taken to stand for one column.
                        left += columns[curCol];
                        curCol++;
                    }
                    top += rows[curRow];
                    curRow++;
                }
            }
            // Column headers are built only when the corner has at least one row. They start to
            // the right of the corner, at colw.
            if (item.TablixColumnHierarchy != null
                && item.TablixColumnHierarchy.TablixMembers != null
                && rows.Count > 0)
            {
                // Вычисляем вложенность заголовка (группа)
                int headerTop = 0;
                int headerLeft = colw;
                int colIndex = 0;
                foreach (var c in item.TablixColumnHierarchy.TablixMembers)
                {
                    int count = 1;
                    // The helper returns the width it used and, through count, how many body
                    // columns it covered, so the next member starts after both.
                    int size = CreateChildrensColumnHeader(c, headerTop, headerLeft, colIndex, bodycolumns, ref orderPaint, ref count);
                    colIndex += count;
                    headerLeft += size;
                }
            }

            // Row headers are built only when the corner has at least one column. They start below
            // the corner, at rowh, from the left edge.
            if (item.TablixRowHierarchy != null
                && item.TablixRowHierarchy.TablixMembers != null
                && columns.Count > 0)
            {
                // Вычисляем вложенность заголовка (группа)
                int headerTop = rowh;
                int headerLeft = 0;
                int rowIndex = 0;
                
                foreach (var c in item.TablixRowHierarchy.TablixMembers)
                {   
                    int count = 1;
                    // Returns the height used and the number of body rows covered, which move
                    // headerTop and rowIndex on for the next member.
                    int size = CreateChildrensRowHeader(c, headerTop, headerLeft, rowIndex, bodyrows, ref orderPaint, ref count);
                    rowIndex += count;
                    headerTop += size;
                }
            }

            if (item.TablixBody != null && item.TablixBody.TablixRows != null)
            {
                // The body's origin is the corner's bottom-right point (colw, rowh).
                int topp = rowh;
                int curRow = 0;
                foreach (var r in item.TablixBody.TablixRows)
                {
                    int leftt = colw;
                    int curCol = 0;
                    foreach (var c in r.TablixCells)
                    {
                        if (c.CellContents != null
                            && c.CellContents.ReportItem != null)
                        {
                            // Body cells are sized from bodycolumns and bodyrows, not the corner
                            // lists, with spans summed in the same way as for corner cells.
                            int w = bodycolumns[curCol];
                            
                            if (c.CellContents.ColSpan > 1)
                                for (int i = 1; i < c.CellContents.ColSpan; i++)
                                    w += bodycolumns[curCol + i];
                            
                            int h = bodyrows[curRow];
                            if (c.CellContents.RowSpan > 1)
                                for (int i = 1; i < c.CellContents.RowSpan; i++)
                                    h += bodyrows[curRow + i];

                            var child = CreateElementFromReportItem(c.CellContents.ReportItem);

                            if (child != null)
                            {
                                Rectangle rect = new Rectangle(leftt, topp, w, h);
                                child.Bounds = rect;
                                child.PaintOrder = orderPaint++;
                                AddChild(child);
                            }
                        }
                        leftt += bodycolumns[curCol];
                        curCol++;
                    }
                    topp += bodyrows[curRow];
                    curRow++;
                }
            }
        }
    }
}
