/*
 * A single name and value pair stored as strings and mapped to a CustomProperty element with Name
 * and Value children.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for CustomProperty.
	/// </summary>
	public class CustomProperty
	{
		private string name;
		private string aValue;
		static internal string XmlName = "CustomProperty";

		public string Name
		{
			get { return name; }
			set { this.name = value; }
		}
		public string Value
		{
			get { return aValue; }
			set { this.aValue = value; }
		}
		public CustomProperty()
		{
		}
		public CustomProperty(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			// Both elements are written in every case, unlike most classes here, which skip empty
			// strings.
			writer.WriteElementString("Name", name);
			writer.WriteElementString("Value", aValue);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if(node == null || node.Name != CustomProperty.XmlName)
				return;
			// Children other than Name and Value are ignored, and a missing one leaves its field
			// null. A later duplicate overwrites the earlier value.
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				switch (xNodLoop.Name)
				{
					case "Name":
						this.name = xNodLoop.InnerText;
						break;
					case "Value":
						this.aValue = xNodLoop.InnerText;
						break;
				}
			}
		}
	}
}
