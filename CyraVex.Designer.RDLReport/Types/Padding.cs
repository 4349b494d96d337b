/*
 * Exposes the four padding strings of a report item's Style as grid properties, passing every read
 * and write straight to item.Style, and summarizes them on one line.
 */
using System.ComponentModel;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;

namespace CyraVex.Designer.RDLReport.Types
{
  [TypeConverter(typeof(SimpleTypeConverter))]
  public class Padding
  {
    /// <summary>
    /// Needs a Style before any property or ToString is used, since none of them create one.
    /// </summary>
    StyleItem item;

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.Padding.Bottom", "CyraVex.Designer.RDLReport.Property.Display.Padding.Bottom.Description", "Property.Category.Display")]
    public string Bottom
    {
      get { return item.Style.PaddingBottom; }
      set { item.Style.PaddingBottom = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.Padding.Left", "CyraVex.Designer.RDLReport.Property.Display.Padding.Left.Description", "Property.Category.Display")]
    public string Left
    {
      get { return item.Style.PaddingLeft; }
      set { item.Style.PaddingLeft = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.Padding.Right", "CyraVex.Designer.RDLReport.Property.Display.Padding.Right.Description", "Property.Category.Display")]
    public string Right
    {
      get { return item.Style.PaddingRight; }
      set { item.Style.PaddingRight = value; }
    }

    [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.Padding.Top", "CyraVex.Designer.RDLReport.Property.Display.Padding.Top.Description", "Property.Category.Display")]
    public string Top
    {
      get { return item.Style.PaddingTop; }
      set { item.Style.PaddingTop = value; }
    }

    public Padding(StyleItem item)
    {
      this.item = item;
    }

    public override string ToString()
    {
      // The summary order is Left, Top, Right, Bottom, not the order in which the properties are
      // declared; paddings L, T, R and B give "L;T;R;B".
      return Left.ToString() + ";" + Top.ToString() + ";" + Right.ToString() + ";" + Bottom.ToString();
    }
  }
}
