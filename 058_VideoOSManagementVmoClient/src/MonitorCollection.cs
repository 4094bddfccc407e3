/*
 * Typed collection of monitors whose items are fetched by the loader delegate given to its
 * internal constructor, such as VideoWall.LoadMonitors.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class MonitorCollection : VmoObjectGuidBasedCollection<Monitor>
    {
        internal MonitorCollection(LoadMethod loadMonitors,
            VmoObject parent, bool isInitialized) :
            base(loadMonitors.Invoke, parent, isInitialized)
        {
        }
    }
}
