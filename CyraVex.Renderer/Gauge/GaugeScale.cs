/*
 * Draws one circular scale: major ticks shaped from a static unit table, minor tick lines between
 * them, and a numeric label at each major tick. Draw rotates the canvas to the start of the sweep
 * and steps around it one slice at a time. It tracks the same angle in a local variable to choose
 * each label's orientation. Indicators and zones read Minimum, Maximum, Angle, SweepAngle and
 * RadiusTicks from here, so these fields set the geometry they align with.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    public class GaugeScale
    {
        public enum LabelRotationEnum
        {
            Normal, // The character rotation are forced to be normal (the same as the scale orientation)
            Intelligent, // When the text goes upside down his orientation are switched
            Orthogonal, // The character are rotate around the scale center
            Horizontal, // The character are always read horizontaly
        }
        public float Minimum;
        public float Maximum = 100;
        /// <summary>
        /// SweepAngle is the arc in degrees, centered on Angle. Angle 0 puts its middle at the top,
        /// and positive values turn it clockwise.
        /// </summary>
        public float SweepAngle = 260;
        public int Shape = 0;
        /// <summary>
        /// TickMajorWidth, TickMajorHeight, RadiusTicks and RadialTextOffset are fractions of the
        /// gauge radius.
        /// </summary>
        public float TickMajorWidth = 0.015f;
        public float TickMajorHeight = 0.04f;
        public Color TickMajorColor = Color.FloralWhite;
        public Color TickMajorBorderColor = Color.Black;
        public Color TickMinorColor = Color.DimGray;
        public float RadiusTicks = 0.7f;
        public float RadialTextOffset = 0.08f;
        public float Angle = 0;
        /// <summary>
        /// Number of major ticks between the two end ticks, so the scale shows MajorTicks + 2
        /// labels. MinorTicks counts the minor ticks between neighbouring major ticks.
        /// </summary>
        public int MajorTicks = 5;
        public int MinorTicks = 4;
        public string LabelFormat = "#0";
        public Color LabelColor = Color.Black;
        public Font LabelFont = new Font("Arial", 11, GraphicsUnit.Pixel);
        public LabelRotationEnum LabelRotation = LabelRotationEnum.Intelligent;
        private StringFormat alignLabelFormat;

		private BasicGauge gauge;

        /// <summary>
        /// Unit tick outlines. X is multiplied by the tick width and Y by the tick height before
        /// the shape is moved out to the tick radius.
        /// </summary>
        static PointF[][] shapes = new PointF[][] {
            // Trapezoidal
            new PointF[] { new PointF(1.1f, 1), new PointF(0.6f, -1), new PointF(-0.6f, -1), new PointF(-1.1f, 1) },
            // Triangular
            new PointF[] { new PointF(1, 1), new PointF(0, -0.5f), new PointF(-1, 1) }, 
            // Square
            new PointF[] { new PointF(1, 1), new PointF(1, -1), new PointF(-1, -1), new PointF(-1, 1) }, 
            // Stick
            new PointF[] { new PointF(0, 1), new PointF(0, -0.5f) },
            // Dart
            new PointF[] { new PointF(0, 1), new PointF(1, 0), new PointF(0, -1), new PointF(-1, 0) }
            };

		public GaugeScale(BasicGauge gauge)
		{
			this.gauge = gauge;
			alignLabelFormat = new StringFormat();
			alignLabelFormat.Alignment = StringAlignment.Center;
			alignLabelFormat.LineAlignment = StringAlignment.Center;
		}

        internal void Draw(MetaGraphics canvas, RectangleF rect, GaugeEventManager manager)
		{
            if (MajorTicks < 0)
            {
                return;
            }
            // Number of intervals. With the defaults 5 and 4 this gives 6 intervals of about 43.3
            // degrees, split into slices of 8.67 degrees. The labels read 0, 17, 33, 50, 67, 83
            // and 100 with "#0".
            int majorTicksTeoric = MajorTicks + 1;

            float radius = rect.Width * 0.5f;
            float angleSlice = SweepAngle / majorTicksTeoric;
            if (MinorTicks>0) angleSlice /= MinorTicks + 1;
            float radInput = radius * RadiusTicks;
            float radOutput = radInput + RadialTextOffset * radius;
            PointF[] path = shapes[Shape].Clone() as PointF[];

            float tickHeight = radius * TickMajorHeight;
            float tickWidth = radius * TickMajorWidth;
            for (int i = 0; i < path.Length; i++ )
            {
                path[i].X *= tickWidth;
                path[i].Y *= tickHeight;
                // Each tick spans radInput plus or minus tickHeight along +Y.
                path[i].Y += radInput;
            }
            float angle = 180 + Angle - SweepAngle * 0.5f;

            // Starting from identity, the canvas is turned so +Y points at the start of the sweep,
            // matching the indicator's rotation at Minimum.
            canvas.ResetTransform();
            // set coordinate space.
            canvas.TranslateTransform(rect.X + radius, rect.Y + radius);
            canvas.RotateTransform(angle);

            Brush labelBrush = new SolidBrush(LabelColor);
            Brush tickMajorBrush = new SolidBrush(TickMajorColor);
            Pen tickMajorPen = new Pen(TickMajorBorderColor);
            Pen tickMinorPen = new Pen(TickMinorColor);

            double value = Minimum;
            double step = ((double)Maximum - Minimum) / majorTicksTeoric;
            for (int i = 0; i <= majorTicksTeoric; i++)
			{
                canvas.FillPolygon(tickMajorBrush, path);
                canvas.DrawPolygon(tickMajorPen, path);
                // Draw the text
                if (LabelFont != null)
                {
                    // The text's total rotation is the canvas angle plus textAngle. Normal adds
                    // 180, keeping text upright at the top. Intelligent adds 0 for lower ticks,
                    // where 180 would turn the text over. Orthogonal lays the text along the
                    // radius, and Horizontal cancels the angle to leave it level.
                    float textAngle = 180;
                    switch (LabelRotation)
                    {
                        case LabelRotationEnum.Intelligent:
                            textAngle = ((angle % 360 < 88) || (angle % 360 > 272)) ? 0 : 180;
                            break;
                        case LabelRotationEnum.Orthogonal:
                            textAngle = ((angle % 360) <= 180) ? -90 : 90;
                            break;
                        case LabelRotationEnum.Horizontal:
                            textAngle = -angle;
                            break;
                    }
                    canvas.TranslateTransform(0, radOutput);
                    canvas.RotateTransform(textAngle);
                    canvas.DrawString(value.ToString(LabelFormat), LabelFont, labelBrush, 0, 0, alignLabelFormat);
                    // Rotating by 360 - textAngle and translating back restores the tick frame for
                    // the minor ticks.
                    canvas.RotateTransform(360 - textAngle);
                    canvas.TranslateTransform(0, -radOutput);
                }
				if (i < majorTicksTeoric)
				{
					// Each minor tick rotates first. The rotation after the loop completes
					// MinorTicks + 1 slices, one interval.
					for (int j = 0; j < MinorTicks; j++)
					{
						canvas.RotateTransform(angleSlice);
						canvas.DrawLine(tickMinorPen, 0, radInput, 0, radInput + tickHeight);
					}
				}
                canvas.RotateTransform(angleSlice);
                value += step;
                // angle follows the canvas rotation, so the next label's orientation test sees the
                // real tick direction.
                angle += angleSlice * (MinorTicks + 1);
            }

            labelBrush.Dispose();
            tickMajorBrush.Dispose();
            tickMajorPen.Dispose();
            tickMinorPen.Dispose();
            canvas.ResetTransform();

            #region Event Management
            if (canvas is WindowsGraphics)
            {
                GraphicsPath p = new GraphicsPath();
                // The hit area is the ring sector between the tick polygon's smallest and largest
                // Y over the whole sweep. Arc angle -90 + Angle - SweepAngle/2 is the same
                // direction as the canvas rotation above.
                float innerMinRadius = float.MaxValue;
                float innerMaxRadius = float.MinValue;
                for (int i = 0; i < path.Length; i++)
                {
                    if (path[i].Y > innerMaxRadius) innerMaxRadius = path[i].Y;
                    if (path[i].Y < innerMinRadius) innerMinRadius = path[i].Y;
                }
                p.AddArc(new RectangleF(rect.X + radius - innerMaxRadius,
                    rect.Y + radius - innerMaxRadius, innerMaxRadius * 2,
                    innerMaxRadius * 2), -90 + Angle - SweepAngle * 0.5f, SweepAngle);
                p.AddArc(new RectangleF(rect.X + radius - innerMinRadius,
                    rect.Y + radius - innerMinRadius, innerMinRadius * 2,
                    innerMinRadius * 2), -90 + Angle + SweepAngle * 0.5f, -SweepAngle);
                p.CloseFigure();
                int index = 0;
                foreach(GaugeScale sc in gauge.Scales)
                {
                    if (sc == this) break;
                    index++;
                }
                manager.Add(new GaugeEventItem(p, GaugeEventItemEnum.Scale, index));
            }
            #endregion
        }
	}
}
