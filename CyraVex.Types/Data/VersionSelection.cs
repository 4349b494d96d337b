/*
 * Holds an ordered list of data selections, each a Name and IdStr pair, and reads and writes it as
 * a "VersionSelection" element with one "Data" child per entry. Reading appends entries in
 * document order and writing emits them in list order, so a round trip keeps the order. An
 * attribute absent on read stays null, and a null one is not written.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using CyraVex.Types.Util;

namespace CyraVex.Types.Data {
  public class VersionSelection : IComparable, ICloneable, IXmlSerializable {

    public class DataSelection : IComparable, IXmlSerializable {
      private string name;
      private string idStr;

      public string Name {
        get { return name; }
        set { name = value; }
      }

      public string IdStr {
        get { return idStr; }
        set { idStr = value; }
      }

      public DataSelection() {
      }

      public DataSelection(string name, string idStr) : this () {
        this.name = name;
        this.idStr = idStr;
      }

      public DataSelection(XmlReader xml) : this () {
        ReadXml(xml);
      }
#region IXmlSerializable Members

      public XmlSchema GetSchema() {
        return null;
      }

      public void ReadXml(XmlReader reader) {
        XmlUtil.ReadTo(reader, "Data");
        name = reader.GetAttribute("Name");
        idStr = reader.GetAttribute("IdStr");
      }

      public void WriteXml(XmlWriter writer) {
        writer.WriteStartElement("Data");
        if (name != null) {
          writer.WriteAttributeString("Name", name);
        }
        if (idStr != null) {
          writer.WriteAttributeString("IdStr", idStr);
        }
        writer.WriteEndElement();
      }
#endregion

      #region IComparable Members

      /// <summary>
      /// Answers only equality: 0 when Name and IdStr both match, otherwise -1, which is also the
      /// result for null or other types.
      /// </summary>
      public int CompareTo(object obj) {
        if (obj!=null && obj is DataSelection) {
          DataSelection that = (DataSelection)obj;
          if (that.name==this.name && that.idStr==this.idStr) {
            return 0;
          }
        }
        return -1;
      }

      #endregion

      public object Clone() {
        return new DataSelection(name, idStr);
      }
    }

    private List<DataSelection> versions;
    public const string XML_TAG = "VersionSelection";

    public static string Tag { get { return XML_TAG; } }

    /// <summary>
    /// Returns the live list, not a copy, so changes made through it affect what WriteXml writes.
    /// </summary>
    public List<DataSelection> Versions { get { return versions; } }

    public VersionSelection() {
      versions = new List<DataSelection>();
    }

    public VersionSelection(XmlReader xml) : this () {
      ReadXml(xml);
    }

#region IXmlSerializable Members

    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }

    public void ReadXml(System.Xml.XmlReader reader) {
      XmlUtil.ReadTo(reader, Tag);
      // Children are read only when the reader is positioned on a non-empty VersionSelection
      // element; entries are added to the existing list, so a second ReadXml call accumulates.
      if (reader.Name == Tag && !reader.IsEmptyElement) {
        while (XmlUtil.Read(reader)) {
          if (reader.Name=="Data" && reader.NodeType==XmlNodeType.Element) {
            // Each Data start element builds one selection from the reader at that point.
            versions.Add(new DataSelection(reader));
          }
          else if ((reader.Name == Tag && reader.NodeType==XmlNodeType.EndElement)) {
            // The VersionSelection end tag ends the read; any other node is skipped.
            break;
          }
        }
      }
    }

    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement(Tag);
      foreach (DataSelection selection in versions) {
        selection.WriteXml(writer);
      }
      writer.WriteEndElement();
    }

#endregion

#region IComparable Members

    /// <summary>
    /// Returns 0 only for the same count and the same Name and IdStr at each position; any
    /// difference gives 1, and null or another type gives -1.
    /// </summary>
    public int CompareTo(object obj) {
      if (obj!=null && obj is VersionSelection) {
        VersionSelection that = (VersionSelection)obj;
        if (this.versions.Count!=that.Versions.Count) {
          return 1;
        }

        for (int i = 0; i < versions.Count; i++) {
          if (versions[i].Name!=that.versions[i].Name || versions[i].IdStr!=that.versions[i].IdStr) {
            return 1;
          }
        }

        return 0;
      }
      else {
        return -1;
      }
    }

#endregion

#region ICloneable Members

    /// <summary>
    /// Copies each entry into a new DataSelection with the same strings, so editing the clone's
    /// list or its entries leaves this one unchanged.
    /// </summary>
    public object Clone() {
      VersionSelection clone = new VersionSelection();
      foreach (DataSelection version in this.versions) {
        clone.versions.Add((DataSelection)version.Clone());
      }
      return clone;
    }

#endregion
  }
}
