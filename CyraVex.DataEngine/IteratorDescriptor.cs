/*
 * Describes how one measure space is walked: its grouping columns in order, their directions,
 * optional detail sort columns and the cursor state that DataSpaceIterator advances. Construction
 * resolves the measure by name and maps each grouping column name to its position in that space.
 * Reset and MoveNext then fill ColumnLowerIndex and ColumnUpperIndex with the current group's
 * bounds in Space.Index.
 */
using System.CodeDom.Compiler;

namespace CyraVex.DataEngine
{
    #region DataSpaceIterator.cs

    // Measure space iterator object for help building with measure recordsets
    // single IteratorDescriptor represents one column order for one measure
    internal class IteratorDescriptor
    {
        internal readonly string Name;
        internal readonly string[] ColumnOrder;
        /// <summary>
        /// Direction per grouping depth; Reset copies these flags onto the columns before sorting.
        /// </summary>
        internal bool[] AscendingOrder;
        internal int[] ColumnSortOrder;
        internal ColumnBase[] ColumnSort;
        /// <summary>
        /// For each grouping depth, the [lower, upper) range of the current group in Space.Index,
        /// with depth 0 outermost.
        /// </summary>
        internal int[] ColumnLowerIndex;
        internal int[] ColumnUpperIndex;

        // Detail sorting
        internal int[] DetailSortOrder;
        internal bool[] DetailAscendingOrder;

        internal MeasureSpace Space;
        /// <summary>
        /// Number of the current group; -1 before the first step.
        /// </summary>
        internal int IteratorRow;
        /// <summary>
        /// Position in Space.Index where the next group starts, which is also the end of the
        /// current innermost group.
        /// </summary>
        internal int CurrentIndex;
        internal int UpperIndex;

        internal IteratorDescriptor(string name, string[] columns, DataSpace space)
        {
            this.Name = name;
            this.ColumnOrder = columns;
            this.AscendingOrder = new bool[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                AscendingOrder[i] = true;

            this.ColumnLowerIndex = new int[columns.Length];
            this.ColumnUpperIndex = new int[columns.Length];
            Init(space);
        }

        internal IteratorDescriptor(string name, string[] columns,
           bool[] ascendingOrder, DataSpace space)
        {
            this.Name = name;
            this.ColumnOrder = columns;
            this.AscendingOrder = new bool[columns.Length];

            // Copies only as many flags as both arrays hold. The remaining flags, or all of them
            // when ascendingOrder is null, stay false.
            int loopShot = columns.Length;
            if (ascendingOrder != null)
            {
                if (loopShot > ascendingOrder.Length)
                    loopShot = ascendingOrder.Length;

                for (int i = 0; i < loopShot; i++)
                    AscendingOrder[i] = ascendingOrder[i];
            }


            this.ColumnLowerIndex = new int[columns.Length];
            this.ColumnUpperIndex = new int[columns.Length];
            Init(space);
        }

        void Init(DataSpace space)
        {
            int spaceIndex = space.ConvertNameToIndex(Name);
            // With an unknown measure name, Space, ColumnSortOrder and ColumnSort are left null.
            if (spaceIndex < 0)
                return;


            this.Space = space.Measures[spaceIndex];

            if (this.ColumnSortOrder == null || this.ColumnSortOrder.Length != ColumnOrder.Length)
                this.ColumnSortOrder = new int[ColumnOrder.Length];

            if (this.ColumnSort == null || this.ColumnSort.Length != ColumnOrder.Length)
                this.ColumnSort = new ColumnBase[ColumnOrder.Length];

            for (int i = 0; i < ColumnOrder.Length; i++)
            {
                // A column name with no match falls back to column 0 of the space rather than
                // failing.
                this.ColumnSortOrder[i] = 0;
                for (int j = 0; j < Space.LoadedColumns; j++)
                {
                    if (Space.Columns[j].Name == ColumnOrder[i])
                    {
                        ColumnSortOrder[i] = j;
                        break;
                    }
                }

                ColumnSort[i] = Space.Columns[ColumnSortOrder[i]];
            }
        }

        internal void DetailSort(string[] columns, bool[] ascendingOrder)
        {
            // Clears any earlier detail sort first, so a null column list or a missing Space
            // leaves no detail sort.
            DetailSortOrder = null;
            if (Space == null)
                return;

            if (columns == null)
                return;

            DetailSortOrder = new int[columns.Length];
            DetailAscendingOrder = new bool[columns.Length];

            for (int i = 0; i < columns.Length; i++)
            {
                // A detail name with no match stays at column 0, and a missing direction stays
                // false.
                for (int j = 0; j < Space.LoadedColumns; j++)
                {
                    if (Space.Columns[j].Name == columns[i])
                    {
                        DetailSortOrder[i] = j;
                        break;
                    }
                }

                if (ascendingOrder != null && i < ascendingOrder.Length)
                    DetailAscendingOrder[i] = ascendingOrder[i];                    
            }
        }        
    }

    #endregion
}
