/*
 * Checks and repairs a list of offline media storage sources on a background task, then writes the
 * results back to each source's info. Three passes run over wrappers of the sources. The first
 * validates the bank folder, encryption support and password; the second finds corrupted tables
 * and repairs them only if a listener agrees; the third copies the collected status onto the
 * original source objects. Failures do not stop the run; each one is recorded per source in an
 * error list that is handed to Completed when the task ends. Progress puts validation in the first
 * half of the percentage and repair in the second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DecryptAndRepairer
    {
        /// <summary>
        /// Raised at most once per run, on the worker task, when the first corrupted source is
        /// found; the handler's AllowRepair answer then applies to every source.
        /// </summary>
        public event EventHandler<RepairEventArgs> RepairConfirmationRequested;
        /// <summary>
        /// Raised after the worker task ends, whether or not it faulted, with every recorded error.
        /// </summary>
        public event EventHandler<DoneEventArgs> Completed;
        /// <summary>
        /// Raised on the worker task; a handler that sets Cancel on the args turns on the shared
        /// cancel flag.
        /// </summary>
        public event EventHandler<DecryptAndRepairProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Filled by the worker task and by the continuation, then handed to DoneEventArgs as the
        /// same list, not a copy.
        /// </summary>
        private List<DatabaseError> _errors = new List<DatabaseError>();
        /// <summary>
        /// Volatile because a progress handler sets it and later progress callbacks read it.
        /// </summary>
        private volatile bool _cancel = false;
        /// <summary>
        /// Set by any validation progress report; once set, repair progress is shifted into the 50
        /// to 100 range.
        /// </summary>
        private bool _hasDecrypted = false;
        private readonly ILogger _logger;

        /// <summary>
        /// Together these make sure the user is asked only once; if no handler is subscribed,
        /// repair stays refused.
        /// </summary>
        private bool _repairAccepted = false;
        private bool _repairConfirmationHasBeenRequested = false;

        /// <summary>
        /// Serves as the divisor in the progress calculation; the two counters below are the
        /// zero-based indexes of the source being processed in each pass.
        /// </summary>
        private int _totalNumberOfSources = 0;
        private int _currentDecryptSourceNumber = 0;
        private int _currentRepairSourceNumber = 0;

        private IList<OfflineSourceInfo> _offlineDeviceSources;

        public DecryptAndRepairer(IList<OfflineSourceInfo> offlineDeviceSources)
        {
            _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            _offlineDeviceSources = offlineDeviceSources;
        }

        /// <summary>
        /// Starts the run and returns at once. The long-running task runs the three passes. The
        /// continuation is attached after Start, but it still runs once the task finishes, even if
        /// the task has already finished, and it reports completion.
        /// </summary>
        public void DecryptAndRepair()
        {
            var task = new Task(() => { DecryptAndRepair(_offlineDeviceSources); } , TaskCreationOptions.LongRunning);
            task.Start();
            task.ContinueWith(t => DoneDecrypting(t));
        }

        /// <summary>
        /// Receives the source list as object; if it is null or not a list, the run ends with no
        /// work and no errors, and Completed still fires.
        /// </summary>
        private void DecryptAndRepair(object state)
        {
            var offlineSources = state as IList<OfflineSourceInfo>;

            if (offlineSources == null)
                return;

            _totalNumberOfSources = offlineSources.Count;

            // The wrappers hold the results until UpdateSources, so the caller's sources change
            // only after both passes.
            var decryptAndRepairObjects = DecryptAndRepairObject.CreateDecryptAndRepairObjects(offlineSources);

            // The order matters: validation progress sets _hasDecrypted, which places repair
            // progress in the upper half.
            Decrypt(decryptAndRepairObjects);
            Repair(decryptAndRepairObjects);
            UpdateSources(decryptAndRepairObjects);
        }

        /// <summary>
        /// Every source advances the counter, including skipped sources that are not media storage,
        /// so progress stays proportional to the full list.
        /// </summary>
        private void Decrypt(IList<DecryptAndRepairObject> decryptAndRepairObjects)
        {
            foreach (var decryptAndRepairObject in decryptAndRepairObjects)
            {
                if (decryptAndRepairObject.DatabaseType == OfflineDatabaseType.MediaStorage)
                {
                    DecryptMediaStorage(decryptAndRepairObject);
                }
                _currentDecryptSourceNumber++;
            }
        }

        /// <summary>
        /// Only validates the source. Each failed check records one error and stops work on this
        /// source, but the source still goes through the repair pass. Because of the check order, a
        /// missing folder is reported as MissingTable before encryption or password are checked.
        /// </summary>
        private void DecryptMediaStorage(DecryptAndRepairObject source)
        {
            try
            {
                if (!Directory.Exists(source.BankPath))
                {
                    AddError_MediaStorage(source.SourceId, MediaStorageErrorCode.MissingTable);
                    return;
                }

                if (!BankInfo.CanDecryptData(source.BankPath))
                {
                    AddError_MediaStorage(source.SourceId, MediaStorageErrorCode.UnsupportedEncryption);
                    // A failed check reports this source as fully processed.
                    OnDecryptDelegate(100, "# Data encrypted with unsupported algorithm", new CancelEventArgs());
                    return;
                }

                if (!BankInfo.IsPasswordValid(source.BankPath, source.Password))
                {
                    // Something is wrong
                    AddError_MediaStorage(source.SourceId, MediaStorageErrorCode.InvalidPassword);
                    OnDecryptDelegate(100, "# Decryption failed", new CancelEventArgs());
                    return;
                }
            }
            catch (MediaStorageUtilityException mediaStorageException)
            {
                // Utility exceptions keep their mapped code; any other exception is recorded as
                // Unknown.
                var errorCode = ConvertMediaStorageErrorCode(mediaStorageException.Error);
                AddError_MediaStorage(source.SourceId, errorCode);
                return;
            }
            catch (Exception ex)
            {
                AddError_MediaStorage(source.SourceId, ex);
                return;
            }
        }

        private void Repair(IList<DecryptAndRepairObject> decryptAndRepairObjects)
        {
            foreach (var decryptAndRepairObject in decryptAndRepairObjects)
            {
                if (decryptAndRepairObject.DatabaseType == OfflineDatabaseType.MediaStorage)
                {
                    RepairMediaStorage(decryptAndRepairObject);
                }
                _currentRepairSourceNumber++;
            }
        }

        /// <summary>
        /// Reads the bank's tables for the source, fills the wrapper's status fields, and repairs
        /// corrupted tables when allowed. A missing bank folder leaves SourceExists false, so the
        /// source ends up not ready and no error is recorded.
        /// </summary>
        private void RepairMediaStorage(DecryptAndRepairObject source)
        {
            try
            {
                if (Directory.Exists(source.BankPath))
                {
                    using (var bankInfo = new BankInfo(source.BankPath))
                    {
                        TableInfo keyTable = null;
                        var keyTables = new List<TableInfo>();
                        var corruptedTables = new List<TableInfo>();

                        // Corrupted tables from all key tables are gathered into one list so that
                        // a single repair handles them.
                        foreach (var tableName in source.TableNames)
                        {
                            keyTable = bankInfo.FindKeyTable(tableName);
                            keyTables.Add(keyTable);
                            corruptedTables.AddRange(bankInfo.GetCorruptedTables(keyTable));
                        }

                        // SourceExists, the signing status, the comment and the re-export flag all
                        // come from the key table of the last table name.
                        source.IsEncrypted = bankInfo.Encrypted;
                        source.SourceExists = bankInfo.TableExists(keyTable);
                        source.IsCorrupted = corruptedTables.Count > 0;
                        source.SigningStatus = DatabaseHelper.ConvertSigningStatus(bankInfo.GetOverallSigningStatus(keyTable));
                        // A missing comment becomes an empty string.
                        source.DeviceComment = keyTable.GetMetaDataValue("deviceComment") ?? "";
                        source.ReExportPossible = keyTable.ReexportPossible;

                        if (corruptedTables.Count > 0)
                        {
                            // Only the first corrupted source asks the question; later ones reuse
                            // the stored answer.
                            RequestRepairConfirmation(source);

                            if (_repairAccepted)
                            {
                                var repair = new MediaStorageRepair(corruptedTables);

                                // Success is judged afterwards by re-reading the bank, not by the
                                // returned list.
                                repair.Repair(out IList<TableInfo> repairedTables);
                                OnRepairDelegate(repair.TotalProgress, string.Empty, new CancelEventArgs());

                                // Every key table is checked again after the repair; any table
                                // that is still corrupted marks the source as failed.
                                corruptedTables.Clear();
                                foreach (var table in keyTables)
                                {
                                    corruptedTables.AddRange(bankInfo.GetCorruptedTables(table));
                                }

                                if (corruptedTables.Count == 0)
                                {
                                    // Everything is fine.
                                    source.IsCorrupted = false;
                                }
                                else
                                {
                                    source.IsCorrupted = true;
                                    // Clearing SourceExists keeps the source from being marked
                                    // ready.
                                    source.SourceExists = false;
                                    AddError_MediaStorage(source.SourceId, MediaStorageErrorCode.RepairFailed);
                                }
                            }
                            else
                            {
                                // A refused repair leaves the source not ready and records
                                // RepairNotAccepted.
                                source.SourceExists = false;
                                AddError_MediaStorage(source.SourceId, MediaStorageErrorCode.RepairNotAccepted);
                            }
                        }
                    }
                }
            }
            catch (MediaStorageUtilityException mediaStorageException)
            {
                var errorCode = ConvertMediaStorageErrorCode(mediaStorageException.Error);
                AddError_MediaStorage(source.SourceId, errorCode);
                return;
            }
            catch (Exception ex)
            {
                AddError_MediaStorage(source.SourceId, ex);
                return;
            }
        }

        /// <summary>
        /// Maps each utility error code to the matching local code; any code not listed becomes
        /// SystemException.
        /// </summary>
        private static MediaStorageErrorCode ConvertMediaStorageErrorCode(MediaStorageUtilityException.ErrorCode errorCode)
        {
            switch (errorCode)
            {
                case MediaStorageUtilityException.ErrorCode.DatabaseNotOpen:
                    return MediaStorageErrorCode.DatabaseNotOpen;
                case MediaStorageUtilityException.ErrorCode.DatabaseStateException:
                    return MediaStorageErrorCode.DatabaseStateException;
                case MediaStorageUtilityException.ErrorCode.FailedOpeningDabase:
                    return MediaStorageErrorCode.FailedOpeningDatabase;
                case MediaStorageUtilityException.ErrorCode.MissingTable:
                    return MediaStorageErrorCode.MissingTable;
                case MediaStorageUtilityException.ErrorCode.ReadConfigurationError:
                    return MediaStorageErrorCode.ReadConfigurationError;
                case MediaStorageUtilityException.ErrorCode.RepairFailed:
                    return MediaStorageErrorCode.RepairFailed;
                case MediaStorageUtilityException.ErrorCode.UnsupportedEncryption:
                    return MediaStorageErrorCode.UnsupportedEncryption;
                default:
                    return MediaStorageErrorCode.SystemException;
            }
        }

        /// <summary>
        /// Asks at most once per instance. With no subscriber, nothing is asked and _repairAccepted
        /// stays false, so every corrupted source is refused.
        /// </summary>
        private void RequestRepairConfirmation(DecryptAndRepairObject source)
        {
            if (!_repairConfirmationHasBeenRequested && RepairConfirmationRequested != null)
            {
                var e = new RepairEventArgs(source.SourceId);
                RepairConfirmationRequested(this, e);
                _repairAccepted = e.AllowRepair;
                _repairConfirmationHasBeenRequested = true;
            }
        }

        /// <summary>
        /// Writes each wrapper's results to its source info, in list order.
        /// </summary>
        private static void UpdateSources(List<DecryptAndRepairObject> decryptAndRepairObjects)
        {
            foreach (var decryptAndRepairObject in decryptAndRepairObjects)
            {
                decryptAndRepairObject.UpdateSource();
            }
        }

        /// <summary>
        /// Flattening nested aggregates gives one UnknownDatabaseError per leaf exception, each
        /// tagged with the given id.
        /// </summary>
        private void AddAggregateError(System.Guid sourceId, AggregateException ex)
        {
            _logger.LogError("DecryptAndRepairer: An AggregateException was thrown.");

            AggregateException flatten = ex.Flatten();

            foreach (Exception exception in flatten.InnerExceptions)
            {
                AddError_Unknown(sourceId, exception);
            }
        }

        private void AddError_MediaStorage(System.Guid sourceId, MediaStorageErrorCode errorCode)
        {
            _logger?.LogError("DecryptAndRepairer: An error occurred: {ErrorCode}", errorCode);
            _errors.Add(new MediaStorageError(sourceId, errorCode));
        }

        /// <summary>
        /// Logs only the message and records the generic Unknown code; the exception itself is not
        /// kept.
        /// </summary>
        private void AddError_MediaStorage(System.Guid sourceId, System.Exception ex)
        {
            _logger?.LogError("DecryptAndRepairer: An error occurred. {Message}", ex.Message);
            _errors.Add(new MediaStorageError(sourceId, MediaStorageErrorCode.Unknown));
        }

        /// <summary>
        /// Logs the type, message and stack trace when both the logger and the exception exist; the
        /// error is recorded even for a null exception.
        /// </summary>
        private void AddError_Unknown(System.Guid sourceId, System.Exception ex)
        {
            if (_logger != null && ex !=null)
            {
                _logger?.LogError("DecryptAndRepairer: An exception was thrown. Type: {Type}{NewLine1}Message: {ExceptionMessage}{NewLine2}StackTrace: {StackTrace}", ex.GetType(),Environment.NewLine, ex.Message, Environment.NewLine, ex.StackTrace);
            }
            _errors.Add(new UnknownDatabaseError(sourceId));
        }

        private static IList<string> CopyDatabaseFiles(string[] indexFiles, string repairOutputPath)
        {
            var repairPath = new List<string>();

            int nReferenceTable = 0;
            foreach (string indexFile in indexFiles)
            {
                //Create folder for the db (table) on storage path (where the old one is stored).
                var parentPath = Path.Combine(repairOutputPath, (nReferenceTable++).ToString(CultureInfo.InvariantCulture));
                Directory.CreateDirectory(parentPath);

                // Copy all the db files into the newly created folder.
                var path = Path.GetDirectoryName(indexFile);
                foreach (string file in Directory.GetFiles(path))
                {
                    var sourceFile = Path.GetFileName(file);
                    var destinationFile = Path.Combine(parentPath, sourceFile);
                    File.Copy(file, destinationFile);

                    File.SetAttributes(destinationFile, FileAttributes.Normal);
                }

                var indexFileName = Path.GetFileName(indexFile);
                var newIndexFilePath = Path.Combine(parentPath, indexFileName);

                repairPath.Add(newIndexFilePath);
            }

            return repairPath;
        }

        private static bool HasWritePermission(IList<string> files)
        {
            foreach (var path in files)
            {
                var attributes = File.GetAttributes(path);
                if (attributes.HasFlag(FileAttributes.ReadOnly))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs as the continuation, with state being the finished task. A fault from the worker is
        /// recorded against Guid.Empty, because no single source can be named, and then Completed
        /// is raised.
        /// </summary>
        private void DoneDecrypting(object state)
        {
            var task = state as Task;
            if (task?.Exception != null)
            {
                AddAggregateError(Guid.Empty, task.Exception);
            }

            OnCompleted(new DoneEventArgs(_errors));
        }

        protected virtual void OnCompleted(DoneEventArgs e)
        {
            var handler = Completed;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Scales a per-source percentage into the first half of the overall progress. For example,
        /// with four sources, index 1 and 100 percent: current = (100 + 100) / 4 = 50, and progress
        /// = 50 * 50 / 100 = 25. Integer division truncates at each step.
        /// </summary>
        private void OnDecryptDelegate(int percentCompleted, string lastFileProcessed, CancelEventArgs cancelEvent)
        {
            _hasDecrypted = true;

            // After a cancel, nothing more is reported and the caller's args are marked canceled.
            if (_cancel)
            {
                cancelEvent.Cancel = true;
                return;
            }

            var filename = "";
            // Only the file name part is reported; if extracting it throws, the name stays empty.
            if (!String.IsNullOrEmpty(lastFileProcessed))
            {
                try
                {
                    filename = Path.GetFileName(lastFileProcessed);
                }
                catch { }
            }

            int current = 100 * _currentDecryptSourceNumber;
            current += percentCompleted;
            current /= _totalNumberOfSources;

            var progress = 50 * current / 100;

            OnProgressChanged(new DecryptAndRepairProgressChangedEventArgs(progress, filename));
        }

        /// <summary>
        /// Scales a per-source percentage for the repair pass. With four sources, index 2 and 100
        /// percent, current = (200 + 100) / 4 = 75. After validation progress this becomes 50 * 75
        /// / 100 + 50 = 87; otherwise 75 is reported unchanged.
        /// </summary>
        private void OnRepairDelegate(int percentCompleted, string lastFileProcessed, CancelEventArgs cancelEvent)
        {
            if (_cancel)
            {
                cancelEvent.Cancel = true;
                return;
            }

            int progress;
            int current = 100 * _currentRepairSourceNumber;
            current += percentCompleted;
            current /= _totalNumberOfSources;

            if (_hasDecrypted)
            {
                progress = 50 * current / 100;
                progress += 50;
            }
            else
            {
                progress = current;
            }

            string filename = "";
            if (!String.IsNullOrEmpty(lastFileProcessed))
            {
                try
                {
                    filename = Path.GetFileName(lastFileProcessed);
                }
                catch { }
            }

            OnProgressChanged(new DecryptAndRepairProgressChangedEventArgs(progress, filename));
        }

        /// <summary>
        /// With no subscriber nothing happens and cancel cannot be requested. A handler's Cancel is
        /// read after the handler returns and is latched into _cancel for all later reports.
        /// </summary>
        protected virtual void OnProgressChanged(DecryptAndRepairProgressChangedEventArgs e)
        {
            var handler = ProgressChanged;

            if (handler == null)
                return;

            handler(this, e);

            if (e.Cancel)
                _cancel = true;
        }
    }

    /// <summary>
    /// Cancel starts false and is the only value a handler writes.
    /// </summary>
    internal class DecryptAndRepairProgressChangedEventArgs : EventArgs
    {
        public int PercentCompleted { get; private set; }
        public string LastFileProcessed { get; private set; }
        public bool Cancel { get; set; }

        public DecryptAndRepairProgressChangedEventArgs(int percentCompleted, string lastFileProcessed)
        {
            PercentCompleted = percentCompleted;
            LastFileProcessed = lastFileProcessed;
            Cancel = false;
        }
    }

    /// <summary>
    /// Wraps one offline source info during a run. Read-only pass-through properties expose its
    /// inputs, while settable properties collect the results until UpdateSource copies them back.
    /// </summary>
    internal class DecryptAndRepairObject
    {
        private OfflineSourceInfo OfflineSourceInfo { get; set; }
        public string TemporaryPath;

        public OfflineDatabaseType DatabaseType => OfflineSourceInfo.DatabaseType;
        public string BankPath => OfflineSourceInfo.BankPath;
        public string[] TableNames => OfflineSourceInfo.TableNames;
        public bool IncludeArchives => OfflineSourceInfo.IncludeArchives;
        public string Password => OfflineSourceInfo.ClearPassword;
        public Guid SourceId => OfflineSourceInfo.SourceId;
        public bool SourceExists { get; set; }
        public bool IsEncrypted { get; set; }
        public string[] DecryptingPaths { get; set; }
        public bool IsCorrupted { get; set; }
        public string[] RepairPath { get; set; }
        public bool ReExportPossible { get; set; }
        public string DeviceComment { get; set; }
        public OfflineSourceSigningStatus SigningStatus { get; set; }

        /// <summary>
        /// Only media storage sources are written back; sources of other types keep their info
        /// unchanged.
        /// </summary>
        public void UpdateSource()
        {
            if (DatabaseType == OfflineDatabaseType.MediaStorage)
            {
                UpdateSourceMediaStorage();
            }
        }

        private void UpdateSourceMediaStorage()
        {
            // A source is ready only when its tables exist and no corruption remains.
            OfflineSourceInfo.SourceIsReady = SourceExists && !IsCorrupted;
            // The comment is stored XML-decoded; a null comment keeps the existing value.
            if (DeviceComment != null)
            {
                OfflineSourceInfo.DeviceComment = Common.XmlEncoders.XmlDecodeValue(DeviceComment);
            }
            OfflineSourceInfo.SigningStatus = SigningStatus;
            OfflineSourceInfo.IsEncrypted = IsEncrypted;
            OfflineSourceInfo.ReExportPossible = ReExportPossible;
        }

        /// <summary>
        /// Creates one wrapper per source, in input order. The wrappers refer to the caller's
        /// source objects, so changes made by UpdateSource reach the original list.
        /// </summary>
        public static List<DecryptAndRepairObject> CreateDecryptAndRepairObjects(IList<OfflineSourceInfo> offlineSourceInfos)
        {
            var list = new List<DecryptAndRepairObject>();
            foreach (var si in offlineSourceInfos)
            {
                var da = new DecryptAndRepairObject();

                da.OfflineSourceInfo = si;

                list.Add(da);
            }
            return list;
        }
    }
}
