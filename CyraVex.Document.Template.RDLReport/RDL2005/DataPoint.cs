/*
 * Models one chart data point and the list that holds them. DataPoint writes a DataPoint element
 * containing its values, then the optional label, action, style and marker, then the element-name
 * and output settings. DataPointCollection wraps any number of points in a DataPoints element. On
 * load it passes each DataPoint child to the DataPoint constructor. The collection writes nothing
 * when it is empty, so a series without points produces no DataPoints element.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	public class DataPoint
	{
        internal const string XmlName = "DataPoint";

        /// <summary>
        /// Read-write.
        /// </summary>
        public DataValueCollection DataValues
        {
            get { return dataValues; }
            set { dataValues = value; }
        } DataValueCollection dataValues;
		
        /// <summary>
        /// Read-write.
        /// </summary>
        public DataLabel DataLabel
        {
            get { return dataLabel; }
            set { dataLabel = value; }
        } DataLabel dataLabel;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Action Action
        {
            get { return action; }
            set { action = value; }
        } Action action;
		
        /// <summary>
        /// Read-write.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        } Style style;

        public Marker Marker
        {
            get { return marker;  }
            set { marker = value; }
        } Marker marker;

        /// <summary>
        /// Read-write.
        /// </summary>
        public string DataElementName
        {
            get { return dataElementName; }
            set { dataElementName = value; }
        } string dataElementName;

        /// <summary>
        /// Read-write.
        /// </summary>
        public DataElementOutputEnum DataElementOutput
        {
            get { return dataElementOutput; }
            set { dataElementOutput = value; }
        } DataElementOutputEnum dataElementOutput;

        public DataPoint()
        {
            // The values list starts empty so that it exists before any load; its Write emits
            // nothing while it stays empty.
            this.dataValues = new DataValueCollection(); // Required
        }

        public DataPoint(XmlNode node): this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(DataPoint.XmlName);
            if (this.dataValues != null) this.dataValues.Write(writer);
            if (this.dataLabel != null) this.dataLabel.Write(writer);
            if (this.action != null) this.action.Write(writer);
            if (this.Style != null) this.Style.Write(writer);
            if (this.marker != null) this.marker.Write(writer);
            // DataElementName is left out when null or empty, while DataElementOutput is always
            // written, even at its default.
            if (!string.IsNullOrEmpty(this.dataElementName)) writer.WriteElementString("DataElementName", this.dataElementName);
            writer.WriteElementString("DataElementOutput", this.DataElementOutput.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != DataPoint.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                // Elements without text are skipped, so an empty DataValues element keeps the
                // empty list from the constructor. A DataValues element with text replaces that
                // list instead of adding to it.
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                if (n.Name == "DataValues") this.dataValues = new DataValueCollection(n);
                else if (n.Name == "DataLabel") this.dataLabel = new DataLabel(n);
                else if (n.Name == "Action") this.action = new Action(n);
                else if (n.Name == "Style") this.style = new Style(n);
                else if (n.Name == "Marker") this.marker = new Marker(n);
                else if (n.Name == "DataElementName") this.dataElementName = n.InnerText;
                else if (n.Name == "DataElementOutput") this.dataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), n.InnerText);
            }
        }
    }

    public class DataPointCollection : List<DataPoint>
    {
        internal const string XmlName = "DataPoints";

        public DataPointCollection()
        {
        }

        public DataPointCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // An empty collection writes no element at all, so a reader sees no DataPoints element
            // rather than an empty one.
            if (Count == 0)
                return;
            writer.WriteStartElement(DataPointCollection.XmlName);
            foreach (DataPoint dp in this)
                dp.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != DataPointCollection.XmlName)
                return;
            // Only children named DataPoint are read, and each is appended after any points
            // already in the list. Empty elements are not skipped here, so <DataPoint/> still
            // yields a point with an empty values list.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "DataPoint") Add(new DataPoint(n));
            }
        }
    }
}
