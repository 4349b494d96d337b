/*
 * Maps chart elements of an RDL report definition between XmlNode trees and in-memory objects, and
 * writes them back as XML through an XmlWriter. Each class pairs a LoadFromXML, which walks the
 * child nodes of its own element, matches them by name and builds nested objects, with a Write,
 * which emits the element again in a fixed order and hands nested parts to their own Write. The
 * list classes build one item per matching child and write the items in list order. The version
 * argument is only passed on to nested Write calls; none of the classes here change their own
 * output because of it. Every loader ignores children whose names it does not recognise.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using CyraVex.Document.Template.RDLReport;
using Unit = CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport {
  /// <summary>
  /// One chart series: its name, data points, type and subtype, plus optional nested parts such as
  /// empty points, data label, marker, legend entry and axis bindings. Write leaves out nested
  /// object parts that are null and string parts that are null or empty, but always writes Hidden,
  /// Type and Subtype.
  /// </summary>
  public class ChartSeries {
    /// <summary>
    /// Write uses this as the element name it emits, and LoadFromXML requires the same name, so
    /// writing and reading agree. ChartSeriesCollection also compares against it to decide which
    /// children to hand to this class.
    /// </summary>
    internal static string XmlName = "ChartSeries";

    #region Public Properties
    private string name;
    public string Name {
      get { return name; }
      set { name = value; }
    }

    private bool hidden;
    public bool Hidden {
      get { return hidden; }
      set { hidden = value; }
    }

    private ChartDataPoints chartDataPoints;
    public ChartDataPoints ChartDataPoints {
      get { return chartDataPoints; }
      set { chartDataPoints = value; }
    }

    private ChartSeriesType type;
    public ChartSeriesType Type {
      get { return type; }
      set { type = value; }
    }

    private ChartSeriesSubtype subtype;
    public ChartSeriesSubtype Subtype {
      get { return subtype; }
      set { subtype = value; }
    }

    private ChartEmptyPoints chartEmptyPoints;
    public ChartEmptyPoints ChartEmptyPoints {
      get { return chartEmptyPoints; }
      set { chartEmptyPoints = value; }
    }

    private Style style;
    public Style Style {
      get { return style; }
      set { style = value; }
    }

    private ChartDataLabel chartDataLabel;
    public ChartDataLabel ChartDataLabel {
      get { return chartDataLabel; }
      set { chartDataLabel = value; }
    }

    private ChartMarker chartMarker;
    public ChartMarker ChartMarker {
      get { return chartMarker; }
      set { chartMarker = value; }
    }

    private string legendName;
    public string LegendName {
      get { return legendName; }
      set { legendName = value; }
    }

    private ChartItemInLegend chartItemInLegend;
    public ChartItemInLegend ChartItemInLegend {
      get { return chartItemInLegend; }
      set { chartItemInLegend = value; }
    }

    private string chartAreaName;
    public string ChartAreaName {
      get { return chartAreaName; }
      set { chartAreaName = value; }
    }

    private string valueAxisName;
    public string ValueAxisName {
      get { return valueAxisName; }
      set { valueAxisName = value; }
    }

    private string categoryAxisName;
    public string CategoryAxisName {
      get { return categoryAxisName; }
      set { categoryAxisName = value; }
    }

    private ChartSmartLabel chartSmartLabel;
    public ChartSmartLabel ChartSmartLabel {
      get { return chartSmartLabel; }
      set { chartSmartLabel = value; }
    }

    private CustomProperties customProperties;
    public CustomProperties CustomProperties {
      get { return customProperties; }
      set { customProperties = value; }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Leaves every field at its default. ChartDataPoints and the other nested parts stay null
    /// until they are set, and Write then skips them.
    /// </summary>
    public ChartSeries() {
    }

    /// <summary>
    /// Builds the series from a ChartSeries element. A null node, or a node with another name,
    /// leaves the object as the parameterless constructor would.
    /// </summary>
    public ChartSeries(XmlNode node) {
      LoadFromXML(node);
    }
    #endregion

    /// <summary>
    /// Emits one ChartSeries element. The element order is fixed here and does not follow the order
    /// the children had when loaded, so a file that is read and written again may have its children
    /// reordered. For example, a series named "S1" with no data points and Hidden false writes the
    /// Name attribute, then Hidden, Type and Subtype, then whichever later parts are set.
    /// </summary>
    public void Write(XmlWriter writer, RDLVersion.Version version) {
      writer.WriteStartElement(XmlName);
      // Name is written as an attribute, not as a child element, which is why LoadFromXML reads it
      // from Attributes.
      writer.WriteAttributeString("Name", this.name);

      if(this.chartDataPoints != null) {
        this.chartDataPoints.Write(writer, version);
      }
      // bool.ToString gives "True" or "False"; lowering it yields "true" or "false", which
      // Convert.ToBoolean in LoadFromXML also accepts.
      writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
      // Enum names are written unchanged, so Enum.Parse in LoadFromXML, which is case-sensitive in
      // the form used here, can read them back.
      writer.WriteElementString("Type", this.type.ToString());
      writer.WriteElementString("Subtype", this.subtype.ToString());

      if(this.chartEmptyPoints != null) {
        this.chartEmptyPoints.Write(writer, version);
      }
      if (this.style != null) {
        this.style.Write(writer, version);
      }
      if (this.chartDataLabel != null) {
        this.chartDataLabel.Write(writer, version);
      }
      if (this.chartMarker != null) {
        this.chartMarker.Write(writer, version);
      }
      // Null and empty strings are treated alike and produce no element, so a legend name of "" is
      // lost on the next load instead of being kept as an empty value.
      if(!String.IsNullOrEmpty(this.legendName)) {
        writer.WriteElementString("LegendName", this.legendName);
      }
      if(this.chartItemInLegend != null) {
        this.chartItemInLegend.Write(writer, version);
      }
      if(!String.IsNullOrEmpty(this.chartAreaName)) {
        writer.WriteElementString("ChartAreaName", this.chartAreaName);
      }
      if(!String.IsNullOrEmpty(this.valueAxisName)) {
        writer.WriteElementString("ValueAxisName", this.valueAxisName);
      }
      if (!String.IsNullOrEmpty(this.categoryAxisName)) {
        writer.WriteElementString("CategoryAxisName", this.categoryAxisName);
      }
      if (this.chartSmartLabel != null) {
        this.chartSmartLabel.Write(writer, version);
      }
      if(this.customProperties != null) {
        this.customProperties.Write(writer, version);
      }
      writer.WriteEndElement();
    }

    /// <summary>
    /// Fills this series from its element. Children may come in any order, and each recognised name
    /// overwrites the matching field, so when a name repeats, the last one wins. Unrecognised
    /// children, including whitespace or comment nodes, fall through every branch and are ignored.
    /// </summary>
    public void LoadFromXML(XmlNode node) {
      // Returns without changing anything instead of throwing, so the caller cannot tell a wrong
      // node from an empty one.
      if (node == null || node.Name != XmlName)
        return;

      // The element must carry a Name attribute. When it is absent, the indexer returns null and
      // reading Value throws a NullReferenceException before any child is read.
      this.name = node.Attributes["Name"].Value;

      // setup structure to walk the Xml
      foreach (XmlNode childNode in node.ChildNodes) {

        // Convert.ToBoolean throws a FormatException and Enum.Parse throws an ArgumentException on
        // text they cannot read. Either one ends the load, and the fields assigned before it stay
        // assigned.
        if (childNode.Name == "Hidden")
          this.hidden = Convert.ToBoolean(childNode.InnerText);
        else if (childNode.Name == ChartDataPoints.XmlName)
          this.ChartDataPoints = new ChartDataPoints(childNode);
        else if (childNode.Name == "Type")
          this.type = (ChartSeriesType)Enum.Parse(typeof(ChartSeriesType), childNode.InnerText);
        else if (childNode.Name == "Subtype")
          this.subtype = (ChartSeriesSubtype)Enum.Parse(typeof(ChartSeriesSubtype), childNode.InnerText);
        else if (childNode.Name == ChartEmptyPoints.XmlName)
          this.chartEmptyPoints = new ChartEmptyPoints(childNode);
        else if (childNode.Name == "Style")
          this.style = new Style(childNode);
        else if (childNode.Name == ChartDataLabel.XmlName)
          this.chartDataLabel = new ChartDataLabel(childNode);
        else if (childNode.Name == ChartMarker.XmlName)
          this.chartMarker = new ChartMarker(childNode);
        else if (childNode.Name == "LegendName")
          this.legendName = childNode.InnerText;
        else if (childNode.Name == ChartItemInLegend.XmlName)
          this.chartItemInLegend = new ChartItemInLegend(childNode);
        else if (childNode.Name == "ChartAreaName")
          this.chartAreaName = childNode.InnerText;
        else if (childNode.Name == "ValueAxisName")
          this.valueAxisName = childNode.InnerText;
        else if (childNode.Name == "CategoryAxisName")
          this.categoryAxisName = childNode.InnerText;
        else if (childNode.Name == ChartSmartLabel.XmlName)
          this.chartSmartLabel = new ChartSmartLabel(childNode);
        else if (childNode.Name == CustomProperties.XmlName)
          this.customProperties = new CustomProperties(childNode);
      }
    }

  }

  /// <summary>
  /// Ordered list of the series of one chart, read from and written as a ChartSeriesCollection
  /// element.
  /// </summary>
  public class ChartSeriesCollection : List<ChartSeries> {
    internal static string XmlName = "ChartSeriesCollection";


    #region Constructor
    public ChartSeriesCollection() {
    }

    public ChartSeriesCollection(XmlNode node) {
      LoadFromXML(node);
    }
    #endregion

    /// <summary>
    /// Always writes the wrapper element, so an empty list produces an empty ChartSeriesCollection
    /// element. Each series is written in list order.
    /// </summary>
    public void Write(XmlWriter writer, RDLVersion.Version version)
    {
        writer.WriteStartElement(XmlName);
        foreach (var chartSeries in this)
        {
            chartSeries.Write(writer, version);
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Appends one ChartSeries per matching child after any items already in the list, so calling
    /// it twice on the same list doubles the series. Children with other names are skipped.
    /// </summary>
    public void LoadFromXML(XmlNode node)
    {
        if (node == null || node.Name != XmlName)
            return;

        foreach (XmlNode childNode in node.ChildNodes)
        {
            if (childNode.Name == ChartSeries.XmlName)
            {
                ChartSeries v = new ChartSeries(childNode);
                
                this.Add(v);
            }
        }
    }
  }

  /// <summary>
  /// Smart-label settings of a series. Write emits every scalar setting on each call, not only
  /// those that were changed; ChartNoMoveDirections is the only optional part.
  /// </summary>
  public class ChartSmartLabel {
      internal static string XmlName = "ChartSmartLabel";

      private bool disabled;
      public bool Disabled {
          get { return disabled; }
          set { disabled = value; }
      }

      private AllowOutSidePlotArea allowOutSidePlotArea;
      public AllowOutSidePlotArea AllowOutSidePlotArea {
          get { return allowOutSidePlotArea; }
          set { allowOutSidePlotArea = value; }
      }

      private ReportColor calloutBackColor;
      public ReportColor CalloutBackColor {
          get { return calloutBackColor; }
          set { calloutBackColor = value; }
      }

      private CalloutLineAnchor calloutLineAnchor;
      public CalloutLineAnchor CalloutLineAnchor {
          get { return calloutLineAnchor; }
          set { calloutLineAnchor = value; }
      }

      private ReportColor calloutLineColor;
      public ReportColor CalloutLineColor {
          get { return calloutLineColor; }
          set { calloutLineColor = value; }
      }

      private CalloutLineStyle calloutLineStyle;
      public CalloutLineStyle CalloutLineStyle {
          get { return calloutLineStyle; }
          set { calloutLineStyle = value; }
      }

      private Unit.Unit calloutLineWidth;
      public Unit.Unit CalloutLineWidth {
          get { return calloutLineWidth; }
          set { calloutLineWidth = value; }
      }

      private CalloutStyle calloutStyle;
      public CalloutStyle CalloutStyle {
          get { return calloutStyle; }
          set { calloutStyle = value; }
      }

      private bool showOverlapped;
      public bool ShowOverlapped {
          get { return showOverlapped; }
          set { showOverlapped = value; }
      }

      private bool markerOverlapping;
      public bool MarkerOverlapping {
          get { return markerOverlapping; }
          set { markerOverlapping = value; }
      }

      private Unit.Unit maxMovingDistance;
      public Unit.Unit MaxMovingDistance {
          get { return maxMovingDistance; }
          set { maxMovingDistance = value; }
      }

      private Unit.Unit minMovingDistance;
      public Unit.Unit MinMovingDistance {
          get { return minMovingDistance; }
          set { minMovingDistance = value; }
      }

      private ChartNoMoveDirections chartNoMoveDirections;
      public ChartNoMoveDirections ChartNoMoveDirections {
          get { return chartNoMoveDirections; }
          set { chartNoMoveDirections = value; }
      }

      /// <summary>
      /// Leaves every setting at its type's default. Write still writes all of them except
      /// ChartNoMoveDirections.
      /// </summary>
      public ChartSmartLabel() {
      }

      public ChartSmartLabel(XmlNode node) {
          LoadFromXML(node);
      }

      /// <summary>
      /// Writes a ChartSmartLabel element with its settings in a fixed order, followed by
      /// ChartNoMoveDirections when one is set.
      /// </summary>
      public void Write(XmlWriter writer, RDLVersion.Version version) {
          writer.WriteStartElement(XmlName);
          writer.WriteElementString("Disabled", this.disabled.ToString().ToLower());
          writer.WriteElementString("AllowOutSidePlotArea", this.allowOutSidePlotArea.ToString());

          // Colors are written as their report color names, and that text is what the ReportColor
          // constructor in LoadFromXML receives when they are read back.
          writer.WriteElementString("CalloutBackColor", this.calloutBackColor.GetReportColorName());
          writer.WriteElementString("CalloutLineAnchor", this.calloutLineAnchor.ToString());
          writer.WriteElementString("CalloutLineColor", this.calloutLineColor.GetReportColorName());
          writer.WriteElementString("CalloutLineStyle", this.calloutLineStyle.ToString());
          // The width and both moving distances are formatted and parsed with the invariant
          // culture, so the written text is the same on every machine, whatever its regional
          // settings.
          writer.WriteElementString("CalloutLineWidth", this.calloutLineWidth.ToStringType(CultureInfo.InvariantCulture));
          writer.WriteElementString("CalloutStyle", this.calloutStyle.ToString());
          writer.WriteElementString("ShowOverlapped", this.showOverlapped.ToString().ToLower());

          writer.WriteElementString("MarkerOverlapping", this.markerOverlapping.ToString().ToLower());
          writer.WriteElementString("MaxMovingDistance", this.maxMovingDistance.ToStringType(CultureInfo.InvariantCulture));
          writer.WriteElementString("MinMovingDistance", this.minMovingDistance.ToStringType(CultureInfo.InvariantCulture));

          if(this.chartNoMoveDirections != null) {
              this.chartNoMoveDirections.Write(writer, version);
          }
          writer.WriteEndElement();
      }

      /// <summary>
      /// Loads smart-label settings from their element by the same rules as
      /// ChartSeries.LoadFromXML: the last of any repeated child wins, and unknown children are
      /// ignored.
      /// </summary>
      public void LoadFromXML(XmlNode node) {
          if (node == null || node.Name != XmlName)
              return;

          foreach(XmlNode childNode in node.ChildNodes) {
              // Each of the two colors is built from the element text together with a second
              // System.Drawing color: White for the callout back color and Black for the callout
              // line color.
              if(childNode.Name == "Disabled")
                  this.disabled = Convert.ToBoolean(childNode.InnerText);
              else if(childNode.Name == "AllowOutSidePlotArea")
                  this.allowOutSidePlotArea = (AllowOutSidePlotArea)Enum.Parse(typeof(AllowOutSidePlotArea), childNode.InnerText);
              else if(childNode.Name == "CalloutBackColor")
                  this.calloutBackColor = new ReportColor(childNode.InnerText, System.Drawing.Color.White);
              else if(childNode.Name == "CalloutLineAnchor")
                  this.calloutLineAnchor = (CalloutLineAnchor)Enum.Parse(typeof(CalloutLineAnchor), childNode.InnerText);
              else if(childNode.Name == "CalloutLineColor")
                  this.calloutLineColor = new ReportColor(childNode.InnerText, System.Drawing.Color.Black);
              else if(childNode.Name == "CalloutLineStyle")
                  this.calloutLineStyle = (CalloutLineStyle)Enum.Parse(typeof(CalloutLineStyle), childNode.InnerText);
              else if(childNode.Name == "CalloutLineWidth")
                  this.calloutLineWidth = Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
              else if(childNode.Name == "CalloutStyle")
                  this.calloutStyle = (CalloutStyle)Enum.Parse(typeof(CalloutStyle), childNode.InnerText);
              else if(childNode.Name == "ShowOverlapped")
                  this.showOverlapped = Convert.ToBoolean(childNode.InnerText);
              else if(childNode.Name == "MarkerOverlapping")
                  this.markerOverlapping = Convert.ToBoolean(childNode.InnerText);
              else if(childNode.Name == "MaxMovingDistance")
                  this.maxMovingDistance = Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
              else if(childNode.Name == "MinMovingDistance")
                  this.minMovingDistance = Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
              else if(childNode.Name == "ChartNoMoveDirections")
                  this.chartNoMoveDirections = new ChartNoMoveDirections(childNode);
          }
      }

  }

  /// <summary>
  /// List of strip lines, read from and written as a ChartStripLines element. Like
  /// ChartSeriesCollection, it writes the wrapper even when the list is empty, and it loads by
  /// appending.
  /// </summary>
  public class ChartStripLines : List<ChartStripLine> {
    internal static string XmlName = "ChartStripLines";

    #region Constructor
    public ChartStripLines() {
    }

    public ChartStripLines(XmlNode node) {
      LoadFromXML(node);
    }
    #endregion

    public void Write(XmlWriter writer, RDLVersion.Version version) {
      writer.WriteStartElement(XmlName);
      foreach(ChartStripLine csl in this) {
        csl.Write(writer, version);
      }
      writer.WriteEndElement();
    }

    public void LoadFromXML(XmlNode node) {
      if (node == null || node.Name != XmlName)
        return;

      foreach (XmlNode childNode in node.ChildNodes) {
        if (childNode.Name == ChartStripLine.XmlName) {
          this.Add(new ChartStripLine(childNode));
        }
      }
    }
  }

  /// <summary>
  /// Settings shared by tick marks. Write emits only the inner elements, never a start or end tag
  /// of its own, so the enclosing element is left to whoever calls Write.
  /// </summary>
  public abstract class ChartTickMarks {
    private ChartTickMarksEnabled enabled;
    public ChartTickMarksEnabled Enabled {
      get { return enabled; }
      set { enabled = value; }
    }

    private ChartTickMarksType type;
    public ChartTickMarksType Type {
      get { return type; }
      set { type = value; }
    }

    private Style style;
    public Style Style {
      get { return style; }
      set { style = value; }
    }

    /// <summary>
    /// Length, Interval and IntervalOffset are kept as raw text, not parsed numbers, so whatever
    /// text the file held is written back unchanged.
    /// </summary>
    private string length;
    public string Length {
      get { return length; }
      set { length = value; }
    }

    private string interval;
    public string Interval {
      get { return interval; }
      set { interval = value; }
    }

    private IntervalType intervalType;
    public IntervalType IntervalType {
      get { return intervalType; }
      set { intervalType = value; }
    }

    private string intervalOffset;
    public string IntervalOffset {
      get { return intervalOffset; }
      set { intervalOffset = value; }
    }

    private IntervalType intervalOffsetType;
    public IntervalType IntervalOffsetType {
      get { return intervalOffsetType; }
      set { intervalOffsetType = value; }
    }

    /// <summary>
    /// Writes only values that differ from what it treats as defaults. Enabled is skipped when
    /// Auto, Type when Outside, and both interval types when Auto; strings are skipped when null or
    /// empty. An object holding all of those values and no style therefore writes nothing at all.
    /// </summary>
    public virtual void Write(XmlWriter writer, RDLVersion.Version version) {
      if (enabled != ChartTickMarksEnabled.Auto)
        writer.WriteElementString("Enabled", this.enabled.ToString());
      if (type != ChartTickMarksType.Outside)
        writer.WriteElementString("Type", this.type.ToString());
      if (this.style != null)
        this.style.Write(writer, version);
      if(!String.IsNullOrEmpty(this.length))
        writer.WriteElementString("Length", this.length);
      if (!String.IsNullOrEmpty(this.interval))
        writer.WriteElementString("Interval", this.interval);
      if (intervalType != IntervalType.Auto)
        writer.WriteElementString("IntervalType", this.intervalType.ToString());
      if(!String.IsNullOrEmpty(this.intervalOffset))
        writer.WriteElementString("IntervalOffset", this.intervalOffset);
      if (intervalOffsetType != IntervalType.Auto)
        writer.WriteElementString("IntervalOffsetType", this.intervalOffsetType.ToString());
      
    }

    /// <summary>
    /// Unlike the other loaders, it does not check the node's name, so it reads the matching
    /// children of any element passed in, and choosing the right node is left to the caller.
    /// Settings that are absent from the element keep their current values.
    /// </summary>
    public virtual void LoadFromXML(XmlNode node) {
      if (node == null)
        return;

      foreach (XmlNode childNode in node.ChildNodes) {
        if (childNode.Name == "Enabled")
          this.enabled = (ChartTickMarksEnabled)Enum.Parse(typeof(ChartTickMarksEnabled), childNode.InnerText);
        else if (childNode.Name == "Type")
          this.type = (ChartTickMarksType)Enum.Parse(typeof(ChartTickMarksType), childNode.InnerText);
        else if (childNode.Name == "Style")
          this.style = new Style(childNode);
        else if (childNode.Name == "Length")
          this.length = childNode.InnerText;
        else if (childNode.Name == "Interval")
          this.interval = childNode.InnerText;
        else if (childNode.Name == "IntervalType")
          this.intervalType = (IntervalType)Enum.Parse(typeof(IntervalType), childNode.InnerText);
        else if (childNode.Name == "IntervalOffset")
          this.intervalOffset = childNode.InnerText;
        else if (childNode.Name == "IntervalOffsetType")
          this.intervalOffsetType = (IntervalType)Enum.Parse(typeof(IntervalType), childNode.InnerText);
      }
    }
  }

  /// <summary>
  /// General axis settings. Write always emits the boolean and tick-mark settings, and emits style,
  /// title, grid lines and the string settings only when they are present, all in one fixed order.
  /// </summary>
  public class Axis {
    internal const string XmlName = "Axis";

    private bool visible;
    public bool Visible {
      get { return visible; }
      set { visible = value; }
    }

    private Style style;
    public Style Style {
      get { return style; }
      set { style = value; }
    }

    private Title title;
    public Title Title {
      get { return title; }
      set { title = value; }
    }

    private bool margin;
    public bool Margin {
      get { return margin; }
      set { margin = value; }
    }

    private TickMarksEnum majorTickMarks;
    public TickMarksEnum MajorTickMarks {
      get { return majorTickMarks; }
      set { majorTickMarks = value; }
    }

    private TickMarksEnum minorTickMarks;
    public TickMarksEnum MinorTickMarks {
      get { return minorTickMarks; }
      set { minorTickMarks = value; }
    }

    private MajorGridLines majorGridLines;
    public MajorGridLines MajorGridLines {
      get { return majorGridLines; }
      set { majorGridLines = value; }
    }
    
    private MinorGridLines minorGridLines;
    public MinorGridLines MinorGridLines {
      get { return minorGridLines; }
      set { minorGridLines = value; }
    }

    /// <summary>
    /// The intervals, CrossAt, Min and Max are kept as text. Write omits each one when it is null
    /// or empty, so an axis with Min unset writes no Min element, and a reload leaves Min null.
    /// </summary>
    private string majorInterval;
    public string MajorInterval {
      get { return majorInterval; }
      set { majorInterval = value; }
    }

    private string minorInterval;
    public string MinorInterval {
      get { return minorInterval; }
      set { minorInterval = value; }
    }

    private bool reverse;
    public bool Reverse {
      get { return reverse; }
      set { reverse = value; }
    }

    private string crossAt;
    public string CrossAt {
      get { return crossAt; }
      set { crossAt = value; }
    }

    private bool interlaced;
    public bool Interlaced {
      get { return interlaced; }
      set { interlaced = value; }
    }

    private bool scalar;
    public bool Scalar {
      get { return scalar; }
      set { scalar = value; }
    }

    private string min;
    public string Min {
      get { return min; }
      set { min = value; }
    }

    private string max;
    public string Max {
      get { return max; }
      set { max = value; }
    }

    private bool logScale;
    public bool LogScale {
      get { return logScale; }
      set { logScale = value; }
    }

    public void Write(XmlWriter writer, RDLVersion.Version version) {
      writer.WriteStartElement(XmlName);
      // Visible is written first and in lowercase, the form Convert.ToBoolean reads back.
      writer.WriteElementString("Visible", this.Visible.ToString().ToLower());
      if (this.Style != null) {
        this.Style.Write(writer, version);
      }
      if (this.Title != null) {
        this.Title.Write(writer, version);
      }
      // Margin, the tick-mark enums, Reverse, Interlaced, Scalar and LogScale are written every
      // time, even at their default values, so a reloaded axis always gets them back explicitly.
      writer.WriteElementString("Margin", this.Margin.ToString().ToLower());
      writer.WriteElementString("MajorTickMarks", this.MajorTickMarks.ToString());
      writer.WriteElementString("MinorTickMarks", this.MinorTickMarks.ToString());
      if (this.MajorGridLines != null) {
        this.MajorGridLines.Write(writer, version);
      }
      if (this.MinorGridLines != null) {
        this.MinorGridLines.Write(writer, version);
      }
      if(!String.IsNullOrEmpty(this.MajorInterval))
        writer.WriteElementString("MajorInterval", this.MajorInterval);
      if(!String.IsNullOrEmpty(this.MinorInterval))
        writer.WriteElementString("MinorInterval", this.MinorInterval);
      writer.WriteElementString("Reverse", this.Reverse.ToString().ToLower());
      if(!String.IsNullOrEmpty(this.CrossAt))
        writer.WriteElementString("CrossAt", this.CrossAt);
      writer.WriteElementString("Interlaced", this.Interlaced.ToString().ToLower());
      writer.WriteElementString("Scalar", Scalar.ToString().ToLower());
      if(!String.IsNullOrEmpty(this.Min))
        writer.WriteElementString("Min", this.Min);
      if(!String.IsNullOrEmpty(this.Max))
        writer.WriteElementString("Max", this.Max);
      writer.WriteElementString("LogScale", this.LogScale.ToString().ToLower());
      writer.WriteEndElement();

    }

    /// <summary>
    /// Reads axis settings from an Axis element into this object, overwriting only the fields whose
    /// children are present.
    /// </summary>
    public void LoadFromXML(XmlNode node) {
      if (node == null || node.Name != XmlName)
        return;

      foreach (XmlNode childNode in node.ChildNodes) {
        // Any child whose InnerText is empty is skipped before its name is checked. InnerText
        // joins the text of all descendants, so an empty <Min/> leaves Min as it was. A Style,
        // Title or grid-line element that holds no text at all, for example one with only
        // attributes, is not loaded either.
        if (!String.IsNullOrEmpty(childNode.InnerText)) {
          if (childNode.Name == "Visible")
            this.Visible = Convert.ToBoolean(childNode.InnerText);
          else if (childNode.Name == "Style")
            this.Style = new Style(childNode);
          else if (childNode.Name == "Title")
            this.Title = new Title(childNode);
          else if (childNode.Name == "Margin")
            this.Margin = Convert.ToBoolean(childNode.InnerText);
          else if (childNode.Name == "MajorTickMarks")
            this.MajorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), childNode.InnerText);
          else if (childNode.Name == "MinorTickMarks")
            this.MinorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), childNode.InnerText);
          else if (childNode.Name == "MajorGridLines")
            this.MajorGridLines = new MajorGridLines(childNode);
          else if (childNode.Name == "MinorGridLines")
            this.MinorGridLines = new MinorGridLines(childNode);
          else if (childNode.Name == "MajorInterval")
            this.MajorInterval = childNode.InnerText;
          else if (childNode.Name == "MinorInterval")
            this.MinorInterval = childNode.InnerText;
          else if (childNode.Name == "Reverse")
            this.Reverse = Convert.ToBoolean(childNode.InnerText);
          else if (childNode.Name == "CrossAt")
            this.CrossAt = childNode.InnerText;
          else if (childNode.Name == "Interlaced")
            this.Interlaced = Convert.ToBoolean(childNode.InnerText);
          else if (childNode.Name == "Scalar")
            this.Scalar = Convert.ToBoolean(childNode.InnerText);
          else if (childNode.Name == "Min")
            this.Min = childNode.InnerText;
          else if (childNode.Name == "Max")
            this.Max = childNode.InnerText;
          else if (childNode.Name == "LogScale")
            this.LogScale = Convert.ToBoolean(childNode.InnerText);
        }
      }
    }
  }

  /// <summary>
  /// Wraps one Axis in a CategoryAxis element, writing it as an Axis child and loading it from the
  /// Axis child found there.
  /// </summary>
  public class CategoryAxis {
    internal const string XmlName = "CategoryAxis";

    /// <summary>
    /// The property is read-only and the constructor fixes the Axis reference. The object given to
    /// CategoryAxis(Axis) is the same object Write later reads, so changes made to it elsewhere
    /// show up in the output.
    /// </summary>
    private Axis axis;
    public Axis Axis {
      get { return this.axis; }
    }

    /// <summary>
    /// Write dereferences axis, so the Axis passed here has to be non-null for writing to succeed.
    /// </summary>
    public CategoryAxis(Axis axis) {
      this.axis = axis;
    }

    /// <summary>
    /// Creates the Axis before loading, because LoadFromXML fills the existing instance instead of
    /// making a new one. A node without an Axis child leaves it at its defaults.
    /// </summary>
    public CategoryAxis(XmlNode node) {
      axis = new Axis();
      LoadFromXML(node);
    }

    public void Write(XmlWriter writer, RDLVersion.Version version) {
      writer.WriteStartElement(XmlName);
      axis.Write(writer, version);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Each Axis child is loaded into the same instance, so several Axis children overlay one
    /// another, with later values replacing earlier ones field by field.
    /// </summary>
    public void LoadFromXML(XmlNode node) {
      if (node == null || node.Name != XmlName)
        return;

      foreach (XmlNode childNode in node.ChildNodes) {
        // Because of the empty-text check, an Axis child with no text anywhere inside it is
        // skipped.
        if (!String.IsNullOrEmpty(childNode.InnerText) && childNode.Name == "Axis")
          axis.LoadFromXML(childNode);
      }
    }
  }

  /// <summary>
  /// One category grouping, holding optional dynamic categories and a collection of static
  /// categories. Write emits each part that is set, dynamic first, and writes an empty
  /// CategoryGrouping element when neither is set.
  /// </summary>
  public class CategoryGrouping {
    internal const string XmlName = "CategoryGrouping";

    private DynamicCategories dynamicCategories;
    public DynamicCategories DynamicCategories {
      get { return this.dynamicCategories; }
      set { dynamicCategories = value; }
    }

    private StaticCategoriesCollection staticCategories;
    public StaticCategoriesCollection StaticCategories {
      get { return staticCategories; }
      set { staticCategories = value; }
    }

    public CategoryGrouping() {
    }

    /// <summary>
    /// Chains to the parameterless constructor, which does nothing, then loads. Both parts stay
    /// null when the node has no matching children.
    /// </summary>
    public CategoryGrouping(XmlNode node)
      : this() {
      LoadFromXML(node);
    }

    public void Write(XmlWriter writer, RDLVersion.Version version) {
      writer.WriteStartElement(XmlName);
      if (dynamicCategories != null)
        dynamicCategories.Write(writer, version);
      if (staticCategories != null)
        staticCategories.Write(writer, version);
      writer.WriteEndElement();
    }

    public void LoadFromXML(XmlNode node) {
      if (node == null || node.Name != XmlName)
        return;

      foreach (XmlNode childNode in node.ChildNodes) {
        // As in Axis, children with no text are ignored, so an empty DynamicCategories or
        // StaticCategories element leaves the matching property null.
        if (!String.IsNullOrEmpty(childNode.InnerText)) {
          if (childNode.Name == "DynamicCategories")
            this.dynamicCategories = new DynamicCategories(childNode);
          else if (childNode.Name == "StaticCategories")
            this.staticCategories = new StaticCategoriesCollection(childNode);
        }
      }
    }
  }

  /// <summary>
  /// List of category groupings. Its element name is the plural CategoryGroupings, while each item
  /// is matched by the singular name CategoryGrouping.
  /// </summary>
  public class CategoryGroupingCollection : List<CategoryGrouping> {
    internal const string XmlName = "CategoryGroupings";

    public CategoryGroupingCollection() {
    }

    public CategoryGroupingCollection(XmlNode node) : this() {
      LoadFromXML(node);
    }

    /// <summary>
    /// Unlike ChartSeriesCollection and ChartStripLines, an empty list writes nothing at all, not
    /// even an empty wrapper element.
    /// </summary>
    public void Write(XmlWriter writer, RDLVersion.Version version) {
      if (this.Count == 0)
        return;

      writer.WriteStartElement(XmlName);
      foreach (CategoryGrouping cg in this) {
        cg.Write(writer, version);
      }
      writer.WriteEndElement();
    }

    /// <summary>
    /// Appends one grouping per CategoryGrouping child to any items already in the list and ignores
    /// other children. Each grouping then applies its own empty-text filtering to what it reads.
    /// </summary>
    public void LoadFromXML(XmlNode node) {
      if (node == null || node.Name != XmlName)
        return;

      foreach (XmlNode childNode in node.ChildNodes) {
        if (childNode.Name == "CategoryGrouping")
          this.Add(new CategoryGrouping(childNode));
      }
    }
  }

}
