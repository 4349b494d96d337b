/*
 * Holds the definition of a table-style data value: a measure, lists of columns, groups,
 * selections and orders, and one optional format column. It writes and reads itself as XML by
 * hand. WriteXml emits six sections in a fixed order and wraps each list item in its own element.
 * ReadXml walks the reader forward through the same order, so the two methods must change
 * together. Child objects read their content through their XmlReader constructors and write it
 * through their own WriteXml. The nested DataSpaceColumnOrder pairs a column with an OrderType for
 * the Orders section.
 */
using System;
using System.Collections.Generic;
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

using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;

namespace CyraVex.Document.Template.Dashboard.Data
{
    /// <summary>
    /// WriteXml iterates every list, so each must be non-null when writing, including any list
    /// replaced through its setter.
    /// </summary>
    public class DataSpaceTableValue : IXmlSerializable
    {
        #region 멤버변수
        private DataSpaceMeasure measure;
        private List<DataSpaceColumn> columns;
        private List<DataSpaceColumn> groups;
        private List<DataSpaceValue.SelectionItem> selections;
        private List<DataSpaceColumnOrder> orders;
        private DataSpaceColumn formats;
        #endregion

        #region 속성

        public DataSpaceMeasure Measure { get { return this.measure; } set { this.measure = value; } }
        public List<DataSpaceColumn> Columns { get { return this.columns; } set { this.columns = value; } }
        public List<DataSpaceColumn> Groups { get { return this.groups; } set { this.groups = value; } }
        public List<DataSpaceValue.SelectionItem> Selections { get { return this.selections; } set { this.selections = value; } }
        public List<DataSpaceColumnOrder> Orders { get { return this.orders; } set { this.orders = value; } }
        public DataSpaceColumn Formats { get { return this.formats; } set { this.formats = value; } }
        #endregion

        /// <summary>
        /// Lists start empty so ReadXml can append and WriteXml can iterate; measure stays null,
        /// and formats is null until it is set or read.
        /// </summary>
        public DataSpaceTableValue()
        {
            this.columns = new List<DataSpaceColumn>();
            this.groups = new List<DataSpaceColumn>();
            this.selections = new List<DataSpaceValue.SelectionItem>();
            this.orders = new List<DataSpaceColumnOrder>();
            this.formats = null;
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the lists exist before ReadXml appends
        /// to them.
        /// </summary>
        public DataSpaceTableValue(XmlReader xml)
            : this()
        {
            this.ReadXml(xml);
        }

        #region 가상함수 재정의
        //============================================================        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // No schema is supplied; the layout is defined only by ReadXml and WriteXml.
            return null;
        }

        //============================================================        
        public void ReadXml(XmlReader reader)
        {
            // Reads are strictly sequential, with each section located after the previous one, so
            // this order must match the order WriteXml writes.
            XmlUtil.ReadTo(reader, "DataSpaceTableValue");

            XmlUtil.ReadTo(reader, "Measure");
            // An empty Measure element, which WriteXml produces when measure is null, leaves
            // measure null.
            if (!reader.IsEmptyElement)
                this.measure = new DataSpaceMeasure(reader);

            XmlUtil.ReadTo(reader, "Columns");
            if (!reader.IsEmptyElement)
            {
                // Consumes nodes until the closing Columns tag, where it stops so the next section
                // search begins after it; only Column start elements create items.
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Column" && reader.NodeType == XmlNodeType.Element)
                        this.columns.Add(new DataSpaceColumn(reader));
                    else if (reader.Name == "Columns" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            XmlUtil.ReadTo(reader, "Groups");
            if (!reader.IsEmptyElement)
            {
                // Groups are also stored as DataSpaceColumn objects, but under Group elements.
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Group" && reader.NodeType == XmlNodeType.Element)
                        this.groups.Add(new DataSpaceColumn(reader));
                    else if (reader.Name == "Groups" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            // From here each section is looked up with DataSpaceTableValue as a second argument,
            // and the reader's current name is checked afterwards, so when the reader is not on
            // Selections the list stays empty.
            XmlUtil.ReadTo(reader, "Selections", "DataSpaceTableValue");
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

            XmlUtil.ReadTo(reader, "Orders", "DataSpaceTableValue");
            // Same pattern as Selections: Orders is left empty unless the reader actually sits on
            // a non-empty Orders element.
            if (reader.Name == "Orders" && !reader.IsEmptyElement)
            {
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Order" && reader.NodeType == XmlNodeType.Element)
                        this.orders.Add(new DataSpaceColumnOrder(reader));
                    else if (reader.Name == "Orders" && reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            XmlUtil.ReadTo(reader, "Formats", "DataSpaceTableValue");
            // Formats holds a single column rather than a list, so its content is read directly
            // with no per-item loop.
            if (reader.Name == "Formats" && !reader.IsEmptyElement)
                this.formats = new DataSpaceColumn(reader);
        }

        //============================================================        
        public void WriteXml(XmlWriter writer)
        {
            // Every section element is written even when it has no content, which lets ReadXml
            // find each one in turn.
            writer.WriteStartElement("DataSpaceTableValue");

            writer.WriteStartElement("Measure");
            // With no measure the element is written empty, which matches the IsEmptyElement check
            // in ReadXml.
            if (this.measure != null)
                this.measure.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("Columns");
            foreach (DataSpaceColumn column in this.columns)
            {
                // Null entries are skipped, so a list holding nulls comes back shorter after a
                // write and read; three columns with one null read back as two.
                if (column != null)
                {
                    writer.WriteStartElement("Column");
                    column.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Groups");
            foreach (DataSpaceColumn group in this.groups)
            {
                if (group != null)
                {
                    writer.WriteStartElement("Group");
                    group.WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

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

            writer.WriteStartElement("Formats");
            // A null formats value writes an empty Formats element, which ReadXml's IsEmptyElement
            // check leaves as null.
            if (this.formats != null)
                formats.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        //============================================================        
        public override string ToString()
        {
            // Returns empty text; human-readable text for this type is produced by
            // DataSpaceTableValueConverter, not here.
            return string.Empty;
        }
        #endregion

        #region class DataSpaceColumnOrder
        //============================================================        
        public class DataSpaceColumnOrder : IXmlSerializable
        {
            private DataSpaceColumn column;
            private OrderType type;

            public DataSpaceColumn Column { get { return this.column; } set { this.column = value; } }
            public OrderType Type { get { return this.type; } set { this.type = value; } }

            public DataSpaceColumnOrder(DataSpaceColumn column, OrderType type)
            {
                this.column = column;
                this.type = type;
            }

            /// <summary>
            /// Needs no other setup before reading; column stays null if the Column element is
            /// empty.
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
                XmlUtil.ReadTo(reader, "DataSpaceColumnOrder");

                // The attribute is read before moving on to Column because XmlReader only exposes
                // attributes of the element it is on; 0 is passed to XmlUtil.ToInt32 as the
                // fallback.
                this.type = (OrderType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);

                XmlUtil.ReadTo(reader, "Column");
                if (!reader.IsEmptyElement)
                    this.column = new DataSpaceColumn(reader);
            }

            //============================================================        
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("DataSpaceColumnOrder");
                // The enum is written as its integer value, the form that ReadXml casts back.
                writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.type));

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
