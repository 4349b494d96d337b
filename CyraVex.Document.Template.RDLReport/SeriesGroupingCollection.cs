namespace CyraVex.Document.Template.RDLReport
{
  #region SeriesGroupingCollection class
  /// <summary>
  /// SeriesGroupingCollection class
  /// </summary>
  public class SeriesGroupingCollection : System.Collections.Generic.List<SeriesGrouping>
  {
    /// <summary>
    /// List of SeriesGrouping items that serialises as a SeriesGroupings element.
    /// </summary>
    internal const string XmlName = "SeriesGroupings";
    #region Constructors
    /// <summary>
    /// SeriesGroupingCollection
    /// </summary>
    public SeriesGroupingCollection()
    { }

    /// <summary>
    /// SeriesGroupingCollection
    /// </summary>
    /// <param name="node"></param>
    public SeriesGroupingCollection(System.Xml.XmlNode node)
      : this()
    {
      // Loading appends to the list, so loading twice duplicates the groupings.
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
        // Children with any other name are ignored.
        if (child.Name == "SeriesGrouping")
        {
          this.Add(new SeriesGrouping(child));
        }
      }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this SeriesGroupingCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // Nothing is written for an empty list, so no empty SeriesGroupings element appears.
      if (Count == 0)
        return;

      writer.WriteStartElement(XmlName);
      foreach (SeriesGrouping sg in this)
      {
        sg.Write(writer, version);
      }
      writer.WriteEndElement();
    }
    #endregion
  }
  #endregion
}
