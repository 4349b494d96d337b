/*
 * Holds object ids keyed by their Id string and writes them as a flat run of Id elements, leaving
 * the enclosing element to the caller. ReadXml collects every text node it meets until the end of
 * a Dimension element, the same element name ContextGroupCollection reads groups from.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace
{
    public sealed class ObjectIdCollection  : KeyedCollection<string, ObjectId>, IXmlSerializable
    {
        private const string XML_ELEM_OBJECTID =                          "Id";
                
        protected override string GetKeyForItem(ObjectId item)
        {
            return item.Id;
        }

        // INTERFACE: IXmlSerializable

        #region Interface "System.Xml.Serialization.IXmlSerializable"

        public void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            ClearItems();
            while (xml.Read())
            {
                // Any text node counts, whatever element holds it; its string becomes an ObjectId
                // through that type's explicit conversion, and a repeated id makes Add throw
                // ArgumentException.
                if (xml.NodeType == XmlNodeType.Text)
                {
                    Add((ObjectId)xml.Value);
                }
                else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == "Dimension")
                {
                    break;
                }
            }
        }

        public void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // For ids a and b this emits two Id elements holding a and b, with no wrapper around
            // them.
            foreach (ObjectId oi in Items)
            {
                xml.WriteStartElement(XML_ELEM_OBJECTID);
                xml.WriteValue(oi.Id);
                xml.WriteFullEndElement();
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion

        public ObjectIdCollection Clone()
        {
            ObjectIdCollection newCol = new ObjectIdCollection();
            foreach (ObjectId o in Items)
            {
                newCol.Add(new ObjectId(o.Id));
            }
            return newCol;
        }
    }
}
