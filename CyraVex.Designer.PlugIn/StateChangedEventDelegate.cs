/*
 * Declares ConnectionStateChanged, a parameterless void delegate, which is the handler type for
 * ILoopBack.OnConnectionStateChanged.
 */
namespace CyraVex.Designer.PlugIn
{
    public delegate void ConnectionStateChanged();
}
