/*
 * Holds a chart legend's visibility, style, position, layout and whether it sits inside the plot
 * area, and maps them to and from a Legend element. A new legend is visible at RightTop. The
 * loader only overwrites fields whose child element is present and non-empty, so these defaults
 * survive partial input.
 */
using System;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class Legend
	{
		internal const string XmlName = "Legend";
		private bool visible = true;
		private Style style;
		private LegendPositionEnum position = LegendPositionEnum.RightTop;
		private LayoutEnum layout;
		private bool insidePlotArea;
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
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
		public LegendPositionEnum Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}
		public LayoutEnum Layout
		{
			get
			{
				return layout;
			}
			set
			{
				layout = value;
			}
		}
		public bool InsidePlotArea
		{
			get
			{
				return insidePlotArea;
			}
			set
			{
				insidePlotArea = value;
			}
		}
		public Legend()
		{
		}
		public Legend(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			// Every field except Style is always written, and booleans are lowercased to true or
			// false.
			writer.WriteElementString("Visible", Visible.ToString().ToLower());
			if (Style != null)
			{
				Style.Write(writer, version);
			}
			writer.WriteElementString("Position", Position.ToString());
			writer.WriteElementString("Layout", Layout.ToString());
			writer.WriteElementString("InsidePlotArea", InsidePlotArea.ToString().ToLower());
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
					if (childNode.Name == "Visible")
					{
						// Convert.ToBoolean accepts true or false in any case and throws on other
						// text.
						Visible = Convert.ToBoolean(childNode.InnerText);
					}
					else if (childNode.Name == "Style")
					{
						style = new Style(childNode);
					}
					else if (childNode.Name == "Position")
					{
						// Enum.Parse throws for a name that is not a member of the enum, and the
						// Layout branch below behaves the same way.
						position = (LegendPositionEnum)System.Enum.Parse(typeof(LegendPositionEnum), childNode.InnerText);
					}
					else if (childNode.Name == "Layout")
					{
						layout = (LayoutEnum)System.Enum.Parse(typeof(LayoutEnum), childNode.InnerText);
					}
					else if (childNode.Name == "InsidePlotArea")
					{
						InsidePlotArea = Convert.ToBoolean(childNode.InnerText);
					}
				}
			}
		}
	}
}
