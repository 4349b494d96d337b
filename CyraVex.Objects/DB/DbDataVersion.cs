/*
 * Loads every row of the DataVersion table into a list of CyraVexDataVersion objects that the
 * caller supplies. CreateInstance picks the loader from the configured database type: Oracle gets
 * OracleDataVersion, WinCC gets no loader (null), and every other type gets SqlDataVersion, which
 * uses the query from DbDataVersionQuery unchanged. Load opens a DbCommon, runs LoadDimension and
 * closes the connection in a finally block. Database errors come back as return codes, not
 * exceptions.
 */
using System;
using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.Log;
using System.Data.Common;

namespace CyraVex.Objects.DB
{
    class SqlDataVersion : DbDataVersion
    {
        internal SqlDataVersion(CyraVexConnection connection)
            : base(connection)
        {
        }
    }

    abstract class DbDataVersion : DbDataVersionQuery
    {
        protected CyraVexConnection connection;

        /// <summary>
        /// Returns null for WinCC configurations, so callers get no loader for that database type.
        /// </summary>
        internal static DbDataVersion CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleDataVersion(connection);
                case ConfigurationInfo.DatabaseType.WinCC:
                    return null;
                default:
                    return new SqlDataVersion(connection);
            }
        }

        protected DbDataVersion(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Returns 0 on success or the nonzero code from LoadDimension. Rows read before a failure
        /// stay in the caller's list.
        /// </summary>
        internal virtual int Load(List<CyraVexDataVersion> dataVersions)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int error = LoadDimension(dbCommon, dataVersions);
                if (error != 0) return error;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        protected virtual int LoadDimension(DbCommon dbCommon, List<CyraVexDataVersion> dataVersions)
        {
            DbDataReader reader = null;
            try
            {
                reader = dbCommon.CreateCommand(SelectDataVersions).ExecuteReader();
                while (reader.Read())
                {
                    CyraVexDataVersion dataVersion = new CyraVexDataVersion();
                    dataVersion.Id = reader.GetInt32(0);
                    dataVersion.IdStr = reader.GetString(1);
                    dataVersion.Name = reader.GetString(2);
                    // Description is the only column here that is checked for NULL, which is
                    // stored as null.
                    dataVersion.Description = reader.IsDBNull(3) ? null : reader.GetString(3);
                    dataVersion.UserName = reader.GetString(4);
                    dataVersions.Add(dataVersion);
                }
            }
            catch (DbException exception)
            {
                Logger.Error(exception);
                // Database errors are logged and turned into the negated ErrorCode instead of
                // being rethrown.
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

    abstract class DbDataVersionQuery
    {
        internal virtual string SelectDataVersions
        {
            get
            {
                return "SELECT Id, IdStr, Name, Description, UserName FROM DataVersion";
            }
        }
    }
}
