/*
 * Defines the data space's collections and DimensionSpaceDef, a dimension definition. Dimensions
 * and measures are keyed by Name, reference columns by Reference, and hierarchies and data columns
 * are read-only wrappers. Dimensions are linked by pairs of ReferenceColumns. AddReferenceColumn
 * puts one column in this dimension's RefColumns that points at the parent, and a matching one in
 * the parent's RefChildColumns. IsMasterDimension, GetDepth, ClearState, FillUpHierarchy and
 * Rename walk those links. TemporaryState decides whether WriteXml writes a dimension at all:
 * ClearState zeroes it along the links and Rename sets it to 1. Setting Text makes the text unique
 * among the data space's dimensions and copies it into the measures' reference columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml ;
using CyraVex.Types;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace
{
	public sealed class DimensionSpaceCollection : KeyedCollection<String, DimensionSpaceDef>
	{
		/// <summary>
		/// Items are added by reference; Add throws if two of them share a Name.
		/// </summary>
		internal DimensionSpaceCollection(DimensionSpaceCollection other)
		{
			foreach ( DimensionSpaceDef dim in other )
				this.Add(dim);
		}
		
		public DimensionSpaceCollection()
		{
		}
		
		/// <summary>
		/// The key is taken from Name when an item is added, which is why Rename removes the
		/// dimension and adds it back.
		/// </summary>
		protected override string GetKeyForItem ( DimensionSpaceDef item )
		{
			return item.Name;
		}
		
		/// <summary>
		/// Returns a new list of the dimensions whose Group matches exactly (case-sensitive). The
		/// list is empty when none match.
		/// </summary>
		public List <DimensionSpaceDef> GetDimsByGroup ( string groupId )
		{
			List <DimensionSpaceDef> l = new List <DimensionSpaceDef> ();
		
			foreach ( DimensionSpaceDef currD in Items )
			{
				if (currD.Group == groupId)
				{
					l.Add(currD);
				}
				
			}

			return l;
		}
		
		/// <summary>
		/// Returns the first dimension for which IsSimilar holds, or null. dim must not be null,
		/// because IsSimilar reads its members.
		/// </summary>
		public DimensionSpaceDef FindSimilarTo ( DimensionSpaceDef dim )
		{
			foreach ( DimensionSpaceDef o in this  )
			{
				if ( o.IsSimilar(dim) )
				{
					return o;
				}
			}
			
			return null;
		}
	}
	
	public sealed class MeasureSpaceCollection : KeyedCollection<String, MeasureSpaceDef>
	{
		protected override string GetKeyForItem ( MeasureSpaceDef item )
		{
			return item.Name;
		}
		
		public MeasureSpaceCollection() : base()
		{
		}
	}
	/// <summary>
	/// ReadOnlyCollection wraps the given list rather than copying it, so later changes to that
	/// list show through.
	/// </summary>
	public sealed class HierarchyCollection : ReadOnlyCollection <DimensionSpaceCollection>
	{
		internal HierarchyCollection ( List <DimensionSpaceCollection> existingCollection ) : base ( existingCollection )
		{
		}
	}
	
	public sealed class ReferenceColumnCollection : KeyedCollection<String, ReferenceColumn>
	{		
		internal ReferenceColumnCollection ()
		{
		}
		
		internal ReferenceColumnCollection ( ReferenceColumnCollection existingList )
		{
			foreach ( ReferenceColumn o in existingList )
			{
				Add ( o );
			}
		}
			
		/// <summary>
		/// The key is Reference. AddReferenceColumn looks a column up by the referenced dimension's
		/// Name, so it keeps at most one column per referenced dimension.
		/// </summary>
		protected override string GetKeyForItem ( ReferenceColumn item )
		{
			return item.Reference ;
		}
	}

	/// <summary>
	/// Wraps the owner's list. MoveColumn and RemoveColumn edit it through Items, so the owner's
	/// list changes as well.
	/// </summary>
	public sealed class DataColumnCollection : ReadOnlyCollection <DataColumn>
	{		
		public enum MoveDirections
		{ Up=0, Down=1 }
		
		internal DataColumnCollection ( List <DataColumn> existingList ) : base(existingList)
		{
		}
		
		/// <summary>
		/// A null or empty variableFieldId matches every field of the variable. Columns whose
		/// Variable is not valid are skipped.
		/// </summary>
		public List <DataColumn> VariableColumns ( string variableId, string variableFieldId )
		{
			List <DataColumn> l = new List <DataColumn> ();
			foreach ( DataColumn c in Items )
			{
				if ( c.Variable.IsValid && c.Variable.Id == variableId ) {
					if ( string.IsNullOrEmpty(variableFieldId) || c.Variable.Field == variableFieldId ) {
						l.Add(c);
					}
				}
			}
			
			return l;
		}
		
		/// <summary>
		/// Example: with [A,B,C], moving B Up finds pos 1, removes B and inserts it at 0, giving
		/// [B,A,C]. Moving A Up or C Down returns false and leaves the list unchanged.
		/// </summary>
		public bool MoveColumn( DataColumn column, MoveDirections direction )
		{
			int pos = base.IndexOf(column);
			switch ( direction )
			{
				case MoveDirections.Up:
					if ( pos == 0 )
						return false;
					break;
				case MoveDirections.Down:
					if ( pos == ( Items.Count - 1 ) )
						return false;
					break;
			}
			// Removing the column first shifts the later items left. That is why Down inserts at
			// pos+1: moving A Down in [A,B,C] gives [B,C], and then [B,A,C].
			Items.Remove(column);
			
			switch ( direction )
			{
				case MoveDirections.Up:
					Items.Insert ( pos - 1 , column );
					break;
				case MoveDirections.Down:
					Items.Insert ( pos + 1 , column );
					break;
			}
			return true;
		}
		
		public bool RemoveColumn ( DataColumn column )
		{
			return Items.Remove ( column );
		}
		
		/// <summary>
		/// Linear search by Name; returns the first match or null.
		/// </summary>
		public DataColumn GetColumnByName ( string columnId )
		{
			DataColumn o = null;
			foreach ( DataColumn c in Items )
			{
				if ( c.Name == columnId )
				{
					o = c; 
					break;
				}
			}
			
			return o;
		}
	}
	
	[TypeConverter(typeof(CyraVex.Types.Attribute.SimpleTypeConverter))]
	public sealed class DimensionSpaceDef : SpaceDef , Designer.Controls.Property.ISimplePropertyComboItem
	{
		private const string IconResourceName = "OLAP.Dimension.ico";

		public const string UNKNOWN_DB_NAME = "???" ;
		
		private const string XML_ATTR_GROUP = "Group" ;
		private const string XML_ATTR_ORDERBY = "OrderBy" ;
		private const string XML_ATTR_VARORDERBY = "VariableBy";
		internal const string XML_ELEM_DIMENSIONSPACE = "DimensionSpace";
		
		/// <summary>
		/// WriteXml writes this dimension only while this value is above zero. Rename sets it to 1,
		/// and ClearState sets linked dimensions to 0.
		/// </summary>
		public int TemporaryState = 0;

		string group ;
		
		ReferenceColumnCollection refColumns;
		ReferenceColumnCollection refChildColumns;
		
		/// <summary>
		/// Both order columns are written as child Column elements. ReadXml gets them back by
		/// matching column names against the OrderBy and VariableBy attributes.
		/// </summary>
		ModelReferenceColumn orderColumn;
		ModelReferenceColumn varOrderColumn;
		
		/// <summary> Unique string that identifies a dimension.</summary>
		[CyraVex.Types.Attribute.SimpleLocalize("DimensionSpaceDef.GroupId.DisplayName","DimensionSpaceDef.GroupId.Description", "Category.Advanced")]
		public string Group {
			get { return group; }
		}
		
		/// <summary> Dimension name on acess.</summary>
		[CyraVex.Types.Attribute.SimpleLocalize("DimensionSpaceDef.Group.DisplayName","DimensionSpaceDef.Group.Description", "Category.Advanced"), ReadOnly (true)]
		public string DBGroupName
		{
			get ; set ;
		}
		
		/// <summary> List of reference columns (children).</summary>
		[Browsable(false)]
		public ReferenceColumnCollection RefChildColumns {
			get { return refChildColumns; }
		}
		
		/// <summary> List of reference columns (masters).</summary>
		[Browsable(false)]
		public ReferenceColumnCollection RefColumns {
			get { return refColumns; }
		}
	
		[DefaultValue(SpaceSortEnum.sortOnServer)]
		[CyraVex.Types.Attribute.SimpleLocalize("MeasureSpaceDef_Sort_DisplayName","MeasureSpaceDef_Sort_Description", "Category.Advanced")]
		public override SpaceSortEnum Sort {
			get {
				return base.Sort;
			}
			set {
				base.Sort = value;
			}
		}
		
		[CyraVex.Types.Attribute.SimpleLocalize("DimensionSpaceDef.OrderColumn.DisplayName","DimensionSpaceDef.OrderColumn.Description", "Category.Order")]
		public ModelReferenceColumn OrderColumn {
			get { return orderColumn; }
			set { orderColumn = value; }
		}
		
		[CyraVex.Types.Attribute.SimpleLocalize("DimensionSpaceDef.VarOrderColumn.DisplayName","DimensionSpaceDef.VarOrderColumn.Description", "Category.Order")]
		public ModelReferenceColumn VarOrderColumn {
			get { return varOrderColumn; }
			set { varOrderColumn = value; }
		}
		
		[Browsable(false)]
		public override CyraVex.Document.Template.DataSpace.Strings.ObjectDescription Description {
			get {
				return base.Description;
			}
			set {
				base.Description = value;
			}
		}
		
		/// <summary> Missing element text.</summary>
		[CyraVex.Types.Attribute.SimpleLocalize("UndefinedElementName", "DimensionUndefinedElementDescription", "Category.Common")]
		public string UndefinedElementName{
			get ; set ;
		}
		
		#region Construction and equality
		
		/// <summary>
		/// Sort starts as sortOnServer, matching the DefaultValue attribute on the Sort property.
		/// </summary>
		internal DimensionSpaceDef ( DataSpaceTemplate dataSpace , string group, string name , string text , string dbGroupName ) : base ( dataSpace , name , text )
		{
			this.group = group;
			this.DBGroupName = dbGroupName;
			
			this.refColumns = new ReferenceColumnCollection ();
			this.refChildColumns = new ReferenceColumnCollection ();
			this.sort = SpaceSortEnum.sortOnServer;
		}
		
		internal DimensionSpaceDef ( DataSpaceTemplate dataSpace , string group, string name , string text ) : this ( dataSpace , group , name , text , null )
		{
		}
		
		/// <summary>
		/// The collections must exist before ReadXml runs, because it clears and fills them.
		/// </summary>
		internal DimensionSpaceDef ( DataSpaceTemplate dataSpace , XmlReader xml ) : base ( dataSpace )
		{
			this.refColumns = new ReferenceColumnCollection ();
			this.refChildColumns = new ReferenceColumnCollection ();
			this.sort = SpaceSortEnum.sortOnServer;
			ReadXml ( xml ) ;
		}
		
		/// <summary>
		/// Name, reference columns and DBGroupName are not compared, so dimensions with different
		/// names can be similar. Text goes through the property, which falls back to the group.
		/// </summary>
		public bool IsSimilar ( DimensionSpaceDef other )
		{
			return	other.DataSpace == DataSpace &&
					other.Group == this.Group && 
					other.Description == this.Description &&
					other.OrderColumn == this.OrderColumn &&
					other.Sort == this.Sort &&
					other.Text == this.Text;
		}
		
		#endregion
		
		/// <summary>
		/// If this dimension already references the parent, the existing column is returned and the
		/// parent is left alone. Otherwise two columns are made. The first, named "R"+name, goes
		/// into the parent's RefChildColumns and points back here. The second, named name, goes
		/// into this dimension's RefColumns and points at the parent; it is the one returned.
		/// Example: name "Region" puts "RRegion" on the parent.
		/// </summary>
		internal ReferenceColumn AddReferenceColumn ( string name , DimensionSpaceDef parentDimension )
		{
			ReferenceColumn result;
			if ( !refColumns.Contains(parentDimension.Name) ) {
				result = new ReferenceColumn  (parentDimension, "R" + name, this.ToString(), Name);
				parentDimension.refChildColumns.Add(result);
				result = new ReferenceColumn ( this , name , parentDimension.ToString() , parentDimension.Name ) ;
				refColumns.Add(result);
			} else {
				result = refColumns[parentDimension.Name];
			}
			
			return result;
		}
	
		/// <summary>
		/// Remove referencia da dimensao
		/// </summary>
		public bool RemoveReferenceColumn ( ReferenceColumn refColumnToRemove )
		{
			if ( refColumnToRemove == null )
			{ throw new ArgumentNullException ( "refColumnToRemove" ) ; }
			
			// Only this dimension's RefColumns change; the parent's RefChildColumns entry is
			// untouched.
			if ( !refColumns.Contains( refColumnToRemove ))
			{ throw new ArgumentOutOfRangeException ( "refColumnToRemove" , string.Format ( "Reference column '{0}' does not exist." , refColumnToRemove.ToString()) ) ; }
			
			return refColumns.Remove ( refColumnToRemove );
		}
		
		/// <summary>
		/// Follows RefChildColumns downward recursively; returns true when the given dimension is
		/// reachable below this one.
		/// </summary>
		internal bool IsMasterDimension ( DimensionSpaceDef dimension )
		{
			if ( refChildColumns != null )
			{
				foreach ( ReferenceColumn column in refChildColumns )
				{
					DimensionSpaceDef childDimension = column.RefObject as DimensionSpaceDef ;
					if ( childDimension != null )
					{
						if ( childDimension == dimension )
						{ return true ; }
						else if ( childDimension.IsMasterDimension ( dimension ) )
						{ return true ; }
					}
				}
			}
			return false ;
		}

		/// <summary>
		/// The reference-based order column gets type TYPE_CALCULATIONMODEL_REFERENCE from the
		/// ModelReferenceColumn constructor.
		/// </summary>
		internal void CreateParentChildOrder ( string name , string text , string reference )
		{
			orderColumn = new ModelReferenceColumn ( this , name , text , reference ) ;
		}
		
		/// <summary>
		/// The variable order column's type (1, 2 or 3) is derived from dbType in the
		/// ModelReferenceColumn constructor.
		/// </summary>
		internal void CreateVariableOrder ( string name , string text , string variableId , string fieldId , Types.Time.Granularity granularity , Types.Data.DbType dbType )
		{
			varOrderColumn = new ModelReferenceColumn ( this , name , text , variableId , fieldId , granularity , dbType ) ;
		}

		public string ToComboString()
		{
			return base.Text;
		}
		
		public System.Drawing.Image ToComboIcon()
		{
			return CyraVex.Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), IconResourceName).ToBitmap();
		}

		#region Read and Write

		public override void ReadXml(XmlReader xml)
		{
			if ( xml == null )
				throw new ArgumentNullException("xml");
			
			// The reference collections are cleared so that reading again replaces them instead of
			// appending. The order columns are not reset here.
			this.refColumns.Clear();
			this.refChildColumns.Clear();

			try {
				base.ReadXml( xml);
				
				string orderBy = xml.GetAttribute(XML_ATTR_ORDERBY);
				string varOrderBy = xml.GetAttribute(XML_ATTR_VARORDERBY);
				group = xml.GetAttribute(XML_ATTR_GROUP);
	
				if ( ! xml.IsEmptyElement )
				{
					// Reads up to this dimension's own end tag. Each Column element is handed to
					// its column's ReadXml, which consumes that element's content.
					while ( xml.Read() )
					{
						if ( xml.NodeType == XmlNodeType.Element && xml.Name == "Column" )
						{
							int type = Helper.TryParseInt(xml.GetAttribute("Type"), 0);
							// Types 1 to 3 and 128 are the ModelReferenceColumn types. Anything
							// else, including a missing Type that defaults to 0, becomes a plain
							// ReferenceColumn. A model column that matches neither OrderBy nor
							// VariableBy is read and then dropped.
							if ( type >= 1 && type <= 3 || type == ModelReferenceColumn.TYPE_CALCULATIONMODEL_REFERENCE )
							{
								ModelReferenceColumn mc = new ModelReferenceColumn ( this ) ;
								mc.ReadXml ( xml ) ;
								if ( orderBy == mc.Name)
									orderColumn = mc;
								if ( varOrderBy == mc.Name)
									varOrderColumn = mc;
							} else {
								ReferenceColumn c = new ReferenceColumn( this );
								c.ReadXml ( xml ) ;
								refColumns.Add(c);
							}
						}
						else if ( xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_DIMENSIONSPACE )
							break;
					}
				}
			} catch ( Exception except ) {
				// Any failure while reading, including a null argument passed down, is wrapped in
				// a CyraVexException.
				throw new CyraVex.Types.CyraVexException ( except );
			}
		}
		
		public override void WriteXml(XmlWriter xml)
		{
			if ( xml == null )
				throw new ArgumentNullException("xml");
			
			try {
					// A dimension whose TemporaryState is zero or below writes nothing, not even
					// an empty element.
					if ( TemporaryState > 0 )
					{
						xml.WriteStartElement( XML_ELEM_DIMENSIONSPACE ) ;
						
						base.WriteXml( xml ) ;
							
						// All attributes must be written before the first child element. That is
						// why both order columns and the reference columns follow the attribute
						// calls.
						if ( !string.IsNullOrEmpty ( group ) )
							xml.WriteAttributeString ( XML_ATTR_GROUP , group ) ;
						
						if ( orderColumn != null && !string.IsNullOrEmpty ( orderColumn.Reference ) )
							xml.WriteAttributeString ( XML_ATTR_ORDERBY , orderColumn.Name ) ;
						
						if ( varOrderColumn != null && varOrderColumn.Variable != null )
							xml.WriteAttributeString ( XML_ATTR_VARORDERBY , varOrderColumn.Name ) ;
						
						// The same conditions guard the attribute and the column element, so every
						// OrderBy or VariableBy name that is written has a matching Column for
						// ReadXml to find.
						if ( orderColumn != null && !string.IsNullOrEmpty ( orderColumn.Reference ) )
							orderColumn.WriteXml ( xml ) ;

						if ( varOrderColumn != null && varOrderColumn.Variable != null )
							varOrderColumn.WriteXml ( xml ) ;
						
						// Each referenced object name is written at most once, even when several
						// reference columns resolve through GetRealReference to the same object.
						HashSet<string> haveWritten = new HashSet<string>();
						foreach ( ReferenceColumn o in refColumns )
						{
							IList <ReferenceColumn> c = o.GetRealReference() ;
							foreach ( ReferenceColumn r in c )
							{
								if ( r != null && !haveWritten.Contains(r.RefObjectName) ) {
									haveWritten.Add(r.RefObjectName);
									r.WriteXml(xml, Name);
								}
							}
						}
						
						xml.WriteFullEndElement ( ) ;
				}
			} catch ( Exception except ) {
				throw new CyraVex.Types.CyraVexException ( except );
			}
		}
		
		#endregion
		
		/// <summary>
		/// The getter falls back to the group when no text is set. With a DataSpace, an empty value
		/// resets the text to the group, and any other value is made unique among the other
		/// dimensions' texts. The result is then copied into the first reference column of each
		/// measure whose Reference equals this Name.
		/// </summary>
		public override string Text {
			get { 
				if ( !string.IsNullOrEmpty(text))
					return text;
				
				return group;
			}
			set {
				if(DataSpace != null)
				{
					if ( string.IsNullOrEmpty ( value ) ) {
						base.Text = group;
					} else {
						base.Text = Helper.GetUniqueText ( value, DataSpace.GetDimensionSpacesTexts(this));
					}
					foreach ( MeasureSpaceDef o in DataSpace.MeasureSpaces ) {
						foreach (ReferenceColumn c in o.RefColumns) {
							if ( c.Reference == Name) {
								c.Text = base.Text;
								break;
							}
						}
					}
				} else {
					base.Text = value;
				}
			}
		}
		
		public override string ToString()
		{
			// Example: Text "Time" with DBGroupName "DIM_T" gives "Time (DIM_T)". The plain Text
			// is returned when DBGroupName is empty or equal to the stored text.
			if ( string.IsNullOrEmpty ( DBGroupName ) || base.Text == DBGroupName )
				return Text;
			else
				return string.Format( "{0} ({1})" , this.Text , DBGroupName );
		}
		
	
		protected override void SortMethod(Types.Attribute.SimpleAttributes at)
		{
			base.SortMethod(at);
			// The Sort property is hidden in the property grid for any kind of time dimension.
			if ( DataSpace.IsTimeDimension ( this, TimeDimensionTypeEnum.AnyTimeDimension ) ) {
				at.IsBrowsable = false;
			} else {
				at.IsBrowsable = true;
			}
		}
		
		/// <summary>
		/// DBGroupName is cleared, so from now on ToString shows only the Text.
		/// </summary>
		public void SetGroup ( string groupIdStr )
		{
			this.group = groupIdStr;
			this.DBGroupName = null;
		}
		
		/// <summary>
		/// Counts this dimension plus every dimension below it, recursively. Example: A with
		/// children B and C, where B has child D, gives 1 + (1+1) + 1 = 4.
		/// </summary>
		internal int GetDepth()
		{
			int result = 1 ;
			foreach ( ReferenceColumn o in refChildColumns )
			{
				DimensionSpaceDef c = o.RefObject as DimensionSpaceDef ;
				if ( c != null )
				{
					result += c.GetDepth() ;
				}
			}
			return result ;
		}
		
		/// <summary>
		/// Zeroes TemporaryState for every dimension below this one, but not for this one.
		/// </summary>
		void ClearLowState()
		{
			foreach ( ReferenceColumn o in refChildColumns )
			{
				DimensionSpaceDef c = o.RefObject as DimensionSpaceDef ;
				if ( c != null )
				{
					c.ClearLowState() ;
					c.TemporaryState = 0 ;
				}
			}
		}
		
		/// <summary>
		/// Walks up through RefColumns and zeroes each dimension above. When onlyUpper is false it
		/// also clears those below. This dimension's own state is never changed.
		/// </summary>
		internal void ClearState( bool onlyUpper )
		{
			foreach ( ReferenceColumn o in refColumns )
			{
				DimensionSpaceDef c = o.RefObject as DimensionSpaceDef ;
				if ( c != null )
				{
					c.ClearState(true) ;
					c.TemporaryState = 0 ;
				}
			}
			if ( !onlyUpper )
				ClearLowState() ;
		}
		
		/// <summary>
		/// Collects every linked dimension in both directions, keyed by Group, with null stored as
		/// "". The Contains check stops revisits. A later dimension with the same Group as one
		/// already in the table is not added or followed.
		/// </summary>
		internal void FillUpHierarchy ( System.Collections.Hashtable hash )
		{
			string key = Group ?? string.Empty ;
			if ( hash.Contains( key ) ) return ;
			hash.Add ( key , this ) ;
			
			foreach ( ReferenceColumn column in refColumns )
			{
				DimensionSpaceDef dim = column.RefObject as DimensionSpaceDef ;
				if ( dim != null )
					dim.FillUpHierarchy(hash);
			}
			
			foreach ( ReferenceColumn column in refChildColumns )
			{
				DimensionSpaceDef dim = column.RefObject as DimensionSpaceDef ;
				if ( dim != null )
					dim.FillUpHierarchy(hash);
			}
		}
	
		#region Rename
		
		/// <summary>
		/// The dimension is removed first because the collection key is Name. Linked columns on
		/// both sides that pointed at the old name are repointed. Then the name and the stored text
		/// change (base.Text skips the uniqueness step) and the dimension is marked for writing. It
		/// is added back only if no dimension already uses the new name.
		/// </summary>
		private void Rename ( string newName , string newText )
		{
			DataSpace.DimensionSpaces.Remove(this);
			
			foreach ( ReferenceColumn col1 in refChildColumns )
			{
				foreach ( ReferenceColumn col2 in ( col1.RefObject as DimensionSpaceDef).refColumns )
				{
					if ( col2.Reference == this.Name )
						col2.Reference = newName;
				}
			}
			
			foreach ( ReferenceColumn col1 in refColumns )
			{
				foreach ( ReferenceColumn col2 in ( col1.RefObject as DimensionSpaceDef).refChildColumns )
				{
					if ( col2.Reference == this.Name )
						col2.Reference = newName ;
				}
			}
			
			Name = newName ;
			base.Text = newText ;
			TemporaryState = 1 ;
			if ( !DataSpace.DimensionSpaces.Contains(Name) )
				DataSpace.DimensionSpaces.Add(this);
		}
		
		#endregion
	
		/// <summary>
		/// Takes the other dimension's name and text through Rename, then copies its display and
		/// order settings. The order columns are assigned as shared references.
		/// </summary>
		public void CopyLight ( DimensionSpaceDef dimension )
		{
			this.Rename ( dimension.Name , dimension.Text );
			this.Description = dimension.Description;
			this.DBGroupName = dimension.DBGroupName;
			this.OrderColumn = dimension.OrderColumn;
			this.VarOrderColumn = dimension.VarOrderColumn;
			this.UndefinedElementName = dimension.UndefinedElementName;
			this.Sort = dimension.Sort;
		}
	}
}
