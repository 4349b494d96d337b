namespace CyraVex.Document.Template.RDLReport
{
  using sysGenColl = System.Collections.Generic;

  #region StaticSeries class
  /// <summary>
  /// StaticSeries class
  /// </summary>
  public class StaticSeries
  {
    /// <summary>
    /// A StaticSeries element that wraps StaticMember children directly, with no collection element
    /// around them.
    /// </summary>
    internal const string XmlName = "StaticSeries";
    #region Fields
    // Elements
    private sysGenColl.List<StaticMember> staticMemberCollection;
    #endregion

    #region Constructors
    /// <summary>
    /// StaticSeries
    /// </summary>
    public StaticSeries()
    {
      // The list must exist before LoadFromXML, which adds to it.
      this.staticMemberCollection = new sysGenColl.List<StaticMember>();
    }

    /// <summary>
    /// StaticSeries
    /// </summary>
    /// <param name="node"></param>
    public StaticSeries(System.Xml.XmlNode node)
      : this()
    {
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// StaticMemberCollecion
    /// </summary>
    public sysGenColl.List<StaticMember> StaticMemberCollecion
    {
      get { return this.staticMemberCollection; }
      // Setting null makes Write throw when it iterates the list.
      set { this.staticMemberCollection = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this StaticSeries object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // The element is written even when there are no members, unlike StaticCategoriesCollection.
      writer.WriteStartElement(XmlName);
      foreach (StaticMember sm in this.staticMemberCollection)
      {
        sm.Write(writer, version);
      }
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
        if (child.Name == "StaticMember")
        {
          // Loading appends, so loading twice duplicates the members.
          this.staticMemberCollection.Add(new StaticMember(child));
        }
      }
    }
    #endregion
  }
  #endregion
}
