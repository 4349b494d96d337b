/*
 * Holds a group id, a negative-selection flag and a collection of object ids, and serializes them
 * as a "Dimension" element through IXmlSerializable. WriteXml opens and closes that element
 * itself. ReadXml instead expects the reader to be positioned on the element already: it reads the
 * attributes from the current node and then hands the reader to the id collection.
 */
using System;
using CyraVex.Types;
using System.Xml ;
using System.Xml.Serialization ;

namespace CyraVex.Document.Template.DataSpace
{
	public sealed class ContextGroup : IXmlSerializable
	{
		internal const string XML_ELEM_GROUPCTX = "Dimension" ;
		const string XML_ATTR_GROUP = "Group" ;
		const string XML_ATTR_NEGATIVE_SELECTION = "NegativeSelection" ;

		ObjectIdCollection objects ;
		string group ;
		bool negativeSelection ;
		
		public bool IsEmpty
		{
			// Null counts as empty as well, because the Objects setter accepts null.
			get { return objects == null || objects.Count == 0 ; }
		}
		
		public ObjectIdCollection Objects
		{
			get { return objects ; }
			set { objects = value ; }
		}
		
		public string Group
		{
			get { return group; }
			set { group = value; }
		}
	
		public bool NegativeSelection
		{
			get { return negativeSelection; }
			set { negativeSelection = value; }
		}
		
		public ContextGroup () : this ( string.Empty )
		{
		}
		
		internal ContextGroup ( string groupId )
		{
			group = groupId ;
			objects = new ObjectIdCollection ();
		}
		
		public ContextGroup Clone ()
		{
			// The ids are copied through ObjectIdCollection.Clone, so the copy shares no
			// collection with this group; Objects must not be null here.
			return new ContextGroup ( Group ) { NegativeSelection  = this.negativeSelection, Objects = this.Objects.Clone () } ;
		}
			
		public override string ToString()
		{
			return group ;
		}
		
		public void ReadXml(XmlReader xml)
		{
			if ( xml == null )
				throw new ArgumentNullException ("xml");
				
			// An element written as self-closing is skipped entirely, so the group, the flag and
			// the objects keep their previous values.
			if ( !xml.IsEmptyElement )
			{
				if ( xml.HasAttributes )
				{
					group = xml.GetAttribute( XML_ATTR_GROUP ) ;
				    string negSel = xml.GetAttribute (XML_ATTR_NEGATIVE_SELECTION) ;
				    // The flag is reset first so that a missing or empty attribute reads as false.
				    // Convert.ToBoolean throws a FormatException for any text other than "True" or
				    // "False" (in any case).
				    negativeSelection = false ;
				    if ( !string.IsNullOrEmpty(negSel) )
				    	negativeSelection = Convert.ToBoolean(negSel) ;
				}
				objects.ReadXml (xml) ;
			}
		}

		public void WriteXml(XmlWriter xml)
		{
			if ( xml == null )
				throw new ArgumentNullException ("xml");
			xml.WriteStartElement ( XML_ELEM_GROUPCTX ) ;
			xml.WriteAttributeString ( XML_ATTR_GROUP , group );
			xml.WriteAttributeString ( XML_ATTR_NEGATIVE_SELECTION , negativeSelection.ToString() );
			if ( objects.Count > 0 )
				objects.WriteXml( xml ) ;
			// WriteFullEndElement always emits a separate end tag, so a group with no objects is
			// not self-closing and still reads back through ReadXml.
			xml.WriteFullEndElement () ;                           
		}

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
	}
}
