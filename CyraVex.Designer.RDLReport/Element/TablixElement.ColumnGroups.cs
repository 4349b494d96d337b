/*
 * Edits the column and row group hierarchies of a tablix in response to designer menu actions:
 * adding parent or child groups, swapping a group with its neighbour, deleting a group and editing
 * row group properties. Each editing handler first resolves the group member behind the selected
 * cell and runs the grouping dialog where one is involved. It then rewrites the TablixMember tree,
 * and the add handlers use IncreaseHeaders to widen the headers of other branches by the same
 * amount. Structural edits then call UpdateCornerForHierarchy, CreateChildrens and
 * UpdateParentSize before refreshing the property grid and marking the layout stream changed. The
 * group swap only refreshes the property grid and marks the stream changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CyraVex.Designer.Controls.Unit;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReportLayout;

namespace CyraVex.Designer.RDLReport.Element
{
	public partial class TablixElement : StyleElement
	{
		/// <summary>
		/// Find in hierarchy header's size, where offset > actOffset and increase size
		/// </summary>
		private void IncreaseHeaders(TablixMembers members, TablixMember newMember, Unit actOffset, Unit offset, Unit size,
			int actHierarchyIndex, int hierarchyIndex)
		{
			// Walks the sibling list recursively, carrying in actOffset the summed header sizes
			// above the current level. Every header that reaches the insertion offset grows by
			// size unless its subtree holds newMember, in which case the walk descends instead.
			// Example: with offset 2cm, a sibling whose header starts at 0 and is 2cm deep
			// satisfies 0+2 >= 2 and is widened. One only 1cm deep fails, and the walk continues
			// into its children with actOffset 1cm. newMember itself is skipped at every level.
			if (members == null)
			{
				// A null collection ends that branch of the recursion, so leaf members can be
				// passed down without checks.
				return;
			}
			for (int i = 0; i < members.Count; i++)
			{
				TablixMember member = members[i];

				if (member != newMember)
				{
					if (member.TablixHeader != null)
					{
						// The two tests amount to actOffset + size >= offset: the header covers
						// the insertion offset or ends exactly on it.
						if ((actOffset + member.TablixHeader.Size == offset) ||
							(actOffset + member.TablixHeader.Size > offset))
						{
							//IS in the row
							if (!hierarchyContainsMember(member.TablixMembers, newMember))
							{
								// Only branches that do not hold newMember grow here; on
								// newMember's own branch its new header already supplies the added
								// size.
								member.TablixHeader.Size += size;
							}
							else
							{
								IncreaseHeaders(member.TablixMembers, newMember, actOffset + member.TablixHeader.Size, offset, size,
									actHierarchyIndex + 1, hierarchyIndex);
							}
						}
						else
						{
							// This header ends above the insertion offset, so the search moves one
							// level deeper with actOffset advanced past it.
							IncreaseHeaders(member.TablixMembers, newMember, actOffset + member.TablixHeader.Size, offset, size,
								actHierarchyIndex + 1, hierarchyIndex);
						}
					}
					else if ((actOffset == offset && actHierarchyIndex == hierarchyIndex) ||
						member.TablixMembers == null)
					{
						//IS in the row, the working header is null
						if (!hierarchyContainsMember(member.TablixMembers, newMember))
						{
							// A headerless member at the insertion depth, or a leaf, gets a fresh
							// header of exactly the inserted size with an empty textbox styled for
							// hierarchyIndex, filling the gap beside the new group's header.
							Style style = CreateWizardStyle(
								hierarchyIndex);

							member.TablixHeader = new TablixHeader();
							member.TablixHeader.Size = size;
							member.TablixHeader.CellContents = new CellContents();
							member.TablixHeader.CellContents.ColSpan = 1;
							member.TablixHeader.CellContents.RowSpan = 1;
							member.TablixHeader.CellContents.ReportItem = CreateTextBox(
								ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
								"", style);

						}
						else
						{
							// This member's subtree holds newMember, so no header is created here;
							// a headerless member adds nothing to actOffset, and only the depth
							// counter rises.
							IncreaseHeaders(member.TablixMembers, newMember, actOffset, offset, size,
								actHierarchyIndex + 1, hierarchyIndex);
						}
					}
					else
					{
						// Neither at the target depth nor a leaf: descend, again without advancing
						// actOffset since this member has no header.
						IncreaseHeaders(member.TablixMembers, newMember, actOffset, offset, size,
							actHierarchyIndex + 1, hierarchyIndex);
					}
				}
			}
		}

		#region Columngroup funcionality

		/// <summary>
		/// Wraps the selected column group, together with all of its siblings, in a new group
		/// member. parentIndex counts the selected member's ancestors and stepSize sums their
		/// header sizes; both position the new header in IncreaseHeaders and pick its wizard style.
		/// Example: two ancestors with 1cm and 0.5cm headers give parentIndex 2 and stepSize 1.5cm.
		/// With no group behind the cell, the new group wraps the whole top level with stepSize 0.
		/// </summary>
		private void mi_AddParentColumnGroup(object sender, EventArgs e)
		{
			if (SelectedCell != null && item.TablixColumnHierarchy != null &&
				item.TablixColumnHierarchy.TablixMembers != null)
			{
				TablixMember member = GetColumnGroupMember(SelectedCell);
				TablixMembers parent = null;
				int parentIndex = 0;
				Unit stepSize = new Unit(0);

				if (member != null)
				{
					//Ha meg van a Group elem, frissitem
					int index = -1;
					// index is filled by the call, but only the containing collection is used
					// here.
					parent = GetParentForMember(item.TablixColumnHierarchy.TablixMembers, member, ref index);
					
					List<TablixMember> parents = new List<TablixMember>();
					if (GetParentsForMember(item.TablixColumnHierarchy.TablixMembers,
						member, parents))
					{
						foreach (TablixMember parentMember in parents)
						{
							parentIndex++;
							if (parentMember != null && parentMember.TablixHeader != null)
							{
								stepSize += parentMember.TablixHeader.Size;
							}
						}
					}
				}
				else
				{
					parent = item.TablixColumnHierarchy.TablixMembers;
				}

				// newMember is attached to the tree only after the dialog returns OK, so Cancel
				// leaves the hierarchy untouched.
				TablixMember newMember = new TablixMember();
				newMember.Group = new Grouping();

				string newName = item.Name + "_ColumnGroup";
				newName = ReportLayout.Document.CreateUniqueElementName(newName);
				newMember.Group.Name = newName;

				newMember.TablixMembers = new TablixMembers();

				// The dialog edits newMember in place; its group expressions are read back
				// afterwards for the header text.
				TablixGroupingSortingProperties dlg = new TablixGroupingSortingProperties(ReportLayout,
					DataSetName, newMember, false, true,
					Context as ReportTemplateElementContext, null);

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (dlg.HeaderVisible)
					{
						string expressionText = "";
						if (newMember.Group != null && newMember.Group.GroupExpressions != null &&
							newMember.Group.GroupExpressions.Count > 0)
						{
							// Only the first group expression becomes the header textbox value.
							expressionText = newMember.Group.GroupExpressions[0];
						}

						Style style = CreateWizardStyle(
							parentIndex);

						newMember.TablixHeader = new TablixHeader();
						// Column headers are stacked vertically, so the header depth is a row
						// height.
						newMember.TablixHeader.Size = InsertedRowHeight;
						newMember.TablixHeader.CellContents = new CellContents();
						newMember.TablixHeader.CellContents.ColSpan = 1;
						newMember.TablixHeader.CellContents.RowSpan = 1;
						newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(
							ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
							expressionText, style);
					}

					// Moves every sibling, in order, under newMember; afterwards the collection
					// contains newMember alone.
					while (parent.Count > 0)
					{
						newMember.TablixMembers.Add(parent[0]);
						parent.RemoveAt(0);
					}

					parent.Add(newMember);
					
					// Without a header the new group takes no space, so no other header needs to
					// grow.
					if (newMember.TablixHeader != null)
					{
						Unit offset = new Unit(0);
						int i = 0;

						IncreaseHeaders(item.TablixColumnHierarchy.TablixMembers, newMember, offset, stepSize,
							InsertedRowHeight, i, parentIndex);
					}

					// These rebuild steps run after the tree edit so that the corner, child
					// elements and parent size reflect the new hierarchy.
					UpdateCornerForHierarchy();
					CreateChildrens();

					UpdateParentSize(true, false);
					UpdatePropertyGrid();
					ReportLayout.SetStreamChanged();
				}
			}
		}

		/// <summary>
		/// Inserts a new group between the selected column group and its children. parentIndex
		/// starts at 1 and adds one per ancestor, so the new member is styled one level deeper than
		/// in the parent-group case. With no selected group, the new member wraps the top-level
		/// collection instead.
		/// </summary>
		void mi_AddChildColumnGroup(object sender, EventArgs e)
		{
			if (SelectedCell != null && item.TablixColumnHierarchy != null &&
				item.TablixColumnHierarchy.TablixMembers != null)
			{
				TablixMember member = GetColumnGroupMember(SelectedCell);
				TablixMembers parent = null;
				int parentIndex = 0;
				Unit stepSize = new Unit(0);

				if (member != null)
				{
					//Ha meg van a Group elem, frissitem
					parentIndex = 1;
					parent = member.TablixMembers;

					List<TablixMember> parents = new List<TablixMember>();
					if (GetParentsForMember(item.TablixColumnHierarchy.TablixMembers,
						member, parents))
					{
						foreach (TablixMember parentMember in parents)
						{
							parentIndex++;
							if (parentMember != null && parentMember.TablixHeader != null)
							{
								stepSize += parentMember.TablixHeader.Size;
							}
						}
					}
				}
				else
				{
					parent = item.TablixColumnHierarchy.TablixMembers;
				}

				TablixMember newMember = new TablixMember();
				newMember.Group = new Grouping();

				string newName = item.Name + "_ColumnGroup";
				newName = ReportLayout.Document.CreateUniqueElementName(newName);
				newMember.Group.Name = newName;

				newMember.TablixMembers = new TablixMembers();

				TablixGroupingSortingProperties dlg = new TablixGroupingSortingProperties(ReportLayout,
					DataSetName, newMember, false, true,
					Context as ReportTemplateElementContext, null);

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (dlg.HeaderVisible)
					{
						string expressionText = "";
						if (newMember.Group != null && newMember.Group.GroupExpressions != null &&
							newMember.Group.GroupExpressions.Count > 0)
						{
							expressionText = newMember.Group.GroupExpressions[0];
						}

						Style style = CreateWizardStyle(
							parentIndex);

						newMember.TablixHeader = new TablixHeader();
						newMember.TablixHeader.Size = InsertedRowHeight;
						newMember.TablixHeader.CellContents = new CellContents();
						newMember.TablixHeader.CellContents.ColSpan = 1;
						newMember.TablixHeader.CellContents.RowSpan = 1;
						newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(
							ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
							expressionText, style);
					}

					// A selected member without children gets an empty collection, so the new
					// group becomes its only child.
					if (parent == null)
					{
						member.TablixMembers = new TablixMembers();
						parent = member.TablixMembers;
					}

					while (parent.Count > 0)
					{
						newMember.TablixMembers.Add(parent[0]);
						parent.RemoveAt(0);
					}

					parent.Add(newMember);

					if (newMember.TablixHeader != null)
					{
						// stepSize is pushed past the new header itself, so IncreaseHeaders
						// matches headers reaching down to the bottom of the new header. Example:
						// ancestors totalling 1cm and a 0.6cm new header give an offset of 1.6cm.
						stepSize += newMember.TablixHeader.Size;

						Unit newOffset = new Unit(0);
						int i = 0;

						IncreaseHeaders(item.TablixColumnHierarchy.TablixMembers, newMember, newOffset, stepSize,
							InsertedRowHeight, i, parentIndex);
					}

					UpdateCornerForHierarchy();
					CreateChildrens();

					UpdateParentSize(true, false);
					UpdatePropertyGrid();
					ReportLayout.SetStreamChanged();
				}
			}
		}

		/// <summary>
		/// Resolves the pair for an upward swap: child is the group of the selected cell and parent
		/// is the last entry of its ancestor list. Both must carry a Group; otherwise false is
		/// returned and nothing is swapped.
		/// </summary>
		private bool PrepareMoveColumnGroupUp(ref TablixMember parent, ref TablixMember child)
		{
			if (SelectedCell != null && item.TablixColumnHierarchy != null &&
				item.TablixColumnHierarchy.TablixMembers != null)
			{
				child = GetColumnGroupMember(SelectedCell);

				if (child != null && child.Group != null)
				{
					List<TablixMember> parents = new List<TablixMember>();
					if (GetParentsForMember(item.TablixColumnHierarchy.TablixMembers,
						child, parents))
					{
						if (parents.Count > 0)
						{
							parent = parents[parents.Count - 1];
							if (parent.Group != null)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Resolves the pair for a downward swap: parent is the selected group and child is its
		/// first child member that has a Group, so children without a group are skipped.
		/// </summary>
		private bool PrepareMoveColumnGroupDown(ref TablixMember parent, ref TablixMember child)
		{
			if (SelectedCell != null && item.TablixColumnHierarchy != null &&
				item.TablixColumnHierarchy.TablixMembers != null)
			{
				parent = GetColumnGroupMember(SelectedCell);

				if (parent != null && parent.Group != null && parent.TablixMembers != null)
				{
					// Inside this loop, item names the child member and hides the tablix field of
					// the same name.
					foreach (TablixMember item in parent.TablixMembers)
					{
						if (item.Group != null)
						{
							child = item;
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Exchanges Group and SortExpressions between two members while the members, their headers
		/// and their children stay in place, so moving up or down is the same swap seen from either
		/// side. Header texts are swapped too. Each text is the first group expression taken before
		/// the swap, replaced by the header textbox's current value when such a textbox exists.
		/// </summary>
		private void MoveColumnGroupUp(TablixMember parent, TablixMember child)
		{
			string oldParentExpression = "";
			string oldChildExpression = "";

			if (parent.Group != null && parent.Group.GroupExpressions != null && parent.Group.GroupExpressions.Count > 0)
			{
				oldParentExpression = parent.Group.GroupExpressions[0];
			}

			if (child.Group != null && child.Group.GroupExpressions != null && child.Group.GroupExpressions.Count > 0)
			{
				oldChildExpression = child.Group.GroupExpressions[0];
			}

			// Swapping whole Grouping objects moves names, expressions and any other grouping
			// settings together.
			Grouping grouping = parent.Group;
			parent.Group = child.Group;
			child.Group = grouping;

			Sorting sorting = parent.SortExpressions;
			parent.SortExpressions = child.SortExpressions;
			child.SortExpressions = sorting;

			// Both texts are read before either textbox is written, since writing first would
			// overwrite a value still needed for the other header.
			if (parent.TablixHeader != null && parent.TablixHeader.CellContents != null &&
				parent.TablixHeader.CellContents.ReportItem != null)
			{
				Textbox text = parent.TablixHeader.CellContents.ReportItem as Textbox;
				if (text != null)
				{
					oldParentExpression = text.Value;
				}
			}

			if (child.TablixHeader != null && child.TablixHeader.CellContents != null &&
				child.TablixHeader.CellContents.ReportItem != null)
			{
				Textbox text = child.TablixHeader.CellContents.ReportItem as Textbox;
				if (text != null)
				{
					oldChildExpression = text.Value;
				}
			}

			// Example: the parent header shows "=A" and the child has no header; the parent
			// textbox then receives the child's original first group expression.
			if (parent.TablixHeader != null && parent.TablixHeader.CellContents != null &&
				parent.TablixHeader.CellContents.ReportItem != null)
			{
				Textbox text = parent.TablixHeader.CellContents.ReportItem as Textbox;
				if (text != null)
				{
					text.Value = oldChildExpression;
				}
			}

			if (child.TablixHeader != null && child.TablixHeader.CellContents != null &&
				child.TablixHeader.CellContents.ReportItem != null)
			{
				Textbox text = child.TablixHeader.CellContents.ReportItem as Textbox;
				if (text != null)
				{
					text.Value = oldParentExpression;
				}
			}

			// Only the property grid and stream flag are refreshed, since the tree shape and
			// header sizes do not change.
			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		void mi_ColumnGroupUp(object sender, EventArgs e)
		{
			TablixMember parent = null;
			TablixMember child = null;

			// Nothing happens unless the selected group has a grouped parent.
			if (PrepareMoveColumnGroupUp(ref parent, ref child))
			{
				MoveColumnGroupUp(parent, child);
			}
		}

		void mi_ColumnGroupDown(object sender, EventArgs e)
		{
			TablixMember parent = null;
			TablixMember child = null;

			if (PrepareMoveColumnGroupDown(ref parent, ref child))
			{
				// The swap is symmetric, so the up routine also serves the downward move with the
				// pair resolved the other way.
				MoveColumnGroupUp(parent, child);
			}
		}

		/// <summary>
		/// Deletes the group behind the selected cell. A member with a header is removed through
		/// its header's textbox, which locates the header band in the column hierarchy. A
		/// headerless member is spliced out so that its children take its place.
		/// </summary>
		void mi_DeleteColumnGroup(object sender, EventArgs e)
		{
			if (SelectedCell != null && item.TablixColumnHierarchy != null &&
				item.TablixColumnHierarchy.TablixMembers != null)
			{
				TablixMember member = GetColumnGroupMember(SelectedCell);

				if (member != null)
				{
					if (member.TablixHeader != null)
					{
						//A member tenyleges elem a header, ezzel keresem meg a 
						//hierarchiaban.
						ReportItem reportItem = SelectedCell;
						if (member.TablixHeader.CellContents != null &&
							member.TablixHeader.CellContents.ReportItem != null)
						{
							reportItem = member.TablixHeader.CellContents.ReportItem;
							// Visibility settings that refer to the header textbox by name are
							// cleared before it is removed.
							RemoveVisibilityReference(reportItem.Name);
						}

						//Be kell hozni a sormagassagokat, ahol toroljuk, es azon beluli oszlopokat
						Unit offset = new Unit(0);
						Unit yOffset = new Unit(0);
						bool ok = false;
						// ok stays false when the header cannot be located, and then nothing is
						// deleted or refreshed.
						PrepareDeleteRowFromColumnHierarchy(reportItem, ref offset, ref yOffset, ref ok);

						if (ok == true)
						{
							Unit actOffset = new Unit(0);
							DeleteHeadersFromHierarchy(item.TablixColumnHierarchy.TablixMembers, offset, yOffset,
								actOffset);

							UpdateCornerForHierarchy();
							CreateChildrens();
							UpdateParentSize(true, false);
							UpdatePropertyGrid();
							ReportLayout.SetStreamChanged();
						}
					}
					else
					{
						// Example: a collection [A, M, B] where M holds [C, D] becomes [A, C, D,
						// B]; the children keep their order and take M's slot.
						int i = 0;
						TablixMembers parent = GetParentForMember(item.TablixColumnHierarchy.TablixMembers, member, ref i);
						parent.RemoveAt(i);
						if (member.TablixMembers != null)
						{
							for (int j = 0; j < member.TablixMembers.Count; j++)
							{
								parent.Insert(i + j, member.TablixMembers[j]);
							}
						}

						UpdateCornerForHierarchy();
						CreateChildrens();

						UpdateParentSize(true, false);
						UpdatePropertyGrid();
						ReportLayout.SetStreamChanged();
					}
				}
			}
		}

		#endregion

		#region Rowgroup functionality

		/// <summary>
		/// Finds the nearest grouped member for a cell in the row hierarchy: the cell's own member
		/// if it has a Group, otherwise the first grouped entry found by scanning the ancestor list
		/// from its end. Returns null when neither exists.
		/// </summary>
		private TablixMember GetRowGroupMember(ReportItem selectedCell)
		{
			TablixMember member = GetRowHierarchyMemberForReportItem(selectedCell);

			if (member != null)
			{
				if (member.Group != null)
				{
					return member;
				}
				else
				{
					//Megkeresem a szulot
					List<TablixMember> parents = new List<TablixMember>();
					// The return value is not checked; an unfilled list simply yields no
					// candidate.
					GetParentsForMember(item.TablixRowHierarchy.TablixMembers, member, parents);

					for (int i = parents.Count - 1; i > -1; i--)
					{
						TablixMember parent = parents[i];
						if (parent != null && parent.Group != null)
						{
							return parent;
						}
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Opens the grouping dialog for an existing row group and, on OK, applies any change of
		/// header visibility to the layout. Hiding removes the header band at the member's offset,
		/// and showing adds one of InsertedColWidth after the ancestors' headers. The property
		/// grid, redraw and stream flag are refreshed on any OK, even when visibility did not
		/// change.
		/// </summary>
		void RowGroupProperties(TablixMember member)
		{
			if (member != null)
			{
				TablixGroupingSortingProperties dlg = new TablixGroupingSortingProperties(ReportLayout,
					DataSetName, member, true, false,
					Context as ReportTemplateElementContext, null);

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (member.TablixHeader != null && dlg.HeaderVisible == false)
					{
						//Elrejtem a headert hide
						List<TablixMember> parents = new List<TablixMember>();
						if (GetParentsForMember(item.TablixRowHierarchy.TablixMembers,
							member, parents))
						{
							//siman belepek a szulok koze, az elemem meretevel bezarolag
							Unit width = member.TablixHeader.Size;
							Unit xOffset = new Unit(0);
							Unit offset = new Unit(0);

							foreach (TablixMember parentMember in parents)
							{
								if (parentMember.TablixHeader != null)
								{
									offset += parentMember.TablixHeader.Size;
								}
							}

							HideHeadersFromHierarchy(item.TablixRowHierarchy.TablixMembers,
								offset, width, xOffset);

							UpdateCornerForHierarchy();
							CreateChildrens();
							UpdateParentSize(true, false);
						}
					}
					else if (member.TablixHeader == null && dlg.HeaderVisible == true)
					{
						//Show the header
						List<TablixMember> parents = new List<TablixMember>();
						if (GetParentsForMember(item.TablixRowHierarchy.TablixMembers,
							member, parents))
						{
							Unit width = new Unit(0);
							Unit xOffset = new Unit(0);

							int index = 0;
							int curIndex = 0;
							GetColumnIndexForMember(item.TablixRowHierarchy.TablixMembers, member, curIndex, ref index);

							int i = 0;
							// i ends as the ancestor count and width as the summed ancestor header
							// widths, which together place the shown header.
							foreach (TablixMember parentMember in parents)
							{
								if (parentMember.TablixHeader != null)
								{
									width += parentMember.TablixHeader.Size;
								}
								i++;
							}

							int parentIndex = 0;

							TableWizardData data = GetWizardData() as TableWizardData;
							// The last argument tells ShowHeadersForHierarchy whether table wizard
							// data is present.
							ShowHeadersForHierarchy(item.TablixRowHierarchy.TablixMembers,
								width, i, xOffset, parentIndex, InsertedColWidth, data != null);

							UpdateCornerForHierarchy();
							CreateChildrens();
							UpdateParentSize(true, false);
						}
					}

					UpdatePropertyGrid();
                    ReportLayout.Invalidate();
					ReportLayout.SetStreamChanged();
				}
			}
		}

		void mi_RowGroupProperties(object sender, EventArgs e)
		{
			if (SelectedCell != null)
			{
				TablixMember member = GetRowGroupMember(SelectedCell);
				RowGroupProperties(member);
			}
		}

		/// <summary>
		/// Adds a new row group above the selected one. Without table wizard data it wraps all
		/// siblings as the column version does, but the header is a column of InsertedColWidth.
		/// With table wizard data and a selected group, only the first grouped sibling is nested
		/// under the new group, and a matching body row is added.
		/// </summary>
		void mi_AddParentRowGroup(object sender, EventArgs e)
		{
			//added parent for row group
			if (SelectedCell != null && item.TablixRowHierarchy != null &&
				item.TablixRowHierarchy.TablixMembers != null)
			{
				TablixMember member = GetRowGroupMember(SelectedCell);
				TablixMembers parent = null;
				int parentIndex = 0;
				Unit stepSize = new Unit(0);

				if (member != null)
				{
					//Ha meg van a Group elem, frissitem
					int index = -1;
					parent = GetParentForMember(item.TablixRowHierarchy.TablixMembers, member, ref index);
					
					List<TablixMember> parents = new List<TablixMember>();
					if (GetParentsForMember(item.TablixRowHierarchy.TablixMembers,
						member, parents))
					{
						foreach (TablixMember parentMember in parents)
						{
							parentIndex++;
							if (parentMember != null && parentMember.TablixHeader != null)
							{
								stepSize += parentMember.TablixHeader.Size;
							}
						}
					}
				}
				else
				{
					parent = item.TablixRowHierarchy.TablixMembers;
				}

				TablixMember newMember = new TablixMember();
				newMember.Group = new Grouping();

				string newName = item.Name + "_RowGroup";
				newName = ReportLayout.Document.CreateUniqueElementName(newName);
				newMember.Group.Name = newName;

				newMember.TablixMembers = new TablixMembers();

				object wizardData = GetWizardData();
				// The last dialog flag is false when the tablix carries table wizard data.
				TablixGroupingSortingProperties dlg = new TablixGroupingSortingProperties(ReportLayout,
					DataSetName, newMember, true, (wizardData is TableWizardData) == false,
					Context as ReportTemplateElementContext, null);

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (dlg.HeaderVisible)
					{
						string expressionText = "";
						if (newMember.Group != null && newMember.Group.GroupExpressions != null &&
							newMember.Group.GroupExpressions.Count > 0)
						{
							expressionText = newMember.Group.GroupExpressions[0];
						}

						Style style = CreateWizardStyle(
							parentIndex);

						newMember.TablixHeader = new TablixHeader();
						newMember.TablixHeader.Size = InsertedColWidth;
						newMember.TablixHeader.CellContents = new CellContents();
						newMember.TablixHeader.CellContents.ColSpan = 1;
						newMember.TablixHeader.CellContents.RowSpan = 1;
						newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(
							ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
							expressionText, style);
					}

					TablixMember adjacentNewParent = null;
					TableWizardData wizData = null;
					// This branch runs only for wizard tables with a selected group; otherwise the
					// else branch wraps all siblings.
					if (member != null && wizardData is TableWizardData)
					{
						wizData = wizardData as TableWizardData;
						//Create a row, and a cell for each cell in the outer group row
						//Find the outer group's first member, with a group
						for (int i = 0; i < parent.Count; i++)
						{
							if (parent[i].Group != null)
							{
								adjacentNewParent = parent[i];
								int index = 0;
								// index is the body row of the grouped sibling, and the new row
								// copies that row's cell layout.
								if (GetLeftMemberNumberForMember(item.TablixRowHierarchy.TablixMembers,
									adjacentNewParent, ref index))
								{
									if (item.TablixBody != null && item.TablixBody.TablixRows != null)
									{
										TablixRow newRow = new TablixRow();
										newRow.TablixCells = new TablixCells();

										TablixRow adjacentNewParentRow = item.TablixBody.TablixRows[index];
										newRow.Height = InsertedRowHeight;

										// With group headers the new row goes above that row;
										// otherwise it goes directly below it.
										if (wizData.ShowGroupHeaders)
										{
											item.TablixBody.TablixRows.Insert(index, newRow);
										}
										else
										{
											item.TablixBody.TablixRows.Insert(index + 1, newRow);
										}

										// Each new cell copies the old cell's spans and style but
										// gets an empty textbox with a fresh name, keeping the
										// row's column layout intact.
										for (int j = 0; j < adjacentNewParentRow.TablixCells.Count; j++)
										{
											TablixCell oldCell = adjacentNewParentRow.TablixCells[j];
											TablixCell newCell = new TablixCell();

											if (oldCell.CellContents != null)
											{
												newCell.CellContents = new CellContents();
												newCell.CellContents.ColSpan = oldCell.CellContents.ColSpan;
												newCell.CellContents.RowSpan = oldCell.CellContents.RowSpan;
												newCell.CellContents.ReportItem = CreateTextBox(
													ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
													"", oldCell.CellContents.ReportItem.Style);
											}

											newRow.TablixCells.Add(newCell);
										}
									}
								}

								//insert adjacent group under new group
								parent[i] = newMember;
								newMember.TablixMembers.Add(adjacentNewParent);

								break;
							}
						}
					}
					else
					{
						while (parent.Count > 0)
						{
							newMember.TablixMembers.Add(parent[0]);
							parent.RemoveAt(0);
						}

						parent.Add(newMember);
					}

					if (newMember.TablixHeader != null)
					{
						Unit offset = new Unit(0);
						int i = 0;

						// Row headers sit side by side, so the inserted width is a column width.
						IncreaseHeaders(item.TablixRowHierarchy.TablixMembers, newMember, offset, stepSize,
							InsertedColWidth, i, parentIndex);
					}

					// The member copy is placed at index or index+1, matching the side chosen for
					// the body row.
					if (wizData != null)
					{
						if (adjacentNewParent != null)
						{
							int index = -1;
							TablixMembers parentMembers = GetParentForMember(
								item.TablixRowHierarchy.TablixMembers, adjacentNewParent, ref index);
							// After nesting, parentMembers is the new group's child list and index
							// is the sibling's position in it.
							adjacentNewParent = GetAdjacentGroupMember(parentMembers, adjacentNewParent);

							if (wizData.ShowGroupHeaders)
							{
								CopyMember(null, parentMembers, index,
									adjacentNewParent);
							}
							else
							{
								CopyMember(null, parentMembers, index + 1,
									adjacentNewParent);
							}
						}						
					}

					// The rebuild runs only after OK; a cancelled dialog leaves both the tree and
					// the body unchanged.
					UpdateCornerForHierarchy();
					CreateChildrens();

					UpdateParentSize(true, false);
					UpdatePropertyGrid();
					ReportLayout.SetStreamChanged();
				}
			}
		}

		#endregion
	}
}
