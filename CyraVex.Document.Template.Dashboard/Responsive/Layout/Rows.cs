/*
 * Rows is the top-to-bottom list of a grid's rows and carries the dashboard context handed to each
 * row it holds or creates. MoveRow shifts one row a single place up or down. ReadXml replaces the
 * whole list from a Rows element, and WriteXml writes each row in order.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Responsive.Layout
{
    public class Rows: List<Row>
    {
		public const string Tag = "Rows";

		private DashboardDocument.DashboardContext context;
		public Rows(DashboardDocument.DashboardContext context)
		{
			this.context = context;
		}
		
    	public void SetContext(DashboardDocument.DashboardContext context)
    	{
    		this.context = context;
    		foreach (Row row in this)
			{
				row.SetContext(this.context);
			}
    	}
    	
    	public bool MoveRow(int rowIndex, bool up)
    	{
    		// An out-of-range index or a move past either end returns false and leaves the list
    		// unchanged.
    		if (rowIndex < 0 || rowIndex >= Count)
    			return false;
    		if (rowIndex == 0 && up)
    			return false;
    		if (rowIndex == Count - 1 && !up)
    			return false;
    		
    		Row row = this[rowIndex];
    		RemoveAt(rowIndex);
    		// After RemoveAt the later indexes shift down, yet inserting at rowIndex+1 still lands
    		// the row one place lower; moving index 1 down in [A,B,C] gives [A,C,B].
    		Insert(up ? rowIndex - 1 : rowIndex + 1, row);
    		return true;    		
    	}
    	
    	#region IXmlSerializable Members
		public XmlSchema GetSchema()
		{
			return null;
		}
		
		public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlUtil.ReadTo(reader, Tag);
            
            // A missing or self-closing Rows element leaves the current list as it is; only a
            // non-empty element clears it first.
            if (reader.Name == Tag && !reader.IsEmptyElement)
            {
            	Clear();
            	
            	while (XmlUtil.Read(reader))
            	{
            		if (reader.Name == Row.Tag && reader.NodeType == XmlNodeType.Element)
            		{
            			// Self-closing Row elements are dropped, even if they carry Columns or
            			// Height attributes.
            			if (!reader.IsEmptyElement)
            			{
							// Each new row gets the list's current context.
							Row row = new Row(context);
							row.ReadXml(reader);
							Add(row);
            			}
            		}
            		else if (reader.Name == Tag && reader.NodeType == XmlNodeType.EndElement)
            		{
            			// Stops at the closing Rows tag so the reader is left at the end of this
            			// element.
            			break;
            		}
            	}
            }
        }
		
		public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(Tag);            
            foreach (Row row in this)
            {
            	row.WriteXml(writer);
            }
            
            writer.WriteEndElement();
        }
		#endregion
    }
}
