/*
 * Drives the RDL report designer through its public surface and through some private members: it
 * creates a report through its wizard, edits with undo and redo, drops toolbox items, builds a
 * table through its wizard, converts units, and loads data that cannot load. Most tests build a
 * ReportDocumentLayout in memory, save it into a CyraVexDocument with no connection, and write the
 * bytes to a temp file. They then open the file in a Designer, act on the layout, save again, and
 * parse the file with Report.LoadFromStream to check what reached disk. Modal windows that the
 * actions open are found and closed by WinForms timers, which tick on the UI thread inside those
 * modal loops.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Layout.Box;
using CyraVex.Designer.RDLReport;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Objects;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class RDLLayoutTests
    {
        [Fact]
        public void NewReportRunsTheReportWizard()
        {
            using (Designer designer = new Designer(new string[0]))
            {
                IPlugIn plugIn = new CyraVex.Designer.RDLReport.PlugIn();
                bool wizardShown = false;
                // The timer keeps ticking while the wizard is open; the first tick that finds the
                // ReportWizard stops the timer and closes the wizard.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is CyraVex.Designer.RDLReport.Wizard.ReportWizard)
                        {
                            wizardShown = true;
                            timer.Stop();
                            form.Close();
                            return;
                        }
                    }
                };
                timer.Start();

                ReportLayout layout = (ReportLayout)designer.CreateLayout(plugIn, CyraVexDocument.DocumentType.RDLReportTemplate);

                Assert.True(wizardShown);
                // Even with the wizard closed at once, the new report must hold exactly the client
                // and user parameters, in that order.
                Assert.Equal(new[] { ReportDocumentLayout.CyraVexClientParameterName, ReportDocumentLayout.CyraVexUserParameterName },
                    layout.Document.Report.ReportParameters.ConvertAll(p => p.Name).ToArray());
            }
        }

        [Fact]
        public void ReportEditedInTheDesignerUndoesRedoesAndSaves()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            // The saved report has a data space and a single textbox, so undoing the added line
            // must bring the body back to one item.
            saved.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", null);
            saved.Report.Body.ReportItems.Add(new Textbox("Textbox1", "Sales"));
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                // The line is added straight to the report model, and SetStreamChanged then marks
                // the layout as changed; the undo and redo below depend on that step. The unique
                // name comes out as Line1 because the body holds no line yet.
                layout.Document.Report.Body.ReportItems.Add(new Line(layout.Document.CreateUniqueElementName("Line")));
                layout.SetStreamChanged();
                // Undo and Redo are looked up by item name in the layout's custom strip.
                ToolStripItem undo = layout.CustomStrip.Items["Undo"];

                undo.PerformClick();
                Assert.Single(layout.Document.Report.Body.ReportItems);
                layout.CustomStrip.Items["Redo"].PerformClick();
                // Redo puts the line back after Textbox1, at index 1.
                Assert.Equal("Line1", layout.Document.Report.Body.ReportItems[1].Name);

                designer.SaveFile(designer.ActiveSite, file);
            }
            // The saved bytes are parsed apart from the designer so the check reads the item order
            // that reached disk.
            Report rdl = Report.LoadFromStream(new MemoryStream(File.ReadAllBytes(file)));
            File.Delete(file);
            Assert.Equal(new[] { "Textbox1", "Line1" }, rdl.Body.ReportItems.ConvertAll(i => i.Name).ToArray());
        }

        [Fact]
        public void ToolboxItemsArePlacedMovedEditedAndSaved()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", null);
            saved.Report.Body.Height = new CyraVex.Designer.Controls.Unit.Unit(400);
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                ReportTemplateBox box = (ReportTemplateBox)designer.ActiveSite.Box;
                // Fills the toolbox for the opened document's version before its first category is
                // read.
                box.UpdateBoxForVersion(layout.Document.Version);
                // layout.Items[0] is the report element that receives the drops. The first drop
                // point is 5 pixels inside its top-left corner.
                BaseElement report = (BaseElement)layout.Items[0];
                int x = ReportLayout.UnitToPixel(report.Left) + 5;
                int y = ReportLayout.UnitToPixel(report.Top) + 5;
                // Every item of the first category is dropped as a copy, each 115 pixels to the
                // right of the previous one.
                foreach (IBoxItem item in box.Categories[0].Items)
                {
                    // Table, matrix and list elements are skipped, which leaves the five simple
                    // items that the final assertion expects.
                    if (item.GetDropElement() is TableElement || item.GetDropElement() is MatrixElement || item.GetDropElement() is ListElement)
                        continue;
                    DataObject data = new DataObject(new CoreLayout.DragDropObject((IElement)item.GetDropElement()));
                    report.OnDragDrop(layout, new DragArgs(x, y, data, DragDropEffects.Copy, 0, Point.Empty));
                    x += 115;
                }
                // The first child of the body is the first item dropped, the textbox saved as
                // Label1. Setting Value through TypeDescriptor goes through the same property
                // descriptors that a property grid uses.
                BaseElement textbox = report.Childs[0].Childs[0];
                textbox.Left = new CyraVex.Designer.Controls.Unit.Unit(300);
                System.ComponentModel.TypeDescriptor.GetProperties(textbox)["Value"].SetValue(textbox, "Sales");
                designer.SaveFile(designer.ActiveSite, file);
            }
            Report rdl = Report.LoadFromStream(new MemoryStream(File.ReadAllBytes(file)));
            File.Delete(file);
            // The items are saved in drop order, with Label1 first.
            Assert.Equal(new[] { "Label1", "Line1", "Rectangle1", "Image1", "Chart1" }, rdl.Body.ReportItems.ConvertAll(i => i.Name).ToArray());
            Assert.Equal("Sales", ((Textbox)rdl.Body.ReportItems[0]).Value);
            // Left must be 300 to within one decimal place.
            Assert.Equal(300, rdl.Body.ReportItems[0].Left.Value, 1);
        }

        [Fact]
        public void TableDroppedInTheBodyIsBuiltByItsWizardAndSavedAndOpensAgain()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            // Builds a schema with measure space M1, a string column C1 and a double column C2. It
            // is serialised with SaveScheme into the bytes given as the data space's content.
            CyraVex.DataEngine.DataSpace dataSpace = new CyraVex.DataEngine.DataSpace();
            CyraVex.DataEngine.MeasureSpace measure = new CyraVex.DataEngine.MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            dataSpace.AddColumn(measure, new CyraVex.DataEngine.ColumnBase(CyraVex.DataEngine.ColumnBase.ColumnType.type_String) { Name = "C1", CoreText = "Region" });
            dataSpace.AddColumn(measure, new CyraVex.DataEngine.ColumnBase(CyraVex.DataEngine.ColumnBase.ColumnType.type_Double) { Name = "C2", CoreText = "Amount" });
            MemoryStream content = new MemoryStream();
            System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(content);
            dataSpace.SaveScheme(writer);
            // Flush pushes the buffered XML into the stream; without it, ToArray could return an
            // incomplete schema.
            writer.Flush();
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", content.ToArray());
            // What the table wizard is to show for the table dropped first: Region in the details, Amount as value.
            TableWizardData wizardData = new TableWizardData { ElementName = "Table1", MeasureSpaceName = "M1" };
            wizardData.DetailsLevel.Add("C1", new WizardField("C1", AggregationType.Value));
            wizardData.Values.Add("C2", new WizardField("C2", AggregationType.Value));
            // The table wizard settings for Table1 are stored on the layout before it is saved to
            // the file.
            saved.SetTableWizardData(wizardData);
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                ReportTemplateBox box = (ReportTemplateBox)designer.ActiveSite.Box;
                box.UpdateBoxForVersion(layout.Document.Version);
                BaseElement report = (BaseElement)layout.Items[0];
                // Find returns null if no item in the first category drops a TableElement.
                IBoxItem table = box.Categories[0].Items.Find(i => i.GetDropElement() is TableElement);
                Timer timer = new Timer { Interval = 100 };
                // The wizard is closed rather than confirmed; the reopened table must still hold
                // the C1 and C2 fields from the stored wizard data.
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                        if (form is CyraVex.Designer.RDLReport.Wizard.TableWizard)
                        {
                            timer.Stop();
                            form.Close();
                            return;
                        }
                };
                timer.Start();
                DataObject data = new DataObject(new CoreLayout.DragDropObject((IElement)table.GetDropElement()));
                report.OnDragDrop(layout, new DragArgs(ReportLayout.UnitToPixel(report.Left) + 5, ReportLayout.UnitToPixel(report.Top) + 5, data, DragDropEffects.Copy, 0, Point.Empty));
                designer.SaveFile(designer.ActiveSite, file);
            }
            // A fresh Designer reopens the file so the check reads what was saved, not the live
            // model.
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                Table placed = (Table)((ReportLayout)designer.ActiveSite.Layout).Document.Report.Body.ReportItems.Find(i => i is Table);
                // The first details row must hold one textbox per field, the details field before
                // the value, each as an RDL field expression.
                Assert.Equal(new[] { "=Fields!C1.Value", "=Fields!C2.Value" },
                    placed.Details.TableRows[0].TableCells.ConvertAll(c => ((Textbox)c.ReportItem).Value).ToArray());
            }
            File.Delete(file);
        }
            [Fact]
        public void ChangeUnitsWithoutSnappingConvertsTheItems()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            // from never equals the default unit: with Mm as the default it is Cm, and otherwise
            // it is Mm. This ensures the conversion always has something to do.
            CyraVex.Designer.Controls.Unit.Unit.UnitType from = CyraVex.Designer.Controls.Unit.Unit.DefaultType == CyraVex.Designer.Controls.Unit.Unit.UnitType.Mm
                ? CyraVex.Designer.Controls.Unit.Unit.UnitType.Cm : CyraVex.Designer.Controls.Unit.Unit.UnitType.Mm;
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", null);
            Textbox sales = new Textbox("Textbox1", "Sales");
            // Left 20 and Width 40 are stored in the non-default unit.
            sales.Left = new CyraVex.Designer.Controls.Unit.Unit(20, from);
            sales.Width = new CyraVex.Designer.Controls.Unit.Unit(40, from);
            saved.Report.Body.ReportItems.Add(sales);
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                // The dialog is left as it opens: the default unit, snapping off.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                        if (form is ChangeUnitsDialog)
                        {
                            timer.Stop();
                            // Setting DialogResult on a modal form closes it and returns that
                            // result from ShowDialog, so the defaults are accepted.
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                };
                timer.Start();
                // BtnChangeUnits_Click is private, so it is invoked through reflection with a null
                // sender.
                typeof(ReportLayout).GetMethod("BtnChangeUnits_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(layout, new object[] { null, EventArgs.Empty });
                designer.SaveFile(designer.ActiveSite, file);
            }
            Report rdl = Report.LoadFromStream(new MemoryStream(File.ReadAllBytes(file)));
            File.Delete(file);
            ReportItem item = rdl.Body.ReportItems[0];
            // After conversion the items must be stored in the default unit. The expected values
            // convert the original 20 and 40 into that unit and are compared to one decimal place;
            // for example, with Mm as the default, a left of 20 cm is expected as 200 mm.
            Assert.Equal(CyraVex.Designer.Controls.Unit.Unit.DefaultType, item.Left.Type);
            Assert.Equal(new CyraVex.Designer.Controls.Unit.Unit(20, from).ConvertTo(item.Left.Type).Value, item.Left.Value, 1);
            Assert.Equal(new CyraVex.Designer.Controls.Unit.Unit(40, from).ConvertTo(item.Width.Type).Value, item.Width.Value, 1);
        }

        [Fact]
        public void DataThatCannotLoadIsReported()
        {
            string repository = Path.Combine(Path.GetTempPath(), "rp-report-" + Guid.NewGuid().ToString("N") + ".sdf");
            CyraVex.Client.Manager.ClientManager.CreateRepository(repository);
            // The layout is built on a logged-in client from a freshly created repository, as
            // admin with a null password.
            CyraVex.Client.Manager.ClientManager manager = new CyraVex.Client.Manager.ClientManager(repository);
            manager.TryToLogin(System.Linq.Enumerable.Single(manager.GetRegistration()), "admin", null);
            // This schema has measure space M1 with only the double column C2.
            CyraVex.DataEngine.DataSpace dataSpace = new CyraVex.DataEngine.DataSpace();
            CyraVex.DataEngine.MeasureSpace measure = new CyraVex.DataEngine.MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            dataSpace.AddColumn(measure, new CyraVex.DataEngine.ColumnBase(CyraVex.DataEngine.ColumnBase.ColumnType.type_Double) { Name = "C2", CoreText = "Amount" });
            MemoryStream content = new MemoryStream();
            System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(content);
            dataSpace.SaveScheme(writer);
            writer.Flush();
            ReportDocumentLayout document = new ReportDocumentLayout(manager.CyraVexClient);
            document.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", content.ToArray());
            bool shown = false;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form is CyraVex.Forms.Messages.SimpleExceptionBox)
                    {
                        timer.Stop();
                        shown = true;
                        form.Close();
                        return;
                    }
            };
            timer.Start();

            // LoadData must report its failure in a SimpleExceptionBox, which the timer closes,
            // instead of throwing out of the test.
            document.LoadData(null);

            // The repository file is deleted before the assertion so it is removed even when no
            // box was shown.
            File.Delete(repository);
            Assert.True(shown);
        }
    }
}
