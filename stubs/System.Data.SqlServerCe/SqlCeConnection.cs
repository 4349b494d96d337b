// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which NuGet does not serve for net48:
// the members CyraVex.DB calls, over a SQLite file (Microsoft.Data.Sqlite). "Data Source" names
// the file; "Max Database Size" is dropped; GETDATE() and LEN() (the length without trailing
// blanks) are functions of the connection.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeConnection : DbConnection
	{
		internal readonly SqliteConnection Inner;

		public SqlCeConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
			builder.Remove("Max Database Size");
			Inner = new SqliteConnection(builder.ConnectionString);
			Inner.CreateFunction("GETDATE", () => DateTime.Now);
			Inner.CreateFunction("LEN", (string text) => text == null ? (int?)null : text.TrimEnd(' ').Length);
		}

		public override string ConnectionString
		{
			get { return Inner.ConnectionString; }
			set { Inner.ConnectionString = value; }
		}

		public override string Database { get { return Inner.Database; } }

		public override string DataSource { get { return Inner.DataSource; } }

		public override string ServerVersion { get { return Inner.ServerVersion; } }

		public override ConnectionState State { get { return Inner.State; } }

		public override void ChangeDatabase(string databaseName)
		{
			Inner.ChangeDatabase(databaseName);
		}

		public override void Open()
		{
			Inner.Open();
		}

		public override void Close()
		{
			Inner.Close();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return new SqlCeTransaction(this, Inner.BeginTransaction(isolationLevel));
		}

		protected override DbCommand CreateDbCommand()
		{
			return new SqlCeCommand(null, this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
