/*
 * Abstract base for a named column that belongs to a SpaceDef and serializes itself as a Column
 * XML element with a Name attribute and an optional Text attribute. ReadXml and WriteXml handle
 * those attributes and then hand over to the ReadEndElement and WriteEndElement hooks. A derived
 * class can use those hooks to read or write nested content, and it must close the element itself
 * if it overrides the write hook. Text falls back to Name when no display text is set.
 */
namespace CyraVex.Document.Template.DataSpace
{
	using System;
	using CyraVex.Types; using attr=CyraVex.Types.Attribute;
	using System.ComponentModel;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[TypeConverter(typeof(attr.SimpleTypeConverter))]
	public abstract class BaseColumn : IXmlSerializable, Strings.IDescriptive
	{
		#region class constants
		internal const string XML_ELEM_COLUMN = "Column";
		const string XML_ATTR_NAME = "Name";
		const string XML_ATTR_TEXT = "Text";
		internal const string XML_ATTR_TYPE = "Type";
		#endregion

		#region class variables
		SpaceDef space;
		string displayText, id;
		#endregion

		#region /* class properties (code convention) */
		[Browsable(false)]
		public SpaceDef ContainerSpace {
			get { return space; }
			protected set { space = value; }
		}
		[attr.SimpleLocalize("Column_Text_DisplayName", "Column_Text_Description")]
		[attr.SimpleMethod("TextPropertyGrid")]
		public virtual string Text
		{
			// Falls back to the name, so a column read with Name="Sales" and no Text attribute
			// shows "Sales".
			get { return string.IsNullOrEmpty(displayText) ? id : displayText; }
			set { displayText = value; }
		}
		protected virtual void TextPropertyGrid(attr.SimpleAttributes at)
		{
			return;
		}
		[Browsable(false)]
		public string Name {
			get { return this.id; }
			protected set { this.id = value; }
		}
		#endregion

		public BaseColumn() {
			this.space = null;
		}
		internal BaseColumn(SpaceDef container, string name, string text) {
			this.space = container;
			this.id = name;
			this.displayText = text;
		}
		#region protected functions
		protected virtual void ReadEndElement(XmlReader xml) { return; }
		protected virtual void WriteEndElement(XmlWriter xml) {
			xml.WriteFullEndElement();
		}
		#endregion

		#region /* class methods (code convention) */
		public override string ToString()
		{ return Text; }

		public XmlSchema GetSchema() { return null; }

		public void ReadXml(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			this.id = reader.GetAttribute(XML_ATTR_NAME);
			this.displayText = reader.GetAttribute(XML_ATTR_TEXT);

			// The base hook does nothing, so the reader stays on the Column element unless a
			// derived class moves it.
			ReadEndElement(reader);
		}

		public void WriteXml(System.Xml.XmlWriter writer, string idPrefix)
		{
			string original_name = id;
			// The prefix is applied only for this write: "T1." plus "Amount" writes
			// Name="T1.Amount", and the field is set back afterwards.
			id = idPrefix + id;
			WriteXml(writer);
			id = original_name;
		}
		public void WriteXml(System.Xml.XmlWriter writer) {
			if (writer == null)
				throw new ArgumentNullException("writer");

			try {
				writer.WriteStartElement(XML_ELEM_COLUMN);
				if (!string.IsNullOrEmpty(id)) {
					writer.WriteAttributeString(XML_ATTR_NAME, id);
				}
				if (!string.IsNullOrEmpty(displayText)) {
					// Text is left out when it equals the written name, because reading it back
					// without Text gives the same value through the fallback in Text.
					if (displayText != id) {
						writer.WriteAttributeString(XML_ATTR_TEXT, displayText);
					}
				}
				WriteEndElement(writer);
			}
			catch (Exception ex) { throw new CyraVexException(ex); }
		}
		#endregion

		[attr.SimpleLocalize("Description", "Description", "Property.Category.Common")]
		public virtual CyraVex.Document.Template.DataSpace.Strings.ObjectDescription Description {get; set;}
		
	}
}
