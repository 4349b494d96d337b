using CyraVex.DataEngine;
using CyraVex.Renderer.Chart;
using CyraVex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyraVex.Controls.Cube
{
	public partial class Cube : Control, IChartDataModel, IChartLevelOrder
	{
		/// <summary>
		/// Draws the row-dimension header cells down the left side, merging runs of equal values
		/// into one tall span per level and drawing a subtotal span when a summary row is reached.
		/// </summary>
		private void DrawHorizontalHeader(Graphics canvas, float left, float top, float height)
		{
			float num = left;
			// Height is cut down to a whole number of rows, e.g. height 100 with rowSize 18 gives
			// 5 rows and 90 pixels.
			int num2 = (int)(height / (float)this.rowSize);
			int rowSize = this.rowSize;
			height = (float)(num2 * this.rowSize);
			// num3 is the last Y at which a new block of measureCountVert rows can still start;
			// when fewer than one block fits, one inner row height is used so at least the first
			// block is drawn.
			float num3 = height - (float)(rowSize * this.measureCountVert) - 1f;
			if (num3 < 0f)
			{
				num3 = (float)this.rowInnerSize;
			}
			num3 += top;
			// From here on height is an absolute bottom in control coordinates, so span heights
			// are clipped against it.
			height += this.cubeOffsetY - 1f;
			if (!this.showMeasureInColumn)
			{
				this.tempRect = new RectangleF(num, top, (float)this.defaultHorizontalSize, (float)this.rowInnerSize);
			}
			if (this.cubeDocument.horizontalCount > 0)
			{
				for (int i = 0; i < this.cubeDocument.horizontalCount; i++)
				{
					// Each dimension level starts one column to the right of the previous level,
					// spaced by its column width.
					int width = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[i]].Width;
					this.tempSpan[i] = new RectangleF(num, top, (float)(width - 1), this.showMeasureInColumn ? ((float)this.rowInnerSize) : 0f);
					num += (float)width;
				}
				// vScrollValue counts measure rows, so dividing by measureCountVert gives the
				// first visible data row and the remainder gives how many of its measure rows are
				// already scrolled off.
				int num4 = this.vScrollValue / this.measureCountVert;
				int num5 = this.vScrollValue - num4 * this.measureCountVert;
				for (int j = 0; j < this.cubeDocument.horizontalCount; j++)
				{
					// -1 makes NextHeader treat every level as changed, so the first visible row
					// draws all its captions.
					this.tempNextIntHeader[j] = -1;
				}
				// A negative entry is a summary row; the header of the row it summarizes is loaded
				// first so the level captions match that group.
				if (this.vColumnScroll[num4] < 0)
				{
					int num6 = this.CorrectSummaryPosition(num4);
					this.NextHeader(this.vColumnScroll[num6], this.cubeDocument.horizontalCount, this.cubeDocument.horizontalColumn);
				}
				this.NextHeader(this.vColumnScroll[num4], this.cubeDocument.horizontalCount, this.cubeDocument.horizontalColumn);
				int num7 = 0;
				while (num7 != -1)
				{
					// Each pass looks one row ahead; the returned bit mask marks the levels whose
					// value changes after the current row, which is where the current span ends.
					num7 = this.NextHeader(this.vColumnScroll[++num4], this.cubeDocument.horizontalCount, this.cubeDocument.horizontalColumn);
					// Stop after the last row, or when the deepest level has passed the last
					// position a full block can start at.
					if (num4 == this.vScrollCount || this.tempSpan[this.maximalHorizontal].Y >= num3)
					{
						num7 = -1;
					}
					int num8 = 0;
					int num9 = 1;
					int second_DIM = Cube.SECOND_DIM;
					// Bit num9 and flag second_DIM move together with the level index num8, one
					// bit per level.
					while (num8 <= this.maximalHorizontal)
					{
						if ((num7 & num9) > 0)
						{
							float width2 = this.tempSpan[num8].Width;
							int num10 = this.vColumnScroll[num4 - 1];
							int num11 = this.cubeDocument.horizontalCount - num8 - 1;
							bool flag;
							if (num10 >= 0)
							{
								flag = ((this.navigationTable[num10] & second_DIM) == 0);
							}
							else
							{
								// For a summary row the level is encoded as value / -1024; the
								// span is a subtotal only on that level, and num11 = -1 marks it
								// as having no expand icon.
								flag = (num8 == num10 / -1024);
								if (flag)
								{
									num11 = -1;
								}
							}
							// A subtotal or non-expandable span covers all deeper levels too, so
							// its width takes in every deeper column plus the one-pixel
							// separators.
							if (flag)
							{
								for (int i2 = num8 + 1; i2 <= this.maximalHorizontal; i2++)
								{
									this.tempSpan[num8].Width = this.tempSpan[num8].Width + (this.tempSpan[i2].Width + 1f);
								}
							}
							if (!this.showMeasureInColumn)
							{
								// When measures are stacked in rows, the span grows by the
								// remaining measure rows of this data row, minus the separator.
								this.tempSpan[num8].Height = this.tempSpan[num8].Height + (float)(this.rowSize * (this.measureCountVert - num5) - 1);
							}
							// Clip the span at the visible bottom so partially visible groups do
							// not draw past the grid.
							if (this.tempSpan[num8].Bottom >= height)
							{
								this.tempSpan[num8].Height = height - this.tempSpan[num8].Y;
							}
							CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[num8]];
							int parentChildLevel = Cube.GetParentChildLevel(cubeColumn.Column, this.tempIntHeader[num8]);
							this.DrawCell(canvas, this.tempSpan[num8], cubeColumn, this.CheckHorizontalQueue(num8, num4 - 1), num11, flag, this.captionHeader[num8], this.headerVerticalFormat, parentChildLevel);
							if (num11 > 0)
							{
								// Records on-screen which rows have an expandable header at this
								// level, for later hit testing of plus/minus.
								this.navigationOnScreen[(int)(this.tempSpan[num8].Y - top) / this.rowSize] |= second_DIM;
							}
							// The next span at this level starts right after the one just drawn,
							// with its height reset and the saved width restored.
							this.tempSpan[num8].Y += this.tempSpan[num8].Height + 1f;
							this.tempSpan[num8].Height = (float)(this.showMeasureInColumn ? this.rowInnerSize : 0);
							this.tempSpan[num8].Width = width2;
							// After a merged span the deeper levels restart below it, and no
							// deeper level is drawn for this row.
							if (flag)
							{
								for (int j2 = num8 + 1; j2 <= this.maximalHorizontal; j2++)
								{
									this.tempSpan[j2].Y = this.tempSpan[num8].Y;
									this.tempSpan[j2].Height = (float)(this.showMeasureInColumn ? (this.rowSize * this.measureCountVert - 1) : 0);
								}
								break;
							}
						}
						else
						{
							// Level value unchanged: extend the open span by this row's measure
							// rows instead of drawing it.
							this.tempSpan[num8].Height = this.tempSpan[num8].Height + (float)(this.rowSize * (this.measureCountVert - num5));
						}
						num8++;
						num9 <<= 1;
						second_DIM <<= 1;
					}
					// Only the first visible data row can be partly scrolled; later rows use all
					// their measure rows.
					num5 = 0;
				}
			}
			else
			{
				// With no row dimensions, a dummy span at X = -1 lets the measure caption column
				// start at X = 0.
				this.tempSpan[0].Width = 0f;
				this.tempSpan[0].X = -1f;
				this.tempSpan[0].Y = (float)(this.measureCountVert * this.rowInnerSize);
				num = 1f;
			}
			if (!this.showMeasureInColumn)
			{
				this.DrawMeasureInHorizontalHeader(canvas, this.tempSpan[this.maximalHorizontal].Right + 1f, top, this.tempSpan[this.maximalHorizontal].Y);
			}
		}

		/// <summary>
		/// Draws the column-dimension headers and, if measures are in columns, the measure captions
		/// under them; returns the X just right of the last drawn column.
		/// </summary>
		private float DrawVerticalHeader(Graphics canvas)
		{
			for (int i = 0; i < this.maximalVertical; i++)
			{
				this.tempSpan[i].X = this.cubeOffsetX;
				this.tempSpan[i].Y = (float)(i * this.rowSize);
				this.tempSpan[i].Height = (float)this.rowInnerSize;
			}
			int num = this.hScrollValue / this.measureCountHoriz;
			int num2 = this.hScrollValue - num * this.measureCountHoriz;
			// The first columnPosition slots belong to the row-header columns, so data columns are
			// recorded after them.
			this.columnPositionCount = this.maximalHorizontal + (this.showMeasureInColumn ? 1 : 2);
			this.tempRect.X = this.cubeOffsetX;
			this.tempRect.Y = (float)(this.maximalVertical * this.rowSize);
			this.tempRect.Height = (float)(this.rowSize + this.rowInnerSize);
			for (int j = 0; j < this.cubeDocument.verticalCount; j++)
			{
				this.tempNextIntHeader[j] = -1;
			}
			// Loads the header values of the first visible column before the loop looks ahead to
			// the next.
			this.NextHeader(this.currentMeasure.Index[this.hColumnScroll[num]], this.cubeDocument.verticalCount, this.cubeDocument.verticalColumn);
			while (num < this.hScrollCount)
			{
				if (this.showMeasureInColumn)
				{
					if (this.measureHierarchyDepth > 0)
					{
						this.BrushReset();
					}
					// Resume at the partly scrolled measure only for the first group; num2 is
					// reset to 0 afterwards.
					while (num2 < this.measureCountHoriz)
					{
						int num3 = this.measureHierarchy[num2];
						CubeColumn cubeColumn = this.cubeDocument.cubeColumn[num3];
						this.tempRect.Width = (float)(cubeColumn.Width - 1);
						RectangleF rect = new RectangleF(this.tempRect.Location, this.tempRect.Size);
						// Nested measure captions move down by their level, and their height
						// reaches to the bottom of the measure hierarchy.
						rect.Y += (float)(cubeColumn.Level * this.rowSize);
						rect.Height += (float)((this.measureHierarchyDepth - cubeColumn.Level) * this.rowSize);
						int expandState = cubeColumn.ExpandState;
						this.DrawCell(canvas, rect, cubeColumn, this.CheckMeasureQueue(Cube.MINIMAL_SIZE, num2), (expandState == 0) ? 0 : 1, expandState > 0, null, this.measureHorizontalFormat, 0);
						if (cubeColumn.FilterState > 0)
						{
							canvas.DrawImage(this.popupCondition[cubeColumn.FilterState], rect.Left, rect.Bottom - 9f);
						}
						if (expandState < 0)
						{
							this.SetBrush(cubeColumn);
						}
						rect.Height = (float)this.rowInnerSize;
						rect.X -= 1f;
						rect.Width += 1f;
						// The rows above a nested measure are filled with the brush of each parent
						// level, so the hierarchy reads as bands.
						for (int i = 0; i < cubeColumn.Level; i++)
						{
							rect.Y -= (float)this.rowSize;
							Brush brush = this.GetBrush(cubeColumn.Level - i - 1, num2);
							canvas.FillRectangle(brush, rect);
						}
						int[] array = this.columnPosition;
						int num4 = this.columnPositionCount;
						this.columnPositionCount = num4 + 1;
						array[num4] = (int)this.tempRect.X;
						this.tempRect.Offset(this.tempRect.Width + 1f, 0f);
						// Stop once the column starts beyond the visible width; later columns
						// would be clipped anyway.
						if (this.tempRect.X >= (float)this.visibleWidth)
						{
							break;
						}
						num2++;
					}
					num2 = 0;
				}
				else
				{
					int[] array2 = this.columnPosition;
					int num5 = this.columnPositionCount;
					this.columnPositionCount = num5 + 1;
					array2[num5] = (int)this.tempRect.X;
					this.tempRect.X += (float)this.defaultHorizontalSize;
				}
				// num6 holds the navigation flags of the group just finished, taken before num
				// moves to the next group.
				int num6 = this.navigationTable[this.currentMeasure.Index[this.hColumnScroll[num++]]];
				int num7;
				// At the end of data or of the visible area every open span is closed, and the
				// pending captions are copied so the closing spans show them.
				if (num >= this.hScrollCount || this.tempRect.X >= (float)this.visibleWidth)
				{
					num7 = -1;
					for (int j = 0; j < this.cubeDocument.verticalCount; j++)
					{
						this.captionHeader[j] = this.captionNextHeader[j];
					}
				}
				else
				{
					num7 = this.NextHeader(this.currentMeasure.Index[this.hColumnScroll[num]], this.cubeDocument.verticalCount, this.cubeDocument.verticalColumn);
				}
				int k = 0;
				int num8 = 1;
				while (k < this.maximalVertical)
				{
					if ((num7 & num8) > 0)
					{
						// A level whose navigation bit is clear cannot expand, so its cell also
						// spans all deeper rows.
						bool flag = (num6 & num8) == 0;
						this.tempSpan[k].Width = this.tempRect.X - this.tempSpan[k].X - 1f;
						if (flag)
						{
							this.tempSpan[k].Height = (float)((this.maximalVertical - k) * this.rowSize - 1);
						}
						int num9 = this.cubeDocument.verticalCount - k - 1;
						CubeColumn cubeColumn2 = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[k]];
						this.DrawCell(canvas, this.tempSpan[k], cubeColumn2, this.CheckVerticalQueue(k, num - 1), num9, flag, this.captionHeader[k], this.headerVerticalFormat, 0);
						if (num9 > 0)
						{
							this.navigationOnScreen[this.GetHorizontalIndex((int)this.tempSpan[k].X)] |= num8;
						}
						// The next span at this level starts at the current right edge.
						this.tempSpan[k].X = this.tempRect.X;
						if (flag)
						{
							for (int l = k + 1; l < this.cubeDocument.verticalCount; l++)
							{
								this.tempSpan[l].X = this.tempRect.X;
							}
							this.tempSpan[k].Height = (float)this.rowInnerSize;
							break;
						}
					}
					k++;
					num8 <<= 1;
				}
				if (this.tempRect.X >= (float)this.visibleWidth)
				{
					break;
				}
			}
			// Stores the closing right edge, so the column count has one more boundary than
			// columns.
			this.columnPosition[this.columnPositionCount] = (int)this.tempRect.X;
			return this.tempRect.X;
		}

		/// <summary>
		/// Draws a subtotal cell; currentRow arrives bitwise negated and is restored with ~.
		/// </summary>
		private void DrawMeasureSummary(Graphics canvas, CubeColumn cubeColumn, int currentRow, int nextRow, int matrixPosition, bool normal)
		{
			ColumnBase column = cubeColumn.Column;
			canvas.FillRectangle(normal ? this.summaryBackBrush : this.cellSelectionBackBrush, this.tempRect);
			currentRow = ~currentRow;
			// matrixPosition covers several column groups of vScrollCount rows each; the remainder
			// picks the row.
			matrixPosition %= this.vScrollCount;
			int num = this.vColumnScroll[matrixPosition] / -1024;
			ColumnBase column2 = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[num]].Column;
			// The low 8 bits hold the summary's aggregate function; MATRIX_VISIBLE_SIZE in those
			// bits means the measure's own aggregation is used.
			AggregateFunction aggregateFunction = (AggregateFunction)(this.vColumnScroll[matrixPosition] & 255);
			if (aggregateFunction == (AggregateFunction)Cube.MATRIX_VISIBLE_SIZE)
			{
				aggregateFunction = cubeColumn.Aggregation;
			}
			double num2 = double.NaN;
			switch (column.DataType)
			{
			case ColumnBase.ColumnType.type_Double:
			case ColumnBase.ColumnType.type_Decimal:
				// Codes below 16 are plain aggregates; higher codes aggregate across the grouping
				// column, for the level in num.
				if ((int)aggregateFunction < 16)
				{
					num2 = ((cubeColumn.Calculation == null) ? column.Aggregate(this.currentMeasure.Index, currentRow, nextRow, aggregateFunction) : cubeColumn.Calculation(this.currentMeasure.Index, currentRow, nextRow));
				}
				else if (cubeColumn.Calculation == null)
				{
					num2 = column.SuperAggregate(this.currentMeasure.Index, currentRow, nextRow, cubeColumn.Aggregation, column2, aggregateFunction, num);
				}
				else
				{
					num2 = cubeColumn.SuperAggregate(this.currentMeasure.Index, currentRow, nextRow, column2, aggregateFunction);
				}
				break;
			case ColumnBase.ColumnType.type_Int32:
			{
				ColumnBase dataColumn = cubeColumn.DataColumn;
				if (dataColumn != null && dataColumn.stringData == null)
				{
					if ((int)aggregateFunction < 16)
					{
						num2 = column.AggregateByReference(this.currentMeasure.Index, currentRow, nextRow, dataColumn, aggregateFunction);
					}
					else
					{
						num2 = cubeColumn.SuperAggregate(this.currentMeasure.Index, currentRow, nextRow, column2, aggregateFunction);
					}
				}
				break;
			}
			}
			// NaN means no value, so only the background stays.
			if (double.IsNaN(num2))
			{
				return;
			}
			// Positive infinity stands for several distinct values and is shown as the
			// SET_OF_VALUES text.
			if (double.IsPositiveInfinity(num2))
			{
				canvas.DrawString(Cube.SET_OF_VALUES, this.cellFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			// Only the low 4 bits select the display format; codes 2 and 3 print as plain numbers,
			// 7 with four decimals.
			aggregateFunction &= (AggregateFunction)15;
			if (aggregateFunction == (AggregateFunction)2 || aggregateFunction == (AggregateFunction)3)
			{
				canvas.DrawString(num2.ToString(), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			if (aggregateFunction == (AggregateFunction)7)
			{
				canvas.DrawString(num2.ToString("#0.0000"), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			if (column.ExternalType != ColumnBase.ExternalTypeEnum.typeDate)
			{
				MultiDictionary multiDictionary = column.Dictionary;
				// A reference measure's target dictionary takes precedence over the column's own.
				if (cubeColumn.DataColumn != null && cubeColumn.DataColumn.Dictionary != null)
				{
					multiDictionary = cubeColumn.DataColumn.Dictionary;
				}
				if (multiDictionary != null)
				{
					canvas.DrawString(multiDictionary.GetDescription(num2), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
					return;
				}
				canvas.DrawString(num2.ToString(cubeColumn.Format), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			// For dates, function 0 with a format other than "T" shows FAKE_DATE instead of a
			// date.
			if (aggregateFunction != (AggregateFunction)0 || cubeColumn.Format == "T")
			{
				this.contextDate.DateTime = num2;
				canvas.DrawString(this.contextDate.ToString(cubeColumn.Format), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			canvas.DrawString(Cube.FAKE_DATE, this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
		}

		/// <summary>
		/// Draws one measure cell for the row range between this matrix entry and the next
		/// non-negative one; negative entries are subtotals.
		/// </summary>
		private void DrawMeasureCell(Graphics canvas, CubeColumn cubeColumn, int matrixPosition)
		{
			int num = this.matrixScroll[matrixPosition];
			int num2 = matrixPosition + 1;
			int num3 = this.matrixScroll[num2];
			// Summary entries between rows are skipped to find where the row range ends.
			while (num3 < 0)
			{
				num3 = this.matrixScroll[++num2];
			}
			bool flag = true;
			// Selection runs by rows or by columns depending on selectedQueueLevel, so the cell's
			// top or left edge is tested against the selected ranges.
			if (this.selectedQueueLevel < Cube.VERT_HORIZ_SPLITER)
			{
				for (int i = 0; i < this.selectionCounter; i++)
				{
					if (this.selectionRangeStart[i] <= this.tempRect.Top && this.selectionRangeStop[i] > this.tempRect.Top)
					{
						flag = false;
						break;
					}
				}
			}
			else
			{
				for (int j = 0; j < this.selectionCounter; j++)
				{
					if (this.selectionRangeStart[j] <= this.tempRect.Left && this.selectionRangeStop[j] > this.tempRect.Left)
					{
						flag = false;
						break;
					}
				}
			}
			if (num < 0)
			{
				this.DrawMeasureSummary(canvas, cubeColumn, num, num3, matrixPosition, flag);
				return;
			}
			// An empty range means the value combination has no data, shown with the non-Cartesian
			// background.
			if (num == num3)
			{
				canvas.FillRectangle(flag ? this.falseCartesianBackBrush : this.cellSelectionBackBrush, this.tempRect);
				return;
			}
			ColumnBase column = cubeColumn.Column;
			if (flag)
			{
				canvas.FillRectangle((column.IsParentChildCalculated && !this.currentMeasure.RowIsEdited(num)) ? this.falseCartesianBackBrush : this.cellBackBrush, this.tempRect);
			}
			else
			{
				canvas.FillRectangle(this.cellSelectionBackBrush, this.tempRect);
			}
			StringFormat stringFormat = this.cellFormat;
			double num4;
			string text;
			// The low two bits of Type give the base column kind; bit 16 marks a reference column.
			switch ((ColumnBase.ColumnType)((int)column.Type & 3))
			{
			case ColumnBase.ColumnType.type_Double:
			case ColumnBase.ColumnType.type_Decimal:
				num4 = ((cubeColumn.Calculation == null) ? column.Aggregate(this.currentMeasure.Index, num, num3, cubeColumn.Aggregation) : cubeColumn.Calculation(this.currentMeasure.Index, num, num3));
				if (double.IsNaN(num4))
				{
					return;
				}
				if (double.IsPositiveInfinity(num4))
				{
					canvas.DrawString(Cube.SET_OF_VALUES, this.cellFont, this.cellForeBrush, this.tempRect, this.cellFormat);
					return;
				}
				if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
				{
					AggregateFunction aggregation = cubeColumn.Aggregation;
					if (aggregation != (AggregateFunction)0)
					{
						if (aggregation != (AggregateFunction)2 && aggregation != (AggregateFunction)3 && aggregation != (AggregateFunction)7)
						{
							this.contextDate.DateTime = num4;
							text = this.contextDate.ToString(cubeColumn.Format);
						}
						else
						{
							text = num4.ToString();
						}
					}
					else if (num + 1 < num3 && cubeColumn.Format != "T")
					{
						text = Cube.FAKE_DATE;
					}
					else if (column.Dictionary == null)
					{
						this.contextDate.DateTime = num4;
						text = this.contextDate.ToString(cubeColumn.Format);
					}
					else
					{
						text = column.Dictionary.GetDescription(num4);
					}
				}
				else if (column.Dictionary == null)
				{
					text = num4.ToString(cubeColumn.Format);
				}
				else
				{
					// A dictionary column with a format is drawn as a slider instead of text.
					if (!string.IsNullOrEmpty(cubeColumn.Format))
					{
						this.RenderSlider(canvas, this.tempRect, column, num4);
						return;
					}
					text = column.Dictionary.GetDescription(num4);
				}
				this.DrawHighlight(cubeColumn, num, canvas, num4);
				break;
			case ColumnBase.ColumnType.type_String:
				text = column.AggregateForString(this.currentMeasure.Index, num, num3, cubeColumn.Aggregation);
				if (cubeColumn.Aggregation != (AggregateFunction)2 && cubeColumn.Aggregation != (AggregateFunction)3)
				{
					stringFormat = this.cellTextFormat;
					if (column.Dictionary != null)
					{
						text = column.Dictionary.GetDescription(text);
					}
				}
				// Text of a calculated column with "://" starting in positions 3 to 9 is shown as
				// a link.
				if (column.Formula != null && text.Length > 10 && text.IndexOf("://", 3, 7, StringComparison.Ordinal) > 2)
				{
					canvas.DrawString(text, this.cellFontLink, Brushes.MediumBlue, this.tempRect, stringFormat);
					return;
				}
				break;
			default:
				if (((int)column.Type & 16) == 16)
				{
					ColumnBase dataColumn = cubeColumn.DataColumn;
					if (dataColumn == null)
					{
						return;
					}
					if (dataColumn.DataType == ColumnBase.ColumnType.type_String)
					{
						stringFormat = this.cellTextFormat;
						text = column.AggregateByReferenceForString(this.currentMeasure.Index, num, num3, dataColumn, cubeColumn.Aggregation);
						if (dataColumn.Dictionary != null)
						{
							text = dataColumn.Dictionary.GetDescription(text);
						}
					}
					else
					{
						num4 = column.AggregateByReference(this.currentMeasure.Index, num, num3, dataColumn, cubeColumn.Aggregation);
						if (double.IsNaN(num4))
						{
							return;
						}
						this.DrawHighlight(cubeColumn, num, canvas, num4);
						if (dataColumn.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
						{
							this.contextDate.DateTime = num4;
							text = ((dataColumn.Dictionary != null) ? dataColumn.Dictionary.GetDescription(num4) : this.contextDate.ToString(cubeColumn.Format));
						}
						else
						{
							text = ((dataColumn.Dictionary != null) ? dataColumn.Dictionary.GetDescription(num4) : num4.ToString(cubeColumn.Format));
						}
					}
				}
				else
				{
					stringFormat = this.cellTextFormat;
					text = column.AggregateForDimension(this.currentMeasure.Index, num, num3, AggregateFunction.Nothing);
				}
				break;
			}
			canvas.DrawString(text, this.cellFont, (column.Formula == null) ? this.cellForeBrush : this.cellForeBrushCalculated, this.tempRect, stringFormat);
		}

		/// <summary>
		/// Draws up to two threshold icons side by side and then an optional progress bar, only for
		/// rows whose navigation flags contain every highliteFlag bit.
		/// </summary>
		private void DrawHighlight(CubeColumn cubeColumn, int currentRow, Graphics canvas, double numericValue)
		{
			int index = this.currentMeasure.Index[currentRow];
			if ((this.navigationTable[index] & this.highliteFlag) != this.highliteFlag)
			{
				return;
			}
			int num = 0;
			for (int i = 0; i < 2; i++)
			{
				HighlightColumn highlightColumn = cubeColumn.Highlights[i];
				if (highlightColumn != null)
				{
					Image image;
					// Levels are tested in the order top, bottom, middle-up, middle-down, so a
					// value at or above Level0 always gets the top image.
					if (numericValue >= highlightColumn.ComputedLevel0)
					{
						image = highlightColumn.ImageTop;
					}
					else if (numericValue < highlightColumn.ComputedLevel2)
					{
						image = highlightColumn.ImageBottom;
					}
					else if (numericValue >= highlightColumn.ComputedLevel1)
					{
						image = highlightColumn.ImageMiddleUp;
					}
					else
					{
						image = highlightColumn.ImageMiddleDown;
					}
					if (image != null)
					{
						canvas.DrawImage(image, this.tempRect.X + (float)num, this.tempRect.Y);
					}
					// Each highlight slot takes SLIDER_SIZE pixels, so following icons and the bar
					// move right.
					num += Cube.SLIDER_SIZE;
				}
			}
			HighlightColumn highlightColumn2 = cubeColumn.Highlights[2];
			if (highlightColumn2 != null)
			{
				// The bar is (value - Level0) * Level1 pixels, held to 0..100; e.g. Level0 10,
				// Level1 2, value 40 gives 60.
				int num2 = (int)((numericValue - highlightColumn2.ComputedLevel0) * (double)highlightColumn2.ComputedLevel1);
				if (num2 < 0)
				{
					num2 = 0;
				}
				// Values past 100 set a ">>" marker drawn at the bar's right end.
				bool flag = num2 > 100;
				if (num2 > 100)
				{
					num2 = 100;
				}
				if (highlightColumn2.ImageTop == null)
				{
					highlightColumn2.PrepareProgress();
				}
				canvas.DrawImageUnscaledAndClipped(highlightColumn2.ImageTop, new Rectangle((int)this.tempRect.X + num, (int)this.tempRect.Y + 2, num2, 14));
				if (flag)
				{
					canvas.DrawString(">>", this.Font, Brushes.Black, (float)((int)this.tempRect.X + num + 84), (float)((int)this.tempRect.Y + 2));
				}
			}
		}

		/// <summary>
		/// Draws a dictionary value as a segmented slider; there is one segment fewer than the
		/// dictionary has items.
		/// </summary>
		internal void RenderSlider(Graphics canvas, RectangleF rect, ColumnBase column, double number)
		{
			canvas.FillRectangle(Brushes.White, rect);
			if (double.IsNaN(number))
			{
				return;
			}
			string descriptionAndProgress = column.Dictionary.GetDescriptionAndProgress(ref number);
			int num = ((List<MultiDictionaryItem>)column.Dictionary).Count - 1;
			if (num > 0)
			{
				float num2 = rect.Width / (float)num;
				float num3 = rect.X + 2f;
				for (int i = 0; i < num; i++)
				{
					canvas.FillRectangle(column.IsReadOnly ? Brushes.WhiteSmoke : Brushes.BlanchedAlmond, num3, rect.Y + 1f, num2 - 2f, rect.Height - 2f);
					num3 += num2;
				}
				// A negative result marks an out-of-range value: -1 shows "<<" and is pinned to 0,
				// others show ">>" and are pinned to the end.
				if (number < 0.0)
				{
					canvas.DrawString((number == -1.0) ? "<<" : ">>", this.headerFont, Brushes.Red, rect.X, rect.Y);
					number = ((number == -1.0) ? 0.0 : ((double)num));
				}
				// The fill reaches number segments; e.g. width 100, 4 segments, number 2 fills 50
				// pixels.
				num3 = (float)(num2 * number);
				canvas.FillRectangle(this.sliderBrush, rect.X, rect.Y, num3, rect.Height);
				canvas.FillRectangle(Brushes.RoyalBlue, rect.X + num3, rect.Y + 1f, 2f, rect.Height - 2f);
			}
			canvas.DrawString(descriptionAndProgress, this.cellFont, this.cellForeBrush, rect, this.cellFormat);
		}

		/// <summary>
		/// Draws measure cells column by column for the layout where measures are in columns;
		/// returns the Y after the last cell.
		/// </summary>
		private float DrawMeasureInColumn(Graphics canvas, float left, float top, float width, float height)
		{
			height += top - (float)this.rowSize;
			this.tempRect.X = left;
			if (width <= this.tempRect.X)
			{
				width = this.tempRect.X + 1f;
			}
			this.tempRect.Height = (float)this.rowInnerSize;
			int num = this.hScrollValue / this.measureCountHoriz;
			int num2 = this.hScrollValue % this.measureCountHoriz;
			// The matrix holds vScrollCount entries per column group, starting at leftMatrixRange.
			int num3 = this.vScrollCount * (num - this.leftMatrixRange);
			while (this.tempRect.X < width)
			{
				int num4 = this.vScrollValue;
				CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.measureHierarchy[num2]];
				this.tempRect.Width = (float)(cubeColumn.Width - 1);
				this.tempRect.Y = top;
				while (this.tempRect.Y <= height)
				{
					this.DrawMeasureCell(canvas, cubeColumn, num3 + num4);
					this.tempRect.Y += (float)this.rowSize;
					if (++num4 == this.vScrollCount)
					{
						break;
					}
				}
				this.tempRect.X += this.tempRect.Width + 1f;
				// After the last measure of a group, the next column group starts at the next
				// matrix block.
				if (++num2 >= this.measureCountHoriz)
				{
					num2 = 0;
					num++;
					num3 += this.vScrollCount;
				}
			}
			return this.tempRect.Y;
		}

		/// <summary>
		/// Draws measure cells when measures are stacked in rows; each measure of a data row takes
		/// its own row, so one data row is measureCountVert rows high.
		/// </summary>
		private float DrawMeasureInRow(Graphics canvas, float left, float top, float width, float height)
		{
			height += top - (float)this.rowSize;
			this.tempRect.X = left;
			this.tempRect.Height = (float)this.rowInnerSize;
			this.tempRect.Width = (float)(this.defaultHorizontalSize - 1);
			float num = (float)(this.rowSize * this.measureCountVert);
			float num2 = 0f;
			int num3 = this.vScrollCount * (this.hScrollValue - this.leftMatrixRange);
			do
			{
				int num4 = this.vScrollValue / this.measureCountVert;
				int num5 = this.vScrollValue % this.measureCountVert;
				int num6 = num4;
				for (int i = 0; i < this.measureCountVert; i++)
				{
					CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.measureHierarchy[num5]];
					this.tempRect.Y = top + (float)(i * this.rowSize);
					while (this.tempRect.Y <= height)
					{
						this.DrawMeasureCell(canvas, cubeColumn, num3 + num4);
						if (this.tempRect.Y > num2)
						{
							num2 = this.tempRect.Y;
						}
						// The next cell of the same measure is one whole data row lower.
						this.tempRect.Y += num;
						if (++num4 >= this.vScrollCount)
						{
							break;
						}
					}
					if (++num5 == this.measureCountVert)
					{
						num5 = 0;
						if (++num6 >= this.vScrollCount)
						{
							break;
						}
					}
					num4 = num6;
				}
				this.tempRect.X += this.tempRect.Width + 1f;
				num3 += this.vScrollCount;
			}
			while (this.tempRect.X < width);
			// Returns the bottom of the lowest drawn row.
			return num2 + (float)this.rowSize;
		}

		private float DrawDimensionAndMeasure(Graphics canvas, float width, float height)
		{
			if (height > 0f)
			{
				this.DrawHorizontalHeader(canvas, 0f, this.cubeOffsetY, height);
			}
			if (!this.showMeasureInColumn)
			{
				return this.DrawMeasureInRow(canvas, this.cubeOffsetX, this.cubeOffsetY, width, height);
			}
			return this.DrawMeasureInColumn(canvas, this.cubeOffsetX, this.cubeOffsetY, width, height);
		}

		private void DrawPlusMinusLevels(Graphics canvas)
		{
			int num = this.maximalHorizontal;
			if (this.cubeDocument.horizontalCount == 0)
			{
				return;
			}
			// The deepest visible level gets no plus/minus icons when it is the last row
			// dimension.
			if (num + 1 >= this.cubeDocument.horizontalCount)
			{
				num--;
			}
			for (int i = 0; i <= this.maximalHorizontal; i++)
			{
				CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[i]];
				ColumnBase column = cubeColumn.Column;
				float num2 = (float)(this.columnPosition[i] + 2);
				float num3 = this.cubeOffsetY - 13f - (float)this.navigatorGap;
				canvas.DrawImage(this.popupIconFilter[cubeColumn.FilterState], num2, num3);
				if (i <= num)
				{
					num2 += 14f;
					canvas.DrawImage(this.plusIcon, num2, num3);
					num2 += 14f;
					canvas.DrawImage(this.minusIcon, num2, num3);
				}
				num2 += 14f;
				// Caption width leaves room for three icons when plus/minus are drawn, else for
				// the filter icon only.
				RectangleF rectangleF = new RectangleF(num2, num3 + 1f, (float)(cubeColumn.Width - Cube.BMP_SIZE * ((i <= num) ? 3 : 1) - 4), 14f);
				if (rectangleF.Width > 0f)
				{
					Brush brush = new LinearGradientBrush(rectangleF, Color.Black, SystemColors.AppWorkspace, 0f);
					canvas.DrawString(cubeColumn.ToString(), this.headerFont, brush, rectangleF, this.cellTextFormat);
					brush.Dispose();
				}
			}
			int num4 = this.maximalVertical;
			if (num4 >= this.cubeDocument.verticalCount)
			{
				num4--;
			}
			for (int j = 0; j < this.maximalVertical; j++)
			{
				CubeColumn cubeColumn2 = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[j]];
				ColumnBase column2 = cubeColumn2.Column;
				canvas.DrawImage(this.popupIconFilter[cubeColumn2.FilterState], this.cubeOffsetX - 13f - 2f, (float)(j * this.rowSize + this.navigatorGap));
				if (j < num4)
				{
					canvas.DrawImage(this.minusIcon, this.cubeOffsetX - 26f - 3f, (float)(j * this.rowSize + this.navigatorGap));
					canvas.DrawImage(this.plusIcon, this.cubeOffsetX - 39f - 4f, (float)(j * this.rowSize + this.navigatorGap));
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			// Chart mode hides the scroll bars; when DrawChart returns false the grid is drawn
			// instead.
			if (this.ControlType > 0)
			{
				if (this.vScroll.Visible)
				{
					this.vScroll.Visible = (this.hScroll.Visible = false);
				}
				if (this.DrawChart(graphics))
				{
					return;
				}
			}
			if (!this.vScroll.Visible)
			{
				this.vScroll.Visible = (this.hScroll.Visible = true);
			}
			// Calculated values are drawn in tomato only when the data space's calculation counter
			// equals LastCalculationCounter.
			this.cellForeBrushCalculated = ((this.currentMeasure != null && ((ColumnSpace)this.currentMeasure).DataSpace.CalculationCounter == this.LastCalculationCounter) ? Brushes.Tomato : Brushes.Black);
			this.selectionCounter = 0;
			float num;
			float num2;
			if (this.currentMeasure != null && this.currentMeasure.EnabledRows > 0)
			{
				for (int i = 0; i < Cube.MAX_ROWS_COLUMNS; i++)
				{
					this.navigationOnScreen[i] = 0;
				}
				num = this.DrawVerticalHeader(graphics);
				if (num > (float)base.Width)
				{
					num = (float)base.Width;
				}
				// 18 pixels are held back for the vertical scroll bar.
				num2 = this.DrawDimensionAndMeasure(graphics, num - 18f, (float)this.visibleHeight - this.cubeOffsetY);
			}
			else
			{
				num = 0f;
				num2 = 0f;
			}
			float num3 = num - this.cubeOffsetX;
			if (num3 > 0f)
			{
				for (float num4 = this.cubeOffsetY + (float)this.rowInnerSize; num4 < num2; num4 += (float)this.rowSize)
				{
					graphics.FillRectangle(this.lineBrush, this.cubeOffsetX, num4, num3, 1f);
				}
				num3 = num2 - this.cubeOffsetY;
				// Grid lines start after the header column boundaries.
				for (int j = this.maximalHorizontal + (this.showMeasureInColumn ? 2 : 3); j <= this.columnPositionCount; j++)
				{
					graphics.FillRectangle(this.lineBrush, (float)(this.columnPosition[j] - 1), this.cubeOffsetY, 1f, num3);
				}
			}
			graphics.FillRectangle(this.lineBrush, (float)this.visibleWidth, (float)this.visibleHeight, 18f, 18f);
			graphics.FillRectangle(SystemBrushes.AppWorkspace, 0f, 0f, this.cubeOffsetX, this.cubeOffsetY);
			if (num < (float)this.visibleWidth && this.cubeOffsetX < num)
			{
				graphics.FillRectangle(SystemBrushes.AppWorkspace, num, 0f, (float)this.visibleWidth - num, (float)this.visibleHeight);
			}
			if (num == 0f)
			{
				num = (float)this.visibleWidth;
			}
			if (num2 < (float)this.visibleHeight)
			{
				graphics.FillRectangle(SystemBrushes.AppWorkspace, 0f, num2, num, (float)this.visibleHeight - num2);
			}
			if (this.resizeMouseState == Cube.ResizeMouseState.WithinResize)
			{
				graphics.DrawLine(this.resizePen, (float)(this.resizeAbsolutePosition - 1), 0f, (float)(this.resizeAbsolutePosition - 1), (float)this.visibleHeight);
				graphics.DrawLine(this.resizePen, (float)this.resizeActualPosition, 0f, (float)this.resizeActualPosition, (float)this.visibleHeight);
			}
			if (this.currentMeasure != null && this.currentMeasure.EnabledRows > 0)
			{
				this.DrawPlusMinusLevels(graphics);
				this.DrawCursor(graphics);
			}
			// The glass strip is shown when the headers reach the right edge.
			this.glassVisible = (this.cubeOffsetX >= (float)this.visibleWidth || this.columnPosition[this.maximalHorizontal + (this.showMeasureInColumn ? 2 : 3)] >= this.visibleWidth);
			if (this.glassVisible)
			{
				if (this.glassBitmap == null)
				{
					this.CreateGlass();
				}
				for (int k = 0; k < base.Height; k += this.glassBitmap.Height)
				{
					graphics.DrawImageUnscaled(this.glassBitmap, this.visibleWidth - this.glassBitmap.Width, k);
				}
			}
		}

		/// <summary>
		/// Marks the chart for rebuilding before repainting.
		/// </summary>
		public override void Refresh()
		{
			this.IsChartIncorrect = true;
			base.Refresh();
		}

		internal void ReDesign()
		{
			this.cubeEditor.cmbColumns.Items.Clear();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Mono reports a change of the cube's own bounds with no affected control.
			if (levent.AffectedControl == this || levent.AffectedControl == null)
			{
				// Scroll bars take an 18-pixel strip at the right and bottom, so the grid area is
				// 18 pixels smaller each way.
				this.visibledRows = base.Height / this.rowSize;
				this.visibleWidth = base.Width - 18;
				this.visibleHeight = base.Height - 18;
				this.SetScrolls();
				this.vScroll.SetBounds(this.visibleWidth, 0, 18, this.visibleHeight);
				this.hScroll.SetBounds(0, this.visibleHeight, this.visibleWidth, 18);
			}
		}
	}
}
