/*
 * Describes the dynamic (group-driven) column part of a column grouping: grouping, sorting,
 * subtotal, report items and visibility. Write emits these parts in a fixed order (Grouping,
 * Sorting, Subtotal, ReportItems, Visibility) and skips any that are null. LoadFromXML fills the
 * same fields from matching child elements. It always ends with a non-null Grouping, creating an
 * empty one if the XML had none. Matrix.AddChildReportItems and Matrix.CorrectSize read the
 * Grouping, ReportItem and Subtotal.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// One dynamic column section inside a ColumnGrouping.
    /// </summary>
    public class DynamicColumns
    {
        //DynamicColumn Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "DynamicColumns";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Null after the parameterless constructor. The ReportItem setter creates it on first use,
        /// and Write omits it while null.
        /// </summary>
        private ReportItemCollection reportItems;
        /// <summary>
        /// Null until set or loaded. After LoadFromXML it is never null, because a missing Grouping
        /// element is replaced by a new Grouping.
        /// </summary>
        private Grouping grouping;
        private Sorting sorting;
        private Subtotal subtotal;
        /// <summary>
        /// The parameterless constructor assigns a new Visibility. The XmlNode constructor does not
        /// chain to it, so after loading this stays null unless the XML had a Visibility child, and
        /// Write then leaves it out.
        /// </summary>
        private Visibility visibility;

        public Grouping Grouping { get { return this.grouping; } set { this.grouping = value; } }
        public Sorting Sorting { get { return this.sorting; } set { this.sorting = value; } }
        public Subtotal Subtotal { get { return this.subtotal; } set { this.subtotal = value; } }

        /// <summary>
        /// Single-item view of the report items, with the same rules as Corner.ReportItem.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                if (reportItems != null)
                {
                    // Gives an item only when exactly one is present; a null or multi-item
                    // collection yields null.
                    if (reportItems.Count == 1)
                        return reportItems[0];
                }
                return null;
            }
            set
            {
                // Created lazily, so assigning an item works after the parameterless constructor.
                if (reportItems == null)
                    reportItems = new ReportItemCollection();

                // With one item present it is replaced; with zero or several the value is
                // appended.
                if (reportItems.Count == 1)
                    reportItems[0] = value;
                else
                    reportItems.Add(value);
            }
        }

        public Visibility Visibility { get { return this.visibility; } set { this.visibility = value; } }
        #endregion


        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public DynamicColumns()
        {
            // Gives a default Visibility so that Write emits a Visibility element even when none
            // was set.
            this.Visibility = new Visibility();
        }

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public DynamicColumns(ReportItem item)
            : this()
        {
            //¿©·¯°³ ½ÃµµÇ½ÃµµÇØº¼°Í.
            //Microsoft SQL Reporting Service 2008¿¡¼­´Â »ç¿ë¾ÈÇÔ.
            reportItems = new ReportItemCollection();

            // A null item is not added, so the collection stays empty and ReportItem returns null.
            if (item != null)
                reportItems.Add(item);
        }

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public DynamicColumns(XmlNode node)
        {
            //¿©·¯°³ ½ÃµµÇ½ÃµµÇØº¼°Í.
            //Microsoft SQL Reporting Service 2008¿¡¼­´Â »ç¿ë¾ÈÇÔ.
            reportItems = new ReportItemCollection();
            // The collection must exist first, because the ReportItems branch of LoadFromXML loads
            // into the existing collection instead of creating one.
            LoadFromXML(node);
        }

        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //Start ¿ä¼Ò
            writer.WriteStartElement(XmlName);

            //Grouping
            if (grouping != null)
                this.grouping.Write(writer, version);

            //Sorting
            if (this.sorting != null)
                this.Sorting.Write(writer, version);

            //Subtotal
            if (this.subtotal != null)
                this.Subtotal.Write(writer, version);

            //ReportItems
            if (this.reportItems != null)
                this.reportItems.Write(writer, version);

            //Visibility
            if (this.visibility != null)
                this.Visibility.Write(writer, version);

            //End ¿ä¼Ò
            writer.WriteEndElement();
        }


        /// <summary>
        /// XmlNode¿¡ ÀÖ´Â µ¥ÀÌÅ¸¸¦ ÀÌ °´ÃëÀ¸·Î ·ÎµåÇÕ´Ï´Ù.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != XmlName)
                return;

            //Serilaize
            foreach (XmlNode subNode in node.ChildNodes)
            {
                //Grouping
                if (subNode.Name == "Grouping")
                    grouping = new Grouping(subNode);
                
                //Sorting
                else if (subNode.Name == "Sorting")
                    this.sorting = new Sorting(subNode);
                
                //Subtotal
                else if (subNode.Name == "Subtotal")
                    this.subtotal = new Subtotal(subNode);
                
                //ReportItems
                else if (subNode.Name == "ReportItems")
                    this.reportItems.LoadFromXML(subNode);
                
                //Visibility
                else if (subNode.Name == "Visibility")
                    this.Visibility = new Visibility(subNode);
            }

            //Grouping °ªÀÌ ¾øÀ¸¸é »õ·Î »ý¼ºÇÕ´Ï´Ù.
            if (grouping == null)
                grouping = new Grouping();
        }
        #endregion
    }
}
