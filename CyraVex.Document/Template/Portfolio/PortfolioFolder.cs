/*
 * Represents a folder node in the portfolio tree. Child folders and portfolios go in Children,
 * while documents go in the menu inherited from the base class. Writing emits the menu documents
 * first and then each child's own element. Reading turns "PortfolioFolder", "Portfolio" and
 * "Document" elements into objects created by the parent project, with this folder as their
 * parent, until the closing "PortfolioFolder" tag. AddChild and the base class's Remove keep each
 * node's Parent link in step with its folder's Children list.
 */
namespace CyraVex.Document.Template.Portfolio
{
    using System;
    using System.Xml;
    using System.Collections.Generic;
    /// <summary>
    /// Represents a folder in a portfolio. Contains either documents or portfolios.
    /// </summary>
    public class PortfolioFolder : PortfolioStructureBase
    {
        public const string XML_TAG = "PortfolioFolder";

        [CLSCompliant(false)]
        protected List<PortfolioStructureBase> children = new List<PortfolioStructureBase>();

        public virtual List<PortfolioStructureBase> Children
        {
            get
            {
                return this.children;
            }
            set
            {
                this.children = value;
            }
        }

        protected override string XmlElementName
        {
            get
            {
                return XML_TAG;
            }
        }

        public PortfolioFolder(PortfolioProject parentProject, PortfolioStructureBase parent, XmlReader reader)
            : base(parentProject, parent, reader)
        {
        }

        protected override void WriteElements(XmlWriter writer)
        {
            // The base call writes the menu documents, so in the output they come before the child
            // folders and portfolios.
            base.WriteElements(writer);

            // write children
            if (this.children != null)
            {
                foreach (PortfolioStructureBase pse in this.children)
                {
                    pse.WriteXml(writer);
                }
            }
        }

        protected override void ReadElements(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch(reader.Name)
                    {
                        case XML_TAG:
                            // A nested folder is created with this folder as its parent, so the
                            // tree mirrors the nesting of the XML elements.
                            PortfolioFolder folder = this.parentProject.CreatePortfolioFolder(this, reader);
                            this.children.Add(folder);
                            break;
                        case "Portfolio":
                            PortfolioData data = this.parentProject.CreatePortfolioData(this, reader);
                            this.children.Add(data);
                            break;
                        case "Document":
                            PortfolioDocument document = this.parentProject.CreateDocument(this, reader);
                            this.menu.Add(document);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement
                    && reader.Name == XML_TAG)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Adds a child node to this folder.
        /// </summary>
        public void AddChild(PortfolioStructureBase element)
        {
            // Detaches the element from its previous folder first, so it is never listed in two
            // folders. Adding an element already in this folder removes it and appends it again,
            // moving it to the end of Children.
            PortfolioFolder oldParent = (element.Parent as PortfolioFolder);
            if (oldParent != null)
            {
                oldParent.children.Remove(element);
            }
            element.Parent = this;
            this.children.Add(element);
        }
    }

}
