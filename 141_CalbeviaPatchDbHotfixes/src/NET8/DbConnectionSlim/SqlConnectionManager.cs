namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Hands out a new connection to the database that the connection information names.
/// </summary>
public sealed class SqlConnectionManager
{
    private readonly DatabaseConnectionInfo _connectionInfo;

    /// <param name="logger">Not used by this slim version; kept for its callers.</param>
    public SqlConnectionManager(DatabaseConnectionInfo connectionInfo, object? logger)
    {
        _connectionInfo = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));
    }

    public DatabaseConnection GetSqlConnection() => new(_connectionInfo.ConnectionString);
}
