/*
 * Keeps context groups keyed by their Group string and moves them to and from an ObjContext XML
 * element whose children are Dimension elements, one per group. WriteXml and Serialize produce
 * that element. Deserialize finds the element in a string and hands the reader to ReadXml, which
 * clears the collection and rebuilds it group by group through ContextGroup.ReadXml. Clone and
 * HasOnlyEmptyGroups walk the groups without changing them.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text;
using System.IO;

namespace CyraVex.Document.Template.DataSpace
{
    public sealed class ContextGroupCollection  : KeyedCollection<string, ContextGroup>, IXmlSerializable
    {
        /// <summary>
        /// Because Group is the key, adding two groups with the same Group value makes
        /// KeyedCollection.Add throw ArgumentException.
        /// </summary>
        protected override string GetKeyForItem(ContextGroup item)
        {
            return item.Group;
        }

        public ContextGroupCollection Clone()
        {
            ContextGroupCollection newCol = new ContextGroupCollection();
            foreach (ContextGroup o in Items)
            {
                newCol.Add(o.Clone());
            }
            return newCol;
        }

        public bool HasOnlyEmptyGroups
        {
            // An empty collection counts as having only empty groups, so this returns true.
            get
            {
                foreach (ContextGroup group in this)
                {
                    if (!group.IsEmpty)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            ClearItems();

            // A self-closing ObjContext has no end tag, so reading on would walk into the elements
            // that follow it.
            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == "Dimension")
                    {
                        var cg = new ContextGroup();
                        cg.ReadXml(xml);
                        Add(cg);
                    }
                    else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == "ObjContext")
                    {
                        break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
            // An empty collection writes nothing at all, not even an empty ObjContext element.
            if (Count > 0)
            {
                xml.WriteStartElement("ObjContext");
                foreach (ContextGroup cg in Items)
                {
                    cg.WriteXml(xml);
                }
                xml.WriteFullEndElement();
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;

            // Closing the writer flushes its buffered output into the StringBuilder, which is why
            // Close comes before sb is read.
            XmlWriter xml = XmlWriter.Create(sb, settings);

            WriteXml(xml);

            xml.Close();

            return sb.ToString();
        }

        public void Deserialize(string xml)
        {
            StringReader strReader = new StringReader(xml);

            XmlReader xmlReader = XmlReader.Create(strReader);

            // When no ObjContext element is found, for example in output Serialize made from an
            // empty collection, ReadXml is not called and the current items stay.
            if (xmlReader.ReadToFollowing("ObjContext"))
            {
                ReadXml(xmlReader);
            }

            xmlReader.Close();

            strReader.Close();
        }
    }
}
