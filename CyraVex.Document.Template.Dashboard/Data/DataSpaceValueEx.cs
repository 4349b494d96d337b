/*
 * Holds a number that is either typed in as a constant or looked up in a data space, and makes it
 * available to a property grid and to XML. The two browsability callbacks read the shared type
 * field, so the grid hides whichever of Constant or Variable is not selected. WriteXml emits a
 * DataSpaceValueEx element with Type and Constant attributes and a nested Variable element, and
 * ReadXml consumes that same shape. GetValue resolves the number when it is needed and returns NaN
 * when nothing usable is found.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

using CyraVex.Document.Template.Dashboard.Enums.Item;
using CyraVex.Document.Template.Dashboard.Enums.System;
using CyraVex.DataEngine;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Design;
using ValueType = CyraVex.Document.Template.Dashboard.Enums.Item.ValueType;

namespace CyraVex.Document.Template.Dashboard.Data
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    /// <summary>
    /// Either a fixed number or a data space value. Type decides which one GetValue uses and which
    /// property the grid shows.
    /// </summary>
    [TypeConverter(typeof(SimpleTypeConverter))]
    public class DataSpaceValueEx : IXmlSerializable
    {
        #region 멤버변수
        /// <summary>
        /// Chooses the branch GetValue takes and which property the grid shows. Switching it leaves
        /// the other field's value in place.
        /// </summary>
        private ValueType type;   
        private double constant;
        private DataSpaceValue variable;
        #endregion

        #region 속성
        [SimpleLocalize("Data.DataSpaceValueEx.Type", "Data.DataSpaceValueEx.Type.Description"), SimpleOrder(1)]
        public ValueType Type { get { return this.type; } set { this.type = value; } }

        /// <summary>
        /// DoubleNanConverter shows NaN as empty text and turns empty input into NaN, so Constant
        /// can hold NaN as a "not set" value.
        /// </summary>
        [TypeConverter(typeof(DoubleNanConverter))]
        [SimpleLocalize("Data.DataSpaceValueEx.Constant", "Data.DataSpaceValueEx.Constant.Description"), SimpleOrder(2)]
        [SimpleMethod("Constant_Method")]
        public double Constant { get { return this.constant; } set { this.constant = value; } }
        /// <summary>
        /// Constant is shown in the grid only while Type is Constant.
        /// </summary>
        private void Constant_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.type == ValueType.Constant);
        }

        [SimpleLocalize("Data.DataSpaceValueEx.Variable", "Data.DataSpaceValueEx.Variable.Description"), SimpleOrder(3)]
        [SimpleMethod("Variable_Method")]
        public DataSpaceValue Variable { get { return this.variable; } set { this.variable = value; } }
        /// <summary>
        /// Variable is shown in the grid only while Type is Variable.
        /// </summary>
        private void Variable_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.type == ValueType.Variable);
        }
        #endregion

        #region 생성자
        /// <summary>
        /// Defaults to Constant with constant 0 and variable null.
        /// </summary>
        public DataSpaceValueEx()
        {
            this.type = ValueType.Constant;
        }

        public DataSpaceValueEx(double constant)
        {
            this.type = ValueType.Constant;
            this.constant = constant;
        }

        public DataSpaceValueEx(DataSpaceValue variable)
        {
            this.type = ValueType.Variable;
            this.variable = variable;
        }

        /// <summary>
        /// The default constructor runs before ReadXml, so variable stays null when the stored
        /// Variable element is empty.
        /// </summary>
        public DataSpaceValueEx(XmlReader xml)
            : this()
        {
            this.ReadXml(xml);
        }
        #endregion

        #region 가상함수 재정의
        //============================================================        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        //============================================================        
        public void ReadXml(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "DataSpaceValueEx");

            // A missing Type reads as 0 and a missing Constant reads as 0. Both fields are always
            // written, so the one that is not in use is also saved and restored.
            this.type = (ValueType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            this.constant = XmlUtil.ToDouble(reader.GetAttribute("Constant"), 0);

            XmlUtil.ReadTo(reader, "Variable");
            // An empty Variable element leaves variable null.
            if (!reader.IsEmptyElement)
                this.variable = new DataSpaceValue(reader);
        }

        //============================================================        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataSpaceValueEx");
            // Type is stored as its integer value, and ReadXml casts that integer straight back.
            // Renumbering ValueType members would change what saved documents load as.
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.type));
            writer.WriteAttributeString("Constant", XmlUtil.ToString(this.constant));

            // The Variable element is written even when variable is null, because ReadXml looks
            // for it every time.
            writer.WriteStartElement("Variable");
            if (this.variable != null)
                this.variable.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        //============================================================        
        public double GetValue(DataSpace dataSpace)
        {
            // For example, a Variable whose lookup yields a boxed int 5 returns NaN, since only a
            // boxed double passes the check. A type other than Constant or Variable also falls
            // through to NaN.
            switch(this.type)
            {
                case ValueType.Constant:
                    return this.constant;
                case ValueType.Variable:
                    object value = DataSpaceOperation.GetValue(dataSpace, this.variable);
                    if (value is double)
                        return (double)value;
                    break;
            }
            return Double.NaN;
        }

        //============================================================        
        public override string ToString()
        {
            // Returns empty text whatever the type, so the string form shows neither the constant
            // nor the variable.
            return string.Empty;
        }
        #endregion
    }
}
