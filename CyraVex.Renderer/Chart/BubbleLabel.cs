/*
 * Draws a bubble's label: the category's level names one per line, plus the detail name. The label
 * sits up and to the right of the point with a leader line, and flips left or below when it would
 * leave the plot.
 */
using System.Drawing;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart
{
	public class BubbleLabel : ChartLabelBase
	{
		private StringFormat labelStringAlignment;
		public float DistanceLabelX = 16.0f;
		public float DistanceLabelY = 2.0f;

		public BubbleLabel()
		{
			labelStringAlignment = new StringFormat();
		}

		public void Draw(MetaGraphics canvas, float fX, float fY, float width, IChartDataModel dataModel, int category, int detail)
		{
			if (LabelMode == LabelModeEnum.None)
				return;

			string sz;
			SizeF szSize;
			PointF xy;
			float startX;
			if (LabelFont == null)
				return;

			sz = dataModel.GetCategory(0, category);
			for (int i = 1; i < dataModel.CategoryLevelCount; ++i)
				sz += "\n" + dataModel.GetCategory(i, category);
			if (detail >= 0)
				sz += "\n" + dataModel.GetDetail(detail);

			szSize = canvas.MeasureString(sz, LabelFont);
			xy = new PointF((float)(int)(fX + DistanceLabelX), (float)(int)(fY - DistanceLabelY - szSize.Height));
			startX = xy.X;
			// Too wide for the plot, so the label moves left with right-aligned text. For example,
			// fX 100, text width 50 and plot width 150 give startX 84 and X 34.
			if (xy.X + szSize.Width > width)
			{
				startX = fX - DistanceLabelX;
				xy.X = (float)(int)(fX - DistanceLabelX - szSize.Width);
				labelStringAlignment.Alignment = StringAlignment.Far;
			}
			else
				labelStringAlignment.Alignment = StringAlignment.Near;
			if (xy.Y < 0)
				xy.Y = fY + DistanceLabelY;
			RectangleF drawRect = new RectangleF(xy, szSize);
			if (LabelMode == LabelModeEnum.Filled)
				canvas.Rectangle(LabelLineColor, LabelBackColor, drawRect);
			// Text starts 1 px in, or 2 px when the label sits on the left.
			drawRect.X = drawRect.X + ((startX == xy.X) ? 1 : 2);
			canvas.DrawLine(LabelLineColor, fX, fY, startX, xy.Y + szSize.Height * 0.5f);
			canvas.DrawString(sz, LabelFont, LabelColor, drawRect, labelStringAlignment);
		}
	}
}
