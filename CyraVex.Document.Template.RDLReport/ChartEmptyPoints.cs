/*
 * Groups the style, marker, data label, axis label, tool tip and action of a ChartEmptyPoints
 * element and round-trips them through XML. Write emits only the parts that are set, in a fixed
 * order, inside the wrapper. LoadFromXML builds each nested part from its child node through that
 * class's node constructor.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartEmptyPoints.
	/// </summary>
	public class ChartEmptyPoints
	{
		private Style style;
		private ChartMarker chartMarker;
		private ChartDataLabel chartDataLabel;
		private string axisLabel;
		private string toolTip;
		private ActionInfo actionInfo;

		static internal string XmlName = "ChartEmptyPoints";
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
		public ChartEmptyPoints()
		{
		}
		public ChartEmptyPoints(XmlNode node)
		{
			LoadFromXML(node);
		}
		/// <summary>
		/// The wrapper is always written, so with nothing set the result is an empty
		/// ChartEmptyPoints element.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if(this.style != null)
				style.Write(writer, version);
			if(chartMarker != null)
				chartMarker.Write(writer, version);
			if(chartDataLabel != null)	
				chartDataLabel.Write(writer, version);
			// Null and empty strings are both left out, so after a round trip either one reads
			// back as null.
			if(axisLabel != null && axisLabel != "")
				writer.WriteElementString("AxisLabel", axisLabel);
			if(toolTip != null && toolTip != "")
				writer.WriteElementString("ToolTip", toolTip);
			if(actionInfo != null)
				actionInfo.Write(writer, version);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// A null or differently named node leaves every part null.
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				// Matching uses XmlNode.Name, the qualified name, so prefixed elements do not
				// match. A repeated child overwrites the earlier one, and unknown children are
				// skipped.
				if (xNodLoop.Name == "Style")
					style = new Style(xNodLoop);
				else if (xNodLoop.Name == ChartMarker.XmlName)
					chartMarker = new ChartMarker(xNodLoop);
				else if (xNodLoop.Name == ChartDataLabel.XmlName)
					chartDataLabel = new ChartDataLabel(xNodLoop);
				else if (xNodLoop.Name == "AxisLabel")
					axisLabel = xNodLoop.InnerText;
				else if (xNodLoop.Name == "ToolTip")
					toolTip = xNodLoop.InnerText;
				else if (xNodLoop.Name == "ActionInfo")
					actionInfo = new ActionInfo(xNodLoop);
			}
		}
	}
}
