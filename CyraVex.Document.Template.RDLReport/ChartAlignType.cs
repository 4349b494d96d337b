/*
 * Holds four true/false alignment flags for a chart area and maps them to and from a
 * ChartAlignType XML element. Write always emits all four flags as lowercase "true" or "false".
 * LoadFromXML reads back whichever of them are present, and any flag that is missing keeps its
 * current value, which is false on a new instance.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartAlignType.
	/// </summary>
	public class ChartAlignType 
	{
		private bool axesView;
		public bool AxesView 
		{
			get { return  axesView;  }
			set {  axesView = value; }
		}

		private bool cursor;
		public bool Cursor 
		{
			get { return  cursor;  }
			set {  cursor = value; }
		}

		private bool position;
		public bool Position 
		{
			get { return  position;  }
			set {  position = value; }
		}

		private bool innerPlotPosition;
		public bool InnerPlotPosition 
		{
			get { return  innerPlotPosition;  }
			set {  innerPlotPosition = value; }
		}

		public ChartAlignType() 
		{
		}

		public ChartAlignType(XmlNode node) 
		{
			LoadFromXML(node);
		}

		internal static String XmlName = "ChartAlignType";
		public void Write(XmlWriter writer, RDLVersion.Version version) 
		{
			writer.WriteStartElement(XmlName);

			// Boolean.ToString gives "True" or "False", so it is lowercased to match XML boolean
			// spelling.
			writer.WriteElementString ("AxesView", axesView.ToString().ToLower());
			writer.WriteElementString ("Cursor"  , cursor  .ToString().ToLower());
			writer.WriteElementString ("Position", position.ToString().ToLower());
			writer.WriteElementString ("InnerPlotPosition", innerPlotPosition.ToString().ToLower());

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node) 
		{
			if (node == null || node.Name != XmlName)
				return;

			foreach (XmlNode cNode in node.ChildNodes) 
			{
				// Convert.ToBoolean accepts "true" and "false" in any letter case, but text such
				// as "1" throws FormatException.
				if		(cNode.Name == "AxesView" )
					axesView = Convert.ToBoolean(cNode.InnerText);
				else if (cNode.Name == "Cursor" )
					cursor = Convert.ToBoolean(cNode.InnerText);
				else if (cNode.Name == "Position" )
					position = Convert.ToBoolean(cNode.InnerText);
				else if (cNode.Name == "InnerPlotPosition" )
					innerPlotPosition = Convert.ToBoolean(cNode.InnerText);
			}
		}
	}
}
