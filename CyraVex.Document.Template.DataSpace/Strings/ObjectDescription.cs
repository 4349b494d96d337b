/*
 * Holds one description as a string in Value and converts implicitly to and from string. It serves
 * as the base of VariableDescription and VariableOutputFormat.
 */
using System;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace.Strings
{
  /// <summary>
  /// Represents the "ObjectDescription" settings keyword.
  /// </summary>
  public class ObjectDescription
  {
    public string Value;
    public static implicit operator string(ObjectDescription o)
    {
      if(o == null)
      {
        return null;
      }
      return o.Value;
    }
    public static implicit operator ObjectDescription(string s)
    {
      return new ObjectDescription() { Value = s };
    }
    public override bool Equals(object obj)
    {
      if(Value != null)
      {
        return Value.Equals(obj);
      }
      return obj == null;
    }

    /// <summary>
    /// A null Value hashes like String.Empty, so null and empty descriptions share a hash code
    /// while Equals still tells them apart.
    /// </summary>
    public override int GetHashCode()
    {
      if (Value == null)
      {
        return String.Empty.GetHashCode();
      }
      return Value.GetHashCode();
    }
    public override string ToString()
    {
      return Value;
    }
  }
}
