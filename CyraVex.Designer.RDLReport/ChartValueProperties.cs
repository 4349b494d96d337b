/*
 * Modal dialog for editing one chart series: its label, one to four data value expressions,
 * marker, line plotting, point labels and bookmark action. The constructor clones the existing
 * series, or builds a blank one when index is -1, into a working copy; LoadValues fills the
 * controls from that copy. The event handlers adjust the copy and the two style objects while the
 * dialog is open. On closing, SaveValues writes the controls back into the copy and puts the copy
 * and its static member into the caller's ChartData and SeriesGroupings, but only when the dialog
 * ended with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using System.Xml;
using System.Text;

namespace CyraVex.Designer.RDLReport
{
  public partial class ChartValueProperties : Form
  {
    /// <summary>
    /// Chart data owned by the caller; its ChartSeries list is only changed in SaveValues, after
    /// OK.
    /// </summary>
    private ChartData ChartData;
    /// <summary>
    /// Caller's series groupings; the last grouping's static series holds the member whose label is
    /// edited, at the same position as the series in ChartData.ChartSeries.
    /// </summary>
    private SeriesGroupingCollection SeriesGroupings;
    /// <summary>
    /// Position of the edited series in ChartData.ChartSeries and in the last grouping's static
    /// members; -1 means a new series is being created and appended on OK.
    /// </summary>
    private int Index;
    /// <summary>
    /// Working copy of the series; all edits go here, so the caller's series is left untouched
    /// unless OK is pressed.
    /// </summary>
    private ChartSerie ChartSerie;
    /// <summary>
    /// A fresh static member holding a copy of the label and Id; SaveValues stores it in place of
    /// the original, or appends it for a new series.
    /// </summary>
    private StaticMember StaticMember;
    /// <summary>
    /// How many data values the chart type needs (1 to 4); LoadValues sets it and it decides which
    /// value rows are shown and how many DataValues the first data point keeps.
    /// </summary>
    private int ValuesCount;
    /// <summary>
    /// Raw data set name, passed on to StyleProperties; dataSetText below is its display form used
    /// for every value/text conversion.
    /// </summary>
    private string DataSetName;
    private string dataSetText;
    private ReportLayout ReportLayout;
    private Report Report;
    /// <summary>
    /// Copy of the first data point's style, created lazily by the style button; it replaces the
    /// data point style on OK, including with null when never set.
    /// </summary>
    private Style AppearanceSeriesStyle;    
    /// <summary>
    /// Copy of the data label style, handled the same way as AppearanceSeriesStyle but only saved
    /// while point labels are shown.
    /// </summary>
    private Style PointLabelsLabelStyle;
    /// <summary>
    /// Chart type used for the value layout; forced to Column for the CyraVex render type in the
    /// constructor.
    /// </summary>
    private ChartTypeEn Type;
    private SubtypeEn SubType;
    /// <summary>
    /// Label given to the static member of a newly created series; unused when an existing series
    /// is edited.
    /// </summary>
    private string ValueName;    
    /// <summary>
    /// Captions for the value rows, filled in LoadTextResources and chosen per chart type in
    /// LoadValues.
    /// </summary>
    private string txtValueValue, txtValueX, txtValueY, txtValueSize, txtValueHigh, txtValueLow, txtValueClose, txtValueOpen;
    
    /// <summary>
    /// Parameterless constructor only builds and localizes the controls; the full constructor
    /// chains to it so the captions in txtValue* exist before LoadValues reads them.
    /// </summary>
    public ChartValueProperties()
    {
      InitializeComponent();
      LoadTextResources();
      LoadImageResources();
    }

    /// <summary>
    /// Stores the editing context, then calls LoadValues, which needs ReportLayout, dataSetText,
    /// Type and SubType to be set already, so these assignments must stay above it.
    /// </summary>
    public ChartValueProperties(ChartData cd, SeriesGroupingCollection sg, int index,
      ChartTypeEn type, SubtypeEn subType, string dataSetName, ReportLayout reportLayout, Report report, string valueName) :
      this()
    {
      ChartData = cd;
      SeriesGroupings = sg;
      Index = index;
      ReportLayout = reportLayout;
      DataSetName = dataSetName;
      // Display form of the data set name, used as the first argument of every ConvertValues2Texts
      // and ConvertTexts2Values call in this class.
      dataSetText = ReportLayout.Document.ConvertDataSetName2Text(dataSetName);
      Report = report;
      // With the CyraVex render type every series is edited as a Column, whatever chart type was
      // passed in. That also enables "plot as line" and, in LoadValues, removes the appearance and
      // point label tabs.
      Type = ReportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex ?
        ChartTypeEn.Column : type;
      SubType = subType;
      ValueName = valueName;
      LoadValues();
    }

    /// <summary>
    /// Runs on every close, including Cancel and the window close box; SaveValues itself checks for
    /// DialogResult.OK, which btnOK sets through its DialogResult property.
    /// </summary>
    private void ChartValueProperties_FormClosing(object sender, FormClosingEventArgs e)
    {
      SaveValues();
    }

    /// <summary>
    /// Makes an independent copy of a series by writing it as RDL 2005 XML into a string and
    /// building a new ChartSerie from the parsed root element, so edits on the copy do not reach
    /// the caller's series. Returns null for null input.
    /// </summary>
    private ChartSerie CloneChartSerie(ChartSerie cs)
    {
      if (cs == null) return null;
      StringBuilder xmlBuilder = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.NewLineOnAttributes = true;
      settings.Encoding = System.Text.Encoding.UTF8;
      XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder, settings);
      cs.Write(xmlWriter, RDLVersion.Version.RDL2005);
      xmlWriter.Flush();
      xmlWriter.Close();
      XmlDocument xmlDoc = new XmlDocument();
      // A parse failure is swallowed here, leaving xmlDoc without a document element.
      try
      {
        xmlDoc.LoadXml(xmlBuilder.ToString());
      }
      catch
      { }
      return new ChartSerie(xmlDoc.DocumentElement);
    }

    /// <summary>
    /// Sets the window icon and the small images on the expression and style buttons from icons
    /// embedded in this assembly.
    /// </summary>
    private void LoadImageResources()
    {
      this.Icon = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Action.Properties.ico");
      this.btnValuesSeriesLabel.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnValuesValue1.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnValuesValue2.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnValuesValue3.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnValuesValue4.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnPointLabelsDataLabel.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnActionJumpToBookmark.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
      this.btnPointLabelsLabelStyle.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
    }

    /// <summary>
    /// Replaces the designer's captions with localized texts; the ":" suffix is appended here, not
    /// in the resources.
    /// </summary>
    private void LoadTextResources()
    {
      this.btnOK.Text = Resources.Text.Get("OK");
      this.btnCancel.Text = Resources.Text.Get("Cancel");

      this.tpValues.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Values");
      this.lblValuesSeriesLabel.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.SeriesLabel") + ":";

      this.tpAppearance.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Appearance");
      this.btnAppearanceSeriesStyle.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.SeriesStyle"); ;
      this.cbAppearancePlotDataAsLine.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.PlotDataAsLine");
      this.rbAppearanceMarkerTypeTriangle.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Triangle");
      this.rbAppearanceMarkerTypeDiamond.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Diamond");
      this.rbAppearanceMarkerTypeCross.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Cross");
      this.rbAppearanceMarkerTypeCircle.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Circle");
      this.rbAppearanceMarkerTypeSquare.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Square");
      this.rbAppearanceMarkerTypeAuto.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Auto");
      this.lblAppearanceMarkerType.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.MarkerType") + ":"; ;
      this.lblMarkerSize.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.MarkerSize") + ":";
      this.cbAppearanceShowMarkers.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.ShowMarkers");

      this.tpPointLabels.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.PointLabels");
      this.lblPointLabelsPositionAngel.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.PositionAngel") + ":";
      this.cbPointLabelsAutoPosition.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.AutoPosition");
      this.lblPointLabelsDataLabel.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.DataLabel") + ":";
      this.cbPointLabelsShowPointLabels.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.ShowPointLabels");

      this.tpAction.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Action");
      this.rbActionHyperlinkActionBookmark.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.JumpToBookmark");
      this.rbActionHyperlinkActionNone.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.None");
      this.lblActionHyperlinkAction.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.HyperlinkAction");

      this.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties");

        // These captions are not shown directly; LoadValues assigns them to the value labels
        // according to the chart type. X, Y, High, Low, Close and Open are fixed strings, only
        // Value and Size are localized.
        this.txtValueValue = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value") + ":";
        this.txtValueX = "X:";
        this.txtValueY = "Y:";
        this.txtValueSize = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartValueProprties.Size");
        this.txtValueHigh = "High:";
        this.txtValueLow = "Low:";
        this.txtValueClose = "Close:";
        this.txtValueOpen = "Open:";
    }

    /// <summary>
    /// Sets up the value rows for the chart type, prepares the working series and fills every tab
    /// from it; called once from the constructor.
    /// </summary>
    private void LoadValues()
    {

      // Field symbols of the data set, queried with "", "Sum" and "Count" as second argument and
      // appended in that order; the same list fills every value, data label and bookmark combo
      // box.
      List<string> dataSymbols = ReportLayout.Document.GetFieldSymbolsList(dataSetText, "");
      dataSymbols.AddRange(ReportLayout.Document.GetFieldSymbolsList(dataSetText, "Sum"));
      dataSymbols.AddRange(ReportLayout.Document.GetFieldSymbolsList(dataSetText, "Count"));
      // Default of one value; a chart type not matched below keeps this count and the designer's
      // caption on the first row.
      ValuesCount = 1;
      // Enabled again further down only for Column charts, so "plot as line" can be set only
      // there.
      cbAppearancePlotDataAsLine.Enabled = false;
      switch (Type)
      {
        case ChartTypeEn.Bar:
        case ChartTypeEn.Column:
        case ChartTypeEn.Pie:
        case ChartTypeEn.Line:
        case ChartTypeEn.Area:
          lblValuesValue1.Text = txtValueValue;
          break;
        case ChartTypeEn.Scatter:
          ValuesCount = 2;
          lblValuesValue1.Text = txtValueX;
          lblValuesValue2.Text = txtValueY;
          break;
        case ChartTypeEn.Bubble:
          ValuesCount = 3;
          lblValuesValue1.Text = txtValueX;
          lblValuesValue2.Text = txtValueY;
          lblValuesValue3.Text = txtValueSize;
          break;
        // Stock charts need three values for the HighLowClose subtype (High, Low, Close) and four
        // otherwise (High, Low, Open, Close); the row order here is the order of the DataValues
        // indices.
        case ChartTypeEn.Stock:
          if (SubType == SubtypeEn.HighLowClose)
          {
            ValuesCount = 3;
            lblValuesValue1.Text = txtValueHigh;
            lblValuesValue2.Text = txtValueLow;
            lblValuesValue3.Text = txtValueClose;
          }
          else
          {
            ValuesCount = 4;
            lblValuesValue1.Text = txtValueHigh;
            lblValuesValue2.Text = txtValueLow;
            lblValuesValue3.Text = txtValueOpen;
            lblValuesValue4.Text = txtValueClose;
          }
          break;
      }
      // New series: one data point whose DataValues holds ValuesCount empty values, e.g. 3 for a
      // Bubble chart, so every shown row has a value to read and write.
      if (Index == -1)//create ChartSerie
      {
        ChartSerie = new ChartSerie();
        ChartSerie.DataPoints.Add(new DataPoint());
        if (ChartSerie.DataPoints[0].DataValues == null)
        {
          ChartSerie.DataPoints[0].DataValues = new DataValueCollection();
        }
        for (int i = 0; i < ValuesCount; i++)
        {
          ChartSerie.DataPoints[0].DataValues.Add(new DataValue(""));
        }
        StaticMember = new StaticMember();
        StaticMember.Label = ValueName;
      }
      else//clone details (only for initialization)
      {
        // Existing series: the copy is edited, and a new static member takes the label and Id of
        // the member at Index in the last grouping.
        ChartSerie = CloneChartSerie(ChartData.ChartSeries[Index]);
        StaticMember = new StaticMember();
        StaticMember.Label = SeriesGroupings[SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion[Index].Label;
        StaticMember.Id = SeriesGroupings[SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion[Index].Id;
        // Resizes the first data point's values to ValuesCount: a series stored with 1 value and
        // opened as Bubble gets 2 empty values added; one stored with 4 and opened as Scatter
        // loses indices 3 and then 2.
        for (int i = ChartSerie.DataPoints[0].DataValues.Count; i < ValuesCount; i++)
        {
          ChartSerie.DataPoints[0].DataValues.Add(new DataValue(""));
        }
        for (int i = ChartSerie.DataPoints[0].DataValues.Count; i > ValuesCount; i--)
        {
          ChartSerie.DataPoints[0].DataValues.RemoveAt(i - 1);
        }
      }

      //show values
      tbValuesSeriesLabel.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, StaticMember.Label);
      // Each row shows its stored value in display form and offers the field symbols; rows beyond
      // ValuesCount are hidden and never filled.
      if (ValuesCount > 0)
      {
        cbValuesValue1.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, ChartSerie.DataPoints[0].DataValues[0].Value);
        foreach (string str in dataSymbols)
        {
          cbValuesValue1.Items.Add(str);
        }
      }

      this.lblValuesValue2.Visible = ValuesCount > 1;
      this.cbValuesValue2.Visible = ValuesCount > 1;
      this.btnValuesValue2.Visible = ValuesCount > 1;
      if (ValuesCount > 1)
      {
        cbValuesValue2.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, ChartSerie.DataPoints[0].DataValues[1].Value);
        foreach (string str in dataSymbols)
        {
          cbValuesValue2.Items.Add(str);
        }
      }
      this.lblValuesValue3.Visible = ValuesCount > 2;
      this.cbValuesValue3.Visible = ValuesCount > 2;
      this.btnValuesValue3.Visible = ValuesCount > 2;
      if (ValuesCount > 2)
      {
        cbValuesValue3.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, ChartSerie.DataPoints[0].DataValues[2].Value);
        foreach (string str in dataSymbols)
        {
          cbValuesValue3.Items.Add(str);
        }
      }
      this.lblValuesValue4.Visible = ValuesCount > 3;
      this.cbValuesValue4.Visible = ValuesCount > 3;
      this.btnValuesValue4.Visible = ValuesCount > 3;
      if (ValuesCount > 3)
      {
        cbValuesValue4.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, ChartSerie.DataPoints[0].DataValues[3].Value);
        foreach (string str in dataSymbols)
        {
          cbValuesValue4.Items.Add(str);
        }
      }
      // Without a marker the checkbox stays unchecked and the type falls back to Auto; the size
      // list is filled in both branches.
      if (ChartSerie.DataPoints[0].Marker == null)
      {
        cbAppearanceShowMarkers.Checked = false;
        foreach (string str in Element.StyleNames.MarkerSizeNames)
        {
          cbAppearanceMarkerSize.Items.Add(str);
        }
        rbAppearanceMarkerTypeAuto.Checked = true;
      }
      else
      {
        // Setting Checked to true raises CheckedChanged, which enables the marker group box; the
        // marker already exists, so no new one is made.
        cbAppearanceShowMarkers.Checked = true;
        foreach (string str in Element.StyleNames.MarkerSizeNames)
        {
          cbAppearanceMarkerSize.Items.Add(str);
          // Picks the size entry whose text equals the marker size's ToString(); if none matches,
          // the fallback below applies.
          if (str == ChartSerie.DataPoints[0].Marker.Size.ToString())
          {
            cbAppearanceMarkerSize.Text = str;
          }
        }
        switch (ChartSerie.DataPoints[0].Marker.Type)
        {
          case MarkerTypeEnum.Auto:
            rbAppearanceMarkerTypeAuto.Checked = true; break;
          case MarkerTypeEnum.Circle:
            rbAppearanceMarkerTypeCircle.Checked = true; break;
          case MarkerTypeEnum.Cross:
            rbAppearanceMarkerTypeCross.Checked = true; break;
          case MarkerTypeEnum.Diamond:
            rbAppearanceMarkerTypeDiamond.Checked = true; break;
          case MarkerTypeEnum.Square:
            rbAppearanceMarkerTypeSquare.Checked = true; break;
          case MarkerTypeEnum.Triangle:
            rbAppearanceMarkerTypeTriangle.Checked = true; break;
        }
      }
      // When no size was selected, the fifth entry of MarkerSizeNames becomes the default shown in
      // the list.
      if (string.IsNullOrEmpty(cbAppearanceMarkerSize.Text))
      {
        cbAppearanceMarkerSize.Text = CyraVex.Designer.RDLReport.Element.StyleNames.MarkerSizeNames[4];
      }
      if (Type == ChartTypeEn.Column)
      {
        cbAppearancePlotDataAsLine.Enabled = true;
        cbAppearancePlotDataAsLine.Checked = ChartSerie.PlotType == PlotTypeEn.Line;
      }
      // The style is copied with CopyStyle so that the style dialog edits a separate object until
      // OK.
      if (ChartSerie.DataPoints[0].Style != null)
      {
        AppearanceSeriesStyle = new Style();
        CyraVex.Designer.RDLReport.Element.StyleElement.CopyStyle(AppearanceSeriesStyle, ChartSerie.DataPoints[0].Style);
      }

      foreach (string str in dataSymbols)
      {
        cbPointLabelsDataLabel.Items.Add(str);
      }
      // An existing data label turns point labels on; checking the box raises CheckedChanged,
      // which enables the group.
      if (ChartSerie.DataPoints[0].DataLabel != null)
      {
        cbPointLabelsShowPointLabels.Checked = true;
        cbPointLabelsDataLabel.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, ChartSerie.DataPoints[0].DataLabel.Value);
        if (ChartSerie.DataPoints[0].DataLabel.Style != null)
        {
          PointLabelsLabelStyle = new Style();
          CyraVex.Designer.RDLReport.Element.StyleElement.CopyStyle(PointLabelsLabelStyle, ChartSerie.DataPoints[0].DataLabel.Style);
        }
        // Auto position checks the box, which disables the manual position group through its
        // handler.
        cbPointLabelsAutoPosition.Checked = ChartSerie.DataPoints[0].DataLabel.Position == DataLabelPositionEnum.Auto;
        // Rotation must lie within the trackbar's range of -90 to 90 set in the designer, because
        // TrackBar.Value accepts nothing outside Minimum to Maximum.
        tbPointLabelsPositionAngel.Value = ChartSerie.DataPoints[0].DataLabel.Rotation;
        // Radio buttons 1 to 9 map to positions in this fixed order; SaveValues uses the same
        // mapping in reverse, so both lists must change together.
        switch (ChartSerie.DataPoints[0].DataLabel.Position)
        {
          case DataLabelPositionEnum.Bottom: rbPointLabelsPosition1.Checked = true; break;
          case DataLabelPositionEnum.Top: rbPointLabelsPosition2.Checked = true; break;
          case DataLabelPositionEnum.TopLeft: rbPointLabelsPosition3.Checked = true; break;
          case DataLabelPositionEnum.Left: rbPointLabelsPosition4.Checked = true; break;
          case DataLabelPositionEnum.BottomLeft: rbPointLabelsPosition5.Checked = true; break;
          case DataLabelPositionEnum.BottomRight: rbPointLabelsPosition6.Checked = true; break;
          case DataLabelPositionEnum.Right: rbPointLabelsPosition7.Checked = true; break;
          case DataLabelPositionEnum.TopRight: rbPointLabelsPosition8.Checked = true; break;
          case DataLabelPositionEnum.Center: rbPointLabelsPosition9.Checked = true; break;
        }
      }
      else
      {
        cbPointLabelsShowPointLabels.Checked = false;
      }

      foreach (string str in dataSymbols)
      {
        cbActionJumpToBookmark.Items.Add(str);
      }
      if (ChartSerie.DataPoints[0].Action != null)
      {
        cbActionJumpToBookmark.Text = ReportLayout.Document.ConvertValues2Texts(dataSetText, ChartSerie.DataPoints[0].Action.BookmarkLink);
      }
      // The action tab is always removed, so the bookmark combo box keeps whatever text was loaded
      // here.
      tabControl.TabPages.Remove(this.tpAction);

      // With the CyraVex render type only the values tab remains visible.
      if (ReportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
      {
        tabControl.TabPages.Remove(this.tpAppearance);
        tabControl.TabPages.Remove(this.tpPointLabels);
      }

    }

    /// <summary>
    /// Writes the dialog state into the working series and puts it into the caller's collections;
    /// does nothing unless the dialog result is OK.
    /// </summary>
    private void SaveValues()
    {
      if (DialogResult == DialogResult.OK)
      {//new ChartSerie...
        if (Index == -1)
        {
          // A chart with no series list yet gets one before the first series is appended.
          if (ChartData.ChartSeries == null)
          {
            ChartData.ChartSeries = new List<ChartSerie>();
          }
          ChartData.ChartSeries.Add(ChartSerie);
          // A new static member goes into the last grouping; when there are no groupings, or the
          // last has no static series, a new grouping with an empty static series is appended
          // first.
          if (SeriesGroupings.Count == 0 ||
              SeriesGroupings[SeriesGroupings.Count - 1].StaticSeries == null)
          {
            SeriesGroupings.Add(new SeriesGrouping());
            SeriesGroupings[SeriesGroupings.Count - 1].StaticSeries = new StaticSeries();
          }

          SeriesGroupings[SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion.Add(StaticMember);
        }
        else//modified ChartSerie
        {
          // The working copy and the new static member replace the originals at Index, so the
          // objects cloned from in LoadValues are no longer referenced by these collections.
          ChartData.ChartSeries[Index] = ChartSerie;
          SeriesGroupings[SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion[Index] = StaticMember;
        }
        // The member and series objects are already in the collections, so the fields set from
        // here on reach the caller's data through those same references.
        StaticMember.Label = ReportLayout.Document.ConvertTexts2Values(dataSetText, tbValuesSeriesLabel.Text);
        if (ChartSerie.DataPoints[0].DataValues.Count > 0)
        {
          ChartSerie.DataPoints[0].DataValues[0].Value = ReportLayout.Document.ConvertTexts2Values(dataSetText, cbValuesValue1.Text);
        }
        // Each value is written only if its row was used (ValuesCount) and the data point has that
        // many values, which the resize in LoadValues ensures.
        if (ChartSerie.DataPoints[0].DataValues.Count > 1 && ValuesCount > 1)
        {
          ChartSerie.DataPoints[0].DataValues[1].Value = ReportLayout.Document.ConvertTexts2Values(dataSetText, cbValuesValue2.Text);
        }
        if (ChartSerie.DataPoints[0].DataValues.Count > 2 && ValuesCount > 2)
        {
          ChartSerie.DataPoints[0].DataValues[2].Value = ReportLayout.Document.ConvertTexts2Values(dataSetText, cbValuesValue3.Text);
        }
        if (ChartSerie.DataPoints[0].DataValues.Count > 3 && ValuesCount > 3)
        {
          ChartSerie.DataPoints[0].DataValues[3].Value = ReportLayout.Document.ConvertTexts2Values(dataSetText, cbValuesValue4.Text);
        }
        // A checked box implies a marker, because the CheckedChanged handler creates one when it
        // is turned on.
        if (cbAppearanceShowMarkers.Checked)
        {
          // The size text comes from the drop-down list of MarkerSizeNames and is parsed into a
          // unit value.
          ChartSerie.DataPoints[0].Marker.Size = CyraVex.Designer.Controls.Unit.Unit.Parse(cbAppearanceMarkerSize.Text);
          // None stays only if no type button is checked; the designer starts with Auto checked.
          MarkerTypeEnum type = MarkerTypeEnum.None;
          if (rbAppearanceMarkerTypeAuto.Checked)
          {
            type = MarkerTypeEnum.Auto;
          }
          else if (rbAppearanceMarkerTypeCircle.Checked)
          {
            type = MarkerTypeEnum.Circle;
          }
          else if (rbAppearanceMarkerTypeCross.Checked)
          {
            type = MarkerTypeEnum.Cross;
          }
          else if (rbAppearanceMarkerTypeDiamond.Checked)
          {
            type = MarkerTypeEnum.Diamond;
          }
          else if (rbAppearanceMarkerTypeSquare.Checked)
          {
            type = MarkerTypeEnum.Square;
          }
          else if (rbAppearanceMarkerTypeTriangle.Checked)
          {
            type = MarkerTypeEnum.Triangle;
          }

          ChartSerie.DataPoints[0].Marker.Type = type;
        }
        else
        {
          // Unchecking the box removes the marker completely, so size and type are not kept.
          ChartSerie.DataPoints[0].Marker = null;
        }
        // The checkbox can only be checked for Column charts, so every other type is saved with
        // PlotTypeEn.Auto.
        ChartSerie.PlotType = cbAppearancePlotDataAsLine.Checked ? PlotTypeEn.Line : PlotTypeEn.Auto;
        // Replaced even when null, so a series without a style copy ends up with no data point
        // style.
        ChartSerie.DataPoints[0].Style = AppearanceSeriesStyle;

        if (cbPointLabelsShowPointLabels.Checked)
        {
          // A data label exists here because the show-labels handler creates one whenever the
          // checkbox changes.
          ChartSerie.DataPoints[0].DataLabel.Visible = true;
          ChartSerie.DataPoints[0].DataLabel.Value = ReportLayout.Document.ConvertTexts2Values(dataSetText, cbPointLabelsDataLabel.Text);
          ChartSerie.DataPoints[0].DataLabel.Style = PointLabelsLabelStyle;
          // With auto position only Position is set; Rotation keeps the value it had in the
          // series.
          if (cbPointLabelsAutoPosition.Checked)
          {
            ChartSerie.DataPoints[0].DataLabel.Position = DataLabelPositionEnum.Auto;
          }
          else
          {
            ChartSerie.DataPoints[0].DataLabel.Rotation = tbPointLabelsPositionAngel.Value;
            // Auto is the fallback when no position radio button is checked.
            DataLabelPositionEnum pos = DataLabelPositionEnum.Auto;
            if (rbPointLabelsPosition1.Checked)
            {
              pos = DataLabelPositionEnum.Bottom;
            }
            else if (rbPointLabelsPosition2.Checked)
            {
              pos = DataLabelPositionEnum.Top;
            }
            else if (rbPointLabelsPosition3.Checked)
            {
              pos = DataLabelPositionEnum.TopLeft;
            }
            else if (rbPointLabelsPosition4.Checked)
            {
              pos = DataLabelPositionEnum.Left;
            }
            else if (rbPointLabelsPosition5.Checked)
            {
              pos = DataLabelPositionEnum.BottomLeft;
            }
            else if (rbPointLabelsPosition6.Checked)
            {
              pos = DataLabelPositionEnum.BottomRight;
            }
            else if (rbPointLabelsPosition7.Checked)
            {
              pos = DataLabelPositionEnum.Right;
            }
            else if (rbPointLabelsPosition8.Checked)
            {
              pos = DataLabelPositionEnum.TopRight;
            }
            else if (rbPointLabelsPosition9.Checked)
            {
              pos = DataLabelPositionEnum.Center;
            }
            ChartSerie.DataPoints[0].DataLabel.Position = pos;
          }
        }
        else
        {
          // Hiding point labels drops the data label, including its style and position.
          ChartSerie.DataPoints[0].DataLabel = null;
        }

        // A new action is built only when bookmark text is present and the series has no action
        // yet; an existing action is not changed here.
        if (cbActionJumpToBookmark.Text != "" && ChartSerie.DataPoints[0].Action == null)
        {
          // The action is built from a Drillthrough with a fixed report name, and its bookmark
          // link is then set from the combo box text.
          Drillthrough drillthr = new Drillthrough("Nazwa raportu");
          ChartSerie.DataPoints[0].Action = new CyraVex.Document.Template.RDLReport.Action(drillthr);
          ChartSerie.DataPoints[0].Action.BookmarkLink =
            ReportLayout.Document.ConvertTexts2Values(dataSetText, cbActionJumpToBookmark.Text);
        }

      }
    }

    /// <summary>
    /// Opens the expression editor on the series label; a result that is just "=" after trimming
    /// clears the text box.
    /// </summary>
    private void btnValuesSeriesLabel_Click(object sender, EventArgs e)
    {
        EditExpression f = new EditExpression();
        f.InitialValue = tbValuesSeriesLabel.Text;
        f.Report = Report;
        f.ConstList = null;
        f.DataSetText = dataSetText; 
        if (f.ShowDialog() == DialogResult.OK)
        {
            if (f.Value.Trim() == "=")
            {
                tbValuesSeriesLabel.Text = "";
            }
            else
            {
                tbValuesSeriesLabel.Text = f.Value;
            }
        }
    }

    /// <summary>
    /// Shared by all value, data label and bookmark buttons: opens the expression editor with the
    /// combo box text and writes the result back on OK, where a lone "=" becomes an empty string.
    /// </summary>
    private void EditComboboxValue(ComboBox cb)
    {
        EditExpression f = new EditExpression();
        f.InitialValue = cb.Text;
        f.Report = Report;
        f.ConstList = null;
        f.DataSetText = dataSetText; 
        if (f.ShowDialog() == DialogResult.OK)
        {
            if (f.Value.Trim() == "=")
            {
                cb.Text = "";
            }
            else
            {
                cb.Text = f.Value;
            }
        }
    }
    private void btnValuesValue1_Click(object sender, EventArgs e)
    {
      EditComboboxValue(this.cbValuesValue1);
    }

    private void btnValuesValue2_Click(object sender, EventArgs e)
    {
      EditComboboxValue(this.cbValuesValue2);
    }

    private void btnValuesValue3_Click(object sender, EventArgs e)
    {
      EditComboboxValue(this.cbValuesValue3);
    }

    private void btnValuesValue4_Click(object sender, EventArgs e)
    {
      EditComboboxValue(this.cbValuesValue4);
    }

    /// <summary>
    /// Enables the marker options with the checkbox and gives the data point a marker the first
    /// time it is turned on, so SaveValues can set size and type; turning it off keeps the marker
    /// until save.
    /// </summary>
    private void cbAppearanceShowMarkers_CheckedChanged(object sender, EventArgs e)
    {
      gbAppearanceShowMarkers.Enabled = cbAppearanceShowMarkers.Checked;
      if (cbAppearanceShowMarkers.Checked && ChartSerie.DataPoints[0].Marker == null)
      {
        ChartSerie.DataPoints[0].Marker = new Marker();
      }
    }

    /// <summary>
    /// Creates the series style on first use and lets StyleProperties edit it with border, fill and
    /// transparent-line tabs; the object is stored in the data point only by SaveValues.
    /// </summary>
    private void btnAppearanceSeriesStyle_Click(object sender, EventArgs e)
    {
      if (AppearanceSeriesStyle == null)
      {
        AppearanceSeriesStyle = new Style();
      }
      StyleProperties f = new CyraVex.Designer.RDLReport.StyleProperties(
        AppearanceSeriesStyle, StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill |
          StylePropertiesTabsEn.WithTransparentLines, ReportLayout, this.DataSetName);
      f.ShowDialog();
    }

    /// <summary>
    /// Enables the point label options with the checkbox and makes sure a data label exists on
    /// every change, so SaveValues can fill it when labels are shown.
    /// </summary>
    private void cbPointLabelsShowPointLabels_CheckedChanged(object sender, EventArgs e)
    {
      gbPointLabels.Enabled = cbPointLabelsShowPointLabels.Checked;
      if (ChartSerie.DataPoints[0].DataLabel == null)
      {
        ChartSerie.DataPoints[0].DataLabel = new DataLabel();
      }
    }

    private void btnPointLabelsDataLabel_Click(object sender, EventArgs e)
    {
       this.EditComboboxValue(this.cbPointLabelsDataLabel);
    }

    /// <summary>
    /// Same lazy creation as the series style, with font, border and fill tabs for the point label
    /// style.
    /// </summary>
    private void btnPointLabelsLabelStyle_Click(object sender, EventArgs e)
    {
      if (PointLabelsLabelStyle == null)
      {
        PointLabelsLabelStyle = new Style();
      }
      StyleProperties f = new CyraVex.Designer.RDLReport.StyleProperties(
        PointLabelsLabelStyle, StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill, ReportLayout, this.DataSetName);
      f.ShowDialog();
    }

    /// <summary>
    /// Mirrors the trackbar value as text next to it, e.g. -45 for a label rotated by -45.
    /// </summary>
    private void tbPointLabelsPositionAngel_ValueChanged(object sender, EventArgs e)
    {
      lblPointLabelsPositionAngelValue.Text = tbPointLabelsPositionAngel.Value.ToString();
    }

    /// <summary>
    /// Manual position and angle are editable only while auto position is off.
    /// </summary>
    private void cbPointLabelsAutoPosition_CheckedChanged(object sender, EventArgs e)
    {
      gbPointLabelsManualPosition.Enabled = !cbPointLabelsAutoPosition.Checked;
    }

    /// <summary>
    /// The bookmark combo box and its expression button are usable only while the bookmark option
    /// is selected.
    /// </summary>
    private void rbActionHyperlinkActionBookmark_CheckedChanged(object sender, EventArgs e)
    {
      this.cbActionJumpToBookmark.Enabled = rbActionHyperlinkActionBookmark.Checked;
      this.btnActionJumpToBookmark.Enabled = rbActionHyperlinkActionBookmark.Checked;
    }

    private void btnActionJumpToBookmark_Click(object sender, EventArgs e)
    {
      this.EditComboboxValue(this.cbActionJumpToBookmark);
    }



  }
}
