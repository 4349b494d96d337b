/*
 * Signs a user in to a CyraVex repository and builds the CyraVexClient that holds the resulting
 * connection, configuration and user details. A direct login opens a SQL Server, Oracle or SQL
 * Server Compact connection, runs the stored application role, then reads the matching s_user row.
 * If s_user is empty, it adds a first row and reads again. A portal login instead builds the
 * client from the query string the portal returns, and starts a background keep-alive loop.
 * Registrations and the certificate type come from the certificate service, except for a local
 * file. All instances share one static ping address, which decides which keep-alive loop keeps
 * running.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using static CyraVex.Certificate.Licenses.Enums;
using CyraVex.Certificate.Objects;
using CyraVex.DB;
using CyraVex.Portal.Client;
using CyraVex.Resources;
using CyraVex.Service.Client.Certificate;
using CyraVex.Service.Client.Manager;
using CyraVex.Types.Util;

namespace CyraVex.Client.Manager
{
	public class ClientManager
	{
		/// <summary>
		/// Either a path to a local repository file or a certificate service address; null or empty
		/// makes the service calls use the ServiceClientManager's own address.
		/// </summary>
		private string address;
		private CyraVexClient cyraVexClient;
		/// <summary>
		/// Shared by every instance: only the PingThread loop whose client Url still equals this
		/// value keeps running.
		/// </summary>
		private static string ping;

		public CyraVexClient CyraVexClient
		{
			get { return cyraVexClient; }
		}

		public ClientManager() :this(null)
		{
		}

		public ClientManager(string address)
		{
			this.address = address;
		}

		/// <summary>
		/// A file path such as "C:\data\Books.sdf" gives one SqlCE registration named "Books"
		/// without any service call. Any other address goes to the certificate service, and the
		/// service manager is destroyed in every case.
		/// </summary>
		public Registration[] GetRegistration()
		{
			// A local repository file (SQL Server Compact) is its own registration.
			if (File.Exists(address)) {
				return new Registration[] { new Registration() { Name = Path.GetFileNameWithoutExtension(address), Catalog = Path.GetFileNameWithoutExtension(address), Server = address, ServerType = ConfigurationInfo.DatabaseType.SqlCE } };
			}
			ServiceClientManager scm = null;
			try {
				scm = new ServiceClientManager(null);
				return ((CertificateClient)scm.GetServiceBusinessObject(typeof(CertificateClient))).RegistrationClientGet(!string.IsNullOrEmpty(address) ? address : scm.Address);
			} finally {
				if (scm != null) scm.Destroy();
			}
		}

		/// <summary>
		/// Opens and destroys a service manager on each call, so every login with a Registration
		/// costs one extra service round trip.
		/// </summary>
		public CertificateType GetCertificateType()
		{
			ServiceClientManager scm = null;
			try {
				scm = new ServiceClientManager(null);
				return ((CertificateClient)scm.GetServiceBusinessObject(typeof(CertificateClient))).LicenseTypeGet(!string.IsNullOrEmpty(address) ? address : scm.Address);
			} finally {
				if (scm != null) scm.Destroy();
			}
		}

		public void TryToLogin(Registration r, string login, string password)
		{
			TryToLogin(r, login, password, null);
		}

		/// <summary>
		/// Stamps the registration's id, type and catalog onto the license only after a successful
		/// login. A demo certificate takes precedence over a test database for the info text.
		/// Ping(null) clears the shared ping address, so any portal keep-alive loop ends after its
		/// next wake-up.
		/// </summary>
		public void TryToLogin(Registration r, string login, string password, string user)
		{
			if (r != null) {
				TryToLogin(r.ServerType, r.Server, r.Catalog, login, password, user);
				if (cyraVexClient != null) {
					cyraVexClient.Connection.ConfigurationInfo.License.DatabaseId = r.Id;
					cyraVexClient.Connection.ConfigurationInfo.License.DatabaseType = r.Type.ToString();
					cyraVexClient.Connection.ConfigurationInfo.License.DatabaseName = r.Catalog;
					if (GetCertificateType() == CertificateType.Demo) {
						cyraVexClient.Connection.ConfigurationInfo.License.Watermark = "DEMO";
						cyraVexClient.Connection.ConfigurationInfo.License.Info = "DEMO";
					} else if (r.Type == DatabaseType.Test) {
						cyraVexClient.Connection.ConfigurationInfo.License.Info = "TEST";
					}
					Ping(null);
				}
			}
		}

		public void TryToLogin(ConfigurationInfo.DatabaseType serverType, string server, string database, string login, string password)
		{
			TryToLogin(serverType, server, database, login, password, null);
		}

		/// <summary>
		/// Both the SecurityException and any database error propagate, and cyraVexClient is
		/// replaced only when a user row was found. The connection exists only for the checks and
		/// is always closed.
		/// </summary>
		public void TryToLogin(ConfigurationInfo.DatabaseType serverType, string server, string database, string login, string password, string user)
		{
			DbConnection connection = null;
			// A local file has no server login: the user signs in by name, with Windows
			// authentication as the system's user.
			if (serverType == ConfigurationInfo.DatabaseType.SqlCE && string.IsNullOrEmpty(user)) {
				user = login = string.IsNullOrEmpty(login) ? Environment.UserName : login;
			}
			try {
				CyraVexConnection ifc = new CyraVexConnection();
				ifc.ConfigurationInfo = new ConfigurationInfo();
				ifc.ConnectionInfo = new ConnectionInfo();
				ifc.ConnectionInfo.Server = server;
				ifc.ConnectionInfo.Database = database;
				if (!string.IsNullOrEmpty(login)) {
					ifc.ConnectionInfo.Login = login;
					ifc.ConnectionInfo.Password = password;
				}
				ifc.ConfigurationInfo.Database.Type = serverType;
				// CreateDbConnection returns null for a database type it does not handle.
				connection = CreateDbConnection(ifc);
				connection.Open();
				// The application role runs before the s_user query, so that query sees whatever
				// rights the role grants.
				RunApplicationRole(ifc, connection);
				GetUserInfo(ifc, connection, user);
				if (ifc.UserInfo == null) {
					// The last argument is true when a login was given but no user name;
					// CreateUserInfo then stores sqltype 2 instead of 3.
					if (CreateUserInfo(ifc, connection, user, !string.IsNullOrEmpty(login) && string.IsNullOrEmpty(user))) {
						GetUserInfo(ifc, connection, user);
					}
				}
				if (ifc.UserInfo != null) {
					cyraVexClient = new CyraVexClient(ifc);
				} else {
					throw new SecurityException("Login failed.");
				}
			} finally {
				if (connection != null) {
					connection.Close();
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Makes a new local repository file (SQL Server Compact) from the schema that ships with
		/// the program (Repository.sql), with its first user.
		/// </summary>
		public static void CreateRepository(string file)
		{
			using (StreamReader schema = new StreamReader(typeof(ClientManager).Assembly.GetManifestResourceStream("CyraVex.Client.Manager.Repository.sql")))
			using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + file)) {
				connection.Open();
				using (DbCommand command = connection.CreateCommand()) {
					command.CommandText = schema.ReadToEnd();
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// The connection string comes from the CyraVexConnection, built from the server, database,
		/// login and password set on its ConnectionInfo.
		/// </summary>
		private static DbConnection CreateDbConnection(CyraVexConnection ifcn)
		{
			switch (ifcn.ConfigurationInfo.Database.Type) {
				case ConfigurationInfo.DatabaseType.SqlServer:
					return new SqlConnection(ifcn.ConnectionString);
				case ConfigurationInfo.DatabaseType.Oracle:
					return OracleApi.CreateConnection(ifcn.ConnectionString);
				case ConfigurationInfo.DatabaseType.SqlCE:
					return new SqlCeConnection(ifcn.ConnectionString);
				default:
					return null;
			}
		}

		private static void AddParameter(DbCommand command, string name, object value)
		{
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Picks one of three queries. With no user it reads the row for the current database
		/// login. With a user but no login, it reads that user's row and takes sqltype from the
		/// current database login's row. With both, it takes sqltype from the row named by the
		/// login. Names are compared in upper case, so parameters are upper-cased too. If no row
		/// matches, UserInfo stays null.
		/// </summary>
		private void GetUserInfo(CyraVexConnection ifc, DbConnection connection, string user)
		{
			string command = null;
			string loginParameter = null;
			string userParameter = null;
			switch (ifc.ConfigurationInfo.Database.Type) {
				case ConfigurationInfo.DatabaseType.SqlServer:
				case ConfigurationInfo.DatabaseType.SqlCE:
					if (string.IsNullOrEmpty(user)) {
						command = "SELECT [id], [type], [name], [full_name], [sqltype], [expired_at], GETDATE() " +
							      "FROM [s_user] " +
							      "WHERE UPPER([name]) = UPPER(suser_sname())";
					} else if (string.IsNullOrEmpty(ifc.ConnectionInfo.Login)) {
						command = "SELECT [a].[id], [a].[type], [a].[name], [a].[full_name], [b].[sqltype], [a].[expired_at], GETDATE() " +
								  "FROM [s_user] [a] " +
							      "JOIN [s_user] [b] " +
							      "ON UPPER([b].[name]) = UPPER(suser_sname()) " +
								  "WHERE UPPER([a].[name]) = @p_user";
						userParameter = "@p_user";
					} else {
						command = "SELECT [a].[id], [a].[type], [a].[name], [a].[full_name], [b].[sqltype], [a].[expired_at], GETDATE() " +
								  "FROM [s_user] [a] " +
								  "JOIN [s_user] [b] " +
								  "ON UPPER([b].[name]) = @p_login " +
								  "WHERE UPPER([a].[name]) = @p_user";
						loginParameter = "@p_login";
						userParameter = "@p_user";
					}
					break;
				case ConfigurationInfo.DatabaseType.Oracle:
					if (string.IsNullOrEmpty(user)) {
						command = "SELECT id, type, name, full_name, sqltype, expired_at, SYSDATE " +
								  "FROM s_user " +
								  "WHERE UPPER(name) = UPPER(USER)";
					} else if (string.IsNullOrEmpty(ifc.ConnectionInfo.Login)) {
						command = "SELECT a.id, a.type, a.name, a.full_name, b.sqltype, a.expired_at, SYSDATE " +
								  "FROM s_user a " +
								  "JOIN s_user b " +
								  "ON UPPER(b.name) = UPPER(USER) " +
								  "WHERE UPPER(a.name) = :p_user";
						userParameter = "p_user";
					} else {
						command = "SELECT a.id, a.type, a.name, a.full_name, b.sqltype, a.expired_at, SYSDATE " +
								  "FROM s_user a " +
								  "JOIN s_user b " +
								  "ON UPPER(b.name) = :p_login " +
								  "WHERE UPPER(a.name) = :p_user";
						loginParameter = "p_login";
						userParameter = "p_user";
					}
					break;
				default:
					return;
			}
			DbCommand c = null;
			DbDataReader dr = null;
			try {
				c = connection.CreateCommand();
				c.CommandText = command;
				if (loginParameter != null) {
					AddParameter(c, loginParameter, ifc.ConnectionInfo.Login.ToUpper());
				}
				if (userParameter != null) {
					AddParameter(c, userParameter, user.ToUpper());
				}
				dr = c.ExecuteReader();
				if (dr.Read()) {
					ifc.UserInfo = new UserInfo();
					ifc.UserInfo.Id = dr.GetInt32(0);
					ifc.UserInfo.Admin = dr.GetInt32(1) == (int)User.UserType.Administrator;
					ifc.UserInfo.Name = dr.GetString(2);
					ifc.UserInfo.FullName = !dr.IsDBNull(3) ? dr.GetString(3) : dr.GetString(2);
					// Expiry is compared with the database server's own clock (column 6), not the
					// client's.
					if (!dr.IsDBNull(5) && dr.GetDateTime(5) < dr.GetDateTime(6)) {
						throw new SecurityException("User expired.");
					}
					// This re-decides the flag set by RunApplicationRole. With sqltype 2 or 3, bit
					// 2 is set, so the flag becomes false; with 0 or 1, it stays true whenever a
					// role string was read.
					ifc.ConfigurationInfo.Security.ApplicationRoleEnabled = !string.IsNullOrEmpty(ifc.ConfigurationInfo.Security.ApplicationRoleString) && ((dr.GetInt32(4) & 2) == 0);
				}
			} catch (DbException ex) {
				// ORA-00942 means the table or view does not exist, so a login without s_user in
				// its schema gets the localized invalid-user message.
				if (ex.Message.StartsWith("ORA-00942")) {
					throw new Exception(Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.InvalidCyraVexUser"));
				}
				throw;
			} finally {
				if (c != null) {
					c.Dispose();
				}
				if (dr != null) {
					dr.Close();
					dr.Dispose();
				}
			}
		}

		/// <summary>
		/// Adds a user only when s_user is empty, so the first person to log in becomes type 0 with
		/// sqltype 2 (SQL login) or 3. It returns true whether or not a row was added, and false
		/// only for an unhandled database type.
		/// </summary>
		private bool CreateUserInfo(CyraVexConnection ifc, DbConnection connection, string user, bool sql)
		{
			string command = null;
			switch (ifc.ConfigurationInfo.Database.Type) {
				case ConfigurationInfo.DatabaseType.SqlServer:
				case ConfigurationInfo.DatabaseType.SqlCE:
					command = "SELECT COUNT([id]) FROM [s_user]";
					break;
				case ConfigurationInfo.DatabaseType.Oracle:
					command = "SELECT COUNT(id) FROM s_user";
					break;
				default:
					return false;
			}
			DbDataReader dr = null;
			DbCommand c = null;
			bool noUsers = false;
			try {
				c = connection.CreateCommand();
				c.CommandText = command;
				dr = c.ExecuteReader();
				if (dr.Read() && dr.GetInt32(0) == 0) {
					noUsers = true;
				}
			} finally {
				if (c != null) {
					c.Dispose();
				}
				if (dr != null) {
					dr.Close();
					dr.Dispose();
				}
			}
			if (noUsers) {
				string userParameter = null;
				switch (ifc.ConfigurationInfo.Database.Type) {
					case ConfigurationInfo.DatabaseType.SqlServer:
					case ConfigurationInfo.DatabaseType.SqlCE:
						command = "INSERT INTO [s_user] ([name], [type], [sqltype]) "+
							      "VALUES ("+ (string.IsNullOrEmpty(user) ? "suser_sname()" : "@p_user") + ", 0, " + (sql ? 2 : 3) + ")";
						userParameter = "@p_user";
						break;
					case ConfigurationInfo.DatabaseType.Oracle:
						command = "INSERT INTO s_user (id, name, type, sqltype) "+
							      "VALUES (S_USERSEQ.NEXTVAL, " + (string.IsNullOrEmpty(user) ? "USER" : ":p_user") + ", 0, " + (sql ? 2 : 3) + ")";
						userParameter = "p_user";
						break;
					default:
						return false;
				}
				using (c = connection.CreateCommand()) {
					c.CommandText = command;
					if (!string.IsNullOrEmpty(user)) {
						AddParameter(c, userParameter, user);
					}
					c.ExecuteNonQuery();
				}
			}
			return true;
		}

		/// <summary>
		/// The password is encoded only when a login is given. The portal's answer is parsed as a
		/// query string, and without an "id" entry no client is created and nothing throws.
		/// </summary>
		public void TryToLogin(string address, int registration, string login, string password)
		{
			if (!string.IsNullOrEmpty(address)) {
				using (PortalClient client = PortalClient.Create(address)) {
					string parameters = client.LoginRegistration(login, !string.IsNullOrEmpty(login) ? EncodeString(password) : null, registration);
					if (!string.IsNullOrEmpty(parameters)) {
						NameValueCollection @params = HttpUtility.ParseQueryString(parameters);
						if (!string.IsNullOrEmpty(@params["id"])) {
							cyraVexClient = CreateClient(address, @params);
							// Keep alive
							Ping(cyraVexClient.Connection.ConnectionInfo.ServicePath + "?id=" + cyraVexClient.Connection.ConnectionInfo.ServiceId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps portal keys to the connection: ct defaults to database type 0 and li to -1, while a
		/// missing or non-numeric u makes int.Parse throw. Only ua equal to "1" marks an
		/// administrator.
		/// </summary>
		public static CyraVexClient CreateClient(string address, NameValueCollection param)
		{
			CyraVexConnection ifc = new CyraVexConnection();
			ifc.ConnectionInfo = new ConnectionInfo();
			ifc.ConnectionInfo.ServicePath = address;
			// Stored URL-encoded because it is appended to the keep-alive address as "?id=".
			ifc.ConnectionInfo.ServiceId = HttpUtility.UrlEncode(param["id"]);
			ifc.ConnectionInfo.Server = param["cs"];
			ifc.ConnectionInfo.Database = param["cd"];
			ifc.ConfigurationInfo = new ConfigurationInfo();
			ifc.ConfigurationInfo.Connection.Type = ConfigurationInfo.ConnectionType.Uri;
			ifc.ConfigurationInfo.Database.Type = (ConfigurationInfo.DatabaseType)XmlUtil.ToInt32(param["ct"], 0);
			ifc.ConfigurationInfo.License.DatabaseId = XmlUtil.ToInt32(param["li"], -1);
			ifc.ConfigurationInfo.License.DatabaseName = param["cn"];
			ifc.ConfigurationInfo.License.DatabaseType = param["lt"];
			ifc.UserInfo = new UserInfo();
			ifc.UserInfo.Id = int.Parse(param["u"]);
			ifc.UserInfo.Admin = param["ua"] == "1";
			ifc.UserInfo.Name = param["un"];
			ifc.UserInfo.FullName = param["uf"];
			return new CyraVexClient(ifc);
		}

		/// <summary>
		/// Setting the shared address first makes any running loop for an older address stop. A
		/// null or empty address starts nothing.
		/// </summary>
		private static void Ping(string address)
		{
			ping = address;
			if (!string.IsNullOrEmpty(address)) {
				ThreadPool.QueueUserWorkItem(PingThread, address);
			}
		}

		private static void PingThread(object address)
		{
			PortalClient client = PortalClient.Create((string)address);
			// Each pass sleeps for 60000 ms (one minute) before pinging, so a stopped loop can
			// still make one last ping. Ping failures are swallowed so the loop survives network
			// errors.
			while (ping == client.Url) {
				Thread.Sleep(60000);
				try {
					client.Ping();
				} catch {
				}
			}
		}

		/// <summary>
		/// Reads the encoded role command from s_info row idx 256 and decodes it. If the result is
		/// non-empty, it runs as SQL on this connection and the enabled flag is set.
		/// </summary>
		private void RunApplicationRole(CyraVexConnection ifc, DbConnection connection)
		{
			using (DbCommand command = connection.CreateCommand()) {
				DbDataReader dr = null;
				try {
					// On Oracle the schema switch must come first, or s_info would not be found.
					AlterSchema(ifc, connection);
					command.CommandText = "SELECT value1 FROM s_info WHERE idx=256";
					dr = command.ExecuteReader();
					if (dr.Read() && !dr.IsDBNull(0)) {
						ifc.ConfigurationInfo.Security.ApplicationRoleString = DecodeString(dr.GetString(0));
					}
				} catch (DbException ex) {
					if (ex.Message.StartsWith("ORA-00942")) {
						throw new Exception(Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.InvalidCyraVexUser"));
					}
					throw;
				} finally {
					if (dr != null) {
						dr.Close();
						dr.Dispose();
					}
				}
				if (ifc.ConfigurationInfo.Security.ApplicationRoleEnabled = !string.IsNullOrEmpty(ifc.ConfigurationInfo.Security.ApplicationRoleString)) {
					command.CommandText = ifc.ConfigurationInfo.Security.ApplicationRoleString;
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Only for Oracle with a non-blank schema. It also switches the session to linguistic,
		/// case-insensitive POLISH_CI comparison and sorting, which affects the UPPER name matches
		/// that follow.
		/// </summary>
		private static void AlterSchema(CyraVexConnection ifc, DbConnection connection)
		{
			if (ifc.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.Oracle) {
				if (!string.IsNullOrWhiteSpace(ifc.ConnectionInfo.DatabaseSchema)) {
					using (DbCommand cmd = connection.CreateCommand()) {
						cmd.CommandText = string.Format("ALTER SESSION SET CURRENT_SCHEMA={0} NLS_COMP=LINGUISTIC NLS_SORT=POLISH_CI", ifc.ConnectionInfo.DatabaseSchema);
						cmd.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Replaces row 256 in s_info; a null string only deletes it, which turns the role off.
		/// </summary>
		private static void SetApplicationRole(CyraVexConnection ifc, DbConnection connection, string applicationRoleString)
		{
			using (DbCommand command = connection.CreateCommand()) {
				command.CommandText = "DELETE s_info WHERE idx = 256";
				command.ExecuteNonQuery();
				if (applicationRoleString != null) {
					if (ifc.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.Oracle) {
						// The encoded value is stored followed by a space. DecodeString drops it
						// because FromHexString reads only Length/2 pairs, for example 9
						// characters give 4 bytes.
						command.CommandText = "INSERT INTO s_info (id, value1, value2, idx) VALUES (s_infoseq.NextVal, '" + EncodeString(applicationRoleString) + " ', ' ', 256)";
					} else {
						command.CommandText = "INSERT INTO s_info (value1, value2, idx) VALUES ( '" + EncodeString(applicationRoleString) + " ', '', 256)";
					}
					command.ExecuteNonQuery();
				}
				// Keeps the in-memory string and flag in step with what was just stored.
				ifc.ConfigurationInfo.Security.ApplicationRoleEnabled = !string.IsNullOrEmpty(ifc.ConfigurationInfo.Security.ApplicationRoleString = applicationRoleString);
			}
		}

		/// <summary>
		/// Opens a separate connection from the client's settings, applies the Oracle schema,
		/// stores the role, and always closes the connection.
		/// </summary>
		public static void SetApplicationRoleString(CyraVexClient client, string command)
		{
			if (client != null) {
				DbConnection connection = null;
				try {
					connection = CreateDbConnection(client.Connection);
					connection.Open();
					AlterSchema(client.Connection, connection);
					SetApplicationRole(client.Connection, connection, command);
				} finally {
					if (connection != null) {
						connection.Close();
						connection.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// UTF-8 bytes, XORed with the key, then written as hex; empty or null input gives an empty
		/// string.
		/// </summary>
		private static string EncodeString(string s)
		{
			if (!string.IsNullOrEmpty(s)) {
				byte[] buffer = Encoding.UTF8.GetBytes(s);
				Xor(buffer, Key());
				return ToHexString(buffer);
			}
			return string.Empty;
		}

		/// <summary>
		/// Reverses EncodeString: hex to bytes, the same XOR (which undoes itself), then UTF-8.
		/// </summary>
		private static string DecodeString(string s)
		{
			if (!string.IsNullOrEmpty(s)) {
				byte[] buffer = FromHexString(s);
				Xor(buffer, Key());
				return Encoding.UTF8.GetString(buffer);
			}
			return string.Empty;
		}

		private static string Key()
		{
			return "KEY_PLACEHOLDER";
		}

		/// <summary>
		/// Writes two lowercase digits per byte; a byte below 16 gets a leading zero, so 10 becomes
		/// "0a", not "a".
		/// </summary>
		private static string ToHexString(byte[] buffer)
		{
			StringBuilder s = new StringBuilder(buffer.Length * 2);
			foreach (var c in buffer) {
				if (c < 16) {
					s.Append('0');
				}
				s.Append(Convert.ToString(c, 16));
			}
			return s.ToString();
		}

		/// <summary>
		/// Reads two characters at a time; an odd last character is ignored, so "0a1" gives the
		/// single byte 10.
		/// </summary>
		private static byte[] FromHexString(string s)
		{
			byte[] buffer = new byte[s.Length / 2];
			int index = 0;
			for (int i = 0; i < buffer.Length; i++) {
				buffer[i] = Convert.ToByte(s.Substring(index, 2), 16);
				index += 2;
			}
			return buffer;
		}

		private static void Xor(byte[] buffer, string key)
		{
			Xor(buffer, Encoding.UTF8.GetBytes(key));
		}

		/// <summary>
		/// Repeats the key cyclically over the buffer and changes the buffer in place; running it
		/// twice with the same key restores the input.
		/// </summary>
		private static void Xor(byte[] buffer, byte[] key)
		{
			for (int i = 0, j = 0; i < buffer.Length; i++, j++) {
				buffer[i] = (byte)(buffer[i] ^ key[j % key.Length]);
			}
		}
	}
}
