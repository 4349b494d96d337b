/*
 * Pairs a background color with a range whose Minimum and Maximum are DataSpaceValueEx values
 * resolved against the parent table's data. BackColor is treated as style: it is written as an
 * attribute in both modes, while the Minimum and Maximum child elements are handled only when
 * styleOnly is false. ToString resolves both bounds and prints them as a pair.
 */
using System.Drawing;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Table
{
    /// <summary>
    /// This describe how to change coloration of cell according to the value of it.
    /// </summary>
    public class TableGroupColumnFormat : Base.DashboardSubItem
    {
        /// <summary>
        /// The range bounds. They default to 0 and 1 and are resolved only when data is present.
        /// </summary>
        DataSpaceValueEx minimum, maximum;
        Color backColor;

        public const string Tag = "TableGroupColumnFormat";


        [SimpleLocalize("Item.Table.TableGroupColumnFormat.Minimum", "Item.Table.TableGroupColumnFormat.Minimum.Description"),
        SimpleOrder(1)]
        public DataSpaceValueEx Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }
        [SimpleLocalize("Item.Table.TableGroupColumnFormat.Maximum", "Item.Table.TableGroupColumnFormat.Maximum.Description"),
        SimpleOrder(2)]
        public DataSpaceValueEx Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }
        [
        SimpleLocalize("Item.Table.TableGroupColumnFormat.BackColor", "Item.Table.TableGroupColumnFormat.BackColor.Description"),
        SimpleOrder(3), System.ComponentModel.Editor(typeof(CyraVex.Document.Template.Dashboard.Design.ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public new TableItem Item { get { return (TableItem)base.Item; } }

        public TableGroupColumnFormat(TableItem item)
            : base(item)
        {
            Minimum = new DataSpaceValueEx(0d);
            Maximum = new DataSpaceValueEx(1d);
            // ReadXml uses the same color as its fallback when the BackColor attribute is missing.
            BackColor = Color.FromArgb(236, 239, 241);
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            // BackColor is read in both modes, since it is the only style setting here.
            BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), Color.FromArgb(236, 239, 241));

            if (!styleOnly)
            {
                // Minimum has to be read before Maximum. XmlReader only moves forward, and
                // WriteXml emits them in that order.
                XmlUtil.ReadTo(reader, "Minimum");
                // An empty element leaves that bound unchanged, for example at its constructor
                // default, instead of setting it to null.
                if (!reader.IsEmptyElement)
                {
                    Minimum = new DataSpaceValueEx(reader);
                }
                XmlUtil.ReadTo(reader, "Maximum");
                if (!reader.IsEmptyElement)
                {
                    Maximum = new DataSpaceValueEx(reader);
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {

            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("BackColor", XmlUtil.ToString(BackColor));
            if (!styleOnly)
            {
                writer.WriteStartElement("Minimum");
                // A null bound is written as an empty element, which ReadXml skips.
                if (Minimum != null) Minimum.WriteXml(writer);
                writer.WriteEndElement();
                writer.WriteStartElement("Maximum");
                if (Maximum != null) Maximum.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Without table data there is nothing to resolve against, so the result is an empty
            // string.
            if (Item.Context != null && Item.Context.Data != null)
            {
                double minimum = Minimum.GetValue(Item.Context.Data);
                double maximum = Maximum.GetValue(Item.Context.Data);
                // A bound that resolves to NaN is shown as an infinity on its side. Example: a NaN
                // minimum and a maximum of 5 print as negative infinity, then ", 5".
                return string.Format("{0}, {1}", double.IsNaN(minimum) ? double.NegativeInfinity : minimum, double.IsNaN(maximum) ? double.PositiveInfinity : maximum);
            }
            return string.Empty;
        }

    }
}
