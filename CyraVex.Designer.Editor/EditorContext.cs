using System;
using System.Reflection;
using CyraVex.Resources;

namespace CyraVex.Designer.Editor
{
	/// <summary>
	/// Defines an editor context.
	/// </summary>
	/// <remarks>
	/// An editor context is responsible for providing the <see cref="Designer">editor</see>
	/// with statements that are allowed for a certain target syntax. In addition,
	/// the context affects the functionality of the editor as it influences the stored data.
	/// </remarks>
	public partial class EditorContext
	{
		/// <summary>
		/// Marked serializable like the other nested enums, so values of these types can be stored
		/// with the editor data.
		/// </summary>
		[Serializable]
		public enum SyntaxType
		{
			CSharp,
			Sql
		}

		[Serializable]
		public enum BracketType
		{
			Start,
			Stop
		}

		[Serializable]
		public enum DataType
		{
			None,
			String,
			Double,
			Boolean,
			/// <summary>
			/// Custom is fixed at 32, so inserting new members before it does not shift its stored
			/// value.
			/// </summary>
			Custom = 32
		}

		[Serializable]
		public enum Type
		{
			None,
			Constant,
			Operator,
			Comparator,
			Variable,
			Function,
			Bracket
		}

		[Serializable]
		public enum CodeType
		{
			None,
			FunctionStart,
			FunctionStop,
			FunctionArgumentSeparator
		}

		private SyntaxType syntax;
		/// <summary>
		/// Gets or sets target syntax that will be used by the editor.
		/// </summary>
		/// <remarks>The <see cref="Designer">editor</see> will show statements depending on the chosen syntax.</remarks>
		public SyntaxType Syntax
		{
			get { return syntax; }
			// The field is assigned first, because SetDefaultVariable, which Init reaches, reads
			// it. Setting this property rebuilds all collections and discards variables added by
			// callers.
			set
			{
				syntax = value;
				Init( value );
			}
		}


		private DataType returnType;
		/// <summary>
		/// Gets or sets return type of the expression/function that will be created.
		/// </summary>
		/// <remarks>Return values in statements created by the editor will have this data type.
		/// For C#-based functions, the return value type is
		/// <see cref="DataType.String"/> by default to support mapping functions in Sqliance. For
		/// other contexts, the default is <see cref="DataType.Boolean"/>.</remarks>
		public DataType ReturnType
		{
			get { return returnType; }
			set { returnType = value; }
		}

		private string returnVariable;
		/// <summary>
		/// Gets or sets the name of the return variable.
		/// </summary>
		/// <remarks>Affects the format of the expressions created by the editor. As the return variable will
		/// also appear in the <see cref="Designer.Editor.VariableCollection">collection of variables</see>,
		/// the format will be applied to all variables given to the editor, so that they can be used as
		/// the return variable shown in the user interface.</remarks>
		public string ReturnVariable
		{
			get { return returnVariable; }
			set { returnVariable = value; }
		}

		private string resultEqualSign;
		/// <summary>
		/// Gets or sets the equal sign that is appended at the end of the expression given by the editor.
		/// </summary>
		/// <remarks>This is useful to integrate the desinger expressions into larger expressions to be used
		/// with CyraVex, as the different targets may use different assignment operators.</remarks>
		/// <example>For Sql, the sign should be empty as the Sqliance Rule engine uses a column name and
		/// a colon as variable name.</example>
		public string ResultEqualSign
		{
			get { return resultEqualSign; }
			set { resultEqualSign = value; }
		}

		private string resultLineEnd;
		/// <summary>
		/// Gets or sets the character sequence that terminates a line.
		/// </summary>
		/// <remarks>This is useful to integrate the desinger expressions into larger expressions to be used
		/// with CyraVex, as the different targets may use different line endings.</remarks>
		/// <example>For Sql, the sign should be empty as the Sqliance Rule engine uses a column name and
		/// a colon as variable name.</example>
		public string ResultLineEnd
		{
			get { return resultLineEnd; }
			set { resultLineEnd = value; }
		}

		private OperatorCollection operators = new OperatorCollection();
		/// <summary>
		/// Gets the collection of operators.
		/// </summary>
		/// <value>The operators.</value>
		public OperatorCollection Operators
		{
			get { return operators; }
		}

		private ComparatorCollection comparators = new ComparatorCollection();
		/// <summary>
		/// Gets the collection of comparators.
		/// </summary>
		/// <value>The comparators.</value>
		public ComparatorCollection Comparators
		{
			get { return comparators; }
		}

		private VariableCollection variables = new VariableCollection();
		/// <summary>
		/// Gets the collection of variables.
		/// </summary>
		/// <value>The variables.</value>
		public VariableCollection Variables
		{
			get { return variables; }
		}

		private FunctionCollection functions = new FunctionCollection();
		/// <summary>
		/// Gets the collection of functions.
		/// </summary>
		/// <value>The functions.</value>
		public FunctionCollection Functions
		{
			get { return functions; }
		}

		/// <summary>
		/// Initializes a new editor context instance.
		/// </summary>
		public EditorContext()
		{
			// The field still holds its default here, CSharp as the first enum member, so a new
			// context always starts with the C# statements.
			Init( syntax );
		}

		/// <summary>
		/// Initializes the editor context.
		/// </summary>
		/// <param name="syntax">The syntax.</param>
		internal virtual void Init( SyntaxType syntax )
		{
			// A syntax with no case leaves all properties and collections unchanged.
			switch( syntax )
			{
				case SyntaxType.CSharp:
					InitCSharp();
					break;

				case SyntaxType.Sql:
					InitSql();
					break;
			}
		}

		/// <summary>
		/// Initializes the C# context.
		/// </summary>
		private void InitCSharp()
		{
			// The four result settings come first because SetDefaultVariable reads ReturnVariable
			// and ReturnType for the C# return variable.
			ReturnType = CSHARP_RETURN_TYPE;
			ReturnVariable = CSHARP_RETURN_VARIABLE;
			ResultEqualSign = CSHARP_RESULT_EQUAL_SIGN;
			ResultLineEnd = CSHARP_RESULT_LINE_END;

			// Clear turns sorting back on, so it must run before SortEnabled is switched off.
			// Otherwise the operators would be sorted by localized name.
			Operators.Clear();
			// With sorting off, operators keep the order they are added in. GetDefaultOperator
			// returns the first one per data type, so "+" is the default for both String and
			// Double.
			Operators.SortEnabled = false;
			Operators.Add( CSHARP_OAS );
			Operators.Add( CSHARP_OAD );
			Operators.Add( CSHARP_OSD );
			Operators.Add( CSHARP_OMD );
			Operators.Add( CSHARP_ODD );
			Operators.Add( CSHARP_OAB );
			Operators.Add( CSHARP_OOB );

			Comparators.Clear();
			// Insertion order decides the default comparator per data type: "==" for both String
			// and Double.
			Comparators.SortEnabled = false;
			Comparators.Add( CSHARP_CES );
			Comparators.Add( CSHARP_CNES );
			Comparators.Add( CSHARP_CED );
			Comparators.Add( CSHARP_CNED );
			Comparators.Add( CSHARP_CSD );
			Comparators.Add( CSHARP_CSED );
			Comparators.Add( CSHARP_CGD );
			Comparators.Add( CSHARP_CGED );

			// Functions stay sortable after Clear, so each data type list is ordered by localized
			// name rather than by this sequence.
			Functions.Clear();
			Functions.Add( CSHARP_FSS );
			Functions.Add( CSHARP_FFS );
			Functions.Add( CSHARP_FFDTS );
			Functions.Add( CSHARP_FDTSS );
			Functions.Add( CSHARP_FTLCS );
			Functions.Add( CSHARP_FTUCS );
			Functions.Add( CSHARP_FTRIMS );
			Functions.Add( CSHARP_FSTDD );
			Functions.Add( CSHARP_FMAXD );
			Functions.Add( CSHARP_FMIND );
			Functions.Add( CSHARP_FABSD );
			Functions.Add( CSHARP_FPOWD );
			Functions.Add( CSHARP_FRNDD );
			Functions.Add( CSHARP_FDTYD );
			Functions.Add( CSHARP_FDTQD );
			Functions.Add( CSHARP_FDTMD );
			Functions.Add( CSHARP_FDTDD );
			Functions.Add( CSHARP_FLEND );
			Functions.Add( CSHARP_FSIDD );
			Functions.Add( CSHARP_FCSB );
			Functions.Add( CSHARP_FCDB );
			Functions.Add( CSHARP_FIFSSS );
			Functions.Add( CSHARP_FIFDDS );
			Functions.Add( CSHARP_FIFDDD );
			Functions.Add( CSHARP_FIFSSD );
			Functions.Add( CSHARP_FIFBS );
			Functions.Add( CSHARP_FIFBD );

			// Defaults must go in after Clear has reset SortStart. AddDefault places them at the
			// front of each data type list, ahead of any sorted variables.
			Variables.Clear();
			SetDefaultVariable();
		}

		/// <summary>
		/// Initializes the Sql context.
		/// </summary>
		private void InitSql()
		{
			ReturnType = SQL_RETURN_TYPE;
			ReturnVariable = SQL_RETURN_VARIABLE;
			ResultEqualSign = SQL_RESULT_EQUAL_SIGN;
			ResultLineEnd = SQL_RESULT_LINE_END;

			// Unlike the C# branch, sorting is not switched off after Clear. SQL operators and
			// comparators are therefore ordered by localized name, and the "default" is whichever
			// sorts first.
			Operators.Clear();
			Operators.Add( SQL_OAS );
			Operators.Add( SQL_OAD );
			Operators.Add( SQL_OSD );
			Operators.Add( SQL_OMD );
			Operators.Add( SQL_ODD );
			Operators.Add( SQL_OAB );
			Operators.Add( SQL_OOB );

			Comparators.Clear();
			Comparators.Add( SQL_CES );
			Comparators.Add( SQL_CNES );
			Comparators.Add( SQL_CSS );
			Comparators.Add( SQL_CSES );
			Comparators.Add( SQL_CGS );
			Comparators.Add( SQL_CGES );
			Comparators.Add( SQL_CED );
			Comparators.Add( SQL_CNED );
			Comparators.Add( SQL_CSD );
			Comparators.Add( SQL_CSED );
			Comparators.Add( SQL_CGD );
			Comparators.Add( SQL_CGED );

			Functions.Clear();
			Functions.Add( SQL_FSS );
			Functions.Add( SQL_FDTSS );
			Functions.Add( SQL_FTLCS );
			Functions.Add( SQL_FTUCS );
			Functions.Add( SQL_FTRIMS );
			Functions.Add( SQL_FSTDD );
			Functions.Add( SQL_FABSD );
			Functions.Add( SQL_FRNDD );
			Functions.Add( SQL_FLEND );
			Functions.Add( SQL_FCSB );
			Functions.Add( SQL_FCDB );
			Functions.Add( SQL_FNDB );
			Functions.Add( SQL_FNNDB );
			Functions.Add( SQL_FNSB );
			Functions.Add( SQL_FNNSB );

			// This also removes variables the caller supplied; they have to be added again after a
			// syntax change.
			Variables.Clear();
			SetDefaultVariable();
		}

		/// <summary>
		/// Sets a new default variable.
		/// </summary>
		public virtual void SetDefaultVariable()
		{
			// The switch reads the field, not a parameter, so the variables added are those for
			// the syntax currently stored in the field.
			switch( syntax )
			{
				case SyntaxType.CSharp:
					// The return variable uses ReturnVariable as both id and code, for example
					// "this" for C#. Its data type follows ReturnType. Adding it again without
					// Clear would throw on the duplicate id.
					Variables.AddDefault( new VariableStatement( ReturnVariable, ReturnVariable, Text.GetLocal( Assembly.GetExecutingAssembly(), "Return.Name" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Return.Text" ), Text.GetLocal( Assembly.GetExecutingAssembly(), "Return.Description" ), ReturnType ) );
					Variables.AddDefault( CSHARP_VD );
					Variables.AddDefault( CSHARP_VSE );
					Variables.AddDefault( CSHARP_VDE );
					Variables.AddDefault( CSHARP_VBT );
					Variables.AddDefault( CSHARP_VBF );
					break;

				// SQL adds no return variable, because its return variable name is empty.
				case SyntaxType.Sql:
					Variables.AddDefault( SQL_VSE );
					Variables.AddDefault( SQL_VDE );
					Variables.AddDefault( SQL_VBT );
					Variables.AddDefault( SQL_VBF );
					break;
			}
		}

		/// <summary>
		/// Gets the default operator.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		public virtual OperatorStatement GetDefaultOperator( DataType dataType )
		{
			// Returns null when no operator exists for the type, for example DataType.None or
			// Custom. Callers must handle that.
			if( Operators.GetStatementCount( dataType ) > 0 )
				return (OperatorStatement)Operators.GetStatement( dataType, 0 );

			return null;
		}

		/// <summary>
		/// Gets the default comparator.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		public virtual ComparatorStatement GetDefaultComparator( DataType dataType )
		{
			// Returns null for a data type without comparators, for example Boolean in both
			// syntaxes.
			if( Comparators.GetStatementCount( dataType ) > 0 )
				return (ComparatorStatement)Comparators.GetStatement( dataType, 0 );

			return null;
		}

		/// <summary>
		/// Gets the data type description.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		public virtual string GetDataTypeDescription( DataType dataType )
		{
			// The resource key is built from the enum name, for example "DataType.Double".
			// Renaming an enum member requires renaming the resource.
			return Text.GetLocal( Assembly.GetExecutingAssembly(), string.Concat( "DataType.", dataType.ToString() ) );
		}

		/// <summary>
		/// Creates an empty statement.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		public virtual Statement CreateEmptyStatement( DataType dataType )
		{
			// The shared field instances are returned, not clones, so callers must not modify
			// them. Boolean yields the "true" variable; None, Custom and unknown syntaxes yield
			// null.
			switch( syntax )
			{
				case SyntaxType.CSharp:
					switch( dataType )
					{
						case DataType.String:
							return CSHARP_VSE;

						case DataType.Double:
							return CSHARP_VDE;

						case DataType.Boolean:
							return CSHARP_VBT;
					}
					break;

				case SyntaxType.Sql:
					switch( dataType )
					{
						case DataType.String:
							return SQL_VSE;

						case DataType.Double:
							return SQL_VDE;

						case DataType.Boolean:
							return SQL_VBT;
					}
					break;
			}

			return null;
		}

		/// <summary>
		/// Creates a constant statement.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <param name="dataType">The data type.</param>
		public virtual Statement CreateConstantStatement( string code, DataType dataType )
		{
			// Only String and Double are supported; other data types return null. The raw user
			// text is kept as the display name, while the code is the syntax-specific literal.
			switch( syntax )
			{
				case SyntaxType.CSharp:
					switch( dataType )
					{
						case DataType.String:
							{
								// QuoteString only adds quotes at the ends, so quotes inside the
								// text are left as they are.
								code = QuoteString( code, "\"" );
								return new Statement( string.Empty, code, code, Type.Constant, dataType );
							}

						case DataType.Double:
							// The "d" suffix forces a C# double literal, for example "5" becomes
							// "(5d)", so integer arithmetic is not used.
							return new Statement( string.Empty, string.Concat( "(", code, "d)" ), code, Type.Constant, dataType );
					}
					break;

				case SyntaxType.Sql:
					switch( dataType )
					{
						case DataType.String:
							{
								// Quotes inside text typed without enclosing quotes are doubled,
								// so O'Brien becomes 'O''Brien'. A value already in quotes, such as
								// the quoted name stored and shown again, is taken as it is.
								if( !code.StartsWith( "'" ) && !code.EndsWith( "'" ) )
									code = code.Replace( "'", "''" );
								code = QuoteString( code, "'" );
								return new Statement( string.Empty, code, code, Type.Constant, dataType );
							}

						case DataType.Double:
							{
								// A decimal point is appended when missing to make the literal
								// fractional in SQL: "5" becomes "(5.0)" and "5.5" stays "(5.5)".
								return new Statement( string.Empty, string.Concat( "(", code.Contains( "." ) ? code : code + ".0", ")" ), code, Type.Constant, dataType );
							}
					}
					break;
			}

			return null;
		}

		/// <summary>
		/// Creates a bracket statement.
		/// </summary>
		/// <param name="bracketType">Type of the bracket.</param>
		internal Statement CreateBracketStatement( BracketType bracketType )
		{
			// New instances are returned on every call, each with an empty id. An undefined enum
			// value yields null.
			switch( bracketType )
			{
				case BracketType.Start:
					return new BracketStatement( "(", Text.GetLocal( Assembly.GetExecutingAssembly(), "Bracket.Start" ), bracketType );

				case BracketType.Stop:
					return new BracketStatement( ")", Text.GetLocal( Assembly.GetExecutingAssembly(), "Bracket.Stop" ), bracketType );
			}

			return null;
		}

		/// <summary>
		/// Creates a code statement.
		/// </summary>
		/// <param name="codeType">The code type.</param>
		internal Statement CreateCodeStatement( CodeType codeType )
		{
			// Function call pieces are always "(", ")" and ",", whatever the syntax. An undefined
			// value yields null.
			switch( codeType )
			{
				case CodeType.FunctionStart:
					return new CodeStatement( "(", Text.GetLocal( Assembly.GetExecutingAssembly(), "Code.FunctionStart" ), codeType );

				case CodeType.FunctionStop:
					return new CodeStatement( ")", Text.GetLocal( Assembly.GetExecutingAssembly(), "Code.FunctionStop" ), codeType );

				case CodeType.FunctionArgumentSeparator:
					return new CodeStatement( ",", Text.GetLocal( Assembly.GetExecutingAssembly(), "Code.FunctionArgumentSeparator" ), codeType );
			}

			return null;
		}

		/// <summary>
		/// Quotes the string.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="q">The q.</param>
		private string QuoteString( string s, string q )
		{
			// The checks are independent, so an already quoted value is left unchanged: "abc"
			// becomes "\"abc\"", and "\"abc\"" stays as it is.
			if( !s.StartsWith( q ) )
				s = q + s;

			if( !s.EndsWith( q ) )
				s += q;

			// A lone quote, from input "" or the quote itself, would count as both start and end.
			// Doubling it gives an empty literal: "" becomes "\"\"". A null s throws here.
			if( s == q )
				s = q + q;

			return s;
		}
	}
}
