/*
 * Models a report paragraph and a list of paragraphs, reading them from and writing them to RDL
 * XML elements named Paragraph and Paragraphs. Paragraphs.LoadFromXML turns each child node into a
 * Paragraph. Paragraph.LoadFromXML copies recognised child elements into fields and hands TextRuns
 * and Style to their own types. Write walks the same tree back out and passes the version down to
 * TextRuns and Style. Optional values are left out of the output when they are null, empty, None
 * or zero, so defaults produce no element.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for Paragraph.
	/// </summary>
	public class Paragraph
	{
		internal const string XmlName = "Paragraph";
		Unit leftIndent;
		Unit rightIndent;
		Unit hangingIndent;
		Style style;
		ListStyle listStyle;
		int listLevel;
		Unit spaceBefore;
		Unit spaceAfter;

		#region Public Properties

		public TextRuns TextRuns
		{
			get
			{
				return this.textRuns;
			}
			set
			{
				this.textRuns = value;
			}
		}
		/// <summary>
		/// Initialised here so that a paragraph loaded from XML without a TextRuns child still has
		/// an empty, non-null list for Write to emit.
		/// </summary>
		TextRuns textRuns = new TextRuns();

		public Unit LeftIndent
		{
			get
			{
				return leftIndent;
			}
			set
			{
				leftIndent = value;
			}
		}

		public Unit RightIndent
		{
			get
			{
				return rightIndent;
			}
			set
			{
				rightIndent = value;
			}
		}

		public Unit HangingIndent
		{
			get
			{
				return hangingIndent;
			}
			set
			{
				hangingIndent = value;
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

		public ListStyle ListStyle
		{
			get
			{
				return listStyle;
			}
			set
			{
				listStyle = value;
			}
		}

		public int ListLevel
		{
			get
			{
				return listLevel;
			}
			set
			{
				listLevel = value;
			}
		}

		public Unit SpaceBefore
		{
			get
			{
				return spaceBefore;
			}
			set
			{
				spaceBefore = value;
			}
		}

		public Unit SpaceAfter
		{
			get
			{
				return spaceAfter;
			}
			set
			{
				spaceAfter = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Wraps plain text as a paragraph holding exactly one TextRun, with every formatting field
		/// left at its default.
		/// </summary>
		public Paragraph(string value)
		{
			textRuns.Add(new TextRun(value));
		}

		public Paragraph(XmlNode node)
		{
			LoadFromXML(node);
		}

		#endregion

		#region Public Methods

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			// Children are written in a fixed order: TextRuns first, then the indents, Style, list
			// settings and spacing. LoadFromXML accepts them in any order.
			writer.WriteStartElement(Paragraph.XmlName);
			this.textRuns.Write(writer, version);

			if (this.leftIndent != null && !this.leftIndent.IsEmpty)
			{
				writer.WriteElementString("LeftIndent", this.leftIndent.ToStringType(CultureInfo.InvariantCulture));
			}
			if (this.rightIndent != null && !this.rightIndent.IsEmpty)
			{
				writer.WriteElementString("RightIndent", this.rightIndent.ToStringType(CultureInfo.InvariantCulture));
			}
			if (this.hangingIndent != null && !this.hangingIndent.IsEmpty)
			{
				writer.WriteElementString("HangingIndent", this.hangingIndent.ToStringType(CultureInfo.InvariantCulture));
			}
			if (this.style != null)
			{
				this.style.Write(writer, version);
			}

			// The enum name is written as text, which matches the Enum.Parse call in LoadFromXML,
			// so the value round-trips.
			if (this.listStyle != ListStyle.None)
			{
				writer.WriteElementString("ListStyle", this.listStyle.ToString());
			}
			// Level 0 counts as unset and is omitted.
			if (this.listLevel != 0)
			{
				writer.WriteElementString("ListLevel", this.listLevel.ToString());
			}
			if (this.spaceBefore != null && !this.spaceBefore.IsEmpty)
			{
				writer.WriteElementString("SpaceBefore", this.spaceBefore.ToStringType(CultureInfo.InvariantCulture));
			}
			if (this.spaceAfter != null && !this.spaceAfter.IsEmpty)
			{
				writer.WriteElementString("SpaceAfter", this.spaceAfter.ToStringType(CultureInfo.InvariantCulture));
			}
			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			// A null node, or a node with another element name, leaves the object at its defaults
			// instead of throwing.
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// Unknown child elements are ignored, and when a name appears twice the later one
			// wins.
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "TextRuns")
				{
					// Replaces the existing list rather than appending to it.
					this.textRuns = new TextRuns(xmlNode);
				}
				else if (xmlNode.Name == "LeftIndent")
				{
					this.leftIndent = Unit.Parse(xmlNode.InnerText, CultureInfo.InvariantCulture);
				}
				else if (xmlNode.Name == "RightIndent")
				{
					this.rightIndent = Unit.Parse(xmlNode.InnerText, CultureInfo.InvariantCulture);
				}
				else if (xmlNode.Name == "HangingIndent")
				{
					this.hangingIndent = Unit.Parse(xmlNode.InnerText, CultureInfo.InvariantCulture);
				}
				else if (xmlNode.Name == "Style")
				{
					this.style = new Style(xmlNode);
				}
				else if (xmlNode.Name == "ListStyle")
				{
					// Enum.Parse is case-sensitive here and throws ArgumentException for a name
					// that is not in ListStyle.
					this.listStyle = (ListStyle)Enum.Parse(typeof(ListStyle),
						xmlNode.InnerText);
				}
				else if (xmlNode.Name == "ListLevel")
				{
					// Throws FormatException when the text is not an integer.
					this.listLevel = Convert.ToInt32(xmlNode.InnerText);
				}
				else if (xmlNode.Name == "SpaceBefore")
				{
					this.spaceBefore = Unit.Parse(xmlNode.InnerText, CultureInfo.InvariantCulture);
				}
				else if (xmlNode.Name == "SpaceAfter")
				{
					this.spaceAfter = Unit.Parse(xmlNode.InnerText, CultureInfo.InvariantCulture);
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Summary description for Paragraph.
	/// </summary>
	public class Paragraphs : List<Paragraph>
	{
		internal const string XmlName = "Paragraphs";

		/// <summary>
		/// Builds a single-paragraph list from plain text; for example, "Total" gives one Paragraph
		/// whose one TextRun has Value "Total".
		/// </summary>
		public Paragraphs(string value)
		{
			this.Add(new Paragraph(value));
		}

		public Paragraphs(XmlNode node)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(Paragraphs.XmlName);

			foreach (Paragraph p in this)
			{
				p.Write(writer, version);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != Paragraphs.XmlName)
			{
				return;
			}

			// Every child node becomes a Paragraph whatever its name, and a node not named
			// Paragraph yields one with an empty TextRuns list. Items are appended, so earlier
			// entries remain.
			foreach (XmlNode paragraphNode in node.ChildNodes)
			{
				Paragraph paragraph = new Paragraph(paragraphNode);
				Add(paragraph);
			}
		}
	}
}
