/*
 * Builds, per data space, a table of how many reference hops separate each measure space from the
 * spaces it can reach. The constructor indexes reference columns, walks them depth-first from each
 * qualifying measure keeping the smallest hop count, then gives non-qualifying measures depth 0 in
 * every table. The query methods only read that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyraVex.DataEngine {

	internal class ReferenceManager {

		#region Constants

		private const Int32 MAX_PATH	= 5;

		#endregion

		#region Properties

		private Dictionary<ColumnBase, Int32> references	= null;
		private Dictionary<ColumnSpace, Dictionary<ColumnSpace, Int32>> relations = null;

		#endregion

		#region Constructors

		internal ReferenceManager(DataSpace ds) {
			references = new Dictionary<ColumnBase, Int32>();
			for (Int32 i = 0; i < ds.LoadedColumns; i++) {
				ColumnBase cb = ds.Columns[i];
				// Keeps only columns whose reference bits equal the measure-reference kind, keyed
				// by column index.
				if ((cb.Type & ColumnBase.ColumnType.mask_Reference) == ColumnBase.ColumnType.reference_Measure) references.Add(cb, i);
			}

			relations = new Dictionary<ColumnSpace, Dictionary<ColumnSpace, Int32>>();
			for (Int32 i = 0; i < ds.LoadedMeasures; i++) {
				MeasureSpace ms = ds.Measures[i];
				Dictionary<ColumnSpace, Int32> linkRel = new Dictionary<ColumnSpace, Int32>();
				relations.Add(ms, linkRel);
				// Every measure gets a table, but single-row measures and those with neither
				// cardinality nor dimensions are not walked.
				if ((ms.Settings & (ColumnSettings.FLAG_SINGLE_ROW << 11)) > 0 || (ms.Settings& UnifiedSettings.CARDINALITY) == 0 && ms.DimensionCount == 0) continue;
				LinkSpace(linkRel, ms, ms, 1);
			}

			// Runs after the first loop so AddGlobal reaches every table, including the global
			// measure's own.
			for (Int32 i = 0; i < ds.LoadedMeasures; i++) {
				MeasureSpace ms = ds.Measures[i];
				if ((ms.Settings & (ColumnSettings.FLAG_SINGLE_ROW << 11)) == 0 && ((ms.Settings & UnifiedSettings.CARDINALITY) > 0 || ms.DimensionCount > 0)) continue;
				AddGlobal(ms);
			}
		}

		#endregion

		#region Methods

		private void AddGlobal(ColumnSpace space) {
			foreach (Dictionary<ColumnSpace, Int32> dic in relations.Values) dic[space] = 0;
		}

		private void LinkSpace(Dictionary<ColumnSpace, Int32> linkRel, ColumnSpace space, ColumnSpace current, Int32 depth) {
			foreach (ColumnBase cb in references.Keys) {
				// Skips columns outside the walked space and references back to the start space.
				if (cb.Space != current || cb.ReferenceSpace == space) continue;
				Int32 ochain = 0;
				ColumnSpace cd = cb.ReferenceSpace;
				if (!linkRel.TryGetValue(cd, out ochain)) {
					linkRel.Add(cd, depth);
					LinkSpace(linkRel, space, cb.ReferenceSpace, depth + 1);
				} else if (ochain > depth) {
					linkRel[cd] = depth;
					LinkSpace(linkRel, space, cb.ReferenceSpace, depth + 1);
				}
			}
		}

		internal Int32 GetReferenceChain(ColumnSpace from, ColumnSpace to) {
			Dictionary<ColumnSpace, Int32> relationChain;
			if (relations.TryGetValue(from, out relationChain)) {
				Int32 chain = 0;
				// -1 means unreachable; 0 marks a global measure.
				if (!relationChain.TryGetValue(to, out chain)) return -1;
				return chain;
			}
			return -1;
		}

		internal Dictionary<ColumnSpace, Int32> GetReference(ColumnSpace space) {
			Dictionary<ColumnSpace, Int32> dic = null;
			// Yields null for an unknown space.
			relations.TryGetValue(space, out dic);
			return dic;
		}

		internal void Dispose() {
			if (references != null)
				references.Clear();
			if (relations != null)
				relations.Clear();
		}

		#endregion

	}

}
