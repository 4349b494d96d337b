namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region DataSource class
  /// <summary>
  /// DataSource class
  /// </summary>
  public class DataSource
  {
    /// <summary>
    /// A named data source whose ConnectionProperties is created in both constructors, so callers
    /// can use it before any load.
    /// </summary>
    internal const string XmlName = "DataSource";
    #region Fields
    // Attributes
    private string name;
    // Elements
    private ConnectionProperties connectionProperties;
    #endregion

    #region Constructors
    /// <summary>
    /// DataSource
    /// </summary>
    /// <param name="name"></param>
    public DataSource(string name)
    {
      this.name = name;
      this.ConnectionProperties = new ConnectionProperties();
    }

    /// <summary>
    /// DataSource
    /// </summary>
    /// <param name="node"></param>
    public DataSource(System.Xml.XmlNode node)
    {
      // ConnectionProperties must exist before LoadFromXML, which loads into it in place instead
      // of replacing it.
      this.ConnectionProperties = new ConnectionProperties();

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
      set { this.name = value; }
    }

    /// <summary>
    /// ConnectionProperties
    /// </summary>
    public ConnectionProperties ConnectionProperties
    {
      get { return this.connectionProperties; }
      set { this.connectionProperties = value; }
    }

    /// <summary>
    /// Returns a connection string
    /// </summary>
    public string ConnectionString
    {
      get
      {
        // Only the SQL provider can produce a connection string; any other provider throws.
        if (this.connectionProperties.DataProvider != DataProviderEn.SQL)
          throw new Exception("Unsupported data provider");

        string connectionString = "";
        // An empty or missing ConnectString gives an empty string, and integrated security is then
        // not added either.
        if (!string.IsNullOrEmpty(this.connectionProperties.ConnectString))
        {
          // Trailing semicolons are trimmed so the appended pair is joined by exactly one, e.g.
          // "Data Source=x;" becomes "Data Source=x;Integrated Security=SSPI".
          connectionString = this.connectionProperties.ConnectString.TrimEnd(';');
          if (this.connectionProperties.IntegratedSecurity)
            connectionString += ";Integrated Security=SSPI";
        }


        return connectionString;
      }
    }
    #endregion

    #region LoadFromXML
    /// <summary>
    /// Loads the properties of this DataSource instance and subelements from a given XmlNode
    /// </summary>
    /// <param name="node"></param>
    public void LoadFromXML(System.Xml.XmlNode node)
    {
      if (node == null || node.Name != XmlName)
        return;

      // The Name attribute is required; without it this line throws a NullReferenceException.
      this.name = node.Attributes["Name"].Value;
      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        if (child.Name == "ConnectionProperties")
        {
          this.ConnectionProperties.LoadFromXML(child);
        }
      }
    }

    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this DataSource object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteAttributeString("Name", this.Name);
      this.ConnectionProperties.Write(writer, version);
      writer.WriteEndElement();
    }
    #endregion
  }
  #endregion
}
