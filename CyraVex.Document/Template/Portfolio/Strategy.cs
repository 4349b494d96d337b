using System;
using System.Xml;

namespace CyraVex.Document.Template.Portfolio
{
    /// <summary>
    /// Class defines the Strategy that contains a set of criteria for ranking projects
    /// </summary>
    public class Strategy : PortfolioElement
    {
        /// <summary>
        /// This tag must match the end-element test in ReadElements, which stops reading at this
        /// name.
        /// </summary>
        internal const string XML_NAME = "Strategy";

        // strategy definition
        [CLSCompliant(false)]
        protected string text;

        // parent criterion
        [CLSCompliant(false)]
        protected Field parentField;

        /// <summary>
        /// Gets the full text of the Strategy.
        /// </summary>
        public virtual string Text { get { return text != null ? text : String.Empty; } set { this.text = value; } }

        /// <summary>
        /// Gets the parent field that contains this strategy.
        /// </summary>
        public virtual Field ParentField { get { return parentField; } }

        /// <summary>
        /// Constructs this strategy.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="text"></param>
        public Strategy(Field parent, string text)
        {
            // A null parent is accepted here, unlike PortfolioVariableDescriptor, which rejects a
            // null project.
            this.parentField = parent;
            this.text = text;
        }

        /// <summary>
        /// Constructs an empty strategy.
        /// </summary>
        /// <param name="parent">Parent field</param>
        public Strategy(Field parent) : this(parent, null) { }

        /// <summary>
        /// Gets the XML tag of this element
        /// </summary>
        protected override string XmlElementName { get { return XML_NAME; } }

        /// <summary>
        /// Writes the eXtended Markup Language (XML) representation of this object to an XmlWriter.
        /// </summary>
        /// <param name="writer">The stream into which the object is serialized.</param>
        public override void WriteXml(XmlWriter writer)
        {
            // An empty or null text writes no element at all, so a reloaded strategy comes back
            // with Text returning the empty string rather than an empty CDATA node.
            if (!String.IsNullOrEmpty(text))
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
            // The text goes out as one CDATA section so markup characters in the strategy need no
            // escaping. ReadElements picks it back up from the CDATA node.
            writer.WriteCData(text);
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
            // This reads forward until the strategy's own end tag. If there are several CDATA
            // nodes, only the last one is kept.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.CDATA)
                {
                    // Text outside CDATA (plain text nodes) is ignored, so the text must arrive as
                    // CDATA to survive a round trip.
                    this.text = reader.Value;
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XmlElementName)
                    break;
            }
        }

    }
}
