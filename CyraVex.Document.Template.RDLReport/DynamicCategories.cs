/*
 * Describes a dynamic category grouping (grouping, sorting and label) and round-trips it through a
 * DynamicCategories element. Chart.AddChildReportItems reads its Grouping to register the chart's
 * category groupings.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DynamicCategories
	{
		internal const string XmlName = "DynamicCategories";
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
		public DynamicCategories(string groupingName, string groupingExpression)
		{
			grouping = new Grouping(groupingName, groupingExpression);
		}
		public DynamicCategories(Grouping grouping)
		{
			this.grouping = grouping;
		}
		/// <summary>
		/// After this constructor Grouping is not null: if the node has no non-empty Grouping
		/// child, a default Grouping is created.
		/// </summary>
		public DynamicCategories(XmlNode node)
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
			// Label is left out when null or empty, unlike DynamicSeries, which always writes it.
			if (!string.IsNullOrEmpty(Label))
			{
				writer.WriteElementString("Label", Label);
			}
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// Empty children are skipped and children with other names are ignored.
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
						label = childNode.InnerText;
					}
				}
			}
		}
	}
}
