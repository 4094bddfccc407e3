/*
 * Wraps one SqlConnection behind the DbConnection API. The connection is created closed and opened
 * on demand when a command, transaction, schema or server version is requested, and failures while
 * opening, reading schema or starting a transaction reach callers as DatabaseException through
 * DatabaseHelper. The most recently begun transaction is kept, and each command created afterwards
 * is bound to it until ClearTransaction drops it. The ExecuteRetryable methods run a caller's
 * delegate in a loop and pass its errors to ShouldRetry, which matches (Number, Class) pairs
 * against two fixed tables and may replace the SqlConnection before the next attempt. Nested
 * retryable calls share one retry counter and a stack of levels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;

namespace VideoOS.Utilities.Database;

public sealed class DatabaseConnection : DbConnection
{
    private SqlConnection _connection;
    private readonly string _connectionString;
    private readonly SqlCredential _credential;
    /// <summary>
    /// Set by the latest BeginTransaction; CreateCommand and CreateCommandAsync copy its
    /// SqlTransaction into each new command.
    /// </summary>
    private DatabaseTransaction _transaction;

    /// <summary>
    /// Counts failed attempts across all nested retryable levels. ShouldRetry compares it with
    /// MaxRetryAttempts, and it is reset only when the outermost level starts.
    /// </summary>
    private int _retryCount;
    /// <summary>
    /// Holds one entry per active ExecuteRetryable level, pushed on entry and popped on exit. An
    /// entry is true when no transaction was set as that level began.
    /// </summary>
    private readonly Stack<bool> _retryBlockOwnsTransaction = new();

    private readonly ILogger _logger;

    /// <summary>
    /// The credential may be null, as the other constructors pass. The SqlConnection is created
    /// here but not opened.
    /// </summary>
    public DatabaseConnection(string connectionString, SqlCredential credential, ILogger logger)
    {
        _connectionString = connectionString;
        _credential = credential;
        _logger = logger;
        ResetConnection();
    }

    public DatabaseConnection(string connectionString, ILogger logger) : this(connectionString, null, logger)
    {
    }

    /// <summary>
    /// A null legacy logger stays null, so every log call below is skipped through the
    /// null-conditional operator; otherwise it is wrapped as an ILogger.
    /// </summary>
    public DatabaseConnection(string connectionString, VideoOS.Diagnostics.Logging.ILog logger)
        : this(connectionString, null, logger == null ? null : new VideoOS.Utilities.Telemetry.LegacyLogWrapper(logger))
    {
    }

    /// <summary>
    /// Builds a fresh, closed SqlConnection from the stored string and credential; the caller
    /// disposes any previous one.
    /// </summary>
    private void ResetConnection()
    {
        _connection = new SqlConnection(_connectionString, _credential);
    }

    /// <summary>
    /// Opens only when the Open flag is missing, so repeated calls reuse an open connection. A
    /// failure to open comes back as DatabaseException from Open.
    /// </summary>
    private SqlConnection GetConnectionEnsureOpen()
    {
        if (!State.HasFlag(ConnectionState.Open))
        {
            Open();
        }

        return _connection;
    }

    /// <summary>
    /// Async counterpart. OpenAsync is awaited inside WrapSqlExceptionAsync, so a SqlException
    /// raised while opening is rethrown as DatabaseException.
    /// </summary>
    private async Task<SqlConnection> GetConnectionEnsureOpenAsync()
    {
        if (!State.HasFlag(ConnectionState.Open))
        {
            await DatabaseHelper.WrapSqlExceptionAsync(_connection.OpenAsync);
        }

        return _connection;
    }

    /// <summary>
    /// Commands created after this call carry no transaction.
    /// </summary>
    internal void ClearTransaction()
    {
        _transaction = null;
    }

    private static void CheckNoActiveTransactions()
    {
    }

    /// <summary>
    /// Lists (Number, Class) pairs taken as a lost connection. Both parts must match, so a listed
    /// number with another class is not retried; this is why 10054 appears twice.
    /// </summary>
    private static readonly (int, int)[] ConnectionErrors =
    {
        (926, 14),
        (4060, 11),
        (40197, 17),
        (40501, 20),
        (40613, 17),
        (49918, 16),
        (49919, 16),
        (49920, 16),
        (4221, 16),
        (615, 21),
        (10054, 20),
        (10054, 16),
        (10053, 20),
        (596, 16),
        (64, 20),
        (233, 20),
        (983, 14),
        (976, 14)
    };

    // Actually, any query that takes a lock!
    // Our query may not be idempotent but its likely to work the second time
    private static (int, int)[] RetryableQueryErrors =
    {
        (1205, 13),
        (8645, 17),
        (8628, 17),
        (3960, 16),
        (3961, 16)
    };

    /// <summary>
    /// Public and static, so a change affects every instance. With 9, retries happen while
    /// _retryCount is 0 through 8, giving at most 10 runs of the delegate.
    /// </summary>
    public static int MaxRetryAttempts = 9;
    /// <summary>
    /// Milliseconds waited before each retry. With the defaults, a delegate that always fails waits
    /// 9 × 300 = 2700 ms in total before its error escapes.
    /// </summary>
    public static int RetryAttemptDelay = 300;

    /// <summary>
    /// Returns false at once when more than one level is active and the innermost began inside a
    /// transaction, so the error reaches the enclosing level. A match in the query table retries as
    /// is while attempts remain. A closed connection or a match in the connection table replaces
    /// the SqlConnection. With an empty error list, as from a DatabaseException without an inner
    /// SqlException, only the closed-connection case can retry.
    /// </summary>
    private bool ShouldRetry(DatabaseError[] errors)
    {
        if (_retryBlockOwnsTransaction.Count > 1 && !_retryBlockOwnsTransaction.Peek()) return false;

        var retry = (_retryCount < MaxRetryAttempts) && _connection != null;
        // When attempts are used up, this branch logs and falls through. The connection check then
        // also returns false, because retry is still false.
        if (errors.Any(e => RetryableQueryErrors.Contains((e.Number, e.Class))))
        {
            if (retry)
            {
                _logger?.LogWarning("Retrying operation after receieving query error {ErrorMessage}",
                    string.Join(",", errors.Select(e => $"E={e.Number},C={e.Class}\n")));
                return true;
            }

            _logger?.LogError("Unable to execute operation after receiving query error after {RetryCount} retries",_retryCount);
        }

        if (!State.HasFlag(ConnectionState.Open) || errors.Any(e => ConnectionErrors.Contains((e.Number, e.Class))))
        {
            if (retry)
            {
                try
                {
                    // The new SqlConnection is stored before the old one is disposed, and any
                    // failure here is swallowed so the retry still proceeds. Commands built
                    // earlier keep the old connection, so the delegate must create its commands
                    // inside itself to use the new one.
                    var oldConnection = _connection;
                    ResetConnection();
                    oldConnection.Dispose();
                }
                catch
                {
                }

                _logger?.LogWarning("Retrying operation after loosing connection to the database {ErrorMessage}",
                    string.Join(",", errors.Select(e => $"E={e.Number},C={e.Class}\n")));
                return true;
            }

            _logger?.LogError("Unable to establish connection to the database after {RetryCount} retries.",_retryCount);
        }

        return false;
    }

    /// <summary>
    /// Pushes whether this level began outside a transaction. The first level, with a stack count
    /// of 1, also resets _retryCount to zero, so each outermost call gets the full
    /// MaxRetryAttempts.
    /// </summary>
    private void IncrementRetryLevel()
    {
        _retryBlockOwnsTransaction.Push(_transaction == null);
        if (_retryBlockOwnsTransaction.Count == 1)
        {
            _retryCount = 0;
            ThrowOnTransactionStartedBeforeRetryableAction();
            return;
        }
    }

    /// <summary>
    /// Runs from the finally blocks, so the stack stays balanced after success, rethrow or
    /// cancellation.
    /// </summary>
    private void DecrementRetryLevel()
    {
        ThrowOnTransactionNotProperlyEnded();
        _retryBlockOwnsTransaction.Pop();
    }

    private static void ThrowOnTransactionNotProperlyEnded()
    {
    }

    private static void ThrowOnTransactionStartedBeforeRetryableAction()
    {
    }

    /// <summary>
    /// Empties every SqlClient connection pool in the process, not only the one this connection
    /// uses.
    /// </summary>
    public static void ClearAllPools()
    {
        SqlConnection.ClearAllPools();
    }

    /// <summary>
    /// Fixed at construction; ResetConnection reuses it for each replacement connection.
    /// </summary>
    public override string ConnectionString
    {
        get { return _connectionString; }
        set { throw new InvalidOperationException("Must set the ConnectionString in the constructor"); }
    }

    /// <summary>
    /// Reads from the current SqlConnection without opening it, unlike ServerVersion below.
    /// </summary>
    public override string Database
    {
        get { return _connection.Database; }
    }

    public override string DataSource
    {
        get { return _connection.DataSource; }
    }

    public override string ServerVersion
    {
        get { return GetConnectionEnsureOpen().ServerVersion; }
    }

    /// <summary>
    /// Reflects whichever SqlConnection is current, which can change after ShouldRetry replaces it.
    /// </summary>
    public override ConnectionState State
    {
        get { return _connection.State; }
    }

    public override void ChangeDatabase(string databaseName)
    {
        throw new NotImplementedException("ChangeDatabase");
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
        throw new NotImplementedException("BeginDbTransaction");
    }

    /// <summary>
    /// Routes the base-class factory through CreateCommand, so it also opens the connection and
    /// binds the current transaction.
    /// </summary>
    protected override DbCommand CreateDbCommand()
    {
        return CreateCommand();
    }

    public override void Open()
    {
        DatabaseHelper.WrapSqlException(_connection.Open);
    }

    /// <summary>
    /// The finally closes the connection even if the check throws. The object is kept, so the next
    /// GetConnectionEnsureOpen reopens it.
    /// </summary>
    public override void Close()
    {
        if (_connection != null)
        {
            try
            {
                CheckNoActiveTransactions();
            }
            finally
            {
                _connection.Close();
            }
        }
    }

    /// <summary>
    /// Clears the field before disposing, so a second call finds null and does nothing.
    /// </summary>
    private void DisposeConnection()
    {
        if (_connection != null)
        {
            try
            {
                CheckNoActiveTransactions();
            }
            finally
            {
                var sq = _connection;
                _connection = null;
                sq.Dispose();
            }
        }
    }

    /// <summary>
    /// Cleanup happens only when disposing is true; a call with false does nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposeConnection();
            GC.SuppressFinalize(this);
        }
    }

    public override DataTable GetSchema()
    {
        return DatabaseHelper.WrapSqlException(GetConnectionEnsureOpen().GetSchema);
    }

    public override DataTable GetSchema(string collectionName)
    {
        return DatabaseHelper.WrapSqlException(() => GetConnectionEnsureOpen().GetSchema(collectionName));
    }

    /// <summary>
    /// Opens the connection if needed, starts a SqlTransaction and keeps the wrapper, replacing any
    /// previously kept one.
    /// </summary>
    public DatabaseTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
        _transaction = new DatabaseTransaction(this,
            DatabaseHelper.WrapSqlException(() => GetConnectionEnsureOpen().BeginTransaction(isolationLevel)));
        return _transaction;
    }

    public DatabaseTransaction BeginTransaction()
    {
        _transaction =
            new DatabaseTransaction(this, DatabaseHelper.WrapSqlException(() => GetConnectionEnsureOpen().BeginTransaction()));
        return _transaction;
    }

    /// <summary>
    /// Handlers attach to the SqlConnection that is current at that moment; a replacement made by
    /// ShouldRetry does not carry them over.
    /// </summary>
    public event SqlInfoMessageEventHandler InfoMessage
    {
        add => _connection.InfoMessage += value;
        remove => _connection.InfoMessage -= value;
    }

    /// <summary>
    /// Opens the connection before building the command. commandText may be null, as
    /// CreateCommand() passes.
    /// </summary>
    public DatabaseCommand CreateCommand(string commandText)
    {
        return new DatabaseCommand(new SqlCommand
        {
            Connection = GetConnectionEnsureOpen(), Transaction = _transaction?.Transaction, CommandText = commandText
        });
    }

    public async Task<DatabaseCommand> CreateCommandAsync(string commandText)
    {
        var command = new SqlCommand
        {
            Connection = await GetConnectionEnsureOpenAsync(), Transaction = _transaction?.Transaction,
            CommandText = commandText
        };
        return new DatabaseCommand(command);
    }

    public DatabaseCommand CreateCommand()
    {
        return CreateCommand(null);
    }

    public async Task<DatabaseCommand> CreateCommandAsync()
    {
        return await CreateCommandAsync(null);
    }

    public SqlCredential Credential
    {
        get { return _credential; }
    }

    /// <summary>
    /// Exposes the underlying SqlConnection, opening it first.
    /// </summary>
    public SqlConnection Connection
    {
        get { return GetConnectionEnsureOpen(); }
    }

    /// <summary>
    /// Checks cancellation before each attempt. Only DatabaseException and SqlException reach
    /// ShouldRetry; any other exception escapes at once. Example with defaults and a listed error
    /// on every attempt: attempts run at counts 0 through 9, and at count 9 ShouldRetry refuses, so
    /// throw rethrows the last error with its stack intact.
    /// </summary>
    public void ExecuteRetryable(Action action, System.Threading.CancellationToken cancellationToken)
    {
        IncrementRetryLevel();
        try
        {
            for (; ; )
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    action();
                    break;
                }
                catch (Exception e) when (e is DatabaseException or SqlException)
                {
                    // A DatabaseException supplies its stored errors, while a raw SqlException is
                    // converted one SqlError at a time.
                    var dbe = e is DatabaseException exception ? exception.Errors : ((SqlException)e).DatabaseErrors();
                    if (ShouldRetry(dbe))
                    {
                        // Cancellation during the wait surfaces as an AggregateException from Wait.
                        Task.Delay(RetryAttemptDelay, cancellationToken).Wait();
                        // Incremented after the wait, so a cancelled wait leaves the count
                        // unchanged.
                        _retryCount++;
                        continue;
                    }

                    throw;
                }
            }
        }
        finally
        {
            DecrementRetryLevel();
        }
    }

    /// <summary>
    /// Passes CancellationToken.None, so cancellation never ends the loop.
    /// </summary>
    public void ExecuteRetryable(Action action)
    {
        ExecuteRetryable(action, CancellationToken.None);
    }

    /// <summary>
    /// Runs the same loop as the Action overload and returns the delegate's result from the first
    /// successful attempt.
    /// </summary>
    public T ExecuteRetryable<T>(Func<T> func, CancellationToken cancellationToken)
    {
        IncrementRetryLevel();
        try
        {
            for (; ; )
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    return func();
                }
                catch (Exception e) when (e is DatabaseException or SqlException)
                {
                    var dbe = e is DatabaseException exception ? exception.Errors : ((SqlException)e).DatabaseErrors();
                    if (ShouldRetry(dbe))
                    {
                        Task.Delay(RetryAttemptDelay, cancellationToken).Wait();
                        _retryCount++;
                        continue;
                    }

                    throw;
                }
            }
        }
        finally
        {
            DecrementRetryLevel();
        }
    }

    public T ExecuteRetryable<T>(Func<T> func)
    {
        return ExecuteRetryable(func, CancellationToken.None);
    }

    /// <summary>
    /// Awaits the delay, so cancellation during the wait surfaces as an OperationCanceledException
    /// rather than the AggregateException of the synchronous forms.
    /// </summary>
    public async Task<T> ExecuteRetryableAsync<T>(Func<Task<T>> func, CancellationToken cancellationToken)
    {
        IncrementRetryLevel();
        try
        {
            for (; ; )
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    return await func();
                }
                catch (Exception e) when (e is DatabaseException or SqlException)
                {
                    var dbe = e is DatabaseException exception ? exception.Errors : ((SqlException)e).DatabaseErrors();
                    if (ShouldRetry(dbe))
                    {
                        await Task.Delay(RetryAttemptDelay, cancellationToken);
                        _retryCount++;
                        continue;
                    }

                    throw;
                }
            }
        }
        finally
        {
            DecrementRetryLevel();
        }
    }

    public async Task<T> ExecuteRetryableAsync<T>(Func<Task<T>> func)
    {
        return await ExecuteRetryableAsync(func, CancellationToken.None);
    }

    /// <summary>
    /// Async form without a result; it leaves the loop after the first successful await.
    /// </summary>
    public async Task ExecuteRetryableAsync(Func<Task> action, CancellationToken cancellationToken)
    {
        IncrementRetryLevel();
        try
        {
            for (; ; )
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    await action();
                    break;
                }
                catch (Exception e) when (e is DatabaseException or SqlException)
                {
                    var dbe = e is DatabaseException exception ? exception.Errors : ((SqlException)e).DatabaseErrors();
                    if (ShouldRetry(dbe))
                    {
                        await Task.Delay(RetryAttemptDelay, cancellationToken);
                        _retryCount++;
                        continue;
                    }

                    throw;
                }
            }
        }
        finally
        {
            DecrementRetryLevel();
        }
    }

    public async Task ExecuteRetryableAsync(Func<Task> action)
    {
        await ExecuteRetryableAsync(action, CancellationToken.None);
    }
}
