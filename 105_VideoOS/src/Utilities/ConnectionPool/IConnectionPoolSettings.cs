namespace VideoOS.Utilities.ConnectionPool
{
    /// <summary>
    /// Interface to connection pool settings object
    /// </summary>
    public interface IConnectionPoolSettings
    {
        /// <summary>
        /// Number of milliseconds to idle without any activity before closing a connection
        /// </summary>
        int CloseConnectionsTimeoutMs { get; set; }
        /// <summary>
        /// Number of connections open to systems at the same time at maximum
        /// </summary>
        int MaxActiveConnections { get; set; }
    }
}
