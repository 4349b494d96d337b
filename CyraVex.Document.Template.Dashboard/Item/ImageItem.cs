/*
 * Models a dashboard image element: it holds link settings and image-source settings, saves them
 * to XML and loads them back, and paints a bitmap. Each settable property has a private method
 * named in its SimpleMethod attribute, which shows, hides or locks that property in the designer
 * based on LinkType or Type. ReadXml and WriteXml walk the same element sequence (the item tag, an
 * empty Style, Common with the link data, then Data with the image data), so a change to one must
 * be matched in the other. Assigning Args first rewrites the numbered placeholders in File through
 * ApplyString. Draw paints the bitmap that Context.ImageBuffer holds for this item, not the Image
 * property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Text;
using System.Xml;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Data.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Log;
using CyraVex.Rendering;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Grid;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item
{
    public class ImageItem : DashboardItem
    {
        public override string Tag
        {
            // This string is the element name that WriteXml opens and ReadXml searches for, so
            // changing it stops previously saved documents from loading.
            get { return "Image"; }
        }
        private LinkType linkType;
        [SimpleLocalize("Item.Link.Type", "Item.Link.Type.Description", "Property.Category.Link")]
        [SimpleOrder(130)]
        [MergableProperty(false)]
        public LinkType LinkType
        {
            get { return this.linkType; }
            set { this.linkType = value; }
        }
        private CyraVexPanel linkPanel;
        [SimpleLocalize("Item.Link.Panel", "Item.Link.Panel.Description", "Property.Category.Link")]
        [SimpleOrder(131)]
        [SimpleMethod("LinkPanel_Method")]
        [MergableProperty(false)]
        public CyraVexPanel LinkPanel
        {
            get { return this.linkPanel; }
            set { this.linkPanel = value; }
        }
        /// <summary>
        /// The SimpleMethod attribute calls this method by its name as a string, so renaming it
        /// means updating that attribute too.
        /// </summary>
        private void LinkPanel_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == LinkType.Panel);
        }
        private string linkUrl;
        [SimpleLocalize("Item.Link.Url", "Item.Link.Url.Description", "Property.Category.Link")]
        [SimpleOrder(132)]
        [SimpleMethod("LinkUrl_Method")]
        [MergableProperty(false)]
        public string LinkUrl
        {
            get { return this.linkUrl; }
            set { this.linkUrl = value; }
        }
        private void LinkUrl_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == LinkType.Url);
        }
        private bool linkTab;
        [SimpleLocalize("Item.Link.Tab", "Item.Link.Tab.Description", "Property.Category.Link")]
        [SimpleOrder(133)]
        [SimpleMethod("LinkTab_Method")]
        [MergableProperty(false)]
        public bool LinkTab
        {
            get { return this.linkTab; }
            set { this.linkTab = value; }
        }
        private void LinkTab_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == LinkType.Url);
        }
        private DataSpaceDimension linkTime;
        [SimpleLocalize("Item.Link.Time", "Item.Link.Time.Description", "Property.Category.Link")]
        [SimpleOrder(134)]
        [TypeConverter(typeof(LinkTimeConverter))]
        [SimpleMethod("LinkTime_Method")]
        [MergableProperty(false)]
        public DataSpaceDimension LinkTime
        {
            get { return this.linkTime; }
            set { this.linkTime = value; }
        }
        /// <summary>
        /// LinkTime stays read-only until a LinkPanel is chosen, even though it is shown for every
        /// panel link.
        /// </summary>
        private void LinkTime_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == LinkType.Panel);
            sa.IsReadOnly = (this.LinkPanel == null);
        }
        private DataSpaceDimension[] linkArgs;
        [SimpleLocalize("Item.Link.Args", "Item.Link.Args.Description", "Property.Category.Link")]
        [SimpleOrder(135)]
        [TypeConverter(typeof(LinkArgsConverter))]
        [Editor(typeof(LinkArgsEditor), typeof(UITypeEditor))]
        [SimpleMethod("LinkArgs_Method")]
        [MergableProperty(false)]
        public DataSpaceDimension[] LinkArgs
        {
            get { return this.linkArgs; }
            set { this.linkArgs = value; }
        }
        /// <summary>
        /// LinkArgs follows the same rule as LinkTime: it is visible for panel links and locked
        /// while LinkPanel is null.
        /// </summary>
        private void LinkArgs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == LinkType.Panel);
            sa.IsReadOnly = (this.LinkPanel == null);
        }
        private bool linkConfirm;
        [SimpleLocalize("Item.Link.Confirm", "Item.Link.Confirm.Description", "Property.Category.Link")]
        [SimpleOrder(136)]
        [SimpleMethod("LinkConfirm_Method")]
        public bool LinkConfirm
        {
            get { return this.linkConfirm; }
            set { this.linkConfirm = value; }
        }
        /// <summary>
        /// The confirmation flag is offered for every link kind except None, but it is locked when
        /// a URL link opens in a new tab. In that case it keeps whatever value it already had.
        /// </summary>
        private void LinkConfirm_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType != LinkType.None);
            sa.IsReadOnly = (this.LinkType == LinkType.Url && this.LinkTab);
        }
        private ImageType type;
        [SimpleLocalize("Item.ImageItem.Type", "Item.ImageItem.Type.Description", "Property.Category.Document")]
        [SimpleOrder(200)]
        public ImageType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        private CyraVexImage image;
        [SimpleLocalize("Item.ImageItem.Image", "Item.ImageItem.Image.Description", "Property.Category.Document")]
        [SimpleOrder(201)]
        [SimpleMethod("Image_Method")]
        public CyraVexImage Image
        {
            get { return image; }
            set { this.image = value; }
        }
        private void Image_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.Type == ImageType.Static);
        }
        private CyraVexFolder folder;
        [SimpleLocalize("Item.ImageItem.Folder", "Item.ImageItem.Folder.Description", "Property.Category.Document")]
        [SimpleOrder(202)]
        [SimpleMethod("Folder_Method")]
        public CyraVexFolder Folder
        {
            get { return folder; }
            set { this.folder = value; }
        }
        private void Folder_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.Type == ImageType.Dynamic);
        }
        /// <summary>
        /// The @ prefix changes nothing, because file is not a keyword. The property is File, and
        /// ApplyString keeps its {1}, {2}, … placeholders in step with the length of Args.
        /// </summary>
        private string @file;
        [SimpleLocalize("Item.ImageItem.Text", "Item.ImageItem.Text.Description", "Property.Category.Document")]
        [SimpleOrder(203)]
        [SimpleMethod("Text_Method")]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string @File
        {
            get { return @file; }
            set { @file = value; }
        }
        private void Text_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.Type == ImageType.Dynamic);
        }
        private string url;
        /// <summary>
        /// Url has the same order value, 203, as File. The two never show at the same time, because
        /// File is visible only for Dynamic and Url only for External.
        /// </summary>
        [SimpleLocalize("Item.ImageItem.Url", "Item.ImageItem.Url.Description", "Property.Category.Document")]
        [SimpleOrder(203)]
        [SimpleMethod("Url_Method")]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
        private void Url_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.Type == ImageType.External);
        }
        private DataSpaceValue[] args;
        [SimpleLocalize("Item.ImageItem.Args", "Item.ImageItem.Args.Description", "Property.Category.Document")]
        [SimpleOrder(205)]
        [TypeConverter(typeof(DataSpaceValueArrayConverter))]
        [SimpleArrayModify(true)]
        [SimpleMethod("Args_Method")]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public DataSpaceValue[] Args
        {
            get { return this.args; }
            // ApplyString must run before the field is replaced, because it reads this.args to get
            // the old length. For example, going from 1 to 3 arguments turns the File "img{1}.png"
            // into "img{1}.png{2}{3}".
            set
            {
                ApplyString(value);
                this.args = value;
            }
        }
        private void Args_Method(SimpleAttributes sa)
        {
            // Args is shown for Dynamic and External types, but ApplyString edits only File, never
            // Url.
            sa.IsBrowsable = (this.Type == ImageType.Dynamic || this.Type == ImageType.External);
        }
        [SimpleLocalize("Item.ImageItem.Tooltip", "Item.ImageItem.Tooltip.Description", "Property.Category.Document")]
        [SimpleOrder(206)]
        public string Tooltip
        {
            // Tooltip has no backing field. Its text lives in Globalization under this item's Id,
            // so the value follows the Id rather than the object.
            get { return Globalization.GetString(this.Id, "Globalization.Image.Tooltip"); }
            set { Globalization.SetString(this.Id, "Globalization.Image.Tooltip", value); }
        }
        private bool keepAspect;
        [SimpleLocalize("Item.ImageItem.KeepAspect", "Item.ImageItem.KeepAspect.Description", "Property.Category.Document")]
        [SimpleOrder(207)]
        public bool KeepAspect
        {
            get { return keepAspect; }
            set { keepAspect = value; }
        }
        public ImageItem(DocumentFactory factory)
            : base(factory)
        {
            // These defaults bound the item's size in the designer. Type, Folder, File, Url and
            // Args are not set here, so they keep the zero value of the enum and null.
            this.DefaultSize = new Size(100, 100);
            this.MaximumSize = new Size(16384, 16384);
            this.MinimumSize = new Size(1, 1);
            this.Transform = TransformType.All;
            this.LinkType = LinkType.None;
            this.LinkPanel = null;
            this.LinkUrl = null;
            this.LinkTab = false;
            this.LinkTime = null;
            this.LinkArgs = null;
            this.LinkConfirm = false;
            this.Image = null;
            // This assignment goes through Globalization.SetString, so it clears any tooltip
            // already stored under the current Id.
            this.Tooltip = null;
            this.KeepAspect = false;
        }
        public override void ReadXml(XmlReader reader)
        {
            // Calling without a flag means a full load, including link data and nested objects.
            ReadXml(reader, false);
        }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // The base class reads its own part first. The calls that follow must match the order
            // WriteXml produces: Tag, then Style, then Common.
            base.ReadXml(reader, styleOnly);
            XmlUtil.ReadTo(reader, Tag);
            XmlUtil.ReadTo(reader, "Style");
            XmlUtil.ReadTo(reader, "Common");
            // In style-only mode the whole link block is skipped, so the current link settings
            // survive.
            if (!styleOnly)
            {
                // A missing attribute falls back to 0 or false, so LinkType becomes whichever enum
                // member has the value 0.
                this.LinkType = (LinkType)XmlUtil.ToInt32(reader.GetAttribute("LinkType"), 0);
                this.LinkUrl = reader.GetAttribute("LinkUrl");
                this.LinkTab = XmlUtil.ToBool(reader.GetAttribute("LinkTab"), false);
                this.LinkConfirm = XmlUtil.ToBool(reader.GetAttribute("LinkConfirm"), false);
                XmlUtil.ReadTo(reader, "LinkPanel");
                // An empty LinkPanel element, which is how WriteXml stores a null panel, leaves
                // LinkPanel unchanged rather than resetting it.
                if (!reader.IsEmptyElement)
                {
                    this.LinkPanel = new CyraVexPanel(reader);
                }
                // The reader.Name test after this call covers documents in which LinkArgs is
                // absent.
                XmlUtil.ReadTo(reader, "LinkArgs", "Common");
                if (reader.Name == "LinkArgs" && !reader.IsEmptyElement)
                {
                    List<DataSpaceDimension> arrayData = new List<DataSpaceDimension>();
                    // Reads LinkArg children in order until </LinkArgs>. An empty LinkArg becomes
                    // a null entry, which mirrors WriteXml, so the index of each argument survives
                    // a round trip.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "LinkArg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                            {
                                arrayData.Add(new DataSpaceDimension(reader));
                            }
                            else
                            {
                                arrayData.Add(null);
                            }
                        }
                        else if (reader.Name == "LinkArgs" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                    this.LinkArgs = arrayData.ToArray();
                }
                else
                {
                    // An empty LinkArgs element resets the property to null. Because WriteXml
                    // writes a zero-length array as an empty element, such an array reads back as
                    // null.
                    this.LinkArgs = null;
                }
                XmlUtil.ReadTo(reader, "LinkTime", "Common");
                // With no LinkTime content, the existing LinkTime is kept.
                if (reader.Name == "LinkTime" && !reader.IsEmptyElement)
                {
                    this.LinkTime = new DataSpaceDimension(reader);
                }
            }
            // The Data attributes are read in both modes, matching WriteXml, which writes them
            // even when styleOnly is true.
            XmlUtil.ReadTo(reader, "Data");
            this.Type = (ImageType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            this.File = reader.GetAttribute("File");
            this.Url = reader.GetAttribute("Url");
            this.KeepAspect = XmlUtil.ToBool(reader.GetAttribute("KeepAspect"), false);
            if (!styleOnly)
            {
                XmlUtil.ReadTo(reader, "Image");
                // An empty Image element keeps the current Image. Folder below follows the same
                // rule.
                if (!reader.IsEmptyElement)
                {
                    this.Image = new CyraVexImage(reader);
                }
                XmlUtil.ReadTo(reader, "Folder", "Data");
                if (reader.Name == "Folder" && !reader.IsEmptyElement)
                {
                    this.Folder = new CyraVexFolder(reader);
                }
                XmlUtil.ReadTo(reader, "Args", "Data");
                // An empty Args element leaves Args untouched, unlike LinkArgs, which is reset to
                // null.
                if (reader.Name == "Args" && !reader.IsEmptyElement)
                {
                    List<DataSpaceValue> arrayData = new List<DataSpaceValue>();
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Arg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                            {
                                arrayData.Add(new DataSpaceValue(reader));
                            }
                            else
                            {
                                arrayData.Add(null);
                            }
                        }
                        else if (reader.Name == "Args" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                    // This goes through the Args setter. If Context is non-null, File, which was
                    // just read above, can gain or lose placeholders according to the length of
                    // the previous Args array.
                    this.Args = arrayData.ToArray();
                }
            }
        }
        public override void WriteXml(XmlWriter writer)
        {
            // Writing without a flag means a full save, including link data and nested objects.
            WriteXml(writer, false);
        }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            // The base class writes its own part first. This item's data then goes into a nested
            // element named by Tag, which ReadXml expects to find.
            base.WriteXml(writer, styleOnly);
            writer.WriteStartElement(Tag);
            // Style is written empty, but ReadXml still steps through it, so it must remain.
            writer.WriteStartElement("Style");
            writer.WriteEndElement();
            writer.WriteStartElement("Common");
            // In style-only mode the Common element is written with no attributes or children.
            if (!styleOnly)
            {
                writer.WriteAttributeString("LinkType", XmlUtil.ToString((int)this.LinkType));
                writer.WriteAttributeString("LinkUrl", this.LinkUrl);
                writer.WriteAttributeString("LinkTab", XmlUtil.ToString(this.LinkTab));
                writer.WriteAttributeString("LinkConfirm", XmlUtil.ToString(this.LinkConfirm));
                // A null object is written as an empty element, so ReadXml can detect it with
                // IsEmptyElement.
                writer.WriteStartElement("LinkPanel");
                if (this.LinkPanel != null)
                {
                    this.LinkPanel.WriteXml(writer);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("LinkArgs");
                if (this.LinkArgs != null)
                {
                    // Each entry gets its own LinkArg element, and a null entry gets an empty one,
                    // so the positions of the arguments are kept.
                    foreach (var dimension in this.LinkArgs)
                    {
                        writer.WriteStartElement("LinkArg");
                        if (dimension != null)
                        {
                            dimension.WriteXml(writer);
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteStartElement("LinkTime");
                if (this.LinkTime != null)
                {
                    this.LinkTime.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            // This closes Common. Data follows as a sibling inside the Tag element.
            writer.WriteEndElement();
            writer.WriteStartElement("Data");
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.Type));
            writer.WriteAttributeString("File", this.File);
            writer.WriteAttributeString("Url", Url);
            writer.WriteAttributeString("KeepAspect", XmlUtil.ToString(this.KeepAspect));
            if (!styleOnly)
            {
                writer.WriteStartElement("Image");
                if (this.Image != null)
                {
                    this.Image.WriteXml(writer);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("Folder");
                if (this.Folder != null)
                {
                    this.Folder.WriteXml(writer);
                }
                writer.WriteEndElement();
                // Args uses the same scheme as LinkArgs, with one Arg element per entry and an
                // empty element for null.
                writer.WriteStartElement("Args");
                if (this.Args != null)
                {
                    foreach (var dimension in this.Args)
                    {
                        writer.WriteStartElement("Arg");
                        if (dimension != null)
                        {
                            dimension.WriteXml(writer);
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            // These calls close Data and then the Tag element.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// Compares the current argument count o with the incoming count n and rewrites only File.
        /// Nothing happens while Context is null, and a null File is treated as an empty string.
        /// </summary>
        private void ApplyString(DataSpaceValue[] args)
        {
            int o = (this.args != null) ? this.args.Length : 0;
            int n = (args != null) ? args.Length : 0;
            if (Context != null)
            {
                this.File = ApplyString((this.File) ?? string.Empty, o, n);
            }
        }
        /// <summary>
        /// First appends any missing placeholders {1}..{n}, then deletes {n+1}..{o}. Example: s =
        /// "chart{1}_{2}.png", o = 2, n = 1. {1} is already present, and {2} is removed, giving
        /// "chart{1}_.png". When n ≥ o, nothing is removed.
        /// </summary>
        private string ApplyString(string s, int o, int n)
        {
            // Appending using pattern...
            for (int i = 0; i < n; i++)
            {
                if (!s.Contains("{" + (i + 1) + "}"))
                {
                    s = s + "{" + (i + 1) + "}";
                }
            }
            // Remove invalid using pattern...
            for (int i = n; i < o; i++)
            {
                s = s.Replace("{" + (i + 1) + "}", string.Empty);
            }
            return s;
        }
        /// <summary>
        /// Any exception while drawing, including one caused by a missing Context or buffer entry,
        /// is logged as a warning and not passed on. The area is then left unpainted.
        /// </summary>
        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");
            try
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                // The bitmap comes from the context's image buffer, keyed by this item. A null
                // entry draws nothing.
                Bitmap bmp = Context.ImageBuffer[this];
                if (bmp != null)
                {
                    // With KeepAspect set, the image is sized by GraphicsLibrary.ScaleImage and
                    // placed at the top-left corner of r rather than centred.
                    if (KeepAspect)
                    {
                        g.DrawImage(bmp, new Rectangle(new Point(r.X, r.Y), GraphicsLibrary.ScaleImage(bmp.Size, r.Size)));
                    }
                    else
                    {
                        // Without KeepAspect, the bitmap is stretched to fill r, so its
                        // proportions may change.
                        g.DrawImage(bmp, r);
                    }
                }
            }
            catch (Exception x)
            {
				Logger.Warning(x);
            }
            Logger.Debug("Drawing completed.");
        }
    }
}
