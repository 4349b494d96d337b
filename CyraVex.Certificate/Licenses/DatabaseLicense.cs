using System;
using System.Xml;

namespace CyraVex.Certificate.Licenses
{
	/// <summary>
	/// The database license
	/// </summary>
	public class DatabaseLicense : License
	{
		private const string XML_ATTR_DBTYPE = "DatabaseType";

		private Enums.DatabaseType dbType = Enums.DatabaseType.NONE;


		#region 属性

		/// <summary>
		/// TAG
		/// </summary>
		public override Enums.LicenseType TAG
		{
			get
			{
				return Enums.LicenseType.Database;
			}
		}

		/// <summary>
		/// Database type
		/// </summary>
		public Enums.DatabaseType DbType
		{
			get 
			{ 
				return dbType; 
			}
			set 
			{
				dbType = value;
			}
		}

		#endregion

		/// <summary>
		///write xml attributes
		/// </summary>
		protected override void WriteAttributes(XmlWriter writer)
		{
			base.WriteAttributes(writer);

			// NONE is never written; ReadAttributes maps a missing attribute back to NONE, so the
			// round trip is preserved.
			if (dbType != Enums.DatabaseType.NONE)
				writer.WriteAttributeString(XML_ATTR_DBTYPE, dbType.ToString());
		}

		/// <summary>
		/// read xml attributes
		/// </summary>
		protected override void ReadAttributes(XmlReader reader)
		{
			base.ReadAttributes(reader);

			// Attributes are read only when the reader is positioned on the Database element, so
			// calls on any other node leave dbType unchanged.
			if (reader.Name == TAG.ToString())
			{
				string value = reader.GetAttribute(XML_ATTR_DBTYPE);
				// Enum.Parse throws on a name that is not a DatabaseType member, so an unknown
				// value fails the whole read.
				if (!string.IsNullOrEmpty(value))
					dbType = (Enums.DatabaseType)Enum.Parse(typeof(Enums.DatabaseType), value);
				else
					dbType = Enums.DatabaseType.NONE;
			}
		}


		/// <summary>
		/// to string
		/// </summary>
		/// <returns>to string</returns>
		public override string ToString()
		{
			// This string is the secondary sort key used by LicenseCollection.
			return dbType.ToString();
		}

		/// <summary>
		/// content
		/// </summary>
		/// <returns>module license content</returns>
		public override object Content()
		{
			return dbType;
		}
	}
}
