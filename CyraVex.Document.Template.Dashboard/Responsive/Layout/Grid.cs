/*
 * Grid is the root of a responsive layout, an ordered list of rows whose cells hold items. It
 * keeps the dashboard context and pushes any new context down through Rows. It serializes as a
 * Grid element wrapping Rows, and Clone reuses that by writing to memory and reading back into a
 * new Grid with the same context.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Item.Responsive;
using Utils = CyraVex.Types.Util.Utils;

namespace CyraVex.Document.Template.Dashboard.Responsive.Layout
{
    public class Grid: IIdentityItem, IXmlSerializable
    {    
    	public const string Tag = "Grid";
    	
    	public string Id { get; private set; }

    	private DashboardDocument.DashboardContext context;	
    	public DashboardDocument.DashboardContext Context
    	{
    		get { return context; }
    		// Assigning the field and passing it down in one step keeps every row and cell on the
    		// grid's context.
    		set { Rows.SetContext(context = value); }
    	}
    	
    	public Rows Rows { get; private set; }
    	
		public Grid(DashboardDocument.DashboardContext context)
		{
			this.context = context;
			Rows = new Rows(context);
		}
		
    	public Grid Clone()
    	{
    		// The copy is an XML round trip, so only what WriteXml emits is carried over.
    		MemoryStream s = new MemoryStream();
    		XmlWriter xml = XmlWriter.Create(s);
    		WriteXml(xml);
    		xml.Flush(); xml.Close();
    		
    		// Rewind so the reader starts at the Grid element just written.
    		s.Position = 0;
    		
    		XmlReader r = XmlReader.Create(s);
    		Grid g = new Grid(context);
    		g.ReadXml(r);
    		r.Close();
    		
    		return g;
    	}
    	
    	public List<IIdentityItem> GetAllItems()
    	{
    		List<IIdentityItem> result = new List<IIdentityItem>();
    		foreach (Row row in Rows)
    		{
    			result.AddRange(row.GetAllItems());
    		}
    		return result;
    	}
    	
    	public int GetMaxHeight()
    	{
    		int result = 0;
    		// Rows stack vertically, so the total is their sum; rows of 100 and 250 give 350, and
    		// each Row.Height already includes taller items.
    		foreach (Row row in Rows)
    		{
    			result += row.Height;
    		}
    		return result;
    	}
    	
    	#region IXmlSerializable Members
		public XmlSchema GetSchema()
		{
			return null;
		}
		
		public void ReadXml(System.Xml.XmlReader reader)
        {
            // Rows.ReadXml then looks for its own Rows tag inside this element.
            XmlUtil.ReadTo(reader, Tag);
            Rows.ReadXml(reader);
        }
		
		public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(Tag);
            Rows.WriteXml(writer);
            writer.WriteEndElement();
        }
		#endregion
    }
}
