/*
 * Loads the parent–child pairs of one hierarchy, with both objects and the level of each pair.
 * CreateInstance chooses the Oracle or default SQL variant from the configured database type and
 * returns null for WinCC. Load opens a DbCommon, hands the work to LoadParentChild and closes the
 * connection afterwards. The query is a format template. LoadParentChild fills the hierarchy table
 * name from idStr and the object table name from dimensionId, then maps each result row into a
 * CyraVexParentChildRelation.
 */
using System;
using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.DB.Common;
using System.Data.Common;
using CyraVex.Log;

namespace CyraVex.Objects.DB
{
    class SqlParentChildRelation : DbParentChildRelation
    {
        internal SqlParentChildRelation(CyraVexConnection connection)
            : base(connection)
        {
        }
    }

    abstract class DbParentChildRelation : DbParentChildRelationQuery
    {
        protected CyraVexConnection connection;

        internal static DbParentChildRelation CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleParentChildRelation(connection);
                case ConfigurationInfo.DatabaseType.WinCC:
                    return null;
                default:
                    return new SqlParentChildRelation(connection);
            }
        }

        protected DbParentChildRelation(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Returns 0 on success, otherwise the nonzero code from LoadParentChild. Relations read
        /// before a failure remain in the list.
        /// </summary>
        internal virtual int Load(List<CyraVexParentChildRelation> parentChildRelations, int dimensionId, string idStr)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int error = LoadParentChild(dbCommon, parentChildRelations, dimensionId, idStr);
                if (error != 0) return error;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        protected virtual int LoadParentChild(DbCommon dbCommon, List<CyraVexParentChildRelation> parentChildRelations, int dimensionId, string idStr)
        {
            DbDataReader reader = null;
            try
            {
                // Doubling each ']' keeps idStr inside the bracket-quoted table name. For example,
                // 'a]b' becomes 'a]]b', so the query names the table PC_a]b.
                string safeIdStr = idStr != null ? idStr.Replace("]", "]]") : null;
                // With idStr 'Plant' and dimensionId 3, the query reads [PC_Plant] and joins it
                // twice to [Object3].
                reader = dbCommon.CreateCommand(String.Format(SelectParentChildRelations, safeIdStr, dimensionId)).ExecuteReader();
                while (reader.Read())
                {
                    CyraVexParentChildRelation parentChildRelation = new CyraVexParentChildRelation();

                    CyraVexObject parent = new CyraVexObject();
                    // Columns 0–3 describe the parent object and columns 4–7 the child, in the
                    // order the SELECT lists them.
                    parent.Id = reader.GetInt32(0);
                    parent.GroupId = reader.GetInt32(1);
                    parent.IdStr = reader.GetString(2);
                    parent.Name = reader.GetString(3);
                    parentChildRelation.Parent = parent;

                    CyraVexObject child = new CyraVexObject();
                    child.Id = reader.GetInt32(4);
                    child.GroupId = reader.GetInt32(5);
                    child.IdStr = reader.GetString(6);
                    child.Name = reader.GetString(7);
                    parentChildRelation.Child = child;
                    // Column 8 is the Level stored in the PC table for this pair.
                    parentChildRelation.Level = reader.GetInt32(8);
                    parentChildRelations.Add(parentChildRelation);
                }
            }
            catch (DbException exception)
            {
                Logger.Error(exception);
                // Provider errors are logged and returned as the negated ErrorCode, so the caller
                // sees a nonzero result rather than an exception.
                return -exception.ErrorCode;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return 0;
        }
    }

    abstract class DbParentChildRelationQuery
    {
        internal virtual string SelectParentChildRelations
        {
            get
            {
                // {0} takes the escaped idStr and {1} the dimension id. The same object table is
                // joined twice, under the aliases po and co, to resolve both ends of each pair.
                return
                    "SELECT [po].[Id], [po].[GroupId], [po].[IdStr], [po].[Name], " +
                    "[co].[Id], [co].[GroupId], [co].[IdStr], [co].[Name], [pc].[Level]" +
                    " FROM [PC_{0}] [pc]" +
                    " LEFT JOIN  [Object{1}] [po] ON [po].[Id] = [pc].[ParentId]" +
                    " LEFT JOIN  [Object{1}] [co] ON [co].[Id] = [pc].[ChildId]";
            }
        }
    }
}
