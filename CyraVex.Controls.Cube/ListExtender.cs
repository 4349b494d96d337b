/*
 * Draws a scrollable list of cube columns and lets the user select, reorder and nest them by
 * keyboard, mouse and drag-and-drop. Each row shows a filter button, a status icon, a caption, a
 * details line and optional level markers. listElement holds indexes into document.cubeColumn in
 * display order. selectedElement holds the chosen indexes, while selectedIndex is a row position
 * within listElement. Painting, key, mouse and drag handlers all map between pixels and rows
 * through vScrollValue and rowSize. A drop is passed to the CubeDesigner two parents up through
 * ChangeView, after which the list is re-sorted and ApplyOnDrop is raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Reflection;
using CyraVex.DataEngine;
using CyraVex.Resources;

// ReSharper disable CheckNamespace
namespace CyraVex.Controls.Cube
// ReSharper restore CheckNamespace
{
	//-------------------------------------------------------------------------
	//- class ListExtender
	//-------------------------------------------------------------------------
	internal class ListExtender : Control, IDragCubeElement
	{
		/// <summary>
		/// Signature of ApplyOnDrop, raised with (-1, false) after a drop, or with a column index
		/// or -1 and true after a status toggle in the left strip.
		/// </summary>
		internal delegate void ApplyOnDropDelegate(int columnIndex, bool filterApply);
		/// <summary>
		/// Signature of ApplyColumnDblClick, raised with the element value of the selected row on a
		/// double click outside the left strip.
		/// </summary>
		internal delegate void CubeColumnDblClickDelegate(int columnIndex);
		/// <summary>
		/// Signature of ActiveColumnContext, raised on right mouse-up when exactly one element is
		/// selected, with this list's number, that element and the screen point.
		/// </summary>
		internal delegate void ElementContextMenu(int listNumber, int columnIndex, Point location);
		//-------------------------------------------------------------------------
		//- Events
		//-------------------------------------------------------------------------
		internal event ApplyOnDropDelegate ApplyOnDrop;
		/// <summary>
		/// Suppressed while leftGapClicker is set, so a double click on the filter or status
		/// buttons does not also count as a column double click.
		/// </summary>
		internal event CubeColumnDblClickDelegate ApplyColumnDblClick;
		/// <summary>
		/// Uses listElement[selectedIndex], so it relies on the row the last mouse-down selected.
		/// </summary>
		internal event ElementContextMenu ActiveColumnContext;
		//-------------------------------------------------------------------------
		//- Values to needed keep
		//-------------------------------------------------------------------------
		private enum SortingModeEnum
		{
			/// <summary>
			/// none leaves listElement in insertion order; the other values choose the comparison
			/// Sort passes to List.Sort.
			/// </summary>
			none,
			byName,
			byHierarchy,
			byType
		}
		private enum DrawingModeEnum
		{
			/// <summary>
			/// Values 0 to 2 match the DrawingMode property; the setter maps anything above 2 to
			/// drawByHierarchy.
			/// </summary>
			drawByHierarchy,
			drawByDesignedForm,
			drawByType
		};
		/// <summary>
		/// Width of the left button strip; any X below it counts as a filter or status button hit,
		/// and captions start to its right.
		/// </summary>
		private const int BITMAP_SIZE = 22;
		/// <summary>
		/// Indexed by CubeColumn.FilterState, so that state must stay in 0..3; entry 0 is the plain
		/// gradient with no icon.
		/// </summary>
		private static Bitmap[] bitmapFilter;
		/// <summary>
		/// Indexed by addinLevel in hierarchy mode: entry 0 is the double chevron from CreateBottom
		/// and entries 1 to 4 are dot images.
		/// </summary>
		private static Bitmap[] levelBitmap;
		private static Image lockBitmap;
		private static Image activeBitmap;
		private static Bitmap columnEditImage;
		private static Bitmap columnSaveImage;
		private static Bitmap levelPointer;
		private static Font mainFont;
		/// <summary>
		/// Static, so it is shared by every list; OnMouseDown sets it on a left-strip click and
		/// OnDoubleClick checks it.
		/// </summary>
		private static bool leftGapClicker;
		/// <summary>
		/// Twice the default font height plus 2 each; a 13-pixel font gives (13 + 2) * 2 = 30
		/// pixels. Every pixel-to-row conversion divides by this value.
		/// </summary>
		private static int rowSize;
		//-------------------------------------------------------------------------
		//- Member Definitions
		//-------------------------------------------------------------------------
		private VScrollBar vScroll;
		/// <summary>
		/// Position in listElement of the topmost painted row; handlers change it directly and then
		/// copy it into vScroll.Value.
		/// </summary>
		private int vScrollValue;
		/// <summary>
		/// Recomputed by OnResize as the number of whole rows that fit, Height / rowSize.
		/// </summary>
		private int visibledRows = 10;
		/// <summary>
		/// Countdown that throttles auto-scroll during a drag: the first scroll step comes after 5
		/// DragOver events at an edge, and later steps every 2.
		/// </summary>
		private int hoverSpeed = 5;
		/// <summary>
		/// A drag starts only if the rows left behind after removing the selection still number at
		/// least this many.
		/// </summary>
		private int minCount;
		private int maxCount = int.MaxValue;
		private CubeDocumentBase document;
		/// <summary>
		/// Row position of the last clicked or keyed row, or -1. It differs from selectedElement,
		/// which stores cube column indexes.
		/// </summary>
		private int selectedIndex = -1;
		/// <summary>
		/// Holds element values rather than row positions, so a selection keeps naming the same
		/// columns when Sort reorders listElement.
		/// </summary>
		private List<int> selectedElement = new List<int>();
		private StringFormat txtFormat = new StringFormat();
		/// <summary>
		/// Display order of cube column indexes; a negative entry is painted as an empty white row.
		/// </summary>
		private List<int> listElement = new List<int>();
		/// <summary>
		/// Mouse-down point that OnMouseMove measures against for the 6-pixel drag threshold.
		/// </summary>
		private Point dragPoint;
		/// <summary>
		/// Client Y of the drop indicator; any value of 0 or less hides it, and -10 is the reset
		/// value. OnDragDrop turns it back into a row.
		/// </summary>
		private int dragLine = -10;
		/// <summary>
		/// 0 draws an insert-between line; BITMAP_SIZE draws a box over a row's left strip, meaning
		/// nest under that row.
		/// </summary>
		private int dragLineWidth;
		private Pen dragDropPen = new Pen(Brushes.RoyalBlue, 3);
		/// <summary>
		/// Row under the pointer while it is over the left strip, or -1 when the hover highlight is
		/// off.
		/// </summary>
		private int mouseHover = -1;
		private SolidBrush hoverButton = new SolidBrush(Color.FromArgb(64, 32, 48, 64));
		/// <summary>
		/// Set through DimensionSelector, closed by the next mouse-down in this control, and
		/// disposed together with it.
		/// </summary>
		private DimensionPopup popup;
		private ConditionalPopup conditionalPopup;
		private DrawingModeEnum drawingMode;
		private SortingModeEnum sortingMode;
		/// <summary>
		/// When set, dropping over the left strip nests the dragged columns one level under the
		/// target row.
		/// </summary>
		internal bool ManageLevel;
		/// <summary>
		/// Which 15-pixel band of the hovered row the pointer is in: 0 is the top status button, 1
		/// the band below it.
		/// </summary>
		private int mouseRegion;
		/// <summary>
		/// Identifies this list to CubeDesigner.ChangeView and to ActiveColumnContext handlers.
		/// </summary>
		private int listNumber;
		//-------------------------------------------------------------------------
		//- Constructor
		//-------------------------------------------------------------------------
		public ListExtender(int listNumber)
		{
			this.listNumber = listNumber;
			// Opaque with AllPaintingInWmPaint means background erasing is skipped, so OnPaint has
			// to paint every pixel, blank rows included.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth |
				ControlStyles.FixedHeight | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint, true);
			DoubleBuffered = true;
			// NoWrap and LineLimit keep a caption on one line within its rectangle;
			// HotkeyPrefix.None draws '&' literally.
			txtFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
			txtFormat.Alignment = StringAlignment.Near;
			txtFormat.LineAlignment = StringAlignment.Near;
			txtFormat.Trimming = StringTrimming.None;
			txtFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			BackColor = Color.White;
			// The child scrollbar starts with Maximum 0; OnPaint keeps it at listElement.Count -
			// 1.
			vScroll = new VScrollBar();
			vScroll.Maximum = 0;
			vScroll.Top = 1;
			// Temporary page size; OnResize replaces it with visibledRows.
			vScroll.LargeChange = 8;
			vScroll.Scroll += VScroll;
			vScroll.Parent = this;
			vScroll.Visible = true;
		}
		//-------------------------------------------------------------------------
		//- Static constructor
		//-------------------------------------------------------------------------
		static ListExtender()
		{
			// The static images and font are shared by all instances. rowSize has to be set before
			// CreateDropDownButton runs, because that method sizes its bitmaps with it.
			mainFont = new Font("Arial", 9, FontStyle.Bold);
			rowSize = (SystemFonts.DefaultFont.Height + 2) * 2;
			bitmapFilter = new Bitmap[4];
			bitmapFilter[0] = CreateDropDownButton(null);
			bitmapFilter[1] = CreateDropDownButton("Drop3.png");
			bitmapFilter[2] = CreateDropDownButton("Drop1.png");
			bitmapFilter[3] = CreateDropDownButton("Drop2.png");
			// Images are loaded by resource name from this assembly.
			lockBitmap = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Lock.png");
			activeBitmap = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Process.png");
			levelBitmap = new Bitmap[5];
			levelBitmap[0] = CreateBottom(1);
			levelBitmap[1] = CreateLevel(1);
			levelBitmap[2] = CreateLevel(2);
			levelBitmap[3] = CreateLevel(3);
			levelBitmap[4] = CreateLevel(4);
			columnEditImage = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ColumnEdit.png");
			columnSaveImage = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ColumnSave.png");
			levelPointer = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "LevelNext.png");
		}
		/// <summary>
		/// Disposes the scrollbar, the popups, the StringFormat, the hover brush and the drag pen
		/// held by this instance. The static bitmaps and the font are shared by all instances and
		/// are left alone.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				document = null;
				vScroll.Dispose();
				if (popup != null)
				{
					popup.Dispose();
				}
				if (conditionalPopup != null)
				{
					conditionalPopup.Dispose();
				}
				if (txtFormat != null)
				{
					txtFormat.Dispose();
				}
				if (hoverButton != null)
				{
					hoverButton.Dispose();
				}
				if (dragDropPen != null)
				{
					dragDropPen.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		//-------------------------------------------------------------------------
		//- Example: CreateLevel(level);
		//- Purpose: Define how many 'children's' standing under column
		//-------------------------------------------------------------------------
		private static Bitmap CreateLevel(int level)
		{
			// Builds a 33x8 image with one dot per level, placed from the right at 8-pixel steps.
			// A level above 3 is capped at 3 dots plus a double chevron on their left. Level 4,
			// for example, puts dots at x 25, 17 and 9 and chevron strokes from x 8 to 4 and from
			// 4 to 0.
			Bitmap result = new Bitmap(33, 8);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				bool endLine = false;
				if (level > 3)
				{
					level = 3;
					endLine = true;
				}
				for (int i = 0; i < level; i++)
				{
					g.FillEllipse(Brushes.Black, result.Width - 8 - i * 8, 0, 6, 6);
				}
				if (endLine)
				{
					g.DrawLine(Pens.Black, result.Width - (level * 8) - 1, 0, result.Width - (level * 8) - 5, 3);
					g.DrawLine(Pens.Black, result.Width - (level * 8) - 1, 6, result.Width - (level * 8) - 5, 3);
					g.DrawLine(Pens.Black, result.Width - (level * 8) - 5, 0, result.Width - (level * 8) - 9, 3);
					g.DrawLine(Pens.Black, result.Width - (level * 8) - 5, 6, result.Width - (level * 8) - 9, 3);
				}
			}
			return result;
		}


		//-------------------------------------------------------------------------
		//- Example: CreateBottom(level);
		//- Purpose: Define how many have that column continue
		//-------------------------------------------------------------------------
		private static Bitmap CreateBottom(int level)
		{
			// For each level it draws two stacked V shapes 10 pixels apart from the right. Level
			// 1, the only value used here, gives strokes from x 30 and x 20 meeting at x 25.
			Bitmap result = new Bitmap(33, 8);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				for (int i = 0; i < level; i++)
				{
					g.DrawLine(Pens.Black, result.Width - i * 10 - 3, 0, result.Width - i * 10 - 8, 3);
					g.DrawLine(Pens.Black, result.Width - i * 10 - 13, 0, result.Width - i * 10 - 8, 3);
					g.DrawLine(Pens.Black, result.Width - i * 10 - 3, 3, result.Width - i * 10 - 8, 6);
					g.DrawLine(Pens.Black, result.Width - i * 10 - 13, 3, result.Width - i * 10 - 8, 6);
				}
			}
			return result;
		}
		//-------------------------------------------------------------------------
		//- Example: CreateDropDownButton("Drop1.png")
		//- Purpose: Create a graphic button for right addition
		//-------------------------------------------------------------------------
		private static Bitmap CreateDropDownButton(string bmpName)
		{
			// Makes a BITMAP_SIZE by rowSize white-to-silver gradient; the optional icon goes at
			// (5, 17), in the lower band under the status icon. A null name gives the plain button
			// used for filter state 0.
			Bitmap result = new Bitmap(BITMAP_SIZE, rowSize);
			using (Graphics g = Graphics.FromImage(result))
			{
				Rectangle r = new Rectangle(0, 0, result.Width - 1, rowSize);
				Brush b = new LinearGradientBrush(r, Color.White, Color.Silver, LinearGradientMode.Horizontal);
				g.FillRectangle(b, r);
				b.Dispose();
				if (bmpName != null)
				{
					g.DrawImage(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), bmpName), 5, 17);
				}
			}
			return result;
		}
		//-------------------------------------------------------------------------
		//- Class properties
		//-------------------------------------------------------------------------
		public int VisibledRows
		{
			get { return visibledRows; }
			set
			{
				visibledRows = value;
				// Sizes the control to the rows plus half a row and a 4-pixel border. With rowSize
				// 30 and 10 rows that is 300 + 15 + 4 = 319, and 319 / 30 brings OnResize back to
				// 10 rows.
				Height = visibledRows * rowSize + rowSize / 2 + 4;
			}
		}
		internal CubeDocument Document
		{
			set
			{
				// Clears the scroll, drag and selection state and the element list, because their
				// values index the previous document's cubeColumn list.
				vScrollValue = 0;
				vScroll.Maximum = 0;
				dragLine = -10;
				selectedIndex = -1;
				selectedElement.Clear();
				listElement.Clear();
				document = value;
			}
		}
		internal DimensionPopup DimensionSelector
		{
			set { popup = value; }
		}

		internal ConditionalPopup ConditionalSelector
		{
			set { conditionalPopup = value; }
		}
		public List<int> ListElements
		{
			get { return listElement; }
		}
		public List<int> SelectedElements
		{
			get { return selectedElement; }
		}
		public int MinCount
		{
			get { return minCount; }
			set { minCount = value; }
		}
		public int MaxCount
		{
			get { return maxCount; }
			set { maxCount = value; }
		}

		public List<CubeColumn> CubeColumns
		{
			get
			{
				// Needs Document to have been set, since document is read without a null check.
				return document.cubeColumn;
			}
		}
		//-------------------------------------------------------------------------
		//- Event VScroll
		//-------------------------------------------------------------------------
		private void VScroll(object sender, ScrollEventArgs e)
		{
			// Takes focus so the navigation keys work after the scrollbar is used, and repaints
			// only when the top row actually changes.
			if (!Focused)
			{
				Focus();
			}
			if (vScrollValue != e.NewValue)
			{
				vScrollValue = e.NewValue;
				Refresh();
			}
		}
		internal int DrawingMode
		{
			get
			{
				return (int)drawingMode;
			}
			set
			{
				// Values above 2 fall back to drawByHierarchy, so 5 becomes 0; lower values are
				// cast unchanged.
				drawingMode = (DrawingModeEnum)(value > 2 ? 0 : value);
				Refresh();
			}
		}

		internal int SortingMode
		{
			get
			{
				return (int)sortingMode;
			}
			set
			{
				// The value is cast without a range check, and the list is re-sorted only when the
				// mode changes.
				SortingModeEnum newMode = (SortingModeEnum)value;
				if (sortingMode != newMode)
				{
					sortingMode = newMode;
					Sort();
				}
			}
		}

		//-------------------------------------------------------------------------
		//- Example: DrawByType(...);
		//- Purpose: ColumnBase can draw by type
		//-------------------------------------------------------------------------
		private void DrawByType(ColumnBase column, int element, RectangleF rect, ref Brush backBrush, ref Brush textBrush)
		{
			// Selected rows get a plain white background. Other rows get a white-to-color gradient
			// chosen by data type, and a type not listed leaves backBrush as it was passed in.
			if (selectedElement.Contains(element))
			{
				textBrush = Brushes.Black;
				backBrush = new LinearGradientBrush(rect, Color.White, Color.White, LinearGradientMode.Horizontal);
			}
			else
			{
				textBrush = Brushes.Black;
				switch (column.DataType)
				{
					case ColumnBase.ColumnType.type_Int32:
						backBrush = new LinearGradientBrush(rect, Color.White, Color.YellowGreen, LinearGradientMode.Horizontal);
						break;
					case ColumnBase.ColumnType.type_Decimal:
						backBrush = new LinearGradientBrush(rect, Color.White, Color.BlanchedAlmond, LinearGradientMode.Horizontal);
						break;
					case ColumnBase.ColumnType.type_String:
						backBrush = new LinearGradientBrush(rect, Color.White, Color.Tomato, LinearGradientMode.Horizontal);
						break;
					case ColumnBase.ColumnType.type_Double:
						backBrush = new LinearGradientBrush(rect, Color.White, Color.Thistle, LinearGradientMode.Horizontal);
						break;
				}
			}
		}
		//-------------------------------------------------------------------------
		//- Example: DrawByDesignedForm(...);
		//- Purpose: ColumnBase can draw on defined methode
		//- ~~~~~ Select, non-select, deactiv and active mode
		//-------------------------------------------------------------------------
		private void DrawByDesignedForm(CubeColumn cubeColumn, int element, RectangleF rect, ref Brush backBrush, ref Brush textBrush)
		{
			// Unselected rows use the column's own foreground brush and gradient colors.
			if (selectedElement.Contains(element))
			{
				textBrush = Brushes.Black;
				backBrush = new LinearGradientBrush(rect, Color.White, Color.White, LinearGradientMode.Horizontal);
			}
			else
			{
				textBrush = cubeColumn.ForeBrush;
				backBrush = new LinearGradientBrush(rect, cubeColumn.FirstColor, cubeColumn.SecondColor, LinearGradientMode.Horizontal);
			}
		}
		//-------------------------------------------------------------------------
		//- Example: DrawByHiererchy(...);
		//- Purpose: ColumnBase can draw by hierarchy fashion
		//-------------------------------------------------------------------------
		private void DrawByHiererchy(CubeColumn cubeColumn, int element, RectangleF rect, ref Brush backBrush, ref Brush textBrush)
		{
			// Unselected rows use the column's addin brush and colors, which belong to hierarchy
			// mode.
			if (selectedElement.Contains(element))
			{
				textBrush = Brushes.Black;
				backBrush = new LinearGradientBrush(rect, Color.White, Color.White, LinearGradientMode.Horizontal);
			}
			else
			{
				textBrush = cubeColumn.addinForeBrush;
				backBrush = new LinearGradientBrush(rect, cubeColumn.addinFirstColor, cubeColumn.addinSecondColor, LinearGradientMode.Horizontal);
			}
		}
		//-------------------------------------------------------------------------
		//- Example: DrawElement(Graphics, integer, RectangleF);
		//- Purpose: We need to draw only a one element on the back board
		//-------------------------------------------------------------------------
		private void DrawElement(Graphics canvas, int index, RectangleF rect)
		{
			// index is a row position. A row past the end of the list is filled white, which is
			// how the space below the last element gets cleared.
			if (index < listElement.Count && index >= 0)
			{
				int itemIndex = listElement[index];
				// A negative element is drawn as a blank row.
				if (itemIndex < 0)
				{
					rect.Height += 1;
					rect.Width += 1;
					canvas.FillRectangle(Brushes.White, rect);
					return;
				}
				//--- Oсoбій воно номер
				CubeColumn cubeColumn = document.cubeColumn[itemIndex];
				ColumnBase column = cubeColumn.Column;
				if (column == null)
				{
					return;
				}
				//--- Oсoбій воно малювання
				//--- Oсoбій воно малювання фільтру
				canvas.DrawImage(bitmapFilter[cubeColumn.FilterState], rect.X, rect.Y);
				//--- Oсoбій воно малювання робочих кнопок
				int mouseRegion = 1;
				if (cubeColumn.Status == CubeColumn.CubeColumnStatusEnum.Active)
				{
					mouseRegion = 0;
					canvas.DrawImage(activeBitmap, rect.X + 3, rect.Y);
				}
				else if (cubeColumn.Status == CubeColumn.CubeColumnStatusEnum.Deactive)
				{
					mouseRegion = this.mouseRegion;
					canvas.DrawImage(lockBitmap, rect.X + 3, rect.Y);
				}
				if (mouseHover == index && this.mouseRegion == mouseRegion)
				{
					canvas.FillRectangle(hoverButton, 1, rect.Y + this.mouseRegion * 14, 21, 14 + 1);
				}
				// Moves the caption area right past the button strip and one pixel down.
				rect.Offset(BITMAP_SIZE, 1);
				rect.Width -= BITMAP_SIZE;
				rect.Height -= 1;
				//--- Oсoбій воно назва
				string caption = cubeColumn.ToString();
				Brush backBrush = null, textBrush = null;
				switch (drawingMode)
				{
					case DrawingModeEnum.drawByType:
						DrawByType(column, itemIndex, rect, ref backBrush, ref textBrush);
						break;
					case DrawingModeEnum.drawByDesignedForm:
						DrawByDesignedForm(cubeColumn, itemIndex, rect, ref backBrush, ref textBrush);
						break;
					case DrawingModeEnum.drawByHierarchy:
						DrawByHiererchy(cubeColumn, itemIndex, rect, ref backBrush, ref textBrush);
						break;
				}
				// Extends the area one pixel up again so the background fill starts at the row's
				// top line.
				rect.Y--;
				rect.Height++;
				canvas.FillRectangle(backBrush, rect);
				if (backBrush != null)
				{
					backBrush.Dispose();
				}
				//--- Oсoбій воно малювання кнопок для фактів та користувацьких полів
				if (column.DataType != ColumnBase.ColumnType.type_Int32)
				{
					if (column.CanSave)
					{
						canvas.DrawImage(columnSaveImage, rect.Right - 16, rect.Bottom - 16);
					}
					if (!column.IsReadOnly)
					{
						canvas.DrawImage(columnEditImage, rect.Right - 12, rect.Bottom - 12);
					}
				}
				//--- Oсoбій воно малювання рівня колони
				if (cubeColumn.Level > 0)
				{
					int position = cubeColumn.Level * 12;
					rect.X += position;
					rect.Width -= position;
					canvas.DrawImage(levelPointer, (int)rect.X - 10, (int)rect.Y, 11, 11);
				}
				// The caption is drawn at the top in the bold font, and Details is drawn along the
				// bottom edge in the control's font.
				canvas.DrawString(caption, mainFont, textBrush, rect, txtFormat);
				//--- Oсoбій воно короткий опис колони
				canvas.DrawString(cubeColumn.Details(document), Font, textBrush, rect.X, rect.Bottom - Font.Height);
				// In hierarchy mode Int32 columns show their addinLevel bitmap at the bottom
				// right, so addinLevel must stay in 0..4.
				if (drawingMode == DrawingModeEnum.drawByHierarchy && column.DataType == ColumnBase.ColumnType.type_Int32)
				{
					canvas.DrawImage(levelBitmap[cubeColumn.addinLevel], rect.Right - levelBitmap[0].Width, rect.Bottom - 9);
				}
				//--- Oсoбій воно розподільна лінія
				canvas.DrawLine(Pens.Black, 0, rect.Bottom, Width, rect.Bottom);
			}
			else
			{
				rect.Height += 1;
				rect.Width += 1;
				canvas.FillRectangle(Brushes.White, rect);
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics canvas = e.Graphics;
			// With no document there is nothing to draw; the opaque control is only cleared.
			if (document == null)
			{
				canvas.FillRectangle(Brushes.White, 0, 0, Width, Height);
				return;
			}
			// Keeps the scrollbar maximum at Count - 1 and pulls the top row back if the list has
			// shrunk. With 15 elements and 10 visible rows the maximum is 14, so a top of 8
			// becomes 14 - 10 + 1 = 5.
			int maxVal = vScroll.Maximum;
			int calcMax = listElement.Count - 1;
			if (calcMax < 0) calcMax = 0;
			if (maxVal != calcMax)
			{
				vScroll.Maximum = maxVal = calcMax;
				if (vScrollValue > 0 && vScrollValue + visibledRows > maxVal)
				{
					vScrollValue = maxVal - visibledRows + 1;
					if (vScrollValue < 0)
					{
						vScrollValue = 0;
					}
					vScroll.Value = vScrollValue;
				}
				// Re-sorting when the count changes means AddItem and RemoveItem do not need to
				// sort.
				Sort();
			}
			// The scrollbar is shown once there are more elements than visible rows: 11 elements
			// and 10 rows give a maximum of 10, which is at least 10.
			bool isVscroll = maxVal >= visibledRows;
			vScroll.Visible = isVscroll;
			// The row width leaves room for the scrollbar; when the bar is hidden, subtracting -1
			// widens rows by one pixel.
			Rectangle rect = new Rectangle(1, 1, Width - 3 - (isVscroll ? vScroll.Width : -1), rowSize - 1);
			int item = vScrollValue;
			// Rows are drawn from the top row until Y passes Height, so a partial last row is
			// painted and rows past the list come out blank.
			do
			{
				DrawElement(canvas, item, rect);
				rect.Y += rowSize;
				if (rect.Y >= Height)
				{
					break;
				}
				item++;
			}
			while (true);
			canvas.DrawRectangle(Pens.DimGray, 0, 0, Width - 1, Height - 1);
			//--- Oсoбій воно заключна лінія для DragDrop
			if (dragLine > 0)
			{
				if (dragLineWidth > 0)
				{
					canvas.DrawRectangle(dragDropPen, 1, dragLine, dragLineWidth - 2, rowSize - 2);
					return;
				}
				canvas.DrawLine(dragDropPen, 0, dragLine, Width, dragLine);
			}
		}
		protected override void OnResize(EventArgs e)
		{
			// Pins the scrollbar to the right edge and lets only its height follow the control.
			vScroll.SetBounds(Width - vScroll.Width - 1, 0, 0, Height - 2, BoundsSpecified.X | BoundsSpecified.Height);
			// With a height of 319 and rowSize 30 this gives 10 whole rows.
			visibledRows = Height / rowSize;
			if (vScroll.LargeChange != visibledRows)
			{
				// Keeps the page size equal to the row count, because End and the mouse wheel
				// compute the last page from LargeChange.
				vScroll.LargeChange = visibledRows;
			}
			base.OnResize(e);
		}
		//-------------------------------------------------------------------------
		//- Example: Overrided ProcessDialogKey(keyData);
		//- Purpose: Key implementing stuff
		//-------------------------------------------------------------------------
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Navigation keys move selectedIndex and the top row together, then select only the
			// element reached. Other keys go to the base class. Handled keys return true even when
			// nothing moved.
			bool raiseRefresh = false;
			switch (keyData)
			{
				case Keys.Home:
					if (selectedIndex > 0 || vScrollValue > 0)
					{
						selectedIndex = 0;
						vScroll.Value = vScrollValue = selectedIndex;
						raiseRefresh = true;
					}
					break;
				case Keys.End:
					// Scrolls so the last full page is shown, then selects the last row. With a
					// maximum of 14 and a page of 10, the top becomes 5 and the selection 14.
					if (selectedIndex != vScroll.Maximum || vScrollValue < vScroll.Maximum - vScroll.LargeChange + 1)
					{
						selectedIndex = vScroll.Maximum - vScroll.LargeChange + 1;
						if (selectedIndex < 0)
						{
							selectedIndex = 0;
						}
						vScroll.Value = vScrollValue = selectedIndex;
						selectedIndex = vScroll.Maximum;
						raiseRefresh = true;
					}
					break;
				case Keys.Up:
					// Moving above the view scrolls the top row up to the new selection.
					if (selectedIndex > 0)
					{
						selectedIndex--;
						if (selectedIndex < vScrollValue)
						{
							vScrollValue = selectedIndex;
						}
						else if (selectedIndex >= vScrollValue + visibledRows)
						{
							vScrollValue = selectedIndex;
						}
						vScroll.Value = vScrollValue;
						raiseRefresh = true;
					}
					break;
				case Keys.Down:
					// Keeps the new row on the last visible line: with 10 rows and top 0, going
					// from 9 to 10 sets the top to 1.
					if (selectedIndex < vScroll.Maximum)
					{
						selectedIndex++;
						if (selectedIndex < vScrollValue)
						{
							vScrollValue = selectedIndex;
						}
						else if (selectedIndex >= vScrollValue + visibledRows)
						{
							vScrollValue = selectedIndex - visibledRows + 1;
						}
						vScroll.Value = vScrollValue;
						raiseRefresh = true;
					}
					break;
				case Keys.PageUp:
					if (selectedIndex != 0 || vScrollValue != 0)
					{
						// Moves one row less than a page so one row stays in view, clamped at the
						// scrollbar minimum.
						selectedIndex -= visibledRows - 1;
						if (selectedIndex < vScroll.Minimum)
						{
							selectedIndex = vScroll.Minimum;
						}
						if (selectedIndex < vScrollValue)
						{
							vScrollValue = selectedIndex;
						}
						else if (selectedIndex >= vScrollValue + visibledRows)
						{
							vScrollValue = selectedIndex;
						}
						vScroll.Value = vScrollValue;
						raiseRefresh = true;
					}
					break;
				case Keys.PageDown:
					// Moves one row less than a page, clamped at the last row, and scrolls so that
					// row is the last visible line.
					selectedIndex += visibledRows - 1;
					if (selectedIndex > vScroll.Maximum)
					{
						selectedIndex = vScroll.Maximum;
					}
					if (selectedIndex < vScrollValue)
					{
						vScrollValue = selectedIndex;
					}
					else if (selectedIndex >= vScrollValue + visibledRows)
					{
						vScrollValue = selectedIndex - visibledRows + 1;
					}
					vScroll.Value = vScrollValue;
					raiseRefresh = true;
					break;
				default:
					return base.ProcessDialogKey(keyData);
			}
			// With an empty list no row can be selected, so the selection resets and nothing is
			// repainted.
			if (raiseRefresh && listElement.Count == 0)
			{
				selectedIndex = -1;
				raiseRefresh = false;
			}
			if (raiseRefresh)
			{
				// Keyboard moves always leave a single selected element.
				selectedElement.Clear();
				selectedElement.Add(listElement[selectedIndex]);
				Refresh();
			}
			return true;
		}
		//-------------------------------------------------------------------------
		//- Example: Overrided OnMouseDown(...);
		//- Purpose: Try to managing Mouse Down event
		//-------------------------------------------------------------------------
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// When the dimension popup is open, the click only closes it and takes focus.
			if (popup != null && popup.Visible)
			{
				popup.Visible = false;
				if (!Focused)
				{
					Focus();
				}
				return;
			}
			// When the conditional popup is open, the click only takes focus and leaves the popup
			// shown.
			if (conditionalPopup != null && conditionalPopup.Visible)
			{
				if (!Focused)
				{
					Focus();
				}
				return;
			}
			if (!Focused)
			{
				Focus();
			}
			dragPoint = e.Location;
			int save = selectedIndex;
			// Maps the click to a row: with top row 3, Y 65 and rowSize 30, the row is 3 + 2 = 5.
			selectedIndex = vScrollValue + e.Y / rowSize;
			// A click below the last element clears the selection.
			if (selectedIndex >= listElement.Count)
			{
				selectedIndex = -1;
				selectedElement.Clear();
			}
			if (selectedIndex >= 0)
			{
				// Shift extends from the previous row to the clicked row. The step happens before
				// each add, so with previous 2 and a click on 5 the elements of rows 3, 4 and 5
				// are added, and earlier selections are kept.
				if ((ModifierKeys & Keys.Shift) == Keys.Shift && save >= 0)
				{
					int step = selectedIndex > save ? 1 : -1;
					while (selectedIndex != save)
					{
						save += step;
						int i = listElement[save];
						if (!selectedElement.Contains(i))
						{
							selectedElement.Add(i);
						}
					}
				}
				else
				{
					int element = listElement[selectedIndex];
					// Only Control on its own toggles; removing the last selected element adds it
					// straight back, so at least one stays selected.
					if (ModifierKeys == Keys.Control)
					{
						if (selectedElement.Contains(element))
						{
							selectedElement.Remove(element);
						}
						else
						{
							selectedElement.Add(element);
						}
						if (selectedElement.Count == 0)
						{
							selectedElement.Add(element);
						}
					}
					else if (!selectedElement.Contains(element))
					{
						selectedElement.Clear();
						selectedElement.Add(element);
					}
				}
			}
			// A click in the left strip within the visible rows works the row's buttons and marks
			// leftGapClicker.
			if (selectedIndex >= 0 && e.X < BITMAP_SIZE && e.Y < visibledRows * rowSize)
			{
				leftGapClicker = true;
				int itemIndex = listElement[selectedIndex];
				var cubeColumn = document.cubeColumn[itemIndex];
				var status = cubeColumn.Status;
				DimensionSpace dimensionColumn = cubeColumn.Column.ReferenceSpace as DimensionSpace;
				if (status == CubeColumn.CubeColumnStatusEnum.Active || status == CubeColumn.CubeColumnStatusEnum.Deactive)
				{
					// The upper half of an Active or Deactive row toggles that status. With
					// rowSize 30, Y 65 gives 65 % 30 = 5, which is below 15. ApplyOnDrop then gets
					// the column index if the column is now active, or -1.
					if (e.Y % rowSize < (rowSize >> 1))
					{
						((CubeDocument)document).ChangeActiveColumn(cubeColumn);
						if (ApplyOnDrop != null)
						{
							ApplyOnDrop(cubeColumn.Status == CubeColumn.CubeColumnStatusEnum.Active ? cubeColumn.ColumnIndex : -1, true);
						}
						Refresh();
						return;
					}
				}
				// A non-active dimension-reference column opens the dimension popup below the
				// clicked row. With row 5 and top 3 its Y is (5 - 3 + 1) * 30 = 90.
				if ((cubeColumn.Column.Type & ColumnBase.ColumnType.reference_Dimension) > 0 && status != CubeColumn.CubeColumnStatusEnum.Active && dimensionColumn != null && popup != null)
				{
					popup.ShowPopup(PointToScreen(new Point(0, (selectedIndex - vScrollValue + 1) * rowSize)), Width, dimensionColumn, document.Measure);
					return;
				}
				else if (((cubeColumn.Column.Type & ColumnBase.ColumnType.mask_Type) > 0 || (cubeColumn.Column.Type & ColumnBase.ColumnType.mask_Type) > 0) && conditionalPopup != null && e.Y % rowSize >= (rowSize >> 1))
				{
					// Opened only from the lower half of the strip, with the popup's width leaving
					// room for the scrollbar.
					conditionalPopup.ShowPopup(PointToScreen(new Point(0, (selectedIndex - vScrollValue + 1) * rowSize)), Width - (vScroll.Visible ? vScroll.Width : -1) - 1, cubeColumn);
				}
			}
			else
			{
				// A click outside the strip lets the next double click raise ApplyColumnDblClick.
				leftGapClicker = false;
			}
			Refresh();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right)
			{
				// The context menu is offered only for a single selected element, taken from the
				// row of the last mouse-down.
				if (selectedElement.Count == 1)
				{
					if (ActiveColumnContext != null)
					{
						ActiveColumnContext(listNumber, listElement[selectedIndex], PointToScreen(e.Location));
					}
				}
			}
		}
		//-------------------------------------------------------------------------
		//- Example: Overrided OnDoubleClick();
		//- Purpose: Process double click mouse selection event
		//-------------------------------------------------------------------------
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (selectedIndex >= 0 && ApplyColumnDblClick != null && !leftGapClicker)
			{
				ApplyColumnDblClick(listElement[selectedIndex]);
			}
		}
		//-------------------------------------------------------------------------
		//- Example: OnMouseWheel(...);
		//- Purpose: Manage mouse wheel
		//-------------------------------------------------------------------------
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Moves one row per 120 units of Delta, so 120 scrolls up one row and -240 down two.
			// The top is clamped so the last page stays full: with a maximum of 14 and a page of
			// 10, the largest top is 5.
			if (Focused && listElement.Count > 0)
			{
				vScrollValue -= e.Delta / 120;
				if (vScrollValue < 0)
				{
					vScrollValue = 0;
				}
				if (vScrollValue + vScroll.LargeChange > vScroll.Maximum)
				{
					vScrollValue = vScroll.Maximum - vScroll.LargeChange + 1;
					if (vScrollValue < 0)
					{
						vScrollValue = 0;
					}
				}
				vScroll.Value = vScrollValue;
				base.OnMouseWheel(e);
				Refresh();
			}
		}
		//-------------------------------------------------------------------------
		//- Example: Overrided OnMouseMove(...);
		//- Purpose: Draw an DragDrop bar for mouse moving style
		//-------------------------------------------------------------------------
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Tracks the hovered row and its 15-pixel band inside the left strip; 20 % 30 gives
			// band 1. It repaints only when the row or band changes.
			if (e.X < BITMAP_SIZE && e.Y < visibledRows * rowSize)
			{
				int newSelect = vScrollValue + e.Y / rowSize;
				int newRegion = (e.Y % rowSize) / 15;
				if (newSelect != mouseHover || newRegion != mouseRegion)
				{
					mouseHover = newSelect;
					mouseRegion = newRegion;
					Refresh();
				}
			}
			else if (mouseHover >= 0)
			{
				mouseHover = -1;
				Refresh();
			}
			// A drag starts after the pointer moves more than 6 pixels from the mouse-down point,
			// with a left button, a selection and no Control key held.
			if (e.Button == MouseButtons.Left && selectedIndex != -1 && (ModifierKeys & Keys.Control) == 0)
			{
				int xLine = e.X > dragPoint.X ? e.X - dragPoint.X : dragPoint.X - e.X;
				int yLine = e.Y > dragPoint.Y ? e.Y - dragPoint.Y : dragPoint.Y - e.Y;
				if (xLine > 6 || yLine > 6)
				{
					// With 5 elements, 2 selected and minCount 3, 5 - 2 = 3 is allowed. DoDragDrop
					// does not return until the drop completes or is cancelled.
					if (listElement.Count - selectedElement.Count >= minCount)
					{
						DoDragDrop(new DragCubeElement(this), DragDropEffects.Move);
					}
				}
			}
		}
		//-------------------------------------------------------------------------
		//- Example: Overrided OnDragOver(...);
		//- Purpose: Manage stuff that can insert some element
		//-------------------------------------------------------------------------
		protected override void OnDragOver(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragCubeElement)))
			{
				DragCubeElement dragElement = e.Data.GetData(typeof(DragCubeElement)) as DragCubeElement;
				// Drops from this list are always accepted; from another list, only if the first
				// dragged column's status is not Referencial.
				if (dragElement.IsMe(this) || dragElement.CubeColumns[dragElement.SelectedElements[0]].Status != CubeColumn.CubeColumnStatusEnum.Referencial)
				{
					e.Effect = DragDropEffects.Move;
					Point p = PointToClient(new Point(e.X, e.Y));
					// Holding the drag within 15 pixels of the top or bottom edge scrolls one row
					// at the pace set by hoverSpeed.
					if (p.Y <= 15 && vScrollValue > 0)
					{
						hoverSpeed--;
						if (hoverSpeed <= 0)
						{
							hoverSpeed = 2;
							vScroll.Value--;
							vScrollValue--;
						}
					}
					if (p.Y + 15 >= Height && vScrollValue + visibledRows <= vScroll.Maximum)
					{
						hoverSpeed--;
						if (hoverSpeed <= 0)
						{
							hoverSpeed = 2;
							vScroll.Value++;
							vScrollValue++;
						}
					}
					// Works out where the drop indicator goes for the current pointer position.
					DynamicInsert(p.X, p.Y);
				}
				else
				{
					e.Effect = DragDropEffects.None;
					return;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
			base.OnDragOver(e);
		}
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			// Hides the drop indicator when the drag leaves the control.
			dragLine = -10;
			Refresh();
		}
		//-------------------------------------------------------------------------
		//- Example: Overrided OnDragDrop(DragEventArgs);
		//- Purpose: Process drag drop action
		//-------------------------------------------------------------------------
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragCubeElement)))
			{
				DragCubeElement dragElement = e.Data.GetData(typeof(DragCubeElement)) as DragCubeElement;
				if (dragElement == null)
				{
					return;
				}
				// Turns the indicator back into a row: dragLine 61 with rowSize 30 and top 3 gives
				// 2 + 3 = 5, meaning insert before row 5.
				int target = dragLine / rowSize + vScrollValue;
				if (dragElement.IsMe(this))
				{
					if (dragLineWidth <= 0)
					{
						// Dropping a row from this list right above or below itself (target 5 or 6
						// for row 5) would not move it, so the drag is cancelled.
						if (target == selectedIndex || target - 1 == selectedIndex)
						{
							dragLine = -10;
							Refresh();
							return;
						}
					}
				}
				// A nesting drop puts the columns one level below the target's Level and inserts
				// them after it, so a target at level 1 gives level 2 at target + 1.
				int level = ManageLevel && dragLineWidth > 0 ? document.cubeColumn[listElement[target]].Level + 1 : 0;
				if (ManageLevel && dragLineWidth > 0)
				{
					target++;
				}
				((CubeDesigner)Parent.Parent).ChangeView(dragElement.SelectedElements, listNumber, target, level);
				// ChangeView has rearranged the elements, so this list is re-sorted and its
				// selection and indicator are reset.
				Sort();
				selectedElement.Clear();
				selectedIndex = -1;
				dragLine = -10;
				if (!dragElement.IsMe(this))
				{
					// The source list is repainted too, since elements were taken from it.
					dragElement.Refresh();
				}
				if (ApplyOnDrop != null)
				{
					ApplyOnDrop(-1, false);
				}
				Refresh();
				Focus();
			}
			base.OnDragDrop(e);
		}
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Losing focus clears the selection and hover, so keyboard, right-click and
			// double-click actions all need focus first.
			if (selectedIndex != -1)
			{
				selectedElement.Clear();
				selectedIndex = -1;
				mouseHover = -1;
				Refresh();
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Removes the hover highlight once the pointer leaves the control.
			if (mouseHover >= 0)
			{
				mouseHover = -1;
				Refresh();
			}
		}
		//-------------------------------------------------------------------------
		//- Example: AddItem(primaryKey);
		//- Purpose: Add item to the list
		//-------------------------------------------------------------------------
		internal void AddItem(int value)
		{
			// Does not repaint or sort; OnPaint re-sorts once the count has changed.
			listElement.Add(value);
		}
		//-------------------------------------------------------------------------
		//- Example: RemoveItem(primaryKey);
		//- Purpose: Remove item from the list
		//-------------------------------------------------------------------------
		internal void RemoveItem(int value)
		{
			// Removes only the first matching value.
			listElement.Remove(value);
		}
		//-------------------------------------------------------------------------
		//- Example: DynamicInsert(x, y);
		//- Purpose: Needed for insert action
		//-------------------------------------------------------------------------
		internal void DynamicInsert(int xPosition, int yPosition)
		{
			// In nesting mode with the pointer over the strip, the row under it (or the last row)
			// gets a box, unless it is one of the dragged elements. Target 5 with top 3 gives
			// dragLine (5 - 3) * 30 + 1 = 61.
			if (ManageLevel && xPosition < BITMAP_SIZE && listElement.Count > 0)
			{
				int target = yPosition / rowSize + vScrollValue;
				if (target >= listElement.Count)
				{
					target = listElement.Count - 1;
				}
				int itemIndex = listElement[target];
				if (!selectedElement.Contains(itemIndex))
				{
					dragLine = (target - vScrollValue) * rowSize + 1;
					dragLineWidth = BITMAP_SIZE;
					Refresh();
					return;
				}
			}
			// Insert mode walks down from the top row to the first row bottom below the pointer.
			// It snaps to that bottom when the pointer is in the row's lower half, otherwise to
			// the row's top. With rowSize 30, Y 50 gives 60 because 10 * 2 is at most 30, and Y 35
			// gives 30.
			dragLineWidth = 0;
			int lineY = 0;
			for (int i = vScrollValue; i < listElement.Count; i++)
			{
				lineY += rowSize;
				if (lineY > yPosition)
				{
					if ((lineY - yPosition) * 2 <= rowSize)
					{
						break;
					}
					lineY -= rowSize;
					break;
				}
			}
			// One pixel is added, so the line sits inside the row boundary and stays above 0 even
			// at the top, where the value 1 is still shown.
			dragLine = lineY + 1;
			Refresh();
		}
		//-------------------------------------------------------------------------
		//- Example: Sort();
		//- Purpose: Sorting element in the list
		//-------------------------------------------------------------------------
		private void Sort()
		{
			// List.Sort is not stable, so elements with equal keys may change places on each sort.
			switch (sortingMode)
			{
				case SortingModeEnum.byName:
					listElement.Sort(SortByName);
					break;
				case SortingModeEnum.byHierarchy:
					listElement.Sort(SortByHierarchy);
					break;
				case SortingModeEnum.byType:
					listElement.Sort(SortByType);
					break;
			}
		}
		//-------------------------------------------------------------------------
		//- Example: SortByName(x, y);
		//- Purpose: Sorting element without hierarchy
		//-------------------------------------------------------------------------
		private int SortByName(int x, int y)
		{
			// Compares captions with culture-sensitive string comparison; without a document every
			// pair counts as equal.
			if (document != null)
			{
				string xvalue = document.cubeColumn[x].ToString();
				string yvalue = document.cubeColumn[y].ToString();
				return xvalue.CompareTo(yvalue);
			}
			return 0;
		}
		//-------------------------------------------------------------------------
		//- Example: SortByHierarchy(x, y);
		//- Purpose: Sorting element with EXTREME hierarchy
		//-------------------------------------------------------------------------
		private int SortByHierarchy(int x, int y)
		{
			// Orders by data type first, then by status. Int32 columns then go by addinDimension
			// and by addinLevel, with 0 counted as the largest, so levels 0, 1 and 2 sort as 1, 2,
			// 0. Captions break any remaining ties.
			if (document != null)
			{
				ColumnBase columnX = document.cubeColumn[x].Column;
				ColumnBase columnY = document.cubeColumn[y].Column;
				if (columnX.DataType != columnY.DataType)
				{
					return columnX.DataType.CompareTo(columnY.DataType);
				}
				CubeColumn cubeX = document.cubeColumn[x];
				CubeColumn cubeY = document.cubeColumn[y];
				if (cubeX.Status == cubeY.Status)
				{
					if (columnX.DataType == ColumnBase.ColumnType.type_Int32)
					{
						if (cubeX.addinDimension != cubeY.addinDimension)
						{
							return cubeX.addinDimension.CompareTo(cubeY.addinDimension);
						}
						if (cubeX.addinLevel != cubeY.addinLevel)
						{
							int value = cubeX.addinLevel;
							int compare = cubeY.addinLevel;
							if (value == 0)
							{
								value = int.MaxValue;
							}
							if (compare == 0)
							{
								compare = int.MaxValue;
							}
							return value.CompareTo(compare);
						}
						return cubeX.ToString().CompareTo(cubeY.ToString());
					}
					return cubeX.ToString().CompareTo(cubeY.ToString());
				}
				return cubeX.Status.CompareTo(cubeY.Status);
			}
			return 0;
		}
		//-------------------------------------------------------------------------
		//- Example: SortByType(x, y);
		//- Purpose: Familiar sorting by type, but without hierarchy
		//-------------------------------------------------------------------------
		private int SortByType(int x, int y)
		{
			// Orders by data type, then by caption.
			if (document != null)
			{
				CubeColumn cubeX = document.cubeColumn[x];
				CubeColumn cubeY = document.cubeColumn[y];
				if (cubeX.Column.DataType != cubeY.Column.DataType)
				{
					return cubeX.Column.DataType.CompareTo(cubeY.Column.DataType);
				}
				return cubeX.ToString().CompareTo(cubeY.ToString());
			}
			return 0;
		}
	}
}
