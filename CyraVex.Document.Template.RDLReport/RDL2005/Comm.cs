/*
 * Maps several small parts of a report definition between XmlNode trees and XmlWriter output: a
 * visibility rule, a parameter's default values, and the value/label pairs that list a parameter's
 * allowed choices. Every LoadFromXML returns without change when given null or a node whose name
 * differs from the class's XmlName. It then reads only the child elements it knows and ignores the
 * rest. The XmlNode constructors set defaults first and then call LoadFromXML, so a wrongly named
 * node yields a default object. Each Write emits the element names its LoadFromXML reads.
 * Visibility, DefaultValue and ParameterValueCollection write nothing at all when they have no
 * content, so an empty object is left out of the saved XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Designer.Controls.Unit;
using System.ComponentModel;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    #region Class Visibility

    /// <summary>
    /// Visibility definition.
    /// </summary>
    public class Visibility
    {
        /// <summary> XML name</summary>
        internal const string XmlName = "Visibility"; //"Visibility";

        // Fields
        private bool hidden;
        /// <summary>
        /// Holds Hidden text that is not a plain true/false, such as an expression; when it is set,
        /// Write uses it in place of the hidden flag.
        /// </summary>
        private string expression;
        private string toggleItem;

        #region Properties

        /// <summary>
        /// Hidden property.
        /// </summary>
        public bool Hidden
        {
            get { return this.hidden; }
            set { this.hidden = value; }
        }

        /// <summary>
        /// Expression property.
        /// </summary>
        public string Expression
        {
            get { return this.expression; }
            set { this.expression = value; }
        }

        /// <summary>
        /// ToggleItem property.
        /// </summary>
        public string ToggleItem
        {
            get { return this.toggleItem; }
            set { this.toggleItem = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public Visibility()
            : this(false, "")
        {
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public Visibility(XmlNode node)
            : this(false, "")
        {
            // LoadFromXML runs after the defaults are set, so a child element that is absent keeps
            // hidden false and the toggle item empty.
            this.LoadFromXML(node);
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="_hidden">Hidden flag</param>
        /// <param name="_toogleItem">toogle label</param>
        public Visibility(bool _hidden, string _toogleItem)
        {
            // Every other constructor chains to this one, so a new object starts not hidden and
            // with no expression; the parameterless and node constructors pass an empty toggle
            // item, which Write treats the same as null.
            this.hidden = _hidden;
            this.toggleItem = _toogleItem;
            this.expression = null;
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

            // Children are read in document order, so a later Hidden or ToggleItem element
            // overwrites an earlier one; any other child name is ignored.
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode.Name == "Hidden")
                {
                    // Only text that equals true or false, ignoring case, is treated as a literal,
                    // and Convert.ToBoolean accepts either case. Any other text, for example
                    // =Fields!A.Value, is kept verbatim as the expression and the flag is reset to
                    // false, so after a load the flag and the expression are never both in force.
                    if (String.Compare(cNode.InnerText, "true", true) == 0
                        || String.Compare(cNode.InnerText, "false", true) == 0)
                    {
                        this.hidden = Convert.ToBoolean(cNode.InnerText);
                        this.expression = null;
                    }
                    else
                    {
                        this.expression = cNode.InnerText;
                        this.hidden = false;
                    }
                }
                else if (cNode.Name == "ToggleItem")
                {
                    this.ToggleItem = cNode.InnerText;
                }
            }
        }

        /// <summary>
        /// Save definition to a xml writer.
        /// </summary>
        /// <param name="writer">xml writer</param>
        public void Write(XmlWriter writer)
        {
            // Nothing is written in the all-default state, which is not hidden, with no toggle
            // item and no expression. A default Visibility therefore leaves no element and reloads
            // as the same default.
            if (this.hidden == false && string.IsNullOrEmpty(this.ToggleItem) && string.IsNullOrEmpty(this.expression)) return;

            writer.WriteStartElement(XmlName);
            // An expression wins over the flag and is written as the Hidden text; otherwise the
            // flag is written lowercase as true or false, which LoadFromXML reads back as a
            // literal.
            if (!string.IsNullOrEmpty(this.expression))
            {
                writer.WriteElementString("Hidden", this.expression);
            }
            else
            {
                writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            }
            // ToggleItem is optional and comes after Hidden, which is always present once the
            // element is started.
            if (!string.IsNullOrEmpty(this.ToggleItem))
            {
                writer.WriteElementString("ToggleItem", this.ToggleItem);
            }
            writer.WriteEndElement();
        }
        #endregion

    }

    #endregion

    #region Class DefaultValue

    /// <summary>
    /// Default value definition.
    /// </summary>
    public class DefaultValue
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "DefaultValue";

        // Fields
        private DataSetReference dataSetReference;
        /// <summary>
        /// Stays null until a constructor or LoadFromXML creates it; Write treats a null list and
        /// an empty list alike.
        /// </summary>
        private List<string> values;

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
        public List<string> Values
        {
            get { return this.values; }
            set { this.values = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Construction function.
        /// </summary>
        public DefaultValue() { }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="value">the default value</param>
        public DefaultValue(string value)
        {
            // Builds a one-entry list; the value is added as given, even when null or empty,
            // whereas LoadFromXML drops Value elements with empty text.
            this.Values = new List<string>();
            this.Values.Add(value);
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public DefaultValue(XmlNode node)
        {
            this.LoadFromXML(node);
        }

        #endregion

        #region IO Functions

        /// <summary>
        /// Load definition from a xml node,
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            // Only the first child decides the form, either a Values list or a DataSetReference.
            // Later children, and a first child with any other name, are ignored, and in that case
            // the object is left as it was.
            if (node.ChildNodes.Count > 0 && node.ChildNodes[0].Name == "Values")
            {
                // An existing list is emptied and reused rather than replaced, so a caller that
                // holds the Values list sees the newly loaded content.
                if (this.values != null)
                {
                    this.values.Clear();
                }
                else
                {
                    this.values = new List<string>();
                }

                foreach (XmlNode cNode in node.ChildNodes[0].ChildNodes)
                {
                    // Value elements with empty text are skipped; for example, Values holding A,
                    // an empty Value and B loads as a two-entry list.
                    if (cNode.Name == "Value" && !String.IsNullOrEmpty(cNode.InnerText))
                    {
                        this.values.Add(cNode.InnerText);
                    }
                }
            }
            else if (node.ChildNodes.Count > 0 && node.ChildNodes[0].Name == "DataSetReference")
            {
                this.DataSetReference = new DataSetReference(node.ChildNodes[0]);
            }
        }

        /// <summary>
        /// Save definition as a xml node
        /// </summary>
        /// <param name="writer">xml writer</param>
        public void Write(XmlWriter writer)
        {
            // The element is left out only when there is neither a DataSetReference nor any value.
            if (dataSetReference == null)
            {
                if (this.Values == null || this.Values.Count == 0)
                {
                    return;
                }
            }

            writer.WriteStartElement(XmlName);
            // When both a list and a DataSetReference are present, only the list is written. The
            // else branch is reached only with a non-null reference, which the check above
            // guarantees.
            if (this.Values != null && this.Values.Count > 0)
            {
                writer.WriteStartElement("Values");
                foreach (string value in values)
                {
                    writer.WriteElementString("Value", value);
                }
                writer.WriteEndElement();
            }
            else
            {
                this.DataSetReference.Write(writer);
            }
            writer.WriteEndElement();

        }

        #endregion
    }

    #endregion

    #region Class ParameterValue

    /// <summary>
    /// Valid value definition
    /// </summary>
	public class ParameterValue
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "ParameterValue";  //"ParameterValue";

        // Fields
        private string val;
        private string label;

        #region Properties

        /// <summary>
        /// Value property.
        /// </summary>
        public string Value
        {
            get { return this.val; }
            set { this.val = value; }
        }

        /// <summary>
        /// Label property.
        /// </summary>
        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public ParameterValue()
        {
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public ParameterValue(XmlNode node):this()
        {
            this.LoadFromXML(node);
        }

        #endregion

        #region IO Functions

        /// <summary>
        /// Save definition to a xml writer.
        /// </summary>
        /// <param name="writer">xml writer</param>
        public void Write(XmlWriter writer)
        {
            // The ParameterValue element is always written, even when both Value and Label are
            // empty, so each entry in a collection keeps its place; only the empty parts are left
            // out.
            writer.WriteStartElement(XmlName);
            if (!string.IsNullOrEmpty(this.Value))
            {
                writer.WriteElementString("Value", this.Value);
            }
            if (!string.IsNullOrEmpty(this.Label))
            {
                writer.WriteElementString("Label", this.Label);
            }
            writer.WriteEndElement();

        }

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
            // Children with empty text are skipped before the name test, so an empty Value or
            // Label leaves the field as it was; a repeated Value or Label overwrites the earlier
            // one.
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (!string.IsNullOrEmpty(cNode.InnerText))
                {
                    if (cNode.Name == "Value")
                    {
                        this.val = cNode.InnerText;
                    }
                    else if (cNode.Name == "Label")
                    {
                        this.label = cNode.InnerText;
                    }
                }
            }
        }

        #endregion

	}

    #endregion

    #region Class ParameterValueCollection

    /// <summary>
    /// ParameterValue Collection.
    /// </summary>
    public class ParameterValueCollection : List<ParameterValue>
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "ParameterValues";

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public ParameterValueCollection()
            : base()
        {

        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public ParameterValueCollection(XmlNode node):this()
        {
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

            // Each ParameterValue child is appended after the entries already in the list, so
            // calling LoadFromXML twice adds every entry twice; children with other names are
            // ignored.
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode.Name == ParameterValue.XmlName)
                {
                    this.Add(new ParameterValue(cNode));
                }
            }
        }

        /// <summary>
        /// Save definition as a xml node.
        /// </summary>
        /// <param name="writer">xml writer</param>
        public void Write(XmlWriter writer)
        {
            // An empty collection writes no ParameterValues element at all.
            if (this.Count == 0)
            {
                return;
            }

            writer.WriteStartElement(XmlName);
            foreach (ParameterValue valParam in this)
            {
                valParam.Write(writer);
            }
            writer.WriteEndElement();
        }

        #endregion

    }

    #endregion

    
}
