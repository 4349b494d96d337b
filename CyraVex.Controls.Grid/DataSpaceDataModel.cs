/*
 * Presents a multidimensional measure space as a flat grid. Each view column maps to a cube column
 * through the Columns list, and view rows map to stored rows through measureSpace.Index when the
 * index flag is set. Assigning MeasureSpace must happen before any other call. It builds the
 * column and sort lists, picks cube column 0 as the date column, and precomputes per-granularity
 * date tables. Sort reorders the shared Index in place. Filter either chains external predicates
 * or toggles dimension members, then reapplies the data space filter. String writes can spread to
 * every row of the same object that falls within the same date period.
 */
using System;
using DalnoVo.Controls.Grid;
using System.Collections.Generic;
using CyraVex.DataEngine;
using CyraVex.Types.Time;
using CyraVex.Types;

namespace CyraVex.Controls.Grid
{
	using DataSpace = CyraVex.DataEngine.DataSpace;
	public class DataSpaceDataModel : DalnoVo.Controls.Grid.IDataModel, DalnoVo.Controls.Grid.IDataSpanModel
	{
		private DataSpace dataSpace;
		private MeasureSpace measureSpace;
		private Columns columnModel;
		private SortColumns sortColumnModel;
		/// <summary>
		/// True sends every filter through FilterLocal. False sends conditions on dimension columns
		/// (cube index below DimensionCount) through FilterGlobal instead.
		/// </summary>
		private bool independentFilter = true;
		private bool rowSpanEnabled;
		private ColumnBase columnDate;
		/// <summary>
		/// Scratch buffer sized to DimensionCount in the MeasureSpace setter. SetStringValue fills
		/// it with the dimension member indices of the row being edited.
		/// </summary>
		private int[] objectIdx;
		/// <summary>
		/// Bounds applied before DateTime.FromOADate. Values outside them are clamped to
		/// DateTime.MinValue or MaxValue instead of being passed on.
		/// </summary>
		private double dateTimeMinimum = -657435d;
		private double dateTimeMaximum = 2958466d;

		/// <summary>
		/// One table per Granularity value, indexed by date-dimension row. Entry i holds the date
		/// DatePoint reports for dim.ID[i] at that granularity. Entry 0 is left at 0 and never
		/// filled.
		/// </summary>
		private int[][] granularity = new int[7][];

		public virtual DataSpace DataSpace
		{
			get
			{
				return dataSpace;
			}
			set
			{
				dataSpace = value;
			}
		}

		public virtual MeasureSpace MeasureSpace
		{
			get
			{
				return measureSpace;
			}
			set
			{
				// Replacing the space discards any customized column or sort lists, because both
				// are rebuilt at the end of this setter.
				measureSpace = value;

				objectIdx = new int[measureSpace.DimensionCount];

				if (measureSpace.Columns != null && measureSpace.Columns.Length > 0)
				{
					// Only cube column 0 is considered as the date column. SetStringValue relies
					// on the same position when it reads each row's date.
					columnDate = measureSpace.Columns[0];
					if (columnDate != null)
					{
						DimensionSpace dim = columnDate.ReferenceSpace as DimensionSpace;
						if (dim == null || dim.Dimension != 0)
							columnDate = null; // The date does not correspond to a date dimension
						else if (dim.LoadedRows <= 2) // Dates: 0, null(nulo), 1900, 1901, ..., 2000, ...
							columnDate = null; // The date contains only a one or two years

						if (columnDate != null)
						{
							DatePoint date = new DatePoint();
							int endRows = dim.LoadedRows;

							// For every granularity g, DatePoint is set to g and fed each ID. The
							// value read back from date.Date is stored, so rows falling in the
							// same period at g end up with equal entries.
							for (int g = 0; g < granularity.Length; g++)
							{
								date.Granularity = (CyraVex.Types.Time.Granularity)g;
								granularity[g] = new int[endRows];

								for (int i = 1; i < endRows; i++)
								{
									date.Date = dim.ID[i];
									granularity[g][i] = date.Date;
								}
							}
						}
					}
				}

				// Both lists are built last so they reflect the new space's column and dimension
				// counts.
				columnModel = new Columns(measureSpace);
				sortColumnModel = new SortColumns(measureSpace);
			}
		}

		public Columns ColumnModel
		{
			get
			{
				return columnModel;
			}
		}

		public SortColumns SortColumnModel
		{
			get
			{
				return sortColumnModel;
			}
		}

		public bool IndependentFilter
		{
			get
			{
				return independentFilter;
			}
			set
			{
				independentFilter = value;
			}
		}

		public bool RowSpanEnabled
		{
			get
			{
				return rowSpanEnabled;
			}
			set
			{
				rowSpanEnabled = value;
			}
		}

		public DataSpaceDataModel(DataSpace dataSpace, MeasureSpace measureSpace)
			: this(dataSpace, measureSpace, ColumnsFlags.Default)
		{
			
		}

		[Flags]
		public enum ColumnsFlags
		{
			Default = 0,
			RemoveMeasureReferenceColumn = 1
		}

		public DataSpaceDataModel(DataSpace dataSpace, MeasureSpace measureSpace, ColumnsFlags columnsFlags)
		{
			DataSpace = dataSpace;
			// Must run before the flag check, because the MeasureSpace setter is what creates
			// columnModel.
			MeasureSpace = measureSpace;

			if ((columnsFlags & ColumnsFlags.RemoveMeasureReferenceColumn) == ColumnsFlags.RemoveMeasureReferenceColumn)
			{
				// The i-- keeps the loop on the element that shifted into slot i after RemoveAt.
				// For example, with view list [0,1,2] and cube column 1 referencing a
				// MeasureSpace, the result is [0,2].
				for (int i = 0; i < columnModel.Count; i++)
					if (measureSpace.Columns[columnModel[i]].ReferenceSpace is MeasureSpace)
						columnModel.RemoveAt(i--);
			}
		}

		public virtual int GetColumnCount()
		{
			return columnModel.Count;
		}

		public virtual int GetRowCount()
		{
			return measureSpace.EnabledRows;
		}

		public virtual object GetDataAt(int r, int c)
		{
			return GetDataAt(r, c, true);
		}

		public virtual object GetDataAt(int r, int c, bool index)
		{
			// When index is true, r is a view position translated through the sorted/filtered
			// Index. When false, r is already a stored row.
			if (index) r = measureSpace.Index[r];
			c = columnModel[c];

			ColumnBase column = measureSpace.Columns[c];
			double d;

			switch (column.DataType)
			{
				case ColumnBase.ColumnType.type_Decimal: d = (double)column.decimalData[r];
					if (double.IsNaN(d)) return null;
					// Stored date values sit 2 below the OA date. SetDataAt subtracts 2 on write,
					// so a DateTime round-trips unchanged.
					if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate) return DoubleToDateTime(d + 2.0);
					return (column.Dictionary != null) ? column.Dictionary.GetDescription(d) :
						(object)d;
				case ColumnBase.ColumnType.type_Double: d = (double)column.doubleData[r];
					if (double.IsNaN(d)) return null;
					if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate) return DoubleToDateTime(d + 2.0);
					return (column.Dictionary != null) ? column.Dictionary.GetDescription(d) :
						(object)d;
				// Integer cells on a dimension return the member caption at that index. Otherwise
				// they return the raw integer.
				case ColumnBase.ColumnType.type_Int32:
					DimensionSpace dim = column.ReferenceSpace as DimensionSpace;
					return dim != null ? dim.Caption[column.integerData[r]] :
						(object)column.integerData[r];
				case ColumnBase.ColumnType.type_String: string s = column.stringData[r];
					return (column.Dictionary != null) ? column.Dictionary.GetDescription(s) :
						s;
			}
				// Reached for any other DataType.
				return null;
		}

		DateTime DoubleToDateTime(double d)
		{
			if(d < dateTimeMinimum)
				return DateTime.MinValue;
			if(d > dateTimeMaximum)
				return DateTime.MaxValue;
			return DateTime.FromOADate(d);
		}

		public virtual bool SetDataAt(object value, int r, int c)
		{
			return SetDataAt(value, r, c, true);
		}

		/// <summary>
		/// Any exception during the write, such as a bad row or column index, is caught and
		/// reported as false instead of propagating.
		/// </summary>
		public virtual bool SetDataAt(object value, int r, int c, bool index)
		{
			try
			{
				if (index) r = measureSpace.Index[r];
				c = columnModel[c];

				ColumnBase column = measureSpace.Columns[c];
				switch (column.DataType)
				{
					case ColumnBase.ColumnType.type_Decimal:
						if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
						{
							if (value != null)
							{
								if (value is DateTime)
									{ column.decimalData[r] = (decimalType)(((DateTime)value).ToOADate() - 2); return true; }
								else if (value is double)
									{ column.decimalData[r] = (decimalType)(double)value; return true; }
							}
							column.decimalData[r] = (decimalType)double.NaN;
							return true;
						}
						// Outside date columns only double or int values are accepted. Anything
						// else, including a numeric string, stores NaN.
						column.decimalData[r] = (decimalType)((value is double) ? (double)value : (value is int) ? (int)value : double.NaN);
					return true;
					case ColumnBase.ColumnType.type_Double:
						if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
						{
							if (value != null)
							{
								if (value is DateTime)
									{ column.doubleData[r] = (doubleType)(((DateTime)value).ToOADate() - 2); return true; }
								else if (value is double)
									{ column.doubleData[r] = (doubleType)(double)value; return true; }
							}
							column.doubleData[r] = (doubleType)double.NaN;
							return true;
						}
						column.doubleData[r] = (doubleType)((value is double) ? (double)value : (value is int) ? (int)value : double.NaN);
						return true;
					// An int is stored as the member index. Any other value is matched by exact
					// string equality against the dimension captions, and the first hit wins. With
					// no match, or with no dimension, index 0 is stored.
					case ColumnBase.ColumnType.type_Int32:
						if (value is int)
							{ column.integerData[r] = (int)value; return true; }
						else if (column.ReferenceSpace is DimensionSpace)
						{
							string s = (value != null) ? value.ToString() : null;
							string[] captions = ((DimensionSpace)column.ReferenceSpace).Caption;
							for (int i=0; i<captions.Length; ++i)
								if(s == captions[i])
									{ column.integerData[r] = i; return true; }
						}
						column.integerData[r] = 0; return true;
					case ColumnBase.ColumnType.type_String:
						string s0 = (value != null) ? value.ToString() : null;
						int dateStop = int.MinValue;
						int dateStart = int.MaxValue;
						// The range starts inverted (start MaxValue, stop MinValue). It only
						// becomes valid when ComputeDateRange finds at least two date rows in the
						// same period. A single match leaves start equal to stop, so the plain
						// single-cell write below is used.
						ComputeDateRange(column, r, ref dateStop, ref dateStart);
						if(dateStart < dateStop)
							SetStringValue(column, r, dateStop, dateStart, s0);
						else
							column.stringData[r] = s0;
						return true;
				}
			}
			catch
			{
				return false;
			}

			return false;
		}

		/// <summary>
		/// Applies only when a date column exists and the edited column has a Variable. The row's
		/// date bucket at the variable's granularity is looked up, and every date row with the same
		/// bucket value is scanned to find the lowest and highest such row. For example, at month
		/// granularity, a row dated in March yields the first and last date rows belonging to that
		/// March.
		/// </summary>
		void ComputeDateRange(ColumnBase column, int index, ref int dateStop, ref int dateStart)
		{
			// Is it a variable column?
			if (columnDate != null && column.Variable != null)
			{
				// The column date has the same granularity as the variable?
				int[] dates = granularity[(int)column.Variable.Granularity];
				// It must exist, but if it does not exist it is not a problem.
				int d = dates[columnDate.integerData[index]];

				// For each date for the given granularity ...
				for (int i = 1; i < dates.Length; i++)
					if (dates[i] == d)
					{
						if (i < dateStart) dateStart = i;
						if (i > dateStop)  dateStop  = i;
					}
			}
		}

		/// <summary>
		/// Propagates a string to all loaded rows that share the edited row's members on dimensions
		/// 1..DimensionCount-1 and whose date member (column 0) lies within dateStart..dateStop.
		/// The edited row itself matches, so it is always written. Rows are scanned by stored
		/// position, so hidden rows are updated too.
		/// </summary>
		void SetStringValue(ColumnBase column, int index, int dateStop, int dateStart, string stringValue)
		{
			int d = measureSpace.DimensionCount - 1; // Minus the date

			for(int i=0; i<=d; i++)
				objectIdx[i] = measureSpace.Columns[i].integerData[index];

			// Apply the changes for the same object for
			for (int r = 0; r < measureSpace.LoadedRows; r++)
			{
				int dd = d;

				// The loop walks from the last dimension down and stops at the first mismatch. It
				// only reaches 0 when every non-date dimension is equal.
				for (; dd > 0; dd--)
					if (measureSpace.Columns[dd].integerData[r] != objectIdx[dd])
						break;

				// If it is the same object ...
				if (dd == 0)
				{
					int dx = measureSpace.Columns[0].integerData[r];
					if(dateStart <= dx && dx <= dateStop)
						column.stringData[r] = stringValue;
				}
			}
		}

		/// <summary>
		/// Returns the cube column's Text for the mapped view column.
		/// </summary>
		public virtual string GetColumnName(int c)
		{
			c = columnModel[c];
			return measureSpace.Columns[c].Text;
		}

		/// <summary>
		/// Mirrors what GetDataAt returns: any column with a Dictionary yields descriptions, so
		/// string; date-typed numbers yield DateTime; integer dimension columns yield captions.
		/// </summary>
		public virtual Type GetColumnType(int c)
		{
			c = columnModel[c];
			ColumnBase column = measureSpace.Columns[c];

			if (column.Dictionary == null)
				switch (column.DataType)
				{
					case CyraVex.DataEngine.ColumnBase.ColumnType.type_Decimal:
						return (column.ExternalType == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.typeDate) ? typeof(DateTime) : typeof(double);
					case CyraVex.DataEngine.ColumnBase.ColumnType.type_Double:
						return (column.ExternalType == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.typeDate) ? typeof(DateTime) : typeof(double);
					case CyraVex.DataEngine.ColumnBase.ColumnType.type_Int32:
						return (column.ReferenceSpace is CyraVex.DataEngine.DimensionSpace) ? typeof(string) : typeof(int);
					case CyraVex.DataEngine.ColumnBase.ColumnType.type_String:
						return typeof(string);
				}
			else
				return typeof(string);

			return null;
		}

		/// <summary>
		/// The clicked column becomes the primary key, followed by the configured sort columns with
		/// duplicates dropped. For example, view column 2 mapped to cube 5 with sort list [0,1,2]
		/// sorts by [5,0,1,2].
		/// </summary>
		public virtual void Sort(int c, DalnoVo.Controls.Grid.SortType t)
		{
			List<int> sortColumns = new List<int>();

			sortColumns.Add(c = columnModel[c]);

			for (int i = 0; i < sortColumnModel.Count; i++)
			{
				int cs = sortColumnModel[i];

				if (!sortColumns.Contains(cs))
					sortColumns.Add(cs);
			}

			switch (t)
			{
				case DalnoVo.Controls.Grid.SortType.Ascending:
					{
						// Sort
						measureSpace.Sort(sortColumns.ToArray());
					}
					break;
				// Descending sorts ascending and then reverses the first EnabledRows entries of
				// Index in place. With 5 rows, slots 0↔4 and 1↔3 swap and slot 2 stays.
				case DalnoVo.Controls.Grid.SortType.Descending:
					{
						// Sort
						measureSpace.Sort(sortColumns.ToArray());

						// Invert
						for (int i = 0; i < measureSpace.EnabledRows / 2; i++)
						{
							int s = measureSpace.Index[i];
							measureSpace.Index[i] = measureSpace.Index[measureSpace.EnabledRows - 1 - i];
							measureSpace.Index[measureSpace.EnabledRows - 1 - i] = s;
						}
					}
					break;
			}
		}

		/// <summary>
		/// The external filter chain is cleared before rebuilding, so each call replaces all
		/// earlier conditions rather than adding to them.
		/// </summary>
		public virtual void Filter(DalnoVo.Controls.Grid.FilterCondition[] filterCondition)
		{
			measureSpace.ExternalFilter = null;

			GetFilterString(filterCondition);
			dataSpace.ApplyFilter();
		}

		void GetFilterString(DalnoVo.Controls.Grid.FilterCondition[] filterCondition)
		{
			// Restore The Dimension Filter
			for (int i = 0; i < measureSpace.DimensionCount; i++)
			{
				DimensionSpace d = measureSpace.Columns[i].ReferenceSpace as DimensionSpace;

				// Dimensions that were filtered directly have every member re-enabled first,
				// undoing the previous FilterGlobal pass before the new conditions run.
				if (d != null && d.FilteredDirectly != 0)
					for (int j = 0; j < d.LoadedRows; j++)
						d.SetDisableState(j, CyraVex.DataEngine.DimensionSpace.OBJECT_ENABLED);
			}

			// Gera a string de filtragem
			for (int i = 0; i < filterCondition.Length; i++)
			{
				FilterCondition fc = filterCondition[i];

				// última dimensão?
				if (independentFilter || measureSpace.DimensionCount <= columnModel[fc.ColumnIndex])
					FilterLocal(fc);
				else
					FilterGlobal(fc);
			}
		}

		void FilterLocal(FilterCondition fc)
		{
			// fc.ColumnIndex is mapped through columnModel to the cube column.
			ColumnBase c = measureSpace.Columns[columnModel[fc.ColumnIndex]];

			// Each condition becomes a predicate pushed onto the head of the chain, so the last
			// condition ends up first. Condition types not listed in the switch leave Operator as
			// constructed.
			ExternalFilterClass filter = new ExternalFilterClass();
			filter.ColumnName = c.Name;

			switch (fc.ConditionType)
			{
				case DalnoVo.Controls.Grid.FilterConditionType.Equal:					filter.Operator = FilterOperatorEnum.Equal;				break;
				case DalnoVo.Controls.Grid.FilterConditionType.NotEqual:				filter.Operator = FilterOperatorEnum.NotEqual;			break;
				case DalnoVo.Controls.Grid.FilterConditionType.Greater:					filter.Operator = FilterOperatorEnum.Greater;			break;
				case DalnoVo.Controls.Grid.FilterConditionType.GreaterOrEqual:			filter.Operator = FilterOperatorEnum.GreaterOrEqual;	break;
				case DalnoVo.Controls.Grid.FilterConditionType.Smaller:					filter.Operator = FilterOperatorEnum.Less;				break;
				case DalnoVo.Controls.Grid.FilterConditionType.SmallerOrEqual:				filter.Operator = FilterOperatorEnum.LessOrEqual;		break;
				case DalnoVo.Controls.Grid.FilterConditionType.Like:				filter.Operator = FilterOperatorEnum.Contains;			break;
			}

			filter.Arguments = new object[] { fc.ConditionValue };
			filter.NextPredicate = measureSpace.ExternalFilter;

			measureSpace.ExternalFilter = filter;
		}

		/// <summary>
		/// Works on member captions rather than on rows. All members of the dimension are disabled
		/// directly, then those whose caption satisfies the condition are re-enabled. A second
		/// condition on the same dimension therefore replaces the first. Columns without a
		/// DimensionSpace are ignored.
		/// </summary>
		void FilterGlobal(FilterCondition fc)
		{
			int c = columnModel[fc.ColumnIndex];
			DimensionSpace currentD = measureSpace.Columns[c].ReferenceSpace as DimensionSpace;
			string condition;

			if (currentD != null)
			{
				condition = fc.ConditionValue.ToString();

				// delete filter
				for (int i = 0; i < currentD.LoadedRows; i++)
					currentD.SetDisableState(i, DimensionSpace.OBJECT_DIRECTLY_DISABLED);

				for (int j = 0; j < currentD.LoadedRows; j++)
				{
					switch (fc.ConditionType)
					{
						case DalnoVo.Controls.Grid.FilterConditionType.Smaller:
							// Ordering uses string.CompareTo, a culture-sensitive text comparison,
							// so "10" sorts before "9". Like uses a case-insensitive ordinal
							// substring search.
							if (currentD.Caption[j].CompareTo(condition) >= 0) continue;
							break;
						case DalnoVo.Controls.Grid.FilterConditionType.SmallerOrEqual:
							if (currentD.Caption[j].CompareTo(condition) > 0) continue;
							break;
						case DalnoVo.Controls.Grid.FilterConditionType.Equal:
							if (currentD.Caption[j].CompareTo(condition) != 0) continue;

							break;
						case DalnoVo.Controls.Grid.FilterConditionType.NotEqual:
							if (currentD.Caption[j].CompareTo(condition) == 0) continue;
							break;
						case DalnoVo.Controls.Grid.FilterConditionType.Greater:
							if (currentD.Caption[j].CompareTo(condition) <= 0) continue;
							break;
						case DalnoVo.Controls.Grid.FilterConditionType.GreaterOrEqual:
							if (currentD.Caption[j].CompareTo(condition) < 0) continue;
							break;
						case DalnoVo.Controls.Grid.FilterConditionType.Like:
							if (currentD.Caption[j].IndexOf(condition, StringComparison.OrdinalIgnoreCase) < 0) continue;
							break;
						default: continue;
					}

					currentD.SetDisableState(j, DimensionSpace.OBJECT_ENABLED);
				}
			}
		}

		/// <summary>
		/// The span is GetSequence's result minus r, computed along the view order in Index up to
		/// the last enabled row. When spanning is off or r or c is out of range, every cell spans
		/// 1.
		/// </summary>
		public virtual int GetRowSpanAt(int r, int c)
		{
			if (rowSpanEnabled)
				if (c < columnModel.Count)
					if (r < measureSpace.EnabledRows)
						return measureSpace.Columns[columnModel[c]].GetSequence(r, measureSpace.EnabledRows-1, measureSpace.Index) - r;
			
			return 1;
		}

		/// <summary>
		/// Ordered list of cube column indices shown in the view. Position is the view column and
		/// value is the cube column. It starts as the identity over all loaded columns, and entries
		/// may repeat.
		/// </summary>
		public class Columns
		{
			private MeasureSpace measureSpace;
			private List<int> indexes;

			public int Count
			{
				get
				{
					return indexes.Count;
				}
			}

			internal Columns(MeasureSpace measureSpace)
			{
				this.measureSpace = measureSpace;
				this.indexes = new List<int>(measureSpace.LoadedColumns);

				for (int i = 0; i < measureSpace.LoadedColumns; i++)
					indexes.Add(i);
			}

			public int this[int index]
			{
				get
				{
					return indexes[index];
				}
				set
				{
					indexes[index] = value;
				}
			}

			/// <summary>
			/// Returns the cube index of the first visible column with that Name, or -1 when none
			/// is visible.
			/// </summary>
			public int this[string name]
			{
				get
				{
					for (int i = 0; i < indexes.Count; i++)
						if (measureSpace.Columns[indexes[i]].Name == name)
							return indexes[i];
					return -1;
				}
			}

			public void Add(int columnIndex)
			{
				indexes.Add(columnIndex);
			}

			/// <summary>
			/// Adds the first loaded column with that Name. An unknown name is silently ignored.
			/// </summary>
			public void Add(string columnName)
			{
				for (int i = 0; i < measureSpace.LoadedColumns; i++)
					if (measureSpace.Columns[i].Name == columnName)
					{
						indexes.Add(i);
						return;
					}
			}

			public void Insert(int index, int columnIndex)
			{
				indexes.Insert(index, columnIndex);
			}

			public void Insert(int index, string columnName)
			{
				for (int i = 0; i < measureSpace.LoadedColumns; i++)
					if (measureSpace.Columns[i].Name == columnName)
					{
						indexes.Insert(index, i);
						return;
					}
			}

			/// <summary>
			/// Removes the first view entry pointing at the first cube column with that Name. It
			/// returns false if the name is unknown or that column is not shown.
			/// </summary>
			public bool Remove(string columnName)
			{
				for (int i = 0; i < measureSpace.LoadedColumns; i++)
					if (measureSpace.Columns[i].Name == columnName)
					{
						return indexes.Remove(i);
					}
				return false;
			}
			
			public void RemoveAt(int index)
			{
				indexes.RemoveAt(index);
			}

			public void Clear()
			{
				indexes.Clear();
			}
		}

		/// <summary>
		/// Holds cube column indices, not view indices, used as secondary sort keys after the
		/// clicked column. It starts as all dimension columns in order.
		/// </summary>
		public class SortColumns
		{
			private List<int> indexes;

			public int Count
			{
				get
				{
					return indexes.Count;
				}
			}

			internal SortColumns(MeasureSpace measureSpace)
			{
				indexes = new List<int>();

				for (int i = 0; i < measureSpace.DimensionCount; i++)
					indexes.Add(i);
			}

			public int this[int index]
			{
				get
				{
					return indexes[index];
				}
				set
				{
					indexes[index] = value;
				}
			}

			public void Add(int columnIndex)
			{
				indexes.Add(columnIndex);
			}

			public void Insert(int index, int columnIndex)
			{
				indexes.Insert(index, columnIndex);
			}

			public void RemoveAt(int index)
			{
				indexes.RemoveAt(index);
			}

			public void Clear()
			{
				indexes.Clear();
			}
		}
	}
}
