/*
 * Lays out a tablix in the designer and edits its cells. GetSizes reads pixel sizes from the
 * tablix model (item). The two UpdateChildrenSizes helpers turn those sizes into bounds for the
 * child elements in Childs. GetOffsets finds where a report item sits in the grid, and
 * UpdateItemSizes writes edited sizes back into the model in each value's own unit. The menu
 * handlers open wizards and property dialogs, paste styles, and merge or split body cells; after
 * changing the model they rebuild the children with CreateChildrens and mark the layout stream as
 * changed.
 */
namespace CyraVex.Designer.RDLReport.Element
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using CyraVex.Data.Context;
    using CyraVex.Designer.RDLReport.Wizard;
    using CyraVex.Designer.Shared;
    using CyraVex.Document.Template.RDLReport;
    using CyraVex.Log;
    using CyraVex.Renderer.Chart;
    using CyraVex.Rendering;
    using CyraVex.Resources;
    using DesignerText = CyraVex.Resources.Text;
    using CyraVex.Types;

    // the most complicated one!
    public partial class TablixElement : StyleElement
    {
        /* layout (we assume no empty header):
         *   ROW_HEIGHT_1 ROW_HEIGHT_2 ... ROW_HEIGHT_n BODY_HEIGHT_1 BODY_HEIGHT_2 ... BODY_HEIGHT_m
         * COL_WIDTH_1   HH_1           HH_2           HH_n         BD_1_1          BD_1_2          BD_1_m
         * COL_WIDTH_2   HH_1           HH_2           HH_n         BD_2_1          BD_2_2          BD_2_m
         * ...
         * COL_WIDTH_k   HH_1           HH_2           HH_n         BD_k_1          BD_k_2          BD_k_m
         * BODY_WIDTH_1     BD_1_1          BD_1_2          BD_1_m
         * BODY_WIDTH_2     BD_2_1          BD_2_2          BD_2_m
         * ...
         * BODY_WIDTH_p  BD_p_1    BD_p_2  ... BD_p_m
        */

        private void GetSizes(List<int> headerWidths, List<int> headerHeights, List<int> bodyWidths, List<int> bodyHeights)
        {
            // row hierarchy labels, left top is the corner 
            if (item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null)
            {
                // subrows not yet handled
                List<List<int>> rowHierarchy = new List<List<int>>();
                // The level counter is passed by reference so GetHeaderSizes can track depth
                // through nested members; here it starts at zero for the row hierarchy.
                int level = 0;
                // fills "widths"
                GetHeaderSizes(item.TablixRowHierarchy.TablixMembers, rowHierarchy, 0, ref level);
                // The per-level header sizes collected above are reduced into one width per header
                // column and appended to headerWidths.
                ExtractSizes(rowHierarchy, headerWidths);
            }


            // column hierarchy
            // column hierarchy, left to corner
            if (item.TablixColumnHierarchy != null && item.TablixColumnHierarchy.TablixMembers != null)
            {
                // Same steps as the row hierarchy, but the levels become header row heights rather
                // than widths.
                List<List<int>> columnHierarchy = new List<List<int>>();
                int level = 0;
                GetHeaderSizes(item.TablixColumnHierarchy.TablixMembers, columnHierarchy, 0, ref level);
                ExtractSizes(columnHierarchy, headerHeights);
            }

            // column width info
            if (item.TablixBody != null && item.TablixBody.TablixColumns != null)
            {
                // Body sizes are appended in model order, so the caller must pass empty lists; the
                // index of each entry then equals the body column index.
                foreach (TablixColumn column in item.TablixBody.TablixColumns)
                    bodyWidths.Add(ReportLayout.UnitToPixel(column.Width));
            }

            // row height info
            if (item.TablixBody != null && item.TablixBody.TablixRows != null)
            {
                // One height in pixels per body row, in the order of TablixRows.
                foreach (TablixRow row in item.TablixBody.TablixRows)
                    bodyHeights.Add(ReportLayout.UnitToPixel(row.Height));
            }
        }

        /// <summary>
        /// Places the element of a column header member and then, recursively, the elements of its
        /// children, returning the member's total width in pixels. Children sit below the parent's
        /// header and are laid left to right. elIndex is a shared cursor into Childs, so headers
        /// must be visited in the same order in which the children were created.
        /// </summary>
        private int UpdateChildrenSizesColumnHeader(TablixMember member, int top, int left, int colIdx,
            List<int> bodyWidths, ref int colSpan, ref int elIndex)
        {
            // The span decides how many body columns this member covers; its width is the sum of
            // their widths.
            colSpan = GetSpanCount(member.TablixMembers);
            // Example: with bodyWidths [100, 80, 60], colIdx 0 and a span of 2, the width is 100 +
            // 80 = 180.
            int width = 0;
            // get column width by span
            for (int i = 0; i < colSpan; ++i)
                width += bodyWidths[colIdx + i];

            // set height and resize
            int height = 0;
            if (member.TablixHeader != null)
            {
                // For a column header the header Size is its height; the width comes from the body
                // columns below it.
                height = ReportLayout.UnitToPixel(member.TablixHeader.Size);
                if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem != null)
                {
                    // The cursor advances for every header that has a report item, even when the
                    // stored element is null, so later headers still line up with their elements.
                    BaseElement element = Childs[elIndex++];
                    if (element != null)
                    {
                        System.Drawing.Rectangle newBounds = new System.Drawing.Rectangle(left, top, width, height);
                        element.Bounds = newBounds;
                    }
                }
            }

            if (member.TablixMembers != null)
            {
                // Children start directly below this header; a member without a header adds no
                // height.
                top += height;
                foreach (TablixMember child in member.TablixMembers)
                {
                    int cSpan = 1;
                    // Each child gets its own span back through cSpan, which moves colIdx to the
                    // first body column of the next sibling.
                    int childWidth = UpdateChildrenSizesColumnHeader(child, top, left, colIdx, bodyWidths, ref cSpan, ref elIndex);
                    // Siblings are placed side by side: with child widths 100 and 80 starting at
                    // left 10, the second child starts at 110.
                    left += childWidth;
                    colIdx += cSpan;
                }
            }

            // The returned width lets the caller advance its own left position to the next
            // sibling.
            return width;
        }

        /// <summary>
        /// Mirror of the column header pass for row headers: the header Size is the width, the
        /// height is the sum of the spanned body row heights, and children are laid out to the
        /// right of the parent and stacked top to bottom.
        /// </summary>
        private int UpdateChildrenSizesRowHeader(TablixMember member, int top, int left, int rowIdx, 
            List<int> bodyHeights, ref int rowSpan, ref int elIndex)
        {
            int width = 0;
            rowSpan = GetSpanCount(member.TablixMembers);
            int height = 0;

            // Row indexes past the end of bodyHeights are skipped, so a span reaching beyond the
            // body adds nothing for those rows.
            for (int i = 0; i < rowSpan; ++i)
            {
                if (rowIdx + i < bodyHeights.Count)
                    height += bodyHeights[rowIdx + i];
            }


            if (member.TablixHeader != null)
            {
                width = ReportLayout.UnitToPixel(member.TablixHeader.Size);
                if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem != null)
                {
                    // Uses the same shared cursor into Childs as the column pass, so the visiting
                    // order must match the order of creation.
                    BaseElement element = Childs[elIndex++];
                    if (element != null)
                    {
                        System.Drawing.Rectangle newBounds = new System.Drawing.Rectangle(left, top, width, height);
                        element.Bounds = newBounds;
                    }
                }
            }

            if (member.TablixMembers != null)
            {
                // Children start right of this header; with no header, width stays 0 and they
                // share the parent's left edge.
                left += width;
                foreach (TablixMember child in member.TablixMembers)
                {
                    int cSpan = 1;
                    // The returned height moves top down for the next sibling, and the span moves
                    // rowIdx to its first body row.
                    int childHeight = UpdateChildrenSizesRowHeader(child, top, left, rowIdx, bodyHeights, ref cSpan, ref elIndex);
                    top += childHeight;
                    rowIdx += cSpan;
                }
            }
            return height;
        }

        /// <summary>
        /// Searches a header hierarchy for the header holding reportItem. i indexes sizes (the
        /// header levels) and j counts body positions along the hierarchy. On a match it sets idx1
        /// and idx2 to the level index and the body index, and span1 and span2 to the number of
        /// levels covered and the body span, then returns true. When nothing matches, the ref
        /// values are left untouched.
        /// </summary>
        private bool GetHeaderOffsets(TablixMembers members, ReportItem reportItem, List<int> sizes, int i, int j,
            ref int idx1, ref int idx2, ref int span1, ref int span2)
        {
            foreach (TablixMember member in members)
            {
                int sizeSpan = 0;
                int span = GetSpanCount(member.TablixMembers);
                if (member.TablixHeader != null)
                {
                    // A header may be taller (or wider) than one level. sizeSpan counts how many
                    // consecutive level sizes from i are needed to reach the header size.
                    int height = ReportLayout.UnitToPixel(member.TablixHeader.Size);
                    int size = sizes[i];
                    sizeSpan = 1;
                    // Example: sizes [20, 15, 30], i 0 and a header size of 30: 20 is too small,
                    // adding 15 gives 35, so sizeSpan is 2.
                    while (size < height && (i + sizeSpan) < sizes.Count)
                    {
                        size += sizes[i + sizeSpan];
                        ++sizeSpan;
                    }
                    if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem == reportItem)
                    {
                        idx1 = i;
                        idx2 = j;
                        span1 = sizeSpan;
                        span2 = span;
                        return true;
                    }
                }
                if (member.TablixMembers != null)
                {
                    // Children start at the level after the levels this header covers, at the same
                    // body position as their parent.
                    if (GetHeaderOffsets(member.TablixMembers, reportItem, sizes, i + sizeSpan, j, ref idx1, ref idx2, ref span1, ref span2))
                        return true;
                }
                // The next sibling starts after all body positions this member spans.
                j += span;
            }

            return false;
        }

        /// <summary>
        /// Finds the grid position of reportItem by searching the corner, then the row hierarchy,
        /// then the column hierarchy, then the body, and stops at the first match. Each part fills
        /// only its own outputs: header indexes for the corner; header column and body row for row
        /// headers; header row and body column for column headers; body indexes for body cells.
        /// Outputs a part does not set keep the caller's values.
        /// </summary>
        private void GetOffsets(List<int> headerWidths, List<int> headerHeights, List<int> bodyWidths, List<int> bodyHeights,
            ReportItem reportItem, ref int hColIdx, ref int hRowIdx, ref int bColIdx, ref int bRowIdx, ref int rowSpan, ref int colSpan)
        {
            // row hierarchy labels, left top is the corner 
            if (item.TablixCorner != null && item.TablixCorner.TablixCornerRows != null)
            {
                int i = 0;
                int j = 0;
                foreach (TablixCornerRow row in item.TablixCorner.TablixCornerRows)
                {
                    // i counts cells within one corner row and j counts corner rows; cell spans do
                    // not change these counts.
                    i = 0;
                    foreach (TablixCornerCell cell in row.TablixCornerCells)
                    {
                        if (cell.CellContents != null && cell.CellContents.ReportItem == reportItem)
                        {
                            hColIdx = i;
                            hRowIdx = j;
                            // A span of zero or less is treated as 1.
                            colSpan = cell.CellContents.ColSpan > 1 ? cell.CellContents.ColSpan : 1;
                            rowSpan = cell.CellContents.RowSpan > 1 ? cell.CellContents.RowSpan : 1;
                            return;
                        }
                        ++i;
                    }
                    ++j;
                }
            }


            // subrows not yet handled
            if (item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null)
            {
                // For the row hierarchy the level index is a header column, measured against
                // headerWidths, and the body index is a body row.
                if (GetHeaderOffsets(item.TablixRowHierarchy.TablixMembers, reportItem, headerWidths, 0, 0, ref hColIdx, ref bRowIdx, ref colSpan, ref rowSpan))
                    return;
            }

            // column hierarchy
            // column hierarchy, left to corner
            if (item.TablixColumnHierarchy != null && item.TablixColumnHierarchy.TablixMembers != null)
            {
                // For the column hierarchy the level index is a header row, measured against
                // headerHeights, and the body index is a body column.
                if (GetHeaderOffsets(item.TablixColumnHierarchy.TablixMembers, reportItem, headerHeights, 0, 0, ref hRowIdx, ref bColIdx, ref rowSpan, ref colSpan))
                    return;
            }

            // body
            if (item.TablixBody != null && item.TablixBody.TablixRows != null)
            {
                int i = 0;
                foreach (TablixRow row in item.TablixBody.TablixRows)
                {
                    int j = 0;
                    foreach (TablixCell col in row.TablixCells)
                    {
                        if (col.CellContents != null && col.CellContents.ReportItem == reportItem)
                        {
                            bColIdx = j;
                            bRowIdx = i;
                            colSpan = col.CellContents.ColSpan > 1 ? col.CellContents.ColSpan : 1;
                            rowSpan = col.CellContents.RowSpan > 1 ? col.CellContents.RowSpan : 1;

                            return;
                        }
                        ++j;
                    }
                    ++i;
                }
            }
        }

        /// <summary>
        /// Writes a new header size back to a member and its descendants. Starting at idx, it steps
        /// through the old level sizes until they reach the member's current size, and sums the new
        /// sizes at the same levels. The member's Size must therefore still be in its old form, and
        /// headerSizes must have at least as many entries as the levels read.
        /// </summary>
        private void UpdateItemSizesHeader(TablixMember member, int idx, List<int> oldHeaderSizes, List<int> headerSizes)
        {
            // set header size recursively based on the new header size, based on the size span
            if (member.TablixHeader != null)
            {
                int newSize = ReportLayout.UnitToPixel(member.TablixHeader.Size);
                int oldSize = 0;
                int size = 0;
                // Example: old sizes [20, 15], new sizes [25, 15] and a header size of 30: old 20
                // is too small, so a second level is added (old 35, new 40), and the header
                // becomes 40 pixels in its own unit.
                while (oldSize < newSize && idx < oldHeaderSizes.Count)
                {
                    oldSize += oldHeaderSizes[idx];
                    size += headerSizes[idx];
                    ++idx;
                }

                // The unit type of the existing size is kept, so only the amount changes.
                member.TablixHeader.Size = ReportLayout.UnitFromPixel(size, member.TablixHeader.Size.Type);
            }
            if (member.TablixMembers != null)
            {
                // Every child starts at the level after the levels this header covered; without a
                // header, idx is unchanged.
                foreach (TablixMember childMember in member.TablixMembers)
                    UpdateItemSizesHeader(childMember, idx, oldHeaderSizes, headerSizes);
            }
        }

        /// <summary>
        /// Writes edited pixel sizes back into the model. Header hierarchies are rescaled through
        /// UpdateItemSizesHeader using old and new level sizes, and body rows and columns take
        /// their new values directly by index. A header list with no entries leaves that hierarchy
        /// untouched.
        /// </summary>
        private void UpdateItemSizes(List<int> headerWidths, List<int> headerHeights, List<int> bodyWidths, List<int> bodyHeights,
                                     List<int> oldHeaderWidths, List<int> oldHeaderHeights, List<int> oldBodyWidths, List<int> oldBodyHeights)
        {
            if (item.TablixColumnHierarchy != null && item.TablixColumnHierarchy.TablixMembers != null && headerHeights.Count > 0)
            {
                foreach (TablixMember member in item.TablixColumnHierarchy.TablixMembers)
                    UpdateItemSizesHeader(member, 0, oldHeaderHeights, headerHeights);
            }

            if (item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null && headerWidths.Count > 0)
            {
                foreach (TablixMember member in item.TablixRowHierarchy.TablixMembers)
                    UpdateItemSizesHeader(member, 0, oldHeaderWidths, headerWidths);
            }

            // body rows
            if (item.TablixBody != null && item.TablixBody.TablixRows != null)
            {
                int i = 0;
                foreach (TablixRow row in item.TablixBody.TablixRows)
                {
                    // bodyHeights must have an entry for every body row; entry i belongs to row i,
                    // in the same order GetSizes read them.
                    row.Height = ReportLayout.UnitFromPixel(bodyHeights[i], row.Height.Type);
                    ++i;
                }
            }

            // body columns
            if (item.TablixBody != null && item.TablixBody.TablixColumns != null)
            {
                int i = 0;
                foreach (TablixColumn col in item.TablixBody.TablixColumns)
                {
                    // Same rule for columns: one width per body column, converted to the column's
                    // own unit type.
                    col.Width = ReportLayout.UnitFromPixel(bodyWidths[i], col.Width.Type);
                    ++i;
                }
            }
        }

        /// <summary>
        /// Wraps the element made by CreateElement as a child of the tablix. It is given z-index 1
        /// and the ParentMove, ParentResizeAware and ParentMenu flags, and an image child has
        /// auto-size turned off. A null result is passed through unchanged.
        /// </summary>
        private BaseElement CreateElementFromReportItem(ReportItem item)
        {
            BaseElement retValue = CreateElement(item);
            if (retValue != null)
            {
                retValue.Item.ZIndex = 1;
                retValue.ParentMove = true;
                retValue.ParentResizeAware = true;
                retValue.ParentMenu = true;
            }
            ImageElement el = retValue as ImageElement;
            if (el != null)
                el.CanBeAutoSize = false;
            return retValue;
        }

        /// <summary>
        /// Only the report item is stored; the cell type and the two indexes are not used.
        /// </summary>
        private void SelectCell(MatrixCellTypeEnum type, int Idx1, int Idx2, ReportItem cell)
        {
            SelectedCell = cell;
        }

        /// <summary>
        /// A null element leaves the current selection as it is.
        /// </summary>
        private void UpdateSelectedIndexes(BaseElement element)
        {
            if (element != null)
                SelectedCell = element.Item;
        }

        /// <summary>
        /// Sets the tablix Width to the sum of header and body widths, and its Height to the sum of
        /// header and body heights, each in the unit type it already has. Example: header widths
        /// [50] and body widths [100, 80] give a width of 230 pixels.
        /// </summary>
        public void UpdateTablixSizeFromCells()
        {
            List<int> headerWidths = new List<int>();
            List<int> headerHeights = new List<int>();
            List<int> bodyWidths = new List<int>();
            List<int> bodyHeights = new List<int>();

            this.GetSizes(headerWidths, headerHeights, bodyWidths, bodyHeights);

            int width = 0;
            foreach (int i in headerWidths)
                width += i;
            foreach (int i in bodyWidths)
                width += i;

            int height = 0;
            foreach (int i in headerHeights)
                height += i;
            foreach (int i in bodyHeights)
                height += i;

            this.item.Width = ReportLayout.UnitFromPixel(width, this.item.Width.Type);
            this.item.Height = ReportLayout.UnitFromPixel(height, this.item.Height.Type);
        }

        /// <summary>
        /// Runs only when a size changed. The tablix size is recomputed from the cells first, and
        /// then the children are updated.
        /// </summary>
        private void UpdateParentSize(bool widthChanged, bool heightChanged)
        {
            if (widthChanged || heightChanged)
            {
                UpdateTablixSizeFromCells();
                UpdateChildrenSizes();
            }
        }

        #region MenuRelated
        private void mi_MatrixWizard(object sender, EventArgs e)
        {
            // The wizard runs only after the user accepts the warning with OK; Cancel leaves the
            // tablix as it is.
            if (MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.TableWizard.ExecutionOfWizardWarning"),
                CyraVex.Resources.Text.Get("Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                if (wizard == TablixWizardType.MatrixWizard)
                {
                    MatrixWizard tw = new MatrixWizard(ReportLayout, this);
                    // Each wizard is opened modally at the top edge, with its right edge at the
                    // width of the screen that holds it.
                    System.Drawing.Rectangle bounds = Screen.GetBounds(tw);
                    tw.Top = 0;
                    tw.Left = bounds.Width - tw.Width;
                    tw.ShowDialog();
                }
                else if (wizard == TablixWizardType.TableWizard)
                {
                    TableWizard tw = new TableWizard(ReportLayout, this);
                    System.Drawing.Rectangle bounds = Screen.GetBounds(tw);
                    tw.Top = 0;
                    tw.Left = bounds.Width - tw.Width;
                    tw.ShowDialog();
                }
                else if (wizard == TablixWizardType.ListWizard)
                {
                    ListWizard tw = new ListWizard(ReportLayout, this);
                    System.Drawing.Rectangle bounds = Screen.GetBounds(tw);
                    tw.Top = 0;
                    tw.Left = bounds.Width - tw.Width;
                    tw.ShowDialog();
                }

            }
        }

        /// <summary>
        /// Opens the editor that matches the type of the report item. A textbox uses the tablix's
        /// data set name from item, and a rectangle uses DataSetName. For these two, the stream is
        /// marked changed only when the dialog returns OK. An image is edited through its matching
        /// child element, and other types do nothing.
        /// </summary>
        private void EditCellProperties(ReportItem ri)
        {
            Textbox tb = ri as Textbox;
            if (tb != null)
                if (new TextboxProperties(tb, ReportLayout, item.DataSetName, this).ShowDialog() == DialogResult.OK)
                    ReportLayout.SetStreamChanged();

            CyraVex.Document.Template.RDLReport.Rectangle r = ri as CyraVex.Document.Template.RDLReport.Rectangle;
            if (r != null)
                if (new RectangleProperties(r, ReportLayout, DataSetName, this).ShowDialog() == DialogResult.OK)
                    ReportLayout.SetStreamChanged();

            CyraVex.Document.Template.RDLReport.Image imgName = ri as CyraVex.Document.Template.RDLReport.Image;
            if (imgName != null)
            {
                // The image editor lives on the ImageElement, so the child whose Item is this
                // image is looked up; the search stops at the first match.
                foreach (BaseElement el in Childs)
                {
                    if (el.Item == imgName)
                    {
                        ImageElement iEl = el as ImageElement;
                        if (iEl != null)
                            iEl.EditProperties();
                        break;
                    }
                }
            }
        }

        private void mi_CellProperties(object sender, EventArgs e)
        {
            // Without a selected cell nothing happens; after editing, the property grid is
            // refreshed to show the new values.
            if (SelectedCell != null)
            {
                EditCellProperties(SelectedCell);
                UpdatePropertyGrid();
            }
        }

        private void mi_MatrixChildTextStylePaste(object sender, EventArgs e)
        {
            // The fill settings of the style chosen in the dialog are copied onto the style of
            // every selected item; Cancel changes nothing.
            StyleListEditor edt = new StyleListEditor(this.ReportLayout, null);
            if (edt.ShowDialog() == DialogResult.OK)
            {
                List<ReportItem> list = this.GetSelectedItems();
                foreach (ReportItem ri in list)
                {
                    StyleElement.CopyFillStyle(ri.Style, edt.SelectedStyle);
                }
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
            }
        }

        private void mi_MatrixChildBorderStylePaste(object sender, EventArgs e)
        {
            // Same as the fill paste, but only the border settings are copied.
            StyleListEditor edt = new StyleListEditor(this.ReportLayout, null);
            if (edt.ShowDialog() == DialogResult.OK)
            {
                List<ReportItem> list = this.GetSelectedItems();
                foreach (ReportItem ri in list)
                    StyleElement.CopyBorderStyle(ri.Style, edt.SelectedStyle);
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// This function returns the tablix row that contains the cells wanted to be merged
        /// </summary>
        /// <param name="selectedCells"></param>
        /// <returns></returns>
        private TablixRow GetMergeTablixRow(List<ReportItem> selectedCells)
        {
            // first marks the first matching cell, whose row becomes the candidate, and found
            // counts selected items met in body cells.
            TablixRow retValue = null;
            bool first = true;
            int found = 0;
            // we have 2 cells minimum and the body must not be null
            if (selectedCells != null && selectedCells.Count > 1 &&
                this.item.TablixBody != null &&
                this.item.TablixBody.TablixRows != null &&
                this.item.TablixBody.TablixRows.Count > 0)
            {
                foreach (TablixRow row in this.item.TablixBody.TablixRows)
                {
                    foreach (TablixCell cell in row.TablixCells)
                    {
                        if (cell != null && cell.CellContents != null &&
                            cell.CellContents.ReportItem != null &&
                            selectedCells.Contains(cell.CellContents.ReportItem))
                        {
                            if (first)
                            {
                                retValue = row;
                                first = false;
                            }
                            else
                            {
                                // A selected item in a second row makes the merge impossible, so
                                // null is returned at once.
                                if (retValue != row)
                                    return null;
                            }
                            found++;
                            if (found == selectedCells.Count)
                            {
                                break;
                            }
                        }
                    }
                    if (found == selectedCells.Count)
                    {
                        break;
                    }
                }
                // found falls short when some selected item is not in a body cell (for example, it
                // sits in a header), and then no row is returned.
                if (found == selectedCells.Count) // everything's okay
                {
                    return retValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds, for each leaf member (one whose TablixMembers is null), the sibling collection
        /// that holds it, in leaf order. Example: two groups with two leaves each give [A, A, B,
        /// B], where A and B are the two leaf collections, so the list can be indexed by body
        /// column.
        /// </summary>
        private void GetParentsForColumns(TablixMembers members, List<TablixMembers> parents)
        {
            if (members != null)
            {
                foreach (TablixMember member in members)
                {
                    if (member.TablixMembers != null)
                        this.GetParentsForColumns(member.TablixMembers, parents);
                    else
                        parents.Add(members);
                }
            }
        }

        private List<TablixMembers> GetParentsForColumns()
        {
            List<TablixMembers> parents = new List<TablixMembers>();
            if (this.item.TablixColumnHierarchy != null)
                this.GetParentsForColumns(this.item.TablixColumnHierarchy.TablixMembers, parents);
            return parents;
        }

        /// <summary>
        /// Checks that the selected items in row can be merged and returns the cell where the merge
        /// starts, with colSpan set to the total span of the selected cells. The cells must share
        /// the same parent collection from GetParentsForColumns. Otherwise null is returned and
        /// colSpan is 0.
        /// </summary>
        private TablixCell GetMergeTablixCell(List<ReportItem> selectedCells, TablixRow row, ref int colSpan)
        {
            TablixCell retValue = null;
            TablixMembers parent = null;
            bool first = true;
            int found = 0;
            colSpan = 0;
            if (selectedCells != null && selectedCells.Count >= 2 && row != null)
            {
                List<TablixMembers> parents = this.GetParentsForColumns(); // parent for each column ... each list item must be checked whether they're the same
                for (int i = 0; i < row.TablixCells.Count; )
                {
                    TablixCell cell = row.TablixCells[i];
                    // Cells past the end of the parent list have no parent and are treated like
                    // cells that are not selected.
                    TablixMembers st = i < parents.Count ? parents[i] : null;
                    if (st != null && cell.CellContents != null &&
                        cell.CellContents.ReportItem != null)
                    {
                        if (selectedCells.Contains(cell.CellContents.ReportItem))
                        {
                            if (first)
                            {
                                retValue = cell;
                                first = false;
                                // The first selected cell starts the span with its own width in
                                // columns, counting a span of zero or less as 1.
                                colSpan = cell.CellContents.ColSpan > 1 ?
                                    cell.CellContents.ColSpan : 1;
                                found = 1;
                                parent = st;
                            }
                            else
                            {
                                // Cells under different parent collections cannot be merged, so
                                // the search ends with null.
                                if (parent != st)
                                {
                                    colSpan = 0;
                                    return null;
                                }
                                // Example: three selected cells with span 1 under the same parent
                                // give colSpan 3, and the first of them is returned.
                                colSpan += cell.CellContents.ColSpan > 1 ?
                                    cell.CellContents.ColSpan : 1; ;
                                found++;
                                if (found == selectedCells.Count)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A cell that is empty or not selected sets the count and span back to
                            // zero.
                            colSpan = 0;
                            found = 0;
                        }
                    }
                    else
                    {
                        colSpan = 0;
                        found = 0;
                    }
                    // The index jumps over the columns a merged cell covers, so i stays a column
                    // index matching the parents list.
                    if (cell != null && cell.CellContents != null &&
                        cell.CellContents.ColSpan > 1)
                        i += cell.CellContents.ColSpan;
                    else
                        ++i;
                }
                if (found == selectedCells.Count) // everything's okay
                {
                    return retValue;
                }
            }
            return null;
        }

        private void mi_MergeCells(object sender, EventArgs e)
        {
            List<ReportItem> selectedCells = this.GetSelectedItems();
            TablixRow row = this.GetMergeTablixRow(selectedCells);
            if (row != null)
            {
                int idx = 0;
                // idx receives the total span of the selected cells and becomes the new ColSpan of
                // the leftmost cell.
                TablixCell leftCell = this.GetMergeTablixCell(selectedCells, row, ref idx);
                if (leftCell != null)
                {
                    for (int i = 0; i < row.TablixCells.Count; ++i)
                    {
                        TablixCell cell = row.TablixCells[i];
                        if (cell == leftCell)
                        {
                            // Example: a span of 3 starting at index 1 replaces the cells at 2 and
                            // 3 with empty cells that have no contents.
                            cell.CellContents.ColSpan = idx;
                            for (int j = i + 1; j < i + idx; ++j)
                                row.TablixCells[j] = new TablixCell();
                        }
                    }
                }
            }
            // The children are rebuilt and the stream marked changed even when no merge took
            // place.
            this.CreateChildrens();
            this.UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Builds a new textbox at position 0,0 with a width of 200 and a height of 40, allowed to
        /// grow, holding value and a copy of style.
        /// </summary>
        private Textbox CreateTextBox(string name, string value, Style style)
        {
            Textbox t = new Textbox(name);
            t.Left = new CyraVex.Designer.Controls.Unit.Unit(0.0f);
            t.Top = new CyraVex.Designer.Controls.Unit.Unit(0.0f);
            t.Width = new CyraVex.Designer.Controls.Unit.Unit(200.0f);
            t.CanGrow = true;
            t.Height = new CyraVex.Designer.Controls.Unit.Unit(40.0f);
            t.Value = value;
            StyleElement.CopyStyle(t.Style, style);
            return t;
        }

        /// <summary>
        /// Returns the body row whose cell holds selectedCell with a span greater than 1, or null.
        /// Splitting is therefore offered only for merged body cells.
        /// </summary>
        private TablixRow GetRowForMergedCell(ReportItem selectedCell)
        {
            if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
            {
                foreach (TablixRow row in this.item.TablixBody.TablixRows)
                {
                    if (row.TablixCells != null)
                    {
                        foreach (TablixCell cell in row.TablixCells)
                        {
                            if (cell != null && cell.CellContents != null &&
                                cell.CellContents.ReportItem == selectedCell &&
                                cell.CellContents.ColSpan > 1)
                            {
                                return row;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private void mi_SplitCells(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                TablixRow row = this.GetRowForMergedCell(SelectedCell);
                if (row != null)
                {
                    if (row.TablixCells != null)
                    {
                        for (int i = 0; i < row.TablixCells.Count; ++i)
                        {
                            TablixCell cell = row.TablixCells[i];
                            if (cell.CellContents != null && cell.CellContents.ReportItem == this.SelectedCell)
                            {
                                // j is read once from the merged span. Example: a span of 3 at
                                // index 0 fills the cells at 1 and 2 with new textboxes.
                                for (int j = cell.CellContents.ColSpan, k = i + 1; k < i + j; ++k)
                                {
                                    TablixCell nuCell = new TablixCell();
                                    nuCell.CellContents = new CellContents();
                                    nuCell.CellContents.ColSpan = 1;
                                    nuCell.CellContents.RowSpan = 1;
                                    // Each new cell gets an empty textbox with a unique name,
                                    // styled like the merged cell's item.
                                    nuCell.CellContents.ReportItem = CreateTextBox(
                                        ReportLayout.Document.CreateUniqueElementName(
                                            TextBoxElement.TypeName), "",
                                        cell.CellContents.ReportItem.Style);
                                    row.TablixCells[k] = nuCell;
                                }
                                // The merged cell goes back to one column after the covered cells
                                // are restored; the new cells hold new items, so they do not match
                                // the selection later in the loop.
                                cell.CellContents.ColSpan = 1;
                            }
                        }
                    }
                }
            }
            // As with merging, the children are rebuilt and the stream marked changed on every
            // call.
            this.CreateChildrens();
            this.UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Depth-first search in which a member's header is checked before its children; the first
        /// header holding item wins, and null means no match in this subtree.
        /// </summary>
        private CellContents GetCellContentsForReportItemInHierarchy(TablixMembers members, ReportItem item)
        {
            if (members != null)
            {
                foreach (TablixMember member in members)
                {
                    if (member != null)
                    {
                        if (member.TablixHeader != null && member.TablixHeader.CellContents != null)
                        {
                            if (member.TablixHeader.CellContents.ReportItem == item)
                                return member.TablixHeader.CellContents;
                        }
                        CellContents c = this.GetCellContentsForReportItemInHierarchy(member.TablixMembers, item);
                        if (c != null)
                            return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for the cell contents holding item in the corner, then the body, then the column
        /// hierarchy, then the row hierarchy, and returns the first match. It returns null if item
        /// is in none of them.
        /// </summary>
        private CellContents GetCellContentsForReportItem(ReportItem item)
        {
            if (this.item.TablixCorner != null && this.item.TablixCorner.TablixCornerRows != null)
            {
                foreach (TablixCornerRow row in this.item.TablixCorner.TablixCornerRows)
                {
                    if (row != null && row.TablixCornerCells != null)
                    {
                        foreach (TablixCornerCell cell in row.TablixCornerCells)
                        {
                            if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem == item)
                                return cell.CellContents;
                        }
                    }
                }
            }

            if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
            {
                foreach (TablixRow row in this.item.TablixBody.TablixRows)
                {
                    if (row != null && row.TablixCells != null)
                    {
                        foreach (TablixCell cell in row.TablixCells)
                        {
                            if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem == item)
                                return cell.CellContents;
                        }
                    }
                }
            }

            if (this.item.TablixColumnHierarchy != null)
            {
                CellContents c = this.GetCellContentsForReportItemInHierarchy(
                    this.item.TablixColumnHierarchy.TablixMembers, item);
                if (c != null)
                    return c;
            }

            if (this.item.TablixRowHierarchy != null)
            {
                CellContents c = this.GetCellContentsForReportItemInHierarchy(
                    this.item.TablixRowHierarchy.TablixMembers, item);
                return c;
            }
            return null;
        }
        #endregion
    }
}
