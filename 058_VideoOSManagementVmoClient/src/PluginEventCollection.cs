/*
 * Typed PluginEvent collection whose internal constructor forwards the load delegate's Invoke,
 * parent object and initialized flag to the base.
 */
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of PluginEvent objects.
    /// </summary>
    public class PluginEventCollection : VmoObjectGuidBasedCollection<PluginEvent>
    {
        internal PluginEventCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
