/*
 * Describes which objects a data selection keeps, dimension by dimension, and writes that
 * description to XML and back. ObjectSelection holds a list of DimensionSelection entries. Each of
 * these holds a GroupSelectionList of GroupSelection entries (listed object IdStrs or a name
 * filter), plus the FormulaDescriptor filters attached to that list. Reading goes down through the
 * nested constructors: each one reads its own element up to its end tag and leaves the reader
 * there for the parent's loop. Writing and Clone follow the same nesting, and CompareTo compares
 * two selections by their XML text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CyraVex.Types.Time;
using CyraVex.Types.Util;

namespace CyraVex.Types.Data
{
    /// <summary>
    /// The objects a data selection keeps, per dimension: the chosen groups with their objects or a
    /// name filter, and formulas that narrow the objects by variable values. The dimension with an
    /// empty name is the default one, applied to every dimension not named.
    /// </summary>
    public class ObjectSelection : IComparable, ICloneable, IXmlSerializable
    {
        public const string XML_TAG = "ObjectSelection";

        /// <summary>
        /// Static alias of XML_TAG, used by ReadXml and WriteXml.
        /// </summary>
        public static string Tag { get { return XML_TAG; } }

        /// <summary>
        /// How a formula's objects join the variable values: only objects with values, or all.
        /// </summary>
        public enum SelectionType
        {
            ObjectsOnly,
            AllObjects
        }

        /// <summary>
        /// One group of a dimension: its listed objects (IdStr) or a wildcard filter on the object
        /// names; Negative excludes them instead.
        /// </summary>
        public class GroupSelection : ICloneable
        {
            private string idStr;
            private string objectFilter;
            private bool negative;
            /// <summary>
            /// Created with the instance and exposed only through a getter, so callers fill it in
            /// place. Clone copies its entries into the clone's own list.
            /// </summary>
            private List<string> objects = new List<string>();

            public string IdStr { get { return idStr; } set { idStr = value; } }
            public string ObjectFilter { get { return objectFilter; } set { objectFilter = value; } }
            public bool Negative { get { return negative; } set { negative = value; } }
            public List<string> Objects { get { return objects; } }

            public GroupSelection()
            {
            }

            public GroupSelection(XmlReader reader)
            {
                XmlUtil.ReadTo(reader, "Group");
                idStr = reader.GetAttribute("IdStr");
                objectFilter = reader.GetAttribute("Filter");
                // A missing Negative attribute means false. This matches WriteXml, which writes
                // the attribute only when it is true.
                negative = XmlUtil.ToBool(reader.GetAttribute("Negative"), false);
                // An empty Group element has no Object children, and reading further would step
                // past its end.
                if (!reader.IsEmptyElement)
                {
                    while (XmlUtil.Read(reader))
                    {
                        // Only the IdStr attribute of each Object child is kept. Anything else
                        // under Group is skipped until the Group end tag.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Object")
                            objects.Add(reader.GetAttribute("IdStr"));
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Group")
                            break;
                    }
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                writer.WriteStartElement("Group");
                // Null fields are left out, and GetAttribute returns null for a missing attribute,
                // so they read back as null.
                if (idStr != null) writer.WriteAttributeString("IdStr", idStr);
                if (objectFilter != null) writer.WriteAttributeString("Filter", objectFilter);
                if (negative) writer.WriteAttributeString("Negative", XmlUtil.ToString(negative));
                foreach (string o in objects)
                {
                    writer.WriteStartElement("Object");
                    writer.WriteAttributeString("IdStr", o);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            public object Clone()
            {
                GroupSelection clone = new GroupSelection();
                clone.idStr = idStr;
                clone.objectFilter = objectFilter;
                clone.negative = negative;
                // The IdStr strings are shared but the list is new, so editing the clone's Objects
                // leaves this group's list unchanged.
                clone.objects.AddRange(objects);
                return clone;
            }
        }

        /// <summary>
        /// A variable filter on a dimension's objects: the variable (group, field, version, date
        /// range, direct objects) comes from VariableDescriptor; Predicate is the SQL condition or
        /// ordering on its values and RankValue, when not 0, keeps only the top (positive) or bottom
        /// (negative) that many objects.
        /// </summary>
        public class FormulaDescriptor : VariableDescriptor
        {
            private string predicate;
            private int rankValue;
            private SelectionType selectionType;

            public string Predicate { get { return predicate; } set { predicate = value; } }
            public int RankValue { get { return rankValue; } set { rankValue = value; } }
            public SelectionType SelectionType { get { return selectionType; } set { selectionType = value; } }
            /// <summary>
            /// DateDescription comes from VariableDescriptor; this property only offers it under
            /// another name.
            /// </summary>
            public DateRangeDescriptor DateRange { get { return DateDescription; } }

            public FormulaDescriptor()
                : base(null)
            {
            }

            public FormulaDescriptor(XmlReader reader)
                : base(reader)
            {
            }

            /// <summary>
            /// Formula's own attributes are read first, while the reader stands on the element. The
            /// base reads the rest only when the element has content.
            /// </summary>
            public override void ReadXml(XmlReader xml)
            {
                XmlUtil.ReadTo(xml, "Formula");
                predicate = xml.GetAttribute("Predicate");
                rankValue = XmlUtil.ToInt32(xml.GetAttribute("Rank"), 0);
                // Missing attributes fall back to 0, which is ObjectsOnly here and no rank limit
                // for rankValue. These are the same values WriteXml leaves out.
                selectionType = (SelectionType)XmlUtil.ToInt32(xml.GetAttribute("SelectionType"), 0);
                if (!xml.IsEmptyElement)
                    base.ReadXml(xml);
            }

            public override void WriteXml(XmlWriter xml)
            {
                // The own attributes are written before base.WriteXml, so they go out while the
                // Formula start tag is still open.
                xml.WriteStartElement("Formula");
                if (predicate != null) xml.WriteAttributeString("Predicate", predicate);
                if (rankValue != 0) xml.WriteAttributeString("Rank", XmlUtil.ToString(rankValue));
                if (selectionType != SelectionType.ObjectsOnly) xml.WriteAttributeString("SelectionType", XmlUtil.ToString((int)selectionType));
                base.WriteXml(xml);
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// The groups of a dimension, found by IdStr (null when absent), and its formulas.
        /// </summary>
        public class GroupSelectionList : List<GroupSelection>
        {
            /// <summary>
            /// The formulas sit beside the groups, not inside any one group, so they belong to the
            /// dimension as a whole.
            /// </summary>
            private List<FormulaDescriptor> formula = new List<FormulaDescriptor>();

            public List<FormulaDescriptor> Formula { get { return formula; } }

            public GroupSelection this[string idStr]
            {
                // List.Find returns the first group with that IdStr, so with duplicate IdStrs the
                // later ones are never returned here. It returns null when none matches.
                get { return Find(g => g.IdStr == idStr); }
            }
        }

        /// <summary>
        /// The selection of one dimension. ExecutionLevel, when set, is the IdStr of the group the
        /// selection is worked out on before it is carried to the dimension's own group.
        /// </summary>
        public class DimensionSelection : ICloneable
        {
            public const string XML_TAG = "Dimension";

            private string name;
            private string description;
            /// <summary>
            /// Stays null unless set or read from XML, and WriteXml then leaves the attribute out.
            /// </summary>
            private string executionLevel;
            private GroupSelectionList groups = new GroupSelectionList();

            public string Name { get { return name; } set { name = value; } }
            public string Description { get { return description; } set { description = value; } }
            public string ExecutionLevel { get { return executionLevel; } set { executionLevel = value; } }
            public GroupSelectionList Groups { get { return groups; } }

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
                executionLevel = reader.GetAttribute("ExecutionLevel");
                if (!reader.IsEmptyElement)
                {
                    while (XmlUtil.Read(reader))
                    {
                        // Group and Formula children may come in any order. Groups go into Groups
                        // and formulas into Groups.Formula, and the loop ends at this element's
                        // own end tag.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Group")
                            groups.Add(new GroupSelection(reader));
                        else if (reader.NodeType == XmlNodeType.Element && reader.Name == "Formula")
                            groups.Formula.Add(new FormulaDescriptor(reader));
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
                if (executionLevel != null) writer.WriteAttributeString("ExecutionLevel", executionLevel);
                // All groups are written before all formulas. A file that mixes them reads into
                // the same lists but is written back in this order.
                foreach (GroupSelection group in groups)
                    group.WriteXml(writer);
                foreach (FormulaDescriptor formula in groups.Formula)
                    formula.WriteXml(writer);
                writer.WriteEndElement();
            }

            public object Clone()
            {
                // Groups are copied through GroupSelection.Clone, so the clone's object lists are
                // its own. Formulas are added as the results of their own Clone.
                DimensionSelection clone = new DimensionSelection(name);
                clone.description = description;
                clone.executionLevel = executionLevel;
                foreach (GroupSelection group in groups)
                    clone.groups.Add((GroupSelection)group.Clone());
                foreach (FormulaDescriptor formula in groups.Formula)
                    clone.groups.Formula.Add((FormulaDescriptor)formula.Clone());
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
                // Null and empty names match each other, so the default dimension is found whether
                // it was stored with a null or an empty name.
                get { return Find(d => (d.Name ?? string.Empty) == (name ?? string.Empty)); }
            }
        }

        private DimensionSelectionList dimensions = new DimensionSelectionList();

        public DimensionSelectionList Dimensions { get { return dimensions; } }

        public ObjectSelection()
        {
        }

        public ObjectSelection(XmlReader xml)
            : this()
        {
            ReadXml(xml);
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, Tag);
            // After ReadTo, dimensions are read only when the reader stands on an ObjectSelection
            // element with content. Otherwise the selection stays empty.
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
            // Anything that is not an ObjectSelection, null included, gives -1.
            ObjectSelection that = obj as ObjectSelection;
            if (that == null)
                return -1;
            // The content is compared as written. The same dimensions in another order, or a group
            // listing the same objects in another order, give 1.
            return ToText(this) == ToText(that) ? 0 : 1;
        }

        internal static string ToText(IXmlSerializable value)
        {
            // The text is collected in memory. Disposing the XmlWriter at the end of the using
            // block flushes it into the StringWriter before the text is read.
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
                value.WriteXml(writer);
            return text.ToString();
        }

        public object Clone()
        {
            // Starts from an empty selection and adds a clone of each dimension, keeping their
            // order.
            ObjectSelection clone = new ObjectSelection();
            foreach (DimensionSelection dimension in dimensions)
                clone.dimensions.Add((DimensionSelection)dimension.Clone());
            return clone;
        }
    }
}
