namespace CyraVex.Document.Template.ExternalDataSpace
{
  using CyraVex.DataEngine;
  using System;
  using System.Xml;

  /// <summary>
  /// Node of the field tree; a field may hold child fields, which are written as nested Field
  /// elements.
  /// </summary>
  public class ExternalField : ExternalElement, IDisposable
  {
    internal const string XML_EXT_FIELD = "Field";
    private const string XML_EXT_FIELD_ID = "Id";
    private const string XML_EXT_FIELD_TYPE = "Type";
    private const string XML_EXT_FIELD_COLUMN = "Column";
    private const string XML_EXT_FIELD_DESCRIPION = "Description";
    private const string XML_EXT_FIELD_CONVERT = "Convert";
    private const string XML_EXT_FIELD_FORMULA = "Formula";
    private const string XML_EXT_FIELD_INIT_BLOCK = "InitBlock";
    private const string XML_EXT_FIELD_FINAL_BLOCK = "FinalBlock";
    private const string XML_EXT_FIELD_SETTINGS = "Settings";
    private const string XML_EXT_SPECIFICATION = "Spec";
    private const string XML_EXT_CONTRACT_FLAG = "Flag";
    private const int FLAG_IS_VALID_SOURCE = 1;
    private const int FLAG_HAS_DICTIONARY = 2;
    private const int FLAG_IS_VALID_FORMULA = 4;
    /// <summary>
    /// Combined mask of the valid-source and valid-formula bits, so IsValid needs both set.
    /// </summary>
    private const int FLAG_IS_VALID = 5;

    public enum FieldSettings
    {
      CALCULATION_RANGE = 1,
      FOLDER = 2,
      OUTPUT_SET = 4,
      OUTPUT = 8,
      // The designer's names for the same bits: an expression that opens the output, a folder
      // (no external column), output set by hand, an array (output / compound path).
      OPEN_OUTPUT = CALCULATION_RANGE,
      FIELD = FOLDER,
      NOT_OUTPUT = OUTPUT_SET,
      ARRAY = OUTPUT,
    }

    private int flags;
    private string columnName;
    private ExternalFieldCollection fields;
    private int convertToDimension;
    private ColumnBase.ExternalTypeEnum type;
    private string formula;

    public virtual string ColumnName
    {
      get
      {
        return this.columnName;
      }
  
      set
      {
        this.columnName = value;
      }
    }

    public ExternalFieldCollection Fields
    {
      get
      {
        return this.fields;
      }
  
      set
      {
        this.fields = value;
      }
    }

    public int ConvertToDimension
    {
      get
      {
        return this.convertToDimension;
      }
  
      set
      {
        this.convertToDimension = value;
      }
    }

    public bool IsValid
    {
      get
      {
        return (this.flags & FLAG_IS_VALID) == FLAG_IS_VALID;
      }
  
      set
      {
        if (value)
        {
          this.flags |= FLAG_IS_VALID;
        }
        else
        {
          this.flags &= ~FLAG_IS_VALID;
        }
      }
    }

    public bool IsValidFormula
    {
      get
      {
        return (this.flags & FLAG_IS_VALID_FORMULA) > 0;
      }
  
      set
      {
        if (value)
        {
          this.flags |= FLAG_IS_VALID_FORMULA;
        }
        else
        {
          this.flags &= ~FLAG_IS_VALID_FORMULA;
        }
      }
    }

    public bool IsValidSource
    {
      get
      {
        return (this.flags & FLAG_IS_VALID_SOURCE) > 0;
      }
  
      set
      {
        if (value)
        {
          this.flags |= FLAG_IS_VALID_SOURCE;
        }
        else
        {
          this.flags &= ~FLAG_IS_VALID_SOURCE;
        }
      }
    }

    public bool HasDictionary
    {
      get
      {
        return (this.flags & FLAG_HAS_DICTIONARY) > 0;
      }
  
      set
      {
        if (value)
        {
          this.flags |= FLAG_HAS_DICTIONARY;
        }
        else
        {
          this.flags &= ~FLAG_HAS_DICTIONARY;
        }
      }
    }

    public ColumnBase.ExternalTypeEnum Type
    {
      get
      {
        return this.type;
      }
  
      set
      {
        this.type = value;
      }
    }

    public string Formula
    {
      get
      {
        return this.formula;
      }
  
      set
      {
        this.formula = value;
      }
    }

    public string InitBlock { get; set; }

    public string FinalBlock { get; set; }

    public int Settings { get; set; }

    /// <summary>
    /// A convert index of -1 means no conversion and is not written out.
    /// </summary>
    public ExternalField()
    {
      this.convertToDimension = -1;
      this.flags = FLAG_IS_VALID;
    }

    public ExternalField(XmlReader xml)
      : this()
    {
      this.ReadFromXml(xml);
    }

    public void WriteToXml(XmlWriter xml)
    {
      xml.WriteStartElement(XML_EXT_FIELD);

      xml.WriteAttributeString(XML_EXT_FIELD_ID, this.Id.ToString());

      if (!string.IsNullOrEmpty(this.columnName))
        xml.WriteAttributeString(XML_EXT_FIELD_COLUMN, this.columnName);

      if (!string.IsNullOrEmpty(this.formula))
      {
        xml.WriteAttributeString(XML_EXT_FIELD_FORMULA, this.formula);
        if (!string.IsNullOrEmpty(this.InitBlock))
          xml.WriteAttributeString(XML_EXT_FIELD_INIT_BLOCK, this.InitBlock);
        if (!string.IsNullOrEmpty(this.FinalBlock))
          xml.WriteAttributeString(XML_EXT_FIELD_FINAL_BLOCK, this.FinalBlock);
      }

      // Settings equal to the computed default are omitted; ReadFromXml later ORs the default back
      // when the output-set bit is missing.
      if (this.Settings != this.DefaultOutput())
        xml.WriteAttributeString(XML_EXT_FIELD_SETTINGS, this.Settings.ToString());

      xml.WriteAttributeString(XML_EXT_FIELD_TYPE, ((int)this.type).ToString());

      if (this.convertToDimension >= 0)
        xml.WriteAttributeString(XML_EXT_FIELD_CONVERT, this.convertToDimension.ToString());

      if (!string.IsNullOrEmpty(this.Name))
        xml.WriteAttributeString(XML_EXT_FIELD_DESCRIPION, this.Name);

      if (this.ContractFlag > 0)
        xml.WriteAttributeString(XML_EXT_CONTRACT_FLAG, this.ContractFlag.ToString());

      if (!string.IsNullOrEmpty(this.Specification))
        xml.WriteAttributeString(XML_EXT_SPECIFICATION, this.Specification);

      if (this.fields != null)
        foreach (ExternalField field in this.fields)
        {
          field.WriteToXml(xml);
        }

      xml.WriteFullEndElement();
    }

    /// <summary>
    /// Accepts a reader on or before a Field element; on return the reader sits on the matching
    /// Field end tag.
    /// </summary>
    public void ReadFromXml(XmlReader xml)
    {
      if (xml.Name != XML_EXT_FIELD)
      {
        xml.ReadToFollowing(XML_EXT_FIELD);
      }

      if (xml.Name == XML_EXT_FIELD)
      {
        string value = xml.GetAttribute(XML_EXT_FIELD_ID);

        if (!string.IsNullOrEmpty(value))
          this.Id = int.Parse(value);

        this.columnName = xml.GetAttribute(XML_EXT_FIELD_COLUMN);
        this.formula = xml.GetAttribute(XML_EXT_FIELD_FORMULA);

        if (!string.IsNullOrEmpty(this.formula))
        {
          this.InitBlock = xml.GetAttribute(XML_EXT_FIELD_INIT_BLOCK);
          this.FinalBlock = xml.GetAttribute(XML_EXT_FIELD_FINAL_BLOCK);
        }

        value = xml.GetAttribute(XML_EXT_FIELD_SETTINGS);

        // Unlike the other numbers an empty Settings attribute is parsed, and int.Parse throws on
        // it.
        if (value != null)
          this.Settings = int.Parse(value);

        value = xml.GetAttribute(XML_EXT_FIELD_TYPE);

        if (!string.IsNullOrEmpty(value))
          this.type = (ColumnBase.ExternalTypeEnum)int.Parse(value);

        value = xml.GetAttribute(XML_EXT_FIELD_CONVERT);

        if (!string.IsNullOrEmpty(value))
          this.convertToDimension = int.Parse(value);

        this.Name = xml.GetAttribute(XML_EXT_FIELD_DESCRIPION);

        // Checks bit 4 (OUTPUT_SET); the default depends on Settings and on columnName, so
        // columnName must already be read.
        if ((this.Settings & 4) == 0)
        {
          this.Settings |= this.DefaultOutput();
        }

        value = xml.GetAttribute(XML_EXT_CONTRACT_FLAG);
        if (!string.IsNullOrEmpty(value))
          this.ContractFlag = int.Parse(value);

        this.Specification = xml.GetAttribute(XML_EXT_SPECIFICATION);
        
        // Folder fields keep no formula; an older formula with no Spec is cut to its text without
        // the first 10 and last 2 characters, e.g. length 20 gives 8 characters from index 10.
        if ((this.Settings & 2) > 0)
        {
          if (this.Specification == null && this.formula != null && this.formula.Length > 12)
          {
            this.Specification = formula.Substring(10, formula.Length - 12);
          }

          this.formula = null;
        }

        while (xml.Read())
        {
          // Nested fields read their own end tags, so the first Field end tag reached here belongs
          // to this field.
          if (xml.NodeType == XmlNodeType.EndElement)
          {
            if (xml.Name == XML_EXT_FIELD)
            {
              break;
            }
          }
          else if (xml.Name == XML_EXT_FIELD)
          {
            if (this.fields == null)
            {
              this.fields = new ExternalFieldCollection();
            }

            this.fields.Add(new ExternalField(xml));
          }
        }
      }
    }

    /// <summary>
    /// Folders default to 0; other fields default to OUTPUT_SET, plus OUTPUT when no column is set,
    /// e.g. no column gives 12.
    /// </summary>
    private int DefaultOutput()
    {
      if (this.Settings != (int) FieldSettings.FOLDER)
      {
        return !string.IsNullOrEmpty(this.columnName) ? (int) FieldSettings.OUTPUT_SET : (int) (FieldSettings.OUTPUT | FieldSettings.OUTPUT_SET);
      }

      return 0;
    }

    /// <summary>
    /// Only empties the child list; the child fields themselves are not disposed.
    /// </summary>
    public void Dispose()
    {
      if (this.fields != null)
      {
        this.fields.Clear();
      }
    }

    public override string ToString()
    {
      if (!string.IsNullOrEmpty(this.Name))
        return this.Name;
      else
        return this.columnName;
    }
  }
}
