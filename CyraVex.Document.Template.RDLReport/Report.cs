/*
 * Represents a whole RDL report definition: page settings, body, data sources, data sets,
 * parameters, embedded images, code and designer grid options. StaticLoadFromXML, reached through
 * LoadFromFile or LoadFromStream, builds a Report from a Report element and then recomputes its
 * size. SerializeAsTag writes it back in RDL2005 or RDL2008 layout, and GenerateXML,
 * GenerateRawXML, Serialize and GenerateReport wrap that in different outputs. FillControl loads
 * the generated XML into a ReportViewer after filling data tables from SQL data sources. Most page
 * properties forward to the Page object, so Page must be set before they are used.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using CyraVex.Designer.Controls.Unit;
using System.Data;
using Microsoft.Reporting.WinForms;
using System.Globalization;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public class Report : ReportItem
    {
		internal const string XmlName = "Report";
		public const float DefaultGridSpacing = 10.0f;

		const string XML_ELEMENT_PAGE_COLOR = "PageColor";

		const string XML_URL_REPORT_DESIGNER = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";
		new const string XML_CYRAVEX_NAMESPACE = "http://schemas.vendor.example/cyravex/reportdesigner";

        /// <summary>
        /// Receives each table filled in ParseDataSources; after a call it holds the table of the
        /// last SQL data set.
        /// </summary>
        DataTable dataTable;

        /// <summary>
        /// Written only when greater than zero, so zero means no AutoRefresh element.
        /// </summary>
        int autoRefresh = 0;
        string description;
        string author;
        DataSourceCollection dataSources;
        DataSetCollection dataSets;
        List<string> codeModules = new List<string>();
        string code;
        Body body;
        static int seq = 0;
        ReportParameterCollection reportParameters;
        Page page;

        EmbeddedImageCollection embeddedImages;

		#region PROPERTIES
		#region PUBLIC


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
			get { return author;}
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

        /// <summary>
        /// Increments the static counter and returns the new value, so the first read gives 1 and
        /// each later read gives one more. The counter is shared by all Report instances.
        /// </summary>
        internal static int Sequencer
        {
            get { return seq = seq+1; }
        }

        public ReportParameterCollection ReportParameters
        {
            get { return reportParameters; }
            set { reportParameters = value; }
        }

        public Page Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// This and the following page properties read and write through the page field. They throw
        /// a NullReferenceException if Page has been set to null.
        /// </summary>
        public PageHeader PageHeader
        {
            get { return page.PageHeader; }
            set { page.PageHeader = value; }
        }

        public PageFooter PageFooter
        {
            get { return page.PageFooter; }
            set { page.PageFooter = value; }
        }

        public Unit PageHeight
        {
            get { return page.PageHeight; }
            set { page.PageHeight = value; }
        }

        public Unit PageWidth
        {
            get { return page.PageWidth; }
            set { page.PageWidth = value; }
        }

        public Unit InteractiveHeight
        {
            get { return page.InteractiveHeight; }
            set { page.InteractiveHeight = value; }
        }

        public Unit InteractiveWidth
        {
            get { return page.InteractiveWidth; }
            set { page.InteractiveWidth = value; }
        }

        public Unit LeftMargin
        {
            get { return page.LeftMargin; }
            set { page.LeftMargin = value; }
        }

        public Unit RightMargin
        {
            get { return page.RightMargin; }
            set { page.RightMargin = value; }
        }

        public Unit TopMargin
        {
            get { return page.TopMargin; }
            set { page.TopMargin = value; }
        }

        public Unit BottomMargin
        {
            get { return page.BottomMargin; }
            set { page.BottomMargin = value; }
        }

        public EmbeddedImageCollection EmbeddedImages
        {
            get { return embeddedImages; }
            set { embeddedImages = value; }
        }

		#endregion

		#region INTERNAL

		/// <summary>
		/// Grid spacing, grid drawing and snapping are designer settings written under the rd
		/// prefix. The two export scales are percentages where 100 is the default and is not
		/// written.
		/// </summary>
		Unit gridSpacing = new Unit(DefaultGridSpacing);
		public Unit GridSpacing
		{
			get { return gridSpacing; }
			set { gridSpacing = value; }
		}

		bool drawGrid = true;
		public bool DrawGrid
		{
			get { return drawGrid; }
			set { drawGrid = value; }
		}

		int exportScaleHeight = 100;
		public int ExportScaleHeight
		{
			get { return exportScaleHeight; }
			set { exportScaleHeight = value; }
		}

		int exportScaleWidth = 100;
		public int ExportScaleWidth
		{
			get { return exportScaleWidth; }
			set { exportScaleWidth = value; }
		}

		bool snapToGrid = true;
		public bool SnapToGrid
		{
			get { return snapToGrid; }
			set { snapToGrid = value; }
		}
		#endregion
		#endregion

		#region METHODS
		#region PUBLIC
		/// <summary>
		/// Page is created before Body because the Body constructor receives it; Body takes height
		/// before width. Data sources and data sets start empty so serialization can write them
		/// without a null check.
		/// </summary>
		public Report (Unit width, Unit height) 
		{
            Width = width;
            Height = height;

			DataSources = new DataSourceCollection();
			DataSets = new DataSetCollection();
			Page = new Page(); 
            Body = new Body(height, width, Page);
		}

		public void SerializeAsTag(XmlWriter writer)
		{
			SerializeAsTag(writer, RDLVersion.Version.RDL2005);
		}

		public void SerializeAsTag(XmlWriter writer, RDLVersion.Version version)
		{	
            // The report element's default namespace selects the RDL schema, so every unprefixed
            // child element belongs to the chosen version.
            if (version == RDLVersion.Version.RDL2005)
                writer.WriteStartElement(XmlName, RDLVersion.RDL2005);
            else
                writer.WriteStartElement(XmlName, RDLVersion.RDL2008);

			// Declares the rd and cyravex prefixes on the root, so the designer elements written
			// later with those prefixes resolve to these namespaces.
			writer.WriteAttributeString("xmlns", "rd", null, XML_URL_REPORT_DESIGNER);
			writer.WriteAttributeString("xmlns", "cyravex", null, XML_CYRAVEX_NAMESPACE );

			if (!string.IsNullOrEmpty(Author)) {
			    writer.WriteElementString("Author", Author);
			}

			if (!string.IsNullOrEmpty(Description)) {
			    writer.WriteElementString("Description", Description);
			}

			if ( (Style != null) && (!string.IsNullOrEmpty(Style.Language)) ) {
			    writer.WriteElementString("Language", Style.Language);
			}

			if (autoRefresh > 0) {
			    writer.WriteElementString("AutoRefresh", AutoRefresh.ToString());
			}

			if (embeddedImages != null)
				embeddedImages.Write(writer, version);

			if (Style != null) {
                // A background colour with alpha 0 (fully transparent) is treated as unset and not
                // written as PageColor.
                if (Style.BackgroundColor.Color.A != 0)
                    writer.WriteElementString(XML_ELEMENT_PAGE_COLOR, "cyravex", Style.BackgroundColor.ToString() );
			}
            // RDL2005 keeps page size, margins, header and footer directly under Report. For later
            // versions the Page object writes them in its own element.
            if (version == RDLVersion.Version.RDL2005)
			{
				writer.WriteElementString("PageHeight", PageHeight.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("PageWidth", PageWidth.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("InteractiveWidth",InteractiveWidth.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("InteractiveHeight", InteractiveHeight.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("LeftMargin", LeftMargin.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("RightMargin", RightMargin.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("TopMargin", TopMargin.ToStringType(CultureInfo.InvariantCulture));
				writer.WriteElementString("BottomMargin", BottomMargin.ToStringType(CultureInfo.InvariantCulture));

				if (PageHeader != null)
					PageHeader.Write(writer, version);

				if (PageFooter != null)
					PageFooter.Write(writer, version);
			}
			else
				Page.Write(writer, version);

            writer.WriteElementString("Width", Width.ToStringType(CultureInfo.InvariantCulture));

			writer.WriteElementString("GridSpacing", "rd", GridSpacing.ToStringType(CultureInfo.InvariantCulture));
			// Written as "True" or "False" with a capital letter, which is the exact text
			// StaticLoadFromXML compares against.
			writer.WriteElementString("DrawGrid", "rd", DrawGrid ? "True" : "False");
			writer.WriteElementString("SnapToGrid", "rd", SnapToGrid ? "True" : "False");

			if (exportScaleWidth != 100)
				writer.WriteElementString("ExportScaleWidth", "cyravex", exportScaleWidth.ToString());
			if (exportScaleHeight != 100)
				writer.WriteElementString("ExportScaleHeight", "cyravex", exportScaleHeight.ToString());
            // Body, DataSources and DataSets are written without a null check, so they must stay
            // non-null. The constructor sets all three, but a setter can replace them with null.
            Body.Write(writer, version);
            DataSources.Write(writer, version);
            DataSets.Write(writer, version);

            // CodeModules and Code are left out when empty; each module string becomes one
            // CodeModule element.
            if (CodeModules != null && CodeModules.Count > 0)
            {
                writer.WriteStartElement("CodeModules");
                foreach (string module in CodeModules)
                {
                    writer.WriteElementString("CodeModule", module);
                }
                writer.WriteEndElement();
            }
            if (!String.IsNullOrEmpty(Code))
                writer.WriteElementString("Code", Code);

            if (ReportParameters != null)
                ReportParameters.Write(writer, version);

            writer.WriteEndElement();
		}

        public static Report LoadFromStream(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            // With XmlResolver set to null, external references in the document, such as a DTD,
            // are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load(stream);

            // The first element named Report anywhere in the document is used; if there is none,
            // the result is null.
            XmlNodeList reportNodes = doc.GetElementsByTagName(XmlName);

            if (reportNodes != null && reportNodes.Count > 0)
                return StaticLoadFromXML(reportNodes[0]);

            return null;
        }

        public new static Report StaticLoadFromXML(XmlNode node)
        {
			if (node == null || node.Name != XmlName)
				return null;

			// Starts from a 400 by 400 report. Width is replaced if a Width element is present,
			// and Height is always recomputed by SynchronizeReportSizes at the end.
			Report report = new Report(new Unit(400), new Unit(400));

			foreach (XmlNode p in node.ChildNodes) {
			    if (p.Name == "Author") {
			        report.Author = p.InnerText;
			    }
			    else if (p.Name == "Description") {
			        report.Description = p.InnerText;
			    }
			    else if (p.Name == "Language") {
			        // Language is the only element here that creates a Style when none exists.
			        if (report.Style == null) {
			            report.Style = new Style();
			        }
			        report.Style.Language = p.InnerText;
			    }
			    else if (p.Name == "AutoRefresh") {
			        // Empty text keeps 0; non-numeric text makes Convert.ToInt32 throw a
			        // FormatException.
			        if (!string.IsNullOrEmpty(p.InnerText))
			            report.AutoRefresh = Convert.ToInt32(p.InnerText);
			    }
			    else if (p.Name == "EmbeddedImages")
			    {
			        report.embeddedImages = new EmbeddedImageCollection(p);
			    }
			    else if (p.Name == "BottomMargin")
				{
					report.BottomMargin = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "LeftMargin")
				{
					report.LeftMargin = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "RightMargin")
				{
					report.RightMargin = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "TopMargin")
				{
					report.TopMargin = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "PageWidth")
				{
					report.PageWidth = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "PageHeight")
				{
					report.PageHeight = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "InteractiveWidth")
				{
					report.InteractiveWidth = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "InteractiveHeight")
				{
					report.InteractiveHeight = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "Width")
				{
					report.Width = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.NamespaceURI == "rd" && p.Name == "DrawGrid")
				{
					report.DrawGrid = (p.InnerText == "True" ? true : false);
                }
				else if (p.NamespaceURI == "rd" && p.Name == "SnapToGrid")
				{
					report.SnapToGrid = (p.InnerText == "True" ? true : false );
				}
				else if (p.NamespaceURI == "rd" && p.Name == "GridSpacing")
				{
					report.GridSpacing = Unit.Parse(p.InnerText, CultureInfo.InvariantCulture);
				}
				else if (p.Name == "ExportScaleWidth")
				{
					// int.Parse uses the current culture and throws on empty or non-numeric text,
					// unlike AutoRefresh, which skips empty text.
					report.exportScaleWidth = int.Parse(p.InnerText);
				}
				else if (p.Name == "ExportScaleHeight")
				{
					report.exportScaleHeight = int.Parse(p.InnerText);
				}

				else if (p.Name == "PageHeader")
				{
					// PageHeader and PageFooter are stored on the Page object through the
					// forwarding properties, the same object that a Page element is loaded into.
					report.PageHeader = new PageHeader(p);
				}
				else if (p.Name == "Body")
				{
					// Body and DataSets load into the objects made by the constructor.
					// DataSources, header, footer and parameters are replaced by new objects
					// instead.
					report.Body.LoadFromXML(p);
				}
				else if (p.Name == "PageFooter")
				{
					report.PageFooter = new PageFooter(p);
				}
				else if (p.Name == "Page")
				{
					report.Page.LoadFromXML(p);
				}
				else if (p.Name == "DataSources")
				{
					report.DataSources = new DataSourceCollection(p);
				}
				else if (p.Name == "DataSets")
				{
					report.DataSets.LoadFromXML(p);
				}
				else if (p.Name == "CodeModules")
				{
					// Clearing the list means a second CodeModules element replaces the first
					// instead of adding to it.
					if (report.CodeModules == null)
						report.CodeModules = new List<string>();
					else	
						report.CodeModules.Clear();
					foreach (XmlNode codeNode in p.ChildNodes)
					{
						if (codeNode.Name == "CodeModule")
							report.CodeModules.Add(codeNode.InnerText);
					}
				}
				else if (p.Name == "Code")
				{
					report.Code = p.InnerText;
				}
				else if (p.Name == "ReportParameters")
				{
					report.ReportParameters = new ReportParameterCollection(p);
				}
				else if (p.Name == XML_ELEMENT_PAGE_COLOR)
				{
					report.Style.BackgroundColor = new ReportColor(ColorTranslator.FromHtml(p.InnerText));
				}
			}

			// Sets the widths of header, body and footer to the report Width, and makes Height the
			// sum of their heights.
			report.SynchronizeReportSizes();

			return report;
        }

        public void Validate()
        {
            this.Body.CorrectSize();
        }

        public static Report LoadFromFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);

            XmlNodeList reportNodes = doc.GetElementsByTagName(XmlName);

            if (reportNodes != null && reportNodes.Count > 0)
                return StaticLoadFromXML(reportNodes[0]);

            return null;
        }

        public string GenerateXML()
        {
            return GenerateXML(RDLVersion.Version.RDL2005);
        }

        /// <summary>
        /// Writes indented XML, with each attribute on its own line, into a StringBuilder. Because
        /// the private Serialize closes the writer, the text is complete when the builder is read.
        /// </summary>
        public string GenerateXML(RDLVersion.Version version)
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            settings.Encoding = System.Text.Encoding.UTF8;
            XmlWriter xmlWriter = XmlWriter.Create(builder, settings);

            if (xmlWriter == null)
                return null;

            Serialize(xmlWriter, version);
            xmlWriter.Close();
            return builder.ToString();
        }


        public string GenerateRawXML()
        {
            return GenerateRawXML(RDLVersion.Version.RDL2005);
        }

        /// <summary>
        /// Produces the same content as GenerateXML, but without indentation or line breaks between
        /// elements and attributes.
        /// </summary>
        public string GenerateRawXML(RDLVersion.Version version)
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.NewLineOnAttributes = false;
            settings.Encoding = Encoding.UTF8;
            XmlWriter xmlWriter = XmlWriter.Create(builder, settings);

            if (xmlWriter == null)
                return null;

            Serialize(xmlWriter, version);
            xmlWriter.Close();
            return builder.ToString();
        }
        public void Serialize(Stream stream)
        {
            Serialize(stream, RDLVersion.Version.RDL2005);
        }

        public void Serialize(Stream stream, RDLVersion.Version version)
        {
            // A null or read-only stream is ignored without error.
            if (stream == null || !stream.CanWrite)
                return;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            settings.Encoding = Encoding.UTF8;
            // With default settings the XmlWriter does not close the underlying stream when it is
            // closed, so the caller still owns it and must close it.
            XmlWriter xmlWriter = XmlWriter.Create(stream, settings);

            if (xmlWriter == null)
                return;

            Serialize(xmlWriter, version);
        }

        private void Serialize(XmlWriter writer, RDLVersion.Version version)
        {
            // Writing the xml processing instruction first produces a declaration that names
            // utf-8.
            writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

            SerializeAsTag(writer, version);

            writer.WriteEndDocument();
            writer.Close();
        }

        public void SynchronizeReportSizes()
        {
            // The sum starts at zero in the unit type of the current Height. Example: header 1,
            // body 5 and footer 0.5 in that unit give Height 6.5; a missing section adds nothing.
            Unit totalHeight = new Unit(0, Height.Type);

            if (PageHeader != null)
            {
                PageHeader.Width = Width;
                totalHeight += PageHeader.Height;
            }
            if (Body != null)
            {
                Body.Width = Width;
                totalHeight += Body.Height;
            }
            if (PageFooter != null)
            {
                PageFooter.Width = Width;
                totalHeight += PageFooter.Height;
            }
            Height = totalHeight;
        }

        #region GenerateReport
        public void GenerateReport(string fileName)
        {
            GenerateReport(fileName, RDLVersion.Version.RDL2005);
        }

        public void GenerateReport(string fileName, RDLVersion.Version version)
        {
            string xml = GenerateXML(version);
            // The file is overwritten, not appended, because the append argument is false.
            StreamWriter writer = new StreamWriter(fileName, false, System.Text.Encoding.UTF8);

            if (writer != null)
            {
                writer.Write(xml);
                writer.Close();
            }
        }

        public void FillControl(ReportViewer reportViewer)
        {
            FillControl(reportViewer, RDLVersion.Version.RDL2005);
        }

        public void FillControl(ReportViewer reportViewer, RDLVersion.Version version)
        {
            if (reportViewer == null)
                return;

            string xml = GenerateXML(version);

            if (xml != null)
            {
                // The viewer is cleared and reset first, so the data sources and definition that
                // follow are applied to a reset viewer.
                reportViewer.Clear();
                reportViewer.Reset();

                ParseDataSources(reportViewer);

                // The definition is passed to the local report as the UTF-8 bytes of the generated
                // string, in a memory stream.
                reportViewer.LocalReport.LoadReportDefinition(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)));
                reportViewer.RefreshReport();
            }
        }

        private void ParseDataSources(ReportViewer reportViewer)
        {
            if (reportViewer == null)
                return;

            if (DataSources == null || DataSets == null)
                return;

            // Each data set's query names its data source. A name with no matching source throws,
            // and data sets whose source is not SQL are skipped, so they get no data.
            foreach(DataSet dataSet in DataSets)
            {
                string dsName = dataSet.Query.DataSourceName;

                DataSource source = DataSources.GetByName(dsName);

                if (source == null)
                    throw new Exception("Incorrect data source name");

                if (source.ConnectionProperties.DataProvider == DataProviderEn.SQL)
                {
                    System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(source.ConnectionString);

                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(dataSet.Query.CommandText, conn);
                    dataTable = new DataTable();

                    // SqlDataAdapter.Fill opens the closed connection itself and closes it again
                    // after filling the table.
                    adapter.Fill(dataTable);

                    // The ReportDataSource takes the data set's name, so the loaded definition can
                    // find its rows by that name.
                    ReportDataSource rptDatasource = new ReportDataSource(dataSet.Name, dataTable);
                    rptDatasource.Value = dataTable;

                    reportViewer.LocalReport.DataSources.Add(rptDatasource);
                }
            }

        }

        #endregion
        #endregion
		#endregion

    }
}
