using System;
using System.Xml;
using System.Globalization;
using System.Collections.ObjectModel;

namespace CyraVex.Document.Template.Portfolio
{
    public class Weight : PortfolioElement
    {
        /// <summary>
        /// The collection of Weight objects.
        /// </summary>
        public class WeightCollection : KeyedCollection<string, Weight>
        {
            protected override string GetKeyForItem(Weight item)
            {
                // Items are keyed by ParamObject, so two weights on the same parameter cannot both
                // be added. A null ParamObject is stored without a key.
                return item.paramObject;
            }
        }

        // tag name for XML elements
        internal const string XML_NAME = "Weight";
        // attribute name for weight Value
        new private const string XML_ATTR_VALUE = "Value";
        // attribute name for weight Attrib
        new private const string XML_ATTR_ATTRIB = "Attrib";
        // attribute name for weight per-parameter value reference
        new private const string XML_ATTR_PARAMOBJECT = "Object";

        // default per-parameter "negative effect" indicator
        protected const bool DEFAULT_ISNEGATIVE = false;
        // default per-parameter weight value
        protected const double DEFAULT_VALUE = 1.0;
        // default per-parameter additional attributes value
        protected const int DEFAULT_ATTRIB = 0;

        // Criterion instance that owns this object
        [CLSCompliant(false)]
        protected Criterion parentCriterion;

        // absolute or relative reference to a parameter that is affected by the weight
        [CLSCompliant(false)]
        protected string paramObject;

        // different types of values for parameter weights
        [CLSCompliant(false)]
        protected double value;
        /// <summary>
        /// This is a bit field. Bit 0 (NEGATIVE_MASK) marks a negative effect, and the other bits
        /// are kept and written back as they are.
        /// </summary>
        private int attrib;

        // supported calculation flags
        protected const int NEGATIVE_MASK = 0x01;


        /// <summary>
        /// Gets the criterion object that contains this weight.
        /// </summary>
        public virtual Criterion ParentCriterion { get { return parentCriterion; } }

        /// <summary>
        /// Gets or sets the value of a weight.
        /// </summary>
        public virtual double Value { get { return value; } set { this.value = value; } }

        /// <summary>
        /// Gets or sets the absolute or relative path to a parameter/field that weight is applied to.
        /// </summary>
        public virtual string ParamObject { get { return paramObject; } set { paramObject = value; } }

        /// <summary>
        /// Returns true if the value and parameter probjects are not specified explicitly.
        /// </summary>
        public virtual bool IsEmpty { get { return attrib == 0 && value == 1.0; } }

        /// <summary>
        /// Gets or sets the negative weight flag.
        /// </summary>
        public virtual bool IsNegative { get { return (attrib & NEGATIVE_MASK) != 0; } set { if (value) attrib |= NEGATIVE_MASK; else attrib &= ~NEGATIVE_MASK; } }

        public virtual bool UseDefault { get; set; }

        /// <summary>
        /// Creates the new empty unit.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="paramObject"></param>
        /// <param name="value"></param>
        public Weight(Criterion parent, string paramObject, double value, bool isNegative)
        {
            this.parentCriterion = parent;
            this.paramObject = paramObject;
            this.value = value;

            if (isNegative)
                this.attrib |= NEGATIVE_MASK;

            this.UseDefault = true;
        }

        public Weight(Criterion parent, string paramObject) : this(parent, paramObject, DEFAULT_VALUE, DEFAULT_ISNEGATIVE) { }

        /// <summary>
        /// The weight is added to the parent's collection before its attributes are read. At that
        /// point paramObject is still null, so the key is not taken from the XML attribute.
        /// </summary>
        public Weight(Criterion parent, XmlReader reader)
        {
            parentCriterion = parent;
            parent.Weights.Add(this);
            ReadXml(reader);
        }

        /// <summary>
        /// Gets the XML tag of this element
        /// </summary>
        protected override string XmlElementName
        {
            get { return XML_NAME; }
        }

        /// <summary>
        /// Writes attributes of the element into the specified XML writer.
        /// </summary>
        /// <param name="writer">XML writer to write element into.</param>
        protected override void WriteAttributes(XmlWriter writer)
        {
            // The value is written with the invariant culture so that for example 0.5 is not saved
            // as "0,5". A default of 1.0 is left out.
            if (value != DEFAULT_VALUE)
                writer.WriteAttributeString(XML_ATTR_VALUE, value.ToString(CultureInfo.InvariantCulture));

            // A flag set with only the negative bit set is written as "1".
            if (attrib != DEFAULT_ATTRIB)
                writer.WriteAttributeString(XML_ATTR_ATTRIB, attrib.ToString(CultureInfo.InvariantCulture));

            if (!String.IsNullOrEmpty(paramObject))
                writer.WriteAttributeString(XML_ATTR_PARAMOBJECT, paramObject);
        }

        /// <summary>
        /// Writes internal elements of the element into the specified XML writer.
        /// </summary>
        /// <param name="writer">XML writer to write element into.</param>
        protected override void WriteElements(XmlWriter writer)
        {
        }

        /// <summary>
        /// Reads attributes of the element from the specified XML reader.
        /// </summary>
        /// <param name="reader">XML reader to read element from.</param>
        protected override void ReadAttributes(XmlReader reader)
        {
            // A missing or unparsable Value falls back to 1.0, and Attrib falls back to 0. This
            // matches the defaults that writing omits.
            value = Utils.TryParseDouble(reader.GetAttribute(XML_ATTR_VALUE), DEFAULT_VALUE);
            attrib = Utils.TryParseInt(reader.GetAttribute(XML_ATTR_ATTRIB), DEFAULT_ATTRIB);
            paramObject = reader.GetAttribute(XML_ATTR_PARAMOBJECT);
        }

        /// <summary>
        /// Reads internal elements of the element from the specified XML reader.
        /// </summary>
        /// <param name="reader">XML reader to read element from.</param>
        protected override void ReadElements(XmlReader reader)
        {
        }
    }
}
