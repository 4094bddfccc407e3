/*
 * Provides a pooled, lazily opened connection to an exported media storage database for one
 * offline source, and answers timeline and sequence queries. The pool's factory builds it with the
 * source's info. The database opens only on the first query, or on the first query after an error,
 * using that info's bank path and table names. One lock guards both a private state value and the
 * database handle, and the state decides each call: a closed connection refuses all work, and any
 * other state that is not connected tries to open first. Any failure during a query is logged,
 * marks the connection as errored, drops the database and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.DatabaseUtility;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.UI.Common.Data.ConnectionPool;
using VideoOS.UI.Common.Data.ConnectionPool;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DatabaseConnection : ConnectionBase
    {
        /// <summary>
        /// Supplies the bank path, table names, archive flag and password; if it is null, every
        /// open attempt ends in Error.
        /// </summary>
        private OfflineSourceInfo _si;
        private IDatabaseMetaData _database;
        private readonly ILogger _clientLogger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        /// <summary>
        /// Starts as Unknown so that the first query triggers an open. Closed is terminal, while
        /// Error allows a later reopen.
        /// </summary>
        private State _state = State.Unknown;
        /// <summary>
        /// Serializes opening, closing and queries, so one connection runs one database call at a
        /// time.
        /// </summary>
        private object _connectionLock = new object();

        public DatabaseConnection(int poolId, System.Guid sourceId, OfflineSourceInfo si) : base(poolId, sourceId)
        {
            _si = si;
        }

        /// <summary>
        /// After this, the connection never reopens: later queries throw instead of connecting.
        /// </summary>
        public override void CloseConnection()
        {
            lock (_connectionLock)
            {
                InternalCloseConnection();
                _state = State.Closed;
            }
        }

        public TimelineResponse[] GetTimeLineInformation(MediaType mediaType, TimeLineInformationType activityType, DateTime beginTime, TimeSpan resolution, int count)
        {
            lock(_connectionLock)
            {
                try
                {
                    // A closed connection must not be revived by a query.
                    if (_state == State.Closed)
                        throw new DatabaseConnectionException(Errors.ConnectionClosed);
                    // Both Unknown and Error lead to a fresh open attempt here.
                    if (_state != State.Connected)
                        InternalOpenConnection();
                    // Opening reports failure through the state rather than an exception, so the
                    // state is checked again.
                    if (_state != State.Connected)
                        throw new DatabaseConnectionException(Errors.ErrorConnecting);

                    return _database.GetTimeLineInformation(mediaType, activityType, beginTime, resolution, count);
                }
                catch (Exception)
                {
                    // Covers both the connection exceptions above and failures from the database.
                    // The state stays Closed if it already was; otherwise it becomes Error so that
                    // the next call reopens.
                    _clientLogger.LogDebug("DatabaseConnection: Error in GetTimeLineInformation. MediaType {MediaType}, ActivityType {ActivityType}, BeginTime {BeginTime}, Resolution {Resolution}, Count {Count}", mediaType, activityType, beginTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture), resolution, count);
                    if (_state != State.Closed)
                        _state = State.Error;
                    InternalCloseConnection();
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same open-on-demand and failure handling as GetTimeLineInformation, and
        /// forwards a sequence lookup around a center time.
        /// </summary>
        public SequencesResponse[] SequencesGetAroundWithSpan(SequenceType sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            lock (_connectionLock)
            {
                try
                {
                    if (_state == State.Closed)
                        throw new DatabaseConnectionException(Errors.ConnectionClosed);
                    if (_state != State.Connected)
                        InternalOpenConnection();
                    if (_state != State.Connected)
                        throw new DatabaseConnectionException(Errors.ErrorConnecting);

                    return _database.SequencesGetAroundWithSpan(sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
                }
                catch (Exception)
                {
                    _clientLogger.LogDebug("DatabaseConnection: Error in SequencesGetAroundWithSpan. SequenceType {SequenceType}, CenterTime {CenterTime}, MaxTimeBefore {MaxTimeBefore}, MaxCountBefore {MaxCountBefore}, MaxTimeAfter {MaxTimeAfter}, MaxCountAfter {MaxCountAfter}", sequenceType, centerTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture), maxTimeBefore, maxCountBefore.ToString(CultureInfo.InvariantCulture), maxTimeAfter, maxCountAfter.ToString(CultureInfo.InvariantCulture));
                    if (_state != State.Closed)
                        _state = State.Error;
                    InternalCloseConnection();
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds and opens a media storage database from the source info, then sets the state to
        /// Connected or Error; it does not throw for a missing source or missing tables. Any
        /// previous database is closed first, so a reopen after an error starts from nothing.
        /// </summary>
        private void InternalOpenConnection()
        {
            InternalCloseConnection();

            // A source whose info is not marked ready (the decrypt-and-repair pass sets this flag)
            // is never opened.
            if ((_si != null) && _si.SourceIsReady)
            {
                using (var db = new BankInfo(_si.BankPath))
                {
                    List<TableInfo> tables = new List<TableInfo>();
                    // Table names not found in the bank are skipped; for example, three names with
                    // only one present give a database over that single table.
                    foreach (var tableName in _si.TableNames)
                    {
                        var tab = db.FindTable(tableName);
                        if (tab != null)
                            tables.Add(tab);
                    }
                    // If no tables are found, _database stays null from the close above and the
                    // state becomes Error.
                    if (tables.Count > 0)
                    {
                        // A missing password is passed as an empty string.
                        var pass = _si.ClearPassword ?? string.Empty;
                        _database = new MediaStorageDatabase(tables.ToArray(), _si.IncludeArchives, pass);
                    }
                }
                if (_database != null)
                {
                    var ok = _database.Open();

                    _state = ok ? State.Connected : State.Error;
                }
                else
                    _state = State.Error;
            }
            else
                _state = State.Error;
        }

        private void InternalCloseConnection()
        {
            // Closes the database only if it is open; the handle is cleared either way.
            if ((_database != null) && _database.IsOpen())
                _database.Close();
            _database = null;
        }

        private enum State
        {
            Unknown,
            Connected,
            Error,
            Closed
        }

        /// <summary>
        /// Because it is private, code outside this class can catch it only as Exception; it
        /// reaches callers through the rethrow in the query methods.
        /// </summary>
        private class DatabaseConnectionException : Exception
        {
            public Errors Error { get; private set; }
            public DatabaseConnectionException(Errors error) { Error = error; }
            public DatabaseConnectionException(Errors error, string message) : base(message) { Error = error; }
        }

        private enum Errors
        {
            ConnectionClosed,
            ErrorConnecting
        }
    }
}
