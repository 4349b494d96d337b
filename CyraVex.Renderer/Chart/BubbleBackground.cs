/*
 * Paints the backdrop of a bubble chart as four regions that meet at a center point given in axis
 * values. Draw converts CentralPoint to pixels using the owning chart's X and Y axis ranges and
 * clamps it inside the rectangle. It then fills one of three styles: four flat quadrants, four
 * quadrant gradients that blend toward CentralColor at the shared corner, or one gradient over the
 * whole area focused on that point. Color1 to Color4 belong to the top-left, top-right,
 * bottom-right and bottom-left regions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart {
	public class BubbleBackground {
		public enum BubbleBackgroundEnum {
			None = 0,
			Flat = 1,
			LinearGradient = 2,
			RadialGradient = 3,
			}
		/// <summary>
		/// The owning chart, which Draw reads for the axis start and stop values.
		/// </summary>
		BasicChart settings;
		/// <summary>
		/// Defaults to None, in which case Draw paints nothing.
		/// </summary>
		public BubbleBackgroundEnum Type;
		/// <summary>
		/// This is in axis values, not pixels. Draw clamps it to the plotted range, so the default
		/// Y of 10000000 lands on the top edge whenever the Y axis stops below it.
		/// </summary>
		public PointF CentralPoint = new PointF(5000, 10000000);
		public Color CentralColor = Color.Yellow;
		public Color Color1 = Color.Yellow;
		public Color Color2 = Color.Tomato;
		public Color Color3 = Color.Yellow;
		public Color Color4 = Color.ForestGreen;

		internal BubbleBackground(BasicChart settings) {
			this.settings = settings;
			}
    
		public void Draw(MetaGraphics canvas, RectangleF rect) {
			if (Type == BubbleBackgroundEnum.None)
				return;
			// These are relative positions along each axis. With X running from 0 to 10000, the
			// default X of 5000 gives 0.5, the horizontal middle.
			float center_rel_x = (float)((CentralPoint.X - settings.XAxis.Settings.StartValue) / (settings.XAxis.Settings.StopValue - settings.XAxis.Settings.StartValue));
			float center_rel_y = (float)((CentralPoint.Y - settings.YAxis.Settings.StartValue) / (settings.YAxis.Settings.StopValue - settings.YAxis.Settings.StartValue));
			if (center_rel_x < 0)
				center_rel_x = 0;
			else if (center_rel_x > 1)
				center_rel_x = 1;
			if (center_rel_y < 0)
				center_rel_y = 0;
			else if (center_rel_y > 1)
				center_rel_y = 1;
			float center_x = (float)(rect.X + rect.Width * center_rel_x);
			// Y is measured upward from the bottom edge, so a relative value of 1 maps to
			// rect.Top.
			float center_y = (float)(rect.Bottom - rect.Height * center_rel_y);
			switch (Type) {
				// Fills four solid quadrants split at the center. A center on an edge gives two of
				// them zero size.
				case BubbleBackgroundEnum.Flat:
						canvas.FillRectangle(new SolidBrush(Color1), rect.X, rect.Y, center_x - rect.X, center_y - rect.Y);
						canvas.FillRectangle(new SolidBrush(Color2), new RectangleF(center_x, rect.Y, rect.Right - center_x, center_y - rect.Y));
						canvas.FillRectangle(new SolidBrush(Color3), new RectangleF(center_x, center_y, rect.Right - center_x, rect.Bottom - center_y));
						canvas.FillRectangle(new SolidBrush(Color4), new RectangleF(rect.X, center_y, center_x - rect.X, rect.Bottom - center_y));
							break;
				// Each quadrant is painted only when it has positive width and height. Its brush
				// path runs through the corners top-left, top-right, bottom-right, bottom-left,
				// matching the SurroundColors order. The corner that touches the center is both
				// the brush's CenterPoint and the one given CentralColor.
				case BubbleBackgroundEnum.LinearGradient:
				{
					RectangleF placeRect;
					PathGradientBrush lGB;

					if ((center_x > rect.X) && (center_y > rect.Y)) {

						placeRect = new RectangleF(rect.X, rect.Y, center_x - rect.X, center_y - rect.Y);
						lGB = new PathGradientBrush(new PointF[]{
							new PointF(placeRect.Left, placeRect.Top),
							new PointF(placeRect.Right, placeRect.Top),
							new PointF(placeRect.Right, placeRect.Bottom),
							new PointF(placeRect.Left, placeRect.Bottom)
							});
						lGB.SurroundColors = new Color[]{
							Color1,
							Color2,
							CentralColor,
							Color4,
							};
						lGB.CenterColor = CentralColor;
						lGB.CenterPoint = new PointF(placeRect.Right, placeRect.Bottom);
						canvas.FillRectangle(lGB, placeRect);
						lGB.Dispose();
						}
					if ((rect.Right > center_x) && (center_y > rect.Y)) {
						placeRect = new RectangleF(center_x, rect.Y, rect.Right - center_x, center_y - rect.Y);
						lGB = new PathGradientBrush(new PointF[]{
							new PointF(placeRect.Left, placeRect.Top),
							new PointF(placeRect.Right, placeRect.Top),
							new PointF(placeRect.Right, placeRect.Bottom),
							new PointF(placeRect.Left, placeRect.Bottom)
							});
						lGB.SurroundColors = new Color[]{
							Color2,
							Color2,
							Color2,
							CentralColor,
							};
						lGB.CenterColor = CentralColor;
						lGB.CenterPoint = new PointF(placeRect.Left, placeRect.Bottom);
						canvas.FillRectangle(lGB, placeRect);
						lGB.Dispose();
						}
					if ((rect.Right > center_x) && (rect.Bottom > center_y)) {
					placeRect = new RectangleF(center_x, center_y, rect.Right - center_x, rect.Bottom - center_y);
					lGB = new PathGradientBrush(new PointF[]{
						new PointF(placeRect.Left, placeRect.Top),
						new PointF(placeRect.Right, placeRect.Top),
						new PointF(placeRect.Right, placeRect.Bottom),
						new PointF(placeRect.Left, placeRect.Bottom)
						});
					lGB.SurroundColors = new Color[]{
						CentralColor,
						Color2,
						Color3,
						Color4,
						};
					lGB.CenterColor = CentralColor;
					lGB.CenterPoint = new PointF(placeRect.Left, placeRect.Top);
					canvas.FillRectangle(lGB, placeRect);
					lGB.Dispose();
						}
					if ((center_x > rect.X) && (rect.Bottom > center_y)) {
						placeRect = new RectangleF(rect.X, center_y, center_x - rect.X, rect.Bottom - center_y);
						lGB = new PathGradientBrush(new PointF[]{
							new PointF(placeRect.Left, placeRect.Top),
							new PointF(placeRect.Right, placeRect.Top),
							new PointF(placeRect.Right, placeRect.Bottom),
							new PointF(placeRect.Left, placeRect.Bottom)
							});
						lGB.SurroundColors = new Color[]{
							Color4,
							CentralColor,
							Color4,
							Color4,
							};
						lGB.CenterColor = CentralColor;
						lGB.CenterPoint = new PointF(placeRect.Right, placeRect.Top);
						canvas.FillRectangle(lGB, placeRect);
						lGB.Dispose();
						}
					}
				break;
				// Uses one brush over the whole rectangle. The corners get Color1 to Color4
				// clockwise from top-left, and the blend focuses on the clamped center.
				case BubbleBackgroundEnum.RadialGradient:{ 
				PathGradientBrush rGB = new PathGradientBrush(new PointF[]{		
						new PointF(rect.Left, rect.Top),
						new PointF(rect.Right, rect.Top),
						new PointF(rect.Right, rect.Bottom),
						new PointF(rect.Left, rect.Bottom)
						});
				rGB.SurroundColors =  new Color[]{
							Color1,
							Color2,
							Color3,
							Color4
							};
				rGB.CenterPoint = new PointF(center_x, center_y);
				rGB.CenterColor = CentralColor;
   
				canvas.FillRectangle(rGB, rect);
					}
				break;
				}
			}
		}
}
