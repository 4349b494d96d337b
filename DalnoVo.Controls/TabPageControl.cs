/*
 * Paints a horizontal strip of tabs that the control draws itself, each tab a TabPageItem whose
 * Page control is shown when it becomes active and hidden when it stops being active. Two per-tab
 * fields carry shared state: width is a cached measurement, and 0 means OnPaint must measure
 * again; position is the right edge where the tab was last laid out, and 0 means it is not on
 * screen. OnPaint sets position while it draws from firstDrawingTab, and the mouse handlers and
 * GetTabItemAt hit-test against those values. SelectActiveTab is the single path for changing the
 * active tab, and it calls CalculateTabsPosition when the new tab is off screen. A navigate button
 * opens a menu of the tabs, whose items can be dragged to reorder Tabs, and close buttons remove
 * tabs on mouse-up.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using System.Drawing.Drawing2D;

namespace DalnoVo.Controls
{
	public class TabPageControl : Control
	{
		/// <summary>
		/// Padding on each side of a tab's text; OnPaint adds it twice to the measured text width.
		/// </summary>
		int gapWidth = 8;
		/// <summary>
		/// Y offset of tab text, recomputed as (tabSize + 1 - FontHeight) / 2; for example tabSize
		/// 20 and FontHeight 13 give 4.
		/// </summary>
		int gapHeight = 4;
		int tabSize;
		/// <summary>
		/// Width of the slanted corner that precedes each tab body, and part of the spacing between
		/// tabs.
		/// </summary>
		int tabSizeHalf;
		/// <summary>
		/// Y coordinate for the 14-pixel close and navigate bitmaps, centring them in the strip;
		/// tabSize 20 gives (20 - 14) / 2 + 1 = 4.
		/// </summary>
		int iconHorizontalPosition;
		/// <summary>
		/// Cached corner images, rebuilt whenever tab height or colours change.
		/// </summary>
		Bitmap triangleCorner;
		Bitmap shadowCorner;
		Bitmap comboBitmap;
		Bitmap closeBitmap;
		Brush shadowBrush = SystemBrushes.ButtonFace;
		Color shadowColor = SystemColors.ButtonFace;
		Brush backgroundBrush = new SolidBrush(SystemColors.ButtonFace);
		Brush disableTab;
		Brush textBrush;

		Color activeColor = Color.Orange;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<TabPageItem> Tabs = new List<TabPageItem>();

		TabPageItem activeTab;
		ContextMenuStrip contextPageCombo;
		bool showCloseButton = true;
		bool showNavigateButton = true;
		bool showCloseButtonOnPages;
		bool doubleBuffer;
		bool rotateTab;
		bool enforceClosingPage;
		bool swapTabsUsingMouse;
		/// <summary>
		/// Where the last mouse press happened; Point.Empty means no press is in progress, which
		/// turns off drag-swapping and the per-page close check.
		/// </summary>
		Point mouseLocation;
		/// <summary>
		/// Index of the first tab OnPaint draws; tabs before it get position 0.
		/// </summary>
		int firstDrawingTab;

		public bool MultiSelect;
		public bool TryPreserveTabOrder;
		/// <summary>
		/// Set when OnMouseMove reorders tabs, so the next mouse-up raises AfterTabsSwapped instead
		/// of acting as a close click.
		/// </summary>
		bool tabsSwapping;

		public TabPageControl()
		{
			// Opaque together with UserPaint means OnPaint must cover the whole client area, which
			// is why it fills the unused part of the strip with the background.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			contextPageCombo = new ContextMenuStrip();
			contextPageCombo.AllowDrop = true;
			contextPageCombo.QueryContinueDrag += contextPageCombo_QueryContinueDrag;
			contextPageCombo.ItemClicked += contextPageCombo_ItemClicked;
			// The bitmaps must exist before TabHeight is set, because its setter reads
			// comboBitmap.Height.
			RenderComboBitmap();
			RenderCloseBitmap();
			textBrush = new SolidBrush(ForeColor);
			disableTab = new SolidBrush(Color.FromArgb(140, Color.White));
			// tabSize starts at 0, so this assignment always runs the setter and builds the corner
			// images and size limits.
			TabHeight = 20;
			TabStop = false;
		}

		/// <summary>
		/// Ends a menu drag: on drop it restores the colour that item_MouseMove gave to the dragged
		/// item and clears the pressed-item marker.
		/// </summary>
		void contextPageCombo_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			if (e.Action == DragAction.Drop)
			{
				var tsi = contextPageCombo.Tag as ToolStripMenuItem;
				if (tsi != null)
					tsi.BackColor = SystemColors.Control;
				contextPageCombo.Tag = null;
			}
		}

		/// <summary>
		/// Menu item Tags hold indexes into Tabs. If the clicked tab is already active but scrolled
		/// out (position 0), activeTab is cleared so SelectActiveTab sees a change and brings it
		/// back into view.
		/// </summary>
		void contextPageCombo_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem != null)
			{
				TabPageItem tab = Tabs[(int)e.ClickedItem.Tag];
				if (tab == activeTab && tab.position == 0)
					activeTab = null;
				if (SelectActiveTab(tab))
					Refresh();
			}
		}

		public bool DoubleBuffer
		{
			get { return doubleBuffer; }
			// Setting true adds OptimizedDoubleBuffer to the paint styles.
			set
			{
				doubleBuffer = value;
				if (value)
					SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				else
					SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
			}
		}

		public bool EnforceClosingPage
		{
			get { return enforceClosingPage; }
			set { enforceClosingPage = value; }
		}

		public Color ActiveColor
		{
			get { return activeColor; }
			set
			{
				activeColor = value;
				RenderTriangleCorner();
				Refresh();
			}
		}

		public Color ShadowColor
		{
			get { return shadowColor; }
			// The brush is always replaced, but the corner bitmap is rebuilt and the control
			// repainted only when the colour actually differs.
			set
			{
				shadowBrush = new SolidBrush(value);
				if (shadowColor != value)
				{
					shadowColor = value;
					RenderShadowCorner();
					Refresh();
				}
				else
					shadowColor = value;
			}
		}

		public TabPageItem ActiveTab
		{
			get { return activeTab; }
			set { SelectActiveTab(value); }
		}
		
		/// <summary>
		/// Returns true as soon as a tab with a matching ID exists, even if SelectActiveTab refuses
		/// it because it is disabled.
		/// </summary>
		public bool SetActiveTabById(string Id)
		{
			foreach (TabPageItem tab in Tabs)
			{
				if (tab.ID == Id)
				{
					SelectActiveTab(tab);
					return true;
				}
			}
			return false;
		}

		public bool SetActiveTabByIndex(int index)
		{
			if (index >= 0 && index < Tabs.Count)
			{
				SelectActiveTab(Tabs[index]);
				return true;
			}
			return false;
		}

		public bool RotateTab
		{
			get { return rotateTab; }
			// Swaps width and height so a vertical strip becomes tabSize + 1 wide, with the new
			// size limits applied before SetBounds.
			set
			{
				if (rotateTab != value)
				{
					int ex = Left, ey = Top, ew = Width, eh = Height;
					rotateTab = value;
					if (rotateTab)
					{
						MinimumSize = new Size(tabSize + 1, 0);
						MaximumSize = new Size(tabSize + 1, 2048);
					}
					else
					{
						MinimumSize = new Size(0, tabSize + 1);
						MaximumSize = new Size(2048, tabSize + 1);
					}
					this.SetBounds(ex, ey, eh, ew);
				}
			}
		}

		public int TabHeight
		{
			get { return tabSize; }
			// Values below 14, the size of the close and navigate bitmaps, are raised to 14; a
			// change rebuilds the corner images and pins the strip's thickness to tabSize + 1.
			set
			{
				if (value < 14)
					value = 14;

				if (tabSize != value)
				{
					tabSize = value;
					tabSizeHalf = value >> 1;
					RenderShadowCorner();
					RenderTriangleCorner();
					gapHeight = (tabSize + 1 - FontHeight) / 2;
					iconHorizontalPosition = (tabSize - comboBitmap.Height) / 2 + 1;
					if (rotateTab)
					{
						MinimumSize = new Size(tabSize + 1, 0);
						MaximumSize = new Size(tabSize + 1, 2048);
					}
					else
					{
						MinimumSize = new Size(0, tabSize + 1);
						MaximumSize = new Size(2048, tabSize + 1);
					}
				}
			}
		}

		public int TabVerticalGap
		{
			get { return gapWidth; }
			// Zeroing every cached width makes the next OnPaint measure all tabs again with the
			// new padding; the Show* setters below do the same because close buttons change tab
			// widths.
			set
			{
				gapWidth = value;
				for (int x = 0; x < Tabs.Count; x++)
					Tabs[x].width = 0;
				Refresh();
			}
		}

		public bool ShowNavigateButton
		{
			get { return showNavigateButton; }
			set
			{
				for (int x = 0; x < Tabs.Count; x++)
					Tabs[x].width = 0;
				showNavigateButton = value;
				Refresh();
			}
		}

		public bool ShowCloseButton
		{
			get { return showCloseButton; }
			set
			{
				for (int x = 0; x < Tabs.Count; x++)
					Tabs[x].width = 0;
				showCloseButton = value;
				Refresh();
			}
		}

		public bool ShowCloseButtonOnPages
		{
			get { return showCloseButtonOnPages; }
			set
			{
				for (int x = 0; x < Tabs.Count; x++)
					Tabs[x].width = 0;
				showCloseButtonOnPages = value;
				Refresh();
			}
		}

		public bool SwapTabsUsingMouse
		{
			get { return swapTabsUsingMouse; }
			set { swapTabsUsingMouse = value; }
		}

		/// <summary>
		/// Disposes the drawing resources, the menu, and each tab item, removing the tabs one at a
		/// time from the front, then drops the list.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (contextPageCombo != null)
				{
					contextPageCombo.Tag = null;
					contextPageCombo.ItemClicked -= contextPageCombo_ItemClicked;
					contextPageCombo.QueryContinueDrag -= contextPageCombo_QueryContinueDrag;
					contextPageCombo.Dispose();
				}
				if (textBrush != null)
					textBrush.Dispose();
				if (disableTab != null)
					disableTab.Dispose();
				if (triangleCorner != null)
					triangleCorner.Dispose();
				if (shadowCorner != null)
					shadowCorner.Dispose();
				if (comboBitmap != null)
					comboBitmap.Dispose();
				if (closeBitmap != null)
					closeBitmap.Dispose();
				activeTab = null;
				if (Tabs != null)
					while (Tabs.Count > 0)
					{
						Tabs[0].Dispose();
						Tabs.RemoveAt(0);
					}
				Tabs = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The shadow corner bakes the background colour into its bitmap, so both corners are
		/// redrawn with the new brush.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			if (backgroundBrush != null)
				backgroundBrush.Dispose();
			backgroundBrush = new SolidBrush(BackColor);
			RenderShadowCorner();
			RenderTriangleCorner();
			base.OnBackColorChanged(e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			if (textBrush != null)
				textBrush.Dispose();
			textBrush = new SolidBrush(ForeColor);
			base.OnForeColorChanged(e);
		}

		/// <summary>
		/// A new font changes both text height and text widths, so the vertical offset is
		/// recomputed and all tabs are remeasured.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			gapHeight = (tabSize + 1 - FontHeight) / 2;
			for (int x = 0; x < Tabs.Count; x++)
				Tabs[x].width = 0;
			Refresh();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Refresh();
		}

		void RenderShadowCorner()
		{
			shadowCorner = new Bitmap(tabSizeHalf + 1, tabSize + 1);
			Graphics graph = Graphics.FromImage(shadowCorner);
			RenderShadowCorner(graph, shadowColor, 0, 0);
			graph.Dispose();
		}

		/// <summary>
		/// Fills a half-tab-wide gradient from DimGray to the colour, then cuts off the upper-left
		/// triangle with the background and a black diagonal so the tab's left edge looks slanted;
		/// tabSize 20 gives the triangle (0,0), (11,0), (0,11).
		/// </summary>
		void RenderShadowCorner(Graphics canvas, Color color, int x, int y)
		{
			Rectangle brush = new Rectangle(x, y, tabSizeHalf, tabSize);
			using (var fade = new LinearGradientBrush(brush, Color.DimGray, color, LinearGradientMode.Horizontal))
				canvas.FillRectangle(fade, brush);
			canvas.DrawLine(Pens.Black, x, y + tabSizeHalf + 1, x + tabSizeHalf + 1, y);
			canvas.FillPolygon(backgroundBrush, new Point[] { new Point(x, y), new Point(x + tabSizeHalf + 1, y), new Point(x, y + tabSizeHalf + 1) });
		}

		void RenderTriangleCorner()
		{
			triangleCorner = new Bitmap(tabSize + 1, tabSize + 1);
			Graphics graph = Graphics.FromImage(triangleCorner);
			RenderTriangleCorner(graph, activeColor, 0, 0);
			graph.Dispose();
		}

		/// <summary>
		/// Fills the lower-right triangle of a tabSize square with a white-to-colour gradient and
		/// outlines its diagonal, forming the slanted left edge of a selected tab.
		/// </summary>
		void RenderTriangleCorner(Graphics canvas, Color color, int x, int y)
		{
			using (var brush = new LinearGradientBrush(new Rectangle(x, y, 4000, tabSize), Color.White, color, -20f, true))
				canvas.FillPolygon(brush, new Point[] { new Point(x, y + tabSize), new Point(x + tabSize, y), new Point(x + tabSize, y + tabSize) });
			canvas.DrawLine(Pens.Black, x + tabSize, y + 1, x, y + 1 + tabSize);
		}

		/// <summary>
		/// 14×14 navigate button: translucent white square, black downward triangle, translucent
		/// border.
		/// </summary>
		void RenderComboBitmap()
		{
			comboBitmap = new Bitmap(14, 14);
			using (var canvas = Graphics.FromImage(comboBitmap))
			{
				var wbr = new SolidBrush(Color.FromArgb(120, Color.White));
				canvas.FillRectangle(wbr, 0, 0, 14, 14);
				wbr.Dispose();
				canvas.FillPolygon(Brushes.Black, new Point[] { new Point(3, 5), new Point(12, 5), new Point(7, 10) });
				canvas.DrawRectangle(new Pen(Color.FromArgb(120, Color.Black)), 0, 0, 13, 13);
			}
		}

		/// <summary>
		/// 14×14 close button: a 2-pixel cross on a translucent square, with single-pixel touches
		/// at the upper ends.
		/// </summary>
		void RenderCloseBitmap()
		{
			closeBitmap = new Bitmap(14, 14);
			using (var canvas = Graphics.FromImage(closeBitmap))
			{
				var wbr = new SolidBrush(Color.FromArgb(120, Color.White));
				canvas.FillRectangle(wbr, 0, 0, 14, 14);
				wbr.Dispose();
				using (var br = new Pen(Color.Black, 2))
				{
					canvas.DrawLine(br, 4, 4, 10, 10);
					canvas.DrawLine(br, 4, 10, 10, 4);
				}
				canvas.DrawLine(Pens.Black, 4, 4, 5, 5);
				canvas.DrawLine(Pens.Black, 10, 4, 9, 5);
				canvas.DrawRectangle(new Pen(Color.FromArgb(120, Color.Black)), 0, 0, 13, 13);
			}
		}

		/// <summary>
		/// Draws an unselected tab body starting tabSizeHalf to the right of x. When docked at the
		/// bottom, the shape is mirrored vertically and the transform is reset before text is
		/// drawn, so the text stays upright.
		/// </summary>
		void DrawShadowTab(Graphics canvas, int x, int y, TabPageItem tab)
		{
			if (Dock == DockStyle.Bottom)
			{
				canvas.TranslateTransform(0, Height - 1);
				canvas.ScaleTransform(1, -1);
			}
			int width = tab.width;

			if (tab.ShadowColor.IsEmpty)
			{
				canvas.DrawImage(shadowCorner, x, y);
				canvas.FillRectangle(shadowBrush, x + tabSizeHalf, y, width, tabSize);
			}
			else
			{
				RenderShadowCorner(canvas, tab.ShadowColor, x, y);
				using (SolidBrush brush = new SolidBrush(tab.ShadowColor))
					canvas.FillRectangle(brush, x + tabSizeHalf, y, width, tabSize);
			}
			canvas.DrawLine(Pens.DimGray, x + tabSizeHalf, y + 1, x + tabSizeHalf + width - 1, y + 1);
			canvas.DrawLine(Pens.Black, x + tabSizeHalf + width, y + 2, x + tabSizeHalf + width, y - 1 + tabSize);
			canvas.DrawLine(Pens.White, x + tabSizeHalf + width, y, x + tabSizeHalf + width, y + 1);
			if (Dock == DockStyle.Bottom)
				canvas.ResetTransform();
			// The modified marker sits near the tab's right end, shifted further left by the close
			// bitmap's width when each page has its own close button.
			if (tab.Modified)
				canvas.DrawString("*", Font, textBrush, x + tabSizeHalf + width - gapWidth * 2 - (showCloseButton && showCloseButtonOnPages ? closeBitmap.Width : -1), gapHeight);
			int textX = x + tabSizeHalf + gapWidth;
			// The image is drawn 3 pixels left of where the text would start, and the text then
			// moves right by the image width.
			if (tab.Image != null)
			{
				canvas.DrawImage(tab.Image, textX - 3, (tabSize - tab.Image.Size.Height) / 2);
				textX += tab.Image.Size.Width;
			}
			canvas.DrawString(tab.Text, Font, textBrush, textX, gapHeight);
			if (!tab.Enabled)
				canvas.FillRectangle(disableTab, x + tabSizeHalf, y + 2, width, tabSize - 2);
			// When the whole control is disabled, a half-transparent white layer greys out each
			// tab.
			if (!Enabled)
			{
				var whiteTransparentBrush = new SolidBrush(Color.FromArgb(128, Color.White));
				canvas.FillRectangle(whiteTransparentBrush, x + tabSizeHalf, y + 1, width + 1, Height - 1);
				whiteTransparentBrush.Dispose();
			}
		}

		/// <summary>
		/// Draws the active tab with a white-to-selection-colour gradient. The triangle corner is
		/// placed half a tab to the left (x - 10 for tabSize 20), so it overlaps the end of the
		/// previous tab.
		/// </summary>
		void DrawSelectedTab(Graphics canvas, int x, int y, TabPageItem tab)
		{
			if (Dock == DockStyle.Bottom)
			{
				canvas.TranslateTransform(0, Height - 1);
				canvas.ScaleTransform(1, -1);
			}
			int width = tab.width;
			Rectangle brushRect = new Rectangle(x + tabSizeHalf, y + 1, width, tabSize - 1);
			Color selColor = tab.SelectedColor.IsEmpty ? activeColor : tab.SelectedColor;
			using (var brush = new LinearGradientBrush(brushRect, Color.White, Enabled ? selColor : Color.White, -20f, true))
				canvas.FillRectangle(brush, brushRect);
			canvas.FillRectangle(backgroundBrush, x, y, tabSizeHalf, tabSize);
			if (tab.SelectedColor.IsEmpty)
				canvas.DrawImage(triangleCorner, x - ((tabSize + 1) / 2), y);
			else
				RenderTriangleCorner(canvas, tab.SelectedColor, x - ((tabSize + 1) / 2), y);
			canvas.DrawLine(Pens.DimGray, x + tabSizeHalf, y + 1, x + tabSizeHalf + width - 1, y + 1);
			canvas.DrawLine(Pens.Black, x + tabSizeHalf + width, y + 2, x + tabSizeHalf + width, y - 1 + tabSize);
			if (Dock == DockStyle.Bottom)
				canvas.ResetTransform();
			if (tab.Modified)
				canvas.DrawString("*", Font, textBrush, x + tabSizeHalf + width - gapWidth * 2 - (showCloseButton && showCloseButtonOnPages ? closeBitmap.Width : -1), gapHeight);
			int textX = x + tabSizeHalf + gapWidth;
			if (tab.Image != null)
			{
				canvas.DrawImage(tab.Image, textX - 3, (tabSize - tab.Image.Size.Height) / 2);
				textX += tab.Image.Size.Width;
			}
			canvas.DrawString(tab.Text, Font, textBrush, textX, gapHeight);
		}

		/// <summary>
		/// Returns the first visible tab whose right edge lies beyond the coordinate, or null. When
		/// the navigate button is shown, the last 32 pixels are reserved for it; with Width 300
		/// only x below 268 can hit a tab. In rotated mode -y is used, matching OnPaint's -90°
		/// rotation.
		/// </summary>
		public TabPageItem GetTabItemAt(int x, int y)
		{
			int finalX = rotateTab ? -y : x;
			int maxX = rotateTab ? Height : Width;
			if (finalX + (showNavigateButton ? 32 : 0) < maxX)
				for (int i = 0; i < Tabs.Count; i++)
					if (finalX < Tabs[i].position && !Tabs[i].Hidden)
						return Tabs[i];
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// In the designer an empty control gets sample tabs, so there is something to see.
			if (DesignMode && Tabs.Count == 0)
			{
				Tabs.Add(new TabPageItem("Two"));
				Tabs.Add(new TabPageItem("Three"));
				SelectActiveTab(Tabs[0]);
				Tabs.Insert(0, new TabPageItem("One"));
			}
			Graphics canvas = e.Graphics;
			if (Tabs == null || Tabs.Count == 0)
			{
				canvas.FillRectangle(backgroundBrush, 0, 0, Width, Height);
				return;
			}

			// Rotated drawing runs along negative x, which is why x starts at -Height below.
			if (rotateTab)
				canvas.RotateTransform(-90, MatrixOrder.Append);

			for (int i = 0; i < Tabs.Count; i++)
			{
				TabPageItem tab = Tabs[i];
				// Width 0 means not yet measured: text width plus 2 × gapWidth, plus 14 for a
				// per-page close button; for example 50 + 16 + 14 = 80.
				if (tab.width == 0)
				{
					SizeF textSize = canvas.MeasureString(tab.Text, Font);
					int width = (int)textSize.Width + gapWidth * 2;
					if (showCloseButton && showCloseButtonOnPages)
						width += closeBitmap.Width;
					if (tab.internalImage != null)
						width += tab.internalImage.Size.Width;
					tab.width = width;
				}
			}

			int max = rotateTab ? Height : Width;
			int lastTab = 0;
			int drw = firstDrawingTab;
			int x = rotateTab ? -Height : 0;
			// Lays out tabs left to right, each advancing by width + tabSizeHalf + 1. With Width
			// 300, tabSizeHalf 10 and widths 80, x goes 0, 91, 182, 273: the third tab is drawn
			// and then triggers the fade, and the fourth fails 273 + 32 < 300 and gets position 0.
			for (; drw < Tabs.Count; drw++)
			{
				TabPageItem tab = Tabs[drw];
				if (!tab.Hidden)
				{
					if (drw == 0 || x + 32 < max)
					{
						if (tab.Enabled && Enabled && (tab == activeTab || (MultiSelect && tab.Selected)))
						{
							DrawSelectedTab(canvas, x, 0, tab);
						}
						else
							DrawShadowTab(canvas, x, 0, tab);

						x += tab.width + tabSizeHalf + (rotateTab ? 0 : 1);
						if (showCloseButton && showCloseButtonOnPages)
							canvas.DrawImage(closeBitmap, x - closeBitmap.Width - 4, iconHorizontalPosition);
						// When the strip runs into the button area, a 30-pixel fade to the
						// background followed by 30 solid pixels covers the end of the overflowing
						// tab.
						if (x + 32 > max && showNavigateButton)
						{
							Color transBackColor = Color.FromArgb(0, BackColor);
							Color backColor = Color.FromArgb(255, BackColor);
							var rctFade = new Rectangle(max - 60, 0, 30, tabSize);
							var br = new LinearGradientBrush(rctFade, transBackColor, backColor, LinearGradientMode.Horizontal);
							canvas.FillRectangle(br, rctFade);
							br.Dispose();
							rctFade.X += 30;
							canvas.FillRectangle(backgroundBrush, rctFade);
						}
						tab.position = x;
						lastTab = x;
					}
					else
					{
						// Setting x to Width keeps every later tab off screen too.
						x = Width;
						tab.position = 0;
					}
				}
			}
			// Fills the rest of the strip, which the Opaque style requires.
			canvas.FillRectangle(backgroundBrush, lastTab, 0, max - lastTab, tabSize);
			if (!rotateTab)
			{
				// A strip-level close button takes the last 16 pixels and pushes the navigate
				// button 16 pixels further left.
				bool moveCombo = showCloseButton && !showCloseButtonOnPages;
				if (moveCombo)
					canvas.DrawImage(closeBitmap, Width - 16, iconHorizontalPosition);
				if (showNavigateButton)
					canvas.DrawImage(comboBitmap, Width - (moveCombo ? 32 : 16), iconHorizontalPosition);
			}
			canvas.DrawLine(Pens.Gray, rotateTab ? 1 - max : 0, tabSizeHalf + 1, rotateTab ? 1 - max : 0, tabSize);
			if (Dock == DockStyle.Bottom)
				canvas.DrawLine(Pens.DimGray, 0, 0, max, 0);
			else
				canvas.DrawLine(Pens.DimGray, rotateTab ? -max : 0, tabSize, max, tabSize);
		}

		/// <summary>
		/// Repeats OnPaint's spacing using cached widths, without drawing, to decide
		/// firstDrawingTab and which tabs are off screen (position 0). SelectActiveTab reads these
		/// values right away, and the next OnPaint replaces them with on-screen positions.
		/// </summary>
		void CalculateTabsPosition()
		{
			int max = Width - 32;
			// Without order preservation, scrolling is reset, and any tab whose cumulative right
			// edge reaches Width - 32 is marked off screen.
			if (!TryPreserveTabOrder)
			{
				int x = 0;
				firstDrawingTab = 0;
				foreach (TabPageItem tab in Tabs)
				{
					x += tab.width + tabSizeHalf + 1;
					tab.position = (x < max) ? x : 0;
				}
			}
			else
			{
				int x = 0;
				int activeIndex = -1;
				int position = 0;
				for (int i = 0; i < Tabs.Count; i++)
				{
					TabPageItem Tab = Tabs[i];
					if (Tab == activeTab)
						activeIndex = i;
					if (!Tab.Hidden)
					{
						x += Tab.width + tabSizeHalf + 1;
						Tab.position = (i >= firstDrawingTab) ? x : 0;
					}
					else
						Tab.position = 0;
					// position records the cumulative width of the tabs before firstDrawingTab,
					// the offset of the window currently shown.
					if (i + 1 == firstDrawingTab)
						position = x;
				}

				if (activeIndex < 0)
					firstDrawingTab = 0;
				else
				{
					if (activeTab.position == 0)
						firstDrawingTab = activeIndex;
					else if (activeTab.position > position + Width - (showNavigateButton ? 16 : 0))
					{
						x = 0;
						firstDrawingTab = activeIndex;
						for (int i = activeIndex; i >= 0; i--)
						{
							TabPageItem Tab = Tabs[i];
							x += Tab.width + tabSizeHalf + 1;
							if (x > max)
								break;
							firstDrawingTab = i;
						}
					}
				}
				x = 0;
				for (int i = 0; i < Tabs.Count; i++)
				{
					TabPageItem Tab = Tabs[i];
					if (!Tab.Hidden)
					{
						x += Tab.width + tabSizeHalf + 1;
						Tab.position = (i >= firstDrawingTab) ? x : 0;
					}
					else
						Tab.position = 0;
				}
			}
		}

		/// <summary>
		/// The single path for changing the active tab. Returns true only when it changes; null or
		/// a disabled tab returns false. Nothing is repainted here.
		/// </summary>
		bool SelectActiveTab(TabPageItem page)
		{
			if (page != activeTab)
			{
				if (page == null)
				{
					activeTab = null;
					return false;
				}
				else
				{
					if (page.Enabled == false)
						return false;
					// OnSelectingTab fires before any page visibility changes and cannot cancel
					// the selection.
					if (OnSelectingTab != null)
						OnSelectingTab(page);
					// The new page is shown and takes focus before the old one is hidden, so focus
					// inside the old page moves over instead of being lost.
					if (page.Page != null)
						page.Page.Visible = true;
					if (activeTab != null && activeTab.Page != null)
					{
						if (page.Page != null && activeTab.Page.ContainsFocus)
							page.Page.Focus();
						activeTab.Page.Visible = false;
					}
					// With MultiSelect, earlier selections are cleared unless Ctrl is held.
					if (MultiSelect && activeTab != null && (ModifierKeys & Keys.Control) != Keys.Control)
						foreach (TabPageItem tab in this.SelectedItems())
							tab.Selected = false;
					activeTab = page;
					if (MultiSelect)
						activeTab.Selected = true;
					// An off-screen or clipped tab cancels any drag in progress and triggers a
					// relayout. If it is still marked off screen, it is moved to the front of Tabs
					// so the next paint shows it, which changes the tab order.
					if (activeTab.position == 0 || activeTab.position > Width - (showNavigateButton ? 16 : 0))
					{
						mouseLocation = Point.Empty;
						CalculateTabsPosition();
						if (activeTab.position == 0)
						{
							Tabs.Remove(activeTab);
							Tabs.Insert(0, activeTab);
						}
					}
					if (OnSelectedTab != null)
						OnSelectedTab(activeTab);
				}
				return true;
			}
			return false;
		}

		/// <summary>Enumerates the selected tabs in the control.</summary>
		/// <returns>An enumeration of selected tab items.</returns>
		public IEnumerable<TabPageItem> SelectedItems()
		{
			foreach (TabPageItem tab in Tabs)
				if (tab.Selected)
					yield return tab;
			yield break;
		}

		/// <summary>
		/// The press location is kept for drag-swapping and close-button matching. Hit-testing
		/// follows GetTabItemAt, and a hit on a tab also focuses its page.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			mouseLocation = e.Location;
			int finalX = rotateTab ? -e.Y : e.X;
			int maxX = rotateTab ? Height : Width;
			if (finalX + (showNavigateButton ? 32 : 0) < maxX)
				for (int i = 0; i < Tabs.Count; i++)
					if (finalX < Tabs[i].position && !Tabs[i].Hidden)
					{
						if (SelectActiveTab(Tabs[i]))
							Refresh();
						if (activeTab != null && activeTab.Page != null && !activeTab.Page.ContainsFocus)
							activeTab.Page.Focus();
						return;
					}
			if (showNavigateButton)
			{
				// The navigate button spans 16 pixels, ending 16 pixels before the right edge when
				// a strip close button sits after it, otherwise at the edge.
				int width = showCloseButton && !showCloseButtonOnPages ? 32 : 16;
				if (finalX > Width - width && finalX < Width - width + 16)
				{
					contextPageCombo.Tag = null;
					// The menu is rebuilt on every open. Hidden tabs are skipped, so each item's
					// Tag holds its Tabs index rather than its menu index.
					contextPageCombo.Items.Clear();
					for (int i = 0; i < Tabs.Count; i++)
					{
						TabPageItem Tab = Tabs[i];
						if (!Tab.Hidden)
						{
							var item = new ToolStripMenuItem(Tab.ToString());
							item.MouseDown += item_MouseDown;
							item.MouseMove += item_MouseMove;
							item.DragOver += item_DragOver;
							item.DragDrop += item_DragDrop;
							item.Tag = i;
							item.AllowDrop = true;
							if (Tab == activeTab)
								item.Checked = true;
							if (Tab.Image != null)
								item.Image = Tab.Image;
							contextPageCombo.Items.Add(item);
						}
					}
					contextPageCombo.Show(this, new Point(Width, Height - 1), ToolStripDropDownDirection.BelowLeft);
				}
			}
		}

		/// <summary>
		/// Moves the dragged tab from its Tabs index to the drop target's index. AfterTabsSwapped
		/// handlers see the moved tab as activeTab for the duration of the call and may reorder, so
		/// the index is read again afterwards.
		/// </summary>
		void item_DragDrop(object sender, DragEventArgs e)
		{
			var item = sender as ToolStripMenuItem;
			if (item != null)
			{
				var menu = item.Owner as ContextMenuStrip;
				var src = e.Data.GetData(typeof(ToolStripMenuItem)) as ToolStripMenuItem;
				if (src != null)
				{
					int srcInd = (int)src.Tag;
					int dstInd = (int)item.Tag;
					if (srcInd != dstInd)
					{
						TabPageItem Page = Tabs[srcInd];
						var tabsBefore = new List<TabPageItem>(Tabs);
						Tabs.RemoveAt(srcInd);
						Tabs.Insert(dstInd, Page);
						if (AfterTabsSwapped != null)
						{
							var backup = activeTab;
							activeTab = Page;
							OnAfterTabsSwapped();
							activeTab = backup;
							dstInd = GetTabIndex(Page);
						}
						CalculateTabsPosition();
						Refresh();
						menu.Items.Remove(src);
						// The menu item is reinserted after as many items as there are visible
						// tabs before the new index.
						int menuInd = 0;
						for (int i = 0; i < dstInd; i++)
							if (!Tabs[i].Hidden)
								menuInd++;
						menu.Items.Insert(menuInd, src);
						// Maps each item's old index through the snapshot to its new index; for
						// tabs A, B, C with A dropped on C, B's tag 1 becomes 0.
						for (int i = 0; i < menu.Items.Count; i++)
							menu.Items[i].Tag = GetTabIndex(tabsBefore[(int)menu.Items[i].Tag]);
					}
				}
				menu.Tag = null;
			}
		}

		void item_DragOver(object sender, DragEventArgs e)
		{
			var item = sender as ToolStripMenuItem;
			if (item != null)
				item.Select();
			// Link is the only effect the drag offers, so the target must accept Link for the drop
			// to occur.
			e.Effect = DragDropEffects.Link;
		}

		/// <summary>
		/// The Tag set by item_MouseDown is the pressed item. Moving over a different item with the
		/// left button highlights it and, if swapping is allowed, starts a drag; the drag blocks
		/// until it is dropped.
		/// </summary>
		void item_MouseMove(object sender, MouseEventArgs e)
		{
			if (contextPageCombo.Tag != null && e.Button == MouseButtons.Left && contextPageCombo.Tag != sender)
			{
				var ctg = contextPageCombo.Tag as ToolStripMenuItem;
				ctg.BackColor = SystemColors.GradientActiveCaption;
				if (swapTabsUsingMouse)
					contextPageCombo.DoDragDrop(ctg, DragDropEffects.Link);
			}
		}

		void item_MouseDown(object sender, MouseEventArgs e)
		{
			var item = sender as ToolStripMenuItem;
			if (item != null)
				item.Owner.Tag = item;
		}

		/// <summary>
		/// A mouse-up that ends a drag-swap only raises AfterTabsSwapped and never closes a tab.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (tabsSwapping)
			{
				tabsSwapping = false;
				OnAfterTabsSwapped();
				mouseLocation = Point.Empty;
				return;
			}
			if (showCloseButton)
			{
				TabPageItem close = null;
				if (showCloseButtonOnPages)
				{
					int tx = rotateTab ? -e.Y : e.X;
					int mx = rotateTab ? -mouseLocation.Y : mouseLocation.X;
					for (int i = 0; i < Tabs.Count; i++)
					{
						int pos = Tabs[i].position;
						// A per-page close button covers the 18 pixels left of a tab's right edge,
						// and both press and release must fall in it: at position 91, a release at
						// 80 closes, but a press at 50 cancels because 50 + 18 ≤ 91.
						if (tx < pos && !Tabs[i].Hidden && tx + 18 > pos)
						{
							if (mx >= pos || mx + 18 <= pos)
								break;
							close = Tabs[i];
							break;
						}
					}
				}
				else if (e.X > Width - 16 && activeTab != null && e.Y > 0 && e.Y < tabSize)
					close = activeTab;
				if (close != null)
					CloseTab(close, enforceClosingPage);
			}
			mouseLocation = Point.Empty;
			base.OnMouseUp(e);
		}

		/// <summary>
		/// While the left button drags the active tab past its right edge, or more than width +
		/// tabSize left of it, the tab is swapped with the nearest visible neighbour once the
		/// cursor has gone far enough. This path never raises the base MouseMove event.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (swapTabsUsingMouse && e.Button == MouseButtons.Left && activeTab != null && mouseLocation != Point.Empty)
			{
				if (e.X > activeTab.position || e.X < activeTab.position - activeTab.width - tabSize)
				{
					for (int i = 0; i < Tabs.Count; i++)
					{
						TabPageItem tab = Tabs[i];
						if (activeTab == tab)
						{
							int dir = e.X > activeTab.position ? 1 : -1;
							while ((i += dir) >= 0 && i < Tabs.Count)
							{
								TabPageItem right = Tabs[i];
								if (!right.Hidden)
								{
									bool isInside = false;
									if (e.X > activeTab.position)
										isInside = e.X > activeTab.position - activeTab.width + right.width;
									else
										isInside = e.X < right.position - right.width + activeTab.width;
									if (isInside)
									{
										Tabs.Remove(activeTab);
										Tabs.Insert(i, activeTab);
										CalculateTabsPosition();
										Refresh();
										tabsSwapping = true;
									}
									break;
								}
							}
							break;
						}
					}
				}
			}
			else
				base.OnMouseMove(e);
		}

		/// <summary>
		/// Closes only a tab found in Tabs by reference. OnClosingTab may cancel through e.Cancel.
		/// removePage detaches and disposes the page. Closing the active tab selects the first
		/// remaining tab.
		/// </summary>
		public bool CloseTab(TabPageItem tab, bool removePage)
		{
			TabPageItem result = null;
			foreach (TabPageItem t in Tabs)
				if (tab == t)
				{
					result = t;
					break;
				}
			if (result != null)
			{
				var e = new EventClosingArgs(result);
				if (OnClosingTab != null)
					OnClosingTab(e);
				if (!e.Cancel)
				{
					if (removePage && result.Page != null)
					{
						Control parent = result.Page.Parent;
						if (parent != null)
							parent.Controls.Remove(result.Page);
						var page = result.Page;
						if (page != null)
							page.Dispose();
						result.Page = null;
					}
					Tabs.Remove(result);
					if (Tabs.Count > 0 && result == activeTab)
						SelectActiveTab(Tabs[0]);
					Refresh();
					return true;
				}
			}
			return false;
		}

		protected override void OnResize(EventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Raises AfterTabsSwapped with empty EventArgs.
		/// </summary>
		protected virtual void OnAfterTabsSwapped()
		{
			if (AfterTabsSwapped != null)
				AfterTabsSwapped(this, new EventArgs());
		}

		public delegate void SelectionTabDelegate(TabPageItem tab);
		/// <summary>
		/// OnSelectingTab fires before the switch, and OnSelectedTab after the new tab is active.
		/// </summary>
		public event SelectionTabDelegate OnSelectedTab, OnSelectingTab;
		public delegate void CloseTabDelegate(EventClosingArgs e);
		public event CloseTabDelegate OnClosingTab;
		public event EventHandler AfterTabsSwapped;

		/// <summary>Gets the index of a tab.</summary>
		/// <param name="tab">Tab item to return its index.</param>
		/// <returns>The tab index.</returns>
		public int GetTabIndex(TabPageItem tab)
		{
			if (tab != null)
				for (int i = 0; i < Tabs.Count; i++)
					if (Tabs[i] == tab)
						return i;
			return -1;
		}

		/// <summary>Selects the next item in the control.</summary>
		public void NextTab()
		{
			if (activeTab == null)
			{
				if (Tabs.Count > 0)
					SelectActiveTab(Tabs[0]);
				return;
			}
			else
				for (int i = 0; i < Tabs.Count; i++)
					if (Tabs[i] == activeTab)
					{
						for (int j = 0; j < Tabs.Count; j++)
						{
							if (++i == Tabs.Count)
								i = 0;
							if (!Tabs[i].Hidden)
							{
								SelectActiveTab(Tabs[i]);
								return;
							}
						}
						return;
					}
		}

		/// <summary>Selects the previous item in the control.</summary>
		public void PreviousTab()
		{
			if (activeTab == null)
			{
				if (Tabs.Count > 0)
					SelectActiveTab(Tabs[Tabs.Count - 1]);
				return;
			}
			else
				for (int i = 0; i < Tabs.Count; i++)
					if (Tabs[i] == activeTab)
					{
						for (int j = 0; j < Tabs.Count; j++)
						{
							if (--i < 0)
								i = Tabs.Count - 1;
							if (!Tabs[i].Hidden)
							{
								SelectActiveTab(Tabs[i]);
								return;
							}						
						}
						return;
					}
		}
	}
}
