/*
 * Models one data point of a chart series: its values, optional label, axis label, tool tip,
 * action, style, marker and legend entry. Write nests each present part as a child element in a
 * fixed order, with the values element always first. LoadFromXML matches children by element name
 * and hands each one to the matching class's node constructor.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartDataPoint.
	/// </summary>
	public class ChartDataPoint
	{
		/// <summary>
		/// Write uses this field without a null check, so it must be set before Write is called. A
		/// point loaded from XML that has no ChartDataPointValues child leaves it null.
		/// </summary>
		private ChartDataPointValues chartDataPointValues;
		private ChartDataLabel chartDataLabel;		 
		private string axisLabel;
		private string toolTip;
		private ActionInfo actionInfo;
		private Style style;
		private ChartMarker chartMarker;
		private ChartItemInLegend chartItemInLegend;

		static internal string XmlName = "ChartDataPoint";
		public ChartDataPointValues ChartDataPointValues
		{
			get{ return chartDataPointValues;}
			set{ chartDataPointValues=value;}
		}
		public ChartDataLabel ChartDataLabel
		{
			get{ return chartDataLabel;}
			set{ chartDataLabel=value;}
		}					
		public string AxisLabel
		{
			get{ return axisLabel;}
			set{ axisLabel=value;}
		}
		public string ToolTip
		{
			get{ return toolTip;}
			set{ toolTip=value;}
		}
		public ActionInfo ActionInfo
		{
			get{ return actionInfo;}
			set{ actionInfo=value;}
		}
		public Style Style
		{
			get{ return style;}
			set{ style=value;}
		}
		public ChartMarker ChartMarker
		{
			get{ return chartMarker;}
			set{ chartMarker=value;}
		}
		public ChartItemInLegend ChartItemInLegend
		{
			get{ return chartItemInLegend;}
			set{ chartItemInLegend=value;}
		}
		public ChartDataPoint()
		{
		}
		public ChartDataPoint(XmlNode node)
		{
			LoadFromXML(node);
		}
		/// <summary>
		/// Empty strings and null objects are skipped, so they never produce empty child elements.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			
			chartDataPointValues.Write(writer, version);
			if(chartDataLabel != null)
				chartDataLabel.Write(writer, version);						
			if(axisLabel != null && axisLabel != "")
				writer.WriteElementString("AxisLabel", axisLabel);
			if(toolTip != null && toolTip != "")
				writer.WriteElementString("ToolTip", toolTip);
			if(actionInfo != null)
				actionInfo.Write(writer, version);
			if(style != null)
				style.Write(writer, version);
			if(chartMarker != null)
				chartMarker.Write(writer, version);
			if(chartItemInLegend != null)
				chartItemInLegend.Write(writer, version);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// A null or differently named node leaves every part of the point null.
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				// A repeated child replaces the earlier one, so the last occurrence of each
				// element wins. Children with other names are ignored.
				if (xNodLoop.Name == ChartDataPointValues.XmlName)
					chartDataPointValues = new ChartDataPointValues(xNodLoop);
				else if (xNodLoop.Name == ChartDataLabel.XmlName)
					chartDataLabel = new ChartDataLabel(xNodLoop);
				else if (xNodLoop.Name == "AxisLabel")
					axisLabel = xNodLoop.InnerText;
				else if (xNodLoop.Name == "ToolTip")
					toolTip = xNodLoop.InnerText;
				else if (xNodLoop.Name == "ActionInfo")
					actionInfo = new ActionInfo(xNodLoop);
				else if (xNodLoop.Name == "Style")
					style = new Style(xNodLoop);
				else if (xNodLoop.Name == ChartMarker.XmlName)
					chartMarker = new ChartMarker(xNodLoop);
				else if (xNodLoop.Name == ChartItemInLegend.XmlName)
					chartItemInLegend = new ChartItemInLegend(xNodLoop);
			}
		}
	}
}
