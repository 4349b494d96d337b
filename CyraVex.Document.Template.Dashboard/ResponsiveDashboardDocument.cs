using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

using CyraVex.Client;
using CyraVex.Rendering;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Responsive.Layout;

namespace CyraVex.Document.Template.Dashboard
{
	/// <summary>
	/// Document dashboard hỗ trợ hiển thị responsive
	/// </summary>
	public class ResponsiveDashboardDocument : DashboardDocument
	{
		/// <summary>
		/// Tag XML
		/// </summary>
		public const String XML_TAG = "ResponsiveDashboardTemplate";
		
		/// <summary>
		/// Tag XML
		/// </summary>
		private const String XML_ELEM_RESPONSIVE = "Responsive";
		
		/// <summary>
		/// Tag XML
		/// </summary>
		private const String XML_ATTR_CELLSPACING = "CellSpacing";
		
		/// <summary>
		/// Giá trị mặc định của CellSpacing
		/// </summary>
		public const int DEFAULT_CELL_SPACING = 5;
		
		/// <summary>
		/// Lưới chứa item
		/// </summary>
		public Grid Grid { get; set; }
		
		/// <summary>
		/// Khoảng cách giữa các ô
		/// </summary>
		public int CellSpacing { get; set; }
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="client"></param>
		public ResponsiveDashboardDocument(CyraVexClient client) : this(client, new ResponsiveDefaultDocumentFactory(), null)
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="client"></param>
		/// <param name="factory"></param>
		public ResponsiveDashboardDocument(CyraVexClient client, DocumentFactory factory) : this(client, factory, null)
		{
		}
		
        /// <summary>
        /// Khởi tạo
        /// </summary>
        public ResponsiveDashboardDocument(CyraVexClient client, DocumentFactory factory, XmlReader xml) : base(client, factory, xml)
        {
        	// These values are assigned after the base constructor has run with the given reader.
        	Size = new Size(1200, 200);
        	
        	Grid = new Grid(Context);
        	
        	CellSpacing = DEFAULT_CELL_SPACING;
		}
		
		/// <summary>
		/// Vẽ dashboard
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public override void Draw(MetaGraphics g, RectangleF r)
		{
			// Vẽ nền
			using (SolidBrush backgroundBrush = new SolidBrush(BackColor))
			{
				// The background is filled first so everything base.Draw paints lands on top of
				// it.
				g.FillRectangle(backgroundBrush, r);
			}
			
			base.Draw(g, r);
		}
		
		/// <summary>
		/// Nạp từ XML
		/// </summary>
		/// <param name="reader"></param>
		public override void ReadXml(XmlReader reader)
		{
			// The read order is this tag, then the base content, then Responsive, then the grid.
			// WriteXml must keep the same order.
			XmlUtil.ReadTo(reader, XML_TAG);
			
			base.ReadXml(reader);

			XmlUtil.ReadTo(reader, XML_ELEM_RESPONSIVE);
			
			// The attribute is read while the reader is still on the Responsive element, before
			// Grid.ReadXml moves it on; DEFAULT_CELL_SPACING is passed as the fallback value.
			CellSpacing = XmlUtil.ToInt32(reader.GetAttribute(XML_ATTR_CELLSPACING), DEFAULT_CELL_SPACING);
    		
    		Grid.ReadXml(reader);
		}
		
		/// <summary>
		/// Ghi ra XML
		/// </summary>
		/// <param name="writer"></param>
		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(XML_TAG);
			
			base.WriteXml(writer);
			
			writer.WriteStartElement(XML_ELEM_RESPONSIVE);
			
			// This attribute must be written before Grid.WriteXml adds any child content, because
			// XmlWriter does not accept attributes after content. The nesting order here has to
			// match the order in ReadXml.
			writer.WriteAttributeString(XML_ATTR_CELLSPACING, XmlUtil.ToString(CellSpacing));
			
			Grid.WriteXml(writer);

			// This closes Responsive, which wraps the grid output. The next line closes XML_TAG.
			writer.WriteEndElement();
			
			writer.WriteEndElement();
		}
	}
}
