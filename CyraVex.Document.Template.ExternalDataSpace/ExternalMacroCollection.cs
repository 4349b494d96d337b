/*
 * Keeps the macros of an external data space as a list, saves and loads them as one "Macros" XML
 * block, and turns a macro's value into text for substitution into queries. Collect scans a query
 * for <<name>> tokens and adds an empty macro for each name not yet present. MacroValue evaluates
 * a macro against a data space only once, then caches the text by name. Later calls return the
 * cached text until ResetValues clears both the cache and every macro's evaluated value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.DataEngine;
using System.Text;
using System.Globalization;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public class ExternalMacroCollection : List<ExternalMacro>
    {        
        private ExternalDataSpace externalDataSpace;
        /// <summary>
        /// Text cache filled by MacroValue and keyed by macro name. A null result (unknown macro,
        /// failed evaluation, unsupported or empty value) is cached as well, so that name is not
        /// evaluated again until ResetValues.
        /// </summary>
        private Dictionary<string, string> cachedValues = new Dictionary<string, string>();

        internal const string XML_EXT_MACROS = "Macros";

        internal ExternalMacroCollection(ExternalDataSpace ds)
        {
            externalDataSpace = ds;
        }

        public ExternalDataSpace Parent
        {
            get
            {
                return externalDataSpace;
            }
        }

        /// <summary>
        /// An empty collection writes no element at all, which is why ReadFromXml has to search for
        /// the Macros element rather than expect it.
        /// </summary>
        public void WriteToXml(XmlWriter xml)
        {
            if (Count > 0)
            {
                xml.WriteStartElement(XML_EXT_MACROS);
                foreach (ExternalMacro macro in this)
                {
                    macro.WriteToXml(xml);
                }
                xml.WriteFullEndElement();
            }
        }


        public void ReadFromXml(XmlReader xml)
        {
            // Clearing first makes a read replace the current macros instead of appending to them.
            if (Count > 0)
            {
                Clear();
            }
            // ReadToFollowing moves forward to the next Macros element. If there is none, the
            // reader ends up past the content, the check below fails and the collection stays
            // empty.
            if (xml.Name != XML_EXT_MACROS)
            {
                xml.ReadToFollowing(XML_EXT_MACROS);
            }
            if (xml.Name == XML_EXT_MACROS)
            {
                // Reading stops at the closing Macros tag. End tags of other elements are passed
                // over, and each Macro node is handed to ExternalMacro's constructor, which reads
                // from the reader's current position.
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.EndElement)
                    {
                        if (xml.Name == XML_EXT_MACROS)
                        {
                            break;
                        }
                    }
                    else if (xml.Name == "Macro")
                    {
                        Add(new ExternalMacro(xml));
                    }
                }
            }
        }



        /// <summary>
        /// Linear, case-sensitive, ordinal-equality search that returns the first match, or null
        /// when no macro has that name.
        /// </summary>
        public ExternalMacro FindMacro(string macroName)
        {
            foreach (ExternalMacro macro in this)
            {
                if (macro.Name == macroName)
                {
                    return macro;
                }
            }
            return null;
        }        

        //Adds ALL parameters in a <<...>> form
        public void Collect(string query)
        {
            // Trace for "a <<X>> b": "<<" is found at 2, tokenStart moves to 3 (the second '<'),
            // ">>" is found at 5, and the name is Substring(4, 5-3-1) = "X". The next search
            // starts at the previous ">>".
            int tokenStart = 0;
            int tokenEnd = 0;
            // The tokenEnd >= 0 test ends the loop after an unclosed "<<". Without it, IndexOf
            // would be called with a start index of -1 and throw.
            while (tokenEnd >= 0 && (tokenStart = query.IndexOf("<<", tokenEnd, StringComparison.Ordinal)) >= 0)
            {
                tokenStart++;
                tokenEnd = query.IndexOf(">>", tokenStart, System.StringComparison.Ordinal);
                if (tokenEnd > 0)
                {
                    string fmName = query.Substring(tokenStart + 1, tokenEnd - tokenStart - 1);                    
                    // Only names that are not yet known are added. Existing macros keep their
                    // settings, and the new macro has nothing set but its Name.
                    if (FindMacro(fmName) == null)
                    {
                        ExternalMacro macro = new ExternalMacro();
                        macro.Name = fmName;
                        Add(macro);
                    }
                }
            }
        }

        /// <summary>
        /// The value is read only when Evaluate returns null. Strings and enumerables become text,
        /// and every other outcome leaves the result null.
        /// </summary>
        internal string MacroValue(DataSpace dataSpace, string macroName)
        {
            string result;
            if (!cachedValues.TryGetValue(macroName, out result))
            {
                ExternalMacro foundMacro = FindMacro(macroName);
                if (foundMacro != null)
                {
                    if (foundMacro.Evaluate(dataSpace) == null)
                    {
                        if (foundMacro.EvaluatedValue is string)
                        {
                            result = foundMacro.EvaluatedValue.ToString();
                            // A string of two or more characters that starts with a single or
                            // double quote loses its first and last character, so "'abc'" becomes
                            // "abc".
                            if (result.Length > 1 && (result[0] == '\'' || result[0] == '\"'))
                            {
                                result = result.Substring(1, result.Length - 2);
                            }
                        }
                        else if (foundMacro.EvaluatedValue is System.Collections.IEnumerable)
                        {                            
                            // Strings are IEnumerable too, but the branch above catches them
                            // first, so only collections reach this point. Items are joined with
                            // commas, so a list of 1 and 2.5 gives "1,2.5".
                            int valueCount = 0;
                            StringBuilder resBuild = new StringBuilder();
                            foreach (object value in (System.Collections.IEnumerable)foundMacro.EvaluatedValue)
                            {
                                if (valueCount++ > 0)
                                {
                                    resBuild.Append(',');
                                }
                                if (value is string)
                                {
                                    resBuild.Append(value);
                                }
                                else if (value is DateTime)
                                {
                                    DateTime dtValue = (DateTime)value;
                                    // A value whose time of day is exactly midnight prints as a
                                    // date only. Any other value prints with the time down to
                                    // milliseconds.
                                    resBuild.Append(dtValue.ToString(dtValue.TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.fff"));
                                }
                                else
                                {                                    
                                    // The invariant culture keeps '.' as the decimal separator, so
                                    // decimals cannot be confused with the comma that separates
                                    // items.
                                    resBuild.Append(Convert.ToDouble(value).ToString(NumberFormatInfo.InvariantInfo));
                                }                                
                            }
                            // An empty collection leaves the result null, not an empty string.
                            if (valueCount > 0)
                            {
                                result = resBuild.ToString();
                            }
                        }
                    }
                }

                // Add cannot meet a duplicate key here, because this line runs only after
                // TryGetValue has missed.
                cachedValues.Add(macroName, result);
            }
            return result;
        }

        /// <summary>
        /// Macros with ReferenceColumn &lt;= 0 are evaluated again at once with a null data space.
        /// Macros that have a reference column stay empty until they are next evaluated.
        /// </summary>
        public void ResetValues()
        {
            cachedValues.Clear();
            foreach (ExternalMacro macro in this)
            {
                macro.EvaluatedValue = null;
                if (macro.ReferenceColumn <= 0)
                {
                    macro.Evaluate(null);
                }
            }
        }
    }
}
