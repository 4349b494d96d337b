/*
 * Reads SAP table rows over RFC into a DataTable. GetData registers the RfcDestConfig with the
 * connector, takes the requested columns from the read function's field metadata, then calls it
 * without a delimiter and slices each fixed-width row by field lengths, converting dates and
 * numbers. A WHERE text is cut at each AND into pieces, and a long bracketed list inside a piece
 * into chunks of at most 501 items; the function runs once for each combination of chunks, with
 * all rows in one table. Registration is undone in finally blocks, and GetData wraps failures with
 * the option lines of the failing call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SAP.Middleware.Connector;

namespace CyraVex.External.DB
{
    class RfcGetTable
    {
        const string INFINITYPAST_SAP = "00000000";
        const string INFINITYFUTURE_SAP = "99991231";

        /// <summary>
        /// With AllowTrailingSign in ConvertValue this format reads a point as decimal separator
        /// and a trailing minus: 1234.50- gives -1234.5.
        /// </summary>
        private NumberFormatInfo numberFormatInfo;
        private RfcDestConfig destConfig;

        public RfcGetTable(RfcDestConfig destConfig)
        {
            this.destConfig = destConfig;
            numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.NumberGroupSeparator = "";
            numberFormatInfo.NegativeSign = "-";
            numberFormatInfo.NumberNegativePattern = 3;
        }
        /// <summary>
        /// Splits at each " AND ", in any case, and passes each piece to AddLine; later pieces keep
        /// their leading " AND ", so A = 1 AND B = 2 gives A = 1 and " AND B = 2". Searching from
        /// index + 1 skips the split just made. Null or empty options give null, meaning no OPTIONS
        /// are sent.
        /// </summary>
        private List<List<List<string>>> SplitOptions(string options)
        {
            if (string.IsNullOrEmpty(options))
                return null;
            List<List<List<string>>> lists = new List<List<List<string>>>();
            int index = 0;
            int indexSplit;
            while ((indexSplit = options.IndexOf(" AND ", index + 1, StringComparison.OrdinalIgnoreCase)) > 0)
            {
                AddLine(lists, options.Substring(index, indexSplit - index));
                index = indexSplit;
            }
            AddLine(lists, options.Substring(index, options.Length - index));
            return lists;
        }
        /// <summary>
        /// Adds a piece as a list of alternative chunks, each a list of option lines. A piece of 70
        /// characters or less, or one without an opening bracket after its first character and a
        /// closing one, is a single one-line chunk. A longer one such as F IN ('1', ... ,'600')
        /// becomes lines: text through the first bracket, one item per line with its comma, and
        /// text from the last bracket on, placed around each chunk so every chunk is a complete
        /// condition.
        /// </summary>
        private void AddLine(List<List<List<string>>> lists, string line)
        {
            List<List<string>> list = new List<List<string>>(1);
            List<string> lineParts = new List<string>();
            list.Add(lineParts);
            int indexStart = 0;
            int indexBreak = 0;
            if (line.Length > 70)
            {
                if ((indexStart = line.IndexOf('(')) > 0)
                {
                    if ((indexBreak = line.LastIndexOf(')')) > 0)
                    {
                        string beginLine = line.Substring(0, ++indexStart);
                        string endLine = line.Substring(indexBreak);
                        int indexEnd;
                        while ((indexEnd = line.IndexOf(',', indexStart)) > 0)
                        {
                            if (lineParts.Count == 0)
                                lineParts.Add(beginLine);
                            // With the opening line and 500 items in the chunk, the next item
                            // loses its comma, the chunk is closed and a new one started: 600
                            // items give chunks of 501 and 99.
                            bool needBreak = lineParts.Count > 500;
                            string part = line.Substring(indexStart, ++indexEnd - indexStart - (needBreak ? 1 : 0));
                            lineParts.Add(part);
                            if (needBreak)
                            {
                                lineParts.Add(endLine);
                                lineParts = new List<string>();
                                list.Add(lineParts);
                            }
                            indexStart = indexEnd;
                        }
                        // The text after the last comma is the final item; with no commas it is
                        // the only item.
                        if (lineParts.Count == 0)
                            lineParts.Add(beginLine);
                        lineParts.Add(line.Substring(indexStart, indexBreak - indexStart));
                        lineParts.Add(endLine);
                        lists.Add(list);
                        return;
                    }
                }
            }
            lineParts.Add(line);
            lists.Add(list);
        }
        /// <summary>
        /// onlySchema stops once the columns exist, before any rows are fetched.
        /// </summary>
        public DataTable GetData(string tableName, string functionName, string[] inFields, string options = null, bool onlySchema = false, long package_size = 0)
        {
            if (string.IsNullOrEmpty(functionName))
                functionName = "RFC_READ_TABLE";
            else
            //снять кавычки с имени функции
            if (functionName[0] == '\'')
                functionName = functionName.Substring(1, functionName.Length - 2);
            DataTable dataTable = new DataTable();
            int spliterCounter = 0;
            List<List<List<string>>> optionList = null;
            try
            {
                // регистрируем метод получения конфигурации
                RfcDestinationManager.RegisterDestinationConfiguration(destConfig);

                // получаем конфигурацию
                RfcDestination dest = RfcDestinationManager.GetDestination(destConfig.SystemID);

                // получить описание сервера
                RfcRepository repo = dest.Repository;

                // Reached only after the destination and repository are fetched; an empty name
                // then returns a table with no columns.
                if (string.IsNullOrEmpty(tableName))
                    return dataTable;

                tableName = tableName.ToUpper();

                // описание полей для выборки
                FieldData[] fields = prepareFieldList(dest, tableName, functionName, inFields);

                // Создаем функцию и устанавливаем в ней нужные нам параметры.
                IRfcFunction iFunction = repo.CreateFunction(functionName);
                iFunction.SetValue("QUERY_TABLE", tableName); // таблица, которую мы хотим получить
                // With no delimiter each DATA row is the requested fields packed end to end, which
                // the slicing below depends on.
                iFunction.SetValue("DELIMITER", ""); // разделитель между полями таблицы
                iFunction.SetValue("ROWCOUNT", 0); // количество записей, которые мы хотим принять (0 - всё)
                iFunction.SetValue("ROWSKIPS", 0); // количество записей, которые нужно пропустить

                //поля, которые нам нужно получить
                IRfcTable tableFields = iFunction.GetTable("FIELDS");
                RfcStructureMetadata structMetadata = repo.GetStructureMetadata("RFC_DB_FLD");
                foreach (FieldData fd in fields)
                {
                    IRfcStructure structureLine = structMetadata.CreateStructure();
                    structureLine.SetValue("FIELDNAME", fd.Fieldname);
                    structureLine.SetValue("OFFSET", fd.Offset);
                    structureLine.SetValue("LENGTH", fd.Length);
                    structureLine.SetValue("TYPE", fd.Type);
                    tableFields.Append(structureLine);
                }

                //создадим DataTable с которой будем потом работать
                dataTable.TableName = tableName;
                // Columns follow the order of inFields, the same order fields are sliced from each
                // row; a field requested twice makes Columns.Add throw a DuplicateNameException.
                foreach (FieldData fd in fields)
                {
                    // таблица в результирующей DataTable с нужными полями
                    dataTable.Columns.Add(new DataColumn(fd.Fieldname, fd.ResultType));
                }
                if (onlySchema)
                    return dataTable;

                //первоначальные значения
                IRfcTable resultData = iFunction.GetTable("DATA");

                //параметры ограничения запроса
                optionList = SplitOptions(options);

                //загружаем данные
                bool goNext;
                // One call per combination of chunks. Call number spliterCounter picks each piece's
                // chunk by counting through the pieces like digits, and the loop repeats until every
                // combination has been sent: pieces with 3 and 2 chunks give six calls. Rows from
                // all calls go into one table.
                do
                {
                    spliterCounter++;
                    goNext = false;
                    // делаем вызов
                    if (optionList != null)
                    {
                        // Refilled for every call so only this call's chunks are sent.
                        IRfcTable tableOptions = iFunction.GetTable("OPTIONS");
                        tableOptions.Clear();
                        RfcStructureMetadata optionMetadata = repo.GetStructureMetadata("RFC_DB_OPT");
                        long stride = 1;
                        foreach (List<List<string>> optList in optionList)
                        {
                            // For pieces with 3 and 2 chunks, call 4 takes 3 / 1 % 3 + 1 = 1 from
                            // the first and 3 / 3 % 2 + 1 = 2 from the second.
                            int innerCounter = (int)((spliterCounter - 1) / stride % optList.Count) + 1;
                            stride *= optList.Count;
                            foreach (string optLine in optList[innerCounter - 1])
                            {
                                IRfcStructure structureLine = optionMetadata.CreateStructure();
                                structureLine.SetValue("TEXT", optLine);
                                tableOptions.Append(structureLine);
                            }
                        }
                        // stride now equals the number of combinations, so the call numbered
                        // stride is the last; without options there is a single call.
                        goNext = spliterCounter < stride;
                    }
                    iFunction.Invoke(dest);
                    foreach (IRfcStructure iStruct in resultData)
                    {
                        // Fields are taken one after another from position 0 by Length, not at
                        // their metadata offsets, and each slice is clamped to the row's actual
                        // length.
                        string wa = iStruct.GetString("WA");
                        DataRow dataRow = dataTable.NewRow();
                        dataRow.BeginEdit();
                        int offset = 0;
                        foreach (FieldData fdata in fields)
                        {
                            int len = offset + fdata.Length;
                            if (len > wa.Length)
                                len = wa.Length;
                            // Steps back over trailing spaces and control characters: lengths 4
                            // and 3 on "AB  12" give AB, then 12 from the slice clamped to
                            // positions 4 and 5.
                            int backOffset = len;
                            while (--backOffset >= offset && wa[backOffset] <= ' ');
                            string inValue = wa.Substring(offset, backOffset - offset + 1);
                            // A blank field becomes "", which date and number columns store as
                            // DBNull.
                            dataRow[fdata.Fieldname] = ConvertValue(inValue, fdata);
                            offset = len;
                        }
                        dataRow.EndEdit();
                        dataTable.Rows.Add(dataRow);
                    }
                    resultData.Clear();

                } while (goNext);
                return dataTable;
            }
            catch (Exception e)
            {
                // Rethrown as a plain Exception naming function and table, with the option lines
                // of the failing call appended; the original is not kept as InnerException.
                throw new Exception(GatherRFCParameters(optionList, spliterCounter, functionName+":"+tableName+"::"+e.Message));
            }
            finally
            {
                // чистим регистрацию метода получения конфигурации.
                if (RfcDestinationManager.IsDestinationConfigurationRegistered())
                {
                    RfcDestinationManager.UnregisterDestinationConfiguration(destConfig);
                }
            }
        }
        /// <summary>
        /// Rebuilds the option lines of call number spliterCounter with GetData's arithmetic. Lines
        /// over 100 characters are cut with an ellipsis, and a chunk of 7 or more lines shows its
        /// first three and last two with the skipped count between: 10 lines print 0, 1, 2, then
        /// ... (5) ..., then 8 and 9.
        /// </summary>
        private string GatherRFCParameters(List<List<List<string>>> optionList, int spliterCounter, string errorMessage)
        {
            // optionList is only set just before the loop increments spliterCounter, so a non-null
            // list always comes with a counter of at least 1.
            if (optionList == null)
                return errorMessage;
            StringBuilder sb = new StringBuilder(errorMessage);
            sb.AppendLine().AppendLine();
            long stride = 1;
            foreach (List<List<string>> optList in optionList)
            {
                int innerCounter = (int)((spliterCounter - 1) / stride % optList.Count) + 1;
                stride *= optList.Count;
                innerCounter--;
                List<string> strings = optList[innerCounter];
                int omitIndex = strings.Count >= 7 ? 1 : strings.Count;
                for (int i = 0; i < strings.Count; i++)
                {
                    if (strings[i].Length > 100)
                        sb.Append(strings[i].Substring(0, 100)).AppendLine("...");
                    else
                        sb.AppendLine(strings[i]);
                    if (i > omitIndex)
                    {
                        omitIndex = strings.Count;
                        sb.Append("... (").Append(omitIndex - 5).AppendLine(") ...");
                        i = omitIndex - 3;
                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// The IN list is short enough to stay on one line, so this makes a single call.
        /// </summary>
        public DataTable GetTables()
        {
            return GetData("DD02L", null, new string[] { "TABNAME" }, "AS4LOCAL = 'A' AND TABCLASS in ('TRANSP','CLUSTER','POOL')");
        }
        public DataTable GetFieldsTotal(long package_size)
        {
            return GetData("DD03VV", null, new string[] { "TABNAME", "FIELDNAME", "POSITION", "KEYFLAG", "INTTYPE", "INTLEN" }, "AS4LOCAL = 'A' AND ( TABCLASS = 'TRANSP' OR TABCLASS = 'CLUSTER' )", false, package_size);
        }
        /// <summary>
        /// Returns the read function's field metadata as rows of FIELDNAME, OFFSET, LENGTH, TYPE
        /// and FIELDTEXT. Unlike GetData it always uses RFC_READ_TABLE, keeps the table name's case
        /// and lets exceptions through unwrapped.
        /// </summary>
        public DataTable GetFields(string tableName)
        {
            // таблица в результирующей DataTable с нужными полями
            DataTable dataTable = new DataTable(tableName + "_Fields");
            try
            {
                // регистрируем метод получения конфигурации
                RfcDestinationManager.RegisterDestinationConfiguration(destConfig);

                // получаем конфигурацию
                RfcDestination dest = RfcDestinationManager.GetDestination(destConfig.SystemID);

                // получить описание сервера
                RfcRepository repo = dest.Repository;

                IRfcTable tableFields = GetFieldsInternal(dest, tableName, "RFC_READ_TABLE");

                dataTable.Columns.Add(new DataColumn("FIELDNAME", typeof(string)));
                dataTable.Columns.Add(new DataColumn("OFFSET", typeof(int)));
                dataTable.Columns.Add(new DataColumn("LENGTH", typeof(int)));
                dataTable.Columns.Add(new DataColumn("TYPE", typeof(string)));
                dataTable.Columns.Add(new DataColumn("FIELDTEXT", typeof(string)));
                foreach (IRfcStructure iStruct in tableFields)
                {
                    DataRow dataRow = dataTable.NewRow();
                    dataRow.BeginEdit();
                    dataRow["FIELDNAME"] = iStruct.GetString("FIELDNAME");
                    dataRow["OFFSET"] = iStruct.GetInt("OFFSET");
                    dataRow["LENGTH"] = iStruct.GetInt("LENGTH");
                    dataRow["TYPE"] = iStruct.GetString("TYPE");
                    dataRow["FIELDTEXT"] = iStruct.GetString("FIELDTEXT");
                    dataRow.EndEdit();
                    dataTable.Rows.Add(dataRow);
                }
                return dataTable;
            }
            finally
            {
                // чистим регистрацию метода получения конфигурации.
                if (RfcDestinationManager.IsDestinationConfigurationRegistered())
                {
                    RfcDestinationManager.UnregisterDestinationConfiguration(destConfig);
                }
            }
        }
        /// <summary>
        /// GetData also passes its own function name here, so that function must take these
        /// parameters as well.
        /// </summary>
        private IRfcTable GetFieldsInternal(RfcDestination dest, string tableName, string functionName)
        {
            // Создаем функцию и устанавливаем в ней нужные нам параметры.
            IRfcFunction iFunction = dest.Repository.CreateFunction(functionName);
            iFunction.SetValue("QUERY_TABLE", tableName); // таблица, которую мы хотим получить
            iFunction.SetValue("DELIMITER", "|"); // разделитель между полями таблицы
            iFunction.SetValue("ROWCOUNT", 0); // количество записей, которые мы хотим принять
            iFunction.SetValue("NO_DATA", "X"); // только описание полей, без данных

            // поля, которые нам нужно получить
            iFunction.Invoke(dest);
            return iFunction.GetTable("FIELDS");
        }
        /// <summary>
        /// Keeps the order of inFields, matching the uppercased request exactly against FIELDNAME;
        /// requests with no match are dropped without error.
        /// </summary>
        private FieldData[] prepareFieldList(RfcDestination dest, string tableName, string functionName, string[] inFields)
        {
            List<FieldData> returnedFieldList = new List<FieldData>();
            //все поля
            
            IRfcTable tableFields = GetFieldsInternal(dest, tableName, functionName);
            //перебор всех полей с меткой нужных
            foreach (string inFieldDirty in inFields)
            {
                string inField = inFieldDirty.ToUpper();
                foreach (IRfcStructure iStruct in tableFields)
                {
                    string fieldname = iStruct.GetString("FIELDNAME");
                    if (inField.Equals(fieldname))
                    {
                        FieldData fd = new FieldData();
                        fd.Fieldname = fieldname;
                        fd.Offset = iStruct.GetInt("OFFSET");
                        fd.Length = iStruct.GetInt("LENGTH");
                        fd.Type = iStruct.GetString("TYPE");
                        fd.ResultType = GetDataType(iStruct.GetString("TYPE"));
                        returnedFieldList.Add(fd);
                    }
                }
            }
            return returnedFieldList.ToArray();
        }
        /// <summary>
        /// Maps the metadata type letter to a column type: D to DateTime, the listed numeric
        /// letters to double, others to string, so an N value 000123 becomes 123.
        /// </summary>
        public Type GetDataType(string typeName)
        {
            switch (typeName)
            {
                case "D":
                    return typeof(DateTime);
                case "F":
                case "P":
                case "N":
                case "I":
                case "b":
                case "s":
                case "a":
                case "e":
                    return typeof(double);
                default:
                    return typeof(string);
            }
        }
        private object ConvertValue(string inValue, FieldData fieldData)
        {
            object result = inValue;
            // Dates must be exactly yyyyMMdd with invariant formatting; other text makes
            // ParseExact throw, which GetData wraps.
            if (fieldData.ResultType == typeof(DateTime))
            {
                // These two placeholder dates and a blank value become DBNull.
                if (inValue.Trim().Length == 0 || inValue.Equals(INFINITYPAST_SAP) || inValue.Equals(INFINITYFUTURE_SAP))
                    result = DBNull.Value;
                else
                    result = DateTime.ParseExact(inValue, "yyyyMMdd", new DateTimeFormatInfo());
            }
            else if (fieldData.ResultType == typeof(double))
            {
                // Only a decimal point and a trailing sign are allowed; a leading minus, group
                // separators or an exponent make Parse throw.
                if (inValue.Trim().Length == 0)
                    result = DBNull.Value;
                else
                    result = double.Parse(inValue.Trim(), NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint, numberFormatInfo);
            }
            return result;
        }

        /// <summary>
        /// Offset is only sent in the FIELDS table; rows are sliced by the running sum of Length.
        /// </summary>
        struct FieldData
        {
            public string Fieldname { get; set; }
            public int Offset { get; set; }
            public int Length { get; set; }
            public string Type { get; set; }
            public Type ResultType { get; set; }
        }
    }
}
