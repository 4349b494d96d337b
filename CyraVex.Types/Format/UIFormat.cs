using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Types.Format
{
    /// <summary>
    /// The descendants of this class allow to format element content like numeric values (number of digits
    /// after decimal point) or date (abbreviated form).
    /// </summary>
    /// <remarks>
    /// Most UI scenarios impose formatting of UI element content. For example, show one digit after decimal
    /// points for noninteger numbers or show dates in the format "12-31-1999".
    /// 
    /// These classes implements format in a way to minimize space needed to store format information in the context
    /// of the whole report.
    /// </remarks>
    public class UIFormat : IXmlSerializable
    {
        #region properties
        /// <summary>
        /// System colours are read once, when the type initialises. The colours count as default
        /// only while they equal these captured values.
        /// </summary>
        protected static Color defaultForeColor = SystemColors.WindowText;
        protected static Color defaultBackColor = SystemColors.Window;

        public const string XML_TAG = "Item";
        protected const string XML_ATTR_ID = "Id";
        protected const string XML_ATTR_FORECOLOR = "ForeColor";
        protected const string XML_ATTR_BACKCOLOR = "BackColor";
        protected const string XML_ATTR_FORMAT = "Format";

        protected String displayFormat;
        protected Color foreColor;
        protected Color backColor;
        protected String elementId;

        /// <summary>
        /// A general interface to get and set the display format
        /// </summary>
        [CLSCompliant(false)]
        public virtual String DisplayFormat
        {
            get { return displayFormat; }
            set { displayFormat = value; }
        }

        /// <summary>
        /// The element text ForeColor
        /// </summary>
        [CLSCompliant(false)]
        public virtual Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// The element text BackColor
        /// </summary>
        [CLSCompliant(false)]
        public virtual Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// The element ID in a report
        /// </summary>
        [CLSCompliant(false)]
        public virtual String ElementId
        {
            get { return elementId; }
            set { elementId = value; }
        }

        /// <summary>
        /// A default format writes no XML element.
        /// </summary>
        public virtual Boolean IsDefault
        {
            get
            {
                return backColor == defaultBackColor &&
                   foreColor == defaultForeColor &&
                   String.IsNullOrEmpty(displayFormat);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Construct UIFormat from the Xml element id.
        /// </summary>
        /// <param name="elementId">Id of the UI element</param>
        public UIFormat(String elementId)
        {
            this.elementId = elementId;
            this.backColor = UIFormat.defaultBackColor;
            this.foreColor = UIFormat.defaultForeColor;
        }

        /// <summary>
        /// Construct UIFormat from the Xml stream.
        /// </summary>
        /// <param name="xml">Xml stream</param>
        public UIFormat(XmlReader xml)
            : this(String.Empty)
        {
            ReadXml(xml);
        }

        /// <summary>
        /// Copy from classes
        /// </summary>
        /// <param name="otherFormat">Source class</param>
        public virtual void CopyFrom(UIFormat otherFormat)
        {
            this.elementId = otherFormat.elementId;
            this.backColor = otherFormat.backColor;
            this.foreColor = otherFormat.foreColor;
            this.displayFormat = otherFormat.displayFormat;
            this.elementId = otherFormat.elementId;
        }

        /// <summary>
        /// The string representation of a class
        /// </summary>
        public override string ToString()
        {
            return this.displayFormat;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Xml read method
        /// </summary>
        /// <param name="xml">Xml reader</param>
        /// <remarks>The descendants should override this method to include their own stuff</remarks>
        public virtual void ReadXml(XmlReader xml)
        {
            if (xml == null) throw new ArgumentNullException("xml");
            // Reading requires the reader to be positioned on an Item element that has attributes.
            // Otherwise it does nothing and keeps the constructor defaults.
            if ((xml.NodeType == XmlNodeType.Element) && (xml.Name == XML_TAG) && xml.HasAttributes)
            {
                this.elementId = xml.GetAttribute(XML_ATTR_ID);
                this.displayFormat = xml.GetAttribute(XML_ATTR_FORMAT);
                String temp = xml.GetAttribute(XML_ATTR_FORECOLOR);
                // ColorTranslator.FromHtml accepts #RRGGBB and named colours, matching what ToHtml
                // writes.
                if (!String.IsNullOrEmpty(temp)) this.foreColor = ColorTranslator.FromHtml(temp);
                temp = xml.GetAttribute(XML_ATTR_BACKCOLOR);
                if (!String.IsNullOrEmpty(temp)) this.backColor = ColorTranslator.FromHtml(temp);
                ReadAttributes(xml);
            }
        }

        /// <summary>
        /// Xml write method
        /// </summary>
        /// <param name="xml">Xml writer</param>
        /// <remarks>The descendants should override this method to include their own stuff</remarks>
        public virtual void WriteXml(XmlWriter xml)
        {
            if (xml == null) throw new ArgumentNullException("xml");
            // Default formats are skipped entirely, so a reader will find no element for them.
            if (IsDefault) return;
            xml.WriteStartElement(XML_TAG);
            xml.WriteAttributeString(XML_ATTR_ID, this.elementId);
            if (!String.IsNullOrEmpty(displayFormat)) xml.WriteAttributeString(XML_ATTR_FORMAT, this.displayFormat.ToString());
            if (this.foreColor != defaultForeColor) xml.WriteAttributeString(XML_ATTR_FORECOLOR, ColorTranslator.ToHtml(this.foreColor));
            if (this.backColor != defaultBackColor) xml.WriteAttributeString(XML_ATTR_BACKCOLOR, ColorTranslator.ToHtml(this.backColor));
            WriteAttributes(xml);
            // Writes a full end tag even when empty, so derived classes can add content in the
            // same element.
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// The descendants should override this method write additional attributes of the derived class
        /// </summary>
        /// <param name="xml">Xml stream</param>
        protected virtual void WriteAttributes(XmlWriter xml)
        {
        }
        /// <summary>
        /// The descendants should override this method read additional attributes of the derived class
        /// </summary>
        /// <param name="xml">Xml stream</param>
        protected virtual void ReadAttributes(XmlReader xml)
        {
        }
        #endregion
    }
}
