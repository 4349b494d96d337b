/*
 * Shared base for space definitions that belong to a DataSpaceTemplate, holding a name, a display
 * text and a sort mode and carrying them as attributes of the current XML element. ReadXml takes
 * them from the element, and WriteXml writes only the ones that differ from their defaults.
 * Derived types can override ReadXml, WriteXml, Text, Sort and the SortMethod hook. Text falls
 * back to Name, and ToString shows Text.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

using CyraVex.Designer.Controls;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.DataSpace.Strings;

namespace CyraVex.Document.Template.DataSpace
{
    /// <summary>
    /// SpaceDef - базовый класс для DimensionSpace, MeasureSpaceDef
    /// Инкапсулирует:  
    ///     Общие свойства: Name, Text, Sort
    ///     Переопределяемые методы: ReadXml, WriteXml
    /// </summary>
    [TypeConverter(typeof(SimpleTypeConverter))]
    public abstract class SpaceDef : IXmlSerializable, IDescriptive
    {
        #region Sort

        /// <summary>
        /// The string given to SimpleMethod is the name of the SortMethod hook below; DefaultValue
        /// sortNone matches the value WriteXml leaves out.
        /// </summary>
        [DefaultValue(SpaceSortEnum.sortNone)]
        [SimpleLocalize("MeasureSpaceDef_Sort_DisplayName", "MeasureSpaceDef_Sort_Description", "Category.Advanced")]
        [SimpleMethod("SortMethod")]
        public virtual SpaceSortEnum Sort
        {
            get
            {
                return sort;
            }
            set
            {
                sort = value;
            }
        }

        #endregion

        #region --- Members ---

        #region XML

        internal const string XML_ATTR_NAME =               "Name";
        private const string XML_ATTR_TEXT =                "Text";
        private const string XML_ATTR_SORT =                "Sort";

        #endregion

        protected const SpaceSortEnum DEFAULT_SORT =       SpaceSortEnum.sortNone;
        
        #endregion
        
        #region --- Fields ---

        /// <summary>
        /// This is the owning template; the internal setter lets code in this assembly reassign it.
        /// </summary>
        DataSpaceTemplate dataSpace;
        string name;
        protected string text;

        protected SpaceSortEnum sort;

        #endregion
        
        #region --- Constructors ---

        public SpaceDef(DataSpaceTemplate dataSpace, string name, string text)
        {
            this.dataSpace = dataSpace;
            this.name = name;
            this.text = text;
        }

        public SpaceDef(DataSpaceTemplate dataSpace)
            : this(dataSpace, null, null)
        {
        }

        #endregion

        #region --- Properties ---

        [Browsable(false)]
        public DataSpaceTemplate DataSpace 
        { 
            get { return dataSpace; }

            internal set { dataSpace = value; }
        }

        [Browsable(false)]
        public string Name
        {
            get { return name; }
            protected set { name = value; }
        }        

        [SimpleLocalizeAttribute("SpaceDef_Text_DisplayName", "SpaceDef_Text_Description", "Category.Common")]
        public virtual string Text
        {
            // A null or empty text falls back to the name. With text null and name Sales, Text
            // returns Sales, so setting Text to empty shows the name again.
            get
            {
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
                return name;
            }
            set
            {
                text = value;
            }
        }

        #endregion
        
        #region --- Methods ---

        protected virtual void SortMethod(SimpleAttributes at)
        {

        }
        #endregion

        #region --- Interface "System.Xml.Serialization.IXmlSerializable" ---

        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // An element without attributes leaves all three fields as they were. If it has any,
            // each one missing is read as null, and Sort gets sortNone passed as the fallback
            // value.
            if (xml.HasAttributes)
            {
                name = xml.GetAttribute(XML_ATTR_NAME);
                text = xml.GetAttribute(XML_ATTR_TEXT);
                sort = Helper.TryParseEnum<SpaceSortEnum>(xml.GetAttribute(XML_ATTR_SORT), SpaceSortEnum.sortNone);
            }
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (!String.IsNullOrEmpty(name))
            {
                writer.WriteAttributeString(XML_ATTR_NAME, name);
            }
            // Text equal to Name is left out because reading it back as null makes Text return the
            // name anyway: name Region with text Region writes only Name.
            if (!String.IsNullOrEmpty(text) && text != name)
            {
                writer.WriteAttributeString(XML_ATTR_TEXT, text);
            }
            if (sort != SpaceSortEnum.sortNone)
            {
                // Sort is stored by its enum member name, not its number.
                writer.WriteAttributeString(XML_ATTR_SORT, Enum.GetName(typeof(SpaceSortEnum), sort));
            }
        }

        #endregion


        /// <summary>
        /// Because this returns Text, a definition without its own text displays as its name.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        #region Interface "CyraVex.Document.Template.DataSpace.Strings.IDescriptive"
        
        /// <summary>
        /// Description is not part of ReadXml or WriteXml here.
        /// </summary>
        [SimpleLocalize("Description", "Description", "Category.Common")]
        public virtual ObjectDescription Description { get; set; }
        
        #endregion
    }
}
