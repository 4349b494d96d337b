/*
 * Gives the shared grid-line settings the element name ChartMinorGridLines. The base class writes
 * and reads the inner settings, while this class adds the wrapper on output and rejects nodes with
 * any other name on input.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartMinorGridLines.
	/// </summary>
	public class ChartMinorGridLines:ChartGridLines	
	{
		static internal string XmlName = "ChartMinorGridLines";
		public ChartMinorGridLines()
		{
		}

		public ChartMinorGridLines(XmlNode node)
		{
			LoadFromXML(node);
		}
		public override void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			base.Write(writer, version);			
			writer.WriteEndElement();
		}
		public override void LoadFromXML(XmlNode node)
		{
			if(node == null || node.Name != XmlName)
				return;
			base.LoadFromXML(node);
		}
	}
}
