using System.ServiceModel;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.Client
{
    // This file decorates the ServerProxyService generated proxy service client.
    //
    // Use this to edit the log behavior if it seems to catch too many log messages.

    /// <summary>
    /// The service proxy service client.
    /// </summary>
    public partial class ServerProxyServiceClient : System.ServiceModel.ClientBase<global::VideoOS.Administration.Client.IServerProxyService>, global::VideoOS.Administration.Client.IServerProxyService 
    {
        /// <summary>
        /// This is internal and passes the batch unchanged to the LogLogs operation, so every entry
        /// goes in a single call.
        /// </summary>
        internal void Log(LogEntry[] logEntries)
        {
            LogLogs(logEntries);
        }
    }
}
