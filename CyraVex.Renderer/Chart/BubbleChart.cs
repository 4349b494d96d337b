/*
 * Renders a bubble chart. Draw first derives axis ranges from the data model: X from series 0, Y
 * from series 1, radius from series 2, and color from series 3 or the last series when there are
 * fewer. It then lays out the plot area around the axis labels and paints the background, the axes
 * and one circle per category or per category detail. RefreshStats, RefreshRAxis and RefreshKAxis
 * must run before ResizeToShowAll and DrawBubbles, because those read the StartValue, StopValue
 * and SerieNumber written into each axis's Settings. The plot area, both axis strips and every
 * drawn bubble are returned as RendererEventItem hit areas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using CyraVex.Rendering;
using CyraVex.Renderer.Chart.Base;

namespace CyraVex.Renderer.Chart
{
	public class BubbleChart
	{
		/// <summary>
		/// Chart-wide settings; the Refresh methods and ResizeToShowAll write the axis ranges kept
		/// in its axes' Settings, which later steps read back.
		/// </summary>
		private BasicChart settings;
		private IChartDataModel dataModel;
		private BubbleProperties bubbleProperties;
		private BubbleLabel bubbleLabel;
		private bool linkDetails;
		/// <summary>
		/// Series whose values choose each bubble's color; set by RefreshKAxis, and below 3 only
		/// when there are fewer than four series.
		/// </summary>
		private int KSerieIndex;
		private int minimalCircleSize = 5;

		public BubbleChart(BasicChart properties)
		{
			settings = properties;
			dataModel = settings.Data;
			bubbleProperties = settings.BubbleProperties;
			// minimalCircleSize and linkDetails are copied once here, so changing BubbleProperties
			// after construction does not affect this chart.
			minimalCircleSize = bubbleProperties.MinimalCircleSize;
			linkDetails = bubbleProperties.LinkDetails;
			bubbleLabel = bubbleProperties.Labels;
		}
		/// <summary>
		/// Sets one axis range. A bound left at float.MinValue is taken from the data, using detail
		/// values when details exist; any other value is used as a fixed bound.
		/// </summary>
		private void RefreshStats(AxisProperties axis, int serie)
		{
			MeasureStats s = axis.Settings;

			s.SerieNumber = serie;
			s.StartValue = (axis.MinValue == float.MinValue) ? ((dataModel.DetailsCount > 0) ? dataModel.GetMinDetailValue(serie) : dataModel.GetMinValue(serie)) : axis.MinValue;
			s.StopValue = (axis.MaxValue == float.MinValue) ? ((dataModel.DetailsCount > 0) ? dataModel.GetMaxDetailValue(serie) : dataModel.GetMaxValue(serie)) : axis.MaxValue;
			// A start still at double.MaxValue falls back to 0, and a stop still at
			// double.MinValue falls back to 100.
			if (s.StartValue == double.MaxValue)
				s.StartValue = 0.0;
			if (s.StopValue == double.MinValue)
				s.StopValue = 100.0;
			// A zero span would make the pixel scale in DrawBubbles divide by zero, so the range
			// is widened by one unit.
			if (s.StartValue == s.StopValue)
				s.StopValue+=1;
			// Without an alignment step, label alignment is switched off on the axis.
			if (axis.ValueAlignmentDbl != 0)
			{	//fix to alignments
				// Snaps outward to multiples of the step: 3.2..17.5 with a step of 5 becomes
				// 0..20.
				s.StartValue = Math.Floor(s.StartValue / axis.ValueAlignmentDbl) * axis.ValueAlignmentDbl;
				s.StopValue = Math.Ceiling(s.StopValue / axis.ValueAlignmentDbl) * axis.ValueAlignmentDbl;
			}
			else if (axis.LabelAlignment)
				axis.LabelAlignment = false;
		}
		/// <summary>
		/// The radius range always starts at zero and ends at the larger magnitude of the series'
		/// min and max. For example, min -30 and max 20 give 0..30, so negative values size bubbles
		/// by their absolute value.
		/// </summary>
		private void RefreshRAxis(AxisProperties axis, int serie)
		{
			MeasureStats s = axis.Settings;

			s.SerieNumber = serie;
			s.StartValue = 0.0;
			if (axis.MaxValue == float.MinValue)
			{
				double max, min;
				if (dataModel.DetailsCount > 0)
				{
					max = Math.Abs(dataModel.GetMaxDetailValue(serie));
					min = Math.Abs(dataModel.GetMinDetailValue(serie));
				}
				else
				{
					max = Math.Abs(dataModel.GetMaxValue(serie));
					min = Math.Abs(dataModel.GetMinValue(serie));
				}
				s.StopValue = (max > min) ? max : min;
			}
			else
				s.StopValue = axis.MaxValue;

			if (s.StopValue == double.MinValue)
			{
				s.StartValue = 0.0;
				s.StopValue = 100.0;
			}
			if (s.StartValue == s.StopValue)
				s.StopValue += 1;
			if (axis.ValueAlignmentDbl != 0)
			{	//fix to alignments
				// Only the stop is snapped, because the start stays at zero.
				s.StopValue = Math.Ceiling(s.StopValue / axis.ValueAlignmentDbl) * axis.ValueAlignmentDbl;
			}
			else if (axis.LabelAlignment)
				axis.LabelAlignment = false;
		}
		/// <summary>
		/// Picks the color series (the fourth, or the last when there are fewer) and gives the
		/// color space the min and max of that series as its dynamic range.
		/// </summary>
		private void RefreshKAxis()
		{
			int s = dataModel.SeriesCount - 1;
			KSerieIndex = (dataModel.SeriesCount < 4) ? s : 3;		//the 4th serie is a special serie for the bubble color
			settings.ColorSpace.DynamicMinimalValue = (dataModel.DetailsCount > 0) ? dataModel.GetMinDetailValue(KSerieIndex) : dataModel.GetMinValue(KSerieIndex);
			settings.ColorSpace.DynamicMaximalValue = (dataModel.DetailsCount > 0) ? dataModel.GetMaxDetailValue(KSerieIndex) : dataModel.GetMaxValue(KSerieIndex);
			// With details, an index table is prepared; with details and fewer than four series,
			// DrawBubbles passes the detail index as the color value.
			if (dataModel.DetailsCount > 0)
				settings.ColorSpace.PrepareColorIndexTable(null, ColorSpace.DataCollectionLabel.None);
			else
				settings.ColorSpace.PrepareColorTable();
		}
		/// <summary>
		/// Draws in plot-relative coordinates after translating the canvas to rect's origin; the
		/// transform and clip are reset at the end.
		/// </summary>
		private void DrawBubbles(MetaGraphics canvas, RectangleF rect, RendererEventManager manager)
		{
			// Pen for the lines linking a category's details; the arrow cap marks each line's end
			// point.
			Pen linePen = new Pen(bubbleProperties.LineColor,0.5f);
			linePen.EndCap = LineCap.ArrowAnchor;
			
			canvas.SetClip(new RectangleF((int)(rect.Left) + 1, (int)(rect.Top), (int)(rect.Width), (int)(rect.Height)));
			canvas.TranslateTransform(rect.X, rect.Y);
			float hgt = rect.Height;
			float wdt = rect.Width;
			// Pixels per data unit on each axis.
			double mulx = wdt / (settings.XAxis.Settings.StopValue - settings.XAxis.Settings.StartValue);
			double muly = hgt / (settings.YAxis.Settings.StopValue - settings.YAxis.Settings.StartValue);
			// Radius grows with the square root of the value, so bubble area is proportional to
			// it. With an R span of 100 and MaximalCircleSize 120, mulr is 12: a value of 25 gets
			// radius 5 × 12 = 60 px, and the stop value gets 120 px.
			double mulr = bubbleProperties.MaximalCircleSize / Math.Sqrt(Math.Abs(settings.RAxis.Settings.StopValue - settings.RAxis.Settings.StartValue));
			// Equal border and fill alpha means only a fill is drawn; otherwise the outline gets
			// its own pen.
			bool oneColor = settings.ColorSpace.BorderColorAlpha == settings.ColorSpace.ColorAlpha;

			// One dictionary serves every bubble; its two values are overwritten before each
			// StartRegion.
			Dictionary<string, string> attrs = new Dictionary<string, string>()
			{
				{ "data-categoryindex", String.Empty },
				{ "data-detailindex", String.Empty },
			};

			for (int category = 0; category < dataModel.CategoryCount; category++)
			{	//reset
				// Reset per category, so link lines join only details of the same category.
				float lastx = float.MinValue, lasty = float.MinValue;
				// With no details this is -1, and the do-while body runs once with category-level
				// data; with N details it visits N-1 down to 0.
				int detail = dataModel.DetailsCount - 1;
				do
				{
					double dblX, dblY, dblR;
					double dblK;
					if (detail >= 0)
					{
						dblX = dataModel.GetDetailData(settings.XAxis.Settings.SerieNumber, category, detail);
						dblY = dataModel.GetDetailData(settings.YAxis.Settings.SerieNumber, category, detail);
						dblR = dataModel.GetDetailData(settings.RAxis.Settings.SerieNumber, category, detail);
						// With details and fewer than four series, the detail index itself is the
						// color value.
						dblK = (KSerieIndex < 3) ? detail : dataModel.GetDetailData(KSerieIndex, category, detail);
					}
					else
					{
						dblX = dataModel.GetData(settings.XAxis.Settings.SerieNumber, category);
						dblY = dataModel.GetData(settings.YAxis.Settings.SerieNumber, category);
						dblR = dataModel.GetData(settings.RAxis.Settings.SerieNumber, category);
						dblK = dataModel.GetData(KSerieIndex, category);
					}
					// A point with neither X nor Y is skipped; continue inside a do-while still
					// evaluates detail--, so the loop advances. A single missing coordinate or
					// radius is treated as 0.
					if (double.IsNaN(dblX) && double.IsNaN(dblY))
						continue;
					if (double.IsNaN(dblX)) dblX = 0;
					if (double.IsNaN(dblY)) dblY = 0;
					if (double.IsNaN(dblR)) dblR = 0;
					dblX -= settings.XAxis.Settings.StartValue;
					dblY -= settings.YAxis.Settings.StartValue;
					dblR -= settings.RAxis.Settings.StartValue;
					// Values below the R start count by their magnitude.
					if (dblR < 0.0)
						dblR = -dblR;
					dblR = Math.Sqrt(dblR);
					float r = (float)(dblR * mulr);
					// Clamped so that tiny or zero values stay visible.
					if (r < minimalCircleSize) r = minimalCircleSize;
					// fX and fY are the bounding box's top-left: the centre minus r, with Y
					// flipped because screen Y grows downward.
					float fX = (float)(dblX * mulx) - r;
					float fY = hgt - (float)(dblY * muly) - r;
					float diameter = r * 2.0f;

					// Only bubbles whose box overlaps the plot get drawn, a hit area, a label and
					// a link. A hidden bubble drops out of the link chain, so the next visible
					// bubble joins the previous visible one.
					if (fX < wdt && fX + diameter > 0 && fY < hgt && fY + diameter > 0)
					{
						attrs["data-categoryindex"] = category.ToString();
						attrs["data-detailindex"] = detail.ToString();
						canvas.StartRegion("chartBubble", attrs, true);
						if (oneColor)
							canvas.FillEllipse(settings.ColorSpace.GetBrush(dblK), fX, fY, diameter, diameter);
						else 
							canvas.Ellipse(settings.ColorSpace.GetPen(dblK), settings.ColorSpace.GetBrush(dblK), fX, fY, diameter, diameter);
						// Hit areas are stored in untranslated coordinates, so rect.X and rect.Y
						// are added back.
						manager.Add(new RendererEventItem(new RectangleF(rect.X + fX, rect.Y + fY, diameter, diameter), RendererEventItemEnum.Element, 0, category, detail));
						canvas.StartRegion("chartLabel", attrs, true);
						if (linkDetails)
						{
							// Details run from last to first, so each line goes from this centre
							// to the previously drawn one, which has the higher detail index; the
							// arrow points at the higher index.
							if (lastx != float.MinValue)
								canvas.DrawLine(linePen, fX + r, fY + r, lastx, lasty);
							lastx = fX + r;
							lasty = fY + r;
						}
						bubbleLabel.Draw(canvas, fX + r, fY + r, rect.Width, dataModel, category, detail);
						// Closes chartLabel, then chartBubble, matching the nesting opened above.
						canvas.EndRegion();
						canvas.EndRegion();
					}
				} while (detail-- > 0);
			}
			canvas.ResetTransform();
			canvas.ResetClip();
		}
		/// <summary>
		/// Widens the X and/or Y range so that bubbles overflowing the plot edges fit with a 2 px
		/// margin. It recurses up to counter more times, because a new scale moves every bubble.
		/// </summary>
		private void ResizeToShowAll(int counter, RectangleF rect)
		{
			const float minDiff = 2.0f;
			if (bubbleProperties.AxisCorrection == BubbleProperties.AxiscorrectionEnum.None)
				return;

			double mulx = rect.Width / (settings.XAxis.Settings.StopValue - settings.XAxis.Settings.StartValue);
			double muly = rect.Height / (settings.YAxis.Settings.StopValue - settings.YAxis.Settings.StartValue);
			// If the largest bubble's diameter would exceed the height plus the margins, the
			// maximal radius is capped at 48% of the height.
			double mulr = (bubbleProperties.MaximalCircleSize * 2 > rect.Height + minDiff * 2) ? rect.Height * 0.48 : bubbleProperties.MaximalCircleSize;	// to ensure we get to see the smaller circles
			mulr /= Math.Sqrt(settings.RAxis.Settings.StopValue - settings.RAxis.Settings.StartValue);
			float minx = 0.0f, maxx = rect.Width, miny = 0.0f, maxy = rect.Height;
			// Bits 1 and 2 enable the left and right checks. The Y checks below measure from the
			// bottom edge: bit 8 governs overflow below the bottom and bit 4 overflow above the
			// top.
			bool fixMinX = ((int)bubbleProperties.AxisCorrection & 1) > 0;
			bool fixMaxX = ((int)bubbleProperties.AxisCorrection & 2) > 0;
			bool fixMaxY = ((int)bubbleProperties.AxisCorrection & 8) > 0;
			bool fixMinY = ((int)bubbleProperties.AxisCorrection & 4) > 0;
			double StartX = settings.XAxis.Settings.StartValue;
			double StopX = settings.XAxis.Settings.StopValue;
			double StartY = settings.YAxis.Settings.StartValue;
			double StopY = settings.YAxis.Settings.StopValue;
			// Radii of the bubbles that overflow furthest on each side; the Start/Stop copies are
			// replaced by those bubbles' data values.
			double widthMin = 0, widthMax = 0, heightMin = 0, heightMax = 0;

			for (int category = 0; category < dataModel.CategoryCount; category++)
			{
				int detail = dataModel.DetailsCount - 1;
				do
				{
					double dblX, dblY, dblR;
					if (detail >= 0)
					{
						dblX = dataModel.GetDetailData(settings.XAxis.Settings.SerieNumber, category, detail);
						dblY = dataModel.GetDetailData(settings.YAxis.Settings.SerieNumber, category, detail);
						dblR = dataModel.GetDetailData(settings.RAxis.Settings.SerieNumber, category, detail);
					}
					else
					{
						dblX = dataModel.GetData(settings.XAxis.Settings.SerieNumber, category);
						dblY = dataModel.GetData(settings.YAxis.Settings.SerieNumber, category);
						dblR = dataModel.GetData(settings.RAxis.Settings.SerieNumber, category);
					}
					if (double.IsNaN(dblX) && double.IsNaN(dblY))
						continue;
					if (double.IsNaN(dblX)) dblX = 0;
					if (double.IsNaN(dblY)) dblY = 0;
					if (double.IsNaN(dblR)) dblR = 0;
					float r = (float)(Math.Sqrt(Math.Abs(dblR - settings.RAxis.Settings.StartValue)) * mulr);
					if (r < minimalCircleSize) r = minimalCircleSize;
					float dblTmp;
					dblTmp = (float)((dblX - settings.XAxis.Settings.StartValue) * mulx);
					// minx, maxx, miny and maxy start at the plot edges, so only bubbles reaching
					// past an edge update them, and only the furthest one is kept.
					if (fixMinX && dblTmp - r < minx)
					{
						minx = dblTmp - r;
						StartX = dblX;
						widthMin = r;
					}
					if (fixMaxX && dblTmp + r > maxx)
					{
						maxx = dblTmp + r;
						StopX = dblX;
						widthMax = r;
					}
					dblTmp = (float)((dblY - settings.YAxis.Settings.StartValue) * muly);
					if (fixMaxY && dblTmp - r < miny)
					{
						miny = dblTmp - r;
						StartY = dblY;
						heightMin = r;
					}
					if (fixMinY && dblTmp + r > maxy)
					{
						maxy = dblTmp + r;
						StopY = dblY;
						heightMax = r;
					}
				} while (detail-- > 0);
			}
			// The flags are reused: from here they mean the X or Y range must be rescaled.
			fixMinX = (minx < 0) || (maxx > rect.Width);
			fixMaxY = (miny < 0) || (maxy > rect.Height);
			if (fixMinX || fixMaxY)
			{
				if (fixMinX)
				{
					// mulx now holds data units per pixel. The span between the extreme bubble
					// centres must fit in the width minus their radii and a 2 px margin on each
					// side. Example: width 200, left bubble at X 0 with r 10, right bubble at X
					// 100 with r 20 gives 100/166 ≈ 0.602. The range becomes about -7.23..113.25,
					// which puts the right bubble's edge near 198 px.
					mulx = (StopX - StartX) / (rect.Width - widthMin - widthMax - minDiff*2);
					if (mulx < 0) mulx = -mulx;
					if (mulx > 0)
					{
						settings.XAxis.Settings.StartValue = StartX - (widthMin + minDiff) * mulx;
						settings.XAxis.Settings.StopValue = rect.Width * mulx + settings.XAxis.Settings.StartValue;
						// Fixed axis bounds still override the computed ones.
						if (settings.XAxis.MinValue != float.MinValue)
							settings.XAxis.Settings.StartValue = settings.XAxis.MinValue;
						if (settings.XAxis.MaxValue != float.MinValue)
							settings.XAxis.Settings.StopValue = settings.XAxis.MaxValue;
					}
				}
				if (fixMaxY)
				{
					muly = (StopY - StartY) / (rect.Height - heightMin - heightMax - minDiff*2);
					if (muly < 0) muly = -muly;
					if (muly > 0)
					{
						settings.YAxis.Settings.StartValue = StartY - (heightMin + minDiff) * muly;
						settings.YAxis.Settings.StopValue = rect.Height * muly + settings.YAxis.Settings.StartValue;
						if (settings.YAxis.MinValue != float.MinValue)
							settings.YAxis.Settings.StartValue = settings.YAxis.MinValue;
						if (settings.YAxis.MaxValue != float.MinValue)
							settings.YAxis.Settings.StopValue = settings.YAxis.MaxValue;
					}
				}
				//........An alignment here may cause to circle off the canvas
				double align = settings.XAxis.ValueAlignmentDbl;
				if (align != 0)
				{	//fix to alignments
					settings.XAxis.Settings.StartValue = Math.Floor(settings.XAxis.Settings.StartValue / align) * align;
					settings.XAxis.Settings.StopValue = Math.Ceiling(settings.XAxis.Settings.StopValue / align) * align;
				}
				align = settings.YAxis.ValueAlignmentDbl;
				if (align != 0)
				{	//fix to alignments
					settings.YAxis.Settings.StartValue = Math.Floor(settings.YAxis.Settings.StartValue / align) * align;
					settings.YAxis.Settings.StopValue = Math.Ceiling(settings.YAxis.Settings.StopValue / align) * align;
				}
				// Each pass rescales with the new ranges. Draw passes 3, allowing up to four
				// passes, and recursion stops early once nothing overflows.
				if (counter > 0)		//static recurtion
					ResizeToShowAll(counter - 1, rect);
			}
		}
		/// <summary>
		/// Returns the hit areas: the plot as the first item, then the X and Y axis strips and
		/// every visible bubble.
		/// </summary>
		public RendererEventManager Draw(MetaGraphics canvas, RectangleF rect)
		{
			RendererEventManager items = new RendererEventManager();
			BasicChart.FillRectangle(canvas, settings.BackgroundColor, rect);

			// Each series index is clamped to the last series; with two series, Y and R both use
			// series 1.
			int K = dataModel.SeriesCount - 1;
			if (settings.XAxis != null)
				RefreshStats(settings.XAxis, 0);
			if (settings.YAxis != null)
				RefreshStats(settings.YAxis, (1 > K) ? K : 1);
			if (settings.RAxis != null)
				RefreshRAxis(settings.RAxis, (2 > K) ? K : 2);
			RefreshKAxis();

			// The plot is inset 3 px, with room at the top for half a Y label line. The loop runs
			// a second time only if ResizeToShowAll changed the measured Y label width, since that
			// changes the space left for the plot.
			int okDist = 3;
			RectangleF realArea = Rectangle.Empty;
			for (int iter = 0; iter < 2 && realArea.IsEmpty; iter++)
			{
				float correction = (int)((settings.YAxis.LabelFont != null) ? settings.YAxis.LabelFont.Height * 0.5f : 0) + 1;
				realArea = new RectangleF(rect.X + okDist, rect.Y + okDist + correction, rect.Width - (okDist * 2), rect.Height - (okDist * 2) - correction);
				float dblYLabelSize = (int)settings.YAxis.Measure(canvas);
				float dblYGap = (int)settings.XAxis.MeasureGap(canvas, settings.YAxis.Placement);
				// With Near placement the Y labels take width on the left; otherwise only the gap
				// is added on the left.
				if (settings.YAxis.Placement != AxisProperties.AxisPlacementEnum.None)
					realArea.Width -= dblYLabelSize + dblYGap;
				if (settings.YAxis.Placement == AxisProperties.AxisPlacementEnum.Near)
					realArea.X += dblYLabelSize;
				else
					realArea.X += dblYGap;
				float dblXLabelSize = (int)settings.XAxis.Measure(canvas);
				if (settings.XAxis.Placement != AxisProperties.AxisPlacementEnum.None)
					realArea.Height -= dblXLabelSize;
				// Far placement puts the X labels above the plot, so the plot moves down.
				if (settings.XAxis.Placement == AxisProperties.AxisPlacementEnum.Far)
					realArea.Y += dblXLabelSize;
				ResizeToShowAll(3, realArea);
				if (dblYLabelSize != (int)settings.YAxis.Measure(canvas) && iter == 0)		//there is no point to go further!
					realArea = Rectangle.Empty;
			}

			if (settings.BubbleBackground != null && settings.BubbleBackground.Type != BubbleBackground.BubbleBackgroundEnum.None)
				settings.BubbleBackground.Draw(canvas, realArea);
			else
				BasicChart.FillRectangle(canvas, settings.AreaColor, realArea);
			canvas.DrawRectangle(new Pen(bubbleProperties.LineColor), realArea);

			RectangleF axisArea;
			settings.XAxis.Draw(canvas, realArea);
			// Hit strip for the X axis: below the plot for Near placement, above it otherwise.
			if (settings.XAxis.Placement == AxisProperties.AxisPlacementEnum.Near)
				axisArea = new RectangleF(realArea.Left, realArea.Bottom, realArea.Width, rect.Bottom - realArea.Bottom);
			else
				axisArea = new RectangleF(realArea.Left, rect.Top, realArea.Width, realArea.Top - rect.Top);
			items.Add(new RendererEventItem(axisArea, RendererEventItemEnum.AxisX, 0, 0, 0));

			settings.YAxis.Draw(canvas, realArea);
			if (settings.YAxis.Placement == AxisProperties.AxisPlacementEnum.Near)
				axisArea = new RectangleF(rect.Left, realArea.Top, realArea.Left - rect.Left, realArea.Height);
			else
				axisArea = new RectangleF(realArea.Right, realArea.Top, rect.Right - realArea.Right, realArea.Height);
			items.Add(new RendererEventItem(axisArea, RendererEventItemEnum.AxisY, 0, 0, 0));
			// Inserted at the front so the plot item precedes the axis and bubble items.
			items.Items.Insert(0, new RendererEventItem(realArea, RendererEventItemEnum.Canvas, 0, 0, 0));
			DrawBubbles(canvas, realArea, items);
			// Centroids are drawn last, over the bubbles.
			bubbleProperties.Centroids.Draw(canvas, realArea);
			return items;
		}
	}
}
