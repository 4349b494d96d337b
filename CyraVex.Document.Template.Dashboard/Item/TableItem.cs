/*
 * Builds, lays out, paints and saves a dashboard table that shows one measure of the item's data
 * space, grouped by dimension columns. GetData filters the data space and walks its iterator to
 * build a tree of heading rows, each with one value per column. It then sorts the rows, formats
 * the cells and fills the header and footer into a TableData, and the filter is cleared in its
 * finally block. Draw takes that TableData, or calls GetData, and paints the body, group column,
 * footer, header and scroll bars, recording every painted area in DrawBack for hit tests. ReadXml
 * and WriteXml follow the same element order, the Value setter keeps per-column settings matched
 * by column name, and Pivot swaps the roles of rows and columns in layout and drawing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using Enums = CyraVex.Document.Template.Dashboard.Enums;
using CyraVex.Rendering;
using CyraVex.Types.Attribute;
using CyraVex.Types.Format;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Types.Util;
using CyraVex.DataEngine;
using CyraVex.Log;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Item.Table;
using CyraVex.Document.Template.Dashboard.Item.Table.Data;
using CyraVex.Document.Template.Dashboard.Item.Table.Design;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Util;

namespace CyraVex.Document.Template.Dashboard.Item
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
	/// <summary>
	/// Dashboard item that represents a DataSpace in a tabular view.
	/// </summary>
	public class TableItem : DashboardItem, IDataTable
	{
		/// <summary>
		/// Element name that WriteXml opens and ReadXml moves to, so both sides of the XML round
		/// trip agree on it.
		/// </summary>
		public override string Tag { get { return "Table"; } }

		/// <summary>
		/// Rebuilt by every Draw call; holds the regions of the latest layout that callers can
		/// hit-test against.
		/// </summary>
		public DrawInfo DrawBack;

		#region Data

		/// <summary>
		/// Set through Value so that Columns stays aligned with it: Columns[i] always holds the
		/// display settings for value.Columns[i].
		/// </summary>
		private DataSpaceTableValue value;
		[SimpleLocalize("Item.TableItem.Value", "Item.TableItem.Value.Description", "Property.Category.Data"), SimpleOrder(200)]
		public DataSpaceTableValue Value
		{
			get { return value; }
			// Replacing the value rebuilds Columns by name. For example, old columns [A, B] and
			// new columns [B, C] keep B's TableColumn and create a fresh one for C, whose default
			// format and alignment come from the data space column type.
			set {
				// Pairs each previous column name with its TableColumn, stopping at the shorter of
				// the two lists, so settings can be looked up by name after the swap.
				List<KeyValuePair<string, TableColumn>> old = new List<KeyValuePair<string, TableColumn>>();
				if (this.value != null && Columns != null)
					for (int i = 0; i < this.value.Columns.Count && i < Columns.Length; i++) old.Add(new KeyValuePair<string, TableColumn>(this.value.Columns[i].Name, Columns[i]));
				this.value = value;
				if (value != null) {
					Columns = new TableColumn[value.Columns.Count];
					for(int i = 0; i < value.Columns.Count; i++) {
						TableColumn o = null;
						// Each old entry is removed once matched, so a name repeated in the new
						// value reuses the old settings only for its first occurrence.
						for (int j = 0; j < old.Count; j++) if (old[j].Key == value.Columns[i].Name) {
								o = old[j].Value;
								old.Remove(old[j]);
								break;
							}
						if (o != null) Columns[i] = o;
						else {
							// New columns come from the factory. When a context exists, date
							// columns and Int32/Double columns get a default format and right
							// alignment, and other known types get left alignment. A column
							// missing from the data space keeps the factory defaults.
							Columns[i] = (TableColumn)Factory.GetSubItem("TableColumn",this);
							if (Context != null) {
								CyraVex.DataEngine.ColumnBase c = DataSpaceOperation.GetColumnBase(Context.Data,value.Columns[i].Name);
								if (c != null) {
									if (c.ExternalType == ColumnBase.ExternalTypeEnum.typeDate) {
										Columns[i].Format = DefaultFormat.GetDefaultDateTimeFormat();
										Columns[i].Alignment.HorizontalAlign = CyraVex.Document.Template.Dashboard.Enums.Web.HorizontalAlign.Right;
									} else if (c.DataType == ColumnBase.ColumnType.type_Int32 || c.DataType == ColumnBase.ColumnType.type_Double) {
										Columns[i].Format = DefaultFormat.GetDefaultNumberFormat();
										Columns[i].Alignment.HorizontalAlign = CyraVex.Document.Template.Dashboard.Enums.Web.HorizontalAlign.Right;
									} else Columns[i].Alignment.HorizontalAlign = CyraVex.Document.Template.Dashboard.Enums.Web.HorizontalAlign.Left;
								}
							}
						}
						// Editable can only keep its value or turn false here: a column stays
						// editable only if both its own flag and EditableFlag allow it.
						Columns[i].Editable = Columns[i].Editable && EditableFlag(value.Columns[i]);

						Pivot = Pivot;
					}
				} else Columns = null;
			}
		}

		private TableGroupColumn groupColumn;
		[SimpleLocalize("Item.TableItem.GroupColumn", "Item.TableItem.GroupColumn.Description", "Property.Category.Format"), SimpleOrder(210), SimpleMethod("GroupColumn_Method")]
		public TableGroupColumn GroupColumn
		{
			get { return groupColumn; }
			set { groupColumn = value; }
		}
		/// <summary>
		/// Named by the SimpleMethod attribute above; locks the group column settings while the
		/// value has no groups.
		/// </summary>
		private void GroupColumn_Method(SimpleAttributes sa)
		{
			sa.IsReadOnly = (this.Value == null || this.Value.Groups == null || this.Value.Groups.Count == 0);
		}

		/// <summary>
		/// Index-aligned with Value.Columns; GetData, the draw methods and the DataTable export all
		/// index both arrays with the same i.
		/// </summary>
		private TableColumn[] columns;
		[SimpleLocalize("Item.TableItem.Columns", "Item.TableItem.Columns.Description", "Property.Category.Format"), SimpleOrder(211), SimpleMethod("Columns_Method"), TypeConverter(typeof(TableColumnArrayConverter)), Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
		public TableColumn[] Columns
		{
			get { return columns; }
			set { columns = value; }
		}
		/// <summary>
		/// Columns, Header and Footer are all locked while the value has no columns to show.
		/// </summary>
		private void Columns_Method(SimpleAttributes sa)
		{
			sa.IsReadOnly = (this.Value == null || this.Value.Columns == null || this.Value.Columns.Count == 0);
		}
		
		/// <summary>
		/// When set, headings run across and value columns run down. Layout then uses ColumnWidth
		/// in place of RowHeight, and each column's Height in place of its Width.
		/// </summary>
		private bool pivot;
		[SimpleLocalize("Item.TableItem.Pivot", "Item.TableItem.Pivot.Description", "Property.Category.Format"), SimpleOrder(212)]
		public bool Pivot
		{
			get { return pivot; }
			set { pivot = value; }
		}

		private int rowHeight;
		[SimpleLocalize("Item.TableItem.RowHeight", "Item.TableItem.RowHeight.Description", "Property.Category.Format"), SimpleOrder(213), TypeConverter(typeof(LengthConverter)), SimpleMethod("RowHeight_Method")]
		public int RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value; }
		}
		/// <summary>
		/// RowHeight is offered only in the normal layout; in pivot layout each heading becomes a
		/// column of width ColumnWidth instead.
		/// </summary>
		private void RowHeight_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = !Pivot;
		}

		private int columnWidth;
		[SimpleLocalize("Item.TableItem.ColumnWidth", "Item.TableItem.ColumnWidth.Description", "Property.Category.Format"), SimpleOrder(214), TypeConverter(typeof(LengthConverter)), SimpleMethod("ColumnWidth_Method")]
		public int ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; }
		}
		/// <summary>
		/// Mirror of RowHeight_Method: ColumnWidth can be browsed only when Pivot is set.
		/// </summary>
		private void ColumnWidth_Method(SimpleAttributes sa)
		{
			sa.IsBrowsable = Pivot;
		}
		
		private TableHeader header;
		[SimpleLocalize("Item.TableItem.Header", "Item.TableItem.Header.Description", "Property.Category.Format"), SimpleOrder(215), SimpleMethod("Header_Method")]
		public TableHeader Header
		{
			get { return header; }
			set { header = value; }
		}
		private void Header_Method(SimpleAttributes sa)
		{
			sa.IsReadOnly = (this.Value == null || this.Value.Columns == null || this.Value.Columns.Count == 0);
		}

		private TableFooter footer;
		[SimpleLocalize("Item.TableItem.Footer", "Item.TableItem.Footer.Description", "Property.Category.Format"), SimpleOrder(216), SimpleMethod("Footer_Method")]
		public TableFooter Footer
		{
			get { return footer; }
			set { footer = value; }
		}
		private void Footer_Method(SimpleAttributes sa)
		{
			sa.IsReadOnly = (this.Value == null || this.Value.Columns == null || this.Value.Columns.Count == 0);
		}
		
		private bool grid;
		[SimpleLocalize("Item.TableItem.Grid", "Item.TableItem.Grid.Description", "Property.Category.Format"), SimpleOrder(217)]
		public bool Grid
		{
			get { return grid; }
			set { grid = value; }
		}

		private Color gridColor;
		[SimpleLocalize("Item.TableItem.GridColor", "Item.TableItem.GridColor.Description", "Property.Category.Format"), SimpleOrder(218), SimpleMethod("GridColor_Method"), Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
		public Color GridColor
		{
			get { return gridColor; }
			set { gridColor = value; }
		}
		/// <summary>
		/// GridColor is locked while grid lines are off; every draw call then passes Color.Empty as
		/// the grid color.
		/// </summary>
		private void GridColor_Method(SimpleAttributes sa)
		{
			sa.IsReadOnly = !Grid;
		}

		#endregion

		#region Constructor
		
		/// <summary>
		/// The defaults here match the fallback values that ReadXml uses for missing attributes
		/// (25, 125, grid on, Gainsboro), so a loaded item without these attributes looks like a
		/// new one.
		/// </summary>
		public TableItem(DocumentFactory factory) : base(factory)
		{
			DefaultSize = new Size(400, 250);
			MaximumSize = new Size(16384, 16384);
			MinimumSize = new Size(1, 1);
			
			Transform = TransformType.All;
			
			// GetData and the draw methods dereference GroupColumn, Header and Footer without null
			// checks, so they are created here through the factory, with this item as owner.
			GroupColumn = (TableGroupColumn)Factory.GetSubItem("TableGroupColumn",this);
			Pivot = false;
			RowHeight = 25;
			ColumnWidth = 125;
			Header = (TableHeader)Factory.GetSubItem("TableHeader",this);
			Footer = (TableFooter)Factory.GetSubItem("TableFooter",this);
			Grid = true;
			GridColor = Color.Gainsboro;
		}

		#endregion
		
		#region Xml

		public override void ReadXml(XmlReader reader)
		{
			ReadXml(reader, false);
		}
		/// <summary>
		/// Reads in the same order that WriteXml writes: attributes on the Tag element, then Style,
		/// Common and Data, whose children are Value, GroupColumn, Columns, Header and Footer. With
		/// styleOnly, Pivot and Value keep their current values, and existing sub-items are
		/// restyled in place rather than replaced.
		/// </summary>
		public override void ReadXml(XmlReader reader, bool styleOnly)
		{
			base.ReadXml(reader, styleOnly);

			// The attribute reads below depend on ReadTo leaving the reader on the Tag element.
			XmlUtil.ReadTo(reader, Tag);
			if (!styleOnly) Pivot = XmlUtil.ToBool(reader.GetAttribute("Pivot"), false);
			// Missing attributes fall back to the constructor defaults.
			RowHeight = XmlUtil.ToInt32(reader.GetAttribute("RowHeight"), 25);
			ColumnWidth = XmlUtil.ToInt32(reader.GetAttribute("ColumnWidth"), 125);
			Grid = XmlUtil.ToBool(reader.GetAttribute("Grid"), true);
			GridColor = XmlUtil.ToColor(reader.GetAttribute("GridColor"), Color.Gainsboro);
			XmlUtil.ReadTo(reader, "Style");
			XmlUtil.ReadTo(reader, "Common");
			XmlUtil.ReadTo(reader, "Data");
			if (!styleOnly)
			{
				XmlUtil.ReadTo(reader, "Value");
				// Value is set before Columns is read, so the default columns built by the Value
				// setter are then replaced by the saved ones. An empty Value element leaves Value
				// unchanged.
				if (!reader.IsEmptyElement) Value = new DataSpaceTableValue(reader);
			}
			XmlUtil.ReadTo(reader, "GroupColumn");
			// The name check skips the block when ReadTo did not land on GroupColumn. In
			// style-only mode the existing GroupColumn is restyled rather than recreated.
			if (reader.Name == "GroupColumn" && !reader.IsEmptyElement)
			{
				if (!styleOnly) GroupColumn = (TableGroupColumn)Factory.GetSubItem("TableGroupColumn", this);
				GroupColumn.ReadXml(reader, styleOnly);
			}
			XmlUtil.ReadTo(reader, "Columns");
			if (reader.Name == "Columns" && !reader.IsEmptyElement)
			{
				// Collects one entry per Column element until the closing Columns tag. An empty
				// Column element adds null, which keeps positions aligned with Value.Columns,
				// because WriteXml writes an empty element for a null column.
				List<TableColumn> cols = new List<TableColumn>();
				while (XmlUtil.Read(reader))
				{
					if (reader.Name == "Column"&& reader.NodeType == XmlNodeType.Element)
					{
						if (!reader.IsEmptyElement)
						{
							TableColumn col = null;
							if (!styleOnly) col = (TableColumn)Factory.GetSubItem("TableColumn", this);
							else if(Columns != null && cols.Count < Columns.Length) col = Columns[cols.Count];
							if (col != null)
							{
								col.ReadXml(reader, styleOnly);
								cols.Add(col);
							}
						}
						else cols.Add(null);
					}
					else if (reader.Name == "Columns" && reader.NodeType == XmlNodeType.EndElement) break;
				}
				Columns = cols.ToArray();
			}
			XmlUtil.ReadTo(reader, "Header");
			if (reader.Name == "Header" && !reader.IsEmptyElement)
			{
				if (!styleOnly) Header = (TableHeader)Factory.GetSubItem("TableHeader", this);
				Header.ReadXml(reader, styleOnly);
			}
			XmlUtil.ReadTo(reader, "Footer");
			if (reader.Name == "Footer" && !reader.IsEmptyElement)
			{
				if (!styleOnly) Footer = (TableFooter)Factory.GetSubItem("TableFooter", this);
				Footer.ReadXml(reader, styleOnly);
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			WriteXml(writer, false);
		}
		/// <summary>
		/// Style and Common are written empty so that the reader's ReadTo calls find them. All
		/// sub-items nest inside Data, and the two final WriteEndElement calls close Data and then
		/// the Tag element.
		/// </summary>
		public override void WriteXml(XmlWriter writer, bool styleOnly)
		{
			base.WriteXml(writer, styleOnly);

			writer.WriteStartElement(Tag);
			writer.WriteAttributeString("Pivot", XmlUtil.ToString(Pivot));
			writer.WriteAttributeString("RowHeight", XmlUtil.ToString(RowHeight));
			writer.WriteAttributeString("ColumnWidth", XmlUtil.ToString(ColumnWidth));
			writer.WriteAttributeString("Grid", XmlUtil.ToString(Grid));
			writer.WriteAttributeString("GridColor", XmlUtil.ToString(GridColor));
			writer.WriteStartElement("Style");
			writer.WriteEndElement();
			writer.WriteStartElement("Common");
			writer.WriteEndElement();
			writer.WriteStartElement("Data");
			if (!styleOnly)
			{
				// Value is left out of style-only output, matching ReadXml, which looks for it
				// only when styleOnly is false.
				writer.WriteStartElement("Value");
				if (Value != null) Value.WriteXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteStartElement("GroupColumn");
			if (GroupColumn != null) GroupColumn.WriteXml(writer, styleOnly);
			writer.WriteEndElement();
			writer.WriteStartElement("Columns");
			if (Columns != null)
			{
				foreach (TableColumn col in Columns)
				{
					// A Column element is written even for a null entry so that the reader keeps
					// column positions.
					writer.WriteStartElement("Column");
					if (col != null) col.WriteXml(writer, styleOnly);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Header");
			if (Header != null) Header.WriteXml(writer, styleOnly);
			writer.WriteEndElement();
			writer.WriteStartElement("Footer");
			if (Footer != null) Footer.WriteXml(writer, styleOnly);
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion

		#region Data

		public TableData GetData() {
			return GetData(true);
		}

		/// <summary>
		/// Returns null when the context has no data, Value is null, the measure is missing, any
		/// value column is missing from the data space, or any step throws; in the last case the
		/// exception is logged.
		/// </summary>
		public TableData GetData(bool headingTrace)
		{
			Logger.Debug("Data...");
			Dictionary<DimensionSpace, int[]> d = null;
			try
			{
				if (Context.Data != null && Value != null)
				{
					// The filter from Value.Selections stays applied while the iterator runs; d
					// holds what ClearFilter needs to remove it in the finally block.
					d = DataSpaceOperation.ApplyFilter(Context.Data, Value.Measure, Value.Selections);
					// Clearing the iterator drops the keys of any earlier call before this table
					// adds its own.
					Context.Data.Iterator.Clear();
					
					MeasureSpace m = DataSpaceOperation.GetMeasureSpace(Context.Data, Value.Measure.Name);
					if (m != null)
					{
						List<String> l = new List<String>();
						// l starts with the group names in order. lvl marks the case of exactly
						// one group whose column passes PCType; there, heading depth comes from
						// the element level instead of the group index.
						for (int i = 0; i < Value.Groups.Count; i++) l.Add(Value.Groups[i].Name);
						bool lvl = l.Count == 1 && DataSpaceOperation.PCType(DataSpaceOperation.GetColumnBase(Context.Data, l[0]));
						
						// Every value column must exist in the data space, or the whole result is
						// null. String columns that are not groups are appended to l as extra
						// iteration keys, so Groups [Region] plus a string column Name give l =
						// [Region, Name], and each Name becomes its own leaf row.
						CyraVex.DataEngine.ColumnBase[] Cs = new CyraVex.DataEngine.ColumnBase[Value.Columns.Count];
						for (int i = 0; i < Cs.Length; i++)
						{
							Cs[i] = DataSpaceOperation.GetColumnBase(Context.Data, Value.Columns[i].Name);
							if (Cs[i] != null) {
								if (Cs[i].DataType == ColumnBase.ColumnType.type_String && !l.Contains(Cs[i].Name)) l.Add(Cs[i].Name);
							}
							else return null;
						}
						// The iterator walks the measure over the keys in l, outermost first.
						Context.Data.Iterator.Add(m.Name, l.ToArray());
						
						// Each column that uses External aggregation in its body, group or footer
						// setting is registered once, by name.
						List<String> xcs = new List<String>();
						
						for (int i = 0; i < Value.Columns.Count; i++)
							if (Columns[i].Agregation == Enums.Data.TableAggregationType.External ||
							    Columns[i].GroupAgregation == Enums.Data.TableAggregationType.External ||
							    Columns[i].FooterAgregation == Enums.Data.TableAggregationType.External)
								if (!xcs.Contains(Value.Columns[i].Name)) xcs.Add(Value.Columns[i].Name);
						if (xcs.Count > 0) Context.Data.Iterator.AddExternalAggregationColumns(xcs.ToArray());
						
						TableData ret = new TableData();
						ret.X = 0; ret.Y = 0;

						// Group/Heading
						TreeDictionary td = new TreeDictionary();
						foreach (DataSpaceIterator it in Context.Data.Iterator)
						{
							// Case with extra string keys. Group levels before the last get group
							// aggregates. The last group level gets one heading per iterator
							// position, named by the last group element, with values taken at the
							// deepest key.
							if (!lvl && Value.Groups.Count < l.Count)
							{
								// Covers intermediate group levels from it.IterationDepth up to
								// the next-to-last group. A numeric column without a group
								// aggregation gets NaN and a string column an empty string; both
								// later format to empty text.
								for (int i = it.IterationDepth; i < Value.Groups.Count - 1; i++)
								{
									TableValue[] values = new TableValue[Value.Columns.Count];
									for (int j = 0; j < Value.Columns.Count; j++)
									{
										switch(Cs[j].DataType)
										{
											case ColumnBase.ColumnType.type_Double:
											case ColumnBase.ColumnType.type_Int32:
												if (Columns[j].GroupAgregation != Enums.Data.TableAggregationType.None)
										values[j] = GetTableValue(Columns[j].Type, it.GetDouble(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].GroupAgregation), i));
												else values[j] = GetTableValue(Columns[j].Type, double.NaN);
												break;
											case ColumnBase.ColumnType.type_String:
												if (Columns[j].GroupAgregation != Enums.Data.TableAggregationType.None)
										values[j] = GetTableValue(Columns[j].Type, it.GetString(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].GroupAgregation), i));
												else values[j] = GetTableValue(Columns[j].Type, string.Empty);
												break;
											default:
												values[j] = GetTableValue(Columns[j].Type, string.Empty);
												break;
										}
									}
									// The trace for a non-leaf heading covers keys 0 through i and
									// is never checked for edit rights.
									ApplyHeading(ret, td, i, it.GetElementName(l[i]), values, GetDataSpaceValueTrace(Context.Data, m, it, l, i, false));
								}
								
								if (Value.Groups.Count < l.Count)
								{
									TableValue[] values = new TableValue[Value.Columns.Count];
									for (int j = 0; j < Value.Columns.Count; j++)
									{
										switch(Cs[j].DataType)
										{
											case ColumnBase.ColumnType.type_Double:
											case ColumnBase.ColumnType.type_Int32:
										// Leaf values use the column's own aggregation at the
										// deepest key (l.Count - 1). Columns of other types show
										// the element name, or empty text when there is none.
										values[j] = GetTableValue(Columns[j].Type, it.GetDouble(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].Agregation), l.Count - 1));
												break;
											case ColumnBase.ColumnType.type_String:
										values[j] = GetTableValue(Columns[j].Type, it.GetString(Value.Columns[j].Name, l.Count - 1));
												break;
											default:
										values[j] = GetTableValue(Columns[j].Type, it.GetElementName(Value.Columns[j].Name) ?? string.Empty);
												break;
										}
									}
									// The leaf heading sits at depth Groups.Count - 1. Its trace
									// covers every key in l, including the extra string keys, and
									// is checked for edit rights.
									ApplyHeading(ret, td, Value.Groups.Count - 1, it.GetElementName(l[Value.Groups.Count - 1]), values, GetDataSpaceValueTrace(Context.Data, m, it, l, l.Count - 1, true));
								}
							}
							else
							{
								// Without extra keys, each group level from it.IterationDepth on
								// gets a heading. With Groups [Region, City], a position that
								// starts a new Region emits a Region and a City heading, while one
								// that only changes City emits just the City heading. Only the
								// last level uses Agregation; higher levels use GroupAgregation or
								// stay empty.
								for (int i = it.IterationDepth; i < Value.Groups.Count; i++)
								{
									TableValue[] values = new TableValue[Value.Columns.Count];
									for (int j = 0; j < Value.Columns.Count; j++)
									{
										switch(Cs[j].DataType)
										{
											case ColumnBase.ColumnType.type_Double:
											case ColumnBase.ColumnType.type_Int32:
												if (i != Value.Groups.Count - 1)
												{
													if (Columns[j].GroupAgregation != Enums.Data.TableAggregationType.None)
										values[j] = GetTableValue(Columns[j].Type, it.GetDouble(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].GroupAgregation), i));
													else values[j] = GetTableValue(Columns[j].Type, double.NaN);
												}
												else values[j] = GetTableValue(Columns[j].Type, it.GetDouble(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].Agregation), i));
												break;
											case ColumnBase.ColumnType.type_String:
												if (i != Value.Groups.Count - 1)
												{
													if (Columns[j].GroupAgregation != Enums.Data.TableAggregationType.None)
										values[j] = GetTableValue(Columns[j].Type, it.GetString(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].GroupAgregation), i));
													else values[j] = GetTableValue(Columns[j].Type, string.Empty);
												}
												else values[j] = GetTableValue(Columns[j].Type, it.GetString(Value.Columns[j].Name, DataSpaceOperation.GetAgregation(Columns[j].Agregation), i));
												break;
											default:
												values[j] = GetTableValue(Columns[j].Type, it.GetElementName(Value.Columns[j].Name) ?? string.Empty);
												break;
										}
									}
									// With lvl, the single group yields nested headings whose
									// depth is the element level, so td places each one under the
									// nearest shallower heading.
									ApplyHeading(ret, td, (lvl ? it.GetElementLevel(i) : i), it.GetElementName(l[i]), values, GetDataSpaceValueTrace(Context.Data, m, it, l, i, i == Value.Groups.Count - 1));
								}
							}
						}

						// Orders
						if (Value.Orders != null && Value.Orders.Count > 0)
						{
							// Each order adds sort keys. A match on a group adds heading keys:
							// with lvl, one per level from 0 to GroupColumn.Level - 1. A match on
							// a value column adds that column index with orderingrow false. A name
							// found in both lists adds both kinds of key.
							List<int> indices = new List<int>();
							List<bool> orderingrow = new List<bool>();
							List<bool> desc = new List<bool>();
							foreach (DataSpaceTableValue.DataSpaceColumnOrder o in value.Orders) {
								for (int i = 0; i < Value.Groups.Count; i++) {
									if (o.Column.Name == Value.Groups[i].Name) {
										if (lvl)
											for (int j = 0; j < GroupColumn.Level; j++) {
												indices.Add(j); orderingrow.Add(true); desc.Add(o.Type == Enums.System.OrderType.Ascending);
											}
										else {
											indices.Add(i); orderingrow.Add(true); desc.Add(o.Type == Enums.System.OrderType.Ascending);
										}
										break;
									}
								}
								for (int i = 0; i < Value.Columns.Count; i++) {
									if (o.Column.Name == Value.Columns[i].Name) {
										indices.Add(i); orderingrow.Add(false); desc.Add(o.Type == Enums.System.OrderType.Ascending);
										break;
									}
								}
							}
							// Sorting happens only if at least one order named a group or a value
							// column; unmatched orders are ignored.
							if (indices.Count > 0) ret.Sort(indices.ToArray(), orderingrow.ToArray(), desc.ToArray());
						}
						
						// Everything below addresses ret.Data and ret.Heading by row index, after
						// the sort.
						ret.CopyData();
						
						// Heading formating
						if (ret.Data.Count > 0 && Value.Formats != null && GroupColumn.Formats != null)
						{
							// Builds the ranges for heading formats. A constant bound that
							// evaluates to NaN becomes open (MinValue or MaxValue), while a NaN
							// bound of another kind stays NaN and matches nothing. Rows are
							// matched on the column named by Value.Formats, the first matching
							// range wins, and its index later picks the back color in
							// HeadingBackColor.
							List<KeyValuePair<double, double>> l1 = new List<KeyValuePair<double,double>>();
							for (int i = 0; i < GroupColumn.Formats.Length; i++)
							{
								double min = GroupColumn.Formats[i].Minimum.GetValue(Context.Data);
								if (double.IsNaN(min) && GroupColumn.Formats[i].Minimum.Type == Enums.Item.ValueType.Constant) min = double.MinValue;
								double max = GroupColumn.Formats[i].Maximum.GetValue(Context.Data);
								if (double.IsNaN(max) && GroupColumn.Formats[i].Maximum.Type == Enums.Item.ValueType.Constant) max = double.MaxValue;
								l1.Add(new KeyValuePair<double,double>(min, max));
							}
							for (int i = 0; i < Value.Columns.Count; i++)
							{
								if (Value.Columns[i].Name == Value.Formats.Name)
								{
									for (int j = 0; j < ret.Data.Count; j++) {
										// Values in the format column must be doubles here;
										// otherwise the cast throws and GetData returns null.
										double fr = (double)ret.Data[j][i].Value;
										for (int k = 0; k < l1.Count; k++)
											if (l1[k].Key <= fr && fr <= l1[k].Value) {
												ret.Heading[j].Index = k;
												break;
											}
									}
									break;
								}
							}
						}
						
						// Cell formating
						for (int i = 0; i < Columns.Length; i++)
						{
							// Each column type turns raw values into display data: a progress
							// percent and text, a status index, an image index and text, or plain
							// text.
							switch(Columns[i].Type)
							{
								case Enums.Item.TableColumnType.Progress:
									if (ret.Data.Count > 0 && Columns[i].ProgressMinimum != null && Columns[i].ProgressMaximum != null)
									{
										double min = Columns[i].ProgressMinimum.GetValue(Context.Data);
										double max = Columns[i].ProgressMaximum.GetValue(Context.Data);
										for (int j = 0; j < ret.Data.Count; j++)
										{
											TableProgressValue v = (TableProgressValue)ret.Data[j][i];
											double number = (double)v.Value;
											// Percent clamps the value into [min, max] first: with
											// min 0 and max 200, a value of 50 gives 0.25 and a
											// value of 300 gives 1. Equal bounds make the division
											// 0/0, which is NaN.
											v.Percent = (Math.Min(max, Math.Max(min, number)) - min)/(max - min);
											switch(Columns[i].ProgressValue)
											{
												case Enums.Item.TableColumnStringType.Percent:
													v.Text = FormatValue(v.Percent, DefaultFormat.GetPercentFormat(string.Empty));
													break;
												case Enums.Item.TableColumnStringType.Value:
													v.Text = FormatValue(number, Columns[i].Format);
													break;
											}
										}
									}
									break;
								case Enums.Item.TableColumnType.Status:
									if (ret.Data.Count > 0)
									{
										// Case ranges use the same open-bound rule as heading
										// formats. The first range containing the value sets
										// Index, which DrawBodyCellStatus uses to pick shape,
										// color and count.
										if (Columns[i].StatusType == Enums.Item.TableColumnStatusType.Case && Columns[i].StatusCases != null)
										{
											List<KeyValuePair<double, double>> l1 = new List<KeyValuePair<double,double>>();
											for (int j = 0; j < Columns[i].StatusCases.Length; j++)
											{
												double min = Columns[i].StatusCases[j].Minimum.GetValue(Context.Data);
												if (double.IsNaN(min) && Columns[i].StatusCases[j].Minimum.Type == Enums.Item.ValueType.Constant) min = double.MinValue;
												double max = Columns[i].StatusCases[j].Maximum.GetValue(Context.Data);
												if (double.IsNaN(max) && Columns[i].StatusCases[j].Maximum.Type == Enums.Item.ValueType.Constant) max = double.MaxValue;
												l1.Add(new KeyValuePair<double,double>(min, max));
											}
											for (int j = 0; j < ret.Data.Count; j++)
											{
												TableStatusValue v = (TableStatusValue)ret.Data[j][i];
												double fr = (double)v.Value;
												for (int k = 0; k < l1.Count; k++)
													if (l1[k].Key <= fr && fr <= l1[k].Value) {
														v.Index = k;
														break;
													}
											}
										}
										else if (Columns[i].StatusType == Enums.Item.TableColumnStatusType.Point && Columns[i].StatusPoints != null)
										{
											List<double> l1 = new List<double>();
											for (int j = 0; j < Columns[i].StatusPoints.Length; j++)
												l1.Add(Columns[i].StatusPoints[j].Value.GetValue(Context.Data));
											for (int j = 0; j < ret.Data.Count; j++)
											{
												TableStatusValue v = (TableStatusValue)ret.Data[j][i];
												double fr = (double)v.Value;
												for (int k = 0; k < l1.Count; k++)
													if (Math.Round(fr) == Math.Round(l1[k])) {
														v.Index = k;
														break;
													}
											}
										}
									}
									break;
								case Enums.Item.TableColumnType.Custom:
									if (ret.Data.Count > 0)
									{
										List<KeyValuePair<double, double>> l1 = new List<KeyValuePair<double,double>>();
										// With no Customs the range list is empty, so no cell gets
										// an Index assigned and only Text is set.
										if (Columns[i].Customs != null)
											for (int j = 0; j < Columns[i].Customs.Length; j++)
											{
												double min = Columns[i].Customs[j].Minimum.GetValue(Context.Data);
												if (double.IsNaN(min) && Columns[i].Customs[j].Minimum.Type == Enums.Item.ValueType.Constant) min = double.MinValue;
												double max = Columns[i].Customs[j].Maximum.GetValue(Context.Data);
												if (double.IsNaN(max) && Columns[i].Customs[j].Maximum.Type == Enums.Item.ValueType.Constant) max = double.MaxValue;
												l1.Add(new KeyValuePair<double,double>(min, max));
											}
										for (int j = 0; j < ret.Data.Count; j++)
										{
											TableImageValue v = (TableImageValue)ret.Data[j][i];
											double fr = (double)v.Value;
											for (int k = 0; k < l1.Count; k++)
												if (l1[k].Key <= fr && fr <= l1[k].Value) {
													v.Index = k;
													break;
												}
											// Text is always the formatted number, including for
											// cells that matched an image range.
											v.Text = FormatValue(fr, Columns[i].Format);
										}
									}
									break;
								default:
									// Plain cells: doubles use the column's dictionary description
									// when there is one, or FormatValue otherwise, and other
									// non-null values use ToString. Dictionary marks text that
									// came from a dictionary; DrawBodyCellDefault combines that
									// flag with Editable.
									if (ret.Data.Count > 0)
										for (int j = 0; j < ret.Data.Count; j++)
											if (ret.Data[j][i].Value is double)
											{
												if (Cs[i].Dictionary != null) {
													ret.Data[j][i].Text = Cs[i].Dictionary.GetDescription((double)ret.Data[j][i].Value);
													ret.Data[j][i].Dictionary = true;
												}
												else ret.Data[j][i].Text = FormatValue((double)ret.Data[j][i].Value, Columns[i].Format);
											}
											else if (ret.Data[j][i].Value != null)
											{
												if (Cs[i].Dictionary != null) {
													ret.Data[j][i].Text = Cs[i].Dictionary.GetDescription(ret.Data[j][i].Value.ToString());
													ret.Data[j][i].Dictionary = true;
												}
												else ret.Data[j][i].Text = ret.Data[j][i].Value.ToString();
											}
									break;
							}
						}
						
						// Header
						if (Header.Enabled) {
							// The top-left header cell shows the group column's name. Each column
							// header prefers the name set on its TableColumn and falls back to the
							// data space column's Text.
							ret.HeaderHeading = new TableHeaderValue(GroupColumn.Name);
							ret.Header = new List<TableHeaderValue>();
							for (int i = 0; i < Columns.Length; i++) {
								string diy = Columns[i].GetNameString();
								if (!string.IsNullOrEmpty(diy))
									ret.Header.Add(new TableHeaderValue(diy));
								else
									ret.Header.Add(new TableHeaderValue(Cs[i].Text));
							}
						}
						
						// Footer
						if (Footer.Enabled) {
							// The footer heading is created only when a footer name is set, and
							// DrawFooter draws it only when it exists.
							if (!string.IsNullOrEmpty(Footer.Name)) {
								ret.FooterHeading = new TableFooterValue(Footer.Name);
								ret.FooterHeading.Text = Footer.Name;
							}
							// Every footer slot starts empty so that ret.Footer has one entry per
							// column, index-aligned with Columns.
							ret.Footer = new List<TableFooterValue>();
							for (int i = 0; i < Columns.Length; i++)
								ret.Footer.Add(new TableFooterValue(string.Empty));
							for (int i = 0; i < Columns.Length; i++)
								switch (Cs[i].DataType) {
									case ColumnBase.ColumnType.type_Double:
									case ColumnBase.ColumnType.type_Int32:
										if (Columns[i].FooterAgregation != Enums.Data.TableAggregationType.None) {
											// Totals are read from the iterator under the Total
											// key. For numbers, Footer.Format overrides the column
											// format when it is set.
											double total = Context.Data.Iterator.GetDouble(Value.Columns[i].Name, DataSpaceOperation.GetAgregation(Columns[i].FooterAgregation), "Total");
											ret.Footer[i] = new TableFooterValue(total);
											if (Cs[i].Dictionary != null) {
												ret.Footer[i].Text = Cs[i].Dictionary.GetDescription(total);
												ret.Footer[i].Dictionary = true;
											}
											else ret.Footer[i].Text = FormatValue(total, !string.IsNullOrEmpty(Footer.Format) ? Footer.Format : Columns[i].Format);
										}
										else {
											// Without a footer aggregation the cell is NaN with
											// empty text, or with the dictionary's description of
											// an empty key.
											ret.Footer[i] = new TableFooterValue(double.NaN);
											if (Cs[i].Dictionary != null) {
												ret.Footer[i].Text = Cs[i].Dictionary.GetDescription(string.Empty);
												ret.Footer[i].Dictionary = true;
											}
											else ret.Footer[i].Text = string.Empty;
										}
										break;
									case ColumnBase.ColumnType.type_String:
										if (Columns[i].FooterAgregation != Enums.Data.TableAggregationType.None) {
											string total = Context.Data.Iterator.GetString(Value.Columns[i].Name, DataSpaceOperation.GetAgregation(Columns[i].FooterAgregation), "Total");
											ret.Footer[i] = new TableFooterValue(total);
											if (Cs[i].Dictionary != null) {
												ret.Footer[i].Text = Cs[i].Dictionary.GetDescription(total);
												ret.Footer[i].Dictionary = true;
											}
											else ret.Footer[i].Text = total;
										}
										else {
											ret.Footer[i] = new TableFooterValue(string.Empty);
											if (Cs[i].Dictionary != null) {
												ret.Footer[i].Text = Cs[i].Dictionary.GetDescription(string.Empty);
												ret.Footer[i].Dictionary = true;
											}
											else ret.Footer[i].Text = string.Empty;
										}
										break;
									default:
								ret.Footer[i] = new TableFooterValue(double.NaN);
										if (Cs[i].Dictionary != null) {
											ret.Footer[i].Text = Cs[i].Dictionary.GetDescription(string.Empty);
											ret.Footer[i].Dictionary = true;
										}
										else ret.Footer[i].Text = string.Empty;
										break;
								}
						}

						return ret;
					}
				}
			}
			catch(Exception e)
			{
				// Any failure is logged, and the method then reaches return null after the finally
				// block.
				Logger.Warning(e);
			}
			finally	{
				// Runs on every exit, including the early return for a missing column, so the
				// filter applied above is removed from the data space each time.
				DataSpaceOperation.ClearFilter(Context.Data, d);
				Logger.Debug("Data completed.");
			}
			return null;
		}

		/// <summary>
		/// Builds the link for the cell in column x and row y from Columns[x].Link.Url, where {1}
		/// to {n} stand for the texts of that row's columns. Each {k+1} is renamed to {k} in
		/// ascending order, so "a={1}&amp;b={2}" with row texts A and B becomes "a=A&amp;b=B". Any
		/// other brace makes string.Format throw, and the method returns null when no URL is set.
		/// </summary>
		public string GetLink(TableData d, int x, int y)
		{
			if (!string.IsNullOrEmpty(Columns[x].Link.Url))
			{
				string url = Columns[x].Link.Url;
				List<string> links = new List<string>();
				for (int i = 0; i < d.ColumnCount; i++) {
					url = url.Replace("{" + (i + 1).ToString() + "}", "{" + i.ToString() + "}");
					links.Add(d.GetValue(i, y).Text);
				}
				return string.Format(url, links.ToArray());
			}
			return null;
		}

		/// <summary>
		/// Creates the value subtype that cell formatting and drawing cast to later, so the subtype
		/// chosen here must match Columns[j].Type.
		/// </summary>
		private TableValue GetTableValue(Enums.Item.TableColumnType type, object value)
		{
			switch(type)
			{
				case Enums.Item.TableColumnType.Progress:
					return new TableProgressValue(value);
				case Enums.Item.TableColumnType.Status:
					return new TableStatusValue(value);
				case Enums.Item.TableColumnType.Custom:
					return new TableImageValue(value);
				default:
					return new TableValue(value);
			}
		}

		/// <summary>
		/// Records the element id of each key from level 0 through index. Only leaf rows (leaf true)
		/// check the row rights for editing.
		/// </summary>
		private DataSpaceValueTrace GetDataSpaceValueTrace(DataSpace dataSpace, MeasureSpace measureSpace, DataSpaceIterator iterator, List<string> l, int index, bool leaf) {
			DataSpaceValueTrace trace = new DataSpaceValueTrace();
			// Trace keys are the ReferenceName of each key column, so index 1 with l = [Region,
			// City] records the Region and the City element ids.
			for (int i = 0; i <= index; i++) trace.Trace.Add(DataSpaceOperation.GetColumnBase(dataSpace, l[i]).ReferenceName, new DataSpaceValueTrace.TraceInfo(iterator.GetElementId(l[i]), iterator.GetElementIdStr(l[i])));
			if (leaf) {
				// Rights start at DefaultRights and are ANDed over the dimension of each measure
				// column at the edit row, skipping dimensions whose group id is a date type.
				// Writeable is set when the Write bit survives. A row number of -1 leaves the
				// trace neither Editable nor Writeable.
				int r = iterator.GetRowNumberForEdit();
				if (r != -1) {
					trace.Editable = true;
					RightsEnum d = RightsEnum.DefaultRights;
					for (int i = 0; i < measureSpace.DimensionCount; i++) {
						DimensionSpace ds = measureSpace.Columns[i].ReferenceSpace as DimensionSpace;
						if (ds != null) {
							int j = measureSpace.Columns[i].integerData[r];
							if (!DataSpaceOperation.DateType(ds.GroupIdStr))
								d &= ds.GetRights(j);
						}
					}
					trace.Writeable = ((int)d & (int)RightsEnum.Write) > 0;
				}
			}
			return trace;
		}
		
		/// <summary>
		/// Adds a heading row and its values to the tree. The parent is the latest heading at any
		/// shallower depth in t, and the new Depth is the parent's Depth plus one, or 0 at the
		/// root. That Depth, not the depth argument, decides visibility against GroupColumn.Level,
		/// so with Level 1 only root headings are visible; HeadingDepth keeps the largest Depth
		/// seen.
		/// </summary>
		private void ApplyHeading(TableData d, TreeDictionary t, int depth, object value, TableValue[] data, DataSpaceValueTrace trace) {
			TableHeadingValue h = new TableHeadingValue(value);
			h.Trace = trace;
			TableHeadingItem hi = new TableHeadingItem(h, data);
			TableHeadingItem ht = t.GetItem(depth);
			if (ht != null) {
				h.Depth = ht.Heading.Depth + 1;
				ht.Items.Add(hi);
				if (d.HeadingDepth < h.Depth)
					d.HeadingDepth = h.Depth;
			}
			else {
				h.Depth = 0;
				d.Tree.Items.Add(hi);
			}
			h.Visible = h.Depth < GroupColumn.Level;
			// Storing the heading at its depth clears every deeper entry, so a later heading
			// cannot attach to a child of the previous group.
			t.SetItem(depth, hi);
		}

		/// <summary>
		/// NaN always gives empty text. Format T shows whole days and a time, so 1.5 gives "1
		/// 12:00:00" and 0.25 gives "06:00:00". A format containing dd, mm or yy in any case is
		/// treated as a date: the value is shifted by 2 and converted with DateTime.FromOADate only
		/// inside the range that method accepts, and gives empty text otherwise. Any other format
		/// goes to double.ToString.
		/// </summary>
		private string FormatValue(double value, string format) {
			if (double.IsNaN(value)) return string.Empty;
			else if (!string.IsNullOrEmpty(format)) {
				if (format.Trim() == "T") {
					DateTime dt = DateTime.FromOADate(value);
					int days = (int)value;
					return (days > 0 ? days.ToString() + " " : string.Empty) + dt.ToString("HH:mm:ss");
				}
				else if (format.IndexOf("dd", StringComparison.CurrentCultureIgnoreCase) != -1 ||
				         format.IndexOf("mm", StringComparison.CurrentCultureIgnoreCase) != -1 ||
				         format.IndexOf("yy", StringComparison.CurrentCultureIgnoreCase) != -1)
					if (-657435 < value + 2 && value + 2 < 2958466) return DateTime.FromOADate(value + 2).ToString(format);
					else return string.Empty;
				else return value.ToString(format);
			}
			else return value.ToString();
		}
		
		/// <summary>
		/// True only when the column exists in the data space and is not read-only, and every
		/// dimension of the measure is covered by a group or a string value column. The loop stops
		/// at the first uncovered dimension and sets the flag only on reaching the last one, so a
		/// measure with no dimensions gives false.
		/// </summary>
		internal bool EditableFlag(DataSpaceColumn column) {
			bool f = false;
			if (column != null && !string.IsNullOrEmpty(column.Name) &&
			    Value != null && Value.Groups != null && Value.Columns != null && Context != null && Context.Data != null) {
				ColumnBase cb = DataSpaceOperation.GetColumnBase(Context.Data, column.Name);
				if (cb != null && !cb.IsReadOnly) {
					HashSet<string> cols = new HashSet<string>();
					foreach (DataSpaceColumn c in Value.Groups) cols.Add(c.Name);
					foreach (DataSpaceColumn c in Value.Columns) {
						ColumnBase cbc = DataSpaceOperation.GetColumnBase(Context.Data, c.Name);
						if (cbc != null && cbc.DataType == ColumnBase.ColumnType.type_String) cols.Add(c.Name);
					}
					MeasureSpace ms = DataSpaceOperation.GetMeasureSpace(Context.Data, Value.Measure.Name);
					if (ms != null) {
						for (int i = 0; i < ms.DimensionCount; i++) {
							if (!cols.Contains(ms.Columns[i].Name)) break;
							else if (i == ms.DimensionCount - 1) f = true;
						}
					}
				}
			}
			return f;
		}
		#endregion

		#region Draw

		/// <summary>
		/// Hit-test data from the latest Draw: Bounds is the area left after scroll bars, Unlimited
		/// is the full table size at the item's origin, and Items holds every recorded region.
		/// </summary>
		public class DrawInfo
		{
			public Rectangle Bounds = Rectangle.Empty;
			public Rectangle Unlimited = Rectangle.Empty;
			public List<DrawItemInfo> Items = new List<DrawItemInfo>();

			public DrawInfo() { }
		}
		/// <summary>
		/// Kinds of recorded regions. Cell kinds carry a Point tag, using -1 for the header or
		/// footer row and for the group column; Column carries the column index, and the other
		/// whole-area kinds carry no tag.
		/// </summary>
		public enum DrawInfoType
		{
			None,
			Header,
			GroupColumn,
			Column,
			Footer,
			HeaderCell,
			GroupColumnCell,
			FooterCell,
			Cell,
			HorizontalScroll,
			VerticalScroll
		}
		public class DrawItemInfo
		{
			public Rectangle Bounds;
			public DrawInfoType Type;
			public object Tag;

			public DrawItemInfo(Rectangle bounds, DrawInfoType type) : this(bounds, type, null) { }
			public DrawItemInfo(Rectangle bounds, DrawInfoType type, object tag) {
				Bounds = bounds;
				Type = type;
				Tag = tag;
			}

			public bool Contains(Point p)
			{
				return Bounds.Contains(p);
			}
		}

		/// <summary>
		/// Keeps, for each depth, the heading most recently set there, with m the deepest depth
		/// set; ApplyHeading uses it to find parents while the iterator runs in order.
		/// </summary>
		internal class TreeDictionary
		{
			private void Capacity(int c) {
				// Grows to the next multiple of 64 above c, so c = 70 gives 128 slots; existing
				// entries are copied over.
				if (x.Length < c) {
					TableHeadingItem[] n = new TableHeadingItem[(c / 64 + 1) * 64];
					Array.Copy(x, n, x.Length);
					x = n;
				}
			}
			/// <summary>
			/// Searches from depth - 1 down to 0 and returns the first entry that is set, so a
			/// missing level is bridged to the nearest ancestor; depth 0 always returns null.
			/// </summary>
			public TableHeadingItem GetItem(int depth) {
				for (int i = depth - 1; i >= 0; i--)
					if (x[i] != null) return x[i];
				return null;
			}
			public void SetItem(int depth, TableHeadingItem item) {
				Capacity(depth);
				x[depth] = item;
				// Clears the entries from depth + 1 through m, the previous deepest depth.
				if (depth < m) Array.Clear(x, depth + 1, m - depth);
				m = depth;
			}
			private TableHeadingItem[] x = new TableHeadingItem[64];
			private int m = -1;
		}

		/// <summary>
		/// Fetches fresh data on every call, so each paint runs the full GetData pass.
		/// </summary>
		public override void Draw(MetaGraphics g, Rectangle r)
		{
			Draw(g, r, GetData());
		}

		/// <summary>
		/// A null d, which GetData returns on failure, paints nothing and leaves DrawBack empty.
		/// </summary>
		public void Draw(MetaGraphics g, Rectangle r, TableData d)
		{
			Logger.Debug("Drawing...");
			try
			{
				g.SmoothingMode = SmoothingMode.None;
				DrawBack = new DrawInfo();
				if (d != null)
				{
					RectangleF c = g.GetClip();
					// rg is the full table size from r's origin. It counts columns with positive
					// width from d.X and visible headings from d.Y; in pivot layout, headings
					// become columns of ColumnWidth and value columns become rows.
					int w, h;
					if (!Pivot)
					{
						w  = GroupColumn.Width;
						for (int i = d.X; i < Columns.Length; i++) if (Columns[i].Width > 0) w += Columns[i].Width;
						h = Header.Enabled ? Header.Height : 0;
						for (int i = d.Y; i < d.Heading.Count; i++) if (d.Heading[i].Visible) h += RowHeight;
						h += Footer.Enabled ? Footer.Height : 0;
					}
					else
					{
						w = Header.Enabled ? Header.Width : 0;
						for (int i = d.Y; i < d.Heading.Count; i++) if (d.Heading[i].Visible) w += ColumnWidth;
						w += Footer.Enabled ? Footer.Width : 0;
						h  = GroupColumn.Height;
						for (int i = d.X; i < Columns.Length; i++) if (Columns[i].Width > 0) h += Columns[i].Height;
					}
					Rectangle rg = new Rectangle(r.X, r.Y, w, h);
					
					// Sections paint in this order, so the header and the scroll bars, drawn last,
					// cover whatever lies under them.
					DrawBody(g, r, rg, c, d);
					DrawGroup(g, r, rg, c, d);
					DrawFooter(g, r, rg, c, d);
					DrawHeader(g, r, rg, c, d);
					DrawScroll(g, r, rg, c, d);
					
					// Bounds leaves out the strips that DrawScroll paints when the table
					// overflows: the vertical bar width when rg is taller than r, and the
					// horizontal bar height when it is wider.
					DrawBack.Bounds = new Rectangle(r.X, r.Y, r.Width - (rg.Bottom > r.Bottom ? SystemInformation.VerticalScrollBarWidth : 0), r.Height - (rg.Right > r.Right ? SystemInformation.HorizontalScrollBarHeight : 0));
					DrawBack.Unlimited = new Rectangle(r.X, r.Y, rg.Width, rg.Height);
				}
			}
			catch(Exception e)
			{
				Logger.Warning(e);
			}
			Logger.Debug("Drawing completed.");
		}

		/// <summary>
		/// Paints value cells column by column from d.X and row by row from d.Y, starting right of
		/// the group column (below it in pivot). Hidden headings take no space and are not
		/// recorded, and a column stops at r's edge. Cells outside the clip are not painted but are
		/// still recorded in DrawBack, so hit tests cover them.
		/// </summary>
		protected virtual void DrawBody(MetaGraphics g, Rectangle r, Rectangle rg, RectangleF rc, TableData d)
		{
			int x, y;
			if (!Pivot)
			{
				x = r.X + GroupColumn.Width;
				y = r.Y;
			}
			else
			{
				x = r.X;
				y = r.Y + GroupColumn.Height;
			}
			for (int i = d.X; i < Columns.Length; i++)
			{
				// Columns of zero width (zero height in pivot) are not painted, but a Column
				// region of that size is still recorded below.
				if ((!Pivot && Columns[i].Width > 0) || (Pivot && Columns[i].Height > 0))
				{
					if (!Pivot) y = r.Y + (Header.Enabled ? Header.Height : 0);
					else x = r.X + (Header.Enabled ? Header.Width : 0);
					switch(Columns[i].Type)
					{
						case Enums.Item.TableColumnType.Progress:
							if (d.Data.Count > 0) {
								for (int j = d.Y; j < d.Data.Count; j++)
								{
									if (x > r.Right || y > r.Bottom) break;
									Rectangle b = new Rectangle(x, y, !Pivot ? Columns[i].Width : ColumnWidth, !Pivot ? RowHeight : Columns[i].Height);
									if (d.Heading[j].Visible) {
										if (rc.IsEmpty || rc.IntersectsWith(b))
											DrawBodyCellProgress(g, new Point(i,j), b, (TableProgressValue)d.Data[j][i], d.Heading[j], Columns[i]);
										if (!Pivot) y += RowHeight;
										else x += ColumnWidth;
										DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.Cell, new Point(i,j)));
									}
								}
							}
							break;
						case Enums.Item.TableColumnType.Status:
							if (d.Data.Count > 0) {
								for (int j = d.Y; j < d.Data.Count; j++)
								{
									if (x > r.Right || y > r.Bottom) break;
									Rectangle b = new Rectangle(x, y, !Pivot ? Columns[i].Width : ColumnWidth, !Pivot ? RowHeight : Columns[i].Height);
									if (d.Heading[j].Visible) {
										if (rc.IsEmpty || rc.IntersectsWith(b))
											DrawBodyCellStatus(g, new Point(i,j), b, (TableStatusValue)d.Data[j][i], d.Heading[j], Columns[i]);
										if (!Pivot) y += RowHeight;
										else x += ColumnWidth;
										DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.Cell, new Point(i,j)));
									}
								}
							}
							break;
						case Enums.Item.TableColumnType.Custom:
							if (d.Data.Count > 0) {
								// Images are scaled once per column to the cell size minus one
								// pixel and disposed after the column. A missing image leaves a
								// null slot so that Index still lines up with Customs.
								List<Bitmap> l = new List<Bitmap>();
								if (Columns[i].Customs != null)
									for (int j = 0; j < Columns[i].Customs.Length; j++) {
										Bitmap b = Context.ImageBuffer[Columns[i].Customs[j].Image];
										if (b != null)
											b = new Bitmap(b, GraphicsLibrary.ScaleImage(b.Size, !Pivot ? new Size(Columns[i].Width-1, RowHeight-1) : new Size(ColumnWidth-1, Columns[i].Height-1)));
										l.Add(b);
									}
								for (int j = d.Y; j < d.Data.Count; j++)
								{
									if (x > r.Right || y > r.Bottom) break;
									Rectangle b = new Rectangle(x, y, !Pivot ? Columns[i].Width : ColumnWidth, !Pivot ? RowHeight : Columns[i].Height);
									if (d.Heading[j].Visible) {
										// The cell under the pointer (d.EventX, d.EventY) uses the
										// link hover color when one is set.
										if (rc.IsEmpty || rc.IntersectsWith(b))
											DrawBodyCellCustom(g, new Point(i,j), b, (TableImageValue)d.Data[j][i], d.Heading[j], Columns[i],
										                           (d.EventX == i && d.EventY == j) ?
										                           (Columns[i].Link.Hover.IsEmpty ? Columns[i].Font.Color : Columns[i].Link.Hover) :
										                           Columns[i].Font.Color, ((TableImageValue)d.Data[j][i]).Index != -1 ? l[((TableImageValue)d.Data[j][i]).Index] : null);
										if (!Pivot) y += RowHeight;
										else x += ColumnWidth;
										DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.Cell, new Point(i,j)));
									}
								}
								foreach (Bitmap sb in l) if (sb != null) sb.Dispose();
							}
							break;
						default:
							for (int j = d.Y; j < d.Data.Count; j++)
							{
								if (x > r.Right || y > r.Bottom) break;
								Rectangle b = new Rectangle(x, y, !Pivot ? Columns[i].Width : ColumnWidth, !Pivot ? RowHeight : Columns[i].Height);
								if (d.Heading[j].Visible) {
									if (rc.IsEmpty || rc.IntersectsWith(b))
										DrawBodyCellDefault(g, new Point(i,j), b, d.Data[j][i], d.Heading[j], Columns[i],
									                        (d.EventX == i && d.EventY == j) ?
									                        (Columns[i].Link.Hover.IsEmpty ? Columns[i].Font.Color : Columns[i].Link.Hover) :
									                        Columns[i].Font.Color);
									if (!Pivot) y += RowHeight;
									else x += ColumnWidth;
									DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.Cell, new Point(i,j)));
								}
							}
							break;
					}
					if (!Pivot) x += Columns[i].Width;
					else y += Columns[i].Height;
				}
				// The Column region spans from below the header to the last y reached, so its
				// height matches the painted cells.
				if (!Pivot) DrawBack.Items.Add(new DrawItemInfo(new Rectangle(x - Columns[i].Width, r.Y + (Header.Enabled ? Header.Height : 0), Columns[i].Width, y - (r.Y + (Header.Enabled ? Header.Height : 0))), DrawInfoType.Column, i));
				else DrawBack.Items.Add(new DrawItemInfo(new Rectangle(r.X + (Header.Enabled ? Header.Width : 0), y - Columns[i].Height, x - (r.X + (Header.Enabled ? Header.Width : 0)), Columns[i].Height), DrawInfoType.Column, i));
			}
		}
		/// <summary>
		/// Shape style fills count * Percent segments, clamped to [0, count] and rounded away from
		/// zero in Discreet mode. The color comes from the segment at (int)(count * Percent),
		/// limited to the last one. With 5 segments and Percent 0.5, total is 2.5 (3 when discreet)
		/// and the color index is 2; Percent 1 gives index 4.
		/// </summary>
		protected virtual void DrawBodyCellProgress(MetaGraphics g, Point p, Rectangle r, TableProgressValue v, TableHeadingValue h, TableColumn c)
		{
			GraphicsLibrary.DrawCell(g, r, c.Alignment, HeadingBackColor(h, c.BackColor), Grid ? GridColor : Color.Empty);
			if (c.ProgressStyle == Enums.Item.TableProgressStyle.Shape)
			{
				int count = c.ProgressSegments != null ? c.ProgressSegments.Length : 0;
				if (count > 0)
				{
					double total = Math.Min(count, Math.Max(0, count * v.Percent));
					if (c.ProgressCalculation == Enums.Item.TableProgressCalculation.Discreet) total = Math.Round(total, MidpointRounding.AwayFromZero);
					int index = Math.Min(count - 1, Math.Max(0, (int)(count * v.Percent)));
					GraphicsLibrary.DrawCellProgressSegments(g, r, c.BackColor, c.ProgressShape, count, total, c.ProgressSegments[index].Color);
				}
			}
			else GraphicsLibrary.DrawCellProgress(g, r, c.BackColor, c.ProgressColor, v.Percent, v.Text, FontInfo.GetFont(c.Font), c.Font.Color, c.Alignment);
		}
		/// <summary>
		/// Index -1, meaning no case or point matched, draws only the cell background; otherwise
		/// shape, color and count come from the list selected by StatusType.
		/// </summary>
		protected virtual void DrawBodyCellStatus(MetaGraphics g, Point p, Rectangle r, TableStatusValue v, TableHeadingValue h, TableColumn c)
		{
			GraphicsLibrary.DrawCell(g, r, c.Alignment, HeadingBackColor(h, c.BackColor), Grid ? GridColor : Color.Empty);
			if (v.Index != -1) GraphicsLibrary.DrawCellStatus(g, r,
			                                                  c.StatusType == Enums.Item.TableColumnStatusType.Case ? c.StatusCases[v.Index].Shape : c.StatusPoints[v.Index].Shape,
			                                                  c.StatusType == Enums.Item.TableColumnStatusType.Case ? c.StatusCases[v.Index].Color : c.StatusPoints[v.Index].Color,
			                                                  c.StatusType == Enums.Item.TableColumnStatusType.Case ? c.StatusCases[v.Index].Count : c.StatusPoints[v.Index].Count,
			                                                  c.Alignment);

		}
		/// <summary>
		/// The background prefers the matched entry's BackColor. The content prefers the scaled
		/// image with the entry's text, then the entry's text alone, then the formatted value. With
		/// no match, the value text is drawn on the column background.
		/// </summary>
		protected virtual void DrawBodyCellCustom(MetaGraphics g, Point p, Rectangle r, TableImageValue v, TableHeadingValue h, TableColumn c, Color f, Bitmap b)
		{
			if (v.Index != -1)
			{
				Color bc = !c.Customs[v.Index].BackColor.IsEmpty ? c.Customs[v.Index].BackColor : c.BackColor;
				if (b != null) GraphicsLibrary.DrawCell(g, r, c.Customs[v.Index].Text, FontInfo.GetFont(c.Font), f, b, c.Alignment, HeadingBackColor(h, bc), Grid ? GridColor : Color.Empty);
				else if (!string.IsNullOrEmpty(c.Customs[v.Index].Text)) GraphicsLibrary.DrawCell(g, r, c.Customs[v.Index].Text, FontInfo.GetFont(c.Font), f, c.Alignment, HeadingBackColor(h, bc), Grid ? GridColor : Color.Empty);
				else GraphicsLibrary.DrawCell(g, r, v.Text, FontInfo.GetFont(c.Font), f, c.Alignment, HeadingBackColor(h, bc), Grid ? GridColor : Color.Empty);
			}
			else GraphicsLibrary.DrawCell(g, r, v.Text, FontInfo.GetFont(c.Font), f, c.Alignment, HeadingBackColor(h, c.BackColor), Grid ? GridColor : Color.Empty);
		}
		/// <summary>
		/// The last argument flags dictionary-backed text in editable columns.
		/// </summary>
		protected virtual void DrawBodyCellDefault(MetaGraphics g, Point p, Rectangle r, TableValue v, TableHeadingValue h, TableColumn c, Color f)
		{
			GraphicsLibrary.DrawCell(g, r, v.Text, FontInfo.GetFont(c.Font), f, c.Alignment, HeadingBackColor(h, c.BackColor), Grid ? GridColor : Color.Empty, v.Dictionary && c.Editable);
		}

		/// <summary>
		/// Paints the heading column: one cell per visible heading from d.Y, indented by Depth in
		/// the normal layout only.
		/// </summary>
		protected virtual void DrawGroup(MetaGraphics g, Rectangle r, Rectangle rg, RectangleF rc, TableData d)
		{
			int x, y;
			if (!Pivot)
			{
				x = r.X;
				y = r.Y + (Header.Enabled ? Header.Height : 0);
			}
			else
			{
				x = r.X + (Header.Enabled ? Header.Width : 0);
				y = r.Y;
			}
			int m = 0;
			// m is the deepest heading depth over all rows; it is needed to tell leaf rows from
			// group rows.
			for (int i = 0; i < d.Heading.Count; i++) m = Math.Max(m, d.Heading[i].Depth);
			for (int i = d.Y; i < d.Data.Count; i++)
			{
				if ((x > r.Right) || (y > r.Bottom)) break;
				Rectangle b = new Rectangle(x, y, !Pivot ? GroupColumn.Width : ColumnWidth, !Pivot ? RowHeight : GroupColumn.Height);
				if (d.Heading[i].Visible) {
					if (rc.IsEmpty || rc.IntersectsWith(b))
					{
						// a is a state code passed to DrawCell. It is 0 in a flat table (m is 0)
						// and 1 for a heading at the deepest depth. It is 2 for a group whose next
						// row is not deeper, and 3 or 4 for a group whose next row is deeper and
						// visible or hidden; with Level 1 and m 1, a Region followed by a hidden
						// City gets 4.
						int a = d.Heading[i].Depth < m ? (i+1 < d.Heading.Count && d.Heading[i+1].Depth > d.Heading[i].Depth ? (d.Heading[i+1].Visible ? 3 : 4) : 2) : (m > 0 ? 1 : 0);
						DrawGroupCell(g, i, b, d.Heading[i], a);
					}
					if (!Pivot) y += RowHeight;
					else x += ColumnWidth;
					DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.GroupColumnCell, new Point(-1,i)));
				}
			}
			// The group region's height covers only the distance taken by visible rows.
			if (!Pivot) DrawBack.Items.Add(new DrawItemInfo(new Rectangle(x, r.Y + (Header.Enabled ? Header.Height : 0), GroupColumn.Width, y - (r.Y + (Header.Enabled ? Header.Height : 0))), DrawInfoType.GroupColumn));
			else DrawBack.Items.Add(new DrawItemInfo(new Rectangle(r.X + (Header.Enabled ? Header.Width : 0), y, x - (r.X + (Header.Enabled ? Header.Width : 0)), GroupColumn.Height), DrawInfoType.GroupColumn));
		}
		protected virtual void DrawGroupCell(MetaGraphics g, int y, Rectangle r, TableHeadingValue v, int a)
		{
			GraphicsLibrary.DrawCell(g, r, v.Text, FontInfo.GetFont(GroupColumn.Font), GroupColumn.Font.Color, GroupColumn.Alignment, HeadingBackColor(v, GroupColumn.BackColor), Grid ? GridColor : Color.Empty, false, !Pivot ? v.Depth : 0, a);
		}

		/// <summary>
		/// The footer sits at the bottom of the full table rg, not of r. Its cells are skipped when
		/// that position lies beyond r's bottom (right edge in pivot); the footer heading cell is
		/// drawn without that check.
		/// </summary>
		protected virtual void DrawFooter(MetaGraphics g, Rectangle r, Rectangle rg, RectangleF rc, TableData d)
		{
			if (Footer.Enabled)
			{
				int x, y;
				if (!Pivot)
				{
					x = r.X;
					y = rg.Bottom - Footer.Height;
				}
				else
				{
					x = rg.Right - Footer.Width;
					y = r.Y;
				}
				if (d.FooterHeading != null) DrawFooterCell(g, -1, new Rectangle(x, y, !Pivot ? GroupColumn.Width : Footer.Width, !Pivot ? Footer.Height : GroupColumn.Height), d.FooterHeading, null);
				if (!Pivot) x += GroupColumn.Width;
				else y += GroupColumn.Height;
				for (int i = d.X; i < Columns.Length; i++)
				{
					if (x > r.Right || y > r.Bottom) break;
					Rectangle b = new Rectangle(x, y, !Pivot ? Columns[i].Width : Footer.Width, !Pivot ? Footer.Height : Columns[i].Height);
					if ((!Pivot && Columns[i].Width > 0) || (Pivot && Columns[i].Height > 0))
					{
						if (rc.IsEmpty || rc.IntersectsWith(b))
							DrawFooterCell(g, i, b, d.Footer[i], Columns[i]);
						if (!Pivot) x += Columns[i].Width;
						else y += Columns[i].Height;
						DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.FooterCell, new Point(i,-1)));
					}
				}
				if (!Pivot) y += Footer.Height;
				else x += Footer.Width;
				if (!Pivot) DrawBack.Items.Add(new DrawItemInfo(new Rectangle(r.X + GroupColumn.Width, y - Footer.Height, x - (r.X + GroupColumn.Width), Footer.Height), DrawInfoType.Footer));
				else DrawBack.Items.Add(new DrawItemInfo(new Rectangle(x - Footer.Width, r.Y + GroupColumn.Height, Footer.Width, y - (r.Y + GroupColumn.Height)), DrawInfoType.Footer));
			}
		}
		/// <summary>
		/// The heading cell, passed with c null, uses the footer alignment; value cells follow
		/// their column's alignment.
		/// </summary>
		protected virtual void DrawFooterCell(MetaGraphics g, int x, Rectangle r, TableFooterValue v, TableColumn c)
		{
			GraphicsLibrary.DrawCell(g, r, v.Text, FontInfo.GetFont(Footer.Font), Footer.Font.Color, c != null ? c.Alignment : Footer.Alignment, Footer.BackColor, Grid ? GridColor : Color.Empty);
		}

		/// <summary>
		/// Painted at r's top-left after the body, group and footer. The first cell shows
		/// HeaderHeading over the group column, followed by one cell per column with positive width
		/// from d.X.
		/// </summary>
		protected virtual void DrawHeader(MetaGraphics g, Rectangle r, Rectangle rg, RectangleF rc, TableData d)
		{
			if (Header.Enabled)
			{
				int x, y;
				if (!Pivot)
				{
					x = r.X;
					y = r.Y;
				}
				else
				{
					x = r.X;
					y = r.Y;
				}
				DrawHeaderCell(g, -1, new Rectangle(x, y, !Pivot ? GroupColumn.Width : Header.Width, !Pivot ? Header.Height : GroupColumn.Height), d.HeaderHeading);
				if (!Pivot) x += GroupColumn.Width;
				else y += GroupColumn.Height;
				for (int i = d.X; i < Columns.Length; i++)
				{
					if (x > r.Right || y > r.Bottom) break;
					Rectangle b = new Rectangle(x, y, !Pivot ? Columns[i].Width : Header.Width, !Pivot ? Header.Height : Columns[i].Height);
					if ((!Pivot && Columns[i].Width > 0) || (Pivot && Columns[i].Height > 0))
					{
						if (rc.IsEmpty || rc.IntersectsWith(b))
							DrawHeaderCell(g, i, b, d.Header[i]);
						if (!Pivot) x += Columns[i].Width;
						else y += Columns[i].Height;
						DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.HeaderCell, new Point(i,-1)));
					}
				}
				if (!Pivot) DrawBack.Items.Add(new DrawItemInfo(new Rectangle(r.X, r.Y, x - r.X, Header.Height), DrawInfoType.Header));
				else DrawBack.Items.Add(new DrawItemInfo(new Rectangle(r.X, r.Y, Header.Width, y - r.Y), DrawInfoType.Header));
			}
		}
		protected virtual void DrawHeaderCell(MetaGraphics g, int x, Rectangle r, TableHeaderValue v)
		{
			GraphicsLibrary.DrawCell(g, r, v.Text, FontInfo.GetFont(Header.Font), Header.Font.Color, Header.Alignment, Header.BackColor, Grid ? GridColor : Color.Empty);
		}

		/// <summary>
		/// Thumb positions are d.X over ColumnCount and d.Y over RowCount, so d.X 3 of 12 columns
		/// gives 0.25. When both bars show, each is shortened by the other's thickness and the
		/// corner gets a gap square.
		/// </summary>
		protected virtual void DrawScroll(MetaGraphics g, Rectangle r, Rectangle rg, RectangleF rc, TableData d)
		{
			if (rg.Right > r.Right && rg.Bottom > r.Bottom)
			{
				GraphicsLibrary.DrawScrollGap(g, new Rectangle(r.Right - SystemInformation.VerticalScrollBarWidth, r.Bottom - SystemInformation.HorizontalScrollBarHeight, SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight));
				Rectangle b = new Rectangle(r.X, r.Bottom - SystemInformation.HorizontalScrollBarHeight, r.Width - SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
				GraphicsLibrary.DrawHorizontalScroll(g, b, d.X / (float)d.ColumnCount);
				DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.HorizontalScroll));
				b = new Rectangle(r.Right - SystemInformation.VerticalScrollBarWidth, r.Y, SystemInformation.VerticalScrollBarWidth, r.Height - SystemInformation.HorizontalScrollBarHeight);
				GraphicsLibrary.DrawVerticalScroll(g, b, d.Y / (float)d.RowCount);
				DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.VerticalScroll));
			}
			else if (rg.Right > r.Right)
			{
				Rectangle b = new Rectangle(r.X, r.Bottom - SystemInformation.HorizontalScrollBarHeight, r.Width, SystemInformation.HorizontalScrollBarHeight);
				GraphicsLibrary.DrawHorizontalScroll(g, b, d.X / (float)d.ColumnCount);
				DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.HorizontalScroll));
			}
			else if (rg.Bottom > r.Bottom)
			{
				Rectangle b = new Rectangle(r.Right - SystemInformation.VerticalScrollBarWidth, r.Y, SystemInformation.VerticalScrollBarWidth, r.Height);
				GraphicsLibrary.DrawVerticalScroll(g, b, d.Y / (float)d.RowCount);
				DrawBack.Items.Add(new DrawItemInfo(b, DrawInfoType.VerticalScroll));
			}
		}

		/// <summary>
		/// An explicit color wins. Otherwise a heading matched to a group format range gets that
		/// format's back color, and Color.Empty is returned when neither applies.
		/// </summary>
		private Color HeadingBackColor(TableHeadingValue heading, Color color)
		{
			if (!color.IsEmpty) return color;
			if (heading.Index != -1) return GroupColumn.Formats[heading.Index].BackColor;
			return color;
		}
		#endregion

		#region IDataTable

		/// <summary>
		/// Exports the table as a System.Data.DataTable named after the item: heading columns come
		/// first, then one column per value column, typed from the data. Dictionary and date
		/// columns become strings.
		/// </summary>
		DataTable IDataTable.GetDataTable()
		{
			TableData data = GetData(false);
			DataTable ret = new DataTable();
			ret.TableName = Name;
			// lvl decides the layout: nested headings spread over one column per depth, or a
			// single heading column for the one-group level case.
			bool lvl = Value.Groups.Count == 1 && DataSpaceOperation.PCType(DataSpaceOperation.GetColumnBase(Context.Data, Value.Groups[0].Name));
			CyraVex.DataEngine.ColumnBase[] cbs = new CyraVex.DataEngine.ColumnBase[data.ColumnCount];
			Dictionary<int, bool> dic = new Dictionary<int, bool>(), fmt = new Dictionary<int, bool>();
			if (!lvl) {
				// Adds one string column per heading depth, each titled with the header heading
				// text. A null title becomes a single space, and duplicates get trailing spaces,
				// so the title Group gives 'Group', 'Group ' and 'Group  '.
				for (int i = 0; i <= data.HeadingDepth; i++) {
					string s = data.GetHeaderHeading().Text;
					if (s == null) s = " ";
					if (ret.Columns.Contains(s)) do { s += " "; } while (ret.Columns.Contains(s));
					ret.Columns.Add(s, typeof(string));
				}
				// dic and fmt record, per column index, whether the data space column has a
				// dictionary and whether the TableColumn has a format; columns missing from the
				// data space get no entry.
				for (int i = 0; i < data.ColumnCount; i++) {
					cbs[i] = DataSpaceOperation.GetColumnBase(Context.Data, Value.Columns[i].Name);
					if (cbs[i] != null) {
						dic.Add(i, cbs[i].Dictionary != null);
						fmt.Add(i, !string.IsNullOrEmpty(columns[i].Format));
					}
				}
				// Column types come from non-null cell values, with date and dictionary columns
				// forced to string; a column with no non-null value is typed object.
				Type[] types = new Type[data.ColumnCount];
				int found = 0;
				for (int i = 0; i < data.ColumnCount; i++) {
					foreach (TableValue[] values in data.Data) {
						if(types.Length != found) {
							for (int j = 0; j < values.Length; j++) {
								if (values[j].Value != null) {
									if (cbs[j].ExternalType == ColumnBase.ExternalTypeEnum.typeDate || (cbs[j].Dictionary != null)) types[j] = typeof(string);
									else types[j] = values[j].Value.GetType();
									found++;
								}
							}
						}
					}
				}
				// Titles come from the header when it exists. Without a header, every column is
				// titled with a space, made unique with further spaces.
				for (int i = 0; i < data.ColumnCount; i++) {
					string s = data.Header == null ? " " : data.GetHeader(i).Text;
					if (ret.Columns.Contains(s) && ret.Columns.Contains(s)) do { s += " "; } while (ret.Columns.Contains(s));
					ret.Columns.Add(s, types[i] != null ? types[i] : typeof(object));
				}
				// hr accumulates one path through the tree. Each heading writes its text into the
				// column of its Depth, and only a heading at HeadingDepth adds the row with its
				// values. With Region and City levels, every City row therefore repeats its
				// Region.
				DataRow hr = ret.NewRow();
				for (int i = 0; i < data.Heading.Count; i++) {
					hr[data.Heading[i].Depth] = data.Heading[i].Text;
					if (data.Heading[i].Depth == data.HeadingDepth) {
						for (int j = 0; j < data.Data[i].Length; j++)
							if (data.Data[i][j].Value != null)
								if (dic[j]) hr[data.HeadingDepth + 1 + j] = Convert.ChangeType(data.Data[i][j].Text, types[j]);
								else if (cbs[j].ExternalType == ColumnBase.ExternalTypeEnum.typeDate) {
									// Date values are shifted by 2, as in FormatValue. With a
									// column format they are written as formatted dates when
									// inside the FromOADate range, and values outside it leave the
									// cell unset; without a format the shifted number is written.
									// Unparsable values give empty text.
									double number = double.NaN;
									if (double.TryParse(data.Data[i][j].Value.ToString(), out number))
										if (!double.IsNaN(number)) {
											number += 2;
											if (fmt[j]) {
												if (-657435 < number && number < 2958466) hr[data.HeadingDepth + 1 + j] = DateTime.FromOADate(number).ToString(columns[j].Format);
											}
											else hr[data.HeadingDepth + 1 + j] = number.ToString();
										}
										else hr[data.HeadingDepth + 1 + j] = string.Empty;
									else hr[data.HeadingDepth + 1 + j] = string.Empty;
								}
								else hr[data.HeadingDepth + 1 + j] = Convert.ChangeType(data.Data[i][j].Value, types[j]);
						ret.Rows.Add(hr);
						DataRow hr1 = hr;
						hr = ret.NewRow();
						// Only the ancestor columns 0 to HeadingDepth - 1 carry over to the next
						// row; values are written fresh for each leaf.
						for (int j = 0; j < data.HeadingDepth; j++) hr[j] = hr1[j];
					}
				}
			}
			else {
				// Level case: one heading column, and every data row is added with its heading
				// text, whatever its depth.
				if (data.Data.Count > 0) {
					for (int i = 0; i < data.Data[0].Length; i++) {
						cbs[i] = DataSpaceOperation.GetColumnBase(Context.Data, Value.Columns[i].Name);
						fmt.Add(i, !string.IsNullOrEmpty(columns[i].Format));
					}
					Type[] types = new Type[data.ColumnCount];
					int found = 0;
					for (int i = 0; i < data.ColumnCount; i++) {
						foreach (TableValue[] values in data.Data) {
							if(types.Length != found) {
								for (int j = 0; j < values.Length; j++) {
									if (values[j].Value != null) {
										if (cbs[j].ExternalType == ColumnBase.ExternalTypeEnum.typeDate || (cbs[j].Dictionary != null)) types[j] = typeof(string);
										else types[j] = values[j].Value.GetType();
										found++;
									}
								}
							}
						}
					}
					ret.Columns.Add(data.GetHeaderHeading().Text, typeof(string));
					for (int i = 0; i < data.Data[0].Length; i++) {
						string s = data.Header == null ? " " : data.GetHeader(i).Text;
						if (s == null) s = " ";
						if (ret.Columns.Contains(s) && ret.Columns.Contains(s)) do { s += " "; } while (ret.Columns.Contains(s));
						ret.Columns.Add(s, types[i] != null ? types[i] : typeof(object));
					}
					DataRow hr = ret.NewRow();
					for (int i = 0; i < data.Data.Count; i++) {
						hr[0] = data.GetHeadingValue(i).Text;
						for (int j = 0; j < data.ColumnCount; j++)
							if (cbs[j].ExternalType == ColumnBase.ExternalTypeEnum.typeDate) {
								double number = double.NaN;
								// Date cells follow the same shift and format rule as in the
								// nested case; other cells are converted to the column type found
								// above.
								if (double.TryParse(data.Data[i][j].Value.ToString(), out number))
									if (!double.IsNaN(number)) {
										number += 2;
										if (fmt[j]) {
											if (-657435 < number && number < 2958466) hr[j + 1] = DateTime.FromOADate(number).ToString(columns[j].Format);
										}
										else hr[j + 1] = number.ToString();
									}
									else hr[j + 1] = string.Empty;
								else hr[j + 1] = string.Empty;
							}
							else hr[j + 1] = Convert.ChangeType(data.Data[i][j].Value, types[j]);
						ret.Rows.Add(hr);
						hr = ret.NewRow();
					}
				}
			}
			return ret;
		}
		#endregion
	}
}
