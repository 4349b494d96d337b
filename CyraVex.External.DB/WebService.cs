/*
 * Fetches data from a web service, a local file or the inline request text, and turns the XML or
 * JSON reply into a DataTable whose columns come from a comma-separated definition. GetData calls
 * GetServiceResponse, which caches replies in the parent data space by hash, then
 * AnalyseDefinition builds the columns and fieldOrder. Validate pulls the reserved scheme columns
 * out, and then ReadJSONArea or ReadXMLArea fills the rows. The table, field map, special-column
 * indices and element counter are shared instance state rebuilt on each call. dataFormat, set by
 * GetServiceResponse, later decides how TokenizeValue escapes values, and ReadSchema separately
 * samples a reply to list its elements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.External.DB
{

	/// <summary>
	/// Provides access to Web Services.
	/// </summary>
	public class WebService : ExternalAbstractDBLayer
	{
		/// <summary>
		/// Field name for text inside an element that already became a row through its attributes;
		/// it is looked up as "Row.xmlValue" and then "xmlValue".
		/// </summary>
		const string XML_DEFAULT_VALUE_NAME = "xmlValue";
		/// <summary>
		/// Size of the per-depth name array in ReadXMLSchema, so element depths there must stay
		/// below 48.
		/// </summary>
		const int DOCUMENT_DEPTH = 48;

		/// <summary>
		/// Chosen by CheckFormat from the request text; it decides quoting and escaping in
		/// TokenizeValue and defaults to Text until GetServiceResponse runs.
		/// </summary>
		enum DataFormat { Text, Json, Xml }

		/// <summary>
		/// An XML element still open during parsing: Id comes from sequence, Name is the element
		/// name, and Data is indexed like the table's columns.
		/// </summary>
		class XmlRow
		{
			internal int Id;
			internal string Name;
			internal object[] Data;
		}

		/// <summary>
		/// Parsed area specification: Area starts the scan, Element names the elements that become
		/// rows, and Skip holds element names to step over.
		/// </summary>
		class ParseRegion
		{
			internal string Area;
			internal string Element;
			internal HashSet<string> Skip;
		}

		/// <summary>
		/// Maps column names from the definition to column indices; Validate removes the reserved
		/// scheme names so they never match data fields.
		/// </summary>
		Dictionary<string, int> fieldOrder;
		DataTable dataTable;

		/// <summary>
		/// Counts XML start elements in document order and becomes each XmlRow's Id.
		/// </summary>
		int sequence = 0;
		/// <summary>
		/// Column indices for the reserved schemeId, schemeName, schemePath, schemeLevel,
		/// schemeParentId and schemeValue columns; -1 means the column is absent.
		/// </summary>
		int currentIdIndex = -1;
		int currentNameIndex = -1;
		int currentPathIndex = -1;
		int currentLevelIndex = -1;
		int currentParentIdIndex = -1;
		int currentValueIndex = -1;
		DataFormat dataFormat;

		/// <summary>
		/// Parses "Area:Element~skip1~skip2", so "Orders:Order~Notes" scans from Orders, makes a
		/// row per Order and skips Notes; it returns null for null or empty input.
		/// </summary>
		ParseRegion GetArea(string definition)
		{
			if (string.IsNullOrEmpty(definition))
				return null;

			ParseRegion area = new ParseRegion();
			string[] options = definition.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
			if (options.Length > 0)
			{
				int sep = options[0].IndexOf(':');
				if (sep >= 0)
				{
					area.Area = options[0].Substring(0, sep).Trim();
					area.Element = options[0].Substring(sep + 1).Trim();
				}
				else
					area.Area = options[0].Trim();
			}

			// With no ":Element" part, the area element itself is the row element.
			if (string.IsNullOrEmpty(area.Element))
				area.Element = area.Area;
			if (options.Length > 1)
			{
				area.Skip = new HashSet<string>();
				for (int i = 1; i < options.Length; i++)
				{
					string skip = options[i].Trim();
					// A repeated skip name is stored once.
					if (!area.Skip.Contains(skip))
						area.Skip.Add(skip);
				}
			}
			return area;
		}

		/// <summary>
		/// Must run after AnalyseDefinition and before parsing, because it resets the counter and
		/// reads the reserved indices from the fresh fieldOrder.
		/// </summary>
		void Validate()
		{
			sequence = 0;
			currentIdIndex = -1;
			currentNameIndex = -1;
			currentPathIndex = -1;
			currentLevelIndex = -1;
			currentParentIdIndex = -1;
			currentValueIndex = -1;

			if (fieldOrder.ContainsKey("schemeId"))
			{
				currentIdIndex = fieldOrder["schemeId"];
				fieldOrder.Remove("schemeId");
			}
			if (fieldOrder.ContainsKey("schemeName"))
			{
				currentNameIndex = fieldOrder["schemeName"];
				fieldOrder.Remove("schemeName");
			}
			if (fieldOrder.ContainsKey("schemePath"))
			{
				currentPathIndex = fieldOrder["schemePath"];
				fieldOrder.Remove("schemePath");
			}
			if (fieldOrder.ContainsKey("schemeLevel"))
			{
				currentLevelIndex = fieldOrder["schemeLevel"];
				fieldOrder.Remove("schemeLevel");
			}
			if (fieldOrder.ContainsKey("schemeParentId"))
			{
				currentParentIdIndex = fieldOrder["schemeParentId"];
				fieldOrder.Remove("schemeParentId");
			}
			if (fieldOrder.ContainsKey("schemeValue"))
			{
				currentValueIndex = fieldOrder["schemeValue"];
				fieldOrder.Remove("schemeValue");
			}
		}

		/// <summary>
		/// Looks up the column by "RowName.field" first and then by the bare field name, so a
		/// qualified definition entry wins over a plain one.
		/// </summary>
		void AddXMLValue(string fieldName, string value, XmlRow context)
		{
			string fieldPath = context.Name + "." + fieldName;
			if (!fieldOrder.TryGetValue(fieldPath, out int index))
			{
				if (!fieldOrder.TryGetValue(fieldName, out index))
					index = -1;
			}
			if (index >= 0)
			{
				Type returnType = dataTable.Columns[index].DataType;
				if (returnType == typeof(double))
				{
					// Invariant-culture parsing; when a number or date fails to parse the cell is
					// left unset rather than raising an error.
					if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue))
					{
						context.Data[index] = doubleValue;
						return;
					}
				}
				else if (returnType == typeof(DateTime))
				{
					if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime dateTime))
					{
						context.Data[index] = dateTime;
						return;
					}
				}
				else
					context.Data[index] = value;
			}
		}

		/// <summary>
		/// Expects the reader on the element's first attribute; it builds one row from all
		/// attribute values and pushes it onto the open-element stack.
		/// </summary>
		void AddAttribs(XmlTextReader xml, string fieldName, List<XmlRow> context, int dataLength)
		{
			XmlRow row = new XmlRow() { Id = sequence, Name = fieldName, Data = new object[dataLength] };
			do
			{
				AddXMLValue(xml.LocalName, xml.Value, row);
			}
			while (xml.MoveToNextAttribute());
			// Moves the reader back to the element so IsEmptyElement and the following Read see
			// the element, not the last attribute.
			xml.MoveToElement();

			context.Add(row);
		}

		/// <summary>
		/// Pops the innermost open element; when its name matches the row element it is completed
		/// and added to the table, otherwise its non-null values are copied into its parent.
		/// </summary>
		void AddRow(List<XmlRow> xmlContext, string endElement)
		{
			int depth = xmlContext.Count - 1;
			if (depth >= 0)
			{
				XmlRow row = xmlContext[depth];
				object[] data = row.Data;
				xmlContext.RemoveAt(depth--);
				// With a schemeName column every popped element matches, so every element that was
				// pushed becomes its own row.
				if (currentNameIndex >= 0)
					data[currentNameIndex] = endElement = row.Name;
				if (row.Name == endElement) // Scheme against end element name comparison
				{
					if (currentIdIndex >= 0)
						data[currentIdIndex] = row.Id;
					if (currentLevelIndex >= 0)
						data[currentLevelIndex] = depth + 1;
					if (currentPathIndex >= 0)
					{
						string path = string.Empty;
						foreach (XmlRow xmlRow in xmlContext)
							path += xmlRow.Name + "/";
						data[currentPathIndex] = path;
					}
					if (currentParentIdIndex >= 0)
					{
						if (depth >= 0)
							data[currentParentIdIndex] = xmlContext[depth].Id;
					}
					dataTable.Rows.Add(data);
				}
				else if (depth >= 0)
				{
					// Values of a nested non-row element flow up, so attributes of a child such as
					// <Detail code="x"/> fill columns of the enclosing row.
					object[] parentData = xmlContext[depth].Data;
					for (int i = 0; i < parentData.Length; i++)
						if (data[i] != null)
							parentData[i] = data[i];
				}
			}
		}

		/// <summary>
		/// Streams the XML; elements with attributes become rows on a stack, and leaf elements with
		/// text become fields of the innermost open row.
		/// </summary>
		void ReadXMLArea(Stream dataStream, string area)
		{
			ParseRegion parseTask = GetArea(area) ?? new ParseRegion();
			// With no area the whole document is scanned; otherwise scanning waits for an element
			// named Area.
			int scanArea = string.IsNullOrEmpty(parseTask.Area) ? 0 : -1;
			string currentElement = null;
			List<XmlRow> xmlContext = new List<XmlRow>();

			XmlTextReader xmlReader = new XmlTextReader(dataStream) { WhitespaceHandling = WhitespaceHandling.None, XmlResolver = null };
			int dataLength = dataTable.Columns.Count;
			while (xmlReader.Read())
			{
				XmlNodeType xmlNodeType = xmlReader.NodeType;
				if (xmlNodeType == XmlNodeType.Element)
				{
					++sequence;
					// A previous element that got neither attributes nor text turns out to be a
					// container now that a child starts, so it is pushed as its own row.
					if (currentElement != null)
					{
						if (scanArea >= 0)
							xmlContext.Add(new XmlRow() { Id = sequence, Name = currentElement, Data = new object[dataLength] });
					}
					if ((currentElement = xmlReader.LocalName) == parseTask.Area) // Check for scan start position
					{
						// The scan marker takes the area element's parent depth, clamped to 0, and
						// scanning stops when the stack empties again.
						scanArea = xmlReader.Depth - 1;
						if (scanArea < 0)
							scanArea = 0;
					}

					if (scanArea >= 0 && xmlReader.MoveToFirstAttribute())
					{
						AddAttribs(xmlReader, currentElement, xmlContext, dataLength);
						// An empty element with attributes produces no EndElement node, so one is
						// simulated to pop its row at once.
						if (xmlReader.IsEmptyElement)
							xmlNodeType = XmlNodeType.EndElement;
						currentElement = null;
					}

					if (parseTask.Skip != null && parseTask.Skip.Contains(currentElement))
					{
						// Skipped elements are read past by jumping to a descendant of the same
						// name, and their names are not kept as pending fields.
						xmlReader.ReadToDescendant(currentElement);
						currentElement = null;
					}
					if (xmlReader.IsEmptyElement)
						currentElement = null;
				}
				if (xmlNodeType == XmlNodeType.EndElement)
				{
					if (scanArea >= 0)
					{
						AddRow(xmlContext, parseTask.Element);
						if (xmlContext.Count == 0)
							scanArea = -1;
					}
				}
				else if (scanArea >= 0 && xmlNodeType == XmlNodeType.Text)
				{
					// Text under an element without attributes becomes the field named after that
					// element in the enclosing row; the extra Read then consumes the leaf's end
					// tag so AddRow does not pop the enclosing row.
					bool complete = currentElement == null;
					if (currentElement == null)
						currentElement = XML_DEFAULT_VALUE_NAME;
					AddXMLValue(currentElement, xmlReader.Value, xmlContext[xmlContext.Count - 1]);
					if (!complete)
						xmlReader.Read();
					currentElement = null;
				}

			} // While

			dataStream.Close();
		}

		/// <summary>
		/// Stores one JSON value in the row and returns true in value mode, which tells the caller
		/// to emit a row for every value.
		/// </summary>
		bool AddJSONValue(JsonReader json, DataRow row)
		{
			object value = json.Value;
			if (value != null)
			{
				string fieldName = json.Name;
				string fieldPath = json.VariableSpace + "." + fieldName;

				int index;
				// Value mode (a schemeValue column exists) stores every scalar in that single
				// column, along with its name and dotted path.
				if (currentValueIndex >= 0)
				{
					if (currentNameIndex >= 0)
						row[currentNameIndex] = fieldName;
					if (currentPathIndex >= 0)
						row[currentPathIndex] = fieldPath;
					index = currentValueIndex;
				}
				else if (!fieldOrder.TryGetValue(fieldPath, out index))
				{
					if (!fieldOrder.TryGetValue(fieldName, out index))
						index = -1;
				}
				if (index >= 0)
				{
					Type returnType = dataTable.Columns[index].DataType;
					if (returnType == typeof(double))
						row[index] = (value is string) ? double.Parse((string)value, NumberStyles.Currency, CultureInfo.InvariantCulture) : value;
					else if (returnType == typeof(DateTime))
						row[index] = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
					else
						row[index] = value;
				}
			}
			return currentValueIndex >= 0;
		}

		/// <summary>
		/// Walks JSON reader states and uses scanArea as a nesting counter inside the area: -1
		/// outside, incremented on each object or array start and decremented on each end.
		/// </summary>
		void ReadJSONArea(Stream dataStream, string area)
		{
			ParseRegion parseTask = GetArea(area) ?? new ParseRegion();
			// An empty area, or one starting with '{', scans from the root object.
			int scanArea = string.IsNullOrEmpty(parseTask.Area) || parseTask.Area[0] == '{' ? 0 : -1;
			DataRow dataRow = null;

			JsonReader json = new JsonReader(dataStream);
			try
			{
				while (json.Read())
				{
					string name = json.Name;
					JsonReader.JsonStateEnum state = json.State;
					if (state == JsonReader.JsonStateEnum.ObjectEnd)
					{
						// Outside value mode a row is added when the row element's object closes,
						// so its values are collected before it is added.
						if (currentValueIndex < 0 && name == parseTask.Element)
							dataTable.Rows.Add(dataRow);
						if (--scanArea <= 0)
							scanArea = -1;
						continue;
					}
					if (state == JsonReader.JsonStateEnum.ObjectStart || state == JsonReader.JsonStateEnum.ArrayStart)
					{
						if (scanArea < 0 && name == parseTask.Area)
							scanArea = 0;
						if (scanArea >= 0)
						{
							if (state == JsonReader.JsonStateEnum.ObjectStart && name == parseTask.Element)
							{
								// A new row is begun for each object named Element, and its id,
								// path and parent id come from the reader relative to the area.
								dataRow = dataTable.NewRow();
								if (currentIdIndex >= 0)
									dataRow[currentIdIndex] = json.Id;
								if (currentPathIndex >= 0)
									dataRow[currentPathIndex] = json.Path(parseTask.Area);
								if (currentParentIdIndex >= 0)
									dataRow[currentParentIdIndex] = json.ParentId(parseTask.Area);
							}
							scanArea++;
							continue;
						}
					}
					else if (state == JsonReader.JsonStateEnum.Value && scanArea >= 0)
					{
						if (dataRow != null && AddJSONValue(json, dataRow))
						{
							// In value mode each value completes a row, and a fresh row takes its
							// place.
							dataTable.Rows.Add(dataRow);
							dataRow = dataTable.NewRow();
						}
					}
					else if (state == JsonReader.JsonStateEnum.ArrayEnd && --scanArea <= 0)
						scanArea = -1;
				}
			}
			catch (Exception ex)
			{
				// Prefixes the failure message with the reader's current "space.name" position so
				// a bad value can be located.
				throw new Exception(json.VariableSpace + "." + json.Name + "::" + ex.Message);
			}
			dataStream.Close();
		}

		/// <summary>
		/// Deletes empty element pairs, so "&lt;x&gt;1&lt;/x&gt;&lt;y&gt;&lt;/y&gt;" becomes
		/// "&lt;x&gt;1&lt;/x&gt;"; a start tag with attributes differs from its closing name and is
		/// kept.
		/// </summary>
		string RemoveNull(string input)
		{
			int pos = 0;
			while ((pos = input.IndexOf("></", pos)) > 0)
			{
				int offset = input.LastIndexOf('<', pos);
				int ending = input.IndexOf('>', pos + 2);
				if (offset < 0 || ending < 0)
					break;
				string element = input.Substring(offset + 1, pos - offset - 1);
				string tag = input.Substring(pos + 3, ending - pos - 3);
				if (element == tag)
				{
					input = input.Remove(offset, ending - offset + 1);
					pos = offset;
				}
				else
					pos++;
			}
			return input;
		}

		/// <summary>
		/// Consumes leading "Name: value" lines and returns the rest as the body: "Accept:
		/// text/plain\r\n{...}" yields header Accept=text/plain and body "{...}".
		/// </summary>
		string CollectHeaders(string srcData, List<KeyValuePair<string, string>> headerParameters)
		{
			int offset = 0;
			for (int index = 0; index < srcData.Length; index++)
			{
				char c = srcData[index];
				if (char.IsLetterOrDigit(c) || c == '-')
					continue;
				// The first character that is neither a letter, digit, '-' nor ':' ends the header
				// block, so bodies starting with '<' or '{' return unchanged.
				if (c != ':')
					break;

				string key = srcData.Substring(offset, index - offset);
				offset = index + 1;
				while (++index < srcData.Length)
					if (char.IsControl(srcData[index]))
						break;
				string value = srcData.Substring(offset, index - offset).TrimStart();
				headerParameters.Add(new KeyValuePair<string, string>(key, value));
				while (++index < srcData.Length && char.IsControl(srcData[index]))
					;
				// Points offset at the first body character and steps back one so the loop's
				// increment re-examines that character.
				offset = index--;
			}
			return srcData.Substring(offset);
		}

		/// <summary>
		/// Sends a GET or POST with optional SOAPAction, content headers, Basic or WS-Security
		/// credentials, and returns the whole response body, reduced to the first part for
		/// multipart replies.
		/// </summary>
		byte[] CallWebService(string webAddress, string webMethod, string webAction, string userName, string password, string securityMethod, bool useProxy, int timeout, string srcData)
		{
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(webAddress);
			webRequest.Credentials = CredentialCache.DefaultCredentials;
			webRequest.Proxy = useProxy ? WebRequest.GetSystemWebProxy() : null;
			if (webRequest.Proxy != null)
				webRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
			List<KeyValuePair<string, string>> headerParameters = new List<KeyValuePair<string, string>>();
			// Any method other than exactly "GET", including null, is sent as POST.
			webRequest.Method = (webMethod == "GET") ? "GET" : "POST";
			if (timeout > 0)
				webRequest.Timeout = timeout * 1000;
			if (!string.IsNullOrEmpty(webMethod) && webMethod != "GET")
			{
				if (string.IsNullOrEmpty(webAction))
					webAction = webMethod;
				// A value already starting with "SOAP" is added as a complete header line;
				// otherwise it is wrapped as SOAPAction: "value".
				webRequest.Headers.Add(webAction.StartsWith("SOAP") ? webAction : "SOAPAction: \"" + webAction + "\"");
			}
			if (!string.IsNullOrEmpty(srcData))
			{
				srcData = CollectHeaders(srcData, headerParameters);
				srcData = RemoveNull(srcData);
				if (srcData.Length > 0 && (srcData[0] == '{' || srcData[0] == '['))
				{
					// Default Accept and Content-Type go to the front so that headers given at the
					// top of the data are applied later by SetHeaders and override them.
					headerParameters.Insert(0, new KeyValuePair<string, string>("Content-Type", "application/json"));
					headerParameters.Insert(0, new KeyValuePair<string, string>("Accept", "application/json"));
				}
				else
				{
					headerParameters.Insert(0, new KeyValuePair<string, string>("Content-Type", "text/xml;charset=\"utf-8\""));
					headerParameters.Insert(0, new KeyValuePair<string, string>("Accept", "text/xml"));
				}
				// "1" adds Basic authorization from user:password; "2" passes the body and
				// credentials to WSSecurity and sends the result instead.
				if (securityMethod == "1")
					headerParameters.Add(new KeyValuePair<string, string>("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password))));
				if (securityMethod == "2")
					srcData = new WSSecurity().Generate(srcData, userName, password);
				SetHeaders(webRequest, headerParameters);
				byte[] byteSend = Encoding.UTF8.GetBytes(srcData);
				webRequest.ContentLength = byteSend.Length;
				Stream reqStream = webRequest.GetRequestStream();
				reqStream.Write(byteSend, 0, byteSend.Length);
				reqStream.Close();
			}
			else if (securityMethod == "1")
				webRequest.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
			byte[] data = null;
			WebResponse webResponse = null;
			try
			{
				webResponse = webRequest.GetResponse();
				string transferEnc = webResponse.Headers.Get("Transfer-Encoding");
				Stream stream = webResponse.GetResponseStream();
				// A known length is read into an array of exactly that size; chunked or
				// unknown-length bodies are copied through a MemoryStream.
				if (transferEnc != "chunked" && webResponse.ContentLength > 0)
				{
					data = new byte[webResponse.ContentLength];
					int offset = 0;
					while (offset < webResponse.ContentLength)
						offset += stream.Read(data, offset, data.Length - offset);
				}
				else
				{
					MemoryStream memStream = new MemoryStream();
					stream.CopyTo(memStream);
					memStream.Flush();
					data = memStream.ToArray();
				}
				data = PerformContentType(data, webResponse.ContentType);
				return data;
			}
			catch (Exception ex)
			{
				// Failures are reported through SendException, and the method then returns
				// whatever data holds, which is null if no body was read.
				SendException(ex);
			}
			finally
			{
				if (webResponse != null)
					webResponse.Close();
			}
			return data;
		}

		/// <summary>
		/// For a multipart reply, returns the bytes of the first part between its header block and
		/// the next boundary; otherwise the data comes back unchanged.
		/// </summary>
		byte[] PerformContentType(byte[] data, string contentType)
		{
			if (string.IsNullOrEmpty(contentType))
				return data;
			string[] options = contentType.Split(new char[]{ ';' }, StringSplitOptions.RemoveEmptyEntries);
			if (options[0].StartsWith("multipart", StringComparison.OrdinalIgnoreCase))
			{
				for (int i = 1; i < options.Length; i++)
				{
					string part = options[i].Trim();
					if (part.StartsWith("boundary", StringComparison.OrdinalIgnoreCase))
					{
						// Skips "boundary=" and strips spaces and quotes from the value.
						string boundary = part.Substring(9).Trim(new char[] { ' ', '"'});
						byte[] phrase = Encoding.UTF8.GetBytes("--" + boundary);
						int offset = FindPhrase(data, phrase, 0);
						if (offset < 0)
							break; // Incorrect multi-part data
						// Steps over the boundary line and its CRLF, then past the blank line (CR
						// LF CR LF) that ends the part's headers.
						offset += phrase.Length + 2;
						offset = FindPhrase(data, new byte[] { 13, 10, 13, 10 }, offset) + 4;
						int offsetEnd = FindPhrase(data, phrase, offset);
						if (offsetEnd <= 0)
							break; // Incorrect multi-part data
						byte[] result = new byte[offsetEnd - offset];
						Array.Copy(data, offset, result, 0, result.Length);
						return result;
					}
				}
			}
			return data;
		}

		/// <summary>
		/// Plain byte search returning the first index at or after start where the whole phrase
		/// matches, or -1; a match cut off by the end of data does not count.
		/// </summary>
		int FindPhrase(byte[] data, byte[] phrase, int start)
		{
			int offset = -1;
			for (int i = start; i < data.Length; i++)
			{
				if (data[i] == phrase[0])
				{
					offset = i;
					for (int j = 1; j < phrase.Length; j++)
						if (i + j >= data.Length || data[i + j] != phrase[j])
						{
							offset = -1;
							break;
						}
					if (offset >= 0)
						break;
				}
			}
			return offset;
		}

		/// <summary>
		/// Headers that HttpWebRequest exposes as properties are set through them, because adding
		/// those names to Headers throws.
		/// </summary>
		void SetHeaders(HttpWebRequest request, List<KeyValuePair<string, string>> headerParameters)
		{
			foreach (KeyValuePair<string, string> entry in headerParameters)
			{
				switch (entry.Key.ToLower())
				{
					case "accept":
						request.Accept = entry.Value;
						break;
					case "content-type":
						request.ContentType = entry.Value;
						break;
					case "expect":
						request.Expect = entry.Value;
						break;
					case "if-modified-since":
						request.IfModifiedSince = DateTime.Parse(entry.Value);
						break;
					case "referer":
						request.Referer = entry.Value;
						break;
					case "transfer-encoding":
						request.SendChunked = true;
						request.TransferEncoding = entry.Value;
						break;
					case "user-agent":
						request.UserAgent = entry.Value;
						break;

					// Content-Length comes from the encoded body, so a supplied value is dropped.
					case "connection":
					case "content-length":
						break;

					default:
						request.Headers.Add(entry.Key, entry.Value);
						break;
				}
			}
		}

		/// <summary>
		/// Reads the whole file at the path into memory; an empty path gives null.
		/// </summary>
		byte[] CallForFile(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				return null;
			FileInfo prFile = new FileInfo(filePath);
			if (prFile == null)
				return null;
			byte[] byteSend = new byte[prFile.Length];
			FileStream reqStream = File.Open(filePath, FileMode.Open, FileAccess.Read);
			for (int offset = 0; offset < byteSend.Length;)
			{
				int readByte = reqStream.Read(byteSend, offset, byteSend.Length - offset);
				offset += readByte;
			}
			reqStream.Close();
			return byteSend;
		}

		/// <summary>
		/// Scans backwards past whitespace: a final '}' means Json, text ending in a closing tag
		/// such as "&lt;a&gt;1&lt;/a&gt;" means Xml, and "&lt;a/&gt;" or a trailing ']' gives Text.
		/// </summary>
		DataFormat CheckFormat(string data)
		{
			if (string.IsNullOrEmpty(data))
				return DataFormat.Text;
			bool checkType = false; // for XML right bracket
			// The loop stops before index 0, so the first character is never examined.
			for (int index = data.Length - 1; index > 0; index--)
			{
				if (data[index] > ' ')
				{
					char cChar = data[index];
					switch (cChar)
					{
						case '>':
							checkType = true;
							continue;
						case '<':
							if (checkType && data[index + 1] == '/')
								return DataFormat.Xml;
							return DataFormat.Text;
						case '}':
							return DataFormat.Json;
						default:
							if (!checkType)
								return DataFormat.Text;
							continue;
					}
				}
			}
			return DataFormat.Text;
		}

		/// <summary>
		/// Resolves macros, returns a cached reply when the parent data space holds one for the
		/// same definition and data hashes, and otherwise calls, reads or echoes, then caches the
		/// result.
		/// </summary>
		public byte[] GetServiceResponse()
		{
			ExternalDataSpace dataSpace = source.Parent != null ? source.Parent.Parent : null;

			// The format is taken from the raw data text before macros are applied, and is kept
			// for TokenizeValue.
			dataFormat = CheckFormat(source.Data);

			string webDefinition = source.ApplyMacro(source.SourceConnection);
			string webData = source.ApplyMacro(source.Data);

			int definitionHash = GetHash(webDefinition);
			int dataHash = GetHash(webData);
			byte[] data = dataSpace?.GetWebResponse(definitionHash, dataHash);
			if (data != null)
				return data;

			// Definition lines are address, action, version, optional proxy flag or protocol,
			// security method, user, password and timeout in seconds.
			string[] options = webDefinition.Split(new char[] { '\r', '\n' });
			string address = options[0];
			string action = (options.Length > 1) ? options[1] : null;
			string version = (options.Length > 2) ? options[2] : null;
			string protocol = (options.Length > 3) ? options[3] : null;
			bool useProxy = true;
			// A fourth line starting with '0' turns the proxy off and '1' leaves it on; in that
			// case the line is dropped and the third line supplies the method.
			if (!string.IsNullOrEmpty(protocol) && protocol[0] <= '1')
			{
				useProxy = (protocol[0] != '0');
				protocol = null;
			}
			string method = (protocol != null) ? protocol : version;
			string securityMethod = (options.Length > 4) ? options[4] : null;
			string userName = (options.Length > 5) ? options[5] : null;
			string password = (options.Length > 6) ? options[6] : null;
			string strTimeout = (options.Length > 7) ? options[7] : null;
			int timeout = 0;
			if (!string.IsNullOrEmpty(strTimeout))
				Int32.TryParse(strTimeout, out timeout);

			if (address != null)
			{
				// An empty address returns the request data itself, an http(s) address calls the
				// service, and anything else is read as a file path.
				if (address == string.Empty)
					data = Encoding.UTF8.GetBytes(webData);
				else if (address.StartsWith("http", StringComparison.OrdinalIgnoreCase))
					data = CallWebService(address, action, method, userName, password, securityMethod, useProxy, timeout, webData);
				else
					data = CallForFile(address);
			}

			// The result is cached even when it is null.
			dataSpace?.PutWebResponse(definitionHash, dataHash, data);
			return data;
		}

		/// <summary>
		/// Order-sensitive, case-insensitive hash that ignores whitespace and control characters:
		/// "ab" gives 97 ^ (98*37) = 3659; multiplication wraps on overflow, and null or empty
		/// gives 0.
		/// </summary>
		int GetHash(string message)
		{
			if (string.IsNullOrEmpty(message))
				return 0;
			int k = 1;
			int j = 0;
			for (int i = 0; i < message.Length; i++)
			{
				char ch = char.ToLower(message[i]);
				if (ch > ' ')
				{
					j ^= ch * k;
					k *= 37;
				}
			}
			return j;
		}

		/// <summary>
		/// Rebuilds the table from "Item,Price,1,Name,0": an odd count makes the first entry the
		/// area spec, Price becomes a double column 0 and Name a string column 1.
		/// </summary>
		string AnalyseDefinition(string definition)
		{
			dataTable = new DataTable();
			fieldOrder = new Dictionary<string, int>();
			if (definition == null)
				return null;
			string[] args = definition.Split(new char[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			int fieldIndex = args.Length % 2;
			string element = (fieldIndex == 1) ? args[0] : null;
			for (int i = fieldIndex; i < args.Length; i += 2)
			{
				string column = args[i];
				// Type codes: 1 double, 2 DateTime, 3 bool, anything else string.
				switch (((i + 1 <= args.Length) ? args[i + 1] : "0"))
				{
					case "1":
						dataTable.Columns.Add(column, typeof(double));
						break;
					case "2":
						dataTable.Columns.Add(column, typeof(DateTime));
						break;
					case "3":
						dataTable.Columns.Add(column, typeof(bool));
						break;

					default:
						dataTable.Columns.Add(column, typeof(string));
						break;
				}
				// Pair position halved gives the column index, so i=1 and i=3 map to 0 and 1.
				fieldOrder[column] = i >> 1;
			}
			return element;
		}

		/// <summary>
		/// For web errors the response body is appended to the message, summarised as a SOAP fault
		/// when its content type mentions xml.
		/// </summary>
		void SendException(Exception exc)
		{
			string message = exc.Message;
			if (exc is WebException webExc)
			{
				try
				{
					string contentType = webExc.Response.ContentType;
					using (StreamReader sr = new StreamReader(webExc.Response.GetResponseStream(), Encoding.UTF8))
					{
						if (contentType.Contains("xml"))
							message += "\n" + CheckSOAPFaultEnvelope(sr);
						else
							message += "\n" + sr.ReadToEnd();
					}
				}
				catch { }
			}
			SendMessage(exc.Source, message);
		}

		/// <summary>
		/// Walks Envelope/Body/Fault and collects Message attributes and text below Fault, each cut
		/// to 500 characters; an empty result means no fault.
		/// </summary>
		string CheckSOAPFaultEnvelope(TextReader stream)
		{
			int depth = 0;
			string result = string.Empty;
			string faultType = null;
			string[] level = new string[] { "Envelope", "Body", "Fault" };
			XmlTextReader xmlReader = new XmlTextReader(stream) { XmlResolver = null };
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					// At the first three depths an element not on the expected path is skipped;
					// matching elements raise the counter until it passes 2 inside the Fault.
					if (depth <= 2 && xmlReader.LocalName != level[xmlReader.Depth])
						xmlReader.ReadToDescendant(xmlReader.LocalName);
					else if (++depth > 2)
					{
						faultType = xmlReader.LocalName;
						string message = xmlReader.GetAttribute("Message");
						if (!string.IsNullOrEmpty(message))
							result += message.Substring(0, message.Length > 500 ? 500 : message.Length) + "\n";
					}
				}
				else if (depth > 2 && xmlReader.NodeType == XmlNodeType.Text)
				{
					string message = xmlReader.ReadString()?.Trim();
					if (!string.IsNullOrEmpty(message))
						result += faultType + "::" + message.Substring(0, message.Length > 500 ? 500 : message.Length) + "\n";
				}
			}
			return result;
		}

		/// <summary>
		/// SchemaOnly returns only the empty columns; otherwise the reply is parsed into rows, and
		/// null is returned when no reply was obtained.
		/// </summary>
		public override DbDataReader GetData(CommandBehavior state)
		{
			if (state == CommandBehavior.SchemaOnly)
			{
				AnalyseDefinition(source.ApplyMacro(source.SourceDefinition));
				return dataTable.CreateDataReader();
			}
			byte[] data = GetServiceResponse();
			if (data != null)
			{
				string definition = source.ApplyMacro(source.SourceDefinition);
				string xfieldsDefinition = AnalyseDefinition(definition);
				// A reply of a single byte is treated as an acknowledgement and yields an empty
				// table.
				if (data.Length > 1) // Not a simple acknowledge
				{
					Validate();

					MemoryStream stream = new MemoryStream(data, false);
					byte firstChar = 0;
					// Bytes of 128 or more, such as a UTF-8 byte order mark, are skipped to find
					// the first real character.
					for (int i = 0; i < data.Length; i++)
						if ((firstChar = data[i]) < 128)
							break;
					if (firstChar == '{' || firstChar == '[') // Json response
						ReadJSONArea(stream, xfieldsDefinition);
					else
					{
						// The fault check reads the stream, so the stream is rewound before normal
						// parsing when no fault was found.
						if (source.Data != null && source.Data.Contains("CheckSOAPFault:true"))
						{
							StreamReader sr = new StreamReader(stream, Encoding.UTF8);
							string soapFault = CheckSOAPFaultEnvelope(sr);
							if (string.IsNullOrEmpty(soapFault))
								stream.Position = 0;
							else
								throw new Exception(soapFault);
						}
						ReadXMLArea(stream, xfieldsDefinition);
					}
					stream.Close();
				}	
				return dataTable.CreateDataReader();
			}
			return null;
		}

		/// <summary>
		/// Writes a value in the request's detected format: JSON strings quoted and escaped, XML
		/// strings escaped, and any non-string, non-date value written as an invariant double.
		/// </summary>
		public override void TokenizeValue(StringBuilder sb, object value)
		{
			if (value is string)
			{
				if (dataFormat == DataFormat.Json)
					sb.Append('"').Append(EscapingHelper.JSONString((string)value)).Append('"');
				else if (dataFormat == DataFormat.Xml)
					sb.Append(EscapingHelper.XMLString((string)value));
				else
					sb.Append((string)value);
			}
			else if (value is DateTime dateTime)
			{
				if (dataFormat == DataFormat.Json)
					sb.Append('"');
				// Midnight values are written as a date only, others with time and milliseconds.
				sb.Append(dateTime.ToString(dateTime.TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss.fff"));
				if (dataFormat == DataFormat.Json)
					sb.Append('"');
			}
			else
				sb.Append(Convert.ToDouble(value).ToString(NumberFormatInfo.InvariantInfo));
		}

		/// <summary>
		/// Samples a reply and maps element keys to {depth, name, default value, kind}, where kind
		/// 0 is a structure, 1 an attribute or value and 2 a repeated element.
		/// </summary>
		public Dictionary<string, object[]> ReadSchema(byte[] content, string area)
		{
			byte firstChar = 0;
			for (int i = 0; i < content.Length; i++)
				if ((firstChar = content[i]) < 128)
					break;
			Dictionary<string, object[]> elements = (content.Length > 1 && (firstChar == '{' || firstChar == '[')) 
			? ReadJSONSchema(content, area) : ReadXMLSchema(content, area);

			PureStructure(elements);

			return elements;
		}

		/// <summary>
		/// Records elements within the area, keyed "parent.name" below the area's own element, and
		/// stores each element's text as its default value.
		/// </summary>
		Dictionary<string, object[]> ReadXMLSchema(byte[] content, string area)
		{
			Dictionary<string, object[]> elements = new Dictionary<string, object[]>();
			int scanArea = string.IsNullOrEmpty(area) ? 0 : -1;

			string[] arrElement = new string[DOCUMENT_DEPTH];

			XmlTextReader xmlReader = new XmlTextReader(new MemoryStream(content)) { XmlResolver = null };
			while (xmlReader.Read())
			{
				int depth;
				if (xmlReader.NodeType == XmlNodeType.EndElement)
				{
					if (xmlReader.LocalName == area && xmlReader.Depth <= scanArea)
						scanArea = -1;
				}
				else if (xmlReader.NodeType == XmlNodeType.Element)
				{
					// Remembers the name at each depth so text nodes and child keys can rebuild
					// their parent prefix.
					arrElement[depth = xmlReader.Depth] = xmlReader.LocalName;
					if (scanArea < 0 && xmlReader.LocalName == area)
						scanArea = depth;

					if (scanArea >= 0)
						AddAttribs(xmlReader, depth > scanArea ? arrElement[depth - 1] + "." : string.Empty, xmlReader.LocalName, depth, elements);
				}
				else if (xmlReader.NodeType == XmlNodeType.Text && scanArea >= 0)
				{
					// Text lies one level below its element, so <Order><Item>5</Item></Order> with
					// area Order sets "Order.Item" to "5".
					depth = xmlReader.Depth - 1;
					string fieldKey = (depth > scanArea ? arrElement[depth - 1] + "." : string.Empty) + arrElement[depth];
					elements[fieldKey][2] = xmlReader.Value;
				}
			}
			return elements;
		}

		/// <summary>
		/// Adds the element entry once, then one entry per attribute keyed "element.attribute" with
		/// its value as default, and returns the reader to the element.
		/// </summary>
		void AddAttribs(XmlTextReader xml, string fieldKey, string fieldName, int fieldDepth, Dictionary<string, object[]> elements)
		{
			fieldKey += fieldName;
			if (!elements.ContainsKey(fieldKey))
				elements.Add(fieldKey, new object[] { fieldDepth, fieldName, null, 0 }); // defValue = null, isAttribute = 0
			if (xml.MoveToFirstAttribute())
			{
				do
				{
					string name = xml.LocalName;
					// A maxOccurs attribute marks the element as repeated instead of adding an
					// entry; nil and namespace declarations are ignored.
					if (name == "maxOccurs")
						elements[fieldKey][3] = 2; // isAttribute = Many
					else if (name != "nil" && name != "xmlns" && xml.Prefix != "xmlns")
					{
						string attrKey = fieldName + "." + name;
						if (attrKey != null && !elements.ContainsKey(attrKey))
							elements.Add(attrKey, new object[] { fieldDepth, attrKey, xml.Value, 1 }); // key = atrKey, isAttribute = 1
					}
				}
				while (xml.MoveToNextAttribute());
			}
			xml.MoveToElement();
		}

		/// <summary>
		/// Records objects and arrays by name, arrays as repeated, and scalars by "space.name" with
		/// their first non-null value; only object starts deepen scanArea.
		/// </summary>
		Dictionary<string, object[]> ReadJSONSchema(byte[] content, string area)
		{
			Dictionary<string, object[]> elements = new Dictionary<string, object[]>();
			int scanArea = string.IsNullOrEmpty(area) || area[0] == '{' ? 0 : -1;
			JsonReader json = new JsonReader(new MemoryStream(content));
			while (json.Read())
			{
				JsonReader.JsonStateEnum state = json.State;
				if (state == JsonReader.JsonStateEnum.ObjectEnd)
				{
					if (--scanArea <= 0)
						scanArea = -1;
					continue;
				}
				if (state == JsonReader.JsonStateEnum.ObjectStart || state == JsonReader.JsonStateEnum.ArrayStart)
				{
					string name = json.Name;
					if (scanArea < 0 && name == area)
						scanArea = 0;

					if (scanArea >= 0)
					{
						if (!elements.ContainsKey(name))
							elements.Add(name, new object[] { scanArea, name, null, (state == JsonReader.JsonStateEnum.ArrayStart) ? 2 : 0 });
						if (state == JsonReader.JsonStateEnum.ObjectStart)
							scanArea++;
					}
				}
				else if (state == JsonReader.JsonStateEnum.Value && scanArea >= 0)
				{
					object value = json.Value;
					if (value != null)
					{
						string fieldName = json.Name;
						string fieldKey = json.VariableSpace + "." + fieldName;
						if (fieldKey != null && !elements.ContainsKey(fieldKey))
							elements.Add(fieldKey, new object[] { scanArea, fieldName, value, 1 });
					}
				}
			}
			return elements;
		}

		void ReduceStructure(Dictionary<string, object[]> elements)
		{
			List<string> toRemove = new List<string>();
			do
			{
				toRemove.Clear();
				string prevKey = null;
				object[] prevValue = null;
				foreach (KeyValuePair<string, object[]> pair in elements)
				{
					// Mark to remove elements w/ same value as deeper structural parts
					if (prevKey != null && prevValue[2] == null && ((int)prevValue[0] >= (int)pair.Value[0]))
						toRemove.Add(prevKey);
					prevKey = pair.Key;
					prevValue = pair.Value;
				}
				if (toRemove.Count > 0)
					foreach (string key in toRemove)
						elements.Remove(key);
			} while (toRemove.Count > 0);
		}

		/// <summary>
		/// Gives a structural entry the default "" when the entry after it is not deeper, so A(0),
		/// B(1), C(1,"5") leaves A null and marks B as a leaf field.
		/// </summary>
		void PureStructure(Dictionary<string, object[]> elements)
		{
			string prevKey = null;
			object[] prevValue = null;
			foreach (KeyValuePair<string, object[]> pair in elements)
			{
				// Make pure structure - adding empty field for structure parts
				if (prevKey != null && prevValue[2] == null && ((int)prevValue[0] >= (int)pair.Value[0]))
					prevValue[2] = "";
				prevKey = pair.Key;
				prevValue = pair.Value;
			}
		}
	}

}
