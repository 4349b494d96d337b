/*
 * Reads and writes the report parameter section of a report definition. ReportParameterCollection
 * turns each ReportParameter child of a ReportParameters element into a ReportParameter, which in
 * turn builds its DefaultValue and ValidValues from its child elements. ValidValues holds a
 * DataSetReference, a ParameterValueCollection of fixed choices, or both. Write runs the same
 * chain downward: each level opens its element and lets the parts below write inside it. Loading
 * ignores nodes with the wrong name and unknown children, and parse errors from enum or boolean
 * text reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>RDL2005格式的报表参数定义</summary>

    #region Class ReportParameter

    /// <summary>
    /// Parameter definition.
    /// </summary>
    public class ReportParameter
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "ReportParameter";  //"ReportParameter";

        // Fields
        private string name;
        /// <summary>
        /// DataType stays at its enum's zero value until a constructor or a DataType element sets
        /// it. Nullable and AllowBlank start true and UsedInQuery starts as Auto; these are the
        /// values written when the XML does not say otherwise.
        /// </summary>
        private DataTypeEnum dataType;
        private bool nullable = true;
        private DefaultValue defaultValue;
        private bool allowBlank = true;
        private string prompt;
        private BooleanEnum usedInQuery = BooleanEnum.Auto;
        private bool multiValue;
        /// <summary>
        /// Parameters start shown unless the loaded XML says otherwise.
        /// </summary>
        private bool hidden;
        /// <summary>
        /// Null means no ValidValues element was loaded or assigned, and Write then leaves the
        /// element out.
        /// </summary>
        private ValidValues validValues = null;

        #region Properties

        /// <summary>
        /// Name property.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// DataType property.
        /// </summary>
        public DataTypeEnum DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }

        /// <summary>
        /// Nullable property.
        /// </summary>
        public bool Nullable
        {
            get { return this.nullable; }
            set { this.nullable = value; }
        }

        /// <summary>
        /// DefaultValue property.
        /// </summary>
        public DefaultValue DefaultValue
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// AllowBlank property.
        /// </summary>
        public bool AllowBlank
        {
            get { return this.allowBlank; }
            set { this.allowBlank = value; }
        }

        /// <summary>
        /// Prompt property.
        /// </summary>
        public string Prompt
        {
            get { return this.prompt; }
            set { this.prompt = value; }
        }

        /// <summary>
        /// UsedInQuery property.
        /// </summary>
        public BooleanEnum UsedInQuery
        {
            get { return this.usedInQuery; }
            set { this.usedInQuery = value; }
        }

        /// <summary>
        /// MultiValue property.
        /// </summary>
        public bool MultiValue
        {
            get { return this.multiValue; }
            set { this.multiValue = value; }
        }

        /// <summary>
        /// Hidden property.
        /// </summary>
        public bool Hidden
        {
            get { return this.hidden; }
            set { this.hidden = value; }
        }

        /// <summary>
        /// ValidValues property.
        /// </summary>
        public ValidValues ValidValues
        {
            get { return this.validValues; }
            set { this.validValues = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction fucntion.
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="dataType">DataType enum</param>
        public ReportParameter(string name, DataTypeEnum dataType)
        {
            // All other fields keep their initial values, and DefaultValue and ValidValues stay
            // null.
            this.name = name;
            this.dataType = dataType;
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public ReportParameter(XmlNode node)
        {
            // A null or wrongly named node leaves an unnamed parameter with the field defaults.
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            this.LoadFromXML(node);
        }

        #endregion

        #region IO Functions

        /// <summary>
        /// Load definition from a xml node.
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            // The Name attribute is required: the indexer returns null when it is absent, and
            // reading Value then throws.
            this.name = node.Attributes["Name"].Value;

            // A later child of the same name overwrites an earlier one. Enum.Parse for DataType
            // and UsedInQuery is case-sensitive and throws on unknown names, and Convert.ToBoolean
            // throws unless the text is true or false in any case. Unlike DataType, UsedInQuery
            // and the boolean elements are parsed even when empty, so an empty one throws.
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode.Name == "DataType")
                {
                    if (!string.IsNullOrEmpty(cNode.InnerText))
                    {
                        this.dataType = (DataTypeEnum)Enum.Parse(typeof(DataTypeEnum), cNode.InnerText);
                    }
                }
                else if (cNode.Name == "DefaultValue")
                {
                    this.DefaultValue = new DefaultValue(cNode);
                }
                else if (cNode.Name == "AllowBlank")
                {
                    this.AllowBlank = Convert.ToBoolean(cNode.InnerText);
                }
                else if (cNode.Name == "Nullable")
                {
                    this.Nullable = Convert.ToBoolean(cNode.InnerText);
                }
                else if (cNode.Name == "Prompt")
                {
                    this.Prompt = cNode.InnerText;
                }
                else if (cNode.Name == "Hidden")
                {
                    this.Hidden = Convert.ToBoolean(cNode.InnerText);
                }
                else if (cNode.Name == "ValidValues")
                {
                    this.ValidValues = new ValidValues(cNode);
                }
                else if (cNode.Name == "MultiValue")
                {
                    this.MultiValue = Convert.ToBoolean(cNode.InnerText);
                }
                else if (cNode.Name == "UsedInQuery")
                {
                     this.UsedInQuery =(BooleanEnum) Enum.Parse(typeof(BooleanEnum),cNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Save definition as a xml node.
        /// </summary>
        /// <param name="writer">xml writer</param>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // Name is written as an attribute, matching what LoadFromXML reads, and DataType
            // always follows as the first child.
            writer.WriteAttributeString("Name", this.Name);

            writer.WriteElementString("DataType", this.DataType.ToString());

            // DefaultValue.Write itself writes nothing when it has neither values nor a
            // DataSetReference.
            if(this.DefaultValue != null)
                this.DefaultValue.Write(writer);
            
            // Booleans are written lowercase as true or false; UsedInQuery is written by its enum
            // name.
            writer.WriteElementString("AllowBlank", this.AllowBlank.ToString().ToLower());

            // The Nullable element is written only for single-value parameters.
            if (!this.MultiValue)
                writer.WriteElementString("Nullable", this.Nullable.ToString().ToLower());

            if (!string.IsNullOrEmpty(this.Prompt))
            {
                writer.WriteElementString("Prompt", this.Prompt);
            }

            writer.WriteElementString("Hidden", this.Hidden.ToString().ToLower());

            if(this.validValues != null)
            {
                // ValidValues.Write always emits its element, so this check keeps an empty
                // ValidValues out of the output; it is written only when it has a DataSetReference
                // or at least one fixed value.
                if (this.validValues.DataSetReference != null 
                || (this.validValues.Values!= null && this.validValues.Values.Count > 0))
                    this.validValues.Write(writer);
            }

           

            writer.WriteElementString("MultiValue", this.MultiValue.ToString().ToLower());
            writer.WriteElementString("UsedInQuery", this.UsedInQuery.ToString());

            writer.WriteEndElement();

        }

        #endregion

        /// <summary>
        /// Get outputstring
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Returns the parameter name, which is null for a parameter built from a rejected
            // node.
            return this.Name;
        }

    }

    #endregion

    #region Class ReportParameterCollection

    /// <summary>
    /// ReportParameter collection.
    /// </summary>
    public class ReportParameterCollection : List<ReportParameter>
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "ReportParameters";

        #region Constructor
        /// <summary>
        /// Constructon function.
        /// </summary>
        public ReportParameterCollection()
            : base()
        {

        }

        /// <summary>
        /// Constructon function.
        /// </summary>
        /// <param name="node">xml node</param>
        public ReportParameterCollection(XmlNode node):this()
        {
            this.LoadFromXML(node);
        }

        #endregion

        #region IO functions

        /// <summary>
        /// Load definition from a xml node.
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode cNode in node.ChildNodes)
            {
                // Children with other names are skipped, and each match is appended, so loading
                // twice into one collection duplicates the parameters.
                if (cNode.Name == ReportParameter.XmlName)
                {
                    this.Add(new ReportParameter(cNode));
                }
            }
        }

        /// <summary>
        /// Save definition as a xml node.
        /// </summary>
        /// <param name="writer">xml wtiter</param>
        public void Write(XmlWriter writer)
        {
            // An empty collection writes no ReportParameters element.
            if (this.Count == 0)
            {
                return;
            }

            writer.WriteStartElement(XmlName);

            foreach (var param in this)
            {
                param.Write(writer);
            }

            writer.WriteEndElement();

        }

        #endregion

    }

    #endregion

    #region Class ValidValues

    /// <summary>
    /// Valid values definition.
    /// </summary>
    public class ValidValues
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "ValidValues";

        private DataSetReference dataSetReference;
        /// <summary>
        /// Both parts may be set at once, and Write emits whichever are non-null, the reference
        /// first.
        /// </summary>
        private ParameterValueCollection values;

        #region Properties

        /// <summary>
        /// DataSetReference property.
        /// </summary>
        public DataSetReference DataSetReference
        {
            get { return this.dataSetReference; }
            set { this.dataSetReference = value; }
        }

        /// <summary>
        /// Values property.
        /// </summary>
        public ParameterValueCollection Values
        {
            get { return this.values; }
            set { this.values = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public ValidValues()
        {}

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public ValidValues(XmlNode node)
        {
            this.LoadFromXML(node);
        }

        #endregion

        #region IO functions

        /// <summary>
        /// Load definition from a xml node.
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (null == node || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode cNode in node.ChildNodes)
            {
                // Children whose text is empty are skipped. So a ParameterValues element whose
                // entries are all empty leaves Values as it was, which is null after the node
                // constructor, rather than an empty collection. A later child of the same name
                // replaces an earlier one.
                if (!string.IsNullOrEmpty(cNode.InnerText))
                {
                    if (cNode.Name == "DataSetReference")
                    {
                        this.dataSetReference = new DataSetReference(cNode);
                    }
                    else if (cNode.Name == ParameterValueCollection.XmlName)
                    {
                        this.values = new ParameterValueCollection(cNode);
                    }
                }
            }
        }

        /// <summary>
        /// Save definition as a xml node.
        /// </summary>
        /// <param name="writer">xml writer</param>
        public void Write(XmlWriter writer)
        {
            // ReportParameter.Write calls this only after finding content, but on its own it
            // writes the ValidValues element even when both parts are null;
            // ParameterValueCollection.Write adds nothing for an empty list.
            writer.WriteStartElement(XmlName);

            if(null != this.dataSetReference)
                this.dataSetReference.Write(writer);

            if(null != this.values)
                this.values.Write(writer);

            writer.WriteEndElement();

        }
        #endregion

    }

    #endregion

}
