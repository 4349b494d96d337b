/*
 * Loads parent-child records, each joined to its group so it carries the group's id, string key
 * and dimension. Load either fills a list with every record or fills one record looked up by its
 * string key. Each Load opens a DbFactory handle, calls the matching LoadParentChild and closes
 * the handle in a finally block. Results are 0 for success, or the negated ErrorCode of a logged
 * DbException.
 */
using System.Collections.Generic;
using System.Data.Common;
using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;
using CyraVex.DB.Common;
using CyraVex.Log;
using CyraVex.Types.Data;

namespace CyraVex.Objects.DB
{
	internal abstract class DbParentChild : DbParentChildQuery
	{
		protected CyraVexConnection connection;

		/// <summary>
		/// Null for DatabaseType.Other, so callers must check it; SqlParentChild covers every type
		/// other than Oracle and Other.
		/// </summary>
		internal static DbParentChild CreateInstance(CyraVexConnection connection) {
			switch (connection.ConfigurationInfo.Database.Type)
			{
				case DatabaseType.Oracle:
					return new OracleParentChild(connection);
				case DatabaseType.Other:
					return null;
				default:
					return new SqlParentChild(connection);
			}
		}

		protected DbParentChild(CyraVexConnection connection) {
			this.connection = connection;
		}

		internal virtual int Load(List<CyraVexParentChild> parentChilds) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadParentChild(db, parentChilds);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		internal virtual int Load(CyraVexParentChild parentChild, string idStr) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadParentChild(db, parentChild, idStr);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		/// <summary>
		/// Column indexes follow the SELECT order: string key, name, group id, group string key,
		/// dimension id. On a DbException, records read before it stay in the list.
		/// </summary>
		protected virtual int LoadParentChild(DbCommon dbCommon, List<CyraVexParentChild> parentChilds) {
			DbDataReader dbReader = null;
			try {
				dbReader = dbCommon.CreateCommand(SelectParentChilds).ExecuteReader();
				while (dbReader.Read()) {
					CyraVexParentChild parentChild = new CyraVexParentChild();
					parentChild.IdStr = dbReader.GetString(0);
					parentChild.Name = dbReader.GetString(1);
					parentChild.GroupId = dbReader.GetInt32(2);
					parentChild.GroupIdStr = dbReader.GetString(3);
					parentChild.DimensionId = dbReader.GetInt32(4);
					parentChilds.Add(parentChild);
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

		/// <summary>
		/// Only the first matching row is used. With no match, the record keeps its prior values
		/// and 0 is returned.
		/// </summary>
		protected virtual int LoadParentChild(DbCommon dbCommon, CyraVexParentChild parentChild, string idStr) {
			DbDataReader dbReader = null;
			try {
				DbCommand cmd = dbCommon.CreateCommand(SelectParentChildByIdStr);
				cmd.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, idStr));
				dbReader = cmd.ExecuteReader();
				if (dbReader.Read()) {
					parentChild.IdStr = idStr;
					parentChild.Name = dbReader.GetString(0);
					parentChild.GroupId = dbReader.GetInt32(1);
					parentChild.GroupIdStr = dbReader.GetString(2);
					parentChild.DimensionId = dbReader.GetInt32(3);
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
