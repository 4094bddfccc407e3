/*
 * Chooses the wrapper by runtime type: a DRARIVELEvent becomes a VMOEvent and a
 * DRARIVELDeviceEvent becomes a VMODeviceEvent.
 */
using VideoOS.Management.VmoClient;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    internal static class VMOEventFactory
    {
        internal static IVMOEvent CreateEvent(PluginEvent vmoEvent)
        {
            if (vmoEvent is DRARIVELEvent drarivelEvent)
            {
                return new VMOEvent(drarivelEvent);
            }

            if (vmoEvent is DRARIVELDeviceEvent drarivelDeviceEvent)
            {
                return new VMODeviceEvent(drarivelDeviceEvent);
            }

            // Any other event type yields null, so callers must check the result.
            return null;
        }
    }
}
