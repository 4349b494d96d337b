/*
 * Holds whether minor grid lines are shown and their style, and maps them to and from a
 * MinorGridLines element.
 */
using System;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class MinorGridLines
	{
		internal const string XmlName = "MinorGridLines";
		private bool showGridLines;
		private Style style;
		public bool ShowGridLines
		{
			get
			{
				return showGridLines;
			}
			set
			{
				showGridLines = value;
			}
		}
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
		public MinorGridLines(bool showGridLines, Style style)
		{
			this.showGridLines = showGridLines;
			this.style = style;
		}
		/// <summary>
		/// There is no parameterless constructor; when built from XML, ShowGridLines stays false
		/// and Style stays null unless a non-empty child sets them.
		/// </summary>
		public MinorGridLines(XmlNode node)
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			// ShowGridLines is always written, lowercased to true or false, while Style is written
			// only when set.
			writer.WriteElementString("ShowGridLines", ShowGridLines.ToString().ToLower());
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
					if (string.IsNullOrEmpty(childNode.InnerText))
					{
						continue;
					}
					if (childNode.Name == "ShowGridLines")
					{
						// Convert.ToBoolean accepts either case and throws on any text other than
						// true or false.
						ShowGridLines = Convert.ToBoolean(childNode.InnerText);
					}
					else if (childNode.Name == "Style")
					{
						style = new Style(childNode);
					}
				}
			}
		}
	}
}
