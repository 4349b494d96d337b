/*
 * Implements the tablix designer's row commands: inserting a row below inside a group, moving rows
 * up or down, deleting rows, and showing or hiding column-group headers. Each command edits two
 * linked structures together. One is the member tree of the row or column hierarchy. The other is
 * the flat list of body rows or corner rows that the tree lays out. Move and delete handlers first
 * call a Prepare helper that resets its ref outputs to -1, then act only when every output came
 * back valid. After a structural edit they call CreateChildrens, UpdatePropertyGrid and
 * ReportLayout.SetStreamChanged so the designer rebuilds and records the change.
 */
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.Wizard;
using CyraVex.Types.Attribute;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport.Element
{
    public partial class TablixElement : StyleElement
    {
        #region Event Functions
        /// <summary>
        /// Tries the row hierarchy first. When the selected cell has no row member, or the row
        /// hierarchy is missing, it falls back to the column hierarchy and adds a header band below
        /// the selected column header.
        /// </summary>
        private void mi_InsertRowInsideGroupBelow(object sender, EventArgs e)
        {
            if (SelectedCell != null)
            {
                TablixMember tablixMember = this.GetRowHierarchyMemberForReportItem(this.SelectedCell);
                if (tablixMember != null && this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null)
                {
                    int rowIndex = 0;
                    // rowIndex must be a valid index into TablixBody.TablixRows, because the
                    // template row is read at that position. A false result aborts before anything
                    // has been changed.
                    if (!this.GetRightMemberNumberForMember(this.item.TablixRowHierarchy.TablixMembers, tablixMember, ref rowIndex))
                    {
                        return;
                    }
                    if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
                    {
                        TablixRow tablixRow = new TablixRow();
                        tablixRow.TablixCells = new TablixCells();
                        // The row at rowIndex acts as a template and the new row goes directly
                        // after it. The new row gets the same number of cells and copies each
                        // cell's ColSpan and RowSpan, so the span layout lines up with the row
                        // above.
                        TablixRow row = this.item.TablixBody.TablixRows[rowIndex];
                        // The row height is the same InsertedRowHeight that is later added to the
                        // whole tablix height, so the two stay in step.
                        tablixRow.Height = this.InsertedRowHeight;
                        this.item.TablixBody.TablixRows.Insert(rowIndex + 1, tablixRow);
                        for (int i = 0; i < row.TablixCells.Count; i++)
                        {
                            TablixCell tablixCell = row.TablixCells[i];
                            TablixCell newCell = new TablixCell();
                            // A template cell without CellContents produces an equally empty new
                            // cell rather than a textbox.
                            if (tablixCell.CellContents != null)
                            {
                                newCell.CellContents = new CellContents();
                                newCell.CellContents.ColSpan = tablixCell.CellContents.ColSpan;
                                newCell.CellContents.RowSpan = tablixCell.CellContents.RowSpan;
                                // Each new textbox gets its own generated name from the document.
                                // Its text is empty and it reuses the Style of the report item in
                                // the cell above.
                                newCell.CellContents.ReportItem = CreateTextBox(base.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", tablixCell.CellContents.ReportItem.Style);
                            }
                            tablixRow.TablixCells.Add(newCell);
                        }
                    }
                    int memberIndex = -1;
                    // GetParentForMember returns the sibling collection holding the selected
                    // member and sets memberIndex. Inserting the copy at memberIndex + 1 places it
                    // right after the selected member, mirroring the body row inserted at rowIndex
                    // + 1.
                    TablixMembers tablixMembers = this.GetParentForMember(this.item.TablixRowHierarchy.TablixMembers, tablixMember, ref memberIndex);
                    TablixMember newMember = this.CopyMember(null, tablixMembers, memberIndex + 1, this.GetAdjacentGroupMember(tablixMembers, tablixMember));
                    // Finds the new member by reference in its collection and copies HideIfNoRows,
                    // KeepTogether, KeepWithGroup and RepeatOnNewPage from the sibling just before
                    // it. If the new member ends up first (i is 0), nothing is copied.
                    for (int i = 0; i < tablixMembers.Count; i++)
                    {
                        if (tablixMembers[i] == newMember && i - 1 >= 0)
                        {
                            newMember.HideIfNoRows = tablixMembers[i - 1].HideIfNoRows;
                            newMember.KeepTogether = tablixMembers[i - 1].KeepTogether;
                            newMember.KeepWithGroup = tablixMembers[i - 1].KeepWithGroup;
                            newMember.RepeatOnNewPage = tablixMembers[i - 1].RepeatOnNewPage;
                        }
                    }
                    // The tablix grows by exactly one inserted row height.
                    this.item.Height = this.item.Height + this.InsertedRowHeight;
                    CreateChildrens();
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
                else
                {
                    TablixMember columnHierarchyMemberForReportItem = this.GetColumnHierarchyMemberForReportItem(this.SelectedCell);
                    // This branch only proceeds when the selected column member already has a
                    // header, because that header's Size supplies the unit type and anchors the
                    // new band.
                    if (columnHierarchyMemberForReportItem != null && columnHierarchyMemberForReportItem.TablixHeader != null && this.item.TablixColumnHierarchy != null && this.item.TablixColumnHierarchy.TablixMembers != null)
                    {
                        List<TablixMember> ancestors = new List<TablixMember>();
                        if (this.GetParentsForMember(this.item.TablixColumnHierarchy.TablixMembers, columnHierarchyMemberForReportItem, ancestors))
                        {
                            // The offset is the summed header size of every ancestor, which gives
                            // the depth at which the selected header starts. It uses the selected
                            // header's unit type so all additions stay in one unit. For example,
                            // ancestors with headers of 0.25in and 0.5in give 0.75in.
                            Unit offset = new Unit(0f, columnHierarchyMemberForReportItem.TablixHeader.Size.Type);
                            foreach (TablixMember current in ancestors)
                            {
                                if (current.TablixHeader != null)
                                {
                                    offset += current.TablixHeader.Size;
                                }
                            }
                            // actualOffset is the running depth for the recursive walk and starts
                            // at the top of the hierarchy.
                            Unit actualOffset = new Unit(0f, columnHierarchyMemberForReportItem.TablixHeader.Size.Type);
                            this.InsertColumnHierarchyHeaderOnBelow(this.item.TablixColumnHierarchy, offset, actualOffset, columnHierarchyMemberForReportItem);
                            // A new column header band adds height to the tablix in the same way a
                            // body row does.
                            this.item.Height = this.item.Height + this.InsertedRowHeight;
                            if (this.item.TablixCorner != null && this.item.TablixCorner.TablixCornerRows != null)
                            {
                                // Every existing corner cell's RowSpan is raised by one, and a new
                                // corner row of empty cells is appended, so the corner's rows keep
                                // pace with the added header band.
                                int cornerCellCount = 0;
                                for (int j = 0; j < this.item.TablixCorner.TablixCornerRows.Count; j++)
                                {
                                    TablixCornerRow tablixCornerRow = this.item.TablixCorner.TablixCornerRows[j];
                                    if (tablixCornerRow != null && tablixCornerRow.TablixCornerCells != null)
                                    {
                                        // cornerCellCount is overwritten on every qualifying row.
                                        // The appended row therefore gets as many cells as the
                                        // last non-null corner row that has a cell collection.
                                        cornerCellCount = tablixCornerRow.TablixCornerCells.Count;
                                        for (int i = 0; i < tablixCornerRow.TablixCornerCells.Count; i++)
                                        {
                                            TablixCornerCell tablixCornerCell = tablixCornerRow.TablixCornerCells[i];
                                            if (tablixCornerCell != null && tablixCornerCell.CellContents != null)
                                            {
                                                CellContents cellContents = tablixCornerCell.CellContents;
                                                int rowSpan = cellContents.RowSpan;
                                                // For example, a corner cell with RowSpan 2 becomes
                                                // 3 and now also covers the new band.
                                                cellContents.RowSpan = rowSpan + 1;
                                            }
                                        }
                                    }
                                }
                                TablixCornerRow newCornerRow = new TablixCornerRow();
                                this.item.TablixCorner.TablixCornerRows.Add(newCornerRow);
                                for (int i = 0; i < cornerCellCount; i++)
                                {
                                    newCornerRow.TablixCornerCells.Add(new TablixCornerCell());
                                }
                            }
                            CreateChildrens();
                            UpdatePropertyGrid();
                            ReportLayout.SetStreamChanged();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets all four outputs to -1 so the caller can tell failure apart from a real result.
        /// It then reuses PrepareMoveCellLeft on the row hierarchy, which returns the sibling
        /// collection and fills in the body row ranges.
        /// </summary>
        private TablixMembers PrepareMoveRowUp(ReportItem SelectedCell, ref int moveRowFirstIndex, ref int moveRowCount, ref int insertRowFirstIndex, ref int rowHierarchyIndex)
        {
            moveRowFirstIndex = -1;
            moveRowCount = -1;
            insertRowFirstIndex = -1;
            rowHierarchyIndex = -1;
            if (this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null)
            {
                TablixMember tablixMember = this.GetRowHierarchyMemberForReportItem(SelectedCell);
                // The member found for the cell is replaced by what GetSingleItemUpperParent
                // returns, searching from the root with a null parent. A null result, or one that
                // is not a TablixMember, makes the method return null.
                tablixMember = this.GetSingleItemUpperParent(null, this.item.TablixRowHierarchy.TablixMembers, tablixMember) as TablixMember;
                if (tablixMember != null)
                {
                    int actIndex = 0;
                    return this.PrepareMoveCellLeft(this.item.TablixRowHierarchy.TablixMembers, tablixMember, ref moveRowFirstIndex, ref moveRowCount, ref insertRowFirstIndex, ref rowHierarchyIndex, ref actIndex);
                }
            }
            return null;
        }
        private void mi_MoveRowUp(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                int moveRowFirstIndex = -1;
                int moveRowCount = 0;
                int insertRowFirstIndex = -1;
                int rowHierarchyIndex = -1;
                TablixMembers tablixMembers = this.PrepareMoveRowUp(this.SelectedCell, ref moveRowFirstIndex, ref moveRowCount, ref insertRowFirstIndex, ref rowHierarchyIndex);
                // rowHierarchyIndex must be above zero because the first sibling has nothing
                // before it to swap with. The row range and insert position must also be set, and
                // the count must be positive.
                if (tablixMembers != null && moveRowFirstIndex != -1 && moveRowCount > 0 && insertRowFirstIndex != -1 && rowHierarchyIndex > 0)
                {
                    // Removing the member and reinserting it one slot earlier swaps it with its
                    // preceding sibling.
                    TablixMember value = tablixMembers[rowHierarchyIndex];
                    tablixMembers.Remove(value);
                    tablixMembers.Insert(rowHierarchyIndex - 1, value);
                    if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
                    {
                        // Traced example: with moveRowFirstIndex 3, count 2 and
                        // insertRowFirstIndex 1, step 0 moves row 3 to index 1, which leaves the
                        // old row 4 still at index 4. Step 1 then moves index 4 to index 2, so the
                        // moved block ends up at rows 1 and 2.
                        for (int i = 0; i < moveRowCount; i++)
                        {
                            int index = moveRowFirstIndex + i;
                            int insertIndex = insertRowFirstIndex + i;
                            TablixRow movedRow = this.item.TablixBody.TablixRows[index];
                            this.item.TablixBody.TablixRows.Remove(movedRow);
                            this.item.TablixBody.TablixRows.Insert(insertIndex, movedRow);
                        }
                    }
                    CreateChildrens();
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
            }
        }
        /// <summary>
        /// Mirrors PrepareMoveRowUp with the same -1 resets, but delegates to PrepareMoveCellRight
        /// to obtain the ranges for moving down.
        /// </summary>
        private TablixMembers PrepareMoveRowDown(ReportItem SelectedCell, ref int moveRowFirstIndex, ref int moveRowCount, ref int insertRowFirstIndex, ref int rowHierarchyIndex)
        {
            moveRowFirstIndex = -1;
            moveRowCount = -1;
            insertRowFirstIndex = -1;
            rowHierarchyIndex = -1;
            if (this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null)
            {
                TablixMember tablixMember = this.GetRowHierarchyMemberForReportItem(SelectedCell);
                tablixMember = this.GetSingleItemUpperParent(null, this.item.TablixRowHierarchy.TablixMembers, tablixMember) as TablixMember;
                if (tablixMember != null)
                {
                    int actIndex = 0;
                    return this.PrepareMoveCellRight(this.item.TablixRowHierarchy.TablixMembers, tablixMember, ref moveRowFirstIndex, ref moveRowCount, ref insertRowFirstIndex, ref rowHierarchyIndex, ref actIndex);
                }
            }
            return null;
        }
        private void mi_MoveRowDown(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                int moveRowFirstIndex = -1;
                int moveRowCount = 0;
                int insertRowFirstIndex = -1;
                int rowHierarchyIndex = -1;
                TablixMembers tablixMembers = this.PrepareMoveRowDown(this.SelectedCell, ref moveRowFirstIndex, ref moveRowCount, ref insertRowFirstIndex, ref rowHierarchyIndex);
                // Any set rowHierarchyIndex is accepted here, and the member is reinserted one
                // slot after its old position.
                if (tablixMembers != null && moveRowFirstIndex != -1 && moveRowCount > 0 && insertRowFirstIndex != -1 && rowHierarchyIndex != -1)
                {
                    TablixMember value = tablixMembers[rowHierarchyIndex];
                    tablixMembers.Remove(value);
                    tablixMembers.Insert(rowHierarchyIndex + 1, value);
                    if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
                    {
                        // Each pass takes the row now at moveRowFirstIndex and inserts it at
                        // insertRowFirstIndex - 1. Traced example: with rows X,A,B,C, first 1,
                        // count 2 and insert 4, pass 0 gives X,B,C,A and pass 1 gives X,C,A,B. The
                        // block A,B ends up after C in its original order.
                        for (int i = 0; i < moveRowCount; i++)
                        {
                            int index = moveRowFirstIndex;
                            int insertIndex = insertRowFirstIndex - 1;
                            TablixRow movedRow = this.item.TablixBody.TablixRows[index];
                            this.item.TablixBody.TablixRows.Remove(movedRow);
                            this.item.TablixBody.TablixRows.Insert(insertIndex, movedRow);
                        }
                    }
                    CreateChildrens();
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
            }
        }
        /// <summary>
        /// Uses the same root search and GetSingleItemUpperParent step as the move helpers, then
        /// lets PrepareDeleteCells fill in the sibling collection, the first body row and the
        /// number of rows to delete.
        /// </summary>
        private TablixMembers PrepareDeleteRow(ReportItem SelectedCell, ref int deleteRowFirstIndex, ref int deleteRowCount, ref int rowHierarchyIndex)
        {
            deleteRowFirstIndex = -1;
            deleteRowCount = -1;
            rowHierarchyIndex = -1;
            if (this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null)
            {
                TablixMember tablixMember = this.GetRowHierarchyMemberForReportItem(SelectedCell);
                tablixMember = this.GetSingleItemUpperParent(null, this.item.TablixRowHierarchy.TablixMembers, tablixMember) as TablixMember;
                if (tablixMember != null)
                {
                    int actIndex = 0;
                    TablixMembers result = this.PrepareDeleteCells(this.item.TablixRowHierarchy.TablixMembers, tablixMember, ref deleteRowFirstIndex, ref deleteRowCount, ref rowHierarchyIndex, ref actIndex);
                    // If the deletion would remove every body row, the count is set to 0. That
                    // makes mi_DeleteRow's count check fail and send it down the column header
                    // path, so this path never empties the body.
                    if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null && this.item.TablixBody.TablixRows.Count == deleteRowCount)
                    {
                        deleteRowCount = 0;
                    }
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Locates the column member whose header holds the selected cell. The offset is updated by
        /// the lookup, while actOffset keeps the starting value. When the member has a header,
        /// found is set and height becomes that header's size.
        /// </summary>
        private void PrepareDeleteRowFromColumnHierarchy(ReportItem selectedCell, ref Unit offset, ref Unit height, ref bool found)
        {
            found = false;
            if (this.item.TablixColumnHierarchy != null)
            {
                Unit actOffset = offset;
                TablixMember hierarchyMemberWithOffsetForReportItem = this.GetHierarchyMemberWithOffsetForReportItem(this.item.TablixColumnHierarchy.TablixMembers, selectedCell, ref offset, actOffset);
                if (hierarchyMemberWithOffsetForReportItem != null && hierarchyMemberWithOffsetForReportItem.TablixHeader != null)
                {
                    found = true;
                    height = hierarchyMemberWithOffsetForReportItem.TablixHeader.Size;
                }
            }
        }
        private void mi_DeleteRow(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                int deleteRowFirstIndex = -1;
                int deleteRowCount = 0;
                int rowHierarchyIndex = -1;
                TablixMembers tablixMembers = this.PrepareDeleteRow(this.SelectedCell, ref deleteRowFirstIndex, ref deleteRowCount, ref rowHierarchyIndex);
                if (tablixMembers != null && deleteRowFirstIndex != -1 && deleteRowCount > 0 && rowHierarchyIndex != -1)
                {
                    // The member leaves the hierarchy and the corner is updated before the body
                    // rows are removed.
                    TablixMember value = tablixMembers[rowHierarchyIndex];
                    tablixMembers.Remove(value);
                    this.UpdateCornerForHierarchy();
                    if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
                    {
                        for (int i = 0; i < deleteRowCount; i++)
                        {
                            // Deletion always happens at deleteRowFirstIndex because each removal
                            // shifts the next row into that slot. For example, first 2 and count 3
                            // removes the original rows 2, 3 and 4.
                            TablixRow deletedRow = this.item.TablixBody.TablixRows[deleteRowFirstIndex];
                            this.item.TablixBody.TablixRows.Remove(deletedRow);
                        }
                    }
                    CreateChildrens();
                    // The row path calls UpdateParentSize(false, true), while the header path
                    // below calls it with (true, false).
                    UpdateParentSize(false, true);
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
                else
                {
                    // Reached when the row hierarchy gives no deletable range. The selected cell
                    // is then treated as a column header, and a band of its header height is
                    // removed at its depth offset.
                    Unit offset = new Unit(0f);
                    Unit height = new Unit(0f);
                    bool found = false;
                    this.PrepareDeleteRowFromColumnHierarchy(this.SelectedCell, ref offset, ref height, ref found);
                    if (found)
                    {
                        Unit actOffset = new Unit(0f);
                        // Removes the header band of the given height at the offset across the
                        // column hierarchy, then refreshes the corner to match.
                        this.DeleteHeadersFromHierarchy(this.item.TablixColumnHierarchy.TablixMembers, offset, height, actOffset);
                        this.UpdateCornerForHierarchy();
                        CreateChildrens();
                        UpdateParentSize(true, false);
                        UpdatePropertyGrid();
                        ReportLayout.SetStreamChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the column member for the cell if it has a Group. Otherwise it scans the
        /// ancestor list from its end toward its start and returns the first entry that carries a
        /// Group. The result is null when nothing qualifies, including when no ancestors were
        /// found.
        /// </summary>
        private TablixMember GetColumnGroupMember(ReportItem selectedCell)
        {
            TablixMember columnHierarchyMemberForReportItem = this.GetColumnHierarchyMemberForReportItem(selectedCell);
            if (columnHierarchyMemberForReportItem != null)
            {
                if (columnHierarchyMemberForReportItem.Group != null)
                {
                    return columnHierarchyMemberForReportItem;
                }
                List<TablixMember> ancestors = new List<TablixMember>();
                this.GetParentsForMember(this.item.TablixColumnHierarchy.TablixMembers, columnHierarchyMemberForReportItem, ancestors);
                for (int i = ancestors.Count - 1; i > -1; i--)
                {
                    TablixMember tablixMember = ancestors[i];
                    if (tablixMember != null && tablixMember.Group != null)
                    {
                        return tablixMember;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Recursively visits every member at any depth and clears each Visibility.ToggleItem that
        /// equals name, setting it to an empty string rather than null.
        /// </summary>
        private void RemoveVisibilityReference(TablixMembers members, string name)
        {
            if (members != null)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember tablixMember = members[i];
                    if (tablixMember != null)
                    {
                        if (tablixMember.Visibility != null && tablixMember.Visibility.ToggleItem == name)
                        {
                            tablixMember.Visibility.ToggleItem = "";
                        }
                        this.RemoveVisibilityReference(tablixMember.TablixMembers, name);
                    }
                }
            }
        }
        /// <summary>
        /// Runs the clearing over both the column hierarchy and the row hierarchy, because either
        /// may hold members that toggle on the named item.
        /// </summary>
        private void RemoveVisibilityReference(string name)
        {
            if (this.item.TablixColumnHierarchy != null)
            {
                this.RemoveVisibilityReference(this.item.TablixColumnHierarchy.TablixMembers, name);
            }
            if (this.item.TablixRowHierarchy != null)
            {
                this.RemoveVisibilityReference(this.item.TablixRowHierarchy.TablixMembers, name);
            }
        }
        /// <summary>
        /// Removes a band of height size that starts at depth offset. actOffset is the depth where
        /// the current level begins. Straddling headers shrink, headers the band fully covers are
        /// dropped, and header-less members pass the walk through unchanged. Example: a 0.5 level-1
        /// header over a 0.25 level-2 header, with offset 0.5 and size 0.25, recurses past level 1
        /// and drops the level-2 header.
        /// </summary>
        private void HideHeadersFromHierarchy(TablixMembers members, Unit offset, Unit size, Unit actOffset)
        {
            if (members != null)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember tablixMember = members[i];
                    if (tablixMember != null)
                    {
                        if (tablixMember.TablixHeader != null)
                        {
                            // True when this header begins above the band's start.
                            if (actOffset < offset)
                            {
                                // The header reaches past the band's start, so it absorbs the
                                // removal by shrinking instead of being dropped.
                                if (actOffset + tablixMember.TablixHeader.Size > offset)
                                {
                                    // A header that ends exactly at offset is not shrunk. The walk
                                    // moves into its children one level deeper instead.
                                    tablixMember.TablixHeader.Size -= size;
                                }
                                else
                                {
                                    this.HideHeadersFromHierarchy(tablixMember.TablixMembers, offset, size, actOffset + tablixMember.TablixHeader.Size);
                                }
                            }
                            else
                            {
                                // Here the header starts at or below offset. A header taller than
                                // the band only shrinks.
                                if (size < tablixMember.TablixHeader.Size)
                                {
                                    tablixMember.TablixHeader.Size -= size;
                                }
                                else
                                {
                                    TablixMembers tablixMembers = tablixMember.TablixMembers;
                                    // When the band is taller than this header, the leftover
                                    // height is carried into the children at the next depth. A
                                    // band of equal height stops at this level.
                                    if (tablixMembers != null && size > tablixMember.TablixHeader.Size)
                                    {
                                        this.HideHeadersFromHierarchy(tablixMembers, offset, size - tablixMember.TablixHeader.Size, actOffset + tablixMember.TablixHeader.Size);
                                    }
                                    if (tablixMember.TablixHeader.CellContents != null && tablixMember.TablixHeader.CellContents.ReportItem != null)
                                    {
                                        // Toggle references to the header's textbox are cleared
                                        // before the header is dropped, so no member is left
                                        // toggling on an item that no longer exists.
                                        this.RemoveVisibilityReference(tablixMember.TablixHeader.CellContents.ReportItem.Name);
                                    }
                                    tablixMember.TablixHeader = null;
                                }
                            }
                        }
                        else
                        {
                            // A member without a header takes up no depth, so its children are
                            // searched at the same actOffset.
                            if (tablixMember.TablixMembers != null)
                            {
                                this.HideHeadersFromHierarchy(tablixMember.TablixMembers, offset, size, actOffset);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first search that returns the leaf-level column index where member starts, or -1
        /// if absent. Each member spans GetSpanCount of its children. Children are searched from
        /// the parent's own actIndex, and a missed member advances actIndex by its span. Example:
        /// siblings spanning 2 and 3 put the second one at index 2.
        /// </summary>
        private int GetColumnIndexForMember(TablixMembers members, TablixMember member, int actIndex, ref int spanCount)
        {
            int result;
            if (members == null)
            {
                result = -1;
            }
            else
            {
                using (List<TablixMember>.Enumerator enumerator = members.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        TablixMember tablixMember = enumerator.Current;
                        int memberSpanCount = GetSpanCount(tablixMember.TablixMembers);
                        if (tablixMember == member)
                        {
                            spanCount = memberSpanCount;
                            // On a match, spanCount also reports how many columns the member
                            // covers.
                            return actIndex;
                        }
                        int columnIndexForMember = this.GetColumnIndexForMember(tablixMember.TablixMembers, member, actIndex, ref spanCount);
                        if (columnIndexForMember != -1)
                        {
                            return columnIndexForMember;
                        }
                        actIndex += memberSpanCount;
                    }
                }
                result = -1;
            }
            return result;
        }
        /// <summary>
        /// Starts from the "Default" style code. Only Table and Matrix wizards replace it with the
        /// Style stored for this element's name. The result is built with ReportWizard.CreateStyle
        /// for a group at the given hierarchy depth.
        /// </summary>
        private Style CreateWizardStyle(int actHierarchyIndex)
        {
            string codeName = "Default";
            ReportTemplateElementContext reportTemplateElementContext = base.Context as ReportTemplateElementContext;
            if (reportTemplateElementContext != null)
            {
                if (this.wizard == TablixWizardType.TableWizard)
                {
                    if (reportTemplateElementContext.Layout.Document.TableWizardDataExists(base.Name))
                    {
                        codeName = reportTemplateElementContext.Layout.Document.GetTableWizardData(base.Name).Style;
                    }
                }
                else
                {
                    if (this.wizard == TablixWizardType.MatrixWizard)
                    {
                        if (reportTemplateElementContext.Layout.Document.MatrixWizardDataExists(base.Name))
                        {
                            codeName = reportTemplateElementContext.Layout.Document.GetMatrixWizardData(base.Name).Style;
                        }
                    }
                }
            }
            return ReportWizard.CreateStyle(codeName, ReportElementType.Group, actHierarchyIndex);
        }
        /// <summary>
        /// Returns the stored List, Table or Matrix wizard data for this element's name, matching
        /// the wizard type. It returns null when there is no template context, no stored data, or
        /// another wizard type.
        /// </summary>
        private object GetWizardData()
        {
            ReportTemplateElementContext reportTemplateElementContext = base.Context as ReportTemplateElementContext;
            if (reportTemplateElementContext != null)
            {
                if (this.wizard == TablixWizardType.ListWizard)
                {
                    if (reportTemplateElementContext.Layout.Document.ListWizardDataExists(base.Name))
                    {
                        return reportTemplateElementContext.Layout.Document.GetListWizardData(base.Name);
                    }
                }
                else
                {
                    if (this.wizard == TablixWizardType.TableWizard)
                    {
                        if (reportTemplateElementContext.Layout.Document.TableWizardDataExists(base.Name))
                        {
                            return reportTemplateElementContext.Layout.Document.GetTableWizardData(base.Name);
                        }
                    }
                    else
                    {
                        if (this.wizard == TablixWizardType.MatrixWizard)
                        {
                            if (reportTemplateElementContext.Layout.Document.MatrixWizardDataExists(base.Name))
                            {
                                return reportTemplateElementContext.Layout.Document.GetMatrixWizardData(base.Name);
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Inserts a header band of height size at depth offset. Headers that span the insertion
        /// point grow, and header-less members at that depth get a new header. hierarchyIndex is
        /// the depth at which a member with children may receive the header. actOffset and
        /// actHierarchyIndex track the walk's current depth and level.
        /// </summary>
        private void ShowHeadersForHierarchy(TablixMembers members, Unit offset, int hierarchyIndex, Unit actOffset, int actHierarchyIndex, Unit size, bool tableRowHeaders)
        {
            if (members != null)
            {
                foreach (TablixMember current in members)
                {
                    if (current.TablixHeader != null)
                    {
                        // The header extends strictly past offset, so the new band falls inside it
                        // and it simply grows.
                        if (actOffset + current.TablixHeader.Size > offset)
                        {
                            current.TablixHeader.Size += size;
                        }
                        else
                        {
                            bool growHeader;
                            // A header that ends exactly at offset grows only when it is a leaf or
                            // has no Group. A grouped member with children instead passes the band
                            // down to them.
                            if (actOffset + current.TablixHeader.Size == offset)
                            {
                                growHeader = current.TablixMembers == null || current.Group == null;
                            }
                            else
                            {
                                // The header ends before offset, so it grows only if the walk is
                                // already at offset and at or past the target depth, or at a leaf.
                                growHeader = actOffset == offset && (actHierarchyIndex >= hierarchyIndex || current.TablixMembers == null);
                            }
                            if (growHeader)
                            {
                                current.TablixHeader.Size += size;
                            }
                            else
                            {
                                // Descends one level and advances the depth by this header's size.
                                this.ShowHeadersForHierarchy(current.TablixMembers, offset, hierarchyIndex, actOffset + current.TablixHeader.Size, actHierarchyIndex + 1, size, tableRowHeaders);
                            }
                        }
                    }
                    else
                    {
                        // A header-less member gets a new header when the walk sits at offset and
                        // the member is deep enough, a leaf, or ungrouped. Otherwise the search
                        // continues one level deeper at the same depth.
                        if (actOffset == offset && (actHierarchyIndex >= hierarchyIndex || current.TablixMembers == null || current.Group == null))
                        {
                            string text = "";
                            if (current.Group != null && current.Group.GroupExpressions != null && current.Group.GroupExpressions.Count > 0)
                            {
                                // The new header shows the first group expression, or an empty
                                // string when the member has no group or no expressions.
                                text = current.Group.GroupExpressions[0];
                            }
                            Style style = this.CreateWizardStyle(actHierarchyIndex);
                            // When table row headers are requested, an ungrouped member takes its
                            // wizard style from one level up.
                            if (current.Group == null & tableRowHeaders)
                            {
                                style = this.CreateWizardStyle(actHierarchyIndex - 1);
                            }
                            current.TablixHeader = new TablixHeader();
                            current.TablixHeader.CellContents = new CellContents();
                            current.TablixHeader.CellContents.ColSpan = 1;
                            current.TablixHeader.CellContents.RowSpan = 1;
                            current.TablixHeader.CellContents.ReportItem = this.CreateTextBox(base.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), text, style);
                            // The new header's size equals the inserted band, matching the amount
                            // that spanning headers grew by.
                            current.TablixHeader.Size = size;
                        }
                        else
                        {
                            this.ShowHeadersForHierarchy(current.TablixMembers, offset, hierarchyIndex, actOffset, actHierarchyIndex + 1, size, tableRowHeaders);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens the grouping and sorting dialog for member, which is disposed when done. On OK,
        /// the member's header presence is compared with the dialog's HeaderVisible setting. A
        /// header hidden in the dialog removes its whole band from the column hierarchy, and a
        /// header made visible inserts an InsertedRowHeight band. A null member does nothing.
        /// </summary>
        private void ColumnGroupProperties(TablixMember member)
        {
            if (member != null)
            {
                using (TablixGroupingSortingProperties tablixGroupingSortingProperties = new TablixGroupingSortingProperties(this.ReportLayout, this.DataSetName, member, false, false, base.Context as ReportTemplateElementContext, null))
                {
                    if (tablixGroupingSortingProperties.ShowDialog() == DialogResult.OK)
                    {
                        if (member.TablixHeader != null && !tablixGroupingSortingProperties.HeaderVisible)
                        {
                            List<TablixMember> ancestors = new List<TablixMember>();
                            if (this.GetParentsForMember(this.item.TablixColumnHierarchy.TablixMembers, member, ancestors))
                            {
                                // The band to remove has the member's header height and starts at
                                // its depth. For example, ancestor headers of 0.25 and 0.25 put a
                                // 0.5 header's band at offset 0.5.
                                Unit headerSize = member.TablixHeader.Size;
                                Unit actOffset = new Unit(0f);
                                Unit offset = new Unit(0f);
                                foreach (TablixMember current in ancestors)
                                {
                                    if (current.TablixHeader != null)
                                    {
                                        offset += current.TablixHeader.Size;
                                    }
                                }
                                // The band is removed from the whole column hierarchy, not just
                                // from this member, so headers in other branches shrink or drop at
                                // the same depth.
                                this.HideHeadersFromHierarchy(this.item.TablixColumnHierarchy.TablixMembers, offset, headerSize, actOffset);
                                this.UpdateCornerForHierarchy();
                                CreateChildrens();
                                UpdateParentSize(true, false);
                            }
                        }
                        else
                        {
                            if (member.TablixHeader == null && tablixGroupingSortingProperties.HeaderVisible)
                            {
                                List<TablixMember> ancestors = new List<TablixMember>();
                                if (this.GetParentsForMember(this.item.TablixColumnHierarchy.TablixMembers, member, ancestors))
                                {
                                    Unit actOffset = new Unit(0f);
                                    Unit offset = new Unit(0f);
                                    int spanCount = 0;
                                    int columnIndex = 0;
                                    this.GetColumnIndexForMember(this.item.TablixColumnHierarchy.TablixMembers, member, columnIndex, ref spanCount);
                                    int hierarchyIndex = 0;
                                    foreach (TablixMember current in ancestors)
                                    {
                                        if (current.TablixHeader != null)
                                        {
                                            offset += current.TablixHeader.Size;
                                        }
                                        // Depth counts every ancestor, including ones with no
                                        // header, while offset sums only the actual header heights.
                                        hierarchyIndex++;
                                    }
                                    int actHierarchyIndex = 0;
                                    // Inserts a new band of InsertedRowHeight at the member's
                                    // depth, with tableRowHeaders false, so the wizard style
                                    // follows the actual level.
                                    this.ShowHeadersForHierarchy(this.item.TablixColumnHierarchy.TablixMembers, offset, hierarchyIndex, actOffset, actHierarchyIndex, this.InsertedRowHeight, false);
                                    this.UpdateCornerForHierarchy();
                                    CreateChildrens();
                                    UpdateParentSize(true, false);
                                }
                            }
                        }
                        // These run after any OK, so the grid refresh, the repaint and the change
                        // flag also happen when only grouping or sorting changed.
                        UpdatePropertyGrid();
                        ReportLayout.Invalidate();
                        ReportLayout.SetStreamChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the nearest grouped column member for the selected cell. If none exists, the
        /// null passed on makes the properties dialog do nothing.
        /// </summary>
        private void mi_ColumnGroupProperties(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                TablixMember columnGroupMember = this.GetColumnGroupMember(this.SelectedCell);
                this.ColumnGroupProperties(columnGroupMember);
            }
        }
        /// <summary>
        /// Depth-first search by reference through members and all their descendants. It returns
        /// true at the first match, and false for a null collection or when nothing matches.
        /// </summary>
        private bool hierarchyContainsMember(TablixMembers members, TablixMember member)
        {
            bool result;
            if (members == null)
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember tablixMember = members[i];
                    if (tablixMember == member)
                    {
                        return true;
                    }
                    if (this.hierarchyContainsMember(tablixMember.TablixMembers, member))
                    {
                        return true;
                    }
                }
                result = false;
            }
            return result;
        }
        #endregion Event Functions
    }
}
