/*
 * Reads every dimension row into caller-supplied records, choosing a database-specific loader from
 * the connection's configured database type. Load opens a DbFactory handle, runs LoadDimension,
 * closes the handle in a finally block and returns LoadDimension's result code.
 */
using System.Collections.Generic;
using System.Data.Common;
using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;
using CyraVex.DB.Common;
using CyraVex.Log;

namespace CyraVex.Objects.DB
{
	internal abstract class DbDimension : DbDimensionQuery
	{
		protected CyraVexConnection connection;

		/// <summary>
		/// Oracle gets OracleDimension and every other type except Other gets SqlDimension; Other
		/// yields null, so callers must check the result.
		/// </summary>
		internal static DbDimension CreateInstance(CyraVexConnection connection) {
			switch (connection.ConfigurationInfo.Database.Type)
			{
				case DatabaseType.Oracle:
					return new OracleDimension(connection);
				case DatabaseType.Other:
					return null;
				default:
					return new SqlDimension(connection);
			}
		}

		protected DbDimension(CyraVexConnection connection) {
			this.connection = connection;
		}

		internal virtual int Load(List<CyraVexDimension> dimensions) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadDimension(db, dimensions);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		/// <summary>
		/// Column 0 becomes Id and column 1 Name. Returns 0 on success, or the negated ErrorCode of
		/// a logged DbException; rows added before the failure stay in the list.
		/// </summary>
		protected virtual int LoadDimension(DbCommon dbCommon, List<CyraVexDimension> dimensions) {
			DbDataReader dbReader = null;
			try {
				dbReader = dbCommon.CreateCommand(SelectDimensions).ExecuteReader();
				while (dbReader.Read()) {
					CyraVexDimension dimension = new CyraVexDimension();
					dimension.Id = dbReader.GetInt32(0);
					dimension.Name = dbReader.GetString(1);
					dimensions.Add(dimension);
				}
			}
			catch (DbException dbExc) {
				Logger.Error(dbExc);
				return -dbExc.ErrorCode;
			}
			finally {
				if (dbReader != null)
					dbReader.Close();
			}
			return 0;
		}
	}
}
