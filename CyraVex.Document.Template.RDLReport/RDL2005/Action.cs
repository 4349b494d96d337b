/*
 * Holds one report action (a hyperlink, a bookmark link or a drillthrough) and moves it between an
 * XML node and an XmlWriter. It can be built from a parsed node, from a pair of link strings or
 * from a Drillthrough. LoadFromXML fills the three fields from matching child elements. Write
 * emits them back in the order Hyperlink, Drillthrough, BookmarkLink, skipping any that are null
 * or empty. The Drillthrough type reads and writes its own content.
 */
using System;
using System.Xml;


namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Action
    /// </summary>
    public class Action
    {
        // instance fields
        private string hyperlink;
        private Drillthrough drillthrough;
        private string bookmarkLink;

        /// <summary>
        /// Element name that LoadFromXML checks and Write opens; a node with any other name is
        /// ignored.
        /// </summary>
        internal const string XmlName = "Action";


        #region Public Properties

        public string Hyperlink
        {
            get { return hyperlink; }
            set { hyperlink = value; }
        }

        public Drillthrough Drillthrough
        {
            get { return drillthrough; }
            set { drillthrough = value; }
        }

        public string BookmarkLink
        {
            get { return bookmarkLink; }
            set { bookmarkLink = value; }
        }

        #endregion Public Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="Action"/> class.
        /// </summary>
        /// <param name="node">Node.</param>
        public Action(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Action"/> class.
        /// </summary>
        /// <param name="hyperlink">The hyperlink.</param>
        /// <param name="bookmarkLink">The bookmark link.</param>
        public Action(string hyperlink, string bookmarkLink)
        {
            // Only one link is kept, and a non-empty hyperlink wins: new Action("a", "b") stores
            // "a" and leaves BookmarkLink null. The bookmark is stored only when the hyperlink is
            // null or empty.
            if (!string.IsNullOrEmpty(hyperlink))
            {
                this.hyperlink = hyperlink;
            }
            else if (!string.IsNullOrEmpty(bookmarkLink))
            {
                this.bookmarkLink = bookmarkLink;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Action"/> class.
        /// </summary>
        /// <param name="drillthrough">Drillthrough.</param>
        public Action(Drillthrough drillthrough)
        {
            this.drillthrough = drillthrough;
        }

        #region Public Methods

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Action.XmlName);

            // Empty strings count as unset and produce no element, so an empty Hyperlink comes
            // back as a missing one after a round trip.
            if (!string.IsNullOrEmpty(this.hyperlink))
            {
                writer.WriteElementString("Hyperlink", this.hyperlink);
            }

            if (this.drillthrough != null)
            {
                this.drillthrough.Write(writer);
            }

            if (!string.IsNullOrEmpty(this.bookmarkLink))
            {
                writer.WriteElementString("BookmarkLink", this.bookmarkLink);
            }

            writer.WriteEndElement();
        }


        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="node">Node.</param>
        public void LoadFromXML(XmlNode node)
        {
            // A null node or one not named Action leaves every field unchanged. For the XmlNode
            // constructor, that means an Action whose three fields are all null.
            if (node == null || node.Name != Action.XmlName)
            {
                return;
            }

            // Unknown children are skipped. When a name repeats, the last occurrence wins because
            // each match overwrites the field.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Hyperlink")
                {
                    this.hyperlink = child.InnerText;
                }
                else if (child.Name == "Drillthrough")
                {
                    this.drillthrough = new Drillthrough(child);
                }
                else if (child.Name == "BookmarkLink")
                {
                    this.bookmarkLink = child.InnerText;
                }
            }
        }
        #endregion
    }
}
