/*
 * Indexes the reference-measure columns among a data space's loaded columns by position, then
 * searches chains of them leading from one column space to another. GetReferenceChain returns
 * their column indexes in travel order, or null when no chain exists within the depth limit.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.DataEngine
{
	internal class ReferenceManager
	{
		private const int MAX_PATH = 5;
		private Dictionary<ColumnBase, int> references;

		internal ReferenceManager(DataSpace ds)
		{
			this.references = new Dictionary<ColumnBase, int>();
			int n = ds.LoadedColumns;
			for(int i=0; i<n; i++)
			{
				ColumnBase col = ds.Columns[i];
				if ((col.Type & ColumnBase.ColumnType.mask_Reference)== ColumnBase.ColumnType.reference_Measure) {
					this.references.Add(col, i);
				}
			}
		}

		internal int[] GetReferenceChain(ColumnSpace from, ColumnSpace to)
		{
			List<ColumnBase> path= this.GetReference(from, to, MAX_PATH);
			if (path == null) return null;
			int n = path.Count;
			int[] refColumns= new int[n];
			for (int i=0; i<n; i++)
			{
				// The search appends the first hop last, so the indexes are reversed here: A to B
				// via x, then B to C via y, returns x's index then y's.
				refColumns[i]= this.references[path[n-i-1]];
			}
			return refColumns;
		}

		// we try here to find reference between two spaces
		// more than one such column is may be problem
		// whe need to find the shortest one
		private List<ColumnBase> GetReference(ColumnSpace current, ColumnSpace to, int pathLength)
		{
			List<ColumnBase> result = null;
			// try directly find such reference
			foreach (ColumnBase col in this.references.Keys)
			{
				if (col.Space== current)
				{
					if (col.ReferenceSpace== to)
					{
						return new List<ColumnBase>{col};
					}
					// A MAX_PATH of 5 allows chains of up to six columns; the depth limit also
					// stops recursion when spaces reference each other in a loop.
					List<ColumnBase> path= pathLength > 0 ? this.GetReference(col.ReferenceSpace, to, pathLength-1) : null;
					if (path != null)
					{
						path.Add(col);
						if (result == null) result= path;
						else if (path.Count < result.Count) result= path;
					}
				}
			}
			return result;
		}

		internal void Dispose()
		{
			if (this.references != null) this.references.Clear();
		}
	}
}
