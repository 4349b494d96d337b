/*
 * Tests of the cube designer and its exports, filters, saving and charts. Each test builds a small
 * data space, either in memory through Sales or OneSale or over a CSV file through
 * ExternalDataSpace, and shows a CubeDesigner on a real form through Shown. It then edits the
 * CubeDocument's column arrays, filters or active columns, recalculates, and checks a written
 * file, a row count or a column's data. ShownDesigner, Host and Answer all work on the last entry
 * of Application.OpenForms, so they rely on Shown having put the test's form on screen first.
 * Answer hooks Application.Idle to reply to a modal file dialog opened later by the code under
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Controls.Cube;
using CyraVex.DataEngine;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.Cube;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Objects;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace ReportingPlus.Tests
{
    public class CubeTests
    {
        /// <summary>
        /// A minimal ILoopBack for a CubeLayout. It enumerates no layouts and returns Document
        /// (null unless set) for any layout. It allows every document type to open and be designed,
        /// ignores open and close requests, and raises none of its events.
        /// </summary>
        class LoopBack : ILoopBack
        {
            public CyraVexDocument Document { get; set; }
            public StreamState State { get; set; }
            public bool BoxVisible { get; set; }
            public bool PropertyGridVisible { get; set; }
            public event StateChanged OnStateChanged;
            public event ConnectionStateChanged OnConnectionStateChanged;
            public event LayoutBeginClosing OnLayoutBeginClosing;
            public event LayoutTabClick OnLayoutTabClick;
            public IEnumerator<ILayout> GetLayoutEnumerator() { yield break; }
            public CyraVexDocument GetLayoutDocument(ILayout layout) { return Document; }
            public void OpenLayout(CyraVexDocument document) { }
            public bool CanOpen(CyraVexDocument.DocumentType type) { return true; }
            public bool CanDesign(CyraVexDocument.DocumentType type) { return true; }
            public void CloseLayout(ILayout layout) { }
        }

        /// <summary>Sales (Amount 10, 20, 30, 40) by Region (North, North, South, South)</summary>
        static DataSpace Sales()
        {
            // The dimension and its two members come first, then the measure and its columns.
            // DimensionCount and AssignDimensions follow, and only then AddRows, so the key and
            // amount arrays exist when the loop fills them.
            DataSpace dataSpace = new DataSpace();
            DimensionSpace region = new DimensionSpace(8) { Name = "Region", Text = "Region" };
            dataSpace.AddDimension(region);
            region.AddRow(1, "North");
            region.AddRow(2, "South");
            MeasureSpace sales = new MeasureSpace(16) { Name = "Sales", Text = "Sales" };
            dataSpace.AddMeasure(sales);
            ColumnBase key = new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension | ColumnBase.ColumnType.dimensionFlag, 16) { Name = "Region", ReferenceSpace = region, ReferenceName = "Region", CoreText = "Region" };
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double, 16) { Name = "Amount", CoreText = "Amount" };
            dataSpace.AddColumn(sales, key);
            dataSpace.AddColumn(sales, amount);
            // One key column was added ahead of Amount, so the count is 1; OneSale sets it to its
            // number of keys at the same step.
            sales.DimensionCount = 1;
            sales.AssignDimensions();
            sales.AddRows(4);
            for (int i = 0; i < 4; i++)
            {
                // Rows 0 and 1 get key 1 (North) and rows 2 and 3 key 2 (South), with amounts 10,
                // 20, 30 and 40. North therefore sums to 10 + 20 = 30 and South to 30 + 40 = 70,
                // the totals the export tests look for.
                key.integerData[i] = i < 2 ? 1 : 2;
                amount.doubleData[i] = 10 * (i + 1);
            }
            // Formulas are compiled and the filter applied before returning, so every caller
            // starts from a space whose enabled rows are already worked out; the undo test expects
            // all 4 back.
            dataSpace.CompileFormula();
            dataSpace.ApplyFilter();
            return dataSpace;
        }

        /// <summary>The cube's layout, box and property grid made as the host makes them, shown in a form: the layout is active (its tab shown) before a document opens in it</summary>
        static CubeLayout Host(Form form, out CubeDesignerBox box, out SimplePropertyGrid grid)
        {
            // The box and the layout are made from the types the plug-in reports, not named
            // directly.
            IPlugIn plugIn = new PlugIn();
            box = (CubeDesignerBox)Activator.CreateInstance(plugIn.BoxType);
            CubeLayout layout = (CubeLayout)Activator.CreateInstance(plugIn.LayoutType);
            layout.Dock = DockStyle.Fill;
            form.Controls.Add(layout);
            form.Controls.Add(grid = new SimplePropertyGrid());
            // Each link is set before Active, and box.CurrentLayout points back at the layout, so
            // the two know each other before any data space is chosen or document opened.
            layout.LoopBack = new LoopBack();
            layout.Box = box;
            layout.PropertyGrid = grid;
            box.CurrentLayout = layout;
            layout.Active = true;
            return layout;
        }

        /// <summary>
        /// Runs action on a shown 800×500 form and returns once the form has closed.
        /// </summary>
        static void Shown(Action action)
        {
            using (Form form = new Form { Width = 800, Height = 500 })
            {
                // An exception thrown inside the Shown handler would surface inside ShowDialog's
                // message loop. It is kept here instead and rethrown once ShowDialog returns, so
                // xUnit reports it as the test's failure.
                Exception failure = null;
                form.Shown += delegate
                {
                    try { action(); } catch (Exception e) { failure = e; }
                    // Reached after success and after a caught failure alike, so ShowDialog always
                    // returns and the test never hangs on an open form.
                    form.Close();
                };
                form.ShowDialog();
                if (failure != null) throw failure;
            }
        }

        /// <summary>A designer on the shown form (disposed with it, not left to the finalizer), of the given size unless empty, showing dataSpace</summary>
        static CubeDesigner ShownDesigner(DataSpace dataSpace, System.Drawing.Size size)
        {
            CubeDesigner designer = new CubeDesigner();
            // Inside Shown the last open form is the test's own, so the designer is disposed
            // together with it.
            Application.OpenForms[Application.OpenForms.Count - 1].Controls.Add(designer);
            // Size.Empty keeps the designer's default size; the modeler, rank and chart tests pass
            // 600×400 so there is room to draw.
            if (!size.IsEmpty)
                designer.Size = size;
            // The handle is created before SetDataSpace hands over the data.
            designer.CreateControl();
            designer.SetDataSpace(dataSpace);
            return designer;
        }

        [Fact]
        public void ExportWritesTheCubesCellsSummedByRegion()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), System.Drawing.Size.Empty);
                // A fixed name in the temp folder, overwritten on every run.
                string file = Path.Combine(Path.GetTempPath(), "CubeTests.xlsx");

                new CyraVex.CubeExporter.ExcelExporterXLSX().Export(designer.Cube, file);

                using (SpreadsheetDocument xlsx = SpreadsheetDocument.Open(file, false))
                {
                    // The InnerText of every cell of the first worksheet, in document order.
                    string[] cells = xlsx.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Cell>().Select(c => c.InnerText).ToArray();
                    // From the first "North" cell, empty cells are dropped and two are taken: the
                    // label and its sum 30. The same check on "South" expects 70.
                    Assert.Equal(new[] { "North", "30" }, cells.SkipWhile(c => c != "North").Where(c => c != "").Take(2).ToArray());
                    Assert.Equal(new[] { "South", "70" }, cells.SkipWhile(c => c != "South").Where(c => c != "").Take(2).ToArray());
                }
            });
        }

        /// <summary>
        /// Writes the cube with the .xls exporter and reads the first sheet back through NPOI. The
        /// stream closes once the workbook is loaded, and the sheet stays in memory after that.
        /// </summary>
        static NPOI.SS.UserModel.ISheet XlsExport(CubeDesigner designer)
        {
            string file = Path.Combine(Path.GetTempPath(), "CubeTests.xls");
            new CyraVex.CubeExporter.ExcelExporter().Export(designer.Cube, file);
            using (FileStream stream = File.OpenRead(file))
                return new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheetAt(0);
        }

        [Fact]
        public void XlsExportWritesTheCubesCellsSummedByRegion()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), System.Drawing.Size.Empty); // no dimension in the columns: one header row

                NPOI.SS.UserModel.ISheet sheet = XlsExport(designer);

                // Row 0 holds the header and rows 1 and 2 the regions. NPOI returns numeric cells
                // as double, hence 30.0 and 70.0.
                Assert.Equal("Region", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal(new object[] { "North", 30.0 }, new object[] { sheet.GetRow(1).GetCell(0).StringCellValue, sheet.GetRow(1).GetCell(1).NumericCellValue });
                Assert.Equal(new object[] { "South", 70.0 }, new object[] { sheet.GetRow(2).GetCell(0).StringCellValue, sheet.GetRow(2).GetCell(1).NumericCellValue });
            });
        }

        /// <summary>Qty by Region and Product (both dimensions, in the rows) over a CSV file</summary>
        static DataSpace RegionsAndProducts()
        {
            // Two data rows separated by semicolons: North/Apple/10 and South/Pear/4.
            string csv = Path.Combine(Path.GetTempPath(), "CubeTests.products.csv");
            File.WriteAllText(csv, "Region;Product;Qty\nNorth;Apple;10\nSouth;Pear;4\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalMeasureSpace sales = new ExternalMeasureSpace { Name = "Sales" };
            ExternalSource source = sales.Add(new ExternalSource { Type = ExternalSource.SourceType.Path, SourceConnection = csv, SourceDefinition = "1\t0\t2\t0\t\t." });
            eds.Add(sales);
            // Update runs before Fields is read, so the fields exist when the loop converts them.
            source.Update();
            for (int i = 0; i < 2; i++)
            {
                ExternalDimensionSpace dimension = new ExternalDimensionSpace { Name = sales.Fields[i].ColumnName };
                eds.Dimensions.Add(dimension);
                // Id and ConvertToDimension receive the same value, which links field i to the new
                // dimension: 100 for Region (i = 0) and 101 for Product (i = 1). Qty, field 2,
                // stays a measure value.
                sales.Fields[i].ConvertToDimension = dimension.Id = 100 + i;
            }
            return eds.GetDataSpace(true);
        }

        [Fact]
        public void XlsExportWritesTheMembersOfADimensionMeasure()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(RegionsAndProducts(), System.Drawing.Size.Empty);
                CubeDocument document = designer.CurrentDocument;
                // The post-increment writes Product at the old measureCount and then grows the
                // count by one, so Product becomes the measure after Qty.
                document.measureColumn[document.measureCount++] = document.horizontalColumn[1]; // Product, next to Qty
                // The cube has to be recalculated after its arrays are edited by hand, before the
                // export reads it.
                designer.Cube.Recalculate(document.horizontalCount, document.verticalCount, true);

                NPOI.SS.UserModel.ISheet sheet = XlsExport(designer);

                // Column 2 of rows 1 and 2 must hold Product's members in CSV order: Apple, then
                // Pear.
                Assert.Equal(new[] { "Apple", "Pear" }, new[] { sheet.GetRow(1).GetCell(2).StringCellValue, sheet.GetRow(2).GetCell(2).StringCellValue });
            });
        }

        [Fact]
        public void XlsExportSizesEachRowHeaderColumnByItsDimension()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(RegionsAndProducts(), System.Drawing.Size.Empty);
                CubeDocument document = designer.CurrentDocument;
                document.verticalColumn[0] = document.horizontalColumn[0]; // Region to the columns, Product stays in the rows
                document.horizontalColumn[0] = document.horizontalColumn[1];
                document.verticalCount = document.horizontalCount = 1;
                designer.Cube.Recalculate(document.horizontalCount, document.verticalCount, true);
                // Widths are set after Recalculate. Region, now the column dimension, gets 150 and
                // Product, the only row header, gets 60, so only 60 may reach sheet column 0: 60 ×
                // 256 / 6 = 2560.
                document.cubeColumn[document.verticalColumn[0]].Width = 150;
                document.cubeColumn[document.horizontalColumn[0]].Width = 60;

                NPOI.SS.UserModel.ISheet sheet = XlsExport(designer);

                Assert.Equal(2560, sheet.GetColumnWidth(0)); // Product's 60, at 256/6 of a character per unit
            });
        }

        /// <summary>One sale (Amount 10) in each of the given number of dimensions D0, D1, ..., each with the one member M</summary>
        static DataSpace OneSale(int dimensions)
        {
            // Builds D0 to Dn-1, each with the member M under id 1, and one key column per
            // dimension. The measure is added only after every dimension exists, and the single
            // row sets every key to 1 and Amount to 10.
            DataSpace dataSpace = new DataSpace();
            MeasureSpace sales = new MeasureSpace(16) { Name = "Sales", Text = "Sales" };
            ColumnBase[] keys = new ColumnBase[dimensions];
            for (int i = 0; i < dimensions; i++)
            {
                DimensionSpace dimension = new DimensionSpace(8) { Name = "D" + i, Text = "D" + i };
                dataSpace.AddDimension(dimension);
                dimension.AddRow(1, "M");
                keys[i] = new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension | ColumnBase.ColumnType.dimensionFlag, 16) { Name = "D" + i, ReferenceSpace = dimension, ReferenceName = "D" + i, CoreText = "D" + i };
            }
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double, 16) { Name = "Amount", CoreText = "Amount" };
            dataSpace.AddMeasure(sales);
            foreach (ColumnBase key in keys)
                dataSpace.AddColumn(sales, key);
            dataSpace.AddColumn(sales, amount);
            sales.DimensionCount = dimensions;
            sales.AssignDimensions();
            sales.AddRows(1);
            foreach (ColumnBase key in keys)
                key.integerData[0] = 1;
            amount.doubleData[0] = 10;
            dataSpace.CompileFormula();
            dataSpace.ApplyFilter();
            return dataSpace;
        }

        [Fact]
        public void XlsExportMergesOnlyTheRowHeaderTitlesWhenTheRowsHaveMoreLevelsThanTheColumns()
        {
            Shown(delegate
            {
                // With five dimensions, four can go to the rows and one to the columns.
                CubeDesigner designer = ShownDesigner(OneSale(5), System.Drawing.Size.Empty);
                CubeDocument document = designer.CurrentDocument;
                document.verticalColumn[0] = document.horizontalColumn[4]; // D0..D3 in the rows, D4 in the columns
                // A count of 4 drops index 4 (D4, now in the columns) from the row list; the
                // arrays are edited before the recalculation.
                document.horizontalCount = 4;
                document.verticalCount = 1;
                for (int i = 0; i < designer.Cube.NavigationTable.Length; i++)
                    designer.Cube.NavigationTable[i] = -1; // every row level expanded
                designer.Cube.Recalculate(document.horizontalCount, document.verticalCount, true);

                NPOI.SS.UserModel.ISheet sheet = XlsExport(designer);

                // Four row levels give four titles, A to D, and the sorting keeps the check
                // independent of the order NPOI lists the merged regions in. A single column level
                // leaves nothing else to merge.
                Assert.Equal(new[] { "A1:A2", "B1:B2", "C1:C2", "D1:D2" }, sheet.MergedRegions.Select(r => r.FormatAsString()).OrderBy(r => r).ToArray()); // each title over the column header row and the measure row
            });
        }

        [Fact]
        public void MiniModelerDropOffItsLinesAfterTheDragLeftAndCameBackChangesNothing()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), new System.Drawing.Size(600, 400));
                // The modeler is a private field and its drag handlers are non-public methods, so
                // reflection invokes them directly and no real mouse drag is needed.
                MiniModeler modeler = (MiniModeler)typeof(CubeDesigner).GetField("miniModeler", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(designer);
                Action<string, EventArgs> raise = (name, e) => typeof(MiniModeler).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(modeler, new object[] { e });

                raise("OnDragLeave", EventArgs.Empty);
                raise("OnDragDrop", new DragEventArgs(new DataObject(new DragCubeElement(modeler)), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move)); // no line hit on the way back

                // Region alone was in the rows before the drag, and it must still be the only one.
                Assert.Equal(1, designer.CurrentDocument.HorizontalCount);
            });
        }

        [Fact]
        public void UndoOfADimensionFilterBringsTheRowsBack()
        {
            Shown(delegate
            {
                DataSpace dataSpace = Sales();
                CubeDesigner designer = ShownDesigner(dataSpace, System.Drawing.Size.Empty);
                CubeDocument document = designer.CurrentDocument;
                DimensionSpace region = dataSpace.Dimensions[0];
                // The navigation step naming Region is added before the member's state changes.
                CubeNavigatorItem step = new CubeNavigatorItem(CubeNavigatorItemEnum.DimensionFilter);
                step.Add(region);
                designer.Cube.AddNavigation(step);
                // Disabling member 2 and recalculating leaves 2 of the 4 rows enabled, which is
                // the count asserted next.
                region.SetDisableState(2, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                designer.Cube.Recalculate(document.horizontalCount, document.verticalCount, true);
                Assert.Equal(2, document.Measure.EnabledRows);

                designer.Cube.UndoNavigation();

                // After UndoNavigation, all 4 rows of Sales count as enabled again.
                Assert.Equal(4, document.Measure.EnabledRows);
            });
        }

        [Fact]
        public void ConditionFilterKeepsTheRowsAboveTheValue()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), System.Drawing.Size.Empty);
                CubeDocument document = designer.CurrentDocument;
                // The popup is built for the Amount column and holds two combo boxes: the first
                // for the operator, the second for the value.
                ConditionalPopupControl condition = new ConditionalPopupControl(document.cubeColumn.Single(c => c.Column.Name == "Amount"));
                ComboBox[] boxes = condition.Controls.OfType<ComboBox>().ToArray();
                // The operator is picked by its position in the listed symbols: ">" is index 3.
                boxes[0].SelectedIndex = Array.IndexOf(new[] { "=", "≠", "≈", ">", "≥", "<", "≤" }, ">");
                boxes[1].Text = "15";

                // The control's filter is applied first and then the data space's, which
                // recomputes the enabled rows.
                condition.ApplyFilter();
                document.Data.ApplyFilter();

                // Amounts 10, 20, 30 and 40 against > 15 keep 20, 30 and 40, which makes 3 rows.
                Assert.Equal(3, document.Measure.EnabledRows);
            });
        }

        [Fact]
        public void ConditionOffersTheValuesOfADoubleColumn()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), System.Drawing.Size.Empty);
                ConditionalPopupControl condition = new ConditionalPopupControl(designer.CurrentDocument.cubeColumn.Single(c => c.Column.Name == "Amount"));

                // The value box's DataSource is a List<string> holding Amount's values in row
                // order.
                Assert.Equal(new[] { "10", "20", "30", "40" }, (List<string>)condition.Controls.OfType<ComboBox>().ToArray()[1].DataSource);
            });
        }

        [Fact]
        public void SavedMeasureKeepsItsExpandedLevel()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), System.Drawing.Size.Empty);
                CubeColumn amount = designer.CurrentDocument.cubeColumn.Single(c => c.Column.Name == "Amount");
                // Level 1 and ExpandOn are saved; ExpandOff is then set so that only Deserialize
                // can bring ExpandOn back.
                amount.Level = 1;
                amount.ExpandState = CubeColumn.CubeColumnExpandEnum.ExpandOn;
                StringBuilder saved = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(saved))
                    amount.Serialize(writer);
                amount.ExpandState = CubeColumn.CubeColumnExpandEnum.ExpandOff;

                using (XmlReader reader = XmlReader.Create(new StringReader(saved.ToString())))
                {
                    // The reader is moved onto the root element before Deserialize reads it.
                    reader.MoveToContent();
                    Assert.True(amount.Deserialize(reader));
                }

                Assert.Equal(CubeColumn.CubeColumnExpandEnum.ExpandOn, amount.ExpandState);
            });
        }

        [Fact]
        public void SavedCubeOpensWithItsCalculatedColumnAndFilters()
        {
            // The data space as its designer saves it: Space 1 (a database source never set up: no columns, no rows), then Space 3 over a CSV file
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // With East filtered out and Qty ≥ 5, the rows left are North/Apple 10, South/Apple 6,
            // South/Pear 8 and North/Apple 5. North/Pear 4 falls below 5.
            File.WriteAllText(Path.Combine(folder, "sales.csv"), "Region;Product;Qty;Price\nNorth;Apple;10;2.5\nNorth;Pear;4;3\nSouth;Apple;6;2.5\nSouth;Pear;8;3\nNorth;Apple;5;2.5\nEast;Pear;3;3\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            // Space 1 comes first, so Space 3's cube document is CubeDocuments[1] later on.
            eds.Add(new ExternalMeasureSpace { Name = "Space 1" }).Add(new ExternalSource { Type = ExternalSource.SourceType.DataBase });
            ExternalMeasureSpace sales = new ExternalMeasureSpace { Name = "Space 3" };
            ExternalSource source = sales.Add(new ExternalSource { Type = ExternalSource.SourceType.Path, SourceConnection = Path.Combine(folder, "sales.csv"), SourceDefinition = "1\t0\t2\t0\t\t." });
            eds.Add(sales);
            source.Update();
            for (int i = 0; i < 2; i++) // Region and Product become dimensions
            {
                ExternalDimensionSpace dimension = new ExternalDimensionSpace { Name = sales.Fields[i].ColumnName };
                eds.Dimensions.Add(dimension);
                sales.Fields[i].ConvertToDimension = dimension.Id = 100 + i;
            }
            // The data space is written to the file that Answer feeds to the next file dialog.
            using (XmlTextWriter writer = new XmlTextWriter(Path.Combine(folder, "sales.i3edl"), Encoding.UTF8))
                eds.WriteToXml(writer);
            Shown(delegate
            {
                CubeDesignerBox box;
                SimplePropertyGrid grid;
                Form form = (Form)Application.OpenForms[Application.OpenForms.Count - 1];
                CubeLayout layout = Host(form, out box, out grid);
                // Answer is hooked before the call that shows the dialog, because that call blocks
                // until the dialog has been answered.
                Answer(Path.Combine(folder, "sales.i3edl"));
                layout.ChooseCyraVexDataSpace(); // the wizard's data space
                layout.ShowDataSpace();
                CubeDocument document = layout.Designer.CurrentDocument = layout.Designer.CubeDocuments[1];
                document.verticalColumn[0] = document.horizontalColumn[0]; // Region to the columns, Product stays in the rows
                document.horizontalColumn[0] = document.horizontalColumn[1];
                document.verticalCount = document.horizontalCount = 1;
                DimensionSpace region = layout.DataSpace.Dimensions[0];
                // East's index in IDStr is found by its text, so the code never assumes a
                // position.
                region.SetDisableState(Array.IndexOf(region.IDStr, "East"), DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                ConditionalPopupControl condition = new ConditionalPopupControl(document.cubeColumn.Single(c => c.Column.Text == "Qty"));
                ComboBox[] boxes = condition.Controls.OfType<ComboBox>().ToArray();
                // "≥" is index 4 of the listed symbols.
                boxes[0].SelectedIndex = Array.IndexOf(new[] { "=", "≠", "≈", ">", "≥", "<", "≤" }, "≥");
                boxes[1].Text = "5";
                condition.ApplyFilter();
                layout.DataSpace.ApplyFilter();
                CalcProps calculation = new CalcProps();
                // The first single-line text box takes the name and the multiline one the formula.
                calculation.Column = document.AddCalculatedColumn(null, ColumnBase.ColumnType.type_Double);
                calculation.Controls.OfType<TextBox>().First(t => !t.Multiline).Text = "Revenue";
                calculation.Controls.OfType<TextBox>().Single(t => t.Multiline).Text = "[Result] = [C7] * [C8];"; // Qty * Price
                calculation.Apply_Click();
                // Save fills a new cube document; the layout is then removed and closed, so the
                // reopened one below cannot take any state from it.
                CyraVexDocument saved = new CyraVexDocument(null) { Type = CyraVexDocument.DocumentType.Cube };
                layout.Save(saved);
                form.Controls.Remove(layout);
                layout.Close();

                // A second host on the same form, built just like the first, opens only what was
                // saved.
                CubeLayout reopened = Host(form, out box, out grid);
                reopened.Open(saved);

                document = reopened.Designer.CurrentDocument;
                // Maps the first count column indices of an array to their column texts.
                Func<int[], int, string[]> texts = (columns, count) => columns.Take(count).Select(c => document.cubeColumn[c].Column.Text).ToArray();
                Assert.Equal("Space 3", document.Measure.Text);
                Assert.Equal(new[] { "Product" }, texts(document.HorizontalColumn, document.HorizontalCount));
                Assert.Equal(new[] { "Region" }, texts(document.VerticalColumn, document.VerticalCount));
                // Only East was disabled directly.
                Assert.Equal(1, reopened.DataSpace.Dimensions[0].FilteredDirectly); // East out
                Assert.Equal(4, document.Measure.EnabledRows); // and North's Qty 4 below 5
                CubeColumn calculated = document.cubeColumn.Single(c => c.Status == CubeColumn.CubeColumnStatusEnum.Calculated);
                Assert.Equal("Revenue", calculated.Column.Text);
                // Summed over the 4 rows, Qty gives 10 + 6 + 8 + 5 = 29 and Price gives 2.5 + 2.5
                // + 3 + 2.5 = 10.5, so the expected value is 29 × 10.5 = 304.5.
                Assert.Equal(29 * 10.5, calculated.Compute(document.Measure.Index, 0, document.Measure.EnabledRows)); // the 4 rows' Qty times their Price
                // The template shown in the grid names its data space by the file name without the
                // extension.
                Assert.Equal("sales", ((CyraVex.Document.Template.Cube.CubeTemplate)grid.SelectedObject).CyraVexDataSpace.ToString());
                // The box lists both spaces, the empty Space 1 included.
                Assert.Equal(new[] { "Space 1", "Space 3" }, box.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            });
        }

        [Fact]
        public void AdvancedMenuOpensOnlyInDesignMode()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), System.Drawing.Size.Empty);
                // toolAdvanced is private and is read through reflection.
                ToolStripDropDownButton advanced = (ToolStripDropDownButton)typeof(CubeDesigner).GetField("toolAdvanced", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(designer);

                advanced.ShowDropDown(); // what Mono's keyboard does on the disabled button (Left onto it, then Down)
                Assert.False(advanced.DropDown.Visible);

                // In design mode the same call opens the drop-down.
                designer.Design = true;
                advanced.ShowDropDown();
                Assert.True(advanced.DropDown.Visible);
                advanced.DropDownItems[0].PerformClick(); // Numeric values
                // The first item adds exactly one calculated column.
                Assert.Single(designer.CurrentDocument.cubeColumn, c => c.Status == CubeColumn.CubeColumnStatusEnum.Calculated);
            });
        }

        [Fact]
        public void RankColumnPaintsItsRanks()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), new System.Drawing.Size(600, 400));
                CubeDocument document = designer.CurrentDocument;
                // The new active column computes ranks; putting it first and Region second ranks
                // the regions.
                CubeColumn rank = document.AddActiveColumn(null);
                rank.Analysis = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank;
                document.horizontalColumn[1] = document.horizontalColumn[0]; // ranks the regions: rank, then Region
                document.horizontalColumn[0] = rank.ColumnIndex;
                designer.Cube.Recalculate(document.horizontalCount, document.verticalCount, true);

                // The control is drawn to a bitmap before the ranks are read.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(600, 400))
                    designer.Cube.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 600, 400));

                // Each row carries its region's rank: South's 70 is above North's 30, so rows 0
                // and 1 (North) get 2 and rows 2 and 3 (South) get 1.
                Assert.Equal(new[] { 2, 2, 1, 1 }, rank.Column.integerData.Take(4));
            });
        }

        [Fact]
        public void DeactivatedParetoColumnComputesWhenTheFilterLeavesNoRows()
        {
            Shown(delegate
            {
                DataSpace dataSpace = Sales();
                CubeDesigner designer = ShownDesigner(dataSpace, System.Drawing.Size.Empty);
                CubeDocument document = designer.CurrentDocument;
                CubeColumn pareto = document.AddActiveColumn(null);
                pareto.Analysis = CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto;
                document.horizontalColumn[1] = document.horizontalColumn[0]; // Pareto of the regions
                document.horizontalColumn[0] = pareto.ColumnIndex;
                // The Pareto column is made the active one before the filter empties the data.
                document.ChangeActiveColumn(pareto);
                DimensionSpace region = dataSpace.Dimensions[0];
                // Every loaded member is disabled, so ApplyFilter leaves no rows enabled.
                for (int i = 0; i < region.LoadedRows; i++)
                    region.SetDisableState(i, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                dataSpace.ApplyFilter();

                // It must not throw on zero rows; the count is then still 0.
                document.ComputeDeactiveColumn(pareto); // as a loaded perspective does

                Assert.Equal(0, document.Measure.EnabledRows);
            });
        }

        [Fact]
        public void PieChartSavesAsAnSvgDocument()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), new System.Drawing.Size(600, 400));
                // ControlType is set before Refresh redraws the control in that mode.
                designer.Cube.ControlType = 3;
                designer.Cube.Refresh();
                string file = Path.Combine(Path.GetTempPath(), "CubeTests.svg");

                // The output format follows the extension: .svg gives an SVG with path elements,
                // and .png gives a PNG image.
                designer.Cube.SaveChartAs(file);

                System.Xml.XmlDocument svg = new System.Xml.XmlDocument();
                svg.Load(file);
                Assert.Equal("svg", svg.DocumentElement.LocalName);
                Assert.NotEmpty(svg.GetElementsByTagName("path"));
            });
        }

        [Fact]
        public void ChartSavesAsAPngImage()
        {
            Shown(delegate
            {
                CubeDesigner designer = ShownDesigner(Sales(), new System.Drawing.Size(600, 400));
                designer.Cube.ControlType = 1;
                designer.Cube.Refresh();
                string file = Path.Combine(Path.GetTempPath(), "CubeTests.png");

                designer.Cube.SaveChartAs(file);

                using (System.Drawing.Image image = System.Drawing.Image.FromFile(file))
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, image.RawFormat);
                // An extension with no known format throws NotSupportedException.
                Assert.Throws<NotSupportedException>(() => designer.Cube.SaveChartAs(Path.ChangeExtension(file, ".xyz")));
            });
        }

        /// <summary>Answers the next file dialog with a file name, as a user types it and presses OK</summary>
        static void Answer(string fileName)
        {
            // idle starts as null so the handler can refer to itself when it unhooks.
            EventHandler idle = null;
            idle = delegate
            {
                // Application.Idle fires whenever the message loop runs out of work. Until the
                // last open form has an AcceptButton, no dialog is up yet, and the handler waits
                // for the next idle.
                Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
                if (dialog.AcceptButton == null)
                    return;
                // The handler unhooks itself before acting, so it answers one dialog only.
                Application.Idle -= idle;
                // Only controls of exactly type ComboBox count, which skips any subclass, and the
                // last of them receives the file name.
                dialog.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = fileName;
                dialog.AcceptButton.PerformClick();
            };
            Application.Idle += idle;
        }

        [Fact]
        public void ExcelFormImportReadsBackAValueChangedInTheExportedSheet()
        {
            Shown(delegate
            {
                DataSpace dataSpace = Sales();
                CubeDesigner designer = ShownDesigner(dataSpace, System.Drawing.Size.Empty);
                string file = Path.Combine(Path.GetTempPath(), "CubeTests.xls");
                File.Delete(file); // else the dialog asks to overwrite it
                // Answered before ShowExportDialog, which blocks on its dialog and returns the
                // chosen path.
                Answer(file);
                Assert.Equal(file, CyraVex.XLSManager.XLSDialogManager.ShowExportDialog(dataSpace));
                NPOI.HSSF.UserModel.HSSFWorkbook form;
                using (FileStream stream = File.OpenRead(file))
                    form = new NPOI.HSSF.UserModel.HSSFWorkbook(stream);
                Assert.Equal("North", form.GetSheetAt(0).GetRow(1).GetCell(0).StringCellValue);
                // Row 1 is North's first row in the sheet; its Amount, 10 in Sales, becomes 15,
                // and the workbook is written back over the file.
                form.GetSheetAt(0).GetRow(1).GetCell(1).SetCellValue(15);
                using (FileStream stream = File.Create(file))
                    form.Write(stream);

                // A second answer for the dialog that the import item opens.
                Answer(file);
                // The item is found by its text among the drop-down items of the tool strip.
                designer.CubeToolStrip.Items.OfType<ToolStripDropDownItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripItem>()).Single(i => i.Text == "Import from Excel").PerformClick();

                // The first row's Amount now reads 15 instead of 10; doubleData holds nullable
                // values, hence .Value.
                Assert.Equal(15, dataSpace.Measures[0].Columns[1].doubleData[0].Value); // Amount of the first row
            });
        }

        [Fact]
        public void TextDimensionOfACsvDataSpaceFiltersItsRows()
        {
            // This test needs no form: it builds and filters a data space without any control.
            string csv = Path.Combine(Path.GetTempPath(), "CubeTests.csv");
            // North holds rows 10 and 2 and South holds row 4, so filtering North out leaves 1
            // row.
            File.WriteAllText(csv, "Region;Amount\nNorth;10\nSouth;4\nNorth;2\n");
            CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace eds = new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace();
            CyraVex.Document.Template.ExternalDataSpace.ExternalMeasureSpace space = new CyraVex.Document.Template.ExternalDataSpace.ExternalMeasureSpace { Name = "Sales" };
            CyraVex.Document.Template.ExternalDataSpace.ExternalSource source = new CyraVex.Document.Template.ExternalDataSpace.ExternalSource { Type = CyraVex.Document.Template.ExternalDataSpace.ExternalSource.SourceType.Path, SourceConnection = csv, SourceDefinition = "1\t0\t2\t0\t\t." };
            space.Add(source);
            eds.Add(space);
            source.Update();
            CyraVex.Document.Template.ExternalDataSpace.ExternalDimensionSpace region = new CyraVex.Document.Template.ExternalDataSpace.ExternalDimensionSpace { Name = "Region" };
            eds.Dimensions.Add(region);
            region.Id = 100;
            // Only Region becomes a dimension; Amount stays a measure value.
            space.Fields[0].ConvertToDimension = region.Id;
            DataSpace data = eds.GetDataSpace(true);
            DimensionSpace dimension = data.Dimensions[0];

            // North's index is looked up by its text in IDStr.
            dimension.SetDisableState(Array.IndexOf(dimension.IDStr, "North"), DimensionSpace.OBJECT_DIRECTLY_DISABLED);
            data.ApplyFilter();

            Assert.Equal(1, data.Measures[0].EnabledRows);
            Assert.Equal(1, dimension.FilteredDirectly);
        }
    }
}
