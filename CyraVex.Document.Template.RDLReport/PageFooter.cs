/*
 * Models a report page footer with its height, first-page and last-page print flags, contained
 * report items and optional style. It is built either from a height or from an XmlNode. The node
 * constructor first runs the height constructor so that the item collection exists before
 * LoadFromXML fills it. Write emits the elements in the fixed order Height, the two flags, report
 * items, then style.
 */
using System;

using System.Xml;

using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
  public class PageFooter : ReportItem
  {
    #region Constants
    internal const string XmlName = "PageFooter";
    #endregion

    #region Fields
    /// <summary>
    /// Both flags default to true, so a footer prints on every page unless the XML turns it off.
    /// </summary>
    private bool printOnFirstPage = true;
    private bool printOnLastPage = true;

    private ReportItemCollection reportItems;
    #endregion

    #region Properties

    public bool PrintOnFirstPage
    {
      get { return printOnFirstPage; }
      set { printOnFirstPage = value; }
    }

    public bool PrintOnLastPage
    {
      get { return printOnLastPage; }
      set { printOnLastPage = value; }
    }

    public ReportItemCollection ReportItems
    {
      get { return reportItems; }
      set { reportItems = value; }
    }

    #endregion


    #region Constructor

    public PageFooter(Unit height)
    {
      this.Height = height;
      this.ReportItems = new ReportItemCollection();
    }

    public PageFooter(XmlNode node)
      : this(Unit.Empty)
    {
      LoadFromXML(node);
    }

    #endregion


    #region LoadFromXML

    override public void LoadFromXML(XmlNode node)
    {
      if (node == null || node.Name != PageFooter.XmlName)
        return;

      //load the data
      foreach (XmlNode item in node.ChildNodes)
      {
        // Elements that are absent keep their defaults: Unit.Empty height and true flags.
        if (item.Name == "Height")
          Height = Unit.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
        else if (item.Name == "PrintOnFirstPage")
          PrintOnFirstPage = Convert.ToBoolean(item.InnerText);
        else if (item.Name == "PrintOnLastPage")
          PrintOnLastPage = Convert.ToBoolean(item.InnerText);
        else if (item.Name == "ReportItems")
          reportItems.LoadFromXML(item);
        else if (item.Name == CyraVex.Document.Template.RDLReport.Style.XmlName)
          this.Style = new Style(item);
      }
    }
    #endregion


    #region Write
    override public void Write(XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(PageFooter.XmlName);
      writer.WriteElementString("Height", Height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
      // ToString gives True or False, and lowering it yields the true or false spelling that XML
      // booleans use.
      writer.WriteElementString("PrintOnFirstPage", PrintOnFirstPage.ToString().ToLower());
      writer.WriteElementString("PrintOnLastPage", PrintOnLastPage.ToString().ToLower());

      // reportItems is used without a null check, so ReportItems must not be set to null before
      // writing.
      reportItems.Write(writer, version);

      if (this.Style != null)
        this.Style.Write(writer, version);

      writer.WriteEndElement();
    }
    #endregion

  }
}
