/*
 * Reads and updates log retention settings on the log service found among the registered servers.
 * Each public call builds a fresh handler through ConstructHandler, pointed at the first
 * registered log server's first address, and does nothing when no such server is registered. The
 * query returns null on failure. The update reads the current retentions first, writes only when
 * one of them differs, and rethrows failures after tracing them.
 */
using System;
using VideoOS.Common.Services;
using VideoOS.LogServer.Communication.LogConfiguration;
using DebugLogging;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    internal class LogServerConfigurationComponent : GeminiResourceComponent, ILogServerConfigurationComponent
    {
        /// <summary>
        /// Returns null when no log service is registered. Otherwise it uses only the first server
        /// and that server's first address, so it expects that server to list at least one address.
        /// </summary>
        private ILogConfigurationHandler ConstructHandler()
        {
            RegisteredServer[] registeredServers = this.RequestContext.CreateRegisteredServerComponent().QueryRegisteredServersByType(ServiceTypes.ServiceType_LogService);
            if (registeredServers != null && registeredServers.Length > 0)
            {
                string uri = registeredServers[0].Addresses[0].URL;
                return LogConfigurationHandlerFactory.Create(new VideoOS.Utilities.Telemetry.LegacyILogAdapter(DebugLogging.LoggerFactory.CreateLogger("Application")), new Uri(uri));
            }
            return null;
        }

        public VideoOS.LogServer.Communication.LogConfigurationServiceReference.LogRetentions QueryLogServerConfiguration()
        {
            ILogConfigurationHandler handler = ConstructHandler();
            
            if (handler != null)
            {
                try
                {
                    // System.Threading.Tasks.Task.Run moves the async call off the caller's context before blocking on
                    // Result, so a faulted call surfaces as AggregateException.
                    return System.Threading.Tasks.Task.Run(() => handler.GetLogRetentionsAsync()).Result;
                }
                catch (AggregateException ex)
                {
                    // A failed read is only traced, and the caller then gets null, the same result
                    // as when no log server is registered.
                    GeminiTrace.Info("Unable to configurate LogServer:" + ex.Message);
                }

            }

            return null;
        }

        public void UpdateLogServerConfiguration(VideoOS.LogServer.Communication.LogConfigurationServiceReference.LogRetentions logRetentions)
        {
            ILogConfigurationHandler handler = ConstructHandler();
            if (handler != null)
            {
                try
                {
                    var logRetentionsFromServer = handler.GetLogRetentionsAsync().Result;
                    // The write is skipped when the system, audit and rule retentions all already
                    // match. For example, reading back 30/30/30 against 30/30/30 sent means
                    // nothing is sent.
                    if (logRetentionsFromServer.SystemLogRetention != logRetentions.SystemLogRetention || logRetentionsFromServer.AuditLogRetention != logRetentions.AuditLogRetention || logRetentionsFromServer.RuleLogRetention != logRetentions.RuleLogRetention)
                    {
                        // The returned task is waited on, so a failure of the update itself
                        // reaches the catch below.
                        handler.UpdateLogRetentionsAsync(logRetentions).Wait();
                    }
                }
                catch (AggregateException ex)
                {
                    GeminiTrace.Info("Unable to configurate LogServer:" + ex.Message);
                    // Unlike the query, a failed update is rethrown after tracing so the caller
                    // sees it.
                    throw;
                }
            }
        }
    }
}
