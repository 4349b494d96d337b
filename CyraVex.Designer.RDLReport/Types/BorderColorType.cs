/*
 * Presents the border colors of a report item's Style as one designer property-grid property, with
 * each side a ReportColor edited through ReportColorTypeEditor. All reads and writes go through
 * the wrapped StyleItem, so a change made here changes the item itself. The first write to an item
 * that has no Style gives it one. ToString packs the sides into a single summary string.
 */
using System.ComponentModel;
using System.Drawing.Design;

using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Strict;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.TypeEditors;

namespace CyraVex.Designer.RDLReport.Types
{
  [TypeConverter(typeof(BorderColorConverter))]
  public class BorderColorType
  {
    /// <summary>
    /// Every property and method works through this item's Style; the wrapper stores nothing else.
    /// </summary>
    StyleItem item;

    #region "public rendering property"
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderColor.Bottom", "CyraVex.Designer.RDLReport.Property.Display.BorderColor.Bottom.Description", "Property.Category.Display")]
    [Editor(typeof(ReportColorTypeEditor), typeof(UITypeEditor))]
    public ReportColor Bottom
    {
      // Getters fall back to an empty color when the item has no Style, so the grid can still show
      // a bare item. Setters give such an item a new Style first.
      get { return item.Style != null ? item.Style.BorderColor.Bottom : new ReportColor(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderColor.Bottom = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderColor.Default", "CyraVex.Designer.RDLReport.Property.Display.BorderColor.Default.Description", "Property.Category.Display")]
    [Editor(typeof(ReportColorTypeEditor), typeof(UITypeEditor))]
    public ReportColor Default
    {
      get { return item.Style != null ? item.Style.BorderColor.Default : new ReportColor(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderColor.Default = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderColor.Left", "CyraVex.Designer.RDLReport.Property.Display.BorderColor.Left.Description", "Property.Category.Display")]
    [Editor(typeof(ReportColorTypeEditor), typeof(UITypeEditor))]
    public ReportColor Left
    {
      get { return item.Style != null ? item.Style.BorderColor.Left : new ReportColor(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderColor.Left = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderColor.Right", "CyraVex.Designer.RDLReport.Property.Display.BorderColor.Right.Description", "Property.Category.Display")]
    [Editor(typeof(ReportColorTypeEditor), typeof(UITypeEditor))]
    public ReportColor Right
    {
      get { return item.Style != null ? item.Style.BorderColor.Right : new ReportColor(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderColor.Right = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderColor.Top", "CyraVex.Designer.RDLReport.Property.Display.BorderColor.Top.Description", "Property.Category.Display")]
    [Editor(typeof(ReportColorTypeEditor), typeof(UITypeEditor))]
    public ReportColor Top
    {
      get { return item.Style != null ? item.Style.BorderColor.Top : new ReportColor(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderColor.Top = value; }
    }

    /// <summary>
    /// Read-only and hidden from the grid by both attributes. An item with no Style counts as using
    /// the default, so a bare item is summarized by its empty Default color alone.
    /// </summary>
    [Browsable(false)]
    [SimpleBrowse(false)]
    public bool UseDefault
    {
      get { return item.Style == null || item.Style.BorderColor.UseDefault; }
    }
    #endregion


    /// <summary>
    /// Only stores the item; nothing is read yet, so the item may still have no Style at this
    /// point.
    /// </summary>
    public BorderColorType(StyleItem item)
    {
      this.item = item;
    }

    /// <summary>Returns the color using the location
    /// </summary> 
    public ReportColor GetBorderColor(LocationEnum location)
    {
      // Expects the item to have a Style, since it reads item.Style directly; choosing the side
      // for the location is left to BorderColor.GetBorderColor.
      return item.Style.BorderColor.GetBorderColor(location);
    }

    public override string ToString()
    {
      if (UseDefault)
        return Default.ToString();

      // Otherwise writes five fields in the order Default, Left, Right, Top, Bottom, with an empty
      // color left as an empty field. Bottom takes no trailing separator, so there are always four
      // semicolons. For example, with Default and Bottom empty and Left, Right and Top shown as A,
      // B and C, the text is ";A;B;C;".
      string text = "";

      if (Default.IsEmpty)
        text += ";";
      else
        text += Default.ToString() + ";";

      if (Left.IsEmpty)
        text += ";";
      else
        text += Left.ToString() + ";";
      
      if (Right.IsEmpty)
        text += ";";
      else
        text += Right.ToString() + ";";

      if (Top.IsEmpty)
        text += ";";
      else
        text += Top.ToString() + ";";

      if (Bottom.IsEmpty == false)
        text += Bottom.ToString();
      
      return text;
    }
  }
}
