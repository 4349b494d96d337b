/*
 * Parses an RDL chart into a category chain, a series chain, value expressions per series and
 * filters. It renders by adding a chart element over a context for the chart's own data set.
 * Category and series groupings are singly linked through NextGrouping; static series members
 * carry their labels and dynamic members carry a Grouping. CreateChart later builds the renderer's
 * BasicChart for a data model, either from a template the report holds under the chart's name or
 * from the RDL chart type. It adds one series per data series when a mixed chart has none.
 */
using System.Collections.Generic;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;
using CyraVex.Renderer.Chart;
using CyraVex.Renderer.Chart.Mixed;

namespace CyraVex.Rdl.Engine.Chart
{
    /// <summary>
    /// A chart: category groupings (the x axis), series groupings (static series or series per
    /// group) and the data value of each series, drawn by the chart renderer.
    /// </summary>
    public class Chart : DataRegion
    {
        /// <summary>
        /// The RDL chart type, "Column" when the definition names none; CreateChart maps it to a
        /// renderer chart type.
        /// </summary>
        string type = "Column";
        string dataSetName;
        public CategoryGrouping CategoryGrouping;
        public SeriesGrouping DetailGrouping;
        public readonly List<ChartSeries> ChartData = new List<ChartSeries>();
        readonly List<Filter> filters = new List<Filter>();

        internal Chart(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "type": type = attr.InnerText; break;
                case "datasetname": dataSetName = attr.InnerText; break;
                case "filters": Filter.Parse(attr, this, filters); break;
                case "categorygroupings":
                    // Groupings become a chain: the first one found is stored in the field and
                    // each later one hangs on the previous one's NextGrouping, in document order.
                    // Children that are neither the dynamic nor the static kind are skipped.
                    CategoryGrouping last = null;
                    foreach (XmlNode grouping in attr.ChildNodes)
                        foreach (XmlNode child in grouping.ChildNodes)
                        {
                            CategoryGrouping next = child.Name == "DynamicCategories" ? new DynamicCategory(child, this) : child.Name == "StaticCategories" ? new StaticCategory(child, this) : (CategoryGrouping)null;
                            if (next == null) continue;
                            if (last == null) CategoryGrouping = next; else last.NextGrouping = next;
                            last = next;
                        }
                    break;
                case "seriesgroupings":
                    SeriesGrouping lastSeries = null;
                    foreach (XmlNode grouping in attr.ChildNodes)
                        foreach (XmlNode child in grouping.ChildNodes)
                        {
                            SeriesGrouping next = child.Name == "DynamicSeries" ? new DynamicSeries(child, this) : child.Name == "StaticSeries" ? new StaticSeries(child, this) : (SeriesGrouping)null;
                            if (next == null) continue;
                            if (lastSeries == null) DetailGrouping = next; else lastSeries.NextGrouping = next;
                            lastSeries = next;
                        }
                    break;
                case "chartdata":
                    // Only ChartSeries children are kept, in document order.
                    foreach (XmlNode series in attr.ChildNodes)
                        if (series.Name == "ChartSeries") ChartData.Add(new ChartSeries(series, this));
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal override void Render(Container box, Context context)
        {
            // A skipped chart adds nothing to the container.
            if (IsSkipped(context))
                return;
            // The chart evaluates over its own data set, looked up by name, with the chart's
            // filters applied to that context.
            Context chartContext = new Context(context, Report.DataSets.Get(dataSetName, context), null, null, filters);
            chartContext.ReportItemName = Name;
            ChartElement element = box.AddChartElement(this, chartContext);
            Place(element, box, context);
        }

        /// <summary>
        /// The renderer's chart for the data: the report's chart template of this name when it
        /// has one (its own type and series), else a pie or a bar/line/area chart after the RDL
        /// chart type; a bar/line/area chart without series gets one per series of the data.
        /// </summary>
        internal BasicChart CreateChart(IChartDataModel data)
        {
            // A chart without a name never uses a template. A template found by name is the very
            // object returned, and it receives this data, so its own chart type and series are
            // kept.
            BasicChart template = Name == null ? null : Report.GetChartTemplate(Name);
            BasicChart chart = template ?? new BasicChart();
            chart.Data = data;
            // Without a template, Pie and Doughnut give a pie chart and every other RDL type gives
            // a mixed chart.
            if (template == null)
                chart.ChartType = type == "Pie" || type == "Doughnut" ? BasicChart.ChartTypeEnum.Pie : BasicChart.ChartTypeEnum.Mixed;
            // Series are generated only for a mixed chart that has none yet, so a template's own
            // series are left as they are.
            if (chart.ChartType == BasicChart.ChartTypeEnum.Mixed && chart.MixedProperties.Series.Count == 0)
            {
                // Example: type "Line" with three data series and a palette of two colors gives
                // three line series; the first two take colors 0 and 1, and the third keeps the
                // color SerieProperites starts with.
                ChartSeriesTypeEnum seriesType = type == "Line" ? ChartSeriesTypeEnum.Line : type == "Area" ? ChartSeriesTypeEnum.Area : ChartSeriesTypeEnum.Bar;
                for (int i = 0; i < data.SeriesCount; i++)
                {
                    SerieProperites serie = new SerieProperites();
                    serie.Type = seriesType;
                    if (i < chart.Colors.Count) serie.Color = chart.Colors[i];
                    chart.MixedProperties.Series.Add(serie);
                }
            }
            return chart;
        }
    }

    /// <summary>A level of the category axis.</summary>
    public abstract class CategoryGrouping : ReportElement
    {
        /// <summary>
        /// The next, finer level of the category axis, or null at the last level.
        /// </summary>
        public CategoryGrouping NextGrouping;

        protected CategoryGrouping(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }
    }

    /// <summary>Categories made of the groups of the data.</summary>
    public class DynamicCategory : CategoryGrouping
    {
        internal Grouping _grouping;
        internal List<SortBy> _sorting;

        internal DynamicCategory(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            // Only Grouping and Sorting children are read; other children are not passed to the
            // base parser.
            if (attr.Name == "Grouping") _grouping = new Grouping(attr, this);
            else if (attr.Name == "Sorting") _sorting = SortBy.Parse(attr, this);
        }
    }

    /// <summary>Listed categories (one point each).</summary>
    public class StaticCategory : CategoryGrouping
    {
        internal StaticCategory(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }
    }

    /// <summary>A level of the series.</summary>
    public abstract class SeriesGrouping : ReportElement
    {
        public SeriesGrouping NextGrouping;

        protected SeriesGrouping(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }
    }

    /// <summary>A series for each group of the data.</summary>
    public class DynamicSeries : SeriesGrouping
    {
        internal Grouping _grouping;

        internal DynamicSeries(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            if (attr.Name == "Grouping") _grouping = new Grouping(attr, this);
        }
    }

    /// <summary>Listed series, with their labels.</summary>
    public class StaticSeries : SeriesGrouping
    {
        /// <summary>
        /// One entry per StaticMember, in order; a member without a Label adds null, so the labels
        /// after it keep their positions.
        /// </summary>
        internal readonly List<Expression> _labels = new List<Expression>();

        internal StaticSeries(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            if (attr.Name != "StaticMember")
                return;
            Expression label = null;
            foreach (XmlNode child in attr.ChildNodes)
                if (child.Name == "Label") label = AddExpression(child);
            _labels.Add(label);
        }
    }

    /// <summary>The data of a series: the first value of each of its data points.</summary>
    public class ChartSeries : ReportElement
    {
        /// <summary>
        /// One expression per data point, in point order.
        /// </summary>
        public readonly List<Expression> Expressions = new List<Expression>();

        internal ChartSeries(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            if (attr.Name != "DataPoints")
                return;
            // For each data point only the first child of DataValues is read, and from it each
            // Value child. A point with several data values therefore contributes only its first
            // one.
            foreach (XmlNode point in attr.ChildNodes)
                foreach (XmlNode values in point.ChildNodes)
                    if (values.Name == "DataValues" && values.FirstChild != null)
                        foreach (XmlNode value in values.FirstChild.ChildNodes)
                            if (value.Name == "Value") Expressions.Add(AddExpression(value));
        }
    }
}
