/*
 * Ten dashboard item types each get a responsive variant that inherits the plain item and adds one
 * ResponsiveItemProperties object holding its screen size and height. The constructor makes that
 * object and nothing outside the class can replace it. SizeOnScreen and Height therefore only
 * forward to it, and edits made in the property grid land in it directly. ReadXml and WriteXml
 * call the base item first and the placement second. Both skip the placement when only style is
 * handled, so read and write must keep the same order for a saved dashboard to load back.
 */
using System.ComponentModel;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Responsive.Design;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.Item.Responsive
{
    // The items of a responsive dashboard: each is the plain item plus its place in the grid
    // (ResponsiveItemProperties), written after the item's own XML.

    public class ResponsiveTimeSelectItem : TimeSelectItem, IResponsiveItem
    {
        /// <summary>
        /// Hidden from the property grid, so the placement shows there only through the two
        /// forwarding properties below. The private setter keeps the single instance the
        /// constructor made.
        /// </summary>
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        /// <summary>
        /// Forwards to Properties.ScreenSize. The resource keys are the same in every responsive
        /// item, so all item types show the same caption and category for it.
        /// </summary>
        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        /// <summary>
        /// ResponsiveHeightConverter handles turning the number to and from text in the grid.
        /// DefaultValue(-1) lets the grid mark any other height as changed and reset it back to -1.
        /// </summary>
        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        /// <summary>
        /// Each item gets its own placement object, so two items never share a size or height. The
        /// factory is passed only to the base item.
        /// </summary>
        public ResponsiveTimeSelectItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        /// <summary>
        /// The base item reads its own part first, then the placement reads from wherever the base
        /// left the reader. With styleOnly set, the placement keeps its current values.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        /// <summary>
        /// Mirrors ReadXml: the placement is written after the base item's XML and left out on
        /// style-only writes. Change one method and the other must change with it.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Same pattern as ResponsiveTimeSelectItem, over ObjectSelectItem: the item owns its placement
    /// and serializes it after its own data.
    /// </summary>
    public class ResponsiveObjectSelectItem : ObjectSelectItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        /// <summary>
        /// Height has no field of its own and is stored only in Properties. What the grid shows is
        /// therefore always what WriteXml will write.
        /// </summary>
        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveObjectSelectItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            // Because the placement is skipped on style-only reads, style-only data needs no
            // placement entry after the item.
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of TableItem; it differs from the other responsive items only in its base
    /// class.
    /// </summary>
    public class ResponsiveTableItem : TableItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveTableItem(DocumentFactory factory) : base(factory)
        {
            // Properties is null until this line runs, so nothing the base constructor calls may
            // read SizeOnScreen or Height.
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            // Writing the placement last keeps it after the table's own XML, which is where
            // ReadXml looks for it.
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of ChartItem; everything that draws the chart stays in the base class.
    /// </summary>
    public class ResponsiveChartItem : ChartItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveChartItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            // The placement reads from the reader's position after the base ReadXml. Any change in
            // how far the base reads also changes what the placement sees.
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of GaugeItem, wired exactly like the other responsive items.
    /// </summary>
    public class ResponsiveGaugeItem : GaugeItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            // Setting SizeOnScreen changes the placement object at once; there is no separate copy
            // to commit.
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveGaugeItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            // A style-only read leaves the gauge's size and height as they were before the call.
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of ImageItem, wired exactly like the other responsive items.
    /// </summary>
    public class ResponsiveImageItem : ImageItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveImageItem(DocumentFactory factory) : base(factory)
        {
            // Created fresh here and never reassigned, so Properties is never null after
            // construction.
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            // The image's own data is written completely before the placement starts.
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of LabelItem, wired exactly like the other responsive items.
    /// </summary>
    public class ResponsiveLabelItem : LabelItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            // The value goes straight into the placement object, with no check of its own at this
            // level.
            set { Properties.Height = value; }
        }

        public ResponsiveLabelItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            // The placement follows the label's XML only on full writes.
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of StatusItem, wired exactly like the other responsive items.
    /// </summary>
    public class ResponsiveStatusItem : StatusItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveStatusItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            // The base status item reads first, so its data must come before the placement in the
            // stream.
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of TextItem, wired exactly like the other responsive items.
    /// </summary>
    public class ResponsiveTextItem : TextItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveTextItem(DocumentFactory factory) : base(factory)
        {
            // The placement starts with whatever values ResponsiveItemProperties gives a new
            // instance; Height's grid default is -1.
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }

    /// <summary>
    /// Responsive form of ShapeItem, wired exactly like the other responsive items.
    /// </summary>
    public class ResponsiveShapeItem : ShapeItem, IResponsiveItem
    {
        [Browsable(false)]
        public ResponsiveItemProperties Properties { get; private set; }

        [SimpleLocalize("RespItem.SizeOnScreen", "RespItem.SizeOnScreen.Description", "Property.Category.Layout")]
        public ResponsiveItemProperties.SizeOnScreen SizeOnScreen
        {
            get { return Properties.ScreenSize; }
            set { Properties.ScreenSize = value; }
        }

        [TypeConverter(typeof(ResponsiveHeightConverter))]
        [SimpleLocalize("RespItem.Height", "RespItem.Height.Description", "Property.Category.Layout")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return Properties.Height; }
            set { Properties.Height = value; }
        }

        public ResponsiveShapeItem(DocumentFactory factory) : base(factory)
        {
            Properties = new ResponsiveItemProperties();
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);
            // The same read order as every responsive item: base first, then the placement, unless
            // styleOnly is set.
            if (!styleOnly) { Properties.ReadXml(reader); }
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            // Writes the placement after the shape, matching the order ReadXml expects.
            if (!styleOnly) { Properties.WriteXml(writer); }
        }
    }
}
