/*
 * Holds a selection made of a time, an object and a version part, plus an Id, name and
 * description. Instances can be written to XML and read back from the same layout, ordered against
 * each other, and cloned with their three parts copied by their own Clone methods. Each
 * constructor first runs the parameterless one, so every instance starts with a fresh GUID Id
 * before any other value is set.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

using CyraVex.Resources;
using System.ComponentModel;
using CyraVex.Types.Data;

namespace CyraVex.Types.Data
{
	/// <summary>
	/// 時間、オブジェクト、バージョンで選択されるデータ
	/// </summary>
	[TypeConverter(typeof(SimpleTypeConverter))]
	public class DataSelection : IComparable, ICloneable, IXmlSerializable
	{
		public const string XML_TAG = "DataSelection";
        public static string Tag
        {
            get
            {
                return XML_TAG;
            }
        }
        /// <summary>
        /// The new GUID string stays as the Id unless a later non-empty value replaces it.
        /// </summary>
        public DataSelection()
        {
            this.Id = Guid.NewGuid().ToString();
        }

        public DataSelection(TimeSelection time, ObjectSelection object_)
            : this()
        {
            this.time = time;
            this.object_ = object_;
        }
        public DataSelection(TimeSelection time, ObjectSelection object_, VersionSelection version)
            : this()
        {
            this.time = time;
            this.object_ = object_;
            this.version = version;
        }

        /// <summary>
        /// The Id set by this() is kept when the XML has no Id attribute or an empty one, because
        /// the Id setter ignores null and empty values.
        /// </summary>
        public DataSelection(XmlReader xml)
            : this()
        {
            ReadXml(xml);
        }

		#region プロパティ
        string id;
        [Browsable(false)]
        public string Id
        {
            get { return id; }
            // Because null is ignored, the Id can never go back to null once set.
            set
            {
                // 空の場合は変更しない
                if (!string.IsNullOrEmpty(value))
                {
                    this.id = value;
                }
            }
        }
		string name;
		[SimpleLocalize("DataSelection.Name", "DataSelection.Name.Description")]
		[SimpleOrder(1)]
        [Browsable(false)]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		string description;
		[SimpleLocalize("DataSelection.Description", "DataSelection.Description.Description")]
		[SimpleOrder(2)]
        [Browsable(false)]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		TimeSelection time;
		[SimpleLocalize("DataSelection.Time", "DataSelection.Time.Description")]
		[SimpleOrder(3)]
		public TimeSelection Time
		{
			get { return time; }
			set { time = value; }
		}
		ObjectSelection object_;
		[SimpleLocalize("DataSelection.Object", "DataSelection.Object.Description")]
		[SimpleOrder(4)]
		public ObjectSelection Object
		{
			get { return object_; }
			set { object_ = value; }
		}
		VersionSelection version;
		[SimpleLocalize("DataSelection.Version", "DataSelection.Version.Description")]
		[SimpleOrder(5)]
		public VersionSelection Version
		{
			get { return version; }
			set { version = value; }
		}
		#endregion

		#region IXmlSerializable メンバ
		public XmlSchema GetSchema() { return null; }

		/// <summary>
		/// xml 読み込み
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml(XmlReader reader)
		{
			// Nothing is read unless the reader ends up on the DataSelection element.
			XmlUtil.ReadTo(reader, Tag);
			if (reader.Name == Tag)
			{
                this.Id = reader.GetAttribute("Id");
				name = reader.GetAttribute("Name");
				description = reader.GetAttribute("Description");
				XmlUtil.ReadTo(reader, "Time");
                // An empty Time element, as written when time is null, leaves the field unset.
                if (!reader.IsEmptyElement)
                {
                    time = new TimeSelection(reader);
                }
				XmlUtil.ReadTo(reader, "Object");
                if (!reader.IsEmptyElement)
                {
                    object_ = new ObjectSelection(reader);
                }
				// The version is read only when the reader lands on a non-empty Version element;
				// otherwise it keeps its current value.
				XmlUtil.ReadTo(reader, new string[] { "Version", Tag });
				if (reader.Name == "Version")
                    if (!reader.IsEmptyElement)
                    {
                        version = new VersionSelection(reader);
                    }
			}
		}

		/// <summary>
		/// xml 書き込み
		/// </summary>
		/// <param name="xml"></param>
		public void WriteXml(XmlWriter xml)
		{
			// The Time, Object and Version wrappers are always written, empty when their part is
			// null, which matches the empty-element checks in ReadXml. Name and Description are
			// left out when null.
			xml.WriteStartElement(Tag);
			xml.WriteAttributeString("Id", this.id);
			if (name != null) xml.WriteAttributeString("Name", name);
			if (description != null) xml.WriteAttributeString("Description", description);
			xml.WriteStartElement("Time");
			if (time != null) time.WriteXml(xml);
			xml.WriteEndElement();
			xml.WriteStartElement("Object");
			if (object_ != null) object_.WriteXml(xml);
			xml.WriteEndElement();
			xml.WriteStartElement("Version");
			if (version != null) version.WriteXml(xml);
			xml.WriteEndElement();
			xml.WriteEndElement();
		}

		#endregion

		#region IComparable メンバ

		/// <summary>
		/// The argument is compared against this, not this against the argument, so the order is
		/// reversed. If the argument's time ranks after this time by TimeSelection's own ordering,
		/// the result is positive. Ties on time fall through to object, then to version.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj != null && obj is DataSelection)
			{
				DataSelection s = (DataSelection)obj;
				int d = s.time.CompareTo(this.time);
				if (d != 0) return d;
				d = s.object_.CompareTo(this.object_);
				if (d != 0) return d;
				// When both versions are null the two are equal. When only the argument's version
				// is null, control falls through and the result is -1.
				if (s.version != null) return s.version.CompareTo(this.version);
				else if (this.version == null) return 0;
			}
			// Null and non-DataSelection arguments also give -1.
			return -1;
		}
		#endregion

		#region ICloneable メンバ

		public object Clone()
		{
			// The copy gets its own new GUID Id, because id is not copied from the source.
			DataSelection ds = new DataSelection();
			ds.name = this.name;
			ds.description = this.description;
			if (this.object_ != null) ds.object_ = (ObjectSelection)this.object_.Clone();
			else ds.object_ = null;
			if (this.time != null) ds.time = (TimeSelection)this.time.Clone();
			else ds.time = null;
			if (this.version != null) ds.version = (VersionSelection)this.version.Clone();
			else ds.version = null;
			return ds;
        }
		#endregion
    }
}
