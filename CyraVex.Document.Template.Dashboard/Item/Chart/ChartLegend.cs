/*
 * Holds a chart legend's settings as a sub-item of a ChartItem: enable flag, placement, manual
 * location and size, border and back colors, and font. The property grid shows properties
 * according to Placement. Location and Size appear only for Default. Width appears for Left and
 * Right, and Height for Top and Bottom. Width and Height edit the components of the same stored
 * size. Every property except Enabled becomes read-only while the legend is disabled. ReadXml and
 * WriteXml store the scalar values as attributes and the font as a nested Font element.
 */
using System;
using System.Drawing;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using CyraVex.Document.Template.Dashboard.Design;
using System.ComponentModel;
using System.Drawing.Design;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartLegend : DashboardSubItem
    {
        #region Member

        private bool enabled;

        private ChartLegendPlacement placement;

        private Point location;
        private Size size;

        private Color borderColor;
        private Color backColor;

        private FontInfo font;

        /// <summary>
        /// Set to a fresh GUID in the constructor and left out of ReadXml and WriteXml, so each
        /// instance keeps its own id even after a save and reload.
        /// </summary>
        private string Id;

        #endregion

        #region Constructor

        public ChartLegend(ChartItem item)
            : base(item)
        {
            // Internal
            Id = Guid.NewGuid().ToString();

            // External
            Enabled = true;

            Placement = ChartLegendPlacement.Bottom;

            Location = new Point(0, 0);
            // 145 by 80 is also the fallback ReadXml uses when the Size attribute is missing.
            Size = new Size(145, 80);

            // Both colors default to white, and ReadXml uses white as the fallback for each.
            BorderColor = Color.White; // Do not localize
            BackColor = Color.White; // Do not localize

            Font = new FontInfo();

        }

        #endregion

        #region Static

        public const string Tag = "ChartLegend";

        #endregion

        #region Property

        // External

        [SimpleLocalize("Item.Chart.ChartLegend.Enabled", "Item.Chart.ChartLegend.Enabled.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartLegend.Placement", "Item.Chart.ChartLegend.Placement.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(2)]
        [SimpleMethod("Placement_Method")]
        public ChartLegendPlacement Placement
        {
            get { return placement; }
            set { placement = value; }
        }
        private void Placement_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartLegend.Location", "Item.Chart.ChartLegend.Location.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(3)]
        [SimpleMethod("Location_Method")]
        public Point Location
        {
            get { return location; }
            set { location = value; }
        }
        /// <summary>
        /// Location is only meaningful for Default placement, so it is hidden for the docked
        /// placements. Size_Method below applies the same rule.
        /// </summary>
        private void Location_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
            sa.IsBrowsable = Placement == ChartLegendPlacement.Default;
        }

        [SimpleLocalize("Item.Chart.ChartLegend.Size", "Item.Chart.ChartLegend.Size.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(4)]
        [SimpleMethod("Size_Method")]
        public Size Size
        {
            get { return size; }
            set { size = value; }
        }
        private void Size_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
            sa.IsBrowsable = Placement == ChartLegendPlacement.Default;
        }

        /// <summary>
        /// Works on the size field directly because Size is a struct. Assigning to a component
        /// through the Size property would change a copy, and C# rejects that.
        /// </summary>
        [SimpleLocalize("Item.Chart.ChartLegend.Width", "Item.Chart.ChartLegend.Width.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(5)]
        [SimpleMethod("Width_Method")]
        public int Width
        {
            get { return size.Width; }
            set { size.Width = value; }
        }
        /// <summary>
        /// Only the dimension across the docked edge is offered. For example, Placement Left shows
        /// Width and hides Height, Location and Size, while Placement Top shows Height and hides
        /// Width.
        /// </summary>
        private void Width_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
            sa.IsBrowsable = Placement == ChartLegendPlacement.Left || Placement == ChartLegendPlacement.Right;
        }

        [SimpleLocalize("Item.Chart.ChartLegend.Height", "Item.Chart.ChartLegend.Height.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(6)]
        [SimpleMethod("Height_Method")]
        public int Height
        {
            get { return size.Height; }
            set { size.Height = value; }
        }
        /// <summary>
        /// Height changes size.Height, the same field that Size and Width read, so edits made
        /// through any of the three are seen by the others.
        /// </summary>
        private void Height_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
            sa.IsBrowsable = Placement == ChartLegendPlacement.Top || Placement == ChartLegendPlacement.Bottom;
        }

        [SimpleLocalize("Item.Chart.ChartLegend.BorderColor", "Item.Chart.ChartLegend.BorderColor.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(7)]
        [SimpleMethod("BorderColor_Method")]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        private void BorderColor_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartLegend.BackColor", "Item.Chart.ChartLegend.BackColor.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(8)]
        [SimpleMethod("BackColor_Method")]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        private void BackColor_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartLegend.Font", "Item.Chart.ChartLegend.Font.Description", "Property.Category.Detail.ChartLegend")]
        [SimpleOrder(9)]
        [SimpleMethod("Font_Method")]
        public FontInfo Font
        {
            get { return font; }
            set { font = value; }
        }
        private void Font_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        /// <summary>
        /// Narrows the base Item by a cast, which holds because the only constructor here takes a
        /// ChartItem.
        /// </summary>
        [Browsable(false)]
        public new ChartItem Item
        {
            get { return (ChartItem)base.Item; }
        }
        #endregion

        #region IO

        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        /// <summary>
        /// Placement is read back as the enum's underlying integer, with 4 as the fallback.
        /// Renumbering the ChartLegendPlacement members would therefore change how saved documents
        /// load.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            Placement = (ChartLegendPlacement)XmlUtil.ToInt32(reader.GetAttribute("Placement"), 4);

            Location = XmlUtil.ToPoint(reader.GetAttribute("Location"), new Point(0, 0));
            Size = XmlUtil.ToSize(reader.GetAttribute("Size"), new Size(145, 80));

            BorderColor = XmlUtil.ToColor(reader.GetAttribute("BorderColor"), Color.White);
            BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), Color.White);

            XmlUtil.ReadTo(reader, "Font");
            // Checks the element name as well, so if ReadTo stops somewhere other than a Font
            // element, the constructor's default font is kept.
            if (reader.Name == "Font" && reader.IsEmptyElement == false)
            {
                Font = new FontInfo(reader);
            }
        }
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            // Placement is written as an integer, not as its name, which matches the integer parse
            // in ReadXml.
            writer.WriteAttributeString("Placement", XmlUtil.ToString((Int32)Placement));

            writer.WriteAttributeString("Location", XmlUtil.ToString(Location));
            writer.WriteAttributeString("Size", XmlUtil.ToString(Size));

            writer.WriteAttributeString("BorderColor", XmlUtil.ToString(BorderColor));
            writer.WriteAttributeString("BackColor", XmlUtil.ToString(BackColor));

            // Always writes a Font element, left empty when Font is null, which ReadXml then
            // treats as "keep the default font".
            writer.WriteStartElement("Font");
            if (Font != null)
            {
                Font.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Override

        /// <summary>
        /// Returns an empty string, like the other chart sub-items, so no summary text shows for
        /// it.
        /// </summary>
        public override string ToString()
        {
            return String.Empty;
        }

        #endregion
    }
}
