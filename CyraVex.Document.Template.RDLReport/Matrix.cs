/*
 * Models a Matrix (crosstab) data region: a corner cell, column and row groupings, a grid of
 * matrix rows and columns, and layout settings. For RDL2005 it writes a Matrix element, with the
 * DataRegion fields first and then each part in a fixed order. Other versions are converted by
 * RDLConvert.ToTablix and written as that result. The string constructor creates the four
 * collections, and LoadFromXML fills them in place. AddChildReportItems and CorrectSize rely on
 * those collections existing. CorrectSize recomputes Width and Height in inches from column
 * widths, row-grouping widths, column-grouping heights and row heights.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// A crosstab data region built from the ColumnGrouping, RowGrouping, MatrixRow and
    /// MatrixColumn types.
    /// </summary>
    public class Matrix : DataRegion
    {
        //Çà·Ä Xml ³ëµå ÀÌ¸§.
        internal new const string XmlName = "Matrix";

        #region ÇÊµå & ÇÁ·ÎÆÛÆ¼
        /// <summary>
        /// Defaults to "Cell" and is always written for RDL2005.
        /// </summary>
        private string cellDataElementName = "Cell";
        /// <summary>
        /// Null unless set or loaded from a Corner element. Write and AddChildReportItems skip it
        /// while null.
        /// </summary>
        private Corner corner;
        /// <summary>
        /// Created by Matrix(string). LoadFromXML, AddChildReportItems and CorrectSize iterate it
        /// directly.
        /// </summary>
        private ColumnGroupingCollection columnGroupings;
        private RowGroupingCollection rowGroupings;
        /// <summary>
        /// Each row's Height adds to the height in CorrectSize, and each row's cells are registered
        /// by AddChildReportItems.
        /// </summary>
        private MatrixRowCollection matrixRows;
        /// <summary>
        /// Each column's Width adds to the width in CorrectSize. Unlike the other parts, Write
        /// calls its Write without the version.
        /// </summary>
        private MatrixColumnCollection matrixColumns;

        private TextDirectionEnum    layoutDirection;
        /// <summary>
        /// Kept within 0 to 99 by the property setter, starting at 0.
        /// </summary>
        private int                  groupsBeforeRowHeaders;
        private DataElementOutputEnum cellDataElementOutput;

        //Á¢±Ù°ü·Ã ÇÁ·ÎÆÛÆ¼
        public Corner Corner { get { return this.corner; } set { this.corner = value; } }
        public ColumnGroupingCollection ColumnGroupings { get { return this.columnGroupings; } set { this.columnGroupings = value; } }
        public RowGroupingCollection RowGroupings { get { return this.rowGroupings; } set { this.rowGroupings = value; } }
        public MatrixRowCollection MatrixRows { get { return this.matrixRows; } set { this.matrixRows = value; } }
        public MatrixColumnCollection MatrixColumns { get { return this.matrixColumns; } set { this.matrixColumns = value; } }
        public TextDirectionEnum LayoutDirection { get { return this.layoutDirection; } set { this.layoutDirection = value; } }
        public int GroupsBeforeRowHeaders
        {
            get { return this.groupsBeforeRowHeaders;  }
            set
            {
                //0~99 º¸´Ù Å©°Å³ª, 0 º¸´Ù ÀÛÀ¸¸é ¿¹¿Ü.
                if (value < 0 || value > 99)
                    throw new System.ArgumentOutOfRangeException();

                // Stored only after the range check. For example, 99 is accepted while 100 or -1
                // throws ArgumentOutOfRangeException. Because LoadFromXML assigns through this
                // property, an out-of-range value in the XML throws during loading.
                this.groupsBeforeRowHeaders = value;
            }
        }
        /// <summary>
        /// Write calls ToString on this value, so it must not be null when writing RDL2005.
        /// </summary>
        public string CellDataElementName { get { return this.cellDataElementName; } set { this.cellDataElementName = value; } }
        public DataElementOutputEnum CellDataElementOutput { get { return this.cellDataElementOutput; } set { this.cellDataElementOutput = value; } }
        #endregion


        #region »ý¼ºÀÚ
        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Matrix()
            : this("")
        {
        }

        /// <summary>
        /// ÃÊ±âÈ­ »ý¼ºÀÚ
        /// </summary>
        public Matrix(string name)
            : base(name)
        {
            // Creates all four collections so that LoadFromXML can load into them and the walking
            // methods need no null checks; Matrix(XmlNode) reaches them through this("").
            RowGroupings = new RowGroupingCollection();
            ColumnGroupings = new ColumnGroupingCollection();
            MatrixRows = new MatrixRowCollection();
            MatrixColumns = new MatrixColumnCollection();
        }

        /// <summary>
        /// Xml°ªÀ¸·Î »ý¼ºÀÚ
        /// </summary>
        public Matrix(XmlNode node)
            : this("")
        {
            // Fills the collections created by this("") rather than replacing them.
            LoadFromXML(node);
        }
        #endregion

        #region XML Serialize / Deserialize
        /// <summary>
        /// Xml¹®¼­¿¡ ÀÌ Å¬·¡½ºÀÇ ¸Þ¼¼Áö¸¦ ±â·ÏÇÕ´Ï´Ù.
        /// </summary>
        public override void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // Only RDL2005 keeps the Matrix element; every other version goes through RDLConvert.ToTablix.
            if (version == RDLVersion.Version.RDL2005)
            {
                //Start ¿ä¼Ò
                writer.WriteStartElement(XmlName);

                //DataRegion ³»¿ë Ãâ·Â
                base.Write(writer, version);

                //Corner
                if (this.corner != null)
                    this.corner.Write(writer, version);

                //ColumnGroupings
                if (this.columnGroupings != null)
                    this.columnGroupings.Write(writer, version);

                //RowGroupings
                if (this.rowGroupings != null)
                    this.rowGroupings.Write(writer, version);

                //MatrixRows
                if (this.matrixRows != null)
                    this.matrixRows.Write(writer, version);

                //MatrixColumns
                if (this.matrixColumns != null)
                    this.matrixColumns.Write(writer);

                //LayoutDirection
                writer.WriteElementString("LayoutDirection", this.LayoutDirection.ToString());

                //GroupsBeforeRowHeaders
                writer.WriteElementString("GroupsBeforeRowHeaders", this.GroupsBeforeRowHeaders.ToString());

                //CellDataElementName
                writer.WriteElementString("CellDataElementName", this.CellDataElementName.ToString());

                //CellDataElementOutput
                writer.WriteElementString("CellDataElementOutput", this.CellDataElementOutput.ToString());
                                
                //End ¿ä¼Ò
                writer.WriteEndElement();
            }
            else
            {
                //2010Ç¥ÁØ¿¡¼­´Â Matrix·Î Â÷Æ®¸¦ Ç¥ÇöÇÏÁö ¾Ê°í, Tablix·Î ÇöÇöÇÕ´Ï´Ù.
                //2010Ç¥ÁØ¿¡ ¸Â°Ô Tablix·Î º¯È¯ÇÏ¿© µ¥ÀÌÅÍ¸¦ ÀúÀåÇÕ´Ï´Ù.
                RDLConvert.ToTablix(this).Write(writer, version);
            }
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
                // Children whose whole InnerText is empty are skipped. A Corner or grouping
                // element with no text anywhere inside it therefore leaves that part unloaded.
                if (string.IsNullOrEmpty(subNode.InnerText) == false)
                {
                    //Corner
                    if (subNode.Name == "Corner")
                        this.corner = new Corner(subNode);

                    //ColumnGroupings
                    else if (subNode.Name == "ColumnGroupings")
                        this.ColumnGroupings.LoadFromXML(subNode);

                    //RowGroupings
                    else if (subNode.Name == "RowGroupings")
                        this.RowGroupings.LoadFromXML(subNode);

                    //MatrixRows
                    else if (subNode.Name == "MatrixRows")
                        this.MatrixRows.LoadFromXML(subNode);

                    //MatrixColumns
                    else if (subNode.Name == "MatrixColumns")
                        this.MatrixColumns.LoadFromXML(subNode);

                    //LayoutDirection
                    else if (subNode.Name == "LayoutDirection")
                        this.LayoutDirection = (TextDirectionEnum)System.Enum.Parse(typeof(TextDirectionEnum), subNode.InnerText);

                    //GroupsBeforeRowHeaders
                    else if (subNode.Name == "GroupsBeforeRowHeaders")
                        this.GroupsBeforeRowHeaders = Convert.ToInt32(subNode.InnerText);

                    //CellDataElementName
                    else if (subNode.Name == "CellDataElementName")
                        this.CellDataElementName = subNode.InnerText;

                    //CellDataElementOutput
                    else if (subNode.Name == "CellDataElementOutput")
                        this.CellDataElementOutput = (DataElementOutputEnum)System.Enum.Parse(typeof(DataElementOutputEnum), subNode.InnerText);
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
            // This is the current Matrix, so the block below always walks this matrix's parts.
            Matrix matrix = this as Matrix;

            if (matrix != null)
            {
                // RowGrouping
                foreach (RowGrouping rowGrouping in matrix.RowGroupings)
                {
                    // For each dynamic row part, registers the Grouping, the single report item
                    // with its nested items, and the subtotal's TextBox, each only when present.
                    if (rowGrouping.DynamicRows != null)
                    {
                        if (rowGrouping.DynamicRows.Grouping != null)
                            dict.Add(rowGrouping.DynamicRows.Grouping.Name, rowGrouping.DynamicRows.Grouping);

                        // DynamicRows.ReportItem is null unless exactly one item is present, so a
                        // part with zero or several items contributes no item here.
                        if (rowGrouping.DynamicRows.ReportItem != null)
                        {
                            dict.Add(rowGrouping.DynamicRows.ReportItem.Name, rowGrouping.DynamicRows.ReportItem);
                            rowGrouping.DynamicRows.ReportItem.AddChildReportItems(dict);
                        }

                        if (rowGrouping.DynamicRows.Subtotal != null && rowGrouping.DynamicRows.Subtotal.TextBox != null)
                            dict.Add(rowGrouping.DynamicRows.Subtotal.TextBox.Name, rowGrouping.DynamicRows.Subtotal.TextBox);
                    }

                    if (rowGrouping.StaticRows != null)
                    {
                        // Every static row that has a report item registers it and its nested
                        // items.
                        foreach (StaticRow item in rowGrouping.StaticRows)
                        {
                            if (item.ReportItem != null)
                            {
                                dict.Add(item.ReportItem.Name, item.ReportItem);
                                item.ReportItem.AddChildReportItems(dict);
                            }
                        }
                    }
                }

                // Column
                foreach (ColumnGrouping columnGrouping in matrix.ColumnGroupings)
                {
                    // The column side follows the same steps as the row side: grouping, single
                    // report item with nested items, then subtotal TextBox.
                    if (columnGrouping.DynamicColumns != null)
                    {
                        if (columnGrouping.DynamicColumns.Grouping != null)
                            dict.Add(columnGrouping.DynamicColumns.Grouping.Name, columnGrouping.DynamicColumns.Grouping);

                        if (columnGrouping.DynamicColumns.ReportItem != null)
                        {
                            dict.Add(columnGrouping.DynamicColumns.ReportItem.Name, columnGrouping.DynamicColumns.ReportItem);
                            columnGrouping.DynamicColumns.ReportItem.AddChildReportItems(dict);
                        }

                        if (columnGrouping.DynamicColumns.Subtotal != null && columnGrouping.DynamicColumns.Subtotal.TextBox != null)
                            dict.Add(columnGrouping.DynamicColumns.Subtotal.TextBox.Name, columnGrouping.DynamicColumns.Subtotal.TextBox);
                    }

                    if (columnGrouping.StaticColumns != null)
                    {
                        // Static columns register their report items the same way static rows do.
                        foreach (StaticColumn item in columnGrouping.StaticColumns)
                        {
                            if (item.ReportItem != null)
                            {
                                dict.Add(item.ReportItem.Name, item.ReportItem);
                                item.ReportItem.AddChildReportItems(dict);
                            }
                        }
                    }
                }

                // corner
                if (matrix.Corner != null && matrix.Corner.ReportItem != null)
                {
                    // Corner.ReportItem also returns null unless the corner holds exactly one
                    // item.
                    dict.Add(matrix.Corner.ReportItem.Name, matrix.Corner.ReportItem);
                    matrix.Corner.ReportItem.AddChildReportItems(dict);
                }

                // row
                if (matrix.MatrixRows != null)
                {
                    // The cells come last, so the registration order is row groupings, column
                    // groupings, corner, then cells, each parent before its nested items.
                    foreach (MatrixRow item in matrix.MatrixRows)
                    {
                        if (item.MatrixCells != null)
                        {
                            // Only cells with a report item are registered; empty cells are
                            // skipped.
                            foreach (MatrixCell cell in item.MatrixCells)
                            {
                                if (cell.ReportItem != null)
                                {
                                    dict.Add(cell.ReportItem.Name, cell.ReportItem);
                                    cell.ReportItem.AddChildReportItems(dict);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Æ÷±¸¿¡ ´ëÇÑ Å©±â¸¦ Á¶Á¤ÇÕ´Ï´Ù.
        /// </summary>
        internal override void CorrectSize()
        {
            //¿ìÂÊÀ¸·Î¼­¿ì È®ÀåÇØ¹ö¸± °¡´É¼ºÀÌ ÀÖÀ¸¹Ç·Î Ã¹¹øÂ° ¿­ÀÇ ³ÐÀÌ¸¸ Æ÷±¸·Î Àâ´Â´Ù.
            double matrixColumnsWidth = 0;

            // Each width is converted to inches before summing, e.g. 1.5in + 1.5in gives 3.
            foreach (MatrixColumn col in matrixColumns)
                matrixColumnsWidth += CyraVex.Designer.Controls.Unit.Unit.ConvertTo(col.Width.Value, col.Width.Type, CyraVex.Designer.Controls.Unit.Unit.UnitType.Inch);

            // The summed column width is doubled at most once. The loop stops at the first
            // grouping whose dynamic part has a subtotal, so a second subtotal does not double it
            // again.
            foreach (ColumnGrouping colGroup in this.columnGroupings)
            {
                if (colGroup.DynamicColumns != null && colGroup.DynamicColumns.Subtotal != null)
                {
                    // For example, columns of 1in and 1.5in give 2.5; a subtotal makes that 5; one
                    // row grouping 1in wide then brings the final Width to 6in.
                    matrixColumnsWidth = matrixColumnsWidth * 2;
                    // Stops after the first match so that the doubling happens once.
                    break;
                }
            }

            //ÇàÀÇ µÎ²²¸¸Å­ »©ÁÜ
            foreach (RowGrouping rowGroup in rowGroupings)
                matrixColumnsWidth += CyraVex.Designer.Controls.Unit.Unit.ConvertTo(rowGroup.Width.Value, rowGroup.Width.Type, CyraVex.Designer.Controls.Unit.Unit.UnitType.Inch);

            // The total is in inches.
            Width = new CyraVex.Designer.Controls.Unit.Unit((float)matrixColumnsWidth, CyraVex.Designer.Controls.Unit.Unit.UnitType.Inch);

            ////////////////////////
            //¼¼·Î·Î±âÀÌ´Ô.
            double matrixRowsHeight = 0;

            // The height is the header heights plus the row heights, each converted to inches,
            // e.g. 0.25in + 0.5in + 0.5in gives 1.25.
            foreach (ColumnGrouping col in columnGroupings)
                matrixRowsHeight += CyraVex.Designer.Controls.Unit.Unit.ConvertTo(col.Height.Value, col.Height.Type, CyraVex.Designer.Controls.Unit.Unit.UnitType.Inch);

            // The row heights add after the header heights without any subtotal adjustment. Unlike
            // the width, the height is never doubled.
            foreach (MatrixRow row in matrixRows)
                matrixRowsHeight += CyraVex.Designer.Controls.Unit.Unit.ConvertTo(row.Height.Value, row.Height.Type, CyraVex.Designer.Controls.Unit.Unit.UnitType.Inch);

            // Height, like width, is kept in inches.
            Height = new CyraVex.Designer.Controls.Unit.Unit((float)matrixRowsHeight, CyraVex.Designer.Controls.Unit.Unit.UnitType.Inch);
        }
    }
}
