/*
 * Context keeps the rows of a data set as a list of groups, each a list of absolute row indexes,
 * and a cursor (GroupIndex, RowIndex) that compiled expressions read through Rows and CurrentRow.
 * The constructor picks the rows, then filters, splits by grouping key, sorts and filters groups
 * in that order; each step moves the cursor over every row or group so the expressions evaluate
 * there, then resets it to zero. NextContext, PrevContext and NextGroup move RowIndex in a plain
 * detail scope and GroupIndex in a grouped or SplitRows scope. Scope lookups and toggle linking
 * walk the ParentContext chain, with report-wide toggle state kept on the root context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyraVex.Rdl.Engine;
using CyraVex.Rdl.Render;

namespace CyraVex.Rdl.Runtime
{
    /// <summary>
    /// Compiled expression of the report: evaluates at the context's current row.
    /// </summary>
    public delegate object ExpressionExecDelegate(Context ctx);

    /// <summary>
    /// The data scope an expression is evaluated in: the rows of a data set (or of the parent
    /// scope's current group), split into groups when a grouping is given. Detail scopes have one
    /// group of all rows and move by RowIndex; grouped scopes move by GroupIndex, and so do a
    /// table's details, one group a row (SplitRows).
    /// </summary>
    public class Context
    {
        public Context ParentContext;
        public DataSet DataSet;
        public Grouping Grouping;
        public string ReportItemName;
        public int GroupIndex;
        public int RowIndex;
        /// <summary>
        /// Becomes empty when grouping finds no rows or a group filter keeps none; Rows and
        /// CurrentRow handle that case.
        /// </summary>
        List<GroupEntry> groups = new List<GroupEntry>();
        /// <summary>
        /// Returned by Rows when there are no groups, so readers get an empty list instead of an
        /// index error.
        /// </summary>
        static readonly List<int> empty = new List<int>();
        Dictionary<string, TextElement> toggleSources;
        /// <summary>
        /// Toggles waiting for their source; entries on the root are keyed by bare name, all others
        /// by name plus group index.
        /// </summary>
        List<KeyValuePair<string, Toggle>> pendingToggles;
        /// <summary>
        /// Only filled on the root context: the most recent text box rendered under each name.
        /// </summary>
        Dictionary<string, TextElement> lastSources;
        /// <summary>
        /// Set by SplitRows so navigation and RowNumber use GroupIndex even though Grouping is
        /// null.
        /// </summary>
        bool rowGroups;

        public Context(Context parent, DataSet dataSet, Grouping grouping, List<SortBy> sorting, List<Filter> filters)
            : this(parent, dataSet, grouping, sorting, filters, null)
        {
        }

        /// <summary>
        /// An explicit rows list takes precedence over both the parent's current group and the
        /// whole data set.
        /// </summary>
        internal Context(Context parent, DataSet dataSet, Grouping grouping, List<SortBy> sorting, List<Filter> filters, List<int> rows)
        {
            ParentContext = parent;
            // A null data set inherits the parent's, which makes a nested scope read the parent's
            // current group below.
            DataSet = dataSet ?? (parent != null ? parent.DataSet : null);
            Grouping = grouping;
            GroupEntry all = new GroupEntry();
            // The parent's rows are only reused when it shares this data set and its GroupIndex is
            // still in range; otherwise Rows would clamp to the parent's last group.
            if (rows != null)
                all.Rows.AddRange(rows);
            else if (parent != null && parent.DataSet == DataSet && parent.GroupIndex < parent.GroupCount)
                all.Rows.AddRange(parent.Rows);
            else if (DataSet != null)
                all.Rows.AddRange(DataSet.Rows);
            groups.Add(all);
            // Row filters apply only without a grouping; a grouped scope ignores this list and
            // filters its groups with grouping.Filters instead.
            if (filters != null && filters.Count > 0 && grouping == null)
                FilterRows(all, filters);
            // Splitting comes before sorting, so with a grouping the sort orders whole groups
            // rather than rows.
            if (grouping != null)
                SplitGroups(grouping);
            if (sorting != null && sorting.Count > 0)
            {
                if (grouping == null)
                    SortRows(all, sorting);
                else
                    SortGroups(sorting);
            }
            // Group filters run last, after the sort, on whatever groups remain.
            if (grouping != null && grouping.Filters.Count > 0)
                FilterGroups(grouping.Filters);
        }

        /// <summary>
        /// Makes each row a group of its own: a detail row's scope is its row, so its aggregates
        /// (Sum(Fields!Amount.Value)) read that row alone.
        /// </summary>
        internal void SplitRows()
        {
            // Example: a current group of rows [4, 7, 9] becomes three groups [4], [7] and [9],
            // and GroupIndex then steps row by row.
            List<GroupEntry> rows = new List<GroupEntry>();
            foreach (int row in Rows)
            {
                GroupEntry entry = new GroupEntry();
                entry.Rows.Add(row);
                rows.Add(entry);
            }
            groups = rows;
            rowGroups = true;
        }

        void FilterRows(GroupEntry entry, List<Filter> filters)
        {
            List<int> kept = new List<int>();
            // RowIndex itself is the loop variable so each filter expression reads CurrentRow at
            // that row; GroupIndex is 0 here, so Rows is this entry.
            for (RowIndex = 0; RowIndex < entry.Rows.Count; RowIndex++)
            {
                if (Accepts(filters))
                    kept.Add(entry.Rows[RowIndex]);
            }
            RowIndex = 0;
            entry.Rows.Clear();
            entry.Rows.AddRange(kept);
        }

        bool Accepts(List<Filter> filters)
        {
            foreach (Filter filter in filters)
            {
                // A filter with no compiled expression passes; every other filter must be true, so
                // the filters combine as an AND.
                if (filter.Execute != null && !IsTrue(filter.Execute(this)))
                    return false;
            }
            return true;
        }

        static bool IsTrue(object value)
        {
            // Null counts as false; other non-bool values go through Convert.ToBoolean, which
            // throws for text such as "yes".
            return value is bool ? (bool)value : value != null && Convert.ToBoolean(value);
        }

        void SplitGroups(Grouping grouping)
        {
            // While the keys are read, the one group of all rows stays the current group.
            GroupEntry all = groups[0];
            List<GroupEntry> work = new List<GroupEntry>();
            Dictionary<string, GroupEntry> byKey = new Dictionary<string, GroupEntry>();
            // GroupIndex 0 keeps groups[0] (all rows) current while the group expressions are
            // evaluated.
            GroupIndex = 0;
            for (RowIndex = 0; RowIndex < all.Rows.Count; RowIndex++)
            {
                System.Text.StringBuilder key = new System.Text.StringBuilder();
                foreach (Expression expression in grouping.GroupExpressions)
                    key.Append(Convert.ToString(expression.Execute(this))).Append('\u0001');
                GroupEntry entry;
                if (!byKey.TryGetValue(key.ToString(), out entry))
                {
                    byKey.Add(key.ToString(), entry = new GroupEntry());
                    // Groups are listed in the order their first row appears in the data.
                    work.Add(entry);
                }
                entry.Rows.Add(all.Rows[RowIndex]);
            }
            groups = work;
            RowIndex = 0;
        }

        void SortRows(GroupEntry entry, List<SortBy> sorting)
        {
            // Keys are evaluated once per row up front, so the sort comparer never runs
            // expressions.
            object[][] keys = new object[entry.Rows.Count][];
            for (RowIndex = 0; RowIndex < entry.Rows.Count; RowIndex++)
                keys[RowIndex] = SortKeys(sorting);
            RowIndex = 0;
            int[] order = Order(keys, sorting);
            List<int> sorted = new List<int>(order.Length);
            foreach (int i in order)
                sorted.Add(entry.Rows[i]);
            entry.Rows.Clear();
            entry.Rows.AddRange(sorted);
        }

        void SortGroups(List<SortBy> sorting)
        {
            object[][] keys = new object[groups.Count][];
            // With GroupIndex at each group, the sort expressions see that group as current, with
            // RowIndex left at 0.
            for (GroupIndex = 0; GroupIndex < groups.Count; GroupIndex++)
                keys[GroupIndex] = SortKeys(sorting);
            GroupIndex = 0;
            int[] order = Order(keys, sorting);
            List<GroupEntry> sorted = new List<GroupEntry>(order.Length);
            foreach (int i in order)
                sorted.Add(groups[i]);
            groups = sorted;
        }

        object[] SortKeys(List<SortBy> sorting)
        {
            object[] key = new object[sorting.Count];
            for (int i = 0; i < key.Length; i++)
                key[i] = Comparable(sorting[i].Expression.Execute(this));
            return key;
        }

        static object Comparable(object value)
        {
            // Both engine numeric wrappers unwrap to double, so doubleType and decimalType values
            // compare with each other as plain numbers.
            if (value is CyraVex.DataEngine.doubleType) return ((CyraVex.DataEngine.doubleType)value).Value;
            if (value is CyraVex.DataEngine.decimalType) return (double)((CyraVex.DataEngine.decimalType)value).Value;
            return value;
        }

        internal static int CompareValues(object a, object b)
        {
            a = Comparable(a); b = Comparable(b);
            // Null sorts before any value, and two nulls are equal.
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            double x, y;
            // Values of different types compare as numbers when both string forms parse: int 5
            // against "10" gives 5 < 10; otherwise they compare as culture-aware strings.
            if (a is IConvertible && b is IConvertible && double.TryParse(Convert.ToString(a), out x) && double.TryParse(Convert.ToString(b), out y))
                return x.CompareTo(y);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
        }

        static int[] Order(object[][] keys, List<SortBy> sorting)
        {
            int[] order = new int[keys.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            // A stable sort: equal keys keep the data's order.
            Array.Sort(order, (x, y) =>
            {
                for (int k = 0; k < sorting.Count; k++)
                {
                    int c = CompareValues(keys[x][k], keys[y][k]);
                    // Descending negates only the key comparison, not the index tie-break below,
                    // so equal keys keep data order in both directions.
                    if (c != 0) return sorting[k].Direction == SortBy.SortDirection.Descending ? -c : c;
                }
                // Array.Sort is not stable by itself; comparing original indexes last makes the
                // result deterministic.
                return x.CompareTo(y);
            });
            return order;
        }

        void FilterGroups(List<Filter> filters)
        {
            foreach (Filter filter in filters)
            {
                if (filter.Execute == null) continue;
                // Top and bottom filters first sort the groups by the filter expression,
                // descending for top and ascending for bottom, so the filter evaluates each group
                // in that order.
                bool top = filter.Operator == Filter.FilterOperator.TopN || filter.Operator == Filter.FilterOperator.TopPercent;
                bool bottom = filter.Operator == Filter.FilterOperator.BottomN || filter.Operator == Filter.FilterOperator.BottomPercent;
                if (top || bottom)
                {
                    List<SortBy> by = new List<SortBy> { new SortBy(filter.FilterExpression, top ? SortBy.SortDirection.Descending : SortBy.SortDirection.Ascending) };
                    SortGroups(by);
                }
                List<GroupEntry> kept = new List<GroupEntry>();
                // Each filter in turn sees only the groups kept by the one before it.
                int count = groups.Count;
                for (GroupIndex = 0; GroupIndex < count; GroupIndex++)
                {
                    if (IsTrue(filter.Execute(this)))
                        kept.Add(groups[GroupIndex]);
                }
                groups = kept;
                GroupIndex = 0;
            }
        }

        /// <summary>The rows of the current group (absolute rows of the data set's measure).</summary>
        public List<int> Rows
        {
            // A GroupIndex past the end reads the last group: with 3 groups, GroupIndex 5 gives
            // groups[2].
            get { return groups.Count == 0 ? empty : groups[GroupIndex < groups.Count ? GroupIndex : groups.Count - 1].Rows; }
        }

        /// <summary>The data row the expressions read: the RowIndex-th row of the current group.</summary>
        public int CurrentRow
        {
            get
            {
                List<int> rows = Rows;
                // RowIndex past the end falls back to the group's last row, and an empty group
                // gives row 0.
                return RowIndex < rows.Count ? rows[RowIndex] : (rows.Count > 0 ? rows[rows.Count - 1] : 0);
            }
        }

        public int GroupCount
        {
            get { return groups.Count; }
        }

        /// <summary>
        /// No bounds check here; past the last group, Rows keeps returning the last group.
        /// </summary>
        public void NextGroup()
        {
            GroupIndex++;
            RowIndex = 0;
        }

        public Context GetChildContext(Grouping grouping, List<SortBy> sorting)
        {
            // Passing this DataSet makes the child start from this context's current group rows
            // when GroupIndex is in range.
            return new Context(this, DataSet, grouping, sorting, null);
        }

        internal bool PrevContext()
        {
            // A plain detail scope steps through rows; a grouped or split scope steps through
            // groups and restarts at the first row of each.
            if (Grouping == null && !rowGroups)
            {
                if (RowIndex <= 0) return false;
                RowIndex--;
                return true;
            }
            if (GroupIndex <= 0) return false;
            GroupIndex--;
            RowIndex = 0;
            return true;
        }

        internal bool NextContext()
        {
            if (Grouping == null && !rowGroups)
            {
                // Returns false at the last row without moving, so a caller's loop stops there.
                if (RowIndex + 1 >= Rows.Count) return false;
                RowIndex++;
                return true;
            }
            if (GroupIndex + 1 >= groups.Count) return false;
            GroupIndex++;
            RowIndex = 0;
            return true;
        }

        /// <summary>
        /// The scope named by an aggregate's scope argument: a grouping, a data region or a data set
        /// of this context or one of its parents.
        /// </summary>
        public Context FindContextByGroupName(string name, Report report)
        {
            for (Context ctx = this; ctx != null; ctx = ctx.ParentContext)
            {
                // The nearest match wins, checking grouping name, then report item name, then data
                // set name at each level.
                if ((ctx.Grouping != null && ctx.Grouping.Name == name) || ctx.ReportItemName == name
                    || (ctx.DataSet != null && ctx.DataSet.Name == name))
                    return ctx;
            }
            // A data set named as the scope: all its rows.
            DataSet dataSet = report == null || report.DataSets == null ? null : report.DataSets[name];
            // A data set found only by name gets a new parentless context over all its rows, with
            // no filters, grouping or sort.
            return dataSet == null ? null : new Context(null, dataSet, null, null, null);
        }

        public Context FindContextByDS(DataSet dataSet)
        {
            for (Context ctx = this; ctx != null; ctx = ctx.ParentContext)
            {
                // Compares by reference; the innermost scope over that data set is returned.
                if (ctx.DataSet == dataSet)
                    return ctx;
            }
            return null;
        }

        public bool FindInArray(object value, ArrayList list)
        {
            if (list == null) return false;
            foreach (object item in list)
            {
                // Matching uses CompareValues, so int 5 and string "5" count as equal.
                if (CompareValues(value, item) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// RowNumber(scope): the 1-based number of the current row in the named scope (or in this
        /// one when the name is empty).
        /// </summary>
        internal int CalculateRowNumber(string scope)
        {
            // Starts at the 1-based position in this scope, then adds the rows of earlier groups
            // at each parent sharing the data set. Example: parent groups of 3 and 4 rows, parent
            // at GroupIndex 1 and child RowIndex 2 give 3 + 3 = 6.
            int number = (rowGroups ? GroupIndex : RowIndex) + 1;
            for (Context ctx = this; ctx.ParentContext != null; ctx = ctx.ParentContext)
            {
                if ((ctx.Grouping != null && ctx.Grouping.Name == scope) || (scope.Length > 0 && ctx.ReportItemName == scope))
                    return number;
                Context parent = ctx.ParentContext;
                // Offsets stop at a change of data set, since row counts from another data set do
                // not add up.
                if (parent.DataSet != ctx.DataSet) break;
                int before = 0;
                for (int g = 0; g < parent.GroupIndex && g < parent.groups.Count; g++)
                    before += parent.groups[g].Rows.Count;
                number += before;
            }
            return number;
        }

        Context Root
        {
            get
            {
                Context ctx = this;
                while (ctx.ParentContext != null) ctx = ctx.ParentContext;
                return ctx;
            }
        }

        /// <summary>
        /// A rendered text box that other items can name as their ToggleItem: known in this scope
        /// at its current group (and report-wide as the last of that name).
        /// </summary>
        internal void AddToggleSource(string name, TextElement element)
        {
            // Including GroupIndex keeps the same text box name apart in each group it is rendered
            // in.
            string key = name + "\u0001" + GroupIndex;
            if (toggleSources == null) toggleSources = new Dictionary<string, TextElement>();
            toggleSources[key] = element;
            if (pendingToggles != null)
            {
                // Toggles queued under this exact name and group are linked now and removed from
                // the queue.
                foreach (KeyValuePair<string, Toggle> pair in pendingToggles)
                    if (pair.Key == key) Link(element, pair.Value);
                pendingToggles.RemoveAll(pair => pair.Key == key);
            }
            Context root = Root;
            if (root.lastSources == null) root.lastSources = new Dictionary<string, TextElement>();
            // The root records the latest text box of each name; LinkToggles falls back to it.
            root.lastSources[name] = element;
        }

        /// <summary>
        /// Links element to the text box toggleItem of its own group or of an outer scope: at once
        /// when that text box is rendered already, else when it is (a group's footer), else by
        /// LinkToggles at the end of the report.
        /// </summary>
        internal void AddToggle(string toggleItem, Element element, bool behavior)
        {
            Toggle toggle = new Toggle(element, behavior);
            for (Context ctx = this; ctx != null; ctx = ctx.ParentContext)
            {
                TextElement source;
                // Each level is checked at its own current GroupIndex, so an outer scope's source
                // must belong to the group now current there.
                if (ctx.toggleSources != null && ctx.toggleSources.TryGetValue(toggleItem + "\u0001" + ctx.GroupIndex, out source))
                {
                    Link(source, toggle);
                    return;
                }
            }
            for (Context ctx = this; ctx != null; ctx = ctx.ParentContext)
            {
                if (ctx.pendingToggles == null) ctx.pendingToggles = new List<KeyValuePair<string, Toggle>>();
                // The same toggle is queued at every level, so whichever source appears first
                // links it; the root entry uses the bare name to match lastSources.
                ctx.pendingToggles.Add(new KeyValuePair<string, Toggle>(ctx.ParentContext == null ? toggleItem : toggleItem + "\u0001" + ctx.GroupIndex, toggle));
            }
        }

        static void Link(TextElement source, Toggle toggle)
        {
            // An element that already has a ToggleElement is skipped, so later matches for a
            // toggle queued in several scopes change nothing.
            if (toggle.Element.ToggleElement != null)
                return;
            toggle.Element.AddToggle(source, toggle.Behavior);
            // Both sides are flagged: the element as toggled and the text box as the one doing the
            // toggling.
            toggle.Element.Flag |= Element.ElementStatusEnum.IsToggleElement;
            source.Flag |= Element.ElementStatusEnum.IsToogle;
            source.AddToggled(toggle.Element);
        }

        /// <summary>The toggles still open at the end: linked to the last text box of their name.</summary>
        public void LinkToggles()
        {
            // Only the root has lastSources, so on any other context this returns at once.
            if (pendingToggles == null || lastSources == null) return;
            foreach (KeyValuePair<string, Toggle> pair in pendingToggles)
            {
                TextElement source;
                if (lastSources.TryGetValue(pair.Key, out source))
                    Link(source, pair.Value);
            }
            // Toggles without a matching name are dropped here and remain unlinked.
            pendingToggles = null;
        }
    }
}
