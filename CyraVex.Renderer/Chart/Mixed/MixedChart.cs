/*
 * Lays out and paints a chart that mixes line, bar and area series over one category axis and one
 * or more value axes. Draw drives the whole pass. It syncs the series settings with the data model
 * and computes the axis ranges. It then cuts axis bands off the plot rectangle and sizes each
 * category slot and bar. Last it paints axes, baselines, series, scroll markers and labels, and
 * records hit regions in the returned event manager. The work is shared through the parent's
 * MixedProperties, so gaps, scales and distances set in one step are read by later steps and by
 * each series' own Draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CyraVex.Renderer.Chart;
using CyraVex.Rendering;
using CyraVex.Renderer.Chart.Base;


namespace CyraVex.Renderer.Chart.Mixed
{
    public class MixedChart
    {
        private BasicChart settings;
        private IChartDataModel dataModel;
        private MixedProperties mixedProperties;

        public MixedChart(BasicChart parent)
        {
            this.settings = parent;
            this.dataModel = parent.Data;
            this.mixedProperties = parent.MixedProperties;
        }

        public RendererEventManager Draw(MetaGraphics canvas, RectangleF rect)
        {
            RendererEventManager eventManager = new RendererEventManager();
            BasicChart.FillRectangle(canvas, settings.BackgroundColor, rect);
            // Must run first: it resizes Series to the data model's series count and builds
            // SerieDrawingOrder, which every later step indexes.
            mixedProperties.CreateSerieOrder(dataModel);
            rect.Inflate(-4, -4);

            // Half the Y label font height is kept clear above the plot and the category axis
            // height below it; with no label font nothing is reserved at the top. The int casts
            // keep the plot edges on whole pixels.
            float halfLabelSize = settings.YAxis.labelFont != null ? settings.YAxis.labelFont.Height * 0.5f : 0;
            float categoryAxisSize = settings.CategoryAxis.MeasureHeight(canvas, settings);
            rect.Y = (int)(rect.Y + halfLabelSize);
            rect.Height = (int)(rect.Height - (halfLabelSize + categoryAxisSize));
            mixedProperties.RecalculateAxisForSeries(settings);
            
            for (int w = mixedProperties.Axis.Count - 1; w >= 0; --w)
            {
                mixedProperties.Axis[w].CorrectStartToShowZero(rect.Height);
            }
            
            // Narrows rect by each axis band and fills each series' calculatedGap, base value and
            // scale; CalculateCategorySize below reads calculatedGap, so this call has to come
            // before it.
            System.Drawing.RectangleF[] rectAxis = mixedProperties.DrawAndRecalculateAxis(canvas, ref rect, eventManager);
            eventManager.Add(new RendererEventItem(new RectangleF(rect.Left, rect.Bottom, rect.Width, categoryAxisSize), RendererEventItemEnum.CategoryAxis, 0, 0, 0));

            // When the axes use up the plot or there are no categories, nothing is drawn but the
            // color table is still prepared.
            if (rect.Width > 0 && rect.Height > 0 && dataModel.CategoryCount > 0)
            {
                CalculateCategorySize(canvas, rect);
                settings.CategoryAxis.Draw(canvas, rect, settings.AreaColor, dataModel);
                

                for (int i = mixedProperties.Axis.Count - 1; i >= 0; --i)
                {
                    mixedProperties.Axis[i].Draw(canvas, rectAxis[i]);
                }

                // The plot area's hit region is put at the front of the list, ahead of the axis
                // and category items added earlier.
                eventManager.Items.Insert(0, new RendererEventItem(rect, RendererEventItemEnum.Canvas, 0, 0, 0));
                rect.Inflate(-1, 0);
                mixedProperties.DrawAdditionalLines(canvas, rect);

                // A fresh label renderer for each pass; series add their labels to it, and they
                // are painted once after all series and scroll markers, so they sit on top.
                settings.AdvancedLabelProperties = new AdvancedLabelRenderer();
                // The order array lists lines, then bars, then areas, so walking it backwards
                // paints areas first and lines last. gseriesnum counts in paint order, so a
                // region's data-serie value is its paint position, not the series index.
                for (int i = mixedProperties.SerieDrawingOrder.Length - 1, gseriesnum = 0; i >= 0; i--, ++gseriesnum)
                {
                    SerieProperites serie = mixedProperties.Series[mixedProperties.SerieDrawingOrder[i]];


                    canvas.StartRegion("chartSerie", new Dictionary<string, string>() { { "data-serie", gseriesnum.ToString() } }, true);
                    serie.Draw(settings, canvas, rect, eventManager);
                    canvas.EndRegion();
                }
                DrawScrollElements(canvas, rect);
                settings.AdvancedLabelProperties.Draw(canvas, rect, settings.ColorSpace);
            }
            else
            {   // w przypadku jeśli nie ma danych należy przygotować kolory
                settings.ColorSpace.PrepareColorTable();
            }

            return eventManager;
        }

        /// <summary>
        /// Paints a translucent tomato tab, a strip about 16 px wide with rounded ends, inside the
        /// left edge when the category axis is scrolled past its start, and inside the right edge
        /// when fewer categories are visible than the data holds.
        /// </summary>
        private void DrawScrollElements(MetaGraphics canvas, RectangleF rect)
        {
            Brush brush = new SolidBrush(Color.FromArgb(100, Color.Tomato));
            if (settings.CategoryAxis.ScrollPosition > 0)
            {
                canvas.GraphicsPathCreate();
                canvas.GraphicsPathAddArc(new RectangleF(rect.Left - 17, rect.Top, 32, 64), -90, 90);
                canvas.GraphicsPathAddLine(rect.Left + 15, rect.Top + 32, rect.Left + 15, rect.Bottom - 32);
                canvas.GraphicsPathAddArc(new RectangleF(rect.Left - 17, rect.Bottom - 64, 32, 64), 0, 90);
                canvas.FillPath(brush);
            }

            if (settings.CategoryAxis.VisibleCategory < dataModel.CategoryCount)
            {
                canvas.GraphicsPathCreate();
                canvas.GraphicsPathAddArc(new RectangleF(rect.Right - 15, rect.Top, 32, 64), -90, -90);
                canvas.GraphicsPathAddLine(rect.Right - 15, rect.Top + 32, rect.Right - 15, rect.Bottom - 32);
                canvas.GraphicsPathAddArc(new RectangleF(rect.Right - 15, rect.Bottom - 64, 32, 64), -180, -90);
                canvas.FillPath(brush);
            }
            brush.Dispose();
        }

        /// <summary>
        /// Sets the category distance on the category axis and each series' width and offset inside
        /// a slot. Bars with a positive Width keep it; the rest share what is left after the
        /// category gap, every bar gap and the fixed widths. Example: rect.Width 414, CategoryGap 4
        /// and 10 categories give distance 41; two bars with gap 2 and no Width give barsgaps 8,
        /// size 16 and additionalWidth 1. pointShift starts at 2, so the first bar gets offset 4
        /// and width 17, the second offset 23 and width 16.
        /// </summary>
        private void CalculateCategorySize(MetaGraphics canvas, RectangleF rect)
        {
            int MinSize = settings.MixedProperties.MinimalBarSize;
            // Despite the name this is a lower bound for the distance: the measured minimal
            // category width, raised to at least MinimalBarSize.
            int MaxSize = (int)settings.CategoryAxis.MeasureCategoryMinSize(canvas, settings).Width;
            if (MaxSize < MinSize)//najmniejsza odległość pomiędzy punktami na osi category
            {
                MaxSize = MinSize;
            }

            int barscount = 0;
            int barsfixedsize = 0;
            int barsgaps = mixedProperties.CategoryGap;
            // Series are taken by index, not drawing order; the loop only counts bars and totals
            // the space they cannot share.
            for (int r = 0; r < mixedProperties.SerieDrawingOrder.Length; r++)
            {
                SerieProperites serie = mixedProperties.Series[r];
                if (serie.Type == ChartSeriesTypeEnum.Bar)
                {
                    ++barscount;
                    barsgaps += serie.calculatedGap;
                    if (serie.Width > 0)
                    {
                        barsgaps += serie.Width;
                    }
                    else
                    {
                        ++barsfixedsize;
                    }
                }
            }
            int distance = (int)Math.Floor((rect.Width - mixedProperties.CategoryGap) / dataModel.CategoryCount);
            if (distance < MaxSize)
            {
                distance = MaxSize;
            }

            int dynamicBarSize = (barsfixedsize > 0 ? (distance - barsgaps) / barsfixedsize : 0);
            // The upper cap is applied before the lower one, so MinimalBarSize wins when it
            // exceeds MaximalBarSize.
            if (dynamicBarSize > settings.MixedProperties.MaximalBarSize)
            {
                dynamicBarSize = settings.MixedProperties.MaximalBarSize;
            }
            if (dynamicBarSize < MinSize)
            {
                dynamicBarSize = MinSize;
            }
            //poprawka jeśli punkty się bardzo zbliżają
            if (distance < (barsgaps + barsfixedsize * dynamicBarSize))
            {
                distance = barsgaps + barsfixedsize * dynamicBarSize;
            }

            settings.CategoryAxis.Distance = distance;
            // Pixels left over in the slot; half of them plus half the category gap go before the
            // first bar, which centres the bar group.
            int additionalWidth = distance - barsgaps - barsfixedsize * dynamicBarSize;
            float pointShift = (int)((additionalWidth + mixedProperties.CategoryGap) * 0.5f);
            for (int i = 0; i < mixedProperties.SerieDrawingOrder.Length; i++)
            {
                SerieProperites serie = mixedProperties.Series[i];
                if (serie.Type == ChartSeriesTypeEnum.Bar)
                {
                    if (serie.Width > 0)
                    {
                        serie.calculatedWidth = serie.Width;
                    }
                    else
                    {
                        // Each shared-size bar takes one extra pixel while leftover remains, in
                        // index order; the post-decrement tests the value before it drops.
                        serie.calculatedWidth = dynamicBarSize +(additionalWidth-- >0 ? 1 : 0);
                    }
    
                    pointShift += serie.calculatedGap;
                    serie.calculatedOffset = pointShift;
                    pointShift += serie.calculatedWidth;
                }
                else
                {
                    // Non-bar series span the whole slot from its start.
                    serie.calculatedOffset = 0;
                    serie.calculatedWidth = distance;
                }
            }
        }
    }
}
