/*
 * Reserves room for a chart legend and draws it onto a MetaGraphics canvas. CalculateLegendPlace
 * cuts the legend area out of the chart rectangle according to the dock setting. Draw fills the
 * background and border, optionally refreshes the data, then hands off by chart type to the mixed,
 * bubble, pie or performance-map layout. The mixed layout places series swatches in a grid,
 * continues with detail entries through DrawDetails, and reports the items that did not fit as a
 * "(n)..." count. The bubble and performance-map layouts label axis roles and use ComposeNumbers
 * for the size and colour scales.
 */
using System;
using System.Collections.Generic;
using CyraVex.Renderer.Chart.Base;
using System.Drawing;
using CyraVex.Renderer.Chart.Mixed;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart
{
    public class LegendBasic
    {

        /// <summary>
        /// Chooses the side CalculateLegendPlace docks to. Any other value treats legendRectangle's
        /// X/Y as an offset inside the chart rectangle.
        /// </summary>
        DockPositionEnum legendDock;
        /// <summary>
        /// Shared by every series, detail and axis caption: text is centred vertically in its row,
        /// only whole lines are shown, and overflow ends in an ellipsis.
        /// </summary>
        StringFormat legendFormat = new StringFormat();
        /// <summary>
        /// Top and Bottom docks use only its Height, Left and Right docks only its Width, and a
        /// floating legend uses all four values.
        /// </summary>
        RectangleF legendRectangle = RectangleF.Empty;
        Font legendFont = new Font("Tahoma", 8, FontStyle.Regular);
        /// <summary>
        /// Colour of the text brush for series and detail captions. Swatches take their colours
        /// from the series or the colour space.
        /// </summary>
        public Color Color = Color.Black;
        Color backgroundColor = Color.White;
        Color lineColor = Color.Black;

        public LegendBasic()
        {
            legendFormat.LineAlignment = StringAlignment.Center;
            legendFormat.FormatFlags = StringFormatFlags.LineLimit;

            legendFormat.Alignment = StringAlignment.Near;
            legendFormat.Trimming = StringTrimming.EllipsisCharacter;
        }

        public RectangleF LegendRectangle
        {
            get
            {
                return legendRectangle;
            }
            set
            {
                legendRectangle = value;
            }

        }

        public DockPositionEnum LegendDock
        {
            get
            {
                return this.legendDock;
            }
            set
            {
                this.legendDock = value;
            }
        }

        public Font Font
        {
            get
            {
                return this.legendFont;
            }
            set
            {
                this.legendFont = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                this.backgroundColor = value;
            }
        }

        public Color LineColor
        {
            get
            {
                return this.lineColor;
            }
            set
            {
                this.lineColor = value;
            }
        }

        /// <summary>
        /// Returns the column width for one series entry: the widest caption plus 48 px for the
        /// swatch and padding. A caption is AlternateText when set, otherwise the data's series
        /// name, and only the first 40 series are measured. For example, a widest caption of 100.4
        /// px gives 148. MixedProperties.Series must hold at least that many entries.
        /// </summary>
        int CalculateSeriesText(BasicChart chart, MetaGraphics canvas)
        {
            var data = chart.Data;

            float maxx = 0;
            int max = data.SeriesCount;
            if (max > 40)
            {
                max = 40;
            }
            for (int i = 0; i < max; i++)
            {
                SerieProperites serie = chart.MixedProperties.Series[i];
                string str = string.IsNullOrEmpty(serie.AlternateText) ? chart.Data.GetSerie(i) : serie.AlternateText;
                float size = canvas.MeasureString(str, legendFont).Width;
                if (maxx < size)
                {
                    maxx = size;
                }
            }
            return (int)(maxx + 48);
        }

        /// <summary>
        /// Same rule for detail names: the widest of the first 40, plus 48. DrawDetails divides its
        /// width by this value to get the number of columns.
        /// </summary>
        int CalculateDetailsText(BasicChart chart, MetaGraphics canvas)
        {
            var data = chart.Data;


            float maxx = 0;
            int max = data.DetailsCount;
            if (max > 40)
            {
                max = 40;
            }
            for (int i = 0; i < max; i++)
            {
                float size = canvas.MeasureString(data.GetDetail(i), legendFont).Width;
                if (maxx < size)
                {
                    maxx = size;
                }
            }
            return (int)(maxx + 48);
        }

        /// <summary>
        /// Returns the legend rectangle and shrinks originalRect (passed by ref) so the plot area
        /// leaves the legend's space free. For example, docking Top with originalRect (0,0,400,300)
        /// and a legend height of 40 gives (0,0,400,40), and originalRect becomes (0,40,400,260).
        /// Chart types other than the four listed get an empty rectangle and leave originalRect
        /// unchanged.
        /// </summary>
        internal RectangleF CalculateLegendPlace(BasicChart chart, ref RectangleF originalRect)
        {
            RectangleF outRect;
            switch (chart.ChartType)
            {
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.Mixed:
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.Bubble:
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.Pie:
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.PerformanceMap:
                    switch (legendDock)
                    {
                        case CyraVex.Renderer.Chart.Base.DockPositionEnum.Top:
                            outRect = new RectangleF(originalRect.X, originalRect.Top, originalRect.Width, legendRectangle.Height);
                            originalRect.Y += this.legendRectangle.Height;
                            originalRect.Height -= this.legendRectangle.Height;
                            break;
                        case CyraVex.Renderer.Chart.Base.DockPositionEnum.Bottom:
                            // Bottom keeps Y and only reduces Height, because the legend takes the
                            // lower strip.
                            outRect = new RectangleF(originalRect.X, originalRect.Bottom - this.legendRectangle.Height, originalRect.Width, legendRectangle.Height);
                            originalRect.Height -= this.legendRectangle.Height;
                            break;
                        case DockPositionEnum.Left:
                            outRect = new RectangleF(originalRect.X, originalRect.Y, legendRectangle.Width, originalRect.Height);
                            originalRect.X += this.legendRectangle.Width;
                            originalRect.Width -= this.legendRectangle.Width;
                            break;
                        case DockPositionEnum.Right:
                            outRect = new RectangleF(originalRect.Right - legendRectangle.Width, originalRect.Y, legendRectangle.Width, originalRect.Height);
                            originalRect.Width -= this.legendRectangle.Width;
                            break;
                        default:
                            // Floating legend: it is placed relative to the chart rectangle, and
                            // originalRect is not reduced, so the legend overlaps the plot.
                            outRect = new RectangleF(originalRect.X + this.legendRectangle.X, originalRect.Y + this.legendRectangle.Y, legendRectangle.Width, legendRectangle.Height);
                            break;
                    }
                    break;
                default:
                    //do not draw legend
                    outRect = RectangleF.Empty;
                    break;
            }
            return outRect;
        }

        /// <summary>
        /// Draws min and max labels under a 128x16 strip that sits in the 16 px just above
        /// rect.Top. Each label is centred roughly on one end of the strip. The strip is returned
        /// so callers can draw a scale graphic into it. The "#0.##" format keeps at least one
        /// integer digit and at most two decimals, so 3.14159 shows as "3.14" and 0.5 as "0.5".
        /// </summary>
        RectangleF ComposeNumbers(double min, double max, MetaGraphics canvas, RectangleF rect)
        {
            // Any value at or below -1e+307 is shown as 0.
            if (min <= -1e+307)
            {
                min = 0;
            }
            if (max <= -1e+307)
            {
                max = 0;
            }
            var minWidth = canvas.MeasureString(min.ToString("#0.##"), legendFont).Width;
            var maxWidth = canvas.MeasureString(max.ToString("#0.##"), legendFont).Width;

            // Left and Top are truncated to whole pixels, so the strip and the shapes callers
            // offset from it line up on integer coordinates.
            var rr = new RectangleF((int)rect.Left, (int)(rect.Top - 16), 128, 16);
            canvas.DrawString(min.ToString("#0.##"), legendFont, Brushes.Black,
                new RectangleF(rr.Left - minWidth * 0.5f + 3, rr.Bottom, minWidth + 3, legendFont.Height));

            canvas.DrawString(max.ToString("#0.##"), legendFont, Brushes.Black,
                new RectangleF(rr.Right - maxWidth * 0.5f + 3, rr.Bottom, maxWidth + 3, legendFont.Height));
            return rr;
        }

        /// <summary>
        /// Lays out detail entries, each a ColorSpace swatch plus its name, in a grid that
        /// continues below the series entries, starting from the given swatch and text rectangles.
        /// Returns how many details were left out for lack of space. It is used by both the mixed
        /// and the bubble legend.
        /// </summary>
        int DrawDetails(BasicChart chart, MetaGraphics canvas, RectangleF rect,  RectangleF serieFrame, RectangleF serieRect)
        {
            int summaryIconsNotDrawn = 0;
            var data = chart.Data;

            int detailsCount = data.DetailsCount; 
            if (detailsCount > 0)
            {
                SolidBrush detailBrush = new SolidBrush(Color);
                int d = 1;
                int deltaRow = legendFont.Height + 5;
                int deltaDetails = (int)rect.Width;
                // Number of columns the widest detail text allows. A rectangle narrower than one
                // column clamps to 1.
                d = deltaDetails / CalculateDetailsText(chart, canvas);
                if (d < 1)
                {
                    d = 1;
                }
                // Column width is the larger of an even share per detail and an even share per
                // fitted column. For example, width 600 with a 148 px text column gives d=4 and
                // 150. With 3 details, 600/3=200 is larger, so the few details spread across the
                // whole width.
                deltaDetails = (deltaDetails / detailsCount > deltaDetails / d) ? deltaDetails / detailsCount : deltaDetails / d;
                serieRect.Width = deltaDetails - 32;

                // jezeli korzystamy z typow ustawianych dla serii, to zliczmy, ile jest widocznych w tej chwili
                int max = 1;
                // For Mixed charts, details are drawn only if at least one series has ShowDetail
                // set to something other than Value. Other chart types always draw them.
                if (chart.ChartType == BasicChart.ChartTypeEnum.Mixed)
                {
                    max = 0;
                    foreach (var serie in chart.MixedProperties.Series)
                    {
                        if (serie.ShowDetail != SerieValueEnum.Value)
                        {
                            max++;
                        }
                    }
                }

                if (max > 0)
                {
                    RectangleF srectbb = serieFrame;
                    RectangleF rectbb = serieRect;
                    // If the series layout stopped partway along a row, the details start on a
                    // fresh row at the left edge.
                    if (srectbb.Left > rect.Left + 3)
                    {
                        rectbb.X = rect.Left + 32;
                        srectbb.X = rect.Left + 3;
                        rectbb.Y += deltaRow;
                        srectbb.Y += deltaRow;
                    }

                    // Silver separator between the series and the detail entries. The cursor then
                    // moves 3 px below it.
                    canvas.DrawLine(Pens.Silver, rect.Left, rectbb.Top, rect.Right, rectbb.Top);
                    rectbb.Y += 3;
                    srectbb.Y += 3;

                    // One dictionary is reused, and each detail's region gets its own index in
                    // data-detailindex.
                    var attributes = new Dictionary<string, string>()
                    {
                        { "data-detailindex", string.Empty }
                    };
                    for (int i = 0; i < detailsCount; i++)
                    {
                        attributes["data-detailindex"] = i.ToString();
                        canvas.StartRegion("chartLegendLabel", attributes, true);
                        canvas.FillRectangle(chart.ColorSpace.GetBrush(i), srectbb);
                        canvas.DrawString(chart.Data.GetDetail(i), legendFont, detailBrush, rectbb, legendFormat);
                        canvas.EndRegion();
                        srectbb.Offset(deltaDetails, 0);
                        rectbb.Offset(deltaDetails, 0);
                        // Once a swatch passes the right edge, wrap to a new row. If that row
                        // would cross the bottom, count the details still undrawn and stop. For
                        // example, 10 details stopping at i=6 leave 3.
                        if (srectbb.Right > rect.Right)
                        {
                            rectbb.X = rect.Left + 32;
                            srectbb.X = rect.Left + 3;
                            rectbb.Y += deltaRow;
                            srectbb.Y += deltaRow;
                            if (rectbb.Top + rectbb.Height - 2 > rect.Bottom)
                            {
                                summaryIconsNotDrawn += detailsCount - i - 1;
                                break;
                            }
                        }
                    }
                }
            }
            return summaryIconsNotDrawn;
        }

        /// <summary>
        /// Labels the bubble roles X, Y, R and K with series names. Under R it draws a size scale
        /// of three growing circles between the R axis start and stop values, and under K a colour
        /// gradient between the colour space's dynamic min and max. If a third of the width is at
        /// least 180 px, X and Y share the first column and R and K get the second and third.
        /// Otherwise everything stacks in one column.
        /// </summary>
        void DrawBubbleLegend(BasicChart chart, MetaGraphics canvas, RectangleF rect)
        {
            canvas.SetClip(rect);

            var data = chart.Data;

            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Center;
            int max = data.SeriesCount;

            SolidBrush serieBrush = new SolidBrush(this.Color);

            if (max > 0)
            {
                int deltaSeries = legendFont.Height + 5;
                float bubbleSpace = rect.Width / 3;
                if (bubbleSpace < 180)
                {
                    bubbleSpace = rect.Width;
                }
                RectangleF r = new RectangleF(rect.Left + 3, rect.Top + 3, 24, deltaSeries - 3);
                RectangleF rt = new RectangleF(rect.Left + 32, rect.Top + 3, bubbleSpace - 32, deltaSeries);
                // Details are shown only when there are details and at most 3 series. In that case
                // the loop stops after R, so K is not drawn.
                var drawDetails = (data.DetailsCount > 0) ?  max <= 3 : false;


                var captions = new string[]{ "X", "Y", "R", "K" };
                for (int i = 0; i < 4; i++)
                {
                    // Roles beyond the series count reuse the last series' name. With 2 series, R
                    // and K both show series 1.
                    int j = (i >= max) ? (max - 1) : i;
                    if ((i >= 2) && (bubbleSpace != rect.Width))
                    {
                        // Moves r back to the top row (rect.Top + 3) while moving it one column to
                        // the right.
                        float dy = rect.Top - r.Top + 3;
                        r.Offset(bubbleSpace, dy);
                        rt.Offset(bubbleSpace, dy);
                        // dy now holds the x of a vertical divider 4 px left of the column's
                        // swatch. The divider is cut short below three rows when details follow.
                        dy = (int)(r.Left - 4f);
                        canvas.DrawLine(Pens.Silver, dy, rect.Top, dy, drawDetails ? (rect.Top + deltaSeries * 3 + 3) : rect.Bottom);
                    }

                    canvas.FillRectangle(Brushes.WhiteSmoke, r);
                    canvas.DrawRectangle(Pens.Black, r);
                    canvas.DrawString(captions[i], legendFont, Brushes.Black, r, stringFormat);
                    string str = chart.Data.GetSerie(j);
                    canvas.DrawString(str, legendFont, serieBrush, rt, legendFormat);


                    r.Offset(0, deltaSeries);
                    rt.Offset(0, deltaSeries);

                    // The R row skips a line, then draws the min/max strip with circles 3, 10 and
                    // 18 px wide joined by dotted arrows.
                    if (i == 2)
                    {
                        rt.Offset(0, deltaSeries);
                        r.Y = rt.Y;
                        var comp = ComposeNumbers(chart.RAxis.Settings.StartValue, chart.RAxis.Settings.StopValue, canvas, rt);
                        canvas.DrawEllipse(Pens.Black, comp.Left - 2f, comp.Top + 6, 3, 3);
                        canvas.DrawEllipse(Pens.Black, comp.Left + 60, comp.Top + 3, 10, 10);
                        canvas.DrawEllipse(Pens.Black, comp.Right - 9, comp.Top - 2, 18, 18);

                        Pen pen = new Pen(Color.Black, 1f);
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        pen.DashCap = System.Drawing.Drawing2D.DashCap.Triangle;
                        pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                        canvas.DrawLine(pen, comp.Left + 22, comp.Top + 8, comp.Left + 38, comp.Top + 8);
                        canvas.DrawLine(pen, comp.Left + 88, comp.Top + 8, comp.Left + 104, comp.Top + 8);
                        // In a single column, one more row is skipped so that K or the details
                        // start below the numbers.
                        if (bubbleSpace == rect.Width)
                        {
                            rt.Offset(0, deltaSeries);
                            r.Y = rt.Y;
                        }
                        if (drawDetails)
                        {
                            break;
                        }
                    }
                    if (i == 3)
                    {
                        rt.Offset(0, deltaSeries);
                        var comp = ComposeNumbers(chart.ColorSpace.DynamicMinimalValue, chart.ColorSpace.DynamicMaximalValue, canvas, rt);
                        canvas.DrawLine(Pens.Black, comp.Left, comp.Bottom, comp.Left, comp.Bottom - 3);
                        canvas.DrawLine(Pens.Black, comp.Right, comp.Bottom, comp.Right, comp.Bottom - 3);

                        // The gradient is drawn only when the colour space returns a brush for
                        // index 0. It consists of 128 one-pixel slices that sample brush indices
                        // 0, 4, …, 508.
                        if (chart.ColorSpace.GetBrush(0) != null)
                        {
                            for (int k = 0; k < 128; k++)
                            {
                                canvas.FillRectangle(chart.ColorSpace.GetBrush(k * 4), comp.Left + k, comp.Top, 1, 12);
                            }
                        }
                    }
                }
                if (drawDetails)
                {
                    // r and rt are the current swatch and text positions, so the details continue
                    // from where the bubble entries ended.
                    DrawDetails(chart, canvas, rect, r, rt);
                }
            }
            canvas.ResetClip();
            serieBrush.Dispose();
        }

        /// <summary>
        /// Like the bubble legend but with only two entries: S and K, where K carries the colour
        /// gradient. A single series supplies both names, and otherwise series 0 and 1 are used. In
        /// the wide layout each entry is shifted one column right, so S sits in the second column
        /// and K in the third, each with a divider to its left.
        /// </summary>
        void DrawPerformanceMapLegend(BasicChart chart, MetaGraphics canvas, RectangleF rect)
        {
            canvas.SetClip(rect);

            var data = chart.Data;

            var stringFormat = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            int max = data.SeriesCount;

            SolidBrush serieBrush = new SolidBrush(this.Color);

            if (max > 0)
            {
                int deltaSeries = legendFont.Height + 5;
                float bubbleSpace = rect.Width / 3;
                if (bubbleSpace < 180)
                {
                    bubbleSpace = rect.Width;
                }
                var rs = new RectangleF(rect.Left + 3, rect.Top + 3, 24, deltaSeries - 3);
                var rt = new RectangleF(rect.Left + 32, rect.Top + 3, bubbleSpace - 32, deltaSeries);

                var captions = new string[] { "S", "K" };
                for (int i = 0; i < 2; i++)
                {
                    // With one series, j stays 0 so both captions use series 0.
                    int j = (max == 1) ? 0 : i;
                    if (bubbleSpace != rect.Width)
                    {
                        float dy = rect.Top - rs.Top + 3;
                        rs.Offset(bubbleSpace, dy);
                        rt.Offset(bubbleSpace, dy);
                        dy = (int)(rs.Left - 4f);
                        canvas.DrawLine(Pens.Silver, dy, rect.Top, dy, rect.Bottom);
                    }

                    canvas.FillRectangle(Brushes.WhiteSmoke, rs);
                    canvas.DrawRectangle(Pens.Black, rs);
                    canvas.DrawString(captions[i], legendFont, Brushes.Black, rs, stringFormat);
                    var str = chart.Data.GetSerie(j);
                    canvas.DrawString(str, legendFont, serieBrush, rt, legendFormat);
                    rs.Offset(0, deltaSeries);
                    rt.Offset(0, deltaSeries);

                    // K row: skip a line, draw the min/max labels, tick marks at both ends of the
                    // strip, and the sampled gradient.
                    if (i == 1)
                    {
                        rt.Offset(0, deltaSeries);
                        var comp = ComposeNumbers(chart.ColorSpace.DynamicMinimalValue, chart.ColorSpace.DynamicMaximalValue, canvas, rt);
                        canvas.DrawLine(Pens.Black, comp.Left, comp.Bottom, comp.Left, comp.Bottom - 3);
                        canvas.DrawLine(Pens.Black, comp.Right, comp.Bottom, comp.Right, comp.Bottom - 3);
                        if (chart.ColorSpace.GetBrush(0) != null)
                        {
                            for (int k = 0; k < 128; k++)
                            {
                                canvas.FillRectangle(chart.ColorSpace.GetBrush(k * 4), comp.Left + k, comp.Top, 1, 12);
                            }
                        }
                    }
                }
            }
            canvas.ResetClip();
            serieBrush.Dispose();
        }

        /// <summary>
        /// Draws one swatch per series showing its type (bar, line, spline, area or area spline),
        /// with an optional marker shape, then its caption. Entries sit in equal-width columns
        /// centred horizontally. After the series come the detail entries, and a "(n)..." count
        /// bottom-right reports what did not fit.
        /// </summary>
        void DrawMixedLegend(BasicChart chart, MetaGraphics canvas, RectangleF rect)
        {
            // The area moves down 2 px before clipping, leaving a gap under the border.
            rect.Y += 2;
            canvas.SetClip(rect);

            var data = chart.Data;

            int d = 1;
            int deltaRow = Font.Height + 5;
            int deltaSeries = (int)rect.Width;
            int left = (int)rect.Left + 3;
            int summaryIconsNotDrawn = 0;
            SolidBrush serieBrush = new SolidBrush(Color);
            int max = data.SeriesCount;
            if (max > 0)
            {
                int maxStr = CalculateSeriesText(chart, canvas);
                // Column count: for example, width 600 and maxStr 148 give d=4, so deltaSeries
                // becomes 150.
                d = deltaSeries / maxStr;
                if (d < 1)
                {
                    d = 1;
                }

                deltaSeries /= d;
                // Centres the used columns: with 2 series, (600-2*150)/2 = 150. With 6 series all
                // 4 columns are used, giving 0, which is clamped to 3.
                left = (int)((rect.Width - ((max > d) ? d : max) * deltaSeries) * 0.5);
                if (left < 3)
                {
                    left = 3;
                }
                left += (int)rect.Left;



                // Swatch is 24x14 and centred vertically in the row. The caption box starts 29 px
                // to its right.
                RectangleF rs = new RectangleF(left, rect.Top + (deltaRow - 16) * 0.5f, 24, 14);
                RectangleF rt = new RectangleF(left + 29, rect.Top, deltaSeries - 32, deltaRow);

                // Marker y within the swatch. It starts at 2, and the line, spline and area-spline
                // cases change it.
                int shapeOffset = 2;

                var attributes = new Dictionary<string, string>()
                {
                    { "data-serie", string.Empty }
                };
                for (int i = 0; i < max; i++)
                {
                    // Each swatch is drawn in local coordinates with its origin moved to rs.
                    // ResetTransform below undoes this before the caption is drawn.
                    canvas.TranslateTransform(rs.X, rs.Y - 1f);
                    // data-serie counts from the end: with 5 series, i=0 is tagged "4".
                    attributes["data-serie"] = (max - 1 - i).ToString();
                    canvas.StartRegion("chartLegendLabel", attributes, true);
                    SerieProperites serieProp = chart.MixedProperties.Series[i];
                    switch (serieProp.Type)
                    {
                        case ChartSeriesTypeEnum.Bar:
                            canvas.FillRectangle(new SolidBrush(Color.FromArgb(serieProp.Alpha, serieProp.Color)),
                                5f, 2f, 14f, 12f);
                            canvas.DrawRectangle(new Pen(serieProp.BorderColor),
                                5f, 2f, 14f, 12f);
                            canvas.DrawLine(Pens.Black, 0f, 14f, 24f, 14f);
                            break;
                        case ChartSeriesTypeEnum.Line:
                            Pen pen = new Pen(Color.FromArgb(serieProp.Alpha, serieProp.Color), 2f);
                            // LineStyle is cast straight to DashStyle, so its numeric values must
                            // match DashStyle's.
                            pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)serieProp.LineStyle;

                            canvas.DrawLine(pen, 0f, 7f, 7f, 0f);
                            canvas.DrawLine(pen, 7f, 0f, 17f, 14f);
                            canvas.DrawLine(pen, 17f, 14f, 24f, 7f);
                            shapeOffset = 7;
                            break;
                        case ChartSeriesTypeEnum.LineSpline:
                            pen = new Pen(Color.FromArgb(serieProp.Alpha, serieProp.Color), 2f);
                            pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)serieProp.LineStyle;
                            canvas.DrawCurve(pen, new PointF[] { 
                                new PointF(0f, 7f), 
                                new PointF(7f, 0f), 
                                new PointF(17f, 14f), 
                                new PointF(24f, 7f) });
                            shapeOffset = 7;
                            break;
                        case ChartSeriesTypeEnum.Area:
                            var brush = new SolidBrush(Color.FromArgb(serieProp.Alpha, serieProp.Color));
                            canvas.FillPolygon(brush, new PointF[] {
                                new PointF(2f, 14f), 
                                new PointF(12f, 1f), 
                                new PointF(22f, 14f) });
                            canvas.DrawLine(Pens.Black, 0f, 14f, 24f, 14f);
                            break;
                        case ChartSeriesTypeEnum.AreaSpline:
                            brush = new SolidBrush(Color.FromArgb(serieProp.Alpha, serieProp.Color));
                            // A -180° start with a 180° sweep fills the upper half of a 20x22
                            // ellipse, a dome whose flat edge lies on the y=14 baseline.
                            canvas.FillPie(brush, 2, 3, 20, 22, -180, 180);
                            canvas.DrawLine(Pens.Black, 0f, 14f, 24f, 14f);
                            shapeOffset = 3;
                            break;
                    }

                    // The marker is centred horizontally at x=12 and scaled by 1.5. The following
                    // 0.75 compounds to 1.125, so the outline is drawn smaller than the fill.
                    // Shape indexes AdvancedLabelRenderer.PointShapes.
                    if (serieProp.ShapeSize > 0)
                    {
                        Brush shapeBrush = new SolidBrush(serieProp.ShapeColor);
                        canvas.TranslateTransform(12f, shapeOffset);
                        canvas.ScaleTransform(1.5f, 1.5f);
                        canvas.FillPolygon(shapeBrush, AdvancedLabelRenderer.PointShapes[serieProp.Shape]);
                        canvas.ScaleTransform(0.75f, 0.75f);
                        if (serieProp.ShapeOutline)
                        {
                            canvas.DrawPolygon(new Pen(serieProp.ShapeOutlineColor, 2), AdvancedLabelRenderer.PointShapes[serieProp.Shape]);
                        }
                    }
                    canvas.EndRegion();
                    canvas.ResetTransform();
                    string str = (string.IsNullOrEmpty(serieProp.AlternateText)) ? chart.Data.GetSerie(i) : serieProp.AlternateText;
                    // The caption gets its own region with the same data-serie, so clicks on the
                    // swatch and on the text map to the same series.
                    canvas.StartRegion("chartLegendLabel", new Dictionary<string, string>() { { "data-serie", (max - 1 - i).ToString() } }, true);
                    canvas.DrawString(str, legendFont, serieBrush, rt, legendFormat);
                    canvas.EndRegion();

                    rs.Offset(deltaSeries, 0);
                    rt.Offset(deltaSeries, 0);
                    // Wrap when the swatch passes the right edge. If the new row would cross the
                    // bottom, record the remaining series and stop.
                    if (rs.Right > rect.Right)
                    {
                        rt.X = left + 29;
                        rs.X = left;
                        rt.Y += deltaRow;
                        rs.Y += deltaRow;
                        if (rt.Top + rt.Height - 2 > rect.Bottom)
                        {
                            summaryIconsNotDrawn = max - i - 1;
                            break;
                        }
                    }
                }
                // Details are still attempted after a series overflow, and their own leftover
                // count is added.
                summaryIconsNotDrawn += DrawDetails(chart, canvas, rect, rs, rt);
            }
            // For example, 3 skipped series plus 2 skipped details show "(5)..." in blue at the
            // bottom-right.
            if (summaryIconsNotDrawn > 0)
            {
                canvas.DrawString(string.Format("({0})...", summaryIconsNotDrawn), legendFont, Brushes.Blue, rect,
                    new StringFormat { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Far });
            }
            serieBrush.Dispose();
            canvas.ResetClip();
        }

        /// <summary>
        /// Draws one section per slice level. Each SliceColors entry maps names to brushes, and its
        /// entries appear as a swatch and name in a grid. A line separates one level from the next.
        /// Names follow the data's IChartLevelOrder when it implements it, otherwise alphabetical
        /// order.
        /// </summary>
        void DrawPieLegend(BasicChart chart, MetaGraphics canvas, RectangleF rect)
        {
            rect.Y += 2;
            // Without slice colours, only the background and border drawn by Draw remain.
            if (chart.SliceColors == null)
            {
                return;
            }
            canvas.SetClip(rect);

            int d = 1;
            int deltaDetails = (int)rect.Width;
            var scale = chart.SliceColors.Length - 1;

            int maximumStringLength = 0;
            for (int i = 0; i <= scale; i++)
            {
                foreach (string name in chart.SliceColors[i].Keys)
                {
                    if (name.Length > maximumStringLength)
                        maximumStringLength = name.Length;
                }
            }
            // Column width is estimated as the longest name's character count times the width of
            // "0", plus 48, capped at 180. For example, 12 characters at 7 px give 132.
            maximumStringLength = (int)(maximumStringLength * canvas.MeasureString("0", Font).Width) + 48;
            if (maximumStringLength > 180) maximumStringLength = 180;
            // Columns are used only when the rectangle is wider than one column. Otherwise a
            // single entry fills each row.
            if (deltaDetails > maximumStringLength)
            {
                d = deltaDetails / maximumStringLength;
                deltaDetails /= d;
            }

            SolidBrush detailBrush = new SolidBrush(Color);

            float startLocationX = rect.X + 40;
            float startLocationY = rect.Y + 4;
            // The text box starts 40 px in, and each swatch (26x14) is drawn 30 px to its left.
            RectangleF shrect = new RectangleF(startLocationX, startLocationY, deltaDetails - 40, Font.Height);
            var levelOrderIntrface = chart.Data as IChartLevelOrder;

            for (int j = 0; j <= scale; j++)
            {
                // needMove is true once the cursor already sits on a fresh row. That avoids a
                // blank row after a level that ended exactly at a wrap.
                bool needMove = true;

                var sliceColor = chart.SliceColors[j];

                string[] pieNames;
                if (levelOrderIntrface == null)
                {
                    pieNames = new string[sliceColor.Count];
                    sliceColor.Keys.CopyTo(pieNames, 0);
                    // bez LevelOrder sortujemy alfabetycznie
                    Array.Sort(pieNames);
                }
                else
                {
                    pieNames = levelOrderIntrface.LevelOrder(j, sliceColor);
                }

                foreach (var pie_name in pieNames)
                {
                    if (pie_name != null)
                    {
                        // Null names and entries whose value is not a SolidBrush are skipped
                        // without taking space.
                        var slice = sliceColor[pie_name] as SolidBrush;
                        if (slice != null)
                        {
                            needMove = false;
                            canvas.StartRegion("chartLegendLabel", null, true);
                            canvas.FillRectangle(slice, shrect.X - 30, shrect.Y, 26, 14);
                            canvas.DrawString(pie_name, Font, detailBrush, shrect);
                            canvas.EndRegion();
                            shrect.X += deltaDetails;
                            if (shrect.Right > rect.Right)
                            {
                                shrect.X = startLocationX;
                                shrect.Y += shrect.Height + 5;
                                needMove = true;
                            }
                        }
                    }
                }
                if (!needMove)
                {
                    shrect.X = startLocationX;
                    shrect.Y += shrect.Height + 5;
                }
                // The separator goes between levels, not after the last one, and sits 2 px above
                // the next row.
                if (j < scale)
                {
                    canvas.DrawLine(Pens.Black, rect.X, shrect.Y - 2, rect.Right, shrect.Y - 2);
                }
            }
            detailBrush.Dispose();
            canvas.ResetClip();
        }

        /// <summary>
        /// The public entry point always refreshes the chart data before drawing.
        /// </summary>
        public void Draw(BasicChart chart, MetaGraphics canvas, RectangleF rect)
        {
            Draw(chart, canvas, rect, true);
        }

        internal void Draw(BasicChart chart, MetaGraphics canvas, RectangleF rect, bool enforceRefresh)
        {
            // Width and height shrink by 1 so the border's right and bottom edges stay inside the
            // area. Background and border are drawn even when there is no data.
            rect.Width -= 1;
            rect.Height -= 1;
            BasicChart.FillRectangle(canvas, backgroundColor, rect);
            BasicChart.DrawRectangle(canvas, lineColor, rect);
            if (chart.Data == null)
            {
                return;
            }
            // A negative result from Refresh leaves only the empty frame.
            if ((enforceRefresh) && (chart.Data.Refresh(false) < 0))
            {
                return;
            }
            switch (chart.ChartType)
            {
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.Mixed:
                    DrawMixedLegend(chart, canvas, rect);
                    break;
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.Bubble:
                    DrawBubbleLegend(chart, canvas, rect);
                    break;
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.Pie:
                    DrawPieLegend(chart, canvas, rect);
                    break;
                case CyraVex.Renderer.Chart.BasicChart.ChartTypeEnum.PerformanceMap:
                    DrawPerformanceMapLegend(chart, canvas, rect);
                    break;
                default:
                    //do not draw legend
                    break;
            }
        }
    }
}
