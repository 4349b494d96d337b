/*
 * A named macro with a text value and an optional reference column, stored as a Macro element.
 * Evaluate fills EvaluatedValue once, with the text itself, a set of distinct strings, numbers or
 * dates parsed from its lines, or values from a referenced column's loaded measure. Those measure
 * values are kept either as distinct values or, for names starting with XML: or JSON:, as one XML
 * or JSON text of all rows. The Collect methods read the measure row by row and skip the
 * NULL_DOUBLE value in numeric cells.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Text;
  using System.Xml;
  using CyraVex.DataEngine;

  public class ExternalMacro
  {
    internal const string XML_EXT_MACRO = "Macro";
    private const string XML_EXT_MACRO_NAME = "Name";
    private const string XML_EXT_MACRO_VALUE = "Value";
    private const string XML_EXT_MACRO_REFERENCE = "Reference";
    /// <summary>
    /// A numeric cell value that the collect methods skip as absent.
    /// </summary>
    private const double NULL_DOUBLE = -1e+307;

    private string name;
    private string value;
    private int referenceColumn;
    private object evaluatedValue;

    /// <summary>
    /// Name and Value start empty; their setters also turn null into an empty string.
    /// </summary>
    public ExternalMacro()
    {
      this.name = string.Empty;
      this.value = string.Empty;
    }

    internal ExternalMacro(XmlReader xml)
    {
      this.ReadFromXml(xml);
    }

    public string Name
    {
      get
      {
        return this.name;
      }

      set
      {
        this.name = value == null ? string.Empty : value;
      }
    }

    public string Value
    {
      get
      {
        return this.value;
      }

      set
      {
        this.value = value == null ? string.Empty : value;
      }
    }

    public int ReferenceColumn
    {
      get
      {
        return this.referenceColumn;
      }

      set
      {
        this.referenceColumn = value;
      }
    }

    /// <summary>
    /// A macro with an empty name is not written. Reference is left out when 0, and ReadFromXml
    /// then keeps referenceColumn at its current value.
    /// </summary>
    public void WriteToXml(XmlWriter xml)
    {
      if (!string.IsNullOrEmpty(this.name))
      {
        xml.WriteStartElement(XML_EXT_MACRO);
        xml.WriteAttributeString(XML_EXT_MACRO_NAME, this.name);
        if (this.referenceColumn != 0)
          xml.WriteAttributeString(XML_EXT_MACRO_REFERENCE, this.referenceColumn.ToString());
        xml.WriteAttributeString(XML_EXT_MACRO_VALUE, this.Value);
        xml.WriteFullEndElement();
      }
    }

    /// <summary>
    /// Moves to the next Macro element if needed; when none is found nothing is changed.
    /// </summary>
    public void ReadFromXml(XmlReader xml)
    {
      if (xml.Name != XML_EXT_MACRO)
      {
        xml.ReadToFollowing(XML_EXT_MACRO);
      }

      if (xml.Name == XML_EXT_MACRO)
      {
        this.Name = xml.GetAttribute(XML_EXT_MACRO_NAME);
        this.Value = xml.GetAttribute(XML_EXT_MACRO_VALUE);

        string refer = xml.GetAttribute(XML_EXT_MACRO_REFERENCE);
        if (refer != null)
        {
          this.referenceColumn = int.Parse(refer);
        }
      }
    }

    internal object EvaluatedValue
    {
      get
      {
        return this.evaluatedValue;
      }

      set
      {
        this.evaluatedValue = value;
      }
    }

    /// <summary>
    /// Does nothing once EvaluatedValue is set. Returns null when done, or the measure when it has
    /// no loaded rows yet; in that case EvaluatedValue stays null, so a later call evaluates again.
    /// </summary>
    internal MeasureSpace Evaluate(DataSpace dataSpace)
    {
      if (this.evaluatedValue != null)
      {
        return null;
      }

      // Reference 0 means a plain text macro whose value is used as is.
      if (this.referenceColumn == 0)
      {
        this.evaluatedValue = this.value;
        return null;
      }

      HashSet<object> uniqueValues = new HashSet<object>();
      
      // A negative reference parses the value's lines, split on CR and LF with empty lines
      // dropped. -1 keeps distinct strings, -2 distinct invariant-culture numbers and -3 distinct
      // dates. Lines that do not parse, and any other negative reference, add nothing.
      if (this.referenceColumn < 0)
      {
        foreach (string line in this.value.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
          double number;
          bool valid;
          DateTime date;

          switch (this.referenceColumn)
          {
            case -1:
              if (!uniqueValues.Contains(line))
              {
                uniqueValues.Add(line);
              }
              break;
            case -2:
              valid = double.TryParse(line, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out number);

              if (valid && !uniqueValues.Contains(number))
              {
                uniqueValues.Add(number);
              }
              break;
            case -3:
              valid = false;
              // A date is first tried with current-culture DateTime parsing; failing that, a plain
              // integer n is taken as FromOADate(n + 2), e.g. "10" becomes FromOADate(12).
              if (DateTime.TryParse(line, out date))
              {
                valid = true;
              }
              else
              {
                int dateNumber;
                if (valid = int.TryParse(line, out dateNumber))
                {
                  date = DateTime.FromOADate(2 + dateNumber);
                }
              }

              if (valid && !uniqueValues.Contains(date))
              {
                uniqueValues.Add(date);
              }
              break;
          }
        }
      }
      else
      {
        // Without a data space, or without a column named C plus the reference (e.g. C4 for 4),
        // the macro falls back to its text value.
        if (dataSpace == null)
        {
          this.evaluatedValue = this.value;
          return null;
        }

        int index = dataSpace.ConvertNameToIndex("C" + this.referenceColumn.ToString());
        if (index < 0)
        {
          this.evaluatedValue = this.value;
          return null;
        }

        ColumnBase column = dataSpace.Columns[index];
        MeasureSpace measure = column.Space as MeasureSpace;

        if (measure.LoadedRows <= 0)
        {
          return measure;
        }

        // The prefix must be at the very start of the name, compared ordinally.
        if (this.name.IndexOf("XML:", StringComparison.Ordinal) == 0)
        {
          this.evaluatedValue = this.CollectSpaceXML(measure);
          return null;
        }

        if (this.name.IndexOf("JSON:", StringComparison.Ordinal) == 0)
        {
          this.evaluatedValue = this.CollectSpaceJSON(measure);
          return null;
        }

        this.CollectValues(measure, column, uniqueValues);
      }

      this.evaluatedValue = uniqueValues;
      return null;
    }

    /// <summary>
    /// Numeric columns add distinct numbers, or distinct dates via FromOADate(value + 2) when the
    /// external type is Date. String columns go through CollectStringOrArray, and other column
    /// types add nothing.
    /// </summary>
    private void CollectValues(MeasureSpace measure, ColumnBase column, HashSet<object> uniqueValues)
    {
      bool isDateTime;
      ColumnBase.ColumnType columnType = column.BasicDataType;

      switch (columnType)
      {
        case ColumnBase.ColumnType.type_Double:

          isDateTime = column.ExternalType == ColumnBase.ExternalTypeEnum.Date;
          for (int row = 0; row < measure.LoadedRows; row++)
          {
            double value = column.doubleData[row].Value;
            if (value != NULL_DOUBLE)
            {
              if (isDateTime)
              {
                DateTime date = DateTime.FromOADate(value + 2);

                if (!uniqueValues.Contains(date))
                {
                  uniqueValues.Add(date);
                }
              }
              else if (!uniqueValues.Contains(value))
              {
                uniqueValues.Add(value);
              }
            }
          }
          break;
        case ColumnBase.ColumnType.type_String:
          this.CollectStringOrArray(measure, column, uniqueValues);
          break;
      }
    }

    /// <summary>
    /// Chooses how each cell is split. A name starting ARRAY&lt; and longer than 8 characters picks
    /// by its seventh character: N numbers, D dates, S strings, anything else objects. Otherwise
    /// the low four bits of the column's Flag description decide, and 0 keeps each cell whole.
    /// </summary>
    private void CollectStringOrArray(MeasureSpace measure, ColumnBase column, HashSet<object> uniqueValues)
    {
      int arrayType = 0;

      if (this.name.IndexOf("ARRAY<", StringComparison.Ordinal) == 0 && this.name.Length > 8)
      {
        arrayType = this.name[6] == 'N' ? 1 : this.name[6] == 'D' ? 2 : this.name[6] == 'S' ? 3 : 4;
      }

      if (arrayType == 0)
      {
        string setting = measure.DataSpace.Descriptions.GetDescription(column.Name + "Flag");
        // E.g. a description of "33" gives 33 & 15 = 1, numbers, while "5" gives 5 and falls to
        // the object case; a missing description gives 0.
        arrayType = ExternalContractFlag.GetType(string.IsNullOrEmpty(setting) ? 0 : int.Parse(setting));
      }

      for (int row = 0; row < measure.LoadedRows; row++)
      {
        string value = column.stringData[row];

        switch (arrayType)
        {
          case 0:
            // Each whole cell is added once; HashSet also accepts a null cell.
            if (!uniqueValues.Contains(value))
            {
              uniqueValues.Add(value);
            }

            break;
          case 1:
            foreach (double element in arrayConvert.ToNumbers(value))
            {
              if (!uniqueValues.Contains(element))
              {
                uniqueValues.Add(element);
              }
            }
            break;
          case 2:
            foreach (DateTime element in arrayConvert.ToDates(value))
            {
              if (!uniqueValues.Contains(element))
              {
                uniqueValues.Add(element);
              }
            }
            break;
          case 3:
            foreach (string element in arrayConvert.ToStrings(value))
            {
              if (!uniqueValues.Contains(element))
              {
                uniqueValues.Add(element);
              }
            }
            break;
          default:
            foreach (object element in arrayConvert.ToObjects(value))
            {
              if (!uniqueValues.Contains(element))
              {
                uniqueValues.Add(element);
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Builds one element per loaded row, named after the text following XML:. Each row holds one
    /// child per non-formula column with a non-empty string or a non-skipped number. Child names
    /// are the escaped column text, prefixed with the part of the name up to its first colon, e.g.
    /// XML:ns:Row gives &lt;ns:Row&gt;&lt;ns:Price&gt;…&lt;/ns:Price&gt;&lt;/ns:Row&gt;.
    /// </summary>
    private string CollectSpaceXML(MeasureSpace measure)
    {
      string name = this.name.Substring(4);
      int index = name.IndexOf(':');
      string textN = index > 0 ? name.Substring(0, index + 1) : string.Empty;
      StringBuilder result = new StringBuilder();

      for (int rowIndex = 0; rowIndex < measure.LoadedRows; rowIndex++)
      {
        result.Append("<").Append(name).Append(">");

        for (int colIndex = 0; colIndex < measure.LoadedColumns; colIndex++)
        {
          ColumnBase column = measure.Columns[colIndex];
          if (column.Formula == null)
          {
            // The string value wins; the number is used only when the string cell is missing or
            // empty.
            if (column.stringData != null && !string.IsNullOrEmpty(column.stringData[rowIndex]))
            {
              result.Append("<").Append(textN).Append(EscapingHelper.XMLString(column.Text)).Append(">");
              result.Append(EscapingHelper.XMLString(column.stringData[rowIndex]));
              result.Append("</").Append(textN).Append(EscapingHelper.XMLString(column.Text)).Append(">");
            }
            else if (column.doubleData != null)
            {
              doubleType value = column.doubleData[rowIndex];
              if (value != (doubleType)NULL_DOUBLE)
              {
                result.Append("<").Append(textN).Append(EscapingHelper.XMLString(column.Text)).Append(">");
                // Dates are written from FromOADate(value + 2) as yyyy-MM-ddTHH:mm:ss.fff, other
                // numbers with XmlConvert's culture-independent text.
                if (column.ExternalType == ColumnBase.ExternalTypeEnum.Date)
                {
                  result.Append(DateTime.FromOADate(value.Value + 2).ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                }
                else
                {
                  result.Append(XmlConvert.ToString(value.Value));
                }

                result.Append("</").Append(textN).Append(EscapingHelper.XMLString(column.Text)).Append(">");
              }
            }
          }
        }

        result.Append("</").Append(name).AppendLine(">");
      }

      return result.ToString();
    }

    /// <summary>
    /// Writes one object per loaded row, separated by commas with no surrounding brackets. Keys are
    /// the escaped column text, and values are quoted strings, quoted dates or bare numbers, chosen
    /// as in the XML form.
    /// </summary>
    private string CollectSpaceJSON(MeasureSpace measure)
    {
      StringBuilder result = new StringBuilder();

      for (int rowIndex = 0; rowIndex < measure.LoadedRows; rowIndex++)
      {
        int valueCount = 0;
        if (rowIndex > 0)
        {
          result.AppendLine(",");
        }

        result.AppendLine("{");

        for (int colIndex = 0; colIndex < measure.LoadedColumns; colIndex++)
        {
          ColumnBase column = measure.Columns[colIndex];
          if (column.Formula == null)
          {
            if (column.stringData != null && !string.IsNullOrEmpty(column.stringData[rowIndex]))
            {
              // valueCount puts a comma before every pair but the first in a row; a row with no
              // values becomes an empty object.
              if (valueCount++ > 0)
              {
                result.AppendLine(",");
              }

              result.Append('"').Append(EscapingHelper.JSONString(column.Text)).Append('"').Append(" : ").Append('"').Append(EscapingHelper.JSONString(column.stringData[rowIndex])).Append('"');
            }
            else if (column.doubleData != null)
            {
              doubleType value = column.doubleData[rowIndex];

              if (value != (doubleType)NULL_DOUBLE)
              {
                if (valueCount++ > 0)
                {
                  result.AppendLine(",");
                }

                result.Append('"').Append(EscapingHelper.JSONString(column.Text)).Append('"').Append(" : ");
                if (column.ExternalType == ColumnBase.ExternalTypeEnum.Date)
                {
                  result.Append('"').Append(DateTime.FromOADate(value.Value + 2).ToString("yyyy-MM-ddTHH:mm:ss.fff")).Append('"');
                }
                else
                {                  
                  result.Append(XmlConvert.ToString(value.Value));
                }
              }
            }
          }
        }

        result.AppendLine().Append("}");
      }

      return result.ToString();
    }
  }
}
