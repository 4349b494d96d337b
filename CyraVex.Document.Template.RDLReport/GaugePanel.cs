/*
 * Models a gauge panel data region as a GaugePanel element holding linear and radial gauges,
 * labels, a member chain and panel-wide rendering settings. It extends DataRegion. Write opens the
 * GaugePanel element, lets the base Write put its output inside it, then appends its own children.
 * LoadFromXML checks the element name, lets the base load from the same node, then scans the
 * children for its own elements. The gauge collections, labels, member, back frame and top image
 * are each built by passing the matching child to their XmlNode constructors, which load the whole
 * subtree.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugePanel : DataRegion
    {
        public static string XmlName = "GaugePanel";
        #region <LinearGauges>
        /// <summary>
        /// Null until set or loaded. While null, Write leaves out the LinearGauges element entirely
        /// rather than writing an empty one.
        /// </summary>
        private LinearGauges linearGauges;
        /// <summary>
        /// Gets or sets list of linear gauges.
        /// </summary>
        public LinearGauges LinearGauges
        {
            get { return linearGauges; }
            set { linearGauges = value; }
        }
        #endregion

        #region <RadialGauges>
        private RadialGauges radialGauges;
        /// <summary>
        /// Gets or sets list of radial gauges.
        /// </summary>
        public RadialGauges RadialGauges
        {
            get { return radialGauges; }
            set { radialGauges = value; }
        }
        #endregion

        #region <GaugeLabels>
        private GaugeLabels gaugeLabels;
        /// <summary>
        /// Gets or sets gauge labels.
        /// </summary>
        public GaugeLabels GaugeLabels
        {
            get { return gaugeLabels; }
            set { gaugeLabels = value; }
        }
        #endregion

        #region <GaugeMember>
        /// <summary>
        /// Root of a member chain: each GaugeMember may hold one nested GaugeMember, written and
        /// loaded recursively.
        /// </summary>
        private GaugeMember gaugeMember;
        /// <summary>
        /// Gets or sets static members.
        /// </summary>
        public GaugeMember GaugeMember
        {
            get { return gaugeMember; }
            set { gaugeMember = value; }
        }
        #endregion

        #region <AntiAliasing>
        private AntiAliasing antiAliasing;
        /// <summary>
        /// Gets or sets anti-aliasing for the gauge
        /// </summary>
        public AntiAliasing AntiAliasing
        {
            get { return antiAliasing; }
            set { antiAliasing = value; }
        }
        #endregion

        #region <AutoLayout>
        private bool autoLayout;
        /// <summary>
        /// Gets or sets whether auto layout mode is on.
        /// </summary>
        public bool AutoLayout
        {
            get { return autoLayout; }
            set { autoLayout = value; }
        }
        #endregion

        #region <BackFrame>
        private BackFrame backFrame;
        /// <summary>
        /// Gets or sets style and appearance of interior and exterior region.
        /// </summary>
        public BackFrame BackFrame
        {
            get { return backFrame; }
            set { backFrame = value; }
        }
        #endregion

        #region <ShadowIntensity>
        private string shadowIntensity;
        /// <summary>
        /// Gets or sets ShadowIntensity for gauge.
        /// </summary>
        public string ShadowIntensity
        {
            get { return shadowIntensity; }
            set { shadowIntensity = value; }
        }
        #endregion

        #region <TextAntiAliasingQuality>
        private TextAntiAliasingQuality textAntiAliasingQuality;
        /// <summary>
        /// Gets or sets quality of displaying text in gauge control.
        /// </summary>
        public TextAntiAliasingQuality TextAntiAliasingQuality
        {
            get { return textAntiAliasingQuality; }
            set { textAntiAliasingQuality = value; }
        }
        #endregion

        #region <TopImage>
        private TopImage topImage;
        /// <summary>
        /// Gets or sets display style for the gauge image.
        /// </summary>
        public TopImage TopImage
        {
            get { return topImage; }
            set { topImage = value; }
        }
        #endregion

        public override void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Called after WriteStartElement, so anything the base writes lands inside the
            // GaugePanel element, before the gauge collections.
            base.Write(writer, version);
            if(linearGauges != null)
            {
                linearGauges.Write(writer, version);
            }

            if(radialGauges != null)
            {
                radialGauges.Write(writer, version);
            }

            if(gaugeLabels != null)
            {
                gaugeLabels.Write(writer, version);
            }

            if(gaugeMember != null)
            {
                gaugeMember.Write(writer, version);
            }

            // AntiAliasing, AutoLayout and TextAntiAliasingQuality are always written. The enums
            // are written by member name, and AutoLayout is lowercased to true or false.
            writer.WriteElementString("AntiAliasing",antiAliasing.ToString());

            writer.WriteElementString("AutoLayout",autoLayout.ToString().ToLower());

            if(backFrame != null)
            {
                backFrame.Write(writer, version);
            }

            // An empty or null shadow intensity is left out instead of being written as an empty
            // element.
            if(!string.IsNullOrEmpty(shadowIntensity))
            {
                writer.WriteElementString("ShadowIntensity",shadowIntensity);
            }

            writer.WriteElementString("TextAntiAliasingQuality",textAntiAliasingQuality.ToString());

            if(topImage != null)
            {
                topImage.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A null node or a name other than GaugePanel returns before the base load runs, so
            // nothing is read at all.
            if(node == null || node.Name != XmlName)
                return;

            // The base loads from the same node first. The loop below ignores names it does not
            // know, so elements the base handles are skipped here.
            base.LoadFromXML(node);

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == LinearGauges.XmlName)
                {
                    // A new collection replaces any earlier one, so a second LinearGauges child
                    // discards the gauges read from the first.
                    linearGauges = new LinearGauges(nodeChild);
                }
                else if(nodeChild.Name == RadialGauges.XmlName)
                {
                    radialGauges = new RadialGauges(nodeChild);
                }
                else if(nodeChild.Name == GaugeLabels.XmlName)
                {
                    gaugeLabels = new GaugeLabels(nodeChild);
                }
                else if(nodeChild.Name == GaugeMember.XmlName)
                {
                    gaugeMember = new GaugeMember(nodeChild);
                }
                else if(nodeChild.Name == "AntiAliasing")
                {
                    // Enum.Parse is case-sensitive and throws ArgumentException for unknown names.
                    // The exception propagates out of LoadFromXML, leaving later children unread.
                    antiAliasing = (AntiAliasing)System.Enum.Parse(typeof(AntiAliasing),nodeChild.InnerText);
                }
                else if(nodeChild.Name == "AutoLayout")
                {
                    // Convert.ToBoolean accepts true or false in any letter case and throws
                    // FormatException otherwise.
                    autoLayout = System.Convert.ToBoolean(nodeChild.InnerText);
                }
                else if(nodeChild.Name == BackFrame.BackFrameXmlName)
                {
                    // Gauge uses the same BackFrame type, so a panel-level and a gauge-level back
                    // frame share the same XML shape.
                    backFrame = new BackFrame(nodeChild);
                }
                else if(nodeChild.Name == "ShadowIntensity")
                {
                    shadowIntensity = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "TextAntiAliasingQuality")
                {
                    textAntiAliasingQuality = (TextAntiAliasingQuality)System.Enum.Parse(typeof(TextAntiAliasingQuality),nodeChild.InnerText);
                }
                else if(nodeChild.Name == TopImage.XmlName)
                {
                    topImage = new TopImage(nodeChild);
                }
            }
        }
    }
}
