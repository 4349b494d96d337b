/*
 * Base for the gauge types, holding the parts linear and radial gauges share: scales, back frame,
 * clip flag, top image and aspect ratio. Write and LoadFromXML are virtual and handle only the
 * enclosing element. The protected WriteProperties and LoadProperties handle the child elements.
 * LinearGauge and RadialGauge override all four, emitting their own element name and adding their
 * fields after calling the base methods.
 */
using CyraVex.Designer.Controls.Unit;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class Gauge
    {
        public static string GaugeXmlName = "Gauge";
        #region <GaugeScales>
        private GaugeScales gaugeScales;
        /// <summary>
        /// Gets or sets list of GaugeScale
        /// </summary>
        public GaugeScales GaugeScales
        {
            get { return gaugeScales; }
            set { gaugeScales = value; }
        }
        #endregion

        #region <BackFrame>
        private BackFrame backFrame;
        /// <summary>
        /// Gets or sets BackFrame.
        /// </summary>
        public BackFrame BackFrame
        {
            get { return backFrame; }
            set { backFrame = value; }
        }
        #endregion

        #region <ClipContent>
        private bool clipContent;
        /// <summary>
        /// Gets or sets whether the gauge control is clipped using the size
        /// </summary>
        public bool ClipContent
        {
            get { return clipContent; }
            set { clipContent = value; }
        }
        #endregion

        #region <TopImage>
        private TopImage topImage;
        /// <summary>
        /// Gets or sets TopImage of gauge.
        /// </summary>
        public TopImage TopImage
        {
            get { return topImage; }
            set { topImage = value; }
        }
        #endregion

        #region <AspectRatio>
        private string aspectRatio;
        /// <summary>
        /// Gets or sets AspectRatio of gauge.
        /// </summary>
        public string AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; }
        }
        #endregion

        #region <write & load>
        /// <summary>
        /// Children are written in a fixed order: scales, back frame, clip flag, top image, aspect
        /// ratio, and subclasses append after this. Null parts and an empty aspect ratio are left
        /// out, while ClipContent is always written as lowercase true or false.
        /// </summary>
        protected virtual void WriteProperties(XmlWriter writer,RDLVersion.Version version)
        {
            if(gaugeScales != null)
            {
                gaugeScales.Write(writer, version);
            }

            if(backFrame != null)
            {
                backFrame.Write(writer, version);
            }

            writer.WriteElementString("ClipContent",clipContent.ToString().ToLower());

            if(topImage != null)
            {
                topImage.Write(writer, version);
            }

            if(!string.IsNullOrEmpty(aspectRatio))
            {
                writer.WriteElementString("AspectRatio",aspectRatio);
            }
        }
        /// <summary>
        /// Each known child replaces the current value, so a repeated element keeps the last one.
        /// Unknown children are ignored, which lets subclass overrides scan the same node for their
        /// own names. The node must not be null; LoadFromXML checks this before calling.
        /// </summary>
        protected virtual void LoadProperties(XmlNode node)
        {
            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == GaugeScales.XmlName)
                {
                    gaugeScales = new GaugeScales(nodeChild);
                }
                else if(nodeChild.Name == BackFrame.BackFrameXmlName)
                {
                    backFrame = new BackFrame(nodeChild);
                }
                else if(nodeChild.Name == "ClipContent")
                {
                    // Convert.ToBoolean throws FormatException for any text other than true or
                    // false in any letter case.
                    clipContent = System.Convert.ToBoolean(nodeChild.InnerText);
                }
                else if(nodeChild.Name == TopImage.XmlName)
                {
                    topImage = new TopImage(nodeChild);
                }
                else if(nodeChild.Name == "AspectRatio")
                {
                    aspectRatio = nodeChild.InnerText;
                }
            }
        }
        public virtual void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugeXmlName);

            WriteProperties(writer, version);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns without change for a null node or a name other than Gauge, so a subclass
        /// overrides this to accept its own element name.
        /// </summary>
        public virtual void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != GaugeXmlName)
                return;

            LoadProperties(node);
        }
        #endregion
    }
}
