/*
 * Paints the cube control as a pivot grid, or hands painting to the chart renderer when
 * ControlType is positive. OnPaint first runs DrawVerticalHeader, which draws the column-dimension
 * headers and measure captions across the top and fills columnPosition. It then runs
 * DrawDimensionAndMeasure, which draws the row-dimension headers down the left side and the data
 * cells, and afterwards adds grid lines, background fills, fold icons, the cursor and the glass
 * strip. The header methods share the tempSpan, tempRect, tempNextIntHeader and captionHeader
 * buffers, and both mark navigationOnScreen, which OnPaint clears first. Cell values are
 * aggregated over the currentMeasure row ranges held in matrixScroll, and OnLayout sizes the
 * visible area and the scrollbars.
 */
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
		/// Draws the row-dimension headers down the left side, one span per level, merging
		/// consecutive matrix rows that share a member into one cell. Each tempSpan[level] grows
		/// downward while NextHeader reports no change on that level; when its bit is set, the span
		/// is drawn and restarted below. A collapsed level absorbs the width of every deeper level.
		/// When measures are laid out in rows, the method ends by drawing the measure captions
		/// beside the headers.
		/// </summary>
		private void DrawHorizontalHeader(Graphics canvas, float left, float top, float height)
		{
			float spanLeft = left;
			int rowCount = (int)(height / (float)this.rowSize);
			int rowSize = this.rowSize;
			height = (float)(rowCount * this.rowSize);
			// lastBlockTop is the last Y at which a new block of measureCountVert rows can still start;
			// when fewer than one block fits, one inner row height is used so at least the first
			// block is drawn.
			float lastBlockTop = height - (float)(rowSize * this.measureCountVert) - 1f;
			// With height 100, rowSize 20 and measureCountVert 2, lastBlockTop is 100 - 40 - 1 =
			// 59 before top is added; a negative result means the area holds fewer rows than one
			// block.
			if (lastBlockTop < 0f)
			{
				lastBlockTop = this.rowInnerSize;
			}
			lastBlockTop += top;
			// height becomes the absolute bottom limit, shifted by cubeOffsetY, that spans are
			// clipped against.
			height += this.cubeOffsetY - 1f;
			if (!this.showMeasureInColumn)
			{
				// Prepares tempRect as the first measure caption cell at the top of the header
				// area, with the default width and one inner row of height.
				this.tempRect = new RectangleF(spanLeft, top, (float)this.defaultHorizontalSize, this.rowInnerSize);
			}
			if (this.cubeDocument.horizontalCount > 0)
			{
				// Lays out the span of each level side by side, starting at left, using each
				// level's column width less 1 for the separator; with measures in rows, the span
				// height starts at 0 and is accumulated per block.
				for (int i = 0; i < this.cubeDocument.horizontalCount; i++)
				{
					int width = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[i]].Width;
					this.tempSpan[i] = new RectangleF(spanLeft, top, (float)(width - 1), this.showMeasureInColumn ? this.rowInnerSize : 0f);
					spanLeft += (float)width;
				}
				// For example, vScrollValue 7 with measureCountVert 3 gives scrollRow 2 and
				// scrolledMeasureRows 1, so the first visible block shows only its last 2 measure
				// rows.
				int scrollRow = this.vScrollValue / this.measureCountVert;
				int scrolledMeasureRows = this.vScrollValue - scrollRow * this.measureCountVert;
				for (int j = 0; j < this.cubeDocument.horizontalCount; j++)
				{
					// Sets every level's tempNextIntHeader entry to -1 before NextHeader reads the
					// first row.
					this.tempNextIntHeader[j] = -1;
				}
				// A negative vColumnScroll entry is a summary row; NextHeader is first fed the row
				// returned by CorrectSummaryPosition, so the header state starts from that row
				// before the summary row itself is read.
				if (this.vColumnScroll[scrollRow] < 0)
				{
					int summarizedRow = this.CorrectSummaryPosition(scrollRow);
					this.NextHeader(this.vColumnScroll[summarizedRow], this.cubeDocument.horizontalCount, this.cubeDocument.horizontalColumn);
				}
				this.NextHeader(this.vColumnScroll[scrollRow], this.cubeDocument.horizontalCount, this.cubeDocument.horizontalColumn);
				int changedLevels = 0;
				// Each pass reads the next matrix row, and the returned mask has a bit for each
				// level whose member changes there; the spans of those levels end at the previous
				// row and are drawn. A mask of -1 has every level bit set, so the last pass closes
				// all open spans.
				while (changedLevels != -1)
				{
					changedLevels = this.NextHeader(this.vColumnScroll[++scrollRow], this.cubeDocument.horizontalCount, this.cubeDocument.horizontalColumn);
					// Stops after the last matrix row, or once the deepest span has reached
					// lastBlockTop.
					if (scrollRow == this.vScrollCount || this.tempSpan[this.maximalHorizontal].Y >= lastBlockTop)
					{
						changedLevels = -1;
					}
					int level = 0;
					int levelBit = 1;
					int second_DIM = Cube.SECOND_DIM;
					// The bit levelBit and the flag second_DIM move together with level, one
					// bit per level.
					while (level <= this.maximalHorizontal)
					{
						if ((changedLevels & levelBit) > 0)
						{
							float savedWidth = this.tempSpan[level].Width;
							// The span being closed belongs to the previous row, so its navigation
							// entry and queue check use scrollRow - 1.
							int rowEntry = this.vColumnScroll[scrollRow - 1];
							// expandable counts the dimension levels below this one; it is 0 on
							// the last level, which never gets an expand mark.
							int expandable = this.cubeDocument.horizontalCount - level - 1;
							bool isClosed;
							if (rowEntry >= 0)
							{
								// For a data row, a set second_DIM bit in its navigation entry
								// means this level is expanded; a clear bit means collapsed.
								isClosed = ((this.navigationTable[rowEntry] & second_DIM) == 0);
							}
							else
							{
								// For a summary row the level is encoded as value / -1024; the
								// span is a subtotal only on that level, and expandable = -1 marks it
								// as having no expand icon.
								isClosed = (level == rowEntry / -1024);
								if (isClosed)
								{
									expandable = -1;
								}
							}
							// A collapsed span covers all deeper level columns: each deeper width
							// plus its 1 pixel separator is added, so widths 79 and 59 give 79 +
							// 60 = 139.
							if (isClosed)
							{
								for (int deeper = level + 1; deeper <= this.maximalHorizontal; deeper++)
								{
									this.tempSpan[level].Width = this.tempSpan[level].Width + (this.tempSpan[deeper].Width + 1f);
								}
							}
							if (!this.showMeasureInColumn)
							{
								// Only the first block is shortened by scrolledMeasureRows; the -1
								// leaves room for the separator line.
								this.tempSpan[level].Height = this.tempSpan[level].Height + (float)(this.rowSize * (this.measureCountVert - scrolledMeasureRows) - 1);
							}
							// Clips a span that runs past the drawing limit so it ends exactly at
							// that limit.
							if (this.tempSpan[level].Bottom >= height)
							{
								this.tempSpan[level].Height = height - this.tempSpan[level].Y;
							}
							CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[level]];
							int parentChildLevel = Cube.GetParentChildLevel(cubeColumn.Column, this.tempIntHeader[level]);
							this.DrawCell(canvas, this.tempSpan[level], cubeColumn, this.CheckHorizontalQueue(level, scrollRow - 1), expandable, isClosed, this.captionHeader[level], this.headerVerticalFormat, parentChildLevel);
							if (expandable > 0)
							{
								// Marks the on-screen row where the span starts as carrying an
								// expand icon for this level; Y - top = 60 with rowSize 20 marks
								// row 3.
								this.navigationOnScreen[(int)(this.tempSpan[level].Y - top) / this.rowSize] |= second_DIM;
							}
							// Restarts the span one pixel below the drawn cell, with its height
							// and width back to their starting values.
							this.tempSpan[level].Y += this.tempSpan[level].Height + 1f;
							this.tempSpan[level].Height = (this.showMeasureInColumn ? this.rowInnerSize : 0);
							this.tempSpan[level].Width = savedWidth;
							if (isClosed)
							{
								// Deeper levels restart at the same Y, and the level loop breaks
								// because the collapsed cell already covered their columns.
								for (int deeper = level + 1; deeper <= this.maximalHorizontal; deeper++)
								{
									this.tempSpan[deeper].Y = this.tempSpan[level].Y;
									this.tempSpan[deeper].Height = (float)(this.showMeasureInColumn ? (this.rowSize * this.measureCountVert - 1) : 0);
								}
								break;
							}
						}
						else
						{
							// A level with no change keeps growing by one block of measure rows,
							// less any rows scrolled off the first block.
							this.tempSpan[level].Height = this.tempSpan[level].Height + (float)(this.rowSize * (this.measureCountVert - scrolledMeasureRows));
						}
						level++;
						levelBit <<= 1;
						second_DIM <<= 1;
					}
					// Only the first block is partly scrolled.
					scrolledMeasureRows = 0;
				}
			}
			else
			{
				// Without row dimensions, span 0 gets Right = -1 and Y = measureCountVert *
				// rowInnerSize, which place the measure captions at X 0 when read below.
				this.tempSpan[0].Width = 0f;
				this.tempSpan[0].X = -1f;
				this.tempSpan[0].Y = this.measureCountVert * this.rowInnerSize;
				spanLeft = 1f;
			}
			if (!this.showMeasureInColumn)
			{
				// The captions start one pixel right of the deepest span and run down to that
				// span's final Y.
				this.DrawMeasureInHorizontalHeader(canvas, this.tempSpan[this.maximalHorizontal].Right + 1f, top, this.tempSpan[this.maximalHorizontal].Y);
			}
		}

		/// <summary>
		/// Draws the column-dimension headers across the top and returns the X of the right edge of
		/// the last drawn column. Level spans lie in row i, and measure captions sit in tempRect
		/// below them. The walk starts at the horizontally scrolled group and stops at visibleWidth
		/// or after the last group. The left X of each drawn column goes into columnPosition,
		/// followed by a final entry for the right edge.
		/// </summary>
		private float DrawVerticalHeader(Graphics canvas)
		{
			for (int i = 0; i < this.maximalVertical; i++)
			{
				this.tempSpan[i].X = this.cubeOffsetX;
				this.tempSpan[i].Y = (float)(i * this.rowSize);
				this.tempSpan[i].Height = this.rowInnerSize;
			}
			// For example, hScrollValue 7 with measureCountHoriz 3 starts at group 2, measure 1.
			int scrollColumn = this.hScrollValue / this.measureCountHoriz;
			int measure = this.hScrollValue - scrollColumn * this.measureCountHoriz;
			// The first columnPosition slots belong to the row-header columns, with one extra slot
			// when measures are listed in rows.
			this.columnPositionCount = this.maximalHorizontal + (this.showMeasureInColumn ? 1 : 2);
			this.tempRect.X = this.cubeOffsetX;
			this.tempRect.Y = (float)(this.maximalVertical * this.rowSize);
			this.tempRect.Height = this.rowSize + this.rowInnerSize;
			for (int j = 0; j < this.cubeDocument.verticalCount; j++)
			{
				this.tempNextIntHeader[j] = -1;
			}
			// Loads the header state with the first visible group's row index, taken through
			// currentMeasure.Index, so that later calls report only changes.
			this.NextHeader(this.currentMeasure.Index[this.hColumnScroll[scrollColumn]], this.cubeDocument.verticalCount, this.cubeDocument.verticalColumn);
			while (scrollColumn < this.hScrollCount)
			{
				if (this.showMeasureInColumn)
				{
					if (this.measureHierarchyDepth > 0)
					{
						this.BrushReset();
					}
					// Resume at the partly scrolled measure only for the first group; measure is
					// reset to 0 afterwards.
					while (measure < this.measureCountHoriz)
					{
						int measureIndex = this.measureHierarchy[measure];
						CubeColumn cubeColumn = this.cubeDocument.cubeColumn[measureIndex];
						this.tempRect.Width = (float)(cubeColumn.Width - 1);
						RectangleF rect = new RectangleF(this.tempRect.Location, this.tempRect.Size);
						// A measure at hierarchy level L starts L rows lower and spans the
						// remaining depth; with depth 2, level 1 and rowSize 20, it moves down 20
						// and gains 20 in height.
						rect.Y += (float)(cubeColumn.Level * this.rowSize);
						rect.Height += (float)((this.measureHierarchyDepth - cubeColumn.Level) * this.rowSize);
						// ExpandState 0 means no expand icon, a positive state is drawn as closed,
						// and a negative state calls SetBrush for this measure.
						int expandState = cubeColumn.ExpandState;
						this.DrawCell(canvas, rect, cubeColumn, this.CheckMeasureQueue(Cube.MINIMAL_SIZE, measure), (expandState == 0) ? 0 : 1, expandState > 0, null, this.measureHorizontalFormat, 0);
						if (cubeColumn.FilterState > 0)
						{
							canvas.DrawImage(this.popupCondition[cubeColumn.FilterState], rect.Left, rect.Bottom - 9f);
						}
						if (expandState < 0)
						{
							this.SetBrush(cubeColumn);
						}
						// Above the caption, one inner row per ancestor level is filled with that
						// level's brush, widened by one pixel to the left to cover the separator.
						rect.Height = this.rowInnerSize;
						rect.X -= 1f;
						rect.Width += 1f;
						for (int i = 0; i < cubeColumn.Level; i++)
						{
							rect.Y -= (float)this.rowSize;
							Brush brush = this.GetBrush(cubeColumn.Level - i - 1, measure);
							canvas.FillRectangle(brush, rect);
						}
						// Records the column's left X, then moves tempRect past it, including the
						// 1 pixel separator.
						this.columnPosition[this.columnPositionCount++] = (int)this.tempRect.X;
						this.tempRect.Offset(this.tempRect.Width + 1f, 0f);
						if (this.tempRect.X >= (float)this.visibleWidth)
						{
							break;
						}
						measure++;
					}
					measure = 0;
				}
				else
				{
					// With measures in rows, each group is a single column of
					// defaultHorizontalSize.
					this.columnPosition[this.columnPositionCount++] = (int)this.tempRect.X;
					this.tempRect.X += (float)this.defaultHorizontalSize;
				}
				// groupFlags holds the navigation flags of the group just finished, taken before scrollColumn
				// moves to the next group.
				int groupFlags = this.navigationTable[this.currentMeasure.Index[this.hColumnScroll[scrollColumn++]]];
				int changedLevels;
				// At the last group or the right edge, every level is closed with mask -1, after
				// captionNextHeader is copied into captionHeader for the spans being finished.
				if (scrollColumn >= this.hScrollCount || this.tempRect.X >= (float)this.visibleWidth)
				{
					changedLevels = -1;
					for (int j = 0; j < this.cubeDocument.verticalCount; j++)
					{
						this.captionHeader[j] = this.captionNextHeader[j];
					}
				}
				else
				{
					changedLevels = this.NextHeader(this.currentMeasure.Index[this.hColumnScroll[scrollColumn]], this.cubeDocument.verticalCount, this.cubeDocument.verticalColumn);
				}
				int k = 0;
				int levelBit = 1;
				while (k < this.maximalVertical)
				{
					// A changed level ends its span at the current column edge, minus the
					// separator.
					if ((changedLevels & levelBit) > 0)
					{
						bool isClosed = (groupFlags & levelBit) == 0;
						this.tempSpan[k].Width = this.tempRect.X - this.tempSpan[k].X - 1f;
						// A clear groupFlags bit means collapsed, and the span then grows down
						// through the deeper levels: maximalVertical 3, k 1 and rowSize 20 give 2
						// * 20 - 1 = 39.
						if (isClosed)
						{
							this.tempSpan[k].Height = (float)((this.maximalVertical - k) * this.rowSize - 1);
						}
						int expandable = this.cubeDocument.verticalCount - k - 1;
						CubeColumn cubeColumn2 = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[k]];
						this.DrawCell(canvas, this.tempSpan[k], cubeColumn2, this.CheckVerticalQueue(k, scrollColumn - 1), expandable, isClosed, this.captionHeader[k], this.headerVerticalFormat, 0);
						if (expandable > 0)
						{
							// Marks the screen column that holds the span's left edge as carrying
							// an expand icon on this level.
							this.navigationOnScreen[this.GetHorizontalIndex((int)this.tempSpan[k].X)] |= levelBit;
						}
						this.tempSpan[k].X = this.tempRect.X;
						if (isClosed)
						{
							// Deeper spans restart at the new column too, and the height returns
							// to one inner row before the loop breaks.
							for (int l = k + 1; l < this.cubeDocument.verticalCount; l++)
							{
								this.tempSpan[l].X = this.tempRect.X;
							}
							this.tempSpan[k].Height = this.rowInnerSize;
							break;
						}
					}
					k++;
					levelBit <<= 1;
				}
				if (this.tempRect.X >= (float)this.visibleWidth)
				{
					break;
				}
			}
			// The entry after the last column holds the right edge; OnPaint draws vertical grid
			// lines up to and including this slot.
			this.columnPosition[this.columnPositionCount] = (int)this.tempRect.X;
			return this.tempRect.X;
		}

		/// <summary>
		/// Draws a subtotal cell in tempRect. currentRow arrives negative, and its complement gives
		/// the first data row, so -6 becomes 5; nextRow is the next regular row start. The
		/// summary's level and aggregate come from vColumnScroll at the same row within the column
		/// block. Only double, decimal and Int32 reference columns yield a value; otherwise, or on
		/// a NaN result, only the background is painted.
		/// </summary>
		private void DrawMeasureSummary(Graphics canvas, CubeColumn cubeColumn, int currentRow, int nextRow, int matrixPosition, bool normal)
		{
			ColumnBase column = cubeColumn.Column;
			canvas.FillRectangle(normal ? this.summaryBackBrush : this.cellSelectionBackBrush, this.tempRect);
			currentRow = ~currentRow;
			// The matrix holds vScrollCount slots per column block, so the remainder is the row in
			// vColumnScroll; slot 57 with vScrollCount 50 gives row 7.
			matrixPosition %= this.vScrollCount;
			int summaryLevel = this.vColumnScroll[matrixPosition] / -1024;
			ColumnBase groupColumn = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[summaryLevel]].Column;
			// The low 8 bits hold the summary's aggregate function; AggregateFunction.Inherit in those
			// bits means the measure's own aggregation is used.
			AggregateFunction aggregateFunction = (AggregateFunction)(this.vColumnScroll[matrixPosition] & 255);
			if (aggregateFunction == AggregateFunction.Inherit)
			{
				aggregateFunction = cubeColumn.Aggregation;
			}
			double value = double.NaN;
			switch (column.DataType)
			{
			case ColumnBase.ColumnType.type_Double:
			case ColumnBase.ColumnType.type_Decimal:
				// Codes below 16 are plain aggregates; higher codes aggregate across the grouping
				// column, for the level in summaryLevel.
				if (aggregateFunction < AggregateFunction.SumOfComponents)
				{
					value = ((cubeColumn.Calculation == null) ? column.Aggregate(this.currentMeasure.Index, currentRow, nextRow, aggregateFunction) : cubeColumn.Calculation(this.currentMeasure.Index, currentRow, nextRow));
				}
				else if (cubeColumn.Calculation == null)
				{
					value = column.SuperAggregate(this.currentMeasure.Index, currentRow, nextRow, cubeColumn.Aggregation, groupColumn, aggregateFunction, summaryLevel);
				}
				else
				{
					value = cubeColumn.SuperAggregate(this.currentMeasure.Index, currentRow, nextRow, groupColumn, aggregateFunction);
				}
				break;
			case ColumnBase.ColumnType.type_Int32:
			{
				ColumnBase dataColumn = cubeColumn.DataColumn;
				if (dataColumn != null && dataColumn.stringData == null)
				{
					if (aggregateFunction < AggregateFunction.SumOfComponents)
					{
						value = column.AggregateByReference(this.currentMeasure.Index, currentRow, nextRow, dataColumn, aggregateFunction);
					}
					else
					{
						value = cubeColumn.SuperAggregate(this.currentMeasure.Index, currentRow, nextRow, groupColumn, aggregateFunction);
					}
				}
				break;
			}
			}
			if (double.IsNaN(value))
			{
				return;
			}
			// Positive infinity is shown as the SET_OF_VALUES text instead of a number.
			if (double.IsPositiveInfinity(value))
			{
				canvas.DrawString(Cube.SET_OF_VALUES, this.cellFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			// LowOrderMask strips the higher codes, so the format choice below depends only on the
			// base function.
			aggregateFunction &= AggregateFunction.LowOrderMask;
			if (aggregateFunction == AggregateFunction.Count || aggregateFunction == AggregateFunction.CountNotNull)
			{
				canvas.DrawString(value.ToString(), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			if (aggregateFunction == AggregateFunction.StandardDeviation)
			{
				canvas.DrawString(value.ToString("#0.0000"), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			// For non-date measures, a dictionary on the data column wins over the measure
			// column's own; without either, the value is formatted with cubeColumn.Format.
			if (column.ExternalType != ColumnBase.ExternalTypeEnum.typeDate)
			{
				MultiDictionary multiDictionary = column.Dictionary;
				if (cubeColumn.DataColumn != null && cubeColumn.DataColumn.Dictionary != null)
				{
					multiDictionary = cubeColumn.DataColumn.Dictionary;
				}
				if (multiDictionary != null)
				{
					canvas.DrawString(multiDictionary.GetDescription(value), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
					return;
				}
				canvas.DrawString(value.ToString(cubeColumn.Format), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			// A date summary is drawn as a date unless it is a Sum with a format other than "T";
			// that case draws FAKE_DATE instead.
			if (aggregateFunction != AggregateFunction.Sum || cubeColumn.Format == "T")
			{
				this.contextDate.DateTime = value;
				canvas.DrawString(this.contextDate.ToString(cubeColumn.Format), this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
				return;
			}
			canvas.DrawString(Cube.FAKE_DATE, this.summaryFont, this.cellForeBrush, this.tempRect, this.cellFormat);
		}

		/// <summary>
		/// Draws one measure cell in tempRect for matrix slot matrixPosition, aggregating rows
		/// rowStart up to rowStop of currentMeasure.Index. It picks the selection or normal
		/// background and sends summary slots to DrawMeasureSummary. It then formats the value by
		/// column type: numeric, string, reference (bit 16 of Type) or dimension.
		/// </summary>
		private void DrawMeasureCell(Graphics canvas, CubeColumn cubeColumn, int matrixPosition)
		{
			int rowStart = this.matrixScroll[matrixPosition];
			int nextPosition = matrixPosition + 1;
			int rowStop = this.matrixScroll[nextPosition];
			// Negative entries are summary slots, so the stop is the next non-negative entry; the
			// sequence 10, -5, 14 gives rows 10 to 14.
			while (rowStop < 0)
			{
				rowStop = this.matrixScroll[++nextPosition];
			}
			bool normal = true;
			// Selection ranges are pixel spans; below VERT_HORIZ_SPLITER they are compared with
			// the cell's Top, otherwise with its Left.
			if (this.selectedQueueLevel < Cube.VERT_HORIZ_SPLITER)
			{
				for (int i = 0; i < this.selectionCounter; i++)
				{
					if (this.selectionRangeStart[i] <= this.tempRect.Top && this.selectionRangeStop[i] > this.tempRect.Top)
					{
						normal = false;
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
						normal = false;
						break;
					}
				}
			}
			if (rowStart < 0)
			{
				this.DrawMeasureSummary(canvas, cubeColumn, rowStart, rowStop, matrixPosition, normal);
				return;
			}
			// Equal bounds mean the combination has no data rows, so only the background is
			// painted.
			if (rowStart == rowStop)
			{
				canvas.FillRectangle(normal ? this.falseCartesianBackBrush : this.cellSelectionBackBrush, this.tempRect);
				return;
			}
			ColumnBase column = cubeColumn.Column;
			if (normal)
			{
				// Calculated parent-child values on rows not edited get the same background as
				// empty combinations.
				canvas.FillRectangle((column.IsParentChildCalculated && !this.currentMeasure.RowIsEdited(rowStart)) ? this.falseCartesianBackBrush : this.cellBackBrush, this.tempRect);
			}
			else
			{
				canvas.FillRectangle(this.cellSelectionBackBrush, this.tempRect);
			}
			StringFormat stringFormat = this.cellFormat;
			double value;
			string text;
			// The low two bits of Type pick the storage type; other values, such as those flagged
			// with 16, fall to default.
			switch ((ColumnBase.ColumnType)((int)column.Type & 3))
			{
			case ColumnBase.ColumnType.type_Double:
			case ColumnBase.ColumnType.type_Decimal:
				value = ((cubeColumn.Calculation == null) ? column.Aggregate(this.currentMeasure.Index, rowStart, rowStop, cubeColumn.Aggregation) : cubeColumn.Calculation(this.currentMeasure.Index, rowStart, rowStop));
				if (double.IsNaN(value))
				{
					return;
				}
				if (double.IsPositiveInfinity(value))
				{
					canvas.DrawString(Cube.SET_OF_VALUES, this.cellFont, this.cellForeBrush, this.tempRect, this.cellFormat);
					return;
				}
				if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
				{
					AggregateFunction aggregation = cubeColumn.Aggregation;
					// Counts and standard deviations of dates are shown as plain numbers; other
					// aggregates are shown as dates.
					if (aggregation != AggregateFunction.Sum)
					{
						if (aggregation != AggregateFunction.Count && aggregation != AggregateFunction.CountNotNull && aggregation != AggregateFunction.StandardDeviation)
						{
							this.contextDate.DateTime = value;
							text = this.contextDate.ToString(cubeColumn.Format);
						}
						else
						{
							text = value.ToString();
						}
					}
					else if (rowStart + 1 < rowStop && cubeColumn.Format != "T")
					{
						// A Sum over more than one row with a format other than "T" shows
						// FAKE_DATE; a single-row Sum is shown as the date itself, or as its
						// dictionary text.
						text = Cube.FAKE_DATE;
					}
					else if (column.Dictionary == null)
					{
						this.contextDate.DateTime = value;
						text = this.contextDate.ToString(cubeColumn.Format);
					}
					else
					{
						text = column.Dictionary.GetDescription(value);
					}
				}
				else if (column.Dictionary == null)
				{
					text = value.ToString(cubeColumn.Format);
				}
				else
				{
					// A dictionary column with a format is drawn as a slider and skips
					// highlighting.
					if (!string.IsNullOrEmpty(cubeColumn.Format))
					{
						this.RenderSlider(canvas, this.tempRect, column, value);
						return;
					}
					text = column.Dictionary.GetDescription(value);
				}
				// Icons and bars are drawn after the background and before the text.
				this.DrawHighlight(cubeColumn, rowStart, canvas, value);
				break;
			case ColumnBase.ColumnType.type_String:
				text = column.AggregateForString(this.currentMeasure.Index, rowStart, rowStop, cubeColumn.Aggregation);
				if (cubeColumn.Aggregation != AggregateFunction.Count && cubeColumn.Aggregation != AggregateFunction.CountNotNull)
				{
					stringFormat = this.cellTextFormat;
					if (column.Dictionary != null)
					{
						text = column.Dictionary.GetDescription(text);
					}
				}
				// A calculated string longer than 10 characters, with "://" starting at an index
				// from 3 to 9, is drawn as a blue link.
				if (column.Formula != null && text.Length > 10 && text.IndexOf("://", 3, 7, StringComparison.Ordinal) > 2)
				{
					canvas.DrawString(text, this.cellFontLink, Brushes.MediumBlue, this.tempRect, stringFormat);
					return;
				}
				break;
			default:
				// Bit 16 marks a column that aggregates through its DataColumn; when there is no
				// DataColumn, nothing is drawn.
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
						text = column.AggregateByReferenceForString(this.currentMeasure.Index, rowStart, rowStop, dataColumn, cubeColumn.Aggregation);
						if (dataColumn.Dictionary != null)
						{
							text = dataColumn.Dictionary.GetDescription(text);
						}
					}
					else
					{
						value = column.AggregateByReference(this.currentMeasure.Index, rowStart, rowStop, dataColumn, cubeColumn.Aggregation);
						if (double.IsNaN(value))
						{
							return;
						}
						this.DrawHighlight(cubeColumn, rowStart, canvas, value);
						if (dataColumn.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
						{
							this.contextDate.DateTime = value;
							text = ((dataColumn.Dictionary != null) ? dataColumn.Dictionary.GetDescription(value) : this.contextDate.ToString(cubeColumn.Format));
						}
						else
						{
							text = ((dataColumn.Dictionary != null) ? dataColumn.Dictionary.GetDescription(value) : value.ToString(cubeColumn.Format));
						}
					}
				}
				else
				{
					stringFormat = this.cellTextFormat;
					// Other columns show their dimension member text, with no aggregation.
					text = column.AggregateForDimension(this.currentMeasure.Index, rowStart, rowStop, AggregateFunction.Nothing);
				}
				break;
			}
			// Formula columns use cellForeBrushCalculated, which OnPaint sets on each paint.
			canvas.DrawString(text, this.cellFont, (column.Formula == null) ? this.cellForeBrush : this.cellForeBrushCalculated, this.tempRect, stringFormat);
		}

		/// <summary>
		/// Draws highlight icons and a progress bar at the left of tempRect for a numeric cell.
		/// This happens only when the first row's navigation entry holds every bit of highliteFlag.
		/// Slots 0 and 1 hold threshold icons, and slot 2 holds a bar.
		/// </summary>
		private void DrawHighlight(CubeColumn cubeColumn, int currentRow, Graphics canvas, double numericValue)
		{
			int index = this.currentMeasure.Index[currentRow];
			if ((this.navigationTable[index] & this.highliteFlag) != this.highliteFlag)
			{
				return;
			}
			int iconOffset = 0;
			for (int i = 0; i < 2; i++)
			{
				HighlightColumn highlightColumn = cubeColumn.Highlights[i];
				if (highlightColumn != null)
				{
					Image image;
					// Tests in order: at or above Level0 gives the top image, below Level2 gives
					// the bottom image, and values in between go up or down by comparison with
					// Level1.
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
						canvas.DrawImage(image, this.tempRect.X + (float)iconOffset, this.tempRect.Y);
					}
					// Each present slot moves the next icon by SLIDER_SIZE, even when its image is
					// null.
					iconOffset += Cube.SLIDER_SIZE;
				}
			}
			HighlightColumn barColumn = cubeColumn.Highlights[2];
			if (barColumn != null)
			{
				// For example, value 75, Level0 50 and Level1 2 give 50 pixels; the result is
				// clamped to 0..100.
				int barWidth = (int)((numericValue - barColumn.ComputedLevel0) * barColumn.ComputedLevel1);
				if (barWidth < 0)
				{
					barWidth = 0;
				}
				bool overflow = barWidth > 100;
				if (barWidth > 100)
				{
					barWidth = 100;
				}
				// The bar image is built on first use.
				if (barColumn.ImageTop == null)
				{
					barColumn.PrepareProgress();
				}
				canvas.DrawImageUnscaledAndClipped(barColumn.ImageTop, new Rectangle((int)this.tempRect.X + iconOffset, (int)this.tempRect.Y + 2, barWidth, 14));
				if (overflow)
				{
					// ">>" near the end of the full-length bar marks a value past the range.
					canvas.DrawString(">>", this.Font, Brushes.Black, (float)((int)this.tempRect.X + iconOffset + 84), (float)((int)this.tempRect.Y + 2));
				}
			}
		}

		/// <summary>
		/// Draws a dictionary value as a segmented slider that fills rect, with the description
		/// text on top. Segments are drawn only when the dictionary holds at least two entries.
		/// </summary>
		internal void RenderSlider(Graphics canvas, RectangleF rect, ColumnBase column, double number)
		{
			canvas.FillRectangle(Brushes.White, rect);
			if (double.IsNaN(number))
			{
				return;
			}
			// GetDescriptionAndProgress also rewrites number to a position on the segments; the
			// position is negative when the value is out of range.
			string descriptionAndProgress = column.Dictionary.GetDescriptionAndProgress(ref number);
			int segmentCount = column.Dictionary.Count - 1;
			if (segmentCount > 0)
			{
				// For example, width 90 with 4 entries gives 3 segments of 30, and position 1.5
				// fills 45 pixels.
				float segmentWidth = rect.Width / (float)segmentCount;
				float offset = rect.X + 2f;
				for (int i = 0; i < segmentCount; i++)
				{
					canvas.FillRectangle(column.IsReadOnly ? Brushes.WhiteSmoke : Brushes.BlanchedAlmond, offset, rect.Y + 1f, segmentWidth - 2f, rect.Height - 2f);
					offset += segmentWidth;
				}
				if (number < 0.0)
				{
					// -1 means below the range, shown as "<<" with the slider at 0; any other
					// negative means above, shown as ">>" with the slider at the end.
					canvas.DrawString((number == -1.0) ? "<<" : ">>", this.headerFont, Brushes.Red, rect.X, rect.Y);
					number = ((number == -1.0) ? 0.0 : ((double)segmentCount));
				}
				offset = (float)(segmentWidth * number);
				canvas.FillRectangle(this.sliderBrush, rect.X, rect.Y, offset, rect.Height);
				canvas.FillRectangle(Brushes.RoyalBlue, rect.X + offset, rect.Y + 1f, 2f, rect.Height - 2f);
			}
			canvas.DrawString(descriptionAndProgress, this.cellFont, this.cellForeBrush, rect, this.cellFormat);
		}

		/// <summary>
		/// Draws data cells when each measure has its own column and returns the Y just past the
		/// last drawn cell of the final column. The walk starts at the scrolled group and measure
		/// and moves column by column until width is reached. Each column runs from vScrollValue
		/// down to height or the last matrix row.
		/// </summary>
		private float DrawMeasureInColumn(Graphics canvas, float left, float top, float width, float height)
		{
			// height becomes the top of the last row that fits completely.
			height += top - (float)this.rowSize;
			this.tempRect.X = left;
			// Ensures at least one column is drawn.
			if (width <= this.tempRect.X)
			{
				width = this.tempRect.X + 1f;
			}
			this.tempRect.Height = this.rowInnerSize;
			int group = this.hScrollValue / this.measureCountHoriz;
			int measure = this.hScrollValue % this.measureCountHoriz;
			// Slots are stored in blocks of vScrollCount per group, counted from leftMatrixRange;
			// vScrollCount 50, group 3, leftMatrixRange 2 and row 7 give slot 57.
			int groupMatrixStart = this.vScrollCount * (group - this.leftMatrixRange);
			while (this.tempRect.X < width)
			{
				int row = this.vScrollValue;
				CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.measureHierarchy[measure]];
				this.tempRect.Width = (float)(cubeColumn.Width - 1);
				this.tempRect.Y = top;
				while (this.tempRect.Y <= height)
				{
					this.DrawMeasureCell(canvas, cubeColumn, groupMatrixStart + row);
					this.tempRect.Y += (float)this.rowSize;
					if (++row == this.vScrollCount)
					{
						break;
					}
				}
				this.tempRect.X += this.tempRect.Width + 1f;
				// After the last measure of a group, the walk moves to the next group's block.
				if (++measure >= this.measureCountHoriz)
				{
					measure = 0;
					group++;
					groupMatrixStart += this.vScrollCount;
				}
			}
			return this.tempRect.Y;
		}

		/// <summary>
		/// Draws data cells when measures are stacked in rows: each matrix row spans
		/// measureCountVert sub-rows of a fixed-width column, with one column per group. It returns
		/// the bottom of the lowest drawn cell, and the do-while draws at least one column.
		/// </summary>
		private float DrawMeasureInRow(Graphics canvas, float left, float top, float width, float height)
		{
			height += top - (float)this.rowSize;
			this.tempRect.X = left;
			this.tempRect.Height = this.rowInnerSize;
			this.tempRect.Width = (float)(this.defaultHorizontalSize - 1);
			float dataRowHeight = (float)(this.rowSize * this.measureCountVert);
			float lowestY = 0f;
			int columnMatrixStart = this.vScrollCount * (this.hScrollValue - this.leftMatrixRange);
			do
			{
				// Each column restarts from the scrolled position; measureCountVert 2 with
				// vScrollValue 3 starts at row 1, measure 1.
				int row = this.vScrollValue / this.measureCountVert;
				int measure = this.vScrollValue % this.measureCountVert;
				int dataRow = row;
				// Screen sub-row i draws one measure down the column every dataRowHeight, then the
				// measure advances and wraps to the next data row. In the example above, sub-row 0
				// draws measure 1 of rows 1, 2 and onward, and sub-row 1 draws measure 0 of rows
				// 2, 3 and onward.
				for (int i = 0; i < this.measureCountVert; i++)
				{
					CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.measureHierarchy[measure]];
					this.tempRect.Y = top + (float)(i * this.rowSize);
					while (this.tempRect.Y <= height)
					{
						this.DrawMeasureCell(canvas, cubeColumn, columnMatrixStart + row);
						if (this.tempRect.Y > lowestY)
						{
							lowestY = this.tempRect.Y;
						}
						this.tempRect.Y += dataRowHeight;
						if (++row >= this.vScrollCount)
						{
							break;
						}
					}
					if (++measure == this.measureCountVert)
					{
						measure = 0;
						if (++dataRow >= this.vScrollCount)
						{
							break;
						}
					}
					row = dataRow;
				}
				this.tempRect.X += this.tempRect.Width + 1f;
				columnMatrixStart += this.vScrollCount;
			}
			while (this.tempRect.X < width);
			// lowestY is the top of the lowest cell, so one row is added.
			return lowestY + (float)this.rowSize;
		}

		/// <summary>
		/// Draws the row headers only when some height remains, then the cells in the layout
		/// selected by showMeasureInColumn, and returns the bottom Y for OnPaint.
		/// </summary>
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

		/// <summary>
		/// Draws the filter, plus and minus icons and the caption above each row-header column, and
		/// the icons to the left of each column-header row. The deepest level of a dimension gets
		/// no plus or minus icons. With no row dimensions, nothing is drawn, not even the
		/// column-header icons.
		/// </summary>
		private void DrawPlusMinusLevels(Graphics canvas)
		{
			int lastFoldLevel = this.maximalHorizontal;
			if (this.cubeDocument.horizontalCount == 0)
			{
				return;
			}
			if (lastFoldLevel + 1 >= this.cubeDocument.horizontalCount)
			{
				lastFoldLevel--;
			}
			for (int i = 0; i <= this.maximalHorizontal; i++)
			{
				CubeColumn cubeColumn = this.cubeDocument.cubeColumn[this.cubeDocument.horizontalColumn[i]];
				ColumnBase column = cubeColumn.Column;
				float x = (float)(this.columnPosition[i] + 2);
				// Icons sit in the strip above the header rows: 13 pixels plus navigatorGap above
				// cubeOffsetY.
				float y = this.cubeOffsetY - 13f - (float)this.navigatorGap;
				canvas.DrawImage(this.popupIconFilter[cubeColumn.FilterState], x, y);
				if (i <= lastFoldLevel)
				{
					x += 14f;
					canvas.DrawImage(this.plusIcon, x, y);
					x += 14f;
					canvas.DrawImage(this.minusIcon, x, y);
				}
				x += 14f;
				// The caption gets the width left after the icons (three or one BMP_SIZE) and 4
				// more pixels; it is skipped when no width remains.
				RectangleF rectangleF = new RectangleF(x, y + 1f, (float)(cubeColumn.Width - Cube.BMP_SIZE * ((i <= lastFoldLevel) ? 3 : 1) - 4), 14f);
				if (rectangleF.Width > 0f)
				{
					// The gradient fades the caption toward the right, and the brush is disposed
					// after each use.
					Brush brush = new LinearGradientBrush(rectangleF, Color.Black, SystemColors.AppWorkspace, 0f);
					canvas.DrawString(cubeColumn.ToString(), this.headerFont, brush, rectangleF, this.cellTextFormat);
					brush.Dispose();
				}
			}
			int lastVerticalFoldLevel = this.maximalVertical;
			if (lastVerticalFoldLevel >= this.cubeDocument.verticalCount)
			{
				lastVerticalFoldLevel--;
			}
			for (int j = 0; j < this.maximalVertical; j++)
			{
				CubeColumn cubeColumn2 = this.cubeDocument.cubeColumn[this.cubeDocument.verticalColumn[j]];
				ColumnBase column2 = cubeColumn2.Column;
				// Column-header icons sit left of cubeOffsetX in row j: the filter icon, then the
				// minus icon, then the plus icon further left.
				canvas.DrawImage(this.popupIconFilter[cubeColumn2.FilterState], this.cubeOffsetX - 13f - 2f, (float)(j * this.rowSize + this.navigatorGap));
				if (j < lastVerticalFoldLevel)
				{
					canvas.DrawImage(this.minusIcon, this.cubeOffsetX - 26f - 3f, (float)(j * this.rowSize + this.navigatorGap));
					canvas.DrawImage(this.plusIcon, this.cubeOffsetX - 39f - 4f, (float)(j * this.rowSize + this.navigatorGap));
				}
			}
		}

		/// <summary>
		/// Paints the whole control. In chart mode the scrollbars are hidden and DrawChart draws;
		/// if it returns false, the grid is painted instead and the scrollbars are shown again.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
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
			// Calculated values are drawn in Tomato when the data space's calculation counter
			// matches LastCalculationCounter, and in black otherwise.
			this.cellForeBrushCalculated = ((this.currentMeasure != null && currentMeasure.DataSpace.CalculationCounter == this.LastCalculationCounter) ? Brushes.Tomato : Brushes.Black);
			// Selection ranges are counted from zero on each paint.
			this.selectionCounter = 0;
			float right;
			float bottom;
			if (this.currentMeasure != null && this.currentMeasure.EnabledRows > 0)
			{
				// navigationOnScreen is rebuilt by the header methods on each paint.
				for (int i = 0; i < Cube.MAX_ROWS_COLUMNS; i++)
				{
					this.navigationOnScreen[i] = 0;
				}
				right = this.DrawVerticalHeader(graphics);
				if (right > (float)base.Width)
				{
					right = (float)base.Width;
				}
				// The cell area excludes the scrollbar width, and its height starts below the
				// header rows.
				bottom = this.DrawDimensionAndMeasure(graphics, right - Cube.SCROLL_SIZE, (float)this.visibleHeight - this.cubeOffsetY);
			}
			else
			{
				right = 0f;
				bottom = 0f;
			}
			float lineLength = right - this.cubeOffsetX;
			if (lineLength > 0f)
			{
				// Horizontal grid lines fall rowInnerSize below each row top, one every rowSize,
				// down to bottom.
				for (float lineY = this.cubeOffsetY + this.rowInnerSize; lineY < bottom; lineY += (float)this.rowSize)
				{
					graphics.FillRectangle(this.lineBrush, this.cubeOffsetX, lineY, lineLength, 1f);
				}
				lineLength = bottom - this.cubeOffsetY;
				// Vertical lines are drawn one pixel left of each data column position except the
				// first, through the right-edge slot.
				for (int j = this.maximalHorizontal + (this.showMeasureInColumn ? 2 : 3); j <= this.columnPositionCount; j++)
				{
					graphics.FillRectangle(this.lineBrush, (float)(this.columnPosition[j] - 1), this.cubeOffsetY, 1f, lineLength);
				}
			}
			// Fills the square where the two scrollbars meet, then the top-left corner above the
			// row headers.
			graphics.FillRectangle(this.lineBrush, (float)this.visibleWidth, (float)this.visibleHeight, Cube.SCROLL_SIZE, Cube.SCROLL_SIZE);
			graphics.FillRectangle(SystemBrushes.AppWorkspace, 0f, 0f, this.cubeOffsetX, this.cubeOffsetY);
			// Clears the area right of the last column and below the last row with the workspace
			// color; when nothing was drawn, right is 0, so the full width is cleared.
			if (right < (float)this.visibleWidth && this.cubeOffsetX < right)
			{
				graphics.FillRectangle(SystemBrushes.AppWorkspace, right, 0f, (float)this.visibleWidth - right, (float)this.visibleHeight);
			}
			if (right == 0f)
			{
				right = (float)this.visibleWidth;
			}
			if (bottom < (float)this.visibleHeight)
			{
				graphics.FillRectangle(SystemBrushes.AppWorkspace, 0f, bottom, right, (float)this.visibleHeight - bottom);
			}
			// During a column resize, guide lines mark the old and the new edge.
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
			// The glass strip is shown when the data columns begin at or past the visible width;
			// it is tiled down the right edge, and its bitmap is created on first need.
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
		/// Sets IsChartIncorrect before base.Refresh, so the next paint treats the chart as out of
		/// date.
		/// </summary>
		public override void Refresh()
		{
			this.IsChartIncorrect = true;
			base.Refresh();
		}

		/// <summary>
		/// Empties the column list of the cube editor's combo box.
		/// </summary>
		internal void ReDesign()
		{
			this.cubeEditor.cmbColumns.Items.Clear();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Mono reports a change of the cube's own bounds with no affected control.
			if (levent.AffectedControl == this || levent.AffectedControl == null)
			{
				// Recomputes the visible area, so Height 230 with rowSize 20 gives 11 rows; the
				// scrollbars take SCROLL_SIZE at the right and bottom, and SetScrolls runs after
				// the new sizes are stored.
				this.visibledRows = base.Height / this.rowSize;
				this.visibleWidth = base.Width - Cube.SCROLL_SIZE;
				this.visibleHeight = base.Height - Cube.SCROLL_SIZE;
				this.SetScrolls();
				this.vScroll.SetBounds(this.visibleWidth, 0, Cube.SCROLL_SIZE, this.visibleHeight);
				this.hScroll.SetBounds(0, this.visibleHeight, this.visibleWidth, Cube.SCROLL_SIZE);
			}
		}
	}
}
