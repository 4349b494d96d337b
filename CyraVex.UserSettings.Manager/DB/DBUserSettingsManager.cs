/*
 * Reads and writes per-user text settings in the UserSettings table, keyed by user id, parameter
 * name and a document id string. CreateInstance picks a database-specific subclass from the
 * connection's configured database type. DBUserSettingsManagerQuery supplies SQL Server style
 * statements as virtual properties that subclasses can override. Each method builds one command
 * from one of those properties, binds named parameters, runs it and disposes the command in a
 * finally block. The dbCommon field is the shared state: Open must run before any query method and
 * Close releases it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Collections.Specialized;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.Types.Data;


namespace CyraVex.UserSettings.Manager.DB
{
    /// <summary>
    /// A dialect subclass changes the SQL by overriding a statement property and changes argument
    /// handling by overriding the matching virtual method, which then calls down to the
    /// implementation here.
    /// </summary>
    abstract internal class DBUserSettingsManager : DBUserSettingsManagerQuery
    {
        /// <summary>
        /// Kept only so Open can ask DbFactory for a DbCommon bound to this connection.
        /// </summary>
        protected CyraVexConnection connection;

        public static DBUserSettingsManager CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleUserSettingsManager(connection);
                case ConfigurationInfo.DatabaseType.SqlServer:
                    return new SqlUserSettingsManager(connection);
                // Any database type other than Oracle, including unknown ones, gets the SQL Server
                // implementation.
                default:
                    return new SqlUserSettingsManager(connection);
            }
        }

        protected DBUserSettingsManager(CyraVexConnection connection)
        {
            this.connection = connection;
        }
        /// <summary>
        /// This is null until Open runs and again after Close, and every query method dereferences
        /// it, so a call outside an Open/Close pair throws NullReferenceException.
        /// </summary>
        protected DbCommon dbCommon;

        internal virtual void Open()
        {
            dbCommon = DbFactory.GetInstance(connection);
            dbCommon.Open();
        }

        internal virtual void Close()
        {
            // The null check lets Close run twice, or before Open, without error.
            if (dbCommon != null)
            {
                dbCommon.Close();
                dbCommon = null;
            }
        }

        /// <summary>
        /// Returns true only when the scalar converts to exactly 1; any other outcome gives false.
        /// </summary>
        internal virtual bool GetExistsUserSetting(int userId, string parameterName, string docIdStr)
        {
            int result = 0;
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(GetExistsUserSettingForUserIdParameterAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("parameterName", DbType.String, parameterName));
                // Only this method maps a null document id to an empty string before binding it;
                // the other methods here pass null through unchanged.
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr == null ? string.Empty : docIdStr));
                
                // The EXISTS query returns either one row holding 1 or no row at all, and with no
                // row ExecuteScalar yields null.
                var res = cmd.ExecuteScalar();

                // A null result is not DBNull, so it reaches Convert.ToInt32, which turns null
                // into 0. For example, no matching row gives null, then 0, then false.
                if (!(res is DBNull))
                {
                    result = Convert.ToInt32(res);
                }
                return result == 1;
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
        /// Returns an empty string both when no row matches and when the stored Val is NULL, so the
        /// result cannot tell a missing setting from an empty one; GetExistsUserSetting can.
        /// </summary>
        internal virtual string GetUserSetting(int userId, string parameterName, string docIdStr)
        {
            DbCommand cmd = null;
            string result = "";
            try
            {
                cmd = dbCommon.CreateCommand(GetUserSettingForUserIdParameterAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("parameterName", DbType.String, parameterName));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                var res = cmd.ExecuteScalar();

                if (!(res is DBNull))
                {
                    // With no row, res is null, and Convert.ToString turns a null object into an
                    // empty string rather than null.
                    result = Convert.ToString(res);
                }
                return result;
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
        /// StringDictionary stores keys in lower case, so names that differ only in case share one
        /// key. As in the pattern overload, the first value read for a key is kept.
        /// </summary>
        internal virtual StringDictionary GetAllUserSettings(int userId, string docIdStr)
        {
            DbCommand cmd = null;
            DbDataReader dr = null;
            StringDictionary dict = new StringDictionary();
            try
            {
                cmd = dbCommon.CreateCommand(GetAllUserSettingsForUserIdAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    string key = dr.GetString(0);
                    if (dict.ContainsKey(key) == false)
                    {
                        // A NULL Val is stored in the dictionary as an empty string, never as
                        // null.
                        dict.Add(key, dr.IsDBNull(1) ? string.Empty : dr.GetString(1));
                    }
                }
                return dict;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }
        }

        /// <summary>
        /// The pattern reaches LIKE exactly as given, so it must use the database's own wildcards,
        /// such as %, unless an override translates it first.
        /// </summary>
        internal virtual StringDictionary GetAllUserSettings(int userId, string pattern, string docIdStr)
        {
            DbCommand cmd = null;
            DbDataReader dr = null;
            StringDictionary dict = new StringDictionary();
            try
            {
                cmd = dbCommon.CreateCommand(GetAllUserSettingsForUserIdPatternAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("pattern", DbType.String, pattern));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    string key = dr.GetString(0);
                    if (dict.ContainsKey(key) == false)
                    {
                        dict.Add(key, dr.IsDBNull(1) ? string.Empty : dr.GetString(1));
                    }
                }
                return dict;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns every matching name in the order the reader yields them. The query has no ORDER
        /// BY, and names are neither deduplicated nor case-folded, unlike the dictionary overloads.
        /// </summary>
        internal virtual List<string> GetAllSettingsName(int userId, string pattern, string docIdStr)
        {
            DbCommand cmd = null;
            DbDataReader dr = null;
            var lista = new List<string>();
            try
            {
                cmd = dbCommon.CreateCommand(GetAllSettingsNameForUserIdPatternAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("pattern", DbType.String, pattern));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    lista.Add(dr.GetString(0));
                }
                return lista;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds a row without checking for an existing one; GetExistsUserSetting can decide
        /// beforehand whether Insert or Update applies.
        /// </summary>
        internal virtual bool InsertUserSetting(int userId, string parameterName, string value, string docIdStr)
        {
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(InsertUserSettingForUserIdParameterAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("parameterName", DbType.String, parameterName));
                cmd.Parameters.Add(dbCommon.CreateParameter("value", DbType.Text, value));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                // True when the statement reports at least one affected row.
                return cmd.ExecuteNonQuery() != 0;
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
        /// Changes only an existing row and returns false when none matches, so it never creates a
        /// setting.
        /// </summary>
        internal virtual bool UpdateUserSetting(int userId, string parameterName, string value, string docIdStr)
        {
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(UpdateUserSettingForUserIdParameterAndDocIdStr);

                // Parameters are added in the same order as their placeholders in the UPDATE text,
                // value first, which matters to any provider that binds by position.
                cmd.Parameters.Add(dbCommon.CreateParameter("value", DbType.Text, value));
                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("parameterName", DbType.String, parameterName));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                return cmd.ExecuteNonQuery() != 0;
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
        /// sprawdź licencje (globalne ustawienia) pod kątem użytkownika bądź pod kątem uprawnień użytkownika w dokumentacji
        /// </summary>
        internal virtual int CheckGlobalSetting(int userId, int realUserId, string parameterName, string docIdStr)
        {
            DbCommand cmd = null;
            try
            {
                // The statement returns one arithmetic value combining the realUser's rights on
                // the document and whether userId already has this setting; the property's comment
                // traces the numbers.
                cmd = dbCommon.CreateCommand(CheckDocumentSettingAndCheckRights);

                cmd.Parameters.Add(dbCommon.CreateParameter("realUser", DbType.Int32, realUserId));
                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("parameterName", DbType.String, parameterName));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

                var result = cmd.ExecuteScalar();
                // The query's expression is wrapped in COALESCE, so it does not yield NULL, and -1
                // appears only when ExecuteScalar returns null.
                return result == null ? -1 : Convert.ToInt32(result);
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
        /// Copies settings from one document id to another, overwriting a value the target already
        /// has for the same user and parameter and inserting the rest. The source rows are kept.
        /// </summary>
        internal virtual void CopyUserSettings(int userId, string oldDocIdStr, string newDocIdStr)
        {
            DbCommand cmd = null;
            try
            {
                // A negative userId selects the statement that copies every user's settings; zero
                // or more limits the copy to that user.
                cmd = dbCommon.CreateCommand(userId < 0 ? CopyParameter : CopyParameterForUser);

                cmd.Parameters.Add(dbCommon.CreateParameter("oldDocIdStr", DbType.String, oldDocIdStr));
                cmd.Parameters.Add(dbCommon.CreateParameter("newDocIdStr", DbType.String, newDocIdStr));
                // The userId parameter is bound only for the per-user statement, because the
                // all-users statement has no userId placeholder.
                if (userId >= 0)
                {
                    cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                }

                // The affected row count is discarded, so copying from a document with no settings
                // is not reported.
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
        /// Removes all of one user's settings for a document; the affected row count is ignored.
        /// </summary>
        internal virtual void DeleteUserSettings(int userId, string docIdStr)
        {
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(DeleteUserSettingsForUserAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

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
        /// Removes a single named setting; deleting one that does not exist raises no error.
        /// </summary>
        internal virtual void DeleteUserSetting(int userId, string parameterName, string docIdStr)
        {
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(DeleteUserSettingsForUserParameterAndDocIdStr);


                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("parameterName", DbType.String, parameterName));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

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
        /// Removes the user's settings whose names match the LIKE pattern, which is bound as given.
        /// </summary>
        internal virtual void DeleteUserSettings(int userId, string pattern, string docIdStr)
        {
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(DeleteUserSettingsForUserPatternAndDocIdStr);

                cmd.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, userId));
                cmd.Parameters.Add(dbCommon.CreateParameter("pattern", DbType.String, pattern));
                cmd.Parameters.Add(dbCommon.CreateParameter("docIdStr", DbType.String, docIdStr));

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
    }

    /// <summary>
    /// Holds the SQL Server form of each statement: bracketed names and @ parameters that match the
    /// names bound in DBUserSettingsManager.
    /// </summary>
    internal class DBUserSettingsManagerQuery
    {
        internal virtual string GetExistsUserSettingForUserIdParameterAndDocIdStr => 
            "SELECT 1 WHERE EXISTS ( SELECT Parameter FROM [UserSettings] [us] WHERE [us].[UserId]=@userId AND [us].[Parameter]=@parameterName AND [us].[DocIdStr]=@docIdStr )";
        
        internal virtual string GetUserSettingForUserIdParameterAndDocIdStr =>
            "SELECT [us].[Val] FROM [UserSettings] [us] WHERE [us].[UserId]=@userId AND [us].[Parameter]=@parameterName AND [us].[DocIdStr]=@docIdStr";

        /// <summary>
        /// Returns name and value columns in that order, which the reader code reads by index 0 and
        /// 1.
        /// </summary>
        internal virtual string GetAllUserSettingsForUserIdAndDocIdStr =>
            "SELECT [us].[Parameter],[us].[Val] FROM [UserSettings] [us]" +
            " WHERE [us].[UserId]=@userId AND [us].[DocIdStr]=@docIdStr";

        internal virtual string GetAllUserSettingsForUserIdPatternAndDocIdStr =>
            "SELECT [us].[Parameter],[us].[Val] FROM [UserSettings] [us] " +
            "WHERE [us].[UserId]=@userId AND [us].[Parameter] LIKE @pattern AND [us].[DocIdStr]=@docIdStr";

        internal virtual string GetAllSettingsNameForUserIdPatternAndDocIdStr =>
            "SELECT [us].[Parameter] FROM [UserSettings] [us] " +
            "WHERE [us].[UserId]=@userId AND [us].[Parameter] LIKE @pattern AND [us].[DocIdStr]=@docIdStr";

        /// <summary>
        /// There is no column list, so the values are matched to the table's columns by position:
        /// UserId, Parameter, Val, DocIdStr.
        /// </summary>
        internal virtual string InsertUserSettingForUserIdParameterAndDocIdStr =>
            "INSERT INTO [UserSettings] VALUES(@userId,@parameterName,@value,@docIdStr)";

        internal virtual string UpdateUserSettingForUserIdParameterAndDocIdStr =>
            "UPDATE [UserSettings] SET [Val]=@value " +
            "WHERE [UserId]=@userId AND [Parameter]=@parameterName AND [DocIdStr]=@docIdStr";

        /// <summary>
        /// The one-row dummy source, LEFT OUTER joined, yields at least one row even when nothing
        /// matches. A missing rights row counts as 255 &amp; 6 = 6, and rights 3 give 3 &amp; 6 =
        /// 2. A setting row with a non-null DocIdStr adds Len * 0 = 0, and a missing one adds 1024.
        /// For example, no rights and no setting give 6 + 1024 = 1030, while rights 4 with the
        /// setting present give 4.
        /// </summary>
        internal virtual string CheckDocumentSettingAndCheckRights =>
            "SELECT (COALESCE(dr.Rights, 255) & 6) + COALESCE(Len(us.DocIdStr) * 0, 1024) as Weryfikacja " +
            "FROM (SELECT 1 as atrapa) atrapa " +
            "LEFT OUTER JOIN Document d ON d.IdStr = @docIdStr " +
            "LEFT OUTER JOIN DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = @realUser " +
            "LEFT OUTER JOIN UserSettings us ON us.DocIdStr = @docIdStr and us.Parameter = @parameterName AND us.UserId = @userId ";

        /// <summary>
        /// MERGE matches source rows to target rows by user and parameter under the new document
        /// id, updating Val on a match and inserting a new row under the new id otherwise.
        /// </summary>
        internal virtual string
            CopyParameter =>
                "MERGE [UserSettings] a " +
                "USING (SELECT UserId, Parameter, Val FROM [UserSettings] WHERE DocIdStr = @oldDocIdStr) as b " +
                "ON b.UserId = a.UserId AND b.Parameter = a.Parameter AND a.DocIdStr = @newDocIdstr " +
                "WHEN MATCHED THEN UPDATE SET a.Val = b.Val " +
                "WHEN NOT MATCHED THEN INSERT (UserId, Parameter, Val, DocIdStr) Values(UserId,Parameter, Val, @newDocIdstr);";

        /// <summary>
        /// Same as CopyParameter, but the source is limited to one user's rows.
        /// </summary>
        internal virtual string CopyParameterForUser =>
            "MERGE [UserSettings] a " +
            "USING (SELECT UserId, Parameter, Val FROM [UserSettings] WHERE DocIdStr = @oldDocIdStr AND UserId = @userId) as b " +
            "ON b.UserId = a.UserId AND b.Parameter = a.Parameter AND a.DocIdStr = @newDocIdstr " +
            "WHEN MATCHED THEN UPDATE SET a.Val = b.Val " +
            "WHEN NOT MATCHED THEN INSERT (UserId, Parameter, Val, DocIdStr) Values(UserId,Parameter, Val, @newDocIdstr);";

        internal virtual string DeleteUserSettingsForUserAndDocIdStr => "DELETE FROM [UserSettings] WHERE [UserId]=@userId AND [DocIdStr]=@docIdStr";

        internal virtual string DeleteUserSettingsForUserParameterAndDocIdStr => "DELETE FROM [UserSettings] WHERE [UserId]=@userId AND [Parameter]=@parameterName AND [DocIdStr]=@docIdStr";

        /// <summary>
        /// The pattern is used as-is, so only the database's LIKE wildcards apply here.
        /// </summary>
        internal virtual string DeleteUserSettingsForUserPatternAndDocIdStr => "DELETE FROM [UserSettings] WHERE [UserId]=@userId AND [Parameter] LIKE @pattern AND [DocIdStr]=@docIdStr";
    }
}
