/*
 * Holds three pieces of formula text (expression, initial value and final block) plus an integer
 * Settings, and persists them as attributes of a "Formula" element. Setting Expression raises
 * ExpressionChanged, and ClearExpression, CopyTo, ReplaceIds and ReadXml all set it through the
 * property. ReplaceIds renames variable ids in all three texts by passing each one to
 * ReplaceFormulaIds. That method parses the text with the designer's EditorSource and rewrites the
 * variable tokens. When parsing fails or the token checksum does not match, it falls back to a
 * plain "[old]" to "[new]" text substitution.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace CyraVex.Document.Template.DataSpace
{
	public sealed class FormulaDescriptor : System.Xml.Serialization.IXmlSerializable
	{
		internal const string XML_ELEM_FORMULA = "Formula";
		const string XML_ATTR_EXPRESSION = "Expression";
		const string XML_ATTR_INITIAL_VALUE = "InitialValue" ;
		const string XML_ATTR_FINAL_BLOCK = "FinalBlock" ;
		const string XML_ATTR_SETTINGS = "Settings" ;
		
		string expression;
		string initialValue;
		string finalBlock;

		public event ExpressionChangedDelegate ExpressionChanged ;

		[Browsable(false)]
		public string Expression {
			get { return expression; }
			set	{
				expression = value;
				if ( ExpressionChanged != null )
					ExpressionChanged ( expression ) ;
			}
		}
		
		[Browsable(false)]
		public string InitialValue {
			get { return initialValue; }
			set { initialValue = value; }
		}
		
		[Browsable(false)]
		public string FinalBlock {
			get { return finalBlock; }
			set { finalBlock = value; }
		}
		
		[Browsable(false)]
		public bool IsValid {
			// True as soon as any one of the three texts is non-empty; Settings plays no part.
			get { return !String.IsNullOrEmpty( initialValue ) || !String.IsNullOrEmpty( expression ) || !String.IsNullOrEmpty( finalBlock ) ; } 
		}
		
		[Browsable(false)]
		public int Settings {
			get; set ;
		}
	
		public delegate void ExpressionChangedDelegate ( string expression ) ;

		/// <summary>
		/// Expression is always set to empty, which raises ExpressionChanged. FinalBlock and
		/// InitialValue change only when they are not null, so a null stays null and WriteXml keeps
		/// omitting it.
		/// </summary>
		public void ClearExpression()
		{
			Settings = 0;
			Expression = string.Empty;
			if ( FinalBlock != null )
				FinalBlock = string.Empty;
			if ( InitialValue != null )
				InitialValue = string.Empty;
		}
		
		public void CopyTo ( FormulaDescriptor target )
		{
			// A null target is ignored without error.
			if ( target == null )
				return;
			
			// Writing through the Expression property raises ExpressionChanged on the target, not
			// on this descriptor.
			target.Expression = this.expression ;
			target.FinalBlock = this.finalBlock ;
			target.InitialValue = this.initialValue ;
			target.Settings = this.Settings;
		}
		
		#region Replacement
		
		/// <summary>
		/// Renames ids inside one formula text. Example: with the map {"a" to "b"}, a variable
		/// token with id "a" and any literal "[a]" both end up as "b" and "[b]".
		/// </summary>
		private static string ReplaceFormula ( string text , System.Collections.Generic.Dictionary <string,string> oldAndNew )
		{
			Designer.Editor.EditorSource es = new Designer.Editor.EditorSource () ;
			Designer.Editor.EditorSource.FromSourceInfo fromSource = es.FromSource ( text ) ;

			// For expressions with blocks (text the editor cannot read as tokens), only a plain "[old]" to "[new]" text swap is done.
			if ( ( fromSource & Designer.Editor.EditorSource.FromSourceInfo.SourceError ) == Designer.Editor.EditorSource.FromSourceInfo.SourceError )
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder ( text ) ;
				foreach ( string s in oldAndNew.Keys )
				{
					builder.Replace ( "[" + s + "]" , "[" + oldAndNew[s] + "]" ) ;
				}
				return builder.ToString() ;
			}
			
			// A token payload whose checksum fails no longer matches its text (edited by hand).
			bool isExpression = ( fromSource & Designer.Editor.EditorSource.FromSourceInfo.CrcFail ) != Designer.Editor.EditorSource.FromSourceInfo.CrcFail ;
			
			// When the checksum fails, the bracket swap runs first and the text is parsed again,
			// so the token walk below works on the swapped text.
			if ( !isExpression )
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder ( text ) ;
				foreach ( string s in oldAndNew.Keys )
				{
					builder.Replace ( "[" + s + "]" , "[" + oldAndNew[s] + "]" ) ;
				}
				text = builder.ToString() ;
				fromSource = es.FromSource ( text ) ;
			}
										
			// Only variable tokens whose Id is a key in the map get a new id; every other token is
			// left unchanged.
			foreach ( Designer.Editor.EditorSource.Source item in es.Items )
			{
				if ( item.Type == Designer.Editor.EditorContext.Type.Variable )
				{
					Designer.Editor.EditorSource.VariableSource variable = ( Designer.Editor.EditorSource.VariableSource ) item ;
					if ( oldAndNew.ContainsKey(variable.Id) )
						variable.Id = oldAndNew[variable.Id] ;
				}
			}
			
			// The text is rebuilt from the edited tokens, so the token-based renames take effect
			// here.
			text = es.ToSource() ;
			
			// For text that parsed cleanly, the bracket swap also runs after regeneration, so any
			// bracketed old id still present in the rebuilt text is replaced too.
			if ( isExpression )
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder ( text ) ;
				foreach ( string s in oldAndNew.Keys )
				{
					builder.Replace ( "[" + s + "]" , "[" + oldAndNew[s] + "]" ) ;
				}
				text = builder.ToString() ;
			}
			return text ;
		}

		public void ReplaceIds ( Dictionary <string , string> idMatch )
		{
			// All three setters run, so ExpressionChanged is raised even when the expression did
			// not change.
			this.Expression = ReplaceFormulaIds ( expression , idMatch ) ;
			this.FinalBlock = ReplaceFormulaIds ( finalBlock , idMatch ) ;
			this.InitialValue = ReplaceFormulaIds ( initialValue , idMatch ) ;
		}
		
		public static string ReplaceFormulaIds ( string input , System.Collections.Generic.Dictionary <string,string> idMatch )
		{
			// Null or empty input is returned as it is. idMatch must not be null, since its Count
			// is read.
			if ( String.IsNullOrEmpty( input)
			    || idMatch.Count == 0 )
			    return input ;
			
			return ReplaceFormula ( input , idMatch ) ;
		}
		
		#endregion

		internal FormulaDescriptor()
		{}
		
		#region Xml
		
		/// <summary>
		/// Shows the first non-empty text, trimmed and cut to 15 characters, followed by " ...".
		/// Example: " Sum([x]) + 1000000 " trims to 18 characters and becomes "Sum([x]) + 1000
		/// ...". A short text still gets " ..." appended; only an all-empty descriptor returns "".
		/// </summary>
		public override string ToString()
		{
			string content = string.Empty;
			if ( !String.IsNullOrEmpty(expression) )
				content = expression ;
			else if ( !String.IsNullOrEmpty(initialValue) )
				content = initialValue ;
			else if ( !String.IsNullOrEmpty(finalBlock) )
				content = finalBlock ;
			
			content = content.Trim () ;
			if ( content.Length > 15 )
				content = content.Substring( 0 , 15 ) ;
			
			if ( !string.IsNullOrEmpty (content) )
				content += " ...";
			
			return content ;
		}
		
		public void ReadXml ( System.Xml.XmlReader xml )
		{
			// GetAttribute returns null for a missing attribute, so an absent InitialValue or
			// FinalBlock becomes null. The reader is not advanced.
			Expression = xml.GetAttribute(XML_ATTR_EXPRESSION);
			InitialValue = xml.GetAttribute(XML_ATTR_INITIAL_VALUE);
			FinalBlock = xml.GetAttribute(XML_ATTR_FINAL_BLOCK) ;
			string settingsText = xml.GetAttribute(XML_ATTR_SETTINGS) ;
			// Settings keeps its current value when the attribute is absent. int.Parse throws on
			// non-numeric text.
			if ( settingsText != null )
				Settings = int.Parse ( settingsText ) ;
		}
		
		public void WriteXml(System.Xml.XmlWriter xml)
		{
			xml.WriteStartElement( XML_ELEM_FORMULA );
			// The expression attribute is always written. InitialValue and FinalBlock are written
			// only when non-empty, and Settings only when non-zero, which matches the defaults
			// ReadXml falls back to.
			xml.WriteAttributeString( XML_ATTR_EXPRESSION, expression );
			if ( !String.IsNullOrEmpty(initialValue) )
				xml.WriteAttributeString( XML_ATTR_INITIAL_VALUE, initialValue );
			if ( !String.IsNullOrEmpty(finalBlock) )
				xml.WriteAttributeString( XML_ATTR_FINAL_BLOCK, finalBlock );
			if ( this.Settings != 0 )
				xml.WriteAttributeString( XML_ATTR_SETTINGS , Settings.ToString() ) ;
				
			xml.WriteFullEndElement();
		}
		
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		#endregion
	}
}
