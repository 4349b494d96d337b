/*
 * Holds the link settings for one table column: an enabled flag, a link type that selects between
 * a panel target with dimension arguments and a URL target with a tab flag, a hover color and a
 * confirm flag. Each private *_Method handler is named in the SimpleMethod attribute of its
 * property and sets IsReadOnly on the SimpleAttributes it receives, based on Enabled, Type and
 * Tab. WriteXml and ReadXml mirror each other. Enabled is always written, while the other
 * attributes and the Panel and Args child elements are written only when styleOnly is false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Table.Design;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Table
{
    [System.ComponentModel.TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class TableColumnLink : Base.DashboardSubItem
    {
        bool enabled;
        Enums.Item.LinkTableType type;
        CyraVexPanel panel;
        string url;
        bool tab;
        Color hover;
        /// <summary>
        /// May hold null entries. Each one is written as an empty Arg element and read back as
        /// null, so positions in the array are kept.
        /// </summary>
        Dashboard.Data.Def.DataSpaceDimension[] args;
        bool confirm;

        public const string Tag = "TableColumnLink";

        [SimpleLocalize("Item.Table.TableColumnLink.Enabled", "Item.Table.TableColumnLink.Enabled.Description"),
        SimpleOrder(1),
        System.ComponentModel.Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Type", "Item.Table.TableColumnLink.Type.Description"),
        SimpleOrder(2), SimpleMethod("Type_Method")]
        public Enums.Item.LinkTableType Type
        {
            get { return type; }
            set { type = value; }
        }
        void Type_Method(Types.Attribute.SimpleAttributes sa)
        {
            // Type can be edited only while the link is enabled.
            sa.IsReadOnly = !this.Enabled;
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Panel", "Item.Table.TableColumnLink.Panel.Description"),
        SimpleOrder(3), SimpleMethod("Panel_Method")]
        public CyraVexPanel Panel
        {
            get { return panel; }
            set { panel = value; }
        }
        void Panel_Method(Types.Attribute.SimpleAttributes sa)
        {
            // Example: with Enabled true and Type Url, this is true, so Panel is locked until Type
            // is switched back to Panel.
            sa.IsReadOnly = !this.Enabled || Type != Enums.Item.LinkTableType.Panel;
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Url", "Item.Table.TableColumnLink.Url.Description"),
        SimpleOrder(4), SimpleMethod("Url_Method")]
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
        void Url_Method(Types.Attribute.SimpleAttributes sa)
        {
            // Url, like Tab below, can be edited only when the link is enabled and Type is Url.
            sa.IsReadOnly = !this.Enabled || Type != Enums.Item.LinkTableType.Url;
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Tab", "Item.Table.TableColumnLink.Tab.Description"),
        SimpleOrder(5), SimpleMethod("Tab_Method")]
        public bool Tab
        {
            get { return tab; }
            set { tab = value; }
        }
        void Tab_Method(Types.Attribute.SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled || Type != Enums.Item.LinkTableType.Url;
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Hover", "Item.Table.TableColumnLink.Hover.Description"),
        SimpleOrder(6), System.ComponentModel.Editor(typeof(CyraVex.Document.Template.Dashboard.Design.ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor)), SimpleMethod("Hover_Method")]
        public Color Hover
        {
            get { return hover; }
            set { hover = value; }
        }
        void Hover_Method(Types.Attribute.SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Args", "Item.Table.TableColumnLink.Args.Description"),
        SimpleOrder(7), System.ComponentModel.TypeConverter(typeof(TableColumnLinkArgsConverter)), System.ComponentModel.Editor(typeof(TableColumnLinkArgsEditor), typeof(System.Drawing.Design.UITypeEditor)), SimpleMethod("Args_Method")]
        public Dashboard.Data.Def.DataSpaceDimension[] Args
        {
            get { return args; }
            set { args = value; }
        }
        void Args_Method(Types.Attribute.SimpleAttributes sa)
        {
            // Args follow the same rule as Panel, because they go with a panel target.
            sa.IsReadOnly = !this.Enabled || Type != Enums.Item.LinkTableType.Panel;
        }
        [SimpleLocalize("Item.Table.TableColumnLink.Confirm", "Item.Table.TableColumnLink.Confirm.Description"),
        SimpleOrder(0x89), SimpleMethod("Confirm_Method")]
        public bool Confirm
        {
            get { return confirm; }
            set { confirm = value; }
        }
        void Confirm_Method(Types.Attribute.SimpleAttributes sa)
        {
            // Unlike the other handlers, this one ignores Enabled. Confirm is locked only when
            // Type is Url and Tab is set.
            sa.IsReadOnly = Type == Enums.Item.LinkTableType.Url && Tab;
        }

        [System.ComponentModel.Browsable(false)]
        public new TableItem Item { get { return (TableItem)base.Item; } }

        public TableColumnLink(TableItem item)
            : base(item)
        {
            // Defaults are disabled, panel type, no panel, no URL, no tab, an empty hover color
            // and no arguments. ReadXml falls back to the same values when attributes are missing.
            Enabled = false;
            Type = Enums.Item.LinkTableType.Panel;
            Panel = null;
            Url = null;
            Tab = false;
            Hover = Color.Empty;
            Confirm = false;
            Args = null;
        }
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // Moves the reader onto the TableColumnLink element so that its attributes can be read
            // before descending into child elements.
            XmlUtil.ReadTo(reader, Tag);

            // Enabled is read even in style-only mode, matching WriteXml, which always writes it.
            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            if (!styleOnly)
            {
                // Type is stored as the integer value of the enum. A missing attribute gives
                // Panel.
                Type = (Enums.Item.LinkTableType)XmlUtil.ToInt32(reader.GetAttribute("Type"), (int)Enums.Item.LinkTableType.Panel);
                Url = reader.GetAttribute("Url");
                Tab = XmlUtil.ToBool(reader.GetAttribute("Tab"), false);
                Hover = XmlUtil.ToColor(reader.GetAttribute("Hover"), Color.Empty);
                Confirm = XmlUtil.ToBool(reader.GetAttribute("Confirm"), false);

                // WriteXml always emits a Panel element, and an empty one means no panel was
                // saved, so no CyraVexPanel is built from it.
                XmlUtil.ReadTo(reader, "Panel");
                if (!reader.IsEmptyElement)
                {
                    Panel = new CyraVexPanel(reader);
                }
                // Stops at whichever of Args or the TableColumnLink name comes first, so a
                // document without Args ends up in the else branch and Args becomes null.
                XmlUtil.ReadTo(reader, new string[] { "Args", Tag });
                if (reader.Name == "Args" && !reader.IsEmptyElement)
                {
                    List<Dashboard.Data.Def.DataSpaceDimension> list = new List<Dashboard.Data.Def.DataSpaceDimension>();
                    // Reads forward until the closing Args tag. Example: <Arg/><Arg>…</Arg> gives
                    // an array of two, with null first and a parsed dimension second.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Arg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement)
                            {
                                list.Add(new Dashboard.Data.Def.DataSpaceDimension(reader));
                            }
                            else
                            {
                                list.Add(null);
                            }
                        }
                        else if (reader.Name == "Args" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                    Args = list.ToArray();
                }
                else
                {
                    Args = null;
                }
            }
        }
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            if (!styleOnly)
            {
                writer.WriteAttributeString("Type", XmlUtil.ToString((int)Type));
                // XmlWriter writes a null Url as an empty attribute, so after a round trip it
                // reads back as an empty string rather than null.
                writer.WriteAttributeString("Url", Url);
                writer.WriteAttributeString("Tab", XmlUtil.ToString(Tab));
                writer.WriteAttributeString("Hover", XmlUtil.ToString(Hover));
                writer.WriteAttributeString("Confirm", XmlUtil.ToString(Confirm));

                // The Panel element is written even when Panel is null, so ReadXml always finds it
                // before Args.
                writer.WriteStartElement("Panel");
                if (Panel != null) Panel.WriteXml(writer);
                writer.WriteEndElement();

                writer.WriteStartElement("Args");
                if (Args != null)
                {
                    foreach (Dashboard.Data.Def.DataSpaceDimension dsdi in Args)
                    {
                        // A null entry still gets an empty Arg element, which keeps the indexes
                        // aligned on reading.
                        writer.WriteStartElement("Arg");
                        if (dsdi != null) dsdi.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Returns an empty string whatever the link settings are.
            return string.Empty;
        }
    }
}
