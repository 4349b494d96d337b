/*
 * Defines three parallel classes that each hold a name/text pair for a data space column, measure
 * or dimension and save it to, or load it from, a single XML element. WriteXml writes the element
 * with Name and Text attributes, and ReadXml reads those same attributes back after XmlUtil.ReadTo
 * is called with the matching element name. An object can be built empty, from a name and text,
 * straight from a reader, or through a static Create that copies Name and Text from a ColumnBase,
 * MeasureSpace or DimensionSpace. ToString returns the text, so a bound list or a debugger shows
 * the display text rather than the name.
 */
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Types.Util;
using System;
using System.Xml.Serialization;
using System.Xml;
using CyraVex.DataEngine;
using System.Xml.Schema;

namespace CyraVex.Document.Template.Dashboard.Data.Def 
{
    /// <summary>
    /// Column entry of a data space; Name and Text are independent fields with no validation, so
    /// either may be null or empty.
    /// </summary>
    public class DataSpaceColumn : IXmlSerializable
    {
        #region 변수설정 -----------------------------------------------------------------------------

        /// <summary>
        /// Key written to and read from the Name attribute.
        /// </summary>
        private String name;

        /// <summary>
        /// Display text written to the Text attribute and returned by ToString.
        /// </summary>
        private String text;

        #endregion

        #region 프로퍼티 -----------------------------------------------------------------------------

        /// <summary>
        /// 컬럼의 이름
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 컬럼의 텍스트
        /// </summary>
        public String Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region 생성자 -------------------------------------------------------------------------------

        public DataSpaceColumn()
        {
        }

        public DataSpaceColumn(String name, String text)
        {
            this.name = name;
            this.text = text;
        }

        /// <summary>
        /// Delegates to ReadXml, so the reader must be at or before a DataSpaceColumn element in a
        /// form XmlUtil.ReadTo can move from.
        /// </summary>
        public DataSpaceColumn(XmlReader xml)
        {
            ReadXml(xml);
        }

        #endregion

        #region IXmlSerializable 인터페이스 구현부 -------------------------------------------------

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 스키마 설정
        /// </summary>
        public XmlSchema GetSchema()
        {
            // No schema is supplied; the element layout is fixed by ReadXml and WriteXml alone.
            return null;
        }

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 읽기
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // The element name passed here must match the one WriteXml writes, or a written column
            // is not found again.
            XmlUtil.ReadTo(reader, "DataSpaceColumn");

            // XmlReader.GetAttribute returns null when an attribute is absent, so a missing Name
            // or Text leaves the field null instead of throwing; this method itself does not
            // advance the reader after these reads.
            name = reader.GetAttribute("Name");
            text = reader.GetAttribute("Text");
        }

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 쓰기
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Writes one complete element, for example <DataSpaceColumn Name="col1" Text="Column
            // 1" />, which ReadXml turns back into Name "col1" and Text "Column 1".
            writer.WriteStartElement("DataSpaceColumn");
            writer.WriteAttributeString("Name", name);
            writer.WriteAttributeString("Text", text);
            writer.WriteEndElement();
        }

        #endregion

        #region ToString 구현 -------------------------------------------------------------------------

        /// <summary>
        /// 문자열 표현식 반환
        /// </summary>
        public override String ToString()
        {
            // Returns null when Text was never set, so callers that concatenate or display this
            // should allow for that.
            return text;
        }

        #endregion

        #region Create 정적 메서드 -------------------------------------------------------------------

        /// <summary>
        /// 컬럼베이스로부터 DataSpaceColumn을 생성
        /// </summary>
        public static DataSpaceColumn Create(ColumnBase columnBase)
        {
            // A null ColumnBase gives a null result instead of an exception, so callers must check
            // the return value; only Name and Text are copied from the source.
            if (columnBase != null)
                return new DataSpaceColumn(columnBase.Name, columnBase.Text);
            else
                return null;
        }

        #endregion

        #region 열거체 정의 ---------------------------------------------------------------------------

        /// <summary>
        /// 컬럼의 유형
        /// </summary>
        public enum ColumnTypeDef
        {
            /// <summary>
            /// Nested enum, referred to from outside as DataSpaceColumn.ColumnTypeDef; with no
            /// explicit values, String is 0, Number is 1 and Date is 2.
            /// </summary>
            String,
            Number,
            Date
        }

        #endregion
    }
} namespace CyraVex.Document.Template.Dashboard.Data.Def { public class DataSpaceMeasure : IXmlSerializable
    {
        #region 변수설정 -----------------------------------------------------------------------------

        /// <summary>
        /// DataSpaceMeasure has the same layout and rules as DataSpaceColumn but uses the element
        /// name DataSpaceMeasure, so the two kinds can sit in one XML document and stay apart when
        /// read.
        /// </summary>
        private String name;

        private String text;

        #endregion

        #region 프로퍼티 -----------------------------------------------------------------------------

        /// <summary>
        /// 메저의 이름
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 메저의 텍스트
        /// </summary>
        public String Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region 생성자 -------------------------------------------------------------------------------

        public DataSpaceMeasure()
        {
        }

        public DataSpaceMeasure(String name, String text)
        {
            this.name = name;
            this.text = text;
        }

        /// <summary>
        /// Builds the measure straight from a reader by running ReadXml on it.
        /// </summary>
        public DataSpaceMeasure(XmlReader xml)
        {
            ReadXml(xml);
        }

        #endregion

        #region IXmlSerializable 인터페이스 구현부 -------------------------------------------------

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 스키마 설정
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 읽기
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // ReadTo must be given "DataSpaceMeasure" to match WriteXml; absent attributes again
            // give null fields.
            XmlUtil.ReadTo(reader, "DataSpaceMeasure");

            name = reader.GetAttribute("Name");
            text = reader.GetAttribute("Text");
        }

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 쓰기
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Writes a standalone element with both attributes, which ReadXml reads back.
            writer.WriteStartElement("DataSpaceMeasure");
            writer.WriteAttributeString("Name", name);
            writer.WriteAttributeString("Text", text);
            writer.WriteEndElement();
        }

        #endregion

        #region ToString 구현 -------------------------------------------------------------------------

        /// <summary>
        /// 문자열 표현식 반환
        /// </summary>
        public override String ToString()
        {
            // The text, not the name, is the shown form of a measure.
            return text;
        }

        #endregion

        #region Create 정적 메서드 -------------------------------------------------------------------

        /// <summary>
        /// 메저스페이스로부터 DataSpaceMeasure를 생성
        /// </summary>
        /// <param name="measureSpace">원본 메저스페이스</param>
        public static DataSpaceMeasure Create(MeasureSpace measureSpace)
        {
            // Null in gives null out; only the MeasureSpace's Name and Text are kept.
            if (measureSpace != null)
                return new DataSpaceMeasure(measureSpace.Name, measureSpace.Text);
            else
                return null;
        }

        #endregion
    }
} namespace CyraVex.Document.Template.Dashboard.Data.Def {public class DataSpaceDimension : IXmlSerializable
    {
        #region 변수설정 -----------------------------------------------------------------------------

        /// <summary>
        /// DataSpaceDimension follows the same pattern under the element name DataSpaceDimension;
        /// this field is its Name attribute.
        /// </summary>
        private String name;

        private String text;

        #endregion

        #region 프로퍼티 -----------------------------------------------------------------------------

        /// <summary>
        /// 디멘전의 이름
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 디멘전의 텍스트
        /// </summary>
        public String Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region 생성자 -------------------------------------------------------------------------------

        public DataSpaceDimension()
        {
        }

        public DataSpaceDimension(String name, String text)
        {
            this.name = name;
            this.text = text;
        }

        public DataSpaceDimension(XmlReader xml)
        {
            // Initialises the dimension from the reader through ReadXml.
            ReadXml(xml);
        }

        #endregion

        #region IXmlSerializable 인터페이스 구현부 -------------------------------------------------

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 스키마 설정
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 읽기
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // The name given to ReadTo must stay in step with the element name WriteXml writes.
            XmlUtil.ReadTo(reader, "DataSpaceDimension");

            name = reader.GetAttribute("Name");
            text = reader.GetAttribute("Text");
        }

        /// <summary>
        /// IXmlSerializable인터페이스 메서드: XML 쓰기
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Writes a single element, for example <DataSpaceDimension Name="region" Text="Region"
            // />.
            writer.WriteStartElement("DataSpaceDimension");
            writer.WriteAttributeString("Name", name);
            writer.WriteAttributeString("Text", text);
            writer.WriteEndElement();
        }

        #endregion

        #region ToString 구현 -------------------------------------------------------------------------

        /// <summary>
        /// 문자열 표현식 반환
        /// </summary>
        public override String ToString()
        {
            // ToString returns the text, which is null if it was never set.
            return text;
        }

        #endregion

        #region Create 정적 메서드 -------------------------------------------------------------------

        /// <summary>
        /// 디멘전스페이스로부터 DataSpaceDimension을 생성
        /// </summary>
        /// <param name="dimensionSpace">원본 디멘전스페이스</param>
        public static DataSpaceDimension Create(DimensionSpace dimensionSpace)
        {
            // Copies only Name and Text from the DimensionSpace and returns null for a null
            // argument.
            if (dimensionSpace != null)
                return new DataSpaceDimension(dimensionSpace.Name, dimensionSpace.Text);
            else
                return null;
        }

        #endregion
    }
}
