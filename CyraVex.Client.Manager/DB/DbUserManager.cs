/*
 * Reads user accounts and group links from the database and changes the current login's password.
 * The SQL text comes from the inherited query properties, and CreateInstance picks the subclass
 * for the configured backend. A caller creates an instance, calls Open to obtain dbCommon, runs
 * reads or ChangePassword, then calls Close; the query methods go through dbCommon, so Open must
 * run first. GetUsers builds the list that GetGroups then links into parent-member trees. Each
 * method creates its own command and releases it, and any reader, in a finally block.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Security;
using CyraVex.DB.Common;
using CyraVex.Client.Manager.User;

namespace CyraVex.Client.Manager.DB
{
    /// <summary>
    /// Subclasses override only query text; all reading, mapping and password logic lives here.
    /// </summary>
    internal abstract class DbUserManager : DbUserManagerQuery
    {
        /// <summary>
        /// Supplies the database type and the login, password and user name that ChangePassword
        /// checks.
        /// </summary>
        protected CyraVexConnection connection;
        /// <summary>
        /// Null until Open runs and again after Close; every query method uses it.
        /// </summary>
        protected DbCommon dbCommon;

        /// <summary>
        /// Oracle configuration yields OracleUserManager; every other database type falls to
        /// SqlUserManager, which keeps the base query text.
        /// </summary>
        public static DbUserManager CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case CyraVex.Client.ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleUserManager(connection);
                default:
                    return new SqlUserManager(connection);
            }
        }

        protected DbUserManager(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        internal virtual void Open()
        {
            // Gets a database handle for this connection and opens it; this must happen before any
            // query call.
            dbCommon = DbFactory.GetInstance(connection);
            dbCommon.Open();
        }

        internal List<CyraVexUser> GetUsers()
        {
            List<CyraVexUser> users = new List<CyraVexUser>();
            DbDataReader reader = null;
            DbCommand cmd = null;

            try
            {
                cmd = dbCommon.CreateCommand(SelectUsers);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    CyraVexUser user = new CyraVexUser();

                    // Columns are read by position, so they must stay in the order of the SELECT
                    // lists in SelectUsers and SelectUser.
                    user.Id = reader.GetInt32(0);
                    user.Name = reader.GetString(1);
                    // The integer is cast without a range check, so a value outside 0 to 2 becomes
                    // an unnamed UserType value.
                    user.Type = (UserType)(reader.GetInt32(2));
                    // Nullable columns map DBNull to null instead of calling GetString on it.
                    user.Description = !reader.IsDBNull(3) ? reader.GetString(3) : null;
                    // Only the lowest bit is kept: a stored 3 gives 1 (Domain) and a stored 2
                    // gives 0 (Sql).
                    user.Sqltype = (UserSqlType)(reader.GetInt32(4) & 1);
                    user.FullName = !reader.IsDBNull(5) ? reader.GetString(5) : null;
                    user.Email = !reader.IsDBNull(6) ? reader.GetString(6) : null;

                    users.Add(user);
                }
            }
            finally
            {
                // Runs on success and on exception; cmd or reader stays null if its creation
                // failed, so each is checked.
                if (cmd != null)
                {
                    cmd.Dispose();
                }

                if (reader != null)
                {
                    reader.Close();
                }
            }
            return users;
        }

        /// <summary>
        /// Maps the first returned row the same way as GetUsers, or returns null when the query
        /// yields no row.
        /// </summary>
        internal CyraVexUser GetUser(string name)
        {
            DbDataReader reader = null;
            DbCommand cmd = null;

            try
            {
                cmd = dbCommon.CreateCommand(SelectUser);

                // The name is sent as a bound parameter rather than as text in the statement.
                cmd.Parameters.Add(dbCommon.CreateParameter("name", CyraVex.Types.Data.DbType.String, name));
                
                reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    CyraVexUser user = new CyraVexUser();

                    user.Id = reader.GetInt32(0);
                    user.Name = reader.GetString(1);
                    user.Type = (UserType)(reader.GetInt32(2));
                    user.Description = !reader.IsDBNull(3) ? reader.GetString(3) : null;
                    user.Sqltype = (UserSqlType)(reader.GetInt32(4) & 1);
                    user.FullName = !reader.IsDBNull(5) ? reader.GetString(5) : null;
                    user.Email = !reader.IsDBNull(6) ? reader.GetString(6) : null;

                    // Returning from inside try still runs the cleanup in finally.
                    return user;
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }

                if (reader != null)
                {
                    reader.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Fills each user's Users list from the membership table; the given list is changed in
        /// place and nothing is returned, and a null list does nothing.
        /// </summary>
        internal void GetGroups(List<CyraVexUser> users)
        {
            if (users != null)
            {
                // If ids repeat in the list, the later user replaces the earlier one in the map.
                Dictionary<int, CyraVexUser> usersMap = new Dictionary<int, CyraVexUser>();
                foreach (CyraVexUser user in users)
                {
                    usersMap[user.Id] = user;
                }

                DbDataReader reader = null;
                DbCommand cmd = null;
                try
                {
                    cmd = dbCommon.CreateCommand(SelectUsersGroups);
                    reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        CyraVexUser child, parent;

                        // Column 0 is the member and column 1 the parent; row (5, 9) adds user 5
                        // to user 9's Users only when both ids are in the given list, otherwise
                        // the row is skipped.
                        if (usersMap.TryGetValue(reader.GetInt32(0), out child))
                        {
                            if (usersMap.TryGetValue(reader.GetInt32(1), out parent))
                            {
                                // Users stays null for entries with no members, so callers must
                                // handle null.
                                if (parent.Users == null)
                                {
                                    parent.Users = new List<CyraVexUser>();
                                }
                                parent.Users.Add(child);
                            }
                        }
                    }
                }
                finally
                {
                    if (cmd != null)
                    {
                        cmd.Dispose();
                    }

                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the password statement as literal text from AlterPassword and runs it; only the
        /// connection's own login may change its password.
        /// </summary>
        internal void ChangePassword(string newPassword)
        {
            DbCommand cmd = null;
            try
            {
                // Case-insensitive, so login ADMIN matches user name admin; the throw happens
                // before cmd exists, leaving finally nothing to dispose.
                if (string.Compare(connection.ConnectionInfo.Login, connection.UserInfo.Name, true) != 0)
                {
                    throw new SecurityException("Password can only be changed by its owner.");
                }

                // A null login becomes empty so the quoting below does not fail on null.
                string login = connection.ConnectionInfo.Login ?? string.Empty;
                string oldPassword = connection.ConnectionInfo.Password;
                string statement;
                if (connection.ConfigurationInfo.Database.Type == CyraVex.Client.ConfigurationInfo.DatabaseType.Oracle)
                {
                    // Oracle form: login and passwords are double-quoted and the login
                    // upper-cased, so admin becomes "ADMIN".
                    statement = string.Format(AlterPassword, QuoteOracle(login.ToUpperInvariant()), QuoteOracle(newPassword), QuoteOracle(oldPassword));
                }
                else
                {
                    // SQL Server form: the login goes in brackets with ] doubled, so a]b becomes
                    // [a]]b], and the passwords go into the N'...' literals with single quotes
                    // doubled.
                    statement = string.Format(AlterPassword, "[" + login.Replace("]", "]]") + "]", EscapeLiteral(newPassword), EscapeLiteral(oldPassword));
                }

                cmd = dbCommon.CreateCommand(statement);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Doubles single quotes, so it's becomes it''s and stays one literal; null stays null and
        /// string.Format writes it as empty text.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a value in double quotes for Oracle; null becomes "" and a value containing a
        /// double quote is rejected with ArgumentException.
        /// </summary>
        private static string QuoteOracle(string value)
        {
            string text = value ?? string.Empty;
            if (text.IndexOf('"') >= 0)
            {
                throw new ArgumentException("Value cannot contain double quotation marks.");
            }
            return "\"" + text + "\"";
        }

        /// <summary>
        /// After the first call dbCommon is null, so a second Close does nothing.
        /// </summary>
        internal virtual void Close()
        {
            if (dbCommon != null)
            {
                dbCommon.Close();
                dbCommon = null;
            }
        }
    }
}
