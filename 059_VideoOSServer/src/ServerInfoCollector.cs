using System;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// The identity under which the running management server writes its log entries: the id of
    /// its site and the name of its machine (as its other log entries name it).
    /// </summary>
    internal sealed class ServerInfoCollector : IInfoCollector
    {
        public Guid ManagementServerId()
        {
            return Server.Instance?.HomeSiteId ?? Guid.Empty;
        }

        public string ManagementServerName()
        {
            return Environment.MachineName;
        }
    }
}
