namespace CyraVex.Document.Template.RDLReport
{
  #region ValueAxis class
  /// <summary>
  /// ValueAxis class
  /// </summary>
  public class ValueAxis
  {
    /// <summary>
    /// Wrapper that writes an Axis inside a ValueAxis element.
    /// </summary>
    internal const string XmlName = "ValueAxis";
    #region Fields
    // Elements
    private Axis axis;
    #endregion

    #region Constructors
    /// <summary>
    /// ValueAxis
    /// </summary>
    public ValueAxis()
    {}

    /// <summary>
    /// ValueAxis
    /// </summary>
    /// <param name="axis"></param>
    public ValueAxis(Axis axis) : this()
    {
      this.axis = axis;
    }

    /// <summary>
    /// ValueAxis
    /// </summary>
    /// <param name="node"></param>
    public ValueAxis(System.Xml.XmlNode node)
    {
      // LoadFromXML loads into the Axis in place, and creates it when it is missing.
      axis = new Axis();
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Axis
    /// </summary>
    public Axis Axis
    {
      get { return this.axis; }
      set { this.axis = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this ValueAxis object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      writer.WriteStartElement(XmlName);
      if (Axis != null)
        this.Axis.Write(writer, version);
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
        // An Axis element with no text content is skipped, so attribute-only axes are not loaded.
        if (!string.IsNullOrEmpty(child.InnerText))
        {
          if (child.Name == "Axis")
          {
            if (axis == null)
              axis = new Axis();
            axis.LoadFromXML(child);
          }
        }
      }
    }
    #endregion
  }
  #endregion
}
