/*
 * Saves and loads a data value and its named selections as XML through IXmlSerializable.
 * DataSpaceValue holds the measure, column, aggregation, format string and a list of
 * SelectionItem. Each SelectionItem holds DimensionItem entries, each DimensionItem holds
 * ObjectItem entries, and each ObjectItem can hold DimensionItem entries again, so the tree can
 * recurse. Every WriteXml writes its own element and wraps each child in a Selection, Dimension or
 * Object element. Every ReadXml calls XmlUtil.ReadTo with its own element name, reads its
 * attributes, then builds children through their XmlReader constructors until it meets the closing
 * tag of its list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CyraVex.Document.Template.Dashboard.Enums.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Resources;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Data
{
    /// <summary>
    /// A data value: measure, column, aggregation, format string and named selections, saved to and
    /// loaded from XML.
    /// </summary>
    public class DataSpaceValue : IXmlSerializable
    {
        #region Public member fields
        /// <summary>
        /// Stays null unless set or read from a non-empty Measure element; WriteXml then writes an
        /// empty Measure element in its place.
        /// </summary>
        private DataSpaceMeasure measure;
        public DataSpaceMeasure Measure
        {
            get { return measure; }
            set { measure = value; }
        }

        private DataSpaceColumn column;
        public DataSpaceColumn Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// ReadXml and WriteXml use whatever list this property last received, so a list assigned
        /// here is shared with the caller rather than copied.
        /// </summary>
        private List<SelectionItem> selections;
        public List<SelectionItem> Selections
        {
            get { return selections; }
            set { selections = value; }
        }

        /// <summary>
        /// Saved as its integer value, so changing the numbers behind AggregationType changes what
        /// existing saved values mean when they are loaded.
        /// </summary>
        private AggregationType aggregation;
        public AggregationType Aggregation
        {
            get { return aggregation; }
            set { aggregation = value; }
        }

        private string formatString;
        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; }
        }
        #endregion

        #region Public methods & constructors

        public DataSpaceValue()
        {
            // Selections starts as an empty list, so WriteXml can enumerate it for a new value.
            this.selections = new List<SelectionItem>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the selections list exists before
        /// ReadXml appends to it.
        /// </summary>
        public DataSpaceValue(XmlReader xml) : this()
        {
            this.ReadXml(xml);
        }

        #region IXmlSerializable Members
        /// <summary>
        /// No schema is offered; the XML shape is set by ReadXml and WriteXml alone.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the elements in the same order WriteXml writes them; reordering either side breaks
        /// loading.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // GetAttribute reads from the node the reader rests on after ReadTo, so the two
            // attribute reads below depend on that node being the DataSpaceValue start tag.
            XmlUtil.ReadTo(reader, "DataSpaceValue");

            // A missing or unreadable Aggregation attribute falls back to 0.
            this.aggregation = (AggregationType)XmlUtil.ToInt32(reader.GetAttribute("Aggregation"), 0);
            this.formatString = reader.GetAttribute("FormatString");

            XmlUtil.ReadTo(reader, "Measure");
            // An empty Measure element leaves the measure as it was, which is null for a new
            // value; the same holds for Column.
            if (reader.IsEmptyElement == false)
            {
                // The measure reads its own content from this point, and the search for Column
                // that follows starts from wherever that read leaves the reader.
                this.measure = new DataSpaceMeasure(reader);
            }

            XmlUtil.ReadTo(reader, "Column");
            if (reader.IsEmptyElement == false)                        
            {
                this.column = new DataSpaceColumn(reader);
            }

            // Selections are added to the existing list, so reading into a used instance appends
            // to what is there.
            XmlUtil.ReadTo(reader, "Selections");
            if (reader.IsEmptyElement == false)
            {
                // The loop also meets the closing SelectionItem and Selection tags left after each
                // item has read its own content; they match neither branch and are passed over.
                while (XmlUtil.Read(reader))
                {
                    if (reader.Name == "Selection" && reader.NodeType == XmlNodeType.Element)
                    {
                        // The new SelectionItem reads its whole subtree, down through any nested
                        // dimensions and objects, before control returns to this loop.
                        this.selections.Add(new SelectionItem(reader));
                    }
                    else if (reader.Name == "Selections" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Reading stops at the closing Selections tag so the reader is not run
                        // past this value.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a fixed element order that ReadXml expects. For example, one selection S with
        /// dimension D and object O at index 2 gives DataSpaceValue, then empty Measure and Column,
        /// then Selections, Selection, SelectionItem Name=S, Dimensions, Dimension, DimensionItem
        /// Name=D, Objects, Object, ObjectItem Name=O Index=2 holding an empty Dimensions.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataSpaceValue");

            writer.WriteAttributeString("Aggregation", XmlUtil.ToString((int)this.aggregation));
            // FormatString may be null; XmlWriter then writes the attribute with an empty value,
            // and it reads back as an empty string, not null.
            writer.WriteAttributeString("FormatString", this.formatString);

            // With no measure, the start and end are written with nothing between them, which
            // XmlWriter closes as a self-closing tag; that is what the IsEmptyElement check in
            // ReadXml looks for.
            writer.WriteStartElement("Measure");
            if (this.measure != null)
            {
                this.measure.WriteXml(writer); 
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Column");
            if (this.column != null)
            {
                this.column.WriteXml(writer); 
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Selections");
            foreach (SelectionItem item in this.selections)
            {
                // Null entries are skipped, so a saved list can come back shorter.
                if (item != null)                
                {
                    writer.WriteStartElement("Selection");
                    item.WriteXml(writer);
                    writer.WriteEndElement();    
                }
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
        #endregion

        /// <summary>
        /// Returns an empty string rather than the type name wherever the value is shown as text.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// A named selection holding a list of dimensions with their chosen objects.
        /// </summary>
        public class SelectionItem : IXmlSerializable
        {
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            private string name;
            public List<DimensionItem> Dimensions
            {
                get { return dimensions; }
                set { dimensions = value; }
            }

            /// <summary>
            /// Starts empty so WriteXml can always enumerate it.
            /// </summary>
            private List<DimensionItem> dimensions = new List<DimensionItem>();

            /// <summary>
            /// Only the name is set; Dimensions keeps its empty initial list.
            /// </summary>
            public SelectionItem(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// The dimensions field initializer runs before this body, so ReadXml has a list to
            /// append to without chaining to another constructor.
            /// </summary>
            public SelectionItem(XmlReader xml) 
            {
                this.ReadXml(xml);
            }

            public override string ToString()
            {
                return this.name;
            }

            #region IXmlSerializable Members
            public XmlSchema GetSchema()
            {
                return null;
            }

            public void ReadXml(XmlReader reader)
            {
                // The element read here is SelectionItem, nested inside the Selection wrapper that
                // DataSpaceValue writes; both names must stay in step with the writers.
                XmlUtil.ReadTo(reader, "SelectionItem");

                // Name is null when the attribute is absent.
                this.name = reader.GetAttribute("Name");

                XmlUtil.ReadTo(reader, "Dimensions");
                if (reader.IsEmptyElement == false)
                {
                    // Nested Dimensions lists inside objects are consumed by the inner reads, and
                    // an empty one is a self-closing element rather than an end tag, so the first
                    // Dimensions end tag seen here is this item's own.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Dimension" && reader.NodeType == XmlNodeType.Element)
                        {
                            this.dimensions.Add(new DimensionItem(reader));
                        }
                        else if (reader.Name == "Dimensions" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("SelectionItem");

                // A null name is written as an empty attribute, so it loads back as an empty
                // string, not null.
                writer.WriteAttributeString("Name", this.name);

                writer.WriteStartElement("Dimensions");
                // Null entries are skipped as in DataSpaceValue, so the saved count can be lower
                // than the list's count.
                foreach (DimensionItem item in this.dimensions)
                {
                    if (item != null)
                    {
                        writer.WriteStartElement("Dimension");
                        item.WriteXml(writer);
                        writer.WriteEndElement();    
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            #endregion
        }

        /// <summary>
        /// A named dimension within a selection and the objects chosen in it.
        /// </summary>
        public class DimensionItem : IXmlSerializable
        {
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            private string name;
            public List<ObjectItem> Objects
            {
                get { return objects; }
                set { objects = value; }
            }

            /// <summary>
            /// Starts empty so the XmlReader constructor can append to it and WriteXml can
            /// enumerate it.
            /// </summary>
            private List<ObjectItem> objects = new List<ObjectItem>();
            
            public DimensionItem(string name)
            {
                this.name = name;
            }

            public DimensionItem(XmlReader xml)
            {
                this.ReadXml(xml);
            }

            public override string ToString()
            {
                return this.name;
            }

            #region IXmlSerializable Members
            public XmlSchema GetSchema()
            {
                return null;
            }

            public void ReadXml(XmlReader reader)
            {
                // Same pattern as SelectionItem: DimensionItem is the inner element, inside the
                // Dimension wrapper written by its parent.
                XmlUtil.ReadTo(reader, "DimensionItem");

                this.name = reader.GetAttribute("Name");

                XmlUtil.ReadTo(reader, "Objects");
                if (reader.IsEmptyElement == false)
                {
                    // Each Object start builds an ObjectItem that also reads any dimensions nested
                    // under it, so this loop stops only at its own Objects end tag.
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Object" && reader.NodeType == XmlNodeType.Element)
                        {
                            this.objects.Add(new ObjectItem(reader));
                        }
                        else if (reader.Name == "Objects" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("DimensionItem");

                writer.WriteAttributeString("Name", this.name);

                writer.WriteStartElement("Objects");
                foreach (ObjectItem item in this.objects)
                {
                    if (item != null)
                    {
                        writer.WriteStartElement("Object");
                        item.WriteXml(writer);
                        writer.WriteEndElement();    
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            #endregion
        }

        /// <summary>
        /// A chosen object; Index is -1 when no index is known, and an object can nest further
        /// dimensions.
        /// </summary>
        public class ObjectItem : IXmlSerializable
        {
            public string IdStr
            {
                get { return idStr; }
                set { idStr = value; }
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public int Index
            {
                get { return index; }
                set { index = value; }
            }

            private string idStr;
            private string name;
            /// <summary>
            /// Holds -1 from the two-argument constructor; any other value is kept as given, with
            /// no range check.
            /// </summary>
            private int index;

            /// <summary>
            /// Nesting through DimensionItem and ObjectItem has no depth limit in either read or
            /// write.
            /// </summary>
            public List<DimensionItem> Dimensions
            {
                get { return dimensions; }
                set { dimensions = value; }
            }

            private List<DimensionItem> dimensions = new List<DimensionItem>();

            public ObjectItem(string idStr, string name) : this(idStr, name, -1)
            {

            }

            public ObjectItem(string idStr, string name, int index)
            {
                this.idStr = idStr;
                this.name = name;
                this.index = index;
            }

            /// <summary>
            /// idStr, name and index are all set by ReadXml, while the dimensions list comes from
            /// its field initializer.
            /// </summary>
            public ObjectItem(XmlReader xml)
            {
                this.ReadXml(xml);
            }

            public override string ToString()
            {
                return this.name;
            }

            #region IXmlSerializable Members
            public XmlSchema GetSchema()
            {
                return null;
            }

            public void ReadXml(XmlReader reader)
            {
                XmlUtil.ReadTo(reader, "ObjectItem");

                this.idStr = reader.GetAttribute("IdStr");
                this.name = reader.GetAttribute("Name");
                // A missing or unreadable Index reads back as -1, the same as the two-argument
                // constructor gives.
                this.index = XmlUtil.ToInt32(reader.GetAttribute("Index"), -1);

                // Recursion happens here: each Dimension builds a DimensionItem, which builds
                // ObjectItem entries, which may read further Dimensions, so the depth follows the
                // XML.
                XmlUtil.ReadTo(reader, "Dimensions");
                if (reader.IsEmptyElement == false)
                {
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.Name == "Dimension" && reader.NodeType == XmlNodeType.Element)
                        {
                            this.dimensions.Add(new DimensionItem(reader));
                        }
                        else if (reader.Name == "Dimensions" && reader.NodeType == XmlNodeType.EndElement)
                        {
                            break;
                        }
                    }
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("ObjectItem");

                // IdStr and Name are written even when null, as empty attributes, so they load
                // back as empty strings.
                writer.WriteAttributeString("IdStr", this.idStr);
                writer.WriteAttributeString("Name", this.name);
                // Index is always written, -1 included, through XmlUtil.ToString and read back
                // through XmlUtil.ToInt32, so both must agree on the number format.
                writer.WriteAttributeString("Index", XmlUtil.ToString(this.index)); 

                writer.WriteStartElement("Dimensions");
                foreach (DimensionItem item in this.dimensions)
                {
                    if (item != null)
                    {
                        writer.WriteStartElement("Dimension");
                        item.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            #endregion
        }
    }
}
