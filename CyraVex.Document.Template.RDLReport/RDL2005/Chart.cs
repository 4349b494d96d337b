/*
 * Reads and writes the axis and category-grouping parts of an RDL 2005 chart as XML. Each class
 * has a Write that opens its own element, writes its children in a fixed order and closes it, and
 * a LoadFromXML that returns without change unless the node's name equals its XmlName. Loading
 * runs top-down: CategoryGroupingCollection makes one CategoryGrouping per matching child, and
 * each grouping builds its DynamicCategories or StaticCategoriesCollection from the child node.
 * CategoryAxis likewise passes its Axis child to an Axis it owns, and that Axis builds Style,
 * Title and grid-line objects from their nodes.
 */
using System;
using System.Xml;

using CyraVex.Designer.Controls;
using System.Collections.Generic;
using CyraVex.Designer.Controls.Unit;
using System.Data.SqlClient;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Chart axis settings. Booleans are written in lowercase ("true"/"false"), and empty optional
    /// strings are left out of the output.
    /// </summary>
    public class Axis
    {
        internal const string XmlName = "Axis";
        private bool visible;
        private Style style;
        private Title title;
        private bool margin;
        /// <summary>
        /// Both tick-mark fields start at TickMarksEnum.None (value 0), so a new Axis writes "None"
        /// for both unless they are set.
        /// </summary>
        private TickMarksEnum majorTickMarks;
        private TickMarksEnum minorTickMarks;
        private MajorGridLines majorGridLines;
        private MinorGridLines minorGridLines;
        /// <summary>
        /// The intervals, CrossAt, Min and Max are kept as raw strings and are never parsed or
        /// checked, so any text given here is written as it stands.
        /// </summary>
        private string majorInterval;
        private string minorInterval;
        private bool reverse;
        private string crossAt;
        private bool interlaced;
        private bool scalar;
        private string min;
        private string max;
        private bool logScale;

        #region Properties
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        public Title Title
        {
            get { return title; }
            set { title = value; }
        }

        public bool Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        public TickMarksEnum MajorTickMarks
        {
            get { return majorTickMarks; }
            set { majorTickMarks = value; }
        }

        public TickMarksEnum MinorTickMarks
        {
            get { return minorTickMarks; }
            set { minorTickMarks = value; }
        }

        public MajorGridLines MajorGridLines
        {
            get { return majorGridLines; }
            set { majorGridLines = value; }
        }

        public MinorGridLines MinorGridLines
        {
            get { return minorGridLines; }
            set { minorGridLines = value; }
        }

        public string MajorInterval
        {
            get { return majorInterval; }
            set { majorInterval = value; }
        }

        public string MinorInterval
        {
            get { return minorInterval; }
            set { minorInterval = value; }
        }

        public bool Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }

        public string CrossAt
        {
            get { return crossAt; }
            set { crossAt = value; }
        }

        public bool Interlaced
        {
            get { return interlaced; }
            set { interlaced = value; }
        }

        public bool Scalar
        {
            get { return scalar; }
            set { scalar = value; }
        }

        public string Min
        {
            get { return min; }
            set { min = value; }
        }

        public string Max
        {
            get { return max; }
            set { max = value; }
        }

        public bool LogScale
        {
            get { return logScale; }
            set { logScale = value; }
        }

        #endregion

        /// <summary>
        /// Example: a new Axis writes Visible, Margin, Reverse, Interlaced, Scalar and LogScale as
        /// "false" and both tick marks as "None". It writes no Style, Title, grid lines, intervals,
        /// CrossAt, Min or Max, because those are null or empty.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Axis.XmlName);

            writer.WriteElementString("Visible", Visible.ToString().ToLower());
            if (this.Style != null) this.Style.Write(writer);
            if (this.Title != null) this.Title.Write(writer);
            writer.WriteElementString("Margin", Margin.ToString().ToLower());
            // Enum ToString gives the member name, such as "Outside", which is the exact text
            // Enum.Parse in LoadFromXML expects back, so saved tick marks load again unchanged.
            writer.WriteElementString("MajorTickMarks", MajorTickMarks.ToString());
            writer.WriteElementString("MinorTickMarks", MinorTickMarks.ToString());
            if (this.MajorGridLines != null) this.MajorGridLines.Write(writer);
            if (this.MinorGridLines != null) this.MinorGridLines.Write(writer);
            if (!String.IsNullOrEmpty(MajorInterval)) writer.WriteElementString("MajorInterval", MajorInterval);
            if (!String.IsNullOrEmpty(MinorInterval)) writer.WriteElementString("MinorInterval", MinorInterval);
            writer.WriteElementString("Reverse", Reverse.ToString().ToLower());
            if (!String.IsNullOrEmpty(CrossAt)) writer.WriteElementString("CrossAt", CrossAt);
            writer.WriteElementString("Interlaced", Interlaced.ToString().ToLower());
            writer.WriteElementString("Scalar", Scalar.ToString().ToLower());
            if (!String.IsNullOrEmpty(Min)) writer.WriteElementString("Min", Min);
            if (!String.IsNullOrEmpty(Max)) writer.WriteElementString("Max", Max);
            writer.WriteElementString("LogScale", LogScale.ToString().ToLower());

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null or mismatched node leaves every field as it was, including any values loaded
            // earlier.
            if (node == null || node.Name != XmlName) 
                return;

            // Any child with empty inner text is skipped, so self-closing elements leave the
            // earlier values in place.
            foreach (XmlNode c in node.ChildNodes)
            {
                if (String.IsNullOrEmpty(c.InnerText)) continue;
                // Convert.ToBoolean accepts "true" or "false" in any case with surrounding spaces,
                // but throws FormatException for text such as "1". Enum.Parse here is
                // case-sensitive, so "outside" throws ArgumentException. A failure partway through
                // leaves the earlier children already applied.
                if (c.Name == "Visible")
                    Visible = Convert.ToBoolean(c.InnerText);
                else if (c.Name == "Style")
                    this.Style = new Style(c);
                else if (c.Name == "Title")
                    this.Title = new Title(c);
                else if (c.Name == "Margin")
                    Margin = Convert.ToBoolean(c.InnerText);
                else if (c.Name == "MajorTickMarks")
                    MajorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), c.InnerText);
                else if (c.Name == "MinorTickMarks")
                    MinorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), c.InnerText);
                else if (c.Name == "MajorGridLines")
                    this.MajorGridLines = new MajorGridLines(c);
                else if (c.Name == "MinorGridLines")
                    this.MinorGridLines = new MinorGridLines(c);
                else if (c.Name == "MajorInterval")
                    MajorInterval = c.InnerText;
                else if (c.Name == "MinorInterval")
                    MinorInterval = c.InnerText;
                else if (c.Name == "Reverse")
                    Reverse = Convert.ToBoolean(c.InnerText);
                else if (c.Name == "CrossAt")
                    CrossAt = c.InnerText;
                else if (c.Name == "Interlaced")
                    Interlaced = Convert.ToBoolean(c.InnerText);
                else if (c.Name == "Scalar")
                    Scalar = Convert.ToBoolean(c.InnerText);
                else if (c.Name == "Min")
                    Min = c.InnerText;
                else if (c.Name == "Max")
                    Max = c.InnerText;
                else if (c.Name == "LogScale")
                    LogScale = Convert.ToBoolean(c.InnerText);
            }
        }
    }

    /// <summary>
    /// Wraps a single Axis in a CategoryAxis element. The constructor that takes an Axis stores it
    /// unchanged, and a null one makes Write throw.
    /// </summary>
    public class CategoryAxis
    {
        internal const string XmlName = "CategoryAxis";
        /// <summary>
        /// Set only in the constructors; the Axis property has no setter, so the wrapped axis can
        /// be changed only through its own properties.
        /// </summary>
        private Axis axis;
        #region Properties
        public Axis Axis
        {
            get { return axis; }
        }
        #endregion

        public CategoryAxis(Axis axis)
        {
            this.axis = axis;
        }

        /// <summary>
        /// A fresh Axis is made before loading, so even a null or mismatched node gives a
        /// CategoryAxis whose Write outputs a default axis rather than throwing.
        /// </summary>
        public CategoryAxis(XmlNode node)
        {
            axis = new Axis();
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(CategoryAxis.XmlName);
            axis.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) 
                return;

            foreach (XmlNode c in node.ChildNodes)
            {
                // An Axis child with no text content is skipped, so the new Axis keeps its default
                // values.
                if (String.IsNullOrEmpty(c.InnerText)) continue;

                // Each Axis child is loaded into the same Axis object. A second Axis child
                // therefore overlays its non-empty values on the first's instead of replacing the
                // whole axis.
                if (c.Name == "Axis")
                    axis.LoadFromXML(c);
            }
        }
    }

    /// <summary>
    /// One category grouping, holding dynamic and/or static categories. Parts that are null are not
    /// written.
    /// </summary>
    public class CategoryGrouping
    {
        internal const string XmlName = "CategoryGrouping";

        /// <summary>
        /// Both parts start null. A grouping with neither part set writes an empty CategoryGrouping
        /// element.
        /// </summary>
        private DynamicCategories dynamicCategories;
        private StaticCategoriesCollection staticCategories;

        #region Properties
        public DynamicCategories DynamicCategories
        {
            get { return dynamicCategories; }
            set { dynamicCategories = value; }
        }

        public StaticCategoriesCollection StaticCategories
        {
            get { return staticCategories; }
            set { staticCategories = value; }
        }
        #endregion

        public CategoryGrouping()
        {
        }

        public CategoryGrouping(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(CategoryGrouping.XmlName);

            // Dynamic categories are always written before static ones, whatever order they had in
            // the loaded XML.
            if (dynamicCategories != null) dynamicCategories.Write(writer);
            if (staticCategories != null) staticCategories.Write(writer);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) 
                return;

            foreach (XmlNode c in node.ChildNodes)
            {
                // Children with empty text are skipped. A later DynamicCategories or
                // StaticCategories child builds a new object and replaces the earlier one
                // outright.
                if (String.IsNullOrEmpty(c.InnerText)) continue;

                if (c.Name == "DynamicCategories")
                    dynamicCategories = new DynamicCategories(c);
                else if (c.Name == "StaticCategories")
                    staticCategories = new StaticCategoriesCollection(c);
            }
        }
    }

    /// <summary>
    /// Writes nothing at all when empty, so an empty collection leaves no CategoryGroupings
    /// element.
    /// </summary>
    public class CategoryGroupingCollection : List<CategoryGrouping>
    {
        internal const string XmlName = "CategoryGroupings";

        public CategoryGroupingCollection()
        {
        }

        /// <summary>
        /// Chains to the empty constructor and then loads. A null or mismatched node yields an
        /// empty collection, which Write then leaves out entirely.
        /// </summary>
        public CategoryGroupingCollection(XmlNode node): this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // Only the count is checked, so a collection holding groupings with no parts still
            // writes a CategoryGroupings element with empty CategoryGrouping children.
            if (Count == 0) return;

            writer.WriteStartElement(CategoryGroupingCollection.XmlName);
            foreach (CategoryGrouping c in this)
            {
                c.Write(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Items are appended to the list without clearing it first. Calling LoadFromXML twice on
        /// the same node therefore doubles the groupings.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName) 
                return;

            foreach (XmlNode c in node.ChildNodes)
            {
                // Children with other names are ignored, and groupings are added in document
                // order.
                if (c.Name == "CategoryGrouping")
                    Add(new CategoryGrouping(c));
            }
        }
    }
}
