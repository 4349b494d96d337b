using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Designer.Controls.Unit;
using System.Globalization;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// A data region that arranges data in row and column groups.
	/// </summary>
	public class Matrix : DataRegion
	{
		internal const string XmlName = "Matrix";
		/// <summary>
		/// The corner report items that appear in the upper left corner of the matrix.
		/// </summary>
		Corner corner;
		public Corner Corner
		{
			get { return corner; }
			set { corner = value; }
		}

		/// <summary>
		/// The column groupings which define the columns of the matrix.
		/// </summary>
		ColumnGroupingCollection columnGroupings;
		public ColumnGroupingCollection ColumnGroupings
		{
			get { return columnGroupings; }
			set { columnGroupings = value; }
		}

		/// <summary>
		/// Gets and sets the row groupings which define the rows of the matrix.
		/// </summary>
		RowGroupingCollection rowGroupings;
		public RowGroupingCollection RowGroupings
		{
			get { return rowGroupings; }
			set { rowGroupings = value; }
		}

		/// <summary>
		/// The row report items which appear in a static row in the matrix.
		/// When one or more rows of the matrix define the Corner, 
		/// the MatrixRow contains the report items to appear in a cell in the same row as the grouping.
		/// </summary>
		MatrixRowCollection matrixRows;
		public MatrixRowCollection MatrixRows
		{
			get { return matrixRows; }
			set { matrixRows = value; }
		}

		/// <summary>
		/// The column report items which appear in a static column in the matrix.
		/// </summary>
		MatrixColumnCollection matrixColumns;
		public MatrixColumnCollection MatrixColumns
		{
			get { return matrixColumns; }
			set { matrixColumns = value; }
		}

		/// <summary>
		/// Whether the matrix columns display from left to right (LTR) or from right to left (RTL).
		/// </summary>
		TextDirectionEnum layoutDirection;
		public TextDirectionEnum LayoutDirection
		{
			get { return layoutDirection; }
			set { layoutDirection = value; }
		}


		int groupsBeforeRowHeaders;
		/// <summary>
		/// The number of column groups that occur before a row header in compressed mode. 
		/// </summary>
        public int GroupsBeforeRowHeaders
		{
			get { return groupsBeforeRowHeaders; }
            set
            {
                // Accepted range is 0 to 99 inclusive; a loaded value outside it makes loading
                // throw.
                if (value < 0 || value > 99)
                    throw new ArgumentOutOfRangeException();
                groupsBeforeRowHeaders = value;
            }
		}

		string cellDataElementName = "Cell";
		/// <summary>
		/// The name that is consistently given to each cell within the matrix. 
		/// </summary>
		public string CellDataElementName
		{
			get { return cellDataElementName; }
			set { cellDataElementName = value; }
		}

		/// <summary>
		/// Specify how the cells of the matrix should appear to the consumer of data processing extension.
		/// </summary>
        DataElementOutputEnum cellDataElementOutput;
        public DataElementOutputEnum CellDataElementOutput
		{
			get { return cellDataElementOutput; }
			set { cellDataElementOutput = value; }
		}


        public Matrix() : this("") { }

        public Matrix(string name)
            : base(name)
        {
            //必須初始化
            RowGroupings = new RowGroupingCollection();
            ColumnGroupings = new ColumnGroupingCollection();
            MatrixRows = new MatrixRowCollection();
            MatrixColumns = new MatrixColumnCollection();
        }

        /// <summary>
        /// Chaining to the name constructor creates the four collections that LoadFromXML fills in
        /// place; without it loading would hit null collections.
        /// </summary>
        public Matrix(XmlNode node) : this("")
		{
			LoadFromXML(node);
		}

		/// <summary>
		/// Write a list or matrix class to xml.
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		public override void Write(XmlWriter writer)
		{
			// Children are written in a fixed order: Corner, column groupings, row groupings,
			// rows, columns, then the scalar settings.
			writer.WriteStartElement(XmlName);

			base.Write(writer);

			if (this.Corner != null) this.Corner.Write(writer);

			if (ColumnGroupings != null) ColumnGroupings.Write(writer);
			
			if (RowGroupings != null) RowGroupings.Write(writer);

			if (MatrixRows != null) MatrixRows.Write(writer);

			if (MatrixColumns != null) MatrixColumns.Write(writer);

			writer.WriteElementString("LayoutDirection", this.LayoutDirection.ToString());
			writer.WriteElementString("GroupsBeforeRowHeaders", GroupsBeforeRowHeaders.ToString());
			// CellDataElementName must not be null here, since ToString is called on it.
			writer.WriteElementString("CellDataElementName", CellDataElementName.ToString());
			writer.WriteElementString("CellDataElementOutput", CellDataElementOutput.ToString());

			writer.WriteEndElement();
		}

		public override void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			base.LoadFromXML(node);

			foreach (XmlNode n in node.ChildNodes)
			{
				// Children with empty text are skipped, so empty elements keep their defaults.
				if (!string.IsNullOrEmpty(n.InnerText))
				{
					if (n.Name == "Corner")
					{
						Corner = new Corner(n);
					}
					else if (n.Name == "ColumnGroupings")
					{
						ColumnGroupings.LoadFromXML(n);
					}
					else if (n.Name == "RowGroupings")
					{
						RowGroupings.LoadFromXML(n);
					}
					else if (n.Name == "MatrixRows")
					{
						MatrixRows.LoadFromXML(n);
					}
					else if (n.Name == "MatrixColumns")
					{
						MatrixColumns.LoadFromXML(n);
					}
					else if (n.Name == "LayoutDirection")
					{
						LayoutDirection = (TextDirectionEnum)Enum.Parse(typeof(TextDirectionEnum), n.InnerText);
					}
					else if (n.Name == "GroupsBeforeRowHeaders")
					{
						// Convert.ToInt32 throws on non-numeric text, and the setter throws above
						// 99 or below 0.
						GroupsBeforeRowHeaders = Convert.ToInt32(n.InnerText);
					}
					else if (n.Name == "CellDataElementName")
					{
						CellDataElementName = n.InnerText;
					}
					else if (n.Name == "CellDataElementOutput")
					{
						CellDataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), n.InnerText);
					}
				}
			}
		}

		/// <summary>
		/// Collects every named item and grouping in the matrix into dict: row groups, column
		/// groups, corner, then cell items, recursing into each item's children.
		/// </summary>
		public override void AddChildReportItems(MultiValuesDictionary dict)
		{
			Matrix mat = this;
			if (mat != null)
			{
				foreach (var rowG in mat.RowGroupings)
				{
					if (rowG.DynamicRows != null)
					{
						if (rowG.DynamicRows.Grouping != null)
						{ dict.Add(rowG.DynamicRows.Grouping.Name, rowG.DynamicRows.Grouping); }

						if (rowG.DynamicRows.ReportItem != null)
						{
							dict.Add(rowG.DynamicRows.ReportItem.Name, rowG.DynamicRows.ReportItem);
							rowG.DynamicRows.ReportItem.AddChildReportItems(dict);
						}

						// A subtotal is registered only through its text box; other subtotal
						// content is not added.
						if (rowG.DynamicRows.Subtotal != null && rowG.DynamicRows.Subtotal.TextBox != null)
						{
							dict.Add(rowG.DynamicRows.Subtotal.TextBox.Name, rowG.DynamicRows.Subtotal.TextBox);
						}
					}

					if (rowG.StaticRows != null)
					{
						foreach (var sr in rowG.StaticRows)
						{
							if (sr.ReportItem != null)
							{
								dict.Add(sr.ReportItem.Name, sr.ReportItem);
								sr.ReportItem.AddChildReportItems(dict);
							}
						}
					}
				}

				foreach (var colG in mat.ColumnGroupings)
				{
					if (colG.DynamicColumns != null)
					{
						if (colG.DynamicColumns.Grouping != null)
						{ dict.Add(colG.DynamicColumns.Grouping.Name, colG.DynamicColumns.Grouping); }
						if (colG.DynamicColumns.ReportItem != null)
						{
							dict.Add(colG.DynamicColumns.ReportItem.Name, colG.DynamicColumns.ReportItem);
							colG.DynamicColumns.ReportItem.AddChildReportItems(dict);
						}
						if (colG.DynamicColumns.Subtotal != null && colG.DynamicColumns.Subtotal.TextBox != null)
						{
							dict.Add(colG.DynamicColumns.Subtotal.TextBox.Name, colG.DynamicColumns.Subtotal.TextBox);
						}
					}

					if (colG.StaticColumns != null)
					{
						foreach (var sc in colG.StaticColumns)
						{
							if (sc.ReportItem != null)
							{
								dict.Add(sc.ReportItem.Name, sc.ReportItem);
								sc.ReportItem.AddChildReportItems(dict);
							}
						}
					}
				}

				if (mat.Corner != null && mat.Corner.ReportItem != null)
				{
					dict.Add(mat.Corner.ReportItem.Name, mat.Corner.ReportItem);
					mat.Corner.ReportItem.AddChildReportItems(dict);
				}

				if (mat.MatrixRows != null)
				{
					foreach (var mr in mat.MatrixRows)
					{
						if (mr.MatrixCells != null)
						{
							foreach (var mc in mr.MatrixCells)
							{
								if (mc.ReportItem != null)
								{
									dict.Add(mc.ReportItem.Name, mc.ReportItem);
									mc.ReportItem.AddChildReportItems(dict);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 指定列分組
	/// </summary>
	public class ColumnGrouping
	{
		internal const string XmlName = "ColumnGrouping";

		/// <summary>
		/// The height of the columns in the column grouping.
		/// </summary>
		Unit height;
		public Unit Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// Indicates whether the column headers for the column group are frozen; 
		/// default: false. This property is only supported in interactive contexts.
		/// </summary>
		bool fixedHeader;
		public bool FixedHeader
		{
			get { return fixedHeader; }
			set { fixedHeader = value; }
		}

		/// <summary>
		/// The members, scope, and data grouping members of the column grouping. 
		/// </summary>
		DynamicColumns dynamicColumns;
		public DynamicColumns DynamicColumns
		{
			get { return dynamicColumns; }
			set { dynamicColumns = value; }
		}

		/// <summary>
		/// The report items that appear in static columns within the matrix.
		/// </summary>
		StaticColumnCollection staticColumns;
		public StaticColumnCollection StaticColumns
		{
			get { return staticColumns; }
			set { staticColumns = value; }
		}

		public ColumnGrouping(Unit height)
		{
			Height = height;
		}

		public ColumnGrouping(XmlNode node)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			// Height is written with the invariant culture so the decimal separator survives a
			// round trip between locales.
			writer.WriteElementString("Height", Height.ToStringType(CultureInfo.InvariantCulture));

			// FixedHeader is written only when true, so false is left to the reader's default.
			if (fixedHeader)
				writer.WriteElementString("FixedHeader", fixedHeader.ToString().ToLower());

			if (DynamicColumns != null) DynamicColumns.Write(writer);

			if (StaticColumns != null) StaticColumns.Write(writer);

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "Height")
				{
					Height = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
				}
				else if (n.Name == "FixedHeader")
				{
					// FixedHeader is read only when it is "true" or "false" in any case; other
					// text keeps the current value and raises no error.
					if (string.Compare(n.InnerText, "true", true) == 0
						|| string.Compare(n.InnerText, "false", true) == 0)
					{
						fixedHeader = Convert.ToBoolean(n.InnerText);
					}
				}
				else if (n.Name == "DynamicColumns")
				{
					DynamicColumns = new DynamicColumns(n);
				}
				else if (n.Name == "StaticColumns")
				{
					StaticColumns = new StaticColumnCollection(n);
				}
			}
		}
	}

	/// <summary>
	/// 列分組集合
	/// </summary>
	public class ColumnGroupingCollection : List<ColumnGrouping>
	{
		internal const string XmlName = "ColumnGroupings";

		public void Write(XmlWriter writer)
		{
			// An empty collection writes no wrapper element at all.
			if (this.Count == 0) return;

			writer.WriteStartElement(XmlName);

			foreach (var colG in this)
			{
				colG.Write(writer);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "ColumnGrouping")
				{
					this.Add(new ColumnGrouping(n));
				}
			}
		}
	}

	/// <summary>
	/// The report item that appears in the upper left corner of the matrix.
	/// </summary>
	public class Corner
	{
		internal const string XmlName = "Corner";

		ReportItemCollection reportItems;
		/// <summary>
		/// A corner holds at most one item in use; with zero or several stored items the getter
		/// returns null.
		/// </summary>
		public ReportItem ReportItem
		{
			get
			{
				if (reportItems.Count == 1)
				{ return reportItems[0]; }
				else
				{ return null; }
			}
			set
			{
				// With no item stored the setter appends one, but with two or more it also
				// appends, so the count only grows.
				if (reportItems.Count == 1)
				{ reportItems[0] = value; }
				else
				{ reportItems.Add(value); }
			}
		}

		public Corner()
		{
			reportItems = new ReportItemCollection();
		}

		public Corner(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}

		public Corner(ReportItem item)
			: this()
		{
			reportItems.Add(item);
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;
			// Only the first child node is read; it is taken as the ReportItems element and
			// replaces the collection.
			if (node.ChildNodes.Count > 0)
			{
				XmlNode n = node.ChildNodes[0];
				reportItems = new ReportItemCollection(n);
			}
		}

		public void Write(XmlWriter writer)
		{
			// A corner with no items is omitted from the output.
			if (reportItems.Count == 0) return;

			writer.WriteStartElement(XmlName);
			reportItems.Write(writer);
			writer.WriteEndElement();
		}
	}

	public class DynamicColumns
	{
		internal const string XmlName = "DynamicColumns";

		ReportItemCollection reportItems;

		Grouping grouping;
		/// <summary>
		/// Gets or sets the member to display in the matrix when the consumer has provided data for display.
		/// </summary>
		public Grouping Grouping
		{
			get { return grouping; }
			set { grouping = value; }
		}

		/// <summary>
		/// Gets or sets sorting for the members within the grouping at a given level.
		/// </summary>
		Sorting sorting;
		public Sorting Sorting
		{
			get { return sorting; }
			set { sorting = value; }
		}

		/// <summary>
		/// Provides access to member level header rows settings.
		/// </summary>
		Subtotal subtotal;
		public Subtotal Subtotal
		{
			get { return subtotal; }
			set { subtotal = value; }
		}

		/// <summary>
		/// Gets and sets the report items that appear in the matrix dynamic column in the matrix. 
		/// </summary>
		public ReportItem ReportItem
		{
			get
			{
				// reportItems is null after the parameterless constructor, so the getter checks
				// for null before counting.
				if (reportItems != null && reportItems.Count == 1)
				{
					return reportItems[0];
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (reportItems == null)
					reportItems = new ReportItemCollection();

				if (reportItems.Count == 1)
				{
					reportItems[0] = value;
				}
				else
				{
					reportItems.Add(value);
				}
			}
		}
		
		///<summary>
		/// Gets or sets the visibility values controlling display of the matrix cells within the member.
		/// </summary>
		Visibility visibility;
		public Visibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

        /// <summary>
        /// Visibility starts non-null so a new column always writes a Visibility element.
        /// </summary>
        public DynamicColumns()
		{
			//必須的部分
            this.Visibility = new Visibility();
		}

		public DynamicColumns(ReportItem item)
			: this()
		{
			reportItems = new ReportItemCollection();
			if (item != null)
				reportItems.Add(item);
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so Visibility stays null
		/// unless the XML holds one.
		/// </summary>
		public DynamicColumns(XmlNode node)
		{
			reportItems = new ReportItemCollection();

			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);
            
			#region Grouping

			//Grouping
            this.Grouping.Write(writer);  //必須的部分

			//Sorting
			if (this.Sorting != null) this.Sorting.Write(writer);

			//Subtotal
			if (this.Subtotal != null) this.Subtotal.Write(writer);

			#endregion

			#region ReportItems

			//报表项
			if (reportItems != null) reportItems.Write(writer);

			#endregion

			//Visibility
			if (this.Visibility != null) this.Visibility.Write(writer);

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "Grouping")
				{
					grouping = new Grouping(n);
				}
				else if (n.Name == "Sorting")
				{
					Sorting = new Sorting(n);
				}
				else if (n.Name == "Subtotal")
				{
					Subtotal = new Subtotal(n);
				}
				else if (n.Name == "ReportItems")
				{
					reportItems.LoadFromXML(n);
				}
				else if (n.Name == "Visibility")
				{
					this.Visibility = new Visibility(n);
				}
			}
		}
	}

	public class DynamicRows
	{
		internal const string XmlName = "DynamicRows";

		ReportItemCollection reportItems;


		Grouping grouping;
		/// <summary>
		/// Gets or sets the member to display in the matrix when the consumer has provided data for display.
		/// </summary>
		public Grouping Grouping
		{
			get { return grouping; }
			set { grouping = value; }
		}

		/// <summary>
		/// Gets or sets sorting for the members within the grouping at a given level.
		/// </summary>
		Sorting sorting;
		public Sorting Sorting
		{
			get { return sorting; }
			set { sorting = value; }
		}

		/// <summary>
		/// Provides access to member level header rows settings.
		/// </summary>
		Subtotal subtotal;
		public Subtotal Subtotal
		{
			get { return subtotal; }
			set { subtotal = value; }
		}

		/// <summary>
		/// Gets and sets the report items that appear in the matrix dynamic row.
		/// </summary>
		public ReportItem ReportItem
		{
			get
			{
				if (reportItems != null && reportItems.Count == 1)
				{
					return reportItems[0];
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (reportItems == null)
					reportItems = new ReportItemCollection();

				if (reportItems.Count == 1)
				{
					reportItems[0] = value;
				}
				else
				{
					reportItems.Add(value);
				}
			}
		}

		///<summary>
		/// Gets or sets the visibility values controlling display of the matrix cells within the member.
		/// </summary>
		Visibility visibility;
		public Visibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		
		public DynamicRows()
		{
			//必須的部分
			this.Visibility = new Visibility();
		}

		public DynamicRows(ReportItem item)
			: this()
		{
			reportItems = new ReportItemCollection();
			// A null item is added as is; the columns version skips null.
			reportItems.Add(item);
		}

		/// <summary>
		/// Chaining here sets Visibility, so a loaded row has a Visibility even when the XML lacks
		/// it, unlike a loaded column.
		/// </summary>
		public DynamicRows(XmlNode node)
			: this()
		{
			reportItems = new ReportItemCollection();
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			#region Grouping

			//Grouping
			this.Grouping.Write(writer);  //必須的部分

			//Sorting
			if (this.Sorting != null) this.Sorting.Write(writer);

			//Subtotal
			if (this.Subtotal != null) this.Subtotal.Write(writer);

			#endregion

			#region ReportItems

			//报表项
			if (reportItems != null) reportItems.Write(writer);

			#endregion

			//Visibility
			if (this.Visibility != null) this.Visibility.Write(writer);

			writer.WriteEndElement();
		}
		
		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "Grouping")
				{
					this.Grouping = new Grouping(n);
				}
				else if (n.Name == "Sorting")
				{
					Sorting = new Sorting(n);
				}
				else if (n.Name == "Subtotal")
				{
					Subtotal = new Subtotal(n);
				}
				else if (n.Name == "ReportItems")
				{
					reportItems.LoadFromXML(n);
				}
				else if (n.Name == "Visibility")
				{
					this.Visibility = new Visibility(n);
				}
			}
		}
	}

	public class MatrixCell
	{
		internal const string XmlName = "MatrixCell";

		ReportItemCollection reportItems;
		public ReportItem ReportItem
		{
			get
			{
				if (reportItems.Count == 1)
				{ return reportItems[0]; }
				else
				{ return null; }
			}
			set
			{
				if (reportItems.Count == 1)
				{ reportItems[0] = value; }
				else
				{ reportItems.Add(value); }
			}
		}

		public MatrixCell()
		{
            reportItems = new ReportItemCollection();
		}

		public MatrixCell(ReportItem item)
			: this()
		{
			reportItems.Add(item);
		}

		public MatrixCell(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			// The cell element is always written, even with no items, so cell positions stay
			// aligned.
			reportItems.Write(writer);

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				// ReportItems is read only when it has text, so an empty element leaves the cell
				// without an item.
				if (!string.IsNullOrEmpty(n.InnerText))
				{
					if (n.Name == "ReportItems")
					{
						reportItems.LoadFromXML(n);
					}
				}
			}
		}
	}

	public class MatrixCellCollection : List<MatrixCell>
	{
		internal const string XmlName = "MatrixCells";

		public MatrixCellCollection() { }

		public MatrixCellCollection(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			// No MatrixCells element is written when the row has no cells.
			if (this.Count == 0) return;

			writer.WriteStartElement(XmlName);

			foreach (var cell in this)
			{
				cell.Write(writer);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "MatrixCell")
				{
					this.Add(new MatrixCell(n));
				}
			}
		}
	}

	/// <summary>
	/// Represents a column in a matrix. This class contains the column width. 
	/// </summary>
	public class MatrixColumn
	{
		internal const string XmlName = "MatrixColumn";

		Unit width;
		public Unit Width
		{
			get { return width; }
			set { width = value; }
		}

		public MatrixColumn(Unit width)
		{
			this.width = width;
		}

		/// <summary>
		/// Width starts as Unit.Empty and keeps that value when the XML has no Width.
		/// </summary>
		public MatrixColumn(XmlNode node) : this(Unit.Empty)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			// Width uses the invariant culture so the file reads the same in any locale.
			writer.WriteElementString("Width", Width.ToStringType(CultureInfo.InvariantCulture));

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (!string.IsNullOrEmpty(n.InnerText))
				{
					if (n.Name == "Width")
					{
						Width = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
					}
				}
			}
		}
	}

	public class MatrixColumnCollection : List<MatrixColumn>
	{
		internal const string XmlName = "MatrixColumns";

		public MatrixColumnCollection() { }

		public MatrixColumnCollection(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			if (this.Count == 0) return;

			writer.WriteStartElement(XmlName);

			foreach (var mc in this)
			{
				mc.Write(writer);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "MatrixColumn")
				{
					this.Add(new MatrixColumn(n));
				}
			}
		}
	}

	public class MatrixRow
	{
		internal const string XmlName = "MatrixRow";

		Unit height;
		public Unit Height
		{
			get { return height; }
			set { height = value; }
		}

		MatrixCellCollection matrixCells;
		public MatrixCellCollection MatrixCells
		{
			get { return matrixCells; }
			set { matrixCells = value; }
		}

		public MatrixRow(Unit height)
		{
			this.height = height;
			MatrixCells = new MatrixCellCollection();
		}

		public MatrixRow(XmlNode node)
			: this(Unit.Empty)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			writer.WriteElementString("Height", Height.ToStringType(CultureInfo.InvariantCulture));

			// MatrixCells must stay non-null; assigning null makes writing throw.
			this.MatrixCells.Write(writer);

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				// An empty MatrixCells element keeps the empty collection made by the constructor.
				if (!string.IsNullOrEmpty(n.InnerText))
				{
					if (n.Name == "Height")
					{
						Height = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
					}
					else if (n.Name == "MatrixCells")
					{
						MatrixCells = new MatrixCellCollection(n);
					}
				}
			}
		}
	}
	

	public class MatrixRowCollection : List<MatrixRow>
	{
		internal const string XmlName = "MatrixRows";

		public MatrixRowCollection() { }

		public MatrixRowCollection(XmlNode node)
			: this()
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			if (this.Count == 0) return;

			writer.WriteStartElement(XmlName);

			foreach (var mr in this)
			{
				mr.Write(writer);
			}

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "MatrixRow")
				{
					this.Add(new MatrixRow(n));
				}
			}
		}
	}

	/// <summary>
	/// 行
	/// </summary>
	public class RowGrouping
	{
		internal const string XmlName = "RowGrouping";

		/// <summary>
		/// The width of the rows in the row grouping.
		/// </summary>
		Unit width;
		public Unit Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Indicates whether the row headers for the row group are frozen; 
		/// default: false. This property is only supported in interactive contexts.
		/// </summary>
		bool fixedHeader;
		public bool FixedHeader
		{
			get { return fixedHeader; }
			set { fixedHeader = value; }
		}

		/// <summary>
		/// The members, scope, and data grouping members of the row grouping. 
		/// </summary>
		DynamicRows dynamicRows;
		public DynamicRows DynamicRows
		{
			get { return dynamicRows; }
			set { dynamicRows = value; }
		}

		StaticRowCollection staticRows;
		public StaticRowCollection StaticRows
		{
			get { return staticRows; }
			set { staticRows = value; }
		}

		/// <summary>
		/// DynamicRows and StaticRows start null; AddChildReportItems and Write both check for
		/// that.
		/// </summary>
		public RowGrouping(Unit width)
		{
			Width = width;
		}

		public RowGrouping(XmlNode node) : this(Unit.Empty)
		{
			LoadFromXML(node);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			writer.WriteElementString("Width", Width.ToStringType(CultureInfo.InvariantCulture));
			// FixedHeader is written only when true.
			if (fixedHeader)
				writer.WriteElementString("FixedHeader", fixedHeader.ToString().ToLower());

			if (this.DynamicRows != null) this.DynamicRows.Write(writer);

			// StaticRows stays null until loaded or set, so it is written only when present.
			if (StaticRows != null) StaticRows.Write(writer);

			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "Width")
				{
					// An empty Width is not skipped here, so Unit.Parse gets the empty text
					// directly.
					width = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
				}
				else if (n.Name == "FixedHeader")
				{
					// Only "true" or "false" in any case are accepted; other text leaves
					// FixedHeader unchanged.
					if (string.Compare(n.InnerText, "true", true) == 0
						|| string.Compare(n.InnerText, "false", true) == 0)
					{
						fixedHeader = Convert.ToBoolean(n.InnerText);
					}
				}
				else if (n.Name == "DynamicRows")
				{
					this.DynamicRows = new DynamicRows(n);
				}
				else if (n.Name == "StaticRows")
				{
					StaticRows = new StaticRowCollection(n);
				}
			}
		}

	
	}
}
