/*
 * Supplies the statement set and expression settings for the SQL syntax, written for T-SQL, as
 * instance field initializers of EditorContext. InitSql copies the settings into their properties
 * and adds the operators, comparators and functions to their collections, while SetDefaultVariable
 * adds the variables. Where both syntaxes define a statement the Ids match, so GetStatement finds,
 * for example, CES under either one. InitSql leaves sorting on for operators and comparators, so
 * unlike C# they are listed per data type by localized name, and GetDefaultOperator and
 * GetDefaultComparator return the first entry after that sort, not the first one declared here.
 */
using System;
using System.Reflection;
using CyraVex.Resources;

namespace CyraVex.Designer.Editor
{
	public partial class EditorContext
	{
		/// <summary>
		/// Copied into ReturnType by InitSql, so statements the editor creates for SQL return
		/// Boolean unless a caller changes the property.
		/// </summary>
		private DataType SQL_RETURN_TYPE = DataType.Boolean;
		/// <summary>
		/// The Sql branch of SetDefaultVariable builds no return variable, so this value is only
		/// copied into ReturnVariable.
		/// </summary>
		private string SQL_RETURN_VARIABLE = string.Empty;
		/// <summary>
		/// This and the line end below are copied into ResultEqualSign and ResultLineEnd by
		/// InitSql.
		/// </summary>
		private string SQL_RESULT_EQUAL_SIGN = string.Empty;
		private string SQL_RESULT_LINE_END = string.Empty;

		#region OperatorStatements
		/// <summary>
		/// String addition uses + as T-SQL does, and sharing the Id with the C# statement lets an
		/// Id stored under one syntax be found under the other.
		/// </summary>
		private OperatorStatement SQL_OAS = new OperatorStatement( "OAS", "+", "Operator.Addition.String.Name", "Operator.Addition.String.Description", DataType.String );
		#region Math

		private OperatorStatement SQL_OAD = new OperatorStatement( "OAD", "+", "Operator.Addition.Double.Name", "Operator.Addition.Double.Description", DataType.Double );
		private OperatorStatement SQL_OSD = new OperatorStatement( "OSD", "-", "Operator.Subtraction.Double.Name", "Operator.Subtraction.Double.Description", DataType.Double );
		private OperatorStatement SQL_OMD = new OperatorStatement( "OMD", "*", "Operator.Multiplication.Double.Name", "Operator.Multiplication.Double.Description", DataType.Double );
		private OperatorStatement SQL_ODD = new OperatorStatement( "ODD", "/", "Operator.Division.Double.Name", "Operator.Division.Double.Description", DataType.Double );
		#endregion

		#region Boolean
		/// <summary>
		/// The Boolean operators are the SQL keywords AND and OR instead of &amp;&amp; and ||.
		/// </summary>
		private OperatorStatement SQL_OAB = new OperatorStatement( "OAB", "AND", "Operator.And.Boolean.Name", "Operator.And.Boolean.Description", DataType.Boolean );
		private OperatorStatement SQL_OOB = new OperatorStatement( "OOB", "OR", "Operator.Or.Boolean.Name", "Operator.Or.Boolean.Description", DataType.Boolean );
		#endregion
		#endregion

		#region Comparators
		#region String
		/// <summary>
		/// SQL uses = and &lt;&gt; where C# uses == and !=.
		/// </summary>
		private ComparatorStatement SQL_CES = new ComparatorStatement( "CES", "=", "Comparator.Equal.String.Name", "Comparator.Equal.String.Description", DataType.String );
		private ComparatorStatement SQL_CNES = new ComparatorStatement( "CNES", "<>", "Comparator.NotEqual.String.Name", "Comparator.NotEqual.String.Description", DataType.String );
		/// <summary>
		/// The string ordering comparators, CSS through CGES, have no entry among the C#
		/// comparators, so these Ids are found only while the SQL syntax is active.
		/// </summary>
		private ComparatorStatement SQL_CSS = new ComparatorStatement( "CSS", "<", "Comparator.Smaller.String.Name", "Comparator.Smaller.String.Description", DataType.String );
		private ComparatorStatement SQL_CSES = new ComparatorStatement( "CSES", "<=", "Comparator.SmallerEqual.String.Name", "Comparator.SmallerEqual.String.Description", DataType.String );
		private ComparatorStatement SQL_CGS = new ComparatorStatement( "CGS", ">", "Comparator.Greater.String.Name", "Comparator.Greater.String.Description", DataType.String );
		private ComparatorStatement SQL_CGES = new ComparatorStatement( "CGES", ">=", "Comparator.GreaterEqual.String.Name", "Comparator.GreaterEqual.String.Description", DataType.String );
		#endregion

		#region Math
		private ComparatorStatement SQL_CED = new ComparatorStatement( "CED", "=", "Comparator.Equal.Double.Name", "Comparator.Equal.Double.Description", DataType.Double );
		private ComparatorStatement SQL_CNED = new ComparatorStatement( "CNED", "<>", "Comparator.NotEqual.Double.Name", "Comparator.NotEqual.Double.Description", DataType.Double );
		private ComparatorStatement SQL_CSD = new ComparatorStatement( "CSD", "<", "Comparator.Smaller.Double.Name", "Comparator.Smaller.Double.Description", DataType.Double );
		private ComparatorStatement SQL_CSED = new ComparatorStatement( "CSED", "<=", "Comparator.SmallerEqual.Double.Name", "Comparator.SmallerEqual.Double.Description", DataType.Double );
		private ComparatorStatement SQL_CGD = new ComparatorStatement( "CGD", ">", "Comparator.Greater.Double.Name", "Comparator.Greater.Double.Description", DataType.Double );
		private ComparatorStatement SQL_CGED = new ComparatorStatement( "CGED", ">=", "Comparator.GreaterEqual.Double.Name", "Comparator.GreaterEqual.Double.Description", DataType.Double );
		#endregion
		#endregion

		#region Functions
		#region String
		/// <summary>
		/// T-SQL SUBSTRING counts from 1, so unlike the C# template the start goes in unchanged.
		/// Both numeric arguments are converted to INT, which drops any fraction: CONVERT(INT, 2.7)
		/// gives 2.
		/// </summary>
		private FunctionStatement SQL_FSS = new FunctionStatement(
			"FSS",
			"( SUBSTRING( ({0}), CONVERT(INT,({1})), CONVERT(INT,({2})) ) )",
			"Function.Substring.String.Name",
			"Function.Substring.String.Text",
			"Function.Substring.String.Description",
			new FunctionArgument[] {
				new FunctionArgument( Type.Constant, DataType.String, "Function.Substring.String.Arg1" ),
				new FunctionArgument( Type.Constant, DataType.Double, "Function.Substring.String.Arg2" ),
				new FunctionArgument( Type.Constant, DataType.Double, "Function.Substring.String.Arg3" )  },
			DataType.String
		);
		private FunctionStatement SQL_FDTSS = new FunctionStatement( "FDTSS", "( CONVERT( NVARCHAR, ({0}) ) )", "Function.DoubleToString.String.Name", "Function.DoubleToString.String.Text", "Function.DoubleToString.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.DoubleToString.String.Arg1" ) }, DataType.String );
		private FunctionStatement SQL_FTLCS = new FunctionStatement( "FTLCS", "( LOWER( ({0}) ) )", "Function.ToLowerCase.String.Name", "Function.ToLowerCase.String.Text", "Function.ToLowerCase.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.ToLowerCase.String.Arg1" ) }, DataType.String );
		private FunctionStatement SQL_FTUCS = new FunctionStatement( "FTUCS", "( UPPER( ({0}) ) )", "Function.ToUpperCase.String.Name", "Function.ToUpperCase.String.Text", "Function.ToUpperCase.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.ToUpperCase.String.Arg1" ) }, DataType.String );
		/// <summary>
		/// Trims both ends by nesting RTRIM inside LTRIM.
		/// </summary>
		private FunctionStatement SQL_FTRIMS = new FunctionStatement( "FTRIMS", "( LTRIM( RTRIM ( ({0}) ) ) )", "Function.Trim.String.Name", "Function.Trim.String.Text", "Function.Trim.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.Trim.String.Arg1" ) }, DataType.String ); 
		#endregion

		#region Math
		/// <summary>
		/// CONVERT to FLOAT raises a conversion error at run time when the text is not numeric.
		/// </summary>
		private FunctionStatement SQL_FSTDD = new FunctionStatement( "FSTDD", "( CONVERT( FLOAT, ({0}) ) )", "Function.StringToDouble.Double.Name", "Function.StringToDouble.Double.Text", "Function.StringToDouble.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.StringToDouble.Double.Arg1" ) }, DataType.Double );
		private FunctionStatement SQL_FABSD = new FunctionStatement( "FABSD", "( ABS( ({0}) ) )", "Function.Abs.Double.Name", "Function.Abs.Double.Text", "Function.Abs.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Abs.Double.Arg1" ) }, DataType.Double );
		/// <summary>
		/// ROUND with 0 as its second argument rounds to whole numbers.
		/// </summary>
		private FunctionStatement SQL_FRNDD = new FunctionStatement( "FRNDD", "(  ROUND( ({0}), 0 ) )", "Function.Round.Double.Name", "Function.Round.Double.Text", "Function.Round.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Round.Double.Arg1" ) }, DataType.Double );
		/// <summary>
		/// LEN returns a number, so this is a Double function, and it does not count trailing
		/// spaces.
		/// </summary>
		private FunctionStatement SQL_FLEND = new FunctionStatement( "FLEND", "( LEN( ({0}) ) )", "Function.Length.String.Name", "Function.Length.String.Text", "Function.Length.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.Length.String.Arg1" ) }, DataType.Double ); 
		#endregion

		#region Boolean
		/// <summary>
		/// The comparison functions place the comparator code from {1} between the two operands
		/// without casts: with a, = and b the result is ( ( (a) = (b) ) ).
		/// </summary>
		private FunctionStatement SQL_FCSB = new FunctionStatement( "FCSB", "( ( ({0}) {1} ({2}) ) )", "Function.ConditionString.Boolean.Name", "Function.ConditionString.Boolean.Text", "Function.ConditionString.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.ConditionString.Boolean.Arg1" ), new FunctionArgument( Type.Comparator, DataType.String, "Function.ConditionString.Boolean.Arg2" ), new FunctionArgument( Type.Constant, DataType.String, "Function.ConditionString.Boolean.Arg3" ) }, DataType.Boolean );
		private FunctionStatement SQL_FCDB = new FunctionStatement( "FCDB", "( ( ({0}) {1} ({2}) ) )", "Function.ConditionDouble.Boolean.Name", "Function.ConditionDouble.Boolean.Text", "Function.ConditionDouble.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.ConditionDouble.Boolean.Arg1" ), new FunctionArgument( Type.Comparator, DataType.Double, "Function.ConditionDouble.Boolean.Arg2" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.ConditionDouble.Boolean.Arg3" ) }, DataType.Boolean );
		/// <summary>
		/// The null tests take one argument and return Boolean; the Double and String pairs emit
		/// the same code and differ only in the data type of their argument.
		/// </summary>
		private FunctionStatement SQL_FNDB = new FunctionStatement( "FNDB", "( ({0}) IS NULL )", "Function.NullDouble.Boolean.Name", "Function.NullDouble.Boolean.Text", "Function.NullDouble.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.NullDouble.Boolean.Arg1" ) }, DataType.Boolean );
		private FunctionStatement SQL_FNNDB = new FunctionStatement( "FNNDB", "( ({0}) IS NOT NULL )", "Function.NotNullDouble.Boolean.Name", "Function.NotNullDouble.Boolean.Text", "Function.NotNullDouble.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.NotNullDouble.Boolean.Arg1" ) }, DataType.Boolean );
		private FunctionStatement SQL_FNSB = new FunctionStatement( "FNSB", "( ({0}) IS NULL )", "Function.NullString.Boolean.Name", "Function.NullString.Boolean.Text", "Function.NullString.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.NullString.Boolean.Arg1" ) }, DataType.Boolean );
		private FunctionStatement SQL_FNNSB = new FunctionStatement( "FNNSB", "( ({0}) IS NOT NULL )", "Function.NotNullString.Boolean.Name", "Function.NotNullString.Boolean.Text", "Function.NotNullString.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.NotNullString.Boolean.Arg1" ) }, DataType.Boolean ); 
		#endregion
		#endregion

		#region Variables
		/// <summary>
		/// Variable name, text and description are resolved once, at construction.
		/// CreateEmptyStatement returns this empty literal for String.
		/// </summary>
		private VariableStatement SQL_VSE = new VariableStatement( "VSE", "( '' )", Text.GetLocal( Assembly.GetExecutingAssembly(), "String.Empty.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "String.Empty.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "String.Empty.Description" ), DataType.String );
		/// <summary>
		/// The empty Double is 0 here, where C# uses NaN.
		/// </summary>
		private VariableStatement SQL_VDE = new VariableStatement( "VDE", "( 0 )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Double.Empty.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Double.Empty.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Double.Empty.Description" ), DataType.Double );
		/// <summary>
		/// T-SQL has no Boolean literal usable as a condition, so true and false are written as 1 =
		/// 1 and 1 = 0. CreateEmptyStatement returns the true one for Boolean.
		/// </summary>
		private VariableStatement SQL_VBT = new VariableStatement( "VBT", "( 1 = 1 )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.True.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.True.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.True.Description" ), DataType.Boolean );
		private VariableStatement SQL_VBF = new VariableStatement( "VBF", "( 1 = 0 )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.False.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.False.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.False.Description" ), DataType.Boolean );
		#endregion
	}
}
