/*
 * Wraps a single ChartMembers object in a ChartCategoryHierarchy element, reading it from a
 * matching child and writing it back inside the wrapper.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartCategoryHierarchy
    {
        internal static string XmlName = "ChartCategoryHierarchy";
        ChartMembers chartMembers;
        public ChartMembers ChartMembers
        {
            get { return chartMembers; }
            set { chartMembers = value; }
        }

        public ChartCategoryHierarchy()
        {
        }

        public ChartCategoryHierarchy(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// ChartMembers is used without a null check, so it must be set or loaded before Write is
        /// called.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            chartMembers.Write(writer,version);

            writer.WriteEndElement();
        }

        /// <summary>
        /// A null or differently named node changes nothing; if several ChartMembers children
        /// appear, the last one replaces the others.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == ChartMembers.XmlName)
                {
                    chartMembers = new ChartMembers(n);
                }
            }
        }
        }
    }
