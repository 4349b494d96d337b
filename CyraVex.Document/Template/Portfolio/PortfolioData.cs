/*
 * Represents a portfolio node that, besides the base class's id, name and document menu, can carry
 * one DimensionSelection. Reading walks the children of its "Portfolio" element: a "Dimension"
 * element becomes the DimensionSelection, and each "Document" element is created by the parent
 * project and added to the menu. Reading stops at the closing "Portfolio" tag. Clone copies the
 * node by writing it to XML in memory and reading that back into a new instance with the same
 * project and parent.
 */
namespace CyraVex.Document.Template.Portfolio
{
    using static CyraVex.Types.Data.ObjectSelection;
    using System;
    using System.IO;
    using System.Xml;
    
    public class PortfolioData : PortfolioStructureBase, ICloneable
    {
        public const string XML_TAG = "Portfolio";

        [CLSCompliant(false)]
        protected DimensionSelection dimensionSelection;

        public virtual DimensionSelection DimensionSelection
        {
            get
            {
                return this.dimensionSelection;
            }
            set
            {
                this.dimensionSelection = value;
            }
        }

        public PortfolioData(PortfolioProject parentProject, PortfolioStructureBase parent, XmlReader reader)
            : base(parentProject, parent, reader)
        {
        }

        protected override string XmlElementName
        {
            get
            {
                return XML_TAG;
            }
        }

        protected override void WriteElements(XmlWriter writer)
        {
            base.WriteElements(writer);
            // With no selection, only the base class's elements are written, and reading that
            // output back leaves dimensionSelection null.
            if (this.dimensionSelection != null)
            {
                this.dimensionSelection.WriteXml(writer);
            }
        }

        protected override void ReadElements(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Dimension":
                            // If several "Dimension" elements are present, the last one read
                            // replaces the earlier ones.
                            this.dimensionSelection = new DimensionSelection(reader);
                            break;
                        case "Document":
                            // Documents are skipped when there is no parent project, because the
                            // project is what creates them.
                            if (this.parentProject != null)
                            {
                                PortfolioDocument document = this.parentProject.CreateDocument(this, reader);
                                this.menu.Add(document);
                            }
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

        #region ICloneable 成员

        /// <summary>
        /// The copy keeps the same Id, because it is read back from the written Id attribute; the
        /// base constructor only draws a fresh id when no reader is given.
        /// </summary>
        public object Clone()
        {
            MemoryStream stream = new MemoryStream();
            var writer = XmlWriter.Create(stream);
            this.WriteXml(writer);
            writer.Flush();
            writer.Close();
            stream.Position = 0;
            var reader = XmlReader.Create(stream);
            return new PortfolioData(this.parentProject, this.parent, reader);
        }

        #endregion
    }
}
