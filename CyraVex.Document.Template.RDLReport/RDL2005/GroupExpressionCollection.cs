/*
 * Reads the strings of a "GroupExpressions" XML node into the list and writes them back as one
 * "GroupExpression" element per string, so a load followed by a write keeps their order.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Group expressions kept as raw strings in order; an empty list writes nothing.
    /// </summary>
    public class GroupExpressionCollection : List<string>
    {
        internal const string XmlName = "GroupExpressions";

        public GroupExpressionCollection()
        {
        }

        public GroupExpressionCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            if (this.Count == 0)
                return;
            writer.WriteStartElement(GroupExpressionCollection.XmlName);
            foreach (string groupExpression in this)
                writer.WriteElementString("GroupExpression", groupExpression);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or one with another name changes nothing; each call appends, so loading
            // twice doubles the entries.
            if (node == null || node.Name != GroupExpressionCollection.XmlName)
                return;
            foreach (XmlNode  childNode in node.ChildNodes)
            {
                // Only GroupExpression children count, and their InnerText is stored as it stands.
                if (childNode.Name == "GroupExpression")
                    this.Add(childNode.InnerText);
            }
        }
    }
}
