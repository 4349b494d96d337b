using System;

namespace CyraVex.Client
{
	/// <summary>
	/// The logged-in user (a row of s_user)
	/// </summary>
	[Serializable]
	public class UserInfo
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string FullName { get; set; }

		public bool Admin { get; set; }
	}
}
