/*
 * Adapts a DataTable to the grid model. Sort and Filter each rebuild a DataTable.Select expression
 * and cache the resulting row array. Reads and writes go through that array when it exists, or
 * straight to the table rows otherwise. The filter and sort strings are kept separately, so
 * sorting keeps the current filter and filtering keeps the current sort. Replacing DataTable
 * clears all three.
 */
using System;
using System.Data;
using System.Text;
using System.Globalization;
using DalnoVo.Controls.Grid;

namespace CyraVex.Controls.Grid
{
	public class DataTableDataModel : DalnoVo.Controls.Grid.IDataModel
	{
		private DataTable dataTable;
		/// <summary>
		/// Null means no filter or sort is active and row indices address dataTable.Rows directly.
		/// </summary>
		private DataRow[] dataRow;
		private string selectFilter;
		private string selectSort;

		public DataTable DataTable
		{
			get
			{
				return dataTable;
			}
			set
			{
				dataTable = value;
				dataRow = null;
				selectFilter = null;
				selectSort = null;
			}
		}
		
		protected DataRow[] DataRow
		{
			get
			{
				return dataRow;
			}
			set
			{
				dataRow = value;
			}
		}

		protected string SelectFilter
		{
			get
			{
				return selectFilter;
			}
			set
			{
				selectFilter = value;
			}
		}

		protected string SelectSort
		{
			get
			{
				return selectSort;
			}
			set
			{
				selectSort = value;
			}
		}

		public DataTableDataModel(DataTable dt)
		{
			this.dataTable = dt;
		}

		#region IDataModel Members

		public virtual int GetColumnCount()
		{
			return this.dataTable.Columns.Count;
		}

		public virtual int GetRowCount()
		{
			return (dataRow == null) ? dataTable.Rows.Count : dataRow.Length;
		}

		public virtual object GetDataAt(int r, int c)
		{
			object o = (dataRow != null) ? dataRow[r][c] : dataTable.Rows[r][c];
			// DBNull is turned into null on read, and null is turned back into DBNull on write.
			return (o == DBNull.Value) ? null : o;
		}

		public virtual bool SetDataAt(object value, int r, int c)
		{
			try
			{
				if (dataRow != null)
					dataRow[r][c] = (value != null) ? value : DBNull.Value;
				else
					dataTable.Rows[r][c] = (value != null) ? value : DBNull.Value;
			}
			catch
			{
				return false;
			}
			return true;
		}

		public virtual string GetColumnName(int c)
		{
			return this.dataTable.Columns[c].ColumnName;
		}

		public virtual Type GetColumnType(int c)
		{
			return this.dataTable.Columns[c].DataType;
		}

		public virtual void Sort(int c, SortType t)
		{
			StringBuilder sort = new StringBuilder();
			// Column names are bracketed and escaped so names with spaces or ']' survive the
			// expression parser.
			sort.Append("[").Append(EscapeColumnName(this.dataTable.Columns[c].ColumnName)).Append("]");

			switch (t)
			{
				case SortType.Ascending:
					sort.Append(" ").Append("ASC");
					break;
				case SortType.Descending:
					sort.Append(" ").Append("DESC");
					break;
			}

			selectSort = sort.ToString();
			// Select is rerun with the current filter so the new order applies only to the rows
			// that pass it.
			dataRow = dataTable.Select(selectFilter, selectSort);
		}

		public virtual void Filter(FilterCondition[] filterCondition)
		{
			StringBuilder filter = new StringBuilder(128);

			if (filterCondition != null)
			{
				bool operadorLogico = false;

				for (int i = 0; i < filterCondition.Length; i++)
				{
					FilterCondition fc = filterCondition[i];
					// The type is read from ColumnIndex but the expression uses ColumnName, so
					// both fields of the condition must refer to the same column.
					Type columnType = GetColumnType(fc.ColumnIndex);

					// Only int and double columns get unquoted literals. A value that fails to
					// parse as an invariant double falls back to a quoted literal.
					bool numeric = (columnType == typeof(int)) || (columnType == typeof(double));

					if (operadorLogico) filter.Append(" AND ");

					filter.Append("(");

					string column = "[" + EscapeColumnName(fc.ColumnName) + "]";
					string value = null;

					if (fc.ConditionValue != null)
					{
						if (fc.ConditionValue is float)
							value = ((float)fc.ConditionValue).ToString(CultureInfo.InvariantCulture);
						else if (fc.ConditionValue is double)
							value = ((double)fc.ConditionValue).ToString(CultureInfo.InvariantCulture);
						else if (fc.ConditionValue is System.DateTime)
							value = ((System.DateTime)fc.ConditionValue).ToString(this.dataTable.Locale);
						else
							value = fc.ConditionValue.ToString().Replace("'", "''");
					}

					double parsed;
					if (numeric && value != null && !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
						numeric = false;

					filter.Append(column);

					// Pesquisa
					switch (fc.ConditionType)
					{
						// Each comparison also requires a non-null column. With a null value only
						// IS NOT NULL is emitted. For example, Greater 5 on an int column named
						// Qty gives ([Qty]>5 AND [Qty] IS NOT NULL).
						case FilterConditionType.Smaller:
							if (value != null)
							{
								filter.Append((numeric ? "<" : "<'") + value + (numeric ? "" : "'"));
								filter.Append(" AND ").Append(column);
							}
							filter.Append(" IS NOT NULL");
							break;
						case FilterConditionType.SmallerOrEqual:
							if (value != null)
							{
								filter.Append((numeric ? "<=" : "<='") + value + (numeric ? "" : "'"));
								filter.Append(" AND ").Append(column);
							}
							filter.Append(" IS NOT NULL");
							break;
						case FilterConditionType.Equal:
							if (value != null)
							{
								filter.Append((numeric ? "=" : "='") + value + (numeric ? "" : "'"));
								filter.Append(" AND ").Append(column).Append(" IS NOT NULL");
							}
							else
								filter.Append(" IS NULL");
							break;
						case FilterConditionType.NotEqual:
							if (value != null)
							{
								filter.Append((numeric ? "<>" : "<>'") + value + (numeric ? "" : "'"));
								filter.Append(" AND ").Append(column);
							}
							filter.Append(" IS NOT NULL");
							break;
						case FilterConditionType.GreaterOrEqual:
							if (value != null)
							{
								filter.Append((numeric ? ">=" : ">='") + value + (numeric ? "" : "'"));
								filter.Append(" AND ").Append(column);
							}
							filter.Append(" IS NOT NULL");
							break;
						case FilterConditionType.Greater:
							if (value != null)
							{
								filter.Append((numeric ? ">" : ">'") + value + (numeric ? "" : "'"));
								filter.Append(" AND ").Append(column);
							}
							filter.Append(" IS NOT NULL");
							break;
						case FilterConditionType.Like:
							if (value != null)
							{
								// Value is embedded in the LIKE pattern with quotes and pattern
								// characters escaped.
								filter.Append(" LIKE '%" + EscapeLikeValue(value) + "%'");
							}
							else
								filter.Append(" IS NOT NULL");
							break;

					}
					filter.Append(")");

					operadorLogico = true;
				}
			}

			// An empty or null condition array clears the filter. The cache is dropped entirely
			// only when no sort is set either.
			selectFilter = (filter.Length > 0) ? filter.ToString() : null;
			dataRow = (selectFilter != null || selectSort != null) ? dataTable.Select(selectFilter, selectSort) : null;
		}

		#endregion

		static string EscapeColumnName(string name)
		{
			// Inside brackets, backslash and ']' are escaped with a backslash, so a]b becomes
			// a\]b.
			return (name != null) ? name.Replace("\\", "\\\\").Replace("]", "\\]") : null;
		}

		private static string EscapeLikeValue(string value)
		{
			// Pattern characters are wrapped in brackets so they match literally.
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char ch in value)
			{
				// Wrapping '*', '%', '[' and ']' in brackets makes the LIKE parser treat them as
				// literal characters, not wildcards.
				if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
					sb.Append('[').Append(ch).Append(']');
				else
					sb.Append(ch);
			}
			return sb.ToString();
		}
	}
}
