/*
 * A list of CustomProperty entries that writes itself as a CustomProperties element and refills
 * itself from one, keeping document order.
 */
using System;
using System.Collections.Generic;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for CustomProperties.
	/// </summary>
	public class CustomProperties : List<CustomProperty>
	{
		static internal string XmlName = "CustomProperties";

		public CustomProperties():base()
		{}
		public CustomProperties(XmlNode node):base()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			// An empty list writes nothing at all, not even an empty wrapper, so an empty
			// collection leaves no trace in the output.
			if(this.Count == 0)
				return;
			writer.WriteStartElement(XmlName);	
			foreach(CustomProperty cp in this)
			{
				cp.Write(writer, version);
			}
			
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				// Each matching child is appended. LoadFromXML does not clear the list first, so
				// calling it again adds to the existing entries.
				if (xNodLoop.Name == CustomProperty.XmlName)
				{
					CustomProperty cp = new CustomProperty(xNodLoop);						
					this.Add(cp);
				}
			}
		}
	}
}
