/*
 * Holds nine display settings (an on/off flag, projection mode, perspective, rotation,
 * inclination, shading, wall thickness, drawing style and clustering) and maps them to and from a
 * ThreeDProperties element. The node constructor starts from a disabled instance, and LoadFromXML
 * overrides only the settings whose child elements have text, so missing ones keep their defaults.
 * Write takes no version argument and always emits all nine child elements in a fixed order, with
 * booleans in lowercase.
 */
namespace CyraVex.Document.Template.RDLReport
{
  using System;

  #region ThreeDProperties class
  /// <summary>
  /// ThreeDProperties class
  /// </summary>
  public class ThreeDProperties
  {
    internal const string XmlName = "ThreeDProperties";
      #region Fields
    // Elements
    private bool enabled;
    /// <summary>
    /// The enum and int fields start at zero; only drawingStyle has an explicit default.
    /// </summary>
    private ProjectionModeEnum projectionMode;
    private int perspective;
    private int rotation;
    private int inclination;
    private ShadingEnum shading;
    private int wallThickness;
    /// <summary>
    /// Cube is kept when the DrawingStyle element is missing or empty, because LoadFromXML skips
    /// empty children.
    /// </summary>
    private DrawingStyleEnum drawingStyle = DrawingStyleEnum.Cube;
    private bool clustered;
    #endregion

    #region Constructors
    /// <summary>
    /// ThreeDProperties
    /// </summary>
    /// <param name="enabled"></param>
    public ThreeDProperties(bool enabled)
    {
      this.enabled = enabled;
    }

    /// <summary>
    /// ThreeDProperties
    /// </summary>
    /// <param name="node"></param>
    public ThreeDProperties(System.Xml.XmlNode node) : this(false)
    {
      // Runs after this(false), so Enabled stays false unless an Enabled element with text says
      // otherwise.
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Enabled
    /// </summary>
    public bool Enabled
    {
      get { return this.enabled; }
      set { this.enabled = value; }
    }

    /// <summary>
    /// ProjectionMode
    /// </summary>
    public ProjectionModeEnum ProjectionMode
    {
      get { return this.projectionMode; }
      set { this.projectionMode = value; }
    }

    /// <summary>
    /// Perspective
    /// </summary>
    public int Perspective
    {
      get { return this.perspective; }
      set { this.perspective = value; }
    }

    /// <summary>
    /// Rotation
    /// </summary>
    public int Rotation
    {
      get { return this.rotation; }
      set { this.rotation = value; }
    }

    /// <summary>
    /// Inclination
    /// </summary>
    public int Inclination
    {
      get { return this.inclination; }
      set { this.inclination = value; }
    }

    /// <summary>
    /// Shading
    /// </summary>
    public ShadingEnum Shading
    {
      get { return this.shading; }
      set { this.shading = value; }
    }

    /// <summary>
    /// WallThickness
    /// </summary>
    public int WallThickness
    {
      get { return this.wallThickness; }
      set { this.wallThickness = value; }
    }

    /// <summary>
    /// DrawingStyle
    /// </summary>
    public DrawingStyleEnum DrawingStyle
    {
      get { return this.drawingStyle; }
      set { this.drawingStyle = value; }
    }

    /// <summary>
    /// Clustered is written and loaded the same way as Enabled, as lowercase true or false.
    /// </summary>
    public bool Clustered
    {
      get { return this.clustered; }
      set { this.clustered = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this ThreeDProperties object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement(XmlName);
      // bool.ToString yields "True" or "False", and lowercasing gives "true" or "false". For
      // example, Enabled true and Rotation 30 produce an Enabled element with text true and a
      // Rotation element with text 30.
      writer.WriteElementString("Enabled", enabled.ToString().ToLower());
      // Enum values are written by member name, which Enum.Parse in LoadFromXML reads back; an
      // unknown name makes Enum.Parse throw.
      writer.WriteElementString("ProjectionMode", ProjectionMode.ToString());
      writer.WriteElementString("Perspective", Perspective.ToString());
      writer.WriteElementString("Rotation", Rotation.ToString());
      writer.WriteElementString("Inclination", Inclination.ToString());
      writer.WriteElementString("Shading", Shading.ToString());
      writer.WriteElementString("WallThickness", WallThickness.ToString());
      writer.WriteElementString("DrawingStyle", DrawingStyle.ToString());
      writer.WriteElementString("Clustered", Clustered.ToString().ToLower());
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

      // When a child name appears twice, the later element overwrites the earlier one, since each
      // match simply assigns its value.
      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        // The empty check covers every setting, so an empty element never resets a value to zero;
        // children with other names are ignored.
        if (!string.IsNullOrEmpty(child.InnerText))
        {
          if (child.Name == "Enabled")
          {
            // Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException
            // on other text such as "1".
            Enabled = Convert.ToBoolean(child.InnerText);
          }
          else if (child.Name == "ProjectionMode")
          {
            ProjectionMode = (ProjectionModeEnum)Enum.Parse(typeof(ProjectionModeEnum), child.InnerText);
          }
          else if (child.Name == "Perspective")
          {
            // Convert.ToInt32 throws FormatException on non-numeric text and OverflowException
            // outside the int range; no range is enforced on perspective, rotation, inclination or
            // wall thickness.
            Perspective = Convert.ToInt32(child.InnerText);
          }
          else if (child.Name == "Rotation")
          {
            Rotation = Convert.ToInt32(child.InnerText);
          }
          else if (child.Name == "Inclination")
          {
            Inclination = Convert.ToInt32(child.InnerText);
          }
          else if (child.Name == "Shading")
          {
            Shading = (ShadingEnum)Enum.Parse(typeof(ShadingEnum), child.InnerText);
          }
          else if (child.Name == "WallThickness")
          {
            WallThickness = Convert.ToInt32(child.InnerText);
          }
          else if (child.Name == "DrawingStyle")
          {
            DrawingStyle = (DrawingStyleEnum)Enum.Parse(typeof(DrawingStyleEnum), child.InnerText);
          }
          else if (child.Name == "Clustered")
          {
            Clustered = Convert.ToBoolean(child.InnerText);
          }
        }
      }
    }
    #endregion
  }
  #endregion
}
