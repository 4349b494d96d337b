/*
 * Stores a chart's areas as a list and maps it to a ChartAreas element holding one child element
 * per area, written in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartAreas.
	/// </summary>
	public class ChartAreas : List<ChartArea> 
	{
		public ChartAreas()
		{
		}

		public ChartAreas(XmlNode node) 
		{
			LoadFromXML(node);
		}

		internal static String XmlName = "ChartAreas";
		public void Write(XmlWriter writer, RDLVersion.Version version) 
		{
			writer.WriteStartElement(XmlName);

			foreach (ChartArea item in this)
				item.Write(writer, version);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Areas are added after any already in the list, because loading does not clear it first.
		/// </summary>
		public void LoadFromXML(XmlNode node) 
		{
			if (node == null || node.Name != XmlName)
				return;

			foreach (XmlNode cNode in node.ChildNodes) 
			{
				// Children with any other name are skipped.
				if (cNode.Name == ChartArea.XmlName) 
				{
					ChartArea item = new ChartArea(cNode);
					Add(item);
				}
			}
		}
	}
}
