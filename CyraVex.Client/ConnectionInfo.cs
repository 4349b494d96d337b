using System;

namespace CyraVex.Client
{
	/// <summary>
	/// Where to connect: a database server (Server, Database, Login, Password) or a portal service
	/// (ServicePath, ServiceId)
	/// </summary>
	[Serializable]
	public class ConnectionInfo
	{
		public string Server { get; set; }

		/// <summary>
		/// For Oracle "service\schema"
		/// </summary>
		public string Database { get; set; }

		/// <summary>
		/// An empty login stands for Windows (SQL Server) or external (Oracle) authentication.
		/// </summary>
		public string Login { get; set; }

		public string Password { get; set; }

		public string ApplicationName { get; set; }

		public string ServicePath { get; set; }

		public string ServiceId { get; set; }

		/// <summary>
		/// The schema part of Database ("service\schema"), null without one
		/// </summary>
		public string DatabaseSchema
		{
			get
			{
				int index = Database == null ? -1 : Database.LastIndexOf('\\');
				return index > 0 ? Database.Substring(index + 1) : null;
			}
		}
	}
}
