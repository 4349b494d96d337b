// Stand-in for System.Data.SqlServerCe (see SqlCeConnection.cs): a SQLite parameter that also
// carries SQL Server Compact's SqlDbType and direction. SQLite stores each value by its own type,
// so SqlDbType is only kept; an output direction is kept here too (SQLite has no output values).
// A null value is sent as NULL.
using System.Data;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeParameter : SqliteParameter
	{
		private ParameterDirection direction = ParameterDirection.Input;

		public SqlDbType SqlDbType { get; set; }

		public override object Value
		{
			get { return base.Value; }
			set { base.Value = value ?? DBNull.Value; }
		}

		public override ParameterDirection Direction
		{
			get { return direction; }
			set { direction = value; }
		}
	}
}
