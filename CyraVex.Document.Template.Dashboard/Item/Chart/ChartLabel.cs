/*
 * Holds whether a chart's data labels are shown and the font they use, and round-trips both
 * through XML as a ChartLabel element with an Enabled attribute and a nested Font element. The
 * Font property is made read-only in the property grid while Enabled is false.
 */
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System.ComponentModel;
using System.Xml;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    // Chart의 Label 정보
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartLabel : DashboardSubItem
    {
        private bool enabled;   /* (bool)데이터 표시 여부 */
        private FontInfo font;  /* (FontInfo)표시 글꼴 정보 */

        #region [Property]

        public const string Tag = "ChartLabel";

        /// <summary>
        /// (bool)데이터 레이블 표시 여부
        /// </summary>
        [SimpleLocalize("Item.Chart.ChartLabel.Enabled", "Item.Chart.ChartLabel.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled { get { return enabled; } set { enabled = value; } }

        /// <summary>
        /// (FontInfo)데이터 레이블의 글꼴 정보
        /// </summary>
        [SimpleLocalize("Item.Chart.ChartLabel.Font", "Item.Chart.ChartLabel.Font.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Font_Method")]
        public FontInfo Font { get { return font; } set { font = value; } }
        /// <summary>
        /// Named by the SimpleMethod attribute on Font. It makes the font entry read-only whenever
        /// labels are turned off, so the font can only be edited while Enabled is true.
        /// </summary>
        private void Font_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        /// <summary>
        /// Hides the base Item with a ChartItem cast. The constructor only accepts a ChartItem.
        /// </summary>
        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        #endregion [Property]

        // 생성자(ChartItem)
        public ChartLabel(ChartItem item) : base(item) 
        {
            // These defaults stay in place for anything ReadXml does not overwrite. Enabled is
            // true, and Font is non-null so WriteXml writes its contents.
            Enabled = true;
            Font = new FontInfo();
        }

        #region [기본]

        /// <summary>
        /// The styleOnly flag is not used by either overload, so both read the same data.
        /// </summary>
        public override void ReadXml(XmlReader reader) { ReadXml(reader, false); }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            // The fallback passed to XmlUtil.ToBool is true, the same as the constructor default.
            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);

            XmlUtil.ReadTo(reader, "Font");
            // An empty <Font/> element leaves the current Font unchanged, whether that is the
            // constructor default or a value set earlier.
            if (!reader.IsEmptyElement)
            {
                Font = new FontInfo(reader);
            }
        }

        public override void WriteXml(XmlWriter writer) { WriteXml(writer, false); }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));

            writer.WriteStartElement("Font");
            // A null Font still produces an empty <Font/> element. On reading, that empty element
            // is skipped, so the reader keeps its own font.
            if (Font != null)
            {
                Font.WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// The object shows as empty text wherever it is converted to a string.
        /// </summary>
        public override string ToString() { return string.Empty; }

        #endregion [기본]
    }
}
