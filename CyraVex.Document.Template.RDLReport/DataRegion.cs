/*
 * Base for report items bound to a data set. On top of ReportItem it adds the data set name,
 * no-rows text, keep-together flag, page breaks, filters and sorting. Write appends these after
 * the base item's elements, in the layout of the requested RDL version. LoadFromXML reads both
 * layouts back, so a region loaded from one version can be written as the other. The two
 * page-break booleans are views over the single breakLocation field.
 */
using System;
using System.Xml;

using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
	public abstract class DataRegion : ReportItem
	{
		bool keepTogether = false;
		string noRows;
		string dataSetName;
		BreakLocation breakLocation = BreakLocation.None;
        FilterCollection filters;
        Sorting sorting;

        public bool KeepTogether
        {
            get { return keepTogether; }
            set { keepTogether = value; }
        }

        public string NoRows
        {
            get { return noRows; }
            set { noRows = value; }
        }

        public string DataSetName
        {
            get { return dataSetName; }
            set { dataSetName = value; }
        }

		public BreakLocation BreakLocation
		{
			get { return breakLocation; }
			set { breakLocation = value; }
		}

        /// <summary>
        /// Setting this flag keeps the end flag as it was. From End, setting true gives
        /// StartAndEnd; from StartAndEnd, setting false gives End.
        /// </summary>
        public bool PageBreakAtStart
        {
            get { return breakLocation == BreakLocation.Start || breakLocation == BreakLocation.StartAndEnd; }
			set 
			{ 
				if (value == true)
				{
					if (PageBreakAtEnd)
						breakLocation = BreakLocation.StartAndEnd;
					else
						breakLocation = BreakLocation.Start;
				}
				else
				{
					if (PageBreakAtEnd)
						breakLocation = BreakLocation.End;
					else
						breakLocation = BreakLocation.None;
				}
			}
        }

        /// <summary>
        /// Mirror of PageBreakAtStart. From Start, setting true gives StartAndEnd; from
        /// StartAndEnd, setting false gives Start.
        /// </summary>
        public bool PageBreakAtEnd
        {
            get { return breakLocation == BreakLocation.End || breakLocation == BreakLocation.StartAndEnd; }
			set 
			{ 
				if (value == true)
				{
					if (PageBreakAtStart)
						breakLocation = BreakLocation.StartAndEnd;
					else
						breakLocation = BreakLocation.End;
				}
				else
				{
					if (PageBreakAtStart)
						breakLocation = BreakLocation.Start;
					else
						breakLocation = BreakLocation.None;
				}
			}
        }

        public FilterCollection Filters
        {
            get { return filters; }
            set { filters=value; }
        }

		public Sorting Sorting
		{
			get { return sorting; }
			set { sorting = value; }
		}

		public DataRegion() : base()
		{
		}

		public DataRegion(string name) : base(name)
		{
		}

		public override void Write(XmlWriter writer, RDLVersion.Version version)
		{
			// Base elements are written first, so these children follow the common report item
			// elements in the output.
			base.Write(writer, version);

			// Booleans are lowercased, so "True" becomes "true". KeepTogether is written only for
			// RDL2005.
			if (version == RDLVersion.Version.RDL2005)
				writer.WriteElementString("KeepTogether", this.KeepTogether.ToString().ToLower() );
            if (!string.IsNullOrEmpty(NoRows))
            {
				if (version == RDLVersion.Version.RDL2005)
					writer.WriteElementString("NoRows", NoRows);
				else
					writer.WriteElementString("NoRowsMessage", NoRows);
            }
            if (!string.IsNullOrEmpty(DataSetName))
            {
				writer.WriteElementString("DataSetName", DataSetName);
            }

			// RDL2005 stores page breaks as two booleans, written every time. Later versions use a
			// PageBreak element holding the enum name, left out entirely when there is no break.
			if (version == RDLVersion.Version.RDL2005)
			{
				writer.WriteElementString("PageBreakAtStart", this.PageBreakAtStart.ToString().ToLower() );
				writer.WriteElementString("PageBreakAtEnd", this.PageBreakAtEnd.ToString().ToLower() );
			}
			else if (breakLocation != BreakLocation.None)
			{
				writer.WriteStartElement("PageBreak");

				writer.WriteElementString("BreakLocation", this.breakLocation.ToString() );

				writer.WriteEndElement();
			}

            if (Filters!=null)
                Filters.Write(writer,version);

			// Sorting is written only for RDL2008, so it is dropped when writing RDL2005.
			if (version== RDLVersion.Version.RDL2008 && sorting != null)
				sorting.Write(writer, version);
		}

		public override void LoadFromXML(System.Xml.XmlNode node)
		{
			base.LoadFromXML(node);

			foreach(XmlNode p in node.ChildNodes)
			{
				if (p.Name == "KeepTogether")
                {
                    // Empty text leaves the default. Any text other than true or false (in any
                    // case) makes Convert.ToBoolean throw a FormatException.
                    if (!string.IsNullOrEmpty(p.InnerText))
					    KeepTogether = Convert.ToBoolean(p.InnerText);
                }
				else if (p.Name == "NoRows")
				{
					NoRows = p.InnerText;
				}
				else if (p.Name == "NoRowsMessage")
				{
					NoRows = p.InnerText;
				}
				else if (p.Name == "DataSetName")
				{
					DataSetName = p.InnerText;
				}
				else if (p.Name == "PageBreakAtStart")
				{
                    // The two break elements are applied in document order through the property
                    // setters. For example, PageBreakAtStart true followed by PageBreakAtEnd true
                    // ends as StartAndEnd.
                    if (!string.IsNullOrEmpty(p.InnerText))
						PageBreakAtStart = Convert.ToBoolean(p.InnerText);

				}
				else if (p.Name == "PageBreakAtEnd")
				{
                    if (!string.IsNullOrEmpty(p.InnerText))
						PageBreakAtEnd = Convert.ToBoolean(p.InnerText);
				}
				else if (p.Name == "PageBreak")
				{
					foreach (XmlNode r in p.ChildNodes)
					{
						// Enum.Parse is case-sensitive here and throws on a name that is not a
						// BreakLocation member.
						if (r.Name == "BreakLocation")
							this.breakLocation = (BreakLocation) Enum.Parse(typeof(BreakLocation), r.InnerText);
					}
				}
				else if (p.Name == "Filters")
				{
					Filters = new FilterCollection(p);
				}
				else if (p.Name == "Sorting" || p.Name == "SortExpressions")
				{
                    // Both element names load into a Sorting object; a later one replaces an
                    // earlier one.
                    this.Sorting = new Sorting(p);
                }
			}
		}
	}
}
