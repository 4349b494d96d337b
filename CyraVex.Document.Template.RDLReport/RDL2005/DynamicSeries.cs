/*
 * Describes a dynamic chart series, mapped to a DynamicSeries element with a Grouping, an optional
 * Sorting and a Label that is always written. The constructors either build the Grouping from a
 * name, optionally adding one group expression, or load it from XML. In the XML case they fall
 * back to an empty Grouping, so Grouping is non-null after any constructor.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DynamicSeries
    {
        internal const string XmlName = "DynamicSeries";

        /// <summary>
        /// Read-write.
        /// </summary>
        public Grouping Grouping
        {
            get { return grouping; }
            set { grouping = value; }
        } Grouping grouping;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Sorting Sorting
        {
            get { return sorting; }
            set { sorting = value; }
        } Sorting sorting;

        /// <summary>
        /// Read-write.
        /// </summary>
        public string Label
        {
            get { return label; }
            set { label = value; }
        } string label;

        public DynamicSeries(string label, string groupingName)
        {
            this.label = label;
            this.grouping = new Grouping(groupingName);
        }

        public DynamicSeries(string label, string groupingName, string groupExpression)
            : this(label, groupingName)
        {
            // This relies on the chained constructor having already created the grouping; the
            // expression is appended to that grouping's GroupExpressions.
            this.grouping.GroupExpressions.Add(groupExpression);
        }

        public DynamicSeries(XmlNode node)
        {
            this.LoadFromXML(node);
            if (this.grouping == null)
                this.grouping = new Grouping();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(DynamicSeries.XmlName);
            if (this.grouping != null) this.grouping.Write(writer);
            if (this.sorting != null) this.sorting.Write(writer);
            // Label is always emitted, and a null label becomes an empty element.
            writer.WriteElementString("Label", this.label ?? ""); // Required
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != DynamicSeries.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                // Children with no text are skipped, so an empty Label element leaves the label
                // null.
                if (n.Name == "Grouping") this.grouping = new Grouping(n);
                else if (n.Name == "Sorting") this.sorting = new Sorting(n);
                else if (n.Name == "Label") this.Label = n.InnerText;
            }
        }
    }
}
