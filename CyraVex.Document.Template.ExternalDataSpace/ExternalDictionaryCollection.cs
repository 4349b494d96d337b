/*
 * Keeps a list of ExternalDictionary objects identified by their major and minor keys. It stores
 * them inside one Dictionaries element, and each dictionary writes and reads its own child.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using System.Collections.Generic;
  using System.Xml;
  using CyraVex.DataEngine;

  public class ExternalDictionaryCollection : List<ExternalDictionary>
  {
    internal const string XML_MULTIDICTIONARY = "Dictionaries";

    public ExternalDictionaryCollection(ExternalDataSpace parent)
    {
    }

    /// <summary>
    /// Matches both keys exactly and ordinally, null matching null, and returns the first hit or
    /// null.
    /// </summary>
    public ExternalDictionary GetDictionary(string majorKey, string minorKey)
    {
      foreach (ExternalDictionary dictionary in this)
      {
        if (dictionary.MajorKey == majorKey && dictionary.MinorKey == minorKey)
        {
          return dictionary;
        }
      }

      return null;
    }

    /// <summary>
    /// Replaces any dictionary with the same key pair; a dictionary with no entries is only
    /// removed, never added.
    /// </summary>
    public void PutDictionary(ExternalDictionary dictionary)
    {
      ExternalDictionary copy = GetDictionary(dictionary.MajorKey, dictionary.MinorKey);
      
      if (copy != null)
      {
        Remove(copy);
      }

      if (dictionary.KeyValues.Count > 0)
      {
        Add(dictionary);
      }
    }

    /// <summary>
    /// Always clears first, then loads only when the reader sits on Dictionaries; each child
    /// element becomes a dictionary that reads up to its own Entry end tag.
    /// </summary>
    internal void ReadFromXml(XmlReader xml)
    {
      if (this.Count > 0)
      {
        this.Clear();
      }

      if (xml.Name != XML_MULTIDICTIONARY)
      {
        return;
      }

      while (xml.Read())
      {
        if (xml.NodeType == XmlNodeType.Element)
        {
          ExternalDictionary dictionary = new ExternalDictionary(xml);
          this.Add(dictionary);
        }
        else if (xml.Name == XML_MULTIDICTIONARY)
        {
          break;
        }
      }
    }

    internal void WriteToXml(XmlWriter xml)
    {
      if (this.Count > 0)
      {
        xml.WriteStartElement(XML_MULTIDICTIONARY);
        
        foreach (ExternalDictionary dictionary in this)
        {
          dictionary.WriteToXml(xml);
        }
        
        xml.WriteFullEndElement();
      }
    }
  }
}
