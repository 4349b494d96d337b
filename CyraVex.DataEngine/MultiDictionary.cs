/*
 * Maps keys to display descriptions for a variable and field pair, as a list of items that keep
 * either a string Key or, after BuildDictionary(true), a numeric Value. Items are read from an
 * Entry element by Deserialize and written back by Serialize. Numeric lookups scan for the first
 * item whose Value reaches the input and, between two items, name the nearer one with a
 * percentage, relying on items in ascending Value order. Equality and hashing use only the
 * variable and field.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CyraVex.DataEngine
{
  public class MultiDictionary : List<MultiDictionaryItem>
  {
    private const string FORMAT_LOWER = " («#0%)";
    private const string FORMAT_UPPER = " (»#0%)";
    internal const string XML_DICTIONARY_ENTRY = "Entry";
    internal const string XML_DICTIONARY_ENTRY_KEY1 = "Key1";
    internal const string XML_DICTIONARY_ENTRY_KEY2 = "Key2";
    internal const string XML_DICTIONARY_ITEM = "Item";
    internal const string XML_DICTIONARY_ITEM_KEY = "Key";
    private bool isBuilt;
    private string variable, field;
    internal string Variable { get { return variable; } }
    internal string Field { get { return field; } }
    public MultiDictionary(string variable, string field)
    {
      this.variable = variable;
      this.field = field;
    }
    internal MultiDictionary(XmlReader xml)
    {
      Deserialize(xml);
    }
    /// <summary>
    /// Runs once per instance; later calls do nothing, even with a different isNumeric. For numeric
    /// use each string Key is parsed with the invariant culture into Value, an unparsable key
    /// becomes double.MaxValue, and the Key is cleared so the item counts as numeric. The list is
    /// then sorted with MultiDictionaryItem's default comparison.
    /// </summary>
    internal void BuildDictionary(bool isNumeric)
    {
      if (!isBuilt)
      {
        if (isNumeric)
        {
          foreach (MultiDictionaryItem item in this)
          {
            if (item.Key != null)
            {
              if (!double.TryParse(item.Key, NumberStyles.Float, CultureInfo.InvariantCulture, out item.Value))
                item.Value = double.MaxValue;
              item.Key = null;
            }
          }
        }
        Sort();
        isBuilt = true;
      }
    }
    public string GetDescription(string value)
    {
      MultiDictionaryItem c = null;
      for (int i = 0; i < Count; i++)
      {
        if ((c = this[i]).Key == value) return c.Description;
      }
      // An unknown key returns the input itself, whereas GetRawDescription returns null.
      return value;
    }
    internal string GetRawDescription(string value)
    {
      for (int i = 0; i < Count; i++)
      {
        if (this[i].Key == value) return this[i].Description;
      }
      return null;
    }
    /// <summary>
    /// Expects a non-empty list. With items 10 Low and 20 High, input 12 stops at index 1, the
    /// post-decrement steps back to Low, and tmp is 0.2, so it returns Low with 80% in
    /// FORMAT_UPPER. Input 18 gives tmp 0.8 and returns High with 80% in FORMAT_LOWER. Inputs 5 or
    /// 25 fall outside and return the number as text. A tmp of exactly 0.5 goes to the lower item.
    /// </summary>
    public string GetDescription(double value)
    {
      if (double.IsNaN(value)) return string.Empty;
      int i;
      MultiDictionaryItem c = null;
      for (i = 0; i < Count; i++)
      {
        if ((c = this[i]).Value >= value) break;
      }
      if (c.Value == value) return c.Description;
      if ((i == 0) || (i-- >= Count)) return value.ToString();
      MultiDictionaryItem c1 = this[i];
      double tmp = (value - c1.Value) / (c.Value - c1.Value);
      value = i + tmp;
      if (!(tmp > 0.5))
        return c1.Description + (1 - tmp).ToString(FORMAT_UPPER);
      return c.Description + tmp.ToString(FORMAT_LOWER);
    }
    /// <summary>
    /// Same lookup as GetDescription(double), but value is rewritten as a position: the matching
    /// index, the lower index plus the fraction (12 between indexes 0 and 1 gives 0.2), or -1 or -2
    /// when out of range.
    /// </summary>
    public string GetDescriptionAndProgress(ref double value)
    {
      int i;
      MultiDictionaryItem c = null;
      for (i = 0; i < Count; i++)
      {
        if ((c = this[i]).Value >= value) break;
      }
      if (c.Value == value)
      {
        value = i;
        return c.Description;
      }
      if ((i == 0) || (i-- >= Count))
      {
        string res = value.ToString();
        value = (i == 0) ? -1 : -2;
        return res;
      }
      MultiDictionaryItem c1 = this[i];
      double tmp = (value - c1.Value) / (c.Value - c1.Value);
      value = i + tmp;
      if (!(tmp > 0.5))
        return c1.Description + (1 - tmp).ToString(FORMAT_UPPER);
      return c.Description + tmp.ToString(FORMAT_LOWER);
    }
    /// <summary>
    /// Searches by Description and returns the string Key, or the boxed Value for numeric items.
    /// When nothing matches and the first item is numeric, the text is parsed with the current
    /// culture, unlike BuildDictionary's invariant parse, and returned as a double if it parses.
    /// Expects at least one item.
    /// </summary>
    internal object GetValue(string description)
    {
      foreach (MultiDictionaryItem item in this)
      {
        if (item.Description == description)
          return (item.Key == null) ? (object)item.Value : item.Key;
      }
      if (this[0].Key == null)
      {
        double res;
        if (double.TryParse(description, out res)) return res;
        return description;
      }
      return description;
    }
    public override int GetHashCode()
    {
      // Only the identity pair is hashed, matching Equals; field must be non-null here, which
      // Deserialize ensures by substituting an empty string.
      return ((variable == null) ? 0 : variable.GetHashCode()) ^ field.GetHashCode();
    }
    public override bool Equals(object obj)
    {
      MultiDictionary dic = obj as MultiDictionary;
      return (dic != null) && (variable == dic.variable) && (field == dic.field);
    }
    /// <summary>
    /// Writes nothing for an empty list. Numeric values go through XmlConvert so BuildDictionary's
    /// invariant parse reads them back; after Deserialize they are string Keys again until
    /// BuildDictionary(true) runs.
    /// </summary>
    internal void Serialize(XmlWriter xml)
    {
      if (Count > 0)
      {
        xml.WriteStartElement(XML_DICTIONARY_ENTRY);
        if (!string.IsNullOrEmpty(variable))
          xml.WriteAttributeString(XML_DICTIONARY_ENTRY_KEY1, variable);
        if (!string.IsNullOrEmpty(field))
          xml.WriteAttributeString(XML_DICTIONARY_ENTRY_KEY2, field);
        foreach (MultiDictionaryItem item in this)
        {
          xml.WriteStartElement(XML_DICTIONARY_ITEM);
          xml.WriteAttributeString(XML_DICTIONARY_ITEM_KEY, (item.Key == null) ? XmlConvert.ToString(item.Value) : item.Key);
          xml.WriteValue(item.Description);
          xml.WriteFullEndElement();
        }
        xml.WriteFullEndElement();
      }
    }
    /// <summary>
    /// Does nothing unless the reader sits on an Entry element. It then reads to that element's end
    /// tag, adding one item per Item element from its Key attribute and text, without building or
    /// sorting.
    /// </summary>
    internal void Deserialize(XmlReader xml)
    {
      if (xml.Name == XML_DICTIONARY_ENTRY)
      {
        variable = xml.GetAttribute(XML_DICTIONARY_ENTRY_KEY1);
        field = xml.GetAttribute(XML_DICTIONARY_ENTRY_KEY2);
        if (field == null) field = string.Empty;
        while (xml.Read())
        {
          if (xml.NodeType == XmlNodeType.EndElement)
          {
            if (xml.Name == XML_DICTIONARY_ENTRY) break;
          }
          else if (xml.Name == XML_DICTIONARY_ITEM)
          {
            string key = xml.GetAttribute(XML_DICTIONARY_ITEM_KEY);
            string desc = xml.ReadString();
            Add(new MultiDictionaryItem(key, desc));
          }
        }
      }
    }
    /// <summary>
    /// The bounds read the first and last items, so they assume a built, non-empty list;
    /// string-keyed items give NaN.
    /// </summary>
    public double Minimum
    {
      get
      {
        MultiDictionaryItem item = this[0];
        return (item.Key != null) ? double.NaN : item.Value;
      }
    }
    public double Maximum
    {
      get
      {
        MultiDictionaryItem item = this[Count - 1];
        return (item.Key != null) ? double.NaN : item.Value;
      }
    }
  }
}
