/*
 * Holds one set of string key/value pairs with two key attributes, read from and written to an
 * Entry XML element with one Item child per pair. On reading, an item's value comes from its Value
 * attribute or, failing that, from its text. On writing, the value always goes into the text, so
 * both forms load. A missing Key1 gets a fixed default, and a null reader leaves the dictionary
 * empty, in which case WriteToXml writes nothing.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    public class ExternalDictionary
    {
        internal const string XML_DICTIONARY_ENTRY = "Entry";
        private const string XML_DICTIONARY_MAJORKEY = "Key1";
        private const string XML_DICTIONARY_MINORKEY = "Key2";
        private const string XML_DICTIONARY_ITEM = "Item";
        private const string XML_DICTIONARY_KEY = "Key";
        private const string XML_DICTIONARY_VALUE = "Value";

        private string majorKey;
        private string minorKey;
        private Dictionary<string, string> keyValues = new Dictionary<string, string>();

        public ExternalDictionary(XmlReader xml)
        {
            if (xml != null)
                ReadFromXml(xml);
        }

        public void WriteToXml(XmlWriter xml)
        {
            if (keyValues.Count > 0)
            {
                xml.WriteStartElement(XML_DICTIONARY_ENTRY);

                xml.WriteAttributeString(XML_DICTIONARY_MAJORKEY, majorKey);
                xml.WriteAttributeString(XML_DICTIONARY_MINORKEY, minorKey);

                foreach (string key in keyValues.Keys)
                {
                    xml.WriteStartElement(XML_DICTIONARY_ITEM);

                    xml.WriteAttributeString(XML_DICTIONARY_KEY, key);
                    xml.WriteValue(keyValues[key]);

                    xml.WriteFullEndElement();
                }
                xml.WriteFullEndElement();
            }
        }

        public void ReadFromXml(XmlReader xml)
        {
            // If the reader is not on an Entry, it moves to the next one; if none follows, the
            // keys stay null and no items load.
            if (xml.Name != XML_DICTIONARY_ENTRY)
                xml.ReadToFollowing(XML_DICTIONARY_ENTRY);

            if (xml.Name != XML_DICTIONARY_ENTRY)
                return;

            majorKey = xml.GetAttribute(XML_DICTIONARY_MAJORKEY);
            if (majorKey == null)
                majorKey = "ExV";
            minorKey = xml.GetAttribute(XML_DICTIONARY_MINORKEY);

            // Reading stops at the first non-element node named Entry, which is the closing tag of
            // this entry.
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    if (xml.Name == XML_DICTIONARY_ITEM)
                    {
                        string key = xml.GetAttribute(XML_DICTIONARY_KEY);
                        string val = xml.GetAttribute(XML_DICTIONARY_VALUE);
                        if (val == null)
                            val = xml.ReadString();
                        // Dictionary.Add throws ArgumentException on a repeated Key and
                        // ArgumentNullException when the Key attribute is missing.
                        keyValues.Add(key, val);
                    }
                }
                else if (xml.Name == XML_DICTIONARY_ENTRY)
                    break;
            }
        }
    }
}
