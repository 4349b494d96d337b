/*
 * Wraps a SqlCeCommand as a DbCommand. Before every execution, each ISNULL call in the command
 * text is rewritten into a CONVERT around COALESCE; every other member passes straight through to
 * the wrapped command. SqlCE creates it with or without the current transaction. The rewrite
 * changes CommandText in place, so a later execution finds no ISNULL left and runs the text
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace CyraVex.DB.Common
{
	public class SqlOfflineCommand : DbCommand
    {
        private SqlCeCommand command;

        internal SqlOfflineCommand(string query, SqlCeConnection connection)
        {
            command = new SqlCeCommand(query, connection);
        }

        internal SqlOfflineCommand(string query, SqlCeConnection connection, SqlCeTransaction transaction)
        {
            command = new SqlCeCommand(query, connection, transaction);
        }

        protected override void Dispose(bool disposing)
        {
            if (command != null)
            {
                command.Dispose();
            }

            command = null;
        }

        /// <summary>
        /// Each ISNULL( is replaced with CONVERT( tinyint, COALESCE(, and an extra ")" is inserted
        /// at the matching ")" to close the CONVERT. Example: "SELECT isnull(a,0) FROM t"
        /// becomes "SELECT CONVERT( tinyint, COALESCE(a,0)) FROM t". The result is always tinyint.
        /// </summary>
        private void CorrectCommand()
        {
            var query = command.CommandText;
            var corrected = false;

            int spos;
            // Each pass removes one occurrence, since the inserted text contains no ISNULL, so the
            // loop ends after as many passes as there are matches. The search ignores case, so
            // isnull, ISNULL and IsNull all match.
            while ((spos = query.IndexOf("isnull", StringComparison.OrdinalIgnoreCase)) > 0)
            {
                corrected = true;

                int epos;
                // The ")" is inserted before the splice, so the search uses original offsets. It
                // finds the ")" that matches the bracket after the name, skipping nested calls.
                if ((epos = FindClosingBracket(query, spos)) > 0)
                {
                    // When no matching bracket exists the search returns -1, so the name is still
                    // replaced but no closing bracket is added.
                    query = query.Insert(epos, ")");
                }

                // spos + 6 skips the six letters of the name and keeps its opening bracket, which
                // becomes COALESCE's bracket.
                query = query.Substring(0, spos) + "CONVERT( tinyint, COALESCE" + query.Substring(spos + 6);
            }

            if (corrected)
            {
                // CommandText is written back only when something was replaced; untouched text is
                // left as it was.
                command.CommandText = query;
            }
        }

        /// <summary>
        /// Returns the index of the bracket that closes the first "(" at or after start, or -1 if
        /// there is none. Example: for "isnull(f(x),0)" from 0, depth becomes 1 at index 6 and 2 at
        /// index 8, drops to 1 at index 10, and reaches 0 at index 13, which is returned.
        /// </summary>
        private static int FindClosingBracket(string query, int start)
        {
            var depth = 0;
            for (var i = start; i < query.Length; i++)
            {
                if (query[i] == '(')
                {
                    depth++;
                }
                else if (query[i] == ')' && --depth == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        public override int ExecuteNonQuery()
        {
            // The rewrite runs on every execute path, so text assigned through CommandText after
            // construction is also corrected.
            CorrectCommand();
            return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            CorrectCommand();
            return command.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            CorrectCommand();
            return command.ExecuteReader(behavior);
        }

        public override void Cancel()
        {
            command.Cancel();
        }

        public override string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return command.CommandTimeout; }
            set { command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return command.CommandType; }
            set { command.CommandType = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return command.Connection; }
            set { command.Connection = (SqlCeConnection) value; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return command.CreateParameter();
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return command.Parameters; }
        }

        public override void Prepare()
        {
            command.Prepare();
        }

        protected override DbTransaction DbTransaction
        {
            get { return command.Transaction; }
            set { command.Transaction = (SqlCeTransaction) value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return command.UpdatedRowSource; }
            set { command.UpdatedRowSource = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return command.DesignTimeVisible; }
            set { command.DesignTimeVisible = value; }
        }

        public override ISite Site
        {
            get { return command.Site; }
            set { command.Site = value; }
        }
    }
}
