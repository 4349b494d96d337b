/*
 * A list of DataValue objects that maps to a DataValues element in list order.
 */
using System.Collections.Generic;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DataValueCollection : List<DataValue>
	{
		internal const string XmlName = "DataValues";
		public DataValueCollection()
		{
		}
		public DataValueCollection(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer)
		{
			// Nothing is written for an empty collection, not even the DataValues element.
			if (base.Count == 0)
			{
				return;
			}
			writer.WriteStartElement(XmlName);
			foreach (DataValue item in this)
			{
				item.Write(writer);
			}
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// Appends to any existing items; only DataValue children are read.
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name == "DataValue")
					{
						Add(new DataValue(childNode));
					}
				}
			}
		}
	}
}
