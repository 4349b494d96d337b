/*
 * Writes the XML scheme that DataSpace.LoadScheme reads, after refreshing UnifiedSettings. The
 * root DataSpace element holds an entry per dimension ("D" plus id) and per measure ("M" plus id).
 * Each measure entry holds a column per non-folder field ("C" plus id) and one per reference, and
 * the dictionaries and a Descriptions block follow. The returned MemoryStream's buffer is passed
 * to LoadScheme by GetDataSpace.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using CyraVex.DataEngine;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    public partial class ExternalDataSpace : IDisposable
    {
        /// <summary>
        /// Writes a Column element for every non-folder field and recurses into subfields. level
        /// grows only below non-folder fields, so folders do not change it. path grows only through
        /// folders with Settings bit 8.
        /// </summary>
        private void AddColumns(ExternalFieldCollection fields, XmlTextWriter xml, int level, string path)
        {
            if (fields == null)
                return;
            for (int i = 0; i < fields.Count; i++)
            {
                ExternalField field = fields[i];
                bool externalField = (field.Settings & (int)ExternalField.FieldSettings.FOLDER) == 0;
                if (externalField)
                {
                    xml.WriteStartElement("Column");
                    xml.WriteAttributeString("Name", "C" + field.Id.ToString());
                    xml.WriteAttributeString("Text", field.ToString());
                    if (path != null)
                        xml.WriteAttributeString("Path", path);
                    xml.WriteAttributeString("ExtType", ((int)field.Type).ToString());
                    xml.WriteAttributeString("Settings", field.UnifiedSettings.ToString());
                    // Text fields become string columns; every other external type is stored as a
                    // double.
                    ColumnBase.ColumnType columnType = (field.Type == ColumnBase.ExternalTypeEnum.TEXT) ? ColumnBase.ColumnType.type_String : ColumnBase.ColumnType.type_Double;
                    // A ConvertToDimension of 0 or more marks the column for conversion, but only
                    // a positive value names a "D" dimension. Only level-0 fields get
                    // dimensionFlag.
                    if (field.ConvertToDimension >= 0)
                    {
                        if (field.ConvertToDimension > 0)
                            xml.WriteAttributeString("Ref", "D" + field.ConvertToDimension.ToString());
                        columnType |= ColumnBase.ColumnType.convertToDimension;
                        if (level == 0)
                            columnType |= ColumnBase.ColumnType.dimensionFlag;
                    }
                    xml.WriteAttributeString("Type", ((int)columnType).ToString());
                    bool isEmpty = string.IsNullOrEmpty(field.ColumnName);
                    if (!isEmpty)
                    {
                        xml.WriteStartElement("Variable");
                        xml.WriteAttributeString("Id", "ExV");
                        xml.WriteAttributeString("Field", field.ColumnName);
                        xml.WriteFullEndElement();
                    }
                    // A Formula element is written when there is a formula, and also when there is
                    // no column name, so a field with neither gets an empty Formula element.
                    if (isEmpty || !string.IsNullOrEmpty(field.Formula))
                    {
                        xml.WriteStartElement("Formula");
                        if (!string.IsNullOrEmpty(field.Formula))
                            xml.WriteAttributeString("Expression", field.Formula);
                        if (!string.IsNullOrEmpty(field.InitBlock))
                            xml.WriteAttributeString("InitialValue", field.InitBlock);
                        if (!string.IsNullOrEmpty(field.FinalBlock))
                            xml.WriteAttributeString("FinalBlock", field.FinalBlock);
                        if ((field.Settings & 1) != 0)
                            xml.WriteAttributeString("Settings", "1");
                        xml.WriteFullEndElement();
                    }
                    xml.WriteFullEndElement();
                }
                if (field.Fields != null)
                {
                    string fieldPath = path;
                    // A folder with bit 8 appends its text and a dot, for example "Region." to a
                    // null path; nested folders extend it further.
                    if (!externalField && (field.Settings & 8) > 0)
                        fieldPath += field + ".";
                    AddColumns(field.Fields, xml, level + (externalField ? 1 : 0), fieldPath);
                }
            }
        }

        /// <summary>
        /// Writes one reference column per reference, named "C" plus the reference name and
        /// pointing at the master measure; ConnectMeasure later fills it with master row indexes.
        /// Its text joins the link ids, for example pairs 5→7 and 6→8 give "5_7_6_8".
        /// </summary>
        private void AddReferences(List<ExternalReference> references, XmlTextWriter xml)
        {
            foreach (ExternalReference r in references)
            {
                xml.WriteStartElement("Column");
                xml.WriteAttributeString("Name", "C" + r.Name);
                string name = null;
                foreach (KeyValuePair<int, int> pair in r.LinkPair)
                {
                    if (name != null)
                        name += "_";
                    name += pair.Key.ToString() + "_" + pair.Value.ToString();
                }
                xml.WriteAttributeString("Text", name);
                xml.WriteAttributeString("Type", ((int)ColumnBase.ColumnType.reference_Measure).ToString());
                xml.WriteAttributeString("Settings", 268369920.ToString());
                xml.WriteAttributeString("Ref", "M" + r.MasterMeasure.Id.ToString());
                xml.WriteFullEndElement();
            }
        }

        private void AddDimension(ExternalDimensionSpace dimension, XmlTextWriter xml)
        {
            xml.WriteStartElement("DimensionSpace");
            xml.WriteAttributeString("Name", "D" + dimension.Id.ToString());
            xml.WriteAttributeString("Text", dimension.Name);
            xml.WriteFullEndElement();
        }

        private void AddMeasure(ExternalMeasureSpace space, XmlTextWriter xml)
        {
            xml.WriteStartElement("MeasureSpace");
            xml.WriteAttributeString("Name", "M" + space.Id.ToString());
            xml.WriteAttributeString("Text", space.Name);
            xml.WriteAttributeString("Settings", space.UnifiedSettings.ToString());
            if (!string.IsNullOrEmpty(space.InitBlock))
                xml.WriteAttributeString("InitBlock", space.InitBlock);
            if (!string.IsNullOrEmpty(space.PredicateBlock))
                xml.WriteAttributeString("PredicateBlock", space.PredicateBlock);
            if (!string.IsNullOrEmpty(space.FinalBlock))
                xml.WriteAttributeString("FinalBlock", space.FinalBlock);
            xml.WriteAttributeString("InitSize", "16");
            if (!string.IsNullOrEmpty(space.FilterBlock))
                xml.WriteAttributeString("Filter", space.FilterBlock);
            AddColumns(space.Fields, xml, 0, null);
            AddReferences(space.References, xml);
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Writes up to three Item entries for an element, ids such as "M12", "M12Tech" and
        /// "M12Flag", each only when that value is set.
        /// </summary>
        private void AddSpecialSettings(ExternalElement element, XmlTextWriter xml, char elementChar)
        {
            string elementName = elementChar + element.Id.ToString();
            if (!string.IsNullOrEmpty(element.Specification))
            {
                xml.WriteStartElement("Item");
                xml.WriteAttributeString("Id", elementName);
                xml.WriteValue(element.Specification);
                xml.WriteFullEndElement();
            }
            if (!string.IsNullOrEmpty(element.TechName))
            {
                xml.WriteStartElement("Item");
                xml.WriteAttributeString("Id", elementName + "Tech");
                xml.WriteValue(element.TechName);
                xml.WriteFullEndElement();
            }
            if (element.ContractFlag != 0)
            {
                xml.WriteStartElement("Item");
                xml.WriteAttributeString("Id", elementName + "Flag");
                xml.WriteValue(element.ContractFlag);
                xml.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Writes items for every field at every depth, folders included.
        /// </summary>
        private void AddSpecialSettings(ExternalFieldCollection fields, XmlTextWriter xml)
        {
            if (fields == null)
                return;
            foreach (ExternalField field in fields)
            {
                AddSpecialSettings(field, xml, 'C');
                if (field.Fields != null)
                    AddSpecialSettings(field.Fields, xml);
            }
        }

        private void AddSpecialSettings(XmlTextWriter xml)
        {
            xml.WriteStartElement("Descriptions");
            foreach (ExternalMeasureSpace space in spaces)
            {
                AddSpecialSettings(space, xml, 'M');
                AddSpecialSettings(space.Fields, xml);
            }
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Dimensions are written before measures, so the measure columns written after them can
        /// name "D" entries through their Ref attribute.
        /// </summary>
        public MemoryStream CreateDataSpaceScheme()
        {
            if (DataSpaceLoading != null)
                DataSpaceLoading(this, 1, 0, null);
            UnifySettings();
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xml = new XmlTextWriter(stream, Encoding.UTF8);
            xml.WriteStartElement("DataSpace");
            if (!String.IsNullOrEmpty(code))
                xml.WriteAttributeString(XML_CODE_BLOCK, code);
            foreach (ExternalDimensionSpace dimension in dimensions)
                AddDimension(dimension, xml);
            foreach (ExternalMeasureSpace space in spaces)
                AddMeasure(space, xml);
            multiDictionary.WriteToXml(xml);
            AddSpecialSettings(xml);
            xml.WriteFullEndElement();
            xml.Flush();
            xml.Close();
            return stream;
        }
    }
}
