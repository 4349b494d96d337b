/*
 * Holds the style and caption settings for a table footer; these are edited in the property grid
 * and stored as one XML element with Font and Alignment children. Name is not kept in this object:
 * it lives in the item's globalization table under Id, a new GUID for each instance that the XML
 * carries. Most properties become read-only while Enabled is false, and Pivot decides whether
 * Height or Width is shown. With styleOnly, reading keeps the current Id and alignment object, and
 * writing leaves out the Id.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Attribute;
using CyraVex.Types.Format;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Enums.Web;
using CyraVex.Designer.Controls;

namespace CyraVex.Document.Template.Dashboard.Item.Table {
  [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
  public class TableFooter : DashboardSubItem {
    public const string Tag = "TableFooter";
    
    private bool enabled;
    private string format;
    private int height;
    private int width;
    private Color backColor;
    private FontInfo font;
    private TableAlignment alignment;
    /// <summary>
    /// Key for this footer's localized name. It is a new GUID at construction and is replaced by
    /// the XML Id unless the read is style-only.
    /// </summary>
    private string Id;

    #region Properties
    [SimpleLocalize("Item.Table.TableFooter.Enabled", "Item.Table.TableFooter.Enabled.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(1)]
    [Browsable(false)]
    public bool Enabled {
      get { return this.enabled; }
      set { this.enabled = value; }
    }

    [SimpleLocalize("Item.Table.TableFooter.Name", "Item.Table.TableFooter.Name.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(2)]
    public string Name {
      get {
        // Reads and writes both go through Item.Globalization under Id, so footers that share an
        // Id share one name.
        return this.Item.Globalization.GetString(this.Id, "Globalization.Table.Column.Name");
      }
      set {
        this.Item.Globalization.SetString(this.Id, "Globalization.Table.Column.Name", value);
      }
    }

    [SimpleLocalize("Item.Table.TableFooter.Format", "Item.Table.TableFooter.Format.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(3)]
    [SimpleMethod("Format_Method")]
    public string Format {
      get { return this.format; }
      set { this.format = value; }
    }
    void Format_Method(SimpleAttributes sa) {
      sa.IsReadOnly = !this.Enabled;
    }

    [SimpleLocalize("Item.Table.TableFooter.Height", "Item.Table.TableFooter.Height.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(4)]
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

    [SimpleLocalize("Item.Table.TableFooter.Width", "Item.Table.TableFooter.Width.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(5)]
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

    [SimpleLocalize("Item.Table.TableFooter.BackColor", "Item.Table.TableFooter.BackColor.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(6)]
    [SimpleMethod("BackColor_Method")]
    [System.ComponentModel.Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public Color BackColor {
      get { return this.backColor; }
      set { this.backColor = value; }
    }
    void BackColor_Method(SimpleAttributes sa) {
      sa.IsReadOnly = !this.Enabled;
    }

    [SimpleLocalize("Item.Table.TableFooter.Font", "Item.Table.TableFooter.Font.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(7)]
    [SimpleMethod("Font_Method")]
    public FontInfo Font {
      get { return this.font; }
      set { this.font = value; }
    }
    void Font_Method(SimpleAttributes sa) {
      sa.IsReadOnly = !this.Enabled;
    }

    [SimpleLocalize("Item.Table.TableFooter.Alignment", "Item.Table.TableFooter.Alignment.Description", "Property.Category.Detail.TableFooter")]
    [SimpleOrder(8)]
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

    /// <summary>
    /// A new footer starts disabled, with the default number format, a size of 25 by 125, a fixed
    /// back color and right, middle alignment.
    /// </summary>
    public TableFooter(TableItem item) : base(item) {
      this.Id = Guid.NewGuid().ToString();
      this.Enabled = false;
      this.Format = DefaultFormat.GetDefaultNumberFormat();
      this.Height = 25;
      this.Width = 125;
      this.BackColor = Color.FromArgb(236, 239, 241);
      this.Font = new FontInfo();

      // The alignment comes from the item factory, and its horizontal setting is then changed to
      // Right.
      this.Alignment = (TableAlignment) item.Factory.GetSubItem("TableAlignment", item);
      this.Alignment.HorizontalAlign = HorizontalAlign.Right;
      this.Alignment.VerticalAlign = VerticalAlign.Middle;
    }
    
    #region Serializer
    public override void ReadXml(XmlReader reader) {
      this.ReadXml(reader, false);
    }
    public override void ReadXml(XmlReader reader, bool styleOnly) {
      XmlUtil.ReadTo(reader, Tag);

      if (!styleOnly) {
        // A missing Id attribute keeps the GUID made in the constructor.
        this.Id = reader.GetAttribute("Id") ?? this.Id;
      }

      // A missing Enabled attribute reads as true, while a new footer starts disabled; the other
      // fallbacks match the constructor.
      this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
      // A missing Format attribute gives null, not the default number format.
      this.Format = reader.GetAttribute("Format");
      this.Height = XmlUtil.ToInt32(reader.GetAttribute("Height"), 25);
      this.Width = XmlUtil.ToInt32(reader.GetAttribute("Width"), 125);
      this.BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), Color.FromArgb(236, 239, 241));

      XmlUtil.ReadTo(reader, "Font");
      // An empty Font element keeps the current font.
      if (!reader.IsEmptyElement) {        
        this.Font = new FontInfo(reader);
      }

      XmlUtil.ReadTo(reader, "Alignment", Tag);
      // Alignment is read only when the reader stops on a non-empty Alignment element; otherwise
      // the current alignment is kept.
      if (reader.Name == "Alignment" && !reader.IsEmptyElement) {
        // A full read builds a new alignment object; a style-only read writes into the existing
        // one and keeps its identity.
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
      if (!styleOnly) {
        writer.WriteAttributeString("Id", this.Id);
      }
      writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
      writer.WriteAttributeString("Format", this.Format);
      writer.WriteAttributeString("Height", XmlUtil.ToString(this.Height));
      writer.WriteAttributeString("Width", XmlUtil.ToString(this.Width));
      writer.WriteAttributeString("BackColor", XmlUtil.ToString(this.BackColor));

      // Font and Alignment elements are always written, and left empty when the value is null;
      // ReadXml treats an empty element as "keep the current value".
      writer.WriteStartElement("Font");
      if (this.Font != null) {
        this.Font.WriteXml(writer);
      }
      writer.WriteEndElement();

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
