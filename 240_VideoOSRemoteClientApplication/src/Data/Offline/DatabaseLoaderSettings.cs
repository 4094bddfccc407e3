/*
 * Holds connection pool settings: the close timeout in milliseconds and the maximum number of
 * active connections.
 */
using VideoOS.UI.Common.Data.ConnectionPool;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DatabaseLoaderSettings : IConnectionPoolSettings
    {
        public int CloseConnectionsTimeoutMs { get; set; }
        public int MaxActiveConnections { get; set; }
    }
}
