/*
 * Converts decision-engine service details into an external data space, and loads or exchanges
 * stored data spaces. The detail-based Take keeps only those measure spaces of a primary data
 * space whose UnifiedSettings has bit 4 set. It wraps each in a MeasureSpaceMapper that indexes
 * its column-bound fields by dotted path, fills per-field value arrays from input details by row,
 * and emits each space as one Path source holding tab-separated text plus a column list. The
 * string-based Take overloads parse a data space from XML held in user settings or in a stored
 * document. SwapExternals exchanges sources and macros between two data spaces by name.
 */
namespace CyraVex.Controls.DecisionEngine
{
    using CyraVex.Document.Template.ExternalDataSpace;
    using CyraVex.Objects.DecisionEngine.Db;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;

    public static class EDSManager
    {
        /// <summary>
        /// Runs two passes over details because AddValue sizes each field's array from Count when
        /// that field's first value arrives, so Count must already hold the largest Row before any
        /// value is stored. Rows are 1-based: details with Row 2 and Row 5 for one space give Count
        /// 5 and five data lines, with rows 1, 3 and 4 written as empty cells.
        /// </summary>
        public static ExternalDataSpace Take(ExternalDataSpace primary, List<ServiceDetail> details)
        {
            // Keyed by space name, so Add throws ArgumentException if two qualifying spaces share
            // a name.
            Dictionary<string, MeasureSpaceMapper> dictionary = new Dictionary<string, MeasureSpaceMapper>();
            foreach (ExternalMeasureSpace space in primary.Spaces)
            {
                if ((space.UnifiedSettings & 4) != 0)
                    dictionary.Add(space.Name, new MeasureSpaceMapper(space));
            }
            foreach (ServiceDetail detail in details)
            {
                MeasureSpaceMapper measure;
                // Details that are not input, or that name a space not kept here, are ignored in
                // both passes.
                if (detail.IsInput && dictionary.TryGetValue(detail.Space, out measure))
                {
                    if (measure.Count < detail.Row)
                        measure.Count = detail.Row;
                }
            }
            foreach (ServiceDetail detail in details)
            {
                MeasureSpaceMapper measure;
                if (detail.IsInput && dictionary.TryGetValue(detail.Space, out measure))
                    measure.AddValue(detail);
            }
            // Every kept space yields a measure space in the result even with no matching details;
            // its data and connection text are then empty.
            var eds = new ExternalDataSpace();
            foreach (MeasureSpaceMapper mapper in dictionary.Values)
            {
                var ems = new ExternalMeasureSpace() { Name = mapper.Name };
                // Data and connection enumerate the same Fields dictionary with the same null
                // filter, so the n-th connection line describes the n-th tab-separated column.
                ems.Sources.Add(new ExternalSource() { Type = ExternalSource.SourceType.Path, Data = mapper.GenerateData(),
                    SourceDefinition = mapper.GenerateDefinition(), SourceConnection = mapper.GenerateConnection() });
                eds.Add(ems);
            }
            return eds;
        }

        /// <summary>
        /// Returns null for an empty id or when no XML is stored for that set; otherwise it returns
        /// whatever ReadFromXml reads.
        /// </summary>
        public static ExternalDataSpace Take(string documentIdStr, string setName)
        {
            if (string.IsNullOrEmpty(documentIdStr))
                return null;

            string xml = UserSettingsHelper.Get(documentIdStr, UserSettingsHelper.UserSettingsType.ExternalDataSpaceSet, setName);
            ExternalDataSpace eds = null;

            if (!string.IsNullOrEmpty(xml))
            {
                eds = new ExternalDataSpace();
                var sr = new System.IO.StringReader(xml);
                var reader = new XmlTextReader(sr);
                // With no resolver, external resources referenced by the XML are not fetched while
                // parsing.
                reader.XmlResolver = null;
                eds.ReadFromXml(reader);
                sr.Close();
            }
            return eds;
        }

        /// <summary>
        /// Needs a plug-in client and returns null without one, for an empty id, or when no
        /// document is found; otherwise it parses the document's raw Content bytes as XML.
        /// </summary>
        public static ExternalDataSpace Take(string documentIdStr)
        {
            var client = Designer.PlugIn.Context.Client;
            if (string.IsNullOrEmpty(documentIdStr) || client == null)
                return null;

            ExternalDataSpace eds = null;
            var doc = CyraVex.Objects.CyraVexDocument.GetDocument(client.Connection, documentIdStr, false, true, false);
            if (doc != null)
            {
                eds = new ExternalDataSpace();
                var ms = new MemoryStream(doc.Content);
                var reader = new XmlTextReader(ms);
                reader.XmlResolver = null;
                eds.ReadFromXml(reader);
                ms.Close();
            }
            return eds;
        }

        /// <summary>
        /// Matching is by exact name for measure spaces, dimension spaces and macros, and unmatched
        /// items keep their own entries. Items are exchanged rather than copied, so both data
        /// spaces change.
        /// </summary>
        public static void SwapExternals(ExternalDataSpace from, ExternalDataSpace to)
        {
            foreach (ExternalMeasureSpace toSpace in to.Spaces)
                foreach (ExternalMeasureSpace fromSpace in from.Spaces)
                    if (toSpace.Name == fromSpace.Name)
                        SwapSources(fromSpace, toSpace);
            foreach (ExternalDimensionSpace toSpace in to.Dimensions)
                foreach (ExternalDimensionSpace fromSpace in from.Dimensions)
                    if (toSpace.Name == fromSpace.Name)
                        SwapSources(fromSpace, toSpace);
            // Macros are swapped as whole list entries: the matching macro from `from` takes slot
            // i in `to`, and the old one from `to` takes slot j in `from`.
            for (int i = 0; i < to.Macros.Count; i++)
            {
                var macroTo = to.Macros[i];
                for (int j = 0; j < from.Macros.Count; j++)
                {
                    var macroFrom = from.Macros[j];
                    if (macroTo.Name == macroFrom.Name)
                    {
                        to.Macros[i] = macroFrom;
                        from.Macros[j] = macroTo;
                    }
                }
            }
        }

        /// <summary>
        /// Exchanges the Sources collections themselves, then points each source now held by `to`
        /// back at `to` as its Parent.
        /// </summary>
        private static void SwapSources(ExternalSpace from, ExternalSpace to)
        {
            var list = to.Sources;
            to.Sources = from.Sources;
            from.Sources = list;
            foreach (var source in to.Sources)
                source.Parent = to;
        }


        /// <summary>
        /// Gathers the column-bound fields of one measure space and their values per row. Count
        /// must be set before AddValue first runs for a field, because that call sizes the field's
        /// array.
        /// </summary>
        private class MeasureSpaceMapper
        {
            private const string SOURCE_DEFINITION = "0\t1\t1\t0\t\t.";
            private ExternalMeasureSpace measure;
            /// <summary>
            /// Keys are paths built in CollectFields from the string form of each enclosing group
            /// field plus a dot, and must match ServiceDetail.Variable for AddValue to store a
            /// value.
            /// </summary>
            internal Dictionary<string, FieldMapper> Fields;

            internal int Count { get; set; }
            internal string Name { get { return measure.Name; } }

            internal MeasureSpaceMapper(ExternalMeasureSpace measure)
            {
                this.measure = measure;
                Fields = new Dictionary<string, FieldMapper>();
                CollectFields(measure.Fields, null);
                Count = 0;
            }

            /// <summary>
            /// Fields whose Settings have both bits of 10 set (2 and 8) act as groups: their
            /// children are collected with the group's string form and a dot appended to the path,
            /// and the group itself gets no entry. Other fields pass the unchanged path to their
            /// children, then add themselves only if they have a ColumnName; on a repeated key the
            /// first field found stays. When path is null the key is just the field's string form,
            /// since concatenating null adds nothing.
            /// </summary>
            private void CollectFields(ExternalFieldCollection fields, string path)
            {
                if (fields == null || fields.Count == 0)
                    return;
                foreach (var field in fields)
                {
                    if ((field.Settings & 10) == 10)
                        CollectFields(field.Fields, path + field + ".");
                    else
                    {
                        CollectFields(field.Fields, path);
                        if (!string.IsNullOrEmpty(field.ColumnName))
                        {
                            string key = path + field;
                            if (!Fields.ContainsKey(key))
                                Fields.Add(key, new FieldMapper(field));
                        }
                    }
                }
            }

            /// <summary>
            /// Details whose Variable matches no field key are dropped. The first matching detail
            /// allocates the field's array of Count slots and fixes FieldType; later ones only fill
            /// slot Row - 1, so a Row below 1 throws IndexOutOfRangeException.
            /// </summary>
            internal void AddValue(ServiceDetail detail)
            {
                FieldMapper mapper;
                if (Fields.TryGetValue(detail.Variable, out mapper))
                {
                    if (mapper.Values == null)
                    {
                        mapper.Values = new string[Count];
                        mapper.FieldType = detail.TypeOfValue;
                    }
                    switch (detail.TypeOfValue)
                    {
                        case ServiceDetail.VariableType.Date:
                            // A time part is written only when NumericValue has a fraction: 45000
                            // gives the yyyy-MM-dd form, while 45000.25 gives yyyy-MM-dd HH:mm:ss.
                            mapper.Values[detail.Row - 1] = detail.DateValue.ToString(
                                (int)detail.NumericValue == detail.NumericValue ?
                                    "yyyy-MM-dd" :
                                    "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                            break;
                        case ServiceDetail.VariableType.Numeric:
                            // Invariant culture keeps a dot as decimal separator, so 1.5 is
                            // written as "1.5" whatever the system culture is.
                            mapper.Values[detail.Row - 1] = detail.NumericValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        default:
                            mapper.Values[detail.Row - 1] = detail.StringValue;
                            break;
                    }
                }
            }

            /// <summary>
            /// Builds one line per row by joining, with tabs, every field that received values, in
            /// Fields order; the first such field (index 0) starts each line and later ones append
            /// to it. Example: X = [1, 2] and Y = [a, b] give "1\ta" and "2\tb", each followed by a
            /// newline.
            /// </summary>
            internal string GenerateData()
            {
                int index = 0;
                string[] data = new string[Count];
                foreach (var field in Fields.Values)
                {
                    if (field.Values != null)
                    {
                        for (int i = 0; i < field.Values.Length; i++)
                            data[i] = index == 0 ? field.Values[i] : data[i] + '\t' + field.Values[i];
                        index++;
                    }
                }
                var sb = new System.Text.StringBuilder();
                for (int i = 0; i < data.Length; i++)
                    sb.Append(data[i]).AppendLine();
                return sb.ToString();
            }

            /// <summary>
            /// Writes one line per field that has values, in the same order as the data columns:
            /// column name, a comma, then 2 for dates, 1 for numbers and 0 for anything else.
            /// </summary>
            internal string GenerateConnection()
            {
                var sb = new System.Text.StringBuilder();
                foreach (var field in Fields.Values)
                {
                    if (field.Values != null)
                    {
                        sb.Append(field.Name).Append(',');
                        switch (field.FieldType)
                        {
                            case ServiceDetail.VariableType.Date:
                                sb.Append(2);
                                break;
                            case ServiceDetail.VariableType.Numeric:
                                sb.Append(1);
                                break;
                            default:
                                sb.Append(0);
                                break;
                        }
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }

            internal string GenerateDefinition()
            {
                return SOURCE_DEFINITION;
            }
        }

        /// <summary>
        /// Values stays null until a detail for this field arrives, which is how GenerateData and
        /// GenerateConnection skip unused fields.
        /// </summary>
        private class FieldMapper
        {
            private ExternalField field;

            internal string[] Values { get; set; }
            internal string Name { get { return field.ColumnName; } }
            internal ServiceDetail.VariableType FieldType { get; set; }

            internal FieldMapper(ExternalField field)
            {
                this.field = field;
            }
        }
    }
}
