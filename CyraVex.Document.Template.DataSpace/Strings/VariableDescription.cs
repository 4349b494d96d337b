/*
 * Derives from ObjectDescription, keeping its Value, Equals and GetHashCode, and adds implicit
 * conversions that yield or accept a VariableDescription.
 */
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace.Strings
{
  /// <summary>
  /// Represents the "VariableDescription" settings keyword.
  /// </summary>
  public class VariableDescription : ObjectDescription
  {
    public static implicit operator string(VariableDescription o)
    {
      if(o == null)
      {
        return null;
      }
      return o.Value;
    }
    public static implicit operator VariableDescription(string s)
    {
      return new VariableDescription() { Value = s };
    }
  }
}
