/*
 * Drives the external data-space designer on a real Designer as a user would: modal windows are
 * answered from a timer while the blocking call that opened them runs, and controls are found by
 * recursive walks of the control tree. Each designer test starts from NewLayout, which cancels the
 * source editor a new layout shows. The tests cover an SQL source over a temporary SQLite file, a
 * CSV source saved and reopened, the find dialog, the YAML view, the file-source editor's choices,
 * and tree controls showing a measure with no source.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraVex.Designer.ExternalDataSpace;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Objects;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class ExternalDataSpaceDesignerTests
    {
        /// <summary>Answers the next modal window of type T the way a user would, while the call runs.</summary>
        static void Answer<T>(Action<T> answer, Action call) where T : Form
        {
            // A WinForms timer ticks through the UI thread's message loop, which the modal window
            // opened by call keeps pumping, so Tick reaches that window while call is still
            // blocked; it looks every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                // Stopping before answer runs makes each Answer handle one window; an answer may
                // call Answer again with its own timer, as the SQL test does for the preview.
                if (form != null) { timer.Stop(); answer(form); }
            };
            timer.Start();
            // The timer is disposed even if call throws; if no visible T ever shows, it keeps
            // ticking until then.
            try { call(); } finally { timer.Dispose(); }
        }

        /// <summary>
        /// Depth-first over nested Controls: a child of type T is returned without looking inside
        /// it, otherwise its children are searched, and the first match in Controls order wins;
        /// null when there is none.
        /// </summary>
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        static ExternalDataSpaceLayout NewLayout(Designer designer)
        {
            // Cancelling leaves the new document's first source unset; the save-and-reopen test
            // meets that empty source again when it opens the file.
            ExternalDataSpaceLayout layout = null;
            // File > New asks for the first (database) source: cancelled here.
            Answer<SourceEditorForm>(f => f.DialogResult = DialogResult.Cancel,
                () => layout = (ExternalDataSpaceLayout)designer.CreateLayout(new CyraVex.Designer.ExternalDataSpace.PlugIn(), CyraVexDocument.DocumentType.ExternalDataSpace));
            return layout;
        }

        static ToolStripItem AddSourceItem(ExternalDataSpaceLayout layout, ExternalSource.SourceType type)
        {
            // The add-source button is the first drop-down button on the custom strip, and each of
            // its items holds its SourceType in Tag; First throws when no item holds the requested
            // type.
            ToolStripDropDownButton addSource = (ToolStripDropDownButton)layout.CustomStrip.Items.Cast<ToolStripItem>().First(i => i is ToolStripDropDownButton);
            return addSource.DropDownItems.Cast<ToolStripItem>().First(i => (ExternalSource.SourceType)i.Tag == type);
        }

        [Fact]
        public void SqlSourceOverSqliteCompletesItsTablesPreviewsItsRowsAndRunsTheModel()
        {
            // A fresh GUID name per run keeps runs from sharing one database file.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            using (var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                // Two rows, which both the preview and the model run must report.
                cmd.CommandText = "CREATE TABLE Sales (Region TEXT, Amount REAL); INSERT INTO Sales VALUES ('North', 10.5), ('South', 4);";
                cmd.ExecuteNonQuery();
            }
            using (Designer designer = new Designer(new string[0]))
            {
                ExternalDataSpaceLayout layout = NewLayout(designer);
                int previewRows = -1;
                CyraVex.Designer.ExternalDataSpace.Controls.SQLEditor editor = null;
                string[] completion = null;
                Answer<SourceEditorForm>(f =>
                {
                    f.Controls.Find("txtConnection", true)[0].Text = "Assembly=Mono.Data.Sqlite;SqliteConnection;Data Source=" + db;
                    editor = Find<CyraVex.Designer.ExternalDataSpace.Controls.SQLEditor>(f);
                    editor.Text = "SELECT Region, Amount FROM Sales";
                    // Completion is set up from the connection text just typed, the source of the
                    // table and column names asserted below.
                    Find<QueryEditor>(f).SetAutoComplete(ExternalSource.SourceType.OLEDB, f.Controls.Find("txtConnection", true)[0].Text);
                    // Ctrl+Space at the end of the text asks for the completion list.
                    editor.SelectionStart = editor.TextLength;
                    // OnKeyDown is protected, so reflection delivers Ctrl+Space as if typed.
                    typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(editor, new object[] { new KeyEventArgs(Keys.Control | Keys.Space) });
                    // The list may arrive later, so the loop polls up to 400 times at 50 ms, about
                    // 20 seconds, running DoEvents so queued UI work can finish; if it never
                    // arrives, the next line throws.
                    for (int i = 0; i < 400 && editor.AutoComplete == null; i++) { System.Threading.Thread.Sleep(50); Application.DoEvents(); }
                    completion = editor.AutoComplete.OfType<object>().Select(o => o.ToString()).ToArray();
                    // The preview button is the last button of the form's first FlowLayoutPanel;
                    // the nested Answer reads the row count from the grid in the DataViewer that
                    // click opens, then closes it.
                    Answer<DataViewer>(v => { previewRows = Find<DalnoVo.Controls.Grid.Grid>(v).DataModel.GetRowCount(); v.Close(); },
                        () => f.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().Last().PerformClick());
                    // OK closes the source editor and keeps the source, whose two fields are
                    // checked next.
                    f.DialogResult = DialogResult.OK;
                }, () => AddSourceItem(layout, ExternalSource.SourceType.OLEDB).PerformClick());

                Assert.Contains("Sales", completion);
                Assert.Contains("Amount", completion);
                Assert.Equal(2, previewRows);
                Assert.Equal(2, layout.Document.Spaces.Last().Fields.Count);

                ((ToolStripSplitButton)layout.CustomStrip.Items.Cast<ToolStripItem>().First(i => i is ToolStripSplitButton)).PerformButtonClick();
                // The strip's split button runs the model and opens a DataSpaceViewer; Single
                // requires exactly one to be open.
                var viewer = Application.OpenForms.OfType<CyraVex.Controls.DecisionEngine.DataSpaceViewer>().Single();
                // The last loaded measure must hold both SQLite rows.
                Assert.Equal(2, viewer.DataSpace.Measures[viewer.DataSpace.LoadedMeasures - 1].LoadedRows);
                viewer.Close();
            }
        }

        [Fact]
        public void NewDocumentTakesACsvSourceAndIsSavedAndOpenedAgain()
        {
            string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // Two semicolon-separated columns, which the source must turn into two fields.
            File.WriteAllText(csv, "Region;Amount\nNorth;10.5\nSouth;4\n");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.ExternalDataSpace));
            using (Designer designer = new Designer(new string[0]))
            {
                ExternalDataSpaceLayout layout = NewLayout(designer);
                Answer<SourceEditorForm>(f => { f.Controls.Find("txtConnection", true)[0].Text = csv; f.DialogResult = DialogResult.OK; },
                    () => AddSourceItem(layout, ExternalSource.SourceType.Path).PerformClick());

                Assert.Equal(2, layout.Document.Spaces.Last().Fields.Count);
                // The layout is saved and closed first, so the one checked after OpenFile is built
                // only from the file.
                designer.SaveFile(designer.ActiveSite, file);
                designer.ActiveSite.CloseLayout(layout);
                // The first (database) source is empty: opening asks whether to stop; going on.
                Answer<Form>(f => f.DialogResult = DialogResult.No, () => designer.OpenFile(file));

                ExternalDataSpaceLayout opened = (ExternalDataSpaceLayout)designer.ActiveSite.Layout;
                Assert.Equal(csv, opened.Document.Spaces.Last().Sources[0].SourceConnection);
            }
        }
        [Fact]
        public void TypingInFindSearchesTheDocument()
        {
            using (Designer designer = new Designer(new string[0]))
            {
                ExternalDataSpaceLayout layout = NewLayout(designer);
                // ExecuteFind does not return the dialog, so it is fetched from the open forms.
                FindDialog.ExecuteFind(layout);
                FindDialog find = Application.OpenForms.OfType<FindDialog>().Single();
                // Each change hands the text to the formula tooltip (ToolTipExpression), whose type initializes then.
                find.Controls.OfType<ExpandTextBox>().Single().Text = "Space";

                // After typing Space, the dialog's second control must show the count (1).
                Assert.Equal("(1)", find.Controls[1].Text);
                find.Close();
            }
        }

        [Fact]
        public void YamlGeneratorOfASavedDataSpaceShowsTheModelsYaml()
        {
            string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(csv, "Region;Amount\nNorth;10.5\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalMeasureSpace space = new ExternalMeasureSpace { Name = "Sales" };
            // Add returns the source, and Update runs on it at once, before the space joins the
            // data space.
            space.Add(new ExternalSource { Type = ExternalSource.SourceType.Path, SourceConnection = csv, SourceDefinition = "1\t0\t2\t0\t\t." }).Update();
            eds.Add(space);
            string yaml = null;
            // A document saved in the repository has a name and an IdStr.
            using (var viewer = new CyraVex.Controls.DecisionEngine.DataSpaceViewer(eds, null, "Stock", "Stock", "A1", null))
            {
                // The last top-level menu item is taken as the XML menu; its last entry opens the
                // viewer holding the YAML.
                ToolStripMenuItem xml = Find<MenuStrip>(viewer).Items.OfType<ToolStripMenuItem>().Last();
                Answer<CyraVex.Controls.DecisionEngine.DocumentExpressionViewer>(v => { yaml = Find<ICSharpCode.TextEditor.TextEditorControl>(v).Text; v.Close(); },
                    () => xml.DropDownItems[xml.DropDownItems.Count - 1].PerformClick());
            }

            Assert.Contains("/ModelStock.asmx/REST:", yaml);
        }

            [Fact]
        public void FileSourceSeparatorAndHeaderPickedByNameAreTheOnesTheFileIsReadWith()
        {
            string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(csv, "Region;Amount\nNorth;10.5\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalMeasureSpace space = new ExternalMeasureSpace();
            ExternalSource source = space.Add(new ExternalSource { Type = ExternalSource.SourceType.Path, SourceConnection = csv });
            eds.Add(space);
            using (FileEditor editor = new FileEditor(source))
            {
                // Each choice is found by its displayed text in whichever combo box lists it, so
                // the test depends on neither combo names nor their order.
                foreach (string pick in new[] { "Semicolon", "First row" })
                {
                    ComboBox combo = Find<ComboBox>(editor, c => c.Items.Cast<object>().Any(i => i.ToString() == pick));
                    combo.SelectedItem = combo.Items.Cast<object>().First(i => i.ToString() == pick);
                }
                // The definition is read while the editor is still alive; Update afterwards builds
                // the fields from it, so the header names become column names.
                source.SourceDefinition = editor.GetDefinition();
            }
            source.Update();

            Assert.Equal(new[] { "Region", "Amount" }, space.Fields.Select(f => f.ColumnName).ToArray());
        }

        [Fact]
        public void OutputHierarchyListsAndSelectsAMeasureWithNoSource()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalMeasureSpace space = new ExternalMeasureSpace { Name = "Sales", Settings = 2 };
            eds.Add(space);
            DalnoVo.Controls.TreeControl tree = new DalnoVo.Controls.TreeControl();
            tree.Root.AddLast(new TreeMeasureItem(space));
            DialogResult result = DialogResult.None;
            // The first listed measure is selected as the dialog opens.
            Answer<HierarchySettings>(f => f.DialogResult = DialogResult.Abort,
                () => result = HierarchySettings.Show(tree.Root, false, new System.Drawing.Rectangle(0, 0, 10, 10)));

            // Abort comes back only if the dialog opened and was answered, so listing and
            // selecting the sourceless measure must not throw.
            Assert.Equal(DialogResult.Abort, result);
        }

        [Fact]
        public void MeasureSpaceSettingsDrawAMeasureWithNoSource()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            eds.Add(new ExternalMeasureSpace { Name = "Sales" });
            using (MeasuresSettings settings = new MeasuresSettings(eds))
            using (var bitmap = new System.Drawing.Bitmap(640, 380))
            {
                DalnoVo.Controls.TreeControl tree = Find<DalnoVo.Controls.TreeControl>(settings);
                // DrawToBitmap makes the tree paint; the test passes when painting a measure
                // without a source throws nothing.
                tree.DrawToBitmap(bitmap, tree.ClientRectangle);
            }
        }

        [Fact]
        public void StructureTreeDrawsAMeasureWithNoSource()
        {
            using (StructureTreeControl tree = new StructureTreeControl { Size = new System.Drawing.Size(200, 100) })
            using (var bitmap = new System.Drawing.Bitmap(200, 100))
            {
                tree.DefaultImage = new System.Drawing.Bitmap(30, 30);
                tree.Root.AddLast(new TreeElement(new ExternalMeasureSpace { Name = "Sales" }));
                tree.DrawToBitmap(bitmap, tree.ClientRectangle);
            }
        }

        [Fact]
        public void StructureTreeGoesToAMeasureWithNoSourceByItsId()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalMeasureSpace space = new ExternalMeasureSpace { Name = "Sales" };
            eds.Add(space);
            int target = -1;
            using (StructureTreeControl tree = new StructureTreeControl())
            {
                tree.GoToElement += id => target = id;
                tree.Root.AddLast(new TreeElement(space));
                // Setting CurrentNode raises GoToElement with the element's id, which must be the
                // space's Id.
                tree.CurrentNode = tree.Root.Child;
            }

            Assert.Equal(space.Id, target);
        }

        [Fact]
        public void LoginFormGivesBackAnOracleStringWithOsAuthenticationUnchanged()
        {
            string oracle = "Data Source=(DESCRIPTION=(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=db01)(PORT=1521)))(CONNECT_DATA=(SERVICE_NAME=orcl)));User Id=/;";
            string result = null;
            using (var login = new CyraVex.Designer.ExternalDataSpace.LoginForm())
                Answer<CyraVex.Designer.ExternalDataSpace.LoginForm>(f => f.DialogResult = DialogResult.OK, () => result = login.SetConnection(oracle));

            // OK is answered without any edit, so SetConnection must hand the string back exactly,
            // User Id=/ included.
            Assert.Equal(oracle, result);
        }

        /// <summary>
        /// Unlike Find&lt;T&gt;, a control of type T counts only when match accepts it; one that
        /// does not is searched into, so a match nested inside another T is still found.
        /// </summary>
        static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c is T t && match(t) ? t : Find(c, match);
                if (found != null) return found;
            }
            return null;
        }
    }
}
