/*
 * A list of DataPoint objects that maps to a DataPoints element, with one DataPoint child for each
 * item in list order.
 */
using System.Collections.Generic;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DataPointCollection : List<DataPoint>
	{
		internal const string XmlName = "DataPoints";
		public DataPointCollection()
		{
		}
		public DataPointCollection(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			// An empty collection writes no element at all, not even an empty DataPoints element.
			if (base.Count == 0)
			{
				return;
			}
			writer.WriteStartElement(XmlName);
			foreach (DataPoint item in this)
			{
				item.Write(writer, version);
			}
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// Loading appends to any points already in the list without clearing them first;
			// children other than DataPoint are ignored.
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name == "DataPoint")
					{
						Add(new DataPoint(childNode));
					}
				}
			}
		}
	}
}
