/*
 * Groups the border color, style and width of one StyleItem into a single expandable property
 * object. Each part is its own type built from the same StyleItem, and each has its own editor or
 * converter.
 */
using System.ComponentModel;
using System.Drawing.Design;

using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.TypeEditors;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;

namespace CyraVex.Designer.RDLReport.Types
{
  [TypeConverter(typeof (SimpleTypeConverter))]
  public class Border
  {
    /// <summary>
    /// Each part is created once in the constructor; the setters can replace it with an object tied
    /// to another item.
    /// </summary>
    private BorderColorType borderColor;
    private BorderStyleType borderStyle;
    private BorderWidthType borderWidth;

    [Editor(typeof (BorderColorTypeEditor), typeof (UITypeEditor))]
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderColor",
      "CyraVex.Designer.RDLReport.Property.Display.BorderColor.Description")]
    public BorderColorType BorderColor
    {
      get { return borderColor; }
      set { borderColor = value; }
    }

    [Editor(typeof (BorderStyleTypeEditor), typeof (UITypeEditor))]
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderStyle",
      "CyraVex.Designer.RDLReport.Property.Display.BorderStyle.Description")]
    public BorderStyleType BorderStyle
    {
      get { return borderStyle; }
      set { borderStyle = value; }
    }

    [TypeConverter(typeof (BorderWidthTypeConverter))]
    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.BorderWidth",
      "CyraVex.Designer.RDLReport.Property.Display.BorderWidth.Description")]
    public BorderWidthType BorderWidth
    {
      get { return borderWidth; }
      set { borderWidth = value; }
    }

    /// <summary>
    /// All three parts share the same StyleItem, so changes made through any of them land on that
    /// one item.
    /// </summary>
    public Border(StyleItem item)
    {
      borderColor = new BorderColorType(item);
      borderStyle = new BorderStyleType(item);
      borderWidth = new BorderWidthType(item);
    }

    /// <summary>
    /// An empty string means any display that relies on ToString shows no summary text for the
    /// group.
    /// </summary>
    public override string ToString()
    {
      return "";
    }
  }
}
