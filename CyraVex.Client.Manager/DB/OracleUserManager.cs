/*
 * Supplies Oracle syntax for the user queries and the password statement; the membership query and
 * all logic come from the base classes.
 */
namespace CyraVex.Client.Manager.DB
{
    internal class OracleUserManager : DbUserManager
    {
        /// <summary>
        /// Read by to_date with the 'J' format as a Julian day number and used in place of a null
        /// expired_at, as in the SQL Server queries.
        /// </summary>
        private const string MAXIMUM_ORACLE_DATE = "5373484"; // Dec 31, 9999 (Julian day)

        internal OracleUserManager(CyraVexConnection connection) 
            : base(connection)
        { 
        }

        internal override string SelectUsers
        {
            get 
            {
                return "SELECT id, name, type, description, sqltype, full_name, email FROM s_user WHERE NVL(expired_at, to_date(" + MAXIMUM_ORACLE_DATE + ", 'J')) > SYSDATE AND type<>2";
            }
        }

        internal override string SelectUser
        {
            get
            {
                // :name is the Oracle bind placeholder for the parameter added in GetUser.
                return "SELECT id, name, type, description, sqltype, full_name, email FROM s_user WHERE name = :name AND NVL(expired_at, to_date(" + MAXIMUM_ORACLE_DATE + ", 'J')) > SYSDATE";
            }
        }

        internal override string AlterPassword
        {
            get
            {
                // All three values arrive already wrapped in double quotes by QuoteOracle.
                return "ALTER USER {0} IDENTIFIED BY {1} REPLACE {2}";
            }
        }
    }
}
