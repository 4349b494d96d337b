// Stand-in for System.Data.SqlServerCe (see SqlCeConnection.cs): a SQLite command that rewrites
// the T-SQL SQLite lacks before it runs: @@IDENTITY becomes last_insert_rowid(), and
// CONVERT(tinyint|smallint|int|bigint, x) becomes (x), SQLite keeping integers as they are.
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeCommand : DbCommand
	{
		private static readonly Regex IntegerConvert = new Regex(@"CONVERT\(\s*(tinyint|smallint|int|bigint)\s*,", RegexOptions.IgnoreCase);

		private readonly SqliteCommand inner = new SqliteCommand();
		private SqlCeConnection connection;
		private SqlCeTransaction transaction;
		private string commandText;

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			this.commandText = commandText;
			Connection = connection;
		}

		public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
			: this(commandText, connection)
		{
			Transaction = transaction;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value; }
		}

		public override int CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return inner.CommandType; }
			set { inner.CommandType = value; }
		}

		public new SqlCeConnection Connection
		{
			get { return connection; }
			set { connection = value; inner.Connection = value == null ? null : value.Inner; }
		}

		public new SqlCeTransaction Transaction
		{
			get { return transaction; }
			set { transaction = value; inner.Transaction = value == null ? null : value.Inner; }
		}

		/// <summary>
		/// Parameters is the SQLite collection of the inner command, not a SqlCeParameterCollection
		/// as in SQL Server Compact. SqlCeParameter derives from SqliteParameter, so it can be
		/// added to it.
		/// </summary>
		public new SqliteParameterCollection Parameters { get { return inner.Parameters; } }

		public override UpdateRowSource UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		public override bool DesignTimeVisible
		{
			get { return inner.DesignTimeVisible; }
			set { inner.DesignTimeVisible = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return Connection; }
			set { Connection = (SqlCeConnection)value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return Transaction; }
			set { Transaction = (SqlCeTransaction)value; }
		}

		protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

		public new SqlCeParameter CreateParameter()
		{
			return new SqlCeParameter();
		}

		protected override DbParameter CreateDbParameter()
		{
			return CreateParameter();
		}

		private SqliteCommand Rewritten()
		{
			// Each run rewrites the stored text afresh, so CommandText keeps the caller's T-SQL.
			// CONVERT(int, @x) becomes ( @x), because the type and the comma are replaced by the
			// opening parenthesis.
			inner.CommandText = IntegerConvert.Replace(commandText.Replace("@@IDENTITY", "last_insert_rowid()"), "(");
			return inner;
		}

		public override int ExecuteNonQuery()
		{
			return Rewritten().ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			return Rewritten().ExecuteScalar();
		}

		public new DbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return Rewritten().ExecuteReader(behavior);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		public override void Prepare()
		{
			Rewritten().Prepare();
		}

		public override void Cancel()
		{
			inner.Cancel();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
