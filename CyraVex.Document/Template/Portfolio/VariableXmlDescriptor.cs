using System;
using System.Xml;
using CyraVex.Rendering;

namespace CyraVex.Document.Template.Portfolio
{
    /// <summary>
    /// This wraps one variable descriptor under a caller-chosen XML tag, so the same descriptor
    /// layout can appear under different element names.
    /// </summary>
    public class VariableXmlDescriptor : PortfolioElement
    {
        // parent project
        [CLSCompliant(false)]
        protected PortfolioProject parentProject;

        // variable descriptor
        [CLSCompliant(false)]
        protected PortfolioVariableDescriptor variable;

        // XML tag to use for descriptor
        [CLSCompliant(false)]
        protected readonly string xmlElementName;

        public PortfolioProject ParentProject
        {
            get { return parentProject; }
            set { parentProject = value; }
        }

        public PortfolioVariableDescriptor Variable
        {
            get { return variable; }
            set { variable = value; }
        }

        protected override string XmlElementName
        {
            get { return xmlElementName; }
        }

        public bool IsValid
        {
            get { return variable != null && variable.IsValid; }
        }

        ///<summary>
        /// Gets or sets the Id of a variable in the Xml descriptor.
        ///</summary>
        public virtual string Id
        {
            get { return variable != null ? variable.Id : null; }
            set { if (variable != null) variable.Id = value; }
        }

        ///<summary>
        /// Gets or sets the Field Id of a variable in the Xml descriptor.
        ///</summary>
        public virtual string Field
        {
            get { return variable != null ? variable.Field : null; }
            set { if (variable != null) variable.Field = value; }
        }

        public VariableXmlDescriptor(PortfolioProject parentProject, string xmlTag)
        {
            if (parentProject == null)
                throw new ArgumentNullException("parentProject");

            // An empty tag is rejected because it would become the element name and the end-tag
            // test in ReadElements.
            if (String.IsNullOrEmpty(xmlTag))
                throw new ArgumentNullException("xmlTag");

            this.xmlElementName = xmlTag;

            this.parentProject = parentProject;
            // A fresh descriptor comes from the project, so Variable is non-null after
            // construction. The setter can still set it to null.
            this.variable = this.parentProject.CreateVariableDescriptor();
        }
        /// <summary>
        /// Writes the eXtended Markup Language (XML) representation of this object to an XmlWriter.
        /// </summary>
        /// <param name="writer">The stream into which the object is serialized.</param>
        public override void WriteXml(XmlWriter writer)
        {
            // An invalid or null variable writes no wrapper element at all. The tag then
            // disappears from the XML instead of being written empty.
            if (variable != null && variable.IsValid)
                base.WriteXml(writer);
        }

        /// <summary>
        /// Writes attributes of the element into the specified XML writer.
        /// </summary>
        /// <param name="writer">XML writer to write element into.</param>
        protected override void WriteAttributes(XmlWriter writer)
        {
            // nothing yet
        }

        /// <summary>
        /// Writes internal elements of the element into the specified XML writer.
        /// </summary>
        /// <param name="writer">XML writer to write element into.</param>
        protected override void WriteElements(XmlWriter writer)
        {
            variable.WriteXml(writer);
        }

        /// <summary>
        /// Reads attributes of the element into the specified XML reader.
        /// </summary>
        /// <param name="reader">XML reader to read element from.</param>
        protected override void ReadAttributes(XmlReader reader)
        {
            // nothing yet
        }

        /// <summary>
        /// Reads inner elements of the element into the specified XML reader.
        /// </summary>
        /// <param name="reader">XML reader to read element from.</param>
        protected override void ReadElements(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == PortfolioVariableDescriptor.XML_ELEM_VARIABLE)
                {
                    // Each Variable child replaces the current descriptor with a new one, so only
                    // the last child is kept.
                    this.variable = parentProject.CreateVariableDescriptor();
                    this.variable.ReadXml(reader);
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == xmlElementName)
                    break;

            }

        }
    }
}
