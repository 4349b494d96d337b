/*
 * Writes the cube's current view into an Excel 97-2003 workbook through NPOI's HSSF classes and
 * saves it to a file. Export copies the cube's layout into fields through InitComponents and
 * creates every sheet row up front. It then fills the column headers across the top, the row
 * headers down the left, the measure labels and the data cells, in that order, and finally freezes
 * the header panes and labels the corner. All the writers share the layout fields and the scroll,
 * navigation and matrix tables taken from the cube. Runs of equal header labels become merged
 * regions through MergeRegion, and GetColorIndex and GetExcelFont match colors and fonts against
 * the workbook palette.
 */
using System;
using System.Collections.Generic;
using CyraVex.DataEngine;
using System.Drawing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using Cube=CyraVex.Controls.Cube.Cube;
using CubeDocument=CyraVex.Controls.Cube.CubeDocument;
using CubeColumn=CyraVex.Controls.Cube.CubeColumn;
using NPOI.SS.UserModel;

namespace CyraVex.CubeExporter {
	/// <summary>
	/// Each export keeps its state in these fields, which InitComponents overwrites at the start of
	/// every Export call.
	/// </summary>
	public class ExcelExporter : CyraVex.Controls.Cube.ICubeExport {
		private const string FAKE_DATE = "-/-";
		/// <summary>
		/// Row-header levels are tested against a navigation entry starting at this bit, so level j
		/// uses bit 16+j; column-header levels use the low bits starting at bit 0.
		/// </summary>
		private const int SECOND_DIM = 1 << 16;
		private const string HEADER_FONT_NAME = "Tahoma";

		private Cube cube;
		private CyraVex.Controls.Cube.CubeDocumentBase cubeDocument;
		private CyraVex.DataEngine.MeasureSpace currentMeasure;
		private bool showMeasureInColumn;
		private int measureCountHoriz;
		private int measureCountVert;
		private ICellStyle emptyStyle;

		/// <summary>
		/// Index of the last row-header level, so the left header block spans columns 0 to
		/// maximalHorizontal.
		/// </summary>
		private int maximalHorizontal;
		private int hScrollCount;
		private int[] hColumnScroll;

		/// <summary>
		/// Number of column-header levels; they occupy rows 0 to maximalVertical-1.
		/// </summary>
		private int maximalVertical;
		private int vScrollCount;
		private int[] vColumnScroll;

		private int[] plusTable;
		/// <summary>
		/// Start offsets into the measure index, one per data cell, laid out column by column;
		/// ExportDataToExcell reads a cell's records as the span from its entry to the next
		/// non-negative entry.
		/// </summary>
		private int[] matrixScroll;

		
		public int Export(Cube cube, String fileName) {
	        InitComponents(cube);
			HSSFWorkbook wb = new HSSFWorkbook();
			emptyStyle = wb.CreateCellStyle();
			emptyStyle.FillPattern = FillPattern.SolidForeground;
            emptyStyle.FillForegroundColor = GetColorIndex(wb, Color.FromArgb(244, 244, 240), Color.FromArgb(244, 244, 240));
			ISheet sheet = wb.CreateSheet("Kostka");

			// Every later stage calls GetRow without a null check, so all rows must exist first.
			// For example, 4 row positions, 2 measures in rows and 2 header levels give rows 0 to
			// 10.
			for (int i=0; i<=vScrollCount*measureCountVert+maximalVertical; i++) {
				sheet.CreateRow(i);
			}

			ExportVerticalToExcel(wb, sheet);
			ExportHorizontalToExcell(wb, sheet);
			ExportMeasuresToExcell(wb, sheet);
			ExportDataToExcell(wb, sheet);

			// Freezes the left header columns, plus the measure-label column when measures run
			// down the rows, and the header rows, plus the measure-name row when measures run
			// across.
			sheet.CreateFreezePane(maximalHorizontal + (showMeasureInColumn ? 1 : 2), 
				maximalVertical + (showMeasureInColumn ? 1 : 0));

			// Merges each horizontal dimension's title cell down over the header band; skipped
			// when that band would have no rows, and a band of one row is not merged (NPOI takes
			// no region of a single cell).
			if (maximalVertical+(showMeasureInColumn ? 0 : -1)>=0) {
				IRow row = sheet.GetRow(0);
				for (int i=0; i<=maximalHorizontal; i++) {
					if (maximalVertical+(showMeasureInColumn ? 0 : -1)>0)
						sheet.AddMergedRegion(new CellRangeAddress(0, maximalVertical+(showMeasureInColumn ? 0 : -1), i, i));
					ICell cell = row.GetCell(i);
					if (cell==null) {
						cell = row.CreateCell(i);
					}
					// Puts each row-header level's title into its column at row 0, the top-left
					// cell of the merged area.
					cell.SetCellValue(cubeDocument.cubeColumn[cubeDocument.HorizontalColumn[i]].ToString());
				}
				// When measures run down the rows, the measure-label column beside the row headers
				// is merged over the same band, but only when that band spans more than one row.
				if (!showMeasureInColumn && maximalVertical>1) {
					sheet.AddMergedRegion(new CellRangeAddress(0, maximalVertical+(showMeasureInColumn ? 0 : -1), 
						    maximalHorizontal+1, maximalHorizontal+1));
				}
			}

			// FileMode.Create replaces any existing file; any exception from opening or writing
			// goes to the caller, and the 0 is returned only after a complete write.
			FileStream fileOut = new FileStream(fileName, FileMode.Create);
			wb.Write(fileOut);
			fileOut.Close();
			return 0;
		}


		// Helper functions //
		private void MergeRegion(ISheet sheet, CellRangeAddress range, ICellStyle style) {
			// The top-left cell keeps the label that the caller already wrote. Every other cell in
			// the range is created new with the style, so borders and fill cover the whole merged
			// area. CreateCell replaces any cell already at that position.
			bool firstCell=false;
			for (int i=range.FirstRow; i<=range.LastRow; i++) {
				IRow row = sheet.GetRow(i);
				for (int j=range.FirstColumn; j<=range.LastColumn; j++) {
					if (firstCell) {
						row.CreateCell(j).CellStyle = style;
					} else {
						firstCell = true;
					}
				}
			}
			sheet.AddMergedRegion(range);
		}

		/// <summary>
		/// Next palette slot to overwrite when no existing palette entry matches a color;
		/// InitComponents resets it to 48 for each export.
		/// </summary>
		private short colorReservedIndex;
		
		private short GetColorIndex(HSSFWorkbook wb, Color firstColor, Color secondColor) {
			HSSFPalette cp = wb.GetCustomPalette();
			// Averages the two colors channel by channel, since + binds tighter than >>; for
			// example (200,100,0) and (100,100,50) give (150,100,25).
			Color color = Color.FromArgb((byte)(firstColor.R+secondColor.R>>1), 
				(byte)(firstColor.G+secondColor.G>>1), (byte)(firstColor.B+secondColor.B>>1));
			HSSFColor excelColor = cp.FindColor((byte)color.R, (byte)color.G, (byte)color.B);
			// Looks for an exact match in the palette first; otherwise the color goes into the
			// next reserved slot, and each new color uses one more slot.
			if (excelColor==null) {
				cp.SetColorAtIndex(colorReservedIndex, (byte)color.R, (byte)color.G, (byte)color.B);
				return colorReservedIndex++;
			} else {
				return	excelColor.Indexed;
			}
		}

		private IFont GetExcelFont(HSSFWorkbook wb, Color kolor, bool bold) {
			short colorIndex = GetColorIndex(wb, kolor, kolor);
			
			IFont font0 = wb.GetFontAt((short)0);
			// Looks for an existing font with the default font's size and style but in Tahoma,
			// with the given color and boldness, so that repeated header styles share one font.
			IFont	font = wb.FindFont(bold ? true : font0.IsBold,
				colorIndex, (short)font0.FontHeight,
				HEADER_FONT_NAME, font0.IsItalic, font0.IsStrikeout,
				font0.TypeOffset, font0.Underline);
			if (font==null) {
				// A new font sets only name, color and bold, leaving the other attributes at
				// NPOI's defaults.
				font = wb.CreateFont();
				font.FontName = HEADER_FONT_NAME;
				font.Color = colorIndex;
				if (bold) {
					font.IsBold = true;
				}
			}
			return font;
			}

		private void ExportVerticalToExcel(HSSFWorkbook wb, ISheet sheet) {
			short doubleFormat = wb.CreateDataFormat().GetFormat("@");
			// One style per column-header level, with the level's text color and a fill that
			// averages its two colors.
			ICellStyle[] vStyles = new ICellStyle[maximalVertical];
			for (int i=0; i<maximalVertical; i++) {
				CubeColumn col = cubeDocument.cubeColumn[cubeDocument.VerticalColumn[i]];
				vStyles[i] = wb.CreateCellStyle();
				vStyles[i].DataFormat = doubleFormat;
				vStyles[i].BorderBottom = BorderStyle.Thin;
				vStyles[i].BorderTop = BorderStyle.Thin;
				vStyles[i].BorderLeft = BorderStyle.Thin;
				vStyles[i].BorderRight = BorderStyle.Thin;
				vStyles[i].VerticalAlignment = VerticalAlignment.Top;
				vStyles[i].FillPattern = FillPattern.SolidForeground;
				vStyles[i].SetFont(GetExcelFont(wb, col.ForeBrush.Color, true));
				vStyles[i].FillForegroundColor = GetColorIndex(wb, col.FirstColor, col.SecondColor);
			}
			// Pending merge spans per level; the arrays are sized 16. beginHorizontalMerge holds
			// the first column of a span, and endHorizontalMerge holds its last row, which is j
			// unless the label reaches down to deeper levels.
			int[] beginHorizontalMerge = new int[16];
			int[] endHorizontalMerge = new int[16];
			for (int h=0; h<beginHorizontalMerge.Length; h++) {
				beginHorizontalMerge[h] = maximalHorizontal+(showMeasureInColumn ? 1 : 2);
				endHorizontalMerge[h] = h;
			}
			for (int i=0; i<hScrollCount; i++) {
				// The column just before this position's first column. For example, with
				// maximalHorizontal 1 and two measures across, position 0 gives col 1 and writes
				// at column 2, and position 1 gives col 3 and writes at column 4.
				int col = maximalHorizontal+i*measureCountHoriz+(showMeasureInColumn ? 0 : 1);
				int bitmask = plusTable[currentMeasure.Index[hColumnScroll[i]]];
				// Bit j of header is set when a new label starts at level j at this position.
				int header = cube.NextHeader(i, 0);
				for (int j=0, mask=0x01; j<maximalVertical; j++, mask<<=1) {
					if ((header & mask) > 0) {
						ICell cell = sheet.GetRow(j).CreateCell(col+1);
						cell.SetCellValue(cube.Header[j]);
						cell.CellStyle = vStyles[j];
						// A new label closes the previous span at its level, which ends at col.
						// The span is merged only when it covers more than one cell.
						if (beginHorizontalMerge[j]<col || endHorizontalMerge[j]>j) {
							MergeRegion(sheet, new CellRangeAddress(j, endHorizontalMerge[j],
								(int)beginHorizontalMerge[j], col), vStyles[j]);
						}
						beginHorizontalMerge[j] = col+1;
						// A clear navigation bit makes this label reach down to the last header
						// row. Every deeper level's pending span is then closed and restarted, and
						// the scan of deeper levels stops.
						if ((bitmask & mask)==0 && j+1<maximalVertical) {
							endHorizontalMerge[j] = maximalVertical-1;
							for (int k=j+1; k<maximalVertical; k++) {
								if (beginHorizontalMerge[k]<col || endHorizontalMerge[k]>k) {
									MergeRegion(sheet, new CellRangeAddress(k, endHorizontalMerge[k], 
									(int)beginHorizontalMerge[k], col), vStyles[j]);
								}
								beginHorizontalMerge[k] = col+1;
								endHorizontalMerge[k] = k;
							}
							break;
						} else {
							endHorizontalMerge[j] = j;
						}
					}
				}
			}
			// Closes the spans still open after the last position, which end at the last data
			// column.
			for (int j=0; j<maximalVertical; j++) {
				int col = maximalHorizontal+hScrollCount*measureCountHoriz + 
					(showMeasureInColumn ? 0 : 1);
				if (beginHorizontalMerge[j]<col || endHorizontalMerge[j]>j) {
					MergeRegion(sheet, new CellRangeAddress(j, endHorizontalMerge[j],
					                                        (int)beginHorizontalMerge[j], col), vStyles[j]);
				}
			}
		}

		private void ExportHorizontalToExcell(HSSFWorkbook wb, ISheet sheet) {
			short doubleFormat = wb.CreateDataFormat().GetFormat("@");
			ICellStyle[] hoStyle = new ICellStyle[maximalHorizontal+1];
			for (int i=0; i<=maximalHorizontal; i++) {
				CubeColumn col = cubeDocument.cubeColumn[cubeDocument.HorizontalColumn[i]];
				hoStyle[i] = wb.CreateCellStyle();
				hoStyle[i].DataFormat = doubleFormat;
				hoStyle[i].BorderBottom = BorderStyle.Thin;
				hoStyle[i].BorderTop = BorderStyle.Thin;
				hoStyle[i].BorderLeft = BorderStyle.Thin;
				hoStyle[i].BorderRight = BorderStyle.Thin;
				hoStyle[i].VerticalAlignment = VerticalAlignment.Top;
				hoStyle[i].FillPattern = FillPattern.SolidForeground;
				hoStyle[i].SetFont(GetExcelFont(wb, col.ForeBrush.Color, true));
				hoStyle[i].FillForegroundColor = GetColorIndex(wb, col.FirstColor, col.SecondColor);
			}

			// Mirror of the column-header bookkeeping. endVerticalMerge[j] holds the first row of
			// a pending span, and beginVerticalMerge[j] holds its last column, which is wider than
			// j when a label stretches across deeper levels.
			int[] beginVerticalMerge = new int[16];
			int[] endVerticalMerge = new int[16];
			for (int h=0; h<beginVerticalMerge.Length; h++) {
				beginVerticalMerge[h] = h;
				endVerticalMerge[h] = maximalVertical;
			}
			for (int i=0; i<vScrollCount; i++) {
				// Data row for this position. For example, with maximalVertical 2 and 3 measures
				// in rows, position 0 is row 2 and position 1 is row 5.
				int row = i*measureCountVert+maximalVertical+(showMeasureInColumn ? 1 : 0);
				IRow hRow = sheet.GetRow(row);
				int cubeColumn = vColumnScroll[i];
				// A non-negative entry is a plain position with its navigation entry at that
				// index. A negative entry takes the other branch.
				if (cubeColumn>=0) {
					int bitmask = plusTable[cubeColumn];
					int header = cube.NextHeader(i, 1);
					for (int j=0, mask=0x01, firstMask=SECOND_DIM; j<=maximalHorizontal; 
						j++, mask<<=1, firstMask<<=1) {
						if ((header & mask)>0) {
							ICell cell = hRow.CreateCell(j);
							cell.SetCellValue(cube.Header[j]);
							cell.CellStyle = hoStyle[j];
							if (endVerticalMerge[j]<row-1 || beginVerticalMerge[j]>j) {
								MergeRegion(sheet, new CellRangeAddress(endVerticalMerge[j], row-1, 
								                                        j, (int)beginVerticalMerge[j]), hoStyle[j]);
							}
							endVerticalMerge[j] = row;
							// A clear bit 16+j makes the label stretch to the rightmost header
							// column, and the deeper levels' spans are closed and restarted as in
							// the column headers.
							if ((bitmask & firstMask)==0 && j<maximalHorizontal) {
								beginVerticalMerge[j] = maximalHorizontal;
								for (int k=j+1; k<=maximalHorizontal; k++) {
									if (endVerticalMerge[k]<row-1 || beginVerticalMerge[k]>k) {
										MergeRegion(sheet, new CellRangeAddress(endVerticalMerge[k], row-1,
									    	k, (int)beginVerticalMerge[k]), hoStyle[j]);
									}
									endVerticalMerge[k] = row;
									beginVerticalMerge[k] = k;
								}
								break;
							} else {
								beginVerticalMerge[j] = j;
							}
						}
					}
				} else {
					// NextHeader is called in this branch too, before cube.Header is read.
					cube.NextHeader(i, 1);
					// The level comes from dividing by -1024; for example -2048 gives level 2.
					// That level and every deeper one close their spans, and new spans start
					// stretching to the last header column.
					int col = cubeColumn / -1024;
					ICell cell = hRow.CreateCell(col);
					cell.SetCellValue(cube.Header[col]);
					cell.CellStyle = hoStyle[col];
					for (int k=col; k<=maximalHorizontal; k++) {
						if (endVerticalMerge[k]<row-1 || beginVerticalMerge[k]>k) {
							MergeRegion(sheet, new CellRangeAddress(endVerticalMerge[k], row-1,
									k, (int)beginVerticalMerge[k]), hoStyle[col]);
						}
						endVerticalMerge[k] = row;
					    beginVerticalMerge[k] = maximalHorizontal;
					}
				}
			}
			for (int j=0; j<=maximalHorizontal; j++) {
				// Last data row; every span still open is closed there.
				int row = maximalVertical+vScrollCount*measureCountVert + 
					(showMeasureInColumn ? 1 : 0) - 1;
				if (endVerticalMerge[j]<row || beginVerticalMerge[j]-j>0) {
					MergeRegion(sheet, new CellRangeAddress(endVerticalMerge[j], row, j, 
					    (int)beginVerticalMerge[j]), hoStyle[j]);
				}
			}
		}

		private void ExportMeasuresToExcell(HSSFWorkbook wb, ISheet sheet) {
			ICellStyle[] mStyles = new ICellStyle[cubeDocument.MeasureCount];

			short doubleFormat = wb.CreateDataFormat().GetFormat("@");
			for (int i=0; i<cubeDocument.MeasureCount; i++) {
				CubeColumn col = cubeDocument.cubeColumn[cubeDocument.MeasureColumn[i]];
				mStyles[i] = wb.CreateCellStyle();
				mStyles[i].DataFormat = doubleFormat;
				mStyles[i].BorderBottom = BorderStyle.Thin;
				mStyles[i].BorderTop = BorderStyle.Thin;
				mStyles[i].BorderLeft = BorderStyle.Thin;
				mStyles[i].BorderRight = BorderStyle.Thin;
				if (showMeasureInColumn) {
					mStyles[i].Alignment = HorizontalAlignment.Center;
					mStyles[i].VerticalAlignment = VerticalAlignment.Center;
					mStyles[i].WrapText = true;
				}
				mStyles[i].FillPattern = FillPattern.SolidForeground;
				mStyles[i].SetFont(GetExcelFont(wb, col.ForeBrush.Color, true));
				mStyles[i].FillForegroundColor = GetColorIndex(wb, col.FirstColor, col.SecondColor);
			}

			// NPOI widths are in 1/256 of a character, so each 6 units of Width make one
			// character; a Width of 60 gives 2560, ten characters.
			double colWidthConst = 256d/6d;
	        for(int i=0; i<=maximalHorizontal; i++)
	        {
				CubeColumn col = cubeDocument.cubeColumn[cubeDocument.HorizontalColumn[i]];
		        sheet.SetColumnWidth((short)i, (int)(col.Width*colWidthConst));
	        }

			if (showMeasureInColumn) {
				IRow row = sheet.GetRow(maximalVertical);
				// The measure-name row is three times its height so the wrapped names fit.
				row.Height = (short)(row.Height*3);
				for (int i=0; i<hScrollCount; i++) {
					for (int j=0; j<measureCountHoriz; j++) {
						CubeColumn col = cubeDocument.cubeColumn[cubeDocument.MeasureColumn[j]];
						// Measure j of horizontal position i; with maximalHorizontal 1 and 3
						// measures, position 1's measures go to columns 5, 6 and 7.
						int cellNumber = maximalHorizontal+i*measureCountHoriz+j+1;
				        sheet.SetColumnWidth((short)cellNumber, (int)(col.Width*colWidthConst));
						ICell hCel = row.CreateCell(cellNumber);
						hCel.SetCellValue((col.ToString()));
						hCel.CellStyle = mStyles[j];
					}
				}
			} else {
				// With measures in rows, every measure name goes into the single column after the
				// row headers, one name per row of each position's group.
				int columnIndex = maximalHorizontal + 1;
				for (int i=0; i<vScrollCount; i++) {
					for (int j=0; j<measureCountVert; j++) {
						IRow row = sheet.GetRow(i * measureCountVert + j + maximalVertical);
						CubeColumn col = cubeDocument.cubeColumn[cubeDocument.MeasureColumn[j]];
						ICell hCel = row.CreateCell(columnIndex);
						hCel.SetCellValue((col.ToString()));
						hCel.CellStyle = mStyles[j];
					}
				}
			}
		}
		
		private string PureFormat(string userFormat) {
			// Converts a .NET currency or percent format into an Excel pattern. It formats 0.01 in
			// the current culture, turns the culture's decimal separator, read from "1.0", into a
			// period, and replaces the digit 1 with "#0". For example, "1,00 %" becomes "#0.00 %".
			string s = (0.01).ToString(userFormat);
			string d = (1.0).ToString("0.0");
			return s.Replace(d[1], '.').Replace("1", "#0");
		}

		private void ExportDataToExcell(HSSFWorkbook wb, ISheet sheet) {
			IDataFormat dataFormat = wb.CreateDataFormat();
			// Index of the first data column, not a row; empty values are written as a space only
			// in that column.
			int endRow = maximalHorizontal + (showMeasureInColumn ? 1 : 2);

			for (int c=0; c<cubeDocument.MeasureCount; c++) {
				CubeColumn cubeColumn = cubeDocument.cubeColumn[cubeDocument.MeasureColumn[c]];
				ColumnBase column = cubeColumn.Column;
				MultiDictionary dic = column.Dictionary;
				DimensionSpace dimension = column.ReferenceSpace as DimensionSpace;
				ColumnBase.ColumnType columnType = column.DataType;
				// Int32 measures with no dimension reference count as numbers, and Double or
				// Decimal ones count as dates only when their external type says so; other cases
				// keep the enum's zero value.
				ColumnBase.ExternalTypeEnum externalType = 0;

				if (columnType == ColumnBase.ColumnType.type_Int32 && dimension == null)
					externalType = ColumnBase.ExternalTypeEnum.typeDouble;
				if (columnType == ColumnBase.ColumnType.type_Decimal || columnType == ColumnBase.ColumnType.type_Double)
					externalType = column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate 
						? ColumnBase.ExternalTypeEnum.typeDate : ColumnBase.ExternalTypeEnum.typeDouble;
				
				ICellStyle style = wb.CreateCellStyle();
				// Stays at built-in format 0 when none of the branches below matches.
				short mFormat = 0;
				if (externalType == ColumnBase.ExternalTypeEnum.typeDate) {
					mFormat = dataFormat.GetFormat("yyyy-mm-dd");
				} else if (externalType == ColumnBase.ExternalTypeEnum.typeString || dic != null) {
					mFormat = dataFormat.GetFormat("@");
				} else if (externalType == ColumnBase.ExternalTypeEnum.typeDouble) {
					string userFormat = cubeColumn.Format ?? string.Empty;
					// The first letter of the user format, in upper case, picks the .NET currency
					// or percent forms that PureFormat converts; any other format is passed to
					// Excel unchanged.
					byte formatType = userFormat.Length > 0 ? (byte) userFormat.ToUpper()[0] : (byte)0;
					if (formatType == 'C' || formatType == 'P')
						mFormat = dataFormat.GetFormat(PureFormat(userFormat));
					else
						mFormat = dataFormat.GetFormat(userFormat.Length == 0 ? "General" : userFormat);
				}
				style.Alignment = HorizontalAlignment.Right;
				style.DataFormat = mFormat;

				for (int rowCounter = 0; rowCounter < vScrollCount; rowCounter++) {
					// With measures across, each position has one row. With measures in rows,
					// measure c uses row c of its position's group.
					IRow row = sheet.GetRow(showMeasureInColumn 
						? rowCounter + maximalVertical + 1 
						: rowCounter*measureCountVert+maximalVertical + c);
					// The matrix is stored by column, so each step right adds vScrollCount. For
					// example, with 3 rows, row 1 at position 2 reads index 7.
					int index = rowCounter;
					for (int mScroll = 0; mScroll < hScrollCount; mScroll++) {
						int begin = matrixScroll[index];
						int k = index+1;
						int end = matrixScroll[k];
						// The span ends at the next non-negative entry, so negative entries in
						// between are skipped.
						while (end<0) {
							end = matrixScroll[++k];
						}
						int cellColumn = showMeasureInColumn 
							? maximalHorizontal + 1 + c + mScroll * measureCountHoriz
							: maximalHorizontal + mScroll + 2;
						ICell cell = row.CreateCell((short)cellColumn);
						// An empty span gets only the background style and no value or number
						// format.
						if (begin==end) {
							cell.CellStyle = emptyStyle;
							index += vScrollCount;
							continue;
						}
						// A negative start marks a total cell; ~ recovers the real start, so -41
						// gives 40. The row's scroll entry gives the level, by dividing by -1024,
						// and the aggregation in its low eight bits. Only Double or Decimal
						// measures get a value here, but the cell still takes the measure style
						// below.
						if (begin < 0) {
							begin = ~begin;
							int rCounter = index % vScrollCount;
							int vColumnScroll = this.vColumnScroll[rCounter] / -1024;
							AggregateFunction aggregation = (AggregateFunction)(this.vColumnScroll[rCounter] & 255);
							if (column.DataType == ColumnBase.ColumnType.type_Double ||
							    column.DataType == ColumnBase.ColumnType.type_Decimal) {
								double sValue;
								// Values below 0x10 use the plain aggregate; higher values use the
								// level's grouping column, through the calculated column when one
								// is set.
								if ((int)aggregation<0x10) {
									sValue = column.Aggregate(currentMeasure.Index, begin, end, aggregation);
								} else if (cubeColumn.Calculation == null) {
									sValue = column.SuperAggregate(currentMeasure.Index, begin, end, cubeColumn.Aggregation, 
                                        currentMeasure.Columns[cubeDocument.HorizontalColumn[vColumnScroll]],
										aggregation, vColumnScroll);
								} else {
									sValue = cubeColumn.SuperAggregate(currentMeasure.Index, begin, end, 
                                        currentMeasure.Columns[cubeDocument.HorizontalColumn[vColumnScroll]],
										aggregation);
								}
								
								if (Double.IsNaN(sValue)) {
									cell.SetCellValue(" ");
								} else {
									cell.SetCellValue(sValue);
								}
							}
						} else {
							switch (externalType) {
								case ColumnBase.ExternalTypeEnum.typeDouble:
									double value;
									if (cubeColumn.Calculation != null)
										value = cubeColumn.Calculation(currentMeasure.Index, begin, end);
									else if (columnType == ColumnBase.ColumnType.type_Int32)
										value = column.AggregateByReference(currentMeasure.Index, begin, end, 
											cubeColumn.DataColumn, cubeColumn.Aggregation);
									else
										value = column.Aggregate(currentMeasure.Index, begin, end, cubeColumn.Aggregation);
										// A dictionary-backed measure writes the description of
										// the aggregated value as text instead of the number.
										if (!Double.IsNaN(value)) {
										if (dic == null) {
											cell.SetCellValue(value);
										} else {
											cell.SetCellValue(dic.GetDescription(value));
										}
								    } else {
										if (cellColumn == endRow)
											cell.SetCellValue(" ");
									}
									break;
								case ColumnBase.ExternalTypeEnum.typeDate:
									value = cubeColumn.Calculation != null
										? cubeColumn.Calculation(currentMeasure.Index, begin, end)
										: column.Aggregate(currentMeasure.Index, begin, end, cubeColumn.Aggregation);
									if (!Double.IsNaN(value)) {
										// Count-like aggregations write the number as text, so the
										// date format does not apply to it.
										switch (cubeColumn.Aggregation) {
											case AggregateFunction.Concatenate:
											case AggregateFunction.Count:
											case AggregateFunction.DistinctCount:
												cell.SetCellValue((value).ToString());
												break;
											default:
												// An average over more than one record writes "-/-".
												// Otherwise the value plus two is written as a whole
												// number and shown with the date format.
												if (cubeColumn.Aggregation == AggregateFunction.Avg && begin+1<end)
													cell.SetCellValue(FAKE_DATE);
												else
													cell.SetCellValue((int)(value + 2));
												break;
										}
									} else {
										if (cellColumn == endRow)
											cell.SetCellValue(" ");							
									}
									break;
								case ColumnBase.ExternalTypeEnum.typeString:
									{
										string s;
										// String columns use the string aggregate, and other
										// columns use the dimension aggregate; a dictionary then
										// turns the result into its description.
										if (columnType == ColumnBase.ColumnType.type_String) {
											s = column.AggregateForString(currentMeasure.Index, begin, end,
												cubeColumn.Aggregation);
										} else {
											s = column.AggregateForDimension(currentMeasure.Index, begin, end, 
												cubeColumn.Aggregation);
										}
										if (s.Length > 0) {
											if (dic != null) s = dic.GetDescription(s);
											cell.SetCellValue(s);
										} else {
											if (cellColumn == endRow)
												cell.SetCellValue(" ");										
										}
									}
									break;
							}
						}
						cell.CellStyle = style;
						index += vScrollCount;
					}
				}
			}
		}

		private void InitComponents(Cube cube) {
			// Resets the palette slot counter, because each Export builds a new workbook.
			colorReservedIndex = 48;
			this.cube = cube;
			cubeDocument = cube.Document;
			currentMeasure = cubeDocument.Measure;
			showMeasureInColumn = cube.ShowMeasureInColumn;
			// Measures multiply either the columns or the rows per position; for example, 3
			// measures across give 3 columns and 1 row per position.
			measureCountHoriz = showMeasureInColumn ? cubeDocument.MeasureCount : 1;
			measureCountVert = showMeasureInColumn ? 1 : cubeDocument.MeasureCount;

			maximalHorizontal = cube.MaximalHorizontal;
			maximalVertical = cube.MaximalVertical;
			
			hScrollCount = cube.HorizontalScrollCount;
			hColumnScroll = cube.HorizontalScroll;
			vScrollCount = cube.VerticalScrollCount;
			vColumnScroll = cube.VerticalScroll;

			// Navigation flags and matrix offsets are kept as the cube's own arrays and are read,
			// not changed, during export.
			plusTable = cube.NavigationTable;
			matrixScroll = cube.MatrixTable;
		}

	}
}
