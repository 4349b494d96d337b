/*
 * Holds the minor tick settings of a chart axis as a sub-item of a ChartItem: whether they are
 * enabled and a count. Minor ticks start disabled with Count set to -1. ChartTickCountConverter
 * controls how Count is shown and entered in the property grid, and Count is read-only while
 * Enabled is false. ReadXml and WriteXml store both values as attributes of a single element.
 */
using System;
using System.ComponentModel;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Chart.Design;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartAxisMinorTick : DashboardSubItem
    {
        #region Member

        private bool enabled;

        private int count;

        #endregion

        #region Constructor

        public ChartAxisMinorTick(ChartItem item)
            : base(item)
        {
            Enabled = false;

            // ReadXml falls back to the same -1 when the Count attribute is missing, so a new
            // object and one loaded without that attribute agree.
            Count = -1;
        }

        #endregion

        #region Static

        public const string Tag = "ChartAxisMinorTick";

        #endregion

        #region Property

        // External

        [SimpleLocalize("Item.Chart.ChartAxisMinorTick.Enabled", "Item.Chart.ChartAxisMinorTick.Enabled.Description")]
        [SimpleOrder(1)]
        [System.ComponentModel.Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartAxisMinorTick.Count", "Item.Chart.ChartAxisMinorTick.Count.Description")]
        [SimpleOrder(2)]
        [System.ComponentModel.TypeConverter(typeof(ChartTickCountConverter))]
        [SimpleMethod("Count_Method")]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }
        /// <summary>
        /// Named by the SimpleMethod attribute on Count, so Count cannot be edited while minor
        /// ticks are disabled.
        /// </summary>
        private void Count_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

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
        /// The fallbacks, false and -1, are the constructor's defaults, so attributes missing from
        /// older XML load as a fresh object would have them.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            Count = XmlUtil.ToInt32(reader.GetAttribute("Count"), -1);
        }
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            writer.WriteAttributeString("Count", XmlUtil.ToString(Count));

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
