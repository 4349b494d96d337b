/*
 * Holds the list of ChartSerie objects for a chart and maps it to and from a ChartData element,
 * with one ChartSeries child for each item in list order.
 */
using System.Collections.Generic;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class ChartData
	{
		internal const string XmlName = "ChartData";
		private List<ChartSerie> chartSeries;
		public List<ChartSerie> ChartSeries
		{
			get
			{
				return chartSeries;
			}
			set
			{
				chartSeries = value;
			}
		}
		public ChartData()
		{
			chartSeries = new List<ChartSerie>();
		}
		public ChartData(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			foreach (ChartSerie chartSery in ChartSeries)
			{
				chartSery.Write(writer, version);
			}
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if (node != null && !(node.Name != XmlName))
			{
				// A reload replaces the list rather than adding to it: an existing list is
				// cleared, and a null one, which the setter allows, is recreated.
				if (chartSeries == null)
				{
					chartSeries = new List<ChartSerie>();
				}
				else
				{
					chartSeries.Clear();
				}
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// Only ChartSeries children are read and others are ignored; unlike most
					// loaders here, children with empty text are not skipped.
					if (childNode.Name == "ChartSeries")
					{
						chartSeries.Add(new ChartSerie(childNode));
					}
				}
			}
		}
	}
}
