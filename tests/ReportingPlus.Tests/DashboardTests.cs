/*
 * xUnit tests for the dashboard model. They cover XML round trips of single items, of report
 * extensions and of whole documents; loading an in-memory data space and drawing; text values
 * computed over a selection; reading old gauge files and table styles; the errors that load and
 * save return through a repository; and which columns a responsive row occupies. The two Xml
 * helpers turn an item or a document into a string, so most tests compare the XML written before
 * reading with the XML written after it. SalesByRegion gives the chart binding and Sales gives the
 * matching data: measure M1, key column C1 and amount column C2.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Chart;
using CyraVex.Document.Template.Dashboard.Responsive.Layout;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// Wraps the item's own XML in an Item element whose Type attribute is the item's Tag.
        /// Tests that read it back give ReadXml this same wrapper, and the outputs of two items
        /// compare as plain strings.
        /// </summary>
        static string Xml(DashboardItem item)
        {
            StringBuilder s = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(s))
            {
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("Type", item.Tag);
                item.WriteXml(writer);
                writer.WriteEndElement();
            }
            return s.ToString();
        }

        /// <summary>
        /// The document writes its own root element, so unlike the item overload no wrapper is
        /// added.
        /// </summary>
        static string Xml(DashboardDocument document)
        {
            StringBuilder s = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(s))
            {
                document.WriteXml(writer);
            }
            return s.ToString();
        }

        /// <summary>
        /// The ids M1, C1 and C2 are the ones Sales builds, so a chart bound with this value finds
        /// its measure, category column and series column once the document is loaded.
        /// </summary>
        static DataSpaceChartValue SalesByRegion()
        {
            return new DataSpaceChartValue
            {
                Measure = new DataSpaceMeasure("M1", "Sales"),
                Categories = new List<DataSpaceColumn> { new DataSpaceColumn("C1", "Region") },
                Series = new List<DataSpaceColumn> { new DataSpaceColumn("C2", "Amount") }
            };
        }

        [Fact]
        public void ChartItemXmlReadsBackAndWritesTheSame()
        {
            ChartItem chart = new ChartItem(new DefaultDocumentFactory());
            chart.Name = "Sales";
            chart.Bounds = new Rectangle(10, 20, 300, 200);
            chart.Type = CyraVex.Document.Template.Dashboard.Enums.Item.ChartType.Line;
            chart.Title.Text = "Sales by region";
            chart.Value = SalesByRegion();
            // Comparing the full written text below checks every property the writer emits, not
            // only the few asserted one by one afterwards.
            string xml = Xml(chart);

            ChartItem read = new ChartItem(new DefaultDocumentFactory());
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                read.ReadXml(reader);
            }

            Assert.Equal(xml, Xml(read));
            Assert.Equal(new Rectangle(10, 20, 300, 200), read.Bounds);
            Assert.Equal("Sales by region", read.Title.Text);
            Assert.Equal("C2", read.Value.Series[0].Name);
        }

        [Fact]
        public void ReportExtensionsCarryADashboardChartItem()
        {
            ChartItem chart = new ChartItem(new DefaultDocumentFactory());
            chart.Value = SalesByRegion();
            // Built without a reader to start empty; the second instance further down is built
            // from the written XML, so its constructor is what reads the items back.
            CyraVex.Document.Template.RDLReport.RDLExtensions extensions = new CyraVex.Document.Template.RDLReport.RDLExtensions(null);
            extensions.Items["chart1"] = chart;
            StringBuilder s = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(s))
            {
                extensions.WriteXml(writer);
            }

            using (XmlReader reader = XmlReader.Create(new StringReader(s.ToString())))
            {
                extensions = new CyraVex.Document.Template.RDLReport.RDLExtensions(reader);
            }

            // Equal XML shows the entry came back as a ChartItem with the same settings; the cast
            // would throw for any other type.
            Assert.Equal(Xml(chart), Xml((ChartItem)extensions.Items["chart1"]));
        }

        [Fact]
        public void DashboardXmlReadsIntoTheModelAndWritesBackTheSame()
        {
            DashboardDocument document = new DashboardDocument(null);
            DocumentFactory factory = document.Factory;
            // One item for each type name given to the factory; their order matters, since
            // Items[5] below is the Image.
            foreach (string type in new[] { "TimeSelect", "ObjectSelect", "Table", "Chart", "Gauge", "Image", "Label", "Status", "Text", "Shape" })
            {
                document.Items.Add(factory.GetItem(type));
            }
            // The constructor sets this text under the new item's own id; reading gives the item
            // the stored id and texts only.
            ((ImageItem)document.Items[5]).Tooltip = "Logo";
            string xml = Xml(document);

            DashboardDocument read = new DashboardDocument(null);
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                read.ReadXml(reader);
            }

            // All ten items are read back, and the equal XML shows each kept its settings.
            Assert.Equal(10, read.Items.Count);
            Assert.Equal(xml, Xml(read));
        }

        /// <summary>Sales (M1) by region (D1: North "N", South "S"): North 5 and 4, South 7</summary>
        static DataSpace Sales()
        {
            DataSpace dataSpace = new DataSpace();
            DimensionSpace region = new DimensionSpace(4) { Name = "D1", Text = "Region" };
            dataSpace.AddDimension(region);
            region.AddRow(10, "North");
            region.AddRow(20, "South");
            // The key column stores 1 and 2, which refer to these two rows; the ids N and S are
            // what a selection names.
            region.IDStr[1] = "N"; region.IDStr[2] = "S";
            MeasureSpace measure = new MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            ColumnBase key = new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension | ColumnBase.ColumnType.dimensionFlag) { Name = "C1", ReferenceName = "D1", ReferenceSpace = region };
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", CoreText = "Amount" };
            dataSpace.AddColumn(measure, key);
            dataSpace.AddColumn(measure, amount);
            measure.AddRows(3);
            // Rows: North 5, South 7, North 4, so North totals 9 and South totals 7.
            key.integerData[0] = 1; amount.doubleData[0] = 5;
            key.integerData[1] = 2; amount.doubleData[1] = 7;
            key.integerData[2] = 1; amount.doubleData[2] = 4;
            measure.DimensionCount = 1;
            measure.AssignDimensions();
            return dataSpace;
        }

        [Fact]
        public void ChartItemDrawsItsSeriesFromTheDataSpace()
        {
            DataSpace dataSpace = Sales();
            DashboardDocument document = new DashboardDocument(null);
            ChartItem chart = new ChartItem(document.Factory);
            chart.Bounds = new Rectangle(0, 0, 400, 300);
            chart.Type = CyraVex.Document.Template.Dashboard.Enums.Item.ChartType.Bar;
            chart.Value = SalesByRegion();
            document.Items.Add(chart);
            // Loading binds the document's items to this data space before anything is drawn.
            document.Load(dataSpace, CyraVex.Resources.Text.CurrentLanguage, DashboardDocument.LoadType.None);

            using (Bitmap bitmap = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The chart data and DrawBack are asserted only after this draw has run.
                document.Draw(g, new RectangleF(0, 0, 400, 300));
            }

            CyraVex.Renderer.Chart.IChartDataModel data = chart.GetChart().Data;
            Assert.Equal(new[] { "North", "South" }, new[] { data.GetCategory(0, 0), data.GetCategory(0, 1) });
            // The amounts are summed per category: North 5 + 4 = 9 and South 7.
            Assert.Equal(new[] { 9.0, 7.0 }, new[] { data.GetData(0, 0), data.GetData(0, 1) });
            // A Serie entry in DrawBack shows the series itself was drawn, not only the axes or
            // the frame.
            Assert.Contains(chart.DrawBack.Items, i => i.Type == ChartItem.DrawInfoType.Serie);
        }

        [Fact]
        public void TextItemValueIsComputedOverItsSelectionOnly()
        {
            DashboardDocument document = new DashboardDocument(null);
            TextItem text = new TextItem(document.Factory);
            // Sum over column C2 of measure M1.
            text.Value = new DataSpaceValue { Measure = new DataSpaceMeasure("M1", "Sales"), Column = new DataSpaceColumn("C2", "Amount"), Aggregation = CyraVex.Document.Template.Dashboard.Enums.Data.AggregationType.Sum };
            DataSpaceValue.DimensionItem north = new DataSpaceValue.DimensionItem("D1");
            north.Objects.Add(new DataSpaceValue.ObjectItem("N", "North"));
            text.Value.Selections.Add(new DataSpaceValue.SelectionItem("D1") { Dimensions = { north } });
            document.Items.Add(text);
            document.Load(Sales(), CyraVex.Resources.Text.CurrentLanguage, DashboardDocument.LoadType.None);

            // Only North rows count under the selection: 5 + 4 = 9.
            Assert.Equal("9", text.GetTextString());
            // The selection's filter is taken off again: the whole measure counts without it.
            text.Value.Selections.Clear();
            // 5 + 7 + 4 = 16 over all three rows.
            Assert.Equal("16", text.GetTextString());
        }

        [Fact]
        public void ChartItemKeepsTheSavedPlacementOfMixedYAxes()
        {
            ChartItem chart = new ChartItem(new DefaultDocumentFactory());
            chart.Type = CyraVex.Document.Template.Dashboard.Enums.Item.ChartType.Mixed;
            chart.Value = SalesByRegion();
            // Each axis is made by the chart's factory with the chart as its parent, as the reader
            // would create it.
            chart.MixedYAxes = new[] { (ChartYAxis)chart.Factory.GetSubItem("ChartYAxis", chart), (ChartYAxis)chart.Factory.GetSubItem("ChartYAxis", chart) };
            chart.MixedYAxes[0].Placement = CyraVex.Document.Template.Dashboard.Enums.Item.ChartYAxisPlacement.Left;
            string xml = Xml(chart);

            ChartItem read = new ChartItem(new DefaultDocumentFactory());
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                read.ReadXml(reader);
            }

            Assert.Equal(CyraVex.Document.Template.Dashboard.Enums.Item.ChartYAxisPlacement.Left, read.MixedYAxes[0].Placement);
            Assert.Equal(xml, Xml(read));
        }

        [Fact]
        public void GaugeFromAnOldFileWithAnEmptyZoneLoadsAndDraws()
        {
            DashboardDocument document = new DashboardDocument(null);
            GaugeItem gauge = new GaugeItem(document.Factory);
            gauge.Bounds = new Rectangle(0, 0, 200, 200);
            // A null zone checks that writing, reading and drawing all accept a missing entry.
            gauge.Zones[1] = null;
            // Files from before the Version attribute read as version 0.
            string xml = Xml(gauge).Replace(" Version=\"1\"", "");

            GaugeItem read = new GaugeItem(document.Factory);
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                read.ReadXml(reader);
            }
            document.Items.Add(read);
            using (Bitmap bitmap = new Bitmap(200, 200))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                document.Draw(g, new RectangleF(0, 0, 200, 200));
            }

            Assert.Null(read.Zones[1]);
            // A DrawBack after drawing shows the draw ran through the null zone without failing.
            Assert.NotNull(read.DrawBack);
        }

        [Fact]
        public void TableStyleWithFewerGroupFormatsKeepsTheTargetsFormats()
        {
            DashboardDocument document = new DashboardDocument(null);
            TableItem source = new TableItem(document.Factory);
            // The source style has two format slots, the second null, while the target below has
            // three.
            source.GroupColumn.Formats = new[] { (CyraVex.Document.Template.Dashboard.Item.Table.TableGroupColumnFormat)document.Factory.GetSubItem("TableGroupColumnFormat", source), null };
            source.GroupColumn.Formats[0].BackColor = Color.Blue;
            TableItem target = new TableItem(document.Factory);
            CyraVex.Document.Template.Dashboard.Item.Table.TableGroupColumnFormat[] formats = new CyraVex.Document.Template.Dashboard.Item.Table.TableGroupColumnFormat[3];
            for (int i = 0; i < formats.Length; i++)
            {
                formats[i] = (CyraVex.Document.Template.Dashboard.Item.Table.TableGroupColumnFormat)document.Factory.GetSubItem("TableGroupColumnFormat", target);
            }
            // The target gets a cloned array, so formats still holds the original objects; the
            // element-wise Assert.Equal then shows the target kept those same three instances
            // rather than replacing them.
            target.GroupColumn.Formats = (CyraVex.Document.Template.Dashboard.Item.Table.TableGroupColumnFormat[])formats.Clone();
            StringBuilder s = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(s))
            {
                writer.WriteStartElement("Item");
                // The true flag selects the style form of writing, matched by ReadXml(reader,
                // true) on the target.
                source.WriteXml(writer, true);
                writer.WriteEndElement();
            }

            using (XmlReader reader = XmlReader.Create(new StringReader(s.ToString())))
            {
                target.ReadXml(reader, true);
            }

            // Applying a style restyles the formats it has and keeps the value ranges of all three.
            Assert.Equal(formats, target.GroupColumn.Formats);
            // The first existing format object took the source's blue back colour in place.
            Assert.Equal(Color.Blue.ToArgb(), formats[0].BackColor.ToArgb());
        }

        [Fact]
        public void DashboardLoadThatFailsReturnsTheError()
        {
            // A fresh GUID in the file name keeps runs from sharing a repository.
            string repository = Path.Combine(Path.GetTempPath(), "rp-dashboard-" + System.Guid.NewGuid().ToString("N") + ".sdf");
            CyraVex.Client.Manager.ClientManager.CreateRepository(repository);
            try
            {
                CyraVex.Client.Manager.ClientManager manager = new CyraVex.Client.Manager.ClientManager(repository);
                // Enumerable.Single throws unless the new repository has exactly one registration.
                manager.TryToLogin(System.Linq.Enumerable.Single(manager.GetRegistration()), "admin", null);
                // A document without a data space of its own cannot take the schema of the data given.
                DashboardDocument document = new DashboardDocument(manager.CyraVexClient);

                List<CyraVex.DataSpace.Manager.OperationErrorArgs> errors = document.Load(Sales(), CyraVex.Resources.Text.CurrentLanguage, DashboardDocument.LoadType.None);

                Assert.NotNull(errors);
                // Assert.Single also checks that exactly one error was returned.
                Assert.Equal(CyraVex.DataSpace.Manager.OperationErrorArgs.ErrorType.LoadError, Assert.Single(errors).Type);
            }
            finally
            {
                // Removes the repository even when an assert fails.
                File.Delete(repository);
            }
        }

        [Fact]
        public void DashboardSaveThatCannotReachTheDatabaseReturnsTheError()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rp-dashboard-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string repository = Path.Combine(folder, "repository.sdf");
            CyraVex.Client.Manager.ClientManager.CreateRepository(repository);
            CyraVex.Client.Manager.ClientManager manager = new CyraVex.Client.Manager.ClientManager(repository);
            manager.TryToLogin(System.Linq.Enumerable.Single(manager.GetRegistration()), "admin", null);
            DashboardDocument document = new DashboardDocument(manager.CyraVexClient);
            // Giving the document a data space makes Save need the database removed below.
            document.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVex.Objects.CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", null);
            document.Load(Sales(), CyraVex.Resources.Text.CurrentLanguage, DashboardDocument.LoadType.None);
            // The database goes away before the save.
            Directory.Delete(folder, true);
            // Clears pooled SQLite connections so none to the deleted file are reused.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();

            List<CyraVex.DataSpace.Manager.OperationErrorArgs> errors = document.Save();

            Assert.NotNull(errors);
            Assert.Equal(CyraVex.DataSpace.Manager.OperationErrorArgs.ErrorType.OperationError, Assert.Single(errors).Type);
        }

        [Fact]
        public void ResponsiveRowMarksExactlyTheColumnsItsCellsSpan()
        {
            Row row = new Row(null);
            // Cell a spans columns 0 to 2, and cell b spans 6 to 11.
            row.Cells.Add(new Cell(null) { X = 0, Span = 3, Item = new Cell.FakeItem { Id = "a" } });
            row.Cells.Add(new Cell(null) { X = 6, Span = 6, Item = new Cell.FakeItem { Id = "b" } });

            // Columns 3 to 5 are free and every other column of the twelve is marked.
            Assert.Equal(new[] { true, true, true, false, false, false, true, true, true, true, true, true }, row.GetOccupiedColumns());
        }
    }
}
