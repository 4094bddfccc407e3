using VideoOS.Common.Integration;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Codeless plugin events
    /// </summary>
    public interface ISystemMonitorEventQueueService
    {
        /// <summary>
        /// Gets the event queue.
        /// </summary>
        /// <value>
        /// The event queue.
        /// </value>
        BulkProcessor<PluginEventInfo> EventQueue { get; }
    }
}
