/*
 * Values held by ILoopBack's read-write State property: Current or Changed.
 */
namespace CyraVex.Explorer.PlugIn
{
	public enum StreamState
	{
		Current, Changed
	}
}
