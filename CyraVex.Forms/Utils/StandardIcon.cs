/*
 * Identifies the standard icons that forms can request by name.
 */
using System.Windows.Forms;

namespace CyraVex.Forms.Utils
{
	public enum StandardIcon
	{
		ServerService, Databases, GlobalServer
	}
}
