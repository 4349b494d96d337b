/*
 * Holds the report items of a matrix's corner cell and moves them to and from a Corner XML
 * element. The ReportItem property presents the collection as a single item: it reads a value only
 * when exactly one item is present, and it adds or replaces that item. Every constructor chains to
 * the parameterless one, so the collection exists before loading or adding. Write emits nothing
 * when the collection is empty.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    public class Corner
    {
        //Corner Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "Corner";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Created by the parameterless constructor. LoadFromXML replaces it with a collection
        /// built from the XML.
        /// </summary>
        private ReportItemCollection reportItems;

        /// <summary>
        /// Matrix.AddChildReportItems uses this property to register the corner item by name.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                // Returns null when there are zero items or more than one, so a corner with two
                // items exposes neither.
                if (reportItems.Count == 1)
                    return reportItems[0];
                return null;
            }
            set
            {
                // With exactly one item, that item is replaced. Otherwise the value is appended:
                // zero items become one, but two items become three and the getter still returns
                // null.
                if (reportItems.Count == 1)
                    reportItems[0] = value;
                else
                    reportItems.Add(value);
            }
        }
        #endregion


        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Corner()
            : base()
        {
            reportItems = new ReportItemCollection();
        }

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public Corner(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }


        public void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != XmlName)
                return;

            //Corner
            if (node.ChildNodes.Count > 0)
            {
                // Only the first child node is passed on; any later children of Corner are not
                // read.
                XmlNode subNode = node.ChildNodes[0];
                reportItems = new ReportItemCollection(subNode);
            }
        }


        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // An empty corner writes no Corner element.
            if (reportItems.Count == 0)
                return;

            //Start ¿ä¼Ò
            writer.WriteStartElement(XmlName);

            //Corner
            this.reportItems.Write(writer, version);

            //End ¿ä¼Ò
            writer.WriteEndElement();
        }
        #endregion

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Corner(ReportItem item)
            : this()
        {
            // Chains through this(), so the collection already exists when the item is added.
            this.reportItems.Add(item);
        }
    }
}
