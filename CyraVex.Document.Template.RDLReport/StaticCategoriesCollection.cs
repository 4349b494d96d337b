namespace CyraVex.Document.Template.RDLReport
{
  #region StaticCategoriesCollection class
  /// <summary>
  /// StaticCategoriesCollection class
  /// </summary>
  public class StaticCategoriesCollection : System.Collections.Generic.List<StaticMember>
  {
    /// <summary>
    /// List of StaticMember items that serialises as a StaticCategories element.
    /// </summary>
    internal const string XmlName = "StaticCategories";
    #region Constructors
    /// <summary>
    /// StaticCategoriesCollection
    /// </summary>
    public StaticCategoriesCollection()
    {}

    /// <summary>
    /// StaticCategoriesCollection
    /// </summary>
    /// <param name="node"></param>
    public StaticCategoriesCollection(System.Xml.XmlNode node)
      : this()
    {
      // Loading appends to the list, so loading twice duplicates the members.
      LoadFromXML(node);
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this StaticCategoriesCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {

      // Nothing is written for an empty list, unlike StaticSeries, which always writes its
      // element.
      if (Count == 0)
        return;

      writer.WriteStartElement(XmlName);
      foreach (StaticMember sm in this)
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
        // Only StaticMember children are taken; other children are ignored.
        if (child.Name == "StaticMember")
        {
          this.Add(new StaticMember(child));
        }
      }
    }
    #endregion
  }
  #endregion
}
