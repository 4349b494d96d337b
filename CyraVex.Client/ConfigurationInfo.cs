/*
 * Groups a client configuration into four serializable parts: connection kind, database kind,
 * application-role security and licence data. Each part is created with the object, and a property
 * reads or replaces it.
 */
using System;

namespace CyraVex.Client
{
	[Serializable]
	public class ConfigurationInfo
	{
		#region ConnectionType
		[Serializable]
		public enum ConnectionType
		{
			Local,
			Uri
		}
		#endregion

		#region DatabaseType
		[Serializable]
		public enum DatabaseType
		{
			SqlServer,
			Oracle,
			SqlCE,
			// Read by CyraVex.Objects (WinCC, Other: no warehouse tables) and CyraVex.DataSpace.Manager (OLAP: client-side provider)
			WinCC,
			OLAP,
			Other
		}
		#endregion

		
			#region class ConnectionConf
			[Serializable]			
			public class ConnectionConf
			{
				/// <summary>
				/// Left unset, Type is Local, the enum's first value.
				/// </summary>
				public ConnectionType Type;
			}
			#endregion

		#region class DatabaseConf
		[Serializable]
		public class DatabaseConf
		{
			/// <summary>
			/// Left unset, Type is SqlServer, the enum's first value.
			/// </summary>
			public DatabaseType Type;
		}
		#endregion

		#region class SecurityConf
		[Serializable]
		public class SecurityConf
		{
			public string ApplicationRoleString;
			/// <summary>
			/// A new SecurityConf has the role on, while ApplicationRoleString starts null.
			/// </summary>
			public bool ApplicationRoleEnabled = true;
		}
		#endregion

		#region class LicenseConf
		[Serializable]
		public class LicenseConf
		{
			public string DatabaseType;
			public string DatabaseName;
			/// <summary>
			/// Watermark and Info start empty rather than null; DatabaseId starts at -1.
			/// </summary>
			public string Watermark = string.Empty;
			public string Info = string.Empty;
			public int DatabaseId = -1;
		}
		#endregion

		
			public ConnectionConf Connection
			{
				get {return connection;}
				set {connection = value;}
			}

		public DatabaseConf Database
		{
			get {return database;}
			set {database = value;}
		}

		public SecurityConf Security
		{
			get {return security;}
			set {security = value;}
		}

		public LicenseConf License
		{
			get {return license;}
			set {license = value;}
		}

		/// <summary>
		/// The four parts exist from construction, though a setter may still replace one with null.
		/// </summary>
		private ConnectionConf connection = new ConnectionConf();
		private DatabaseConf database = new DatabaseConf();
		private SecurityConf security = new SecurityConf();
		private LicenseConf license = new LicenseConf();
	}
}
