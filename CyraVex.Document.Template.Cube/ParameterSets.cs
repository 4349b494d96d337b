/*
 * Describes named parameter sets, each pairing a name with a DataSelection, and a list of them
 * that can be read from XML. ParameterSet reads and writes its own element, and clones its
 * selection by writing it to XML and parsing it back. ParameterSets builds the list either around
 * a single default set, or from a ParameterSets element to which it then adds a default set
 * holding the selection passed in, at the position given by an attribute. DefaultDataSelection and
 * Get look up entries by flag and by name.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Drawing.Design;

using CyraVex.Objects;
using CyraVex.DataEngine;
using CyraVex.Types;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.ComponentModel.Design;
using CyraVex.Types.Data;
using CyraVex.Document.Template.Cube.TypeEditors;
using CyraVex.Types.Util;
using System.ComponentModel.Design.Serialization;

namespace CyraVex.Document.Template.Cube
{
    public class ParameterSet : ICloneable
    {
        public static string XmlTag = "ParameterSet";
        private string XmlTagName = "Name";
        
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private bool defaultParameterSet = false;
        /// <summary>
        /// Read-only and set only by the name-and-flag constructor, so sets parsed from XML are
        /// never default.
        /// </summary>
        public bool DefaultParameterSet
        {
            get { return defaultParameterSet; }
        }

        private bool selectedParameterSet = false;
        public bool SelectedParameterSet
        {
            get { return selectedParameterSet; }
            set { selectedParameterSet = value; }
        }

        private DataSelection selection = null;
        public DataSelection Selection
        {
            get { return selection; }
            set { selection = value; }
        }

        public ParameterSet(string name, bool defaultParameterSet)
        {
            this.name = name;
            this.defaultParameterSet = defaultParameterSet;
            Selection = new DataSelection();
        }

        public ParameterSet(XmlReader xml)
        {
            FromXml(xml);
        }

        public void FromXml(XmlReader xml)
        {
            // An empty element, or one that is not ParameterSet, leaves the name empty and the
            // selection null.
            if (!xml.IsStartElement() || xml.IsEmptyElement || xml.Name != ParameterSet.XmlTag)
                return;

            // Reads child nodes until the first ParameterSet end tag; the Name element supplies
            // the name, and a DataSelection element is parsed by DataSelection's own constructor
            // from the current position.
            while (xml.Read())
            {
                if (xml.IsStartElement())
                {
                    if (xml.Name == XmlTagName)
                    {
                        this.name = xml.ReadString();

                    }
                    else if(xml.Name == "DataSelection") 
                    {
                        this.selection = new DataSelection(xml);
                    }
                }
                else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == ParameterSet.XmlTag)
                {
                    break;
                }
            }

            // After parsing, the selection is renamed to match the set's name.
            if(selection != null)
                selection.Name = name;
        }

        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement(ParameterSet.XmlTag);

            // Only the name and the selection are written; the default and selected flags are not
            // part of this element, and ParameterSets.FromXml sets the selected flag from its own
            // attribute.
            xml.WriteElementString(XmlTagName, this.name);

            if (this.selection != null) this.selection.WriteXml(xml);

            xml.WriteEndElement();
        }

        public object Clone()
        {
            ParameterSet clone = new ParameterSet(this.name, this.defaultParameterSet);

            clone.selectedParameterSet = this.selectedParameterSet;

            if (this.selection != null)
            {
                // The clone gets a separate DataSelection parsed from the original's XML, rather
                // than a shared reference.
                clone.Selection = CloneDataSelection(this.selection);
            }
            else
            {
                clone.Selection = null;
            }

            return clone;
        }

        private DataSelection CloneDataSelection(DataSelection ds)
        {
            if (ds == null) return null;

            StringWriter sw = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);

            ds.WriteXml(xtw);
            xtw.Flush();

            // The new reader starts before the first node, so the DataSelection constructor reads
            // from the start of the written markup.
            return new DataSelection(new XmlTextReader(new StringReader(sw.ToString())));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ParameterSets : List<ParameterSet>, ICloneable
    {
        public static string XmlTag = "ParameterSets";

        private string XmlTagSelectedParameterSet = "SelectedParameterSet";

        private string XmlTagDefaultParameterSetName = "DefaulParameterSetName";
        private string XmlTagDefaultParameterSetPosition = "DafaultParameterSetPosition";

        /// <summary>
        /// The list starts with one set, flagged both default and selected, that holds the given
        /// selection.
        /// </summary>
        public ParameterSets(DataSelection defaultDataSelection, string defaultParameterSetName)
        {
            ParameterSet defaultPS = new ParameterSet(defaultParameterSetName, true);
            defaultPS.SelectedParameterSet = true;
            defaultPS.Selection = defaultDataSelection;

            this.Add(defaultPS);
        }

        public ParameterSets(DataSelection defaultDataSelection, XmlReader xml)
        {
            FromXml(xml, defaultDataSelection);
        }

        /// <summary>
        /// Used by Clone so that no default set is added ahead of the copied sets.
        /// </summary>
        private ParameterSets()
        {
        }

        public DataSelection DefaultDataSelection
        {
            // Returns the selection of the first set flagged default, or null. The setter likewise
            // changes only that first set, and does nothing if there is none.
            get 
            {
                foreach (ParameterSet ps in this)
                {
                    if (ps.DefaultParameterSet)
                        return ps.Selection;
                }

                return null;
            }
            set 
            {
                foreach (ParameterSet ps in this)
                {
                    if (ps.DefaultParameterSet)
                    {
                        ps.Selection = value;
                        break;
                    }
                }
            }
        }

        public ParameterSet Get(string name)
        {
            foreach (ParameterSet ps in this)
            {
                // Names are compared with ordinal string equality, and the first match wins.
                if (ps.Name == name)
                    return ps;
            }
            
            return null;
        }

        private void FromXml(XmlReader xml, DataSelection defaultDataSelection)
        {
            // The list is cleared first; if the reader is not on a ParameterSets start element,
            // the list stays empty and no default set is added.
            this.Clear();

            if (!xml.IsStartElement() || xml.Name != ParameterSets.XmlTag) return;

            string sel = xml.GetAttribute(XmlTagSelectedParameterSet);
            // Missing attributes become empty strings. So with no SelectedParameterSet attribute
            // and an empty default name, the default set is the one flagged selected.
            if (sel == null) sel = string.Empty;

            string defName = xml.GetAttribute(XmlTagDefaultParameterSetName);
            if (defName == null) defName = string.Empty;

            // The default set's index defaults to 0, the front of the list.
            int pos = XmlUtil.ToInt32(xml.GetAttribute(XmlTagDefaultParameterSetPosition), 0);

            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.IsStartElement())
                    {
                        if (xml.Name == ParameterSet.XmlTag)
                        {
                            // For a non-empty set, ParameterSet.FromXml leaves the reader on that
                            // set's end tag, so the next Read moves to the following sibling.
                            ParameterSet ps = new ParameterSet(xml);

                            // Every set whose name equals the selected name is flagged, so
                            // duplicate names can leave several sets flagged.
                            if (ps.Name == sel) ps.SelectedParameterSet = true;

                            this.Add(ps);
                        }
                    }
                    else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == ParameterSets.XmlTag)
                    {
                        break;
                    }
                }
            }

            ParameterSet defaultPS = new ParameterSet(defName, true);
            // The passed selection object itself is renamed to the default name; it is not copied.
            if (defaultDataSelection != null) defaultDataSelection.Name = defName;
            defaultPS.Selection = defaultDataSelection;
            if (defaultPS.Name == sel) defaultPS.SelectedParameterSet = true;
            // For example, two loaded sets and position 1 put the default set between them. A
            // position below 0 or above the loaded count makes Insert throw
            // ArgumentOutOfRangeException.
            this.Insert(pos, defaultPS);
        }

        public object Clone()
        {
            ParameterSets clone = new ParameterSets();

            foreach (ParameterSet ps in this)
            {
                ParameterSet psc = ps.Clone() as ParameterSet;
                clone.Add(psc);
            }

            return clone;
        }
    }
}
