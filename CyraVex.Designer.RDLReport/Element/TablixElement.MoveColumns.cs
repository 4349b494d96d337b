/*
 * Edits the tablix model behind the designer when the context menu inserts a column inside a group
 * or moves a column group left or right, and it computes the column range for deleting one. Each
 * edit keeps three linked structures in step: the TablixMember trees of the column or row
 * hierarchy, the TablixBody column list, and each body row's cell list. Leaf members, counted
 * depth-first, give the body column indexes. Recursive Prepare helpers walk the hierarchy with a
 * shared ref column counter and report the selected member's first column, its column count, the
 * target position and its index among its siblings, and the move handlers check these values
 * before changing anything. After a successful edit, a handler rebuilds the child elements,
 * refreshes the property grid and marks the report stream changed, in that order.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections.Generic;
using CyraVex.Forms;
using CyraVex.Resources;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport.Element
{
    /// <summary>
    /// Class for a TablixElement item on the report designer.
    /// </summary>
    public partial class TablixElement : StyleElement
    {
        /// <summary>
        /// Context menu: Called on InsertColumnInsideGroupRight
        /// </summary>
        void mi_InsertColumnInsideGroupRight(object sender, EventArgs e)
        {
            // Nothing happens without a selected cell. A cell that maps to a column member gets a
            // new body column; otherwise a row header cell gets a new row header level to its
            // right.
            if (SelectedCell != null)
            {
                TablixMember selectedMember = GetColumnHierarchyMemberForReportItem(SelectedCell);
                // The column path runs only when the selected cell maps to a column member and the
                // tablix has column members. Anything else, including a cell with no column
                // member, falls through to the row-header branch below.
                if ((selectedMember != null) && (item.TablixColumnHierarchy != null) && (item.TablixColumnHierarchy.TablixMembers != null))
                {
                    int columnIndex = 0;
                    // columnIndex receives the body column index that
                    // GetRightMemberNumberForMember reports for the selected member, and the new
                    // column goes right after it. If that lookup fails, the handler returns before
                    // anything in the model is changed.
                    if (!GetRightMemberNumberForMember(item.TablixColumnHierarchy.TablixMembers, selectedMember, ref columnIndex))
                    {
                        return;
                    }

                    if ((item.TablixBody != null) && (item.TablixBody.TablixColumns != null))
                    {
                        TablixColumn newCol = new TablixColumn();
                        newCol.Width = InsertedColWidth;
                        // For example, columnIndex 2 puts the new column at list position 3, and
                        // the later columns shift right by one.
                        item.TablixBody.TablixColumns.Insert(columnIndex + 1, newCol);
                    }

                    if ((item.TablixBody != null) && (item.TablixBody.TablixRows != null))
                    {
                        // Each row gains at most one entry at the new column, either a real cell
                        // or a placeholder under a widened span. This keeps the cell list at one
                        // entry per body column, which is the layout the move handlers below index
                        // directly.
                        for (int i = 0; i < item.TablixBody.TablixRows.Count; i++)
                        {
                            TablixRow row = item.TablixBody.TablixRows[i];
                            if (row.TablixCells != null)
                            {
                                // colIdx is the body column where the current cell starts,
                                // advanced by each cell's span; cellindex is the cell's position
                                // in the list. Cells without CellContents are placeholders under a
                                // span, so they advance cellindex but not colIdx.
                                int colIdx = 0;
                                int cellindex = 0;
                                foreach (TablixCell cell in row.TablixCells)
                                {
                                    if (cell.CellContents != null)
                                    {
                                        // The cell starts exactly at columnIndex, so a new
                                        // one-by-one cell goes right after it in the list. Its
                                        // new, uniquely named textbox copies this cell's style.
                                        if (colIdx == columnIndex)
                                        {
                                            TablixCell newCell = new TablixCell();
                                            newCell.CellContents = new CellContents();
                                            newCell.CellContents.ColSpan = 1;
                                            newCell.CellContents.RowSpan = 1;
                                            newCell.CellContents.ReportItem = CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.CellContents.ReportItem.Style);
                                            row.TablixCells.Insert(cellindex + 1, newCell);
                                            break;
                                        }
                                        else
                                        {
                                            // A ColSpan of 0 or 1 counts as one column.
                                            colIdx += ((cell.CellContents.ColSpan > 1) ? cell.CellContents.ColSpan : 1);
                                            // The cell starts further left but covers columnIndex,
                                            // so the new column falls inside its span: the span
                                            // grows by one and an empty placeholder cell follows
                                            // it. Example: a cell at column 1 with ColSpan 2 and
                                            // columnIndex 2 gives colIdx 3 > 2, so its ColSpan
                                            // becomes 3.
                                            if (colIdx > columnIndex)
                                            {
                                                cell.CellContents.ColSpan = cell.CellContents.ColSpan + 1;
                                                row.TablixCells.Insert(cellindex + 1, new TablixCell());
                                                break;
                                            }
                                        }
                                    }
                                    cellindex++;
                                }
                            }

                        }
                    }

                    // GetParentForMember returns the sibling collection that holds the selected
                    // member and sets memberIndex to its place there. CopyMember then receives
                    // whatever GetAdjacentGroupMember returns, to be placed at memberIndex + 1,
                    // right after the selected member.
                    int memberIndex = -1;
                    TablixMembers pMembers = GetParentForMember(item.TablixColumnHierarchy.TablixMembers, selectedMember, ref memberIndex);
                    selectedMember = GetAdjacentGroupMember(pMembers, selectedMember);
                    CopyMember(null, pMembers, memberIndex + 1, selectedMember);

                    // The tablix width grows by the same InsertedColWidth that the new body column
                    // was given.
                    item.Width = item.Width + InsertedColWidth;

                    // The designer elements are rebuilt from the changed model before the property
                    // grid is refreshed and the report is flagged as changed.
                    CreateChildrens();
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
                else
                {
                    // Row path: the selected cell is a row header. Only a member with its own
                    // TablixHeader has a measurable width, so any other member is ignored.
                    selectedMember = GetRowHierarchyMemberForReportItem(SelectedCell);
                    if (selectedMember != null)
                    {
                        if ((selectedMember.TablixHeader != null) && (item.TablixRowHierarchy != null) && (item.TablixRowHierarchy.TablixMembers != null))
                        {
                            List<TablixMember> memberList = new List<TablixMember>();
                            // The header offset is computed only when GetParentsForMember fills
                            // memberList and reports success.
                            if (GetParentsForMember(item.TablixRowHierarchy.TablixMembers, selectedMember, memberList))
                            {
                                // desiredOffset is the sum of the header sizes of the listed
                                // members that have headers, and the right-edge match below starts
                                // from it. Both offsets start at zero in the selected header's
                                // unit type, so Unit sums and comparisons stay in one unit.
                                Unit desiredOffset = new Unit(0, selectedMember.TablixHeader.Size.Type);
                                foreach (TablixMember m in memberList)
                                {
                                    if (m.TablixHeader != null)
                                    {
                                        desiredOffset += m.TablixHeader.Size;
                                    }
                                }
                                Unit actualOffset = new Unit(0, selectedMember.TablixHeader.Size.Type);

                                // The walk starts at the hierarchy root with actualOffset at zero
                                // and descends one header level at a time.
                                InsertRowHierarchyHeaderOnRight(item.TablixRowHierarchy, desiredOffset, actualOffset, selectedMember);

                                // The tablix width grows by the width given to the new header
                                // level.
                                item.Width = item.Width + InsertedColWidth;

                                // Each corner row widens its last corner cell by one column
                                // and appends a placeholder cell. This keeps the corner as wide as
                                // the row-header area, which just gained a column.
                                if ((item.TablixCorner != null) && (item.TablixCorner.TablixCornerRows != null))
                                {
                                    for (int i = 0; i < item.TablixCorner.TablixCornerRows.Count; i++)
                                    {
                                        TablixCornerRow row = item.TablixCorner.TablixCornerRows[i];
                                        if ((row != null) && (row.TablixCornerCells != null))
                                        {
                                            // Scanning from the end skips trailing placeholder
                                            // cells without CellContents, so the span increase
                                            // lands on the last cell that owns content.
                                            for (int j = row.TablixCornerCells.Count - 1; j >= 0; j--)
                                            {
                                                TablixCornerCell cell = row.TablixCornerCells[j];
                                                if ((cell != null) && (cell.CellContents != null))
                                                {
                                                    cell.CellContents.ColSpan = cell.CellContents.ColSpan + 1;
                                                    break;
                                                }
                                            }
                                            // The placeholder is appended even when no cell with
                                            // contents was found, so every non-null corner row
                                            // gains one entry.
                                            TablixCornerCell newCell = new TablixCornerCell();
                                            row.TablixCornerCells.Add(newCell);
                                        }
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
        }

        /// <summary>
        /// Adds a header level whose right edge matches the selected header's right edge, which is
        /// desiredOffset plus its width. At each level, a member's right edge is actualOffset plus
        /// its header size. If the edges are equal, the new level goes under that member. If the
        /// member's edge is smaller, the match lies deeper, so the method recurses into it with the
        /// advanced offset. If it is larger, the member's header spans across the insertion point
        /// and is widened by InsertedColWidth. parent is either the hierarchy root or a member; any
        /// other object leaves members null, and then nothing happens.
        /// </summary>
        void InsertRowHierarchyHeaderOnRight(object parent, Unit desiredOffset, Unit actualOffset, TablixMember selectedMember)
        {
            TablixMembers members = null;
            // A member without a TablixHeader is measured as a default-constructed Unit, here and
            // for each sibling below.
            Unit selectedWidth = (selectedMember.TablixHeader == null) ? new Unit() : selectedMember.TablixHeader.Size;
            if (parent is TablixRowHierarchy)
            {
                members = (parent as TablixRowHierarchy).TablixMembers;
            }
            else if (parent is TablixMember)
            {
                members = (parent as TablixMember).TablixMembers;
            }
            if (members != null)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember m = members[i];
                    Unit mWidth = (m.TablixHeader == null) ? new Unit() : m.TablixHeader.Size;
                    // Example: with desiredOffset 1in and a selected width of 1in, the target edge
                    // is 2in. A top member 1in wide (edge 1in) is descended into with actualOffset
                    // 1in, and a child there that is 1in wide reaches 2in and gets the new level.
                    // A top sibling 3in wide is widened to 3in plus InsertedColWidth.
                    if (actualOffset + mWidth == (desiredOffset + selectedWidth))
                    {
                        // The new header textbox borrows the matched member's header style, or a
                        // new Style when that header has no report item or its style is null.
                        Style style = null;
                        if (m.TablixHeader != null && m.TablixHeader.CellContents != null && m.TablixHeader.CellContents.ReportItem != null)
                        {
                            style = m.TablixHeader.CellContents.ReportItem.Style;
                        }
                        if (style == null)
                        {
                            style = new Style();
                        }
                        // A member with no child collection gets one new child carrying the new
                        // header, so the added level becomes its only leaf.
                        if (m.TablixMembers == null)
                        {
                            m.TablixMembers = new TablixMembers();
                            TablixMember newMember = new TablixMember();
                            m.TablixMembers.Add(newMember);
                            // The new member copies the matched member's FixedData, HideIfNoRows,
                            // KeepTogether, KeepWithGroup and RepeatOnNewPage settings.
                            newMember.FixedData = m.FixedData;
                            newMember.HideIfNoRows = m.HideIfNoRows;
                            newMember.KeepTogether = m.KeepTogether;
                            newMember.KeepWithGroup = m.KeepWithGroup;
                            newMember.RepeatOnNewPage = m.RepeatOnNewPage;
                            newMember.TablixHeader = new TablixHeader();
                            newMember.TablixHeader.Size = InsertedColWidth;
                            newMember.TablixHeader.CellContents = new CellContents();
                            newMember.TablixHeader.CellContents.ColSpan = 1;
                            newMember.TablixHeader.CellContents.RowSpan = 1;
                            newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", style);
                        }
                        else
                        {
                            // With children, each child is wrapped: a new member takes the child's
                            // slot and holds the old child as its only member. This puts the new
                            // header level between the matched member and every existing child;
                            // for example, [X, Y] becomes [N1(X), N2(Y)].
                            for (int j = 0; j < m.TablixMembers.Count; j++)
                            {
                                TablixMember newMember = new TablixMember();
                                TablixMember tmpMember = m.TablixMembers[j];

                                m.TablixMembers[j] = newMember;
                                newMember.TablixMembers = new TablixMembers();
                                newMember.TablixMembers.Add(tmpMember);

                                newMember.FixedData = m.FixedData;
                                newMember.HideIfNoRows = m.HideIfNoRows;
                                newMember.KeepTogether = m.KeepTogether;
                                newMember.KeepWithGroup = m.KeepWithGroup;
                                newMember.RepeatOnNewPage = m.RepeatOnNewPage;
                                newMember.TablixHeader = new TablixHeader();
                                newMember.TablixHeader.Size = InsertedColWidth;
                                newMember.TablixHeader.CellContents = new CellContents();
                                newMember.TablixHeader.CellContents.ColSpan = 1;
                                newMember.TablixHeader.CellContents.RowSpan = 1;
                                newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", style);
                            }

                        }
                    }
                    else if ((actualOffset + mWidth) < (desiredOffset + selectedWidth))
                    {
                        InsertRowHierarchyHeaderOnRight(m, desiredOffset, actualOffset + mWidth, selectedMember);
                    }
                    else if ((actualOffset + mWidth) > (desiredOffset + selectedWidth))
                    {
                        // A member without a header has no size to widen.
                        if (m.TablixHeader != null)
                        {
                            m.TablixHeader.Size = m.TablixHeader.Size + InsertedColWidth;
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Get the upper parent the single item of hierarchy
        /// </summary>
        /// <param name="singleItemParent">The parent for the current member</param>
        /// <param name="members">The current members</param>
        /// <param name="member">The member</param>
        /// <returns>The upper parent if it's a single item of hierarchy</returns>
        TablixMember GetSingleItemUpperParent(TablixMember singleItemParent, TablixMembers members, TablixMember member)
        {
            // Searches the tree depth-first for member and lifts the result to the highest
            // ancestor from which member is reached through members that each hold a single child.
            // singleItemParent is the candidate for the current level: the member just descended
            // into when it has at most one child, otherwise null. Example: with root [X, A], A
            // holding [B] and B holding [C], looking for C returns A; if B held [C, D], the result
            // would be C. Returns null when member is not in the tree.
            if (members != null)
            {
                foreach (TablixMember m in members)
                {
                    if (m == member)
                    {
                        if (singleItemParent != null)
                        {
                            return singleItemParent;
                        }
                        return member;
                    }
                    if (m.TablixMembers != null)
                    {
                        TablixMember singleItemUpperParent = GetSingleItemUpperParent(((m.TablixMembers.Count > 1) ? null : m), m.TablixMembers, member);
                        if (singleItemUpperParent != null)
                        {
                            // The result is this level's own member, and it is the only member at
                            // this level, so the lift continues to the parent candidate when one
                            // exists.
                            if ((singleItemUpperParent == m) && (members.Count == 1))
                            {
                                if (singleItemParent != null)
                                {
                                    return singleItemParent;
                                }
                            }                            
                            return singleItemUpperParent;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Prepare move column to the left
        /// </summary>
        /// <param name="members">The members</param>
        /// <param name="selectedMember">The selected member</param>
        /// <param name="moveCellFirstIndex">The first column index to move</param>
        /// <param name="moveCellCount">The number of column to move</param>
        /// <param name="insertCellFirstIndex">The first column index to insert after</param>
        /// <param name="memberHierarchyIndex">The selected member member hierarchy index</param>
        /// <param name="colIdx">The current column index while looping the members</param>
        /// <returns>The members</returns>
        TablixMembers PrepareMoveCellLeft(TablixMembers members, TablixMember selectedMember, ref int moveCellFirstIndex, ref int moveCellCount, ref int insertCellFirstIndex, ref int memberHierarchyIndex, ref int colIdx)
        {
            // prevColIdx is the first body column of the previous sibling at this level. It is a
            // local, so each nested level starts again at -1.
            int prevColIdx = -1;
            if (members != null)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember m = members[i];
                    if (m == selectedMember)
                    {
                        // memberHierarchyIndex stays -1 when the selected member is first among
                        // its siblings, because nothing lies to its left; otherwise it is the
                        // member's sibling index.
                        memberHierarchyIndex = ((prevColIdx == -1) ? -1 : i);
                        moveCellFirstIndex = colIdx;
                        // Recursing into the selected member's own children only advances colIdx
                        // past its leaves, because the search cannot match the member below
                        // itself.
                        if (m.TablixMembers != null)
                        {
                            TablixMembers tmp = PrepareMoveCellLeft(m.TablixMembers, selectedMember, ref moveCellFirstIndex, ref moveCellCount, ref insertCellFirstIndex, ref memberHierarchyIndex, ref colIdx);
                        }
                        else
                        {
                            colIdx++;
                        }
                        // Example: with siblings [P, S], where P covers columns 0-1 and S is one
                        // leaf, selecting S gives moveCellFirstIndex 2, moveCellCount 1,
                        // insertCellFirstIndex 0 and memberHierarchyIndex 1.
                        moveCellCount = colIdx - moveCellFirstIndex;
                        insertCellFirstIndex = prevColIdx;
                        return members;
                    }
                    // This sibling's start is recorded before its leaves are counted, so the next
                    // sibling sees it as its left neighbour.
                    prevColIdx = colIdx;
                    // A member without child members is one leaf and therefore one body column;
                    // otherwise its leaves are counted recursively. A non-null result means the
                    // selected member was found below, which ends the search.
                    if (m.TablixMembers != null)
                    {
                        TablixMembers tmp = PrepareMoveCellLeft(m.TablixMembers, selectedMember, ref moveCellFirstIndex, ref moveCellCount, ref insertCellFirstIndex, ref memberHierarchyIndex, ref colIdx);
                        if (tmp != null)
                        {
                            return tmp;
                        }
                    }
                    else
                    {
                        colIdx++;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Prepare move column to the left
        /// </summary>
        /// <param name="SelectedCell">The selected cell</param>
        /// <param name="moveColumnFirstIndex">The first column index to move</param>
        /// <param name="moveColumnCount">The number of column to move</param>
        /// <param name="insertColumnFirstIndex">The first column index to insert after</param>
        /// <param name="columnHierarchyIndex">The selected member columns hierarchy index</param>
        /// <returns>The column hierarchy members list</returns>
        private TablixMembers PrepareMoveColumnLeft(ReportItem SelectedCell, ref int moveColumnFirstIndex, ref int moveColumnCount, ref int insertColumnFirstIndex, ref int columnHierarchyIndex)
        {
            // Every output starts at -1, so a failed search fails the caller's checks and nothing
            // is moved.
            moveColumnFirstIndex = -1;
            moveColumnCount = -1;
            insertColumnFirstIndex = -1;
            columnHierarchyIndex = -1;
            if ((item.TablixColumnHierarchy != null) && (item.TablixColumnHierarchy.TablixMembers != null))
            {
                TablixMember selectedMember = GetColumnHierarchyMemberForReportItem(SelectedCell);
                // The selection is lifted through single-child ancestors, so the move acts on the
                // whole stack of groups above the selected cell.
                selectedMember = GetSingleItemUpperParent(null, item.TablixColumnHierarchy.TablixMembers, selectedMember);
                if (selectedMember != null)
                {
                    // Column counting starts at body column 0 from the hierarchy root.
                    int colIdx = 0;
                    return PrepareMoveCellLeft(item.TablixColumnHierarchy.TablixMembers, selectedMember, ref moveColumnFirstIndex, ref moveColumnCount, ref insertColumnFirstIndex, ref columnHierarchyIndex, ref colIdx);
                }
            }
            return null;
        }

        /// <summary>
        /// Context menu: Called on MoveColumnToTheLeft
        /// </summary>
        void mi_MoveColumnToTheLeft(object sender, EventArgs e)
        {
            if (SelectedCell != null)
            {
                int moveColumnFirstIndex = -1;
                int moveColumnCount = 0;
                int insertColumnFirstIndex = -1;
                int columnHierarchyIndex = -1;
                TablixMembers members = PrepareMoveColumnLeft(SelectedCell, ref moveColumnFirstIndex, ref moveColumnCount, ref insertColumnFirstIndex, ref columnHierarchyIndex);
                // A move needs a found member, a non-empty column range, a left neighbour and a
                // sibling index above 0. A member that is first among its siblings reports -1 and
                // stays in place.
                if ((members != null) && (moveColumnFirstIndex != -1) && (moveColumnCount > 0) && (insertColumnFirstIndex != -1) && (columnHierarchyIndex > 0))
                {
                    // In the hierarchy, the member moves one place left, ahead of its previous
                    // sibling.
                    TablixMember m = members[columnHierarchyIndex];
                    members.Remove(m);
                    members.Insert(columnHierarchyIndex - 1, m);

                    if ((item.TablixBody != null) && (item.TablixBody.TablixColumns != null))
                    {
                        // Each moved column is taken from its old index and placed at the
                        // neighbour's start plus i, so the block keeps its order. In the example
                        // above, column 2 goes to 0, giving S, P0, P1. With two moved columns 2
                        // and 3, column 2 goes to 0 and then column 3 goes to 1.
                        for (int i = 0; i < moveColumnCount; i++)
                        {
                            int moveColumnIndex = moveColumnFirstIndex + i;
                            int insertColumnIndex = insertColumnFirstIndex + i;
                            TablixColumn col = item.TablixBody.TablixColumns[moveColumnIndex];
                            item.TablixBody.TablixColumns.Remove(col);
                            item.TablixBody.TablixColumns.Insert(insertColumnIndex, col);
                        }
                    }
                    if ((item.TablixBody != null) && (item.TablixBody.TablixRows != null))
                    {
                        for (int i = 0; i < item.TablixBody.TablixRows.Count; i++)
                        {
                            TablixRow row = item.TablixBody.TablixRows[i];
                            if ((row != null) && (row.TablixCells != null))
                            {
                                // Cells are moved by list index with the same indexes as the
                                // columns, which relies on each row holding one TablixCell per
                                // body column, placeholders included.
                                for (int j = 0; j < moveColumnCount; j++)
                                {
                                    int moveColumnIndex = moveColumnFirstIndex + j;
                                    int insertColumnIndex = insertColumnFirstIndex + j;
                                    TablixCell cell = row.TablixCells[moveColumnIndex];
                                    row.TablixCells.Remove(cell);
                                    row.TablixCells.Insert(insertColumnIndex, cell);
                                }
                            }
                        }
                    }

                    CreateChildrens();
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Prepare move column to the Right
        /// </summary>
        /// <param name="members">The members</param>
        /// <param name="selectedMember">The selected member</param>
        /// <param name="moveCellFirstIndex">The first column index to move</param>
        /// <param name="moveCellCount">The number of column to move</param>
        /// <param name="insertCellFirstIndex">The first column index to insert before</param>
        /// <param name="memberHierarchyIndex">The selected member member hierarchy index</param>
        /// <param name="colIdx">The current column index while looping the members</param>
        /// <returns>The members</returns>
        TablixMembers PrepareMoveCellRight(TablixMembers members, TablixMember selectedMember, ref int moveCellFirstIndex, ref int moveCellCount, ref int insertCellFirstIndex, ref int memberHierarchyIndex, ref int colIdx)
        {
            // Counts leaves depth-first, as the left variant does. When the selected member has a
            // next sibling, memberHierarchyIndex becomes the member's own index and
            // insertCellFirstIndex becomes the column just past that sibling's last leaf. For a
            // last sibling, both keep the -1 set by the caller.
            if (members != null)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember m = members[i];
                    if (m == selectedMember)
                    {
                        moveCellFirstIndex = colIdx;
                        if (m.TablixMembers != null)
                        {
                            TablixMembers tmp = PrepareMoveCellRight(m.TablixMembers, selectedMember, ref moveCellFirstIndex, ref moveCellCount, ref insertCellFirstIndex, ref memberHierarchyIndex, ref colIdx);
                        }
                        else
                        {
                            colIdx++;
                        }
                        moveCellCount = colIdx - moveCellFirstIndex;

                        if (i < (members.Count - 1))
                        {
                            memberHierarchyIndex = i;
                            m = members[i + 1];
                            if (m.TablixMembers != null)
                            {
                                TablixMembers tmp = PrepareMoveCellRight(m.TablixMembers, selectedMember, ref moveCellFirstIndex, ref moveCellCount, ref insertCellFirstIndex, ref memberHierarchyIndex, ref colIdx);
                            }
                            else
                            {
                                colIdx++;
                            }
                            // Example: if the selected S covers columns 0-1 and its next sibling N
                            // covers columns 2-3, the results are moveCellFirstIndex 0,
                            // moveCellCount 2 and insertCellFirstIndex 4.
                            insertCellFirstIndex = colIdx;
                        }
                        return members;
                    }
                    if (m.TablixMembers != null)
                    {
                        TablixMembers tmp = PrepareMoveCellRight(m.TablixMembers, selectedMember, ref moveCellFirstIndex, ref moveCellCount, ref insertCellFirstIndex, ref memberHierarchyIndex, ref colIdx);
                        if (tmp != null)
                        {
                            return tmp;
                        }
                    }
                    else
                    {
                        colIdx++;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Prepare move column to the right
        /// </summary>
        /// <param name="SelectedCell">The selected cell</param>
        /// <param name="moveColumnFirstIndex">The first column index to move</param>
        /// <param name="moveColumnCount">The number of column to move</param>
        /// <param name="insertColumnFirstIndex">The first column index to insert before</param>
        /// <param name="columnHierarchyIndex">The selected member columns hierarchy index</param>
        /// <returns>The column hierarchy members list</returns>
        private TablixMembers PrepareMoveColumnRight(ReportItem SelectedCell, ref int moveColumnFirstIndex, ref int moveColumnCount, ref int insertColumnFirstIndex, ref int columnHierarchyIndex)
        {
            moveColumnFirstIndex = -1;
            moveColumnCount = -1;
            insertColumnFirstIndex = -1;
            columnHierarchyIndex = -1;
            if ((item.TablixColumnHierarchy != null) && (item.TablixColumnHierarchy.TablixMembers != null))
            {
                TablixMember selectedMember = GetColumnHierarchyMemberForReportItem(SelectedCell);
                selectedMember = GetSingleItemUpperParent(null, item.TablixColumnHierarchy.TablixMembers, selectedMember);
                if (selectedMember != null)
                {
                    int colIdx = 0;
                    return PrepareMoveCellRight(item.TablixColumnHierarchy.TablixMembers, selectedMember, ref moveColumnFirstIndex, ref moveColumnCount, ref insertColumnFirstIndex, ref columnHierarchyIndex, ref colIdx);
                }
            }
            return null;
        }

        /// <summary>
        /// Context menu: Called on MoveColumnToTheRight
        /// </summary>
        void mi_MoveColumnToTheRight(object sender, EventArgs e)
        {
            if (SelectedCell != null)
            {
                int moveColumnFirstIndex = -1;
                int moveColumnCount = 0;
                int insertColumnFirstIndex = -1;
                int columnHierarchyIndex = -1;
                TablixMembers members = PrepareMoveColumnRight(SelectedCell, ref moveColumnFirstIndex, ref moveColumnCount, ref insertColumnFirstIndex, ref columnHierarchyIndex);
                // A last sibling leaves columnHierarchyIndex and insertColumnFirstIndex at -1, so
                // it is not moved.
                if ((members != null) && (moveColumnFirstIndex != -1) && (moveColumnCount > 0) && (insertColumnFirstIndex != -1) && (columnHierarchyIndex != -1))
                {
                    TablixMember m = members[columnHierarchyIndex];
                    members.Remove(m);
                    // In the hierarchy, the member moves one place right, after its next sibling.
                    members.Insert(columnHierarchyIndex + 1, m);

                    if ((item.TablixBody != null) && (item.TablixBody.TablixColumns != null))
                    {
                        // Each pass removes the first remaining moved column, which the previous
                        // pass has shifted to moveColumnFirstIndex. It inserts that column at
                        // insertColumnFirstIndex - 1, because the removal shifted the later
                        // columns left by one. With the example indexes, [S0, S1, N0, N1] becomes
                        // [S1, N0, N1, S0] and then [N0, N1, S0, S1].
                        for (int i = 0; i < moveColumnCount; i++)
                        {
                            int moveColumnIndex = moveColumnFirstIndex;
                            int insertColumnIndex = insertColumnFirstIndex - 1;
                            TablixColumn col = item.TablixBody.TablixColumns[moveColumnIndex];
                            item.TablixBody.TablixColumns.Remove(col);
                            item.TablixBody.TablixColumns.Insert(insertColumnIndex, col);
                        }
                    }
                    if ((item.TablixBody != null) && (item.TablixBody.TablixRows != null))
                    {
                        for (int i = 0; i < item.TablixBody.TablixRows.Count; i++)
                        {
                            TablixRow row = item.TablixBody.TablixRows[i];
                            if ((row != null) && (row.TablixCells != null))
                            {
                                // Row cells follow the same remove-and-insert steps, again relying
                                // on one cell per body column.
                                for (int j = 0; j < moveColumnCount; j++)
                                {
                                    int moveColumnIndex = moveColumnFirstIndex;
                                    int insertColumnIndex = insertColumnFirstIndex - 1;
                                    TablixCell cell = row.TablixCells[moveColumnIndex];
                                    row.TablixCells.Remove(cell);
                                    row.TablixCells.Insert(insertColumnIndex, cell);
                                }
                            }
                        }
                    }

                    CreateChildrens();
                    UpdatePropertyGrid();
                    ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Finds the selected member and reports its sibling index, its first body column and how
        /// many leaf columns it covers, counted depth-first as in the move helpers. Returns the
        /// sibling collection that holds the member, or null when the member is not found.
        /// </summary>
        TablixMembers PrepareDeleteCells(TablixMembers members, TablixMember selectedMember, ref int deleteCellFirstIndex, ref int deleteCellCount, ref int memberHierarchyIndex, ref int colIdx)
        {
            if (members != null)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    TablixMember m = members[i];
                    if (m == selectedMember)
                    {
                        memberHierarchyIndex = i;
                        deleteCellFirstIndex = colIdx;
                        if (m.TablixMembers != null)
                        {
                            TablixMembers tmp = PrepareDeleteCells(m.TablixMembers, selectedMember, ref deleteCellFirstIndex, ref deleteCellCount, ref memberHierarchyIndex, ref colIdx);
                        }
                        else
                        {
                            colIdx++;
                        }
                        deleteCellCount = colIdx - deleteCellFirstIndex;
                        return members;
                    }
                    if (m.TablixMembers != null)
                    {
                        TablixMembers tmp = PrepareDeleteCells(m.TablixMembers, selectedMember, ref deleteCellFirstIndex, ref deleteCellCount, ref memberHierarchyIndex, ref colIdx);
                        if (tmp != null)
                        {
                            return tmp;
                        }
                    }
                    else
                    {
                        colIdx++;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the outputs to -1, lifts the selection through single-child ancestors and locates
        /// its column range.
        /// </summary>
        private TablixMembers PrepareDeleteColumn(ReportItem SelectedCell, ref int deleteColumnFirstIndex, ref int deleteColumnCount, ref int columnHierarchyIndex)
        {
            deleteColumnFirstIndex = -1;
            deleteColumnCount = -1;
            columnHierarchyIndex = -1;
            if ((item.TablixColumnHierarchy != null) && (item.TablixColumnHierarchy.TablixMembers != null))
            {
                TablixMember selectedMember = GetColumnHierarchyMemberForReportItem(SelectedCell);
                selectedMember = GetSingleItemUpperParent(null, item.TablixColumnHierarchy.TablixMembers, selectedMember);
                if (selectedMember != null)
                {
                    int colIdx = 0;
                    TablixMembers members = PrepareDeleteCells(item.TablixColumnHierarchy.TablixMembers, selectedMember, ref deleteColumnFirstIndex, ref deleteColumnCount, ref columnHierarchyIndex, ref colIdx);
                    if ((item.TablixBody != null) && (item.TablixBody.TablixColumns != null))
                    {
                        // When the range covers as many columns as the body has, deleteColumnCount
                        // is reported as 0. Without a body column list, the count is left as
                        // found.
                        if (item.TablixBody.TablixColumns.Count == deleteColumnCount)
                        {
                            deleteColumnCount = 0;
                        }
                    }
                    return members;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the largest number of header levels along any path. actHeadersCount counts the
        /// members with a TablixHeader from the root down, and reaching a null child collection
        /// stores that count in maxHeadersCount if it is larger. A member without a header passes
        /// the count on unchanged. Example: A(header) holding B(header), beside C without a header
        /// holding D(header), gives 2. An empty but non-null collection ends a path without
        /// updating the maximum.
        /// </summary>
        void GetMaxHeadersCount(TablixMembers members, int actHeadersCount, ref int maxHeadersCount)
        {
            if (members != null)
            {
                foreach (TablixMember m in members)
                {
                    if (m.TablixHeader != null)
                    {
                        GetMaxHeadersCount(m.TablixMembers, actHeadersCount + 1, ref maxHeadersCount);
                    }
                    else
                    {
                        GetMaxHeadersCount(m.TablixMembers, actHeadersCount, ref maxHeadersCount);
                    }
                }
            }
            else if (maxHeadersCount < actHeadersCount)
            {
                maxHeadersCount = actHeadersCount;
            }
        }

    }
}
