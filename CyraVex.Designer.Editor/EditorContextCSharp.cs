/*
 * Supplies the statement set and expression settings for the C# syntax as instance field
 * initializers of EditorContext. Field initializers run before any constructor body, so these
 * objects already exist when the constructor calls Init. InitCSharp copies the four settings into
 * ReturnType, ReturnVariable, ResultEqualSign and ResultLineEnd, and adds the operators,
 * comparators and functions to their collections. SetDefaultVariable builds the return variable
 * from those settings and puts it, together with the variables declared here, at the head of the
 * variable lists. Each EditorContext gets its own instances, and CreateEmptyStatement returns the
 * string, double and true variables themselves rather than copies.
 */
using System;
using System.Reflection;
using CyraVex.Resources;

namespace CyraVex.Designer.Editor
{
	public partial class EditorContext
	{
		/// <summary>
		/// Copied into ReturnType by InitCSharp and used by SetDefaultVariable as the data type of
		/// the return variable, so in the C# context that variable sits in the String list, ahead
		/// of the empty-string variable because it is added first.
		/// </summary>
		private DataType CSHARP_RETURN_TYPE = DataType.String;
		/// <summary>
		/// Used by SetDefaultVariable as both the Id and the code of the return variable, so no
		/// other variable added under the C# syntax may use this Id: the Dictionary inside
		/// StatementCollection rejects a second entry with an ArgumentException.
		/// </summary>
		private string CSHARP_RETURN_VARIABLE = "this";
		/// <summary>
		/// Copied into ResultEqualSign by InitCSharp; callers may overwrite the property, and
		/// setting Syntax again restores this value.
		/// </summary>
		private string CSHARP_RESULT_EQUAL_SIGN = "=";
		/// <summary>
		/// Copied into ResultLineEnd by InitCSharp as the terminator for C# output.
		/// </summary>
		private string CSHARP_RESULT_LINE_END = ";";

		#region OperatorStatements
		/// <summary>
		/// The name and description passed to operator and comparator statements are resource keys,
		/// which their Name and Description properties resolve through Text.GetLocal on every read.
		/// Ids only need to be unique within one collection, and the same Id is reused for the
		/// matching statement under the SQL syntax.
		/// </summary>
		private OperatorStatement CSHARP_OAS = new OperatorStatement( "OAS", "+", "Operator.Addition.String.Name", "Operator.Addition.String.Description", DataType.String );
		#region Math
		/// <summary>
		/// InitCSharp turns sorting off for operators and comparators, so they keep this insertion
		/// order, and GetDefaultOperator returns the first one per data type: this addition for
		/// Double, the string addition for String and &amp;&amp; for Boolean.
		/// </summary>
		private OperatorStatement CSHARP_OAD = new OperatorStatement( "OAD", "+", "Operator.Addition.Double.Name", "Operator.Addition.Double.Description", DataType.Double );
		private OperatorStatement CSHARP_OSD = new OperatorStatement( "OSD", "-", "Operator.Subtraction.Double.Name", "Operator.Subtraction.Double.Description", DataType.Double );
		private OperatorStatement CSHARP_OMD = new OperatorStatement( "OMD", "*", "Operator.Multiplication.Double.Name", "Operator.Multiplication.Double.Description", DataType.Double );
		private OperatorStatement CSHARP_ODD = new OperatorStatement( "ODD", "/", "Operator.Division.Double.Name", "Operator.Division.Double.Description", DataType.Double );
		#endregion

		#region Boolean
		/// <summary>
		/// Boolean operators use the C# short-circuit forms, and &amp;&amp; is added first, so it
		/// is the default Boolean operator.
		/// </summary>
		private OperatorStatement CSHARP_OAB = new OperatorStatement( "OAB", "&&", "Operator.And.Boolean.Name", "Operator.And.Boolean.Description", DataType.Boolean );
		private OperatorStatement CSHARP_OOB = new OperatorStatement( "OOB", "||", "Operator.Or.Boolean.Name", "Operator.Or.Boolean.Description", DataType.Boolean );
		#endregion
		#endregion

		#region Comparators
		#region String
		/// <summary>
		/// Comparators for different data types may share a code, as == does here for String and
		/// for Double; they stay apart because each data type has its own list and each statement
		/// has its own Id. With sorting off, this is the default String comparator, and CED below
		/// is the default Double comparator.
		/// </summary>
		private ComparatorStatement CSHARP_CES = new ComparatorStatement( "CES", "==", "Comparator.Equal.String.Name", "Comparator.Equal.String.Description", DataType.String );
		private ComparatorStatement CSHARP_CNES = new ComparatorStatement( "CNES", "!=", "Comparator.NotEqual.String.Name", "Comparator.NotEqual.String.Description", DataType.String );
		#endregion

		#region Math
		private ComparatorStatement CSHARP_CED = new ComparatorStatement( "CED", "==", "Comparator.Equal.Double.Name", "Comparator.Equal.Double.Description", DataType.Double );
		private ComparatorStatement CSHARP_CNED = new ComparatorStatement( "CNED", "!=", "Comparator.NotEqual.Double.Name", "Comparator.NotEqual.Double.Description", DataType.Double );
		/// <summary>
		/// Under the C# syntax, ordering comparators exist only for Double; String offers equality
		/// and inequality only.
		/// </summary>
		private ComparatorStatement CSHARP_CSD = new ComparatorStatement( "CSD", "<", "Comparator.Smaller.Double.Name", "Comparator.Smaller.Double.Description", DataType.Double );
		private ComparatorStatement CSHARP_CSED = new ComparatorStatement( "CSED", "<=", "Comparator.SmallerEqual.Double.Name", "Comparator.SmallerEqual.Double.Description", DataType.Double );
		private ComparatorStatement CSHARP_CGD = new ComparatorStatement( "CGD", ">", "Comparator.Greater.Double.Name", "Comparator.Greater.Double.Description", DataType.Double );
		private ComparatorStatement CSHARP_CGED = new ComparatorStatement( "CGED", ">=", "Comparator.GreaterEqual.Double.Name", "Comparator.GreaterEqual.Double.Description", DataType.Double ); 
		#endregion
		#endregion

		#region Functions
		#region String
		/// <summary>
		/// Function code is a template whose numbered placeholders match the entries of the
		/// argument array: here {0} is the text, {1} the start and {2} the length. The start is
		/// 1-based, and the template subtracts 1 before calling Substring, so a start of 3 and a
		/// length of 2 on abcdef yields Substring(2, 2), that is cd. Functions are added with
		/// sorting on, so each data type lists them by localized name rather than in this order.
		/// </summary>
		private FunctionStatement CSHARP_FSS = new FunctionStatement(
			"FSS",
			"( ({0}).Substring( (int) ({1}) - 1 , (int) ({2}) ) )",
			"Function.Substring.String.Name",
			"Function.Substring.String.Text",
			"Function.Substring.String.Description",
			new FunctionArgument[] {
				new FunctionArgument( Type.Constant, DataType.String, "Function.Substring.String.Arg1" ),
				new FunctionArgument( Type.Constant, DataType.Double, "Function.Substring.String.Arg2" ),
				new FunctionArgument( Type.Constant, DataType.Double, "Function.Substring.String.Arg3" )  },
			DataType.String
		);
		/// <summary>
		/// The first argument is cast to double and formatted with the second argument as a .NET
		/// numeric format string.
		/// </summary>
		private FunctionStatement CSHARP_FFS = new FunctionStatement(
			"FFS",
			"( ( (double) ({0}) ).ToString( ({1}) ) )",
			"Function.Format.String.Name",
			"Function.Format.String.Text",
			"Function.Format.String.Description",
			new FunctionArgument[] {
				new FunctionArgument( Type.Constant, DataType.Double, "Function.Format.String.Arg1" ),
				new FunctionArgument( Type.Constant, DataType.String, "Function.Format.String.Arg2" ) },
			DataType.String
		);
		/// <summary>
		/// The first argument is clamped. Values at or below zero become 0, and values above the
		/// upper bound become that bound; any other value gets 2 added before DateTime.FromOADate.
		/// The 2 undoes the offset that the date variable CSHARP_VD subtracts, so a value taken
		/// from that variable maps back to today's date. Every lowercase m in the format becomes M,
		/// so dd.mm.yyyy formats as day, month and year, and minutes cannot be written with m.
		/// </summary>
		private FunctionStatement CSHARP_FFDTS = new FunctionStatement(
			"FFDTS",
			"( DateTime.FromOADate( (double)({0}) <= 0d ? 0d : (double)({0}) > 2958465.99999999d ? 2958465.99999999d : (double)({0}) + 2 ).ToString( ({1}).Replace( \"m\", \"M\" ) ) )",
			"Function.FormatDateTime.String.Name",
			"Function.FormatDateTime.String.Text",
			"Function.FormatDateTime.String.Description",
			new FunctionArgument[] {
				new FunctionArgument( Type.Constant, DataType.Double, "Function.FormatDateTime.String.Arg1" ),
				new FunctionArgument( Type.Constant, DataType.String, "Function.FormatDateTime.String.Arg2" ) },
			DataType.String
		);
		/// <summary>
		/// Unlike FFS, this takes no format string and uses the default ToString of the argument.
		/// </summary>
		private FunctionStatement CSHARP_FDTSS = new FunctionStatement( "FDTSS", "( ({0}).ToString() )", "Function.DoubleToString.String.Name", "Function.DoubleToString.String.Text", "Function.DoubleToString.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.DoubleToString.String.Arg1" ) }, DataType.String );
		private FunctionStatement CSHARP_FTLCS = new FunctionStatement( "FTLCS", "( ({0}).ToLower() )", "Function.ToLowerCase.String.Name", "Function.ToLowerCase.String.Text", "Function.ToLowerCase.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.ToLowerCase.String.Arg1" ) }, DataType.String );
		private FunctionStatement CSHARP_FTUCS = new FunctionStatement( "FTUCS", "( ({0}).ToUpper() )", "Function.ToUpperCase.String.Name", "Function.ToUpperCase.String.Text", "Function.ToUpperCase.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.ToUpperCase.String.Arg1" ) }, DataType.String );
		/// <summary>
		/// Trim removes leading and trailing white space only; inner spaces stay.
		/// </summary>
		private FunctionStatement CSHARP_FTRIMS = new FunctionStatement( "FTRIMS", "( ({0}).Trim() )", "Function.Trim.String.Name", "Function.Trim.String.Text", "Function.Trim.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.Trim.String.Arg1" ) }, DataType.String ); 
		#endregion

		#region Math
		/// <summary>
		/// double.Parse throws at run time when the text is not a number.
		/// </summary>
		private FunctionStatement CSHARP_FSTDD = new FunctionStatement( "FSTDD", "( (doubleType) double.Parse( ({0}) ) )", "Function.StringToDouble.Double.Name", "Function.StringToDouble.Double.Text", "Function.StringToDouble.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.StringToDouble.Double.Arg1" ) }, DataType.Double );
		private FunctionStatement CSHARP_FMAXD = new FunctionStatement( "FMAXD", "( Max({0}, {1}) )", "Function.Max.Double.Name", "Function.Max.Double.Text", "Function.Max.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Max.Double.Arg1" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.Max.Double.Arg2" ) }, DataType.Double );
		private FunctionStatement CSHARP_FMIND = new FunctionStatement( "FMIND", "( Min({0}, {1}) )", "Function.Min.Double.Name", "Function.Min.Double.Text", "Function.Min.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Min.Double.Arg1" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.Min.Double.Arg2" ) }, DataType.Double );
		private FunctionStatement CSHARP_FABSD = new FunctionStatement( "FABSD", "( Abs({0}) )", "Function.Abs.Double.Name", "Function.Abs.Double.Text", "Function.Abs.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Abs.Double.Arg1" ) }, DataType.Double );
		private FunctionStatement CSHARP_FPOWD = new FunctionStatement( "FPOWD", "( (doubleType) ({0}) ^ (doubleType) ({1}) )", "Function.Pow.Double.Name", "Function.Pow.Double.Text", "Function.Pow.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Pow.Double.Arg1" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.Pow.Double.Arg2" ) }, DataType.Double );
		private FunctionStatement CSHARP_FRNDD = new FunctionStatement( "FRNDD", "( Round( (doubleType) ({0}) ) )", "Function.Round.Double.Name", "Function.Round.Double.Text", "Function.Round.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.Round.Double.Arg1" ) }, DataType.Double );
		/// <summary>
		/// The four date-part functions read Year, Quarter, Month and Day from the cast argument
		/// and return Double, so they are listed among the Double functions.
		/// </summary>
		private FunctionStatement CSHARP_FDTYD = new FunctionStatement( "FDTYD", "( ( (doubleType) ({0}) ).Year )", "Function.DateTimeYear.Double.Name", "Function.DateTimeYear.Double.Text", "Function.DateTimeYear.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.DateTimeYear.Double.Arg1" ) }, DataType.Double );
		private FunctionStatement CSHARP_FDTQD = new FunctionStatement( "FDTQD", "( ( (doubleType) ({0}) ).Quarter )", "Function.DateTimeQuarter.Double.Name", "Function.DateTimeQuarter.Double.Text", "Function.DateTimeQuarter.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.DateTimeQuarter.Double.Arg1" ) }, DataType.Double );
		private FunctionStatement CSHARP_FDTMD = new FunctionStatement( "FDTMD", "( ( (doubleType) ({0}) ).Month )", "Function.DateTimeMonth.Double.Name", "Function.DateTimeMonth.Double.Text", "Function.DateTimeMonth.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.DateTimeMonth.Double.Arg1" ) }, DataType.Double );
		private FunctionStatement CSHARP_FDTDD = new FunctionStatement( "FDTDD", "( ( (doubleType) ({0}) ).Day )", "Function.DateTimeDay.Double.Name", "Function.DateTimeDay.Double.Text", "Function.DateTimeDay.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.DateTimeDay.Double.Arg1" ) }, DataType.Double );
		/// <summary>
		/// Although its resource keys sit under String, the length is returned as Double, so it
		/// appears in the Double list and combines with Double operators.
		/// </summary>
		private FunctionStatement CSHARP_FLEND = new FunctionStatement( "FLEND", "( ({0}).Length )", "Function.Length.String.Name", "Function.Length.String.Text", "Function.Length.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.Length.String.Arg1" ) }, DataType.Double );
		/// <summary>
		/// IndexOf is 0-based and the template adds 1, matching the 1-based start of FSS: finding c
		/// in abc gives 2 + 1 = 3, and text that is not found gives -1 + 1 = 0.
		/// </summary>
		private FunctionStatement CSHARP_FSIDD = new FunctionStatement( "FSIDD", "( ({0}).IndexOf( {1} ) + 1 )", "Function.StringIndexOf.Double.Name", "Function.StringIndexOf.Double.Text", "Function.StringIndexOf.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.StringIndexOf.Double.Arg1" ), new FunctionArgument( Type.Constant, DataType.String, "Function.StringIndexOf.Double.Arg2" ) }, DataType.Double ); 
		#endregion

		#region Boolean
		/// <summary>
		/// The second argument has Type.Comparator, so its slot {1} takes a comparator's code, such
		/// as == or !=, between the two string operands: with a, == and b the template becomes (
		/// (bool) ( (a) == (b) ) ).
		/// </summary>
		private FunctionStatement CSHARP_FCSB = new FunctionStatement( "FCSB", "( (bool) ( ({0}) {1} ({2}) ) )", "Function.ConditionString.Boolean.Name", "Function.ConditionString.Boolean.Text", "Function.ConditionString.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.ConditionString.Boolean.Arg1" ), new FunctionArgument( Type.Comparator, DataType.String, "Function.ConditionString.Boolean.Arg2" ), new FunctionArgument( Type.Constant, DataType.String, "Function.ConditionString.Boolean.Arg3" ) }, DataType.Boolean );
		/// <summary>
		/// Same shape as FCSB for Double operands, with each side cast before the comparator in
		/// {1}; because that argument is Double, the ordering comparators such as &lt; apply here
		/// too.
		/// </summary>
		private FunctionStatement CSHARP_FCDB = new FunctionStatement( "FCDB", "( (bool) ( ( (doubleType) ({0}) ) {1} ( (doubleType) ({2}) ) ) )", "Function.ConditionDouble.Boolean.Name", "Function.ConditionDouble.Boolean.Text", "Function.ConditionDouble.Boolean.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.ConditionDouble.Boolean.Arg1" ), new FunctionArgument( Type.Comparator, DataType.Double, "Function.ConditionDouble.Boolean.Arg2" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.ConditionDouble.Boolean.Arg3" ) }, DataType.Boolean ); 
		#endregion
		#endregion

		#region Variables
		/// <summary>
		/// Unlike the resource keys above, the name, text and description of variables are looked
		/// up with Text.GetLocal once, when the EditorContext is constructed. The date is today's
		/// OLE Automation date minus 2, rounded down to whole days, and FFDTS adds the 2 back.
		/// </summary>
		private VariableStatement CSHARP_VD = new VariableStatement( "VD", "( Math.Floor( DateTime.Now.ToOADate() - 2 ) )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Date.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Date.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Date.Description" ), DataType.Double );
		/// <summary>
		/// CreateEmptyStatement returns this instance for String, and SetDefaultVariable inserts it
		/// after the return variable.
		/// </summary>
		private VariableStatement CSHARP_VSE = new VariableStatement( "VSE", "( string.Empty )", Text.GetLocal( Assembly.GetExecutingAssembly(), "String.Empty.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "String.Empty.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "String.Empty.Description" ), DataType.String );
		/// <summary>
		/// NaN is used as the empty Double value, and CreateEmptyStatement returns this instance
		/// for Double.
		/// </summary>
		private VariableStatement CSHARP_VDE = new VariableStatement( "VDE", "( double.NaN )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Double.Empty.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Double.Empty.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Double.Empty.Description" ), DataType.Double );
		/// <summary>
		/// CreateEmptyStatement returns this true variable as the empty Boolean, and
		/// SetDefaultVariable puts it ahead of false.
		/// </summary>
		private VariableStatement CSHARP_VBT = new VariableStatement( "VBT", "( true )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.True.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.True.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.True.Description" ), DataType.Boolean );
		private VariableStatement CSHARP_VBF = new VariableStatement( "VBF", "( false )", Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.False.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.False.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Boolean.False.Description" ), DataType.Boolean );
		#endregion

		#region Deprecated
		/// <summary>
		/// The four If functions with a comparator argument pass true as the last constructor
		/// argument, which marks them deprecated, but InitCSharp still adds them. Each template
		/// puts the comparator in {1} and yields {3} when the comparison holds, otherwise {4}.
		/// </summary>
		private FunctionStatement CSHARP_FIFSSS = new FunctionStatement( "FIFSSS", "( ({0}) {1} ({2}) ? ({3}) : ({4}) )", "Function.IfStringString.String.Name", "Function.IfStringString.String.Text", "Function.IfStringString.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.IfStringString.String.Arg1" ), new FunctionArgument( Type.Comparator, DataType.String, "Function.IfStringString.String.Arg2" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfStringString.String.Arg3" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfStringString.String.Arg4" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfStringString.String.Arg5" ) }, DataType.String, true );
		private FunctionStatement CSHARP_FIFDDS = new FunctionStatement( "FIFDDS", "( (doubleType) ( (doubleType) ({0}) ) {1}  (doubleType) ( (doubleType) ({2}) ) ? ({3}) : ({4}) )", "Function.IfDoubleDouble.String.Name", "Function.IfDoubleDouble.String.Text", "Function.IfDoubleDouble.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.IfDoubleDouble.String.Arg1" ), new FunctionArgument( Type.Comparator, DataType.Double, "Function.IfDoubleDouble.String.Arg2" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfDoubleDouble.String.Arg3" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfDoubleDouble.String.Arg4" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfDoubleDouble.String.Arg5" ) }, DataType.String, true );
		private FunctionStatement CSHARP_FIFDDD = new FunctionStatement( "FIFDDD", "( ( (doubleType) ({0}) ) {1} ( (doubleType) ({2}) ) ? (doubleType) ({3}) : (doubleType) ({4}) )", "Function.IfDoubleDouble.Double.Name", "Function.IfDoubleDouble.Double.Text", "Function.IfDoubleDouble.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Double, "Function.IfDoubleDouble.Double.Arg1" ), new FunctionArgument( Type.Comparator, DataType.Double, "Function.IfDoubleDouble.Double.Arg2" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfDoubleDouble.Double.Arg3" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfDoubleDouble.Double.Arg4" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfDoubleDouble.Double.Arg5" ) }, DataType.Double, true );
		private FunctionStatement CSHARP_FIFSSD = new FunctionStatement( "FIFSSD", "( ({0}) {1} ({2}) ? (doubleType) ({3}) : (doubleType) ({4}) )", "Function.IfStringString.Double.Name", "Function.IfStringString.Double.Text", "Function.IfStringString.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.String, "Function.IfStringString.Double.Arg1" ), new FunctionArgument( Type.Comparator, DataType.String, "Function.IfStringString.Double.Arg2" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfStringString.Double.Arg3" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfStringString.Double.Arg4" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfStringString.Double.Arg5" ) }, DataType.Double, true );
		/// <summary>
		/// The two Boolean If functions sit in this region but use the constructor without the
		/// flag, so their Deprecated property is false. The condition {0} picks {1} when true,
		/// otherwise {2}.
		/// </summary>
		private FunctionStatement CSHARP_FIFBS = new FunctionStatement( "FIFBS", "( ({0}) ? ({1}) : ({2}) )", "Function.IfBoolean.String.Name", "Function.IfBoolean.String.Text", "Function.IfBoolean.String.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Boolean, "Function.IfBoolean.String.Arg1" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfBoolean.String.Arg2" ), new FunctionArgument( Type.Constant, DataType.String, "Function.IfBoolean.String.Arg3" ) }, DataType.String );
		private FunctionStatement CSHARP_FIFBD = new FunctionStatement( "FIFBD", "( ({0}) ? (doubleType) ({1}) : (doubleType) ({2}) )", "Function.IfBoolean.Double.Name", "Function.IfBoolean.Double.Text", "Function.IfBoolean.Double.Description", new FunctionArgument[] { new FunctionArgument( Type.Constant, DataType.Boolean, "Function.IfBoolean.Double.Arg1" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfBoolean.Double.Arg2" ), new FunctionArgument( Type.Constant, DataType.Double, "Function.IfBoolean.Double.Arg3" ) }, DataType.Double );
		#endregion
	}
}
