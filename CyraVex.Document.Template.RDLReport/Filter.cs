/*
 * Represents one filter condition: an expression, an operator and a list of comparison values,
 * loaded from and written to a Filter element. The expression and the operator are fixed by the
 * constructor or by LoadFromXML, while the value list can be replaced. Write checks that the value
 * count fits the operator and writes nothing when it does not.
 */
namespace CyraVex.Document.Template.RDLReport
{
  using System;
  using sysGenColl = System.Collections.Generic;

  #region Filter class
  /// <summary>
  /// Filter class
  /// </summary>
  public class Filter
  {
    internal const string XmlName = "Filter";
    #region Fields
    // Elements
    private string filterExpression; // existing element name FilterExpression
    private OperatorEnum oper;   // existing element name Operator
    private sysGenColl.List<string> filterValues;   // existing element name FilterValue
    #endregion

    #region Constructors
    /// <summary>
    /// Filter
    /// </summary>
    public Filter()
    {
      // Every constructor chains here, so filterValues is non-null unless the FilterValues setter
      // replaces it with null.
      filterValues = new System.Collections.Generic.List<string>();
    }

    /// <summary>
    /// Filter
    /// </summary>
    /// <param name="filterExpression"></param>
    /// <param name="oper"></param>
    public Filter(string filterExpression, OperatorEnum oper)
      : this()
    {
      this.filterExpression = filterExpression;
      this.oper = oper;
    }

    /// <summary>
    /// Filter
    /// </summary>
    /// <param name="node"></param>
    public Filter(System.Xml.XmlNode node)
      : this()
    {
      LoadFromXML(node);
    }
    #endregion

    #region Properties
    /// <summary>
    /// FilterExpression
    /// </summary>
    public string FilterExpression
    {
      get { return this.filterExpression; }
    }

    /// <summary>
    /// Operator
    /// </summary>
    public OperatorEnum Operator
    {
      get { return this.oper; }
    }

    /// <summary>
    /// FilterValues
    /// </summary>
    public sysGenColl.List<string> FilterValues
    {
      get { return this.filterValues; }
      set { this.filterValues = value; }
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes the XML representation of this Filter object to the current XmlWriter state
    /// </summary>
    /// <param name="writer"></param>
    public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
    {
      if (this.FilterValues == null)
        return;

      // Between needs exactly two values and any other operator exactly one. For example, Between
      // with one value, or another operator with two values, produces no element at all and raises
      // no error.
      if (this.Operator == OperatorEnum.Between && FilterValues.Count != 2)
        return;
      else if (this.Operator != OperatorEnum.Between && FilterValues.Count != 1)
        return;

      writer.WriteStartElement(XmlName);
      writer.WriteElementString("FilterExpression", FilterExpression);
      writer.WriteElementString("Operator", Operator.ToString());
      // The values are wrapped in a FilterValues element, with one FilterValue child for each
      // value, in list order.
      writer.WriteStartElement("FilterValues");
      foreach (string val in this.FilterValues)
      {
        writer.WriteElementString("FilterValue", val);
      }
      writer.WriteEndElement();
      writer.WriteEndElement();
    }
    #endregion

    #region LoadFromXML
    /// <summary>
    /// LoadFromXML
    /// </summary>
    /// <param name="node"></param>
    public void LoadFromXML(System.Xml.XmlNode node)
    {
      if (node == null || node.Name != XmlName)
        return;

      foreach (System.Xml.XmlNode child in node.ChildNodes)
      {
        if (child.Name == "FilterExpression")
        {
          this.filterExpression = child.InnerText;
        }
        else if (child.Name == "Operator")
        {
          // Unlike the values, this has no empty check; an empty or unknown operator name makes
          // Enum.Parse throw.
          this.oper = (OperatorEnum)Enum.Parse(typeof(OperatorEnum), child.InnerText);
        }
        else if (child.Name == "FilterValues")
        {
          foreach (System.Xml.XmlNode value in child.ChildNodes)
          {
            // Values are appended to the existing list and empty ones are dropped, which can
            // change the count that Write checks. For example, Between with one empty value loads
            // as a single value and is then not written.
            if (value.Name == "FilterValue" && !string.IsNullOrEmpty(value.InnerText))
              this.filterValues.Add(value.InnerText);
          }
        }
      }
    }
    #endregion
  }
  #endregion
}
