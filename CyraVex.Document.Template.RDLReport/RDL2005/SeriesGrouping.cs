/*
 * Models the series groupings of a chart. Each SeriesGrouping holds an optional DynamicSeries,
 * StaticSeries and Style, and SeriesGroupingCollection wraps them in a SeriesGroupings element.
 * Loading walks the children by name and passes each matching element to the child type's XmlNode
 * constructor. Writing emits the non-null parts in the fixed order dynamic, static, style. The
 * chart reads DynamicSeries from each grouping when it collects grouping names.
 */
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	public class SeriesGrouping
    {
        internal const string XmlName = "SeriesGrouping";
		
        /// <summary>
        /// Read-write.
        /// </summary>
        public DynamicSeries DynamicSeries
        {
            get { return dynamicSeries; }
            set { dynamicSeries = value; }
        } DynamicSeries dynamicSeries;

        /// <summary>
        /// Read-write.
        /// </summary>
        public StaticSeries StaticSeries
        {
            get { return staticSeries; }
            set { staticSeries = value; }
        } StaticSeries staticSeries;
		
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }
        Style style;
		
		public SeriesGrouping()
		{}
		
		public SeriesGrouping(XmlNode node)
            : this()
		{
			this.LoadFromXML(node);
		}
		
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != SeriesGrouping.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                // Children without text are skipped, so an element whose descendants hold no text
                // leaves that part null.
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                if (n.Name == "DynamicSeries")
                    this.DynamicSeries = new RDLReport.RDL2005.DynamicSeries(n);
                else if (n.Name == "StaticSeries")
                    this.StaticSeries = new RDLReport.RDL2005.StaticSeries(n);
                else if (n.Name == "Style")
                    this.Style = new RDLReport.RDL2005.Style(n);
            }
        }

		public void Write(XmlWriter writer)
		{
            writer.WriteStartElement(SeriesGrouping.XmlName);
			if (this.DynamicSeries != null) this.DynamicSeries.Write(writer);
			if (this.StaticSeries != null) this.StaticSeries.Write(writer);
            if (this.Style != null) this.Style.Write(writer);
            writer.WriteEndElement();
		}
    }

    public class SeriesGroupingCollection : List<SeriesGrouping>
    {
        internal const string XmlName = "SeriesGroupings";

        public SeriesGroupingCollection()
        {
        }
        
        public SeriesGroupingCollection(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != SeriesGroupingCollection.XmlName)
                return;
            // Only SeriesGrouping children are read, and each is appended after existing items. A
            // SeriesGrouping element without text is still added, as an empty grouping.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "SeriesGrouping") this.Add(new SeriesGrouping(n));
            }
        }

        public void Write(XmlWriter writer)
        {
            // An empty collection writes nothing, so the chart's output then has no
            // SeriesGroupings element.
            if (this.Count == 0)
                return;
            writer.WriteStartElement(SeriesGroupingCollection.XmlName);
            foreach (SeriesGrouping sg in this)
                sg.Write(writer);
            writer.WriteEndElement();
        }
    }
}
