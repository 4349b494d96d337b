/*
 * Represents a project whose tree is rooted in a single PortfolioFolder. A new project creates an
 * empty root folder. Reading from XML builds the root from a "PortfolioFolder" element, skips
 * "gdmenu" and "ldmenus" elements, and then gives every node still at id 0 a fresh id. A new id is
 * one more than the largest id in the folder tree.
 */
namespace CyraVex.Document.Template.Portfolio
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class PortfolioUserProject : PortfolioProject
    {
        private PortfolioFolder portfolio;

        public virtual PortfolioFolder Portfolio
        {
            get
            {
                return this.portfolio;
            }
            set
            {
                this.portfolio = value;
            }
        }
       
        public PortfolioUserProject()
        {
            // While this.portfolio is still null, CreateNewPortfolioId returns 1.
            this.portfolio = this.CreatePortfolioFolder(null, null);
        }

        public PortfolioUserProject(XmlReader reader)
            : base(reader)
        {
        }

        protected override void WriteElements(XmlWriter writer)
        {
            base.WriteElements(writer);

            // write portfolio
            if (this.portfolio != null)
            {
                this.portfolio.WriteXml(writer);
            }
        }

        /// <summary>
        /// 读取指定的元素
        /// </summary>
        protected override void OnFindXmlElement(XmlReader reader)
        {
            List<string> exceptions = new List<string>(new string[2] { 
             "gdmenu", "ldmenus"
            });
            // A listed element is skipped by reading up to its end tag of the same name; a
            // self-closing one needs no further reads.
            int index = exceptions.IndexOf(reader.Name);
            if (index >= 0)
            {
                // 跳过指定的元素
                if (!reader.IsEmptyElement)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == exceptions[index])
                        break;
                }
            }
            else if (reader.Name == "PortfolioFolder")
            {
                this.portfolio = this.CreatePortfolioFolder(null, reader);
                // Ids are assigned only after the whole tree is read, so new ids come out above
                // every id read from the file. For ids 0, 3 and 5, the 0 becomes 6, and any later
                // 0 becomes 7.
                this.SetPortfolioId(this.portfolio);
            }
        }

        /// <summary>
        /// Walks only folder Children, depth first; documents in menus are not given ids here.
        /// </summary>
        private void SetPortfolioId(PortfolioStructureBase portfolio)
        {
            if (portfolio.Id == 0)
                portfolio.Id = this.CreateNewPortfolioId();
            PortfolioFolder subPortfolio = portfolio as PortfolioFolder;
            if (subPortfolio != null)
            {
                foreach (PortfolioStructureBase p in subPortfolio.Children)
                {
                    this.SetPortfolioId(p);
                }
            }
        }

        public override int CreateNewPortfolioId()
        {
            // With no root folder, numbering starts at 1.
            if (this.portfolio == null)
                return 1;
            return this.GetMaxPortfolioId(this.portfolio) + 1;
        }

        /// <summary>
        /// Returns the largest id among this node and, for folders, all nodes in Children,
        /// recursively; menu documents are not counted.
        /// </summary>
        private int GetMaxPortfolioId(PortfolioStructureBase portfolio)
        {
            int result = portfolio.Id;
            PortfolioFolder subPortfolio = portfolio as PortfolioFolder;
            if (subPortfolio != null)
            {
                foreach (PortfolioStructureBase p in subPortfolio.Children)
                {
                    int subId = this.GetMaxPortfolioId(p);
                    if (result < subId)
                        result = subId;
                }
            }
            return result;
        }
    }
}
