/*
 * Models a gauge input value, meaning a value, a Formula and optional scaling strings, together
 * with its XML form. The protected WriteProperties and LoadProperties hold the child-element
 * logic. The virtual Write and LoadFromXML add only the wrapping element, so derived classes such
 * as StartValue or MaximumValue override those two with their own element name and reuse the rest.
 * Value and Formula are always written; the four scaling strings only when non-empty.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugeInputValue
    {
        private string aValue;
        private Formula formula;
        /// <summary>
        /// The percentages, multiplier and constant are kept as unparsed strings and copied through
        /// verbatim.
        /// </summary>
        private string minPercent;
        private string maxPercent;
        private string multiplier;
        private string addConstant;

        #region Property
        public string Value
        {
            get { return this.aValue; }
            set { this.aValue = value; }
        }
        public Formula Formula
        {
            get { return this.formula; }
            set { this.formula = value; }
        }
        public string MinPercent
        {
            get
            {
                return this.minPercent;
            }
            set
            {
                this.minPercent = value;
            }
        }
        public string MaxPercent
        {
            get
            {
                return this.maxPercent;
            }
            set
            {
                this.maxPercent = value;
            }
        }
        public string Multiplier
        {
            get
            {
                return this.multiplier;
            }
            set
            {
                this.multiplier = value;
            }
        }
        public string AddConstant
        {
            get
            {
                return this.addConstant;
            }
            set
            {
                this.addConstant = value;
            }
        }
        #endregion

        #region Write/Load XML
        /// <summary>
        /// Derived classes declare their own static XmlName alongside this field.
        /// GaugePointer.LoadProperties matches child elements against this base name only.
        /// </summary>
        public static string BaseXmlName = "GaugeInputValue";

        public GaugeInputValue() { }
        /// <summary>
        /// Calls the virtual LoadFromXML. Derived classes reach their own override through their
        /// own node constructors, which call the parameterless base constructor.
        /// </summary>
        public GaugeInputValue(XmlNode node)
        {
            LoadFromXML(node);
        }

        protected void WriteProperties(XmlWriter writer, RDLVersion.Version version)
        {
            // Value is written unconditionally, unlike the optional strings below.
            writer.WriteElementString("Value", this.aValue);
            // Formula is an enum, so ToString yields the member name that Enum.Parse reads back in
            // LoadProperties.
            writer.WriteElementString("Formula", this.formula.ToString());
            if (!string.IsNullOrEmpty(this.minPercent))
            {
                writer.WriteElementString("MinPercent", this.minPercent);
            }
            if (!string.IsNullOrEmpty(this.maxPercent))
            {
                writer.WriteElementString("MaxPercent", this.maxPercent);
            }
            if (!string.IsNullOrEmpty(this.multiplier))
            {
                writer.WriteElementString("Multiplier", this.multiplier);
            }
            if (!string.IsNullOrEmpty(this.addConstant))
            {
                writer.WriteElementString("AddConstant", this.addConstant);
            }
        }

        /// <summary>
        /// Performs no null or element-name check; the public loaders check the node first.
        /// Children are matched by name in any order, the last duplicate wins, and unknown names
        /// are ignored.
        /// </summary>
        protected void LoadProperties(XmlNode node)
        {
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Value")
                {
                    this.aValue = n.InnerText;
                }
                else if (n.Name == "Formula")
                {
                    // Throws ArgumentException for text that is neither a Formula member name nor
                    // a number.
                    this.formula = (Formula)Enum.Parse(typeof(Formula), n.InnerText);
                }
                else if (n.Name == "MinPercent")
                {
                    this.minPercent = n.InnerText;
                }
                else if (n.Name == "MaxPercent")
                {
                    this.maxPercent = n.InnerText;
                }
                else if (n.Name == "Multiplier")
                {
                    this.multiplier = n.InnerText;
                }
                else if (n.Name == "AddConstant")
                {
                    this.addConstant = n.InnerText;
                }
            }
        }

        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(BaseXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Accepts only a GaugeInputValue element. An element with a derived class's name, such as
        /// StartValue, passed to a base instance is ignored.
        /// </summary>
        public virtual void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != BaseXmlName)
                return;
            LoadProperties(node);
        }
        #endregion
    }
}
