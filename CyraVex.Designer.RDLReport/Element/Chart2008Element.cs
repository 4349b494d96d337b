/*
 * Shows an RDL 2008 chart in the report designer as a preview bitmap built by a hidden
 * ReportViewer. RenderImage clones the chart model through XML and points every data value of the
 * clone at a fixed in-memory sample table. It also strips actions, labels, filters and grouped
 * series from the clone, places it alone in a private report, generates RDL 2008 XML and asks the
 * viewer to refresh. The refresh finishes asynchronously, and then
 * RenderingReportViewer_RenderingComplete calls RenderReport, which draws the viewer into
 * RenderingBitmap and invalidates the layout. OnPaint only stretches that cached bitmap into
 * Bounds. The viewer, report, data source and bitmap are created lazily and reused across renders;
 * mouse-up, resizing, context changes and the properties dialog trigger new renders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Document.Template.RDLReport;
using System.ComponentModel;
using CyraVex.Designer.RDLReport;
using CyraVex.Types;
using CyraVex.Types.Attribute;
using CyraVex.Resources;
using CyraVex.Designer.Shared;
using System.Windows.Forms;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.PlugIn;
using System.Xml;
using CyraVex.Log;
using Microsoft.Reporting.WinForms;
using System.IO;
using System.Data;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
    /// <summary>
    /// Designer element wrapping a Chart2008 model; the model in item is what the document keeps,
    /// while the Rendering* fields form a private preview pipeline that never writes back to it.
    /// </summary>
    public class Chart2008Element : StyleElement
    {
        #region Properties
        /// <summary>
        /// Shared prefix for ToComboString and ToString.
        /// </summary>
        public static string TypeName = "Chart";
        //
        private Chart2008 item = null;
        /// <summary>
        /// Created on the first RenderImage call and reused afterwards; its RenderingComplete
        /// handler is what produces RenderingBitmap.
        /// </summary>
        ReportViewer RenderingReportViewer;
        /// <summary>
        /// Cached preview painted by OnPaint. It stays null until a render completes, and also when
        /// the element has zero width or height.
        /// </summary>
        Bitmap RenderingBitmap;
        /// <summary>
        /// Host report that contains only a clone of the chart. Its data source, dataset and
        /// parameters are built once; its body items are replaced on every render.
        /// </summary>
        private CyraVex.Document.Template.RDLReport.Report RenderingReport;
        //
        [Browsable(false)]
        public Chart2008 Item
        {
            get { return this.item; }
        }

        /// <summary>
        /// Wraps the sample table under the name "ZRODLO_DATASET", which must match the dataset
        /// declared in RenderingReport and the DataSetName forced onto the clone, or the viewer
        /// cannot bind the chart's fields.
        /// </summary>
        private ReportDataSource ReportDataSource;

        [TypeConverter(typeof(BaseElementDataSetNamesValuesConverter))]
        [CyraVex.Types.Attribute.SimpleLocalize(
            "CyraVex.Designer.RDLReport.Property.Data.DataSetName",
            "CyraVex.Designer.RDLReport.Property.Data.DataSetName.Description",
            "Property.Category.Data")]
        [Browsable(true)]
        public override string DataSetName
        {
            // Reads straight from the model, so the property grid always shows what will be saved.
            get { return item.DataSetName; }
            set
            {
                // The model is written first and the base second, so both hold the same name.
                item.DataSetName = value;
                base.DataSetName = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The chained constructor runs first and already renders the bare chart; this body then
        /// builds a minimal column chart and renders it again. Names must line up: the series uses
        /// ChartAreaName "Default" and CategoryAxisName "Primary", which match the area named here
        /// and the axis created by GetNewChartArea.
        /// </summary>
        public Chart2008Element()
            : this(new Chart2008())
        {

            item.ChartAreas = new ChartAreas();
            ChartArea area = GetNewChartArea();
            item.ChartAreas.Add(area);
            area.Name = "Default";

            item.ChartCategoryHierarchy = new ChartCategoryHierarchy();
            ChartMembers categories = new ChartMembers();
            item.ChartCategoryHierarchy.ChartMembers = categories;
            // A member without a group gives one static category.
            ChartMember category = new ChartMember();
            categories.Add(category);

            item.Palette = Palette.Default;

            item.Style = defaultStyle();
            item.Style.BackgroundColor = new ReportColor(System.Drawing.Color.White);

            item.ChartSeriesHierarchy = new ChartSeriesHierarchy();
            item.ChartSeriesHierarchy.ChartMembers = new ChartMembers();

            ChartSeries series = new ChartSeries();
            series.CategoryAxisName = "Primary";
            series.ChartAreaName = "Default";
            series.ChartDataPoints = new ChartDataPoints();
            series.Type = ChartSeriesType.Column;
            series.Subtype = ChartSeriesSubtype.Plain;

            ChartDataPoint dataPoint = new ChartDataPoint();
            dataPoint.ChartDataPointValues = new ChartDataPointValues();
            series.ChartDataPoints.Add(dataPoint);

            // The series name and the label of its hierarchy member (series0) are both "Value1",
            // pairing the single series with the single series member.
            series.Name = "Value1";

            item.ChartData = new ChartData2008();
            item.ChartData.ChartSeriesCollection = new ChartSeriesCollection();
            item.ChartData.ChartSeriesCollection.Add(series);

            ChartMember series0 = new ChartMember();
            series0.Label = "Value1";
            item.ChartSeriesHierarchy.ChartMembers.Add(series0);

            // Without this the render would be skipped if a mouse button were down while the
            // element is created.
            ForceRender = true;
            RenderImage();
        }

        /// <summary>
        /// One-shot flag: RenderImage clears it. The constructors and AfterSetContext set it so
        /// their render is not blocked by a held mouse button.
        /// </summary>
        private bool ForceRender;


        /// <summary>
        /// Wraps an existing chart model and renders it immediately; DefaultSize is set before the
        /// item is stored.
        /// </summary>
        public Chart2008Element(Chart2008 item)
            : base(item, null)
        {
            DefaultSize = new Size(80, 80);
            this.item = item;

            ForceRender = true;

            RenderImage();
        }

        /// <summary>
        /// Does no rendering itself. Until the first asynchronous render completes, RenderingBitmap
        /// is null and nothing is drawn.
        /// </summary>
        public override void OnPaint(GraphicContext context)
        {
            Graphics g = context.Graphics;
            if (g == null)
            {
                return;
            }


            if (this.RenderingBitmap != null)
            {
                g.DrawImage(RenderingBitmap, this.Bounds);
            }

        }
        #endregion

        #region DisplayName
        /// <summary>
        /// This function determines, which String is shown in the layout report combo box
        /// </summary>
        public override string ToComboString()
        {
            // Example: an element named "Chart1" gives "Chart: Chart1".
            StringBuilder sb = new StringBuilder();
            sb.Append(TypeName);
            sb.Append(": ");
            sb.Append(this.Name);

            return sb.ToString();
        }
        #endregion

        public override string ToString()
        {
            return TypeName;
        }

        /// <summary>
        /// While any mouse button is down, for example during a drag or resize, the render is
        /// skipped unless ForceRender is set. AfterMouseUp calls this again after release so the
        /// preview catches up.
        /// </summary>
        public override void RenderImage()
        {
            if (!ForceRender && Control.MouseButtons != 0)
            {
                return;
            }
            ForceRender = false;
            RenderImage(this.item);
        }
        /// <summary>
        /// Renders the chart and shows it as a background-image
        /// </summary>
        public void RenderImage(Chart2008 chart)
        {
            if (RenderingReportViewer == null)
            {
                RenderingReportViewer = new ReportViewer();
                RenderingReportViewer.RenderingComplete +=
                    new RenderingCompleteEventHandler(RenderingReportViewer_RenderingComplete);

                RenderingReportViewer.ShowToolBar = false;
                RenderingReportViewer.VerticalScroll.Visible = false;
                RenderingReportViewer.HorizontalScroll.Visible = false;


                DataTable zrodlo = new DataTable();
                zrodlo.Columns.Add("A", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("B", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("C", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("D", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("E", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("F", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("G", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("H", System.Type.GetType("System.Double"));
                zrodlo.Columns.Add("I", System.Type.GetType("System.Double"));
                zrodlo.Rows.Add(new object[] { 1, 3, 1, 4.0, 5.0, 1, 1, 4.0, 5.0 });
                zrodlo.Rows.Add(new object[] { 2, 4, 1, 4.1, 5.1, 2, 1, 4.1, 5.1 });
                zrodlo.Rows.Add(new object[] { 3, 5, 1, 4.2, 5.2, 3, 1, 4.2, 5.2 });
                zrodlo.Rows.Add(new object[] { 4, 6, 1, 4.3, 5.4, 4, 1, 4.3, 5.4 });
                zrodlo.Rows.Add(new object[] { 5, 7, 1, 4.4, 5.5, 5, 1, 4.4, 5.5 });

                zrodlo.Rows.Add(new object[] { 6, 3, 2, 4.0, 5.0, 1, 2, 4.0, 5.0 });
                zrodlo.Rows.Add(new object[] { 7, 4, 2, 4.1, 5.1, 2, 2, 4.1, 5.1 });
                zrodlo.Rows.Add(new object[] { 8, 5, 2, 4.2, 5.2, 3, 2, 4.2, 5.2 });
                zrodlo.Rows.Add(new object[] { 9, 6, 2, 4.3, 5.4, 4, 2, 4.3, 5.4 });
                zrodlo.Rows.Add(new object[] { 10, 7, 2, 4.4, 5.5, 5, 2, 4.4, 5.5 });

                // In local processing the viewer takes the dataset's rows from this object,
                // matched by name, so the query text and connection of the declared data source
                // are not used for the preview.
                ReportDataSource = new ReportDataSource(
                "ZRODLO_DATASET", zrodlo
                );
                ReportDataSource.Value = zrodlo;

                // The report starts at the element's current size; Width and Body.Height are
                // updated again on every render.
                RenderingReport = new CyraVex.Document.Template.RDLReport.Report(Width, Height);

                // Zero-height header and footer leave the body, and so the chart, at the top of
                // the rendered page.
                RenderingReport.PageHeader = new PageHeader(new Unit(0));
                RenderingReport.PageFooter = new PageFooter(new Unit(0));

                // A single string parameter named "Doomy" is declared. It is supplied with the
                // value "Doomy" before refreshing, together with any client parameters.
                RenderingReport.ReportParameters = new ReportParameterCollection();
                CyraVex.Document.Template.RDLReport.ReportParameter parameter =
                    new CyraVex.Document.Template.RDLReport.ReportParameter("Doomy", DataTypeEnum.String);
                parameter.AllowBlank = true;
                parameter.DataType = DataTypeEnum.String;
                parameter.DefaultValue = null;
                parameter.Hidden = false;
                parameter.MultiValue = false;
                parameter.Name = "Doomy";
                parameter.Nullable = false;
                parameter.Prompt = "Doomy";
                parameter.UsedInQuery = BooleanEnum.False;
                parameter.ValidValues = null;
                RenderingReport.ReportParameters.Add(parameter);

                // Declared only so the dataset below has a data source to name; its empty
                // connection string is never opened, because the rows come from ReportDataSource.
                DataSource dataSource = new DataSource("ZRODLO_DATASOURCE");
                dataSource.ConnectionProperties.ConnectString = "";
                dataSource.ConnectionProperties.IntegratedSecurity = true;
                dataSource.ConnectionProperties.DataProvider = DataProviderEn.SQL;
                RenderingReport.DataSources.Add(dataSource);

                CyraVex.Document.Template.RDLReport.DataSet ds = new CyraVex.Document.Template.RDLReport.DataSet("ZRODLO_DATASET",
                    "ZRODLO_DATASET", "ZRODLO_DATASOURCE",
                    "select 1 as a, 2 as b, 3 as c, 4 as d, 5 as e");
                ds.Fields.Add(new Field("A", "A"));
                ds.Fields.Add(new Field("B", "B"));
                ds.Fields.Add(new Field("C", "C"));
                ds.Fields.Add(new Field("D", "D"));
                ds.Fields.Add(new Field("E", "E"));
                ds.Fields.Add(new Field("F", "F"));
                ds.Fields.Add(new Field("G", "G"));
                ds.Fields.Add(new Field("H", "H"));
                ds.Fields.Add(new Field("I", "I"));
                RenderingReport.DataSets.Add(ds);

                // The report references only the events assembly, whatever code modules a previous
                // render left.
                this.RenderingReport.CodeModules.Clear();
                this.RenderingReport.CodeModules.Add(ReportDocumentLayout.EventsAssemblyName);
            }

            // The XML round trip gives an independent copy, so every rewrite below leaves the
            // designer's model untouched.
            Chart2008 clone = CloneChart(chart);
            // Fixed name and zero position make the clone sit at the top-left of the body, bound
            // to the sample dataset.
            clone.Name = "Chart0";
            clone.Left = new Unit();
            clone.Top = new Unit();
            clone.DataSetName = "ZRODLO_DATASET";

            // Counts series from 1. Each series adds its number to every value, so series don't
            // draw on top of each other. Example: the second series gets Y "=Fields!B.Value+2", so
            // the first row (B = 3) plots at 5, while the first series plots it at 4.
            int i = 0;

            if (clone.ChartData != null && clone.ChartData.ChartSeriesCollection != null)
            {
                foreach (ChartSeries series in clone.ChartData.ChartSeriesCollection)
                {
                    i++;
                    if (series.ChartDataPoints != null)
                    {
                        foreach (ChartDataPoint datapoint in series.ChartDataPoints)
                        {
                            // Labels, tooltips, legend items and actions are cleared so that, of
                            // the data point expressions, only the sample expressions set below
                            // are evaluated.
                            if (datapoint.AxisLabel != null)
                            {
                                datapoint.AxisLabel = null;
                            }
                            datapoint.ToolTip = null;
                            if (datapoint.ChartDataLabel != null)
                            {
                                // With UseValueAsLabel set and Label cleared, the data label shows
                                // the sample value.
                                datapoint.ChartDataLabel.UseValueAsLabel = true;
                                datapoint.ChartDataLabel.Label = null;
                                datapoint.ChartDataLabel.ToolTip = null;
                                datapoint.ChartDataLabel.ActionInfo = null;
                            }
                            if (datapoint.ChartDataPointValues != null)
                            {
                                // X is taken from A without offset, so every series shares the
                                // same ten X positions.
                                datapoint.ChartDataPointValues.X = "=Fields!A.Value";
                                datapoint.ChartDataPointValues.Y = "=Fields!B.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.Size = "=Fields!C.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.Start = "=Fields!D.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.End = "=Fields!E.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.High = "=Fields!F.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.Low = "=Fields!G.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.Mean = "=Fields!H.Value+" + i.ToString();
                                datapoint.ChartDataPointValues.Median = "=Fields!I.Value+" + i.ToString();
                            }
                            if (datapoint.ChartItemInLegend != null)
                            {
                                datapoint.ChartItemInLegend = null;
                            }
                            if (datapoint.ChartMarker != null && datapoint.ChartMarker.Style != null)
                            {
                                // Each color is replaced with a new ReportColor built from its
                                // Color value. This expects Style.Color and BorderColor.Default to
                                // be set whenever the marker style exists.
                                datapoint.ChartMarker.Style.Color = new ReportColor(datapoint.ChartMarker.Style.Color.Color);
                                datapoint.ChartMarker.Style.BorderColor.Default = new ReportColor(datapoint.ChartMarker.Style.BorderColor.Default.Color);
                            }
                            // Same color rebuild for the point style; BorderColor.Default, Color
                            // and BackgroundGradientEndColor are all expected to be present.
                            if (datapoint.Style != null)
                            {
                                datapoint.Style.BorderColor.Default =
                                    new ReportColor(datapoint.Style.BorderColor.Default.Color);
                                datapoint.Style.Color = new ReportColor(datapoint.Style.Color.Color);
                                datapoint.Style.BackgroundGradientEndColor =
                                    new ReportColor(datapoint.Style.BackgroundGradientEndColor.Color);
                            }
                            if (datapoint.ActionInfo != null)
                            {
                                datapoint.ActionInfo = null;
                            }
                        }
                    }

                    // Only the legend item's action is cleared; the legend item itself stays for
                    // series.
                    if (series.ChartItemInLegend != null)
                    {
                        series.ChartItemInLegend.ActionInfo = null;
                    }
                }
            }

            // The first category member keeps its group only as a single group on A. Its extra
            // group expressions, nested members and label are dropped, its sort is removed, and
            // all sibling members are deleted. Example: a member grouped on two fields becomes one
            // group on "=Fields!A.Value". If the first member has no group, it stays static, and
            // only its sort and siblings go.
            if (clone.ChartCategoryHierarchy != null &&
                clone.ChartCategoryHierarchy.ChartMembers != null &&
                clone.ChartCategoryHierarchy.ChartMembers.Count > 0)
            {
                ChartMember cat = clone.ChartCategoryHierarchy.ChartMembers[0];
                if (cat.Group != null && cat.Group.GroupExpressions != null &&
                    cat.Group.GroupExpressions.Count > 0)
                {
                    cat.Group.GroupExpressions[0] = "=Fields!A.Value";
                    cat.ChartMembers = null;
                    cat.Label = null;
                    while (cat.Group.GroupExpressions.Count > 1)
                    {
                        cat.Group.GroupExpressions.RemoveAt(1);
                    }
                }
                cat.SortExpressions = null;

                while (clone.ChartCategoryHierarchy.ChartMembers.Count > 1)
                {
                    clone.ChartCategoryHierarchy.ChartMembers.RemoveAt(1);
                }
            }
            else
            {
                // A missing or empty category hierarchy gets one static member, so the chart
                // always has a category level.
                if (clone.ChartCategoryHierarchy == null)
                {
                    clone.ChartCategoryHierarchy = new ChartCategoryHierarchy();
                }
                if (clone.ChartCategoryHierarchy.ChartMembers == null)
                {
                    clone.ChartCategoryHierarchy.ChartMembers = new ChartMembers();
                }
                ChartMember category = new ChartMember();
                clone.ChartCategoryHierarchy.ChartMembers.Add(category);
            }



            // Moves down through grouped series members to the deepest level (see
            // GetLowerParentMembers), keeps that collection as the top level, and removes every
            // grouped member from it, leaving only static series. Example: [grouped G with
            // children S1, S2] becomes [S1, S2]. The loop runs backwards so RemoveAt does not skip
            // an entry.
            if (clone.ChartSeriesHierarchy != null && clone.ChartSeriesHierarchy.ChartMembers != null)
            {
                ChartMembers temp = GetLowerParentMembers(clone.ChartSeriesHierarchy.ChartMembers);
                clone.ChartSeriesHierarchy.ChartMembers = temp;

                for (i = clone.ChartSeriesHierarchy.ChartMembers.Count - 1; i > -1; i--)
                {
                    if (clone.ChartSeriesHierarchy.ChartMembers[i].Group != null)
                    {
                        clone.ChartSeriesHierarchy.ChartMembers.RemoveAt(i);
                    }
                }
            }

            // Border skin colors are rebuilt the same way as the data point colors; both
            // BackgroundColor and Color are expected when Style exists.
            if (clone.ChartBorderSkin != null && clone.ChartBorderSkin.Style != null)
            {
                clone.ChartBorderSkin.Style.BackgroundColor =
                    new ReportColor(clone.ChartBorderSkin.Style.BackgroundColor.Color);
                clone.ChartBorderSkin.Style.Color =
                    new ReportColor(clone.ChartBorderSkin.Style.Color.Color);
            }

            if (clone.ChartTitles != null)
            {
                foreach (ChartTitle title in clone.ChartTitles)
                {
                    title.ActionInfo = null;
                }
            }

            // Filters, visibility rules, label and bookmark are removed, so the clone is always
            // shown, whatever expressions the model carries; its dynamic size equals its design
            // size.
            clone.Filters = null;
            clone.Visibility = new Visibility();
            clone.DynamicHeight = clone.Height;
            clone.DynamicWidth = clone.Width;
            clone.Label = null;
            clone.Bookmark = null;

            // The host report follows the element's current size on every render.
            this.RenderingReport.Body.Height = this.Height;
            this.RenderingReport.Width = this.Width;

            // Clearing first keeps exactly one item, the current clone, in the body.
            this.RenderingReport.Body.ReportItems.Clear();
            this.RenderingReport.Body.ReportItems.Add(clone);


            List<Microsoft.Reporting.WinForms.ReportParameter> parameters = null;

            if (this.ReportLayout != null && this.ReportLayout.Document != null)
            {
                // The chart can use the document's embedded images.
                RenderingReport.EmbeddedImages = this.ReportLayout.Document.Report.EmbeddedImages;

                if (this.ReportLayout.Document.Client != null)
                {
                    // The document's client object is serialized with BinaryFormatter,
                    // base64-encoded and passed as a string parameter, together with the user
                    // name. The client parameter needs Connection.UserInfo to be non-null.
                    parameters = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                    MemoryStream ms = new MemoryStream();
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer =
                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    serializer.Serialize(ms, this.ReportLayout.Document.Client);
                    string clientBase64 = Convert.ToBase64String(ms.ToArray());
                    parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(ReportDocumentLayout.CyraVexClientParameterName,
                        clientBase64));
                    parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(ReportDocumentLayout.CyraVexUserParameterName,
                        this.ReportLayout.Document.Client.Connection.UserInfo.Name));

                    // RenderingReport survives between renders, so the hidden declarations are
                    // added only on the first render with a client; later renders find them by
                    // name and skip adding them again.
                    bool needClient = true;
                    bool needUser = true;

                    foreach (CyraVex.Document.Template.RDLReport.ReportParameter rdlParam in RenderingReport.ReportParameters)
                    {
                        if (rdlParam.Name == ReportDocumentLayout.CyraVexClientParameterName)
                        {
                            needClient = false;
                        }
                        else if (rdlParam.Name == ReportDocumentLayout.CyraVexUserParameterName)
                        {
                            needUser = false;
                        }
                    }

                    if (needClient)
                    {
                        CyraVex.Document.Template.RDLReport.ReportParameter parameter = new CyraVex.Document.Template.RDLReport.ReportParameter(
                            ReportDocumentLayout.CyraVexClientParameterName, DataTypeEnum.String);
                        parameter.Hidden = true;
                        parameter.Prompt = ReportDocumentLayout.CyraVexClientParameterName;

                        RenderingReport.ReportParameters.Add(parameter);
                    }
                    if (needUser)
                    {
                        CyraVex.Document.Template.RDLReport.ReportParameter parameter = new CyraVex.Document.Template.RDLReport.ReportParameter(
                            ReportDocumentLayout.CyraVexUserParameterName, DataTypeEnum.String);
                        parameter.Hidden = true;
                        parameter.Prompt = ReportDocumentLayout.CyraVexUserParameterName;

                        RenderingReport.ReportParameters.Add(parameter);
                    }
                }
            }

            // When no XML is produced, nothing is refreshed and the previous bitmap stays on
            // screen.
            string xml = RenderingReport.GenerateXML(RDLVersion.Version.RDL2008);
            if (xml != null)
            {
                // The viewer is made 1.2 times the element's size, for example 120x96 for a 100x80
                // element; RenderReport captures only the element-sized top-left part.
                RenderingReportViewer.Bounds = new Rectangle(0, 0,
                        Convert.ToInt32(1.2 * this.Bounds.Width), Convert.ToInt32(1.2 * this.Bounds.Height));

                // Reset gives the viewer a fresh LocalReport, so the data source, processing mode
                // and definition are applied after it, on every render.
                RenderingReportViewer.Clear();
                RenderingReportViewer.Reset();
                RenderingReportViewer.LocalReport.DataSources.Add(ReportDataSource);
                RenderingReportViewer.ProcessingMode = ProcessingMode.Local;

                // The generated RDL is handed over as UTF-8 bytes in memory; no file is written.
                RenderingReportViewer.LocalReport.LoadReportDefinition(
                    new MemoryStream(Encoding.UTF8.GetBytes(xml)));

                if (this.ReportLayout != null && this.ReportLayout.Document != null)
                {
                    // The document adjusts the local report before parameters are set and the
                    // report is processed.
                    this.ReportLayout.Document.ConfigureAppDomain(RenderingReportViewer.LocalReport);
                }

                try
                {
                    // "Doomy" is always supplied. When client parameters exist it joins them in
                    // one SetParameters call, otherwise it is set alone.
                    Microsoft.Reporting.WinForms.ReportParameter p = new Microsoft.Reporting.WinForms.ReportParameter("Doomy", "Doomy");
                    if (parameters != null)
                    {
                        parameters.Add(p);
                        RenderingReportViewer.LocalReport.SetParameters(parameters);
                    }
                    else
                    {
                        RenderingReportViewer.LocalReport.SetParameters(p);
                    }
                    // RefreshReport returns before rendering ends; the bitmap is produced later by
                    // RenderingReportViewer_RenderingComplete.
                    RenderingReportViewer.RefreshReport();
                }
                catch (System.Exception ex)
                {
                    // On failure the full message chain is drawn over whatever the viewer
                    // currently shows, so the designer displays the error in place of the chart.
                    string message = ex.Message + AddInnerExceptionMessage(ex);
                    RenderReport(RenderingReportViewer, message);
                }


            }
        }

        /// <summary>
        /// Builds the chain of inner messages recursively, each starting on a new line. Example: an
        /// exception "A" with inner "B" whose inner is "C" returns "\r\nB\r\nC", so the caller
        /// shows "A", "B" and "C" on three lines. It returns an empty string when there is no inner
        /// exception.
        /// </summary>
        private string AddInnerExceptionMessage(System.Exception ex)
        {
            string result = "";
            if (ex.InnerException != null)
            {
                result += "\r\n" + ex.InnerException.Message + AddInnerExceptionMessage(ex.InnerException);
            }
            return result;
        }

        /// <summary>
        /// The mouse is released here, so the guard in RenderImage lets the deferred render run.
        /// </summary>
        protected override void AfterMouseUp()
        {
            RenderImage();
        }

        protected override void AfterSetContext()
        {
            // Requires ReportLayout and its Document. With exactly one dataset in the document,
            // the chart binds to it automatically; with none or several, DataSetName is left as it
            // was.
            List<string> allDataSets = ReportLayout.Document.GetAllDataSets();

            if (allDataSets != null && allDataSets.Count == 1)
            {
                this.DataSetName = allDataSets[0];
            }

            // Forcing the render and then refreshing the layout shows the new binding right away.
            ForceRender = true;

            RenderImage();
            ReportLayout.Refresh();
        }

        protected override void SetSize(Size value)
        {
            // The comparison is made before base.SetSize changes Size; a render is requested only
            // on a real change and is still skipped while a mouse button is down.
            bool sizeChanged = this.Size != value;
            base.SetSize(value);
            if (sizeChanged)
            {
                RenderImage();
            }
            // The dynamic size is synced to the model's size on every call, changed or not.
            item.DynamicHeight = item.Height;
            item.DynamicWidth = item.Width;
        }

        /// <summary>
        /// Walks the member tree to any depth and gives each grouped member a name from
        /// CreateUniqueGroupName, based on this element's Name; static members are passed through
        /// only so their children are visited.
        /// </summary>
        private void UpdateGroupsNames(ChartMembers members)
        {
            foreach (ChartMember member in members)
            {
                if (member.Group != null)
                {
                    member.Group.Name = ReportLayout.Document.CreateUniqueGroupName(this.Name, member.Group);
                }
                if (member.ChartMembers != null)
                {
                    UpdateGroupsNames(member.ChartMembers);
                }
            }
        }
        /// <summary>
        /// Renames groups in both the category and series hierarchies; either may be missing.
        /// </summary>
        protected override void UpdateGroupsNames()
        {
            Chart2008 item = this.Item;

            if (item != null)
            {
                if (item.ChartCategoryHierarchy != null && item.ChartCategoryHierarchy.ChartMembers != null)
                {
                    UpdateGroupsNames(item.ChartCategoryHierarchy.ChartMembers);
                }

                if (item.ChartSeriesHierarchy != null && item.ChartSeriesHierarchy.ChartMembers != null)
                {
                    UpdateGroupsNames(item.ChartSeriesHierarchy.ChartMembers);
                }
            }
        }

        /// <summary>
        /// Builds an area with Primary and Secondary category axes and Primary and Secondary value
        /// axes, each from GetChartAxis, on a WhiteSmoke background. Series select axes by these
        /// names.
        /// </summary>
        public static ChartArea GetNewChartArea()
        {
            ChartArea area = new ChartArea();
            area.ChartCategoryAxes = new ChartCategoryAxes();

            ChartAxis axis = GetChartAxis();
            axis.Name = "Primary";
            area.ChartCategoryAxes.Add(axis);

            axis = GetChartAxis();
            axis.Name = "Secondary";
            area.ChartCategoryAxes.Add(axis);


            area.Style = defaultStyle();
            area.Style.BackgroundColor = new ReportColor(System.Drawing.Color.WhiteSmoke);

            area.ChartValueAxes = new ChartValueAxes();

            axis = GetChartAxis();
            axis.Name = "Primary";
            area.ChartValueAxes.Add(axis);

            axis = GetChartAxis();
            axis.Name = "Secondary";
            area.ChartValueAxes.Add(axis);


            return area;
        }


        /// <summary>
        /// Gridlines and tick marks are disabled but already styled, for example as light gray
        /// dotted lines, so switching them on later shows that style. The axis itself starts
        /// invisible, with 8pt labels and a numeric label interval.
        /// </summary>
        public static ChartAxis GetChartAxis()
        {
            ChartAxis result = new ChartAxis();
            result.ChartMajorGridLines = new ChartMajorGridLines();
            result.ChartMajorGridLines.Enabled = ChartGridLinesEnabled.False;
            result.ChartMajorGridLines.Style = new Style();
            result.ChartMajorGridLines.Style.BorderColor.Default = new ReportColor(System.Drawing.Color.LightGray);
            result.ChartMajorGridLines.Style.BorderStyle.Default = BorderStyleEnum.Dotted;

            result.ChartMajorTickMarks = new ChartMajorTickMarks();
            result.ChartMajorTickMarks.Type = ChartTickMarksType.Inside;
            result.ChartMajorTickMarks.Enabled = ChartTickMarksEnabled.False;

            result.Margin = ChartAxisMargin.False;
            result.Margin = ChartAxisMargin.False;

            result.ChartMinorGridLines = new ChartMinorGridLines();
            result.ChartMinorGridLines.Enabled = ChartGridLinesEnabled.False;
            result.ChartMinorGridLines.Style = new Style();
            result.ChartMinorGridLines.Style.BorderColor.Default = new ReportColor(System.Drawing.Color.LightGray);
            result.ChartMinorGridLines.Style.BorderStyle.Default = BorderStyleEnum.Dotted;

            result.ChartMinorTickMarks = new ChartMinorTickMarks();
            result.ChartMinorTickMarks.Type = ChartTickMarksType.Outside;
            result.ChartMinorTickMarks.Enabled = ChartTickMarksEnabled.False;

            result.Style = defaultStyle();
            result.Style.BorderStyle.Default = BorderStyleEnum.Solid;

            result.Visible = ChartAxisVisible.False;
            result.MinFontSize = Unit.Parse("8pt");
            result.MaxFontSize = Unit.Parse("8pt");

            result.LabelIntervalType = IntervalType.Number;

            return result;
        }

        /// <summary>
        /// Black 8pt text with a solid black border, shared by the default chart, its area and its
        /// axes; it is static because GetNewChartArea and GetChartAxis are.
        /// </summary>
        private static Style defaultStyle()
        {
            Style result = new Style();
            result.Color = new ReportColor(System.Drawing.Color.Black);
            result.FontSize = "8pt";
            result.BorderStyle.Default = BorderStyleEnum.Solid;
            result.BorderColor.Default = new ReportColor(System.Drawing.Color.Black);
            return result;
        }

        /// <summary>
        /// Assigns each listed property of src to dest one by one; any property not listed keeps
        /// dest's existing value.
        /// </summary>
        public void CopyChartData(Chart2008 dest, Chart2008 src)
        {
            dest.Action = src.Action;
            dest.Bookmark = src.Bookmark;
            dest.BreakLocation = src.BreakLocation;
            dest.ChartAreas = src.ChartAreas;
            dest.ChartBorderSkin = src.ChartBorderSkin;
            dest.ChartCategoryHierarchy = src.ChartCategoryHierarchy;
            dest.ChartData = src.ChartData;
            dest.ChartLegends = src.ChartLegends;
            dest.ChartNoDataMessage = src.ChartNoDataMessage;
            dest.ChartSeriesHierarchy = src.ChartSeriesHierarchy;
            dest.ChartTitles = src.ChartTitles;
            dest.DataSetName = src.DataSetName;
            dest.DynamicHeight = src.DynamicHeight;
            dest.DynamicWidth = src.DynamicWidth;
            dest.Filters = src.Filters;
            dest.Height = src.Height;
            dest.KeepTogether = src.KeepTogether;
            dest.Label = src.Label;
            dest.Left = src.Left;
            dest.Name = src.Name;
            dest.NoRows = src.NoRows;
            dest.Palette = src.Palette;
            dest.PaletteHatchBehavior = src.PaletteHatchBehavior;
            dest.RepeatWith = src.RepeatWith;
            dest.Sorting = src.Sorting;
            dest.Style = src.Style;
            dest.ToolTip = src.ToolTip;
            dest.Top = src.Top;
            dest.Visibility = src.Visibility;
            dest.Width = src.Width;
            dest.ZIndex = src.ZIndex;
        }

        /// <summary>
        /// A null chart gives null. Otherwise the model writes itself as RDL 2008 XML into a
        /// string, which is parsed into a new Chart2008. If parsing throws, the error is ignored
        /// and the constructor receives a null DocumentElement.
        /// </summary>
        public Chart2008 CloneChart(Chart2008 chart)
        {
            if (chart == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(sb, settings);
            chart.Write(writer, RDLVersion.Version.RDL2008);
            writer.Flush();
            writer.Close();

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(sb.ToString());
            }
            catch
            {
            }
            return new Chart2008(doc.DocumentElement);
        }
        #region Context Menus
        /// <summary>
        /// A menu passed in gets a separator before the chart items. Properties and Copy Style need
        /// exactly one selected item; the other entries need at least one. The base class then adds
        /// its own items for the clicked element taken from DragDropProperties, not the
        /// clickedElement argument.
        /// </summary>
        public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
        {
            if (menu == null)
            {
                menu = new ContextMenuStrip();
            }
            else
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            int MenuWidth = 200;
            int MenuHeight = 22;
            ToolStripMenuItem mi = null;
            List<ReportItem> selectedItems =
                this.GetParentSelectedItems();
            //Properties
            mi = new ToolStripMenuItem();
            mi.Name = "miProperties";
            mi.Size = new System.Drawing.Size(MenuWidth, MenuHeight);
            mi.Text = Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Properties");
            mi.Click += new EventHandler(this.mi_Properties);
            mi.Enabled = selectedItems.Count == 1;
            mi.Image = Graphic.GetLocalIcon16(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "Action.Properties.ico").ToBitmap();
            menu.Items.Add(mi);
            //Style
            mi = new ToolStripMenuItem();
            mi.Name = "miStyle";
            mi.Size = new System.Drawing.Size(MenuWidth, MenuHeight);
            mi.Text = Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Style");
            mi.Click += new EventHandler(this.mi_Style);
            mi.Enabled = selectedItems.Count > 0;
            mi.Image = Graphic.GetLocalIcon16(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "Design.Report.Style.ico").ToBitmap();
            menu.Items.Add(mi);

            //Copy Style
            mi = new ToolStripMenuItem();
            mi.Name = "miStyleCopy";
            mi.Size = new System.Drawing.Size(MenuWidth, MenuHeight);
            mi.Text = Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.StyleCopy");
            mi.Click += new EventHandler(this.mi_StyleCopy);
            mi.Enabled = selectedItems.Count == 1;
            mi.Image = Graphic.GetLocalIcon16(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "Design.Report.CopyStyle.ico").ToBitmap();
            menu.Items.Add(mi);
            //Paste Fill Style
            mi = new ToolStripMenuItem();
            mi.Name = "miFillStylePaste";
            mi.Size = new System.Drawing.Size(MenuWidth, MenuHeight);
            mi.Text = Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.FillStylePaste");
            mi.Click += new EventHandler(this.mi_TextStylePaste);
            mi.Enabled = selectedItems.Count > 0;
            mi.Image = Graphic.GetLocalIcon16(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "Design.Report.PasteStyle.ico").ToBitmap();
            menu.Items.Add(mi);
            //Paste Border Style
            mi = new ToolStripMenuItem();
            mi.Name = "miBorderStylePaste";
            mi.Size = new System.Drawing.Size(MenuWidth, MenuHeight);
            mi.Text = Text.GetLocal(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
            mi.Click += new EventHandler(this.mi_BorderStylePaste);
            mi.Enabled = selectedItems.Count > 0;
            mi.Image = Graphic.GetLocalIcon16(
                System.Reflection.Assembly.GetExecutingAssembly(),
                "Design.Report.PasteStyle.ico").ToBitmap();
            menu.Items.Add(mi);

            menu = base.GetContextMenuStrip(menu,
                BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null);

            return menu;
        }

        /// <summary>
        /// Unlike defaultStyle, sets only a solid black border and no text color or font size.
        /// </summary>
        private Style GetDefaultStyle()
        {

            Style style = new Style();
            style.BorderColor.Default = new ReportColor(System.Drawing.Color.Black);
            style.BorderStyle.Default = BorderStyleEnum.Solid;
            return style;
        }
        #region Properties
        /// <summary>
        /// The document is marked changed only when the dialog returns OK, but the preview and
        /// property grid are refreshed either way.
        /// </summary>
        private void mi_Properties(object sender, EventArgs e)
        {
            Chart2008Properties pp = new Chart2008Properties(this, ReportLayout, Report);
            if (pp.ShowDialog() == DialogResult.OK)
            {
                ReportLayout.SetStreamChanged();
            }
            RenderImage();
            UpdatePropertyGrid();
        }
        #endregion

        #endregion

        /// <summary>Returns parents members with maximum depth</summary>
        private ChartMembers GetLowerParentMembers(ChartMembers parentMembers)
        {
            foreach (ChartMember member in parentMembers)
            {
                if (member.Group != null)
                {
                    if (member.ChartMembers == null)
                    {
                        member.ChartMembers = new ChartMembers();
                    }
                    return GetLowerParentMembers(member.ChartMembers);
                }
            }
            return parentMembers;
        }

        private void RenderReport(ReportViewer v, string message)
        {
            // The bitmap is reallocated only when the element size differs from it. A zero width
            // or height leaves it null, so nothing is captured and OnPaint draws nothing.
            Rectangle b = this.Bounds;
            if (RenderingBitmap == null || RenderingBitmap.Width != b.Width || RenderingBitmap.Height != b.Height)
            {
                if (RenderingBitmap != null)
                {
                    RenderingBitmap.Dispose();
                    RenderingBitmap = null;
                }

                if (b.Width != 0 && b.Height != 0)
                {
                    RenderingBitmap = new Bitmap(b.Width, b.Height);
                }
            }

            if (RenderingBitmap != null)
            {
                Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
                // Copies the viewer's top-left Bounds-sized area into the bitmap; an error
                // message, when given, is drawn over it in black 10pt Arial, wrapped inside the
                // same rectangle.
                v.DrawToBitmap(RenderingBitmap, r);
                if (!string.IsNullOrEmpty(message))
                {
                    Graphics gg = Graphics.FromImage(RenderingBitmap);
                    gg.DrawString(message, new Font("Arial", 10), Brushes.Black, r);
                    gg.Dispose();
                }
            }
            if (this.ReportLayout != null)
            {
                // Invalidating the layout makes it repaint, and OnPaint then shows the new bitmap.
                ReportLayout.Invalidate();
            }
        }

        private void RenderingReportViewer_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            // Successful renders carry no message, so the bitmap shows only the chart.
            RenderReport(sender as ReportViewer, null);
        }
    }
}
