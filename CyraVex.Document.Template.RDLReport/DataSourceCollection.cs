namespace CyraVex.Document.Template.RDLReport
{
  #region DataSourceCollection class
  /// <summary>
  /// DataSourceCollection class
  /// </summary>
  public class DataSourceCollection : System.Collections.Generic.List<DataSource>
  {
    /// <summary>
    /// List of DataSource items that serialises as a DataSources element.
    /// </summary>
    internal const string XmlName = "DataSources";

    #region Constructors
    /// <summary>
    /// DataSourceCollection
    /// </summary>
    public DataSourceCollection()
    { }

    /// <summary>
    /// DataSourceCollection
    /// </summary>
    /// <param name="node"></param>
    public DataSourceCollection(System.Xml.XmlNode node)
      : this()
    {
      // Loading appends to the list, so loading twice duplicates the entries.
      LoadFromXML(node);
    }
    #endregion

    #region GetByName
    /// <summary>
    /// GetByName
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public DataSource GetByName(string name)
    {
      foreach (DataSource ds in this)
        if (string.Compare(ds.Name, name, true) == 0)
          return ds;
      return null;
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this DataSourceCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // The DataSources element is written even when the list is empty.
      writer.WriteStartElement(XmlName);
      foreach (DataSource ds in this)
      {
        ds.Write(writer, version);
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
        if (child.Name == "DataSource")
        {
          this.Add(new DataSource(child));
        }
      }
    }
    #endregion
  }
  #endregion
}
