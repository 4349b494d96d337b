/*
 * Holds the variable descriptors to preload for a measure space and keeps each descriptor pointed
 * back at the list that owns it. The adding methods set that back-reference. Order renumbers
 * descriptors and sorts by the new numbers. The XML methods read and write a PreLoader element of
 * Variable children. Enabled gates writing: a disabled list writes nothing, while reading any
 * PreLoader element turns it on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using CyraVex.Types.Attribute;
using CyraVex.Types.Time;

namespace CyraVex.Document.Template.DataSpace
{
    [TypeConverter(typeof(SimpleTypeConverter))]
    public class PreLoader : List<VariableDescriptor>, IXmlSerializable, ICloneable
    {
        #region --- Members ---

        internal const string XML_ELEM_PRELOADER = "PreLoader";

        #endregion
        
        #region --- Constructors ---

        public PreLoader(MeasureSpaceDef measureSpace)
        {
            MeasureSpace = measureSpace;
        }

        #endregion

        #region --- Properties ---

        internal MeasureSpaceDef MeasureSpace { get; set; }

        bool enabled;

        public bool Enabled
        {
            get { return enabled; }

            set { enabled = value; }
        }
        #endregion
        
        #region --- Methods ---

        /// <summary>
        /// This hides List.Add rather than overriding it, so adds made through a List or interface
        /// reference skip the owner and Index assignment. Index is the position found after
        /// appending, e.g. 2 for the third item.
        /// </summary>
        public void Add(VariableDescriptor variableDescriptor)
        {
            base.Add(variableDescriptor);
            variableDescriptor.PreLoader = this;
            variableDescriptor.Index = IndexOf(variableDescriptor);
        }

        /// <summary>
        /// Like Insert and InsertRange, this sets only the owner on each added descriptor.
        /// </summary>
        public void AddRange(IEnumerable<VariableDescriptor> collection)
        {
            base.AddRange(collection);
            foreach (VariableDescriptor vd in collection)
            {
                vd.PreLoader = this;
            }
        }

        public void Insert(int index, VariableDescriptor variableDescriptor)
        {
            base.Insert(index, variableDescriptor);
            variableDescriptor.PreLoader = this;
        }

        public void InsertRange(int index, IEnumerable<VariableDescriptor> collection)
        {
            base.InsertRange(index, collection);
            foreach (VariableDescriptor vd in collection)
            {
                vd.PreLoader = this;
            }
        }

        /// <summary>
        /// indexes[i] is the current position of the descriptor that should end up at position i.
        /// With three items and {2,0,1}, items 2, 0 and 1 get Index 0, 1 and 2, and the sort puts
        /// the old third item first. Null does nothing; when indexes is shorter than the list, the
        /// remaining items keep their earlier Index.
        /// </summary>
        public void Order(int[] indexes)
        {
            if (indexes == null)
            {
                return;
            }

            int length = Math.Min(Count, indexes.Length);
            for (int i = 0; i < length; i++)
            {
                this[indexes[i]].Index = i;
            }
            Sort(IndexComparer);
        }
        #endregion

        #region --- Private ---

        /// <summary>
        /// This orders by ascending Index; List.Sort is unstable, so descriptors with equal Index
        /// may trade places.
        /// </summary>
        private static int IndexComparer(VariableDescriptor x, VariableDescriptor y)
        {
            return x.Index - y.Index;
        }
        #endregion

        #region Interface "System.Xml.Serialization.IXmlSerializable"

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            Clear();
            enabled = true;
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "Variable")
                    {
                        // Each Variable element gets a descriptor owned by this list and filled by
                        // its own ReadXml, and it is added through Add so its Index is set.
                        var desc= new VariableDescriptor(this, null, Granularity.None);
                        desc.ReadXml(reader);
                        this.Add(desc);
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEM_PRELOADER)
                    {
                        break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (!enabled)
            {
                return;
            }
            writer.WriteStartElement(XML_ELEM_PRELOADER);
            ForEach(vd => vd.WriteXml(writer));
            writer.WriteFullEndElement();
        }

        #endregion
        
        #region Interface "ICloneable"
        
        /// <summary>
        /// Each descriptor is copied into a fresh one with CopyTo(vd, true). The clone owns new
        /// descriptors, while MeasureSpace is shared and Enabled is carried over.
        /// </summary>
        public object Clone()
        {
            PreLoader pl = new PreLoader(MeasureSpace);
            foreach (VariableDescriptor item in this)
            {
                var vd = new VariableDescriptor();
                item.CopyTo(vd, true);
                pl.Add(vd);
            }
            pl.enabled = this.enabled;
            return pl;
        }
        
        #endregion
    }

}
