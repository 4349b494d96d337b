/*
 * Holds the SQL Server text for the user queries and the password statement as overridable
 * properties, so a backend subclass replaces only the statements whose syntax differs.
 */
namespace CyraVex.Client.Manager.DB
{
    internal abstract class DbUserManagerQuery
    {
        /// <summary>
        /// Used as the datetime for a null expired_at, so accounts with no expiry date pass the
        /// GETDATE() comparison.
        /// </summary>
        private const int MAXIMUM_SQL_SERVER_DATE = 2958463; // Dec 31, 9999
        internal virtual string SelectUsers 
        {
            get 
            {
                // Rows of type 2, Group in UserType, are left out of the list.
                return "SELECT [id], [name], [type], [description], [sqltype], [full_name], [email] FROM [s_user] WHERE ISNULL([expired_at], CONVERT(datetime, " + MAXIMUM_SQL_SERVER_DATE + ")) > GETDATE() AND [type]<>2";
            }
        }

        internal virtual string SelectUser
        {
            get
            {
                return "SELECT [id], [name], [type], [description], [sqltype], [full_name], [email] FROM [s_user] WHERE [name] = @name AND ISNULL([expired_at], CONVERT(datetime, " + MAXIMUM_SQL_SERVER_DATE + ")) > GETDATE()";
            }
        }

        internal virtual string SelectUsersGroups
        {
            get
            { 
                // Not overridden by the Oracle subclass, so both backends use this text.
                return "SELECT user_id, group_id FROM s_user_in_group";
            }
        }

        internal virtual string AlterPassword
        { 
            get
            {
                // {0} is the quoted login, {1} the new password and {2} the old one; the caller
                // escapes all three before formatting.
                return "ALTER LOGIN {0} WITH PASSWORD = N'{1}' OLD_PASSWORD = N'{2}'";
            }
        }
    }
}
