/*
 * Describes named versions that are read from and written to XML, each with a map id and a version
 * number kept only in memory. VersionCollection looks versions up by name and, through Validate,
 * sorts them by name and makes sure a nameless entry comes first.
 */
using System.Xml;
using System.Collections.Generic;
using System;

namespace CyraVex.DataEngine
{
    public class VersionDescriptor : IComparable<VersionDescriptor>
    {
        internal const string XML_TOKEN_VERSION = "Version";
        const string XML_ATTRIB_NAME = "Name";
        const string XML_ATTRIB_MAP = "MapId";

        public string Name;
        public string VersionMap;

        /// <summary>
        /// Not read from or written to XML; it is set through VersionCollection's name indexer.
        /// </summary>
        internal int Version;

        public VersionDescriptor(XmlReader xml)
        {
            this.ReadXml(xml);
        }

        /// <summary>
        /// Name stays null, which marks this as the nameless entry that Validate puts first.
        /// </summary>
        public VersionDescriptor()
        {
            this.VersionMap = string.Empty;
        }

        /// <summary>
        /// Fills the structures of this object from an xml.
        /// </summary>
        /// <param name="xml">The xml.</param>
        void ReadXml(XmlReader xml)
        {
            // When the reader is not on a Version element, nothing is read and both fields stay
            // null. Otherwise the reader is advanced past the matching end element, so a caller
            // continues after this element.
            if (xml.Name == XML_TOKEN_VERSION)
            {
                Name = xml.GetAttribute(XML_ATTRIB_NAME);
                VersionMap = xml.GetAttribute(XML_ATTRIB_MAP);

                if (!xml.IsEmptyElement)
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_TOKEN_VERSION)
                            break;
                    } //while
            } //if            
        }

        /// <summary>
        /// Writes to xml.
        /// </summary>
        /// <param name="xml">The xml.</param>
        internal void WriteXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_TOKEN_VERSION);

            // Null fields are simply omitted, so reading them back gives null again.
            if (Name!=null)
              xml.WriteAttributeString(XML_ATTRIB_NAME, Name);
            if (VersionMap != null)
                xml.WriteAttributeString(XML_ATTRIB_MAP, VersionMap);

            xml.WriteEndElement();
        }

        public int CompareTo(VersionDescriptor other)
        {
            // String.Compare ranks null before any string, so a nameless descriptor sorts first.
            return String.Compare(this.Name, other.Name);
        }
    }

    public class VersionCollection : List<VersionDescriptor>
    {
        /// <summary>
        /// Only the first descriptor with the given name is used. A missing name reads as -1, and
        /// setting a missing name changes nothing.
        /// </summary>
        public int this[string name]
        {
            get
            {
                foreach (VersionDescriptor vd in this)
                {
                    if (vd.Name == name)
                      return vd.Version;
                }
                return -1;
            }
            set
            {
                foreach (VersionDescriptor vd in this)
                {
                    if (vd.Name == name)
                    {
                        vd.Version = value;
                        break;
                    }
                }
            }
        }

        internal void WriteXml(XmlWriter xml)
        {
            foreach (VersionDescriptor vd in this)
            {
                vd.WriteXml(xml);
            }
        }

        /// <summary>
        /// After sorting, any nameless entry is first, so one is inserted only when the list is
        /// empty or holds no nameless entry.
        /// </summary>
        internal void Validate()
        {
            this.Sort();
            if (Count == 0 || this[0].Name != null)
                base.Insert(0, new VersionDescriptor());
        }
    }
}
