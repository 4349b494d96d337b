/*
 * Default SQL variant of the variable-data access. It adds nothing to what DbVariableData
 * provides.
 */
using CyraVex.Types.Data;
using CyraVex.Client;
using CyraVex.Log;
using CyraVex.Types;
using System.Data.Common;
using CyraVex.DB.Common;

namespace CyraVex.Objects.DB
{
    class SqlVariableData : DbVariableData
    {
        internal SqlVariableData(CyraVexConnection connection)
            : base(connection)
        {
        }
    }
}
