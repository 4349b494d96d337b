/*
 * Describes the command a dataset runs: the data source name, the command text, the command type,
 * a timeout and an optional parameter list, mapped to and from a Query element. The constructor
 * sets the name, the text and a zero timeout, and LoadFromXML overwrites each value whose child
 * element is present. Write always emits the four scalar elements and adds QueryParameters only
 * when a collection exists.
 */
namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region Query class
  /// <summary>
  /// Query class
  /// </summary>
  public class Query
  {
    internal const string XmlName = "Query";
    #region Fields
    // Elements
    private string dataSourceName;
    private string commandText;
    /// <summary>
    /// The constructor does not set this, so it holds the enum's zero value until it is assigned or
    /// loaded.
    /// </summary>
    private CommandTypeEnum commandType;
    /// <summary>
    /// Stays null until it is assigned or a QueryParameters element is loaded; Write checks for
    /// null before using it.
    /// </summary>
    private QueryParameterCollection queryParameters;
    private int timeout;
    #endregion

    #region Constructors
    /// <summary>
    /// Query
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <param name="commandText"></param>
    public Query(string dataSourceName, string commandText)
    {
      this.Timeout = 0;
      this.dataSourceName = dataSourceName;
      this.commandText = commandText;
    }
    #endregion

    #region Properties
    /// <summary>
    /// DataSourceName
    /// </summary>
    public string DataSourceName
    {
      get { return this.dataSourceName; }
    }

    /// <summary>
    /// CommandText
    /// </summary>
    public string CommandText
    {
      get { return this.commandText; }
    }

    /// <summary>
    /// CommandType
    /// </summary>
    public CommandTypeEnum CommandType
    {
      get { return this.commandType; }
      set { this.commandType = value; }
    }

    /// <summary>
    /// QueryParameters
    /// </summary>
    public QueryParameterCollection QueryParameters
    {
      get { return this.queryParameters; }
      set { this.queryParameters = value; }
    }

    /// <summary>
    /// Timeout
    /// </summary>
    public int Timeout
    {
      get { return this.timeout; }
      set { this.timeout = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this Query object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteElementString("DataSourceName", this.DataSourceName);
      writer.WriteElementString("CommandText", this.CommandText);
      writer.WriteElementString("CommandType", this.CommandType.ToString());
      // A timeout of 0 is written as "0"; the element is never omitted.
      writer.WriteElementString("Timeout", this.Timeout.ToString());
      if (this.QueryParameters != null)
        this.QueryParameters.Write(writer, version);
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
        if (child.Name == "DataSourceName")
        {
          // DataSourceName and CommandText take the text even when it is empty, replacing the
          // constructor values, whereas CommandType and Timeout skip empty elements.
          dataSourceName = child.InnerText;
        }
        else if (child.Name == "CommandText")
        {
          this.commandText = child.InnerText;
        }
        else if (child.Name == "CommandType")
        {
          if (!string.IsNullOrEmpty(child.InnerText))
            this.CommandType = (CommandTypeEnum)Enum.Parse(typeof(CommandTypeEnum), child.InnerText);
        }
        else if (child.Name == "Timeout")
        {
          if (!string.IsNullOrEmpty(child.InnerText))
            this.Timeout = Convert.ToInt32(child.InnerText);
        }
        else if (child.Name == "QueryParameters")
        {
          // A new collection replaces any previous one instead of merging with it; the
          // collection's own load keeps only QueryParameter children.
          this.QueryParameters = new QueryParameterCollection(child);
        }
      }
    }
    #endregion
  }
  #endregion
}
