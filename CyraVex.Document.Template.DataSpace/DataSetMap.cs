using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.DataSpace
{
	/// <summary>
	/// Maps a data set (version) of the variables to the tables holding its data: MapId is the
	/// prefix of those tables, empty for the main (productive) data set. Stored as a "Version"
	/// element with Name and MapId, as the data engine reads it, and MapName.
	/// </summary>
	public sealed class DataSetMap
	{
		const string XML_ELEM_VERSION = "Version";

		public const string MainMapId = "";
		public const string MainMapName = "Default";

		public string Name { get; set; }
		public string MapId { get; set; }
		public string MapName { get; set; }

		public DataSetMap(string name, string mapId, string mapName)
		{
			Name = name;
			MapId = mapId;
			MapName = mapName;
		}

		public DataSetMap(string name, string mapId)
			: this(name, mapId, null)
		{
		}

		/// <summary>
		/// Reads the Version element the reader is on.
		/// </summary>
		public DataSetMap(XmlReader xml)
			: this(xml.GetAttribute("Name"), xml.GetAttribute("MapId"), xml.GetAttribute("MapName"))
		{
		}

		public void WriteXml(XmlWriter xml)
		{
			xml.WriteStartElement(XML_ELEM_VERSION);
			if (Name != null)
				xml.WriteAttributeString("Name", Name);
			if (MapId != null)
				xml.WriteAttributeString("MapId", MapId);
			if (MapName != null)
				xml.WriteAttributeString("MapName", MapName);
			xml.WriteEndElement();
		}

		public override string ToString()
		{
			return Name ?? MapName;
		}

		/// <summary>
		/// The data sets of a data space, found by name; the first is the main one, whose name is
		/// null.
		/// </summary>
		public sealed class DataSetMapList : List<DataSetMap>
		{
			public DataSetMap this[string name]
			{
				get { return Find(map => map.Name == name); }
			}

			public bool Contains(string name)
			{
				return Exists(map => map.Name == name);
			}

			public bool Remove(string name)
			{
				return RemoveAll(map => map.Name == name) > 0;
			}
		}
	}
}
