/*
 * Wraps a single value string and maps it to a DataValue element with one Value child.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DataValue
	{
		internal const string XmlName = "DataValue";
		private string dataValue;
		public string Value
		{
			get
			{
				return dataValue;
			}
			set
			{
				dataValue = value;
			}
		}
		public DataValue(string value)
		{
			Value = value;
		}
		/// <summary>
		/// With a null node, a node of another name or no non-empty Value child, Value stays null.
		/// </summary>
		public DataValue(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);
			writer.WriteElementString("Value", Value);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// If several Value children are present, the last non-empty one wins.
					if (!string.IsNullOrEmpty(childNode.InnerText) && childNode.Name == "Value")
					{
						Value = childNode.InnerText;
					}
				}
			}
		}
	}
}
