/*
 * Drives the Designer against a fresh local repository: it saves a document through the open/save
 * dialog, opens it again, saves a new version, lists the folder tree, and releases the lock when a
 * tab closes. Each test instance creates its own repository file in the temp folder, logs in as
 * admin and puts that client in the static Context.Client, which Dispose clears before deleting
 * the file. The dialog is modal, so WhenTheDialogOpens must be called before the Designer call
 * that shows it. Its timer then fills in the dialog and confirms it from inside the dialog's
 * message loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Client.Manager;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.Shared.Layout;
using CyraVex.Designer.Shared.Layout.Box;
using CyraVex.Objects;
using CyraVex.OpenSave;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DesignerRepositoryTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each test's repository file apart from every other one.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "rp-designer-" + Guid.NewGuid().ToString("N") + ".sdf");

        public DesignerRepositoryTests()
        {
            ClientManager.CreateRepository(file);
            ClientManager manager = new ClientManager(file);
            // Uses the one registration the new repository file has; Single throws if there are
            // none or several.
            manager.TryToLogin(manager.GetRegistration().Single(), "admin", null);
            Context.Client = manager.CyraVexClient;
        }

        public void Dispose()
        {
            Context.Client = null;
            File.Delete(file);
        }

        /// <summary>Once the open/save dialog is up, fills it in and presses its OK button, as a user would.</summary>
        private static void WhenTheDialogOpens(Action<Func<string, object>> fill)
        {
            // A Windows Forms timer ticks on the UI thread, so it runs only while a message loop
            // is pumping, which the modal dialog provides.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += delegate
            {
                OpenSaveDialog dialog = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<OpenSaveDialog>()).FirstOrDefault();
                // Ticks that come before the dialog appears just return, and the timer goes on
                // polling every 300 ms.
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                // Private fields are looked up by name, so "cbFileName", "displaySpace",
                // "numVersionMinor", "cbFileTree" and "bOk" must match OpenSaveDialog's fields; if
                // a name does not match, GetField returns null and the GetValue call throws.
                Func<string, object> field = name => typeof(OpenSaveDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                fill(field);
                // ChoiceSet is also private and found by name; it runs after the fields are filled
                // and before OK is pressed.
                typeof(OpenSaveDialog).GetMethod("ChoiceSet", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, null);
                ((Button)field("bOk")).PerformClick();
                dialog.FindForm().Close();
            };
            timer.Start();
        }

        [Fact]
        public void ADocumentIsSavedIntoTheRepositoryOpenedAgainAndSavedAsANewVersion()
        {
            using (Designer designer = new Designer(new string[0]))
            {
                TextPlugIn plugIn = new TextPlugIn();
                designer.AddPlugIn(plugIn);
                TextLayout layout = (TextLayout)designer.CreateLayout(plugIn, CyraVexDocument.DocumentType.Other);
                layout.Body = 7;
                WhenTheDialogOpens(field => ((ComboBox)field("cbFileName")).Text = "Notes");
                Assert.True(designer.Save(designer.ActiveSite, false));
                designer.ActiveSite.CloseLayout(layout);

                WhenTheDialogOpens(field => ((ListView)field("displaySpace")).Items.Cast<ListViewItem>().Single(i => i.Text == "Notes").Selected = true);
                designer.OpenFile(null);
                Assert.Equal(7, ((TextLayout)designer.ActiveSite.Layout).Body);
                // Opening from the repository must leave the document locked by the logged-in
                // user.
                Assert.Equal(Context.Client.Connection.UserInfo.Name, designer.ActiveSite.Document.LockUser);

                ((TextLayout)designer.ActiveSite.Layout).Body = 8;
                // Saving with the minor number set to 1 must leave one history entry numbered
                // "1.0", with LoadHistory returning 0.
                WhenTheDialogOpens(field => ((NumericUpDown)field("numVersionMinor")).Value = 1);
                Assert.True(designer.SaveToRepository(designer.ActiveSite, false, true));
                CyraVexDocument document = designer.ActiveSite.Document;
                Assert.Equal(0, document.LoadHistory());
                Assert.Equal("1.0", Assert.Single(document.History).VersionNumber);
            }
        }

        [Fact]
        public void TheSaveDialogOfANewDocumentListsTheRootOnce()
        {
            using (Designer designer = new Designer(new string[0]))
            {
                TextPlugIn plugIn = new TextPlugIn();
                designer.AddPlugIn(plugIn);
                designer.CreateLayout(plugIn, CyraVexDocument.DocumentType.Other);
                string[] folders = null;
                WhenTheDialogOpens(field =>
                {
                    folders = ((ToolStripComboBox)field("cbFileTree")).Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    ((ComboBox)field("cbFileName")).Text = "Notes";
                });

                Assert.True(designer.Save(designer.ActiveSite, false));

                // The dialog for a new document must list the repository's root folder, named
                // after the .sdf file without its extension, exactly once.
                Assert.Equal(new[] { Path.GetFileNameWithoutExtension(file) }, folders);
            }
        }

        [Fact]
        public void ClosingARepositoryDocumentsTabReleasesTheLockItsOpenTook()
        {
            CyraVexDocument document = new CyraVexDocument(Context.Client.Connection) { Name = "Notes", ParentId = CyraVexDocument.GetCreateHome(Context.Client.Connection).Id, Type = CyraVexDocument.DocumentType.Other, Content = new byte[] { 7 } };
            document.Save(false, true, true);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.AddPlugIn(new TextPlugIn());
                // As File > Open does with the document chosen.
                OpenSaveDialog.LockDocumentAfterOpenDialog(designer, document);
                designer.OpenLayout(document);

                designer.CloseLayout(designer.ActiveSite.Layout);
            }

            CyraVexDocument stored = new CyraVexDocument(Context.Client.Connection);
            stored.Load(document.IdStr);
            Assert.Null(stored.LockUser);
        }

        /// <summary>A plug-in whose documents are one byte.</summary>
        class TextPlugIn : IPlugIn
        {
            public CyraVexDocument.DocumentType[] Type { get { return new[] { CyraVexDocument.DocumentType.Other }; } }
            public CyraVexDocument.DocumentType[] OpenType { get { return Type; } }
            public Type LayoutType { get { return typeof(TextLayout); } }
            public Type BoxType { get { return typeof(DefaultBox); } }
            public BindingType BoxBindingType { get { return BindingType.Static; } }
            public void Init(IPlugInContext context) { }
        }

        class TextLayout : LayoutBase
        {
            public byte Body;
            public override void Create(CyraVexDocument.DocumentType type) { }
            /// <summary>
            /// Reads the first content byte, so any document opened here needs at least one byte of
            /// content, as the tests save.
            /// </summary>
            public override void Open(CyraVexDocument d) { Body = d.Content[0]; }
            public override void Save(CyraVexDocument d) { d.Content = new[] { Body }; }
            public override void Close() { Dispose(); }
        }
    }
}
