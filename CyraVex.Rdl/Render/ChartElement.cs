/*
 * Builds a chart from the report's chart definition when the element is created, bound to the
 * rendering context through a ChartDataModel; drawing later refreshes that data and paints the
 * chart into the given rectangle.
 */
using System.Drawing;
using CyraVex.Renderer.Chart;
using CyraVex.Rendering;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Render
{
    /// <summary>A rendered chart: its data read from the context, drawn by the chart renderer.</summary>
    public class ChartElement : Element
    {
        readonly BasicChart chart;

        internal ChartElement(Container parent, Engine.ReportElement reportElement, Context context) : base(parent, reportElement)
        {
            Engine.Chart.Chart template = (Engine.Chart.Chart)reportElement;
            chart = template.CreateChart(new ChartDataModel(context, template));
        }

        public void RenderChart(MetaGraphics canvas, int left, int top, int width, int height)
        {
            // An empty or negative area draws nothing and skips the data refresh.
            if (width <= 0 || height <= 0)
                return;
            chart.Data.Refresh(false);
            chart.Draw(canvas, new RectangleF(left, top, width, height));
        }
    }
}
