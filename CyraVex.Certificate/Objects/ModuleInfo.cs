using System;
using static CyraVex.Certificate.Licenses.Enums;

namespace CyraVex.Certificate.Objects
{
	/// <summary>The usage of one licensed module: its licence count and who uses it now.</summary>
	[Serializable]
	public class ModuleInfo
	{
		public ModuleType Module { get; set; }
		public int Count { get; set; }
		public Identity[] Usage { get; set; }
	}

	/// <summary>One user of a licence: Windows name, CyraVex user name and machine.</summary>
	[Serializable]
	public class Identity
	{
		public string WindowsName { get; set; }
		public string UserName { get; set; }
		public string MachineName { get; set; }
	}
}
