/*
 * Stores one VariableDataSet setting as a string in Value and converts implicitly between wrapper
 * and string.
 */
using System;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace.Strings
{
  /// <summary>
  /// Represents the "VariableDataSet" settings keyword.
  /// </summary>
  public class VariableDataSet
  {
    public string Value;
    public static implicit operator string(VariableDataSet o)
    {
      if(o == null)
      {
        return null;
      }
      return o.Value;
    }
    public static implicit operator VariableDataSet(string s)
    {
      return new VariableDataSet() { Value = s };
    }
    public override bool Equals(object obj)
    {
      if(Value != null)
      {
        return Value.Equals(obj);
      }
      return obj == null;
    }

    public override int GetHashCode()
    {
      // A null Value takes the hash of String.Empty, so GetHashCode never dereferences null.
      if (Value == null)
      {
        return String.Empty.GetHashCode();
      }
      return Value.GetHashCode();
    }
    /// <summary>
    /// Returns Value unchanged, so ToString gives null when no text has been set.
    /// </summary>
    public override string ToString()
    {
      return Value;
    }
  }
}
