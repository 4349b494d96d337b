/*
 * Handles the grid mode of the Cube control: pointer hover, header selection, keyboard navigation,
 * cursor save and restore, disposal and dimension context lookup. OnMouseMove works out
 * column-resize state and the pointer shape, then calls CreateToolTip for the cell under the
 * mouse. Clicks on header items go through the Add*ToQueue methods into the shared selectedQueue,
 * tagged by selectedQueueLevel, which the Check*Queue methods read back to decide highlighting.
 * Arrow and page keys reach MoveCursor or MoveScroll, which keep the cursor and scroll values in
 * range and rebuild matrixScroll when the view leaves it. RestoreCursorPosition depends on the
 * save* fields that PrepareCursorToRestore fills, so Prepare must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Resources;
using System.Linq;
using CyraVex.DataEngine;
using CyraVex.Rendering;
using CyraVex.Resources;
using CyraVex.Renderer.Chart;
using System.ComponentModel.Design;


namespace CyraVex.Controls.Cube
{
	public partial class Cube: Control, IChartDataModel, IChartLevelOrder
	{
		#region Members

		/// <summary>
		/// Builds the tooltip text for the cell or measure header under the mouse and returns the
		/// pointer to show, which is either the one passed in or Hand for link-like text. The
		/// ToolTip is created lazily on first use and reused after that.
		/// </summary>
		private System.Windows.Forms.Cursor CreateToolTip(System.Windows.Forms.Cursor cursor)
		{
			if (chartToolTip == null)
			{
				chartToolTip = new ToolTip();
				// AutoPopDelay is in milliseconds, so Int16.MaxValue keeps a tip on screen for
				// about 32.7 seconds.
				chartToolTip.AutoPopDelay = Int16.MaxValue;
			}
			// Outside the data and measure regions, title and caption stay empty, so entering such
			// a cell clears the tooltip.
			string title = String.Empty;
			string caption = String.Empty;
			if (mouseRegion == MouseRegion.mouseData || mouseRegion == MouseRegion.mouseMeasure)
			{
				// Finds which measure the pointer is over. With measures in columns it takes the
				// absolute data column modulo measureCountHoriz; otherwise it takes the absolute
				// row modulo measureCountVert. Example: hScrollValue 4, mouseColumn 5,
				// maximalHorizontal 1, measureCountHoriz 3 gives 4 + (5 - 2) = 7, and 7 % 3 = 1.
				var mesureColumnIndex = showMeasureInColumn ? (hScrollValue + (mouseColumn - (maximalHorizontal + 1))) % measureCountHoriz : (mouseRow + vScrollValue) % measureCountVert;
				CubeColumn cubeColumn = cubeDocument.cubeColumn[this.measureHierarchy[mesureColumnIndex]];
				var column = cubeColumn.Column;
				switch(mouseRegion)
				{
					case MouseRegion.mouseData:
						if (column.DataType == ColumnBase.ColumnType.type_String)
						{
							// Converts the screen cell into an index in matrixScroll. Each column
							// group holds vScrollCount entries and groups are counted from
							// leftMatrixRange. Example: hScrollValue 0, mouseColumn 4,
							// maximalHorizontal 1, measures in columns, one measure and
							// leftMatrixRange 0 give hOffset (0 + 4 - 1 - 1) / 1 - 0 = 2.
							int hOffset = (hScrollValue + mouseColumn - maximalHorizontal - (showMeasureInColumn ? 1 : 2)) / measureCountHoriz - leftMatrixRange;
							int vOffset = vScrollCount * hOffset + (mouseRow + vScrollValue) / this.measureCountVert;
							// A negative start means the cell has no row range, so the method
							// returns early and the current tooltip and its tag stay as they are.
							int startIndex = matrixScroll[vOffset];
							if (startIndex < 0)
								return cursor;
							// The row range ends at the next non-negative entry; negative entries
							// in between are skipped.
							int endIndex = matrixScroll[++vOffset];
							while (endIndex < 0)
								endIndex = matrixScroll[++vOffset];
							
							string sourceText = column.AggregateForString(currentMeasure.Index, startIndex, endIndex, cubeColumn.Aggregation);
							// Long aggregated text is cut to 2000 characters before measuring and
							// dictionary lookup.
							if (sourceText.Length > 2000)
								sourceText = sourceText.Substring(0, 2000) + "\n...";
							
							if (column.Dictionary != null)
								sourceText = column.Dictionary.GetDescription(sourceText);
							
							if(column.Formula != null)
							{
								//Проверяем является ли формула URL-ссылкой
								if (sourceText.Length > 10 && sourceText.IndexOf("://", 3, 7, StringComparison.Ordinal) > 2  && cursor == System.Windows.Forms.Cursors.Default)
									cursor = System.Windows.Forms.Cursors.Hand;
							}
							
							// The cell width comes from the gap between adjacent entries of
							// columnPosition.
							int columnWidth = columnPosition[mouseColumn + 1] - columnPosition[mouseColumn];
							
							//Выводим тултип, только если текст не влазит в ячейку.
							Size textSize = TextRenderer.MeasureText(sourceText, cellFont, new Size(0,0), TextFormatFlags.Default);
							//Не хочется расширять слишком высоко ячейку по вертикали
							if (textSize.Width >= columnWidth || textSize.Height > 22) {

								// Captions longer than 80 characters go through SplitLine before
								// display.
								caption = sourceText.Length > 80 ? SplitLine(sourceText) : sourceText;
							}
						}
						break;
					case MouseRegion.mouseMeasure:
						// On a measure header the title is the column itself and the caption is
						// its description from the document data.
						title = column.ToString();
						caption = cubeDocument.Data.Descriptions.GetDescription(column.Name);
						break;
				}
			}

			// Packs region, row and column into one int: region from bit 27, row from bit 8,
			// column in the low bits. Example: region 1, row 2, column 3 gives 134217728 ^ 512 ^ 3
			// = 134218243. The tooltip is reset only when this tag differs from the stored Tag,
			// which starts out null and so never matches at first.
			int toolTipTag = ((int)mouseRegion << 27) ^ (mouseRow << 8) ^ mouseColumn;
			if (!toolTipTag.Equals(chartToolTip.Tag))
			{
				chartToolTip.ToolTipTitle = title;
				chartToolTip.SetToolTip(this, caption);
				chartToolTip.Tag = toolTipTag;
			}

			return cursor;
		}

		/// <summary>
		/// Drives hover behaviour. Chart mode hands off to ChartMouseMove. In grid mode the method
		/// shows PanWest over the glass strip, tracks an active column drag, or otherwise works out
		/// the resize hot zones and header buttons before asking CreateToolTip for the final
		/// pointer.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			//Если не выбрана ни одна мера или нет результирующих строк, то мышью ничего не делаем
			if (currentMeasure == null || currentMeasure.EnabledRows <= 0)
				return;

			if (ControlType > 0)
				ChartMouseMove(e);
			else
			{
				// The glass bitmap sits at the right edge of the visible area, so PanWest appears
				// once the pointer plus the bitmap width reaches visibleWidth.
				if (glassVisible && e.X + glassBitmap.Width >= visibleWidth)
					Cursor = System.Windows.Forms.Cursors.PanWest;
				else
				{
					// During a left-button drag the resize line follows the mouse, but it stays at
					// least MINIMAL_COL_SIZE to the right of the resized column's left edge.
					// Refresh repaints the line.
					if (resizeMouseState == ResizeMouseState.WithinResize && e.Button == MouseButtons.Left)
					{
						if (resizeAbsolutePosition + MINIMAL_COL_SIZE < e.X)
							resizeActualPosition = e.X;
						else
							resizeActualPosition = resizeAbsolutePosition + MINIMAL_COL_SIZE;
						Refresh();
					}
					else
					{
						// Any move that is not a drag clears the resize state first; the checks
						// below can set PrepareResize again.
						resizeMouseState = ResizeMouseState.NoResize;
						System.Windows.Forms.Cursor tmpCursor = System.Windows.Forms.Cursors.Default;
						if (SetMousePosition(e.X, e.Y))
						{
							// Column borders respond only below the horizontal header rows. The
							// borders at mouseColumn and the next column are tested, and
							// mouseColumn 0 is raised to 1 so that i - 1 never drops below 0. A
							// border at offset 100 reacts for X from 97 to 101. The column left of
							// the border becomes resizeIndexCubeColumn, and its left edge becomes
							// the drag clamp used above.
							if (e.Y > this.maximalVertical * this.rowSize)
							{
								var mouseColumnIndex = mouseColumn > 0 ? mouseColumn : 1;
								
								for (int i = mouseColumnIndex; i <= mouseColumnIndex + 1; i++) //Saving index in cube column when mouse pointed between columns to resize
								{
									int offset = columnPosition[i];
									if (e.X + 3 >= offset && e.X + 3 < offset + 5)
									{
										
										tmpCursor = System.Windows.Forms.Cursors.VSplit;
										resizeActualPosition = offset;
										resizeAbsolutePosition = columnPosition[resizeIndexCubeColumn = i - 1];
										resizeMouseState = ResizeMouseState.PrepareResize;
									}
								}
							}
							
							
							
							if (showMeasureInColumn)
							{
								// The strip between the horizontal headers and cubeOffsetY holds
								// the header rows. Its bottom 13 pixels, over the first BMP_SIZE
								// pixels of a column, act as a button. That shows Hand and cancels
								// any resize prepared above.
								if (e.Y <= cubeOffsetY && e.Y > maximalVertical * rowSize) //Here we interact with two header rows with context buttons showing method of data dissaggregation
								{
									bool headerButtonPlace = e.Y >= cubeOffsetY - 13;
									int i = 0;
									int horizontalMouseOffset = e.X;
									for (; i < columnPositionCount; i++)
									{
										int startOffset = columnPosition[i];
										if (horizontalMouseOffset >= startOffset && horizontalMouseOffset <= columnPosition[i + 1])
										{
											if (headerButtonPlace && horizontalMouseOffset <= startOffset + BMP_SIZE)
											{
												tmpCursor = System.Windows.Forms.Cursors.Hand;
												resizeMouseState = ResizeMouseState.NoResize;
											}
											break;
										}
									}
								}
								
								
							}
							else //Here we interact with row headers with context buttons showing method of data dissaggregation
								if (e.X <= cubeOffsetX && e.X > columnPosition[maximalHorizontal+1])
								{
									// With measures in rows, the button sits in the bottom 9
									// pixels of each row header and within BMP_SIZE of
									// cubeOffsetX. Example: rowSize 20 makes in-row offsets 11 to
									// 19 active.
									int verticalMouseOffset = (int)(e.Y - cubeOffsetY);
									int verticalMouseValueOffset = verticalMouseOffset % rowSize;
									if (verticalMouseValueOffset >= rowSize - 9)
									{
										if (e.X + BMP_SIZE > cubeOffsetX)
										{
											tmpCursor = System.Windows.Forms.Cursors.Hand;
											resizeMouseState = ResizeMouseState.NoResize;
										}
									}
								}
						}
						
						// The tooltip step can still change Default to Hand. Cursor is assigned
						// only when it actually changes.
						tmpCursor = CreateToolTip(tmpCursor);

						if (Cursor != tmpCursor) Cursor = tmpCursor;
					}
				}
			}
		}

		/// <summary>
		/// Добавление объекта в очередь
		/// </summary>
		/// <param name="level">Уровень иерархии</param>
		/// <param name="element">Объект для добавления</param>
		/// <param name="rightClick">Была ли нажата правая кнопка мыши</param>
		/// <returns>Второй раз объект попал в очередь</returns>
		private bool AddToQueue(int level, object element, bool rightClick)
		{
			// doubleMouseTime is updated on every call, including level changes, so a double click
			// needs two calls at the same level on an equal element. DOUBLE_DEFINITION is compared
			// against a difference of DateTime ticks, which are 100 ns each.
			long lastTime = this.doubleMouseTime;
			this.doubleMouseTime = DateTime.UtcNow.Ticks;
			//Если мы выбрали объект иного уровня, чем был выбран до этого, то добавляем в новую иерархию
			if (level != this.selectedQueueLevel)
			{
				this.lastSelectedElement = element;
				this.selectedQueueLevel = level;
				this.selectedQueue.Clear();
				this.selectedQueue.Add(element);
				return false;
			}

			//Если была нажата правая кнопка и этот элемент не в выделеной иерархии, то вычищаем иерархию
			if (rightClick)
			{
				// A right click on an element that is already selected leaves a multi-selection
				// intact.
				if (!this.selectedQueue.Contains(element))
				{
					this.selectedQueue.Clear();
					this.selectedQueue.Add(element);
				}
			}
			//Если клавиша Ctrl не была нажата, то добавляем в очередь только выделеный объект
			else if ((ModifierKeys & Keys.Control) == Keys.Control)
			{
				// Holding Ctrl toggles the element in the selection instead of replacing it.
				if (this.selectedQueue.Contains(element))
					this.selectedQueue.Remove(element);
				else
					this.selectedQueue.Add(element);
			}
			else
			{
				this.selectedQueue.Clear();
				this.selectedQueue.Add(element);
			}

			//Если двойное нажатие на объект, то отмечаем это как двойное
			if (element.Equals(this.lastSelectedElement) && (this.doubleMouseTime - lastTime < DOUBLE_DEFINITION))
				return true;

			//Запоминаем последний выделенный объект
			this.lastSelectedElement = element;
			// lastSelectedElement is not updated after a double, so a third quick click on the
			// same element also reports true.
			return false;
		}

		/// <summary>
		/// Добавление в горизоньтальную навигацию
		/// </summary>
		/// <param name="level">Уровень в столбце</param>
		/// <param name="objectNumber">Номер строки в массиве данных</param>
		/// <param name="rightClick">Была ли нажата правая кнопка мыши</param>
		private void AddHorizontalToQueue(int level, int objectNumber, bool rightClick)
		{
			// Non-negative vColumnScroll entries are data rows, and the column value at that row
			// becomes the element, so equal values on different rows select together. Negative
			// entries are queued as the boxed int code itself.
			int inputObject = this.vColumnScroll[objectNumber];
			object element = null;
			
			if (inputObject >= 0)
				switch (this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.DataType)
				{
					case ColumnBase.ColumnType.type_Int32:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.integerData[inputObject];
						break;
					case ColumnBase.ColumnType.type_String:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.stringData[inputObject];
						break;
					case ColumnBase.ColumnType.type_Double:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.doubleData[inputObject].Value;
						break;
					case ColumnBase.ColumnType.type_Decimal:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.decimalData[inputObject].Value;
						break;
				}
			else
				element = inputObject;

			// OnColumnClick fires only for a double click, and it receives the horizontal column
			// id of that level.
			bool isCondition = this.AddToQueue(level, element, rightClick);
			if ((this.OnColumnClick != null) && isCondition)
				this.OnColumnClick(this.cubeDocument.horizontalColumn[level]);
		}

		/// <summary>
		/// Проверка на выбранность в горизонтальной навигации
		/// </summary>
		/// <param name="level">Уровень в столбце</param>
		/// <param name="objectNumber">Номер объекта в навигации</param>
		/// <returns>Если объект нужно выделить, то 1, иначе -1</returns>
		private int CheckHorizontalQueue(int level, int objectNumber)
		{
			//Если уровень совпадает с выделенной иерархией
			if (level == this.selectedQueueLevel)
			{
				// Negative codes above -1024 * level - 513 are compared directly, matching what
				// AddHorizontalToQueue stores. At level 1 that limit is -1537, so -1000 is
				// compared directly. Lower codes walk back to the previous non-negative entry and
				// use that row's value.
				int inputObject = this.vColumnScroll[objectNumber];
				if (inputObject < 0)
				{
					if (inputObject > -1024 * level - 513)
						return this.selectedQueue.Contains(inputObject) ? 1 : -1;
					//Если объект в навигации является ссылкой, то находим строку, на которую он ссылается
					while (inputObject < 0)
						inputObject = this.vColumnScroll[--objectNumber];
				}
				// selectedQueue.Contains uses Equals on boxed values, so an element matches only
				// when both its type and its value agree with the stored one.
				object element = null;
				switch (this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.DataType)
				{
					//По типам выясняем есть ли данный объект в выделенной очереди объектов и в случае наличия выставляем нужно выделять ячейку
					case ColumnBase.ColumnType.type_Int32:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.integerData[inputObject];
						break;
					case ColumnBase.ColumnType.type_String:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.stringData[inputObject];
						break;
					case ColumnBase.ColumnType.type_Double:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.doubleData[inputObject].Value;
						break;
					case ColumnBase.ColumnType.type_Decimal:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]].Column.decimalData[inputObject].Value;
						break;
				}
				return this.selectedQueue.Contains(element) ? 1 : -1;
			}
			return -1;
		}

		/// <summary>
		/// Добавление в вертикальную навигацию
		/// </summary>
		/// <param name="level">Уровень в столбце</param>
		/// <param name="objectNumber">Номер строки в массиве данных</param>
		/// <param name="rightClick">Была ли нажата правая кнопка мыши</param>
		private void AddVerticalToQueue(int level, int objectNumber, bool rightClick)
		{
			// Unlike the horizontal case, objectNumber here is used directly as the data row, with
			// no scroll lookup.
			object element = null;
			switch (this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.DataType)
			{
				case ColumnBase.ColumnType.type_Int32:
					element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.integerData[objectNumber];
					break;
				case ColumnBase.ColumnType.type_String:
					element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.stringData[objectNumber];
					break;
				case ColumnBase.ColumnType.type_Double:
					element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.doubleData[objectNumber].Value;
					break;
				case ColumnBase.ColumnType.type_Decimal:
					element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.decimalData[objectNumber].Value;
					break;
			}

			//Вертикальное пересечение не влияет на уровни горизонтали, по этому увеличиваем иерархию
			level += VERT_HORIZ_SPLITER;
			// Adding VERT_HORIZ_SPLITER keeps vertical selections at levels apart from horizontal
			// ones. The callback subtracts it again to find the column.
			bool isDouble = this.AddToQueue(level, element, rightClick);
			if ((this.OnColumnClick != null) && isDouble)
				this.OnColumnClick(this.cubeDocument.verticalColumn[level - VERT_HORIZ_SPLITER]);
		}

		/// <summary>
		/// Проверка на выбранность в вертикальной навигации
		/// </summary>
		/// <param name="level">Уровень в иерархии</param>
		/// <param name="objectNumber">Номер объекта в навигации</param>
		/// <returns>Если нужно выделить, то 1, иначе -1</returns>
		private int CheckVerticalQueue(int level, int objectNumber)
		{
			//Если уровень совпадает с выделенной иерархией
			if ((level + VERT_HORIZ_SPLITER) == this.selectedQueueLevel)
			{
				//Так как объектом может быть сылка на другую строку, то получаем номер этой строки
				objectNumber = this.currentMeasure.Index[this.hColumnScroll[objectNumber]];
				object element = null;
				// This check maps objectNumber through hColumnScroll and currentMeasure.Index
				// before reading the column, whereas AddVerticalToQueue reads objectNumber
				// directly.
				switch (this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.DataType)
				{
					//По типам выясняем есть ли данный объект в выделенной очереди объектов и в случае наличия выставляем нужно выделять строку
					case ColumnBase.ColumnType.type_Int32:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.integerData[objectNumber];
						break;
					case ColumnBase.ColumnType.type_Double:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.doubleData[objectNumber].Value;
						break;
					case ColumnBase.ColumnType.type_String:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.stringData[objectNumber];
						break;
					case ColumnBase.ColumnType.type_Decimal:
						element = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[level]].Column.decimalData[objectNumber].Value;
						break;
				}
				return this.selectedQueue.Contains(element) ? 1 : -1;
			}
			return -1;
		}

		/// <summary>
		/// Добавление в иерархию меры
		/// </summary>
		/// <param name="level">Уровень иерархии</param>
		/// <param name="objectNumber">Номер в иерархии меры</param>
		/// <param name="rightClick">Была ли нажата правая кнопка мыши</param>
		private void AddMeasureToQueue(int level, int objectNumber, bool rightClick)
		{
			// The queued element is the boxed position in measureHierarchy. Level is passed on
			// unchanged, unlike the vertical offset. OnMeasureClick receives the measure column at
			// that position.
			bool isCondition = this.AddToQueue(level, objectNumber, rightClick);
			if ((this.OnMeasureClick != null) && isCondition)
				this.OnMeasureClick(this.measureHierarchy[objectNumber]);
		}

		/// <summary>
		/// Проверка на выделение меры
		/// </summary>
		/// <param name="level">Уровень</param>
		/// <param name="objectNumber">Номер иерархии меры</param>
		private int CheckMeasureQueue(int level, int objectNumber)
		{
			//Если уровень выделения совпадает с текущим
			if (level == this.selectedQueueLevel)
			{
				// Contains matches the boxed int that AddMeasureToQueue stored for the same
				// position.
				if (this.selectedQueue.Contains(objectNumber))
					return 1;
			}
			return -1;
		}

		/// <summary>
		/// Двигаем один из скроллов курсора
		/// </summary>
		/// <param name="scroll">Скролл, которым будем двигать</param>
		/// <param name="value">Индекс</param>
		/// <param name="step">Шаг</param>
		private void MoveScroll(System.Windows.Forms.ScrollBar scroll, ref int value, int step)
		{
			// Updates the caller's field by reference, then clamps it to 0 at the bottom and to
			// Maximum - LargeChange + 1 at the top. Example: Maximum 100, LargeChange 10 and a
			// request of 95 give 91. The control repaints only when the scroll bar's Value really
			// changes.
			value = value + step;
			if (value < 0)
				value = 0;
			else if (value > scroll.Maximum - scroll.LargeChange)
				value = scroll.Maximum - scroll.LargeChange + 1;
			if (scroll.Value != value)
			{
				scroll.Value = value;
				Refresh();
			}
		}


		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if(ControlType > 0)
				ChartMouseWheel(e);
			else
			{
			    if(!Focused) Focus();
				// A standard wheel notch of 120 becomes 3 rows. The sign is flipped so that
				// turning the wheel forward scrolls up. Focus is taken first so arrow keys work
				// afterwards.
				this.MoveScroll(this.vScroll, ref this.vScrollValue, -(e.Delta / 40));
				base.OnMouseWheel(e);
			}
		}

		/// <summary>
		/// cursorHPosition counts rows and follows vScroll, while cursorVPosition counts data
		/// columns and follows hScroll; the step parameters are named after those fields. Both
		/// positions are clamped first. Example: hScrollCount 4 and measureCountHoriz 2 limit
		/// cursorVPosition to 7.
		/// </summary>
		private void MoveCursor(int verticalStep, int horizontalStep)
		{
			if(this.currentMeasure.EnabledRows <=0)
				return;
			this.cursorHPosition += horizontalStep;
			this.cursorVPosition += verticalStep;
			//Ставим курсор за ограниченые пределы
			if (this.cursorVPosition < 0)
				this.cursorVPosition = 0;
			if (this.cursorVPosition >= this.hScrollCount * (this.measureCountHoriz))
				this.cursorVPosition = this.hScrollCount * (this.measureCountHoriz) - 1;
			if (this.cursorHPosition < 0)
				this.cursorHPosition = 0;
			if (this.cursorHPosition >= this.vScrollCount * (this.measureCountVert))
				this.cursorHPosition = this.vScrollCount * (this.measureCountVert) - 1;
			//Подстраиваем скроллы под положение курсора
			int temporary;
			// If the cursor row is above the view, the view scrolls to it. If it is below, the
			// view scrolls so the cursor becomes the last visible row. Example: vScrollValue 10,
			// LargeChange 20 and cursor 32 give 10 + 22 - 20 + 1 = 13.
			temporary = this.cursorHPosition - this.vScrollValue;
			if (temporary < 0)
			{
				this.vScrollValue = temporary + this.vScrollValue;
				this.vScroll.Value = this.vScrollValue;
			}
			else if (temporary >= this.vScroll.LargeChange)
			{
				this.vScrollValue = this.vScrollValue + temporary - this.vScroll.LargeChange + 1;
				this.vScroll.Value = this.vScrollValue;
			}
			// A cursor left of the view becomes the first column. Past the laid-out columns, the
			// method subtracts column widths backwards from the cursor until the free width runs
			// out. Example: 300 pixels free, columns 100 wide, cursor 10: the loop stops at
			// temporary 6, and 10 - 6 = 4, so hScrollValue becomes 8 and columns 8 to 10 show.
			temporary = this.cursorVPosition - this.hScrollValue;
			if (temporary < 0)
			{
				this.hScrollValue = temporary + this.hScrollValue;
			}
			else if (temporary >= this.columnPositionCount - (this.maximalHorizontal) - 1)
			{
				int tmpWidth = this.Width - SCROLL_SIZE - (int)this.cubeOffsetX; //Space for visible columns in cube document
				temporary = cursorVPosition;
				for (; temporary > 0 && tmpWidth >= 0; temporary--)
				{
					if(this.showMeasureInColumn)
					{
						int tmpMeasure = measureHierarchy[temporary % this.measureCountHoriz];
						tmpWidth -= this.cubeDocument.cubeColumn[tmpMeasure].Width;
					}
					else
						tmpWidth -= defaultHorizontalSize;
				}
					
				hScrollValue = temporary + ((cursorVPosition - temporary == 1) ? 1 : 2);
			}
			else
			{
				// tmpWidth is how far the edge at columnPosition[temporary + maximalHorizontal +
				// 2] passes the visible width. While it is positive, the view shifts right one
				// column at a time, subtracting each width, but never past the cursor.
				int tmpWidth = this.columnPosition[temporary + (this.maximalHorizontal) + 2] - this.Width + SCROLL_SIZE;
				if (tmpWidth > 0)
				{
					while (tmpWidth >= 0 && hScrollValue < this.cursorVPosition)
					{
						this.hScrollValue++;
						if(this.showMeasureInColumn)
						{
							int tmpMeasure = measureHierarchy[hScrollValue % this.measureCountHoriz];
							tmpWidth -= this.cubeDocument.cubeColumn[tmpMeasure].Width;
						}
						else
							tmpWidth -= defaultHorizontalSize;
					}
				}	
			}
				
			
			this.hScroll.Value = this.hScrollValue;
			//Если сдвинулись за пределы матрицы, то формируем её по новой
			int tmpLevel = this.hScrollValue / this.measureCountHoriz;
			// matrixScroll covers only column groups leftMatrixRange to rightMatrixRange, and
			// CreateToolTip and SelectEditedRegion index it relative to leftMatrixRange. It is
			// therefore rebuilt before repainting when the first visible group falls outside that
			// range.
			if (tmpLevel < this.leftMatrixRange || tmpLevel > this.rightMatrixRange)
				this.CreateMatrixScroll();
			this.Refresh();
		}

		#region UndoRedo functions

		/// <summary>
		/// Saves the cursor independently of the current layout: the data row behind each axis, the
		/// measure position as a modulo, and a level equal to the bit length of the row's
		/// navigationTable part, capped at the maximal depth. Example: low bits 0b101 give level 3.
		/// A negative position means there is no cursor on that axis, and it is skipped.
		/// </summary>
		internal void PrepareCursorToRestore()
		{
			if (this.cursorVPosition >= 0)
			{
				this.saveVCursorRaw = this.currentMeasure.Index[this.hColumnScroll[this.cursorVPosition / this.measureCountHoriz]];
				this.saveVCursorModulo = this.cursorVPosition % this.measureCountHoriz;
				this.saveVCursorLevel = 0;
				for (int i = this.navigationTable[this.saveVCursorRaw] & MASK_SECOND_DIM; i != 0; i >>= 1)
					this.saveVCursorLevel++;
				if (this.saveVCursorLevel > this.maximalVertical)
					this.saveVCursorLevel = this.maximalVertical;
			}
			if (this.cursorHPosition >= 0)
			{
				// The horizontal part of a navigationTable entry is read from its upper 16 bits,
				// and the vertical part from the bits kept by MASK_SECOND_DIM.
				this.saveHCursorRaw = this.vColumnScroll[this.CorrectSummaryPosition(this.cursorHPosition / this.measureCountVert + 1)];
				this.saveHCursorModulo = this.cursorHPosition % this.measureCountVert;
				this.saveHCursorLevel = 0;
				for (int i = this.navigationTable[this.saveHCursorRaw] >> 16; i != 0; i >>= 1)
					this.saveHCursorLevel++;
				if (this.saveHCursorLevel > this.maximalHorizontal)
					this.saveHCursorLevel = this.maximalHorizontal;
			}
		}

		/// <summary>
		/// Rebuilds the cursor from the saved data rows. Each block refills contextColumn and
		/// contextType for levels up to the saved level immediately before its own FindRow or
		/// FindColumn call, so the two blocks do not interfere. A saved modulo beyond the current
		/// measure count is clamped to the last measure: saved 3 with measureCountVert 2 gives 1.
		/// </summary>
		internal void RestoreCursorPosition()
		{
			if (this.cursorHPosition >= 0)
			{
				for (int i = 0; i <= this.saveHCursorLevel; i++)
				{
					this.contextType[i] = (this.contextColumn[i] = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[i]].Column).DataType;
				}
				if (this.saveHCursorModulo >= this.measureCountVert)
					this.saveHCursorModulo = this.measureCountVert - 1;
				this.cursorHPosition = (this.FindRow(this.saveHCursorRaw, this.saveHCursorLevel) * this.measureCountVert) + this.saveHCursorModulo;
			}
			if (this.cursorVPosition >= 0)
			{
				for (int i = 0; i <= this.saveVCursorLevel; i++)
				{
					this.contextType[i] = (this.contextColumn[i] = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[i]].Column).DataType;
				}
				if (this.saveVCursorModulo >= this.measureCountHoriz)
					this.saveVCursorModulo = this.measureCountHoriz - 1;
				this.cursorVPosition = (this.FindColumn(this.saveVCursorRaw, this.saveVCursorLevel) * this.measureCountHoriz) + this.saveVCursorModulo;
			}
		}
		#endregion

		/// <summary>
		/// Обработка нажатий на клавиши
		/// </summary>
		/// <param name="keyData">Клавиша</param>
		/// <returns>Удачное распознование</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Ctrl with an arrow or page key scrolls the view without moving the cursor; the plain
			// keys move the cursor. Left and Right change the first MoveCursor argument because
			// cursorVPosition counts columns. Page moves use LargeChange - 1 rows, so one row of
			// the previous page stays visible.
			switch (keyData)
			{
				case Keys.Up | Keys.Control:
					this.MoveScroll(this.vScroll, ref this.vScrollValue, -1);
					break;
				case Keys.Up:
					this.MoveCursor(0, -1);
					break;
				case Keys.Down | Keys.Control:
					this.MoveScroll(this.vScroll, ref this.vScrollValue, 1);
					break;
				case Keys.Down:
					this.MoveCursor(0, 1);
					break;
				case Keys.Right | Keys.Control:
					this.MoveScroll(this.hScroll, ref this.hScrollValue, 1);
					break;
				case Keys.Right:
					this.MoveCursor(1, 0);
					break;
				case Keys.Left | Keys.Control:
					this.MoveScroll(this.hScroll, ref this.hScrollValue, -1);
					break;
				case Keys.Left:
					this.MoveCursor(-1, 0);
					break;
				case Keys.PageUp | Keys.Control:
					this.MoveScroll(this.vScroll, ref this.vScrollValue, -this.vScroll.LargeChange);
					break;
				case Keys.PageUp:
					this.MoveCursor(0, 1-this.vScroll.LargeChange);
					break;
				case Keys.PageDown | Keys.Control:
					this.MoveScroll(this.vScroll, ref this.vScrollValue, this.vScroll.LargeChange);
					break;
				case Keys.PageDown:
					this.MoveCursor(0, this.vScroll.LargeChange - 1);
					break;
				case Keys.Enter:
    			case Keys.F2:
					this.EditCell(char.MaxValue);
					break;
				case Keys.F9:
					// F9 works only when the control sits directly in a CubeDesigner.
					var designer = (this.Parent as CubeDesigner);
					if (designer != null)
						designer.editMode_ButtonClick(null, null);
					break;
				case Keys.Delete:
					this.EditCell(char.MinValue);
					break;
				case Keys.Z | Keys.Control:
					DataUndo();
					break;
				case Keys.Y | Keys.Control:
					DataRedo();
					break;
				case Keys.V | Keys.Control:
					
					// Ctrl+V opens the editor first and pastes only if the editor actually became
					// visible.
					this.EditCell(char.MaxValue);
					if(this.cubeEditor.Visible)
						this.cubeEditor.PasteFromClipboard();
					
					break;
				case Keys.C | Keys.Control:
					this.CopyToClipboard();
					break;

				default:
					// Any other Ctrl chord without Alt is consumed and returns true, so it does
					// not reach base processing. Chords that include Alt are passed on.
					if ((keyData & (Keys.Alt | Keys.Control)) == Keys.Control) break;
					return base.ProcessDialogKey(keyData);
			}
			return true;
		}

		/// <summary>
		/// Обработка нажатий на клавиши символов
		/// </summary>
		/// <param name="charCode">Информация о клавише</param>
		/// <returns>Удачно ли</returns>
		protected override bool ProcessDialogChar(char charCode)
		{
			// Backspace and Escape are consumed with no action. Any other character starts editing
			// only while the editor is hidden. The method always returns true, so characters never
			// reach base processing.
			switch ((Keys)charCode)
			{
				case Keys.Back://Backspace
					break;
				case Keys.Escape:
					break;
				default:
					if (!this.EditorIsVisible)
					{
						this.EditCell(charCode);
					}
					break;
			}
			return true;
		}
		#endregion

		#region Property

		internal Font HeaderFont
		{
			get { return this.headerFont; }
			set
			{
				if (value != null)
				{
					this.headerFont = value;
					// Assigning RowSize its own value runs the property setter again, now with the
					// new font.
					this.RowSize = this.rowSize;
					this.Refresh();
				}
			}
		}

		internal Font CellFont
		{
			get { return this.cellFont; }
			set
			{
				if (value != null)
				{
					this.cellFont = value;
					// XOR toggles the style flag: a plain cell font gives an underlined link font,
					// and a bold cell font gives a regular summary font.
					this.cellFontLink = new Font(this.cellFont, this.cellFont.Style ^ FontStyle.Underline);
					this.summaryFont = new Font(this.cellFont, this.cellFont.Style ^ FontStyle.Bold);
					this.RowSize = this.rowSize;
					this.Refresh();
				}
			}
		}

		internal Brush CellBackBrush
		{
			get { return this.cellBackBrush; }
			set { this.cellBackBrush = value; }
		}

		internal Brush CellForeBrush
		{
			get { return this.cellForeBrush; }
			set { this.cellForeBrush = value; }
		}

		internal Brush FalseCartesianBackBrush
		{
			set { this.falseCartesianBackBrush = value; }
			get { return this.falseCartesianBackBrush; }
		}
		#endregion Property

		void DrawCursor(Graphics canvas)
		{
			// x is the cursor's visible row and y its visible data column. Header rows are
			// excluded from the row limit: maximalVertical plus either 3 + measureHierarchyDepth
			// or 1. y is offset by the header columns to index columnPosition.
			int x = this.cursorHPosition - this.vScrollValue;
			if (x >= 0 && x < this.visibledRows - this.maximalVertical - (this.showMeasureInColumn ? 3 + measureHierarchyDepth : 1))
			{
				int y = this.cursorVPosition - this.hScrollValue;
				if (y >= 0 && y < this.columnPositionCount)
				{
					x *= this.rowSize;
					x += (int)this.cubeOffsetY;
					y = y + (this.maximalHorizontal) + (this.showMeasureInColumn ? 1 : 2);
					int x1Pos = this.columnPosition[y];
					int x2Pos = this.columnPosition[y + 1];
					// Two black rectangles, the second inset by one pixel, draw a 2-pixel border.
					// Example: rowSize 20, cubeOffsetY 60 and visible row 3 put the top at 119.
					Rectangle rect = new Rectangle(x1Pos - 1, x - 1, x2Pos - x1Pos, rowSize);
					canvas.DrawRectangle(Pens.Black, rect);
					rect.Inflate(-1, -1);
					canvas.DrawRectangle(Pens.Black, rect);
				}
			}
		}

		/// <summary>
		/// Сбрасываем состояние изменения размеров столбца.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			// Losing focus cancels a prepared or active column resize and repaints to remove the
			// resize line.
			if(resizeMouseState != ResizeMouseState.NoResize)
			{
				this.resizeMouseState = ResizeMouseState.NoResize;
				this.Refresh();
			}
			base.OnLostFocus(e);
		}

		#region Properties

		private void SetHighliteFlag()
		{
			// Builds highliteFlag with the horizontal part shifted into the upper 16 bits and the
			// vertical part in the lower bits. The vertical part is added only when
			// maximalVertical > 0. This is the same split PrepareCursorToRestore reads from
			// navigationTable.
			this.highliteFlag = Cube.bitFlag[this.maximalHorizontal] - 1;
			this.highliteFlag <<= 16;
			if (this.maximalVertical > 0)
				this.highliteFlag |= bitFlag[this.maximalVertical - 1] - 1;
		}

		public int MaximalHorizontal
		{
			get { return this.maximalHorizontal; }
		}

		public int MaximalVertical
		{
			get { return this.maximalVertical; }
		}

		public int HorizontalScrollCount
		{
			get { return this.hScrollCount; }
		}

		public int VerticalScrollCount
		{
			get { return this.vScrollCount; }
		}

		public int[] HorizontalScroll
		{
			// Returns the control's own array, so changes a caller makes to it affect the control.
			get { return this.hColumnScroll; }
		}

		public int[] VerticalScroll
		{
			get { return this.vColumnScroll; }
		}

		public int[] NavigationTable
		{
			get { return this.navigationTable; }
		}

		public int[] MatrixTable
		{
			get { return this.matrixScroll; }
		}

		public string[] Header
		{
			get { return this.captionNextHeader; }
		}

		public int HorizontalDefaultSize
		{
			get { return this.defaultHorizontalSize; }
		}

		public int VerticalDefaultSize
		{
			get { return this.defaultVerticalSize; }
		}
		#endregion Properties

		#region Dispose()

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Scroll handlers are removed before the scroll bars are taken out of Controls and
				// disposed.
				this.vScroll.Scroll -=  new ScrollEventHandler(this.VScroll);
				Controls.Remove(this.vScroll);
				this.vScroll.Dispose();
				this.hScroll.Scroll -= new ScrollEventHandler(this.HScroll);
				Controls.Remove(this.hScroll);
				this.hScroll.Dispose();
				if(chartToolTip != null)
					chartToolTip.Dispose();
				this.contextData.Opening -= contextData_Opening;
				this.contextData.ItemClicked -= contextData_ItemClicked;
				this.dataManager.Clear();
				this.sliderEditor.Apply = null;
				
				this.editedColumn = null;
				this.cubeEditor.Apply = null;
				this.cubeEditor.Dispose();
				// освобождаем все вспомогательные объекты документа
				this.ClearNavigation();
				this.UndoRedoList = null;
				this.selectedQueue.Clear();
				// Clears the first 16 contextColumn slots, which requires the array to hold at
				// least 16 entries.
				for (int i = 0; i < 16; i++)
					this.contextColumn[i] = null;
				this.selectedElement = null;
				// Отбиваем связь с документом
				this.cubeDocument = null;
				this.currentMeasure = null;

				#region Освобождаем шрифты
				if (this.summaryFont != null)
					this.summaryFont.Dispose();
				if (this.sliderBrush != null)
					this.sliderBrush.Dispose();
				if (this.measureHorizontalFormat != null)
					this.measureHorizontalFormat.Dispose();
				if (this.headerVerticalFormat != null)
					this.headerVerticalFormat.Dispose();
				if (this.resizePen != null)
					this.resizePen.Dispose();
				if (this.glassBitmap != null)
					this.glassBitmap.Dispose();
				if (this.falseCartesianBackBrush != null)
					this.falseCartesianBackBrush.Dispose();
				if (this.cellTextFormat != null)
					this.cellTextFormat.Dispose();
				if (this.cellSelectionBackBrush != null)
					this.cellSelectionBackBrush.Dispose();
				if (this.cellFormat != null)
					this.cellFormat.Dispose();
				if (this.graphics != null)
					this.graphics.Dispose();
				#endregion
			}

			base.Dispose(disposing);
		}
		#endregion


		#region Redactor Column
		/// <summary>
		/// Выбирает редактируемый регион, нужно, чтобы проверить, есть ли вообще выбранный регион для редактирования
		/// </summary>
		/// <returns>Номер колонки меры или -1, если регион не выбран</returns>
		private int SelectEditedRegion()
		{
			// Works out the measure column under the cursor and sets editedRowStart and
			// editedRowStop as a side effect; it returns -1 when the cursor is off screen. The
			// matrix index uses the same layout as in CreateToolTip. Example: measures in columns,
			// measureCountHoriz 2, cursorVPosition 5, leftMatrixRange 1, vScrollCount 10 and
			// cursorHPosition 3 give z = 10 * (2 - 1) + 3 = 13.
			int cubeColumn = -1;
			//Определяем едитируемый регион
			int x = this.cursorHPosition - this.vScrollValue;
			if (x >= 0 && x < this.visibledRows)
			{
				int y = this.cursorVPosition - this.hScrollValue;
				if (y >= 0 && y < this.columnPositionCount)
				{
					int z = 0;
					if (this.showMeasureInColumn)
					{
						cubeColumn = this.measureHierarchy[this.cursorVPosition % this.measureCountHoriz];
						z = this.vScrollCount * ((this.cursorVPosition / this.measureCountHoriz) - this.leftMatrixRange) + this.cursorHPosition;
					}
					else
					{
						cubeColumn = this.measureHierarchy[this.cursorHPosition % this.measureCountVert];
						z = this.vScrollCount * (this.cursorVPosition - this.leftMatrixRange) + (this.cursorHPosition / this.measureCountVert);
					}
					this.editedRowStart = this.matrixScroll[z];
					// The stop row is the next non-negative matrix entry after the start.
					while (this.matrixScroll[++z] < 0) {}
					this.editedRowStop = this.matrixScroll[z];
				}
			}
			return cubeColumn;
		}

		/// <summary>
		/// Collects the distinct integer codes of the dimension. With a column, they come from the
		/// edited region's rows; without one, they are every enabled dimension row from 1 up.
		/// Returns null when no region is under the cursor. If resultDimension is given, the codes
		/// are treated as parent codes and the result lists the IDs of resultDimension rows that
		/// refer to them. The list order follows HashSet enumeration, which is unspecified.
		/// </summary>
		private List<string> GetContextDimension(DimensionSpace dimension, ColumnBase column, DimensionSpace resultDimension)
		{
			HashSet<int> mentioned = new HashSet<int>();

			if (column != null)
			{
				if (this.SelectEditedRegion() < 0)
					return null;

				// The i >= 0 condition makes a negative editedRowStart yield no rows.
				for (int i = this.editedRowStart; i >= 0 && i < this.editedRowStop; i++)
				{
					int value = column.integerData[currentMeasure.Index[i]];
					if (!mentioned.Contains(value))
					{
						mentioned.Add(value);
					}
				}
			}
			else
			{
				for (int i = 1; i < dimension.LoadedRows; i++)
				{
					if (dimension.GetDisableState(i) == DimensionSpace.OBJECT_ENABLED)
					{
						mentioned.Add(i);
					}
				}
			}

            if (resultDimension != null)
            {
                for (int i = 0; i < resultDimension.LoadedColumns; i++)
                {
                    if (resultDimension.Columns[i].ReferenceSpace == dimension)
                    {
                        int[] references = resultDimension.Columns[i].integerData;
                        List<string> result = new List<string>(resultDimension.LoadedRows);
                        for (int j = 1; j < resultDimension.LoadedRows; j++)
                        {
                            if (mentioned.Contains(references[j]))
                            {
                                result.Add(resultDimension.IDStr[j]);
                            }
                        }
                        return result;
                    }
                }
            }

            List<string> contextDimension = new List<string>(mentioned.Count);
            // The "Date" group returns numeric IDs as text; other groups return IDStr.
            if (dimension.GroupIdStr == "Date")
            {
                foreach (int id in mentioned)
                {
                    contextDimension.Add(dimension.ID[id].ToString());
                }
            }
            else
            {
                foreach (int id in mentioned)
                {
                    contextDimension.Add(dimension.IDStr[id]);
                }
            }

            return contextDimension;
		}

        /// <summary>
        /// Returns the index in currentMeasure of the first column that refers to a space also
        /// referenced by any column of refSpace, or -1 if there is none. The search goes only one
        /// reference step up.
        /// </summary>
        private int FindParentInCurrentSpace(DimensionSpace refSpace)
        {
            for (int i = 0; i < refSpace.LoadedColumns; i++)
            {
                ColumnSpace parent = refSpace.Columns[i].ReferenceSpace;
                if (parent != null)
                {
                    for (int j = 0; j < currentMeasure.LoadedColumns; j++)
                    {
                        if (currentMeasure.Columns[j].ReferenceSpace == parent)
                        {
                            return j;
                        }
                    }
                }
            }
            return -1;
        }

		/// <summary>
		/// Finds the dimension whose Text equals the name exactly and returns its IDs. If the
		/// current measure refers to that dimension directly, the IDs come from the edited region.
		/// Otherwise they come through a parent space the measure does refer to, or, failing that,
		/// from all enabled rows. Returns null when no name matches.
		/// </summary>
		internal List<string> GetContextForName(string dimensionName)
		{
			var cubeData = this.cubeDocument.Data;
			for (int i = 0; i < cubeData.LoadedDimensions; i++)
			{
				var dimension = cubeData.Dimensions[i];
				if (dimension.Text == dimensionName)
				{
					for (int j = 0; j < currentMeasure.LoadedColumns; j++)
					{
						if (currentMeasure.Columns[j].ReferenceSpace == dimension)
						{
							return this.GetContextDimension(dimension, currentMeasure.Columns[j], null);
						}
					}

                    int parentIndex = FindParentInCurrentSpace(dimension);
                    if (parentIndex >= 0)
                    {
                        // Here the parent space and its measure column supply the codes, and the
                        // requested dimension is passed as resultDimension so that its own IDs are
                        // returned.
                        return this.GetContextDimension(currentMeasure.Columns[parentIndex].ReferenceSpace as DimensionSpace, currentMeasure.Columns[parentIndex], dimension);
                    }
                    else
                    {
                        return this.GetContextDimension(dimension, null, null);
                    }
				}
			}
			return null;
		}

		#endregion
	}
}
