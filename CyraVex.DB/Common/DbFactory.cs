/*
 * Chooses the DbCommon subclass for a connection. A URI connection type selects WebCommon whatever
 * the database type; otherwise Oracle and SqlCE get their own classes, and every other database
 * type falls to SqlCommon. The returned object is not opened yet.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlServerCe;
using CyraVex.Client;
using ConnectionType = CyraVex.Client.ConfigurationInfo.ConnectionType;
using DatabaseType = CyraVex.Client.ConfigurationInfo.DatabaseType;

namespace CyraVex.DB.Common
{
	/// <summary>
	///  ADO.Net를 구성하는 Factory의 기본 클래스입니다.
	/// </summary>
	public class DbFactory
	{
        public static DbCommon GetInstance(CyraVexConnection connection)
		{
            if (connection.ConfigurationInfo.Connection.Type == ConnectionType.Uri)
            {
                return new WebCommon(connection);
            }

		    switch (connection.ConfigurationInfo.Database.Type)
		    {
                case DatabaseType.Oracle:
                    return new OracleCommon(connection);

                case DatabaseType.SqlCE:
                    return new SqlCE(connection);

                default:
                    return new SqlCommon(connection);
		    }
		}
	}
}
