/*
 * Holds a formula's expression, initial value, final block and integer settings. They are read
 * from attributes of the current XML element and written back as a Formula element. Saving omits
 * empty strings and zero settings, and reading leaves absent ones null or zero, except that
 * Expression falls back to an empty string.
 */
using System.Xml;

namespace CyraVex.DataEngine
{
    public class FormulaDescriptor
    {
        public string Expression;       // [Expression]
        public string InitialValue;     // [Initial value]
        public string FinalizeBlock;    // [Final block]
        public int Settings;            // [settings]

        public FormulaDescriptor()
        {
        }

        internal FormulaDescriptor(XmlReader xml)
        {
            // Only attributes are read and the reader is not advanced, so the caller must position
            // it on the element.
            Expression = xml.GetAttribute("Expression");
            if (Expression == null)
                Expression = string.Empty;

            InitialValue = xml.GetAttribute("InitialValue");
            FinalizeBlock = xml.GetAttribute("FinalBlock");
            string settingsStr = xml.GetAttribute("Settings");
            // A missing Settings attribute keeps 0, while non-integer text makes int.Parse throw.
            if (settingsStr != null)
                Settings = int.Parse(settingsStr);
        }
        /// <summary>
        /// Attribute names match the constructor's, including FinalBlock for FinalizeBlock, so
        /// saved descriptors load back.
        /// </summary>
        internal void SaveDescriptor(XmlWriter xml)
        {
            xml.WriteStartElement("Formula");
            if(!string.IsNullOrEmpty(Expression))
                xml.WriteAttributeString("Expression", Expression);
            if (!string.IsNullOrEmpty(InitialValue))
                xml.WriteAttributeString("InitialValue", InitialValue);
            if (!string.IsNullOrEmpty(FinalizeBlock))
                xml.WriteAttributeString("FinalBlock", FinalizeBlock);
            if (Settings!=0)
                xml.WriteAttributeString("Settings", Settings.ToString());
            xml.WriteEndElement();
        }
    }
}
