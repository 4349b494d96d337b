/*
 * Describes a dimension as an ExternalSpace with an identity, description, sort and integer flag,
 * and saves it as a Dimension element in two forms. WriteToXml and ReadFromXml put these
 * attributes on the element and let the inherited code handle the element's content.
 * WriteFormatedToXml does the same for the formatted document, and WriteAsExternal always includes
 * sources. GetField finds a direct field by its column name.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using System;
  using System.Xml;
  using CyraVex.DataEngine;

  public class ExternalDimensionSpace : ExternalSpace
  {
    internal const string XML_EXT_SPACE = "Dimension";
    private const string XML_EXT_SPACE_ID = "Id";
    private const string XML_EXT_SPACE_NAME = "Name";
    private const string XML_EXT_IDENTITY = "Identity";
    private const string XML_EXT_DESCRIPTION = "Description";
    private const string XML_EXT_CATEGORY = "Category";
    private const string XML_EXT_SORT = "Sort";
    private const string XML_EXT_FLAG = "Flag";

    private string identity;
    private string description;
    private string sort;

    public string Identity
    {
      get
      {
        return this.identity;
      }

      set
      {
        this.identity = value;
      }
    }

    public string Description
    {
      get
      {
        return this.description;
      }

      set
      {
        this.description = value;
      }
    }

    public string Sort
    {
      get
      {
        return this.sort;
      }

      set
      {
        this.sort = value;
      }
    }

    public int Flag { get; set; }

    public ExternalDimensionSpace()
    {
    }

    public ExternalDimensionSpace(XmlReader xml)
      : this()
    {
      this.ReadFromXml(xml);
    }

    /// <summary>
    /// Null identity, description and sort, an empty category and a zero flag are left out; reading
    /// into a fresh object gives them back as null or 0.
    /// </summary>
    public void WriteToXml(XmlWriter xml)
    {
      xml.WriteStartElement(XML_EXT_SPACE);
      xml.WriteAttributeString(XML_EXT_SPACE_ID, this.Id.ToString());
      xml.WriteAttributeString(XML_EXT_SPACE_NAME, this.Name);

      if (this.Identity != null)
        xml.WriteAttributeString(XML_EXT_IDENTITY, this.Identity);

      if (this.Description != null)
        xml.WriteAttributeString(XML_EXT_DESCRIPTION, this.Description);

      if (this.Sort != null)
        xml.WriteAttributeString(XML_EXT_SORT, this.Sort);

      if (!string.IsNullOrEmpty(this.Category))
        xml.WriteAttributeString(XML_EXT_CATEGORY, this.Category);

      if (this.Flag != 0)
        xml.WriteAttributeString(XML_EXT_FLAG, this.Flag.ToString());

      // The two-argument overload with false writes the content inside this same Dimension
      // element, so it must run before the end tag.
      this.WriteToXml(xml, false);

      xml.WriteFullEndElement();
    }

    /// <summary>
    /// The formatted document's form: its own attributes first, then the sources (when
    /// saveSources is set) and fields inside the same element.
    /// </summary>
    public void WriteFormatedToXml(XmlWriter xml, bool saveSources)
    {
      // Unlike WriteToXml, no Category attribute is written here.
      xml.WriteStartElement(XML_EXT_SPACE);

      xml.WriteAttributeString(XML_EXT_SPACE_ID, Id.ToString());
      xml.WriteAttributeString(XML_EXT_SPACE_NAME, Name);
      if (Identity != null)
        xml.WriteAttributeString(XML_EXT_IDENTITY, Identity);
      if (Description != null)
        xml.WriteAttributeString(XML_EXT_DESCRIPTION, Description);
      if (Sort != null)
        xml.WriteAttributeString(XML_EXT_SORT, Sort);
      if (Flag != 0)
        xml.WriteAttributeString(XML_EXT_FLAG, Flag.ToString());

      base.WriteFormatedToXml(xml, saveSources);

      xml.WriteFullEndElement();
    }

    internal void WriteAsExternal(XmlWriter xml)
    {
      WriteFormatedToXml(xml, true);
    }

    /// <summary>
    /// Moves forward to the next Dimension element if needed; when none is found the object is left
    /// unchanged.
    /// </summary>
    public void ReadFromXml(XmlReader xml)
    {
      if (xml.Name != XML_EXT_SPACE)
      {
        xml.ReadToFollowing(XML_EXT_SPACE);
      }

      if (xml.Name == XML_EXT_SPACE)
      {
        // All attributes are read before base.ReadFromXml, while the reader is still on the
        // Dimension element that GetAttribute reads from. A missing Id or Flag keeps the current
        // value, and a non-numeric one makes int.Parse throw.
        string value = xml.GetAttribute(XML_EXT_SPACE_ID);
        
        if (!string.IsNullOrEmpty(value))
        {
          this.Id = int.Parse(value);
        }

        this.Name = xml.GetAttribute(XML_EXT_SPACE_NAME);
        this.Identity = xml.GetAttribute(XML_EXT_IDENTITY);
        this.Description = xml.GetAttribute(XML_EXT_DESCRIPTION);
        this.Sort = xml.GetAttribute(XML_EXT_SORT);
        this.Category = xml.GetAttribute(XML_EXT_CATEGORY);
        
        value = xml.GetAttribute(XML_EXT_FLAG);
        if (!string.IsNullOrEmpty(value))
        {
          this.Flag = int.Parse(value);
        }

       base.ReadFromXml(xml);
      }
    }

    /// <summary>
    /// Compares case-insensitively against the direct entries of Fields only, without descending
    /// into nested fields, and returns the first match or null.
    /// </summary>
    public ExternalField GetField(string columnName)
    {
      foreach (ExternalField field in this.Fields)
      {
        if (string.Compare(field.ColumnName, columnName, true) == 0)
        {
          return field;
        }
      }

      return null;
    }
  }
}
