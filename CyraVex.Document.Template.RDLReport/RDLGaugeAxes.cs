/*
 * Models the scale parts of an RDL gauge (scales, labels, pins, tick marks and tick mark images)
 * and converts them between XmlNode trees and an XmlWriter. Most classes pair a public Write,
 * which opens the class's own element, calls WriteProperties and closes it, with a LoadFromXML
 * that checks the node's name before LoadProperties walks its children by name. Subclasses call
 * the base WriteProperties or LoadProperties first, so base elements come before their own, and a
 * node's children are scanned once per level of inheritance. GaugeScales and CustomLabels pick the
 * item class from each child element's name. On output, optional strings appear only when
 * non-empty, bools always appear in lowercase, and enums appear by member name.
 */
using System;
using System.Collections.Generic;

using System.Xml;


namespace CyraVex.Document.Template.RDLReport
{
    #region RadialScale
     /// <summary>
     /// A GaugeScale written under a RadialScale element. It adds Radius, StartAngle and
     /// SweepAngle, kept as raw text and never parsed, so any value read in is written back
     /// unchanged.
     /// </summary>
     public class RadialScale : GaugeScale
    {
        /// <summary>
        /// This name opens the element in Write and is the only node name LoadFromXML accepts.
        /// GaugeScales also matches children against it. It is a public static field that is not
        /// readonly, so assigning it changes reading and writing for every instance.
        /// </summary>
        static public string RadialScaleXmlName="RadialScale";
  
        /// <summary>
        /// Null or empty means the Radius element is left out on write, so an element read with
        /// empty text does not survive a round trip.
        /// </summary>
        private string radius;
        public string Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        private string startAngle;
        public string StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }

        private string sweepAngle;
        public string SweepAngle
        {
            get { return sweepAngle; }
            set { sweepAngle = value; }
        }

        /// <summary>
        /// Leaves the radial fields null, so until they are set Write emits only the GaugeScale
        /// content inside the RadialScale element.
        /// </summary>
        public RadialScale() 
        { 
        }

        /// <summary>
        /// Runs after the base default constructor and goes through the overridden LoadFromXML. A
        /// null node, or a node with another name, leaves the object empty instead of throwing.
        /// </summary>
        public RadialScale(XmlNode node)
        {
            LoadFromXML(node);
        }

        //---EndOf Construct--

        protected override void WriteProperties(XmlWriter writer,RDLVersion.Version version)
        {
            // The base call comes first because it writes the Name attribute, and XmlWriter
            // accepts attributes only before any child element. The radial elements therefore
            // follow every GaugeScale element.
            base.WriteProperties(writer, version);
            // Only emptiness is tested, so a value such as "0" is still written.
            if (string.IsNullOrEmpty(radius) == false)
                writer.WriteElementString("Radius", this.radius);
            if (string.IsNullOrEmpty(startAngle) == false)
                writer.WriteElementString("StartAngle", this.startAngle);
            if (string.IsNullOrEmpty(sweepAngle) == false)
                writer.WriteElementString("SweepAngle", this.sweepAngle);
        }

        protected override void LoadProperties(XmlNode node)
        {
            // The base pass reads the shared children, and this loop scans the same child list
            // again for the three radial names. Names that neither pass knows are ignored. If a
            // name repeats, the last occurrence wins.
            base.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Radius")
                    this.radius = n.InnerText;
                else if (n.Name == "StartAngle")
                    this.startAngle = n.InnerText;
                else if (n.Name == "SweepAngle")
                    this.sweepAngle = n.InnerText;
            }
        }
        
        /// <summary>
        /// Opens with RadialScale rather than GaugeScale, so a reader can tell the two scale kinds
        /// apart.
        /// </summary>
        public override void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(RadialScaleXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A wrong or missing node returns quietly without touching any field, so calling this
            // on an existing object keeps its earlier values.
            if (node == null || node.Name != RadialScaleXmlName)
                return;
            LoadProperties(node);
        }

    } 
    #endregion

    #region LinearScale
     /// <summary>
     /// A GaugeScale written under a LinearScale element, with StartMargin, EndMargin and Position
     /// added as raw text after the base content.
     /// </summary>
     public class LinearScale : GaugeScale
    {
        /// <summary>
        /// This name is matched by GaugeScales when it reads children and by LoadFromXML here.
        /// Changing it changes both sides at once.
        /// </summary>
        static public string LinearScaleXmlName = "LinearScale";

        private string startMargin;
        public string StartMargin
        {
            get { return startMargin; }
            set { startMargin = value; }
        }

        private string endMargin;
        public string EndMargin
        {
            get { return endMargin; }
            set { endMargin = value; }
        }

        /// <summary>
        /// Position is stored as free text, and no check limits it to any set of values.
        /// </summary>
        private string position;
        public string Position
        {
            get { return position; }
            set { position = value; }
        }

        public LinearScale()
        {
        }

        /// <summary>
        /// A null or mismatched node leaves every field at its default rather than raising an
        /// error.
        /// </summary>
        public LinearScale(XmlNode node)
        {
            LoadFromXML(node);
        }

        //---EndOf Construct--

        protected override void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // The base content, starting with the Name attribute, must be written before these
            // elements for the attribute to be legal.
            base.WriteProperties(writer, version);
            if (string.IsNullOrEmpty(startMargin) == false)
                writer.WriteElementString("StartMargin", this.startMargin);
            if (string.IsNullOrEmpty(endMargin) == false)
                writer.WriteElementString("EndMargin", this.endMargin);
            if (string.IsNullOrEmpty(position) == false)
                writer.WriteElementString("Position", this.position);
        }

        protected override void LoadProperties(XmlNode node)
        {
            // Two scans of the same children: the base pass reads the shared names and this loop
            // reads only the three linear names.
            base.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "StartMargin")
                    this.startMargin = n.InnerText;
                else if (n.Name == "EndMargin")
                    this.endMargin = n.InnerText;
                else if (n.Name == "Position")
                    this.position = n.InnerText;
            }
        }

        /// <summary>
        /// Opens with LinearScale and then reuses the shared property writer, so the element name
        /// is the only thing that separates the output from a radial scale's shared part.
        /// </summary>
        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(LinearScaleXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // Only a node literally named LinearScale is accepted, and a case difference is enough
            // to make it return.
            if (node == null || node.Name != LinearScaleXmlName)
                return;
            LoadProperties(node);
        }

    } 
    #endregion

    #region GaugeScales
     /// <summary>
     /// A list of scales that is read and written as one GaugeScales element. On load, each child's
     /// name decides which subclass gets built.
     /// </summary>
     public class GaugeScales : List<GaugeScale>
    {
        /// <summary>
        /// Wrapper element name. LoadFromXML rejects any node with a different name.
        /// </summary>
        static public string XmlName = "GaugeScales";

        public GaugeScales()
        { }

        /// <summary>
        /// Fills the list from the node. A wrong node leaves it empty.
        /// </summary>
        public GaugeScales(XmlNode node)
        {
            this.LoadFromXML(node);
        }
  
        //---EndOf Construct--

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // The wrapper is written even when the list is empty, which gives an element with no
            // children.
            writer.WriteStartElement(XmlName);
            // Write is virtual, so each item picks its own element name. A LinearScale item writes
            // LinearScale, and a plain GaugeScale item writes GaugeScale.
            foreach (GaugeScale gs in this)
            {
                gs.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            // Items are appended, not replaced, so calling LoadFromXML twice on the same node
            // duplicates every scale.
            foreach (XmlNode n in node.ChildNodes)
            {
                // Only LinearScale and RadialScale children are recognised. A child named
                // GaugeScale, or anything else, is skipped, so a plain GaugeScale written by Write
                // is dropped when read back.
                if (n.Name == LinearScale.LinearScaleXmlName)
                {
                    LinearScale item = new LinearScale(n);
                    this.Add(item);
                }
                else if (n.Name == RadialScale.RadialScaleXmlName)
                {
                    RadialScale item = new RadialScale(n);
                    this.Add(item);
                }
            }
        }

    } 
    #endregion

    #region ScaleLabels
     /// <summary>
     /// Label settings for a scale, read from and written to a ScaleLabels element. Strings hold
     /// raw text, and the five bools plus Placement are always written.
     /// </summary>
     public class ScaleLabels
    {
        static public string XmlName = "ScaleLabels";

        /// <summary>
        /// A nested Style object. When it is null, no Style element is written.
        /// </summary>
        private Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        private string interval;
        public string Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        private string intervalOffset;
        public string IntervalOffset
        {
            get { return intervalOffset; }
            set { intervalOffset = value; }
        }

        private bool allowUpsideDown;
        public bool AllowUpsideDown
        {
            get { return allowUpsideDown; }
            set { allowUpsideDown = value; }
        }

        private string distanceFromScale;
        public string DistanceFromScale
        {
            get { return distanceFromScale; }
            set { distanceFromScale = value; }
        }

        private string fontAngle;
        public string FontAngle
        {
            get { return fontAngle; }
            set { fontAngle = value; }
        }

        /// <summary>
        /// Never null because it is an enum. An instance that is never loaded or set writes the
        /// name of the enum's default value.
        /// </summary>
        private Placement placement;
        public Placement Placement
        {
            get { return placement; }
            set { placement = value; }
        }

        private bool rotateLabels;
        public bool RotateLabels
        {
            get { return rotateLabels; }
            set { rotateLabels = value; }
        }

        private bool showEndLabels;
        public bool ShowEndLabels
        {
            get { return showEndLabels; }
            set { showEndLabels = value; }
        }

        private bool hidden;
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }


        private bool useFontPercent;
        public bool UseFontPercent
        {
            get { return useFontPercent; }
            set { useFontPercent = value; }
        }

        public ScaleLabels() { }

        /// <summary>
        /// Goes through the virtual LoadFromXML, and a null or wrongly named node leaves the
        /// defaults in place.
        /// </summary>
        public ScaleLabels(XmlNode node)
        {
            LoadFromXML(node);
        }

        //--EndOf Construct--

        protected virtual void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // Style is written first, so it comes before the scalar elements whatever order it had
            // when read.
            if (style != null)
                this.style.Write(writer, version);
            if (string.IsNullOrEmpty(interval) == false)
                writer.WriteElementString("Interval", this.interval);
            if (string.IsNullOrEmpty(intervalOffset) == false)
                writer.WriteElementString("IntervalOffset", this.intervalOffset);
            // Written even when false. bool.ToString gives "True" or "False", and lowering it
            // gives "true" or "false".
            writer.WriteElementString("AllowUpsideDown", this.allowUpsideDown.ToString().ToLower());
            if (string.IsNullOrEmpty(distanceFromScale) == false)
                writer.WriteElementString("DistanceFromScale", this.distanceFromScale);
            if (string.IsNullOrEmpty(fontAngle) == false)
                writer.WriteElementString("FontAngle", this.fontAngle);
            // Written by enum member name, which is the same form that Enum.Parse in
            // LoadProperties expects.
            writer.WriteElementString("Placement", this.placement.ToString());
            // The remaining flags are written on every call, so a loaded document gains explicit
            // false elements for flags it never had.
            writer.WriteElementString("RotateLabels", this.rotateLabels.ToString().ToLower());
            writer.WriteElementString("ShowEndLabels", this.showEndLabels.ToString().ToLower());
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            writer.WriteElementString("UseFontPercent", this.useFontPercent.ToString().ToLower());
        }

        protected virtual void LoadProperties(XmlNode node)
        {
            // One pass over the children. Unknown names fall through the switch and are ignored,
            // and a repeated name overwrites the earlier value.
            foreach (XmlNode n in node.ChildNodes)
            {
                switch (n.Name)
                {
                    case "Style":
                        // A new Style is built from the child node, replacing any earlier one
                        // rather than merging with it.
                        this.style = new Style(n);
                        break;
                    case "Interval":
                        this.interval = n.InnerText;
                        break;
                    case "IntervalOffset":
                        this.intervalOffset = n.InnerText;
                        break;
                    case "AllowUpsideDown":
                        // Convert.ToBoolean accepts "true" or "false" in any case, with
                        // surrounding whitespace allowed. Text such as "1" or "yes" throws
                        // FormatException, which stops the whole load.
                        this.allowUpsideDown = Convert.ToBoolean(n.InnerText);
                        break;
                    case "DistanceFromScale":
                        this.distanceFromScale = n.InnerText;
                        break;
                    case "FontAngle":
                        this.fontAngle = n.InnerText;
                        break;
                    case "Placement":
                        // Enum.Parse is case-sensitive here. A name the enum lacks throws
                        // ArgumentException, and the fields already read stay set.
                        this.placement = (Placement)Enum.Parse(typeof(Placement), n.InnerText);
                        break;
                    case "RotateLabels":
                        this.rotateLabels = Convert.ToBoolean(n.InnerText);
                        break;
                    case "ShowEndLabels":
                        this.showEndLabels = Convert.ToBoolean(n.InnerText);
                        break;
                    case "Hidden":
                        this.hidden = Convert.ToBoolean(n.InnerText);
                        break;
                    case "UseFontPercent":
                        this.useFontPercent = Convert.ToBoolean(n.InnerText);
                        break;
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change the element name while reusing WriteProperties.
        /// </summary>
        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public virtual void LoadFromXML(XmlNode node)
        {
            // Returns without throwing on a null or wrongly named node.
            if (node == null || node.Name != XmlName)
                return;
            LoadProperties(node);
        }
    }
    #endregion

    #region ScalePin
    /// <summary>
    /// A ScalePin written and read under the MinimumPin element instead of ScalePin. It shares
    /// every property and the full ScalePin content.
    /// </summary>
    public class MinimumPin : ScalePin
    {
        static public string MinimumPinXmlName = "MinimumPin";

        public MinimumPin()
        { }

        /// <summary>
        /// Runs the override below, so only a node named MinimumPin is loaded.
        /// </summary>
        public MinimumPin(XmlNode node)
        {
            LoadFromXML(node);
        }

        //--EndOf Construct--

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(MinimumPinXmlName);
            // base.WriteProperties resolves to ScalePin's version, which writes the TickMarkStyle
            // content and then Location, Enable and PinLabel.
            base.WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // The name check is the only difference from ScalePin.LoadFromXML, and it is what
            // stops a MaximumPin node from loading into a MinimumPin.
            if (node == null || node.Name != MinimumPinXmlName)
                return;
            // Reads the TickMarkStyle children and then the pin children from the same node.
            base.LoadProperties(node);
        }
    }  

     /// <summary>
     /// The maximum counterpart of MinimumPin. It is identical except for the element name it
     /// writes and accepts.
     /// </summary>
     public class MaximumPin : ScalePin
    {
        static public string MaximumPinXmlName = "MaximumPin";

        public MaximumPin()
        { }

        /// <summary>
        /// Loads only from a node named MaximumPin, otherwise stays at defaults.
        /// </summary>
        public MaximumPin(XmlNode node)
        {
            LoadFromXML(node);
        }
  
        //--EndOf Construct--

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // The content comes from ScalePin, and only the wrapping element name differs.
            writer.WriteStartElement(MaximumPinXmlName);
            base.WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A null node or another name returns silently.
            if (node == null || node.Name != MaximumPinXmlName)
                return;
            base.LoadProperties(node);
        }
    } 
    #endregion

    #region PinLabel
     /// <summary>
     /// The label drawn at a scale pin, nested inside ScalePin output. Text and the distance and
     /// angle fields are raw strings, and the bools and Placement are always written.
     /// </summary>
     public class PinLabel
    {
        static public string XmlName = "PinLabel";

        private Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// Written only when non-empty. Empty text read from a document is dropped on the next
        /// write.
        /// </summary>
        private string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private bool allowUpsideDown;
        public bool AllowUpsideDown
        {
            get { return allowUpsideDown; }
            set { allowUpsideDown = value; }
        }

        private string distanceFromScale;
        public string DistanceFromScale
        {
            get { return distanceFromScale; }
            set { distanceFromScale = value; }
        }

        private string fontAngle;
        public string FontAngle
        {
            get { return fontAngle; }
            set { fontAngle = value; }
        }

        private Placement placement;
        public Placement Placement
        {
            get { return placement; }
            set { placement = value; }
        }

        /// <summary>
        /// Singular RotateLabel, which is a different element name from ScaleLabels' RotateLabels,
        /// and both read and write use the singular.
        /// </summary>
        private bool rotateLabel;
        public bool RotateLabel
        {
            get { return rotateLabel; }
            set { rotateLabel = value; }
        }


        private bool useFontPercent;
        public bool UseFontPercent
        {
            get { return useFontPercent; }
            set { useFontPercent = value; }
        }

        public PinLabel() { }

        public PinLabel(XmlNode node)
        {
            LoadFromXML(node);
        }

        //---EndOf Construct--

        protected virtual void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // Style is written first when present, which places it ahead of every scalar element.
            if (style != null)
                this.style.Write(writer, version);
            if (string.IsNullOrEmpty(text) == false)
                writer.WriteElementString("Text", this.text);
            // Always written, lowercased, even when false.
            writer.WriteElementString("AllowUpsideDown", this.allowUpsideDown.ToString().ToLower());
            if (string.IsNullOrEmpty(distanceFromScale) == false)
                writer.WriteElementString("DistanceFromScale", this.distanceFromScale);
            if (string.IsNullOrEmpty(fontAngle) == false)
                writer.WriteElementString("FontAngle", this.fontAngle);
            // Placement is written by member name without any check, and the default enum value
            // appears when it was never set.
            writer.WriteElementString("Placement", this.placement.ToString());
            writer.WriteElementString("RotateLabel", this.rotateLabel.ToString().ToLower());
            writer.WriteElementString("UseFontPercent", this.useFontPercent.ToString().ToLower());
        }

        protected virtual void LoadProperties(XmlNode node)
        {
            // Single scan. A repeated child overwrites the earlier value, and unknown children are
            // skipped.
            foreach (XmlNode n in node.ChildNodes)
            {
                switch (n.Name)
                {
                    case "Style":
                        this.style = new Style(n);
                        break;
                    case "Text":
                        this.text = n.InnerText;
                        break;
                    case "AllowUpsideDown":
                        // Text other than true or false in any case throws FormatException from
                        // Convert.ToBoolean.
                        this.allowUpsideDown = Convert.ToBoolean(n.InnerText);
                        break;
                    case "DistanceFromScale":
                        this.distanceFromScale = n.InnerText;
                        break;
                    case "FontAngle":
                        this.fontAngle = n.InnerText;
                        break;
                    case "Placement":
                        // Case-sensitive parse. An unknown name throws ArgumentException.
                        this.placement = (Placement)Enum.Parse(typeof(Placement), n.InnerText);
                        break;
                    case "RotateLabel":
                        this.rotateLabel = Convert.ToBoolean(n.InnerText);
                        break;
                    case "UseFontPercent":
                        this.useFontPercent = Convert.ToBoolean(n.InnerText);
                        break;
                }
            }
        }

        /// <summary>
        /// Called from ScalePin.WriteProperties, so the output nests inside the pin element.
        /// </summary>
        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public virtual void LoadFromXML(XmlNode node)
        {
            // Does nothing for a null or mismatched node, so a PinLabel built that way stays
            // empty.
            if (node == null || node.Name != XmlName)
                return;
            LoadProperties(node);
        }
    }
    #endregion

    #region ScalePin
     /// <summary>
     /// Pin content that builds on TickMarkStyle: a Location string, an Enable flag and an optional
     /// nested PinLabel. MinimumPin and MaximumPin reuse all of it under their own element names.
     /// </summary>
     public class ScalePin : TickMarkStyle
    {
        /// <summary>
        /// Used only when a ScalePin itself is written or loaded. The two pin subclasses replace it
        /// with their own names.
        /// </summary>
        static public string ScalePinXmlName = "ScalePin";

        private string location;
        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Always written, so a pin that was never loaded still writes an explicit false.
        /// </summary>
        private bool enable;
        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }


        private PinLabel pinLabel;
        public PinLabel PinLabel
        {
            get { return pinLabel; }
            set { pinLabel = value; }
        }

        public ScalePin()
        { }

        /// <summary>
        /// Calls the virtual LoadFromXML, so a subclass's stricter name check applies when it is
        /// built through its own constructor.
        /// </summary>
        public ScalePin(XmlNode node)
        {
            LoadFromXML(node);
        }

        protected override void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // TickMarkStyle elements are written first, then the pin elements follow.
            base.WriteProperties(writer, version);
            if (string.IsNullOrEmpty(location) == false)
                writer.WriteElementString("Location", this.location);
            // Lowercase bool, written every time.
            writer.WriteElementString("Enable", this.enable.ToString().ToLower());
            // When present, the label is nested as a PinLabel element inside the pin.
            if (this.pinLabel != null)
                this.pinLabel.Write(writer, version);
        }

        protected override void LoadProperties(XmlNode node)
        {
            // The base reads its own children, then this loop scans the same list for the three
            // pin names.
            base.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                // Location is kept as raw text, and Enable must be true or false in any case, or
                // Convert.ToBoolean throws.
                if (n.Name == "Location")
                    this.location = n.InnerText;
                else if (n.Name == "Enable")
                    this.enable = Convert.ToBoolean(n.InnerText);
                else if (n.Name == RDLReport.PinLabel.XmlName)
                    this.pinLabel = new PinLabel(n);
            }
        }

        /// <summary>
        /// Uses the full virtual WriteProperties chain under a ScalePin element.
        /// </summary>
        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(ScalePinXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // Accepts only a node named ScalePin. A pin subclass overrides this to accept its own
            // name instead.
            if (node == null || node.Name != ScalePinXmlName)
                return;
            LoadProperties(node);
        }
    }
    #endregion

    #region GaugeMinorTickMarks
    /// <summary>
    /// GaugeTickMarks written and read under the GaugeMinorTickMarks element. The content, Interval
    /// and IntervalOffset included, comes entirely from GaugeTickMarks.
    /// </summary>
    public class GaugeMinorTickMarks : GaugeTickMarks
    {
        static public string GaugeMinorTickMarksXmlName = "GaugeMinorTickMarks";

        public GaugeMinorTickMarks()
        { }

        /// <summary>
        /// The override below requires a node named GaugeMinorTickMarks.
        /// </summary>
        public GaugeMinorTickMarks(XmlNode node)
        {
            LoadFromXML(node);
        }

        //--EndOf Construct--

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugeMinorTickMarksXmlName);
            // Writes the TickMarkStyle content followed by Interval and IntervalOffset.
            base.WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A major tick mark node is rejected here, which is how GaugeScale keeps the two kinds
            // separate.
            if (node == null || node.Name != GaugeMinorTickMarksXmlName)
                return;
            base.LoadProperties(node);
        }
    }
    #endregion

    #region GaugeMajorTickMarks
    /// <summary>
    /// The major counterpart of GaugeMinorTickMarks, differing only in the element name.
    /// </summary>
    public class GaugeMajorTickMarks : GaugeTickMarks
    {
        static public string GaugeMajorTickMarksXmlName = "GaugeMajorTickMarks";

        public GaugeMajorTickMarks()
        { }

        /// <summary>
        /// Loads only a node named GaugeMajorTickMarks.
        /// </summary>
        public GaugeMajorTickMarks(XmlNode node)
        {
            LoadFromXML(node);
        }

        //---EndOf Construct--

        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugeMajorTickMarksXmlName);
            // Same content as the minor tick marks, inside a different element.
            base.WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // Returns quietly for a null or mismatched node.
            if (node == null || node.Name != GaugeMajorTickMarksXmlName)
                return;
            base.LoadProperties(node);
        }

    }
    #endregion

    #region GaugeScale
     /// <summary>
     /// A list of CustomLabel items read from and written to a CustomLabels element. Only children
     /// named CustomLabel become items.
     /// </summary>
     public class CustomLabels : List<CustomLabel>
    {
        static public string XmlName = "CustomLabels";

        public CustomLabels()
        { }

        public CustomLabels(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // The wrapper is written even when the list is empty.
            writer.WriteStartElement(XmlName);
            foreach (CustomLabel item in this)
            {
                item.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            // Appends to any existing items, so loading twice duplicates the labels. Children with
            // other names are ignored.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == CustomLabel.XmlName)
                {
                    CustomLabel item = new CustomLabel(n);
                    this.Add(item);
                }
            }
        }
    }

     /// <summary>
     /// The shared scale model written under a GaugeScale element. It carries a required Name
     /// attribute, nested pointers, ranges, labels, pins and tick marks, and scalar settings.
     /// RadialScale and LinearScale extend it through the virtual WriteProperties and
     /// LoadProperties.
     /// </summary>
     public class GaugeScale
    {
        /// <summary>
        /// Only a plain GaugeScale uses this name. Subclasses override Write and LoadFromXML with
        /// their own names.
        /// </summary>
        static public string GaugeScaleXmlName = "GaugeScale";

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private GaugePointers gaugePointers;
        public GaugePointers GaugePointers
        {
            get { return gaugePointers; }
            set { gaugePointers = value; }
        }

        private ScaleRanges scaleRanges;
        public ScaleRanges ScaleRanges
        {
            get { return scaleRanges; }
            set { scaleRanges = value; }
        }

        private Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        private CustomLabels customLabels;
        public CustomLabels CustomLabels
        {
            get { return customLabels; }
            set { customLabels = value; }
        }

        private string interval;
        public string Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        private string intervalOffset;
        public string IntervalOffset
        {
            get { return intervalOffset; }
            set { intervalOffset = value; }
        }

        /// <summary>
        /// Always written as a lowercase bool. LogarithmicBase is a separate optional string and is
        /// not checked against this flag.
        /// </summary>
        private bool logarithmic;
        public bool Logarithmic
        {
            get { return logarithmic; }
            set { logarithmic = value; }
        }

        private string logarithmicBase;
        public string LogarithmicBase
        {
            get { return logarithmicBase; }
            set { logarithmicBase = value; }
        }

        /// <summary>
        /// Nested object with its own Write. When null, no maximum element is written.
        /// </summary>
        private MaximumValue maximumValue;
        public MaximumValue MaximumValue
        {
            get { return maximumValue; }
            set { maximumValue = value; }
        }

        private MinimumValue minimumValue;
        public MinimumValue MinimumValue
        {
            get { return minimumValue; }
            set { minimumValue = value; }
        }

        private string multiplier;
        public string Multiplier
        {
            get { return multiplier; }
            set { multiplier = value; }
        }

        private bool reversed;
        public bool Reversed
        {
            get { return reversed; }
            set { reversed = value; }
        }

        private GaugeMajorTickMarks gaugeMajorTickMarks;
        public GaugeMajorTickMarks GaugeMajorTickMarks
        {
            get { return gaugeMajorTickMarks; }
            set { gaugeMajorTickMarks = value; }
        }

        private GaugeMinorTickMarks gaugeMinorTickMarks;
        public GaugeMinorTickMarks GaugeMinorTickMarks
        {
            get { return gaugeMinorTickMarks; }
            set { gaugeMinorTickMarks = value; }
        }


        /// <summary>
        /// When present, written under MaximumPin by that class's own Write.
        /// </summary>
        private MaximumPin maximumPin;
        public MaximumPin MaximumPin
        {
            get { return maximumPin; }
            set { maximumPin = value; }
        }

        private MinimumPin minimumPin;
        public MinimumPin MinimumPin
        {
            get { return minimumPin; }
            set { minimumPin = value; }
        }


        private ScaleLabels scaleLabels;
        public ScaleLabels ScaleLabels
        {
            get { return scaleLabels; }
            set { scaleLabels = value; }
        }

        /// <summary>
        /// Always written, like Reversed and Hidden.
        /// </summary>
        private bool tickMarksOnTop;
        public bool TickMarksOnTop
        {
            get { return tickMarksOnTop; }
            set { tickMarksOnTop = value; }
        }

        private string toolTip;
        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; }
        }

        //Action
        private ActionInfo actionInfo;
        public ActionInfo ActionInfo
        {
            get { return actionInfo; }
            set { actionInfo = value; }
        }

        private bool hidden;
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        private string width;
        public string Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Elements are emitted in this fixed order whatever order they were read in, so loading
        /// and writing again can reorder a document's children.
        /// </summary>
        protected virtual void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // The attribute has to come first, because XmlWriter allows attributes only before
            // child content. Subclasses rely on this by calling this method first.
            writer.WriteAttributeString("Name", this.name);
            if (this.GaugePointers != null)
                this.GaugePointers.Write(writer, version);
            if (this.scaleRanges != null)
                this.scaleRanges.Write(writer, version);
            if (this.style != null)
                this.style.Write(writer, version);
            if (this.CustomLabels != null)
                this.CustomLabels.Write(writer, version);
            if (string.IsNullOrEmpty(interval) == false)
                writer.WriteElementString("Interval", this.interval);
            if (string.IsNullOrEmpty(intervalOffset) == false)
                writer.WriteElementString("IntervalOffset", this.intervalOffset);
            // The bool fields are written on every call even when false, in lowercase.
            writer.WriteElementString("Logarithmic", this.logarithmic.ToString().ToLower());
            if (string.IsNullOrEmpty(logarithmicBase) == false)
                writer.WriteElementString("LogarithmicBase", this.logarithmicBase);
            if (this.maximumValue != null)
                this.maximumValue.Write(writer, version);
            if (this.minimumValue != null)
                this.minimumValue.Write(writer, version);
            if (string.IsNullOrEmpty(multiplier) == false)
                writer.WriteElementString("Multiplier", this.multiplier);
            writer.WriteElementString("Reversed", this.reversed.ToString().ToLower());
            // The tick marks and pins write their own wrapping elements through their overridden
            // Write methods.
            if (this.gaugeMajorTickMarks != null)
                this.gaugeMajorTickMarks.Write(writer, version);
            if (this.gaugeMinorTickMarks != null)
                this.gaugeMinorTickMarks.Write(writer, version);
            if (this.maximumPin != null)
                this.maximumPin.Write(writer, version);
            if (this.minimumPin != null)
                this.minimumPin.Write(writer, version);
            if (this.scaleLabels != null)
                this.scaleLabels.Write(writer, version);
            writer.WriteElementString("TickMarksOnTop", this.tickMarksOnTop.ToString().ToLower());
            if (string.IsNullOrEmpty(toolTip) == false)
                writer.WriteElementString("ToolTip", this.toolTip);
            // The ActionInfo object writes its own element when present.
            if (this.actionInfo != null)
                this.actionInfo.Write(writer, version);
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            if (string.IsNullOrEmpty(width) == false)
                writer.WriteElementString("Width", this.width);
        }

        protected virtual void LoadProperties(XmlNode node)
        {
            //Name
            this.name = node.Attributes["Name"].InnerText;

            // One pass in which each recognised child replaces the field it maps to, so the last
            // duplicate wins. Unmatched names, including those that subclasses handle, are skipped
            // here.
            foreach (XmlNode n in node.ChildNodes)
            {
                // Qualified with the namespace because several properties have the same names as
                // their types, and the qualification picks the type's static XmlName.
                if (n.Name == RDLReport.GaugePointers.XmlName)
                    this.gaugePointers = new GaugePointers(n);
                else if (n.Name == RDLReport.ScaleRanges.XmlName)
                    this.scaleRanges = new ScaleRanges(n);
                else if (n.Name == "Style")
                    this.style = new Style(n);
                else if (n.Name == RDLReport.CustomLabels.XmlName)
                    this.customLabels = new CustomLabels(n);
                else if (n.Name == "Interval")
                    this.interval = n.InnerText;
                else if (n.Name == "IntervalOffset")
                    this.intervalOffset = n.InnerText;
                else if (n.Name == "Logarithmic")
                    this.logarithmic = Convert.ToBoolean(n.InnerText);
                else if (n.Name == "LogarithmicBase")
                    this.logarithmicBase = n.InnerText;
                else if (n.Name == RDLReport.MaximumValue.XmlName)
                    this.maximumValue = new MaximumValue(n);
                else if (n.Name == RDLReport.MinimumValue.XmlName)
                    this.minimumValue = new MinimumValue(n);
                else if (n.Name == "Multiplier")
                    this.multiplier = n.InnerText;
                else if (n.Name == "Reversed")
                    this.reversed = Convert.ToBoolean(n.InnerText);
                else if (n.Name == RDLReport.GaugeMajorTickMarks.GaugeMajorTickMarksXmlName)
                    this.gaugeMajorTickMarks = new GaugeMajorTickMarks(n);
                else if (n.Name == RDLReport.GaugeMinorTickMarks.GaugeMinorTickMarksXmlName)
                    this.gaugeMinorTickMarks = new GaugeMinorTickMarks(n);
                else if (n.Name == RDLReport.MaximumPin.MaximumPinXmlName)
                    this.maximumPin = new MaximumPin(n);
                else if (n.Name == RDLReport.MinimumPin.MinimumPinXmlName)
                    this.minimumPin = new MinimumPin(n);
                else if (n.Name == RDLReport.ScaleLabels.XmlName)
                    this.scaleLabels = new ScaleLabels(n);
                else if (n.Name == "TickMarksOnTop")
                    this.tickMarksOnTop = Convert.ToBoolean(n.InnerText);
                else if (n.Name == "ToolTip")
                    this.toolTip = n.InnerText;
                else if (n.Name == "ActionInfo")
                    this.actionInfo = new ActionInfo(n);
                else if (n.Name == "Hidden")
                    this.hidden = Convert.ToBoolean(n.InnerText);
                else if (n.Name == "Width")
                    this.width = n.InnerText;
            }
        }

        /// <summary>
        /// Opens a GaugeScale element. RadialScale and LinearScale override this to use their own
        /// names.
        /// </summary>
        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugeScaleXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public virtual void LoadFromXML(XmlNode node)
        {
            // A null node, or any other name, leaves the fields unchanged.
            if (node == null || node.Name != GaugeScaleXmlName)
                return;
            LoadProperties(node);
        }
    } 
    #endregion

    #region GaugeTickMarks
     /// <summary>
     /// Tick mark settings built on TickMarkStyle that add Interval and IntervalOffset as raw text.
     /// GaugeMajorTickMarks and GaugeMinorTickMarks reuse them under their own element names.
     /// </summary>
     public class GaugeTickMarks : TickMarkStyle
    {
        private string interval;
        public string Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        private string intervalOffset;
        public string IntervalOffset
        {
            get { return intervalOffset; }
            set { intervalOffset = value; }
        }

        public GaugeTickMarks() 
        {
        }

        /// <summary>
        /// Runs the virtual LoadFromXML, so a subclass constructor applies that subclass's name
        /// check.
        /// </summary>
        public GaugeTickMarks(XmlNode node)
        {
            LoadFromXML(node);
        }

        //--EndOf Construct--

        protected override void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // The TickMarkStyle elements come first, followed by the two interval strings when
            // they are non-empty.
            base.WriteProperties(writer, version);
            if (string.IsNullOrEmpty(interval) == false)
                writer.WriteElementString("Interval", this.interval);
            if (string.IsNullOrEmpty(intervalOffset) == false)
                writer.WriteElementString("IntervalOffset", this.intervalOffset);
        }

        protected override void LoadProperties(XmlNode node)
        {
            // The base scan handles the shared children, and this switch picks out only the two
            // interval names from the same list.
            base.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                switch (n.Name)
                {
                    case "Interval":
                        this.interval = n.InnerText;
                        break;
                    case "IntervalOffset":
                        this.intervalOffset = n.InnerText;
                        break;
                }
            }
        }

         /// <summary>
         /// Used only when a plain GaugeTickMarks is written or loaded. GaugeScale itself only
         /// recognises the major and minor subclasses.
         /// </summary>
         static public string GaugeTickMarksXmlName = "GaugeTickMarks";
        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugeTickMarksXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

         /// <summary>
         /// Accepts only a node named GaugeTickMarks.
         /// </summary>
         public override void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != GaugeTickMarksXmlName)
                return;
            LoadProperties(node);
        }

    } 
    #endregion

    #region TickMarkImage
     /// <summary>
     /// A BaseGaugeImage with an optional HueColor, written under a TickMarkImage element.
     /// </summary>
     public class TickMarkImage : BaseGaugeImage
    {
        static public string XmlName = "TickMarkImage";

        /// <summary>
        /// When null, no HueColor element is written.
        /// </summary>
        private ReportColor hueColor;
        public ReportColor HueColor
        {
            get { return hueColor; }
            set { hueColor = value; }
        }

        public TickMarkImage()
        { }

        public TickMarkImage(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// The base content is written before HueColor, so HueColor always comes last inside the
        /// element.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            base.WriteProperties(writer, version);
            // The colour is written by the name that GetReportColorName returns.
            if (this.hueColor != null)
                writer.WriteElementString("HueColor", this.hueColor.GetReportColorName());

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null or mismatched node returns before any base content is read.
            if (node == null || node.Name != XmlName)
                return;

            // The base reads its children first, then this loop scans the same list again for
            // HueColor alone.
            base.LoadProperties(node);
            foreach (XmlNode n in node.ChildNodes)
            {
                switch (n.Name)
                {
                    case "HueColor":
                        // A new ReportColor is built from the element text, with
                        // System.Drawing.Color.White passed as the second argument, and any
                        // earlier colour is replaced.
                        this.hueColor = new ReportColor(n.InnerText, System.Drawing.Color.White);
                        break;
                }
            }
        }
    }
    #endregion
}
