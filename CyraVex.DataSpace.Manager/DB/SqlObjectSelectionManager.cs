/*
 * Ties the object selection manager to a connection; it adds nothing to DbObjectSelectionManager
 * and only passes the connection to the base constructor.
 */
using CyraVex.Client;
using CyraVex.Objects;
using CyraVex.Resources;
using static CyraVex.Types.Data.ObjectSelection;
using System.Data.SqlClient;
using CyraVex.Types.Time;
using CyraVex.DataEngine;

namespace CyraVex.DataSpace.Manager.DB
{
    internal class SqlObjectSelectionManager : DbObjectSelectionManager
    {
        internal SqlObjectSelectionManager(CyraVexConnection connection)
            : base(connection)
        {
        }
    }
}
