using System;
using CyraVex.Client;

namespace CyraVex.Certificate.Objects
{
	/// <summary>
	/// A repository the login offers: its database (ServerType, Server, Catalog) and the licence's
	/// database Id and type. The certificate service lists them; the login form shows Name.
	/// </summary>
	[Serializable]
	public class Registration : ICloneable
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Server { get; set; }
		public string Catalog { get; set; }
		public ConfigurationInfo.DatabaseType ServerType { get; set; }
		public CyraVex.Certificate.Licenses.Enums.DatabaseType Type { get; set; }

		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>The same registration: same Id on the same server and catalog.</summary>
		public override bool Equals(object obj)
		{
			Registration r = obj as Registration;
			return r != null && r.Id == Id && r.Server == Server && r.Catalog == Catalog;
		}

		public override int GetHashCode()
		{
			return Id;
		}
	}
}
