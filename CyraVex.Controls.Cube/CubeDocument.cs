/*
 * Builds derived columns for a measure cube and fills them with computed values. Active,
 * calculated, referential and vector columns are added to cubeColumn, and each kind except vector
 * columns is also placed in the horizontal or measure list. An active column is computed by
 * sorting the enabled rows by a vector of context columns and aggregating one value per cell. The
 * cells are then split into partitions, and each partition goes to a Pareto, rank, range or mean
 * classifier that writes class numbers into the column's integer data; ComputeActiveColumn runs
 * the matching Init step first. Vector columns cluster rows by k-means or by repeated centroid
 * splitting. Highlights walk sorted cells the same way, and Export writes enabled rows as
 * semicolon-separated UTF-8 text.
 */
using System;
using System.Linq;
using System.Text;
using CyraVex.DataEngine;
using System.IO;
using System.Reflection;

namespace CyraVex.Controls.Cube {
	using DataSpace = CyraVex.DataEngine.DataSpace;
	/// <summary>
	/// Works on the measure, the column lists and the counts inherited from CubeDocumentBase. The
	/// active and vector computations share the scratch arrays below, so they are not reentrant on
	/// one instance.
	/// </summary>
	public class CubeDocument : CubeDocumentBase {

		/// <summary>
		/// Per-column statistics for vector quantization. Min and Max cover the non-null enabled
		/// values, and Scale is 1/(Max-Min), or 1 when the range is zero. IsDouble selects
		/// doubleData or decimalData when a row is read.
		/// </summary>
		class ColumnStatsDescriptor {
			internal double Scale;
			internal double Min;
			internal double Max;
			internal bool IsDouble;
			internal ColumnBase Column;
		}

		/// <summary>
		/// One cluster centroid. Vector holds the coordinate means, Counter holds how many non-null
		/// values fed each coordinate, MSE sums the squared scaled distances of the member rows,
		/// and VectorCounter is the member count.
		/// </summary>
		class VectorDescriptor {
			internal int[] Counter;
			internal double[] Vector;
			internal double MSE;
			internal int VectorCounter;
			internal VectorDescriptor(int size) {
				VectorCounter = 1;
				Vector = new double[size];
				Counter = new int[size];
			}
			/// <summary>
			/// The clone copies MSE, Vector and Counter, but the constructor resets VectorCounter
			/// to 1, so the member count is not carried over.
			/// </summary>
			internal VectorDescriptor Clone() {
				VectorDescriptor r = new VectorDescriptor(Vector.Length);
				r.MSE = MSE;
				for(int i = 0; i < Vector.Length; i++) {
					r.Vector[i] = Vector[i];
					r.Counter[i] = Counter[i];
				}
				return r;
			}
			internal void Clear() {
				for(int i = 0; i < Vector.Length; i++) {
					Vector[i] = 0;
					Counter[i] = 0;
				}
			}
			/// <summary>
			/// Produces the centroid caption shown in the dimension. Each coordinate appears inside
			/// literal angle brackets with two decimals, followed by the member count between
			/// slashes, e.g. "&lt;1.50&gt;&lt;20.00&gt; /12/".
			/// </summary>
			public override string ToString() {
				string s = string.Empty;
				for(int i = 0; i < Vector.Length; i++)
					s += Vector[i].ToString("<#,0.00>");
				return s + " /" + VectorCounter.ToString() + "/";
			}
		}

		/// <summary>
		/// Marker for a missing double. Aggregates that return NaN are stored as this value, and
		/// the min/max, distance, centroid, Pareto-total and export code all skip entries equal to
		/// it.
		/// </summary>
		private const double NullDouble = -1e+307;
		private Random randomizer = new Random();
		/// <summary>
		/// The four arrays below are scratch buffers shared by ComputeActiveColumn and the
		/// analyses. activeIndex holds row ids in sorted order. activeValue holds one aggregate per
		/// cell of the current partition. activeSequence holds each cell's start offset into
		/// activeIndex plus one closing end offset. activeSort is the permutation that
		/// SortActiveColumn orders.
		/// </summary>
		private int[] activeIndex;
		private double[] activeValue;
		private int[] activeSequence;
		private int[] activeSort;
		/// <summary>
		/// Sum of the squared scaled distances from the last ComputeClassForColumn pass. The
		/// clustering loops compare it between passes to detect convergence.
		/// </summary>
		private double totalMSE;
		/// <summary>
		/// Progress callback for vector quantization. processingType is 0 during the passes and 1
		/// once at the end. In k-means mode a true result stops further restarts; in split mode the
		/// result is ignored.
		/// </summary>
		internal delegate bool ProcessingProgressDelegate(int processingType, int iteration, double result, double bestResult);
		internal ProcessingProgressDelegate ProcessingProgress;
		internal CubeDocument(DataSpace dataSpace, int measureIndex) : base(dataSpace, measureIndex) { }

		internal CubeColumn AddActiveColumn(string columnId) {
			CubeColumn result = new CubeColumn();
			result.Status = CubeColumn.CubeColumnStatusEnum.Active;
			// A null id becomes "A->" followed by the current UTC tick count masked to its low 28
			// bits.
			result.Id = (columnId == null) ? "A->" + (DateTime.UtcNow.Ticks & 0x0fffffff).ToString() : columnId;
			result.Column = Data.CreateActiveColumn(measure, result.Id, ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension);
			result.Column.CoreText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Active");
			// ActiveData[1] starts at 10. InitAnalyseRank reads it as the number of ranks, or as a
			// percentage when ActiveData[2] is nonzero, and AnalysePareto reads it as the second
			// cumulative percentage.
			result.ActiveData[1] = 10;
			// Defaults the analysed measure to the first double or decimal column after the
			// dimension columns. If there is none, AnalyseIndex keeps its default.
			for(int i = measure.DimensionCount; i < measure.LoadedColumns; i++) {
				ColumnBase.ColumnType t = measure.Columns[i].DataType;
				if(t == ColumnBase.ColumnType.type_Double || t == ColumnBase.ColumnType.type_Decimal) {
					result.AnalyseIndex = i;
					break;
				}
			}
			result.Width = 120;
			result.FirstColor = System.Drawing.Color.FromArgb(255, 211, 80);
			result.SecondColor = System.Drawing.Color.FromArgb(247, 92, 000);
			result.ForeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			result.addinFirstColor = result.FirstColor;
			result.addinSecondColor = result.SecondColor;
			result.addinForeBrush = System.Drawing.Brushes.Black;
			result.ColumnIndex = cubeColumn.Count;
			cubeColumn.Add(result);
			// At 15 or more horizontal columns, the last one is moved to the available list first,
			// so this path does not raise the horizontal count past that point.
			if(horizontalCount >= 15) {
				InsertColumn(ref availableColumn, ref availableCount, horizontalColumn[--horizontalCount]);
			}
			InsertColumn(ref horizontalColumn, ref horizontalCount, result.ColumnIndex);
			return result;
		}

		internal CubeColumn AddCalculatedColumn(string columnId, ColumnBase.ColumnType columnType) {
			CubeColumn result = new CubeColumn();
			result.Status = CubeColumn.CubeColumnStatusEnum.Calculated;
			if(columnId == null) {
				string serie = (columnType == ColumnBase.ColumnType.type_Double) ? "Dyn" : "Tex";
				DateTime dt = DateTime.UtcNow;
				long serial = dt.Ticks & 0x0fffffff;
				columnId = serie + serial.ToString();
			}
			// A zero type is inferred from the id's first letter, 'T' giving string and anything
			// else double. With a null id and type 0, the id becomes "Tex…" (0 is not
			// type_Double), so the column becomes a string column.
			if(columnType == 0) {
				columnType = (columnId[0] == 'T') ? ColumnBase.ColumnType.type_String : ColumnBase.ColumnType.type_Double;
			}
			result.Id = columnId;
			result.Column = Data.CreateActiveColumn(measure, result.Id, columnType);
			result.Column.CoreText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				(columnType ==ColumnBase.ColumnType.type_Double)? "NumCol" : "TxtCol" );
			result.Column.Formula = new FormulaDescriptor();
			result.Width = 80;
			result.Format = (columnType == ColumnBase.ColumnType.type_Double) ? "#,#0.00" : string.Empty;
			result.addinFirstColor = result.FirstColor = (columnType == ColumnBase.ColumnType.type_Double) ? System.Drawing.Color.LightSkyBlue : System.Drawing.Color.Yellow;
			result.addinSecondColor = result.SecondColor = (columnType == ColumnBase.ColumnType.type_Double) ? System.Drawing.Color.RoyalBlue : System.Drawing.Color.YellowGreen;
			result.ForeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			result.addinForeBrush = System.Drawing.Brushes.Black;
			result.ColumnIndex = cubeColumn.Count;
			cubeColumn.Add(result);
			// After InsertColumn grows the list, entries shift right by one and the new index is
			// written to slot 0. The newest measure column therefore comes first.
			InsertColumn(ref measureColumn, ref measureCount, 0);
			for(int i = measureCount - 1; i > 0; i--) {
				measureColumn[i] = measureColumn[i - 1];
			}
			measureColumn[0] = result.ColumnIndex;
			return result;
		}

		internal CubeColumn AddReferentialColumn(string columnId) {
			// Returns null when the name is unknown, or when no loaded measure column is flagged
			// reference_Measure and points at the named column's space. That found column supplies
			// the values, and defColumn is kept as DataColumn for AggregateByReference.
			int index = measure.DataSpace.ConvertNameToIndex(columnId);
			if(index < 0) return null;
			ColumnBase defColumn = measure.DataSpace.Columns[index];
			ColumnBase refColumn = null;
			ColumnSpace refSpace = defColumn.Space;
			for(int i = 0; i < measure.LoadedColumns; i++) {
				ColumnBase refCol = measure.Columns[i];
				if(refCol.ReferenceSpace == refSpace && (refCol.Type & ColumnBase.ColumnType.reference_Measure) == ColumnBase.ColumnType.reference_Measure) {
					refColumn = refCol;
					break;
				}
			}
			if(refColumn == null) return null;
			CubeColumn result = new CubeColumn();
			result.Status = CubeColumn.CubeColumnStatusEnum.Referencial;
			result.Id = defColumn.Name;
			result.Column = refColumn;
			result.DataColumn = defColumn;
			result.Width = 80;
			result.Format = "#,#0.00";
			result.FirstColor = System.Drawing.Color.LightGreen;
			result.SecondColor = System.Drawing.Color.ForestGreen;
			result.ForeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			result.addinFirstColor = result.FirstColor;
			result.addinSecondColor = result.SecondColor;
			result.addinForeBrush = System.Drawing.Brushes.Black;
			result.ColumnIndex = cubeColumn.Count;
			cubeColumn.Add(result);
			InsertColumn(ref measureColumn, ref measureCount, 0);
			for(int i = measureCount - 1; i > 0; i--) {
				measureColumn[i] = measureColumn[i - 1];
			}
			measureColumn[0] = result.ColumnIndex;
			return result;
		}

		/// <summary>
		/// Unlike the other Add methods, this does not put the column in any axis or measure list.
		/// ActiveData[1] = 3 is the default cluster count read by the vector quantization methods.
		/// </summary>
		internal CubeColumn AddVectorColumn(string columnId) {
			CubeColumn result = new CubeColumn();
			result.Status = CubeColumn.CubeColumnStatusEnum.Vector;
			result.Id = (columnId == null) ? "V->" + (DateTime.UtcNow.Ticks & 0x0fffffff).ToString() : columnId;
			result.Column = Data.CreateActiveColumn(measure, result.Id, ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension);
			result.Column.CoreText = "Vector";
			result.AnalyseIndex = 0;
			result.ActiveData[1] = 3;
			result.Width = 120;
			result.FirstColor = System.Drawing.Color.FromArgb(255, 211, 80);
			result.SecondColor = System.Drawing.Color.FromArgb(247, 92, 000);
			result.ForeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			result.addinFirstColor = result.FirstColor;
			result.addinSecondColor = result.SecondColor;
			result.addinForeBrush = System.Drawing.Brushes.Black;
			result.ColumnIndex = cubeColumn.Count;
			cubeColumn.Add(result);
			return result;
		}

		/// <summary>
		/// Recomputes every Active column on both axes. Each one is classified within its own
		/// position's context, and an Active column with no usable item column after it is cleared
		/// to 0.
		/// </summary>
		internal void ComputeActiveColumns() {
			ComputeDirectionalActiveColumn(horizontalCount, horizontalColumn);
			ComputeDirectionalActiveColumn(verticalCount, verticalColumn);
		}

		/// <summary>
		/// Toggles a column between Active and Deactive. On deactivation it records, by name, the
		/// context vector the column currently has on its axis, so ComputeDeactiveColumn can
		/// rebuild it after the layout changes. Reactivation drops that vector and re-enables every
		/// row of the column's dimension.
		/// </summary>
		internal void ChangeActiveColumn(CubeColumn cubeCol) {
			if(cubeCol.Status == CubeColumn.CubeColumnStatusEnum.Active) {
				int index = measure.GetColumnIndex(cubeCol.Column.Name);
				// A column not found among the measure columns is left unchanged, including its
				// status.
				if(index < 0) return;
				cubeCol.Status = CubeColumn.CubeColumnStatusEnum.Deactive;
				int colPosition = -1;
				int lengthTab = 0;
				int[] tab = null;
				for(int i = 0; i < horizontalCount; i++) {
					if(horizontalColumn[i] == index) {
						lengthTab = horizontalCount;
						tab = horizontalColumn;
						colPosition = i;
						break;
					}
				}
				if(colPosition < 0) {
					for(int i = 0; i < verticalCount; i++) {
						if(verticalColumn[i] == index) {
							lengthTab = verticalCount;
							tab = verticalColumn;
							colPosition = i;
							break;
						}
					}
				}
				string[] activeColumnIds = null;
				if(colPosition >= 0) {
					int[] contextVector = CreateContextActiveColumn(colPosition, lengthTab, tab);
					if(contextVector != null) {
						activeColumnIds = new string[contextVector.Length];
						for(int i = 0; i < contextVector.Length; i++) {
							activeColumnIds[i] = measure.Columns[contextVector[i]].Name;
						}
					}
				}
				cubeCol.VectorColumn = activeColumnIds;
			} else {
				cubeCol.Status = CubeColumn.CubeColumnStatusEnum.Active;
				cubeCol.VectorColumn = null;
				DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
				for(int i = 0; i < dimSpace.LoadedRows; i++) {
					dimSpace.SetDisableState(i, DimensionSpace.OBJECT_ENABLED);
				}
			}
		}

		/// <summary>
		/// Builds the column vector for an active column at colPosition: every column before it,
		/// then as the last entry the first later column that is Origin, Deactive or Calculated.
		/// Example: table [4,7,9,2] with colPosition 1, where column 9 is Active and column 2 is
		/// Origin, gives [4,2]. Returns null when no later column qualifies.
		/// </summary>
		private int[] CreateContextActiveColumn(int colPosition, int tabCount, int[] table) {
			int[] util = new int[colPosition + 1];
			for(int i = 0; i < colPosition; i++) {
				util[i] = table[i];
			}
			for(int i = colPosition + 1; i < tabCount; i++) {
				switch(cubeColumn[table[i]].Status) {
					case CubeColumn.CubeColumnStatusEnum.Origin:
					case CubeColumn.CubeColumnStatusEnum.Deactive:
					case CubeColumn.CubeColumnStatusEnum.Calculated:
						util[colPosition] = table[i];
						return util;
					default:
						continue;
				}
			}
			return null;
		}

		/// <summary>
		/// Only Active columns are computed here. Each uses the columns before it on the same axis
		/// as context and the next plain column as the item column.
		/// </summary>
		private void ComputeDirectionalActiveColumn(int tabCount, int[] table) {
			for(int i = 0; i < tabCount; i++) {
				CubeColumn cubeCol = cubeColumn[table[i]];
				if(cubeCol.Status != CubeColumn.CubeColumnStatusEnum.Active) continue;
				int[] activeIndexVector = this.CreateContextActiveColumn(i, tabCount, table);
				if(activeIndexVector != null) {
					this.ComputeActiveColumn(activeIndexVector, cubeCol);
					continue;
				}
				this.ClearActiveColumn(cubeCol);
			}
		}

		/// <summary>
		/// Hoare-style quicksort of activeSort by activeValue in descending order: values larger
		/// than the pivot move left. Callers fill activeSort with 0..count-1 first, and it is only
		/// called with count &gt; 0.
		/// </summary>
		private void SortActiveColumn(int lIndex, int uIndex) {
			int i = lIndex;
			int j = uIndex;
			double x = activeValue[activeSort[(i + j) >> 1]];
			do {
				while(x < activeValue[activeSort[i]]) i++;
				while(x > activeValue[activeSort[j]]) j--;
				if(i <= j) {
					int swap = activeSort[i];
					activeSort[i++] = activeSort[j];
					activeSort[j--] = swap;
				}
			} while(i < j);
			if(lIndex < j) SortActiveColumn(lIndex, j);
			if(i < uIndex) SortActiveColumn(i, uIndex);
		}

		/// <summary>
		/// Resets every loaded row's class to 0 and marks the dimension's group label as undefined.
		/// </summary>
		private void ClearActiveColumn(CubeColumn cubeCol) {
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			if(dimSpace != null) {
				dimSpace.GroupIdStr = "(UNDEFINED)";
			}
			int[] output = cubeCol.Column.integerData;
			for(int i = 0; i < measure.LoadedRows; i++) output[i] = 0;
		}

		/// <summary>
		/// ActiveData[7] becomes the number of percentage bands. With ActiveData[2] == 0 it is 1;
		/// otherwise it is ceil(99/step)-style: step 25 gives (99+25)/25 = 4 bands. The caption
		/// rows follow, two band sets (one per percentage) and a rest row.
		/// </summary>
		private void InitAnalysePareto(CubeColumn cubeCol, string activeName) {
			int[] output = cubeCol.ActiveData;
			output[7] = (output[2] == 0) ? 1 : (99+output[3])/output[3];
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			dimSpace.GroupIdStr = "Pareto on " + activeName;
			dimSpace.LoadedRows = 1;
			if(output[2] == 0) {
				dimSpace.AddRow(1, output[0].ToString() + "%");
				dimSpace.AddRow(2, output[1].ToString() + "%");
				dimSpace.AddRow(3, Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RestDisp"));
			} else {
				int opRange = output[3];
				int lv, hv = 0;
				string disp = output[0].ToString() + "% in [";
				// With step 25 this adds the bands 0÷25, 25÷50 and 50÷75, and then, once lv
				// reaches 100, the closing band 75÷100. That makes four rows, matching
				// ActiveData[7].
				for(lv = opRange; lv < 100; lv += opRange) {
					dimSpace.AddRow(0, disp + hv.ToString() + "÷" + lv.ToString() + ")%");
					hv = lv;
				}
				if(lv >= 100)
					dimSpace.AddRow(0, disp + hv.ToString() + "÷100)%");
				hv = 0;
				disp = output[1].ToString() + "% in [";
				for(lv = opRange; lv < 100; lv += opRange) {
					dimSpace.AddRow(0, disp + hv.ToString() + "÷" + lv.ToString() + ")%");
					hv = lv;
				}
				if(lv >= 100)
					dimSpace.AddRow(0, disp + hv.ToString() + "÷100)%");
				dimSpace.AddRow(3000, Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RestDisp"));
			}
			// Rows outside the enabled range get class 0, which means no class.
			int[] destArea = cubeCol.Column.integerData;
			int[] index = measure.Index;
			for(int i = measure.EnabledRows; i < measure.LoadedRows; i++) {
				destArea[index[i]] = 0;
			}
		}

		/// <summary>
		/// Walks the partition's cells from the largest value down until they reach ActiveData[0]
		/// percent of the non-null total. Those cells get one band class. It then continues until
		/// ActiveData[1] percent and gives the extra cells a second band class. All other cells
		/// keep the rest class. The bands depend on the share of cells used, and ids marks each
		/// band that is used so PureColumn can drop the empty ones.
		/// </summary>
		private void AnalysePareto(int count, CubeColumn cubeCol) {
			if(count == 0) return;
			int[] output = cubeCol.Column.integerData;
			for(int i = 0; i < count; i++) activeSort[i] = i;
			SortActiveColumn(0, count - 1);
			int pos = activeSequence[0];
			int max = activeSequence[count];
			// Default class for every row in the partition. With 2*levels+1, it points past both
			// band sets, at the rest row.
			int disc = cubeCol.ActiveData[7]*2 + 1;
			for(int i = pos; i < max; i++) output[activeIndex[i]] = disc;
			double total = 0;
			for(int i = 0; i < count; i++)
				if(activeValue[i] != NullDouble)
					total += activeValue[i];
			double chkLvl = total * (cubeCol.ActiveData[0] / 100d);
			double lastLvl = total * (cubeCol.ActiveData[1] / 100d);
			total = 0;
			int valtop = 0;
			do {
				total += activeValue[activeSort[valtop++]];
			} while(total < chkLvl && valtop < count);
			int sub = valtop;
			disc = cubeCol.ActiveData[7]; //level count
			// Band index from the share of cells needed. For example, with 4 levels, 10 cells and
			// valtop 3, the result is 3*4/10 + 1 = 2. With a single level the result is always 1,
			// and the second set then yields 2.
			int group = valtop*disc / count + ((valtop == count)? 0 : 1);
			int[] ids = (cubeCol.Column.ReferenceSpace as DimensionSpace).ID;
			ids[group] = 1; // group count for output pareto
			for(int i = 0; i < valtop; i++) {
				int ix = activeSort[i];
				pos = activeSequence[ix];
				max = activeSequence[ix + 1];
				for(; pos < max; pos++) {
					output[activeIndex[pos]] = group;
				}
			}
			// Continues from where the first threshold stopped, so the cells from sub to valtop
			// are only those needed to reach the second percentage.
			while(total < lastLvl && valtop < count) {
				total += activeValue[activeSort[valtop++]];
			}
			int subGroup = disc + valtop*disc/count + ((valtop == count)? 0 : 1);
			ids[subGroup] = 1; // group count for output pareto
			for(int i = sub; i < valtop; i++) {
				int ix = activeSort[i];
				pos = activeSequence[ix];
				max = activeSequence[ix + 1];
				for(; pos < max; pos++) {
					output[activeIndex[pos]] = subGroup;
				}
			}
		}

		/// <summary>
		/// Compacts a Pareto dimension. Rows marked in ID are renumbered 1, 2, 3… in order, each
		/// enabled row's class is remapped through that table, and the marked captions move down to
		/// the new positions. For example, marked rows 2 and 5 become 1 and 2, and LoadedRows
		/// becomes 3.
		/// </summary>
		private void PureColumn(CubeColumn cubeCol) {
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			if(dimSpace != null) {
				int[] status = dimSpace.ID;
				int count = 1;
				for(int i = 1; i < dimSpace.LoadedRows; i++) if(status[i] > 0) status[i] = count++;
				int[] output = cubeCol.Column.integerData;
				for(int i = 0; i < measure.EnabledRows; i++) {
					int ix = measure.Index[i];
					int z = output[ix];
					output[ix] = status[z];
				}
				count = 1;
				string[] a = dimSpace.Caption;
				for(int i = 1; i < dimSpace.LoadedRows; i++) {
					if(status[i] > 0) {
						if(i > count) a[count] = a[i];
						count++;
					}
				}
				dimSpace.LoadedRows = count;
			}
		}

		/// <summary>
		/// Sets ActiveData[7] to the number of rank rows. In percentage mode it is a share of the
		/// item column's dimension rows (250 rows at 10% gives 25), or of all measure rows when
		/// that column has no dimension, and it is then capped at 1000. The minimum is 1. Rows
		/// 1..count are labelled top or bottom by ActiveData[0], and row count+1 is the rest row.
		/// </summary>
		private void InitAnalyseRank(CubeColumn cubeCol, string activeName, int maximalElement) {
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			dimSpace.GroupIdStr = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RankOn", new object[] {activeName});
			int count = cubeCol.ActiveData[1];
			if(cubeCol.ActiveData[2] != 0) { // percentage
				DimensionSpace maxCol = cubeColumn[maximalElement].Column.ReferenceSpace as DimensionSpace;
				int max = (maxCol == null) ? measure.LoadedRows : maxCol.LoadedRows;
				count = (int)Math.Round(max * cubeCol.ActiveData[1] / 100d);
				if(count <= 0) count = 1;
				if(maxCol == null && count > 1000) count = 1000;
			}
			cubeCol.ActiveData[7] = count;

			dimSpace.LoadedRows = 1;
			string percent = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), (cubeCol.ActiveData[0] == 0) ? "TopDisp" : "BottomDisp");
			for(int i = 1; i <= count; i++) {
				dimSpace.AddRow(i, string.Format(percent, i));
			}
			dimSpace.AddRow(count + 1, Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RestDisp"));
			int[] destArea = cubeCol.Column.integerData;
			int[] index = measure.Index;
			for(int i = measure.EnabledRows; i < measure.LoadedRows; i++) {
				destArea[index[i]] = 0;
			}
		}

		/// <summary>
		/// Ranks the cells of one partition and writes the rank as the class of each cell's rows.
		/// Cells outside the first repCount ranks keep ActiveData[7]+1, the rest row. repCount is
		/// clamped to the range 1..min(count, ActiveData[7]).
		/// </summary>
		private void AnalyseRank(int count, CubeColumn cubeCol) {
			if(count == 0) return;
			int[] output = cubeCol.Column.integerData;
			for(int i = 0; i < count; i++) activeSort[i] = i;
			SortActiveColumn(0, count - 1);
			int pos = activeSequence[0];
			int max = activeSequence[count];
			int disc = cubeCol.ActiveData[7] + 1;
			for(int i = pos; i < max; i++) output[activeIndex[i]] = disc;
			int repCount = (cubeCol.ActiveData[2] == 0) ? cubeCol.ActiveData[1] : (int)Math.Round(count*cubeCol.ActiveData[1]/100d);
			if (repCount >= disc) repCount = disc - 1;
			if (repCount > count) repCount = count;
			if (repCount <= 0) repCount = 1;
			// ActiveData[0] == 0 walks from the largest value down, while any other value walks
			// from the smallest up along the descending sort.
			int n = (cubeCol.ActiveData[0] == 0)? 1 : -1;
			int v = (cubeCol.ActiveData[0] == 0)? 0 : count - 1;
			double chk = double.MaxValue;
			int mul = 1;
			int rnk = 0;
			int ix = cubeCol.ActiveData[3];
			do {
				int ai = activeSort[v];
				pos = activeSequence[ai];
				max = activeSequence[ai + 1];
				double val = activeValue[ai];
				// ActiveData[3] picks the rank style. 0 gives every cell a new rank. 1 gives equal
				// values one shared rank and has no gaps. 2 gives ties a shared rank and skips
				// ahead: the values 9, 9, 7 get ranks 1, 1, 3, because mul counts the tied cells.
				switch(ix) {
					case 0:
					rnk++;
					if (rnk > repCount) return;
					break;
					case 1:
					if(val != chk) {
						chk = val;
						rnk++;
						if (rnk > repCount) return;
					}
					break;
					case 2:
					if(val != chk) {
						chk = val;
						rnk += mul;
						mul = 1;
						if (rnk > repCount) return;
					} else {
						mul++;
					}
					break;
				}
				for(int i = pos; i < max; i++) {
					output[activeIndex[i]] = rnk;
				}
				v += n;
			} while ((v >= 0) && (v < count));
		}

		/// <summary>
		/// ActiveData[0] is a 4-bit mask of enabled ranges. Range k covers (ActiveValue[k],
		/// ActiveValue[k+1]], so ActiveValue needs at least five entries. An enabled range gets its
		/// description, or a label built from its bounds, with ±infinity ends written as -OO/+OO. A
		/// rest row closes the list.
		/// </summary>
		private void InitAnalyseRange(CubeColumn cubeCol, string activeName) {
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			dimSpace.GroupIdStr = "Range on " + activeName;
			dimSpace.LoadedRows = 1;
			int act2 = 0, mul = 1;
			while(act2 < 4) {
				if((cubeCol.ActiveData[0] & mul) > 0) {
					if(string.IsNullOrEmpty(cubeCol.ActiveDescription[act2])) {
						double x = cubeCol.ActiveValue[act2]; double y = cubeCol.ActiveValue[act2+1];
						string range = ((x == double.MinValue)? "-OO" : x.ToString("#,#0.##")) + " , " +
										((y == double.MaxValue)? "+OO" : y.ToString("#,#0.##"));
						dimSpace.AddRow(act2, range);
					} else {
						dimSpace.AddRow(act2, cubeCol.ActiveDescription[act2]);
					}
				}
				act2++; mul <<= 1;
			}
			dimSpace.AddRow(10, Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RestDisp"));
			int[] destArea = cubeCol.Column.integerData;
			int[] index = measure.Index;
			for(int i = measure.EnabledRows; i < measure.LoadedRows; i++) {
				destArea[index[i]] = 0;
			}
		}

		/// <summary>
		/// Each cell's class is its 1-based position among the enabled ranges. With mask 0101 and a
		/// value inside range 2, range 0 fails (nx = 1), range 1 is skipped, range 2 matches, and
		/// the class is 2. A value in no enabled range gets the number of enabled ranges + 1, the
		/// rest row.
		/// </summary>
		private void AnalyseRange(int count, CubeColumn cubeCol) {
			int[] output = cubeCol.Column.integerData;
			double[] tab = cubeCol.ActiveValue;
			int mask = cubeCol.ActiveData[0];
			for(int i = 0; i < count; i++) {
				int pos = activeSequence[i];
				int max = activeSequence[i+1];
				double val = activeValue[i];
				int nx = 0;
				int act = 1, mul = 1;
				while(act <= 4) {
					if((mask & mul) > 0) {
						if(val <= tab[act] && val > tab[act - 1]) break;
						nx++;
					}
					act++; mul <<= 1;
				}
				nx++;
				for(int j = pos; j < max; j++) {
					output[activeIndex[j]] = nx;
					}
			}
		}

		/// <summary>
		/// Ensures the dimension has exactly four rows, row 0 and three classes. ActiveData[0] then
		/// sets the captions: 0 arithmetic mean, 1 geometric mean, 2 harmonic mean, 3 median.
		/// </summary>
		private void InitAnalyseMean(CubeColumn cubeCol, string activeName) {
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			dimSpace.GroupIdStr = "Mean on " + activeName;
			if(dimSpace.LoadedRows < 4) {
				int count = 4 - dimSpace.LoadedRows;
				for(int i = 0; i < count; i++)
					dimSpace.AddRow(dimSpace.LoadedRows, string.Empty);
			}
			dimSpace.LoadedRows = 4;
			int mode = cubeCol.ActiveData[0];
			switch(mode) {
				case 0:
				dimSpace.Caption[1] = "Over arithmetic mean";
				dimSpace.Caption[2] = "Arithmetic mean";
				dimSpace.Caption[3] = "Below arithmetic mean";
				break;
				case 1:
				dimSpace.Caption[1] = "Over geometric mean";
				dimSpace.Caption[2] = "Geometric mean";
				dimSpace.Caption[3] = "Below geometric mean";
				break;
				case 2:
				dimSpace.Caption[1] = "Over harmonic mean";
				dimSpace.Caption[2] = "Harmonic mean";
				dimSpace.Caption[3] = "Below harmonic mean";
				break;
				case 3:
				dimSpace.Caption[1] = "Over median";
				dimSpace.Caption[2] = "Median";
				dimSpace.Caption[3] = "Below median";
				break;
			}
			int[] destArea = cubeCol.Column.integerData;
			int[] index = measure.Index;
			for(int i = measure.EnabledRows; i < measure.LoadedRows; i++) {
				destArea[index[i]] = 0;
			}
		}

		/// <summary>
		/// Computes the partition's reference value in 'under' and 'over'. For the means both hold
		/// the same number. For the median, after a descending sort, 'over' is the upper middle and
		/// 'under' the lower middle. Example: [9,7,5,3] gives over 7 and under 5, while [9,7,5]
		/// gives 7 for both.
		/// </summary>
		private void AnalyseMean(int count, CubeColumn cubeCol) {
			int[] output = cubeCol.Column.integerData;
			double over = 0, under = 0;
			int mode = cubeCol.ActiveData[0];
			switch(mode) {
				case 0:
				for(int i = 0; i < count; i++)
					under += activeValue[i];
				under /= count;
				over = under;
				break;
				case 1:
				under = 1;
				for(int i = 0; i < count; i++)
					under *= activeValue[i];
				under = Math.Pow(under, 1d / count);
				over = under;
				break;
				case 2:
				for(int i = 0; i < count; i++)
					under += 1d / activeValue[i];
				under = count / under;
				over = under;
				break;
				case 3: {
						for(int i = 0; i < count; i++) activeSort[i] = i;
						SortActiveColumn(0, count - 1);
						int trsg = (count - 1) >> 1;
						over = activeValue[activeSort[trsg]];
						under = activeValue[activeSort[trsg + ((count & 1) == 1 ? 0 : 1)]];
					}
					break;
			}
			bool sortedMode = cubeCol.ActiveData[0] == 3;
			for(int i = 0; i < count; i++) {
				int j = (sortedMode) ? activeSort[i] : i;
				int pos = activeSequence[j];
				int max = activeSequence[j+1];
				double val = activeValue[j];
				// Class 1 is above 'over', 3 is below 'under', and 2 is anything in between,
				// including exact equality.
				int disc = (val < under) ? 3 : ((val > over) ? 1 : 2);
				for(int p = pos; p < max; p++) {
					output[activeIndex[p]] = disc;
				}
			}
		}

		/// <summary>
		/// Label for the analysis: the item column's name, followed by " in " and the nearest
		/// context column's name when there is one.
		/// </summary>
		private string CreateActiveName(int[] tab) {
			CubeColumn cubeCol = cubeColumn[tab[tab.Length - 1]];
			string result = cubeCol.ToString();
			if(tab.Length > 1) {
				cubeCol = cubeColumn[tab[tab.Length - 2]];
				result += " in " + cubeCol.ToString();
			}
			return result;
		}

		/// <summary>
		/// Rebuilds a deactivated column from the column names saved by ChangeActiveColumn. It does
		/// nothing when none were saved.
		/// </summary>
		internal void ComputeDeactiveColumn(CubeColumn cubeCol) {
			string[] activeIdVector = cubeCol.VectorColumn;
			if(activeIdVector != null) {
				int[] index = new int[activeIdVector.Length];
				for(int i = 0; i < index.Length; i++) {
					index[i] = measure.GetColumnIndex(activeIdVector[i]);
				}
				this.ComputeActiveColumn(index, cubeCol);
			}
		}

		/// <summary>
		/// Sorts the enabled rows by the columns in tab, the last being the item column and the
		/// others its context. It then walks runs of equal values to produce one aggregate per
		/// cell. Each time the innermost context value changes, the cells gathered so far form a
		/// partition and are classified, so ranks and percentages are relative within each context
		/// group.
		/// </summary>
		private void ComputeActiveColumn(int[] tab, CubeColumn cubeCol) {
			// Buffers hold LoadedRows+1 entries because activeSequence needs a closing end offset
			// after the last cell. They are reallocated only when too small.
			if(activeIndex == null || activeIndex.Length <= measure.LoadedRows) {
				activeIndex = new int[measure.LoadedRows + 1];
				activeValue = new double[measure.LoadedRows + 1];
				activeSequence = new int[measure.LoadedRows + 1];
				activeSort = new int[measure.LoadedRows];
			}
			for(int i = 0; i < measure.LoadedRows; i++) {
				activeIndex[i] = measure.Index[i];
			}
			measure.Sort(tab, 0, 0, measure.EnabledRows - 1, activeIndex);

			string activeName = CreateActiveName(tab);
			switch(cubeCol.Analysis) {
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto:
				this.InitAnalysePareto(cubeCol, activeName);
				break;
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank:
				this.InitAnalyseRank(cubeCol, activeName, tab[tab.Length - 1]);
				break;
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange:
				this.InitAnalyseRange(cubeCol, activeName);
				break;
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian:
				this.InitAnalyseMean(cubeCol, activeName);
				break;
			}

			// The analysed measure comes from AnalyseIndex. A column with a Calculation delegate
			// uses that delegate; any other column aggregates with its own function. The cache is
			// cleared so that stale aggregates are not reused.
			CubeColumn aggCol = cubeColumn[cubeCol.AnalyseIndex];
			ColumnBase aggColSource = measure.Columns[cubeCol.AnalyseIndex];
			AggregateFunction aggFunc = cubeColumn[cubeCol.AnalyseIndex].Aggregation;
			aggColSource.ClearCache();

			int[] step = new int[tab.Length];
			ColumnBase[] sourceTab = new ColumnBase[tab.Length];
			for(int i = 0; i < tab.Length; i++)
				sourceTab[i] = measure.Columns[tab[i]];
			int en = measure.EnabledRows;
			// n is the position of the innermost context column. With a single-column tab it is
			// -1, so no partition break happens and all cells form one partition.
			int n = tab.Length - 2;
			int jx = 0;
			bool pending = false;
			int end = 0;
			for(; end < en;) {
				int ix = end;
				end = en;
				// For each column in order, a run that has ended is re-measured from ix, limited
				// by the enclosing column's run end. A run still open keeps its stored end. After
				// the loop, end is the end of the smallest cell that starts at ix.
				for(int d = 0; d < tab.Length; d++) {
					if(step[d] <= ix) {
						end = step[d] = sourceTab[d].GetSequence(ix, end - 1, activeIndex);
						if(d == n && ix > 0) pending = true;
					} else {
						end = step[d];
					}
				}
				// A new innermost-context run started at ix, so the previous partition is closed:
				// its end offset is written, and its cells are classified before jx restarts at 0.
				if(pending) {
					activeSequence[jx] = ix;
					ActiveColumnPartition(jx, cubeCol);
					pending = false;
					jx = 0;
				}
				double val = (aggCol.Calculation == null) ? aggColSource.Aggregate(activeIndex, ix, end, aggFunc) :
										aggCol.Calculation(activeIndex, ix, end);
				// NaN aggregates are stored as NullDouble so that the Pareto totals can skip them.
				activeValue[jx] = (double.IsNaN(val))? NullDouble : val;
				activeSequence[jx] = ix;
				jx++;
			}
			// Closes and classifies the last partition, which never triggers the pending flag.
			activeSequence[jx] = end;
			ActiveColumnPartition(jx, cubeCol);
			// Pareto marks only the bands it used, so the dimension is compacted once after all
			// partitions are done.
			if(cubeCol.Analysis == CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto) {
				PureColumn(cubeCol);
			}
		}

		private void ActiveColumnPartition(int count, CubeColumn cubeCol) {
			switch(cubeCol.Analysis) {
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto:
				this.AnalysePareto(count, cubeCol);
				break;
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank:
				this.AnalyseRank(count, cubeCol);
				break;
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange:
				this.AnalyseRange(count, cubeCol);
				break;
				case CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian:
				this.AnalyseMean(count, cubeCol);
				break;
			}
		}

		/// <summary>
		/// Prepares a vector column. The dimension gets count+1 rows, row 0 plus one per cluster,
		/// and every enabled row starts in class 1 while disabled rows get 0. Split mode relies on
		/// this starting state, because its first centroid is the mean over class 1.
		/// </summary>
		internal void InitVectorQuantization(CubeColumn cubeCol) {
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			dimSpace.GroupIdStr = "Vector quantization";
			int count = cubeCol.ActiveData[1];
			if(dimSpace.LoadedRows <= count) {
				for(int i = 0, missing = count - dimSpace.LoadedRows; i <= missing; i++)
					dimSpace.AddRow(dimSpace.LoadedRows, string.Empty);
			}
			// Growth above adds rows until LoadedRows exceeds count. This assignment then trims
			// any extra rows so that exactly count+1 remain.
			dimSpace.LoadedRows = (int)(count + 1);
			int[] destArea = cubeCol.Column.integerData;
			int[] index = measure.Index;
			for(int i = 0; i < measure.EnabledRows; i++) {
				destArea[index[i]] = 1;
			}
			for(int i = measure.EnabledRows; i < measure.LoadedRows; i++) {
				destArea[index[i]] = 0;
			}
		}

		/// <summary>
		/// Finds the minimum and maximum over enabled non-null values. If all values are null, both
		/// stay 0. Scale is stored as 1 / range, so a difference times Scale is in range units. A
		/// zero range uses scale 1.
		/// </summary>
		private void ComputeDescriptorForDouble(ColumnStatsDescriptor descriptor) {
			doubleType[] data = descriptor.Column.doubleData;
			int[] index = measure.Index;
			double min = 0, max = 0;
			int i = 0;
			double temp;
			for(; i < measure.EnabledRows; i++) {
				temp = data[index[i]].Value;
				if(temp != NullDouble) {
					min = max = temp;
					break;
				}
			}
			for(; i < measure.EnabledRows; i++) {
				double v = data[index[i]].Value;
				if(v != NullDouble) {
					if(max < v) max = v;
					if(min > v) min = v;
				}
			}
			descriptor.Min = min;
			descriptor.Max = max;
			max -= min;
			descriptor.Scale = (max == 0) ? 1 : 1 / max;
		}

		/// <summary>
		/// Same computation as the double version, but decimal.MinValue marks a missing value. Min
		/// and Max are converted through decimalType before the scale is derived.
		/// </summary>
		private void ComputeDescriptorForDecimal(ColumnStatsDescriptor descriptor) {
			decimalType[] data = descriptor.Column.decimalData;
			int[] index = measure.Index;
			decimal min = new decimal(), max = new decimal();
			int i = 0;
			decimal temp;
			for(; i < measure.EnabledRows; i++) {
				temp = data[index[i]].Value;
				if(temp != decimal.MinValue) {
					min = max = temp;
					break;
				}
			}
			for(; i < measure.EnabledRows; i++) {
				decimal v = data[index[i]].Value;
				if(v != decimal.MinValue) {
					if(max < v) max = v;
					if(min > v) min = v;
				}
			}
			decimalType t;
			t.Value = min;
			descriptor.Min = (double)t;
			t.Value = max;
			descriptor.Max = (double)t;
			double d = descriptor.Max - descriptor.Min;
			descriptor.Scale = (d == 0) ? 1 : 1 / d;
		}

		/// <summary>
		/// Assigns each enabled row to the nearest centroid by squared distance, with every
		/// coordinate scaled by 1/range. Coordinates missing on the row are left out. For example,
		/// with a range of 50, a difference of 10 contributes 0.2² = 0.04. Slot 0 is never used, so
		/// classes run from 1. The pass also rebuilds each centroid's MSE and member count and the
		/// overall totalMSE.
		/// </summary>
		private void ComputeClassForColumn(int[] classificationColumn, ColumnStatsDescriptor[] vectorSpace, VectorDescriptor[] centroids) {
			totalMSE = 0;
			for(int i = 1; i < centroids.Length; i++) { 
				centroids[i].MSE = 0;
				centroids[i].VectorCounter = 0;
			}
			int[] index = measure.Index;
			for(int i = 0; i < measure.EnabledRows; i++) {
				int x = index[i];
				double ox = double.MaxValue;
				int cls = 0;
				for(int j = 1; j < centroids.Length; j++) {
					double[] av = centroids[j].Vector;
					double r;
					double d = 0;
					for(int k = 0; k < vectorSpace.Length; k++) {
						ColumnStatsDescriptor v = vectorSpace[k];
						r = v.IsDouble ? v.Column.doubleData[x].Value : (double)v.Column.decimalData[x];
						// A decimal value whose conversion gives NaN is treated like the double
						// missing-value marker.
						if(!v.IsDouble && double.IsNaN(r)) r = NullDouble;
						if(r != NullDouble) {
							r = (r - av[k]) * v.Scale;
							d += r * r;
						}
					}
					if(d < ox) {
						ox = d;
						cls = j;
					}
				}
				classificationColumn[x] = cls;
				centroids[cls].MSE += ox;
				centroids[cls].VectorCounter++;
				totalMSE += ox;
			}
		}

		/// <summary>
		/// Moves each centroid to the mean of its rows, one coordinate at a time over the non-null
		/// values only. A coordinate with no values goes to the midpoint of the column's range. A
		/// centroid with no values at all is replaced by a random vector so that it can pick up
		/// rows again.
		/// </summary>
		private void ComputeCentroids(int[] classificationColumn, ColumnStatsDescriptor[] vectorSpace, VectorDescriptor[] centroids) {
			for(int i = 1; i < centroids.Length; i++)
				centroids[i].Clear();
			int[] index = measure.Index;
			for(int i = 0; i < measure.EnabledRows; i++) {
				int x = index[i];
				int cls = classificationColumn[x];
				for(int j = 0; j < vectorSpace.Length; j++) {
					ColumnStatsDescriptor v = vectorSpace[j];
					double r = v.IsDouble ? v.Column.doubleData[x].Value : (double)v.Column.decimalData[x];
					if(!v.IsDouble && double.IsNaN(r)) r = NullDouble;
					if(r != NullDouble) {
						centroids[cls].Counter[j]++;
						centroids[cls].Vector[j] += r;
					}
				}
			}
			for(int i = 1; i < centroids.Length; i++) {
				VectorDescriptor omg = centroids[i];
				int sum = 0;
				for(int j = 0; j < omg.Vector.Length; j++) {
					int y = omg.Counter[j];
					if(y == 0) {
						omg.Vector[j] = (vectorSpace[j].Max + vectorSpace[j].Min)*0.5;
					} else omg.Vector[j] /= y;
					sum += y;}
				if(sum == 0) {
					centroids[i] = RandomVector(vectorSpace);
				}
			}
		}

		/// <summary>
		/// Chooses a centroid using its MSE figures, appends a clone of it as a new last slot, and
		/// pushes the two copies apart by the same tiny random offset in opposite directions. The
		/// offset is at most 0.00001 of each column's range, because dividing by Scale multiplies
		/// by the range. The next k-means passes can then separate the two copies. Slot 0 of the
		/// new array stays null, as before.
		/// </summary>
		private static void AddSingleCentroid(ColumnStatsDescriptor[] vectorSpace, ref VectorDescriptor[] centroids) {
			double mse = 0;
			int index = 0;
			for(int i = 1; i < centroids.Length; i++)
				if(centroids[i].MSE / centroids[i].VectorCounter >= mse) {
					mse = centroids[i].MSE;
					index = i;
				}
			VectorDescriptor[] u = new VectorDescriptor[centroids.Length + 1];
			for(int i = 1; i < centroids.Length; i++)
				u[i] = centroids[i];
			u[centroids.Length] = centroids[index].Clone();
			Random r = new Random();
			for(int i = 0; i < vectorSpace.Length; i++) {
				double delta = r.NextDouble()*0.00001 / vectorSpace[i].Scale;
				u[index].Vector[i] += delta;
				u[centroids.Length].Vector[i] -= delta;
			}
			centroids = u;
		}

		/// <summary>
		/// Draws each coordinate uniformly between Min and Max. A constant column uses a span of 1,
		/// so its values fall in [Min, Min+1).
		/// </summary>
		private VectorDescriptor RandomVector(ColumnStatsDescriptor[] vectorSpace) {
			VectorDescriptor r = new VectorDescriptor(vectorSpace.Length);
			for(int i = 0; i < vectorSpace.Length; i++) {
				ColumnStatsDescriptor v = vectorSpace[i];
				double d = ((v.Max == v.Min) ? 1 : (v.Max - v.Min));
				r.Vector[i] = v.Min + randomizer.NextDouble()*d;
			}
			return r;
		}


		/// <summary>
		/// Clusters the rows of the columns named in VectorColumn into ActiveData[1] classes.
		/// ActiveData[0] == 0 selects split mode: it starts from one mean centroid and adds
		/// centroids one at a time. Any other value runs k-means with 100 random restarts and keeps
		/// the lowest-error result. The result goes into the column's integer data, and the
		/// centroid strings become the captions. InitVectorQuantization must run first so that the
		/// dimension has enough rows.
		/// </summary>
		internal void ComputeVectorQuantization(CubeColumn cubeCol) {
			int count = cubeCol.ActiveData[1] + 1;
			if(cubeCol.VectorColumn == null || cubeCol.VectorColumn.Length == 0) return;
			string[] actives = cubeCol.VectorColumn;
			ColumnStatsDescriptor[] vectorSpace = new ColumnStatsDescriptor[actives.Length];
			// Slot 0 is unused, so k clusters need k+1 entries. Split mode starts with a single
			// centroid in slot 1.
			VectorDescriptor[] centroids = new VectorDescriptor[(cubeCol.ActiveData[0] == 0) ? 2 : count];
			for(int i = 0; i < actives.Length; i++) {
				vectorSpace[i] = new ColumnStatsDescriptor();
				vectorSpace[i].Column = this.Data.Columns[this.Data.ConvertNameToIndex(actives[i])];
				vectorSpace[i].IsDouble = (vectorSpace[i].Column.DataType == ColumnBase.ColumnType.type_Double);
				if(vectorSpace[i].IsDouble) ComputeDescriptorForDouble(vectorSpace[i]); else ComputeDescriptorForDecimal(vectorSpace[i]);
			}
			for(int i = 1; i < centroids.Length; i++) {
				centroids[i] = RandomVector(vectorSpace);
			}

			double changed = 0;
			int iterations = 0;

			// Each restart iterates assignment and update until totalMSE stops changing or 100
			// passes run. Centroids from the best restart are cloned into ctr, and the rows are
			// reassigned to them at the end.
			if(centroids.Length == count) {
				// K-Means
				double best = 1e300;
				VectorDescriptor[] ctr = new VectorDescriptor[centroids.Length];
				for(int i = 0; i < 100; i++) {
					for(int j = 1; j < centroids.Length; j++) {
						centroids[j] = RandomVector(vectorSpace);
					}

					iterations = 0;
					totalMSE = 0;
					do {
						changed = totalMSE;
						ComputeClassForColumn(cubeCol.Column.integerData, vectorSpace, centroids);
						ComputeCentroids(cubeCol.Column.integerData, vectorSpace, centroids);
						iterations++;
						// A true result from the callback sets i past the loop bound, so no
						// further restarts begin once the current restart's passes finish.
						if(ProcessingProgress != null && ProcessingProgress(0, i, totalMSE, best)) {
							i = 100;
						}
					} while(iterations < 100 && totalMSE != changed);
					if(totalMSE < best) {
						best = totalMSE;
						for(int j = 1; j < centroids.Length; j++) {
							ctr[j] = centroids[j].Clone();
						}
					}
				}
				for(int j = 1; j < centroids.Length; j++) {
					centroids[j] = ctr[j].Clone();
				}
				ComputeClassForColumn(cubeCol.Column.integerData, vectorSpace, centroids);

			} else {
				// In split mode, the class-1 column from Init makes this first update produce the
				// overall mean. Each split is followed by assignment and update passes until
				// totalMSE settles, and t reports the fraction of centroids built so far.
				ComputeCentroids(cubeCol.Column.integerData, vectorSpace, centroids);
				while(centroids.Length < count) {
					double t = (double)centroids.Length / (double)count;
					AddSingleCentroid(vectorSpace, ref centroids);
					iterations = 0;
					totalMSE = 0;
					do {
						changed = totalMSE;
						ComputeClassForColumn(cubeCol.Column.integerData, vectorSpace, centroids);
						ComputeCentroids(cubeCol.Column.integerData, vectorSpace, centroids);
						if(ProcessingProgress != null) {
							ProcessingProgress(0, iterations, t, totalMSE);
						}
						iterations++;
					} while(iterations < 100 && totalMSE != changed);
				}
			}

			// Caption slot i matches class i, so each cluster row shows its centroid coordinates
			// and member count.
			DimensionSpace dimSpace = cubeCol.Column.ReferenceSpace as DimensionSpace;
			for(int i = 1; i < centroids.Length; i++) {
				dimSpace.Caption[i] = centroids[i].ToString();
			}
			if(ProcessingProgress != null) {
				ProcessingProgress(1, 0, totalMSE, totalMSE);
			}
		}

		/// <summary>
		/// Gathers value statistics for the highlight rules of the measure columns. Slots with
		/// ClassScheme 0 are dropped, and ClassType records each slot's position. The enabled rows
		/// are sorted by the vertical and horizontal axis columns, every highlighted measure is
		/// aggregated per cell, and each non-NaN value is fed to the column's highlight slots, of
		/// which there are at most three. Each highlight finishes with ComputeHighlite.
		/// </summary>
		internal void CalculateHighlights(int maxHorizontal, int maxVertical) {
			for(int miasto = 0; miasto < measureCount; miasto++) {
				HighlightColumn[] hv = cubeColumn[measureColumn[miasto]].Highlights;
				for(int kot = 0; kot < hv.Length; kot++) {
					if(hv[kot] != null) {
						hv[kot].ClassType = kot;
						if(hv[kot].ClassScheme == 0) hv[kot] = null;
					}
				}
			}
			int amount = 0;
			for(int miasto = 0; miasto < measureCount; miasto++) {
				CubeColumn col = cubeColumn[measureColumn[miasto]];
				col.highlightIsActive = false;
				foreach(HighlightColumn hcol in col.Highlights){
					if(hcol != null) {
						col.highlightIsActive = true;
						amount++;
						break;
                    }
                }
			}
			if(amount == 0) return;
			// The vertical columns use positions 0..maxVertical-1 and the horizontal columns use
			// maxVertical..maxVertical+maxHorizontal, because the horizontal loop includes
			// maxHorizontal itself.
			int dimcount = maxHorizontal + maxVertical + 1;
			int[] maxarea = new int[dimcount];
			int[] oncc = new int[dimcount];
			ColumnBase[] columns = new ColumnBase[dimcount];

			for(int d1 = 0; d1 < maxVertical; d1++) {
				oncc[d1] = 0;
				int ix = verticalColumn[d1];
				ColumnBase h = columns[d1] = cubeColumn[ix].Column;
				// The matching measure column is searched from the cube column's index downward,
				// starting at the last loaded column when the index is larger. The search stops
				// above index 0, so a column that is not found, or found only at 0, leaves 0 in
				// maxarea.
				if(ix >= measure.LoadedColumns) ix = measure.LoadedColumns - 1;
				for(; ix > 0; ix--) {
					if(h == measure.Columns[ix]) {
						maxarea[d1] = ix;
						break;
					}
				}
			}
			for(int d2 = 0; d2 <= maxHorizontal; d2++) {
				oncc[maxVertical + d2] = 0;
				int ix = horizontalColumn[d2];
				ColumnBase h = columns[maxVertical + d2] = cubeColumn[ix].Column;
				if(ix >= measure.LoadedColumns) ix = measure.LoadedColumns - 1;
				for(; ix > 0; ix--) {
					if(h == measure.Columns[ix]) {
						maxarea[maxVertical + d2] = ix;
						break;
					}
				}
			}
			// A copy of the enabled row order is sorted so that measure.Index itself is left
			// untouched.
			int[] index = new int[measure.EnabledRows];
			System.Array.Copy(measure.Index, index, measure.EnabledRows);
			measure.Sort(maxarea, 0, 0, measure.EnabledRows - 1, index);
			CubeColumn[] colArray = new CubeColumn[amount];
			int z = 0;
			for(int miasto = 0; miasto < measureCount; miasto++) {
				CubeColumn col = cubeColumn[measureColumn[miasto]];
				if(col.highlightIsActive) {
					colArray[z++] = col;
					HighlightColumn[] hcol = col.Highlights;
					for(int i = 0; i < hcol.Length; i++)
						if(hcol[i] != null)
							hcol[i].Reset();
				}
			}

			int en = measure.EnabledRows;
			// The same run walk as in ComputeActiveColumn: each pass ends the cell at the first
			// axis-value change at any level, so every cell is one combination of axis values.
			for(int end = 0; end < en;) {
				int ix = end;
				end = en;
				for(int d = 0; d < dimcount; d++) {
					int r = oncc[d];
					if(r <= ix) end = oncc[d] = columns[d].GetSequence(ix, end - 1, index);
					else end = r;
				}
				for(int col = 0; col < amount; col++) {
					CubeColumn c = colArray[col];
					// The aggregation source depends on the column. A Calculation delegate wins; a
					// referential column aggregates its DataColumn through the reference; any
					// other column aggregates its own values.
					double val = (c.Calculation == null) ? (c.Status == CubeColumn.CubeColumnStatusEnum.Referencial) ?
						c.Column.AggregateByReference(index, ix, end, c.DataColumn, c.Aggregation) :
						c.Column.Aggregate(index, ix, end, c.Aggregation) :
						c.Calculation(index, ix, end);
					if(double.IsNaN(val))
						continue;
					if(c.Highlights[0] != null) c.Highlights[0].SetValues(val);
					if(c.Highlights[1] != null) c.Highlights[1].SetValues(val);
					if(c.Highlights[2] != null) c.Highlights[2].SetValues(val);
				}
			}
			foreach(CubeColumn c in colArray) {
				HighlightColumn[] hcol = c.Highlights;
				for(int i = 0; i < hcol.Length; i++)
					if(hcol[i] != null)
						hcol[i].ComputeHighlite();
			}
		}

		/// <summary>
		/// Writes a header of column names, then one line per enabled row in Index order. Fields
		/// are separated by semicolons and columns flagged reference_Measure are skipped. A missing
		/// double or decimal writes an empty field.
		/// </summary>
		public void Export(string fileName) {
			string sep = ";";
			StreamWriter sw = new StreamWriter(File.Open(fileName, FileMode.Create), UTF8Encoding.UTF8);
			MeasureSpace cubeSpace = measure;
			int end = cubeSpace.LoadedColumns - 1;
			for(int i = 0; i <= end; i++) {
				ColumnBase z = cubeSpace.Columns[i];
				if((z.Type & ColumnBase.ColumnType.reference_Measure) != ColumnBase.ColumnType.reference_Measure) {
					if(i > 0) sw.Write(sep);
					sw.Write(z.ToString());
				}
			}
			for(int i = 0; i < cubeSpace.EnabledRows; i++) {
				sw.WriteLine();
				int weHave = cubeSpace.Index[i];
				for(int j = 0; j <= end; j++) {
					ColumnBase z = cubeSpace.Columns[j];
					if((z.Type & ColumnBase.ColumnType.reference_Measure) != ColumnBase.ColumnType.reference_Measure) {
						if(j > 0) sw.Write(sep);
						switch(z.DataType) {
							case ColumnBase.ColumnType.type_String:
							sw.Write(z.stringData[weHave]);
							break;
							case ColumnBase.ColumnType.type_Double:
							doubleType yy = z.doubleData[weHave];
							// Date-typed doubles have 2 added before FromOADate. Whole values
							// print as a short date and fractional values include the time.
							if(yy != (doubleType)NullDouble) {
								if(z.ExternalType == ColumnBase.ExternalTypeEnum.typeDate) {
									DateTime dt = DateTime.FromOADate(yy.Value + 2);
									sw.Write((yy.Value == (int)yy.Value) ? dt.ToShortDateString() : dt.ToString());
								} else sw.Write(yy);
							}
							break;
							case ColumnBase.ColumnType.type_Decimal:
							decimalType yyZ = z.decimalData[weHave];
							if(yyZ.Value != decimal.MinValue) sw.Write(yyZ);
							break;
							case ColumnBase.ColumnType.type_Int32:
							DimensionSpace dimSpace = z.ReferenceSpace as DimensionSpace;
							if(dimSpace != null) {
								int yyX = z.integerData[weHave];
								// Dimension references write the caption for their id, and id 0
								// writes an empty field.
								sw.Write((yyX > 0) ? dimSpace.Caption[yyX] : string.Empty);
							}
							break;
						}
					}
				}
			}
			sw.Close();
			return;
		}
	}

}
