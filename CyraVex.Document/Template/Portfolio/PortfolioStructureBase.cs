/*
 * Serves as the shared base for nodes in a portfolio tree, holding an id, a name, the parent node,
 * the owning project and a menu of documents. The constructor either reads the node from XML or,
 * when no reader is given, asks the project for a new id. Subclasses supply the element name and
 * read their own child elements, while this class writes the Id and Name attributes and the menu
 * documents. Remove detaches a node from its parent folder.
 */
namespace CyraVex.Document.Template.Portfolio
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Documents the base class for all elements.
    /// </summary>
    public class PortfolioStructureBase : PortfolioElement
    {
        [CLSCompliant(false)]
        protected int id;

        [CLSCompliant(false)]
        protected PortfolioStructureBase parent;

        [CLSCompliant(false)]
        protected PortfolioProject parentProject;

        [CLSCompliant(false)]
        protected string name;

        /// <summary>
        /// Initialised at its declaration, so subclasses can add documents to it while the
        /// constructor is still reading XML.
        /// </summary>
        [CLSCompliant(false)]
        protected List<PortfolioDocument> menu = new List<PortfolioDocument>();

        public virtual int Id
        {
            get
            {
                return this.id;
            }
            internal set
            {
                this.id = value;
            }
        }

        public virtual PortfolioStructureBase Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public virtual PortfolioProject ParentProject
        {
            get
            {
                return this.parentProject;
            }
            set
            {
                this.parentProject = value;
            }
        }

        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public virtual List<PortfolioDocument> Menu
        {
            get
            {
                return this.menu;
            }
            set
            {
                this.menu = value;
            }
        }
        
        private const string XML_ATTR_NAME = "Name";

        private const string XML_ATTR_ID = "Id";

        /// <summary>
        /// Project and parent are stored before ReadXml, so subclass ReadElements can use them to
        /// create child nodes. With a null reader, parentProject must not be null, since it
        /// supplies the new id.
        /// </summary>
        internal PortfolioStructureBase(PortfolioProject parentProject, PortfolioStructureBase parent, XmlReader reader)
        {
            this.parentProject = parentProject;
            this.parent = parent;
            if (reader == null)
            {
                this.id = this.parentProject.CreateNewPortfolioId();
            }
            else
            {
                this.ReadXml(reader);
            }
        }

        protected override void WriteAttributes(XmlWriter writer)
        {
            // XmlConvert writes the id without culture formatting, which matches
            // XmlConvert.ToInt32 when reading.
            writer.WriteAttributeString(XML_ATTR_ID, XmlConvert.ToString(this.id));
            if (!String.IsNullOrEmpty(this.name))
            {
                writer.WriteAttributeString(XML_ATTR_NAME, this.name);
            }
        }

        protected override void ReadAttributes(XmlReader reader)
        {
            // A missing or empty Id attribute leaves id at 0; PortfolioUserProject later replaces
            // such zeros with fresh ids.
            if (!string.IsNullOrEmpty(reader.GetAttribute(XML_ATTR_ID)))
            {
                this.id = XmlConvert.ToInt32(reader.GetAttribute(XML_ATTR_ID));
            }
            // A missing Name gives null, and WriteAttributes then omits the attribute.
            this.name = reader.GetAttribute(XML_ATTR_NAME);
        }

        protected override string XmlElementName
        {
            get
            {
                return "PortfolioStructureBase";
            }
        }

        protected override void WriteElements(XmlWriter writer)
        {
            if (this.menu.Count > 0)
            {
                foreach (PortfolioDocument doc in this.menu)
                {
                    doc.WriteXml(writer);
                }
            }
        }

        protected override void ReadElements(XmlReader reader)
        {
        }

        /// <summary>
        /// Removes this element from its parent folder.
        /// </summary>
        public void Remove()
        {
            // The node is removed from the list only when its parent is a folder; for any other
            // parent, just the link is cleared.
            PortfolioFolder parentFolder = (this.parent as PortfolioFolder);
            if (parentFolder != null)
            {
                parentFolder.Children.Remove(this);
            }
            this.parent = null;
        }
    }



}
