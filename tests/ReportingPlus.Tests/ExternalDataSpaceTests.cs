/*
 * Tests ExternalSource reading from each source type, and ExternalDataSpace moving through its
 * file formats. AddSpace puts one source into a measure space named "Sales" and adds that space to
 * the data space. TempFile makes a uniquely named temp file and writes UTF-8 text into it when
 * given some. A source is either loaded with Update, which fills the parent space's fields, and
 * then taken through GetDataSpace, or read directly through GetData. In the failing cases below,
 * GetData returns null and leaves the message in SourceError.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Xml;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using Xunit;

namespace ReportingPlus.Tests
{
    public class ExternalDataSpaceTests
    {
        // UTF-8, first row names the columns, ';' separates, no qualifier, no date format, '.' decimals
        const string CSV_DEFINITION = "1\t0\t2\t0\t\t.";

        static ExternalSource AddSpace(ExternalDataSpace eds, ExternalSource.SourceType type, string connection, string definition)
        {
            ExternalMeasureSpace space = new ExternalMeasureSpace { Name = "Sales" };
            ExternalSource source = new ExternalSource { Type = type, SourceConnection = connection, SourceDefinition = definition };
            space.Add(source);
            eds.Add(space);
            return source;
        }

        static string TempFile(string extension, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            // Encoding.UTF8 writes a byte-order mark ahead of the text, so the CSV sources here
            // start with one; with null text no file is made, and the caller creates it.
            if (text != null)
                File.WriteAllText(path, text, Encoding.UTF8);
            return path;
        }

        [Fact]
        public void CsvSourceGivesItsFieldsAndTheModelItsRows()
        {
            string csv = TempFile(".csv", "Region;Amount\nNorth;10.5\nSouth;4\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.Path, csv, CSV_DEFINITION);

            source.Update();
            // The two header names, Region and Amount, give two fields.
            Assert.Equal(2, source.Parent.Fields.Count);
            DataSpace data = eds.GetDataSpace();

            Assert.Equal(1, data.LoadedMeasures);
            // The header line is not counted as a row: three lines give two loaded rows.
            Assert.Equal(2, data.Measures[0].LoadedRows);
        }

        [Fact]
        public void SqlSourceReadsSqliteThroughTheProviderNamedInItsConnection()
        {
            string db = TempFile(".db", null);
            // The SQLite file is filled here directly with Microsoft.Data.Sqlite, so the source
            // reads data written outside it.
            using (var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "CREATE TABLE Sales (Region TEXT, Amount REAL); INSERT INTO Sales VALUES ('North', 10.5), ('South', 4);";
                cmd.ExecuteNonQuery();
            }
            ExternalDataSpace eds = new ExternalDataSpace();
            // The connection text names an assembly and a connection class ahead of the Data
            // Source part, and the source must read through that class even though its type is
            // OLEDB.
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.OLEDB,
                "Assembly=Microsoft.Data.Sqlite;SqliteConnection;Data Source=" + db, "SELECT Region, Amount FROM Sales ORDER BY Region");

            DbDataReader reader = source.GetData(CommandBehavior.Default);

            Assert.NotNull(reader);
            Assert.True(reader.Read());
            // ORDER BY Region makes North the first row.
            Assert.Equal("North", reader.GetString(0));
            source.Close();
        }

        [Fact]
        public void ExcelSourceReadsTheNamedSheet()
        {
            string xlsx = TempFile(".xlsx", null);
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("Data");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Amount");
            sheet.CreateRow(1).CreateCell(0).SetCellValue(7);
            using (FileStream file = File.Create(xlsx))
                book.Write(file);
            ExternalDataSpace eds = new ExternalDataSpace();
            // The definition names the sheet "Data", and the sheet's first row comes back as the
            // column names.
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.Excel, xlsx, "Data\t0");

            DbDataReader reader = source.GetData(CommandBehavior.Default);

            Assert.Equal("Amount", reader.GetName(0));
            Assert.True(reader.Read());
            // The numeric cell comes back as a double, 7.0.
            Assert.Equal(7.0, reader.GetValue(0));
        }

        [Fact]
        public void ExcelNumberColumnIsANumberField()
        {
            string xlsx = TempFile(".xlsx", null);
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("Data");
            var head = sheet.CreateRow(0);
            head.CreateCell(0).SetCellValue("Product");
            head.CreateCell(1).SetCellValue("Stock");
            var row = sheet.CreateRow(1);
            row.CreateCell(0).SetCellValue("Apple");
            row.CreateCell(1).SetCellValue(40);
            using (FileStream file = File.Create(xlsx))
                book.Write(file);
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.Excel, xlsx, "Data\t0");

            // Update types the fields from the sheet's cells: the numeric Stock column becomes a
            // Number field and the text Product column a String field.
            source.Update();

            Assert.Equal(ColumnBase.ExternalTypeEnum.Number, source.Parent.Fields.FindByColumnName("Stock").Type);
            Assert.Equal(ColumnBase.ExternalTypeEnum.String, source.Parent.Fields.FindByColumnName("Product").Type);
        }

        [Fact]
        public void OleDbSourceWithAnEmptyConnectionReportsItsErrorAndTheProcessGoesOn()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.OLEDB, "", "SELECT 1");

            // With an empty connection string, GetData returns null instead of throwing and keeps
            // the error in SourceError.
            Assert.Null(source.GetData(CommandBehavior.Default));
            Assert.False(string.IsNullOrEmpty(source.SourceError));
            // Mono's OleDbConnection, once made, throws again in its finalizer and ends the process.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void SapSourceFailsAsWithNoServerAndKeepsTheMessage()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.SAP, "sap-host;00;PRD;100;EN;user;pw", "MARA\tMATNR");

            // No server answers for this connection, and GetData reports that as null plus a
            // message rather than as an exception.
            Assert.Null(source.GetData(CommandBehavior.Default));
            Assert.False(string.IsNullOrEmpty(source.SourceError));
        }

        [Fact]
        public void WebSourceReadsAnXmlReplyWithoutAnArea()
        {
            ExternalSource source = AddSpace(new ExternalDataSpace(), ExternalSource.SourceType.WebService, "", "schemeName,0,a,0");
            // The reply text is placed in Data, and rows are read from it while the connection is
            // left empty.
            source.Data = "<root><item a=\"1\"/><item a=\"2\"/></root>";

            DbDataReader reader = source.GetData(CommandBehavior.Default);
            Assert.True(reader.Read());
            // The first column holds the element name, item, and the next column holds the value
            // of its a attribute, 1.
            Assert.Equal("item", reader.GetString(0));
            Assert.Equal("1", reader.GetString(1));
        }

        [Fact]
        public void WebSourceStopsReadingJsonRowsWhenTheAreaCloses()
        {
            ExternalSource source = AddSpace(new ExternalDataSpace(), ExternalSource.SourceType.WebService, "", "data,name,0");
            source.Data = "{\"data\":[{\"name\":\"North\"}],\"meta\":{\"name\":\"page\"}}";

            DbDataReader reader = source.GetData(CommandBehavior.Default);
            Assert.True(reader.Read());
            Assert.Equal("North", reader.GetString(0));
            // The object under "meta" also has a "name", but reading stops when the "data" array
            // closes, so only North comes back.
            Assert.False(reader.Read());
        }

        [Fact]
        public void OracleSourceFailsAsWithNoServerAndKeepsTheMessage()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.DataBase, "Data Source=(DESCRIPTION=(ADDRESS=(HOST=ora)(PORT=1521)));User Id=u;Password=p;", "SELECT 1 FROM DUAL");

            Assert.Null(source.GetData(CommandBehavior.Default));
            // With no database client present, the message must say so, and the test looks for
            // that text.
            Assert.Contains("No Oracle client", source.SourceError);
        }

        [Fact]
        public void DataSpaceDocumentGivesTheFormattedDocumentsCubeView()
        {
            string csv = TempFile(".csv", "Region;Amount\nNorth;10.5\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            AddSpace(eds, ExternalSource.SourceType.Path, csv, CSV_DEFINITION).Update();
            MemoryStream saved = new MemoryStream();
            // Disposing the XmlTextWriter flushes the XML into the stream before ToArray reads it.
            using (XmlTextWriter xml = new XmlTextWriter(saved, Encoding.UTF8))
                eds.WriteToXml(xml);

            var formatted = new CyraVex.Document.Template.ExternalFormatedDocument.ExternalFormatedDocument(saved.ToArray());
            formatted.Spaces[0].DefaultColumnWidth = 100; // every column shown
            string view = Encoding.UTF8.GetString(formatted.GetView());

            Assert.Contains("<CubeLayout", view);
            Assert.Contains("<CubeColumn", view);
        }

        [Fact]
        public void QuickSaveWritesTheFormattedDocumentOfThePerspective()
        {
            string csv = TempFile(".csv", "Region;Amount\nNorth;10.5\n"), output = TempFile(".egl", null);
            ExternalDataSpace eds = new ExternalDataSpace();
            ExternalSource source = AddSpace(eds, ExternalSource.SourceType.Path, csv, CSV_DEFINITION);
            source.Update();
            eds.Validate();
            ExternalMeasureSpace space = eds.Spaces[0];
            // Validate runs before the ids are read; the perspective refers to fields as "C" plus
            // their id and to the space as "M" plus its id.
            int region = space.Fields.FindByColumnName("Region").Id, amount = space.Fields.FindByColumnName("Amount").Id;
            // Puts region on the vertical axis and amount as the measure, and asks for width 80
            // and the CountNotNull aggregate for amount.
            string perspective = "<CubeLayout><CubeColumn Id=\"C" + amount + "\" Width=\"80\" Aggregate=\"CountNotNull\" />" +
                "<CubeSpace Name=\"M" + space.Id + "\"><Vertical C0=\"C" + region + "\" /><Measure C0=\"C" + amount + "\" /></CubeSpace></CubeLayout>";

            CyraVex.Designer.ExternalDataSpace.ExpandedViewer.SaveEGLFiles(eds, null, null, perspective, output);
            ExternalMeasureSpace saved = new CyraVex.Document.Template.ExternalFormatedDocument.ExternalFormatedDocument(File.ReadAllBytes(output)).Spaces[0];

            // The saved space must group by region alone, and the amount field must hold width 60
            // and aggregation "Count" rather than the perspective's 80 and "CountNotNull"; the
            // source must keep the CSV path.
            Assert.Equal(1, saved.GroupingCount);
            Assert.Equal(region, saved.Levels[0].Id);
            Assert.Equal(60, saved.Fields.FindById(amount).Width);
            Assert.Equal("Count", saved.Fields.FindById(amount).Aggregation);
            Assert.Equal(csv, saved.Sources[0].SourceConnection);
        }

        [Fact]
        public void FormattedDocumentsDictionaryTakesTheValueAttributeAndTheDefaultKey()
        {
            // The entry has only a Key2 attribute, and its item has only Key and Value attributes.
            string doc = "<ExternalFormatedDocument><Dictionaries><Entry Key2=\"Region\"><Item Key=\"N\" Value=\"North\" /></Entry></Dictionaries></ExternalFormatedDocument>";
            var formatted = new CyraVex.Document.Template.ExternalFormatedDocument.ExternalFormatedDocument(Encoding.UTF8.GetBytes(doc));

            // The entry without a first key is found under "ExV", and the item's Value attribute
            // becomes the value for key N.
            ExternalDictionary dictionary = formatted.Dictionaries.GetDictionary("ExV", "Region");
            Assert.Equal("North", dictionary.KeyValues["N"]);
        }

        [Fact]
        public void DocumentKeepsItsSourcesThroughSaveAndOpen()
        {
            ExternalDataSpace eds = new ExternalDataSpace();
            AddSpace(eds, ExternalSource.SourceType.OLEDB, "Assembly=Microsoft.Data.Sqlite;SqliteConnection;Data Source=x.db", "SELECT 1");
            StringWriter text = new StringWriter();
            using (XmlTextWriter xml = new XmlTextWriter(text))
                eds.WriteToXml(xml);

            ExternalDataSpace opened = new ExternalDataSpace();
            opened.ReadFromXml(new XmlTextReader(new StringReader(text.ToString())));

            ExternalSource source = opened.Spaces[0].Sources[0];
            Assert.Equal(ExternalSource.SourceType.OLEDB, source.Type);
            Assert.Equal("Assembly=Microsoft.Data.Sqlite;SqliteConnection;Data Source=x.db", source.SourceConnection);
            // The connection must read back unchanged even though "x.db" does not appear in the
            // written XML, so it is not stored as plain text.
            Assert.DoesNotContain("x.db", text.ToString());
        }

        [Fact]
        public void DimensionKeepsTheDescriptionOfARepeatedIdWithTheSameDescription()
        {
            // N appears twice with the same name, North, and the dimension must keep that
            // description through the repeat.
            string sales = TempFile(".csv", "Region;Amount\nN;10.5\n"), regions = TempFile(".csv", "Code;Name\nN;North\nN;North\nS;South\n");
            ExternalDataSpace eds = new ExternalDataSpace();
            AddSpace(eds, ExternalSource.SourceType.Path, sales, CSV_DEFINITION).Update();
            ExternalDimensionSpace dimension = new ExternalDimensionSpace { Name = "Region", Identity = "Code", Description = "Name" };
            ExternalSource source = new ExternalSource { Type = ExternalSource.SourceType.Path, SourceConnection = regions, SourceDefinition = CSV_DEFINITION };
            dimension.Add(source);
            eds.Add(dimension);
            source.Update();

            DimensionSpace loaded = eds.GetDataSpace().Dimensions[0];

            // IndexOf gives -1 when N is missing, which the next check rules out before the
            // caption is read.
            int row = Array.IndexOf(loaded.IDStr, "N");
            Assert.True(row >= 0);
            Assert.Equal("North", loaded.Caption[row]);
        }

        [Fact]
        public void RenamingAMacroRenamesItInTheSourceDefinition()
        {
            ExternalSource source = new ExternalSource { Type = ExternalSource.SourceType.DataBase, SourceConnection = "Data Source=ora", SourceDefinition = "SELECT * FROM Sales WHERE Year = <<Year>>" };

            // The new name comes first and the old one second: <<Year>> becomes <<FiscalYear>>,
            // and the call returns true.
            Assert.True(source.RefactorMacro("FiscalYear", "Year"));

            Assert.Equal("SELECT * FROM Sales WHERE Year = <<FiscalYear>>", source.SourceDefinition);
        }
    }
}
