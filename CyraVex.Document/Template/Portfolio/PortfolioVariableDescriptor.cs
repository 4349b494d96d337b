using System;
using System.Xml;
using CyraVex.Types.Time;
using CyraVex.Rendering;
using CyraVex.Types;
using Time = CyraVex.Types.Time;

namespace CyraVex.Document.Template.Portfolio
{
    /// <summary>
    /// Class defines the aggregated portfolio variable descriptor.
    /// </summary>
    public class PortfolioVariableDescriptor : PortfolioElement
    {

        ///<summary>
        /// Default portfolio variable granularity.
        ///</summary>
        public const Time.Granularity DEFAULT_GRANULARITY = Time.Granularity.Month;

        /// <summary>
        /// Default portfolio variable aggregation method.
        /// </summary>
        public const VariableAggregation DEFAULT_AGGREGATION = VariableAggregation.Sum;

        /// <summary>
        /// Constants defining variable aggregation method.
        /// </summary>
        public enum VariableAggregation { Sum, Average, Count, DistinctCount, Minimum, Maximum, 
            /// <summary>
            /// Members are written to XML by ordinal. Append new ones only; do not insert or
            /// reorder. For example, Average is stored as "1" and VariancePopulation as "9".
            /// </summary>
            StandardDeviation, StandardDeviationPopulation, Variance, VariancePopulation }

        /// <summary>
        /// Constant: variable descriptor tag in XML
        /// </summary>
        internal const string XML_ELEM_VARIABLE = "Variable";
        /// <summary>
        /// Constant: object context tag in XML
        /// </summary>
        internal const string XML_ELEM_OBJCTX = "ObjContext";
        /// <summary>
        /// Constant: variable aggregation attribute tag in XML.
        /// </summary>
        private const string XML_ATTR_AGGREGATE = "Aggregate";
        /// <summary>
        /// Constant: variable granularity attribute tag in XML.
        /// </summary>
        private const string XML_ATTR_GRANULARITY = "Granularity";
        /// <summary>
        /// Constant: variable select condition.
        /// </summary>
        private const string XML_ATTR_CONDITION = "Condition";
        /// <summary>
        /// Constant: variable field attribute tag in XML.
        /// </summary>
        private const string XML_ATTR_FIELD = "Field";
        /// <summary>
        /// Constant: variable id attribute tag in XML.
        /// </summary>
        private const string XML_ATTR_ID = "Id";
        /// <summary>
        /// Constant: data object version tag in XML.
        /// </summary>
        private const string XML_ATTR_VERSION = "Version";
        /// <summary>
        /// Constant: date range tag in XML.
        /// </summary>
        private const string XML_ELEM_DATERANGE = "DateRange";

        // parent project
        [CLSCompliant(false)]
        protected PortfolioProject parentProject;

        // variable's entity tag
        [CLSCompliant(false)]
        protected string id;

        // variable's field id
        [CLSCompliant(false)]
        protected string field;

        // variable selection condition
        [CLSCompliant(false)]
        protected string selectCondition;

        // variable aggregation method
        [CLSCompliant(false)]
        protected VariableAggregation aggregate;

        // the data version
        [CLSCompliant(false)]
        protected string version;

        // date ranges for calculating variable's value
        [CLSCompliant(false)]
        protected DateRangeDescriptor dateRangeDesc;

        // variable calculation context
        [CLSCompliant(false)]
        protected ContextGroupCollection objectContext;

        // the granularity of the time series
        [CLSCompliant(false)]
        protected Time.Granularity granularity;

        // the calculation model
        [CLSCompliant(false)]
        protected CalculationModelList calculationModel;

        /// <summary>
        /// Gets the parent project of every portfolio object.
        /// </summary>
        public virtual PortfolioProject ParentProject
        {
            get { return parentProject; }
            internal set { parentProject = value; }
        }

        /// <summary>
        /// Gets or sets the id of a variable.
        /// </summary>
        public virtual string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the field id of a variable.
        /// </summary>
        public virtual string Field
        {
            get { return field; }
            set { field = value; }
        }

        /// <summary>
        /// Gets or sets the expression that provides the condition for selecting the underlying objects that contribute data to the variable.
        /// </summary>
        public virtual string SelectCondition
        {
            get { return selectCondition; }
            set { selectCondition = value; }
        }

        /// <summary>
        /// Gets or sets the aggregation method of a variable.
        /// </summary>
        public virtual VariableAggregation Aggregation
        {
            get { return aggregate; }
            set { aggregate = value; }
        }

        /// <summary>
        /// Gets or sets the data version to use for variable.
        /// </summary>
        public virtual string DataVersion
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Returns whether the variable descriptor is valid.
        /// </summary>
        public virtual bool IsValid
        {
            // Both id and field are required. VariableXmlDescriptor writes nothing unless this is
            // true.
            get { return !String.IsNullOrEmpty(id) && !String.IsNullOrEmpty(field); }
        }

        /// <summary>
        /// Gets or sets the calculation date ranges for a variable.
        /// </summary>
        public virtual DateRangeDescriptor DateRangeDesc
        {
            get { return dateRangeDesc; }
            set { dateRangeDesc = value; }
        }

        /// <summary>
        /// Gets or sets the collection of calculation context tag ids for the variable.
        /// </summary>
        public virtual ContextGroupCollection ObjectContext
        {
            get { return objectContext; }
            set { objectContext = value; }
        }

        /// <summary>
        /// Gets or sets the granularity of a variable.
        /// </summary>
        public virtual Time.Granularity Granularity
        {
            get { return granularity; }
            set { granularity = value; }
        }

        /// <summary>
        /// Gets the mathematical model of a variable.
        /// </summary>
        public virtual CalculationModelList CalculationModel
        {
            get { return calculationModel; }
        }

        /// <summary>
        /// Constructs the aggregated portfolio variable descriptor.
        /// </summary>
        /// <param name="project">Parent portfolio project.</param>
        /// <param name="variableId">Variable id tag.</param>
        /// <param name="variableFieldId">Variable field tag.</param>
        /// <param name="variableGranularity"><see cref="Time.Granularity">Granularity</see> of time series data.</param>
        public PortfolioVariableDescriptor(PortfolioProject project, string variableId, string variableFieldId, 
            Time.Granularity variableGranularity)
        {
            // The parent project is required because CalculationModelList is built with this
            // descriptor as its owner right after.
            if (project == null)
                throw new ArgumentNullException("project", "Parent project cannot be null");

            this.parentProject = project;
            this.id = variableId;
            this.field = variableFieldId;
            this.granularity = variableGranularity;

            // The sub-collections are always created here, so WriteElements and ReadElements can
            // use them without null checks.
            this.dateRangeDesc = new DateRangeDescriptor();
            this.objectContext = new ContextGroupCollection();
            this.calculationModel = new CalculationModelList(this);
        }

        /// <summary>
        /// Constructs the empty variable descriptor.
        /// </summary>
        public PortfolioVariableDescriptor(PortfolioProject project) : 
            this(project, null, null, DEFAULT_GRANULARITY) { }

        /// <summary>
        /// Gets the string representation of the variable descriptor.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (String.IsNullOrEmpty(this.id))
                return String.Empty;

            // This produces "id.field". For example, id "Cost" and field "Q1" give "Cost.Q1". A
            // null field leaves a trailing dot.
            return String.Format("{0}.{1}", id, field);
        }

        /// <summary>
        /// Gets the XML tag of this element
        /// </summary>
        protected override string XmlElementName
        {
            get { return XML_ELEM_VARIABLE; }
        }

        #region XML writing

        /// <summary>
        /// Writes attributes of the element into the specified XML writer.
        /// </summary>
        /// <param name="writer">XML writer to write element into.</param>
        protected override void WriteAttributes(XmlWriter writer)
        {
            if (!String.IsNullOrEmpty(this.id))
                writer.WriteAttributeString(XML_ATTR_ID, id);

            if (!String.IsNullOrEmpty(this.field))
                writer.WriteAttributeString(XML_ATTR_FIELD, field);

            if (!String.IsNullOrEmpty(this.selectCondition))
                writer.WriteAttributeString(XML_ATTR_CONDITION, this.selectCondition);

            // Sum is the default aggregation and is left out of the XML. The enum is stored as its
            // integer value, so reordering VariableAggregation would change the meaning of saved
            // files.
            if (this.aggregate != DEFAULT_AGGREGATION)
                writer.WriteAttributeString(XML_ATTR_AGGREGATE, ((int)this.aggregate).ToString());

            if (!String.IsNullOrEmpty(this.version))
                writer.WriteAttributeString(XML_ATTR_VERSION, this.version);

            // Month is the default and is not written. Reading falls back to Month when the
            // attribute is absent, so the two sides must keep the same default.
            if (this.granularity != Time.Granularity.Month)
                writer.WriteAttributeString(XML_ATTR_GRANULARITY, ((int)this.granularity).ToString());
        }

        /// <summary>
        /// Writes internal elements of the element into the specified XML writer.
        /// </summary>
        /// <param name="writer">XML writer to write element into.</param>
        protected override void WriteElements(XmlWriter writer)
        {
            // Child order here is DateRange, ObjContext, CalculationModel. Reading matches by
            // name, so it does not depend on this order.
            dateRangeDesc.WriteToXml(writer);
            objectContext.WriteXml(writer);
            calculationModel.WriteXml(writer);
        }

        #endregion

        #region XML reading

        /// <summary>
        /// Reads attributes of the element from the specified XML reader.
        /// </summary>
        /// <param name="xml">XML reader to read element from.</param>
        protected override void ReadAttributes(XmlReader xml)
        {
            // An attribute that is absent reads back as null, so Id, Field, Condition and Version
            // restore to null rather than the empty string.
            this.id = xml.GetAttribute(XML_ATTR_ID);
            this.field = xml.GetAttribute(XML_ATTR_FIELD);
            this.selectCondition = xml.GetAttribute(PortfolioVariableDescriptor.XML_ATTR_CONDITION);
            // A missing or unparsable Aggregate attribute falls back to Sum, which matches the
            // default that writing omits.
            this.aggregate = Utils.TryParseEnum<VariableAggregation>(
                xml.GetAttribute(PortfolioVariableDescriptor.XML_ATTR_AGGREGATE), PortfolioVariableDescriptor.VariableAggregation.Sum);
            this.version = xml.GetAttribute(PortfolioVariableDescriptor.XML_ATTR_VERSION);
            this.granularity = Utils.TryParseEnum<Time.Granularity>(
                xml.GetAttribute(PortfolioVariableDescriptor.XML_ATTR_GRANULARITY), Time.Granularity.Month);
        }

        /// <summary>
        /// Reads internal elements of the element from the specified XML reader.
        /// </summary>
        /// <param name="reader">XML reader to read element from.</param>
        protected override void ReadElements(XmlReader reader)
        {
            // A self-closing <Variable/> has no end tag. Reading on from it would consume the
            // following siblings, so its children are skipped.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == XML_ELEM_DATERANGE)
                        {
                            dateRangeDesc.ReadFromXml(reader);
                        }
                        else if (reader.Name == XML_ELEM_OBJCTX)
                        {
                            objectContext.ReadXml(reader);
                        }
                        else if (reader.Name == "CalculationModel")
                        {
                            this.calculationModel.ReadXml(reader);
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEM_VARIABLE)
                        break;
                }
            }
        }

        /// <summary>
        /// Sets variable attributes to default values.
        /// </summary>
        public void Clear()
        {
            this.aggregate = DEFAULT_AGGREGATION;
            this.calculationModel.Clear();
            this.version = null;
            // The date range is replaced with a new object, while the context and model are
            // cleared in place. Outside references to the old DateRangeDescriptor therefore stop
            // tracking this variable.
            this.dateRangeDesc = new DateRangeDescriptor();
            this.objectContext.Clear();
            this.id = this.field = null;
            this.granularity = DEFAULT_GRANULARITY;
            this.selectCondition = null;
        }

        #endregion

    }

}
