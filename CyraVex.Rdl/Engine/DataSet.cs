/*
 * Reads the data sets of a report definition and ties them to the data engine. DataSets parses
 * each DataSet element and finds sets by name. A DataSet maps field names to data-space columns
 * and finds its measure when Load gets a data space. It serves its row numbers, filtered through a
 * Context on first use. Filter, SortBy and Grouping parse their own elements, and a Filter also
 * registers itself with the report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using CyraVex.DataEngine;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    using DataSpace = CyraVex.DataEngine.DataSpace;

    /// <summary>The report's data sets, by name.</summary>
    public class DataSets : IEnumerable<DataSet>
    {
        readonly List<DataSet> sets = new List<DataSet>();

        internal DataSets(XmlNode node, ReportElement parent)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "DataSet")
                    sets.Add(new DataSet(child, parent));
            }
        }

        public DataSet this[string name]
        {
            // This is a linear search: with duplicate names the first set wins, and an unknown
            // name gives null.
            get { return sets.Find(s => s.Name == name); }
        }

        public DataSet FirstDataSet
        {
            get { return sets.Count > 0 ? sets[0] : null; }
        }

        /// <summary>The data set a data region names; without a name, the one of its scope.</summary>
        internal DataSet Get(string name, Context context)
        {
            if (!string.IsNullOrEmpty(name))
                return this[name];
            // Without a name, the result is the enclosing context's data set, else the first data
            // set, else null when the report has none.
            return context != null && context.DataSet != null ? context.DataSet : FirstDataSet;
        }

        /// <summary>The data-space column a field name reads (the name itself when no data set has the field).</summary>
        internal string DataField(string fieldName)
        {
            string column;
            // Sets are tried in document order, so when two sets map the same field name, the
            // first set's column is used.
            foreach (DataSet set in sets)
                if (set.Fields.TryGetValue(fieldName, out column))
                    return column;
            return fieldName;
        }

        public IEnumerator<DataSet> GetEnumerator()
        {
            return sets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return sets.GetEnumerator();
        }
    }

    /// <summary>
    /// A data set: the rows of one measure of the data space (named by its query's command
    /// text), less those its filters exclude. Fields!Name reads the data-space column Name.
    /// </summary>
    public class DataSet : ReportElement
    {
        public string Name;
        string commandText;
        /// <summary>Field name to data-space column name.</summary>
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        readonly List<Filter> filters = new List<Filter>();
        MeasureSpace measure;
        /// <summary>
        /// These are row indices into the measure's column arrays, and the list stays empty until
        /// Load finds a measure.
        /// </summary>
        List<int> rows = new List<int>();
        /// <summary>
        /// Caches the filtered rows. Load resets it to null so the filters run again on the new
        /// rows.
        /// </summary>
        List<int> filteredRows;

        internal DataSet(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            // Element names are compared in lower case, so their case in the XML does not matter.
            switch (attr.Name.ToLower())
            {
                case "name": Name = attr.InnerText; break;
                case "query":
                    foreach (XmlNode child in attr.ChildNodes)
                        if (child.Name == "CommandText") commandText = child.InnerText;
                    break;
                case "fields":
                    foreach (XmlNode field in attr.ChildNodes)
                    {
                        string fieldName = field.Attributes["Name"] != null ? field.Attributes["Name"].Value : null;
                        string dataField = fieldName;
                        foreach (XmlNode child in field.ChildNodes)
                            if (child.Name == "DataField") dataField = child.InnerText;
                        // A field without a Name attribute is skipped, and one without DataField
                        // reads the column of its own name. A repeated name keeps its last
                        // mapping.
                        if (fieldName != null) Fields[fieldName] = dataField;
                    }
                    break;
                case "filters": Filter.Parse(attr, this, filters); break;
                default: base.ParseAttribute(attr); break;
            }
        }

        /// <summary>Finds the data set's measure in the data space and takes its enabled rows.</summary>
        public void Load(DataSpace dataSpace)
        {
            // Each call starts from empty state, so a set loaded with a new data space keeps
            // nothing of the old one.
            measure = null;
            rows = new List<int>();
            filteredRows = null;
            if (dataSpace == null)
                return;
            for (int m = 0; m < dataSpace.LoadedMeasures; m++)
            {
                MeasureSpace ms = dataSpace.Measures[m];
                // A measure named like the command text overrides one named like the data set.
                // Among several measures named like the command text, the last one loaded wins.
                if (ms.Name == commandText || (measure == null && ms.Name == Name))
                    measure = ms;
            }
            // Only a data set without command text falls back to the first measure. One whose
            // command text matches no measure stays empty.
            if (measure == null && dataSpace.LoadedMeasures > 0 && string.IsNullOrEmpty(commandText))
                measure = dataSpace.Measures[0];
            if (measure == null)
                return;
            // With an index and enabled rows, the rows are the first EnabledRows entries of the
            // index, in index order. For example, index 4, 1, 7 with EnabledRows 2 gives rows 4
            // and 1. Otherwise every loaded row is used, from 0 up.
            if (measure.Index != null && measure.EnabledRows > 0)
            {
                for (int i = 0; i < measure.EnabledRows; i++)
                    rows.Add(measure.Index[i]);
            }
            else
            {
                for (int i = 0; i < measure.LoadedRows; i++)
                    rows.Add(i);
            }
        }

        /// <summary>The data set's rows, less those its own filters exclude.</summary>
        internal List<int> Rows
        {
            get
            {
                if (filters.Count == 0)
                    return rows;
                // The filters run once per Load, through a Context built on this set's filters and
                // rows, and later reads get the cached list.
                if (filteredRows == null)
                    filteredRows = new Context(null, this, null, null, filters, rows).Rows;
                return filteredRows;
            }
        }

        /// <summary>The value of a field at a data row (used for the parameters' valid values).</summary>
        internal object GetValue(int row, string fieldName)
        {
            string column;
            // Without a measure, or for a field not in Fields, the name itself is used as the
            // column name.
            if (measure == null || fieldName == null || !Fields.TryGetValue(fieldName, out column))
                column = fieldName;
            int index = measure == null ? -1 : measure.GetColumnIndex(column);
            if (index < 0)
                return null;
            ColumnBase col = measure.Columns[index];
            // A dimension-reference column stores an index into its dimension. The caption at that
            // index is returned, or null when no dimension has the referenced name.
            if ((col.Type & ColumnBase.ColumnType.reference_Dimension) != 0 && col.integerData != null)
            {
                DataSpace space = measure.DataSpace;
                int dim = space.ConvertNameToIndex(col.ReferenceName);
                return dim >= 0 ? space.Dimensions[dim].Caption[col.integerData[row]] : null;
            }
            // Otherwise the first non-null array in the order double, decimal, string, integer
            // gives the value and its type.
            if (col.doubleData != null) return col.doubleData[row];
            if (col.decimalData != null) return col.decimalData[row];
            if (col.stringData != null) return col.stringData[row];
            if (col.integerData != null) return col.integerData[row];
            return null;
        }
    }

    /// <summary>A filter of a data set, data region or group: FilterExpression Operator FilterValues.</summary>
    public class Filter : ReportElement
    {
        public enum FilterOperator
        {
            Equal,
            Like,
            NotEqual,
            GreaterThan,
            GreaterThanOrEqual,
            LessThan,
            LessThanOrEqual,
            TopN,
            BottomN,
            TopPercent,
            BottomPercent,
            In,
            Between
        }

        public Expression FilterExpression;
        public FilterOperator Operator;
        public readonly List<Expression> FilterValues = new List<Expression>();
        public string FunctionName;
        public ExpressionExecDelegate Execute;

        internal Filter(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // Once the base constructor has run, only a filter with an expression and at least one
            // value is registered with the report. Parse still adds every filter to its owner's
            // list.
            if (FilterExpression != null && FilterValues.Count > 0)
                Report.AddFilter(this);
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "filterexpression": FilterExpression = AddExpression(attr); break;
                // Operator names match regardless of case, and an unknown name makes Enum.Parse
                // throw.
                case "operator": Operator = (FilterOperator)Enum.Parse(typeof(FilterOperator), attr.InnerText, true); break;
                case "filtervalues":
                    foreach (XmlNode value in attr.ChildNodes)
                        if (value.NodeType == XmlNodeType.Element) FilterValues.Add(AddExpression(value));
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal static void Parse(XmlNode node, ReportElement parent, List<Filter> filters)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Filter")
                    filters.Add(new Filter(child, parent));
            }
        }
    }

    /// <summary>One key of a sorting: an expression and a direction.</summary>
    public class SortBy
    {
        public enum SortDirection
        {
            Ascending,
            Descending
        }

        public Expression Expression;
        public SortDirection Direction;

        public SortBy(Expression expression, SortDirection direction)
        {
            Expression = expression;
            Direction = direction;
        }

        internal static List<SortBy> Parse(XmlNode node, ReportElement parent)
        {
            List<SortBy> result = new List<SortBy>();
            foreach (XmlNode sortBy in node.ChildNodes)
            {
                Expression expression = null;
                SortDirection direction = SortDirection.Ascending;
                foreach (XmlNode child in sortBy.ChildNodes)
                {
                    // Each sort expression is registered through the report's AddFunction with the
                    // parent as its owner.
                    if (child.Name == "SortExpression") expression = parent.Report.AddFunction(child.InnerText, parent);
                    else if (child.Name == "Direction") direction = (SortDirection)Enum.Parse(typeof(SortDirection), child.InnerText, true);
                }
                // A SortBy without a SortExpression is dropped, and a missing Direction means
                // ascending.
                if (expression != null)
                    result.Add(new SortBy(expression, direction));
            }
            return result;
        }

        /// <summary>
        /// The sorting to use: null when it only repeats the order the groups already have (the
        /// group expressions, ascending).
        /// </summary>
        public static List<SortBy> CheckIfSortingIsNeeded(List<SortBy> sort, Grouping groups)
        {
            if (sort == null || sort.Count == 0)
                return null;
            if (groups == null || sort.Count != groups.GroupExpressions.Count)
                return sort;
            for (int i = 0; i < sort.Count; i++)
            {
                // Expressions are compared by reference, so only the grouping's own Expression
                // objects count as a repeat. With groups A, B, the sort A asc, B asc gives null,
                // while A asc, B desc returns the sort unchanged.
                if (sort[i].Direction != SortDirection.Ascending || sort[i].Expression != groups.GroupExpressions[i])
                    return sort;
            }
            return null;
        }
    }

    /// <summary>A grouping: rows with equal group expressions form one group.</summary>
    public class Grouping : ReportElement
    {
        public string Name;
        public List<Expression> GroupExpressions = new List<Expression>();
        public readonly List<Filter> Filters = new List<Filter>();
        public bool PageBreakAtStart, PageBreakAtEnd;

        /// <summary>
        /// Passes no node or parent to the base, for groupings built in code rather than parsed.
        /// </summary>
        public Grouping() : base(null, null)
        {
        }

        internal Grouping(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                case "name": Name = attr.InnerText; break;
                case "groupexpressions":
                    foreach (XmlNode expression in attr.ChildNodes)
                        if (expression.NodeType == XmlNodeType.Element) GroupExpressions.Add(AddExpression(expression));
                    break;
                case "filters": Filter.Parse(attr, this, Filters); break;
                case "pagebreakatstart": PageBreakAtStart = ParseBool(attr); break;
                case "pagebreakatend": PageBreakAtEnd = ParseBool(attr); break;
                default: base.ParseAttribute(attr); break;
            }
        }
    }
}
