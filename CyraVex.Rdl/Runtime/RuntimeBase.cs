/*
 * Gives compiled report expressions their runtime helpers: aggregates over the rows of a Context
 * (Sum, Count, CountDistinct, Avg, Max, Min, First, Last, Previous, Oncoming and a percentile
 * lookup), running values, scalar math functions and a SQL LIKE matcher. Every aggregate walks
 * rows by rewriting the shared Context's RowIndex or GroupIndex. The public entry points therefore
 * push a snapshot onto contextStack first and pop it at the end, leaving the caller's position as
 * it was. Overloads taking a contextName first resolve the target Context through
 * FindContextByGroupName and return null when none is found. A numeric Nothing is a doubleType
 * whose Value is -1e307, or decimal.MinValue for decimalType, and the numeric helpers test for it
 * rather than for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyraVex.DataEngine;
using CyraVex.Rdl.Engine;
using System.Text.RegularExpressions;
using CyraVex.Renderer;

namespace CyraVex.Rdl.Runtime
{
    using DataSpace = CyraVex.DataEngine.DataSpace;

    /// <summary>
    /// This is the base class for the runtime version of an RDL report.  This contains the appropriate
    /// helper routine for runtime expression evaluation.
    /// </summary>
    public class RuntimeBase
    {
        /// <summary>
        /// Only Initialize assigns this. Until it runs, Report returns null and ReportItems and
        /// Globals throw NullReferenceException.
        /// </summary>
        protected CyraVex.Rdl.Engine.Report _rpt;             // the report to run
        /// <summary>
        /// Protected, and only SetDataSpace assigns it.
        /// </summary>
        protected DataSpace DataSpace;
        /// <summary>
        /// Parameters and User are both built from the report in Initialize.
        /// </summary>
        protected Parameters Parameters;
        protected User User;

        /// <summary>
        /// Nothing sentinel for double results. The constructor sets its Value to -1e307, and the
        /// scalar functions, Count, Avg, Min and IsNothing compare against that Value.
        /// </summary>
        private doubleType nullDouble;	// type of the null value for double
        /// <summary>
        /// Gets nullDouble's value in the constructor, so NullDecimal also reports -1e307.
        /// </summary>
        private doubleType nullDecimal;	// type of the null value for decimal

        /// <summary>
        /// Snapshot of a Context's GroupIndex and RowIndex. The constructor captures them and
        /// Assign writes them back, which is how aggregates undo the row movement they cause.
        /// </summary>
        internal struct SaveContextState
        {
            private int currentGroup;
            private int currentPosition;

            internal SaveContextState(Context context)
            {
                currentGroup = context.GroupIndex;
                currentPosition = context.RowIndex;
            }
            internal void Assign(Context context)
            {
                context.GroupIndex = currentGroup;
                context.RowIndex = currentPosition;
            }
        }

        /// <summary>
        /// LIFO store of snapshots. Each PushContextState must be matched by one PopContextState,
        /// which restores whatever is on top. This lets an aggregate nested inside fn unwind before
        /// its outer aggregate does.
        /// </summary>
        private Stack<SaveContextState> contextStack = new Stack<SaveContextState>();

        /// <summary>
        /// Sets up the Nothing sentinel before any helper can run. Initialize must still be called
        /// with the report.
        /// </summary>
        public RuntimeBase()
        {
            nullDouble.Value = -1e307;
            nullDecimal = nullDouble;
        }


        protected void Initialize(CyraVex.Rdl.Engine.Report rpt)
        {
            _rpt = rpt;
            this.Parameters = new Parameters(_rpt);
            this.User = new User(_rpt);
        }

        public void SetDataSpace(DataSpace dataSpace)
        {
            this.DataSpace = dataSpace;
        }

        public CyraVex.Rdl.Engine.Report Report
        {
            get { return _rpt; }
        }

        public Dictionary<string, TextBox> ReportItems
        {
            get { return _rpt.ReportItems; }
        }

        internal void PushContextState(Context context)
        {
            this.contextStack.Push(new SaveContextState(context));
        }

        internal void PopContextState(Context context)
        {
            // Stack<T>.Pop throws InvalidOperationException when the stack is empty, so a pop
            // without a matching push fails.
            this.contextStack.Pop().Assign(context);
        }

        #region Aggregates
        /// <summary>
        /// Sum computes for the set of rows the sum of the non-Nothing values.  The result type
        /// is the same as the expression fn with any numeric type converted to a double.  A value
        /// of Nothing is returned if the expression fn evaluates all rows to Nothing.
        /// </summary>
        /// <param name="fn"></param>
        /// <returns></returns>
        doubleType Sum(ExpressionExecDelegate fn, Context ctxt, int top)
        {
            doubleType vDouble = -1e307;     // initialized to nothing (large negative value)
            decimalType vDecimal = decimal.MinValue;    // initialized to nothing (large negative value)

            // Visits rows 0 through top inclusive by setting RowIndex and evaluating fn. The loop
            // leaves RowIndex at top, so the caller has to restore it.
            for (int i = 0; i <= top; i++)
            {
                ctxt.RowIndex = i;
                object o = fn(ctxt);

                // doubleType values accumulate in vDouble and decimalType values in vDecimal, so
                // each type keeps its own arithmetic.
                if (o is doubleType)
                    vDouble += (doubleType)o;
                else if (o is decimalType)
                    vDecimal += (decimalType)o;
                else
                {
                    // Any other value is unboxed as double. A boxed int, a string or null throws
                    // here. The public Sum turns that into nullDouble, but ComputeRunningGroup and
                    // RunningValue let it propagate.
                    vDouble += (double)o;
                }
            }
            // The two accumulators are combined through the doubleType and decimalType +
            // operators, and the sum is returned as doubleType.
            return vDouble + vDecimal;
        }

        /// <summary>
        /// Aggregates every row of ctxt.Rows. Any exception during evaluation yields nullDouble,
        /// and the finally block restores the row and group position.
        /// </summary>
        public object Sum(ExpressionExecDelegate fn, Context ctxt)
        {
            this.PushContextState(ctxt);
            try
            {
                // Can't just use ctxt.rows.Count because Sum can be invoked within a groups header/footer
                return Sum(fn, ctxt, ctxt.Rows.Count - 1);
            }
            catch
            {
                return nullDouble;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        /// <summary>
        /// Re-targets the aggregate at the scope named contextName. When no scope has that name it
        /// returns null, not nullDouble. The contextName overloads of the other aggregates below
        /// follow the same pattern.
        /// </summary>
        public object Sum(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Sum(fn, ctxt);
        }

        #region Running Value
        /// <summary>
        /// Combines the aggregate of every group before the current one at this context level:
        /// groups 0 to GroupIndex-1, each over all its rows. For Min, earlier groups with minimums
        /// 5 and 3 give 3: the first group replaces the sentinel and the second is lower. Functions
        /// other than Sum, Max, Min and Count leave the result at nullDouble.
        /// </summary>
        private doubleType ComputeRunningGroup(ExpressionExecDelegate fn, Context ctxt, RunningValueFunction function)
        {
            this.PushContextState(ctxt);
            // Saved before the loop because the loop overwrites ctxt.GroupIndex. The saved value
            // also bounds which groups count as earlier.
            int groupIndex = ctxt.GroupIndex;
            doubleType value = nullDouble;
            for (int i = 0; i < groupIndex; ++i)
            {
                ctxt.GroupIndex = i;
                // Read after GroupIndex is set, so the count is taken for the group just selected.
                int top = ctxt.Rows.Count - 1;
                switch (function)
                {
                    case RunningValueFunction.Sum:
                        value += this.Sum(fn, ctxt, top);
                        break;
                    case RunningValueFunction.Max:
                        {
                            // The cast requires the inner Max to return a doubleType, so a running
                            // Max across groups works only when fn yields doubleType values.
                            doubleType v = (doubleType)this.Max(fn, ctxt, top);
                            if (v > value)
                                value = v;
                        }
                        break;
                    case RunningValueFunction.Min:
                        {
                            doubleType v = (doubleType)this.Min(fn, ctxt, top);
                            if ((value == nullDouble) ||	// first group out, save first value
                                ((v != nullDouble) && (v < value)))	// found next lowest
                                value = v;
                        }
                        break;
                    case RunningValueFunction.Count:
                        value += this.Count(fn, ctxt, top);
                        break;
                    default:
                        break;
                }
            }
            PopContextState(ctxt);
            return value;
        }

        /// <summary>
        /// In a grouped context this covers the whole current group; otherwise it covers rows 0
        /// through the current RowIndex, so at row 4 of an ungrouped list Sum covers rows 0–4. Only
        /// Sum, Avg, Max, Min and Count are handled; CountDistinct, StDev and StDevP return null.
        /// Exceptions are not caught, unlike the plain Sum and Avg.
        /// </summary>
        public object RunningValue(ExpressionExecDelegate fn, Context ctxt, RunningValueFunction function)
        {
            PushContextState(ctxt);
            try
            {
                int top = (ctxt.Grouping != null ?
                    ctxt.Rows.Count - 1 : ctxt.RowIndex);
                switch (function)
                {
                    case RunningValueFunction.Sum:
                        return Sum(fn, ctxt, top);
                    case RunningValueFunction.Avg:
                        return Avg(fn, ctxt, top);
                    case RunningValueFunction.Max:
                        return Max(fn, ctxt, top);
                    case RunningValueFunction.Min:
                        return Min(fn, ctxt, top);
                    case RunningValueFunction.Count:
                        return Count(fn, ctxt, top);
                    default:
                        return null;
                }
            }
            finally
            {
                PopContextState(ctxt);
            }
        }

        /// <summary>
        /// Starts from the running value in the current scope, then walks ParentContext upward. At
        /// each level it folds in the aggregate of that level's earlier groups, and it stops at the
        /// context whose grouping name or report item name equals contextName, which is itself not
        /// folded in. If no context matches, the walk ends when ParentContext is null. The first
        /// cast requires the inner call to return a doubleType.
        /// </summary>
        public object RunningValue(ExpressionExecDelegate fn, Context ctxt, string contextName,
            RunningValueFunction function)
        {
            doubleType result = (doubleType)this.RunningValue(fn, ctxt, function);
            while (ctxt != null)
            {
                if ((ctxt.Grouping != null && ctxt.Grouping.Name == contextName) ||
                    (ctxt.ReportItemName == contextName))
                    break;
                // The first pass runs on the starting context itself, so its own earlier groups
                // are included, and each later pass is one level higher.
                doubleType v = ComputeRunningGroup(fn, ctxt, function);
                switch (function)
                {
                    case RunningValueFunction.Sum:
                    case RunningValueFunction.Count:
                        result += v;
                        break;
                    case RunningValueFunction.Max:
                        if (v > result)
                            result = v;
                        break;
                    case RunningValueFunction.Min:
                        if ((result == nullDouble) ||	// first group out, save first value
                            ((v != nullDouble) && (v < result)))	// found next lowest
                            result = v;
                        break;
                    default:
                        break;
                }
                ctxt = ctxt.ParentContext;
            }
            return result;
        }
        #endregion

        #region Scalar, non-recursive
        public double ToDouble(object value)
        {
            if (value is doubleType)
                return (double)((doubleType)value);
            if (value is decimalType)
                return (double)((decimalType)value);

            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Each scalar function below follows this pattern. An input whose Value is -1e307 is
        /// returned unchanged so Nothing propagates; otherwise the Math function is applied. For
        /// example, Abs of Nothing stays -1e307 instead of becoming 1e307.
        /// </summary>
        public doubleType Abs(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Abs(v.Value);
        }

        public doubleType Ceiling(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Ceiling(v.Value);
        }

        public doubleType Exp(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Exp(v.Value);
        }

        /// <summary>
        /// Truncates toward zero: Fix(-2.7) is -2 and Fix(2.7) is 2.
        /// </summary>
        public doubleType Fix(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v :
                (doubleType)(v.Value < 0 ? Math.Ceiling(v.Value) : Math.Floor(v.Value));
        }

        public doubleType Floor(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Floor(v.Value);
        }

        /// <summary>
        /// Floors in both branches, so Int(-2.7) is -3 while Fix(-2.7) is -2.
        /// </summary>
        public doubleType Int(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v :
                (doubleType)(v.Value < 0 ? Math.Floor(v.Value) : Math.Floor(v.Value));
        }

        /// <summary>
        /// Math.Log gives NaN for a negative input and negative infinity for zero. No extra checks
        /// are made here.
        /// </summary>
        public doubleType Log(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Log(v.Value);
        }

        public doubleType Log(object value, double baseValue)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Log(v.Value, baseValue);
        }

        public doubleType Log10(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Log10(v.Value);
        }

        public doubleType Pow(object value, double power)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Pow(v.Value, power);
        }

        /// <summary>
        /// Math.Round(double, int) rounds midpoints to even, so Round(2.5, 0) is 2 and Round(0.125,
        /// 2) is 0.12. A digits value outside 0–15 throws ArgumentOutOfRangeException.
        /// </summary>
        public doubleType Round(object value, int digits)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Round(v.Value, digits);
        }

        /// <summary>
        /// A negative input gives NaN.
        /// </summary>
        public doubleType Sqrt(object value)
        {
            doubleType v = ToDouble(value);
            return v.Value == nullDouble.Value ? v : (doubleType)Math.Sqrt(v.Value);
        }
        #endregion

        #region Row methods

        /// <summary>
        /// Count computes for the set of rows the number of non-Nothing values.
        /// Empty strings and null numeric values are not counted.
        /// </summary>
        /// <param name="fn"></param>
        /// <param name="ctxt"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        doubleType Count(ExpressionExecDelegate fn, Context ctxt, int top)
        {
            int count = 0;

            for (int i = 0; i <= top; i++)
            {
                ctxt.RowIndex = i;
                object v = fn(ctxt);
                // Strings count only when non-empty, so "" is treated as Nothing.
                if (v is string)
                {
                    if (v.ToString() != string.Empty)
                        count++;
                }
                else
                {
                    // decimalType values are converted first so one sentinel test covers both
                    // types. Any other value, including null, must be a doubleType or the cast
                    // throws, and the public Count does not catch. For example, rows "a", "",
                    // Nothing and 7 give 2.
                    if (v is decimalType)
                        v = (doubleType)((decimalType)v);
                    if (((doubleType)v).Value != nullDouble.Value)
                        count++;
                }
            }
            // Returned as doubleType so ComputeRunningGroup can add it to a running total.
            return (doubleType)count;
        }

        /// <summary>
        /// Counts over all rows of ctxt.Rows and restores the position afterwards. Exceptions
        /// propagate to the caller.
        /// </summary>
        public object Count(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                // Can't just use ctxt.rows.Count because Count can be invoked within a groups header/footer
                return Count(fn, ctxt, ctxt.Rows.Count - 1);
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object Count(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Count(fn, ctxt);
        }

        /// <summary>
        /// Uses the same filtering as Count, but values go into a HashSet, so distinctness follows
        /// the values' Equals and GetHashCode. Rows "a", "a", "b" and "" give 2. Decimal values
        /// become doubleType before they are added.
        /// </summary>
        doubleType CountDistinct(ExpressionExecDelegate fn, Context ctxt, int top)
        {
            HashSet<object> hash = new HashSet<object>();
            for (int i = 0; i <= top; i++)
            {
                ctxt.RowIndex = i;
                object v = fn(ctxt);
                if (v is string)
                {
                    if (v.ToString() != string.Empty && !hash.Contains(v))
                        hash.Add(v);
                }
                else
                {
                    if (v is decimalType)
                        v = (doubleType)((decimalType)v);
                    if (((doubleType)v).Value != nullDouble.Value && !hash.Contains(v))
                        hash.Add(v);
                }
            }
            return (doubleType)hash.Count;
        }

        public object CountDistinct(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                // Can't just use ctxt.rows.Count because Count can be invoked within a groups header/footer
                return CountDistinct(fn, ctxt, ctxt.Rows.Count - 1);
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object CountDistinct(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return CountDistinct(fn, ctxt);
        }


        /// <summary>
        /// Avg computes for the set of rows the average of the non-Nothing values.  The result type
        /// is double.  A value of Nothing is returned if all values of expression fn are Nothing.
        /// </summary>
        /// <param name="fn"></param>
        /// <param name="ctxt"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        doubleType Avg(ExpressionExecDelegate fn, Context ctxt, int top)
        {
            doubleType v = (doubleType)(-1E307);        // value is nothing initially
            int count = 0;

            for (int i = 0; i <= top; i++)
            {
                ctxt.RowIndex = i;
                object t = fn(ctxt);
                // Convert decimal to doubleType for addition and return
                if (t is decimalType)
                    t = (doubleType)((decimalType)t);
                doubleType dt = (doubleType)t;
                // Only non-Nothing values are counted and added, so Nothing rows do not lower the
                // average.
                if (dt.Value != nullDouble.Value)
                {
                    count++;
                    v = v + dt;
                }
            }
            // With no real values v has not changed, so the Nothing sentinel is returned.
            if (count == 0)	// Microsoft returns null in this case
                return v;
            // The divisor is the number of non-Nothing rows, not Rows.Count.
            return v / (doubleType)count;
        }

        /// <summary>
        /// A conversion failure, such as a row yielding a string, returns nullDouble instead of
        /// throwing.
        /// </summary>
        public object Avg(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                // Can't just use ctxt.rows.Count because Avg can be invoked within
                // a groups header/footer
                return Avg(fn, ctxt, ctxt.Rows.Count - 1);
            }
            catch
            {
                return nullDouble;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object Avg(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Avg(fn, ctxt);
        }

        /// <summary>
        /// Max computes for the set of rows the maximum of the non-Nothing values.  The result 
        /// type is the same as fn.  (Strings are allowed for max and min.)  The returned value 
        /// will be Nothing if all values of expression fn are nothing.
        /// </summary>
        /// <param name="fn"></param>
        /// <param name="ctxt"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        object Max(ExpressionExecDelegate fn, Context ctxt, int top)
        {
            // The first row's value seeds the maximum, and each later value replaces it when its
            // IComparable.CompareTo reports it larger, so strings and numbers both work. Once the
            // seed is non-null, a row value that is null or not IComparable throws. With no rows
            // the result is null.
            object maxObj = null;
            for (int i = 0; i <= top; i++)
            {
                ctxt.RowIndex = i;
                object obj = fn(ctxt);
                if (maxObj == null)
                    maxObj = obj;
                else if ((obj as IComparable).CompareTo(maxObj) > 0)
                    maxObj = obj;
            }
            return maxObj;
        }

        public object Max(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                // Can't just use ctxt.rows.Count because Avg can be invoked within
                // a groups header/footer
                return Max(fn, ctxt, ctxt.Rows.Count - 1);
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object Max(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Max(fn, ctxt);
        }

        /// <summary>
        /// Min computes for the set of rows the minimum of the non-Nothing values.  The result 
        /// type is the same as fn.  (Strings are allowed for max and min.)  The returned value 
        /// will be Nothing if all values of expression fn are nothing.
        /// </summary>
        /// <param name="fn"></param>
        /// <param name="ctxt"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        object Min(ExpressionExecDelegate fn, Context ctxt, int top)
        {
            // Follows the same rules as Max with the comparison reversed, except that a double
            // Nothing value is replaced by the next value and never replaces a real one.
            object minObj = null;
            for (int i = 0; i <= top; i++)
            {
                ctxt.RowIndex = i;
                object obj = fn(ctxt);
                // For rows Nothing, 4 and 2: Nothing seeds, 4 replaces it because a Nothing seed
                // always yields, and then 2 wins the comparison, giving 2.
                if (minObj == null || (minObj is doubleType && ((doubleType)minObj).Value == nullDouble.Value))
                    minObj = obj;
                else if (!(obj is doubleType && ((doubleType)obj).Value == nullDouble.Value) &&
                    (obj as IComparable).CompareTo(minObj) < 0)
                    minObj = obj;
            }
            return minObj;
        }
        public object Min(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                // Can't just use ctxt.rows.Count because Avg can be invoked within
                // a groups header/footer
                return Min(fn, ctxt, ctxt.Rows.Count - 1);
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object Min(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Min(fn, ctxt);
        }

        /// <summary>
        /// With no rows returns null. Otherwise evaluates fn at row 0, and the finally block
        /// restores the caller's row.
        /// </summary>
        public object First(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                if (ctxt.Rows.Count <= 0)
                    return null;
                ctxt.RowIndex = 0;
                return fn(ctxt);
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object First(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return First(fn, ctxt);
        }

        /// <summary>
        /// Evaluates fn at row Rows.Count - 1, with the same empty-set and restore behaviour as
        /// First.
        /// </summary>
        public object Last(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                if (ctxt.Rows.Count <= 0)
                    return null;
                ctxt.RowIndex = ctxt.Rows.Count - 1;
                return fn(ctxt);
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object Last(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Last(fn, ctxt);
        }


        /// <summary>
        /// Steps back with PrevContext up to number times and evaluates fn where it stops, or
        /// returns null if a step fails first. The loop always takes at least one step, so 0 and 1
        /// both mean the previous row. With number 3 and only two earlier rows, the third step
        /// fails and null is returned.
        /// </summary>
        public object Previous(ExpressionExecDelegate fn, Context ctxt, int number)
        {
            PushContextState(ctxt);
            try
            {
                bool go = false;
                while (true)
                {
                    go = ctxt.PrevContext();
                    if (!go)
                        break;
                    number--;
                    if (number <= 0)
                        break;
                }
                return go ? fn(ctxt) : null;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public object Previous(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                return ctxt.PrevContext() ? fn(ctxt) : null;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        /// <summary>
        /// After resolving the scope this takes exactly one step back.
        /// </summary>
        public object Previous(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Previous(fn, ctxt);
        }

        public object Oncoming(ExpressionExecDelegate fn, Context ctxt, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return Oncoming(fn, ctxt);
        }

        /// <summary>
        /// Mirror of the single-step Previous, moving forward with NextContext.
        /// </summary>
        public object Oncoming(ExpressionExecDelegate fn, Context ctxt)
        {
            PushContextState(ctxt);
            try
            {
                return ctxt.NextContext() ? fn(ctxt) : null;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        /// <summary>
        /// Mirror of Previous(fn, ctxt, number): at least one NextContext step, and null if any
        /// step fails.
        /// </summary>
        public object Oncoming(ExpressionExecDelegate fn, Context ctxt, int number)
        {
            PushContextState(ctxt);
            try
            {
                bool go = false;
                while (true)
                {
                    go = ctxt.NextContext();
                    if (!go)
                        break;
                    number--;
                    if (number <= 0)
                        break;
                }
                return go ? fn(ctxt) : null;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        /// <summary>
        /// Does not move the context or use contextStack. fn is evaluated at the current position,
        /// and its string form (empty for null) is passed to CalculateRowNumber, whose result is
        /// returned.
        /// </summary>
        public int RowNumber(ExpressionExecDelegate fn, Context ctxt)
        {
            object o = fn(ctxt);
            return ctxt.CalculateRowNumber(o == null ? string.Empty : o.ToString());
        }

        public object GetValueFromSet(ExpressionExecDelegate fn, Context ctxt, double value, int type, string contextName)
        {
            ctxt = ctxt.FindContextByGroupName(contextName, _rpt);
            if (ctxt == null)
                return null;

            return GetValueFromSet(fn, ctxt, value, type);
        }

        /// <summary>
        /// Treats value as a fraction of the row set. The position is (Rows.Count - 1) * value, and
        /// the row at its integer part is read. Type 0 returns that raw value; otherwise the result
        /// is interpolated with the next row by the fractional part, and type 1 weights the two
        /// rows equally. For example, 5 rows and 0.3 give position 1.2 and about 0.2 × row 2 + 0.8
        /// × row 1. With type 1, 4 rows and 0.5 give position 1.5 and the mean of rows 1 and 2.
        /// </summary>
        public object GetValueFromSet(ExpressionExecDelegate fn, Context ctxt, double value, int type)
        {
            this.PushContextState(ctxt);
            try
            {
                // Value must be between zero and one
                if (value < 0)
                    value = 0;
                if (value > 1)
                    value = 1;

                // Treat value as percentile
                value = (ctxt.Rows.Count - 1) * value;
                // The cast truncates, and since value is not negative here, that is the floor.
                int recordNumber = (int)value;
                ctxt.RowIndex = recordNumber;
                object o = fn(ctxt);
                if (type == 0)
                    return o;

                // Convert result to double for percentile processing
                doubleType lowerValue;
                // A value that is neither wrapper must be a boxed double. An int or a string
                // throws, and nothing here catches it.
                if (o is doubleType)
                    lowerValue = (doubleType)o;
                else if (o is decimalType)
                    lowerValue = (doubleType)((decimalType)o);
                else
                    lowerValue = (doubleType)((double)o);

                // Handle have value falling in-between sample values
                double upperWeight = value - recordNumber;
                // For type 1 this gives the odd-count median: 5 rows at 0.5 give position 2.0, and
                // row 2 is returned directly.
                if (upperWeight == 0)
                    return lowerValue;      // detected percentile has no fraction component

                // Need straddling record
                recordNumber = recordNumber + 1;
                if (recordNumber < ctxt.Rows.Count)
                    ctxt.RowIndex = recordNumber;
                else
                {   // went off the end
                    upperWeight = .5;
                    ctxt.RowIndex = recordNumber - 1;
                }

                o = fn(ctxt);
                // Convert result to double for percentile processing
                doubleType upperValue;
                if (o is doubleType)
                    upperValue = (doubleType)o;
                else if (o is decimalType)
                    upperValue = (doubleType)((decimalType)o);
                else
                    upperValue = (doubleType)((double)o);

                // Calculate interpolated value
                if (type == 1)	// caclulate median
                    upperWeight = .5;
                // The weights sum to 1, so equal lower and upper values return that same value.
                return (doubleType)upperWeight * upperValue + (doubleType)(1 - upperWeight) * lowerValue;
            }
            finally
            {
                this.PopContextState(ctxt);
            }
        }

        public bool IsNothing(doubleType value)
        {
            return value.Value == nullDouble.Value;
        }

        /// <summary>
        /// decimal.MinValue is the decimal Nothing, the same value the private Sum seeds its
        /// decimal accumulator with.
        /// </summary>
        public bool IsNothing(decimalType value)
        {
            return value.Value == decimal.MinValue;
        }

        /// <summary>
        /// Both null and "" are Nothing, consistent with Count skipping empty strings.
        /// </summary>
        public bool IsNothing(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public bool IsNumeric(doubleType value)
        {
            return value.Value != nullDouble.Value;
        }

        public bool IsNumeric(decimalType value)
        {
            return value.Value != decimal.MinValue;
        }

        /// <summary>
        /// Only positive values count as dates, so zero and the negative Nothing sentinel never do.
        /// </summary>
        public bool IsDate(doubleType value)
        {
            return value.Value > 0;
        }

        public bool IsDate(decimalType value)
        {
            return value.Value > 0;
        }

        /// <summary>
        /// Always false, with the same result for the decimalType overload.
        /// </summary>
        public bool IsArray(doubleType value)
        {
            return false;
        }

        public bool IsArray(decimalType value)
        {
            return false;
        }

        #endregion

        #region Running Aggregates
        /// <summary>
        /// RunningValue dispatches on Sum, Avg, Max, Min and Count, and ComputeRunningGroup on Sum,
        /// Max, Min and Count. The remaining members fall to the default branches.
        /// </summary>
        public enum RunningValueFunction
        {
            Sum = 1,
            Avg = 2,
            Max = 3,
            Min = 4,
            Count = 5,
            CountDistinct = 6,
            StDev = 7,
            StDevP = 8,
        }
        #endregion
        /// <summary>
        /// Regex.Escape runs first so that regex characters in the pattern stay literal. It leaves
        /// % and _ alone, and they then become .*? and . respectively. After that, [ and ^ are
        /// unescaped so that [abc] and [^abc] act as character classes. The regex is anchored, so
        /// the pattern must cover the whole input: 'b' does not match 'abc', '%b%' does. A null
        /// input makes Regex.IsMatch throw ArgumentNullException.
        /// </summary>
        protected static bool IsSqlLikeMatch(string input, string pattern)
        {
            // A null pattern matches nothing instead of throwing.
            if (pattern == null)
                return false;
            pattern = Regex.Escape(pattern);
            // For example, "a_c%" becomes "a.c.*?", which with anchoring matches "abc" and
            // "abcdef" but not "xabc".
            pattern = pattern.Replace("%", ".*?").Replace("_", ".");
            pattern = pattern.Replace("\\[", "[").Replace("\\]", "]").Replace("\\^", "^");
            return Regex.IsMatch(input, "^" + pattern + "$");
        }

        #endregion

        /// <summary>
        /// Exposes the sentinel so expression code can produce or compare Nothing values.
        /// </summary>
        public doubleType NullDouble
        {
            get { return this.nullDouble; }
        }

        public doubleType NullDecimal
        {
            get { return this.nullDecimal; }
        }

        /// <summary>
        /// Reads through _rpt, so it throws until Initialize has run.
        /// </summary>
        protected Globals Globals
        {
            get { return this._rpt.Globals; }
        }
    }

    /// <summary>
    /// Rows starts as an empty list. Sorting is left null until something assigns it.
    /// </summary>
    internal class GroupEntry
    {
        public List<SortBy> Sorting;
        public List<int> Rows;

        public GroupEntry()
        {
            this.Rows = new List<int>();
        }
    }

    /// <summary>
    /// The constructor takes position first and group second, the reverse of the field order, so
    /// arguments must be passed as (position, group).
    /// </summary>
    internal class ContextState
    {
        public int CurrentGroup;
        public int CurrentPosition;

        public ContextState(int currentPosition, int currentGroup)
        {
            CurrentGroup = currentGroup;
            CurrentPosition = currentPosition;
        }
    }
}
