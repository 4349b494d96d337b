/*
 * Base of external fields: an id, a display name, a specification, a technical name, a contract
 * flag, and a settings integer whose bits are named by UnifiedSettingsInfo and which only this
 * assembly may set.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  public class ExternalElement
  {
    /// <summary>Bits of UnifiedSettings: a measure with an input hierarchy, with an output hierarchy.</summary>
    public enum UnifiedSettingsInfo
    {
      HIERARCHY_IN = 8,
      HIERARCHY_OUT = 32,
    }

    private int id;
    private int unifiedSettings;

    public int Id
    {
      get
      {
        return this.id;
      }

      set
      {
        this.id = value;
      }
    }

    public string Name { get; set; }

    public int UnifiedSettings
    {
      get
      {
        return this.unifiedSettings;
      }
      
      internal set
      {
        this.unifiedSettings = value;
      }
    }

    public string Specification { get; set; }

    public string TechName { get; set; }

    public int ContractFlag { get; set; }

    /// <summary>
    /// Returns Name, which may be null.
    /// </summary>
    public override string ToString()
    {
      return this.Name;
    }
  }
}
