/*
 * Holds one table row of a report layout (its height, visibility and cell collection) and converts
 * it to and from a TableRow XML element. Every public constructor goes through the private one,
 * which also creates a default Visibility. The XmlNode constructor starts from Unit.Empty and an
 * empty cell collection, and LoadFromXML then overwrites whichever TableCells, Height and
 * Visibility children are present. Write emits the cells, then the height, then the visibility
 * inside the element.
 */
using CyraVex.Designer.Controls.Unit;
using System.Xml;
using System.Globalization;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// The TableRow class represents a row in a Table.
	/// </summary>
	public class TableRow
	{

        #region Private Fields

        private Unit height;

		private Visibility visibility;

        private TableCellCollection tableCells;

        #endregion Private Fields

        #region Public Properties

        public Unit Height
        {
            get { return height; }
            set { height = value; }
        }

        public Visibility Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        public TableCellCollection TableCells
        {
            get { return tableCells; }
            set { tableCells = value; }
        }

        #endregion Public Properties

        internal const string XmlName = "TableRow";
        		
		/// <summary>
		/// Gives each new row its own Visibility object, so Write has one to call even when the XML
		/// has no Visibility element.
		/// </summary>
		private TableRow(Unit height, TableCellCollection cells )
		{
			this.Height = height;
			this.TableCells = cells;
			this.Visibility = new Visibility();
		}

		public TableRow(XmlNode node) : this(Unit.Empty, new TableCellCollection())
		{
			this.LoadFromXML(node);
		}

		public TableRow(Unit height): this(height, new TableCellCollection())
		{
		}
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(TableRow.XmlName);
			this.TableCells.Write(writer);
			// Height is formatted with the invariant culture, matching Unit.Parse in LoadFromXML,
			// so a decimal separator reads back the same under any locale.
			writer.WriteElementString("Height", this.Height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
			this.Visibility.Write(writer);
			writer.WriteEndElement();
		}

		/// <summary>load table row from xml node</summary>
		/// <param name="node">xml node</param>
		public void LoadFromXML(XmlNode node)
		{
			// A null node or a differently named element leaves the row with its constructor
			// defaults.
			if (node == null || node.Name != TableRow.XmlName) 
			{
				return;
			}

			foreach (XmlNode member in node.ChildNodes) 
			{
				if (member.Name == "TableCells") 
				{
					// Cells are loaded into the existing collection instead of replacing it.
					this.TableCells.LoadFromXML(member);
				}
				else if (member.Name == "Height")
				{
					// An empty Height element keeps the current height, which is Unit.Empty when
					// the row was built from XML.
					if (!string.IsNullOrEmpty(member.InnerText))
						this.Height = Unit.Parse(member.InnerText, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (member.Name == "Visibility")
				{
					this.Visibility = new Visibility(member);
				}
			}
		}
	}
}
