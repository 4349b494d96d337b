namespace CyraVex.Document.Template.RDLReport
{
  #region FieldCollection class
  /// <summary>
  /// FieldCollection class
  /// </summary>
  public class FieldCollection : System.Collections.Generic.List<Field>
  {
    /// <summary>
    /// List of Field items that serialises as a Fields element, written even when it is empty.
    /// </summary>
    internal const string XmlName = "Fields";
    #region Methods
    #region Write
    /// <summary>
    /// Writes the XML representation of this FieldCollection object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      foreach (Field f in this)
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
      // Loading appends to the list, so loading twice duplicates the fields.
      if (node == null || node.Name != XmlName)
        return;

      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        if (child.Name == "Field")
        {
          this.Add(new Field(child));
        }
      }
    }
    #endregion
    #endregion
  }
  #endregion
}
