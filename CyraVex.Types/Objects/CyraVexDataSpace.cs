/*
 * Keeps a document's reference to a repository data space: its identifying fields, the raw content
 * bytes and the document's DataSelections, all in one XML element. The value constructor sets
 * everything except Description and Selections, while the XML constructor can fill all of them.
 * The Selection property reaches into Selections to get or set the default selection.
 */
using System;
using System.Xml;
using CyraVex.Types.Data;
using CyraVex.Types.Util;

namespace CyraVex.Types.Objects
{
    /// <summary>
    /// A document's link to the data space it shows: the repository document (Id, ParentId, IdStr,
    /// Type, Name), a copy of its content (Data) and the document's data selections. Written as a
    /// "CyraVexDataSpace" element with the content in a "Data" child.
    /// </summary>
    public class CyraVexDataSpace
    {
        public const string XML_TAG = "CyraVexDataSpace";

        public int Id;
        public int ParentId;
        public string IdStr;
        public int Type;
        public string Name;
        public string Description;
        public byte[] Data;
        public DataSelections Selections;

        public CyraVexDataSpace(int id, int parentId, string idStr, int type, string name, byte[] content)
        {
            Id = id;
            ParentId = parentId;
            IdStr = idStr;
            Type = type;
            Name = name;
            Data = content;
        }

        public CyraVexDataSpace(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, XML_TAG);
            // Missing numeric attributes read as 0 and missing text attributes as null.
            Id = XmlUtil.ToInt32(reader.GetAttribute("Id"), 0);
            ParentId = XmlUtil.ToInt32(reader.GetAttribute("ParentId"), 0);
            IdStr = reader.GetAttribute("IdStr");
            Type = XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            Name = reader.GetAttribute("Name");
            Description = reader.GetAttribute("Description");
            if (reader.IsEmptyElement)
                return;
            while (XmlUtil.Read(reader))
            {
                // The content is Base64 text inside Data. An empty Data element leaves Data null,
                // and ToXml writes null content as an empty element, so null survives a round
                // trip.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Data" && !reader.IsEmptyElement)
                    Data = Convert.FromBase64String(reader.ReadString());
                else if (reader.NodeType == XmlNodeType.Element && reader.Name == DataSelections.XML_TAG)
                    Selections = new DataSelections(reader);
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_TAG)
                    break;
            }
        }

        /// <summary>
        /// The default one of the selections; null when DefaultIndex points at none. Set, it
        /// replaces the default, or is added as the default when there is none.
        /// </summary>
        public DataSelection Selection
        {
            get
            {
                // An index out of range counts as no default: with two selections and DefaultIndex
                // 2, the getter returns null.
                if (Selections == null || Selections.DefaultIndex < 0 || Selections.DefaultIndex >= Selections.Count)
                    return null;
                return Selections[Selections.DefaultIndex];
            }
            set
            {
                // With a valid default, the value replaces it at the same index. Otherwise it is
                // appended and made the default: an empty list ends with DefaultIndex 0, and one
                // with three selections and DefaultIndex 5 ends with DefaultIndex 3.
                if (Selection != null)
                    Selections[Selections.DefaultIndex] = value;
                else
                {
                    if (Selections == null)
                        Selections = new DataSelections();
                    Selections.Add(value);
                    Selections.DefaultIndex = Selections.Count - 1;
                }
            }
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(XML_TAG);
            writer.WriteAttributeString("Id", XmlUtil.ToString(Id));
            writer.WriteAttributeString("ParentId", XmlUtil.ToString(ParentId));
            if (IdStr != null) writer.WriteAttributeString("IdStr", IdStr);
            writer.WriteAttributeString("Type", XmlUtil.ToString(Type));
            if (Name != null) writer.WriteAttributeString("Name", Name);
            if (Description != null) writer.WriteAttributeString("Description", Description);
            // The Data element is always written, even for null content, in which case it is
            // empty.
            writer.WriteStartElement("Data");
            if (Data != null) writer.WriteString(Convert.ToBase64String(Data));
            writer.WriteEndElement();
            if (Selections != null) Selections.WriteXml(writer);
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // A nameless data space shows as an empty string, not null.
            return Name ?? string.Empty;
        }
    }
}
