/*
 * Paints the gauge body behind every other layer and decides how large the gauge is. Draw fits a
 * radius to the area according to OutlineType and forms a square of twice that radius at the
 * area's top-left corner. It draws the chosen body between Save and Restore and returns that
 * square for the later layers. Each body is up to three stacked gradient fills: an outer face with
 * an optional border, a reversed-gradient ring and an inner face, shrunk by the two SpaceReducer
 * fractions. The half-circle and multi-shape bodies build one canvas path about the center and
 * reuse it for all three fills by scaling the transform.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    /// <summary>
    /// Define the outline of a gauge. Can be Circular, semicircular or not exisit at all.
    /// </summary>
    public class GaugeOutline
    {
        /// <summary>
        /// Gauge outline type
        /// </summary>
        public enum OutlineTypeEnum
        {
            None,
            Circular,
            HalfCircular,
			MultiShape,
        }

        private OutlineTypeEnum outlineType = OutlineTypeEnum.Circular;
        /// <summary>
        /// Corner rounding of the half-circle body as a fraction of the radius. It also sets how
        /// far that body reaches below center.
        /// </summary>
        public float RoundedSize = 0.2f;
		/// <summary>
		/// MajorSweepAngle, MinorSweepAngle and MinorRadius shape only the MultiShape body: a top
		/// arc at the full radius and a bottom arc at MinorRadius times it.
		/// </summary>
		public float MajorSweepAngle = 180;
		public float MinorSweepAngle = 180;
		public float MinorRadius = 0.8f;
        /// <summary>
        /// Fractions that shrink the body for the second and third fills. A value of 0.5 would
        /// shrink the body to nothing, so that fill is skipped.
        /// </summary>
        public float RadiusOuterSpaceReducer = 0.07f;
        public float RadiusInnerSpaceReducer = 0.02f;
        public Color OuterStartColor = Color.White;
        public Color OuterStopColor = Color.Gray;
        public Color InnerStartColor = Color.White;
        public Color InnerStopColor = Color.SteelBlue;
        public Pen BorderPen = Pens.DimGray;

        /// <summary>
        /// Gauge outline type
        /// </summary>
        public OutlineTypeEnum OutlineType
        {
            get { return outlineType; }
            set { outlineType = value; }
        }

		/// <summary>
		/// Inflate changes only this local copy of rect. The outer reducer takes width times its
		/// fraction off each side, and the inner one works on the already shrunk width. For
		/// example, 200 wide with 0.07 and 0.02 gives 172, then about 165.
		/// </summary>
		private void DrawCircularShape(MetaGraphics canvas, RectangleF rect)
		{
            float angle = 50;
            LinearGradientBrush brush = new LinearGradientBrush(rect, OuterStartColor, OuterStopColor, angle);
            canvas.FillEllipse(brush, rect);
            // free gradient
            brush.Dispose();
            // draw external border line
            if (BorderPen.Color != Color.Transparent)
            {
                canvas.DrawEllipse(BorderPen, rect);
            }
            // outer space reducer
            if (RadiusOuterSpaceReducer != 0.5f)
            {
                float reducer = rect.Width * -RadiusOuterSpaceReducer;
                rect.Inflate(reducer, reducer);
                brush = new LinearGradientBrush(rect, OuterStopColor, OuterStartColor, angle);
                canvas.FillEllipse(brush, rect);
                // free gradient
                brush.Dispose();
            }
            // inner space reducer meaning inner color is visible in some
            // place around the circle
            if (RadiusInnerSpaceReducer != 0.5f)
            {
                float reducer = rect.Width * -RadiusInnerSpaceReducer;
                rect.Inflate(reducer, reducer);
                brush = new LinearGradientBrush(new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), InnerStartColor, InnerStopColor, angle);
                // The triangular blend peaks in the middle, so the inner face runs start, stop,
                // start across the gradient.
                brush.SetBlendTriangularShape(0.5f);
                canvas.FillEllipse(brush, rect);
                // free gradient
                brush.Dispose();
            }
		}

		/// <summary>
		/// Builds a half circle with rounded lower corners about the center. It adds a quarter arc
		/// of diameter rounded at the left, the top half of the full circle, and a quarter arc at
		/// the right. CloseFigure then joins the two corner bottoms with a line radius *
		/// RoundedSize below center.
		/// </summary>
		private void DrawMeaterShape(MetaGraphics canvas, RectangleF rect)
		{
            float angle = 90;
            float radius = rect.Width * 0.5f;
            float rounded = radius * RoundedSize * 2;

            canvas.TranslateTransform(rect.X + radius, rect.Y + radius);
            rect = new RectangleF(-radius, -radius, radius * 2, radius * 2);
            canvas.GraphicsPathCreate();
            canvas.GraphicsPathAddArc(new RectangleF(-radius, -rounded * 0.5f, rounded, rounded), 90, 90);
            canvas.GraphicsPathAddArc(rect, 180, 180);
            canvas.GraphicsPathAddArc(new RectangleF(radius - rounded, -rounded * 0.5f, rounded, rounded), 0, 90);
            canvas.GraphicsPathCloseFigure();

            LinearGradientBrush brush = new LinearGradientBrush(rect, OuterStartColor, OuterStopColor, angle);
            canvas.FillPath(brush);
            // draw border
            if (BorderPen.Color != Color.Transparent)
            {
                canvas.DrawPath(BorderPen);
            }
            brush.Dispose();
            // The later fills reuse the same path under ScaleTransform about the center. Scales
            // compound, so 0.07 and 0.02 give 0.86, then 0.86 * 0.96 = 0.8256 of full size.
            float scale = RadiusOuterSpaceReducer * 2;
            if (scale != 1)
            {
                canvas.ScaleTransform(1 - scale, 1 - scale);
                brush = new LinearGradientBrush(rect, OuterStopColor, OuterStartColor, angle);
                canvas.FillPath(brush);
                brush.Dispose();
            }
            scale = RadiusInnerSpaceReducer * 2;
            if (scale != 1)
            {
                canvas.ScaleTransform(1 - scale, 1 - scale);
                brush = new LinearGradientBrush(rect, InnerStartColor, InnerStopColor, angle);
                canvas.FillPath(brush);
                brush.Dispose();
            }
            canvas.GraphicsPathDispose();
            canvas.ResetTransform();
		}
		
		private void DrawMultiShape(MetaGraphics canvas, RectangleF rect)
		{
            float angle = 90;
            float radius = rect.Width * 0.5f;
            float minorRadius = radius * MinorRadius;

			// Falls back to 0.1 so the minor arc's rectangle keeps a positive size.
			if (minorRadius <= 0) minorRadius = 0.1f;
            canvas.TranslateTransform(rect.X + radius, rect.Y + radius);
            rect = new RectangleF(-radius, -radius, radius * 2, radius * 2);
            canvas.GraphicsPathCreate();
            // The major arc is centered on the top (-90 degrees). At 180 degrees it runs from (-r,
            // 0) over the top to (r, 0).
            canvas.GraphicsPathAddArc(rect, -90 - MajorSweepAngle * 0.5f, MajorSweepAngle);
            double angleRV = MajorSweepAngle * 0.5f * Math.PI / 180;
            double angleRVMinor = MinorSweepAngle * 0.5f * Math.PI / 180;
            // Joins the major arc's end (r sin a, -r cos a) to the minor arc's start (m sin b, m
            // cos b), where a and b are half the two sweeps.
            canvas.GraphicsPathAddLine((float)(Math.Sin(angleRV) * radius), (float)(-Math.Cos(angleRV) * radius), (float)(Math.Sin(angleRVMinor) * minorRadius), (float)(Math.Cos(angleRVMinor) * minorRadius));
            // The minor arc runs clockwise through the bottom to the left side, and CloseFigure
            // returns to the major arc's start.
            canvas.GraphicsPathAddArc(new RectangleF(-minorRadius, -minorRadius, minorRadius * 2, minorRadius * 2), 90 - MinorSweepAngle * 0.5f, MinorSweepAngle);
            canvas.GraphicsPathCloseFigure();

            LinearGradientBrush brush = new LinearGradientBrush(rect, OuterStartColor, OuterStopColor, angle);
            canvas.FillPath(brush);
            brush.Dispose();
            // draw border
            if (BorderPen.Color != Color.Transparent)
            {
                canvas.DrawPath(BorderPen);
            }
            float scale = RadiusOuterSpaceReducer * 2;
            if (scale != 1)
            {
                canvas.ScaleTransform(1 - scale, 1 - scale);
                brush = new LinearGradientBrush(rect, OuterStopColor, OuterStartColor, angle);
                canvas.FillPath(brush);
                brush.Dispose();
            }
            scale = RadiusInnerSpaceReducer * 2;
            if (scale != 1)
            {
                canvas.ScaleTransform(1 - scale, 1 - scale);
                brush = new LinearGradientBrush(rect, InnerStartColor, InnerStopColor, angle);
                canvas.FillPath(brush);
                brush.Dispose();
            }
            canvas.GraphicsPathDispose();
            canvas.ResetTransform();
		}

        /// <summary>
        /// Draw this outline
        /// </summary>
        /// <param name="canvas">Canvas where the outline have to be painted</param>
        /// <param name="rect">Area to plot in</param>
        /// <returns>The real area that has been plotted</returns>
        public RectangleF Draw(MetaGraphics canvas, RectangleF rect)
        {
            float smallerSide;

            switch (outlineType)
            {
                case OutlineTypeEnum.HalfCircular:
                    // The half-circle body is radius * (1 + RoundedSize) tall, so 200 by 120 with
                    // 0.2 gives 100 from both limits. The cast truncates the result to a whole
                    // pixel.
                    smallerSide = (int)((rect.Width * 0.5f) < (rect.Height / (1 + RoundedSize)) ? rect.Width * 0.5f : rect.Height / (1 + RoundedSize));
                    break;
                // None draws nothing, but still returns a square built from the larger side, which
                // can exceed the shorter one.
                case OutlineTypeEnum.None:
                    smallerSide = (int)((rect.Width < rect.Height) ? rect.Height : rect.Width);
                    smallerSide *= 0.5f;
                    break;
				case OutlineTypeEnum.MultiShape:
					float rad1 = (int)rect.Width * 0.5f;
					// The multi-shape reaches MinorRadius times the radius below center, so its
					// height limits the radius to H / (1 + MinorRadius).
					float rad2 = (int)rect.Height / (1 + MinorRadius);
                    smallerSide = rad1 < rad2 ? rad1 : rad2;
					break;
                default:
                    smallerSide = (int)((rect.Width > rect.Height) ? rect.Height : rect.Width);
                    smallerSide *= 0.5f;
                    break;
            }
            canvas.Save();
            // The square keeps the area's top-left corner, and its Width serves as the gauge
            // diameter for every later layer.
            rect = new RectangleF(rect.X, rect.Y, (float)smallerSide * 2, (float)smallerSide * 2);
            switch (outlineType)
            {
                case OutlineTypeEnum.Circular:
                    DrawCircularShape(canvas, rect);
                    break;
                case OutlineTypeEnum.HalfCircular:
                    DrawMeaterShape(canvas, rect);
                    break;
				case OutlineTypeEnum.MultiShape:
					DrawMultiShape(canvas, rect);
					break;
            }
            canvas.Restore();
            return rect;
        }
    }
}
