/*
 * Exposes the font family, size, style and weight of a report item's Style as strings for a
 * designer property grid. Each property reads and writes item.Style directly, and ToString
 * summarizes the font as its style and family.
 */
using System.ComponentModel;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;
using CyraVex.Designer.RDLReport.TypeConverters;

namespace CyraVex.Designer.RDLReport.Types
{
  [TypeConverter(typeof(SimpleTypeConverter))]
  public class FontType
  {
    /// <summary>
    /// Every property and ToString dereference this item's Style, so the item needs a Style before
    /// any of them is used.
    /// </summary>
    StyleItem item;

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.FontFamily", "CyraVex.Designer.RDLReport.Property.Display.FontFamily.Description", "Property.Category.Display")]
    [TypeConverter(typeof(FontFamiliesConverter))]
    public string FontFamily
    {
      get { return item.Style.FontFamily; }
      set { item.Style.FontFamily = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.FontSize", "CyraVex.Designer.RDLReport.Property.Display.FontSize.Description", "Property.Category.Display")]
    public string FontSize
    {
      get { return item.Style.FontSize; }
      set { item.Style.FontSize = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.FontStyle", "CyraVex.Designer.RDLReport.Property.Display.FontStyle.Description", "Property.Category.Display")]
    public string FontStyle
    {
      get { return item.Style.FontStyle; }
      set { item.Style.FontStyle = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.FontWeight", "CyraVex.Designer.RDLReport.Property.Display.FontWeight.Description", "Property.Category.Display")]
    public string FontWeight
    {
      get { return item.Style.FontWeight; }
      set { item.Style.FontWeight = value; }
    }

    public FontType(StyleItem item)
    {
      this.item = item;
    }

    public override string ToString()
    {
      // Gives the style, then the family, separated by a semicolon; for example "Italic;Arial"
      // when those are the stored strings.
      return item.Style.FontStyle.ToString() + ";" + item.Style.FontFamily;
    }
  }
}
