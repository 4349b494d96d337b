/*
 * Paints a gradient band along part of a scale: the ring sector between RadiusInner and
 * RadiusOuter, covering Minimum to Maximum on the scale chosen by ScaleNumber. Draw clips the
 * range to the scale and moves the colors so a clipped band shows the matching part of its
 * gradient. It then turns the canvas to the band's middle and builds the sector symmetric about
 * the upward axis. On WindowsGraphics the path is registered with the event manager under the
 * zone's list index.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    public class GaugeZone
    {
        public int ScaleNumber = 0;
        /// <summary>
        /// float.MinValue is finite, so it is not replaced by a scale end; only an infinity of
        /// either sign is.
        /// </summary>
        public float Minimum = float.MinValue;
        public float Maximum = float.MinValue;
        public float RadiusOuter = 0.7f;
        public float RadiusInner = 0.5f;
        public int AlphaColor = 200;
        public Color StartColor = Color.Red;
        public Color StopColor = Color.Yellow;

        private BasicGauge gauge;

        public GaugeZone(BasicGauge gauge)
        {
            this.gauge = gauge;
        }
		
		internal void Draw(MetaGraphics canvas, RectangleF rect, GaugeEventManager manager)
		{
            if (gauge.Scales == null) return;
            if (gauge.Scales.Count <= ScaleNumber) return;
            GaugeScale scale = gauge.Scales[ScaleNumber];
            float scaleMin = Math.Min(scale.Minimum, scale.Maximum);
            float scaleMax = Math.Max(scale.Minimum, scale.Maximum);
            if (float.IsNaN(Minimum) || float.IsNaN(Maximum)) return;
            float pointMin = float.IsInfinity(Minimum) ? scaleMin : Minimum;
            float pointMax = float.IsInfinity(Maximum) ? scaleMax : Maximum;

            if (pointMin > scaleMax || pointMax < scaleMin) return;



		    Color startColor = StartColor;
		    // A band starting before the scale gets the color at the clip point. For example,
		    // -100..100 on 0..100 gives prop 0.5, so red to yellow starts at (255, 127, 0).
		    if (pointMin < scaleMin)
            {
                double prop = (double)(scaleMin - pointMin) / (pointMax - pointMin);
                startColor = Color.FromArgb(
                    StartColor.A + (int)((StopColor.A - StartColor.A) * prop),
                    StartColor.R + (int)((StopColor.R - StartColor.R) * prop),
                    StartColor.G + (int)((StopColor.G - StartColor.G) * prop),
                    StartColor.B + (int)((StopColor.B - StartColor.B) * prop));
            }
            Color stopColor = StopColor;
            if (pointMax > scaleMax)
            {
                double prop = (double)(scaleMax - pointMin) / (pointMax - pointMin);
                stopColor = Color.FromArgb(
                    StartColor.A + (int)((StopColor.A - StartColor.A) * prop),
                    StartColor.R + (int)((StopColor.R - StartColor.R) * prop),
                    StartColor.G + (int)((StopColor.G - StartColor.G) * prop),
                    StartColor.B + (int)((StopColor.B - StartColor.B) * prop));
            }



            if (pointMin<scaleMin) pointMin=scaleMin;
            if (pointMax>scaleMax) pointMax=scaleMax;
            // These angles use the scale convention, with 0 at the top. The canvas is then turned
            // to the band's middle, and the sector is built symmetric about -90 degrees.
            float startAngle = scale.Angle - scale.SweepAngle * 0.5f
                + scale.SweepAngle * (pointMin - scale.Minimum) 
                / (scale.Maximum - scale.Minimum);
            float sweepAngle = scale.SweepAngle * (pointMax - pointMin) 
                / (scale.Maximum - scale.Minimum);

            float radius = rect.Width * 0.5f;
            canvas.Save();
            canvas.TranslateTransform(rect.X + radius, rect.Y + radius);
            canvas.RotateTransform(startAngle + sweepAngle * 0.5f);
            double tmp;

            float rad = radius * RadiusOuter;
            // A non-positive outer radius falls back to half a pixel.
            if (rad <= 0) rad = 0.5f;

            // Half the chord between the arc ends, capped at a half circle, sizes a left-to-right
            // gradient whose colors run from one end to the other. A negative sweep swaps the
            // colors.
            tmp = ((sweepAngle > 180) ? 180 : sweepAngle) * 0.5 * Math.PI / 180;
            tmp = (float)(Math.Sin(tmp) * rad);
            if (tmp < 0)
            {
			    Color tmpc = startColor;
			    startColor = stopColor;
			    stopColor = tmpc;
                tmp = -tmp;
            }
            // Two extra units on each side keep the arc ends inside the gradient, and keep its
            // width above zero for a zero sweep.
            tmp += 2;






            RectangleF outRect = new RectangleF(-rad, -rad, rad * 2, rad * 2);
            Brush brush = new LinearGradientBrush(new RectangleF(-(float)tmp, -rad, (float)tmp * 2, rad * 2), startColor, stopColor, 0f);
            float temparc=-90 - sweepAngle * 0.5f;
            object fpath = canvas.GraphicsPathCreate();
            canvas.GraphicsPathAddArc(outRect, temparc, sweepAngle);
            tmp=(temparc+sweepAngle+90)*Math.PI/180;
            double innerRadius = radius*RadiusInner;
            canvas.GraphicsPathAddLine((float)(Math.Sin(tmp) * rad),
                (float)(-Math.Cos(tmp) * rad),
                (float)(Math.Sin(tmp) * innerRadius),
                (float)(-Math.Cos(tmp) * innerRadius));
            // rad becomes the ring thickness, so inflating by its negative turns the outer
            // rectangle into the inner one. For example, 0.7 and 0.5 on a radius of 100 give an
            // inset of 20 and an inner radius of 50.
            rad -= radius * (RadiusInner <= 0 ? 0.0001f : RadiusInner);
            outRect.Inflate(-rad, -rad);
            canvas.GraphicsPathAddArc(outRect, temparc + sweepAngle, -sweepAngle);
            canvas.GraphicsPathCloseFigure();
            canvas.FillPath(brush);
            #region Event Management
            if (canvas is WindowsGraphics)
            {
                // The hit path is a copy of the canvas path moved by the canvas's current matrix,
                // so it sits in the same coordinates as the painted band.
                GraphicsPath p = (fpath as System.ICloneable).Clone() as GraphicsPath;
                Matrix m = (canvas as WindowsGraphics).GetMatrix();
                p.Transform(m);
                p.CloseFigure();
                int i = 0;
                foreach (GaugeZone z in gauge.Zones )
                {
                    if (z == this) break;
                    i++;
                }
                manager.Add(new GaugeEventItem(p, GaugeEventItemEnum.Zone, i));
            }
            #endregion
            fpath = null;
            brush.Dispose();
            canvas.GraphicsPathDispose();
            canvas.ResetTransform();
            canvas.Restore();
        }
    }
}
