/*
 * Models a Rectangle report item: a container for nested report items with page-break and
 * keep-together flags, built on ReportItem for the shared item properties. Write wraps the base
 * output and the nested items in a Rectangle element. LoadFromXML lets the base class read its
 * part before reading the rectangle-specific children. AddChildReportItems walks the nested tree
 * to index every descendant by name.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Rectangle : ReportItem
    {
        internal const string XmlName = "Rectangle";
        /// <summary>
        /// Null until assigned or loaded; Write and AddChildReportItems both treat null as having
        /// no children.
        /// </summary>
        private ReportItemCollection reportItems;
        private bool pageBreakAtStart;
        private bool pageBreakAtEnd;
        private bool keepTogether;

        public ReportItemCollection ReportItems
        {
            get
            {
                return this.reportItems;
            }
            set
            {
                this.reportItems = value;
            }
        }

        public bool PageBreakAtStart
        {
            get
            {
                return this.pageBreakAtStart;
            }
            set
            {
                this.pageBreakAtStart = value;
            }
        }

        public bool PageBreakAtEnd
        {
            get
            {
                return this.pageBreakAtEnd;
            }
            set
            {
                this.pageBreakAtEnd = value;
            }
        }

        public bool KeepTogether
        {
            get
            {
                return this.keepTogether;
            }
            set
            {
                this.keepTogether = value;
            }
        }

        public Rectangle()
            : base(null)
        {
        }

        public Rectangle(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Starts the base with a null name and then reads everything from the node.
        /// </summary>
        public Rectangle(XmlNode node)
            : base(null)
        {
            this.LoadFromXML(node);
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Rectangle.XmlName);
            // Base properties are written first, inside the Rectangle element and ahead of the
            // rectangle's own children.
            base.Write(writer);
            if (this.reportItems != null)
                this.reportItems.Write(writer);
            // Both page-break flags are always written, in lowercase.
            writer.WriteElementString("PageBreakAtStart", this.PageBreakAtStart.ToString().ToLower());
            writer.WriteElementString("PageBreakAtEnd", this.PageBreakAtEnd.ToString().ToLower());
            // KeepTogether is written only when true, inside the "cyravex" namespace; the loader
            // matches only the local name "KeepTogether".
            if (this.keepTogether)
                writer.WriteElementString("KeepTogether", "cyravex", this.keepTogether.ToString().ToLower());
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Rectangle.XmlName)
                return;
            // The base class reads its own children first, and the loop below then scans the same
            // children again for the rectangle-specific ones.
            base.LoadFromXML(node);
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Tooltip is read here into the base ToolTip property, and a ReportItems child
                // replaces any existing collection. Convert.ToBoolean throws FormatException for
                // text other than true or false, including an empty element.
                if (childNode.Name == "Tooltip")
                    this.ToolTip = childNode.InnerText;
                else if (childNode.Name == "ReportItems")
                    this.reportItems = new ReportItemCollection(childNode);
                else if (childNode.Name == "PageBreakAtStart")
                    this.PageBreakAtStart = Convert.ToBoolean(childNode.InnerText);
                else if (childNode.Name == "PageBreakAtEnd")
                    this.PageBreakAtEnd = Convert.ToBoolean(childNode.InnerText);
                else if (childNode.Name == "KeepTogether")
                    this.keepTogether = Convert.ToBoolean(childNode.InnerText);
            }
        }

        /// <summary>
        /// Adds every descendant depth first, keyed by its Name. Each child is added before its own
        /// children are visited, so for a rectangle holding a rectangle R that contains a textbox
        /// T, the order is R then T. The rectangle itself is not added here.
        /// </summary>
        public override void AddChildReportItems(MultiValuesDictionary dict)
        {
            Rectangle rect = this;
            if (rect == null || rect.ReportItems == null) return;
            foreach (ReportItem child in rect.ReportItems)
            {
                dict.Add(child.Name, child);
                child.AddChildReportItems(dict);
            }
        }
    }
}
