/*
 * Reuses ObjectDescription's Value, equality and hashing, and adds its own implicit conversions so
 * a string converts straight to a VariableOutputFormat.
 */
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace.Strings
{
  /// <summary>
  /// Represents the "VariableOutputFormat" settings keyword.
  /// </summary>
  public class VariableOutputFormat : ObjectDescription
  {
    public static implicit operator string(VariableOutputFormat o)
    {
      if (o == null)
      {
        return null;
      }
      return o.Value;
    }
    public static implicit operator VariableOutputFormat(string s)
    {
      return new VariableOutputFormat() { Value = s };
    }
  }
}
