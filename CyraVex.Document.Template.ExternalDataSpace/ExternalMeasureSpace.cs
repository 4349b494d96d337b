/*
 * A measure space is read from and written to XML in three forms: the model form, the
 * formatted-document form and the external form. Each form wraps the base ExternalSpace output
 * with this class's attributes in a Space element. Reading ends with Validate, which builds or
 * repairs the grouping levels, keeps a field-less level at the end and recomputes GroupingCount
 * from them. The settings flags pass between two attributes: DESettings holds them as they are,
 * while Settings holds a value in which bits 1 and 128 are combined by source type.
 * CorrectSettings and WriteToXml convert between the two.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Document.Template.ExternalFormatedDocument;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    public class ExternalMeasureSpace : ExternalSpace
    {
        /// <summary>Bits of a measure space's Settings the designer reads: an output space (the model's "input" flag as the designer names it), data that changes by dynamic macros.</summary>
        public enum MeasureSpaceSettings
        {
            INPUT = 2,
            IS_DYNAMIC_SPACE = 128,
        }

        /// <summary>
        /// Owned by the space: Dispose disposes each entry, and any entry makes IsMultiRow true.
        /// </summary>
        private List<ExternalReference> references;
        /// <summary>
        /// The flags as kept in memory. WriteToXml stores them as DESettings and derives the
        /// Settings attribute from them.
        /// </summary>
        private int settings;

        /// <summary>
        /// The element name shared by all three writers; ReadFromXml searches for it.
        /// </summary>
        internal const string XML_EXT_SPACE = "Space";        

        private const string XML_EXT_SPACE_ID = "Id";
        private const string XML_EXT_SPACE_NAME = "Name";
        private const string XML_EXT_SETTINGS_NAME = "Settings";
        private const string XML_EXT_DE_SETTINGS_NAME = "DESettings";
        private const string XML_EXT_CATEGORY = "Category";
        private const string XML_EXT_FILTER_NAME = "FilterBlock";
        private const string XML_EXT_INIT_NAME = "InitBlock";
        private const string XML_EXT_PREDICATE_NAME = "PredicateBlock";
        private const string XML_EXT_FINAL_NAME = "FinalBlock";
        private const string XML_EXT_HIERARCHY_IN = "HierarchyIn";
        private const string XML_EXT_HIERARCHY_OUT = "HierarchyOut";
        private const string XML_EXT_SPECIFICATION = "Spec";
        private const string XML_EXT_CONTRACT_FLAG = "Flag";
        private const string XML_EXT_TECH_NAME = "TechName";
        private const string XML_ATTRIB_GROUPING_COUNT = "GroupingCount";
        private const string XML_ATTRIB_DEFAULT_COLUMN_WIDTH = "DefaultColumnWidth";
        private const string XML_ATTRIB_VISUALFORM = "VisualForm";
        private const string XML_ATTRIB_SUMMARY = "Summary";

        private int groupingCount;

        /// <summary>
        /// Holds the level count only until Validate, which overwrites it with the number of levels
        /// minus the trailing one.
        /// </summary>
        public int GroupingCount
        {
            get { return this.groupingCount; }
            set { this.groupingCount = value; }
        }

        public List<ExternalReference> References
        {
            get
            {
                return references;
            }
        }

        /// <summary>
        /// Written only when positive. A zero or negative value is not saved, and on reading leaves
        /// the property as it was, which is 0 on a new space.
        /// </summary>
        public int HierarchyIn { get;set;}

        public int HierarchyOut { get; set; }

        public int Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        public string FilterBlock { get; set; }

        public string PredicateBlock { get; set; }

        public string InitBlock { get; set; }

        public string FinalBlock { get; set; }

        public ExternalMeasureSpace()
            : base()
        {
            references = new List<ExternalReference>();
        }

        /// <summary>
        /// Reads at once, so a space made this way has already been through Validate.
        /// </summary>
        public ExternalMeasureSpace(XmlReader xml)
            : this()
        {
            ReadFromXml(xml);
        }

        /// <summary>
        /// Each reference is disposed before the list is cleared, then the base space disposes its
        /// own parts.
        /// </summary>
        internal void Dispose()
        {
            foreach (ExternalReference rt in references)
            {
                rt.Dispose();
            }
            references.Clear();
            base.Dispose();
        }

        public void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_EXT_SPACE);
            xml.WriteAttributeString(XML_EXT_SPACE_ID, Id.ToString());
            xml.WriteAttributeString(XML_EXT_SPACE_NAME, Name);            
            // When the flags are zero neither attribute is written, and reading leaves settings at
            // its current value.
            if (settings != 0)
            {
                xml.WriteAttributeString(XML_EXT_DE_SETTINGS_NAME, settings.ToString());
                // A space with no sources counts as internal.
                bool isInternal = (Sources.Count == 0 ? (int)ExternalSource.SourceType.Internal : (int)Sources[0].Type) == (int)ExternalSource.SourceType.Internal;
                bool oldSource = (settings & 1) > 0;
                bool newSource = (settings & 128) > 0;
                int algSettings = settings & (~(1 | 128));
                // Bits 1 and 128 become a single bit 1: an internal source copies bit 1, any other
                // source stores the inverse of bit 128. Example: 130 gives 2 for either source
                // type; 2 with an external source gives 3.
                algSettings |= isInternal ? (oldSource ? 1 : 0) : (newSource ? 0 : 1);                    
                xml.WriteAttributeString(XML_EXT_SETTINGS_NAME, algSettings.ToString());
            }
            if (!string.IsNullOrEmpty(Category))
            {
                xml.WriteAttributeString(XML_EXT_CATEGORY, Category);
            }
            if (!string.IsNullOrEmpty(FilterBlock))
            {
                xml.WriteAttributeString(XML_EXT_FILTER_NAME, FilterBlock);
            }
            if (!string.IsNullOrEmpty(InitBlock))
            {
                xml.WriteAttributeString(XML_EXT_INIT_NAME, InitBlock);
            }
            if (!string.IsNullOrEmpty(PredicateBlock))
            {
                xml.WriteAttributeString(XML_EXT_PREDICATE_NAME, PredicateBlock);
            }
            if (!string.IsNullOrEmpty(FinalBlock))
            {
                xml.WriteAttributeString(XML_EXT_FINAL_NAME, FinalBlock);
            }
            if (HierarchyIn > 0)
            {
                xml.WriteAttributeString(XML_EXT_HIERARCHY_IN, HierarchyIn.ToString());
            }
            if (HierarchyOut > 0)
            {
                xml.WriteAttributeString(XML_EXT_HIERARCHY_OUT, HierarchyOut.ToString());
            }
            if (ContractFlag > 0)
            {
                xml.WriteAttributeString(XML_EXT_CONTRACT_FLAG, ContractFlag.ToString());
            }
            if (!string.IsNullOrEmpty(Specification))
            {
                xml.WriteAttributeString(XML_EXT_SPECIFICATION, Specification);
            }            
            if (!string.IsNullOrEmpty(TechName))
            {
                xml.WriteAttributeString(XML_EXT_TECH_NAME, TechName);
            }
            // Base content goes inside the open Space element, so it must come after all the
            // attributes above.
            WriteToXml(xml, true);
            xml.WriteFullEndElement();
        }

        public void ReadFromXml(XmlReader xml)
        {
            // A reader not on a Space element skips ahead to the next one. If none is found, no
            // attributes are read, but Validate still runs.
            if (xml.Name != XML_EXT_SPACE)
            {
                xml.ReadToFollowing(XML_EXT_SPACE);
            }
            if (xml.Name == XML_EXT_SPACE)
            {
                string attribValue = xml.GetAttribute(XML_EXT_SPACE_ID);
                if (!string.IsNullOrEmpty(attribValue))
                {
                    // A missing or empty Id leaves Id unchanged; non-numeric text makes int.Parse
                    // throw.
                    Id = int.Parse(attribValue);
                }
                Name = xml.GetAttribute(XML_EXT_SPACE_NAME);
                // Both settings attributes stay as text until the base has read the sources,
                // because CorrectSettings needs the source type.
                string deSettings = xml.GetAttribute(XML_EXT_DE_SETTINGS_NAME);
                string oldSettings = xml.GetAttribute(XML_EXT_SETTINGS_NAME);
                Category = xml.GetAttribute(XML_EXT_CATEGORY);
                FilterBlock = xml.GetAttribute(XML_EXT_FILTER_NAME);
                InitBlock = xml.GetAttribute(XML_EXT_INIT_NAME);
                PredicateBlock = xml.GetAttribute(XML_EXT_PREDICATE_NAME);
                FinalBlock = xml.GetAttribute(XML_EXT_FINAL_NAME);
                attribValue = xml.GetAttribute(XML_EXT_HIERARCHY_IN);
                if (!string.IsNullOrEmpty(attribValue))
                {
                    HierarchyIn = int.Parse(attribValue);
                }
                attribValue = xml.GetAttribute(XML_EXT_HIERARCHY_OUT);
                if (!string.IsNullOrEmpty(attribValue))
                {
                    HierarchyOut = int.Parse(attribValue);
                }
                attribValue = xml.GetAttribute(XML_EXT_CONTRACT_FLAG);
                if (!string.IsNullOrEmpty(attribValue))
                {
                    ContractFlag = int.Parse(attribValue);
                }
                Specification = xml.GetAttribute(XML_EXT_SPECIFICATION);
                TechName = xml.GetAttribute(XML_EXT_TECH_NAME);
                attribValue = xml.GetAttribute(XML_ATTRIB_GROUPING_COUNT);
                // A missing GroupingCount resets the count to 0 instead of keeping the old value.
                this.groupingCount = string.IsNullOrEmpty(attribValue) ? 0 : int.Parse(attribValue);
                attribValue = xml.GetAttribute(XML_ATTRIB_DEFAULT_COLUMN_WIDTH);
                // Unlike the attributes above, only a missing value is skipped; an empty one goes
                // to int.Parse, which throws.
                if (attribValue != null)
                {
                    this.DefaultColumnWidth = int.Parse(attribValue);
                }
                attribValue = xml.GetAttribute(XML_ATTRIB_VISUALFORM);
                if (attribValue != null)
                {
                    // TryParse writes the field directly, so text that isn't a number sets
                    // VisualForm to 0.
                    int.TryParse(attribValue, out this.visualForm);
                }
                this.Summary = xml.GetAttribute(XML_ATTRIB_SUMMARY);
                // The reader is still on the Space element here, so the base reads its own
                // attributes and content from the same start.
                base.ReadFromXml(xml);
                // Runs after the base read because it looks at Sources.
                CorrectSettings(deSettings, oldSettings);
            }
            // Runs even when no Space element was found, so Levels is never left null after a
            // read.
            this.Validate();
        }

        /// <summary>
        /// The formatted document's form of the space: its layout attributes, the sources only
        /// when saveSources is set, the fields and the levels.
        /// </summary>
        public void WriteFormatedToXml(XmlWriter xml, bool saveSources)
        {
            xml.WriteStartElement(XML_EXT_SPACE);
            xml.WriteAttributeString(XML_EXT_SPACE_ID, this.Id.ToString());
            xml.WriteAttributeString(XML_EXT_SPACE_NAME, this.Name);
            if (!string.IsNullOrEmpty(this.InitBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_INIT_NAME, this.InitBlock);
            }
            if (!string.IsNullOrEmpty(this.PredicateBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_PREDICATE_NAME, this.PredicateBlock);
            }
            if (!string.IsNullOrEmpty(this.FinalBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_FINAL_NAME, this.FinalBlock);
            }
            // GroupingCount is written only while Levels is null. Once levels exist they are
            // written after the base content, and Validate derives the count from them on reading.
            if (this.Levels == null && this.groupingCount > 0)
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_ATTRIB_GROUPING_COUNT, this.GroupingCount.ToString());
            }
            if (this.DefaultColumnWidth > 0)
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_ATTRIB_DEFAULT_COLUMN_WIDTH, this.DefaultColumnWidth.ToString());
            }
            if (this.VisualForm != 0)
            {
                xml.WriteAttributeString(XML_ATTRIB_VISUALFORM, this.VisualForm.ToString());
            }
            if (!string.IsNullOrEmpty(this.Summary))
            {
                xml.WriteAttributeString(XML_ATTRIB_SUMMARY, this.Summary);
            }
            // Unlike WriteToXml, the flags go out unconverted under the Settings name with no
            // DESettings. ReadFromXml therefore takes CorrectSettings' Settings-only branch for
            // this form.
            if (this.Settings != 0)
            {
                xml.WriteAttributeString(XML_EXT_SETTINGS_NAME, this.Settings.ToString());
            }
            base.WriteFormatedToXml(xml, saveSources);
            // Levels come after the base content.
            if (this.Levels != null)
                this.Levels.WriteToXml(xml);
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Builds levels from the first GroupingCount fields in OrderFields order when there are
        /// none. It drops levels whose field is gone, except the last, and links sort items to
        /// their fields. It ensures a field-less level closes the list, then resets GroupingCount
        /// and the grouping fields' column order.
        /// </summary>
        internal void Validate()
        {
            if (Levels == null)
            {
                Levels = new ExternalLevelCollection();
                if (this.groupingCount > 0)
                {
                    // fields[i] throws if GroupingCount exceeds the number of ordered fields.
                    List<ExternalField> fields = this.OrderFields(false);
                    for (int i = 0; i < this.groupingCount; i++)
                    {
                        this.Levels.Add(new ExternalLevel(fields[i].Id));
                    }
                }
            }
            for (int i = 0; i < this.Levels.Count; i++)
            {
                ExternalLevel level = this.Levels[i];
                ExternalField findById = this.Fields.FindById(level.Id);
                // Example: for levels 5, 9, 7 where 9 matches no field, 9 is removed and i steps
                // back, so 7 is checked at the same index. A missing id in the last place is kept
                // as the field-less end level.
                if (findById == null && i < this.Levels.Count - 1)
                {
                    this.Levels.RemoveAt(i--);
                    continue;
                }
                else
                {
                    level.Field = findById;
                }
            }
            if (this.Levels.Count == 0 || this.Levels[this.Levels.Count - 1].Field != null)
            {
                // Added when the last level has a field; its id is int.MinValue.
                this.Levels.Add(new ExternalLevel(int.MinValue));
            }
            foreach (ExternalLevel level in this.Levels)
            {
                foreach (ExternalSortItem exSortItem in level.SortList)
                {
                    ExternalField findById = this.Fields.FindById(exSortItem.Id);
                    // A sort item whose id matches no field keeps whatever Field it had.
                    if (findById != null)
                    {
                        exSortItem.Field = findById;
                    }
                }
            }
            // Example: levels for fields A and B plus the end level give a count of 2.
            this.groupingCount = this.Levels.Count - 1;
            for (int i = 0; i < this.groupingCount; i++)
            {
                // The grouping fields get column orders -99999, -99998 and so on in level order,
                // so they sort before fields with larger ColOrder values.
                this.Levels[i].Field.ColOrder = i - 99999;
            }
        }

        /// <summary>
        /// Id is left out when zero; the flags are written unconverted, as in the formatted form.
        /// </summary>
        internal void WriteAsExternal(XmlWriter xml)
        {
            xml.WriteStartElement(ExternalMeasureSpace.XML_EXT_SPACE);
            if (this.Id != 0)
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_SPACE_ID, this.Id.ToString());
            xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_SPACE_NAME, this.Name);
            if (!string.IsNullOrEmpty(this.InitBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_INIT_NAME, this.InitBlock);
            }
            if (!string.IsNullOrEmpty(this.PredicateBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_PREDICATE_NAME, this.PredicateBlock);
            }
            if (!string.IsNullOrEmpty(this.FinalBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_FINAL_NAME, this.FinalBlock);
            }
            if (this.Settings != 0)
                xml.WriteAttributeString(XML_EXT_SETTINGS_NAME, this.Settings.ToString());

            base.WriteAsExternal(xml);
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// A DESettings value is taken as it is. Otherwise Settings is read and bit 128 is derived
        /// from it. With an internal source or none, bit 128 is set when bit 1 is set and the first
        /// source has no Data. With any other source, it is set when bit 1 is clear. Example: 3
        /// with an external source stays 3, and 2 becomes 130.
        /// </summary>
        private void CorrectSettings(string deSettings, string oldSettings)
        {
            // With both attributes missing, settings keeps its current value.
            if (string.IsNullOrEmpty(deSettings))
            {
                if (!string.IsNullOrEmpty(oldSettings))
                {
                    settings = int.Parse(oldSettings);
                    bool oldSource = (settings & 1) > 0;
                    if (Sources.Count == 0 || Sources[0].Type == ExternalSource.SourceType.Internal)
                    {
                        if (oldSource && Sources.Count > 0 && string.IsNullOrEmpty(Sources[0].Data))
                        {
                            settings |= 128;
                        }
                    }
                    else if (!oldSource)
                    {
                        settings |= 128;
                    }
                }
            }
            else
            {
                settings = int.Parse(deSettings);
            }
        }


        /// <summary>
        /// The new field is empty, and Parent.Validate runs after it is added, so Parent must be
        /// set before this call.
        /// </summary>
        public ExternalField AddNewField()
        {
            ExternalField newFld = new ExternalField();
            Fields.Add(newFld);
            Parent.Validate();
            return newFld;
        }

        public bool IsMultiRow
        {
            get
            {
                return CheckMultiRow(Fields);                
            }
        }

        /// <summary>
        /// Searches the fields and their nested fields for a ConvertToDimension of 0 or more. If no
        /// field matches, or the collection is null, the result is whether any reference exists.
        /// </summary>
        private bool CheckMultiRow(ExternalFieldCollection collection)
        {            
            if(collection != null)
            {
                foreach (ExternalField fld in collection)
                {
                    if (fld.ConvertToDimension >= 0 || CheckMultiRow(fld.Fields))
                    {
                        return true;
                    }
                }
            }
            return references.Count > 0;
        }

        /// <summary>
        /// Returns the master measure of the first reference whose master Id matches, or null;
        /// references with no master are skipped.
        /// </summary>
        public ExternalMeasureSpace CheckHierarchy(int hierarchyId)
        {
            foreach (ExternalReference rt in References)
            {
                if (rt.MasterMeasure != null && rt.MasterMeasure.Id == hierarchyId)
                {
                    return rt.MasterMeasure;
                }
            }
            return null;
        }


    }
}
