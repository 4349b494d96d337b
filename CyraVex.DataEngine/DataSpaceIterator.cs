/*
 * Walks the measure spaces of a DataSpace grouped by the distinct runs of chosen columns, one
 * group per step, and answers value and aggregate queries for the current group. Callers register
 * measures with Add, optionally add DetailSortOrder and AddExternalAggregationColumns, and then
 * enumerate with foreach. GetEnumerator calls Reset, which clears column caches, rebuilds the
 * generated formula class if needed and sorts each measure's row index by its grouping columns.
 * MoveNext then narrows a nested [lower, upper) range for each grouping depth, and the Get methods
 * read those ranges. The iterator is its own enumerator, so only one enumeration runs at a time.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;
using System.Linq;


namespace CyraVex.DataEngine
{
    /// <summary>
    /// Iterator class for DataSpace
    /// </summary>
    public class DataSpaceIterator : IEnumerator, IEnumerable
    {
        /// <summary>
        /// Sentinel depths used by GetString: -1 aggregates over the enabled rows and -2 over all
        /// loaded rows.
        /// </summary>
        public const int TOTAL_POINTED_COLUMN = -1;
        public const int TOTAL_ALL_POINTED_COLUMN = -2;

        DataSpace dataSpace;
        /// <summary>
        /// Registered measure orders. Entry 0 alone decides when MoveNext ends, and most Get
        /// methods read only from it.
        /// </summary>
        List<IteratorDescriptor> spaceOrder = new List<IteratorDescriptor>();
        /// <summary>
        /// The generated formula evaluator built by CompileFunctions. It is null until a build
        /// succeeds and after a build fails.
        /// </summary>
        DataSpaceDynamicCalculation dynamicCalculation;

        /// <summary>
        /// Initializes iterator class
        /// </summary>
        /// <param name="dataSpace">Associated dataspace, if null, iterator must be intialialized from owning
        /// buidling class.</param>
        internal DataSpaceIterator(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
        }

        // Clears iterator order
        public void Clear()
        {
            spaceOrder.Clear();
        }

        // Adds measure space interation order
        public void Add(string name, string[] columns)
        {
            // The descriptor resolves the measure and column names against dataSpace at once, so
            // dataSpace must be set before Add is called.
            IteratorDescriptor spaceOrderdescriptor = new IteratorDescriptor(name, columns, dataSpace);
            spaceOrder.Add(spaceOrderdescriptor);
        }

        // Adds measure space interation order
        public void Add(string name, string[] columns, bool[] ascendingOrder)
        {
            // Measures added with this overload default any missing direction flag to false,
            // whereas the two-argument overload sets every flag to true.
            IteratorDescriptor spaceOrderdescriptor = new IteratorDescriptor(name, columns, ascendingOrder, dataSpace);
            spaceOrder.Add(spaceOrderdescriptor);
        }

        /// <summary>
        /// Add detail sorting to first measure space
        /// </summary>
        public void DetailSortOrder(string[] columns)
        {
            // Does nothing until at least one measure has been added.
            if (spaceOrder.Count > 0)
                DetailSortOrder(spaceOrder[0].Name, columns, null);
        }

        /// <summary>
        /// Add detail sorting to first measure space
        /// </summary>
        public void DetailSortOrder(string[] columns, bool[] ascendingOrder)
        {
            if (spaceOrder.Count > 0)
                DetailSortOrder(spaceOrder[0].Name, columns, ascendingOrder);
        }

        /// <summary>
        /// Add detail sorting to given measure space
        /// </summary>
        /// <param name="name">Measure space name</param>
        /// <param name="columns">Column to be sorted (sorted group)</param>
        /// <param name="ascendingOrder">Sort order for each column</param>
        public void DetailSortOrder(string name, string[] columns, bool[] ascendingOrder)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
            {
                // Every descriptor with a matching name receives the detail sort. An unknown name
                // changes nothing.
                if (descriptor.Name == name)
                   descriptor.DetailSort(columns, ascendingOrder);
            }
        }

        /// <summary>
        /// Indexes of the formula columns that are compiled into the generated calculation class.
        /// </summary>
        List<int> propagatedColumns = new List<int>();

        /// <summary>
        /// Indicates columns witch will be used to aggregation for external compute
        /// </summary>
        public void AddExternalAggregationColumns(string[] columns)
        {
            // Replaces the previous list rather than adding to it. With a null dataSpace the list
            // stays empty.
            propagatedColumns.Clear();

            if (dataSpace == null)
                return;

            foreach(string s in columns)
            {
                int i = dataSpace.ConvertNameToIndex(s);
                if (i < 0)
                    continue;

                ColumnBase column = dataSpace.Columns[i];
                ColumnBase.ColumnType type = column.DataType;
                // Keeps only double or decimal columns that have a formula. Unknown names and all
                // other columns are skipped without an error.
                if(type != ColumnBase.ColumnType.type_Double && type != ColumnBase.ColumnType.type_Decimal)
                        continue;                

                if (column.Formula == null)
                    continue;


                propagatedColumns.Add(i);
            }
        }


        /// <summary>
        /// Induvidual iteration depths
        /// </summary>
        public int IterationDepth;

        /// <summary>
        /// Returns iterable measures
        /// </summary>
        public string[] IterableMeasures()
        {
            string[] ret = new string[spaceOrder.Count];
            for (int i = 0; i < spaceOrder.Count; i++)
                ret[i] = spaceOrder[i].Name;

            return ret;
        }

        /// <summary>
        /// Return column order based on measure name
        /// </summary>
        public string[] IterableColumnOrder(string measureName)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
                if (descriptor.Name == measureName)
                    return descriptor.ColumnOrder;

            return null;
        }

        #region IEnumerator Members

        /// <summary>
        /// Resets before returning itself, so every foreach starts again from the first group.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            Reset();
            return this;
        }

        /// <summary>
        /// Current is the iterator itself. Callers read the data of the current group through its
        /// Get methods.
        /// </summary>
        object IEnumerator.Current
        {
            get { return this; }
        }

        public DataSpaceIterator Current
        {
            get { return this; }
        }

        public void Reset()
        {
            if (dataSpace == null)
                return;

            // Clears each column's cache so that aggregates reflect data changed since the last
            // pass.
            for (int i = 0; i < dataSpace.LoadedColumns; i++)
                dataSpace.Columns[i].ClearCache();

            // Recompiles the generated class only when the set of propagated columns has changed.
            // The result is ignored, so a failed build simply leaves no external aggregation.
            CompileFunctions();

            foreach (IteratorDescriptor descriptor in spaceOrder)
            {
                // Each measure starts before its first group, with IteratorRow -1 and CurrentIndex
                // 0, and covers only its enabled rows.
                descriptor.IteratorRow = -1;
                descriptor.CurrentIndex = 0;
                descriptor.UpperIndex = descriptor.Space.EnabledRows;
                for (int i = 0; i < descriptor.ColumnSortOrder.Length; i++)
                {
                    // Zeroed ranges make the first MoveNext open a new group at every depth,
                    // because the cursor is then at each range's end.
                    descriptor.ColumnLowerIndex[i] = 0;
                    descriptor.ColumnUpperIndex[i] = 0;
                    descriptor.ColumnSort[i].ascendingOrder = descriptor.AscendingOrder[i];
                }

                // Detail order is located after regular columns
                int[] sortOrder = descriptor.ColumnSortOrder;
                // Detail columns are appended after the grouping keys. Example: grouping columns
                // {3,5} with detail column {7} give sort keys {3,5,7}. The detail directions are
                // set on the space's column objects themselves.
                if (descriptor.DetailSortOrder != null)
                {
                    sortOrder = new int[descriptor.ColumnSortOrder.Length +
                                        descriptor.DetailSortOrder.Length]; 
                    for (int i = 0; i < descriptor.ColumnSortOrder.Length; i++)
                        sortOrder[i] = descriptor.ColumnSortOrder[i];

                    for (int i = 0; i < descriptor.DetailSortOrder.Length; i++)
                    {
                        sortOrder[descriptor.ColumnSortOrder.Length + i] 
                            = descriptor.DetailSortOrder[i];

                        descriptor.Space.Columns[descriptor.DetailSortOrder[i]].ascendingOrder 
                            = descriptor.DetailAscendingOrder[i];
                    }
                }

                // Sorts the Index permutation in place over rows 0 to EnabledRows-1 and leaves any
                // later entries untouched.
                if (sortOrder.Length > 0)
                    descriptor.Space.SortUsingDirectionOrder(sortOrder, 0, 0,
                        descriptor.Space.EnabledRows-1, descriptor.Space.Index);
             }
        }

        public bool MoveNext()
        {
            if (dataSpace == null)
                return false;

            // Only the first measure decides when iteration ends; the other measures advance
            // alongside it.
            if (spaceOrder[0].UpperIndex <= spaceOrder[0].CurrentIndex)
            {
                spaceOrder[0].IteratorRow = -1;
                return false;
            }

            // IterationDepth ends up as the outermost depth at which a new group opened during
            // this step.
            IterationDepth = -1;
            foreach (IteratorDescriptor descriptor in spaceOrder)
            {
                int sequenceLowerIndex = descriptor.CurrentIndex;
                int sequenceUpperIndex = descriptor.UpperIndex;

                for (int i = 0; i < descriptor.ColumnSortOrder.Length; i++)
                {
                    // A depth needs a new group once the cursor reaches that depth's upper bound.
                    // GetSequence is searched from oldUpper only up to the last row of the
                    // enclosing range. Example: if depth 0 returns 2 and depth 1 returns 1 from
                    // row 0, the step yields [0,2) and [0,1) and CurrentIndex becomes 1. The next
                    // step keeps depth 0, reopens only depth 1 from row 1 and sets IterationDepth
                    // to 1.
                    if (sequenceLowerIndex >= descriptor.ColumnUpperIndex[i])
                    {
                        int oldUpper = descriptor.ColumnUpperIndex[i];
                        descriptor.ColumnLowerIndex[i] = oldUpper;
                        descriptor.ColumnUpperIndex[i] = descriptor.ColumnSort[i].GetSequence(oldUpper,
                            sequenceUpperIndex - 1, descriptor.Space.Index);
                        if (IterationDepth == -1)
                            IterationDepth = i;
                    }

                    // Each inner depth is bounded by the range just fixed for the depth outside
                    // it.
                    sequenceUpperIndex = descriptor.ColumnUpperIndex[i];
                }

                // The cursor jumps to the end of the innermost group, so each step yields exactly
                // one innermost group.
                descriptor.CurrentIndex = sequenceUpperIndex;
                descriptor.IteratorRow++;
            }
            return true;
        }

        /// <summary>
        /// Replays the grouping walk on the first measure alone, stopping early when the data runs
        /// out, and then calls MoveNext so that the target group becomes current. Returns the
        /// number of groups skipped, which is less than iteratorRow when the data has fewer groups.
        /// Example: MoveTo(3) skips groups 0 to 2, and the final MoveNext makes group 3 current.
        /// </summary>
        public int MoveTo(int iteratorRow)
        {
            if (dataSpace == null)
                return -1;

            IteratorDescriptor descriptor;
            descriptor = spaceOrder[0];

            descriptor.CurrentIndex = 0;
            for (int i = 0; i < descriptor.ColumnSortOrder.Length; i++)
                descriptor.ColumnLowerIndex[i] = descriptor.ColumnUpperIndex[i] = 0;

            int j;
            for (j = 0; j < iteratorRow; j++)
            {
                int sequenceLowerIndex = descriptor.CurrentIndex;
                int sequenceUpperIndex = descriptor.UpperIndex;

                if (sequenceUpperIndex <= sequenceLowerIndex)
                    break;

                for (int i = 0; i < descriptor.ColumnSortOrder.Length; i++)
                {
                    if (sequenceLowerIndex >= descriptor.ColumnUpperIndex[i])
                    {
                        int oldUpper = descriptor.ColumnUpperIndex[i];
                        descriptor.ColumnLowerIndex[i] = oldUpper;
                        descriptor.ColumnUpperIndex[i] = descriptor.ColumnSort[i].GetSequence(oldUpper,
                            sequenceUpperIndex - 1, descriptor.Space.Index);
                    }

                    sequenceUpperIndex = descriptor.ColumnUpperIndex[i];
                }

                descriptor.CurrentIndex = sequenceUpperIndex;
            }
            // Set one below j so that the MoveNext call below raises IteratorRow to j.
            descriptor.IteratorRow = j - 1;
            MoveNext();
            return j; //number of row next of zero;
        }

        #endregion

        /// <summary>
        /// Zero-based number of the current group of the first measure. It is -1 before the first
        /// step and again after the end.
        /// </summary>
        public int IteratorRow
        {
            get { return spaceOrder[0].IteratorRow; }
        }

        // Returns CURRENT element (logical dimension element name) data from any
        // moving pointer (measure space order, element) 
        public string GetElementName(string columnName)
        {
            // Searches the grouping columns of every measure, and the first matching name wins.
            // The value comes from Space.Index[CurrentIndex - 1], the last row of the current
            // innermost group, so a successful MoveNext must come first.
            foreach (IteratorDescriptor sod in spaceOrder)
            {
                for (int i = 0; i < sod.ColumnOrder.Length; i++)
                {
                    if (sod.ColumnOrder[i] == columnName)
                    {
                        ColumnBase column = sod.ColumnSort[i];
                        int index = sod.Space.Index[sod.CurrentIndex - 1];

                        switch (column.DataType)
                        {
                            case ColumnBase.ColumnType.type_Int32:
                                // Int32 grouping columns store element numbers into the
                                // DimensionSpace held by ReferenceSpace, and the caption is read
                                // at that number.
                                int id = column.integerData[index];
                                DimensionSpace space = column.ReferenceSpace as DimensionSpace;
                                return space.Caption[id];

                            case ColumnBase.ColumnType.type_String:
                                return column.stringData[index];

                            case ColumnBase.ColumnType.type_Double:
                                return column.doubleData[index].ToString();

                            case ColumnBase.ColumnType.type_Decimal:
                                return column.decimalData[index].ToString();

                            default:
                                return null;
                        }
                    }
                }
            }

            return null;
        }

        // Get element of the current pointer in column sort
        public string GetElementName(int measureOdrer, int columnOrder)
        {
           // The same lookup by position: measureOdrer selects the registered measure and
           // columnOrder selects its grouping depth.
           IteratorDescriptor descriptor = spaceOrder[measureOdrer];
            ColumnBase column = descriptor.ColumnSort[columnOrder];
            int index = descriptor.Space.Index[descriptor.CurrentIndex - 1];

            switch (column.DataType)
            {
                case ColumnBase.ColumnType.type_Int32:
                    int id = column.integerData[index];
                    DimensionSpace space = column.ReferenceSpace as DimensionSpace;
                    return space.Caption[id];

                case ColumnBase.ColumnType.type_String:
                    return column.stringData[index];

                case ColumnBase.ColumnType.type_Double:
                    return column.doubleData[index].ToString();

                case ColumnBase.ColumnType.type_Decimal:
                    return column.decimalData[index].ToString();

                default:
                    return null;
            }
        }

        // Returns CURRENT element DIMENSION ID
        public int GetElementId(string columnName)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
            {
                for (int i = 0; i < descriptor.ColumnOrder.Length; i++)
                {
                    if (descriptor.ColumnOrder[i] == columnName)
                    {
                        ColumnBase column = descriptor.ColumnSort[i];
                        if (column.DataType == ColumnBase.ColumnType.type_Int32)
                        {
                            // Maps the row's element number through the dimension's ID table. A
                            // non-Int32 column returns -1, and an unmatched name also returns -1.
                            int index = column.integerData[descriptor.Space.Index[descriptor.CurrentIndex - 1]];
                            DimensionSpace space = column.ReferenceSpace as DimensionSpace;
                            return space.ID[index];
                        }
                        else
                            return -1;
                    }
                }
            }

            return -1;
        }
        
        
        //String ID for String dimension
        public string GetElementIdStr(string columnName)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
            {
                for (int i = 0; i < descriptor.ColumnOrder.Length; i++)
                {
                    if (descriptor.ColumnOrder[i] == columnName)
                    {
                        ColumnBase column = descriptor.ColumnSort[i];
                        if (column.DataType == ColumnBase.ColumnType.type_Int32)
                        {
                            // Same as GetElementId, but reads the string ID table and returns null
                            // for non-Int32 columns or unmatched names.
                            int index = column.integerData[descriptor.Space.Index[descriptor.CurrentIndex - 1]];
                            DimensionSpace space = column.ReferenceSpace as DimensionSpace;
                            return space.IDStr[index];
                        }
                        else
                            return null;
                    }
                }
            }

            return null;
        }

        // Returns CURRENT element DIMENSION DESCRIPTIOR NUMBER
        public int GetElementNumber(string columnName)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
            {
                for (int i = 0; i < descriptor.ColumnOrder.Length; i++)
                {
                    if (descriptor.ColumnOrder[i] == columnName)
                    {
                        ColumnBase column = descriptor.ColumnSort[i];
                        // Returns the raw element number stored in the row, without mapping it
                        // through the dimension.
                        return column.DataType == ColumnBase.ColumnType.type_Int32 ?
                            column.integerData[descriptor.Space.Index[descriptor.CurrentIndex - 1]] :
                            -1;
                    }
                }
            }

            return -1;
        }

        // Gets an element number from the given iteration depth in a current pointer
        public int GetElementNumber(int iterationDepth)
        {
            // Always uses the first measure. iterationDepth must be a valid grouping depth of that
            // measure.
            IteratorDescriptor descriptor = spaceOrder[0];
            ColumnBase column = descriptor.ColumnSort[iterationDepth];
            return column.DataType == ColumnBase.ColumnType.type_Int32 ?
                column.integerData[descriptor.Space.Index[descriptor.CurrentIndex - 1]] : -1;
        }

        // Returns element level 
        public int GetElementLevel(int iterationDepth)
        {
            IteratorDescriptor descriptor = spaceOrder[0];
            ColumnBase column = descriptor.ColumnSort[iterationDepth];
            if (column.DataType == ColumnBase.ColumnType.type_Int32)
            {
                int elementIndex = column.integerData[descriptor.Space.Index[descriptor.CurrentIndex - 1]];
                DimensionSpace space = column.ReferenceSpace as DimensionSpace;
                // The level comes from the referenced dimension, and -1 is returned when the
                // column references none.
                return space != null ? space.Level(elementIndex) : -1;
            }

            return -1;
        }

        /// <summary>
        /// Get sum of given measure from current pointer
        /// </summary>
        /// <param name="columnName">Measure space sum</param>
        /// <param name="aggregation">Aggregation type</param>
        /// <param name="pointedColumn">Measure column witch row interation we refere</param>
        /// <returns>aggregated value</returns>
        public double GetDouble(string columnName, AggregateFunction aggregation, string pointedColumn)
        {
            // Aggregates a column of the data space over a row range of the first measure's Index.
            // A pointedColumn of exactly five characters starting with TOTAL (in any case) covers
            // the enabled rows, and a longer TOTAL-prefixed name covers all loaded rows. Any other
            // value must name a grouping column, and the current group at that depth is used. An
            // unknown column, a null pointedColumn or an unmatched name returns NaN.
            int index = dataSpace.ConvertNameToIndex(columnName);
            if (index >= 0 && pointedColumn != null)
            {
                IteratorDescriptor descriptor = spaceOrder[0];

                ColumnBase column = dataSpace.Columns[index];
                {
                    if (pointedColumn.StartsWith("TOTAL", StringComparison.OrdinalIgnoreCase))
                    {
                        MeasureSpace measureSpace = descriptor.Space;
                        // Example: "Total" uses EnabledRows, while "TOTAL_ALL" uses LoadedRows.
                        int maxIndex = pointedColumn.Length == 5 ? measureSpace.EnabledRows : measureSpace.LoadedRows;                        

                        // When no generated class exists, ExternalAggregation is passed on to the
                        // column's own Aggregate.
                        if (dynamicCalculation != null && aggregation == AggregateFunction.ExternalAggregation)
                            return dynamicCalculation.Compute(descriptor.Space.Index, 0, maxIndex, index);

                        return column.Aggregate(descriptor.Space.Index, 0,
                            maxIndex, aggregation);
                    }

                    for (int i = 0; i < descriptor.ColumnOrder.Length; i++)
                    {
                        if (descriptor.ColumnOrder[i] == pointedColumn)
                        {
                            if (dynamicCalculation != null && aggregation == AggregateFunction.ExternalAggregation)
                                return dynamicCalculation.Compute(descriptor.Space.Index,
                                    descriptor.ColumnLowerIndex[i], descriptor.ColumnUpperIndex[i], index);

                            return column.Aggregate(descriptor.Space.Index, descriptor.ColumnLowerIndex[i],
                                descriptor.ColumnUpperIndex[i], aggregation);
                        }
                    }
                }
            }

            return Double.NaN;
        }

        /// <summary>
        /// pointedIndex is a grouping depth of the first measure. Neither it nor columnName is
        /// checked here, so both must be valid.
        /// </summary>
        public double GetDouble(string columnName, AggregateFunction aggregation, int pointedIndex)
        {
            IteratorDescriptor descriptor = spaceOrder[0];
            int index = dataSpace.ConvertNameToIndex(columnName);
            ColumnBase column = dataSpace.Columns[index];

            if (dynamicCalculation != null && aggregation == AggregateFunction.ExternalAggregation)
                return dynamicCalculation.Compute(descriptor.Space.Index,
                    descriptor.ColumnLowerIndex[pointedIndex], descriptor.ColumnUpperIndex[pointedIndex], index);

            return column.Aggregate(descriptor.Space.Index, descriptor.ColumnLowerIndex[pointedIndex],
                descriptor.ColumnUpperIndex[pointedIndex], aggregation);
        }

        // Returns CURRENT element in specific pointer STRING value
        public string GetString(string columnName, int pointedIndex)
        {
            // Returns the string only when the group at depth pointedIndex holds exactly one row.
            // Example: the range [4,5) reads the row at Index[4], while [4,6) returns an empty
            // string.
            IteratorDescriptor descriptor = spaceOrder[0];
            int index = descriptor.ColumnLowerIndex[pointedIndex];

            // return element only if it is aggregated to one value
            if (index == descriptor.ColumnUpperIndex[pointedIndex] - 1)
            {
                int cnameIndex = dataSpace.ConvertNameToIndex(columnName);
                if (cnameIndex < 0)
                    return string.Empty;

                ColumnBase column = dataSpace.Columns[cnameIndex];
                index = descriptor.Space.Index[index];
                return column.stringData[index];
            }

            return string.Empty;
        }

        // return String value from current pointer and specific column order
        public string GetString(string columnName, AggregateFunction aggregation, string pointedColumn)
        {
            // TOTAL names map to the sentinels: exactly five characters maps to
            // TOTAL_POINTED_COLUMN and longer names map to TOTAL_ALL_POINTED_COLUMN. Any other
            // name is turned into its grouping depth, and an unmatched name returns an empty
            // string.
            if (pointedColumn.StartsWith("TOTAL", StringComparison.OrdinalIgnoreCase))
                return GetString(columnName, aggregation, 
                    pointedColumn.Length == 5 ? TOTAL_POINTED_COLUMN : TOTAL_ALL_POINTED_COLUMN);

            IteratorDescriptor descriptor = spaceOrder[0];
            for (int i = 0; i < descriptor.ColumnOrder.Length; i++)
            {
                if (descriptor.ColumnOrder[i] == pointedColumn)
                    return GetString(columnName, aggregation, i);
            }

            return string.Empty;
        }

        public string GetString(string columnName, AggregateFunction aggregation, int pointedIndex)
        {
            IteratorDescriptor descriptor = spaceOrder[0];

            int index = dataSpace.ConvertNameToIndex(columnName);
            if (index >= 0)
            {
                MeasureSpace measureSpace = descriptor.Space;

                ColumnBase column = dataSpace.Columns[index];
                {  
                    // A negative pointedIndex is a sentinel: the range starts at 0 and ends at
                    // EnabledRows for -1, or at LoadedRows for any other negative value.
                    int lowerBound = pointedIndex >= 0 ? descriptor.ColumnLowerIndex[pointedIndex] : 0;
                    int upperBound =pointedIndex >= 0 ? descriptor.ColumnUpperIndex[pointedIndex] : 
                        pointedIndex == TOTAL_POINTED_COLUMN? measureSpace.EnabledRows : measureSpace.LoadedRows;

                    return column.AggregateForString(descriptor.Space.Index, lowerBound, upperBound, aggregation);
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Returns the bound at IterationDepth, the depth at which the last MoveNext opened a
        /// group, so a step must have happened first.
        /// </summary>
        public int GetLowerIndex(string measureName)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
                if (descriptor.Name == measureName)
                    return descriptor.ColumnLowerIndex[IterationDepth];

            return -1;
        }

        public int GetLowerIndex(string measureName, int iterationDepth)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
                if (descriptor.Name == measureName)
                    return iterationDepth >= 0 & iterationDepth < descriptor.ColumnLowerIndex.Length ?
                        descriptor.ColumnLowerIndex[iterationDepth] : -1;

            return -1;
        }



        public int GetUpperIndex(string measureName)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
                if (descriptor.Name == measureName)
                    return descriptor.ColumnUpperIndex[IterationDepth];

            return -1;
        }

        public int GetUpperIndex(string measureName, int iterationDepth)
        {
            foreach (IteratorDescriptor descriptor in spaceOrder)
                if (descriptor.Name == measureName)
                    return iterationDepth >= 0 & iterationDepth < descriptor.ColumnUpperIndex.Length ?
                        descriptor.ColumnUpperIndex[iterationDepth] : -1;

            return -1;
        }


        /// <summary>
        /// Uses the deepest group of the last registered measure. It returns the underlying row
        /// number only when that group holds exactly one row, and -1 otherwise.
        /// </summary>
        public int GetRowNumberForEdit()
        {
            IteratorDescriptor descriptor = spaceOrder[spaceOrder.Count - 1];
            int deepestOrder = descriptor.ColumnLowerIndex.Length - 1;
            int lowIndex = descriptor.ColumnLowerIndex[deepestOrder];
            if (descriptor.ColumnUpperIndex[deepestOrder] - 1 != lowIndex)
                return -1;

            return descriptor.Space.Index[lowIndex];
        }


        /// <summary>
        /// Emits a method named FunN for column N. Each bracketed name in the formula becomes a
        /// local filled by this.Compute over the same row range, then the expression runs and the
        /// temp variable is returned. Returns false and emits nothing when the column has no
        /// formula or an empty expression.
        /// </summary>
        bool CompileColumn(StringBuilder code, int index)
        {
            Hashtable names= new Hashtable();
            ColumnBase column = dataSpace.Columns[index];            

            if (column.Formula == null)
                return false;

            string expr = column.Formula.Expression;

            if (string.IsNullOrEmpty(expr))
                return false;

            int pos = 0, lastPos = 0;
            // Collects the distinct bracketed names, and an unclosed '[' stops the scan. Example:
            // "[Result]=[A]/[B]" yields Result, A and B.
            while ((pos = expr.IndexOf('[', lastPos)) >= 0)
            {
                if ((lastPos = expr.IndexOf(']', ++pos)) <= 0)
                    break;

                string name = expr.Substring(pos, lastPos - pos);
                names[name] = null;
                 lastPos++;
            }

            const string TEMP_VAR = "tluser";
            code.Append("private double Fun").Append(index).AppendLine("(int[] index, int lowIndex, int highIndex)");
            code.Append( "{ doubleType ").Append(TEMP_VAR).AppendLine("=NULL; ");

            foreach (string key in names.Keys)
            {
               int childIndex = dataSpace.ConvertNameToIndex(key);
               // A name that is not a column of the data space gets no local variable.
               if (childIndex < 0)
                   continue;

                code.Append("doubleType ").Append(key).Append("=this.Compute(index, lowIndex, highIndex, ")
                    .Append(childIndex).AppendLine(");");
            }

            // [Result] must be replaced before the brackets are stripped. Stripping turns every
            // other [name] into the bare local declared above.
            StringBuilder func = new StringBuilder(expr);
            func.Replace("[Result]", TEMP_VAR);

            func.Replace('[', ' ');
            func.Replace(']', ' ');

            code.Append(func);

            // The formula is emitted as a single statement and has to assign [Result] itself;
            // otherwise the NULL initial value is what gets cast and returned.
            code.Append("; return (double)").Append(TEMP_VAR).Append(";} ");
            return true;
        }


        /// <summary>
        /// Rebuilds only when a propagated column has no delegate or the counts differ. Example:
        /// with delegates for {2,5} and propagated columns {2}, every column is found, but the
        /// count 1 differs from 2, so the class is rebuilt. Returns false when compilation or
        /// instantiation fails, and true otherwise, including when no rebuild is needed.
        /// </summary>
        internal bool CompileFunctions()
        {
            bool recompile = false;
            foreach (int columnIndex in propagatedColumns)
            {
                if (dynamicCalculation == null || !dynamicCalculation.ContainsDefinition(columnIndex))
                {
                    recompile = true;
                }
            }

            if (!recompile)
            {
                if(propagatedColumns.Count != (dynamicCalculation == null ? 0 : dynamicCalculation.Count))
                    recompile = true;
            }

            if (recompile)
            {
                // The old instance is dropped before the new build, so a failed build leaves no
                // calculation at all.
                if (dynamicCalculation != null) dynamicCalculation.Dispose();
                dynamicCalculation = null;

                StringBuilder code = new StringBuilder();
                // Generates a DynamicCalculation subclass whose constructor registers FunN for
                // each propagated index, followed by the FunN bodies written by CompileColumn.
                code.Append("using System; using CyraVex.Types.Time; using CyraVex.DataEngine; ");
                code.AppendLine("public class DynamicCalculation : DataSpaceDynamicCalculation {");
                code.AppendLine("private doubleType NULL = doubleType.NULL_DOUBLE; ");

                // Constructor
                code.AppendLine("public DynamicCalculation(DataSpace dataSpace): base(dataSpace){");

                foreach (int columnIndex in propagatedColumns)
                    code.Append("functionCollection.Add(").Append(columnIndex).Append(",Fun").Append(columnIndex).AppendLine(");");

                code.AppendLine("}");

                foreach (int columnIndex in propagatedColumns)
                    CompileColumn(code, columnIndex);

                code.AppendLine("}");

                string typeName = "DynamicCalculation";
                using (CSharpCodeProvider provider = new CSharpCodeProvider())
                {

                    CompilerParameters parameters = new CompilerParameters();
                    parameters.GenerateInMemory = true;
                    parameters.GenerateExecutable = false;
                    parameters.IncludeDebugInformation = false;

                    parameters.CompilerOptions = "/optimize";

                    // The generated code compiles against System, this assembly and the assembly
                    // that defines VariableDescriptor.
                    parameters.ReferencedAssemblies.Add("System.dll");
                    parameters.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);
                    parameters.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(CyraVex.Types.Data.VariableDescriptor)).Location);

                    CompilerResults results = provider.CompileAssemblyFromSource(parameters, code.ToString());
                    provider.Dispose();
                    if (!results.Errors.HasErrors && results.CompiledAssembly != null)
                    {
                        // The type name must match the class name emitted above.
                        Type type = results.CompiledAssembly.GetType(typeName);
                        try
                        {
                            if (type != null)
                                dynamicCalculation = (DataSpaceDynamicCalculation)Activator.CreateInstance(type, this.dataSpace);
                        }
                        catch { return false; }

                    }
                    else
                    {
                        return false;
                    }
                }

            }

            return true;
        }
    }

}
