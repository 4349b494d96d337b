/*
 * Represents a whole RDL 2005 report definition (page geometry, grid settings, header, body,
 * footer, data sources, data sets, code and parameters) and converts it to and from XML.
 * StaticLoadFromXML, reached from LoadFromStream and LoadFromFile, builds a Report from the root
 * element. It then calls SynchronizeReportSizes so the bands share the report width and the report
 * height becomes their sum. SerializeAsTag writes the element tree, Serialize(XmlWriter) wraps it
 * in a declaration and closes the writer, and GenerateXML, GenerateRawXML, Serialize(Stream) and
 * GenerateReport pick the output target. FillControl renders the generated XML in a ReportViewer
 * after loading SQL data for each data set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.IO;
using System.Data;
using System.Data.SqlClient;

using Microsoft.Reporting.WinForms;

using CyraVex.Designer.Controls.Unit;


namespace CyraVex.Document.Template.RDLReport.RDL2005
{

    /// <summary>
    /// Report
    /// </summary>
    public class Report : ReportItem
    {
        /// <summary>
        /// Local name of the root element. The loaders search for it and return null for any other
        /// node.
        /// </summary>
        internal const string XmlName = "Report";

        // default values
        internal const float DefaultMargin = 1;
        /// <summary>
        /// Together with DefaultMargin, these seed the page size and margin fields below;
        /// StaticLoadFromXML overwrites each one whose element is present.
        /// </summary>
        internal const float DefaultPageWidth = 21;
        internal const float DefaultPageHeight = 29.7f;
        public const float DefaultGridSpacing = 10f;

        // instance fields
        private DataTable dataTable;
        /// <summary>
        /// Treated as set only when greater than zero: SerializeAsTag omits AutoRefresh for 0 or
        /// negative values.
        /// </summary>
        private int autoRefresh;
        private string description;
        private string author;
        private DataSourceCollection dataSources;
        private DataSetCollection dataSets;
        /// <summary>
        /// Starts as an empty list, so no CodeModules element is written until a module is added.
        /// </summary>
        private List<string> codeModules = new List<string>();
        private string code;
        private Body body;
        /// <summary>
        /// reportParameters, pageHeader, pageFooter and embeddedImages start null and are written
        /// only when set. Body, DataSources and DataSets are created by the constructor and written
        /// without a check.
        /// </summary>
        private ReportParameterCollection reportParameters;
        private PageHeader pageHeader;
        private PageFooter pageFooter;
        private EmbeddedImageCollection embeddedImages;
        private Unit pageHeight = new Unit(DefaultPageHeight);
        private Unit pageWidth = new Unit(DefaultPageWidth);
        /// <summary>
        /// Interactive sizes start at zero but are still written on every serialisation.
        /// </summary>
        private Unit interactiveHeight = new Unit(0f);
        private Unit interactiveWidth = new Unit(0f);
        private Unit leftMargin = new Unit(DefaultMargin);
        private Unit rightMargin = new Unit(DefaultMargin);
        private Unit topMargin = new Unit(DefaultMargin);
        private Unit bottomMargin = new Unit(DefaultMargin);
        private Unit gridSpacing = new Unit(DefaultGridSpacing);
        private bool drawGrid = true;
        private bool snapToGrid = true;

        #region Public Properties

        public int AutoRefresh
        {
            get { return autoRefresh; }
            set { autoRefresh = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        public DataSourceCollection DataSources
        {
            get { return dataSources; }
            set { dataSources = value; }
        }

        public DataSetCollection DataSets
        {
            get { return dataSets; }
            set { dataSets = value; }
        }

        public List<string> CodeModules
        {
            get { return codeModules; }
            set { codeModules = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public Body Body
        {
            get { return body; }
            set { body = value; }
        }

        public ReportParameterCollection ReportParameters
        {
            get { return reportParameters; }
            set { reportParameters = value; }
        }

        public PageHeader PageHeader
        {
            get { return pageHeader; }
            set { pageHeader = value; }
        }

        public PageFooter PageFooter
        {
            get { return pageFooter; }
            set { pageFooter = value; }
        }

        public Unit PageHeight
        {
            get { return pageHeight; }
            set { pageHeight = value; }
        }

        public Unit PageWidth
        {
            get { return pageWidth; }
            set { pageWidth = value; }
        }

        public Unit InteractiveHeight
        {
            get { return interactiveHeight; }
            set { interactiveHeight = value; }
        }

        public Unit InteractiveWidth
        {
            get { return interactiveWidth; }
            set { interactiveWidth = value; }
        }

        public Unit LeftMargin
        {
            get { return leftMargin; }
            set { leftMargin = value; }
        }

        public Unit RightMargin
        {
            get { return rightMargin; }
            set { rightMargin = value; }
        }

        public Unit TopMargin
        {
            get { return topMargin; }
            set { topMargin = value; }
        }

        public Unit BottomMargin
        {
            get { return bottomMargin; }
            set { bottomMargin = value; }
        }

        public EmbeddedImageCollection EmbeddedImages
        {
            get { return embeddedImages; }
            set { embeddedImages = value; }
        }

        public Unit GridSpacing
        {
            get { return gridSpacing; }
            set { gridSpacing = value; }
        }

        public bool DrawGrid
        {
            get { return drawGrid; }
            set { drawGrid = value; }
        }

        public bool SnapToGrid
        {
            get { return snapToGrid; }
            set { snapToGrid = value; }
        }

        #endregion Public Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Report"/> class.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public Report(Unit width, Unit height)
        {
            // Creating the two collections and the Body here lets the loaders and SerializeAsTag
            // use them without null checks. The header, footer, parameters and images stay null
            // until assigned.
            this.Width = width;
            this.Height = height;

            this.DataSources = new DataSourceCollection();
            this.DataSets = new DataSetCollection();
            this.Body = new Body(height, width);
        }

        #region Public Methods

        /// <summary>
        /// Serializes as tag.
        /// </summary>
        /// <param name="writer">Writer.</param>
		public void SerializeAsTag(XmlWriter writer)
		{
            
			writer.WriteStartElement(XmlName, "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");
            // Binds the rd prefix to the report designer namespace on the root element.
            writer.WriteAttributeString("xmlns", "rd", null, "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner");

            if (!string.IsNullOrEmpty(this.Author))
            {
                writer.WriteElementString("Author", this.Author);
            }
            if (!string.IsNullOrEmpty(this.Description))
            {
                writer.WriteElementString("Description", this.Description);
            }
            // Language is stored on the inherited Style rather than in its own field, so without a
            // Style nothing is written. StaticLoadFromXML creates a Style when it meets a Language
            // element.
            if (this.Style != null && !string.IsNullOrEmpty(this.Style.Language))
            {
                writer.WriteElementString("Language", this.Style.Language);
            }
            if (this.autoRefresh > 0)
            {
                writer.WriteElementString("AutoRefresh", this.AutoRefresh.ToString());
            }
            
            // Embedded images
            if (this.embeddedImages != null)
                {
                this.embeddedImages.Write(writer);
                }
                
            // Margins, page size, interactive size and Width are always written, formatted with
            // the invariant culture. Height is not written; after loading, SynchronizeReportSizes
            // recomputes it from the bands.
            writer.WriteElementString("BottomMargin", this.BottomMargin.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("LeftMargin", this.LeftMargin.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("RightMargin", this.RightMargin.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("TopMargin", this.TopMargin.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("PageWidth", this.PageWidth.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("PageHeight", this.PageHeight.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("InteractiveWidth", this.InteractiveWidth.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("InteractiveHeight", this.InteractiveHeight.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("Width", this.Width.ToStringType(CultureInfo.InvariantCulture));

            writer.WriteElementString("GridSpacing", "rd", this.GridSpacing.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("DrawGrid", "rd", this.DrawGrid ? "True": "False");
            writer.WriteElementString("SnapToGrid", "rd", this.SnapToGrid ? "True" : "False");

            // Sections follow a fixed order: header, body, footer, data sources, data sets, code
            // modules, code, then parameters. Body, DataSources and DataSets have no null check
            // here, so they must be set.
            if (this.PageHeader != null)
            {
                this.PageHeader.Write(writer);
            }

            this.Body.Write(writer);

            if (this.PageFooter != null)
            {
                this.PageFooter.Write(writer);
            }

            this.DataSources.Write(writer);
            this.DataSets.Write(writer);

            // Each module string becomes one CodeModule child; a null or empty list writes
            // nothing.
            if (this.CodeModules != null && this.CodeModules.Count > 0)
            {
                writer.WriteStartElement("CodeModules");
                foreach (string codeModule in this.CodeModules)
                {
                    writer.WriteElementString("CodeModule", codeModule);
                }
                writer.WriteEndElement();
            }

            if (!string.IsNullOrEmpty(this.Code))
            {
                writer.WriteElementString("Code", this.Code);
            }

            if (this.ReportParameters != null)
            {
                this.ReportParameters.Write(writer);
            }

            writer.WriteEndElement();
		}

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        private void Serialize(XmlWriter writer)
        {
            // The XML declaration is written as a processing instruction. WriteEndDocument then
            // closes any element still open, and Close flushes the output, so the writer cannot be
            // reused afterwards.
            writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
            SerializeAsTag(writer);
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Loads from stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public static Report LoadFromStream(Stream stream)
        {
            // XmlDocument.Load throws an XmlException on malformed input instead of returning
            // null.
            XmlDocument doc = new XmlDocument();
            
            doc.Load(stream);

			// GetElementsByTagName searches the whole document in order, so the first element
			// named Report is used. With none, the method returns null.
			XmlNodeList lst = doc.GetElementsByTagName(XmlName);
            if (lst != null && lst.Count > 0)
            {
                return StaticLoadFromXML(lst[0]);
            }

            return null;
        }

        /// <summary>
        /// Statics the load from XML.
        /// </summary>
        /// <param name="node">Node.</param>
        public static Report StaticLoadFromXML(XmlNode node)
        {
            // A node with another name returns null rather than throwing.
            if (node == null || node.Name != XmlName) 
            {
                return null;
            }

            // The 400 by 400 starting size is provisional. Width stays 400 only when no Width
            // element exists, and SynchronizeReportSizes always replaces Height at the end.
            Report report = new Report(new Unit(400), new Unit(400));

            // Children are matched by name and unknown ones are ignored. A repeated element
            // overwrites the earlier value, except Body and DataSets, which load into the objects
            // the constructor created.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Author")
                {
                    report.Author = child.InnerText;
                }
                else if (child.Name == "Description")
                {
                    report.Description = child.InnerText;
                }
                else if (child.Name == "Language")
                {
                    if (report.Style == null)
                    {
                        report.Style = new Style();
                    }
                    report.Style.Language = child.InnerText;
                }
                else if (child.Name == "AutoRefresh")
                {
                    if (!string.IsNullOrEmpty(child.InnerText))
                    {
                        // Empty text keeps 0, while non-numeric text makes Convert.ToInt32 throw a
                        // FormatException.
                        report.AutoRefresh = Convert.ToInt32(child.InnerText);
                    }
                }
                else if (child.Name == "EmbeddedImages")
                {
                    // Assigns the field directly, replacing any collection from an earlier
                    // EmbeddedImages element.
                    report.embeddedImages = new EmbeddedImageCollection(child);
                }
                else if (child.Name == "BottomMargin")
                {
                    // Every length goes through Unit.Parse with the invariant culture, matching
                    // the format SerializeAsTag writes.
                    report.BottomMargin = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "LeftMargin")
                {
                    report.LeftMargin = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "RightMargin")
                {
                    report.RightMargin = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "TopMargin")
                {
                    report.TopMargin = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "PageWidth")
                {
                    report.PageWidth = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "PageHeight")
                {
                    report.PageHeight = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "InteractiveWidth")
                {
                    report.InteractiveWidth = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "InteractiveHeight")
                {
                    report.InteractiveHeight = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "Width")
                {
                    report.Width = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.NamespaceURI == "rd" && child.Name == "DrawGrid")
                {
                    report.DrawGrid = (child.InnerText == "True" ? true : false);
                }
                else if (child.NamespaceURI == "rd" && child.Name == "SnapToGrid")
                {
                    report.SnapToGrid = (child.InnerText == "True" ? true : false);
                }
                else if (child.NamespaceURI == "rd" && child.Name == "GridSpacing")
                {
                    report.GridSpacing = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == PageHeader.XmlName)
                {
                    report.PageHeader = new PageHeader(child);
                }
                else if (child.Name == "Body")
                {
                    // Loads into the Body the constructor built instead of creating a new one.
                    report.Body.LoadFromXML(child);
                }
                else if (child.Name == PageFooter.XmlName)
                {
                    report.PageFooter = new PageFooter(child);
                }
                else if (child.Name == "DataSources")
                {
                    // DataSources is replaced by a new collection, whereas DataSets below is
                    // loaded into the existing one.
                    report.DataSources = new DataSourceCollection(child);
                }
                else if (child.Name == "DataSets")
                {
                    report.DataSets.LoadFromXML(child);
                }
                else if (child.Name == "CodeModules")
                {
                    // A CodeModules element replaces the whole list: the list is cleared or
                    // created first, and only CodeModule children are added.
                    if (report.CodeModules == null)
                    {
                        report.CodeModules = new List<string>();
                    }
                    else
                    {
                        report.CodeModules.Clear();
                    }

                    foreach (XmlNode codeModule in child.ChildNodes)
                    {
                        if (codeModule.Name == "CodeModule")
                        {
                            report.CodeModules.Add(codeModule.InnerText);
                        }
                    }
                }
                else if (child.Name == "Code")
                {
                    report.Code = child.InnerText;
                }
                else if (child.Name == "ReportParameters")
                {
                    report.ReportParameters = new ReportParameterCollection(child);
                }
            }

            // Runs after every child has been read, so the widths it copies and the heights it
            // adds are the loaded ones.
            report.SynchronizeReportSizes();

            return report;
        }

        /// <summary>
        /// Loads from file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static Report LoadFromFile(string fileName)
        {
            // Same search as LoadFromStream, but reading from a file path; Load throws if the file
            // is missing or malformed.
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

			XmlNodeList lst = doc.GetElementsByTagName(XmlName);
            if (lst != null && lst.Count > 0)
            {
                return StaticLoadFromXML(lst[0]);
            }

            return null;
        }

        /// <summary>
        /// Generates the XML.
        /// </summary>
        public string GenerateXML()
        {
            // The XmlWriter writes into a StringBuilder, so the result is an in-memory string even
            // though the declaration says utf-8. FillControl turns it into UTF-8 bytes before
            // loading.
            StringBuilder bld = new StringBuilder();
            
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            settings.Encoding = Encoding.UTF8;

            // Returns null only when no writer can be created.
            XmlWriter writer = XmlWriter.Create(bld, settings);

            if (writer == null)
            {
                return null;
            }

            this.Serialize(writer);
            writer.Close();
            return bld.ToString();
        }

        /// <summary>
        /// Generates the raw XML.
        /// </summary>
        public string GenerateRawXML()
        {
            // Same content as GenerateXML but without indentation or line breaks, giving a compact
            // string.
            StringBuilder bld = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.NewLineOnAttributes = false;
            settings.Encoding = Encoding.UTF8;

            XmlWriter writer = XmlWriter.Create(bld, settings);

            if (writer == null)
            {
                return null;
            }

            this.Serialize(writer);
            writer.Close();
            return bld.ToString();
        }

        /// <summary>
        /// Serializes the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
		public void Serialize(Stream stream)
		{
            // A null or non-writable stream is ignored without an error.
            if(stream == null || !stream.CanWrite)
            {
                return;
            }

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.NewLineOnAttributes = true;
            settings.Encoding = Encoding.UTF8;

			// The stream stays with the caller: Serialize closes only the writer, and CloseOutput
			// keeps its default of false, so the stream is not closed.
			XmlWriter writer = XmlWriter.Create(stream, settings);

			if (writer == null)
			{
				return;
			}

			this.Serialize(writer);
		}

        /// <summary>
        /// Synchronizes the report sizes.
        /// </summary>
        public void SynchronizeReportSizes()
        {
            // Starts from zero in the report's current unit type and adds the height of each band
            // that is present, copying the report Width into each. For example, a header of 2, a
            // body of 10 and no footer give a report Height of 12; null bands add nothing.
            Unit height = new Unit(0, this.Height.Type);
            if (this.PageHeader != null)
            {
                this.PageHeader.Width = this.Width;
                height += this.PageHeader.Height;
            }
            if (this.Body != null)
            {
                this.Body.Width = this.Width;
                height += this.Body.Height;
            }
            if (this.PageFooter != null)
            {
                this.PageFooter.Width = this.Width;
                height += this.PageFooter.Height;
            }
            this.Height = height;
        }

        /// <summary>
        /// Generates the report.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void GenerateReport(string fileName)
        {
            // Writes the indented XML to fileName, replacing any existing file; a StreamWriter
            // created with Encoding.UTF8 also writes a byte-order mark.
            string report = this.GenerateXML();
            StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8);
            if (writer != null)
            {
                writer.Write(report);
                writer.Close();
            }
        }

        /// <summary>
        /// Fills the control.
        /// </summary>
        /// <param name="reportViewer">The report viewer.</param>
        public void FillControl(ReportViewer reportViewer)
        {
            if (reportViewer == null)
            {
                return;
            }

            string report = this.GenerateXML();

            if (report != null)
            {
                // Clear and Reset come first so that data sources and the definition from an
                // earlier report are dropped. The new data sources are then added before
                // LoadReportDefinition, and RefreshReport renders the result.
                reportViewer.Clear();
                reportViewer.Reset();

                ParseDataSources(reportViewer);

                // The XML string is turned back into UTF-8 bytes to match its declaration.
                reportViewer.LocalReport.LoadReportDefinition(new MemoryStream(Encoding.UTF8.GetBytes(report)));
                            
                reportViewer.RefreshReport();

            }
        }

		private void ParseDataSources( ReportViewer reportViewer )
        {

            if (reportViewer == null)
            {
                return;
            }

            // Without both collections, no data is loaded into the viewer.
            if (this.DataSources == null ||
                this.DataSets == null)
            {
                return;
            }

#pragma warning disable 168
			foreach( DataSet dataset in this.DataSets )
#pragma warning restore 168
				{
                var name = dataset.Query.DataSourceName;
                // Each data set's query names its data source. A name not found in DataSources
                // throws, which stops FillControl before the definition is loaded.
                var dataSource = this.DataSources.GetByName(dataset.Query.DataSourceName);
				if( dataSource == null )
				{
					throw new Exception( "Incorrect data source name" );
				}
                // Only SQL data sources are filled; data sets using any other provider get no
                // ReportDataSource.
                if (dataSource.ConnectionProperties.DataProvider == DataProviderEn.SQL)
                {
                    // let's get the data
                    SqlConnection conn = new SqlConnection(dataSource.ConnectionString);
                    // SqlDataAdapter.Fill opens the connection when it is closed and closes it
                    // again afterwards, so no explicit Open call is needed.
                    SqlDataAdapter adapter = new SqlDataAdapter();
                    adapter.SelectCommand = new SqlCommand(dataset.Query.CommandText, conn);

                    // A fresh table for each data set. The field ends up holding the last table
                    // filled, while each ReportDataSource keeps its own.
                    dataTable = new DataTable();
                    adapter.Fill(dataTable);

                    // The ReportDataSource is named after the data set, which is how the local
                    // report matches the data to the DataSet element in the definition.
                    ReportDataSource rds = new ReportDataSource(dataset.Name, dataTable);
                    rds.Value = dataTable;
                    reportViewer.LocalReport.DataSources.Add(rds);
                }
			}
        }

		#endregion

	}
}
