/*
 * Keeps description texts keyed by string id in a hashtable and saves them to XML and loads them
 * back. ReadXml and WriteXml use the same Descriptions/Item/Id layout, and Add or GetDescription
 * edit or look up single entries.
 */
using System.Collections;
using System.Xml;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// Tablica wielo indeksowa dla deskryptorów.
    /// </summary>
    public class MultiDescription
    {
        private Hashtable descriptions = new Hashtable();

        // Token'y wykorzystywane do odczytu
        internal const string XML_TOKEN_DESCRIPTION = "Descriptions";
        private const string XML_TOKEN_ITEM = "Item";
        private const string XML_ATTRIB_ID = "Id";

        internal void ReadXml(XmlReader xml)
        {
            // Na początku czyścimy tabelę
            descriptions.Clear();
            // The reader must already sit on the Descriptions start element. If it does not, or
            // the element is empty, the table just stays cleared.
            if (xml.Name == XML_TOKEN_DESCRIPTION && !xml.IsEmptyElement)
            {
                string id = string.Empty;
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_TOKEN_ITEM)
                    {
                        id = xml.GetAttribute(XML_ATTRIB_ID);
                    }
                    // A missing Id attribute makes GetAttribute return null, so text is skipped
                    // until the next Item that has an Id.
                    if (id != null && (xml.NodeType == XmlNodeType.CDATA || xml.NodeType == XmlNodeType.Text))
                    {
                        // The indexer overwrites, so a repeated id, or several text nodes in one
                        // Item, keeps only the last text.
                        descriptions[id] = xml.Value;
                    }
                    // Reading stops on the closing Descriptions tag, so the caller continues from
                    // there.
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_TOKEN_DESCRIPTION) break;
                }
            }
        }

        internal void WriteXml(XmlWriter xml)
        {
            // An empty table writes no element at all, and ReadXml then leaves the table empty.
            if (descriptions.Count > 0)
            {
                xml.WriteStartElement(XML_TOKEN_DESCRIPTION);
                foreach (string key in descriptions.Keys) 
                {
                    string val = (string)descriptions[key];
                    // Null or empty values are not written, so they are lost after a save and
                    // reload.
                    if (!string.IsNullOrEmpty(val))
                    {
                        xml.WriteStartElement(XML_TOKEN_ITEM);
                        if (key != null) xml.WriteAttributeString(XML_ATTRIB_ID, key);
                        xml.WriteCData(val);
                        xml.WriteFullEndElement();
                    }
                }
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// Metoda umożliwiająca dodanie deskrptora do tablicy.
        /// </summary>
        /// <param name="key">Klucz do deskryptora.</param>
        /// <param name="description">Deskryptor.</param>
        public void Add(string key, string description)
        {
            // The indexer replaces an existing entry, where Hashtable.Add would throw on a
            // duplicate key.
            descriptions[key] = description;
        }

        /// <summary>
        /// Metoda czyszcząca deskryptory.
        /// </summary>
        internal void Clear()
        {
            descriptions.Clear();
        }

        /// <summary>
        /// Metoda zwracająca deskryptor na podstawie klucza.
        /// </summary>
        /// <param name="key">Klucz.</param>
        /// <returns>Deskryptor.</returns>
        public string GetDescription(string key)
        {
            // An unknown key returns null.
            return (string)descriptions[key];
        }
    }
}
