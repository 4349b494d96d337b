/*
 * Exercises CyraVexDocument storage against a local database file built from scratch, plus
 * DbFactory's choice of command layer. The constructor points a local SqlCE-type connection at a
 * temp file, sets the user to id 1, creates the Document, rights and user tables, and creates the
 * root folder. Each test then saves documents under that root. xUnit builds a new instance for
 * each test, so each test gets its own file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Security;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.Objects;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DocumentStoreTests : IDisposable
    {
        private readonly string file = Path.GetTempFileName();
        private readonly CyraVexConnection connection;
        private readonly CyraVexDocument root;

        public DocumentStoreTests()
        {
            // Connection fills in fixed server, database and service values; the server is then
            // replaced by the temp file path.
            connection = Connection(ConfigurationInfo.DatabaseType.SqlCE, ConfigurationInfo.ConnectionType.Local);
            connection.ConnectionInfo.Server = file;
            // User id 1 is the user for whom NewDocumentNeedsWriteRightOnItsParent writes its
            // rights row.
            connection.UserInfo = new UserInfo { Id = 1, Name = "tester" };
            DbCommon db = DbFactory.GetInstance(connection);
            db.Open();
            db.CreateCommand(
                "CREATE TABLE Document (Id INTEGER PRIMARY KEY AUTOINCREMENT, ParentId INTEGER, IdStr TEXT NOT NULL DEFAULT (lower(hex(randomblob(16)))), " +
                "Name TEXT, Type INTEGER, CreateTime DATETIME, ModifyTime DATETIME, ModifyUser TEXT, Parameters TEXT, DataSize INTEGER DEFAULT 0, " +
                "LockUser TEXT, LockTime DATETIME, VersionNumber TEXT, VersionDescription TEXT, Thumbnail BLOB);" +
                "CREATE TABLE DocumentRights (UserId INTEGER, DocumentId INTEGER, Rights INTEGER);" +
                "CREATE TABLE DocumentContent (DocumentId INTEGER, Content BLOB);" +
                "CREATE TABLE s_user (id INTEGER, type INTEGER);" +
                "CREATE TABLE s_user_right (object_type_id INTEGER, user_lid INTEGER, object_id INTEGER, rights INTEGER, no_rights INTEGER);").ExecuteNonQuery();
            db.Close();
            root = new CyraVexDocument(connection);
            // CreateRoot returns 0 on success here, the same code that Save returns in the later
            // tests.
            Assert.Equal(0, root.CreateRoot("_ROOT_FOLDER_", "Root"));
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        private static CyraVexConnection Connection(ConfigurationInfo.DatabaseType database, ConfigurationInfo.ConnectionType type)
        {
            CyraVexConnection connection = new CyraVexConnection();
            connection.ConfigurationInfo = new ConfigurationInfo();
            connection.ConfigurationInfo.Database.Type = database;
            connection.ConfigurationInfo.Connection.Type = type;
            connection.ConnectionInfo = new ConnectionInfo { Server = "srv", Database = "db", ServicePath = "http://127.0.0.1:9/portal", ServiceId = "1" };
            return connection;
        }

        private CyraVexDocument NewDocument()
        {
            // Every document from NewDocument gets the same name, parent, MIME type and content,
            // so each test changes only what it checks.
            CyraVexDocument document = new CyraVexDocument(connection) { ParentId = root.Id, Name = "Sales", Type = CyraVexDocument.DocumentType.Report };
            document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.MIMEType] = "text/xml";
            document.Content = new byte[] { 1, 2, 3 };
            return document;
        }

        [Fact]
        public void NewDocumentNeedsWriteRightOnItsParent()
        {
            DbCommon db = DbFactory.GetInstance(connection);
            db.Open();
            // Gives user 1 the rights value 1 on the root; the test expects that value to lack the
            // right to add a child, so Save must throw SecurityException and leave no "Sales" row.
            db.CreateCommand("INSERT INTO DocumentRights VALUES (1, " + root.Id + ", 1)").ExecuteNonQuery();
            db.Close();

            Assert.Throws<SecurityException>(() => NewDocument().Save(false, true, false));
            Assert.Empty(CyraVexDocument.GetDocuments(connection, root.IdStr, "Sales"));
        }

        [Fact]
        public void NewDocumentUnderAMissingParentIsRefused()
        {
            CyraVexDocument document = NewDocument();
            // root.Id + 100 names no row, since the root is the only document, and Save then
            // returns 16 instead of 0.
            document.ParentId = root.Id + 100;

            Assert.Equal(16, document.Save(false, true, false));
        }

        [Fact]
        public void SavingADocumentKnownOnlyByItsIdUpdatesItsRow()
        {
            CyraVexDocument document = NewDocument();
            Assert.Equal(0, document.Save(false, true, false));
            CyraVexDocument byId = NewDocument();
            // Copying only the Id makes the second object point at the first one's row; the checks
            // below require Save to rename that row to "Costs" rather than add a new row.
            byId.Id = document.Id;
            byId.Name = "Costs";

            Assert.Equal(0, byId.Save(false, true, false));
            Assert.Empty(CyraVexDocument.GetDocuments(connection, root.IdStr, "Sales"));
            Assert.Single(CyraVexDocument.GetDocuments(connection, root.IdStr, "Costs"));
        }

        [Fact]
        public void IsNullAroundAnAggregateRuns()
        {
            DbCommon db = DbFactory.GetInstance(connection);
            db.Open();
            try
            {
                // The root is the only row, so max(Id) is root.Id and isnull passes it through;
                // the fallback 0 would only show on an empty table.
                Assert.Equal(root.Id, Convert.ToInt32(db.CreateCommand("SELECT isnull(max(Id), 0) FROM Document").ExecuteScalar()));
            }
            finally
            {
                db.Close();
            }
        }

        [Fact]
        public void DbFactoryPicksTheLayerByConnection()
        {
            // A Uri connection type gives WebCommon even with an Oracle database; with a Local
            // connection the database type picks the class.
            Assert.IsType<WebCommon>(DbFactory.GetInstance(Connection(ConfigurationInfo.DatabaseType.Oracle, ConfigurationInfo.ConnectionType.Uri)));
            Assert.IsType<OracleCommon>(DbFactory.GetInstance(Connection(ConfigurationInfo.DatabaseType.Oracle, ConfigurationInfo.ConnectionType.Local)));
            Assert.IsType<SqlCE>(DbFactory.GetInstance(Connection(ConfigurationInfo.DatabaseType.SqlCE, ConfigurationInfo.ConnectionType.Local)));
            Assert.IsType<SqlCommon>(DbFactory.GetInstance(Connection(ConfigurationInfo.DatabaseType.SqlServer, ConfigurationInfo.ConnectionType.Local)));
        }
    }
}
