/*
 * Keeps one undo step for a column of a measure space. The constructor turns each position of the
 * measure's Index range into a physical row number. For each of those rows it copies the value out
 * of every data array the column has. Swap then exchanges the stored values with the live ones at
 * the same rows. Each call of Swap reverses the one before it.
 */
using System;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// One data-entry undo step: the values of a column in the rows Index[rowStart..rowStop) of
    /// its measure space, taken before an edit. Swap exchanges them with the column's current
    /// values, so the same step serves undo and redo.
    /// </summary>
    internal class DataManager
    {
        readonly ColumnBase column;
        /// <summary>
        /// Physical row numbers, resolved through Index when the step is taken, so a later
        /// reordering of Index does not change which rows Swap touches.
        /// </summary>
        readonly int[] rows;
        /// <summary>
        /// Only the data arrays the column had at construction get a copy; Swap walks the same ones
        /// and ignores arrays added later.
        /// </summary>
        readonly int[] integerData;
        readonly doubleType[] doubleData;
        readonly decimalType[] decimalData;
        readonly string[] stringData;

        public DataManager(ColumnBase column, int rowStart, int rowStop)
        {
            this.column = column;
            // The column's space must be a MeasureSpace; the cast throws for any other space.
            int[] index = ((MeasureSpace)column.Space).Index;
            // A stop at or before the start gives an empty step whose Swap does nothing: rowStart
            // 5 and rowStop 3 give zero rows.
            rows = new int[Math.Max(0, rowStop - rowStart)];
            if (column.integerData != null) integerData = new int[rows.Length];
            if (column.doubleData != null) doubleData = new doubleType[rows.Length];
            if (column.decimalData != null) decimalData = new decimalType[rows.Length];
            if (column.stringData != null) stringData = new string[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                int row = rows[i] = index[rowStart + i];
                if (integerData != null) integerData[i] = column.integerData[row];
                if (doubleData != null) doubleData[i] = column.doubleData[row];
                if (decimalData != null) decimalData[i] = column.decimalData[row];
                if (stringData != null) stringData[i] = column.stringData[row];
            }
        }

        public void Swap()
        {
            for (int i = 0; i < rows.Length; i++)
            {
                int row = rows[i];
                // Three-way exchange per row: the live value goes to v, the stored value goes to
                // live, and v goes to the store. After it, the store holds what was live.
                if (integerData != null) { int v = column.integerData[row]; column.integerData[row] = integerData[i]; integerData[i] = v; }
                if (doubleData != null) { doubleType v = column.doubleData[row]; column.doubleData[row] = doubleData[i]; doubleData[i] = v; }
                if (decimalData != null) { decimalType v = column.decimalData[row]; column.decimalData[row] = decimalData[i]; decimalData[i] = v; }
                if (stringData != null) { string v = column.stringData[row]; column.stringData[row] = stringData[i]; stringData[i] = v; }
            }
        }
    }
}
