/*
 * Models one RDL 2005 Grouping element: a group name, its group expressions, page-break and
 * keep-together flags, optional filters, a parent expression and data-output settings. Instances
 * are built from code or from an XmlNode. LoadFromXML fills the fields from the node's children,
 * and Write emits them back in a fixed element order. Every constructor creates the
 * GroupExpressionCollection, so Write and LoadFromXML use it without a null check. Filters stays
 * null until it is set or loaded. Write skips the whole element when Name is empty.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Grouping
    {
        internal const string XmlName = "Grouping";
        /// <summary>
        /// Required for output: while this is null or empty, Write emits nothing for the grouping.
        /// </summary>
        private string name;
        private string label;
        /// <summary>
        /// Non-null after construction unless replaced through the setter; expressions read by
        /// LoadFromXML are appended to it.
        /// </summary>
        private GroupExpressionCollection groupExpressions;
        private bool pageBreakAtStart;
        private bool pageBreakAtEnd;
        private bool keepTogether;
        /// <summary>
        /// Null by default, in which case Write leaves out the Filters element.
        /// </summary>
        private FilterCollection filters;
        private string parent;
        private string dataElementName;
        private string dataCollectionName;
        /// <summary>
        /// Starts at the enum's zero value and is written on every Write, even if it was never set
        /// or loaded.
        /// </summary>
        private DataElementOutputEnum dataElementOutput;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

        public GroupExpressionCollection GroupExpressions
        {
            get
            {
                return this.groupExpressions;
            }
            set
            {
                this.groupExpressions = value;
            }
        }

        public bool PageBreakAtStart
        {
            get
            {
                return this.pageBreakAtStart;
            }
            set
            {
                this.pageBreakAtStart = value;
            }
        }

        public bool PageBreakAtEnd
        {
            get
            {
                return this.pageBreakAtEnd;
            }
            set
            {
                this.pageBreakAtEnd = value;
            }
        }

        public bool KeepTogether
        {
            get
            {
                return this.keepTogether;
            }
            set
            {
                this.keepTogether = value;
            }
        }

        public FilterCollection Filters
        {
            get
            {
                return this.filters;
            }
            set
            {
                this.filters = value;
            }
        }

        public string Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public string DataElementName
        {
            get
            {
                return this.dataElementName;
            }
            set
            {
                this.dataElementName = value;
            }
        }

        public string DataCollectionName
        {
            get
            {
                return dataCollectionName;
            }
            set
            {
                dataCollectionName = value;
            }
        }

        public DataElementOutputEnum DataElementOutput
        {
            get
            {
                return this.dataElementOutput;
            }
            set
            {
                this.dataElementOutput = value;
            }
        }

        public Grouping()
        {
            this.groupExpressions = new GroupExpressionCollection();
        }

        public Grouping(string name)
            : this()
        {
            this.name = name;
        }

        /// <summary>
        /// Chains to the default constructor first, so the expression collection exists before
        /// LoadFromXML adds to it.
        /// </summary>
        public Grouping(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }

        /// <summary>
        /// An empty or null expression gives a named grouping with no expressions, the same result
        /// as the one-argument constructor.
        /// </summary>
        public Grouping(string name, string expression)
            : this(name)
        {
            if (string.IsNullOrEmpty(expression))
                return;
            this.groupExpressions.Add(expression);
        }

        public void Write(XmlWriter writer)
        {
            // With no name, no element is written at all, so an unnamed grouping is dropped from
            // the output without any error.
            if (string.IsNullOrEmpty(this.Name))
                return;
            writer.WriteStartElement(Grouping.XmlName);
            writer.WriteAttributeString("Name", this.Name);
            if (!string.IsNullOrEmpty(this.Label))
                writer.WriteElementString("Label", this.Label);
            this.GroupExpressions.Write(writer);
            // bool.ToString gives "True" or "False". Lowering it gives the "true" or "false" form
            // that XML booleans use and that Convert.ToBoolean reads back.
            writer.WriteElementString("PageBreakAtStart", this.PageBreakAtStart.ToString().ToLower());
            writer.WriteElementString("PageBreakAtEnd", this.PageBreakAtEnd.ToString().ToLower());
            // KeepTogether is written in the "cyravex" namespace and only when true, the same way
            // as in Rectangle.
            if (keepTogether)
                writer.WriteElementString("KeepTogether", "cyravex", keepTogether.ToString().ToLower());
            if (this.filters != null)
                this.filters.Write(writer);
            if (!string.IsNullOrEmpty(this.parent))
                writer.WriteElementString("Parent", this.parent);
            if (!string.IsNullOrEmpty(this.DataElementName))
                writer.WriteElementString("DataElementName", this.DataElementName);
            if (!string.IsNullOrEmpty(this.DataCollectionName))
                writer.WriteElementString("DataCollectionName", this.DataCollectionName);
            // Written as the enum member name, which LoadFromXML turns back into the value with
            // Enum.Parse.
            writer.WriteElementString("DataElementOutput", this.DataElementOutput.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or one with another element name is ignored, leaving every field as it
            // was.
            if (node == null || node.Name != Grouping.XmlName)
                return;
            // Expects the node to carry a Name attribute.
            this.name = node.Attributes["Name"].Value;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Group expressions are added to the existing collection, so loading twice into
                // the same instance accumulates them. Filters, by contrast, is replaced by a fresh
                // collection on each Filters child.
                if (childNode.Name == "GroupExpressions")
                    this.GroupExpressions.LoadFromXML(childNode);
                else if (childNode.Name == "Filters")
                    this.filters = new FilterCollection(childNode);
                else if (!string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Only reached for non-empty text, so an empty element such as an empty Label
                    // keeps the current value. Convert.ToBoolean accepts "true" or "false" in any
                    // letter case and throws FormatException on other text. Enum.Parse here is
                    // case-sensitive and throws ArgumentException on an unknown name. Unrecognised
                    // element names fall through and are ignored.
                    if (childNode.Name == "Label")
                        this.label = childNode.InnerText;
                    else if (childNode.Name == "PageBreakAtStart")
                        this.PageBreakAtStart = Convert.ToBoolean(childNode.InnerText);
                    else if (childNode.Name == "PageBreakAtEnd")
                        this.PageBreakAtEnd = Convert.ToBoolean(childNode.InnerText);
                    else if (childNode.Name == "KeepTogether")
                        this.keepTogether = Convert.ToBoolean(childNode.InnerText);
                    else if (childNode.Name == "Parent")
                        this.Parent = childNode.InnerText;
                    else if (childNode.Name == "DataElementName")
                        this.DataElementName = childNode.InnerText;
                    else if (childNode.Name == "DataCollectionName")
                        this.DataCollectionName = childNode.InnerText;
                    else if (childNode.Name == "DataElementOutput")
                        this.DataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), childNode.InnerText);
                }
            }
        }
    }
}
