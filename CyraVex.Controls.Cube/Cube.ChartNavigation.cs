/*
 * Builds a chart model from the cube's numeric measures and configures the renderer for mixed,
 * bubble and pie charts. It also turns chart selections into dimension or row filters, and handles
 * mouse input for range selection and for the bottom-left manipulator. Refresh(true) runs
 * ModelRefresh, which collects the numeric measure columns, calls RecalculateRanges and then sets
 * per-chart renderer properties. On the selection side, ChartMouseDown opens chartMouseRegion, and
 * FinishRangeSelection gathers the renderer event items it hits into the sorted
 * chartSelectedElementList. DoNavigation then applies filters from that list, calls Recalculate
 * and clears the selection. The methods share eventManager, navigationTable, vColumnScroll,
 * bitFlag, ScrollState and the selection fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Renderer.Chart;

using CyraVex.DataEngine;

using CyraVex.Rendering;

using CyraVex.Resources;
using ColumnBase = CyraVex.DataEngine.ColumnBase;

using CyraVex.Renderer.Chart.Base;
using CyraVex.Renderer.Chart.Mixed;

using System.Reflection.Emit;

namespace CyraVex.Controls.Cube
{
#region Lexical and misc

	public partial class Cube: Control, IChartDataModel, IChartLevelOrder
	{
        /// <summary>
        /// Runs in two passes over the measures. The first pass counts the double or decimal
        /// measures so the array can be sized. The second pass fills the array, and it also
        /// requires DataType to be double or decimal. SeriesCount is therefore the count left by
        /// the second pass, and the array keeps the size from the first. Each series index used
        /// below (numericMinValue, numericMaxValue, renderer series) indexes into
        /// numericMeasureColumn.
        /// </summary>
        private void ModelRefresh()
        {
            numericMeasureCount = 0;
            for (int i = 0; i < cubeDocument.measureCount; i++)
            {
                ColumnBase.ExternalTypeEnum externalType = cubeDocument.cubeColumn[cubeDocument.measureColumn[i]].Column.ExternalType;
                if (externalType == ColumnBase.ExternalTypeEnum.typeDouble || externalType == ColumnBase.ExternalTypeEnum.typeDecimal)
                {
                    numericMeasureCount++;
                }
            }

            // With no numeric measures the method returns before allocating and before
            // RecalculateRanges. numericMeasureColumn and all renderer settings keep their
            // previous values, and SeriesCount stays 0, so Refresh returns -1.
            if (numericMeasureCount <= 0)
            {
                return;
            }

            numericMeasureColumn = new CubeColumn[numericMeasureCount];

            // The counter is reset so that it serves as the write index into the new array.
            numericMeasureCount = 0;
            for (int i = 0; i < cubeDocument.measureCount; i++)
            {
                ColumnBase column = cubeDocument.cubeColumn[cubeDocument.measureColumn[i]].Column;
                ColumnBase.ExternalTypeEnum externalType = column.ExternalType;
                if (externalType == ColumnBase.ExternalTypeEnum.typeDouble || externalType == ColumnBase.ExternalTypeEnum.typeDecimal)
                {
                    ColumnBase.ColumnType dataType = column.DataType;
                    if (dataType == ColumnBase.ColumnType.type_Double || dataType == ColumnBase.ColumnType.type_Decimal)
                    numericMeasureColumn[numericMeasureCount++] = cubeDocument.cubeColumn[cubeDocument.measureColumn[i]];
                }
            }

            // Called only after numericMeasureColumn is filled, and before the chart branches
            // below read numericMinValue and numericMaxValue by series index.
            RecalculateRanges();

            bool viewLabels = cubeDocument.ViewLabels;
            switch (renderer.ChartType)
            {
                case BasicChart.ChartTypeEnum.Mixed:
                {
                    renderer.MixedProperties.MaximalBarSize = 150;
                    renderer.CategoryAxis.EvenBackColorFade = cubeDocument.EvenOddFields ? 0.94f : 1f;

                    // Existing series property entries are kept and only the missing ones get
                    // defaults. Shapes cycle through 1 to 9 and colors come from
                    // ColorSpace.ColorTable. For example, with 3 entries and SeriesCount 5,
                    // entries are added for i = 3 and 4 with shapes 4 and 5.
                    if(SeriesCount > (renderer.MixedProperties.Series.Count))
                    {
                        for(int i = renderer.MixedProperties.Series.Count; i < SeriesCount; i++)
                        {
                            SerieProperites sP = new SerieProperites();
                            sP.Shape = (i % 9) + 1;
                            sP.Color = ColorSpace.ColorTable(i);
                            renderer.MixedProperties.Series.Add(sP);
                        }
                    }
                    else
                    {
                        // When the counts are equal, RemoveRange gets a count of 0 and removes
                        // nothing, so this branch also covers the equal case.
                        renderer.MixedProperties.Series.RemoveRange(SeriesCount, (renderer.MixedProperties.Series.Count - SeriesCount));
                    }

                    // aligner is the factor by which a candidate axis range may be exceeded before
                    // a series needs its own axis; it doubles on every retry. aligner2 is the
                    // padding fraction added around each series range: 0.5 percent, or 5 percent
                    // for bar types.
                    float aligner = 10f;
                    float aligner2 = 0.005f;

                    // The series type is read from the bits of ControlType above the low byte.
                    // DoNavigation reads the chart type from the low byte.
                    var seriesType = (ChartSeriesTypeEnum)(ControlType >> 8);
                    if (seriesType == ChartSeriesTypeEnum.Bar || seriesType == ChartSeriesTypeEnum.BarClustered)
                    {
                        aligner2 = 0.05f;
                    }

                    // Series are visited in the order produced by CompareSeries. Earlier series
                    // create axes first, and later ones try to join those axes.
                    int [] y = new int[SeriesCount];

                    for(int i = 0; i < SeriesCount; i++)
                    {
                        y[i] = i;
                    }

                    Array.Sort<int>(y, CompareSeries);

                    List<YAxisProperties> yScales = renderer.MixedProperties.Axis;

                    // Each pass rebuilds the axis list from scratch. If more axes result than
                    // allowed, the pass repeats with a doubled aligner so that more series can
                    // share an axis.
                    do
                    {
                        yScales.Clear();
                        for(int i = 0; i < SeriesCount; i++)
                        {
                            int serie = y[i];
                            var serieP = renderer.MixedProperties.Series[serie];
                            serieP.Type = seriesType;
                            // Shows absolute values when there are no details. Otherwise it shows
                            // relative values if the document asks for them, and both kinds if it
                            // does not.
                            serieP.ShowDetail = DetailsCount == 0 ? SerieValueEnum.Absolute : cubeDocument.RelativeValues ? SerieValueEnum.Relative : SerieValueEnum.Both;
                            // Labels appear only while ScrollState is at most 1, that is, while no
                            // manipulator drag is in progress.
                            serieP.Labels = viewLabels && ScrollState <= 1 ? LabelPresentationEnum.Show : LabelPresentationEnum.Hide;
                            serieP.LabelsFormat = numericMeasureColumn[serie].Format;

                            // A maximum of double.MinValue marks a series with no values. Such a
                            // series is not placed on any axis, and its AxisNumber is left
                            // unchanged.
                            if (numericMaxValue[serie] != double.MinValue) 
                            {
                                int spot = -1;
                                YAxisProperties actualAxis = null;
                                for(int j = 0; j < yScales.Count; j++)
                                {
                                    // The merged range spans this series together with axis j. For
                                    // example, axis 0..100 with series 50..900 gives a merged
                                    // range of 900. At aligner 10 the limit is 1000, so the series
                                    // joins that axis. A series of 0..5000 would not.
                                    var rangeMax = numericMaxValue[serie] > yScales[j].MaxValue ? numericMaxValue[serie] : yScales[j].MaxValue;
                                    var rangeMin = (numericMinValue[serie] < yScales[j].MinValue ? numericMinValue[serie] : yScales[j].MinValue);

                                    var currentRange = (rangeMax - rangeMin);
                                    var yRange = yScales[j].MaxValue - yScales[j].MinValue;



                                    // A zero-height axis gives no usable scale, so 5 percent of
                                    // the series' min+max is used instead, taken as an absolute
                                    // value. For example, series 40..60 gives 5.
                                    if(yRange == 0)
                                    {
                                        yRange = (float)((numericMinValue[serie] + numericMaxValue[serie]) * 0.05);
                                        if(yRange < 0)
                                        {
                                            yRange = -yRange;
                                        }
                                    }


                                    
                                    if( (yRange * aligner) >= currentRange)
                                    {
                                        spot = j;
                                        actualAxis = yScales[j];
                                        break;
                                    }
                                }
                                // No existing axis could take the series, so a new one is appended
                                // with 8 major ticks and used at the last index.
                                if(actualAxis == null)
                                {
                                    actualAxis = new YAxisProperties();
                                    actualAxis.MajorTicks = 8;
                                    yScales.Add(actualAxis);
                                    spot = yScales.Count - 1;
                                }
                                serieP.AxisNumber = spot;
                                
                                // float.MinValue on an axis means its bounds are not set yet.
                                // Padding moves the bounds outward whatever their sign. With
                                // aligner2 0.005, a minimum of 200 becomes 199, a minimum of -200
                                // becomes -201, and a maximum of 1000 becomes 1005.
                                if(actualAxis.MinValue == float.MinValue || numericMinValue[serie] < actualAxis.MinValue)
                                {
                                    actualAxis.MinValue = (float)(numericMinValue[serie] * (1f - (aligner2* (numericMinValue[serie] >= 0 ? 1 : -1))));
                                }
                                if(actualAxis.MaxValue == float.MinValue || numericMaxValue[serie] > actualAxis.MaxValue)
                                {
                                    actualAxis.MaxValue = (float)(numericMaxValue[serie] * (1f + ( aligner2* (numericMaxValue[serie] >= 0 ?  1 : -1))));
                                }
                                // Axes whose padded maximum exceeds 1000 get a thousands-separated
                                // integer format.
                                if(actualAxis.MaxValue > 1000)
                                {
                                    actualAxis.Format = "#,0";
                                }
                            }
                        }
                        // The factor grows 10, 20, 40 and so on. The loop ends once there are at
                        // most 3 axes, or 1 when EnforceSingleAxis is set.
                        aligner *= 2f;
                    }
                    while(yScales.Count > (cubeDocument.EnforceSingleAxis ? 1 : 3));

                    // Set to 0 for every series type except Bar, which gets float.MinValue.
                    renderer.MixedProperties.EnforceValueOnAxis = (seriesType != ChartSeriesTypeEnum.Bar ? 0 : float.MinValue);

                    for(int i = 0; i < yScales.Count; i++)
                    {
                        yScales[i].LabelAlignment = false;                        
                        // Relative values on non-bar series use a fixed alignment of 10. Otherwise
                        // the alignment comes from the axis span computed above, so this must run
                        // before the bounds are reset.
                        yScales[i].ValueAlignment = ((cubeDocument.RelativeValues && seriesType != ChartSeriesTypeEnum.Bar) ? 10f : 
                            AlignValue(yScales[i].MaxValue - yScales[i].MinValue));
                        // Once their span has been used for alignment, the bounds go back to the
                        // float.MinValue marker, so no fixed min or max is left on the axes.
                        yScales[i].MinValue = yScales[i].MaxValue = float.MinValue;
                    }

                    break;
                }
                // The X axis is taken from the first numeric measure. The Y axis comes from the
                // second measure, or again from the first when only one exists.
                case BasicChart.ChartTypeEnum.Bubble:
                {
                    renderer.XAxis.Title = GetSerie(0);
                    renderer.XAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Middle;
                    renderer.XAxis.Format = numericMeasureColumn[0].Format;
                    renderer.XAxis.LabelAlignment = false;

                    bool linkDetails = false;
                    // Details are linked only when details exist and some vertical column refers
                    // to a DimensionSpace with Dimension 0.
                    if(DetailsCount > 0)
                    {
                        for(int i = 0; i < cubeDocument.verticalCount; i++)
                        {
                            DimensionSpace dimensionSpace = cubeDocument.cubeColumn[cubeDocument.verticalColumn[i]].Column.ReferenceSpace as DimensionSpace;
                            if(dimensionSpace != null && dimensionSpace.Dimension == 0)
                            {
                                linkDetails = true;
                            }
                        }
                    }
                    renderer.BubbleProperties.LinkDetails = linkDetails;

                    // A MinValue of float.MinValue means no zoom range was set by
                    // FilterRangeForBubble, so the alignment comes from the data span, with 1 used
                    // for a zero span. When a zoom range exists, it supplies the span instead.
                    if(renderer.XAxis.MinValue == float.MinValue)
                    {
                        double x = numericMaxValue[0] - numericMinValue[0];
                        renderer.XAxis.ValueAlignment = x == 0 ? 1f : AlignValue(x);
                        renderer.BubbleProperties.AxisCorrection = BubbleProperties.AxiscorrectionEnum.AxisAll;
                    }
                    else
                    {
                        renderer.XAxis.ValueAlignment = AlignValue(renderer.XAxis.MaxValue - renderer.XAxis.MinValue);
                        renderer.BubbleProperties.AxisCorrection = BubbleProperties.AxiscorrectionEnum.None;
                    }

                    int serieIndex = 1 < SeriesCount ? 1 : 0;
                    renderer.YAxis.Title = GetSerie(serieIndex);
                    renderer.YAxis.TitlePlacement = AxisProperties.AxisPlacementEnum.Middle;
                    renderer.YAxis.Format = numericMeasureColumn[serieIndex].Format;
                    renderer.YAxis.LabelAlignment = false;
                    // The Y axis sets AxisCorrection after the X axis does, so the Y branch
                    // decides the final value.
                    if(renderer.YAxis.MinValue == float.MinValue)
                    {
                        double x = numericMaxValue[serieIndex] - numericMinValue[serieIndex];
                        renderer.YAxis.ValueAlignment = x == 0 ? 1f : AlignValue(x);
                        renderer.BubbleProperties.AxisCorrection = BubbleProperties.AxiscorrectionEnum.AxisAll;
                    }
                    else
                    {
                        renderer.YAxis.ValueAlignment = AlignValue(renderer.YAxis.MaxValue - renderer.YAxis.MinValue);
                        renderer.BubbleProperties.AxisCorrection = BubbleProperties.AxiscorrectionEnum.None;
                    }

                    renderer.BubbleProperties.Labels.LabelMode = viewLabels ? ChartLabelBase.LabelModeEnum.Transparent : ChartLabelBase.LabelModeEnum.None;
                    break;
                }
                // Pie labels take the format of the first numeric measure and show either relative
                // or absolute values, following the document setting.
                case BasicChart.ChartTypeEnum.Pie:
                {
                    renderer.PieProperties.Displacement = 0.08f;
                    renderer.PieProperties.SliceRelativeHeight = 0.08f;
                    renderer.PointLabelProperties.Visible = viewLabels;
                    renderer.PointLabelProperties.ValueType = cubeDocument.RelativeValues ? 
                        PointLabelPropertiesEnum.Relative : PointLabelPropertiesEnum.Absolute;
                    renderer.PointLabelProperties.SliceLabel = SliceLabelEnum.Label;
                    renderer.PointLabelProperties.Format = numericMeasureColumn[0].Format;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns 1 when at least one numeric series exists and -1 otherwise. Without
        /// forceRefresh, it reports the result of the last ModelRefresh.
        /// </summary>
        public int Refresh(bool forceRefresh)
        {
            if(forceRefresh)
            {
                ModelRefresh();
            }
            return SeriesCount > 0 ? 1 : -1;
        }

        public int SeriesCount
        {
            get
            {
                return numericMeasureCount;
            }
        }

        /// <summary>
        /// Adds one dimension-filter navigation entry holding every horizontal level from 0 to
        /// maximalHorizontal inclusive that refers to a DimensionSpace.
        /// </summary>
        void FilterByDimension()
        {
            CubeNavigatorItem item = new CubeNavigatorItem(CubeNavigatorItemEnum.DimensionFilter);
            for(int x = 0; x <= maximalHorizontal; x++)
            {
                DimensionSpace dimensionSpace = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[x]].Column.ReferenceSpace as DimensionSpace;
                if(dimensionSpace != null)
                {
                    item.Add(dimensionSpace);
                }
            }

            AddNavigation(item);
        }

        /// <summary>
        /// Records a row-filter navigation entry for currentMeasure before the row bits are
        /// changed.
        /// </summary>
        void FilterByRow()
        {
            CubeNavigatorItem item = new CubeNavigatorItem(CubeNavigatorItemEnum.RowFilter);
            item.Add(currentMeasure);
            AddNavigation(item);
        }

        /// <summary>
        /// rEvent.Number is the horizontal level and rEvent.Category the visible position. Each
        /// level's space and integerData are resolved on first use and cached per level. For a
        /// positive selection, every member of a newly met level is first set to state 1 and the
        /// selected members are then set to 0. A negative selection sets only the selected members
        /// to 1.
        /// </summary>
        bool FilterPerformanceMapByDimensions(bool negativeSelection)
        {
            CubeNavigatorItem item = new CubeNavigatorItem(CubeNavigatorItemEnum.DimensionFilter);
            int sr = negativeSelection ? 1 : 0;

            DimensionSpace[] spaceArray = new DimensionSpace[maximalHorizontal + 1];
            int[][] indexArray = new int[maximalHorizontal + 1][];

            int lastArrayId = -1;
            int[] actualArray = null;
            DimensionSpace actualSpace = null;

            foreach(int x in chartSelectedElementList)
            {
                RendererEventItem rEvent = eventManager.Items[x];
                if(lastArrayId != rEvent.Number)
                {
                    lastArrayId = rEvent.Number;
                    actualSpace = spaceArray[lastArrayId];
                    actualArray = indexArray[lastArrayId];
                    if(actualSpace == null)
                    {
                        ColumnBase column = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[lastArrayId]].Column;
                        actualSpace = spaceArray[lastArrayId] = column.ReferenceSpace as DimensionSpace;
                        actualArray = indexArray[lastArrayId] = column.integerData;
                        if(actualSpace != null)
                        {
                            item.Add(actualSpace);
                        }
                        if(!negativeSelection)
                        {
                            for(int y = 0; y < actualSpace.LoadedRows; y++)
                            {
                                actualSpace.SetDisableState(y, 1);
                            }
                        }
                    }
                }
                if(actualSpace != null)
                {
                    // vColumnScroll turns the category into a row position, and integerData turns
                    // that row into the member index within the dimension.
                    actualSpace.SetDisableState(actualArray[vColumnScroll[rEvent.Category]], sr);
                }
            }

            AddNavigation(item);
            return true;
        }

        /// <summary>
        /// filterBuffer holds one byte per visible category. For a positive selection every byte
        /// starts at 1 and selected categories become 0; a negative selection marks only the
        /// selected ones with 1. Rows whose category byte ends at 1 get their bit set in RowFilter.
        /// </summary>
        bool FilterPerformanceMapByRows(bool negativeSelection)
        {
            FilterByRow();

            byte[] filterBuffer = new byte[vScrollCount];

            byte sp = 1;
            if(!negativeSelection)
            {
                sp = 0;
                for(int i = 0; i < filterBuffer.Length; i++)
                {
                    filterBuffer[i] = 1;
                }
            }

            foreach(int x in chartSelectedElementList)
            {
                RendererEventItem rEvent = eventManager.Items[x];

                int actualIndex = vColumnScroll[rEvent.Category];
                // Accepts the event only when its level's flag pattern matches the upper half of
                // navigationTable. For example, bitFlag 4 gives af 3 and a mask of 7, so those
                // three bits of cFlag must read 011.
                int cFlag = (navigationTable[actualIndex] >> 16);
                int axisFlags = bitFlag[rEvent.Number];
                int af = axisFlags - 1;
                axisFlags += af;
                if((cFlag & axisFlags) == af)
                {
                    filterBuffer[rEvent.Category] = sp;
                }
            }

            if(currentMeasure.RowFilter == null)
            {
                // RowFilter holds one bit per loaded row, in LoadedRows/8 + 1 bytes; for example,
                // 20 rows need 3 bytes. It is created only once, and bits are ORed in, so earlier
                // filter bits remain.
                int r = (currentMeasure.LoadedRows >> 3) + 1;
                currentMeasure.RowFilter = new byte[r];
            }
            
            byte[] response = currentMeasure.RowFilter;
            int enabledRows = currentMeasure.EnabledRows;
            int[] index = currentMeasure.Index;
            for(int i = 0; i < enabledRows; i++)
            {
                int x = index[i];
                if(filterBuffer[vUniqueScroll[x]] == 1)
                {
                    // Row x uses bit x&7 of byte x>>3. For example, row 13 is bit 5 of byte 1.
                    int m = x & 0x7;
                    response[x >> 3] |= (byte)(1 << m);
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves the space and integerData of every level up front. For each selected event, it
        /// walks the levels from 0 and updates the member at that row. The walk stops after the
        /// first level whose flag bits are not all set in the entry, so level 0 is always
        /// processed.
        /// </summary>
        bool FilterBubbleByDimensions(bool negativeSelection)
        {
            FilterByDimension();
            DimensionSpace[] spaceArray = new DimensionSpace[maximalHorizontal + 1];
            int[][] indexArray = new int[maximalHorizontal + 1][];

            for(int i = 0; i <= maximalHorizontal; i++)
            {
                ColumnBase column = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[i]].Column;
                spaceArray[i] = column.ReferenceSpace as DimensionSpace;
                indexArray[i] = column.integerData;
            }

            int sr = 1;
            if(!negativeSelection)
            {
                for(int i = 0; i <= maximalHorizontal; i++)
                {
                    DimensionSpace space = spaceArray[i];
                    if(space != null)
                    {
                        for(int y = 0; y < space.LoadedRows; y++)
                        {
                            space.SetDisableState(y, 1);
                        }
                    }                        
                }
                sr = 0;
            }

            foreach(int x in chartSelectedElementList)
            {
                RendererEventItem rEvent = eventManager.Items[x];

                int actualIndex = vColumnScroll[rEvent.Category];

                for(int i = 0; i <= maximalHorizontal; i++)
                {

                    // The level's mask sits in the upper half of navigationTable. For example,
                    // bitFlag 4 gives 3 shifted left by 16.
                    int cFlag = (bitFlag[i] - 1) << 16;

                    if(spaceArray[i] != null)
                    {
                        spaceArray[i].SetDisableState(indexArray[i][actualIndex], sr);                       
                    }

                    if((navigationTable[actualIndex] & cFlag) != cFlag)
                    {
                        break;
                    }
                } 
            }

            return true;

        }

        /// <summary>
        /// Works like the performance-map row filter, but every selected event marks its category
        /// with no flag test. DoNavigation uses it for mixed charts as well.
        /// </summary>
        bool FilterBubbleByRows(bool negativeSelection)
        {

            FilterByRow();

            byte[] filterBuffer = new byte[vScrollCount];

            byte sp = 1;
            if(!negativeSelection)
            {
                sp = 0;
                for(int i = 0; i < filterBuffer.Length; i++)
                {
                    filterBuffer[i] = 1;
                }
            }
           
            foreach(int x in chartSelectedElementList)
            {
                RendererEventItem rEvent = eventManager.Items[x];
                filterBuffer[rEvent.Category] = sp;                   
            }

            if(currentMeasure.RowFilter == null)
            {
                int x = (currentMeasure.LoadedRows >> 3) + 1;
                currentMeasure.RowFilter = new byte[x];
            }

            byte[] response = currentMeasure.RowFilter;
            int enabledRows = currentMeasure.EnabledRows;
            int[] index = currentMeasure.Index;
            for(int i = 0; i < enabledRows; i++)
            {
                int x = index[i];
                if(filterBuffer[vUniqueScroll[x]] == 1)
                {
                    int m = x & 0x7;
                    response[x >> 3] |= (byte)(1 << m);
                }
            }

            return true;
        }

        /// <summary>
        /// Maps the pixel zoom rectangle to axis values in proportion to the background rectangle,
        /// which is event item 0. Y is inverted because screen y grows downward, so the rectangle's
        /// bottom gives MinValue. For example, with a background from x 100 to 500 and an axis from
        /// 0 to 200, a left edge at 200 gives 50.
        /// </summary>
        void FilterRangeForBubble(RectangleF zoomRect)
        {
            RendererEventItem rEvent = eventManager.Items[0];
            if(rEvent.Type == RendererEventItemEnum.Background)
            {
                RectangleF bRect = rEvent.Rect;

                double range = (renderer.XAxis.Settings.StopValue - renderer.XAxis.Settings.StartValue);
                renderer.XAxis.MinValue = (float)(renderer.XAxis.Settings.StartValue + ((zoomRect.Left - bRect.Left) * range)/(bRect.Right - bRect.Left));
                renderer.XAxis.MaxValue = (float)(renderer.XAxis.Settings.StartValue + ((zoomRect.Right - bRect.Left) * range)/(bRect.Right - bRect.Left));

                range = (renderer.YAxis.Settings.StopValue - renderer.YAxis.Settings.StartValue);
                renderer.YAxis.MinValue = (float)(renderer.YAxis.Settings.StartValue + ((bRect.Bottom - zoomRect.Bottom) * range)/(bRect.Bottom - bRect.Top));
                renderer.YAxis.MaxValue = (float)(renderer.YAxis.Settings.StartValue + ((bRect.Bottom - zoomRect.Top) * range)/(bRect.Bottom - bRect.Top));
            }
        }

        /// <summary>
        /// Bit 0 selects a negative selection and the remaining bits give the mode: 0 is
        /// dimensions, 1 is rows, 2 is bubble zoom. For example, 3 means a negative row filter and
        /// 4 means a zoom. Combinations with no case leave navigateResponse false but still
        /// recalculate.
        /// </summary>
        internal void DoNavigation(int navigationMode)
        {
            bool negativeSelection = (navigationMode & 1) > 0;
            navigationMode = (navigationMode >> 1);

            bool navigateResponse = false;

            switch((BasicChart.ChartTypeEnum)(ControlType & 0xff))
            {
                case BasicChart.ChartTypeEnum.PerformanceMap:
                {
                    switch(navigationMode)
                    {
                        case 0:
                        {
                            navigateResponse = FilterPerformanceMapByDimensions(negativeSelection);
                            break;
                        }
                        case 1:
                        {
                            navigateResponse = FilterPerformanceMapByRows(negativeSelection);
                            break;
                        }
                    }
                    break;
                }
                case BasicChart.ChartTypeEnum.Bubble:
                {
                    switch(navigationMode)
                    {
                        case 0:
                        {
                            navigateResponse = FilterBubbleByDimensions(negativeSelection);
                            break;
                        }
                        case 1:
                        {
                            navigateResponse = FilterBubbleByRows(negativeSelection);
                            break;
                        }
                        case 2:
                        {
                            // The zoom only changes axis bounds, so it returns before Recalculate
                            // and only resets the drag and the selection.
                            FilterRangeForBubble(chartMouseRegion);
                            IsChartIncorrect = true;
                            chartMouseStartX = -1;
                            chartSelectedElementList.Clear();
                            Parent.Refresh();
                            return;
                        }
                    }
                    break;
                }
                case BasicChart.ChartTypeEnum.Mixed:
                {
                    switch(navigationMode)
                    {
                        case 1:
                        {
                            navigateResponse = FilterBubbleByRows(negativeSelection);
                            break;
                        }
                    }
                    break;
                }
            }

            // After any filter, the chart is marked incorrect and recalculated. chartMouseStartX
            // is set to -1, the selection is cleared and the parent is repainted.
            IsChartIncorrect = true;

            Recalculate(cubeDocument.horizontalCount, cubeDocument.verticalCount, navigateResponse);
            chartMouseStartX = -1;
            chartSelectedElementList.Clear();
            Parent.Refresh();
        }

        /// <summary>
        /// Collects Ratio items that intersect the region and whose level bit is clear in the upper
        /// half of navigationTable. An item already selected is removed, and any other is returned
        /// to be added, so a repeated drag toggles. BinarySearch relies on chartSelectedElementList
        /// being sorted.
        /// </summary>
        List<int> FinishPerformanceMap()
        {
            int lastArrayId = -1;
            DimensionSpace actualSpace = null;

            List<int> addList = new List<int>();

            for(int i = 0; i < eventManager.Items.Count;i++)
            {
                var rEvent = eventManager.Items[i];
                if(rEvent.Type == RendererEventItemEnum.Ratio && rEvent.Rect.IntersectsWith(chartMouseRegion))
                {
                    if(lastArrayId != rEvent.Number)
                    {
                        lastArrayId = rEvent.Number;
                        ColumnBase column = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[lastArrayId]].Column;
                        actualSpace = column.ReferenceSpace as DimensionSpace;
                    }
                    if(actualSpace != null)
                    {
                        int t = vColumnScroll[rEvent.Category];
                        if((navigationTable[t] >> 16 & bitFlag[rEvent.Number]) == 0)
                        {
                            int m = chartSelectedElementList.BinarySearch(i);
                            if(m >= 0)
                            {
                                chartSelectedElementList.RemoveAt(m);
                            }
                            else
                            {
                                addList.Add(i);
                            }
                        }
                    }
                }
            }

            return addList;
        }

        /// <summary>
        /// An item counts as hit when its center lies inside the region. This collector only adds
        /// and never removes already-selected items.
        /// </summary>
        List<int> FinishBCM()
        {
            List<int> addList = new List<int>();
            for(int i = 0; i < eventManager.Items.Count;i++)
            {
                RendererEventItem rEvent = eventManager.Items[i];
                if(rEvent.Type == RendererEventItemEnum.Ratio)
                {
                    PointF pos = new PointF(rEvent.Rect.X + (rEvent.Rect.Width * 0.5f),  rEvent.Rect.Y + (rEvent.Rect.Height * 0.5f));
                    if(chartMouseRegion.Contains(pos))
                    {
                        addList.Add(i);
                    }
                }
            }
            return addList;
        }

        /// <summary>
        /// The first pass collects the categories of Ratio items that overlap the region
        /// horizontally and whose top lies within it. The second pass toggles every Ratio item in
        /// those categories, so hitting one bar selects its whole category.
        /// </summary>
        List<int> FinishColumnChart()
        {
            HashSet<int> chartRanges = new HashSet<int>();

            // A region at most 4 pixels high is treated as a click, so any item whose top is at or
            // above the region's bottom qualifies.
            float top = chartMouseRegion.Height <= 4f ? 0f : chartMouseRegion.Top;

            for(int i = 0; i < eventManager.Items.Count;i++)
            {
                RendererEventItem rEvent = eventManager.Items[i];
                if(rEvent.Type == RendererEventItemEnum.Ratio)                
                {
                    if((rEvent.Rect.Right > chartMouseRegion.Left) && (rEvent.Rect.Left < chartMouseRegion.Right) && 
                        rEvent.Rect.Top >= top && rEvent.Rect.Top <= chartMouseRegion.Bottom)
                    {
                        if (!chartRanges.Contains(rEvent.Category))
                            chartRanges.Add(rEvent.Category);
                    }
                }
            }

            List<int> addList = new List<int>();
            for (int i = 0; i < eventManager.Items.Count; i++)
            {
                RendererEventItem rEvent = eventManager.Items[i];
                if (rEvent.Type == RendererEventItemEnum.Ratio && chartRanges.Contains(rEvent.Category))
                {
                    var m = chartSelectedElementList.BinarySearch(i);
                    if (m >= 0)
                    {
                        chartSelectedElementList.RemoveAt(m);
                    }
                    else
                    {
                        addList.Add(i);
                    }
                }
            }

            return addList;

        }

        

        /// <summary>
        /// Without Ctrl the previous selection is replaced; with Ctrl it is extended or toggled.
        /// </summary>
        void FinishRangeSelection()
        {
            if((ModifierKeys & Keys.Control) != Keys.Control)
            {
                chartSelectedElementList.Clear();
            }

            // Inflating by 1 on each side turns the 1x1 region from ChartMouseDown into 3x3, so a
            // plain click still hits nearby items.
            chartMouseRegion.Inflate(1f, 1f);

            List<int> addList = null;
            switch(renderer.ChartType)
            {
                case BasicChart.ChartTypeEnum.PerformanceMap:
                {
                    addList = FinishPerformanceMap();
                    break;
                }
                case BasicChart.ChartTypeEnum.Bubble:
                {
                    addList = FinishBCM();
                    break;
                }
                case BasicChart.ChartTypeEnum.Mixed:
                {
                    addList = FinishColumnChart();
                    break;
                }
            }

            // Sorting after adding keeps the list ready for the BinarySearch calls in the
            // collectors.
            if(addList != null && addList.Count > 0)
            {
                chartSelectedElementList.AddRange(addList);
                chartSelectedElementList.Sort();
            }

            Invalidate();
        }


        /// <summary>
        /// A press in the bottom-left MANIPULATOR_SIZE square toggles ScrollState between 0 and 1.
        /// While the manipulator is shown, a press in the left 152 pixels near the bottom starts a
        /// drag: state 3 for the slider strip, or state 2 for the mixed-chart scroller above it.
        /// Returning true stops ChartMouseDown.
        /// </summary>
        bool OnSemiManipulatorDown(Point e)
        {
            if((e.X < MANIPULATOR_SIZE) && (e.Y > (Height - MANIPULATOR_SIZE)))
            {
                ScrollState = ScrollState > 0 ? 0 : 1;
                Invalidate();
                return true;
            }
            else if(ScrollState > 0)
            {
                switch(renderer.ChartType)
                {
                    case BasicChart.ChartTypeEnum.Bubble:
                    case BasicChart.ChartTypeEnum.PerformanceMap:
                    case BasicChart.ChartTypeEnum.Pie:
                    {
                        if((e.X <= 152) && (e.Y >= (Height - SLIDER_SIZE)))
                        {
                            ScrollState = 3;
                            return true;
                        }
                        break;
                    }
                    case BasicChart.ChartTypeEnum.Mixed:
                    {
                        if((e.X <= 152) && (e.Y >= (Height - SCROLLER_GAP - MAX_ROWS_COLUMNS)))
                        {
                            ScrollState = (e.Y >= Height - SLIDER_SIZE) ? 3 : 2;
                            IsChartIncorrect = true;
                            Invalidate();
                            return true;
                        }
                        break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only states 2 and 3 are drags, so other states are not handled here.
        /// </summary>
        bool OnSemiManipulatorMove(Point e)
        {
            if(ScrollState <= 1)
            {
                return false;
            }

            if(ScrollState == 2)
            {
                // These are the pointer offsets from the scroller center, with y flipped so that
                // up is positive.
                double x = (e.X - SCROLLER_RADIUS - SCROLLER_GAP);
                double y = (Height - SCROLLER_RADIUS - SCROLLER_GAP - e.Y);

                var d = Math.Sqrt(x*x + y*y);
                // Clamping d to at least 1 avoids dividing by zero at the center.
                if(d < 1)
                {
                    d = 1;
                }

                // Asin gives the angle from vertical, and the quadrant fixes below turn it into a
                // clockwise angle from the top in the range 0 to 2π.
                var t = Math.Asin(x / d);

                if (t > 0)
                {
                    if (y < 0)
                    {
                        t = Math.PI - t;
                    }
                }
                else
                {
                    t = y >= 0 ? 2f * Math.PI + t : Math.PI - t;
                }

                // Adding half a sector rounds to the nearest category. With 4 categories, pointing
                // straight right gives 3π/4 and index 1. Pointing just left of the top clamps to
                // 2π, gives index 4 and wraps to 0.
                t += Math.PI/vScrollCount;

                if(t > 2f * Math.PI)
                {
                    t = 2 * Math.PI;
                }

                int actualIndex = (int)Math.Floor((t * 0.5 * vScrollCount) / Math.PI);

                if(actualIndex >= vScrollCount)
                {
                    actualIndex = 0;
                }

                if(renderer.CategoryAxis.ScrollPosition != actualIndex)
                {
                    renderer.CategoryAxis.ScrollPosition = actualIndex;
                    IsChartIncorrect = true;
                    Invalidate();
                }
            }
            else
            {
                // In slider drag the slider follows the pointer's x, offset by 8 and SCROLLER_GAP.
                Slider = e.X - 8 - SCROLLER_GAP;
            }
            return true;
        }

        /// <summary>
        /// Any drag ends in state 1. Mixed charts are marked incorrect because their series labels
        /// are shown only when ScrollState is at most 1.
        /// </summary>
        bool OnSemiManipulatorUp(Point e)
        {
            if(ScrollState <= 1)
            {
                return false;
            }
            ScrollState = 1;
            if(renderer.ChartType == BasicChart.ChartTypeEnum.Mixed)
            {
                IsChartIncorrect = true;
                Invalidate();
            }
            return true;
        }

        /// <summary>
        /// Nothing happens until the renderer has produced event items, and manipulator presses
        /// take priority. A region starts only for the left button, or for any button on bubble
        /// charts. When item 0 is the background, the press must also fall inside it. DoNavigation
        /// resets chartMouseStartX to -1.
        /// </summary>
        void ChartMouseDown(MouseEventArgs e)
        {
            if (eventManager == null)
            {
                return;
            }
            if(OnSemiManipulatorDown(e.Location))
            {
                return;
            }
            if(e.Button == MouseButtons.Left || renderer.ChartType == BasicChart.ChartTypeEnum.Bubble)
            {
                RendererEventItem rEvent = eventManager.Items[0];
                if(!(rEvent.Type == RendererEventItemEnum.Background) || rEvent.Rect.Contains(e.Location))
                {
                    chartMouseActualX = chartMouseStartX = e.X;
                    chartMouseActualY = chartMouseStartY = e.Y;
                                
                    chartMouseRegion = new RectangleF(chartMouseStartX, chartMouseStartY, 1f, 1f);
                }
            }
        }

        #endregion
    }
}
