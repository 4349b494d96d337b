/*
 * Event handlers that change the row groups of a tablix: adding a child group, moving a group up
 * or down, deleting a group, and opening the tablix properties dialog. Each handler that changes
 * groups starts from the member that GetRowGroupMember returns for SelectedCell. It edits the
 * TablixRowHierarchy member tree and, where needed, the TablixBody rows. On success it rebuilds
 * the designer view through UpdateCornerForHierarchy, CreateChildrens, UpdateParentSize and
 * UpdatePropertyGrid, then marks the layout changed with SetStreamChanged. When GetWizardData
 * returns TableWizardData, adding a group also creates body rows and static header members that
 * track the new group. GetIndexesForMembers maps members to body row indexes for the move command,
 * and UpdateGroupSize rescales a list of integer sizes to a new total.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Objects;
using CyraVex.Types;
using CyraVex.Resources;
using DalnoVo;
using CyraVex.DataEngine;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Forms;
using CyraVex.Client;

namespace CyraVex.Designer.RDLReport.Element
{
	#region TablixElement
	public partial class TablixElement : StyleElement
	{
		/// <summary>
		/// Public static and not readonly, so any code can reassign these values.
		/// </summary>
		public static string TypeName = "Tablix";
		public static int SelectionBorderPixels = 6;

		/// <summary>
		/// Shows the grouping dialog for a new group member named after the tablix plus
		/// "_RowGroup", made unique by the document. Only after OK does it insert the member under
		/// the selected row group member, or at the root when there is none. The hierarchy is not
		/// touched when the dialog is cancelled, although the unique name has already been
		/// requested.
		/// </summary>
		private void mi_AddChildRowGroup(object sender, EventArgs e)
		{
			if (SelectedCell != null && item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null)
				{
					//Get the Parent Member
					TablixMember parentMember = GetRowGroupMember(SelectedCell);
			
					//Set the default group
					TablixMembers parentChildren = null;
                    // MembersCount counts the selected member plus each member GetParentsForMember
                    // collects, and is passed to CreateWizardStyle. ParentRows sums the header
                    // sizes of those collected members, not the selected member's own header.
                    int MembersCount = 0;
                    Unit ParentRows = new Unit(0);

					if (parentMember != null)				
					{
						MembersCount = 1;
						parentChildren = parentMember.TablixMembers;
						if(parentChildren == null)
						{
							// A fresh collection is not yet attached to parentMember; the
							// non-wizard branch below attaches it, otherwise the new member would
							// be lost.
							parentChildren = new TablixMembers();
						}
						List<TablixMember> parents = new List<TablixMember>();
						if(GetParentsForMember(item.TablixRowHierarchy.TablixMembers, parentMember, parents))
						{
							//Calculate the height of all columns till the header
							foreach(TablixMember member in parents)
							{
								MembersCount ++;
								if(member != null && member.TablixHeader != null)
								{
									ParentRows += member.TablixHeader.Size;
								}
							}
						}
					}
					else
					{						
						//It is a root member
						parentChildren = item.TablixRowHierarchy.TablixMembers;
					}
		
					
					TablixMember newMember = new TablixMember();
					newMember.Group = new Grouping();
					string newName = item.Name + "_RowGroup";
					newName = this.ReportLayout.Document.CreateUniqueElementName(newName);
					newMember.Group.Name = newName;
					newMember.TablixMembers = new TablixMembers();
					// The dialog receives newMember itself and fills its Group directly, which is
					// why the header text below is read from newMember.Group after OK.
					object wizardData = GetWizardData();
					TablixGroupingSortingProperties dlg = new TablixGroupingSortingProperties(this.ReportLayout, DataSetName, newMember, true, !(wizardData is TableWizardData), Context as ReportTemplateElementContext, null);
				
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						if (dlg.HeaderVisible)
						{
							//Create a header for new group

							string headerText = "";
							// The header textbox shows the first group expression, or stays empty
							// when the dialog left no expressions.
							if (newMember.Group != null && newMember.Group .GroupExpressions != null && newMember.Group.GroupExpressions.Count >0)
							{
								headerText = newMember.Group .GroupExpressions[0];
							}
							//Create a style
							Style newStyle= CreateWizardStyle(MembersCount);
							newMember.TablixHeader = new TablixHeader();
							newMember.TablixHeader.Size = InsertedColWidth;
							newMember.TablixHeader.CellContents = new CellContents();
                            newMember.TablixHeader.CellContents.ColSpan = 1;
                            newMember.TablixHeader.CellContents.RowSpan = 1;
							newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), headerText, newStyle);
						}

						TablixMember newTableWizardMember = null;
						TableWizardData wizardInfo = null;
						// Wizard tables are handled differently only when a parent member exists;
						// a root-level add always takes the plain branch below.
						if(parentMember != null && wizardData is TableWizardData )
						{
							//should be move the data structure for tablel wizards
							wizardInfo = (wizardData as TableWizardData);
							TablixMember subGroupingMember = null;
							bool bParentFound = false;
							int nLeftIndex = 0;
							// The first child that has a Group is swapped out for the new member
							// and hung beneath it, so the new group sits between the parent and
							// that subgroup. Only the first grouped child is handled, because of
							// the break.
							for(int i= 0; i < parentChildren.Count ; i++)
							{
								if (parentChildren[i].Group != null) //Find subgrouping per definition FirstOrDefault
								{
									subGroupingMember = parentChildren[i];
									// nLeftIndex is filled by GetLeftMemberNumberForMember and is
									// used below as a TablixBody row index.
									bParentFound = GetLeftMemberNumberForMember(item.TablixRowHierarchy.TablixMembers, subGroupingMember, ref nLeftIndex);
									parentChildren[i] = newMember;//Replace with new 
									
									newMember.TablixMembers.Add(subGroupingMember);
									break;
								}
							}
							newTableWizardMember = subGroupingMember;
							// When the parent has no grouped child, the new member takes over all
							// of the parent's current children and becomes the parent's only
							// child.
							if(subGroupingMember == null) //Find cells of row 
							{
								bParentFound = GetLeftMemberNumberForMember(item.TablixRowHierarchy.TablixMembers, parentMember,ref nLeftIndex);
								TablixMembers currentMembers = parentMember.TablixMembers;
								parentMember.TablixMembers = new TablixMembers();
								parentMember.TablixMembers.Add(newMember);
								newMember.TablixMembers = currentMembers;
								
							}
							// The new body row goes before the found row when group headers are
							// shown and after it otherwise. For example, with nLeftIndex 3 it is
							// inserted at index 3 or 4.
							if(bParentFound && item.TablixBody!= null && item.TablixBody.TablixRows!= null)
							{
								//Get Row of found member
								TablixRow foundRow = item.TablixBody.TablixRows[nLeftIndex];
								TablixRow newRow = new TablixRow();
								newRow.TablixCells = new TablixCells();
								newRow.Height  = InsertedRowHeight;
								if (wizardInfo.ShowGroupHeaders)
								{
									item.TablixBody.TablixRows.Insert(nLeftIndex,newRow);
								}
								else
									item.TablixBody.TablixRows.Insert(nLeftIndex + 1, newRow);
								// Each new cell copies ColSpan, RowSpan and the textbox Style of
								// the matching cell in the found row, but gets an empty textbox
								// with a new unique name. This keeps the column layout of the new
								// row identical to its neighbour.
								for (int c = 0; c < foundRow.TablixCells .Count; c++)
								{
									TablixCell origCell = foundRow.TablixCells[c];
									TablixCell newCell = new TablixCell();
									if(origCell.CellContents != null)
									{
										newCell.CellContents = new CellContents();
										newCell.CellContents.ColSpan = origCell.CellContents.ColSpan;
                                        newCell.CellContents.RowSpan = origCell.CellContents.RowSpan;
										Style newStyle= origCell.CellContents.ReportItem .Style;
										newCell.CellContents.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),"", newStyle);
									}
									newRow.TablixCells.Add(newCell);
								}
							}
						}
						else
						{
							// Non-wizard case: every existing child is moved, in order, under the
							// new member, which then becomes the only child. For example, children
							// [A, B] become [New] with New holding [A, B].
							while(parentChildren.Count > 0)
							{
								newMember.TablixMembers.Add(parentChildren[0]);
								parentChildren.RemoveAt(0);
							}
							parentChildren.Add(newMember);
							if (parentMember != null && parentMember.TablixMembers == null)
							{
								parentMember.TablixMembers = parentChildren;
							}
						}
						// Only a new header widens the row header area. ParentRows now includes
						// the new header's size, and IncreaseHeaders starts from the root with
						// zero indent and member number.
						if(newMember.TablixHeader != null)
						{
							ParentRows += newMember.TablixHeader.Size;
							Unit leftIndents = new Unit(0);
							int leftMemberNumber =0;
							IncreaseHeaders(item.TablixRowHierarchy.TablixMembers, newMember, leftIndents, ParentRows, InsertedColWidth, leftMemberNumber, MembersCount);//Erweiterung
						}
						if(wizardInfo != null)
						{
						    // The subgroup that was pushed down is located again by
						    // GetParentForMember, which returns its containing collection and
						    // writes its index into oldSize. CopyMember then receives either that
						    // index or the next one, the same before/after choice as the row
						    // insertion above.
						    if(newTableWizardMember != null)//Move Down Collection
							{
								int oldSize = -1;
								TablixMembers parent = GetParentForMember(item.TablixRowHierarchy.TablixMembers, newTableWizardMember, ref oldSize);
								newTableWizardMember = GetAdjacentGroupMember(parent,newTableWizardMember);
								
								if(wizardInfo.ShowGroupHeaders)
								{
									CopyMember(null, parent, oldSize, newTableWizardMember);
								}
								else
								{
									CopyMember(null, parent, oldSize + 1, newTableWizardMember);
								}
							}
							else if(parentMember != null)
							{
								// With no grouped child, a group-less header member with an empty
								// textbox is added to the parent. It goes first when
								// ShowGroupHeaders is set and last otherwise, matching the
								// position of the inserted body row.
								Style newStyle= CreateWizardStyle(MembersCount);
								TablixMember newHeader= new TablixMember();
							    newHeader.TablixHeader = new TablixHeader();
								newHeader.TablixHeader.Size = InsertedColWidth;
								newHeader.TablixHeader.CellContents = new CellContents();
                                newHeader.TablixHeader.CellContents.ColSpan = 1;
                                newHeader.TablixHeader.CellContents.RowSpan = 1;
								newHeader.TablixHeader.CellContents.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),"", newStyle);
								if (wizardInfo.ShowGroupHeaders)
								{
									parentMember.TablixMembers.Insert(0, newHeader);
								}
								else
									parentMember.TablixMembers.Add(newHeader);
								
						
								TablixMember newMemberHeader = newMember;
								TablixMember newParentHeader = newHeader;
						
								// Walks down the chain of first children that carry headers
								// beneath the new member and builds a matching chain of group-less
								// header members under newHeader. Each level copies the header
								// size and, where available, the textbox style of its counterpart.
								// The chain stops at the first level whose first child has no
								// header.
								while(newMemberHeader.TablixMembers != null && newMemberHeader.TablixMembers.Count > 0 && newMemberHeader.TablixMembers[0].TablixHeader != null)
								{
                                        TablixMember member = newMemberHeader.TablixMembers[0];
                                        if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem != null)
                                        {
                                            newStyle = member.TablixHeader.CellContents.ReportItem.Style;
                                        }
                                        TablixMember newLowerHeader = new TablixMember();
                                        newLowerHeader.TablixHeader = new TablixHeader();
                                        newLowerHeader.TablixHeader.Size = member.TablixHeader.Size;
                                        newLowerHeader.TablixHeader.CellContents = new CellContents();
                                        newLowerHeader.TablixHeader.CellContents.ColSpan = 1;
                                        newLowerHeader.TablixHeader.CellContents.RowSpan = 1;
                                        newLowerHeader.TablixHeader.CellContents.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", newStyle);

                                        newParentHeader.TablixMembers = new TablixMembers();
                                        newParentHeader.TablixMembers.Add(newLowerHeader);

                                        newParentHeader = newLowerHeader;
                                        newMemberHeader = member;
                                    }
								
							}
							
							
						}
						
						// Refresh order: the hierarchy is already final here, so the corner, child
						// elements, sizes and property grid are rebuilt from it before the layout
						// is flagged as changed.
						UpdateCornerForHierarchy();
						CreateChildrens();
						UpdateParentSize(true,false);
						UpdatePropertyGrid();
						this.ReportLayout.SetStreamChanged();
					}
				}
		}

        /// <summary>
        /// Returns true only when the selected member has a Group and the last member collected by
        /// GetParentsForMember also has a Group. On false, parent and child may already hold
        /// partial results and must not be used.
        /// </summary>
        private bool PrepareMoveRowGroupUp(ref TablixMember parent, ref TablixMember child)
        {
            if (SelectedCell != null && item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null)
            {
                child = GetRowGroupMember(SelectedCell);
                if (child != null && child.Group != null)
                {
                    List<TablixMember> parents = new List<TablixMember>();
                    if (GetParentsForMember(item.TablixRowHierarchy.TablixMembers, child, parents) &&
                        parents.Count > 0)
                    {
                        parent = parents[parents.Count - 1];
                        if (parent.Group != null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the selected grouped member as parent and its first direct child that has a Group
        /// as child. Both then go to MoveRowGroupUp, which swaps their contents, so up and down
        /// differ only in which pair is chosen.
        /// </summary>
        private bool PrepareMoveRowGroupDown(ref TablixMember parent, ref TablixMember child)
        {
            if (SelectedCell != null && item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null)
            {
                parent = GetRowGroupMember(SelectedCell);
                
                if (parent != null && parent.Group != null && parent.TablixMembers != null)
                {
                    foreach (TablixMember sibling in parent.TablixMembers)
                    {
                        if (sibling.Group != null)
                        {
                            child = sibling;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Assigns every member a TablixBody row index in depth-first order. Each leaf consumes one
        /// index, and a member with children gets the index current when it is reached, which is
        /// the row of its first leaf. For example, roots [A(B, C), D] give A=0, B=0, C=1, D=2.
        /// Dictionary.Add throws if a member occurs twice.
        /// </summary>
        private void GetIndexesForMembers(TablixMembers members, Dictionary<TablixMember, int> indexes, ref int actIndex)
        {
            if (members == null)
            {
                return;
            }
            foreach (TablixMember member in members)
            {
                if (member.TablixMembers != null)
                {
                    indexes.Add(member, actIndex);
                    GetIndexesForMembers(member.TablixMembers, indexes, ref actIndex);
                }
                else
                {
                    indexes.Add(member, actIndex);
                    actIndex = actIndex + 1;
                }
            }
        }


        /// <summary>
        /// Swaps the groups of two members by exchanging their Group and SortExpressions objects,
        /// then patches the textbox values that display the group expressions. pName and cName are
        /// taken from the first group expression of each member before the swap.
        /// </summary>
        private void MoveRowGroupUp(TablixMember parent, TablixMember child)
        {
            string pName = "";
            string cName = "";
            if (parent.Group != null && parent.Group.GroupExpressions != null && parent.Group.GroupExpressions.Count > 0)
            {
                pName = parent.Group.GroupExpressions[0];
            }

            if (child.Group != null && child.Group.GroupExpressions != null && child.Group.GroupExpressions.Count > 0)
            {
                cName = child.Group.GroupExpressions[0];
            }

            Grouping tmpGrouping = parent.Group;
            parent.Group = child.Group;
            child.Group = tmpGrouping;

            Sorting tmpSorting = parent.SortExpressions;
            parent.SortExpressions = child.SortExpressions;
            child.SortExpressions = tmpSorting;

            Dictionary<TablixMember, int> indexes = new Dictionary<TablixMember, int>();
            int actIndex = 0;
            GetIndexesForMembers(item.TablixRowHierarchy.TablixMembers, indexes, ref actIndex);

            int pIndex = -1;
            int cIndex = -1;

            if (item.TablixBody != null && item.TablixBody.TablixRows != null)
            {
                // For each direct child of the parent that has a row index, textboxes in that body
                // row whose value equals the parent's old expression get the child's old
                // expression. The column of the last such match is stored in pIndex.
                for (int i = 0; i < parent.TablixMembers.Count; i++)
                {
                    TablixMember member = parent.TablixMembers[i];
                    if (indexes.ContainsKey(member))
                    {
                        int rowIndex = indexes[member];

                        TablixRow row = item.TablixBody.TablixRows[rowIndex];
                        for (int j = 0; j < row.TablixCells.Count; j++)
                        {
                            TablixCell cell = row.TablixCells[j];
                            if (cell.CellContents != null && cell.CellContents.ReportItem != null)
                            {
                                Textbox tb = cell.CellContents.ReportItem as Textbox;
                                if (tb != null && tb.Value == pName)
                                {
                                    tb.Value = cName;
                                    pIndex = j;
                                }
                            }
                        }
                    }
                }

                if (child.TablixMembers != null)
                {
                    // The reverse replacement, applied to the rows of the child's direct children,
                    // records the matching column in cIndex.
                    for (int i = 0; i < child.TablixMembers.Count; i++)
                    {
                        TablixMember member = child.TablixMembers[i];
                        if (indexes.ContainsKey(member))
                        {
                            int rowIndex = indexes[member];

                            TablixRow row = item.TablixBody.TablixRows[rowIndex];
                            for (int j = 0; j < row.TablixCells.Count; j++)
                            {
                                TablixCell cell = row.TablixCells[j];
                                if (cell.CellContents != null && cell.CellContents.ReportItem != null)
                                {
                                    Textbox tb = cell.CellContents.ReportItem as Textbox;
                                    if (tb != null && tb.Value == cName)
                                    {
                                        tb.Value = pName;
                                        cIndex = j;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Only applies when both columns were found, the tablix came from the table wizard,
            // and the first root member is static (no Group). In that case row 0 holds column
            // headers, and the header texts of the two columns are exchanged.
            if (pIndex != -1 && cIndex != -1 &&
                GetWizardData() is TableWizardData &&
                item.TablixRowHierarchy.TablixMembers != null &&
                item.TablixRowHierarchy.TablixMembers.Count > 0 &&
                item.TablixRowHierarchy.TablixMembers[0].Group == null &&
                item.TablixBody != null &&
                item.TablixBody.TablixRows != null &&
                item.TablixBody.TablixRows.Count > 0)
            {
                // column headers
                TablixRow hrow = item.TablixBody.TablixRows[0];
                if (pIndex < hrow.TablixCells.Count && cIndex < hrow.TablixCells.Count)
                {
                    TablixCell pCell = hrow.TablixCells[pIndex];
                    TablixCell cCell = hrow.TablixCells[cIndex];
                    if (pCell.CellContents != null && pCell.CellContents.ReportItem != null &&
                        cCell.CellContents != null && cCell.CellContents.ReportItem != null)
                    {
                        Textbox pTb = pCell.CellContents.ReportItem as Textbox;
                        Textbox cTb = cCell.CellContents.ReportItem as Textbox;
                        if (pTb != null && cTb != null)
                        {
                            string tmp = pTb.Value;
                            pTb.Value = cTb.Value;
                            cTb.Value = tmp;
                        }
                    }
                }
            }

            // Both header texts are read before either is written, so the second write uses the
            // original value rather than the one just assigned.
            if (parent.TablixHeader != null && parent.TablixHeader.CellContents != null && parent.TablixHeader.CellContents.ReportItem != null)
            {
                Textbox tb = parent.TablixHeader.CellContents.ReportItem as Textbox;
                if (tb != null)
                {
                    pName = tb.Value;
                }
            }

            if (child.TablixHeader != null && child.TablixHeader.CellContents != null && child.TablixHeader.CellContents.ReportItem != null)
            {
                Textbox tb = child.TablixHeader.CellContents.ReportItem as Textbox;
                if (tb != null)
                {
                    cName = tb.Value;
                }
            }
            if (parent.TablixHeader != null && parent.TablixHeader.CellContents != null && parent.TablixHeader.CellContents.ReportItem != null)
            {
                Textbox tb = parent.TablixHeader.CellContents.ReportItem as Textbox;
                if (tb != null)
                {
                    tb.Value = cName;
                }
            }

            if (child.TablixHeader != null && child.TablixHeader.CellContents != null && child.TablixHeader.CellContents.ReportItem != null)
            {
                Textbox tb = child.TablixHeader.CellContents.ReportItem as Textbox;
                if (tb != null)
                {
                    tb.Value = pName;
                }
            }

            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Does nothing when the selection is not a grouped member with a grouped member above it.
        /// </summary>
        private void mi_RowGroupUp(object sender, EventArgs e)
        {
            TablixMember parent = null;
            TablixMember child = null;

            if(PrepareMoveRowGroupUp(ref parent, ref child))
            {
                MoveRowGroupUp(parent, child);
            }
        }

        private void mi_RowGroupDown(object sender, EventArgs e)
        {
            TablixMember parent = null;
            TablixMember child = null;

            // Calls MoveRowGroupUp on purpose: the swap is symmetric, so moving the parent's group
            // down is the same as moving the child's group up.
            if (PrepareMoveRowGroupDown(ref parent, ref child))
            {
                MoveRowGroupUp(parent, child);
            }
        }

		/// <summary>
		/// A member with a header is removed by deleting its header column from the row hierarchy,
		/// and nothing happens unless PrepareDeleteColumnFromRowHierarchy finds it. A member
		/// without a header is removed from its parent collection, and its children are spliced in
		/// at its old position.
		/// </summary>
		private void mi_DeleteRowGroup(object sender, EventArgs e)
		{
			if (SelectedCell != null && item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null)
			{
				//Get the Corner Member of selected Textbox
				TablixMember member = GetRowGroupMember(SelectedCell);
				
				if (member != null)
				{
					if (member.TablixHeader != null)
					{

                        // Falls back to the selected cell when the header has no report item.
                        // Visibility references are only removed for a header textbox.
                        ReportItem cornerItem = SelectedCell;
						if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem != null)
						{
							cornerItem = member.TablixHeader.CellContents.ReportItem;
							RemoveVisibilityReference(cornerItem.Name);
						}
						
						Unit left = new Unit(0);
						Unit size = new Unit(0);
						bool bFound = false;
						// left and size locate the header column to delete.
						// DeleteHeadersFromHierarchy starts at depth zero from the root members.
						PrepareDeleteColumnFromRowHierarchy(cornerItem, ref left, ref size, ref bFound);
						if(bFound)
						{
							Unit depth = new Unit(0);
							DeleteHeadersFromHierarchy(item.TablixRowHierarchy.TablixMembers, left, size, depth);
							
							UpdateCornerForHierarchy();
							CreateChildrens();
							UpdateParentSize(true,false);

							UpdatePropertyGrid();
							this.ReportLayout.SetStreamChanged();
						}

					}
					else
					{
						int deleteIndex = 0;
						// deleteIndex receives the member's position within the returned
						// collection.
						TablixMembers deleteMembers = GetParentForMember(item.TablixRowHierarchy.TablixMembers, member, ref deleteIndex);
						deleteMembers.RemoveAt(deleteIndex);
						if(member.TablixMembers!= null) //Insert all Child members with DataGroupings at his position
						{
							// Children keep their order. For example, [X, M(a, b), Y] becomes [X,
							// a, b, Y].
							for (int i = 0;i < member.TablixMembers.Count; i ++)
							{
								deleteMembers.Insert(deleteIndex +i, member.TablixMembers[i]);
							}
						}
						UpdateCornerForHierarchy();
						CreateChildrens();
						UpdateParentSize(true,false);

						UpdatePropertyGrid();
						this.ReportLayout.SetStreamChanged();
					}
				}
			}
		}
		/// <summary>
		/// Resizes the integers in group in place so they follow a change of total from oldSize to
		/// newSize, with no entry falling below 2. Returns false only for a null or empty list, and
		/// true without changes when the sizes are equal.
		/// </summary>
		private bool UpdateGroupSize(List<int> group, int oldSize, int newSize)
		{
			if (group == null || group.Count == 0)
				return false;

			int delta = newSize - oldSize;
			int minSize = 2;

			if (group.Count == 1 && delta != 0)
			{
				// A single entry simply takes the whole delta. For example, 5 with old 10 and new
				// 3 gives -2, which is clamped to 2.
				double newValue = group[0]+ delta;
				
				if (newValue < minSize)
					newValue = minSize;
				group[0] = System.Convert.ToInt32(newValue);
				return true;
			}

			if (delta != 0)
			{
				double oldInternalSize = 0;
				// Totals below 1 are treated as 1 to avoid dividing by zero.
				double oldGroupSize = Convert.ToDouble(oldSize < 1 ? 1: oldSize);
				double newGroupSize = Convert.ToDouble(newSize < 1 ? 1 : newSize);

				double inMinSize = Convert.ToDouble(minSize);

				// Every entry but the last is scaled by newSize/oldSize, and the last takes
				// whatever remains of the new total. For example, [10, 20] going from 30 to 60
				// gives 10*60/30=20, then 60-20=40, so [20, 40]. oldInternalSize adds up the
				// unrounded, clamped values. Convert.ToInt32 rounds halves to the nearest even
				// number.
				for(int i=0; i< group.Count; i++)
				{
					double newValue = Convert.ToDouble(group[i]);

					if (i == group.Count-1)
					{
						newValue = newGroupSize - oldInternalSize; //Rest the wired rounding errors
					}
					else
					{
						newValue = newValue * newGroupSize / oldGroupSize;
					}
					if (newValue < inMinSize)
						newValue = inMinSize;
					group[i] = System.Convert.ToInt32(newValue);
					oldInternalSize += newValue;
				}
				return true;
			}
			return true;
		}

		private void mi_TablixProperties(object sender, EventArgs e)
		{
			// The dialog works on item directly; only OK marks the layout as changed.
			TablixProperties props = new TablixProperties(item, this.ReportLayout);
			if (props.ShowDialog() == DialogResult.OK)
			{
				this.ReportLayout.SetStreamChanged();
			}
		}
	}
	#endregion
}
