/*
 * Keeps transaction sources, transactions and their lines in SQL Server by calling stored
 * procedures in the Transact schema, opening a new connection for each call. InitAsync has to run
 * first: it retries until the embedded SQL scripts succeed, stores the shutdown token that every
 * other method checks, and starts the background cleanup loop. Retention periods and expired flags
 * live only in memory, in concurrent dictionaries. The read methods turn a source's retention into
 * a cutoff timestamp for the procedures, and cleanup uses the same map to delete old rows in
 * batches and to purge sources flagged for deletion. A ReaderWriterLockSlim per source makes line
 * writers wait for live readers, and most database failures are logged and rethrown as
 * DatabaseException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.Server.Database.Exceptions;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Session;


namespace VideoOS.Transact.Server.Database
{
    /// <summary>
    /// Implementation of IDatabaseManager. Takes care of all database logic.
    /// </summary>
    class DatabaseManager : IDatabaseManager, ILiveTransactionLineProvider
    {
        /// <summary>
        /// Receives a message for every failure that is logged before an exception is rethrown or
        /// swallowed.
        /// </summary>
        private readonly ILog _log;
        /// <summary>
        /// Stays at default, which is never cancelled, until InitAsync stores the caller's token.
        /// Once that token is cancelled, every public method throws DatabaseException before it
        /// opens a connection, and the cleanup loop stops at its next check.
        /// </summary>
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Normal gap between cleanup passes. A new or shorter retention, or a source flagged for
        /// deletion, cancels the current wait so a pass runs at once.
        /// </summary>
        private static readonly TimeSpan _cleanupInterval = TimeSpan.FromHours(12);
        private readonly object _cleanupNowTokenLock = new object();
        /// <summary>
        /// Stays null until ScheduledCleanupAsync starts, so a Cancel made before InitAsync
        /// succeeds does nothing. After a cancelled wait it is replaced with a fresh source, so one
        /// trigger causes exactly one early pass.
        /// </summary>
        private CancellationTokenSource _cleanupNowTokenSource; // used by cleanup to forfeit wait in case of source retention length change, requires lock i.e. _cleanupNowTokenLock

        /// <summary>
        /// Holds one lock per source, created on first use through GetOrAdd. AddTransactionLine
        /// takes the write lock, and AcquireReadLockFor and ReleaseReadLockFor take the read lock.
        /// Entries are removed when a source is flagged deleted or is deleted.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ReaderWriterLockSlim> _liveSessionStarts = new ConcurrentDictionary<Guid, ReaderWriterLockSlim>();
        /// <summary>
        /// Retention period per source. A source counts as known to the read methods only while it
        /// has an entry here. The cutoff sent to the database is now minus this value, so a 7-day
        /// retention excludes rows created more than 7 days before the call.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TimeSpan> _sourceRetentions = new ConcurrentDictionary<Guid, TimeSpan>();
        /// <summary>
        /// Used as a set: only the keys matter and the stored values are always null. Read methods
        /// refuse a source listed here, while writes and retention-based cleanup still handle it.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, object> _expiredsourceIds = new ConcurrentDictionary<Guid, object>();

        /// <summary>
        /// Raised synchronously by AddTransactionLine while the source's write lock is held and
        /// before the database insert. Handlers therefore run on the writer's thread and see the
        /// line even if the insert later fails.
        /// </summary>
        public event EventHandler<TransactionLineEventArgs> TransactionLineAdded;
        /// <summary>
        /// Database manager focused on Transact server needs.
        /// </summary>
        /// <param name="log">
        /// </param>
        public DatabaseManager(ILog log)
        {
            // Opens no connection and starts no work; all of that waits for InitAsync.
            _log = log;
        }

        #region IDatabaseManager implementation
        /// <summary>
        /// Inits the database connection and database.
        /// </summary>
        /// <param name="cancellationToken">
        /// </param>
        /// <returns></returns>
        public async Task InitAsync(CancellationToken cancellationToken)
        {
            // Stored for the object's lifetime. Every later database call and the cleanup loop
            // observe this token rather than a token of their own.
            _cancellationToken = cancellationToken;

            // The loop ends in one of three ways: the scripts succeed, a failure is marked not
            // retryable, or the token is cancelled.
            while (!_cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // This connection is used only for the init scripts. It is disposed on every
                    // path out of the using block, including the early return.
                    using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                    {
                        await sqlConnection.OpenAsync(cancellationToken);
                        await InitDatabaseAsync(sqlConnection, cancellationToken);
                        // Not awaited, because the method is async void and runs until shutdown.
                        // It is started only after the scripts succeed, so cleanup never runs
                        // against a database that has not been initialised.
                        ScheduledCleanupAsync(_cleanupInterval);
                        _log.Info(this, "Database connection up running and database is initialized.");

                        return;
                    }
                }
                catch (DatabaseInitException initEx)
                {
                    // Retry is true only for a DatabaseException raised while the scripts run.
                    // Resource-loading failures are false, and then the method returns normally
                    // without starting cleanup, so the caller sees a completed task.
                    if (!initEx.Retry)
                    {
                        _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to initialize database with message: {0}\r\nClosing down...", initEx.Message));
                        return;
                    }
                }
                catch (SqlException sqlEx)
                {
                    // Covers failures to open the connection and any SqlException that escapes the
                    // scripts unwrapped. The loop then waits and tries again.
                    _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to connect to database with message: {0}\r\nRetrying in 15 seconds.", sqlEx.Message));
                }
                // A cancellation during this wait throws TaskCanceledException out of the method,
                // so the final line is reached only when the loop condition itself sees the
                // cancellation.
                await Task.Delay(15000, cancellationToken);
            }

            // Turns the loop ending after cancellation into an OperationCanceledException, so the
            // caller does not mistake shutdown for a successful init.
            _cancellationToken.ThrowIfCancellationRequested();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs the four groups of embedded scripts in a fixed order, with Schema first because
        /// objects created later inside that schema need it to exist. Each failure is turned into a
        /// DatabaseInitException that carries the retry decision InitAsync acts on.
        /// </summary>
        private async Task InitDatabaseAsync(SqlConnection sqlConnection, CancellationToken cancellationToken)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Resource names are the assembly name plus ".Database" plus the group suffix. For
                // an assembly named Foo, the tables group is looked up under Foo.Database.Tables.
                string prefix = string.Format("{0}.Database", assembly.GetName().Name);
                await DatabaseHelper.ExecuteEmbededSqlAsync(sqlConnection, prefix + ".Schema", assembly, cancellationToken);
                await DatabaseHelper.ExecuteEmbededSqlAsync(sqlConnection, prefix + ".Tables", assembly, cancellationToken);
                await DatabaseHelper.ExecuteEmbededSqlAsync(sqlConnection, prefix + ".Functions", assembly, cancellationToken);
                await DatabaseHelper.ExecuteEmbededSqlAsync(sqlConnection, prefix + ".Procedures", assembly, cancellationToken);
            }
            catch (DatabaseException dbEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - database exception. Exception: {0}\r\nRetrying in 15 seconds.", dbEx.Message));
                // Retryable, so InitAsync waits 15 seconds and runs all four groups again from the
                // start. The new exception carries the inner exception of dbEx, not dbEx itself.
                throw new DatabaseInitException(true, dbEx.Message, dbEx.InnerException);
            }
            catch (FileLoadException flEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - file load exception. Exception: {0}", flEx.Message));
                // The resource cannot be loaded, and retrying would not change that, so InitAsync
                // is told to give up.
                throw new DatabaseInitException(false, flEx.Message, flEx.InnerException);
            }
            catch (FileNotFoundException fnfEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - file not found. Exception: {0}", fnfEx.Message));
                // A missing file or resource is not retried either.
                throw new DatabaseInitException(false, fnfEx.Message, fnfEx.InnerException);
            }
            catch (BadImageFormatException bifEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - bad image format. Exception: {0}", bifEx.Message));
                // Marked not retryable, like the other loading failures.
                throw new DatabaseInitException(false, bifEx.Message, bifEx.InnerException);
            }
            catch (NotImplementedException niEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Database init: Failed to execute database scripts - not implemented exception. Exception: {0}", niEx.Message));
                // Marked not retryable, like the other loading failures.
                throw new DatabaseInitException(false, niEx.Message, niEx.InnerException);
            }
        }

        /// <summary>
        /// Types the parameter explicitly as DateTime2. Without this, a DateTime value is inferred
        /// as SqlDbType.DateTime, whose range starts in 1753 and whose precision is coarser, so
        /// early values such as DateTime.MinValue would be rejected.
        /// </summary>
        private static SqlParameter CreateDateTime2Parameter(string name, DateTime value)
        {
            return new SqlParameter(name, SqlDbType.DateTime2) { Value = value };
        }

        /// <summary>
        /// Updates the (in-memory) retention for a source. Expiration time for all cached transactions are updated in the database in the background using the interval.
        /// </summary>
        public void SetSourceRetention(Guid sourceId, TimeSpan retention)
        {
            // some or all are going to expire, so reschedule cleanup
            bool rescheduleCleanup = !_sourceRetentions.ContainsKey(sourceId) || retention < _sourceRetentions[sourceId];
            // The reschedule decision is made before the value is overwritten. A new source or a
            // shorter retention can push rows past the cutoff at once, while a longer one cannot.
            // For example, going from 10 days to 5 days triggers an early pass, but going from 5
            // to 10 days keeps the current wait.
            _sourceRetentions[sourceId] = retention;
            if (rescheduleCleanup)
            {
                lock (_cleanupNowTokenLock) // _cleanupNowTokenSource object must not change while _cleanupNowTokenSource.Cancel()
                {
                    // case: cleanup hasn't started yet or is in period-part of cleanup. Forfeit period sleep and restart cleanup.
                    _cleanupNowTokenSource?.Cancel();
                }
            }
        }

        /// <summary>
        /// Runs for the lifetime of the server. Each round waits the period, or less if triggered,
        /// then deletes expired data. DoCleanupAsync catches DatabaseException itself, so an
        /// ordinary database failure ends only that pass and not the loop.
        /// </summary>
        private async void ScheduledCleanupAsync(TimeSpan period)
        {
            lock (_cleanupNowTokenLock)
            {
                // Created under the lock because SetSourceRetention and SetSourceDeletedFlagAsync
                // may call Cancel on this field from other threads at the same time.
                _cleanupNowTokenSource = new CancellationTokenSource();  // set cancellation token to not cancelled
            }

            while (!_cancellationToken.IsCancellationRequested)
            {
                // The linked token fires on either shutdown or an early trigger. Disposing it
                // after each round removes its registrations from both long-lived tokens, so they
                // do not build up over time.
                using (CancellationTokenSource linkedTokenSource =
                    CancellationTokenSource.CreateLinkedTokenSource(_cancellationToken, _cleanupNowTokenSource.Token))
                {
                    try
                    {
                        // With no triggers and a 12-hour period, passes start 12 hours after the
                        // previous pass finishes, not on a fixed clock.
                        await Task.Delay(period, linkedTokenSource.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        // Operation was forfeited. Do cleanup now
                    }
                }

                // only do cleanup if the server is not shutting down
                if (!_cancellationToken.IsCancellationRequested)
                {
                    lock (_cleanupNowTokenLock) // _cleanupNowTokenSource object must not change while reading _cleanupNowTokenSource.Token
                    {
                        // A cancelled CancellationTokenSource cannot be reset. Without replacing
                        // it, every later wait would end at once and cleanup would run back to
                        // back. After a normal timeout the existing, uncancelled source is kept.
                        if (_cleanupNowTokenSource.Token.IsCancellationRequested)
                        {
                            _cleanupNowTokenSource = new CancellationTokenSource(); // rest cancellation token to not cancelled
                        }
                    }
                    // A trigger that arrives while this pass runs cancels the new source. The next
                    // wait then ends at once, so the change is handled by a second pass.
                    await DoCleanupAsync();
                }
            }
        }

        /// <summary>
        /// Works in two phases. First, for each source with a known retention, it deletes rows
        /// older than now minus that retention. Then, for each source flagged for deletion, it
        /// deletes all of its rows and the source itself. Shutdown is checked before each source,
        /// so a long pass can stop partway through.
        /// </summary>
        private async Task DoCleanupAsync()
        {
            // Iterates over a copy, so retentions changed during the pass do not alter the set of
            // sources this pass processes.
            Dictionary<Guid, TimeSpan> localSourceRetentions = new Dictionary<Guid, TimeSpan>(_sourceRetentions);

            try
            {
                foreach (KeyValuePair<Guid, TimeSpan> kvp in localSourceRetentions)
                {
                    if (_cancellationToken.IsCancellationRequested)
                        return;

                    // The cutoff is computed when this source's turn comes. A 2-hour retention
                    // removes rows created before UtcNow minus 2 hours. Failures for one source
                    // are swallowed inside the callee, so the other sources are still processed.
                    await DeleteAllExpiredTransactionsAsync(kvp.Key, DateTime.UtcNow - kvp.Value);
                }

                if (_cancellationToken.IsCancellationRequested)
                    return;

                // A DatabaseException here, or from DeleteSourceAsync, ends the pass through the
                // catch below, and the remaining flagged sources wait for the next pass.
                List<Guid> deletedSources = await GetSourcesMarkedForDeletetionAsync();
                foreach (Guid deletedSource in deletedSources)
                {
                    if (_cancellationToken.IsCancellationRequested)
                        return;

                    // A cutoff of UtcNow covers every row of the flagged source, regardless of
                    // retention, and is applied before the source row itself is deleted.
                    await DeleteAllExpiredTransactionsAsync(deletedSource, DateTime.UtcNow);
                    await DeleteSourceAsync(deletedSource);

                }
            }
            catch (DatabaseException dbEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to do cleanup with message: {0}", dbEx.Message));
            }
        }

        /// <summary>
        /// Deletes in batches of 1000 and keeps going while a batch comes back full. For 2500
        /// expired rows, the calls return 1000, 1000 and 500, with two 100 ms pauses. For exactly
        /// 2000 rows, a third call returns 0 and ends the loop.
        /// </summary>
        private async Task DeleteAllExpiredTransactionsAsync(Guid sourceId, DateTime expirationTime)
        {
            // Any DatabaseException ends this source's deletion silently. SQL and
            // invalid-operation failures are already logged by the callee, while shutdown is not
            // logged.
            try
            {
                int countDeleted = await DeleteExpiredTransactionsAsync(sourceId, expirationTime, 1000);
                while (countDeleted == 1000)
                {
                    // let database deal with other work
                    await Task.Delay(100);

                    countDeleted = await DeleteExpiredTransactionsAsync(sourceId, expirationTime, 1000);
                }
            }
            catch (DatabaseException)
            {
            }
        }

        /// <summary>
        /// Calls DeleteExpiredTransactions with the source, the cutoff and the maximum batch size,
        /// and returns the DeletedCount from the first result row. If there is no row, it logs and
        /// throws. Cancellation during any await is reported as DatabaseException, so callers
        /// handle a single exception type.
        /// </summary>
        private async Task<int> DeleteExpiredTransactionsAsync(Guid sourceId, DateTime expirationTime, int deleteCount)
        {
            // Like every database method here, it fails fast with DatabaseException once shutdown
            // has begun, instead of opening a connection.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to delete expired transactions. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[DeleteExpiredTransactions]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcTimestamp", expirationTime));
                        command.Parameters.Add(new SqlParameter("@Count", deleteCount));

                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            if (await reader.ReadAsync(_cancellationToken))
                            {
                                return reader.GetInt32(reader.GetOrdinal("DeletedCount"));
                            }
                            _log.Error(this, "Failed to delete expired transactions");
                            // This DatabaseException matches none of the catch clauses below, so
                            // it passes through them unchanged.
                            throw new DatabaseException("Failed to delete expired transactions.");
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to delete expired transactions with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to delete expired transactions.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to delete expired transactions with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to delete expired transactions.", ioEx);
            }
            catch (OperationCanceledException)
            {
                // TaskCanceledException from OpenAsync or the reader derives from
                // OperationCanceledException, so shutdown during the call lands here without being
                // logged.
                throw new DatabaseException("Failed to delete expired transactions. Server is shutting down.");
            }
        }

        /// <summary>
        /// Starts a transaction. Returns the id of the created row. Throws DatabaseException on database error.
        /// </summary>
        public async Task<long> StartTransactionAsync(Guid sourceId, string cameraIds, DateTime? utcCreated)
        {
            // Creates a transaction row through CreateTransaction and returns the Id the procedure
            // reports in its first result row.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to create transaction. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[CreateTransaction]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        // A parameter whose Value is null counts as not supplied, so null becomes
                        // an empty string. GetTransactionsByFilterAsync reads an empty or blank
                        // list as no cameras, so this round-trips as no camera ids.
                        command.Parameters.Add(new SqlParameter("@CameraIds", cameraIds ?? String.Empty));
                        // When no creation time is given, the parameter is left out entirely
                        // rather than sent as NULL.
                        if (utcCreated != null)
                        {
                            // ToUniversalTime converts Local and Unspecified values as local time
                            // and leaves Utc values unchanged. A Local value of 12:00 at UTC+2 is
                            // stored as 10:00.
                            command.Parameters.Add(CreateDateTime2Parameter("@UtcCreated", utcCreated.Value.ToUniversalTime()));
                        }

                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            if (await reader.ReadAsync(_cancellationToken))
                            {
                                // The Id column is read as a 64-bit integer, matching the long
                                // return type.
                                return reader.GetInt64(reader.GetOrdinal("Id"));
                            }
                        }
                    }
                    // Reached only when the procedure returned no row. Formatting with an empty
                    // argument array just yields the text.
                    _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to create transaction. Unknown error.", new object[0]));
                    throw new DatabaseException("Failed to create transaction. Unknown error.");
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to create transaction with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to create transaction.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to create transaction with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to create transaction.", ioEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to create transaction. Server is shutting down.");
            }
        }

        /// <summary>
        /// Stops the current transaction. Throws DatabaseException on database error.
        /// </summary>
        public async Task StopTransactionAsync(Guid sourceId, DateTime? utcEnded)
        {
            // Ends a transaction through EndTransaction. Only the source id is passed, so which
            // transaction is ended is decided in the database. No result is read.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to end transaction. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[EndTransaction]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        if (utcEnded != null)
                        {
                            // When given, the end time is converted to UTC in the same way as the
                            // start time. When absent, it is left out rather than sent as NULL.
                            command.Parameters.Add(CreateDateTime2Parameter("@UtcEnded", utcEnded.Value.ToUniversalTime()));
                        }
                        await command.ExecuteNonQueryAsync(_cancellationToken);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to end transaction with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to end transaction.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to end transaction with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to end transaction.", ioEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to end transaction. Server is shutting down.");
            }
        }

        /// <summary>
        /// Adds a line to the current transaction. Throws DatabaseException on database error.
        /// </summary>
        public void AddTransactionLine(Guid sourceId, string line, DateTime? utcCreated, bool isTransactionStart, bool isTransactionStop)
        {
            // Runs synchronously: Open and ExecuteNonQuery block the calling thread while the
            // source's write lock is held, and the shutdown token is not passed to them.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to write transaction line. Server is shutting down.");
            }

            // let cleanup and DeleteSourceWithTransactions wait for write lock on source to finish
            ReaderWriterLockSlim sessionStartLock = _liveSessionStarts.GetOrAdd(sourceId, (Guid _) => new ReaderWriterLockSlim()); // "_" = key parameter not used
            // Waits until every read lock taken through AcquireReadLockFor for this source is
            // released, and blocks new readers until the finally block. With the default recursion
            // policy, a thread that already holds this source's read lock gets
            // LockRecursionException here.
            sessionStartLock.EnterWriteLock();
            // The try starts only after the lock is entered, so the finally block never exits a
            // lock that was not taken.
            try
            {
                // The start and stop flags reach only the event and are not sent to the database.
                // The timestamp is passed unconverted, and when it is null LineTimestamp is
                // default(DateTime).
                TransactionLineAdded?.Invoke(this, new TransactionLineEventArgs(sourceId, new TransactionLine { Content = line, IsFirstLine = isTransactionStart, IsLastLine = isTransactionStop, LineTimestamp = utcCreated ?? default(DateTime) }));

                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    sqlConnection.Open();
                    using (SqlCommand command = new SqlCommand("[Transact].[AddTransactionLine]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        // Only the source is sent with the line, so which transaction receives it
                        // is decided in the database.
                        command.Parameters.Add(new SqlParameter("@Line", line));
                        if (utcCreated != null)
                        {
                            // Converted to UTC in the same way as the transaction start and end
                            // times.
                            command.Parameters.Add(CreateDateTime2Parameter("@UtcCreated", utcCreated.Value.ToUniversalTime()));
                        }
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to write transaction line with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to write transaction line.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to write transaction line with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to write transaction line.", ioEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to write transaction line. Server is shutting down.");
            }
            finally
            {
                // release write lock on source to allow DeleteSourceWithTransactions(async) and DoCleanupAsync to write the source
                sessionStartLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Gets all lines for the transaction with the specified id. The current transaction will be a returned if the transaction id is the id of the current transaction. Throws DatabaseException on database error.
        /// </summary> 
        public async Task<TransactionLine[]> GetLinesForTransactionAsync(Guid sourceId, long transactionId)
        {
            // Returns the lines of one transaction within the source's retention, marking the
            // first line as a start and the last line as an end only when the transaction has
            // ended.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get lines for transaction. Server is shutting down.");
            }

            try
            {
                // The expired check comes first, so an expired source is reported as unlicensed
                // even if no retention was ever set for it. Neither exception matches the catch
                // clauses, so both leave the method unwrapped.
                if (IsExpired(sourceId)) // do not consider any additinal source retention
                {
                    _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction. Source unlicensed: {0}", sourceId));
                    throw new UnlicensedSourceDatabaseException("Failed to get lines for transaction. Source unlicensed.");
                }

                if (!_sourceRetentions.ContainsKey(sourceId))
                {
                    _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction. Unknown source: {0}", sourceId));
                    throw new UnknownSourceDatabaseException("Failed to get lines for transaction. Unknown source.");
                }

                // For example, with a 24-hour retention and a call at 12:00, the procedure
                // receives 12:00 of the previous day as @UtcExpiration.
                DateTime expiration = DateTime.UtcNow - _sourceRetentions[sourceId]; ;
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetLinesForTransaction]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@TransactionId", transactionId));
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcExpiration", expiration));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            List<TransactionLine> result = new List<TransactionLine>();
                            while (await reader.ReadAsync(_cancellationToken))
                            {
                                // The transaction id comes from the argument, because the result
                                // set is not read for it.
                                TransactionLine line = new TransactionLine { TransactionId = transactionId };
                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                {
                                    line.LineId = reader.GetInt64(reader.GetOrdinal("Id"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Line")))
                                {
                                    line.Content = reader.GetString(reader.GetOrdinal("Line"));
                                }
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                {
                                    // SpecifyKind only marks the value as UTC and does not shift
                                    // its clock time.
                                    line.LineTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcCreated")), DateTimeKind.Utc);
                                }
                                result.Add(line);
                            }

                            // The first returned line is always marked as a start, even if earlier
                            // lines fell outside retention. A single line of an ended transaction
                            // ends up with both flags set.
                            if (result.Any())
                            {
                                // first and last might be in the ouside or inside of the source retention. Reset inside.
                                result.First().IsFirstLine = true;
                                // Runs on a second connection while this reader is still open.
                                // Item1 is the creation time and Item2 is the end time, whatever
                                // the variable name suggests, so only an ended transaction gets
                                // IsLastLine.
                                Tuple<DateTime, DateTime?> endAndBegin = await GetTransactionInfoAsync(transactionId);
                                // For example, three lines of a transaction that is still open
                                // give IsFirstLine on the first line and no IsLastLine on the
                                // third.
                                result.Last().IsLastLine = endAndBegin.Item2 != null;
                            }

                            return result.ToArray();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get lines for transaction.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get lines for transaction.", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction with message: {0}", typeEx.Message));
                // Covers values that cannot be read as the requested SQL type, for example a NULL
                // read where a value was expected.
                throw new DatabaseException("Failed to get lines for transaction.", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get lines for transaction. Server is shutting down.");
            }
        }

        /// <summary>
        /// Exact, case-sensitive matches only. Any other value, including null, falls to time
        /// descending. Because only these constant names can come out, the text passed in by a
        /// request never becomes part of the command text.
        /// </summary>
        private static string ConvertRequestSortOrderToStoredProcedureName(string requestSortOrder)
        {
            switch (requestSortOrder)
            {
                case "SourceAscending": return "GetTransactionsByFilterSortedBySourceAsc";
                case "SourceDescending": return "GetTransactionsByFilterSortedBySourceDesc";
                case "TimeAscending": return "GetTransactionsByFilterSortedByTimeAsc";
                case "TimeDescending": return "GetTransactionsByFilterSortedByTimeDesc";
                default: return "GetTransactionsByFilterSortedByTimeDesc";
            }
        }

        /// <summary>
        /// Gets all lines for the current transaction and any stored transactions. The result includes line, transaction id, eventual transaction id, camera ids and timestamp. Throws DatabaseException on database error.
        /// </summary> 
        public async Task<ExtendedTransactionLine[]> GetTransactionsByFilterAsync(Guid[] sourceIds, DateTime? utcFrom, DateTime? utcTo, string subString, int from, int count, string sortOrder)
        {
            // Builds one row per usable source, holding its cutoff, and runs one of four
            // procedures chosen by the requested sort. Every returned line carries its
            // transaction's id, creation time, source and camera ids.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get transaction lines. Server is shutting down.");
            }

            // Sent as a structured, table-valued parameter, so the column order here is the order
            // the procedure's table type receives.
            DataTable sourcesWithExpiration = new DataTable();
            sourcesWithExpiration.Columns.Add("SourceId", typeof(Guid));
            sourcesWithExpiration.Columns.Add("Expiration", typeof(DateTime));
            // A single now is taken, so every source's cutoff in the request is measured from the
            // same moment.
            DateTime now = DateTime.UtcNow;
            // With an explicit list, expired sources are skipped silently, while an unexpired
            // source with no retention fails the whole request. A repeated id adds a second
            // identical row.
            if (sourceIds != null && sourceIds.Any()) 
            {
                foreach (Guid id in sourceIds.Where(id => !IsExpired(id))) // do not consider any additinal source retention)
                {
                    if (!_sourceRetentions.ContainsKey(id))
                    {
                        _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transactions by filter. Unknown source: {0}", id));
                        throw new UnknownSourceDatabaseException("Failed to get lines for transaction. Unknown source.");
                    }
                    sourcesWithExpiration.Rows.Add(id, now - _sourceRetentions[id]);
                }
            }
            else // no sourceIds given = all sources
            {
                // With no list, all known sources are used. These validation exceptions are thrown
                // before the try, so they are not remapped by its catch clauses.
                if (!_sourceRetentions.Any())
                {
                    _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transactions by filter. No known sources", new object[0]));
                    throw new DatabaseException("Failed to get lines for transaction. No known sources.");
                }
                foreach (KeyValuePair<Guid, TimeSpan> kvp in _sourceRetentions.Where(kvp => !IsExpired(kvp.Key))) // do not consider any additinal source retention)
                {
                    sourcesWithExpiration.Rows.Add(kvp.Key, now - kvp.Value);
                }
            }

            // Also catches the case where every requested source is expired. For example, a list
            // holding only expired ids leaves zero rows and ends here.
            if (sourcesWithExpiration.Rows.Count == 0)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transactions by filter. No known licensed sources", new object[0]));
                throw new DatabaseException("Failed to get lines for transaction. No known licensed sources.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    // The procedure name always comes from the fixed mapping above.
                    using (SqlCommand command = new SqlCommand("[Transact].[" + ConvertRequestSortOrderToStoredProcedureName(sortOrder) + "]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourcesWithExpiration", SqlDbType.Structured) { Value = sourcesWithExpiration });
                        if (utcFrom != null)
                        {
                            // Sent as given, without ToUniversalTime, so the bounds are compared
                            // exactly as the caller supplied them. Either bound may be left out.
                            command.Parameters.Add(CreateDateTime2Parameter("@UtcFrom", utcFrom.Value));
                        }
                        if (utcTo != null)
                        {
                            command.Parameters.Add(CreateDateTime2Parameter("@UtcTo", utcTo.Value));
                        }
                        // Null and empty both become DBNull, so both mean no text filter.
                        // Whitespace-only text is still sent as it is.
                        command.Parameters.Add(new SqlParameter("@SubString", !string.IsNullOrEmpty(subString) ? subString : (object)DBNull.Value));
                        // Passed through for paging with no range checks here. Interpreting From
                        // and Count is left to the procedure.
                        command.Parameters.Add(new SqlParameter("@From", from));
                        command.Parameters.Add(new SqlParameter("@Count", count));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            List<ExtendedTransactionLine> result = new List<ExtendedTransactionLine>();
                            while (await reader.ReadAsync(_cancellationToken))
                            {
                                // Fields whose column is NULL are left at the object's initial
                                // values.
                                ExtendedTransactionLine line = new ExtendedTransactionLine();
                                if (!reader.IsDBNull(reader.GetOrdinal("TransactionId")))
                                {
                                    line.TransactionId = reader.GetInt64(reader.GetOrdinal("TransactionId"));
                                }
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                {
                                    // UtcCreated is the transaction's creation time. The line's
                                    // own time is read from UtcLineCreated below.
                                    line.TransactionTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcCreated")), DateTimeKind.Utc);
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("SourceId")))
                                {
                                    line.Source = reader.GetGuid(reader.GetOrdinal("SourceId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("LineId")))
                                {
                                    line.LineId = reader.GetInt64(reader.GetOrdinal("LineId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("CameraIds")))
                                {
                                    string id = reader.GetString(reader.GetOrdinal("CameraIds"));
                                    if (id != null && id.Trim().Length > 0)
                                    {
                                        try
                                        {
                                            // For example, two GUIDs joined by a comma give a
                                            // two-element array. Any piece that is not a valid
                                            // GUID throws FormatException, and then the whole list
                                            // is dropped.
                                            line.CameraIds = id.Split(',').Select(i => new Guid(i)).ToArray(); // client will get an empty array, i.e. not null, when no cameras where set when the transaction started
                                        }
                                        catch (FormatException)
                                        {
                                            // The bad list is logged and CameraIds stays unset,
                                            // but the line is still returned.
                                            _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Invalid camera id list '{0}' for transaction line {1} found in database. Will be ignored.", id, line.LineId));
                                        }
                                    }
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Line")))
                                {
                                    line.Content = reader.GetString(reader.GetOrdinal("Line"));
                                }
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcLineCreated")))
                                {
                                    line.LineTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcLineCreated")), DateTimeKind.Utc);
                                }
                                result.Add(line);
                            }
                            return result.ToArray();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get transaction lines.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get transaction lines.", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get transaction lines.", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get transaction lines. Server is shutting down.");
            }
        }

        /// <summary>
        /// Gets lines for a specific source by timestamp. The lines are without start/stop each new transaction line. Throws DatabaseException on database error.
        /// </summary> 
        public async Task<TransactionLine[]> GetLinesForSourceByTimeAsync(Guid sourceId, DateTime utcTimestamp, int countBefore, int countAfter)
        {
            // Returns a window of a source's lines around a timestamp, possibly spanning several
            // transactions, and marks the transaction boundaries inside the window.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get transaction lines (by time). Server is shutting down.");
            }

            // Same check order as the other line readers: expired first, then unknown. These
            // checks run before the try here.
            if (IsExpired(sourceId)) // do not consider any additinal source retention
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction. Source unlicensed: {0}", sourceId));
                throw new UnlicensedSourceDatabaseException("Failed to get lines for transaction. Source unlicensed.");
            }

            if (!_sourceRetentions.ContainsKey(sourceId))
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction. Unknown source: {0}", sourceId));
                throw new UnknownSourceDatabaseException("Failed to get lines for transaction. Unknown source.");
            }
                
            // The retention cutoff is sent alongside the window, so lines older than the source's
            // retention are filtered by the procedure's parameters.
            DateTime expiration = DateTime.UtcNow - _sourceRetentions[sourceId];
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetLinesForSourceByTime]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        // The anchor time is sent unconverted, so callers must already supply UTC.
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcTimestamp", utcTimestamp));
                        // The number of lines wanted before and after the anchor. They are not
                        // range-checked here.
                        command.Parameters.Add(new SqlParameter("@CountBefore", countBefore));
                        command.Parameters.Add(new SqlParameter("@CountAfter", countAfter));
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcExpiration", expiration));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            List<TransactionLine> result = new List<TransactionLine>();
                            while (await reader.ReadAsync(_cancellationToken))
                            {
                                TransactionLine line = new TransactionLine();
                                if (!reader.IsDBNull(reader.GetOrdinal("TransactionId")))
                                {
                                    line.TransactionId = reader.GetInt64(reader.GetOrdinal("TransactionId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("LineId")))
                                {
                                    line.LineId = reader.GetInt64(reader.GetOrdinal("LineId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Line")))
                                {
                                    line.Content = reader.GetString(reader.GetOrdinal("Line"));
                                }
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcLineCreated")))
                                {
                                    line.LineTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcLineCreated")), DateTimeKind.Utc);
                                }
                                result.Add(line);
                            }
                            // Only boundaries inside the window are marked. The first and last
                            // rows stay unmarked, because the window may cut through a
                            // transaction.
                            SetFirstAndLastLines(result);
                            return result.ToArray();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines (by time) with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get transaction lines (by time).", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines (by time) with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get transaction lines (by time).", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines (by time) with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get transaction lines (by time).", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get transaction lines (by time). Server is shutting down.");
            }
        }

        /// <summary>
        /// Gets lines for a specific source by lineId. The lines are without start/stop each new transaction line. Throws DatabaseException on database error.
        /// </summary> 
        public async Task<TransactionLine[]> GetLinesForSourceByLineIdAsync(Guid sourceId, long lineId, int countBefore, int countAfter)
        {
            // Works like the time-based window, but anchored at a line id, with the same checks,
            // cutoff and boundary marking.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get transaction lines (by line ID). Server is shutting down.");
            }

            if (IsExpired(sourceId)) // do not consider any additinal source retention
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction. Source unlicensed: {0}", sourceId));
                throw new UnlicensedSourceDatabaseException("Failed to get lines for transaction. Source unlicensed.");
            }

            if (!_sourceRetentions.ContainsKey(sourceId))
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get lines for transaction. Unknown source: {0}", sourceId));
                throw new UnknownSourceDatabaseException("Failed to get lines for transaction. Unknown source.");
            }

            DateTime expiration = DateTime.UtcNow - _sourceRetentions[sourceId];
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetLinesForSourceByLineId]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        // The anchor line id stands in for the timestamp used by the time-based
                        // variant.
                        command.Parameters.Add(new SqlParameter("@LineId", lineId));
                        command.Parameters.Add(new SqlParameter("@CountBefore", countBefore));
                        command.Parameters.Add(new SqlParameter("@CountAfter", countAfter));
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcExpiration", expiration));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            List<TransactionLine> result = new List<TransactionLine>();
                            while (await reader.ReadAsync(_cancellationToken))
                            {
                                TransactionLine line = new TransactionLine();
                                if (!reader.IsDBNull(reader.GetOrdinal("TransactionId")))
                                {
                                    line.TransactionId = reader.GetInt64(reader.GetOrdinal("TransactionId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("LineId")))
                                {
                                    line.LineId = reader.GetInt64(reader.GetOrdinal("LineId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Line")))
                                {
                                    line.Content = reader.GetString(reader.GetOrdinal("Line"));
                                }
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcLineCreated")))
                                {
                                    line.LineTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcLineCreated")), DateTimeKind.Utc);
                                }
                                result.Add(line);
                            }
                            // Boundaries are marked only where adjacent rows belong to different
                            // transactions.
                            SetFirstAndLastLines(result);
                            return result.ToArray();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines (by line ID) with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get transaction lines (by line ID).", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines (by line ID) with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get transaction lines (by line ID).", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction lines (by line ID) with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get transaction lines (by line ID).", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get transaction lines (by line ID). Server is shutting down.");
            }
        }

        /// <summary>
        /// Sets the IsFirstLine and IsLastLine for the first and last transaction line in a collection. 
        /// </summary> 
        private static void SetFirstAndLastLines(List<TransactionLine> lines)
        {
            // Flags are only set, never cleared. For transaction ids 5,5,6,6,7 in that order: row
            // 1 gets IsLastLine and row 2 gets IsFirstLine, then row 3 gets IsLastLine and row 4
            // gets IsFirstLine. Row 0 and the final row keep their initial flags.
            TransactionLine previousLine = null;
            foreach (var transactionLine in lines)
            {
                if (previousLine != null && previousLine.TransactionId != transactionLine.TransactionId)
                {
                    previousLine.IsLastLine = true;
                    transactionLine.IsFirstLine = true;
                }
                previousLine = transactionLine;
            }
        }

        /// <summary>
        /// Gets the end and begin timestamps for the transaction with the specified transaction id.
        /// </summary> 
        public async Task<Tuple<DateTime, DateTime?>> GetTransactionInfoAsync(long transactionId)
        {
            // Returns a tuple of creation time then end time, or null when no row matches. No
            // expired or retention checks are applied here.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get transaction info. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetTransactionInfo]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@TransactionId", transactionId));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            // Stays null when the transaction id matches no row, and callers
                            // receive that null.
                            Tuple<DateTime, DateTime?> result = null;
                            if (await reader.ReadAsync(_cancellationToken))
                            {
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                DateTime utcCreated = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcCreated")), DateTimeKind.Utc);
                                DateTime? utcEnded = null;
                                // The end time may be NULL for an open transaction. A NULL
                                // creation time would instead throw SqlNullValueException, which
                                // derives from SqlTypeException and is wrapped below.
                                int ordinalUtcEnded = reader.GetOrdinal("UtcEnded");
                                if (!reader.IsDBNull(ordinalUtcEnded))
                                {
                                    // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                    utcEnded = DateTime.SpecifyKind(reader.GetDateTime(ordinalUtcEnded), DateTimeKind.Utc);
                                }
                                result = new Tuple<DateTime, DateTime?>(utcCreated, utcEnded);
                            }
                            return result;
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction info message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get transaction info.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction info with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get transaction info.", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction info with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get transaction info.", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get transaction info. Server is shutting down.");
            }
        }

        /// <summary>
        /// Gets the transactions info for a source and between two timestamps. In the current transaction is included, EndedTimestamp will be null. Throws DatabaseException on database error.
        /// </summary>
        public async Task<TransactionInfo[]> GetTransactionsInfoAsync (Guid sourceId, DateTime utcTimestampBegin, DateTime utcTimestampEnd)
        {
            // Lists the transactions of a source between two times. If the last one has no end
            // yet, its end is filled in with the timestamp of its latest line still in retention.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get transaction infos. Server is shutting down.");
            }

            // Same check order as the line readers: expired first, then unknown.
            if (IsExpired(sourceId)) // do not consider any additinal source retention
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction infos. Source unlicensed: {0}", sourceId));
                throw new UnlicensedSourceDatabaseException("Failed to transaction infos. Source unlicensed.");
            }

            if (!_sourceRetentions.ContainsKey(sourceId))
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction infos. Unknown source: {0}", sourceId));
                throw new UnknownSourceDatabaseException("Failed to get transaction infos. Unknown source.");
            }
            DateTime expiration = DateTime.UtcNow - _sourceRetentions[sourceId];
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetTransactionsInfo]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        // Both bounds are sent unconverted, so callers must supply UTC values.
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcTimestampBegin", utcTimestampBegin));
                        command.Parameters.Add(CreateDateTime2Parameter("@UtcTimestampEnd", utcTimestampEnd));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            // Only the last row's Id is kept. It is used after the loop to look up
                            // the lines of the final transaction.
                            long latestId = -1;
                            List<TransactionInfo> result = new List<TransactionInfo>();
                            while (await reader.ReadAsync(_cancellationToken))
                            {
                                TransactionInfo info = new TransactionInfo();
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                {
                                    info.CreatedTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcCreated")), DateTimeKind.Utc);
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcEnded")))
                                {
                                    // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                    info.EndedTimestamp = DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("UtcEnded")), DateTimeKind.Utc);
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                {
                                    latestId = reader.GetInt64(reader.GetOrdinal("Id")); // the stored procedure delivers ordered data
                                }
                                result.Add(info);
                            }
                            // For example, if the final transaction is still open and its retained
                            // lines are stamped 10:00 and 10:05, its EndedTimestamp becomes 10:05.
                            // If none of its lines are in retention, it stays null.
                            if (result.Any() && result.Last().EndedTimestamp == null)
                            {
                                // ended not set, transaction not ended (or missing line in the end). Restore ended to latest line
                                try
                                {
                                    // Opens another connection while this reader is still open,
                                    // and applies the same retention cutoff to the lines it
                                    // returns.
                                    TransactionLine[] lines = await GetLinesForTransactionAsync(sourceId, latestId);
                                    if (lines.Any())
                                    {
                                        result.Last().EndedTimestamp = lines.Last().LineTimestamp;
                                    }
                                }
                                catch (DatabaseException)
                                {
                                    // can happen if last lines has been added after the timestamp for ended, i.e. before scheduled reader.Close() above
                                }
                            }
                            return result.ToArray();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction infos with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get transaction infos.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction infos with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get transaction infos.", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get transaction infos with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get transaction infos.", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get transaction infos. Server is shutting down.");
            }
        }

        /// <summary>
        /// Adds or updates a transaction source.
        /// </summary>
        public async Task AddOrUpdateSourceAsync(Guid sourceId, string name)
        {
            // Writes the source's name only. A source becomes readable only after
            // SetSourceRetention gives it a retention.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to add transaction source. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[AddOrUpdateTransactionSource]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        command.Parameters.Add(new SqlParameter("@Name", name));
                        // The procedure is expected to insert or update the source row; no result
                        // set is read.
                        await command.ExecuteNonQueryAsync(_cancellationToken);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to add transaction source with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to add transaction source.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to add transaction source with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to add transaction source.", ioEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to add transaction source. Server is shutting down.");
            }
        }

        /// <summary>
        /// Flags a source as deleted. Will be removed by the time job. Throws DatabaseException on database error or if the specified source does not exist.
        /// </summary>
        public async Task SetSourceDeletedFlagAsync(Guid sourceId)
        {
            // Marks the source in the database and forgets it in memory, then triggers an early
            // cleanup pass so the source's rows and row are purged without waiting out the period.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to set deleted flag for transaction source. Server is shutting down.");
            }

            try
            {
                // A later AddTransactionLine or AcquireReadLockFor for this id creates a fresh
                // lock through GetOrAdd. Any holder of the removed instance keeps using that
                // object.
                _liveSessionStarts.TryRemove(sourceId, out _);
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[SetSourceDeletedFlag]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        await command.ExecuteNonQueryAsync(_cancellationToken);
                    }
                }

            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to set deleted flag for transaction source with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to set deleted flag for transaction source.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to set deleted flag for transaction source with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to set deleted flag for transaction source.", ioEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to set deleted flag for transaction source. Server is shutting down.");
            }

            // Reached only when the database call succeeded. From here on, read requests for this
            // source fail as unknown, and cleanup no longer applies a retention to it.
            _sourceRetentions.TryRemove(sourceId, out _);
            _expiredsourceIds.TryRemove(sourceId, out _);
            lock (_cleanupNowTokenLock) // _cleanupNowTokenSource object must not change while _cleanupNowTokenSource.Cancel()
            {
                // case: cleanup hasn't started yet or is in period-part of cleanup. Forfeit period sleep and restart cleanup.
                _cleanupNowTokenSource?.Cancel();
            }
        }

        /// <summary>
        /// Gets the source id for all registered sources that has been marked for deletion. Throws DatabaseException on database error.
        /// </summary>
        public async Task<List<Guid>> GetSourcesMarkedForDeletetionAsync()
        {
            // Returns the ids of all sources whose deleted flag is set. DoCleanupAsync uses this
            // list to purge them.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get sources marked for deletion. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetSourcesMarkedForDeletetion]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            List<Guid> result = new List<Guid>();
                            while (await reader.ReadAsync(_cancellationToken))
                            {
                                // Rows with a NULL id are skipped rather than failing the whole
                                // read.
                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                {
                                    result.Add(reader.GetGuid(reader.GetOrdinal("Id")));
                                }
                            }

                            return result;
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get sources marked for deletion with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get sources marked for deletion.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get sources marked for deletion with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get sources marked for deletion.", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get sources marked for deletion with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get sources marked for deletion.", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get sources marked for deletion. Server is shutting down.");
            }
        }

        /// <summary>
        /// Called only by DoCleanupAsync, after that source's transactions have been deleted. The
        /// in-memory entries are dropped only when the database call succeeds.
        /// </summary>
        private async Task DeleteSourceAsync(Guid sourceId)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to delete transaction source. Server is shutting down.");
            }

            try
            {
                // Removed before the database call, so a later writer or reader for this id starts
                // with a new lock.
                _liveSessionStarts.TryRemove(sourceId, out _);
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[DeleteTransactionSource]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        await command.ExecuteNonQueryAsync(_cancellationToken);
                    }
                }

            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to delete transaction source with message: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to delete transaction source.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to delete transaction source with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to delete transaction source.", ioEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to delete transaction source. Server is shutting down.");
            }

            // These removals are skipped on failure, because each catch clause rethrows.
            _sourceRetentions.TryRemove(sourceId, out _);
            _expiredsourceIds.TryRemove(sourceId, out _);
        }

        /// <summary>
        /// Gets timestamp for the newest transaction line. Throws DatabaseException on database error.
        /// </summary>
        public async Task<DateTime> GetMinimalAcceptedTimestampForSourceAsync(Guid sourceId)
        {
            // Calls GetNewestTimestampForSource and reads the first column by position. When there
            // is no row or the value is NULL, it returns DateTime.MinValue passed through
            // ToUniversalTime, a value at the very start of the DateTime range.
            if (_cancellationToken.IsCancellationRequested)
            {
                throw new DatabaseException("Failed to get newest timestamp for source. Server is shutting down.");
            }

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(DatabaseHelper.ConnectionString))
                {
                    await sqlConnection.OpenAsync(_cancellationToken);
                    using (SqlCommand command = new SqlCommand("[Transact].[GetNewestTimestampForSource]", sqlConnection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(new SqlParameter("@SourceId", sourceId));
                        using (SqlDataReader reader = await command.ExecuteReaderAsync(_cancellationToken))
                        {
                            if (await reader.ReadAsync(_cancellationToken) && !reader.IsDBNull(0))
                            {
                                // set Kind to utc otherwise conversion to local time will occur after deserialization on the client
                                return DateTime.SpecifyKind(reader.GetDateTime(0), DateTimeKind.Utc);
                            }
                            // DateTime.MinValue has Unspecified kind, so ToUniversalTime treats it
                            // as local time before converting.
                            return DateTime.MinValue.ToUniversalTime();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get newest timestamp for source with wessage: {0}", sqlEx.Message));
                throw new DatabaseException("Failed to get newest timestamp for source.", sqlEx);
            }
            catch (InvalidOperationException ioEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get newest timestamp for source with message: {0}", ioEx.Message));
                throw new DatabaseException("Failed to get newest timestamp for source.", ioEx);
            }
            catch (SqlTypeException typeEx)
            {
                _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Failed to get newest timestamp for source with message: {0}", typeEx.Message));
                throw new DatabaseException("Failed to get newest timestamp for source.", typeEx);
            }
            catch (OperationCanceledException)
            {
                throw new DatabaseException("Failed to get newest timestamp for source. Server is shutting down.");
            }
        }
        #endregion

        #region ILiveTransactionLineProvider implementation
        /// <summary>
        /// Blocks while AddTransactionLine holds this source's write lock. Many readers may hold
        /// the lock at once. Every call must be paired with ReleaseReadLockFor on the same thread,
        /// because ReaderWriterLockSlim tracks ownership per thread.
        /// </summary>
        public void AcquireReadLockFor(Guid sourceId)
        {
            _liveSessionStarts.GetOrAdd(sourceId, (Guid _) => new ReaderWriterLockSlim()).EnterReadLock();
        }
        
        /// <summary>
        /// Does nothing when no lock entry exists for the id. ExitReadLock throws
        /// SynchronizationLockException if the calling thread holds no read lock on that instance.
        /// </summary>
        public void ReleaseReadLockFor(Guid sourceId)
        {
            _liveSessionStarts.TryGetValue(sourceId, out ReaderWriterLockSlim readerWriterLockSlim);
            readerWriterLockSlim?.ExitReadLock();
        }

        /// <summary>
        /// Adding an id that is already present, or removing one that is absent, does nothing, so
        /// repeated calls give the same result. Retention is not changed and cleanup is not
        /// triggered.
        /// </summary>
        public void SetSourceExpired(Guid sourceId, bool isExpired)
        {
            if (isExpired)
            {
                _expiredsourceIds.TryAdd(sourceId, null);
            }
            else
            {
                _expiredsourceIds.TryRemove(sourceId, out object _);
            }
        }

        /// <summary>
        /// Membership alone decides; the stored value is ignored.
        /// </summary>
        private bool IsExpired(Guid sourceId)
        {
            return _expiredsourceIds.ContainsKey(sourceId);
        }

        #endregion ILiveTransactionLinessProvider implementation
    }
}
