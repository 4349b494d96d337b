/*
 * Holds the per-series and per-axis settings of a mixed chart and computes what drawing needs from
 * them. Before each pass CreateSerieOrder matches the series list to the data model and orders it.
 * RecalculateAxisForSeries then derives each axis's value range from the series bound to it.
 * DrawAndRecalculateAxis reserves space for the axes and gives every series its scale and base
 * value, which DrawAdditionalLines then uses. The calls must come in that order, since each reads
 * fields the one before writes, and the length of SerieDrawingOrder bounds every series loop.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using CyraVex.Rendering;
using CyraVex.Renderer.Chart.Base;

namespace CyraVex.Renderer.Chart.Mixed
{
    /// <summary>
    /// klasa przechowuje parametry i obsługuje obszar renderera odpowedzialny za rysowanie serii danych na obszarze wykresu
    /// </summary>
    public class MixedProperties
    {
        /// <summary>
        /// Lista serii danych obsługiwanych przez klase
        /// </summary>
        public List<SerieProperites> Series;
        /// <summary>
        /// Kolejność wyświetlania
        /// </summary>
        internal int[] SerieDrawingOrder;

        /// <summary>
        /// Lista osi
        /// </summary>
        public List<YAxisProperties> Axis;

        /// <summary>
        /// Wartość wymuszona na osiach
        /// </summary>
        public float EnforceValueOnAxis;

        /// <summary>
        /// liczba serii typu Bar
        /// </summary>
        internal int BarsCount
        {
            // Counts Bar series among the first SerieDrawingOrder.Length entries of Series, so
            // CreateSerieOrder must have run.
            get
            {
                int i = 0; 
                for (int w = 0; w < this.SerieDrawingOrder.Length; ++w)
                {
                    if (Series[w].Type == ChartSeriesTypeEnum.Bar)
                    {
                        ++i;
                    }
                }
                return i;
            }
        }
        #region "public properties"
        /// <summary>
        /// przerwa pomiędzy słupkami -punktami
        /// </summary>
        public int CategoryGap = 4;
        /// <summary>
        /// minimalna szerokość słupka
        /// </summary>
        public int MinimalBarSize = 4;
        /// <summary>
        /// maksymalna szerkość słupka
        /// </summary>
        public int MaximalBarSize = 32767;
        #endregion
        #region init
        public MixedProperties()
        {
            Series = new List<SerieProperites>();
            Axis = new List<YAxisProperties>();
        }
        #endregion

        /// <summary>
        /// procedura pomocnicza w ustalaniu kolejności rysowania serii danych.
        /// </summary>
        /// <param name="type">typ rodziny serii danych</param>
        /// <param name="index">indeks od którego należy sprawdzić</param>
        /// <returns>indeks w tablicy na którym zakończono sprawdzać</returns>
        private int SetType(ChartSeriesTypeEnum type, int index)
        {
            // A stable partition step. Each series of the given type found at or after index moves
            // to slot index, and the entries between shift right by one, so both groups keep their
            // relative order. Example: with types Area, Line, Bar, Line and order 0,1,2,3,
            // SetType(Line, 0) gives 1,3,0,2 and returns 2; SetType(Bar, 2) then gives 1,3,2,0 and
            // returns 3.
            for (int w = index; w < SerieDrawingOrder.Length; ++w)
            {
                int i = SerieDrawingOrder[w];
                if (Series[i].Type == type)
                {
                    if (w - index > 0)
                    {
                        // Array.Copy copes with the overlapping source and destination, so the
                        // shifted entries are not overwritten mid-copy.
                        Array.Copy(SerieDrawingOrder, index, SerieDrawingOrder, index + 1, w - index);
                    }
                    SerieDrawingOrder[index] = i;
                    ++index;
                }
            }
            return index;
        }

        /// <summary>
        /// Procedura tworzy tablicę w której ustalana jest kolność rysowania serii danych. 
        /// </summary>
        /// <param name="dataModel"></param>
        internal void CreateSerieOrder(IChartDataModel dataModel)
        {
            // Series is grown with default settings or trimmed from the end so that Series[w]
            // matches data series w; the settings of surviving series are kept.
            if (dataModel.SeriesCount != Series.Count)
            {
                if (dataModel.SeriesCount > Series.Count)
                {
                    for (int w = Series.Count; w < dataModel.SeriesCount; ++w)
                    {
                        Series.Add(new SerieProperites());
                    }
                }
                else
                {
                    Series.RemoveRange(dataModel.SeriesCount, Series.Count - dataModel.SeriesCount);
                }
            }

            SerieDrawingOrder = new int[dataModel.SeriesCount];
            for (int w = 0; w < Series.Count; ++w)
            {
                // MeasureNumber is the data-model index that RefreshStats reads; it is reset to
                // the list position on each pass.
                Series[w].MeasureNumber = w;
                SerieDrawingOrder[w] = w;
            }

            // Series of any type other than these five stay at the end in their original order.
            int index = SetType(ChartSeriesTypeEnum.Line, 0); //jako pierwsze wyświetlane są linie 
            index = SetType(ChartSeriesTypeEnum.LineSpline, index);
            index = SetType(ChartSeriesTypeEnum.Bar, index);//jako drugie wyświetlane są słupki
            index = SetType(ChartSeriesTypeEnum.Area, index);
            index = SetType(ChartSeriesTypeEnum.AreaSpline, index); //jako ostatnie wyświetlane są powierzchnie
        }

        /// <summary>
        /// Procedura pomocnicza do RecalculateAxisForSerie
        /// 
        /// obliczenia ekstremów dla serii danych
        /// </summary>
        /// <param name="serie"></param>
        private void RefreshStats(IChartDataModel dataModel, AxisProperties axis, SerieProperites serie)
        {
            // Widens the axis range to cover one series. The starting extremes are the data
            // model's min and max for it; ShowDetail and Type decide whether detail totals replace
            // or widen them, and other ShowDetail values keep them unchanged.
            int seriesNumber = serie.MeasureNumber;
            double minValue = dataModel.GetMinValue(seriesNumber);
            double maxValue = dataModel.GetMaxValue(seriesNumber);

            switch (serie.ShowDetail)
            {
                case SerieValueEnum.Details:
                    switch (serie.Type)
                    {
                        case ChartSeriesTypeEnum.Bar:
                            // Stacked bars: in each category the positive and negative details are
                            // summed apart, skipping NaN, and each total widens the range.
                            // Example: details 30, -10, 60 give 90 and -10.
                            for (int s = 0; s < dataModel.CategoryCount; ++s)
                            {
                                double posTotalDetailValue = 0;
                                double negTotalDetailValue = 0;
                                for (int i = 0; i < dataModel.DetailsCount; ++i)
                                {
                                    
                                    double cVal = dataModel.GetDetailData(seriesNumber, s, i);
                                    if (!double.IsNaN(cVal))
                                    {
                                        if (cVal > 0)
                                            posTotalDetailValue += cVal;
                                        else
                                            negTotalDetailValue += cVal;
                                    }
                                }
   
                                if (minValue > negTotalDetailValue)
                                    minValue = negTotalDetailValue;

                                if (maxValue < posTotalDetailValue)
                                    maxValue = posTotalDetailValue;

                            }
                            break;

                        case ChartSeriesTypeEnum.Area:
                        case ChartSeriesTypeEnum.AreaSpline:
                            // Stacked areas: the range restarts at 0 and follows the running sum
                            // after every detail, so 0 and each partial stack height fall inside
                            // it. A NaN detail adds nothing, but its step is still checked.
                            minValue = 0;
                            maxValue = 0;
                            for (int categoryNumber = 0; categoryNumber < dataModel.CategoryCount; ++categoryNumber)
                            {
                                
                                double totalDetailValue = 0;
                                for (int i = 0; i < dataModel.DetailsCount; ++i)
                                {
                                    double cVal = dataModel.GetDetailData(seriesNumber, categoryNumber, i);

                                    if (!double.IsNaN(cVal))
                                    {
                                        totalDetailValue += cVal;
                                    }

                                    if (minValue > totalDetailValue)
                                        minValue = totalDetailValue;

                                    if (maxValue < totalDetailValue)
                                        maxValue = totalDetailValue;
                                }
                            }
                            break;


                        case ChartSeriesTypeEnum.Line:
                        case ChartSeriesTypeEnum.LineSpline:
                            // With no details the series extremes stay.
                            if (dataModel.DetailsCount > 0)
                            {
                                minValue = dataModel.GetMinDetailValue(seriesNumber);
                                maxValue = dataModel.GetMaxDetailValue(seriesNumber);
                            }
                            break;
                    }
                    break;

                case SerieValueEnum.NormalizedDetails:
                    switch (serie.Type)
                    {
                        case ChartSeriesTypeEnum.Bar:
                            // Percent-stacked bars: each category's positive and negative sums are
                            // divided by the sum of absolute values, then scaled by 100, so the
                            // range stays within -100..100 and includes 0. Example: 30, -10, 60
                            // give 90 and -10. A category with only zero or NaN details keeps both
                            // totals at 0.
                            minValue = 0;
                            maxValue = 0;
                            for (int categoryNumber = 0; categoryNumber < dataModel.CategoryCount; ++categoryNumber)
                            {
                                
                                double posTotalValue = 0;
                                double negTotalValue = 0;
                                double totValue = 0;
                                for (int i = 0; i < dataModel.DetailsCount; ++i)
                                {
                                    double cVal = dataModel.GetDetailData(seriesNumber, categoryNumber, i);
                                    if (!double.IsNaN(cVal))
                                    {
                                        if (cVal > 0)
                                        {
                                            posTotalValue += cVal;
                                            totValue += cVal;
                                        }
                                        else
                                        {
                                            negTotalValue += cVal;
                                            totValue -= cVal;
                                        }
                                    }
                                }

                                if (totValue > 0)
                                {
                                    negTotalValue /= totValue;
                                    posTotalValue /= totValue;
                                }

                                if (minValue > negTotalValue)
                                    minValue = negTotalValue;

                                if (maxValue < posTotalValue)
                                    maxValue = posTotalValue;
                            }

                            minValue *= 100;
                            maxValue *= 100;
                            break;

                        case ChartSeriesTypeEnum.Line:
                        case ChartSeriesTypeEnum.LineSpline:
                            break;

                        default:
                            // Any other type in normalized mode gets a fixed 0..100 range.
                            minValue = 0;
                            maxValue = 100;
                            break;
                    }
                    break;
            }

            // Only widens, so series sharing an axis build the union of their ranges, starting
            // from the seed set in RecalculateAxisForSeries.
            MeasureStats settings = axis.Settings;
            if (settings.StartValue > minValue) 
                settings.StartValue = minValue;

            if (settings.StopValue < maxValue) 
                settings.StopValue = maxValue;


        }
        
        /// <summary>
        /// Ustalenie zakresu pomiarowego
        /// </summary>
        /// <param name="axis"></param>
        private void FinalStatsValue(AxisProperties axis)
        {
            // Turns the gathered range into the axis's final start and stop. A MinValue or
            // MaxValue equal to float.MinValue means not set, so the gathered bound is used;
            // otherwise the set value replaces it.
            MeasureStats settings = axis.Settings;

            double minValue = axis.MinValue == float.MinValue ? settings.StartValue : axis.MinValue;
            double maxValue = axis.MaxValue == float.MinValue ? settings.StopValue : axis.MaxValue;

            // A bound still at its seed means nothing widened it, so it falls back to 0 for the
            // start and 100 for the stop.
            if (minValue == double.MaxValue)
                minValue = 0;
            if (maxValue == double.MinValue)
                maxValue = 100;

            // Margin packs two values: the low byte is the mode and the bits above it a percentage
            // of the range. Example: Margin 2563 is mode 3 with 10, so 0..200 becomes -20..220.
            int align = axis.Margin & 0xFF;
            int margin = axis.Margin >> 8;

            // Mode 4 adds no margin but picks a rounding step, a power of ten near half the range,
            // with (int) truncating toward zero. Example: 0..50 gives log10(25) ≈ 1.4, so the step
            // is 10.
            if (align == 4)
            {
                double offset = Math.Log10((maxValue - minValue) * 0.5);
                if (offset < 0)
                    offset -= 0.2; //tak aby 0.5 nie podciągnęło do 1.0 
                axis.ValueAlignmentDbl = Math.Pow(10, (int)offset);//odległość wyrównania
            }
            else
            {
                double marginVal = (maxValue - minValue) * 0.01 * margin;
                switch (align)
                {
                    case 1:
                        maxValue += marginVal;
                        break;
                    case 2:
                        minValue -= marginVal;
                        break;
                    case 3:
                        maxValue += marginVal;
                        minValue -= marginVal;
                        break;
                }
            }

            // With a step set, by mode 4 or already on the axis, both bounds move outward to
            // multiples of it; 3..47 with step 10 becomes 0..50. Without one, label alignment is
            // switched off.
            if (axis.ValueAlignmentDbl != 0)
            {
                minValue = Math.Floor(minValue / axis.ValueAlignmentDbl) * axis.ValueAlignmentDbl;
                maxValue = Math.Ceiling(maxValue / axis.ValueAlignmentDbl) * axis.ValueAlignmentDbl;
            }
            else if (axis.LabelAlignment)
            {
                axis.LabelAlignment = false;
            }

            settings.StartValue = minValue;
            settings.StopValue = maxValue;
        }

        internal float GetBaseLine(AxisProperties axis)
        {
            // The axis's own BaseLine wins unless it holds float.MinValue; then EnforceValueOnAxis
            // applies, and callers treat float.MinValue from it as no baseline.
            float value = this.EnforceValueOnAxis;
            if (axis.BaseLine != float.MinValue)
            {
                value = axis.BaseLine;
            }
            return value;
        }

        internal void RecalculateAxisForSeries(BasicChart settings)
        {
            // Guarantees at least one axis, the chart's Y axis, since series fall back to axis 0.
            if (this.Axis.Count == 0)
            {
                this.Axis.Add(settings.YAxis);
            }

            // na podstawie moich serii danych przygotowuje statystki dla każdej osi
            foreach (AxisProperties axis in this.Axis)
            {
                // Each range is seeded with the baseline, so the final range always includes it.
                // With no baseline the seeds are inverted extremes, so the first series sets both
                // bounds.
                float baselineValue = this.GetBaseLine(axis);
                axis.Settings.StartValue = baselineValue == float.MinValue ? double.MaxValue : baselineValue;   // sabotuję obliczenia statystyczne Settings
                axis.Settings.StopValue =  baselineValue == float.MinValue ? double.MinValue : baselineValue;
            }
            
            for (int w = 0; w < this.SerieDrawingOrder.Length; ++w)
            {
                SerieProperites serie = Series[w];
                // A series bound to a missing axis is moved to axis 0 for good; later steps index
                // Axis by AxisNumber and rely on this.
                if (serie.AxisNumber >= this.Axis.Count)
                {
                    serie.AxisNumber = 0;
                }
                //pobranie statystyk z danych
                RefreshStats(settings.Data, Axis[serie.AxisNumber], serie);
            }

            // Runs only after all series have widened their axes, because margins and rounding
            // steps are taken from the complete range.
            foreach (AxisProperties axis in this.Axis)
            {
                //ewentualne zwiększenie zakresu i wyrównanie liczb
                FinalStatsValue(axis);
                //lekki hak aby nie dzielić przez zero (w przypadku kiedy wszystkie wartości są takie same)
                if (axis.Settings.StartValue == axis.Settings.StopValue) axis.Settings.StopValue += 1;
            }
        }


        /// <summary>
        /// procedura odpowiedzialna za rysowanie osi. Oś rysowany na brzegach, wymaga aby w serii znajdowała się ziemiona Rect
        /// </summary>
        /// <param name="canvas">canbas do rysowania</param>
        /// <param name="rect">obszar rysowania z pozostałościami</param>
        internal RectangleF[] DrawAndRecalculateAxis(MetaGraphics canvas, ref RectangleF rect, RendererEventManager eventManager)
        {
            // Axes are laid out from last to first. Each one not placed in the Middle takes its
            // measured width off rect, and Near axes also move rect's left edge right. Since rect
            // is passed by ref, the caller keeps the narrowed plot.
            RectangleF[] axesSpaces = new RectangleF[this.Axis.Count];
            for (int i = Axis.Count - 1; i >= 0; --i)
            {
                RectangleF origSpace = rect;
                YAxisProperties axis = Axis[i];
                // Only axis 0 keeps its grid lines; this overwrites the setting of every other
                // axis on each pass.
                if (i > 0)
                {
                    axis.GridLine = AxisProperties.GridLineStyleEnum.None;
                }
                float length = (int)axis.Measure(canvas);
                
                if (axis.Placement != AxisProperties.AxisPlacementEnum.Middle)
                {
                    rect.Width -= length;
                }

                if (axis.Placement == AxisProperties.AxisPlacementEnum.Near)
                {
                    rect.X += length;
                }
                // The event item gets the space before and after this axis; the plot rectangle
                // left after its width was removed is stored as the axis's drawing space.
                eventManager.Add(new RendererEventItem(origSpace, axesSpaces[i] = rect, RendererEventItemEnum.AxisY, i, 0, 0));

            }
            // With the plot height now final, this fills the gap, start, base value and scale that
            // CalculateCategorySize and each series' Draw read.
            for (int i = 0; i < SerieDrawingOrder.Length; i++)
            {
                SerieProperites serie = Series[i];
                YAxisProperties axis = Axis[serie.AxisNumber];
                serie.calculatedGap = serie.Gap;
                serie.calculatedStartValue = axis.Settings.StartValue;

                float baselineValue = this.GetBaseLine(axis);
                // The base is the baseline, or the axis start when there is none, then raised to
                // at least the start. Non-line series in either detail mode get 0 regardless.
                serie.calculatedBaseValue = baselineValue == float.MinValue ? axis.Settings.StartValue : baselineValue;

                if (serie.calculatedBaseValue < axis.Settings.StartValue)
                    serie.calculatedBaseValue = axis.Settings.StartValue;

                if (serie.Type != ChartSeriesTypeEnum.Line && serie.Type != ChartSeriesTypeEnum.LineSpline
                    && (serie.ShowDetail == SerieValueEnum.Details || serie.ShowDetail == SerieValueEnum.NormalizedDetails))
                {
                    serie.calculatedBaseValue = 0;
                }
                // Pixels per value unit: a 200 px plot over -20..180 gives 1, so a value v sits v
                // - start pixels above the bottom.
                serie.calculatedScale = rect.Height / (axis.Settings.StopValue - axis.Settings.StartValue);
            }
            return axesSpaces;
        }
        internal void DrawAdditionalLines(MetaGraphics canvas, RectangleF rect)
        {
            // Draws a horizontal line at the baseline of each series' axis when it lies strictly
            // inside the range, so series sharing an axis draw the same line. Example: start -20,
            // scale 1, baseline 0 and a bottom edge at 220 put the line at y 200.
            for (int i = 0; i < SerieDrawingOrder.Length; i++)
            {
                SerieProperites serie = Series[i];
                AxisProperties axis = Axis[serie.AxisNumber];
                float baselineValue = this.GetBaseLine(axis);
                if (axis.Settings.StartValue < baselineValue && axis.Settings.StopValue > baselineValue)
                {
                    float positionY = (int)(rect.Top + rect.Height - (baselineValue - axis.Settings.StartValue) * serie.calculatedScale);
                    canvas.DrawLine(new Pen(axis.LineColor), rect.Left, positionY, rect.Right, positionY);
                }
            }
        }
    }
}
