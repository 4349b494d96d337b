/*
 * Holds the legend entry of a chart item (its text, tool tip, action and a hidden flag) and maps
 * it to a ChartItemInLegend element. Write skips empty text, an empty tool tip and a null action
 * but always writes Hidden. LoadFromXML sets only the fields whose children it recognises.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartItemInLegend.
	/// </summary>
	public class ChartItemInLegend
	{
		private string legendText;
		private string toolTip;
		private ActionInfo actionInfo;
		private bool hidden;
		static internal string XmlName = "ChartItemInLegend";

		public string LegendText
		{
			get{ return legendText;}
			set{ legendText=value;}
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
		public bool Hidden
		{
			get{ return hidden;}
			set{ hidden=value;}
		}
		public ChartItemInLegend()
		{
		}
		public ChartItemInLegend(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if(legendText != null && legendText != "")
				writer.WriteElementString("LegendText", legendText);
			if(toolTip != null && toolTip != "")
				writer.WriteElementString("ToolTip", toolTip);
			if(actionInfo != null)
				actionInfo.Write(writer, version);
			// Hidden is always written, lower-cased as "true" or "false", so a false value stays
			// explicit in the output instead of being dropped.
			writer.WriteElementString("Hidden", hidden.ToString().ToLower());
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				switch (xNodLoop.Name)
				{
					case "LegendText":
						legendText = xNodLoop.InnerText;
						break;
					case "ToolTip":
						toolTip = xNodLoop.InnerText;
						break;
					case "ActionInfo":
						actionInfo = new ActionInfo(xNodLoop);
						break;
					case "Hidden":
						// Convert.ToBoolean accepts either case but throws on any other text,
						// which stops the load.
						hidden = Convert.ToBoolean(xNodLoop.InnerText);
						break;
				}
			}
		}
	}
}
