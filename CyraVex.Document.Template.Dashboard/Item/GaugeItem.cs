/*
 * Models a dashboard gauge: link settings plus a shape, two areas, a caption and arrays of scales,
 * zones and needles, each built through the document factory with this item as owner. ReadXml and
 * WriteXml round-trip all of it in one fixed element order, and style-only mode updates existing
 * sub-items in place. Draw copies the settings onto a new BasicGauge, resolving scale limits, zone
 * bounds and needle values from Context.Data at draw time, then rebuilds DrawBack from the shapes
 * the renderer reports. GetDataTable exports the needle values, also read fresh from Context.Data.
 */
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Gauge;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Rendering;
using CyraVex.Renderer.Gauge;
using GaugeLabel = CyraVex.Document.Template.Dashboard.Item.Gauge.GaugeLabel;
using GaugeScale = CyraVex.Document.Template.Dashboard.Item.Gauge.GaugeScale;
using GaugeZone = CyraVex.Document.Template.Dashboard.Item.Gauge.GaugeZone;
using CyraVex.Types.Attribute;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using CyraVex.Log;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Types.Util;
using CyraVex.Resources;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Item.Gauge.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Types.Attribute.Grid;
using System.Reflection;

namespace CyraVex.Document.Template.Dashboard.Item
{
    /// <summary>
    /// Dashboard gauge item. It holds the shape, areas, scales, zones, needles and caption, turns
    /// them into renderer objects on each draw, and records per-element hit areas in DrawBack.
    /// </summary>
    public class GaugeItem : DashboardItem, IDataTable
    {
        #region Enum

        /// <summary>
        /// Marks which kind of gauge element a hit area covers. Draw assigns only Scale, Zone and
        /// Needle, taken from the renderer's event types, and never assigns None.
        /// </summary>
        public enum DrawInfoType
        {
            None,
            Scale,
            Zone,
            Needle
        }

        #endregion

        #region Type

        /// <summary>
        /// Hit-test data from the last successful draw. Bounds is item-relative, and each entry in
        /// Items covers one scale, zone or needle.
        /// </summary>
        public class DrawInfo
        {
            #region Public 필드

            /// <summary>
            /// Draw sets this to (0, 0, Width, Height) from the item's own Bounds, so X and Y are 0
            /// after any successful draw; it stays Empty only on an instance that Draw has not
            /// filled.
            /// </summary>
            public Rectangle Bounds = Rectangle.Empty;
            /// <summary>
            /// Holds at most one entry per type and element number. Draw merges repeated shapes
            /// into the existing entry and does not add a duplicate.
            /// </summary>
            public List<DrawItemInfo> Items = new List<DrawItemInfo>();

            #endregion

            #region 생성자

            public DrawInfo()
            {
            }

            #endregion
        }

        /// <summary>
        /// One clickable element. It can hold several paths when the renderer reports several
        /// shapes for the same element. For hit areas built in Draw, Tag holds the renderer's
        /// element number as an int.
        /// </summary>
        public class DrawItemInfo
        {
            #region Public 필드

            /// <summary>
            /// Begins with the single path passed to the constructor. Draw appends further paths
            /// when the renderer reports more shapes for the same element.
            /// </summary>
            public List<System.Drawing.Drawing2D.GraphicsPath> Bounds;
            public DrawInfoType Type;
            /// <summary>
            /// Draw reads this back with an (int) unboxing cast when it merges shapes, which works
            /// for entries built in Draw, since each of them is given the renderer's int element
            /// number.
            /// </summary>
            public object Tag;

            #endregion

            #region 생성자

            /// <summary>
            /// Builds an entry with a null Tag. Draw always uses the three-argument overload, so
            /// this overload is not used in this file.
            /// </summary>
            public DrawItemInfo(System.Drawing.Drawing2D.GraphicsPath p, DrawInfoType type)
                : this(p, type, null)
            {
            }

            public DrawItemInfo(System.Drawing.Drawing2D.GraphicsPath p, DrawInfoType type, object tag)
            {
                // Each entry gets its own list, so paths added later for one element are not
                // shared with any other entry.
                this.Bounds = new List<System.Drawing.Drawing2D.GraphicsPath>();
                this.Bounds.Add(p);
                this.Type = type;
                this.Tag = tag;
            }

            #endregion

            #region Public 메서드

            /// <summary>
            /// True if the point lies inside any of the element's paths.
            /// </summary>
            public bool Contains(Point p)
            {
                // Returns at the first path that contains the point. An entry with an empty list
                // returns false. GraphicsPath.IsVisible tests in the path's own coordinates, so
                // the point must be in the space the renderer drew in.
                foreach (System.Drawing.Drawing2D.GraphicsPath b in this.Bounds)
                {
                    if (b.IsVisible(p))
                    {
                        return true;
                    }
                }
                return false;
            }

            #endregion
        }

        #endregion

        #region 필드

        /// <summary>
        /// Link settings. They only store values here; the *_Method handlers below decide which of
        /// them the property grid shows, and ReadXml and WriteXml keep them in the Common element.
        /// </summary>
        private Enums.Item.LinkType linkType;
        private CyraVexPanel linkPanel;
        private string linkUrl;
        private bool linkTab;
        private DataSpaceDimension linkTime;
        private DataSpaceDimension[] linkArgs;
        private bool linkConfirm;
        /// <summary>
        /// Gauge parts created through the factory in the constructor. ReadXml replaces them with
        /// fresh sub-items, or fills them in place in style-only mode, and Draw reads them without
        /// null checks on Shape, InnerArea, OuterArea or Label.
        /// </summary>
        private GaugeShape shape;
        private GaugeArea innerArea;
        private GaugeArea outerArea;
        private GaugeLabel label;
        private GaugeScale[] scales;
        private GaugeZone[] zones;
        private GaugeNeedle[] needles;

        #endregion

        #region Public 필드

        /// <summary>
        /// Stays null until the first draw reaches gauge.Draw and it returns. From then on each
        /// successful Draw assigns a new DrawInfo and fills it, and does not clear the old
        /// instance.
        /// </summary>
        public DrawInfo DrawBack = null;

        #endregion

        #region Public 속성

        /// <summary>
        /// Used as the root element name by WriteXml and as the target and search bound by ReadXml.
        /// Changing it would stop existing files from being found on read.
        /// </summary>
        public override string Tag
        {
            get
            {
                return "Gauge";
            }
        }

        /// <summary>
        /// Drives the property grid: Panel shows LinkPanel, LinkTime and LinkArgs; Url shows
        /// LinkUrl and LinkTab; any value other than None shows LinkConfirm.
        /// </summary>
        [SimpleLocalize("Item.Link.Type", "Item.Link.Type.Description", "Property.Category.Link"), SimpleOrder(130), MergableProperty(false)]
        public Enums.Item.LinkType LinkType
        {
            get
            {
                return this.linkType;
            }
            set
            {
                this.linkType = value;
            }
        }

        /// <summary>
        /// ReadXml builds this from the LinkPanel element only when that element has content; an
        /// empty element leaves the current value in place.
        /// </summary>
        [SimpleLocalize("Item.Link.Panel", "Item.Link.Panel.Description", "Property.Category.Link"), SimpleOrder(131), SimpleMethod("LinkPanel_Method"), MergableProperty(false)]
        public CyraVexPanel LinkPanel
        {
            get
            {
                return this.linkPanel;
            }
            set
            {
                this.linkPanel = value;
            }
        }

        /// <summary>
        /// Shows the panel link only when the link type is Panel. The other *_Method handlers below
        /// gate their property in the same way.
        /// </summary>
        private void LinkPanel_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == Enums.Item.LinkType.Panel);
        }

        /// <summary>
        /// ReadXml sets this straight from the LinkUrl attribute, with no default applied, so a
        /// file without the attribute gives null.
        /// </summary>
        [SimpleLocalize("Item.Link.Url", "Item.Link.Url.Description", "Property.Category.Link"), SimpleOrder(132), SimpleMethod("LinkUrl_Method"), MergableProperty(false)]
        public string LinkUrl
        {
            get
            {
                return this.linkUrl;
            }
            set
            {
                this.linkUrl = value;
            }
        }

        private void LinkUrl_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == Enums.Item.LinkType.Url);
        }

        /// <summary>
        /// Besides its own use, a true value with a Url link makes LinkConfirm read-only in the
        /// grid.
        /// </summary>
        [SimpleLocalize("Item.Link.Tab", "Item.Link.Tab.Description", "Property.Category.Link"), SimpleOrder(133), SimpleMethod("LinkTab_Method"), MergableProperty(false)]
        public bool LinkTab
        {
            get
            {
                return this.linkTab;
            }
            set
            {
                this.linkTab = value;
            }
        }

        private void LinkTab_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == Enums.Item.LinkType.Url);
        }

        /// <summary>
        /// Stored as a single dimension. ReadXml assigns it only when a non-empty LinkTime element
        /// is found inside Common, so a file without one leaves the earlier value.
        /// </summary>
        [SimpleLocalize("Item.Link.Time", "Item.Link.Time.Description", "Property.Category.Link"), SimpleOrder(134), TypeConverter(typeof(LinkTimeConverter)), SimpleMethod("LinkTime_Method"), MergableProperty(false)]
        public DataSpaceDimension LinkTime
        {
            get
            {
                return this.linkTime;
            }
            set
            {
                this.linkTime = value;
            }
        }

        private void LinkTime_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == Enums.Item.LinkType.Panel);
            // Time and argument mappings stay read-only until a target panel is chosen.
            sa.IsReadOnly = (this.LinkPanel == null);
        }

        /// <summary>
        /// May hold null entries. WriteXml writes an empty LinkArg for each, and ReadXml reads them
        /// back as nulls in the same positions.
        /// </summary>
        [SimpleLocalize("Item.Link.Args", "Item.Link.Args.Description", "Property.Category.Link"), SimpleOrder(135), TypeConverter(typeof(LinkArgsConverter)), Editor(typeof(LinkArgsEditor), typeof(UITypeEditor)), SimpleMethod("LinkArgs_Method"), MergableProperty(false)]
        public DataSpaceDimension[] LinkArgs
        {
            get
            {
                return this.linkArgs;
            }
            set
            {
                this.linkArgs = value;
            }
        }

        private void LinkArgs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType == Enums.Item.LinkType.Panel);
            sa.IsReadOnly = (this.LinkPanel == null);
        }

        /// <summary>
        /// Unlike the other link properties, this one has no MergableProperty(false) attribute.
        /// </summary>
        [SimpleLocalize("Item.Link.Confirm", "Item.Link.Confirm.Description", "Property.Category.Link"), SimpleOrder(136), SimpleMethod("LinkConfirm_Method")]
        public bool LinkConfirm
        {
            get
            {
                return this.linkConfirm;
            }
            set
            {
                this.linkConfirm = value;
            }
        }

        private void LinkConfirm_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.LinkType != Enums.Item.LinkType.None);
            // Confirmation is read-only for a URL link that opens in a tab.
            sa.IsReadOnly = (this.LinkType == Enums.Item.LinkType.Url && this.LinkTab);
        }


        /// <summary>
        /// Draw maps Shape.Type onto the renderer's outline type and passes RoundesSize, both sweep
        /// angles and MinorRadius as floats.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.Shape", "Item.GaugeItem.Shape.Description", "Property.Category.Area"), SimpleOrder(210), TypeConverter(typeof(GaugeShapeConverter))]
        public GaugeShape Shape
        {
            get
            {
                return this.shape;
            }
            set
            {
                this.shape = value;
            }
        }

        /// <summary>
        /// Draw passes Width as the renderer's RadiusInnerSpaceReducer and uses the colour type to
        /// choose a solid or gradient inner fill. The constructor starts with Width 0.01.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.InnerArea", "Item.GaugeItem.InnerArea.Description", "Property.Category.Area"), SimpleOrder(210)]
        public GaugeArea InnerArea
        {
            get
            {
                return this.innerArea;
            }
            set
            {
                this.innerArea = value;
            }
        }

        /// <summary>
        /// Width becomes RadiusOuterSpaceReducer in Draw. The constructor starts with 0.02, twice
        /// the inner default.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.OuterArea", "Item.GaugeItem.OuterArea.Description", "Property.Category.Area"), SimpleOrder(211)]
        public GaugeArea OuterArea
        {
            get
            {
                return this.outerArea;
            }
            set
            {
                this.outerArea = value;
            }
        }

        /// <summary>
        /// When enabled, Draw formats Text with the needle values and places it with Alignment.
        /// When disabled, Draw passes a null caption to the renderer.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.Label", "Item.GaugeItem.Label.Description", "Property.Category.Area"), SimpleOrder(212)]
        public GaugeLabel Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

        /// <summary>
        /// May be null or hold null entries. Its length also bounds the scale index of every needle
        /// and zone in Draw, with null treated as length 1.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.Scales", "Item.GaugeItem.Scales.Description", "Property.Category.Scale"), SimpleOrder(220), TypeConverter(typeof(GaugeScaleArrayConverter)), SimpleArrayModify(true), Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public GaugeScale[] Scales
        {
            get
            {
                return this.scales;
            }
            set
            {
                this.scales = value;
            }
        }

        /// <summary>
        /// Each zone's Scale is 1-based. Draw clamps it into the range of Scales and skips null
        /// entries in this array.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.Zones", "Item.GaugeItem.Zones.Description", "Property.Category.Zone"), SimpleOrder(221), TypeConverter(typeof(GaugeZoneArrayConverter)), SimpleArrayModify(true), Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public GaugeZone[] Zones
        {
            get
            {
                return this.zones;
            }
            set
            {
                this.zones = value;
            }
        }

        /// <summary>
        /// The array order sets the order of renderer indicators, the caption placeholder numbers
        /// and the row numbers in GetDataTable.
        /// </summary>
        [SimpleLocalize("Item.GaugeItem.Needles", "Item.GaugeItem.Needles.Description", "Property.Category.Data"), SimpleOrder(222), TypeConverter(typeof(GaugeNeedleArrayConverter)), SimpleArrayModify(true), Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        public GaugeNeedle[] Needles
        {
            get
            {
                return this.needles;
            }
            set
            {
                this.needles = value;
            }
        }

        #endregion

        #region 생성자

        /// <summary>
        /// Defaults: one scale, one needle, and four solid zones splitting 0..100 into quarters at
        /// 25, 50 and 75.
        /// </summary>
        public GaugeItem(Factory.DocumentFactory factory)
            : base(factory)
        {
            // A new gauge starts at 400 by 250. The 1 by 1 minimum and 8192 by 8192 maximum bound
            // any later resize.
            this.DefaultSize = new System.Drawing.Size(400, 250);
            this.MaximumSize = new System.Drawing.Size(8192, 8192);
            this.MinimumSize = new System.Drawing.Size(1, 1);
            this.Transform = TransformType.All;

            // Link settings start empty, so with None no link property other than LinkType shows
            // in the grid.
            this.LinkType = Enums.Item.LinkType.None;
            this.LinkPanel = null;
            this.LinkUrl = null;
            this.LinkTab = false;
            this.LinkTime = null;
            this.LinkArgs = null;
            this.LinkConfirm = false;

            // Each area is its own factory instance. Both start as solid white and differ only in
            // width.
            this.InnerArea = (GaugeArea)this.Factory.GetSubItem("GaugeArea", this);
            this.InnerArea.Color.Type = Enums.System.ColorType.Solid;
            this.InnerArea.Color.Color = Color.White;
            this.InnerArea.Width = 0.01;

            this.OuterArea = (GaugeArea)this.Factory.GetSubItem("GaugeArea", this);
            this.OuterArea.Color.Type = Enums.System.ColorType.Solid;
            this.OuterArea.Color.Color = Color.White;
            this.OuterArea.Width = 0.02;

            // The caption starts enabled. ReadXml disables it again if a file has no Label
            // content.
            this.Label = (GaugeLabel)this.Factory.GetSubItem("GaugeLabel", this);
            this.Label.Enabled = true;

            // GaugeType.None gives the renderer outline type None in Draw.
            this.Shape = (GaugeShape)this.Factory.GetSubItem("GaugeShape", this);
            this.Shape.Type = Enums.Item.GaugeType.None;

            // One scale, whose settings come from the factory's GaugeScale sub-item as created.
            this.Scales = new GaugeScale[1];
            this.Scales[0] = (GaugeScale)this.Factory.GetSubItem("GaugeScale", this);

            // The three-argument Color.FromArgb gives alpha 255, so these default zones are
            // opaque. Because WriteXml writes Version 1, a saved and reloaded default gauge stays
            // opaque; only version 0 files are re-based to alpha 200.
            this.Zones = new GaugeZone[4];
            this.Zones[0] = (GaugeZone)this.Factory.GetSubItem("GaugeZone", this);
            this.Zones[0].Minimum = new Data.DataSpaceValueEx(0d);
            this.Zones[0].Maximum = new Data.DataSpaceValueEx(25d);
            this.Zones[0].Color.Type = Enums.System.ColorType.Solid;
            this.Zones[0].Color.Color = Color.FromArgb(38, 166, 154);
            this.Zones[1] = (GaugeZone)this.Factory.GetSubItem("GaugeZone", this);
            this.Zones[1].Minimum = new Data.DataSpaceValueEx(25d);
            this.Zones[1].Maximum = new Data.DataSpaceValueEx(50d);
            this.Zones[1].Color.Type = Enums.System.ColorType.Solid;
            this.Zones[1].Color.Color = Color.FromArgb(128, 203, 196);
            this.Zones[2] = (GaugeZone)this.Factory.GetSubItem("GaugeZone", this);
            this.Zones[2].Minimum = new Data.DataSpaceValueEx(50d);
            this.Zones[2].Maximum = new Data.DataSpaceValueEx(75d);
            this.Zones[2].Color.Type = Enums.System.ColorType.Solid;
            this.Zones[2].Color.Color = Color.FromArgb(255, 171, 145);
            this.Zones[3] = (GaugeZone)this.Factory.GetSubItem("GaugeZone", this);
            this.Zones[3].Minimum = new Data.DataSpaceValueEx(75d);
            this.Zones[3].Maximum = new Data.DataSpaceValueEx(100d);
            this.Zones[3].Color.Type = Enums.System.ColorType.Solid;
            this.Zones[3].Color.Color = Color.FromArgb(255, 112, 67);

            // One needle. Its Scale value, clamped in Draw, picks which scale it points on.
            this.Needles = new GaugeNeedle[1];
            this.Needles[0] = (GaugeNeedle)this.Factory.GetSubItem("GaugeNeedle", this);
        }

        #endregion

        #region Public 메서드

        /// <summary>
        /// A full read, including link settings and fresh sub-items.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        /// <summary>
        /// Reads the gauge back in the same element order that WriteXml uses. Each ReadTo moves
        /// forward only, so reordering these steps would make later sections be missed. When
        /// styleOnly is true, the link settings are skipped and existing sub-items are updated in
        /// place rather than recreated.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // The base item's data comes first in the stream, matching WriteXml, which writes the
            // base part before the gauge element.
            base.ReadXml(reader, styleOnly);

            XmlUtil.ReadTo(reader, this.Tag);
            // A missing or unreadable Version attribute gives 0, which triggers the zone alpha
            // step at the end of this method.
            int version = XmlUtil.ToInt32(reader.GetAttribute("Version"), 0);

            // The Style element is always empty as written, but the reader still has to move past
            // it to reach Common.
            XmlUtil.ReadTo(reader, "Style");

            XmlUtil.ReadTo(reader, "Common");
            // In style-only mode the Common element is still found but its content is ignored, so
            // the link settings keep their current values.
            if (styleOnly == false)
            {
                // The stored int is cast straight to the enum; a missing attribute gives 0.
                this.LinkType = (Enums.Item.LinkType)XmlUtil.ToInt32(reader.GetAttribute("LinkType"), 0);
                this.LinkUrl = reader.GetAttribute("LinkUrl");
                this.LinkTab = XmlUtil.ToBool(reader.GetAttribute("LinkTab"), false);
                this.LinkConfirm = XmlUtil.ToBool(reader.GetAttribute("LinkConfirm"), false);

                // When the LinkPanel element is empty, no assignment happens, so the panel already
                // set on this item stays.
                XmlUtil.ReadTo(reader, "LinkPanel");
                if (!reader.IsEmptyElement)
                {
                    this.LinkPanel = new CyraVexPanel(reader);
                }

                // The second argument stops the search at the end of Common. An older file without
                // LinkArgs therefore leaves the reader inside Common, and LinkArgs is set to null.
                XmlUtil.ReadTo(reader, "LinkArgs", "Common");
                // Each LinkArg element, empty or not, adds one slot, so the array length always
                // equals the number of LinkArg elements in the file.
                if (reader.Name == "LinkArgs" && !reader.IsEmptyElement)
                {
                    List<DataSpaceDimension> t = new List<DataSpaceDimension>();
                    // Reads until the closing LinkArgs tag. Elements with any other name inside it
                    // are passed over without effect.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "LinkArg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                            {
                                t.Add(new DataSpaceDimension(reader));
                            }
                            else
                            {
                                // An empty LinkArg element keeps its slot as null, so argument
                                // positions match the ones that were written.
                                t.Add(null);
                            }

                        }
                        else if (reader.Name == "LinkArgs" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                    this.LinkArgs = t.ToArray();
                }
                else
                {
                    this.LinkArgs = null;
                }

                // Bounded by the end of Common like LinkArgs, but with no else branch, so a
                // missing or empty LinkTime leaves LinkTime as it was.
                XmlUtil.ReadTo(reader, "LinkTime", "Common");
                if (reader.Name == "LinkTime" && !reader.IsEmptyElement)
                {
                    this.LinkTime = new DataSpaceDimension(reader);
                }
            }

            // Data holds every gauge part, in the order the next steps read them.
            XmlUtil.ReadTo(reader, "Data");

            XmlUtil.ReadTo(reader, "Shape");
            // A full read swaps in a fresh factory GaugeShape before reading, so values not
            // present in the file fall back to the sub-item's own defaults instead of the old
            // ones.
            if (reader.Name == "Shape" && !reader.IsEmptyElement)
            {
                if (styleOnly == false)
                {
                    this.Shape = (GaugeShape)this.Factory.GetSubItem("GaugeShape", this);
                }
                this.Shape.ReadXml(reader, styleOnly);
            }

            // In style-only mode, each non-empty Scale element is matched by position to the
            // existing scale at index t.Count. An element beyond the current array length adds
            // nothing, so the rebuilt array can be shorter than the file's list.
            XmlUtil.ReadTo(reader, "Scales");
            if (reader.Name == "Scales" && !reader.IsEmptyElement)
            {
                List<GaugeScale> t = new List<GaugeScale>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Scale" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            GaugeScale scale = null;
                            if (styleOnly == false)
                            {
                                scale = (GaugeScale)this.Factory.GetSubItem("GaugeScale", this);
                            }
                            else if (this.Scales != null && t.Count < this.Scales.Length)
                            {
                                scale = this.Scales[t.Count];
                            }

                            if (scale != null)
                            {
                                scale.ReadXml(reader, styleOnly);
                                t.Add(scale);
                            }
                        }
                        else
                        {
                            // An empty Scale element becomes a null entry, matching WriteXml,
                            // which writes an empty element for a null scale.
                            t.Add(null);
                        }

                    }
                    else if (reader.Name == "Scales" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
                // The rebuilt array replaces the old one, so scales missing from the file are
                // dropped even in style-only mode.
                this.Scales = t.ToArray();
            }
            else
            {
                // A missing or empty Scales element clears the array, even in style-only mode.
                this.Scales = null;
            }

            // Zones follow the same pattern as Scales: fresh sub-items on a full read, positional
            // reuse in style-only mode, null for an empty element.
            XmlUtil.ReadTo(reader, "Zones");
            if (reader.Name == "Zones" && !reader.IsEmptyElement)
            {
                List<GaugeZone> t = new List<GaugeZone>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Zone" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            GaugeZone zone = null;
                            if (styleOnly == false)
                            {
                                zone = (GaugeZone)this.Factory.GetSubItem("GaugeZone", this);
                            }
                            else if (this.Zones != null && t.Count < this.Zones.Length)
                            {
                                zone = this.Zones[t.Count];
                            }

                            if (zone != null)
                            {
                                zone.ReadXml(reader, styleOnly);
                                t.Add(zone);
                            }
                        }
                        else
                        {
                            t.Add(null);
                        }
                    }
                    else if (reader.Name == "Zones" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
                // Null entries read here are later skipped by Draw and by the version 0 colour
                // step.
                this.Zones = t.ToArray();
            }
            else
            {
                this.Zones = null;
            }

            // Needles follow the same pattern. The rebuilt order decides caption placeholder
            // numbers and exported row numbers.
            XmlUtil.ReadTo(reader, "Needles");
            if (reader.Name == "Needles" && !reader.IsEmptyElement)
            {
                List<GaugeNeedle> t = new List<GaugeNeedle>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Needle" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            GaugeNeedle needle = null;
                            if (styleOnly == false)
                            {
                                needle = (GaugeNeedle)this.Factory.GetSubItem("GaugeNeedle", this);
                            }
                            else if (this.Needles != null && t.Count < this.Needles.Length)
                            {
                                needle = this.Needles[t.Count];
                            }

                            if (needle != null)
                            {
                                needle.ReadXml(reader, styleOnly);
                                t.Add(needle);
                            }
                        }
                        else
                        {
                            t.Add(null);
                        }

                    }
                    else if (reader.Name == "Needles" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
                this.Needles = t.ToArray();
            }
            else
            {
                this.Needles = null;
            }

            // A missing or empty InnerArea keeps the existing area untouched, unlike Scales, Zones
            // and Needles, which become null in that case.
            XmlUtil.ReadTo(reader, "InnerArea");
            if (reader.Name == "InnerArea" && !reader.IsEmptyElement)
            {
                if (styleOnly == false)
                {
                    this.InnerArea = (GaugeArea)this.Factory.GetSubItem("GaugeArea", this);
                }
                this.InnerArea.ReadXml(reader, styleOnly);
            }

            // Same rule as InnerArea: without content in the file, the current OuterArea stays.
            XmlUtil.ReadTo(reader, "OuterArea");
            if (reader.Name == "OuterArea" && !reader.IsEmptyElement)
            {
                if (styleOnly == false)
                {
                    this.OuterArea = (GaugeArea)this.Factory.GetSubItem("GaugeArea", this);
                }
                this.OuterArea.ReadXml(reader, styleOnly);
            }

            // The search is bounded by the gauge's own end tag. If there is no Label element, the
            // caption is disabled rather than left at the constructor default of enabled.
            XmlUtil.ReadTo(reader, "Label", this.Tag);
            if (reader.Name == "Label" && !reader.IsEmptyElement)
            {
                if (styleOnly == false)
                {
                    this.Label = (GaugeLabel)this.Factory.GetSubItem("GaugeLabel", this);
                }
                this.Label.ReadXml(reader, styleOnly);
            }
            else
            {
                this.Label.Enabled = false;
            }

            // Files written before the Version attribute existed read back as version 0. Their
            // zone colours are re-based to alpha 200 so old gauges keep a translucent look.
            // WriteXml always writes Version 1, so this step runs once per old file and never
            // again after a save. A null entry in Zones, from an empty Zone element, is
            // skipped here.
            if (version == 0 && this.Zones != null)
            {

                foreach (GaugeZone zone in this.Zones)
                {
                    if (zone != null && zone.Color != null)
                    {
                        // Color.FromArgb(200, c) keeps the RGB of c and only replaces its alpha.
                        // For example (255, 38, 166, 154) becomes (200, 38, 166, 154).
                        zone.Color.Color = Color.FromArgb(200, zone.Color.Color);
                        zone.Color.GradientColor = Color.FromArgb(200, zone.Color.GradientColor);
                    }
                }
            }
        }

        /// <summary>
        /// A full write, including link settings.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        /// <summary>
        /// Writes the element order that ReadXml expects: Common, then Data holding Shape, Scales,
        /// Zones, Needles, InnerArea, OuterArea and Label. Empty elements are still written for
        /// null parts, so the reader's section search stays aligned.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            // Written before the gauge element so that ReadXml, which reads the base first, meets
            // it in the same order.
            base.WriteXml(writer, styleOnly);

            writer.WriteStartElement(this.Tag);
            // Version 1 marks files whose zone colours already carry their own alpha. See the
            // version 0 handling in ReadXml.
            writer.WriteAttributeString("Version", XmlUtil.ToString(1));

            // Written empty so the reader's search for Style always has a target.
            writer.WriteStartElement("Style");
            writer.WriteEndElement();

            // Written in every mode; in style-only mode it stays empty because all of its content
            // is inside the check below.
            writer.WriteStartElement("Common");
            if (styleOnly == false)
            {
                writer.WriteAttributeString("LinkType", XmlUtil.ToString((int)this.LinkType));
                writer.WriteAttributeString("LinkUrl", this.LinkUrl);
                writer.WriteAttributeString("LinkTab", XmlUtil.ToString(this.LinkTab));
                writer.WriteAttributeString("LinkConfirm", XmlUtil.ToString(this.LinkConfirm));

                // The element is written even with no panel; the reader treats an empty LinkPanel
                // as no change.
                writer.WriteStartElement("LinkPanel");
                if (this.LinkPanel != null)
                {
                    this.LinkPanel.WriteXml(writer);
                }
                writer.WriteEndElement();

                // One LinkArg per array entry, including nulls, so ReadXml rebuilds an array of
                // the same length with nulls in the same slots.
                writer.WriteStartElement("LinkArgs");
                if (this.LinkArgs != null)
                {
                    foreach (DataSpaceDimension arg in this.LinkArgs)
                    {
                        writer.WriteStartElement("LinkArg");
                        if (arg != null)
                        {
                            arg.WriteXml(writer);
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
            writer.WriteEndElement();



            // Every gauge part is written under Data, each as its own element whether or not the
            // part is null.
            writer.WriteStartElement("Data");

            writer.WriteStartElement("Shape");
            if (this.Shape != null)
            {
                this.Shape.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            // A null array writes an empty Scales element, which ReadXml reads back as a null
            // array; an empty array does the same, so it also comes back as null.
            writer.WriteStartElement("Scales");
            if (this.Scales != null)
            {
                foreach (GaugeScale scale in this.Scales)
                {
                    writer.WriteStartElement("Scale");
                    if (scale != null)
                    {
                        scale.WriteXml(writer, styleOnly);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Zones");
            if (this.Zones != null)
            {
                foreach (GaugeZone zone in this.Zones)
                {
                    writer.WriteStartElement("Zone");
                    if (zone != null)
                    {
                        zone.WriteXml(writer, styleOnly);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Needles");
            if (this.Needles != null)
            {
                foreach (GaugeNeedle needle in this.Needles)
                {
                    writer.WriteStartElement("Needle");
                    if (needle != null)
                    {
                        needle.WriteXml(writer, styleOnly);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("InnerArea");
            if (this.InnerArea != null)
            {
                this.InnerArea.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("OuterArea");
            if (this.OuterArea != null)
            {
                this.OuterArea.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Label");
            if (this.Label != null)
            {
                this.Label.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            // Closes Data; the next end element closes the gauge root that the Label search in
            // ReadXml uses as its bound.
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds a new renderer gauge from the current settings and data, draws it into r, then
        /// rebuilds DrawBack from the renderer's hit shapes. Any exception is logged and swallowed.
        /// </summary>
        public override void Draw(MetaGraphics g, System.Drawing.Rectangle r)
        {
            Logger.Debug("Drawing...");

            try
            {
                // A new renderer object on every call, so nothing from an earlier draw carries
                // over except DrawBack.
                BasicGauge gauge = new BasicGauge();

                // A shape type not listed here leaves the outline type at the renderer's default.
                switch (this.Shape.Type)
                {
                    case Enums.Item.GaugeType.None:
                        gauge.Outline.OutlineType = GaugeOutline.OutlineTypeEnum.None;
                        break;
                    case Enums.Item.GaugeType.Circular:
                        gauge.Outline.OutlineType = GaugeOutline.OutlineTypeEnum.Circular;
                        break;
                    case Enums.Item.GaugeType.HalfCircular:
                        gauge.Outline.OutlineType = GaugeOutline.OutlineTypeEnum.HalfCircular;
                        break;
                    case Enums.Item.GaugeType.MultiShape:
                        gauge.Outline.OutlineType = GaugeOutline.OutlineTypeEnum.MultiShape;
                        break;
                }
                // A solid fill sets start and stop to the same colour. A colour type other than
                // Solid or Gradient leaves the renderer's default inner colours.
                switch (this.InnerArea.Color.Type)
                {
                    case Enums.System.ColorType.Solid:
                        gauge.Outline.InnerStartColor = this.InnerArea.Color.Color;
                        gauge.Outline.InnerStopColor = this.InnerArea.Color.Color;
                        break;
                    case Enums.System.ColorType.Gradient:
                        gauge.Outline.InnerStartColor = this.InnerArea.Color.Color;
                        gauge.Outline.InnerStopColor = this.InnerArea.Color.GradientColor;
                        break;
                }
                switch (this.OuterArea.Color.Type)
                {
                    case Enums.System.ColorType.Solid:
                        gauge.Outline.OuterStartColor = this.OuterArea.Color.Color;
                        gauge.Outline.OuterStopColor = this.OuterArea.Color.Color;
                        break;
                    case Enums.System.ColorType.Gradient:
                        gauge.Outline.OuterStartColor = this.OuterArea.Color.Color;
                        gauge.Outline.OuterStopColor = this.OuterArea.Color.GradientColor;
                        break;
                }
                // Shape and area values are doubles here; the renderer takes floats, so each is
                // narrowed.
                gauge.Outline.RoundedSize = (float)this.Shape.RoundesSize;
                gauge.Outline.MajorSweepAngle = (float)this.Shape.MajorSweepAngle;
                gauge.Outline.MinorSweepAngle = (float)this.Shape.MinorSweepAngle;
                gauge.Outline.MinorRadius = (float)this.Shape.MinorRadius;
                gauge.Outline.RadiusInnerSpaceReducer = (float)this.InnerArea.Width;
                gauge.Outline.RadiusOuterSpaceReducer = (float)this.OuterArea.Width;

                // Scales are added in array order, so renderer scale index i matches Scales[i].
                // The clamped ScaleNumber of needles and zones relies on that match.
                if (this.Scales != null)
                {
                    foreach (GaugeScale scale in this.Scales)
                    {
                        Renderer.Gauge.GaugeScale gaugeScale = new Renderer.Gauge.GaugeScale(gauge);
                        gaugeScale.RadiusTicks = (float)scale.Radius;
                        gaugeScale.Angle = (float)scale.Angle;
                        gaugeScale.SweepAngle = (float)scale.AngleSweep;
                        // Scale limits come from the data context, so they can change from one
                        // draw to the next.
                        gaugeScale.Minimum = (float)scale.Minimum.GetValue(this.Context.Data);
                        // Minimum and Maximum are read separately and are not ordered, unlike the
                        // zone radii below.
                        gaugeScale.Maximum = (float)scale.Maximum.GetValue(this.Context.Data);

                        // With labels enabled, the format, offset, font, colour and rotation are
                        // all set.
                        if (scale.Label.Enabled)
                        {
                            gaugeScale.LabelFormat = scale.Label.Format;
                            gaugeScale.RadialTextOffset = (float)scale.Label.Offset;
                            gaugeScale.LabelFont = FontInfo.GetFont(scale.Label.Font);
                            gaugeScale.LabelColor = scale.Label.Font.Color;
                            // A label angle not listed here leaves the renderer's default
                            // rotation.
                            switch (scale.Label.Angle)
                            {
                                case Enums.Item.GaugeLabelAngle.Default:
                                    gaugeScale.LabelRotation = Renderer.Gauge.GaugeScale.LabelRotationEnum.Normal;
                                    break;
                                case Enums.Item.GaugeLabelAngle.Intelligent:
                                    gaugeScale.LabelRotation = Renderer.Gauge.GaugeScale.LabelRotationEnum.Intelligent;
                                    break;
                                case Enums.Item.GaugeLabelAngle.Orthogonal:
                                    gaugeScale.LabelRotation = Renderer.Gauge.GaugeScale.LabelRotationEnum.Orthogonal;
                                    break;
                                case Enums.Item.GaugeLabelAngle.Horizontal:
                                    gaugeScale.LabelRotation = Renderer.Gauge.GaugeScale.LabelRotationEnum.Horizontal;
                                    break;
                            }
                        }
                        else
                        {
                            // A null font is how this code asks the renderer to leave out scale
                            // labels.
                            gaugeScale.LabelFont = null;
                        }

                        // Shape is passed to the renderer as its int value.
                        if (scale.MajorTick.Enabled)
                        {
                            gaugeScale.MajorTicks = scale.MajorTick.Count;
                            gaugeScale.Shape = (int)scale.MajorTick.Shape;
                            gaugeScale.TickMajorColor = scale.MajorTick.Color;
                            gaugeScale.TickMajorBorderColor = scale.MajorTick.BorderColor;
                            gaugeScale.TickMajorWidth = (float)scale.MajorTick.Width;
                            gaugeScale.TickMajorHeight = (float)scale.MajorTick.Height;
                        }
                        else
                        {
                            // -1 is how this code turns major ticks off, while disabled minor
                            // ticks use 0.
                            gaugeScale.MajorTicks = -1;
                        }

                        // Minor ticks only take a count and a colour; no size is passed for them.
                        if (scale.MinorTick.Enabled)
                        {
                            gaugeScale.MinorTicks = scale.MinorTick.Count;
                            gaugeScale.TickMinorColor = scale.MinorTick.Color;
                        }
                        else
                        {
                            gaugeScale.MinorTicks = 0;
                        }

                        gauge.Scales.Add(gaugeScale);
                    }
                }

                // Indicators are added in Needles order. The caption code below reads their values
                // back in that same order.
                if (this.Needles != null)
                {
                    foreach (GaugeNeedle needle in this.Needles)
                    {
                        Renderer.Gauge.GaugeIndicator gaugeIndicator = new Renderer.Gauge.GaugeIndicator(gauge);
                        // Needle.Scale is 1-based and is clamped into 0..Scales.Length-1. For
                        // example, Scale 3 with two scales gives index 1, and Scale 0 gives index
                        // 0. As in the zone loop below, with no scales the count is treated as 1,
                        // so every needle maps to scale index 0.
                        gaugeIndicator.ScaleNumber = Math.Max(0, Math.Min((this.Scales != null ? this.Scales.Length : 1) - 1, needle.Scale - 1));
                        // Each needle's value is resolved against the current data context on
                        // every draw.
                        gaugeIndicator.Value = (float)needle.Value.GetValue(this.Context.Data);
                        gaugeIndicator.Shape = (int)needle.Style.Shape;
                        gaugeIndicator.RadiusInner = (float)needle.Style.RadiusInner;
                        gaugeIndicator.RadiusOffset = (float)needle.Style.RadiusOffset;
                        gaugeIndicator.RadiusOuterOffset = (float)needle.Style.OffsetOuter;
                        gaugeIndicator.IndicatorWidth = (float)needle.Style.Width;
                        gaugeIndicator.IndicatorColor = needle.Style.Color;
                        gaugeIndicator.IndicatorBorderColor = needle.Style.BorderColor;
                        gaugeIndicator.IndicatorGripColor = needle.Style.GripColor;
                        gauge.Indicators.Add(gaugeIndicator);
                    }
                }

                // Zones go to the renderer after scales and needles; the renderer receives each
                // one with its clamped scale number.
                if (this.Zones != null)
                {
                    foreach (GaugeZone gaugeZone in this.Zones)
                    {
                        if (gaugeZone == null)
                            continue;
                        Renderer.Gauge.GaugeZone zone = new Renderer.Gauge.GaugeZone(gauge);
                        // With no scales, the count is treated as 1, so every zone maps to scale
                        // index 0. For example, Scale 5 with three scales gives index 2.
                        zone.ScaleNumber = Math.Max(0, Math.Min((this.Scales != null ? this.Scales.Length : 1) - 1, gaugeZone.Scale - 1));
                        // Zone bounds come from the data context, like scale limits, so a zone can
                        // move when the data changes.
                        zone.Minimum = (float)gaugeZone.Minimum.GetValue(this.Context.Data);
                        zone.Maximum = (float)gaugeZone.Maximum.GetValue(this.Context.Data);
                        // Inner and outer radii are ordered with Min/Max, so a zone whose radii
                        // were entered in reverse still draws as a band, not an empty or inverted
                        // one.
                        zone.RadiusInner = (float)Math.Min(gaugeZone.RadiusInner, gaugeZone.RadiusOuter);
                        zone.RadiusOuter = (float)Math.Max(gaugeZone.RadiusInner, gaugeZone.RadiusOuter);
                        switch (gaugeZone.Color.Type)
                        {
                            case Enums.System.ColorType.Solid:
                                zone.StartColor = gaugeZone.Color.Color;
                                zone.StopColor = gaugeZone.Color.Color;
                                break;
                            case Enums.System.ColorType.Gradient:
                                zone.StartColor = gaugeZone.Color.Color;
                                zone.StopColor = gaugeZone.Color.GradientColor;
                                break;
                        }
                        gauge.Zones.Add(zone);
                    }
                }

                // When disabled, the null caption below is passed to the renderer instead.
                if (this.Label.Enabled)
                {
                    switch (this.Label.Alignment)
                    {
                        case Enums.Item.GaugeLabelAlignment.Top:
                            // Top maps to Far and Bottom maps to Near. This is the reverse of the
                            // names, as the renderer's line alignment is defined that way.
                            gauge.Label.Alignment.LineAlignment = StringAlignment.Far;
                            break;
                        case Enums.Item.GaugeLabelAlignment.Middle:
                            gauge.Label.Alignment.LineAlignment = StringAlignment.Center;
                            break;
                        case Enums.Item.GaugeLabelAlignment.Bottom:
                            gauge.Label.Alignment.LineAlignment = StringAlignment.Near;
                            break;
                    }
                    // Horizontal alignment is always centred; only the vertical placement follows
                    // the setting.
                    gauge.Label.Alignment.Alignment = StringAlignment.Center;
                    // The value list is padded with an empty string at each end. The needle values
                    // therefore sit at positions 1..n, and the caption's placeholders can number
                    // needles from 1. With two needles the list is ["", v1, v2, ""].
                    List<object> v = new List<object>();
                    v.Add(string.Empty);
                    // Values come from the renderer indicators just built, so they are the same
                    // floats the needles were drawn with.
                    foreach (Renderer.Gauge.GaugeIndicator indicator in gauge.Indicators)
                    {
                        v.Add(indicator.Value);
                    }
                    v.Add(string.Empty);
                    gauge.Label.Label = DashboardItem.FormatValues(this.Label.Text, v.ToArray());
                    gauge.Label.LabelFont = FontInfo.GetFont(this.Label.Font);
                    gauge.Label.LabelColor = this.Label.Font.Color;
                }
                else
                {
                    gauge.Label.Label = null;
                }

                // Antialiasing is set on g before rendering and is not restored afterwards.
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                Logger.Debug("Rendering...");

                // The returned manager lists the shapes the renderer drew, each with a type and an
                // element number, which the loop below turns into hit areas.
                GaugeEventManager gm = gauge.Draw(g, r);

                Logger.Debug("Rendering completed.");

                // DrawBack is replaced only after gauge.Draw returns. If anything above throws,
                // the catch leaves the hit areas from the previous draw in place.
                this.DrawBack = new DrawInfo();
                // Hit areas are kept relative to the item's own top-left corner. That is why the
                // size comes from Bounds and not from the rectangle passed in as r.
                this.DrawBack.Bounds = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);

                // The renderer can report several shapes for one scale, zone or needle. Shapes
                // with the same type and number are merged into one DrawItemInfo, so a click on
                // any of them resolves to the same element. Items with Number -1 are not recorded.
                foreach (GaugeEventItem item in gm.Items)
                {
                    // Event types other than Scale, Zone and Indicator are ignored and get no hit
                    // area.
                    switch (item.Type)
                    {
                        case GaugeEventItemEnum.Scale:
                            if (item.Number != -1)
                            {
                                bool b = true;
                                foreach (DrawItemInfo info in this.DrawBack.Items)
                                {
                                    // The type check comes first, so only entries of the same kind
                                    // are compared by number; a scale and a zone with the same
                                    // number stay apart.
                                    if (info.Type == DrawInfoType.Scale && (int)info.Tag == item.Number)
                                    {
                                        info.Bounds.Add(item.Shape);
                                        b = false;
                                        break;
                                    }
                                }
                                if (b)
                                {
                                    // New entries are inserted at the front, so the list runs in
                                    // reverse order of first appearance. A hit test that walks it
                                    // from the start finds the last-drawn element first.
                                    this.DrawBack.Items.Insert(0, new DrawItemInfo(item.Shape, DrawInfoType.Scale, item.Number));
                                }
                            }
                            break;
                        // Same merge rule as Scale, keyed on DrawInfoType.Zone.
                        case GaugeEventItemEnum.Zone:
                            if (item.Number != -1)
                            {
                                bool b = true;
                                foreach (DrawItemInfo info in this.DrawBack.Items)
                                {
                                    if (info.Type == DrawInfoType.Zone && (int)info.Tag == item.Number)
                                    {
                                        info.Bounds.Add(item.Shape);
                                        b = false;
                                        break;
                                    }
                                }
                                if (b)
                                {
                                    this.DrawBack.Items.Insert(0, new DrawItemInfo(item.Shape, DrawInfoType.Zone, item.Number));
                                }
                            }
                            break;
                        // The renderer's Indicator events become Needle entries.
                        case GaugeEventItemEnum.Indicator:
                            if (item.Number != -1)
                            {
                                bool b = true;
                                foreach (DrawItemInfo info in this.DrawBack.Items)
                                {
                                    if (info.Type == DrawInfoType.Needle && (int)info.Tag == item.Number)
                                    {
                                        info.Bounds.Add(item.Shape);
                                        b = false;
                                        break;
                                    }
                                }
                                if (b)
                                {
                                    this.DrawBack.Items.Insert(0, new DrawItemInfo(item.Shape, DrawInfoType.Needle, item.Number));
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex) 
            {
                // Exceptions are logged and not rethrown, so the caller gets no signal. Anything
                // already drawn on g before the failure stays there, and DrawBack keeps its
                // earlier value.
                Logger.Warning(ex);
            }

            // Logged on success and after a caught exception alike.
            Logger.Debug("Drawing completed.");
        }

        /// <summary>
        /// Exports one row per needle, numbered from 1, with the needle's current value. A null
        /// entry in Needles would throw here.
        /// </summary>
        DataTable IDataTable.GetDataTable()
        {
            // Built fresh on each call. The table name follows the item's Name.
            DataTable t = new DataTable();
            t.TableName = this.Name;
            // Column headers are localised text looked up in this assembly's resources; the first
            // column holds strings and the second holds doubles.
            t.Columns.Add(Text.GetLocal(Assembly.GetExecutingAssembly(), "Item.GaugeItem.DataTable.Name"), typeof(string));
            t.Columns.Add(Text.GetLocal(Assembly.GetExecutingAssembly(), "Item.GaugeItem.DataTable.Value"), typeof(double));
            if (this.Needles != null)
            {
                for (int i = 0; i < this.Needles.Length; i++)
                {
                    DataRow r = t.NewRow();
                    // Needle names are their 1-based positions as text, for example "1" and "2"
                    // for two needles.
                    r[0] = (i + 1).ToString();
                    // The value is resolved from Context.Data at export time, not copied from the
                    // last draw, so it can differ from what is on screen if the data has changed
                    // since.
                    r[1] = this.Needles[i].Value.GetValue(this.Context.Data);
                    t.Rows.Add(r);
                }
            }

            // With Needles null the table has its two columns and no rows.
            return t;
        }

        #endregion


    }
}
