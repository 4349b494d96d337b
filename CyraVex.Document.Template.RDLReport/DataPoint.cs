/*
 * Holds one chart data point: its values, label, action, style, marker and data-element settings,
 * loaded from and written to a DataPoint element. The data values start as an empty collection;
 * the other object parts stay null until a matching child is read or a property is set, and Write
 * skips the null ones. Write emits the children in a fixed order that ends with DataElementOutput.
 */
using System;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DataPoint
	{
		internal const string XmlName = "DataPoint";
		private DataValueCollection dataValues;
		private DataLabel dataLabel;
		private Action action;
		private Style style;
		private Marker marker;
		private string dataElementName;
		private DataElementOutputEnum dataElementOutput;
		public DataValueCollection DataValues
		{
			get
			{
				return dataValues;
			}
			set
			{
				dataValues = value;
			}
		}
		public DataLabel DataLabel
		{
			get
			{
				return dataLabel;
			}
			set
			{
				dataLabel = value;
			}
		}
		public Action Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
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
		public Marker Marker
		{
			get
			{
				return marker;
			}
			set
			{
				marker = value;
			}
		}
		public string DataElementName
		{
			get
			{
				return dataElementName;
			}
			set
			{
				dataElementName = value;
			}
		}
		public DataElementOutputEnum DataElementOutput
		{
			get
			{
				return dataElementOutput;
			}
			set
			{
				dataElementOutput = value;
			}
		}
		public DataPoint()
		{
			dataValues = new DataValueCollection();
		}
		public DataPoint(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if (dataValues != null)
			{
				// DataValueCollection.Write takes no version and writes nothing when the
				// collection is empty.
				dataValues.Write(writer);
			}
			if (dataLabel != null)
			{
				dataLabel.Write(writer, version);
			}
			if (action != null)
			{
				action.Write(writer, version);
			}
			if (Style != null)
			{
				Style.Write(writer, version);
			}
			if (marker != null)
			{
				marker.Write(writer, version);
			}
			// DataElementName is left out when empty, while DataElementOutput is always written
			// and falls back to the enum's default value.
			if (!string.IsNullOrEmpty(dataElementName))
			{
				writer.WriteElementString("DataElementName", dataElementName);
			}
			writer.WriteElementString("DataElementOutput", DataElementOutput.ToString());
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// Empty child elements are skipped, so the matching field keeps whatever value
					// it had.
					if (string.IsNullOrEmpty(childNode.InnerText))
					{
						continue;
					}
					if (childNode.Name == "DataValues")
					{
						// Replaces the constructor's empty collection with one loaded from the
						// node.
						dataValues = new DataValueCollection(childNode);
					}
					else if (childNode.Name == "DataLabel")
					{
						dataLabel = new DataLabel(childNode);
					}
					else if (childNode.Name == "Action")
					{
						action = new Action(childNode);
					}
					else if (childNode.Name == "Style")
					{
						style = new Style(childNode);
					}
					else if (childNode.Name == "Marker")
					{
						marker = new Marker(childNode);
					}
					else if (childNode.Name == "DataElementName")
					{
						dataElementName = childNode.InnerText;
					}
					else if (childNode.Name == "DataElementOutput")
					{
						// Enum.Parse throws if the text is not a member name of
						// DataElementOutputEnum.
						dataElementOutput = (DataElementOutputEnum)System.Enum.Parse(typeof(DataElementOutputEnum), childNode.InnerText);
					}
				}
			}
		}
	}
}
