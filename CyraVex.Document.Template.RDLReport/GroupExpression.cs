/*
 * Reads and writes the grouping and sorting parts of an RDL report definition as XML, in the 2005
 * or the 2008 layout chosen by a Version argument. Each class loads from an XmlNode and returns
 * early when the node is null or has an unexpected element name. Each class writes itself through
 * an XmlWriter and skips many empty or default values. Grouping hands its expression list to
 * GroupExpressionCollection, and Sorting writes each SortBy in list order, passing its version
 * down so that nested elements match the outer layout. Loading accepts the element names of either
 * layout, so a definition read in one layout can be written in the other.
 */
#region Imported Types

using System;
using System.Collections.Generic;
using System.Xml;

#endregion

namespace CyraVex.Document.Template.RDLReport
{
	using Version = RDLVersion.Version;

    #region GroupExpressionCollection

    /// <summary>
    /// Expressions a group is keyed on. The list is written only when it holds at least one entry.
    /// </summary>
    public class GroupExpressionCollection : List<string>
	{
		/// <summary>
		/// Element name that LoadFromXML checks and Write emits; each entry becomes a
		/// GroupExpression child under it.
		/// </summary>
		internal const string XmlName = "GroupExpressions";

		#region Constructors (2) 

		public GroupExpressionCollection() { }

		public GroupExpressionCollection(XmlNode node)
			: this() { LoadFromXML(node); }

		#endregion Constructors 

		#region Methods (3) 

		// Public Methods (3) 

		public void Write(XmlWriter writer)
		{
			// An empty list writes no wrapper at all, so a group without expressions gets no empty
			// GroupExpressions element.
			if (Count == 0)
				return;

			writer.WriteStartElement(XmlName);

			foreach (string groupExp in this)
				writer.WriteElementString("GroupExpression", groupExp);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Appends the text of every GroupExpression child to the existing entries without clearing
		/// them, so loading the same node twice doubles the list. Other children are ignored.
		/// </summary>
		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
				return;

			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == "GroupExpression")
					Add(child.InnerText);
			}
		}

		#endregion Methods 
    }
	#endregion

    #region Grouping

    /// <summary>
    /// A grouping for data regions. The 2005 format writes it as Grouping and the 2008 format as
    /// Group, and both element names are accepted when loading.
    /// </summary>
    public class Grouping
	{
		internal const string XmlName = "Grouping";
		internal const string XmlName2008 = "Group"; //GroupType 2008

		/// <summary>
		/// Write emits nothing while this is null or empty, and LoadFromXML reads it from the Name
		/// attribute.
		/// </summary>
		string name;

		string label;

		/// <summary>
		/// Created by every constructor, so Write can call into it unless the property setter
		/// replaces it.
		/// </summary>
		GroupExpressionCollection groupExpressions;

		/// <summary>
		/// None means no page break. PageBreakAtStart and PageBreakAtEnd both read and write this
		/// single field rather than separate flags.
		/// </summary>
		BreakLocation breakLocation = BreakLocation.None;
		bool keepTogether;

		/// <summary>
		/// Null unless loaded or assigned. Write skips filters while they are null, and skips
		/// variables while they are null or empty.
		/// </summary>
		FilterCollection filters;
        Variables variables;
		string parent;
		string dataElementName;
		string dataCollectionName;
		DataElementOutputEnum dataElementOutput = DataElementOutputEnum.Auto;

		#region Constructors (4) 

		public Grouping() { groupExpressions = new GroupExpressionCollection(); }

		public Grouping(string name) : this() { this.name = name; }

		public Grouping(XmlNode node) : this() { LoadFromXML(node); }

		/// <summary>
		/// A null or empty expression is not added, so Grouping("g", "") starts with an empty
		/// expression list.
		/// </summary>
		public Grouping(string name, string expression) : this(name)
		{
			if (!string.IsNullOrEmpty(expression))
				groupExpressions.Add(expression);
		}

		#endregion Constructors 

		#region Properties (10) 

		public string Name
		{
			get { return name; }
			set { name= value; }
		}

		public string Label
		{
			get { return label; }
			set { label = value; }
		}

		public GroupExpressionCollection GroupExpressions
		{
			get { return groupExpressions; }
			set { groupExpressions = value; }
		}

		// Gets or sets a value specifying the location where pagebreak should appear
		public BreakLocation BreakLocation
		{
			get { return breakLocation; }
			set { breakLocation = value; }
		}


		public bool PageBreakAtEnd
		{
			get { return (BreakLocation == BreakLocation.End || BreakLocation == BreakLocation.StartAndEnd); }
			// Changes only the end half of BreakLocation and keeps the start half. From None,
			// setting PageBreakAtStart true gives Start, then setting this true gives StartAndEnd,
			// and then setting PageBreakAtStart false leaves End.
			set
			{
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


		public bool PageBreakAtStart
		{
			get { return (BreakLocation == BreakLocation.Start || BreakLocation == BreakLocation.StartAndEnd); }
			// Mirrors PageBreakAtEnd by changing only the start half. Start plus false gives None,
			// while StartAndEnd plus false gives End.
			set
			{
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

		//RDL 2008

		public FilterCollection Filters
		{
			get { return filters; }
			set { filters = value; }
		}

		public Variables Variables
		{
			get { return variables; }
			set { variables = value; }
		}

		public string Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		public string DataElementName
		{
			get { return dataElementName; }
			set { dataElementName = value; }
		}

		public string DataCollectionName
		{
			get { return dataCollectionName; }
			set { dataCollectionName = value; }
		}

		public DataElementOutputEnum DataElementOutput 
		{
			get { return dataElementOutput; }
			set { dataElementOutput = value; }
		}

		#endregion Properties 

		#region Methods (2) 


		/// <summary>
		/// Writes a Grouping element for RDL2005; any other version takes the 2008 branch and
		/// writes Group. The child order is fixed: label and page-break settings, then variables
		/// for 2008, then expressions, filters, parent and data-element settings. KeepTogether is
		/// written only in the 2005 layout, only when true, and under its own XML namespace.
		/// </summary>
		public void Write(XmlWriter writer, Version version)
		{
			// A grouping without a name writes no element at all.
			if (string.IsNullOrEmpty(Name))
				return;

            if (version == Version.RDL2005)
                writer.WriteStartElement(Grouping.XmlName);
            else
                writer.WriteStartElement(Grouping.XmlName2008);

            writer.WriteAttributeString("Name", Name);

			// RDL 2005

			if (version == Version.RDL2005)
			{
				// The same label field is written as Label in 2005 and as DocumentMapLabel in
				// 2008, and loading maps both names back to it.
				if (!string.IsNullOrEmpty(Label))
					writer.WriteElementString("Label", Label);

				// Both page-break flags are written in the 2005 layout even when false. ToLower
				// turns bool's True/False into true/false, which Convert.ToBoolean reads back.
				writer.WriteElementString("PageBreakAtStart", PageBreakAtStart.ToString().ToLower());
				writer.WriteElementString("PageBreakAtEnd", PageBreakAtEnd.ToString().ToLower());

				//cyravex

				if (keepTogether)
					writer.WriteElementString("KeepTogether", "cyravex", keepTogether.ToString().ToLower());
			}

			else // Rdl 2008
			{
				if (!string.IsNullOrEmpty(Label))
					writer.WriteElementString("DocumentMapLabel", Label);

				// The 2008 layout has no separate start and end flags. The combined value is
				// written by its enum name, for example StartAndEnd, inside a PageBreak element,
				// and None writes nothing.
				if (breakLocation != BreakLocation.None)
				{
					writer.WriteStartElement("PageBreak");
					writer.WriteElementString("BreakLocation", breakLocation.ToString());
					writer.WriteEndElement();
				}


				// Variables exist only in the 2008 format, so they are left out when writing the
				// 2005 format.
				if (variables != null && variables.Count > 0)
					variables.Write(writer, version);
			}

			// Group expressions

			GroupExpressions.Write(writer);

			// Filters

			if (filters != null)
				filters.Write(writer, version);


			// Parent and DataElementName are written in both layouts, but only when non-empty.
			if (!string.IsNullOrEmpty(parent))
				writer.WriteElementString("Parent", parent);


			if (!string.IsNullOrEmpty(DataElementName))
				writer.WriteElementString("DataElementName", DataElementName);


			// DataCollectionName is written only for 2005, though loading reads it from either
			// layout.
			if (version == Version.RDL2005)
			{
				if (!string.IsNullOrEmpty(DataCollectionName))
					writer.WriteElementString("DataCollectionName", DataCollectionName);
			}

			// Auto is the initial value and is left implicit. Any other value is written by its
			// enum name, which LoadFromXML parses back.
			if (DataElementOutput != DataElementOutputEnum.Auto)
				writer.WriteElementString("DataElementOutput", DataElementOutput.ToString());
		
			// Write closing tag

			writer.WriteEndElement();
		}


		/// <summary>
		/// Fills this instance from a Grouping or Group element, accepting child names of both
		/// layouts in any order. Fields the node lacks keep their current values, group expressions
		/// are appended, and filters and variables are replaced by new objects. Convert.ToBoolean
		/// and Enum.Parse throw on text they cannot read, which stops loading partway.
		/// </summary>
		public void LoadFromXML(XmlNode node)
		{
            if (node == null || (node.Name != Grouping.XmlName && node.Name != Grouping.XmlName2008))
				return;

			// A Name attribute is required. Loading a node without one throws.
			name = node.Attributes["Name"].Value;

			// The page-break flags go through the properties, so a 2005 node with both set true
			// ends as StartAndEnd whichever comes first. A later PageBreak element overwrites that
			// result.
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				XmlNode child = node.ChildNodes[i];
				
				// When both Label and DocumentMapLabel appear, the one later in document order
				// wins.
				if (child.Name == "GroupExpressions")
					this.GroupExpressions.LoadFromXML(child);
				
				else if (child.Name == "Filters")
					filters = new FilterCollection(child);

                else if (child.Name == "Variables")
                    variables = new Variables(child);
				
				else if (child.Name == "Label")
					label = child.InnerText;
				
				else if (child.Name == "DocumentMapLabel")
					label = child.InnerText;
				
				else if (child.Name == "PageBreakAtStart")
					PageBreakAtStart = Convert.ToBoolean(child.InnerText);

				else if (child.Name == "PageBreakAtEnd")
					PageBreakAtEnd = Convert.ToBoolean(child.InnerText);
				
				else if (child.Name == "KeepTogether")
					keepTogether = Convert.ToBoolean(child.InnerText);
				
				else if (child.Name == "PageBreak")
				{
					// Check the child nodes to find if they are PageBreakAtStart and/or PageBreakAtEnd

					foreach (XmlNode childBreak in child.ChildNodes)
						if (childBreak.Name == "BreakLocation")
							if (!String.IsNullOrEmpty(childBreak.InnerText))
								this.BreakLocation = (BreakLocation)Enum.Parse(typeof (BreakLocation), childBreak.InnerText);
				}
				else if (child.Name == "Parent")
					Parent = child.InnerText;
				
				else if (child.Name == "DataElementName")
					DataElementName = child.InnerText;
				
				else if (child.Name == "DataCollectionName")
					DataCollectionName = child.InnerText;
				
				else if (child.Name == "DataElementOutput")
					DataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof (DataElementOutputEnum), child.InnerText);
			}
		}

		#endregion Methods 
    }
	#endregion

    #region SortBy

    /// <summary>
    /// One sort key. The 2005 element SortBy holds a SortExpression child, while the 2008 element
    /// SortExpression holds a Value child.
    /// </summary>
    public class SortBy
	{
		/// <summary>
		/// SortBy is the 2005 element name and SortExpression is the 2008 one.
		/// </summary>
		internal const string XmlName = "SortBy";
		internal const string XmlName2008 = "SortExpression";

		string sortExpression;
		DirectionEnum direction;

		#region Constructors (3) 

		/// <summary>
		/// Starts with a null expression and ascending direction.
		/// </summary>
		public SortBy() : this(null, DirectionEnum.Ascending) { }

		/// <summary>
		/// Direction stays Ascending when the node has no Direction child.
		/// </summary>
		public SortBy(XmlNode node) : this(null, DirectionEnum.Ascending) { LoadFromXML(node); }

		public SortBy(string expression, DirectionEnum _direction)
		{
			sortExpression = expression;

			direction = _direction;
		}

		#endregion Constructors 

		#region Properties (2) 

		public string SortExpression
		{
			get { return sortExpression; }
			set { sortExpression = value; }
		}

		public DirectionEnum Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		#endregion Properties 

		#region Methods (2) 

		/// <summary>
		/// Both layouts write the expression and the direction; only the element names differ.
		/// Direction is written by its enum name, which LoadFromXML parses back with Enum.Parse.
		/// </summary>
		public void Write(XmlWriter writer, Version version)
		{
			if (version == Version.RDL2005)
			{
				writer.WriteStartElement(SortBy.XmlName);
				// In the 2005 format the child element happens to share its name with the 2008
				// parent element, so the constant is reused here.
				writer.WriteElementString(SortBy.XmlName2008, SortExpression);
				writer.WriteElementString("Direction", Direction.ToString());
				writer.WriteEndElement();
			}
			else // RDL 2008
			{
				writer.WriteStartElement(SortBy.XmlName2008);
				writer.WriteElementString("Value", SortExpression);
				writer.WriteElementString("Direction", Direction.ToString());
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// A null node or another element name leaves the values unchanged. If both expression
		/// children appear, the later one wins, and an unknown Direction name throws.
		/// </summary>
		public void LoadFromXML(XmlNode node)
		{
            if (node == null || (node.Name != SortBy.XmlName && node.Name != SortBy.XmlName2008))
				return;

			foreach (XmlNode child in node.ChildNodes)
			{
				// Both child shapes load into SortExpression, so either format reads back the same
				// way.
				if (child.Name == SortBy.XmlName2008)
					SortExpression = child.InnerText;
				
				else if (child.Name == "Value")
					SortExpression = child.InnerText;
				
				else if (child.Name == "Direction")
					Direction = (DirectionEnum)Enum.Parse(typeof (DirectionEnum), child.InnerText);
			}
		}

		#endregion Methods 
	}
	#endregion

    #region Sorting

    /// <summary>
    /// Ordered sort keys. The 2005 format writes them as Sorting and the 2008 format as
    /// SortExpressions.
    /// </summary>
    public class Sorting
	{
		internal const string XmlName = "Sorting";
		internal const string XmlName2008 = "SortExpressions";

		/// <summary>
		/// Keeps insertion order, which is the order in which Write emits the keys.
		/// </summary>
		System.Collections.Generic.List<SortBy> sortByCollection;

		#region Constructors (2) 

		public Sorting() { sortByCollection = new System.Collections.Generic.List<SortBy>();}

		public Sorting(XmlNode node) : this() { LoadFromXML(node); }

		#endregion Constructors 

		#region Properties (1) 

		public System.Collections.Generic.List<SortBy> SortByCollection
		{
			get { return sortByCollection; }
			set { sortByCollection = value; }
		}

		#endregion Properties 

		#region Methods (2) 


		/// <summary>
		/// Each entry writes itself with the same version, so the wrapper and its children always
		/// share one layout.
		/// </summary>
		public void Write(XmlWriter writer, Version version)
		{
			// A null or empty list writes nothing.
			if (sortByCollection == null || sortByCollection.Count < 1)
				return;

			if (version == Version.RDL2005)
				writer.WriteStartElement(Sorting.XmlName);
		    else
				writer.WriteStartElement(Sorting.XmlName2008);

			foreach (SortBy sortBy in sortByCollection)
				sortBy.Write(writer, version);

			// Write closing tag

			writer.WriteEndElement();
		}


        /// <summary>
        /// Each child named SortBy or SortExpression becomes a new SortBy, and any other child is
        /// skipped.
        /// </summary>
        public void LoadFromXML(XmlNode node)
		{
            if (node == null || (node.Name != Sorting.XmlName && node.Name != Sorting.XmlName2008))
				return;

			// Entries from both formats are appended in document order. Loading into an existing
			// instance adds to what it already holds.
			foreach (XmlNode child in node.ChildNodes)
				if (child.Name == "SortBy" || child.Name == "SortExpression")
					sortByCollection.Add(new SortBy(child));
		}

		#endregion Methods 
    }
#endregion
}
