/*
 * Models the cells of the responsive dashboard layout and reads and writes them as XML. Each Cell
 * has a horizontal position X, a Span and an optional item that is stored in XML only by its Id
 * and resolved back to a real dashboard item through the shared DashboardContext on reading. Cells
 * keeps its list ordered by X through its own Add and passes the same context to every cell. A
 * cell holding a ResponsiveGridItem nests that item's grid inside its Item element, so grids can
 * contain grids.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Item.Base;

namespace CyraVex.Document.Template.Dashboard.Responsive.Layout
{
	public class Cell
	{
		/// <summary>
		/// Placeholder that keeps only an Id when no document is available to resolve it; its empty
		/// XML methods mean only that Id survives a write.
		/// </summary>
		public class FakeItem : IIdentityItem, IXmlSerializable
		{
			public string Id { get; set; }

			#region IXmlSerializable Members
			public System.Xml.Schema.XmlSchema GetSchema ()
			{
				return null;
			}
			public void ReadXml (XmlReader reader)
			{
				// empty
			}
			public void WriteXml (XmlWriter writer)
			{
				// empty 
			}
			#endregion
		}


		public const string Tag = "Cell";
		public IIdentityItem Item { get; set; }
		public int X { get; set; }
		int span;
		/// <summary>
		/// Used to find items by Id while reading; when it or its Document is null, ReadXml creates
		/// FakeItem placeholders instead.
		/// </summary>
		DashboardDocument.DashboardContext context;

		public int Span
		{
			get
			{
				return span;
			}
			set
			{
				if (span != value)
				{
					span = value;
				}
			}
		}

		public Cell (DashboardDocument.DashboardContext context)
		{
			SetContext (context);
		}

		public void SetContext (DashboardDocument.DashboardContext context)
		{
			this.context = context;
		}

		#region IXmlSerializable Members

		public System.Xml.Schema.XmlSchema GetSchema ()
		{
			return null;
		}

		/// <summary>
		/// X and Span default to 0. If the Id matches no item in the document, Item keeps its
		/// earlier value, which is null for a cell just created by Cells.ReadXml.
		/// </summary>
		public void ReadXml (XmlReader reader)
		{
			reader.ReadTo (Tag);

			X = reader.GetAttribute ("X").ToInt32 (0);
			Span = reader.GetAttribute ("Span").ToInt32 (0);

			if (!reader.IsEmptyElement)
			{
				reader.ReadTo ("Item");
				string id = reader.GetAttribute ("Id");

				if (!string.IsNullOrEmpty (id))
				{
					if (context != null && context.Document != null)
					{
						foreach (DashboardItem item in context.Document.Items)
						{
							if (id == item.Id)
							{
								this.Item = item;
								break;
							}
						}
					}
					else
					{
						this.Item = new FakeItem () { Id = id };
					}
				}

				// A nested grid is read only when the id resolved to a ResponsiveGridItem. A
				// FakeItem placeholder or an unknown id skips over the nested grid.
				if (reader.GetAttribute ("Type") == "Grid")
				{
					ResponsiveGridItem gridItem = this.Item as ResponsiveGridItem;
					if (gridItem != null)
					{
						gridItem.Grid.ReadXml (reader);
					}
					else
					{
						reader.Skip ();
					}
				}
			}
		}

		public void WriteXml (XmlWriter writer)
		{
			writer.WriteStartElement (Tag);

			writer.WriteAttributeString ("X", XmlUtil.ToString (X));
			writer.WriteAttributeString ("Span", XmlUtil.ToString (Span));

			// Without an item the Cell element has no content and is written as an empty element,
			// which Cells.ReadXml skips, so such a cell is not restored on reading.
			if (this.Item != null)
			{
				writer.WriteStartElement ("Item");
				writer.WriteAttributeString ("Id", this.Item.Id);

				// Type is written before WriteXmlGrid adds child content, because XmlWriter
				// accepts attributes only before an element's content.
				if (this.Item is ResponsiveGridItem)
				{
					writer.WriteAttributeString ("Type", "Grid");
					((ResponsiveGridItem)this.Item).WriteXmlGrid (writer);
				}
				else
				{
					writer.WriteAttributeString ("Type", "Default");
				}

				writer.WriteEndElement (); // Item
			}

			writer.WriteEndElement ();
		}

		#endregion
	}

	/// <summary>
	/// List of cells that share one context and are kept ordered by X when added through its own
	/// Add.
	/// </summary>
	public class Cells : System.Collections.Generic.List<Cell>
	{
		public const string Tag = "Cells";

		DashboardDocument.DashboardContext context;

		public Cells (DashboardDocument.DashboardContext context)
		{
			SetContext (context);
		}

		/// <summary>
		/// Pushes the context into cells already in the list, so cells created earlier also resolve
		/// items against the new context.
		/// </summary>
		public void SetContext (DashboardDocument.DashboardContext context)
		{
			this.context = context;

			foreach (Cell c in this)
			{
				c.SetContext (this.context);
			}
		}

		// Insert Cell into cell list, ordered by X coordinate
		public new void Add (Cell c)
		{
			// The scan stops at the first cell whose X is not greater than c.X, which keeps X
			// descending and puts a new cell before equal ones. Example: with X values 5 and 3,
			// adding 4 gives 5, 4, 3, and adding 6 gives 6, 5, 3. Add hides List.Add with new, so
			// calls made through a List<Cell> reference skip this ordering.
			int n = 0;
			for (int i = 0; i < Count; i++)
			{
				if (c.X < this[i].X)
				{
					n = i + 1;
				}
				else
				{
					break;
				}
			}
			Insert (n, c);
		}

		#region IXmlSerializable Members

		public System.Xml.Schema.XmlSchema GetSchema ()
		{
			return null;
		}

		public void ReadXml (XmlReader reader)
		{
			reader.ReadTo (Tag);

			// Existing cells are cleared only when a non-empty Cells element is found; otherwise
			// the list stays as it was.
			if (reader.Name == Tag && !reader.IsEmptyElement)
			{
				this.Clear ();

				// Reads child Cell elements up to the closing Cells tag; empty Cell elements are
				// skipped, and Add places each read cell by its X.
				while (XmlUtil.Read (reader))
				{
					if (reader.Name == Cell.Tag && reader.NodeType == XmlNodeType.Element)
					{
						if (!reader.IsEmptyElement)
						{
							Cell c = new Cell (context);
							c.ReadXml (reader);
							this.Add (c);
						}
					}
					else if (reader.Name == Tag && reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
				}
			}
		}

		public void WriteXml (XmlWriter writer)
		{
			writer.WriteStartElement (Tag);

			foreach (Cell c in this)
			{
				c.WriteXml (writer);
			}

			writer.WriteEndElement ();
		}

		#endregion
	}
}
