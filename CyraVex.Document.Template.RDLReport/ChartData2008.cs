/*
 * Wraps one ChartSeriesCollection as the ChartData element of a chart: Write places the
 * collection's own output between ChartData tags, and LoadFromXML rebuilds it from a parsed
 * ChartData node.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartData.
	/// </summary>
	public class ChartData2008
	{
		private ChartSeriesCollection chartSeriesCollection;
		static internal string XmlName = "ChartData";

		public ChartSeriesCollection ChartSeriesCollection
		{
			get{ return chartSeriesCollection; }
			set{ chartSeriesCollection = value; }
		}
		public ChartData2008()
		{
			chartSeriesCollection = new ChartSeriesCollection();
		}
		/// <summary>
		/// If the node is null or not named ChartData, LoadFromXML returns at once and the
		/// collection field stays null.
		/// </summary>
		public ChartData2008(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			chartSeriesCollection.Write(writer, version);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if(node == null || node.Name != XmlName)
				return;
			// Each ChartSeriesCollection child replaces the current collection, so when several
			// appear the last one wins.
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				if (xNodLoop.Name == ChartSeriesCollection.XmlName)
				{
					chartSeriesCollection  = new ChartSeriesCollection(xNodLoop);
				}
			}
		}
	}
}
