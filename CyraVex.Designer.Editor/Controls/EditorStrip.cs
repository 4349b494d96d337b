/*
 * Draws a toolbar of fixed-size image buttons and separators, and turns mouse input on them into
 * highlight and select events. OnPaint lays out left-aligned items from the left edge and
 * right-aligned items from the right edge. DrawItem stores each drawn rectangle in the item's
 * Bounds, and the mouse handlers hit-test against those rectangles. The highlight and select
 * fields are list indices shared between painting and the handlers: mouse down records the pressed
 * item, and mouse move tracks hover and the tooltip only while nothing is pressed. Mouse up raises
 * OnItemSelect when the button is released over the pressed item, and with auto-size on the strip
 * resizes itself to fit its items each time it becomes visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyraVex.Designer.Editor.Controls
{
	/// <summary>
	/// EditorStrip
	/// </summary>
	internal class EditorStrip : Control
	{
		/// <summary>
		/// Layout metrics in pixels, set once in the constructor: a 1-pixel border, a 24-pixel
		/// strip height, 20-pixel button cells, 5-pixel separator cells and 1 pixel between cells.
		/// </summary>
		private Int32 BORDER_SIZE;
		private Int32 TOOLBAR_HEIGHT;
		private Int32 TOOLBAR_ITEM;
		private Int32 TOOLBAR_ITEM_PADDING;
		private Int32 TOOLBAR_SEPARATOR;

		private Boolean autoSize;
		private List<EditorStripItem> items;
		/// <summary>
		/// Indices into items of the hovered item and of the item under a pressed mouse button; -1
		/// means none.
		/// </summary>
		private Int32 highlight;
		private Int32 select;

		/// <summary>
		/// One tooltip for the whole control, rebuilt whenever the hovered item changes.
		/// </summary>
		private ToolTip help;
		
		#region Properties

		/// <summary>
		/// Read only in OnVisibleChanged, so changing it has no effect until the strip next becomes
		/// visible.
		/// </summary>
		public Boolean AutoSize
		{
			get { return autoSize; }
			set { autoSize = value; }
		}
		
		/// <summary>
		/// The live list that painting and hit testing read directly; an item added after the last
		/// paint keeps its old Bounds (empty if never drawn) and cannot be hit until a repaint.
		/// </summary>
		public List<EditorStripItem> Items
		{
			get { return items; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public EditorStrip()
		{
			// Opaque disables background erasing, so OnPaint must cover every pixel itself, which
			// the gradient fill plus border do.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserMouse |
				ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			
			BORDER_SIZE = 1;
			TOOLBAR_HEIGHT = 24;
			TOOLBAR_ITEM = 20;
			TOOLBAR_ITEM_PADDING = 1;
			TOOLBAR_SEPARATOR = 5;

			Height = TOOLBAR_HEIGHT;
			Margin = new Padding(0);
			Padding = new Padding(0);
			// Initial width, used until auto-size recomputes it when the strip is shown.
			Width = 100;

			autoSize = true;
			items = new List<EditorStripItem>();
			highlight = -1;
			select = -1;

			help = new ToolTip();
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Paint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (g != null && Width > 0 && Height > 0)
			{
				// Interior inside the 1-pixel border, e.g. 98 by 22 for a 100 by 24 strip.
				Rectangle rc = new Rectangle(BORDER_SIZE, BORDER_SIZE, Width - 2 * BORDER_SIZE, Height - 2 * BORDER_SIZE);

				using (Brush br = new LinearGradientBrush(rc, Color.FromArgb(255, 252, 240), Color.FromArgb(255, 243, 211), LinearGradientMode.Vertical))
				{
					g.FillRectangle(br, rc);
				}

				using (Pen pn = new Pen(Color.FromArgb(180, 180, 180), BORDER_SIZE))
				{
					g.DrawRectangle(pn, 0, 0, Width - 1, Height - 1);
				}

				Int32 xPos = BORDER_SIZE + TOOLBAR_ITEM_PADDING;
				Int32 yPos = BORDER_SIZE + TOOLBAR_ITEM_PADDING;
				for (Int32 i = 0; i < items.Count; i++)
				{
					EditorStripItem item = items[i];
					if (item.Alignment == EditorStripItem.ItemAlignment.Left)
					{
						if (!item.Separator)
						{
							// The rectangle is 19 pixels because DrawRectangle covers one extra
							// pixel to the right and bottom, so the outlined cell spans the full
							// 20 pixels.
							DrawItem(g, new Rectangle(xPos, yPos, TOOLBAR_ITEM - 1, TOOLBAR_ITEM - 1), item, i == select, i == highlight);
							xPos += TOOLBAR_ITEM + TOOLBAR_ITEM_PADDING;
						}
						else
						{
							DrawItem(g, new Rectangle(xPos, yPos, TOOLBAR_SEPARATOR - 1, TOOLBAR_ITEM - 1), item, false, false);
							xPos += TOOLBAR_SEPARATOR + TOOLBAR_ITEM_PADDING;
						}
					}
				}

				xPos = Width - BORDER_SIZE - TOOLBAR_ITEM_PADDING;
				yPos = BORDER_SIZE + TOOLBAR_ITEM_PADDING;
				// Walks the list backwards from the right edge so right-aligned items still read
				// in list order: with right items A then B, B is placed against the edge first and
				// A to its left.
				for (Int32 i = items.Count - 1; i >= 0; i--)
				{
					EditorStripItem item = items[i];
					if (item.Alignment == EditorStripItem.ItemAlignment.Right)
					{
						if (!item.Separator)
						{
							DrawItem(g, new Rectangle(xPos - TOOLBAR_ITEM, yPos, TOOLBAR_ITEM - 1, TOOLBAR_ITEM - 1), item, i == select, i == highlight);
							xPos -= TOOLBAR_ITEM + TOOLBAR_ITEM_PADDING;
						}
						else
						{
							DrawItem(g, new Rectangle(xPos - TOOLBAR_SEPARATOR, yPos, TOOLBAR_SEPARATOR - 1, TOOLBAR_ITEM - 1), item, false, false);
							xPos -= TOOLBAR_SEPARATOR + TOOLBAR_ITEM_PADDING;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Draw item
		/// </summary>
		private void DrawItem(Graphics g, Rectangle r, EditorStripItem item, Boolean select, Boolean highlight)
		{
			// Layers in order: toggled fill, pressed fill over it, border if any state applies,
			// the image, then a dimming wash if disabled.
			if (!item.Separator)
			{
				if (item.Selected)
				{
					using (Brush br = new LinearGradientBrush(r, Color.FromArgb(254, 247, 213), Color.FromArgb(255, 229, 159), LinearGradientMode.Vertical))
					{
						g.FillRectangle(br, r);
					}
				}
				
				if (select)
				{
					using (Brush br = new LinearGradientBrush(r, Color.FromArgb(252, 237, 171), Color.FromArgb(255, 201, 66), LinearGradientMode.Vertical))
					{
						g.FillRectangle(br, r);
					}
				}
				
				if (item.Selected | select | highlight)
				{
					using (Pen pn = new Pen(Color.FromArgb(194, 170, 122)))
					{
						g.DrawRectangle(pn, r);
					}
				}

				if (item.Image != null)
				{
					// Centres the image in the 20-pixel cell, e.g. a 16-pixel image is offset (20
					// - 16) / 2 = 2 pixels; the vertical offset also uses the width, which matches
					// because cells are square.
					g.DrawImage(item.Image, r.X + (r.Width + 1 - item.Image.Width) / 2, r.Y + (r.Width + 1 - item.Image.Height) / 2);
				}

				if (!item.Enabled)
				{
					// Alpha 200 of the strip's own background colours, painted over the image so
					// disabled items look faded.
					using (Brush br = new LinearGradientBrush(r, Color.FromArgb(200, 255, 252, 240), Color.FromArgb(200, 255, 243, 211), LinearGradientMode.Vertical))
					{
						g.FillRectangle(br, r);
					}
				}
			}
			else
			{
				using (Pen pn = new Pen(Color.FromArgb(180, 180, 180)))
				{
					// Vertical line through the middle of the 4-pixel cell (x + 5 / 2 = x + 2),
					// inset 3 pixels at top and bottom.
					g.DrawLine(pn, r.X + (r.Width + 1) / 2, r.Y + 2 + 1, r.X + (r.Width + 1) / 2, r.Y + r.Height - 2 - 1);
				}
			}
			// Recorded for the mouse handlers, which hit-test against the most recently painted
			// position.
			item.Bounds = r;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// hpos is never changed, so pressing always clears the hover highlight.
			Int32 hpos = -1;
			Int32 spos = -1;

			for (Int32 i = 0; i < items.Count; i++)
			{
				EditorStripItem item = items[i];
				// The first item containing the point decides the hit; a disabled item or a
				// separator ends the search with no hit.
				if (item.Bounds.Contains(e.Location))
				{
					if (!item.Enabled || item.Separator) break;
					spos = i;
					break;
				}
			}

			if (highlight != hpos || select != spos)
			{
				highlight = hpos;
				select = spos;
				Refresh();
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Hover tracking is suspended while an item is pressed, so the highlight stays cleared
			// until the button is released and the mouse moves again.
			if (select == -1)
			{
				Int32 pos = -1;
				for (Int32 i = 0; i < items.Count; i++)
				{
					EditorStripItem item = items[i];
					if (item.Bounds.Contains(e.Location))
					{
						if (!item.Enabled || item.Separator) break;
						pos = i;
						break;
					}
				}

				if (highlight != pos)
				{
					highlight = pos;
					EditorStripItem item = pos != -1 ? items[pos] : null;

					// Clears the previous item's tooltip before the new one is assigned.
					help.SetToolTip(this, String.Empty);
					help.RemoveAll();
					if (item != null)
					{
						if (!String.IsNullOrEmpty(item.ToolTipTitle))
						{
							help.ToolTipTitle = item.ToolTipTitle;
						}

						if (!String.IsNullOrEmpty(item.ToolTipText))
						{
							help.SetToolTip(this, item.ToolTipText);
						}
					}

					// Handlers receive null when the pointer moves onto empty space, a separator
					// or a disabled item.
					if (OnItemHighlight != null)
					{
						OnItemHighlight(this, item);
					}
					Refresh();
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{ 
			// Raises OnItemHighlight with null only if an item was highlighted.
			if (highlight != -1)
			{
				highlight = -1;

				help.SetToolTip(this, String.Empty);
				help.RemoveAll();
				if (OnItemHighlight != null)
				{
					OnItemHighlight(this, null);
				}
			}

			base.OnMouseLeave(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (select != -1)
			{
				EditorStripItem item = items[select];
				// Dragging off the pressed item before release cancels the selection without
				// raising the event.
				if (item.Bounds.Contains(e.Location) && item.Enabled && !item.Separator)
				{
					if (OnItemSelect != null)
					{
						OnItemSelect(this, item);
					}
				}
				// The pressed state is cleared whether or not the event fired.
				select = -1;
				Refresh();
			}

			base.OnMouseUp(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible && autoSize)
			{
				// Sums every item regardless of alignment, e.g. three buttons and one separator
				// give 2 + 5 × 1 + 3 × 20 + 5 = 72 pixels.
				Int32 width = 2 * BORDER_SIZE + (items.Count + 1) * TOOLBAR_ITEM_PADDING;
				foreach (EditorStripItem item in items)
				{
					if (!item.Separator)
					{
						width += TOOLBAR_ITEM;
					}
					else
					{
						width += TOOLBAR_SEPARATOR;
					}
					
				}

				Size = new Size(width, TOOLBAR_HEIGHT);
			}

			base.OnVisibleChanged(e);
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// The tooltip is owned by this control and released with it.
				help.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised with the sender strip and the hovered item, or null when nothing is hovered.
		/// </summary>
		public event ItemHighlight OnItemHighlight;
		public delegate void ItemHighlight(Object sender, EditorStripItem item);

		/// <summary>
		/// Raised once per completed click on an enabled, non-separator item.
		/// </summary>
		public event ItemSelect OnItemSelect;
		public delegate void ItemSelect(Object sender, EditorStripItem item);
		
		#endregion
	}
}
