/*
 * Models a chart report item: it holds the chart's type, subtype, groupings, data, axes, legend
 * and styling, reads them from a Chart XML element and writes them back out. LoadFromXML and the
 * XmlNode constructor let the DataRegion base read its part of the node, then fill the chart
 * fields from the child elements. Write emits the fields in a fixed order for RDL2005 and hands
 * every other version to RDLConvert.ToChart2008. Type and subtype are coupled: setting Type resets
 * the subtype, so SetChartSubtype is the public way to choose a non-default subtype.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class Chart : DataRegion
	{
		internal const string XmlName = "Chart";
		private ChartTypeEn type;
		private SubtypeEn subtype;
		private SeriesGroupingCollection seriesGroupings;
		private CategoryGroupingCollection categoryGroupings;
		private ChartData data;
		private Legend legend;
		private CategoryAxis categoryAxis;
		private ValueAxis valueAxis;
		private Title title;
		private int pointWidth;
		private PaletteEnum palette;
		private ThreeDProperties threeDProperties;
		private PlotArea plotArea;
		private DataElementOutputEnum chartElementOutput;
		/// <summary>
		/// Setting the type always resets the subtype to that type's default: HighLowClose for
		/// Stock and Plain for every other type. For example, a Line chart with subtype Smooth that
		/// is set to Pie ends up as Pie with Plain.
		/// </summary>
		public ChartTypeEn Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
				if (type == ChartTypeEn.Stock)
				{
					subtype = SubtypeEn.HighLowClose;
				}
				else
				{
					subtype = SubtypeEn.Plain;
				}
			}
		}
		/// <summary>
		/// Read-only; the subtype changes only through the Type setter, SetChartSubtype or
		/// LoadFromXML.
		/// </summary>
		public SubtypeEn Subtype
		{
			get
			{
				return subtype;
			}
		}
		public SeriesGroupingCollection SeriesGroupings
		{
			get
			{
				return seriesGroupings;
			}
			set
			{
				seriesGroupings = value;
			}
		}
		public CategoryGroupingCollection CategoryGroupings
		{
			get
			{
				return categoryGroupings;
			}
			set
			{
				categoryGroupings = value;
			}
		}
		public ChartData ChartData
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}
		public Legend Legend
		{
			get
			{
				return legend;
			}
			set
			{
				legend = value;
			}
		}
		public CategoryAxis CategoryAxis
		{
			get
			{
				return categoryAxis;
			}
			set
			{
				categoryAxis = value;
			}
		}
		public ValueAxis ValueAxis
		{
			get
			{
				return valueAxis;
			}
			set
			{
				valueAxis = value;
			}
		}
		public Title Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
		public int PointWidth
		{
			get
			{
				return pointWidth;
			}
			set
			{
				pointWidth = value;
			}
		}
		public PaletteEnum Palette
		{
			get
			{
				return palette;
			}
			set
			{
				palette = value;
			}
		}
		public ThreeDProperties ThreeDProperties
		{
			get
			{
				return threeDProperties;
			}
			set
			{
				threeDProperties = value;
			}
		}
		public PlotArea PlotArea
		{
			get
			{
				return plotArea;
			}
			set
			{
				plotArea = value;
			}
		}
		public DataElementOutputEnum ChartElementOutput
		{
			get
			{
				return chartElementOutput;
			}
			set
			{
				chartElementOutput = value;
			}
		}
		public Chart()
			: this("")
		{
		}
		public Chart(string name)
			: base(name)
		{
		}
		/// <summary>
		/// Starts with an empty name and lets LoadFromXML fill the chart; a null node, or a node
		/// not named Chart, leaves it in that empty state.
		/// </summary>
		public Chart(XmlNode node)
			: base("")
		{
			LoadFromXML(node);
		}
		/// <summary>
		/// Checks the subtype against the list allowed for the chart type and stores both only if
		/// it fits, returning whether it did. Types not in the switch, and subtypes outside a
		/// type's list, are rejected and leave the chart unchanged. For example, (Column, Stacked)
		/// is accepted, while (Bubble, Stacked) returns false.
		/// </summary>
		public bool SetChartSubtype(ChartTypeEn chartType, SubtypeEn subtype)
		{
			bool allowed = false;
			switch (chartType)
			{
			case ChartTypeEn.Column:
				if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Stacked || subtype == SubtypeEn.PercentStacked)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Bar:
				if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Stacked || subtype == SubtypeEn.PercentStacked)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Line:
				if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Smooth)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Pie:
				if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Exploded)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Scatter:
				switch (subtype)
				{
				case SubtypeEn.Plain:
				case SubtypeEn.Line:
				case SubtypeEn.SmoothLine:
					allowed = true;
					break;
				}
				break;
			case ChartTypeEn.Bubble:
				if (subtype == SubtypeEn.Plain)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Area:
				if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Stacked || subtype == SubtypeEn.PercentStacked)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Doughnut:
				if (subtype == SubtypeEn.Plain || subtype == SubtypeEn.Exploded)
				{
					allowed = true;
				}
				break;
			case ChartTypeEn.Stock:
				if (subtype == SubtypeEn.HighLowClose || subtype == SubtypeEn.OpenHighLowClose || subtype == SubtypeEn.Candlestick)
				{
					allowed = true;
				}
				break;
			}
			if (allowed)
			{
				// Type must be set first because its setter resets the subtype, which the next
				// line then overwrites. With (Stock, Candlestick) the setter gives HighLowClose
				// and Candlestick then replaces it; in the reverse order the chart would end as
				// HighLowClose.
				Type = chartType;
				this.subtype = subtype;
			}
			return allowed;
		}
		public override void Write(XmlWriter writer, RDLVersion.Version version)
		{
			if (version == RDLVersion.Version.RDL2005)
			{
				writer.WriteStartElement(XmlName);
				// The base writes its DataRegion elements inside the Chart element before the
				// chart-specific ones, so they come first in the output.
				base.Write(writer, version);
				// Type, Subtype, PointWidth, Palette and ChartElementOutput are always written, as
				// enum names or integer text; the object-valued parts are written only when set.
				writer.WriteElementString("Type", type.ToString());
				writer.WriteElementString("Subtype", subtype.ToString());
				if (SeriesGroupings != null)
				{
					SeriesGroupings.Write(writer, version);
				}
				if (CategoryGroupings != null)
				{
					CategoryGroupings.Write(writer, version);
				}
				if (ChartData != null)
				{
					ChartData.Write(writer, version);
				}
				if (Legend != null)
				{
					Legend.Write(writer, version);
				}
				if (CategoryAxis != null)
				{
					CategoryAxis.Write(writer, version);
				}
				if (ValueAxis != null)
				{
					ValueAxis.Write(writer, version);
				}
				if (Title != null)
				{
					Title.Write(writer, version);
				}
				writer.WriteElementString("PointWidth", PointWidth.ToString());
				writer.WriteElementString("Palette", Palette.ToString());
				if (ThreeDProperties != null)
				{
					ThreeDProperties.Write(writer);
				}
				if (PlotArea != null)
				{
					PlotArea.Write(writer, version);
				}
				writer.WriteElementString("ChartElementOutput", ChartElementOutput.ToString());
				writer.WriteEndElement();
			}
			else
			{
				// Any version other than RDL2005 is written from the converted object returned by
				// RDLConvert.ToChart2008, not from these fields directly.
				RDLConvert.ToChart2008(this).Write(writer, version);
			}
		}
		public override void LoadFromXML(XmlNode node)
		{
			// Quietly ignores a null node or one not named Chart. Children with empty text are
			// skipped, so an empty element keeps the current value, and unknown names are ignored.
			if (node != null && !(node.Name != XmlName))
			{
				base.LoadFromXML(node);
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (string.IsNullOrEmpty(childNode.InnerText))
					{
						continue;
					}
					if (childNode.Name == "Type")
					{
						// Enum.Parse throws for a name that is not an enum member. Because the
						// Type setter resets the subtype, a Subtype element takes effect only if
						// it comes after Type in the node.
						Type = (ChartTypeEn)System.Enum.Parse(typeof(ChartTypeEn), childNode.InnerText);
					}
					else if (childNode.Name == "Subtype")
					{
						// Assigns the field directly, without the allowed-subtype check that
						// SetChartSubtype makes.
						subtype = (SubtypeEn)System.Enum.Parse(typeof(SubtypeEn), childNode.InnerText);
					}
					else if (childNode.Name == "SeriesGroupings")
					{
						SeriesGroupings = new SeriesGroupingCollection(childNode);
					}
					else if (childNode.Name == "CategoryGroupings")
					{
						CategoryGroupings = new CategoryGroupingCollection(childNode);
					}
					else if (childNode.Name == "ChartData")
					{
						ChartData = new ChartData(childNode);
					}
					else if (childNode.Name == "Legend")
					{
						Legend = new Legend(childNode);
					}
					else if (childNode.Name == "CategoryAxis")
					{
						CategoryAxis = new CategoryAxis(childNode);
					}
					else if (childNode.Name == "ValueAxis")
					{
						ValueAxis = new ValueAxis(childNode);
					}
					else if (childNode.Name == "Title")
					{
						Title = new Title(childNode);
					}
					else if (childNode.Name == "PointWidth")
					{
						PointWidth = System.Convert.ToInt32(childNode.InnerText);
					}
					else if (childNode.Name == "Palette")
					{
						Palette = (PaletteEnum)System.Enum.Parse(typeof(PaletteEnum), childNode.InnerText);
					}
					else if (childNode.Name == "ThreeDProperties")
					{
						ThreeDProperties = new ThreeDProperties(childNode);
					}
					else if (childNode.Name == "PlotArea")
					{
						PlotArea = new PlotArea(childNode);
					}
					else if (childNode.Name == "ChartElementOutput")
					{
						ChartElementOutput = (DataElementOutputEnum)System.Enum.Parse(typeof(DataElementOutputEnum), childNode.InnerText);
					}
				}
			}
		}
		/// <summary>
		/// Adds every grouping under the chart's dynamic categories and then its dynamic series to
		/// dict, keyed by the grouping's Name. Entries with no DynamicCategories or DynamicSeries,
		/// or with a null Grouping, are skipped, and a null collection adds nothing.
		/// </summary>
		public override void AddChildReportItems(MultiValuesDictionary dict)
		{
			Chart chart = this;
			if (chart == null)
			{
				return;
			}
			if (chart.CategoryGroupings != null)
			{
				foreach (CategoryGrouping categoryGrouping in chart.CategoryGroupings)
				{
					if (categoryGrouping.DynamicCategories != null && categoryGrouping.DynamicCategories.Grouping != null)
					{
						dict.Add(categoryGrouping.DynamicCategories.Grouping.Name, categoryGrouping.DynamicCategories.Grouping);
					}
				}
			}
			// The category groupings have already been added by this point, so returning here
			// skips only the series part.
			if (chart.SeriesGroupings == null)
			{
				return;
			}
			foreach (SeriesGrouping seriesGrouping in chart.SeriesGroupings)
			{
				if (seriesGrouping.DynamicSeries != null && seriesGrouping.DynamicSeries.Grouping != null)
				{
					dict.Add(seriesGrouping.DynamicSeries.Grouping.Name, seriesGrouping.DynamicSeries.Grouping);
				}
			}
		}
	}
}
