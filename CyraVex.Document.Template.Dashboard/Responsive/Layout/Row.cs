/*
 * Row is one horizontal band of the responsive grid, with a column count (12 by default), a list
 * of cells and a stored height. Height reports the larger of the stored height and the tallest
 * fixed-height item in its cells, so the row grows to fit its content while the stored value stays
 * as set. GetOccupiedColumns marks which column slots the cells' items cover, optionally ignoring
 * one item. XML output leaves out Columns and Height when they equal the defaults, and ReadXml
 * restores the defaults when those attributes are absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

using System.ComponentModel;

using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Responsive;

namespace CyraVex.Document.Template.Dashboard.Responsive.Layout
{
	[TypeConverter(typeof(SimpleTypeConverter))]
    public class Row
    {
        public const string Tag = "Row";
        private const int DEFAULT_COLUMNS = 12;
        private const int MIN_HEIGHT = 1;
        private const int DEFAULT_HEIGHT = 100;

    	private DashboardDocument.DashboardContext context;
    	
        [Browsable(false)]
    	public int Columns { get; set; }
    	
    	[Browsable(false)]
    	public Cells Cells { get; private set; }
    	
        private int height = DEFAULT_HEIGHT;        
        [SimpleLocalizeAttribute("RespItem.Height", "RespItem.Row.Height", "Property.Category.Layout")]
        public int Height
        {
        	get
        	{
				// The stored height is a floor that taller fixed items raise; stored 100 with
				// items of 80 and 180 gives 180, and auto items (-1) are ignored.
				int result = height;
				
        		foreach (Cell cell in Cells)
        		{        			 
        		    IResponsiveItem ri = cell.Item as IResponsiveItem;
        			if (ri != null &&
        			    ri.Height != -1 &&
        			    ri.Height > result)
        			{
        				result = ri.Height;
        			}
        		}
        		
        		return result;
        	}
        	set
        	{
        		// Values below 1, including 0 and -1, are clamped to 1, so a row never stores auto
        		// height.
        		if (value < MIN_HEIGHT)
        		{
        			this.height = MIN_HEIGHT;
        			return;
        		}
        		
				this.height = value;
        	}
        }



    	public Row(DashboardDocument.DashboardContext context)
		{
			this.context = context;
			this.Columns = DEFAULT_COLUMNS;
			this.Cells = new Cells(context);
		}
    	
    	public void SetContext(DashboardDocument.DashboardContext context)
    	{
    		Cells.SetContext(this.context = context);
    	}
    	
    	public bool[] GetOccupiedColumns(string omitItemId)
    	{
    		// One flag per column. Each cell's X and Span must fit inside Columns, since the loop
    		// writes indexes X to X+Span-1; for example, X=3 and Span=4 marks columns 3 to 6.
    		bool[] result = new bool[Columns];
    		
    		foreach (Cell cell in Cells)
    		{
    			// Cells without an item occupy no columns.
    			if (cell.Item != null)
    			{
    				// With omitItemId null every item counts; otherwise that item's own columns
    				// are reported as free.
    				if (omitItemId == null || cell.Item.Id != omitItemId)
    				{
						for (int i = cell.X; i < cell.X + cell.Span; i++)
						{
							result[i] = true;
						}
    				}
    			}
    		}
    		
    		return result;
    	}
    	
    	public bool[] GetOccupiedColumns()
    	{
    		return GetOccupiedColumns(null);
    	}
    	
    	public List<IIdentityItem> GetAllItems()
    	{
    		List<IIdentityItem> result = new List<IIdentityItem>();    		
    		foreach (Cell cell in Cells)
    		{
    			if (cell.Item != null)
    			{
    				result.Add(cell.Item);
    			}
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
            XmlUtil.ReadTo(reader, Tag);            
            Columns = XmlUtil.ToInt32(reader.GetAttribute("Columns"), DEFAULT_COLUMNS);
            // Writes the field directly, so the setter's MIN_HEIGHT clamp is not applied to loaded
            // values.
            height = XmlUtil.ToInt32(reader.GetAttribute("Height"), DEFAULT_HEIGHT);
            Cells.ReadXml(reader);
        }
		
		public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(Tag);
            if (Columns != DEFAULT_COLUMNS)
            {
            	writer.WriteAttributeString("Columns", XmlUtil.ToString(Columns));
            }
            // Uses the stored height rather than the Height getter, so growth caused by items is
            // never saved into the row.
            if (height != DEFAULT_HEIGHT)
            {
            	writer.WriteAttributeString("Height", XmlUtil.ToString(height));
            }
            
            // Cells are written inside the Row element, before it is closed.
            Cells.WriteXml(writer);
            writer.WriteEndElement();
        }
		#endregion
    }
}
