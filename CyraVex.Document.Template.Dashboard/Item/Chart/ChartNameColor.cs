/*
 * Pairs a name with a color for chart use. The pair is saved to and loaded from "Name" and "Color"
 * attributes of a "ChartNameColor" element. The constructor sets no values, so a new instance has
 * a null Name and the default Color, which is Color.Empty. A custom ChartNameColorConverter
 * handles the type in the property grid. The styleOnly flag has no effect on load or save.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Item.Chart.Design;
using CyraVex.Types.Attribute;
using System.Drawing;
using System.Drawing.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(ChartNameColorConverter))]
    public class ChartNameColor : DashboardSubItem
    {
        #region Attrubte

        [SimpleLocalize("Item.Chart.ChartNameColor.Name", "Item.Chart.ChartNameColor.Name.Description")]
        [SimpleOrder(1)]
        public String Name { get; set; }

        [SimpleLocalize("Item.Chart.ChartNameColor.Color", "Item.Chart.ChartNameColor.Color.Description")]
        [SimpleOrder(2)]
        public Color Color { get; set; }

        #endregion

        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        public const string Tag = "ChartNameColor";

        /// <summary>
        /// No defaults are assigned, so Name stays null and Color stays Color.Empty until they are
        /// set or read.
        /// </summary>
        public ChartNameColor(ChartItem item) : base(item) { }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            // Name comes back null when the attribute is missing.
            Name = reader.GetAttribute("Name");
            // A missing or unreadable Color becomes Color.Empty, the same as a new instance.
            Color = XmlUtil.ToColor(reader.GetAttribute("Color"), System.Drawing.Color.Empty);
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            // Name is written as is; WriteAttributeString is handed the null when Name was never
            // set.
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Color", XmlUtil.ToString(Color));
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}
