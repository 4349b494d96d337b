/*
 * Base class for report elements, holding the properties all items share and reading and writing
 * them as RDL XML. Subclasses call LoadFromXML and Write from their own overrides and then handle
 * their specific elements. CreateFromXML maps an element name to the matching subclass, and
 * ReportItemCollection uses it to build child lists. Clone copies an item by writing it as RDL
 * 2008 and reading it back through that factory. CorrectSize grows a container so that it encloses
 * its children.
 */
#region Imported Types

using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;
using System.Reflection;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections.Generic;

#endregion


namespace CyraVex.Document.Template.RDLReport
{
	using Version = RDLVersion.Version;
	public abstract  class ReportItem : StyleItem
	{
		private string name;

		/// <summary>
		/// Created up front so that the Action property, which reads and writes actionInfo.Action,
		/// works before any ActionInfo is loaded or set.
		/// </summary>
		private ActionInfo actionInfo = new ActionInfo();
        
		private Unit top;

		private Unit left;

		private Unit height = Unit.Empty;
		private Unit width = Unit.Empty;

		private int zIndex = 0;

		private Visibility visibility;

		private string toolTip;

		private string label;

		private string repeatWith;

		private string bookmark;

		#region Properties (15) 

        ///<summary>
        /// Gets or sets the name of the item
        ///</summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		public ActionInfo ActionInfo
		{
			get { return actionInfo; }
			set { actionInfo = value; }
		}
        
		public Action Action
		{
			get { return actionInfo.Action; }
			set { actionInfo.Action = value; }
		}

        ///<summary>
        /// Gets or sets the position of the item on the y-axis
        ///</summary>
		public Unit Top
		{
			get { return top; }
			set { top = value; }
		}

        ///<summary>
        /// Gets or sets the position of the item on the x-axis
        ///</summary>
		public Unit Left
		{
			get { return left; }
			set { left = value; }
		}

		public Unit Height
		{
			get { return height; }
			set { height = value; }
		}

		public Unit Width
		{
			get { return width; }
			set { width = value; }
		}

		public int ZIndex
		{
			get { return zIndex; }
			set { zIndex = value; }
		}

		public Visibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}


		public string Label
		{
			get { return label; }
			set { label = value; }
		}

		// RDL 2008

		public string RepeatWith
		{
			get { return repeatWith; }
			set { repeatWith = value; }
		}

		public string Bookmark
		{
			get { return bookmark; }
			set { bookmark = value; }
		}

		#endregion Properties 

		#region Constructors (2) 

		/// <summary>
		/// A new item starts with black text color and a Visibility object, so Write can call
		/// Visibility.Write on a freshly built item.
		/// </summary>
		public ReportItem()
		{
			Style.Color = new ReportColor(Color.Black);
            Visibility = new Visibility();
            
		}

		public ReportItem(string name) : this() 
		{
			this.name = name;
		}

		#endregion Constructors 

		#region Methods (6) 

		// Public Methods (3) 

		public virtual void LoadFromXML(XmlNode node)
		{
			// Items without a Name attribute get "Item" followed by Report.Sequencer, so Name is
			// never left null after loading.
			XmlNode attrName = node.Attributes.GetNamedItem("Name");
			this.Name = (attrName != null) ? attrName.Value : "Item" + Report.Sequencer;

			foreach (XmlNode child in node.ChildNodes)
			{
				// An Action child replaces actionInfo.Action, while an ActionInfo child loads into
				// the existing actionInfo. Units are parsed with the invariant culture, so '.' is
				// the decimal point on any machine locale. Children not listed here are left to
				// the subclass.
				if (child.Name == "Action")
					Action = new Action(child);
				
				else if (child.Name == "ActionInfo")
					actionInfo.LoadFromXML(child);
				
				else if (child.Name == "RepeatWith")
					RepeatWith = child.InnerText;
				
				else if (child.Name == "Top")
					Top = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
				
				else if (child.Name == "Left")
					Left = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
				
				else if (child.Name == "Height")
					Height = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
				
				else if (child.Name == "Width")
					Width = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
				
				else if (child.Name == "ZIndex")
				{
					// Empty ZIndex text keeps the current value; any other text must be an integer
					// or Convert.ToInt32 throws FormatException.
					if (!String.IsNullOrEmpty(child.InnerText))
						ZIndex = Convert.ToInt32(child.InnerText);
				}
				else if (child.Name == "Bookmark")
					Bookmark = child.InnerText;
				
				else if (child.Name == "Visibility")
					Visibility = new Visibility(child);
				
				else if (child.Name == "ToolTip")
					ToolTip = child.InnerText;
				
				else if (child.Name == "Label" || child.Name == "DocumentMapLabel")
					Label = child.InnerText;

				else if (child.Name == "Style")
					Style.LoadFromXML(child);
			}
		}

		public static ReportItem CreateFromXML(XmlNode node)
		{
			if (node == null)
				return null;

            switch (node.Name)
            {
                case "Textbox":
                    return new Textbox(node);
                case "Line":
                    return new Line(node);
                case "Table":
                    return new Table(node);
                case "Image":
                    return new Image(node);
                case "List":
                    return new List(node);
                case "Matrix":
                    return new Matrix(node);
                case "Chart":
                    // Only the RDL 2005 namespace selects Chart; a chart element in any other
                    // namespace becomes Chart2008.
                    if (node.NamespaceURI == "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition")
                        return new Chart(node);
                    return new Chart2008(node);
                case Rectangle.XmlName:
                    return new Rectangle(node);
                case "Tablix":
                    return new Tablix(node);
            }
			// Unrecognized names return null, including text, whitespace and comment nodes, and
			// ReportItemCollection.LoadFromXML skips them.
			return null;
		}


		/// <summary>
		/// Writes properties of class instance to XML document
		/// </summary>
		/// <param name="writer">The XmlWriter used as the output</param>
		public virtual void Write(XmlWriter writer, Version version)
		{
			
			writer.WriteAttributeString("Name", Name);


			// RDL 2005

			if (version == Version.RDL2005)
			{
				// RDL 2005 writes a bare Action element only when one exists; other versions
				// always write the ActionInfo wrapper.
				if (this.Action != null)
					this.Action.Write(writer, version);
			}

            else // RDL 2008
            {
                actionInfo.Write(writer, version);
            }

			if (!String.IsNullOrEmpty(RepeatWith))
				writer.WriteElementString("RepeatWith", RepeatWith);

			// Position, size and ZIndex are always written, with units formatted in the invariant
			// culture to match how LoadFromXML parses them.
			writer.WriteElementString("Top", Top.ToStringType(CultureInfo.InvariantCulture));

			writer.WriteElementString("Left", Left.ToStringType(CultureInfo.InvariantCulture));

			writer.WriteElementString("Height", Height.ToStringType(CultureInfo.InvariantCulture));

			writer.WriteElementString("Width", Width.ToStringType(CultureInfo.InvariantCulture));

			writer.WriteElementString("ZIndex", ZIndex.ToString());

			Visibility.Write(writer, version);
			
			if (!String.IsNullOrEmpty(Bookmark))
				writer.WriteElementString("Bookmark", Bookmark);

			if (!String.IsNullOrEmpty(ToolTip))
				writer.WriteElementString("ToolTip", ToolTip);

			// One Label value is written as Label for RDL 2005 and as DocumentMapLabel otherwise,
			// matching LoadFromXML, which accepts either name.
			if (version == Version.RDL2005)
			{
				if (!String.IsNullOrEmpty(Label))
					writer.WriteElementString("Label", Label);
			}
			else // Rdl 2008
			{
				if (!String.IsNullOrEmpty(Label))
					writer.WriteElementString("DocumentMapLabel", Label);

			}

			if (this.Style != null)
				this.Style.Write(writer, version);
		}

		/// <summary>
		/// Builds the copy from the RDL 2008 serialization, so values that the 2008 form does not
		/// write are not carried over, and null is returned when CreateFromXML does not recognize
		/// the written element.
		/// </summary>
		public object Clone()
		{

            StringBuilder sb = new StringBuilder();

		    var settings = new XmlWriterSettings {Indent = false, NewLineOnAttributes = false, Encoding = Encoding.UTF8};
		    
            XmlWriter xw =  XmlWriter.Create(sb, settings);

			if (xw == null)
				return null;

            xw.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
			xw.WriteStartElement("Report", "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition");

			this.Write(xw, Version.RDL2008);

			xw.WriteEndElement();
			xw.Close();


            string reportDefinition = sb.ToString();


            XmlDocument doc = new XmlDocument();
            // The text is turned into UTF-8 bytes, the encoding named in the declaration written
            // above.
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(reportDefinition));

			doc.Load(ms);

            XmlNodeList lstNodes = doc.GetElementsByTagName("Report");


			// The first child of Report is the element that this.Write produced; if Write wrote
			// nothing, Report has no children and null is returned.
			if (lstNodes != null && lstNodes.Count > 0 && lstNodes[0].ChildNodes.Count > 0)
				return CreateFromXML(lstNodes[0].ChildNodes[0]);
			
			return null;
		}

		#region CorrectSize()
		// Recalculates the report item size
		internal virtual void CorrectSize()
		{
		    
			// Sizes are converted to inches, and the result is written back in inches even when
			// nothing grew.
			double maxWidth = Unit.ConvertTo(Width.Value, Width.Type, Unit.UnitType.Inch);

			double maxHeight = Unit.ConvertTo(Height.Value, Height.Type, Unit.UnitType.Inch);

			
			// Finds a public ReportItems property by reflection, so any subclass exposing a
			// ReportItemCollection under that name gets resized; items without one, or with a null
			// collection, return here unchanged.
			PropertyInfo prop = this.GetType().GetProperty("ReportItems");

		    
			ReportItemCollection reportItems = (prop != null) ? prop.GetValue(this, null) as ReportItemCollection : null;


			if (reportItems == null)
				return;
			
			// Each child is corrected first, so a nested container's grown size counts toward its
			// parent's bounds.
			foreach (ReportItem ri in reportItems)
			{
				// First we need to correct all child reportItems

				ri.CorrectSize();

				// Left + Width is converted using Width's unit, so Left must be in that same unit.
				// Example: a 2in container with a child at Left 1.5in and Width 1in gives 2.5, so
				// the container widens to 2.5in. The size only grows and never drops below the
				// container's own size.
				double xCoord = Unit.ConvertTo((ri.Left.Value + ri.Width.Value), ri.Width.Type, Unit.UnitType.Inch);

				double yCoord = Unit.ConvertTo((ri.Top.Value + ri.Height.Value), ri.Height.Type, Unit.UnitType.Inch);


				if (xCoord > maxWidth)
					maxWidth = xCoord;
				
				if (yCoord > maxHeight)
					maxHeight = yCoord;
			}

			Width = new Unit((float)maxWidth, Unit.UnitType.Inch);

			Height = new Unit((float)maxHeight, Unit.UnitType.Inch);
		}
		#endregion

        #region AddChildReportItems
        /// <summary>
        /// The default adds nothing; containers override it to register their children by name.
        /// </summary>
        public virtual void AddChildReportItems(MultiValuesDictionary dict) { }
        #endregion

		#endregion Methods 
	}
}
