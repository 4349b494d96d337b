using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Certificate.Licenses
{
	/// <summary>
	/// The module license
	/// </summary>
	public class ModuleLicense : License
	{
		private const string XML_ELEM_MODULES = "Modules";
		private const string XML_ATTR_ID = "Id";

		private Enums.ModuleType modules = Enums.ModuleType.NONE;

		/// <summary>
		/// contains modules
		/// </summary>
		public Enums.ModuleType Modules
		{
			get { return modules; }
			set { modules = value; }
		}

		/// <summary>
		/// Get the contained module collection
		/// </summary>
		/// <returns>The collection of contained modules</returns>
		public HashSet<Enums.ModuleType> GetUsedModules()
		{
			return GetUsedModules(modules);
		}

		/// <summary>
		/// TAG
		/// </summary>
		public override Enums.LicenseType TAG
		{
			get
			{
				return Enums.LicenseType.Module;
			}
		}

		/// <summary>
		/// read xml elements of license
		/// </summary>
		/// <param name="reader">XmlReader</param>
		protected override void ReadElements(XmlReader reader)
		{
			base.ReadElements(reader);

			// Reads the element text at the current position; an empty element yields NONE, and
			// Enum.Parse accepts comma-separated flag names such as "Report, Dashboard", throwing
			// on unknown names.
			string value = reader.ReadElementString();
			if (!string.IsNullOrEmpty(value))
				modules = (Enums.ModuleType)Enum.Parse(typeof(Enums.ModuleType), value);
			else
				modules = Enums.ModuleType.NONE;

		}

		/// <summary>
		/// Write XML elements of license
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		protected override void WriteElements(XmlWriter writer)
		{
			base.WriteElements(writer);

			// Nothing is written for NONE, matching ReadElements, which turns empty text into
			// NONE.
			if (modules != Enums.ModuleType.NONE)
				writer.WriteElementString(XML_ELEM_MODULES, modules.ToString());
		}


		/// <summary>
		/// to string
		/// </summary>
		/// <returns>to string</returns>
		public override string ToString()
		{
			// Flags format as comma-separated names, such as "Report, Cube"; this is the sort key
			// within module licenses.
			return modules.ToString();
		}

		#region static

		/// <summary>
		/// Get all modules
		/// </summary>
		/// <returns>all modules</returns>
		public static HashSet<Enums.ModuleType> GetAllModules()
		{
			HashSet<Enums.ModuleType> result = new HashSet<Enums.ModuleType>();

			foreach (Enums.ModuleType type in Enum.GetValues(typeof(Enums.ModuleType)))
			{
				// NONE is left out because it is zero and marks no module.
				if (type != Enums.ModuleType.NONE)
				{
					result.Add(type);
				}
			}

			return result;
		}

		/// <summary>
		/// Get the module collection contained in the module
		/// </summary>
		/// <param name="modType">The module to be checked</param>
		/// <returns>Contains the module collection</returns>
		public static HashSet<Enums.ModuleType> GetUsedModules(Enums.ModuleType modType)
		{
			HashSet<Enums.ModuleType> result = new HashSet<Enums.ModuleType>();

			// Each member whose bit overlaps modType is collected, so NONE is never included
			// because its AND is always zero; for example, 5 yields Report and Dashboard.
			foreach (Enums.ModuleType type in Enum.GetValues(typeof(Enums.ModuleType)))
			{
				if ((modType & type) != 0)
					result.Add(type);
			}

			return result;
		}

		#endregion


		/// <summary>
		/// content
		/// </summary>
		/// <returns>module license content</returns>
		public override object Content()
		{
			return modules;
		}
	}
}
