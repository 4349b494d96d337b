/*
 * Builds the chart side of the cube control: hover tooltips for mixed, bubble and performance-map
 * charts, mouse handling for drag regions, bubble-cross clicks and the right-click context menu,
 * plus chart export, write-only display toggles, an undo/redo list of navigation steps and cached
 * row brushes. ChartMouseMove and ChartMouseUp share the drag state (chartMouseStartX/Y,
 * chartMouseActualX/Y, chartMouseRegion) and the hit map held in eventManager, which renderer.Draw
 * replaces on each draw, including exports. ControlType packs the chart type in its low byte and
 * the series type in the bits above, and several methods branch on each part. Undo and redo move
 * one cursor through a fixed 16-slot list, and every recorded step is swapped for its CreateRedo
 * result as it is replayed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DalnoVo;
using CyraVex.Resources;

using CyraVex.Renderer.Chart;
using CyraVex.Renderer.Chart.Base;
using CyraVex.Renderer.Chart.Mixed;

using CyraVex.Rendering;
using CyraVex.Types;
using CyraVex.DataEngine;
using DalnoVo.Controls.Grid;

namespace CyraVex.Controls.Cube
{
    public partial class Cube : Control, IChartDataModel, IChartLevelOrder
    {
        /// <summary>
        /// Fills the tooltip for a hovered mixed-chart point: the title holds the series name and
        /// its value, the body lists the category labels and, when a detail index is present, one
        /// line per detail with its share of the point's value.
        /// </summary>
        private void ChartToolTipMixed(RendererEventItem item)
        {
            int n = item.Number;
            int cat = item.Category;
            int det = item.Detail;
            double value = GetData(n, cat);
            string format = numericMeasureColumn[n].Format;
            chartToolTip.ToolTipTitle = GetSerie(n) + " = " + value.ToString(format);
            string toolTip = GetCategory(0, cat);
            // Level 0 is always added, even when empty; deeper levels are added only when they
            // have text, so blank levels leave no empty lines.
            for (int i = 1; i < CategoryLevelCount; i++)
            {
                string s = GetCategory(i, cat);
                if (!string.IsNullOrEmpty(s))
                {
                    toolTip += "\n" + s;
                }
            }
            // The bits above the low byte of ControlType hold the series type; the low byte is the
            // chart type used elsewhere.
            ChartSeriesTypeEnum chartSeriesType = (ChartSeriesTypeEnum)(ControlType >> 8);
            if (det >= 0)
            {
                // With AverageOver_Total only the hovered detail is listed (range det..det+1);
                // every other series type lists details 0 to DetailsCount-1.
                int from = (chartSeriesType == ChartSeriesTypeEnum.AverageOver_Total) ? det : 0;
                int to = (chartSeriesType == ChartSeriesTypeEnum.AverageOver_Total) ? (det + 1) : DetailsCount;
                for (det = from; det < to; det++)
                {
                    double subValue = GetDetailData(n, cat, det);
                    // Details with no data (NaN) get no line.
                    if (!Double.IsNaN(subValue))
                    {
                        GetDetail(det);
                        // The share is the detail value over the point value, e.g. 50 of 200 gives
                        // " (25%)".
                        toolTip += "\n" + GetDetail(det) + " = " + subValue.ToString(format) + (subValue / value).ToString(" (#,0.#%)");
                    }
                }
            }
            chartToolTip.SetToolTip(this, toolTip);
        }

        /// <summary>
        /// Lists every series plotted on the hovered value axis, each with its minimum and maximum
        /// when a range is known.
        /// </summary>
        private void ChartToolTipAxisMixed(RendererEventItem item, int mouseY)
        {
            int n = item.Number;
            chartToolTip.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "measures");
            string toolTip = string.Empty;
            for (int level = 0; level < renderer.MixedProperties.Series.Count; level++)
            {
                if (renderer.MixedProperties.Series[level].AxisNumber == n)
                {
                    double minValue = GetMinValue(level);
                    // A minimum of double.MaxValue is taken as "no range", so only the series name
                    // is shown.
                    if (minValue == double.MaxValue)
                    {
                        toolTip += string.Format("{0}\n", GetSerie(level));
                    }
                    else
                    {
                        toolTip += string.Format("{0}\t({1:#,#0.##} , {2:#,#0.##})\n", GetSerie(level), minValue,
                            GetMaxValue(level));
                    }
                }
            }
            chartToolTip.SetToolTip(this, toolTip);
        }

        /// <summary>
        /// Shows the four bubble measures (X, Y, radius, colour) for the hovered bubble, each with
        /// its position inside the range of the axis or colour scale it is drawn on.
        /// </summary>
        private void ChartToolTipBubble(RendererEventItem item)
        {
            int x = item.Category;
            int det = item.Detail;
            string toolTip = string.Empty;
            chartToolTip.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "measures");
            for (int l = 0; l < 4; l++)
            {
                // With fewer than four series the last series is reused for the remaining roles,
                // e.g. two series give roles 2 and 3 the values of series 1.
                int n = l < SeriesCount ? l : SeriesCount - 1;
                double value = GetData(n, x);
                if (Double.IsNaN(value))
                {
                    toolTip += GetSerie(n) + " = NULL\n";
                    continue;
                }
                double min = 0;
                double max = 1;
                switch (l)
                {
                    case 0:
                        min = renderer.XAxis.Settings.StartValue;
                        max = renderer.XAxis.Settings.StopValue;
                        break;
                    case 1:
                        min = renderer.YAxis.Settings.StartValue;
                        max = renderer.YAxis.Settings.StopValue;
                        break;
                    case 2:
                        min = renderer.RAxis.Settings.StartValue;
                        max = renderer.RAxis.Settings.StopValue;
                        break;
                    case 3:
                        min = renderer.ColorSpace.DynamicMinimalValue;
                        max = renderer.ColorSpace.DynamicMaximalValue;
                        break;
                }
                // Position of the value inside its scale, e.g. 30 on an axis from 0 to 120 gives
                // 0.25, shown as 25%.
                double ratio = (value - min) / (max - min);
                toolTip += GetSerie(n) + " = " + value.ToString(numericMeasureColumn[n].Format)
                           + ratio.ToString("  (#,0.#%)\n");
            }
            {
                toolTip += "\n" + GetCategory(0, x);
                for (int lev = 1; lev < CategoryLevelCount; lev++)
                {
                    string s = GetCategory(lev, x);
                    if (!string.IsNullOrEmpty(s))
                    {
                        toolTip += "\n" + s;
                    }
                }
                if (det >= 0)
                {
                    toolTip += "\n" + GetDetail(det);
                }
                chartToolTip.SetToolTip(this, toolTip);
            }
        }

        /// <summary>
        /// Shows the first two series of a performance-map cell, each as a percentage of that
        /// series' maximum, followed by the cell's category labels.
        /// </summary>
        private void ChartToolTipPerformance(RendererEventItem item)
        {
            int x = item.Category;
            string toolTip = string.Empty;
            chartToolTip.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "measures");
            double val = GetData(0, x);
            // The percentage is value over maximum, e.g. 45 against a maximum of 90 shows "50% of
            // Max".
            toolTip += GetSerie(0) + " = " + val.ToString(numericMeasureColumn[0].Format)
                       + string.Format(" ({0:#0.##%} of Max)\n", (val/GetMaxValue(0)));
            {
                // With a single series the second line repeats series 0.
                int n = SeriesCount > 1 ? 1 : 0;
                val = GetData(n, x);
                toolTip += GetSerie(n) + " = " + val.ToString(numericMeasureColumn[n].Format)
                           + string.Format(" ({0:#0.##%} of Max)\n", (val / GetMaxValue(n)));
            }
            {
                toolTip += "\n" + GetCategory(0, x);
                for (int lev = 1; lev < CategoryLevelCount; lev++)
                {
                    string s = GetCategory(lev, x);
                    if (!string.IsNullOrEmpty(s))
                    {
                        toolTip += "\n" + s;
                    }
                }
                chartToolTip.SetToolTip(this, toolTip);
            }
        }

        /// <summary>
        /// Hit-tests the mouse position against the current hit map and sends the found item to the
        /// tooltip builder for its item type and chart type.
        /// </summary>
        private void ChartToolTip(int x, int y)
        {
            if (eventManager == null)
            {
                return;
            }
            // Bubbles are tested with a circular hit test, every other chart type with the
            // rectangular one.
            RendererEventItem item = renderer.ChartType != BasicChart.ChartTypeEnum.Bubble
                                         ? eventManager.GetItem(x, y)
                                         : eventManager.GetCircularItem(x, y);
            // chartToolTip.Tag holds the item already shown, so staying over the same item does
            // not rebuild the text on each mouse move.
            if (item == null || chartToolTip.Tag == item)
            {
                return;
            }
            // Clears the text first so an item type with no builder, or a non-mixed axis, leaves
            // no stale tooltip.
            chartToolTip.SetToolTip(this, string.Empty);
            switch (item.Type)
            {
                case RendererEventItemEnum.CurrentCategory:
                    {
                        switch (renderer.ChartType)
                        {
                            case BasicChart.ChartTypeEnum.Mixed:
                                ChartToolTipMixed(item);
                                break;
                            case BasicChart.ChartTypeEnum.Bubble:
                                ChartToolTipBubble(item);
                                break;
                            case BasicChart.ChartTypeEnum.PerformanceMap:
                                ChartToolTipPerformance(item);
                                break;
                        }
                        break;
                    }
                case RendererEventItemEnum.SerieAxis:
                    {
                        if (renderer.ChartType == BasicChart.ChartTypeEnum.Mixed)
                        {
                            ChartToolTipAxisMixed(item, y);
                        }
                        break;
                    }
            }
            // Stored even when no builder ran, so that item is not tried again until the mouse
            // reaches another item.
            chartToolTip.Tag = item;
        }

        #region Mouse Tracers

        /// <summary>
        /// While a drag is active (chartMouseStartX &gt;= 0) this updates the selection rectangle;
        /// otherwise it updates the tooltip and, with the bubble cross on, the cross position.
        /// </summary>
        private void ChartMouseMove(MouseEventArgs e)
        {
            if (eventManager == null)
                return;
            if (OnSemiManipulatorMove(e.Location))
                return;
            if (chartMouseStartX >= 0)
            {
                chartMouseActualX = e.X;
                chartMouseActualY = e.Y;
                // Normalises the two corners into a rectangle with positive size, e.g. a start at
                // (100,50) and current point (60,80) give X 60, Y 50, width 40, height 30.
                RectangleF r = new RectangleF(
                    chartMouseStartX < chartMouseActualX ? chartMouseStartX : chartMouseActualX,
                    chartMouseStartY < chartMouseActualY ? chartMouseStartY : chartMouseActualY,
                    chartMouseStartX < chartMouseActualX
                        ? chartMouseActualX - chartMouseStartX
                        : chartMouseStartX - chartMouseActualX,
                    chartMouseStartY < chartMouseActualY
                        ? chartMouseActualY - chartMouseStartY
                        : chartMouseStartY - chartMouseActualY
                    );
                // When the first hit item is the plot area (ChartRoy), the drag rectangle is
                // clipped to it so the region cannot extend past the plot.
                RendererEventItem item = eventManager.Items[0];
                if (item.Type == RendererEventItemEnum.ChartRoy)
                {
                    r.Intersect(item.Rect);
                }
                chartMouseRegion = r;
                Invalidate();
            }
            else
            {
                ChartToolTip(e.X, e.Y);
                if (BubbleCrossEnabled && renderer.ChartType == BasicChart.ChartTypeEnum.Bubble)
                {
                    chartMouseActualX = e.X;
                    chartMouseActualY = e.Y;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Ends a drag or click: either reports a bubble-cross click, opens the context menu on
        /// right-click, or finishes the range selection.
        /// </summary>
        private void ChartMouseUp(MouseEventArgs e)
        {
            if (eventManager == null)
                return;
            // Read before the drag state is reset below; a region wider than 8 pixels counts as a
            // drag rather than a click.
            bool xControlMouse = chartMouseRegion.Width > 8;
            eventItem = null;
            // -1 marks "no drag", which ChartMouseMove checks, so this runs even when a
            // semi-manipulator takes the event.
            chartMouseStartX = -1;
            if (OnSemiManipulatorUp(e.Location))
                return;
            // In bubble-cross mode this method always returns inside the block; no menu or range
            // selection happens.
            bool xBubbleCross = BubbleCrossEnabled && renderer.ChartType == BasicChart.ChartTypeEnum.Bubble;
            if (xBubbleCross)
            {
                // Only a left click that moved at most 8 pixels either way counts as a cross
                // click.
                if (e.Button == MouseButtons.Left && chartMouseRegion.Width <= 8 && chartMouseRegion.Height <= 8)
                {
                    foreach (RendererEventItem item in eventManager.Items)
                    {
                        // Only the first plot-area item is examined; the loop breaks after it
                        // whether or not it contains the point.
                        if (item.Type == RendererEventItemEnum.ChartRoy)
                        {
                            if (item.Rect.Contains(chartMouseActualX, chartMouseActualY))
                            {
                                // Converts the click into a fraction of the plot rectangle, e.g. X
                                // 150 in a plot starting at 100 with width 200 gives 0.25.
                                float relativeX = (chartMouseActualX - item.Rect.X)/item.Rect.Width;
                                float relativeY = (chartMouseActualY - item.Rect.Y)/item.Rect.Height;
                                double xVal =
                                    renderer.XAxis.Settings.StartValue +
                                    (renderer.XAxis.Settings.StopValue -
                                     renderer.XAxis.Settings.StartValue)*relativeX;
                                // Screen Y grows downward while the axis value grows upward, hence
                                // 1 - relativeY; a click a quarter of the way down maps to 75% of
                                // the Y range.
                                double yVal =
                                    renderer.YAxis.Settings.StartValue +
                                    (renderer.YAxis.Settings.StopValue -
                                     renderer.YAxis.Settings.StartValue)*(1 - relativeY);
                                if (BubbleCrossClick != null)
                                    BubbleCrossClick(this, new BubbleCrossEventArgs(xVal, yVal));
                            }
                            break;
                        }
                    }
                }
                return;
            }
            if (e.Button == MouseButtons.Right && eventManager != null)
            {
                // A right-button drag on a bubble chart runs navigation step 4 instead of opening
                // the menu.
                if (renderer.ChartType == BasicChart.ChartTypeEnum.Bubble && xControlMouse)
                {
                    DoNavigation(4);
                }
                else
                {
                    // Stores the clicked item in the field that PrepareChartMenu and
                    // chartExpander_Click read later.
                    eventItem = eventManager.GetItem(e.X, e.Y);
                    bool inList = false;
                    foreach (int ix in chartSelectedElementList)
                    {
                        // This local shadows the field; the comparison uses this.eventItem to
                        // reach the field.
                        RendererEventItem eventItem = eventManager.Items[ix];
                        if (this.eventItem == eventItem)
                        {
                            inList = true;
                            break;
                        }
                    }
                    // Right-clicking an item that is not among the selected elements finishes the
                    // current range selection before the menu opens; clicking inside the selection
                    // keeps it for the filter items.
                    if (!inList)
                    {
                        FinishRangeSelection();
                    }
                    // Only the low byte (chart type) decides whether the menu is shown.
                    switch (ControlType & 0xFF)
                    {
                        case (int)BasicChart.ChartTypeEnum.Mixed:
                        case (int)BasicChart.ChartTypeEnum.Bubble:
                        case (int)BasicChart.ChartTypeEnum.PerformanceMap:
                            PrepareChartMenu();
                            contextMenuDimension.Show(this, e.Location);
                            break;
                    }
                }
            }
            else
            {
                FinishRangeSelection();
            }
        }

        /// <summary>
        /// Scrolls the category axis by one step per wheel notch when scrolling is on and the mouse
        /// is inside a fixed band near the lower-left corner.
        /// </summary>
        private void ChartMouseWheel(MouseEventArgs e)
        {
            if ((ScrollState == 1) && (e.X > VERT_HORIZ_SPLITER) && (e.X < 140) && (e.Y < this.Height- 40) && (e.Y > this.Height - 140))
            {
                int n = renderer.CategoryAxis.ScrollPosition;
                // Wheel up moves back one position, wheel down forward one.
                n += (e.Delta > 0) ? -1 : 1;
                // The position wraps around, e.g. moving back from 0 with vScrollCount 5 gives 4,
                // and moving forward from 4 gives 0.
                if (n < 0) n += vScrollCount;
                if (n >= vScrollCount) n -= vScrollCount;
                renderer.CategoryAxis.ScrollPosition = n;
                IsChartIncorrect = true;
                Invalidate();
            }
        }

        /// <summary>
        /// Builds the chart context menu once, then on every call updates which items are enabled
        /// and their localised texts.
        /// </summary>
        private void PrepareChartMenu()
        {
            // Tag must already hold an int before the first call, since it is unboxed here; 1
            // marks the menu as built for charts.
            if (((int) contextMenuDimension.Tag) != 1)
            {
                // Layout by index: 0 expand/collapse, 1 separator, 2 to 5 the four filters, 6
                // separator, 7 the designer submenu.
                contextMenuDimension.Items.Clear();
                ToolStripMenuItem item;
                item = new ToolStripMenuItem();
                item.Click += new EventHandler(chartExpander_Click);
                // Tag 10 is set here but the expand item is handled by chartExpander_Click, not by
                // the Tag.
                item.Tag = 10;
                contextMenuDimension.Items.Add(item);

                contextMenuDimension.Items.Add(new ToolStripSeparator());

                item = new ToolStripMenuItem();
                item.Click += new EventHandler(toolNavigationFilter);
                // toolNavigationFilter passes this Tag to DoNavigation as the filter value.
                item.Tag = (int) NavigationFilter.CrossOnly;
                item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Filter.png");
                contextMenuDimension.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Click += new EventHandler(toolNavigationFilter);
                item.Tag = (int) NavigationFilter.Column;
                item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Filter.png");
                contextMenuDimension.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Click += new EventHandler(toolNavigationFilter);
                item.Tag = (int) NavigationFilter.All;
                item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "FilterNo.png");
                contextMenuDimension.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Click += new EventHandler(toolNavigationFilter);
                item.Tag = (int) NavigationFilter.Row;
                item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "FilterNo.png");
                contextMenuDimension.Items.Add(item);

                contextMenuDimension.Items.Add(new ToolStripSeparator());
                // The designer submenu exists only when the control sits directly in a
                // CubeDesigner, which is why item 7 is looked up later only when the menu has more
                // than seven items.
                CubeDesigner cd = Parent as CubeDesigner;
                if (cd != null)
                {
                    item = new ToolStripMenuItem();
                    item.DropDownOpening += cd.toolRoller_DropDownOpening;
                    item.Tag = 0;
                    // A placeholder child makes the item a submenu so the designer's
                    // DropDownOpening handler can fill it when it opens.
                    item.DropDownItems.Add(new ToolStripMenuItem());
                    contextMenuDimension.Items.Add(item);
                }
                contextMenuDimension.Tag = 1;
            }

            bool f;
            // Expand/collapse is enabled with no hit item, or when the item's level has a deeper
            // horizontal level below it (Number + 1 < horizontalCount).
            f = eventItem == null || eventItem.Number + 1 < Document.horizontalCount;
            contextMenuDimension.Items[0].Enabled = f;
            f = chartSelectedElementList.Count > 0;
            // For mixed charts ii is 0, so only filters whose enum value is odd are enabled; for
            // other chart types ii is 100, which i % 2 never equals, so all four follow the
            // selection state.
            int ii = ((ControlType & 0xFF)) == ( (int) BasicChart.ChartTypeEnum.Mixed) ? 0 : 100;
            // Items are addressed as the enum value plus two, which matches the build order only
            // while CrossOnly through Row run 0 to 3.
            for (int i = (int)NavigationFilter.CrossOnly; i <= (int)NavigationFilter.Row; i++)
                contextMenuDimension.Items[i + 2].Enabled = f && (i%2 != ii);

            // Texts are set on every call, not only at build time.
            contextMenuDimension.Items[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpColl");
            contextMenuDimension.Items[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ctxFilter0");
            contextMenuDimension.Items[3].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ctxFilter1");
            contextMenuDimension.Items[4].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ctxFilter2");
            contextMenuDimension.Items[5].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ctxFilter3");
            if (contextMenuDimension.Items.Count > 7)
                contextMenuDimension.Items[7].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "HorizDesc");
        }

        /// <summary>
        /// Runs the navigation filter stored in the clicked item's Tag.
        /// </summary>
        private void toolNavigationFilter(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                DoNavigation((int)item.Tag);
            }
        }

        /// <summary>
        /// Expands or collapses the horizontal level of the right-clicked item, then rebuilds
        /// sorting, scroll tables and folding in dependency order before repainting.
        /// </summary>
        private void chartExpander_Click(object sender, EventArgs e)
        {
            if (eventItem != null)
            {
                int hdim = eventItem.Number;
                // The flag is SECOND_DIM shifted by the level number, e.g. level 2 passes
                // SECOND_DIM << 2.
                SwitchTables(vColumnScroll[eventItem.Category], hdim, (SECOND_DIM << hdim));
                // Vertical sorting and scroll come before the horizontal sort, which follows the
                // vertical order; the matrix scroll is built last from both.
                SortVerticalIndex(eventItem.Category);
                CreateVerticalScroll();
                SortHorizontalForVerticalOrder();
                CreateHorizontalScroll();
                CreateMatrixScroll();
                SetScrolls();
                ComputeFold();
                Refresh();
            }
        }

        #endregion

        #region Chart Control Tools
        /// <summary>
        /// Write-only switches: each stores the option in the cube document and repaints at once.
        /// </summary>
        internal bool ShowLegend
        {
            set
            {
                cubeDocument.ViewLegend = value;
                Refresh();
            }
        }

        internal bool ShowLabels
        {
            set
            {
                cubeDocument.ViewLabels = value;
                Refresh();
            }
        }

        internal bool SwapColors
        {
            set
            {
                cubeDocument.ColorPalette = value;
                Refresh();
            }
        }

        internal bool EnforceAxis
        {
            set
            {
                cubeDocument.EnforceSingleAxis = value;
                Refresh();
            }
        }

        internal bool RelativeValues
        {
            set
            {
                cubeDocument.RelativeValues = value;
                Refresh();
            }
        }

        internal bool EvenOddFields
        {
            set
            {
                cubeDocument.EvenOddFields = value;
                Refresh();
            }
        }
            #endregion

        /// <summary>
        /// Draws the chart into a file, choosing a bitmap, SVG or EMF surface from the file
        /// extension; nothing is written when there is no renderer or no series.
        /// </summary>
        internal void SaveChartAs(string fileName)
        {
            if ((renderer != null) && (SeriesCount > 0))
            {
                // When the legend is visible a strip of MATRIX_SCROLL_SIZE pixels on the right is
                // kept for it and the chart is drawn in the rest.
                int xRightMargin = cubeDocument.ViewLegend ? MATRIX_SCROLL_SIZE : 0;
                // SVG and EMF are written by their graphics; the raster formats are drawn on a
                // bitmap, which is saved in the format its extension names.
                string extension = Path.GetExtension(fileName).ToLowerInvariant();
                ImageFormat format = null;
                switch (extension)
                {
                    case ".png": format = ImageFormat.Png; break;
                    case ".jpg": format = ImageFormat.Jpeg; break;
                    case ".gif": format = ImageFormat.Gif; break;
                    case ".bmp": format = ImageFormat.Bmp; break;
                    case ".svg": case ".emf": break;
                    // An unknown extension throws before any drawing or file access.
                    default: throw new NotSupportedException(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ImageType", new object[] { fileName }));
                }
                Bitmap bitmap = format == null ? null : new Bitmap(Width, Height);
                MetaGraphics mg = bitmap != null ? new BitmapGraphics(bitmap)
                                  : extension == ".svg" ? (MetaGraphics) new SVGGraphics()
                                  : new EMFGraphics();
                // The export draw replaces the hit map used by the mouse handlers.
                eventManager = renderer.Draw(mg, new RectangleF(0, 0, Width - xRightMargin, Height));
                if (xRightMargin > 0)
                {
                    renderer.Legend.Draw(renderer, mg, new RectangleF(Width - xRightMargin, 0, xRightMargin, Height));
                }
                if (bitmap != null)
                    bitmap.Save(fileName, format);
                else
                    mg.Save(fileName);
                mg.Dispose();
                if (bitmap != null)
                    bitmap.Dispose();
            }
        }

        /// <summary>
        /// Events raised by other parts of the control; only BubbleCrossClick is raised in this
        /// file.
        /// </summary>
        internal event DimensionPopupDelegate OnDimensionPopup;
        internal event ColumnClickDelegate OnColumnClick;
        internal event ColumnClickDelegate OnMeasureClick;
        internal event DesignerClickDelegete OnDesigner;

        public event BubbleCrossClickDelegate BubbleCrossClick;

        /// <summary>
        /// Chart view code from the document, 0 when no document is loaded; the low byte is the
        /// chart type and the higher bits the series type.
        /// </summary>
        internal int ControlType
        {
            get
            {
                return cubeDocument == null ? 0 : cubeDocument.DocumentView;
            }
            set
            {
                if (cubeDocument.DocumentView != value)
                {
                    // A full recalculation is done only when switching to or from view 0; changes
                    // between two non-zero views just store the value.
                    bool refreshColors = cubeDocument.DocumentView == 0 || value == 0;
                    cubeDocument.DocumentView = value;
                    if (refreshColors)
                        Recalculate(cubeDocument.horizontalCount, cubeDocument.verticalCount, false);
                }
            }
        }

        /// <summary>
        /// Returns the keys of hashTable ordered by their first appearance in the dimension behind
        /// the horizontal column at this level; without such a dimension the keys are sorted
        /// alphabetically.
        /// </summary>
        public string[] LevelOrder(int level, Dictionary<string, Brush> hashTable)
        {
            DimensionSpace ds = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[level]].Column.
                ReferenceSpace as DimensionSpace;
            // Sized to the key count; keys never found in the dimension leave null entries at the
            // end.
            string[] catTable = new string[hashTable.Count];
            if (ds != null)
            {
                string prevCaption = null;
                for (int cnt = 0, length = 0; cnt < ds.LoadedRows; cnt++)
                {
                    string caption = ds.Caption[cnt];
                    // Only changes of caption are considered, so runs of the same caption are
                    // counted once, e.g. captions A, A, B, A give A, B, A before the key and
                    // length checks.
                    if (prevCaption != caption)
                    {
                        // The length check stops writing once the array is full, so a caption that
                        // appears again later cannot overflow it.
                        if (hashTable.ContainsKey(caption) && (length < catTable.Length))
                        {
                            catTable[length++] = caption;
                        }
                        prevCaption = caption;
                    }
                }
            }
            else
            {
                hashTable.Keys.CopyTo(catTable, 0);
                Array.Sort(catTable);
            }
            return catTable;
        }

        #region Undo/Redo

        /// <summary>
        /// Records a navigation step after the current position, dropping any redo entries and
        /// keeping at most 16 slots.
        /// </summary>
        internal void AddNavigation(CubeNavigatorItem item)
        {
            // 1. Remove everything after current
            for (int i = redoIndex; i > undoIndex; i--)
            {
                // Entries from redoIndex down to undoIndex + 1 are redo steps that a new action
                // makes unreachable.
                UndoRedoList[i] = null;
            }
            // 2. Shift
            undoIndex++;
            // Starting from an empty list (-1) the first item goes into slot 0.
            if (undoIndex < 0) undoIndex = 0;
            // When the index reaches 16, slots 2 to 15 each move down one place, overwriting slot
            // 1, and the new item goes into slot 15; slot 0 is not moved.
            if (undoIndex >= 16)
            {
                for (int i = 2; i < 16; i++)
                    UndoRedoList[i - 1] = UndoRedoList[i];
                undoIndex--;
            }
            // 3. Add new
            redoIndex = undoIndex;
            UndoRedoList[undoIndex] = item;
            CubeDesigner cd = Parent as CubeDesigner;
            if (cd != null)
            {
                cd.RefreshUndoRedoState();
            }
        }

        /// <summary>
        /// Undoes the step at the cursor and moves the cursor back; with an empty history (-1) it
        /// does nothing.
        /// </summary>
        internal void UndoNavigation()
        {
            if (undoIndex < 0) return;
            CubeNavigatorItem item = UndoRedoList[undoIndex];
            // This operation is also creatinf appropriate REDO record
            UndoRedoList[undoIndex--] = item.CreateRedo();
            IsChartIncorrect = true;
            // The true argument is passed on every undo and redo recalculation, unlike the false
            // used when ControlType changes.
            Recalculate(cubeDocument.horizontalCount, cubeDocument.verticalCount, true);
        }

        /// <summary>
        /// Redoes the next step, allowed only while entries exist past the cursor.
        /// </summary>
        internal void RedoNavigation()
        {
            if (undoIndex>= redoIndex) return;
            CubeNavigatorItem item = UndoRedoList[++undoIndex];
            // The stored item is again swapped for its CreateRedo result, so the slot holds the
            // step that reverses this redo.
            UndoRedoList[undoIndex] = item.CreateRedo();
            IsChartIncorrect = true;
            Recalculate(cubeDocument.horizontalCount, cubeDocument.verticalCount, true);
        }

        /// <summary>
        /// Resets zoom, disposes every stored step and marks the history empty with both indices at
        /// -1.
        /// </summary>
        internal void ClearNavigation()
        {
            ResetZoom();
            if (UndoRedoList!= null)
            for (int i = 0; i < 16; i++)
            {
                if (UndoRedoList[i] != null)
                {
                    if (UndoRedoList[i]!= null)
                        UndoRedoList[i].Dispose();
                    UndoRedoList[i] = null;
                }
            }
            undoIndex = redoIndex = -1;
        }

        /// <summary>
        /// Puts the X and Y axis bounds back to float.MinValue.
        /// </summary>
        internal void ResetZoom()
        {
            if (renderer != null)
            {
                renderer.XAxis.MinValue = float.MinValue;
                renderer.XAxis.MaxValue = float.MinValue;
                renderer.YAxis.MinValue = float.MinValue;
                renderer.YAxis.MaxValue = float.MinValue;
            }
        }

        #region Undo/Redo State

        /// <summary>
        /// index 0 is the most recent undo step, 1 the one before, e.g. undoIndex 3 and index 1
        /// give slot 2; null when the index reaches past slot 0.
        /// </summary>
        internal string GetUndoDescription(int index)
        {
            index = undoIndex - index;
            // The entry is turned into text by its ToString and prefixed with the localised undo
            // label.
            return index >= 0
                       ? CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "UndoPrefix") + UndoRedoList[index]
                       : null;
        }

        /// <summary>
        /// index 0 is the step just after the cursor, e.g. undoIndex 3 and index 0 give slot 4;
        /// null once past redoIndex.
        /// </summary>
        internal string GetRedoDescription(int index)
        {
            index = undoIndex + index + 1;
            return index <= redoIndex
                       ? CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RedoPrefix") + UndoRedoList[index]
                       : null;
        }
        #endregion
        #endregion

        #region User Interface Details & Drawing Core Methods
        #region Brush Table
        /// <summary>
        /// Disposes and clears the cached brush of each measure hierarchy level so GetBrush builds
        /// them again.
        /// </summary>
        private void BrushReset()
        {
            for (int depth = 0; depth < measureHierarchyDepth; depth++)
            {
                if (brushTable[depth] != null)
                {
                    brushTable[depth].Dispose();
                    brushTable[depth] = null;
                }
            }
        }

        /// <summary>
        /// Returns the cached brush for a level, building it first from the nearest earlier measure
        /// column in the hierarchy at that level.
        /// </summary>
        private System.Drawing.Brush GetBrush(int level, int measurePosition)
        {
            if (brushTable[level] == null)
            {
                // The search runs backwards from the slot before measurePosition and stops at the
                // first column on the same level.
                for (int i = measurePosition - 1; i >= 0; i--)
                {
                    CubeColumn cube = cubeDocument.cubeColumn[measureHierarchy[i]];
                    if (cube.Level == level)
                    {
                        SetBrush(cube);
                        break;
                    }
                }
            }
            Brush br = brushTable[level];
            // When no column was found the level has no brush, Silver is returned, and the search
            // is repeated on the next call.
            if (br != null)
                return br;
            else
                return System.Drawing.Brushes.Silver;
        }

        /// <summary>
        /// Builds the level's vertical gradient brush from the column's two colours and stores it
        /// in the table.
        /// </summary>
        private void SetBrush(CubeColumn cube)
        {
            int index = cube.Level;
            // Levels beyond the table share its last slot.
            if (index >= brushTable.Length) index = brushTable.Length - 1;
            // The start colour is the midpoint of the two colours, e.g. (200,100,0) and
            // (100,100,200) give (150,100,100).
            Color lighter = Color.FromArgb(
                (int)(cube.FirstColor.R * .5 + cube.SecondColor.R * .5),
                (int)(cube.FirstColor.G * .5 + cube.SecondColor.G * .5),
                (int)(cube.FirstColor.B * .5 + cube.SecondColor.B * .5));
            // Center Background
            brushTable[index] = new System.Drawing.Drawing2D.LinearGradientBrush(
                new Rectangle(0, 
                    (int)((this.maximalVertical + index)* rowInnerSize), 
                    1,
                    (int)cubeOffsetY),
                lighter,
                cube.SecondColor,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        }

        #endregion
        #endregion
    }
}
