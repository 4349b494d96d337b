/*
 * Defines a dashboard item that shows one status indicator for a single data value. It draws
 * either a shape and color picked from value ranges (cases) or exact values (points), or an image
 * picked from value ranges (customs). Draw checks Mode, calls a GetDoubleValue overload to
 * evaluate Value against the item's data context and find the first matching entry, then passes
 * the result to GraphicsLibrary.DrawStatus. Link settings, the value, the mode and the three entry
 * arrays are plain properties whose *_Method companions hide or lock them in the designer's
 * property grid depending on LinkType, Mode, Type and the editable state. ReadXml and WriteXml
 * exchange all of this in one fixed element order, and a style-only pass restyles the existing
 * entries instead of building new ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;

using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Log;
using CyraVex.Rendering;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Grid;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Data.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item.Status;
using CyraVex.Document.Template.Dashboard.Item.Status.Design;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Document.Template.Dashboard.Util;

using Enums = CyraVex.Document.Template.Dashboard.Enums;


namespace CyraVex.Document.Template.Dashboard.Item
{
    public class StatusItem : Base.DashboardItem
    {
        /// <summary>
        /// Element name that WriteXml opens for this item's own section after the base section.
        /// ReadXml seeks it the same way and also uses it as the limit when looking for Customs.
        /// </summary>
        public override string Tag
        {
            get { return "Status"; }
        }


        private Enums.Item.LinkType linkType;
        [SimpleLocalizeAttribute("Item.Link.Type", "Item.Link.Type.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(130)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("LinkType_Method")]
        public Enums.Item.LinkType LinkType
        {
            get { return linkType; }
            set { linkType = value; }
        }
        /// <summary>
        /// Named by LinkType's SimpleMethodAttribute. Locks LinkType whenever the Editable getter
        /// reports true. That getter needs LinkType to be None, so an editable item cannot be given
        /// a link from the grid.
        /// </summary>
        private void LinkType_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = this.Editable;
        }


        private CyraVexPanel linkPanel;
        [SimpleLocalizeAttribute("Item.Link.Panel", "Item.Link.Panel.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(131)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("LinkPanel_Method")]
        public CyraVexPanel LinkPanel
        {
            get { return linkPanel; }
            set { linkPanel = value; }
        }
        /// <summary>
        /// Shows the panel picker only for panel links. Switching LinkType hides LinkPanel but
        /// keeps the stored panel, so it comes back if the type is switched back.
        /// </summary>
        private void LinkPanel_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.LinkType == Enums.Item.LinkType.Panel;
        }


        private string linkUrl;
        [SimpleLocalizeAttribute("Item.Link.Url", "Item.Link.Url.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(132)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("LinkUrl_Method")]
        public string LinkUrl
        {
            get { return linkUrl; }
            set { linkUrl = value; }
        }
        /// <summary>
        /// The URL is shown only for URL links; like LinkPanel, the stored string is kept while
        /// hidden.
        /// </summary>
        private void LinkUrl_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.LinkType == Enums.Item.LinkType.Url;
        }


        private bool linkTab;
        [SimpleLocalizeAttribute("Item.Link.Tab", "Item.Link.Tab.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(133)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("LinkTab_Method")]
        public bool LinkTab
        {
            get { return linkTab; }
            set { linkTab = value; }
        }
        /// <summary>
        /// LinkTab applies only to URL links, so it shares LinkUrl's visibility rule.
        /// </summary>
        private void LinkTab_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.LinkType == Enums.Item.LinkType.Url;
        }


        private DataSpaceDimension linkTime;
        [SimpleLocalizeAttribute("Item.Link.Time", "Item.Link.Time.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(134)]
        [TypeConverter(typeof(LinkTimeConverter))]
        [MergableProperty(false)]
        [SimpleMethodAttribute("LinkTime_Method")]
        public DataSpaceDimension LinkTime
        {
            get { return linkTime; }
            set { linkTime = value; }
        }
        /// <summary>
        /// Shown for panel links but read-only until LinkPanel is set, so the time dimension can
        /// only be chosen once a target panel exists.
        /// </summary>
        private void LinkTime_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.LinkType == Enums.Item.LinkType.Panel;
            sa.IsReadOnly = this.LinkPanel == null;
        }


        private DataSpaceDimension[] linkArgs;
        [SimpleLocalizeAttribute("Item.Link.Args", "Item.Link.Args.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(135)]
        [TypeConverter(typeof(LinkArgsConverter))]
        [Editor(typeof(LinkArgsEditor), typeof(UITypeEditor))]
        [MergableProperty(false)]
        [SimpleMethodAttribute("LinkArgs_Method")]
        public DataSpaceDimension[] LinkArgs
        {
            get { return linkArgs; }
            set { linkArgs = value; }
        }
        /// <summary>
        /// Same rule as LinkTime: visible for panel links, read-only while no LinkPanel is chosen.
        /// </summary>
        private void LinkArgs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.LinkType == Enums.Item.LinkType.Panel;
            sa.IsReadOnly = this.LinkPanel == null;
        }


        private bool linkConfirm;
        [SimpleLocalizeAttribute("Item.Link.Confirm", "Item.Link.Confirm.Description", "Property.Category.Link")]
        [SimpleOrderAttribute(136)]
        [SimpleMethodAttribute("LinkConfirm_Method")]
        public bool LinkConfirm
        {
            get { return this.linkConfirm; }
            set { this.linkConfirm = value; }
        }
        /// <summary>
        /// Hidden when there is no link at all. Read-only for a URL link while LinkTab is true, so
        /// in that combination the stored confirm flag cannot be changed from the grid.
        /// </summary>
        private void LinkConfirm_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.LinkType != Enums.Item.LinkType.None;
            sa.IsReadOnly = this.LinkType == Enums.Item.LinkType.Url && this.LinkTab;
        }


        /// <summary>
        /// Measured value for the indicator. While it is null, GetDoubleValue returns NaN and Draw
        /// paints nothing.
        /// </summary>
        private DataSpaceValue value;
        [SimpleLocalizeAttribute("Item.StatusItem.Value", "Item.StatusItem.Value.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(200)]
        [DataSpaceValueEditorAttribute(false, true, Enums.Data.AggregationType.Sum)]
        public DataSpaceValue Value
        {
            get { return value; }
            set { this.value = value; }
        }


        private Enums.Item.StatusMode mode;
        [SimpleLocalizeAttribute("Item.StatusItem.Mode", "Item.StatusItem.Mode.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(201)]
        public Enums.Item.StatusMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }


        private Enums.Item.StatusType type;
        [SimpleLocalizeAttribute("Item.StatusItem.Type", "Item.StatusItem.Type.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(202)]
        [SimpleMethodAttribute("Type_Method")]
        public Enums.Item.StatusType Type
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// Type picks between Cases and Points, and both belong only to Default mode, so Type is
        /// hidden in Custom mode.
        /// </summary>
        private void Type_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Mode == Enums.Item.StatusMode.Default;
        }


        private StatusCase[] cases;
        [SimpleLocalizeAttribute("Item.StatusItem.Cases", "Item.StatusItem.Cases.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(203)]
        [TypeConverter(typeof(StatusCaseArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [SimpleArrayModifyAttribute(true)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("Cases_Method")]
        public StatusCase[] Cases
        {
            get { return cases; }
            set { cases = value; }
        }
        /// <summary>
        /// Ranges are listed only for Default mode with Type Case; the array itself is kept when
        /// hidden and is still written by WriteXml.
        /// </summary>
        private void Cases_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Mode == Enums.Item.StatusMode.Default && this.Type == Enums.Item.StatusType.Case;
        }


        private StatusPoint[] points;
        [SimpleLocalizeAttribute("Item.StatusItem.Points", "Item.StatusItem.Points.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(204)]
        [TypeConverter(typeof(StatusPointArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [SimpleArrayModifyAttribute(true)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("Points_Method")]
        public StatusPoint[] Points
        {
            get { return points; }
            set { points = value; }
        }
        /// <summary>
        /// Exact-value points are listed only for Default mode with Type Point.
        /// </summary>
        private void Points_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Mode == Enums.Item.StatusMode.Default && this.Type == Enums.Item.StatusType.Point;
        }


        private StatusCustom[] customs;
        [SimpleLocalizeAttribute("Item.StatusItem.Customs", "Item.StatusItem.Customs.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(205)]
        [TypeConverter(typeof(StatusCustomArrayConverter))]
        [Editor(typeof(EmptyEditor), typeof(UITypeEditor))]
        [SimpleArrayModifyAttribute(true)]
        [MergableProperty(false)]
        [SimpleMethodAttribute("Customs_Method")]
        public StatusCustom[] Customs
        {
            get { return customs; }
            set { customs = value; }
        }
        /// <summary>
        /// Image ranges are listed only in Custom mode, where Draw takes the image path instead of
        /// shape and color.
        /// </summary>
        private void Customs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Mode == Enums.Item.StatusMode.Custom;
        }


        private bool editable;
        [SimpleLocalizeAttribute("Item.StatusItem.Editable", "Item.StatusItem.Editable.Description", "Property.Category.Data")]
        [SimpleOrderAttribute(206)]
        [SimpleMethodAttribute("Editable_Method")]
        public bool Editable
        {
            // Returns the stored flag only while the item is Default mode, Point type and
            // unlinked. For example, a stored true with Type Case reads back as false.
            get { return editable && this.Mode == Enums.Item.StatusMode.Default && this.Type == Enums.Item.StatusType.Point && this.LinkType == Enums.Item.LinkType.None; }
            set { this.editable = value; }
        }
        /// <summary>
        /// The flag can be changed in the grid only in that same Default, Point, unlinked
        /// combination, and only if EditableFlag finds a writable column behind Value; otherwise it
        /// is locked.
        /// </summary>
        private void Editable_Method(SimpleAttributes sa)
        {
            bool canEdit = false;

            if (this.Mode == Enums.Item.StatusMode.Default && this.Type == Enums.Item.StatusType.Point && this.LinkType == Enums.Item.LinkType.None)
            {
                canEdit = this.EditableFlag();
            }

            sa.IsReadOnly = !canEdit;
        }


        /// <summary>
        /// Builds an unlinked Default-mode item of Type Case with no Value, two starting cases and
        /// two starting points. Customs stays null until set or read.
        /// </summary>
        public StatusItem(DocumentFactory factory)
            : base(factory)
        {
            // Default 40 by 40 size, limited to between 1 and 4096 pixels on each side.
            DefaultSize = new Size(40, 40);
            MaximumSize = new Size(4096, 4096);
            MinimumSize = new Size(1, 1);
            Transform = TransformType.All;

            linkType = Enums.Item.LinkType.None;
            linkPanel = null;
            linkUrl = null;
            linkTab = false;
            linkTime = null;
            linkArgs = null;
            linkConfirm = false;
            value = null;
            mode = Enums.Item.StatusMode.Default;
            type = Enums.Item.StatusType.Case;
            // The two starting ranges share the bound 0, and GetDoubleValue takes the first
            // inclusive match. So 0 gets the first color, -100 to below 0 also gets the first, and
            // above 0 up to 100 gets the second.
            cases = new StatusCase[2];
            cases[0] = this.Factory.GetSubItem("StatusCase", this) as StatusCase;
            cases[0].Color = Color.FromArgb(255, 112, 67);
            cases[0].Minimum = new DataSpaceValueEx(-100);
            cases[0].Maximum = new DataSpaceValueEx(0);
            cases[1] = this.Factory.GetSubItem("StatusCase", this) as StatusCase;
            cases[1].Color = Color.FromArgb(38, 166, 154);
            cases[1].Minimum = new DataSpaceValueEx(0);
            cases[1].Maximum = new DataSpaceValueEx(100);
            // The two starting points use values 0 and 1. These are compared after rounding, so
            // 0.4 matches the first point and 0.6 the second.
            points = new StatusPoint[2];
            points[0] = this.Factory.GetSubItem("StatusPoint", this) as StatusPoint;
            points[0].Color = Color.FromArgb(255, 112, 67);
            points[0].Value = new DataSpaceValueEx(0);
            points[1] = this.Factory.GetSubItem("StatusPoint", this) as StatusPoint;
            points[1].Color = Color.FromArgb(38, 166, 154);
            points[1].Value = new DataSpaceValueEx(1);
            customs = null;
            editable = false;
        }


        /// <summary>
        /// Full read, equivalent to ReadXml(reader, false).
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        /// <summary>
        /// Reads the layout WriteXml produces. With styleOnly true, link settings, Editable and
        /// Value keep their current values. Mode and Type are always read, and entries in the
        /// arrays are restyled in place rather than recreated.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // The base section comes first in the stream, so it must be consumed before seeking
            // this item's Tag element.
            base.ReadXml(reader, styleOnly);

            XmlUtil.ReadTo(reader, this.Tag);

            // Style is always written empty, but it is still stepped over so the reader reaches
            // Common in order.
            XmlUtil.ReadTo(reader, "Style");

            XmlUtil.ReadTo(reader, "Common");

            if (!styleOnly)
            {
                // Attributes are read from the Common element the reader is positioned on, before
                // any child element is sought.
                LinkType = (Enums.Item.LinkType)XmlUtil.ToInt32(reader.GetAttribute("LinkType"));
                LinkUrl = reader.GetAttribute("LinkUrl");
                LinkTab = XmlUtil.ToBool(reader.GetAttribute("LinkTab"));
                LinkConfirm = XmlUtil.ToBool(reader.GetAttribute("LinkConfirm"));

                XmlUtil.ReadTo(reader, "LinkPanel");
                // An empty LinkPanel element means no panel was written; LinkPanel then keeps
                // whatever value it already had.
                if (!reader.IsEmptyElement)
                {
                    this.LinkPanel = new CyraVexPanel(reader);
                }

                // The name check afterwards covers the reader not stopping on LinkArgs. Both that
                // case and an empty element set LinkArgs to null.
                XmlUtil.ReadTo(reader, "LinkArgs", "Common");
                if (reader.Name == "LinkArgs" && !reader.IsEmptyElement)
                {
                    List<DataSpaceDimension> list = new List<DataSpaceDimension>();
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "LinkArg" && reader.NodeType == XmlNodeType.Element)
                        {
                            // An empty LinkArg stands for a null slot that WriteXml wrote, so
                            // adding null keeps the slot positions the same as before saving.
                            if (!reader.IsEmptyElement)
                                list.Add(new DataSpaceDimension(reader));
                            else
                                list.Add(null);
                            continue;
                        }
                        else if (reader.Name == "LinkArgs" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                    }
                    this.LinkArgs = list.ToArray();
                }
                else
                {
                    this.LinkArgs = null;
                }

                // If LinkTime is missing or empty, the property is left as it was rather than
                // cleared.
                XmlUtil.ReadTo(reader, "LinkTime", "Common");
                if (reader.Name == "LinkTime" && !reader.IsEmptyElement)
                    LinkTime = new DataSpaceDimension(reader);
            }

            XmlUtil.ReadTo(reader, "Data");
            // Mode and Type are part of the style, so they are read even in a style-only pass.
            this.Mode = (Enums.Item.StatusMode)XmlUtil.ToInt32(reader.GetAttribute("Mode"));
            this.Type = (Enums.Item.StatusType)XmlUtil.ToInt32(reader.GetAttribute("Type"));
            if (!styleOnly)
            {
                // This sets the stored flag; the getter still applies the Mode, Type and LinkType
                // conditions after loading.
                this.Editable = XmlUtil.ToBool(reader.GetAttribute("Editable"));
                XmlUtil.ReadTo(reader, "Value");
                if (!reader.IsEmptyElement)
                {
                    this.Value = new DataSpaceValue(reader);
                }
            }

            // If the Cases element is missing or empty, the array becomes null, even in a
            // style-only pass.
            XmlUtil.ReadTo(reader, "Cases");
            if (reader.Name == "Cases" && !reader.IsEmptyElement)
            {
                List<StatusCase> list = new List<StatusCase>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Case" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            StatusCase item = null;
                            // A full read creates a fresh sub-item from the factory for each
                            // non-empty Case element.
                            if (!styleOnly)
                            {
                                item = this.Factory.GetSubItem("StatusCase", this) as StatusCase;
                            }
                            else if (this.Cases != null && list.Count < this.Cases.Length)
                            {
                                item = this.Cases[list.Count];
                            }
                            if (item != null)
                            {
                                item.ReadXml(reader, styleOnly);
                                list.Add(item);
                            }
                            continue;
                        }
                        else
                        {
                            // Keeps an empty Case as a null slot so later entries stay aligned
                            // with their saved positions.
                            list.Add(null);
                            continue;
                        }
                    }
                    else if (reader.Name == "Cases" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
                this.Cases = list.ToArray();
            }
            else
            {
                this.Cases = null;
            }

            // Points use the same rules as Cases: fresh sub-items on a full read, positional reuse
            // on a style-only read, and null for empty elements.
            XmlUtil.ReadTo(reader, "Points");
            if (reader.Name == "Points" && !reader.IsEmptyElement)
            {
                List<StatusPoint> list = new List<StatusPoint>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Point" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            StatusPoint item = null;
                            if (!styleOnly)
                            {
                                item = this.Factory.GetSubItem("StatusPoint", this) as StatusPoint;
                            }
                            else if (this.Points != null && list.Count < this.Points.Length)
                            {
                                item = this.Points[list.Count];
                            }
                            if (item != null)
                            {
                                item.ReadXml(reader, styleOnly);
                                list.Add(item);
                            }
                            continue;
                        }
                        else
                        {
                            list.Add(null);
                            continue;
                        }
                    }
                    else if (reader.Name == "Points" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
                this.Points = list.ToArray();
            }
            else
            {
                this.Points = null;
            }

            // Customs is sought only within this item's own element. It follows the same creation,
            // reuse and null-slot rules as Cases and Points.
            XmlUtil.ReadTo(reader, "Customs", this.Tag);
            if (reader.Name == "Customs" && !reader.IsEmptyElement)
            {
                List<StatusCustom> list = new List<StatusCustom>();
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Custom" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            StatusCustom item = null;
                            if (!styleOnly)
                            {
                                item = this.Factory.GetSubItem("StatusCustom", this) as StatusCustom;
                            }
                            else if (this.Customs != null && list.Count < this.Customs.Length)
                            {
                                item = this.Customs[list.Count];
                            }
                            if (item != null)
                            {
                                item.ReadXml(reader, styleOnly);
                                list.Add(item);
                            }
                        }
                        else
                        {
                            list.Add(null);
                        }
                    }
                    else if (reader.Name == "Customs" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                }
                this.Customs = list.ToArray();
            }
            else
            {
                this.Customs = null;
            }
        }


        /// <summary>
        /// Full write, equivalent to WriteXml(writer, false).
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        /// <summary>
        /// Writes the base section, then one Tag element holding Style, Common and Data in the
        /// order ReadXml seeks them. Each array entry becomes its own element, and null entries are
        /// written as empty elements so they read back as null.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);

            writer.WriteStartElement(this.Tag);

            // Style has no content here but is still written, because ReadXml steps through it to
            // reach Common.
            writer.WriteStartElement("Style");
            writer.WriteEndElement();

            writer.WriteStartElement("Common");
            // Link settings are left out of a style-only write, which matches ReadXml skipping
            // them in that mode; Common is then written empty.
            if (!styleOnly)
            {
                writer.WriteAttributeString("LinkType", XmlUtil.ToString((int)this.LinkType));
                writer.WriteAttributeString("LinkUrl", this.LinkUrl);
                writer.WriteAttributeString("LinkTab", XmlUtil.ToString(this.LinkTab));
                writer.WriteAttributeString("LinkConfirm", XmlUtil.ToString(this.LinkConfirm));
                // The LinkPanel element is written even with no panel, because ReadXml looks for
                // it before LinkArgs.
                writer.WriteStartElement("LinkPanel");
                if (this.LinkPanel != null)
                {
                    this.LinkPanel.WriteXml(writer);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("LinkArgs");
                if (this.LinkArgs != null)
                {
                    foreach (DataSpaceDimension item in this.LinkArgs)
                    {
                        writer.WriteStartElement("LinkArg");
                        if (item != null)
                            item.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                // LinkTime is also always written, empty when unset.
                writer.WriteStartElement("LinkTime");
                if (this.LinkTime != null)
                    LinkTime.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Data");
            writer.WriteAttributeString("Mode", XmlUtil.ToString((int)this.Mode));
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.Type));
            if (!styleOnly)
            {
                // Writes the Editable getter's value, so the stored flag is saved as true only
                // while Mode, Type and LinkType allow editing.
                writer.WriteAttributeString("Editable", XmlUtil.ToString(this.Editable));
                writer.WriteStartElement("Value");
                if (this.Value != null)
                {
                    this.Value.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            // All three arrays are written whatever the current Mode and Type, so entries hidden
            // in the grid are kept in the document.
            writer.WriteStartElement("Cases");
            if (this.Cases != null)
            {
                foreach (StatusCase item in this.Cases)
                {
                    writer.WriteStartElement("Case");
                    if (item != null)
                    {
                        item.WriteXml(writer, styleOnly);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Points");
            if (this.Points != null)
            {
                foreach (StatusPoint item in this.Points)
                {
                    writer.WriteStartElement("Point");
                    if (item != null)
                    {
                        item.WriteXml(writer, styleOnly);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Customs");
            if (this.Customs != null)
            {
                foreach (StatusCustom item in this.Customs)
                {
                    writer.WriteStartElement("Custom");
                    if (item != null)
                    {
                        item.WriteXml(writer, styleOnly);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            // Closes Data, then the final end closes the Tag element.
            writer.WriteEndElement();

            writer.WriteEndElement();
        }


        /// <summary>
        /// Evaluates Value without recording a trace.
        /// </summary>
        public double GetDoubleValue()
        {
            return GetDoubleValue(null);
        }


        /// <summary>
        /// Returns NaN when Value is null, or when the data context gives back anything other than
        /// a double.
        /// </summary>
        public double GetDoubleValue(DataSpaceValueTrace valueTrace)
        {
            Logger.Debug("Data...");
            double value = double.NaN;
            if (this.Value != null)
            {
                object o = DataSpaceOperation.GetValue(this.Context.Data, this.Value, valueTrace, false);
                if (o is double)
                {
                    value = (double)o;
                }
            }
            Logger.Debug("Data completed.");
            return value;
        }


        /// <summary>
        /// Evaluates Value, then overwrites shape and color with those of the first entry that
        /// matches. With no match, including a NaN value, the caller's shape and color are left
        /// unchanged. Only Type Case and Type Point pick anything; Mode is not checked here.
        /// </summary>
        public double GetDoubleValue(DataSpaceValueTrace valueTrace, ref Enums.Item.StatusShape shape, ref Color color)
        {
            double value = GetDoubleValue(valueTrace);
            switch (this.Type)
            {
                case Enums.Item.StatusType.Case:
                    if (this.Cases != null)
                    {
                        foreach (StatusCase e in this.Cases)
                        {
                            if (e == null)
                                continue;
                            // A constant bound that evaluates to NaN is treated as unbounded on
                            // that side. A NaN from a non-constant bound stays NaN, so every
                            // comparison with it fails and that case never matches.
                            double minimum = e.Minimum.GetValue(this.Context.Data);
                            if (double.IsNaN(minimum) && e.Minimum.Type == Enums.Item.ValueType.Constant)
                                minimum = double.MinValue;

                            double maximum = e.Maximum.GetValue(this.Context.Data);
                            if (double.IsNaN(maximum) && e.Maximum.Type == Enums.Item.ValueType.Constant)
                                maximum = double.MaxValue;

                            // Both bounds are inclusive, which is why a shared bound such as 0
                            // goes to the earlier case.
                            if (minimum <= value && value <= maximum)
                            {
                                shape = e.Shape;
                                color = e.Color;
                                break;
                            }
                        }
                    }
                    break;
                case Enums.Item.StatusType.Point:
                    if (this.Points != null)
                    {
                        foreach (StatusPoint pt in this.Points)
                        {
                            if (pt == null)
                                continue;
                            // Both sides are rounded with Math.Round's default to-even rule, so
                            // 0.5 rounds to 0 and matches a point of 0, while 1.5 rounds to 2.
                            if (Math.Round(pt.Value.GetValue(this.Context.Data)) == Math.Round(value))
                            {
                                shape = pt.Shape;
                                color = pt.Color;
                                break;
                            }
                        }
                    }
                    break;
            }
            return value;
        }


        /// <summary>
        /// Custom-mode lookup: evaluates Value and sets image from the first custom whose inclusive
        /// range contains it. Unbounded constant NaN limits follow the same rules as cases. With no
        /// match, image is left unchanged.
        /// </summary>
        public double GetDoubleValue(DataSpaceValueTrace valueTrace, ref Image image)
        {
            double value = GetDoubleValue(valueTrace);

            if (this.Customs != null)
            {
                foreach (StatusCustom c in this.Customs)
                {
                    if (c == null)
                        continue;
                    double minimum = c.Minimum.GetValue(this.Context.Data);
                    if (double.IsNaN(minimum) && c.Minimum.Type == Enums.Item.ValueType.Constant)
                        minimum = double.MinValue;

                    double maximum = c.Maximum.GetValue(this.Context.Data);
                    if (double.IsNaN(maximum) && c.Maximum.Type == Enums.Item.ValueType.Constant)
                        maximum = double.MaxValue;

                    if (minimum <= value && value <= maximum)
                    {
                        // Each custom stores a key into the context's image buffer rather than an
                        // image itself.
                        image = this.Context.ImageBuffer[c.Image];
                        break;
                    }
                }
            }

            return value;
        }


        /// <summary>
        /// True only when Value names a column that the data context resolves to an existing,
        /// writable column. A null Value, a null column, an empty name or an unresolved name all
        /// give false.
        /// </summary>
        internal bool EditableFlag()
        {
            bool canEdit = false;

            if (this.value != null)
            {
                if (this.value.Column != null)
                {
                    if (!string.IsNullOrEmpty(this.value.Column.Name))
                    {
                        CyraVex.DataEngine.ColumnBase columnBase = DataSpaceOperation.GetColumnBase(this.Context.Data, this.value.Column.Name);
                        if (columnBase != null && !columnBase.IsReadOnly)
                        {
                            canEdit = true;
                        }
                    }
                }
            }
            return canEdit;
        }


        /// <summary>
        /// Draws nothing while Value is null. In Default mode it starts from a circle with
        /// Color.Empty, so those are what get drawn when no case or point matches. In Custom mode
        /// the image stays null when no custom matches.
        /// </summary>
        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");
            try
            {
                // Anti-aliasing is set before the mode switch, so it applies to both shape and
                // image drawing.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (this.Value != null)
                {
                    switch (this.Mode)
                    {
                        case Enums.Item.StatusMode.Default:
                            Enums.Item.StatusShape shape = Enums.Item.StatusShape.Circle;
                            Color color = Color.Empty;
                            this.GetDoubleValue(null, ref shape, ref color);
                            GraphicsLibrary.DrawStatus(g, r, shape, color);
                            break;
                        case Enums.Item.StatusMode.Custom:
                            Image image = null;
                            this.GetDoubleValue(null, ref image);
                            GraphicsLibrary.DrawStatus(g, r, image);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in evaluation or drawing is logged as a warning and not passed on,
                // so one faulty item does not stop the caller from drawing the rest.
                Logger.Warning(e);
            }
            Logger.Debug("Drawing completed.");
        }
    }
}
