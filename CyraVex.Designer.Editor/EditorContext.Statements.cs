using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using CyraVex.Resources;

namespace CyraVex.Designer.Editor
{
	public partial class EditorContext
	{
		/// <summary>
		/// Defines a base statement.
		/// </summary>
		[Serializable]
		public class Statement : ICloneable
		{
			/// <summary>
			/// Gets the unique internal identification of the statement.
			/// </summary>
			/// <remarks>The value returned is used internally and should not be mistaken for being
			/// some kind of commonly unique identifier used in C# or SQL.</remarks>
			public string Id
			{
				// Also the key in StatementCollection, so two statements with the same id cannot
				// share a collection.
				get { return id; }
			}
			private string id;

			/// <summary>
			/// For functions this is a format template; {0}, {1}, … are filled from the arguments
			/// in the order of Args.
			/// </summary>
			public virtual string Code
			{
				get { return code; }
			}
			private string code;

			public virtual string Name
			{
				// The stored name is a resource key, so every read performs a localized lookup.
				get { return Text.GetLocal( Assembly.GetExecutingAssembly(), name ); }
			}
			private string name;

			public Type Type
			{
				get { return type; }
			}
			private Type type;

			public DataType DataType
			{
				get { return dataType; }
			}
			private DataType dataType;

			/// <summary>
			/// Initializes a new statement instance.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="type">The type.</param>
			/// <param name="dataType">The data type.</param>
			public Statement( string id, string code, string name, Type type, DataType dataType )
			{
				this.id = id;
				this.code = code;
				this.name = name;
				this.type = type;
				this.dataType = dataType;
			}

			/// <summary>
			/// Creates a copy of this statement instance.
			/// </summary>
			/// <returns>The copy</returns>
			public virtual object Clone()
			{
				// All fields are immutable strings and enums, so a field-by-field copy is a full
				// copy.
				return new Statement( id, code, name, type, dataType );
			}
		}

		/// <summary>
		/// Defines an operator statement.
		/// </summary>
		[Serializable]
		public class OperatorStatement : Statement
		{
			public virtual string Description
			{
				get { return Text.GetLocal( Assembly.GetExecutingAssembly(), description ); }
			}
			private string description;

			/// <summary>
			/// Initializes a new operator statement instance.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="description">The description.</param>
			/// <param name="dataType">The data type.</param>
			public OperatorStatement( string id, string code, string name, string description, DataType dataType )
				: base( id, code, name, Type.Operator, dataType )
			{
				this.description = description;
			}

			public override object Clone()
			{
				// Name is passed through already localized here, unlike the constructor path,
				// which stores the resource key.
				return new OperatorStatement( Id, Code, Name, description, this.DataType );
			}
		}

		/// <summary>
		/// Defines a comparator statement.
		/// </summary>
		[Serializable]
		public class ComparatorStatement : Statement
		{
			public virtual string Description
			{
				get { return Text.GetLocal( Assembly.GetExecutingAssembly(), description ); }
			}
			private string description;

			/// <summary>
			/// Initializes a new comparator statement instance.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="description">The description.</param>
			/// <param name="dataType">The data type.</param>
			public ComparatorStatement( string id, string code, string name, string description, DataType dataType )
				: base( id, code, name, Type.Comparator, dataType )
			{
				this.description = description;
			}

			public override object Clone()
			{
				return new ComparatorStatement( Id, Code, Name, description, this.DataType );
			}
		}

		/// <summary>
		/// Defines a variable statement.
		/// </summary>
		[Serializable]
		public class VariableStatement : Statement
		{
			/// <summary>
			/// Text and Description are returned as stored, with no localization lookup, unlike the
			/// other statement types.
			/// </summary>
			public virtual string Text
			{
				get { return text; }
			}
			private string text;

			public virtual string Description
			{
				get { return description; }
			}
			private string description;

			/// <summary>
			/// Initializes a new variable statement instance.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="text">The text.</param>
			/// <param name="description">The description.</param>
			/// <param name="dataType">The data type.</param>
			public VariableStatement( string id, string code, string name, string text, string description, DataType dataType )
				: base( id, code, name, Type.Variable, dataType )
			{
				this.text = text;
				this.description = description;
			}

			public override object Clone()
			{
				return new VariableStatement( Id, Code, Name, this.text, this.description, this.DataType );
			}
		}

		/// <summary>
		/// Defines a function statement.
		/// </summary>
		[Serializable]
		public class FunctionStatement : Statement
		{
			public virtual string Text
			{
				// The fully qualified name is needed because the Text property of this class hides
				// CyraVex.Resources.Text.
				get { return CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), text ); }
			}
			private string text;

			public virtual string Description
			{
				get { return CyraVex.Resources.Text.GetLocal( Assembly.GetExecutingAssembly(), description ); }
			}
			private string description;

			public virtual FunctionArgument[] Args
			{
				get { return args; }
			}
			private FunctionArgument[] args;

			/// <summary>
			/// Deprecated functions are still loaded into the collections; this flag only marks
			/// them.
			/// </summary>
			public bool Deprecated
			{
				get { return deprecated; }
			}
			private bool deprecated;

			/// <summary>
			/// Initializes a new function statement instance.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="text">The text.</param>
			/// <param name="description">The description.</param>
			/// <param name="args">The args.</param>
			/// <param name="dataType">Type of the data.</param>
			public FunctionStatement( string id, string code, string name, string text, string description, FunctionArgument[] args, DataType dataType )
				: this( id, code, name, text, description, args, dataType, false )
			{
			}

			/// <summary>
			/// Initializes a new function statement instance.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="text">The text.</param>
			/// <param name="description">The description.</param>
			/// <param name="args">The args.</param>
			/// <param name="dataType">Type of the data.</param>
			/// <param name="deprecated">if set to <c>true</c> [deprecated].</param>
			public FunctionStatement( string id, string code, string name, string text, string description, FunctionArgument[] args, DataType dataType, bool deprecated )
				: base( id, code, name, Type.Function, dataType )
			{
				this.text = text;
				this.description = description;
				this.args = args;
				this.deprecated = deprecated;
			}

			public override object Clone()
			{
				// The args array is shared with the clone rather than copied.
				return new FunctionStatement( Id, Code, Name, this.text, this.description, this.args, this.DataType );
			}
		}

		/// <summary>
		/// Defines a internal bracket statement. 
		/// </summary>
		[Serializable]
		internal class BracketStatement : Statement
		{
			public BracketType BracketType
			{
				get { return bracketType; }
			}
			private BracketType bracketType;

			/// <summary>
			/// Initializes a new bracket statement instance.
			/// </summary>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="bracketType">Type of the bracket.</param>
			public BracketStatement( string code, string name, BracketType bracketType )
				: base( string.Empty, code, name, Type.Bracket, DataType.None )
			{
				this.bracketType = bracketType;
			}

			public override object Clone()
			{
				return new BracketStatement( Code, Name, bracketType );
			}
		}

		/// <summary>
		/// Defines a internal code statement. 
		/// </summary>
		[Serializable]
		internal class CodeStatement : Statement
		{
			public CodeType CodeType
			{
				get { return codeType; }
			}
			private CodeType codeType;

			/// <summary>
			/// Initializes a new code statement instance.
			/// </summary>
			/// <param name="code">The code.</param>
			/// <param name="name">The name.</param>
			/// <param name="codeType">Type of the code.</param>
			public CodeStatement( string code, string name, CodeType codeType )
				: base( string.Empty, code, name, Type.None, DataType.None )
			{
				this.codeType = codeType;
			}

			public override object Clone()
			{
				return new CodeStatement( Code, Name, codeType );
			}
		}

		/// <summary>
		/// Defines a argument/parameter for a function statement. 
		/// </summary>
		[Serializable]
		public class FunctionArgument
		{
			/// <summary>
			/// Constant means any value of DataType; Comparator means the argument slot takes a
			/// comparator of that data type.
			/// </summary>
			public Type Type
			{
				get { return type; }
			}
			private Type type;

			public DataType DataType
			{
				get { return dataType; }
			}
			private DataType dataType;

			public virtual string Description
			{
				get { return Text.GetLocal( Assembly.GetExecutingAssembly(), description ); }
			}
			private string description;

			/// <summary>
			/// Initializes a new function argument instance.
			/// </summary>
			/// <param name="type">The type.</param>
			/// <param name="dataType">The data type.</param>
			/// <param name="description">The description.</param>
			public FunctionArgument( Type type, DataType dataType, string description )
			{
				this.type = type;
				this.dataType = dataType;
				this.description = description;
			}
		}

		/// <summary>
		/// Defines a collection of statements.
		/// </summary>
		public class OperatorCollection : StatementCollection
		{
			internal OperatorCollection()
			{
				// Off by default so operators keep insertion order. Clear switches sorting back
				// on.
				SortEnabled = false;
			}

			public void Add( OperatorStatement item )
			{
				base.Add( item );
			}

			/// <summary>
			/// Adds the specified item.
			/// </summary>
			/// <param name="item">The item.</param>
			public override void Add( Statement item )
			{
				if( item is OperatorStatement )
					base.Add( item );
				else
					throw new ArgumentException( "Invalid argument type." );
			}
		}

		/// <summary>
		/// Defines a collection of statements.
		/// </summary>
		public class ComparatorCollection : StatementCollection
		{
			internal ComparatorCollection()
			{
				SortEnabled = false;
			}

			public void Add( ComparatorStatement item )
			{
				base.Add( item );
			}

			/// <summary>
			/// Adds the specified item.
			/// </summary>
			/// <param name="item">The item.</param>
			public override void Add( Statement item )
			{
				if( item is ComparatorStatement )
					base.Add( item );
				else
					throw new ArgumentException( "Invalid argument type." );
			}
		}

		/// <summary>
		/// Defines a collection of variables.
		/// </summary>
		public class VariableCollection : StatementCollection
		{
			internal VariableCollection()
			{
			}

			public void Add( VariableStatement item )
			{
				base.Add( item );
			}

			/// <summary>
			/// Adds the specified item.
			/// </summary>
			/// <param name="item">The item.</param>
			public override void Add( Statement item )
			{
				if( item is VariableStatement )
					base.Add( item );
				else
					throw new ArgumentException( "Invalid argument type." );
			}

			/// <summary>
			/// Adds a range of items.
			/// </summary>
			/// <param name="collection">The collection.</param>
			public void AddRange( IEnumerable<VariableStatement> collection )
			{
				// Bulk-added variables keep the caller's order and are appended after everything
				// already present. The previous sort setting is restored afterwards.
				bool sortEnabled = SortEnabled;
				SortEnabled = false;

				foreach( var item in collection )
					base.Add( item );

				SortEnabled = sortEnabled;
			}

			/// <summary>
			/// Adds a default item.
			/// </summary>
			/// <param name="item">The item.</param>
			public void AddDefault( VariableStatement item )
			{
				// Inserting at SortStart and then advancing it keeps defaults in insertion order
				// at the head of their data type list. Sorted Add later begins scanning after
				// them. Example: the first String default goes to index 0 and SortStart becomes 1.
				SortEnabled = false;
				Insert( SortStart[ item.DataType ], item );
				SortStart[ item.DataType ] = SortStart[ item.DataType ] + 1;
				// Sorting is left enabled afterwards, whatever it was before.
				SortEnabled = true;
			}
		}

		/// <summary>
		/// Defines a collection of functions.
		/// </summary>
		public class FunctionCollection : StatementCollection
		{
			internal FunctionCollection()
			{
			}

			public void Add( FunctionStatement item )
			{
				base.Add( item );
			}

			/// <summary>
			/// Adds the specified item.
			/// </summary>
			/// <param name="item">The item.</param>
			public override void Add( Statement item )
			{
				if( item is FunctionStatement )
					base.Add( item );
				else
					throw new ArgumentException( "Invalid argument type." );
			}
		}

		/// <summary>
		/// Defines a collection of statements.
		/// </summary>
		public class StatementCollection : ICollection<Statement>
		{
			/// <summary>
			/// Per data type, the index of the first sorted entry. Entries before it are defaults
			/// placed by AddDefault.
			/// </summary>
			internal Dictionary<DataType, int> SortStart;

			/// <summary>
			/// byId holds every statement, so Count and enumeration use it. Its enumeration order
			/// is the dictionary's, not the per-type display order.
			/// </summary>
			private Dictionary<string, Statement> byId;
			private Dictionary<DataType, List<Statement>> byDataType;

			/// <summary>
			/// Gets the total number of statements.
			/// </summary>
			/// <value>The count.</value>
			public int Count
			{
				get { return byId.Count; }
			}

			/// <summary>
			/// Gets a value indicating whether this collection is read only.
			/// </summary>
			/// <value>Always false.</value>
			bool ICollection<Statement>.IsReadOnly
			{
				get { return false; }
			}


			/// <summary>
			/// A bool indicating whether sorting is enabled.
			/// </summary>
			/// <value>if set to <c>true</c> [sort enabled].</value>
			internal bool SortEnabled = true;

			/// <summary>
			/// Initializes a new collection instance.
			/// </summary>
			public StatementCollection()
			{
				byId = new Dictionary<string, Statement>();
				byDataType = new Dictionary<DataType, List<Statement>>();
				SortStart = new Dictionary<DataType, int>();

				// Each DataType gets a list up front, so indexing byDataType with any defined enum
				// value never misses.
				foreach( DataType dataType in Enum.GetValues( typeof( DataType ) ) )
				{
					byDataType.Add( dataType, new List<Statement>() );
					SortStart.Add( dataType, 0 );
				}
			}

			/// <summary>
			/// Gets the statement for a specific id.
			/// </summary>
			/// <param name="id">The id.</param>
			internal Statement GetStatement( string id )
			{
				Statement result;
				if( byId.TryGetValue( id, out result ) )
					return result;

				return null;
			}

			/// <summary>
			/// Gets the number of statements for a specific data type.
			/// </summary>
			/// <param name="type">The type.</param>
			internal int GetStatementCount( DataType type )
			{
				// An undefined DataType value, not present as a key, throws KeyNotFoundException.
				return byDataType[ type ].Count;
			}

			/// <summary>
			/// Gets the statement for a specific data type and index.
			/// </summary>
			/// <param name="type">The type.</param>
			/// <param name="index">The index.</param>
			internal Statement GetStatement( DataType type, int index )
			{
				return byDataType[ type ][ index ];
			}

			/// <summary>
			/// Gets all statements for a data type.
			/// </summary>
			/// <param name="dataType">The data type.</param>
			internal IEnumerable GetStatements( DataType dataType )
			{
				return byDataType[ dataType ];
			}

			/// <summary>
			/// Adds a statement to the collection.
			/// </summary>
			/// <param name="item">The item.</param>
			/// <exception cref="ArgumentException">An element with the same id already exist in the collection</exception>
			public virtual void Add( Statement item )
			{
				// This runs first so that a duplicate or null id throws before any list is
				// touched, leaving the collection unchanged.
				byId.Add( item.Id, item );

				if( SortEnabled )
				{
					List<Statement> statements = byDataType[ item.DataType ];
					int i = SortStart[ item.DataType ];
					// Linear insertion sort on the localized Name, using a culture-sensitive
					// comparison. A new item goes before the first entry with an equal or greater
					// name. Example: adding "B" to [A, C] gives [A, B, C].
					for( ; i < statements.Count; i++ )
						if( string.Compare( item.Name, statements[ i ].Name ) <= 0 )
							break;

					statements.Insert( i, item );
				}
				else
					byDataType[ item.DataType ].Add( item );
			}

			/// <summary>
			/// Inserts a statement at a specific position in the collection.
			/// </summary>
			/// <param name="index">The index.</param>
			/// <param name="item">The item.</param>
			internal void Insert( int index, Statement item )
			{
				// The index is not checked against SortStart. Callers must keep the entries after
				// SortStart sorted themselves.
				byId.Add( item.Id, item );
				byDataType[ item.DataType ].Insert( index, item );
			}

			/// <summary>
			/// Clears this collection.
			/// </summary>
			public void Clear()
			{
				// This resets the sort state as well as the contents, so subclasses that disable
				// sorting must do so again after Clear.
				SortEnabled = true;

				foreach( DataType dataType in Enum.GetValues( typeof( DataType ) ) )
					SortStart[ dataType ] = 0;

				byId.Clear();
				foreach( List<Statement> statements in byDataType.Values )
					statements.Clear();
			}

			/// <summary>
			/// Determines whether the collection contains the specified statement.
			/// </summary>
			/// <param name="item">The statement.</param>
			public bool Contains( Statement item )
			{
				// This searches values by reference or Equals, which is a linear scan.
				return byId.ContainsValue( item );
			}

			/// <summary>
			/// Removes a statement from the collection.
			/// </summary>
			/// <param name="item">The statement.</param>
			/// <returns>True if statement could be removed.</returns>
			public bool Remove( Statement item )
			{
				// Short-circuit: if the id is not present, the data type list is not touched.
				if( !byId.Remove( item.Id ) )
					return false;

				List<Statement> statements = byDataType[ item.DataType ];
				int index = statements.IndexOf( item );
				if( index < 0 )
					return false;

				statements.RemoveAt( index );
				if( index < SortStart[ item.DataType ] )
					SortStart[ item.DataType ] = SortStart[ item.DataType ] - 1;

				return true;
			}

			void ICollection<Statement>.CopyTo( Statement[] array, int arrayIndex )
			{
				// Copies in byId order, which can differ from the order shown per data type.
				byId.Values.CopyTo( array, arrayIndex );
			}

			IEnumerator<Statement> IEnumerable<Statement>.GetEnumerator()
			{
				return byId.Values.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return byId.Values.GetEnumerator();
			}
		}
	}
}
