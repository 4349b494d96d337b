/*
 * Holds the settings shared by linear and radial gauge pointers and the shared part of their XML
 * form. WriteProperties writes the Name attribute and the common child elements, and
 * LoadProperties reads them back. Neither method writes or checks the enclosing element. The
 * virtual Write and LoadFromXML here are empty. RadialPointer and LinearPointer override them to
 * open their own element, call the shared method and then handle their extra children.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugePointer
    {
        private string name;
        private Style style;
        /// <summary>
        /// On load, only a child named GaugeInputValue fills this field, and it is always created
        /// as the base type.
        /// </summary>
        private GaugeInputValue gaugeInputValue;
        /// <summary>
        /// BarStart, MarkerStyle and Placement are enums. They are always written by member name
        /// and parsed back with Enum.Parse.
        /// </summary>
        private BarStart barStart;
        private string distanceFromScale;
        private PointerImage pointerImage;
        private string markerLength;
        private MarkerStyle markerStyle;
        private Placement placement;
        private Boolean snappingEnabled;
        private string snappingInterval;
        private string toolTip;
        private ActionInfo actionInfo;
        private Boolean hidden;
        /// <summary>
        /// Width, marker length and snapping interval are strings copied through unparsed.
        /// </summary>
        private string width;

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
        public GaugeInputValue GaugeInputValue
        {
            get { return this.gaugeInputValue; }
            set { this.gaugeInputValue = value; }
        }
        public BarStart BarStart
        {
            get { return this.barStart; }
            set { this.barStart = value; }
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
        public PointerImage PointerImage
        {
            get { return this.pointerImage; }
            set { this.pointerImage = value; }
        }
        public string MarkerLength
        {
            get
            {
                return this.markerLength;
            }
            set
            {
                this.markerLength = value;
            }
        }
        public MarkerStyle MarkerStyle
        {
            get { return this.markerStyle; }
            set { this.markerStyle = value; }
        }
        public Placement Placement
        {
            get { return this.placement; }
            set { this.placement = value; }
        }
        public Boolean SnappingEnabled
        {
            get
            {
                return this.snappingEnabled;
            }
            set
            {
                this.snappingEnabled = value;
            }
        }
        public string SnappingInterval
        {
            get
            {
                return this.snappingInterval;
            }
            set
            {
                this.snappingInterval = value;
            }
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
        public string Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }
        #endregion

        #region Write/Load XML

        /// <summary>
        /// Must be called right after the caller opens its element. The Name attribute has to come
        /// before any child element, or XmlWriter throws InvalidOperationException.
        /// </summary>
        protected void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteAttributeString("Name", this.name);
            if (this.style != null) this.style.Write(writer, version);
            // Dispatches to the runtime type's Write, so a derived input value writes under its
            // own element name.
            if (this.gaugeInputValue != null) this.gaugeInputValue.Write(writer, version);
            // Enums and booleans are always written below. Sub-objects are written only when
            // non-null, and strings only when non-empty.
            writer.WriteElementString("BarStart", this.barStart.ToString());
            if (!string.IsNullOrEmpty(this.distanceFromScale))
            {
                writer.WriteElementString("DistanceFromScale", this.distanceFromScale);
            }
            if (this.pointerImage != null) this.pointerImage.Write(writer, version);
            if (!string.IsNullOrEmpty(this.markerLength))
            {
                writer.WriteElementString("MarkerLength", this.markerLength);
            }
            writer.WriteElementString("MarkerStyle", this.markerStyle.ToString());
            writer.WriteElementString("Placement", this.placement.ToString());
            // Lower-cased to "true" or "false", which Convert.ToBoolean reads back on load.
            writer.WriteElementString("SnappingEnabled", this.snappingEnabled.ToString().ToLower());
            if (!string.IsNullOrEmpty(this.snappingInterval))
            {
                writer.WriteElementString("SnappingInterval", this.snappingInterval);
            }
            if (!string.IsNullOrEmpty(this.toolTip))
            {
                writer.WriteElementString("ToolTip", this.toolTip);
            }
            if (this.actionInfo != null) this.actionInfo.Write(writer, version);
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            if (!string.IsNullOrEmpty(this.width))
            {
                writer.WriteElementString("Width", this.width);
            }
        }

        /// <summary>
        /// Checks only for null, not the element name; the overriding loaders check the name. A
        /// missing Name attribute makes the lookup null, and the next step throws.
        /// </summary>
        protected void LoadProperties(XmlNode node)
        {
            if (node == null)
                return;
            this.name = node.Attributes["Name"].InnerText;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Style")
                {
                    this.style = new Style(n);
                }
                else if (n.Name == GaugeInputValue.BaseXmlName)
                {
                    this.gaugeInputValue = new GaugeInputValue(n);
                }
                else if (n.Name == "BarStart")
                {
                    // Enum.Parse throws ArgumentException on an unknown name. Fields read earlier
                    // stay set and later ones are left untouched.
                    this.barStart = (BarStart)Enum.Parse(typeof(BarStart), n.InnerText);
                }
                else if (n.Name == "DistanceFromScale")
                {
                    this.distanceFromScale = n.InnerText;
                }
                else if (n.Name == PointerImage.XmlName)
                {
                    this.pointerImage = new PointerImage(n);
                }
                else if (n.Name == "MarkerLength")
                {
                    this.markerLength = n.InnerText;
                }
                else if (n.Name == "MarkerStyle")
                {
                    this.markerStyle = (MarkerStyle)Enum.Parse(typeof(MarkerStyle), n.InnerText);
                }
                else if (n.Name == "Placement")
                {
                    this.placement = (Placement)Enum.Parse(typeof(Placement), n.InnerText);
                }
                else if (n.Name == "SnappingEnabled")
                {
                    this.snappingEnabled = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "SnappingInterval")
                {
                    this.snappingInterval = n.InnerText;
                }
                else if (n.Name == "ToolTip")
                {
                    this.toolTip = n.InnerText;
                }
                else if (n.Name == "ActionInfo")
                {
                    this.actionInfo = new ActionInfo(n);
                }
                else if (n.Name == "Hidden")
                {
                    this.hidden = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "Width")
                {
                    this.width = n.InnerText;
                }
            }
        }

        /// <summary>
        /// Empty here, so an instance that does not override it adds nothing to the output.
        /// Overrides supply the element and call WriteProperties.
        /// </summary>
        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
        }

        /// <summary>
        /// Also empty. GaugePointers.LoadFromXML creates only RadialPointer and LinearPointer
        /// instances, and their overrides do the loading.
        /// </summary>
        public virtual void LoadFromXML(XmlNode node)
        {
        }
        #endregion
    }
}
