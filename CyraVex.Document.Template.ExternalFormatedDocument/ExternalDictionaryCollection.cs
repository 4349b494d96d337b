/*
 * A list of ExternalDictionary entries stored under one Dictionaries element. The reader must
 * already be on that element; any other node, or an empty element, yields an empty list. Each
 * Entry child is loaded through ExternalDictionary's constructor until the closing Dictionaries
 * tag, and writing emits the wrapper only when at least one dictionary exists.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    public class ExternalDictionaryCollection : List<ExternalDictionary>
    {
        internal const string XML_MULTIDICTIONARY = "Dictionaries";

        internal ExternalDictionaryCollection(XmlReader xml)
        {
            if (Count > 0)
                Clear();

            if (xml.Name != XML_MULTIDICTIONARY || xml.IsEmptyElement)
                return;
            
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    if (xml.Name == ExternalDictionary.XML_DICTIONARY_ENTRY)
                        Add(new ExternalDictionary(xml));
                }
                else if (xml.Name == XML_MULTIDICTIONARY)
                    break;
            }
        }

        internal void WriteToXml(XmlWriter xml)
        {
            if (Count > 0)
            {
                xml.WriteStartElement(XML_MULTIDICTIONARY);
                foreach (var dict in this)
                    dict.WriteToXml(xml);
                xml.WriteFullEndElement();
            }
        }
    }
}
