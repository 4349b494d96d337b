using System;
using System.Collections.Generic;
using System.Xml;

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

        private List<ExternalReference> references;
        private int settings;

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

        public List<ExternalReference> References
        {
            get
            {
                return references;
            }
        }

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

        public ExternalMeasureSpace(XmlReader xml)
            : this()
        {
            ReadFromXml(xml);
        }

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
            if (settings != 0)
            {
                xml.WriteAttributeString(XML_EXT_DE_SETTINGS_NAME, settings.ToString());
                bool isInternal = (Sources.Count == 0 ? (int)ExternalSource.SourceType.Internal : (int)Sources[0].Type) == (int)ExternalSource.SourceType.Internal;
                bool oldSource = (settings & 1) > 0;
                bool newSource = (settings & 128) > 0;
                int algSettings = settings & (~(1 | 128));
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
            WriteToXml(xml, true);
            xml.WriteFullEndElement();
        }

        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_EXT_SPACE)
            {
                xml.ReadToFollowing(XML_EXT_SPACE);
            }
            if (xml.Name == XML_EXT_SPACE)
            {
                string attribValue = xml.GetAttribute(XML_EXT_SPACE_ID);
                if (!string.IsNullOrEmpty(attribValue))
                {
                    Id = int.Parse(attribValue);
                }
                Name = xml.GetAttribute(XML_EXT_SPACE_NAME);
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
                base.ReadFromXml(xml);
                CorrectSettings(deSettings, oldSettings);
            }
        }

        private void CorrectSettings(string deSettings, string oldSettings)
        {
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
