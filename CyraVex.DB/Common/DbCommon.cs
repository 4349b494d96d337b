/*
 * Base class for the backend-specific data access objects. A subclass's Open creates and opens the
 * DbConnection; CreateCommand and the parameter factories then work on that connection, and the
 * transaction methods wrap it. Only one transaction is held at a time, and subclasses attach it to
 * each command they create. Open must run before BeginTransaction or CreateCommand, because both
 * use the connection it sets. Dispose, also reached through Close, closes the connection and drops
 * it.
 */
using System;
using System.Data;
using System.Data.Common;
using CyraVex.Client;
using CyraVex.Types.Data;
using DbType = CyraVex.Types.Data.DbType;

namespace CyraVex.DB.Common
{
	public abstract class DbCommon : IDisposable
    {
        private DbConnection connection;
        private DbTransaction transaction;
        /// <summary>
        /// Holds the configuration and connection string that subclasses read in Open.
        /// </summary>
        protected CyraVexConnection CyraVexConnection;

        public DbConnection Connection
        {
            get { return connection; }
            protected set { connection = value; }
        }

        protected DbTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        protected DbCommon(CyraVexConnection connection)
        {
            CyraVexConnection = connection;
        }

        public virtual void BeginTransaction()
        {
            // A second call while a transaction is active is ignored, so later commands keep
            // joining the first transaction.
            if (transaction == null)
            {
                transaction = connection.BeginTransaction();
            }
        }

        public virtual void CommitTransaction()
        {
            if (transaction != null)
            {
                transaction.Commit();
                transaction.Dispose();
                transaction = null;
            }
        }

        public virtual void RollbackTransaction()
        {
            if (transaction != null)
            {
                transaction.Rollback();
                transaction.Dispose();
                transaction = null;
            }
        }

        public abstract void Open();

        public virtual object GetParameter(DbParameterCollection parameters, string paramName)
        {
            var parameter = parameters[paramName];

            // With WebParameterCollection, a name that is not in the list yields null, so this
            // returns null.
            return parameter == null ? null : parameter.Value;
        }

        public abstract DbCommand CreateCommand(string query);

        public abstract DbParameter CreateParameter(string name, DbType type, object value);

        public abstract DbParameter CreateOutputParameter(string name, DbType type);

        public virtual void Close()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }
    }
}
