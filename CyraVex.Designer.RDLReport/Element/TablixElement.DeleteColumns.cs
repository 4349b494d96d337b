/*
 * Edits a tablix layout in the report designer. It deletes a column, inserts a header row or body
 * row above the selection, inserts a header level below the selection, and keeps the corner block
 * sized to the two header hierarchies. Header levels are found by offsets, which are running sums
 * of TablixHeader.Size down a member path; a member without a header adds nothing. After a
 * structural edit, each handler rebuilds the child elements with CreateChildrens, refreshes the
 * property grid and marks the stream changed. Column deletion also calls UpdateCornerForHierarchy
 * before that rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Forms;
using CyraVex.Types;

namespace CyraVex.Designer.RDLReport.Element {
	public partial class TablixElement : StyleElement {
		#region Private methods

		/// <summary>
		/// Makes the corner match the header depths. The column hierarchy's layer count sets the
		/// number of corner rows, and the row hierarchy's layer count sets the number of corner
		/// columns; both counts come from GetMaxHeadersCount.
		/// </summary>
		void UpdateCornerForHierarchy() {
			int maxRowLayer = 0;
			if(item.TablixColumnHierarchy != null && item.TablixColumnHierarchy.TablixMembers != null) {
				GetMaxHeadersCount(item.TablixColumnHierarchy.TablixMembers, 0, ref maxRowLayer);
			}

			int maxColumnLayer = 0;
			if(item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null) {
				GetMaxHeadersCount(item.TablixRowHierarchy.TablixMembers, 0, ref maxColumnLayer);
			}


			// With no header layers on either side the corner is removed. A missing corner is
			// created with a single cell holding a new textbox that spans everything: with 2
			// column layers and 3 row layers, its RowSpan is 2 and its ColSpan is 3.
			if(maxRowLayer == 0 || maxColumnLayer == 0) {
				item.TablixCorner = null;
			} else if(item.TablixCorner == null) {
				item.TablixCorner = new TablixCorner();
				item.TablixCorner.TablixCornerRows = new TablixCornerRows();
				item.TablixCorner.TablixCornerRows.Add(new TablixCornerRow());
				item.TablixCorner.TablixCornerRows[0].TablixCornerCells.Add(new TablixCornerCell());

				CellContents cellContents = new CellContents();
				cellContents.ColSpan = maxColumnLayer;
				cellContents.RowSpan = maxRowLayer;

				cellContents.ReportItem = CreateTextBox(
					ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", new Style());
				item.TablixCorner.TablixCornerRows[0].TablixCornerCells[0].CellContents = cellContents;
			}

			// This runs for an existing corner too, so a corner that already has contents is
			// resized here rather than rebuilt. Rows are trimmed from the end or padded until the
			// count equals maxRowLayer.
			if(item.TablixCorner != null && item.TablixCorner.TablixCornerRows != null) {
				while(item.TablixCorner.TablixCornerRows.Count > maxRowLayer) {
					item.TablixCorner.TablixCornerRows.RemoveAt(item.TablixCorner.TablixCornerRows.Count - 1);
				}

				while(item.TablixCorner.TablixCornerRows.Count < maxRowLayer) {
					TablixCornerRow newRow = new TablixCornerRow();
					for(int i = 0; i < maxColumnLayer; i++) {
						newRow.TablixCornerCells.Add(new TablixCornerCell());
					}
					item.TablixCorner.TablixCornerRows.Add(newRow);
				}

				// Only the first cell with contents in each row gets the full spans, hence the
				// break. Cells are then trimmed or padded so each row has exactly maxColumnLayer
				// cells.
				for(int i = 0; i < item.TablixCorner.TablixCornerRows.Count; i++) {
					TablixCornerRow cornerRow = item.TablixCorner.TablixCornerRows[i];

					if(cornerRow != null && cornerRow.TablixCornerCells != null) {
						for(int j = 0; j < cornerRow.TablixCornerCells.Count; j++) {
							if(cornerRow.TablixCornerCells[j] != null && cornerRow.TablixCornerCells[j].CellContents != null) {
								cornerRow.TablixCornerCells[j].CellContents.ColSpan = maxColumnLayer;
								cornerRow.TablixCornerCells[j].CellContents.RowSpan = maxRowLayer;
								break;
							}
						}

						while(cornerRow.TablixCornerCells.Count > maxColumnLayer) {
							cornerRow.TablixCornerCells.RemoveAt(cornerRow.TablixCornerCells.Count - 1);
						}

						while(cornerRow.TablixCornerCells.Count < maxColumnLayer) {
							cornerRow.TablixCornerCells.Add(new TablixCornerCell());
						}
					}
				}
			}
		}

		/// <summary>
		/// Depth-first search for the member whose header holds selectedCell. On a hit, offset
		/// receives the summed header sizes of its ancestors; on a miss, offset is left unchanged
		/// and null is returned. For example, a root header of 1in whose child header holds the
		/// cell gives an offset of 1in.
		/// </summary>
		TablixMember GetHierarchyMemberWithOffsetForReportItem(TablixMembers members,
			ReportItem selectedCell, ref Unit offset, Unit actOffset) {
			if(members != null) {
				foreach(TablixMember member in members) {
					if(member != null) {
						if(member.TablixHeader != null && member.TablixHeader.CellContents != null
							&& member.TablixHeader.CellContents.ReportItem == selectedCell) {
							offset = actOffset;
							return member;
						}

						TablixMember foundMember = GetHierarchyMemberWithOffsetForReportItem(member.TablixMembers,
							selectedCell, ref offset, (member.TablixHeader == null) ? actOffset : actOffset + member.TablixHeader.Size);
						if(foundMember != null) {
							return foundMember;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Handles a selected cell that sits in a row-hierarchy header. On success it reports that
		/// header's start offset and its size as the width of the band to delete; found stays false
		/// when there is no row hierarchy or no matching header.
		/// </summary>
		void PrepareDeleteColumnFromRowHierarchy(ReportItem selectedCell, ref Unit offset, ref Unit width, ref bool found) {
			found = false;

			if(item.TablixRowHierarchy == null) {
				return;
			}

			Unit actOffset = offset;
			TablixMember member = GetHierarchyMemberWithOffsetForReportItem(item.TablixRowHierarchy.TablixMembers,
				selectedCell, ref offset, actOffset);

			if(member == null || member.TablixHeader == null) {
				return;
			}

			found = true;
			width = member.TablixHeader.Size;
		}

		/// <summary>
		/// Removes the band that starts at offset and is size long from every branch of the
		/// hierarchy. Headers that straddle the band start are shrunk. Headers wholly covered by
		/// the band are dissolved: their children move up into their place, or a leaf just loses
		/// its header.
		/// </summary>
		private void DeleteHeadersFromHierarchy(TablixMembers members, Unit offset, Unit size, Unit actOffset) {
			if(members == null) {
				return;
			}

			for(int i = 0; i < members.Count; i++) {
				TablixMember member = members[i];

				if(member != null) {
					if(member.TablixHeader != null) {
						// The member starts before the band. If its header crosses the band start,
						// it shrinks; for example, a 1.25in header at 0 with a band at 1in of size
						// 0.5in becomes 0.75in. Otherwise the search continues in its children,
						// past its header.
						if(actOffset < offset) {
							if(actOffset + member.TablixHeader.Size > offset) {
								member.TablixHeader.Size = member.TablixHeader.Size - size;
							} else {
								DeleteHeadersFromHierarchy(member.TablixMembers,
									offset, size, actOffset + member.TablixHeader.Size);
							}
						} else {
							// The member starts at or after the band start. A header larger than
							// the band only shrinks.
							if(size < member.TablixHeader.Size) {
								member.TablixHeader.Size = member.TablixHeader.Size - size;
							} else {
								TablixMembers tempMembers = member.TablixMembers;

								if(tempMembers != null) {
									// When the band is wider than this header, the rest of the
									// band is removed from the children first, starting at the end
									// of this header.
									if(size > member.TablixHeader.Size) {
										DeleteHeadersFromHierarchy(tempMembers, offset, size - member.TablixHeader.Size,
											actOffset + member.TablixHeader.Size);
									}

									// The children are inserted in reverse at index i so they keep
									// their order in place of the removed member. Advancing i by
									// Count - 1 makes the loop resume after them. With zero
									// children, i drops by one, so the member that shifted into
									// slot i is not skipped.
									members.Remove(member);

									for(int j = tempMembers.Count - 1; j > -1; j--) {
										members.Insert(i, tempMembers[j]);
									}
									i += tempMembers.Count - 1;
								} else {
									member.TablixHeader = null;
								}
							}
						}
					} else if(member.TablixMembers != null) {
						DeleteHeadersFromHierarchy(member.TablixMembers, offset, size, actOffset);
					}
				}
			}
		}

		private void mi_DeleteColumn(object sender, EventArgs e) {
			if(SelectedCell != null) {
				int columnIndex = -1;
				int colSpan = 0;
				int memberIndex = -1;

				// PrepareDeleteColumn reports the member list, the member index, the first body
				// column and the number of columns that member covers. If any of these is unset,
				// the selection is treated as a row header instead.
				TablixMembers tablixMembers = PrepareDeleteColumn(SelectedCell,
					ref columnIndex, ref colSpan, ref memberIndex);

				if(tablixMembers != null && columnIndex != -1 && colSpan > 0 && memberIndex != -1) {
					TablixMember tablixMember = tablixMembers[memberIndex];

					tablixMembers.Remove(tablixMember);

					UpdateCornerForHierarchy();

					if(item.TablixBody != null && item.TablixBody.TablixColumns != null) {
						// Removing at the same columnIndex colSpan times takes out consecutive
						// columns, because each removal shifts the next one down. Index 2 with
						// span 2 removes the original columns 2 and 3; body cells are removed the
						// same way in every row.
						for(int i = 0; i < colSpan; i++) {
							TablixColumn tablixColumn = item.TablixBody.TablixColumns[columnIndex];

							item.TablixBody.TablixColumns.Remove(tablixColumn);
						}
					}

					if(item.TablixBody != null && item.TablixBody.TablixRows != null) {
						for(int i = 0; i < item.TablixBody.TablixRows.Count; i++) {
							TablixRow row = item.TablixBody.TablixRows[i];

							if(row != null && row.TablixCells != null) {
								for(int j = 0; j < colSpan; j++) {
									TablixCell cell = row.TablixCells[columnIndex];

									row.TablixCells.Remove(cell);
								}
							}
						}
					}

					CreateChildrens();

					UpdateParentSize(true, false);

					UpdatePropertyGrid();

					ReportLayout.SetStreamChanged();
				} else {
					// Row-header path: the band occupied by the selected header is cut out of the
					// row hierarchy, and the search starts at offset zero.
					Unit offset = new Unit(0);
					Unit width = new Unit(0);

					bool found = false;
					PrepareDeleteColumnFromRowHierarchy(SelectedCell, ref offset, ref width, ref found);

					if(found) {
						Unit tempOffset = new Unit(0);
						DeleteHeadersFromHierarchy(item.TablixRowHierarchy.TablixMembers,
							offset, width, tempOffset);

						UpdateCornerForHierarchy();

						CreateChildrens();

						UpdateParentSize(true, false);

						UpdatePropertyGrid();

						ReportLayout.SetStreamChanged();
					}
				}
			}
		}

		/// <summary>
		/// Opens the visibility dialog for the row member that owns the selected cell. The layout
		/// is marked changed and redrawn only when the dialog returns OK.
		/// </summary>
		private void mi_RowProperties(object sender, EventArgs e) {
			if(SelectedCell != null) {
				TablixMember rowMember = GetRowHierarchyMemberForReportItem(SelectedCell);

				if(rowMember != null) {
					MemberVisibilityProperties dialog = new MemberVisibilityProperties(rowMember,
						item.DataSetName, ReportLayout);

					if(dialog.ShowDialog() == DialogResult.OK) {
						ReportLayout.SetStreamChanged();
						ReportLayout.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Inserts a new column-header level at desiredOffset. The parent is either the hierarchy
		/// or a member, and its child list is what gets walked. When the offsets match, every child
		/// is wrapped in a new parent with a header InsertedRowHeight tall. When the current offset
		/// is still above the target, the search descends. When the current offset has passed the
		/// target, the enclosing header straddles it and grows instead.
		/// </summary>
		private void InsertColumnHierarchyHeaderOnAbove(object parent, Unit desiredOffset, Unit actualOffset) {
			TablixColumnHierarchy columnHierarchy = null;
			TablixMember parentMember = null;
			if(parent is TablixColumnHierarchy) {
				columnHierarchy = parent as TablixColumnHierarchy;
				parent = columnHierarchy.TablixMembers;
			} else if(parent is TablixMember) {
				parentMember = parent as TablixMember;
				parent = parentMember.TablixMembers;
			}

			TablixMembers adjacentMembers = new TablixMembers();
			List<ReportItem> createdItems = new List<ReportItem>();

			// The parent is given the new empty list before that list is filled; the local parent
			// still refers to the old list being wrapped.
			if(desiredOffset == actualOffset) {
				if(columnHierarchy != null) {
					columnHierarchy.TablixMembers = adjacentMembers;
				} else if(parentMember != null) {
					parentMember.TablixMembers = adjacentMembers;
				}

				if(parent != null) {
					TablixMembers originMembers = parent as TablixMembers;

					for(int j = 0; j < originMembers.Count; j++) {
						TablixMember originMember = originMembers[j];

						TablixMember newMember = new TablixMember();
						adjacentMembers.Add(newMember);
						newMember.TablixMembers = new TablixMembers();
						newMember.TablixMembers.Add(originMember);
						// Group and sort expressions move to the new wrapper and are cleared on
						// the original member, so they are not applied twice. The original also
						// gets a fresh Visibility.
						newMember.FixedData = originMember.FixedData;
						newMember.Group = originMember.Group;
						originMember.Group = null;
						newMember.HideIfNoRows = originMember.HideIfNoRows;
						newMember.KeepTogether = originMember.KeepTogether;
						newMember.KeepWithGroup = originMember.KeepWithGroup;
						newMember.RepeatOnNewPage = originMember.RepeatOnNewPage;
						newMember.SortExpressions = originMember.SortExpressions;
						originMember.SortExpressions = null;
						newMember.Visibility = originMember.Visibility;
						originMember.Visibility = new Visibility();

						newMember.TablixHeader = new TablixHeader();
						newMember.TablixHeader.Size = InsertedRowHeight;
						newMember.TablixHeader.CellContents = new CellContents();
						newMember.TablixHeader.CellContents.ColSpan = 1;
						newMember.TablixHeader.CellContents.RowSpan = 1;

						Style itemStyle = null;
						if(originMember.TablixHeader != null && originMember.TablixHeader.CellContents != null
							&& originMember.TablixHeader.CellContents.ReportItem != null) {
							itemStyle = originMember.TablixHeader.CellContents.ReportItem.Style;
						}
						if(itemStyle == null) {
							itemStyle = new Style();
						}

						newMember.TablixHeader.CellContents.ReportItem = CreateTextBox("tmpName", "", itemStyle);
						createdItems.Add(newMember.TablixHeader.CellContents.ReportItem);
					}

					// The textboxes are created with a placeholder name, and each one gets a
					// unique element name in this second pass.
					for(int j = 0; j < createdItems.Count; j++) {
						createdItems[j].Name = ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName);
					}
				}
			} else if(actualOffset < desiredOffset) {
				if(parent != null) {
					TablixMembers children = parent as TablixMembers;

					for(int i = 0; i < children.Count; i++) {
						TablixMember child = children[i];

						InsertColumnHierarchyHeaderOnAbove(child, desiredOffset,
							actualOffset + ((child.TablixHeader == null) ? default(Unit) : child.TablixHeader.Size));
					}
				}
			} else if(actualOffset > desiredOffset) {
				// At the hierarchy root there is no parentMember, so nothing grows.
				if(parentMember != null && parentMember.TablixHeader != null) {
					parentMember.TablixHeader.Size = parentMember.TablixHeader.Size + InsertedRowHeight;
				}
			}
		}

		void mi_InsertRowInsideGroupAbove(object sender, EventArgs e) {
			if(SelectedCell != null) {
				// When the selection belongs to the row hierarchy, a body row is inserted and a
				// matching member is added. Otherwise a column-header level is inserted above the
				// selected header.
				TablixMember rowMember = GetRowHierarchyMemberForReportItem(SelectedCell);

				if(rowMember != null && item.TablixRowHierarchy != null && item.TablixRowHierarchy.TablixMembers != null) {
					int index = 0;
					if(!GetLeftMemberNumberForMember(item.TablixRowHierarchy.TablixMembers, rowMember,
						ref index)) {
						return;
					}

					if(item.TablixBody != null && item.TablixBody.TablixRows != null) {
						TablixRow newRow = new TablixRow();
						newRow.TablixCells = new TablixCells();

						// originRow is read before the insert, so it is the row that moves down to
						// index + 1. The new row copies its cell spans and styles, each cell with
						// an empty, uniquely named textbox.
						TablixRow originRow = item.TablixBody.TablixRows[index];
						newRow.Height = InsertedRowHeight;

						item.TablixBody.TablixRows.Insert(index, newRow);

						for(int j = 0; j < originRow.TablixCells.Count; j++) {
							TablixCell originCell = originRow.TablixCells[j];

							TablixCell newCell = new TablixCell();

							// Cells without contents stay empty in the new row.
							if(originCell.CellContents != null) {
								newCell.CellContents = new CellContents();
								newCell.CellContents.ColSpan = originCell.CellContents.ColSpan;
								newCell.CellContents.RowSpan = originCell.CellContents.RowSpan;
								newCell.CellContents.ReportItem = CreateTextBox(
									ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
									"", originCell.CellContents.ReportItem.Style);
							}

							newRow.TablixCells.Add(newCell);
						}
					}

					int parentNumber = -1;
					TablixMembers parentMembers = GetParentForMember(item.TablixRowHierarchy.TablixMembers,
						rowMember, ref parentNumber);

					// The new member comes from CopyMember at parentNumber in the parent's list.
					// Its paging flags are then taken from the preceding sibling or, when there is
					// none, from the following sibling.
					TablixMember tempMember = CopyMember(null, parentMembers, parentNumber,
						GetAdjacentGroupMember(parentMembers, rowMember));

					for(int i = 0; i < parentMembers.Count; i++) {
						if(parentMembers[i] == tempMember && i - 1 >= 0) {
							tempMember.HideIfNoRows = parentMembers[i - 1].HideIfNoRows;
							tempMember.KeepTogether = parentMembers[i - 1].KeepTogether;
							tempMember.KeepWithGroup = parentMembers[i - 1].KeepWithGroup;
							tempMember.RepeatOnNewPage = parentMembers[i - 1].RepeatOnNewPage;
						} else if(parentMembers[i] == tempMember && i + 1 < parentMembers.Count) {
							tempMember.HideIfNoRows = parentMembers[i + 1].HideIfNoRows;
							tempMember.KeepTogether = parentMembers[i + 1].KeepTogether;
							tempMember.KeepWithGroup = parentMembers[i + 1].KeepWithGroup;
							tempMember.RepeatOnNewPage = parentMembers[i + 1].RepeatOnNewPage;
						}
					}

					// The tablix grows by the inserted height in both branches.
					item.Height = item.Height + InsertedRowHeight;

					CreateChildrens();

					UpdatePropertyGrid();

					ReportLayout.SetStreamChanged();
				} else {
					TablixMember columnMember = GetColumnHierarchyMemberForReportItem(SelectedCell);

					if(columnMember != null && columnMember.TablixHeader != null
						&& item.TablixColumnHierarchy != null && item.TablixColumnHierarchy.TablixMembers != null) {
						List<TablixMember> parents = new List<TablixMember>();

						if(GetParentsForMember(item.TablixColumnHierarchy.TablixMembers, columnMember, parents)) {
							// The selected header's offset is the sum of the header sizes of the
							// members GetParentsForMember collects, in the unit type of the
							// selected header.
							Unit offset = new Unit(0, columnMember.TablixHeader.Size.Type);

							foreach(TablixMember parent in parents) {
								if(parent.TablixHeader != null) {
									offset = offset + parent.TablixHeader.Size;
								}
							}

							Unit tempOffset = new Unit(0, columnMember.TablixHeader.Size.Type);
							InsertColumnHierarchyHeaderOnAbove(item.TablixColumnHierarchy,
								offset, tempOffset);

							item.Height = item.Height + InsertedRowHeight;

							if(item.TablixCorner != null && item.TablixCorner.TablixCornerRows != null) {
								int maxCount = 0;

								// Each corner cell with contents gets one more RowSpan to cover
								// the new header level. maxCount ends up as the cell count of the
								// last non-null corner row visited, and the new corner row is
								// given that many empty cells.
								for(int i = 0; i < item.TablixCorner.TablixCornerRows.Count; i++) {
									TablixCornerRow cornerRow = item.TablixCorner.TablixCornerRows[i];

									if(cornerRow != null && cornerRow.TablixCornerCells != null) {
										maxCount = cornerRow.TablixCornerCells.Count;

										for(int j = 0; j < cornerRow.TablixCornerCells.Count; j++) {
											TablixCornerCell cornerCell = cornerRow.TablixCornerCells[j];

											if(cornerCell != null && cornerCell.CellContents != null) {
												cornerCell.CellContents.RowSpan = cornerCell.CellContents.RowSpan + 1;
											}
										}
									}
								}

								TablixCornerRow newRow = new TablixCornerRow();
								item.TablixCorner.TablixCornerRows.Add(newRow);

								for(int i = 0; i < maxCount; i++) {
									newRow.TablixCornerCells.Add(new TablixCornerCell());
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
		/// Adds a header level directly beneath the selected header. It matches the members whose
		/// header ends where the selected header ends: for a selected header at 1in of size 0.5in,
		/// a member at 0 with a 1.5in header matches. Members ending earlier are searched deeper,
		/// and members ending later straddle the point and grow by InsertedRowHeight.
		/// </summary>
		void InsertColumnHierarchyHeaderOnBelow(object parent, Unit desiredOffset, Unit actualOffset, TablixMember selectedMember) {
			TablixMembers adjacentMembers = null;
			Unit selectedSize = (selectedMember.TablixHeader == null) ? default(Unit) : selectedMember.TablixHeader.Size;

			if(parent is TablixColumnHierarchy) {
				adjacentMembers = (parent as TablixColumnHierarchy).TablixMembers;
			} else if(parent is TablixMember) {
				adjacentMembers = (parent as TablixMember).TablixMembers;
			}

			if(adjacentMembers != null) {
				for(int i = 0; i < adjacentMembers.Count; i++) {
					TablixMember orfanMember = adjacentMembers[i];

					Unit currentSize = (orfanMember.TablixHeader == null) ? default(Unit) : orfanMember.TablixHeader.Size;

					if(actualOffset + currentSize == desiredOffset + selectedSize) {
						Style itemStyle = null;
						if(orfanMember.TablixHeader != null && orfanMember.TablixHeader.CellContents != null
							&& orfanMember.TablixHeader.CellContents.ReportItem != null) {
							itemStyle = orfanMember.TablixHeader.CellContents.ReportItem.Style;
						}
						if(itemStyle == null) {
							itemStyle = new Style();
						}

						// A leaf receives a single new child that has a header but no children.
						// The new members copy the paging flags of the matched member but not its
						// group.
						if(orfanMember.TablixMembers == null) {
							orfanMember.TablixMembers = new TablixMembers();

							TablixMember newMember = new TablixMember();
							orfanMember.TablixMembers.Add(newMember);
							newMember.FixedData = orfanMember.FixedData;
							newMember.HideIfNoRows = orfanMember.HideIfNoRows;
							newMember.KeepTogether = orfanMember.KeepTogether;
							newMember.KeepWithGroup = orfanMember.KeepWithGroup;
							newMember.RepeatOnNewPage = orfanMember.RepeatOnNewPage;

							newMember.TablixHeader = new TablixHeader();
							newMember.TablixHeader.Size = InsertedRowHeight;
							newMember.TablixHeader.CellContents = new CellContents();
							newMember.TablixHeader.CellContents.ColSpan = 1;
							newMember.TablixHeader.CellContents.RowSpan = 1;

							newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(
								ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
								"", itemStyle);
						} else {
							for(int j = 0; j < orfanMember.TablixMembers.Count; j++) {
								TablixMember newMember = new TablixMember();
								TablixMember childMember = orfanMember.TablixMembers[j];

								// Each child is replaced in place by a wrapper holding it, which
								// keeps the sibling order intact.
								orfanMember.TablixMembers[j] = newMember;
								newMember.TablixMembers = new TablixMembers();
								newMember.TablixMembers.Add(childMember);
								newMember.FixedData = orfanMember.FixedData;
								newMember.HideIfNoRows = orfanMember.HideIfNoRows;
								newMember.KeepTogether = orfanMember.KeepTogether;
								newMember.KeepWithGroup = orfanMember.KeepWithGroup;
								newMember.RepeatOnNewPage = orfanMember.RepeatOnNewPage;

								newMember.TablixHeader = new TablixHeader();
								newMember.TablixHeader.Size = InsertedRowHeight;
								newMember.TablixHeader.CellContents = new CellContents();
								newMember.TablixHeader.CellContents.ColSpan = 1;
								newMember.TablixHeader.CellContents.RowSpan = 1;

								newMember.TablixHeader.CellContents.ReportItem = CreateTextBox(
									ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName),
									"", itemStyle);
							}
						}
					} else if(actualOffset + currentSize < desiredOffset + selectedSize) {
						InsertColumnHierarchyHeaderOnBelow(orfanMember, desiredOffset,
							actualOffset + currentSize, selectedMember);
					} else if(actualOffset + currentSize > desiredOffset + selectedSize) {
						if(orfanMember.TablixHeader != null) {
							orfanMember.TablixHeader.Size = orfanMember.TablixHeader.Size + InsertedRowHeight;
						}
					}
				}
			}
		}

		#endregion Private methods
	}
}
