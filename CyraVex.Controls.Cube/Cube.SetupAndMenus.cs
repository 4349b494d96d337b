/*
 * Builds the cube control's drawing resources, scroll bars and context menus, and carries out the
 * menu actions that filter or copy selected header members. The constructor creates icons, string
 * formats and the data menu, and wires that menu's Opening and ItemClicked handlers. The dimension
 * menu is built later, by PrepareCubeMenu. The filter and copy actions read selectedQueueLevel and
 * selectedQueue, where levels at or above VERT_HORIZ_SPLITER refer to vertical header columns.
 * RowSize, ShowMeasureInColumn, SetScrolls and ComputeFold keep scroll values, pixel offsets and
 * column edges in step with the row height and the measure orientation.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Reflection;
using CyraVex.DataEngine;
using CyraVex.Renderer.Chart;
using DataEngine = CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
	/// <summary>
	/// Cube control.
	/// </summary>
	public partial class Cube : Control, IChartDataModel, IChartLevelOrder
		{
		// Chart Mouse
		private int chartMouseStartX = -1;
		private List<int> chartSelectedElementList = new List<int>();

		// Contexted data
		private	DataEngine.ColumnBase[] contextColumn = new DataEngine.ColumnBase[16];
		private DataEngine.ColumnBase.ColumnType[] contextType = new DataEngine.ColumnBase.ColumnType[16];
		/// <summary>
		/// Reused converter: item_ContextFilterClick loads a stored double into it and reads back a
		/// DateTime for date columns.
		/// </summary>
		private CubeDateTime contextDate = new CubeDateTime();

		// Undo Redo
		private CubeNavigatorItem[] UndoRedoList = new CubeNavigatorItem[16];
		private int undoIndex = -1;
		private int redoIndex = -1;

		// Font height based variables
		private int[] position = new int[16];
		/// <summary>
		/// The constructor overwrites this default with Font.Height + 6. Later values pass through
		/// RowSize, which clamps them.
		/// </summary>
		private int rowSize = 19;
		/// <summary>
		/// True spreads measures across columns, so measureCountHoriz equals the measure count.
		/// False stacks them down rows instead.
		/// </summary>
		private bool showMeasureInColumn = true;

		/// <summary>
		/// 80 works as a marker in CalculateDefaults: widths are scanned only while the value still
		/// equals 80. If no measure is wider, the scan runs again on the next call.
		/// </summary>
		private int defaultHorizontalSize = 80;
		/// <summary>
		/// Width of the measure-caption column used when measures are stacked in rows.
		/// CalculateDefaults grows it to fit captions and caps it at 400, and ComputeFold adds it
		/// to cubeOffsetX.
		/// </summary>
		private int defaultVerticalSize = 100;

		// Managed controls
		private VScrollBar vScroll = new VScrollBar();
		private HScrollBar hScroll = new HScrollBar();

		// string formats
		private StringFormat cellFormat = new StringFormat();
		private StringFormat cellTextFormat = new StringFormat();
		private StringFormat headerVerticalFormat = new StringFormat();
		private StringFormat measureHorizontalFormat = new StringFormat();

		// style
		private Brush cellBackBrush = Brushes.White;
		private Brush cellSelectionBackBrush = new SolidBrush(Color.FromArgb(204,220,250));
		private Brush cellForeBrush = Brushes.Black;
		private Brush cellForeBrushCalculated = Brushes.Black;
		private Brush lineBrush = SystemBrushes.ControlLight;
		private Brush summaryBackBrush = Brushes.White;
		private Brush falseCartesianBackBrush = new SolidBrush(Color.FromArgb(244,244,240));
		private Brush[] brushTable = new Brush[VERT_HORIZ_SPLITER*4];

		// Folds and Scrolls
		private int[] hColumnScroll = new int[VERT_HORIZ_SPLITER*16];
		private int[] vColumnScroll = new int[VERT_HORIZ_SPLITER*16];
		private int[] navigationOnScreen = new int[VERT_HORIZ_SPLITER*4];

		// Fold arrays
		private int[] columnPosition = new int[VERT_HORIZ_SPLITER*4];

		// Popup bitmaps
		private Bitmap[] popupIconFilter = new Bitmap[4];
		/// <summary>
		/// The constructor fills only indexes 1 to 3 (black, red and blue) and leaves index 0 null.
		/// </summary>
		private Bitmap[] popupCondition = new Bitmap[4];

		// Temporary arrays
		private string[] captionHeader = new string[16];
		private string[] captionNextHeader = new string[16];
		private double[] realValuesPrev = new double[16];
		private int[] tempIntHeader = new int[16];
		private int[] tempNextIntHeader = new int[16];
		private RectangleF[] tempSpan = new RectangleF[16];

		/// <summary>
		/// Header level whose members are selected, or negative for none. Values below
		/// VERT_HORIZ_SPLITER index cubeDocument.horizontalColumn; values at or above it index
		/// verticalColumn after VERT_HORIZ_SPLITER is subtracted.
		/// </summary>
		private int selectedQueueLevel = -1;
		/// <summary>
		/// Holds int member indexes for Int32 dimension columns and raw values for other column
		/// types. Because it is a set, a member appears at most once.
		/// </summary>
		private HashSet<object> selectedQueue = new HashSet<object>();
		private CubeColumn selectedElement = new CubeColumn();
		private float[] selectionRangeStart = new float[VERT_HORIZ_SPLITER*4];
		private float[] selectionRangeStop = new float[VERT_HORIZ_SPLITER*4];

		internal Cube()
		{
			// With Opaque, AllPaintingInWmPaint and OptimizedDoubleBuffer, the control paints
			// every pixel itself in one buffered pass, with no separate background erase.
			// ResizeRedraw repaints the control after every resize.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			AllowDrop = true;
			// Row height follows the font plus 6 pixels of padding: a 13-pixel font gives 19-pixel
			// rows. This writes the field directly, so RowSize's clamping and derived gaps are not
			// applied here.
			rowSize = Font.Height + 6;
			headerFont = Font;
			CellFont = Font;

			plusIcon = DrawPlusMinus(true);
			minusIcon = DrawPlusMinus(false);
			// Condition glyph colours are looked up by index, and slot 0 is not set here.
			popupCondition[1] = DrawConditionPopup(Pens.Black);
			popupCondition[2] = DrawConditionPopup(Pens.Red);
			popupCondition[3] = DrawConditionPopup(Pens.Blue);
			popupIconFilter[0] = DrawPopup(Pens.Silver);
			popupIconFilter[1] = DrawPopup(Pens.Black);
			popupIconFilter[2] = DrawPopup(Pens.Red);
			popupIconFilter[3] = DrawPopup(Pens.RoyalBlue);
			columnEditImage = (Bitmap)Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ColumnEdit.png");
			columnSaveImage = (Bitmap)Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ColumnSave.png");

			// Both scroll bars are child controls, so they move with the cube. Their handlers
			// store the new value and repaint.
			vScroll.Scroll += new ScrollEventHandler(VScroll);
			vScroll.Width = SCROLL_SIZE;
			this.Controls.Add(vScroll);
			hScroll.Scroll += new ScrollEventHandler(HScroll);
			hScroll.Height = SCROLL_SIZE;
			this.Controls.Add(hScroll);

			// Numeric cells are right-aligned (Far) on one line with no trimming.
			// HotkeyPrefix.None keeps an '&' in data as a literal character.
			cellFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
			cellFormat.Alignment = StringAlignment.Far;
			cellFormat.LineAlignment = StringAlignment.Center;
			cellFormat.Trimming = StringTrimming.None;
			cellFormat.HotkeyPrefix = HotkeyPrefix.None;

			cellTextFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
			cellTextFormat.Alignment = StringAlignment.Near;
			cellTextFormat.LineAlignment = StringAlignment.Center;
			cellTextFormat.Trimming = StringTrimming.None;
			cellTextFormat.HotkeyPrefix = HotkeyPrefix.None;

			// Header formats allow more than one line. LineLimit shows only whole lines, and an
			// ellipsis marks a caption that does not fit.
			headerVerticalFormat.FormatFlags = StringFormatFlags.LineLimit;
			headerVerticalFormat.Alignment = StringAlignment.Near;
			headerVerticalFormat.LineAlignment = StringAlignment.Near;
			headerVerticalFormat.Trimming = StringTrimming.EllipsisCharacter;
			headerVerticalFormat.HotkeyPrefix = HotkeyPrefix.None;

			measureHorizontalFormat.FormatFlags = StringFormatFlags.LineLimit;
			measureHorizontalFormat.Alignment = StringAlignment.Center;
			measureHorizontalFormat.LineAlignment = StringAlignment.Near;
			measureHorizontalFormat.Trimming = StringTrimming.EllipsisCharacter;
			measureHorizontalFormat.HotkeyPrefix = HotkeyPrefix.None;

			selectedElement.FirstColor = Color.Silver;
			selectedElement.SecondColor = Color.DimGray;
			// A 3-pixel pen with a 50% hatch of black and transparent pixels, so whatever lies
			// underneath shows through.
			resizePen = new Pen(new HatchBrush(HatchStyle.Percent50, Color.Black, Color.Transparent), 3f);

			contextMenuDimension = new ContextMenuStrip();
			// Tag 0 means the dimension menu items are built. The value -1 makes PrepareCubeMenu
			// build them on first use.
			contextMenuDimension.Tag = -1;
			contextData = new ContextMenuStrip();
			// The data menu is built once here, and its captions are localised every time it
			// opens.
			contextData.Opening += new CancelEventHandler(contextData_Opening);
			contextData.ItemClicked += new ToolStripItemClickedEventHandler(contextData_ItemClicked);
			PrepareDataMenu();

			// Alpha 100 of 255 makes this fill translucent.
			sliderBrush = new SolidBrush(Color.FromArgb(100, Color.RoyalBlue));
			CreateValueEditor();
		}

		// Context menues
		#region Context menues

		#region Data context menu
		private void LoadRelatedDocuments(ToolStripMenuItem directDocuments)
		{
			// Tag acts as a load flag, and the cast requires it to be a boxed int. 0 means the
			// submenu still needs filling. Tag is set to 1 before the query, so the designer is
			// asked once until the tag is reset, even if it returns nothing.
			if ((int)directDocuments.Tag == 0)
			{
				directDocuments.DropDownItems.Clear();
				directDocuments.Tag = 1;

				CubeDesigner designer = Parent as CubeDesigner;

				// Without a CubeDesigner parent no list is fetched and the submenu stays empty.
				// Documents are requested by the current measure's name.
				List<RelatedDocumentInfo> documentCollection = designer != null ? designer.OnRelatedDocumentQuest(currentMeasure.Name) : null;

				if (documentCollection != null)
				{
					foreach (RelatedDocumentInfo doc in documentCollection)
					{
						ToolStripMenuItem item = new ToolStripMenuItem(doc.DocumentName);
						// IdStr is stored in Tag so that menu_Click can pass it back to the
						// designer.
						item.Tag = doc.IdStr;
						item.Click += new EventHandler(menu_Click);
						directDocuments.DropDownItems.Add(item);
					}
				}
			}

			// Evaluated on every opening, even when loading is skipped. The item is enabled only
			// if documents were loaded and the edited row range is non-empty (start below stop).
			directDocuments.Enabled = editedRowStart < editedRowStop && directDocuments.DropDownItems.Count > 0;
		}

		void menu_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
			CubeDesigner designer = Parent as CubeDesigner;
			if (clickedItem != null && designer != null)
			{
				designer.OnRelatedDocumentClick(clickedItem.Tag.ToString());
			}
		}

		void contextData_Opening(object sender, CancelEventArgs e)
		{
			Assembly loc = Assembly.GetExecutingAssembly();
			// Texts are refreshed on every opening, so a language change shows without rebuilding
			// the menu. Each item's Name is its resource key.
			for (int i = 0; i < contextData.Items.Count; i++)
			{
				ToolStripItem item = contextData.Items[i];
				if (item.Name != null)
					item.Text = Resources.Text.GetLocal(loc, item.Name);
				// Any item that carries a Tag is treated as a related-documents submenu, and
				// LoadRelatedDocuments casts that Tag to int.
				if (item.Tag != null)
				{
					LoadRelatedDocuments(item as ToolStripMenuItem);
				}
			}
		}

		void contextData_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			String item = e.ClickedItem.Name;
			// Each edit command passes a mode character to EditCell: '=' for edit, '+' for add and
			// '*' for populate.
			if (item == DATA_EDIT)
			{
				EditCell('=');
			}
			else if (item == DATA_ADD)
			{
				EditCell('+');
			}
			else if (item == DATA_POPULATE)
			{
				EditCell('*');
			}
			else if (item == DATA_COPY)
			{
				CopyToClipboard();
			}
			else if (item == DATA_PASTE)
			{
				// char.MaxValue opens the editor without a typed mode character. Paste runs only
				// if EditCell actually showed the editor.
				EditCell(char.MaxValue);
				if (cubeEditor.Visible)
					cubeEditor.PasteFromClipboard();
			}
		}

		private void PrepareDataMenu()
		{
			// Items get only a Name and an image here. Their Text is filled from the Name key in
			// contextData_Opening.
			var loc = Assembly.GetExecutingAssembly();

			ToolStripMenuItem editItem = new ToolStripMenuItem();
			editItem.Name = DATA_EDIT;
			editItem.Image = Resources.Graphic.GetLocalImage(loc, "set.png");
			contextData.Items.Add(editItem);

			ToolStripMenuItem addItem = new ToolStripMenuItem();
			addItem.Name = DATA_ADD;
			addItem.Image = Resources.Graphic.GetLocalImage(loc, "add.png");
			contextData.Items.Add(addItem);

			ToolStripMenuItem populateItem = new ToolStripMenuItem();
			populateItem.Name = DATA_POPULATE;
			populateItem.Image = Resources.Graphic.GetLocalImage(loc, "propagate.png");
			contextData.Items.Add(populateItem);

			contextData.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem copyItem = new ToolStripMenuItem();
			copyItem.Name = DATA_COPY;
			copyItem.Image = Resources.Graphic.GetLocalImage(loc, "copy16.png");
			copyItem.ShortcutKeys = Keys.Control | Keys.C;
			contextData.Items.Add(copyItem);

			ToolStripMenuItem pasteItem = new ToolStripMenuItem();
			pasteItem.Name = DATA_PASTE;
			pasteItem.Image = Resources.Graphic.GetLocalImage(loc, "paste16.png");
			pasteItem.ShortcutKeys = Keys.Control | Keys.V;
			contextData.Items.Add(pasteItem);

			contextData.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem inspectItem = new ToolStripMenuItem();
			inspectItem.Name = DATA_INSPECT;
			inspectItem.Image = Resources.Graphic.GetLocalImage(loc, "documentgo.png");
			contextData.Items.Add(inspectItem);
		}
		#endregion

		private void PrepareCubeMenu()
		{
			Assembly loc = Assembly.GetExecutingAssembly();
			// Tag 0 means the items exist, and any other value (the constructor's -1) rebuilds
			// them. Item order matters: 0 is filter-to, 1 is filter-out, 2 is a separator and 3 is
			// copy, as the indexes below rely on.
			if ((int)contextMenuDimension.Tag != 0)
			{
				contextMenuDimension.Items.Clear();
				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Click += new EventHandler(item_ContextFilterClick);
				item.Image = Resources.Graphic.GetLocalImage(loc, "Filter.png");
				// item_ContextFilterClick reads this Tag: 1 keeps only the selected members and 0
				// hides them.
				item.Tag = 1; //true
				contextMenuDimension.Items.Add(item);
				
				item = new ToolStripMenuItem();
				item.Click += new EventHandler(item_ContextFilterClick);
				
				item.Image = Resources.Graphic.GetLocalImage(loc, "FilterNo.png");
				item.Tag = 0; //false
				contextMenuDimension.Items.Add(item);

				contextMenuDimension.Items.Add(new ToolStripSeparator());

				item = new ToolStripMenuItem();
				item.Click += new EventHandler(item_CopyToClipboard);
				contextMenuDimension.Items.Add(item);

				contextMenuDimension.Tag = 0;
			}
			
			// Captions are rewritten only when the localised text for item 0 has changed. That one
			// comparison stands for all three captions.
			if (contextMenuDimension.Items[0].Text != Resources.Text.GetLocal(loc, "ctxMenu1"))
			{
				contextMenuDimension.Items[0].Text = Resources.Text.GetLocal(loc, "ctxMenu1");
				contextMenuDimension.Items[1].Text = Resources.Text.GetLocal(loc, "ctxMenu0");
				contextMenuDimension.Items[3].Text = Resources.Text.GetLocal(loc, "CopyClip");
			}
		}

		void item_CopyToClipboard(object sender, EventArgs e)
		{
			if (selectedQueueLevel < 0)
				return;

			// The clipboard is cleared before anything is collected. If nothing is collected it
			// stays empty.
			Clipboard.Clear();

			StringBuilder textTable = new StringBuilder();

			// With splitter value S, level S+1 maps to verticalColumn[1] and level 1 maps to
			// horizontalColumn[1].
			bool isHorizontal = selectedQueueLevel < VERT_HORIZ_SPLITER;
			int containerIndex = isHorizontal ? selectedQueueLevel : selectedQueueLevel - VERT_HORIZ_SPLITER;
			int[] indexArray = isHorizontal ? cubeDocument.horizontalColumn : cubeDocument.verticalColumn;
			ColumnBase column = cubeDocument.cubeColumn[indexArray[containerIndex]].Column;
			// Int32 columns hold member indexes into a DimensionSpace, so their captions are
			// copied. The other listed types copy the stored values as text. Column types not
			// listed copy nothing.
			switch (column.DataType)
			{
				case DataEngine.ColumnBase.ColumnType.type_Int32:
					DimensionSpace elementArray = column.ReferenceSpace as DimensionSpace;
					if (elementArray != null)
					{
						// HashSet enumeration order is unspecified, so the copied lines need not
						// follow screen order.
						IEnumerator element = selectedQueue.GetEnumerator();
						while (element.MoveNext())
						{
							object o = element.Current;
							if (o is int)
							{
								int i = (int)o;
								// Only non-negative member indexes are copied, as in the filter
								// code.
								if (i >= 0)
									textTable.AppendLine(elementArray.Caption[i]);
							}
						}
					}
					else
						return;
					break;
				case DataEngine.ColumnBase.ColumnType.type_String:
				case DataEngine.ColumnBase.ColumnType.type_Double:
				case DataEngine.ColumnBase.ColumnType.type_Decimal:
					IEnumerator element2 = selectedQueue.GetEnumerator();
					while (element2.MoveNext())
					{
						// Each value goes on its own line through ToString.
						textTable.AppendLine(element2.Current.ToString());
					}
					break;
			}
			// The clipboard was cleared first, so if nothing was collected it is left empty.
			if (textTable.Length > 0)
				Clipboard.SetText(textTable.ToString());
		}

		/// <summary>
		/// Draws a translucent blue strip, 20 pixels wide and 76 high (10 × 8 − 4), with a randomly
		/// jagged left edge, into glassBitmap. The first two and last two points pin the top (y =
		/// −4) and bottom (y = 80, past the bitmap and clipped) at the right edge and at x = 8. The
		/// six inner points sit every 8 pixels from y = 12 to 52, each with a random x from 1 to 8.
		/// </summary>
		private void CreateGlass()
		{
			int partHeight = 8;
			Random rnd = new Random();
			Point[] polyGone = new Point[10];
			glassBitmap = new Bitmap(20,polyGone.Length*partHeight-4);
			Graphics gCalc = Graphics.FromImage(glassBitmap);
			polyGone[0].X = glassBitmap.Width; polyGone[0].Y = -4;
			polyGone[1].X = partHeight; polyGone[1].Y = -4;
			polyGone[polyGone.Length-2].X = partHeight; polyGone[polyGone.Length-2].Y = polyGone.Length*partHeight;
			polyGone[polyGone.Length-1].X = glassBitmap.Width; polyGone[polyGone.Length-1].Y = polyGone.Length*partHeight;
			for (int i = 2; i+2 < polyGone.Length; i++)
			{
				polyGone[i].X = partHeight - (int)(rnd.NextDouble() * partHeight);
				polyGone[i].Y = i*partHeight-4;
			}
			SolidBrush transparent = new SolidBrush(Color.FromArgb(120,Color.RoyalBlue));
			// FillClosedCurve fits a smooth closed spline through the points, while DrawLines
			// joins them with straight segments. The border therefore does not trace exactly the
			// filled outline.
			gCalc.FillClosedCurve(transparent,polyGone);
			Pen bounds = new Pen(Color.FromArgb(160,Color.RoyalBlue));
			bounds.Width = 3;
			gCalc.DrawLines(bounds,polyGone);
			gCalc.Dispose();
		}

		private void item_ContextFilterClick(object sender, EventArgs e)
		{
			// A local copy, so turning a vertical level into its index leaves the field unchanged.
			int selectedQueueLevel1 = selectedQueueLevel;
			if (selectedQueueLevel1 < 0)
				return;

			int noColumn = -1;
			CubeColumn cubeColumn = null;
			if (selectedQueueLevel1 >= VERT_HORIZ_SPLITER)
			{
				selectedQueueLevel1 -= VERT_HORIZ_SPLITER;
				noColumn = cubeDocument.verticalColumn[selectedQueueLevel1];
			}
			else
				noColumn = cubeDocument.horizontalColumn[selectedQueueLevel1];
			cubeColumn = cubeDocument.cubeColumn[noColumn];
			switch (cubeColumn.Column.DataType)
			{
				// Dimension members are filtered through per-member disable state in the
				// DimensionSpace: 1 disables a member and 0 enables it.
				case DataEngine.ColumnBase.ColumnType.type_Int32:
					DataEngine.DimensionSpace element = cubeColumn.Column.ReferenceSpace as DataEngine.DimensionSpace;
					if (element != null)
					{
						// A navigation step recording the dimension is added before any member
						// state changes.
						CubeNavigatorItem navigatorColumn = new CubeNavigatorItem(CubeNavigatorItemEnum.DimensionFilter);
						navigatorColumn.Add(element);
						AddNavigation(navigatorColumn);
						// Tag comes from PrepareCubeMenu: 0 for the filter-out item and 1 for the
						// filter-to item.
						int state = (int)((ToolStripItem)sender).Tag;
						switch (state)
						{
							// Hides only the selected members, skipping negative indexes.
							case 0:
								IEnumerator i = selectedQueue.GetEnumerator();
								while (i.MoveNext())
								{
									object o = i.Current;
									if ((int)o >= 0)
										element.SetDisableState((int)o, 1);
								}
								break;
							case 1:
								// Keeps only the selection: every loaded member is disabled, then
								// the selected ones are enabled again. With 5 members and 1 and 3
								// selected, members 0, 2 and 4 end up disabled.
								for (int j = 0; j < element.LoadedRows; j++)
								{
									element.SetDisableState(j, 1);
								}
								IEnumerator k = selectedQueue.GetEnumerator();
								while (k.MoveNext())
								{
									object o = k.Current;
									if ((int)o >= 0)
										element.SetDisableState((int)o, 0);
								}
								break;
						}
					}
					break;
				default:
					// Other column types filter by value. Each selected non-int value becomes one
					// condition, chained through InnerPredicate with the newest condition at the
					// head.
					CubeNavigatorItem navigatorColumn1 = new CubeNavigatorItem(CubeNavigatorItemEnum.ConditionFilter);
					navigatorColumn1.Add(cubeColumn.Column);
					AddNavigation(navigatorColumn1);
					int state1 = (int)((ToolStripItem)sender).Tag;
					DataEngine.ExternalFilterClass filter = null;
					IEnumerator i1 = selectedQueue.GetEnumerator();
					while (i1.MoveNext())
					{
						object o = i1.Current;
						if (o is int == false)
						{
							DataEngine.ExternalFilterClass newCondition = new DataEngine.ExternalFilterClass();
							newCondition.ColumnName = cubeColumn.Column.Name;
							// Date columns store a double, and contextDate turns it into a
							// DateTime so the condition compares against a DateTime rather than
							// the raw double.
							if (cubeColumn.Column.ExternalType == DataEngine.ColumnBase.ExternalTypeEnum.typeDate)
							{
								contextDate.DateTime = (double)o;
								newCondition.Arguments = new object[] { contextDate.GetDateTime() };
							}
							else
							{
								newCondition.Arguments = new object[] { o };
							}
							// Keep-selected (1) builds EqualTo conditions joined by Or.
							// Hide-selected (0) builds NotEqualTo conditions joined by And.
							if (state1 == 1)
							{
								newCondition.Operator = DataEngine.FilterOperatorEnum.EqualTo;
								newCondition.LogicalOperator = DataEngine.FilterLogicalOperatorEnum.Or;
							}
							else
							{
								newCondition.Operator = DataEngine.FilterOperatorEnum.NotEqualTo;
								newCondition.LogicalOperator = DataEngine.FilterLogicalOperatorEnum.And;
							}
							newCondition.InnerPredicate = filter;
							filter = newCondition;
						}
					}
					// The new chain is prepended to the measure's existing ExternalFilter through
					// NextPredicate, with its head switched to And. Earlier conditions stay in
					// place.
					if (filter != null)
					{
						filter.LogicalOperator = DataEngine.FilterLogicalOperatorEnum.And;
						filter.NextPredicate = currentMeasure.ExternalFilter;
						currentMeasure.ExternalFilter = filter;
					}
					break;
			}
			// A subscriber to OnDimensionPopup takes over from here. Otherwise the cube
			// recalculates itself, saving the cursor before and restoring it after. Refresh runs
			// in both cases.
			if (OnDimensionPopup != null)
				OnDimensionPopup(noColumn,new Point());
			else
			{
				SaveCubeSettings();
				Recalculate(cubeDocument.horizontalCount,cubeDocument.verticalCount,true);
				RestoreCursorPosition();
			}
			Refresh();
		}
		#endregion

		/// <summary>
		/// The bitmap is BMP_SIZE+1 square because the border drawn at rect.Right and rect.Bottom
		/// lands on pixel BMP_SIZE. White top and left edges with black bottom and right edges give
		/// a raised look. The bars at rows 6–7 form the minus, and the columns at 6–7 add the
		/// vertical stroke of the plus.
		/// </summary>
		private static Bitmap DrawPlusMinus(bool isPlus)
		{
			Bitmap bmp = new Bitmap(BMP_SIZE+1, BMP_SIZE+1, PixelFormat.Format32bppPArgb);
			using (Graphics graph = Graphics.FromImage(bmp))
			{
				Rectangle rect = new Rectangle(0, 0, BMP_SIZE, BMP_SIZE);
				using (Brush center = new LinearGradientBrush(rect, Color.RoyalBlue, Color.White, LinearGradientMode.ForwardDiagonal))
					graph.FillRectangle(center, rect);
				graph.DrawLine(Pens.White, rect.Left, rect.Y, rect.Right, rect.Y);
				graph.DrawLine(Pens.White, rect.Left, rect.Y, rect.Left, rect.Bottom);
				graph.DrawLine(Pens.Black, rect.Right, rect.Bottom, rect.Right, rect.Y);
				graph.DrawLine(Pens.Black, rect.Right, rect.Bottom, rect.Left, rect.Bottom);
				graph.DrawLine(Pens.Black, 3, 6, 10, 6);
				graph.DrawLine(Pens.Black, 3, 7, 10, 7);
				if (isPlus)
				{
					graph.DrawLine(Pens.Black, 6, 3, 6, 10);
					graph.DrawLine(Pens.Black, 7, 3, 7, 10);
				}
			}
			return bmp;
		}

		/// <summary>
		/// Draws the same raised gradient square as DrawPlusMinus, topped with a down-pointing
		/// triangle and an underline in the pen's colour.
		/// </summary>
		internal static Bitmap DrawPopup(Pen colorPen)
		{
			Bitmap bmp = new Bitmap(13+1,13+1,PixelFormat.Format32bppPArgb);
			using (Graphics glass = Graphics.FromImage(bmp))
			{
				Rectangle rect = new Rectangle(0, 0, BMP_SIZE, BMP_SIZE);
				using (Brush center = new LinearGradientBrush(rect, Color.RoyalBlue, Color.White, LinearGradientMode.ForwardDiagonal))
				glass.FillRectangle(center, rect);
				glass.DrawLine(Pens.White, rect.Left, rect.Y, rect.Right, rect.Y);
				glass.DrawLine(Pens.White, rect.Left, rect.Y, rect.Left, rect.Bottom);
				glass.DrawLine(Pens.Black, rect.Right, rect.Bottom, rect.Right, rect.Y);
				glass.DrawLine(Pens.Black, rect.Right, rect.Bottom, rect.Left, rect.Bottom);
				glass.FillPolygon(colorPen.Brush, new Point[] { new Point(3, 5), new Point(7, 9), new Point(11, 5) });
				glass.DrawLine(colorPen, 3, 10, 10, 10);
			}
			return bmp;
		}

		/// <summary>
		/// Draws a 10×9 glyph on a translucent white background (alpha 96), with a triangle and an
		/// underline in the pen's colour.
		/// </summary>
		internal static Bitmap DrawConditionPopup(Pen colorPen)
		{
			Bitmap bmp = new Bitmap(10, 9, PixelFormat.Format32bppPArgb);
			using (Graphics glass = Graphics.FromImage(bmp))
			{
				var Pen = new SolidBrush(Color.FromArgb(96, Color.White));
				glass.FillRectangle(Pen, 0, 0, 11, 9);
				glass.InterpolationMode = InterpolationMode.Bicubic;
				glass.FillPolygon(colorPen.Brush, new Point[] { new Point(1, 2), new Point(5, 6), new Point(9, 2) });
				glass.DrawLine(colorPen, 1, 7, 8, 7);
			}
			return bmp;
		}

		private void VScroll(object sender, ScrollEventArgs e)
		{
			// Focus is taken back from the scroll bar so that the cube keeps it.
			if (!Focused)
				Focus();
			// Repaints only when the position actually changed.
			if (vScrollValue != e.NewValue)
			{
				vScrollValue = e.NewValue;
				Refresh();
			}
		}

		private void HScroll(object sender, ScrollEventArgs e)
		{
			if (!Focused)
				Focus();
			if (hScrollValue != e.NewValue)
			{
				hScrollValue = e.NewValue;
				// hScrollValue counts measure columns, so dividing by measureCountHoriz gives the
				// matrix position. With 3 measures per cell, value 7 gives position 2.
				// measureCountHoriz must be nonzero. When the position leaves
				// leftMatrixRange..rightMatrixRange, CreateMatrixScroll runs.
				int matrixPos = hScrollValue / measureCountHoriz;
				if (matrixPos < leftMatrixRange || matrixPos > rightMatrixRange)
				{
					CreateMatrixScroll();
				}
				Refresh();
			}
		}

		internal int RowSize
		{
			get { return rowSize; }
			set
			{
				// Row height is clamped to the range BMP_SIZE to 52.
				if (value < BMP_SIZE) value = BMP_SIZE;
				else if (value > 52) value = 52;
				rowSize = value;
				rowInnerSize = value - 1;
				// Each gap is half the spare height and never negative. For example, rowSize 19
				// with a 13-pixel header font gives navigatorTextGap (19 − 13) >> 1 = 3.
				navigatorGap = rowSize - BMP_SIZE - 1;
				navigatorGap = navigatorGap < 0 ? 0 : navigatorGap >> 1;
				navigatorTextGap = rowSize - headerFont.Height;
				navigatorTextGap = navigatorTextGap < 0 ? 0 : navigatorTextGap >> 1;
				// Integer division counts only whole rows that fit.
				visibledRows = Height / rowSize;
				// Header band height: maximalVertical rows, plus 2 + measureHierarchyDepth rows
				// when measures run in columns. With 2, depth 1 and rowSize 19, that is (2 + 3) ×
				// 19 = 95 pixels.
				cubeOffsetY = (maximalVertical + (showMeasureInColumn ? 2 + measureHierarchyDepth : 0)) * rowSize;
			}
		}

		private void CalculateDefaults()
		{
			// Applies only while measures are stacked in rows.
			if (currentMeasure != null && !showMeasureInColumn)
			{
				if (defaultHorizontalSize == 80)
				{
					for (int i = 0; i < cubeDocument.measureCount; i++)
					{
						CubeColumn c = cubeDocument.cubeColumn[cubeDocument.measureColumn[i]];
						int measurement = c.Width;
						if (measurement > defaultHorizontalSize)
							defaultHorizontalSize = measurement;

						// The needed caption width is the text plus an indent of (Level+1) ×
						// (BMP_SIZE+3) + 4, so a level-0 caption needs its text width plus
						// BMP_SIZE + 7.
						measurement = TextRenderer.MeasureText(c.ToString(), headerFont).Width;
						measurement += (c.Level + 1) * (BMP_SIZE + 3) + 4;
						if (measurement > defaultVerticalSize)
							defaultVerticalSize = measurement;
					}
					if (defaultVerticalSize > 400)
						defaultVerticalSize = 400;
				}
			}
		}

		#region Managed part
		public bool ShowMeasureInColumn
		{
			get { return showMeasureInColumn; }
			set
			{
				showMeasureInColumn = value;
				if (currentMeasure != null)
				{
					// The cursor is saved before the layout changes so it can be restored once the
					// scroll values are converted.
					PrepareCursorToRestore();
					CalculateDefaults();
					// Measures take either extra columns or extra rows per cell, and the other
					// direction gets a factor of 1.
					measureCountHoriz = (int)(showMeasureInColumn ? measureCount : 1);
					measureCountVert = (int)(showMeasureInColumn ? 1 : measureCount);
					ComputeFold();
					cubeOffsetY = (maximalVertical + (showMeasureInColumn ? 2 + measureHierarchyDepth : 0)) * rowSize;
					// SetScrolls runs first so the new Maximum is in place before Value is
					// assigned, because setting ScrollBar.Value outside Minimum..Maximum throws.
					SetScrolls();
					// Positions are rescaled between units. With 4 measures, switching to columns
					// turns vertical value 12 into 3 and horizontal value 3 into 12.
					if (showMeasureInColumn) vScrollValue /= measureCount;
					else vScrollValue *= measureCount;
					vScroll.Value = vScrollValue;
					if (showMeasureInColumn) hScrollValue *= measureCount;
					else hScrollValue /= measureCount;
					hScroll.Value = hScrollValue;
					// The saved cursor remainders swap axes along with the measures.
					int tmp = saveVCursorModulo;
					saveVCursorModulo = saveHCursorModulo;
					saveHCursorModulo = tmp;
					RestoreCursorPosition();
				}
			}
		}

		private void SetScrolls()
		{
			// Visible data rows are the visible rows minus the header rows (maximalVertical plus 3
			// + depth when measures are in columns, otherwise 1), with a floor of 1.
			int visibledRowCount = this.visibledRows - maximalVertical - (showMeasureInColumn ? 3 + measureHierarchyDepth : 1);
			if (visibledRowCount <= 0) visibledRowCount = 1;
			// A ScrollBar's highest reachable Value is Maximum − LargeChange + 1, so the −2 makes
			// the last start position count − 1. With 100 rows and 20 visible, Maximum is 118 and
			// values run from 0 to 99.
			vScroll.Maximum = vScrollCount * measureCountVert + visibledRowCount - 2;
			vScroll.LargeChange = (int)visibledRowCount;
			// The current hScroll.LargeChange is used unchanged, and the result is kept at 0 or
			// above.
			int maximum = (int)(measureCountHoriz * hScrollCount + hScroll.LargeChange - 2);
			if (maximum < 0) maximum = 0;
			hScroll.Maximum = maximum;
		}

		/// <summary>
		/// Sums column widths to fill columnPosition for levels 0 to maximalHorizontal inclusive.
		/// The total becomes cubeOffsetX, where data cells begin. With widths 100 and 60 and
		/// maximalHorizontal 1, the edges are 0 and 100 and the offset is 160. Stacked measures add
		/// one more column of defaultVerticalSize.
		/// </summary>
		internal void ComputeFold()
		{
			CubeColumn exploredColumn;
			int pos = 0;
			for (int i = 0; i <= maximalHorizontal; i++)
			{
				exploredColumn = this.cubeDocument.cubeColumn[cubeDocument.horizontalColumn[i]];
				columnPosition[i] = pos;
				pos += exploredColumn.Width;
			}
			if (showMeasureInColumn)
			{
				// With no horizontal headers the summed width is discarded: the offset becomes 0
				// here, or defaultVerticalSize in the stacked branch with columnPosition[1] = 0.
				if (cubeDocument.horizontalCount == 0) pos = 0;
			}
			else
			{
				if (cubeDocument.horizontalCount == 0)
				{
					columnPosition[1] = 0;
					pos = defaultVerticalSize;
				}
				else
				{
					columnPosition[maximalHorizontal + 1] = pos;
					pos += this.defaultVerticalSize;
				}
			}
			this.cubeOffsetX = pos;
		}

		/// <summary>
		/// Returns the first index from maximalHorizontal up to columnPositionCount whose edge is
		/// at or right of position, or columnPositionCount if none is. With edges 0, 100 and 160
		/// and maximalHorizontal 1, position 120 returns 2.
		/// </summary>
		private int GetHorizontalIndex(int position)
		{
			for (int i = maximalHorizontal; i < columnPositionCount; i++)
			{
				if (position <= columnPosition[i])
				{
					return i;
				}
			}
			return columnPositionCount;
		}
		#endregion
	}
}
