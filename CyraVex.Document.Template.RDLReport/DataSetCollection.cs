namespace CyraVex.Document.Template.RDLReport
{
  #region DatasetsCollection class
  /// <summary>
  /// DatasetsCollection class
  /// </summary>
  public class DataSetCollection : System.Collections.Generic.List<DataSet>
  {
    /// <summary>
    /// List of DataSet items that serialises as a DataSets element.
    /// </summary>
    internal const string XmlName = "DataSets";
    #region Constructors
    /// <summary>
    /// DatasetsCollection
    /// </summary>
    public DataSetCollection()
    { }

    /// <summary>
    /// DatasetsCollection
    /// </summary>
    /// <param name="node"></param>
    public DataSetCollection(System.Xml.XmlNode node)
      : this()
    {
      // Loading appends to the list, so loading twice duplicates the datasets.
      LoadFromXML(node);
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this DatasetsCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // The DataSets element is written even when the list is empty.
      writer.WriteStartElement(XmlName);
      foreach (DataSet d in this)
      {
        d.Write(writer, version);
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
        // Children with any other name are ignored.
        if (child.Name == "DataSet")
        {
          this.Add(new DataSet(child));
        }
      }
    }
    #endregion
  }
  #endregion
}
