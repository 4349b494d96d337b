/*
 * Edits one series of a Chart2008 in a Windows Forms dialog and works on a clone, so the report's
 * chart changes only on OK. The constructor clones the chart through the chart element, takes the
 * series at the given index and calls LoadData. LoadData copies into the tab controls the series,
 * its first data point, the matching hierarchy member and the 3D flags of the series' chart area,
 * while inLoadData holds back the change handlers. After loading, each handled change goes through
 * RenderChart, which runs SaveData to write every control back into the clone and asks the chart
 * element to redraw the preview. The steps share the clone, the series, the d3, clustered and
 * drawingStyle fields that the type dialog sets, and a static last window position; on OK,
 * SaveData runs once more and the clone is copied into the chart that was passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Objects;

namespace CyraVex.Designer.RDLReport
{
  /// <summary>
  /// Dialog for one series of a Chart2008: it loads the series at the given index from a cloned
  /// chart into the tabs, saves and re-renders on every change, and copies the clone into the
  /// original on OK.
  /// </summary>
  public class Chart2008SeriesProperties : System.Windows.Forms.Form
  {
    /// <summary>
    /// member container
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// True only while LoadData fills the controls; RenderChart checks it to skip saving and
    /// rendering during that time.
    /// </summary>
    private bool inLoadData;
    /// <summary>
    /// The series being edited, taken from the clone by index in the constructor; every load, save
    /// and handler reads or writes this object, never the series held by originalChart.
    /// </summary>
    private ChartSeries chartSeries;
    /// <summary>
    /// Raw data set name; EditColorExpression compares it with DataSet.Name in report.DataSets, and
    /// the label style dialog receives it.
    /// </summary>
    private string dataSetName;
    /// <summary>
    /// Text form of the data set name, computed once in the constructor; every ConvertValues2Texts,
    /// ConvertTexts2Values and GetFieldSymbolsList call, and every expression and action dialog,
    /// uses this form rather than dataSetName.
    /// </summary>
    private string dataSetText;
    /// <summary>
    /// Supplies the Document used for the value and text conversions and the field symbol lists,
    /// and is invalidated after each preview render so the new image is painted.
    /// </summary>
    private ReportLayout reportLayout;
    /// <summary>
    /// Passed to the expression editor and the action dialogs; EditColorExpression also walks its
    /// DataSets to build a template from a field symbol.
    /// </summary>
    private Report report;
    /// <summary>
    /// Position of the series in ChartSeriesCollection, and also its position among the members
    /// without a Group at the deepest static level of the series hierarchy.
    /// </summary>
    private int index;
    /// <summary>
    /// Provides the three chart operations the dialog relies on: CloneChart in the constructor,
    /// RenderImage in RenderChart and CopyChartData on OK.
    /// </summary>
    private CyraVex.Designer.RDLReport.Element.Chart2008Element chartElement;
    /// <summary>
    /// The working copy from CloneChart; chartSeries, the hierarchy members and the chart areas
    /// edited here all belong to it.
    /// </summary>
    private CyraVex.Document.Template.RDLReport.Chart2008 chart;
    /// <summary>
    /// The chart passed in by the caller; the only write to it is CopyChartData when the dialog
    /// closes with OK.
    /// </summary>
    private CyraVex.Document.Template.RDLReport.Chart2008 originalChart;
    /// <summary>
    /// 3D and clustered state of the series' chart area, kept here because the type dialog edits
    /// them and SaveData writes them back to the area.
    /// </summary>
    private bool d3 = false;
    /// <summary>
    /// Set together with d3, either from the area in LoadSeriesTypeSubtype or from the type dialog,
    /// and used with it as part of the lookup key for the type image and the value fields.
    /// </summary>
    private bool clustered = false;
    /// <summary>
    /// Shared by all instances for the life of the process; -1000 in both coordinates means no
    /// dialog has been closed yet, so the designer's CenterScreen start position applies.
    /// </summary>
    private static Point initialLocation = new Point(-1000, -1000);

        /// <summary>
        /// Builds the controls, loads captions and icons, clones the chart, picks the series at
        /// index, makes sure it has a ChartItemInLegend, fills the controls and restores the last
        /// dialog position. Nothing is written to the passed chart here; the caller shows the
        /// dialog afterwards.
        /// </summary>
        public Chart2008SeriesProperties(int index,
                                     CyraVex.Designer.RDLReport.Element.Chart2008Element chartElement,
                                     CyraVex.Document.Template.RDLReport.Chart2008 chart,
                                     string dataSetName,
                                     ReportLayout reportLayout,
                                     Report report):base()
    {
      // Controls and their event wiring must exist before the resource loaders and LoadData set
      // their Text, Image and values.
      InitializeComponent();
      // Captions come from localised resources and replace the English texts set in
      // InitializeComponent.
      this.LoadTextResources();
      // Sets the form icon and the small images on the expression, colour and style buttons.
      this.LoadImageResources();

      this.chartElement = chartElement;
      this.index = index;
      // Kept only so FormClosing can copy the edited clone back into it.
      this.originalChart = chart;
      // The dialog edits a clone of the chart, so Cancel leaves the original untouched; only OK
      // copies the clone back in FormClosing.
      this.chart = chartElement.CloneChart(chart);
      // The layout's Document performs every value and text conversion below and in LoadData and
      // SaveData.
      this.reportLayout = reportLayout;
      this.dataSetName = dataSetName;
      // For example, LoadData passes this text, not the raw name, to GetFieldSymbolsList when it
      // fills the value combos.
      this.dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);
      this.report = report;

      if (this.chart.ChartData != null && this.chart.ChartData.ChartSeriesCollection != null)
      {
        // Indexing the clone's collection ties chartSeries to the clone, so nothing done to it
        // reaches the caller's chart before OK.
        this.chartSeries = this.chart.ChartData.ChartSeriesCollection[index];
      }
      // LoadValuesForChartItemInLegend and SaveData dereference ChartItemInLegend without checks,
      // so it must exist from here on.
      if (this.chartSeries.ChartItemInLegend == null)
      {
        this.chartSeries.ChartItemInLegend = new ChartItemInLegend();
      }

      // Runs only after chartSeries and its ChartItemInLegend are set, because it reads both; it
      // sets inLoadData for its whole run, so the handlers fired while controls are filled neither
      // save nor render.
      this.LoadData();

      // Both coordinates must differ from the -1000 marker before the saved position replaces the
      // default centring.
      if (Chart2008SeriesProperties.initialLocation.X != -1000 &&
          Chart2008SeriesProperties.initialLocation.Y != -1000)
      {
        // Manual makes the form keep DesktopLocation; under the designer's CenterScreen the
        // location set here would be replaced when the form is shown.
        this.StartPosition = FormStartPosition.Manual;
        this.DesktopLocation = Chart2008SeriesProperties.initialLocation;
      }
    }

    /// <summary>
    /// Raised for every way of closing, whether OK, Cancel, Escape through CancelButton or the
    /// window's close box; DialogResult tells them apart.
    /// </summary>
    private void ChartSeriesProperties_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Stored on every close, OK or Cancel, so the next instance of this dialog opens where the
      // last one was closed.
      initialLocation = this.DesktopLocation;

      // Cancel and the close box give a result other than OK, so the clone, though changed by
      // every preview, is simply dropped.
      if (this.DialogResult == DialogResult.OK)
      {
        this.SaveData();

        // SaveData must run first so the last control values reach the clone before it is copied
        // into the original chart.
        this.chartElement.CopyChartData(originalChart, this.chart);
      }
    }

    /// <summary>
    /// Called by nearly every change handler as well as the marker, label and type handlers; it is
    /// the only place where the preview is refreshed.
    /// </summary>
    private void RenderChart()
    {
      // Filling controls in LoadData fires their change handlers, and without this guard each one
      // would write half-loaded control values into the clone.
      if (!inLoadData)
      {
        // Every preview writes all controls into the clone, so the clone always holds the current
        // edits while the original chart waits for OK.
        this.SaveData();
        // Draws the clone, so the designer preview shows edits that have not yet reached the
        // original chart.
        this.chartElement.RenderImage(this.chart);
        // Repaints the layout so it shows the image rendered from the clone.
        reportLayout.Invalidate();
      }
    }

    /// <summary>
    /// Owner-draw for the colour combos: a swatch of the item's colour, a black frame around it,
    /// then the colour name.
    /// </summary>
    private void cbColor_DrawItem(System.Object sender, System.Windows.Forms.DrawItemEventArgs e)
    {
      // A negative index means there is no item to draw, such as an empty edit area, so only the
      // background and focus are drawn.
      if (e.Index < 0)
      {
        e.DrawBackground();
        e.DrawFocusRectangle();
        return;
      }

      // One handler draws all four colour combos, so the combo and its font come from sender.
      ComboBox cb = (ComboBox)sender;
      // The item text is looked up as a named colour; this class fills these combos only from
      // StyleNames.ColorNames.
      Color color = Color.FromName(cb.Items[e.Index].ToString());
      // The swatch is as wide as the item is tall and 4 pixels shorter, with a 2-pixel margin. For
      // example, a 15-pixel item gives a 15 by 11 swatch at x=2.
      System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4);

      // The background, including the selection highlight, is drawn first so the swatch and the
      // text end up on top of it.
      e.DrawBackground();
      e.DrawFocusRectangle();

      Brush brush;
      // State is a flags value compared for equality here, so white text is used only when
      // Selected is the only flag set; any other combination draws black text.
      if (e.State == DrawItemState.Selected)
      {
        brush = Brushes.White;
      }
      else
      {
        brush = Brushes.Black;
      }

      // Both objects are created per item and disposed below; the stock Brushes and Pens are
      // shared and must not be disposed.
      Pen pen = new Pen(color);
      Brush brush2 = new SolidBrush(color);

      // Outline and fill share one colour; DrawRectangle reaches one pixel further right and down
      // than FillRectangle, so together they cover the swatch plus that edge.
      e.Graphics.DrawRectangle(pen, rectangle);
      e.Graphics.FillRectangle(brush2, rectangle);

      pen.Dispose();
      brush2.Dispose();

      // Growing the rectangle by 1 on each side draws the black frame just outside the filled
      // swatch.
      rectangle.Inflate(1, 1);
      // A shared stock pen, so it is not disposed like the per-item pen and brush above.
      e.Graphics.DrawRectangle(Pens.Black, rectangle);
      // The text starts 5 pixels after the swatch and is centred vertically. For example, a
      // 15-pixel item with a 13-pixel font gives a top offset of 1.
      e.Graphics.DrawString(color.Name, cb.Font, brush, e.Bounds.Height + 5, (e.Bounds.Height - cb.Font.Height)/2 + e.Bounds.Top);
    }

    /// <summary>
    /// Opens the standard colour dialog on the colour named by the combo text and, on OK, writes
    /// the choice back as text; this is the plain picker beside each colour combo, while
    /// EditColorExpression is the expression route.
    /// </summary>
    private void EditColor(ComboBox cb)
    {
      ColorDialog dlg = new ColorDialog();
      // AnyColor and FullOpen show the full palette with the custom colour section already open.
      dlg.AnyColor = true;
      dlg.FullOpen = true;
      // Color.Empty is the fallback when the text yields no colour, so the dialog opens on its own
      // default.
      dlg.Color = (new ReportColor(cb.Text, Color.Empty)).Color;

      // ColorDialog has no transparency, so Transparent is shown as White instead.
      if (dlg.Color == Color.Transparent)
      {
        dlg.Color = Color.White;
      }

      // On Cancel the combo text stays as it was and nothing is re-rendered.
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        // Written back as a ReportColor string, which fires the combo's TextChanged handler and so
        // updates the swatch and re-renders.
        cb.Text = new ReportColor(dlg.Color).ToString();
      }
    }

    /// <summary>
    /// Offers the named colours as constants in the expression editor, in addition to fields and
    /// functions.
    /// </summary>
    private void EditColorExpression(ComboBox cb)
    {
      // One ColorStringValue per named colour, handed over as ConstList so the editor offers them
      // as constants.
      ArrayList constList = new ArrayList();
      foreach (string colorName in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
      {
        constList.Add(new ColorStringValue(colorName));
      }

      EditExpression editExpression = new EditExpression();
      // Set only when the combo text exactly equals one of the named colours; the comparison is
      // case-sensitive.
      bool isConst = false;
      foreach (string colorName in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
        if (colorName == cb.Text)
        {
          isConst = true;
          break;
        }
      // An empty box starts the editor at "= " so the user types an expression right away.
      editExpression.InitialValue = String.IsNullOrEmpty(cb.Text) ? "= " : cb.Text;         // Root-Symbol
      // A named colour or an empty box is replaced by a conditional template built from the first
      // field symbol of the dialog's data set; the else branch keeps the current colour. For
      // example, with field "Amount" and colour "Blue" the template is =
      // IIf([Amount]<>"ChangeIt","Red","Blue"). With no symbols, the initial value stays as set
      // above.
      if (isConst || String.IsNullOrEmpty(cb.Text))
      {
        // Only the data set whose Name equals dataSetName is searched for a field symbol.
        foreach (DataSet ds in report.DataSets)
          if (ds.Name == this.dataSetName)
          {
            // The break leaves after the first key that Text2Name enumerates, so the template uses
            // that one symbol.
            foreach (string symbol in ds.Text2Name.Keys)
              if (ds.Name == this.dataSetName && ds.Text2Name.Keys.Count > 0)
              {
                editExpression.InitialValue = "= IIf([" + symbol + "]<>\"ChangeIt\",\"Red\",\"" + cb.Text + "\")";
                break;
              }
          }
      }
      // The editor receives the report and the data set text so it can list that data set's fields
      // next to the colour constants.
      editExpression.Report = this.report;
      editExpression.ConstList = constList;
      editExpression.DataSetText = this.dataSetText;
      // On Cancel the combo text is left untouched.
      if (editExpression.ShowDialog() == DialogResult.OK){
        // An expression that is only "=" counts as no value and clears the box.
        if (editExpression.Value.Trim() == "=")
          cb.Text = "";
        else
          cb.Text = editExpression.Value;
      }
    }

    /// <summary>
    /// Expression icons mark buttons that open the expression editor; Style icons mark colour
    /// pickers and the label style dialog.
    /// </summary>
    private void LoadImageResources()
    {
      // Each GetLocalIcon16 call here and below loads a 16-pixel icon from this assembly's
      // resources; the button images are converted to bitmaps.
      this.Icon = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Action.Properties.ico");

      this.btnValueX.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueY.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueSize.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueHigh.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueLow.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueStart.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueEnd.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueMean.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValueMedian.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValuesAxisLabel.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnValuesToolTip.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();

      // Each colour row has two buttons: the expression icon opens EditColorExpression and the
      // style icon opens the plain colour picker.
      this.btnAppearanceMarkerColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnAppearanceMarkerColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Style.ico").ToBitmap();
      this.btnlblAppearanceMarkerBorderColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnAppearanceMarkerBorderColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Style.ico").ToBitmap();
      this.btnSeriesLineColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnSeriesLineColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Style.ico").ToBitmap();
      this.btnSeriesFillColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnSeriesFillColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Style.ico").ToBitmap();
      this.btnSeriesFillEndColorExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      this.btnSeriesFillEndColor.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Style.ico").ToBitmap();
      this.btnPointLabelsDataLabel.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
      // The style button next to the data label opens StyleProperties on the label's own style.
      this.btnPointLabelsLabelStyle.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Style.ico").ToBitmap();
      this.btnPointLabelsToolTip.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), @"Design.Report.Expression.ico").ToBitmap();
    }

    private void LoadTextResources()
    {
      // Captions are fetched by resource key; label captions get a trailing colon and action
      // buttons a trailing " ...".
      this.tpGeneral.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.Common.General");
      this.cbGeneralSeriesVisible.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.SeriesVisible");
      this.lblSeriesName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.SeriesName") + ":";
      this.lblSeriesType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.SeriesType") + ":";
      this.lblSeriesLegendName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Legend") + ":";
      this.lblSeriesChartAreaName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.ChartArea") + ":";
      this.lblSeriesValueAxisName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.ValueAxis") + ":";
      this.rbSeriesValueAxisPrimary.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Primary");
      this.rbSeriesValueAxisSecondary.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Secondary");
      this.lblSeriesCategoryAxisName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.CategoryAxis") + ":";
      this.rbSeriesCategoryAxisPrimary.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Primary");
      this.rbSeriesCategoryAxisSecondary.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Secondary");
      this.btnSeriesAction.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.SeriesAction") + " ...";
      this.tpValues.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Values");
      this.lblValuesAxisLabel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.AxisLabel") + ":";
      this.lblValuesToolTip.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Tooltip") + ":";
      this.tpAppearance.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Appearance");
      this.cbAppearanceShowMarkers.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.ShowMarkers");
      this.lblMarkerSize.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.MarkerSize") +  ":";
      this.lblAppearanceMarkerType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.MarkerType") + ":";
      this.lblAppearanceMarkerColor.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.MarkerColor") + ":";
      this.lblAppearanceMarkerBorderColor.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.BorderColor") + ":";
      this.lblAppearanceMarkerBorderWidth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.BorderWidth") + ":";
      this.lblSeriesLineStyle.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.LineStyle") + ":";
      this.lblSeriesLineWidth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.LineWidth") + ":";
      this.lblSeriesLineColor.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.LineColor") + ":";
      this.lblSeriesFillColor.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Color") + ":";
      this.lblSeriesFillGradient.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Gradient") + ":";
      this.lblSeriesFillEndColor.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.EndColor") + ":";
      this.tpLegend.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Legend");
      this.cbLegendShowSeriesInLegend.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.ShowSeriesInLegend");
      this.lblLegendLegendText.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.LegendText") + ":";
      this.lblLegendToolTip.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Tooltip") + ":";
      this.btnLegendAction.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.LegendAction") + " ...";
      this.tpPointLabels.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.PointLabels");
      this.cbPointLabelsShowPointLabels.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.ShowPointLabels");
      this.cbPointLabelsUseValueAsLabel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.UseValueAsLabel");
      this.lblPointLabelsDataLabel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.DataLabel") + ":";
      this.lblPointLabelsToolTip.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Tooltip") + ":";
      this.lblPointLabelsPosition.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.Position") + ":";
      this.btnPointLabelsAction.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartSeriesProperties.LabelAction") + " ...";
      // OK and Cancel use the general Text.Get lookup instead of this assembly's local keys.
      this.btnOK.Text = CyraVex.Resources.Text.Get("OK");
      this.btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
      // Sets the window title after all tab and control captions.
      this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), @"CyraVex.Designer.RDLReport.ChartValueProprties");
    }

    /// <summary>
    /// Finds the preview bitmap for a series type in ChartSeriesTypeSubtype.Types;
    /// LoadSeriesTypeSubtype calls it during load, while the type dialog's result supplies its own
    /// file name.
    /// </summary>
    private System.Drawing.Image GetSeriesTypeAndSubtypeImage(ChartSeriesType type, ChartSeriesSubtype subtype, bool d3, bool clustered, string drawingStyle)
    {
      // Stays empty when no entry matches.
      string fileName = "";
      foreach (ChartSeriesTypeSubtype tst in ChartSeriesTypeSubtype.Types)
      {
        // The first entry in ChartSeriesTypeSubtype.Types that matches type, subtype, 3D and
        // clustered wins; an empty drawing style accepts any entry's style.
        if (type == tst.Type && subtype == tst.Subtype && d3 == tst.D3 && clustered == tst.Clustered)
          if (String.IsNullOrEmpty(drawingStyle) || drawingStyle == tst.DrawingStyle)
          {
            fileName = tst.FileName;
            break;
          }
      }
      // Returns null when nothing matches, which leaves the type button without an image.
      if (!String.IsNullOrEmpty(fileName))
        return CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ReportTypes." + fileName + ".bmp");
      return null;
    }

    /// <summary>
    /// Returns the comma-separated value fields a type uses, with the same matching as
    /// GetSeriesTypeAndSubtypeImage, so the image and the enabled editors describe the same table
    /// entry.
    /// </summary>
    private string GetSeriesTypeAndSubtypeFields(ChartSeriesType type, ChartSeriesSubtype subtype, bool d3, bool clustered, string drawingStyle)
    {
      // When no table entry matches, all nine fields are returned, so every value editor stays
      // enabled.
      string fields = "X,Y,Size,Low,High,Start,End,Mean,Median";
      foreach (ChartSeriesTypeSubtype tst in ChartSeriesTypeSubtype.Types)
      {
        if (type == tst.Type && subtype == tst.Subtype && d3 == tst.D3 && clustered == tst.Clustered)
          if (String.IsNullOrEmpty(drawingStyle) || drawingStyle == tst.DrawingStyle)
          {
            fields = tst.Fields;
            break;
          }
      }
      // The result goes straight to EnableFields.
      return fields;
    }

    /// <summary>
    /// Fills the marker group from a marker, or clears it for null. LoadData passes data point 0's
    /// marker, and the Show markers handler passes a newly created default marker.
    /// </summary>
    private void LoadValuesForChartMarker(ChartMarker chartMarker)
    {
      // Items are cleared first because this method also runs each time markers are switched back
      // on, and the lists would otherwise grow.
      this.cbAppearanceMarkerSize.Items.Clear();
      // For example, the list runs 1pt, 2pt and so on up to 100pt; the combo is editable, so a
      // typed size outside this list is also kept and parsed by SaveData.
      for (int i = 1; i <= 100; i += 1)
        this.cbAppearanceMarkerSize.Items.Add(i.ToString() + @"pt");

      this.cbAppearanceMarkerType.Items.Clear();
      // Enum.GetNames lists the ChartMarkerType names in value order, and SaveData parses the
      // chosen name back with Enum.Parse.
      foreach (string str in Enum.GetNames(typeof(ChartMarkerType)))
      {
        // A marker type is selected only when a marker exists and its enum name matches an item.
        int index = this.cbAppearanceMarkerType.Items.Add(str);
        if (chartMarker != null)
          if (chartMarker.Type.ToString() == str)
            this.cbAppearanceMarkerType.SelectedIndex = index;
      }

      // Both colour combos list the named colours so their owner-draw swatches have names to
      // resolve.
      this.cbAppearanceMarkerColorName.Items.Clear();
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
      {
        this.cbAppearanceMarkerColorName.Items.Add(s);
      }
      this.cbAppearanceMarkerBorderColor.Items.Clear();
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
      {
        this.cbAppearanceMarkerBorderColor.Items.Add(s);
      }
      this.cbAppearanceMarkerBorderWidth.Items.Clear();
      // Matching is on the text form of the marker's border width, so only a width whose ToString
      // equals one of the listed names is selected.
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.BorderWidthNames)
      {
        this.cbAppearanceMarkerBorderWidth.Items.Add(s);
        if (chartMarker != null)
          if (chartMarker.Style != null)
            if (chartMarker.Style.BorderWidth.Default.ToString() == s)
              this.cbAppearanceMarkerBorderWidth.Text = chartMarker.Style.BorderWidth.Default.ToString();
      }
      // A marker border width not among BorderWidthNames, or a missing marker or style, falls back
      // to the first listed width.
      if (String.IsNullOrEmpty(this.cbAppearanceMarkerBorderWidth.Text))
        this.cbAppearanceMarkerBorderWidth.Text = CyraVex.Designer.RDLReport.Element.StyleNames.BorderWidthNames[0];

      // Setting Checked to true fires cbAppearanceShowMarkers_CheckedChanged, which enables the
      // group box; the marker already exists, so it is not recreated.
      if (chartMarker == null)
      {
        // Clearing the size text fires cbAppearanceMarkerSize_TextChanged, which renders only when
        // inLoadData is false.
        this.cbAppearanceMarkerSize.Text = "";
        this.cbAppearanceShowMarkers.Checked = false;
      }
      else
      {
        // SaveData writes the marker colours and border width into this Style, so it must exist
        // while the marker does.
        if (chartMarker.Style == null)
          chartMarker.Style = new Style();
        // The size is shown in Unit's text form, which SaveData feeds back through Unit.Parse.
        this.cbAppearanceMarkerSize.Text = chartMarker.Size.ToString();
        this.cbAppearanceShowMarkers.Checked = true;
        // Marker colours are stored as expressions and shown as texts; SaveData reverses this
        // conversion.
        this.cbAppearanceMarkerColorName.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartMarker.Style.Color.ToString());
        // Setting both colour texts fires their TextChanged handlers, which update the swatch
        // labels even during LoadData.
        this.cbAppearanceMarkerBorderColor.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartMarker.Style.BorderColor.Default.ToString());
      }
    }

    /// <summary>
    /// Returns an empty string for an empty id, a missing document or any exception from the
    /// lookup.
    /// </summary>
    private string GetNameOfDocument(string IdStr)
    {
      // A null or empty id skips the lookup.
      if (!string.IsNullOrEmpty(IdStr))
      {
        try
        {
          // The document is looked up by id through the plug-in's client connection; a failure is
          // swallowed by the catch below and ends in an empty name.
          CyraVexDocument doc = CyraVexDocument.GetDocument(CyraVex.Designer.PlugIn.Context.Client.Connection, IdStr, false, true, false);
          if (doc != null)
            return doc.Name;
        }
        catch (Exception)
        {}
      }
      return "";
    }

    /// <summary>
    /// Shows the legend entry settings; the constructor guarantees that the argument is not null.
    /// </summary>
    private void LoadValuesForChartItemInLegend(ChartItemInLegend chartItemInLegend)
    {
      // Setting Checked fires cbLegendShowSeriesInLegend_CheckedChanged, which enables or disables
      // gbLegend; RenderChart stays idle because inLoadData is set.
      this.cbLegendShowSeriesInLegend.Checked = !chartItemInLegend.Hidden;
      // Legend text and tooltip are shown as stored, without ConvertValues2Texts, and SaveData
      // writes them back unconverted.
      this.tbLegendLegendText.Text = chartItemInLegend.LegendText;
      this.tbLegendToolTip.Text = chartItemInLegend.ToolTip;
    }

    /// <summary>
    /// With no label, both checkboxes are cleared and the label editors keep their current
    /// contents.
    /// </summary>
    private void LoadValuesForChartDataLabel(ChartDataLabel chartDataLabel)
    {
      // With no label the group stays disabled, because the designer creates gbPointLabels
      // disabled and only the Show point labels handler enables it.
      if (chartDataLabel == null)
      {
        this.cbPointLabelsShowPointLabels.Checked = false;
        this.cbPointLabelsUseValueAsLabel.Checked = false;
      }
      else
      {
        // Setting Checked fires cbPointLabelsShowPointLabels_CheckedChanged even during load. That
        // handler sets Visible, adds a default style if none exists, and switches to
        // value-as-label when Label is empty, so it changes the clone before any edit.
        this.cbPointLabelsShowPointLabels.Checked = true;
        // Setting this fires cbPointLabelsUseValueAsLabel_CheckedChanged, which enables or
        // disables the label text editor and its button.
        this.cbPointLabelsUseValueAsLabel.Checked = chartDataLabel.UseValueAsLabel;

        // The field symbol lists are filled only when a label exists. Turning labels on later does
        // not fill them, and repeated calls add the items again because they are never cleared.
        foreach (string s in this.reportLayout.Document.GetFieldSymbolsList(this.dataSetText, ""))
        {
          // Both combos get the same plain field symbols, without the Sum and Count variants that
          // the value combos receive.
          this.cbPointLabelsDataLabel.Items.Add(s);
          this.cbPointLabelsToolTip.Items.Add(s);
        }

        // An empty label keeps the combo's previous text.
        if (!String.IsNullOrEmpty(chartDataLabel.Label))
          this.cbPointLabelsDataLabel.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataLabel.Label);
        if (!String.IsNullOrEmpty(chartDataLabel.ToolTip))
          this.cbPointLabelsToolTip.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataLabel.ToolTip);

        // Radio buttons 1 to 9 form a 3 by 3 grid in reading order: 1 to 3 are the top row, 4 to 6
        // the middle row, 7 to 9 the bottom row. A position not listed keeps the designer default,
        // button 2 (Top).
        switch (chartDataLabel.Position)
        {
          // Checking one button clears the others in gbPointLabelsManualPosition and fires the
          // shared position handler, which does nothing during load.
          case ChartDataLabelPosition.Auto:
            this.rbPointLabelsPositionAuto.Checked = true;
            break;
          case ChartDataLabelPosition.TopLeft:
            this.rbPointLabelsPosition1.Checked = true;
            break;
          case ChartDataLabelPosition.Top:
            this.rbPointLabelsPosition2.Checked = true;
            break;
          case ChartDataLabelPosition.TopRight:
            this.rbPointLabelsPosition3.Checked = true;
            break;
          case ChartDataLabelPosition.Left:
            this.rbPointLabelsPosition4.Checked = true;
            break;
          case ChartDataLabelPosition.Center:
            this.rbPointLabelsPosition5.Checked = true;
            break;
          case ChartDataLabelPosition.Right:
            this.rbPointLabelsPosition6.Checked = true;
            break;
          case ChartDataLabelPosition.BottomLeft:
            this.rbPointLabelsPosition7.Checked = true;
            break;
          case ChartDataLabelPosition.Bottom:
            this.rbPointLabelsPosition8.Checked = true;
            break;
          case ChartDataLabelPosition.BottomRight:
            this.rbPointLabelsPosition9.Checked = true;
            break;
        }
      }
    }

    /// <summary>
    /// Must run after cbSeriesChartAreaName has its text, because the 3D and clustered flags are
    /// read from the area with that name.
    /// </summary>
    private void LoadSeriesTypeSubtype()
    {
      // The labels show enum names; the type dialog handler sets them in the same way.
      this.lblSeriesTypeName.Text = this.chartSeries.Type.ToString();
      this.lblSeriesSubTypeName.Text = this.chartSeries.Subtype.ToString();

      // Because the loop does not break, the last area with a matching name is used when names
      // repeat; SaveData applies the same rule.
      ChartArea chartArea = null;
      if (this.chart.ChartAreas != null)
        foreach (ChartArea ca in this.chart.ChartAreas)
          if (ca.Name == this.cbSeriesChartAreaName.Text)
            chartArea = ca;
      // Without 3D properties on the area, d3 and clustered keep their earlier values, which are
      // false on first load.
      if (chartArea != null && chartArea.ChartThreeDProperties != null)
      {
        // These flags belong to the area, so they describe every series drawn in it.
        this.d3 = chartArea.ChartThreeDProperties.Enabled;
        this.clustered = chartArea.ChartThreeDProperties.Clustered;
      }

      // If several DrawingStyle entries exist, the last one wins.
      if (this.chartSeries.CustomProperties != null)
        foreach (CustomProperty cp in this.chartSeries.CustomProperties)
        {
          if (cp.Name == "DrawingStyle")
            this.drawingStyle = cp.Value;
        }
      // Null when no table entry matches, which leaves the button without an image.
      this.btnSeriesTypeAndSubType.Image = GetSeriesTypeAndSubtypeImage(this.chartSeries.Type, this.chartSeries.Subtype, this.d3, this.clustered, this.drawingStyle);

      string fields = GetSeriesTypeAndSubtypeFields(this.chartSeries.Type, this.chartSeries.Subtype, this.d3, this.clustered, this.drawingStyle);
      // Must run before any SaveData, because SaveData nulls every value whose editor is disabled.
      this.EnableFields(fields);
    }

    /// <summary>
    /// Fills a border style combo with four styles and selects bs.
    /// </summary>
    private void FillBorderStyles(ComboBox cb, BorderStyleEnum bs)
    {
      // Cleared so that a repeated call does not duplicate the items.
      cb.Items.Clear();
      cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.None));
      cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Solid));
      cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Dotted));
      cb.Items.Add(Enum.GetName(typeof(BorderStyleEnum), BorderStyleEnum.Dashed));
      // cbSeriesLineStyle is a DropDownList, so setting Text only selects a matching item. A style
      // outside these four leaves the text empty, and the fallback below picks None.
      cb.Text = Enum.GetName(typeof(BorderStyleEnum), bs);
      if (String.IsNullOrEmpty(cb.Text))
        cb.Text = cb.Items[0].ToString();
    }

    /// <summary>
    /// Fills a border width combo with StyleNames.BorderWidthNames and selects the name matching
    /// Width.
    /// </summary>
    private void FillBorderWidths(ComboBox cb, CyraVex.Designer.Controls.Unit.Unit Width)
    {
      cb.Items.Clear();
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.BorderWidthNames)
      {
        cb.Items.Add(s);
        // Compares each listed name with Width.ToString(), so only an identical text selects an
        // item.
        if (s == Width.ToString())
          cb.Text = Width.ToString();
      }
      // Same DropDownList rule: a width not in BorderWidthNames leaves the text empty and falls
      // back to the first name.
      if (String.IsNullOrEmpty(cb.Text))
        cb.Text = CyraVex.Designer.RDLReport.Element.StyleNames.BorderWidthNames[0];
    }

    /// <summary>
    /// Copies the series into the controls tab by tab: General, Values, Appearance, Legend, Point
    /// labels. On the way it creates missing objects on the clone, such as data point 0, its values
    /// object and its style, so that later SaveData calls can write to them directly.
    /// </summary>
    private void LoadData()
    {
      // Cleared at the end; handlers fired in between see it and skip RenderChart.
      inLoadData = true;

      // Field symbols come first, then the Sum and then the Count variants, and every value combo
      // lists them in that order.
      List<string> preFixList = this.reportLayout.Document.GetFieldSymbolsList(dataSetText, "");
      preFixList.AddRange(this.reportLayout.Document.GetFieldSymbolsList(dataSetText, "Sum"));
      preFixList.AddRange(this.reportLayout.Document.GetFieldSymbolsList(dataSetText, "Count"));

      ////General
      this.cbGeneralSeriesVisible.Checked = !this.chartSeries.Hidden;

      // The series label lives on the index-th member without a Group at the deepest static level.
      // This count must match the one in SaveData so both address the same member.
      int index = 0;
      // Both the hierarchy and its member list are optional; without them tbSeriesName stays
      // empty.
      if (this.chart.ChartSeriesHierarchy != null && this.chart.ChartSeriesHierarchy.ChartMembers != null)
        foreach (ChartMember cm in this.GetLowerParentMembers(this.chart.ChartSeriesHierarchy.ChartMembers))
          if (cm.Group == null)
          {
            // For example, with a hierarchy [G -> [S1, S2, S3]] and index 2, the text box shows
            // S3's label.
            if (index == this.index)
              this.tbSeriesName.Text = cm.Label;
            ++index;
          }

      // The combo is editable, so a legend name that is not in this list can still be typed.
      if (this.chart.ChartLegends != null)
        foreach (ChartLegend cl in this.chart.ChartLegends)
          this.cbSeriesLegendName.Items.Add(cl.Name);

      // An empty legend or area name leaves the combo blank instead of picking the first entry.
      if (!String.IsNullOrEmpty(this.chartSeries.LegendName))
        this.cbSeriesLegendName.Text = this.chartSeries.LegendName;

      // The area chosen here decides which area's 3D flags are read below and written back in
      // SaveData.
      if (this.chart.ChartAreas != null)
        foreach (ChartArea ca in this.chart.ChartAreas)
          this.cbSeriesChartAreaName.Items.Add(ca.Name);

      if (!String.IsNullOrEmpty(this.chartSeries.ChartAreaName))
        this.cbSeriesChartAreaName.Text = this.chartSeries.ChartAreaName;

      // Needs the chart area name that was just set.
      this.LoadSeriesTypeSubtype();

      // Checking a radio button fires its CheckedChanged handler, which does not render while
      // inLoadData is set.
      if (!String.IsNullOrEmpty(this.chartSeries.CategoryAxisName) && this.chartSeries.CategoryAxisName == "Secondary")
        this.rbSeriesCategoryAxisSecondary.Checked = true;
      else
        this.rbSeriesCategoryAxisPrimary.Checked = true;

      if (!String.IsNullOrEmpty(this.chartSeries.ValueAxisName) && this.chartSeries.ValueAxisName == "Secondary")
        this.rbSeriesValueAxisSecondary.Checked = true;
      else
        this.rbSeriesValueAxisPrimary.Checked = true;

      ////Values
      if (this.chartSeries.ChartDataPoints == null)
        this.chartSeries.ChartDataPoints = new ChartDataPoints();
      // All value, marker, style, label and action editing works on data point 0, so it must exist
      // with its values object before the controls are filled.
      if (this.chartSeries.ChartDataPoints.Count == 0)
        this.chartSeries.ChartDataPoints.Add(new ChartDataPoint());
      if (this.chartSeries.ChartDataPoints[0].ChartDataPointValues == null)
        this.chartSeries.ChartDataPoints[0].ChartDataPointValues = new ChartDataPointValues();

      // Values are stored as expressions and shown in text form; SaveData converts them back with
      // ConvertTexts2Values.
      ChartDataPointValues chartDataPointValues = this.chartSeries.ChartDataPoints[0].ChartDataPointValues;

      // Each value combo gets the whole symbol list; its text is set only when the stored value is
      // non-empty, otherwise it stays empty.
      foreach (string cb in preFixList)
        this.cbValueX.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.X))
        this.cbValueX.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.X);
      foreach (string cb in preFixList)
        this.cbValueY.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.Y))
        this.cbValueY.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.Y);
      foreach (string cb in preFixList)
        this.cbValueSize.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.Size))
        this.cbValueSize.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.Size);
      foreach (string cb in preFixList)
        this.cbValueLow.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.Low))
        this.cbValueLow.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.Low);
      foreach (string cb in preFixList)
        this.cbValueHigh.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.High))
        this.cbValueHigh.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.High);
      foreach (string cb in preFixList)
        this.cbValueStart.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.Start))
        this.cbValueStart.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.Start);
      foreach (string cb in preFixList)
        this.cbValueEnd.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.End))
        this.cbValueEnd.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.End);
      foreach (string cb in preFixList)
        this.cbValueMean.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.Mean))
        this.cbValueMean.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.Mean);
      foreach (string cb in preFixList)
        this.cbValueMedian.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPointValues.Median))
        this.cbValueMedian.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPointValues.Median);

      // Axis label and tooltip belong to the data point itself rather than to its values object.
      ChartDataPoint chartDataPoint = this.chartSeries.ChartDataPoints[0];
      foreach (string cb in preFixList)
        this.cbValuesAxisLabel.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPoint.AxisLabel))
        this.cbValuesAxisLabel.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPoint.AxisLabel);
      foreach (string cb in preFixList)
        this.cbValuesToolTip.Items.Add(cb);
      if (!String.IsNullOrEmpty(chartDataPoint.ToolTip))
        this.cbValuesToolTip.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, chartDataPoint.ToolTip);

      // Passing null is allowed; it leaves Show markers unchecked.
      this.LoadValuesForChartMarker(this.chartSeries.ChartDataPoints[0].ChartMarker);

      ////Appearance
      if (this.chartSeries.ChartDataPoints[0].Style == null)
        this.chartSeries.ChartDataPoints[0].Style = new Style();
      // Line, fill and gradient settings below all come from this one Style of data point 0.
      Style style = this.chartSeries.ChartDataPoints[0].Style;

      // The Style is created just above, so its BorderStyle, BorderWidth and BorderColor are read
      // from a non-null object.
      this.FillBorderStyles(this.cbSeriesLineStyle, style.BorderStyle.Default);
      this.FillBorderWidths(this.cbSeriesLineWidth, style.BorderWidth.Default);
      // Setting Text fires cbSeriesLineColor_TextChanged, which updates the swatch label; the item
      // list is filled afterwards and does not change the text.
      this.cbSeriesLineColor.Items.Clear();
      this.cbSeriesLineColor.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, style.BorderColor.Default.ToString());
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
      {
        this.cbSeriesLineColor.Items.Add(s);
      }

      // Same pattern for the fill colour, whose swatch falls back to Transparent instead of Black.
      this.cbSeriesFillColorName.Items.Clear();
      this.cbSeriesFillColorName.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, style.Color.ToString());
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
      {
        this.cbSeriesFillColorName.Items.Add(s);
      }

      // The gradient combo lists every BackgroundGradientTypeEnum name, unlike the four fixed
      // border styles.
      this.cbSeriesFillGradient.Items.Clear();
      foreach (string s in Enum.GetNames(typeof(BackgroundGradientTypeEnum)))
      {
        this.cbSeriesFillGradient.Items.Add(s);
      }

      // Same DropDownList rule: an unmatched gradient type leaves the text empty and falls back to
      // None.
      this.cbSeriesFillGradient.Text = Enum.GetName(typeof(BackgroundGradientTypeEnum), style.BackgroundGradientType);
      if (String.IsNullOrEmpty(this.cbSeriesFillGradient.Text))
        this.cbSeriesFillGradient.Text = Enum.GetName(typeof(BackgroundGradientTypeEnum), BackgroundGradientTypeEnum.None);

      // The end colour is loaded and saved whatever gradient type is selected.
      this.cbSeriesFillEndColorName.Items.Clear();
      this.cbSeriesFillEndColorName.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, style.BackgroundGradientEndColor.ToString());
      foreach (string s in CyraVex.Designer.RDLReport.Element.StyleNames.ColorNames)
      {
        this.cbSeriesFillEndColorName.Items.Add(s);
      }

      ////Legend
      this.LoadValuesForChartItemInLegend(this.chartSeries.ChartItemInLegend);

      ////PointLabels
      this.LoadValuesForChartDataLabel(this.chartSeries.ChartDataPoints[0].ChartDataLabel);

      // Handlers fire normally from here on, and each change saves and re-renders.
      inLoadData = false;
    }

    /// <summary>
    /// Follows the first grouped member at each level down to the first level that has no grouped
    /// member, and returns that level. For example, [GroupA -&gt; [S1, S2]] returns [S1, S2]. Empty
    /// child collections are created on the clone as the walk goes.
    /// </summary>
    private ChartMembers GetLowerParentMembers(ChartMembers parentMembers)
    {
      // Only the first member with a Group is followed; any later grouped siblings on the same
      // level are not visited.
      foreach (ChartMember cm in parentMembers)
      {
        // The first grouped member decides the path down.
        if (cm.Group != null)
        {
          // Created on the clone so the recursion has a level to return; an empty level yields no
          // series label.
          if (cm.ChartMembers == null)
            cm.ChartMembers = new ChartMembers();
          return this.GetLowerParentMembers(cm.ChartMembers);
        }
      }
      // Reached when no member at this level has a Group, an empty level included.
      return parentMembers;
    }

    /// <summary>
    /// Writes every control back into the clone in the same tab order as LoadData. It runs on each
    /// preview and once more on OK, so each call rewrites all fields regardless of which control
    /// changed.
    /// </summary>
    private void SaveData()
    {
      ////General
      this.chartSeries.Hidden = !this.cbGeneralSeriesVisible.Checked;

      // Same walk and count as LoadData; the break stops after the matching member so no other
      // label is changed.
      int index = 0;
      // Without a hierarchy no member label is written, but the series Name below still is.
      if (this.chart.ChartSeriesHierarchy != null && this.chart.ChartSeriesHierarchy.ChartMembers != null)
        foreach (ChartMember cm in this.GetLowerParentMembers(this.chart.ChartSeriesHierarchy.ChartMembers))
          if (cm.Group == null)
          {
            if (index == this.index)
            {
              // For example, with index 2 and members [S1, S2, S3] at the deepest level, S3
              // receives the text box contents.
              cm.Label = this.tbSeriesName.Text;
              break;
            }
            ++index;
          }

      // Name and hierarchy label both come from the same text box, so they stay equal after OK.
      this.chartSeries.Name = this.tbSeriesName.Text;
      // Legend and area names are saved as typed, even when they match no legend or area in the
      // chart.
      this.chartSeries.LegendName = this.cbSeriesLegendName.Text;
      this.chartSeries.ChartAreaName = this.cbSeriesChartAreaName.Text;
      // The area is found by the name just saved, so choosing another area carries the current d3
      // and clustered values onto that area.
      ChartArea chartArea = null;
      if (this.chart.ChartAreas != null)
        foreach (ChartArea ca in this.chart.ChartAreas)
          if (ca.Name == this.cbSeriesChartAreaName.Text)
            chartArea = ca;
      // The 3D settings are written to the chart area, so they apply to every series drawn in that
      // area, not just this one.
      if (chartArea != null)
      {
        // The area keeps a ChartThreeDProperties object only while 3D or clustering is on; with
        // both off, the object is removed entirely.
        if (this.d3 || this.clustered)
        {
          // Created only when one of the two flags is on.
          if (chartArea.ChartThreeDProperties == null)
            chartArea.ChartThreeDProperties = new ChartThreeDProperties();
          chartArea.ChartThreeDProperties.Enabled = this.d3;
          chartArea.ChartThreeDProperties.Clustered = this.clustered;
        }
        else
          chartArea.ChartThreeDProperties = null;
      }

      // An empty drawing style drops only the DrawingStyle entry; the collection is removed when
      // nothing else remains.
      if (String.IsNullOrEmpty(this.drawingStyle))
      {
        // Without a collection there is nothing to remove.
        if (this.chartSeries.CustomProperties != null)
        {
          // Stays null until an entry other than DrawingStyle is found, so the series ends up with
          // no collection rather than an empty one.
          CustomProperties kept = null;
          foreach (CustomProperty cp in this.chartSeries.CustomProperties)
            if (cp.Name != "DrawingStyle")
            {
              if (kept == null)
                kept = new CustomProperties();
              kept.Add(cp);
            }
          // For example, entries [DrawingStyle, Foo] become [Foo], and [DrawingStyle] alone
          // becomes null.
          this.chartSeries.CustomProperties = kept;
        }
      }
      else
      {
        // Set once an existing DrawingStyle entry has been updated; only the first such entry is
        // changed.
        bool found = false;
        if (this.chartSeries.CustomProperties != null)
          foreach (CustomProperty cp in this.chartSeries.CustomProperties)
          {
            if (cp.Name == "DrawingStyle")
            {
              cp.Value = this.drawingStyle;
              found = true;
              break;
            }
          }
        else
          this.chartSeries.CustomProperties = new CustomProperties();
        // Adds the entry when the collection was just created or held no DrawingStyle entry.
        if (!found)
        {
          // Appended at the end of the collection.
          CustomProperty cp = new CustomProperty();
          cp.Name = "DrawingStyle";
          cp.Value = this.drawingStyle;
          this.chartSeries.CustomProperties.Add(cp);
        }
      }

      // Always written explicitly; on load, any value other than "Secondary", including empty, is
      // shown as Primary.
      if (this.rbSeriesCategoryAxisSecondary.Checked)
        this.chartSeries.CategoryAxisName = "Secondary";
      else
        this.chartSeries.CategoryAxisName = "Primary";

      // Same rule for the value axis: any state other than the secondary button stores "Primary".
      if (this.rbSeriesValueAxisSecondary.Checked)
        this.chartSeries.ValueAxisName = "Secondary";
      else
        this.chartSeries.ValueAxisName = "Primary";

      ////Values
      ChartDataPointValues chartDataPointValues = this.chartSeries.ChartDataPoints[0].ChartDataPointValues;
      // A value field disabled by EnableFields is cleared, so expressions left over from an
      // earlier series type are not kept in the point.
      if (this.cbValueX.Enabled)
        chartDataPointValues.X = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueX.Text);
      else
        chartDataPointValues.X = null;
      // Each remaining value follows the X pattern: converted from text while its editor is
      // enabled, null otherwise.
      if (this.cbValueY.Enabled)
        chartDataPointValues.Y = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueY.Text);
      else
        chartDataPointValues.Y = null;
      if (this.cbValueSize.Enabled)
        chartDataPointValues.Size = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueSize.Text);
      else
        chartDataPointValues.Size = null;
      if (this.cbValueLow.Enabled)
        chartDataPointValues.Low = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueLow.Text);
      else
        chartDataPointValues.Low = null;
      if (this.cbValueHigh.Enabled)
        chartDataPointValues.High = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueHigh.Text);
      else
        chartDataPointValues.High = null;
      if (this.cbValueStart.Enabled)
        chartDataPointValues.Start = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueStart.Text);
      else
        chartDataPointValues.Start = null;
      if (this.cbValueEnd.Enabled)
        chartDataPointValues.End = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueEnd.Text);
      else
        chartDataPointValues.End = null;
      if (this.cbValueMean.Enabled)
        chartDataPointValues.Mean = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueMean.Text);
      else
        chartDataPointValues.Mean = null;
      if (this.cbValueMedian.Enabled)
        chartDataPointValues.Median = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValueMedian.Text);
      else
        chartDataPointValues.Median = null;

      // Axis label and tooltip are saved for every series type, because EnableFields never
      // disables them.
      ChartDataPoint chartDataPoint = this.chartSeries.ChartDataPoints[0];
      chartDataPoint.AxisLabel = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValuesAxisLabel.Text);
      chartDataPoint.ToolTip = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbValuesToolTip.Text);

      // The marker exists exactly while Show markers is checked, since its handler creates or
      // removes it.
      ChartMarker chartMarker = this.chartSeries.ChartDataPoints[0].ChartMarker;
      // The marker is saved only while it exists; the Show markers checkbox creates it or removes
      // it.
      if (chartMarker != null)
      {
        // The size combo is editable, so this parses whatever text the user typed.
        chartMarker.Size = CyraVex.Designer.Controls.Unit.Unit.Parse(this.cbAppearanceMarkerSize.Text);
        // An empty type selection is saved as Auto rather than parsed.
        if (!String.IsNullOrEmpty(this.cbAppearanceMarkerType.Text))
          chartMarker.Type = (ChartMarkerType)Enum.Parse(typeof(ChartMarkerType), this.cbAppearanceMarkerType.Text);
        else
          chartMarker.Type = ChartMarkerType.Auto;
        // These fallback colours (Transparent for marker fill, Black for marker border) are the
        // same ones the swatch labels use in the TextChanged handlers.
        chartMarker.Style.Color = new ReportColor(this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbAppearanceMarkerColorName.Text), Color.Transparent);
        chartMarker.Style.BorderColor.Default = new ReportColor(this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbAppearanceMarkerBorderColor.Text), Color.Black);
        // The combo is a DropDownList filled from BorderWidthNames, so this parses one of those
        // names.
        chartMarker.Style.BorderWidth.Default = CyraVex.Designer.Controls.Unit.Unit.Parse(this.cbAppearanceMarkerBorderWidth.Text);
      }

      // Created in LoadData if it was missing, so it is not null here.
      Style style = this.chartSeries.ChartDataPoints[0].Style;
      // These Enum.Parse calls rely on the DropDownList combos holding only enum names, which
      // FillBorderStyles and the gradient fallback guarantee.
      style.BorderStyle.Default = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), this.cbSeriesLineStyle.Text);
      // Parses one of the BorderWidthNames, the only values FillBorderWidths puts in the list.
      style.BorderWidth.Default = CyraVex.Designer.Controls.Unit.Unit.Parse(this.cbSeriesLineWidth.Text);
      // The fallbacks mirror the swatch handlers: Black for the line colour, Transparent for the
      // fill and end colours.
      style.BorderColor.Default = new ReportColor(this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbSeriesLineColor.Text), Color.Black);
      style.Color = new ReportColor(this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbSeriesFillColorName.Text), Color.Transparent);
      style.BackgroundGradientType = (BackgroundGradientTypeEnum)Enum.Parse(typeof(BackgroundGradientTypeEnum), this.cbSeriesFillGradient.Text);
      style.BackgroundGradientEndColor = new ReportColor(this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbSeriesFillEndColorName.Text), Color.Transparent);

      ////Legend
      this.chartSeries.ChartItemInLegend.Hidden = !this.cbLegendShowSeriesInLegend.Checked;
      // Stored as typed, matching LoadValuesForChartItemInLegend, which shows them unconverted.
      this.chartSeries.ChartItemInLegend.LegendText = this.tbLegendLegendText.Text;
      this.chartSeries.ChartItemInLegend.ToolTip = this.tbLegendToolTip.Text;

      ////PointLabels
      ChartDataLabel chartDataLabel = this.chartSeries.ChartDataPoints[0].ChartDataLabel;
      // Label settings are saved only while the label exists; the Show point labels checkbox
      // creates it or removes it.
      if (chartDataLabel != null)
      {
        // The label exists exactly while Show point labels is checked, because its handler creates
        // or removes it.
        chartDataLabel.UseValueAsLabel = this.cbPointLabelsUseValueAsLabel.Checked;
        // With value-as-label on, the typed label text stays in the combo but is stored as null.
        if (chartDataLabel.UseValueAsLabel)
          chartDataLabel.Label = null;
        else  
          chartDataLabel.Label = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbPointLabelsDataLabel.Text);
        // The label tooltip is saved even while value-as-label is on.
        chartDataLabel.ToolTip = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.cbPointLabelsToolTip.Text);
        
        // If no position button is checked, the label keeps its previous Position.
        if (this.rbPointLabelsPositionAuto.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.Auto;
        else if (this.rbPointLabelsPosition1.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.TopLeft;
        else if (this.rbPointLabelsPosition2.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.Top;
        else if (this.rbPointLabelsPosition3.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.TopRight;
        else if (this.rbPointLabelsPosition4.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.Left;
        else if (this.rbPointLabelsPosition5.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.Center;
        else if (this.rbPointLabelsPosition6.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.Right;
        else if (this.rbPointLabelsPosition7.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.BottomLeft;
        else if (this.rbPointLabelsPosition8.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.Bottom;
        else if (this.rbPointLabelsPosition9.Checked)
          chartDataLabel.Position = ChartDataLabelPosition.BottomRight;
      }
    }

    /// <summary>
    /// Used for every value, label and tooltip field; unlike EditColorExpression, no constant list
    /// is offered.
    /// </summary>
    private void EditComboboxValue(ComboBox cb)
    {
      // Opens the expression editor on the combo's current text.
      EditExpression editExpression = new EditExpression();
      editExpression.InitialValue = cb.Text;
      editExpression.Report = this.report;
      editExpression.ConstList = null;
      editExpression.DataSetText = this.dataSetText;
      // On Cancel the text stays; on OK the new text reaches the chart at the next SaveData.
      if (editExpression.ShowDialog() == DialogResult.OK){
        // Same rule as EditColorExpression: a bare "=" clears the field.
        if (editExpression.Value.Trim() == "=")
          cb.Text = "";
        else
          cb.Text = editExpression.Value;
      }
    }

    /// <summary>
    /// The value, axis label and value tooltip combos have no change handler, so an edit made here
    /// shows in the preview only when another control next triggers RenderChart, or on OK.
    /// </summary>
    private void btnValueX_Click(object sender, EventArgs e)
    {
      this.EditComboboxValue(this.cbValueX);
    }

    private void btnValueY_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueY);
    }

    private void btnValueSize_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueSize);
    }

    private void btnValueHigh_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueHigh);
    }

    private void btnValueLow_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueLow);
    }

    private void btnValueStart_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueStart);
    }

    private void btnValueEnd_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueEnd);
    }

    private void btnValueMean_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueMean);
    }

    private void btnValueMedian_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValueMedian);
    }

    private void btnValuesAxisLabel_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValuesAxisLabel);
    }

    private void btnValuesToolTip_Click(object sender, System.EventArgs e)
    {
      this.EditComboboxValue(this.cbValuesToolTip);
    }

    /// <summary>
    /// Unchecking discards the marker, so its size, type and colours are lost; checking again
    /// starts from 5pt, Auto and a black border.
    /// </summary>
    private void cbAppearanceShowMarkers_CheckedChanged(object sender, System.EventArgs e)
    {
      // The marker controls are usable only while a marker exists.
      this.gbAppearanceShowMarkers.Enabled = this.cbAppearanceShowMarkers.Checked;
      if (this.cbAppearanceShowMarkers.Checked)
      {
        // An existing marker is kept, so checking the box during load does not replace the stored
        // one.
        if (this.chartSeries.ChartDataPoints[0].ChartMarker == null)
        {
          this.chartSeries.ChartDataPoints[0].ChartMarker = new ChartMarker();
          // For example, a new marker is 5pt with type Auto and a black border; its fill colour is
          // whatever a new Style holds.
          this.chartSeries.ChartDataPoints[0].ChartMarker.Size = CyraVex.Designer.Controls.Unit.Unit.Parse("5pt");
          this.chartSeries.ChartDataPoints[0].ChartMarker.Type = ChartMarkerType.Auto;
          this.chartSeries.ChartDataPoints[0].ChartMarker.Style = new Style();
          this.chartSeries.ChartDataPoints[0].ChartMarker.Style.BorderColor.Default = new ReportColor(Color.Black);

          // Reloading fills the marker combos with the new defaults. Because inLoadData is false
          // here, each value set re-fires its handler, which saves and renders again.
          this.LoadValuesForChartMarker(this.chartSeries.ChartDataPoints[0].ChartMarker);
        }
      }
      else
      {
        // A null marker is the off state that SaveData checks for.
        this.chartSeries.ChartDataPoints[0].ChartMarker = null;
      }

      // During load this returns at once because inLoadData is set.
      this.RenderChart();
    }

    /// <summary>
    /// The swatch is updated even during load, because only RenderChart looks at inLoadData.
    /// </summary>
    private void cbAppearanceMarkerColorName_TextChanged(object sender, System.EventArgs e)
    {
      // The fallback colour matches the one SaveData uses for this field, so the swatch and the
      // saved value agree.
      this.lblAppearanceMarkerColorColor.BackColor = (new ReportColor(this.cbAppearanceMarkerColorName.Text, Color.Transparent)).Color;

      this.RenderChart();
    }

    private void btnAppearanceMarkerColorExpression_Click(object sender, System.EventArgs e)
    {
      this.EditColorExpression(this.cbAppearanceMarkerColorName);
    }

    /// <summary>
    /// Wired to btnAppearanceMarkerColor; it edits the marker fill colour.
    /// </summary>
    private void btnFontColor_Click(object sender, System.EventArgs e)
    {
      this.EditColor(this.cbAppearanceMarkerColorName);
    }

    private void cbAppearanceMarkerBorderColor_TextChanged(object sender, System.EventArgs e)
    {
      // Black fallback, the same one SaveData uses for the marker border.
      this.lblAppearanceMarkerBorderColorColor.BackColor = (new ReportColor(this.cbAppearanceMarkerBorderColor.Text, Color.Black)).Color;

      this.RenderChart();
    }

    private void btnlblAppearanceMarkerBorderColorExpression_Click(object sender, System.EventArgs e)
    {
      this.EditColorExpression(this.cbAppearanceMarkerBorderColor);
    }

    private void btnAppearanceMarkerBorderColor_Click(object sender, System.EventArgs e)
    {
      this.EditColor(this.cbAppearanceMarkerBorderColor);
    }

    private void cbSeriesLineColor_TextChanged(object sender, System.EventArgs e)
    {
      // Black fallback for the line colour, matching SaveData.
      this.lblSeriesLineColorColor.BackColor = (new ReportColor(this.cbSeriesLineColor.Text, Color.Black)).Color;

      this.RenderChart();
    }

    private void btnSeriesLineColorExpression_Click(object sender, System.EventArgs e)
    {
      this.EditColorExpression(this.cbSeriesLineColor);
    }

    private void btnSeriesLineColor_Click(object sender, System.EventArgs e)
    {
      this.EditColor(this.cbSeriesLineColor);
    }

    private void cbSeriesFillColorName_TextChanged(object sender, System.EventArgs e)
    {
      // Transparent fallback for the fill colour, matching SaveData.
      this.lblSeriesFillColorColor.BackColor = (new ReportColor(this.cbSeriesFillColorName.Text, Color.Transparent)).Color;

      this.RenderChart();
    }

    private void btnSeriesFillColorExpression_Click(object sender, System.EventArgs e)
    {
      this.EditColorExpression(this.cbSeriesFillColorName);
    }

    private void btnSeriesFillColor_Click(object sender, System.EventArgs e)
    {
      this.EditColor(this.cbSeriesFillColorName);
    }

    private void cbSeriesFillEndColorName_TextChanged(object sender, System.EventArgs e)
    {
      // Transparent fallback for the gradient end colour, matching SaveData.
      this.lblSeriesFillEndColorColor.BackColor = (new ReportColor(this.cbSeriesFillEndColorName.Text, Color.Transparent)).Color;

      this.RenderChart();
    }

    private void btnSeriesFillEndColorExpression_Click(object sender, System.EventArgs e)
    {
      this.EditColorExpression(this.cbSeriesFillEndColorName);
    }

    private void btnSeriesFillEndColor_Click(object sender, System.EventArgs e)
    {
      this.EditColor(this.cbSeriesFillEndColorName);
    }

    /// <summary>
    /// Only enabling changes here; legend text and tooltip are saved even while the group is
    /// disabled.
    /// </summary>
    private void cbLegendShowSeriesInLegend_CheckedChanged(object sender, System.EventArgs e)
    {
      // The ChartItemInLegend object is kept either way; SaveData writes its Hidden flag from this
      // checkbox.
      this.gbLegend.Enabled = this.cbLegendShowSeriesInLegend.Checked;

      this.RenderChart();
    }

    /// <summary>
    /// Unchecking discards the whole label, including its style and action; checking again starts
    /// from the defaults below.
    /// </summary>
    private void cbPointLabelsShowPointLabels_CheckedChanged(object sender, System.EventArgs e)
    {
      // The label editors are usable only while the label exists.
      this.gbPointLabels.Enabled = this.cbPointLabelsShowPointLabels.Checked;
      if (this.cbPointLabelsShowPointLabels.Checked)
      {
        // An existing label is kept, so the load path can check this box without losing the stored
        // label.
        if (this.chartSeries.ChartDataPoints[0].ChartDataLabel == null)
        {
          this.chartSeries.ChartDataPoints[0].ChartDataLabel = new ChartDataLabel();
        }
        this.chartSeries.ChartDataPoints[0].ChartDataLabel.Visible = true;
        // Defaults (black text, solid black border, yellow background) are applied only when no
        // style exists, so an existing style is kept.
        if (this.chartSeries.ChartDataPoints[0].ChartDataLabel.Style == null)
        {
          this.chartSeries.ChartDataPoints[0].ChartDataLabel.Style = new Style();
          Style style = this.chartSeries.ChartDataPoints[0].ChartDataLabel.Style;
          style.Color = new ReportColor(Color.Black);
          style.BorderColor.Default = new ReportColor(Color.Black);
          style.BorderStyle.Default = BorderStyleEnum.Solid;
          style.BackgroundColor = new ReportColor(Color.Yellow);
        }
        // An empty label expression has nothing to show, so the point value is used and the box is
        // ticked; ticking fires cbPointLabelsUseValueAsLabel_CheckedChanged.
        if (String.IsNullOrEmpty(this.chartSeries.ChartDataPoints[0].ChartDataLabel.Label))
        {
          this.chartSeries.ChartDataPoints[0].ChartDataLabel.UseValueAsLabel = true;
          this.cbPointLabelsUseValueAsLabel.Checked = true;
        }
      }
      else
      {
        // With the label gone, SaveData skips all label fields.
        this.chartSeries.ChartDataPoints[0].ChartDataLabel = null;
      }

      this.RenderChart();
    }

    /// <summary>
    /// Only the editors are disabled; their text is kept, so unticking restores the previous
    /// expression.
    /// </summary>
    private void cbPointLabelsUseValueAsLabel_CheckedChanged(object sender, System.EventArgs e)
    {
      // The label text editor and its expression button are enabled exactly when the box is
      // cleared.
      if (this.cbPointLabelsUseValueAsLabel.Checked)
      {
        this.cbPointLabelsDataLabel.Enabled = false;
        this.btnPointLabelsDataLabel.Enabled = false;
      }
      else
      {
        this.cbPointLabelsDataLabel.Enabled = true;
        this.btnPointLabelsDataLabel.Enabled = true;
      }

      this.RenderChart();
    }

    private void btnPointLabelsDataLabel_Click(object sender, System.EventArgs e)
    {
      // Edits the label text; SaveData stores it only while value-as-label is off.
      this.EditComboboxValue(this.cbPointLabelsDataLabel);
    }

    private void btnPointLabelsToolTip_Click(object sender, System.EventArgs e)
    {
      // The tooltip editor stays enabled whatever value-as-label is set to.
      this.EditComboboxValue(this.cbPointLabelsToolTip);
    }

    /// <summary>
    /// ChartDataLabel is not null here because the button sits in gbPointLabels, which is enabled
    /// only while point labels are on.
    /// </summary>
    private void btnPointLabelsLabelStyle_Click(object sender, System.EventArgs e)
    {
      // A label can exist without a style, so one is created for the dialog to edit.
      if (this.chartSeries.ChartDataPoints[0].ChartDataLabel.Style == null)
      {
        this.chartSeries.ChartDataPoints[0].ChartDataLabel.Style = new Style();
      }
      // The style dialog edits the label style object in place; the preview is refreshed only when
      // it returns OK.
      StyleProperties styleProperties = new StyleProperties(this.chartSeries.ChartDataPoints[0].ChartDataLabel.Style, StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.WithoutGradient | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins, this.reportLayout, this.dataSetName);
      if (styleProperties.ShowDialog() == DialogResult.OK)
        this.RenderChart();
    }

    private void btnSeriesTypeAndSubType_Click(object sender, System.EventArgs e)
    {
      // Passes the current selection so the type dialog opens on it; the trailing empty strings
      // fill FileName and Fields, which the dialog's result supplies.
      ChartSeriesTypeForm stForm = new ChartSeriesTypeForm(new ChartSeriesTypeSubtype(this.chartSeries.Type, this.chartSeries.Subtype, this.drawingStyle, this.d3, this.clustered, "", ""));
      if (stForm.ShowDialog() == DialogResult.OK)
      {
        // Type and subtype go onto the series at once, while drawing style and the 3D flags go
        // into fields that SaveData writes to the custom properties and the chart area.
        this.chartSeries.Type = stForm.SeriesType.Type;
        this.chartSeries.Subtype = stForm.SeriesType.Subtype;
        this.drawingStyle = stForm.SeriesType.DrawingStyle;
        this.d3 = stForm.SeriesType.D3;
        this.clustered = stForm.SeriesType.Clustered;
        // The image comes straight from the chosen entry's FileName rather than through
        // GetSeriesTypeAndSubtypeImage.
        this.btnSeriesTypeAndSubType.Image = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ReportTypes." + stForm.SeriesType.FileName + ".bmp");
        this.lblSeriesTypeName.Text = stForm.SeriesType.Type.ToString();
        this.lblSeriesSubTypeName.Text = stForm.SeriesType.Subtype.ToString();

        // Runs before the RenderChart below, so that save already nulls the value fields the new
        // type does not use.
        this.EnableFields(stForm.SeriesType.Fields);
      }
      // Also runs after Cancel; then it only saves the unchanged controls and renders again.
      this.RenderChart();
    }

    /// <summary>
    /// Disables all nine value editors and then enables only those named in the list. For example,
    /// "X,Y" leaves only X and Y editable. Names must match exactly, because no spaces are trimmed,
    /// and unknown names are ignored.
    /// </summary>
    private void EnableFields(string fields)
    {
      // Everything is disabled first, so a field that is not in the new list ends up disabled even
      // if the previous type used it.
      this.cbValueX.Enabled = false;
      this.cbValueY.Enabled = false;
      this.cbValueLow.Enabled = false;
      this.cbValueHigh.Enabled = false;
      this.cbValueStart.Enabled = false;
      this.cbValueEnd.Enabled = false;
      this.cbValueSize.Enabled = false;
      this.cbValueMean.Enabled = false;
      this.cbValueMedian.Enabled = false;
      this.btnValueX.Enabled = false;
      this.btnValueY.Enabled = false;
      this.btnValueLow.Enabled = false;
      this.btnValueHigh.Enabled = false;
      this.btnValueStart.Enabled = false;
      this.btnValueEnd.Enabled = false;
      this.btnValueSize.Enabled = false;
      this.btnValueMean.Enabled = false;
      this.btnValueMedian.Enabled = false;
      // The list comes from ChartSeriesTypeSubtype.Fields or the nine-field default in
      // GetSeriesTypeAndSubtypeFields.
      foreach (string field in fields.Split(",".ToCharArray()))
      {
        // For example, "X,Y,Size" enables X, Y and Size and leaves Low, High, Start, End, Mean and
        // Median disabled.
        if (field == "X")
        {
          this.cbValueX.Enabled = true;
          this.btnValueX.Enabled = true;
        }
        else if (field == "Y")
        {
          this.cbValueY.Enabled = true;
          this.btnValueY.Enabled = true;
        }
        else if (field == "Size")
        {
          this.cbValueSize.Enabled = true;
          this.btnValueSize.Enabled = true;
        }
        else if (field == "High")
        {
          this.cbValueHigh.Enabled = true;
          this.btnValueHigh.Enabled = true;
        }
        else if (field == "Low")
        {
          this.cbValueLow.Enabled = true;
          this.btnValueLow.Enabled = true;
        }
        else if (field == "Start")
        {
          this.cbValueStart.Enabled = true;
          this.btnValueStart.Enabled = true;
        }
        else if (field == "End")
        {
          this.cbValueEnd.Enabled = true;
          this.btnValueEnd.Enabled = true;
        }
        else if (field == "Mean")
        {
          this.cbValueMean.Enabled = true;
          this.btnValueMean.Enabled = true;
        }
        else if (field == "Median")
        {
          this.cbValueMedian.Enabled = true;
          this.btnValueMedian.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Fires only when a list item is selected; a typed legend name is not rendered until another
    /// control changes.
    /// </summary>
    private void cbSeriesLegendName_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// Choosing another area does not reload d3 and clustered; the next SaveData writes the current
    /// values onto the newly selected area.
    /// </summary>
    private void cbSeriesChartAreaName_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// Both buttons of a pair raise CheckedChanged on every switch; rendering only for the newly
    /// checked one avoids a second render.
    /// </summary>
    private void rbSeriesValueAxisPrimary_CheckedChanged(object sender, System.EventArgs e)
    {
      // Also fires during LoadData when the stored axis is applied, where RenderChart does
      // nothing.
      if (this.rbSeriesValueAxisPrimary.Checked){
        this.RenderChart();
      }
    }

    private void rbSeriesValueAxisSecondary_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.rbSeriesValueAxisSecondary.Checked){
        this.RenderChart();
      }
    }

    private void rbSeriesCategoryAxisPrimary_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.rbSeriesCategoryAxisPrimary.Checked){
        this.RenderChart();
      }
    }

    private void rbSeriesCategoryAxisSecondary_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.rbSeriesCategoryAxisSecondary.Checked){
        this.RenderChart();
      }
    }

    /// <summary>
    /// The new visibility reaches the series as Hidden through the SaveData inside RenderChart.
    /// </summary>
    private void cbGeneralSeriesVisible_CheckedChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// Fires on every keystroke in the editable size combo, so each typed character triggers a save
    /// and a render.
    /// </summary>
    private void cbAppearanceMarkerSize_TextChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    private void cbAppearanceMarkerType_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// Line style, line width and gradient are DropDownLists, so a selection is the only way they
    /// change.
    /// </summary>
    private void cbSeriesLineStyle_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    private void cbSeriesLineWidth_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    private void cbSeriesFillGradient_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// The legend tooltip box has no such handler; its text is saved at the next render or on OK.
    /// </summary>
    private void tbLegendLegendText_TextChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// Renders on every keystroke in the label text.
    /// </summary>
    private void cbPointLabelsDataLabel_TextChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    private void cbPointLabelsToolTip_TextChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// Shared by Auto and all nine grid buttons. Changing the choice fires it twice, once for the
    /// button that loses the check and once for the one that gains it, so the chart renders twice.
    /// </summary>
    private void rbPointLabelsPositionAuto_CheckedChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    private void cbAppearanceMarkerBorderWidth_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.RenderChart();
    }

    /// <summary>
    /// An empty ActionInfo is created so the dialog has an object to edit. Edits land in the clone
    /// and reach the chart only on OK.
    /// </summary>
    private void btnSeriesAction_Click(object sender, System.EventArgs e)
    {
      // The new ActionInfo stays on the clone even if the action dialog is cancelled.
      if (this.chartSeries.ChartDataPoints[0].ActionInfo == null)
      {
        this.chartSeries.ChartDataPoints[0].ActionInfo = new ActionInfo();
      }
      ActionInfoProperties actionInfoProperties = new ActionInfoProperties(this.chartSeries.ChartDataPoints[0].ActionInfo, this.dataSetText, this.reportLayout, this.report);
      // The result is not checked and no preview render follows; the action reaches the original
      // chart only through the clone on OK.
      actionInfoProperties.ShowDialog();
    }

    private void btnLegendAction_Click(object sender, System.EventArgs e)
    {
      // Same pattern for the legend entry, which exists from the constructor onward.
      if (this.chartSeries.ChartItemInLegend.ActionInfo == null)
      {
        this.chartSeries.ChartItemInLegend.ActionInfo = new ActionInfo();
      }
      ActionInfoProperties actionInfoProperties = new ActionInfoProperties(this.chartSeries.ChartItemInLegend.ActionInfo, this.dataSetText, this.reportLayout, this.report);
      actionInfoProperties.ShowDialog();
    }

    /// <summary>
    /// Reachable only while point labels are on, because the button sits in gbPointLabels, so
    /// ChartDataLabel exists.
    /// </summary>
    private void btnPointLabelsAction_Click(object sender, System.EventArgs e)
    {
      // The label's ActionInfo is created on first use, as for the series and legend actions.
      if (this.chartSeries.ChartDataPoints[0].ChartDataLabel.ActionInfo == null)
      {
        this.chartSeries.ChartDataPoints[0].ChartDataLabel.ActionInfo = new ActionInfo();
      }
      ActionInfoProperties actionInfoProperties = new ActionInfoProperties(this.chartSeries.ChartDataPoints[0].ChartDataLabel.ActionInfo, this.dataSetText, this.reportLayout, this.report);
      actionInfoProperties.ShowDialog();
    }

    /// <summary>
    /// Disposes the designer container; the controls in the form's Controls collection are disposed
    /// by the base Form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.cbGeneralSeriesVisible = new System.Windows.Forms.CheckBox();
            this.btnSeriesAction = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbSeriesCategoryAxisPrimary = new System.Windows.Forms.RadioButton();
            this.rbSeriesCategoryAxisSecondary = new System.Windows.Forms.RadioButton();
            this.lblSeriesCategoryAxisName = new System.Windows.Forms.Label();
            this.gbSeriesValueAxis = new System.Windows.Forms.GroupBox();
            this.rbSeriesValueAxisPrimary = new System.Windows.Forms.RadioButton();
            this.rbSeriesValueAxisSecondary = new System.Windows.Forms.RadioButton();
            this.lblSeriesValueAxisName = new System.Windows.Forms.Label();
            this.cbSeriesChartAreaName = new System.Windows.Forms.ComboBox();
            this.lblSeriesChartAreaName = new System.Windows.Forms.Label();
            this.cbSeriesLegendName = new System.Windows.Forms.ComboBox();
            this.lblSeriesLegendName = new System.Windows.Forms.Label();
            this.lblSeriesSubTypeName = new System.Windows.Forms.Label();
            this.lblSeriesTypeName = new System.Windows.Forms.Label();
            this.lblSeriesType = new System.Windows.Forms.Label();
            this.btnSeriesTypeAndSubType = new System.Windows.Forms.Button();
            this.tbSeriesName = new System.Windows.Forms.TextBox();
            this.lblSeriesName = new System.Windows.Forms.Label();
            this.tpValues = new System.Windows.Forms.TabPage();
            this.btnValuesToolTip = new System.Windows.Forms.Button();
            this.cbValuesToolTip = new System.Windows.Forms.ComboBox();
            this.lblValuesToolTip = new System.Windows.Forms.Label();
            this.btnValuesAxisLabel = new System.Windows.Forms.Button();
            this.cbValuesAxisLabel = new System.Windows.Forms.ComboBox();
            this.lblValuesAxisLabel = new System.Windows.Forms.Label();
            this.btnValueMedian = new System.Windows.Forms.Button();
            this.cbValueMedian = new System.Windows.Forms.ComboBox();
            this.lblValueMedian = new System.Windows.Forms.Label();
            this.btnValueMean = new System.Windows.Forms.Button();
            this.cbValueMean = new System.Windows.Forms.ComboBox();
            this.lblValueMean = new System.Windows.Forms.Label();
            this.btnValueEnd = new System.Windows.Forms.Button();
            this.cbValueEnd = new System.Windows.Forms.ComboBox();
            this.lblValueEnd = new System.Windows.Forms.Label();
            this.btnValueStart = new System.Windows.Forms.Button();
            this.cbValueStart = new System.Windows.Forms.ComboBox();
            this.lblValueStart = new System.Windows.Forms.Label();
            this.btnValueLow = new System.Windows.Forms.Button();
            this.cbValueLow = new System.Windows.Forms.ComboBox();
            this.lblValueLow = new System.Windows.Forms.Label();
            this.btnValueHigh = new System.Windows.Forms.Button();
            this.cbValueHigh = new System.Windows.Forms.ComboBox();
            this.lblValueHigh = new System.Windows.Forms.Label();
            this.btnValueSize = new System.Windows.Forms.Button();
            this.cbValueSize = new System.Windows.Forms.ComboBox();
            this.lblValueSize = new System.Windows.Forms.Label();
            this.btnValueY = new System.Windows.Forms.Button();
            this.cbValueY = new System.Windows.Forms.ComboBox();
            this.lblValueY = new System.Windows.Forms.Label();
            this.btnValueX = new System.Windows.Forms.Button();
            this.cbValueX = new System.Windows.Forms.ComboBox();
            this.lblValueX = new System.Windows.Forms.Label();
            this.tpAppearance = new System.Windows.Forms.TabPage();
            this.btnSeriesFillEndColorExpression = new System.Windows.Forms.Button();
            this.btnSeriesFillColorExpression = new System.Windows.Forms.Button();
            this.cbSeriesFillEndColorName = new System.Windows.Forms.ComboBox();
            this.cbSeriesFillColorName = new System.Windows.Forms.ComboBox();
            this.btnSeriesFillEndColor = new System.Windows.Forms.Button();
            this.lblSeriesFillEndColorColor = new System.Windows.Forms.Label();
            this.lblSeriesFillEndColor = new System.Windows.Forms.Label();
            this.cbSeriesFillGradient = new System.Windows.Forms.ComboBox();
            this.lblSeriesFillGradient = new System.Windows.Forms.Label();
            this.btnSeriesFillColor = new System.Windows.Forms.Button();
            this.lblSeriesFillColorColor = new System.Windows.Forms.Label();
            this.lblSeriesFillColor = new System.Windows.Forms.Label();
            this.lblSeriesLineColor = new System.Windows.Forms.Label();
            this.btnSeriesLineColorExpression = new System.Windows.Forms.Button();
            this.cbSeriesLineColor = new System.Windows.Forms.ComboBox();
            this.btnSeriesLineColor = new System.Windows.Forms.Button();
            this.lblSeriesLineColorColor = new System.Windows.Forms.Label();
            this.cbSeriesLineWidth = new System.Windows.Forms.ComboBox();
            this.lblSeriesLineWidth = new System.Windows.Forms.Label();
            this.cbSeriesLineStyle = new System.Windows.Forms.ComboBox();
            this.lblSeriesLineStyle = new System.Windows.Forms.Label();
            this.gbAppearanceShowMarkers = new System.Windows.Forms.GroupBox();
            this.cbAppearanceMarkerBorderWidth = new System.Windows.Forms.ComboBox();
            this.lblAppearanceMarkerBorderWidth = new System.Windows.Forms.Label();
            this.lblAppearanceMarkerBorderColor = new System.Windows.Forms.Label();
            this.btnlblAppearanceMarkerBorderColorExpression = new System.Windows.Forms.Button();
            this.cbAppearanceMarkerBorderColor = new System.Windows.Forms.ComboBox();
            this.btnAppearanceMarkerBorderColor = new System.Windows.Forms.Button();
            this.lblAppearanceMarkerBorderColorColor = new System.Windows.Forms.Label();
            this.btnAppearanceMarkerColorExpression = new System.Windows.Forms.Button();
            this.cbAppearanceMarkerColorName = new System.Windows.Forms.ComboBox();
            this.btnAppearanceMarkerColor = new System.Windows.Forms.Button();
            this.lblAppearanceMarkerColorColor = new System.Windows.Forms.Label();
            this.lblAppearanceMarkerColor = new System.Windows.Forms.Label();
            this.cbAppearanceMarkerType = new System.Windows.Forms.ComboBox();
            this.lblAppearanceMarkerType = new System.Windows.Forms.Label();
            this.cbAppearanceMarkerSize = new System.Windows.Forms.ComboBox();
            this.lblMarkerSize = new System.Windows.Forms.Label();
            this.cbAppearanceShowMarkers = new System.Windows.Forms.CheckBox();
            this.tpLegend = new System.Windows.Forms.TabPage();
            this.gbLegend = new System.Windows.Forms.GroupBox();
            this.btnLegendAction = new System.Windows.Forms.Button();
            this.lblLegendLegendText = new System.Windows.Forms.Label();
            this.tbLegendLegendText = new System.Windows.Forms.TextBox();
            this.tbLegendToolTip = new System.Windows.Forms.TextBox();
            this.lblLegendToolTip = new System.Windows.Forms.Label();
            this.cbLegendShowSeriesInLegend = new System.Windows.Forms.CheckBox();
            this.tpPointLabels = new System.Windows.Forms.TabPage();
            this.gbPointLabels = new System.Windows.Forms.GroupBox();
            this.cbPointLabelsToolTip = new System.Windows.Forms.ComboBox();
            this.btnPointLabelsToolTip = new System.Windows.Forms.Button();
            this.btnPointLabelsAction = new System.Windows.Forms.Button();
            this.lblPointLabelsToolTip = new System.Windows.Forms.Label();
            this.cbPointLabelsUseValueAsLabel = new System.Windows.Forms.CheckBox();
            this.btnPointLabelsLabelStyle = new System.Windows.Forms.Button();
            this.gbPointLabelsManualPosition = new System.Windows.Forms.GroupBox();
            this.rbPointLabelsPositionAuto = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition9 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition8 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition7 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition6 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition5 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition4 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition3 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition2 = new System.Windows.Forms.RadioButton();
            this.rbPointLabelsPosition1 = new System.Windows.Forms.RadioButton();
            this.lblPointLabelsPosition = new System.Windows.Forms.Label();
            this.btnPointLabelsDataLabel = new System.Windows.Forms.Button();
            this.cbPointLabelsDataLabel = new System.Windows.Forms.ComboBox();
            this.lblPointLabelsDataLabel = new System.Windows.Forms.Label();
            this.cbPointLabelsShowPointLabels = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbSeriesValueAxis.SuspendLayout();
            this.tpValues.SuspendLayout();
            this.tpAppearance.SuspendLayout();
            this.gbAppearanceShowMarkers.SuspendLayout();
            this.tpLegend.SuspendLayout();
            this.gbLegend.SuspendLayout();
            this.tpPointLabels.SuspendLayout();
            this.gbPointLabels.SuspendLayout();
            this.gbPointLabelsManualPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Controls.Add(this.tpValues);
            this.tabControl.Controls.Add(this.tpAppearance);
            this.tabControl.Controls.Add(this.tpLegend);
            this.tabControl.Controls.Add(this.tpPointLabels);
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(478, 386);
            this.tabControl.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
            this.tpGeneral.Controls.Add(this.cbGeneralSeriesVisible);
            this.tpGeneral.Controls.Add(this.btnSeriesAction);
            this.tpGeneral.Controls.Add(this.groupBox1);
            this.tpGeneral.Controls.Add(this.lblSeriesCategoryAxisName);
            this.tpGeneral.Controls.Add(this.gbSeriesValueAxis);
            this.tpGeneral.Controls.Add(this.lblSeriesValueAxisName);
            this.tpGeneral.Controls.Add(this.cbSeriesChartAreaName);
            this.tpGeneral.Controls.Add(this.lblSeriesChartAreaName);
            this.tpGeneral.Controls.Add(this.cbSeriesLegendName);
            this.tpGeneral.Controls.Add(this.lblSeriesLegendName);
            this.tpGeneral.Controls.Add(this.lblSeriesSubTypeName);
            this.tpGeneral.Controls.Add(this.lblSeriesTypeName);
            this.tpGeneral.Controls.Add(this.lblSeriesType);
            this.tpGeneral.Controls.Add(this.btnSeriesTypeAndSubType);
            this.tpGeneral.Controls.Add(this.tbSeriesName);
            this.tpGeneral.Controls.Add(this.lblSeriesName);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Size = new System.Drawing.Size(470, 360);
            this.tpGeneral.TabIndex = 4;
            this.tpGeneral.Text = "General";
            // 
            // cbGeneralSeriesVisible
            // 
            this.cbGeneralSeriesVisible.AutoSize = true;
            this.cbGeneralSeriesVisible.Location = new System.Drawing.Point(16, 13);
            this.cbGeneralSeriesVisible.Name = "cbGeneralSeriesVisible";
            this.cbGeneralSeriesVisible.Size = new System.Drawing.Size(87, 17);
            this.cbGeneralSeriesVisible.TabIndex = 0;
            this.cbGeneralSeriesVisible.Text = "Series visible";
            this.cbGeneralSeriesVisible.UseVisualStyleBackColor = true;
            this.cbGeneralSeriesVisible.CheckedChanged += new System.EventHandler(this.cbGeneralSeriesVisible_CheckedChanged);
            // 
            // btnSeriesAction
            // 
            this.btnSeriesAction.Location = new System.Drawing.Point(13, 319);
            this.btnSeriesAction.Name = "btnSeriesAction";
            this.btnSeriesAction.Size = new System.Drawing.Size(124, 23);
            this.btnSeriesAction.TabIndex = 15;
            this.btnSeriesAction.Text = "Series action ...";
            this.btnSeriesAction.UseVisualStyleBackColor = true;
            this.btnSeriesAction.Click += new System.EventHandler(this.btnSeriesAction_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbSeriesCategoryAxisPrimary);
            this.groupBox1.Controls.Add(this.rbSeriesCategoryAxisSecondary);
            this.groupBox1.Location = new System.Drawing.Point(137, 248);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(311, 50);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            // 
            // rbSeriesCategoryAxisPrimary
            // 
            this.rbSeriesCategoryAxisPrimary.AutoSize = true;
            this.rbSeriesCategoryAxisPrimary.Location = new System.Drawing.Point(18, 19);
            this.rbSeriesCategoryAxisPrimary.Name = "rbSeriesCategoryAxisPrimary";
            this.rbSeriesCategoryAxisPrimary.Size = new System.Drawing.Size(59, 17);
            this.rbSeriesCategoryAxisPrimary.TabIndex = 0;
            this.rbSeriesCategoryAxisPrimary.TabStop = true;
            this.rbSeriesCategoryAxisPrimary.Text = "Primary";
            this.rbSeriesCategoryAxisPrimary.UseVisualStyleBackColor = true;
            this.rbSeriesCategoryAxisPrimary.CheckedChanged += new System.EventHandler(this.rbSeriesCategoryAxisPrimary_CheckedChanged);
            // 
            // rbSeriesCategoryAxisSecondary
            // 
            this.rbSeriesCategoryAxisSecondary.AutoSize = true;
            this.rbSeriesCategoryAxisSecondary.Location = new System.Drawing.Point(172, 19);
            this.rbSeriesCategoryAxisSecondary.Name = "rbSeriesCategoryAxisSecondary";
            this.rbSeriesCategoryAxisSecondary.Size = new System.Drawing.Size(76, 17);
            this.rbSeriesCategoryAxisSecondary.TabIndex = 1;
            this.rbSeriesCategoryAxisSecondary.TabStop = true;
            this.rbSeriesCategoryAxisSecondary.Text = "Secondary";
            this.rbSeriesCategoryAxisSecondary.UseVisualStyleBackColor = true;
            this.rbSeriesCategoryAxisSecondary.CheckedChanged += new System.EventHandler(this.rbSeriesCategoryAxisSecondary_CheckedChanged);
            // 
            // lblSeriesCategoryAxisName
            // 
            this.lblSeriesCategoryAxisName.AutoSize = true;
            this.lblSeriesCategoryAxisName.Location = new System.Drawing.Point(13, 258);
            this.lblSeriesCategoryAxisName.Name = "lblSeriesCategoryAxisName";
            this.lblSeriesCategoryAxisName.Size = new System.Drawing.Size(73, 13);
            this.lblSeriesCategoryAxisName.TabIndex = 13;
            this.lblSeriesCategoryAxisName.Text = "Category axis:";
            // 
            // gbSeriesValueAxis
            // 
            this.gbSeriesValueAxis.Controls.Add(this.rbSeriesValueAxisPrimary);
            this.gbSeriesValueAxis.Controls.Add(this.rbSeriesValueAxisSecondary);
            this.gbSeriesValueAxis.Location = new System.Drawing.Point(137, 194);
            this.gbSeriesValueAxis.Name = "gbSeriesValueAxis";
            this.gbSeriesValueAxis.Size = new System.Drawing.Size(311, 48);
            this.gbSeriesValueAxis.TabIndex = 12;
            this.gbSeriesValueAxis.TabStop = false;
            // 
            // rbSeriesValueAxisPrimary
            // 
            this.rbSeriesValueAxisPrimary.AutoSize = true;
            this.rbSeriesValueAxisPrimary.Location = new System.Drawing.Point(18, 19);
            this.rbSeriesValueAxisPrimary.Name = "rbSeriesValueAxisPrimary";
            this.rbSeriesValueAxisPrimary.Size = new System.Drawing.Size(59, 17);
            this.rbSeriesValueAxisPrimary.TabIndex = 0;
            this.rbSeriesValueAxisPrimary.TabStop = true;
            this.rbSeriesValueAxisPrimary.Text = "Primary";
            this.rbSeriesValueAxisPrimary.UseVisualStyleBackColor = true;
            this.rbSeriesValueAxisPrimary.CheckedChanged += new System.EventHandler(this.rbSeriesValueAxisPrimary_CheckedChanged);
            // 
            // rbSeriesValueAxisSecondary
            // 
            this.rbSeriesValueAxisSecondary.AutoSize = true;
            this.rbSeriesValueAxisSecondary.Location = new System.Drawing.Point(172, 19);
            this.rbSeriesValueAxisSecondary.Name = "rbSeriesValueAxisSecondary";
            this.rbSeriesValueAxisSecondary.Size = new System.Drawing.Size(76, 17);
            this.rbSeriesValueAxisSecondary.TabIndex = 1;
            this.rbSeriesValueAxisSecondary.TabStop = true;
            this.rbSeriesValueAxisSecondary.Text = "Secondary";
            this.rbSeriesValueAxisSecondary.UseVisualStyleBackColor = true;
            this.rbSeriesValueAxisSecondary.CheckedChanged += new System.EventHandler(this.rbSeriesValueAxisSecondary_CheckedChanged);
            // 
            // lblSeriesValueAxisName
            // 
            this.lblSeriesValueAxisName.AutoSize = true;
            this.lblSeriesValueAxisName.Location = new System.Drawing.Point(13, 204);
            this.lblSeriesValueAxisName.Name = "lblSeriesValueAxisName";
            this.lblSeriesValueAxisName.Size = new System.Drawing.Size(58, 13);
            this.lblSeriesValueAxisName.TabIndex = 11;
            this.lblSeriesValueAxisName.Text = "Value axis:";
            // 
            // cbSeriesChartAreaName
            // 
            this.cbSeriesChartAreaName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesChartAreaName.FormattingEnabled = true;
            this.cbSeriesChartAreaName.Location = new System.Drawing.Point(137, 167);
            this.cbSeriesChartAreaName.Name = "cbSeriesChartAreaName";
            this.cbSeriesChartAreaName.Size = new System.Drawing.Size(316, 21);
            this.cbSeriesChartAreaName.TabIndex = 10;
            this.cbSeriesChartAreaName.SelectedIndexChanged += new System.EventHandler(this.cbSeriesChartAreaName_SelectedIndexChanged);
            // 
            // lblSeriesChartAreaName
            // 
            this.lblSeriesChartAreaName.AutoSize = true;
            this.lblSeriesChartAreaName.Location = new System.Drawing.Point(13, 170);
            this.lblSeriesChartAreaName.Name = "lblSeriesChartAreaName";
            this.lblSeriesChartAreaName.Size = new System.Drawing.Size(88, 13);
            this.lblSeriesChartAreaName.TabIndex = 9;
            this.lblSeriesChartAreaName.Text = "Chart area name:";
            // 
            // cbSeriesLegendName
            // 
            this.cbSeriesLegendName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesLegendName.FormattingEnabled = true;
            this.cbSeriesLegendName.Location = new System.Drawing.Point(137, 133);
            this.cbSeriesLegendName.Name = "cbSeriesLegendName";
            this.cbSeriesLegendName.Size = new System.Drawing.Size(316, 21);
            this.cbSeriesLegendName.TabIndex = 8;
            this.cbSeriesLegendName.SelectedIndexChanged += new System.EventHandler(this.cbSeriesLegendName_SelectedIndexChanged);
            // 
            // lblSeriesLegendName
            // 
            this.lblSeriesLegendName.AutoSize = true;
            this.lblSeriesLegendName.Location = new System.Drawing.Point(13, 141);
            this.lblSeriesLegendName.Name = "lblSeriesLegendName";
            this.lblSeriesLegendName.Size = new System.Drawing.Size(75, 13);
            this.lblSeriesLegendName.TabIndex = 7;
            this.lblSeriesLegendName.Text = "Legend name:";
            // 
            // lblSeriesSubTypeName
            // 
            this.lblSeriesSubTypeName.AutoSize = true;
            this.lblSeriesSubTypeName.Location = new System.Drawing.Point(211, 98);
            this.lblSeriesSubTypeName.Name = "lblSeriesSubTypeName";
            this.lblSeriesSubTypeName.Size = new System.Drawing.Size(74, 13);
            this.lblSeriesSubTypeName.TabIndex = 6;
            this.lblSeriesSubTypeName.Text = "SubtypeName";
            // 
            // lblSeriesTypeName
            // 
            this.lblSeriesTypeName.AutoSize = true;
            this.lblSeriesTypeName.Location = new System.Drawing.Point(211, 73);
            this.lblSeriesTypeName.Name = "lblSeriesTypeName";
            this.lblSeriesTypeName.Size = new System.Drawing.Size(59, 13);
            this.lblSeriesTypeName.TabIndex = 5;
            this.lblSeriesTypeName.Text = "TypeName";
            // 
            // lblSeriesType
            // 
            this.lblSeriesType.AutoSize = true;
            this.lblSeriesType.Location = new System.Drawing.Point(13, 73);
            this.lblSeriesType.Name = "lblSeriesType";
            this.lblSeriesType.Size = new System.Drawing.Size(62, 13);
            this.lblSeriesType.TabIndex = 3;
            this.lblSeriesType.Text = "Series type:";
            // 
            // btnSeriesTypeAndSubType
            // 
            this.btnSeriesTypeAndSubType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSeriesTypeAndSubType.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Area3D;
            this.btnSeriesTypeAndSubType.Location = new System.Drawing.Point(137, 68);
            this.btnSeriesTypeAndSubType.Name = "btnSeriesTypeAndSubType";
            this.btnSeriesTypeAndSubType.Size = new System.Drawing.Size(52, 52);
            this.btnSeriesTypeAndSubType.TabIndex = 4;
            this.btnSeriesTypeAndSubType.UseVisualStyleBackColor = true;
            this.btnSeriesTypeAndSubType.Click += new System.EventHandler(this.btnSeriesTypeAndSubType_Click);
            // 
            // tbSeriesName
            // 
            this.tbSeriesName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSeriesName.Location = new System.Drawing.Point(137, 42);
            this.tbSeriesName.Name = "tbSeriesName";
            this.tbSeriesName.Size = new System.Drawing.Size(316, 20);
            this.tbSeriesName.TabIndex = 2;
            // 
            // lblSeriesName
            // 
            this.lblSeriesName.AutoSize = true;
            this.lblSeriesName.Location = new System.Drawing.Point(13, 44);
            this.lblSeriesName.Name = "lblSeriesName";
            this.lblSeriesName.Size = new System.Drawing.Size(68, 13);
            this.lblSeriesName.TabIndex = 1;
            this.lblSeriesName.Text = "Series name:";
            // 
            // tpValues
            // 
            this.tpValues.BackColor = System.Drawing.SystemColors.Control;
            this.tpValues.Controls.Add(this.btnValuesToolTip);
            this.tpValues.Controls.Add(this.cbValuesToolTip);
            this.tpValues.Controls.Add(this.lblValuesToolTip);
            this.tpValues.Controls.Add(this.btnValuesAxisLabel);
            this.tpValues.Controls.Add(this.cbValuesAxisLabel);
            this.tpValues.Controls.Add(this.lblValuesAxisLabel);
            this.tpValues.Controls.Add(this.btnValueMedian);
            this.tpValues.Controls.Add(this.cbValueMedian);
            this.tpValues.Controls.Add(this.lblValueMedian);
            this.tpValues.Controls.Add(this.btnValueMean);
            this.tpValues.Controls.Add(this.cbValueMean);
            this.tpValues.Controls.Add(this.lblValueMean);
            this.tpValues.Controls.Add(this.btnValueEnd);
            this.tpValues.Controls.Add(this.cbValueEnd);
            this.tpValues.Controls.Add(this.lblValueEnd);
            this.tpValues.Controls.Add(this.btnValueStart);
            this.tpValues.Controls.Add(this.cbValueStart);
            this.tpValues.Controls.Add(this.lblValueStart);
            this.tpValues.Controls.Add(this.btnValueLow);
            this.tpValues.Controls.Add(this.cbValueLow);
            this.tpValues.Controls.Add(this.lblValueLow);
            this.tpValues.Controls.Add(this.btnValueHigh);
            this.tpValues.Controls.Add(this.cbValueHigh);
            this.tpValues.Controls.Add(this.lblValueHigh);
            this.tpValues.Controls.Add(this.btnValueSize);
            this.tpValues.Controls.Add(this.cbValueSize);
            this.tpValues.Controls.Add(this.lblValueSize);
            this.tpValues.Controls.Add(this.btnValueY);
            this.tpValues.Controls.Add(this.cbValueY);
            this.tpValues.Controls.Add(this.lblValueY);
            this.tpValues.Controls.Add(this.btnValueX);
            this.tpValues.Controls.Add(this.cbValueX);
            this.tpValues.Controls.Add(this.lblValueX);
            this.tpValues.Location = new System.Drawing.Point(4, 22);
            this.tpValues.Name = "tpValues";
            this.tpValues.Padding = new System.Windows.Forms.Padding(3);
            this.tpValues.Size = new System.Drawing.Size(470, 360);
            this.tpValues.TabIndex = 0;
            this.tpValues.Text = "Values";
            // 
            // btnValuesToolTip
            // 
            this.btnValuesToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValuesToolTip.Location = new System.Drawing.Point(426, 308);
            this.btnValuesToolTip.Name = "btnValuesToolTip";
            this.btnValuesToolTip.Size = new System.Drawing.Size(28, 22);
            this.btnValuesToolTip.TabIndex = 32;
            this.btnValuesToolTip.UseVisualStyleBackColor = true;
            this.btnValuesToolTip.Click += new System.EventHandler(this.btnValuesToolTip_Click);
            // 
            // cbValuesToolTip
            // 
            this.cbValuesToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValuesToolTip.FormattingEnabled = true;
            this.cbValuesToolTip.Location = new System.Drawing.Point(130, 308);
            this.cbValuesToolTip.Name = "cbValuesToolTip";
            this.cbValuesToolTip.Size = new System.Drawing.Size(289, 21);
            this.cbValuesToolTip.TabIndex = 31;
            // 
            // lblValuesToolTip
            // 
            this.lblValuesToolTip.AutoSize = true;
            this.lblValuesToolTip.Location = new System.Drawing.Point(6, 311);
            this.lblValuesToolTip.Name = "lblValuesToolTip";
            this.lblValuesToolTip.Size = new System.Drawing.Size(42, 13);
            this.lblValuesToolTip.TabIndex = 30;
            this.lblValuesToolTip.Text = "Tooltip:";
            // 
            // btnValuesAxisLabel
            // 
            this.btnValuesAxisLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValuesAxisLabel.Location = new System.Drawing.Point(426, 281);
            this.btnValuesAxisLabel.Name = "btnValuesAxisLabel";
            this.btnValuesAxisLabel.Size = new System.Drawing.Size(28, 22);
            this.btnValuesAxisLabel.TabIndex = 29;
            this.btnValuesAxisLabel.UseVisualStyleBackColor = true;
            this.btnValuesAxisLabel.Click += new System.EventHandler(this.btnValuesAxisLabel_Click);
            // 
            // cbValuesAxisLabel
            // 
            this.cbValuesAxisLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValuesAxisLabel.FormattingEnabled = true;
            this.cbValuesAxisLabel.Location = new System.Drawing.Point(130, 281);
            this.cbValuesAxisLabel.Name = "cbValuesAxisLabel";
            this.cbValuesAxisLabel.Size = new System.Drawing.Size(289, 21);
            this.cbValuesAxisLabel.TabIndex = 28;
            // 
            // lblValuesAxisLabel
            // 
            this.lblValuesAxisLabel.AutoSize = true;
            this.lblValuesAxisLabel.Location = new System.Drawing.Point(6, 284);
            this.lblValuesAxisLabel.Name = "lblValuesAxisLabel";
            this.lblValuesAxisLabel.Size = new System.Drawing.Size(54, 13);
            this.lblValuesAxisLabel.TabIndex = 27;
            this.lblValuesAxisLabel.Text = "Axis label:";
            // 
            // btnValueMedian
            // 
            this.btnValueMedian.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueMedian.Location = new System.Drawing.Point(426, 226);
            this.btnValueMedian.Name = "btnValueMedian";
            this.btnValueMedian.Size = new System.Drawing.Size(28, 22);
            this.btnValueMedian.TabIndex = 26;
            this.btnValueMedian.UseVisualStyleBackColor = true;
            this.btnValueMedian.Click += new System.EventHandler(this.btnValueMedian_Click);
            // 
            // cbValueMedian
            // 
            this.cbValueMedian.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueMedian.FormattingEnabled = true;
            this.cbValueMedian.Location = new System.Drawing.Point(130, 226);
            this.cbValueMedian.Name = "cbValueMedian";
            this.cbValueMedian.Size = new System.Drawing.Size(289, 21);
            this.cbValueMedian.TabIndex = 25;
            // 
            // lblValueMedian
            // 
            this.lblValueMedian.AutoSize = true;
            this.lblValueMedian.Location = new System.Drawing.Point(6, 229);
            this.lblValueMedian.Name = "lblValueMedian";
            this.lblValueMedian.Size = new System.Drawing.Size(45, 13);
            this.lblValueMedian.TabIndex = 24;
            this.lblValueMedian.Text = "Median:";
            // 
            // btnValueMean
            // 
            this.btnValueMean.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueMean.Location = new System.Drawing.Point(426, 199);
            this.btnValueMean.Name = "btnValueMean";
            this.btnValueMean.Size = new System.Drawing.Size(28, 22);
            this.btnValueMean.TabIndex = 23;
            this.btnValueMean.UseVisualStyleBackColor = true;
            this.btnValueMean.Click += new System.EventHandler(this.btnValueMean_Click);
            // 
            // cbValueMean
            // 
            this.cbValueMean.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueMean.FormattingEnabled = true;
            this.cbValueMean.Location = new System.Drawing.Point(130, 199);
            this.cbValueMean.Name = "cbValueMean";
            this.cbValueMean.Size = new System.Drawing.Size(289, 21);
            this.cbValueMean.TabIndex = 22;
            // 
            // lblValueMean
            // 
            this.lblValueMean.AutoSize = true;
            this.lblValueMean.Location = new System.Drawing.Point(6, 202);
            this.lblValueMean.Name = "lblValueMean";
            this.lblValueMean.Size = new System.Drawing.Size(37, 13);
            this.lblValueMean.TabIndex = 21;
            this.lblValueMean.Text = "Mean:";
            // 
            // btnValueEnd
            // 
            this.btnValueEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueEnd.Location = new System.Drawing.Point(426, 172);
            this.btnValueEnd.Name = "btnValueEnd";
            this.btnValueEnd.Size = new System.Drawing.Size(28, 22);
            this.btnValueEnd.TabIndex = 20;
            this.btnValueEnd.UseVisualStyleBackColor = true;
            this.btnValueEnd.Click += new System.EventHandler(this.btnValueEnd_Click);
            // 
            // cbValueEnd
            // 
            this.cbValueEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueEnd.FormattingEnabled = true;
            this.cbValueEnd.Location = new System.Drawing.Point(130, 172);
            this.cbValueEnd.Name = "cbValueEnd";
            this.cbValueEnd.Size = new System.Drawing.Size(289, 21);
            this.cbValueEnd.TabIndex = 19;
            // 
            // lblValueEnd
            // 
            this.lblValueEnd.AutoSize = true;
            this.lblValueEnd.Location = new System.Drawing.Point(6, 175);
            this.lblValueEnd.Name = "lblValueEnd";
            this.lblValueEnd.Size = new System.Drawing.Size(29, 13);
            this.lblValueEnd.TabIndex = 18;
            this.lblValueEnd.Text = "End:";
            // 
            // btnValueStart
            // 
            this.btnValueStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueStart.Location = new System.Drawing.Point(426, 145);
            this.btnValueStart.Name = "btnValueStart";
            this.btnValueStart.Size = new System.Drawing.Size(28, 22);
            this.btnValueStart.TabIndex = 17;
            this.btnValueStart.UseVisualStyleBackColor = true;
            this.btnValueStart.Click += new System.EventHandler(this.btnValueStart_Click);
            // 
            // cbValueStart
            // 
            this.cbValueStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueStart.FormattingEnabled = true;
            this.cbValueStart.Location = new System.Drawing.Point(130, 145);
            this.cbValueStart.Name = "cbValueStart";
            this.cbValueStart.Size = new System.Drawing.Size(289, 21);
            this.cbValueStart.TabIndex = 16;
            // 
            // lblValueStart
            // 
            this.lblValueStart.AutoSize = true;
            this.lblValueStart.Location = new System.Drawing.Point(6, 148);
            this.lblValueStart.Name = "lblValueStart";
            this.lblValueStart.Size = new System.Drawing.Size(32, 13);
            this.lblValueStart.TabIndex = 15;
            this.lblValueStart.Text = "Start:";
            // 
            // btnValueLow
            // 
            this.btnValueLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueLow.Location = new System.Drawing.Point(426, 118);
            this.btnValueLow.Name = "btnValueLow";
            this.btnValueLow.Size = new System.Drawing.Size(28, 22);
            this.btnValueLow.TabIndex = 14;
            this.btnValueLow.UseVisualStyleBackColor = true;
            this.btnValueLow.Click += new System.EventHandler(this.btnValueLow_Click);
            // 
            // cbValueLow
            // 
            this.cbValueLow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueLow.FormattingEnabled = true;
            this.cbValueLow.Location = new System.Drawing.Point(130, 118);
            this.cbValueLow.Name = "cbValueLow";
            this.cbValueLow.Size = new System.Drawing.Size(289, 21);
            this.cbValueLow.TabIndex = 13;
            // 
            // lblValueLow
            // 
            this.lblValueLow.AutoSize = true;
            this.lblValueLow.Location = new System.Drawing.Point(6, 121);
            this.lblValueLow.Name = "lblValueLow";
            this.lblValueLow.Size = new System.Drawing.Size(30, 13);
            this.lblValueLow.TabIndex = 12;
            this.lblValueLow.Text = "Low:";
            // 
            // btnValueHigh
            // 
            this.btnValueHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueHigh.Location = new System.Drawing.Point(426, 91);
            this.btnValueHigh.Name = "btnValueHigh";
            this.btnValueHigh.Size = new System.Drawing.Size(28, 22);
            this.btnValueHigh.TabIndex = 11;
            this.btnValueHigh.UseVisualStyleBackColor = true;
            this.btnValueHigh.Click += new System.EventHandler(this.btnValueHigh_Click);
            // 
            // cbValueHigh
            // 
            this.cbValueHigh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueHigh.FormattingEnabled = true;
            this.cbValueHigh.Location = new System.Drawing.Point(130, 91);
            this.cbValueHigh.Name = "cbValueHigh";
            this.cbValueHigh.Size = new System.Drawing.Size(289, 21);
            this.cbValueHigh.TabIndex = 10;
            // 
            // lblValueHigh
            // 
            this.lblValueHigh.AutoSize = true;
            this.lblValueHigh.Location = new System.Drawing.Point(6, 94);
            this.lblValueHigh.Name = "lblValueHigh";
            this.lblValueHigh.Size = new System.Drawing.Size(32, 13);
            this.lblValueHigh.TabIndex = 9;
            this.lblValueHigh.Text = "High:";
            // 
            // btnValueSize
            // 
            this.btnValueSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueSize.Location = new System.Drawing.Point(426, 64);
            this.btnValueSize.Name = "btnValueSize";
            this.btnValueSize.Size = new System.Drawing.Size(28, 22);
            this.btnValueSize.TabIndex = 8;
            this.btnValueSize.UseVisualStyleBackColor = true;
            this.btnValueSize.Click += new System.EventHandler(this.btnValueSize_Click);
            // 
            // cbValueSize
            // 
            this.cbValueSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueSize.FormattingEnabled = true;
            this.cbValueSize.Location = new System.Drawing.Point(130, 64);
            this.cbValueSize.Name = "cbValueSize";
            this.cbValueSize.Size = new System.Drawing.Size(289, 21);
            this.cbValueSize.TabIndex = 7;
            // 
            // lblValueSize
            // 
            this.lblValueSize.AutoSize = true;
            this.lblValueSize.Location = new System.Drawing.Point(6, 67);
            this.lblValueSize.Name = "lblValueSize";
            this.lblValueSize.Size = new System.Drawing.Size(30, 13);
            this.lblValueSize.TabIndex = 6;
            this.lblValueSize.Text = "Size:";
            // 
            // btnValueY
            // 
            this.btnValueY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueY.Location = new System.Drawing.Point(426, 37);
            this.btnValueY.Name = "btnValueY";
            this.btnValueY.Size = new System.Drawing.Size(28, 22);
            this.btnValueY.TabIndex = 5;
            this.btnValueY.UseVisualStyleBackColor = true;
            this.btnValueY.Click += new System.EventHandler(this.btnValueY_Click);
            // 
            // cbValueY
            // 
            this.cbValueY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueY.FormattingEnabled = true;
            this.cbValueY.Location = new System.Drawing.Point(130, 37);
            this.cbValueY.Name = "cbValueY";
            this.cbValueY.Size = new System.Drawing.Size(289, 21);
            this.cbValueY.TabIndex = 4;
            // 
            // lblValueY
            // 
            this.lblValueY.AutoSize = true;
            this.lblValueY.Location = new System.Drawing.Point(6, 40);
            this.lblValueY.Name = "lblValueY";
            this.lblValueY.Size = new System.Drawing.Size(17, 13);
            this.lblValueY.TabIndex = 3;
            this.lblValueY.Text = "Y:";
            // 
            // btnValueX
            // 
            this.btnValueX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValueX.Location = new System.Drawing.Point(426, 10);
            this.btnValueX.Name = "btnValueX";
            this.btnValueX.Size = new System.Drawing.Size(28, 22);
            this.btnValueX.TabIndex = 2;
            this.btnValueX.UseVisualStyleBackColor = true;
            this.btnValueX.Click += new System.EventHandler(this.btnValueX_Click);
            // 
            // cbValueX
            // 
            this.cbValueX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbValueX.FormattingEnabled = true;
            this.cbValueX.Location = new System.Drawing.Point(130, 10);
            this.cbValueX.Name = "cbValueX";
            this.cbValueX.Size = new System.Drawing.Size(289, 21);
            this.cbValueX.TabIndex = 1;
            // 
            // lblValueX
            // 
            this.lblValueX.AutoSize = true;
            this.lblValueX.Location = new System.Drawing.Point(6, 13);
            this.lblValueX.Name = "lblValueX";
            this.lblValueX.Size = new System.Drawing.Size(17, 13);
            this.lblValueX.TabIndex = 0;
            this.lblValueX.Text = "X:";
            // 
            // tpAppearance
            // 
            this.tpAppearance.BackColor = System.Drawing.SystemColors.Control;
            this.tpAppearance.Controls.Add(this.btnSeriesFillEndColorExpression);
            this.tpAppearance.Controls.Add(this.btnSeriesFillColorExpression);
            this.tpAppearance.Controls.Add(this.cbSeriesFillEndColorName);
            this.tpAppearance.Controls.Add(this.cbSeriesFillColorName);
            this.tpAppearance.Controls.Add(this.btnSeriesFillEndColor);
            this.tpAppearance.Controls.Add(this.lblSeriesFillEndColorColor);
            this.tpAppearance.Controls.Add(this.lblSeriesFillEndColor);
            this.tpAppearance.Controls.Add(this.cbSeriesFillGradient);
            this.tpAppearance.Controls.Add(this.lblSeriesFillGradient);
            this.tpAppearance.Controls.Add(this.btnSeriesFillColor);
            this.tpAppearance.Controls.Add(this.lblSeriesFillColorColor);
            this.tpAppearance.Controls.Add(this.lblSeriesFillColor);
            this.tpAppearance.Controls.Add(this.lblSeriesLineColor);
            this.tpAppearance.Controls.Add(this.btnSeriesLineColorExpression);
            this.tpAppearance.Controls.Add(this.cbSeriesLineColor);
            this.tpAppearance.Controls.Add(this.btnSeriesLineColor);
            this.tpAppearance.Controls.Add(this.lblSeriesLineColorColor);
            this.tpAppearance.Controls.Add(this.cbSeriesLineWidth);
            this.tpAppearance.Controls.Add(this.lblSeriesLineWidth);
            this.tpAppearance.Controls.Add(this.cbSeriesLineStyle);
            this.tpAppearance.Controls.Add(this.lblSeriesLineStyle);
            this.tpAppearance.Controls.Add(this.gbAppearanceShowMarkers);
            this.tpAppearance.Controls.Add(this.cbAppearanceShowMarkers);
            this.tpAppearance.Location = new System.Drawing.Point(4, 22);
            this.tpAppearance.Name = "tpAppearance";
            this.tpAppearance.Padding = new System.Windows.Forms.Padding(3);
            this.tpAppearance.Size = new System.Drawing.Size(470, 360);
            this.tpAppearance.TabIndex = 1;
            this.tpAppearance.Text = "Appearance";
            // 
            // btnSeriesFillEndColorExpression
            // 
            this.btnSeriesFillEndColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeriesFillEndColorExpression.Location = new System.Drawing.Point(367, 315);
            this.btnSeriesFillEndColorExpression.Name = "btnSeriesFillEndColorExpression";
            this.btnSeriesFillEndColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnSeriesFillEndColorExpression.TabIndex = 21;
            this.btnSeriesFillEndColorExpression.UseVisualStyleBackColor = true;
            this.btnSeriesFillEndColorExpression.Click += new System.EventHandler(this.btnSeriesFillEndColorExpression_Click);
            // 
            // btnSeriesFillColorExpression
            // 
            this.btnSeriesFillColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeriesFillColorExpression.Location = new System.Drawing.Point(367, 249);
            this.btnSeriesFillColorExpression.Name = "btnSeriesFillColorExpression";
            this.btnSeriesFillColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnSeriesFillColorExpression.TabIndex = 14;
            this.btnSeriesFillColorExpression.UseVisualStyleBackColor = true;
            this.btnSeriesFillColorExpression.Click += new System.EventHandler(this.btnSeriesFillColorExpression_Click);
            // 
            // cbSeriesFillEndColorName
            // 
            this.cbSeriesFillEndColorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesFillEndColorName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSeriesFillEndColorName.FormattingEnabled = true;
            this.cbSeriesFillEndColorName.Location = new System.Drawing.Point(150, 315);
            this.cbSeriesFillEndColorName.Name = "cbSeriesFillEndColorName";
            this.cbSeriesFillEndColorName.Size = new System.Drawing.Size(211, 21);
            this.cbSeriesFillEndColorName.TabIndex = 20;
            this.cbSeriesFillEndColorName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbSeriesFillEndColorName.TextChanged += new System.EventHandler(this.cbSeriesFillEndColorName_TextChanged);
            // 
            // cbSeriesFillColorName
            // 
            this.cbSeriesFillColorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesFillColorName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSeriesFillColorName.FormattingEnabled = true;
            this.cbSeriesFillColorName.Location = new System.Drawing.Point(150, 251);
            this.cbSeriesFillColorName.Name = "cbSeriesFillColorName";
            this.cbSeriesFillColorName.Size = new System.Drawing.Size(211, 21);
            this.cbSeriesFillColorName.TabIndex = 13;
            this.cbSeriesFillColorName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbSeriesFillColorName.TextChanged += new System.EventHandler(this.cbSeriesFillColorName_TextChanged);
            // 
            // btnSeriesFillEndColor
            // 
            this.btnSeriesFillEndColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeriesFillEndColor.Location = new System.Drawing.Point(401, 315);
            this.btnSeriesFillEndColor.Name = "btnSeriesFillEndColor";
            this.btnSeriesFillEndColor.Size = new System.Drawing.Size(28, 23);
            this.btnSeriesFillEndColor.TabIndex = 22;
            this.btnSeriesFillEndColor.UseVisualStyleBackColor = true;
            this.btnSeriesFillEndColor.Click += new System.EventHandler(this.btnSeriesFillEndColor_Click);
            // 
            // lblSeriesFillEndColorColor
            // 
            this.lblSeriesFillEndColorColor.BackColor = System.Drawing.Color.Black;
            this.lblSeriesFillEndColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeriesFillEndColorColor.Location = new System.Drawing.Point(123, 314);
            this.lblSeriesFillEndColorColor.Name = "lblSeriesFillEndColorColor";
            this.lblSeriesFillEndColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblSeriesFillEndColorColor.TabIndex = 19;
            // 
            // lblSeriesFillEndColor
            // 
            this.lblSeriesFillEndColor.AutoSize = true;
            this.lblSeriesFillEndColor.Location = new System.Drawing.Point(7, 320);
            this.lblSeriesFillEndColor.Name = "lblSeriesFillEndColor";
            this.lblSeriesFillEndColor.Size = new System.Drawing.Size(55, 13);
            this.lblSeriesFillEndColor.TabIndex = 18;
            this.lblSeriesFillEndColor.Text = "End color:";
            // 
            // cbSeriesFillGradient
            // 
            this.cbSeriesFillGradient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesFillGradient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSeriesFillGradient.FormattingEnabled = true;
            this.cbSeriesFillGradient.Location = new System.Drawing.Point(123, 283);
            this.cbSeriesFillGradient.Name = "cbSeriesFillGradient";
            this.cbSeriesFillGradient.Size = new System.Drawing.Size(238, 21);
            this.cbSeriesFillGradient.TabIndex = 17;
            this.cbSeriesFillGradient.SelectedIndexChanged += new System.EventHandler(this.cbSeriesFillGradient_SelectedIndexChanged);
            // 
            // lblSeriesFillGradient
            // 
            this.lblSeriesFillGradient.AutoSize = true;
            this.lblSeriesFillGradient.Location = new System.Drawing.Point(7, 286);
            this.lblSeriesFillGradient.Name = "lblSeriesFillGradient";
            this.lblSeriesFillGradient.Size = new System.Drawing.Size(50, 13);
            this.lblSeriesFillGradient.TabIndex = 16;
            this.lblSeriesFillGradient.Text = "Gradient:";
            // 
            // btnSeriesFillColor
            // 
            this.btnSeriesFillColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeriesFillColor.Location = new System.Drawing.Point(401, 249);
            this.btnSeriesFillColor.Name = "btnSeriesFillColor";
            this.btnSeriesFillColor.Size = new System.Drawing.Size(28, 23);
            this.btnSeriesFillColor.TabIndex = 15;
            this.btnSeriesFillColor.UseVisualStyleBackColor = true;
            this.btnSeriesFillColor.Click += new System.EventHandler(this.btnSeriesFillColor_Click);
            // 
            // lblSeriesFillColorColor
            // 
            this.lblSeriesFillColorColor.BackColor = System.Drawing.Color.Black;
            this.lblSeriesFillColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeriesFillColorColor.Location = new System.Drawing.Point(123, 251);
            this.lblSeriesFillColorColor.Name = "lblSeriesFillColorColor";
            this.lblSeriesFillColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblSeriesFillColorColor.TabIndex = 12;
            // 
            // lblSeriesFillColor
            // 
            this.lblSeriesFillColor.AutoSize = true;
            this.lblSeriesFillColor.Location = new System.Drawing.Point(7, 254);
            this.lblSeriesFillColor.Name = "lblSeriesFillColor";
            this.lblSeriesFillColor.Size = new System.Drawing.Size(34, 13);
            this.lblSeriesFillColor.TabIndex = 11;
            this.lblSeriesFillColor.Text = "Color:";
            // 
            // lblSeriesLineColor
            // 
            this.lblSeriesLineColor.AutoSize = true;
            this.lblSeriesLineColor.Location = new System.Drawing.Point(7, 219);
            this.lblSeriesLineColor.Name = "lblSeriesLineColor";
            this.lblSeriesLineColor.Size = new System.Drawing.Size(56, 13);
            this.lblSeriesLineColor.TabIndex = 6;
            this.lblSeriesLineColor.Text = "Line color:";
            // 
            // btnSeriesLineColorExpression
            // 
            this.btnSeriesLineColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeriesLineColorExpression.Location = new System.Drawing.Point(367, 214);
            this.btnSeriesLineColorExpression.Name = "btnSeriesLineColorExpression";
            this.btnSeriesLineColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnSeriesLineColorExpression.TabIndex = 9;
            this.btnSeriesLineColorExpression.UseVisualStyleBackColor = true;
            this.btnSeriesLineColorExpression.Click += new System.EventHandler(this.btnSeriesLineColorExpression_Click);
            // 
            // cbSeriesLineColor
            // 
            this.cbSeriesLineColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesLineColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSeriesLineColor.FormattingEnabled = true;
            this.cbSeriesLineColor.Location = new System.Drawing.Point(150, 216);
            this.cbSeriesLineColor.Name = "cbSeriesLineColor";
            this.cbSeriesLineColor.Size = new System.Drawing.Size(213, 21);
            this.cbSeriesLineColor.TabIndex = 8;
            this.cbSeriesLineColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbSeriesLineColor.TextChanged += new System.EventHandler(this.cbSeriesLineColor_TextChanged);
            // 
            // btnSeriesLineColor
            // 
            this.btnSeriesLineColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSeriesLineColor.Location = new System.Drawing.Point(401, 214);
            this.btnSeriesLineColor.Name = "btnSeriesLineColor";
            this.btnSeriesLineColor.Size = new System.Drawing.Size(28, 23);
            this.btnSeriesLineColor.TabIndex = 10;
            this.btnSeriesLineColor.UseVisualStyleBackColor = true;
            this.btnSeriesLineColor.Click += new System.EventHandler(this.btnSeriesLineColor_Click);
            // 
            // lblSeriesLineColorColor
            // 
            this.lblSeriesLineColorColor.BackColor = System.Drawing.Color.Black;
            this.lblSeriesLineColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeriesLineColorColor.Location = new System.Drawing.Point(123, 216);
            this.lblSeriesLineColorColor.Name = "lblSeriesLineColorColor";
            this.lblSeriesLineColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblSeriesLineColorColor.TabIndex = 7;
            // 
            // cbSeriesLineWidth
            // 
            this.cbSeriesLineWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesLineWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSeriesLineWidth.FormattingEnabled = true;
            this.cbSeriesLineWidth.Location = new System.Drawing.Point(342, 185);
            this.cbSeriesLineWidth.Name = "cbSeriesLineWidth";
            this.cbSeriesLineWidth.Size = new System.Drawing.Size(89, 21);
            this.cbSeriesLineWidth.TabIndex = 5;
            this.cbSeriesLineWidth.SelectedIndexChanged += new System.EventHandler(this.cbSeriesLineWidth_SelectedIndexChanged);
            // 
            // lblSeriesLineWidth
            // 
            this.lblSeriesLineWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSeriesLineWidth.AutoSize = true;
            this.lblSeriesLineWidth.Location = new System.Drawing.Point(235, 188);
            this.lblSeriesLineWidth.Name = "lblSeriesLineWidth";
            this.lblSeriesLineWidth.Size = new System.Drawing.Size(58, 13);
            this.lblSeriesLineWidth.TabIndex = 4;
            this.lblSeriesLineWidth.Text = "Line width:";
            // 
            // cbSeriesLineStyle
            // 
            this.cbSeriesLineStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSeriesLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSeriesLineStyle.FormattingEnabled = true;
            this.cbSeriesLineStyle.Location = new System.Drawing.Point(123, 185);
            this.cbSeriesLineStyle.Name = "cbSeriesLineStyle";
            this.cbSeriesLineStyle.Size = new System.Drawing.Size(95, 21);
            this.cbSeriesLineStyle.TabIndex = 3;
            this.cbSeriesLineStyle.SelectedIndexChanged += new System.EventHandler(this.cbSeriesLineStyle_SelectedIndexChanged);
            // 
            // lblSeriesLineStyle
            // 
            this.lblSeriesLineStyle.AutoSize = true;
            this.lblSeriesLineStyle.Location = new System.Drawing.Point(7, 188);
            this.lblSeriesLineStyle.Name = "lblSeriesLineStyle";
            this.lblSeriesLineStyle.Size = new System.Drawing.Size(54, 13);
            this.lblSeriesLineStyle.TabIndex = 2;
            this.lblSeriesLineStyle.Text = "Line style:";
            // 
            // gbAppearanceShowMarkers
            // 
            this.gbAppearanceShowMarkers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAppearanceShowMarkers.Controls.Add(this.cbAppearanceMarkerBorderWidth);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerBorderWidth);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerBorderColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.btnlblAppearanceMarkerBorderColorExpression);
            this.gbAppearanceShowMarkers.Controls.Add(this.cbAppearanceMarkerBorderColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.btnAppearanceMarkerBorderColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerBorderColorColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.btnAppearanceMarkerColorExpression);
            this.gbAppearanceShowMarkers.Controls.Add(this.cbAppearanceMarkerColorName);
            this.gbAppearanceShowMarkers.Controls.Add(this.btnAppearanceMarkerColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerColorColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerColor);
            this.gbAppearanceShowMarkers.Controls.Add(this.cbAppearanceMarkerType);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerType);
            this.gbAppearanceShowMarkers.Controls.Add(this.cbAppearanceMarkerSize);
            this.gbAppearanceShowMarkers.Controls.Add(this.lblMarkerSize);
            this.gbAppearanceShowMarkers.Enabled = false;
            this.gbAppearanceShowMarkers.Location = new System.Drawing.Point(10, 27);
            this.gbAppearanceShowMarkers.Name = "gbAppearanceShowMarkers";
            this.gbAppearanceShowMarkers.Size = new System.Drawing.Size(442, 145);
            this.gbAppearanceShowMarkers.TabIndex = 1;
            this.gbAppearanceShowMarkers.TabStop = false;
            // 
            // cbAppearanceMarkerBorderWidth
            // 
            this.cbAppearanceMarkerBorderWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAppearanceMarkerBorderWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAppearanceMarkerBorderWidth.FormattingEnabled = true;
            this.cbAppearanceMarkerBorderWidth.Location = new System.Drawing.Point(113, 111);
            this.cbAppearanceMarkerBorderWidth.Name = "cbAppearanceMarkerBorderWidth";
            this.cbAppearanceMarkerBorderWidth.Size = new System.Drawing.Size(62, 21);
            this.cbAppearanceMarkerBorderWidth.TabIndex = 15;
            this.cbAppearanceMarkerBorderWidth.SelectedIndexChanged += new System.EventHandler(this.cbAppearanceMarkerBorderWidth_SelectedIndexChanged);
            // 
            // lblAppearanceMarkerBorderWidth
            // 
            this.lblAppearanceMarkerBorderWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAppearanceMarkerBorderWidth.AutoSize = true;
            this.lblAppearanceMarkerBorderWidth.Location = new System.Drawing.Point(11, 114);
            this.lblAppearanceMarkerBorderWidth.Name = "lblAppearanceMarkerBorderWidth";
            this.lblAppearanceMarkerBorderWidth.Size = new System.Drawing.Size(69, 13);
            this.lblAppearanceMarkerBorderWidth.TabIndex = 14;
            this.lblAppearanceMarkerBorderWidth.Text = "Border width:";
            // 
            // lblAppearanceMarkerBorderColor
            // 
            this.lblAppearanceMarkerBorderColor.AutoSize = true;
            this.lblAppearanceMarkerBorderColor.Location = new System.Drawing.Point(11, 82);
            this.lblAppearanceMarkerBorderColor.Name = "lblAppearanceMarkerBorderColor";
            this.lblAppearanceMarkerBorderColor.Size = new System.Drawing.Size(67, 13);
            this.lblAppearanceMarkerBorderColor.TabIndex = 9;
            this.lblAppearanceMarkerBorderColor.Text = "Border color:";
            // 
            // btnlblAppearanceMarkerBorderColorExpression
            // 
            this.btnlblAppearanceMarkerBorderColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnlblAppearanceMarkerBorderColorExpression.Location = new System.Drawing.Point(359, 80);
            this.btnlblAppearanceMarkerBorderColorExpression.Name = "btnlblAppearanceMarkerBorderColorExpression";
            this.btnlblAppearanceMarkerBorderColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnlblAppearanceMarkerBorderColorExpression.TabIndex = 12;
            this.btnlblAppearanceMarkerBorderColorExpression.UseVisualStyleBackColor = true;
            this.btnlblAppearanceMarkerBorderColorExpression.Click += new System.EventHandler(this.btnlblAppearanceMarkerBorderColorExpression_Click);
            // 
            // cbAppearanceMarkerBorderColor
            // 
            this.cbAppearanceMarkerBorderColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAppearanceMarkerBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAppearanceMarkerBorderColor.FormattingEnabled = true;
            this.cbAppearanceMarkerBorderColor.Location = new System.Drawing.Point(140, 79);
            this.cbAppearanceMarkerBorderColor.Name = "cbAppearanceMarkerBorderColor";
            this.cbAppearanceMarkerBorderColor.Size = new System.Drawing.Size(213, 21);
            this.cbAppearanceMarkerBorderColor.TabIndex = 11;
            this.cbAppearanceMarkerBorderColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbAppearanceMarkerBorderColor.TextChanged += new System.EventHandler(this.cbAppearanceMarkerBorderColor_TextChanged);
            // 
            // btnAppearanceMarkerBorderColor
            // 
            this.btnAppearanceMarkerBorderColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAppearanceMarkerBorderColor.Location = new System.Drawing.Point(393, 80);
            this.btnAppearanceMarkerBorderColor.Name = "btnAppearanceMarkerBorderColor";
            this.btnAppearanceMarkerBorderColor.Size = new System.Drawing.Size(28, 23);
            this.btnAppearanceMarkerBorderColor.TabIndex = 13;
            this.btnAppearanceMarkerBorderColor.UseVisualStyleBackColor = true;
            this.btnAppearanceMarkerBorderColor.Click += new System.EventHandler(this.btnAppearanceMarkerBorderColor_Click);
            // 
            // lblAppearanceMarkerBorderColorColor
            // 
            this.lblAppearanceMarkerBorderColorColor.BackColor = System.Drawing.Color.Black;
            this.lblAppearanceMarkerBorderColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAppearanceMarkerBorderColorColor.Location = new System.Drawing.Point(113, 79);
            this.lblAppearanceMarkerBorderColorColor.Name = "lblAppearanceMarkerBorderColorColor";
            this.lblAppearanceMarkerBorderColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblAppearanceMarkerBorderColorColor.TabIndex = 10;
            // 
            // btnAppearanceMarkerColorExpression
            // 
            this.btnAppearanceMarkerColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAppearanceMarkerColorExpression.Location = new System.Drawing.Point(359, 42);
            this.btnAppearanceMarkerColorExpression.Name = "btnAppearanceMarkerColorExpression";
            this.btnAppearanceMarkerColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnAppearanceMarkerColorExpression.TabIndex = 7;
            this.btnAppearanceMarkerColorExpression.UseVisualStyleBackColor = true;
            this.btnAppearanceMarkerColorExpression.Click += new System.EventHandler(this.btnAppearanceMarkerColorExpression_Click);
            // 
            // cbAppearanceMarkerColorName
            // 
            this.cbAppearanceMarkerColorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAppearanceMarkerColorName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAppearanceMarkerColorName.FormattingEnabled = true;
            this.cbAppearanceMarkerColorName.Location = new System.Drawing.Point(140, 44);
            this.cbAppearanceMarkerColorName.Name = "cbAppearanceMarkerColorName";
            this.cbAppearanceMarkerColorName.Size = new System.Drawing.Size(213, 21);
            this.cbAppearanceMarkerColorName.TabIndex = 6;
            this.cbAppearanceMarkerColorName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbAppearanceMarkerColorName.TextChanged += new System.EventHandler(this.cbAppearanceMarkerColorName_TextChanged);
            // 
            // btnAppearanceMarkerColor
            // 
            this.btnAppearanceMarkerColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAppearanceMarkerColor.Location = new System.Drawing.Point(393, 42);
            this.btnAppearanceMarkerColor.Name = "btnAppearanceMarkerColor";
            this.btnAppearanceMarkerColor.Size = new System.Drawing.Size(28, 23);
            this.btnAppearanceMarkerColor.TabIndex = 8;
            this.btnAppearanceMarkerColor.UseVisualStyleBackColor = true;
            this.btnAppearanceMarkerColor.Click += new System.EventHandler(this.btnFontColor_Click);
            // 
            // lblAppearanceMarkerColorColor
            // 
            this.lblAppearanceMarkerColorColor.BackColor = System.Drawing.Color.Black;
            this.lblAppearanceMarkerColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAppearanceMarkerColorColor.Location = new System.Drawing.Point(113, 44);
            this.lblAppearanceMarkerColorColor.Name = "lblAppearanceMarkerColorColor";
            this.lblAppearanceMarkerColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblAppearanceMarkerColorColor.TabIndex = 5;
            // 
            // lblAppearanceMarkerColor
            // 
            this.lblAppearanceMarkerColor.AutoSize = true;
            this.lblAppearanceMarkerColor.Location = new System.Drawing.Point(11, 47);
            this.lblAppearanceMarkerColor.Name = "lblAppearanceMarkerColor";
            this.lblAppearanceMarkerColor.Size = new System.Drawing.Size(70, 13);
            this.lblAppearanceMarkerColor.TabIndex = 4;
            this.lblAppearanceMarkerColor.Text = "Marker Color:";
            // 
            // cbAppearanceMarkerType
            // 
            this.cbAppearanceMarkerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAppearanceMarkerType.FormattingEnabled = true;
            this.cbAppearanceMarkerType.Location = new System.Drawing.Point(332, 13);
            this.cbAppearanceMarkerType.Name = "cbAppearanceMarkerType";
            this.cbAppearanceMarkerType.Size = new System.Drawing.Size(87, 21);
            this.cbAppearanceMarkerType.TabIndex = 3;
            this.cbAppearanceMarkerType.SelectedIndexChanged += new System.EventHandler(this.cbAppearanceMarkerType_SelectedIndexChanged);
            // 
            // lblAppearanceMarkerType
            // 
            this.lblAppearanceMarkerType.AutoSize = true;
            this.lblAppearanceMarkerType.Location = new System.Drawing.Point(225, 16);
            this.lblAppearanceMarkerType.Name = "lblAppearanceMarkerType";
            this.lblAppearanceMarkerType.Size = new System.Drawing.Size(66, 13);
            this.lblAppearanceMarkerType.TabIndex = 2;
            this.lblAppearanceMarkerType.Text = "Marker type:";
            // 
            // cbAppearanceMarkerSize
            // 
            this.cbAppearanceMarkerSize.FormattingEnabled = true;
            this.cbAppearanceMarkerSize.Location = new System.Drawing.Point(111, 13);
            this.cbAppearanceMarkerSize.Name = "cbAppearanceMarkerSize";
            this.cbAppearanceMarkerSize.Size = new System.Drawing.Size(97, 21);
            this.cbAppearanceMarkerSize.TabIndex = 1;
            this.cbAppearanceMarkerSize.TextChanged += new System.EventHandler(this.cbAppearanceMarkerSize_TextChanged);
            // 
            // lblMarkerSize
            // 
            this.lblMarkerSize.AutoSize = true;
            this.lblMarkerSize.Location = new System.Drawing.Point(11, 16);
            this.lblMarkerSize.Name = "lblMarkerSize";
            this.lblMarkerSize.Size = new System.Drawing.Size(64, 13);
            this.lblMarkerSize.TabIndex = 0;
            this.lblMarkerSize.Text = "Marker size:";
            // 
            // cbAppearanceShowMarkers
            // 
            this.cbAppearanceShowMarkers.AutoSize = true;
            this.cbAppearanceShowMarkers.Location = new System.Drawing.Point(10, 10);
            this.cbAppearanceShowMarkers.Name = "cbAppearanceShowMarkers";
            this.cbAppearanceShowMarkers.Size = new System.Drawing.Size(91, 17);
            this.cbAppearanceShowMarkers.TabIndex = 0;
            this.cbAppearanceShowMarkers.Text = "ShowMarkers";
            this.cbAppearanceShowMarkers.UseVisualStyleBackColor = true;
            this.cbAppearanceShowMarkers.CheckedChanged += new System.EventHandler(this.cbAppearanceShowMarkers_CheckedChanged);
            // 
            // tpLegend
            // 
            this.tpLegend.BackColor = System.Drawing.SystemColors.Control;
            this.tpLegend.Controls.Add(this.gbLegend);
            this.tpLegend.Controls.Add(this.cbLegendShowSeriesInLegend);
            this.tpLegend.Location = new System.Drawing.Point(4, 22);
            this.tpLegend.Name = "tpLegend";
            this.tpLegend.Size = new System.Drawing.Size(470, 360);
            this.tpLegend.TabIndex = 5;
            this.tpLegend.Text = "Legend";
            // 
            // gbLegend
            // 
            this.gbLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLegend.Controls.Add(this.btnLegendAction);
            this.gbLegend.Controls.Add(this.lblLegendLegendText);
            this.gbLegend.Controls.Add(this.tbLegendLegendText);
            this.gbLegend.Controls.Add(this.tbLegendToolTip);
            this.gbLegend.Controls.Add(this.lblLegendToolTip);
            this.gbLegend.Enabled = false;
            this.gbLegend.Location = new System.Drawing.Point(15, 39);
            this.gbLegend.Name = "gbLegend";
            this.gbLegend.Size = new System.Drawing.Size(445, 281);
            this.gbLegend.TabIndex = 1;
            this.gbLegend.TabStop = false;
            // 
            // btnLegendAction
            // 
            this.btnLegendAction.Location = new System.Drawing.Point(6, 77);
            this.btnLegendAction.Name = "btnLegendAction";
            this.btnLegendAction.Size = new System.Drawing.Size(135, 23);
            this.btnLegendAction.TabIndex = 4;
            this.btnLegendAction.Text = "Legend action ...";
            this.btnLegendAction.UseVisualStyleBackColor = true;
            this.btnLegendAction.Click += new System.EventHandler(this.btnLegendAction_Click);
            // 
            // lblLegendLegendText
            // 
            this.lblLegendLegendText.AutoSize = true;
            this.lblLegendLegendText.Location = new System.Drawing.Point(6, 16);
            this.lblLegendLegendText.Name = "lblLegendLegendText";
            this.lblLegendLegendText.Size = new System.Drawing.Size(66, 13);
            this.lblLegendLegendText.TabIndex = 0;
            this.lblLegendLegendText.Text = "Legend text:";
            // 
            // tbLegendLegendText
            // 
            this.tbLegendLegendText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLegendLegendText.Location = new System.Drawing.Point(112, 13);
            this.tbLegendLegendText.Name = "tbLegendLegendText";
            this.tbLegendLegendText.Size = new System.Drawing.Size(315, 20);
            this.tbLegendLegendText.TabIndex = 1;
            this.tbLegendLegendText.TextChanged += new System.EventHandler(this.tbLegendLegendText_TextChanged);
            // 
            // tbLegendToolTip
            // 
            this.tbLegendToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLegendToolTip.Location = new System.Drawing.Point(112, 41);
            this.tbLegendToolTip.Name = "tbLegendToolTip";
            this.tbLegendToolTip.Size = new System.Drawing.Size(315, 20);
            this.tbLegendToolTip.TabIndex = 3;
            // 
            // lblLegendToolTip
            // 
            this.lblLegendToolTip.AutoSize = true;
            this.lblLegendToolTip.Location = new System.Drawing.Point(6, 44);
            this.lblLegendToolTip.Name = "lblLegendToolTip";
            this.lblLegendToolTip.Size = new System.Drawing.Size(42, 13);
            this.lblLegendToolTip.TabIndex = 2;
            this.lblLegendToolTip.Text = "Tooltip:";
            // 
            // cbLegendShowSeriesInLegend
            // 
            this.cbLegendShowSeriesInLegend.AutoSize = true;
            this.cbLegendShowSeriesInLegend.Location = new System.Drawing.Point(15, 16);
            this.cbLegendShowSeriesInLegend.Name = "cbLegendShowSeriesInLegend";
            this.cbLegendShowSeriesInLegend.Size = new System.Drawing.Size(129, 17);
            this.cbLegendShowSeriesInLegend.TabIndex = 0;
            this.cbLegendShowSeriesInLegend.Text = "Show series in legend";
            this.cbLegendShowSeriesInLegend.UseVisualStyleBackColor = true;
            this.cbLegendShowSeriesInLegend.CheckedChanged += new System.EventHandler(this.cbLegendShowSeriesInLegend_CheckedChanged);
            // 
            // tpPointLabels
            // 
            this.tpPointLabels.BackColor = System.Drawing.SystemColors.Control;
            this.tpPointLabels.Controls.Add(this.gbPointLabels);
            this.tpPointLabels.Controls.Add(this.cbPointLabelsShowPointLabels);
            this.tpPointLabels.Location = new System.Drawing.Point(4, 22);
            this.tpPointLabels.Name = "tpPointLabels";
            this.tpPointLabels.Padding = new System.Windows.Forms.Padding(3);
            this.tpPointLabels.Size = new System.Drawing.Size(470, 360);
            this.tpPointLabels.TabIndex = 2;
            this.tpPointLabels.Text = "Point Labels";
            // 
            // gbPointLabels
            // 
            this.gbPointLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPointLabels.Controls.Add(this.cbPointLabelsToolTip);
            this.gbPointLabels.Controls.Add(this.btnPointLabelsToolTip);
            this.gbPointLabels.Controls.Add(this.btnPointLabelsAction);
            this.gbPointLabels.Controls.Add(this.lblPointLabelsToolTip);
            this.gbPointLabels.Controls.Add(this.cbPointLabelsUseValueAsLabel);
            this.gbPointLabels.Controls.Add(this.btnPointLabelsLabelStyle);
            this.gbPointLabels.Controls.Add(this.gbPointLabelsManualPosition);
            this.gbPointLabels.Controls.Add(this.btnPointLabelsDataLabel);
            this.gbPointLabels.Controls.Add(this.cbPointLabelsDataLabel);
            this.gbPointLabels.Controls.Add(this.lblPointLabelsDataLabel);
            this.gbPointLabels.Enabled = false;
            this.gbPointLabels.Location = new System.Drawing.Point(10, 27);
            this.gbPointLabels.Name = "gbPointLabels";
            this.gbPointLabels.Size = new System.Drawing.Size(442, 242);
            this.gbPointLabels.TabIndex = 1;
            this.gbPointLabels.TabStop = false;
            // 
            // cbPointLabelsToolTip
            // 
            this.cbPointLabelsToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPointLabelsToolTip.FormattingEnabled = true;
            this.cbPointLabelsToolTip.Location = new System.Drawing.Point(103, 84);
            this.cbPointLabelsToolTip.Name = "cbPointLabelsToolTip";
            this.cbPointLabelsToolTip.Size = new System.Drawing.Size(261, 21);
            this.cbPointLabelsToolTip.TabIndex = 6;
            this.cbPointLabelsToolTip.TextChanged += new System.EventHandler(this.cbPointLabelsToolTip_TextChanged);
            // 
            // btnPointLabelsToolTip
            // 
            this.btnPointLabelsToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPointLabelsToolTip.Location = new System.Drawing.Point(370, 82);
            this.btnPointLabelsToolTip.Name = "btnPointLabelsToolTip";
            this.btnPointLabelsToolTip.Size = new System.Drawing.Size(28, 22);
            this.btnPointLabelsToolTip.TabIndex = 7;
            this.btnPointLabelsToolTip.UseVisualStyleBackColor = true;
            this.btnPointLabelsToolTip.Click += new System.EventHandler(this.btnPointLabelsToolTip_Click);
            // 
            // btnPointLabelsAction
            // 
            this.btnPointLabelsAction.Location = new System.Drawing.Point(13, 205);
            this.btnPointLabelsAction.Name = "btnPointLabelsAction";
            this.btnPointLabelsAction.Size = new System.Drawing.Size(135, 23);
            this.btnPointLabelsAction.TabIndex = 9;
            this.btnPointLabelsAction.Text = "Label action ...";
            this.btnPointLabelsAction.UseVisualStyleBackColor = true;
            this.btnPointLabelsAction.Click += new System.EventHandler(this.btnPointLabelsAction_Click);
            // 
            // lblPointLabelsToolTip
            // 
            this.lblPointLabelsToolTip.AutoSize = true;
            this.lblPointLabelsToolTip.Location = new System.Drawing.Point(10, 87);
            this.lblPointLabelsToolTip.Name = "lblPointLabelsToolTip";
            this.lblPointLabelsToolTip.Size = new System.Drawing.Size(42, 13);
            this.lblPointLabelsToolTip.TabIndex = 5;
            this.lblPointLabelsToolTip.Text = "Tooltip:";
            // 
            // cbPointLabelsUseValueAsLabel
            // 
            this.cbPointLabelsUseValueAsLabel.AutoSize = true;
            this.cbPointLabelsUseValueAsLabel.Location = new System.Drawing.Point(13, 19);
            this.cbPointLabelsUseValueAsLabel.Name = "cbPointLabelsUseValueAsLabel";
            this.cbPointLabelsUseValueAsLabel.Size = new System.Drawing.Size(113, 17);
            this.cbPointLabelsUseValueAsLabel.TabIndex = 0;
            this.cbPointLabelsUseValueAsLabel.Text = "Use value as label";
            this.cbPointLabelsUseValueAsLabel.UseVisualStyleBackColor = true;
            this.cbPointLabelsUseValueAsLabel.CheckedChanged += new System.EventHandler(this.cbPointLabelsUseValueAsLabel_CheckedChanged);
            // 
            // btnPointLabelsLabelStyle
            // 
            this.btnPointLabelsLabelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPointLabelsLabelStyle.Location = new System.Drawing.Point(404, 46);
            this.btnPointLabelsLabelStyle.Name = "btnPointLabelsLabelStyle";
            this.btnPointLabelsLabelStyle.Size = new System.Drawing.Size(28, 23);
            this.btnPointLabelsLabelStyle.TabIndex = 4;
            this.btnPointLabelsLabelStyle.UseVisualStyleBackColor = true;
            this.btnPointLabelsLabelStyle.Click += new System.EventHandler(this.btnPointLabelsLabelStyle_Click);
            // 
            // gbPointLabelsManualPosition
            // 
            this.gbPointLabelsManualPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPositionAuto);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition9);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition8);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition7);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition6);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition5);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition4);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition3);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition2);
            this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition1);
            this.gbPointLabelsManualPosition.Controls.Add(this.lblPointLabelsPosition);
            this.gbPointLabelsManualPosition.Location = new System.Drawing.Point(13, 110);
            this.gbPointLabelsManualPosition.Name = "gbPointLabelsManualPosition";
            this.gbPointLabelsManualPosition.Size = new System.Drawing.Size(351, 88);
            this.gbPointLabelsManualPosition.TabIndex = 8;
            this.gbPointLabelsManualPosition.TabStop = false;
            // 
            // rbPointLabelsPositionAuto
            // 
            this.rbPointLabelsPositionAuto.AutoSize = true;
            this.rbPointLabelsPositionAuto.Location = new System.Drawing.Point(161, 16);
            this.rbPointLabelsPositionAuto.Name = "rbPointLabelsPositionAuto";
            this.rbPointLabelsPositionAuto.Size = new System.Drawing.Size(47, 17);
            this.rbPointLabelsPositionAuto.TabIndex = 10;
            this.rbPointLabelsPositionAuto.TabStop = true;
            this.rbPointLabelsPositionAuto.Text = "Auto";
            this.rbPointLabelsPositionAuto.UseVisualStyleBackColor = true;
            this.rbPointLabelsPositionAuto.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition9
            // 
            this.rbPointLabelsPosition9.AutoSize = true;
            this.rbPointLabelsPosition9.Location = new System.Drawing.Point(121, 61);
            this.rbPointLabelsPosition9.Name = "rbPointLabelsPosition9";
            this.rbPointLabelsPosition9.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition9.TabIndex = 9;
            this.rbPointLabelsPosition9.TabStop = true;
            this.rbPointLabelsPosition9.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition9.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition8
            // 
            this.rbPointLabelsPosition8.AutoSize = true;
            this.rbPointLabelsPosition8.Location = new System.Drawing.Point(102, 61);
            this.rbPointLabelsPosition8.Name = "rbPointLabelsPosition8";
            this.rbPointLabelsPosition8.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition8.TabIndex = 8;
            this.rbPointLabelsPosition8.TabStop = true;
            this.rbPointLabelsPosition8.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition8.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition7
            // 
            this.rbPointLabelsPosition7.AutoSize = true;
            this.rbPointLabelsPosition7.Location = new System.Drawing.Point(82, 61);
            this.rbPointLabelsPosition7.Name = "rbPointLabelsPosition7";
            this.rbPointLabelsPosition7.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition7.TabIndex = 7;
            this.rbPointLabelsPosition7.TabStop = true;
            this.rbPointLabelsPosition7.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition7.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition6
            // 
            this.rbPointLabelsPosition6.AutoSize = true;
            this.rbPointLabelsPosition6.Location = new System.Drawing.Point(121, 40);
            this.rbPointLabelsPosition6.Name = "rbPointLabelsPosition6";
            this.rbPointLabelsPosition6.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition6.TabIndex = 6;
            this.rbPointLabelsPosition6.TabStop = true;
            this.rbPointLabelsPosition6.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition6.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition5
            // 
            this.rbPointLabelsPosition5.AutoSize = true;
            this.rbPointLabelsPosition5.Location = new System.Drawing.Point(102, 40);
            this.rbPointLabelsPosition5.Name = "rbPointLabelsPosition5";
            this.rbPointLabelsPosition5.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition5.TabIndex = 5;
            this.rbPointLabelsPosition5.TabStop = true;
            this.rbPointLabelsPosition5.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition5.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition4
            // 
            this.rbPointLabelsPosition4.AutoSize = true;
            this.rbPointLabelsPosition4.Location = new System.Drawing.Point(82, 40);
            this.rbPointLabelsPosition4.Name = "rbPointLabelsPosition4";
            this.rbPointLabelsPosition4.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition4.TabIndex = 4;
            this.rbPointLabelsPosition4.TabStop = true;
            this.rbPointLabelsPosition4.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition4.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition3
            // 
            this.rbPointLabelsPosition3.AutoSize = true;
            this.rbPointLabelsPosition3.Location = new System.Drawing.Point(121, 19);
            this.rbPointLabelsPosition3.Name = "rbPointLabelsPosition3";
            this.rbPointLabelsPosition3.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition3.TabIndex = 3;
            this.rbPointLabelsPosition3.TabStop = true;
            this.rbPointLabelsPosition3.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition3.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition2
            // 
            this.rbPointLabelsPosition2.AutoSize = true;
            this.rbPointLabelsPosition2.Checked = true;
            this.rbPointLabelsPosition2.Location = new System.Drawing.Point(102, 19);
            this.rbPointLabelsPosition2.Name = "rbPointLabelsPosition2";
            this.rbPointLabelsPosition2.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition2.TabIndex = 2;
            this.rbPointLabelsPosition2.TabStop = true;
            this.rbPointLabelsPosition2.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition2.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // rbPointLabelsPosition1
            // 
            this.rbPointLabelsPosition1.AutoSize = true;
            this.rbPointLabelsPosition1.Location = new System.Drawing.Point(82, 19);
            this.rbPointLabelsPosition1.Name = "rbPointLabelsPosition1";
            this.rbPointLabelsPosition1.Size = new System.Drawing.Size(14, 13);
            this.rbPointLabelsPosition1.TabIndex = 1;
            this.rbPointLabelsPosition1.TabStop = true;
            this.rbPointLabelsPosition1.UseVisualStyleBackColor = true;
            this.rbPointLabelsPosition1.CheckedChanged += new System.EventHandler(this.rbPointLabelsPositionAuto_CheckedChanged);
            // 
            // lblPointLabelsPosition
            // 
            this.lblPointLabelsPosition.AutoSize = true;
            this.lblPointLabelsPosition.Location = new System.Drawing.Point(7, 20);
            this.lblPointLabelsPosition.Name = "lblPointLabelsPosition";
            this.lblPointLabelsPosition.Size = new System.Drawing.Size(47, 13);
            this.lblPointLabelsPosition.TabIndex = 0;
            this.lblPointLabelsPosition.Text = "Position:";
            // 
            // btnPointLabelsDataLabel
            // 
            this.btnPointLabelsDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPointLabelsDataLabel.Location = new System.Drawing.Point(370, 46);
            this.btnPointLabelsDataLabel.Name = "btnPointLabelsDataLabel";
            this.btnPointLabelsDataLabel.Size = new System.Drawing.Size(28, 22);
            this.btnPointLabelsDataLabel.TabIndex = 3;
            this.btnPointLabelsDataLabel.UseVisualStyleBackColor = true;
            this.btnPointLabelsDataLabel.Click += new System.EventHandler(this.btnPointLabelsDataLabel_Click);
            // 
            // cbPointLabelsDataLabel
            // 
            this.cbPointLabelsDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPointLabelsDataLabel.FormattingEnabled = true;
            this.cbPointLabelsDataLabel.Location = new System.Drawing.Point(103, 46);
            this.cbPointLabelsDataLabel.Name = "cbPointLabelsDataLabel";
            this.cbPointLabelsDataLabel.Size = new System.Drawing.Size(261, 21);
            this.cbPointLabelsDataLabel.TabIndex = 2;
            this.cbPointLabelsDataLabel.TextChanged += new System.EventHandler(this.cbPointLabelsDataLabel_TextChanged);
            // 
            // lblPointLabelsDataLabel
            // 
            this.lblPointLabelsDataLabel.AutoSize = true;
            this.lblPointLabelsDataLabel.Location = new System.Drawing.Point(10, 49);
            this.lblPointLabelsDataLabel.Name = "lblPointLabelsDataLabel";
            this.lblPointLabelsDataLabel.Size = new System.Drawing.Size(58, 13);
            this.lblPointLabelsDataLabel.TabIndex = 1;
            this.lblPointLabelsDataLabel.Text = "Data label:";
            // 
            // cbPointLabelsShowPointLabels
            // 
            this.cbPointLabelsShowPointLabels.AutoSize = true;
            this.cbPointLabelsShowPointLabels.Location = new System.Drawing.Point(10, 10);
            this.cbPointLabelsShowPointLabels.Name = "cbPointLabelsShowPointLabels";
            this.cbPointLabelsShowPointLabels.Size = new System.Drawing.Size(109, 17);
            this.cbPointLabelsShowPointLabels.TabIndex = 0;
            this.cbPointLabelsShowPointLabels.Text = "Show point labels";
            this.cbPointLabelsShowPointLabels.UseVisualStyleBackColor = true;
            this.cbPointLabelsShowPointLabels.CheckedChanged += new System.EventHandler(this.cbPointLabelsShowPointLabels_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(326, 400);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(407, 400);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ChartSeriesProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(493, 431);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(390, 387);
            this.Name = "Chart2008SeriesProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ChartSeriesProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartSeriesProperties_FormClosing);
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbSeriesValueAxis.ResumeLayout(false);
            this.gbSeriesValueAxis.PerformLayout();
            this.tpValues.ResumeLayout(false);
            this.tpValues.PerformLayout();
            this.tpAppearance.ResumeLayout(false);
            this.tpAppearance.PerformLayout();
            this.gbAppearanceShowMarkers.ResumeLayout(false);
            this.gbAppearanceShowMarkers.PerformLayout();
            this.tpLegend.ResumeLayout(false);
            this.tpLegend.PerformLayout();
            this.gbLegend.ResumeLayout(false);
            this.gbLegend.PerformLayout();
            this.tpPointLabels.ResumeLayout(false);
            this.tpPointLabels.PerformLayout();
            this.gbPointLabels.ResumeLayout(false);
            this.gbPointLabels.PerformLayout();
            this.gbPointLabelsManualPosition.ResumeLayout(false);
            this.gbPointLabelsManualPosition.PerformLayout();
            this.ResumeLayout(false);

    }
    #endregion

        /// <summary>
        /// Holds the five tabs added in the order General, Values, Appearance, Legend, Point
        /// labels.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpValues;
        private System.Windows.Forms.TabPage tpAppearance;
        /// <summary>
        /// Its DialogResult is OK, so clicking it closes the dialog and FormClosing copies the
        /// clone back.
        /// </summary>
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Also the form's CancelButton, so Escape closes the dialog without copying.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnValueX;
        private System.Windows.Forms.ComboBox cbValueX;
        private System.Windows.Forms.Label lblValueX;
        private System.Windows.Forms.Button btnValueHigh;
        private System.Windows.Forms.ComboBox cbValueHigh;
        private System.Windows.Forms.Label lblValueHigh;
        private System.Windows.Forms.Button btnValueSize;
        private System.Windows.Forms.ComboBox cbValueSize;
        private System.Windows.Forms.Label lblValueSize;
        private System.Windows.Forms.Button btnValueY;
        private System.Windows.Forms.ComboBox cbValueY;
        private System.Windows.Forms.Label lblValueY;
        /// <summary>
        /// Created disabled; the Show markers handler enables it.
        /// </summary>
        private System.Windows.Forms.GroupBox gbAppearanceShowMarkers;
        private System.Windows.Forms.Label lblMarkerSize;
        private System.Windows.Forms.CheckBox cbAppearanceShowMarkers;
        private System.Windows.Forms.Label lblAppearanceMarkerType;
        /// <summary>
        /// Editable combo whose TextChanged handler renders after load.
        /// </summary>
        private System.Windows.Forms.ComboBox cbAppearanceMarkerSize;
        private System.Windows.Forms.TabPage tpPointLabels;
        private System.Windows.Forms.CheckBox cbPointLabelsShowPointLabels;
        /// <summary>
        /// Created disabled; the Show point labels handler enables it.
        /// </summary>
        private System.Windows.Forms.GroupBox gbPointLabels;
        private System.Windows.Forms.Button btnPointLabelsDataLabel;
        private System.Windows.Forms.ComboBox cbPointLabelsDataLabel;
        private System.Windows.Forms.Label lblPointLabelsDataLabel;
        /// <summary>
        /// Groups Auto and the nine grid buttons, so only one position is checked at a time.
        /// </summary>
        private System.Windows.Forms.GroupBox gbPointLabelsManualPosition;
        private System.Windows.Forms.Label lblPointLabelsPosition;
        private System.Windows.Forms.Button btnPointLabelsLabelStyle;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition1;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition9;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition8;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition7;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition6;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition5;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition4;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition3;
        private System.Windows.Forms.RadioButton rbPointLabelsPosition2;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Label lblSeriesType;
        /// <summary>
        /// Its designer image is replaced in LoadSeriesTypeSubtype, by null when no table entry
        /// matches.
        /// </summary>
        private System.Windows.Forms.Button btnSeriesTypeAndSubType;
        /// <summary>
        /// Has no change handler, so a renamed series reaches the preview only after another change
        /// or on OK.
        /// </summary>
        private System.Windows.Forms.TextBox tbSeriesName;
        private System.Windows.Forms.Label lblSeriesName;
        private System.Windows.Forms.Label lblSeriesSubTypeName;
        private System.Windows.Forms.Label lblSeriesTypeName;
        /// <summary>
        /// Editable combo listing the chart's area names.
        /// </summary>
        private System.Windows.Forms.ComboBox cbSeriesChartAreaName;
        private System.Windows.Forms.Label lblSeriesChartAreaName;
        private System.Windows.Forms.ComboBox cbSeriesLegendName;
        private System.Windows.Forms.Label lblSeriesLegendName;
        private System.Windows.Forms.GroupBox gbSeriesValueAxis;
        private System.Windows.Forms.RadioButton rbSeriesValueAxisSecondary;
        private System.Windows.Forms.RadioButton rbSeriesValueAxisPrimary;
        private System.Windows.Forms.Label lblSeriesValueAxisName;
        /// <summary>
        /// Holds the category axis radio pair, while gbSeriesValueAxis holds the value axis pair,
        /// so each pair is exclusive on its own.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbSeriesCategoryAxisPrimary;
        private System.Windows.Forms.RadioButton rbSeriesCategoryAxisSecondary;
        private System.Windows.Forms.Label lblSeriesCategoryAxisName;
        private System.Windows.Forms.Button btnValueStart;
        private System.Windows.Forms.ComboBox cbValueStart;
        private System.Windows.Forms.Label lblValueStart;
        private System.Windows.Forms.Button btnValueLow;
        private System.Windows.Forms.ComboBox cbValueLow;
        private System.Windows.Forms.Label lblValueLow;
        private System.Windows.Forms.Button btnValueMedian;
        private System.Windows.Forms.ComboBox cbValueMedian;
        private System.Windows.Forms.Label lblValueMedian;
        private System.Windows.Forms.Button btnValueMean;
        private System.Windows.Forms.ComboBox cbValueMean;
        private System.Windows.Forms.Label lblValueMean;
        private System.Windows.Forms.Button btnValueEnd;
        private System.Windows.Forms.ComboBox cbValueEnd;
        private System.Windows.Forms.Label lblValueEnd;
    /// <summary>
    /// DropDownList of ChartMarkerType names.
    /// </summary>
    private ComboBox cbAppearanceMarkerType;
        /// <summary>
        /// Its handler toggles the data label editors.
        /// </summary>
        private CheckBox cbPointLabelsUseValueAsLabel;
        private Label lblPointLabelsToolTip;
        /// <summary>
        /// Stands for ChartDataLabelPosition.Auto and shares the position handler with the nine
        /// grid buttons.
        /// </summary>
        private RadioButton rbPointLabelsPositionAuto;
    private Button btnPointLabelsAction;
    private Button btnValuesToolTip;
    private ComboBox cbValuesToolTip;
    private Label lblValuesToolTip;
    private Button btnValuesAxisLabel;
    private ComboBox cbValuesAxisLabel;
    private Label lblValuesAxisLabel;
    private TabPage tpLegend;
    private CheckBox cbLegendShowSeriesInLegend;
    private Label lblLegendLegendText;
    private TextBox tbLegendLegendText;
    /// <summary>
    /// Has no change handler; its text is saved with the next SaveData.
    /// </summary>
    private TextBox tbLegendToolTip;
    private Label lblLegendToolTip;
    /// <summary>
    /// Created disabled; enabled while Show series in legend is checked.
    /// </summary>
    private GroupBox gbLegend;
    private Button btnSeriesAction;
    private Button btnLegendAction;
    private ComboBox cbPointLabelsToolTip;
    private Button btnPointLabelsToolTip;
    private Button btnAppearanceMarkerColorExpression;
        private ComboBox cbAppearanceMarkerColorName;
        private Button btnAppearanceMarkerColor;
        /// <summary>
        /// Swatch label whose BackColor follows the marker colour combo.
        /// </summary>
        private Label lblAppearanceMarkerColorColor;
        private Label lblAppearanceMarkerColor;
        private Label lblAppearanceMarkerBorderColor;
        private Button btnlblAppearanceMarkerBorderColorExpression;
        private ComboBox cbAppearanceMarkerBorderColor;
        private Button btnAppearanceMarkerBorderColor;
        private Label lblAppearanceMarkerBorderColorColor;
        /// <summary>
        /// DropDownList, so SaveData's Unit.Parse receives one of the listed names.
        /// </summary>
        private ComboBox cbAppearanceMarkerBorderWidth;
        private Label lblAppearanceMarkerBorderWidth;
    private CheckBox cbGeneralSeriesVisible;
    private Label lblSeriesLineColor;
    private Button btnSeriesLineColorExpression;
        private ComboBox cbSeriesLineColor;
        private Button btnSeriesLineColor;
        private Label lblSeriesLineColorColor;
    /// <summary>
    /// DropDownList filled from BorderWidthNames.
    /// </summary>
    private ComboBox cbSeriesLineWidth;
    private Label lblSeriesLineWidth;
    /// <summary>
    /// DropDownList holding the four border styles.
    /// </summary>
    private ComboBox cbSeriesLineStyle;
    private Label lblSeriesLineStyle;
        private Button btnSeriesFillEndColorExpression;
        private Button btnSeriesFillColorExpression;
        /// <summary>
        /// Owner-drawn colour combo for the gradient end colour.
        /// </summary>
        private ComboBox cbSeriesFillEndColorName;
        private ComboBox cbSeriesFillColorName;
        private Button btnSeriesFillEndColor;
        private Label lblSeriesFillEndColorColor;
        private Label lblSeriesFillEndColor;
        /// <summary>
        /// DropDownList of BackgroundGradientTypeEnum names, filled in LoadData.
        /// </summary>
        private ComboBox cbSeriesFillGradient;
        private Label lblSeriesFillGradient;
        private Button btnSeriesFillColor;
        private Label lblSeriesFillColorColor;
        private Label lblSeriesFillColor;

        /// <summary>
        /// Empty means no DrawingStyle custom property; GetSeriesTypeAndSubtype* then accept any
        /// table entry's drawing style.
        /// </summary>
        private string drawingStyle = "";
    }
}
