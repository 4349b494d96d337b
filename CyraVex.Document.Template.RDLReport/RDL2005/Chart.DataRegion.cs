/*
 * Models a chart report item that is written to and read from a Chart XML element. Write emits the
 * base data region's content, then Type and Subtype, then each child part that is set. LoadFromXML
 * reverses this by sending each child element to the matching property or child constructor. The
 * Type setter and SetChartSubtype both write the subtype field, so the subtype changes only
 * through them or through loading. AddChildReportItems walks the category groupings and then the
 * series groupings to collect the Grouping objects they hold.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	public class Chart: DataRegion
	{
        internal const string XmlName = "Chart";

        /// <summary>
        /// Read-write.
        /// </summary>
        public ChartTypeEn Type
        {
            // Setting Type also resets the subtype to a default: Stock gets HighLowClose and every
            // other type gets Plain. Any subtype chosen earlier is lost; for example, setting Type
            // to Pie on a chart with subtype Exploded leaves Plain.
            set { type = value; if (type == ChartTypeEn.Stock) this.subtype = SubtypeEn.HighLowClose; else this.subtype = SubtypeEn.Plain; }
            get { return type; }
        } ChartTypeEn type; // Required

        /// <summary>
        /// Read-only.
        /// </summary>
        public SubtypeEn Subtype
        {
            // There is no setter, so the subtype changes only through the Type setter,
            // SetChartSubtype or loading.
            get { return subtype; }
        } SubtypeEn subtype; // Required

        /// <summary>
        /// Read-write.
        /// </summary>
        public SeriesGroupingCollection SeriesGroupings
        {
            get { return seriesGroupings; }
            set { seriesGroupings = value; }
        } SeriesGroupingCollection seriesGroupings;

        /// <summary>
        /// Read-write.
        /// </summary>
        public CategoryGroupingCollection CategoryGroupings
        {
            get { return categoryGroupings; }
            set { categoryGroupings = value; }
        } CategoryGroupingCollection categoryGroupings;

        /// <summary>
        /// Read-write.
        /// </summary>
        public ChartData ChartData
        {
            get { return data; }
            set { data = value; }
        } ChartData data; // Required

        /// <summary>
        /// Read-write.
        /// </summary>
        public Legend Legend
        {
            get { return legend; }
            set { legend = value; }
        } Legend legend;

        /// <summary>
        /// Read-write.
        /// </summary>
        public CategoryAxis CategoryAxis
        {
            get { return categoryAxis; }
            set { categoryAxis = value; }
        } CategoryAxis categoryAxis;

        /// <summary>
        /// Read-write.
        /// </summary>
        public ValueAxis ValueAxis
        {
            get { return valueAxis; }
            set { valueAxis = value; }
        } ValueAxis valueAxis;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Title Title
        {
            get { return title; }
            set { title = value; }
        } Title title;

        /// <summary>
        /// Read-write.
        /// </summary>
        /// <remarks>
        /// Pixels.
        /// </remarks>
        public int PointWidth
        {
            // PointWidth is written on every save, so a chart that never set it emits 0.
            set { pointWidth = value; }
            get { return pointWidth; }
        } int pointWidth;

        /// <summary>
        /// Read-write.
        /// </summary>
        /// <remarks>
        /// <seealso cref="PaletteEnum"/>
        /// </remarks>
        public PaletteEnum Palette
        {
            get { return palette; }
            set { palette = value; }
        } PaletteEnum palette;

        /// <summary>
        /// Read-write.
        /// </summary>
        /// <remarks>
        /// Default no 3D.
        /// </remarks>
        public ThreeDProperties ThreeDProperties
        {
            get { return threeDProperties; }
            set { threeDProperties = value; }
        } ThreeDProperties threeDProperties;

        /// <summary>
        /// Read-write.
        /// </summary>
        public PlotArea PlotArea
        {
            get { return plotArea; }
            set { plotArea = value; }
        } PlotArea plotArea;

        /// <summary>
        /// Read-write.
        /// </summary>
        public DataElementOutputEnum ChartElementOutput
        {
            get { return chartElementOutput; }
            set { chartElementOutput = value; }
        } DataElementOutputEnum chartElementOutput;

        /// <summary>
        /// Creates new report item without parent.
        /// </summary>
        public Chart(): this(string.Empty)
        {
        }

        public Chart(string name): base(name)
        {
        }

        /// <summary>
        /// The chart starts unnamed and then fills itself from the node. A null node, or one not
        /// named Chart, leaves every field at its default.
        /// </summary>
        public Chart(XmlNode node): base(string.Empty)
        {
            this.LoadFromXML(node);
        }

        /// <summary>
        /// Only the type and subtype pairs listed below are accepted. For any other pair, including
        /// a chart type missing from the list, the method returns false and leaves Type and Subtype
        /// unchanged. For example, (Line, Stacked) is rejected while (Stock, Candlestick) succeeds.
        /// </summary>
        public bool SetChartSubtype(ChartTypeEn chartType, SubtypeEn subtype)
        {
            bool success = false;
            if      (chartType == ChartTypeEn.Column)  { if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Stacked || subtype == SubtypeEn.PercentStacked) success = true; }
            else if (chartType == ChartTypeEn.Bar)     { if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Stacked || subtype == SubtypeEn.PercentStacked) success = true; }
            else if (chartType == ChartTypeEn.Line)    { if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Smooth) success = true; }
            else if (chartType == ChartTypeEn.Pie)     { if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Exploded) success = true; }
            else if (chartType == ChartTypeEn.Scatter) { if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Line || subtype == SubtypeEn.SmoothLine) success = true; }
            else if (chartType == ChartTypeEn.Bubble)  { if (subtype == SubtypeEn.Plain) success = true; }
            else if (chartType == ChartTypeEn.Area)    { if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Stacked || subtype == SubtypeEn.PercentStacked) success = true; }
            else if (chartType == ChartTypeEn.Doughnut){ if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Exploded) success = true; }
            else if (chartType == ChartTypeEn.Stock)   { if (subtype == SubtypeEn.HighLowClose || subtype == SubtypeEn.OpenHighLowClose || subtype == SubtypeEn.Candlestick) success = true; }
            if (success)
            {
                // Order matters here: the Type setter overwrites the subtype with its default, so
                // the requested subtype must be stored afterwards. For (Stock, Candlestick), the
                // setter first stores HighLowClose and the next line replaces it with Candlestick.
                this.Type = chartType;
                this.subtype = subtype;
            }
            return success;
        }

        /// <summary>
        /// Child elements are emitted in a fixed order: base content, Type, Subtype, the non-null
        /// optional parts, and then PointWidth, Palette and ChartElementOutput. Those last three
        /// are always written, even when they still hold their default values.
        /// </summary>
        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Chart.XmlName);
            base.Write(writer);
            writer.WriteElementString("Type", this.type.ToString());
            writer.WriteElementString("Subtype", this.subtype.ToString());
            if (this.SeriesGroupings != null) this.SeriesGroupings.Write(writer);
            if (this.CategoryGroupings != null) this.CategoryGroupings.Write(writer);
            if (this.ChartData != null) this.ChartData.Write(writer);
            if (this.Legend != null) this.Legend.Write(writer);
            if (this.CategoryAxis != null) this.CategoryAxis.Write(writer);
            if (this.ValueAxis != null) this.ValueAxis.Write(writer);
            if (this.Title != null) this.Title.Write(writer);
            writer.WriteElementString("PointWidth", this.PointWidth.ToString());
            writer.WriteElementString("Palette", this.Palette.ToString());
            if (this.ThreeDProperties != null) this.ThreeDProperties.Write(writer);
            if (this.PlotArea != null) this.PlotArea.Write(writer);
            writer.WriteElementString("ChartElementOutput", this.ChartElementOutput.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// A null node or one with another name is ignored. Child elements with no text are
        /// skipped, so they keep the current value, and unknown names are ignored. Enum text that
        /// matches no member makes Enum.Parse throw, and non-numeric PointWidth text makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Chart.XmlName)
                return;
            base.LoadFromXML(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                // Because the Type setter resets the subtype, a Subtype element is kept only when
                // it comes after Type in the document. The order that Write produces meets this
                // rule.
                if      (n.Name == "Type") this.Type = (ChartTypeEn)Enum.Parse(typeof(ChartTypeEn), n.InnerText);
                else if (n.Name == "Subtype") this.subtype = (SubtypeEn)Enum.Parse(typeof(SubtypeEn), n.InnerText);
                else if (n.Name == "SeriesGroupings") this.SeriesGroupings = new SeriesGroupingCollection(n);
                else if (n.Name == "CategoryGroupings") this.CategoryGroupings = new CategoryGroupingCollection(n);
                else if (n.Name == "ChartData") this.ChartData = new RDLReport.RDL2005.ChartData(n);
                else if (n.Name == "Legend") this.Legend = new RDLReport.RDL2005.Legend(n);
                else if (n.Name == "CategoryAxis") this.CategoryAxis = new RDLReport.RDL2005.CategoryAxis(n);
                else if (n.Name == "ValueAxis") this.ValueAxis = new RDLReport.RDL2005.ValueAxis(n);
                else if (n.Name == "Title") this.Title = new RDLReport.RDL2005.Title(n);
                else if (n.Name == "PointWidth") this.PointWidth = Convert.ToInt32(n.InnerText);
                else if (n.Name == "Palette") this.Palette = (PaletteEnum)Enum.Parse(typeof(PaletteEnum), n.InnerText);
                else if (n.Name == "ThreeDProperties") this.ThreeDProperties = new RDLReport.RDL2005.ThreeDProperties(n);
                else if (n.Name == "PlotArea") this.PlotArea = new RDLReport.RDL2005.PlotArea(n);
                else if (n.Name == "ChartElementOutput") this.ChartElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), n.InnerText);
            }
        }
		
        /// <summary>
        /// Collects child dynamic members to the given dictionary.
        /// </summary>
        /// <param name="dict">Dictionary which on return contains all child dynamic members.</param>
		override public void AddChildReportItems( MultiValuesDictionary dict ) 
		{
			Chart chart = this;
            if (chart != null)
			{
                // Category groupings are added before series groupings. A grouping is skipped when
                // it has no dynamic part or its dynamic part has no Grouping, so static categories
                // and static series add nothing.
                if (chart.CategoryGroupings != null)
				{
                    foreach (CategoryGrouping cgrp in chart.CategoryGroupings)
					{
						if (cgrp.DynamicCategories != null && cgrp.DynamicCategories.Grouping != null)
						{
							// The Grouping object held by the chart is passed with its Name as the
							// key; a null Name reaches dict.Add unchanged.
							dict.Add(cgrp.DynamicCategories.Grouping.Name, cgrp.DynamicCategories.Grouping);
						}
					}
				}
                if (chart.SeriesGroupings != null)
				{
                    foreach (SeriesGrouping sgrp in chart.SeriesGroupings)
					{
						if (sgrp.DynamicSeries != null && sgrp.DynamicSeries.Grouping != null)
						{
							dict.Add(sgrp.DynamicSeries.Grouping.Name, sgrp.DynamicSeries.Grouping);
						}
					}
				}
			}
		}
	}
}
