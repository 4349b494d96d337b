/*
 * Describes one chart series and draws it into a plot rectangle as bars, lines or filled areas.
 * Draw picks DrawBar, DrawLine or DrawArea from Type. It then hands the labels they return to
 * AdvancedLabelProperties.CollectLabels. Each method reads values from settings.Data. It starts at
 * the category axis scroll position and wraps modulo CategoryCount. It maps values to pixel rows
 * through the calculated* fields, so those must hold scale, base, start, offset and width before
 * Draw runs. Each method clips to the rectangle while drawing and registers hit areas with the
 * event manager. In detail modes each detail column is drawn as its own colored part, either raw
 * or rescaled to a share of 100.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using CyraVex.Renderer.Chart.Base;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart.Mixed
{
    public class SerieProperites
    {
        public ChartSeriesTypeEnum Type = ChartSeriesTypeEnum.Bar;
        public SerieValueEnum ShowDetail = SerieValueEnum.Details;
        public int AxisNumber = 0;
        /// <summary>
        /// Index of this series' measure in the data model; passed to every GetData and
        /// GetDetailData call and to each hit-area event.
        /// </summary>
        internal int MeasureNumber = 0;
        public int Gap = 1;
        /// <summary>
        /// Fill alpha, 0 to 255; Color.FromArgb throws ArgumentException outside that range, and
        /// the value is also cast to byte for the detail color table.
        /// </summary>
        public int Alpha = 200;
        public int AlphaBorder = 255;
        public int Width = 0;
        public Color Color = Color.RoyalBlue;
        /// <summary>
        /// When not Empty, value bars are filled with a vertical gradient from Color to this color.
        /// </summary>
        public Color SecondColor = Color.Empty;
        public Color BorderColor = Color.Black;
        public Color SecondBorderColor = Color.Empty;
        /// <summary>
        /// Pen width of bar borders; line and area pens use twice this width.
        /// </summary>
        public float BorderWidth = 1f;
        public LineStyleEnum LineStyle;
        public int Shape = 5;
        public Color ShapeColor = Color.Black;
        public Color ShapeOutlineColor = Color.Black;
        public float ShapeSize = 1.5f;
        public bool ShapeOutline;
        public LabelPresentationEnum Labels = LabelPresentationEnum.Solid;
        public string LabelsFormat = "#0.0";
        public System.Drawing.Font LabelsFont = null;
        public Color LabelsColor = Color.Empty;
        public string AlternateText = null;
        /// <summary>
        /// Continuous makes DrawLine and DrawArea extend each line horizontally to the left and
        /// right edges of the rectangle.
        /// </summary>
        public EdgeLineEnum EdgeLine;



        /// <summary>
        /// Value shown at rect.Bottom: the baseline row is rect.Bottom minus (calculatedBaseValue -
        /// calculatedStartValue) * calculatedScale.
        /// </summary>
        internal double calculatedStartValue = 0;
        /// <summary>
        /// Value that bars grow from and that line and area points are measured against.
        /// </summary>
        internal double calculatedBaseValue = 0;
        /// <summary>
        /// Pixels per data unit.
        /// </summary>
        internal double calculatedScale = 1;
        internal int calculatedGap = 0;
        /// <summary>
        /// Bar width in pixels; DrawBar shrinks it by the rounded border width during drawing and
        /// adds it back before returning.
        /// </summary>
        internal int calculatedWidth = 0;
        /// <summary>
        /// Horizontal offset of this series inside each category slot, added to the slot's left
        /// edge.
        /// </summary>
        internal float calculatedOffset = 0;

        //-------------------------------------------
        internal void Draw(BasicChart settings, MetaGraphics canvas, RectangleF rect,
            RendererEventManager eventManager)
        {
            List<LabelData> labelCollection = null;
            switch (Type)
            {
                case ChartSeriesTypeEnum.Bar:
                    labelCollection = DrawBar(settings, canvas, rect, eventManager);
                    break;
                case ChartSeriesTypeEnum.Line:
                case ChartSeriesTypeEnum.LineSpline:
                    labelCollection = DrawLine(settings, canvas, rect, eventManager);
                    break;
                case ChartSeriesTypeEnum.Area:
                case ChartSeriesTypeEnum.AreaSpline:
                    labelCollection = DrawArea(settings, canvas, rect, eventManager);
                    break;
            }
            // DrawLine and DrawArea already pass labels to CollectLabels for each line and return
            // a cleared list, so this adds labels only for bars; for any other Type the list
            // passed is null.
            settings.AdvancedLabelProperties.CollectLabels(this, -1, labelCollection, rect);
        }

        //------------------------------ Bar ------------------------
        private List<LabelData> DrawBar(BasicChart settings, MetaGraphics canvas, RectangleF rect,
            RendererEventManager eventManager)
        {
            int distance = (int)settings.CategoryAxis.Distance;
            IChartDataModel data = settings.Data;
            ColorSpace colors = settings.ColorSpace;
            SerieValueEnum valueShow = ShowDetail;
            // Detail modes need at least one detail column; without one the series falls back to
            // plain values.
            if (valueShow != SerieValueEnum.Value && data.DetailsCount <= 0)
                valueShow = SerieValueEnum.Value;

            if (valueShow != SerieValueEnum.Value)
            {
                // Detail brushes come from the shared ColorSpace, so its alpha and index table are
                // set before GetBrush(j) is used.
                colors.ColorAlpha = (byte)Alpha;
                colors.PrepareColorIndexTable(settings, ColorSpace.DataCollectionLabel.Detail);
            }

            // Baseline row: with rect.Bottom 300, calculatedStartValue -20, calculatedBaseValue 10
            // and scale 2 it is 300 - 30*2 = 240, then clamped into the rectangle.
            int basePosition = (int)((int)rect.Bottom - (calculatedBaseValue - calculatedStartValue) * calculatedScale);
            if (basePosition > rect.Bottom)
                basePosition = (int)rect.Bottom;
            if (basePosition < rect.Top)
                basePosition = (int)rect.Top;
            // Row of value 0: in the same example 240 + 10*2 = 260, so a value of 25 lands at 260
            // - 50 = 210. It is computed after the clamp, so a clamped baseline moves it too.
            int zeroPosition = basePosition + (int)(calculatedBaseValue * calculatedScale);

            SmoothingMode currentSmoothingMode = canvas.SmoothingMode;
            // Antialiasing is off so bar edges fall on whole pixels; the saved mode is restored
            // after the loop.
            canvas.SmoothingMode = SmoothingMode.None;

            canvas.SetClip(rect);

            LabelData label = new LabelData(0, 0f, 0f);
            List<LabelData> labelCollection = new List<LabelData>();
            Brush brush = new SolidBrush(Color.FromArgb(Alpha, Color));

            // A fully transparent border color stays invisible instead of taking AlphaBorder's
            // opacity.
            int alphaBorder = BorderColor.A == 0 ? 0 : AlphaBorder;

            Pen borderPen = new Pen(Color.FromArgb(alphaBorder, BorderColor), BorderWidth);
            Pen borderPen2 = new Pen(Color.FromArgb(alphaBorder, BorderColor), 0.5f);
            RectangleF bounds = RectangleF.Empty;

            // True only when every bit of DetailsOnly is set in Labels.
            bool labels = (Labels & LabelPresentationEnum.DetailsOnly) == LabelPresentationEnum.DetailsOnly;
            Brush labelBrush = new SolidBrush(LabelsColor == Color.Empty ? Color.Black : LabelsColor);

            // Narrows bars by the border width rounded to whole pixels, e.g. 1 for BorderWidth 1.
            // The field is shared with later measures, hence the matching restore after the loop.
            calculatedWidth -= (int)(borderPen.Width + 0.5f);
            // Walks slots from ScrollPosition, wrapping modulo CategoryCount, which must be
            // positive. It stops after one full round or once a bar's center reaches the right
            // edge.
            for (int pasCount = 0, i = settings.CategoryAxis.ScrollPosition, start = i; ; )
            {
                float x = rect.X + calculatedOffset + pasCount * distance;
                double value = data.GetData(MeasureNumber, i);
                // The label sits at the bar's horizontal center and keeps the raw value, NaN
                // included.
                label = new LabelData(value, x + calculatedWidth * 0.5f, 0f);
                if (double.IsNaN(value))
                    value = calculatedBaseValue;
                label.Y = zeroPosition - (int)(value * calculatedScale);

                if (valueShow == SerieValueEnum.Value)
                {
                    int top = (int)label.Y, basePos;
                    // Orders the two rows so the rectangle has positive height whether the value
                    // lies above or below the baseline.
                    if (top < basePosition) { basePos = basePosition; }
                    else { basePos = top; top = basePosition; }

                    bounds = new RectangleF(x, top, calculatedWidth, basePos - top);
                    if (SecondColor != Color.Empty)
                    {
                        // A new gradient brush sized to this bar is made and disposed after
                        // drawing; the solid brush is reused across bars.
                        brush = new LinearGradientBrush(bounds, Color.FromArgb(Alpha, Color), Color.FromArgb(Alpha, SecondColor), 90f);
                    }

                    canvas.StartRegion("chartBar", null, true);

                    canvas.FillRectangle(brush, bounds);
                    eventManager.Add(new RendererEventItem(bounds, RendererEventItemEnum.Element, MeasureNumber, i, -1));
                    if (borderPen.Width > 0)
                    {
                        bounds.X += (int)(borderPen.Width * 0.5f);
                        canvas.DrawRectangle(borderPen, bounds);
                    }
                    canvas.EndRegion();

                    if (SecondColor != Color.Empty)
                    {
                        brush.Dispose();
                        brush = null;
                    }
                }
                else //Details
                {
                    // Sum of absolute detail values with NaN skipped; a zero sum draws nothing for
                    // this slot.
                    double del = 0;
                    for (int j = 0; j < data.DetailsCount; j++)
                    {
                        double det = data.GetDetailData(MeasureNumber, i, j);
                        if (!double.IsNaN(det))
                            del += Math.Abs(det);
                    }

                    if (del > 0)
                    {
                        // Factor 1 for Details, or 100/sum for NormalizedDetails so the parts add
                        // up to 100. Details 30 and -10 give 100/40 = 2.5, drawn as 75 up and 25
                        // down.
                        del = valueShow == SerieValueEnum.Details ? 1 : (100 / del);
                        // Positive parts stack upward from the baseline through topPos and
                        // negative parts downward through basePos, so each sign builds its own
                        // pile.
                        int topPos = basePosition, basePos = basePosition;
                        double posValue = 0, negValue = 0;
                        for (int j = 0; j < data.DetailsCount; j++)
                        {
                            double det = data.GetDetailData(MeasureNumber, i, j);
                            if (!double.IsNaN(det))
                            {
                                bool canDrawLabel = labels;
                                det *= del;
                                if (det >= 0)
                                {
                                    posValue += det;
                                    int top = (int)(basePosition - (posValue * calculatedScale));
                                    // A part that rounds to zero pixels is skipped and gets no
                                    // label.
                                    if (top != topPos)
                                    {
                                        bounds = new RectangleF(x, top, calculatedWidth, topPos - top);
                                        topPos = top;

                                        canvas.StartRegion("chartBar", null, true);
                                        canvas.FillRectangle(colors.GetBrush(j), bounds);
                                        if (borderPen.Width > 0)
                                        {
                                            bounds = new RectangleF(bounds.Left + (int)(borderPen.Width * 0.5f), bounds.Top, bounds.Width, bounds.Height);
                                            // Only the sides are outlined, so stacked parts share
                                            // no horizontal border.
                                            canvas.DrawLine(borderPen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
                                            canvas.DrawLine(borderPen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
                                        }
                                        canvas.EndRegion();

                                        eventManager.Add(new RendererEventItem(bounds, RendererEventItemEnum.Element, MeasureNumber, i, j));
                                    }
                                    else
                                        canDrawLabel = false;
                                }
                                else
                                {
                                    negValue += det;
                                    int top = (int)(basePosition - (negValue * calculatedScale));
                                    if (top != basePos)
                                    {
                                        bounds = new RectangleF(x, basePos, calculatedWidth, top - basePos);
                                        basePos = top;

                                        canvas.StartRegion("chartBar", null, true);
                                        canvas.FillRectangle(colors.GetBrush(j), bounds);
                                        if (borderPen.Width > 0)
                                        {
                                            bounds = new RectangleF(bounds.Left + (int)(borderPen.Width * 0.5f), bounds.Top, bounds.Width, bounds.Height);
                                            canvas.DrawLine(borderPen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
                                            canvas.DrawLine(borderPen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
                                        }
                                        canvas.EndRegion();

                                        eventManager.Add(new RendererEventItem(bounds, RendererEventItemEnum.Element, MeasureNumber, i, j));
                                    }
                                    else
                                        canDrawLabel = false;
                                }
                                if (canDrawLabel)
                                {
                                    Font font = LabelsFont != null ? LabelsFont : Utils.DefaultFont;
                                    // The text shows the scaled part value, e.g. 75 rather than 30
                                    // in the normalized example.
                                    string txt = det.ToString(LabelsFormat);

                                    // Drawn only when the text, wrapped to the segment's width,
                                    // fits in its height.
                                    if (canvas.MeasureString(txt, font, (int)bounds.Width, Utils.CenterText).Height <= bounds.Height)
                                        canvas.DrawString(txt, font, labelBrush, bounds, Utils.CenterText);
                                }
                            }
                        }
                        if (borderPen.Width > 0) //linie de separare intre valorile negative si pozitive
                        {
                            // One thin line at the top of the positive pile and one at the bottom
                            // of the negative pile, as wide as the last drawn segment.
                            canvas.DrawLine(borderPen2, bounds.Left, topPos, bounds.Right, topPos);
                            canvas.DrawLine(borderPen2, bounds.Left, basePos, bounds.Right, basePos);
                        }
                    }
                }

                labelCollection.Add(label);
                // Only in Details mode does the bar's value point also get a 6x6 hit area, with
                // detail index -1.
                if (valueShow == SerieValueEnum.Details)
                    eventManager.Add(new RendererEventItem(new RectangleF(label.X - 3, label.Y - 3, 6, 6), RendererEventItemEnum.Element, MeasureNumber, i, -1));

                i = (i + 1) % data.CategoryCount;
                if (start == i) break;
                pasCount++;
                if (label.X >= rect.Right) break;

            }
            calculatedWidth += (int)(borderPen.Width + 0.5f); //use saved "width" for next measure

            canvas.ResetClip();
            canvas.SmoothingMode = currentSmoothingMode;
            // Label rows come from the raw value while these bars show shares of 100, so the
            // labels are dropped.
            if (valueShow == SerieValueEnum.NormalizedDetails)
                labelCollection.Clear();
            return labelCollection;
        }

        //------------------------------ Line ------------------------    
        private List<LabelData> DrawLine(BasicChart settings, MetaGraphics canvas, RectangleF rect,
            RendererEventManager eventManager)
        {
            int distance = (int)settings.CategoryAxis.Distance;
            IChartDataModel data = settings.Data;
            ColorSpace colors = settings.ColorSpace;
            SerieValueEnum valueShow = ShowDetail;
            if (valueShow != SerieValueEnum.Value && data.DetailsCount <= 0)
                valueShow = SerieValueEnum.Value;

            if (valueShow != SerieValueEnum.Value)
            {
                colors.ColorAlpha = (byte)Alpha;
                colors.PrepareColorIndexTable(settings, ColorSpace.DataCollectionLabel.Detail);
            }

            int basePosition = (int)((int)rect.Bottom - (calculatedBaseValue - calculatedStartValue) * calculatedScale);
            if (basePosition > rect.Bottom)
                basePosition = (int)rect.Bottom;
            if (basePosition < rect.Top)
                basePosition = (int)rect.Top;

            canvas.SetClip(rect);

            LabelData label = new LabelData(0, 0f, basePosition);
            bool edgeLine = (EdgeLine == EdgeLineEnum.Continuous);
            List<LabelData> labelCollection = new List<LabelData>();

            // Details mode draws one line per detail column; Value and NormalizedDetails draw one
            // line of the measure's own values.
            for (int k = 0, detc = valueShow == SerieValueEnum.Details ? data.DetailsCount : 1; k < detc; k++)
            {
                bool canDrawEdgeLabel = false;
                // At most CategoryCount slots, so the walk never visits a slot twice.
                for (int pasCount = 0, i = settings.CategoryAxis.ScrollPosition; pasCount < data.CategoryCount; pasCount++)
                {
                    double value = valueShow == SerieValueEnum.Details ? data.GetDetailData(MeasureNumber, i, k) : data.GetData(MeasureNumber, i);
                    float x = rect.X + pasCount * distance + calculatedOffset;
                    // Each label starts with the previous label's row, so a NaN slot keeps the
                    // last valid height, which the right edge point relies on.
                    label = new LabelData(value, x + distance * 0.5f, label.Y);
                    // Missing values add no point, so the line joins the neighbouring valid points
                    // directly.
                    if (double.IsNaN(value))
                    {
                        i = (i + 1) % data.CategoryCount;
                        if (label.X > rect.Right) break;
                        continue;
                    }
                    // Same row mapping as bars: basePosition 240, base 10, scale 2 and value 25
                    // give 240 - 30 = 210.
                    label.Y = basePosition - (int)((value - calculatedBaseValue) * calculatedScale);
                    // With Continuous edges, a point at the left edge on the first valid row is
                    // added once per line.
                    if (edgeLine && !canDrawEdgeLabel)
                    {
                        labelCollection.Add(new LabelData(0, rect.Left, label.Y));
                    }
                    canDrawEdgeLabel = true;

                    labelCollection.Add(label);
                    // Each point gets a 6x6 hit area; the detail index is k, which is 0 outside
                    // Details mode.
                    eventManager.Add(new RendererEventItem(new RectangleF(label.X - 3, label.Y - 3, 6, 6), RendererEventItemEnum.Element, MeasureNumber, i, k));
                    if (valueShow == SerieValueEnum.NormalizedDetails)
                    {
                        double total = 0;
                        for (int j = 0; j < data.DetailsCount; j++)
                        {
                            double det = data.GetDetailData(MeasureNumber, i, j);
                            if (!double.IsNaN(det))
                                total += Math.Abs(det);
                        }
                        if (total > 0)
                        {
                            int r1 = 0;
                            // Pie radius is half the slot width, capped at 64, and r1 moves a
                            // capped pie right so it stays centered on the slot. Distance 200
                            // gives r2 100, then r1 36 and r2 64, spanning x+36 to x+164 around
                            // center x+100.
                            int r2 = (int)(distance * 0.5f);
                            if (r2 > 64)
                            {
                                r1 = r2 - 64;
                                r2 = 64;
                            }
                            Rectangle bnd = new Rectangle((int)x + r1, (int)(label.Y - r2), r2 * 2, r2 * 2);
                            float angle = 0;
                            for (int j = 0; j < data.DetailsCount; j++)
                            {
                                double det = data.GetDetailData(MeasureNumber, i, j);
                                if (!double.IsNaN(det))
                                {
                                    if (det < 0) det = -det;

                                    // Slices are proportional to absolute detail values and,
                                    // starting at angle 0, fill 360 degrees.
                                    float sweep = (float)(det * 360 / total);
                                    canvas.FillPie(colors.GetBrush(j), bnd, angle, sweep);
                                    angle += sweep;
                                }
                            }
                        }
                    }

                    i = (i + 1) % data.CategoryCount;
                    // The point past the right edge is still added, so the clipped line reaches
                    // the edge.
                    if (label.X > rect.Right)
                        break;
                }
                if (edgeLine)
                {
                    // Right edge point on the last row, at rect.Right or further right if the last
                    // point already lies beyond it.
                    labelCollection.Add(new LabelData(0, label.X > rect.Right ? label.X : rect.Right, label.Y));
                }
                if (canDrawEdgeLabel) //cel putin o valoare adevarata pentru o linie
                {
                    // Detail lines take the detail's color.
                    Pen pen = new Pen(Color.FromArgb(Alpha, valueShow == SerieValueEnum.Details ? colors.GetColor(k) : Color), BorderWidth * 2);
                    if (LineStyle != LineStyleEnum.Solid)
                        pen.DashStyle = (DashStyle)LineStyle;

                    if (labelCollection.Count > 1)
                    {
                        canvas.StartRegion("chartLine", null, true);
                        canvas.DrawLines(pen, LabelData.ConvertToPoints(labelCollection), (Type == ChartSeriesTypeEnum.LineSpline));
                        canvas.EndRegion();
                    }
                    if (edgeLine)
                    {
                        // The added edge points are removed so only real values become labels.
                        labelCollection.RemoveRange(labelCollection.Count - 1, 1);
                        labelCollection.RemoveRange(0, 1);
                    }

                    settings.AdvancedLabelProperties.CollectLabels(this, valueShow == SerieValueEnum.Details ? k : -1, labelCollection, rect);
                }
                // Cleared for the next line, so the list this method returns is always empty.
                labelCollection.Clear();
            }

            canvas.ResetClip();
            return labelCollection;
        }

        //------------------------------ Area ------------------------
        private List<LabelData> DrawArea(BasicChart settings, MetaGraphics canvas, RectangleF rect,
            RendererEventManager eventManager)
        {
            int distance = (int)settings.CategoryAxis.Distance;
            IChartDataModel data = settings.Data;
            ColorSpace colors = settings.ColorSpace;
            SerieValueEnum valueShow = ShowDetail;
            if (valueShow != SerieValueEnum.Value && data.DetailsCount <= 0)
                valueShow = SerieValueEnum.Value;

            if (valueShow != SerieValueEnum.Value)
            {
                colors.ColorAlpha = (byte)Alpha;
                colors.PrepareColorIndexTable(settings, ColorSpace.DataCollectionLabel.Detail);
            }

            int basePosition = (int) ((int)rect.Bottom - (calculatedBaseValue - calculatedStartValue) * calculatedScale);
            if (basePosition > rect.Bottom)
                basePosition = (int)rect.Bottom;
            if (basePosition < rect.Top)
                basePosition = (int)rect.Top;

            canvas.SetClip(rect);

            bool edgeLine = (EdgeLine == EdgeLineEnum.Continuous);
            List<LabelData> labelCollection = new List<LabelData>();
            Brush brush = new SolidBrush(Color.FromArgb(Alpha, Color));

            // Slot capacity: the walk stops at the first center past rect.Right, which is index
            // max-1. Width 500, offset 10 and distance 100 give (500-10-50)/100 = 4.4, so max is 6
            // and the last index reached is 5.
            int max = (int)((rect.Width - calculatedOffset - distance * 0.5f) / distance) + 2;
            LabelData label = new LabelData(0, 0f, basePosition);
            // Points of the previous layer, which each later layer's band is closed against.
            PointF[] anterior = null;
            // last holds each slot's running stacked value, total the slot's normalizing factor,
            // and actives whether the measure's own value exists.
            double[] last = new double[max];
            double[] total = new double[max];
            byte[] actives = new byte[max];

            int detc = valueShow == SerieValueEnum.Value ? 1 : data.DetailsCount;
            // In detail modes a slot is present when the measure's total is not NaN. Its NaN
            // details then count as 0, so every layer keeps a point there and the bands line up.
            if (valueShow != SerieValueEnum.Value)
            {
                for (int pasCount = 0, i = settings.CategoryAxis.ScrollPosition; pasCount < data.CategoryCount; pasCount++)
                {
                    if (!double.IsNaN(data.GetData(MeasureNumber, i)))
                        actives[pasCount] = 1;
                    i = (i + 1) % data.CategoryCount;
                    if (rect.X + pasCount * distance + calculatedOffset + distance * 0.5f > rect.Right) break;
                }
            }

            for (int k = 0; k < detc; k++)
            {
                Brush actualBrush = valueShow == SerieValueEnum.Value ? brush : colors.GetBrush(k);

                bool canDrawEdgeLabel = false;
                for (int pasCount = 0, i = settings.CategoryAxis.ScrollPosition; pasCount < data.CategoryCount; pasCount++)
                {
                    // Factors are computed once, on the first layer: 100 over the absolute sum, or
                    // 1 when the sum is 0. Details 20 and 30 give factor 2, so the layers reach 40
                    // and 100.
                    if (k == 0 && valueShow == SerieValueEnum.NormalizedDetails)
                    {
                        double total_pas = 0;
                        for (int j = 0; j < data.DetailsCount; j++)
                        {
                            double det = data.GetDetailData(MeasureNumber, i, j);
                            if (!double.IsNaN(det))
                                total_pas += Math.Abs(det);
                        }
                        total[pasCount] = total_pas == 0 ? 1 : 100d / total_pas;
                    }

                    double value = valueShow == SerieValueEnum.Value ? data.GetData(MeasureNumber, i) : data.GetDetailData(MeasureNumber, i, k);
                    float x = rect.X + pasCount * distance + calculatedOffset;
                    label = new LabelData(value, x + distance * 0.5f, label.Y);
                    if (double.IsNaN(value))
                    {
                        if (actives[pasCount] == 0)
                        {
                            i = (i + 1) % data.CategoryCount;
                            if ((label.X > rect.Right)) break;
                            continue;
                        }
                        else
                            value = 0;
                    }
                    switch (valueShow)
                    {
                        case SerieValueEnum.Details:
                            // Stacks layers: each detail is added on top of the layers before it
                            // in this slot.
                            last[pasCount] += value;
                            value = last[pasCount];
                            break;
                        case SerieValueEnum.NormalizedDetails:
                            if (value < 0) value = -value;
                            last[pasCount] += value * total[pasCount];
                            value = last[pasCount];
                            break;
                    }
                    label.Y = basePosition - (int)((value - calculatedBaseValue) * calculatedScale);
                    if (edgeLine && !canDrawEdgeLabel)
                    {
                        labelCollection.Add(new LabelData(0, rect.Left, label.Y));
                    }
                    canDrawEdgeLabel = true;

                    labelCollection.Add(label);
                    i = (i + 1) % data.CategoryCount;
                    if (label.X > rect.Right)
                        break;
                }
                if (edgeLine)
                {
                    labelCollection.Add(new LabelData(0, label.X > rect.Right ? label.X : rect.Right, label.Y));
                }
                if (canDrawEdgeLabel)
                {
                    Pen pen = new Pen(Color.FromArgb(Alpha, valueShow == SerieValueEnum.Details ? colors.GetColor(k) : Color), BorderWidth * 2);

                    if (labelCollection.Count > 1)
                    {
                        canvas.StartRegion("chartArea", null, true);
                        canvas.GraphicsPathCreate();

                        PointF[] achtung = LabelData.ConvertToPoints(labelCollection);
                        if (k == 0)
                        {
                            // The first layer closes down to the baseline, from the last point's X
                            // back to the first.
                            canvas.GraphicsPathAddLine(achtung[achtung.Length - 1].X, basePosition, achtung[0].X, basePosition);
                        }
                        else
                        {
                            // Later layers run along the previous layer's points right to left,
                            // then this layer's left to right; closing the figure fills the band
                            // between them.
                            PointF[] split = new PointF[anterior.Length];
                            for (int i = 0; i < anterior.Length; i++)
                            {
                                split[split.Length - 1 - i] = anterior[i];
                            }
                            if (Type == ChartSeriesTypeEnum.AreaSpline)
                                canvas.GraphicsPathAddCurve(split);
                            else
                                canvas.GraphicsPathAddLines(split);
                        }
                        if (Type == ChartSeriesTypeEnum.AreaSpline)
                            canvas.GraphicsPathAddCurve(achtung);
                        else
                            canvas.GraphicsPathAddLines(achtung);

                        canvas.GraphicsPathCloseFigure();
                        canvas.FillPath(actualBrush);
                        canvas.GraphicsPathDispose();

                        canvas.EndRegion();

                        // Taken before the edge points are removed, so the next band's lower edge
                        // spans the same width.
                        anterior = achtung;
                    }
                    if (edgeLine)
                    {
                        labelCollection.RemoveRange(labelCollection.Count - 1, 1);
                        labelCollection.RemoveRange(0, 1);
                    }
                    settings.AdvancedLabelProperties.CollectLabels(this, valueShow == SerieValueEnum.Details ? k : -1, labelCollection, rect);
                }

                labelCollection.Clear();
            }

            canvas.ResetClip();
            // Cleared after each layer, so the list returned is always empty.
            return labelCollection;
        }
    }
}
