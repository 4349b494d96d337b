/*
 * Compiles user formulas inside a throwaway data space, placing a fixed prelude of stub type
 * declarations before the user's code so that compile errors can be reported per formula. The
 * static constructor builds the prelude text once and records its line count. The instance
 * constructor registers the known variables, one measure and a placeholder column. Each compile
 * method puts the prelude in front of its code and attaches ExtendedErrorHandler only around
 * CompileFormula. It returns the shared messages list, which is cleared at the start of every
 * call, so a later call empties the list an earlier caller received.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyraVex.DataEngine;
using CyraVex.Designer.Editor;
using CyraVex.Types.Data;

namespace CyraVex.Controls.ExpressionEditor
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    // CompilationDataSpace is used for compiling sample formulas/conditions
    // during formula design.
    public class CompilationDataSpace : DataSpace
    {
        /// <summary>
        /// Variable names mapped to their types and handed to FormulaStat.Convert; when a name
        /// repeats, the first occurrence's type is kept.
        /// </summary>
        private Dictionary<string, DbType> fieldNames;
        /// <summary>
        /// The backing field chooses the wrapper's declared type and initial value in
        /// Compile(string, string).
        /// </summary>
        private EditorContext.DataType returnType; public EditorContext.DataType ReturnType { get { return returnType; } set { returnType = value; } }
        /// <summary>
        /// Text of the placeholder column made in the constructor; the batch Compile appends a
        /// running number to it for each formula column.
        /// </summary>
        private const string ART_FORMULA_COLUMN_NAME = "art_formula_2021xyz";

        /// <summary>
        /// Stub declarations placed before every compiled code, so formulas that refer to
        /// requestId, DecisionEngine.DiagItem or Node.ComputationalUnit.Diagnostics compile.
        /// </summary>
        private const string DECISION_ENGINE_TYPES_DECLARATION =
            @"
            string requestId;

            class DecisionEngine
            {
	            public class DiagItem
	            {
		            public string Name;
		            public int Type;
		            public string Message;
		            public List<DiagItem> Items;
	            }
            }
            class Node
            {
	            public class ComputationalUnit
	            {
		            public static DecisionEngine.DiagItem Diagnostics;
	            }
            }
";

        /// <summary>
        /// Format string whose {0} becomes an index; the braces are doubled so String.Format emits
        /// literal braces, giving objN.Node.ComputationalUnit.DataContainer.Measures for each N.
        /// </summary>
        private const string DECISION_ENGINE_OBJ_DECLARATION_FMT =
        @"
            class obj{0}
            {{
	            public class Node
	            {{
		            public class ComputationalUnit
		            {{
			            public class DataContainer
			            {{
				            public static List<CyraVex.DataEngine.MeasureSpace> Measures;
			            }}
		            }}
	            }}
            }}        
";

        /// <summary>
        /// The complete prelude, built once; ShowCodeEditor also passes it to CodeEditor.
        /// </summary>
        internal static string DataSpaceInternalTypes;
        /// <summary>
        /// Number of '\n'-separated segments in the prelude (newline count plus one), used to
        /// rebase error line numbers.
        /// </summary>
        internal static int DataSpaceInternalTypesLineCount;

        /// <summary>
        /// Appends fifty object declarations, obj1 through obj50, after the type stubs.
        /// </summary>
        static CompilationDataSpace()
        {
            var sb = new StringBuilder(DECISION_ENGINE_TYPES_DECLARATION);

            for (int i = 1; i <= 50; i++)
            {
                sb.AppendFormat(DECISION_ENGINE_OBJ_DECLARATION_FMT, i);
            }

            DataSpaceInternalTypes = sb.ToString();
            DataSpaceInternalTypesLineCount = DataSpaceInternalTypes.Split('\n').Length;
        }

        /// <summary>
        /// Identifies a formula by model, space and field ids and carries its text, expected type
        /// and any compile error. Only the three ids pass through Serialize and the string
        /// constructor, so infos built from errors have ids but no text or type.
        /// </summary>
        public class FormulaInfo
        {
            internal FormulaInfo()
            {
            }

            public FormulaInfo(int modelId, string formulaText, EditorContext.DataType returnType)
            {
                ModelId = modelId;
                FormulaText = formulaText;
                ReturnType = returnType;
            }

            public FormulaInfo(int modelId, int spaceId, int fieldId, string formulaText, EditorContext.DataType returnType)
                : this(modelId, formulaText, returnType)
            {
                SpaceId = spaceId;
                FieldId = fieldId;
            }

            /// <summary>
            /// Sentinel for an id that was not supplied.
            /// </summary>
            public const int NO_ID = -1;

            public int ModelId = NO_ID;
            public int SpaceId = NO_ID;
            public int FieldId = NO_ID;

            public string FormulaText;
            public EditorContext.DataType ReturnType;

            public int ErrorLine;
            public string ErrorMessage;

            private const char SEPARATOR = ';';

            /// <summary>
            /// Parses the "ModelId;SpaceId;FieldId" form, e.g. "7;3;12" gives 7, 3 and 12. Missing
            /// trailing parts keep NO_ID, null leaves all three at NO_ID, and a non-numeric part
            /// makes Int32.Parse throw FormatException.
            /// </summary>
            public FormulaInfo(string formulaInfo)
            {
                if (formulaInfo == null)
                    return;

                var ids = formulaInfo.Split(SEPARATOR);
                if (ids.Length > 0)
                    ModelId = Int32.Parse(ids[0]);
                if (ids.Length > 1)
                    SpaceId = Int32.Parse(ids[1]);
                if (ids.Length > 2)
                    FieldId = Int32.Parse(ids[2]);
            }

            /// <summary>
            /// For example, ModelId 7 with no space or field id serializes as "7;-1;-1".
            /// </summary>
            public string Serialize()
            {
                var result = new StringBuilder();
                result.Append(ModelId).Append(SEPARATOR).Append(SpaceId).Append(SEPARATOR).Append(FieldId);

                return result.ToString();
            }
        }

        /// <summary>
        /// Filled by ExtendedErrorHandler while CompileFormula runs.
        /// </summary>
        private List<FormulaInfo> messages = new List<FormulaInfo>();

        public CompilationDataSpace(List<NameIdStrDbType> variables, EditorContext.DataType returnType)
        {
            fieldNames = new Dictionary<string, DbType>();
            foreach (var variable in variables)
            {
                if (!fieldNames.ContainsKey(variable.Name))
                    fieldNames.Add(variable.Name, variable.Type);
            }

            // AddColumn always attaches columns to Measures[0], so this measure has to exist
            // before any column is added.
            MeasureSpace mSpace = new MeasureSpace(16) { Name = "M1", Text = "Compilation" };
            base.AddMeasure(mSpace);

            ColumnBase art_formula = AddColumn(ART_FORMULA_COLUMN_NAME, ColumnBase.ColumnType.type_Double);
            art_formula.Formula = new FormulaDescriptor() { Expression = "" };
        }

        /// <summary>
        /// Wraps a single formula in a method. Every "this" becomes the result variable, so
        /// assigning to it sets the returned value.
        /// </summary>
        public List<FormulaInfo> Compile(string formulaText, string externalCode)
        {
            string returnType;
            string returnVarValue;

            GetValueType(this.returnType, out returnType, out returnVarValue);

            formulaText = formulaText.Replace("this", "edzogerekUx");
            formulaText = FormulaStat.Convert(formulaText, fieldNames);

            // For a Double return type the code is "doubleType edzogerekWm() { doubleType
            // edzogerekUx=1.0; <formula>; \r\n return edzogerekUx;}".
            string code = String.Format(
                "{0} edzogerekWm() {{ {0} {1}={2}; {3}; \r\n return {1};}}", returnType, "edzogerekUx", returnVarValue, formulaText);

            // Prelude, external code and wrapper are joined with no separators, so the line
            // offsets below depend on this exact order.
            Code = CompilationDataSpace.DataSpaceInternalTypes + externalCode + code;

            messages.Clear();
            ExtendedCompilationError += ExtendedErrorHandler;
            CompileFormula();
            ExtendedCompilationError -= ExtendedErrorHandler;

            int allLines = CompilationDataSpace.DataSpaceInternalTypesLineCount + 1;
            if (!String.IsNullOrEmpty(externalCode))
                allLines += externalCode.Split('\n').Length;

            foreach (var f in messages)
                f.ErrorLine -= allLines;

            return messages;
        }

        /// <summary>
        /// Compiles arbitrary code after the prelude; error lines are shifted back by the prelude
        /// segment count plus two.
        /// </summary>
        public List<FormulaInfo> CompileCode(string code)
        {
            Code = CompilationDataSpace.DataSpaceInternalTypes + code;

            messages.Clear();
            ExtendedCompilationError += ExtendedErrorHandler;
            CompileFormula();
            ExtendedCompilationError -= ExtendedErrorHandler;

            foreach (var f in messages)
                f.ErrorLine -= (CompilationDataSpace.DataSpaceInternalTypesLineCount + 1) + 1;

            return messages;
        }

        /// <summary>
        /// Opens a modal editor; returns the edited text on OK, otherwise the code it was given.
        /// </summary>
        public string ShowCodeEditor(string code)
        {
            using (CodeEditor format = new CodeEditor(code, CompilationDataSpace.DataSpaceInternalTypes))
            {
                if (format.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return format.Formula;
            }

            return code;
        }

        /// <summary>
        /// Maps an editor type to a declared type name and an initial literal: Double becomes
        /// "doubleType" with 1.0, and any type not listed becomes object with null.
        /// </summary>
        private static void GetValueType(EditorContext.DataType dataType, out string varType, out string varValue)
        {
            switch (dataType)
            {
                case EditorContext.DataType.String:
                    varType = "string";
                    varValue = "\"string\"";
                    break;

                case EditorContext.DataType.Double:
                    varType = "doubleType";
                    varValue = "1.0";
                    break;

                case EditorContext.DataType.Boolean:
                    varType = "bool";
                    varValue = "true";
                    break;

                default:
                    varType = "object";
                    varValue = "null";
                    break;
            }
        }

        /// <summary>
        /// Batch compile: each formula gets its own column. Columns are never removed, so they
        /// accumulate across calls on the same instance.
        /// </summary>
        public List<FormulaInfo> Compile(List<FormulaInfo> formulas, string extensionCode)
        {
            int n = 0;
            foreach (var fi in formulas)
            {
                string formulaText = fi.FormulaText;
                string returnType;
                string returnVarValue;

                GetValueType(fi.ReturnType, out returnType, out returnVarValue);

                // Rewrites "return" as an assignment, so "return x" becomes "edzogerekMj= x",
                // because the formula is a column expression and not a method body.
                formulaText = formulaText.Replace("this", "edzogerekMj").Replace("return", "edzogerekMj=");
                formulaText = FormulaStat.Convert(formulaText, fieldNames);

                // The first column of this call gets the suffix 1, the second 2, and so on.
                ColumnBase formulaColumn = AddColumn(ART_FORMULA_COLUMN_NAME + (++n).ToString(), ConvertType(fi.ReturnType));
                formulaColumn.Formula = new FormulaDescriptor()
                {
                    Expression = String.Format(
                        "{0} {1}={2}; {3};", "object", "edzogerekMj", returnVarValue, formulaText)
                };

                // The serialized ids let ExtendedErrorHandler tell which formula an error came
                // from.
                formulaColumn.CoreText = fi.Serialize();
            }

            // Only the prelude and extension code go into Code here, because the formula text
            // lives in the column expressions; error lines are not rebased in this overload.
            Code = CompilationDataSpace.DataSpaceInternalTypes + extensionCode;

            messages.Clear();
            ExtendedCompilationError += ExtendedErrorHandler;
            CompileFormula();
            ExtendedCompilationError -= ExtendedErrorHandler;

            return messages;
        }

        /// <summary>
        /// Records each error with the ids parsed from the failing column's CoreText and the line
        /// number exactly as reported.
        /// </summary>
        private void ExtendedErrorHandler(object sender, ColumnBase column, int line, string errorNumber, string message)
        {
            FormulaInfo info = new FormulaInfo(column.CoreText);
            info.ErrorLine = line;
            info.ErrorMessage = message;

            messages.Add(info);
        }

        private ColumnBase AddColumn(string name, ColumnBase.ColumnType columnType)
        {
            // The internal name is "C" plus the current LoadedColumns count (e.g. "C3" when three
            // columns are loaded); the descriptive name goes into Text.
            string colName = "C" + this.LoadedColumns.ToString();
            ColumnBase col = new ColumnBase(columnType) { Name = colName, Text = name };
            base.AddColumn(Measures[0], col);

            return col;
        }

        /// <summary>
        /// Boolean shares the double column type; every other type maps to a string column.
        /// </summary>
        private static ColumnBase.ColumnType ConvertType(EditorContext.DataType type)
        {
            switch (type)
            {
                case EditorContext.DataType.Double:
                case EditorContext.DataType.Boolean:
                    return ColumnBase.ColumnType.type_Double;

                default:
                    return ColumnBase.ColumnType.type_String;
            }
        }
    }
}
