/*
 * Holds a chart's data binding (a measure, series and category column lists, a details column,
 * selections and sort orders) and saves and loads it as XML through IXmlSerializable. WriteXml
 * writes every section element each time, empty when there is nothing to put in it. ReadXml walks
 * the reader forward through those sections in the same sequence, so the two methods must be
 * changed together. The nested DataSpaceColumnOrder pairs a column with an OrderType and
 * serializes itself the same way, and ReadXml builds one for each Order child it meets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.DataEngine;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Enums.System;
using CyraVex.Document.Template.Dashboard.Enums.Data;
using CyraVex.Document.Template.Dashboard.Enums.Item;

using CyraVex.Document.Template.Dashboard.Data.Def;


namespace CyraVex.Document.Template.Dashboard.Data
{
    /// <summary>
    /// Chart binding saved as one DataSpaceChartValue element, with children Measure, Series,
    /// Categories, Details, Selections, Orders. ReadXml reads them forward in this exact order.
    /// </summary>
    public class DataSpaceChartValue : IXmlSerializable
    {
        #region Member Variable
        /// <summary>
        /// When null, WriteXml still writes an empty Measure element, and ReadXml builds nothing
        /// from it, so a null measure survives a save and reload.
        /// </summary>
        private DataSpaceMeasure measure;
        /// <summary>
        /// ReadXml appends to this list and never clears it, so calling ReadXml again on a filled
        /// instance adds the loaded series after the existing ones.
        /// </summary>
        private List<DataSpaceColumn> series;
        private List<DataSpaceColumn> categories;
        private DataSpaceColumn details;
        /// <summary>
        /// Each item serializes itself through its own ReadXml and WriteXml inside a Selection
        /// element.
        /// </summary>
        private List<DataSpaceValue.SelectionItem> selections;
        private List<DataSpaceColumnOrder> orders;
        #endregion

        #region 속성
        public DataSpaceMeasure Measure { get { return this.measure; } set { this.measure = value; } }
        /// <summary>
        /// The setters accept any list, but WriteXml loops over every list without a null check, so
        /// none of them may be set to null before saving.
        /// </summary>
        public List<DataSpaceColumn> Series { get { return this.series; } set { this.series = value; } }
        public List<DataSpaceColumn> Categories { get { return this.categories; } set {this.categories = value;} }
        public DataSpaceColumn Details { get { return this.details; } set { this.details = value; } }
        public List<DataSpaceValue.SelectionItem> Selections { get { return this.selections; } set { this.selections = value; } }
        public List<DataSpaceColumnOrder> Orders { get { return this.orders; } set { this.orders = value; } }
        #endregion

        /// <summary>
        /// Lists start empty, never null. Measure and details stay null until set or loaded.
        /// </summary>
        public DataSpaceChartValue()
        {
            this.series = new List<DataSpaceColumn>();
            this.categories = new List<DataSpaceColumn>();
            this.selections = new List<DataSpaceValue.SelectionItem>();
            this.orders = new List<DataSpaceColumnOrder>();
        }

        /// <summary>
        /// Loads into a newly built empty instance, so list contents come only from the XML.
        /// </summary>
        public DataSpaceChartValue(XmlReader xml)
            : this()
        {
            this.ReadXml(xml);
        }

        //============================================================        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        //============================================================        
        public void ReadXml(XmlReader reader)
        {
            // Moves the reader onto the outer element before any section is searched for.
            XmlUtil.ReadTo(reader, "DataSpaceChartValue");

            // Measure, Series, Categories and Details are read without a name check. The reader is
            // assumed to land on them in the order WriteXml produced.
            XmlUtil.ReadTo(reader, "Measure");
            // Tests the Measure element itself, so the empty element written for a null measure
            // builds nothing.
            if (!reader.IsEmptyElement)
                this.measure = new DataSpaceMeasure(reader);

            XmlUtil.ReadTo(reader, "Series");
            if (!reader.IsEmptyElement)
            {
                // Series children are named "Serie". A differently named child is passed over, and
                // the loop ends at the Series end tag.
                while (XmlUtil.Read(reader))
                {
                    // Both the name and the node type are tested, so only a Serie start tag
                    // creates a column and no other node adds one.
                    if (reader.Name == "Serie" && reader.NodeType == XmlNodeType.Element)
                        this.series.Add(new DataSpaceColumn(reader));
                    else if (reader.Name == "Series" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            // Categories follows the Series pattern, with one column for each Category start tag.
            XmlUtil.ReadTo(reader, "Categories");
            if (!reader.IsEmptyElement)
            {
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Category" && reader.NodeType == XmlNodeType.Element)
                        this.categories.Add(new DataSpaceColumn(reader));
                    else if (reader.Name == "Categories" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            // An empty Details element leaves details null.
            XmlUtil.ReadTo(reader, "Details");
            if (!reader.IsEmptyElement)
                this.details = new DataSpaceColumn(reader);

            // The enclosing element name is passed to ReadTo, and the name check confirms
            // Selections was actually reached. A file without this section therefore loads with an
            // empty list.
            XmlUtil.ReadTo(reader, "Selections", "DataSpaceChartValue");
            // The name test proves the section was reached, and IsEmptyElement skips the empty
            // Selections element that WriteXml writes when no selection is non-null.
            if (reader.Name == "Selections" && !reader.IsEmptyElement)
            {
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Selection" && reader.NodeType == XmlNodeType.Element)
                        this.selections.Add(new DataSpaceValue.SelectionItem(reader));
                    else if (reader.Name == "Selections" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            // Orders is optional in the same way.
            XmlUtil.ReadTo(reader, "Orders", "DataSpaceChartValue");
            if (reader.Name == "Orders" && !reader.IsEmptyElement)
            {
                while (XmlUtil.Read(reader))
                {
                    // Each Order start tag is handed to DataSpaceColumnOrder, whose own ReadXml
                    // then looks for its DataSpaceColumnOrder element.
                    if (reader.Name == "Order" && reader.NodeType == XmlNodeType.Element)
                        this.orders.Add(new DataSpaceColumnOrder(reader));
                    else if (reader.Name == "Orders" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }
        }

        //============================================================        
        public void WriteXml(XmlWriter writer)
        {
            // The element names and their order must stay in step with ReadXml.
            writer.WriteStartElement("DataSpaceChartValue");

            // Measure is written even when null, because ReadXml looks for it with no fallback.
            writer.WriteStartElement("Measure");
            if (this.measure != null)
                this.measure.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("Series");
            // Null entries are skipped, so they are not saved.
            foreach (DataSpaceColumn serie in this.series)
            {
                // For example, a list holding [a, null, b] is saved as two Serie elements and
                // reloads as [a, b].
                if (serie != null)
                {
                    writer.WriteStartElement("Serie");
                    serie.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            // Closing Series here, before Categories opens, keeps the sections siblings in the
            // order ReadXml walks them.
            writer.WriteEndElement();

            writer.WriteStartElement("Categories");
            foreach (DataSpaceColumn category in this.categories)
            {
                if (category!= null)
                {
                    writer.WriteStartElement("Category");
                    category.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // Details is always written, empty when null, so that ReadXml finds it.
            writer.WriteStartElement("Details");
            if (this.details != null)
                this.details.WriteXml(writer);
            writer.WriteEndElement();

            // Selections is written even when empty, although ReadXml would also accept it being
            // absent.
            writer.WriteStartElement("Selections");
            foreach (DataSpaceValue.SelectionItem item in this.selections)
            {
                if (item != null)
                {
                    writer.WriteStartElement("Selection");
                    item.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Orders");
            foreach (DataSpaceColumnOrder order in this.orders)
            {
                if (order != null)
                {
                    writer.WriteStartElement("Order");
                    order.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            // Closes the outer DataSpaceChartValue element opened at the start of this method.
            writer.WriteEndElement();
        }

        //============================================================        
        public override string ToString()
        {
            // Gives no text of its own, whatever the binding holds.
            return string.Empty;
        }

        #region class DataSpaceColumnOrder
        //============================================================        
        public class DataSpaceColumnOrder : IXmlSerializable
        {
            /// <summary>
            /// May be null. WriteXml then writes an empty Column element, which ReadXml reads back
            /// as null.
            /// </summary>
            private DataSpaceColumn column;
            /// <summary>
            /// Saved as the integer value of the enum, not its name.
            /// </summary>
            private OrderType type;

            public DataSpaceColumn Column { get { return this.column; } set { this.column = value; } }
            public OrderType Type { get { return this.type; } set { this.type = value; } }

            public DataSpaceColumnOrder(DataSpaceColumn column, OrderType type)
            {
                this.column = column;
                this.type = type;
            }

            /// <summary>
            /// Fields keep their defaults, a null column and a type of 0, for anything ReadXml does
            /// not find.
            /// </summary>
            public DataSpaceColumnOrder(XmlReader xml)
            {
                this.ReadXml(xml);
            }

            //============================================================        
            public System.Xml.Schema.XmlSchema GetSchema()
            {
                return null;
            }

            //============================================================        
            public void ReadXml(XmlReader reader)
            {
                // The reader has to be on the DataSpaceColumnOrder element before GetAttribute,
                // because attributes are read from the current element.
                XmlUtil.ReadTo(reader, "DataSpaceColumnOrder");

                // A missing or invalid Type attribute reads as 0.
                this.type = (OrderType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);

                XmlUtil.ReadTo(reader, "Column");
                if (!reader.IsEmptyElement)
                    this.column = new DataSpaceColumn(reader);
            }

            //============================================================        
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("DataSpaceColumnOrder");
                // For example, an OrderType member with value 1 is saved as "1" and parsed back to
                // that member by ReadXml.
                writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.type));

                // Column is written even when null, so ReadXml always finds it.
                writer.WriteStartElement("Column");
                if (this.column != null)
                    this.column.WriteXml(writer);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
