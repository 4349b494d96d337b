/*
 * Holds a data point marker's type, size and style, and maps them to and from a Marker element.
 * Size is converted through Unit with the invariant culture in both directions, so the text Write
 * produces is what LoadFromXML reads back whatever the machine's locale.
 */
using System.Globalization;
using System.Xml;
using CyraVex.Designer.Controls.Unit;
namespace CyraVex.Document.Template.RDLReport
{
	public class Marker
	{
		internal const string XmlName = "Marker";
		private MarkerTypeEnum type;
		private Unit size;
		private Style style;
		public MarkerTypeEnum Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		public Unit Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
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
		public Marker()
		{
		}
		public Marker(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			writer.WriteElementString("Type", Type.ToString());
			// Type and Size are always written, while Style is written only when set.
			writer.WriteElementString("Size", Size.ToStringType(CultureInfo.InvariantCulture));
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
					if (childNode.Name == "Type")
					{
						// Enum.Parse throws for a name that is not a MarkerTypeEnum member.
						Type = (MarkerTypeEnum)System.Enum.Parse(typeof(MarkerTypeEnum), childNode.InnerText);
					}
					else if (childNode.Name == "Style")
					{
						style = new Style(childNode);
					}
					else if (childNode.Name == "Size")
					{
						// Parsing with the invariant culture matches the ToStringType call in
						// Write.
						Size = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
					}
				}
			}
		}
	}
}
