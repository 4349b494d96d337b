/*
 * Models a run of text inside a paragraph, and the TextRuns list that holds such runs, loading
 * each from RDL XML and writing it back. A TextRun keeps strings that default to empty, plus
 * optional Style and ActionInfo objects that it builds and writes through their own types.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for TextRun.
	/// </summary>
	public class TextRun
	{
		internal const string XmlName = "TextRun";

		/// <summary>
		/// String fields start empty, so a TextRun built from an XML node with missing children
		/// holds empty strings rather than null.
		/// </summary>
		String label = String.Empty;

		public String Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}

		String aValue = String.Empty;

		public String Value
		{
			get
			{
				return aValue;
			}
			set
			{
				aValue = value;
			}
		}

		Style style;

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

		ActionInfo actionInfo;

		public ActionInfo ActionInfo
		{
			get
			{
				return actionInfo;
			}
			set
			{
				actionInfo = value;
			}
		}

		String toolTip = String.Empty;

		public String ToolTip
		{
			get
			{
				return toolTip;
			}
			set
			{
				toolTip = value;
			}
		}

		public TextRun(string value)
		{
			Value = value;
		}

		public TextRun(XmlNode node)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(TextRun.XmlName);

			if (!String.IsNullOrEmpty(label))
			{
				writer.WriteElementString("Label", label);
			}
			// Value is written even when it is empty, while Label and ToolTip are omitted when
			// null or empty.
			writer.WriteElementString("Value", aValue);

			// Style and ActionInfo are emitted only when they were loaded or assigned.
			if (style != null)
			{
				style.Write(writer, version);
			}

			if (actionInfo != null)
			{
				actionInfo.Write(writer, version);
			}

			if (!String.IsNullOrEmpty(toolTip))
			{
				writer.WriteElementString("ToolTip", toolTip);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "Label")
				{
					this.label = xmlNode.InnerText;
				}
				else if (xmlNode.Name == "Value")
				{
					this.aValue = xmlNode.InnerText;
				}
				else if (xmlNode.Name == "Style")
				{
					this.style = new Style(xmlNode);
				}
				else if (xmlNode.Name == "ActionInfo")
				{
					this.actionInfo = new ActionInfo(xmlNode);
				}
				else if (xmlNode.Name == "ToolTip")
				{
					this.ToolTip = xmlNode.InnerText;
				}
			}
		}
	}

	/// <summary>
	/// Summary description for TextRun.
	/// </summary>
	public class TextRuns : List<TextRun>
	{
		internal const string XmlName = "TextRuns";

		public TextRuns()
		{
		}

		public TextRuns(XmlNode node)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(TextRuns.XmlName);

			foreach (TextRun textRun in this)
			{
				textRun.Write(writer, version);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// Each child node becomes a TextRun whatever its name, and a node not named TextRun
			// produces a run with an empty Value. New runs are appended after any runs already in
			// the list.
			foreach (XmlNode textRunNode in node.ChildNodes)
			{
				TextRun textRun = new TextRun(textRunNode);
				this.Add(textRun);
			}
		}
	}

}
