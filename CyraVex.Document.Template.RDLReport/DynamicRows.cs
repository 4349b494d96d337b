using System;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// The dynamic (grouped) row part of a row grouping; it matches DynamicColumns except where the
    /// constructors differ.
    /// </summary>
    public class DynamicRows
    {
        //Dynamic Rows Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "DynamicRows";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Null after the parameterless constructor; Write then omits it unless ReportItem
        /// has been set first.
        /// </summary>
        private ReportItemCollection reportItems;
        private Grouping grouping;
        private Sorting sorting;
        private Subtotal subtotal;
        private Visibility visibility;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public Grouping Grouping { get { return this.grouping; } set { this.grouping = value; } }
        public Sorting Sorting { get { return this.sorting; } set { this.sorting = value; } }
        public Subtotal Subtotal { get { return this.subtotal; } set { this.subtotal = value; } }

        /// <summary>
        /// Null unless exactly one item is held.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                if (reportItems != null)
                {
                    if (reportItems.Count == 1)
                        return reportItems[0];
                }
                return null;
            }
            set
            {
                if (reportItems == null)
                    reportItems = new ReportItemCollection();

                // With zero or several items the setter adds, so the count can go beyond one.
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
        public DynamicRows()
            : base()
        {
            // Every constructor chains here, so Visibility is never null after construction.
            this.Visibility = new Visibility();
        }

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public DynamicRows(ReportItem item)
            : this()
        {
            //¿©·¯°³ ½ÃµµÇ½ÃµµÇØº¼°Í.
            //Microsoft SQL Reporting Service 2008¿¡¼­´Â »ç¿ë¾ÈÇÔ.
            reportItems = new ReportItemCollection();
            // Unlike DynamicColumns, a null item is added too, giving a count of 1 and a
            // ReportItem getter that returns null.
            reportItems.Add(item);
        }

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public DynamicRows(XmlNode node)
            : this()
        {
            //¿©·¯°³ ½ÃµµÇ½ÃµµÇØº¼°Í.
            //Microsoft SQL Reporting Service 2008¿¡¼­´Â »ç¿ë¾ÈÇÔ.
            reportItems = new ReportItemCollection();
            // A Grouping is created afterwards if the XML has none, so Grouping is never null
            // after loading.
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
                    this.grouping = new Grouping(subNode);
                
                //Sorting
                else if (subNode.Name == "Sorting")
                    this.Sorting = new Sorting(subNode);
                
                //Subtotal
                else if (subNode.Name == "Subtotal")
                    this.Subtotal = new Subtotal(subNode);
                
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
