/*
 * Holds one series grouping of a chart (dynamic series, static series and style) and maps it to
 * and from a SeriesGrouping element. LoadFromXML fills only the parts whose child element is
 * present and non-empty. Write emits the parts that are set in the order DynamicSeries,
 * StaticSeries, Style. Chart.AddChildReportItems reads DynamicSeries from these objects.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class SeriesGrouping
	{
		internal const string XmlName = "SeriesGrouping";
		private DynamicSeries dynamicSeries;
		private StaticSeries staticSeries;
		private Style style;
		public DynamicSeries DynamicSeries
		{
			get
			{
				return dynamicSeries;
			}
			set
			{
				dynamicSeries = value;
			}
		}
		public StaticSeries StaticSeries
		{
			get
			{
				return staticSeries;
			}
			set
			{
				staticSeries = value;
			}
		}
		public Style Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}
		public SeriesGrouping()
		{
		}
		public SeriesGrouping(XmlNode node)
			: this()
		{
			LoadFromXML(node);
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
					// Both a DynamicSeries and a StaticSeries can be loaded, and neither clears
					// the other.
					if (childNode.Name == "DynamicSeries")
					{
						DynamicSeries = new DynamicSeries(childNode);
					}
					else if (childNode.Name == "StaticSeries")
					{
						StaticSeries = new StaticSeries(childNode);
					}
					else if (childNode.Name == "Style")
					{
						Style = new Style(childNode);
					}
				}
			}
		}
		/// <summary>
		/// Parts left null are omitted, so a grouping with nothing set writes just an empty
		/// SeriesGrouping element.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if (DynamicSeries != null)
			{
				DynamicSeries.Write(writer, version);
			}
			if (StaticSeries != null)
			{
				StaticSeries.Write(writer, version);
			}
			if (Style != null)
			{
				Style.Write(writer, version);
			}
			writer.WriteEndElement();
		}
	}
}
