/*
 * A ListView in Details view that draws TreeListViewItem rows as a tree, with dotted connector
 * lines, a plus or minus box for items that have children, and a 20-pixel indent per level. The
 * view stores no nesting of its own. Depth and siblings are recomputed for each painted cell by
 * walking parents through GetParent, GetFurther and GetDepth. A click inside an item's expander
 * slot toggles Expanded, which inserts or removes the children in Items, and the before and after
 * events are raised around that toggle. Sort and Expand delegate to each item's own Sort and
 * Expand.
 */
using System;  
using System.Windows.Forms;  
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DalnoVo.Controls {
	public class TreeListView : ListView {

		public delegate void SelectionChanged(object sender, ListViewItem item);
		public event SelectionChanged OnSelectionChanged;

		public delegate void ExpandedChanged(object sender, TreeListViewItem item);
		public event ExpandedChanged OnBeforeExpandedChanged;
		public event ExpandedChanged OnAfterExpandedChanged;

		private static Bitmap BITMAP_PLUS;
		private static Bitmap BITMAP_MINUS;
		private static Pen PEN_LINE;
		private static int INDENT;

		/// <summary>
		/// Builds the expander bitmaps once for all instances. The base is a 9 by 9 box with a
		/// vertical gradient and an edge outline that leaves out the corner pixels. It is copied
		/// into a minus version with a horizontal bar and a plus version that adds a vertical bar.
		/// The copies are taken before the using block disposes the base bitmap.
		/// </summary>
		static TreeListView() {

			using (Bitmap bitmap = new Bitmap(9, 9)) {
				using (Graphics graphics = Graphics.FromImage(bitmap)) {

					using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 8, 8), Color.FromArgb(252, 252, 252), Color.FromArgb(227, 227, 227), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
						graphics.FillRectangle(brush, 0, 0, 8, 8);

					using (Pen pen = new Pen(Color.FromArgb(186, 187, 188)))
						graphics.DrawRectangle(pen, new Rectangle(0, 0, 8, 8));

					using (Pen pen = new Pen(Color.FromArgb(145, 145, 145))) {
						graphics.DrawLine(pen, 1, 0, 7, 0);
						graphics.DrawLine(pen, 8, 1, 8, 7);
						graphics.DrawLine(pen, 1, 8, 7, 8);
						graphics.DrawLine(pen, 0, 1, 0, 7);
					}
				}

				BITMAP_MINUS = new Bitmap(bitmap);
				using (Graphics graphics = Graphics.FromImage(BITMAP_MINUS))
					using (Pen pen = new Pen(Color.FromArgb(75, 99, 167))) {
						graphics.DrawLine(pen, 2, 4, 6, 4);
					}

				BITMAP_PLUS = new Bitmap(bitmap);
				using (Graphics graphics = Graphics.FromImage(BITMAP_PLUS)) {
					using (Pen pen = new Pen(Color.FromArgb(41, 66, 114))) {
						graphics.DrawLine(pen, 4, 2, 4, 6);
					}
					using (Pen pen = new Pen(Color.FromArgb(75, 99, 167)))
						graphics.DrawLine(pen, 2, 4, 6, 4);
				}
			}

			// Dotted pen for the connector lines. INDENT is the width in pixels of one tree level,
			// and also of the expander slot and the image slot.
			PEN_LINE = new Pen(Color.FromArgb(128, 128, 128));
			PEN_LINE.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			INDENT = 20;
		}

		private bool drawFlat = false;
		/// <summary>
		/// If set to true, items will be drawn flat.
		/// </summary>
		public bool DrawFlat {
			get { return this.drawFlat; }
			set { this.drawFlat = value; }
		}
		/// <summary>
		/// Holds the index of the row whose label is being edited, or -1. While that row is
		/// unfocused, OnDrawSubItem skips its first-column text.
		/// </summary>
		private int labelEdit = -1; // To determonize if one has to draw select rectangles during text editing

		/// <summary>
		/// OwnerDraw sends all painting to the OnDraw overrides below, and Details view is the only
		/// view in which they draw the tree.
		/// </summary>
		public TreeListView() {
			
			DoubleBuffered = true;
			FullRowSelect = true;
			HeaderStyle = ColumnHeaderStyle.Nonclickable;
			HideSelection = false;
			HoverSelection = false;
			MultiSelect = false;
			OwnerDraw = true;
			ShowItemToolTips = false;
			UseCompatibleStateImageBehavior = false;
			View = View.Details;
		}

		// ListView support 

		private bool manuallyWidthSetting = false;
		/// <summary>
		/// Counts width-changing events since the last completed change. manuallyWidthSetting marks
		/// the control's own width adjustment, so that adjustment is neither counted nor adjusted
		/// again.
		/// </summary>
		private int manuallyWidthCount = 0;

		protected override void OnBeforeLabelEdit(LabelEditEventArgs e) {
			labelEdit = e.Item;
			base.OnBeforeLabelEdit(e);
		}

		protected override void OnAfterLabelEdit(LabelEditEventArgs e) {
			labelEdit = -1;
			base.OnAfterLabelEdit(e);
		}

		protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e) {
			if (!manuallyWidthSetting) manuallyWidthCount++;
			base.OnColumnWidthChanging(e);
		}

		/// <summary>
		/// When exactly one changing event came before this change, the column is widened by 24
		/// pixels, so 100 becomes 124. Setting Width raises the width events again, and the flag
		/// stops that nested round from adding another 24. The count is reset after every change,
		/// so each resize is judged on its own.
		/// </summary>
		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e) {
			if (!manuallyWidthSetting && manuallyWidthCount == 1) {
				manuallyWidthSetting = true;
				this.Columns[e.ColumnIndex].Width += 24;
				manuallyWidthSetting = false;
			}
			manuallyWidthCount = 0;
			base.OnColumnWidthChanged(e);
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e) {
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		/// <summary>
		/// In Details view the row itself is left undrawn, because OnDrawSubItem paints every cell,
		/// including the first.
		/// </summary>
		protected override void OnDrawItem(DrawListViewItemEventArgs e) {
			if (this.View == View.Details) {
				e.DrawDefault = false;
				return;
			}
			e.DrawDefault = true;
			base.OnDrawItem(e);
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e) {

			if (this.View == View.Details) {

				Graphics graphics = e.Graphics;
				if (graphics != null && e.Item != null && e.SubItem != null) {

					bool allowDrawText = true;
					Rectangle rectangle = e.Bounds;

					// A focused row gets a focus rectangle across the whole item. Only an
					// unfocused row that is being label-edited hides its first-column text.
					if ((e.ItemState & ListViewItemStates.Focused) == ListViewItemStates.Focused) {
						ControlPaint.DrawFocusRectangle(graphics, e.Item.Bounds, e.Item.ForeColor, e.Item.BackColor);
					}
					else if (e.ItemIndex == labelEdit) allowDrawText = e.ColumnIndex != 0;

					if (e.Item.Selected)
						graphics.FillRectangle(SystemBrushes.Highlight, rectangle);
					else if (!e.SubItem.BackColor.IsEmpty)
						using (Brush brush = new SolidBrush(e.SubItem.BackColor))
							graphics.FillRectangle(brush, rectangle);

					// Tree decoration goes only into the first column. x starts at the slot of the
					// item's own level and steps left by one INDENT per ancestor, so each level's
					// vertical line sits 10 pixels into that level's slot.
					if (!this.drawFlat && e.ColumnIndex == 0) {

						int depth = GetDepth(e.Item);
						int x = rectangle.X + INDENT * depth;
						int y = rectangle.Y;

						for (ListViewItem item = e.Item; item != null; item = GetParent(item)) {

							int currentDepth = GetDepth(item);
							ListViewItem furtherSibling = GetFurther(item);
							int furtherSiblingDepth = GetDepth(furtherSibling);

							int action = 0;
							// For the painted item, a following sibling at the same depth gives a
							// full vertical line with a branch to the right; otherwise the line
							// stops halfway and ends in the branch. An ancestor draws a line
							// through the whole row only when it has a later sibling. For example,
							// an item at depth 2 draws its branch at X+50, its parent's line at
							// X+30 and the top item's line at X+10.
							if (depth == 0 || item == e.Item) {
								if (furtherSibling != null && currentDepth == furtherSiblingDepth)
									action = 2;
								else action = 3;
							} else if (furtherSibling != null)
								action = 1;

							switch (action) {
								case 1:
									graphics.DrawLine(PEN_LINE, x + INDENT / 2, y, x + INDENT / 2, y + rectangle.Height);
									break;
								case 2:
									graphics.DrawLine(PEN_LINE, x + INDENT / 2, y, x + INDENT / 2, y + rectangle.Height);
									graphics.DrawLine(PEN_LINE, x + INDENT / 2, y + rectangle.Height / 2, x + INDENT, y + rectangle.Height / 2);
									break;
								case 3:
									graphics.DrawLine(PEN_LINE, x + INDENT / 2, y, x + INDENT / 2, y + rectangle.Height / 2);
									graphics.DrawLine(PEN_LINE, x + INDENT / 2, y + rectangle.Height / 2, x + INDENT, y + rectangle.Height / 2);
									break;
							}
							x -= INDENT;
						}
						if (e.Item is TreeListViewItem) {
							TreeListViewItem item = e.Item as TreeListViewItem;
							if (item.ChildItems.Count > 0) {
								// Centers the 9-pixel box in the 20-pixel slot of the item's
								// level, 5 pixels in from the left, and centers it vertically in
								// the row.
								x = rectangle.X + INDENT * depth + (INDENT - BITMAP_MINUS.Width) / 2;
								y = rectangle.Y + (rectangle.Height - BITMAP_MINUS.Height) / 2;
								graphics.DrawImage(item.Expanded ? BITMAP_MINUS : BITMAP_PLUS, x, y);
							}
						}
						// Image and text start after one slot per level plus the expander slot,
						// which is 40 pixels at depth 1.
						rectangle.X += INDENT * depth + INDENT;
						rectangle.Width -= INDENT * depth + INDENT;
					}

					if (rectangle.Width > 0) {
						Image image = null;
						// Column 0 takes the item's image. A TreeListViewSubItem cell uses its own
						// image instead. The image is drawn clipped and centered in one INDENT
						// slot, and the text starts after that slot.
						if (e.ColumnIndex == 0) image = GetImage(base.SmallImageList, e.Item.ImageIndex, e.Item.ImageKey);
						if (e.SubItem is TreeListViewItem.TreeListViewSubItem) {
							TreeListViewItem.TreeListViewSubItem item = e.SubItem as TreeListViewItem.TreeListViewSubItem;
							image = GetImage(base.SmallImageList, item.ImageIndex, item.ImageKey);
						}
						if (image != null) {
							graphics.SetClip(rectangle);
							graphics.DrawImage(image, rectangle.X + (INDENT - image.Width) / 2, rectangle.Y + (rectangle.Height - image.Height) / 2);
							graphics.ResetClip();
							rectangle.X += INDENT;
							rectangle.Width -= INDENT;
						}
					}

					if (allowDrawText && rectangle.Width > 0) {
                        // The text is drawn on a single line, centered vertically and aligned
                        // horizontally by the column's TextAlign.
                        StringFormat format = new StringFormat(StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap);
						format.LineAlignment = StringAlignment.Center;
						switch (Columns[e.ColumnIndex].TextAlign) {
							case HorizontalAlignment.Center:
								format.Alignment = StringAlignment.Center;
								break;
							case HorizontalAlignment.Left:
								format.Alignment = StringAlignment.Near;
								break;
							case HorizontalAlignment.Right:
								format.Alignment = StringAlignment.Far;
								break;
						}
						if (e.Item.Selected)
							graphics.DrawString(e.SubItem.Text, e.SubItem.Font, SystemBrushes.HighlightText, rectangle, format);
						else using (Brush brush = new SolidBrush(e.SubItem.ForeColor))
								graphics.DrawString(e.SubItem.Text, e.SubItem.Font, brush, rectangle, format);
					}
				}
				e.DrawDefault = false;
				return;
			}
			e.DrawDefault = true;
			base.OnDrawSubItem(e);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			
			// Compares the click's X against the expander slot of an item at depth d, which is the
			// open range from 20d to 20d+20 pixels, for example 20 to 40 at depth 1.
			ListViewItem item = this.GetItemAt(e.X, e.Y);
			if (item != null && !this.drawFlat && item is TreeListViewItem) {
				TreeListViewItem treeItem = item as TreeListViewItem;
				if (treeItem.ChildItems.Count > 0) {
					
					int depth = GetDepth(treeItem);
					if (depth * INDENT < e.X && e.X < INDENT * depth + INDENT) {
						
						// The before and after events bracket the toggle, so handlers of the after
						// event already see the children inserted or removed.
						if (OnBeforeExpandedChanged != null)
							OnBeforeExpandedChanged.Invoke(this, treeItem);
						
						treeItem.Expanded = !treeItem.Expanded;
						
						if (OnAfterExpandedChanged != null)
							OnAfterExpandedChanged.Invoke(this, treeItem);
					}
				}
			}
			// Selection events are raised before base handling changes the selection. A click on
			// an unselected item reports that item. A click on empty space reports the first
			// currently selected item, if there is one.
			if (item != null) {
				if (!item.Selected && OnSelectionChanged != null) OnSelectionChanged.Invoke(this, item);
			} else {
				foreach (ListViewItem i in this.SelectedItems) {
					if (OnSelectionChanged == null) break;
					OnSelectionChanged.Invoke(this, i);
					break;
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// An image key takes precedence over the index. An index outside the list, such as the
		/// default -1, gives null, and so does a missing image list.
		/// </summary>
		private Image GetImage(ImageList imageList, int imageIndex, string imageKey) {
			if (imageList != null) {
				if (!string.IsNullOrEmpty(imageKey)) {
					return imageList.Images[imageKey];
				}
				if (-1 < imageIndex && imageIndex < imageList.Images.Count) {
					return imageList.Images[imageIndex];
				}
            }
            return null;
		}

		/// <summary>
		/// Tree items answer from their Parent field. Any other item is found by scanning earlier
		/// rows for a TreeListViewItem whose ChildItems contains it, and null is returned when none
		/// does.
		/// </summary>
		private ListViewItem GetParent(ListViewItem item) {
			if (item != null) {
				if (item is TreeListViewItem) return (item as TreeListViewItem).Parent;
				for (int i = item.Index - 1; 0 <= i; i--) {
					if (this.Items[i] is TreeListViewItem) {
						TreeListViewItem parent = (TreeListViewItem)this.Items[i];
						if (parent.ChildItems.Contains(item))
							return this.Items[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the next sibling. For a tree item that is not its parent's last child, this is
		/// the next entry in the parent's ChildItems. Otherwise the rows after the item are scanned
		/// for the first one at the same depth, stopping at any shallower row. When groups are
		/// shown, that row must also be in the same group.
		/// </summary>
		private ListViewItem GetFurther(ListViewItem item) {
			if (item != null) {
				if (item is TreeListViewItem) {
                    TreeListViewItem treeItem = item as TreeListViewItem;
                    if (treeItem.Parent != null) {
                        int index = treeItem.Parent.ChildItems.IndexOf(treeItem);
                        if (index + 1 < treeItem.Parent.ChildItems.Count) {
                            return treeItem.Parent.ChildItems[index + 1];
                        }
                    }
                }
				int depth = GetDepth(item);
				for (int i = item.Index + 1; i < this.Items.Count; i++) {
					int currentDepth = GetDepth(this.Items[i]);
					if (currentDepth == depth) {
						if (!this.ShowGroups || item.Group == this.Items[i].Group) {
							return this.Items[i];
						}
					} else if (currentDepth < depth)
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts parent steps up to a root, so a top-level item gives 0 and a child of a child
		/// gives 2. A null item also gives 0.
		/// </summary>
		private int GetDepth(ListViewItem item) {
			int depth = 0;
			if (item != null) {
				while ((item = GetParent(item)) != null) depth++;
			}
			return depth;
		}

		public void Sort() {
			Sort(new TreeListViewItem.NameComparer());
		}

		/// <summary>
		/// Expanded items are collapsed first, so Items holds no child rows during the sort and
		/// their ChildItems may be changed. The recorded items are expanded again at the end.
		/// </summary>
		public void Sort(IComparer comparer) {

			List<TreeListViewItem> expandables = new List<TreeListViewItem>();
			foreach (ListViewItem item in Items) {
				if (item is TreeListViewItem) {
					TreeListViewItem tvItem = item as TreeListViewItem;
					if (tvItem.Expanded) {
						tvItem.Expanded = false;
						expandables.Add(tvItem);
					}
				}
			}

			if (this.Items.Count > 1) {
				ListViewItem[] items = new ListViewItem[this.Items.Count];
				this.Items.CopyTo(items, 0);
				Array.Sort(items, comparer);
				// Group memberships are recorded before Items.Clear and assigned back to each item
				// before the sorted array is added again, so items keep their groups.
				Dictionary<ListViewItem, ListViewGroup> collection = new Dictionary<ListViewItem, ListViewGroup>();
				foreach (ListViewItem item in Items)
					if (item.Group != null) {
						collection.Add(item, item.Group);
					}
				this.Items.Clear();
				foreach (KeyValuePair<ListViewItem, ListViewGroup> pair in collection)
					pair.Key.Group = pair.Value;
				this.Items.AddRange(items);
			}
			// Each row's children are then sorted recursively with the same comparer.
			foreach (ListViewItem item in Items) {
				if (item is TreeListViewItem) {
					(item as TreeListViewItem).Sort(comparer);
				}
			}

			foreach (TreeListViewItem expandable in expandables) {
				expandable.Expanded = true;
			}
		}

		/// <summary>
		/// Expands every tree item currently in Items, together with all of its descendants.
		/// </summary>
		public void Expand() {
			foreach (ListViewItem item in this.Items) {
				if (item is TreeListViewItem) {
					(item as TreeListViewItem).Expand();
				}
			}
		}
	}
}
