/*
 * Turns stored connection information into short-lived DatabaseConnection objects. Each
 * ExecuteRetryable overload creates one, passes it to the caller's delegate inside
 * DatabaseConnection's retry call, and disposes it when that call returns or throws. The overloads
 * without a token pass CancellationToken.None. The same logger, or null, goes to every connection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace VideoOS.Utilities.Database;

/// <summary>
/// Hands out connections to the database that the connection information names and runs work on
/// them with DatabaseConnection's retries; each call gets its own connection, closed afterwards.
/// </summary>
public sealed class SqlConnectionManager : ISqlConnectionManager
{
    private readonly IDatabaseConnectionInfo _connectionInfo;

    public SqlConnectionManager(IDatabaseConnectionInfo connectionInfo)
        : this(connectionInfo, null)
    {
    }

    public SqlConnectionManager(IDatabaseConnectionInfo connectionInfo, VideoOS.Diagnostics.Logging.ILog logger)
    {
        _connectionInfo = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));
        // A legacy ILog is adapted to ILogger once, here. A null logger leaves Logger null, and
        // that null is then passed to every connection.
        Logger = logger == null ? null : new VideoOS.Utilities.Telemetry.LegacyLogWrapper(logger);
    }

    public string DatabaseName => _connectionInfo.DatabaseName;

    public string ServerName => _connectionInfo.ServerName;

    public ILogger Logger { get; }

    public IDatabaseConnectionInfo GetConnectionInfo() => _connectionInfo;

    /// <summary>
    /// Each call builds a new connection that the caller owns and must dispose. The
    /// ExecuteRetryable methods dispose theirs themselves.
    /// </summary>
    public DatabaseConnection GetSqlConnection() => new DatabaseConnection(_connectionInfo.ConnectionString, Logger);

    public void ExecuteRetryable(Action<DatabaseConnection> action, CancellationToken cancellationToken)
    {
        using var connection = GetSqlConnection();
        // The delegate closes over this one connection, so every retry reuses the same connection
        // object instead of getting a new one.
        connection.ExecuteRetryable(() => action(connection), cancellationToken);
    }

    public void ExecuteRetryable(Action<DatabaseConnection> action) => ExecuteRetryable(action, CancellationToken.None);

    public T ExecuteRetryable<T>(Func<DatabaseConnection, T> func, CancellationToken cancellationToken)
    {
        using var connection = GetSqlConnection();
        return connection.ExecuteRetryable(() => func(connection), cancellationToken);
    }

    public T ExecuteRetryable<T>(Func<DatabaseConnection, T> func) => ExecuteRetryable(func, CancellationToken.None);

    public async Task<T> ExecuteRetryableAsync<T>(Func<DatabaseConnection, Task<T>> func, CancellationToken cancellationToken)
    {
        using var connection = GetSqlConnection();
        // Awaiting inside the using keeps the connection alive until the work finishes. Returning
        // the task without awaiting would dispose the connection while the work could still be
        // running.
        return await connection.ExecuteRetryableAsync(() => func(connection), cancellationToken);
    }

    public Task<T> ExecuteRetryableAsync<T>(Func<DatabaseConnection, Task<T>> func) => ExecuteRetryableAsync(func, CancellationToken.None);

    public async Task ExecuteRetryableAsync(Func<DatabaseConnection, Task> action, CancellationToken cancellationToken)
    {
        using var connection = GetSqlConnection();
        await connection.ExecuteRetryableAsync(() => action(connection), cancellationToken);
    }

    public Task ExecuteRetryableAsync(Func<DatabaseConnection, Task> action) => ExecuteRetryableAsync(action, CancellationToken.None);
}
