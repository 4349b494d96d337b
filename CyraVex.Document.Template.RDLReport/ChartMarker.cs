/*
 * Holds a chart marker's type, size and style and round-trips them through a ChartMarker element.
 * Write omits the type when it is None and omits a null style, but always writes the size.
 */
using System;
using System.Xml; //This is needed for RDL XML reading/writing

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartMarker.
	/// </summary>
	public class ChartMarker
	{
		private ChartMarkerType type;
		private CyraVex.Designer.Controls.Unit.Unit size;
		private Style style;
		static internal string XmlName = "ChartMarker";

		public ChartMarkerType Type
		{
			get{ return type;}
			set{ type=value;}
		}
		public CyraVex.Designer.Controls.Unit.Unit Size
		{
			get{ return size;}
			set{ size=value;}
		}
		public Style Style
		{
			get{ return style;}
			set{ style=value;}
		}
		public ChartMarker()
		{
		}
		public ChartMarker(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if(type != ChartMarkerType.None)
				writer.WriteElementString("Type", type.ToString());
			// The size is formatted with the invariant culture, and the load path parses it with
			// the same culture, so writing and reading use one culture whatever the machine's
			// locale.
			writer.WriteElementString("Size", size.ToStringType(System.Globalization.CultureInfo.InvariantCulture));			
			if(style != null)
				style.Write(writer, version);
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
					case "Type":
						// A missing Type element leaves the field at the enum's default value, and
						// an unknown name makes Enum.Parse throw.
						type = (ChartMarkerType) Enum.Parse(typeof(ChartMarkerType), xNodLoop.InnerText);
						break;
					case "Size":
						size = CyraVex.Designer.Controls.Unit.Unit.Parse(xNodLoop.InnerText, System.Globalization.CultureInfo.InvariantCulture);
						break;					
					case "Style":
						style = new Style(xNodLoop);
						break;
				}
			}
		}
	}
}
