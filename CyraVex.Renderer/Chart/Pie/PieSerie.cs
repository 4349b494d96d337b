using System;
using System.Collections.Generic;
using System.Drawing;
using CyraVex.Renderer.Chart.Base;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Pie
{
	/// <summary>
	/// One pie of a pie chart: the values of a serie (or of one detail of it) over the categories,
	/// one ring per category level, the first level innermost. Slices below RestLimit percent of
	/// their ring are joined into one RestText slice; DougnutHole percent of the radius stays empty.
	/// </summary>
	internal class PieSerie
	{
		readonly int serie, detail;
		readonly PieChart chart;
		public bool DrawLabels;

		public PieSerie(int serieIndex, int detailIndex, PieChart chart)
		{
			this.serie = serieIndex;
			this.detail = detailIndex;
			this.chart = chart;
		}

		BasicChart Parent { get { return chart.Parent; } }

		/// <summary>Captions and values of the slices of a ring; the rest slice has a null caption</summary>
		List<KeyValuePair<string, double>> Slices(int level, out double total)
		{
			IChartDataModel data = Parent.Data;
			List<KeyValuePair<string, double>> slices = new List<KeyValuePair<string, double>>();
			total = 0;
			for (int c = 0, next; c < data.CategoryCount; c = next)
			{
				next = Math.Max(c + 1, data.GetCategorySpan(level, c, true));
				double value = chart.GetSliceAbsoluteValueForLevel(serie, detail, c, level);
				slices.Add(new KeyValuePair<string, double>(data.GetCategory(level, c), value));
				total += value;
			}
			double rest = 0, limit = total * Parent.PieProperties.RestLimit / 100;
			for (int i = slices.Count - 1; i >= 0 && limit > 0; i--)
				if (slices[i].Value < limit)
				{
					rest += slices[i].Value;
					slices.RemoveAt(i);
				}
			if (rest > 0)
				slices.Add(new KeyValuePair<string, double>(null, rest));
			return slices;
		}

		string Label(KeyValuePair<string, double> slice, double total)
		{
			string caption = slice.Key ?? Parent.PieProperties.RestText;
			PointLabelProperties labels = Parent.PointLabelProperties;
			switch (labels.SliceLabel)
			{
				case SliceLabelEnum.None:
					return labels.ValueType == PointLabelPropertiesEnum.Percent
						? (total > 0 ? slice.Value * 100 / total : 0).ToString(labels.Format) + " %"
						: slice.Value.ToString(labels.Format);
				case SliceLabelEnum.Value:
					return slice.Value.ToString(labels.Format);
				case SliceLabelEnum.Percent:
					return (total > 0 ? slice.Value * 100 / total : 0).ToString(labels.Format) + " %";
				case SliceLabelEnum.Detail:
					return detail >= 0 ? Parent.Data.GetDetail(detail) : caption;
				default:
					return caption;
			}
		}

		/// <summary>Size of the largest label of the outer ring</summary>
		public SizeF CalculatePointLabelMaxSize(MetaGraphics canvas)
		{
			SizeF max = SizeF.Empty;
			double total;
			List<KeyValuePair<string, double>> slices = Slices(Parent.Data.CategoryLevelCount - 1, out total);
			foreach (KeyValuePair<string, double> slice in slices)
			{
				SizeF size = canvas.MeasureString(Label(slice, total), Parent.PointLabelProperties.LabelFont);
				max = new SizeF(Math.Max(max.Width, size.Width), Math.Max(max.Height, size.Height));
			}
			return max;
		}

		public void Draw(MetaGraphics canvas, RectangleF rect)
		{
			int levels = Parent.Data.CategoryLevelCount;
			float radius = Math.Min(rect.Width, rect.Height) / 2;
			if (levels <= 0 || radius <= 0)
				return;
			PointF center = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
			float hole = radius * Parent.PieProperties.DougnutHole / 100;
			float ring = (radius - hole) / levels;
			Pen edge = new Pen(Parent.PieProperties.EdgeProperties.ColorType == EdgeColorType.Contrast ? Parent.BackgroundColor : Color.Black,
				Math.Max(0.1f, Parent.PieProperties.EdgeProperties.LineWidth));
			// Outer rings first, each inner one drawn over the middle of the one before.
			for (int level = levels - 1; level >= 0; level--)
			{
				double total;
				List<KeyValuePair<string, double>> slices = Slices(level, out total);
				if (total <= 0)
					continue;
				float r = hole + ring * (level + 1);
				RectangleF bounds = new RectangleF(center.X - r, center.Y - r, 2 * r, 2 * r);
				float angle = Parent.PieProperties.InitialAngle;
				foreach (KeyValuePair<string, double> slice in slices)
				{
					float sweep = (float)(slice.Value * 360 / total);
					canvas.FillPie(SliceBrush(level, slice.Key ?? Parent.PieProperties.RestText), bounds.X, bounds.Y, bounds.Width, bounds.Height, angle, sweep);
					canvas.DrawPie(edge, bounds, angle, sweep);
					if (DrawLabels && level == levels - 1 && sweep > 0)
					{
						double middle = (angle + sweep / 2) * Math.PI / 180;
						string text = Label(slice, total);
						SizeF size = canvas.MeasureString(text, Parent.PointLabelProperties.LabelFont);
						float x = center.X + (float)Math.Cos(middle) * (r + 4), y = center.Y + (float)Math.Sin(middle) * (r + 4);
						canvas.DrawString(text, Parent.PointLabelProperties.LabelFont, Parent.PointLabelProperties.labelColor,
							Math.Cos(middle) >= 0 ? x : x - size.Width, y - size.Height / 2);
					}
					angle += sweep;
				}
			}
			if (hole > 0)
				using (Brush back = new SolidBrush(Parent.BackgroundColor))
					canvas.FillEllipse(back, center.X - hole, center.Y - hole, 2 * hole, 2 * hole);
			edge.Dispose();
		}

		/// <summary>The colour of a caption on a level; a new caption takes the next colour of the palette</summary>
		Brush SliceBrush(int level, string caption)
		{
			Dictionary<string, Brush> colors = Parent.SliceColors[level];
			Brush brush;
			if (!colors.TryGetValue(caption, out brush))
				colors.Add(caption, brush = Parent.ColorSpace.GetBrush(colors.Count));
			return brush;
		}
	}
}
