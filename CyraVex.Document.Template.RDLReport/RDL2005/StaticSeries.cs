/*
 * Keeps an ordered list of StaticMember entries for a StaticSeries element. The constructors
 * create the list first so that loading can append to it. Write emits each member in order.
 */
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticSeries
    {
        internal const string XmlName = "StaticSeries";
        private List<StaticMember> staticMemberCollection;
        /// <summary>
        /// Returns the list object itself, so changes callers make through it show up in the next
        /// Write.
        /// </summary>
        public List<StaticMember> StaticMemberCollecion
        {
            get { return staticMemberCollection; }
            set { staticMemberCollection = value; }
        }

        #region Constructor
        public StaticSeries()
        {
            staticMemberCollection = new List<StaticMember>();
        }

        public StaticSeries(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }
        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            // Unlike StaticCategoriesCollection, this writes the element even when the list is
            // empty.
            writer.WriteStartElement(XmlName);
            foreach (StaticMember member in staticMemberCollection)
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
                    staticMemberCollection.Add(new StaticMember(subnode));
                }
            }
        }

        #endregion
    }
}
