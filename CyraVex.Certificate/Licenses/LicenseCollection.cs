using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace CyraVex.Certificate.Licenses
{
	/// <summary>
	/// The collection of licenses
	/// </summary>
	public class LicenseCollection : List<License>, IXmlSerializable
	{
		/// <summary>
		/// The XML schema element tag name
		/// </summary>
		public const string TAG = "Licenses";

		/// <summary>
		/// Adds an object to the end of the list.
		/// </summary>
		/// <param name="item">The object to be added to the end of the list. 
		/// The value can be null for reference types.</param>
		public new void Add(License item)
		{
			// Every insert re-sorts the whole list, so the collection stays ordered by
			// CompareLicenses; indexes taken before an Add may point at a different license
			// afterwards.
			base.Add(item);

			Sort(CompareLicenses);
		}

		/// <summary>
		/// Adds the elements of the specified collection to the end of the list.
		/// </summary>
		/// <param name="collection">The collection whose elements should be added to the end of the list. 
		/// The collection itself cannot be null, but it can contain elements that are null, if type T is a reference type.</param>
		public new void AddRange(IEnumerable<License> collection)
		{
			// One sort after the batch instead of one per item; the list is ordered again once
			// this returns.
			base.AddRange(collection);

			Sort(CompareLicenses);
		}

		/// <summary>
		/// Get the module licenses collection
		/// </summary>
		/// <returns>the module licenses collection</returns>
		public IEnumerable<ModuleLicense> GetModuleLicenses()
		{
			foreach (License lic in this)
			{
				if (lic is ModuleLicense)
				{
					yield return lic as ModuleLicense;
				}
			}
		}

		/// <summary>
		/// Get the database licenses collection
		/// </summary>
		/// <returns>the database licenses collection</returns>
		public IEnumerable<DatabaseLicense> GetDatabaseLicenses()
		{
			foreach (License lic in this)
			{
				if (lic is DatabaseLicense)
				{
					yield return lic as DatabaseLicense;
				}
			}
		}

		/// <summary>
		/// Get the function licenses collection
		/// </summary>
		/// <returns>the function licenses collection</returns>
		public IEnumerable<FunctionLicense> GetFunctionLicenses()
		{
			foreach (License lic in this)
			{
				if (lic is FunctionLicense)
				{
					yield return lic as FunctionLicense;
				}
			}
		}

		#region IXmlSerializable 成员

		/// <summary>
		/// IXmlSerializable
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// read XML element
		/// </summary>
		/// <param name="reader">XmlReader</param>
		public void ReadXml(XmlReader reader)
		{
			// Clear before reading, so reading into a populated collection replaces its contents
			// rather than merging.
			Clear();

			// The reader must already sit on the Licenses start element; otherwise the collection
			// is left empty.
			if (reader.Name == TAG)
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						License license = null;
						// Element names are matched against the LicenseType names, so renaming an
						// enum member breaks reading of existing XML.
						if (reader.Name == Enums.LicenseType.Module.ToString())
						{
							license = new ModuleLicense();
						}
						else if (reader.Name == Enums.LicenseType.Database.ToString())
						{
							license = new DatabaseLicense();
						}
						else if (reader.Name == Enums.LicenseType.Function.ToString())
						{
							license = new FunctionLicense();
						}
						// Unknown element names are skipped instead of failing the whole read.
						if (license != null)
						{
							license.ReadXml(reader);
							// Goes through the sorting Add, so the loaded order follows
							// CompareLicenses rather than the document order.
							Add(license);
						}

					}
					else if (reader.Name == TAG && reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
				}

			}

		}

		/// <summary>
		/// Write XML element
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		public void WriteXml(XmlWriter writer)
		{
			// An empty collection writes nothing at all, not an empty Licenses element, so ReadXml
			// on that output finds no TAG and leaves the list empty.
			if (Count > 0)
			{
				writer.WriteStartElement(TAG);

				foreach (License license in this)
				{
					license.WriteXml(writer);
				}

				writer.WriteFullEndElement();
			}
		}

		/// <summary>
		/// Compare two licenses for sort
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <returns>Comparison result of the specified objects,(-1,0,1)</returns>
		private static int CompareLicenses(License x, License y)
		{
			int result = 0;
			// Nulls sort after every license, and two nulls compare equal.
			if (x == null)
			{
				result = (y == null) ? 0 : 1;
			}
			else if (y == null)
			{
				result = -1;
			}
			else
			{
				// Orders first by license kind name, then by each license's ToString within a
				// kind, for example Database before Function before Module.
				result = string.Compare(x.TAG.ToString(), y.TAG.ToString());
				if (result == 0)
				{
					result = string.Compare(x.ToString(), y.ToString());
				}
			}

			return result;
		}


		#endregion
	}
}
