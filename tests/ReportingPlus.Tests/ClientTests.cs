/*
 * Checks the connection strings that CyraVexConnection builds from its ConfigurationInfo and
 * ConnectionInfo for SQL Server Compact, for SQL Server with and without a login, for Oracle, and
 * for a Uri connection.
 */
using CyraVex.Client;
using Xunit;

namespace ReportingPlus.Tests
{
    public class ClientTests
    {
        private static CyraVexConnection Connection(ConfigurationInfo.DatabaseType type, string server, string database, string login)
        {
            CyraVexConnection connection = new CyraVexConnection();
            connection.ConfigurationInfo = new ConfigurationInfo();
            connection.ConfigurationInfo.Database.Type = type;
            // A null login also leaves the password null, and for SQL Server that selects
            // Integrated security.
            connection.ConnectionInfo = new ConnectionInfo { Server = server, Database = database, Login = login, Password = login == null ? null : "pw", ApplicationName = "RP" };
            return connection;
        }

        [Fact]
        public void ConnectionStringIsBuiltForEachDatabaseType()
        {
            // Only the server is used for SqlCE. The Max Database Size added here is removed again
            // by this program's SqlCeConnection before SQLite opens the file.
            Assert.Equal("Data Source=db.sdf;Max Database Size=2048",
                Connection(ConfigurationInfo.DatabaseType.SqlCE, "db.sdf", null, null).ConnectionString);
            Assert.Equal("Data Source=srv;Initial Catalog=rep;User Id=u;Password=pw;Pooling=false;Application Name=RP;",
                Connection(ConfigurationInfo.DatabaseType.SqlServer, "srv", "rep", "u").ConnectionString);
            Assert.Equal("Data Source=srv;Initial Catalog=rep;Integrated security=SSPI;Pooling=false;Application Name=RP;",
                Connection(ConfigurationInfo.DatabaseType.SqlServer, "srv", "rep", null).ConnectionString);

            // The server's "host,port" form is split into the HOST and PORT of the descriptor, and
            // the database becomes SERVICE_NAME.
            CyraVexConnection oracle = Connection(ConfigurationInfo.DatabaseType.Oracle, "orahost,1522", "ORCL", "u");
            Assert.Equal("Data Source=(DESCRIPTION=(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=orahost)(PORT=1522)))" +
                "(CONNECT_DATA=(SERVICE_NAME=ORCL)));User Id=u;Password=pw;", oracle.ConnectionString);
            Assert.Equal("CYRAVEX", oracle.ConnectionInfo.DatabaseSchema);

            CyraVexConnection web = Connection(ConfigurationInfo.DatabaseType.SqlServer, null, null, null);
            // With a Uri connection the string is ServicePath followed by ?id= and ServiceId;
            // server and database are not used.
            web.ConfigurationInfo.Connection.Type = ConfigurationInfo.ConnectionType.Uri;
            web.ConnectionInfo.ServicePath = "http://portal/db";
            web.ConnectionInfo.ServiceId = "42";
            Assert.Equal("http://portal/db?id=42", web.ConnectionString);
        }
    }
}
