/*
 * Models the Levels part of a space: an ordered list of ExternalLevel entries, each with a field
 * id, a placement and sort items, together with the XML reading and writing for them. Each reader
 * expects to be positioned on its own start element and consumes input up to its end tag, so the
 * collection can create one level per Level child and carry on. int.MinValue stands for a missing
 * id in both levels and sort items, and such ids are not written.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    /// <summary>
    /// External level
    /// </summary>
    public class ExternalLevel
    {
        internal const string XML_LEVEL = "Level";
        const string XML_ID = "Id";
        const string XML_TOGGLE = "Toggle";
        const string XML_PLACEMENT = "Placement";
        /// <summary>
        /// Toggle text read from XML. It is handed to the field when Field is set and is written
        /// back as it was read.
        /// </summary>
        string toggle;   
        
        ExternalField field;
        public ExternalField Field
        {
            get { return field; }
            // Copies the stored toggle onto the field when both exist. With a null toggle, the
            // field's own Toggle is left unchanged.
            internal set
            {
                field = value;
                if (field != null && toggle != null)
                    field.Toggle = toggle;
            }
        }

        /// <summary>
        /// Id of field
        /// </summary>
        int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// List of sorting fields
        /// </summary>
        List<ExternalSortItem> sortList;
        public List<ExternalSortItem> SortList
        {
            get { return sortList; }
            set { sortList = value; }
        }

        int placement;
        public int Placement
        {
            get { return placement; }
            set { placement = value; }
        }

        /// <summary>
        /// Load from xml
        /// </summary>
        /// <param name="xml"></param>
        public ExternalLevel(XmlReader xml) : this(int.MinValue) 
		{
            // Without a reader, or when the reader is not on a Level element, the level keeps id
            // int.MinValue and an empty sort list.
            if (xml != null)
                ReadFromXml(xml);
        }

        internal ExternalLevel(int id)
        {
            this.id = id;
            sortList = new List<ExternalSortItem>();
        }

        public void WriteToXml(XmlWriter xml)
        {
            // A level with no id and no sort items produces no element at all.
            if (id == int.MinValue)
                if (sortList == null || sortList.Count == 0)
                    return;
            xml.WriteStartElement(XML_LEVEL);
            if (id != int.MinValue) 
				xml.WriteAttributeString(XML_ID, id.ToString());
            // Placement 0 is the default and is not written, so reading it back also gives 0.
            if (placement>0)
                xml.WriteAttributeString(XML_PLACEMENT, placement.ToString());
            if (!String.IsNullOrEmpty(toggle))
                xml.WriteAttributeString(XML_TOGGLE, toggle);
            if (sortList != null)
				if (sortList.Count>0)
					foreach (ExternalSortItem item in sortList)
						item.WriteToXml(xml);
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Read level from xml. Reader is at Level node
        /// </summary>
        /// <param name="xml"></param>
        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_LEVEL)
                return;
            string idStr = xml.GetAttribute(XML_ID);
            id = string.IsNullOrEmpty(idStr) ? int.MinValue : int.Parse(idStr);
            idStr = xml.GetAttribute(XML_PLACEMENT);
            // Only the exact value "1" gives placement 1; any other value or a missing attribute
            // gives 0.
            placement = idStr == "1"? 1 : 0;
            toggle = xml.GetAttribute(XML_TOGGLE);
            // For a non-empty element, Item children are read until the Level end tag; other child
            // elements are passed over.
            if (!xml.IsEmptyElement)
                while (xml.Read())
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == "Item")
                            sortList.Add(new ExternalSortItem(xml));
                    }
                    else if (xml.Name == XML_LEVEL)
                        break;
        }
    }

    /// <summary>
    /// Collection of external levels
    /// </summary>
    public class ExternalLevelCollection : List<ExternalLevel>
    {
        internal const string XML_LEVELS = "Levels";

        internal ExternalLevelCollection()
        {
        }

        internal ExternalLevelCollection(XmlReader xml)
        {
            if (Count > 0)
                Clear();
            // When the reader is not on a Levels element, the collection stays empty.
            if (xml.Name != XML_LEVELS)
                return;
            if (!xml.IsEmptyElement)
                while (xml.Read())
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == "Level")
                            Add(new ExternalLevel(xml));
                    }
                    else if (xml.Name == XML_LEVELS)
                        break;
        }

        internal void WriteToXml(XmlWriter xml)
        {
            // An empty collection writes no Levels element.
            if (Count > 0)
            {
                xml.WriteStartElement(XML_LEVELS);
                foreach (ExternalLevel level in this)
                    level.WriteToXml(xml);
                xml.WriteFullEndElement();
            }
        }
    }

    /// <summary>
    /// External sort item
    /// </summary>
    public class ExternalSortItem
    {
        internal const string XML_ITEM = "Item";
        const string XML_ID = "Id";
        const string XML_SORT = "Sort";

        int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        string sortType;
        public string SortType
        {
            get { return sortType; }
            set { sortType = value; }
        }

        ExternalField field;
        public ExternalField Field
        {
            get { return field; }
            internal set { field = value; }
        }

        internal ExternalSortItem(XmlReader xml)
        {
            if (xml == null || xml.Name != XML_ITEM)
                return;
            string strId = xml.GetAttribute(XML_ID);
            id = string.IsNullOrEmpty(strId) ? int.MinValue : int.Parse(strId);
            strId = xml.GetAttribute(XML_SORT);
            // A missing or empty Sort attribute, or one beginning with 'A', means Ascending;
            // anything else, such as "Desc", means Descending.
            sortType = strId == null || strId.Length < 1 || strId[0] == 'A' ? "Ascending" : "Descending";
            // Skips any content up to the Item end tag, so the level reading this item continues
            // after it.
            if (!xml.IsEmptyElement)
                while (xml.Read())
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ITEM)
                        break;
        }

        internal void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_ITEM);
            if (id != int.MinValue) xml.WriteAttributeString(XML_ID, id.ToString());
            if (!string.IsNullOrEmpty(sortType))
                xml.WriteAttributeString(XML_SORT, sortType);
            xml.WriteFullEndElement();
        }
    }
}
