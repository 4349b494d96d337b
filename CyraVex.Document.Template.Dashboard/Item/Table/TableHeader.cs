/*
 * Holds the style settings for a table header; these are edited in the property grid and stored as
 * one XML element with Font and Alignment children. Properties become read-only while Enabled is
 * false, and Pivot decides whether Height or Width is shown. There is no Id or name, so styleOnly
 * only decides whether ReadXml replaces the alignment object or reads into the existing one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Enums.Web;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using CyraVex.Designer.Controls;

namespace CyraVex.Document.Template.Dashboard.Item.Table {
  [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
  public class TableHeader : DashboardSubItem {
    public const string Tag = "TableHeader";

    private bool enabled;
    private int height;
    private int width;
    private Color backColor;
    private FontInfo font;
    private TableAlignment alignment;

    #region Properties
    [SimpleLocalize("Item.Table.TableHeader.Enabled", "Item.Table.TableHeader.Enabled.Description", "Property.Category.Detail.TableHeader")]
    [SimpleOrder(1)]
    [Browsable(false)]
    public bool Enabled {
      get { return this.enabled; }
      set { this.enabled = value; }
    }

    [SimpleLocalize("Item.Table.TableHeader.Height", "Item.Table.TableHeader.Height.Description", "Property.Category.Detail.TableHeader")]
    [SimpleOrder(2)]
    [TypeConverter(typeof(LengthConverter))]
    [SimpleMethod("Height_Method")]
    public int Height {
      get { return this.height; }
      set { this.height = value; }
    }
    void Height_Method(SimpleAttributes sa) {
      // Height is shown only when the item is not pivoted and Width only when it is, so exactly
      // one of the two is visible.
      sa.IsBrowsable = !this.Item.Pivot;
      sa.IsReadOnly = !this.Enabled;
    }

    [SimpleLocalize("Item.Table.TableHeader.Width", "Item.Table.TableHeader.Width.Description", "Property.Category.Detail.TableHeader")]
    [SimpleOrder(3)]
    [TypeConverter(typeof(LengthConverter))]
    [SimpleMethod("Width_Method")]
    public int Width {
      get { return this.width; }
      set { this.width = value; }
    }
    void Width_Method(SimpleAttributes sa) {
      sa.IsBrowsable = this.Item.Pivot;
      sa.IsReadOnly = !this.Enabled;      
    }

    [SimpleLocalize("Item.Table.TableHeader.BackColor", "Item.Table.TableHeader.BackColor.Description", "Property.Category.Detail.TableHeader")]
    [SimpleOrder(4)]
    [SimpleMethod("BackColor_Method")]
    [System.ComponentModel.Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public Color BackColor {
      get { return this.backColor; }
      set { this.backColor = value; }
    }
    void BackColor_Method(SimpleAttributes sa) {
      sa.IsReadOnly = !this.Enabled;
    }

    [SimpleLocalize("Item.Table.TableHeader.Font", "Item.Table.TableHeader.Font.Description", "Property.Category.Detail.TableHeader")]
    [SimpleOrder(5)]
    [SimpleMethod("Font_Method")]
    public FontInfo Font {
      get { return this.font; }
      set { this.font = value; }
    }
    void Font_Method(SimpleAttributes sa) {
      sa.IsReadOnly = !this.Enabled;
    }

    [SimpleLocalize("Item.Table.TableHeader.Alignment", "Item.Table.TableHeader.Alignment.Description", "Property.Category.Detail.TableHeader")]
    [SimpleOrder(6)]
    [SimpleMethod("Alignment_Method")]
    public TableAlignment Alignment {
      get { return this.alignment; }
      set { this.alignment = value; }
    }
    void Alignment_Method(SimpleAttributes sa) {
      sa.IsReadOnly = !this.Enabled;
    }
    
    [Browsable(false)]
    public new TableItem Item {
      get { return (TableItem) base.Item; }
    }
    #endregion

    public TableHeader(TableItem item) : base(item) {
      this.Enabled = true;
      this.Height = 72;
      this.Width = 125;
      this.BackColor = Color.FromArgb(84, 110, 122);
      this.Font = new FontInfo();
      this.Font.Name = "Ubuntu Medium";
      this.Font.Size = 14;
      this.Font.Color = Color.White;

      // The alignment comes from the item factory, and its horizontal setting is then changed to
      // Center.
      this.Alignment = (TableAlignment) item.Factory.GetSubItem("TableAlignment", item);
      this.Alignment.HorizontalAlign = HorizontalAlign.Center;
      this.Alignment.VerticalAlign = VerticalAlign.Middle;
    }

    #region Serializer
    public override void ReadXml(XmlReader reader) {
      this.ReadXml(reader, false);
    }
    public override void ReadXml(XmlReader reader, bool styleOnly) {
      XmlUtil.ReadTo(reader, Tag);

      // The fallbacks match the constructor values, so a missing attribute leaves the value a new
      // header has.
      this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
      this.Height = XmlUtil.ToInt32(reader.GetAttribute("Height"), 72);
      this.Width = XmlUtil.ToInt32(reader.GetAttribute("Width"), 125);
      this.BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), Color.FromArgb(84, 110, 122));

      XmlUtil.ReadTo(reader, "Font");
      // An empty Font element keeps the current font.
      if (!reader.IsEmptyElement) {        
        this.Font = new FontInfo(reader);
      }

      XmlUtil.ReadTo(reader, "Alignment");
      // A non-empty Alignment element is read; an empty one keeps the current alignment.
      if (!reader.IsEmptyElement) {
        // A full read builds a new alignment object from the factory; a style-only read writes
        // into the existing one.
        if (!styleOnly) {
          this.Alignment = (TableAlignment) this.Item.Factory.GetSubItem("TableAlignment", this.Item);
        }
        this.Alignment.ReadXml(reader);
      }
    }
    public override void WriteXml(XmlWriter writer) {
      this.WriteXml(writer, false);
    }
    public override void WriteXml(XmlWriter writer, bool styleOnly) {
      writer.WriteStartElement(Tag);
      // No Id is written, so styleOnly does not change the output.
      writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
      writer.WriteAttributeString("Height", XmlUtil.ToString(this.Height));
      writer.WriteAttributeString("Width", XmlUtil.ToString(this.Width));
      writer.WriteAttributeString("BackColor", XmlUtil.ToString(this.BackColor));

      writer.WriteStartElement("Font");
      if (this.Font != null) {
        this.Font.WriteXml(writer);
      }
      writer.WriteEndElement();

      // Always written, and left empty when Alignment is null; ReadXml treats an empty element as
      // "keep the current alignment".
      writer.WriteStartElement("Alignment");
      if (this.Alignment != null) {
        this.Alignment.WriteXml(writer);
      }
      writer.WriteEndElement();

      writer.WriteEndElement();
    }
    #endregion
    
    public override string ToString() {
      return String.Empty;
    }
  }
}
