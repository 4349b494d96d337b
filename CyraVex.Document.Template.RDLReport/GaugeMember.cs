/*
 * Describes a gauge member as a GaugeMember element holding an optional grouping, sort expressions
 * and one nested GaugeMember. Members form a chain. Write calls the nested member's Write inside
 * its own element. LoadFromXML builds the nested member through the XmlNode constructor, which
 * loads it recursively.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugeMember
    {
        public static string XmlName = "GaugeMember";

        #region <Group>
        private Grouping group;
        /// <summary>
        /// Gets or sets the grouping for the gauge member
        /// </summary>
        public Grouping Group
        {
            get { return group; }
            set { group = value; }
        }
        #endregion

        #region <SortExpressions>
        private Sorting sortExpressions;
        /// <summary>
        /// Gets or sets the sort order of the values for the gauge member
        /// </summary>
        public Sorting SortExpressions
        {
            get { return sortExpressions; }
            set { sortExpressions = value; }
        }
        #endregion

        #region <GaugeMember>
        /// <summary>
        /// Holds at most one nested member per level; the chain ends at the first member whose
        /// field is null.
        /// </summary>
        private GaugeMember member;
        /// <summary>
        /// Gets or sets static members.
        /// </summary>
        public GaugeMember Member
        {
            get { return member; }
            set { member = value; }
        }
        #endregion

        public GaugeMember()
        {
        }

        public GaugeMember(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Emits an empty GaugeMember element when all three parts are null, and walks the chain to
        /// its end, one element level per member.
        /// </summary>
        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if(group != null)
            {
                group.Write(writer, version);
            }

            if(sortExpressions != null)
            {
                sortExpressions.Write(writer, version);
            }

            if(member != null)
            {
                member.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != XmlName)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "Group")
                {
                    group = new Grouping(nodeChild);
                }
                else if(nodeChild.Name == "SortExpressions")
                {
                    sortExpressions = new Sorting(nodeChild);
                }
                else if(nodeChild.Name == XmlName)
                {
                    // A child named GaugeMember starts the next level of the chain. If several
                    // appear, the last one replaces the others.
                    member = new GaugeMember(nodeChild);
                }
            }
        }
    }
}
