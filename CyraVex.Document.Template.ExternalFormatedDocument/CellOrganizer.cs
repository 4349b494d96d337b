/*
 * Lays out the fields of an external space as a grid of columns and rows, where one grid cell can
 * hold several fields stacked in inner rows. The constructor runs the steps in a fixed order.
 * First, fields with no column order get one after all ordered fields. Next, fields of positive
 * width are grouped by column order, and row and column orders are compacted to zero-based
 * indexes. Finally, each column is split into row cells and each cell computes its inner layout.
 * The steps write back into the same field objects, overwriting ColOrder, RowOrder, CellColl,
 * CellRow and Width with grid positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyraVex.DataEngine;
using CyraVex;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    internal class CellOrganizer
    {
        /// <summary>
        /// Number of distinct row orders among the laid-out fields; it is also the length of every
        /// column's Rows array.
        /// </summary>
        private int rowSize;
        /// <summary>
        /// True when at least one cell holds more than one field.
        /// </summary>
        private bool complexCells;
        /// <summary>
        /// Columns in ascending original column order, so the column at index i has Order i.
        /// </summary>
        private List<Column> columnCells;

        internal CellOrganizer(ExternalSpace space)
        {
            HashSet<int> cellRows = new HashSet<int>();
            Dictionary<int, Column> cellColumns = new Dictionary<int, Column>();
            
            List<ExternalField> fields = space.Fields.ToList();
            // A ColOrder of -1 marks a field with no column, and 99999 + i places it after any
            // ordered column while keeping list order; the field at index 2, for example, gets
            // 100001. ExternalField.WriteToXml writes only orders below 99999, so these values are
            // not saved.
            for (int i = 0; i < fields.Count; i++)
                if (fields[i].ColOrder == -1)
                    fields[i].ColOrder = 99999 + i;
            
            foreach (ExternalField field in fields)
                AddField(field, cellRows, cellColumns);

            // Renumbering must come first, because SplitToRows indexes its array by RowOrder,
            // which is only below rowSize after the row mapping has been applied.
            Organize(cellRows, cellColumns);
            Organize();
        }

        internal Column this[int index]
        {
            get { return columnCells[index]; }
        }

        internal List<Column> Cells { get { return columnCells; } }
        internal int RowCount { get { return rowSize; } }
        internal bool HasComplexCells { get { return complexCells; } }

        private void AddField(ExternalField field, HashSet<int> cellRows, Dictionary<int, Column> cellColumns)
        {
            // Width is -1 when the XML attribute is missing; such fields and zero-width ones join
            // no row or column and keep their original orders.
            if (field.Width <= 0)
                return;

            if (!cellRows.Contains(field.RowOrder))
                cellRows.Add(field.RowOrder);

            Column column;
            // One Column per distinct column order; fields that share an order end up in the same
            // column, possibly in the same row cell.
            if (!cellColumns.TryGetValue(field.ColOrder, out column))
                cellColumns.Add(field.ColOrder, column = new Column(field.ColOrder));

            column.AddField(field);
        }

        private void Organize(HashSet<int> cellRows, Dictionary<int, Column> cellColumns)
        {
            // Row orders are mapped to their rank; for example, orders {5, 2, 9} become 2→0, 5→1,
            // 9→2, and rowSize becomes 3.
            List<int> realRowOrders = new List<int>(cellRows);
            realRowOrders.Sort();

            Dictionary<int, int> rowMapper = new Dictionary<int, int>();
            for (int i = 0; i < realRowOrders.Count; i++)
                rowMapper.Add(realRowOrders[i], i);

            // Column orders are sorted the same way, so gaps disappear: orders 3, 10 and 100000
            // become 0, 1 and 2.
            List<int> newColumnOrders = new List<int>(cellColumns.Count);
            foreach (Column c in cellColumns.Values)
                newColumnOrders.Add(c.Order);
            newColumnOrders.Sort();

            columnCells = new List<Column>(newColumnOrders.Count);
            for (int i = 0; i < newColumnOrders.Count; i++)
            {
                Column column = cellColumns[newColumnOrders[i]];
                column.ChangeOrder(i, rowMapper);
                columnCells.Add(column);
            }

            rowSize = realRowOrders.Count;
        }

        private void Organize()
        {
            foreach (Column column in columnCells)
                column.SplitToRows(rowSize);

            // The flag is OR-ed across all columns and never reset here, so one multi-field cell
            // anywhere is enough to set it.
            foreach (Column column in columnCells)
                complexCells |= column.Organize();
        }

        internal class Column
        {
            internal int Order;
            /// <summary>
            /// Width of the widest cell in this column, computed by Organize from the inner layout
            /// of each cell.
            /// </summary>
            internal int CellWidth;

            private List<ExternalField> listFields;
            private Cell[] rows;

            internal Column(int order)
            {
                Order = order;
                listFields = new List<ExternalField>();
            }

            /// <summary>
            /// Returns null before SplitToRows has run, or when no field of this column sits in the
            /// given row.
            /// </summary>
            internal List<ExternalField> this[int index]
            {
                get 
                { 
                    if (rows == null)
                        return null;
                    if (rows[index] == null) 
                        return null; 
                    return rows[index].innerRows; 
                }
            }

            internal Cell[] Rows
            {
                get { return rows; }
            }

            internal void AddField(ExternalField field)
            {
                listFields.Add(field);
            }

            /// <summary>
            /// Must run before SplitToRows, which drops the field list; every RowOrder here was
            /// recorded by AddField, so the mapper always has the key.
            /// </summary>
            internal void ChangeOrder(int newOrder, Dictionary<int, int> rowMapper)
            {
                Order = newOrder;

                foreach (ExternalField field in listFields)
                {
                    field.ColOrder = newOrder;
                    field.RowOrder = rowMapper[field.RowOrder];
                }
            }

            /// <summary>
            /// rowCount must exceed every RowOrder, which holds after ChangeOrder; fields keep
            /// their list order inside a cell, and afterwards the column accepts no more fields.
            /// </summary>
            internal void SplitToRows(int rowCount)
            {
                rows = new Cell[rowCount];
                for (int i = 0; i < listFields.Count; i++)
                {
                    int row = listFields[i].RowOrder;
                    if (rows[row] == null)
                        rows[row] = new Cell();
                    rows[row].AddField(listFields[i]);
                }
                listFields.Clear();
                listFields = null;
            }

            /// <summary>
            /// Needs SplitToRows to have run; returns true when any cell in the column holds more
            /// than one field.
            /// </summary>
            internal bool Organize()
            {
                bool complex = false;
                CellWidth = 0;

                for (int i = 0; i < rows.Length; i++)
                    if (rows[i] != null)
                    {
                        int width = rows[i].Organize();
                        if (width > CellWidth)
                            CellWidth = width;
                        complex |= rows[i].innerRows.Count > 1;
                    }

                return complex;
            }

            /// <summary>
            /// Replaces the contents of each occupied cell with one new blank field, so the grid
            /// shape stays while the data goes; empty rows stay null and CellWidth is not changed.
            /// </summary>
            internal void Reset()
            {
                for (int i = 0; i < rows.Length; i++)
                    if (rows[i] != null)
                    {
                        rows[i].innerRows.Clear();
                        rows[i].AddField(new ExternalField());
                    }
            }
        }

        /// <summary>
        /// One grid cell; its fields form inner rows by CellRow, and within a row they sit side by
        /// side by CellColl.
        /// </summary>
        internal class Cell
        {
            internal List<ExternalField> innerRows;

            internal Cell()
            {
                innerRows = new List<ExternalField>();
            }

            internal void AddField(ExternalField field)
            {
                innerRows.Add(field);
            }

            internal int Organize()
            {
            // Заменить случайный Сell на максималный.
                int maxCell = 0;
                // maxCell starts at 0, so when no field has a non-negative CellColl the numbering
                // below starts at 1.
                foreach (ExternalField f in innerRows)
                    if (f.CellColl > maxCell)
                        maxCell = f.CellColl;

                // Fields without a position are numbered after the highest one in list order; for
                // example, values 2, -1 and -1 become 2, 3 and 4.
                foreach (ExternalField f in innerRows)
                    if (f.CellColl < 0)
                        f.CellColl = ++maxCell;

                // The sort puts fields in reading order, first by inner row and then by position,
                // which the layout pass depends on.
                innerRows.Sort(CompareFields);

                int width = 0;
                int cellRow = -1;
                int cellCol = 0;
                int currRow = 0;
                int prevRow = 0;

                // CellColl becomes a running x offset and CellRow a y offset, where each inner row
                // moves down by the Height of its first field. For example, A(row 0, w 2), B(row
                // 0, w 1) and C(row 1, w 1, h 2) end at A(0,0), B(2,0), C(0,1) with width 3.
                foreach (ExternalField f in innerRows)
                {
                    if (f.CellRow != cellRow)
                    {
                        cellRow = f.CellRow;
                        prevRow = currRow;
                        currRow += f.Height;
                        cellCol = 0;
                    }
                    f.CellColl = cellCol;
                    f.CellRow = prevRow;
                    cellCol += f.Width;

                    if (cellCol > width)
                        width = cellCol;
                }

                // The last field of each inner row is stretched to the full cell width; in the
                // example above, B keeps width 1 (3 - 2) and C grows to 3.
                for (int i = 0; i < innerRows.Count; i++)
                {
                    ExternalField f = innerRows[i];

                    if (i + 1 >= innerRows.Count || f.CellRow != innerRows[i + 1].CellRow)
                        f.Width = width - f.CellColl;
                }

                return width;
            }

            /// <summary>
            /// Orders by inner row first, then by position within the row.
            /// </summary>
            private int CompareFields(ExternalField a, ExternalField b)
            {
                int res = a.CellRow - b.CellRow;
                if (res == 0)
                    res = a.CellColl - b.CellColl;
                return res;
            }
        }
    }
}
