namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region Title class
  /// <summary>
  /// Title class
  /// </summary>
  public class Title
  {
    /// <summary>
    /// A chart title holding an optional caption, an optional Style and a position.
    /// </summary>
    internal const string XmlName = "Title";
    #region Fields
    // Elements
    private string caption;
    /// <summary>
    /// Stays null until it is assigned or loaded, and Write leaves it out when null.
    /// </summary>
    private Style style;
    private TitlePositionEnum position;
    #endregion

    #region Constructors
    /// <summary>
    /// Title
    /// </summary>
    public Title()
    {}

    /// <summary>
    /// Title
    /// </summary>
    /// <param name="node"></param>
    public Title(System.Xml.XmlNode node) : this()
    {
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Caption
    /// </summary>
    public string Caption
    {
      get { return this.caption; }
      set { this.caption = value; }
    }

    /// <summary>
    /// Style
    /// </summary>
    public Style Style
    {
      get { return this.style; }
      set { this.style = value; }
    }

    /// <summary>
    /// Position
    /// </summary>
    public TitlePositionEnum Position
    {
      get { return this.position; }
      set { this.position = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// For this method, we would wish to call Write of Style class direct, like Style.Write(writer, RDLReportHelper.Version.Version2008);
    /// But there is a risk, if Style.XMLName is changed, then this method will not be effected, using this.Style.Write, it will always
    /// write the object of Style class
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      // An empty caption is left out entirely instead of being written as an empty element.
      if (!string.IsNullOrEmpty(this.Caption))
        writer.WriteElementString("Caption", this.Caption);
      if (Style != null)
        this.Style.Write(writer, version);
      // Position is always written, as the enum's default name when never set.
      writer.WriteElementString("Position", Position.ToString());
      writer.WriteEndElement();
    }
    #endregion

    #region LoadFromXML
    /// <summary>
    /// LoadFromXML
    /// </summary>
    /// <param name="node"></param>
    public void LoadFromXML(System.Xml.XmlNode node)
    {
      if (node == null || node.Name != XmlName)
        return;

      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        // Elements with no text are skipped, so a Style whose children hold only attributes is
        // skipped as well.
        if (!string.IsNullOrEmpty(child.InnerText))
        {
          if (child.Name == "Caption")
          {
            Caption = child.InnerText;
          }
          else if (child.Name == "Style")
          {
            // A later Style element replaces the earlier one.
            Style = new Style(child);
          }
          else if (child.Name == "Position")
          {
            Position = (TitlePositionEnum)Enum.Parse(typeof(TitlePositionEnum), child.InnerText);
          }
        }
      }
    }
    #endregion
  }
  #endregion
}
