/*
 * Holds the SOAP formatters and a name helper used by the generator. The formatters supply
 * string.Format templates, where {0} is usually an element name, and value converters that the
 * generator writes into its buffer. SOAPFullFormatter reuses every SOAP template except the space
 * and row ones.
 */
using System;
using System.Security;
using System.Xml;
using CyraVex.DataEngine;

namespace CyraVex.Controls.DecisionEngine
{
    public static class ServiceLibrary
    {
        private static string INCORRECT_CHARS = " -.?:;+*\\/%=<>!@$^&,#'";

        /// <summary>
        /// Replaces each character listed in INCORRECT_CHARS with an underscore, so "Unit Price%"
        /// becomes "Unit_Price_". Letters, digits and any unlisted character pass through
        /// unchanged.
        /// </summary>
        public static string CorrectName(string name)
        {
            if (name == null)
                return null;

            bool allGood = true;
            char[] chars = name.ToCharArray();
            for(int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];

                if (char.IsLetterOrDigit(ch) || INCORRECT_CHARS.IndexOf(ch) < 0)
                        continue;

                chars[i] =  '_';
                allGood = false;
            }

            // When nothing was replaced, the same string instance is returned and no new string is
            // built.
            return allGood ? name : new string(chars);
        }
    }

    /// <summary>
    /// Adds a wrapper element per space and names each row with the side first, so a row of type
    /// Order on the input side opens as &lt;InOrder&gt;.
    /// </summary>
    internal class SOAPFullFormatter : SOAPSimpleFormatter
    {
        internal override string SpaceStartElement { get { return "<{0}>"; } }
        internal override string SpaceEndElement { get { return "</{0}>"; } }
        internal override string RowStartElement { get { return "<{1}{0}>"; } }
        internal override string RowEndElement { get { return "</{1}{0}>"; } }
    }

    /// <summary>
    /// SOAP output in which a space has no wrapper element, so each row is written directly as an
    /// element named after its type.
    /// </summary>
    internal class SOAPSimpleFormatter : BaseFormatter
    {
        /// <summary>
        /// The {0} slot receives the indentation string. The RequestId value is the literal text
        /// "string", not the generator's second argument.
        /// </summary>
        internal override string DocumentStartElement { get { return "<Envelope xmlns=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n<Body>\n<Compute xmlns=\"http://vendor.example/CyraVex/DecisionEngine/\">\n<request>\n{0}<RequestId>string</RequestId>"; } }
        /// <summary>
        /// The closing text starts with the request closing tag.
        /// </summary>
        internal override string DocumentEndElement { get { return "</request>\n</Compute>\n</Body>\n</Envelope>"; } }
        /// <summary>
        /// A null template makes the generator's Insert write nothing, including the preceding line
        /// break.
        /// </summary>
        internal override string SpaceStartElement { get { return null; } }
        internal override string SpaceEndElement { get { return null; } }
        internal override string RowStartElement { get { return "<{0}>"; } }
        internal override string RowEndElement { get { return "</{0}>"; } }
        internal override string ObjectStartElement { get { return "<{0}>"; } }
        internal override string ObjectEndElement { get { return "</{0}>"; } }
        internal override string FieldStartElement { get { return "<{0}>"; } }
        internal override string FieldEndElement { get { return "</{0}>"; } }
        internal override string ArrayStartElement { get { return "<{0}>"; } }
        internal override string ArrayEndElement { get { return "</{0}>"; } }
        /// <summary>
        /// Used only for arrays whose item type was widened to accept every kind; {0} gets
        /// dateTime, double or string.
        /// </summary>
        internal override string ArrayItemStartElement { get { return "<anyType xsi:type=\"xsd:{0}\">"; } }
        internal override string ArrayItemEndElement { get { return "</anyType>"; } }

        internal override string ArrayItemStartTypedElement { get { return "<{0}>"; } }
        internal override string ArrayItemEndTypedElement { get { return "</{0}>"; } }

        internal override string NextBlock(int position)
        {
            // SOAP siblings need no separator, so every block starts only with a line break,
            // whatever its position.
            return "\n";
        }

        internal override string String(string value)
        {
            return SecurityElement.Escape(value);
        }

        internal override string Number(double value)
        {
            // XmlConvert writes culture-independent numbers, so 1.5 stays "1.5" on any locale.
            return XmlConvert.ToString(value);
        }

        internal override string Date(double value)
        {
            // Two days are added to the stored value before OLE date conversion, and the result is
            // written as an XML UTC timestamp.
            return XmlConvert.ToString(DateTime.FromOADate(value + 2), XmlDateTimeSerializationMode.Utc);
        }
    }
}
