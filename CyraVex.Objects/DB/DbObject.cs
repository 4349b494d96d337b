/*
 * Loads the objects of one dimension that the connection's user may read: all of them with parent
 * links, those in one group, or one object by its string key. Object tables are per dimension.
 * Each query string carries a {0} slot filled with the dimension id, so dimension 3 reads
 * [Object3] and [ObjectRights3]. The user id from connection.UserInfo is bound as @userId for the
 * read-right filter. Each public Load wraps one LoadObject call in opening and closing a DbFactory
 * handle. It returns 0 or the negated DbException ErrorCode.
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
	internal abstract class DbObject : DbObjectQuery
	{
		protected CyraVexConnection connection;

		/// <summary>
		/// Null for DatabaseType.Other; SqlServer and any unlisted type fall through to SqlObject.
		/// </summary>
		internal static DbObject CreateInstance(CyraVexConnection connection) {
			switch (connection.ConfigurationInfo.Database.Type)
			{
				case DatabaseType.Oracle:
					return new OracleObject(connection);
				case DatabaseType.Other:
					return null;
				case DatabaseType.SqlServer:
				default:
					return new SqlObject(connection);
			}
		}

		protected DbObject(CyraVexConnection connection) {
			this.connection = connection;
		}

		internal virtual int Load(List<CyraVexObject> objects, int dimensionId) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadObject(db, objects, dimensionId);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		internal virtual int Load(List<CyraVexObject> objects, int dimensionId, string groupIdStr) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadObject(db, objects, dimensionId, groupIdStr);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		internal virtual int Load(CyraVexObject object_, int dimensionId, string idStr) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadObject(db, object_, dimensionId, idStr);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		protected virtual int LoadObject(DbCommon dbCommon, List<CyraVexObject> objects, int dimensionId) {
			DbDataReader dbReader = null;
			try {
				// The id-keyed map lets relation rows find both objects; a repeated Id keeps the
				// last row read.
				Dictionary<int, CyraVexObject> objMap = new Dictionary<int, CyraVexObject>();
				DbCommand cmd = dbCommon.CreateCommand(string.Format(SelectObjectsByDimension, dimensionId));
				cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
				dbReader = cmd.ExecuteReader();
				while (dbReader.Read()) {
					CyraVexObject object_ = new CyraVexObject();
					object_.Id = dbReader.GetInt32(0);
					object_.GroupId = dbReader.GetInt32(1);
					object_.IdStr = dbReader.GetString(2);
					object_.Name = dbReader.GetString(3);
					objMap[object_.Id] = object_;
				}
				dbReader.Close();
				objects.AddRange(objMap.Values);
				// Formatted with the same dimension id. A relation survives only if both its
				// object and its parent passed the first query's read-rights filter, since both
				// must be in the map.
				cmd = dbCommon.CreateCommand(string.Format(SelectObjectRelationsByDimension, dimensionId));
				cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
				dbReader = cmd.ExecuteReader();
				while (dbReader.Read()) {
					CyraVexObject object_, parentObject;
					if (objMap.TryGetValue(dbReader.GetInt32(0), out object_) && objMap.TryGetValue(dbReader.GetInt32(1), out parentObject))
					{
						object_.Parents.Add(parentObject);
						parentObject.Childs.Add(object_);
					}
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
		/// Returns the readable objects of the group whose string key is groupIdStr within the
		/// dimension. Rows are appended as read, with no parent links.
		/// </summary>
		protected virtual int LoadObject(DbCommon dbCommon, List<CyraVexObject> objects, int dimensionId, string groupIdStr) {
			DbDataReader dbReader = null;
			try {
				// The dimension id is used twice: it is formatted into the table names and bound
				// as @dimensionId for the group's dimension check.
				DbCommand cmd = dbCommon.CreateCommand(string.Format(SelectObjectsByGroup, dimensionId));
				cmd.Parameters.Add(dbCommon.CreateParameter("dimensionId", DbType.Int32, dimensionId));
				cmd.Parameters.Add(dbCommon.CreateParameter("groupIdStr", DbType.String, groupIdStr));
				cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
				dbReader = cmd.ExecuteReader();
				while (dbReader.Read()) {
					CyraVexObject object_ = new CyraVexObject();
					object_.Id = dbReader.GetInt32(0);
					object_.GroupId = dbReader.GetInt32(1);
					object_.IdStr = dbReader.GetString(2);
					object_.Name = dbReader.GetString(3);
					objects.Add(object_);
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
		/// Fills object_ from the first readable match. If none matches, it is left unchanged and 0
		/// is still returned.
		/// </summary>
		protected virtual int LoadObject(DbCommon dbCommon, CyraVexObject object_, int dimensionId, string idStr) {
			DbDataReader dbReader = null;
			try {
				DbCommand cmd = dbCommon.CreateCommand(string.Format(SelectObjectByIdStr, dimensionId));
				cmd.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, idStr));
				cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
				dbReader = cmd.ExecuteReader();
				if (dbReader.Read()) {
					object_.IdStr = idStr;
					object_.Id = dbReader.GetInt32(0);
					object_.GroupId = dbReader.GetInt32(1);
					object_.Name = dbReader.GetString(2);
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
