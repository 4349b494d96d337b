/*
 * Draws a vertical tab strip by hand and selects tabs with the mouse. Each TabPageItem in Tabs is
 * painted from top to bottom as an icon with its text below. The active tab is drawn larger and
 * framed, and the tab under the pointer is outlined. OnPaint stores each tab's bottom edge in
 * heightTabs, and the mouse handlers hit-test against those stored values, so hit-testing follows
 * the most recent paint. A press or a left-button drag sets requestTab, and the release makes that
 * tab active through ActiveTab. Tabs whose Tag is a bool also show a checkbox, and a release over
 * it raises OnCheckBoxClick with the tab's index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DalnoVo.Controls;

namespace CyraVex.Controls.Cube
{
	class GraphicalTab : Control
	{
		internal delegate void CheckBoxClickDelegate(object sender, int tabNumber);
		internal CheckBoxClickDelegate OnCheckBoxClick;

		internal List<TabPageItem> Tabs = new List<TabPageItem>();
		private TabPageItem activeTab, requestTab, overTab;

		/// <summary>
		/// Holds the bottom y of each tab, counted from the last paint and including offset;
		/// OnPaint replaces it with a larger array once there are more than 8 tabs.
		/// </summary>
		private int[] heightTabs = new int[8];
		private int smallImageSize = 30;
		private int largeImageSize = 52;
		private StringFormat stringFormat;
		/// <summary>
		/// Y at which the first tab is drawn; setting it through Offset does not repaint.
		/// </summary>
		private int offset = 0;
		private const int FADE_WIDTH = 16;
		private Bitmap fadeBmp;

		private Pen LINE_COLOR = Pens.DimGray;

		public event TabPageControl.SelectionTabDelegate OnSelectedTab;
		public event TabPageControl.SelectionTabDelegate OnSelectingTab;

		public GraphicalTab()
			: base()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw |
				ControlStyles.FixedWidth | ControlStyles.FixedHeight |
				ControlStyles.Selectable | ControlStyles.UserMouse |
				ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;

			// A one-pixel-high white-to-silver gradient that OnPaint stretches down the right edge
			// of the control.
			fadeBmp = new Bitmap(FADE_WIDTH, 1);
			Graphics canvas = Graphics.FromImage(fadeBmp);
			Brush fill = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, FADE_WIDTH, 1), Color.White, Color.Silver, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			canvas.FillRectangle(fill, 0, 0, FADE_WIDTH, FADE_WIDTH);
			fill.Dispose();
			canvas.Dispose();
		}

		#region Properties

		internal TabPageItem ActiveTab
		{
			get { return activeTab; }
			set
			{
				// Raised with the new tab before any page visibility changes; OnSelectedTab
				// follows once activeTab is updated.
				if (OnSelectingTab != null)
					OnSelectingTab(value);

				if (value != null && value.Page != null)
					value.Page.Visible = true;
				if (activeTab != null && activeTab.Page != null)
					activeTab.Page.Visible = false;
				activeTab = value;
				// Clears the pending click target so that a later mouse-up does not select it
				// again.
				requestTab = null;

				if (OnSelectedTab != null)
					OnSelectedTab(activeTab);
			}
		}

		#endregion

		#region Drawing

		private int DrawActiveTab(Graphics canvas, TabPageItem tab, int top, int height)
		{
			// Centers the icon horizontally: with Width 70 and a 52 px icon, x = 9.
			Rectangle icon = new Rectangle((Width - height) >> 1, top + 2, height, height);
			if (tab.Image != null)
				canvas.DrawImage(tab.Image, icon);
			if (tab.Tag is bool)
				CheckBoxRenderer.DrawCheckBox(canvas, new Point(2, icon.Top - 1), (bool)tab.Tag ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);

			// The frame is Width wide but starts at x = 1, so its right side falls outside the
			// control and the active tab stays open toward its page.
			icon = new Rectangle(1, top, Width, height + 18 - 1);
			canvas.DrawRectangle(LINE_COLOR, icon);

			int tHeight = Font.Height;
			icon = new Rectangle(0, top + height + 18 - tHeight - 3, Width, tHeight);
			canvas.DrawString(tab.Text, Font, Brushes.Black, icon, stringFormat);

			// Each slot is the icon height plus 18 px for the text, so the active slot is 70 px
			// and the others are 48 px by default.
			return height + 18;
		}

		private int DrawTab(Graphics canvas, TabPageItem tab, int top, int height)
		{
			Rectangle icon = new Rectangle((Width - height) >> 1, top + 2, height, height);
			if (tab.Image != null)
				canvas.DrawImage(tab.Image, icon);
			if (tab.Tag is bool)
				CheckBoxRenderer.DrawCheckBox(canvas, new Point(2, icon.Top - 1), (bool)tab.Tag ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);

			if (tab == overTab)
			{
				// The hover outline sits 2 px inside the slot and stays within the control's
				// width.
				icon = new Rectangle(2, top + 1, Width - (2 << 1) - 1, height + 18 - 3);
				canvas.DrawRectangle(Pens.RoyalBlue, icon);
			}
			int tHeight = Font.Height;
			icon = new Rectangle(0, top + height + 18 - tHeight - 3, Width, tHeight);
			canvas.DrawString(tab.Text, Font, tab == overTab ? Brushes.Black : Brushes.DimGray, icon, stringFormat);

			return height + 18;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Tabs.Count > 0)
			{
				Graphics canvas = e.Graphics;
				// Leaves the rightmost FADE_WIDTH columns for the gradient strip.
				canvas.FillRectangle(Brushes.White, 0, 0, Width - FADE_WIDTH, Height);

				canvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				// Samples only the top half-pixel of the one-row bitmap, using nearest-neighbor,
				// so that every row of the strip repeats the same gradient.
				canvas.DrawImage(fadeBmp, new Rectangle(Width - FADE_WIDTH, 0, FADE_WIDTH, Height), new RectangleF(0, 0, fadeBmp.Width, 0.5f), GraphicsUnit.Pixel);
				canvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;

				if (Tabs.Count > heightTabs.Length)
					heightTabs = new int[Tabs.Count];

				// With no active tab, activeTop and activeBottom stay 0, and the two lines below
				// draw one unbroken right border.
				int top = offset, activeTop = 0, activeBottom = 0;
				for (int x = 0; x < Tabs.Count; x++)
				{
					TabPageItem tab = Tabs[x];
					if (activeTab == tab)
					{
						activeTop = top;
						top += DrawActiveTab(canvas, tab, top, largeImageSize);
						activeBottom = top;
					}
					else
					{
						top += DrawTab(canvas, tab, top, smallImageSize);
					}
					// Stores the cumulative bottom edge; with offset 0 and the second of three
					// tabs active, this gives 48, 118, 166.
					heightTabs[x] = top;
				}
				int rightLine = Width - 1;
				// The right border is drawn above and below the active tab but not beside it.
				canvas.DrawLine(LINE_COLOR, rightLine, 0, rightLine, activeTop);
				canvas.DrawLine(LINE_COLOR, rightLine, activeBottom, rightLine, Height);
			}
			else
				base.OnPaint(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			overTab = null;
			Refresh();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			int y = e.Y;
			for (int x = 0; x < Tabs.Count; x++)
				if (heightTabs[x] > y)
				{
					if (overTab == Tabs[x])
						break;
					// Dragging with the left button held moves the pending selection along, so the
					// release selects the tab under the pointer.
					if (e.Button == System.Windows.Forms.MouseButtons.Left)
						requestTab = Tabs[x];
					overTab = Tabs[x];
					Refresh();
					break;
				}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			int y = e.Y;
			for (int x = 0; x < Tabs.Count; x++)
				if (heightTabs[x] > y)
				{
					requestTab = Tabs[x];
					Refresh();
					break;
				}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (requestTab != null)
			{
				// A release in the left 14 px over a checkbox tab raises OnCheckBoxClick before
				// the selection changes, so the handler still sees the previous ActiveTab.
				if (requestTab.Tag is bool)
					for (int x = 0; x < Tabs.Count; x++)
						if (Tabs[x] == requestTab && e.X < 14 && heightTabs[x] + 14 > e.Y && OnCheckBoxClick != null)
							OnCheckBoxClick(this, x);
				// Skips reselection when the tab is already active, so the page is not hidden and
				// shown again.
				if (activeTab != requestTab)
				{
					ActiveTab = requestTab;
					Refresh();
				}
			}
		}
		#endregion

		#region Getter & Setter

		public int SmallImageSize
		{
			get { return smallImageSize; }
			set { smallImageSize = value; }
		}

		public int LargeImageSize
		{
			get { return largeImageSize; }
			set { largeImageSize = value; }
		}

		internal int Offset
		{
			get { return offset; }
			set { offset = value; }
		}
		#endregion
	}
}
