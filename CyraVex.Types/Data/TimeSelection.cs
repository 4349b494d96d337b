using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CyraVex.Types.Objects;
using CyraVex.Types.Time;
using CyraVex.Types.Util;

namespace CyraVex.Types.Data
{
    /// <summary>
    /// The dates a data selection keeps, per time dimension, each as a list of CyraVexTime
    /// schedules. The dimension with an empty name is the default one.
    /// </summary>
    public class TimeSelection : IComparable, ICloneable, IXmlSerializable
    {
        public const string XML_TAG = "TimeSelection";

        public static string Tag { get { return XML_TAG; } }

        /// <summary>
        /// The schedules of one time dimension.
        /// </summary>
        public class DimensionSelection : ICloneable
        {
            public const string XML_TAG = "Dimension";

            private string name;
            private string description;
            private List<CyraVexTime> times = new List<CyraVexTime>();

            public string Name { get { return name; } set { name = value; } }
            public string Description { get { return description; } set { description = value; } }
            public List<CyraVexTime> Times { get { return times; } }

            public DimensionSelection()
            {
            }

            public DimensionSelection(string name)
            {
                this.name = name;
            }

            public DimensionSelection(XmlReader reader)
            {
                XmlUtil.ReadTo(reader, XML_TAG);
                name = reader.GetAttribute("Name");
                description = reader.GetAttribute("Description");
                if (!reader.IsEmptyElement)
                {
                    while (XmlUtil.Read(reader))
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == CyraVexTime.Tag)
                            times.Add(new CyraVexTime(reader));
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_TAG)
                            break;
                    }
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement(XML_TAG);
                if (name != null) writer.WriteAttributeString("Name", name);
                if (description != null) writer.WriteAttributeString("Description", description);
                foreach (CyraVexTime time in times)
                    time.ToXml(writer);
                writer.WriteEndElement();
            }

            /// <summary>
            /// The days of all schedules in turn, each day once.
            /// </summary>
            public DatePoint[] ToArray()
            {
                List<DatePoint> points = new List<DatePoint>();
                foreach (CyraVexTime time in times)
                {
                    foreach (DatePoint point in time.ToDatePointArray())
                    {
                        if (!points.Contains(point))
                            points.Add(point);
                    }
                }
                return points.ToArray();
            }

            /// <summary>
            /// Adds one fixed-day schedule per point.
            /// </summary>
            public void FromArray(DatePoint[] points)
            {
                foreach (DatePoint point in points)
                    times.Add(CyraVexTime.CreatePoint(point.GetDateTime()));
            }

            /// <summary>
            /// Gives every schedule the start of the given one (see CyraVexTime.SetBaseTime; null
            /// changes nothing).
            /// </summary>
            public void SetBaseDate(CyraVexTime baseTime)
            {
                foreach (CyraVexTime time in times)
                    time.SetBaseTime(baseTime);
            }

            public object Clone()
            {
                DimensionSelection clone = new DimensionSelection(name);
                clone.description = description;
                foreach (CyraVexTime time in times)
                    clone.times.Add((CyraVexTime)time.Clone());
                return clone;
            }
        }

        /// <summary>
        /// The dimensions, found by name (null when absent; a null name counts as empty).
        /// </summary>
        public class DimensionSelectionList : List<DimensionSelection>
        {
            public DimensionSelection this[string name]
            {
                get { return Find(d => (d.Name ?? string.Empty) == (name ?? string.Empty)); }
            }
        }

        private DimensionSelectionList dimensions = new DimensionSelectionList();

        public DimensionSelectionList Dimensions { get { return dimensions; } }

        public TimeSelection()
        {
        }

        public TimeSelection(XmlReader xml)
            : this()
        {
            ReadXml(xml);
        }

        /// <summary>
        /// Makes sure the named dimension exists and has a schedule; a new one gets a default
        /// schedule (today).
        /// </summary>
        public void SetDimensionSelectionWithDefaults(string name)
        {
            DimensionSelection dimension = dimensions[name];
            if (dimension == null)
                dimensions.Add(dimension = new DimensionSelection(name));
            if (dimension.Times.Count == 0)
                dimension.Times.Add(new CyraVexTime());
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, Tag);
            if (reader.Name == Tag && !reader.IsEmptyElement)
            {
                while (XmlUtil.Read(reader))
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == DimensionSelection.XML_TAG)
                        dimensions.Add(new DimensionSelection(reader));
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Tag)
                        break;
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(Tag);
            foreach (DimensionSelection dimension in dimensions)
                dimension.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// 0 for the same content (as written to XML), 1 for any difference, -1 for another type;
        /// only equality can be read from it.
        /// </summary>
        public int CompareTo(object obj)
        {
            TimeSelection that = obj as TimeSelection;
            if (that == null)
                return -1;
            return ObjectSelection.ToText(this) == ObjectSelection.ToText(that) ? 0 : 1;
        }

        public object Clone()
        {
            TimeSelection clone = new TimeSelection();
            foreach (DimensionSelection dimension in dimensions)
                clone.dimensions.Add((DimensionSelection)dimension.Clone());
            return clone;
        }
    }
}
