/*
 * Models the Page element of a report definition: page and interactive sizes, margins, column
 * layout, and an optional header, footer and style. The defaults describe an A4 portrait sheet in
 * centimetres with 1 cm margins and a single column. LoadFromXML overwrites only the properties
 * whose child elements are present and leaves the rest at their current values. Write always emits
 * every size, margin and column element, and adds header, footer and style only when they are set.
 * The written order is fixed: header, footer, sizes, margins, columns, style.
 */
using System;

using System.Xml;

using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
  public class Page
  {
    #region Constants
    internal const string XmlName = "Page";

    /// <summary>
    /// Height and width in centimetres, used with the Cm unit type in the field initialisers below.
    /// </summary>
    internal const float DefaultPageHeight = 29.7f;
    internal const float DefaultPageWidth = 21.0f;
    internal const float DefaultMargin = 1;
    #endregion

    #region Fields
    private PageHeader pageHeader;
    private PageFooter pageFooter;

    private Unit pageHeight = new Unit(DefaultPageHeight, Unit.UnitType.Cm);
    private Unit pageWidth = new Unit(DefaultPageWidth, Unit.UnitType.Cm);

    /// <summary>
    /// Zero inches unless loaded, and written out as zero when never set.
    /// </summary>
    private Unit interactiveHeight = new Unit(0f, Unit.UnitType.Inch);
    private Unit interactiveWidth = new Unit(0f, Unit.UnitType.Inch);

    private Unit leftMargin = new Unit(DefaultMargin, Unit.UnitType.Cm);
    private Unit rightMargin = new Unit(DefaultMargin, Unit.UnitType.Cm);
    private Unit topMargin = new Unit(DefaultMargin, Unit.UnitType.Cm);
    private Unit bottomMargin = new Unit(DefaultMargin, Unit.UnitType.Cm);

    private int columns = 1;
    /// <summary>
    /// Built without an explicit unit type, unlike the other size fields.
    /// </summary>
    private Unit columnSpacing = new Unit(1f);

    private Style style;
    #endregion


    #region Properties

    public PageHeader PageHeader
    {
      get { return pageHeader; }
      set { pageHeader = value; }
    }

    public PageFooter PageFooter
    {
      get { return pageFooter; }
      set { pageFooter = value; }
    }

    public Unit PageHeight
    {
      get { return pageHeight; }
      set { pageHeight = value; }
    }

    public Unit PageWidth
    {
      get { return pageWidth; }
      set { pageWidth = value; }
    }

    public Unit InteractiveHeight
    {
      get { return interactiveHeight; }
      set { interactiveHeight = value; }
    }

    public Unit InteractiveWidth
    {
      get { return interactiveWidth; }
      set { interactiveWidth = value; }
    }

    public Unit LeftMargin
    {
      get { return leftMargin; }
      set { leftMargin = value; }
    }

    public Unit RightMargin
    {
      get { return rightMargin; }
      set { rightMargin = value; }
    }

    public Unit TopMargin
    {
      get { return topMargin; }
      set { topMargin = value; }
    }

    public Unit BottomMargin
    {
      get { return bottomMargin; }
      set { bottomMargin = value; }
    }

    public int Columns
    {
      get 
      {
        return columns; 
      }
      // Values outside 1 to 1000 are ignored without error: setting 0 or 1001 keeps the previous
      // count, while 3 is stored.
      set 
      {
        if(value >= 1 && value <= 1000)
          columns = value;
      }
    }

    public Unit ColumnSpacing
    {
      get { return columnSpacing; }
      set { columnSpacing = value; }
    }

    public Style Style
    {
      get { return style; }
      set { style = value; }
    }

    #endregion


    #region LoadFromXML

    public void LoadFromXML(XmlNode node)
    {
      // A null node or a node with another element name returns early, so the page keeps its
      // defaults.
      if (node == null || node.Name != Page.XmlName)
        return;

      //load the data
      foreach (XmlNode item in node.ChildNodes)
      {
        // The header and footer are replaced by new objects built from their elements, so a
        // repeated element overrides the earlier one.
        if (item.Name == PageHeader.XmlName)
          this.PageHeader = new PageHeader(item);
        else if (item.Name == PageFooter.XmlName)
          this.PageFooter = new PageFooter(item);
        else if (item.Name == "PageHeight")
          PageHeight = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "PageWidth")
          PageWidth = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "InteractiveHeight")
          InteractiveHeight = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "InteractiveWidth")
          InteractiveWidth = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "LeftMargin")
          LeftMargin = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "RightMargin")
          RightMargin = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "TopMargin")
          TopMargin = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "BottomMargin")
          BottomMargin = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "Columns")
        {
          // Empty text is skipped. Non-numeric text makes Convert.ToInt32 throw a FormatException,
          // and a number outside 1 to 1000 is discarded by the setter.
          if(!String.IsNullOrEmpty(item.InnerText))
            Columns = Convert.ToInt32(item.InnerText);
        }
        else if (item.Name == "ColumnSpacing")
          ColumnSpacing = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == CyraVex.Document.Template.RDLReport.Style.XmlName)
          this.Style = new Style(item);
      }
    }

    #endregion


    #region Write

    public void Write(XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(Page.XmlName);

      // The header and footer are optional and are written only when set, ahead of the size
      // elements.
      if (this.PageHeader != null)
        this.PageHeader.Write(writer, version);
      if (this.PageFooter != null)
        this.PageFooter.Write(writer, version);

      // Each size is written with ToStringType and the invariant culture, so LoadFromXML can parse
      // it back in the same form.
      writer.WriteElementString("PageHeight", PageHeight.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteElementString("PageWidth", PageWidth.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteElementString("InteractiveHeight", InteractiveHeight.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteElementString("InteractiveWidth", InteractiveWidth.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

      writer.WriteElementString("LeftMargin", LeftMargin.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteElementString("RightMargin", RightMargin.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteElementString("TopMargin", TopMargin.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteElementString("BottomMargin", BottomMargin.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

      // Always written, even when it holds the default of 1.
      writer.WriteElementString("Columns", Columns.ToString());
      writer.WriteElementString("ColumnSpacing", ColumnSpacing.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

      if (this.Style != null)
        this.Style.Write(writer, version);

      writer.WriteEndElement();
    }
    #endregion

  }
}
