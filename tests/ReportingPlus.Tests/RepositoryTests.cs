/*
 * Each test runs against its own SQL Server Compact repository file, which the constructor creates
 * and logs in to as "admin" and Dispose deletes afterwards. Helpers repeat the login form's steps
 * and save a cube document under the user's home folder, so each test starts from one known
 * document. Some tests open the file with a raw SqlCeConnection to add rows or triggers the client
 * API cannot create, then log in or call the client again to see the effect. Settings and the
 * open/save dialog are reached through the client's business objects or by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyraVex.Client;
using CyraVex.Client.Manager;
using CyraVex.Document.Manager;
using CyraVex.Objects;
using CyraVex.OpenSave;
using CyraVex.UserSettings.Manager;
using CyraVex.UserSettings.Manager.DB;
using Xunit;

namespace ReportingPlus.Tests
{
    /// <summary>A local repository file made from Repository.sql, logged in to as its first user.</summary>
    public class RepositoryTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives every test instance its own file in the temp folder, so tests
        /// never share or overwrite a repository.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "rp-repository-" + Guid.NewGuid().ToString("N") + ".sdf");
        private readonly CyraVexClient client;

        public RepositoryTests()
        {
            // The file must exist before Login opens it, so these two steps cannot be swapped.
            ClientManager.CreateRepository(file);
            client = Login(file, "admin");
        }

        public void Dispose()
        {
            // Runs after each test and removes the repository file that test created.
            File.Delete(file);
        }

        /// <summary>The login form's path: the file's registration, then a login with it.</summary>
        private static CyraVexClient Login(string file, string login)
        {
            ClientManager manager = new ClientManager(file);
            // Single() throws unless the file yields exactly one registration; an unknown login
            // name makes this call throw a SecurityException, as AnUnknownUserIsRefused expects.
            manager.TryToLogin(manager.GetRegistration().Single(), login, null);
            return manager.CyraVexClient;
        }

        private CyraVexDocument SaveDocument(CyraVexConnection connection, string name, byte[] content)
        {
            // Places the document under the connection's home folder, so each test's document
            // lands in that folder.
            CyraVexDocument home = CyraVexDocument.GetCreateHome(connection);
            CyraVexDocument document = new CyraVexDocument(connection) { Name = name, ParentId = home.Id, Type = CyraVexDocument.DocumentType.Cube, Content = content, VersionNumber = "1.0" };
            // Save signals success by returning 0; any other value fails the calling test here.
            Assert.Equal(0, document.Save(false, true, true));
            return document;
        }

        [Fact]
        public void TheFirstUserLogsIn()
        {
            Assert.NotNull(client);
            Assert.Equal("admin", client.Connection.UserInfo.Name);
            Assert.True(client.Connection.UserInfo.Admin);
            Assert.Equal("DEMO", client.Connection.ConfigurationInfo.License.Watermark);
        }

        [Fact]
        public void AnUnknownUserIsRefused()
        {
            Assert.Throws<System.Security.SecurityException>(() => Login(file, "nobody"));
        }

        [Fact]
        public void ASavedDocumentIsListedInItsFolder()
        {
            CyraVexDocument document = SaveDocument(client.Connection, "Sales", new byte[] { 1, 2, 3 });

            int folder = document.ParentId;
            // GetDocuments takes the folder id by ref and returns the folder's documents.
            List<CyraVexDocument> list = ((DocumentManager)client.GetBusinessObject(typeof(DocumentManager))).GetDocuments(ref folder);

            // A fresh repository's home folder holds only this document, so exactly one entry is
            // expected.
            Assert.Equal("Sales", Assert.Single(list).Name);
            Assert.False(string.IsNullOrEmpty(list[0].IdStr));
        }

        [Fact]
        public void ASavedDocumentOpensWithItsContent()
        {
            CyraVexDocument saved = SaveDocument(client.Connection, "Sales", new byte[] { 1, 2, 3 });

            CyraVexDocument opened = CyraVexDocument.GetDocument(client.Connection, saved.IdStr, false, true, false);

            Assert.Equal("Sales", opened.Name);
            Assert.Equal(new byte[] { 1, 2, 3 }, opened.Content);
        }

        [Fact]
        public void ASavedVersionIsListedAmongTheVersions()
        {
            CyraVexDocument document = SaveDocument(client.Connection, "Sales", new byte[] { 1 });

            // Saving again as "1.1" moves "1.0" into the history, so LoadHistory then finds that
            // single earlier version.
            document.VersionNumber = "1.1";
            document.Content = new byte[] { 2 };
            Assert.Equal(0, document.Save(false, true, true));
            Assert.Equal(0, document.LoadHistory());

            CyraVexDocument.DocumentHistory version = Assert.Single(document.History);
            Assert.Equal("1.0", version.VersionNumber);
            // GetRecoveryPoint loads the chosen version back into the document, so Content returns
            // from {2} to the saved {1}.
            Assert.Equal(0, document.GetRecoveryPoint(version));
            Assert.Equal(new byte[] { 1 }, document.Content);
        }

        [Fact]
        public void ARecoveryPointIsListedAmongTheVersions()
        {
            CyraVexDocument document = SaveDocument(client.Connection, "Sales", new byte[] { 1 });

            // Stores version "1.1" with its description as a history entry without saving new
            // content.
            Assert.Equal(0, document.SetRecoveryPoint("1.1", "before the change"));
            Assert.Equal(0, document.LoadHistory());

            Assert.Contains(document.History, h => h.VersionNumber == "1.1" && h.VersionDescription == "before the change");
        }

        [Fact]
        public void AUsersSettingIsStoredReadBackAndOverwritten()
        {
            UserSettingsManager settings = (UserSettingsManager)client.GetBusinessObject(typeof(UserSettingsManager));

            Assert.True(settings.Set("Grid.Width", "240", false));
            Assert.Equal("240", settings.Get("Grid.Width", false));

            // The same key is set again, so the read must return the newer "320" and not "240".
            Assert.True(settings.Set("Grid.Width", "320", false));
            Assert.Equal("320", settings.Get("Grid.Width", false));
        }

        [Fact]
        public void AllSettingsAreReadWhenTwoNamesDifferOnlyInCase()
        {
            UserSettingsManager settings = (UserSettingsManager)client.GetBusinessObject(typeof(UserSettingsManager));
            Assert.True(settings.Set("Grid.Width", "240", false));
            // This name differs from "Grid.Width" only in letter case.
            Assert.True(settings.Set("grid.width", "320", false));

            DBUserSettingsManager db = DBUserSettingsManager.CreateInstance(client.Connection);
            // Open is paired with Close in the finally block, so the connection is closed even
            // when the assertion fails.
            db.Open();
            try
            {
                // An empty second argument is passed; one row is expected for the user, so both
                // case variants end up as a single setting.
                Assert.Equal(1, db.GetAllUserSettings(client.Connection.UserInfo.Id, string.Empty).Count);
            }
            finally
            {
                db.Close();
            }
        }

        [Fact]
        public void ADocumentsGlobalSettingIsStoredOverwrittenAndReadBackAtTheNextLogin()
        {
            CyraVexDocument document = SaveDocument(client.Connection, "Sales", new byte[] { 1 });
            UserSettingsManager settings = (UserSettingsManager)client.GetBusinessObject(typeof(UserSettingsManager));

            // The true flag with the document id stores the setting against that document; the
            // second Set overwrites it with a value that contains a newline.
            Assert.True(settings.Set("eds*", "Test", true, document.IdStr));
            Assert.True(settings.Set("eds*", "Test\nPlan", true, document.IdStr));

            // A new login reads the value back from the file, which proves it was stored rather
            // than only held in the first client's memory.
            UserSettingsManager next = (UserSettingsManager)Login(file, "admin").GetBusinessObject(typeof(UserSettingsManager));
            Assert.Equal("Test\nPlan", next.Get("eds*", true, document.IdStr));
        }

        [Fact]
        public void ADocumentWithoutReadRightsIsRefused()
        {
            CyraVexDocument document = SaveDocument(client.Connection, "Secret", new byte[] { 7 });
            using (var connection = new System.Data.SqlServerCe.SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // Adds a second user directly in the table, because the test needs a login that is
                // not "admin".
                command.CommandText = "INSERT INTO [s_user] ([name], [type], [sqltype]) VALUES ('guest', 1, 2)";
                command.ExecuteNonQuery();
                // Gives that user rights 0 on the saved document; the document id is passed as a
                // parameter.
                command.CommandText = "INSERT INTO [DocumentRights] ([UserId], [DocumentId], [Rights]) SELECT [id], @document, 0 FROM [s_user] WHERE [name] = 'guest'";
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@document";
                parameter.Value = document.Id;
                command.Parameters.Add(parameter);
                command.ExecuteNonQuery();
            }
            CyraVexClient guest = Login(file, "guest");

            // The guest with rights 0 is refused with a SecurityException, while the owner can
            // still open the same document.
            Assert.Throws<System.Security.SecurityException>(() => CyraVexDocument.GetDocument(guest.Connection, document.IdStr, false, true, false));
            Assert.NotNull(CyraVexDocument.GetDocument(client.Connection, document.IdStr, false, true, false));
        }

        [Fact]
        public void AFailedDeleteKeepsTheDocumentsRelationsVariablesAndGroups()
        {
            CyraVexDocument document = SaveDocument(client.Connection, "Sales", new byte[] { 1 });
            // One document relation, one variable relation and one group relation are set and then
            // saved, so each list holds one entry.
            document.MetaData.AddDocumentRelation("other", CyraVexDocument.DocumentMetaData.DocumentRelationType.Inclusion);
            document.MetaData.VariableRelations["variable"] = CyraVexDocument.DocumentMetaData.VariableRelationType.Saveable;
            document.MetaData.GroupRelations["group"] = CyraVexDocument.DocumentMetaData.GroupRelationType.Context;
            Assert.Equal(0, document.Save(false, true, true));
            using (var connection = new System.Data.SqlServerCe.SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // This trigger makes any delete on DocumentContent fail, which forces Delete to
                // fail partway.
                command.CommandText = "CREATE TRIGGER [KeepContent] BEFORE DELETE ON [DocumentContent] BEGIN SELECT RAISE(ABORT, 'content kept'); END";
                command.ExecuteNonQuery();
            }

            // Delete reports failure by returning a value other than 0.
            Assert.NotEqual(0, document.Delete());

            // The document is read again with different flags; after the failed delete each
            // relation list must still hold its single entry.
            CyraVexDocument.DocumentMetaData kept = CyraVexDocument.GetDocument(client.Connection, document.IdStr, false, false, true).MetaData;
            Assert.Single(kept.DocumentRelations);
            Assert.Single(kept.VariableRelations);
            Assert.Single(kept.GroupRelations);
        }

        [Fact]
        public void TheLoginFormOffersTheRepositoryFile()
        {
            using (LoginForm form = new LoginForm(file))
            {
                // The form lists the file's one registration, and its server type must be SqlCE.
                Assert.Equal(ConfigurationInfo.DatabaseType.SqlCE, Assert.Single(form.GetRegistration()).ServerType);
            }
        }

        [Fact]
        public void TheOpenSaveDialogMenuOffersTheVersionersRecoveryPoint()
        {
            using (OpenSaveDialog dialog = new OpenSaveDialog(client))
            {
                // The menu sits in the private field "cStrip" and is read by reflection; renaming
                // that field makes GetField return null and the test fail.
                var menu = (System.Windows.Forms.ContextMenuStrip)typeof(OpenSaveDialog).GetField("cStrip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);

                // The item is matched on its exact text, so changing the caption breaks this test.
                Assert.Contains(menu.Items.Cast<System.Windows.Forms.ToolStripItem>(), item => item.Text == "Recovery point...");
            }
        }
    }
}
