/*
 * Holds the settings of one chart legend and converts them to and from an XML element named
 * ChartLegend, with ChartLegends keeping a list of legends under a ChartLegends element. Reading
 * starts in the list's LoadFromXML, which builds one ChartLegend for each matching child. Each
 * legend's LoadFromXML then fills its fields by child element name. Writing follows the same path
 * in reverse through Write, which passes the version down to the nested Style,
 * ChartElementPosition and ChartLegendTitle objects. The properties only wrap the fields, so
 * values set in code and values read from XML share the storage that Write later emits.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Designer.Controls.Unit;
using System.Globalization;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartLegend
    {
        /// <summary>
        /// Element name used by Write, by the guard in LoadFromXML and by ChartLegends when it
        /// picks children, so changing it changes all three.
        /// </summary>
        internal static string XmlName = "ChartLegend";

        string name;
        bool hidden;
        Style style;
        /// <summary>
        /// Write leaves out the Position element when this equals RightTop. A legend loaded from
        /// XML without Position keeps whatever value the field already held.
        /// </summary>
        ChartLegendPosition position;
        ChartLegendLayout layout;
        string dockToChartArea;
        bool dockOutsideChartArea;
        ChartElementPosition chartElementPosition;
        ChartLegendTitle chartLegendTitle;
        bool autoFitTextDisabled;
        Unit minFontSize;

        /// <summary>
        /// The two separators are written differently: HeaderSeparator is skipped when it is None,
        /// while ColumnSeparator is always written, even when it is None.
        /// </summary>
        LineSeparator headerSeparator;
        ReportColor headerSeparatorColor;

        LineSeparator columnSeparator;
        ReportColor columnSeparatorColor;

        /// <summary>
        /// ColumnSpacing, MaxAutoSize and TextWrapThreshold are kept as raw text. They are read
        /// verbatim and written back only when non-empty, with no parsing or range check here.
        /// </summary>
        string columnSpacing;

        bool interlacedRows;
        ReportColor interlacedRowsColor;
        bool equallySpacedItems;

        /// <summary>
        /// The Reversed element is written only when this differs from ChartLegendReversed.False.
        /// </summary>
        ChartLegendReversed reversed;

        string maxAutoSize;
        string textWrapThreshold;

		public string Name { get { return name; } set { name = value; } }
        public bool Hidden { get { return hidden; } set { hidden = value; } }
        public Style Style { get { return style; } set { style = value; } }
        public ChartLegendPosition Position { get { return position; } set { position = value; } }
        public ChartLegendLayout Layout { get { return layout; } set { layout = value; } }
        public string DockToChartArea { get { return dockToChartArea; } set { dockToChartArea = value; } }
        public bool DockOutsideChartArea { get { return dockOutsideChartArea; } set { dockOutsideChartArea = value; } }
        public ChartElementPosition ChartElementPosition { get { return chartElementPosition; } set { chartElementPosition = value; } }
        public ChartLegendTitle ChartLegendTitle { get { return chartLegendTitle; } set { chartLegendTitle = value; } }
        public bool AutoFitTextDisabled { get { return autoFitTextDisabled; } set { autoFitTextDisabled = value; } }
        public Unit MinFontSize { get { return minFontSize; } set { minFontSize = value; } }

        public LineSeparator HeaderSeparator { get { return headerSeparator; } set { headerSeparator = value; } }
        public ReportColor HeaderSeparatorColor { get { return headerSeparatorColor; } set { headerSeparatorColor = value; } }

        public LineSeparator ColumnSeparator { get { return columnSeparator; } set { columnSeparator = value; } }
        public ReportColor ColumnSeparatorColor { get { return columnSeparatorColor; } set { columnSeparatorColor = value; } }

        public string ColumnSpacing { get { return columnSpacing; } set { columnSpacing = value; } }

        public bool InterlacedRows { get { return interlacedRows; } set { interlacedRows = value; } }
        public ReportColor InterlacedRowsColor { get { return interlacedRowsColor; } set { interlacedRowsColor = value; } }
        public bool EquallySpacedItems { get { return equallySpacedItems; } set { equallySpacedItems = value; } }

        public ChartLegendReversed Reversed { get { return reversed; } set { reversed = value; } }

        public string MaxAutoSize { get { return maxAutoSize; } set { maxAutoSize = value; } }
        public string TextWrapThreshold { get { return textWrapThreshold; } set { textWrapThreshold = value; } }

        public ChartLegend()
        {
        }

        /// <summary>
        /// Builds a legend directly from XML. If the node is null or not named ChartLegend,
        /// LoadFromXML returns at once and every field keeps its default.
        /// </summary>
        public ChartLegend(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Emits the children in a fixed order. Booleans always appear, lower-cased through
        /// ToString().ToLower(), so true becomes "true", which Convert.ToBoolean reads back.
        /// Optional strings, nested objects, empty colors and enum values equal to their skip value
        /// are left out.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // A null name still produces the attribute, written as Name="", and it reloads as an
            // empty string.
            writer.WriteAttributeString("Name", name);

            writer.WriteElementString("Hidden", hidden.ToString().ToLower());

            if (style != null)
                style.Write(writer, version);

            if (position != ChartLegendPosition.RightTop)
                writer.WriteElementString("Position", position.ToString());

            if (layout != ChartLegendLayout.Column)
                writer.WriteElementString("Layout", layout.ToString());

            if (!string.IsNullOrEmpty(dockToChartArea))
                writer.WriteElementString("DockToChartArea", dockToChartArea);

            writer.WriteElementString("DockOutsideChartArea", dockOutsideChartArea.ToString().ToLower());

            if (null != chartElementPosition)
                chartElementPosition.Write(writer, version);

            if (null != chartLegendTitle)
                chartLegendTitle.Write(writer, version);

            writer.WriteElementString("AutoFitTextDisabled", autoFitTextDisabled.ToString().ToLower());

            // MinFontSize is always written. It is formatted with the invariant culture, so the
            // number format matches Unit.Parse in LoadFromXML, which uses the same culture.
            writer.WriteElementString("MinFontSize", minFontSize.ToStringType(CultureInfo.InvariantCulture));

            if (headerSeparator != LineSeparator.None)
                writer.WriteElementString("HeaderSeparator", headerSeparator.ToString());

            // Each of the three colors is written by name only when it is not empty.
            if (!headerSeparatorColor.IsEmpty)
                writer.WriteElementString("HeaderSeparatorColor", headerSeparatorColor.GetReportColorName());

            writer.WriteElementString("ColumnSeparator", columnSeparator.ToString());

            if (!columnSeparatorColor.IsEmpty)
                writer.WriteElementString("ColumnSeparatorColor", columnSeparatorColor.GetReportColorName());

            if (!string.IsNullOrEmpty(columnSpacing))
                writer.WriteElementString("ColumnSpacing", columnSpacing);

            writer.WriteElementString("InterlacedRows", interlacedRows.ToString().ToLower());

            if (!interlacedRowsColor.IsEmpty)
                writer.WriteElementString("InterlacedRowsColor", interlacedRowsColor.GetReportColorName());

            writer.WriteElementString("EquallySpacedItems", equallySpacedItems.ToString().ToLower());

            if (reversed != ChartLegendReversed.False)
                writer.WriteElementString("Reversed", reversed.ToString());

            if (!string.IsNullOrEmpty(maxAutoSize))
                writer.WriteElementString("MaxAutoSize", maxAutoSize);

            if (!string.IsNullOrEmpty(textWrapThreshold))
                writer.WriteElementString("TextWrapThreshold", textWrapThreshold);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Matches children by name in any order, so input need not follow the order Write uses.
        /// Unknown children are ignored, a repeated child overwrites the earlier one, and an absent
        /// child leaves its field unchanged. Parsing is strict: Enum.Parse throws ArgumentException
        /// for a name the enum lacks, and Convert.ToBoolean throws FormatException for anything
        /// other than true or false in any letter case.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            // Handed the wrong element or null, it returns without changes instead of throwing.
            if (node == null || node.Name != XmlName) return;

            // The Name attribute must be present. If it is missing, the attribute indexer returns
            // null and reading InnerText throws NullReferenceException before any child is read.
            this.name = node.Attributes["Name"].InnerText;

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                if (nodeItem.Name == "Hidden")
                    hidden = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "Style")
                    style = new Style(nodeItem);
                else if (nodeItem.Name == "Position")
                    position = (ChartLegendPosition)Enum.Parse(typeof(ChartLegendPosition), nodeItem.InnerText);
                else if (nodeItem.Name == "Layout")
                    layout = (ChartLegendLayout)Enum.Parse(typeof(ChartLegendLayout), nodeItem.InnerText);
                else if (nodeItem.Name == "DockToChartArea")
                    dockToChartArea = nodeItem.InnerText;
                else if (nodeItem.Name == "DockOutsideChartArea")
                    dockOutsideChartArea = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == ChartElementPosition.XmlName)
                    chartElementPosition = new ChartElementPosition(nodeItem);
                else if (nodeItem.Name == ChartLegendTitle.XmlName)
                    ChartLegendTitle = new ChartLegendTitle(nodeItem);
                else if (nodeItem.Name == "AutoFitTextDisabled")
                    autoFitTextDisabled = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "MinFontSize")
                    minFontSize = Unit.Parse(nodeItem.InnerText, CultureInfo.InvariantCulture);
                else if (nodeItem.Name == "HeaderSeparator")
                    headerSeparator = (LineSeparator)Enum.Parse(typeof(LineSeparator), nodeItem.InnerText);
                else if (nodeItem.Name == "HeaderSeparatorColor")
                    headerSeparatorColor = new ReportColor(nodeItem.InnerText, System.Drawing.Color.Black);
                else if (nodeItem.Name == "ColumnSeparator")
                    columnSeparator = (LineSeparator)Enum.Parse(typeof(LineSeparator), nodeItem.InnerText);
                else if (nodeItem.Name == "ColumnSeparatorColor")
                    columnSeparatorColor = new ReportColor(nodeItem.InnerText, System.Drawing.Color.Black);
                else if (nodeItem.Name == "ColumnSpacing")
                    columnSpacing = nodeItem.InnerText;
                else if (nodeItem.Name == "InterlacedRows")
                    interlacedRows = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "InterlacedRowsColor")
                    interlacedRowsColor = new ReportColor(nodeItem.InnerText, System.Drawing.Color.Black);
                else if (nodeItem.Name == "EquallySpacedItems")
                    equallySpacedItems = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "Reversed")
                    reversed = (ChartLegendReversed)Enum.Parse(typeof(ChartLegendReversed), nodeItem.InnerText);
                else if (nodeItem.Name == "MaxAutoSize")
                    maxAutoSize = nodeItem.InnerText;
                else if (nodeItem.Name == "TextWrapThreshold")
                    textWrapThreshold = nodeItem.InnerText;
            }
        }
    }

    /// <summary>
    /// An ordered list of legends. Write keeps list order, and LoadFromXML appends, so loading into
    /// a non-empty list adds to its contents instead of replacing them.
    /// </summary>
    public class ChartLegends : List<ChartLegend>
    {
        internal static string XmlName = "ChartLegends";

        public ChartLegends()
        {
        }

        public ChartLegends(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // The wrapper element is written even for an empty list, unlike ChartMembers, which
            // writes nothing when empty.
            writer.WriteStartElement(XmlName);

            foreach (ChartLegend legend in this)
                legend.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Only children named ChartLegend become entries. Other nodes, such as comments or
            // whitespace nodes, are skipped.
            foreach (XmlNode nodeItem in node.ChildNodes)
                if (nodeItem.Name == ChartLegend.XmlName)
                {
                    ChartLegend legend = new ChartLegend(nodeItem);
                    Add(legend);
                }
        }
    }
}
