/*
 * Holds the fields shared by the gauge image elements and converts them to and from XML child
 * elements. It writes and reads no enclosing element itself. A subclass opens its own element and
 * calls WriteProperties inside it. On load, the subclass passes its element to LoadProperties,
 * which picks Source, Value, MIMEType and TransparentColor out of the children.
 */
using System.Xml;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public class BaseGaugeImage
    {
        private SourceEnum source;
        #region  <Source>
        /// <summary>
        /// Gets or sets the image type.
        /// </summary>
        public SourceEnum Source
        {
            get { return source; }
            set { source = value; }
        }
        #endregion

        #region <Value>
        private string aValue;
        /// <summary>
        /// Gets or sets the value of the selected <see cref="Source"/>.
        /// </summary>
        public string Value
        {
            get { return aValue; }
            set { aValue = value; }
        }
        #endregion

        #region <MIMEType>
        private string mIMEType;
        /// <summary>
        /// Gets or sets the MIME type for binary image data.
        /// </summary>
        public string MIMEType
        {
            get { return mIMEType; }
            set { mIMEType = value; }
        }
        #endregion

        #region <TransparentColor>
        private ReportColor transparentColor;
        /// <summary>
        /// Gets or sets the color that should be transparent.
        /// </summary>
        public ReportColor TransparentColor
        {
            get { return transparentColor; }
            set { transparentColor = value; }
        }
        #endregion

        /// <summary>
        /// Source and Value are written every time. MIMEType is written only when non-empty and
        /// TransparentColor only when set, so an empty MIME type is dropped on output.
        /// </summary>
        protected virtual void WriteProperties(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteElementString("Source",source.ToString());

            writer.WriteElementString("Value",aValue);

            if(!string.IsNullOrEmpty(mIMEType))
            {
                writer.WriteElementString("MIMEType", mIMEType);
            }

            if(transparentColor != null)
            {
                writer.WriteElementString("TransparentColor", transparentColor.GetReportColorName());
            }
        }

        /// <summary>
        /// Unknown children are skipped, so a subclass can pass the same node and scan it again for
        /// its own elements. A repeated element overwrites the earlier value.
        /// </summary>
        protected virtual void LoadProperties(XmlNode node)
        {
            if(node == null)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "Source")
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException for text that
                    // names no SourceEnum member.
                    source = (SourceEnum) System.Enum.Parse(typeof(SourceEnum),nodeChild.InnerText);
                }
                else if(nodeChild.Name == "Value")
                {
                    aValue = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "MIMEType")
                {
                    mIMEType = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "TransparentColor")
                {
                    // Color.Black is the second argument here, while the HueColor loaders in the
                    // subclasses pass Color.White.
                    transparentColor = new ReportColor(nodeChild.InnerText, Color.Black);
                }
            }
        }

    }
}
