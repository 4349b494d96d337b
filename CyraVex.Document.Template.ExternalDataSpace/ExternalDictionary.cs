/*
 * Holds string key/value pairs filed under a major and a minor key. It stores them as an Entry
 * element whose Item children carry each key in an attribute and each value as element text.
 * ExternalDictionaryCollection finds entries by the two keys and writes each one through
 * WriteToXml.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using System.Collections.Generic;
  using System.Xml;

  public class ExternalDictionary
  {
    private const string XML_DICTIONARY_ENTRY = "Entry";
    private const string XML_DICTIONARY_MAJORKEY = "Key1";
    private const string XML_DICTIONARY_MINORKEY = "Key2";
    private const string XML_DICTIONARY_ITEM = "Item";
    private const string XML_DICTIONARY_KEY = "Key";
    private string majorKey;
    private string minorKey;
    private Dictionary<string, string> keyValues = new Dictionary<string, string>();

    public ExternalDictionary(string majorKey, string minorKey)
    {
      this.majorKey = majorKey;
      this.minorKey = minorKey;
    }
    
    /// <summary>
    /// A null reader leaves both keys null and the map empty.
    /// </summary>
    public ExternalDictionary(XmlReader xml)
    {
      if (xml != null)
      {
        this.ReadFromXml(xml);
      }
    }

    public string MajorKey
    {
      get
      {
        return this.majorKey;
      }
    }

    public string MinorKey
    {
      get
      {
        return this.minorKey;
      }
    }

    public Dictionary<string, string> KeyValues
    {
      get
      {
        return this.keyValues;
      }
    }

    /// <summary>
    /// An empty map writes nothing, so an empty dictionary is not kept in the saved form.
    /// </summary>
    public void WriteToXml(XmlWriter xml)
    {
      if (this.keyValues.Count > 0)
      {
        xml.WriteStartElement(XML_DICTIONARY_ENTRY);
        xml.WriteAttributeString(XML_DICTIONARY_MAJORKEY, this.majorKey);
        xml.WriteAttributeString(XML_DICTIONARY_MINORKEY, this.minorKey);
       
        foreach (string key in this.keyValues.Keys)
        {
          xml.WriteStartElement(XML_DICTIONARY_ITEM);
          xml.WriteAttributeString(XML_DICTIONARY_KEY, key);
          xml.WriteValue(this.keyValues[key]);
          xml.WriteFullEndElement();
        }
        
        xml.WriteFullEndElement();
      }
    }

    /// <summary>
    /// Skips forward to the next Entry element when the reader is not on one, and returns unchanged
    /// if none is found.
    /// </summary>
    public void ReadFromXml(XmlReader xml)
    {
      if (xml.Name != XML_DICTIONARY_ENTRY)
      {
        xml.ReadToFollowing(XML_DICTIONARY_ENTRY);
      }

      if (xml.Name != XML_DICTIONARY_ENTRY)
      {
        return;
      }

      // A missing Key1 attribute falls back to "ExV"; a missing Key2 stays null.
      this.majorKey = xml.GetAttribute(XML_DICTIONARY_MAJORKEY) ?? "ExV";
      this.minorKey = xml.GetAttribute(XML_DICTIONARY_MINORKEY);
      
      while (xml.Read())
      {
        if (xml.NodeType == XmlNodeType.Element)
        {
          if (xml.Name == XML_DICTIONARY_ITEM)
          {
            string key = xml.GetAttribute(XML_DICTIONARY_KEY);
            // A Value attribute wins over the element text, and a repeated key makes
            // Dictionary.Add throw ArgumentException.
            string value = xml.GetAttribute("Value") ?? xml.ReadString();
            this.keyValues.Add(key, value);
          }
        }
        else if (xml.Name == XML_DICTIONARY_ENTRY)
        {
          // Any non-element node named Entry, such as its end tag, ends the read and leaves the
          // reader on it.
          break;
        }
      }
    }
  }
}
