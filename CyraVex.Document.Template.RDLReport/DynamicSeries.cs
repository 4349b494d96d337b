/*
 * Describes a dynamic series grouping (grouping, sorting and label) and round-trips it through a
 * DynamicSeries element. Chart.AddChildReportItems reads its Grouping to register the chart's
 * series groupings.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DynamicSeries
	{
		internal const string XmlName = "DynamicSeries";
		private Grouping grouping;
		private Sorting sorting;
		private string label;
		public Grouping Grouping
		{
			get
			{
				return grouping;
			}
			set
			{
				grouping = value;
			}
		}
		public Sorting Sorting
		{
			get
			{
				return sorting;
			}
			set
			{
				sorting = value;
			}
		}
		public string Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}
		public DynamicSeries(string label, string groupingName)
		{
			this.label = label;
			grouping = new Grouping(groupingName);
		}
		/// <summary>
		/// Builds the named grouping through the two-argument constructor, then appends the single
		/// group expression to it.
		/// </summary>
		public DynamicSeries(string label, string groupingName, string groupExpression)
			: this(label, groupingName)
		{
			grouping.GroupExpressions.Add(groupExpression);
		}
		/// <summary>
		/// A node without a non-empty Grouping child still gets a default Grouping, so Grouping is
		/// not null after this constructor.
		/// </summary>
		public DynamicSeries(XmlNode node)
		{
			LoadFromXML(node);
			if (grouping == null)
			{
				grouping = new Grouping();
			}
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if (grouping != null)
			{
				grouping.Write(writer, version);
			}
			if (sorting != null)
			{
				sorting.Write(writer, version);
			}
			// Label is always written, as an empty element when it is null.
			writer.WriteElementString("Label", (label != null) ? label : "");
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
					if (childNode.Name == "Grouping")
					{
						grouping = new Grouping(childNode);
					}
					else if (childNode.Name == "Sorting")
					{
						sorting = new Sorting(childNode);
					}
					else if (childNode.Name == "Label")
					{
						Label = childNode.InnerText;
					}
				}
			}
		}
	}
}
