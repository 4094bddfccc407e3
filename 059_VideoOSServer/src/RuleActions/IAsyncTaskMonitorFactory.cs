/*
 * Supplies IAsyncTaskMonitor instances through one factory method, so callers do not construct
 * them directly.
 */
using VideoOS.Management.VmoClient;

namespace VideoOS.Server.RuleActions
{
    internal interface IAsyncTaskMonitorFactory
    {
        IAsyncTaskMonitor CreateAsyncTaskMonitor();
    }
}
