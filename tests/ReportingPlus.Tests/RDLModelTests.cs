/*
 * Tests the report definition model. Reports are written to RDL XML and read back, or hand-written
 * fragments are loaded. ReadBack is the shared round trip: GenerateXML in a chosen RDL version,
 * encode the result as UTF-8, then load it with Report.LoadFromStream. The cases cover parameters,
 * text boxes, report items, drillthrough actions, chart axes, embedded images, fields, border
 * styles, writing modes, and splitting a saved document into its definition and data space id.
 * Several tests use the RDL 2005 classes directly to check that version's own reader and writer.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Document.Template.RDLReport;
using Xunit;

namespace ReportingPlus.Tests
{
    public class RDLModelTests
    {
        static Report ReadBack(Report report, RDLVersion.Version version)
        {
            // The generated XML string is encoded as UTF-8 so LoadFromStream can read it as bytes.
            // A loss in either writing or reading shows up in the returned Report.
            return Report.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(report.GenerateXML(version))));
        }

        [Fact]
        public void ParameterThatAllowsBlankButNotNullIsReadBackNotNullable()
        {
            Report report = new Report(new Unit(300), new Unit(200));
            report.ReportParameters = new ReportParameterCollection();
            // This is the case under test: allowing blanks while refusing null must not make the
            // parameter nullable once it is read back.
            report.ReportParameters.Add(new ReportParameter("Region", DataTypeEnum.String) { AllowBlank = true, Nullable = false });

            Assert.False(ReadBack(report, RDLVersion.Version.RDL2008).ReportParameters[0].Nullable);
        }

        [Fact]
        public void TextboxLoadedWithoutValueIsSavedAgain()
        {
            // The text box has no Value element at all. It must still load, and be written again
            // on save.
            Report report = Report.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(
                "<Report><Body><ReportItems><Textbox Name=\"Empty\"><CanGrow>true</CanGrow></Textbox></ReportItems></Body></Report>")));

            // Finding the item by name after the round trip shows the text box was not dropped on
            // save.
            Assert.Equal("Empty", ReadBack(report, RDLVersion.Version.RDL2008).Body.ReportItems[0].Name);
        }

        [Fact]
        public void ReportItemsAreWrittenAndReadBack()
        {
            Report report = new Report(new Unit(300), new Unit(200));
            report.Body.ReportItems.Add(new Textbox("Title", "Sales"));
            report.Body.ReportItems.Add(new Line("Line1"));
            report.Body.ReportItems.Add(new Rectangle("Frame"));

            Report read = ReadBack(report, RDLVersion.Version.RDL2008);

            // Order is checked as well as names, since Assert.Equal compares the arrays element by
            // element.
            Assert.Equal(new[] { "Title", "Line1", "Frame" }, read.Body.ReportItems.ConvertAll(i => i.Name).ToArray());
            // The reader must build a Textbox rather than a more general item, or the cast below
            // would fail.
            Assert.IsType<Textbox>(read.Body.ReportItems[0]);
            Assert.Equal("Sales", ((Textbox)read.Body.ReportItems[0]).Value);
        }

        [Fact]
        public void DrillthroughActionOfRdl2008IsReadBack()
        {
            Report report = new Report(new Unit(300), new Unit(200));
            Textbox textbox = new Textbox("Link", "Details");
            // The action wraps a drillthrough that names its target report.
            textbox.Action = new Action(new Drillthrough("detail-report"));
            report.Body.ReportItems.Add(textbox);

            Report read = ReadBack(report, RDLVersion.Version.RDL2008);

            // Only the target report name is checked after the RDL 2008 round trip.
            Assert.Equal("detail-report", read.Body.ReportItems[0].Action.Drillthrough.ReportName);
        }

        [Fact]
        public void Rdl2005TextboxKeepsItsValueElement()
        {
            Report report = new Report(new Unit(300), new Unit(200));
            report.Body.ReportItems.Add(new Textbox("Title", "=Fields!Amount.Value"));

            // An RDL 2005 text box keeps its expression in a Value element. The assertion checks
            // that exact element text in the XML.
            string xml = report.GenerateXML(RDLVersion.Version.RDL2005);

            Assert.Contains("<Value>=Fields!Amount.Value</Value>", xml);
            // Reading the RDL 2005 output back must give the same expression.
            Assert.Equal("=Fields!Amount.Value", ((Textbox)ReadBack(report, RDLVersion.Version.RDL2005).Body.ReportItems[0]).Value);
        }

        [Fact]
        public void SavedDocumentGivesTheEngineItsDefinitionAndDataSpace()
        {
            // A saved document wraps the Report element and a data space element in one root. The
            // Version attribute on the root names the RDL version.
            string xml = "<CyraVexReport Version=\"RDL2005\"><Report><Width>10cm</Width></Report>" +
                "<CyraVexDataSpace Id=\"4\" IdStr=\"ds-4\" Type=\"6\" Name=\"Sales\"><Data /></CyraVexDataSpace></CyraVexReport>";

            RDLDocument document = new RDLDocument(XmlReader.Create(new StringReader(xml)));

            // RDLDefinition is expected to be the inner Report element as an XML string, without
            // the wrapper and without the data space.
            Assert.Equal("<Report><Width>10cm</Width></Report>", document.RDLDefinition);
            // The data space is identified by its IdStr attribute, not by the numeric Id.
            Assert.Equal("ds-4", document.DataSpaceIdStr);
        }

        [Fact]
        public void ANewChartAxisLeavesOutTheValuesItStartsWith()
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
                new ChartAxis { Name = "Primary" }.Write(writer, RDLVersion.Version.RDL2008);
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml.ToString());

            // None of these elements may be written while the axis still holds its starting
            // values. XmlElement's indexer returns null when no child element has that name.
            foreach (string element in new[] { "Visible", "Margin", "IntervalType", "IntervalOffsetType", "LabelIntervalType", "LabelIntervalOffsetType", "AllowLabelRotation" })
                Assert.Null(document.DocumentElement[element]);
        }

        [Fact]
        public void AnXPngEmbeddedImageIsStoredAsPng()
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(2, 2))
            {
                // CreateEmbeddedImage stores the bitmap as Base64 under the given MIME type.
                // Decoding it gives back the stored bytes.
                byte[] bytes = System.Convert.FromBase64String(EmbeddedImage.CreateEmbeddedImage("Logo", MimeTypeEn.XPNG, image).Base64Image);

                // Every PNG file starts with byte 0x89 followed by the ASCII letters PNG, so these
                // four bytes show the image was encoded as PNG.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4).ToArray());
            }
        }

        [Fact]
        public void AFieldKeepsTheChildrenAfterAnUnknownOne()
        {
            XmlDocument document = new XmlDocument();
            // The rd:UserDefined child belongs to a namespace the field does not read. DataField
            // and TypeName come after it and must still be picked up.
            document.LoadXml("<Field Name=\"Amount\"><rd:UserDefined xmlns:rd=\"urn:rd\">true</rd:UserDefined><DataField>Amount</DataField><TypeName>System.Decimal</TypeName></Field>");

            Field field = new Field(document.DocumentElement);

            // DataFieldOfValue is expected to hold the DataField element's text.
            Assert.Equal("Amount", field.DataFieldOfValue);
            Assert.Equal("System.Decimal", field.TypeName);
        }

        [Fact]
        public void ABorderSideLoadedAsNoneStaysNone()
        {
            // Every side defaults to Solid, except the left side, which is set to None.
            string xml = "<Report><Body><ReportItems><Textbox Name=\"Title\"><Value>Sales</Value><Style><BorderStyle>" +
                "<Default>Solid</Default><Left>None</Left></BorderStyle></Style></Textbox></ReportItems></Body></Report>";

            // The fragment is loaded, then written and read again in RDL 2008, so both the reader
            // and the writer must keep the None.
            Report read = ReadBack(Report.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(xml))), RDLVersion.Version.RDL2008);

            // The left side must report None rather than falling back to the Solid default.
            Assert.Equal(BorderStyleEnum.None, read.Body.ReportItems[0].Style.BorderStyle.GetBorderStyle(LocationEnum.Left));
        }

        [Fact]
        public void Rdl2005RectangleWritesItsToolTipOnce()
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
                new CyraVex.Document.Template.RDLReport.RDL2005.Rectangle("Frame") { ToolTip = "Totals" }.Write(writer);
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml.ToString());

            // This collects the names of every direct child whose text is Totals. The result must
            // be exactly one ToolTip, so a second element carrying the same text would fail the
            // test.
            Assert.Equal(new[] { "ToolTip" }, document.DocumentElement.ChildNodes.Cast<XmlNode>().Where(n => n.InnerText == "Totals").Select(n => n.Name).ToArray());
        }

        [Fact]
        public void Rdl2005ParameterLoadedWithoutHiddenIsShown()
        {
            XmlDocument document = new XmlDocument();
            // The fragment has no Hidden element.
            document.LoadXml("<ReportParameter Name=\"Region\"><DataType>String</DataType><Prompt>Region</Prompt></ReportParameter>");

            // A missing Hidden must be read as false.
            Assert.False(new CyraVex.Document.Template.RDLReport.RDL2005.ReportParameter(document.DocumentElement).Hidden);
        }

        [Fact]
        public void ParameterLoadedWithoutHiddenIsShown()
        {
            // The same missing-Hidden case, loaded through the current model's Report instead of
            // the RDL 2005 class.
            Report report = Report.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(
                "<Report><ReportParameters><ReportParameter Name=\"Region\"><DataType>String</DataType></ReportParameter></ReportParameters></Report>")));

            Assert.False(report.ReportParameters[0].Hidden);
        }

        [Fact]
        public void Rdl2005ParameterKeepsItsNullable()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<ReportParameter Name=\"Region\"><DataType>String</DataType><Nullable>false</Nullable></ReportParameter>");
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
                new CyraVex.Document.Template.RDLReport.RDL2005.ReportParameter(document.DocumentElement).Write(writer);

            // An explicit false must be written, not left out.
            Assert.Contains("<Nullable>false</Nullable>", xml.ToString());
        }

        [Fact]
        public void StyleWritesTheWritingModeSpellingOfEachVersion()
        {
            Report report = new Report(new Unit(300), new Unit(200));
            Textbox textbox = new Textbox("Side", "Sales");
            // TbRl has a different spelling in each version: tb-rl in RDL 2005 and Vertical in RDL
            // 2008.
            textbox.Style.WritingMode = WritingModeEnum.TbRl;
            report.Body.ReportItems.Add(textbox);

            Assert.Contains("<WritingMode>tb-rl</WritingMode>", report.GenerateXML(RDLVersion.Version.RDL2005));
            Assert.Contains("<WritingMode>Vertical</WritingMode>", report.GenerateXML(RDLVersion.Version.RDL2008));
        }
    }
}
