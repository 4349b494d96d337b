namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region FilterCollection class
  /// <summary>
  /// FilterCollection class
  /// </summary>
  public class FilterCollection : System.Collections.Generic.List<Filter>
  {
    /// <summary>
    /// List of Filter items that serialises as a Filters element.
    /// </summary>
    internal const string XmlName = "Filters";
    #region Constructors
    /// <summary>
    /// FilterCollection
    /// </summary>
    public FilterCollection()
    { }

    /// <summary>
    /// FilterCollection
    /// </summary>
    /// <param name="node"></param>
    public FilterCollection(System.Xml.XmlNode node)
    {
      // Loading appends to the list, so loading twice duplicates the filters.
      LoadFromXML(node);
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this FilterCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // Nothing is written for an empty list, not even an empty Filters element.
      if (Count == 0)
        return;

      // Filters that fail their own value-count check write nothing, so the Filters element can
      // still end up empty.
      writer.WriteStartElement(XmlName);
      foreach (Filter f in this)
      {
        f.Write(writer, version);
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
        if (child.Name == "Filter")
        {
          this.Add(new Filter(child));
        }
      }
    }
    #endregion
  }
  #endregion
}
