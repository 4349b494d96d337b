/*
 * Dashboard item that acts as a container in the responsive layout: it owns a Layout.Grid that
 * starts with two rows, plus a cell spacing and a surface colour, and draws itself as a rectangle
 * filled with that colour. Its Context setter passes the same context on to the grid so nested
 * cells can resolve item ids. The item's own XML goes through the base class, extra attributes and
 * the responsive Properties. The grid is written separately by WriteXmlGrid, which Cell.WriteXml
 * calls inside the cell's Item element.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Responsive;
using CyraVex.Document.Template.Dashboard.Responsive.Layout;
using CyraVex.Document.Template.Dashboard.Responsive.Design;
using CyraVex.Document.Template.Dashboard.Enums.Web;
using CyraVex.Rendering;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.Responsive
{
	public class ResponsiveGridItem : DashboardItem, IResponsiveItem
	{
		private static Font font = new Font ("Tahoma", 8);
        private List<DashboardItem> clipboardItems = new List<DashboardItem>();

        [Browsable(false)]
        public List<DashboardItem> ClipboardItems { get { return clipboardItems; } }

        /// <summary>
        /// Holds the responsive layout settings; SizeOnScreen and Height below read and write
        /// straight through to it.
        /// </summary>
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

		private Layout.Grid grid;
		private const string XML_ATTR_CELLSPACING = "CellSpacing";
		private const string XML_ATTR_SURFACECOLOR = "SurfaceColor";

		[Browsable (false)]
		public Layout.Grid Grid { get { return grid; } set { grid = value; } }

        [Browsable(false)]
        public int CellSpacing { get; set; }

        [Browsable(false)]
        public Color SurfaceColor { get; set; }

		public override string Tag { get { return "Grid"; } }

		/// <summary>
		/// The grid is built with the item's Context and two empty rows. CellSpacing starts at 0
		/// here, while XML missing the attribute reads back as 5.
		/// </summary>
		public ResponsiveGridItem (DocumentFactory factory) : base (factory)
		{
            Properties = new ResponsiveItemProperties();

			grid = new Layout.Grid (Context);
            grid.Rows.Add(new Row(Context));
            grid.Rows.Add(new Row(Context));

            CellSpacing = 0;
            SurfaceColor = Color.White;
		}

        public override DashboardDocument.DashboardContext Context
        {
            get
            {
                return base.Context;
            }
            set
            {
                // Updates the grid as well, keeping the item and its grid on the same
                // DashboardContext.
                base.Context = value;
                grid.Context = base.Context;
            }
        }

		/// <summary>
		/// These overrides only add Browsable(false), hiding size, position and border settings
		/// from the property grid while keeping the base behaviour.
		/// </summary>
		[Browsable (false)]
		public override System.Drawing.Size Size { get { return base.Size; } set { base.Size = value; } }
		
		[Browsable (false)]
		public override Point Location { get { return base.Location; } set { base.Location = value; } }

		[Browsable (false)]
		public override CyraVex.Document.Template.Dashboard.Enums.Web.BorderStyle BorderStyle { get { return base.BorderStyle; } set { base.BorderStyle = value; } }

		[Browsable (false)]
		public override Color BorderColor { get { return base.BorderColor; } set { base.BorderColor = value; } }

		[Browsable (false)]
		public override int BorderWidth { get { return base.BorderWidth; } set { base.BorderWidth = value; } }

        public override void ReadXml (XmlReader reader, bool styleOnly)
		{
			base.ReadXml (reader, styleOnly);
            // Properties are read after the base data, in the same order WriteXml writes them, and
            // skipped when only style is read.
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

		protected override void ReadCustomAttributes (XmlReader reader)
		{
			base.ReadCustomAttributes (reader);
			CellSpacing = reader.GetAttribute (XML_ATTR_CELLSPACING).ToInt32 (5);
			SurfaceColor = reader.GetAttribute (XML_ATTR_SURFACECOLOR).ToColor (Color.White);
		}

        public override void WriteXml (XmlWriter writer, bool styleOnly)
		{
			base.WriteXml (writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }

		protected override void WriteCustomAttributes (XmlWriter writer)
		{
			base.WriteCustomAttributes (writer);

			// 5 is the default on both sides: a spacing of 5 is left out and ReadCustomAttributes
			// restores 5 for the missing attribute, while 0 is written as "0" and reads back as 0.
			// White surface colour is treated the same way.
			if (CellSpacing != 5)
			{
                writer.WriteAttributeString(XML_ATTR_CELLSPACING, XmlUtil.ToString(CellSpacing));
			}

			if (SurfaceColor != Color.White)
			{
                writer.WriteAttributeString(XML_ATTR_SURFACECOLOR, XmlUtil.ToString(SurfaceColor));
			}

		}

		/// <summary>
		/// The grid is not part of WriteXml; it is written only here, inside the Item element
		/// Cell.WriteXml opens.
		/// </summary>
		public void WriteXmlGrid (XmlWriter writer)
		{
			grid.WriteXml (writer);
		}

		public override void Draw (MetaGraphics g, Rectangle r)
		{
			// The brush is disposed once the rectangle is filled; nothing else is drawn for the
			// grid item.
			using (SolidBrush surfaceBrush = new SolidBrush(SurfaceColor))
			{
				g.FillRectangle (surfaceBrush, r);
			}
		}
	}
}
