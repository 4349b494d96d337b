/*
 * Lays out, paints and edits a tablix in the report designer. UpdateChildrenSizes positions the
 * child elements from the four size lists that GetSizes fills. It places corner cells first, then
 * column headers, then row headers, then body cells, and advances one childIndex through Childs in
 * that same order. SetSize and UpdateParentSizeFromChild rescale entries of those lists with
 * UpdateGroupSize, then write old and new lists back through UpdateItemSizes and UpdateParentSize.
 * Arrow keys move the selection to the nearest child cell. Recursive walks over the member
 * hierarchies collect groups, rename groups and refresh visibility toggle names.
 */
namespace CyraVex.Designer.RDLReport.Element
{
	public partial class TablixElement : StyleElement
	{
		/// <summary>
		/// Depth-first, pre-order walk that appends every member carrying a Group to the caller's
		/// list without clearing it first. It recurses into the children of every member, grouped
		/// or not. A null collection at any level simply ends that branch.
		/// </summary>
		private void GetGroups(CyraVex.Document.Template.RDLReport.TablixMembers members, System.Collections.Generic.List<CyraVex.Document.Template.RDLReport.TablixMember> groups)
		{
			CyraVex.Document.Template.RDLReport.TablixMember member;
			if (members == null)
			{
				return;
			}
			for (int i = 0; i < members.Count; i = i + 1)
			{
				member = members[i];
				if (member.Group != null)
				{
					groups.Add(member);
				}
				this.GetGroups(member.TablixMembers, groups);
			}
		}
		/// <summary>
		/// The menu item's Tag carries the TablixMember to edit. If the sender is not a
		/// ToolStripMenuItem or the Tag is not a TablixMember, the click does nothing.
		/// </summary>
		private void mi_ColumnGroupClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ToolStripMenuItem mi = sender as System.Windows.Forms.ToolStripMenuItem;
			if (mi != null)
			{
				CyraVex.Document.Template.RDLReport.TablixMember member = mi.Tag as CyraVex.Document.Template.RDLReport.TablixMember;
				if (member != null)
				{
					this.ColumnGroupProperties(member);
				}
			}
		}
		/// <summary>
		/// Same Tag lookup as the column handler, but it opens the row group properties.
		/// </summary>
		private void mi_RowGroupClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ToolStripMenuItem mi = sender as System.Windows.Forms.ToolStripMenuItem;
			if (mi != null)
			{
				CyraVex.Document.Template.RDLReport.TablixMember member = mi.Tag as CyraVex.Document.Template.RDLReport.TablixMember;
				if (member != null)
				{
					this.RowGroupProperties(member);
				}
			}
		}
		/// <summary>
		/// Only the four arrow keys are handled here. Every other key falls through to
		/// base.OnKeyUp. For an arrow key, the currently selected child is taken as the origin, and
		/// the nearest child lying in the arrow's direction becomes the new selection.
		/// </summary>
		public override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			BaseElement result;
			BaseElement baseElement;
			System.Windows.Forms.Keys keyCode;
			int distX;
			int distY;
			int selIdx;
			bool handled = false;
			System.Windows.Forms.Keys pressedKey = e.KeyCode;
			switch (pressedKey)
			{
				case System.Windows.Forms.Keys.Up:
					{
						handled = true;
						break;
					}
				case System.Windows.Forms.Keys.Down:
					{
						handled = true;
						break;
					}
				case System.Windows.Forms.Keys.Left:
					{
						handled = true;
						break;
					}
				case System.Windows.Forms.Keys.Right:
					{
						handled = true;
						break;
					}
			}
			if (handled)
			{
				result = null;
				// Searching from the end means that when several children are selected, the one
				// with the highest index becomes the origin.
				for (int index = this.Childs.Count - 1; index > -1; index = index - 1)
				{
					baseElement = this.Childs[index];
					if (baseElement.Selected)
					{
						result = baseElement;
						break;
					}
				}
				this.UpdateSelectedIndexes(result);
				// Marking the event handled here also keeps base.OnKeyUp from running for arrow
				// keys when no child is selected.
				e.Handled = true;
				if (result != null)
				{
					BaseElement newSelectedElement = null;
					int minDistX = -1;
					int minDistY = -1;
					distX = 0;
					distY = 0;
					// All distances are in pixels, measured from the origin `result` to each
					// candidate child. The origin itself gives 0 on the direction axis, so it
					// never qualifies as a candidate.
					for (int childIdx = 0; childIdx < this.Childs.Count; childIdx = childIdx + 1)
					{
						keyCode = e.KeyCode;
						switch (keyCode)
						{
							case System.Windows.Forms.Keys.Left:
							case System.Windows.Forms.Keys.Right:
								{
									// For Left and Right, distY is the difference between the
									// vertical centres. The halves use integer division. Example:
									// a child at top 40, height 20 against an origin at top 0,
									// height 20 gives 40+10-0-10 = 30.
									distY = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Top) + CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Height) / 2 - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Top) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Height) / 2;
									if (e.KeyCode == System.Windows.Forms.Keys.Left)
									{
										// Left compares left edges. A child starting left of the
										// origin gives a negative distX.
										distX = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Left) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Left);
										break;
									}
									else
									{
										// Right compares right edges. A child whose right edge
										// lies further right gives a positive distX, even if the
										// two cells overlap.
										distX = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Left) + CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Width) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Left) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Width);
										break;
									}
								}
							case System.Windows.Forms.Keys.Up:
							case System.Windows.Forms.Keys.Down:
								{
									// For Up and Down, the roles swap: distX compares horizontal
									// centres, and distY compares top edges for Up or bottom edges
									// for Down.
									distX = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Left) + CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Width) / 2 - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Left) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Width) / 2;
									if (e.KeyCode == System.Windows.Forms.Keys.Up)
									{
										distY = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Top) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Top);
										break;
									}
									else
									{
										distY = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Top) + CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.Childs[childIdx].Height) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Top) - CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(result.Height);
										break;
									}
								}
						}
						// A Left or Right candidate must lie on the correct side. The candidate
						// with the smallest |distY| wins, and ties go to the smallest |distX|. -1
						// marks "no candidate yet". Example: with the origin at left 100, two
						// cells on the same row at left 40 and left 0 give distX -60 and -100, so
						// the one at 40 is chosen.
						if ((e.KeyCode == System.Windows.Forms.Keys.Left && distX < 0 || e.KeyCode == System.Windows.Forms.Keys.Right && distX > 0) && (minDistY == -1 || (System.Math.Abs(distY) < minDistY || System.Math.Abs(distY) == minDistY && System.Math.Abs(distX) < minDistX)))
						{
							minDistY = System.Math.Abs(distY);
							minDistX = System.Math.Abs(distX);
							newSelectedElement = this.Childs[childIdx];
						}
						// Same rule for Up and Down with the axes swapped: smallest |distX| first,
						// then |distY|. Only one of the two tests can pass for a given key, so
						// both share the same minimum variables.
						if ((e.KeyCode == System.Windows.Forms.Keys.Up && distY < 0 || e.KeyCode == System.Windows.Forms.Keys.Down && distY > 0) && (minDistX == -1 || (System.Math.Abs(distX) < minDistX || System.Math.Abs(distX) == minDistX && System.Math.Abs(distY) < minDistY)))
						{
							minDistY = System.Math.Abs(distY);
							minDistX = System.Math.Abs(distX);
							newSelectedElement = this.Childs[childIdx];
						}
					}
					if (newSelectedElement != null)
					{
						this.UpdateSelectedIndexes(newSelectedElement);
						// Selection in the layout changes only when a different child was found.
						// UpdateSelectedIndexes has already been called for it.
						if (e.Handled && newSelectedElement != result)
						{
							// For each child whose Item is the SelectedCell, this clears every
							// selection in the layout and in the whole element tree, then selects
							// that child and refreshes the property grid and the toolbar buttons.
							for (selIdx = this.Childs.Count - 1; selIdx > -1; selIdx = selIdx - 1)
							{
								if (this.Childs[selIdx].Item != this.SelectedCell)
								{
									continue;
								}
								this.ReportLayout.DeselectAllItems();
								// Walking up to the topmost ancestor lets
								// DeselectElementWithDifferentParent cover elements outside this
								// tablix as well.
								BaseElement root = this;
								while (root.Parent != null)
								{
									root = root.Parent;
								}
								this.DeselectElementWithDifferentParent(root, null);
								this.Childs[selIdx].Selected = true;
								this.UpdatePropertyGrid();
								this.ReportLayout.UpdateButtonsFromElements();
							}
						}
					}
				}
			}
			if (!e.Handled)
			{
				base.OnKeyUp(e);
			}
		}
		/// <summary>
		/// Painting is skipped when there is no Graphics. The silver outline marks the full element
		/// bounds. The style area is those bounds inset by the four margins, so a width of 200 with
		/// a margin m on each side becomes 200-2m.
		/// </summary>
		public override void OnPaint(CyraVex.Designer.Controls.Layout.GraphicContext context)
		{
			if (context.Graphics == null)
			{
				return;
			}
			context.Graphics.DrawRectangle(System.Drawing.Pens.Silver, this.Bounds);
			System.Drawing.Rectangle rectStyle = this.Bounds;
			rectStyle.Offset(this.GetMarginLeft(), this.GetMarginTop());
			rectStyle.Width = rectStyle.Width - (this.GetMarginLeft() + this.GetMarginRight());
			rectStyle.Height = rectStyle.Height - (this.GetMarginTop() + this.GetMarginBottom());
			// Background first, then base painting, then the style border. This order keeps the
			// border on top of whatever the base call draws.
			this.PaintStyleBackground(context, rectStyle);
			base.OnPaint(context);
			this.PaintStyleBorder(context, rectStyle);
		}
		/// <summary>
		/// Produces "TypeName: Name", for example "&lt;type name&gt;: Table1" for an element named
		/// Table1.
		/// </summary>
		public override string ToComboString()
		{
			System.Text.StringBuilder retVal = new System.Text.StringBuilder();
			retVal.Append(TablixElement.TypeName);
			retVal.Append(": ");
			retVal.Append(this.Name);
			return retVal.ToString();
		}
		public override string ToString()
		{
			return TablixElement.TypeName;
		}
		/// <summary>
		/// Recomputes every child's bounds from the current sizes. Corner cells use widths and
		/// heights. Column headers start at left = total of widths. Row headers start at top =
		/// total of heights. Body cells start at both totals and use columnWidths and rowHeights.
		/// </summary>
		public void UpdateChildrenSizes()
		{
			System.Collections.Generic.List<int> widths = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> heights = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> columnWidths = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> rowHeights = new System.Collections.Generic.List<int>();
			this.GetSizes(widths, heights, columnWidths, rowHeights);
			int fullWidth = 0;
			for (int i = 0; i < widths.Count; i = i + 1)
			{
				int width = widths[i];
				fullWidth = fullWidth + width;
			}
			int fullHeight = 0;
			for (int i = 0; i < heights.Count; i = i + 1)
			{
				int height = heights[i];
				fullHeight = fullHeight + height;
			}
			int childIndex = 0;
			// A corner cell spanning columns or rows gets the sum of the spanned sizes. Example:
			// widths [30,40] with ColSpan 2 gives a width of 70. The spanned entries must exist,
			// or indexing throws.
			if (this.item.TablixCorner != null && this.item.TablixCorner.TablixCornerRows != null)
			{
				int top = 0;
				int rowIdx = 0;
				for (int rowNo = 0; rowNo < this.item.TablixCorner.TablixCornerRows.Count; rowNo = rowNo + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixCornerRow row = this.item.TablixCorner.TablixCornerRows[rowNo];
					int left = 0;
					int colIdx = 0;
					for (int cellNo = 0; cellNo < row.TablixCornerCells.Count; cellNo = cellNo + 1)
					{
						CyraVex.Document.Template.RDLReport.TablixCornerCell cell = row.TablixCornerCells[cellNo];
						if (cell.CellContents != null && cell.CellContents.ReportItem != null)
						{
							int width = widths[colIdx];
							if (cell.CellContents.ColSpan > 1)
							{
								for (int span = 1; span < cell.CellContents.ColSpan; span = span + 1)
								{
									width = width + widths[colIdx + span];
								}
							}
							int height = heights[rowIdx];
							if (cell.CellContents.RowSpan > 1)
							{
								for (int span = 1; span < cell.CellContents.RowSpan; span = span + 1)
								{
									height = height + heights[rowIdx + span];
								}
							}
							// Only cells that have a ReportItem consume a child slot. A null child
							// still uses up its slot, so the body cells that follow stay aligned
							// with their elements.
							BaseElement childElement = this.Childs[childIndex++];
							if (childElement != null)
							{
								System.Drawing.Rectangle r = new System.Drawing.Rectangle(left, top, width, height);
								childElement.Bounds = r;
							}
						}
						// The column position always advances by one column per cell entry,
						// whatever the cell's ColSpan.
						left = left + widths[colIdx];
						colIdx++;
					}
					top = top + heights[rowIdx];
					rowIdx++;
				}
			}
			// Header rows above the body exist only when heights is not empty. Each top-level
			// member starts at the right of the corner area.
			if (this.item.TablixColumnHierarchy != null && this.item.TablixColumnHierarchy.TablixMembers != null && heights.Count > 0)
			{
				int commonTop = 0;
				int commonLeft = fullWidth;
				int colIdx = 0;
				for (int memberNo = 0; memberNo < this.item.TablixColumnHierarchy.TablixMembers.Count; memberNo = memberNo + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixMember member = this.item.TablixColumnHierarchy.TablixMembers[memberNo];
					int spanCount = 1;
					// The returned size advances commonLeft. spanCount, which starts at 1 and is
					// set through ref, advances colIdx into columnWidths.
					int size = this.UpdateChildrenSizesColumnHeader(member, commonTop, commonLeft, colIdx, columnWidths, ref spanCount, ref childIndex);
					colIdx = colIdx + spanCount;
					commonLeft = commonLeft + size;
				}
			}
			// Row headers are placed only when widths is not empty. Each top-level member stacks
			// below the previous one, starting under the header rows.
			if (this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null && widths.Count > 0)
			{
				int commonTop = fullHeight;
				int commonLeft = 0;
				int rowIdx = 0;
				for (int memberNo = 0; memberNo < this.item.TablixRowHierarchy.TablixMembers.Count; memberNo = memberNo + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixMember member = this.item.TablixRowHierarchy.TablixMembers[memberNo];
					int spanCount = 1;
					int size = this.UpdateChildrenSizesRowHeader(member, commonTop, commonLeft, rowIdx, rowHeights, ref spanCount, ref childIndex);
					rowIdx = rowIdx + spanCount;
					commonTop = commonTop + size;
				}
			}
			// Body cells are laid out like corner cells but offset by the corner totals and sized
			// from columnWidths and rowHeights. With a corner of 70 by 25, the first body cell
			// sits at (70, 25).
			if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
			{
				int top = fullHeight;
				int rowIdx = 0;
				for (int rowNo = 0; rowNo < this.item.TablixBody.TablixRows.Count; rowNo = rowNo + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixRow row = this.item.TablixBody.TablixRows[rowNo];
					int left = fullWidth;
					int colIdx = 0;
					for (int cellNo = 0; cellNo < row.TablixCells.Count; cellNo = cellNo + 1)
					{
						CyraVex.Document.Template.RDLReport.TablixCell cell = row.TablixCells[cellNo];
						if (cell.CellContents != null && cell.CellContents.ReportItem != null)
						{
							int width = columnWidths[colIdx];
							if (cell.CellContents.ColSpan > 1)
							{
								for (int span = 1; span < cell.CellContents.ColSpan; span = span + 1)
								{
									width = width + columnWidths[colIdx + span];
								}
							}
							int height = rowHeights[rowIdx];
							if (cell.CellContents.RowSpan > 1)
							{
								for (int span = 1; span < cell.CellContents.RowSpan; span = span + 1)
								{
									height = height + rowHeights[rowIdx + span];
								}
							}
							BaseElement childElement = this.Childs[childIndex++];
							if (childElement != null)
							{
								System.Drawing.Rectangle r = new System.Drawing.Rectangle(left, top, width, height);
								childElement.Bounds = r;
							}
						}
						left = left + columnWidths[colIdx];
						colIdx++;
					}
					top = top + rowHeights[rowIdx];
					rowIdx++;
				}
			}
		}
		/// <summary>
		/// Resizing after a drag uses only the first dragged element and its starting bounds.
		/// </summary>
		public override void UpdateParentSize(CyraVex.Designer.RDLReport.Element.DragDropProperties ddProperties)
		{
			this.UpdateParentSizeFromChild(ddProperties.DraggedElements[0], ddProperties.StartingBounds[0].Width, ddProperties.StartingBounds[0].Height);
		}
		/// <summary>
		/// Fits the columns and rows covered by one child to that child's new size, then writes the
		/// updated tablix sizes back.
		/// </summary>
		public override void UpdateParentSizeFromChild(BaseElement element, int oldWidth, int oldHeight)
		{
			// Despite their names, these hold the child's new width and height, not a change in
			// size. UpdateGroupSize receives them as the target totals.
			int deltaX = element.Bounds.Width;
			int deltaY = element.Bounds.Height;
			System.Collections.Generic.List<int> oldWidths = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> oldHeights = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> oldColumnWidths = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> oldRowHeights = new System.Collections.Generic.List<int>();
			this.GetSizes(oldWidths, oldHeights, oldColumnWidths, oldRowHeights);
			System.Collections.Generic.List<int> newWidths = new System.Collections.Generic.List<int>(oldWidths);
			System.Collections.Generic.List<int> newHeights = new System.Collections.Generic.List<int>(oldHeights);
			System.Collections.Generic.List<int> newColumnWidths = new System.Collections.Generic.List<int>(oldColumnWidths);
			System.Collections.Generic.List<int> newRowHeights = new System.Collections.Generic.List<int>(oldRowHeights);
			int widthsOffset = -1;
			int heightsOffset = -1;
			int columnWidthsOffset = -1;
			int rowHeightsOffset = -1;
			int numberOfHeights = 1;
			int numberOfWidths = 1;
			// GetOffsets finds where the child's item sits in each of the four size lists and how
			// many entries it spans. An offset of -1 means the list is not affected.
			// numberOfWidths is shared by widths and columnWidths, and numberOfHeights by heights
			// and rowHeights.
			this.GetOffsets(oldWidths, oldHeights, oldColumnWidths, oldRowHeights, element.Item, ref widthsOffset, ref heightsOffset, ref columnWidthsOffset, ref rowHeightsOffset, ref numberOfHeights, ref numberOfWidths);
			if (widthsOffset > -1)
			{
				System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
				int oldFullSize = 0;
				for (int i = 0; i < numberOfWidths; i = i + 1)
				{
					groups.Add(oldWidths[widthsOffset + i]);
					oldFullSize = oldFullSize + oldWidths[widthsOffset + i];
				}
				// Example: a child spanning widths [30,40] (old total 70) and now 140 pixels wide
				// has just those two entries refitted to 140. All other entries keep their old
				// values.
				UpdateGroupSize(groups, oldFullSize, deltaX);
				for (int i = 0; i < numberOfWidths; i = i + 1)
				{
					newWidths[widthsOffset + i] = groups[i];
				}
			}
			if (heightsOffset > -1)
			{
				System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
				int oldFullSize = 0;
				for (int i = 0; i < numberOfHeights; i = i + 1)
				{
					groups.Add(oldHeights[heightsOffset + i]);
					oldFullSize = oldFullSize + oldHeights[heightsOffset + i];
				}
				UpdateGroupSize(groups, oldFullSize, deltaY);
				for (int i = 0; i < numberOfHeights; i = i + 1)
				{
					newHeights[heightsOffset + i] = groups[i];
				}
			}
			if (columnWidthsOffset > -1)
			{
				System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
				int oldFullSize = 0;
				for (int i = 0; i < numberOfWidths; i = i + 1)
				{
					groups.Add(oldColumnWidths[columnWidthsOffset + i]);
					oldFullSize = oldFullSize + oldColumnWidths[columnWidthsOffset + i];
				}
				UpdateGroupSize(groups, oldFullSize, deltaX);
				for (int i = 0; i < numberOfWidths; i = i + 1)
				{
					newColumnWidths[columnWidthsOffset + i] = groups[i];
				}
			}
			if (rowHeightsOffset > -1)
			{
				System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
				int oldFullSize = 0;
				for (int i = 0; i < numberOfHeights; i = i + 1)
				{
					groups.Add(oldRowHeights[rowHeightsOffset + i]);
					oldFullSize = oldFullSize + oldRowHeights[rowHeightsOffset + i];
				}
				UpdateGroupSize(groups, oldFullSize, deltaY);
				for (int i = 0; i < numberOfHeights; i = i + 1)
				{
					newRowHeights[rowHeightsOffset + i] = groups[i];
				}
			}
			// Both the old and the new lists are passed, so UpdateItemSizes receives the original
			// sizes alongside the updated ones. The parent is then updated in both directions.
			this.UpdateItemSizes(newWidths, newHeights, newColumnWidths, newRowHeights, oldWidths, oldHeights, oldColumnWidths, oldRowHeights);
			this.UpdateParentSize(true, true);
		}
		/// <summary>
		/// With no name, nothing is built. Otherwise the children are created first. The wizard
		/// type is then taken from whichever wizard data the document holds for this name, checked
		/// in the order list, table, matrix. The first match wins, and with no match the field is
		/// left unchanged.
		/// </summary>
		protected override void AfterSetContext()
		{
			if (string.IsNullOrEmpty(this.Name))
			{
				return;
			}
			this.CreateChildrens();
			CyraVex.Designer.RDLReport.ReportTemplateElementContext ctx = this.Context as CyraVex.Designer.RDLReport.ReportTemplateElementContext;
			if (ctx != null)
			{
				if (ctx.Layout.Document.ListWizardDataExists(this.Name))
				{
					this.wizard = CyraVex.Designer.RDLReport.Element.TablixWizardType.ListWizard;
				}
				else if (ctx.Layout.Document.TableWizardDataExists(this.Name))
				{
					this.wizard = CyraVex.Designer.RDLReport.Element.TablixWizardType.TableWizard;
				}
				else if (ctx.Layout.Document.MatrixWizardDataExists(this.Name))
				{
					this.wizard = CyraVex.Designer.RDLReport.Element.TablixWizardType.MatrixWizard;
				}
			}
		}
		/// <summary>
		/// A wizard opens only once both a context and a name are set and the tablix has no body
		/// yet. The dialog chosen follows the wizard type set in AfterSetContext, and a type with
		/// no match opens nothing.
		/// </summary>
		protected override void AfterSetName()
		{
			if (this.Context == null || string.IsNullOrEmpty(this.Name))
			{
				return;
			}
			if (this.item.TablixBody == null)
			{
				// The direct cast throws InvalidCastException if the context is of any other type.
				CyraVex.Designer.RDLReport.ReportTemplateElementContext ctx = (CyraVex.Designer.RDLReport.ReportTemplateElementContext)base.Context;
				if (this.wizard == CyraVex.Designer.RDLReport.Element.TablixWizardType.MatrixWizard)
				{
					CyraVex.Designer.RDLReport.Wizard.MatrixWizard matrixWizard = new CyraVex.Designer.RDLReport.Wizard.MatrixWizard(ctx.Layout, this);
					// The dialog is placed at the top of the screen, flush with its width. For
					// example, a screen 1920 wide and a wizard 600 wide give Left 1320. ShowDialog
					// blocks until the wizard closes.
					System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.GetBounds(matrixWizard);
					matrixWizard.Top = 0;
					matrixWizard.Left = bounds.Width - matrixWizard.Width;
					matrixWizard.ShowDialog();
					return;
				}
				if (this.wizard == CyraVex.Designer.RDLReport.Element.TablixWizardType.TableWizard)
				{
					CyraVex.Designer.RDLReport.Wizard.TableWizard tableWizard = new CyraVex.Designer.RDLReport.Wizard.TableWizard(ctx.Layout, this);
					System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.GetBounds(tableWizard);
					tableWizard.Top = 0;
					tableWizard.Left = bounds.Width - tableWizard.Width;
					tableWizard.ShowDialog();
					return;
				}
				if (this.wizard == CyraVex.Designer.RDLReport.Element.TablixWizardType.ListWizard)
				{
					CyraVex.Designer.RDLReport.Wizard.ListWizard listWizard = new CyraVex.Designer.RDLReport.Wizard.ListWizard(ctx.Layout, this);
					System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.GetBounds(listWizard);
					listWizard.Top = 0;
					listWizard.Left = bounds.Width - listWizard.Width;
					listWizard.ShowDialog();
				}
			}
		}
		/// <summary>
		/// All four margins equal SelectionBorderPixels. OnPaint, SetSize and the style rectangle
		/// depend on them being symmetric.
		/// </summary>
		protected override int GetMarginTop()
		{
			return CyraVex.Designer.RDLReport.Element.TablixElement.SelectionBorderPixels;
		}
		protected override int GetMarginBottom()
		{
			return CyraVex.Designer.RDLReport.Element.TablixElement.SelectionBorderPixels;
		}
		protected override int GetMarginLeft()
		{
			return CyraVex.Designer.RDLReport.Element.TablixElement.SelectionBorderPixels;
		}
		protected override int GetMarginRight()
		{
			return CyraVex.Designer.RDLReport.Element.TablixElement.SelectionBorderPixels;
		}
		/// <summary>
		/// Scales all columns, or all rows, proportionally when the whole tablix is resized. The
		/// target content size is the requested size minus the margins on both sides.
		/// </summary>
		protected override void SetSize(System.Drawing.Size value)
		{
			// Returns early only when the item's pixel size already equals the requested size as
			// given, margins included.
			if (CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.item.Width) == value.Width && CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.item.Height) == value.Height)
			{
				return;
			}
			int oldWidth = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.item.Width);
			int newWidth = value.Width - this.GetMarginLeft() - this.GetMarginRight();
			int oldHeight = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(this.item.Height);
			int newHeight = value.Height - this.GetMarginTop() - this.GetMarginBottom();
			System.Collections.Generic.List<int> oldWidths = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> oldHeights = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> oldColumnWidths = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> oldRowHeights = new System.Collections.Generic.List<int>();
			this.GetSizes(oldWidths, oldHeights, oldColumnWidths, oldRowHeights);
			System.Collections.Generic.List<int> newWidths = new System.Collections.Generic.List<int>(oldWidths);
			System.Collections.Generic.List<int> newHeights = new System.Collections.Generic.List<int>(oldHeights);
			System.Collections.Generic.List<int> newColumnWidths = new System.Collections.Generic.List<int>(oldColumnWidths);
			System.Collections.Generic.List<int> newRowHeights = new System.Collections.Generic.List<int>(oldRowHeights);
			// Corner widths and body column widths are joined into one list so that the whole
			// width is refitted as one group. Example: widths [30] and columnWidths [40,50] give
			// grp [30,40,50]. After refitting, grp[0] goes back to widths and grp[1..2] to
			// columnWidths through offset 1.
			if (oldWidth != newWidth)
			{
				System.Collections.Generic.List<int> grp = new System.Collections.Generic.List<int>();
				for (int i = 0; i < oldWidths.Count; i = i + 1)
				{
					grp.Add(oldWidths[i]);
				}
				for (int i = 0; i < oldColumnWidths.Count; i = i + 1)
				{
					grp.Add(oldColumnWidths[i]);
				}
				this.UpdateGroupSize(grp, oldWidth, newWidth);
				for (int i = 0; i < oldWidths.Count; i = i + 1)
				{
					newWidths[i] = grp[i];
				}
				int offset = oldWidths.Count;
				for (int i = 0; i < oldColumnWidths.Count; i = i + 1)
				{
					newColumnWidths[i] = grp[i + offset];
				}
			}
			// Heights are handled the same way: the corner and header heights followed by the body
			// row heights, split back at oldHeights.Count.
			if (oldHeight != newHeight)
			{
				System.Collections.Generic.List<int> grp = new System.Collections.Generic.List<int>();
				for (int i = 0; i < oldHeights.Count; i = i + 1)
				{
					grp.Add(oldHeights[i]);
				}
				for (int i = 0; i < oldRowHeights.Count; i = i + 1)
				{
					grp.Add(oldRowHeights[i]);
				}
				this.UpdateGroupSize(grp, oldHeight, newHeight);
				for (int i = 0; i < oldHeights.Count; i = i + 1)
				{
					newHeights[i] = grp[i];
				}
				int offset = oldHeights.Count;
				for (int i = 0; i < oldRowHeights.Count; i = i + 1)
				{
					newRowHeights[i] = grp[i + offset];
				}
			}
			this.UpdateItemSizes(newWidths, newHeights, newColumnWidths, newRowHeights, oldWidths, oldHeights, oldColumnWidths, oldRowHeights);
			// The parent is told only about the dimensions that actually changed.
			this.UpdateParentSize(oldWidth != newWidth, oldHeight != newHeight);
		}
		/// <summary>
		/// Recursively gives every group under these members a name from CreateUniqueGroupName,
		/// based on this element's name. Members without a group are only descended into.
		/// </summary>
		private void UpdateGroupsNames(CyraVex.Document.Template.RDLReport.TablixMembers members)
		{
			if (members != null)
			{
				for (int i = 0; i < members.Count; i = i + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixMember member = members[i];
					if (member.Group != null)
					{
						member.Group.Name = this.ReportLayout.Document.CreateUniqueGroupName(base.Name, member.Group);
					}
					this.UpdateGroupsNames(member.TablixMembers);
				}
			}
		}
		/// <summary>
		/// Renames groups in the column hierarchy first, then in the row hierarchy. Corner and body
		/// cells hold no groups, so they are not visited.
		/// </summary>
		protected override void UpdateGroupsNames()
		{
			if (this.item.TablixColumnHierarchy != null && this.item.TablixColumnHierarchy.TablixMembers != null)
			{
				this.UpdateGroupsNames(this.item.TablixColumnHierarchy.TablixMembers);
			}
			if (this.item.TablixRowHierarchy != null && this.item.TablixRowHierarchy.TablixMembers != null)
			{
				this.UpdateGroupsNames(this.item.TablixRowHierarchy.TablixMembers);
			}
		}
		/// <summary>
		/// Passes every Visibility found to the base updater. That covers the report items of
		/// corner cells and body cells, then the Visibility of members in both hierarchies. Null
		/// rows, cells, contents or items are skipped.
		/// </summary>
		protected override void UpdateVisibilityToggleItemNames(CyraVex.Document.Template.RDLReport.MultiValuesDictionary dict)
		{
			if (this.item.TablixCorner != null && this.item.TablixCorner.TablixCornerRows != null)
			{
				for (int rowNo = 0; rowNo < this.item.TablixCorner.TablixCornerRows.Count; rowNo = rowNo + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixCornerRow row = this.item.TablixCorner.TablixCornerRows[rowNo];
					if (row != null && row.TablixCornerCells != null)
					{
						for (int cellNo = 0; cellNo < row.TablixCornerCells.Count; cellNo = cellNo + 1)
						{
							CyraVex.Document.Template.RDLReport.TablixCornerCell cell = row.TablixCornerCells[cellNo];
							if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem != null && cell.CellContents.ReportItem.Visibility != null)
							{
								base.UpdateVisibilityToggleItemname(dict, cell.CellContents.ReportItem.Visibility);
							}
						}
					}
				}
			}
			if (this.item.TablixBody != null && this.item.TablixBody.TablixRows != null)
			{
				for (int rowNo = 0; rowNo < this.item.TablixBody.TablixRows.Count; rowNo = rowNo + 1)
				{
					CyraVex.Document.Template.RDLReport.TablixRow row = this.item.TablixBody.TablixRows[rowNo];
					if (row != null && row.TablixCells != null)
					{
						for (int cellNo = 0; cellNo < row.TablixCells.Count; cellNo = cellNo + 1)
						{
							CyraVex.Document.Template.RDLReport.TablixCell cell = row.TablixCells[cellNo];
							if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem != null && cell.CellContents.ReportItem.Visibility != null)
							{
								base.UpdateVisibilityToggleItemname(dict, cell.CellContents.ReportItem.Visibility);
							}
						}
					}
				}
			}
			if (this.item.TablixColumnHierarchy != null)
			{
				this.UpdateVisibilityToggleItemNames(this.item.TablixColumnHierarchy.TablixMembers, dict);
			}
			if (this.item.TablixRowHierarchy != null)
			{
				this.UpdateVisibilityToggleItemNames(this.item.TablixRowHierarchy.TablixMembers, dict);
			}
		}
		/// <summary>
		/// Depth-first over the members. Each member's own Visibility is updated before its
		/// children are visited.
		/// </summary>
		private void UpdateVisibilityToggleItemNames(CyraVex.Document.Template.RDLReport.TablixMembers members, CyraVex.Document.Template.RDLReport.MultiValuesDictionary dict)
		{
			if (members != null)
			{
				for (int i = 0; i < members.Count; i = i + 1)
				{
					if (members[i].Visibility != null)
					{
						base.UpdateVisibilityToggleItemname(dict, members[i].Visibility);
					}
					this.UpdateVisibilityToggleItemNames(members[i].TablixMembers, dict);
				}
			}
		}
		/// <summary>
		/// Compares by reference, so it is true only when the very same ReportItem instance sits in
		/// one of the corner cells.
		/// </summary>
		private bool IsInCorner(CyraVex.Document.Template.RDLReport.ReportItem selectedCell)
		{
			if (this.item.TablixCorner != null && this.item.TablixCorner.TablixCornerRows != null)
			{
				foreach (CyraVex.Document.Template.RDLReport.TablixCornerRow row in this.item.TablixCorner.TablixCornerRows)
				{
					if (row == null || row.TablixCornerCells == null)
					{
						continue;
					}
					foreach (CyraVex.Document.Template.RDLReport.TablixCornerCell cell in row.TablixCornerCells)
					{
						if (cell != null && cell.CellContents != null && cell.CellContents.ReportItem == selectedCell)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Builds one list of header sizes per path down the member tree. i is the header depth,
		/// and j is the current path, shared by ref across the recursion. Members without a header
		/// pass their children through at the same depth. members must not be null, because foreach
		/// over null throws.
		/// </summary>
		private void GetHeaderSizes(CyraVex.Document.Template.RDLReport.TablixMembers members, System.Collections.Generic.List<System.Collections.Generic.List<int>> sizes, int i, ref int j)
		{
			foreach (CyraVex.Document.Template.RDLReport.TablixMember member in members)
			{
				if (member.TablixHeader != null)
				{
					if (j >= sizes.Count)
					{
						sizes.Add(new System.Collections.Generic.List<int>());
					}
					// If the current path already has an entry at this depth, a sibling branch
					// begins. A new path is started and the i ancestor sizes are copied into it.
					// Example: A(20) with children B(10) and C(15) yields [[20,10],[20,15]].
					if (i < sizes[j].Count)
					{
						j++;
						sizes.Add(new System.Collections.Generic.List<int>());
						for (int k = 0; k < i; k = k + 1)
						{
							sizes[j].Add(sizes[j - 1][k]);
						}
					}
					sizes[j].Add(CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(member.TablixHeader.Size));
					if (member.TablixMembers != null)
					{
						this.GetHeaderSizes(member.TablixMembers, sizes, i + 1, ref j);
					}
				}
				else if (member.TablixMembers != null)
				{
					this.GetHeaderSizes(member.TablixMembers, sizes, i, ref j);
				}
			}
		}
		/// <summary>
		/// Merges the per-path size lists into one sequence of shared boundaries. At each level,
		/// the smallest size among the paths that reach that level is added. Larger sizes at that
		/// level are cut to the minimum, and the remainder is inserted as the next level. The loop
		/// stops at the first level that no path reaches. The lists in sizes are changed in place.
		/// </summary>
		private void ExtractSizes(System.Collections.Generic.List<System.Collections.Generic.List<int>> sizes, System.Collections.Generic.List<int> list)
		{
			int level = 0;
			while (true)
			{
				// int.MaxValue marks "no path has this level". Example: [[20],[30]] gives 20,
				// splits the second path into [20,10], then adds 10, for a list of [20,10].
				int minSize = 2147483647;
				for (int j = 0; j < sizes.Count; j++)
				{
					if (sizes[j].Count > level && sizes[j][level] < minSize)
					{
						minSize = sizes[j][level];
					}
				}
				if (minSize == 2147483647)
				{
					break;
				}
				list.Add(minSize);
				for (int k = 0; k < sizes.Count; k++)
				{
					if (sizes[k].Count > level && sizes[k][level] > minSize)
					{
						int accInsert = sizes[k][level] - minSize;
						sizes[k][level] = minSize;
						sizes[k].Insert(level + 1, accInsert);
					}
				}
				level = level + 1;
			}
		}
		/// <summary>
		/// Counts the leaf members under a collection, which is the number of body columns or rows
		/// that a header spans. A null or empty collection counts as 1. Example: children X (a
		/// leaf) and Y (with two leaves) give 1+2 = 3.
		/// </summary>
		private int GetSpanCount(CyraVex.Document.Template.RDLReport.TablixMembers members)
		{
			int count = 0;
			if (members != null)
			{
				foreach (CyraVex.Document.Template.RDLReport.TablixMember member in members)
				{
					count = count + this.GetSpanCount(member.TablixMembers);
				}
			}
			if (count == 0)
			{
				count = 1;
			}
			return count;
		}
		/// <summary>
		/// Creates header elements depth-first, parent before children, giving each the next
		/// paintOrder. Returns the width the member covers, which is the sum of bodyWidths over its
		/// colSpan leaf columns starting at colIdx. bodyWidths must hold all of those entries, or
		/// indexing throws.
		/// </summary>
		private int CreateChildrensColumnHeader(CyraVex.Document.Template.RDLReport.TablixMember member, int top, int left, int colIdx, System.Collections.Generic.List<int> bodyWidths, ref int paintOrder, ref int colSpan)
		{
			colSpan = this.GetSpanCount(member.TablixMembers);
			int offset = 0;
			for (int i = 0; i < colSpan; i++)
			{
				offset = offset + bodyWidths[colIdx + i];
			}
			int height = 0;
			if (member.TablixHeader != null)
			{
				height = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(member.TablixHeader.Size);
				if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem != null)
				{
					BaseElement childElement = base.CreateElement(member.TablixHeader.CellContents.ReportItem);
					if (childElement != null)
					{
						System.Drawing.Rectangle r = new System.Drawing.Rectangle(left, top, offset, height);
						childElement.Bounds = r;
						childElement.PaintOrder = paintOrder++;
						this.AddChild(childElement);
					}
				}
			}
			// Children sit directly below this header, or at the same top if there is no header,
			// and are laid out left to right. Each child advances left by its width and colIdx by
			// its span.
			if (member.TablixMembers != null)
			{
				top = top + height;
				foreach (CyraVex.Document.Template.RDLReport.TablixMember child in member.TablixMembers)
				{
					int childColSpan = 1;
					int size = this.CreateChildrensColumnHeader(child, top, left, colIdx, bodyWidths, ref paintOrder, ref childColSpan);
					left = left + size;
					colIdx = colIdx + childColSpan;
				}
			}
			return offset;
		}
		/// <summary>
		/// Mirrors the column version with the axes swapped: header width comes from
		/// TablixHeader.Size, and height is the sum of the spanned body rows. Children stack
		/// downward to the right of this header.
		/// </summary>
		private int CreateChildrensRowHeader(CyraVex.Document.Template.RDLReport.TablixMember member, int top, int left, int rowIdx, System.Collections.Generic.List<int> bodyHeights, ref int paintOrder, ref int rowSpan)
		{
			rowSpan = this.GetSpanCount(member.TablixMembers);
			int offset = 0;
			// Rows beyond the end of bodyHeights are skipped, so a header over missing rows gets a
			// height of 0 for them instead of throwing.
			for (int i = 0; i < rowSpan; i++)
			{
				if (rowIdx + i < bodyHeights.Count)
				{
					offset = offset + bodyHeights[rowIdx + i];
				}
			}
			int width = 0;
			if (member.TablixHeader != null)
			{
				width = CyraVex.Designer.RDLReport.ReportLayout.UnitToPixel(member.TablixHeader.Size);
				if (member.TablixHeader.CellContents != null && member.TablixHeader.CellContents.ReportItem != null)
				{
					BaseElement childElement = base.CreateElement(member.TablixHeader.CellContents.ReportItem);
					if (childElement != null)
					{
						System.Drawing.Rectangle r = new System.Drawing.Rectangle(left, top, width, offset);
						childElement.Bounds = r;
						childElement.PaintOrder = paintOrder++;
						this.AddChild(childElement);
					}
				}
			}
			if (member.TablixMembers != null)
			{
				left = left + width;
				foreach (CyraVex.Document.Template.RDLReport.TablixMember child in member.TablixMembers)
				{
					int childRowSpan = 1;
					int size = this.CreateChildrensRowHeader(child, top, left, rowIdx, bodyHeights, ref paintOrder, ref childRowSpan);
					top = top + size;
					rowIdx = rowIdx + childRowSpan;
				}
			}
			return offset;
		}
	}
}
