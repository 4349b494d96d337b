/*
 * Holds one column-header band of a matrix and moves it to and from RDL XML. Each band has a
 * height, a fixed-header flag, and optional dynamic and static column parts. ColumnGrouping writes
 * its height, then the flag, then delegates each part to that part's own Write, and reads them
 * back through the part's XmlNode constructor. ColumnGroupingCollection wraps the bands in one
 * ColumnGroupings element and rebuilds one ColumnGrouping per matching child. Both loaders return
 * without changes when handed a null node or a node with another name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// One column-header band. Matrix.CorrectSize adds its Height to the matrix height, and
    /// Matrix.AddChildReportItems reads its DynamicColumns and StaticColumns.
    /// </summary>
    public class ColumnGrouping
    {
        //¿­±×·ì Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "ColumnGrouping";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Always written. The invariant culture keeps the decimal separator as '.' on any machine
        /// culture, and Parse in LoadFromXML uses the same culture so the two sides match.
        /// </summary>
        private Unit height;
        /// <summary>
        /// Written only when true, so a false flag produces no FixedHeader element and loads back
        /// as the default false.
        /// </summary>
        private bool fixedHeader;
        /// <summary>
        /// A null value leaves out the DynamicColumns element on Write.
        /// </summary>
        private DynamicColumns dynamicColumns;
        /// <summary>
        /// A null value leaves out the StaticColumns element on Write.
        /// </summary>
        private StaticColumnCollection staticColumns;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public Unit Height { get { return this.height; } set { this.height = value; } }
        public bool FixedHeader { get { return this.fixedHeader; } set { this.fixedHeader = value; } }
        public DynamicColumns DynamicColumns { get { return this.dynamicColumns; } set { this.dynamicColumns = value; } }
        public StaticColumnCollection StaticColumns { get { return this.staticColumns; } set { this.staticColumns = value; } }
        #endregion

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public ColumnGrouping(Unit height)
        {
            // Only the height is set here; DynamicColumns and StaticColumns stay null until
            // assigned or loaded.
            this.Height = height;
        }

        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public ColumnGrouping(XmlNode node)
        {
            // If the node is null or has another name, nothing is loaded and every field keeps its
            // default value.
            LoadFromXML(node);
        }

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //Start ¿ä¼Ò
            writer.WriteStartElement(XmlName);

            //Height
            writer.WriteElementString("Height", this.Height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

            //FixedHeader
            if (fixedHeader == true)
                writer.WriteElementString("FixedHeader", this.fixedHeader.ToString().ToLower());

            //DynamicColumns
            if (this.DynamicColumns != null)
                this.DynamicColumns.Write(writer, version);

            //StaticColumns
            if (this.StaticColumns != null)
                this.StaticColumns.Write(writer, version);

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
                //Height
                if (subNode.Name == "Height")
                    Height = Unit.Parse(subNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                //FixedHeader
                else if (subNode.Name == "FixedHeader")
                {
                    // Only "true" or "false" is accepted, in any letter case. Other text such as
                    // "1" or "yes" is skipped and leaves the flag unchanged, so Convert.ToBoolean
                    // never sees a value it would reject.
                    if (string.Compare(subNode.InnerText, "true", true) == 0 || string.Compare(subNode.InnerText, "false", true) == 0)
                        this.fixedHeader = Convert.ToBoolean(subNode.InnerText);
                }

                //DynamicColumns
                else if (subNode.Name == "DynamicColumns")
                    this.DynamicColumns = new DynamicColumns(subNode);

                //StaticColumns
                else if (subNode.Name == "StaticColumns")
                    this.StaticColumns = new StaticColumnCollection(subNode);
            }
        }
        #endregion
    }

    /// <summary>
    /// A list of column bands that serializes as the ColumnGroupings element.
    /// </summary>
    public class ColumnGroupingCollection : List<ColumnGrouping>
    {
        //¿­±×·ì Collection Xml ³ëµå ÀÌ¸§.
        internal const string XmlName = "ColumnGroupings";

        #region XML Serialize / Deserialize
        /// <summary>
        /// An empty collection writes nothing at all, not even an empty ColumnGroupings element.
        /// </summary>
        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            //¾Æ¹«°Íµµ ÀÖÁö ¾ÊÀ¸¸é ³¡
            if (this.Count == 0)
                return;

            //Start ¿ä¼Ò
            writer.WriteStartElement(XmlName);

            //°¢ ¿­±×·ì º°·Î ÀúÀåÇÑ´Ù.
            foreach (ColumnGrouping item in this)
                item.Write(writer, version);

            //End ¿ä¼Ò
            writer.WriteEndElement();
        }


        /// <summary>
        /// Entries are appended and the list is never cleared, so loading the same node twice
        /// yields each band twice.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            //XML³»¿ë ²¨³»±â
            if (node == null || node.Name != XmlName)
                return;

            //°¢ ³ëµåº°·Î º¹¿øÇÑ´Ù.
            foreach (XmlNode subNode in node.ChildNodes)
            {
                // Children with any other name, including whitespace or comment nodes, are
                // skipped.
                if (subNode.Name == "ColumnGrouping")
                    this.Add(new ColumnGrouping(subNode));
            }
        }
        #endregion
    }
}
