/*
 * Presents the border widths of a report item's Style as Unit values, one for each side plus a
 * default, for display in a designer property grid. All reads and writes go through the wrapped
 * StyleItem, so edits change the item directly. ToString gives a one-line summary of the widths.
 */
using System;
using System.ComponentModel;

using CyraVex.Types.Attribute;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute.Strict;

namespace CyraVex.Designer.RDLReport.Types
{
  [TypeConverter(typeof(SimpleTypeConverter))]
  public class BorderWidthType
  {
    /// <summary>
    /// Source of every value; the getters and setters here act on its Style.
    /// </summary>
    StyleItem item;

    #region "public rendering property"
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Bottom", "CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Bottom.Description", "Property.Category.Display")]
    public Unit Bottom
    {
      // A default Unit stands in for each side when there is no Style. Setters give the item a
      // new Style first.
      get { return item.Style != null ? item.Style.BorderWidth.Bottom : new Unit(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderWidth.Bottom = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Default", "CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Default.Description", "Property.Category.Display")]
    public Unit Default
    {
      get { return item.Style != null ? item.Style.BorderWidth.Default : new Unit(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderWidth.Default = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Left", "CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Left.Description", "Property.Category.Display")]
    public Unit Left
    {
      get { return item.Style != null ? item.Style.BorderWidth.Left : new Unit(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderWidth.Left = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Right", "CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Right.Description", "Property.Category.Display")]
    public Unit Right
    {
      get { return item.Style != null ? item.Style.BorderWidth.Right : new Unit(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderWidth.Right = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Top", "CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Top.Description", "Property.Category.Display")]
    public Unit Top
    {
      get { return item.Style != null ? item.Style.BorderWidth.Top : new Unit(); }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderWidth.Top = value; }
    }

    /// <summary>
    /// Read-only and hidden from the grid. It is true when the item has no Style, which makes
    /// ToString show just the default Unit.
    /// </summary>
    [Browsable(false)]
    [SimpleBrowse(false)]
    public bool UseDefault
    {
      get { return item.Style == null || item.Style.BorderWidth.UseDefault; }
    }
    #endregion


    /// <summary>
    /// Stores the item only; its Style may still be null at this point.
    /// </summary>
    public BorderWidthType(StyleItem item)
    {
      this.item = item;
    }

    /// <summary>Returns the width using the location
    /// </summary> 
    public Unit GetBorderWidth(LocationEnum location)
    {
      // Expects the item to have a Style, as it reads item.Style directly;
      // BorderWidth.GetBorderWidth picks the value for the location.
      return item.Style.BorderWidth.GetBorderWidth(location);
    }

    public override string ToString()
    {
      if (UseDefault)
        return Default.ToString();

      // Every field is written even when a side holds a default Unit, in the order Default, Left,
      // Right, Top, Bottom. The fields are separated by commas, not the semicolons used for
      // colors; with widths D, L, R, T and B the result is "D,L,R,T,B".
      return String.Format("{0},{1},{2},{3},{4}", Default, Left, Right, Top, Bottom);
    }
  }
}
