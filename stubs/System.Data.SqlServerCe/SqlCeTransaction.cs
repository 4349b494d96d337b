// Stand-in for System.Data.SqlServerCe (see SqlCeConnection.cs): a transaction of the SQLite
// connection under a SqlCeConnection.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeTransaction : DbTransaction
	{
		private readonly SqlCeConnection connection;
		internal readonly SqliteTransaction Inner;

		internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
		{
			this.connection = connection;
			Inner = inner;
		}

		protected override DbConnection DbConnection { get { return connection; } }

		public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

		public override void Commit()
		{
			Inner.Commit();
		}

		public override void Rollback()
		{
			Inner.Rollback();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
