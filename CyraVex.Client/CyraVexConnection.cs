/*
 * Holds the connection, configuration and user settings that a client serializes along with
 * itself, and builds a connection string from them on every read. For a Uri connection type the
 * string is the service path plus an id query. Otherwise it is assembled for the configured
 * database type, SqlCE, SqlServer or Oracle. The Oracle branch splits a port off the server and a
 * schema off the database, and can rewrite the stored Database value.
 */
using System;
using System.Text;

namespace CyraVex.Client
{
	[Serializable]
	public class CyraVexConnection
	{
		/// <summary>
		/// Parameter zum Verbinden als Service
		/// uri nach der Form: http://localhost:8080
		/// </summary>
		public ConnectionInfo ConnectionInfo
		{
			get {return connectionInfo;}
			set {connectionInfo = value;}
		}

		/// <summary>
		/// Parameter zum Verbinden als Service
		/// </summary>
		public string ConnectionString
		{
			get
			{
				// configurationInfo and its Connection are read without null checks, so they must
				// be set before this getter is used.
				if (configurationInfo.Connection.Type == ConfigurationInfo.ConnectionType.Uri)
				{
						return new StringBuilder(64).Append(connectionInfo.ServicePath).Append("?id=").Append(connectionInfo.ServiceId).ToString();
				}
				else
				{
					StringBuilder StringBuilder = new StringBuilder(128);
					switch (configurationInfo.Database.Type)
					{
						case ConfigurationInfo.DatabaseType.SqlCE :
						{
							StringBuilder.Append("Data Source=").Append(connectionInfo.Server).Append(";Max Database Size=2048");
							break;
						}
						case ConfigurationInfo.DatabaseType.SqlServer :
						{
							if (connectionInfo != null)
							{
								StringBuilder.Append("Data Source=").Append(connectionInfo.Server);
								StringBuilder.Append(";Initial Catalog=").Append(connectionInfo.Database);
								// An empty login selects Windows integrated authentication instead
								// of a user id and password.
								if (String.IsNullOrEmpty(connectionInfo.Login))
								{
									StringBuilder.Append(";Integrated security=SSPI");
								}
								else
								{
									StringBuilder.Append(";User Id=").Append(connectionInfo.Login)
										.Append(";Password=").Append(connectionInfo.Password);
								}
								StringBuilder.Append(";Pooling=false");
								StringBuilder.Append(";Application Name=").Append(connectionInfo.ApplicationName).Append(";");
							}
							break;
						}
						case ConfigurationInfo.DatabaseType.Oracle :
						{
							if (connectionInfo != null)
							{
								// Without a database value, Server is used directly as the data
								// source, with no port or schema handling.
								if (String.IsNullOrEmpty(connectionInfo.Database))
								{
									StringBuilder.AppendFormat("Data Source={0}; User Id={1}; Password={2};", connectionInfo.Server, connectionInfo.Login, connectionInfo.Password);
								}
								else
								{
									// repairing if oracle port is given
									string oraclePort = "1521";
									string server = connectionInfo.Server; 
									// Example: Server "dbhost,1530" yields host dbhost and port
									// 1530. A non-numeric suffix after the comma keeps the whole
									// server string and the default port.
									int index = connectionInfo.Server.LastIndexOf(',');
									if (index > 0)
									{
										int i;
										if (Int32.TryParse(connectionInfo.Server.Substring(index + 1), out i))
										{
											oraclePort = connectionInfo.Server.Substring(index + 1);
											server = connectionInfo.Server.Substring(0, index);
										}
									}																			
									// normalize
									string oracleService = connectionInfo.Database;
									string schema = null;									
									// Example: Database "ORCL\APP" gives service ORCL and schema
									// APP. A backslash at position 0 counts as no backslash.
									index = connectionInfo.Database.LastIndexOf("\\");
									if (index > 0)
									{										
										oracleService = connectionInfo.Database.Substring(0, index);
										schema = connectionInfo.Database.Substring(index + 1);
									}
									else 
									{
										// With no backslash, the schema defaults to CYRAVEX and
										// is written back into connectionInfo.Database, so this
										// getter changes the stored settings; a second read finds
										// the backslash and takes the other branch.
										schema = "CYRAVEX";
										connectionInfo.Database = connectionInfo.Database + @"\" + schema;
									}
									// normalize end
									StringBuilder.Append("Data Source=(DESCRIPTION=");
									StringBuilder.Append("(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)");
									StringBuilder.AppendFormat("(HOST={0})(PORT={1})))", server, oraclePort);
									StringBuilder.AppendFormat("(CONNECT_DATA=(SERVICE_NAME={0})));", oracleService);
									// "User Id=/" is the form Oracle uses for operating-system
									// authentication, chosen when no login is set.
									if (String.IsNullOrEmpty(connectionInfo.Login))
									{
										StringBuilder.Append("User Id=/;");
									}
									else
									{
										StringBuilder.AppendFormat("User Id={0};Password={1};",connectionInfo.Login, connectionInfo.Password);
									}
								}
							}
							break;
						}
					}
					// A database type matching no case, or a null connectionInfo for SqlServer or
					// Oracle, returns an empty string.
					return StringBuilder.ToString();
				}
			}
		}

		public ConfigurationInfo ConfigurationInfo
		{
			get {return configurationInfo;}
			set {configurationInfo =value;}
		}

		public UserInfo UserInfo
		{
			get {return userInfo;}
			set {userInfo = value;}
		}

		private ConnectionInfo connectionInfo;
		private ConfigurationInfo configurationInfo;
		private UserInfo userInfo;
	}
}
