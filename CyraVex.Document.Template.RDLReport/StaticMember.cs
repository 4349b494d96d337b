namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region StaticMember class
  /// <summary>
  /// StaticMember class. This class is used on structure of series grouping
  /// </summary>
  public class StaticMember
  {
    /// <summary>
    /// A label with an optional id; the id is written in the "cyravex" namespace.
    /// </summary>
    internal const string XmlName = "StaticMember";
    #region Fields
    // Elements
    private string label;
    private string id;
    #endregion

    #region Constructors
    /// <summary>
    /// StaticMember
    /// </summary>
    public StaticMember()
    {}

    /// <summary>
    /// StaticMember
    /// </summary>
    /// <param name="node"></param>
    public StaticMember(System.Xml.XmlNode node)
    {
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Label
    /// </summary>
    public string Label
    {
      get { return this.label; }
      set { this.label = value; }
    }

    /// <summary>
    /// Id
    /// </summary>
    public string Id
    {
      get { return this.id; }
      set { this.id = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this StaticMember object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      // Label is always written, as an empty element when it is null.
      writer.WriteElementString("Label", label);
      if (!string.IsNullOrEmpty(id))
        writer.WriteElementString("Id", "cyravex", id);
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
        // Empty children are skipped, so an empty Label or Id keeps the value it had before.
        if (!string.IsNullOrEmpty(child.InnerText))
        {
          // Matching is by qualified name, so an Id written with a prefix by another writer would
          // not match.
          if (child.Name == "Label")
          {
            Label = child.InnerText;
          }
          else if (child.Name == "Id")
          {
            id = child.InnerText;
          }
        }
      }
    }
    #endregion
  }
  #endregion
}
