/*
 * Base class for formula classes generated at runtime. A subclass registers one ComputeDelegate
 * per column index in functionCollection. Compute runs that delegate over a range of the row
 * index, and for a column with no delegate it falls back to a plain Sum aggregate of that column.
 * DataSpaceIterator compiles such a subclass and uses ContainsDefinition and Count to decide
 * whether it must be rebuilt.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.DataEngine
{
    public class DataSpaceDynamicCalculation : IDisposable
    {
        /// <summary>
        /// Delegate intented to be define in custom code used to compute with custom formulas in allocated index range
        /// </summary>
        /// <param name="index">Row index collection</param>
        /// <param name="lowerIndex">Range start</param>
        /// <param name="upperIndex">Range end</param>
        public delegate double ComputeDelegate(int[] index, int lowerIndex, int upperIndex);

        DataSpace dataSpace;

        public DataSpaceDynamicCalculation(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
            functionCollection = new Dictionary<int, ComputeDelegate>();
        }

        protected Dictionary<int, ComputeDelegate> functionCollection;

        /// <summary>
        /// After Dispose, ContainsDefinition reports false and Count reports 0, but Compute can no
        /// longer be used.
        /// </summary>
        public void Dispose()
        {
            functionCollection.Clear();
            functionCollection = null;
            dataSpace = null;
        }

        /// <summary>
        /// Generated formulas call this method for each column they reference, so a formula column
        /// can depend on another formula column. Every other column resolves to its summed value
        /// over the same range.
        /// </summary>
        public double Compute(int[] index, int lowerIndex, int upperIndex, int columnIndex)
        {
            ComputeDelegate d;

            if (!functionCollection.TryGetValue(columnIndex, out d))
                return this.SimpleValue(index, lowerIndex, upperIndex, columnIndex);

            return d(index, lowerIndex, upperIndex);
        }

        public double SimpleValue(int[] index, int lowerIndex, int upperIndex, int columnIndex)
        {
            return dataSpace.Columns[columnIndex].Aggregate(index, lowerIndex, upperIndex, AggregateFunction.Sum);
        }

        public bool ContainsDefinition(int columnIndex)
        {
            return (functionCollection != null && functionCollection.ContainsKey(columnIndex));
        }

        public int Count
        {
            get
            {
                return functionCollection != null ? functionCollection.Count : 0;
            }
        }
    }

}
