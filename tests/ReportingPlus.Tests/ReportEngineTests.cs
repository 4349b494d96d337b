/*
 * Tests the report engine end to end. An RDL string is loaded over an in-memory data space,
 * evaluated into an element tree, sized, split into pages, then rendered to CSV, XLS, XLSX, SVG
 * and PDF or shown in the WinForms viewer. Rdl is the shared definition; its slot {0} takes data
 * set filters and {1} takes the page height. Sales supplies the rows, and Load and WithParameters
 * require an empty Source after loading. Viewer tests reach private members by reflection and pump
 * messages through WaitForReport, while PdfText pulls shown text out of a rendered PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Rdl.Engine;
using CyraVex.Rdl.Render;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace ReportingPlus.Tests
{
    public class ReportEngineTests
    {
        /// <summary>Loads Rdl (no filter, 11in pages) over Sales(0) with the given report parameters.</summary>
        static Report WithParameters(string parameters)
        {
            Report report = new Report();
            // QuietMode is set before Load, as in every report this class loads.
            report.QuietMode = true;
            // The definition is formatted with no filter and an 11in page. The parameters are then
            // spliced in by replacing the DataSets start tag, so they sit directly before the data
            // sets inside Report.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("<DataSets>", "<ReportParameters>" + parameters + "</ReportParameters><DataSets>"))), null, Sales(0));
            // An empty Source means the load reported no errors. A broken expression puts its
            // item's name there, as ExpressionThatDoesNotCompileIsReportedWithItsItem shows.
            Assert.Equal(string.Empty, report.Source);
            return report;
        }

        [Fact]
        public void GenerateHandsTheTypedParameterToTheDimensionFilter()
        {
            // Region is a plain string parameter. DimensionFilter is hidden, so it gets no editor
            // in the panel.
            Report report = WithParameters("<ReportParameter Name='Region'><DataType>String</DataType></ReportParameter>"
                + "<ReportParameter Name='DimensionFilter'><DataType>String</DataType><Hidden>true</Hidden></ReportParameter>");
            using (Form form = new Form())
            {
                CyraVex.Rdl.Viewer.ReportViewer viewer = new CyraVex.Rdl.Viewer.ReportViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                // SetReport starts evaluation on a worker thread; WaitForReport pumps messages
                // until pages exist.
                viewer.SetReport(report);
                WaitForReport(viewer);
                // paramsPanel is a private field, so reflection is the only way to reach the
                // parameter editors.
                Control panel = (Control)typeof(CyraVex.Rdl.Viewer.ReportViewer).GetField("paramsPanel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(viewer);
                // Single requires exactly one editor, for Region, holding exactly one TextBox.
                // Otherwise the test throws here.
                System.Windows.Forms.TextBox text = panel.Controls.OfType<CyraVex.Rdl.Viewer.ParamEditor>().Single().Controls.OfType<System.Windows.Forms.TextBox>().Single();
                text.Text = "South";
                // OnLostFocus is protected on Control. Calling it by reflection makes the editor
                // take the typed text, as leaving the box would.
                typeof(Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(text, new object[] { EventArgs.Empty });

                // Clicking the panel's only button runs the report again with the entered value.
                panel.Controls.OfType<Button>().Single().PerformClick();
                WaitForReport(viewer);
                // The value handed to DimensionFilter is expected exactly as shown, trailing
                // spaces included.
                Assert.Equal("South    ", report.ReportParameters["DimensionFilter"].Value);
            }
        }

        [Fact]
        public void SpaceInAMultiValueListWithNoCurrentItemTicksNothing()
        {
            Report report = WithParameters("<ReportParameter Name='Region'><DataType>String</DataType><MultiValue>true</MultiValue><ValidValues><ParameterValues>"
                + "<ParameterValue><Value>North</Value></ParameterValue><ParameterValue><Value>South</Value></ParameterValue></ParameterValues></ValidValues></ReportParameter>");
            ReportParameter region = report.ReportParameters["Region"];
            using (CyraVex.Rdl.Viewer.ParameterPopup popup = new CyraVex.Rdl.Viewer.ParameterPopup(region))
            {
                // ProcessCmdKey is protected. It is invoked with an empty Message and the Space
                // key while no list item is current.
                typeof(CyraVex.Rdl.Viewer.ParamValidValues).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(popup.Content, new object[] { new Message(), Keys.Space });
                // Space must tick nothing when no item is current.
                Assert.DoesNotContain(region.GetValidValues(), v => v.Selected);
            }
        }

        /// <summary>
        /// A table over the data set Sales (measure M1; its field Area reads the column Region): a header, a footer per region with the
        /// region's sum, the detail rows and a footer with the total; a column chart beside it.
        /// </summary>
        internal const string Rdl = @"<Report xmlns='http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition'>
  <DataSets><DataSet Name='Sales'><Query><CommandText>M1</CommandText></Query>
    <Fields><Field Name='Area'><DataField>Region</DataField></Field><Field Name='Amount'><DataField>Amount</DataField></Field></Fields>{0}</DataSet></DataSets>
  <Width>6in</Width><PageHeight>{1}</PageHeight><PageWidth>8.5in</PageWidth><InteractiveHeight>{1}</InteractiveHeight>
  <Body><Height>3in</Height><ReportItems>
    <Table Name='table1'><DataSetName>Sales</DataSetName>
      <TableColumns><TableColumn><Width>2in</Width></TableColumn><TableColumn><Width>2in</Width></TableColumn></TableColumns>
      <Header><TableRows><TableRow><Height>0.25in</Height><TableCells>
        <TableCell><ReportItems><Textbox Name='h1'><Value>Region</Value></Textbox></ReportItems></TableCell>
        <TableCell><ReportItems><Textbox Name='h2'><Value>Amount</Value></Textbox></ReportItems></TableCell>
      </TableCells></TableRow></TableRows></Header>
      <TableGroups><TableGroup><Grouping Name='byRegion'><GroupExpressions><GroupExpression>=Fields!Area.Value</GroupExpression></GroupExpressions></Grouping>
        <Footer><TableRows><TableRow><Height>0.25in</Height><TableCells>
          <TableCell><ReportItems><Textbox Name='g1'><Value>=""Sum "" + Fields!Area.Value</Value></Textbox></ReportItems></TableCell>
          <TableCell><ReportItems><Textbox Name='g2'><Style><Format>N2</Format></Style><Value>=Sum(Fields!Amount.Value)</Value></Textbox></ReportItems></TableCell>
        </TableCells></TableRow></TableRows></Footer></TableGroup></TableGroups>
      <Details><TableRows><TableRow><Height>0.25in</Height><TableCells>
        <TableCell><ReportItems><Textbox Name='d1'><Value>=Fields!Area.Value</Value></Textbox></ReportItems></TableCell>
        <TableCell><ReportItems><Textbox Name='d2'><Value>=Fields!Amount.Value</Value></Textbox></ReportItems></TableCell>
      </TableCells></TableRow></TableRows></Details>
    </Table>
    <Chart Name='chart1'><Type>Column</Type><DataSetName>Sales</DataSetName><Top>0in</Top><Left>4in</Left><Width>2in</Width><Height>2in</Height>
      <CategoryGroupings><CategoryGrouping><DynamicCategories><Grouping Name='cat'><GroupExpressions><GroupExpression>=Fields!Area.Value</GroupExpression></GroupExpressions></Grouping></DynamicCategories></CategoryGrouping></CategoryGroupings>
      <SeriesGroupings><SeriesGrouping><StaticSeries><StaticMember><Label>Amount</Label></StaticMember></StaticSeries></SeriesGrouping></SeriesGroupings>
      <ChartData><ChartSeries><DataPoints><DataPoint><DataValues><DataValue><Value>=Sum(Fields!Amount.Value)</Value></DataValue></DataValues></DataPoint></DataPoints></ChartSeries></ChartData>
    </Chart>
  </ReportItems></Body>
</Report>";

        /// <summary>Rows: North 10, South 5, North 2.5, then North 100 + i for each extra row.</summary>
        internal static DataSpace Sales(int extraRows)
        {
            DataSpace dataSpace = new DataSpace();
            MeasureSpace measure = new MeasureSpace(16) { Name = "M1" };
            dataSpace.AddMeasure(measure);
            ColumnBase region = new ColumnBase(ColumnBase.ColumnType.type_String) { Name = "Region" };
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "Amount" };
            dataSpace.AddColumn(measure, region);
            dataSpace.AddColumn(measure, amount);
            // The measure gets 3 + extraRows rows; the loop below fills every loaded row.
            measure.AddRows(3 + extraRows);
            string[] regions = { "North", "South", "North" };
            double[] amounts = { 10, 5, 2.5 };
            for (int i = 0; i < measure.LoadedRows; i++)
            {
                // Rows past the first three are North with amount 100 + i. For example, Sales(1)
                // adds North 103 at index 3.
                region.stringData[i] = i < 3 ? regions[i] : "North";
                amount.doubleData[i] = i < 3 ? amounts[i] : 100 + i;
            }
            return dataSpace;
        }

        static Report Load(DataSpace dataSpace, string filters = "", string pageHeight = "11in")
        {
            Report report = new Report();
            report.QuietMode = true;
            // The page height fills both PageHeight and InteractiveHeight, since Rdl uses {1} in
            // both.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, filters, pageHeight))), null, dataSpace);
            Assert.Equal(string.Empty, report.Source);
            return report;
        }

        static List<string> Texts(Element element)
        {
            // Walks depth first, parent before children, so texts come out in document order: the
            // table's cells before the chart.
            List<string> texts = new List<string>();
            TextElement text = element as TextElement;
            if (text != null)
                texts.Add(text.Text);
            Container container = element as Container;
            if (container != null)
                foreach (Element child in container.Children)
                    texts.AddRange(Texts(child));
            return texts;
        }

        static PageSpliter Pages(Report report)
        {
            // Evaluate builds the element tree, and SetSizes lays it out before PageSpliter
            // divides it into pages.
            EvaluatedReport evaluated = report.Evaluate();
            evaluated.SetSizes();
            return new PageSpliter(evaluated);
        }

        [Fact]
        public void TableShowsTheDataSetsRowsByGroupWithEachGroupsSum()
        {
            EvaluatedReport evaluated = Load(Sales(0)).Evaluate();

            // Detail rows are grouped by region: both North rows, then Sum North with 12.50 (10 +
            // 2.5 under format N2), then South. Details show amounts unformatted; footers use N2.
            Assert.Equal(new[] { "Region", "Amount", "North", "10", "North", "2.5", "Sum North", "12.50", "South", "5", "Sum South", "5.00" },
                Texts(evaluated.BodyContainer));
            Assert.Contains(evaluated.BodyContainer.Children, e => e is ChartElement);
        }

        [Fact]
        public void DetailRowsShowTheirOwnRowsSum()
        {
            Report report = new Report();
            report.QuietMode = true;
            // Only d2's value is replaced. In a detail row, Sum covers just that row, so the
            // output must match the plain table exactly.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("<Value>=Fields!Amount.Value</Value>", "<Value>=Sum(Fields!Amount.Value)</Value>"))), null, Sales(0));

            Assert.Equal(new[] { "Region", "Amount", "North", "10", "North", "2.5", "Sum North", "12.50", "South", "5", "Sum South", "5.00" },
                Texts(report.Evaluate().BodyContainer));
        }

        [Fact]
        public void MatrixOfTheDesignersReportPreviewsItsCells()
        {
            string matrix = @"<Matrix Name='matrix1'><DataSetName>Sales</DataSetName><Top>0in</Top><Left>4in</Left>
      <ColumnGroupings><ColumnGrouping><Height>0.25in</Height><DynamicColumns><Grouping Name='byArea'><GroupExpressions><GroupExpression>=Fields!Area.Value</GroupExpression></GroupExpressions></Grouping>
        <ReportItems><Textbox Name='m1'><Value>=Fields!Area.Value</Value></Textbox></ReportItems></DynamicColumns></ColumnGrouping></ColumnGroupings>
      <RowGroupings><RowGrouping><Width>1in</Width><StaticRows><StaticRow><ReportItems><Textbox Name='m2'><Value>Amount</Value></Textbox></ReportItems></StaticRow></StaticRows></RowGrouping></RowGroupings>
      <MatrixColumns><MatrixColumn><Width>1in</Width></MatrixColumn></MatrixColumns>
      <MatrixRows><MatrixRow><Height>0.25in</Height><MatrixCells><MatrixCell><ReportItems><Textbox Name='m3'><Value>=Sum(Fields!Amount.Value)</Value></Textbox></ReportItems></MatrixCell></MatrixCells></MatrixRow></MatrixRows>
    </Matrix>";
            CyraVex.Designer.RDLReport.ReportDocumentLayout document = new CyraVex.Designer.RDLReport.ReportDocumentLayout(null);
            // Singleline lets .* span lines, so the whole Chart element, which runs over several
            // lines of Rdl, is replaced by the matrix.
            document.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(Regex.Replace(string.Format(Rdl, "", "11in"), "<Chart .*</Chart>", matrix, RegexOptions.Singleline))));
            // What the preview (RDLPreview.Start) gives the engine.
            MemoryStream buffer = new MemoryStream();
            document.Serialize(buffer, false);
            // The stream is rewound so Load reads from the start of what Serialize wrote.
            buffer.Position = 0;
            Report report = new Report();
            report.QuietMode = true;
            report.Load(buffer, null, Sales(0));

            // Skip(12) passes over the table's twelve texts, the same twelve as in the first test.
            // The matrix then gives column headers North and South, the row header Amount, and the
            // sums 12.5 and 5 with no format.
            Assert.Equal(new[] { "North", "South", "Amount", "12.5", "5" }, Texts(report.Evaluate().BodyContainer).Skip(12));
        }

        [Fact]
        public void DataSetFilterDropsTheRowsItExcludes()
        {
            // This filter keeps rows whose Amount is greater than 4.
            string filter = "<Filters><Filter><FilterExpression>=Fields!Amount.Value</FilterExpression><Operator>GreaterThan</Operator><FilterValues><FilterValue>=4</FilterValue></FilterValues></Filter></Filters>";

            List<string> texts = Texts(Load(Sales(0), filter).Evaluate().BodyContainer);

            // North 2.5 is dropped, so the North footer becomes 10.00: the sum of the one
            // remaining North row.
            Assert.DoesNotContain("2.5", texts);
            Assert.Contains("10.00", texts);
        }

        [Fact]
        public void LikeFilterMatchesTheWholeValueOnly()
        {
            string filter = "<Filters><Filter><FilterExpression>=Fields!Area.Value</FilterExpression><Operator>Like</Operator><FilterValues><FilterValue>{0}</FilterValue></FilterValues></Filter></Filters>";

            // ort matches only part of North and none of South, so no row is kept.
            Assert.DoesNotContain("North", Texts(Load(Sales(0), string.Format(filter, "ort")).Evaluate().BodyContainer));
            // N% matches values that start with N, so only the North rows and North footer remain,
            // and no South group is output.
            Assert.Equal(new[] { "Region", "Amount", "North", "10", "North", "2.5", "Sum North", "12.50" },
                Texts(Load(Sales(0), string.Format(filter, "N%")).Evaluate().BodyContainer));
        }

        [Fact]
        public void GroupFooterTogglesOnlyItsOwnGroupsDetails()
        {
            // Detail rows start hidden and are toggled by g1, the group footer's text box.
            string rdl = string.Format(Rdl, "", "11in").Replace("<Details><TableRows>", "<Details><Visibility><Hidden>true</Hidden><ToggleItem>g1</ToggleItem></Visibility><TableRows>");
            Report report = new Report();
            report.QuietMode = true;
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(rdl)), null, Sales(0));
            EvaluatedReport evaluated = report.Evaluate();
            List<TextElement> texts = Elements(evaluated.BodyContainer).OfType<TextElement>().ToList();
            // The first Sum North is the North footer, the toggle for North's detail rows.
            TextElement northToggle = texts.First(t => t.Text == "Sum North");

            northToggle.IsOpen = true;
            // Visibility is read only after SetSizes, which runs after the toggle is opened.
            evaluated.SetSizes();

            // A text counts as shown only when both it and its parent are visible. North's details
            // appear, while South's (South, 5) stay hidden although Sum South shows.
            Assert.Equal(new[] { "Region", "Amount", "North", "10", "North", "2.5", "Sum North", "12.50", "Sum South", "5.00" },
                texts.Where(t => t.IsVisible && t.Parent.IsVisible).Select(t => t.Text));
        }

        [Fact]
        public void CtrlClickOnAToggleThatShowsATextOpensIt()
        {
            // Each row's amount text d2 starts hidden and is toggled by that row's d1.
            string rdl = string.Format(Rdl, "", "11in").Replace("<Textbox Name='d2'>", "<Textbox Name='d2'><Visibility><Hidden>true</Hidden><ToggleItem>d1</ToggleItem></Visibility>");
            Report report = new Report();
            report.QuietMode = true;
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(rdl)), null, Sales(0));
            EvaluatedReport evaluated = report.Evaluate();
            List<TextElement> texts = Elements(evaluated.BodyContainer).OfType<TextElement>().ToList();
            // The first North is d1 of the first detail row, whose d2 shows 10.
            TextElement toggle = texts.First(t => t.Text == "North");

            // What the viewer (PageViewer) does on a Ctrl+click on the toggle.
            toggle.IsOpen = true;
            // Opening the toggle also runs ToggleTree with its new state, followed by SetSizes.
            evaluated.BodyContainer.ToggleTree(toggle, toggle.IsOpen);
            evaluated.SetSizes();

            // 10 is the first row's d2, which must now be visible.
            Assert.True(texts.First(t => t.Text == "10").IsVisible);
        }

        static IEnumerable<Element> Elements(Element element)
        {
            // Yields lazily, parent before children, in the same order as Texts.
            yield return element;
            Container container = element as Container;
            if (container != null)
                foreach (Element child in container.Children)
                    foreach (Element e in Elements(child))
                        yield return e;
        }

        [Fact]
        public void ExpressionThatDoesNotCompileIsReportedWithItsItem()
        {
            Report report = new Report();
            report.QuietMode = true;
            // Removing Sum's closing parenthesis in g2 leaves an expression that cannot compile.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("=Sum(Fields!Amount.Value)</Value></Textbox>", "=Sum(Fields!Amount.Value</Value></Textbox>"))), null, Sales(0));

            // The error text must name g2, the item holding the bad expression.
            Assert.Contains("g2", report.Source);
        }

        [Fact]
        public void FieldOfADimensionColumnWhoseDimensionIsMissingStillCompiles()
        {
            DataSpace dataSpace = Sales(0);
            // Kind refers to a dimension named Kinds, which this data space does not contain.
            dataSpace.AddColumn(dataSpace.Measures[0], new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension) { Name = "Kind", ReferenceName = "Kinds" });
            Report report = new Report();
            report.QuietMode = true;
            // The header text Region is replaced by an expression that reads Kind.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("<Value>Region</Value>", "<Value>=Fields!Kind.Value</Value>"))), null, dataSpace);

            // Loading must still report no errors.
            Assert.Equal(string.Empty, report.Source);
        }

        [Fact]
        public void MinSkipsMissingValues()
        {
            DataSpace dataSpace = Sales(1);
            // Sales(1) adds North 103 at index 3, and that value is then replaced by the
            // missing-value marker. Columns[1] is Amount, the second column added.
            dataSpace.Columns[1].doubleData[3] = doubleType.NULL_DOUBLE;
            Report report = new Report();
            report.QuietMode = true;
            // The footer's Sum in g2 becomes Min.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("=Sum(Fields!Amount.Value)</Value></Textbox>", "=Min(Fields!Amount.Value)</Value></Textbox>"))), null, dataSpace);

            // North's minimum over 10, 2.5 and the missing value must be 2.50, so the missing
            // value is skipped.
            Assert.Contains("2.50", Texts(report.Evaluate().BodyContainer));
        }

        [Fact]
        public void PageBreakItemWithAnXInItsNameLaysOut()
        {
            Report report = new Report();
            report.QuietMode = true;
            // The table is renamed PageIndex_2, each region group starts on a new page, and each
            // group gets a header showing its region.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("<Table Name='table1'>", "<Table Name='PageIndex_2'>").Replace("<Grouping Name='byRegion'>", "<Grouping Name='byRegion'><PageBreakAtStart>true</PageBreakAtStart>")
                .Replace("<Footer>", "<Header><TableRows><TableRow><Height>0.25in</Height><TableCells><TableCell><ReportItems><Textbox Name='gh'><Value>=Fields!Area.Value</Value></Textbox></ReportItems></TableCell></TableCells></TableRow></TableRows></Header><Footer>"))), null, Sales(0));

            // With a break at each group's start, more than one page must result.
            Assert.True(Pages(report).Pages.Count > 1);
        }

        [Fact]
        public void XlsExportLeavesOutAnImageThatDoesNotLoad()
        {
            Report report = new Report();
            report.QuietMode = true;
            // An embedded image named logo is added, but the report defines no embedded images, so
            // it cannot load.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("</ReportItems></Body>", "<Image Name='logo'><Source>Embedded</Source><Value>logo</Value><Top>2in</Top><Left>4in</Left><Width>1in</Width><Height>1in</Height></Image></ReportItems></Body>"))), null, Sales(0));

            ISheet sheet = new HSSFWorkbook(new MemoryStream(new RenderToXls().Render(Pages(report)))).GetSheetAt(0);
            // The sheet's drawing holds exactly one shape; the image that cannot load must add
            // none.
            Assert.Single(((HSSFPatriarch)sheet.DrawingPatriarch).Children);
        }

        [Fact]
        public void ChartWithoutDataSetOrCategoriesRenders()
        {
            Report report = new Report();
            report.QuietMode = true;
            // The chart loses its DataSetName, and its category groupings are removed. No
            // Singleline option is needed because that element sits on one line of Rdl.
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(Regex.Replace(string.Format(Rdl, "", "11in").Replace("<Type>Column</Type><DataSetName>Sales</DataSetName>", "<Type>Column</Type>"), @"<CategoryGroupings>.*</CategoryGroupings>", ""))), null, Sales(0));

            // Rendering must still produce SVG output.
            Assert.Contains("<svg", new RenderToSvg().Render(Pages(report), 0));
        }

        [Fact]
        public void PdfExportDrawsADashedLineAfterASolidOneDashed()
        {
            string lines = "<Line Name='solid'><Top>2.5in</Top><Width>4in</Width><Height>0in</Height><Style><BorderStyle><Default>Solid</Default></BorderStyle></Style></Line>"
                + "<Line Name='dashed'><Top>2.75in</Top><Width>4in</Width><Height>0in</Height><Style><BorderStyle><Default>Dashed</Default></BorderStyle></Style></Line>";
            Report report = new Report();
            report.QuietMode = true;
            report.Load(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(Rdl, "", "11in").Replace("</ReportItems></Body>", lines + "</ReportItems></Body>"))), null, Sales(0));
            MemoryStream pdf = new MemoryStream();
            // The solid line is drawn before the dashed one, and each is 4in wide.
            new RenderToPdf().Render(Pages(report), pdf);

            // The page's content is the first stream; the dashed line sets a dash array.
            byte[] bytes = pdf.ToArray();
            // ISO-8859-1 maps each byte to one char, so string indexes equal byte offsets in the
            // PDF.
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(bytes);
            Match stream = Regex.Match(raw, @"stream\r?\n");
            // Adding 2 skips the two-byte zlib header, so DeflateStream, which reads raw deflate
            // data, can decode the page content.
            int start = stream.Index + stream.Length + 2;
            MemoryStream content = new MemoryStream();
            new DeflateStream(new MemoryStream(bytes, start, raw.IndexOf("endstream", start, StringComparison.Ordinal) - start), CompressionMode.Decompress).CopyTo(content);
            // The content must set a dash array with phase 0, as in [3 2]0 d, using the PDF d
            // operator.
            Assert.Matches(@"\[\d[\d ]*\]0 d", Encoding.ASCII.GetString(content.ToArray()));
        }

        [Fact]
        public void ExportsHoldTheReportsValues()
        {
            PageSpliter pages = Pages(Load(Sales(0)));

            string csv = Encoding.UTF8.GetString(new RenderToCSV().Render(pages));
            // CSV separates cells with semicolons, so the North 2.5 detail row reads North;2.5.
            Assert.Contains("North;2.5", csv);

            ISheet xls = new HSSFWorkbook(new MemoryStream(new RenderToXls().Render(pages))).GetSheetAt(0);
            ISheet xlsx = new XSSFWorkbook(new MemoryStream(new RenderToXLSX().Render(pages))).GetSheetAt(0);
            foreach (ISheet sheet in new[] { xls, xlsx })
            {
                // GetRow returns null for rows with no cells, so those rows are skipped before the
                // cells are collected.
                List<ICell> cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells).ToList();
                Assert.Contains(cells, c => c.CellType == CellType.String && c.StringCellValue == "Sum South");
                // The North footer's 12.5 must be stored as a number, not as its formatted text
                // 12.50.
                Assert.Contains(cells, c => c.CellType == CellType.Numeric && c.NumericCellValue == 12.5);
            }

            string svg = new RenderToSvg().Render(pages, 0);
            Assert.Contains(">Sum North</tspan>", svg);

            MemoryStream pdf = new MemoryStream();
            new RenderToPdf().Render(pages, pdf);
            // Text in the PDF is glyph codes, so it is read back through the fonts' maps.
            string text = PdfText(pdf.ToArray());
            Assert.Contains("Sum North", text);
            Assert.Contains("12.50", text);
        }

        [Fact]
        public void ViewerPagesForwardAndBack()
        {
            // Sixty extra rows on a 4in page give several pages.
            Report report = Load(Sales(60), pageHeight: "4in");
            using (Form form = new Form())
            {
                CyraVex.Rdl.Viewer.ReportViewer viewer = new CyraVex.Rdl.Viewer.ReportViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                viewer.SetPage(report.PageHeight);
                viewer.SetReport(report);
                WaitForReport(viewer);
                Assert.True(viewer.PageSplitter.Pages.Count > 1);

                // Pages are numbered from 0. Moving forward one page from the first shows page 1,
                // which the toolbar shows as 2 of the total.
                Assert.Equal(1, Page(viewer, 1));
                const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                Assert.Equal("2", ((ToolStripTextBox)typeof(CyraVex.Rdl.Viewer.ReportViewer).GetField("toolPage", flags).GetValue(viewer)).Text);
                Assert.Equal("of " + viewer.PageSplitter.Pages.Count, ((ToolStripLabel)typeof(CyraVex.Rdl.Viewer.ReportViewer).GetField("toolPageLabel", flags).GetValue(viewer)).Text);
                // Moving back one page returns to the first page.
                Assert.Equal(0, Page(viewer, -1));
            }
        }

        /// <summary>Lets the viewer's evaluation (a worker thread) finish and its pages show.</summary>
        internal static void WaitForReport(CyraVex.Rdl.Viewer.ReportViewer viewer)
        {
            // progressControl is private and is non-null while evaluation runs; the loop waits
            // until it is null.
            System.Reflection.FieldInfo progress = typeof(CyraVex.Rdl.Viewer.ReportViewer).GetField("progressControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Up to 200 rounds of 50 ms, about ten seconds. The loop stops once pages exist and
            // the progress control is gone; after 200 rounds it returns without failing.
            for (int i = 0; i < 200 && (viewer.PageSplitter == null || viewer.PageSplitter.Pages.Count == 0 || progress.GetValue(viewer) != null); i++)
            {
                // DoEvents lets the worker's results reach the UI thread, since this loop blocks
                // the message loop otherwise.
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>Moves the viewer by step pages (its toolbar's job); the page it shows then.</summary>
        static int Page(CyraVex.Rdl.Viewer.ReportViewer viewer, int step)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // MovePage is private. It is the same step the toolbar buttons take.
            typeof(CyraVex.Rdl.Viewer.ReportViewer).GetMethod("MovePage", flags).Invoke(viewer, new object[] { step });
            object pageViewer = typeof(CyraVex.Rdl.Viewer.ReportViewer).GetField("viewer", flags).GetValue(viewer);
            // CurrentPage is a non-public property of the inner page viewer, read by reflection.
            return (int)pageViewer.GetType().GetProperty("CurrentPage", flags).GetValue(pageViewer, null);
        }

        [Fact]
        public void DiffViewerShowsTheChangedLinesSideBySide()
        {
            CyraVex.Document.DiffViewer.DocumentDiff diff = new CyraVex.Document.DiffViewer.DocumentDiff();
            // The two formulas differ only in line b: b = 2 against b = 22.
            diff.AddMultiLineDifference("Measure", "Sales", "Measure", "Sales", "Formula", "a = 1\nb = 2\nc = 3", "a = 1\nb = 22\nc = 3");

            // Show opens a new form, which is taken below as the last form in OpenForms.
            diff.Show(new[] { "A", "first", "B", "second" }, false);

            Form form = Application.OpenForms.Cast<Form>().Last();
            try
            {
                // The new form's first control must be a ReportViewer, or the cast throws.
                CyraVex.Rdl.Viewer.ReportViewer viewer = (CyraVex.Rdl.Viewer.ReportViewer)form.Controls[0];
                WaitForReport(viewer);
                string csv = Encoding.UTF8.GetString(new RenderToCSV().Render(viewer.PageSplitter));
                // The CSV row for the change holds the property name and both versions of the
                // changed line.
                Assert.Contains("Formula;b = 2;b = 22", csv);
            }
            finally
            {
                // Closing and disposing in finally keeps the form from staying open when an
                // assertion fails.
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// The text a PDF shows: its (deflated) content streams' hex strings read through the
        /// fonts' ToUnicode maps (bfrange).
        /// </summary>
        static string PdfText(byte[] pdf)
        {
            // ISO-8859-1 keeps one char per byte, so match indexes can slice the byte array
            // directly.
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            List<string> streams = new List<string>();
            // RightToLeft searches from the end of the file toward the start, so the streams are
            // collected in reverse file order.
            foreach (Match m in Regex.Matches(raw, @"(/FlateDecode)?[^>]*>>\s*stream\r?\n", RegexOptions.RightToLeft))
            {
                int start = m.Index + m.Length;
                int end = raw.IndexOf("endstream", start, StringComparison.Ordinal);
                byte[] data = pdf.Skip(start).Take(end - start).ToArray();
                // /FlateDecode is searched for only between the nearest preceding obj and the
                // stream start, so only this stream's own dictionary decides whether it is
                // inflated.
                if (raw.LastIndexOf("/FlateDecode", start, start - raw.LastIndexOf("obj", start, StringComparison.Ordinal), StringComparison.Ordinal) >= 0)
                {
                    MemoryStream inflated = new MemoryStream();
                    // The first two bytes, the zlib header, are skipped because DeflateStream
                    // reads raw deflate data.
                    new DeflateStream(new MemoryStream(data, 2, data.Length - 2), CompressionMode.Decompress).CopyTo(inflated);
                    data = inflated.ToArray();
                }
                streams.Add(Encoding.GetEncoding("ISO-8859-1").GetString(data));
            }
            Dictionary<string, char> map = new Dictionary<string, char>();
            foreach (string s in streams.Where(s => s.Contains("beginbfrange")))
                foreach (Match m in Regex.Matches(s, @"<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>"))
                    for (int g = Convert.ToInt32(m.Groups[1].Value, 16); g <= Convert.ToInt32(m.Groups[2].Value, 16); g++)
                        map[g.ToString("X4")] = (char)(Convert.ToInt32(m.Groups[3].Value, 16) + g - Convert.ToInt32(m.Groups[1].Value, 16));
            StringBuilder text = new StringBuilder();
            // Content streams are those without a bfrange, and their Tj hex strings are the shown
            // glyph codes.
            foreach (string s in streams.Where(s => !s.Contains("beginbfrange")))
                foreach (Match m in Regex.Matches(s, @"<([0-9A-Fa-f]+)>\s*Tj"))
                {
                    // Each glyph code is four hex digits. Trailing digits that do not make up a
                    // whole code are ignored.
                    for (int i = 0; i + 4 <= m.Groups[1].Value.Length; i += 4)
                    {
                        char c;
                        // Codes are upper-cased to match the map keys, which were written with X4.
                        if (map.TryGetValue(m.Groups[1].Value.Substring(i, 4).ToUpperInvariant(), out c))
                            text.Append(c);
                    }
                    // Each shown string ends with a newline, so separate Tj runs do not merge.
                    text.Append('\n');
                }
            return text.ToString();
        }
    }
}
