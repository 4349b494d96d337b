using CyraVex.Client;
using CyraVex.UserSettings.Manager.DB;

namespace CyraVex.UserSettings.Manager
{
    /// <summary>
    /// The user's settings in the repository's UserSettings table, by key and optionally by
    /// document. A global setting is one for every user (stored under user id 0); changing it
    /// needs write rights on the document. Settings without a document are stored with an empty
    /// document key.
    /// </summary>
    public class UserSettingsManager : BusinessObject
    {
        private const int GLOBAL_USER_ID = 0;
        private const int NO_SETTING = 1024;
        private const int WRITE_RIGHTS = 6;

        public UserSettingsManager(CyraVexClient client)
            : base(client)
        {
        }

        public string Get(string key, bool global)
        {
            return Get(key, global, string.Empty);
        }

        /// <summary>The value, or "" when the setting is not stored.</summary>
        public string Get(string key, bool global, string docIdStr)
        {
            DBUserSettingsManager db = DBUserSettingsManager.CreateInstance(CyraVexClient.Connection);
            try
            {
                db.Open();
                return db.GetUserSetting(global ? GLOBAL_USER_ID : CyraVexClient.Connection.UserInfo.Id, key, docIdStr);
            }
            finally
            {
                db.Close();
            }
        }

        public bool Set(string key, string value, bool global)
        {
            return Set(key, value, global, string.Empty);
        }

        /// <summary>Stores the value; false when nothing was written (no rights for a global setting).</summary>
        public bool Set(string key, string value, bool global, string docIdStr)
        {
            int userId = CyraVexClient.Connection.UserInfo.Id;
            DBUserSettingsManager db = DBUserSettingsManager.CreateInstance(CyraVexClient.Connection);
            try
            {
                db.Open();
                bool exists;
                if (global)
                {
                    int check = db.CheckGlobalSetting(GLOBAL_USER_ID, userId, key, docIdStr);
                    if ((check & WRITE_RIGHTS) == 0)
                        return false;
                    exists = (check & NO_SETTING) == 0;
                    userId = GLOBAL_USER_ID;
                }
                else
                    exists = db.GetExistsUserSetting(userId, key, docIdStr);
                return exists ? db.UpdateUserSetting(userId, key, value, docIdStr) : db.InsertUserSetting(userId, key, value, docIdStr);
            }
            finally
            {
                db.Close();
            }
        }
    }
}
