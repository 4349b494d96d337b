/*
 * A list of ChartDataPoint objects that writes itself as a ChartDataPoints element with one child
 * per point, in list order, and fills itself from such an element.
 */
using System;
using System.Collections.Generic;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartDataPoints.
	/// </summary>
	public class ChartDataPoints : List<ChartDataPoint>
	{
		static internal string XmlName = "ChartDataPoints";

		public ChartDataPoints():base()
		{}
		public ChartDataPoints(XmlNode node):base()
		{
			LoadFromXML(node);
		}
		/// <summary>
		/// The wrapper element is written even when the list is empty.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);			
			foreach(ChartDataPoint cdp in this)
			{
				cdp.Write(writer, version);
			}			
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				// Each matching child is appended as its own point, so duplicates are kept, and
				// other children are ignored.
				if (xNodLoop.Name == ChartDataPoint.XmlName)
				{
					ChartDataPoint cdp = new ChartDataPoint(xNodLoop);						
					this.Add(cdp);
				}
			}
		}
	}
}
