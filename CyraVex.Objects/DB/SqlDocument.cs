/*
 * SQL Server document store that only forwards its connection to the base class.
 */
using System.Data.SqlClient;

namespace CyraVex.Objects.DB
{
    class SqlDocument : DbDocument
    {
        internal SqlDocument(Client.CyraVexConnection connection)
            : base(connection)
        {
        }
    }
}
