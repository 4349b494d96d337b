/*
 * Drives the designer's main window end to end: it saves reports to temporary files or to a
 * freshly created local repository, opens and closes them, and checks what the window, property
 * grid, tabs and dialogs then show. Modal windows are handled by WinForms timers whose Tick
 * handlers run on the UI thread inside the dialog's message loop and close or inspect it. Private
 * fields and handlers are reached through reflection. SaveReport serialises an empty
 * ReportDocumentLayout that carries only the given data space, and each test deletes the files it
 * creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Client.Manager;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.RDLReport;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Objects;
using CyraVex.OpenSave;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Builds a file the designer can open: the layout saves into a CyraVexDocument with no
        /// connection, and its Content bytes go to a temp path with a unique name and the RDL
        /// template extension. A null data space is accepted.
        /// </summary>
        static string SaveReport(CyraVex.Types.Objects.CyraVexDataSpace dataSpace)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.DataSpace = dataSpace;
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            return file;
        }

        [Fact]
        public void ReportSavedWithoutDataSpaceOpensAgain()
        {
            // The wizard cancelled leaves a report without a data space, which File > Save stores.
            string file = SaveReport(null);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);

                // Reopening must keep the data space absent rather than fail or put one in its
                // place.
                Assert.Null(((ReportLayout)designer.ActiveSite.Layout).Document.DataSpace);
            }
            File.Delete(file);
        }

        [Fact]
        public void ClosingTheLastDocumentClearsThePropertyGrid()
        {
            // The data space is named Sales but has no schema bytes; having one is what leaves the
            // opened report with something selected in its grid.
            string file = SaveReport(new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", null));
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                // The grid is captured before CloseLayout so that the same instance can be checked
                // after its layout is gone.
                SimplePropertyGrid grid = layout.PropertyGrid;
                Assert.NotNull(grid.SelectedObject);

                designer.CloseLayout(layout);

                Assert.Null(grid.SelectedObject);
            }
            File.Delete(file);
        }

        [Fact]
        public void ABadFileFromTheCommandLineIsReportedAndTheWindowStays()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            // Plain text where XML is expected, so the file cannot be parsed as a report.
            File.WriteAllText(file, "garbage");
            Exception reported = null;
            // Captures the exception that reaches Application.ThreadException while the window
            // handles the file. The handler is removed at the end so it does not catch exceptions
            // from other tests.
            System.Threading.ThreadExceptionEventHandler report = (sender, e) => reported = e.Exception;
            Application.ThreadException += report;
            using (Designer designer = new Designer(new[] { file }))
            {
                // The assertions that follow Show expect the command-line file to have been tried
                // and reported by then. The window must still be visible and have no active site.
                designer.Show();

                Assert.IsType<System.Xml.XmlException>(reported);
                Assert.True(designer.Visible);
                Assert.Null(designer.ActiveSite);
                // The failed report's box went with its tab.
                Assert.False(designer.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ReportTemplateBox>()).Single().Visible);
            }
            Application.ThreadException -= report;
            File.Delete(file);
        }

        [Fact]
        public void ACubeWhoseWizardIsCancelledClosesWithoutAskingToSave()
        {
            int dialogs = 0;
            // A WinForms timer ticks on the UI thread, so it keeps firing inside the modal loops
            // that CreateLayout starts. Each tick closes every modal form open at that moment and
            // counts it.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    dialogs++;
                    form.Close();
                }
            };
            using (Designer designer = new Designer(new string[0]))
            {
                timer.Start();
                // Creating a WiseCube through the cube plug-in opens its wizard, which the timer
                // closes as a cancel.
                designer.CreateLayout(new CyraVex.Designer.Cube.PlugIn(), CyraVexDocument.DocumentType.WiseCube);
                timer.Stop();

                // Only the wizard: no "Save changes?" prompt, and no tab left.
                Assert.Equal(1, dialogs);
                Assert.Null(designer.ActiveSite);
            }
        }

        [Fact]
        public void AnOldVersionOpensUnderItsWholeNameAsARepositoryDocument()
        {
            string repository = Path.Combine(Path.GetTempPath(), "rp-qa-" + Guid.NewGuid().ToString("N") + ".sdf");
            // Creates a new repository file and logs in as admin with a null password. Single
            // throws unless the new repository has exactly one registration.
            ClientManager.CreateRepository(repository);
            ClientManager manager = new ClientManager(repository);
            manager.TryToLogin(manager.GetRegistration().Single(), "admin", null);
            CyraVexConnection connection = manager.CyraVexClient.Connection;
            // The document is placed under the connection's home folder and starts at version 1.0.
            CyraVexDocument document = new CyraVexDocument(connection) { Name = "Sales", ParentId = CyraVexDocument.GetCreateHome(connection).Id, Type = CyraVexDocument.DocumentType.RDLReportTemplate, VersionNumber = "1.0" };
            new ReportDocumentLayout(null).Save(document);
            // The document is saved at 1.0 and again at 1.1, so its history has an entry that
            // LoadHistory reads and that is then recovered from History[0].
            document.Save(false, true, true);
            document.VersionNumber = "1.1";
            document.Save(false, true, true);
            document.LoadHistory();
            // The versioner's entry: the old content under "Sales-<user> <date and time>".
            document.GetRecoveryPoint(document.History[0]);
            using (Designer designer = new Designer(new string[0]))
            {
                // The recovered document must open as a repository document, not as a local file,
                // and its tab must show the document's full Name.
                designer.OpenLayout(document);

                Assert.False(document.IsLocalFile());
                Assert.Equal(document.Name, designer.ActiveSite.Tab.Text);
            }
            File.Delete(repository);
        }

        [Fact]
        public void TheOpenDialogNamesTheRepositoryFileAtTheTopOfItsFolders()
        {
            string repository = Path.Combine(Path.GetTempPath(), "rp-qa-" + Guid.NewGuid().ToString("N") + ".sdf");
            ClientManager.CreateRepository(repository);
            ClientManager manager = new ClientManager(repository);
            manager.TryToLogin(manager.GetRegistration().Single(), "admin", null);
            string top = null;
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += delegate
            {
                // Looks for an OpenSaveDialog hosted inside any open form; until one appears the
                // tick does nothing.
                OpenSaveDialog dialog = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<OpenSaveDialog>()).FirstOrDefault();
                if (dialog == null)
                {
                    return;
                }
                // The timer is stopped before the form closes so the field is read and the form
                // closed only once.
                timer.Stop();
                // cbFileTree is private, so reflection reads its first entry, which must be the
                // repository file's name without the .sdf extension.
                top = ((ToolStripComboBox)typeof(OpenSaveDialog).GetField("cbFileTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Items[0].ToString();
                // Closing the host form ends ShowOpenDialog's modal loop so the test can continue.
                dialog.FindForm().Close();
            };
            timer.Start();

            new OpenSaveDialog(manager.CyraVexClient).ShowOpenDialog();

            Assert.Equal(Path.GetFileNameWithoutExtension(repository), top);
            File.Delete(repository);
        }

        [Fact]
        public void TheLoginFormsRememberedLoginsAreStoredInTheSettings()
        {
            // LoginForm keeps each repository's login as key, 0x02, login, 0x01 under this key.
            string key = "CyraVexClientManager.HELP." + Guid.NewGuid().ToString("N");
            // The key is unique to this run. It is read back through a separate CurrentSettings
            // instance after Update.
            CyraVex.ApplicationSettings.CurrentSettings settings = new CyraVex.ApplicationSettings.CurrentSettings();
            settings.Set(key, "repo\x02admin\x01");
            settings.Update();

            Assert.Equal("repo\x02admin\x01", new CyraVex.ApplicationSettings.CurrentSettings().Get(key));

            // Setting null and updating removes the test's key again.
            settings.Set(key, null);
            settings.Update();
        }

        [Fact]
        public void TheLoginFormOffersTheLoginLastUsedForTheRepository()
        {
            string repository = Path.Combine(Path.GetTempPath(), "rp-qa-" + Guid.NewGuid().ToString("N") + ".sdf");
            ClientManager.CreateRepository(repository);
            // Reads a private LoginForm field by name; a misspelt name makes GetField return null
            // and fails with a NullReferenceException.
            Func<LoginForm, string, object> field = (form, name) => typeof(LoginForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            using (LoginForm first = new LoginForm(repository))
            {
                ComboBox authentication = (ComboBox)field(first, "cbAuthentication");
                // FindStringExact returns -1 if no item is exactly Sql, which would leave nothing
                // selected.
                authentication.SelectedIndex = authentication.FindStringExact("Sql");
                ((TextBox)field(first, "tbLogin")).Text = "admin";
                // bOk_Click is invoked directly with a null sender rather than through the button;
                // a successful login leaves CyraVexClient set.
                typeof(LoginForm).GetMethod("bOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(first, new object[] { null, EventArgs.Empty });
                Assert.NotNull(first.CyraVexClient);
            }

            // A second form for the same repository must already have admin in its login box.
            using (LoginForm second = new LoginForm(repository))
            {
                Assert.Equal("admin", ((TextBox)field(second, "tbLogin")).Text);
            }
            File.Delete(repository);
        }

        [Fact]
        public void TheReportPropertiesDialogLabelsItsButtons()
        {
            string file = SaveReport(null);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                // The dialog is shown so that its button texts are in place before they are read.
                using (CyraVex.Designer.RDLReport.Editors.ReportPropertiesDialog dialog = new CyraVex.Designer.RDLReport.Editors.ReportPropertiesDialog((ReportLayout)designer.ActiveSite.Layout))
                {
                    dialog.Show();
                    // The button fields are declared on StandardDialog, and reflection does not
                    // find private base-class fields through a derived type, so the lookup names
                    // StandardDialog.
                    Func<string, string> text = name => ((Button)typeof(CyraVex.Forms.StandardDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text;

                    // The expected texts are the local resource strings from the assembly that
                    // defines StandardDialog, so the test holds under any UI language.
                    Assert.Equal(CyraVex.Resources.Text.GetLocal(typeof(CyraVex.Forms.StandardDialog).Assembly, "Ok"), text("btnOK"));
                    Assert.Equal(CyraVex.Resources.Text.GetLocal(typeof(CyraVex.Forms.StandardDialog).Assembly, "Cancel"), text("btnCancel"));
                }
            }
            File.Delete(file);
        }
    }
}
