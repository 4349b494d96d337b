/*
 * Builds a document manager for the SQL Server connection that adds no members of its own, so all
 * its SQL text and behaviour come from DbDocumentManager.
 */
using CyraVex.Objects;
using System.Data.Common;
using CyraVex.Objects.DB;
using System.Data.SqlClient;
using CyraVex.Client;

namespace CyraVex.Document.Manager.DB
{
    class SqlDocumentManager : DbDocumentManager
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">SQL Connection</param>
        internal SqlDocumentManager(CyraVexConnection connection)
            :
            base(connection)
        {
        }
        #endregion
    }
}
