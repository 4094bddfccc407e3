using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Monitor
    /// </summary>
    internal class MonitorProxy : IMonitorProxy
    {
        /// <summary>
        /// Queries the monitor.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <returns>The monitor</returns>
        public Monitor QueryMonitor(IGeminiRequestContext requestContext, string monitorId)
        {
            // The monitor id is passed unchanged. Lookup failures surface from the business layer.
            return Monitor.QueryMonitor(requestContext, monitorId);
        }
    }
}
