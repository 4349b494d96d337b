/*
 * Keeps one QueryPlan setting as a string in Value, with implicit conversions in both directions.
 */
using System;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace.Strings
{
  /// <summary>
  /// Represents the "QueryPlan" settings keyword.
  /// </summary>
  public class QueryPlan
  {
    public string Value;
    /// <summary>
    /// A null wrapper converts to a null string instead of throwing, so callers can assign an unset
    /// setting straight to a string.
    /// </summary>
    public static implicit operator string(QueryPlan o)
    {
      if(o == null)
      {
        return null;
      }
      return o.Value;
    }
    public static implicit operator QueryPlan(string s)
    {
      return new QueryPlan() { Value = s };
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
