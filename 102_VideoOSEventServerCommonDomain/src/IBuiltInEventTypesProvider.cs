using System.Collections;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Interface defining the hardcoded raw IDs of all native Event Types from the Events section of the Management Application that are defined in vManagementHost.msg
    /// </summary>
    public interface IBuiltInEventTypesProvider
    {
        /// <summary>
        /// Both return a non-generic IEnumerable, so consumers must cast each item themselves.
        /// </summary>
        IEnumerable RecorderEventIds();
        IEnumerable WebServiceEventIds();
    }
}
