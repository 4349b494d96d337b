/*
 * Holds the parameters or macros and the list of template entries of a templated document, each
 * with paired XML read and write methods. ExternalParameters and ExternalTemplateCollection are
 * lists that, given a reader on their container element, build one item per matching child and
 * stop at the container's end tag; each item reads only its own attributes. Writing mirrors this,
 * and an empty list writes no container at all. Parameter lookup and removal match names without
 * regard to case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using CyraVex.Rdl.Engine;
using System.Data.Common;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    /// <summary>
    /// Класс, описывающий параметр шаблонного отчета
    /// </summary>
    public class ExternalParameter
    {
        /// <summary>
        /// The same class is written under either element name, chosen by the writeAsParameters
        /// flag, and read back from either.
        /// </summary>
        internal const string XML_EXT_PARAMETER = "Parameter";
        internal const string XML_EXT_MACRO = "Macro";

        private const string XML_EXT_PARAM_NAME = "Name";
        private const string XML_EXT_PARAM_VALUE = "Value";
        private const string XML_EXT_PARAM_REFERENCE = "Reference";

        #region  Поля

        private string name;
        private string value;
        private string reference;

        #endregion

        #region Свойства

        #region Обычного доступа

        /// <summary>
        /// Наименование параметра
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Значение параметра
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Ссылка параметра
        /// </summary>
        public string Reference
        {
            get { return this.reference; }
            set { this.reference = value; }
        }

        #endregion

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Наименование параметра</param>
        /// <param name="value">Значение параметра</param>
        public ExternalParameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
        /// <summary>
        /// Конструктор, читающий параметр из xml
        /// </summary>
        /// <param name="xml">Xml-структура параметра</param>
        internal ExternalParameter(XmlReader xml)
        {
            this.ReadFromXml(xml);
        }

        #endregion

        #region Методы

        public void WriteToXml(XmlWriter xml, bool writeAsParameters)
        {
            xml.WriteStartElement(writeAsParameters ? XML_EXT_PARAMETER : XML_EXT_MACRO);
            xml.WriteAttributeString(XML_EXT_PARAM_NAME, this.name);
            // Reference is written only when non-empty, so an empty reference reads back as null.
            if (!string.IsNullOrEmpty(this.reference))
            {
                xml.WriteAttributeString(XML_EXT_PARAM_REFERENCE, this.reference);
            }
            xml.WriteAttributeString(XML_EXT_PARAM_VALUE, this.value);
            xml.WriteFullEndElement();
        }
        /// <summary>
        /// Reads attributes only and does not move the reader, so the loop in ExternalParameters
        /// carries on from this element; a missing attribute gives null.
        /// </summary>
        internal void ReadFromXml(XmlReader xml)
        {
            this.name = xml.GetAttribute(XML_EXT_PARAM_NAME);
            this.value = xml.GetAttribute(XML_EXT_PARAM_VALUE);
            this.reference = xml.GetAttribute(XML_EXT_PARAM_REFERENCE);
        }

        #endregion
    }

    public class ExternalParameters : List<ExternalParameter>
    {
        internal const string XML_EXT_PARAMETERS = "Parameters";
        internal const string XML_EXT_MACROS = "Macros";

        internal ExternalParameters(System.Xml.XmlReader xml)
        {
            // The end tag to wait for is Macros when the reader starts on Macros, otherwise
            // Parameters. Both Parameter and Macro children are accepted in either container.
            string searchNode = xml.Name == ExternalParameters.XML_EXT_MACROS ? ExternalParameters.XML_EXT_MACROS : ExternalParameters.XML_EXT_PARAMETERS;
            // A self-closing container has no end tag, so reading on would consume the elements
            // that follow it.
            if (xml.IsEmptyElement)
                return;
            while (xml.Read())
            {
                if (xml.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if (xml.Name == ExternalParameter.XML_EXT_PARAMETER || xml.Name == ExternalParameter.XML_EXT_MACRO)
                    {
                        this.Add(new ExternalParameter(xml));
                    }
                }
                else if (xml.NodeType == System.Xml.XmlNodeType.EndElement && xml.Name == searchNode)
                    break;
            }
        }
        
        internal void WriteToXml(XmlWriter xml, bool writeAsParameters)
        {
            // An empty list writes nothing, which reads back as a missing container.
            if (this.Count > 0)
            {
                xml.WriteStartElement(writeAsParameters ? ExternalParameters.XML_EXT_PARAMETERS : ExternalParameters.XML_EXT_MACROS);
                // записать все параметры
                foreach (ExternalParameter parameter in this)
                    parameter.WriteToXml(xml, writeAsParameters);
                xml.WriteFullEndElement();
            }
        }
        public string GetValue(string parameterName)
        {
            // Returns the value of the first parameter whose name matches ignoring case, or null
            // when none matches. Every stored parameter needs a non-null Name, since Equals is
            // called on it.
            foreach (ExternalParameter parameter in this)
            {
                if (parameter.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase))
                    return parameter.Value;
            }
            return null;
        }
        public object GetValue(string parameterName, Type parameterType)
        {
            // A found value is wrapped in a one-element ArrayList; an absent name gives null.
            string value = this.GetValue(parameterName);
            if (value != null)
                return new System.Collections.ArrayList(new string[] { value });
            return null;
        }
        /// <summary>
        /// Метод удаления из параметров указанного
        /// </summary>
        /// <param name="parameterName">Имя удаляемого параметра</param>
        public void Remove(string parameterName)
        {
            // Only the first case-insensitive match is removed before returning; later duplicates
            // stay.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    this.RemoveAt(i--);
                    return;
                }
            }
        }
    }

    public class ExternalTemplate
    {
        /// <summary>
        /// The element name, File or Folder, carries SourceType, so SourceType is never written as
        /// an attribute.
        /// </summary>
        public enum ExternalTemplateTypeEnum { File = 0, Folder = 1 }

        internal const string XML_FILE_TEMPLATE = "File";
        internal const string XML_FOLDER_TEMPLATE = "Folder";

        // атрибуты записи о шаблонном отчете
        private const string XML_TYPE = "Type";
        private const string XML_NAME = "Name";
        private const string XML_DESCRIPTION = "Description";
        private const string XML_FORCE_RDL = "ForceRDL";

        #region  Поля

        private ExternalTemplateTypeEnum sourceType;
        private int documentType;
        private string name;
        private string description;
        private int forceRDL;

        #endregion

        #region Свойства

        #region Обычного доступа

        /// <summary>
        /// Тип источника отчета
        /// </summary>
        public ExternalTemplateTypeEnum SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }
        /// <summary>
        /// Тип шаблонного отчета
        /// </summary>
        public int DocumentType 
        {
            get { return documentType; }
            set { documentType = value; }
        }
        /// <summary>
        /// Полное имя отчет
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Описание отчета
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        /// <summary>
        /// Признак использования MS RDL для документа
        /// </summary>
        public int ForceRDL
        {
            get { return forceRDL; }
            set { forceRDL = value; }
        }

        #endregion

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        public ExternalTemplate(XmlReader xml) 
        { 
            if(xml != null)
                this.ReadFromXml(xml); 
        }

        public ExternalTemplate(string templatePath)
        {
            // Builds a Folder entry of the RDLReportTemplate document type whose Name is the given
            // path; Description stays null.
            this.sourceType = ExternalTemplateTypeEnum.Folder;
            this.documentType = (int)CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate;
            this.name = templatePath;
        }

        #endregion

        #region Методы

        #region Методы записи и чтения в/из Xml

        /// <summary>
        /// Метод, записывающий шаблонный отчет в Xml
        /// </summary>
        /// <param name="xml">Xml-документ</param>
        public void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(this.sourceType == ExternalTemplateTypeEnum.File ? XML_FILE_TEMPLATE : XML_FOLDER_TEMPLATE);
            xml.WriteAttributeString(XML_TYPE, this.documentType.ToString());
            xml.WriteAttributeString(XML_NAME, this.name);
            xml.WriteAttributeString(XML_DESCRIPTION, this.description);
            // ForceRDL is omitted when it is 0, and ReadFromXml leaves it at 0 when the attribute
            // is absent.
            if (this.forceRDL != 0)
                xml.WriteAttributeString(XML_FORCE_RDL, this.forceRDL.ToString());
            xml.WriteFullEndElement();

        }
        /// <summary>
        /// Метод, извлекающий информацию о шаблонном отчете из Xml
        /// </summary>
        public void ReadFromXml(XmlReader xml)
        {
            // The object is left unchanged unless the reader is on a File or Folder element.
            if (xml.Name != XML_FILE_TEMPLATE && xml.Name != XML_FOLDER_TEMPLATE)
            {
                return;
            }
            this.sourceType = xml.Name == XML_FILE_TEMPLATE ? ExternalTemplateTypeEnum.File : ExternalTemplateTypeEnum.Folder;
            this.name = xml.GetAttribute(XML_NAME);
            this.description = xml.GetAttribute(XML_DESCRIPTION);

            string value = xml.GetAttribute(XML_TYPE);
            // A missing or empty Type gives 10, and a non-numeric one makes int.Parse throw.
            this.documentType = string.IsNullOrEmpty(value) ? 10 : int.Parse(value);

            value = xml.GetAttribute(XML_FORCE_RDL);
            if (value != null)
                this.forceRDL = int.Parse(value);

            // Children are skipped up to the closing File or Folder tag; a self-closing element
            // has no such tag, so the method returns here.
            if (xml.IsEmptyElement)
                return;

            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.EndElement && (xml.Name == XML_FILE_TEMPLATE || xml.Name == XML_FOLDER_TEMPLATE))
                {
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Представляет шаблонный отчет в виде строки
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the description when there is one and falls back to the name when it is null
            // or empty.
            if (!string.IsNullOrEmpty(this.description))
                return this.description;
            else
                return this.name;
        }
        #endregion
    }

    public class ExternalTemplateCollection : List<ExternalTemplate>
    {
        internal const string XML_TEMPLATES = "Templates";
        internal ExternalTemplateCollection(System.Xml.XmlReader xml)
        {
            // A null reader gives an empty collection.
            if (xml == null)
            {
                return;
            }
            if (this.Count > 0)
                this.Clear();

            // Items are read only when the reader is on a non-empty Templates element, and the
            // loop ends at the first non-element node named Templates, which is its end tag.
            if (xml.Name == ExternalTemplateCollection.XML_TEMPLATES && !xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == ExternalTemplate.XML_FILE_TEMPLATE || xml.Name == ExternalTemplate.XML_FOLDER_TEMPLATE)
                        {
                            this.Add(new ExternalTemplate(xml));
                        }
                    }
                    else if (xml.Name == XML_TEMPLATES)
                    {
                        break;
                    }
                }
            }
        }
        internal void WriteToXml(XmlWriter xml)
        {
            // An empty collection writes nothing.
            if (this.Count > 0)
            {
                xml.WriteStartElement(XML_TEMPLATES);
                foreach (ExternalTemplate item in this)
                    item.WriteToXml(xml);
                xml.WriteFullEndElement();
            }
        }
    }
  
}
