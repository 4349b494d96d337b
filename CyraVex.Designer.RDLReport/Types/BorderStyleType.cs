using System;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using CyraVex.Types.Attribute.Strict;
using CyraVex.Designer.RDLReport.TypeConverters;

namespace CyraVex.Designer.RDLReport.Types
{
  /// <summary>
  /// A live view over item.Style.BorderStyle, like the color group, with no copy of its own.
  /// </summary>
  [TypeConverter(typeof(BorderStyleTypeConverter))]
  public class BorderStyleType
  {
    StyleItem item;

    public BorderStyleType(StyleItem item)
    {
      this.item = item;
    }

    /// <summary>Border style for the bottom side
    /// </summary>
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Bottom", "CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Bottom.Description", "Property.Category.Display")]
    public BorderStyleEnum Bottom
    {
      // Each side reports Solid when the item has no Style, the same default named for Default
      // below.
      get { return item.Style != null ? item.Style.BorderStyle.Bottom : BorderStyleEnum.Solid; }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderStyle.Bottom = value; }
    }

    /// <summary>Border style for all sides, except for a side designated by other
    /// individual BorderStyle elements. Additional sides pecified will
    /// overwrite the corresponding parts of this property. The default border style
    /// is Solid
    /// </summary>
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Default", "CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Default.Description", "Property.Category.Display")]
    public BorderStyleEnum Default
    {
      get { return item.Style != null ? item.Style.BorderStyle.Default : BorderStyleEnum.Solid; }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderStyle.Default = value; }
    }

    /// <summary>Border style for the left side
    /// </summary>
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Left", "CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Left.Description", "Property.Category.Display")]
    public BorderStyleEnum Left
    {
      get { return item.Style != null ? item.Style.BorderStyle.Left : BorderStyleEnum.Solid; }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderStyle.Left = value; }
    }

    /// <summary>Border style for the right side
    /// </summary>
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Right", "CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Right.Description", "Property.Category.Display")]
    public BorderStyleEnum Right
    {
      get { return item.Style != null ? item.Style.BorderStyle.Right : BorderStyleEnum.Solid; }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderStyle.Right = value; }
    }

    /// <summary>Border style for the top side
    /// </summary>
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Top", "CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Top.Description", "Property.Category.Display")]
    public BorderStyleEnum Top
    {
      get { return item.Style != null ? item.Style.BorderStyle.Top : BorderStyleEnum.Solid; }
      set { if (item.Style == null) item.Style = new Style(); item.Style.BorderStyle.Top = value; }
    }

    /// <summary>Cascade down of the common default value.
    /// </summary>
    [Browsable(false)]
    [SimpleBrowse(false)]
    public bool UseDefault
    {
      // Reads as true when there is no Style, but setting it needs a Style. Unlike the color and
      // width groups, this flag is writable.
      get { return item.Style == null || item.Style.BorderStyle.UseDefault; }
      set { item.Style.BorderStyle.UseDefault = value; }
    }

    /// <summary>
    /// Return the Border style for the specified location.
    /// </summary>
    public BorderStyleEnum GetBorderStyle(LocationEnum location)
    {
      // Goes to Style directly, so a Style must exist.
      return item.Style.BorderStyle.GetBorderStyle(location);
    }

    public override string ToString()
    {
      if (UseDefault)
        return Default.ToString();

      // Always five enum names in Default, Left, Right, Top, Bottom order. No slot is ever blank,
      // unlike the color summary, which skips empty colors.
      return String.Format("{0};{1};{2};{3};{4}", Default, Left, Right, Top, Bottom);
    }
  }
}
