/*
 * Holds the style of a chart's plot area and maps it to and from a PlotArea element that wraps a
 * Style.
 */
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class PlotArea
	{
		internal const string XmlName = "PlotArea";
		private Style style = null;
		public Style Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}
		public PlotArea(Style style)
		{
			this.style = style;
		}
		/// <summary>
		/// Starts with a new Style so that LoadFromXML has an object to load into.
		/// </summary>
		public PlotArea(XmlNode node)
			: this(new Style())
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if (Style != null)
			{
				Style.Write(writer, version);
			}
			writer.WriteEndElement();
		}
		public void LoadFromXML(XmlNode node)
		{
			if (node != null && !(node.Name != XmlName))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// A Style child is loaded into the existing Style object instead of replacing
					// it, so Style must be non-null whenever such a child is present.
					if (!string.IsNullOrEmpty(childNode.InnerText) && childNode.Name == "Style")
					{
						Style.LoadFromXML(childNode);
					}
				}
			}
		}
	}
}
