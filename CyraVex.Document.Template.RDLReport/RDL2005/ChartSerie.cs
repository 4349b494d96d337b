/*
 * Represents one chart series as a ChartSeries element holding its data points and plot type.
 * DataPoints starts as an empty collection, so callers can add points without a null check.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	public class ChartSerie
	{
        internal const string XmlName = "ChartSeries";

        /// <summary>
        /// Read-write.
        /// </summary>
        public DataPointCollection DataPoints
        {
            get { return dataPoints; }
            set { dataPoints = value; }
        } DataPointCollection dataPoints; // Required
        
        /// <summary>
        /// Read-write.
        /// </summary>
        public PlotTypeEn PlotType
        {
            get { return plotType; }
            set { plotType = value; }
        } PlotTypeEn plotType;

        public ChartSerie()
        {
            this.dataPoints = new DataPointCollection();
        }

        public ChartSerie(XmlNode node): this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(ChartSerie.XmlName);
            if (dataPoints != null)
                dataPoints.Write(writer);
            // PlotType is always written, so a series that never set it emits the enum's default
            // member.
            writer.WriteElementString("PlotType", plotType.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != ChartSerie.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                // A DataPoints element that has text replaces the whole collection. When the node
                // has no such child, the empty collection from the constructor stays.
                if (n.Name == "DataPoints")
                    this.dataPoints = new DataPointCollection(n);
                else if (n.Name == "PlotType")
                    this.plotType = (PlotTypeEn)Enum.Parse(typeof(PlotTypeEn), n.InnerText);
            }
        }
    }
}
