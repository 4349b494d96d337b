/*
 * Describes one data source of an external space: its type, connection string, definition and
 * optional data text. Data is read through a database layer that is created on first use. Changing
 * the type, connection or definition drops that layer, so the next GetData builds a new one
 * through ExternalAbstractDBLayer.CreateDbLayer. Update reads the schema only and creates or
 * retypes fields in the parent space. ApplyMacro replaces <<name>> tokens with macro values found
 * through Parent.Parent.Macros, and RefactorMacro and CollectDynamicMacros scan for the same token
 * form. The connection is always saved encrypted, while loading accepts plain, deflated or
 * encrypted forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using CyraVex.DataEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    public class ExternalSource : ExternalElement, IDisposable
    {
        /// <summary>
        /// Saved to XML as the integer value, so existing numbers must not change. OracleDatabase
        /// is 18, outside the run 1 to 8.
        /// </summary>
        public enum SourceType
        {
            Path = 1,
            DataBase = 2,
            ODBC = 3,
            Excel = 4,
            Internal = 5,
            OLEDB = 6,
            WebService = 7,
            SAP = 8,
            OracleDatabase = 18
        }

        internal const string XML_EXT_SOURCE = "Source";
        private const string XML_EXT_SOURCE_TYPE = "Type";
        private const string XML_EXT_SOURCE_CONNECTION = "Connection";
        private const string XML_EXT_CRYPTED_SOURCE_CONNECTION = "CryptedSrc";
        private const string XML_EXT_DEFLATED_SOURCE_CONNECTION = "DeflatedSrc";
        private const string XML_EXT_SOURCE_DEFINITION = "Definition";
        private const string XML_EXT_SOURCE_DATA = "Data";
        /// <summary>
        /// CryptString passes the bytes of XML_LONG_KEY as the algorithm key and the bytes of this
        /// string as the IV, because CreateEncryptor and CreateDecryptor take the key first.
        /// Changing either string makes connections saved earlier unreadable.
        /// </summary>
        private const string XML_SHORT_KEY = "IV_PLACEHOLDER16";
        private const string XML_LONG_KEY = "KEY_PLACEHOLDER_0123456789ABCDEF";

        SourceType type;
        string sourceConnection;
        string sourceDefinition;
        string data;
        ExternalSpace parent;
        ExternalAbstractDBLayer dbLayer;
        string sourceError;
        /// <summary>
        /// Cache for ToString. Only Update resets it; the property setters do not.
        /// </summary>
        string connectioDescription;

        public SourceType Type
        {
            get
            {
                return type;
            }
            set
            {
                // The layer is dropped only on a real change, so assigning the same value keeps an
                // open layer. The setters for SourceConnection and SourceDefinition follow the
                // same rule.
                if (type != value)
                {
                    dbLayer = null;
                    type = value;
                }
            }
        }

        public string SourceConnection
        {
            get
            {
                return sourceConnection;
            }
            set
            {
                if (sourceConnection != value)
                {
                    dbLayer = null;
                    sourceConnection = value;
                }
            }
        }

        public string SourceDefinition
        {
            get
            {
                return sourceDefinition;
            }
            set
            {
                if (sourceDefinition != value)
                {
                    dbLayer = null;
                    sourceDefinition = value;
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, changing Data keeps the current database layer.
        /// </summary>
        public string Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }                

        public ExternalSpace Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value; 
            }
        }

        public string SourceError
        {
            get
            {
                return sourceError;
            }
            set
            {
                sourceError = value;
            }
        }



        public ExternalSource()
        {
        }        

        public ExternalSource(XmlReader xml): this()
        {
            ReadFromXml(xml);
        }

        /// <summary>
        /// Only drops the reference to the layer and does not call Close on it.
        /// </summary>
        public void Dispose()
        {
            dbLayer = null;
        }

        /// <summary>
        /// Encrypting takes UTF-8 bytes, encrypts them with the platform's default symmetric
        /// algorithm and returns Base64. Decrypting reverses these steps. Null input gives an empty
        /// string in both directions.
        /// </summary>
        internal static string CryptString(bool ifEncrypt, string inputText)
        {
            if (inputText == null)
            {
                return string.Empty;
            }
            byte[] inputByteArray = ifEncrypt ? Encoding.UTF8.GetBytes(inputText) : Convert.FromBase64String(inputText);
            MemoryStream ms = new MemoryStream();

            SymmetricAlgorithm desCSP = SymmetricAlgorithm.Create();
            byte[] key = Encoding.ASCII.GetBytes(XML_SHORT_KEY);
            byte[] IV = Encoding.ASCII.GetBytes(XML_LONG_KEY);

            ICryptoTransform transform = ifEncrypt ? desCSP.CreateEncryptor(IV, key) : desCSP.CreateDecryptor(IV, key);
            CryptoStream transformStream = new CryptoStream(ms, transform, CryptoStreamMode.Write);
            transformStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Closing the CryptoStream flushes the final padded block, which is why the bytes are
            // taken only afterwards. ToArray still works on the closed MemoryStream.
            transformStream.Close();

            if (ifEncrypt)
            {
                return Convert.ToBase64String(ms.ToArray());
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }


        /// <summary>
        /// The connection is always written encrypted under CryptedSrc, never as Connection or
        /// DeflatedSrc. A definition is written even when it is empty, while Data appears only when
        /// non-empty.
        /// </summary>
        public void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_EXT_SOURCE);
            xml.WriteAttributeString(XML_EXT_SOURCE_TYPE, ((int)type).ToString());
            if (!string.IsNullOrEmpty(    sourceConnection))
            {
                xml.WriteAttributeString(XML_EXT_CRYPTED_SOURCE_CONNECTION, CryptString(true, sourceConnection));
            }
            if (sourceDefinition != null)
            {
                xml.WriteAttributeString(XML_EXT_SOURCE_DEFINITION, sourceDefinition);
            }
            if (!string.IsNullOrEmpty(data))
            {
                xml.WriteStartElement(XML_EXT_SOURCE_DATA);
                xml.WriteString(data);
                xml.WriteFullEndElement();
            }
            xml.WriteFullEndElement();            
        }

        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_EXT_SOURCE)
            {
                xml.ReadToFollowing(XML_EXT_SOURCE);
            }
            if (xml.Name == XML_EXT_SOURCE)
            {
                // int.Parse throws when the Type attribute is missing or not a number.
                type = (SourceType)int.Parse(xml.GetAttribute(XML_EXT_SOURCE_TYPE));
                // The plain Connection attribute is used first, then DeflatedSrc, then CryptedSrc
                // through Decrypt. If none is present, Decrypt receives null and the connection
                // becomes an empty string.
                sourceConnection = xml.GetAttribute(XML_EXT_SOURCE_CONNECTION);
                if (sourceConnection == null)
                {
                    sourceConnection = xml.GetAttribute(XML_EXT_DEFLATED_SOURCE_CONNECTION);
                    if (sourceConnection != null)
                    {
                        sourceConnection = DeflateDecrypt(sourceConnection);
                    }
                    else
                    {
                        sourceConnection = Decrypt(xml.GetAttribute(XML_EXT_CRYPTED_SOURCE_CONNECTION));
                    }
                }
                sourceDefinition = xml.GetAttribute(XML_EXT_SOURCE_DEFINITION);
                // Takes the text of a Data child element and stops at the first node that is not
                // an element and is named Source, which is the closing Source tag.
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == XML_EXT_SOURCE_DATA)
                        {
                            data = xml.ReadString();
                        }
                    }
                    else if (xml.Name == XML_EXT_SOURCE)
                    {
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Heuristic used by Decrypt to accept the result of a decompression: at least 5
        /// characters, each with a code between 32 and 16000. Tabs and newlines therefore cause
        /// rejection, and "abcd" is rejected for its length.
        /// </summary>
        private bool DeflateIsCorrect(string text)
        {
            if (text.Length < 5)
                return false;
            foreach (var c in text)
            {
                if (c < 32 || c > 16000)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Decodes Base64, inflates raw deflate data and decodes the result as UTF-8. A single Read
        /// into a 2048-byte buffer returns at most 2047 bytes of text.
        /// </summary>
        private string DeflateDecrypt(string inputText)
        {
            if (string.IsNullOrEmpty(inputText))
                return inputText;
            Stream inStream = new MemoryStream(Convert.FromBase64String(inputText));
            System.IO.Compression.DeflateStream dStream = new System.IO.Compression.DeflateStream(inStream, System.IO.Compression.CompressionMode.Decompress);
            byte[] buffer = new byte[2048];
            int length = dStream.Read(buffer, 0, buffer.Length - 1);
            return Encoding.UTF8.GetString(buffer, 0, length);
        }

        /// <summary>
        /// Tries decompression first. When decompression throws or its result fails
        /// DeflateIsCorrect, the input is decrypted with CryptString instead. Exceptions from
        /// CryptString are passed on to the caller.
        /// </summary>
        private string Decrypt(string inputText)
        {
            if (string.IsNullOrEmpty(inputText))
                return CryptString(false, inputText);
            try
            {
                string reslt = this.DeflateDecrypt(inputText);
                if (this.DeflateIsCorrect(reslt))
                    return reslt;
            }
            catch
            {
            }
            return CryptString(false, inputText);
        }

        /// <summary>
        /// Returns the larger of Id and the given value, so calling it over all elements gives the
        /// highest id in use.
        /// </summary>
        internal int GetSequencer(int sequencer)
        {
            if (Id > sequencer)
            {
                return Id;
            }
            return sequencer;
        }

        /// <summary>
        /// Gives an element without an id the next number. For example, sequencer 5 sets Id to 6
        /// and returns 6, and the caller carries that value on to the next element. Elements that
        /// already have an id return the input unchanged.
        /// </summary>
        internal int SetSequencer(int sequencer)
        {
            if (Id == 0)
            {
                return Id = ++sequencer;
            }            
            return sequencer;            
        }


        // data access layer
        public DbDataReader GetData(CommandBehavior state)
        {
            sourceError = null;
            // When CreateDbLayer returns null, GetData returns null and the next call tries to
            // create a layer again.
            if (dbLayer == null)
            {
                dbLayer = ExternalAbstractDBLayer.CreateDbLayer(this);
            }
            if (dbLayer != null)
            {
                return dbLayer.GetData(state);
            }
            return null;
        }

        public void Close()
        {
            // A layer whose Close returns false is kept and reused by the next GetData.
            if (dbLayer != null && dbLayer.Close())
            {
                dbLayer = null;
            }
        }

        /// <summary>
        /// Returns true only when the source already had fields and the schema brought a new
        /// column. Filling an empty field list for the first time returns false. Fields are
        /// invalidated first, and each column found sets IsValidSource on its field, so fields that
        /// no longer match any column are left as Invalidate set them.
        /// </summary>
        public bool Update()
        {
            bool result = false;
            connectioDescription = null;
            ExternalFieldCollection targetFields = Parent.Fields;            
            bool isFields = targetFields != null && targetFields.Count > 0;
            targetFields.Invalidate();
            DbDataReader reader = GetData(CommandBehavior.SchemaOnly);
            if (reader != null)
            {
                ExternalDataSpace eds = Parent.Parent;                                
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string fieldName = reader.GetName(i);
                    // An unnamed column is named after its position, so an unnamed column at index
                    // 2 becomes "2".
                    if (string.IsNullOrEmpty(fieldName))
                    {
                        fieldName = i.ToString();
                    }                    
                    // An exact name match wins first. Otherwise a case-insensitive match is used,
                    // so a column whose name changed only in case keeps its field.
                    ExternalField targetField = targetFields.FindByColumnName(fieldName);
                    if (targetField == null)
                    {
                        targetField = targetFields.FindByColumnNameIgnoreCase(fieldName);
                    }
                    if (targetField == null)
                    {
                        targetField = new ExternalField();
                        if (eds != null)
                        {
                            // New field ids come from the sequencer shared by the whole data
                            // space, which is incremented before use.
                            targetField.Id = ++eds.Sequencer;
                        }
                        targetField.ColumnName = fieldName;
                        Parent.Add(targetField);
                        result = isFields;
                    }
                    targetField.IsValidSource = true;
                    System.Type fieldType = reader.GetFieldType(i);
                    // Matches on the short type name. Boolean becomes Number and is marked through
                    // ContractFlag with true and 4. Other value types become Number and reference
                    // types such as byte[] become String, both passing false and 4.
                    switch (fieldType.Name)
                    {
                        case "DateTime":
                        case "DateTimeOffset":
                            targetField.Type = ColumnBase.ExternalTypeEnum.Date;
                            break;
                        case "Guid":
                        case "String":
                            targetField.Type = ColumnBase.ExternalTypeEnum.String;
                            break;
                        case "Boolean":
                            targetField.Type = ColumnBase.ExternalTypeEnum.Number;
                            targetField.ContractFlag = ExternalContractFlag.SetFlag(targetField.ContractFlag, true, 4);
                            break;
                        default:                            
                            targetField.Type = fieldType.IsValueType ? ColumnBase.ExternalTypeEnum.Number : ColumnBase.ExternalTypeEnum.String;
                            targetField.ContractFlag = ExternalContractFlag.SetFlag(targetField.ContractFlag, false, 4);
                            break;
                    }
                }
                Close();
                reader.Dispose();
            }
            return result;
        }

        public string[] GetParams(int count)
        {            
            // Expands macros in the definition and splits it at tabs. A shorter result is padded
            // with nulls up to count; a longer one is returned as it is. For example, "a\tb" with
            // count 3 gives {"a", "b", null}, and a null definition gives count nulls.
            string[] result = sourceDefinition == null ? new string[0] : ApplyMacro(sourceDefinition).Split(new char[] {'\t'});
            if (result.Length < count)
            {
                string[] newResult = new string[count];
                Array.Copy(result, newResult, result.Length);
                return newResult;
            }
            return result;            
        }

        //
        //Collects the dynamic macros (with a reference column) used in a definition
        //
        internal static void CollectDynamicMacros(string definition, List<ExternalMacro> list, ExternalMacroCollection macroCollection)
        {
            if (string.IsNullOrEmpty(definition))
            {
                return;
            }
            int tokenStart = 0;
            int tokenEnd = 0;
            int comment = 0;
            char prevChar = '\0';
            while (tokenStart < definition.Length)
            {
                char curChar = definition[tokenStart++];
                if (comment > 0)
                {
                    if (comment == 1 && curChar == '/' && prevChar == '*')
                    {
                        comment = 0;
                    }
                }
                else
                {
                    if (curChar == '*' && prevChar == '/')
                    {
                        comment = 1;
                    }
                    if (curChar == '<' && prevChar == '<')
                    {
                        tokenEnd = tokenStart;
                    }
                    if (tokenEnd > 0 && curChar == '>' && prevChar == '>')
                    {
                        string fmName = definition.Substring(tokenEnd, tokenStart - tokenEnd - 2);
                        ExternalMacro macro = macroCollection.FindMacro(fmName);
                        // Only macros with a reference column are collected. A macro is added once
                        // for each time it is used, so the list can hold duplicates.
                        if (macro != null && macro.ReferenceColumn > 0)
                        {
                            list.Add(macro);
                        }
                        tokenEnd = 0;
                    }
                }
                prevChar = curChar; 
            }
        }

        internal void GetDynamicMacros(List<ExternalMacro> list, ExternalMacroCollection macroCollection)
        {
            CollectDynamicMacros(SourceConnection, list, macroCollection);
            CollectDynamicMacros(SourceDefinition, list, macroCollection);
            // The Data text is searched only for WebService sources, which matches RefactorMacro.
            if (type == SourceType.WebService)
            {
                CollectDynamicMacros(Data, list, macroCollection);
            }
        }

        //
        //Renames macros used in the source
        //
        public bool RefactorMacro(string newMacroName, string oldMacroName)
        {
            // Returns whether the old token appears anywhere. A null or empty new name only
            // reports this and changes nothing. SourceConnection must not be null, because IndexOf
            // is called on it directly.
            oldMacroName = "<<" + oldMacroName + ">>";
            bool result = SourceConnection.IndexOf(oldMacroName, System.StringComparison.Ordinal) >= 0;
            if (result && !string.IsNullOrEmpty(newMacroName))
            {
                // Changes made through the setters also drop the database layer, since the text
                // differs.
                SourceConnection = SourceConnection.Replace(oldMacroName, "<<" + newMacroName + ">>");
            }            
            if (SourceDefinition != null && SourceDefinition.IndexOf(oldMacroName, System.StringComparison.Ordinal) >= 0)
            {
                result = true;
                if (!string.IsNullOrEmpty(newMacroName))
                {
                    SourceDefinition = SourceDefinition.Replace(oldMacroName, "<<" + newMacroName + ">>");
                }
            }
            if (type == SourceType.WebService && Data != null && Data.IndexOf(oldMacroName, System.StringComparison.Ordinal) >= 0)
            {
                result = true;
                if (!string.IsNullOrEmpty(newMacroName))
                {
                    Data = Data.Replace(oldMacroName, "<<" + newMacroName + ">>");
                }
            }
            return result;
        }

        //
        //Automatic insert of STRING macros
        //
        public string ApplyMacro(string command)
        {
            if (string.IsNullOrEmpty(command))
            {
                return string.Empty;
            }
            // The StringBuilder is created only when a closed token exists, so text without macros
            // is returned as the same string.
            System.Text.StringBuilder sb = null;
            int tokenStart;
            int tokenEnd = 0;
            // Searching runs on the original command while replacements go into sb, and sb.Replace
            // substitutes every copy of a token the first time that token is seen. Unknown names
            // stay as written. An unclosed "<<" ends the scan.
            while((tokenStart = command.IndexOf("<<", tokenEnd, System.StringComparison.Ordinal)) >= 0)
            {
                tokenEnd = command.IndexOf(">>", tokenStart, System.StringComparison.Ordinal);                
                if (tokenEnd < 0)
                {
                    break;
                }
                if (sb == null)
                {
                    sb = new System.Text.StringBuilder(command);
                }
                string fmName = command.Substring(tokenStart + 2, tokenEnd - tokenStart - 2);             
                ExternalMacro foundMacro = Parent.Parent.Macros.FindMacro(fmName);
                if (foundMacro != null)
                {
                    // When a database layer exists, it formats the value through TokenizeValues.
                    // Otherwise the macro's Value is inserted as it is. This requires Parent and
                    // Parent.Parent to be set.
                    sb.Replace("<<" + fmName + ">>", dbLayer != null ? dbLayer.TokenizeValues(foundMacro) : foundMacro.Value);
                }
            }
            return sb != null ? sb.ToString() : command;
        }

        //
        // using for making self description for object
        //
        private string GetAttribValue(string toSearch, string attribName, bool caseSensitive)
        {
            // Returns the text after the first occurrence of attribName, up to the next ';' or ')'
            // or the end of the string. For example, "server=db1;database=x" with "server=" gives
            // "db1". A missing attribute gives an empty string.
            int attribStart = toSearch.IndexOf(attribName, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (attribStart >= 0)
            {
                attribStart += attribName.Length;
                int attribEnd = toSearch.IndexOf(';', attribStart);
                if (attribEnd < 0)
                {
                    attribEnd = toSearch.Length;
                }
                int attribEndParenth = toSearch.IndexOf(')', attribStart);
                if (attribEndParenth < 0)
                {
                    attribEndParenth = toSearch.Length;
                }
                int attribEndAny = attribEnd < attribEndParenth ? attribEnd : attribEndParenth;
                return toSearch.Substring(attribStart, attribEndAny - attribStart);
            }
            return string.Empty;
        }


        private string CreateSourceDescription()
        {            
            // Builds a " (...)" suffix for ToString. An empty connection, or the Internal and
            // OracleDatabase types, give an empty string.
            if (!string.IsNullOrEmpty(SourceConnection))
            {
                switch (Type)
                {
                    case SourceType.DataBase:
                        {
                            // These keys are case-sensitive, so "Server=" is not matched here,
                            // while the OLEDB branch below ignores case.
                            string dbServer = GetAttribValue(SourceConnection, "server=", true);
                            string dbDB = GetAttribValue(SourceConnection, "database=", true);    
                            //for oracle                            
                            if (string.IsNullOrEmpty(dbServer))
                            {
                                dbServer = GetAttribValue(SourceConnection, "HOST=", true);
                            }
                            // for oracle
                            if (string.IsNullOrEmpty(dbDB))
                            {
                                dbDB = GetAttribValue(SourceConnection, "SERVICE_NAME=", true);                            
                            }
                            return " (" + dbServer + ", " + dbDB + ")";
                        }
                    case SourceType.Path:
                    case SourceType.Excel:
                        {
                            return " (" + SourceConnection + ")";
                        }
                    case SourceType.ODBC:
                        {
                            return " (" + GetAttribValue(SourceConnection, "DSN=", true) + ")";
                        }
                    case SourceType.OLEDB:
                        {
                            string typeCode = GetAttribValue(SourceConnection, "Assembly=", false);
                            string dbServer = GetAttribValue(SourceConnection, "Data Source=", false);
                            // for oracle
                            if (string.IsNullOrEmpty(dbServer))
                            {
                                dbServer = GetAttribValue(SourceConnection, "HOST=", false);
                            }
                            if (string.IsNullOrEmpty(dbServer))
                            {
                                dbServer = GetAttribValue(SourceConnection, "DSN=", false);
                            }
                            string dbDB = GetAttribValue(SourceConnection, "DB=", false);
                            return " (" + (string.IsNullOrEmpty(typeCode) ? string.Empty : typeCode + " :: ") + dbServer + (string.IsNullOrEmpty(dbDB) ? string.Empty : ", " + dbDB) + ")";                            
                        }
                    case SourceType.SAP:
                        {                          

                            // Finds the first four ';' characters, searching from index 1. For
                            // "A;B;C;D;E", the separators are at 1, 3, 5 and 7, giving server "A"
                            // and database "D". Once a search fails, later slots stay 0 and the
                            // matching parts come out empty.
                            int attrib = 0;
                            int[] delims = new int[4];
                            for (int i = 0; i < delims.Length; i++)
                            {
                                if (attrib >= 0)
                                {
                                    delims[i] = attrib = SourceConnection.IndexOf(';', attrib + 1);
                                }
                            }                            
                            string dbServer = delims[0] > 0 ? SourceConnection.Substring(0, delims[0]) : string.Empty;
                            string dbDb = delims[3] > 0 ? SourceConnection.Substring(delims[2] + 1, delims[3] - delims[2] - 1) : string.Empty;        
                            return " (" + dbServer + ", " + dbDb  + ")";
                        }
                    case SourceType.WebService:
                        {
                            // Uses the connection's first line. A connection without a line break,
                            // or one that starts with '\n', gives " ()".
                            int lineEnd = SourceConnection.IndexOf('\n');
                            string firstLine = lineEnd > 0 ? SourceConnection.Substring(0, lineEnd) : string.Empty;
                            return " (" + firstLine + ")";
                        }
                }
            }
            return string.Empty;
        }

        public override string ToString()
        {
            // Built on the first call and then reused. Only Update clears it, so edits made
            // through the setters do not show until then.
            if (connectioDescription == null)
            {
                connectioDescription = CreateSourceDescription();
            }
            return connectioDescription;
        }

    }

}
