/*
 * Describes one field of an external data set, possibly with nested child fields, and moves it to
 * and from a Field XML element. Reading fills source data (column name, formula, type, dimension
 * conversion), layout and format values, and recurses into child Field elements. WriteToXml writes
 * the same full set, while WriteAsExternal writes only the source data at every level of the tree.
 * ToReportExpression turns the field into report expression text that refers to it as Fields!C
 * followed by its Id.
 */
using System;
using System.Linq;
using System.Xml;
using CyraVex.DataEngine;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    public class ExternalField : CyraVex.Document.Template.ExternalFormatedDocument.ExternalElement, IDisposable
    {
        #region XML конфигурация
        
        internal const string XML_EXT_FIELD = "Field";
        private const string XML_EXT_FIELD_ID = "Id";
        private const string XML_EXT_FIELD_TYPE = "Type";
        private const string XML_EXT_FIELD_COLUMN = "Column";
        private const string XML_EXT_FIELD_DESCRIPION = "Description";
        private const string XML_EXT_FIELD_CONVERT = "Convert";
        private const string XML_EXT_FIELD_FORMULA = "Formula";
        private const string XML_EXT_FIELD_INIT_BLOCK = "InitBlock";
        private const string XML_EXT_FIELD_FINAL_BLOCK = "FinalBlock";
        private const string XML_EXT_FIELD_SETTINGS = "Settings";

        /// <summary>
        /// Column order is written under Order; ColOrder is only read, as a fallback when Order is
        /// absent.
        /// </summary>
        private const string XML_EXT_FIELD_ORDER = "Order";
        private const string XML_EXT_FIELD_ORDER_COL = "ColOrder";
        private const string XML_EXT_FIELD_ORDER_ROW = "RowOrder";
        private const string XML_EXT_FIELD_ORDER_CELLC = "CellCol";
        private const string XML_EXT_FIELD_ORDER_CELLR = "CellRow";
        private const string XML_EXT_FIELD_WIDTH = "Width";
        private const string XML_EXT_FIELD_HEIGHT = "Height";

        private const string XML_EXT_FIELD_FORMAT = "Format";
        private const string XML_EXT_FIELD_FONT_STYLE = "FontStyle";
        private const string XML_EXT_FIELD_FONT_COLOR = "FontColor";
        private const string XML_EXT_FIELD_ALIGN = "Align";
        private const string XML_EXT_FIELD_AGGREGATION = "Aggregation";
        private const string XML_EXT_FIELD_TOGGLE = "Toggle";
        private const string XML_EXT_FIELD_GROW = "Grow";

        #endregion

        /// <summary>
        /// Bit set behind IsValid and HasDictionary; neither bit is written to or read from XML.
        /// </summary>
        private int flags;
        private int FLAG_IS_VALID = 1;
        private int FLAG_HAS_DICTIONARY = 2;

        private string columnName;
        private ExternalFieldCollection fields;
        /// <summary>
        /// -1 means no conversion; only non-negative values are written, and a non-negative value
        /// changes how ToReportExpression picks aggregations.
        /// </summary>
        private int convertToDimension;

        // входные данные
        #region Property: ColumnName

        public virtual string ColumnName
        {
            get
            {
                return columnName;
            }
            set
            {
                columnName = value;
            }

        }
        #endregion

        #region Property: Fields

        public ExternalFieldCollection Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
            }
        }

        #endregion

        #region Property: ConvertToDimension

        public int ConvertToDimension
        {
            get
            {
                return convertToDimension;
            }

            set
            {
                convertToDimension = value;
            }
        }

        #endregion
        #region Property: IsValid

        /// <summary>
        /// Sets or clears only its own bit, leaving HasDictionary unchanged.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (flags & FLAG_IS_VALID) > 0;
            }
            set
            {
                if (value)
                    flags |= FLAG_IS_VALID;
                else
                    flags &= ~FLAG_IS_VALID;
            }
        }

        #endregion
        #region Property: HasDictionary

        public bool HasDictionary
        {
            get
            {
                return (flags & FLAG_HAS_DICTIONARY) > 0;
            }
            set
            {
                if (value)
                    flags |= FLAG_HAS_DICTIONARY;
                else
                    flags &= ~FLAG_HAS_DICTIONARY;
            }
        }

        #endregion

        CyraVex.DataEngine.ColumnBase.ExternalTypeEnum type;

        #region public poperties

        public CyraVex.DataEngine.ColumnBase.ExternalTypeEnum Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Formula
        {
            get { return formula; }
            set { formula = value; }
        }

        /// <summary>
        /// -1 until set or read; CellOrganizer treats -1 as having no column and then overwrites it
        /// with a compacted column index.
        /// </summary>
        public int ColOrder
        {
            get { return colOrder; }
            set { colOrder = value; }
        }

        public int RowOrder
        {
            get { return rowOrder; }
            set { rowOrder = value; }
        }

        /// <summary>
        /// Position inside a grid cell; reading gives -1 when the attribute is absent, and
        /// Cell.Organize then numbers such fields after the explicit ones.
        /// </summary>
        public int CellColl
        {
            get { return cellCol; }
            set { cellCol = value; }
        }

        public int CellRow
        {
            get { return cellRow; }
            set { cellRow = value; }
        }

        /// <summary>
        /// Reading gives -1 when the attribute is absent; CellOrganizer leaves fields of width zero
        /// or less out of the grid and may widen the last field of an inner row.
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Reading gives 1 when absent, but a field built in code starts at 0; Cell.Organize uses
        /// it to move the next inner row down.
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public string FontColor
        {
            get { return fontColor; }
            set { fontColor = value; }
        }

        public string FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        public string Align
        {
            get { return align; }
            set { align = value; }
        }

        public string Aggregation
        {
            get { return aggregation; }
            set { aggregation = value; }
        }

        public string Toggle
        {
            get { return toggle; }
            set { toggle = value; }
        }

        public string Grow
        {
            get { return grow; }
            set { grow = value; }
        }

        public string InitBlock { get; set; }
        public string FinalBlock { get; set; }
        public int Settings { get; set; }
        #endregion

        private string formula;

        
        // выходные данные
        private int colOrder;
        private int rowOrder;
        private int cellCol;
        private int cellRow;
        private int width;
        private int height;

        private string format;
        private string fontColor;
        private string fontStyle; // B - bold, I - italic
        private string align;
        private string aggregation;
        private string toggle;
        private string grow;

        /// <summary>
        /// colOrder -1 marks the field as not placed in a column; the child collection always
        /// exists, so recursive walks need no null check.
        /// </summary>
        public ExternalField()
        {
            convertToDimension = -1;
            flags = 0;
            colOrder = -1;
            fields = new ExternalFieldCollection();
        }

        public ExternalField(XmlReader xml)
            : this()
        {
            ReadFromXml(xml);
        }

        /// <summary>
        /// Only empties the child list; the children themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            fields.Clear();
        }

        #region

        /// <summary>
        /// Value has no case of its own in ToReportExpression and falls through to the plain field
        /// reference.
        /// </summary>
        public enum PresentationTypeEnum
        {
            Name,
            Value,
            Aggregation,
            ForceAggregation,
            MatrixAggregation
        }

        #endregion

        #region

        /// <summary>
        /// Writes the full field, including layout and format, and recurses into every child with
        /// the same method so the whole tree round-trips through ReadFromXml.
        /// </summary>
        public void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_EXT_FIELD);

            xml.WriteAttributeString(XML_EXT_FIELD_ID, Id.ToString());

            if (!String.IsNullOrEmpty(columnName))
                xml.WriteAttributeString(XML_EXT_FIELD_COLUMN, columnName);

            if (!String.IsNullOrEmpty(formula))
            {
                xml.WriteAttributeString(XML_EXT_FIELD_FORMULA, formula);
                // InitBlock, FinalBlock and Settings are written only with a formula, matching the
                // reader, which reads them only in that case.
                if (!String.IsNullOrEmpty(InitBlock))
                    xml.WriteAttributeString(XML_EXT_FIELD_INIT_BLOCK, InitBlock);
                if (!String.IsNullOrEmpty(FinalBlock))
                    xml.WriteAttributeString(XML_EXT_FIELD_FINAL_BLOCK, FinalBlock);
                if (Settings != 0)
                    xml.WriteAttributeString(XML_EXT_FIELD_SETTINGS, Settings.ToString());
            }

            xml.WriteAttributeString(XML_EXT_FIELD_TYPE, ((int)type).ToString());

            if (convertToDimension >= 0)
                xml.WriteAttributeString(XML_EXT_FIELD_CONVERT, convertToDimension.ToString());

            if (!String.IsNullOrEmpty(Name))
                xml.WriteAttributeString(XML_EXT_FIELD_DESCRIPION, Name);

            // Orders of 99999 and above are the ones CellOrganizer gives to fields without a
            // column, so they and -1 are not saved.
            if (colOrder >= 0 && colOrder < 99999)
                xml.WriteAttributeString(XML_EXT_FIELD_ORDER, colOrder.ToString());

            // Zero is not written; a missing RowOrder leaves the field at its default of 0 on
            // reading.
            if (rowOrder > 0)
                xml.WriteAttributeString(XML_EXT_FIELD_ORDER_ROW, rowOrder.ToString());
            
            // -1 is omitted, so it reads back as -1 because of the reader's default.
            if (cellCol >= 0)
                xml.WriteAttributeString(XML_EXT_FIELD_ORDER_CELLC, cellCol.ToString());

            if (cellRow > 0)
                xml.WriteAttributeString(XML_EXT_FIELD_ORDER_CELLR, cellRow.ToString());

            xml.WriteAttributeString(XML_EXT_FIELD_WIDTH, width.ToString());
                
            // 1 is the reader's default, so only larger heights are written.
            if (height > 1)
                xml.WriteAttributeString(XML_EXT_FIELD_HEIGHT, height.ToString());

            if (!String.IsNullOrEmpty(format))
                xml.WriteAttributeString(XML_EXT_FIELD_FORMAT, format);

            if (!String.IsNullOrEmpty(fontColor))
                xml.WriteAttributeString(XML_EXT_FIELD_FONT_COLOR, fontColor);
            
            if (!String.IsNullOrEmpty(fontStyle))
                xml.WriteAttributeString(XML_EXT_FIELD_FONT_STYLE, fontStyle);
            
            if (!String.IsNullOrEmpty(align))
                xml.WriteAttributeString(XML_EXT_FIELD_ALIGN, align);

            if (!String.IsNullOrEmpty(aggregation))
                xml.WriteAttributeString(XML_EXT_FIELD_AGGREGATION, aggregation);

            if (!String.IsNullOrEmpty(toggle))
                xml.WriteAttributeString(XML_EXT_FIELD_TOGGLE, toggle);

            if (!String.IsNullOrEmpty(grow))
                xml.WriteAttributeString(XML_EXT_FIELD_GROW, grow);

            foreach (ExternalField field in fields)
                field.WriteToXml(xml);

            xml.WriteFullEndElement();
        }

        /// <summary>
        /// If the reader is not on a Field, it moves to the next one; if none is found, the method
        /// returns and the field keeps its defaults. Numeric attributes use int.Parse, which throws
        /// FormatException on non-numeric text.
        /// </summary>
        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_EXT_FIELD)
                xml.ReadToFollowing(XML_EXT_FIELD);

            if (xml.Name != XML_EXT_FIELD)
                return;

            string str = xml.GetAttribute(XML_EXT_FIELD_ID);
            if (!String.IsNullOrEmpty(str))
                Id = int.Parse(str);

            columnName = xml.GetAttribute(XML_EXT_FIELD_COLUMN);

            formula = xml.GetAttribute(XML_EXT_FIELD_FORMULA);
            if (!String.IsNullOrEmpty(formula))
            {
                InitBlock = xml.GetAttribute(XML_EXT_FIELD_INIT_BLOCK);
                FinalBlock = xml.GetAttribute(XML_EXT_FIELD_FINAL_BLOCK);
                str = xml.GetAttribute(XML_EXT_FIELD_SETTINGS);
                if (!String.IsNullOrEmpty(str))
                    Settings = int.Parse(str);
            }

            str = xml.GetAttribute(XML_EXT_FIELD_TYPE);
            if (!String.IsNullOrEmpty(str))
                type = (CyraVex.DataEngine.ColumnBase.ExternalTypeEnum)int.Parse(str);

            str = xml.GetAttribute(XML_EXT_FIELD_CONVERT);
            if (!String.IsNullOrEmpty(str))
                convertToDimension = int.Parse(str);

            Name = xml.GetAttribute(XML_EXT_FIELD_DESCRIPION);

            str = xml.GetAttribute(XML_EXT_FIELD_ORDER);
            // Only a missing Order attribute falls back to ColOrder; an empty Order stops the
            // fallback and leaves colOrder as it was.
            if (str == null) str = xml.GetAttribute(XML_EXT_FIELD_ORDER_COL);
            if (!String.IsNullOrEmpty(str)) colOrder = int.Parse(str);
            str = xml.GetAttribute(XML_EXT_FIELD_ORDER_ROW);
            if (!String.IsNullOrEmpty(str)) rowOrder = int.Parse(str);
            
            str = xml.GetAttribute(XML_EXT_FIELD_ORDER_CELLC);
            cellCol = (String.IsNullOrEmpty(str) ? -1 : int.Parse(str));
            str = xml.GetAttribute(XML_EXT_FIELD_ORDER_CELLR);
            if (!String.IsNullOrEmpty(str)) cellRow = int.Parse(str);

            str = xml.GetAttribute(XML_EXT_FIELD_WIDTH);
            width = (String.IsNullOrEmpty(str) ? -1 : int.Parse(str));
            str = xml.GetAttribute(XML_EXT_FIELD_HEIGHT);
            height = (String.IsNullOrEmpty(str) ? 1 : int.Parse(str));

            format = xml.GetAttribute(XML_EXT_FIELD_FORMAT);
            fontColor = xml.GetAttribute(XML_EXT_FIELD_FONT_COLOR);
            fontStyle = xml.GetAttribute(XML_EXT_FIELD_FONT_STYLE);
            align = xml.GetAttribute(XML_EXT_FIELD_ALIGN);

            aggregation = xml.GetAttribute(XML_EXT_FIELD_AGGREGATION);
            // Average is stored as Avg, and that name then becomes the function name in report
            // expressions.
            if (aggregation == "Average")
                aggregation = "Avg";

            toggle = xml.GetAttribute(XML_EXT_FIELD_TOGGLE);
            grow = xml.GetAttribute(XML_EXT_FIELD_GROW);

            // An empty element has no children, and reading further would move past it into the
            // parent's content.
            if (xml.IsEmptyElement)
                return;

            // Each nested Field is read by a recursive constructor that consumes it through its
            // own end tag, so only this field's closing tag triggers the break.
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.EndElement)
                {
                    if (xml.Name == XML_EXT_FIELD)
                        break;
                }
                else if (xml.Name == XML_EXT_FIELD)
                    fields.Add(new ExternalField(xml));
            }
        }

        /// <summary>
        /// Writes only source data, without layout or format, and skips Id when it is zero;
        /// children are written the same way.
        /// </summary>
        public void WriteAsExternal(XmlWriter xml)
        {
            xml.WriteStartElement(XML_EXT_FIELD);

            if (Id != 0)
                xml.WriteAttributeString(XML_EXT_FIELD_ID, Id.ToString());

            if (!String.IsNullOrEmpty(columnName))
                xml.WriteAttributeString(XML_EXT_FIELD_COLUMN, columnName);

            if (!String.IsNullOrEmpty(formula))
            {
                xml.WriteAttributeString(XML_EXT_FIELD_FORMULA, formula);
                if (!String.IsNullOrEmpty(InitBlock))
                    xml.WriteAttributeString(XML_EXT_FIELD_INIT_BLOCK, InitBlock);
                if (!String.IsNullOrEmpty(FinalBlock))
                    xml.WriteAttributeString(XML_EXT_FIELD_FINAL_BLOCK, FinalBlock);
                if (Settings != 0)
                    xml.WriteAttributeString(XML_EXT_FIELD_SETTINGS, Settings.ToString());
            }
            // Only the low four bits of the type are written; for example, a type value of 0x12 is
            // written as 2.
            xml.WriteAttributeString(XML_EXT_FIELD_TYPE, ((int)type & 0xF).ToString());

            if (convertToDimension >= 0)
                xml.WriteAttributeString(XML_EXT_FIELD_CONVERT, convertToDimension.ToString());

            if (!String.IsNullOrEmpty(Name))
                xml.WriteAttributeString(XML_EXT_FIELD_DESCRIPION, Name);

            foreach (ExternalField field in fields)
                field.WriteAsExternal(xml);

            xml.WriteFullEndElement();
        }

        #endregion

        /// <summary>
        /// For "ExternalAggregation", the field's formula is rewritten: spaces and CRLF are
        /// removed, the text is cut at the first ';' after position 0, "[Result]" is removed, and
        /// each [X] becomes Sum(Fields!X.Value). For example, "[Result] = [C1] + [C2]; x" yields
        /// "=Sum(Fields!C1.Value)+Sum(Fields!C2.Value)".
        /// </summary>
        private string GenerateExternalFormula(string selectedFunction)
        {
            if (selectedFunction == "ExternalAggregation")
            {
                string aggr = (this.formula == null ? String.Empty : this.formula.Replace(" ", ""));
                aggr = aggr.Replace("\r\n", "");
                int ptr = aggr.IndexOf(';');
                if (ptr > 0)
                    aggr = aggr.Substring(0, ptr);
                aggr = aggr.Replace("[Result]", "");
                aggr = aggr.Replace("[", "Sum(Fields!");
                aggr = aggr.Replace("]", ".Value)");
                return aggr;
            }

            // Any other name is applied to this field's own column; for example, Id 7 with "Max"
            // gives "=Max(Fields!C7.Value)".
            return String.Format("={1}(Fields!C{0}.Value)", Id, selectedFunction);
        }

        public string ToReportExpression(PresentationTypeEnum type)
        {
            // A field with no positive Id gives an empty expression for every presentation type.
            if (Id <= 0) return String.Empty;

            switch (type)
            {
                case PresentationTypeEnum.Name:
                    return (!String.IsNullOrEmpty(Name) ? Name : ColumnName);

                case PresentationTypeEnum.Aggregation:
                    // SingleValue counts as None, so None (any case), an empty aggregation, or a
                    // field converted to a dimension gives an empty result.
                    string presentationType = (aggregation == "SingleValue" ? "None" : aggregation);
                    if (String.Compare(presentationType, "None", true) != 0 && !String.IsNullOrEmpty(presentationType) && convertToDimension < 0)
                        return GenerateExternalFormula(presentationType);
                    return String.Empty;

                case PresentationTypeEnum.ForceAggregation:
                    // A MultiSelect field shows its first value only when ctx exists and
                    // ctx.GroupRows.Count is 1, and an empty string otherwise.
                    if (this.type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.MultiSelect)
                        return String.Format(
                            "=IIf((ctx is Nothing) OrElse (ctx.GroupRows.Count <> 1), \"\", First(Fields!C{0}.Value))",
                            this.Id);

                    // SingleValue becomes Max. With no aggregation, the function is Max for
                    // String, Image or dimension-converted fields, and Sum for all others.
                    string presentationTypeForce = (aggregation == "SingleValue" ? "Max" : aggregation);
                    if (String.Compare(aggregation, "None", true) == 0 || String.IsNullOrEmpty(aggregation))
                        presentationTypeForce = (Type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.String || Type == ColumnBase.ExternalTypeEnum.Image || ConvertToDimension >= 0 ? "Max" : "Sum");
                    return GenerateExternalFormula(presentationTypeForce);

                case PresentationTypeEnum.MatrixAggregation:
                    string presentationTypeMatrix;
                    // Without an aggregation, non-bottom matrix cells get the literal Nothing for
                    // String or MultiSelect fields and nullDouble otherwise.
                    if (String.IsNullOrEmpty(aggregation) || String.Compare(aggregation, "None", true) == 0)
                        presentationTypeMatrix =
                            (this.type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.String ||
                             this.type == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.MultiSelect
                                ? "Nothing"
                                : "nullDouble");
                    else
                    {
                        presentationTypeMatrix = GenerateExternalFormula(aggregation == "SingleValue" ? "Max" : aggregation);
                        // The leading character is cut off the generated expression so it can sit
                        // inside IIF; for example, Id 4 with Sum gives "=IIF(ctx.IsBottom,
                        // Fields!C4.Value, Sum(Fields!C4.Value))".
                        if (presentationTypeMatrix.Length > 0)
                            presentationTypeMatrix = presentationTypeMatrix.Substring(1);
                    }

                    return String.Format("=IIF(ctx.IsBottom, Fields!C{0}.Value, {1})", Id,
                                         presentationTypeMatrix);
                // Name, Aggregation, ForceAggregation and MatrixAggregation return above, so only
                // Value reaches this plain column reference.
                default:
                    return String.Format("=Fields!C{0}.Value", Id);
            }
        }
    }

}
