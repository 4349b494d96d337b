using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;

namespace CyraVex.NetworkManagement
{
    /// <summary>Kinds of servers to look for on the network.</summary>
    public enum ServerType
    {
        SQLServer,
    }

    /// <summary>
    /// The names of the servers of a kind that answer on the network (SQL Server: the instances
    /// that answer the SQL Browser's broadcast, as server\instance). Where nothing can be asked
    /// (no browser support, as under Mono) the list is empty.
    /// </summary>
    public class Servers : List<string>
    {
        public Servers(ServerType type)
        {
            try
            {
                foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
                    Add(row["InstanceName"] is string && (string)row["InstanceName"] != string.Empty ? row["ServerName"] + "\\" + row["InstanceName"] : row["ServerName"].ToString());
            }
            catch (NotImplementedException)
            {
            }
        }
    }
}
