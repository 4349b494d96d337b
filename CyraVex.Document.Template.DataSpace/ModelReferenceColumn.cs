/*
 * A reference column with an integer type and an optional VariableDescriptor, used by
 * DimensionSpaceDef for its two order columns. Type 128 marks an order based on a reference; types
 * 1 to 3 mark a variable order, chosen from the database type. The ReadEndElement and
 * WriteEndElement overrides handle the type, the reference and a nested Variable element within
 * the base column's XML handling.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.DataSpace.Strings;
using System.Xml ;
using CyraVex.Types;
using CyraVex.Types.Data;

namespace CyraVex.Document.Template.DataSpace
{
	public class ModelReferenceColumn : ReferenceBaseColumn
	{
		/// <summary>
		/// Lies outside 1 to 3, so DimensionSpaceDef.ReadXml can tell both kinds of model column
		/// apart from plain reference columns.
		/// </summary>
		internal const int TYPE_CALCULATIONMODEL_REFERENCE = 128 ;
		
		int type;
		VariableDescriptor variable ;
		
		[Browsable (false)]
		public VariableDescriptor Variable{
			get { return variable; }
			set { variable = value; }
		}
	
		internal ModelReferenceColumn ( DimensionSpaceDef container ) : base ( container )
		{ }
		
		public ModelReferenceColumn ( DimensionSpaceDef spaceDef , string name , string text , string reference ) : base ( spaceDef , name , text , reference )
		{
			type = TYPE_CALCULATIONMODEL_REFERENCE ;
		}
		
		/// <summary>
		/// No reference is passed on, and dbType picks the type. Example: Date gives 3, Long gives
		/// 2, and any type not listed gives 1.
		/// </summary>
		public ModelReferenceColumn ( DimensionSpaceDef spaceDef , string name , string text , string variableId , string fieldId , Types.Time.Granularity granularity , DbType dbType ) : this ( spaceDef , name , text , null )
		{
			this.variable = new VariableDescriptor ( this , variableId , fieldId , granularity ) ;
			switch ( dbType )
			{
				case DbType.Integer:
				case DbType.Long:
					type = 2 ;
					break;
				case DbType.Date:
				case DbType.Time:
					type = 3 ;
					break;
				default:
					type = 1 ;
					break;
			}
		}

		public override string Text {
			get {
				return base.Text ;
			}
			set {
				base.Text = value ; 
			}
		}
		
		[Browsable(false)]
		public override ObjectDescription Description {
			get {
				return base.Description;
			}
			set {
				base.Description = value;
			}
		}
		
		protected override void TextPropertyGrid(Types.Attribute.SimpleAttributes at)
		{
			// Text is hidden in the property grid for these columns.
			at.IsBrowsable = false ;
		}
		
		protected override void ReadEndElement(System.Xml.XmlReader xml)
		{
			if ( xml.NodeType == XmlNodeType.Element && xml.Name == XML_ELEM_COLUMN )
			{
				// A missing or non-numeric Type attribute makes XmlConvert.ToInt32 throw.
				type = XmlConvert.ToInt32 ( xml.GetAttribute(XML_ATTR_TYPE)) ;
				reference = xml.GetAttribute(XML_ATTR_REFERENCE) ;
				if ( xml.IsEmptyElement )
					return ;
				
				// Reads up to this Column's end tag. Each Variable child replaces variable, so the
				// last one wins; other elements are ignored.
				while ( xml.Read() )
				{
					if ( xml.NodeType == XmlNodeType.Element )
					{
						if ( xml.Name == "Variable" )
						{
							variable = new VariableDescriptor( this );
							variable.ReadXml ( xml ) ;
						}
					} else if ( xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_COLUMN )
						break ;
				}
			}
		}
		
		protected override void WriteEndElement(System.Xml.XmlWriter xml)
		{
			// The type is always written. The reference is written only when it is not blank, so
			// variable orders leave it out. The base class runs last, after this column's
			// attributes and Variable element.
			xml.WriteAttributeString ( XML_ATTR_TYPE , XmlConvert.ToString(type) ) ;
			if ( !string.IsNullOrWhiteSpace(reference) )
				xml.WriteAttributeString ( XML_ATTR_REFERENCE , reference ) ;
			if ( variable != null )
				variable.WriteXml ( xml ) ;
			base.WriteEndElement(xml);
		}
	}
}
