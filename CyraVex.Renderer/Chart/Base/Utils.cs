using System;
using System.Drawing;

using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Base
{
    /// <summary>
    /// This class defines several helper methods
    /// </summary>
    internal sealed class Utils
    {
        #region Fields

        /// <summary> Format for drawing text in the center of the rectangle. </summary>
        internal static StringFormat CenterText;

        /// <summary> Specifies the default font.</summary>
        internal static Font DefaultFont;
        #endregion Fields

        #region Ctors

        /// <summary> Initializes the <see cref="Utils"/> class.</summary>
        static Utils()
        {
            CenterText = new StringFormat();
            CenterText.Alignment = StringAlignment.Center;
            CenterText.LineAlignment = StringAlignment.Center;
            DefaultFont = new Font("Arial", 11, GraphicsUnit.Pixel);
        }

        #endregion Ctors

        /// <summary>
        /// Transform fromdegree angle to radians
        /// </summary>
        /// <param name="degreeAngle">value to convert</param>
        /// <returns>converted value</returns>
        public static float DegreeToRadian(float degreeAngle)
        {
            return degreeAngle * (float)Math.PI / 180F;
        }

        /// <summary>
        /// returns max value in array
        /// </summary>
        /// <param name="values">array</param>
        /// <returns>max value</returns>
        public static float GetMaxValue(float[] values)
        {
            // An empty array returns Single.MinValue.
            float maxValue = Single.MinValue;
            foreach (float value in values)
            {
                if (value > maxValue)
                    maxValue = value;
            }
            return maxValue;
        }

        /// <summary>
        /// returns min value in array
        /// </summary>
        /// <param name="values">array</param>
        /// <returns>min value</returns>
        public static float GetMinValue(float[] values)
        {
            // An empty array returns Single.MaxValue.
            float minValue = Single.MaxValue;
            foreach (float value in values)
            {
                if (value < minValue)
                    minValue = value;
            }
            return minValue;
        }

        /// <summary>
        /// Determines if ray starting in point will intersect segment
        /// </summary>
        /// <param name="point">Given point</param>
        /// <param name="point1">Segment's point</param>
        /// <param name="point2">Segment's point</param>
        /// <returns>Whether intersection occurs</returns>
        private static bool DoesIntersects(PointF point, PointF point1, PointF point2)
        {
            float x1 = point2.X;
            float y1 = point2.Y;
            float x2 = point1.X;
            float y2 = point1.Y;

            // The span test passes only when x1 and x2 differ, so the slope division never divides
            // by zero.
            if ( (x1 < point.X && x2 >= point.X || x1 >= point.X && x2 < point.X) &&
                   (y1 - y2) / (x1 - x2) * (point.X - x2) + y2 > point.Y) return true;

            return false;
        }

        /// <summary>
        /// Determines if specified polygon contains specified point
        /// </summary>
        /// <param name="point">Given point</param>
        /// <param name="cornerPoints">Pologone's vertices</param>
        /// <returns>True if contains</returns>
        public static bool PolygonContains(PointF point, PointF[] cornerPoints)
        {
            int countIntersections = 0;

            // Counts crossings for each edge, then adds the closing edge from the last vertex to
            // the first; an odd count means inside.
            for (int i = 1; i < cornerPoints.Length; i++)
            {
                if (DoesIntersects(point, cornerPoints[i], cornerPoints[i - 1])) countIntersections++;
            }
            if (DoesIntersects(point, cornerPoints[cornerPoints.Length - 1], cornerPoints[0]))
                countIntersections++;

            return ((countIntersections % 2) != 0);
        }

        /// <summary>
        /// Detects if point is on the polycurve
        /// </summary>
        /// <param name="point">Given point</param>
        /// <param name="cornerPoints">Polycurve vertices</param>
        /// <param name="radius">detection ratius</param>
        /// <returns>True if point is on</returns>
        public static bool PointsContains(PointF point, PointF[] cornerPoints, float radius)
        {
            // Hit test against square boxes of half-size radius around each vertex, not against
            // the segments between them.
            foreach (PointF tested in cornerPoints)
            {
                if ((point.X >= tested.X - (radius)) && (point.X <= tested.X + (radius)) && (point.Y >= tested.Y - (radius)) && (point.Y <= tested.Y + (radius)))
                    return true;
                
            }
            return false;
        }

        /// <summary>Adjusts rect to ensure pointToInclude is visible.</summary>
        public static void IncludePoint(ref RectangleF rect, PointF pointToInclude)
        {
            IncludePointX(ref rect, pointToInclude.X);
            IncludePointY(ref rect, pointToInclude.Y);
        }

        /// <summary>Adjusts rect to ensure horizontal coordinate xToInclude is visible.</summary>
        public static void IncludePointX(ref RectangleF rect, float xToInclude)
        {
            // Grows rect only as far as it needs to, keeping the edge on the other side where it
            // is.
            if (xToInclude < rect.X)
            {
                rect.Width = rect.Right - xToInclude;
                rect.X = xToInclude;
            }
            else if (xToInclude > rect.Right)
                rect.Width = xToInclude - rect.X;
        }

        /// <summary>Adjusts rect to ensure vertical coordinate yToInclude is visible.</summary>
        public static void IncludePointY(ref RectangleF rect, float yToInclude)
        {
            if (yToInclude < rect.Y)
            {
                rect.Height = rect.Bottom - yToInclude;
                rect.Y = yToInclude;
            }
            else if (yToInclude > rect.Bottom)
                rect.Height = yToInclude - rect.Y;
        }

        /// <summary>
        /// get more transparent color for shadow 25% alpha change
        /// </summary>
        /// <param name="color">value to process</param>
        /// <returns>processed value</returns>
        public static Color GetMoreTransparentColor(Color color)
        {
            // get 25% of alpha from old value
            byte alpha = (byte)(color.A / 4);
            
            // add change to color.A and chech borders 
            alpha = (byte)(color.A - alpha);
          
            // return new color
            if (alpha < 0)
            {
                // A byte is never below 0, so this branch does not run.
                alpha = 0;
                return Color.FromArgb(alpha, color.R, color.G, color.B);
            }

            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        /// <summary>
        /// get more color for mouse move 10% value change
        /// </summary>
        /// <param name="color">value to process</param>
        /// <returns>processed value</returns>
        public static Color GetBrighterColor(Color color)
        {
            const double alpha = 0.1;
            const int Max = 255;
            // Moves each channel 10 percent of the way toward 255, truncated; 100 becomes 100 +
            // 15.5, stored as 115.
            byte R = (byte)(color.R + (Max - color.R) * alpha);
            if (R < 0)
            {
                R = 0;
            }
            byte G = (byte)(color.G + (Max - color.G) * alpha);
            if (G < 0)
            {
                G = 0;
            }
            byte B = (byte)(color.B + (Max - color.B) * alpha);
            if (B < 0)
            {
                B = 0;
            }

            return Color.FromArgb(color.A, R, G, B);
        }

        /// <summary>
        /// Remove point fractional part.
        /// </summary>
        /// <param name="pointF">floats</param>
        /// <returns>result</returns>
        public static PointF[] FloorPointFArray(PointF[] pointF)
        {
            // Returns a new array and leaves the input unchanged.
            PointF[] points = new PointF[pointF.Length];
            for (int i = 0; i < pointF.Length; i++)
            {
                points[i].X = (float)Math.Floor(pointF[i].X);
                points[i].Y = (float)Math.Floor(pointF[i].Y);
            }
            return points;
        }

        /// <summary>Draws a pointlabel.</summary>
        /// <param name="graphics"></param>
        /// <param name="val"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="direction">1 if growing else -1</param>
        public static void DrawLabel(MetaGraphics graphics, double val, float x, float y, float z, float zAngle, PointLabelProperties pointLabelProperties, int direction, bool draw3D)
        {
            // For a flat chart the depth is ignored, so the projection uses z = 0.
            if (!draw3D) 
                z = 0;
       
            RectangleF backRec = RectangleF.Empty;

            // NaN values and hidden labels draw nothing.
            if (Double.IsNaN(val)) return;

            if (!pointLabelProperties.Visible) return;
            // The 3D point is projected to 2D before the label box is positioned.
            PointF3D label = new PointF3D(x, y, z, zAngle);
            x = label.X2D;
            y = label.Y2D;
            Brush brush = pointLabelProperties.labelColor;
            
            string toDraw = val.ToString(pointLabelProperties.Format);
            
            if (pointLabelProperties.ValueType == PointLabelPropertiesEnum.Percent)
                toDraw += " %";
            
            SizeF size = graphics.MeasureString(toDraw, pointLabelProperties.LabelFont);
            // Pads the box by 4 px in width and 2 px in height and truncates to whole pixels.
            size.Width = (int)Math.Floor(size.Width + 4);
            size.Height = (int)Math.Floor(size.Height + 2);
            
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            
            // The label is centred vertically on the point.
            float locY = y - (size.Height * 0.5f);
            float locX;
            // Vertical
            if ((direction == 1) || (direction == 2))
                locX = x;
            else if ((direction == 0) || (direction == 3))
                locX = x - size.Width;
            else
                locX = x - (size.Width * 0.5f);
            backRec = new RectangleF(new PointF((int)Math.Floor(locX), (int)Math.Floor(locY)), size);
            
            // No background fill for a transparent background colour; the text is drawn in either
            // case.
            if (pointLabelProperties.BackgroundColor != Color.Transparent)
            {
                Brush backgroundBrush = new SolidBrush(pointLabelProperties.BackgroundColor);
                Pen pen = new Pen(brush);
                graphics.FillRectangle(backgroundBrush, backRec);
                backgroundBrush.Dispose();
                pen.Dispose();
            }
            graphics.DrawString(toDraw, pointLabelProperties.LabelFont, brush, backRec, sf);
        }

        // make size of string bigger so it is completely visible when rotated
        public static SizeF MeasureString(MetaGraphics canvas, Font font, string label, float angle)
        {
            SizeF size = canvas.MeasureString(label, font);
            float measuredWidth = (size.Width * (float)Math.Abs(Math.Cos(DegreeToRadian(angle)))) + ((size.Height * (float)Math.Abs(Math.Sin(DegreeToRadian(angle)))));
            float measuredHeight = (size.Height * (float)Math.Abs(Math.Cos(DegreeToRadian(angle)))) + ((size.Width * (float)Math.Abs(Math.Sin(DegreeToRadian(angle)))));
            return new SizeF(measuredWidth, measuredHeight);
        }

        /// <summary> Performs <see cref="Math.Floor(double)"/> on each element of a given array.</summary>
        public static PointF[] FloorPointF(PointF[] list)
        {
            // Changes the array in place and returns the same instance; a null input returns null.
            if (list == null) return null;

            for (int i = 0; i < list.Length; i++)
            {
                PointF point = list[i];
                point.X = (float)Math.Floor(point.X);
                point.Y = (float)Math.Floor(point.Y);
                list[i] = point;
            }

            return list;
        }
    }
}
