/*
 * Models a chart grouping member and its nested submembers as a tree, written to and read from
 * ChartMember and ChartMembers elements. Loading recurses: a ChartMember builds a ChartMembers
 * from its child list, which in turn builds each ChartMember, so the tree is as deep as the XML.
 * Write walks the same tree depth first. For each member it emits the Group and SortExpressions,
 * then the nested members, then the Label.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartMember
    {
        internal static string XmlName = "ChartMember";

        Grouping group;
        Sorting sortExpressions;
        ChartMembers chartMembers;
        string label;

        public Grouping Group { get { return group; } set { group = value; } }
        public Sorting SortExpressions { get { return sortExpressions; } set { sortExpressions = value; } }
        public ChartMembers ChartMembers { get { return chartMembers; } set { chartMembers = value; } }
        public string Label { get { return label; } set { label = value; } }

        public ChartMember()
        {
        }

        public ChartMember(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if (group != null)
                group.Write(writer, version);

            if (sortExpressions != null)
                sortExpressions.Write(writer, version);

            if (chartMembers != null)
                chartMembers.Write(writer, version);

            // Label is always written, after any nested members. A null label gives an empty Label
            // element that reloads as an empty string.
            writer.WriteElementString("Label", label);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                if (nodeItem.Name == "Group")
                    group = new Grouping(nodeItem);
                else if (nodeItem.Name == "SortExpressions")
                    sortExpressions = new Sorting(nodeItem);
                else if (nodeItem.Name == ChartMembers.XmlName)
                    chartMembers = new ChartMembers(nodeItem);
                else if (nodeItem.Name == "Label")
                    label = nodeItem.InnerText;
            }
        }
    }

    public class ChartMembers : List<ChartMember>
    {
        internal static string XmlName = "ChartMembers";

        public ChartMembers()
        {
        }

        public ChartMembers(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty list writes nothing. So a member whose ChartMembers is empty but not null
            // saves without that element, and it reloads with ChartMembers left null.
            if (Count == 0) return;

            writer.WriteStartElement(XmlName);

            foreach (ChartMember member in this)
                member.Write(writer, version);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Appends to the current contents in document order and skips any child not named
        /// ChartMember.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            foreach (XmlNode nodeItem in node.ChildNodes)
                if (nodeItem.Name == ChartMember.XmlName)
                {
                    ChartMember member = new ChartMember(nodeItem);
                    Add(member);
                }
        }
    }

}
