/*
 * Shows cube columns as coloured ribbons on up to three lines (available elements, column elements
 * and row elements) and lets the user drag them between lines. The owner supplies the three lists
 * of column indexes through HeaderElement, ColumnElement and RowElement, and these are resolved
 * against document.cubeColumn. Each paint rebuilds availableElement and availablePosition from
 * what it actually drew, and every mouse and drag handler hit-tests against those lists. Two icons
 * at the top right switch between one line and three, and between filtered and full content on the
 * available line. A drop passes the dragged element, the target line and an insert index to the
 * parent CubeDesigner's ChangeView. The control then resizes its Height to fit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Resources;
using DalnoVo.Controls.Grid;

namespace CyraVex.Controls.Cube
{
	class MiniModeler : Control, IDragCubeElement
	{
		private const int RIBBON_HEIGHT = 19;
		private const int RIBBON_GAP = 2;

		private CubeDocumentBase document;

		private const int LIST_MAX = 3;
		/// <summary>
		/// One list of cube column indexes per line, indexed by the three constants below; a line
		/// whose list is null is not drawn.
		/// </summary>
		private List<int>[] tableElement;
		/// <summary>
		/// Column indexes actually drawn on each line, in drawing order, rebuilt on every paint.
		/// </summary>
		private List<int>[] availableElement;
		/// <summary>
		/// The rectangle of each drawn ribbon, followed by one last rectangle covering the whole
		/// line, so each list has one entry more than availableElement.
		/// </summary>
		private List<Rectangle>[] availablePosition;

		private bool expandedState = false;
		private bool showVariable = false;

		/// <summary>
		/// Cube column index under the last press, or -1 when the press hit no ribbon.
		/// </summary>
		internal int SelectedColumnIndex;

		private Bitmap[] popupIconFilter = new Bitmap[4];
		private Bitmap collapseIcon, collapseIconUp, switchIcon, filterOn, filterOff;

		private Point dragPoint;
		/// <summary>
		/// One-element list holding the column being dragged; drop targets read it through
		/// SelectedElements.
		/// </summary>
		private List<int> selectedElement;
		/// <summary>
		/// Line the drag started from; dragRow and dragIndex hold the line and insert position
		/// under the pointer, and each is -1 when unset.
		/// </summary>
		private int startDragRow = -1;
		private int dragRow = -1;
		private int dragIndex = -1;
		private StringFormat elementFormat, headerFormat;

		/// <summary>
		/// List Index for dimension assignment
		/// </summary>
		private const int AVAILABLE_ELEMENTS = 0;
		private const int COLUMN_ELEMENTS = 1;
		private const int ROW_ELEMENTS = 2;

		internal event Cube.DimensionPopupDelegate OnDimensionPopup;
		internal event ListExtender.ApplyOnDropDelegate OnDragDropApply;

		public MiniModeler()
			: base()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw |
				ControlStyles.FixedWidth | ControlStyles.FixedHeight |
				ControlStyles.Selectable | ControlStyles.UserMouse |
				ControlStyles.AllPaintingInWmPaint, true);
			DoubleBuffered = true;

			// Indexed by FilterStateEnum value, so that DrawLine can pick an icon directly from
			// col.FilterState.
			popupIconFilter[(int)CubeColumn.FilterStateEnum.None] = Cube.DrawPopup(Pens.Silver);
			popupIconFilter[(int)CubeColumn.FilterStateEnum.Basic] = Cube.DrawPopup(Pens.Black);
			popupIconFilter[(int)CubeColumn.FilterStateEnum.Filter] = Cube.DrawPopup(Pens.Red);
			popupIconFilter[(int)CubeColumn.FilterStateEnum.Sort] = Cube.DrawPopup(Pens.RoyalBlue);

			collapseIcon = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "collapse.png");
			collapseIconUp = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "collapseUp.png");
			switchIcon = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "switch.png");
			filterOn = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "FilterMini.png");
			filterOff = (Bitmap)Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "FilterDisabled.png");

			elementFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
			headerFormat = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };

			tableElement = new List<int>[LIST_MAX];
			availableElement = new List<int>[LIST_MAX];
			for (int l = 0; l < availableElement.Length; l++)
				availableElement[l] = new List<int>();
			availablePosition = new List<Rectangle>[LIST_MAX];
			for (int l = 0; l < availablePosition.Length; l++)
				availablePosition[l] = new List<Rectangle>();

			Height = 24;
			selectedElement = new List<int>(1);
			selectedElement.Add(-1);
		}

		protected override void Dispose(bool disposing)
		{
			document = null;
			base.Dispose(disposing);
		}

		internal CubeDocumentBase Document
		{
			set
			{
				document = value;
			}
		}

		internal List<int> HeaderElement
		{
			set
			{
				tableElement[AVAILABLE_ELEMENTS] = value;
			}
		}

		internal List<int> ColumnElement
		{
			set
			{
				tableElement[COLUMN_ELEMENTS] = value;
			}
		}

		internal List<int> RowElement
		{
			set
			{
				tableElement[ROW_ELEMENTS] = value;
			}
		}

		private void DrawGhost(Graphics canvas, Rectangle rect)
		{
			Rectangle ghost = new Rectangle(rect.X + 1, rect.Y + 1, 16, 16);
			canvas.FillRectangle(SystemBrushes.Control, ghost);
			canvas.DrawImage(switchIcon, ghost);
		}

		/// <summary>
		/// Draws one line of ribbons starting at rect, records their positions, and returns the
		/// last ribbon rectangle; its Bottom becomes the top of the next line.
		/// </summary>
		private Rectangle DrawLine(int listIndex, Graphics canvas, Rectangle rect)
		{
			List<int> list = tableElement[listIndex];
			if (list == null)
				return rect;

			// Draw Header
			if (expandedState)
			{
				// The header occupies the margin to the left of rect.X, which is 80 px in expanded
				// mode.
				Rectangle headerRect = new Rectangle(0, rect.Y, rect.X + 1, rect.Height);
				canvas.FillRectangle(SystemBrushes.Control, headerRect);
				canvas.DrawString(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "mini" + listIndex.ToString()), Font, Brushes.Black, headerRect, headerFormat);
			}

			List<CubeColumn> column = document.cubeColumn;
			availableElement[listIndex].Clear();
			availablePosition[listIndex].Clear();
			Rectangle ribbon = rect;
			// Centers text vertically: with RIBBON_HEIGHT 19 and a 13 px font, the offset is 3.
			int textOffset = (int)((RIBBON_HEIGHT - this.Font.Height) * 0.5f);
			int popupOffset = (int)((RIBBON_HEIGHT - popupIconFilter[(int)CubeColumn.FilterStateEnum.None].Height) * 0.5f) + 1;
			for (int x = 0; x < list.Count; x++)
			{
				CubeColumn col = column[list[x]];
				// Column and row lines show every element; the available line shows only inactive
				// reference dimensions unless showVariable is on.
				if (listIndex > 0 || showVariable || (col.Column.Type.HasFlag(CyraVex.DataEngine.ColumnBase.ColumnType.reference_Dimension) && col.Status != CubeColumn.CubeColumnStatusEnum.Active))
				{
					Color start = col.FirstColor;
					Color end = col.SecondColor;
					Brush font = col.ForeBrush;
					// Dragged Element
					if (listIndex == startDragRow && list[x] == selectedElement[0])
					{
						end = start = Color.White;
						font = Brushes.Black;
					}
					// The ghost goes before the drawn element whose position equals dragIndex; the
					// position counts only ribbons already drawn on this line.
					bool ghost = listIndex == dragRow && availableElement[listIndex].Count == dragIndex;

					// Ribbon width is the text width plus 10 px padding plus the filter icon
					// width.
					ribbon.Width = (int)canvas.MeasureString(col.ToString(), this.Font).Width + 10 + popupIconFilter[(int)CubeColumn.FilterStateEnum.None].Width;
					// Overflow line
					if (ribbon.X != rect.X && ribbon.Right > Width)
						ribbon.Offset(rect.X - ribbon.X, ribbon.Height);
					// Make room for ghost graphics
					if (ghost)
						ribbon.Width += 16;
					// Save position
					availableElement[listIndex].Add(list[x]);
					// The saved rectangle includes the extra ghost width, so hit-testing treats
					// the ghost area as part of this ribbon.
					availablePosition[listIndex].Add(ribbon);
					// Draw ghost
					if (ghost)
					{
						DrawGhost(canvas, ribbon);
						ribbon.X += 16;
					}

					Brush fill = new System.Drawing.Drawing2D.LinearGradientBrush(ribbon, start, end, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
					canvas.FillRectangle(fill, ribbon);
					fill.Dispose();

					canvas.DrawImage(popupIconFilter[col.FilterState], ribbon.X + 2, ribbon.Y + popupOffset);
					canvas.DrawString(col.ToString(), this.Font, font, ribbon.X + popupIconFilter[(int)CubeColumn.FilterStateEnum.None].Width + 3, ribbon.Y + textOffset);
					canvas.DrawRectangle(Pens.Black, ribbon);

					ribbon.X += ribbon.Width;
				}
			}
			// Ghost at end of line ...
			if (listIndex == dragRow && availablePosition[listIndex].Count <= dragIndex)
			{
				DrawGhost(canvas, ribbon);
				ribbon.X += 16;
			}
			Font italic = new Font(Font, FontStyle.Italic);
			// Draws the localized text keyed miniEmpty after the last ribbon on every line.
			canvas.DrawString(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "miniEmpty"), italic, Brushes.DarkGray, ribbon.X, ribbon.Y + 1);
			italic.Dispose();
			// The whole-line rectangle comes last, so FindElement matches ribbons first; its
			// height reaches ribbon.Bottom, which covers wrapped rows.
			availablePosition[listIndex].Add(new Rectangle(rect.X, rect.Y, this.Width, ribbon.Bottom - rect.Y));
			return ribbon;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics canvas = e.Graphics;
			canvas.FillRectangle(SystemBrushes.Control, 0, 0, Width, Height);

			if (document != null)
			{
				// Expanded mode reserves 80 px on the left for the line headers.
				int offset = expandedState ? 80 : RIBBON_GAP;

				Rectangle rect = DrawLine(AVAILABLE_ELEMENTS, canvas, new Rectangle(offset, RIBBON_GAP, 0, RIBBON_HEIGHT));
				if (expandedState)
				{
					rect = DrawLine(COLUMN_ELEMENTS, canvas, new Rectangle(offset, rect.Bottom, 0, RIBBON_HEIGHT));
					rect = DrawLine(ROW_ELEMENTS, canvas, new Rectangle(offset, rect.Bottom, 0, RIBBON_HEIGHT));
				}

				canvas.DrawRectangle(Pens.DimGray, 0, 0, Width - 1, Height - 1);
				canvas.DrawImage(expandedState ? collapseIconUp : collapseIcon, Width - 17, 3, 16, 16);
				canvas.DrawImage(showVariable ? filterOff : filterOn, Width - 32, 3, 16, 16);

				// Fits the control to the lines drawn; the resize repaints, and that second paint
				// finds the height unchanged and stops.
				int h = rect.Bottom + 3;
				if (h != Height)
				{
					Height = h;
					Parent.PerformLayout(Parent, String.Empty);
				}
			}
		}

		#region Drag&Drop

		/// <summary>
		/// Returns the first line containing point, with the entry's position in index; a position
		/// equal to that line's element count means the whole-line area, and -1 means no hit.
		/// </summary>
		private int FindElement(Point point, out int index)
		{
			index = 0;
			for (int z = 0; z < availableElement.Length; z++)
			{
				index = 0;
				while (index < availablePosition[z].Count)
				{
					if (availablePosition[z][index].Contains(point))
						return z;
					++index;
				}
			}
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Mono does not focus a UserMouse control on a click as Windows does; a drag needs it.
			if (!Focused)
				Focus();
			dragPoint = e.Location;
			SelectedColumnIndex = -1;
			// Apply Icon Area
			if (e.Y < RIBBON_HEIGHT + RIBBON_GAP)
			{
				if (e.X > Width - 16)
				{
					expandedState = !expandedState;
					Refresh();
					return;
				}
				else if (e.X > Width - 32)
				{
					showVariable = !showVariable;
					Refresh();
					return;
				}
			}
			int index;
			int pane = FindElement(dragPoint, out index);
			if (pane >= 0)
			{
				int left = availablePosition[pane][index].X;
				// Select Column when user clicked on it
				SelectedColumnIndex = index >= availableElement[pane].Count ? -1 : availableElement[pane][index];

				// A press within 16 px of a ribbon's left edge, over its filter icon, opens the
				// dimension popup below the ribbon in screen coordinates.
				if (SelectedColumnIndex >= 0 && (dragPoint.X - left < 16) && OnDimensionPopup != null)
					OnDimensionPopup(SelectedColumnIndex, PointToScreen(new Point(left, availablePosition[pane][index].Bottom)));
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left && SelectedColumnIndex != -1 && (ModifierKeys & Keys.Control) == 0)
			{
				int w = e.X > dragPoint.X ? e.X - dragPoint.X : dragPoint.X - e.X;
				int h = e.Y > dragPoint.Y ? e.Y - dragPoint.Y : dragPoint.Y - e.Y;

				// A drag starts only after the pointer moves more than 6 px on either axis, with
				// the left button held and Ctrl not pressed.
				if (w > 6 || h > 6)
				{
					if (Focused)
					{
						int index;
						int pane = FindElement(dragPoint, out index);
						if (pane >= 0)
						{
							// A row line that shows one element or fewer cannot give it up.
							if (pane == ROW_ELEMENTS && availableElement[pane].Count <= 1)
								return;
							startDragRow = pane;
							selectedElement[0] = availableElement[startDragRow][index];
							// DoDragDrop returns only when the drag ends, after which the drag
							// state is reset and the control repainted.
							DoDragDrop(new DragCubeElement(this), DragDropEffects.Move);
							startDragRow = dragRow = -1;
							Refresh();
						}
					}
				}
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragCubeElement)))
			{
				e.Effect = DragDropEffects.Move;
				Point p = new Point(e.X, e.Y);
				p = PointToClient(p);
				int index, row;
				if ((row = FindElement(p, out index)) >= 0)
				{
					// Pointing at the right half of a ribbon inserts after it: for a ribbon at X
					// 40 with width 60, a pointer at x 75 is 35 px in, which exceeds 30, so index
					// goes up by one.
					if (p.X - availablePosition[row][index].X > availablePosition[row][index].Width * 0.5f)
						index++;
					if (dragIndex != index || dragRow != row)
					{
						dragRow = row;
						dragIndex = index;
						Refresh();
					}
				}
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			dragRow = -1;
			Refresh();
			base.OnDragLeave(e);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			// dragRow is -1 until the drag reaches a line and again once it leaves, so a drop off
			// the lines changes nothing.
			if (dragRow >= 0 && e.Data.GetDataPresent(typeof(DragCubeElement)))
			{
				DragCubeElement drag = e.Data.GetData(typeof(DragCubeElement)) as DragCubeElement;
				// Converts the drawn position into a position in the full list, because the
				// available line can hide elements; a position at or past the drawn count appends
				// at the end.
				int index = (dragIndex >= availableElement[dragRow].Count) ?
					tableElement[dragRow].Count : tableElement[dragRow].IndexOf(availableElement[dragRow][dragIndex]);
				if (index >= 0)
				{
					(Parent as CubeDesigner).ChangeView(drag.SelectedElements, dragRow, index, 0);
					dragRow = startDragRow = -1;
					if (OnDragDropApply != null)
						OnDragDropApply(-1, false);
					Parent.Refresh();
				}
			}
			base.OnDragDrop(e);
		}

		#endregion

		public List<int> ListElements
		{
			// Meaningful only while a drag is running, when startDragRow names its source line.
			get { return availableElement[startDragRow]; }
		}

		public List<int> SelectedElements
		{
			get { return selectedElement; }
		}

		public List<CubeColumn> CubeColumns
		{
			get { return document.cubeColumn; }
		}
	}
}
