namespace CyraVex.Controls.Cube
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using CyraVex.DataEngine;
    using CyraVex.Resources;

    /// <summary>
    ///   Represents a column in a Cube Document.</summary>
    /// <remarks>
    ///   This class wrapps a singel Cube column. The cube column can be either column from the
    ///   workspace, a column active auto-analysis column or a calculated column.</remarks>
    public class CubeColumn
    {
        /// <summary>
        ///   Represents a method that take arguments, and returns a double value. This is for binding
        ///   local functions when the cube column is a calculated column.</summary>
        /// <param name="index">
        ///   The row index vector.</param>
        /// <param name="lowIndex">
        ///   The lower index.</param>
        /// <param name="highIndex">
        ///   The next index.</param>
        /// <returns>
        ///   The column value.</returns>
        public delegate double CalcFunctionDelegate(int[] index, int lowIndex, int highIndex);

        /// <summary>
        ///   Flags for interactive analysis based on reducing the remaining space after a filter
        ///   opperation has completed.</summary>
        internal enum ActiveColumnAnalysisEnum
        {
            /// <summary>
            ///   Pareto</summary>
            AnalysisPareto,

            /// <summary>
            ///   Range</summary>
            AnalysisRange,

            /// <summary>
            ///   Rank</summary>
            AnalysisRank,

            /// <summary>
            ///   Median</summary>
            AnalysisMedian,

#pragma warning disable 1591 // Missing XML Comment
            NewSettings = 8,
#pragma warning restore 1591
        }

        /// <summary>
        ///   Indicates the column type (or class).</summary>
        /// <seealso cref="CubeColumn.Status"/>
        internal enum CubeColumnStatusEnum
        {
            /// <summary>
            ///   Orogonal column, used from preparation space.</summary>
            Origin         = 0,

            /// <summary>
            ///   Deleted column that is not longer valid.</summary>
            Deleted        = 1 << 0,

            /// <summary>
            ///   Automatic analysis column that is currently not active.</summary>
            Deactive       = 1 << 1,

            /// <summary>
            ///   Automatic analysis column that is currently used for analysis.</summary>
            Active         = 1 << 2,

            /// <summary>
            ///   Calculated column with fomula expression.</summary>
            Calculated     = 1 << 3,

            /// <summary>
            ///   Referential column where the column is aggrigated by reference of one so far unreferenced column.</summary>
            Referencial    = 1 << 4,

#pragma warning disable 1591 // Missing XML Comment
            Vector         = 1 << 5,

            /// <summary>
            ///   Column outside the table.</summary>
            NoTable        = 1 << 6
#pragma warning restore 1591
        }

        /// <summary>
        ///   Indexes of the popup icons drawn beside a column in the mini modeler.</summary>
        internal enum FilterStateEnum
        {
            None = 0,
            Basic = 1,
            Filter = 2,
            Sort = 3
        }

        /// <summary>
        ///   Values of <see cref="FilterState"/>: the condition icon drawn on a column header.</summary>
        internal static class CubeColumnFilterEnum
        {
            internal const int None = 0;
            internal const int NoFilterData = 1;
            internal const int ActiveDirectFilterData = 2;
            internal const int ActiveIndirectFilterData = 3;
        }

        /// <summary>
        ///   Values of <see cref="ExpandState"/>: -1 shows the next level, +1 hides it.</summary>
        internal static class CubeColumnExpandEnum
        {
            internal const int ExpandOff = 0;
            internal const int ExpandOn = -1;
        }

        /// <summary>
        ///   Vector column descriptions.</summary>
        internal string[] VectorColumn;

        /// <summary>
        ///   The local calculation function of a calculated column.</summary>
        public CalcFunctionDelegate Calculation;

        #region Internal Data
        /// <summary>
        ///   The default with.</summary>
        public int Width = 80;

        /// <summary>
        ///   Highlight definitions.</summary>
        internal HighlightColumn[] Highlights = new HighlightColumn[3];

        /// <summary>
        ///   Initial first column IE pareto, distance, ...</summary>
        internal ActiveColumnAnalysisEnum Analysis = ActiveColumnAnalysisEnum.AnalysisRank;

        /// <summary>
        ///   Dynamic analysis vector data store.</summary>
        internal int[] ActiveData = new int[8];

        /// <summary>
        ///   Dynamic analysis vector value store.</summary>
        internal double[] ActiveValue = new double[8];

        /// <summary>
        ///   Dynanic analysis description.</summary>
        internal string[] ActiveDescription = new string[8];
        #endregion
        #region Helper Accessors

        /// <summary>
        ///   Gets the column.</summary>
        public ColumnBase Column 
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        ///   Compute the column.</summary>
        /// <param name="index">
        ///   The row index vector.</param>
        /// <param name="startIndex">
        ///   The lower row index (from).</param>
        /// <param name="stopIndex">
        ///   The highr row index (to but excluding). </param>
        /// <returns>
        ///   The vecolumns value.</returns>
        public double Compute(int[] index, int startIndex, int stopIndex)
        {
            // A bound calculation function takes precedence. Otherwise referential columns
            // aggregate through DataColumn and all other columns aggregate their own values.
            // stopIndex is exclusive.
            return this.Calculation == null ? (this.Status != CubeColumnStatusEnum.Referencial ? column.Aggregate(index, startIndex, stopIndex, this.Aggregation) : column.AggregateByReference(index, startIndex, stopIndex, this.DataColumn, this.Aggregation)) : this.Calculation(index, startIndex, stopIndex);
        }

        /// <summary>
        ///   Aggregates the column in sequences of the super column.</summary>
        /// <param name="index">
        ///   The row index vector.</param>
        /// <param name="aggregatorFunction">
        ///   Aggregation method.</param>
        /// <returns>
        ///   The vector value.</returns>
        public double SuperAggregate(int[] index, int lIndex, int uIndex, ColumnBase superColumn, AggregateFunction aggregatorFunction)
        {
            int i, c;
            double v, r;
            // The caller passes an exclusive upper bound, and the loop below works with an
            // inclusive one, so it is lowered by one first.
            uIndex--;
            // -1e307 marks "no value yet": Minimum replaces it with the first non-NaN value,
            // Average and Mean skip dividing while it stands, and if it survives to the end the
            // result becomes NaN.
            doubleType a = (doubleType)(-1e307);
            r = 0;
            c = 0;
            while (lIndex <= uIndex)
            {
                i = lIndex;
                // GetSequence returns the end of the run of rows starting at i that share a
                // super-column value, and that end becomes the start of the next run. Each run is
                // aggregated once and counts as one value in the outer aggregation.
                lIndex = superColumn.GetSequence(i, uIndex, index);
                // Unlike Compute, this always aggregates by reference through DataColumn when no
                // calculation function is bound, whatever the status.
                v = this.Calculation == null ? Column.AggregateByReference(index, i, lIndex, this.DataColumn, this.Aggregation) : this.Calculation(index, i, lIndex);

                switch (aggregatorFunction)
                {
                    case AggregateFunction.Sum:
                        // Sum starts from the -1e307 marker, so it only works if doubleType's
                        // addition treats that marker as empty; that operator is not part of this
                        // class.
                        a += (doubleType)v;
                        break;
                    case AggregateFunction.Count:
                        c++;
                        break;
                    case AggregateFunction.CountDistinct:
                        // CountDistinct counts the runs whose value is not NaN, while Count counts
                        // every run.
                        if (!double.IsNaN(v))
                            c++;
                        break;
                    case AggregateFunction.Average:
                        a += (doubleType)v;
                        c++;
                        break;
                    case AggregateFunction.Minimum:
                        if (!double.IsNaN(v))
                        {
                            if (a.Value == -1.0e+307)
                                a.Value = v;
                            else if (v < a.Value)
                                a.Value = v;
                        }
                        break;
                    case AggregateFunction.Maximum:
                        // NaN compares false, so NaN values never become the maximum, and if every
                        // run is NaN the marker stays and the result is NaN.
                        if (v > a.Value)
                            a.Value = v;
                        break;
                    case AggregateFunction.Mean:
                        if (!double.IsNaN(v))
                        {
                            a += (doubleType)v;
                            c++;
                        }
                        break;
                    case AggregateFunction.MeanSquared:
                        if (!double.IsNaN(v))
                        {
                            a += (doubleType)v;
                            r += v*v;
                            c++;
                        }
                        break;
                }
            }
            switch (aggregatorFunction)
            {
                case AggregateFunction.Count:
                    a.Value = c;
                    break;
                case AggregateFunction.CountDistinct:
                    a.Value = c;
                    break;
                case AggregateFunction.Average:
                    // Nothing is divided when there is a single value, since dividing by one would
                    // not change it.
                    if (c > 1 && a.Value != -1.0e+307)
                        a.Value /= c;
                    break;
                case AggregateFunction.Mean:
                    if (c > 1 && a.Value != -1.0e+307)
                        a.Value /= c;
                    break;
                case AggregateFunction.MeanSquared:
                    if (c > 0)
                    {
                        a.Value /= c;
                        r /= c;
                        // Population standard deviation, sqrt(E[v²] − E[v]²). For values 2 and 4:
                        // mean 3, mean of squares 10, sqrt(10 − 9) = 1.
                        a.Value = Math.Sqrt(r - a.Value*a.Value);
                    }
                    break;
            }
            if (a == (doubleType)(-1.0e+307))
                a = (doubleType)Double.NaN;
            return (double) a;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        ///   Serialization of active column definition to local XML token list.</summary>
        /// <param name="xml">
        ///   Reference to valid XML writer that is initialized for writing. </param>
        /// <seealso cref="ActiveDeserialize(System.Xml.XmlReader)"/>
        private void ActiveSerialize(XmlWriter xml)
        {
            xml.WriteStartElement(XML_TOKEN_ACTIVE);

            xml.WriteAttributeString(XML_TOKEN_ANALYSIS, ((int) this.Analysis).ToString());
            // The index is written as a column name rather than a number, so reloading does not
            // depend on the column order. ActiveDeserialize also accepts a plain number.
            if (this.Column.Space is MeasureSpace)
                xml.WriteAttributeString(XML_TOKEN_INDEX, ((MeasureSpace) this.Column.Space).Columns[this.AnalyseIndex].Name);

            xml.WriteStartElement(XML_TOKEN_DATA);
            for (int i = 0; i < this.ActiveData.Length; i++)
                xml.WriteAttributeString("V" + i, this.ActiveData[i].ToString());
            xml.WriteFullEndElement();

            xml.WriteStartElement(XML_TOKEN_VALUE);
            for (int i = 0; i < this.ActiveValue.Length; i++)
                xml.WriteAttributeString("V" + i, XmlConvert.ToString(this.ActiveValue[i]));
            xml.WriteFullEndElement();

            xml.WriteStartElement(XML_TOKEN_DESCRIPTION);
            for (int i = 0; i < this.ActiveDescription.Length; i++)
                xml.WriteAttributeString("V" + i, this.ActiveDescription[i]);
            xml.WriteFullEndElement();

            if (this.VectorColumn != null)
            {
                xml.WriteStartElement(XML_TOKEN_VECTOR);
                // Count is written first so that the reader can size the array before it reads
                // V0..Vn-1.
                xml.WriteAttributeString(XML_ATTRIB_COUNT, VectorColumn.Length.ToString());
                for (int i = 0; i < VectorColumn.Length; i++)
                    xml.WriteAttributeString("V" + i, this.VectorColumn[i]);
                xml.WriteFullEndElement();
            }

            xml.WriteFullEndElement();
        }

        /// <summary>
        ///   Deserialize the active columns.</summary>
        /// <seealso cref="ActiveSerialize(System.Xml.XmlWriter)"/>
        /// <seealso cref="CubeColumn.Deserialize(System.Xml.XmlReader)"/>
        private void ActiveDeserialize(XmlReader xml)
        {
            string s;
            int i, n;
            s = xml.GetAttribute(XML_TOKEN_ANALYSIS);
            if (s != null)
                this.Analysis = (ActiveColumnAnalysisEnum) int.Parse(s);
            s = xml.GetAttribute(XML_TOKEN_INDEX);
            if (s != null)
            {
                // NB Backwards compatibale specific name backup

                int n2;
                // A numeric value is taken as a direct index. Any other value is looked up as a
                // column name among the loaded measure columns, and if no name matches,
                // AnalyseIndex keeps its current value.
                if (int.TryParse(s, out n2))
                    this.AnalyseIndex = n2;
                else
                {
                    MeasureSpace st = this.Column.Space as MeasureSpace;
                    if (st != null)
                    {
                        for (i = 0; i < st.LoadedColumns; i++)
                            if (st.Columns[i].Name == s)
                            {
                                this.AnalyseIndex = i;
                                break;
                            }
                    }
                }
            }
            // This reads forward until this element's own end tag, so the reader is left on the
            // closing Active element.
            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        switch (xml.Name)
                        {
                            case XML_TOKEN_DATA:
                                for (i = 0; i < this.ActiveData.Length; i++)
                                    this.ActiveData[i] = int.Parse(xml.GetAttribute("V" + i));
                                break;
                            case XML_TOKEN_VALUE:
                                for (i = 0; i < this.ActiveValue.Length; i++)
                                    this.ActiveValue[i] = XmlConvert.ToDouble(xml.GetAttribute("V" + i));
                                break;
                            case XML_TOKEN_DESCRIPTION:
                                for (i = 0; i < this.ActiveDescription.Length; i++)
                                    this.ActiveDescription[i] = xml.GetAttribute("V" + i);
                                break;
                            case XML_TOKEN_VECTOR:
                                s = xml.GetAttribute(XML_ATTRIB_COUNT);
                                n = int.Parse(s);
                                this.VectorColumn = new string[n];
                                for (i = 0; i < n; i++)
                                    this.VectorColumn[i] = xml.GetAttribute("V" + i);
                                break;
                        }
                    }
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_TOKEN_ACTIVE)
                        break;
                }
            }
        }

        /// <summary>
        ///   Serializes the calculation formula.</summary>
        private void CalculatedSerialize(XmlWriter xml)
        {
            xml.WriteStartElement(XML_TOKEN_CALCULATION);
            if (this.Column.Formula != null)
                xml.WriteAttributeString(XML_TOKEN_VALUE, this.Column.Formula.Expression);
            xml.WriteFullEndElement();
        }

        /// <summary>
        ///   Deserializes the calculation formula.</summary>
        private void CalculatedDeserialize(XmlReader xml)
        {
            string s = xml.GetAttribute(XML_TOKEN_VALUE);
            if (s != null)
            {
                // A formula descriptor is created on demand, so a column loaded without one can
                // still hold an expression.
                if (this.Column.Formula == null)
                    this.Column.Formula = new FormulaDescriptor();
                this.Column.Formula.Expression = s;
            }
        }

        /// <summary>
        ///   Serialize column to XML.</summary>
        /// <param name="xml">
        ///   Reference to valid XML writer that is initialized for writing. </param>
        /// <seealso cref="CubeColumn.Deserialize(System.Xml.XmlReader)"/>
        internal bool Serialize(XmlWriter xml)
        {
            // Deleted columns write nothing but still report success, so the caller keeps saving
            // the remaining columns.
            if (this.Status == CubeColumnStatusEnum.Deleted)
                return true;
            xml.WriteStartElement(XML_TOKEN_CUBECOLUMN);
            xml.WriteAttributeString(XML_TOKEN_ID, this.Id);

            // Origin columns omit Status and Space, so on load they keep the default status, which
            // is 0, Origin.
            switch (this.Status)
            {
                case CubeColumnStatusEnum.Deactive:
                case CubeColumnStatusEnum.Active:
                case CubeColumnStatusEnum.Calculated:
                case CubeColumnStatusEnum.Referencial:
                case CubeColumnStatusEnum.Vector:
                    xml.WriteAttributeString(XML_TOKEN_STATUS, ((int) this.Status).ToString());
                    xml.WriteAttributeString(XML_TOKEN_SPACE, this.Column.Space.Name); // His name should not cahnge dynamicaly
                    break;
            }

            // Cube column settings, tempory backup

            if (this.Column.ApplicationText != null)
                xml.WriteAttributeString(XML_TOKEN_CAPTION, this.Column.ApplicationText);
            if (this.Format != null && this.Format.Length > 0)
                xml.WriteAttributeString(XML_TOKEN_FORMAT, this.Format);
            xml.WriteAttributeString(XML_TOKEN_WIDTH, this.Width.ToString());
            xml.WriteAttributeString(XML_TOKEN_COLOR1, ColorTranslator.ToHtml(this.FirstColor));
            xml.WriteAttributeString(XML_TOKEN_COLOR2, ColorTranslator.ToHtml(this.SecondColor));
            xml.WriteAttributeString(XML_TOKEN_COLORF, ColorTranslator.ToHtml(this.ForeBrush.Color));
            xml.WriteAttributeString(XML_TOKEN_AGGREGATE, this.Aggregation.ToString());
            // Level is only written when it or the expand state differs from zero. When it is
            // absent, loading resets both to 0.
            if (this.ExpandState != 0 || this.Level != 0)
            {
                xml.WriteAttributeString(XML_TOKEN_LEVEL, this.Level.ToString());
                if (this.ExpandState < 0)
                    xml.WriteAttributeString(XML_TOKEN_EXPAND, "1");
            }

            for (int i = 0; i < this.Highlights.Length; i++)
            {
                HighlightColumn h = this.Highlights[i];
                if (h != null)
                {
                    // The slot index is stored into the highlight so that loading can put it back
                    // in the same slot through ClassType.
                    h.ClassType = i;
                    h.Serialize(xml);
                }
            }

            // Active Auto Analisis column

            switch (this.Status)
            {
                case CubeColumnStatusEnum.Deactive:
                case CubeColumnStatusEnum.Active:
                case CubeColumnStatusEnum.Vector:
                    this.ActiveSerialize(xml);
                    break;

                case CubeColumnStatusEnum.Calculated:
                    this.CalculatedSerialize(xml);
                    break;
            }

            xml.WriteFullEndElement();
            return true;
        }

        /// <summary>
        ///   The Column element is already read on enter.</summary>
        /// <seealso cref="CubeColumn.Serialize(System.Xml.XmlWriter)"/>
        internal bool Deserialize(XmlReader xml)
        {
            // The reader must be positioned on the CubeColumn element. Without an Id the column is
            // rejected before any state is changed.
            this.Id = xml.GetAttribute(XML_TOKEN_ID);
            if (this.Id == null)
                return false;

            try
            {
                this.Format = xml.GetAttribute(XML_TOKEN_FORMAT);
                // Format "T" is kept only for date columns and dropped for all other types.
                if (this.Format == "T" && this.Column.ExternalType != ColumnBase.ExternalTypeEnum.typeDate)
                    this.Format = null;
                this.Column.ApplicationText = xml.GetAttribute(XML_TOKEN_CAPTION);

                // A missing Width, colour or Aggregate attribute throws, and the catch below turns
                // that into a false result with partly applied state.
                this.Width = int.Parse(xml.GetAttribute(XML_TOKEN_WIDTH));

                this.FirstColor = ColorTranslator.FromHtml(xml.GetAttribute(XML_TOKEN_COLOR1));
                this.SecondColor = ColorTranslator.FromHtml(xml.GetAttribute(XML_TOKEN_COLOR2));
                this.ForeBrush = new SolidBrush(ColorTranslator.FromHtml(xml.GetAttribute(XML_TOKEN_COLORF)));
                this.Aggregation = (AggregateFunction) Enum.Parse(typeof (AggregateFunction), xml.GetAttribute(XML_TOKEN_AGGREGATE), true);

                string s = xml.GetAttribute(XML_TOKEN_LEVEL);
                if (s == null)
                    this.Level = this.ExpandState = 0;
                else
                {
                    this.Level = Int32.Parse(s);
                    s = xml.GetAttribute(XML_TOKEN_EXPAND);
                    // An Exp value of "1" loads as -1 and anything else as +1. The serializer
                    // writes Exp only for -1.
                    this.ExpandState = s == "1" ? -1 : +1;
                }

                // Highlights are cleared first, so slots that are absent from the XML do not keep
                // highlights from before.
                for (int i = 0; i < this.Highlights.Length; i++)
                    this.Highlights[i] = null;

                if (!xml.IsEmptyElement)
                {
                    while (xml.Read())
                    {
                        // End tags of child elements are skipped. Only the closing CubeColumn
                        // element ends the loop.
                        if (xml.NodeType == XmlNodeType.EndElement)
                        {
                            if (xml.Name == XML_TOKEN_CUBECOLUMN)
                                break;
                            continue;
                        }
                        switch (xml.Name)
                        {
                            case "Highlight":
                                HighlightColumn hc = new HighlightColumn();
                                hc.Deserialize(xml);
                                // ClassType comes from the file and is used directly as the slot
                                // index in the three-element array. An index outside that range
                                // throws and is caught below.
                                this.Highlights[hc.ClassType] = hc;
                                break;

                            case XML_TOKEN_ACTIVE:
                                this.ActiveDeserialize(xml);
                                break;

                            case XML_TOKEN_CALCULATION:
                                this.CalculatedDeserialize(xml);
                                break;
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///   Setup column depending on the columns data type.</summary>
        internal void DefaultSettings()
        {
            // Numeric columns get a number format, the default aggregation and width 80, and their
            // caption is cleared unless the core text starts with '$'. All other columns only get
            // width 150.
            if (this.column.DataType == ColumnBase.ColumnType.type_Double || this.column.DataType == ColumnBase.ColumnType.type_Int32)
            {
                this.Format = "#,#0.00";
                this.Aggregation = AggregateFunction.Default;
                this.Width = 80;

                if (!String.IsNullOrEmpty(this.column.CoreText) && this.column.CoreText[0] != '$')
                    this.column.ApplicationText = null;
            }
            else
                this.Width = 150;
        }
        #endregion

        #region Miscelanios

#pragma warning disable 1591 // Missing XML Comment
        private const int ACTIVE_TAB_SIZE = 8;
#pragma warning restore 1591

        /// <summary>
        ///   Represents the CubeColumn XML element.</summary>
        internal const string XML_TOKEN_CUBECOLUMN = "CubeColumn";

        /// <summary>
        ///   Represents the Status attribute.</summary>
        internal const string XML_TOKEN_STATUS = "Status";

        /// <summary>
        ///   Represents the Space attribute.</summary>
        internal const string XML_TOKEN_SPACE = "Space";

        /// <summary>
        ///   Represents the Caption attribute.</summary>
        internal const string XML_TOKEN_CAPTION = "Caption";
#pragma warning disable 1591 // Missing XML Comment
        private const string XML_TOKEN_ID = "Id";
        private const string XML_TOKEN_FORMAT = "Format";
        private const string XML_TOKEN_WIDTH = "Width";
        private const string XML_TOKEN_COLOR1 = "Color1";
        private const string XML_TOKEN_COLOR2 = "Color2";
        private const string XML_TOKEN_COLORF = "ColorF";
        private const string XML_TOKEN_AGGREGATE = "Aggregate";
        private const string XML_TOKEN_ACTIVE = "Active";
        private const string XML_TOKEN_REFERENTIAL = "Referential";
        private const string XML_TOKEN_CALCULATION = "Calcs";
        private const string XML_TOKEN_INDEX = "Index";
        private const string XML_TOKEN_ANALYSIS = "Analysis";
        private const string XML_TOKEN_DATA = "Data";
        private const string XML_TOKEN_VALUE = "Value";
        private const string XML_TOKEN_DESCRIPTION = "Description";
        private const string XML_TOKEN_VECTOR = "Vector";
        private const string XML_ATTRIB_COUNT = "Count";
        private const string XML_TOKEN_LEVEL = "Lvl";
        private const string XML_TOKEN_EXPAND = "Exp";

        public Color FirstColor;

        public Color SecondColor;

        public SolidBrush ForeBrush;

        internal Color addinFirstColor;

        internal Color addinSecondColor;

        internal Brush addinForeBrush;

        internal int addinLevel;

        internal int addinDimension;

        internal int FilterState;
#pragma warning restore 1591

        /// <summary>
        ///   Visual data representation formats (only on aplicables columns with numeric data type).</summary>
        public string Format;

        /// <summary>
        ///   The unique identity of this column in document or projection.</summary>
        internal string Id;

        /// <summary>
        ///   This is the columm Index pointer relative to the data space. </summary>
        internal int ColumnIndex;

        /// <summary>
        ///   Hierachy display space.</summary>
        internal int Level;

        /// <summary>
        ///   Indicates OLAP expand state.</summary>
        internal int ExpandState;

        /// <summary>
        ///   Aggregation numeric calculation method for data projection.</summary>
        public AggregateFunction Aggregation;

        /// <summary>
        ///   References column (in original work space) assoiated with this column cube column.</summary>
        private ColumnBase column;
        #endregion

        #region Property Accessors
        /// <summary>
        ///   Gets the data index.</summary>
        public int DataIndex
        {
            get { return this.ColumnIndex; }
        }
        #endregion

        #region Internal Accessors

#pragma warning disable 1591 // Missing XML Comment
        internal bool highlightIsActive;
#pragma warning restore 1591

        /// <summary>
        ///   Gets or sets the status.</summary>
        internal CubeColumnStatusEnum Status;

        /// <summary>
        ///   Gets the column active analisis this is the index that refers to the column which should be auto-analized.</summary>
        internal int AnalyseIndex;

        /// <summary>
        ///   Gets referential columns (the discriptive column) and it is initialized after document projection.
        ///   In font-end sence it is initlized before data view.</summary>
        /// <remarks>
        ///   This may be refered to the cube column collection. The property will therfore allways return
        ///   a column unless forced by document status.</remarks>
        public ColumnBase DataColumn;
        #endregion

        /// <summary>
        ///   Initializes a new instance of the CubeColumn class.</summary>
        internal CubeColumn()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the CubeColumn class.</summary>
        /// <param name="column">
        ///   DQT Column represented.</param>
        internal CubeColumn(ColumnBase column)
        {
            // column.Name is read before the null check below, so a null column throws here.
            this.Id = column.Name;
            this.Column = column;
            if (this.Column != null)
                this.DefaultSettings();
        }

        /// <summary>
        ///   The ToString() method.</summary>
        /// <returns>
        ///   Resulting string.</returns>
        public override string ToString()
        {
            // Referential columns show the name of their descriptive column rather than their own.
            if (this.Status == CubeColumnStatusEnum.Referencial)
                return this.DataColumn.ToString();
            return this.column.ToString();
        }

        /// <summary>
        ///   Gets a short description of the column state.</summary>
        internal string Details(CubeDocumentBase document)
        {
            int i;

            // Data type 0 takes the per-status descriptions. All other types report the enabled
            // rows against the loaded rows of the column's measure space.
            if ((int)this.column.DataType == 0)
            {
                switch (this.Status)
                {
                    case CubeColumnStatusEnum.Origin:
                        DimensionSpace st = this.column.ReferenceSpace as DimensionSpace;
                        if (st == null)
                            return "(unknown)";
                        // When either of the two low disable-state bits of row 0 is set, no " + 1"
                        // is shown.
                        i = (st.GetDisableState(0) & 0x00000003) > 0 ? 0 : 1;
                        // Shows the unfiltered rows, then " + 1" if applicable, then the directly
                        // filtered count in brackets when it is non-zero, then the total, which is
                        // LoadedRows minus one.
                        return String.Format("{0}{1}{2} / {3}",
                            st.LoadedRows - st.FilteredTotal,
                            i == 0 ? String.Empty : " + 1",
                            st.FilteredDirectly == 0 ? String.Empty : String.Format(" [{0}]", st.FilteredDirectly),
                            st.LoadedRows - 1);
                    case CubeColumnStatusEnum.Referencial:
                        return this.DataColumn == null ? "(unknown)" : "{" + this.DataColumn.Space.Text + "}";

                    case CubeColumnStatusEnum.Vector:
                        return Text.GetLocal(Assembly.GetExecutingAssembly(), "vecClass") + this.ActiveData[1];

                    default:
                        // Active and deactivated analysis columns name the column they analyse
                        // through AnalyseIndex in the document's column list.
                        CubeColumn cc = document.cubeColumn[this.AnalyseIndex];
                        return Text.GetLocal(Assembly.GetExecutingAssembly(), "using", cc.Column.ToString());
                }
            }
            MeasureSpace ms = this.column.Space as MeasureSpace;
            return ms.EnabledRows.ToString() + " / " + ms.LoadedRows.ToString();
        }
    }
}
