/*
 * Points a value list at a named dataset: the dataset name, the field that supplies values and an
 * optional field that supplies labels, read from and written to a DataSetReference element.
 */
namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region DataSetReference class
  /// <summary>
  /// DataSetReference class
  /// </summary>
  public class DataSetReference
  {
    internal const string XmlName = "DataSetReference";
    #region Fields

    private string dataSetName = null;
    private string valueField = null;
    /// <summary>
    /// labelField stays null unless it is set or loaded, and Write omits it in that case.
    /// </summary>
    private string labelField = null;

    #endregion

    #region Constructors

    /// <summary>
    /// LabelField is not set here; assign it through the property when the labels differ from the
    /// values.
    /// </summary>
    public DataSetReference(string dataSetName, string valueField)
    {
      this.dataSetName = dataSetName;
      this.valueField = valueField;
    }

    /// <summary>
    /// Does not chain to the other constructor, so all three fields start null and only non-empty
    /// child elements set them.
    /// </summary>
    public DataSetReference(System.Xml.XmlNode node)
    {
      LoadFromXML(node);
    }

    #endregion

    #region Properties
    /// <summary>
    /// DataSetName
    /// </summary>
    public string DataSetName
    {
      get { return this.dataSetName; }
      set { this.dataSetName = value; }
    }

    /// <summary>
    /// ValueField
    /// </summary>
    public string ValueField
    {
      get { return this.valueField; }
      set { this.valueField = value; }
    }

    /// <summary>
    /// LabelField
    /// </summary>
    public string LabelField
    {
      get { return this.labelField; }
      set { this.labelField = value; }
    }

    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this DataSetReference object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      writer.WriteElementString("DataSetName", this.DataSetName);
      writer.WriteElementString("ValueField", this.ValueField);
      // DataSetName and ValueField are always written, even when null; only LabelField is dropped
      // when it is null or empty.
      if (!string.IsNullOrEmpty(this.LabelField))
        writer.WriteElementString("LabelField", this.LabelField);
      writer.WriteEndElement();
    }
    #endregion

    /// <summary>
    /// LoadFromXML
    /// </summary>
    /// <param name="node"></param>
    public void LoadFromXML(System.Xml.XmlNode node)
    {
      if (node == null || node.Name != XmlName)
        return;

      // Children with other names are ignored, and empty ones leave the current value in place, so
      // reloading over existing values keeps them wherever the XML is blank.
      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        if (child.Name == "DataSetName" && !string.IsNullOrEmpty(child.InnerText))
        {
          this.dataSetName = child.InnerText;
        }
        else if (child.Name == "ValueField" && !string.IsNullOrEmpty(child.InnerText))
        {
          this.valueField = child.InnerText;
        }
        else if (child.Name == "LabelField" && !string.IsNullOrEmpty(child.InnerText))
        {
          this.labelField = child.InnerText;
        }
      }
    }
  }
  #endregion
}
