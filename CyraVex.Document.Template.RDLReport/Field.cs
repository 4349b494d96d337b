namespace CyraVex.Document.Template.RDLReport
{
  #region Field class
  /// <summary>
  /// Field class
  /// </summary>
  public class Field
  {
    /// <summary>
    /// A dataset field; child elements the loader does not recognise are kept and written back by
    /// Write2File.
    /// </summary>
    internal const string XmlName = "Field";
    public const string XmlRCFieldName = "RCFieldName";
    public const string XmlPBIName = "PBIName";
    #region Fields
    // Attributes
    private string name;
    // Elements
    private string dataFieldOrValue;
    private string typeName;
    /// <summary>
    /// Holds unrecognised child elements of the loaded Field under a CustomProperties element
    /// created on demand.
    /// </summary>
    private System.Xml.XmlNode internalXmlNode;
    #endregion

    #region Constructors
    /// <summary>
    /// Field
    /// </summary>
    /// <param name="name"></param>
    /// <param name="dataFieldOrValue"></param>
    public Field(string name, string dataFieldOrValue, System.Xml.XmlNode internalXmlNode)
    {
      this.name = name;
      this.dataFieldOrValue = dataFieldOrValue;
      this.internalXmlNode = internalXmlNode;
    }

    public Field(string name, string dataFieldOrValue)
    {
      this.name = name;
      this.dataFieldOrValue = dataFieldOrValue;
    }

    /// <summary>
    /// Field
    /// </summary>
    /// <param name="node"></param>
    public Field(System.Xml.XmlNode node)
    {
      LoadFromXML(node);
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this Field object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      // Writes only the known elements; the kept extra elements go out only through Write2File.
      writer.WriteStartElement(XmlName);
      writer.WriteAttributeString("Name", this.Name);
      // A field loaded from a Value element is written back as DataField, because both share one
      // member.
      writer.WriteElementString("DataField", this.DataFieldOfValue);
      if (!string.IsNullOrEmpty(this.TypeName))
        writer.WriteElementString("TypeName", this.TypeName);
      writer.WriteEndElement();

    }

    public void Write2File(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteAttributeString("Name", this.Name);
      writer.WriteElementString("DataField", this.DataFieldOfValue);
      if (!string.IsNullOrEmpty(this.TypeName))
        writer.WriteElementString("TypeName", this.TypeName);
      if (this.internalXmlNode != null)
      {
        // Each kept child is copied into the output as raw XML.
        foreach (System.Xml.XmlElement ele in this.internalXmlNode.ChildNodes)
        {
          writer.WriteNode(new System.Xml.XmlNodeReader(ele), false);
        }
      }
      writer.WriteEndElement();
    }

    #endregion

    #region LoadFromXML
    /// <summary>
    /// Loads the properties of this Field instance and subelements from a given XmlNode
    /// </summary>
    /// <param name="node"></param>
    public void LoadFromXML(System.Xml.XmlNode node)
    {
      if (node == null || node.Name != XmlName)
        return;

      // The Name attribute is required; without it this line throws.
      this.name = node.Attributes["Name"].Value;
      foreach (System.Xml.XmlNode child in new System.Collections.Generic.List<System.Xml.XmlNode>(System.Linq.Enumerable.Cast<System.Xml.XmlNode>(node.ChildNodes)))
      {
        if (child.Name == "DataField")
        {
          this.dataFieldOrValue = child.InnerText;
        }
        else if (child.Name == "Value")
        {
          this.dataFieldOrValue = child.InnerText;
        }
        else if (child.Name == "TypeName")
        {
          if (!string.IsNullOrEmpty(child.InnerText))
            this.typeName = child.InnerText;
        }
        else
        {
          // AppendChild moves the child out of the source node, so the loop runs over a copy of
          // node.ChildNodes.
          if (internalXmlNode == null)
          {
            internalXmlNode = node.OwnerDocument.CreateElement("CustomProperties");
          }
          internalXmlNode.AppendChild(child);
        }
      }
    }
    #endregion
    public string Name
    {
      get { return this.name; }
      set { this.name = value; }
    }

    /// <summary>
    /// DataFieldOrValue
    /// </summary>
    public string DataFieldOfValue
    {
      get { return this.dataFieldOrValue; }
      set { this.dataFieldOrValue = value; }
    }

    /// <summary>
    /// TypeName
    /// </summary>
    public string TypeName
    {
      get { return this.typeName; }
      set { this.typeName = value; }
    }

  }
  #endregion
}
