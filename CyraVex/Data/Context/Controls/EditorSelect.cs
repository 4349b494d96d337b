/*
 * Draws a scrolling list of rows, each with an optional icon, text and a right-aligned strip of
 * clickable action images, and lets the user reorder rows by dragging. OnPaint lays out the rows
 * from the scrollbar value downward and stores each row's and action's hit rectangle, and the
 * mouse handlers test clicks against those rectangles, so hit tests always reflect the last paint.
 * Hover state (highlight, highlightAction) and press state (select, selectAction) are tracked
 * apart from the committed selectedIndex, and mouse-up turns a press into an action or select
 * event. Moving more than DRAG_OFFSET pixels with a row pressed starts a drag whose target slot
 * OnDragOver keeps in dragIndex, and OnDragDrop moves the row and shifts the selection indices to
 * match.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace CyraVex.Data.Context.Controls
{
	class EditorSelect : Control
	{
		#region Events

		public event ItemHighlight OnItemHighlight;

		public event ItemAction OnItemAction;

		public event ItemSelect OnItemSelect;

		public event ItemOrderChange OnItemOrderChange;

		#endregion

		#region Variables

		private bool autoSize;

		/// <summary>
		/// Border thickness in pixels; the white fill, the scrollbar and the first row are inset by
		/// it.
		/// </summary>
		private int BORDER_SIZE;

		private List<EditorSelectItem> items;
		private Font FONT;
		/// <summary>
		/// Row height in pixels, also used as the width of the icon column.
		/// </summary>
		private int ITEM_HEIGHT;
		/// <summary>
		/// Number of rows shown at once, also the scrollbar page size.
		/// </summary>
		private int ITEM_SIZE_COUNT;
		/// <summary>
		/// Smallest text-column width RefreshSize will use.
		/// </summary>
		private int ITEM_SIZE_MINIMUM;
		private StringFormat TEXT_FORMAT;
		/// <summary>
		/// Insertion slot from 0 to items.Count while a drag runs, or -1; a slot equal to
		/// items.Count means after the last row.
		/// </summary>
		private int dragIndex;
		/// <summary>
		/// Pixels the mouse must move before a drag starts, and the height of the top and bottom
		/// bands that auto-scroll during a drag.
		/// </summary>
		private int DRAG_OFFSET;
		private System.Drawing.Point dragPoint;
		/// <summary>
		/// Hovered row, or -1; highlightAction is the hovered action within it, or -1.
		/// </summary>
		private int highlight;
		private int highlightAction;
		private ToolTip help;
		/// <summary>
		/// Row pressed with the button held, or -1 when the press hit an action or nothing;
		/// selectAction holds a pressed enabled action.
		/// </summary>
		private int select;
		private int selectAction;
		private int selectedIndex;
		/// <summary>
		/// Its Value is the index of the first visible row.
		/// </summary>
		private VScrollBar strap;

		#endregion

		#region Delegates

		public delegate void ItemAction(object sender, EditorSelectItem item, EditorSelectItemAction action);

		public delegate void ItemHighlight(object sender, EditorSelectItem item);

		public delegate void ItemOrderChange(object sender, EditorSelectItem item, int oIndex, int nIndex);

		public delegate void ItemSelect(object sender, EditorSelectItem item);

		#endregion

		#region Classes

		/// <summary>
		/// Drag payload carrying the source row index; OnDragDrop accepts only this type.
		/// </summary>
		internal class DragObject
		{
			public int Index { get; private set; }

			public DragObject(int index)
			{
				this.Index = index;
			}
		}

		#endregion

		#region Properties

		public bool AutoSize
		{
			get { return autoSize; }
			set { autoSize = value; }
		}

		/// <summary>
		/// The live list; the scrollbar range only follows count changes after RefreshSize or
		/// RefreshStrip.
		/// </summary>
		public List<EditorSelectItem> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Scrolls so the chosen row is the last visible one, without raising OnItemSelect; e.g. 15
		/// with 11 rows gives strap.Value 5 (rows 5 to 15), while 3 gives Max(0, -7) = 0.
		/// </summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = value;

				if (selectedIndex > 0 || selectedIndex > ITEM_SIZE_COUNT)
				{
					strap.Value = Math.Max(0, selectedIndex - ITEM_SIZE_COUNT + 1);
				}
				else
				{
					strap.Value = 0;
				}

				Refresh();
			}
		}

		#endregion

		#region Construction

		public EditorSelect()
		{
			// Opaque skips background erasing, so OnPaint must fill the whole client area itself.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			BORDER_SIZE = 1;

			FONT = new Font("Segoe UI", 9.0f, FontStyle.Regular);

			ITEM_HEIGHT = 19;
			ITEM_SIZE_COUNT = 11;
			ITEM_SIZE_MINIMUM = 45;
			TEXT_FORMAT = new StringFormat();
			TEXT_FORMAT.Alignment = StringAlignment.Near;
			TEXT_FORMAT.LineAlignment = StringAlignment.Center;
			DRAG_OFFSET = 4;

			this.AllowDrop = true;
			this.Height = 100;
			this.Margin = new Padding(0);
			this.Padding = new Padding(0);
			this.Width = 100;

			autoSize = true;

			items = new List<EditorSelectItem>();

			selectedIndex = -1;
			highlight = -1;
			highlightAction = -1;
			select = -1;
			selectAction = -1;

			dragPoint = Point.Empty;
			dragIndex = -1;

			help = new ToolTip();
			help.AutomaticDelay = 1000;
			help.InitialDelay = 1000;
			help.ReshowDelay = 1000;

			strap = new VScrollBar();
			strap.Minimum = 0;
			// Placeholder range; RefreshStrip sets the real one when the control becomes visible.
			strap.Maximum = Int32.MaxValue;
			strap.Visible = false;
			this.Controls.Add(strap);
			strap.ValueChanged += new EventHandler(strap_ValueChanged);
		}

		#endregion

		#region Access

		private void strap_ValueChanged(object sender, EventArgs e)
		{
			Refresh();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Rows outside the visible window get Rectangle.Empty bounds, so clicks and hovers can
		/// never land on them.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			if (g != null && this.Width > 0 && this.Height > 0)
			{
				g.FillRectangle(Brushes.White, new Rectangle(BORDER_SIZE, BORDER_SIZE, this.Width - (2 * BORDER_SIZE), this.Height - (2 * BORDER_SIZE)));

				using (Pen pen = new Pen(Color.FromArgb(180, 180, 180), BORDER_SIZE))
				{
					g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				}

				int x = BORDER_SIZE;
				int y = BORDER_SIZE;

				// Last visible index; with 20 items and strap.Value 5 it is 15, with 8 items and
				// Value 0 it is 7.
				int end = Math.Min(items.Count, strap.Value + ITEM_SIZE_COUNT) - 1;

				for (int i = 0; i < items.Count; i++)
				{
					if (strap.Value <= i && i <= end)
					{
						EditorSelectItem item = items[i];

						// Starts after the icon column when the row has an image and stops short
						// of the scrollbar.
						Rectangle bounds = new Rectangle(x + (item.Image != null ? ITEM_HEIGHT : 0), y, this.Width - (x + (item.Image != null ? ITEM_HEIGHT : 0)) - strap.Width - BORDER_SIZE - 1, ITEM_HEIGHT);

						// A pressed row gets the darker gradient; the selected row is filled only
						// while nothing is pressed.
						if (select == -1 && i == selectedIndex)
						{
							using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color.FromArgb(242, 252, 255), Color.FromArgb(194, 224, 255), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
							{
								g.FillRectangle(brush, bounds);
							}
						}
						else if (i == select)
						{
							using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color.FromArgb(213, 247, 254), Color.FromArgb(155, 205, 255), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
							{
								g.FillRectangle(brush, bounds);
							}
						}

						// && binds tighter than ||, so the outline marks the selected row, or the
						// hovered row when the pointer is not on one of its actions.
						if (i == selectedIndex || i == highlight && highlightAction == -1)
						{
							using (Pen pen = new Pen(Color.FromArgb(51, 153, 255)))
							{
								g.DrawRectangle(pen, bounds);
							}
						}

						if (item.Image != null)
						{
							g.DrawImage(item.Image, x + (ITEM_HEIGHT - item.Image.Width) / 2, y + (ITEM_HEIGHT - item.Image.Height) / 2);
						}

						// Actions are placed right to left: the first starts strap.Width pixels in
						// from the row's right edge, and each later one sits further left by the
						// widths before it. Disabled actions take space but are not drawn.
						int rx = strap.Width;

						if (item.Action != null)
						{
							for (int k = 0; k < item.Action.Length; k++)
							{
								item.Action[k].Bounds = new Rectangle(bounds.X + bounds.Width - rx, bounds.Y, item.Action[k].Image.Width + 2, bounds.Height);

								if (item.Action[k].Enabled)
								{
									// A pressed action is drawn 4 pixels smaller and a hovered one
									// 4 pixels larger, both about the same center.
									if (i == highlight && k == selectAction)
									{
										g.DrawImage(item.Action[k].Image, new Rectangle(item.Action[k].Bounds.X + 1 + 2, item.Action[k].Bounds.Y + ((item.Action[k].Bounds.Height + 1 - item.Action[k].Image.Height) / 2 + 1) + 2, item.Action[k].Image.Width - 4, item.Action[k].Image.Height - 4));
									}
									else if (i == highlight && k == highlightAction)
									{
										g.DrawImage(item.Action[k].Image, new Rectangle(item.Action[k].Bounds.X + 1 - 2, item.Action[k].Bounds.Y + ((item.Action[k].Bounds.Height + 1 - item.Action[k].Image.Height) / 2 + 1) - 2, item.Action[k].Image.Width + 4, item.Action[k].Image.Height + 4));
									}
									else
									{
										g.DrawImage(item.Action[k].Image, item.Action[k].Bounds.X + 1, item.Action[k].Bounds.Y + ((item.Action[k].Bounds.Height + 1 - item.Action[k].Image.Height) / 2 + 1));
									}
								}

								rx += item.Action[k].Bounds.Width;
							}
						}

						if (!String.IsNullOrEmpty(item.Text))
						{
							// The text width is reduced by rx so text stops before the action
							// strip.
							g.DrawString(item.Text, FONT, Brushes.Black, new Rectangle(bounds.X, bounds.Y, bounds.Width - rx, bounds.Height), TEXT_FORMAT);
						}

						// The dashed drop marker goes on the top edge of the row at dragIndex, or
						// on the bottom edge of the last visible row when the slot is just past
						// it.
						if (i == dragIndex || i == end && i + 1 == dragIndex)
						{
							int dragY = i == dragIndex ? bounds.Y : bounds.Y + bounds.Height - 1;

							using (Pen pen = new Pen(Color.FromArgb(0, 102, 204), 2.0f))
							{
								pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

								g.DrawLine(pen, bounds.X, dragY, bounds.X + bounds.Width, dragY);
							}
						}

						// The stored hit rectangle extends ITEM_HEIGHT pixels left to take in the
						// icon column.
						item.Bounds = new Rectangle(bounds.X - ITEM_HEIGHT, bounds.Y, bounds.Width + ITEM_HEIGHT, bounds.Height);

						y += ITEM_HEIGHT;
					}
					else
					{
						items[i].Bounds = Rectangle.Empty;
					}
				}
			}
		}

		/// <summary>
		/// A press on an enabled action sets only selectAction, a press on a disabled action sets
		/// neither, and any press cancels a drag marker.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			dragPoint = e.Location;

			int pressedItem = -1;
			int pressedAction = -1;

			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].Bounds.Contains(e.Location))
				{
					pressedItem = i;

					if (items[i].Action != null)
					{
						for (int j = 0; j < items[i].Action.Length; j++)
						{
							if (items[i].Action[j].Bounds.Contains(e.Location))
							{
								if (items[i].Action[j].Enabled)
								{
									pressedAction = j;
								}

								pressedItem = -1;

								break;
							}
						}
					}

					break;
				}
			}

			if ((select != pressedItem || selectAction != pressedAction) || dragIndex != -1)
			{
				select = pressedItem;
				selectAction = pressedAction;

				dragIndex = -1;

				Refresh();
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// The action's row is taken from highlight, the row hovered before the press, because
		/// hover is not updated while a button is held.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (selectAction != -1)
			{
				if (OnItemAction != null)
				{
					OnItemAction(this, items[highlight], items[highlight].Action[selectAction]);
				}
			}

			if (select != -1)
			{
				// A selection is committed only if the button is released inside the pressed row,
				// and the event fires only when the index changes.
				if (items[select].Bounds.Contains(e.Location))
				{
					if (select != selectedIndex)
					{
						selectedIndex = select;

						if (OnItemSelect != null)
						{
							OnItemSelect(this, items[select]);
						}
					}
				}
			}

			if (select != -1 || selectAction != -1 || dragIndex != -1)
			{
				select = -1;
				selectAction = -1;
				dragIndex = -1;

				Refresh();
			}

			base.OnMouseUp(e);
		}
		
		/// <summary>
		/// With no button held it tracks hover and tooltips; with a button held it may start a
		/// drag.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (MouseButtons == MouseButtons.None)
			{
				int hoverItem = -1;
				int hoverAction = -1;

				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].Bounds.Contains(e.Location))
					{
						hoverItem = i;

						if (items[i].Action != null)
						{
							for (int j = 0; j < items[i].Action.Length; j++)
							{
								if (items[i].Action[j].Bounds.Contains(e.Location))
								{
									hoverAction = j;

									break;
								}
							}
						}

						break;
					}
				}

				if (highlight != hoverItem || highlightAction != hoverAction || dragIndex != -1)
				{
					EditorSelectItem item = hoverItem != -1 ? items[hoverItem] : null;
					EditorSelectItemAction hoverItemAction = hoverAction != -1 && item != null && item.Action != null ? items[hoverItem].Action[hoverAction] : null;

					// The tooltip is cleared first, so a row without tooltip text shows none; an
					// action's tooltip wins over the row's.
					help.SetToolTip(this, null);

					if (item != null)
					{
						if (!String.IsNullOrEmpty(item.ToolTipTitle))
						{
							help.ToolTipTitle = item.ToolTipTitle;
						}

						if (hoverItemAction != null && !String.IsNullOrEmpty(hoverItemAction.Tooltip))
						{
							help.SetToolTip(this, hoverItemAction.Tooltip);
						}
						else if (item != null && !String.IsNullOrEmpty(item.ToolTipText))
						{
							help.SetToolTip(this, item.ToolTipText);
						}
					}

					if (highlight != hoverItem)
					{
						highlight = hoverItem;

						if (OnItemHighlight != null)
						{
							OnItemHighlight(this, item);
						}
					}

					if (highlightAction != hoverAction)
					{
						highlightAction = hoverAction;
					}

					if (dragIndex != -1)
					{
						dragIndex = -1;
					}

					Refresh();
				}
			}
			else
			{
				if (items.Count > 1)
				{
					// For example, moving 5 pixels on either axis starts a drag, while 4 pixels
					// does not.
					if ((e.X > dragPoint.X ? e.X - dragPoint.X : dragPoint.X - e.X) > DRAG_OFFSET || (e.Y > dragPoint.Y ? e.Y - dragPoint.Y : dragPoint.Y - e.Y) > DRAG_OFFSET)
					{
						if (select != -1)
						{
							dragIndex = select;

							Refresh();

							// DoDragDrop runs a modal loop until the drop, during which OnDragOver
							// and OnDragDrop fire.
							DoDragDrop(new DragObject(dragIndex), DragDropEffects.Move);
						}
					}
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// A standard 120-unit wheel notch scrolls 120 / 19 = 6 rows; positive delta scrolls
			// up.
			int delta = e.Delta / ITEM_HEIGHT;

			if (delta != 0)
			{
				// The upper bound is the largest reachable Value; with 20 items it is 19 - 11 + 1
				// = 9.
				strap.Value = Math.Max(0, Math.Min(strap.Maximum - strap.LargeChange + 1, strap.Value - delta));
			}

			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Clears hover and reports a null highlighted item.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (highlight != -1 || highlightAction != -1)
			{
				if (highlight != -1)
				{
					highlight = -1;

					if (OnItemHighlight != null)
					{
						OnItemHighlight(this, null);
					}
				}

				if (highlightAction != -1)
				{
					highlightAction = -1;
				}

				Refresh();
			}

			base.OnMouseLeave(e);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			Point point = this.PointToClient(new Point(drgevent.X, drgevent.Y));

			// Each drag-over event inside the edge bands scrolls one row.
			if (point.Y < DRAG_OFFSET)
			{
				strap.Value = Math.Max(0, strap.Value - 1);
			}
			else if (point.Y > this.Height - DRAG_OFFSET)
			{
				strap.Value = Math.Min(strap.Maximum - strap.LargeChange + 1, strap.Value + 1);
			}

			if (dragIndex != -1)
			{
				// Rounds the pointer to the nearer row boundary: at y 30, n is 1, and 19 + 9 = 28
				// < 30 raises it to slot 2, then the scroll offset is added.
				int n = point.Y / ITEM_HEIGHT;

				if ((ITEM_HEIGHT * n) + (ITEM_HEIGHT / 2) < point.Y)
				{
					n++;
				}

				n += strap.Value;

				if (n > items.Count)
				{
					n = items.Count;
				}

				if (dragIndex != n)
				{
					dragIndex = n;

					Refresh();
				}
			}

			drgevent.Effect = DragDropEffects.Move;

			base.OnDragOver(drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			DragObject drop = drgevent.Data.GetData(typeof(DragObject)) as DragObject;

			if (drop != null)
			{
				// Drops onto the source slot or the slot right after it would not move anything,
				// so they are ignored.
				if (drop.Index != dragIndex && drop.Index != dragIndex - 1 && (-1 < drop.Index && drop.Index < items.Count) && (-1 < dragIndex && drop.Index < items.Count + 1))
				{
					EditorSelectItem item = items[drop.Index];

					if (items.Remove(item))
					{
						// Removing the item shifts later indices down; moving row 2 to slot 5
						// inserts at 4, and a selectedIndex of 3 becomes 2. Moving row 5 to slot 1
						// inserts at 1, and a selectedIndex of 2 becomes 3.
						int n = drop.Index < dragIndex ? dragIndex - 1 : dragIndex;

						items.Insert(n, item);

						if (select == drop.Index)
						{
							select = n;
						}

						if (selectedIndex == drop.Index)
						{
							selectedIndex = n;
						}
						else if (drop.Index < selectedIndex && selectedIndex <= n)
						{
							selectedIndex--;
						}
						else if (n <= selectedIndex && selectedIndex < drop.Index)
						{
							selectedIndex++;
						}

						dragIndex = -1;

						Refresh();

						if (OnItemOrderChange != null)
						{
							OnItemOrderChange(this, item, drop.Index, n);
						}
					}
				}
			}

			base.OnDragDrop(drgevent);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// The constructor sets Height and Width before strap exists, which raises this handler
			// while it is still null.
			if (strap != null)
			{
				strap.Bounds = new Rectangle(this.Width - strap.Width - BORDER_SIZE, BORDER_SIZE, strap.Width, this.Height - (2 * BORDER_SIZE));
			}

			base.OnSizeChanged(e);
		}

		/// <summary>
		/// On becoming visible, either sizes the control to its content or only configures the
		/// scrollbar.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
			{
				if (autoSize)
				{
					RefreshSize();
				}
				else
				{
					RefreshStrip();
				}
			}

			base.OnVisibleChanged(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				FONT.Dispose();
				TEXT_FORMAT.Dispose();

				help.Dispose();

				strap.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Width is Max(45, widest text × 1.1) plus border, icon column and scrollbar; height fits
		/// up to 11 rows, so 3 items give 2 + 57 = 59 and an empty list gives 2 + 209 = 211.
		/// </summary>
		public void RefreshSize()
		{
			float w = ITEM_SIZE_MINIMUM;
			foreach (EditorSelectItem item in items)
			{
				w = Math.Max(w, TextRenderer.MeasureText(item.Text, FONT).Width * 1.1f);
			}
			w += 2 * BORDER_SIZE + ITEM_HEIGHT + strap.Width;

			float h = 2 * BORDER_SIZE;
			if (items.Count > 0)
			{
				h += ITEM_HEIGHT * Math.Min(ITEM_SIZE_COUNT, items.Count);
			}
			else
			{
				h += ITEM_HEIGHT * ITEM_SIZE_COUNT;
			}

			this.Size = new SizeF(w, h).ToSize();

			RefreshStrip();
		}

		private void RefreshStrip()
		{
			if (strap != null)
			{
				strap.Enabled = items.Count > ITEM_SIZE_COUNT;
				strap.LargeChange = ITEM_SIZE_COUNT;
				// With LargeChange at 11, the top reachable Value is Maximum - 11 + 1 = Max(0,
				// count - 11); 20 items allow Values 0 to 9.
				strap.Maximum = Math.Max(0, items.Count - ITEM_SIZE_COUNT) + ITEM_SIZE_COUNT - 1;
				strap.Minimum = 0;
				strap.SmallChange = 1;
				strap.Visible = true;
			}
		}

		#endregion
	}
}
