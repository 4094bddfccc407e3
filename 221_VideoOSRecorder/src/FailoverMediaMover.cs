/*
 * Pulls the recordings that a failover recorder kept for this recorder back into the local media
 * database. MoveMediaDataHere connects to the remote media database and lists the tables under
 * this recorder's folder. It then hands them to MoveAllTablesHere, which groups them by track,
 * moves each usable table into local storage under a new failover name and deletes the rest from
 * the remote side. SignalStop sets a volatile flag and cancels a token source shared with the
 * move, so a stop takes effect before connecting, before each table and inside a table copy.
 * Outcomes are written to three sinks: the log manager, the ILogger and the audit and system
 * logger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Common.ServerLog;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class is responsible for transferring recordings from a remote failover recorder to local media database.
    /// </summary>
    internal sealed class FailoverMediaMover : IDisposable
    {
        /// <summary>
        /// Maps a track id to its device storage configuration, which supplies the recording
        /// storage id, its path and the track list used when creating a missing live table.
        /// </summary>
        private readonly IConfigurationLookupProvider configurationLookupProvider;
        private readonly IRecorderInfo recorderInfo;
        private readonly IMediaDb mediaDb;
        private readonly IMediaDbManager mediaDbManager;
        private readonly ILogManager logManager;
        private readonly ILogger logger;
        private readonly ILocalizedLogger _auditAndSystemLogger;
        /// <summary>
        /// Factory for the remote database client. The public constructor builds a RemoteMediaDb
        /// with the manager's token handler, and the internal one accepts any factory. Each
        /// MoveMediaDataHere call creates one instance and disposes it on exit.
        /// </summary>
        private readonly Func<IRemoteMediaDb> CreateRemoteMediaDb;

        /// <summary>
        /// Volatile so that a SignalStop call from another thread is seen by the table loop without
        /// a lock.
        /// </summary>
        private volatile bool stopSignaled;
        /// <summary>
        /// Its token is passed into every MoveTableToLocalDatabase call, so a table copy already
        /// under way can observe a stop.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="configurationLookupProvider">Storage configuration lookup</param>
        /// <param name="recorderInfo">Local recorder configuration</param>
        /// <param name="mediaDb">Local media database</param>
        /// <param name="mediaDbManager">Local media database manager</param>
        /// <param name="logManager">Local log manager</param>
        /// <param name="logger">Storage for upcoming log messages.</param>
        /// <param name="auditAndSystemLogger">Audit and system logger</param>
        [ExcludeFromCodeCoverage]
        public FailoverMediaMover(IConfigurationLookupProvider configurationLookupProvider, IRecorderInfo recorderInfo, IMediaDb mediaDb,
            IMediaDbManager mediaDbManager, ILogManager logManager, ILogger logger, ILocalizedLogger auditAndSystemLogger)
            : this(configurationLookupProvider, recorderInfo, mediaDb, mediaDbManager, logManager, logger, auditAndSystemLogger,
                () => new RemoteMediaDb(mediaDbManager.MediaDbTokenHandler))
        {
        }

        /// <summary>
        /// Only auditAndSystemLogger is checked for null; the other dependencies are stored as
        /// given.
        /// </summary>
        internal FailoverMediaMover(IConfigurationLookupProvider configurationLookupProvider, IRecorderInfo recorderInfo, IMediaDb mediaDb,
            IMediaDbManager mediaDbManager, ILogManager logManager, ILogger logger, ILocalizedLogger auditAndSystemLogger, Func<IRemoteMediaDb> createRemoteMediaDb)
        {
            this.configurationLookupProvider = configurationLookupProvider;
            this.recorderInfo = recorderInfo;
            this.mediaDb = mediaDb;
            this.mediaDbManager = mediaDbManager;
            this.logManager = logManager;
            this.logger = logger;
            CreateRemoteMediaDb = createRemoteMediaDb;
            stopSignaled = false;
            cancellationTokenSource = new CancellationTokenSource();
            _auditAndSystemLogger = auditAndSystemLogger ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
        }

        /// <summary>
        /// One-way: nothing clears the flag, so after a stop every later MoveMediaDataHere call
        /// logs its start and returns Failure.
        /// </summary>
        public void SignalStop()
        {
            stopSignaled = true;
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Returns Ok, StorageOffline or Failure. The status starts as Failure, so an exception
        /// swallowed by the general catch below still reports Failure unless MoveAllTablesHere had
        /// already returned.
        /// </summary>
        public FailoverMediaMoveStatus MoveMediaDataHere(string failoverDatabaseHost, short failoverDatabasePort, string failoverDatabasePath)
        {
            FailoverMediaMoveStatus status = FailoverMediaMoveStatus.Failure;
            // The start entry is written even when a stop has already been signaled.
            logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeStarted, new string[] { failoverDatabaseHost });
            _auditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.MediaDatabaseStorageMergeStarted, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeStarted, descriptionArgs: failoverDatabaseHost);

            // Checked before the remote client exists, so this early return has nothing to
            // dispose.
            if (stopSignaled)
            {
                logger.LogInformation("Failover response server stopping (init)");
                return FailoverMediaMoveStatus.Failure;
            }

            // From here on every exit, including the early returns after a failed connect or
            // listing, passes through the finally block that disposes this client.
            var failoverMediaDb = CreateRemoteMediaDb();
            

            try
            {
                #region Failover database connection and queries

                string[] failoverServerTableNamesIncludingLocalArchives;

                #region failoverMediaDb.Connect(...)
                // Only RemoteMediaDbException is turned into Failure here; other exceptions fall
                // through to the outer catch blocks.
                try
                {
                    failoverMediaDb.Connect(failoverDatabaseHost, failoverDatabasePort);
                    logger.LogInformation("Connected to failover media database. Host {FailoverDatabaseHost}, Port {FailoverDatabasePort}", failoverDatabaseHost, failoverDatabasePort);
                }
                catch (RemoteMediaDbException ex)
                {
                    logger.LogError("Unable to connect to failover media database. Exception:\r\n{Exception}", ex);
                    logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeError, ex.Message);
                    _auditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.MediaDatabaseStorageMergeError, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeError, descriptionArgs: ex.Message);
                    return FailoverMediaMoveStatus.Failure;
                }
                #endregion


                #region failoverMediaDb.ListTableNames( ... )
                failoverServerTableNamesIncludingLocalArchives = null;
                try
                {
                    logger.LogInformation("Fetching data to transfer from \"{FailOverDatabasePath}\"", failoverDatabasePath);
                    // all failover server media files are stored in C:\MediaDatabase\recorderid
                    var fullPathToRecorderMediaFiles = Path.Combine(failoverDatabasePath, recorderInfo.RecorderId.ToString());
                    // The folder is the failover database path joined with this recorder's id, so
                    // only this recorder's tables are listed.
                    failoverServerTableNamesIncludingLocalArchives = failoverMediaDb.ListTableNames(fullPathToRecorderMediaFiles, true);
                }
                catch (RemoteMediaDbException ex)
                {
                    logger.LogError("Cannot get table names from failover media database. Exception:\r\n{Exception}", ex);
                    logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeError, ex.Message);
                    _auditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.MediaDatabaseStorageMergeError, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeError, descriptionArgs: ex.Message);
                    return FailoverMediaMoveStatus.Failure;
                }
                #endregion

                #endregion

                // In the table name list from failover media database, group tables in a way that we can move media data one track at a time
                status = MoveAllTablesHere(failoverMediaDb, failoverServerTableNamesIncludingLocalArchives);


                // Ok writes a MergeStopped entry. StorageOffline and Failure both write a
                // MergeError entry with fixed text, and both are logged at error level in the
                // system log even though the ILogger line for StorageOffline is a warning.
                switch (status)
                {
                    case FailoverMediaMoveStatus.Ok:
                        logger.LogInformation("Successfully moved database to this machine.");
                        logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeStopped, failoverDatabaseHost);
                        _auditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.MediaDatabaseStorageMergeStopped, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeStopped, descriptionArgs: failoverDatabaseHost);
                        break;
                    case FailoverMediaMoveStatus.StorageOffline:
                        logger.LogWarning("Not all tables was moved as the target recording storage was offline");
                        logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeError, "Recording storage was offline");
                        _auditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.MediaDatabaseStorageMergeError, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeError, descriptionArgs: "Recording storage was offline");
                        break;
                    case FailoverMediaMoveStatus.Failure:
                        logger.LogError("An error occurred moving the tables to this machine");
                        logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeError, "Error moving tables");
                        _auditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.MediaDatabaseStorageMergeError, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeError, descriptionArgs: "Error moving tables");
                        break;
                }
            }
            catch (ThreadAbortException)
            {
                // Cancels the abort so the thread keeps running; the method then returns whatever
                // status held when the abort arrived.
                Thread.ResetAbort();
            }
            catch (SEHException ex)
            {
                logger.LogError("SEHException caught (most likley an unhandled exception from C++ (media db)).\n" +
                    "We don't know what went wrong but it has been observed before, see dts 23851.\n" +
                    "To get a memory dump of the situation the exception is rethrown as unhandled.\n" +
                    "ExternalException error code: {ErrorCode}. Exception: {Exception}", ex.ErrorCode, ex);
                // Rethrown after logging so it surfaces as unhandled; the finally block still
                // disposes the remote client first.
                throw;
            }
            catch (OutOfMemoryException)
            {
                // Rethrown as is so that the general catch below does not swallow it.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged to all three sinks and swallowed, leaving status
                // at its last assigned value.
                logger.LogError("{Exception}", ex);
                logManager.AddLogEntry(LogEntryId.MediaDatabaseStorageMergeError, ex.Message);
                _auditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.MediaDatabaseStorageMergeError, recorderInfo.RecorderId, recorderInfo.DisplayName, SourceType.Recorder, () => LogDefinitions.MediaDatabaseStorageMergeError, descriptionArgs: ex.Message);
            }
            finally
            {
                if (failoverMediaDb != null)
                {
                    failoverMediaDb.Dispose();
                    failoverMediaDb = null;
                }
                // Written on every exit, even when the connection was never established.
                logger.LogInformation("Disconnected from the failover media database.");
            }
            return status;
        }

        /// <summary>
        /// Processes the remote tables one track at a time. Tables of a known local track are moved
        /// into local storage, and tables that are marked unused, temporary or empty, or that match
        /// no local track, are deleted remotely.
        /// </summary>
        private FailoverMediaMoveStatus MoveAllTablesHere(IRemoteMediaDb failoverMediaDb, string[] failoverServerTableNamesIncludingLocalArchives)
        {
            var returnStatus = FailoverMediaMoveStatus.Ok;

            // TrackName is the text before the first underscore, and IsLiveTable is true when the
            // whole name passes IsGuid. For example, "X", "X_A" and "X_B" form one group keyed
            // "X", and a name with no underscore is its own key.
            var tableGroups =
                from s in failoverServerTableNamesIncludingLocalArchives
                select new { IsLiveTable = s.IsGuid(), RemoteTableName = s, TrackName = s.Split('_')[0] }
                into t
                group t by t.TrackName;

            foreach (var tableGroup in tableGroups)
            {
                // Stays null unless the key parses as a Guid and a configuration exists for it;
                // null sends every table in the group to remote deletion instead of a move.
                string fullPathToLocalTables = null;
                Guid trackId;
                DeviceStorageConfigurationInfo liveTableInfo = null;
                string trackName = tableGroup.Key;
                if (Guid.TryParse(trackName, out trackId))
                {
                    liveTableInfo = configurationLookupProvider.QueryDatabaseConfigurationByTrackId(trackId);
                    if (liveTableInfo != null)
                    {
                        // An offline storage skips the whole group before any live table is
                        // created, leaving its remote tables in place. The offline status is never
                        // reset, so it is the final result unless a later step returns Failure.
                        bool recordingStorageOnline = mediaDbManager.IsStorageOnline(liveTableInfo.RecordingStorageConfigurationInfo.Id);
                        if (!recordingStorageOnline)
                        {
                            // Media in this recording storage will be deleted later when ClearMediadataOnServerFailoverAfterMerged is called (it will be called after the failover timeout)
                            returnStatus = FailoverMediaMoveStatus.StorageOffline;
                            continue;
                        }
                        if (!mediaDb.LiveTableExists(trackName))
                        {
                            // Single throws if the configuration has no track, or more than one,
                            // with this id; the outer general catch then makes the whole move
                            // fail.
                            var track = liveTableInfo.Tracks.Single(t => t.Id == trackId);
                            mediaDb.CreateAndConfigureTableFull(trackName, track.TableGroupName, track.Kind == TrackType.Edge, liveTableInfo);
                        }
                        // The local target is the storage path joined with the storage id.
                        fullPathToLocalTables = Path.Combine(liveTableInfo.RecordingStorageConfigurationInfo.Path, liveTableInfo.RecordingStorageConfigurationInfo.Id.ToString());
                    }
                }
                // Non-live tables get the prefix "0" and the live table "1", so archives move
                // before the live table. For example, "X_B", "X" and "X_A" sort as "0X_A", "0X_B",
                // "1X", giving the order X_A, X_B, X.
                foreach (var t in tableGroup.OrderBy(t => (t.IsLiveTable ? "1" : "0") + t.RemoteTableName))
                {
                    // Checked before each table. Returning here leaves the remaining tables on the
                    // remote server.
                    if (stopSignaled)
                    {
                        logger.LogInformation("Failover response server stopping (moving tables)");
                        return FailoverMediaMoveStatus.Failure;
                    }

                    // Move media path computed in SC storagage.cs media path creation logic
                    if (t.RemoteTableName.IndexOf("NOTUSED", StringComparison.OrdinalIgnoreCase) == -1 &&
                        !t.RemoteTableName.EndsWith("_TEMP", StringComparison.OrdinalIgnoreCase) &&
                        !t.RemoteTableName.EndsWith("_EMPTY", StringComparison.OrdinalIgnoreCase))
                    {
                        if (fullPathToLocalTables != null)
                        {
                            // Rechecked for each table because the storage can go offline partway
                            // through a group. The break ends only this group, and the outer loop
                            // goes on to the next track.
                            bool recordingStorageOnline = mediaDbManager.IsStorageOnline(liveTableInfo.RecordingStorageConfigurationInfo.Id);
                            if (!recordingStorageOnline)
                            {
                                // Media in this recording storage will be deleted later when ClearMediadataOnServerFailoverAfterMerged is called (it will be called after the failover timeout)
                                returnStatus = FailoverMediaMoveStatus.StorageOffline;
                                break;
                            }
                            // The local name appends "_FAILOVER_" and the current UTC time,
                            // formatted with the invariant culture, to the remote name, for
                            // example "X_A_FAILOVER_" followed by the timestamp.
                            var fullLocalTableName = string.Format(CultureInfo.InvariantCulture, "{0}_FAILOVER_{1:yyyy-MM-dd_HH-mm-ss}", t.RemoteTableName, DateTime.UtcNow);
                            // A false result abandons every remaining table and group with
                            // Failure.
                            if (!failoverMediaDb.MoveTableToLocalDatabase(t.RemoteTableName, fullPathToLocalTables, fullLocalTableName, t.TrackName, mediaDb, logger, cancellationTokenSource.Token))
                            {
                                return FailoverMediaMoveStatus.Failure;
                            }
                        }
                        else
                        {
                            // Delete remote table not used here
                            try
                            {
                                logger.LogInformation("Fetching data to transfer from \"{FailOverDatabasePath}\"", t.RemoteTableName);
                                // Tables of tracks that are not Guid-named or have no local
                                // configuration are removed from the remote database and not
                                // copied here.
                                failoverMediaDb.DeleteTable(t.RemoteTableName);
                            }
                            catch (RemoteMediaDbException ex)
                            {
                                // A failed deletion is only logged; the loop continues and the
                                // status is unaffected.
                                logger.LogError("Cannot delete table from failover media database. Exception:\r\n{Exception}", ex);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // Ditch the table from failover media database
                            failoverMediaDb.DeleteTable(t.RemoteTableName);
                        }
                        catch (RemoteMediaDbException ex)
                        {
                            logger.LogError("Cannot delete table from failover media database. Exception:\r\n{Exception}", ex);
                        }
                    }

                }
            }

            // Ok unless some group met offline storage.
            return returnStatus;
        }
        /// <summary>
        /// Makes repeated Dispose calls release the token source only once.
        /// </summary>
        private bool disposedValue;
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (cancellationTokenSource != null)
                    {
                        cancellationTokenSource.Dispose();
                        cancellationTokenSource = null;
                    }
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Releases the cancellation token source and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
