/*
 * List of StaticMember objects bound to a StaticCategories element. Loading turns each
 * StaticMember child into a new entry appended to the list. Writing emits the members in list
 * order.
 */
using System;
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticCategoriesCollection: List<StaticMember>
    {
        internal const string XmlName = "StaticCategories";

        public StaticCategoriesCollection()
        {
        }

        public StaticCategoriesCollection(XmlNode node) : this()
        {
            LoadFromXML(node);
        }

        #region Method

        public void Write(XmlWriter writer)
        {
            // An empty collection writes nothing at all, not even an empty StaticCategories
            // element, so the element is absent from the output.
            if (this.Count <= 0)
                return;
            writer.WriteStartElement(XmlName);
            foreach (StaticMember member in this)
            {
                member.Write(writer);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == StaticMember.XmlName)
                {
                    this.Add(new StaticMember(subnode));
                }
            }
        }
        #endregion
    }
}
