/*
 * Holds one custom label of a gauge scale and converts it to and from a CustomLabel XML element.
 * Write emits the Name attribute and then the child elements in a fixed order. It skips null
 * sub-objects and empty strings, but always writes Placement and the four booleans. LoadFromXML,
 * which the node constructor calls, reads child elements in any order, keeps the last occurrence
 * of each name and ignores unknown ones. Booleans are written in lower case, and Convert.ToBoolean
 * reads that form back.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// A plain mutable container. Fields keep their language defaults until set or loaded: null
    /// strings and objects, false booleans and the zero value of Placement.
    /// </summary>
    public class CustomLabel
    {
        private string name;
        private Style style;
        private string text;
        private Boolean allowUpsideDown;
        /// <summary>
        /// Distances and angles are kept as raw strings and are never parsed, so the loaded text is
        /// written back unchanged.
        /// </summary>
        private string distanceFromScale;
        private string fontAngle;
        private Placement placement;
        private Boolean rotateLabel;
        private TickMarkStyle tickMarkStyle;
        private string aValue;
        private Boolean hidden;
        private Boolean useFontPercent;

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
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        public Boolean AllowUpsideDown
        {
            get
            {
                return this.allowUpsideDown;
            }
            set
            {
                this.allowUpsideDown = value;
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
        public string FontAngle
        {
            get { return this.fontAngle; }
            set { this.fontAngle = value; }
        }
        public Placement Placement
        {
            get { return this.placement; }
            set { this.placement = value; }
        }
        public Boolean RotateLabel
        {
            get
            {
                return this.rotateLabel;
            }
            set
            {
                this.rotateLabel = value;
            }
        }
        public TickMarkStyle TickMarkStyle
        {
            get { return this.tickMarkStyle; }
            set { this.tickMarkStyle = value; }
        }
        public string Value
        {
            get { return this.aValue; }
            set { this.aValue = value; }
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
        public Boolean UseFontPercent
        {
            get
            {
                return this.useFontPercent;
            }
            set
            {
                this.useFontPercent = value;
            }
        }
        #endregion

        #region Write/Load XML
        /// <summary>
        /// Write uses this name to open the element, and LoadFromXML uses it to reject other nodes.
        /// It is a mutable static field, so changing it affects both methods for every instance.
        /// </summary>
        public static string XmlName = "CustomLabel";

        public CustomLabel() { }
        /// <summary>
        /// Loads straight from the node. A null node or a node with another name leaves the object
        /// empty instead of throwing.
        /// </summary>
        public CustomLabel(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// The order of the calls below is the order of the output. LoadFromXML does not depend on
        /// it, so reordering these lines changes only the written text.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString("Name", this.name);
            // Style writes its own nested element. It must come after the Name attribute, because
            // XmlWriter throws InvalidOperationException on an attribute once element content has
            // started.
            if (this.style != null) this.style.Write(writer, version);
            if (!string.IsNullOrEmpty(this.text))
            {
                writer.WriteElementString("Text", this.text);
            }
            // bool.ToString gives "True" or "False", and ToLower turns that into "true" or
            // "false". Convert.ToBoolean on load accepts either case, so the value survives the
            // round trip.
            writer.WriteElementString("AllowUpsideDown", this.allowUpsideDown.ToString().ToLower());
            if (!string.IsNullOrEmpty(this.distanceFromScale))
            {
                writer.WriteElementString("DistanceFromScale", this.distanceFromScale);
            }
            if (!string.IsNullOrEmpty(this.fontAngle))
            {
                writer.WriteElementString("FontAngle", this.fontAngle);
            }
            // The enum is written by member name, which is what Enum.Parse in LoadFromXML expects.
            // An undefined value is written as a number, which Enum.Parse also accepts.
            writer.WriteElementString("Placement", this.placement.ToString());
            writer.WriteElementString("RotateLabel", this.rotateLabel.ToString().ToLower());
            if (this.tickMarkStyle != null) this.tickMarkStyle.Write(writer, version);
            if (!string.IsNullOrEmpty(this.aValue))
            {
                writer.WriteElementString("Value", this.aValue);
            }
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            writer.WriteElementString("UseFontPercent", this.useFontPercent.ToString().ToLower());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A wrong or missing node returns silently, with every field unchanged.
            if (node == null || node.Name != XmlName)
                return;
            // A Name attribute is required. Without it the attribute indexer returns null, and
            // reading InnerText then throws before any child is read.
            this.name = node.Attributes["Name"].InnerText;
            // Children are matched by name, so their order does not matter. A repeated element
            // overwrites the earlier one, and text or comment nodes match no branch.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Style")
                {
                    this.style = new Style(n);
                }
                else if (n.Name == "Text")
                {
                    this.text = n.InnerText;
                }
                else if (n.Name == "AllowUpsideDown")
                {
                    // Throws FormatException unless the text is true or false, in any letter case.
                    this.allowUpsideDown = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "DistanceFromScale")
                {
                    this.distanceFromScale = n.InnerText;
                }
                else if (n.Name == "FontAngle")
                {
                    this.fontAngle = n.InnerText;
                }
                else if (n.Name == "Placement")
                {
                    // Enum.Parse throws ArgumentException for an unknown name. That ends the load
                    // part-way, with fields read earlier already changed.
                    this.placement = (Placement)Enum.Parse(typeof(Placement), n.InnerText);
                }
                else if (n.Name == "RotateLabel")
                {
                    this.rotateLabel = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == TickMarkStyle.TickMarkStyleXmlName)
                {
                    this.tickMarkStyle = new TickMarkStyle(n);
                }
                else if (n.Name == "Value")
                {
                    this.aValue = n.InnerText;
                }
                else if (n.Name == "Hidden")
                {
                    this.hidden = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "UseFontPercent")
                {
                    this.useFontPercent = Convert.ToBoolean(n.InnerText);
                }
            }
        }
        #endregion
    }
}
