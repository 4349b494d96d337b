namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region QueryParameter class
  /// <summary>
  /// QueryParameter class
  /// </summary>
  public class QueryParameter
  {
    /// <summary>
    /// A named query parameter whose value is stored as text.
    /// </summary>
    internal const string XmlName = "QueryParameter";
    #region Fields
    // Attributes
    private string name;
    // Elements
    private string value;
    #endregion

    #region Constructors
    /// <summary>
    /// QueryParameter
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_value"></param>
    public QueryParameter(string _name, string _value)
    {
      this.name = _name;
      this.value = _value;
    }

    /// <summary>
    /// QueryParameter
    /// </summary>
    /// <param name="node"></param>
    public QueryParameter(System.Xml.XmlNode node)
    {
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Name
    /// </summary>
    public string Name
    {
      get { return this.name; }
    }

    /// <summary>
    /// Value
    /// </summary>
    public string Value
    {
      get { return this.value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this QueryParameter object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteAttributeString("Name", name);
      // A null value still produces an empty Value element.
      writer.WriteElementString("Value", value);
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

      // The Name attribute is required; without it this line throws.
      name = node.Attributes["Name"].Value;
      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        if (child.Name == "Value")
        {
          // When there are several Value elements the last one wins; with none the value stays
          // null.
          value = child.InnerText;
        }
      }
    }
    #endregion
  }
  #endregion
}
