/*
 * Supplies a chart renderer with categories, series and values taken from the cube's scroll and
 * matrix tables, then paints the chart with its overlays. Categories are positions of
 * vColumnScroll and get their labels from the document's horizontal columns. Details are positions
 * of hColumnScroll and get their labels from its vertical columns. Values are row ranges found in
 * matrixScroll and passed to a column aggregate or a custom calculation. DrawChart rebuilds a
 * cached bitmap only when IsChartIncorrect is set or the size changed, then draws the selection,
 * manipulators and bubble cross over it on every paint. GetCategory must run before
 * GetCategorySpan for the same category, because it sets the spanLock flag that GetCategorySpan
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Rendering;
using CyraVex.Renderer.Chart;
using CyraVex.Renderer.Chart.Base;
using CyraVex.Resources;
using CyraVex.Types;

namespace CyraVex.Controls.Cube {
	public partial class Cube : Control,IChartDataModel,IChartLevelOrder {
		/// <summary>
		/// Dane na podstawie których rosyuje wykres
		/// </summary>
		#region IChartDataModel Members

		private int numericMeasureCount=0;
		/// <summary>
		/// Per-series extremes, indexed like numericMeasureColumn. The first pair covers GetData
		/// over all categories, the detail pair covers GetDetailData over every category and
		/// detail, and RecalculateRanges reallocates all four.
		/// </summary>
		private double[] numericMaxValue,numericMinValue,numericMaxDetailValue,numericMinDetailValue;
		/// <summary>
		/// Measure columns drawn as series; a series number indexes this array and the four range
		/// arrays.
		/// </summary>
		private CubeColumn[] numericMeasureColumn;
		private ToolTip chartToolTip;

		public int CategoryCount {
			get {
				// Each vertical scroll position is one category, so category numbers index
				// vColumnScroll directly.
				return vScrollCount;
			}
		}

		public int CategoryLevelCount {
			get {
				// Levels run from 0 to maximalHorizontal, and each level indexes
				// cubeDocument.horizontalColumn.
				return maximalHorizontal+1;
			}
		}

		public int DetailsCount {
			get {
				// There are no details without vertical columns. Above 256 detail columns the
				// details are dropped, and DrawChart prints the Mess1 text over the chart instead.
				if (cubeDocument.verticalCount==0) return 0;
				if (hScrollCount>256) return 0;
				return hScrollCount;
			}
		}

		/// <summary>
		/// Set by GetCategory when it blanks a label for an incomplete level; GetCategorySpan then
		/// returns the category unchanged. DrawChart clears it when it rebuilds the chart.
		/// </summary>
		private bool spanLock=false;

		public string GetCategory(int categoryLevel, int category) {
			// Maps the category position to the row whose values give its label.
			int c=vColumnScroll[category];
			spanLock=false;
			if (categoryLevel>0) {
				// The row's navigation entry must contain every bit of bitFlag[level]-1 shifted up
				// by 16. If any bit is missing, the row has no value at this level, so the label
				// is empty.
				int mask=((bitFlag[categoryLevel]-1) << 16);
				if ((navigationTable[c]&mask)!=mask) {
					spanLock=true;
					return string.Empty;
				}
			}
			CyraVex.DataEngine.ColumnBase column=cubeDocument.cubeColumn[cubeDocument.horizontalColumn[categoryLevel]].Column;
			switch (column.DataType) {
			case CyraVex.DataEngine.ColumnBase.ColumnType.type_String :
				return (column.Dictionary==null) ? 
								column.stringData[c]:
								column.Dictionary.GetDescription(column.stringData[c]);

			case CyraVex.DataEngine.ColumnBase.ColumnType.type_Double :
				CyraVex.DataEngine.doubleType dd=column.doubleData[c];
				if (column.Dictionary!=null) return column.Dictionary.GetDescription((double)dd);
				// -1e307 marks a missing double here. Otherwise dates print as yyyy-MM-dd and
				// other values use the default ToString.
				if (dd.Value==-1e307) return "NULL";
				return (column.ExternalType==CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.typeDate) ?
								string.Format("{0:0000}-{1:00}-{2:00}",dd.Year,dd.Month,dd.Day) :
								dd.Value.ToString();

			case CyraVex.DataEngine.ColumnBase.ColumnType.type_Decimal :
				double dec=(double)column.decimalData[c];
				if (column.Dictionary!=null) return column.Dictionary.GetDescription(dec);
				if (double.IsNaN(dec)) return "NULL";
				return dec.ToString();

			default:
				// Other types hold integer keys into the caption table of the column's
				// DimensionSpace.
				return (column.ReferenceSpace as DimensionSpace).Caption[column.integerData[c]];
			}
		}

		/// <summary>
		/// Returns the exclusive end of the run of categories, starting at category, that share
		/// this level's value and every outer level's value. Returns -1 when hierarchical and the
		/// row lacks this level, and category itself when GetCategory has just set spanLock.
		/// </summary>
		public int GetCategorySpan(int categoryLevel, int category, bool hierarchical) {
			if (spanLock) return category;
			int result=category;
			CyraVex.DataEngine.ColumnBase column=cubeDocument.cubeColumn[cubeDocument.horizontalColumn[categoryLevel]].Column;
			// First scans forward while consecutive positions keep this level's value; level
			// values A A A B from position 0 give result 3. The scan can read
			// vColumnScroll[vScrollCount], one entry past the last category.
			switch (column.DataType) {
			case CyraVex.DataEngine.ColumnBase.ColumnType.type_String :
				string[] table=column.stringData;
				string basic=table[vColumnScroll[category]];
				while ((result<vScrollCount) && (basic==table[vColumnScroll[++result]]));
				break;
			case CyraVex.DataEngine.ColumnBase.ColumnType.type_Double :
				CyraVex.DataEngine.doubleType[] table1=column.doubleData;
				CyraVex.DataEngine.doubleType basic1=table1[vColumnScroll[category]];
				while ((result<vScrollCount) && (basic1==table1[vColumnScroll[++result]]));
				break;
			case CyraVex.DataEngine.ColumnBase.ColumnType.type_Decimal :
				CyraVex.DataEngine.decimalType[] table2=column.decimalData;
				CyraVex.DataEngine.decimalType basic2=table2[vColumnScroll[category]];
				while ((result<vScrollCount) && (basic2==table2[vColumnScroll[++result]]));
				break;
			default:
				int[] table3=column.integerData;
				int basic3=table3[vColumnScroll[category]];
				while ((result<vScrollCount) && (basic3==table3[vColumnScroll[++result]]));
				break;
			}
			if (hierarchical) {
				if (categoryLevel>0) {
					int defMask=(bitFlag[categoryLevel]-1) << 16;
					int maskc=vColumnScroll[category];
					if ((navigationTable[maskc]&defMask)!=defMask) return -1;
				}
			}
			// Each outer level then pulls result back to one past the last earlier position whose
			// outer value equals the category's. Example: inner A A A B and outer P P Q Q from
			// position 0 give 3 first; position 2 holds Q and position 1 holds P, so result
			// becomes 2.
			while (--categoryLevel>=0) {
				column=cubeDocument.cubeColumn[cubeDocument.horizontalColumn[categoryLevel]].Column;
				switch (column.DataType) {
				case CyraVex.DataEngine.ColumnBase.ColumnType.type_String :
					string[] table10=column.stringData;
					string basic10=table10[vColumnScroll[category]];
					while ((result>category) && (basic10!=table10[vColumnScroll[--result]]));
					break;
				case CyraVex.DataEngine.ColumnBase.ColumnType.type_Double :
					CyraVex.DataEngine.doubleType[] table11=column.doubleData;
					CyraVex.DataEngine.doubleType basic11=table11[vColumnScroll[category]];
					while ((result>category) && (basic11!=table11[vColumnScroll[--result]]));
					break;
				case CyraVex.DataEngine.ColumnBase.ColumnType.type_Decimal :
					CyraVex.DataEngine.decimalType[] table12=column.decimalData;
					CyraVex.DataEngine.decimalType basic12=table12[vColumnScroll[category]];
					while ((result>category) && (basic12!=table12[vColumnScroll[--result]]));
					break;
				default:
					int[] table13=column.integerData;
					int basic13=table13[vColumnScroll[category]];
					while ((result>category) && (basic13!=table13[vColumnScroll[--result]]));
					break;
				}
				result++;
			}
			return result;
		}

		/// <summary>
		/// Aggregates one series at one category over every visible matrix column block between
		/// leftMatrixRange and rightMatrixRange, taking rows in verticalIndex order.
		/// </summary>
		public double GetData(int serie, int category) {
			CubeColumn cc=numericMeasureColumn[serie];
			CyraVex.DataEngine.ColumnBase column=cc.Column;
			int firstIndex=0, lastIndex=0, offset=0;
			int range=rightMatrixRange-leftMatrixRange;
			// matrixScroll holds one block of vScrollCount positions per visible matrix column;
			// each pass adds that block's offset of this category and its row count, and the
			// counts summed across blocks give the row range.
			for (int t=0;t<range;t++) {
				int value=matrixScroll[offset+category];
				firstIndex+=value - matrixScroll[offset];
				lastIndex+=matrixScroll[offset+category+1]-value;
				offset+=vScrollCount;
			}
			// lastIndex held a row count until here and now becomes an end bound. Example with two
			// blocks: starts 0 and 10, category entries 3 and 12, next entries 5 and 15 give
			// firstIndex 3+2=5, count 2+3=5 and lastIndex 10. An empty range leaves both at 0.
			lastIndex+=firstIndex;
			// A custom calculation, when set, replaces the column's aggregation over the same
			// bounds.
			if (cc.Calculation!=null) return cc.Calculation(verticalIndex,firstIndex,lastIndex);
			return column.Aggregate(verticalIndex,firstIndex,lastIndex,cc.Aggregation);
		}

		/// <summary>
		/// Builds a detail label by joining the vertical columns' values, separated by " / ", for
		/// the row that hColumnScroll maps to through currentMeasure.Index. Bit t of that row's
		/// navigation entry marks vertical level t as present. The first level with a clear bit is
		/// still appended, and the label stops after it. With no vertical columns the result is
		/// null.
		/// </summary>
		public string GetDetail(int detail) {
			int index=currentMeasure.Index[hColumnScroll[detail]];
			int valid=navigationTable[index];
			int defMask=1;
			string result=null;
			for (int t=0;t<cubeDocument.verticalCount;t++) {
				CyraVex.DataEngine.ColumnBase column=cubeDocument.cubeColumn[cubeDocument.verticalColumn[t]].Column;
				if (result!=null) result+=" / ";
				string drlt;
				switch (column.DataType) {
				case CyraVex.DataEngine.ColumnBase.ColumnType.type_String :
					drlt=column.stringData[index];
					if (column.Dictionary!=null)
						drlt=column.Dictionary.GetDescription(drlt);
					break;
				case CyraVex.DataEngine.ColumnBase.ColumnType.type_Double :
					// In this method a double prints NULL when it is NaN, not when it is -1e307 as
					// in GetCategory.
					double dd=(double)column.doubleData[index];
					if (column.Dictionary!=null)
						drlt=column.Dictionary.GetDescription(dd);
					else
						drlt=(double.IsNaN(dd)) ? "NULL" : dd.ToString();
					break;
				case CyraVex.DataEngine.ColumnBase.ColumnType.type_Decimal :
					double dec1=(double)column.decimalData[index];
					if (column.Dictionary!=null)
						drlt=column.Dictionary.GetDescription(dec1);
					else
						drlt=(double.IsNaN(dec1)) ? "NULL" : dec1.ToString();
					break;
				default:
					drlt=(column.ReferenceSpace as DimensionSpace).Caption[column.integerData[index]];
					break;
				}
				result+=drlt;
				if ((valid&defMask)==0) break;
				defMask<<=1;
			}
			return result;
		}

		/// <summary>
		/// Aggregates one series for a category within one detail column. Each detail owns a block
		/// of vScrollCount entries in matrixScroll, and the rows run from the category's entry to
		/// the next non-negative entry, skipping the -1 block markers. Example: entries 7, -1, 9
		/// give rows 7 to 9, taken in currentMeasure.Index order.
		/// </summary>
		public double GetDetailData(int serie, int category, int detail) {
			CubeColumn cc=numericMeasureColumn[serie];
			CyraVex.DataEngine.ColumnBase column=cc.Column;
			category+=detail*vScrollCount;
			int firstIndex=matrixScroll[category];
			int indx=category+1;
			int lastIndex=matrixScroll[indx];
			while (lastIndex<0)
				lastIndex=matrixScroll[++indx];
			if (cc.Calculation!=null) return cc.Calculation(currentMeasure.Index,firstIndex,lastIndex);
			return column.Aggregate(currentMeasure.Index,firstIndex,lastIndex,cc.Aggregation);
		}

		public double GetMaxDetailValue(int serie) {
			return numericMaxDetailValue[serie];
		}

		public double GetMaxValue(int serie) {
			return numericMaxValue[serie];
		}

		public double GetMinDetailValue(int serie) {
			return numericMinDetailValue[serie];
		}

		public double GetMinValue(int serie) {
			return numericMinValue[serie];
		}

		public string GetSerie(int serie) {
			return numericMeasureColumn[serie].ToString();
		}

		/// <summary>
		/// Fills the extremes that GetMinValue, GetMaxValue and their detail forms return, by
		/// calling GetData and GetDetailData for every category and detail, so the matrix tables
		/// must already be built. NaN values are skipped, and a series with no other value keeps
		/// MaxValue as its minimum and MinValue as its maximum. The detail extremes stay 0 when
		/// DetailsCount is 0.
		/// </summary>
		private void RecalculateRanges() {
			numericMinValue=new double[numericMeasureCount];
			numericMaxValue=new double[numericMeasureCount];
			numericMinDetailValue=new double[numericMeasureCount];
			numericMaxDetailValue=new double[numericMeasureCount];
			for (int t=0;t<numericMeasureCount;t++) {
				CyraVex.DataEngine.ColumnBase column=numericMeasureColumn[t].Column;
				double minValue=double.MaxValue, maxValue=double.MinValue;
				for (int ss=0;ss<vScrollCount;ss++) {
					double value=(this as IChartDataModel).GetData(t,ss);
					if (double.IsNaN(value)) continue;
					if (value<minValue) minValue=value;
					if (value>maxValue) maxValue=value;
				}
				numericMinValue[t]=minValue;
				numericMaxValue[t]=maxValue;
				if ((this as IChartDataModel).DetailsCount>0) {
					minValue=double.MaxValue;
					maxValue=double.MinValue;
					for (int ss=0;ss<vScrollCount;ss++) {
						for (int dd=0;dd<hScrollCount;dd++) {
							double value=(this as IChartDataModel).GetDetailData(t,ss,dd);
							if (double.IsNaN(value)) continue;
							if (value<minValue) minValue=value;
							if (value>maxValue) maxValue=value;
						}
					}
					numericMinDetailValue[t]=minValue;
					numericMaxDetailValue[t]=maxValue;
				}
			}
		}

		/// <summary>
		/// Returns a power of ten from half the value: the base-ten logarithm is lowered by 2 when
		/// negative, then truncated toward zero. Example: 500 gives log10 250 = 2.39, so 100; 0.1
		/// gives -1.30, then -3.30, so 0.001.
		/// </summary>
		private static float AlignValue(double value) {
			double exponent=Math.Log10(value*0.5);
			if (exponent<0) exponent-=2;
			exponent=(int)exponent;
			return (float)Math.Pow(10,exponent);
		}

		/// <summary>
		/// Orders series by ascending numericMaxValue, so RecalculateRanges must run first; equal
		/// maxima or the same index give 0.
		/// </summary>
		private int CompareSeries(int first, int second) {
			if (first!=second) {
				if (numericMaxValue[first]<numericMaxValue[second]) return -1;
				if (numericMaxValue[first]>numericMaxValue[second]) return 1;
			}
			return 0;
		}

		#endregion

		private Brush sliderBrush;

		private RendererEventManager eventManager;
		private RendererEventItem eventItem;

		/// <summary>
		/// Marks the chart for rebuilding on the next paint; DrawChart clears it after redrawing
		/// the bitmap.
		/// </summary>
		private bool IsChartIncorrect=false;
		internal int LastCalculationCounter=0;
		/// <summary>
		/// Created by DrawChart on first use. The slider, rotator and bubble methods read its chart
		/// type and properties.
		/// </summary>
		private BasicChart renderer;
		private RectangleF tempRect;

		/// <summary>
		/// Grafika z wykresem
		/// </summary>
		private Bitmap graphics, tarcza, sliderBmp;

		/// <summary>
		/// Rysuje wykres korzystajac z danych pomocniczych wygenerowanych przez Cube
		/// </summary>
		private bool DrawChart(Graphics canvas) {
			// Paints the chart, first rebuilding the cached graphics bitmap when needed; every
			// path returns true.
			if (chartToolTip==null) {
				chartToolTip=new ToolTip();
				chartToolTip.AutoPopDelay=32767;
			}
			if (renderer==null) {
				renderer=new BasicChart();
				renderer.PerformanceMapProperties.SplitMethod=1.0;
			}
			bool recalculate=false;
			// A size change replaces the cached bitmap, which also forces the chart to be redrawn
			// into it.
			if ((graphics==null) || (graphics.Size!=Size)) {
				graphics=new Bitmap(Width,Height);
				recalculate=true;
			}
			if (IsChartIncorrect || recalculate) {
				// After a data or setting change, a scroll position past the last category goes
				// back to 0 and the selection is cleared, since its indices refer to the old hit
				// regions.
				if (IsChartIncorrect) {
					spanLock=false;
					if (renderer.CategoryAxis.ScrollPosition>=vScrollCount) renderer.CategoryAxis.ScrollPosition=0;
					chartSelectedElementList.Clear();
				}
				BasicChart.ChartTypeEnum oldValue=renderer.ChartType;
				// The low byte of ControlType selects the chart type, and switching into Bubble
				// from another type resets the zoom.
				renderer.ChartType=(BasicChart.ChartTypeEnum)(ControlType&0xFF);
				if (renderer.ChartType==BasicChart.ChartTypeEnum.Bubble && oldValue!=BasicChart.ChartTypeEnum.Bubble)
					ResetZoom();
				// A value stored by SetSlider is applied only here, after the chart type is set,
				// because the Slider setter picks the property to change by chart type. A value of
				// -1 means none is pending.
				if (sliderValue>=0) {
					Slider=sliderValue;
					sliderValue=-1;
				}
				renderer.Data=this as IChartDataModel;
				ModelRefresh();
				int rightLegendBoundary=0;
				if ((this as IChartDataModel).SeriesCount>0) {
					// When there are series and the document shows a legend, the right 200 pixels
					// go to the legend.
					rightLegendBoundary = (cubeDocument.ViewLegend) ? 200 : 0;
					if (renderer.ChartType==BasicChart.ChartTypeEnum.Bubble || renderer.ChartType==BasicChart.ChartTypeEnum.PerformanceMap) {
						bool palette=this.cubeDocument.ColorPalette;
						// For Bubble and PerformanceMap charts, the two colour ends are swapped
						// when the end chosen by the palette flag has a red component of 0. That
						// end is the minimal colour when the flag is off and the maximal colour
						// when it is on.
						if ((!palette && renderer.ColorSpace.ColorMinimal.R==0) ||
							(palette && renderer.ColorSpace.ColorMaximal.R==0)) {
							Color tmp=renderer.ColorSpace.ColorMaximal;
							renderer.ColorSpace.ColorMaximal=renderer.ColorSpace.ColorMinimal;
							renderer.ColorSpace.ColorMinimal=tmp;
						}
					}
				}
				// eventManager keeps the renderer's hit regions. It is null when no rows are
				// enabled, and the paint then shows the Mess2 text instead of the chart.
				if (currentMeasure.EnabledRows>0) {
					BitmapGraphics dc=new BitmapGraphics(graphics);
					eventManager=renderer.Draw(dc,new RectangleF(0,0,Width-rightLegendBoundary,Height));
					if (rightLegendBoundary>0)
						renderer.Legend.Draw(renderer,dc,new RectangleF(Width-rightLegendBoundary,0,rightLegendBoundary,Height));
					dc.Dispose();
				} else {
					eventManager=null;
				}
				IsChartIncorrect=false;
			}
			// Overlays are drawn on the canvas at every paint, so they change without rebuilding
			// the bitmap.
			if (eventManager!=null) {
				canvas.DrawImage(graphics,0,0);
				if (hScrollCount>256) {
					Font font=new Font(Font.FontFamily, 16, System.Drawing.FontStyle.Bold);
					canvas.DrawString(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Mess1"),font,Brushes.Red,0,0);
					font.Dispose();
				}
				DrawSelection(canvas);
				DrawManipulator(canvas);
				DrawBubbleCross(canvas);
			} else {
				canvas.FillRectangle(SystemBrushes.Control,0,0,Width,Height);
				Font font=new Font(Font.FontFamily, 12, System.Drawing.FontStyle.Bold);
				canvas.DrawString(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Mess2"),font,Brushes.Blue,0,0);
				font.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Works only on Bubble charts and takes the first hit item as the plot area. A Y axis
		/// minimum other than float.MinValue frames the plot with a wide translucent red border.
		/// When no drag is in progress and the cross is enabled, blue lines cross at the mouse
		/// position inside the plot.
		/// </summary>
		private void DrawBubbleCross(Graphics canvas) {
			if (renderer==null) return;
			if (renderer.ChartType!=BasicChart.ChartTypeEnum.Bubble) return;
			if (renderer.YAxis.MinValue!=float.MinValue) {
				RendererEventItem Element=eventManager.Items[0];
				Pen pen=new Pen(Color.FromArgb(64,Color.Red),12);
				canvas.DrawRectangle(pen,Element.Rect.X,Element.Rect.Y,Element.Rect.Width,Element.Rect.Height);
			}
			if (chartMouseStartX<=0 && BubbleCrossEnabled) {
				RendererEventItem Element=eventManager.Items[0];
				if (Element.Type==RendererEventItemEnum.Plot && Element.Rect.Contains(chartMouseActualX,chartMouseActualY)) {
					canvas.DrawLine(Pens.Blue,Element.Rect.X,chartMouseActualY,Element.Rect.Right,chartMouseActualY);
					canvas.DrawLine(Pens.Blue,chartMouseActualX,Element.Rect.Y,chartMouseActualX,Element.Rect.Bottom);
				}
			}
		}

		/// <summary>
		/// Rysuje zaznaczenie wykresu
		/// </summary>
		private void DrawSelection(Graphics canvas) {
			// Drawing is clipped to the plot rectangle when the first hit item is the plot; the
			// clip is reset at the end.
			RendererEventItem Element=eventManager.Items[0];
			if (Element.Type==RendererEventItemEnum.Plot)
				canvas.SetClip(Element.Rect);

			// During a drag, the right button shows a doubled red outline and any other button
			// shows a translucent blue box.
			if (chartMouseStartX>0) {
				if (MouseButtons==MouseButtons.Right) {
					canvas.DrawRectangle(Pens.Red,chartMouseRegion.X-1,chartMouseRegion.Y-1,chartMouseRegion.Width+2,chartMouseRegion.Height+2);
					canvas.DrawRectangle(Pens.Red,chartMouseRegion.X+1,chartMouseRegion.Y+1,chartMouseRegion.Width-2,chartMouseRegion.Height-2);
				} else {
					canvas.FillRectangle(new SolidBrush(Color.FromArgb(80,Color.RoyalBlue)),chartMouseRegion);
					canvas.DrawRectangle(Pens.Black,chartMouseRegion.X,chartMouseRegion.Y,chartMouseRegion.Width,chartMouseRegion.Height);
				}
			}

			SolidBrush enclosureBrush=new SolidBrush(Color.FromArgb(24,Color.Black));
			bool boundingBox=renderer.ChartType!=BasicChart.ChartTypeEnum.Bubble;
			Pen enclosurePen=new Pen(Color.Blue,boundingBox ? 2 : 1);
			// chartSelectedElementList holds indices into eventManager.Items. Bubbles get only a
			// 1-pixel outline, while other types get a shaded box with a 2-pixel outline.
			for (int counter=0;counter<chartSelectedElementList.Count;counter++) {
				int currentIndex=chartSelectedElementList[counter];
				RectangleF currentRect=eventManager.Items[currentIndex].Rect;
				if (boundingBox) {
					canvas.FillRectangle(enclosureBrush,currentRect);
				}
				canvas.DrawRectangle(enclosurePen,currentRect.X,currentRect.Y,currentRect.Width,currentRect.Height);
			}

			canvas.ResetClip();
		}

		private void DrawManipulator(Graphics canvas) {
			// The toggle icon sits at the bottom-left corner and shows minus while the
			// manipulators are open; ScrollState 0 hides the rotator and slider.
			canvas.DrawImage((ScrollState>0) ? minusIcon : plusIcon,4,Height-MANIPULATOR_SIZE+1);
			if (ScrollState==0) return;
			DrawRotator(canvas);
			DrawSlider(canvas);
		}

		/// <summary>
		/// Draws the category dial for Mixed charts, centred 88 pixels (SCROLLER_RADIUS plus
		/// SCROLLER_GAP) from the left and bottom edges, with the dial image shifted 8 pixels down.
		/// </summary>
		private void DrawRotator(Graphics canvas) {
			if (renderer.ChartType!=BasicChart.ChartTypeEnum.Mixed) return;

			canvas.SmoothingMode=SmoothingMode.AntiAlias;
			canvas.TranslateTransform(SCROLLER_RADIUS+SCROLLER_GAP,Height-SCROLLER_RADIUS-SCROLLER_GAP);
			if (tarcza==null) tarcza=(Bitmap)CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(),"clock.png");
			System.Drawing.Rectangle rect=new Rectangle(tarcza.Width/-2,tarcza.Height/-2,tarcza.Width,tarcza.Height);

			canvas.TranslateTransform(0f,8f);
			canvas.DrawImage(tarcza,rect);
			canvas.TranslateTransform(0f,-8f);

			// The green dot turns with the scroll position, starting at 90 degrees and making a
			// full turn over vScrollCount categories; position 25 of 100 gives 180 degrees. The
			// blue sector shows the visible share, at least 5 degrees wide.
			float actual=90+((renderer.CategoryAxis.ScrollPosition*360)/vScrollCount);
			canvas.RotateTransform(actual);

			SolidBrush brush=new SolidBrush(Color.FromArgb(200,Color.ForestGreen));
			canvas.FillEllipse(brush,-68,-8,SCROLLER_DOTSIZE,SCROLLER_DOTSIZE);

			brush=new SolidBrush(Color.FromArgb(0xA0,Color.RoyalBlue));
			actual=(renderer.CategoryAxis.VisibleCategory*360)/vScrollCount;
			if (actual<5) actual=5;
			rect.Inflate(-20,-20);
			canvas.FillPie(brush,rect,-180,actual);

			// Undoes both translations and the rotation so that later drawing is unaffected.
			canvas.ResetTransform();
			canvas.SmoothingMode=SmoothingMode.Default;
		}

		/// <summary>
		/// Draws the slider track at the bottom-left, with the knob's x offset from the track start
		/// equal to the Slider position.
		/// </summary>
		private void DrawSlider(Graphics canvas) {
			canvas.SmoothingMode=SmoothingMode.AntiAlias;
			canvas.TranslateTransform(SCROLLER_GAP,Height-SLIDER_SIZE);
			if (sliderBmp==null) sliderBmp=(Bitmap)CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(),"slider.png");
			canvas.DrawImage(sliderBmp,new RectangleF(0,-2,sliderBmp.Width,sliderBmp.Height));
			canvas.FillEllipse(Brushes.Orange,Slider,-3,SLIDER_SIZE,SLIDER_SIZE);
			canvas.ResetTransform();
			canvas.SmoothingMode=SmoothingMode.Default;
		}

		/// <summary>
		/// Converts the active chart type's tuning value to a knob offset in pixels and back. Up to
		/// 64 pixels the mapping is linear; beyond that the value grows with the square of the
		/// offset. Each type divides by SLIDER_SCALE times its factor: 32 for Mixed, 64 for Bubble,
		/// 3.2 for PerformanceMap and 4.2528 for Pie. Other chart types read as 0.
		/// </summary>
		private int Slider {
			get {
				double value=0;
				switch (renderer.ChartType) {
				case BasicChart.ChartTypeEnum.Mixed:
					value=renderer.MixedProperties.MinimalBarSize/SLIDER_SCALE;
					break;
				case BasicChart.ChartTypeEnum.Bubble:
					value=renderer.BubbleProperties.MaximalCircleSize/(SLIDER_SCALE*2);
					break;
				case BasicChart.ChartTypeEnum.PerformanceMap:
					value=renderer.PerformanceMapProperties.SplitMethod/3.2;
					break;
				case BasicChart.ChartTypeEnum.Pie:
					value=renderer.PieProperties.RestLimit/4.2528;
					break;
				}
				if (value>1) value=Math.Sqrt(value);
				value*=64;
				return (int)value;
			}
			set {
				cubeDocument.SliderValue=value;
				// Example: 96 gives 1.5, squared 2.25, times 32 is 72. That yields a Mixed bar
				// size of 72, a bubble size of 144, a split of 7.2 or a pie limit of 9.6, and the
				// getter maps each back to 96.
				double actualValue=value/64.0;
				if (actualValue>1)
					actualValue*=actualValue;
				actualValue*=SLIDER_SCALE;
				if (actualValue<0) actualValue=0;
				// The cap applies before the type factor, so any position of 110 or more gives the
				// same value as the cap of 94.
				if (actualValue>SLIDER_MAX) actualValue=SLIDER_MAX;
				switch (renderer.ChartType) {
				case BasicChart.ChartTypeEnum.Mixed:
					actualValue*=1.0;
					// Only a changed value marks the chart for rebuilding and repaints; Mixed and
					// Bubble compare after truncation to int.
					if (renderer.MixedProperties.MinimalBarSize!=(int)actualValue) {
						renderer.MixedProperties.MinimalBarSize=(int)actualValue;
						IsChartIncorrect=true;
						Invalidate();
					}
					break;
				case BasicChart.ChartTypeEnum.Bubble:
					actualValue*=2.0;
					if (renderer.BubbleProperties.MaximalCircleSize!=(int)actualValue) {
						renderer.BubbleProperties.MaximalCircleSize=(int)actualValue;
						IsChartIncorrect=true;
						Invalidate();
					}
					break;
				case BasicChart.ChartTypeEnum.PerformanceMap:
					actualValue*=PERFORMANCE_SCALE;
					if (renderer.PerformanceMapProperties.SplitMethod!=actualValue) {
						renderer.PerformanceMapProperties.SplitMethod=actualValue;
						IsChartIncorrect=true;
						Invalidate();
					}
					break;
				case BasicChart.ChartTypeEnum.Pie:
					// The pie limit is rounded to one decimal and also sets RestText from the
					// localized RestChart text with that value.
					actualValue=Math.Round(actualValue*PIE_SCALE,1);
					if (renderer.PieProperties.RestLimit!=actualValue) {
						renderer.PieProperties.RestLimit=(float)actualValue;
						renderer.PieProperties.RestText=CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"RestChart",actualValue);
						IsChartIncorrect=true;
						Invalidate();
					}
					break;
				}
			}
		}

		/// <summary>
		/// Queues a slider position for DrawChart to apply on its next rebuild, once the renderer's
		/// chart type is known.
		/// </summary>
		internal void SetSlider(int value) {
			sliderValue=value;
		}
		private int sliderValue=-1;

		/// <summary>
		/// Per-row level flags: bit t marks vertical level t as present, and the horizontal level
		/// masks are tested in the upper 16 bits.
		/// </summary>
		int[] navigationTable;
		private int maximalHorizontal;
		private int maximalVertical;
		/// <summary>
		/// Row order used by GetData when it aggregates.
		/// </summary>
		private int[] verticalIndex;

		/// <summary>
		/// Its Index supplies the rows for details, and its EnabledRows decides whether any chart
		/// is drawn.
		/// </summary>
		private CyraVex.DataEngine.MeasureSpace currentMeasure=null;
		int measureCountHoriz=0;
		int measureCountVert=0;

		#region VARY LOKALNE
		/// <summary>
		/// Pozycja kursora wymaru poziomego
		/// </summary>
		private int cursorHPosition=-1;
		/// <summary>
		/// Pozycja kursora wymaru pionowego
		/// </summary>
		private int cursorVPosition=-1;                        

		private int saveVCursorRaw;
		private int saveVCursorModulo;
		private int saveVCursorLevel;
		private int saveHCursorRaw;
		private int saveHCursorModulo;
		private int saveHCursorLevel;

		#endregion

		#region KOJARZENIE -- MATRIX

		/// <summary>
		/// Pomocnicza tablica przy przebudowie matrycy
		/// </summary>
		private int[] vUniqueScroll;
		/// <summary>
		/// Ilość pozycji wymiaru 1 w matrycy
		/// </summary>
		int vScrollCount=0;
		/// <summary>
		/// Tablica w postaci ((w0k0c0,w0k0c1,..,w0k0cN,-1),(wlimitk0,wlimitk1,...,wlimitcN,-1)...)
		/// </summary>
		private int[] matrixScroll=null;

		#endregion

		#region SCROLL

		private const int SCROLL_SIZE=18;
		/// <summary>
		/// hScrollCount counts detail columns; above 256 the details are disabled.
		/// </summary>
		private int hScrollCount=0,hScrollValue=0;
		private int vScrollValue=0;

		private const int MATRIX_SCROLL_SIZE=200;
		private const int MATRIX_VISIBLE_SIZE=30;

		private const int DEFAULT_SCROLL_SIZE=512;

		#endregion
		#region SYNCHRONIZACJA INDEKSÓW MATRYCY
		/// <summary>
		/// Określa dla matrycy rozmiar dostępny do wyswietlenia
		/// </summary>
		int leftMatrixRange=0;
		/// <summary>
		/// GetData sums one matrixScroll block per column between leftMatrixRange and
		/// rightMatrixRange.
		/// </summary>
		int rightMatrixRange=0;

		#endregion

		#region RYSOWANIE CUBE I JEGO NAGŁÓWKÓW

		private float rowInnerSize=0;
		private int navigatorGap=0;
		private int navigatorTextGap=0;

		private int visibledRows=0;
		private int visibleWidth=0;
		private int visibleHeight=0;
		private float cubeOffsetX=0;
		private float cubeOffsetY=0;
		private int hasHierarchy=0;
		private int measureHierarchyDepth=0;
		private int measureCount=10;
		private const int MAX_ROWS_COLUMNS=128;
		private int[] measureHierarchy=null;
		private Font headerFont,cellFont,cellFontLink,summaryFont;

		private int columnPositionCount=0;

		private const int BMP_SIZE=13;
		private const float BMP_SIZE_GAP=15f;
		private const int BMP_CONDITION=9;
		private Bitmap plusIcon=null;
		private Bitmap minusIcon=null;
		private Bitmap glassBitmap=null;
		private Bitmap columnEditImage=null,columnSaveImage=null;
		private bool glassVisible=false;

		#endregion

		#region RYSOWANIE KOLUMN
		private const int MINIMAL_SIZE=48;
		#endregion
		#region ALTERK KOLUMN
		private const int MINIMAL_COL_SIZE=19;
		private Pen resizePen=null;
		private ResizeMouseState resizeMouseState=ResizeMouseState.None;
		private int resizeIndexCubeColumn;
		private int resizeAbsolutePosition;
		private int resizeActualPosition;

		#endregion
		private CubeDocument cubeDocument=null;
		#region RZECZY WSPOLNE DLA WSZYSTKICH TYPÓW DANYCH

		/// <summary>
		/// 65536 equals 1&lt;&lt;16, the same shift that separates horizontal from vertical flags
		/// in navigationTable; MASK_SECOND_DIM keeps the low 16 bits.
		/// </summary>
		internal const int SECOND_DIM=65536;
		private const int MASK_SECOND_DIM=0xFFFF;
		private const int MAX_LEVELS=16;//maksymalny poziom wczytany do nawigacji

		#endregion
		#region MYSZKA I POPUPY
		private MouseRegion mouseRegion=MouseRegion.None;
		private int mouseColumn=0;
		private int mouseRow=0;

		private long doubleMouseTime=0;
		private const long DOUBLE_DEFINITION=2800000; //definicja szybkości 2-koliniętego klika

		#endregion
		internal ContextMenuStrip contextMenuDimension;
		#region PEŁZANIE PO KOMÓRKACH
		object lastSelectedElement=null;
		int selectionCounter=0;

		#endregion
		#region REDO / UNDO
		private const int UNDO_REDO_MAX=16;
		private const int VERT_HORIZ_SPLITER=32;
		#endregion
		#region INICJALIZACJA MENU KONTEKSTOWEGO
		//Definicja ciągków identyfikacyjnych najczesciej używanych pozycji menu
		const string DATA_EDIT="dtEdit";
		const string DATA_ADD="dtAdd";
		const string DATA_POPULATE="dtPopulate";
		const string DATA_COPY="dtCopy";
		const string DATA_PASTE="dtPaste";
		const string DATA_INSPECT="dtInspect";
		const int ITEM_INSPECT_INDEX=7;
		internal ContextMenuStrip contextData;
		#endregion
		#region POPUP - pomocnicze funkcje

		private int highliteFlag=0;
		#endregion

		#region pomocnicze do slidera Slider
		/// <summary>
		/// 0 hides the rotator and slider; a positive value shows them and switches the toggle to
		/// the minus icon.
		/// </summary>
		int ScrollState=0;
		const int SCROLLER_RADIUS=64;
		const int SCROLLER_DOTSIZE=16;
		const int SCROLLER_GAP=24;
		const int SLIDER_SIZE=17;
		const int MANIPULATOR_SIZE=18;
		const int SLIDER_MIN=0;
		/// <summary>
		/// SLIDER_MAX caps the scaled value before the per-type factor, not the knob position.
		/// </summary>
		const int SLIDER_MAX=94;
		const double SLIDER_SCALE=32.0f;
		const double MIXED_SCALE=1;
		const double BUBBLE_SCALE=2;
		/// <summary>
		/// PIE_SCALE and PERFORMANCE_SCALE are the setter's factors for Pie and PerformanceMap; the
		/// getter divides by them times SLIDER_SCALE.
		/// </summary>
		const double PIE_SCALE=0.1329;
		const double PERFORMANCE_SCALE=0.1;

		#endregion
		#region editcolumn
		CubeEditor cubeEditor=null;
		SliderEditor sliderEditor=null;
		int editedRowStart;
		int editedRowStop;
		CyraVex.DataEngine.ColumnBase editedColumn;
		bool percentageMode=false;
		CyraVex.DataEngine.AggregateFunction currentAggregation;
		const string FAKE_DATE="-/-";
		const string SET_OF_VALUES="[...]";
		int licznikEdytowanychPoziomow;
		#endregion

		#region redaktor
		internal bool ReadOnly=false;
		private const int MAX_DATA_HISTORY_COUNT=8;
		private int dataManagerIndex;
		private List<DataManager> dataManager;
		private bool dataChanged=false;

		/// <summary>
		/// chartMouseActualX and chartMouseActualY place the bubble cross, and DrawSelection draws
		/// the drag area held in chartMouseRegion.
		/// </summary>
		int chartMouseStartY,chartMouseActualX,chartMouseActualY;
		RectangleF chartMouseRegion;
		/// <summary>
		/// Turns on the crosshair that DrawBubbleCross draws over Bubble charts.
		/// </summary>
		public bool BubbleCrossEnabled=false;
		#endregion
	}

}
