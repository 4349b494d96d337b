/*
 * An external space that saves itself as a Dimension element, adding identity, description, sort
 * and flag attributes to what the base space stores. WriteToXml writes these attributes and then
 * lets the base class write the inner content before closing the element. ReadFromXml reads the
 * same attributes and passes the positioned reader on to the base reader, so both sides must agree
 * on the attribute set. Optional text attributes are written only when non-null, and flags only
 * when non-zero.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    public class ExternalDimensionSpace : ExternalSpace
    {
        internal  const string XML_EXT_SPACE = "Dimension";
        private const string XML_EXT_SPACE_ID = "Id";
        private const string XML_EXT_SPACE_NAME = "Name";
        private const string XML_EXT_IDENTITY = "Identity";
        private const string XML_EXT_DESCRIPTION = "Description";
        private const string XML_EXT_SORT = "Sort";
        private const string XML_EXT_FLAG = "Flag";

        private string identity;
        private string description;
        private string sort;

        #region public properties

        public string Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        } 

        public string Sort
        {
            get { return sort; }
            set { sort = value; }
        }

        #endregion

        public ExternalDimensionSpace()
            : base()
        {
        }

        public ExternalDimensionSpace(XmlReader xml)
            : this()
        {
            ReadFromXml(xml);
        }

        public void WriteToXml(XmlWriter xml, bool saveSources)
        {
            xml.WriteStartElement(XML_EXT_SPACE);

            xml.WriteAttributeString(XML_EXT_SPACE_ID, Id.ToString());
            xml.WriteAttributeString(XML_EXT_SPACE_NAME, Name);
            if (Identity != null)
                xml.WriteAttributeString(XML_EXT_IDENTITY, Identity);
            if (Description != null)
                xml.WriteAttributeString(XML_EXT_DESCRIPTION, Description);
            if (Sort != null)
                xml.WriteAttributeString(XML_EXT_SORT, Sort);
            if (Flags != 0)
                xml.WriteAttributeString(XML_EXT_FLAG, Flags.ToString());

            base.WriteToXml(xml, saveSources);

            xml.WriteFullEndElement();
        }

        public void ReadFromXml(XmlReader xml)
        {
            // If the reader is not on a Dimension, it moves to the next one; if none is found, the
            // object is left unchanged.
            if (xml.Name != XML_EXT_SPACE)
                xml.ReadToFollowing(XML_EXT_SPACE);

            if (xml.Name == XML_EXT_SPACE)
            {
                string id = xml.GetAttribute(XML_EXT_SPACE_ID);
                // int.Parse throws FormatException on a non-numeric Id; a missing Id keeps the
                // current value.
                if (id != null)
                    Id = int.Parse(id);
                
                Name = xml.GetAttribute(XML_EXT_SPACE_NAME);
                Identity = xml.GetAttribute(XML_EXT_IDENTITY);
                Description = xml.GetAttribute(XML_EXT_DESCRIPTION);
                Sort = xml.GetAttribute(XML_EXT_SORT);
                id = xml.GetAttribute(XML_EXT_FLAG);
                // TryParse sets flags to 0 when the text does not parse, so a bad Flag attribute
                // clears any previous flags.
                if (id != null)
                    int.TryParse(id, out flags);
                base.ReadFromXml(xml);
            }
        }

        /// <summary>
        /// External output always includes sources.
        /// </summary>
        internal void WriteAsExternal(XmlWriter xml)
        {
            WriteToXml(xml, true);           
        }

        /// <summary>
        /// Returns the first field from Fields whose ColumnName equals the given name by
        /// case-sensitive ordinal comparison, or null if there is none.
        /// </summary>
        public ExternalField GetField(string columnName)
        {
            foreach (ExternalField field in Fields)
                if (field.ColumnName == columnName)
                    return field;
            return null;
        }
    }
}
