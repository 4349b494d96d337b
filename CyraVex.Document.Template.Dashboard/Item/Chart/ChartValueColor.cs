/*
 * Holds the color settings for a chart's values: a three-stop gradient (start, through and stop
 * colors with matching values), fill and border alpha, a color list, and colors keyed by name. The
 * chart's Item.Type decides which of these the property grid shows, through the SimpleMethod
 * hooks. The constructor sets the defaults. ReadXml restores them from a ChartValueColor element's
 * attributes plus an optional nested NameColors list, and WriteXml writes that same shape. Name
 * colors are created through the item's Factory, and null entries survive a round trip as empty
 * NameColor elements.
 */
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Item.Chart.Design;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml;
using Enums = CyraVex.Document.Template.Dashboard.Enums;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    // Chart의 Value 색상 정보
    public class ChartValueColor : DashboardSubItem
    {
        #region Field
        /// <summary>
        /// The gradient colors default to the same RGB values in the constructor and in the ReadXml
        /// fallbacks, so a change to one place must be made in the other.
        /// </summary>
        private Color startColor;       /* 시작 색상 */
        private Color throughColor;     /* 지나갈 색상(그라데이션 시 중간색) */
        private Color stopColor;        /* 종료 색상 */
        /// <summary>
        /// Alpha defaults to 0 and borderAlpha to 1, both in the constructor and in ReadXml. Both
        /// are edited through PercentPlusConverter.
        /// </summary>
        private double alpha;           /* 투명도 */
        private double borderAlpha;     /* 테두리 */
        /// <summary>
        /// These three values start as NaN, and ReadXml uses NaN as its fallback as well.
        /// </summary>
        private double startValue;      /* 시작 값 */
        private double throughValue;    /* 지나가는 값(그라데이션) */
        private double stopValue;       /* 끝 값 */
        private Color[] colors;         /* 색상이 다양한 경우 */
        /// <summary>
        /// This field is null unless ReadXml or a setter assigns it, because the constructor never
        /// does. The array may hold null entries.
        /// </summary>
        private ChartNameColor[] nameColors;    /* 이름별 색상이 있는 경우 */

        #endregion Field

        #region [Property]

        public const string Tag = "ChartValueColor";

        [SimpleLocalize("Item.Chart.ChartValueColor.StartColor", "Item.Chart.ChartValueColor.StartColor.Description")]
        [SimpleOrder(1)]
        [SimpleMethod("StartColor_Method")]
        public Color StartColor { get { return startColor; } set { startColor = value; } }
        /// <summary>
        /// Shows the property only for Bar and Line charts. ThroughColor, StopColor, Alpha,
        /// StartValue, ThroughValue and StopValue repeat this exact switch, so adding a chart type
        /// that uses the gradient means updating every one of them.
        /// </summary>
        private void StartColor_Method(SimpleAttributes sa)
        {
            switch(Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.ThroughColor", "Item.Chart.ChartValueColor.ThroughColor.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("ThroughColor_Method")]
        public Color ThroughColor { get { return throughColor; } set { throughColor = value; } }
        private void ThroughColor_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.StopColor", "Item.Chart.ChartValueColor.StopColor.Description")]
        [SimpleOrder(3)]
        [SimpleMethod("StopColor_Method")]
        public Color StopColor { get { return stopColor; } set { stopColor = value; } }
        private void StopColor_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.Alpha", "Item.Chart.ChartValueColor.Alpha.Description")]
        [SimpleOrder(4)]
        [SimpleMethod("Alpha_Method")]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double Alpha { get { return alpha; } set { alpha = value; } }
        private void Alpha_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.BorderAlpha", "Item.Chart.ChartValueColor.BorderAlpha.Description")]
        [SimpleOrder(5)]
        [SimpleMethod("BorderAlpha_Method")]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double BorderAlpha { get { return borderAlpha; } set { borderAlpha = value; } }
        /// <summary>
        /// Unlike the other gradient settings, border alpha is shown only for Bar charts, not for
        /// Line.
        /// </summary>
        private void BorderAlpha_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar: sa.IsBrowsable = true; break;
                default: sa.IsBrowsable = false; break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.StartValue", "Item.Chart.ChartValueColor.StartValue.Description")]
        [SimpleOrder(6)]
        [SimpleMethod("StartValue_Method")]
        [TypeConverter(typeof(ChartAxisValueConverter))]
        public double StartValue { get { return startValue; } set { startValue = value; } }
        private void StartValue_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.ThroughValue", "Item.Chart.ChartValueColor.ThroughValue.Description")]
        [SimpleOrder(7)]
        [SimpleMethod("ThroughValue_Method")]
        [TypeConverter(typeof(ChartAxisValueConverter))]
        public double ThroughValue { get { return throughValue; } set { throughValue = value; } }
        private void ThroughValue_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.StopValue", "Item.Chart.ChartValueColor.StopValue.Description")]
        [SimpleOrder(8)]
        [SimpleMethod("StopValue_Method")]
        [TypeConverter(typeof(ChartAxisValueConverter))]
        public double StopValue { get { return stopValue; } set { stopValue = value; } }
        private void StopValue_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bar:
                case Enums.Item.ChartType.Line:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.Colors", "Item.Chart.ChartValueColor.Colors.Description")]
        [SimpleOrder(9)]
        [SimpleMethod("Colors_Method")]
        [TypeConverter(typeof(ColorArrayConverter))]
        public Color[] Colors { get { return colors; } set { colors = value; } }
        /// <summary>
        /// For Bubble charts the list is shown only when Item.Value and its Details are both
        /// non-null. The null checks keep the hook from throwing when no value is set.
        /// PerformanceMap hides it, and every other type, Bar and Line included, shows it.
        /// </summary>
        private void Colors_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bubble: sa.IsBrowsable = Item.Value != null && Item.Value.Details != null; break;
                case Enums.Item.ChartType.PerformanceMap: sa.IsBrowsable = false; break;
                default: sa.IsBrowsable = true; break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartValueColor.NameColor", "Item.Chart.ChartValueColor.NameColor.Description")]
        [SimpleOrder(10)]
        [SimpleMethod("NameColor_Method")]
        [TypeConverter(typeof(NameColorArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public ChartNameColor[] NameColors { get { return nameColors; } set { nameColors = value; } }
        /// <summary>
        /// Uses the same visibility rule as Colors_Method.
        /// </summary>
        private void NameColor_Method(SimpleAttributes sa)
        {
            switch (Item.Type)
            {
                case Enums.Item.ChartType.Bubble: sa.IsBrowsable = Item.Value != null && Item.Value.Details != null; break;
                case Enums.Item.ChartType.PerformanceMap: sa.IsBrowsable = false; break;
                default: sa.IsBrowsable = true; break;
            }
        }

        /// <summary>
        /// Hides the base Item with a ChartItem cast. Every hook above relies on this to read
        /// Item.Type.
        /// </summary>
        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        #endregion [Property]

        /// <summary>
        /// Sets every default except NameColors, which stays null.
        /// </summary>
        public ChartValueColor(ChartItem item) : base(item)
        {
            // 색상 초기화
            StartColor = Color.FromArgb(230, 74, 25);         // Orange Dark
            ThroughColor = Color.FromArgb(251, 233, 231);       // Orange Light
            StopColor = Color.FromArgb(0, 121, 107);         // Teal Dark

            // 기타 옵션 초기화
            Alpha = 0;
            BorderAlpha = 1;
            StartValue = Double.NaN;
            ThroughValue = Double.NaN;
            StopValue = Double.NaN;

            // 다중 색상 기본값
            // Teal
            // Orange
            // LightTeal
            // LightOrange

            Colors = new Color[8];

            Colors[0] = Color.FromArgb(0, 105, 92);
            Colors[1] = Color.FromArgb(216, 67, 21);
            Colors[2] = Color.FromArgb(0, 150, 136);
            Colors[3] = Color.FromArgb(255, 112, 67);
            Colors[4] = Color.FromArgb(128, 203, 196);
            Colors[5] = Color.FromArgb(255, 171, 145);
            Colors[6] = Color.FromArgb(224, 242, 241);
            Colors[7] = Color.FromArgb(251, 233, 231);
        }

        #region [기본]

        /// <summary>
        /// The styleOnly flag is not used by either overload.
        /// </summary>
        public override void ReadXml(XmlReader reader) { ReadXml(reader, false); }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            // These fallback values mirror the constructor defaults.
            StartColor = XmlUtil.ToColor(reader.GetAttribute("StartColor"), Color.FromArgb(230, 74, 25));
            ThroughColor = XmlUtil.ToColor(reader.GetAttribute("ThroughColor"), Color.FromArgb(251, 233, 231));
            StopColor = XmlUtil.ToColor(reader.GetAttribute("StopColor"), Color.FromArgb(0, 121, 107));

            Alpha = XmlUtil.ToDouble(reader.GetAttribute("Alpha"), 0);
            BorderAlpha = XmlUtil.ToDouble(reader.GetAttribute("BorderAlpha"), 1);
            StartValue = XmlUtil.ToDouble(reader.GetAttribute("StartValue"), Double.NaN);
            ThroughValue = XmlUtil.ToDouble(reader.GetAttribute("ThroughValue"), Double.NaN);
            StopValue = XmlUtil.ToDouble(reader.GetAttribute("StopValue"), Double.NaN);

            Colors = XmlUtil.ToColors(reader.GetAttribute("Colors"));

            // Child elements are read only when the element has content and XmlUtil.Read succeeds.
            // Otherwise NameColors keeps whatever value it had before the call.
            if (!reader.IsEmptyElement && XmlUtil.Read(reader))
            {
                XmlUtil.ReadTo(reader, "NameColors", Tag);

                // Any node other than a non-empty NameColors start element sets NameColors to
                // null. WriteXml emits a self-closing <NameColors/> for both a null array and a
                // zero-length one, so a zero-length array reads back as null.
                if (reader.Name == "NameColors" && reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                {
                    List<ChartNameColor> items = new List<ChartNameColor>();
                    // The loop runs until the closing NameColors tag. Nodes other than NameColor
                    // start elements are passed over.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "NameColor" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                            {
                                // The sub-item comes from the chart's Factory under the key
                                // "ChartNameColor". The cast requires that key to produce a
                                // ChartNameColor.
                                ChartNameColor color = (ChartNameColor)Item.Factory.GetSubItem("ChartNameColor", Item);
                                color.ReadXml(reader);
                                items.Add(color);
                            }
                            else
                            {
                                // An empty <NameColor/> becomes a null entry, so positions are
                                // kept. For example, [A, null, B] is written as three elements and
                                // reads back as three entries with a null in the middle.
                                items.Add(null);
                            }
                        }
                        else if (reader.Name == "NameColors" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                    }
                    NameColors = items.ToArray();
                }
                else
                {
                    NameColors = null;
                }
            }
        }

        public override void WriteXml(XmlWriter writer) { WriteXml(writer, false); }
        /// <summary>
        /// All attributes are written before any child element, as XmlWriter requires, because
        /// attributes can no longer be added once content has started.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("StartColor", XmlUtil.ToString(StartColor));
            writer.WriteAttributeString("ThroughColor", XmlUtil.ToString(ThroughColor));
            writer.WriteAttributeString("StopColor", XmlUtil.ToString(StopColor));

            writer.WriteAttributeString("Alpha", XmlUtil.ToString(Alpha));
            writer.WriteAttributeString("BorderAlpha", XmlUtil.ToString(BorderAlpha));

            writer.WriteAttributeString("StartValue", XmlUtil.ToString(StartValue));
            writer.WriteAttributeString("ThroughValue", XmlUtil.ToString(ThroughValue));
            writer.WriteAttributeString("StopValue", XmlUtil.ToString(StopValue));

            writer.WriteAttributeString("Colors", XmlUtil.ToString(Colors));

            // The NameColors element is always written, even when the array is null, so ReadXml's
            // check at that position always finds a NameColors element.
            writer.WriteStartElement("NameColors");
            if (NameColors != null)
            {
                foreach (ChartNameColor color in NameColors)
                {
                    writer.WriteStartElement("NameColor");
                    // A null entry is written as an empty NameColor element, which ReadXml turns
                    // back into null.
                    if (color != null)
                    {
                        color.WriteXml(writer);
                    }
                    writer.WriteEndElement();
                }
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
