using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using CyraVex.Types.Util;

namespace CyraVex.DataEngine
{
	/// <summary>
	/// Filter class is used to specify single filter operator on a dataset 
	/// </summary>
	public class ExternalFilterClass
	{
        const string XML_FILTER = "ExtFilter";
        const string XML_FILTER_NAME = "Column";
        const string XML_FILTER_OPERATOR = "Operator";
        const string XML_FILTER_LOGIC = "Logic";
        const string XML_FILTER_TYPE = "Type";
        const string XML_FILTER_VALUE = "Value";

		/// <summary>
		/// The type of the logical operator used to connect this filter 
		/// with the previous ones in the list. Obviously the and_NOT, 
		/// or and or_NOT options are not valid just for the first filter
		/// in the list.
		/// </summary>
        public FilterLogicalOperatorEnum LogicalOperator;
		
		/// <summary>
		/// Specifies the name of the columns to which this filter operator 
		/// should be applied
		/// </summary>
        public string ColumnName;
		
		/// <summary>
		/// The sort (GT = greater than, LT = less than, rest) 
		/// of the operator used in this filter 
		/// </summary>
        public FilterOperatorEnum Operator;
		
		/// <summary>
		/// The arguments (right hand side value) of the operator used in this filter 
		/// </summary>
        public Object[] Arguments;

        /// <summary>
        /// Ponter to next filter in linked list or null for final filter
        /// </summary>
        public ExternalFilterClass NextPredicate;

        /// <summary>
        /// Pointer to inner list that will be combined together with {logical operator} with previuous filter in this list
        /// </summary>
        public ExternalFilterClass InnerPredicate;

		/// <summary>
		/// Create code for predicate 
		/// </summary>
		/// <param name="dataSpace">dataset context of this filter</param>
		/// <returns>code for predicate</returns>
		internal String CreatePredicate(DataSpace dataSpace)
		{
			StringBuilder code = new StringBuilder();
			CreatePredicate(code, dataSpace);
			return code.ToString();
		}

		private void CreatePredicate(StringBuilder code, DataSpace dataSpace)
		{
		    // Every filter, the first too (joined to the measure's own filter), opens a parenthesis
		    // here that is closed after its inner predicate.
		    switch(LogicalOperator) 
            {
            case FilterLogicalOperatorEnum.And:
                code.Append(" && (");
                break;
            case FilterLogicalOperatorEnum.AndNot:
                code.Append(" && !(");
                break;
            case FilterLogicalOperatorEnum.Or:
                code.Append(" || (");
                break;
            case FilterLogicalOperatorEnum.OrNot:
                code.Append(" || !(");
                break;
            }
            code.Append("(");
			
            // Multiple arguments are ORed, so "Equal" with {1,2} means the column equals 1 or 2.
            // Arguments must be non-null; an empty array yields "()" in the output.
            for (int i = 0; i < Arguments.Length; i++) 
            { 
                if (i > 0) 
                { 
                    code.Append(" || ");                
                }
                object argument = Arguments[i];
				string strArg;
				bool isString = false;
                int colInd = dataSpace.ConvertNameToIndex(ColumnName);
                // An unknown column makes this filter always true, and the loop stops so no
                // further arguments are emitted for it.
                if (colInd < 0) 
                {                     
                    code.Append("true");
                    break;
                }                
                String comparisionOperator = String.Empty;
                String template = "([{0}]{1}{2})";
                ColumnBase colLink = dataSpace.Columns[colInd];

                // For columns whose DataType is nonzero and which carry a Dictionary, a string
                // argument is replaced by the dictionary's value, which may turn it into a
                // non-string and route it to the numeric branch.
                if (argument is String && (int)colLink.DataType != 0 && colLink.Dictionary != null)
                { 
                    argument = colLink.Dictionary.GetValue((string)argument);
                }

				// The text operators call string methods, so their argument is quoted whatever its type.
				if (argument is string || Operator == CyraVex.DataEngine.FilterOperatorEnum.Contain
					|| Operator == CyraVex.DataEngine.FilterOperatorEnum.NotContain
					|| Operator == CyraVex.DataEngine.FilterOperatorEnum.StartsWith
					|| Operator == CyraVex.DataEngine.FilterOperatorEnum.EndsWith)
				{	
					// The literal text "NULL" matches the stored empty form of the column type:
					// string.Empty for string columns, double.NaN otherwise. It is then treated as
					// a string so the null-guard prefix applies.
					if (argument.ToString() == "NULL") // Null values are stored internally as string.Empty / double.NaN.
					{
						strArg = colLink.DataType == ColumnBase.ColumnType.type_String ? "string.Empty" : "double.NaN";
						isString = true;
					}
					else
					{
						strArg = argument.ToString();
						// Escaping keeps the value inside a double-quoted literal of the generated
						// code. Backslashes must be doubled first, or the escapes added afterwards
						// would be doubled too.
						if (strArg.IndexOf("\\", StringComparison.Ordinal) >= 0)
							strArg = strArg.Replace("\\", "\\\\");
						if (strArg.IndexOf("/", StringComparison.Ordinal) >= 0)
							strArg = strArg.Replace("/", "\\x002F");
						if (strArg.IndexOf("\"", StringComparison.Ordinal) >= 0)
							strArg = strArg.Replace("\"", "\\\"");
						if (strArg.IndexOf("\n", StringComparison.Ordinal) >= 0)
							strArg = strArg.Replace("\n", "\\n");
						if (strArg.IndexOf("\r", StringComparison.Ordinal) >= 0)
							strArg = strArg.Replace("\r", "\\r");
						strArg = "\"" + strArg + "\"";
						isString = true;
					}
				}
                else
				{
					double value = argument is DateTime ? ((DateTime)argument).ToOADate() - 2 : Convert.ToDouble(argument); // Other date/time formats are converted to ods.
					strArg = value.ToString(CultureInfo.InvariantCulture);
					if (Operator == CyraVex.DataEngine.FilterOperatorEnum.Equal
						|| Operator == CyraVex.DataEngine.FilterOperatorEnum.NotEqual)
						template = "((BitConverter.DoubleToInt64Bits((double)[{0}] - {2}) & 0x7FF8000000000000L) {1} 0x3EE8000000000000L)";
				}

				// For string comparisons the column reference becomes "[col]!=null && [col]" so
				// the template's member call is guarded against a null cell.
				string strArg2 = isString ? ColumnName + "]!=null && [" + ColumnName : ColumnName;
                switch (Operator) 
                {
                    case CyraVex.DataEngine.FilterOperatorEnum.Equal:
						comparisionOperator = isString ? "==" : "<";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.NotEqual:
						comparisionOperator = isString ? "!=" : ">= ";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.Above:
						if (isString)
							template = "([{0}].CompareTo({2})>0)";
						else
							comparisionOperator = ">";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.Below:
                        if (isString)
							template = "([{0}].CompareTo({2})<0)";
						else
							comparisionOperator = "<";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.AboveOrEqual:
						if (isString)
							template = "([{0}].CompareTo({2})>=0)";
						else
							comparisionOperator = ">=";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.BelowOrEqual:
						if (isString)
							template = "([{0}].CompareTo({2})<=0)";
						else
							comparisionOperator = "<=";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.Contain:
						template = "([{0}].ToString().IndexOf({2},StringComparison.OrdinalIgnoreCase)>=0)";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.StartsWith:
						template = "([{0}].ToString().StartsWith({2},StringComparison.OrdinalIgnoreCase)==true)";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.EndsWith:
						template = "([{0}].ToString().EndsWith({2},StringComparison.OrdinalIgnoreCase)==true)";
                        break;
                    case CyraVex.DataEngine.FilterOperatorEnum.NotContain:
						template = "([{0}].ToString().IndexOf({2},StringComparison.OrdinalIgnoreCase)==-1)";
                        break;
                }
				code.AppendFormat(template, strArg2, comparisionOperator, strArg);
            }            
            code.Append(")");
            // The inner chain is appended inside this filter's parentheses, so its first filter
            // also needs a connecting operator to form valid code.
            if (InnerPredicate != null)
                InnerPredicate.CreatePredicate(code, dataSpace);
            code.Append(")");
            if (NextPredicate != null)
                NextPredicate.CreatePredicate(code, dataSpace);            
        }

        public void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_FILTER);
            xml.WriteAttributeString(XML_FILTER_NAME, ColumnName);
            // Equal and And are the defaults, so they are omitted from the XML; reading restores
            // them from the field defaults.
            if (Operator != CyraVex.DataEngine.FilterOperatorEnum.Equal) 
            { 
                xml.WriteAttributeString(XML_FILTER_OPERATOR, ((int)Operator).ToString());
            }
            if (LogicalOperator != CyraVex.DataEngine.FilterLogicalOperatorEnum.And) 
            { 
                xml.WriteAttributeString(XML_FILTER_LOGIC, ((int)LogicalOperator).ToString());
            }
            for (int i = 0; i < Arguments.Length; i++) 
            { 
                // Type and value attributes are numbered Type0/Value0, Type1/Value1 and so on.
                // Reading stops at the first missing type and at index 10. Values are written in the
                // invariant culture, dates in the round-trip form.
                xml.WriteAttributeString(XML_FILTER_TYPE+i, Arguments[i].GetType().Name);
                xml.WriteAttributeString(XML_FILTER_VALUE+i, Arguments[i] is DateTime
                    ? XmlUtil.ToString((DateTime)Arguments[i]) : Convert.ToString(Arguments[i], CultureInfo.InvariantCulture));
            }
            if (InnerPredicate != null) 
            { 
                InnerPredicate.WriteToXml(xml);
            }
            xml.WriteEndElement();
            // The next filter is written as a sibling after the closing element, while the inner
            // filter is nested inside it.
            if (NextPredicate != null) 
            { 
                NextPredicate.WriteToXml(xml);
            }
        }

        public static ExternalFilterClass ReadFromXml(XmlReader xml) 
        { 
            ExternalFilterClass filter = null;
            // Returns null when the reader is not positioned on an ExtFilter element, which is
            // what ends the chain and inner-chain recursion.
            if (xml.NodeType == XmlNodeType.Element && xml.Name == XML_FILTER) 
            { 
                filter = new ExternalFilterClass();
                filter.ColumnName = xml.GetAttribute(XML_FILTER_NAME);
                string opStr = xml.GetAttribute(XML_FILTER_OPERATOR);
                if (opStr != null) 
                { 
                    filter.Operator = (FilterOperatorEnum)Int32.Parse(opStr);
                }
                opStr = xml.GetAttribute(XML_FILTER_LOGIC);
                if (opStr != null) 
                { 
                    filter.LogicalOperator = (FilterLogicalOperatorEnum)Int32.Parse(opStr);
                }
                List<object> args = new List<object>();
                for (int i = 0; i < 10; i++) 
                { 
                    opStr = xml.GetAttribute(XML_FILTER_TYPE+i);
                    if (opStr == null) break;
                    string val = xml.GetAttribute(XML_FILTER_VALUE+i);
                    if (val != null) 
                    { 
                        switch (opStr) 
                        { 
                            case "String":
                                args.Add(val);
                                break;
                            // Values are read in the invariant form WriteToXml writes, else in the
                            // current culture that files saved before it used.
                            case "DateTime":
                                DateTime date;
                                args.Add(DateTime.TryParseExact(val, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date) ? date : DateTime.Parse(val));
                                break;
                           // Any type name other than String or DateTime is parsed as a double.
                           default:
                                double number;
                                args.Add(Double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : Double.Parse(val));
                                break;
                        }
                    }                    
                }
                // With no arguments, Arguments becomes null, so CreatePredicate and WriteToXml
                // would throw on this filter.
                filter.Arguments = args.Count > 0 ? args.ToArray() : null;
                if (!xml.IsEmptyElement) 
                { 
                    xml.Read();
                    filter.InnerPredicate = ReadFromXml(xml);
                }
                // Advances past this element, or past its end tag after an inner chain, to look
                // for a sibling filter.
                if (xml.Read()) 
                { 
                    filter.NextPredicate = ReadFromXml(xml);
                }                
            } 
            return filter;
        }
	}
}
