/*
 * Oracle variant of the variable-data access. It adds nothing and inherits all of its behaviour
 * from DbVariableData.
 */
using CyraVex.Types.Data;
using CyraVex.Client;
using CyraVex.Log;
using CyraVex.Types;
using System.Data.Common;
using CyraVex.DB.Common;

namespace CyraVex.Objects.DB
{
    class OracleVariableData : DbVariableData
    {
        internal OracleVariableData(CyraVexConnection connection)
            : base(connection)
        {
        }
    }
}
