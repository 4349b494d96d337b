/*
 * Turns type-name strings into new dashboard items and sub-items. Each new item gets this factory,
 * and each new sub-item gets its owning item. GetItem chooses by name alone. GetSubItem first
 * checks the runtime type of the parent item and only then the name, so a sub-item name is
 * recognized only under its own kind of parent. Unknown names come back as null rather than
 * raising an error. Both methods are virtual, so a derived factory can handle more names and defer
 * the rest to these.
 */
using System;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Document.Template.Dashboard.Item.Table;
using CyraVex.Document.Template.Dashboard.Item.Chart;
using CyraVex.Document.Template.Dashboard.Item.Gauge;
using CyraVex.Document.Template.Dashboard.Item.Status;

namespace CyraVex.Document.Template.Dashboard.Factory
{
    public class DefaultDocumentFactory : DocumentFactory
    {
		public virtual DashboardItem GetItem(String type)
		{
			// The match is exact and case-sensitive, so "table" is not recognized. A null type
			// matches no case and falls through to the null return.
			switch (type)
			{
				case "TimeSelect": return new TimeSelectItem(this);
				case "ObjectSelect": return new ObjectSelectItem(this);
				case "Table": return new TableItem(this);
				case "Chart": return new ChartItem(this);
				case "Gauge": return new GaugeItem(this);
				case "Image": return new ImageItem(this);
				case "Label": return new LabelItem(this);
				case "Status": return new StatusItem(this);
				case "Text": return new TextItem(this);
				case "Shape": return new ShapeItem(this);
			}

			// Callers get null for any name not listed above and must check for it.
			return null;
		}

		/// <summary>
		/// A null item fails every is test and gives null. Because is also matches subclasses, an
		/// item derived from ChartItem resolves chart sub-item names here.
		/// </summary>
		public virtual DashboardSubItem GetSubItem(String type, DashboardItem item)
		{
			// Chart sub items
			if (item is ChartItem)
			{
				switch (type)
				{
					case "ChartAxisLabel": return new ChartAxisLabel((ChartItem)item);
					case "ChartAxisMajorTick": return new ChartAxisMajorTick((ChartItem)item);
					case "ChartAxisMinorTick": return new ChartAxisMinorTick((ChartItem)item);
					case "ChartCategoryAxis": return new ChartCategoryAxis((ChartItem)item);
					case "ChartCategoryAxisLabel": return new ChartCategoryAxisLabel((ChartItem)item);
					case "ChartCategoryAxisTitle": return new ChartCategoryAxisTitle((ChartItem)item);
					case "ChartLabel": return new ChartLabel((ChartItem)item);
					case "ChartLegend": return new ChartLegend((ChartItem)item);
					case "ChartMark": return new ChartMark((ChartItem)item);
					case "ChartMarkLabel": return new ChartMarkLabel((ChartItem)item);
					case "ChartSerie": return new ChartSerie((ChartItem)item);
					case "ChartSerieLabel": return new ChartSerieLabel((ChartItem)item);
					case "ChartSerieShape": return new ChartSerieShape((ChartItem)item);
					case "ChartTitle": return new ChartTitle((ChartItem)item);
					case "ChartValueColor": return new ChartValueColor((ChartItem)item);
					case "ChartXAxis": return new ChartXAxis((ChartItem)item);
					case "ChartXAxisTitle": return new ChartXAxisTitle((ChartItem)item);
					case "ChartYAxis": return new ChartYAxis((ChartItem)item);
					case "ChartYAxisTitle": return new ChartYAxisTitle((ChartItem)item);
					// The key "ChartAxisMargin" creates a ChartYAxisMargin, so a stored name and
					// its class name differ here. Renaming the key would change which stored name
					// resolves.
					case "ChartAxisMargin": return new ChartYAxisMargin((ChartItem)item);
					case "ChartBubbleLabel": return new ChartBubbleLabel((ChartItem)item);
					case "ChartMapLabel": return new ChartMapLabel((ChartItem)item);
					case "ChartMapStyle": return new ChartMapStyle((ChartItem)item);
					case "ChartNameColor": return new ChartNameColor((ChartItem)item);
				}
			}
			// Gauge subitems
			else if (item is GaugeItem)
			{
				switch (type)
				{
					case "GaugeArea": return new GaugeArea((GaugeItem)item);
					case "GaugeNeedle": return new GaugeNeedle((GaugeItem)item);
					case "GaugeNeedleStyle": return new GaugeNeedleStyle((GaugeItem)item);
					case "GaugeScale": return new GaugeScale((GaugeItem)item);
					case "GaugeScaleLabel": return new GaugeScaleLabel((GaugeItem)item);
					case "GaugeScaleMajorTick": return new GaugeScaleMajorTick((GaugeItem)item);
					case "GaugeScaleMinorTick": return new GaugeScaleMinorTick((GaugeItem)item);
					case "GaugeShape": return new GaugeShape((GaugeItem)item);
					case "GaugeZone": return new GaugeZone((GaugeItem)item);
					case "GaugeLabel": return new GaugeLabel((GaugeItem)item);
				}
			}
			// Status sub items
			else if (item is StatusItem)
			{
				switch (type)
				{
					case "StatusCase": return new StatusCase((StatusItem)item);
					case "StatusPoint": return new StatusPoint((StatusItem)item);
					case "StatusCustom": return new StatusCustom((StatusItem)item);
				}
			}
			// Table sub items
			else if (item is TableItem)
			{
				switch (type)
				{
					case "TableAlignment": return new TableAlignment((TableItem)item);
					case "TableColumn": return new TableColumn((TableItem)item);
					case "TableColumnCustom": return new TableColumnCustom((TableItem)item);
					case "TableColumnLink": return new TableColumnLink((TableItem)item);
					case "TableColumnStatusCase": return new TableColumnStatusCase((TableItem)item);
					case "TableColumnStatusPoint": return new TableColumnStatusPoint((TableItem)item);
					case "TableFooter": return new TableFooter((TableItem)item);
					case "TableGroupColumn": return new TableGroupColumn((TableItem)item);
					case "TableGroupColumnFormat": return new TableGroupColumnFormat((TableItem)item);
					case "TableHeader": return new TableHeader((TableItem)item);
					case "TableProgressSegment": return new TableProgressSegment((TableItem)item);
				}
			}

			// This is reached for an unknown name and also for a known name under the wrong
			// parent. For example, "GaugeNeedle" with a ChartItem parent returns null.
			return null;
		}
    }
}
