using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CyraVex.Resources;
using CyraVex.Types.Util;
using System.Reflection;

namespace CyraVex.Document.Template.Dashboard.Util
{
	/// <summary>
	/// Quản lý các chuỗi
	/// </summary>
	public class StringGlobalization : IXmlSerializable
	{
		/// <summary>
		/// Ngôn ngữ hiện tại
		/// </summary>
		private Text.Languages language;
		
		/// <summary>
		/// Ngôn ngữ hiện tại
		/// </summary>
		public Text.Languages Language
		{
			get { return language; }
			set { language = value; }
		}
		
		/// <summary>
		/// Cho nhiều ngôn ngữ tại cùng một vị trí
		/// </summary>
		private Boolean multi;
		
		/// <summary>
		/// Cho nhiều ngôn ngữ tại cùng một vị trí
		/// </summary>
		public Boolean Multi
		{
			get { return multi; }
			set { multi = value; }
		}
		
		/// <summary>
		/// Danh sách các property chuỗi
		/// </summary>
		private Dictionary<String, GlobalizationItem> dictionary;
		
		/// <summary>
		/// Danh sách các property chuỗi
		/// </summary>
		public Dictionary<String, GlobalizationItem> Dictionary
		{
			get { return dictionary; }
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public StringGlobalization()
		{
			// The language is taken once at construction; later changes to Text.CurrentLanguage
			// are not picked up unless Language is set.
			language = Text.CurrentLanguage;
			multi = false;
			dictionary = new Dictionary<string, GlobalizationItem>();
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="xml"></param>
		public StringGlobalization(XmlReader xml) : this()
		{
			ReadXml(xml);
		}

		/// <summary>
		/// Gán giá trị
		/// </summary>
		/// <param name="id"></param>
		/// <param name="propertyName"></param>
		/// <param name="value"></param>
		public void SetString(String id, String propertyName, String value)
		{
			// This uses the instance's Language, not the current application language.
			SetString(id, propertyName, value, language);
		}
		
		/// <summary>
		/// Gán giá trị
		/// </summary>
		/// <param name="id"></param>
		/// <param name="propertyName"></param>
		/// <param name="value"></param>
		/// <param name="language"></param>
		public void SetString(String id, String propertyName, String value, Text.Languages language)
		{
			GlobalizationItem item = null;
			if (!dictionary.TryGetValue(id, out item))
			{
				// The item is created on first set, so SetString never fails on an unknown id.
				dictionary[id] = item = new GlobalizationItem();
			}
			item.SetString(propertyName, language, value, multi);
		}
		
		/// <summary>
		/// Lấy giá trị theo ngôn ngữ ứng dụng
		/// </summary>
		/// <param name="id"></param>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public String GetString(String id, String propertyName)
		{
			return GetString(id, propertyName, language);
		}
		
		/// <summary>
		/// Lấy giá trị có hỗ trợ fallback
		/// </summary>
		/// <param name="id"></param>
		/// <param name="propertyName"></param>
		/// <param name="language"></param>
		/// <returns></returns>
		public String GetString(String id, String propertyName, Text.Languages language)
		{
			GlobalizationItem item = null;
			if (dictionary.TryGetValue(id, out item))
			{
				return item.GetString(propertyName, language, multi);
			}
			
			// An unknown id returns null rather than throwing; callers must handle null.
			return null;
		}

		/// <summary>
		/// Lấy schema
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Đọc XML
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			XmlUtil.ReadTo(reader, "StringGlobalization");
			// An empty element has no end tag, so scanning for one would run past this element;
			// the loop is skipped instead.
			if (!reader.IsEmptyElement)
			{
				while (XmlUtil.Read(reader))
				{
					if (reader.Name == "Resource" && reader.NodeType == XmlNodeType.Element)
					{
						// A duplicate Id replaces the earlier resource. A missing Id gives a null
						// key, which Dictionary rejects with ArgumentNullException.
						dictionary[reader.GetAttribute("Id")] = new GlobalizationItem(reader);
					}
					else if (reader.Name == "StringGlobalization" && reader.NodeType == XmlNodeType.EndElement)
					{
						// Stopping at the element's own end tag keeps the reader from consuming
						// the parent's remaining content.
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Ghi dữ liệu dưới dạng XML
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("StringGlobalization");
			// With no items, WriteEndElement produces an empty element, which ReadXml accepts
			// through its IsEmptyElement check.
			if (dictionary.Count > 0)
			{
				foreach (KeyValuePair<string, GlobalizationItem> item in dictionary)
				{
					writer.WriteStartElement("Resource");
					writer.WriteAttributeString("Id", item.Key);
					item.Value.WriteXml(writer);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Lấy thuộc tính ngôn ngữ
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public static String GetPropertyDescription(String propertyName)
		{
			return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), propertyName);
		}
		
		/// <summary>
		/// Chuỗi đa ngôn ngữ chung cho một ID
		/// </summary>
		public class GlobalizationItem : IXmlSerializable
		{
			/// <summary>
			/// Danh sách các property chuỗi
			/// </summary>
			private Dictionary<String, GlobalizationEntry> dictionary;
			
			/// <summary>
			/// Danh sách các property chuỗi
			/// </summary>
			public Dictionary<String, GlobalizationEntry> Dictionary
			{
				get { return dictionary; }
			}
			
			/// <summary>
			/// Constructor
			/// </summary>
			public GlobalizationItem()
			{
				dictionary = new Dictionary<string, GlobalizationEntry>();
			}
			
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="xml"></param>
			public GlobalizationItem(XmlReader xml) : this()
			{
				ReadXml(xml);
			}
			
			/// <summary>
			/// Gán giá trị
			/// </summary>
			/// <param name="propertyName"></param>
			/// <param name="language"></param>
			/// <param name="value"></param>
			/// <param name="multi"></param>
			public void SetString(String propertyName, Text.Languages language, String value, Boolean multi)
			{
				GlobalizationEntry entry = null;
				if (!dictionary.TryGetValue(propertyName, out entry))
				{
					dictionary[propertyName] = entry = new GlobalizationEntry();
				}
				entry.SetString(language, value, multi);
			}
			
			/// <summary>
			/// Lấy giá trị có hỗ trợ fallback
			/// </summary>
			/// <param name="propertyName"></param>
			/// <param name="language"></param>
			/// <param name="multi"></param>
			/// <returns></returns>
			public String GetString(String propertyName, Text.Languages language, Boolean multi)
			{
				GlobalizationEntry entry = null;
				if (dictionary.TryGetValue(propertyName, out entry))
				{
					return entry.GetString(language, multi);
				}
				
				// An unknown property name returns null as well.
				return null;
			}
	
			/// <summary>
			/// Lấy schema
			/// </summary>
			/// <returns></returns>
			public XmlSchema GetSchema()
			{
				return null;
			}
			
			/// <summary>
			/// Đọc XML
			/// </summary>
			public void ReadXml(XmlReader reader)
			{
				XmlUtil.ReadTo(reader, "GlobalizationItem");
				if (!reader.IsEmptyElement)
				{
					while (XmlUtil.Read(reader))
					{
						if (reader.Name == "Entry" && reader.NodeType == XmlNodeType.Element)
						{
							// Both levels use the element name "Entry". GlobalizationEntry's
							// reader consumes its inner Entry elements up to its own end tag, so
							// this loop never sees them. A duplicate Name replaces the earlier
							// entry. A missing Name gives a null key, which Dictionary rejects
							// with ArgumentNullException.
							dictionary[reader.GetAttribute("Name")] = new GlobalizationEntry(reader);
						}
						else if (reader.Name == "GlobalizationItem" && reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}
					}
				}
			}
			
			/// <summary>
			/// Ghi dữ liệu dưới dạng XML
			/// </summary>
			/// <param name="writer"></param>
			public void WriteXml(XmlWriter writer)
			{
				writer.WriteStartElement("GlobalizationItem");
				if (dictionary.Count > 0)
				{
					foreach (KeyValuePair<string, GlobalizationEntry> item in dictionary)
					{
						writer.WriteStartElement("Entry");
						writer.WriteAttributeString("Name", item.Key);
						item.Value.WriteXml(writer);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Chuỗi đa ngôn ngữ cho một thuộc tính
		/// </summary>
		public class GlobalizationEntry : IXmlSerializable
		{
			/// <summary>
			/// Danh sách các ngôn ngữ
			/// </summary>
			private Dictionary<Text.Languages, String> dictionary;
			
			/// <summary>
			/// Danh sách các ngôn ngữ
			/// </summary>
			public Dictionary<Text.Languages, String> Dictionary
			{
				get { return dictionary; }
			}
			
			/// <summary>
			/// Constructor
			/// </summary>
			public GlobalizationEntry()
			{
				dictionary = new Dictionary<Text.Languages, string>();
			}
			
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="xml"></param>
			public GlobalizationEntry(XmlReader xml) : this()
			{
				ReadXml(xml);
			}
			
			/// <summary>
			/// Đặt giá trị data
			/// </summary>
			/// <param name="language"></param>
			/// <param name="value"></param>
			/// <param name="multi"></param>
			public void SetString(Text.Languages language, String value, Boolean multi)
			{
				// With multi false, an entry holds only one language, so setting a new language
				// discards the others.
				if (!multi) // Không cho nhiều ngôn ngữ, nên xóa các ngôn ngữ khác trước
				{
					dictionary.Clear();
				}
				dictionary[language] = value;
			}

			/// <summary>
			/// Lấy giá trị có hỗ trợ fallback
			/// </summary>
			/// <param name="language"></param>
			/// <param name="multi"></param>
			/// <returns></returns>
			public String GetString(Text.Languages language, Boolean multi)
			{
				String text = null;
				// An empty string counts as missing, so it falls through to the fallback below.
				if (dictionary.TryGetValue(language, out text) && !string.IsNullOrEmpty(text))
				{
					return text;
				}
				
				// Không cho nhiều ngôn ngữ, nên thử sang ngôn ngữ khác
				if (!multi)
				{
					foreach (string j in dictionary.Values)
					{
						if (!string.IsNullOrEmpty(j))
						{
							return j;
						}
					}
				}
				
				return null;
			}
	
			/// <summary>
			/// Lấy schema
			/// </summary>
			/// <returns></returns>
			public XmlSchema GetSchema()
			{
				return null;
			}
			
			/// <summary>
			/// Đọc XML
			/// </summary>
			public void ReadXml(XmlReader reader)
			{
				XmlUtil.ReadTo(reader, "GlobalizationEntry");
				if (!reader.IsEmptyElement)
				{
					while (XmlUtil.Read(reader))
					{
						if (reader.Name == "Entry" && reader.NodeType == XmlNodeType.Element)
						{
							// The language is stored as its integer enum value, matching the int
							// written in WriteXml. A later Entry with the same language overwrites
							// an earlier one.
							dictionary[(Text.Languages)XmlUtil.ToInt32(reader.GetAttribute("Language"))] = reader.GetAttribute("Value");
						}
						else if (reader.Name == "GlobalizationEntry" && reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}
					}
				}
			}
			
			/// <summary>
			/// Ghi dữ liệu dưới dạng XML
			/// </summary>
			/// <param name="writer"></param>
			public void WriteXml(XmlWriter writer)
			{
				writer.WriteStartElement("GlobalizationEntry");
				if (dictionary.Count > 0)
				{
					foreach (KeyValuePair<Text.Languages, string> item in dictionary)
					{
						writer.WriteStartElement("Entry");
						writer.WriteAttributeString("Language", XmlUtil.ToString((int)item.Key));
						writer.WriteAttributeString("Value", item.Value);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
		}
	}
}
