/*
 * Parses an image item's Source, Value and Sizing from the report definition. When rendered, it
 * adds an image element whose picture name is the evaluated Value. The first time the report meets
 * a name it does not hold yet, it registers a new EmbeddedImage with the item's source and loads
 * it through Report.LoadImage, so later renders of that name reuse it. An EmbeddedImage comes
 * either from an EmbeddedImages entry (name, MIME type, base64 data) or from just a name and
 * source.
 */
using System;
using System.IO;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    /// <summary>An image item: an embedded, database (document id) or external (file/URL) image.</summary>
    public class Image : ReportItem
    {
        [Flags]
        public enum ImageSourceEnum
        {
            Embedded = 1,
            Database = 2,
            External = 4,
            /// <summary>Only the images the report carries itself; database images load later.</summary>
            ReportImages = Embedded
        }

        public enum ImageSizingEnum
        {
            Autosize,
            Fit,
            FitProportional,
            Clip
        }

        /// <summary>
        /// Field initializers run before the base constructor calls ParseAttribute, so these
        /// defaults stand only when the definition omits the attribute.
        /// </summary>
        ImageSourceEnum source = ImageSourceEnum.Embedded;
        Expression value;
        ImageSizingEnum sizing = ImageSizingEnum.Autosize;

        internal Image(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            switch (attr.Name.ToLower())
            {
                // Matching ignores case, so "external" parses; text that names no member throws
                // ArgumentException while the definition is read.
                case "source": source = (ImageSourceEnum)Enum.Parse(typeof(ImageSourceEnum), attr.InnerText, true); break;
                case "value": value = AddExpression(attr); break;
                case "sizing": sizing = (ImageSizingEnum)Enum.Parse(typeof(ImageSizingEnum), attr.InnerText, true); break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal override void Render(Container box, Context context)
        {
            if (IsSkipped(context))
                return;
            ImageElement element = box.AddImageElement(this, context);
            Place(element, box, context);
            element.ImageSizing = sizing;
            // A missing Value, or one that evaluates to null or empty, leaves the element without
            // a picture.
            string name = value == null ? null : Convert.ToString(value.Execute(context));
            if (string.IsNullOrEmpty(name))
                return;
            element.PictureName = name;
            // Checking by name first means an image is created and loaded once per report, not
            // once per rendered instance.
            if (Report.GetEmbeddedImage(name) == null)
            {
                EmbeddedImage image = new EmbeddedImage(name, source);
                Report.AddEmbededImage(image);
                Report.LoadImage(image, 0);
            }
        }
    }

    /// <summary>An image of the report's EmbeddedImages, or one loaded for an image item.</summary>
    public class EmbeddedImage
    {
        public string Name;
        public string MIMEType;
        public Image.ImageSourceEnum Source = Image.ImageSourceEnum.Embedded;
        public System.Drawing.Image ImageData;

        internal EmbeddedImage(XmlNode node, ReportElement parent)
        {
            foreach (XmlAttribute attr in node.Attributes)
                if (attr.Name == "Name") Name = attr.Value;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "MIMEType") MIMEType = child.InnerText;
                else if (child.Name == "ImageData")
                    ImageData = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(child.InnerText)));
            }
        }

        public EmbeddedImage(string name, Image.ImageSourceEnum source)
        {
            Name = name;
            Source = source;
        }
    }
}
