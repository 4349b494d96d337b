/*
 * Represents one chart series, made of its data points and plot type, read from and written to a
 * ChartSeries element.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class ChartSerie
	{
		internal const string XmlName = "ChartSeries";
		private DataPointCollection dataPoints;
		private PlotTypeEn plotType;
		public DataPointCollection DataPoints
		{
			get
			{
				return dataPoints;
			}
			set
			{
				dataPoints = value;
			}
		}
		public PlotTypeEn PlotType
		{
			get
			{
				return plotType;
			}
			set
			{
				plotType = value;
			}
		}
		public ChartSerie()
		{
			// DataPoints starts as an empty collection, so Write has something to call even when
			// no DataPoints element was loaded; an empty collection writes nothing.
			dataPoints = new DataPointCollection();
		}
		public ChartSerie(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if (dataPoints != null)
			{
				dataPoints.Write(writer, version);
			}
			// PlotType is always written, using the enum's default value when none was loaded or
			// set.
			writer.WriteElementString("PlotType", plotType.ToString());
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (string.IsNullOrEmpty(childNode.InnerText))
					{
						continue;
					}
					if (childNode.Name == "DataPoints")
					{
						// A DataPoints element replaces the collection made by the constructor
						// instead of adding to it.
						dataPoints = new DataPointCollection(childNode);
					}
					else if (childNode.Name == "PlotType")
					{
						plotType = (PlotTypeEn)System.Enum.Parse(typeof(PlotTypeEn), childNode.InnerText);
					}
				}
			}
		}
	}
}
