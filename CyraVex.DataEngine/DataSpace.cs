/*
 * Holds all fact and dimension tables of a model and drives them from loading to calculation.
 * Columns of every space are registered in one global list, and a shared name map turns names into
 * indexes. LoadScheme reads and links the structure, and Deserialize adds the rows, recalculates
 * and filters. CompileFormula writes the formula columns, filters and user code as C# source for
 * one generated class and compiles it at run time. The resulting Eval runs the columns in
 * dependency order. ApplyFilter narrows each measure's Index to its enabled rows and calls the
 * generated Filter methods.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.CSharp;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// The data space: measure spaces (fact tables), dimension spaces and all their columns in one
    /// list. It loads and saves its scheme (XML) and data (binary), links the spaces, filters the
    /// rows and compiles the formula columns into one MathEval class (CSharpCodeProvider).
    /// A formula is C# statements over the current row: [Name] is a column of the same space,
    /// [Result] the value being computed.
    /// </summary>
    public class DataSpace : IDisposable
    {
        [Flags]
        public enum DataSpaceOriginEnum
        {
            /// <summary>
            /// Origin bits and error bits in one flags value. PMT_PORTFOLIO is only a second name
            /// for the Portfolio bit.
            /// </summary>
            None = 0, FormalDatabase = 0x1, External = 0x2, XmlSpace = 0x4, Portfolio = 0x8, PMT_PORTFOLIO = Portfolio,
            Migrated = 0x10, TemplateChange = 0x20, Dimension = 0x40,
            /// <summary>
            /// The error bits start at 0x100, so they never overlap the origin bits above.
            /// </summary>
            CompilationError = 0x100, SchemeLoadingError = 0x200, ErrorLoaded = 0x400, TestCompileError = 0x800, TestServerError = 0x1000
        }

        /// <summary>Bits of a dimension member's rights byte (DimensionSpace.Rights)</summary>
        [Flags]
        public enum Rights : byte { DenySelect = DimensionSpace.OBJECT_DISABLED_MASK }

        /// <summary>
        /// A false answer ends only the row loop of the current formula column; its final block and
        /// the later columns in CalculateAll still run.
        /// </summary>
        public delegate bool CompilationErrorDelegate(ColumnBase column, int row, string errorMessage);
        public delegate void ExtendedCompilationErrorDelegate(object sender, ColumnBase column, int line, string errorNumber, string message);
        public delegate string ExtendedMacroValueDelegate(DataSpace dataSpace, string macroName);

        /// <summary>Raised for each row a formula fails on; false stops the calculation</summary>
        public event CompilationErrorDelegate CalculationError;
        /// <summary>Raised for each compiler error of CompileFormula</summary>
        public event ExtendedCompilationErrorDelegate ExtendedCompilationError;

        /// <summary>
        /// Every column of every space in registration order. Only the first LoadedColumns entries
        /// count, and Register grows the array by exactly one each time.
        /// </summary>
        public ColumnBase[] Columns = new ColumnBase[0];
        public int LoadedColumns;
        public MeasureSpace[] Measures = new MeasureSpace[0];
        public int LoadedMeasures;
        public DimensionSpace[] Dimensions = new DimensionSpace[0];
        public int LoadedDimensions;

        /// <summary>
        /// Null until CompileFormula succeeds; Pure and Dispose clear it again.
        /// </summary>
        public MathEval Eval;
        /// <summary>Members (fields, methods) added to the compiled class</summary>
        public string Code;
        /// <summary>Statements run at the start of every CalculateAll</summary>
        public string InitialCalculationCode;
        /// <summary>When set, only this column's formula is compiled</summary>
        public string CompileSingleColumn;
        /// <summary>When set, the compiler keeps its files; after CompileFormula it lists them, one a line</summary>
        public string DebugerColumnName;
        /// <summary>Times each formula column (Eval's DebugResults)</summary>
        public bool DebugTrace;
        /// <summary>
        /// Raised by one at the start of every run of the generated CalculateAll.
        /// </summary>
        public int CalculationCounter;
        public DataSpaceOriginEnum DataSpaceOrigin;
        public bool DataChangedByUser;
        public int SelectedDate;
        /// <summary>
        /// Any negative value means no rounding, and the precision is then left out of the saved
        /// scheme.
        /// </summary>
        public int Precision = -1;
        public int CompressionMethod;
        public string HiddenConnectionString;
        public object Tag;
        /// <summary>Gives the value of a macro the formulas name</summary>
        public ExtendedMacroValueDelegate ExtendedMacroValue;
        public MultiDescription Descriptions = new MultiDescription();
        public VersionCollection Versions = new VersionCollection();
        public List<MultiDictionary> Dictionaries = new List<MultiDictionary>();

        internal int[] sortTable = new int[0];
        /// <summary>
        /// Backing array of sortClassCounter; it is only ever replaced by a longer one.
        /// </summary>
        private int[] classCounter = new int[0];
        private DataSpaceIterator iterator;
        /// <summary>
        /// One map for columns, measures and dimensions. Each value is an index into its own array,
        /// and a name registered twice keeps only the last index, so every lookup must check the
        /// name at that index.
        /// </summary>
        private readonly Dictionary<string, int> names = new Dictionary<string, int>();
        /// <summary>
        /// Keys join mainKey and subKey with a newline. A null subKey joins as empty, so ("a",
        /// null) and ("a", "") share one entry.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private const string XML_ROOT = "DataSpace";
        private const string XML_CODE = "Code";
        private const string XML_INITCODE = "InitCode";
        private const string XML_PRECISION = "Precision";
        private const string XML_DICTIONARIES = "Dictionaries";
        private const string UNDEFINED_ELEMENT_ENTRY = "UndefinedElement";
        private const string EVAL_CLASS = "DataSpaceEval";

        /// <summary>Counting-sort counters, at least as long as the largest dimension (an active column's own one too)</summary>
        internal int[] sortClassCounter
        {
            get
            {
                int n = 1;
                // One counter per member row index 0..LoadedRows: dimensions of 10 and 25 rows
                // give 26 counters. An active column's private dimension is counted through its
                // ReferenceSpace.
                for (int i = 0; i < LoadedDimensions; i++) n = Math.Max(n, Dimensions[i].LoadedRows + 1);
                for (int i = 0; i < LoadedColumns; i++)
                    if (Columns[i].ReferenceSpace is DimensionSpace) n = Math.Max(n, Columns[i].ReferenceSpace.LoadedRows + 1);
                // The array is reused when long enough and is not cleared here, so it keeps
                // whatever counts were left in it.
                if (classCounter.Length < n) classCounter = new int[n];
                return classCounter;
            }
        }

        public DataSpaceIterator Iterator
        {
            // Created on first use and then shared by every caller.
            get { return iterator ?? (iterator = new DataSpaceIterator(this)); }
        }

        public List<DebugMath> DebugResults
        {
            get { return Eval == null ? null : Eval.DebugResults; }
        }

        /// <summary>The first dimension of the "Date" group</summary>
        public DimensionSpace DefaultDateDimension
        {
            get
            {
                // Exact, case-sensitive match on the group id; the first dimension in load order
                // wins.
                for (int i = 0; i < LoadedDimensions; i++)
                    if (Dimensions[i].GroupIdStr == "Date") return Dimensions[i];
                return null;
            }
        }

        #region Structure

        public int AddMeasure(MeasureSpace measure)
        {
            measure.DataSpace = this;
            // The measure's name goes into the same map as the columns, pointing at its index in
            // Measures.
            names[measure.Name ?? string.Empty] = LoadedMeasures;
            Array.Resize(ref Measures, LoadedMeasures + 1);
            Measures[LoadedMeasures] = measure;
            for (int i = 0; i < measure.LoadedColumns; i++) Register(measure.Columns[i]);
            // Every column the measure already has counts as saved (core). Columns added later
            // through CreateActiveColumn stay past CoreLoadedColumns, where Pure removes them.
            measure.CoreLoadedColumns = measure.LoadedColumns;
            return LoadedMeasures++;
        }

        public int AddDimension(DimensionSpace dimension)
        {
            dimension.DataSpace = this;
            names[dimension.Name ?? string.Empty] = LoadedDimensions;
            Array.Resize(ref Dimensions, LoadedDimensions + 1);
            Dimensions[LoadedDimensions] = dimension;
            for (int i = 0; i < dimension.LoadedColumns; i++) Register(dimension.Columns[i]);
            return LoadedDimensions++;
        }

        /// <summary>Adds a column to a space of this data space; returns its index in Columns</summary>
        public int AddColumn(ColumnSpace space, ColumnBase column)
        {
            MeasureSpace measure = space as MeasureSpace;
            // Row capacity for the new arrays: a measure's allocated rows, or a dimension's loaded
            // rows, and at least 1, so an empty space still gets arrays.
            space.AddColumn(column, measure != null ? Math.Max(measure.AllocatedRows, 1) : Math.Max(space.LoadedRows, 1));
            // A column appended right after the last saved one joins the saved set: Core 5 with
            // Loaded now 6 becomes Core 6. Once an active column sits past Core, later columns
            // stay active too.
            if (measure != null && measure.CoreLoadedColumns == measure.LoadedColumns - 1) measure.CoreLoadedColumns++;
            return Register(column);
        }

        /// <summary>A column computed at run time (not saved with the data); an existing one of that name is reused.
        /// A dimension reference gets a dimension of its own, whose members the column's classes are (the cube's rank, pareto, range, median and vector columns)</summary>
        public ColumnBase CreateActiveColumn(MeasureSpace measure, string name, ColumnBase.ColumnType type)
        {
            int i = ConvertNameToIndex(name);
            // Reuse needs the index to be a valid column index with the same name and space, since
            // the shared map may hold a measure's or dimension's index for that name.
            if (i >= 0 && i < LoadedColumns && Columns[i].Name == name && Columns[i].Space == measure) return Columns[i];
            ColumnBase column = new ColumnBase(type) { Name = name, CoreText = name };
            // The private DimensionSpace is never added to Dimensions, so SaveScheme does not
            // write it and ApplyFilter does not filter it.
            if ((type & ColumnBase.ColumnType.reference_Dimension) != 0) column.ReferenceSpace = new DimensionSpace(8) { Name = name };
            // Unlike AddColumn, this leaves CoreLoadedColumns alone, which is what makes the
            // column active.
            measure.AddColumn(column, Math.Max(measure.AllocatedRows, 1));
            Register(column);
            return column;
        }

        private int Register(ColumnBase column)
        {
            // A repeated name overwrites the older entry, so a name lookup finds the newest
            // column.
            names[column.Name ?? string.Empty] = LoadedColumns;
            Array.Resize(ref Columns, LoadedColumns + 1);
            Columns[LoadedColumns] = column;
            return LoadedColumns++;
        }

        /// <summary>Index of the column, measure or dimension of that name in its own list, or -1</summary>
        public int ConvertNameToIndex(string name)
        {
            int index;
            // A null name gives -1. A valid result may belong to a column, a measure or a
            // dimension, so callers check it against the list they mean.
            return name != null && names.TryGetValue(name, out index) ? index : -1;
        }

        /// <summary>Removes the active columns (those beyond each measure's saved columns)</summary>
        public void Pure()
        {
            for (int m = 0; m < LoadedMeasures; m++)
            {
                MeasureSpace ms = Measures[m];
                for (int i = ms.CoreLoadedColumns; i < ms.LoadedColumns; i++) ms.Columns[i] = null;
                ms.LoadedColumns = ms.CoreLoadedColumns;
            }
            List<ColumnBase> kept = new List<ColumnBase>();
            // A column is kept while it is still among its space's loaded columns. Dimension
            // columns always stay, since Pure trims only measures.
            foreach (ColumnBase c in Columns)
                if (Array.IndexOf(c.Space.Columns, c, 0, c.Space.LoadedColumns) >= 0) kept.Add(c);
            // Re-registering renumbers the kept columns, so any index taken before Pure, including
            // those compiled into Eval, no longer fits; this is why Eval is dropped below.
            Columns = new ColumnBase[0];
            LoadedColumns = 0;
            foreach (ColumnBase c in kept) Register(c);
            Eval = null;
        }

        public string GetUndefinedDescription(string dimensionName)
        {
            // The first dictionary of the undefined-element variable decides. Its entry for the
            // dimension wins over its general entry under a null key, and with neither the result
            // is empty.
            foreach (MultiDictionary d in Dictionaries)
                if (d.Variable == UNDEFINED_ELEMENT_ENTRY)
                    return d.GetRawDescription(dimensionName) ?? d.GetRawDescription(null) ?? string.Empty;
            return string.Empty;
        }

        public object GetValue(string mainKey, string subKey)
        {
            object value;
            values.TryGetValue(mainKey + "\n" + subKey, out value);
            return value;
        }

        public void SetValue(string mainKey, string subKey, object value)
        {
            values[mainKey + "\n" + subKey] = value;
        }

        /// <summary>Keeps binary content (e.g. an image of a cell) and gives the key that GetBinary takes</summary>
        public string PutBinary(byte[] data)
        {
            // Keys carry the number of stored values at that moment, so each new binary gets a
            // fresh number.
            string key = "#BINARY" + values.Count;
            SetValue(key, null, data);
            return key;
        }

        public byte[] GetBinary(string source)
        {
            // A missing key, or a value that is not a byte array, gives null.
            return GetValue(source, null) as byte[];
        }

        #endregion

        #region Links and filters

        /// <summary>Attaches the dictionaries to the columns whose variable field they describe</summary>
        public void ConnectDictionaryToColumns(Dictionary<string, MultiDictionary> tables)
        {
            ConnectDictionaryToColumns(tables.Values);
        }

        private void ConnectDictionaryToColumns(IEnumerable<MultiDictionary> tables)
        {
            foreach (MultiDictionary d in tables)
            {
                // A dictionary is added to Dictionaries only once, even when it is connected
                // again.
                if (!Dictionaries.Contains(d)) Dictionaries.Add(d);
                for (int i = 0; i < LoadedColumns; i++)
                {
                    ColumnBase c = Columns[i];
                    // A column matches on its variable name. When the dictionary names a field,
                    // the field expression must match too, and an empty Field matches every field.
                    // A later matching dictionary overrides an earlier one.
                    if (c.Variable != null && c.Variable.VariableStr == d.Variable && (string.IsNullOrEmpty(d.Field) || c.Variable.FieldExpression == d.Field))
                        c.Dictionary = d;
                }
            }
        }

        /// <summary>Turns the column's values into dictionary keys: equal values share one entry</summary>
        public void ConvertColumnToDictionary(ColumnBase column)
        {
            if (column.Dictionary == null) column.Dictionary = new MultiDictionary(column.Name, string.Empty);
        }

        /// <summary>Measure columns that point at a measure get the row of that measure</summary>
        public void ConnectMeasuresToMeasures()
        {
            // Starts after the leading DimensionCount columns, which LoadScheme moved to the front
            // as the dimension columns.
            for (int m = 0; m < LoadedMeasures; m++)
                for (int i = Measures[m].DimensionCount; i < Measures[m].LoadedColumns; i++)
                    if (Measures[m].Columns[i].ReferenceSpace is MeasureSpace) Measures[m].ConnectToMeasure(i);
        }

        /// <summary>Measure columns that point at a dimension get the member row</summary>
        public void ConnectMeasuresToDimensions()
        {
            // All columns are checked here, including the leading dimension columns.
            for (int m = 0; m < LoadedMeasures; m++)
                for (int i = 0; i < Measures[m].LoadedColumns; i++)
                    if (Measures[m].Columns[i].ReferenceSpace is DimensionSpace) Measures[m].ConnectToDimension(i);
        }

        public void ConvertColumnsToRegularDimension()
        {
            for (int i = 0; i < LoadedColumns; i++)
                if ((Columns[i].Type & ColumnBase.ColumnType.convertToDimension) != 0) ConvertColumnToRegularDimension(Columns[i]);
        }

        /// <summary>A column pointing at a dimension holds the member rows, like a dimension column</summary>
        public void ConvertColumnToRegularDimension(ColumnBase column)
        {
            DimensionSpace ds = column.ReferenceSpace as DimensionSpace;
            if (ds == null) return;
            column.Type |= ColumnBase.ColumnType.isConvertedToRegularDimension;
            // Only text columns are converted to member rows; columns of any other type just get
            // the flag.
            if (column.DataType != ColumnBase.ColumnType.type_String) return;
            // A text column holds the member ids: it becomes the members' rows (0, the empty member, when none matches).
            Dictionary<string, int> rows = new Dictionary<string, int>();
            // The walk runs backward, so the lowest row wins when ids repeat; a null id counts as
            // empty.
            for (int r = ds.LoadedRows - 1; r >= 0; r--) rows[ds.IDStr[r] ?? string.Empty] = r;
            int[] data = new int[column.stringData.Length];
            // A miss leaves 0 from TryGetValue. With ids A and B at rows 1 and 2, "B" becomes 2
            // and "X" becomes 0.
            for (int r = 0; r < data.Length; r++) rows.TryGetValue(column.stringData[r] ?? string.Empty, out data[r]);
            column.integerData = data;
            column.stringData = null;
            // With the type bits cleared, Type, Field and NullValue fall to their default case and
            // treat the column as int.
            column.Type &= ~ColumnBase.ColumnType.mask_Type;
        }

        public void CreateParentChildModel()
        {
            for (int m = 0; m < LoadedMeasures; m++) Measures[m].CreateParentChildModel();
        }

        /// <summary>Rounds the decimal columns to Precision digits (none when Precision is negative)</summary>
        public void RoundDecimalMeasures()
        {
            if (Precision < 0) return;
            for (int i = 0; i < LoadedColumns; i++)
            {
                decimalType[] data = Columns[i].decimalData;
                if (data == null || !(Columns[i].Space is MeasureSpace)) continue;
                // Cells holding decimal.MinValue are skipped. The others are rounded half to even:
                // 2.345 at two digits gives 2.34.
                for (int r = 0; r < Columns[i].Space.LoadedRows; r++)
                    if (data[r].Value != decimal.MinValue) data[r].Value = Math.Round(data[r].Value, Precision);
            }
        }

        /// <summary>
        /// Hides the rows of each measure that its row filter, its disabled dimension members or its
        /// Filter/ExternalFilter expression exclude (EnabledRows).
        /// </summary>
        public void ApplyFilter()
        {
            // Every dimension is cleared before any is filtered, so no dimension filters against
            // another's stale state.
            for (int d = 0; d < LoadedDimensions; d++) Dimensions[d].ClearFiltering();
            for (int d = 0; d < LoadedDimensions; d++) Dimensions[d].FilterSpace();
            for (int m = 0; m < LoadedMeasures; m++)
            {
                MeasureSpace ms = Measures[m];
                // The measure's own row filter runs first, then the filter by disabled dimension
                // members, and the expression filter last, over what remains enabled.
                ms.FilterSpaceByRows();
                ms.FilterSpaceByDimensions();
                string filter = FilterCode(ms);
                // A filter set since Eval was compiled (the cube's condition filter) needs its Filter method.
                if (filter != null && filter != ms.filterApplied) CompileFormula();
                ms.filterApplied = filter;
                // The method name uses the measure's position, such as Filter0 or Filter1, just as
                // CompileFormula names it.
                MethodInfo method = filter == null || Eval == null ? null : Eval.GetType().GetMethod("Filter" + m);
                if (method == null) continue;
                // Rejected rows are swapped to the end of the enabled range, which then shrinks.
                // The i-- tests the row moved in: Index [4,7,9] with 7 rejected becomes [4,9,7]
                // with EnabledRows 2.
                for (int i = 0; i < ms.EnabledRows; i++)
                {
                    // The filter receives the physical row number from Index, not the position in
                    // the enabled range.
                    if ((bool)method.Invoke(Eval, new object[] { ms.Index[i] })) continue;
                    int keep = ms.Index[i];
                    ms.Index[i--] = ms.Index[--ms.EnabledRows];
                    ms.Index[ms.EnabledRows] = keep;
                }
            }
            // The members no enabled row reaches are disabled indirectly; the counts tell the dimension's own filter apart.
            for (int d = 0; d < LoadedDimensions; d++)
            {
                byte[] exists = null;
                for (int m = 0; m < LoadedMeasures; m++)
                    for (int c = 0; c < Measures[m].LoadedColumns; c++)
                    {
                        ColumnBase column = Measures[m].Columns[c];
                        // Only Int32 columns referencing this dimension hold member rows; every
                        // other column is ignored.
                        if (column.ReferenceSpace != Dimensions[d] || column.DataType != ColumnBase.ColumnType.type_Int32) continue;
                        if (exists == null) exists = new byte[Dimensions[d].LoadedRows];
                        // Marks each member that at least one enabled row of any measure refers
                        // to.
                        for (int i = 0; i < Measures[m].EnabledRows; i++) exists[column.integerData[Measures[m].Index[i]]] = 1;
                    }
                // A dimension that no measure column references is left as its own filter set it.
                if (exists != null) Dimensions[d].FilterDimensionByRows(exists);
            }
        }

        private string FilterCode(MeasureSpace ms)
        {
            string filter = ms.Filter;
            // The external predicate text is appended after the parenthesised own filter, and an
            // empty own filter becomes true: "x>1" turns into "(x>1)" followed by the predicate.
            if (ms.ExternalFilter != null)
                filter = "(" + (string.IsNullOrEmpty(filter) ? "true" : filter) + ")" + ms.ExternalFilter.CreatePredicate(this);
            // An empty result is null, so no Filter method is generated for the measure.
            return string.IsNullOrEmpty(filter) ? null : filter;
        }

        #endregion

        #region Formulas

        /// <summary>
        /// Builds the MathEval class of all formula columns (in dependency order), the filters and
        /// Code, compiles it and sets Eval (null when it does not compile; each error is reported
        /// through ExtendedCompilationError).
        /// </summary>
        public void CompileFormula()
        {
            // Cleared first, so a failed compile leaves no evaluator from an earlier compile
            // behind.
            Eval = null;
            List<int> order = CalculationOrder();
            StringBuilder code = new StringBuilder();
            code.AppendLine("using System; using System.Collections.Generic; using System.Linq; using CyraVex.Types.Time; using CyraVex.DataEngine;");
            code.Append("public class ").Append(EVAL_CLASS).AppendLine(" : MathEval {");
            // The generated constructor stores the data space in ts and sets NULL, PI and E, which
            // the formulas can then use as plain names.
            code.Append("public ").Append(EVAL_CLASS).AppendLine("(DataSpace dataSpace) { ts = dataSpace; NULL = doubleType.NULL_DOUBLE; PI = Math.PI; E = Math.E; }");
            // Generated line ranges of the formulas and of Code: (first line, column)
            List<KeyValuePair<int, ColumnBase>> ranges = new List<KeyValuePair<int, ColumnBase>>();
            // The 1-based generated line where Code starts, used to map compiler error lines back
            // into Code.
            int codeLine = Lines(code) + 1;
            code.AppendLine(Code ?? string.Empty);
            code.AppendLine("public override int CalculateAll() { int errors = 0; ts.CalculationCounter++;");
            // With DebugTrace, InitDebug gets the number of formulas, and Stop(k) follows each
            // F{k}.
            if (DebugTrace) code.Append("InitDebug(").Append(order.Count).AppendLine(");");
            code.AppendLine(InitialCalculationCode ?? string.Empty);
            foreach (int k in order)
            {
                // Each column method returns its count of failed rows; CalculateAll adds them up
                // and returns the total.
                code.Append("errors += F").Append(k).AppendLine("();");
                if (DebugTrace) code.Append("Stop(").Append(k).AppendLine(");");
            }
            code.AppendLine("return errors; }");
            foreach (int k in order)
            {
                ColumnBase column = Columns[k];
                MeasureSpace ms = (MeasureSpace)column.Space;
                // One method per formula column, named by its index in Columns: a formula column
                // at index 12 becomes F12.
                code.Append("private int F").Append(k).AppendLine("() { int errors = 0;");
                code.Append("MeasureSpace m = ts.Measures[").Append(ConvertNameToIndex(ms.Name)).AppendLine("];");
                // Only columns named in the expression, initial value or final block get a local
                // array.
                DeclareColumns(code, ms, column.Formula.Expression + column.Formula.InitialValue + column.Formula.FinalizeBlock);
                // tluser holds the result of the row. It starts as the type's empty value: NULL
                // for double, an empty decimalType, "" for text and 0 otherwise.
                code.Append(Type(column)).Append(" tluser = ").Append(NullValue(column)).AppendLine(";");
                // The initial value block runs once, before the row loop.
                code.AppendLine(Rows(column.Formula.InitialValue, ms, column) + ";");
                // Each row starts from the column's stored value, so a formula that never assigns
                // [Result] leaves the cell unchanged.
                code.AppendLine("for (int r = 0; r < m.LoadedRows; r++) { try { tluser = " + Data(column, "r") + ";");
                // Records the generated line where this expression starts, so a compiler error can
                // be given as a line within the formula.
                ranges.Add(new KeyValuePair<int, ColumnBase>(Lines(code) + 1, column));
                code.AppendLine(Rows(column.Formula.Expression, ms, column) + ";");
                code.Append(Data(column, "r")).AppendLine(" = tluser; }");
                // A failing row counts as an error. If OnCalculationError answers false, the loop
                // stops, but the final block still runs and CalculateAll goes on with the next
                // column.
                code.AppendLine("catch (Exception ex) { errors++; if (!ts.OnCalculationError(ts.Columns[" + k + "], r, ex.Message)) break; } }");
                code.AppendLine(Rows(column.Formula.FinalizeBlock, ms, column) + ";");
                code.AppendLine("return errors; }");
            }
            for (int m = 0; m < LoadedMeasures; m++)
            {
                string filter = FilterCode(Measures[m]);
                if (filter == null) continue;
                // Filter{m} takes a physical row and returns whether it stays enabled.
                code.Append("public bool Filter").Append(m).AppendLine("(int r) { MeasureSpace m = ts.Measures[" + m + "];");
                DeclareColumns(code, Measures[m], filter);
                // No column is passed, so [Result] is left untouched in a filter.
                code.AppendLine("return " + Rows(filter, Measures[m], null) + "; }");
            }
            code.AppendLine("}");

            CompilerParameters parameters = new CompilerParameters();
            // Without DebugerColumnName the assembly stays in memory. With it, debug information
            // and the temporary files are kept on disk.
            parameters.GenerateInMemory = DebugerColumnName == null;
            parameters.IncludeDebugInformation = DebugerColumnName != null;
            parameters.TempFiles.KeepFiles = DebugerColumnName != null;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Core.dll");
            // The generated class derives from MathEval of this assembly, so that assembly is
            // referenced by its location.
            parameters.ReferencedAssemblies.Add(typeof(DataSpace).Assembly.Location);
            CompilerResults results;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
                results = provider.CompileAssemblyFromSource(parameters, code.ToString());
            if (DebugerColumnName != null)
            {
                StringBuilder files = new StringBuilder();
                foreach (string file in results.TempFiles) files.Append(file).Append('\n');
                // From here on DebugerColumnName holds the file list and stays non-null, so later
                // compiles keep their files as well.
                DebugerColumnName = files.ToString();
            }
            if (results.Errors.HasErrors)
            {
                // Errors located before the first formula are charged to the first column in
                // order, or to null when there are no formulas.
                ColumnBase first = order.Count > 0 ? Columns[order[0]] : null;
                foreach (CompilerError error in results.Errors)
                {
                    if (error.IsWarning) continue;
                    int line = error.Line - codeLine + 1;
                    ColumnBase column = first;
                    foreach (KeyValuePair<int, ColumnBase> range in ranges)
                        if (error.Line >= range.Key) { column = range.Value; line = error.Line - range.Key + 1; }
                    if (ExtendedCompilationError != null) ExtendedCompilationError(this, column, line, error.ErrorNumber, error.ErrorText);
                }
                return;
            }
            // The generated constructor receives this data space as its only argument.
            Eval = (MathEval)Activator.CreateInstance(results.CompiledAssembly.GetType(EVAL_CLASS), this);
            Eval.CalculationOrder = order.ToArray();
        }

        /// <summary>Reports a formula failing on a row; true goes on with the next row</summary>
        public bool OnCalculationError(ColumnBase column, int row, string message)
        {
            // With no handler, every failing row is skipped and the calculation goes on.
            return CalculationError == null || CalculationError(column, row, message);
        }

        /// <summary>
        /// Puts a Debug(line, r, m) call before each statement of the expression, lines counted up
        /// from firstLine, so a debugger can stop there.
        /// </summary>
        public string InsertBreakLines(string expression, int firstLine)
        {
            StringBuilder result = new StringBuilder();
            // line numbers each statement in turn. depth counts parentheses, so the semicolons in
            // a for header do not start new statements.
            int line = firstLine, depth = 0;
            bool inString = false, start = true;
            foreach (char ch in expression)
            {
                // A statement starts at its first non-blank character, but a closing brace gets no
                // call: "a = 1; if (b) { c(); }" gets calls before a, before if and before c.
                if (start && !char.IsWhiteSpace(ch) && ch != '}')
                {
                    result.Append("Debug(").Append(line++).Append(", r, m); ");
                    start = false;
                }
                result.Append(ch);
                // Quotes switch string mode, so brackets, braces and semicolons inside a literal
                // are copied without being counted.
                if (ch == '"') inString = !inString;
                if (inString) continue;
                if (ch == '(') depth++;
                if (ch == ')') depth--;
                if (depth == 0 && (ch == ';' || ch == '{' || ch == '}')) start = true;
            }
            return result.ToString();
        }

        /// <summary>Formula columns, each after the formula columns it reads</summary>
        private List<int> CalculationOrder()
        {
            List<int> order = new List<int>();
            // Marks columns that are already placed or being visited.
            bool[] seen = new bool[LoadedColumns];
            for (int i = 0; i < LoadedColumns; i++) Visit(i, seen, order);
            return order;
        }

        private void Visit(int i, bool[] seen, List<int> order)
        {
            ColumnBase column = Columns[i];
            // Only measure columns with a formula are ordered. Other columns are neither marked
            // nor added.
            if (seen[i] || column.Formula == null || !(column.Space is MeasureSpace)) return;
            // With CompileSingleColumn set, every other formula is skipped, even one the chosen
            // column reads.
            if (CompileSingleColumn != null && column.Name != CompileSingleColumn) return;
            // The column is marked before its dependencies are visited, so a cycle ends instead of
            // recursing forever. If A reads B and B reads A, B is placed before A.
            seen[i] = true;
            // Only the expression is scanned; names that appear only in the initial value or the
            // final block do not affect the order.
            foreach (Match match in Regex.Matches(column.Formula.Expression ?? string.Empty, @"\[([^\[\]]+)\]"))
            {
                int j = ConvertNameToIndex(match.Groups[1].Value);
                // The name check drops indexes that belong to a measure or dimension of that name.
                if (j >= 0 && j < LoadedColumns && Columns[j].Name == match.Groups[1].Value) Visit(j, seen, order);
            }
            order.Add(i);
        }

        /// <summary>Local variables c{index} holding the data arrays of the space's columns the code names</summary>
        private void DeclareColumns(StringBuilder code, MeasureSpace ms, string text)
        {
            for (int i = 0; i < ms.LoadedColumns; i++)
            {
                ColumnBase c = ms.Columns[i];
                // The match is by the exact, case-sensitive bracketed name.
                if (text.IndexOf("[" + c.Name + "]", StringComparison.Ordinal) < 0) continue;
                // The local is named after the column's index in Columns, the same index Rows
                // substitutes, so column Qty at index 7 gives int[] c7 =
                // ts.Columns[7].integerData.
                code.Append(Type(c)).Append("[] c").Append(ConvertNameToIndex(c.Name)).Append(" = ts.Columns[")
                    .Append(ConvertNameToIndex(c.Name)).Append("].").Append(Field(c)).AppendLine(";");
            }
        }

        /// <summary>[Result] becomes tluser, [Name] of a column of the space its value on row r</summary>
        private string Rows(string text, MeasureSpace ms, ColumnBase column)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            // [Result] is replaced first, so it is never looked up as a column name.
            if (column != null) text = text.Replace("[Result]", "tluser");
            return Regex.Replace(text, @"\[([^\[\]]+)\]", match =>
            {
                int j = ConvertNameToIndex(match.Groups[1].Value);
                // Only columns of the same measure are substituted with their row value; any other
                // bracketed text stays as written.
                return j >= 0 && j < LoadedColumns && Columns[j].Space == ms && Columns[j].Name == match.Groups[1].Value
                    ? "c" + j + "[r]" : match.Value;
            });
        }

        private static string Type(ColumnBase c)
        {
            // Masks out the data type bits; any type not listed is generated as int.
            switch (c.Type & ColumnBase.ColumnType.mask_Type)
            {
                case ColumnBase.ColumnType.type_Double: return "doubleType";
                case ColumnBase.ColumnType.type_Decimal: return "decimalType";
                case ColumnBase.ColumnType.type_String: return "string";
                default: return "int";
            }
        }

        private static string Field(ColumnBase c)
        {
            switch (c.Type & ColumnBase.ColumnType.mask_Type)
            {
                case ColumnBase.ColumnType.type_Double: return "doubleData";
                case ColumnBase.ColumnType.type_Decimal: return "decimalData";
                case ColumnBase.ColumnType.type_String: return "stringData";
                default: return "integerData";
            }
        }

        private static string NullValue(ColumnBase c)
        {
            switch (c.Type & ColumnBase.ColumnType.mask_Type)
            {
                case ColumnBase.ColumnType.type_Double: return "NULL";
                case ColumnBase.ColumnType.type_Decimal: return "new decimalType()";
                case ColumnBase.ColumnType.type_String: return "string.Empty";
                default: return "0";
            }
        }

        private string Data(ColumnBase c, string row)
        {
            // This reads the live array through ts.Columns on every use, instead of going through
            // a cached local.
            return "ts.Columns[" + ConvertNameToIndex(c.Name) + "]." + Field(c) + "[" + row + "]";
        }

        private static int Lines(StringBuilder code)
        {
            int n = 0;
            // Counts '\n' characters. AppendLine ends each line with Environment.NewLine, which
            // ends in '\n', so the count is the number of finished lines.
            for (int i = 0; i < code.Length; i++) if (code[i] == '\n') n++;
            return n;
        }

        #endregion

        #region Scheme and data

        public bool LoadScheme(byte[] scheme)
        {
            using (XmlTextReader xml = new XmlTextReader(new MemoryStream(scheme)))
                return LoadScheme(xml);
        }

        /// <summary>
        /// Reads the scheme written by SaveScheme: dimension and measure spaces with their columns,
        /// dictionaries, descriptions and versions; then links the references and compiles the
        /// formulas. A null reader keeps the spaces already added. False when it cannot be read.
        /// </summary>
        public bool LoadScheme(XmlReader xml)
        {
            try
            {
                // The space element read last. Every following column element is added to it, so a
                // column that comes before any space throws and fails the load.
                ColumnSpace space = null;
                while (xml != null && xml.Read())
                {
                    if (xml.NodeType != XmlNodeType.Element) continue;
                    switch (xml.Name)
                    {
                        case XML_ROOT:
                            Code = xml.GetAttribute(XML_CODE);
                            InitialCalculationCode = xml.GetAttribute(XML_INITCODE);
                            // int.Parse throws on text that is not a number, and the catch below
                            // then marks a scheme loading error.
                            if (xml.GetAttribute(XML_PRECISION) != null) Precision = int.Parse(xml.GetAttribute(XML_PRECISION));
                            break;
                        case "DimensionSpace":
                            DimensionSpace dimension = new DimensionSpace(xml);
                            AddDimension(dimension);
                            space = dimension;
                            // An empty element has no child columns, so its structure is allocated
                            // at once; the other dimensions wait until after the loop.
                            if (xml.IsEmptyElement) dimension.ReallocateStructure();
                            break;
                        case "MeasureSpace":
                            MeasureSpace measure = new MeasureSpace(xml);
                            AddMeasure(measure);
                            space = measure;
                            break;
                        case ColumnBase.COLUMN_ITEM:
                            ColumnBase column = new ColumnBase(xml);
                            AddColumn(space, column);
                            break;
                        case MultiDictionary.XML_DICTIONARY_ENTRY:
                            Dictionaries.Add(new MultiDictionary(xml));
                            break;
                        case MultiDescription.XML_TOKEN_DESCRIPTION:
                            Descriptions.ReadXml(xml);
                            break;
                        case VersionDescriptor.XML_TOKEN_VERSION:
                            Versions.Add(new VersionDescriptor(xml));
                            break;
                    }
                }
                // Dimensions still without an ID after all their columns were read get their
                // structure here.
                for (int d = 0; d < LoadedDimensions; d++)
                    if (Dimensions[d].ID == null) Dimensions[d].ReallocateStructure();
                // References must be resolved before the next step, which picks the dimension
                // columns by their ReferenceSpace.
                ResolveReferences();
                for (int m = 0; m < LoadedMeasures; m++)
                {
                    MeasureSpace ms = Measures[m];
                    int k = 0;
                    // Moves each dimension column into slot k, keeping their order: [v, d1, w, d2]
                    // becomes [d1, v, w, d2], then [d1, d2, w, v], with DimensionCount 2.
                    for (int i = 0; i < ms.LoadedColumns; i++)
                    {
                        ColumnBase c = ms.Columns[i];
                        if ((c.Type & ColumnBase.ColumnType.dimensionFlag) == 0 || !(c.ReferenceSpace is DimensionSpace)) continue;
                        ms.Columns[i] = ms.Columns[k];
                        ms.Columns[k++] = c;
                    }
                    // Every column read from the scheme counts as saved.
                    ms.CoreLoadedColumns = ms.LoadedColumns;
                    ms.DimensionCount = k;
                    ms.AssignDimensions();
                }
                // Runs after all spaces exist, so dictionaries read anywhere in the scheme reach
                // their columns.
                ConnectDictionaryToColumns(Dictionaries);
                // A compile error does not fail the load: it leaves Eval null and the method still
                // returns true.
                CompileFormula();
                return true;
            }
            catch (Exception ex)
            {
                DataSpaceOrigin |= DataSpaceOriginEnum.SchemeLoadingError;
                if (ExtendedCompilationError != null) ExtendedCompilationError(this, null, 0, string.Empty, ex.Message);
                return false;
            }
        }

        /// <summary>Ref names become spaces; the dimension columns of a measure lead it</summary>
        private void ResolveReferences()
        {
            for (int i = 0; i < LoadedColumns; i++)
            {
                ColumnBase c = Columns[i];
                // Columns with no reference name, or already linked (such as active columns with
                // their own dimension), are skipped.
                if (c.ReferenceName == null || c.ReferenceSpace != null) continue;
                int j = ConvertNameToIndex(c.ReferenceName);
                if (j < 0) continue;
                // The name map keeps one index per name, so the index is tried as a dimension
                // first and as a measure second, each confirmed by its name.
                if (j < LoadedDimensions && Dimensions[j].Name == c.ReferenceName)
                {
                    c.ReferenceSpace = Dimensions[j];
                    c.Type |= ColumnBase.ColumnType.reference_Dimension;
                }
                else if (j < LoadedMeasures && Measures[j].Name == c.ReferenceName)
                {
                    c.ReferenceSpace = Measures[j];
                    c.Type |= ColumnBase.ColumnType.reference_Measure;
                }
            }
        }

        public void SaveScheme(XmlWriter xml)
        {
            xml.WriteStartElement(XML_ROOT);
            // Empty code, empty initial code and a negative precision are not written. When
            // loading, Code then stays null and Precision keeps its current value.
            if (!string.IsNullOrEmpty(Code)) xml.WriteAttributeString(XML_CODE, Code);
            if (!string.IsNullOrEmpty(InitialCalculationCode)) xml.WriteAttributeString(XML_INITCODE, InitialCalculationCode);
            if (Precision >= 0) xml.WriteAttributeString(XML_PRECISION, Precision.ToString());
            // Dimensions come before measures, in the order Deserialize reads the rows.
            for (int d = 0; d < LoadedDimensions; d++) Dimensions[d].SaveScheme(xml);
            for (int m = 0; m < LoadedMeasures; m++) Measures[m].SaveScheme(xml);
            xml.WriteStartElement(XML_DICTIONARIES);
            foreach (MultiDictionary d in Dictionaries) d.Serialize(xml);
            xml.WriteFullEndElement();
            Descriptions.WriteXml(xml);
            Versions.WriteXml(xml);
            xml.WriteFullEndElement();
        }

        /// <summary>Scheme (length-prefixed XML) and then the rows of every space</summary>
        public void Serialize(Stream stream)
        {
            // The scheme is written to memory first, so its byte length can be written in front of
            // it.
            MemoryStream scheme = new MemoryStream();
            XmlTextWriter xml = new XmlTextWriter(scheme, Encoding.UTF8);
            SaveScheme(xml);
            xml.Flush();
            // The writer is flushed but not disposed, so the caller's stream stays open.
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((int)scheme.Length);
            // GetBuffer may be longer than the data, so only Length bytes are written.
            writer.Write(scheme.GetBuffer(), 0, (int)scheme.Length);
            for (int d = 0; d < LoadedDimensions; d++) Dimensions[d].Serialize(writer);
            for (int m = 0; m < LoadedMeasures; m++) Measures[m].Serialize(writer);
            writer.Flush();
        }

        /// <summary>Reads what Serialize wrote into this (empty) data space</summary>
        public void Deserialize(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            // The length prefix tells ReadBytes how many bytes the scheme takes. A failed scheme
            // throws before any rows are read.
            if (!LoadScheme(reader.ReadBytes(reader.ReadInt32()))) throw new InvalidDataException("DataSpace scheme");
            // Rows are read in the same order Serialize wrote them: dimensions first, then
            // measures.
            for (int d = 0; d < LoadedDimensions; d++) Dimensions[d].Deserialize(reader);
            for (int m = 0; m < LoadedMeasures; m++)
            {
                Measures[m].Deserialize(reader);
                // Columns beyond the saved ones get arrays sized to the loaded row count.
                for (int i = Measures[m].CoreLoadedColumns; i < Measures[m].LoadedColumns; i++) Measures[m].Columns[i].Realloc(Measures[m].LoadedRows);
                Measures[m].AssignDimensions();
            }
            // The formulas are recalculated before filtering, so Filter methods that read formula
            // columns see the new values.
            if (Eval != null) Eval.CalculateAll();
            ApplyFilter();
        }

        /// <summary>A data space read from a stream of Serialize, or of a scheme alone when schemeOnly</summary>
        public static DataSpace CreateDataSpace(Stream stream, bool schemeOnly)
        {
            DataSpace dataSpace = new DataSpace();
            // With schemeOnly the stream holds plain XML, not the length-prefixed form that
            // Deserialize reads.
            if (schemeOnly) dataSpace.LoadScheme(new XmlTextReader(stream));
            else dataSpace.Deserialize(stream);
            return dataSpace;
        }

        /// <summary>Clears the rows of every measure</summary>
        public void Reset()
        {
            for (int m = 0; m < LoadedMeasures; m++) Measures[m].Reset();
            DataChangedByUser = false;
        }

        public void Dispose()
        {
            // Afterwards the arrays are empty and the counts zero, so loops over the Loaded counts
            // do nothing.
            Eval = null;
            values.Clear();
            names.Clear();
            Columns = new ColumnBase[0];
            Measures = new MeasureSpace[0];
            Dimensions = new DimensionSpace[0];
            LoadedColumns = LoadedMeasures = LoadedDimensions = 0;
        }

        #endregion
    }
}
