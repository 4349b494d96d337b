using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Schema;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Rendering;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Base
{
    /// <summary>
    /// Base of every dashboard item: identity, place and size on the page, border, the strings of
    /// its own texts (per language) and the XML part all items share. The item's own XML follows,
    /// written by the subclass under its Tag.
    /// </summary>
    public abstract class DashboardItem : IIdentityItem
    {
        private DocumentFactory factory;
        private DashboardDocument.DashboardContext context;
        private StringGlobalization globalization = new StringGlobalization();
        private string id = Guid.NewGuid().ToString();
        private string name;
        private Point location;
        private Size size;
        private Enums.Web.BorderStyle borderStyle;
        private Color borderColor;
        private int borderWidth;

        /// <summary>
        /// The name the factory creates the item under, and the name of its own XML element.
        /// </summary>
        [Browsable(false)]
        public abstract string Tag { get; }

        [Browsable(false)]
        public DocumentFactory Factory
        {
            get { return factory; }
        }

        [Browsable(false)]
        public virtual DashboardDocument.DashboardContext Context
        {
            get { return context; }
            set { context = value; }
        }

        [Browsable(false)]
        public StringGlobalization Globalization
        {
            get { return globalization; }
        }

        [Browsable(false)]
        public string Id
        {
            get { return id; }
        }

        [SimpleLocalize("Item.Base.Name", "Item.Base.Name.Description", "Property.Category.Common")]
        [SimpleOrder(1)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [SimpleLocalize("Item.Base.Location", "Item.Base.Location.Description", "Property.Category.Layout")]
        [SimpleOrder(10)]
        public virtual Point Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Kept within MinimumSize and MaximumSize where those are set.
        /// </summary>
        [SimpleLocalize("Item.Base.Size", "Item.Base.Size.Description", "Property.Category.Layout")]
        [SimpleOrder(11)]
        public virtual Size Size
        {
            get { return size; }
            set
            {
                int w = value.Width, h = value.Height;
                if (!MinimumSize.IsEmpty) { w = Math.Max(w, MinimumSize.Width); h = Math.Max(h, MinimumSize.Height); }
                if (!MaximumSize.IsEmpty) { w = Math.Min(w, MaximumSize.Width); h = Math.Min(h, MaximumSize.Height); }
                size = new Size(w, h);
            }
        }

        [Browsable(false)]
        public Rectangle Bounds
        {
            get { return new Rectangle(Location, Size); }
            set { Location = value.Location; Size = value.Size; }
        }

        [Browsable(false)]
        public Size MinimumSize { get; set; }

        [Browsable(false)]
        public Size MaximumSize { get; set; }

        /// <summary>
        /// The size a new item gets; setting it also sizes the item.
        /// </summary>
        [Browsable(false)]
        public Size DefaultSize
        {
            get { return defaultSize; }
            set { defaultSize = value; Size = value; }
        }
        private Size defaultSize;

        /// <summary>
        /// How the designer may move and size the item.
        /// </summary>
        [Browsable(false)]
        public TransformType Transform { get; set; }

        [SimpleLocalize("Item.Style.BorderStyle", "Item.Style.BorderStyle.Description", "Property.Category.Border")]
        [SimpleOrder(100)]
        public virtual Enums.Web.BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; }
        }

        [SimpleLocalize("Item.Style.BorderColor", "Item.Style.BorderColor.Description", "Property.Category.Border")]
        [SimpleOrder(101)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public virtual Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        [SimpleLocalize("Item.Style.BorderWidth", "Item.Style.BorderWidth.Description", "Property.Category.Border")]
        [SimpleOrder(102)]
        public virtual int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }

        protected DashboardItem(DocumentFactory factory)
        {
            this.factory = factory;
        }

        public abstract void Draw(MetaGraphics g, Rectangle r);

        /// <summary>
        /// Items draw from their data on every Draw and keep nothing between draws, so there is
        /// nothing to drop here.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        public void Scale(float x, float y)
        {
            Location = new Point((int)(Location.X * x), (int)(Location.Y * y));
            Size = new Size((int)(Size.Width * x), (int)(Size.Height * y));
        }

        /// <summary>
        /// string.Format over the values; GaugeItem numbers its needles {1}..{n}.
        /// </summary>
        public static string FormatValues(string format, object[] values)
        {
            return string.IsNullOrEmpty(format) ? format : string.Format(format, values);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        /// <summary>
        /// Reads the shared Base element. A style-only read keeps the item's id, name, place,
        /// size and texts and takes only the border.
        /// </summary>
        public virtual void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, "Base");
            bool empty = reader.IsEmptyElement;
            if (!styleOnly)
            {
                id = reader.GetAttribute("Id") ?? id;
                name = reader.GetAttribute("Name");
                location = reader.GetAttribute("Location").ToPoint(Point.Empty);
                size = reader.GetAttribute("Size").ToSize(DefaultSize);
            }
            borderStyle = (Enums.Web.BorderStyle)reader.GetAttribute("BorderStyle").ToInt32((int)borderStyle);
            borderColor = reader.GetAttribute("BorderColor").ToColor(borderColor);
            borderWidth = reader.GetAttribute("BorderWidth").ToInt32(borderWidth);
            ReadCustomAttributes(reader);
            if (!empty)
            {
                XmlUtil.Read(reader);
                if (reader.Name == "StringGlobalization" && reader.NodeType == XmlNodeType.Element)
                {
                    // The stored texts replace those the constructor set under its own new id.
                    globalization.Dictionary.Clear();
                    globalization.ReadXml(reader);
                }
                XmlUtil.ReadTo(reader, "Base");
            }
        }

        public virtual void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement("Base");
            if (!styleOnly)
            {
                writer.WriteAttributeString("Id", id);
                if (name != null)
                {
                    writer.WriteAttributeString("Name", name);
                }
                writer.WriteAttributeString("Location", XmlUtil.ToString(location));
                writer.WriteAttributeString("Size", XmlUtil.ToString(size));
            }
            writer.WriteAttributeString("BorderStyle", XmlUtil.ToString((int)borderStyle));
            writer.WriteAttributeString("BorderColor", XmlUtil.ToString(borderColor));
            writer.WriteAttributeString("BorderWidth", XmlUtil.ToString(borderWidth));
            WriteCustomAttributes(writer);
            if (!styleOnly)
            {
                globalization.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Extra attributes a subclass keeps on the Base element.
        /// </summary>
        protected virtual void ReadCustomAttributes(XmlReader reader)
        {
        }

        protected virtual void WriteCustomAttributes(XmlWriter writer)
        {
        }
    }
}
