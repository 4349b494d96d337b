/*
 * Holds a document's saved data selections, the index of the default one and a set of flag bits.
 * All three go through one XML element, whose DataSelection children are read and written in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Types.Util;

namespace CyraVex.Types.Data
{
    /// <summary>
    /// The saved data selections of a document, the one used by default (DefaultIndex) and how the
    /// document treats them (Attributes).
    /// </summary>
    public class DataSelections : List<DataSelection>
    {
        public const string XML_TAG = "DataSelections";

        [Flags]
        public enum Attribute
        {
            None = 0,
            Default = None,
            DefaultDepreciated = 1,
            Preserve = 2,
            Readonly = 4,
            RuntimeFixed = 8,
            RuntimeReadOnly = 16,
            UsedSavedProcessingData = 32
        }

        /// <summary>
        /// -1 means no default, and the XML constructor also uses it when the attribute is absent.
        /// Nothing here keeps the value inside the list's range.
        /// </summary>
        private int defaultIndex = -1;
        private Attribute attributes;

        public int DefaultIndex { get { return defaultIndex; } set { defaultIndex = value; } }
        public Attribute Attributes { get { return attributes; } set { attributes = value; } }

        public DataSelections()
        {
        }

        public DataSelections(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, XML_TAG);
            defaultIndex = XmlUtil.ToInt32(reader.GetAttribute("DefaultIndex"), -1);
            // The flags are stored as their combined integer, so Preserve together with Readonly
            // is written and read back as 6.
            attributes = (Attribute)XmlUtil.ToInt32(reader.GetAttribute("Attributes"), 0);
            if (reader.IsEmptyElement)
                return;
            // Each DataSelection child reads its own element, and the loop stops at this element's
            // end tag.
            while (XmlUtil.Read(reader))
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == DataSelection.XML_TAG)
                    Add(new DataSelection(reader));
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_TAG)
                    break;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(XML_TAG);
            writer.WriteAttributeString("DefaultIndex", XmlUtil.ToString(defaultIndex));
            writer.WriteAttributeString("Attributes", XmlUtil.ToString((int)attributes));
            foreach (DataSelection selection in this)
                selection.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
