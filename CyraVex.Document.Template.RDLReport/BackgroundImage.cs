/*
 * Holds the settings of a report item's background image and moves them to and from an RDL
 * BackgroundImage element. LoadFromXML reads child elements by name into the fields, and Write
 * emits them again. Write uses one layout for RDL 2005 and another for later versions, which
 * differ in how the repeat mode is written, and only the later layout writes TransparentColor and
 * Position. Mime types are converted through EmbeddedImage in both directions, and colors go
 * through ReportColor.
 */
using System;
using System.Xml;
using System.Drawing;
namespace CyraVex.Document.Template.RDLReport
{
    public class BackgroundImage
    {
        internal const string XmlName = "BackgroundImage";
        /// <summary>
        /// Embedded unless a Source element or the three-argument constructor says otherwise; the
        /// other fields start at their types' zero values.
        /// </summary>
        private SourceEnum source = SourceEnum.Embedded;
        private string imgValue;
        private MimeTypeEn mimeType;
        private BackgroundRepeatEn backgroundRepeat;
        /// <summary>
        /// A default struct has a null expression, so IsEmpty is true and Write leaves
        /// TransparentColor out until a color is loaded or set.
        /// </summary>
        private ReportColor transparentColor;
        private BackgroundImagePositionEn position;

        public SourceEnum Source
        {
            get { return source; }
            set { source = value; }
        }
        public string Value
        {
            get { return imgValue; }
            set { imgValue = value; }
        }
        public MimeTypeEn MIMEType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }
        public BackgroundRepeatEn BackgroundRepeat
        {
            get { return backgroundRepeat; }
            set { backgroundRepeat = value; }
        }
        public ReportColor TransparentColor
        {
            get { return transparentColor; }
            set { transparentColor = value; }
        }
        public BackgroundImagePositionEn Position
        {
            get { return position; }
            set { position = value; }
        }

        public BackgroundImage()
        {
        }
        public BackgroundImage(XmlNode node)
        {
            LoadFromXML(node);
        }
        public BackgroundImage(SourceEnum source, string value, MimeTypeEn mimeType)
        {
            this.source = source;
            this.Value = value;
            this.mimeType = mimeType;
        }
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // Without an image value nothing is written at all, not even an empty BackgroundImage
            // element, so Source, MIMEType and the other settings are dropped as well.
            if (!string.IsNullOrEmpty(this.Value))
            {
                writer.WriteStartElement(XmlName);
                writer.WriteElementString("Source", this.Source.ToString());
                writer.WriteElementString("Value", this.Value);
                writer.WriteElementString("MIMEType", EmbeddedImage.GetMimeTypeName(this.MIMEType));
                // For RDL 2005, Default, Fit and Clip are all written as Repeat, and any other
                // value is written as its own name; e.g. a Fit setting comes out as Repeat.
                if (version == RDLVersion.Version.RDL2005)
                {
                    if (this.BackgroundRepeat == BackgroundRepeatEn.Default || this.BackgroundRepeat == BackgroundRepeatEn.Fit
                        || this.BackgroundRepeat == BackgroundRepeatEn.Clip)
                    {
                        writer.WriteElementString("BackgroundRepeat", BackgroundRepeatEn.Repeat.ToString());
                    }
                    else
                    {
                        writer.WriteElementString("BackgroundRepeat", this.BackgroundRepeat.ToString());
                    }
                }
                else //2008 RDL Version
                {                    
                    // In the later layout NoRepeat is written as Clip and all other values keep
                    // their name, so a NoRepeat that is loaded here is saved as Clip and reads
                    // back as Clip.
                    if (this.BackgroundRepeat == BackgroundRepeatEn.NoRepeat)
                    {
                        writer.WriteElementString("BackgroundRepeat", BackgroundRepeatEn.Clip.ToString());
                    }
                    else
                    {
                        writer.WriteElementString("BackgroundRepeat", this.BackgroundRepeat.ToString());
                    }
                    if (!transparentColor.IsEmpty)
                    {
                        writer.WriteElementString("TransparentColor", transparentColor.GetReportColorName());
                    }
                    // A position of Default is omitted, which matches the value a fresh object
                    // holds.
                    if (position != BackgroundImagePositionEn.Default)
                    {
                        writer.WriteElementString("Position", position.ToString());
                    }
                }
                writer.WriteEndElement();
            }
        }
        public void LoadFromXML(XmlNode node)
        {
            // A null node, or one with another name, leaves the object untouched. Fields are not
            // reset before loading, so values absent from the node keep what they had, and a
            // repeated child overwrites the earlier one.
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Source" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Enum.Parse is case-sensitive and throws ArgumentException on a name that is
                    // not a member. That stops the load partway, with earlier children already
                    // applied.
                    Source = (SourceEnum)Enum.Parse(typeof(SourceEnum), childNode.InnerText);
                }
                else if (childNode.Name == "Value")
                {
                    // Unlike the other children, an empty Value is accepted too; it clears the
                    // image, and Write then skips the whole element.
                    Value = childNode.InnerText;
                }
                else if (childNode.Name == "MIMEType" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    MIMEType = EmbeddedImage.GetNameFromMimeType(childNode.InnerText);

                }
                else if (childNode.Name == "BackgroundRepeat" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    BackgroundRepeat = (BackgroundRepeatEn)Enum.Parse(typeof(BackgroundRepeatEn), childNode.InnerText);
                }
                else if (childNode.Name == "TransparentColor" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Silver is kept as the design color when the text is neither #RRGGBB nor a
                    // known color name, such as an expression.
                    transparentColor = new ReportColor(childNode.InnerText, Color.Silver);
                }
                else if (childNode.Name == "Position" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    position = (BackgroundImagePositionEn)Enum.Parse(typeof(BackgroundImagePositionEn), childNode.InnerText);
                }
            }
        }


    }
}
