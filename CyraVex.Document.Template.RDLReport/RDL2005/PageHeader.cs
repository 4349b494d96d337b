/*
 * Represents the header band of a report page and converts it to and from a PageHeader element. It
 * keeps a height, two print flags (both true until loaded otherwise), a collection of contained
 * items and an optional style. The XmlNode constructor runs the height constructor with Unit.Empty
 * first, which creates the item collection that LoadFromXML then fills. Write emits the same
 * children in a fixed order and always includes the item collection.
 */
using System;
using System.Globalization;
using System.Xml;

using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// PageHeader
    /// </summary>
    public class PageHeader : ReportItem
    {
        // instance fields
        private bool printOnFirstPage = true;
        /// <summary>
        /// Defaults of true survive any load whose XML has no matching element.
        /// </summary>
        private bool printOnLastPage = true;
        private ReportItemCollection reportItems;

        internal const string XmlName = "PageHeader";


        #region Public Properties

        public bool PrintOnFirstPage
        {
            get { return printOnFirstPage; }
            set { printOnFirstPage = value; }
        }

        public bool PrintOnLastPage
        {
            get { return printOnLastPage; }
            set { printOnLastPage = value; }
        }

        public ReportItemCollection ReportItems
        {
            get { return reportItems; }
            set { reportItems = value; }
        }

        #endregion Public Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PageHeader"/> class.
        /// </summary>
        /// <param name="height">Height.</param>
        public PageHeader(Unit height)
        {
            Height = height;
            // The collection must exist before LoadFromXML or Write runs, since neither checks it
            // for null.
            ReportItems = new ReportItemCollection();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PageHeader"/> class.
        /// </summary>
        /// <param name="node">Node.</param>
        public PageHeader(XmlNode node) : this(Unit.Empty)
        {
            // Runs after the chained constructor, so the Unit.Empty height is replaced only when
            // the node has a Height child.
            LoadFromXML(node);
        }

        #region Public Methods

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="node">Node.</param>
        public override void LoadFromXML(XmlNode node)
        {
            // Returns quietly for a null node or a node named anything other than PageHeader,
            // keeping the constructor defaults.
            if(node == null || node.Name != PageHeader.XmlName) 
            {
                return;
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Height")
                {
                    this.Height = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "PrintOnFirstPage")
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case. Empty or other text
                    // throws a FormatException, because no empty check guards this call.
                    this.PrintOnFirstPage = Convert.ToBoolean(child.InnerText);
                }
                else if (child.Name == "PrintOnLastPage")
                {
                    this.PrintOnLastPage = Convert.ToBoolean(child.InnerText);
                }
                else if (child.Name == "ReportItems")
                {
                    // Parsed items go into the collection made by the constructor, not into a new
                    // one.
                    this.reportItems.LoadFromXML(child);
                }
                else if (child.Name == "Style")
                {
                    this.Style = new Style(child);
                }
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public override void Write(XmlWriter writer)
        {
            // Height and both flags are always written, so the output carries them even when they
            // still hold their defaults.
            writer.WriteStartElement(PageHeader.XmlName);

                writer.WriteElementString("Height", this.Height.ToStringType(CultureInfo.InvariantCulture));
                writer.WriteElementString("PrintOnFirstPage", this.PrintOnFirstPage.ToString().ToLower());
                writer.WriteElementString("PrintOnLastPage", this.PrintOnLastPage.ToString().ToLower());

                // Written without a null check, so an unset ReportItems throws here.
                reportItems.Write(writer);

                if(this.Style != null)
                {
                    this.Style.Write(writer);
                }

            writer.WriteEndElement();
        }
        #endregion
    }
}
