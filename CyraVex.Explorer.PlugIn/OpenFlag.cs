/*
 * Option for the four-argument ILoopBack.OpenDocument overload: None or Link.
 */
namespace CyraVex.Explorer.PlugIn
{
    public enum OpenFlag
	{
		None, Link
	}
}
