using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

using CyraVex.DataEngine;

namespace CyraVex.Renderer.Chart
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public class DataEngineSortElement
    {
        /// <summary>
        /// Position of ColumnId within the series list, filled in by Refresh before sorting.
        /// </summary>
        internal int Index;

        /// <summary>
        /// Constructs a DataEngineSortElement object. Something like "SUM of column1 sort ascending"
        /// </summary>
        /// <param name="columnId">ColumnId of column</param>
        /// <param name="mode">Sort mode</param>
        public DataEngineSortElement(string columnId, SortMode mode)
        {    
            ColumnId = columnId;
            Mode = mode;
        }

        /// <summary>
        /// Gets or sets the column id.
        /// </summary>
        /// <value>The column id.</value>
        public string ColumnId { get; set;}

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public SortMode Mode { get; set;}

        /// <summary>
        /// Sorting possibility
        /// </summary>
        public enum SortMode
        {
            /// <summary>
            /// Sort ascending order
            /// </summary>
            Ascending,
            /// <summary>
            /// Sort descending order
            /// </summary>
            Descending
        };
    }
    /// <summary>
    /// Model based on the data engine.
    /// </summary>
    public class DataEngineModel: IChartDataModel, IChartLevelOrder
    {
        /// <summary>
        /// Gets or sets the space data model.
        /// </summary>
        /// <value>The space data model.</value>
        public DataSpace Data
        {
            // Setting the data space always marks the model for refresh, even when it is the same
            // instance.
            set
            {
                dataSpace = value;
                isIncorrect = true;
            }
            get
            {
                return dataSpace;
            }
        }

        /// <summary>
        /// Gets or sets the name of the measure space in the space data.
        /// </summary>
        /// <value>The name of the measure space.</value>
        public string MeasureSpaceName
        {
            set
            {
                // A null value is stored as an empty string. An empty detail name means no detail
                // breakdown.
                if(measureSpaceName != value)
                {
                    measureSpaceName = value;
                    if(measureSpaceName == null)
                    {
                        measureSpaceName = string.Empty;
                    }
                    isIncorrect = true;
                }
            }
            get
            {
                return measureSpaceName;
            }
        }

        /// <summary>
        /// Gets or sets the detail name.
        /// </summary>
        /// <value>The name of the detail.</value>
        public string DetailName
        {
            set
            {
                if(detailName != value)
                {
                    detailName = value;
                    if(detailName == null)
                    {
                        detailName = string.Empty;
                    }
                    isIncorrect = true;
                }
            }
            get
            {
                return detailName;
            }
        }

        /// <summary>
        /// Gets or sets the categories list.
        /// </summary>
        /// <value>The categories list.</value>
        public string[] CategoriesList
        {
            set
            {
                if(value == null)
                {
                    categoryList = new string[0];
                    isIncorrect = true;
                }
                else if(categoryList.Length != value.Length)
                {
                    categoryList = value;
                    isIncorrect = true;
                }
                else
                {
                    for(int i = 0;i < categoryList.Length;i++)
                    {
                        if(categoryList[i] != value[i])
                        {
                            categoryList[i] = value[i];
                            isIncorrect = true;
                        }
                    }
                }
            }
            get
            {
                return categoryList;
            }
        }

        /// <summary>
        /// Gets or sets the series list.
        /// </summary>
        /// <value>The series list.</value>
        public string[] SeriesList
        {
            set
            {
                if(value == null)
                {
                    seriesList = new string[0];
                    isIncorrect = true;
                }
                else if(seriesList.Length != value.Length)
                {
                    seriesList = value;
                    isIncorrect = true;
                }
                else
                {
                    for(int i=0;i<seriesList.Length;i++)
                    {
                        if(seriesList[i] != value[i])
                        {
                            seriesList[i] = value[i];
                            isIncorrect = true;
                        }
                    }
                }
            }
            get
            {
                return seriesList;
            }
        }

        /// <summary>
        /// Gets or sets the sort list.
        /// </summary>
        /// <value>The sort list.</value>
        public DataEngineSortElement[] SortList
        {
            set
            {
                if(value == null)
                {
                    sortList = new DataEngineSortElement[0];
                    isIncorrect = true;
                }
                else if(sortList.Length != value.Length)
                {
                    sortList = value;
                    isIncorrect = true;
                }
                else
                {
                    for(int i = 0;i < sortList.Length;i++)
                    {
                        // Elements are compared by column and mode, not by reference, so an equal
                        // list does not trigger a refresh.
                        if(sortList[i].ColumnId != value[i].ColumnId ||
                            sortList[i].Mode != value[i].Mode)
                        {
                            sortList[i] = value[i];
                            isIncorrect = true;
                        }
                    }
                }
            }
            get
            {
                return sortList;
            }
        }

        /// <summary>
        /// Gets or sets the aggregation list.
        /// </summary>
        /// <value>The aggregation list.</value>
        public AggregateFunction[] AggregationList
        {
            get
            {
                return aggregationList;
            }
            // Unlike the other list setters, this one does not mark the model for refresh. A new
            // list is only used on a refresh triggered by another change or by forceRefresh.
            set
            {
                aggregationList = value;
            }
        }


        /// <summary>
        /// Initializes a new instance of the DataEngineModel class.
        /// </summary>
        /// <param name="fileName">Name of the file in which a serialization is stored.</param>
        public DataEngineModel(string fileName)
        {
            dataSpace = new DataSpace();
            System.IO.FileStream stream = System.IO.File.OpenRead(fileName);
            dataSpace.Deserialize(stream);
            stream.Close();
        }

        /// <summary>
        /// Initializes a new instance of the DataEngineModel class.
        /// </summary>
        public DataEngineModel()
        {
            // Data must be assigned before Refresh, which dereferences it.
            dataSpace = null;
        }

        /// <summary>
        /// Initializes a new instance of the DataEngineModel class.
        /// </summary>
        /// <param name="dataSpace">Data space.</param>
        public DataEngineModel(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
        }

        /// <summary>
        /// Value that SortCompare uses in place of NaN, so missing values sort as this number.
        /// </summary>
        double convertNull = 0;
        /// <summary>
        /// Sets the convert for NULL value.
        /// </summary>
        /// <value>The convert value.</value>
        public double ConvertNull
        {
            set
            {
                convertNull = value;
            }
            get
            {
                return convertNull;
            }
        }

        string measureSpaceName = string.Empty;
        string detailName = string.Empty;
        string[] categoryList = new string[0];
        string[] seriesList = new string[0];
        DataEngineSortElement[] sortList = new DataEngineSortElement[0];
        AggregateFunction[] aggregationList;
        bool isIncorrect = true;
        int[] sortIndex;

        DataSpace dataSpace;

        MeasureSpace measureSpace;
        int detailCount;
        ColumnBase detailColumn;
        List<double[]>[] detailValues;
        List<double> rangeDetailValues;
        int[] detailIndexer;

        ColumnBase[] iterationColumn;
        List<int> positions;
        List<double>[] values;
        List<double> rangeValues;

        /// <summary>
        /// Compacts detailIndexer in place from a presence flag per detail into the list of present
        /// detail numbers, and sets detailCount to how many there are. For example, flags [1,0,1,1]
        /// become [0,2,3,...] with detailCount 3. Entries past detailCount keep stale values and
        /// must not be read.
        /// </summary>
        void RebuildDetailIndexer()
        {
            // detailCount is -1 when no detail column is set. In that case the indexer is null and
            // there is nothing to compact.
            if(detailCount <= 0)
            {
                return;
            }
            detailCount = 0;
            for(int i=0;i<detailIndexer.Length;i++)
            {
                if(detailIndexer[i] > 0)
                {
                    detailIndexer[detailCount++] = i;
                }
            }
        }

        /// <summary>
        /// Grows aggregationList to at least one entry per series, keeping existing entries. Series
        /// whose function is UNDEFINED are registered with the iterator as external aggregation
        /// columns, and this must happen before the iterator is reset and walked.
        /// </summary>
        void CorrectAggregation(DataSpaceIterator iterator)
        {
            if (seriesList != null && (aggregationList == null || aggregationList.Length < seriesList.Length))
            {
                AggregateFunction[] arr = new AggregateFunction[seriesList.Length];
                if (aggregationList != null)
                {
                    Array.Copy(aggregationList, arr, aggregationList.Length);
                }
                aggregationList = arr;
            }
            List<string> extList = null;
            for (int i = 0; i < seriesList.Length; i++)
            {
                if (aggregationList[i] == AggregateFunction.UNDEFINED)
                {
                    if (extList == null)
                        extList = new List<string>();
                    extList.Add(seriesList[i]);
                }
            }
            if (extList != null)
            {
                iterator.AddExternalAggregationColumns(extList.ToArray());
            }
        }


        /// <summary>
        /// Refresh data model.
        /// </summary>
        /// <param name="forceRefresh">If set to <c>true</c> then refresh data forcebly.</param>
        /// <returns>Negative value if an error occurred, 1 if data were refreshed, otherwise zero.</returns>
        public int Refresh(bool forceRefresh)
        {
            // The error returns below leave isIncorrect set, so the next call retries. By then the
            // iterator and some fields may already be cleared or partly rebuilt, and the getters
            // must not be used until a call returns 1.
            if(isIncorrect || forceRefresh)
            {
                DataSpaceIterator iterator = dataSpace.Iterator;
                iterator.Clear();
                int idx = dataSpace.ConvertNameToIndex(measureSpaceName);
                if(idx < 0)
                {
                    return -1;
                }
                measureSpace = dataSpace.Measures[idx];

                DimensionSpace detailSpace = null;
                if(detailName != string.Empty)
                {
                    idx = dataSpace.ConvertNameToIndex(detailName);
                    if(idx >= 0)
                    {
                        detailColumn = dataSpace.Columns[idx];
                        detailSpace = detailColumn.ReferenceSpace as DimensionSpace;
                    }
                    if(detailSpace != null)
                    {
                        detailCount = detailSpace.LoadedRows;
                        // The indexer is reused when the detail dimension's row count is
                        // unchanged, and cleared to zero flags below.
                        if(detailIndexer == null || detailIndexer.Length != detailCount)
                        {
                            detailIndexer = new int[detailCount];
                        }
                        for(int i=0;i<detailIndexer.Length;i++)
                        {
                            detailIndexer[i] = 0;
                        }
                    }
                }
                if(detailSpace == null)
                {
                    detailColumn = null;
                    detailCount = -1;
                    detailIndexer = null;
                }

                if(categoryList.Length == 0)
                {
                    return -2;
                }
                iterationColumn = new ColumnBase[categoryList.Length];
                for(int i=0;i<categoryList.Length;i++)
                {
                    idx = dataSpace.ConvertNameToIndex(categoryList[i]);
                    if(idx < 0)
                    {
                        return -3;
                    }
                    iterationColumn[i] = dataSpace.Columns[idx];
                }

                string[] categoryListExt;

                if(detailColumn == null)
                {
                    categoryListExt = categoryList;
                }
                else
                {
                    // The detail column is added as one extra, deepest iteration level after the
                    // category levels.
                    categoryListExt = new string[categoryList.Length+1];
                    categoryList.CopyTo(categoryListExt, 0);
                    categoryListExt[categoryList.Length] = detailName;
                }

                iterator.Add(measureSpaceName, categoryListExt);

                if(seriesList.Length == 0)
                {
                    return -4;
                }

                positions = new List<int>();
                rangeValues = new List<double>();
                values = new List<double>[seriesList.Length];
                for(int i=0;i<seriesList.Length;i++)
                {
                    values[i] = new List<double>();
                }
                if(detailColumn == null)
                {
                    detailValues = null;
                    rangeDetailValues = null;
                }
                else
                {
                    detailValues = new List<double[]>[seriesList.Length];
                    rangeDetailValues = new List<double>();
                    for(int i=0;i<seriesList.Length;i++)
                    {
                        detailValues[i] = new List<double[]>();
                    }

                }

                CorrectAggregation(iterator);

                double[][] dVal = new double[seriesList.Length][];
                int lastLevel = categoryList.Length - 1;
                 
                iterator.Reset();
                while(iterator.MoveNext())
                {
                    // A row at depth lastLevel or above starts a category. With a detail column
                    // appended to the iteration, every row, that one included, is also a detail
                    // row.
                    if(iterator.IterationDepth <= lastLevel)
                    {
                        // Each entry is a lower index into the measure space. Readers map it
                        // through measureSpace.Index to get the data row, and every per-category
                        // list shares this order.
                        positions.Add(iterator.GetLowerIndex(measureSpaceName, lastLevel));

                        for(int i=0;i<seriesList.Length;i++)
                        {
                            double v = iterator.GetDouble(seriesList[i], aggregationList[i], lastLevel);
                            values[i].Add(v);
                        }
                        if(detailColumn != null)
                        {
                            for(int i=0;i<seriesList.Length;i++)
                            {
                                // Every detail slot starts as NaN, so a detail with no row under
                                // this category stays NaN. The range pass and the chart can then
                                // tell it apart from a real zero.
                                double[] arr = new double[detailCount];
                                for(int j=0;j<detailCount;j++)
                                {
                                    arr[j] = double.NaN;
                                }
                                detailValues[i].Add(arr);
                                dVal[i] = arr;
                            }
                        }
                    }
                    if(detailColumn != null)
                    {
                        // Detail rows come after the category row they belong to, so dVal still
                        // points at that category's arrays. The element number at the extra level
                        // is the detail's row in its dimension and indexes those arrays directly.
                        int detailN = iterator.GetElementNumber(lastLevel+1);
                        // Marks this detail number as present in at least one category, so
                        // RebuildDetailIndexer can drop details that never occur.
                        detailIndexer[detailN] = 1;
                        for(int i=0;i<seriesList.Length;i++)
                        {
                            double v = iterator.GetDouble(seriesList[i], aggregationList[i], lastLevel+1);
                            dVal[i][detailN] = v;
                        }
                    }
                }
                dVal = null;

                RebuildDetailIndexer();

                for(int j = 0;j < values.Length;j++)
                {
                    // A series with no categories keeps MaxValue as its minimum and MinValue as
                    // its maximum, so the minimum is greater than the maximum.
                    double minVal = double.MaxValue;
                    double maxVal = double.MinValue;

                    foreach(double v in values[j])
                    {
                        if(minVal > v)
                        {
                            minVal = v;
                            
                        }
                        if(maxVal < v)
                        {
                            maxVal = v;
                        }
                    }
                    // Stored in pairs per series, minimum then maximum. For example, series 2 uses
                    // entries 4 and 5, which is what GetMinValue and GetMaxValue read.
                    rangeValues.Add(minVal);
                    rangeValues.Add(maxVal);
                }

                if(detailColumn != null)
                {
                    for(int i = 0;i < seriesList.Length;i++)
                    {
                        // NaN marks a missing detail and is left out. If every slot is NaN, the
                        // same inverted MaxValue/MinValue pair is stored.
                        double minVal = double.MaxValue;
                        double maxVal = double.MinValue;

                        foreach(double[] arr in detailValues[i])
                        {
                            foreach(double v in arr)
                            {
                                if(!double.IsNaN(v))
                                {
                                    if(minVal > v)
                                    {
                                        minVal = v;
                                        
                                    }
                                    if(maxVal < v)
                                    {
                                        maxVal = v;
                                    }
                                }
                            }
                        }
                        rangeDetailValues.Add(minVal);
                        rangeDetailValues.Add(maxVal);                        
                    }
                }
                // The array is reused when the category count is unchanged. It is reset to
                // identity so that, without sort elements, categories keep iteration order.
                if(sortIndex == null || sortIndex.Length != positions.Count)
                {
                    sortIndex = new int[positions.Count];
                }
                for(int i = 0;i < sortIndex.Length;i++)
                {
                    sortIndex[i] = i;
                }
                if(sortList != null && sortList.Length != 0)
                {
                    for(int i = 0;i < sortList.Length;i++)
                    {
                        // Resolves each sort column to its position in seriesList, because
                        // SortCompare reads values by that position.
                        sortList[i].Index = Array.IndexOf(seriesList, sortList[i].ColumnId);
                    }
                    Array.Sort(sortIndex, SortCompare);
                }
                isIncorrect = false;

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Compares two category positions by the sort elements in order, and a later element only
        /// breaks ties left by the earlier ones. NaN is replaced by ConvertNull before comparing.
        /// When all elements tie, the original position decides, so the ordering is total and
        /// repeatable.
        /// </summary>
        int SortCompare(int a,int b)
        {
            if(a == b)
            {
                return 0;
            }
            foreach(DataEngineSortElement sortElement in sortList)
            {
                int n = sortElement.Index;
                if(n < 0)
                {
                    continue;
                }
                double ad = values[n][a];
                double bd = values[n][b];
                if(double.IsNaN(ad))
                {
                    ad = this.convertNull;
                }
                if(double.IsNaN(bd))
                {
                    bd = this.convertNull;
                }
                if(sortElement.Mode == DataEngineSortElement.SortMode.Ascending)
                {
                    if(ad < bd)
                    { //a is less
                        return -1;
                    }
                    else if(ad > bd)
                    {//a is more
                        return 1;
                    }
                }
                else
                {
                    if(ad < bd)
                    { //a is less
                        return 1;
                    }
                    else if(ad > bd)
                    {//a is more
                        return -1;
                    }
                }
            }
            return a - b;
        }

        /// <summary>
        /// Gets the count of series.
        /// </summary>
        /// <value>The series count.</value>
        public int SeriesCount
        {
            get
            {
                return seriesList.Length;
            }
        }

        /// <summary>
        /// Gets the count of details.
        /// </summary>
        /// <value>The details count.</value>
        public int DetailsCount
        {
            get
            {
                return detailCount;
            }
        }

        /// <summary>
        /// Gets the count of category.
        /// </summary>
        /// <value>The category count.</value>
        public int CategoryCount
        {
            get
            {
                return positions.Count;
            }
        }

        /// <summary>
        /// Gets the count of category level.
        /// </summary>
        /// <value>The category level count.</value>
        public int CategoryLevelCount
        {
            get
            {
                return categoryList.Length;
            }
        }

        /// <summary>
        /// Gets the category caption.
        /// </summary>
        /// <returns>The category caption.</returns>
        /// <param name="categoryLevel">Category level.</param>
        /// <param name="category">Category number.</param>
        public string GetCategory(int categoryLevel, int category)
        {
            ColumnBase col = iterationColumn[categoryLevel];
            // category is a displayed position, and sortIndex maps it to the stored position. The
            // dimension reference of that data row then selects the caption.
            int index = measureSpace.Index[positions[sortIndex[category]]];
            int refIdx = col.integerData[index];

            return (col.ReferenceSpace as DimensionSpace).Caption[refIdx];
        }

        /// <summary>
        /// Gets the category span.
        /// </summary>
        /// <returns>The category span.</returns>
        /// <param name="categoryLevel">Category level.</param>
        /// <param name="category">Category number.</param>
        /// <param name="hierarchical">If set to <c>true</c> takes into account parent categories.</param>
        public int GetCategorySpan(int categoryLevel, int category, bool hierarchical)
        {
            // The result is the position just past the last category that shares this one's value,
            // not a count. For example, with category 2 and values A,A,B,B,B,C at positions 0 to
            // 5, the result is 5. With hierarchical set, each parent level can only shrink that
            // end further.
            int endOfPack = positions.Count;

            do
            {
                int[] arr = iterationColumn[categoryLevel].integerData;
                int[] mIndex = measureSpace.Index;
                int oldVal = arr[mIndex[positions[sortIndex[category]]]];

                int i = category + 1;
                // Compares the dimension reference of the rows in displayed (sorted) order. A span
                // only covers neighbours that sit next to each other after sorting.
                while(i < endOfPack && arr[mIndex[positions[sortIndex[i]]]] == oldVal)
                {
                    i++;
                }
                endOfPack = i;
                categoryLevel--;
            }
            while(hierarchical && (categoryLevel >= 0));
            return endOfPack;
        }
        /// <summary>
        /// Gets the detail caption.
        /// </summary>
        /// <returns>The detail caption.</returns>
        /// <param name="detail">Detail number.</param>
        public string GetDetail(int detail)
        {
            // detail is a compacted position and is mapped through detailIndexer to the detail's
            // row in its dimension.
            detail = detailIndexer[detail];
            if(detailColumn == null)
            {
                return string.Empty;
            }
            return (detailColumn.ReferenceSpace as DimensionSpace).Caption[detail];
        }

        /// <summary>
        /// Gets the series caption.
        /// </summary>
        /// <returns>The series caption.</returns>
        /// <param name="serie">Series number.</param>
        public string GetSerie(int serie)
        {
            if(serie < 0 || serie >= seriesList.Length)
            {
                return string.Empty;
            }
            // The caption is the column text, not the series id stored in the list.
            int sIndex = dataSpace.ConvertNameToIndex(seriesList[serie]);
            return dataSpace.Columns[sIndex].Text;
        }

        /// <summary>
        /// Gets the data value.
        /// </summary>
        /// <returns>The data value.</returns>
        /// <param name="serie">Series number.</param>
        /// <param name="category">Category number.</param>
        public double GetData(int serie, int category)
        {
            // category is a displayed position. It goes through sortIndex so data lines up with
            // GetCategory.
            return values[serie][sortIndex[category]];
        }

        /// <summary>
        /// Gets the detail data value.
        /// </summary>
        /// <returns>The detail data value.</returns>
        /// <param name="serie">Series number.</param>
        /// <param name="category">Category number.</param>
        /// <param name="detail">Detail number.</param>
        public double GetDetailData(int serie, int category, int detail)
        {
            detail = detailIndexer[detail];
            double[] arr = detailValues[serie][sortIndex[category]];
            // A detail number outside this category's array yields NaN, the same as a missing
            // detail.
            if(detail < arr.Length)
            {
                return arr[detail];
            }
            return double.NaN;
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <returns>The minimum value.</returns>
        /// <param name="serie">Series number.</param>
        public double GetMinValue(int serie)
        {
            return rangeValues[serie * 2];
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <returns>The maximum value.</returns>
        /// <param name="serie">Series number.</param>
        public double GetMaxValue(int serie)
        {
            return rangeValues[serie * 2 + 1];
        }

        /// <summary>
        /// Gets the minimum value for detail values.
        /// </summary>
        /// <returns>The minimum detail value.</returns>
        /// <param name="serie">Series number.</param>
        public double GetMinDetailValue(int serie)
        {
            return rangeDetailValues[serie * 2];
        }

        /// <summary>
        /// Gets the maximum value for detail values.
        /// </summary>
        /// <returns>The maximum detail value.</returns>
        /// <param name="serie">Series number.</param>
        public double GetMaxDetailValue(int serie)
        {
            return rangeDetailValues[serie * 2 + 1];
        }

        /* IChartLevelOrder implementation*/
        /// <summary>
        /// Gets the monotonic sequence of categories in respect to hierarchical level using iteration column metadata.
        /// </summary>
        /// <returns>The monotonic sequence of categories.</returns>
        /// <param name="level">Hierarchical level.</param>
        /// <param name="hashTable">Dictionary of good categories.</param>
        public string[] LevelOrder(int level, Dictionary<string, Brush> hashTable)
        {
            // Returns the captions present in hashTable in the dimension's own row order, with
            // adjacent duplicate captions taken once. Slots for keys not found stay null at the
            // end.
            DimensionSpace refSpace = iterationColumn[level].ReferenceSpace as DimensionSpace;
            string[] retList = new string[hashTable.Count];
            if(refSpace != null)
            {
                string oldVal = null;
                for(int i = 0, j = 0;i < refSpace.LoadedRows;i++)
                {
                    string val = refSpace.Caption[i];
                    if(oldVal != val)
                    {
                        // The bound on j stops overflow when a caption occurs again in rows that
                        // are not next to each other.
                        if(hashTable.ContainsKey(val) && j < retList.Length)
                        {
                            retList[j++] = val;
                        }
                        oldVal = val;
                    }
                }
            }
            else
            {
                // Without a dimension there is no natural order, so the keys are sorted as
                // strings.
                hashTable.Keys.CopyTo(retList, 0);
                Array.Sort(retList);
            }
            return retList;
        }
    }
}
