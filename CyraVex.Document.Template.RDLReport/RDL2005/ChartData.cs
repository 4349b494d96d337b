/*
 * Holds the list of a chart's series and writes it as a ChartData element containing one
 * ChartSeries element per series, in list order.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class ChartData
    {
        internal const string XmlName = "ChartData";

        public List<ChartSerie> ChartSeries
        {
            get { return this.chartSeries; }
            set { this.chartSeries = value; }
        } List<ChartSerie> chartSeries; // Required

        public ChartData()
        {
            this.chartSeries = new List<ChartSerie>();
        }

        public ChartData(XmlNode node): this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // Unlike the DataPoints and DataValues collections, this element is written even when
            // there are no series.
            writer.WriteStartElement(ChartData.XmlName);
            foreach (ChartSerie cs in this.ChartSeries)
                cs.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != ChartData.XmlName)
                return;
            // Loading replaces the series rather than appending to them. An existing list is
            // cleared, and a null list assigned through the property is recreated first.
            if (this.chartSeries == null)
                this.chartSeries = new List<ChartSerie>();
            else
                this.chartSeries.Clear();
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "ChartSeries")
                    this.chartSeries.Add(new ChartSerie(n));
            }
        }
    }
}
