/*
 * Holds the settings of a chart data label and round-trips them through a ChartDataLabel element.
 * Write emits child elements in a fixed order, skipping a null style or action and empty strings,
 * but always writes the two flags, the position and the rotation. LoadFromXML reads children by
 * name in whatever order they come and ignores unknown ones.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartDataLabel.
	/// </summary>
	public class ChartDataLabel
	{
		private Style style;
		private bool useValueAsLabel;
		private string label;
		private bool visible;
		private ChartDataLabelPosition position;
		private int rotation;
		private string toolTip;
		private ActionInfo actionInfo;

		static internal string XmlName = "ChartDataLabel";

		public Style Style
		{
			get{ return style;}
			set{ style=value;}
		}
		public bool UseValueAsLabel
		{
			get{ return useValueAsLabel;}
			set{ useValueAsLabel=value;}
		}
		public string Label
		{
			get{ return label;}
			set{ label=value;}
		}
		public bool Visible
		{
			get{ return visible;}
			set{ visible=value;}
		}
		public ChartDataLabelPosition Position
		{
			get{ return position;}
			set{ position=value;}
		}
		public int Rotation
		{
			get{ return rotation;}
			set{ rotation=value;}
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
		public ChartDataLabel()
		{
		}
		public ChartDataLabel(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if(style != null)
				style.Write(writer, version);
			// bool.ToString gives "True" or "False", and ToLower turns that into "true" or "false"
			// in the XML text.
			writer.WriteElementString("UseValueAsLabel", useValueAsLabel.ToString().ToLower());
			if(label != null && label != "")
				writer.WriteElementString("Label", label);
			writer.WriteElementString("Visible", visible.ToString().ToLower());
			// The position is written as the enum member name, which is the form Enum.Parse
			// expects when it is read back.
			writer.WriteElementString("Position", position.ToString());
			writer.WriteElementString("Rotation", rotation.ToString());
			if(toolTip != null && toolTip != "")
				writer.WriteElementString("ToolTip", toolTip);
			if(actionInfo != null)
				actionInfo.Write(writer, version);
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			// A null node or one with another name leaves every field at its default.
			if(node == null || node.Name != XmlName)
				return;
			foreach(XmlNode xNodLoop in node.ChildNodes)
			{
				switch (xNodLoop.Name)
				{
					case "Style":
						style = new Style(xNodLoop);
						break;
					case "UseValueAsLabel":
						// Convert.ToBoolean accepts true or false in either case but throws
						// FormatException on any other text, which aborts the whole load.
						useValueAsLabel = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "Label":
						label = xNodLoop.InnerText;
						break;
					case "Visible":
						visible = Convert.ToBoolean(xNodLoop.InnerText);
						break;
					case "Position":
						// Enum.Parse is case-sensitive here and throws on a name that is not a
						// member of the enum.
						position = (ChartDataLabelPosition) Enum.Parse(typeof(ChartDataLabelPosition), xNodLoop.InnerText);
						break;
					case "Rotation":
						// Convert.ToInt32 throws on text that is not an integer or does not fit in
						// an int.
						rotation = Convert.ToInt32(xNodLoop.InnerText);
						break;
					case "ToolTip":
						toolTip = xNodLoop.InnerText;
						break;
					case "ActionInfo":
						actionInfo = new ActionInfo(xNodLoop);
						break;
				}
			}
		}
	}
}
