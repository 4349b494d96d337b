/*
 * Draws one pointer on a gauge. It looks up the scale chosen by ScaleNumber in the owning gauge,
 * turns Value into an angle along that scale's sweep, and paints a polygon taken from a static
 * table of eight unit shapes, plus an optional round pivot. The shape is first scaled to width and
 * length in local coordinates, then placed by translating to the gauge center, rotating, and
 * shifting along the needle axis. On a WindowsGraphics canvas it rebuilds that transform as a
 * Matrix and registers the pivot and needle outlines with the event manager, under the indicator's
 * list index.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    /// <summary>
    /// Draw a single indicator associated to a scale
    /// </summary>
    public class GaugeIndicator
    {
        /// <summary>
        /// Owning gauge. Draw reads its Scales to find the target scale and its Indicators to work
        /// out this indicator's event index.
        /// </summary>
        private BasicGauge gauge;
        public int ScaleNumber = 0;
        public float Value = 0;
        /// <summary>
        /// Index into the shapes table, 0 to 7.
        /// </summary>
        public int Shape = 0;
        /// <summary>
        /// Pivot circle radius as a fraction of the gauge radius. Zero or less draws no pivot and
        /// registers no pivot hit area.
        /// </summary>
        public float RadiusInner = 0.08f;
        public float RadiusOuterOffset = 0f;
        /// <summary>
        /// Moves the pivot along the needle axis by this fraction of the radius. radOutput
        /// subtracts it, so the tip stays at RadiusTicks + RadiusOuterOffset from the center.
        /// </summary>
        public float RadiusOffset = 0f;
        public float IndicatorWidth = 0.28f;
        public Color IndicatorColor = Color.Crimson;
        public Color IndicatorBorderColor = Color.Black;
        public Color IndicatorGripColor = Color.Silver;

        /// <summary>
        /// Unit outlines pointing along +Y: Y 1 is the tip and negative Y runs behind the pivot. X
        /// is later multiplied by the indicator width and Y by the needle length.
        /// </summary>
        static PointF[][] shapes = new PointF[][] {
            // 0 Needle
            new PointF[] { new PointF(0, 1), new PointF(0.1f, 0.9f), new PointF(0.1f, 0), new PointF(-0.1f, 0), new PointF(-0.1f, 0.9f) },
            // 1 Stick with wide head
            new PointF[] { new PointF(0, 1), new PointF(0.1f, 0.9f), new PointF(0.1f, -0.25f), new PointF(-0.1f, -0.25f), new PointF(-0.1f, 0.9f) },
            // 2 Dart
            new PointF[] { new PointF(-0.01f, 1.05f), new PointF(0, 1.06f), new PointF(0.01f, 1.05f), new PointF(0.1f, -0.1f), new PointF(-0.1f, -0.1f) },
            // 3 Blade
            new PointF[] { new PointF(-0.02f, 1.04f), new PointF(0, 1.06f), new PointF(0.02f, 1.04f), new PointF(0.1f, -0.30f), new PointF(-0.1f, -0.30f) },
            // 4 Empty needle
            new PointF[] { new PointF(0, 1), new PointF(0.1f, 0.9f), new PointF(0.005f, 0.9f), new PointF(0.005f, 0f), new PointF(-0.005f, 0f), new PointF(-0.005f, 0.9f), new PointF(-0.1f, 0.9f) },
            // 5 Empty stick with wide head
            new PointF[] { new PointF(0, 1), new PointF(0.1f, 0.9f), new PointF(0.005f, 0.9f), new PointF(0.005f, -0.17f), new PointF(0.1f, -0.25f), new PointF(0.1f, -0.35f), new PointF(-0.1f, -0.35f), new PointF(-0.1f, -0.25f), new PointF(-0.005f, -0.17f), new PointF(-0.005f, 0.9f), new PointF(-0.1f, 0.9f) },
            // 6 Sword
            new PointF[] { new PointF(0, 1), new PointF(0.1f, 1.1f), new PointF(-0.1f, 1.1f) },
            // 7 Empty Blade
            new PointF[] { new PointF(0, 1), new PointF(0.1f, 0.9f), new PointF(0.005f, 0.9f), new PointF(0.005f, 0.85f), new PointF(-0.005f, 0.85f), new PointF(-0.005f, 0.9f), new PointF(-0.1f, 0.9f) }
            };

        /// <summary>
        /// Create an Indicator element
        /// </summary>
        /// <param name="gauge">Parent Gauge elemenet</param>
        public GaugeIndicator(BasicGauge gauge)
        {
            this.gauge = gauge;
        }
		
		internal void Draw(MetaGraphics canvas, RectangleF rect, GaugeEventManager manager)
		{
            // check if scales exist
            if (gauge.Scales == null) return;
            // Without the target scale, or with a NaN or off-scale Value, the indicator draws and
            // registers nothing. The range test also accepts a scale whose Minimum is above its
            // Maximum.
            if (gauge.Scales.Count <= ScaleNumber) return;

            GaugeScale scale = gauge.Scales[ScaleNumber];
            // is value is inside the scale range?
            if (double.IsNaN(Value)) return;
            if (Math.Min(scale.Minimum, scale.Maximum) > Value || Math.Max(scale.Minimum, scale.Maximum) < Value) return;

            float radius = rect.Width * 0.5f;
            // With RadiusTicks 0.7 and both offsets 0, a 200-pixel gauge gets a needle 70 pixels
            // long.
            float radOutput = radius * (scale.RadiusTicks + RadiusOuterOffset - RadiusOffset);
            float indWidth = radius * IndicatorWidth;
            // Cloning the array copies the PointF structs, so the scaling below leaves the shared
            // static template untouched.
            PointF[] path = shapes[Shape].Clone() as PointF[];
            float pathwidth = 0;
            for (int i = 0; i < path.Length; i++)
            {
                path[i].X *= indWidth;
                if (pathwidth < Math.Abs(path[i].X)) pathwidth = Math.Abs(path[i].X);
                path[i].Y *= radOutput;
            }

            // set coordinate space
            canvas.TranslateTransform(rect.X + radius, rect.Y + radius);
            // rotate from -valueStartAngle+valueSweepAngle/2
            float rotateAngle = (Value - scale.Minimum) / (scale.Maximum - scale.Minimum);
            rotateAngle *= scale.SweepAngle;
            canvas.RotateTransform(180 + scale.Angle - scale.SweepAngle * 0.5f + rotateAngle);
            canvas.TranslateTransform(0, radius * RadiusOffset);

            // normalize linewidth
            if (pathwidth > 0)
            {
                pathwidth *= 2.4f;
                // fill
                Brush brush = new SolidBrush(IndicatorColor);
                canvas.FillPolygon(brush, path);
                brush.Dispose();
                // draw border
                if (!IndicatorBorderColor.IsEmpty)
                {
					Pen pen = new Pen(IndicatorBorderColor);
					canvas.DrawPolygon(pen, path);
					pen.Dispose();
				}
            }
            // draw grip pivot
            if (RadiusInner > 0)
            {
                // The radius is negative so the rectangle starts at (-r, -r), and the -2 factors
                // make its size positive, centering the circle on the pivot.
                float innerRadius = -radius * RadiusInner;
                RectangleF innerRect = new RectangleF(innerRadius, innerRadius,
                    innerRadius * -2f, innerRadius * -2f);
                Brush brush = new SolidBrush(IndicatorGripColor);
                canvas.Ellipse(new Pen(IndicatorBorderColor), brush, innerRect);
                brush.Dispose();
                canvas.GraphicsPathDispose();
            }
            // unset coordinate space
            canvas.ResetTransform();
            #region Event Management
            // Hit areas are collected only on WindowsGraphics. i is this indicator's position in
            // gauge.Indicators.
            if (canvas is WindowsGraphics)
            {
                int i = 0;
                foreach(GaugeIndicator ind in gauge.Indicators)
                {
                    if (ind == this) break;
                    i++;
                }

                // The Matrix repeats the canvas calls in the same order, so the hit paths land
                // where the shapes were painted.
                Matrix m = new Matrix();
                m.Translate(rect.X + radius, rect.Y + radius);
                m.Rotate(180 + scale.Angle - scale.SweepAngle * 0.5f + rotateAngle);
                m.Translate(0, radius * RadiusOffset);

                if (RadiusInner > 0) // adding the inner circle
                {
                    GraphicsPath ringpath = new GraphicsPath();
                    float innerRadius = radius * RadiusInner;
                    ringpath.AddEllipse(new RectangleF(-innerRadius, -innerRadius, innerRadius * 2f, innerRadius * 2f));
                    ringpath.Transform(m);
                    manager.Add(new GaugeEventItem(ringpath, GaugeEventItemEnum.Indicator, i));
                }
                // adding the remaining of shape
                GraphicsPath gpath = new GraphicsPath();
                gpath.AddPolygon(path);
                gpath.Transform(m);
                manager.Add(new GaugeEventItem(gpath, GaugeEventItemEnum.Indicator, i));
            }
            #endregion
        }
    }
}
