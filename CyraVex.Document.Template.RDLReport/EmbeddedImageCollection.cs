/*
 * Reads and writes the EmbeddedImages container as a list of EmbeddedImage objects. Parsing and
 * writing of each child element is handed to EmbeddedImage.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
  public class EmbeddedImageCollection : List<EmbeddedImage>
  {
    #region Constants

    internal const string XmlName = "EmbeddedImages";

    #endregion

    #region Constructors

    public EmbeddedImageCollection()
      : base()
    { }

    public EmbeddedImageCollection(XmlNode node)
      : this()
    {
      LoadFromXML(node);
    }

    #endregion


    #region Write

    public void Write(XmlWriter writer, RDLVersion.Version version)
    {
      // An empty collection writes nothing at all, not even an empty EmbeddedImages element.
      if (this.Count < 1)
        return;

      writer.WriteStartElement(EmbeddedImageCollection.XmlName);
      foreach (EmbeddedImage item in this)
      {
        item.Write(writer, version);
      }
      writer.WriteEndElement();
    }

    #endregion


    #region LoadFromXML

    public void LoadFromXML(XmlNode node)
    {
      // Loading appends to the items already present without clearing them, so loading the same
      // node twice doubles the entries.
      if (node == null || node.Name != EmbeddedImageCollection.XmlName)
        return;

      //load the data
      foreach(XmlNode item in node.ChildNodes)
      {
        // Children with any other element name are ignored.
        if (item.Name == EmbeddedImage.XmlName)
          this.Add(new EmbeddedImage(item));
      }
    }

    #endregion

  }
}
