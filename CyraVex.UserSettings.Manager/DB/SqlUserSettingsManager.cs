/*
 * Uses every base-class statement and method unchanged; CreateInstance also falls back to it.
 */
using System.Data.Common;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.Types.Data;

namespace CyraVex.UserSettings.Manager.DB
{
    internal class SqlUserSettingsManager : DBUserSettingsManager
    {
        internal SqlUserSettingsManager(CyraVexConnection connection): base(connection) { }
    }
}
