/*
 * Runs database maintenance tasks for a video recorder: deleting, moving, mounting and unmounting
 * storages and archives, emptying or moving a device's recordings, and setting storage encryption.
 * Execute checks the command, answers with an abort when the task manager is stopping, and
 * dispatches by task type to a Handle method. Each Handle method logs a begin event, calls a
 * worker that returns a response, maps that response to a success or failure log entry and adds it
 * to the response sink, turning unexpected exceptions into fatal failures. Workers check
 * configuration first, then move storages through state transitions before touching databases,
 * reporting progress along the way.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Tasks;
using VideoOS.Common.Integration.Threading;
using VideoOS.Common.Integration.Threading.Internal;
using VideoOS.Common.ServerLog;
using VideoOS.Database;
using VideoOS.Management.Common.Tasks;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Properties;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Executes database task commands on a dedicated thread pool. Every dependency is read from
    /// the recorder environment at the moment it is used, and all task work runs synchronously on
    /// the calling pool thread, including the polling loops that wait for storage state changes.
    /// </summary>
    internal sealed class DatabaseTaskCommandHandler : CommandHandlerBase, IAdvancedThreadPoolCommandHandler
    {
        /// <summary>
        /// Single source for every dependency below; each property re-reads it on every access, so
        /// the handler always sees whatever the environment currently returns.
        /// </summary>
        private IRecorderEnvironment environment;

        /// <summary>
        /// The media database that owns channels, banks and tables; used for adding, removing,
        /// moving and encrypting databases.
        /// </summary>
        private IMediaDb MediaDb
        {
            // DebuggerStepThrough makes the debugger step over these one-line forwarding getters
            // instead of stopping inside them.
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.MediaDb; }
        }

        /// <summary>
        /// Registry of live recording and archive storage instances, looked up by id with TryGet
        /// and unregistered after deletion.
        /// </summary>
        private IMediaDbManager MediaDbManager
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.MediaDbManager; }
        }

        /// <summary>
        /// Read-only view of the current configuration; workers check it first so a task only acts
        /// when configuration already reflects the requested change.
        /// </summary>
        private IConfigurationLookupProvider ConfigurationLookupProvider
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.ConfigurationLookupProvider; }
        }

        private ICommManager CommManager
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.CommManager; }
        }

        /// <summary>
        /// Engine logger for technical diagnostics, separate from the localized audit and system
        /// log used by LogStorageEvent and LogDeviceEvent.
        /// </summary>
        private ILogger Logger
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.EngineLogger; }
        }

        private ILogManager LogManager
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.LogManager; }
        }

        /// <summary>
        /// Supplies StopEvent, which Execute polls before starting and WaitMoveAllTablesComplete
        /// waits on so a shutdown can interrupt a long move.
        /// </summary>
        private ITaskManager TaskManager
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.TaskManager; }
        }

        private IRecorderInfo RecorderInfo
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.RecorderInfo; }
        }

        /// <summary>
        /// Localized logger whose message text is supplied lazily through a delegate when an event
        /// is written.
        /// </summary>
        private ILocalizedLogger LocalizedLogger
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return environment.AuditAndSystemLogger; }
        }

        /// <summary>
        /// Created once in the constructor; the private setter keeps callers from replacing the
        /// pool the handler's work runs on.
        /// </summary>
        public SmartThreadPool ThreadPool { get; private set; }

        /// <summary>
        /// Stores the environment before building the pool, because every property above
        /// dereferences it.
        /// </summary>
        public DatabaseTaskCommandHandler(IRecorderEnvironment environment)
        {
            this.environment = environment;
            // The first argument is two minutes converted to milliseconds, which is 120000, and
            // the last is 256 * 1024, which is 262144.
            SmartThreadPool pool = new SmartThreadPool((int)TimeSpan.FromMinutes(2d).TotalMilliseconds, 1, 0, 256 * 1024);
            ((WorkItemsGroupBase)pool).Name = "Database task";
            // The pool is named through its WorkItemsGroupBase base type before being published
            // through ThreadPool.
            ThreadPool = pool;
        }

        /// <summary>
        /// Validates inputs, then routes by TaskType. Argument checks throw to the caller, while
        /// task failures are reported as responses in the sink. Each Handle method receives the
        /// command cast with as, so a TaskType that does not match the concrete command class
        /// arrives as null and makes that method throw ArgumentNullException.
        /// </summary>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DatabaseTaskCommandBase taskCommand = command as DatabaseTaskCommandBase;
            if (taskCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }
            // The state object is only type-checked here; nothing below reads it.
            if (!(state is ICallContextInfo))
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }
            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }
            // A zero timeout polls the stop event without blocking. If shutdown has begun, a
            // single abort response is added and no work or logging happens.
            if (TaskManager.StopEvent.WaitOne(0, false))
            {
                responseSink.AddResponse(new TaskAbortResponse());
                return;
            }
            switch (taskCommand.TaskType)
            {
                // Every task that can change storage layout or contents is followed by a request
                // for fresh storage usage figures, whether the task succeeded or not, because the
                // Handle methods report failures as responses instead of throwing.
                case TaskType.DeleteStorage:
                    HandleDeleteStorage(taskCommand as DatabaseDeleteStorageCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.MoveStorage:
                    HandleMoveStorage(taskCommand as DatabaseMoveStorageCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.DeleteArchive:
                    HandleDeleteArchive(taskCommand as DatabaseDeleteArchiveCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.UnmountArchive:
                    HandleUnmountArchive(taskCommand as DatabaseUnmountArchiveCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.MountArchive:
                    HandleMountArchive(taskCommand as DatabaseMountArchiveCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.MoveArchive:
                    HandleMoveArchive(taskCommand as DatabaseMoveArchiveCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.EmptyDevice:
                    HandleEmptyDevice(taskCommand as DatabaseEmptyDeviceCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                case TaskType.MoveDevice:
                    HandleMoveDevice(taskCommand as DatabaseMoveDeviceCommand, responseSink);
                    RequestStorageUsageInfo();
                    return;
                // Encryption tasks do not change how much space is used, so no usage refresh is
                // requested after them.
                case TaskType.SetEncryptionPassword:
                    HandleSetEncryptionPassword(taskCommand as DatabaseSetEncryptionPasswordCommand, responseSink);
                    return;
                case TaskType.SetEncryptionMethod:
                    HandleSetEncryptionMethod(taskCommand as DatabaseSetEncryptionMethodCommand, responseSink);
                    return;
                // These two task types need no work here and are acknowledged as successful
                // straight away.
                case TaskType.VerifyStorage:
                case TaskType.ResetStorage:
                    responseSink.AddResponse(new SuccessResponse());
                    return;
                default:
                    // Unknown task types are reported as an error response carrying the raw task
                    // XML rather than thrown, so the caller still receives an answer.
                    responseSink.AddResponse(new ErrorResponse(0, string.Format(CultureInfo.InvariantCulture, "Unknown database task type. Xml: {0}", taskCommand.TaskXml)));
                    return;
            }
        }

        /// <summary>
        /// Queues a storage usage collection through the command processor using the recorder's own
        /// call context, and returns without waiting for it to complete.
        /// </summary>
        private void RequestStorageUsageInfo()
        {
            environment.CommandProcessor.ProcessAsync(new CollectRecorderInfoCommand(RecorderInfoTypes.StorageUsageInfo, false), environment.RecorderCallContextInfo);
        }

        /// <summary>
        /// Records a storage-level event twice: as a system log entry in the log manager with the
        /// recorder as source and the storage or archive name as its only parameter, and in the
        /// localized system log, which builds its text from the message delegate only when it
        /// writes the entry.
        /// </summary>
        private void LogStorageEvent(LogEntryId id, LogLevel level, System.Func<string> message, string name)
        {
            LogManager.AddLogEntry(new LogEntrySystem(id, RecorderInfo.RecorderId, SourceType.Recorder, RecorderInfo.DisplayName, new string[] { name }));
            LocalizedLogger.SystemLog(level, id, RecorderInfo.RecorderId, RecorderInfo.DisplayName, SourceType.Recorder, message, new object[] { name });
        }

        /// <summary>
        /// Same dual logging as LogStorageEvent, but the source is the device itself, identified by
        /// its id and name, and no parameters are passed.
        /// </summary>
        private void LogDeviceEvent(LogEntryId id, LogLevel level, System.Func<string> message, Guid deviceId, string deviceName)
        {
            LogManager.AddLogEntry(new LogEntrySystem(id, deviceId, SourceType.Device, deviceName, Array.Empty<string>()));
            LocalizedLogger.SystemLog(level, id, deviceId, deviceName, SourceType.Device, message, Array.Empty<object>());
        }

        /// <summary>
        /// Template shared by most Handle methods. A null cmd throws before any logging. The
        /// worker's response decides the log entry: success logs success; a fatal failure logs
        /// no-retry; a non-fatal failure logs last-retry when cmd.StopRetry is set and otherwise
        /// logs a retry warning. Any other response type, such as an abort, gets no outcome entry.
        /// The response is forwarded to the sink in every case.
        /// </summary>
        private void HandleDeleteStorage(DatabaseDeleteStorageCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogStorageEvent(LogEntryId.RecordingStorageDeleteBegin, LogLevel.Information, () => LogDefinitions.RecordingStorageDeleteBegin, cmd.StorageName);
            try
            {
                ResponseBase response = DeleteStorage(cmd, responseSink);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.RecordingStorageDeleteSuccess, LogLevel.Information, () => LogDefinitions.RecordingStorageDeleteSuccess, cmd.StorageName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageDeleteFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageDeleteFailedNoRetry, cmd.StorageName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageDeleteFailedLastRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageDeleteFailedLastRetry, cmd.StorageName);
                    }
                    else
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageDeleteFailedRetry, LogLevel.Warning, () => LogDefinitions.RecordingStorageDeleteFailedRetry, cmd.StorageName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.RecordingStorageDeleteFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageDeleteFailedNoRetry, cmd.StorageName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by DeleteStorage()", ex));
            }
        }

        /// <summary>
        /// Removes the archives belonging to a recording storage, then the recording storage
        /// itself, after confirming configuration no longer uses any of them. Progress counts the
        /// recording storage as one extra step: with 3 archives it reports 0, then 25, 50 and 75
        /// after each archive (100 * n / 4 with integer division), and 100 at the end.
        /// </summary>
        private ResponseBase DeleteStorage(DatabaseDeleteStorageCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            if (string.IsNullOrEmpty(cmd.StoragePath))
            {
                throw new ArgumentException("The storage path may not be null or empty.");
            }
            // Deleting a storage still assigned to devices is refused as fatal, so retrying cannot
            // succeed until configuration changes; the message says device or devices depending on
            // the count.
            int deviceCount = ConfigurationLookupProvider.QueryMediaDatabaseDeviceCount(cmd.StorageId);
            if (deviceCount > 0)
            {
                Logger.LogError("DeleteStorage failed. Storage area is in use by {0} device(s) on the recording server. Storage id. {1}", deviceCount, cmd.StorageId);
                if (deviceCount == 1)
                {
                    return new TaskFailedResponse(true, string.Format(CultureInfo.InvariantCulture, "Storage area is in use by {0} device on the recording server", deviceCount));
                }
                return new TaskFailedResponse(true, string.Format(CultureInfo.InvariantCulture, "Storage area is in use by {0} devices on the recording server", deviceCount));
            }
            int processed = 0;
            DateTime started = DateTime.UtcNow;
            responseSink.AddResponse(new TaskProgressResponse(started, 0));
            // Archives are visited from last to first. A fatal return part-way through leaves the
            // archives already handled removed and unregistered.
            foreach (DatabaseArchiveInfo archive in Enumerable.Reverse(cmd.ArchiveStorages))
            {
                // Each archive must already be gone from configuration, otherwise deletion stops
                // here.
                if (ConfigurationLookupProvider.QueryArchiveExists(archive.Id))
                {
                    Logger.LogError("DeleteStorage failed. Archive still exists in configuration while performing DeleteStorage task. Configuration must be updated first. Storage id. {0}; Archive id {1}", cmd.StorageId, archive.Id);
                    return new TaskFailedResponse(true, "Archive still exists in configuration while performing DeleteStorage task. Configuration must be updated first");
                }
                // An archive not registered with the manager is skipped but still counted in
                // progress.
                ArchiveStorage archiveStorage;
                if (MediaDbManager.TryGetArchiveStorage(archive.Id, out archiveStorage))
                {
                    try
                    {
                        // Polls every 50 ms until the archive can be switched to Removing from one
                        // of three states, then removes its database once. The loop also ends when
                        // the recorder starts closing, in which case RemoveDatabase is never
                        // called.
                        do
                        {
                            if (archiveStorage.SetStorageState(StorageState.Added, StorageState.Removing)
                                || archiveStorage.SetStorageState(StorageState.Unavailable, StorageState.Removing)
                                || archiveStorage.SetStorageState(StorageState.ArchiveUnmounted, StorageState.Removing))
                            {
                                archiveStorage.RemoveDatabase();
                                break;
                            }
                            Thread.Sleep(50);
                        } while (!RecorderInfo.IsClosing);
                    }
                    catch (DatabaseException ex)
                    {
                        Logger.LogError("DeleteStorage failed. Removal of related archive failed. Storage id: {0}; Archive id: {1}; Exception: {2}", cmd.StorageId, archive.Id, ex);
                    }
                    finally
                    {
                        MediaDbManager.RemoveArchiveStorage(archiveStorage.Id);
                    }
                }
                processed++;
                responseSink.AddResponse(new TaskProgressResponse(started, 100 * processed / (cmd.ArchiveStorages.Count + 1)));
            }
            // A recording storage missing from the manager is treated as already gone, and the
            // method goes straight to 100 percent and success.
            RecordingStorage recordingStorage;
            if (MediaDbManager.TryGetRecordingStorage(cmd.StorageId, out recordingStorage))
            {
                try
                {
                    // Same 50 ms polling transition to Removing as for archives. The recording
                    // storage is still unregistered in finally, even when RemoveDatabase throws
                    // and a fatal failure is returned.
                    do
                    {
                        if (recordingStorage.SetStorageState(StorageState.Added, StorageState.Removing)
                            || recordingStorage.SetStorageState(StorageState.Unavailable, StorageState.Removing)
                            || recordingStorage.SetStorageState(StorageState.ArchiveUnmounted, StorageState.Removing))
                        {
                            recordingStorage.RemoveDatabase();
                            break;
                        }
                        Thread.Sleep(50);
                    } while (!RecorderInfo.IsClosing);
                }
                catch (DatabaseException ex)
                {
                    Logger.LogError("DeleteStorage failed. Storage id: {0}; Exception: {1}", cmd.StorageId, ex);
                    return new TaskFailedResponse(true, "Delete storage failed", ex);
                }
                finally
                {
                    MediaDbManager.RemoveRecordingStorage(cmd.StorageId);
                }
            }
            responseSink.AddResponse(new TaskProgressResponse(started, 100));
            return new SuccessResponse();
        }

        /// <summary>
        /// Wraps MoveStorage with the begin, success, no-retry, last-retry and retry log entries;
        /// an abort from WaitMoveAllTablesComplete is forwarded without an outcome entry.
        /// </summary>
        private void HandleMoveStorage(DatabaseMoveStorageCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogStorageEvent(LogEntryId.RecordingStorageMoveBegin, LogLevel.Information, () => LogDefinitions.RecordingStorageMoveBegin, cmd.StorageName);
            try
            {
                ResponseBase response = MoveStorage(cmd, responseSink);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.RecordingStorageMoveSuccess, LogLevel.Information, () => LogDefinitions.RecordingStorageMoveSuccess, cmd.StorageName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageMoveFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageMoveFailedNoRetry, cmd.StorageName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageMoveFailedLastRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageMoveFailedLastRetry, cmd.StorageName);
                    }
                    else
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageMoveFailedRetry, LogLevel.Warning, () => LogDefinitions.RecordingStorageMoveFailedRetry, cmd.StorageName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.RecordingStorageMoveFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageMoveFailedNoRetry, cmd.StorageName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by MoveStorage()", ex));
            }
        }

        /// <summary>
        /// Moves a recording storage's tables from SourcePath to TargetPath. Configuration errors
        /// are fatal; problems reaching the live instance or the database are non-fatal so the task
        /// can be retried. Order matters: the instance is pointed at the new path, both source and
        /// target databases are ensured to exist, tables are moved under the storage lock, and only
        /// then does the method wait for the move and drop the source.
        /// </summary>
        private ResponseBase MoveStorage(DatabaseMoveStorageCommand cmd, IResponseSink responseSink)
        {
            // Both source and target databases use the storage id's text as their folder name.
            string storageFolder = cmd.StorageId.ToString();
            Logger.LogInformation("MoveStorage starting - PathSource: {0}; PathTarget: {1}; StorageId: {2}; Retries: {3}", cmd.SourcePath, cmd.TargetPath, storageFolder, cmd.RetryCount);
            StorageConfigurationBanks banks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(cmd.StorageId);
            if (banks == null)
            {
                Logger.LogError("MoveStorage - Storage not found in configuration.");
                return new TaskFailedResponse(true, "Storage not found in configuration.");
            }
            // Configuration must already point at the target path, compared case-insensitively;
            // otherwise the task is refused as fatal.
            if (!string.Equals(cmd.TargetPath, banks.RecordingStorage.Path, StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogError("MoveStorage - Storage is not configured to use destination path. Task path: {0}; Configured path: {1}", cmd.TargetPath, banks.RecordingStorage.Path);
                return new TaskFailedResponse(true, "Storage is not configured to use destination path.");
            }
            RecordingStorage recordingStorage;
            if (!MediaDbManager.TryGetRecordingStorage(cmd.StorageId, out recordingStorage))
            {
                Logger.LogWarning("MoveStorage - Unable to get recording storage instance. Id: {0}; Path: {1}", cmd.StorageId, cmd.SourcePath);
                return new TaskFailedResponse(false, "Unable to get recording storage instance.");
            }
            // The storage must be available and switchable from Added to Initial; otherwise a
            // non-fatal failure lets the task be retried later.
            if (!recordingStorage.IsAvailable || !recordingStorage.SetStorageState(StorageState.Added, StorageState.Initial))
            {
                Logger.LogWarning("MoveStorage - Recording storage instance not online. Id: {0}; Path: {1}", cmd.StorageId, cmd.SourcePath);
                return new TaskFailedResponse(false, "Recording storage instance not online.");
            }
            // The path and bank id are changed only when the instance is not already on the
            // target, so a retried task does not repeat the change. A TargetBankId that is not a
            // valid Guid makes new Guid throw, which HandleMoveStorage reports as fatal.
            if (!recordingStorage.Path.Equals(cmd.TargetPath, StringComparison.OrdinalIgnoreCase))
            {
                recordingStorage.ChangePathAndBankId(cmd.TargetPath, new Guid(cmd.TargetBankId), cmd.SourceBankId);
            }
            // One channel serves every database call of this move, including the source removal
            // inside WaitMoveAllTablesComplete; it is closed only after that wait returns.
            RawDbChannel channel = MediaDb.CreateChannel();
            try
            {
                try
                {
                    // A retry may find the source database missing, so it is added again from the
                    // current bank configuration before the move.
                    if (!MediaDb.DatabaseExists(cmd.SourcePath, storageFolder, channel))
                    {
                        StorageConfigurationBanks sourceBanks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(cmd.StorageId);
                        MediaDb.AddDatabase(sourceBanks, cmd.StorageId, cmd.SourceBankId, cmd.SourcePath, storageFolder, channel);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("MoveStorage - Ensuring that source bank {0} is added failed. Exception: {1}", cmd.SourcePath, ex);
                    return new TaskFailedResponse(false, "Failed to ensure that source bank is added.", ex);
                }
                try
                {
                    // If the target database does not exist yet, the instance moves from Initial
                    // to Adding, opens its database and applies the configured banks, which
                    // creates the destination for the tables.
                    if (!MediaDb.DatabaseExists(cmd.TargetPath, storageFolder, channel))
                    {
                        recordingStorage.SetStorageState(StorageState.Initial, StorageState.Adding);
                        recordingStorage.OpenDatabase(false);
                        recordingStorage.ApplyBankConfigurations(banks);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("MoveStorage - Ensuring that destination bank {0} is added failed. Exception: {1}", cmd.TargetPath, ex);
                    return new TaskFailedResponse(false, "Failed to ensure that destination bank is added.", ex);
                }
                try
                {
                    // MoveAllTables runs while holding the storage's MediaDbSync lock, so it
                    // cannot interleave with other code that locks the same object.
                    lock (recordingStorage.MediaDbSync)
                    {
                        MediaDb.MoveAllTables(cmd.SourcePath, storageFolder, cmd.TargetPath, storageFolder, channel);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("MoveStorage - Failed to move all tables. Exception: {0}", ex);
                    return new TaskFailedResponse(false, "Failed to move all tables. Exception: {0}", ex);
                }
                // The move itself continues in the background; this call waits for it to finish,
                // reports progress and removes the source bank on success.
                return WaitMoveAllTablesComplete(cmd.SourceBankId, cmd.SourcePath, storageFolder, cmd.TargetPath, storageFolder, channel, responseSink);
            }
            finally
            {
                channel.Close();
            }
        }

        /// <summary>
        /// Same logging template as HandleMoveStorage, with the archive name as the logged
        /// parameter.
        /// </summary>
        private void HandleMoveArchive(DatabaseMoveArchiveCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogStorageEvent(LogEntryId.ArchiveStorageMoveBegin, LogLevel.Information, () => LogDefinitions.ArchiveStorageMoveBegin, cmd.ArchiveName);
            try
            {
                ResponseBase response = MoveArchive(cmd, responseSink);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.ArchiveStorageMoveSuccess, LogLevel.Information, () => LogDefinitions.ArchiveStorageMoveSuccess, cmd.ArchiveName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogStorageEvent(LogEntryId.ArchiveStorageMoveFailedNoRetry, LogLevel.Error, () => LogDefinitions.ArchiveStorageMoveFailedNoRetry, cmd.ArchiveName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogStorageEvent(LogEntryId.ArchiveStorageMoveFailedLastRetry, LogLevel.Error, () => LogDefinitions.ArchiveStorageMoveFailedLastRetry, cmd.ArchiveName);
                    }
                    else
                    {
                        LogStorageEvent(LogEntryId.ArchiveStorageMoveFailedRetry, LogLevel.Warning, () => LogDefinitions.ArchiveStorageMoveFailedRetry, cmd.ArchiveName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.ArchiveStorageMoveFailedNoRetry, LogLevel.Error, () => LogDefinitions.ArchiveStorageMoveFailedNoRetry, cmd.ArchiveName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by MoveArchive()", ex));
            }
        }

        /// <summary>
        /// Moves one archive's tables to TargetPath, using the source and target folders from the
        /// command instead of the storage id. The archive must be listed in the configuration found
        /// by its id; if it is not, First throws and HandleMoveArchive reports a fatal failure.
        /// </summary>
        private ResponseBase MoveArchive(DatabaseMoveArchiveCommand cmd, IResponseSink responseSink)
        {
            Logger.LogInformation("MoveArchive starting - PathSource: {0}; PathTarget: {1}; ArchiveId: {2}; Retries: {3}", cmd.SourcePath, cmd.TargetPath, cmd.ArchiveId.ToString(), cmd.RetryCount);
            StorageConfigurationBanks banks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanksByArchive(cmd.ArchiveId);
            if (banks == null)
            {
                Logger.LogError("MoveArchive - Archive storage not found in configuration.");
                return new TaskFailedResponse(true, "Archive storage not found in configuration.");
            }
            ArchiveStorageConfigurationInfo archiveConfig = banks.ArchiveStorages.First(archive => archive.Id == cmd.ArchiveId);
            if (!string.Equals(cmd.TargetPath, archiveConfig.Path, StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogError("MoveArchive - Archive is not configured to use destination path. Task path: {0}; Configured path: {1}", cmd.TargetPath, archiveConfig.Path);
                return new TaskFailedResponse(true, "Archive is not configured to use destination path.");
            }
            // The owning recording storage only needs to be registered and available, and its
            // state is left untouched; the archive itself must be switchable from Added to
            // Initial.
            RecordingStorage recordingStorage;
            if (!MediaDbManager.TryGetRecordingStorage(cmd.StorageId, out recordingStorage))
            {
                Logger.LogWarning("MoveArchive - Unable to get recording storage instance for the archive storage. Archive storage id: {0}; Recording storage id: {1}", cmd.StorageId, cmd.StorageId);
                return new TaskFailedResponse(false, "Unable to get recording storage instance for the archive.");
            }
            ArchiveStorage archiveStorage;
            if (!MediaDbManager.TryGetArchiveStorage(cmd.ArchiveId, out archiveStorage))
            {
                Logger.LogWarning("MoveArchive - Unable to get archive storage instance. Archive storage id: {0}", cmd.StorageId);
                return new TaskFailedResponse(false, "Unable to get archive storage instance.");
            }
            if (!recordingStorage.IsAvailable)
            {
                Logger.LogWarning("MoveArchive - Recording storage instance not online. Id: {0}; Path: {1}", cmd.StorageId, cmd.SourcePath);
                return new TaskFailedResponse(false, "Recording storage instance not online.");
            }
            if (!archiveStorage.IsAvailable || !archiveStorage.SetStorageState(StorageState.Added, StorageState.Initial))
            {
                Logger.LogWarning("MoveArchive - Archive storage instance not online. Id: {0}; Path: {1}", cmd.StorageId, cmd.SourcePath);
                return new TaskFailedResponse(false, "Archive storage instance not online.");
            }
            if (!archiveStorage.Path.Equals(cmd.TargetPath, StringComparison.OrdinalIgnoreCase))
            {
                archiveStorage.ChangePathAndBankId(cmd.TargetPath, new Guid(cmd.TargetBankId), cmd.SourceBankId);
            }
            RawDbChannel channel = MediaDb.CreateChannel();
            try
            {
                try
                {
                    if (!MediaDb.DatabaseExists(cmd.SourcePath, cmd.SourceFolder, channel))
                    {
                        StorageConfigurationBanks sourceBanks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanksByArchive(cmd.ArchiveId);
                        MediaDb.AddDatabase(sourceBanks, cmd.ArchiveId, cmd.SourceBankId, cmd.SourcePath, cmd.SourceFolder, channel);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("MoveArchive - Ensuring that source bank {0} is added failed. Exception: {1}", cmd.SourcePath, ex);
                    return new TaskFailedResponse(false, "Failed to ensure that source bank is added.", ex);
                }
                try
                {
                    // A missing target database is created by opening the archive, after which the
                    // bank configuration is applied to the owning recording storage.
                    if (!MediaDb.DatabaseExists(cmd.TargetPath, cmd.TargetFolder, channel))
                    {
                        archiveStorage.SetStorageState(StorageState.Initial, StorageState.Adding);
                        archiveStorage.OpenDatabase(false);
                        recordingStorage.ApplyBankConfigurations(banks);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("MoveArchive - Ensuring that destination bank {0} is added failed. Exception: {1}", cmd.TargetPath, ex);
                    return new TaskFailedResponse(false, "Failed to ensure that destination bank is added.", ex);
                }
                try
                {
                    // The lock is the recording storage's MediaDbSync, so an archive move is
                    // serialized with other work on the same recording storage.
                    lock (recordingStorage.MediaDbSync)
                    {
                        MediaDb.MoveAllTables(cmd.SourcePath, cmd.SourceFolder, cmd.TargetPath, cmd.TargetFolder, channel);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("MoveArchive - Failed to move all tables. Exception: {0}", ex);
                    return new TaskFailedResponse(false, "Failed to move all tables. Exception: {0}", ex);
                }
                return WaitMoveAllTablesComplete(cmd.SourceBankId, cmd.SourcePath, cmd.SourceFolder, cmd.TargetPath, cmd.TargetFolder, channel, responseSink);
            }
            finally
            {
                channel.Close();
            }
        }

        /// <summary>
        /// Waits for a background table move watched by a DatabaseArchiveOperationMonitor, sending
        /// progress every 5 seconds until either the task manager's stop event or the monitor's
        /// stopped event is set. On shutdown it gives the monitor up to 10 seconds to end and
        /// returns an abort. Otherwise the monitor's final status decides the result, and on
        /// Finished the source database is removed.
        /// </summary>
        private ResponseBase WaitMoveAllTablesComplete(Guid sourceId, string sourcePath, string sourceFolder, string targetPath, string targetFolder, RawDbChannel channel, IResponseSink responseSink)
        {
            int progress = 0;
            DateTime started = DateTime.UtcNow;
            responseSink.AddResponse(new TaskProgressResponse(started, progress));
            DatabaseArchiveOperationMonitor monitor = new DatabaseArchiveOperationMonitor(sourcePath, sourceFolder, targetPath, targetFolder, environment, Logger);
            int signaled;
            // WaitAny returns the index of the signaled handle or WaitTimeout after 5000 ms; each
            // timeout sends the monitor's current progress. When both handles are set, WaitAny
            // reports the lower index, so the stop event takes precedence.
            while ((signaled = WaitHandle.WaitAny(new WaitHandle[] { TaskManager.StopEvent, monitor.StoppedEvent }, 5000)) == WaitHandle.WaitTimeout)
            {
                progress = monitor.Progress;
                responseSink.AddResponse(new TaskProgressResponse(started, progress));
            }
            if (signaled == 0)
            {
                monitor.Join(10000);
                return new TaskAbortResponse();
            }
            // Unknown and Started cannot occur once the monitor has signaled stopped; they throw,
            // and the calling Handle method turns that into a fatal failure.
            switch (monitor.Status)
            {
                case DatabaseArchiveOperationMonitorStatus.Unknown:
                    throw new InvalidOperationException("Status of the archive monitor is 'Unknown' which is an invalid state.");
                case DatabaseArchiveOperationMonitorStatus.Started:
                    throw new InvalidOperationException("Status of the archive monitor cannot be 'Started' since it has signaled that it is stopped");
                case DatabaseArchiveOperationMonitorStatus.Abandoned:
                    return new TaskAbortResponse();
                case DatabaseArchiveOperationMonitorStatus.Failed:
                    // Failure to read progress is fatal because it is unknown whether the data was
                    // moved, so a blind retry is not attempted.
                    return new TaskFailedResponse(true, "Failed to get progress of the move data operation. It is unknown whether the data is moved.");
                case DatabaseArchiveOperationMonitorStatus.Finished:
                    // Sends a final 100 when the last progress report was lower, so the task never
                    // completes showing less.
                    if (progress != 100)
                    {
                        progress = 100;
                        responseSink.AddResponse(new TaskProgressResponse(started, progress));
                    }
                    try
                    {
                        // The source bank is dropped only after the move has finished; if dropping
                        // it fails, a non-fatal failure allows a retry, which can find the data
                        // already at the target.
                        MediaDb.RemoveDatabase(sourceId, sourcePath, sourceFolder, true, channel);
                    }
                    catch (DatabaseException ex)
                    {
                        Logger.LogWarning("Removing bank {0} failed. Exception: {1}", sourcePath, ex);
                        return new TaskFailedResponse(false, "Remove bank failed.", ex);
                    }
                    Logger.LogInformation("Moving from {0} to {1} succeeded.", sourcePath, targetPath);
                    return new SuccessResponse();
                default:
                    throw new InvalidOperationException("Status of the archive monitor is invalid");
            }
        }

        /// <summary>
        /// Standard logging wrapper around DeleteArchive; DeleteArchive reports no progress, so the
        /// sink receives only the final response.
        /// </summary>
        private void HandleDeleteArchive(DatabaseDeleteArchiveCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogStorageEvent(LogEntryId.ArchiveStorageDeleteBegin, LogLevel.Information, () => LogDefinitions.ArchiveStorageDeleteBegin, cmd.ArchiveName);
            try
            {
                ResponseBase response = DeleteArchive(cmd);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.ArchiveStorageDeleteSuccess, LogLevel.Information, () => LogDefinitions.ArchiveStorageDeleteSuccess, cmd.ArchiveName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogStorageEvent(LogEntryId.ArchiveStorageDeleteFailedNoRetry, LogLevel.Error, () => LogDefinitions.ArchiveStorageDeleteFailedNoRetry, cmd.ArchiveName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogStorageEvent(LogEntryId.ArchiveStorageDeleteFailedLastRetry, LogLevel.Error, () => LogDefinitions.ArchiveStorageDeleteFailedLastRetry, cmd.ArchiveName);
                    }
                    else
                    {
                        LogStorageEvent(LogEntryId.ArchiveStorageDeleteFailedRetry, LogLevel.Warning, () => LogDefinitions.ArchiveStorageDeleteFailedRetry, cmd.ArchiveName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.ArchiveStorageDeleteFailedNoRetry, LogLevel.Error, () => LogDefinitions.ArchiveStorageDeleteFailedNoRetry, cmd.ArchiveName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by DeleteArchive()", ex));
            }
        }

        /// <summary>
        /// Deletes one archive that has already been removed from configuration. An archive not
        /// registered with the manager counts as already deleted and returns success, so repeating
        /// the task is harmless.
        /// </summary>
        private ResponseBase DeleteArchive(DatabaseDeleteArchiveCommand cmd)
        {
            if (string.IsNullOrEmpty(cmd.ArchivePath))
            {
                throw new ArgumentException("The archive path may not be null or empty.");
            }
            if (ConfigurationLookupProvider.QueryArchiveExists(cmd.ArchiveId))
            {
                Logger.LogError("Archive still exists in configuration while performing DeleteArchive task. Configuration must be updated first. Storage id. {0}; Archive id {1}", cmd.StorageId, cmd.ArchiveId);
                return new TaskFailedResponse(true, "Archive still exists in configuration while performing DeleteArchive task. Configuration must be updated first");
            }
            ArchiveStorage archiveStorage;
            if (MediaDbManager.TryGetArchiveStorage(cmd.ArchiveId, out archiveStorage))
            {
                try
                {
                    // Before removal, the owning recording storage's current bank configuration is
                    // applied again when configuration still has it. A DatabaseException here is
                    // non-fatal and happens before any state change, so the task can simply be
                    // retried.
                    StorageConfigurationBanks banks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(archiveStorage.RecordingStorage.Id);
                    if (banks != null)
                    {
                        archiveStorage.RecordingStorage.ApplyBankConfigurations(banks);
                    }
                }
                catch (DatabaseException ex)
                {
                    Logger.LogError("Failed to apply new storage configuration to the media database during delete archive. Storage id. {0}; Archive id {1}, Exception: {1}", cmd.StorageId, cmd.ArchiveId, ex);
                    return new TaskFailedResponse(false, "Failed to apply new storage configuration to the media database during delete archive", ex);
                }
                try
                {
                    // Polls every 50 ms for a transition to Removing, removes the database once,
                    // and unregisters the archive in finally even when removal throws or the
                    // recorder is closing.
                    do
                    {
                        if (archiveStorage.SetStorageState(StorageState.Added, StorageState.Removing)
                            || archiveStorage.SetStorageState(StorageState.Unavailable, StorageState.Removing)
                            || archiveStorage.SetStorageState(StorageState.ArchiveUnmounted, StorageState.Removing))
                        {
                            archiveStorage.RemoveDatabase();
                            break;
                        }
                        Thread.Sleep(50);
                    } while (!RecorderInfo.IsClosing);
                }
                catch (DatabaseException ex)
                {
                    Logger.LogError("Remove archive database failed. Archive id: {0}; Exception: {1}", cmd.ArchiveId, ex);
                    return new TaskFailedResponse(true, "Remove archive database failed", ex);
                }
                finally
                {
                    MediaDbManager.RemoveArchiveStorage(cmd.ArchiveId);
                }
            }
            return new SuccessResponse();
        }

        /// <summary>
        /// Unlike the other wrappers, the outcome is only success or failure; fatal and retry cases
        /// are logged the same way.
        /// </summary>
        private void HandleUnmountArchive(DatabaseUnmountArchiveCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogStorageEvent(LogEntryId.ArchiveStorageUnmountBegin, LogLevel.Information, () => LogDefinitions.ArchiveStorageUnmountBegin, cmd.ArchiveName);
            try
            {
                ResponseBase response = UnmountArchive(cmd);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.ArchiveStorageUnmountSuccess, LogLevel.Information, () => LogDefinitions.ArchiveStorageUnmountSuccess, cmd.ArchiveName);
                }
                else
                {
                    LogStorageEvent(LogEntryId.ArchiveStorageUnmountFailed, LogLevel.Error, () => LogDefinitions.ArchiveStorageUnmountFailed, cmd.ArchiveName);
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.ArchiveStorageUnmountFailed, LogLevel.Error, () => LogDefinitions.ArchiveStorageUnmountFailed, cmd.ArchiveName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by UnmountArchive()", ex));
            }
        }

        /// <summary>
        /// Takes an archive offline without deleting it. The archive stays registered with the
        /// manager so that MountArchive can bring it back. An archive already in ArchiveUnmounted
        /// succeeds immediately, so repeating the task is harmless.
        /// </summary>
        private ResponseBase UnmountArchive(DatabaseUnmountArchiveCommand cmd)
        {
            ArchiveStorage archiveStorage;
            if (!MediaDbManager.TryGetArchiveStorage(cmd.ArchiveId, out archiveStorage))
            {
                Logger.LogError("Unmount archive database failed. Archive with id {0} was not found", cmd.ArchiveId);
                return new TaskFailedResponse(true, "Unmount archive database failed, Archive not found");
            }
            try
            {
                Logger.LogInformation("Unmounting archive with id {0} started", cmd.ArchiveId);
                do
                {
                    if (archiveStorage.StorageState == StorageState.ArchiveUnmounted)
                    {
                        break;
                    }
                    // From Added or Unavailable the archive moves to ArchiveUnmounting before its
                    // database is removed; in any other state the loop sleeps 50 ms and tries
                    // again until the recorder starts closing.
                    if (archiveStorage.SetStorageState(StorageState.Added, StorageState.ArchiveUnmounting)
                        || archiveStorage.SetStorageState(StorageState.Unavailable, StorageState.ArchiveUnmounting))
                    {
                        archiveStorage.RemoveDatabase();
                        break;
                    }
                    Thread.Sleep(50);
                } while (!RecorderInfo.IsClosing);
            }
            catch (DatabaseException ex)
            {
                Logger.LogError("Unmount archive database failed. Archive id: {0}; Exception: {1}", cmd.ArchiveId, ex);
                return new TaskFailedResponse(true, "Unmount archive database failed", ex);
            }
            Logger.LogInformation("Unmount archive with id {0} succeeded", cmd.ArchiveId);
            return new SuccessResponse();
        }

        /// <summary>
        /// Success and failure logging only, as for unmounting; a fatal failure is returned when
        /// the archive is not registered.
        /// </summary>
        private void HandleMountArchive(DatabaseMountArchiveCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogStorageEvent(LogEntryId.ArchiveStorageMountBegin, LogLevel.Information, () => LogDefinitions.ArchiveStorageMountBegin, cmd.ArchiveName);
            try
            {
                ResponseBase response = MountArchive(cmd);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.ArchiveStorageMountSuccess, LogLevel.Information, () => LogDefinitions.ArchiveStorageMountSuccess, cmd.ArchiveName);
                }
                else
                {
                    LogStorageEvent(LogEntryId.ArchiveStorageMountFailed, LogLevel.Error, () => LogDefinitions.ArchiveStorageMountFailed, cmd.ArchiveName);
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.ArchiveStorageMountFailed, LogLevel.Error, () => LogDefinitions.ArchiveStorageMountFailed, cmd.ArchiveName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by MountArchive()", ex));
            }
        }

        /// <summary>
        /// Brings an unmounted archive back online. Added or Unavailable means it is already
        /// mounted, and success is returned at once. From ArchiveUnmounted it moves to Adding and
        /// opens its database; other states are polled every 50 ms until the recorder starts
        /// closing, after which success is still returned.
        /// </summary>
        private ResponseBase MountArchive(DatabaseMountArchiveCommand cmd)
        {
            ArchiveStorage archiveStorage;
            if (!MediaDbManager.TryGetArchiveStorage(cmd.ArchiveId, out archiveStorage))
            {
                Logger.LogError("Mount archive database failed. Archive with id {0} was not found", cmd.ArchiveId);
                return new TaskFailedResponse(true, "Mount archive database failed, Archive not found");
            }
            try
            {
                Logger.LogInformation("Mounting archive with id {0} started", cmd.ArchiveId);
                do
                {
                    if (archiveStorage.StorageState == StorageState.Added || archiveStorage.StorageState == StorageState.Unavailable)
                    {
                        break;
                    }
                    if (archiveStorage.SetStorageState(StorageState.ArchiveUnmounted, StorageState.Adding))
                    {
                        archiveStorage.OpenDatabase(false);
                        break;
                    }
                    Thread.Sleep(50);
                } while (!RecorderInfo.IsClosing);
            }
            catch (DatabaseException ex)
            {
                Logger.LogError("Mount archive database failed (automatic retry). Archive id: {0}; Exception: {1}", cmd.ArchiveId, ex);
                return new TaskFailedResponse(true, "Mount archive database failed", ex);
            }
            Logger.LogInformation("Mount archive with id {0} succeeded", cmd.ArchiveId);
            return new SuccessResponse();
        }

        /// <summary>
        /// Same logging template, but written against the device, and success is recognized as
        /// TaskSuccessResponse, which is the type EmptyDevice returns.
        /// </summary>
        private void HandleEmptyDevice(DatabaseEmptyDeviceCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogDeviceEvent(LogEntryId.DeviceEmptyTableBegin, LogLevel.Information, () => LogDefinitions.DeviceEmptyTableBegin, cmd.DeviceId, cmd.DeviceName);
            try
            {
                ResponseBase response = EmptyDevice(cmd);
                if (response is TaskSuccessResponse)
                {
                    LogDeviceEvent(LogEntryId.DeviceEmptyTableSuccess, LogLevel.Information, () => LogDefinitions.DeviceEmptyTableSuccess, cmd.DeviceId, cmd.DeviceName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogDeviceEvent(LogEntryId.DeviceEmptyTableFailedNoRetry, LogLevel.Error, () => LogDefinitions.DeviceEmptyTableFailedNoRetry, cmd.DeviceId, cmd.DeviceName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogDeviceEvent(LogEntryId.DeviceEmptyTableFailedLastRetry, LogLevel.Error, () => LogDefinitions.DeviceEmptyTableFailedLastRetry, cmd.DeviceId, cmd.DeviceName);
                    }
                    else
                    {
                        LogDeviceEvent(LogEntryId.DeviceEmptyTableFailedRetry, LogLevel.Warning, () => LogDefinitions.DeviceEmptyTableFailedRetry, cmd.DeviceId, cmd.DeviceName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogDeviceEvent(LogEntryId.DeviceEmptyTableFailedNoRetry, LogLevel.Error, () => LogDefinitions.DeviceEmptyTableFailedNoRetry, cmd.DeviceId, cmd.DeviceName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by EmptyDevice()", ex));
            }
        }

        /// <summary>
        /// Builds a failure whose message is the localized text looked up for its error code in the
        /// current UI culture; that text serves as the response message and is also carried in the
        /// attached TaskError.
        /// </summary>
        private static TaskFailedResponse CreateTaskOperationCanceledResponse(bool isFatal)
        {
            TaskError error = new TaskError { ErrorCode = 60371, ErrorText = VideoOS.Management.VmoClient.VmoResourcesLookup.GetErrorMessage("VMO60371", CultureInfo.CurrentUICulture) };
            return new TaskFailedResponse(isFatal, error.ErrorText, error);
        }

        /// <summary>
        /// Same construction as CreateTaskOperationCanceledResponse with a different error code,
        /// used when emptying a device hits a database error.
        /// </summary>
        private static TaskFailedResponse CreateTaskOperationFailedResponse(bool isFatal)
        {
            TaskError error = new TaskError { ErrorCode = 60372, ErrorText = VideoOS.Management.VmoClient.VmoResourcesLookup.GetErrorMessage("VMO60372", CultureInfo.CurrentUICulture) };
            return new TaskFailedResponse(isFatal, error.ErrorText, error);
        }

        /// <summary>
        /// Deletes the recordings of every track in the command, keeping locked data, over one
        /// shared channel. Tracks are processed in order; a cancelled track stops the loop with a
        /// fatal cancel response, leaving earlier tracks emptied and later ones untouched. An empty
        /// TrackIds list returns success without doing anything.
        /// </summary>
        private ResponseBase EmptyDevice(DatabaseEmptyDeviceCommand cmd)
        {
            RawDbChannel channel = MediaDb.CreateChannel();
            try
            {
                foreach (Guid trackId in cmd.TrackIds)
                {
                    bool completed = MediaDb.DeleteAllRecordingsButKeepLockedData(trackId, channel);
                    if (!completed)
                    {
                        Logger.LogInformation("Empty device table cancelled for track id: {0}. Device id: {1}", trackId.ToString(), cmd.DeviceId);
                        return CreateTaskOperationCanceledResponse(true);
                    }
                    Logger.LogInformation("Empty device table finished for track id: {0}. Device id: {1}", trackId.ToString(), cmd.DeviceId);
                }
                return new TaskSuccessResponse();
            }
            catch (DatabaseException ex)
            {
                Logger.LogError("Empty device table failed. Device id: {0}; Exception: {1}", cmd.DeviceId, ex);
                return CreateTaskOperationFailedResponse(true);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Close();
                }
            }
        }

        /// <summary>
        /// Failures are split only into fatal or last-retry, which log Failed, and everything else,
        /// which logs Retry.
        /// </summary>
        private void HandleMoveDevice(DatabaseMoveDeviceCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            LogDeviceEvent(LogEntryId.MediaDatabaseStorageDataMoveBegin, LogLevel.Information, () => LogDefinitions.MediaDatabaseStorageDataMoveBegin, cmd.DeviceId, cmd.DeviceName);
            try
            {
                ResponseBase response = MoveDevice(cmd);
                if (response is SuccessResponse)
                {
                    LogDeviceEvent(LogEntryId.MediaDatabaseStorageDataMoveFinishSuccess, LogLevel.Information, () => LogDefinitions.MediaDatabaseStorageDataMoveFinishSuccess, cmd.DeviceId, cmd.DeviceName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal || cmd.StopRetry)
                    {
                        LogDeviceEvent(LogEntryId.MediaDatabaseStorageDataMoveFailed, LogLevel.Error, () => LogDefinitions.MediaDatabaseStorageDataMoveFailed, cmd.DeviceId, cmd.DeviceName);
                    }
                    else
                    {
                        LogDeviceEvent(LogEntryId.MediaDatabaseStorageDataMoveRetry, LogLevel.Warning, () => LogDefinitions.MediaDatabaseStorageDataMoveRetry, cmd.DeviceId, cmd.DeviceName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogDeviceEvent(LogEntryId.MediaDatabaseStorageDataMoveFailed, LogLevel.Error, () => LogDefinitions.MediaDatabaseStorageDataMoveFailed, cmd.DeviceId, cmd.DeviceName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by MoveDevice()", ex));
            }
        }

        /// <summary>
        /// Moves every track table of a device to the target recording storage, then records the
        /// new location in the media database manager. Configuration must already assign the device
        /// to the target storage, otherwise the task is refused as fatal. The first track that
        /// fails stops the loop and its non-fatal failure is returned, so the manager is updated
        /// only after all tracks have moved; a device with no tracks is just re-registered.
        /// </summary>
        private ResponseBase MoveDevice(DatabaseMoveDeviceCommand cmd)
        {
            Logger.LogInformation("MoveDevice starting - Device id {0}, Device name {1}, Storage id {2}, Target storage id {3}; Retries: {4}", cmd.DeviceId, cmd.DeviceName, cmd.StorageId, cmd.TargetStorageId, cmd.RetryCount);
            StorageConfigurationFull targetConfig = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationFull(cmd.TargetStorageId);
            if (targetConfig == null)
            {
                Logger.LogError("MoveDevice - Could not find storage configuration for device. Device id; {0}; Task storage id: {1}", cmd.DeviceId, cmd.TargetStorageId);
                return new TaskFailedResponse(true, "Could not find storage configuration for device.");
            }
            if (!targetConfig.Devices.Any(device => device.DeviceId == cmd.DeviceId))
            {
                Logger.LogError("MoveDevice - Device is not configured to use new storage. Device id; {0}; Task storage id: {1}", cmd.DeviceId, cmd.TargetStorageId);
                return new TaskFailedResponse(true, "Device is not configured to use new storage.");
            }
            RawDbChannel channel = MediaDb.CreateChannel();
            try
            {
                // Track ids come from configuration, not from the command.
                Guid[] trackIds = ConfigurationLookupProvider.GetTrackIdsByDeviceId(cmd.DeviceId);
                foreach (Guid trackId in trackIds)
                {
                    ResponseBase trackResponse = MoveDeviceTrack(trackId, targetConfig, channel);
                    if (trackResponse is TaskFailedResponse)
                    {
                        return trackResponse;
                    }
                }
                MediaDbManager.MoveDevice(cmd.DeviceId, cmd.TargetStorageId);
                return new TaskSuccessResponse();
            }
            finally
            {
                if (channel != null)
                {
                    channel.Close();
                }
            }
        }

        /// <summary>
        /// Moves one track table to the target storage's path with that storage's id, encryption
        /// method and signing setting, while holding the lock object the media database hands out
        /// for this track id.
        /// </summary>
        private ResponseBase MoveDeviceTrack(Guid trackId, StorageConfigurationFull targetConfig, RawDbChannel channel)
        {
            lock (MediaDb.GetCreateTableLockObject(trackId.ToString()))
            {
                try
                {
                    // The configured encryption method text is parsed by exact enum name. An
                    // unrecognized value throws ArgumentException, which is not a TableException,
                    // so it escapes to HandleMoveDevice and becomes a fatal failure.
                    DatabaseEncryptionMethod encryptionMethod = (DatabaseEncryptionMethod)Enum.Parse(typeof(DatabaseEncryptionMethod), targetConfig.RecordingStorage.EncryptionMethod);
                    MediaDb.MoveTable(trackId, targetConfig.RecordingStorage.Path, targetConfig.RecordingStorage.Id, encryptionMethod, targetConfig.RecordingStorage.Signing, channel);
                }
                catch (TableException ex)
                {
                    Logger.LogWarning("MoveDevice - Move table {0} to {1} failed. Exception: {2}", trackId, targetConfig.RecordingStorage.Path, ex);
                    return new TaskFailedResponse(false, "MoveTable failed.", ex);
                }
            }
            return new SuccessResponse();
        }

        /// <summary>
        /// The storage name comes from configuration, with RecordingStorageConfigurationInfo.None
        /// as a fallback when the storage is missing, so the begin and outcome entries can still be
        /// written.
        /// </summary>
        private void HandleSetEncryptionPassword(DatabaseSetEncryptionPasswordCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            RecordingStorageConfigurationInfo storageInfo = ConfigurationLookupProvider.QueryRecordingStorageConfigurationInfo(cmd.StorageId) ?? RecordingStorageConfigurationInfo.None;
            string storageName = storageInfo.Name;
            LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordBegin, LogLevel.Information, () => LogDefinitions.RecordingStorageSetEncryptionPasswordBegin, storageName);
            try
            {
                ResponseBase response = SetEncryptionPassword(cmd, responseSink);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordSuccess, LogLevel.Information, () => LogDefinitions.RecordingStorageSetEncryptionPasswordSuccess, storageName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedNoRetry, storageName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedLastRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedLastRetry, storageName);
                    }
                    else
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedRetry, LogLevel.Warning, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedRetry, storageName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedNoRetry, storageName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by SetEncryptionPassword()", ex));
            }
        }

        /// <summary>
        /// Applies the new encryption password to the recording storage and then to each of its
        /// archives, then asks the management side to promote it. Storage count is archives plus
        /// one: with 3 archives, 100 / 4 * done gives progress 25, 50, 75 and 100. The first
        /// failing storage stops the loop with a non-fatal failure, so storages already updated
        /// keep the new password when the task is retried.
        /// </summary>
        private ResponseBase SetEncryptionPassword(DatabaseSetEncryptionPasswordCommand cmd, IResponseSink responseSink)
        {
            DateTime started = DateTime.UtcNow;
            try
            {
                Logger.LogInformation("SetEncryptionPassword starting - Storage id: {0}; Retries: {1}", cmd.StorageId, cmd.RetryCount);
                StorageConfigurationBanks banks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(cmd.StorageId);
                if (banks == null)
                {
                    Logger.LogError("SetEncryptionPassword - Unable to find recording storage configuration. Storage id: {1}", cmd.StorageId);
                    return new TaskFailedResponse(false, "Unable to find recording storage configuration");
                }
                // The command's password must match the configured new password exactly, including
                // case, or the task is refused as fatal.
                if (!string.Equals(cmd.Password, banks.RecordingStorage.EncryptionPasswordNew, StringComparison.Ordinal))
                {
                    Logger.LogError("SetEncryptionPassword - Recording Storage is not configured to use new password.", cmd.StorageId);
                    return new TaskFailedResponse(true, "Recording Storage is not configured to use new password.");
                }
                double storageCount = banks.ArchiveStorages.Count() + 1;
                try
                {
                    // The recording storage's folder is its id as text; archives use the folder
                    // configured for them.
                    MediaDb.SetEncryptionPassword(banks.RecordingStorage.Path, banks.RecordingStorage.Id.ToString(), cmd.Password);
                    responseSink.AddResponse(new TaskProgressResponse(started, (int)(100d / storageCount * 1d)));
                }
                catch (DatabaseException ex)
                {
                    Logger.LogWarning("SetEncryptionPassword - Setting password failed for recording storage: {0}. Exception: {1}", cmd.StorageId, ex);
                    return new TaskFailedResponse(false, "SetEncryptionPassword failed.", ex);
                }
                int done = 1;
                foreach (ArchiveStorageConfigurationInfo archive in banks.ArchiveStorages)
                {
                    done++;
                    try
                    {
                        MediaDb.SetEncryptionPassword(archive.Path, archive.Folder, cmd.Password);
                        responseSink.AddResponse(new TaskProgressResponse(started, (int)(100d / storageCount * done)));
                    }
                    catch (DatabaseException ex)
                    {
                        Logger.LogWarning("SetEncryptionPassword - Setting password failed for archive storage: {0}. Exception: {1}", archive.Id, ex);
                        return new TaskFailedResponse(false, "SetEncryptionPassword failed.", ex);
                    }
                }
                // Promotion runs only after every storage accepted the password. Any exception
                // other than OutOfMemoryException becomes a non-fatal failure so the task can be
                // retried.
                try
                {
                    CommManager.PromoteNewEncryptionPassword(cmd.StorageId);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                    Logger.LogError("SetEncryptionPassword - Promote new encryption password on Management Server failed. Storage id: {0}", cmd.StorageId);
                    return new TaskFailedResponse(false, "Promote new encryption password on Management Server failed");
                }
                Logger.LogInformation("SetEncryptionPassword - On storage id: {0} succeeded.", cmd.StorageId);
                return new SuccessResponse();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("SetEncryptionPassword - Failed. storage id: {0}; Exception: {1}", cmd.StorageId, ex);
                return new TaskFailedResponse(true, "Unhandled exception in SetEncryptionPassword()", ex);
            }
        }

        /// <summary>
        /// Follows the SetEncryptionPassword wrapper, using method-specific entries for begin and
        /// success and the password failure entries for failed outcomes.
        /// </summary>
        private void HandleSetEncryptionMethod(DatabaseSetEncryptionMethodCommand cmd, IResponseSink responseSink)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException(nameof(cmd));
            }
            RecordingStorageConfigurationInfo storageInfo = ConfigurationLookupProvider.QueryRecordingStorageConfigurationInfo(cmd.StorageId) ?? RecordingStorageConfigurationInfo.None;
            string storageName = storageInfo.Name;
            LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionMethodBegin, LogLevel.Information, () => LogDefinitions.RecordingStorageSetEncryptionMethodBegin, storageName);
            try
            {
                ResponseBase response = SetEncryptionMethod(cmd, responseSink);
                if (response is SuccessResponse)
                {
                    LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionMethodSuccess, LogLevel.Information, () => LogDefinitions.RecordingStorageSetEncryptionMethodSuccess, storageName);
                }
                else if (response is TaskFailedResponse failed)
                {
                    if (failed.IsFatal)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedNoRetry, storageName);
                    }
                    else if (cmd.StopRetry)
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedLastRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedLastRetry, storageName);
                    }
                    else
                    {
                        LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedRetry, LogLevel.Warning, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedRetry, storageName);
                    }
                }
                responseSink.AddResponse(response);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogStorageEvent(LogEntryId.RecordingStorageSetEncryptionPasswordFailedNoRetry, LogLevel.Error, () => LogDefinitions.RecordingStorageSetEncryptionPasswordFailedNoRetry, storageName);
                responseSink.AddResponse(new TaskFailedResponse(true, "Unhandled exception thrown by SetEncryptionMethod()", ex));
            }
        }

        /// <summary>
        /// Only confirms that configuration for the storage exists, then reports 100 percent and
        /// success; cmd.Method is written to the log and used nowhere else. A missing configuration
        /// is a non-fatal failure.
        /// </summary>
        private ResponseBase SetEncryptionMethod(DatabaseSetEncryptionMethodCommand cmd, IResponseSink responseSink)
        {
            DateTime started = DateTime.UtcNow;
            try
            {
                Logger.LogInformation("SetEncryptionMethod starting - Storage id: {0}; Encryption method: {1}; Retries: {2}", cmd.StorageId, cmd.Method, cmd.RetryCount);
                StorageConfigurationBanks banks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(cmd.StorageId);
                if (banks == null)
                {
                    Logger.LogError("SetEncryptionMethod - Unable to find recording storage configuration. Storage id: {1}", cmd.StorageId);
                    return new TaskFailedResponse(false, "Unable to find recording storage configuration");
                }
                responseSink.AddResponse(new TaskProgressResponse(started, 100));
                return new SuccessResponse();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("SetEncryptionMethod - Failed. storage id: {0}; Exception: {1}", cmd.StorageId, ex);
                return new TaskFailedResponse(true, "Unhandled exception in SetEncryptionMethod()", ex);
            }
        }

        /// <summary>
        /// Produces the next name for a table that is moved onto an existing name by appending or
        /// incrementing a numbered suffix after the moved-table marker.
        /// </summary>
        internal static class TableNameGenerator {
            /// <summary>
            /// Traces: "T" has no marker and becomes "T_MOVED_1"; "T_MOVED_1" has the marker at
            /// index 1, reads the text after the marker and one more character as "1", and returns
            /// "T_MOVED_2". If the trailing text is not an integer, as in "T_MOVED_x", TryParse
            /// leaves length at 0 and the result is "T_MOVED_x_MOVED_1".
            /// </summary>
            public static string GetDestinationNameForMovedTable(string sourceTableName) {
                int length = 0;
                // LastIndexOf finds the rightmost marker, so a name holding the marker more than
                // once is numbered from its final occurrence.
                int suffixBegin = sourceTableName.LastIndexOf(Constants.MovedTableSuffix, StringComparison.Ordinal);
                if (suffixBegin != -1) {
                    // The extra 1 skips the underscore that separates the marker from its number.
                    string suffix = sourceTableName.Substring(suffixBegin + Constants.MovedTableSuffix.Length + 1);
                    if (!string.IsNullOrEmpty(suffix) && int.TryParse(suffix, NumberStyles.Integer, CultureInfo.InvariantCulture, out length))
                        return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", sourceTableName.Substring(0, suffixBegin + Constants.MovedTableSuffix.Length), ++length);
                }
                // Reached when there is no marker or the text after it is not a number; length is
                // still 0, so numbering starts at 1.
                return string.Format(CultureInfo.InvariantCulture, "{0}{1}_{2}", sourceTableName, Constants.MovedTableSuffix, ++length);
            }
        }

        /// <summary>
        /// MovedTableSuffix is the marker TableNameGenerator searches for; its length, 6, is what
        /// the generator adds when locating the number that follows it.
        /// </summary>
        private static class Constants {
            public const int ChunkCopyThrottle = 250;
            public const string MovedTableSuffix = "_MOVED";
        }

        private static class MetadataNames
        {
            public const string MoveDeviceState = "MoveDevice - State";
        }

        private static class MetadataValues
        {
            public const string None = "";
            public const string Moving = "MOVING";
            public const string Moved = "MOVED";
        }
    }
}
