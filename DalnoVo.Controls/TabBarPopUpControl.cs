/*
 * A scrollable pop-up list that paints its items itself and reports clicks and hovering through
 * its two events. Each time it becomes visible, OnVisibleChanged sizes it to fit the widest item
 * text and up to ITEM_SIZE_COUNT rows, then resets the scroll bar. OnPaint draws the window of
 * items starting at the scroll bar's Value and stores each drawn item's hit rectangle in its
 * Bounds. OnMouseDown and OnMouseMove hit-test only those same visible items against Bounds, so
 * they depend on a paint having happened at the current scroll position. Scrolling triggers an
 * immediate repaint.
 */
namespace DalnoVo.Controls
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Windows.Forms;
	
    internal class TabBarPopUpControl : Control
    {
        /// <summary>
        /// Width of the frame. Rows, the fill and the scroll bar are inset by it on every side.
        /// </summary>
        private int BORDER_SIZE = 1;
        /// <summary>
        /// Row pitch in pixels. It is also the side of the square cell in which an item's image is
        /// centred.
        /// </summary>
        private int ITEM_HEIGHT = 22;
        /// <summary>
        /// Most rows shown at once. With more items the scroll bar appears, and this is also its
        /// LargeChange.
        /// </summary>
        private int ITEM_SIZE_COUNT = 30;
        /// <summary>
        /// Lower bound for the measured text width, so short or empty texts still give a usable
        /// width.
        /// </summary>
        private int ITEM_SIZE_MINIMUM = 40;
        private int PADDING = 12;
        /// <summary>
        /// The item argument is null when the pointer leaves every item.
        /// </summary>
        public delegate void ItemHighlight(object sender, TabBarPopUpControlItem item);
        public event ItemHighlight OnItemHighlight;
        /// <summary>
        /// The item argument is null when a click lands outside every item and clears the
        /// selection.
        /// </summary>
        public delegate void ItemSelect(object sender, TabBarPopUpControlItem item);
        public event ItemSelect OnItemSelect;
        /// <summary>
        /// Absolute index into items, not relative to the scroll position; -1 means nothing is
        /// selected.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// The setter only stores the index: it neither repaints nor raises OnItemSelect.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                selectedIndex = value;
            }
        }

        /// <summary>
        /// Exposed directly, so callers fill the list themselves. Size and scroll range follow
        /// changes only at the next OnVisibleChanged with Visible true.
        /// </summary>
        private List<TabBarPopUpControlItem> items;

        public List<TabBarPopUpControlItem> Items
        {
            get
            {
                return items;
            }
        }

        #region Fields

        /// <summary>
        /// Absolute index of the item under the pointer, or -1; it is drawn like the selection but
        /// without the border.
        /// </summary>
        private int highlight = -1;
    	private ToolTip help;
    	/// <summary>
    	/// Scroll bar whose Value is the index of the first row painted.
    	/// </summary>
    	private VScrollBar strap;
		private StringFormat format;

	    #endregion

        public TabBarPopUpControl()
        {
            // http://msdn.microsoft.com/en-us/library/system.windows.forms.controlstyles(v=VS.100).aspx
            SetStyle(
                // All of the painting is done in the OnPaint method instead of raising the Paint event.
                ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.Selectable |
                ControlStyles.UserMouse |
                ControlStyles.AllPaintingInWmPaint |
                // The control is drawn double-buffered.
                ControlStyles.OptimizedDoubleBuffer,
                true);

            format = new StringFormat
                         {
                             Alignment = StringAlignment.Near,
                             LineAlignment = StringAlignment.Center
                         };
			
			Font = new Font("Tahoma", 8.0f, FontStyle.Regular);
			// Width and Height here are placeholders; OnVisibleChanged replaces Size whenever the
			// control is shown.
			Height = 0x48;
			Margin = new Padding(0);
			Padding = new Padding(0);
			Width = 100;

            items = new List<TabBarPopUpControlItem>();

            help = new ToolTip();
            // Stays hidden until OnVisibleChanged finds more items than ITEM_SIZE_COUNT.
            strap = new VScrollBar(){Visible=false};
            this.Controls.Add(strap);
            strap.ValueChanged += strap_ValueChanged;
        }

        private void strap_ValueChanged(object sender, EventArgs e)
        {
            // Refresh paints at once, so the new first row and the recomputed Bounds are ready for
            // the next mouse event.
            Refresh();
        }

        #region Overrides

        /// <summary>
        /// Because ControlStyles.Opaque skips background erasing, the whole client area is filled
        /// here first. Rows go down from the top at ITEM_HEIGHT steps. With 45 items and Value 10,
        /// the loop draws items 10 through 39.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            if ((g != null) && (Width > 0) && (Height > 0))
            {
                // Fill TabBar
                g.FillRectangle(SystemBrushes.Control, new Rectangle(BORDER_SIZE, BORDER_SIZE, Width - 2 * BORDER_SIZE, Height - 2 * BORDER_SIZE));

                g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);

                int x = BORDER_SIZE;
                int y = BORDER_SIZE;

                for (int i = strap.Value; i < Math.Min(items.Count, strap.Value + ITEM_SIZE_COUNT); i++)
                {
                    // Row rectangle, narrowed by the scroll bar's width only while the bar is
                    // visible so text does not run under it.
                    Rectangle rect = new Rectangle(x + 2, y, Width - x - 4 - (strap.Visible ? strap.Width : 0) - BORDER_SIZE - 1, ITEM_HEIGHT - 1);

                    // Отображаем состояние элемента
                    if ((i == selectedIndex) || (i == highlight))
                    {
                        // A near-zero tension keeps the closed curve almost straight, giving a
                        // rectangle with 2-pixel cut corners.
                        float tension = 0.01f;
                        // Eight corner points of that clipped outline, inset one pixel top and
                        // bottom; the last repeats the first to close it.
                        Point[] points = new Point[] { 
                            new Point(rect.X, rect.Y + 2+1), 
                            new Point(rect.X + 2, rect.Y+1), 
                            new Point(rect.X + rect.Width - 2, rect.Y+1), 
                            new Point(rect.X + rect.Width, rect.Y + 2+1), 
                            new Point(rect.X + rect.Width, rect.Y + rect.Height - 2-1), 
                            new Point(rect.X + rect.Width - 2, rect.Y + rect.Height-1), 
                            new Point(rect.X + 2, rect.Y + rect.Height-1), 
                            new Point(rect.X, rect.Y + rect.Height - 2-1),
                            new Point(rect.X, rect.Y + 2+1)
                            };


                        if ((i == selectedIndex) || (i == highlight))
                        {
                            using (Brush selectedItemBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.White, Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                            {
                                g.FillClosedCurve(selectedItemBrush, points, System.Drawing.Drawing2D.FillMode.Winding, tension);
                            }
                        }

                        // Selected and hovered rows share the gradient fill; only the selected row
                        // also gets the gray outline.
                        if (i == selectedIndex)
                        {
                            g.DrawClosedCurve(Pens.DarkGray, points, tension, System.Drawing.Drawing2D.FillMode.Winding);
                        }
                    }

                    TabBarPopUpControlItem item = items[i];
                    if (item.Image != null)
                    {
                        // Centres the image in the square cell: a 16×16 image gets offsets
                        // (22-16)/2 = 3 on both axes.
                        g.DrawImage(item.Image, x + 2 + (ITEM_HEIGHT-item.Image.Width)/2, y + (ITEM_HEIGHT-item.Image.Height)/2);
                    }

                    if (!string.IsNullOrEmpty(item.Text))
                    {
                        // Text starts 28 pixels past the row origin, just beyond the image cell,
                        // and is centred vertically in the row.
                        g.DrawString(item.Text, Font, Brushes.Black, x + 24 + 4, y + (ITEM_HEIGHT - Font.Height) / 2+1);
                        if (item.Modified)
                        {
                            // The red asterisk is placed right after the text, using its measured
                            // width.
                            g.DrawString("*", Font, Brushes.Red, x + 24 + 4 + (int)g.MeasureString(item.Text, Font).Width, rect.Y + (rect.Height - Font.Height) / 2);
                        }
                    }

                    // Hit rectangle: the row rect widened by 2 on each side and 1 above and below.
                    // Items outside the visible window keep their old Bounds, which is why the
                    // mouse handlers test only the visible range.
                    item.Bounds = new Rectangle(rect.X - 2, rect.Y - 1, rect.Width + 4, rect.Height + 2);

                    y += ITEM_HEIGHT;
                }
            }
        }

        /// <summary>
        /// Reacts to any mouse button. OnItemSelect fires only when the index changes, so clicking
        /// the selected item again raises nothing, and a click on empty space clears the selection
        /// and passes null.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            int newSelectedIndex = -1;
            for (int i = strap.Value; i < Math.Min(items.Count, strap.Value + ITEM_SIZE_COUNT); i++)
            {
                if (items[i].Bounds.Contains(e.Location))
                {
                    newSelectedIndex = i;
                    break;
                }
            }

            if (newSelectedIndex != selectedIndex)
            {
                selectedIndex = newSelectedIndex;
                if (OnItemSelect != null) OnItemSelect(this, newSelectedIndex != -1 ? items[newSelectedIndex] : null);
                Refresh();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hover tracking pauses while any button is held.
            if (MouseButtons == System.Windows.Forms.MouseButtons.None)
            {
                int newHighlight = -1;
                for (int i = strap.Value; i < Math.Min(items.Count, strap.Value + ITEM_SIZE_COUNT); i++)
                {
                    if (items[i].Bounds.Contains(e.Location))
                    {
                        newHighlight = i;
                        break;
                    }
                }

                if (highlight != newHighlight)
                {
                    highlight = newHighlight;

                    TabBarPopUpControlItem item = newHighlight != -1 ? items[newHighlight] : null;
                    // The old tooltip is cleared before the new item's title and text are applied.
                    help.SetToolTip(this, string.Empty);
                    help.RemoveAll();
                    if (item != null)
                    {
                        if (!string.IsNullOrEmpty(item.ToolTipTitle))
                        {
                            help.ToolTipTitle = item.ToolTipTitle;
                        }
                        if (!string.IsNullOrEmpty(item.ToolTipText))
                        {
                            help.SetToolTip(this, item.ToolTipText);
                        }
                    }

                    if (OnItemHighlight != null) OnItemHighlight(this, item);
                    Refresh();
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Keeps the scroll bar against the right edge, inside the border, at full inner height.
        /// strap can be null because the constructor sets Width and Height before creating it.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (strap != null)
            {
                strap.Bounds = new Rectangle(Width - strap.Width - BORDER_SIZE, BORDER_SIZE, strap.Width, Height - 2 * BORDER_SIZE);
            }

            base.OnSizeChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                int itemMaxWidth = ITEM_SIZE_MINIMUM;

                foreach (var item in items)
                {
                    // The width comes from the widest item text, or from ITEM_SIZE_MINIMUM if that
                    // is larger.
                    itemMaxWidth = Math.Max(itemMaxWidth, TextRenderer.MeasureText(item.Text, Font).Width);
                }

                // Total width is the border on both sides, the padding, the image cell, the scroll
                // bar's width and the text width. This holds even while the bar is hidden.
                int width = 2 * BORDER_SIZE + PADDING + ITEM_HEIGHT + strap.Width + itemMaxWidth;
                int height = 2 * BORDER_SIZE;
                if (items.Count > 0)
                {
                    // Five items give 2 + 22·5 = 112 pixels; with 30 or more the height stays at 2
                    // + 22·30 = 662.
                    height += ITEM_HEIGHT * Math.Min(ITEM_SIZE_COUNT, items.Count);
                }
                else
                {
                    // An empty list still gets the full 30-row height.
                    height += ITEM_HEIGHT * ITEM_SIZE_COUNT;
                }

                Size = new Size(width, height);

                if (strap != null)
                {
                    strap.LargeChange = ITEM_SIZE_COUNT;
                    // Setting LargeChange to 30 limits the highest reachable Value to Maximum −
                    // 29, which equals items.Count − 30. With 45 items, Maximum is 44 and Value
                    // runs 0..15, showing items 15..44 at the bottom. With 30 or fewer, Value
                    // stays 0.
                    strap.Maximum = Math.Max(0, items.Count - ITEM_SIZE_COUNT) + ITEM_SIZE_COUNT - 1;
                    strap.Minimum = 0;
                    strap.SmallChange = 1;
                    // Each showing starts scrolled to the top.
                    strap.Value = 0;
                    strap.Visible = items.Count > ITEM_SIZE_COUNT;
                }
            }

            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the owned drawing and child objects before the base control is
                // disposed.
                format.Dispose();
                help.Dispose();
                strap.Dispose();                
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
