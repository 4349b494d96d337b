/*
 * Holds the settings of one gauge scale range and converts them to and from an XML element named
 * ScaleRange. The properties simply store state. Write emits the element with its children in a
 * fixed order and skips optional parts that are unset. LoadFromXML, also reached through the node
 * constructor, fills fields from a node's children in any order. Style, StartValue, EndValue and
 * ActionInfo write themselves through their own Write methods and are read back through their
 * XmlNode constructors, while the three colours pass through ReportColor.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// A coloured band along a gauge scale, running from StartValue to EndValue.
    /// </summary>
    public class ScaleRange
    {
        private string name;
        private Style style;
        private BackgroundGradientType backgroundGradientType;
        /// <summary>
        /// Kept as raw text and written back verbatim; no unit or number check happens here.
        /// </summary>
        private string distanceFromScale;
        private StartValue startValue;
        private EndValue endValue;
        /// <summary>
        /// Like distanceFromScale and endWidth, an empty string counts as unset and is left out by
        /// Write.
        /// </summary>
        private string startWidth;
        private string endWidth;
        private ReportColor inRangeBarPointerColor;
        private ReportColor inRangeLabelColor;
        private ReportColor inRangeTickMarksColor;
        /// <summary>
        /// An enum field has no unset state, so Write always emits its current value, even the
        /// default.
        /// </summary>
        private Placement placement;
        private string toolTip;
        private ActionInfo actionInfo;
        /// <summary>
        /// Defaults to false, and Write always emits it, so every written range carries a Hidden
        /// element.
        /// </summary>
        private bool hidden;

        #region Property
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public Style Style
        {
            get { return this.style; }
            set { this.style = value; }
        }
        public BackgroundGradientType BackgroundGradientType
        {
            get
            {
                return this.backgroundGradientType;
            }
            set
            {
                this.backgroundGradientType = value;
            }
        }
        public string DistanceFromScale
        {
            get
            {
                return this.distanceFromScale;
            }
            set
            {
                this.distanceFromScale = value;
            }
        }
        public StartValue StartValue
        {
            get { return this.startValue; }
            set { this.startValue = value; }
        }
        public EndValue EndValue
        {
            get { return this.endValue; }
            set { this.endValue = value; }
        }
        public string StartWidth
        {
            get
            {
                return this.startWidth;
            }
            set
            {
                this.startWidth = value;
            }
        }
        public string EndWidth
        {
            get
            {
                return this.endWidth;
            }
            set
            {
                this.endWidth = value;
            }
        }
        public ReportColor InRangeBarPointerColor
        {
            get { return this.inRangeBarPointerColor; }
            set { this.inRangeBarPointerColor = value; }
        }
        public ReportColor InRangeLabelColor
        {
            get { return this.inRangeLabelColor; }
            set { this.inRangeLabelColor = value; }
        }
        public ReportColor InRangeTickMarksColor
        {
            get { return this.inRangeTickMarksColor; }
            set { this.inRangeTickMarksColor = value; }
        }
        public Placement Placement
        {
            get { return this.placement; }
            set { this.placement = value; }
        }
        public string ToolTip
        {
            get { return this.toolTip; }
            set { this.toolTip = value; }
        }
        public ActionInfo ActionInfo
        {
            get { return this.actionInfo; }
            set { this.actionInfo = value; }
        }
        public Boolean Hidden
        {
            get
            {
                return this.hidden;
            }
            set
            {
                this.hidden = value;
            }
        }
        #endregion

        #region Write/Load XML

        /// <summary>
        /// A mutable static field used both as the element name Write opens and as the name
        /// LoadFromXML requires, so changing it changes what is written and what is accepted.
        /// </summary>
        public static string XmlName = "ScaleRange";

        public ScaleRange() { }
        /// <summary>
        /// A node with another name leaves every field at its default, because LoadFromXML returns
        /// without reading.
        /// </summary>
        public ScaleRange(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Each of the three in-range colours is written only when it is set.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // XmlWriter requires attributes before any child content, so the Name attribute must
            // come straight after WriteStartElement and ahead of the nested Style.
            writer.WriteAttributeString("Name", this.name);
            if (this.style != null) this.style.Write(writer, version);
            // Always written, unlike the optional strings, so a range loaded without this element
            // is written back with the enum's default value.
            writer.WriteElementString("BackgroundGradientType", this.backgroundGradientType.ToString());
            if (!string.IsNullOrEmpty(this.distanceFromScale))
            {
                writer.WriteElementString("DistanceFromScale", this.distanceFromScale);
            }
            // Start and end are written only when set, each under its own element name.
            if (this.startValue != null) this.startValue.Write(writer, version);
            // Each nested part writes its own element, so the names it uses must match the names
            // LoadFromXML tests for a round trip to restore it.
            if (this.endValue != null) this.endValue.Write(writer, version);
            if (!string.IsNullOrEmpty(this.startWidth))
            {
                writer.WriteElementString("StartWidth", this.startWidth);
            }
            if (!string.IsNullOrEmpty(this.endWidth))
            {
                writer.WriteElementString("EndWidth", this.endWidth);
            }
            // Colours are written by their report colour name.
            if (!this.inRangeBarPointerColor.IsEmpty) writer.WriteElementString("InRangeBarPointerColor", this.inRangeBarPointerColor.GetReportColorName());
            if (!this.inRangeLabelColor.IsEmpty) writer.WriteElementString("InRangeLabelColor", this.inRangeLabelColor.GetReportColorName());
            if (!this.inRangeTickMarksColor.IsEmpty) writer.WriteElementString("InRangeTickMarksColor", this.inRangeTickMarksColor.GetReportColorName());
            // Written unconditionally with the enum member name, which Enum.Parse in LoadFromXML
            // reads back.
            writer.WriteElementString("Placement", this.placement.ToString());
            if (!string.IsNullOrEmpty(this.toolTip))
            {
                writer.WriteElementString("ToolTip", this.toolTip);
            }
            if (this.actionInfo != null) this.actionInfo.Write(writer, version);
            // bool.ToString gives "True" or "False"; lowercasing yields "true" or "false", which
            // Convert.ToBoolean reads back on load.
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            writer.WriteEndElement();
        }

        /// <summary>
        /// A Name attribute is required, or indexing it throws. A BackgroundGradientType or
        /// Placement text that is no member name makes Enum.Parse throw.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            // A null node or a node with another name is ignored silently and leaves the object
            // unchanged, with no exception.
            if (node == null || node.Name != XmlName)
                return;
            this.name = node.Attributes["Name"].InnerText;
            // Children may come in any order. A repeated child overwrites the earlier one, and
            // unknown children are skipped. Fields with no matching child keep their current
            // values, so loading into an instance that is already filled mixes old and new data.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Style")
                {
                    this.style = new Style(n);
                }
                else if (n.Name == "BackgroundGradientType")
                {
                    // This two-argument Enum.Parse matches case-sensitively, so "linear" would not
                    // match a member named Linear. It also accepts numeric text as the underlying
                    // value.
                    this.backgroundGradientType = (BackgroundGradientType)Enum.Parse(typeof(BackgroundGradientType), n.InnerText);
                }
                else if (n.Name == "DistanceFromScale")
                {
                    // An empty element stores an empty string here, which Write then treats as
                    // unset and omits.
                    this.distanceFromScale = n.InnerText;
                }
                else if (n.Name == StartValue.XmlName)
                {
                    // Matched by the name StartValue declares, and the whole child node is handed
                    // to the StartValue constructor.
                    this.startValue = new StartValue(n);
                }
                else if (n.Name == EndValue.XmlName)
                {
                    this.endValue = new EndValue(n);
                }
                else if (n.Name == "StartWidth")
                {
                    this.startWidth = n.InnerText;
                }
                else if (n.Name == "EndWidth")
                {
                    this.endWidth = n.InnerText;
                }
                else if (n.Name == "InRangeBarPointerColor")
                {
                    // A colour text ReportColor cannot resolve is handled by ReportColor with
                    // black as the fallback.
                    this.inRangeBarPointerColor = new ReportColor(n.InnerText, System.Drawing.Color.Black);
                }
                else if (n.Name == "InRangeLabelColor")
                {
                    // Gets the same black fallback as the bar pointer colour.
                    this.inRangeLabelColor = new ReportColor(n.InnerText, System.Drawing.Color.Black);
                }
                else if (n.Name == "InRangeTickMarksColor")
                {
                    this.inRangeTickMarksColor = new ReportColor(n.InnerText, System.Drawing.Color.Black);
                }
                else if (n.Name == "Placement")
                {
                    // Same parsing rules as BackgroundGradientType: case-sensitive member names,
                    // and numeric text taken as the underlying value.
                    this.placement = (Placement)Enum.Parse(typeof(Placement), n.InnerText);
                }
                else if (n.Name == "ToolTip")
                {
                    this.toolTip = n.InnerText;
                }
                else if (n.Name == "ActionInfo")
                {
                    // A new ActionInfo replaces any earlier one; nothing is merged.
                    this.actionInfo = new ActionInfo(n);
                }
                else if (n.Name == "Hidden")
                {
                    // Convert.ToBoolean accepts "true" and "false" in any case and throws on
                    // anything else.
                    this.hidden = Convert.ToBoolean(n.InnerText);
                }
            }
        }
        #endregion
    }
}
