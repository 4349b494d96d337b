/*
 * Parameterless callback type used by ILoopBack's OnConnectionStateChanged event.
 */
namespace CyraVex.Explorer.PlugIn
{
	public delegate void ConnectionStateChanged();
}
