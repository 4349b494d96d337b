namespace CyraVex.Document.Template.RDLReport
{
  #region QueryParameterCollection class
  /// <summary>
  /// QueryParameterCollection class
  /// </summary>
  public class QueryParameterCollection : System.Collections.Generic.List<QueryParameter>
  {
    /// <summary>
    /// List of QueryParameter items that serialises as a QueryParameters element.
    /// </summary>
    internal const string XmlName = "QueryParameters";
    #region Constructors
    /// <summary>
    /// QueryParameterCollection
    /// </summary>
    public QueryParameterCollection()
    { }

    /// <summary>
    /// QueryParameterCollection
    /// </summary>
    /// <param name="node"></param>
    public QueryParameterCollection(System.Xml.XmlNode node)
      : this()
    {
      // Loading appends to the list, so loading twice duplicates the parameters.
      LoadFromXML(node);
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
        if (child.Name == "QueryParameter")
        {
          this.Add(new QueryParameter(child));
        }
      }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this QueryParameterCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // Nothing is written for an empty list, so an empty collection round-trips as no element at
      // all.
      if (Count == 0)
        return;

      writer.WriteStartElement(XmlName);
      foreach (QueryParameter p in this)
      {
        p.Write(writer, version);
      }
      writer.WriteEndElement();
    }
    #endregion
  }
  #endregion
}
