using System.Xml;

namespace CyraVex.Certificate.Licenses
{
	/// <summary>
	/// The base of the licenses: one XML element named after TAG, with the attributes and the
	/// child elements its subclasses read and write
	/// </summary>
	public abstract class License
	{
		/// <summary>
		/// TAG
		/// </summary>
		public abstract Enums.LicenseType TAG { get; }

		/// <summary>
		/// content
		/// </summary>
		/// <returns>license content</returns>
		public abstract object Content();

		/// <summary>
		/// read xml attributes of license
		/// </summary>
		/// <param name="reader">XmlReader on the license element</param>
		protected virtual void ReadAttributes(XmlReader reader)
		{
		}

		/// <summary>
		/// write xml attributes of license
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		protected virtual void WriteAttributes(XmlWriter writer)
		{
		}

		/// <summary>
		/// read xml elements of license
		/// </summary>
		/// <param name="reader">XmlReader on the first child element</param>
		protected virtual void ReadElements(XmlReader reader)
		{
		}

		/// <summary>
		/// Write XML elements of license
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		protected virtual void WriteElements(XmlWriter writer)
		{
		}

		/// <summary>
		/// read the license element the reader stands on; an empty element has no child elements
		/// to read
		/// </summary>
		/// <param name="reader">XmlReader</param>
		public void ReadXml(XmlReader reader)
		{
			ReadAttributes(reader);
			if (!reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				ReadElements(reader);
			}
		}

		/// <summary>
		/// write the license element
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(TAG.ToString());
			WriteAttributes(writer);
			WriteElements(writer);
			writer.WriteEndElement();
		}
	}
}
