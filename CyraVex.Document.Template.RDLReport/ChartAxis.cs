/*
 * Holds one chart axis's settings in memory and moves them to and from an XML element named
 * ChartAxis. LoadFromXML walks the element's children and fills the matching field for each name
 * it knows. Write emits the fields back in a fixed order. Nested parts such as the title, grid
 * lines, tick marks, strip lines and scale break are separate objects that read and write their
 * own child elements, so this class only decides whether each one is present. ChartCategoryAxes
 * builds its list from the children it finds with this class's XmlName.
 */
using System;
using CyraVex.Designer.Controls.Unit;
using System.Xml;
using System.Drawing;
using System.Globalization;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// A plain mutable settings object: every property is a direct field getter and setter with no
    /// validation, so values are only checked where LoadFromXML parses them.
    /// </summary>
    public class ChartAxis
    {
        /// <summary>
        /// Serves both as the element name that Write opens and as the name LoadFromXML requires
        /// before it reads anything; ChartCategoryAxes also compares child names against it to
        /// decide which nodes become axes.
        /// </summary>
        internal static string XmlName = "ChartAxis";

        public static string Primary = "Primary";
        public static string Secondary = "Secondary";

        /// <summary>
        /// Stored as the Name attribute rather than as a child element; LoadFromXML reads it before
        /// any child and needs the attribute to exist.
        /// </summary>
        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        ChartAxisVisible visible;
        public ChartAxisVisible Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        ChartAxisTitle chartAxisTitle;
        public ChartAxisTitle ChartAxisTitle
        {
            get { return chartAxisTitle; }
            set { chartAxisTitle = value; }
        }

        ChartAxisMargin margin;
        public ChartAxisMargin Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        /// <summary>
        /// Interval settings stay as raw text: nothing here parses or checks them, and Write copies
        /// them unchanged. Null and empty are handled alike and both are left out of the output, so
        /// an axis whose Interval is an empty string reads back with Interval null.
        /// </summary>
        string interval;
        public string Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        /// <summary>
        /// The four IntervalType fields start at Auto explicitly, the same value Write tests before
        /// emitting them, so a new axis, or one loaded without those elements, writes none of them.
        /// </summary>
        IntervalType intervalType = IntervalType.Auto;
        public IntervalType IntervalType
        {
            get { return intervalType; }
            set { intervalType = value; }
        }

        string intervalOffset;
        public string IntervalOffset
        {
            get { return intervalOffset; }
            set { intervalOffset = value; }
        }

        IntervalType intervalOffsetType = IntervalType.Auto;
        public IntervalType IntervalOffsetType
        {
            get { return intervalOffsetType; }
            set { intervalOffsetType = value; }
        }

        /// <summary>
        /// Unlike the string and enum settings, this boolean and every other one is written on
        /// every call, false included.
        /// </summary>
        bool variableAutoInterval;
        public bool VariableAutoInterval
        {
            get { return variableAutoInterval; }
            set { variableAutoInterval = value; }
        }

        string labelInterval;
        public string LabelInterval
        {
            get { return labelInterval; }
            set { labelInterval = value; }
        }

        IntervalType labelIntervalType = IntervalType.Auto;
        public IntervalType LabelIntervalType
        {
            get { return labelIntervalType; }
            set { labelIntervalType = value; }
        }

        string labelIntervalOffset;
        public string LabelIntervalOffset
        {
            get { return labelIntervalOffset; }
            set { labelIntervalOffset = value; }
        }

        IntervalType labelIntervalOffsetType = IntervalType.Auto;
        public IntervalType LabelIntervalOffsetType
        {
            get { return labelIntervalOffsetType; }
            set { labelIntervalOffsetType = value; }
        }

        /// <summary>
        /// Grid lines and tick marks are held as separate major and minor objects; each stays null
        /// until set or loaded, and a null one produces no output.
        /// </summary>
        ChartMajorGridLines chartMajorGridLines;
        public ChartMajorGridLines ChartMajorGridLines
        {
            get { return chartMajorGridLines; }
            set { chartMajorGridLines = value; }
        }

        ChartMinorGridLines chartMinorGridLines;
        public ChartMinorGridLines ChartMinorGridLines
        {
            get { return chartMinorGridLines; }
            set { chartMinorGridLines = value; }
        }

        ChartMajorTickMarks chartMajorTickMarks;
        public ChartMajorTickMarks ChartMajorTickMarks
        {
            get { return chartMajorTickMarks; }
            set { chartMajorTickMarks = value; }
        }

        ChartMinorTickMarks chartMinorTickMarks;
        public ChartMinorTickMarks ChartMinorTickMarks
        {
            get { return chartMinorTickMarks; }
            set { chartMinorTickMarks = value; }
        }

        bool marksAlwaysAtPlotEdge;
        public bool MarksAlwaysAtPlotEdge
        {
            get { return marksAlwaysAtPlotEdge; }
            set { marksAlwaysAtPlotEdge = value; }
        }

        bool reverse;
        public bool Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }

        string crossAt;
        public string CrossAt
        {
            get { return crossAt; }
            set { crossAt = value; }
        }

        ChartAxisLocation location;
        public ChartAxisLocation Location
        {
            get { return location; }
            set { location = value; }
        }

        bool interlaced;
        public bool Interlaced
        {
            get { return interlaced; }
            set { interlaced = value; }
        }

        /// <summary>
        /// Neither constructor assigns this. Write decides on IsEmpty alone, independent of the
        /// Interlaced flag, so a color can be written while Interlaced is false.
        /// </summary>
        ReportColor interlacedColor;
        public ReportColor InterlacedColor
        {
            get { return interlacedColor; }
            set { interlacedColor = value; }
        }

        /// <summary>
        /// ChartStripLines writes its own element; while this is null nothing is written for it.
        /// </summary>
        ChartStripLines chartStripLines;
        public ChartStripLines ChartStripLines
        {
            get { return chartStripLines; }
            set { chartStripLines = value; }
        }

        ChartAxisArrows arrows;
        public ChartAxisArrows Arrows
        {
            get { return arrows; }
            set { arrows = value; }
        }

        bool scalar;
        public bool Scalar
        {
            get { return scalar; }
            set { scalar = value; }
        }

        /// <summary>
        /// Minimum and Maximum are kept as separate raw strings; nothing here compares them or
        /// checks that they are numbers.
        /// </summary>
        string minimum;
        public string Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }

        string maximum;
        public string Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        bool logScale;
        public bool LogScale
        {
            get { return logScale; }
            set { logScale = value; }
        }

        /// <summary>
        /// LogBase is written whenever it has text, whatever LogScale holds, and LogScale is
        /// written on its own as true or false.
        /// </summary>
        string logBase;
        public string LogBase
        {
            get { return logBase; }
            set { logBase = value; }
        }

        bool hideLabels;
        public bool HideLabels
        {
            get { return hideLabels; }
            set { hideLabels = value; }
        }

        string angle;
        public string Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Read and written under the element name PreventFontShrink.
        /// </summary>
        bool preventFontShrink;
        public bool PreventFontShring
        {
            get { return preventFontShrink; }
            set { preventFontShrink = value; }
        }

        bool preventFontGrow;
        public bool PreventFontGrow
        {
            get { return preventFontGrow; }
            set { preventFontGrow = value; }
        }

        bool preventLabelOffset;
        public bool PreventLabelOffset
        {
            get { return preventLabelOffset; }
            set { preventLabelOffset = value; }
        }

        bool preventWordWrap;
        public bool PreventWordWrap
        {
            get { return preventWordWrap; }
            set { preventWordWrap = value; }
        }
        AllowLabelRotation allowLabelRotation;
        public AllowLabelRotation AllowLabelRotation
        {
            get { return allowLabelRotation; }
            set { allowLabelRotation = value; }
        }

        bool includeZero;
        public bool IncludeZero
        {
            get { return includeZero; }
            set { includeZero = value; }
        }

        bool labelsAutoFitDisabled;
        public bool LabelsAutoFitDisabled
        {
            get { return labelsAutoFitDisabled; }
            set { labelsAutoFitDisabled = value; }
        }

        /// <summary>
        /// MinFontSize and MaxFontSize are written on every call, with no check for an unset value,
        /// so a value is emitted even when none was loaded.
        /// </summary>
        Unit minFontSize;
        public Unit MinFontSize
        {
            get { return minFontSize; }
            set { minFontSize = value; }
        }

        Unit maxFontSize;
        public Unit MaxFontSize
        {
            get { return maxFontSize; }
            set { maxFontSize = value; }
        }

        bool offsetLabels;
        public bool OffsetLabels
        {
            get { return offsetLabels; }
            set { offsetLabels = value; }
        }

        bool hideEndLabels;
        public bool HideEndLabels
        {
            get { return hideEndLabels; }
            set { hideEndLabels = value; }
        }

        ChartAxisScaleBreak chartAxisScaleBreak;
        public ChartAxisScaleBreak ChartAxisScaleBreak
        {
            get { return chartAxisScaleBreak; }
            set { chartAxisScaleBreak = value; }
        }

        /// <summary>
        /// Leaves nested parts null, booleans false, strings null, the four interval types Auto and
        /// the other enums at their zero value. Write omits the nested parts and defaults of such
        /// an axis but still writes every boolean and both font sizes.
        /// </summary>
        public ChartAxis()
        {
        }

        /// <summary>
        /// Delegates to LoadFromXML; a null node, or one with another name, returns early and
        /// leaves the same state as the parameterless constructor.
        /// </summary>
        public ChartAxis(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Writes one ChartAxis element whose child order is fixed by the sequence of statements
        /// below, not by the order the elements were loaded in. Nested objects appear only when
        /// non-null, string settings only when non-empty, enums only when not their default, and
        /// the interlaced color only when not empty. Booleans and font sizes appear on every call.
        /// The version is only passed on to nested Write calls.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Written unconditionally and before any child element, since XmlWriter accepts
            // attributes only right after the start tag.
            writer.WriteAttributeString("Name", name);

            // Auto is the enum's first value and so the default of a new axis; only other values
            // are written.
            if (visible != ChartAxisVisible.Auto)
            {
                writer.WriteElementString("Visible", visible.ToString());
            }

            if (style != null)
            {
                style.Write(writer, version);
            }

            if (chartAxisTitle != null)
            {
                chartAxisTitle.Write(writer, version);
            }

            // Margin works the same way: Auto is the default and is left out.
            if (margin != ChartAxisMargin.Auto)
            {
                writer.WriteElementString("Margin", margin.ToString());
            }

            if (!string.IsNullOrEmpty(interval))
            {
                writer.WriteElementString("Interval", interval);
            }

            if (intervalType != IntervalType.Auto)//default value is "Auto"
            {
                writer.WriteElementString("IntervalType", intervalType.ToString());
            }

            if (!string.IsNullOrEmpty(intervalOffset))
            {
                writer.WriteElementString("IntervalOffset", intervalOffset);
            }

            if (intervalOffsetType != IntervalType.Auto)//default value is "Auto"
            {
                writer.WriteElementString("IntervalOffsetType", intervalOffsetType.ToString());
            }

            // bool.ToString gives True or False; lower-casing yields true and false, the usual XML
            // boolean form, which Convert.ToBoolean in LoadFromXML accepts.
            writer.WriteElementString("VariableAutoInterval", variableAutoInterval.ToString().ToLower());

            if (!string.IsNullOrEmpty(labelInterval))
            {
                writer.WriteElementString("LabelInterval", labelInterval);
            }
            if (labelIntervalType != IntervalType.Auto)
            {
                writer.WriteElementString("LabelIntervalType", labelIntervalType.ToString());
            }
            if (!string.IsNullOrEmpty(labelIntervalOffset))
            {
                writer.WriteElementString("LabelIntervalOffset", labelIntervalOffset);
            }
            if (labelIntervalOffsetType != IntervalType.Auto)
            {
                writer.WriteElementString("LabelIntervalOffsetType", labelIntervalOffsetType.ToString());
            }

            // Each nested part writes its own element and receives the same version; a null part
            // is simply absent from the output.
            if (chartMajorGridLines != null)
            {
                chartMajorGridLines.Write(writer, version);
            }

            if (chartMinorGridLines != null)
            {
                chartMinorGridLines.Write(writer, version);
            }

            if (chartMajorTickMarks != null)
            {
                chartMajorTickMarks.Write(writer, version);
            }

            if (chartMinorTickMarks != null)
            {
                chartMinorTickMarks.Write(writer, version);
            }

            writer.WriteElementString("MarksAlwaysAtPlotEdge", marksAlwaysAtPlotEdge.ToString().ToLower());

            writer.WriteElementString("Reverse", reverse.ToString().ToLower());

            if (!string.IsNullOrEmpty(crossAt))
            {
                writer.WriteElementString("CrossAt", crossAt);
            }

            if (location != ChartAxisLocation.Default)//default value is "Default"
            {
                writer.WriteElementString("Location", location.ToString());
            }

            writer.WriteElementString("Interlaced", interlaced.ToString().ToLower());//default value is "false"
            if (!interlacedColor.IsEmpty)
            {
                writer.WriteElementString("InterlacedColor", interlacedColor.GetReportColorName());
            }

            if (chartStripLines != null)
            {
                chartStripLines.Write(writer, version);
            }

            if (arrows != ChartAxisArrows.None)
            {
                writer.WriteElementString("Arrows", arrows.ToString());
            }

            writer.WriteElementString("Scalar", scalar.ToString().ToLower());//default value is "false"
            if (!string.IsNullOrEmpty(minimum))
            {
                writer.WriteElementString("Minimum", minimum);
            }
            if (!string.IsNullOrEmpty(maximum))
            {
                writer.WriteElementString("Maximum", maximum);
            }
            writer.WriteElementString("LogScale", logScale.ToString().ToLower());//default value is "false"
            if (!string.IsNullOrEmpty(logBase))
            {
                writer.WriteElementString("LogBase", logBase);
            }
            writer.WriteElementString("HideLabels", hideLabels.ToString().ToLower());//default value is "false"
            if (!string.IsNullOrEmpty(angle))
            {
                writer.WriteElementString("Angle", angle);
            }
            writer.WriteElementString("PreventFontShrink", preventFontShrink.ToString().ToLower());//default value is "false"
            writer.WriteElementString("PreventFontGrow", preventFontGrow.ToString().ToLower());//default value is "false"
            writer.WriteElementString("PreventLabelOffset", preventLabelOffset.ToString().ToLower());//default value is "false"
            writer.WriteElementString("PreventWordWrap", preventWordWrap.ToString().ToLower());//default value is "false"
            // Rotate90, the enum's first value, is the default rotation setting and is left out.
            if (allowLabelRotation != AllowLabelRotation.Rotate90)
            {
                writer.WriteElementString("AllowLabelRotation", allowLabelRotation.ToString());
            }
            writer.WriteElementString("IncludeZero", includeZero.ToString().ToLower());
            writer.WriteElementString("LabelsAutoFitDisabled", labelsAutoFitDisabled.ToString().ToLower());//default value is "false"
            // Formatted with the invariant culture, matching Unit.Parse with the same culture in
            // LoadFromXML, so the text does not change with the machine's culture settings.
            writer.WriteElementString("MinFontSize", minFontSize.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("MaxFontSize", maxFontSize.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("OffsetLabels", offsetLabels.ToString().ToLower());
            writer.WriteElementString("HideEndLabels", hideEndLabels.ToString().ToLower());

            if (chartAxisScaleBreak != null)
            {
                chartAxisScaleBreak.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns without change when the node is null or is not a ChartAxis element. Otherwise it
        /// reads the Name attribute and then each child. Fields whose element is absent keep their
        /// current values, so calling this on an axis that already holds settings merges the two
        /// rather than resetting.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            // XmlAttributeCollection's indexer returns null for a missing attribute, so an element
            // without Name fails here with a NullReferenceException before any child is read.
            name = node.Attributes["Name"].Value;

            // Children are matched by exact, case-sensitive name in an if-else chain, and
            // comments, whitespace and unknown elements fall through untouched. When a name
            // repeats, the later child wins, and a repeated nested element replaces the earlier
            // object rather than merging with it.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Visible")
                {
                    // Enum.Parse here is case-sensitive and throws ArgumentException for a name
                    // the enum lacks, which ends the whole load; numeric text such as 2 is
                    // accepted as the underlying value.
                    visible = (ChartAxisVisible)Enum.Parse(typeof(ChartAxisVisible), n.InnerText);
                }
                else if (n.Name == "Style")
                {
                    style = new Style(n);
                }
                else if (n.Name == ChartAxisTitle.XmlName)
                {
                    chartAxisTitle = new ChartAxisTitle(n);
                }
                else if (n.Name == "Margin")
                {
                    margin = (ChartAxisMargin)Enum.Parse(typeof(ChartAxisMargin), n.InnerText);
                }
                else if (n.Name == "Interval")
                {
                    interval = n.InnerText;
                }
                else if (n.Name == "IntervalType")
                {
                    intervalType = (IntervalType)Enum.Parse(typeof(IntervalType), n.InnerText);
                }
                else if (n.Name == "IntervalOffset")
                {
                    intervalOffset = n.InnerText;
                }
                else if (n.Name == "IntervalOffsetType")
                {
                    intervalOffsetType = (IntervalType)Enum.Parse(typeof(IntervalType), n.InnerText);
                }
                else if (n.Name == "VariableAutoInterval")
                {
                    // Convert.ToBoolean accepts true or false in any letter case, so both Write's
                    // lower-case text and True or False load; anything else, such as 1 or empty
                    // text, throws FormatException.
                    variableAutoInterval = Convert.ToBoolean(n.InnerText);
                }

                else if (n.Name == "LabelInterval")
                {
                    labelInterval = n.InnerText;
                }
                else if (n.Name == "LabelIntervalType")
                {
                    labelIntervalType = (IntervalType)Enum.Parse(typeof(IntervalType), n.InnerText);
                }
                else if (n.Name == "LabelIntervalOffset")
                {
                    labelIntervalOffset = n.InnerText;
                }
                else if (n.Name == "LabelIntervalOffsetType")
                {
                    labelIntervalOffsetType = (IntervalType)Enum.Parse(typeof(IntervalType), n.InnerText);
                }

                else if (n.Name == ChartMajorGridLines.XmlName)
                {
                    chartMajorGridLines = new ChartMajorGridLines(n);
                }
                else if (n.Name == ChartMinorGridLines.XmlName)
                {
                    chartMinorGridLines = new ChartMinorGridLines(n);
                }
                else if (n.Name == ChartMajorTickMarks.XmlName)
                {
                    chartMajorTickMarks = new ChartMajorTickMarks(n);
                }
                else if (n.Name == ChartMinorTickMarks.XmlName)
                {
                    chartMinorTickMarks = new ChartMinorTickMarks(n);
                }
                else if (n.Name == "MarksAlwaysAtPlotEdge")
                {
                    marksAlwaysAtPlotEdge = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "Reverse")
                {
                    reverse = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "CrossAt")
                {
                    crossAt = n.InnerText;
                }
                else if (n.Name == "Location")
                {
                    location = (ChartAxisLocation)Enum.Parse(typeof(ChartAxisLocation), n.InnerText);
                }
                else if (n.Name == "Interlaced")
                {
                    interlaced = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "InterlacedColor")
                {
                    // Only the element text and Color.Transparent are passed; what an unrecognized
                    // name becomes is decided inside ReportColor.
                    interlacedColor = new ReportColor(n.InnerText, Color.Transparent);
                }
                else if (n.Name == ChartStripLines.XmlName)
                {
                    chartStripLines = new ChartStripLines(n);
                }
                else if (n.Name == "Arrows")
                {
                    arrows = (ChartAxisArrows)Enum.Parse(typeof(ChartAxisArrows), n.InnerText);
                }

                else if (n.Name == "Scalar")
                {
                    scalar = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "Minimum")
                {
                    minimum = n.InnerText;
                }
                else if (n.Name == "Maximum")
                {
                    maximum = n.InnerText;
                }
                else if (n.Name == "LogScale")
                {
                    logScale = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "LogBase")
                {
                    logBase = n.InnerText;
                }
                else if (n.Name == "HideLabels")
                {
                    hideLabels = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "Angle")
                {
                    angle = n.InnerText;
                }
                else if (n.Name == "PreventFontShrink")
                {
                    preventFontShrink = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "PreventFontGrow")
                {
                    preventFontGrow = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "PreventLabelOffset")
                {
                    preventLabelOffset = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "PreventWordWrap")
                {
                    preventWordWrap = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "AllowLabelRotation")
                {
                    allowLabelRotation = (AllowLabelRotation)Enum.Parse(typeof(AllowLabelRotation), n.InnerText);
                }
                else if (n.Name == "IncludeZero")
                {
                    includeZero = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "LabelsAutoFitDisabled")
                {
                    labelsAutoFitDisabled = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "MinFontSize")
                {
                    // Parsed with the invariant culture, the same culture Write formats with.
                    minFontSize = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
                }
                else if (n.Name == "MaxFontSize")
                {
                    maxFontSize = Unit.Parse(n.InnerText, CultureInfo.InvariantCulture);
                }
                else if (n.Name == "OffsetLabels")
                {
                    offsetLabels = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "HideEndLabels")
                {
                    hideEndLabels = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == ChartAxisScaleBreak.XmlName)
                {
                    chartAxisScaleBreak = new ChartAxisScaleBreak(n);
                }
            }
        }
    }
}
