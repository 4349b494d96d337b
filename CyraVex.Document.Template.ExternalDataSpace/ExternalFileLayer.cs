/*
 * Reads delimited text, either from a file or from an in-memory string with an explicit column
 * definition, and exposes it as a forward-only DbDataReader. ExternalFileLayer builds a
 * FileDataReader from the source's macro-expanded path and parameters, and closes it on Close. The
 * file constructor first runs InitDataReader, which opens the file, lets InitParams choose the
 * separator, qualifier and number culture, and names the columns from the first line. It then
 * samples rows through Read to infer each column's type. Afterwards the file is reopened for the
 * caller, with any header row skipped. Read splits each line into the shared rowData array, and
 * the typed getters parse those strings using the culture and date format set up in InitParams.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Data.Common;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    internal class ExternalFileLayer : ExternalAbstractDBLayer
    {
        /// <summary>
        /// Kept so Close can release the reader handed out by the most recent GetData call.
        /// </summary>
        private FileDataReader fileReader;

        public override DbDataReader GetData(CommandBehavior state)
        {
            try
            {
                // Any failure is reported through SendMessage and yields null, so callers must
                // check the result.
                return this.fileReader = new FileDataReader(source.ApplyMacro(source.SourceConnection), source.GetParams((int)FileDataReader.EParams.TableDefinition));
            }
            catch (Exception e) { SendMessage(e.Source, e.Message); }
            return null;
        }

        /// <summary>
        /// Returns true whether or not a reader was open.
        /// </summary>
        public override bool Close()
        {
            if (this.fileReader != null)
            {
                this.fileReader.Close();
                this.fileReader = null;
            }
            return true;
        }
    }


    internal class FileDataReader : DbDataReader, IDisposable
    {
        /// <summary>
        /// Upper bound on rows sampled for type inference. Because the check is counter++ &gt;
        /// limit, 64001 rows are examined before sampling stops.
        /// </summary>
        private const int ROW_COUNT_FOR_COLUMN_TYPES = 64000;
        /// <summary>
        /// Indexes into the parameter array. Entries from TableDefinition onward come in triples of
        /// position, name and type, which InitDataReader reads.
        /// </summary>
        internal enum EParams : int
        {
            Coding = 0,
            Headers = 1,
            Separator = 2,
            Qualifier = 3,
	        DateFormat = 4,
	        NumberFormat = 5,
	        TableDefinition = 6
        }
        
        public FileDataReader(String filePath, String[] paramTab)
        {
            // Coding "1", "2" and "3" select UTF-8, UTF-7 and Unicode. Any other value, including
            // null, keeps Windows-1250.
            String codePage = "Windows-1250";
            switch (paramTab[(int)EParams.Coding])
            {
                case "1": codePage = "UTF-8"; break;
                case "2": codePage = "UTF-7"; break;
                case "3": codePage = "Unicode"; break;
            }
            Encoding encoding = Encoding.GetEncoding(codePage);
            try
            {
                // InitDataReader opens and closes its own stream, so a fresh one is opened here.
                // When a header row exists, one Read consumes it so the caller starts on data.
                this.InitDataReader(filePath, encoding, paramTab);
                this.file = new StreamReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), encoding);
                if (this.startData > 0)
                    this.Read();
            }
            catch (Exception e)
            {
                // Closes any stream left open before the exception is rethrown to the caller.
                if (this.file != null)
                {
                    this.file.Close();
                    this.file = null;
                }
                throw e;
            }
        }

        /// <summary>
        /// Builds a reader over in-memory data whose columns and types come from definition rather
        /// than inference, and does not require rows to match the column count. InitParams then
        /// sets the separator and qualifier from parameters, replacing the values assigned here and
        /// detecting the separator from the first line when no code is given.
        /// </summary>
        public FileDataReader(String definition, String[] parameters, String data)
        {
            this.exactColumnCount = false;
            this.columnSeparator = ',';
            this.columnQualifier = columnQualifierEnd = '"';
            this.InitFromDefinition(definition);
            if (data == null)
                data = String.Empty;
            this.file = new StringReader(data);
            // The first line is read only for separator detection. A new reader is created
            // afterwards so that Read starts from the top, which means the first line is returned
            // as data.
            this.InitParams(this.file.ReadLine(), parameters);
            this.file = new StringReader(data);
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            this.Close();
        }

        #endregion IDisposable Members

        #region DbDataReader

        /// <summary>
        /// Drops the culture, the row buffer and the column list as well as the stream, so
        /// FieldCount and the getters cannot be used after Close. IsClosed looks only at the
        /// stream.
        /// </summary>
        public override void Close()
        {
            if (this.format != null)
                this.format = null;
            if (this.rowData != null)
                this.rowData = null;
            if (this.columnHeader != null)
            {
                this.columnHeader.Clear();
                this.columnHeader = null;
            }
            if (this.file != null)
            {
                this.file.Close();
                this.file.Dispose();
                this.file = null;
            }
        }

        /// <summary>
        /// Skips blank lines and returns false at end of stream. Fields are split on the separator.
        /// A field that starts with the qualifier, at line start or right after a separator, runs
        /// until a closing qualifier followed by a separator or the end of the line. For example,
        /// with separator ';' and qualifier '"', the line a;"b;c";d fills rowData with a, b;c and
        /// d.
        /// </summary>
        public override Boolean Read()
        {
            String line;
            while (true)
            {
                if ((line = this.file.ReadLine()) == null)
                    return false; // end of stream
                if (line.Length != 0)
                    break;
            }
            int column = 0, start = 0;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == this.columnSeparator)
                {
                    // Fields beyond the column count are dropped, unless exactColumnCount is set,
                    // in which case the line is rejected.
                    if (column < this.rowData.Length)
                        this.rowData[column++] = line.Substring(start, i - start);
					else if (this.exactColumnCount)
                        throw new Exception("Incorrect line:" + line);
                    start = i + 1;
                }
                else if (c == this.columnQualifier && (i == 0 || line[i - 1] == columnSeparator))
                {
                    // Skips the opening qualifier. The loop leaves i just past the closing
                    // qualifier, which is why the Substring below subtracts one more.
                    start++;
                    while (true)
                    {
                        if (++i >= line.Length)
                        {
                            // A quoted field may span physical lines: the next line is appended
                            // after a newline character and scanning continues.
                            String val = this.file.ReadLine();
                            if (val != null) line += "\n" + val;
                        }
                        c = line[i];
                        if (c == this.columnQualifierEnd)
                        {
                            i++;
                            if (i >= line.Length || line[i] == this.columnSeparator)
                                break;
                        }
                    }
                    String value = line.Substring(start, i - start - 1);
                    // Doubled double quotes and doubled single quotes are both collapsed,
                    // whichever qualifier is in use.
                    if (value.IndexOf('"') >= 0)
                        value = value.Replace("\"\"", "\"");
                    if (value.IndexOf('\'') >= 0)
                        value = value.Replace("''", "'");
                    if (column < this.rowData.Length)
                        this.rowData[column++] = value;
					else if (this.exactColumnCount)
						throw new Exception("Incorrect line:" + line);
                    // Moves start past the separator that ended the quoted field, or beyond the
                    // end of the line.
                    start = i + 1;
                }
            }
            // last is -1 when the line ended with a quoted field, so no extra empty field is
            // added. A trailing separator gives last 0 and adds one empty field.
            int last = line.Length - start;
            if (last >= 0)
            {
                if (column < this.rowData.Length)
                    this.rowData[column++] = line.Substring(start, last);
				else if (this.exactColumnCount)
					throw new Exception("Incorrect line:" + line);
            }
			// Short lines are padded with empty strings, which GetValue reports as DBNull. In
			// exact mode such lines are rejected instead.
			if (column < this.rowData.Length)
			{
				if (this.exactColumnCount)
					throw new Exception("Incorrect line:" + line);
				while (column < this.rowData.Length)
					this.rowData[column++] = String.Empty;
			}
            return true;
        }

        /// <summary>
        /// Each definition line is a column name, optionally followed by a comma and a type digit:
        /// 1 for Double, 2 for DateTime, 3 for Boolean, anything else for String. For example,
        /// "Amount,1" gives a Double column named Amount. "Name", or ",1" with its comma at
        /// position 0, keeps the whole line as a String column name.
        /// </summary>
        private void InitFromDefinition(String definition)
        {
            Type tDate = typeof(DateTime);
            Type tDouble = typeof(Double);
            Type tBool = typeof(Boolean);
            Type tString = typeof(String);

            this.columnHeader = new List<DataColumn>();
            String[] fields = definition.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String s in fields)
            {
                int index = s.LastIndexOf(',');
                Type type = tString;
                // Subtracting 48 turns the character after the last comma into its digit value.
                switch (index <= 0 ? 0 : (int)s[index + 1] - 48)
                {
                    case 1: type = tDouble; break;
                    case 2: type = tDate; break;
                    case 3: type = tBool; break;
                }
                this.columnHeader.Add(new DataColumn(index <= 0 ? s : s.Substring(0, index), type));
            }
            // The buffer is sized to the defined columns, which fixes how many fields Read keeps
            // per row.
            this.rowData = new String[this.columnHeader.Count];
        }


        /// <summary>
        /// Separator codes 1 to 6 choose tab, semicolon, comma, space, pipe or tilde. Any other
        /// value tests the first line for tab, then semicolon, comma, pipe and tilde in turn,
        /// keeping the first one found and falling back to space. A null first line keeps tab. For
        /// example, "a,b" contains no tab or semicolon, so ',' is chosen.
        /// </summary>
        private void InitParams(String firstLine, String[] paramTab)
        {
            this.columnSeparator = '\t';
            String selector = paramTab[(int)EParams.Separator];
            switch (selector)
            {
                case "2": this.columnSeparator = ';'; break;
                case "3": this.columnSeparator = ','; break;
                case "4": this.columnSeparator = ' '; break;
                case "5": this.columnSeparator = '|'; break;
                case "6": this.columnSeparator = '~'; break;
                case "1": break;
                default:
                    if (firstLine != null && firstLine.IndexOf(this.columnSeparator, 0) < 0)
                    {
                        this.columnSeparator = ';';
                        if (firstLine.IndexOf(this.columnSeparator, 0) < 0)
                        {
                            this.columnSeparator = ',';
                            if (firstLine.IndexOf(this.columnSeparator, 0) < 0)
                            {
                                this.columnSeparator = '|';
                                if (firstLine.IndexOf(this.columnSeparator, 0) < 0)
                                {
                                    this.columnSeparator = '~';
                                    if (firstLine.IndexOf(this.columnSeparator, 0) < 0)
                                        this.columnSeparator = ' ';
                                }
                            }
                        }
                    }
                    break;
            }

            // Qualifier codes are 0 for none ('\0'), 1 for double quote, 2 for single quote, 3 for
            // brackets, 4 for braces and 5 for dollar. Any other non-empty text supplies the
            // opening character and, when present, a distinct closing second character; for
            // example, "<>" gives < and >.
            this.columnQualifier = this.columnQualifierEnd = '\0';
            selector = paramTab[(int)EParams.Qualifier];
            switch (selector)
            {
                case "1": this.columnQualifier = this.columnQualifierEnd = '"'; break;
                case "2": this.columnQualifier = this.columnQualifierEnd = '\''; break;
                case "3": this.columnQualifier = '['; this.columnQualifierEnd = ']'; break;
                case "4": this.columnQualifier = '{'; this.columnQualifierEnd = '}'; break;
                case "5": this.columnQualifier = this.columnQualifierEnd = '$'; break;
                case "0": break;
                default:
                    String qualifierEnd = paramTab[(int)EParams.Qualifier];
                    if (!String.IsNullOrEmpty(qualifierEnd))
                    {
                        this.columnQualifierEnd = this.columnQualifier = qualifierEnd[0];
                        if (qualifierEnd.Length > 1)
                            this.columnQualifierEnd = qualifierEnd[1];
                    }
                    break;
            }

            // A separate culture object built from the current culture's name, so the separators
            // set below do not alter the thread's culture.
            this.format = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            this.dateFormat = paramTab[(int)EParams.DateFormat];
            this.isDateFormat = !String.IsNullOrEmpty(this.dateFormat);
            // The first character of NumberFormat becomes the decimal separator and the second
            // becomes the group separator, which defaults to a space. For example, "," means a
            // decimal comma with space grouping.
            if (paramTab[(int)EParams.NumberFormat] != null && paramTab[(int)EParams.NumberFormat].Length > 0)
            {
                format.NumberFormat.NumberDecimalSeparator = paramTab[(int)EParams.NumberFormat].Substring(0, 1);
                format.NumberFormat.NumberGroupSeparator = paramTab[(int)EParams.NumberFormat].Length > 1 ? paramTab[(int)EParams.NumberFormat].Substring(1, 1) : " ";
            }
        }

        /// <summary>
        /// Used only by the file constructor. It reads the first line to configure parsing and name
        /// the columns, samples the data for types, and closes its stream; the constructor then
        /// opens a new stream for reading.
        /// </summary>
        private void InitDataReader(String filePath, Encoding encoding, String[] paramTab)
        {
            Type tDate = typeof(DateTime);
            Type tDouble = typeof(Double);
            Type tBool = typeof(Boolean);
            Type tString = typeof(String);

            this.columnHeader = new List<DataColumn>();
            this.file = new StreamReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), encoding);
            String firstLine = this.file.ReadLine();
            this.InitParams(firstLine, paramTab);
            String selector = paramTab[(int)EParams.Headers];
            // Headers "1" or "3" mean there is no header row (startData 0), so the first line is
            // data. Any other value treats the first line as column names. Headers "0" or "1" also
            // make column counts strict.
            this.startData = selector == "1" || selector == "3" ? 0 : 1;
            this.exactColumnCount = paramTab[(int)EParams.Headers] == "0" || paramTab[(int)EParams.Headers] == "1";
            HashSet<String> headers = new HashSet<string>();
            String[] items = firstLine.Split(this.columnSeparator);
            Int32 fieldCount = items.Length;
            for (int j = 0; j < fieldCount; j++)
            {
                // Without a header row, or for a blank name, the column is named Column plus its
                // index. One qualifier character is stripped from each end. A duplicate name gets
                // "_" plus the number of names so far; for example, a repeated "Id" in the fourth
                // column becomes "Id_3".
                String columnName = this.startData > 0 ? items[j] : String.Empty;
                if (columnName == String.Empty)
                    columnName = "Column" + j.ToString();
                if (columnName[0] == this.columnQualifier)
                    columnName = columnName.Substring(1);
                if (columnName[columnName.Length - 1] == this.columnQualifierEnd)
                    columnName = columnName.Substring(0, columnName.Length - 1);
                if (headers.Contains(columnName))
                    columnName = columnName + "_" + headers.Count.ToString();
                headers.Add(columnName);
                DataColumn column = new DataColumn(columnName);
                this.columnHeader.Add(column);
            }
            // Every column starts as DateTime and can only move down the chain DateTime, Double,
            // Boolean, String as samples fail to parse. Empty values leave the type unchanged, so
            // an all-empty column stays DateTime.
            Type[] types = new Type[fieldCount];
            this.rowData = new String[fieldCount];
            for (int j = 0; j < types.Length; j++)
                types[j] = tDate;
            // get column types
            if (this.startData == 0)
            {
                // With no header row, the first line must be sampled too, so the stream is
                // reopened. Otherwise the header line has already been consumed.
                this.file.Close();
                this.file = new StreamReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), encoding);
            }
            Int32 counter = 0;
            while (this.Read())
            {
                // Read fills the same rowData buffer used later. In strict mode a malformed line
                // throws out of the constructor.
                if (counter++ > FileDataReader.ROW_COUNT_FOR_COLUMN_TYPES)
                    break;
                for (Int32 j = 0; j < fieldCount; j++)
                {
                    Type atype = types[j];
                    if (atype == tString)
                        continue;
                    String value = rowData[j];
                    if (value != String.Empty)
                    {
                        if (atype == tDate)
                        {
                            DateTime date;
                            if (!(this.isDateFormat ? DateTime.TryParseExact(value, this.dateFormat, this.format, DateTimeStyles.None, out date) : DateTime.TryParse(value, this.format, DateTimeStyles.AssumeLocal, out date)))
                                types[j] = atype = tDouble;
                        }
                        // The number test runs in the same pass after a failed date parse, so one
                        // value can move a column from DateTime straight to Boolean or String. For
                        // example, "abc" fails both parses and does not start with T or F, so its
                        // column becomes String.
                        Double number;
                        if (atype == tDouble && !Double.TryParse(value, NumberStyles.Number | NumberStyles.AllowExponent, this.format, out number))
                            types[j] = atype = tBool;
                        if (atype == tBool)
                        {
                            // Only "true" or "false", in any letter case, keeps a column Boolean.
                            char ch = Char.ToUpper(value[0]); // find true/false
                            if (ch != 'T' && ch != 'F')
                                types[j] = tString;
                            else
                            {
                                String lv = value.ToLower(); // find true/false
                                if (lv != "true" && lv != "false")
                                    types[j] = tString;
                            }
                        }
                    }
                }
            }
            for (int j = 0; j < fieldCount; j++)
                this.columnHeader[j].DataType = types[j];

            // Applies overrides from the parameters after TableDefinition. Each triple holds a
            // 1-based column position, an optional new name and an optional type letter S, N, D or
            // B. Triples that are incomplete, or whose position is non-numeric or out of range,
            // are skipped. For example, "2", "Price", "N" renames the second column to Price and
            // makes it Double.
            for (int j = 6; j < paramTab.Length; j += 3)
            {
                Int32 pos;
                if (j + 2 >= paramTab.Length || !Int32.TryParse(paramTab[j], out pos))
                    continue;
                if (pos <= 0)
                    continue;
                --pos;
                if (pos >= this.columnHeader.Count)
                    continue;
                if (!String.IsNullOrEmpty(paramTab[j + 1]))
                    this.columnHeader[pos].ColumnName = paramTab[j + 1];
                if (String.IsNullOrEmpty(paramTab[j + 2]))
                    continue;
                selector = paramTab[j + 2];
                switch (selector)
                {
                    case "S": this.columnHeader[pos].DataType = tString; continue;
                    case "N": this.columnHeader[pos].DataType = tDouble; continue;
                    case "D": this.columnHeader[pos].DataType = tDate; continue;
                    case "B": this.columnHeader[pos].DataType = tBool; continue;
                }
            }
            // Closes the sampling stream, since the constructor reopens the file for the caller.
            this.file.Close();
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return this.columnHeader.Count; }
        }

        /// <summary>
        /// "1" reads as true and "0" as false. Any other text goes through Boolean.Parse, which
        /// throws on text other than true or false, and an empty string throws at s[0].
        /// </summary>
        public override bool GetBoolean(int ordinal)
        {
            String s = this.rowData[ordinal];
            return s[0] == '1' || (s[0] != '0' && Boolean.Parse(s));
        }

        /// <summary>
        /// The byte, char, decimal, float and integer getters parse with the thread's current
        /// culture rather than the separators set from NumberFormat, and throw on text that does
        /// not parse.
        /// </summary>
        public override byte GetByte(int ordinal)
        {
            return Byte.Parse(this.rowData[ordinal]);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return 0; // no impl
        }

        public override char GetChar(int ordinal)
        {
            return Char.Parse(this.rowData[ordinal]);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return 0;// no impl
        }

        public override string GetDataTypeName(int ordinal)
        {
            return this.columnHeader[ordinal].DataType.Name;
        }

        public override decimal GetDecimal(int ordinal)
        {
            return Decimal.Parse(this.rowData[ordinal]);
        }

        public override IEnumerator GetEnumerator()
        {
            return null; // no impl
        }

        public override float GetFloat(int ordinal)
        {
            return Single.Parse(this.rowData[ordinal]);
        }

        public override Guid GetGuid(int ordinal)
        {
            return Guid.Empty; // no impl
        }

        public override short GetInt16(int ordinal)
        {
            return Int16.Parse(this.rowData[ordinal]);
        }

        public override int GetInt32(int ordinal)
        {
            return Int32.Parse(this.rowData[ordinal]);
        }

        public override long GetInt64(int ordinal)
        {
            return Int64.Parse(this.rowData[ordinal]);
        }

        public override Int32 GetValues(object[] values)
        {
            return 0; // no impl
        }

        public override Int32 RecordsAffected
        {
            get { return 0; }
        }

        public override bool NextResult()
        {
            return false;
        }

        public override String GetName(int ordinal)
        {
            return this.columnHeader[ordinal].ColumnName;
        }

        public override Type GetFieldType(int ordinal)
        {
            return this.columnHeader[ordinal].DataType;
        }

        /// <summary>
        /// Matches names with exact, case-sensitive comparison and returns -1 when no column
        /// matches.
        /// </summary>
        public override int GetOrdinal(string name)
        {
            for (Int32 i = 0; i < this.columnHeader.Count; i++)
                if (this.columnHeader[i].ColumnName == name)
                    return i;
            return -1;
        }

        /// <summary>
        /// Produces one schema row per column. Size, precision and scale are always 0, and every
        /// column is reported as nullable and not unique.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            // prepare the table definition
            DataTable schemaTable = new DataTable();
            schemaTable.Columns.Add(new DataColumn("ColumnName"));
            schemaTable.Columns.Add(new DataColumn("DataType", typeof(Type)));
            schemaTable.Columns.Add(new DataColumn("ColumnSize", typeof(Int32)));
            schemaTable.Columns.Add(new DataColumn("NumericPrecision", typeof(Int32)));
            schemaTable.Columns.Add(new DataColumn("NumericScale", typeof(Int32)));
            schemaTable.Columns.Add(new DataColumn("AllowDBNull", typeof(bool)));
            schemaTable.Columns.Add(new DataColumn("IsUnique", typeof(bool)));
            foreach (DataColumn column in this.columnHeader)
                schemaTable.Rows.Add(new object[] { column.ColumnName, column.DataType, 0, 0, 0, true, false });
            return schemaTable;
        }

        /// <summary>
        /// TryParse leaves val at 0 when the text does not parse, and that 0 is returned.
        /// </summary>
        public override Double GetDouble(int ordinal)
        {
            Double val;
            Double.TryParse(this.rowData[ordinal], NumberStyles.Number | NumberStyles.AllowExponent, this.format, out val);
            return val;
        }

        /// <summary>
        /// Text that does not parse yields DateTime.MinValue, since TryParse leaves val at its
        /// default.
        /// </summary>
        public override DateTime GetDateTime(int ordinal)
        {
            DateTime val;
            if (this.isDateFormat)
                DateTime.TryParseExact(this.rowData[ordinal], this.dateFormat, this.format, DateTimeStyles.None, out val);
            else
                DateTime.TryParse(this.rowData[ordinal], this.format, DateTimeStyles.AssumeLocal, out val);
            return val;
        }

        public override String GetString(int ordinal)
        {
            return this.rowData[ordinal];
        }

        /// <summary>
        /// Empty fields become DBNull. Otherwise the third letter of the type name selects the
        /// getter: 't' for DateTime, 'o' for Boolean, 'u' for Double, and anything else, such as
        /// the 'r' of String, returns the raw text.
        /// </summary>
        public override object GetValue(int ordinal)
        {
            if (this.rowData[ordinal] == String.Empty)
                return DBNull.Value;
            int selector = this.columnHeader[ordinal].DataType.Name[2];
            switch (selector)
            {
                case 't': return this.GetDateTime(ordinal); // DateTime
                case 'o': return this.GetBoolean(ordinal); // Boolean
                case 'u': return this.GetDouble(ordinal); // Double
            }
            return this.rowData[ordinal];
        }

        /// <summary>
        /// True while any character remains in the stream, including blank lines that Read would
        /// skip.
        /// </summary>
        public override Boolean HasRows
        {
            get
            {
                return this.file.Peek() >= 0;
            }
        }

        public override Boolean IsClosed
        {
            get { return this.file == null; }
        }

        /// <summary>
        /// Unlike GetValue, this also treats a null entry as null.
        /// </summary>
        public override bool IsDBNull(int ordinal)
        {
            return String.IsNullOrEmpty(this.rowData[ordinal]);
        }

        public override Object this[String name]
        {
            get { return this.GetValue(this.GetOrdinal(name)); }
        }

        public override Object this[Int32 ordinal]
        {
            get { return this.GetValue(ordinal); }
        }

        #endregion DbDataReader

        /// <summary>
        /// A StreamReader for files or a StringReader for in-memory data; null once closed.
        /// </summary>
        private TextReader file;
        private List<System.Data.DataColumn> columnHeader;
		private Char columnSeparator;
        private Char columnQualifier;
        private Char columnQualifierEnd;
		private CultureInfo format;
        private Boolean isDateFormat;
		private String dateFormat;
		/// <summary>
		/// 1 when the first line is a header row to skip, 0 when it is data.
		/// </summary>
		private Int32 startData;
		/// <summary>
		/// Reused for every row, so each Read overwrites the previous row's values.
		/// </summary>
		private String[] rowData;
		/// <summary>
		/// True by default. The in-memory constructor sets it false, and the Headers parameter sets
		/// it in InitDataReader.
		/// </summary>
		private Boolean exactColumnCount = true;
    }
}
