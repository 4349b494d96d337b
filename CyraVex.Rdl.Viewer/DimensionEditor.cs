/*
 * Provides a drop-down filter for one dimension: DimensionEditor draws a caption and a combo-style
 * box that summarises the current selection, and a click, Return or F4 opens a DimensionPopup that
 * hosts a DimensionList of the dimension's items with check boxes. The list and the editor share
 * the DimensionSpace object, whose per-item disable state they both read and write. In that state,
 * bit 1 set means the item is deselected, and bit 2 only greys its caption. The list raises
 * HasChanged on every edit. When the popup closes, the editor turns the summary blue and rebuilds
 * it, and AcceptChanges returns and clears that flag and resets the colour to black.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DalnoVo.Controls;
using CyraVex.DataEngine;
using CyraVex.Resources;

namespace CyraVex.Rdl.Viewer {
	/// <summary>
	/// Fixed-height owner-drawn control: the top strip shows the dimension caption and the bottom
	/// COMBO_HEIGHT pixels imitate a combo box.
	/// </summary>
	internal class DimensionEditor :Control, IFilterInterface, ILocalizable {
		private const int COMBO_HEIGHT = 23;
		/// <summary>
		/// Width of the drop-down button at the right edge of the box.
		/// </summary>
		private const int COMBO_SIZE = 22;

		private DimensionSpace dimension;
		private DimensionPopup dimPopup;
		private StringFormat stringFormat;
		/// <summary>
		/// Summary text shown in the box, rebuilt by PreparePresentation.
		/// </summary>
		private string actualValue;
		/// <summary>
		/// Brush for the summary: black after AcceptChanges, blue once the popup has reported a
		/// change, which also decides whether the "all" text is shown.
		/// </summary>
		private Brush actualChanges;

		private string allString;
		private string nothingString;

		internal DimensionEditor(DimensionSpace dimension) {
			// Opaque user painting means the background is not erased, so OnPaint fills both the
			// caption strip and the box itself.
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.FixedHeight | ControlStyles.FixedWidth | ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			// Mouse input is taken directly in OnMouseDown instead of through click events.
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick | ControlStyles.UserMouse, false);

			stringFormat = new StringFormat {
				FormatFlags = StringFormatFlags.NoWrap,
				Trimming = StringTrimming.EllipsisCharacter,
				Alignment = StringAlignment.Near,
				LineAlignment = StringAlignment.Center,
			};

			this.dimension = dimension;
			// Localize runs PreparePresentation while actualChanges is still null, so a dimension
			// with nothing deselected starts with an empty summary rather than the "all" text.
			Localize();
			// The popup does not exist yet, so this only sets the summary brush to black.
			AcceptChanges();
			Visible = true;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				dimension = null;
				if (dimPopup != null)
					dimPopup.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (dimension != null) {
				Graphics canvas = e.Graphics;
				// Caption area above the box; with Height 40 it is 17 pixels tall and the box
				// starts at Y 17.
				Rectangle r = new Rectangle(0, 0, Width, Height - COMBO_HEIGHT);

				canvas.FillRectangle(SystemBrushes.Control, r);
				canvas.DrawString(dimension.Text + ": ", Font, Brushes.Black, r, stringFormat);

				r.Y = r.Height;
				r.Height = COMBO_HEIGHT;

				if (ComboBoxRenderer.IsSupported)
					ComboBoxRenderer.DrawTextBox(canvas, r, ComboBoxState.Normal);
				else {
					// Shrinking by one pixel keeps the right and bottom edges of the drawn outline
					// inside the control.
					r.Height--;
					r.Width--;
					canvas.FillRectangle(SystemBrushes.Window, r);
					canvas.DrawRectangle(SystemPens.ControlDark, r);
				}

				// Small indent so the summary text does not touch the box border.
				r.X += 2;
				canvas.DrawString(actualValue, Font, actualChanges, r, stringFormat);

				// Drop button square at the right edge, covering the full box height; it is drawn
				// hot while focused, which serves as the focus cue.
				r = new Rectangle(Width - COMBO_SIZE, r.Y, COMBO_SIZE, COMBO_HEIGHT);
				if (ComboBoxRenderer.IsSupported)
					ComboBoxRenderer.DrawDropDownButton(canvas, r, Focused ? ComboBoxState.Hot : ComboBoxState.Normal);
				else {
					canvas.FillRectangle(SystemBrushes.Control, r);
					canvas.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
					canvas.FillPolygon(SystemBrushes.ControlDarkDark, new Point[] {
						new Point(r.X + 7, r.Y + 10),
						new Point(r.X + 15, r.Y + 10),
						new Point(r.X + 10, r.Y + 14)
					});
					
				}
			} //if ... dimension
		} //OnPaint

		/// <summary>
		/// Event arguments are not read, which lets OnKeyDown call this with null.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			if (dimension != null) {
				// The popup is created once and its Closed handler attached once; later opens
				// reuse it.
				if (dimPopup == null) {
					dimPopup = new DimensionPopup();
					dimPopup.Closed += new ToolStripDropDownClosedEventHandler(dimPopup_Closed);
				}

				// Opens just below the editor, in screen coordinates and with the editor's width.
				dimPopup.ShowPopup(PointToScreen(new Point(0, Height)), Width, dimension);
			}
		} //OnMouseDown

		protected override void OnGotFocus(EventArgs e) {
			// Repaints so the drop button switches between hot and normal with focus.
			Refresh();
		} //OnGotFocus

		protected override void OnLostFocus(EventArgs e) {
			Refresh();
		} //OnLostFocus

		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F4)
				OnMouseDown(null);
		} //OnKeyDown

		#region popup

		/// <summary>
		/// Only changed selections repaint; HasChanged stays set until AcceptChanges, so the
		/// summary stays blue across reopenings.
		/// </summary>
		void dimPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
			if (dimPopup.Content.HasChanged) {
				actualChanges = Brushes.Blue;
				PreparePresentation();
				Refresh();
			}
		} //dimPopup_Closed

		/// <summary>
		/// Builds the summary from the disable states; item 0 is skipped by both loops.
		/// </summary>
		private void PreparePresentation() {
			actualValue = string.Empty;
			if (dimension != null) {
				int stateCount = 0;
				// Counts deselected items (bit 1 set).
				for (int i = 1; i < dimension.LoadedRows; i++)
					if ((dimension.GetDisableState(i) & 1) == 1)
						stateCount++;
				// No deselected items means everything is selected; the "all" text appears only
				// after an unaccepted change, otherwise the summary is left empty.
				if (stateCount == 0) {
					if (actualChanges == Brushes.Blue)
						actualValue = allString;
					return;
				} //if ... all data are set

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 1; i < dimension.LoadedRows; i++)
					if ((dimension.GetDisableState(i) & 1) == 0) {
						if (sb.Length > 0) sb.Append(", ");
						sb.Append(dimension.Caption[i]);
						// Stops once the text passes 200 characters; the box trims it with an
						// ellipsis anyway.
						if (sb.Length > 200) break;
					}
				// Items exist but none is selected, so the "nothing" text is shown.
				actualValue = sb.Length > 0 ? sb.ToString() : nothingString;
			} //if ... dimension
		} //PreparePresentation
		#endregion

		#region IFilterInterface Members
		/// <summary>
		/// Returns whether the popup reported a change since the last call, clears that flag and
		/// resets the summary colour; the summary text itself is not rebuilt.
		/// </summary>
		public bool AcceptChanges() {
			bool changed = false;
			if (dimPopup != null) {
				changed = dimPopup.Content.HasChanged;
				dimPopup.Content.HasChanged = false;
			}
			actualChanges = Brushes.Black;
			return changed;
		} //AcceptChanges

		public string GetSelectedValues() {
			string selected = actualValue == null ? string.Empty : actualValue; 
			// Both the "all" and the "nothing" texts mean no filter text is produced.
			if (selected == allString) 
				selected = string.Empty;
			if (selected == nothingString)
				selected = string.Empty;
			// E.g. caption "Region" and summary "North, South" give "Region: North, South".
			return string.IsNullOrEmpty(selected)
				? string.Empty
				: dimension.Text + ": " + selected;
		} //GetSelectedValues
		#endregion

		#region ILocalizable Members

		/// <summary>
		/// Loads the "all" and "nothing" texts from this assembly's resources and rebuilds the
		/// summary so it uses the new language.
		/// </summary>
		public void Localize() {
			Assembly asm = Assembly.GetExecutingAssembly();
			allString = CyraVex.Resources.Text.GetLocal(asm, "dimAll");
			nothingString = CyraVex.Resources.Text.GetLocal(asm, "dimNothing");
			PreparePresentation();
		} //Localize
		#endregion
	} //class DimensionEditor

	//Вспомогательный класс
	internal class DimensionPopup : ToolStripDropDown {
		/// <summary>
		/// Check list shown inside the drop-down; the editor reads its HasChanged flag.
		/// </summary>
		internal DimensionList Content;
		/// <summary>
		/// Time of the last close as an OLE Automation date, measured in days.
		/// </summary>
		private double lastClose;

		//Constructor -----------------------------------------------
		internal DimensionPopup() {
			Margin = Padding.Empty;
			Padding = Padding.Empty;

			// The list is hosted as the single drop-down item; ShowPopup relies on it being
			// Items[0].
			ToolStripControlHost th = new ToolStripControlHost(Content = new DimensionList());
			th.AutoSize = false; 
			th.Margin = Padding.Empty;
			th.Padding = Padding.Empty;
			// Placeholder size; ShowPopup sets the real width after showing.
			th.Width = 50;	//Fake
			th.Height = 50;
			Items.Add(th);
		} //constructor

		#region public
		protected override void OnClosed(ToolStripDropDownClosedEventArgs e) {
			lastClose = DateTime.UtcNow.ToOADate();
			base.OnClosed(e);
		} //OnClosed

		internal void ShowPopup(Point position, int width, DimensionSpace dimension) {
			// 0.000001 of a day is about 86 milliseconds, so a reopen request arriving that soon
			// after a close is ignored, for example the mouse-down on the editor that itself
			// closed the popup.
			if (DateTime.UtcNow.ToOADate() - lastClose < 0.000001)	//Prewent revive popup in same DateTime
				return;
			// The list is filled and sized before Show so the drop-down opens at the right height.
			Content.Init(dimension);
			Show(position);
			Items[0].Width = width;
			// Focusing the list passes focus on to its filter text box.
			if (Content != null)
				Content.Focus();
		} //ShowPopup
		#endregion
	} //class DimensionPopup

	/// <summary>
	/// Scrollable check list for a dimension, with a header row (filter box and mask buttons), item
	/// rows and a status row; all rows are BITMAP_SIZE pixels high.
	/// </summary>
	internal class DimensionList :Control {
		/// <summary>
		/// Row height and width of the check-box column.
		/// </summary>
		private const int BITMAP_SIZE = 21;

		#region Visualization data
		/// <summary>
		/// Set by every toggle or mask operation; only the editor clears it, through AcceptChanges.
		/// </summary>
		internal bool HasChanged;
		private VScrollBar vScroll;
		/// <summary>
		/// First display position shown, kept in step with vScroll.Value.
		/// </summary>
		private int vScrollValue;

		private PromptTextBox txtEdit;
		/// <summary>
		/// True after a key went to the filter box, so that Space is typed there instead of
		/// toggling a row.
		/// </summary>
		private bool lastOperationInEditor;
		private string selectionCountLocalizable;

		private DimensionSpace dimension;
		/// <summary>
		/// Highlighted display position, an index into Index rather than an item number.
		/// </summary>
		private int selectedIndex;

		private static Bitmap OrderMask;

		/// <summary>
		/// These initialisers run in textual order, and CreateMaskRightSide draws both check
		/// bitmaps, so they must stay declared before MaskRightSize.
		/// </summary>
		private static Bitmap SelectedBitmap = CreateSelector(CheckBoxState.CheckedNormal);
		private static Bitmap DisabledBitmap = CreateSelector(CheckBoxState.UncheckedNormal);
		/// <summary>
		/// Indirect states reuse the same glyphs; they differ on screen only by grey caption text.
		/// </summary>
		private static Bitmap SelectedBitmapIndirect = SelectedBitmap;
		private static Bitmap DisabledBitmapIndirect = DisabledBitmap;
		private static Bitmap MaskLeftSide = CreateMaskLeftSide();
		private static Bitmap MaskRightSize = CreateMaskRightSide();
		/// <summary>
		/// Number of items with state exactly 0, which RecalcIndex places first.
		/// </summary>
		private int VisibleElements;
		/// <summary>
		/// 1 when item 0 has state 2 and is left out of the list, otherwise 0.
		/// </summary>
		private int startElement;

		/// <summary>
		/// Static, so the ordering mode chosen in one list applies to every list; false means
		/// selected items are grouped first.
		/// </summary>
		private static bool DimensionOrder = false;

		/// <summary>
		/// Maps display position to item number; grown when needed and never shrunk.
		/// </summary>
		private int[] Index;

		private int rowSize = BITMAP_SIZE;
		/// <summary>
		/// Maximum number of item rows shown before the scrollbar is used.
		/// </summary>
		private int visibledRows = 11;
		private StringFormat txtFormat = new StringFormat();
		#endregion

		#region visualization

		#region images
		/// <summary>
		/// Gradient cell with a check-box glyph centred in it; a 13-pixel glyph is placed at offset
		/// 4.
		/// </summary>
		private static Bitmap CreateSelector(CheckBoxState state) {
			Bitmap retval = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
			using (Graphics g = Graphics.FromImage(retval)) {
				Rectangle r = new Rectangle(0, 0, 20, BITMAP_SIZE);
				Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.White, Color.Silver, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

				g.FillRectangle(b, r);
				b.Dispose();

				Size glyph = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
				CheckBoxRenderer.DrawCheckBox(g, new Point((BITMAP_SIZE - glyph.Width) / 2, (BITMAP_SIZE - glyph.Height) / 2), state);
			} //using
			return retval;
		} //CreateSelector

		/// <summary>
		/// Header left cell: gradient with a white circle of radius 16 starting at x 16, so only
		/// its left arc falls inside the 21-pixel bitmap.
		/// </summary>
		private static Bitmap CreateMaskLeftSide() {
			Bitmap retval = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
			using (Graphics g = Graphics.FromImage(retval)) {
				Rectangle r = new Rectangle(0, 0, 20, BITMAP_SIZE);
				Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.White, Color.Silver, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

				g.FillRectangle(b, r);
				b.Dispose();
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				int d = 16;
				g.FillEllipse(Brushes.White, 16, 10 - d, d * 2, d * 2);
				g.DrawEllipse(Pens.DarkGray, 16, 10 - d, d * 2, d * 2);
			} //using
			return retval;
		} //CreateMaskLeftSide

		/// <summary>
		/// Header right cell, two cells wide: the checked glyph ("select matching") and the
		/// unchecked glyph crossed by red lines ("deselect matching").
		/// </summary>
		private static Bitmap CreateMaskRightSide() {
			Bitmap retval = new Bitmap(BITMAP_SIZE * 2, BITMAP_SIZE, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

			using (Graphics g = Graphics.FromImage(retval)) {
				g.DrawImage(SelectedBitmap, new Point(1, 0));
				g.DrawImage(DisabledBitmap, new Point(BITMAP_SIZE, 0));
				Pen p = new Pen(Color.Red, 1);
				// Six offset one-pixel lines form a thick X over the unchecked glyph, roughly x 27
				// to 35 and y 6 to 14.
				g.DrawLine(p, 28+0, 6, 28+7, 13);
				g.DrawLine(p, 28+0, 7, 28+6, 13);
				g.DrawLine(p, 28-1, 7, 28+6, 14);
				g.DrawLine(p, 28-1, 13, 28+6, 6);
				g.DrawLine(p, 28+0, 13, 28+6, 7);
				g.DrawLine(p, 28+0, 14, 28+7, 7);
			} //using
			return retval;
		} //CreateMaskRightSide
		#endregion

		//Constructor ------------------------------------------
		internal DimensionList() {
			TabStop = false;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.FixedHeight | ControlStyles.FixedWidth | ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick | ControlStyles.UserMouse, false);

			txtFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
			txtFormat.Alignment = StringAlignment.Near;
			txtFormat.LineAlignment = StringAlignment.Center;
			txtFormat.Trimming = StringTrimming.None;
			txtFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;

			BackColor = Color.White;

			Assembly asm = Assembly.GetExecutingAssembly();

			// Sort icon for the status row; it is reloaded into the shared static field by every
			// new list.
			OrderMask = (Bitmap)CyraVex.Resources.Graphic.GetLocalImage(asm, "sort_asc.png");

			vScroll = new VScrollBar() {
				Top = 1 + rowSize,
				Minimum = 0,
			};
			vScroll.Scroll += VScroll;
			vScroll.Parent = this;

			// Filter box in the header; its prompt is replaced by a localised text in Init.
			txtEdit = new PromptTextBox() {
				Visible = true,
				AcceptsTab = false,
				AutoSize = false,
				WordWrap = false,
				BorderStyle = BorderStyle.None,
				PromptAlways = true,
				Parent = this,
				PromptText = "(filter)"
			};
		} //constructor
		
		protected override void Dispose(bool disposing) {
			if (disposing) {
				dimension = null;
			}
			base.Dispose(disposing);
		} //Dispose

		void VScroll(object sender, ScrollEventArgs e) {
			// Repaints only when the position actually changed.
			if (vScrollValue != e.NewValue) {
				vScrollValue = e.NewValue;
				Refresh();
			}
		} //VScroll

		#region OnPaint

		private void DrawMask(Graphics canvas) {
			canvas.DrawImage(MaskLeftSide, new Point(1, 1));
			canvas.DrawImage(MaskRightSize, new Point(Width - MaskRightSize.Width, 1));
			// White band behind the filter box between the two mask images.
			canvas.FillRectangle(Brushes.White, new Rectangle(BITMAP_SIZE, 1, Width - MaskRightSize.Width - BITMAP_SIZE, rowSize - 1));
			canvas.DrawLine(Pens.Gray, 1, rowSize, Width + 1, rowSize);
		} //DrawMask

		private void DrawStatus(Graphics canvas) {
			int h = Height - rowSize;
			canvas.FillRectangle(SystemBrushes.Control, new Rectangle(1, h, Width - 2, rowSize - 1));
			ControlPaint.DrawSizeGrip(canvas, SystemColors.ControlLight, Width - rowSize, h + 1, rowSize - 2, rowSize - 2);
			if (OrderMask != null) canvas.DrawImage(OrderMask, new Point(4, h + 2));
			// Splits the status row between the sort icon and the count text.
			canvas.DrawLine(Pens.Gray, SelectedBitmap.Width, h, SelectedBitmap.Width, h + rowSize);
			if (DimensionOrder == false) {
				// A translucent red X over the sort icon marks grouped mode.
				Pen p = new Pen(Color.FromArgb(110, Color.Red), 5);
				canvas.DrawLine(p, 4, h + 2, 4 + 14, h + 16);
				canvas.DrawLine(p, 4, h + 16, 4 + 14, h + 2);
			} //if ... disabled
			// Count text gets the number of selected items and the number of listed items; e.g. 30
			// rows with item 0 hidden and 12 selected gives 12 and 29.
			canvas.DrawString(string.Format(selectionCountLocalizable, VisibleElements, dimension.LoadedRows - startElement), Font, Brushes.Black, SelectedBitmap.Width + 3, h + (int)((rowSize - Font.Height) * 0.5) - 1);
			canvas.DrawLine(Pens.Gray, BITMAP_SIZE, rowSize, BITMAP_SIZE, Height);
			canvas.DrawLine(Pens.Gray, 0, Height - rowSize - 1, Width, Height - rowSize - 1);
		} //DrawStatus

		protected override void OnPaint(PaintEventArgs e) {
			if (dimension != null) {
				Graphics canvas = e.Graphics;
				canvas.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
				DrawMask(canvas);
				Rectangle bitmapR = new Rectangle(1, rowSize + 1, BITMAP_SIZE, BITMAP_SIZE);
				// Text area ends before the scrollbar when it is shown.
				Rectangle rectText = new Rectangle(BITMAP_SIZE + 1, rowSize + 1, Width - BITMAP_SIZE - (vScroll.Visible ? vScroll.Width : 2), rowSize);
				int setup;
				// r counts screen rows, i display positions starting at the scroll offset.
				for (int r = 0, i = vScrollValue; r < visibledRows; r++) {
					Brush bg = i == selectedIndex ? Brushes.LightSteelBlue : Brushes.White;
					canvas.FillRectangle(bg, rectText);
					int n = Index[i];
					setup = dimension.GetDisableState(n);
					// Bit 2 of the state greys the caption.
					canvas.DrawString(dimension.Caption[n], Font, (setup & 2) == 2 ? Brushes.DarkGray : Brushes.Black, rectText, txtFormat);
					Bitmap b;
					switch (setup) {
						case 0:
							b = SelectedBitmap;
							break;
						case 1:
							b = DisabledBitmap;
							break;
						case 2:
							b = SelectedBitmapIndirect;
							break;
						default:
							b = DisabledBitmapIndirect;
							break;
					} //switch ... selection
					canvas.DrawImage(b, bitmapR);
					// In grouped mode a double line marks the first row after the selected group.
					if (!DimensionOrder && VisibleElements == i) {
						canvas.DrawLine(Pens.Black, 0, bitmapR.Y - 1, Width, bitmapR.Y - 1);
						canvas.DrawLine(Pens.Black, 0, bitmapR.Y + 1, Width, bitmapR.Y + 1);
					} //if ... separator
					rectText.Y += rowSize;
					bitmapR.Y += rowSize;

					// Stops before a row would overlap the status row.
					if (rectText.Bottom >= Height - rowSize) break; //Check visible strings
					i++;
				} //for
				DrawStatus(canvas);
			} //if ... dimension
			base.OnPaint(e);
		} //OnPaint

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			if (txtEdit != null)
				txtEdit.SetBounds(BITMAP_SIZE + 2, 4, Width - MaskRightSize.Width - BITMAP_SIZE - 2, rowSize - 6);
			if (vScroll.Visible)
				vScroll.SetBounds(Width - vScroll.Width - 1, 0, 0, Height - rowSize * 2 - 2, BoundsSpecified.Height | BoundsSpecified.X);
		} //OnResize
		#endregion
		#endregion

		#region private
		/// <summary>
		/// Rebuilds Index. Items with state exactly 0 are written from the front and all others
		/// from the back, then the tail is either restored to item order or the whole map is set to
		/// plain item order.
		/// </summary>
		private void RecalcIndex() {
			if (dimension != null) {
				int visibleAndMisvisibleCount = 0;
				startElement = dimension.GetDisableState(0) == 2
					? 1
					: 0;

				// j moves down from the end as non-selected items are written, so they first land
				// in reverse order.
				int j = dimension.LoadedRows - startElement;
				for (int i = startElement; i < dimension.LoadedRows; i++) {
					if (dimension.GetDisableState(i) == 0)
						Index[visibleAndMisvisibleCount++] = i;
					else
						Index[--j] = i;
				} //for
				VisibleElements = visibleAndMisvisibleCount;

				visibleAndMisvisibleCount = dimension.LoadedRows - startElement; 
				// E.g. states [0,1,0,1,1] first give [0,2,4,3,1] with j=2; the reversal below
				// turns that into [0,2,1,3,4].
				if (DimensionOrder) {
					//Прямая
					for (int i = 0; i < visibleAndMisvisibleCount; i++)
						Index[i] = startElement + i;
				} else {
					//reverse
					while (--visibleAndMisvisibleCount > j) {
						int temp = Index[visibleAndMisvisibleCount];
						Index[visibleAndMisvisibleCount] = Index[j];
						Index[j++] = temp;
					} //while
				} //if ... direct order
			} //if ... dimension
		} //RecalcIndex

		#endregion

		#region public
		/// <summary>
		/// Prepares the list for a new popup; a null or empty dimension clears it, and OnPaint then
		/// draws nothing.
		/// </summary>
		internal void Init(DimensionSpace dimension) {
			selectedIndex = 0;
			this.dimension = dimension;
			if (dimension == null || dimension.LoadedRows <= 0) {
				this.dimension = null;
				return;
			}

			if (Index == null || dimension.LoadedRows > Index.Length)
				Index = new int[dimension.LoadedRows];
			RecalcIndex();
			txtEdit.Text = string.Empty;
			txtEdit.PromptText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "filterMask");
			selectionCountLocalizable = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SelectionCount");
			vScroll.Value = 0;
			vScrollValue = 0;
			// Positions beyond one page; zero or less means every row fits.
			int frameDelta = dimension.LoadedRows - startElement - visibledRows;
			if (frameDelta <= 0) {
				vScroll.Visible = false;
				vScroll.LargeChange = visibledRows;
				// Maximum is always the last display position, count - 1, which the key handlers
				// rely on.
				vScroll.Maximum = dimension.LoadedRows - startElement - 1;
				// Sized to the rows plus header and status: 5 rows give (5+2)*21+2 = 149 pixels.
				Height = ((dimension.LoadedRows - startElement) + 2) * rowSize + 2;
			} else {
				vScroll.LargeChange = visibledRows;
				// E.g. 30 rows give Maximum 29 and LargeChange 11, so the scroll value can reach
				// 19.
				vScroll.Maximum = frameDelta + visibledRows - 1;
				vScroll.Visible = true;
				Height = (visibledRows + 2) * rowSize + 2;
			} //if
		} //Init
		#endregion

		#region keyboard and mouse
		/// <summary>
		/// Centres the selection when it lies outside the view and reports true, so Up or Down
		/// first brings it into view without moving it.
		/// </summary>
		private bool CorrectToVisible() {
			if (selectedIndex >= vScrollValue && selectedIndex <= vScrollValue + visibledRows)
				return false;
			vScrollValue = selectedIndex - (visibledRows >> 1);
			// Clamps to the last page: with Maximum 29 and selection 28 the centred value 23
			// becomes 19.
			if (vScrollValue + visibledRows > vScroll.Maximum)
				vScrollValue = vScroll.Maximum - visibledRows + 1;
			if (vScrollValue < 0)
				vScrollValue = 0;
			vScroll.Value = vScrollValue;
			Refresh();
			return true;
		} //CorrectToVisible

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			switch (keyData) {
				// Ctrl+Alt+Menu is swallowed.
				case Keys.Menu | Keys.Control | Keys.Alt:
					return true;
				case Keys.Space:
					// After typing in the filter box, Space goes into the text.
					if (lastOperationInEditor)
						return false;
					if (dimension != null)
						XorState(Index[selectedIndex]);
					Refresh();
					break;
				case Keys.Return:
					// Return selects the items matching the filter and Ctrl+Return deselects them.
					ApplyMask(0);
					break;
				case Keys.Control | Keys.Return:
					ApplyMask(1);
					break;
				case Keys.Home:
					if (selectedIndex > 0 || vScrollValue > 0) {
						selectedIndex = 0;
						vScrollValue = selectedIndex;
						vScroll.Value = selectedIndex;
						Refresh();
					} //if
					break;
				case Keys.End:
					if (selectedIndex != vScroll.Maximum || vScrollValue < vScroll.Maximum - vScroll.LargeChange + 1) {
						// Scrolls to the last page and then selects the last position.
						selectedIndex = vScroll.Maximum - vScroll.LargeChange + 1;
						if (selectedIndex < 0) selectedIndex = 0;
						vScrollValue = selectedIndex;
						vScroll.Value = selectedIndex;
						selectedIndex = vScroll.Maximum;
						Refresh();
					} //if
					break;
				case Keys.Up:
					if (!CorrectToVisible() && selectedIndex > 0) {
						selectedIndex--;
						if (selectedIndex < vScrollValue)
							vScrollValue = selectedIndex;
						vScroll.Value = vScrollValue;
						Refresh();
					} //if
					break;
				case Keys.Down:
					if (!CorrectToVisible() && selectedIndex < vScroll.Maximum) {
						selectedIndex++;
						if (selectedIndex >= vScrollValue + visibledRows)
							vScrollValue = selectedIndex - visibledRows + 1;
						vScroll.Value = vScrollValue;
						Refresh();
					} //if
					break;
				case Keys.PageUp:
					if (selectedIndex != 0 || vScrollValue != 0) {
						// Moves one row less than a page so that one row stays in view.
						selectedIndex -= visibledRows - 1;
						if (selectedIndex < vScroll.Minimum) selectedIndex = vScroll.Minimum;
						if (selectedIndex < vScrollValue)
							vScrollValue = selectedIndex;
						else if (selectedIndex >= vScrollValue + visibledRows)
							vScrollValue = selectedIndex;
						vScroll.Value = vScrollValue;
						Refresh();
					} //if
					break;
				case Keys.PageDown:
					if (selectedIndex < vScroll.Maximum) {
						selectedIndex += visibledRows - 1;
						if (selectedIndex > vScroll.Maximum) selectedIndex = vScroll.Maximum;
						if (selectedIndex < vScrollValue)
							vScrollValue = selectedIndex;
						else if (selectedIndex >= vScrollValue + visibledRows)
							vScrollValue = selectedIndex - visibledRows + 1;
						vScroll.Value = vScrollValue;
						Refresh();
					} //if
					break;
				default:
					// Unhandled keys fall through to the filter box and switch Space to typing.
					lastOperationInEditor = true;
					return false;
			} //switch

			lastOperationInEditor = false;
			return true;
		} //ProcessCmdKey

		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);
			// One 120-unit notch scrolls 6 rows; the selection itself does not move.
			vScrollValue -= e.Delta / 20;
			if (vScrollValue < 0)
				vScrollValue = 0;
			if (vScrollValue + vScroll.LargeChange > vScroll.Maximum)
				vScrollValue = vScroll.Maximum - vScroll.LargeChange + 1;
			if (vScroll.Value != vScrollValue) {
				vScroll.Value = vScrollValue;
				Refresh();
			}
		} //OnMouseWheel

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			// Header row clicks give -1, the first item row gives 0.
			int i = e.Y / rowSize - 1;
			if (i < 0) {
				int maskX = e.X - (Width - MaskRightSize.Width);
				if (maskX >= 0) {
					maskX = e.X - (Width - MaskRightSize.Width);
					if (maskX >= 0) {
						// Left mask cell selects matching items, right cell deselects them.
						ApplyMask(maskX < BITMAP_SIZE ? 0 : 1);
						Refresh();
					} //if
				} //if
			} else if (e.Y >= Height - rowSize - 2) { //OrderMask
				// Sort icon area of the status row toggles the shared ordering mode and regroups.
				if (e.X < 20) { //OrderMask
					DimensionOrder = !DimensionOrder;
					RecalcIndex();
					Refresh();
				} //if
			} else {
				selectedIndex = i + vScrollValue;
				if (selectedIndex >= 0) {
					// Only clicks in the check-box column toggle; elsewhere a click just
					// highlights the row.
					if (e.X > 0 && e.X < BITMAP_SIZE && e.Y >= rowSize && e.Y < Height - rowSize - 2)
						XorState(Index[selectedIndex]);
				} //if
				Refresh();
			} //if
		} //OnMouseDown

		#endregion

		/// <summary>
		/// Flips bit 1 only, so the greying bit 2 is kept.
		/// </summary>
		private void XorState(int objectIndex) {
			HasChanged = true;
			dimension.SetDisableState(objectIndex, dimension.GetDisableState(objectIndex) ^ 1);
		} //XorState

		/// <summary>
		/// Sets every matching item to exactly 0 or 1, which also clears bit 2, then regroups.
		/// </summary>
		private void ApplyMask(int state) {
			if (dimension != null) {
				HasChanged = true;
				string m = txtEdit.Text;
				//Обработка маски
				if (m.Contains("*") || m.Contains("?")) {
					// Escape turns * and ? into \* and \?, which become .* and .; e.g. "N*a"
					// becomes ^N.*a$ and matches "Nevada" regardless of case.
					m = System.Text.RegularExpressions.Regex.Escape(m);
					m = m.Replace("\\?", ".");
					m = m.Replace("\\*", ".*");
					System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("^" + m + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					//Zero item always on "N/A"
					for (int i = startElement; i < dimension.LoadedRows; i++)
						if (rx.IsMatch(dimension.Caption[i]))
							dimension.SetDisableState(i, state);
				} else {
					//Zero item always on "N/A"
					for (int i = startElement; i < dimension.LoadedRows; i++)
						if (dimension.Caption[i].IndexOf(m, StringComparison.CurrentCultureIgnoreCase) >= 0)
							dimension.SetDisableState(i, state);
				} //if
				RecalcIndex();
				Refresh();
			} //if
		} //ApplyMask

		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			// Focus goes on to the filter box so typing edits the filter directly.
			txtEdit.Focus();
		} //OnGotFocus
	} //class DimensionList
} //namespace
