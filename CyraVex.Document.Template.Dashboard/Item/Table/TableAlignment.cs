/*
 * Holds the horizontal and vertical alignment and a wrap flag for table cells; these are edited in
 * the property grid and stored as one XML element. The constructor and ReadXml use the same
 * defaults (Left, Middle and no wrap), so a missing attribute reads back as the value a new
 * instance has. ToString joins the localized names of both alignments with a comma.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Enums.Web;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Item.Base;

namespace CyraVex.Document.Template.Dashboard.Item.Table {  
  public class TableAlignment : DashboardSubItem {
    public const string Tag = "TableAlignment";
    
    private HorizontalAlign horizontalAlign;
    private VerticalAlign verticalAlign;
    private bool wrap;

    #region Properties
    [SimpleLocalize("Item.Table.TableAlignment.HorizontalAlign", "Item.Table.TableAlignment.HorizontalAlign.Description")]
    [SimpleOrder(1)]
    public HorizontalAlign HorizontalAlign {
      get { return this.horizontalAlign; }
      set { this.horizontalAlign = value; }
    }

    [SimpleLocalize("Item.Table.TableAlignment.TextVerticalAlign", "Item.Table.TableAlignment.TextVerticalAlign.Description")]
    [SimpleOrder(2)]
    public VerticalAlign VerticalAlign {
      get { return this.verticalAlign; }
      set { this.verticalAlign = value; }
    }

    [SimpleLocalize("Item.Table.TableAlignment.Wrap", "Item.Table.TableAlignment.Wrap.Description")]
    [SimpleOrder(3)]
    [SimpleMethod("Wrap_Method")]
    public bool Wrap {
      get { return this.wrap; }
      set { this.wrap = value; }
    }
    /// <summary>
    /// Named by SimpleMethod on Wrap. It shows Wrap only when the column that owns this alignment
    /// has the String type. If no column's Alignment is this instance, the passed attributes stay
    /// as they are.
    /// </summary>
    void Wrap_Method(SimpleAttributes sa) {
      if (this.Item.Columns != null) {
        foreach (TableColumn c in this.Item.Columns) {
          if (c.Alignment == this) {
            sa.IsBrowsable = c.Type == Enums.Item.TableColumnType.String;
            return;
          }
        }
      }
    }

    [Browsable(false)]
    public new TableItem Item {
      get { return (TableItem) base.Item; }
    }
    #endregion

    public TableAlignment(TableItem item) : base(item) {
      this.HorizontalAlign = HorizontalAlign.Left;
      this.VerticalAlign = VerticalAlign.Middle;
      this.Wrap = false;
    }

    #region Serializer
    public override void ReadXml(XmlReader reader) {
      this.ReadXml(reader, false);
    }
    /// <summary>
    /// styleOnly is ignored; both overloads read the same attributes.
    /// </summary>
    public override void ReadXml(XmlReader reader, bool styleOnly) {
      XmlUtil.ReadTo(reader, Tag);

      this.HorizontalAlign = (HorizontalAlign) XmlUtil.ToInt32(reader.GetAttribute("HorizontalAlign"), (int) HorizontalAlign.Left);
      this.VerticalAlign = (VerticalAlign) XmlUtil.ToInt32(reader.GetAttribute("VerticalAlign"), (int) VerticalAlign.Middle);
      this.Wrap = XmlUtil.ToBool(reader.GetAttribute("Wrap"), false);
    }
    public override void WriteXml(XmlWriter writer) {
      WriteXml(writer, false);
    }
    public override void WriteXml(XmlWriter writer, bool styleOnly) {
      writer.WriteStartElement(Tag);
      // The enums are written as their integer values, which matches the ToInt32 reads in ReadXml.
      writer.WriteAttributeString("HorizontalAlign", XmlUtil.ToString((int) this.HorizontalAlign));
      writer.WriteAttributeString("VerticalAlign", XmlUtil.ToString((int) this.VerticalAlign));
      writer.WriteAttributeString("Wrap", XmlUtil.ToString(this.Wrap));
      writer.WriteEndElement();
    }
    #endregion

    /// <summary>
    /// The resource keys are built from the enum member names, so renaming a member changes which
    /// text is looked up.
    /// </summary>
    public override string ToString() {
      return Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums.Web.HorizontalAlign." + this.HorizontalAlign.ToString()) + ", " + Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums.Web.VerticalAlign." + this.VerticalAlign.ToString());
    }
  }
}
