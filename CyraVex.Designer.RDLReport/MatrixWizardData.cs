using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using CyraVex.Client;
using DalnoVo.Controls.Wizard;
using CyraVex.DataEngine;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Shared;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Util;


namespace CyraVex.Designer.RDLReport
{
  //** Stores data collected in wizard for creation RDLReport Matrix element
  public class MatrixWizardData : ICloneable
  {

    //** Property: ElementName - Name of element, associated with result of wizard.
    public string ElementName { get { return elementName; } set { elementName = value; } }

    //** Property: MeasureSpaceName - Name of MeasureSpace, used in wizard.
    public string MeasureSpaceName { get { return measureSpaceName; } set { measureSpaceName = value; } }

    //** Property: AvailableFields - All fields, that used in wizard.
    public WizardFields AvailableFields { get { return availableFields; } set { availableFields = value; } }

    //** Property: ColumnGroupings - Fields, that are used as grouping in columns (on top of matrix).
    public WizardFields ColumnGroupings { get { return columnGroupings; } set { columnGroupings = value; } }

    //** Property: RowGroupings - Fields, that are used as grouping in rows (on matrix side).
    public WizardFields RowGroupings { get { return rowGroupings; } set { rowGroupings = value; } }

    //** Property: Values - Values that should be calculated now, aggregate function with field name.
    public WizardFields Values { get { return values; } set { values = value; } }

    //** Property: ValuesInRows - Connection: if True - Values in Rows, else Values in Columns.
    public bool ValuesInRows { get { return valuesInRows; } set { valuesInRows = value; } }

    //** Property: SummaryInColumns - Determines whether matrix will calculate values in Columns grouping.
    public bool SummaryInColumns { get { return summaryInColumns; } set { summaryInColumns = value; } }

    //** Property: SummaryInRows - Determines whether matrix will calculate values in Rows grouping.
    public bool SummaryInRows { get { return summaryInRows; } set { summaryInRows = value; } }

    //** Property: SummaryOnEnd - Where matrix will place total, on end (right, bottom) or on start (left, top).
    public bool SummaryOnEnd { get { return summaryOnEnd; } set { summaryOnEnd = value; } }

    //** Property: SwitchOnDrillDown - Determines whether matrix will change view on drill down.
    public bool SwitchOnDrillDown { get { return switchOnDrillDown; } set { switchOnDrillDown = value; } }

    //** Property: ExpandAllGroups - Determines whether matrix will expand all group level on first view
    public bool ExpandAllGroups { get { return expandAllGroups; } set { expandAllGroups = value; } }

    //** Property: Style - Name of matrix color style.
    public string Style { get { return style; } set { style = value; } }

    /// <summary>
    /// These defaults are what a new wizard starts with, and they are also what FromXml keeps for
    /// any element that is not in the XML.
    /// </summary>
    private string elementName = "";
    private string measureSpaceName = "";
    private WizardFields availableFields = new WizardFields();
    private WizardFields columnGroupings = new WizardFields();
    private WizardFields rowGroupings = new WizardFields();
    private WizardFields values = new WizardFields();
    private bool valuesInRows = true;
    private bool summaryInColumns = true;
    private bool summaryInRows = true;
    private bool summaryOnEnd = true;
    private bool switchOnDrillDown = true;
    private bool expandAllGroups = true;
    private string style = "Slate";


    //** Constructor: Initializes empty MatrixWizardData.
    public MatrixWizardData()
    {
    }


    //***** Constructor: Initializes MatrixWizardData and Imports it from xml.
    public MatrixWizardData(XmlReader xml)
    {
      FromXml(xml);
    }

    //** Method: Imports MatrixWizardData from xml.
    public void FromXml(XmlReader xml)
    {
      // Read element Name
      XmlUtil.ReadTo(xml, "ElementName");
      // Each ReadTo is followed by a name check, so a missing element leaves that field at its
      // default and reading goes on with the next one. The checks assume the order that ToXml
      // writes.
      if (xml.Name == "ElementName") elementName = xml.ReadElementContentAsString();

      // Read element MeasureSpaceName
      XmlUtil.ReadTo(xml, "MeasureSpaceName");
      if (xml.Name == "MeasureSpaceName") measureSpaceName = xml.ReadElementContentAsString();

      // Read element AvailableFields
      XmlUtil.ReadTo(xml, "AvailableFields");
      if (xml.Name == "AvailableFields") availableFields = new WizardFields(xml);

      // Read element ColumnGroupings
      XmlUtil.ReadTo(xml, "ColumnGroupings");
      if (xml.Name == "ColumnGroupings") columnGroupings = new WizardFields(xml);

      // Read element RowGroupings
      XmlUtil.ReadTo(xml, "RowGroupings");
      if (xml.Name == "RowGroupings") rowGroupings = new WizardFields(xml);

      // Read element Values
      XmlUtil.ReadTo(xml, "Values");
      if (xml.Name == "Values") values = new WizardFields(xml);

      // Read element ValuesInRows
      XmlUtil.ReadTo(xml, "ValuesInRows");
      // Booleans are read as XML booleans, which accept true, false, 1 and 0; any other text
      // throws.
      if (xml.Name == "ValuesInRows") valuesInRows = xml.ReadElementContentAsBoolean();

      // Read element SummaryInColumns
      XmlUtil.ReadTo(xml, "SummaryInColumns");
      if (xml.Name == "SummaryInColumns") summaryInColumns = xml.ReadElementContentAsBoolean();

      // Read element SummaryInRows
      XmlUtil.ReadTo(xml, "SummaryInRows");
      if (xml.Name == "SummaryInRows") summaryInRows = xml.ReadElementContentAsBoolean();

      // Read element SummaryOnEnd
      XmlUtil.ReadTo(xml, "SummaryOnEnd");
      if (xml.Name == "SummaryOnEnd") summaryOnEnd = xml.ReadElementContentAsBoolean();

      // Read element SwitchOnDrillDown
      XmlUtil.ReadTo(xml, "SwitchOnDrillDown");
      if (xml.Name == "SwitchOnDrillDown") switchOnDrillDown = xml.ReadElementContentAsBoolean();

      // Read element ExpandAllGroups
      XmlUtil.ReadTo(xml, "ExpandAllGroups");
      if (xml.Name == "ExpandAllGroups") expandAllGroups = xml.ReadElementContentAsBoolean();

      // Read element Style
      XmlUtil.ReadTo(xml, "Style");
      if (xml.Name == "Style") style = xml.ReadElementContentAsString();
    }


    //** Method: Exports MatrixWizardData to xml.
    public void ToXml(XmlWriter xml)
    {
      // The wrapping element name is what WizardsData.FromXml looks for to pick this type, so the
      // two must stay the same.
      xml.WriteStartElement("MatrixWizardData");

      xml.WriteElementString("ElementName", elementName);
      xml.WriteElementString("MeasureSpaceName", measureSpaceName);
      xml.WriteStartElement("AvailableFields");
      availableFields.ToXml(xml);
      xml.WriteEndElement();
      xml.WriteStartElement("ColumnGroupings");
      columnGroupings.ToXml(xml);
      xml.WriteEndElement();
      xml.WriteStartElement("RowGroupings");
      rowGroupings.ToXml(xml);
      xml.WriteEndElement();
      xml.WriteStartElement("Values");
      values.ToXml(xml);
      xml.WriteEndElement();

      // Written as lowercase literals so that ReadElementContentAsBoolean can read them back.
      xml.WriteElementString("ValuesInRows", valuesInRows ? "true" : "false");
      xml.WriteElementString("SummaryInColumns", summaryInColumns ? "true" : "false");
      xml.WriteElementString("SummaryInRows", summaryInRows ? "true" : "false");
      xml.WriteElementString("SummaryOnEnd", summaryOnEnd ? "true" : "false");
      xml.WriteElementString("SwitchOnDrillDown", switchOnDrillDown ? "true" : "false");
      xml.WriteElementString("ExpandAllGroups", expandAllGroups ? "true" : "false");
      xml.WriteElementString("Style", style);
      xml.WriteEndElement();
    }


    //** Method: Creates copy of current MatrixWizardData.
    public object Clone()
    {
      // Copying goes through a full XML round trip, so the clone shares no WizardFields instance
      // with this object and only holds what ToXml writes and FromXml reads back.
      MemoryStream ms = new MemoryStream();
      XmlWriter xml = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
      ToXml(xml);
      // Flush is needed before reading the buffer back, otherwise part of the written XML can
      // still sit in the writer and the copy would lose its trailing elements.
      xml.Flush();
      // GetBuffer returns the whole internal buffer, which can be longer than the written bytes;
      // the reader stops at the closing MatrixWizardData tag, so the unused tail is never parsed.
      XmlReader xmlr = new XmlTextReader(new MemoryStream(ms.GetBuffer()));
      MatrixWizardData newData = new MatrixWizardData();
      newData.FromXml(xmlr);
      return newData;
    }
  }


  //** Contains data, that was collected by wizard for last report
  public class WizardsData : Dictionary<string, Object>
  {

    //** Constructor: Initializes empty WizardsData.
    public WizardsData()
    {
    }


    //** Constructor: Initializes WizardsData and Imports it from xml.
    public WizardsData(XmlReader xml)
    {
      FromXml(xml);
    }


    //** Method: Imports WizardsData from xml.
    public void FromXml(XmlReader xml)
    {
      // Existing entries are cleared first, so loading replaces the dictionary contents instead of
      // merging into them.
      this.Clear();
      XmlUtil.ReadTo(xml, "WizardsData");

      // The loop checks the current node before calling Read, so a child element that the ReadTo
      // call already positioned on is not skipped.
      do
      {
        // IsStartElement is tested so that closing tags of the same name do not start a second
        // read.
        if (xml.Name == "ListWizardData" && xml.IsStartElement())
        {
          ListWizardData lwd = null;
          try
          {
            lwd = new ListWizardData(xml);
          }
          finally
          {
            // Add throws on a duplicate ElementName, so two wizard results for the same element
            // name in one file stop the load at that point.
            if (lwd != null) this.Add(lwd.ElementName, lwd);
          }
        }
        if (xml.Name == "TableWizardData" && xml.IsStartElement())
        {
          TableWizardData twd = null;
          try
          {
            twd = new TableWizardData(xml);
          }
          finally
          {
            if (twd != null) this.Add(twd.ElementName, twd);
          }
        }
        if (xml.Name == "MatrixWizardData" && xml.IsStartElement())
        {
          MatrixWizardData twd = null;
          try
          {
            twd = new MatrixWizardData(xml);
          }
          finally
          {
            if (twd != null) this.Add(twd.ElementName, twd);
          }
        }
        // The loop ends at the closing WizardsData tag, or at once for an empty WizardsData
        // element, so nodes after it are left to the caller.
        if (xml.Name == "WizardsData" && (!xml.IsStartElement() || xml.IsEmptyElement))
        {
          break; //assume when returned to WizardsData parent
        }
      } while (xml.Read());

    }


    //** Method: Exports WizardsData to xml.
    public void ToXml(XmlWriter xml)
    {
      xml.WriteStartElement("WizardsData");
      // Only the three known wizard data types are written; any other value stored in the
      // dictionary is skipped without notice, so it will not come back after a save and load.
      foreach (Object obj in this.Values)
      {
        // Types are checked in this order, and only the first one that matches writes the entry.
        if (obj is ListWizardData) ((ListWizardData)obj).ToXml(xml);
        else if (obj is TableWizardData) ((TableWizardData)obj).ToXml(xml);
        else if (obj is MatrixWizardData) ((MatrixWizardData)obj).ToXml(xml);
      }
      xml.WriteEndElement();
    }


  }



}
