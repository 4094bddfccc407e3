using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Applications and services need to implement this class when a deleted state is to be sent to the MobileService.
    /// When an application is updated or uninstalled applications or services should delete related states.
    /// If same application is removed like moved to another Recording Servers which is running on the same machine
    /// at the same time, other application instances should not send the deleted state. Then Management Server
    /// might remove the wrong state.
    /// </summary>
    public class DeletedCounterStateData : CounterStateChangeData
    {
    }
}
