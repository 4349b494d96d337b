/*
 * Models one node of a tree of external data fields: a source column or a formula, its type, an
 * optional conversion to a dimension, validity bits and the cell layout of the formatted document.
 * ReadFromXml and WriteToXml store the node and its nested Fields as nested Field elements,
 * filling in defaults on read and leaving defaults out on write. WriteAsExternal writes a shorter
 * form. ToReportExpression turns the field into report expressions that refer to it as Fields!C
 * plus its Id.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using CyraVex.DataEngine;
  using System;
  using System.Xml;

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
    private const string XML_EXT_FIELD_ORDER = "Order";
    private const string XML_EXT_FIELD_ORDER_COL = "ColOrder";
    private const string XML_EXT_FIELD_ORDER_ROW = "RowOrder";
    private const string XML_EXT_FIELD_ORDER_CELLC = "CellCol";
    private const string XML_EXT_FIELD_ORDER_CELLR = "CellRow";
    private const string XML_EXT_FIELD_WIDTH = "Width";
    private const string XML_EXT_FIELD_HEIGHT = "Height";
    private const string XML_EXT_FIELD_FORMAT = "Format";
    private const string XML_EXT_FIELD_FONT_STYLE = "FontStyle";
    private const string XML_EXT_FIELD_FONT_COLOR = "FontColor";
    private const string XML_EXT_FIELD_ALIGN = "Align";
    private const string XML_EXT_FIELD_AGGREGATION = "Aggregation";
    private const string XML_EXT_FIELD_TOGGLE = "Toggle";
    private const string XML_EXT_FIELD_GROW = "Grow";
    /// <summary>
    /// Private validity bits kept in flags; FLAG_IS_VALID is source plus formula (1 | 4), so
    /// IsValid needs both, while bit 2 records a dictionary.
    /// </summary>
    private const int FLAG_IS_VALID_SOURCE = 1;
    private const int FLAG_HAS_DICTIONARY = 2;
    private const int FLAG_IS_VALID_FORMULA = 4;
    private const int FLAG_IS_VALID = 5;

    /// <summary>
    /// Bits of Settings. DefaultOutput and ReadFromXml use OUTPUT_SET to tell whether output bits
    /// were stored, and a FOLDER field loses its formula on read.
    /// </summary>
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

    /// <summary>
    /// Holds the bits named by the FLAG_ constants; the constructor starts it at FLAG_IS_VALID.
    /// </summary>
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
      // True only when both the source bit and the formula bit are set; the setter sets or clears
      // both at once and leaves HasDictionary alone.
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

    // The formatted document's layout of the field (read and written with the field).
    public int ColOrder
    {
      get { return colOrder; }
      set { colOrder = value; }
    }

    public int RowOrder
    {
      get { return rowOrder; }
      set { rowOrder = value; }
    }

    public int CellColl
    {
      get { return cellCol; }
      set { cellCol = value; }
    }

    public int CellRow
    {
      get { return cellRow; }
      set { cellRow = value; }
    }

    public int Width
    {
      get { return width; }
      set { width = value; }
    }

    public int Height
    {
      get { return height; }
      set { height = value; }
    }

    public string Format
    {
      get { return format; }
      set { format = value; }
    }

    public string FontColor
    {
      get { return fontColor; }
      set { fontColor = value; }
    }

    public string FontStyle
    {
      get { return fontStyle; }
      set { fontStyle = value; }
    }

    public string Align
    {
      get { return align; }
      set { align = value; }
    }

    public string Aggregation
    {
      get { return aggregation; }
      set { aggregation = value; }
    }

    public string Toggle
    {
      get { return toggle; }
      set { toggle = value; }
    }

    public string Grow
    {
      get { return grow; }
      set { grow = value; }
    }

    private int colOrder;
    private int rowOrder;
    private int cellCol;
    private int cellRow;
    private int width;
    private int height;

    private string format;
    private string fontColor;
    private string fontStyle; // B - bold, I - italic
    private string align;
    private string aggregation;
    private string toggle;
    private string grow;

    /// <summary>
    /// A convert index of -1 means no conversion and is not written out. -1 in colOrder means not
    /// placed, which CellOrganizer handles; cellCol and width start as a field read without them.
    /// </summary>
    public ExternalField()
    {
      this.convertToDimension = -1;
      // Starts with both validity bits set, so IsValid is true until a caller clears them.
      this.flags = FLAG_IS_VALID;
      colOrder = -1;
      cellCol = -1;
      width = -1;
    }

    /// <summary>
    /// Reads one Field element and its nested fields on top of the constructor's defaults.
    /// </summary>
    public ExternalField(XmlReader xml)
      : this()
    {
      this.ReadFromXml(xml);
    }

    /// <summary>
    /// Writes the field and then, recursively, its nested fields inside the same Field element. Id
    /// and Type are always written; the other attributes only when they differ from what
    /// ReadFromXml assumes for a missing attribute.
    /// </summary>
    public void WriteToXml(XmlWriter xml)
    {
      xml.WriteStartElement(XML_EXT_FIELD);

      xml.WriteAttributeString(XML_EXT_FIELD_ID, this.Id.ToString());

      if (!string.IsNullOrEmpty(this.columnName))
        xml.WriteAttributeString(XML_EXT_FIELD_COLUMN, this.columnName);

      // Init and final blocks are written only alongside a non-empty formula, which matches the
      // read side.
      if (!string.IsNullOrEmpty(this.formula))
      {
        xml.WriteAttributeString(XML_EXT_FIELD_FORMULA, this.formula);
        if (!string.IsNullOrEmpty(this.InitBlock))
          xml.WriteAttributeString(XML_EXT_FIELD_INIT_BLOCK, this.InitBlock);
        if (!string.IsNullOrEmpty(this.FinalBlock))
          xml.WriteAttributeString(XML_EXT_FIELD_FINAL_BLOCK, this.FinalBlock);
      }

      // Settings are omitted when they equal DefaultOutput; e.g. a field with column "Qty" and
      // Settings 4 writes no Settings, and reading it back ORs 4 in again because bit 4 is then
      // clear.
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

      // Column order is written under the name Order, and only for values 0 to 99998.
      if (colOrder >= 0 && colOrder < 99999)
          xml.WriteAttributeString(XML_EXT_FIELD_ORDER, colOrder.ToString());

      if (rowOrder > 0)
          xml.WriteAttributeString(XML_EXT_FIELD_ORDER_ROW, rowOrder.ToString());

      if (cellCol >= 0)
          xml.WriteAttributeString(XML_EXT_FIELD_ORDER_CELLC, cellCol.ToString());

      if (cellRow > 0)
          xml.WriteAttributeString(XML_EXT_FIELD_ORDER_CELLR, cellRow.ToString());

      // A missing width reads back as -1, which takes the space's default column width.
      if (width != -1)
          xml.WriteAttributeString(XML_EXT_FIELD_WIDTH, width.ToString());

      if (height > 1)
          xml.WriteAttributeString(XML_EXT_FIELD_HEIGHT, height.ToString());

      if (!String.IsNullOrEmpty(format))
          xml.WriteAttributeString(XML_EXT_FIELD_FORMAT, format);

      if (!String.IsNullOrEmpty(fontColor))
          xml.WriteAttributeString(XML_EXT_FIELD_FONT_COLOR, fontColor);

      if (!String.IsNullOrEmpty(fontStyle))
          xml.WriteAttributeString(XML_EXT_FIELD_FONT_STYLE, fontStyle);

      if (!String.IsNullOrEmpty(align))
          xml.WriteAttributeString(XML_EXT_FIELD_ALIGN, align);

      if (!String.IsNullOrEmpty(aggregation))
          xml.WriteAttributeString(XML_EXT_FIELD_AGGREGATION, aggregation);

      if (!String.IsNullOrEmpty(toggle))
          xml.WriteAttributeString(XML_EXT_FIELD_TOGGLE, toggle);

      if (!String.IsNullOrEmpty(grow))
          xml.WriteAttributeString(XML_EXT_FIELD_GROW, grow);

      if (this.fields != null)
        foreach (ExternalField field in this.fields)
        {
          field.WriteToXml(xml);
        }

      // WriteFullEndElement always emits a closing tag, even for a field with no nested fields,
      // and the read loop needs that tag to stop.
      xml.WriteFullEndElement();
    }

    /// <summary>
    /// Skips ahead to the next Field element if the reader is not on one; if none exists the field
    /// keeps its defaults.
    /// </summary>
    public void ReadFromXml(XmlReader xml)
    {
      if (xml.Name != XML_EXT_FIELD)
      {
        xml.ReadToFollowing(XML_EXT_FIELD);
      }

      if (xml.Name == XML_EXT_FIELD)
      {
        // Missing Id, Type, Convert and Flag attributes keep the current values; present but
        // non-numeric ones make int.Parse throw FormatException.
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

        if (value != null)
          this.Settings = int.Parse(value);

        value = xml.GetAttribute(XML_EXT_FIELD_TYPE);

        if (!string.IsNullOrEmpty(value))
          this.type = (ColumnBase.ExternalTypeEnum)int.Parse(value);

        value = xml.GetAttribute(XML_EXT_FIELD_CONVERT);

        if (!string.IsNullOrEmpty(value))
          this.convertToDimension = int.Parse(value);

        this.Name = xml.GetAttribute(XML_EXT_FIELD_DESCRIPION);

        // Runs after columnName is read because DefaultOutput depends on it. With no Settings
        // attribute, a field without a column gets 12 and one with a column gets 4. A read value
        // that already carries OUTPUT_SET is kept, and a value of exactly 2 stays 2.
        if ((this.Settings & (int)FieldSettings.OUTPUT_SET) == 0)
        {
          this.Settings |= this.DefaultOutput();
        }

        value = xml.GetAttribute(XML_EXT_CONTRACT_FLAG);
        if (!string.IsNullOrEmpty(value))
          this.ContractFlag = int.Parse(value);

        this.Specification = xml.GetAttribute(XML_EXT_SPECIFICATION);
        
        // A folder keeps no formula. Without a Spec attribute, a formula longer than 12 characters
        // becomes the specification with its first 10 and last 2 characters cut; e.g. a
        // 20-character formula gives characters 10 to 17.
        if ((this.Settings & (int)FieldSettings.FOLDER) > 0)
        {
          if (this.Specification == null && this.formula != null && this.formula.Length > 12)
          {
            this.Specification = formula.Substring(10, formula.Length - 12);
          }

          this.formula = null;
        }

        // Order is read first and ColOrder only when Order is absent. colOrder, rowOrder and
        // cellRow keep their current values when missing, while cellCol and width fall back to -1
        // and height to 1.
        string str = xml.GetAttribute(XML_EXT_FIELD_ORDER);
        if (str == null) str = xml.GetAttribute(XML_EXT_FIELD_ORDER_COL);
        if (!String.IsNullOrEmpty(str)) colOrder = int.Parse(str);
        str = xml.GetAttribute(XML_EXT_FIELD_ORDER_ROW);
        if (!String.IsNullOrEmpty(str)) rowOrder = int.Parse(str);

        str = xml.GetAttribute(XML_EXT_FIELD_ORDER_CELLC);
        cellCol = (String.IsNullOrEmpty(str) ? -1 : int.Parse(str));
        str = xml.GetAttribute(XML_EXT_FIELD_ORDER_CELLR);
        if (!String.IsNullOrEmpty(str)) cellRow = int.Parse(str);

        str = xml.GetAttribute(XML_EXT_FIELD_WIDTH);
        width = (String.IsNullOrEmpty(str) ? -1 : int.Parse(str));
        str = xml.GetAttribute(XML_EXT_FIELD_HEIGHT);
        height = (String.IsNullOrEmpty(str) ? 1 : int.Parse(str));

        format = xml.GetAttribute(XML_EXT_FIELD_FORMAT);
        fontColor = xml.GetAttribute(XML_EXT_FIELD_FONT_COLOR);
        fontStyle = xml.GetAttribute(XML_EXT_FIELD_FONT_STYLE);
        align = xml.GetAttribute(XML_EXT_FIELD_ALIGN);

        aggregation = xml.GetAttribute(XML_EXT_FIELD_AGGREGATION);
        // "Average" is read as "Avg", so it is written back as "Avg".
        if (aggregation == "Average")
            aggregation = "Avg";

        toggle = xml.GetAttribute(XML_EXT_FIELD_TOGGLE);
        grow = xml.GetAttribute(XML_EXT_FIELD_GROW);

        // Reads on until the first end tag named Field, which is this element's own end tag
        // because each nested field consumes its own. Any other node named Field is a nested start
        // tag and is read by a new ExternalField.
        while (xml.Read())
        {
          if (xml.NodeType == XmlNodeType.EndElement)
          {
            if (xml.Name == XML_EXT_FIELD)
            {
              break;
            }
          }
          else if (xml.Name == XML_EXT_FIELD)
          {
            // Created only with the first child, so a leaf field keeps Fields null; WriteToXml and
            // the collection searches check for that.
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
    /// Output bits assumed when none were stored: 0 when Settings is exactly FOLDER (2), otherwise
    /// OUTPUT_SET (4) for a field with a column name and OUTPUT | OUTPUT_SET (12) for one without.
    /// The test compares the whole Settings value, so FOLDER combined with other bits still gets 4
    /// or 12.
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
    /// Only empties the nested collection; the children themselves are not disposed.
    /// </summary>
    public void Dispose()
    {
      if (this.fields != null)
      {
        this.fields.Clear();
      }
    }

    /// <summary>
    /// Selects which report expression ToReportExpression builds; Summary is an alias of
    /// ForceAggregation, so both take the same branch.
    /// </summary>
    public enum PresentationTypeEnum
    {
        Name,
        Value,
        Aggregation,
        ForceAggregation,
        MatrixAggregation,
        /// <summary>A summary row: every field aggregated, as ForceAggregation.</summary>
        Summary = ForceAggregation
    }

    /// <summary>
    /// Writes the shorter external form. Id appears only when non-zero, Settings only with a
    /// formula, and Type is cut to its low four bits, e.g. 0x13 is written as 3. Nested fields are
    /// written the same way, and no layout attributes appear.
    /// </summary>
    public void WriteAsExternal(XmlWriter xml)
    {
        xml.WriteStartElement(XML_EXT_FIELD);

        if (Id != 0)
            xml.WriteAttributeString(XML_EXT_FIELD_ID, Id.ToString());

        if (!String.IsNullOrEmpty(columnName))
            xml.WriteAttributeString(XML_EXT_FIELD_COLUMN, columnName);

        if (!String.IsNullOrEmpty(formula))
        {
            xml.WriteAttributeString(XML_EXT_FIELD_FORMULA, formula);
            if (!String.IsNullOrEmpty(InitBlock))
                xml.WriteAttributeString(XML_EXT_FIELD_INIT_BLOCK, InitBlock);
            if (!String.IsNullOrEmpty(FinalBlock))
                xml.WriteAttributeString(XML_EXT_FIELD_FINAL_BLOCK, FinalBlock);
            if (Settings != 0)
                xml.WriteAttributeString(XML_EXT_FIELD_SETTINGS, Settings.ToString());
        }
        xml.WriteAttributeString(XML_EXT_FIELD_TYPE, ((int)type & 0xF).ToString());

        if (convertToDimension >= 0)
            xml.WriteAttributeString(XML_EXT_FIELD_CONVERT, convertToDimension.ToString());

        if (!String.IsNullOrEmpty(Name))
            xml.WriteAttributeString(XML_EXT_FIELD_DESCRIPION, Name);

        foreach (ExternalField field in fields)
            field.WriteAsExternal(xml);

        xml.WriteFullEndElement();
    }

    /// <summary>
    /// With "ExternalAggregation" the formula is rewritten into Sum terms: spaces and CR LF pairs
    /// are dropped, text from the first ';' on is cut, [Result] is removed, and each [X] becomes
    /// Sum(Fields!X.Value). E.g. "[Result] = [C3] + [C4]" gives
    /// "=Sum(Fields!C3.Value)+Sum(Fields!C4.Value)". Any other name wraps this field, e.g. Id 5
    /// with "Max" gives "=Max(Fields!C5.Value)".
    /// </summary>
    private string GenerateExternalFormula(string selectedFunction)
    {
        if (selectedFunction == "ExternalAggregation")
        {
            string aggr = (this.formula == null ? String.Empty : this.formula.Replace(" ", ""));
            aggr = aggr.Replace("\r\n", "");
            int ptr = aggr.IndexOf(';');
            if (ptr > 0)
                aggr = aggr.Substring(0, ptr);
            aggr = aggr.Replace("[Result]", "");
            aggr = aggr.Replace("[", "Sum(Fields!");
            aggr = aggr.Replace("]", ".Value)");
            return aggr;
        }

        return String.Format("={1}(Fields!C{0}.Value)", Id, selectedFunction);
    }

    /// <summary>
    /// Returns an empty string for a field with no positive Id, since the expressions refer to the
    /// field by its Id.
    /// </summary>
    public string ToReportExpression(PresentationTypeEnum type)
    {
        if (Id <= 0) return String.Empty;

        switch (type)
        {
            case PresentationTypeEnum.Name:
                return (!String.IsNullOrEmpty(Name) ? Name : ColumnName);

            case PresentationTypeEnum.Aggregation:
                // SingleValue counts as None. An expression is built only for a set aggregation on
                // a field not converted to a dimension; otherwise the result is empty.
                string presentationType = (aggregation == "SingleValue" ? "None" : aggregation);
                if (String.Compare(presentationType, "None", true) != 0 && !String.IsNullOrEmpty(presentationType) && convertToDimension < 0)
                    return GenerateExternalFormula(presentationType);
                return String.Empty;

            case PresentationTypeEnum.ForceAggregation:
                // A MultiDictionary field shows its first value only when the context holds
                // exactly one group row, and an empty string otherwise.
                if (this.type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.MultiDictionary)
                    return String.Format(
                        "=IIf((ctx is Nothing) OrElse (ctx.GroupRows.Count <> 1), \"\", First(Fields!C{0}.Value))",
                        this.Id);

                // SingleValue becomes Max; with no aggregation, strings, images and converted
                // fields use Max and all other fields Sum.
                string presentationTypeForce = (aggregation == "SingleValue" ? "Max" : aggregation);
                if (String.Compare(aggregation, "None", true) == 0 || String.IsNullOrEmpty(aggregation))
                    presentationTypeForce = (Type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.String || Type == ColumnBase.ExternalTypeEnum.Image || ConvertToDimension >= 0 ? "Max" : "Sum");
                return GenerateExternalFormula(presentationTypeForce);

            case PresentationTypeEnum.MatrixAggregation:
                string presentationTypeMatrix;
                // With no aggregation, non-bottom cells get Nothing for string and MultiDictionary
                // fields and nullDouble otherwise. With an aggregation they get its formula minus
                // the first character, which for the Fields form is the leading '='. E.g. Id 7
                // with Sum gives "=IIF(ctx.IsBottom, Fields!C7.Value, Sum(Fields!C7.Value))".
                if (String.IsNullOrEmpty(aggregation) || String.Compare(aggregation, "None", true) == 0)
                    presentationTypeMatrix =
                        (this.type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.String ||
                         this.type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.MultiDictionary
                            ? "Nothing"
                            : "nullDouble");
                else
                {
                    presentationTypeMatrix = GenerateExternalFormula(aggregation == "SingleValue" ? "Max" : aggregation);
                    if (presentationTypeMatrix.Length > 0)
                        presentationTypeMatrix = presentationTypeMatrix.Substring(1);
                }

                return String.Format("=IIF(ctx.IsBottom, Fields!C{0}.Value, {1})", Id,
                                     presentationTypeMatrix);
            // The Value presentation, e.g. "=Fields!C7.Value" for Id 7.
            default:
                return String.Format("=Fields!C{0}.Value", Id);
        }
    }

    /// <summary>
    /// Falls back to the column name when Name is null or empty.
    /// </summary>
    public override string ToString()
    {
      if (!string.IsNullOrEmpty(this.Name))
        return this.Name;
      else
        return this.columnName;
    }
  }
}
