/*
 * Turns a DataSpace into request text, SOAP or JSON, by walking measures, rows and columns and
 * writing each piece through a BaseFormatter's templates and value converters. Generate first
 * calls InitHierarchy so child measures are linked to parents, then writes each matching measure;
 * GenerateSpace, GenerateRow, GenerateSubtype, GenerateField and GenerateArray recurse down to
 * single values. SubtypeField regroups columns and child links by dotted paths into nested
 * objects. All output goes into one shared StringBuilder, and each block's separator comes from
 * NextBlock with its position among siblings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CyraVex.DataEngine;

namespace CyraVex.Controls.DecisionEngine
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    /// <summary>
    /// JSON templates double literal braces because every template goes through AppendFormat.
    /// </summary>
    internal class JSONFormater : BaseFormatter
    {
        /// <summary>
        /// {0} receives the indentation and {1} the RequestId value passed by Generate.
        /// </summary>
        internal override string DocumentStartElement { get { return "{{\n{0}\"RequestId\": \"{1}\""; } }
        internal override string DocumentEndElement { get { return "}}"; } }
        internal override string SpaceStartElement { get { return "\"{0}\": ["; } }
        internal override string SpaceEndElement { get { return "]"; } }
        /// <summary>
        /// Rows are anonymous JSON objects, so the row type and side arguments are ignored.
        /// </summary>
        internal override string RowStartElement { get { return "{{"; } }
        internal override string RowEndElement { get { return "}}"; } }
        internal override string ObjectStartElement { get { return "\"{0}\": {{"; } }
        internal override string ObjectEndElement { get { return "}}"; } }
        internal override string FieldStartElement { get { return "\"{0}\": "; } }
        internal override string FieldEndElement { get { return null; } }
        internal override string ArrayStartElement { get { return "\"{0}\": ["; } }
        internal override string ArrayEndElement { get { return "]"; } }
        internal override string ArrayItemStartElement { get { return null; } }
        internal override string ArrayItemEndElement { get { return null; } }

        internal override string ArrayItemStartTypedElement { get { return null; } }
        internal override string ArrayItemEndTypedElement { get { return null; } }

        /// <summary>
        /// Only the first sibling (position 0) gets no comma, so items come out as "a", then ",\n"
        /// before "b". Closing blocks pass 0 to get a plain line break.
        /// </summary>
        internal override string NextBlock(int position)
        { return position == 0 ? "\n" : ",\n"; }

        /// <summary>
        /// A null or empty value comes back from Escape unchanged, so both are written as "".
        /// </summary>
        internal override string String(string value)
        { return "\"" + Escape(value) + "\""; }

        private static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder result = new StringBuilder(value.Length + 8);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '"': result.Append("\\\""); break;
                    case '\\': result.Append("\\\\"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    default:
                        if (ch < ' ' || ch == '\u2028' || ch == '\u2029')
                            result.Append("\\u").Append(((int)ch).ToString("x4"));
                        else
                            result.Append(ch);
                        break;
                }
            }
            return result.ToString();
        }

        internal override string Number(double value)
        { return XmlConvert.ToString(value); }

        /// <summary>
        /// Same two-day shift as the SOAP formatter, but written as an invariant quoted local
        /// timestamp with no zone.
        /// </summary>
        internal override string Date(double value)
        { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0:yyyy-MM-ddTHH:mm:ss}\"", DateTime.FromOADate(value + 2)); }
    }

    internal class ServiceDataGenerator
    {
        /// <summary>
        /// Marks a missing number or date in doubleData; such fields are left out of the output.
        /// </summary>
        private const double NullValue = -1e+307;

        private StringBuilder sb;
        /// <summary>
        /// Built in Generate from settings, and shared by the filters in Generate and
        /// GenerateSpace.
        /// </summary>
        private int mask;
        private int settings;
        private bool anonymize;
        private BaseFormatter formater;
        private Dictionary<string, List<HierarchyLink>> links;

        /// <summary>
        /// Spaces per nesting level; the constructor overrides this default.
        /// </summary>
        private int tabSpace = 4;

        internal ServiceDataGenerator(BaseFormatter formater, int tabSpace)
        {
            this.tabSpace = tabSpace;
            this.formater = formater;
        }

        /// <summary>
        /// A null format skips the whole insert, separator included, so formatters switch off
        /// pieces by returning null.
        /// </summary>
        private void Insert(string nextLine, int level, string format, object value)
        {
            if (format != null)
                sb.Append(nextLine).Append(' ', level * tabSpace).AppendFormat(format, value);
        }

        private void Insert(string nextLine, int level, string format, object value1, object value2)
        {
            if (format != null)
                sb.Append(nextLine).Append(' ', level * tabSpace).AppendFormat(format, value1, value2);
        }

        /// <summary>
        /// Not re-entrant: it resets sb, links and the other fields on each call.
        /// </summary>
        internal string Generate(DataSpace dataSpace, int settings, Dictionary<string,string> hierarchy, bool anonymize)
        {
            this.anonymize = anonymize;
            this.settings = settings;
            
            // The mask covers the settings bit and the next bit up, so a measure or column matches
            // only when the first is set and the second clear. For settings 4, mask is 12:
            // Settings 4 matches, 12 does not.
            mask = settings | (settings << 1);

            // Links must exist before any GenerateSpace call, which reads them to attach child
            // measures.
            InitHierarchy(dataSpace, hierarchy);

            sb = new StringBuilder();
            Insert(null, 0, formater.DocumentStartElement, new string(' ', tabSpace), "string");
            for (int i = 0; i < dataSpace.LoadedMeasures; i++)
            {
                MeasureSpace measure = dataSpace.Measures[i];
                // Child measures also pass this filter, so they appear both at top level and
                // nested under their parent.
                if ((measure.Settings & mask) == settings)
                    GenerateSpace(measure, 1, 1, null, 0, null);
            }
            links.Clear();
            // NextBlock(0) gives a plain line break before the closing text, with no comma.
            Insert(formater.NextBlock(0), 0, formater.DocumentEndElement, null);

            return sb.ToString();
        }

        /// <summary>
        /// Ties a child measure to a parent. Indexer holds, for each child row, the parent row it
        /// belongs to; when it is null, every child row matches every parent row.
        /// </summary>
        private class HierarchyLink
        {
            internal MeasureSpace Space;
            internal string Name;
            internal int[] Indexer;

            internal HierarchyLink(MeasureSpace space, int[] indexer)
            { Space = space; Indexer = indexer; }
        }

        /// <summary>
        /// Writes one measure as an array or single object. When referenceColumn is given, it
        /// writes only rows whose reference equals referenceValue, which is how nested children are
        /// filtered to their parent row.
        /// </summary>
        private void GenerateSpace(MeasureSpace measure, int level, int position, int[] referenceColumn, int referenceValue, string hierarchyName)
        {
            SubtypeField fields = new SubtypeField();
            for (int i = 0; i < measure.LoadedColumns; i++)
            {
                ColumnBase field = measure.Columns[i];
                if ((field.Flags & mask) == settings)
                    fields.Add(field);
            }

            List<HierarchyLink> subHierarchy;
            // Child links registered under this measure's text become fields of each row.
            if (links.TryGetValue(measure.Text, out subHierarchy))
            {
                foreach (var link in subHierarchy)
                    fields.Add(link);
            }

            int flag = 0;
            // An optional description named after the measure plus "Flag" holds integer contract
            // flags; int.Parse throws if it is not numeric.
            string enforcedArray = measure.DataSpace.Descriptions.GetDescription(measure.Name + "Flag");
            if (!string.IsNullOrEmpty(enforcedArray))
                flag = int.Parse(enforcedArray);

            // A root measure writes its first row's fields directly into the document, with no
            // wrapper. Position 1 makes JSON add the comma after RequestId.
            if (((settings & 4) != 0) ? CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsRootInput(flag) : CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsRootOutput(flag))
            {
                GenerateSubtype(fields, level, 1, 0);
                return;
            }

            // Bits 11 and 12 of Settings equal to 1 mark a single-row measure, unless the flag
            // forces an array.
            bool isSingleton = (((measure.Settings >> 11) & 3) == 1) && !CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsEnforcedArray(flag);

            if (((settings & 4) != 0) ? CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsSingleHierarchyInput(flag) : CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsSingleHierarchyOutput(flag)) 
                isSingleton = true;

            string startElement = isSingleton ? formater.ObjectStartElement : formater.SpaceStartElement;
            string spaceName = ServiceLibrary.CorrectName(measure.Text);
            string singletonName = hierarchyName == null ? spaceName : ServiceLibrary.CorrectName(hierarchyName);
            // For a nested child, the element takes the link name instead of the measure text.
            Insert(formater.NextBlock(position), level, startElement, singletonName);

            // The counter counts only written rows, so the first matching row gets no leading
            // comma even if earlier rows were skipped.
            for (int row = 0, counter = 0; row < measure.LoadedRows; row++)
            {
                if (referenceColumn == null || referenceColumn[row] == referenceValue)
                    GenerateRow(fields, isSingleton, (startElement == null) ? singletonName : spaceName, counter++, level + (startElement == null ? 0 : 1), row);
            }

            Insert(formater.NextBlock(0), level, isSingleton ? formater.ObjectEndElement : formater.SpaceEndElement, singletonName);
        }
        
        /// <summary>
        /// Singletons write their fields straight into the object already opened by GenerateSpace.
        /// Other rows get their own start and end elements.
        /// </summary>
        private void GenerateRow(SubtypeField subFields, bool isSingleton, string rowTypeName, int position, int level, int row)
        {
            string space = ((settings & 4) != 0) ? "In" : "Out";
            if (!isSingleton)
                Insert(formater.NextBlock(position), level, formater.RowStartElement, rowTypeName, space);
            GenerateSubtype(subFields, level + (isSingleton ? 0 : 1), 0, row);
            if (!isSingleton)
                Insert(formater.NextBlock(0), level, formater.RowEndElement, rowTypeName, space);
        }

        /// <summary>
        /// Order is plain columns, then nested objects, then child measures. Position carries
        /// across all three so separators stay correct.
        /// </summary>
        private void GenerateSubtype(SubtypeField subType, int level, int position, int row)
        {
            foreach (var field in subType.Columns)
            {
                if (GenerateField(field, position, level, row))
                    position++;
            }

            if (subType.SubTypes != null)
            {
                foreach (var subtype in subType.SubTypes)
                {
                    Insert(formater.NextBlock(position++), level, formater.ObjectStartElement, subtype.Key);
                    // Each nested object starts its own sibling count at 0.
                    GenerateSubtype(subtype.Value, level + 1, 0, row);
                    Insert(formater.NextBlock(0), level, formater.ObjectEndElement, subtype.Key);
                }
            }

            if (subType.SubHierarchy != null)
            {
                foreach (var link in subType.SubHierarchy)
                    GenerateSpace(link.Space, level, position++, link.Indexer, row, link.Name);
            }
        }

        /// <summary>
        /// Tree of fields built from dotted paths. A column with path "A.B" lands in
        /// SubTypes["A"].SubTypes["B"].Columns and is written inside objects A and B.
        /// </summary>
        class SubtypeField
        {
            internal Dictionary<string, SubtypeField> SubTypes;
            internal List<HierarchyLink> SubHierarchy;
            internal List<ColumnBase> Columns = new List<ColumnBase>();

            internal void Add(ColumnBase column)
            {
                // Empty path segments are dropped, so "A..B" places the column like "A.B".
                if (column.Path == null)
                    Columns.Add(column);
                else
                    CompleteStructure(column.Path.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries), column, 0);
            }

            internal void Add(HierarchyLink hierarchy)    
            {
                // The element name comes from the "Tech" description, or the measure text if that
                // is empty. For "A.B.Child", the link is named Child and placed under A, then B.
                string tech = hierarchy.Space.DataSpace.Descriptions.GetDescription(hierarchy.Space.Name + "Tech");
                if (string.IsNullOrEmpty(tech))
                    tech = hierarchy.Space.Text;

                int i = tech.LastIndexOf('.');
                hierarchy.Name = (i < 0) ? tech : tech.Substring(i + 1);
                if (i < 0)
                {
                    if (SubHierarchy == null)
                        SubHierarchy = new List<HierarchyLink>();
                    SubHierarchy.Add(hierarchy);
                }
                else
                    CompleteStructure(tech.Substring(0, i).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries), hierarchy, 0);
            }

            private void CompleteStructure(string[] path, ColumnBase field, int index)
            {
                // A path made only of dots, such as ".", splits to nothing and keeps the field here.
                if (path.Length == 0)
                {
                    Columns.Add(field);
                    return;
                }
                if (SubTypes == null)
                    SubTypes = new Dictionary<string, SubtypeField>();

                var key = path[index];
                SubtypeField subType;
                if (!SubTypes.TryGetValue(key, out subType))
                    SubTypes.Add(key, subType = new SubtypeField());

                // The index advances one segment per nesting level until the last segment receives
                // the field.
                if (++index < path.Length)
                    subType.CompleteStructure(path, field, index);
                else
                    subType.Columns.Add(field);
            }

            private void CompleteStructure(string[] path, HierarchyLink hierarchy, int index)
            {
                if (SubTypes == null)
                    SubTypes = new Dictionary<string, SubtypeField>();

                var key = path[index];
                SubtypeField subType;
                if (!SubTypes.TryGetValue(key, out subType))
                    SubTypes.Add(key, subType = new SubtypeField());

                if (++index < path.Length)
                    subType.CompleteStructure(path, hierarchy, index);
                else
                {
                    if (subType.SubHierarchy == null)
                        subType.SubHierarchy = new List<HierarchyLink>();
                    subType.SubHierarchy.Add(hierarchy);
                }
            }
        }
        
        /// <summary>
        /// Returns true only when something was written, so the caller advances the sibling
        /// position only then.
        /// </summary>
        private bool GenerateField(ColumnBase column, int position, int level, int row)
        {
            string value = null;

            string enforcedArray = column.Space.DataSpace.Descriptions.GetDescription(column.Name + "Flag");
            int flag = 0;
            if (!string.IsNullOrEmpty(enforcedArray))
                flag = int.Parse(enforcedArray);

            switch (column.ExternalType)
            {
                case ColumnBase.ExternalTypeEnum.String:
                    // A non-zero array type in the flags means the string cell holds a list,
                    // written as an array.
                    int arrayType = CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.GetType(flag);
                    if (arrayType > 0)
                        return GenerateArray(arrayType, column, position, level, row);
                    value = formater.String(anonymize ? "string" : column.stringData[row]);
                    break;
                case ColumnBase.ExternalTypeEnum.Date:
                    // The anonymized value 36524 becomes 36526 after the two-day shift, which
                    // formats as 2000-01-01T00:00:00.
                    doubleType dateValue = anonymize ? 36524 : column.doubleData[row];
                    if (dateValue.Value != NullValue)
                        value = formater.Date(dateValue.Value);
                    break;
                case ColumnBase.ExternalTypeEnum.Number:
                    bool bit = CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsBoolean(flag);
                    // With the boolean flag set, any value above 0 writes true, and 0 or a
                    // negative value writes false.
                    doubleType boolValue = anonymize ? 123 : column.doubleData[row];
                    if (boolValue.Value != NullValue)
                        value = bit ? (boolValue.Value > 0 ? "true" : "false") : formater.Number(boolValue.Value);
                    break;
            }

            // An empty result, such as an empty SOAP string, writes nothing for the field.
            if (!string.IsNullOrEmpty(value))
            {
                // The element name drops as many leading characters as the path is long before
                // CorrectName is applied.
                var name = ServiceLibrary.CorrectName(column.ToString().Substring(column.Path == null ? 0 : column.Path.Length));
                Insert(formater.NextBlock(position), level, formater.FieldStartElement, name);
                Insert(null, 0, "{0}", value);
                // An empty line break keeps the closing template on the same line as the value.
                Insert(string.Empty, 0, formater.FieldEndElement, name);
            }

            return !string.IsNullOrEmpty(value);
        }

        private bool GenerateArray(int arrayType, ColumnBase column, int position, int level, int row)
        {
            // Maps the flag to a bit set: 1 becomes 1 (number), 2 becomes 2 (date), 3 becomes 4
            // (string). Flag 4 gives 8, then 15, which allows all kinds and uses the untyped item
            // templates.
            arrayType = 1 << (arrayType-1);
            if (arrayType >= 8)
                arrayType = arrayType * 2 - 1;

            string name = ServiceLibrary.CorrectName(column.ToString().Substring(column.Path==null?0 : column.Path.Length));
            Insert(formater.NextBlock(position), level, formater.ArrayStartElement, name);
            arrayType array = (arrayType)column.stringData[row];
            int written = 0;
            for (int i = 0; i < array.Count; i++)
            {
                string value;
                string typeName;
                arrayItem item = array[i];
                doubleType number = item.AsDate();
                // Each item tries date, then number, then string, and takes the first kind the
                // mask allows. An item that fits none is skipped.
                if (number.Value != NullValue && (arrayType & 2) != 0)
                {
                    value = formater.Date(number.Value);
                    typeName = "dateTime";
                }
                else if ((number = item.AsNumber()) != (doubleType)NullValue && (arrayType & 1) != 0)
                {
                    value = formater.Number(number.Value);
                    typeName = "double";
                }
                else if ((arrayType & 4) != 0)
                {
                    value = formater.String(item.AsString());
                    typeName = "string";
                }
                else
                    continue;
                // Separator counts only written items, so a skipped item leaves no extra comma.
                Insert(formater.NextBlock(written++), level + 1, string.Empty, null);
                Insert(null, 0, arrayType >= 8 ? formater.ArrayItemStartElement : formater.ArrayItemStartTypedElement, typeName);
                Insert(null, 0, "{0}", value);
                Insert(null, 0, arrayType >= 8 ? formater.ArrayItemEndElement : formater.ArrayItemEndTypedElement, typeName);
            }
            Insert(formater.NextBlock(0), level, formater.ArrayEndElement, name);
            // Always returns true, so an array counts as a sibling even when it holds no items.
            return true;
        }

        /// <summary>
        /// The hierarchy maps a child measure's text to its parent's text. Links are stored under
        /// the parent text for GenerateSpace to find.
        /// </summary>
        private void InitHierarchy(DataSpace dataSpace, Dictionary<string,string> hierarchy)
        {
            links = new Dictionary<string, List<HierarchyLink>>();
            if (hierarchy == null)
                return;

            for (int i = 0; i < dataSpace.LoadedMeasures; i++)
            {
                string link;
                MeasureSpace measure = dataSpace.Measures[i];
                // Unlike the mask test in Generate, this needs only the settings bits to be set.
                if ((measure.Settings & settings) == settings && hierarchy.TryGetValue(measure.Text, out link))
                {
                    MeasureSpace parent = null;
                    for (int j = 0; j < dataSpace.LoadedMeasures; j++)
                    {
                        if (dataSpace.Measures[j].Text == link)
                        {
                            parent = dataSpace.Measures[j];
                            break;
                        }
                    }

                    // Entries are created only when the parent exists, and the Add below runs
                    // only then.
                    if (parent != null && !links.ContainsKey(link))
                        links.Add(link, new List<HierarchyLink>());

                    // The child's first reference column pointing at the parent supplies the
                    // per-row parent index.
                    ColumnBase hierarchyColumn = null;
                    for (int f = 0; f < measure.LoadedColumns; f++)
                    {
                        ColumnBase column = measure.Columns[f];
                        if ((column.Type & ColumnBase.ColumnType.reference_Measure) != 0 && column.ReferenceSpace.Text == link)
                        {
                            hierarchyColumn = column;
                            break;
                        }
                    }

                    if (parent != null)
                        links[link].Add(new HierarchyLink(measure, hierarchyColumn == null ? null : hierarchyColumn.integerData));
                }
            }
        }
    }
}
