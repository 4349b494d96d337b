/*
 * Parameterless callback type used by ILoopBack's OnStateChanged event.
 */
namespace CyraVex.Explorer.PlugIn
{
	public delegate void StateChanged();
}
