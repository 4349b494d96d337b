/*
 * Describes the label on a data point (style, value text, visibility, position and rotation) and
 * round-trips it through a DataLabel element. Missing or empty children leave a field at its
 * default: hidden, the enum's default position and rotation 0.
 */
using System;
using System.Xml;
namespace CyraVex.Document.Template.RDLReport
{
	public class DataLabel
	{
		internal const string XmlName = "DataLabel";
		private Style style;
		private string labelValue;
		private bool visible;
		private DataLabelPositionEnum position;
		private int rotation;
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
		public string Value
		{
			get
			{
				return labelValue;
			}
			set
			{
				labelValue = value;
			}
		}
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
		public DataLabelPositionEnum Position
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
		public int Rotation
		{
			get
			{
				return rotation;
			}
			set
			{
				rotation = value;
			}
		}
		public DataLabel()
		{
		}
		public DataLabel(XmlNode node)
			: this()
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
			// Value is left out when null or empty, while Visible, Position and Rotation are
			// always written.
			if (!string.IsNullOrEmpty(Value))
			{
				writer.WriteElementString("Value", Value);
			}
			// Booleans are lowercased so the element holds true or false rather than .NET's True
			// or False.
			writer.WriteElementString("Visible", Visible.ToString().ToLower());
			writer.WriteElementString("Position", Position.ToString());
			writer.WriteElementString("Rotation", Rotation.ToString());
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
					if (childNode.Name == "Style")
					{
						Style = new Style(childNode);
					}
					else if (childNode.Name == "Value")
					{
						Value = childNode.InnerText;
					}
					else if (childNode.Name == "Visible")
					{
						// Convert.ToBoolean accepts true or false in any case and throws on other
						// text, so the lowercased value written above reads back.
						Visible = System.Convert.ToBoolean(childNode.InnerText);
					}
					else if (childNode.Name == "Position")
					{
						// Enum.Parse throws for an unknown position name, and Convert.ToInt32
						// below throws on non-numeric rotation text.
						Position = (DataLabelPositionEnum)System.Enum.Parse(typeof(DataLabelPositionEnum), childNode.InnerText);
					}
					else if (childNode.Name == "Rotation")
					{
						Rotation = System.Convert.ToInt32(childNode.InnerText);
					}
				}
			}
		}
	}
}
