/*
 * Adapts the settings manager to Oracle by overriding the statements with colon parameters and the
 * one-row dual table. Most method overrides run the document id through NotNull before delegating
 * to the base implementation, so a null or empty id is stored and looked up as a single space. The
 * pattern overrides also turn '*' into '%' for LIKE. GetAllSettingsName, CopyUserSettings and
 * CheckGlobalSetting are not overridden, so their arguments reach the query unchanged.
 */
using System.Collections.Specialized;
using CyraVex.Client;

namespace CyraVex.UserSettings.Manager.DB
{

    internal class OracleUserSettingsManager : DBUserSettingsManager
    {
        internal OracleUserSettingsManager(CyraVexConnection connection) : base(connection) { }

        /// <summary>
        /// Maps null or "" to " " and returns any other value unchanged. Oracle treats an empty
        /// string as NULL, and NULL never equals NULL in a comparison, so a space keeps the
        /// no-document case matchable.
        /// </summary>
        private static string NotNull(string val)
        {
            return !string.IsNullOrEmpty(val) ? val : " ";
        }

        internal override string GetExistsUserSettingForUserIdParameterAndDocIdStr => "SELECT 1 FROM dual WHERE EXISTS" +
                                                                                      " (" +
                                                                                      " SELECT Parameter FROM UserSettings us" +
                                                                                      " WHERE us.UserId = :userId AND us.Parameter = :parameterName AND us.DocIdStr = :docIdStr" +
                                                                                      " )";

        /// <summary>
        /// NotNull runs first, so a null id becomes " " before the base method's own null-to-empty
        /// mapping can apply.
        /// </summary>
        internal override bool GetExistsUserSetting(int userId, string parameterName, string docIdStr) => base.GetExistsUserSetting(userId, parameterName, NotNull(docIdStr));

        internal override string GetUserSettingForUserIdParameterAndDocIdStr => "SELECT Val FROM UserSettings WHERE UserId=:userId AND Parameter=:parameterName AND DocIdStr=:docIdStr";

        internal override string GetUserSetting(int userId, string parameterName, string docIdStr) => base.GetUserSetting(userId, parameterName, NotNull(docIdStr));

        internal override string GetAllUserSettingsForUserIdAndDocIdStr => "SELECT Parameter, Val FROM UserSettings WHERE UserId = :userId AND DocIdStr = :docIdStr";

        internal override StringDictionary GetAllUserSettings(int userId, string docIdStr) => base.GetAllUserSettings(userId, NotNull(docIdStr));

        internal override string GetAllUserSettingsForUserIdPatternAndDocIdStr => "SELECT Parameter, Val FROM UserSettings WHERE UserId = :userId" +
                                                                         " AND Parameter LIKE :pattern AND DocIdStr = :docIdStr";

        internal override StringDictionary GetAllUserSettings(int userId, string pattern, string docIdStr)
        {
            // '*' is turned into '%' so that callers can write glob-style patterns; for example
            // "Grid*" becomes "Grid%". The pattern is dereferenced directly, unlike the delete
            // overload.
            return base.GetAllUserSettings(userId, pattern.Replace('*', '%'), NotNull(docIdStr));
        }

        internal override string GetAllSettingsNameForUserIdPatternAndDocIdStr => "SELECT [us].[Parameter] FROM [UserSettings] [us] WHERE [us].[UserId]=:userId AND [us].[Parameter] LIKE :pattern AND [us].[DocIdStr]=:docIdStr";

        /// <summary>
        /// Lists the columns explicitly, unlike the base insert, so the table's column order does
        /// not matter.
        /// </summary>
        internal override string InsertUserSettingForUserIdParameterAndDocIdStr => "INSERT INTO UserSettings (UserId, Parameter, Val, DocIdStr) VALUES"+
                                                                                    "(:userId, :parameterName, :value, :docIdStr)";

        /// <summary>
        /// Inserting with NotNull keeps stored ids identical to the ones the lookup overrides
        /// search for.
        /// </summary>
        internal override bool InsertUserSetting(int userId, string parameterName, string value, string docIdStr) => base.InsertUserSetting(userId, parameterName, value, NotNull(docIdStr));

        internal override string UpdateUserSettingForUserIdParameterAndDocIdStr => "UPDATE UserSettings SET Val = :value WHERE UserId = :userId AND Parameter = :parameterName AND DocIdStr = :docIdStr";
        /// <summary>
        /// Oracle spells the statement MERGE INTO; the matching and insert rules are the same as in
        /// the base form.
        /// </summary>
        internal override string CopyParameter
        {
            get
            {
                return "MERGE INTO UserSettings a " + 
                       "USING (SELECT UserId, Parameter, Val FROM UserSettings WHERE DocIdStr = :oldDocIdStr) as b " +
                       "ON b.UserId = a.UserId AND b.Parameter = a.Parameter AND a.DocIdStr = :newDocIdstr " +
                       "WHEN MATCHED THEN UPDATE SET a.Val = b.Val " +
                       "WHEN NOT MATCHED THEN INSERT (UserId, Parameter, Val, DocIdStr) Values(UserId,Parameter, Val, :newDocIdstr);";
            }
        }

        internal override string CopyParameterForUser
        {
            get
            {
                return "MERGE INTO UserSettings a " + 
                       "USING (SELECT UserId, Parameter, Val FROM UserSettings WHERE DocIdStr = :oldDocIdStr AND UserId = :userId) as b " +
                       "ON b.UserId = a.UserId AND b.Parameter = a.Parameter AND a.DocIdStr = :newDocIdstr " +
                       "WHEN MATCHED THEN UPDATE SET a.Val = b.Val " + 
                       "WHEN NOT MATCHED THEN INSERT (UserId, Parameter, Val, DocIdStr) Values(UserId,Parameter, Val, :newDocIdstr);";
            }
        }

        internal override bool UpdateUserSetting(int userId, string parameterName, string value, string docIdStr) =>
            base.UpdateUserSetting(userId, parameterName, value, NotNull(docIdStr));

        /// <summary>
        /// Oracle accepts DELETE without FROM.
        /// </summary>
        internal override string DeleteUserSettingsForUserAndDocIdStr => "DELETE UserSettings WHERE UserId = :userId AND DocIdStr = :docIdStr";

        /// <summary>
        /// dual gives the single-row dummy source that the base query builds with a bare SELECT.
        /// </summary>
        internal override string CheckDocumentSettingAndCheckRights =>
            "SELECT (COALESCE(dr.Rights, 255) & 6) + COALESCE(Len(us.DocIdStr) * 0, 1024) as Weryfikacja " +
            "FROM (SELECT 1 as atrapa FROM dual) atrapa " +
            "LEFT OUTER JOIN Document d ON d.IdStr = :docIdStr " +
            "LEFT OUTER JOIN DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :realUser " +
            "LEFT OUTER JOIN UserSettings us ON us.DocIdStr = :docIdStr and us.Parameter = :parameterName AND us.UserId = :userId ";

        internal override void DeleteUserSettings(int userId, string docIdStr) => base.DeleteUserSettings(userId, NotNull(docIdStr));

        internal override string DeleteUserSettingsForUserParameterAndDocIdStr => "DELETE UserSettings WHERE UserId = :userId AND Parameter = :parameterName AND DocIdStr = :docIdStr";

        internal override void DeleteUserSetting(int userId, string parameterName, string docIdStr)
        {
            base.DeleteUserSetting(userId, parameterName, NotNull(docIdStr));
        }

        internal override string DeleteUserSettingsForUserPatternAndDocIdStr => "DELETE UserSettings WHERE UserId = :userId AND Parameter LIKE :pattern AND DocIdStr = :docIdStr";

        internal override void DeleteUserSettings(int userId, string pattern, string docIdStr)
        {
            // A null pattern stays null through the conditional access instead of throwing.
            base.DeleteUserSettings(userId, pattern?.Replace('*', '%'), NotNull(docIdStr));
        }
    }
}
