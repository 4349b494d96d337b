/*
 * Holds the settings for a chart axis's labels as a sub-item of a ChartItem: an enable flag, a
 * number format string, a font and an alignment flag. The SimpleLocalize, SimpleOrder and
 * SimpleMethod attributes feed the property grid. Each *_Method callback makes its property
 * read-only while Enabled is false. ReadXml and WriteXml store the three scalar settings as
 * attributes of one element and the font as a nested Font element.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Types.Format;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartAxisLabel : DashboardSubItem
    {
        #region Member

        /// <summary>
        /// Hidden from the grid itself, but it decides through the *_Method callbacks below whether
        /// Format, Font and Alignment can be edited.
        /// </summary>
        private bool enabled;

        private string format;
        private FontInfo font;

        private bool alignment;

        #endregion

        #region Constructor

        public ChartAxisLabel(ChartItem item)
            : base(item)
        {
            Enabled = true;

            // A new label starts with the application's default number format, while a document
            // loaded from XML takes its format only from the Format attribute.
            Format = DefaultFormat.GetDefaultNumberFormat();
            Font = new FontInfo();

            Alignment = false;
        }

        #endregion

        #region Static

        public const string Tag = "ChartAxisLabel";

        #endregion

        #region Property

        // External

        [SimpleLocalize("Item.Chart.ChartAxisLabel.Enabled", "Item.Chart.ChartAxisLabel.Enabled.Description")]
        [SimpleOrder(1)]
        [System.ComponentModel.Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartAxisLabel.Format", "Item.Chart.ChartAxisLabel.Format.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Format_Method")]
        public string Format
        {
            get { return format; }
            set { format = value; }
        }
        /// <summary>
        /// Named in the SimpleMethod attribute on Format, so renaming this method requires changing
        /// that string too.
        /// </summary>
        private void Format_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartAxisLabel.Font", "Item.Chart.ChartAxisLabel.Font.Description")]
        [SimpleOrder(3)]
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

        [SimpleLocalize("Item.Chart.ChartAxisLabel.Alignment", "Item.Chart.ChartAxisLabel.Alignment.Description")]
        [SimpleOrder(4)]
        [SimpleMethod("Alignment_Method")]
        public bool Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        private void Alignment_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        /// <summary>
        /// Narrows the base Item by a cast, which holds because the only constructor here takes a
        /// ChartItem.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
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
        /// The Enabled and Alignment fallbacks match the constructor's defaults, but Format has
        /// none: a missing Format attribute leaves Format null instead of the default number
        /// format.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            Format = reader.GetAttribute("Format");

            Alignment = XmlUtil.ToBool(reader.GetAttribute("Alignment"), false);

            // An empty Font element leaves in place the FontInfo created by the constructor, so
            // the label keeps a default font.
            XmlUtil.ReadTo(reader, "Font");
            if (reader.IsEmptyElement == false)
            {
                Font = new FontInfo(reader);
            }
        }
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        /// <summary>
        /// Always writes a Font element, left empty when Font is null, which ReadXml then treats as
        /// "keep the default font".
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            writer.WriteAttributeString("Format", Format);
            writer.WriteAttributeString("Alignment", XmlUtil.ToString(Alignment));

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
        /// An empty string means any display that falls back to ToString shows no text for this
        /// sub-item.
        /// </summary>
        public override string ToString()
        {
            return String.Empty;
        }

        #endregion
    }
}
