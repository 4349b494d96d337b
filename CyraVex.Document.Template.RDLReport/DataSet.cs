/*
 * Models one dataset: a name, a field list and a query, plus four lookup dictionaries keyed by
 * name, text and type that callers fill and read. Both constructors create every collection and
 * the Query first, so LoadFromXML and Write can use them without null checks. The node constructor
 * passes nulls and then lets LoadFromXML fill the name, the Fields and the Query in place. Write
 * emits only the Name attribute, the Fields and the Query; Text and the dictionaries are not
 * serialized and start empty after a load.
 */
namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region DataSet class
  /// <summary>
  /// Datasets class
  /// </summary>
  public class DataSet
  {
    internal const string XmlName = "DataSet";
    #region Fields
    // Attributes
    private string name;
    private string text;
    // Elements    
    private FieldCollection fields;
    /// <summary>
    /// The four dictionaries are created empty and are not filled by this class; their contents
    /// come entirely from callers.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> name2Text;
    private System.Collections.Generic.Dictionary<string, Type> name2Type;
    private System.Collections.Generic.Dictionary<string, string> oldText2Text;
    private System.Collections.Generic.Dictionary<string, string> text2Name;
    private Query query;

    #endregion

    #region Constructors
    /// <summary>
    /// DataSets
    /// </summary>
    /// <param name="node"></param>
    public DataSet(System.Xml.XmlNode node)
      : this(null, null, null, null)
    {
      // Runs after the chained constructor, so Fields and Query already exist; a null or wrongly
      // named node leaves the name null and the collections empty.
      LoadFromXML(node);
    }

    /// <summary>
    /// DataSets
    /// </summary>
    /// <param name="name"></param>
    /// <param name="dataSourceName"></param>
    /// <param name="commandText"></param>
    public DataSet(string name, string text, string dataSourceName, string commandText)
    {
      this.name = name;
      this.text = text;
      this.Fields = new FieldCollection();
      this.Name2Text = new System.Collections.Generic.Dictionary<string, string>();
      this.Text2Name = new System.Collections.Generic.Dictionary<string, string>();
      this.OldText2Text = new System.Collections.Generic.Dictionary<string, string>();
      this.Name2Type = new System.Collections.Generic.Dictionary<string, Type>();
      // The data source name and command text live only in the Query, not on the DataSet itself.
      this.Query = new Query(dataSourceName, commandText);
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
    /// Text
    /// </summary>
    public string Text
    {
      get { return this.text; }
      set { this.text = value; }
    }

    /// <summary>
    /// Fields
    /// </summary>
    public FieldCollection Fields
    {
      get { return this.fields; }
      set { this.fields = value; }
    }

    /// <summary>
    /// Name2Text
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> Name2Text
    {
      get { return this.name2Text; }
      set { this.name2Text = value; }
    }

    /// <summary>
    /// Name2Type
    /// </summary>
    public System.Collections.Generic.Dictionary<string, Type> Name2Type
    {
      get { return this.name2Type; }
      set { this.name2Type = value; }
    }

    /// <summary>
    /// OldText2Text
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> OldText2Text
    {
      get { return this.oldText2Text; }
      set { this.oldText2Text = value; }
    }

    /// <summary>
    /// Text2Name
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> Text2Name
    {
      get { return this.text2Name; }
      set { this.text2Name = value; }
    }

    /// <summary>
    /// Query
    /// </summary>
    public Query Query
    {
      get { return this.query; }
      set { this.query = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this DataSets object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteAttributeString("Name", this.Name);
      // The output always has Fields before the Query, whatever order the child elements had when
      // they were loaded.
      this.Fields.Write(writer, version);
      this.Query.Write(writer, version);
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

      // The element must carry a Name attribute; indexing a missing attribute yields null, and
      // .Value then throws.
      name = node.Attributes["Name"].Value;
      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        if (child.Name == "Fields")
        {
          // Loads into the existing collection, so a second Fields element, or a second call,
          // appends to the fields already there.
          this.Fields.LoadFromXML(child);
        }
        else if (child.Name == "Query")
        {
          this.Query.LoadFromXML(child);
        }
      }
    }
    #endregion
  }
  #endregion
}
