using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
namespace CyraVex.Document.Template.Portfolio
{
    /// <summary>
    /// This class represents a criterion range.
    /// </summary>
    public class Range : PortfolioElement
    {
        #region Public fields

        /// <summary>
        /// The Name of the XML element that represents Range
        /// </summary>
        internal const string XML_NAME = "Range";
        /// <summary>
        /// Attribute name of the ID of the range
        /// </summary>
        private const string XML_ATTR_ID = "Id";
        /// <summary>
        /// Attribute name of the name of the range
        /// </summary>
        private const string XML_ATTR_NAME = "Name";
        /// <summary>
        /// Attribute name of the value of the range
        /// </summary>
        private const string XML_ATTR_VALUE = "Value";

        /// <summary>
        /// The value for no value
        /// </summary>
        public const double DEFAULT_VALUE = double.PositiveInfinity;

        #endregion
        #region Private fields

        /// <summary>
        /// The Name of the range
        /// </summary>
        [CLSCompliant(false)]
        protected string name;
        /// <summary>
        /// Parent dimension
        /// </summary>
        [CLSCompliant(false)]
        protected Dimension parentDimension;
        /// <summary>
        /// The value of the range
        /// </summary>
        [CLSCompliant(false)]
        protected double value = double.PositiveInfinity;

        #endregion

        /// <summary>
        /// The id is unique within the parent dimension and is used inside strategic field ids.
        /// </summary>
        public virtual int Id
        {
            get;
            set;
        }

        /// <summary>
        /// The Name of the range
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The value of the range
        /// </summary>
        public virtual double Value
        {
            get { return value; }
            set
            {
                if (parentDimension != null && value != this.value && parentDimension.Ranges.ContainsValue(this))
                {
                    parentDimension.Ranges.Add(value, this);
                    parentDimension.Ranges.Remove(this.value);
                }
                this.value = value;
            }
        }

        /// <summary>
        /// Parent dimension
        /// </summary>
        public virtual Dimension ParentDimension
        {
            get { return parentDimension; }
        }

        /// <summary>
        /// Create the range and add it to the parent dimension
        /// </summary>
        /// <param name="dimension">Parent dimension</param>
        /// <param name="value">The value of the range</param>
        /// <param name="name">The Name of the range</param>
        public Range(Dimension dimension, double value, string name)
        {
            this.parentDimension = dimension;
            this.name = name;
            this.value = value;
            // The value true asks for a new id one above the highest in the dimension. The first
            // range added gets 1.
            AddSelfToParent(true);
        }

        /// <summary>
        /// Create the range and add it to the parent dimension
        /// </summary>
        /// <param name="dimension">Parent dimension</param>
        /// <param name="name">The Name of the range</param>
        public Range(Dimension dimension, string name) : this(dimension, double.PositiveInfinity, name)
        {
            
        }

        /// <summary>
        /// Create the range by reading it from the stream and add it to the parent dimension
        /// </summary>
        /// <param name="dimension">Parent dimension</param>
        /// <param name="reader">The XmlReader to read the range from</param>
        public Range(Dimension dimension, XmlReader reader)
        {
            this.parentDimension = dimension;
            ReadXml(reader);
        }

        /// <summary>
        /// XML element name for object
        /// </summary>
        protected override string XmlElementName
        {
            get { return XML_NAME; }
        }

        /// <summary>
        /// Writes range attributes
        /// </summary>
        /// <param name="writer">XmlWriter to output</param>
        protected override void WriteAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(XML_ATTR_ID, Id.ToString(CultureInfo.InvariantCulture));
            if (string.IsNullOrEmpty(name) == false)
            {
                writer.WriteAttributeString(XML_ATTR_NAME, name);
            }
            // PositiveInfinity means no value and is not written, so a missing attribute reads
            // back as PositiveInfinity.
            if (value != double.PositiveInfinity)
            {
                writer.WriteAttributeString(XML_ATTR_VALUE, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Range has no sub-elements
        /// </summary>
        /// <param name="writer">XmlWriter to output to</param>
        protected override void WriteElements(XmlWriter writer)
        {
            
        }

        /// <summary>
        /// Reads the Range attributes from stream
        /// </summary>
        /// <param name="reader">XmlReader to read from</param>
        protected override void ReadAttributes(XmlReader reader)
        {
            name = reader.GetAttribute(XML_ATTR_NAME);
            // A missing or unparsable value becomes PositiveInfinity, and a missing id becomes -1.
            value = Utils.TryParseDouble(reader.GetAttribute(XML_ATTR_VALUE), double.PositiveInfinity);
            Id = Utils.TryParseInt(reader.GetAttribute(XML_ATTR_ID), -1);
            // A stored id is kept. Only a range without a readable id gets a generated one, so ids
            // already used in field ids stay stable across a save and load.
            AddSelfToParent(Id == -1);
        }

        /// <summary>
        /// Read range sub elements
        /// </summary>
        /// <param name="reader">XmlReader to read from</param>
        protected override void ReadElements(XmlReader reader)
        {
        }

        /// <summary>
        /// Add the range to the parent dimension if it does not already contain it
        /// </summary>
        private void AddSelfToParent(bool GenId)
        {
            if (parentDimension != null)
            {
                if (parentDimension.Ranges.ContainsValue(this) == false)
                {
                    // The list is keyed by Value. Two ranges with the same value, including two
                    // without a value (both PositiveInfinity), make this Add throw.
                    parentDimension.Ranges.Add(this);
                    if (GenId == true)
                    {
                        int max = 0;
                        // The new range is already in the list, so its own current id is included
                        // when the maximum is computed.
                        foreach (Range R in parentDimension.Ranges.Values)
                        {
                            if (max < R.Id)
                                max = R.Id;
                        }
                        Id = max + 1;
                    }
                }
            }
        }

        /// <summary>
        /// This class represents a sortedlist of ranges
        /// </summary>
        public class RangeList : SortedList<double, Range>
        {
            /// <summary>
            /// The int indexer returns the idx-th range in ascending order of value. It is not a
            /// lookup by Id.
            /// </summary>
            public Range this[int idx]
            {
                get
                {
                    return Values[idx];
                }
            }
            /// <summary>
            /// Add a range to the sorted list using the range's value property as key
            /// </summary>
            /// <param name="range">Range to add to list</param>
            public void Add(Range range)
            {
                // The list stays sorted by value. Changing a range's Value afterwards moves it to
                // its new key.
                this.Add(range.Value, range);
            }
        }
    }
}
