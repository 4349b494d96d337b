/*
 * Holds the editing commands and hierarchy helpers for the tablix designer element. Menu handlers
 * replace the selected cell's report item, open visibility settings for a column member, or insert
 * a column to the left of the selected cell. Cells are mapped to members in two ways: leaf members
 * (members with no child collection) are collected depth-first so that the n-th leaf lines up with
 * the n-th body column or row, and header cells are found by a recursive search of header
 * contents. Column insertion adds a body column plus one cell per row, then places a copied member
 * template beside the selected member. When the selection lies in the row hierarchy instead, a new
 * row-header level is inserted at the selected header's offset and the corner is widened. Each
 * cell or column edit ends the same way: the children are rebuilt, the property grid is refreshed
 * and the layout stream is marked changed, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Client;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport.Element
{
    public partial class TablixElement : StyleElement
    {
        #region Methoden

        /// <summary>
        /// Swaps the selected cell's report item for a new image with a document-unique name,
        /// keeping the cell's previous style. It does nothing when no cell is selected or no cell
        /// contents are found for it.
        /// </summary>
        private void mi_CellInsertImage(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                CellContents selContent = GetCellContentsForReportItem(this.SelectedCell);
                if (selContent != null)
                {
                    // The style is read before the swap because the old report item is no longer
                    // reachable from the cell once it has been replaced.
                    Style selStyle = selContent.ReportItem.Style;
                    Image imageItem = new Image(this.ReportLayout.Document.CreateUniqueElementName(ImageElement.TypeName));
                    // Fit sizing makes the image scale to the cell rather than keep its own size.
                    imageItem.Sizing = SizingEnum.Fit;
                    selContent.ReportItem = imageItem;
                    selContent.ReportItem.Style = selStyle;
                    this.CreateChildrens();
                    this.UpdatePropertyGrid();
                    this.ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as the image command, but the cell gets an empty rectangle container that
        /// inherits the old item's style.
        /// </summary>
        private void mi_CellInsertRectangle(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                CellContents selContent = GetCellContentsForReportItem(this.SelectedCell);
                if (selContent != null)
                {
                    Style selStyle = selContent.ReportItem.Style;
                    selContent.ReportItem = new Rectangle(this.ReportLayout.Document.CreateUniqueElementName(RectangleElement.TypeName));
                    selContent.ReportItem.Style = selStyle;
                    this.CreateChildrens();
                    this.UpdatePropertyGrid();
                    this.ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// The old item's style is read as an argument before the assignment runs, so the new text
        /// box inherits it without needing a temporary variable.
        /// </summary>
        private void mi_CellInsertTextBox(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                CellContents selContent = GetCellContentsForReportItem(this.SelectedCell);
                if (selContent != null)
                {
                    selContent.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "",
                        selContent.ReportItem.Style);
                    this.CreateChildrens();
                    this.UpdatePropertyGrid();
                    this.ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Follows a chain of single children downward and reports whether some member on that
        /// chain has more than one child. For example, A→[B]→[C, D] gives true, while A→[B]→[C]
        /// gives false. A member whose child collection is null or empty gives false.
        /// </summary>
        private bool MemberSplits(TablixMember member)
        {
            if (member.TablixMembers != null)
            {
                if (member.TablixMembers.Count > 1)
                {
                    return true;
                }
                else if (member.TablixMembers.Count == 1)
                {
                    return MemberSplits(member.TablixMembers[0]);
                }
            }
            return false;
        }

        /// <summary>
        /// Appends leaf members in depth-first, left-to-right order. Only a member whose child
        /// collection is null counts as a leaf. A member with an empty but non-null collection adds
        /// nothing.
        /// </summary>
        private void GetMembersForCells(TablixMembers members, List<TablixMember> membersForCells)
        {

            if (members != null)
            {
                foreach (TablixMember member in members)
                {
                    if (member.TablixMembers != null)
                    {
                        GetMembersForCells(member.TablixMembers, membersForCells);
                    }
                    else
                    {
                        membersForCells.Add(member);
                    }
                }
            }
        }
        /// <summary>
        /// The returned list is indexed by body column. It is empty, never null, when there is no
        /// column hierarchy.
        /// </summary>
        private List<TablixMember> GetMembersForColumns()
        {
            List<TablixMember> columnMembers = new List<TablixMember>();
            if (this.item.TablixColumnHierarchy != null)
            {
                GetMembersForCells(this.item.TablixColumnHierarchy.TablixMembers, columnMembers);
            }
            return columnMembers;
        }

        private List<TablixMember> GetMembersForRows()
        {
            List<TablixMember> rowMembers = new List<TablixMember>();
            if (this.item.TablixRowHierarchy != null)
            {
                GetMembersForCells(this.item.TablixRowHierarchy.TablixMembers, rowMembers);
            }
            return rowMembers;
        }


        /// <summary>
        /// Depth-first search that checks a member's own header before descending into its
        /// children, and returns the first member whose header holds the given item. It returns
        /// null if no header matches.
        /// </summary>
        private TablixMember GetHierarchyMemberForReportItem(TablixMembers members, ReportItem selectedCell)
        {

            if (members != null)
            {
                foreach (TablixMember member in members)
                {
                    if (member != null)
                    {
                        if (member.TablixHeader != null && member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem == selectedCell)
                        {
                            return member;
                        }
                        else
                        {
                            TablixMember childmember = GetHierarchyMemberForReportItem(member.TablixMembers, selectedCell);
                            if (childmember != null)
                            {
                                return childmember;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works in two stages. If the item sits in a body cell, the cell's position within its row
        /// selects the leaf column member. Otherwise the column hierarchy headers are searched.
        /// </summary>
        private TablixMember GetColumnHierarchyMemberForReportItem(ReportItem selectedCell)
        {
            int colIndex = -1;
            if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
            {
                foreach (TablixRow row in this.item.TablixBody.TablixRows)
                {
                    if (row != null && row.TablixCells != null)
                    {
                        // idx counts entries in the cell list, not ColSpan, so a spanned cell and
                        // its placeholder entries each advance it by one.
                        int idx = 0;
                        foreach (TablixCell cell in row.TablixCells)
                        {
                            if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem == selectedCell)
                            {
                                colIndex = idx;
                                break;
                            }
                            idx++;
                        }
                        if (colIndex != -1)
                        {
                            break;
                        }
                    }
                }
                if (colIndex != -1)
                {
                    List<TablixMember> columnMembers = GetMembersForColumns();
                    // A body cell whose index lies past the last leaf member gives null. The
                    // header search is then skipped.
                    if (colIndex < columnMembers.Count)
                    {
                        return columnMembers[colIndex];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            // Reached when the item is not in any body cell, or when the body has no rows. Such an
            // item can only be a column header.
            if (this.item.TablixColumnHierarchy != null)
            {
                return GetHierarchyMemberForReportItem(this.item.TablixColumnHierarchy.TablixMembers, selectedCell);
            }
            return null;
        }

        /// <summary>
        /// Row counterpart of the column lookup. Here the position of the row that holds the item
        /// picks the leaf row member.
        /// </summary>
        private TablixMember GetRowHierarchyMemberForReportItem(ReportItem selectedCell)
        {
            int rowIndex = -1;
            if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
            {
                int idx = 0;
                foreach (TablixRow row in this.item.TablixBody.TablixRows)
                {
                    if (row != null && row.TablixCells != null)
                    {
                        foreach (TablixCell cell in row.TablixCells)
                        {
                            if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem == selectedCell)
                            {
                                rowIndex = idx;
                                break;
                            }
                        }
                        if (rowIndex != -1)
                        {
                            break;
                        }
                    }
                    // The increment sits outside the null check, so rows that are null or have no
                    // cells still take up an index and stay aligned with the leaf row members.
                    idx++;
                }
                if (rowIndex != -1)
                {
                    List<TablixMember> rowMembers = GetMembersForRows();
                    if (rowIndex < rowMembers.Count)
                    {
                        return rowMembers[rowIndex];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            if (this.item.TablixRowHierarchy != null)
            {
                return GetHierarchyMemberForReportItem(this.item.TablixRowHierarchy.TablixMembers, selectedCell);
            }
            return null;
        }

        /// <summary>
        /// Opens the visibility dialog for the column member behind the selected cell. The layout
        /// is marked changed and repainted only when the dialog is closed with OK.
        /// </summary>
        private void mi_ColumnProperties(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                TablixMember member = GetColumnHierarchyMemberForReportItem(this.SelectedCell);
                if (member != null)
                {
                    MemberVisibilityProperties dlg = new MemberVisibilityProperties(member, this.item.DataSetName, this.ReportLayout);
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        this.ReportLayout.SetStreamChanged();
                        this.ReportLayout.Invalidate();
                    }
                }
            }

        }

        /// <summary>
        /// Returns the collection that directly contains the member and writes the member's
        /// position in it to idx. It returns null, leaving idx untouched, if the member is not in
        /// the tree.
        /// </summary>
        private TablixMembers GetParentForMember(TablixMembers members, TablixMember member, ref int idx)
        {
            if (members != null)
            {
                int count = 0;
                foreach (TablixMember outerMember in members)
                {
                    if (outerMember == member)
                    {
                        idx = count;
                        return members;
                    }
                    else
                    {
                        TablixMembers foundParent = GetParentForMember(outerMember.TablixMembers, member, ref idx);
                        if (foundParent != null)
                        {
                            return foundParent;
                        }
                    }
                    count++;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the new member that sits beside srcMember. When destMember is null, a fresh
        /// member is created and inserted. When an existing destMember has a header and srcMember
        /// is a grouped member with header contents, the source header's width is added to
        /// destMember instead, so one new header cell covers the widths of several nested grouped
        /// levels.
        /// </summary>
        private TablixMember CopyMember(TablixMember destMember, TablixMembers destMembers, int idx, TablixMember srcMember)
        {
            if (destMember != null && destMember.TablixHeader != null &&
                    srcMember.Group != null && srcMember.TablixHeader != null &&
                    srcMember.TablixHeader.CellContents != null && srcMember.TablixHeader.CellContents.ReportItem != null)
            {

                // Merge case: no member is created. The recursion passes destMember on again, so
                // the widths of deeper grouped levels keep adding to the same header.
                destMember.TablixHeader.Size = destMember.TablixHeader.Size + srcMember.TablixHeader.Size;
                if (srcMember.TablixMembers != null && srcMember.TablixMembers.Count > 0)
                {
                    CopyMember(destMember, destMember.TablixMembers, 0, GetAdjacentGroupMember(srcMember.TablixMembers, srcMember.TablixMembers[0]));
                }
            }
            else
            {

                // The new member copies no Group, sort or visibility settings. When the source has
                // header contents, it gets only a header of the same size holding an empty text
                // box in the source's style.
                TablixMember tablixMember = new TablixMember();
                if (srcMember.TablixHeader != null && srcMember.TablixHeader.CellContents != null && srcMember.TablixHeader.CellContents.ReportItem != null)
                {
                    tablixMember.TablixHeader = new TablixHeader();
                    tablixMember.TablixHeader.Size = srcMember.TablixHeader.Size;
                    tablixMember.TablixHeader.CellContents = new CellContents();
                    tablixMember.TablixHeader.CellContents.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "",
                        srcMember.TablixHeader.CellContents.ReportItem.Style);

                }
                // Inserting at the source member's index places the new member on its left and
                // moves the source one position right.
                destMembers.Insert(idx, tablixMember);

                if (srcMember.TablixMembers != null && srcMember.TablixMembers.Count > 0)
                {
                    tablixMember.TablixMembers = new TablixMembers();
                    // For children, the template is the first grouped child, or the first child if
                    // none is grouped. The call either merges that child's header into this new
                    // member or creates one child for it, so the copy forms a single chain, one
                    // member per level.
                    CopyMember(tablixMember, tablixMember.TablixMembers, 0, GetAdjacentGroupMember(srcMember.TablixMembers, srcMember.TablixMembers[0]));
                }
                return tablixMember;
            }
            // Returns null after a merge and returns the new member after a creation.
            return null;
        }

        /// <summary>
        /// Counts the leaf members that come before the target in depth-first order, which gives
        /// the target's leftmost body column. For [A[A1, A2], B], searching for B adds A1 and A2,
        /// so actCol ends at 2 and the result is true.
        /// </summary>
        private bool GetLeftMemberNumberForMember(TablixMembers members, TablixMember member, ref int actCol)
        {
            if (members != null)
            {
                foreach (TablixMember outerMember in members)
                {
                    if (outerMember == member)
                    {
                        return true;
                    }
                    else
                    {
                        if (outerMember.TablixMembers != null)
                        {
                            if (GetLeftMemberNumberForMember(outerMember.TablixMembers, member, ref actCol))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            actCol++;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fills parents with the target's ancestors, outermost first, because each level inserts
        /// at position 0 as the recursion unwinds. The target itself is not included.
        /// </summary>
        private bool GetParentsForMember(TablixMembers members, TablixMember member, List<TablixMember> parents)
        {
            if (members != null && member != null)
            {
                foreach (TablixMember outerMember in members)
                {
                    if (outerMember == member)
                    {
                        return true;
                    }
                    else
                    {
                        if (GetParentsForMember(outerMember.TablixMembers, member, parents))
                        {
                            parents.Insert(0, outerMember);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks down the row hierarchy, adding up header sizes, to find where a new header column
        /// should go. Members whose cumulative right edge lands exactly on desiredOffset have their
        /// children wrapped in a new header level. A header that crosses that offset is widened
        /// instead.
        /// </summary>
        private void InsertRowHierarchyHeaderOnLeft(object parent, Unit desiredOffset, Unit actualOffset)
        {
            TablixRowHierarchy rh = null;
            TablixMember member = null;
            TablixMembers oldMembers = null;
            TablixMembers newMembers = new TablixMembers();

            List<ReportItem> reportItems = new List<ReportItem>();
            // ist der Einstiegspunkt der TablixRowHierarchy?
            if (parent is TablixRowHierarchy)
            {
                rh = parent as TablixRowHierarchy;
                oldMembers = rh.TablixMembers;
            }
            else if (parent is TablixMember)
            {
                member = parent as TablixMember;
                oldMembers = member.TablixMembers;
            }

            // Equality means the headers above end exactly at the insertion point, so each child
            // here gets a new parent that carries the new header.
            if (desiredOffset == actualOffset)
            {
                // korrekte Position gefunden
                if (rh != null)
                {
                    // The new list replaces the old one before it is filled; oldMembers still holds
                    // the old members, which are re-parented below.
                    rh.TablixMembers = newMembers;
                }
                else if (member != null)
                {
                    member.TablixMembers = newMembers;
                }
                if (oldMembers != null)
                {
                    for (int i = 0; i < oldMembers.Count; i++)
                    {
                        // The grouping, sort expressions and visibility move from the old member
                        // to its new wrapper and are cleared on the old member. The grouping
                        // therefore sits at the new, outer header level.
                        TablixMember src = oldMembers[i];
                        TablixMember dest = new TablixMember();
                        newMembers.Add(dest);
                        dest.TablixMembers = new TablixMembers();
                        dest.TablixMembers.Add(src);
                        dest.FixedData = src.FixedData;
                        dest.Group = src.Group;
                        src.Group = null;
                        dest.HideIfNoRows = src.HideIfNoRows;
                        dest.KeepTogether = src.KeepTogether;
                        dest.KeepWithGroup = src.KeepWithGroup;
                        dest.RepeatOnNewPage = src.RepeatOnNewPage;
                        dest.SortExpressions = src.SortExpressions;
                        src.SortExpressions = null;
                        dest.Visibility = src.Visibility;
                        // The old member gets a fresh Visibility rather than null.
                        src.Visibility = new Visibility();
                        dest.TablixHeader = new TablixHeader();
                        // Every new header is InsertedColWidth wide, the same width the tablix
                        // grows by.
                        dest.TablixHeader.Size = this.InsertedColWidth;
                        dest.TablixHeader.CellContents = new CellContents();
                        dest.TablixHeader.CellContents.ColSpan = 1;
                        dest.TablixHeader.CellContents.RowSpan = 1;

                        Style style = null;

                        if (src.TablixHeader != null && src.TablixHeader.CellContents != null && src.TablixHeader.CellContents.ReportItem != null)
                        {
                            style = src.TablixHeader.CellContents.ReportItem.Style;
                        }

                        if (style == null)
                        {
                            style = new Style();
                        }

                        // The new text boxes first get a placeholder name. They receive unique
                        // document names in a second pass once every wrapper has been built.
                        dest.TablixHeader.CellContents.ReportItem = CreateTextBox("tmpName", "", style);
                        reportItems.Add(dest.TablixHeader.CellContents.ReportItem);
                    }
                    for (int i = 0; i < reportItems.Count; i++)
                    {
                        reportItems[i].Name = this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName);
                    }
                }
            }
            else if (actualOffset < desiredOffset)
            {
                // gehe abwärts, um nach Headern zu suchen
                if (oldMembers != null)
                {
                    for (int i = 0; i < oldMembers.Count; i++)
                    {
                        TablixMember m = oldMembers[i];
                        // The offset passed down is the child's right edge. A child with no header
                        // adds zero, so its children are tested at the same offset.
                        InsertRowHierarchyHeaderOnLeft(m, desiredOffset, actualOffset + (m.TablixHeader == null ? new Unit() : m.TablixHeader.Size));
                    }
                }
            }
            else if (actualOffset > desiredOffset)
            {
                // Member wurde gefunden, Größe korrigieren
                if (member != null && member.TablixHeader != null)
                {
                    // Reached only after the parent's edge was left of the target, so this header
                    // crosses the insertion point and is widened to cover the new column. For a
                    // target of 2.5 and a member header from 0 to 4, the header grows by
                    // InsertedColWidth.
                    member.TablixHeader.Size = member.TablixHeader.Size + this.InsertedColWidth;
                }
            }
        }

        /// <summary>
        /// Returns the first grouped member in the collection. It falls back to the given member
        /// when none is grouped or the collection is null.
        /// </summary>
        private TablixMember GetAdjacentGroupMember(TablixMembers ms, TablixMember member)
        {
            if (ms != null)
            {
                foreach (TablixMember m in ms)
                {
                    if (m != null && m.Group != null)
                    {
                        return m;
                    }
                }
            }
            return member;
        }

        /// <summary>
        /// Inserts a column to the left of the selected cell. If the cell maps to a column member,
        /// the body and column hierarchy each gain a column. Otherwise the cell is looked up as a
        /// row header and a new row-header level is added.
        /// </summary>
        private void mi_InsertColumnInsideGroupLeft(object sender, EventArgs e)
        {
            if (this.SelectedCell != null)
            {
                TablixMember member = GetColumnHierarchyMemberForReportItem(this.SelectedCell);
                if (member != null && this.item.TablixColumnHierarchy != null && this.item.TablixColumnHierarchy.TablixMembers != null)
                {
                    int columnIndex = 0;
                    // columnIndex becomes the leftmost body column under the member. Nothing is
                    // changed if the member cannot be found in the hierarchy.
                    if (GetLeftMemberNumberForMember(this.item.TablixColumnHierarchy.TablixMembers, member, ref columnIndex))
                    {
                        int idx;
                        TablixMembers parentMembers;
                        if (this.item.TablixBody != null && this.item.TablixBody.TablixColumns != null)
                        {
                            TablixColumn column = new TablixColumn();
                            column.Width = this.InsertedColWidth;
                            // The new body column takes InsertedColWidth and is inserted before
                            // the existing column at that index.
                            this.item.TablixBody.TablixColumns.Insert(columnIndex, column);
                        }
                        if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
                        {
                            for (int r = 0; r < this.item.TablixBody.TablixRows.Count; r++)
                            {
                                TablixRow row = this.item.TablixBody.TablixRows[r];
                                if (row.TablixCells != null)
                                {
                                    // colCount tracks logical columns by adding up ColSpan, while
                                    // childIndex tracks list positions. Entries with null contents
                                    // are span placeholders, so they advance childIndex only.
                                    int colCount = 0;
                                    int childIndex = 0;
                                    foreach (TablixCell cell in row.TablixCells)
                                    {
                                        if (cell.CellContents != null)
                                        {
                                            // A cell that begins exactly at the insertion column
                                            // gets a new text box cell in front of it, using that
                                            // cell's style.
                                            if (colCount == columnIndex)
                                            {
                                                TablixCell newCell = new TablixCell();
                                                newCell.CellContents = new CellContents();
                                                newCell.CellContents.ColSpan = 1;
                                                newCell.CellContents.RowSpan = 1;
                                                newCell.CellContents.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "",
                                                    cell.CellContents.ReportItem.Style);
                                                row.TablixCells.Insert(childIndex, newCell);
                                                break;
                                            }

                                            colCount = colCount + (cell.CellContents.ColSpan > 1 ? cell.CellContents.ColSpan : 1);

                                            // A cell whose span reaches past the insertion column
                                            // is widened by one instead. An empty placeholder is
                                            // added right after it. For columnIndex 2, a cell
                                            // starting at 1 with ColSpan 2 becomes ColSpan 3.
                                            if (colCount > columnIndex)
                                            {
                                                cell.CellContents.ColSpan = cell.CellContents.ColSpan + 1;
                                                row.TablixCells.Insert(childIndex + 1, new TablixCell());
                                                break;
                                            }
                                        }

                                        childIndex++;
                                    }
                                }
                            }
                        }

                        // idx is the selected member's position in its parent collection. The
                        // template, however, is the first grouped sibling, so the copy keeps the
                        // group's header structure while still being inserted at the selected
                        // position.
                        idx = -1;
                        parentMembers = GetParentForMember(this.item.TablixColumnHierarchy.TablixMembers, member, ref idx);
                        member = GetAdjacentGroupMember(parentMembers, member);
                        CopyMember(null, parentMembers, idx, member);

                        // The tablix width grows by the same amount as the inserted body column.
                        this.item.Width = this.item.Width + this.InsertedColWidth;

                        // Childs neu erzeugen
                        this.CreateChildrens();
                        this.UpdatePropertyGrid();
                        this.ReportLayout.SetStreamChanged();
                    }
                }
                else
                {
                    // Reached when no column member was found or there is no column hierarchy. The
                    // member must have a header, because its size unit sets the unit for the
                    // offsets.
                    member = this.GetRowHierarchyMemberForReportItem(this.SelectedCell);
                    if (member != null && member.TablixHeader != null && this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null)
                    {
                        List<TablixMember> parents = new List<TablixMember>();
                        if (GetParentsForMember(this.item.TablixRowHierarchy.TablixMembers, member, parents))
                        {
                            // The sum of the ancestors' header sizes is the left edge of the
                            // selected member's header. For ancestors of 2 and 1.5, the offset is
                            // 3.5.
                            Unit actualOffset = new Unit(0, member.TablixHeader.Size.Type);
                            foreach (TablixMember m in parents)
                            {
                                if (m.TablixHeader != null)
                                {
                                    actualOffset = actualOffset + m.TablixHeader.Size;
                                }
                            }
                            // Both offsets are passed in the order (actualOffset, desiredOffset).
                            // Inside the call, the summed ancestor width becomes the target offset
                            // and zero becomes the starting offset.
                            Unit desiredOffset = new Unit(0, member.TablixHeader.Size.Type);

                            // neue Column in den rowHierarchyMembers einfügen
                            this.InsertRowHierarchyHeaderOnLeft(this.item.TablixRowHierarchy, actualOffset, desiredOffset);

                            // TablixWidth vergrößern
                            this.item.Width = this.item.Width + this.InsertedColWidth;

                            // The last corner cell with contents widens by one column and an empty
                            // corner cell is added per row, so the corner stays as wide as the row
                            // headers.
                            if (this.item.TablixCorner != null && this.item.TablixCorner.TablixCornerRows != null)
                            {
                                for (int r = 0; r < this.item.TablixCorner.TablixCornerRows.Count; r++)
                                {
                                    TablixCornerRow cornerRow = this.item.TablixCorner.TablixCornerRows[r];
                                    if (cornerRow != null && cornerRow.TablixCornerCells != null)
                                    {
                                        // Scans from the right so that trailing placeholder cells
                                        // without contents are skipped until the last real corner
                                        // cell is found.
                                        for (int cellIndex = cornerRow.TablixCornerCells.Count - 1; cellIndex >= 0; cellIndex--)
                                        {
                                            TablixCornerCell cornerCell = cornerRow.TablixCornerCells[cellIndex];
                                            if (cornerCell != null && cornerCell.CellContents != null)
                                            {
                                                cornerCell.CellContents.ColSpan = cornerCell.CellContents.ColSpan + 1;
                                                break;
                                            }
                                        }
                                        cornerRow.TablixCornerCells.Add(new TablixCornerCell());
                                    }
                                }
                            }
                            // Childs neu erzeugen
                            this.CreateChildrens();
                            this.UpdatePropertyGrid();
                            this.ReportLayout.SetStreamChanged();

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts the leaves under a member. A member whose child collection is null or empty
        /// counts as one, so [X[Y, Z[Z1, Z2]]] gives 3.
        /// </summary>
        private int GetMemberCountForMember(TablixMember member)
        {
            if (member == null || member.TablixMembers == null || member.TablixMembers.Count == 0)
            {
                return 1;
            }
            int cnt = 0;
            foreach (TablixMember m in member.TablixMembers)
            {
                cnt += GetMemberCountForMember(m);
            }
            return cnt;
        }

        /// <summary>
        /// Like the left-edge search, but on a match it adds the member's leaf count minus one,
        /// which gives its rightmost body column. For [A[A1, A2], B], searching for A gives 0 + 2 −
        /// 1 = 1.
        /// </summary>
        private bool GetRightMemberNumberForMember(TablixMembers members, TablixMember member, ref int actCol)
        {
            if (members != null)
            {
                foreach (TablixMember outerMember in members)
                {
                    if (outerMember == member)
                    {
                        actCol += GetMemberCountForMember(outerMember) - 1;
                        return true;
                    }
                    else
                    {
                        if (outerMember.TablixMembers != null)
                        {
                            if (GetRightMemberNumberForMember(outerMember.TablixMembers, member, ref actCol))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            actCol++;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
