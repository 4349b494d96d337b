/*
 * Represents a rectangle container in an RDL report definition, reading its element and a nested
 * ReportItems collection from XML and writing them back in the 2005 or the 2008 form. Page-break
 * state is held in one BreakLocation value, and PageBreakAtStart and PageBreakAtEnd are views over
 * it, so the 2005 boolean elements and the 2008 PageBreak element load into the same field. Name,
 * position, style and other common data are handled by the ReportItem base, which both LoadFromXML
 * and Write call before the rectangle-specific elements.
 */
#region Imported Types

using System;
using System.Xml;

#endregion

namespace CyraVex.Document.Template.RDLReport
{
	using Version = RDLVersion.Version;
	public class Rectangle : ReportItem
	{
		internal const string XmlName = "Rectangle";

		bool keepTogether = true;
		ReportItemCollection reportItems;

		BreakLocation breakLocation = BreakLocation.None;

		string linkToChild = String.Empty;

		bool omitBorderOnPageBreak;

		#region Constructors (2) 

		public Rectangle() : base(null) { }

		public Rectangle(string name) : base(name) { }

		public Rectangle(XmlNode node) : base(null) { LoadFromXML(node); }

		#endregion Constructors 

		#region Properties (6) 

		// Gets or sets a value specifying the location where pagebreak should appear

		public BreakLocation BreakLocation
		{
			get { return breakLocation; }
			set { breakLocation = value; }
		}

		// Specifies wether pagebreak should appear at the end

		public bool PageBreakAtEnd
		{
			get { return (BreakLocation == BreakLocation.End || BreakLocation == BreakLocation.StartAndEnd); }
			set
			{
				// Sets the end flag and keeps the start flag: from Start, true gives StartAndEnd
				// and false gives Start again; from None, true gives End.
				if (value)
					if (PageBreakAtStart)
						BreakLocation = BreakLocation.StartAndEnd;
					else
						BreakLocation = BreakLocation.End;
				else if (PageBreakAtStart)
					BreakLocation = BreakLocation.Start;
				else
					BreakLocation = BreakLocation.None;
			}
		}

		// Specifies wether pagebreak should appear at the start

		public bool PageBreakAtStart
		{
			get { return (BreakLocation == BreakLocation.Start || BreakLocation == BreakLocation.StartAndEnd); }
			set
			{
				// Mirrors the PageBreakAtEnd setter: from End, true gives StartAndEnd; from
				// StartAndEnd, false gives End.
				if (value)
					if (PageBreakAtEnd)
						BreakLocation = BreakLocation.StartAndEnd;
					else
						BreakLocation = BreakLocation.Start;
				else if (PageBreakAtEnd)
					BreakLocation = BreakLocation.End;
				else
					BreakLocation = BreakLocation.None;
			}
		}

		public bool KeepTogether
		{
			get { return keepTogether; }
			set { keepTogether = value; }
		}

		public bool OmitBorderOnPageBreak
		{
			get { return omitBorderOnPageBreak; }
			set { omitBorderOnPageBreak= value; }
		}

		public string LinkToChild
		{
			get { return linkToChild; }
			set { linkToChild = value; }
		}

		public ReportItemCollection ReportItems
		{
			get { return reportItems; }
			set { reportItems = value; }
		}

		#endregion Properties 

		#region Methods (4) 

		// Public Methods (4) 

		public override void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
				return;

			base.LoadFromXML(node);

			foreach (XmlNode child in node.ChildNodes)
			{
				// Convert.ToBoolean accepts only "true" or "false" in any case, with surrounding
				// whitespace allowed, and throws FormatException for anything else. The two
				// boolean break elements go through the property setters, so loading both as true
				// yields StartAndEnd. Empty LinkToChild text keeps the previous value.
				if (child.Name == "ReportItems")
					reportItems = new ReportItemCollection(child);
				else if (child.Name == "PageBreakAtStart")
					PageBreakAtStart = Convert.ToBoolean(child.InnerText);
				else if (child.Name == "PageBreakAtEnd")
					PageBreakAtEnd = Convert.ToBoolean(child.InnerText);
				else if (child.Name == "PageBreak")
				{
					// Check the child nodes to find if they are PageBreakAtStart and/or PageBreakAtEnd

					foreach (XmlNode childBreak in child.ChildNodes)
					{
						if (childBreak.Name == "BreakLocation")
						{
							// Enum.Parse here is case-sensitive and throws ArgumentException for
							// text that is not a BreakLocation member name.
							if (!String.IsNullOrEmpty(child.InnerText))
								BreakLocation = (BreakLocation)Enum.Parse(typeof(BreakLocation), child.InnerText);
						}
					}
				}
				else if (child.Name == "KeepTogether")
					keepTogether = Convert.ToBoolean(child.InnerText);
				else if (child.Name == "OmitBorderOnPageBreak")
					omitBorderOnPageBreak = Convert.ToBoolean(child.InnerText);
				else if (child.Name == "LinkToChild")
					if (!String.IsNullOrEmpty(child.InnerText))
						linkToChild = child.InnerText;
			}
		}

		#region Overrides

		/// <summary>
		/// base.Write writes the Name attribute, so it must come right after WriteStartElement,
		/// because XmlWriter accepts attributes only before any child content.
		/// </summary>
		public override void Write(XmlWriter writer, Version version)
		{
			// Write opening tag

			writer.WriteStartElement(XmlName);

			// Write common properties

			base.Write(writer, version);

			// Write ReportItems element

			if (reportItems != null)
				reportItems.Write(writer, version);

			// RDL 2005

			if (version == Version.RDL2005)
			{
				// Boolean.ToString gives "True" or "False", so ToLower produces the "true"/"false"
				// form; KeepTogether, OmitBorderOnPageBreak and LinkToChild are not written for
				// this version.
				writer.WriteElementString("PageBreakAtStart", PageBreakAtStart.ToString().ToLower());
				writer.WriteElementString("PageBreakAtEnd", PageBreakAtEnd.ToString().ToLower());
			}

			else // Rdl 2008
			{
				// Every version other than RDL2005 takes this branch. A None location writes no
				// PageBreak element, and any other location is written by its enum name, e.g.
				// StartAndEnd.
				if (breakLocation != BreakLocation.None)
				{
					writer.WriteStartElement("PageBreak");
					writer.WriteElementString("BreakLocation", breakLocation.ToString());
					writer.WriteEndElement();
				}

				writer.WriteElementString("KeepTogether", keepTogether.ToString().ToLower());
				writer.WriteElementString("OmitBorderOnPageBreak", omitBorderOnPageBreak.ToString().ToLower());

                if (!String.IsNullOrEmpty(linkToChild))
					writer.WriteElementString("LinkToChild", linkToChild);
			}

			// Write closing tag

			writer.WriteEndElement();
		}

		#endregion

		#region AddChildReportItems
		/// <summary>
		/// Adds each direct child under its Name and then recurses into it, so the dictionary
		/// receives the whole subtree in depth-first pre-order; a null ReportItems adds nothing.
		/// </summary>
		public override void AddChildReportItems(MultiValuesDictionary dict)
		{
			if (this != null && this.ReportItems != null)
			{
				foreach (ReportItem ri in this.ReportItems)
				{
					dict.Add(ri.Name, ri);

					ri.AddChildReportItems(dict);
				}
			}
		}
		#endregion

		#endregion Methods 
	}
}
