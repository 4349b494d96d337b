/*
 * Reads and writes a vendor-specific extensions block that maps string ids to serializable
 * objects. Writing produces an extensions element with an Items wrapper containing one Item per
 * entry; each Item carries Id and Type attributes, and the object writes its own content inside
 * it. Reading clears the map, finds the extensions element, and hands each Item to AddElement.
 * AddElement builds an object only when the Type attribute names ChartItem, so entries of any
 * other type are dropped on load.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using CyraVex.Designer.Controls.Unit;

using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Factory;

namespace CyraVex.Document.Template.RDLReport
{
	#region Extensions

	public class RDLExtensions : IXmlSerializable
	{
		// Const
		public const String XML_TAG = "CyraVexExtensions";
		private const String XML_ELEM_ITEMS = "Items";
		private const String XML_ELEM_ITEM  = "Item";
		private const String XML_ATTR_ELEMENTID = "Id";
		private const String XML_ATTR_TYPENAME  = "Type";

		// Properties
		private Dictionary<String, IXmlSerializable> items = new Dictionary<String, IXmlSerializable>();
		public Dictionary<String, IXmlSerializable> Items
		{
			get { return items; }
			private set { items = value; }
		}

		/// ////////////////////////////////////////////////
		/// Construct
		public RDLExtensions(XmlReader reader)
		{
			// Reading happens as soon as the object is built, so it is never without a loaded
			// state.
			ReadXml(reader);
		}


		/// ////////////////////////////////////////////////
		/// IXmlSerializable
		public XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Clearing first means a null reader, or a reader with no extensions element, leaves the
		/// map empty.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			items.Clear();
			if (reader == null) return;

			// Because && binds tighter than ||, ReadToFollowing moves the reader only when it is
			// not already on the extensions start tag.
			if (reader.NodeType == XmlNodeType.Element && reader.Name == XML_TAG ||
				reader.ReadToFollowing(XML_TAG))
			{
				// The Items wrapper element is passed over. Only Item elements are handled, and
				// the loop stops at the closing extensions tag.
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == XML_ELEM_ITEM)
							AddElement(reader);
					}
					else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_TAG)		// </CyraVexExtensions>?
						break;
				}
			}
		}
		
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(XML_TAG);		//<CyraVexExtensions>

			// When the map is empty, only the extensions element is written, with no Items
			// wrapper.
			if (items.Count > 0)
			{
				writer.WriteStartElement(XML_ELEM_ITEMS);
				foreach (String key in items.Keys)
				{
					writer.WriteStartElement(XML_ELEM_ITEM);
					writer.WriteAttributeString(XML_ATTR_ELEMENTID, key );
					// The full type name written here is the string that AddElement compares
					// against when reading.
					writer.WriteAttributeString(XML_ATTR_TYPENAME,  items[key].GetType().ToString());
					items[key].WriteXml(writer);
					// WriteFullEndElement always writes a separate end tag, even when the element
					// is empty.
					writer.WriteFullEndElement();
				}
				writer.WriteFullEndElement();
			}

			writer.WriteFullEndElement();			//</CyraVexExtensions>
		}


		/// ////////////////////////////////////////////////
		/// methods
		private void AddElement(XmlReader reader)
		{
			String id = reader.GetAttribute(RDLExtensions.XML_ATTR_ELEMENTID);
			String type = reader.GetAttribute(RDLExtensions.XML_ATTR_TYPENAME);
			// An Item missing either attribute is skipped.
			if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(type)) return;
			
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					// Only ChartItem is rebuilt. For any other type, the loop reads through the
					// content until the closing Item tag.
					if (type == "CyraVex.Document.Template.Dashboard.Item.ChartItem")
					{
						ChartItem item = new ChartItem(new DefaultDocumentFactory());
						item.ReadXml(reader);
						// Dictionary.Add throws ArgumentException if two Items share the same Id.
						items.Add(id, item);
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == RDLExtensions.XML_ELEM_ITEM)
					break;
			}
		}
	}

	#endregion Extensions
}
