/*
 * Pool limits: the open connection cap and a close timeout in milliseconds.
 */
namespace VideoOS.UI.Common.Data.ConnectionPool
{
    public interface IConnectionPoolSettings
    {
        int CloseConnectionsTimeoutMs { get; set; }
        int MaxActiveConnections { get; set; }
    }
}
