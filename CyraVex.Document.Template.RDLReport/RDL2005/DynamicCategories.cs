/*
 * Describes the dynamic category grouping of a chart, mapped to a DynamicCategories element with a
 * Grouping, an optional Sorting and an optional Label. The XML constructor always leaves Grouping
 * non-null, so code reading it after a load gets an object even when the XML had no Grouping.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DynamicCategories
    {
        internal const string XmlName = "DynamicCategories";

        /// <summary>
        /// Read-write.
        /// </summary>
        public Grouping Grouping
        {
            set { grouping = value; }
            get { return grouping; }
        } Grouping grouping;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Sorting Sorting
        {
            set { sorting = value; }
            get { return sorting; }
        } Sorting sorting;

        /// <summary>
        /// Read-write.
        /// </summary>
        public string Label
        {
            set { label = value; }
            get { return label; }
        } string label;

        public DynamicCategories(string groupingName, string groupingExpression)
        {
            // The grouping is built from the given name and expression, which are passed through
            // unchanged.
            this.grouping = new Grouping(groupingName, groupingExpression);
        }

        public DynamicCategories(Grouping grouping)
        {
            this.grouping = grouping;
        }

		public DynamicCategories(XmlNode node)
		{
			this.LoadFromXML(node);
			// This fallback is needed because LoadFromXML assigns grouping only when a Grouping
			// child with text exists. That also covers a null node or one with another name.
			if (this.grouping == null)
				this.grouping = new Grouping();
		}

		public void Write(XmlWriter writer)
		{
            writer.WriteStartElement(DynamicCategories.XmlName);
            if (this.grouping != null) this.grouping.Write(writer);
            if (this.sorting != null) this.sorting.Write(writer);
            // Label is written only when it is not empty, so an empty label does not survive a
            // save and load.
            if (!string.IsNullOrEmpty(this.label)) writer.WriteElementString("Label", this.label);
            writer.WriteEndElement();
		}

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != DynamicCategories.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                if (n.Name == "Grouping") this.grouping = new Grouping(n);
                else if (n.Name == "Sorting") this.sorting = new Sorting(n);
                else if (n.Name == "Label") this.label = n.InnerText;
            }
        }
	}
}
