/*
 * Models a List data region, which repeats its report items once per group instance. For RDL2005
 * it writes its own List element: the DataRegion fields, then grouping, sorting, items, instance
 * name and output setting. For any other version it hands itself to RDLConvert.ToTablix and writes
 * the result. LoadFromXML reads these children into the fields. AddChildReportItems registers
 * every nested item, and the grouping, under its name in a shared dictionary.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// A data region that lays out its ReportItems repeatedly, grouped by Grouping.
    /// </summary>
    public class List : DataRegion
    {
        //¸®½ºÆ® Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "List";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Defaults to "Item". Write emits DataInstanceName only when it is non-empty, so null or
        /// "" leaves the element out.
        /// </summary>
        private string dataInstanceName = "Item";

        /// <summary>
        /// Null unless set or loaded, and then omitted by Write and AddChildReportItems.
        /// </summary>
        private Grouping grouping;
        private ReportItemCollection reportItems;
        /// <summary>
        /// Starts at the enum's zero value and is always written for RDL2005.
        /// </summary>
        private DataElementOutputEnum dataInstanceElementOutput;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public Grouping Grouping { get { return this.grouping; } set { this.grouping = value; } }
        public ReportItemCollection ReportItems { get { return this.reportItems; } set { this.reportItems = value; } }
        public string DataInstanceName { get { return this.dataInstanceName; } set { this.dataInstanceName = value; } }
        public DataElementOutputEnum DataInstanceElementOutput { get { return this.dataInstanceElementOutput; } set { this.dataInstanceElementOutput = value; } }
        #endregion

        #region »ý¼ºÀÚ
        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public List()
            : this("")
        { }

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public List(string name)
            : base(name)
        {
            // Created here so that LoadFromXML and AddChildReportItems can use it without a null
            // check.
            ReportItems = new ReportItemCollection();
        }

        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public List(XmlNode node)
            : this("")
        {
            ReportItems = new ReportItemCollection();
            // Loads into the collection that already exists, because the ReportItems branch calls
            // LoadFromXML on it instead of creating a new one.
            LoadFromXML(node);
        }
        #endregion

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public override void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // Only RDL2005 keeps the List element; every other version goes through RDLConvert.ToTablix.
            if (version == RDLVersion.Version.RDL2005)
            {
                //Start ¿ä¼Ò
                writer.WriteStartElement(XmlName);

                //DataRegion ³»¿ë Ãâ·Â
                base.Write(writer, version);

                //Grouping
                if (this.Grouping != null)
                    this.grouping.Write(writer, version);

                //Sorting
                if (this.Sorting != null)
                    this.Sorting.Write(writer, version);

                //ReportItems
                if (this.reportItems != null)
                    this.reportItems.Write(writer, version);

                //DataInstanceName
                if (string.IsNullOrEmpty(this.dataInstanceName) == false)
                    writer.WriteElementString("DataInstanceName", this.dataInstanceName);

                //DataInstanceElementOutput
                writer.WriteElementString("DataInstanceElementOutput", this.dataInstanceElementOutput.ToString());

                //End ¿ä¼Ò
                writer.WriteEndElement();
            }
            else
                RDLConvert.ToTablix(this).Write(writer, version);
        }

        /// <summary>
        /// XmlNode¿¡ ÀÖ´Â µ¥ÀÌÅ¸¸¦ ÀÌ °´ÃëÀ¸·Î ·ÎµåÇÕ´Ï´Ù.
        /// </summary>
        public override void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != XmlName)
                return;

            //°¡»óÇÔ¼ö È£Ãâ
            base.LoadFromXML(node);

            //Serilaize
            foreach (XmlNode subNode in node.ChildNodes)
            {
                // Children with empty InnerText are skipped, so an empty DataInstanceName element
                // keeps "Item". Note that InnerText includes the text of all descendants, so an
                // element with no text anywhere inside it is also skipped.
                if (string.IsNullOrEmpty(subNode.InnerText) == false)
                {
                    //Grouping
                    if (subNode.Name == "Grouping")
                        this.grouping = new Grouping(subNode);

                    //Sorting
                    else if (subNode.Name == "Sorting")
                        this.Sorting = new Sorting(subNode);

                    //ReportItems
                    else if (subNode.Name == "ReportItems")
                        this.reportItems.LoadFromXML(subNode);

                    //DataInstanceName
                    else if (subNode.Name == "DataInstanceName")
                        this.dataInstanceName = subNode.InnerText;

                    //DataInstanceElementOutput
                    else if (subNode.Name == "DataInstanceElementOutput")
                        this.dataInstanceElementOutput = (DataElementOutputEnum)System.Enum.Parse(typeof(DataElementOutputEnum), subNode.InnerText);
                }
            }
        }
        #endregion

        #region ChildReportItem
        /// <summary>
        /// ÀÚ½Ä ¸®Æ÷Æ® ¾ÆÀÌÅÛÀ» dictionary¿¡ Ãß°¡ÇÕ´Ï´Ù.
        /// </summary>
        public override void AddChildReportItems(MultiValuesDictionary dict)
        {
            // The result is this same List object; the block below walks its items and grouping.
            List report = this as List;

            if (report != null)
            {
                // child items
                foreach (ReportItem item in report.ReportItems)
                {
                    // Each direct item is added under its Name, then asked to add its own
                    // children. The dictionary thus receives every parent before its nested items,
                    // and the grouping comes after all items.
                    dict.Add(item.Name, item);
                    item.AddChildReportItems(dict);
                }

                // grouping
                if (report.Grouping != null)
                    dict.Add(report.Grouping.Name, report.Grouping);
            }
        }
        #endregion
    }
}
