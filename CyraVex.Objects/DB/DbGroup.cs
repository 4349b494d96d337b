/*
 * Loads groups from the database: all of them, those of one dimension, or a single one by its
 * string key. Loaded groups are then linked through their parent relations. Each public Load opens
 * a DbFactory handle, delegates to the matching LoadGroup and closes the handle in a finally
 * block. The list loaders run two queries in order. The first fills an id-keyed map with groups,
 * and the relation rows that follow are resolved only against that map. Results are 0 for success
 * and the negated DbException ErrorCode otherwise.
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
	internal abstract class DbGroup : DbGroupQuery
	{
		protected CyraVexConnection connection;

		/// <summary>
		/// Null for DatabaseType.Other, so callers must check it; every type other than Oracle and
		/// Other gets SqlGroup.
		/// </summary>
		internal static DbGroup CreateInstance(CyraVexConnection connection) {
			switch (connection.ConfigurationInfo.Database.Type)
			{
				case DatabaseType.Oracle:
					return new OracleGroup(connection);
				case DatabaseType.Other:
					return null;
				default:
					return new SqlGroup(connection);
			}
		}

		protected DbGroup(CyraVexConnection connection) {
			this.connection = connection;
		}

		internal virtual int Load(List<CyraVexGroup> groups) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadGroup(db, groups);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		internal virtual int Load(List<CyraVexGroup> groups, int dimensionId) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadGroup(db, groups, dimensionId);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		internal virtual int Load(CyraVexGroup group, string idStr) {
			DbCommon db = DbFactory.GetInstance(connection);
			try {
				db.Open();
				int result = LoadGroup(db, group, idStr);
				if (result != 0)
					return result;
			}
			finally {
				db.Close();
			}
			return 0;
		}

		protected virtual int LoadGroup(DbCommon dbCommon, List<CyraVexGroup> groups) {
			DbDataReader dbReader = null;
			try {
				// Keyed by Id so relation rows can find both ends. A repeated Id keeps the last
				// row read, and only that instance reaches the list.
				Dictionary<int, CyraVexGroup> groupMap = new Dictionary<int, CyraVexGroup>();
				dbReader = dbCommon.CreateCommand(SelectGroups).ExecuteReader();
				while (dbReader.Read()) {
					CyraVexGroup group = new CyraVexGroup();
					group.DimensionId = dbReader.GetInt32(0);
					group.Id = dbReader.GetInt32(1);
					group.IdStr = dbReader.GetString(2);
					group.Name = dbReader.GetString(3);
					groupMap[group.Id] = group;
				}
				// Closed here so the relation query does not run while this reader is still open
				// on the same handle.
				dbReader.Close();
				groups.AddRange(groupMap.Values);
				dbReader = dbCommon.CreateCommand(SelectGroupRelations).ExecuteReader();
				while (dbReader.Read()) {
					CyraVexGroup group, parentGroup;
					// Rows whose group or parent was not loaded are skipped. A RelationType of 0
					// links the pair as direct parent and child on both sides, while any other
					// value, for example 1, records an indirect link.
					if (groupMap.TryGetValue(dbReader.GetInt32(0), out group) && groupMap.TryGetValue(dbReader.GetInt32(1), out parentGroup)) {
						if (dbReader.GetByte(2) == 0) {
							group.Parents.Add(parentGroup);
							parentGroup.Childs.Add(group);
						}
						else {
							group.IndirectParents.Add(parentGroup);
							parentGroup.IndirectChilds.Add(group);
						}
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

		protected virtual int LoadGroup(DbCommon dbCommon, List<CyraVexGroup> groups, int dimensionId) {
			DbDataReader dbReader = null;
			try {
				Dictionary<int, CyraVexGroup> groupMap = new Dictionary<int, CyraVexGroup>();
				DbCommand cmd = dbCommon.CreateCommand(SelectGroupsByDimension);
				// The dimension id is bound as a parameter and also copied onto each group,
				// because this query does not return the DimensionId column.
				cmd.Parameters.Add(dbCommon.CreateParameter("dimensionId", DbType.Int32, dimensionId));
				dbReader = cmd.ExecuteReader();
				while (dbReader.Read()) {
					CyraVexGroup group = new CyraVexGroup();
					group.DimensionId = dimensionId;
					group.Id = dbReader.GetInt32(0);
					group.IdStr = dbReader.GetString(1);
					group.Name = dbReader.GetString(2);
					groupMap[group.Id] = group;
				}
				dbReader.Close();
				groups.AddRange(groupMap.Values);
				// Only relations whose child group belongs to this dimension come back; the parent
				// must also be in the map, or the row is dropped below.
				cmd = dbCommon.CreateCommand(SelectGroupRelationsByDimension);
				cmd.Parameters.Add(dbCommon.CreateParameter("dimensionId", DbType.Int32, dimensionId));
				dbReader = cmd.ExecuteReader();
				while (dbReader.Read()) {
					CyraVexGroup group, parentGroup;
					if (groupMap.TryGetValue(dbReader.GetInt32(0), out group) && groupMap.TryGetValue(dbReader.GetInt32(1), out parentGroup)) {
						if (dbReader.GetByte(2) == 0) {
							group.Parents.Add(parentGroup);
							parentGroup.Childs.Add(group);
						}
						else {
							group.IndirectParents.Add(parentGroup);
							parentGroup.IndirectChilds.Add(group);
						}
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
		/// Fills the given group from the first row matching idStr. When nothing matches, the group
		/// is left untouched and 0 is still returned.
		/// </summary>
		protected virtual int LoadGroup(DbCommon dbCommon, CyraVexGroup group, string idStr) {
			DbDataReader dbReader = null;
			try {
				DbCommand cmd = dbCommon.CreateCommand(SelectGroupByIdStr);
				cmd.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, idStr));
				dbReader = cmd.ExecuteReader();
				if (dbReader.Read()) {
					group.IdStr = idStr;
					group.DimensionId = dbReader.GetInt32(0);
					group.Id = dbReader.GetInt32(1);
					group.Name = dbReader.GetString(2);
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
