/*
 * Holds a dimension space name, a group identifier string and a value kind, and converts them to
 * and from a small XML fragment. The string constructor parses that fragment and ToString writes
 * it, so the text ToString produces can be passed back to the constructor to rebuild an equal
 * object.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Types;

namespace CyraVex.Designer.RDLReport.Types
{
  public class ParameterSelectionGroup
  {
    public enum ObjectSelectionValueType
    {
      Name,
      IdStr
    }

    /// <summary>
    /// Root element written by ToString; the parser does not check it and only reacts to the three
    /// child names.
    /// </summary>
    private const string NodeSelection = "Selection";
    private const string NodeDimensionSpaceName = "DimensionSpaceName";
    private const string NodeGroupIdStr = "GroupIdStr";
    private const string NodeValueType = "ValueType";

    private string dimensionSpaceName = string.Empty;
    public string DimensionSpaceName
    {
      get { return dimensionSpaceName; }
      set { dimensionSpaceName = value; }
    }

    private string groupIdStr = string.Empty;
    public string GroupIdStr
    {
      get { return groupIdStr; }
      set { groupIdStr = value; }
    }

    private ObjectSelectionValueType valueType;
    public ObjectSelectionValueType ValueType
    {
      get { return valueType; }
      set { valueType = value; }
    }

    public ParameterSelectionGroup()
    {
    }

    /// <summary>
    /// Elements are matched by name at any depth and in any order; a name that appears more than
    /// once keeps its last value.
    /// </summary>
    public ParameterSelectionGroup(string data)
    {
      XmlTextReader xmlReader = new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(data)));
      // With no resolver, the reader fetches no external DTDs or entities referenced by the input.
      xmlReader.XmlResolver = null;
      try
      {
        while (xmlReader.Read())
        {
          if (xmlReader.NodeType != XmlNodeType.Element)
            continue;

          switch (xmlReader.Name)
          {
            case NodeDimensionSpaceName:
              dimensionSpaceName = xmlReader.ReadString();
              break;

            case NodeGroupIdStr:
              groupIdStr = xmlReader.ReadString();
              break;

            case NodeValueType:
              string nodeValueStr = xmlReader.ReadString();
              // Enum.Parse throws on a name other than Name or IdStr; the catch below then reports
              // the whole input, and fields read before the error keep their values.
              valueType = (ObjectSelectionValueType) Enum.Parse(typeof (ObjectSelectionValueType), nodeValueStr);
              break;
          }
        }
      }
      catch (Exception)
      {
        // Parse errors, including malformed XML, are shown to the user rather than thrown, so the
        // object is always constructed.
        MessageBox.Show("ParameterSelectionGroup contains wrong definition: " + data);
      }
    }

    public override string ToString()
    {
      MemoryStream m = new MemoryStream();
      XmlTextWriter xmlWriter = new XmlTextWriter(m, Encoding.UTF8);

      xmlWriter.WriteStartElement(NodeSelection);

      xmlWriter.WriteStartElement(NodeDimensionSpaceName);
      xmlWriter.WriteString(dimensionSpaceName);
      xmlWriter.WriteEndElement();

      xmlWriter.WriteStartElement(NodeGroupIdStr);
      xmlWriter.WriteString(groupIdStr);
      xmlWriter.WriteEndElement();

      xmlWriter.WriteStartElement(NodeValueType);
      xmlWriter.WriteString(valueType.ToString());
      xmlWriter.WriteEndElement();

      xmlWriter.WriteEndElement();

      xmlWriter.Flush();
      // GetBuffer returns the whole backing array, which can extend past the written length with
      // zero bytes; TrimEnd removes the decoded null characters they produce.
      return Encoding.UTF8.GetString(m.GetBuffer()).TrimEnd('\0');
    }
  }
}
