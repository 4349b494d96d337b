using System;
using System.Collections.Generic;
using System.Drawing;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Pie
{
	/// <summary>
	/// This class allows to draw a pie chart on a canvas
	/// </summary>
	public class PieChart
	{
		const int MINIMUM_WIDTH_HEIGHT = 100;
		BasicChart parent;
		
		internal BasicChart Parent
		{
			get
			{
				return parent;
			}
		}
		
		/// <summary>
		/// Create a new pie chart
		/// </summary>
		public PieChart(BasicChart parent)
		{
			this.parent = parent;
		}
		
		SizeF GetPieSize(RectangleF boundingRect, int item, int colsCount, int rowsCount)
		{
			float dx, dy;
			// A 7 px gap is left between cells, with at least 20 px kept before dividing. A width
			// of 400 with 3 columns gives (400-14)/3 = 128.67.
			dx = boundingRect.Width - 7 * (colsCount - 1);
			if (dx < 20)
				dx = 20;
			dy = boundingRect.Height - 7 * (rowsCount - 1);
			if (dy < 20)
				dy = 20;
			return new SizeF(dx / (float)colsCount, dy / (float)rowsCount);
		}
		
		RectangleF GetPieRectangle(RectangleF boundingRect, int item, int colsCount, int rowsCount, SizeF size)
		{
			if (item >= colsCount * rowsCount)
				return RectangleF.Empty;
			// The step is the full cell pitch while the size excludes the gaps, so the gaps fall
			// after each pie.
			return new RectangleF(
				new PointF(0, 0){
					X = boundingRect.X + item % colsCount * (boundingRect.Width / (float)colsCount),
					Y = boundingRect.Y + item / colsCount * (boundingRect.Height / (float)rowsCount)
				}, size);
		}
		
		internal RendererEventManager Draw(MetaGraphics canvas, RectangleF rect)
		{
			RendererEventManager evtManager = new RendererEventManager();
			evtManager.Add(new RendererEventItem(rect, RendererEventItemEnum.Canvas, 0, 0, 0));
			
			BasicChart.FillRectangle(canvas, parent.BackgroundColor, rect);
			if (parent.Data == null || parent.Data.SeriesCount == 0)
				return evtManager;//empty chart
			
			//we should consider pies for all the series in each category
			int drawablePies = parent.Data.SeriesCount * (parent.Data.DetailsCount > 0 ? parent.Data.DetailsCount : 1);
			
			bool requiresSerieScrolling = false;//we use a grid within a grid when there are too many pies
			bool hasMorePies = false;//indicates there are additional pies
			//calculate the x and y positions of the pies
			int hmax = (int)Math.Floor(rect.Width / MINIMUM_WIDTH_HEIGHT);
			if (hmax <= 0)
				hmax = 1;
			int vmax = (int)Math.Floor(rect.Height / MINIMUM_WIDTH_HEIGHT);
			if (vmax <= 0)
				vmax = 1;
			int maxDrawablePies = hmax * vmax;
			int drawRangeStart = 0;
			int drawRangeEnd = drawablePies;
			//pie series scrolling
			if (drawablePies > maxDrawablePies)
			{
				hasMorePies = true;//we have more pies, than the max drawable pies
				//indicates that we should draw the pies in a grid, with a max size of hmax*vmax
				//+ when there are additional pies, arrows should allow to change the selection
				requiresSerieScrolling = true;
				// The offset is the index of the first pie on this page. The end is clamped to the
				// pie count, and reaching the clamp marks this as the last page.
				drawRangeStart = parent.PieProperties.OffsetPieSerie;//by default offset equals 0
				drawRangeEnd = drawRangeStart + maxDrawablePies;
				if (drawRangeEnd > drawablePies)
				{
					drawRangeEnd = drawablePies;
					hasMorePies = false;//taking into account the offset value, that's the end of the pies data
				}
			}
			
			int colsCount = 1;
			int rowsCount = 1;
			if (requiresSerieScrolling)
			{
				//scrolling pies: max columns count for a row
				colsCount = hmax;
				//max rows count
				rowsCount = vmax;
			}
			else
			{
				//We need to have a sufficient height for the pie.
				float b=0;
				int columns=0, rows=0;
				// The loop counter is the row count and rws is the number of columns needed. The
				// cell height is capped by 76% of the column width, and the layout with the
				// tallest cell wins. Ties keep fewer rows. For 5 pies in 400x300: 1x5 gives 60.8,
				// 2x3 gives 101.3, 3x2 gives 100, so 2 rows of 3 are used.
				for (int cols = 1; cols <= vmax; cols++)
				{
					float hei = (rect.Height / cols);
					int rws = (drawablePies+cols-1) / cols;
					float candidateHeigth = rect.Width*0.76f/rws;
					if ( hei > candidateHeigth) hei = candidateHeigth;
					if (hei > b)
					{
						rowsCount = cols;
						colsCount = rws;
						b = hei;
					}
				}
			}
			
			SizeF size = SizeF.Empty;
			if (drawablePies > 0)
				size = GetPieSize(rect, 0, colsCount, rowsCount);
			else
				return evtManager;//nothing to draw
			
			int categoriesCount = parent.Data.CategoryLevelCount;
			if (categoriesCount <= 0)
				return evtManager;//no pies
			
			//we need to initialize the SliceColors array
			parent.SliceColors = new Dictionary<string, Brush>[categoriesCount];
			for (int z=0; z<categoriesCount; z++)
				parent.SliceColors[z] = new Dictionary<string, Brush>();
			//build palette based on categories
			byte lastAlpha = parent.ColorSpace.ColorAlpha;
			// The palette is built fully opaque, and the caller's alpha is restored straight
			// after.
			parent.ColorSpace.ColorAlpha = 255;
			parent.ColorSpace.PrepareColorIndexTable(parent, CyraVex.Renderer.Chart.Base.ColorSpace.DataCollectionLabel.Category);
			parent.ColorSpace.ColorAlpha = lastAlpha;
			
			//before drawing pies, we need to calculate the largest serie/categories labels
			StringFormat strFmt = new StringFormat();
			strFmt.Alignment = StringAlignment.Center;
			strFmt.LineAlignment = StringAlignment.Center;
			strFmt.Trimming = StringTrimming.EllipsisCharacter;
			strFmt.FormatFlags = StringFormatFlags.NoWrap;//limited space for labels!
			//serie/details
			Brush b1 = new SolidBrush(parent.PieProperties.SubtitleColor);//titles/subtitles
			
			SizeF maxLabelsSize = SizeF.Empty;
			//draw pies
			for (int idx = drawRangeStart; idx < drawRangeEnd; idx++)
			{
				int idxx = idx;
				int detailIndex = -1;
				if (parent.Data.DetailsCount > 0)
				{
					//serie/detail
					//we need to calculate the serie and the detail indexes
					idxx = idx / parent.Data.DetailsCount;
					detailIndex = idx % parent.Data.DetailsCount;
				}
				RectangleF pies = GetPieRectangle(rect, idx - drawRangeStart, colsCount, rowsCount, size);
				if (parent.PieProperties.Subtitles)
				{
					string label = parent.Data.GetSerie(idxx);
					if (parent.Data.DetailsCount > 0)
					{
						label = label + "\n" + parent.Data.GetDetail(detailIndex);
					}
					// One font line per label line plus 3 px, taken off the top of the cell.
					float headerHeigth = parent.PieProperties.SubtitleFont.Height * (parent.Data.DetailsCount > 0 ? 2 : 1) + 3;
					canvas.DrawString(label, parent.PieProperties.SubtitleFont, b1, new RectangleF(pies.X, pies.Y, pies.Width, headerHeigth), strFmt);
					pies.Height -= headerHeigth;
					pies.Y += headerHeigth;
				}
				PieSerie pie = new PieSerie(idxx, detailIndex, this);
				pie.DrawLabels = parent.PointLabelProperties.Visible;
				if (pie.DrawLabels)
				{
					SizeF pointLabelSize = pie.CalculatePointLabelMaxSize(canvas);
					// This is a running maximum over the pies drawn so far, so later pies can
					// shrink more than earlier ones.
					if (pointLabelSize.Width > maxLabelsSize.Width)
						maxLabelsSize.Width = pointLabelSize.Width;
					if (pointLabelSize.Height > maxLabelsSize.Height)
						maxLabelsSize.Height = pointLabelSize.Height;
				}
				pies.Inflate(-2, -2);
				// Labels are dropped when less than 100 px of pie would remain between the label
				// margins.
				if (pie.DrawLabels && pies.Width - 2 * maxLabelsSize.Width - 2 * parent.PointLabelProperties.HorizontalAlignment< 100)
				{
					//we don't have enough space to draw labels
					pie.DrawLabels = false;
				}
				if (pie.DrawLabels)
					pies.Inflate(-maxLabelsSize.Width - parent.PointLabelProperties.HorizontalAlignment, 0);
				pie.Draw(canvas, pies);
			}
			if (requiresSerieScrolling)
			{
				//we must draw arrows on each end of the rect, with highlights for the direction we can scroll
				Brush overlayBrush = new SolidBrush(Color.FromArgb(100, Color.Tomato));
				// Left marker only after the first page, right marker only while pies remain
				// beyond this page.
				if (drawRangeStart > 0)
				{
					canvas.GraphicsPathCreate();
					canvas.GraphicsPathAddArc(new RectangleF(rect.Left - 17, rect.Top, 32, 64), -90, 90);
					canvas.GraphicsPathAddLine(rect.Left + 15, rect.Top + 32, rect.Left + 15, rect.Bottom - 32);
					canvas.GraphicsPathAddArc(new RectangleF(rect.Left - 17, rect.Bottom - 64, 32, 64), 0, 90);
					canvas.FillPath(overlayBrush);
				}
				if (hasMorePies)
				{
					canvas.GraphicsPathCreate();
					canvas.GraphicsPathAddArc(new RectangleF(rect.Right - 15, rect.Top, 32, 64), -90, -90);
					canvas.GraphicsPathAddLine(rect.Right - 15, rect.Top + 32, rect.Right - 15, rect.Bottom - 32);
					canvas.GraphicsPathAddArc(new RectangleF(rect.Right - 15, rect.Bottom - 64, 32, 64), -180, -90);
					canvas.FillPath(overlayBrush);
				}
				overlayBrush.Dispose();
			}
			b1.Dispose();
			return evtManager;
		}
		
		internal double GetSliceAbsoluteValueForLevel(int serieIndex, int detailIndex, int categoryIndex, int level)
		{
			int span = 0;
			if (categoryIndex >= 0)
				span = parent.Data.GetCategorySpan(level, categoryIndex, true) - categoryIndex;
			
			//calculate category value. There's always one category
			double v = 0;
			for (int k = categoryIndex; k < categoryIndex + span; k++)
			{
				double val = detailIndex >= 0 ? parent.Data.GetDetailData(serieIndex, k, detailIndex) : parent.Data.GetData(serieIndex, k);//double.NaN means no value has been defined
				if (!double.IsNaN(val))
					v += Math.Abs(val);
			}
			return v;
		}
	}
}
