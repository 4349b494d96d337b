/*
 * Uses the base SQL Server query text unchanged.
 */
namespace CyraVex.Client.Manager.DB
{
    internal class SqlUserManager : DbUserManager
    {
        internal SqlUserManager(CyraVexConnection connection)
            : base(connection)
        {
        }
    }
}
