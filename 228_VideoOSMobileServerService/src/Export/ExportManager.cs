/*
 * Keeps one process-wide store of export entries keyed by export id, plus a lock-guarded queue of
 * entries that still need a processing pass. Requests to add, restart, list, delete or link an
 * export first check whether the feature is enabled and whether a work-folder migration is
 * running, and then act on the store. Start runs four cyclic tasks. They drain the queue, advance
 * periodic entries at an adaptive interval, and reload entries from the shared disk location
 * through DictionaryUpdater. Initialize must supply the password manager before entries are built,
 * because every entry gets a KeyProvider made from it. The size limit is recomputed on each pass
 * from the sum of all stored entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Http.FileSystem;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Export.Helpers;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// One shared store and queue serve all of these interfaces, so every caller sees the same
    /// entries.
    /// </summary>
    internal class ExportManager : IDisposable,
        IAddExport,
        IGetExport,
        IEntryManager,
        ICreateExportDownloadLink
    {
        /// <summary>
        /// The same file name goes to the work-folder key updater and to every KeyProvider, both
        /// for new entries and for entries loaded from disk.
        /// </summary>
        public const string KeyFileName = "1D34F3C9-2962-45D7-8BF4-0A1A717C4A15.txt";
        /// <summary>
        /// This is the first segment of every export path built by GeneratePath and also the name
        /// of the dynamic drive folder.
        /// </summary>
        public const string ExportsRootFolderName = "Root";

        /// <summary>
        /// Creating the instance runs the constructor, which registers the tasks and builds the
        /// root folder; the tasks still only run after Start.
        /// </summary>
        public static ExportManager Instance = new ExportManager();

        /// <summary>
        /// This is the callback shape IterateEntries hands each stored entry to.
        /// </summary>
        public delegate void OnEntry(ExportEntry entry);

        public delegate void OnEntry<in T>(ExportEntry entry, T param);

        private bool _disposed;

        private DynamicDriveFolder _dynamicDriveFolder;

        private FileSystemKeyUpdater _fileSystemKeyUpdater;

        /// <summary>
        /// Every lookup, iteration and size total goes through this store, keyed by ExportId.
        /// </summary>
        private readonly ItemManager<Guid, ExportEntry> _itemManager = new ItemManager<Guid, ExportEntry>();
        /// <summary>
        /// Request threads and several cyclic tasks all touch _processingQueue, so every read or
        /// change of it happens under this lock.
        /// </summary>
        private readonly object _processingLocker = new object();

        /// <summary>
        /// AddExport and AddChecker add entries here; ProcessQueue takes them, and RemoveExport and
        /// Clear drop them.
        /// </summary>
        private readonly List<ExportEntry> _processingQueue = new List<ExportEntry>();

        private readonly CycleTaskDealer _processingTasks = new CycleTaskDealer();

        /// <summary>
        /// The aggregated pass runs every second while it finds work and every five seconds when
        /// idle.
        /// </summary>
        private static readonly TimeSpan MinUpdateInterval = new TimeSpan(0, 0, 1);
        private static readonly TimeSpan MaxUpdateInterval = new TimeSpan(0, 0, 5);

        /// <summary>
        /// This limits shared-location reloads to one per configured refresh timeout.
        /// </summary>
        private readonly TimeoutUpdateChecker _sharedLocationUpdater =
            new TimeoutUpdateChecker(InternalConfig.Config.ExportSettings.RefreshTimeout.Value);

        private ExportOperations _exportOperations;
        private IPasswordManager _iPasswordManager;

        /// <summary>
        /// Starting at the minimum interval with a MinValue timestamp makes the first aggregated
        /// pass run at once.
        /// </summary>
        private TimeSpan _updateInterval = MinUpdateInterval;
        private DateTime _lastUpdateTime = DateTime.MinValue;

        private ExportManager()
        {
            // Keys are kept in the current work folder of ExportWorkFolder, not in
            // Settings.FolderPath.
            _fileSystemKeyUpdater = new FileSystemKeyUpdater(KeyFileName, ExportWorkFolder.Instance.ExportFolder);
            _processingTasks.AddTask(
                new CycleTaskMember(ProcessingMethodForEverything, null, null, 10));
            _processingTasks.AddTask(
                new CycleTaskMember(ProcessingMethodForDataBaseExports, null, null, 10));
            _processingTasks.AddTask(
                new CycleTaskMember(ProcessingMethodForAggregatedExports, null, null, 100));
            _processingTasks.AddTask(new CycleTaskMember(ProcessingSharedLocationSync, null, null, 1000));
            // Settings is a property initializer, so it is already built when InitExports reads
            // its FolderPath.
            InitExports();
        }

        public IFolder ExportsRootFolder => _dynamicDriveFolder;
        /// <summary>
        /// This is true while a work-folder action is running; requests are refused and Start
        /// leaves the tasks idle.
        /// </summary>
        public bool TemporaryDown => ExportWorkFolder.Instance.IsActionInProgress;

        public bool WaitingForExportsToFinish => ExportWorkFolder.Instance.IsWaitingForEntryManagersToStop;

        /// <summary>
        /// Created on first use, the Getter and Deleter route back into this manager, so an entry
        /// being processed can look up or delete other exports.
        /// </summary>
        public IExportOperations ExportOperations => _exportOperations ?? (_exportOperations = new ExportOperations
        {
            Getter = GetExport,
            Deleter = DeleteExportTask
        });

        public ExportManagerSettings Settings { get; } = new ExportManagerSettings();

        private void InitExports()
        {
            _dynamicDriveFolder = new DynamicDriveFolder(ExportsRootFolderName, Settings.FolderPath);
        }

        public void Start()
        {
            try
            {
                // CreateDirectory returns the existing folder or creates it. Its FullName turns a
                // relative setting such as "exports" into an absolute path, which is stored back.
                var directoryInfo = Directory.CreateDirectory(Settings.FolderPath);
                if (!Settings.FolderPath.Equals(directoryInfo.FullName))
                {
                    Settings.FolderPath = directoryInfo.FullName;
                }
            }
            catch (Exception e)
            {
                // A failure here is only logged; the tasks and the camera retriever are still
                // started.
                Log.Instance.LogError(e,
                    "ExportManager.Start");
            }

            // During a work-folder migration the processing tasks are not started.
            if (!TemporaryDown)
            {
                _processingTasks.StartTasks();
            }

            ExportCameraRetrieverManager.Instance.Start();
        }

        public void Stop()
        {
            // This only signals the tasks; StopAndWait also blocks until they end or the timeout
            // passes.
            _processingTasks.SignalTasksToStop();
            ExportCameraRetrieverManager.Instance.Stop();
        }

        public void Clear()
        {
            // Each entry is closed as it leaves the store; the queue is then emptied under its own
            // lock.
            _itemManager.ClearItems((id, entry) => { entry.Close(); });
            lock (_processingLocker)
            {
                _processingQueue.Clear();
            }
        }

        public void StopAndWait(int timeoutMs)
        {
            Stop();
            _processingTasks.WaitTasksToStop(timeoutMs);
        }

        public IEnumerable<Guid> GetEntriesByState(bool completed)
        {
            var ids = new List<Guid>();
            // Completed selects HasCompleted and otherwise IsInProgress, so entries in neither
            // state are never returned.
            var condition = completed
                ? new Func<ExportEntry, bool>(ExportEntryExtensions.HasCompleted)
                : ExportEntryExtensions.IsInProgress;
            IterateEntries(entry =>
            {
                if (condition(entry))
                {
                    ids.Add(entry.Params.ExportId);
                }
            });
            return ids;
        }

        private IEnumerable<ExportEntry> GetEntriesByExportOrInvestigationId(IEnumerable<Guid> ids)
        {
            var entries = new List<ExportEntry>();
            IterateEntries(entry =>
            {
                // A given id matches either field, so one investigation id selects every export
                // under it.
                if (ids.Any(id => id == entry.Params.ExportId || id == entry.Params.InvestigationId))
                {
                    entries.Add(entry);
                }
            });
            return entries;
        }

        public void HandleEntries(IEnumerable<Guid> entriesIds, OldFilesConfig entriesConfig, IProgressSet progressSet)
        {
            var oldFolder = Settings.FolderPath;
            var newFolder = ExportWorkFolder.Instance.ExportFolder;
            var entries = GetEntriesByExportOrInvestigationId(entriesIds);
            // Move and Delete are the only values acted on; any other value leaves the entries
            // untouched.
            switch (entriesConfig)
            {
                case OldFilesConfig.Move:
                {
                    // Entries are moved from the configured folder into the work folder of
                    // ExportWorkFolder, and progress is reported through progressSet.
                    entries.Foreach(entry => { MoveExport(entry, oldFolder, newFolder); }, progressSet);
                    break;
                }
                case OldFilesConfig.Delete:
                {
                    entries.Foreach(entry =>
                    {
                        // Passing the entry's own investigation id lets it pass the investigation
                        // check in RemoveExport.
                        DeleteExport(entry.Params.ExportId, entry.Params.InvestigationId, null);
                    }, progressSet);
                    break;
                }
            }
        }

        public IKeyUpdater GetKeyChanger()
        {
            return _fileSystemKeyUpdater;
        }

        private void MoveExport(ExportEntry entry, string oldLocation, string newLocation)
        {
            try
            {
                // A failure is logged for this entry only, so the remaining entries are still
                // moved.
                EntryManagerHelper.MoveEntry(entry.FilePath, oldLocation, newLocation);
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "ExportManager.MoveExport");
            }
        }

        public void ApplyNewWorkFolder(string workPath)
        {
            Settings.FolderPath = workPath;
            // The drive folder is renamed at the new path so that browsing follows the new
            // location.
            _dynamicDriveFolder.SetNamePath(ExportsRootFolderName, Settings.FolderPath);
        }

        private DictionaryUpdater.AddOption AddChecker(Guid id, ExportEntry entry)
        {
            // A queueable entry with a state of 0 to 100 is still in progress. This server queues
            // it and adds it; an entry owned by another server is skipped entirely. All other
            // entries are added without being queued.
            if (entry.Queueable && entry.State >= 0 && entry.State <= 100)
            {
                if (!entry.IsThisServerExport())
                {
                    return DictionaryUpdater.AddOption.DoNothing;
                }

                lock (_processingLocker)
                {
                    _processingQueue.Add(entry);
                }
            }

            return DictionaryUpdater.AddOption.Add;
        }

        private DictionaryUpdater.DeleteOption DeleteChecker(Guid id, ExportEntry entry)
        {
            // An entry missing from disk stays until the refresh timeout has passed since it was
            // queued. For example, with a 30 s timeout, an entry queued 10 s ago is kept.
            if (DateTime.UtcNow - entry.QueuedOnUTC < InternalConfig.Config.ExportSettings.RefreshTimeout.Value)
            {
                return DictionaryUpdater.DeleteOption.DoNothing;
            }

            return DictionaryUpdater.DeleteOption.Delete;
        }

        private DictionaryUpdater.UpdateOption UpdateChecker(ExportEntry current, ExportEntry other)
        {
            // The stored entry is replaced only when the copy on disk was queued later.
            if (other.QueuedOnUTC > current.QueuedOnUTC)
            {
                return DictionaryUpdater.UpdateOption.UpdateItem;
            }

            return DictionaryUpdater.UpdateOption.DoNothing;
        }

        public void LoadFromFileStructure(string workPath)
        {
            try
            {
                // Only the "Exports" and "Investigations" subfolders are scanned, and each entry
                // gets its own KeyProvider.
                var newItems = EntryManagerHelper.LoadFromFileStructure(
                    workPath, (id, path) =>
                        new ExportEntry(id, path, new KeyProvider(_iPasswordManager, path, KeyFileName)),
                    new[] { "Exports", "Investigations" });
                EntryManagerHelper.CheckCreateNoDownloadFile(newItems.Values, ExportEntrySerializer.FileExtension);
                // This runs before the merge, so stored entries come from files that have already
                // been rewritten.
                CheckRemoveCredentialsFromExports(newItems.Values);
                _itemManager.UpdateItems(myItems =>
                {
                    // The three checkers decide per id whether the entry is added, kept, deleted
                    // or replaced.
                    DictionaryUpdater.Update(myItems, newItems, AddChecker, DeleteChecker, UpdateChecker);
                });
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "ExportManager.LoadFromFileStructure");
            }
        }

        private void CheckRemoveCredentialsFromExports(IEnumerable<ExportEntry> exportEntries)
        {
            exportEntries.Where(entry => entry.HasCredentilasInfo()).Foreach(entry =>
            {
                // Each entry that still reports credentials is serialized again, with its password
                // passed as UTF-8 bytes.
                ExportEntrySerializer.Serialize(entry, Encoding.UTF8.GetBytes(entry.Password));
            }, null);
        }

        ~ExportManager()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Stop only signals the tasks; Clear then closes every entry and empties the
                    // queue.
                    Stop();
                    Clear();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// For example, an id with the default separator gives "Root\&lt;id&gt;", and with "//" it
        /// gives "Root//&lt;id&gt;".
        /// </summary>
        public static string GeneratePath(Guid exportId, string separator = "\\")
        {
            return ExportsRootFolderName + separator + exportId;
        }

        private string GetExportEntryPath(string exportFilename, Guid exportId)
        {
            var separator = "//";
            return GeneratePath(exportId, separator) + separator + exportFilename;
        }

        public ErrorCodes AddExport(ExportParams exportParams, ItemRetriever itemRetriever,
            SharedRef<ICommChannelUserContext> userContext,
            ExportCredentials credentials, ExportInitType type, Action<bool> onCompletedExport = null)
        {
            // A null user context gives a null username, which skips the disabled check but not
            // the migration check.
            var error = CheckFeatureIsEnabled(userContext?.Reference.UserName);
            // Binary exports are refused here and logged as an internal error.
            if (error == ErrorCodes.NoError && exportParams.Type == ExportType.Binary)
            {
                Log.Instance.LogError("ExportManager.AddExport, Binary export triggered");
                error = ErrorCodes.InternalError;
            }

            if (error == ErrorCodes.NoError)
            {
                credentials.Username = UserDomainNameHelper.GetUser(credentials.Username);
                // The parameters are corrected before the mandatory-field mask is checked, so
                // corrected fields count toward it.
                exportParams.CorrectParams();
                if (!exportParams.CheckForMask(ExportParamsHelper.ParamMask.StartMandatory))
                {
                    error = ErrorCodes.InvalidParams;
                }
            }

            var cameras = new List<CameraRelatedItems>();
            if (error == ErrorCodes.NoError)
            {
                error = FillCameras(exportParams, itemRetriever, cameras);
            }

            if (error == ErrorCodes.NoError)
            {
                // A caller-supplied id is kept; only an empty one is replaced with a new Guid.
                if (exportParams.ExportId == Guid.Empty)
                {
                    exportParams.ExportId = Guid.NewGuid();
                }

                // The folder path is Settings.FolderPath followed by "\Root\<id>".
                var path = $"{Settings.FolderPath}\\{GeneratePath(exportParams.ExportId, "\\")}";
                var entry = new ExportEntry(exportParams, cameras, path,
                    credentials, userContext, type, onCompletedExport, new KeyProvider(_iPasswordManager, path, KeyFileName));
                // The entry is stored before it is queued, so lookups through the Getter can find
                // it once processing starts.
                _itemManager.Add(exportParams.ExportId, entry);
                if (entry.Queueable)
                {
                    lock (_processingLocker)
                    {
                        _processingQueue.Add(entry);
                    }
                }
            }

            return error;
        }

        private ErrorCodes FillCameras(ExportParams exportParams, ItemRetriever itemRetriever,
            List<CameraRelatedItems> cameras)
        {
            var error = ErrorCodes.NoError;
            ItemRetriever microphoneRetriever;
            ItemRetriever speakerRetriever;
            // For a re-export, microphone and speaker come from the source export, while cameras
            // still come from itemRetriever.
            if (exportParams.ReExportFromId != Guid.Empty)
            {
                microphoneRetriever = new ItemRetriever(
                    new ExportEntryItemRetriever(exportParams.ReExportFromId, null, Kind.Microphone).ItemRetriever);
                speakerRetriever = new ItemRetriever(
                    new ExportEntryItemRetriever(exportParams.ReExportFromId, null, Kind.Speaker).ItemRetriever);
            }
            else
            {
                microphoneRetriever = speakerRetriever = itemRetriever;
            }

            foreach (var cameraRelatedIds in exportParams.Cameras)
            {
                var item = new CameraRelatedItems();
                item.Camera = itemRetriever(cameraRelatedIds.CameraId, Kind.Camera);
                // A camera that is not found is skipped along with its microphone and speaker;
                // only an empty result fails.
                if (item.Camera != null)
                {
                    item.RelatedMicrohpone = microphoneRetriever(cameraRelatedIds.RelatedMicrohponeId, Kind.Microphone);
                    item.RelatedSpeaker = speakerRetriever(cameraRelatedIds.RelatedSpeakerId, Kind.Speaker);
                    cameras.Add(item);
                }
            }

            if (cameras.Count < 1)
            {
                error = ErrorCodes.CameraNotFound;
            }

            // Authorization is checked against the first found camera only.
            if (error == ErrorCodes.NoError &&
                !ExportAuthorizationChecker.CheckAuthorizationB(cameras.First().Camera, exportParams))
            {
                error = ErrorCodes.AccessDenied;
            }

            return error;
        }

        public ErrorCodes AddFileExport(ExportEntry exportEntry, byte[] data, long totalFileLength)
        {
            try
            {
                var error = CheckFeatureIsEnabled(exportEntry.Username);
                if (error != ErrorCodes.NoError)
                {
                    return error;
                }

                if (!exportEntry.Params.CheckForMask(ExportParamsHelper.ParamMask.StartFileExportMandatory))
                {
                    return ErrorCodes.InvalidParams;
                }

                // The entry is added to the store only while its state is above -1 and below 1.
                if (exportEntry.State > -1 && exportEntry.State < 1)
                {
                    _itemManager.Add(exportEntry.Params.ExportId, exportEntry);
                }

                // Null data only registers the entry without processing any file content.
                if (data != null)
                {
                    exportEntry.ProcessFileExport(ExportOperations, data, totalFileLength);
                }

                // A negative state after processing means the entry failed.
                if (exportEntry.State <= -1)
                {
                    Log.Instance.LogError("ExportManager.AddFileExport, Something done wrong !");
                    return ErrorCodes.InternalError;
                }

                return ErrorCodes.NoError;
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "AddFileExport");

                // An entry already at -1 keeps that state; any other state is set to Error.
                if (exportEntry.State != -1)
                {
                    exportEntry.SetState(ExportState.Error, false);
                }

                return ErrorCodes.InternalError;
            }
        }

        private void DeleteAllExports()
        {
            // With Guid.Empty as the investigation id, entries that belong to an investigation are
            // refused by RemoveExport and stay.
            IterateEntries(entry =>
                DeleteExport(entry.Params.ExportId, Guid.Empty, null));
        }

        private void DeleteAllExports(string username)
        {
            IterateEntries(entry =>
            {
                // Owners are matched by username, ignoring case.
                if (string.Compare(username, entry.Username, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DeleteExport(entry.Params.ExportId, Guid.Empty, null);
                }
            });
        }

        public ErrorCodes DeleteExport(Guid exportId, string username, FootageChannelsManager footageChannelsManager)
        {
            var error = CheckGetCancelDeleteAreEnabled(username);
            if (error == ErrorCodes.NoError)
            {
                var name = UserDomainNameHelper.GetUser(username);
                // These sentinel ids delete in bulk, for the caller or for all users, instead of
                // looking up a single export.
                if (exportId == ExportParamsHelper.AllExports)
                {
                    DeleteAllExports(name);
                }
                else if (exportId == ExportParamsHelper.AllExportsAllUsers)
                {
                    DeleteAllExports();
                }
                else
                {
                    error = DeleteExport(exportId, Guid.Empty, footageChannelsManager);
                }
            }

            return error;
        }

        internal ErrorCodes DeleteExportTask(Guid exportId, Guid investigationId,
            FootageChannelsManager footageChannelsManager)
        {
            // Removal from the store and queue is synchronous; closing the entry and deleting its
            // folder run on a background task, so the caller does not wait for delete retries.
            return DeleteExport(exportId, investigationId, entry =>
            {
                Task.Factory.StartNew(() => { DeleteExportEntry(entry); });
            }, footageChannelsManager);
        }

        private ErrorCodes DeleteExport(Guid exportId, Guid investigationId,
            FootageChannelsManager footageChannelsManager)
        {
            return DeleteExport(exportId, investigationId, DeleteExportEntry, footageChannelsManager);
        }

        private ErrorCodes DeleteExport(Guid exportId, Guid investigationId, Action<ExportEntry> deleteAction,
            FootageChannelsManager footageChannelsManager)
        {
            // Data channels streaming footage of this export are disposed before the export is
            // removed.
            if (footageChannelsManager != null)
            {
                footageChannelsManager.IterateDataChannels(keyValuePair =>
                {
                    if (keyValuePair.Value.FootageParams != null &&
                        keyValuePair.Value.FootageParams.ExportId == exportId)
                    {
                        keyValuePair.Value.Dispose();
                    }
                }, null);
            }

            var result = RemoveExport(exportId, investigationId, out var entry);
            // The action runs even when nothing was removed; DeleteExportEntry ignores a null
            // entry.
            deleteAction(entry);
            return result;
        }

        private ErrorCodes RemoveExport(Guid exportId, Guid investigationId, out ExportEntry entry)
        {
            var result = ErrorCodes.ExportNotFound;
            entry = _itemManager.GetItem(exportId);
            // The investigation id must match exactly; on a mismatch nothing is removed and
            // AccessDenied is returned.
            if (entry != null && entry.Params.InvestigationId != investigationId)
            {
                result = ErrorCodes.AccessDenied;
                entry = null;
            }

            if (entry != null)
            {
                result = ErrorCodes.NoError;
                _itemManager.RemoveItem(exportId);
            }

            lock (_processingLocker)
            {
                if (_processingQueue.Contains(entry))
                {
                    // A queued entry is closed here before it leaves the queue.
                    entry.Close();
                    _processingQueue.Remove(entry);
                }
            }

            return result;
        }

        private void DeleteExportEntry(ExportEntry entry)
        {
            if (entry != null)
            {
                // Binary exports skip closing the camera retriever.
                if (entry.Params.Type != ExportType.Binary)
                {
                    ExportCameraRetrieverManager.Instance.CloseByExportId(entry.Params.ExportId);
                }

                try
                {
                    entry.Close();
                    DeleteFolder(entry.FilePath, true);
                }
                catch (Exception e)
                {
                    Log.Instance.LogError(e, "ExportManager.DeleteExportEntry");
                }
            }
        }

        private void DeleteFolder(string folderPath, bool recursive)
        {
            // Only locked-file errors lead to a retry; every failure waits 300 ms first.
            var keepTrying = false;
            do
            {
                keepTrying = false;
                try
                {
                    Directory.Delete(folderPath, recursive);
                }
                catch (Exception e)
                {
                    if (FileIsLocked(e))
                    {
                        keepTrying = true;
                    }

                    Thread.Sleep(300);
                }
            } while (keepTrying);
        }

        private bool FileIsLocked(Exception exception)
        {
            // The low 16 bits of the HRESULT are compared with 32 and 33, which the code treats as
            // a locked file.
            var errorCode = Marshal.GetHRForException(exception) & 0xFFFF;
            return errorCode == 32 || errorCode == 33;
        }

        public ErrorCodes RestartExport(Guid exportId, ItemRetriever itemRetriever,
            ExportCredentials exportCredentials, SharedRef<ICommChannelUserContext> userContext)
        {
            var error = CheckFeatureIsEnabled(exportCredentials.Username);
            if (error == ErrorCodes.NoError)
            {
                var name = UserDomainNameHelper.GetUser(exportCredentials.Username);
                var entry = _itemManager.GetItem(exportId);
                if (entry == null)
                {
                    error = ErrorCodes.ExportNotFound;
                }
                else if (entry.Username != name)
                {
                    error = ErrorCodes.InsufficientUserRights;
                }
                else
                {
                    // The old entry is closed and its folder deleted, and the same Params are
                    // added again, so the export keeps its ExportId.
                    DeleteExportEntry(entry);
                    error = AddExport(entry.Params, itemRetriever, userContext, exportCredentials,
                        entry.ExportInitType);
                }
            }

            return error;
        }

        internal IExportEntry GetExport(Guid exportId)
        {
            return _itemManager.GetItem(exportId);
        }

        public ErrorCodes GetExport(Guid exportId, string username, string userSid, out IEnumerable<IExportEntry> export,
            bool viewAllExports = false, Func<Guid, bool> itemChecker = null, bool supportsFootages = false)
        {
            var error = CheckGetCancelDeleteAreEnabled(username);
            var exports = new List<IExportEntry>();
            if (error == ErrorCodes.NoError)
            {
                var userNameExtracted = UserDomainNameHelper.GetUser(username);
                // AllExports, or AllExportsAllUsers without view rights, returns only the caller's
                // exports.
                if (exportId == ExportParamsHelper.AllExports || (exportId == ExportParamsHelper.AllExportsAllUsers && !viewAllExports))
                {
                    IterateEntries(entry =>
                    {
                        if (CheckUserExport(entry, userSid, userNameExtracted))
                        {
                            exports.Add(entry);
                        }
                    });
                }
                else if (exportId == ExportParamsHelper.AllExportsAllUsers && viewAllExports && itemChecker != null)
                {
                    IterateEntries(entry =>
                    {
                        // With view rights and a checker, the caller's exports are returned plus
                        // those whose camera passes the checker.
                        if (CheckUserExport(entry, userSid, userNameExtracted) || itemChecker(entry.Params.CameraId))
                        {
                            exports.Add(entry);
                        }
                    });
                }
                else if (exportId == ExportParamsHelper.AllExportsAllUsers)
                {
                    // With view rights and no checker, every stored export is returned.
                    IterateEntries(exports.Add);
                }
                else
                {
                    var entry = GetExport(exportId);
                    if (entry != null)
                    {
                        exports.Add(entry);
                    }
                    else
                    {
                        error = ErrorCodes.ExportNotFound;
                    }
                }
            }

            if (!supportsFootages)
            {
                // Binary exports are dropped even from a single-id lookup, which then returns an
                // empty list with NoError.
                exports = exports.Where(ex => ex.Params.Type != ExportType.Binary).ToList();
            }

            export = exports;
            return error;
        }

        public ErrorCodes CreateExportDownloadLink(Guid exportId, string username, string channelId,
            out string downloadLink)
        {
            var error = CheckFeatureIsEnabled(username);
            // The link is empty whenever an error is returned.
            downloadLink = "";
            if (error == ErrorCodes.NoError)
            {
                var entry = GetExport(exportId);
                if (entry == null)
                {
                    error = ErrorCodes.ExportNotFound;
                }
                else
                {
                    var path = GetExportEntryPath(entry.FileName, exportId);
                    // The link is the HTTP export alias, a slash, and the mapping generated for
                    // the path and channel.
                    downloadLink = Aliases.HttpExportAlias + "/" +
                                   ExportLinkMapping.Instance.GenerateExportLink(path, channelId);
                }
            }

            return error;
        }

        private ErrorCodes CheckFeatureIsEnabled(string username, bool? waitingForExports = null)
        {
            var error = ErrorCodes.NoError;
            // A disabled feature only blocks named users other than the system-info user; an empty
            // username passes.
            if (!Settings.Enabled && !string.IsNullOrEmpty(username) &&
                !username.Equals(InternalConfig.Config.SystemInfoUserName))
            {
                error = ErrorCodes.FeatureIsDisabled;
            }
            else if (TemporaryDown)
            {
                // During migration, a null flag always blocks. Passing false, as the get, cancel
                // and delete path does, blocks only when the migration is not waiting for entry
                // managers to stop.
                if (waitingForExports == null || waitingForExports.Value == WaitingForExportsToFinish)
                {
                    error = ErrorCodes.ExportLocationMigrationFailure;
                }
            }

            return error;
        }

        private ErrorCodes CheckGetCancelDeleteAreEnabled(string username)
        {
            return CheckFeatureIsEnabled(username, false);
        }

        private static bool CheckUserExport(ExportEntry entry, string userSid, string userName)
        {
            // An entry with a SID matches on the SID; an entry without one matches on the
            // username, ignoring case in both cases.
            return !string.IsNullOrEmpty(entry.UserSid) && entry.UserSid.Equals(userSid,
                       StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(entry.UserSid) &&
                   string.Compare(entry.Username, userName, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public void IterateEntries(OnEntry callback)
        {
            _itemManager.IterateItems((id, item) => { callback(item); });
        }

        public void Initialize(IPasswordManager iPasswordManager)
        {
            // This must be set before entries are created or loaded, because each KeyProvider
            // receives it.
            _iPasswordManager = iPasswordManager;
        }

        public void InitFromConfigSettings(Dictionary<string, string> settings, InternalConfig internalConfig)
        {
            Log.TraceBegin(Log.Instance, nameof(InitFromConfigSettings));
            try
            {
                // Enabling or disabling in the settings starts or stops the tasks right away.
                Settings.InitFromConfigSettings(settings, internalConfig);
                if (Settings.Enabled)
                {
                    Start();
                }
                else
                {
                    Stop();
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "InitFromConfigSettings");
            }

            Log.TraceEnd(Log.Instance, nameof(InitFromConfigSettings));
        }

        private void ProcessingSharedLocationSync()
        {
            // With no shared location configured, no disk reload happens.
            if (!InternalConfig.Config.ExportSettings.SharedLocation.Enabled)
            {
                return;
            }

            // The reload runs at most once per refresh timeout and reads the current work folder.
            _sharedLocationUpdater.Update(() => { LoadFromFileStructure(ExportWorkFolder.Instance.ExportFolder); });
        }

        private void ProcessingMethodForAggregatedExports()
        {
            try
            {
                var currentUtcTime = DateTime.UtcNow;
                // This exits early until the adaptive interval has passed since the last completed
                // pass.
                if (currentUtcTime - _lastUpdateTime < _updateInterval)
                {
                    return;
                }

                var processedEntries = 0;
                IterateEntries(entry =>
                {
                    // Only entries that need periodic work and have a state of 0 to 100 are
                    // processed.
                    if (entry.NeedsPeriodicProcessing && entry.State >= 0 && entry.State <= 100)
                    {
                        ++processedEntries;
                        ProcessEntry(entry, (e, sizeLimitation, exportGetter) =>
                            e.Process(e.Cameras, sizeLimitation, exportGetter));
                    }
                });

                // For example, a pass that processed two entries sets the next gap to 1 s, and an
                // idle pass sets it to 5 s.
                _updateInterval = processedEntries > 0 ? MinUpdateInterval : MaxUpdateInterval;
                _lastUpdateTime = currentUtcTime;
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "ExportManager.ProcessingMethodForAggregatedExports");
            }
        }

        private void ProcessingMethodForEverything()
        {
            // The first queued entry of any kind is taken.
            ProcessQueue(entry => true);
        }

        private void ProcessingMethodForDataBaseExports()
        {
            Predicate<ExportEntry> match =
                entry => entry.Params.Type == ExportType.Db && entry.ExportInitType == ExportInitType.Service;
            // When no service-initiated Db export was found, the task pauses 50 ms before its next
            // cycle.
            if (!ProcessQueue(match))
            {
                Thread.Sleep(50);
            }
        }

        private bool ProcessQueue(Predicate<ExportEntry> match)
        {
            var ret = false;
            try
            {
                ExportEntry entry = null;
                lock (_processingLocker)
                {
                    if (_processingQueue.Count > 0)
                    {
                        // Find returns the first matching entry or null when none matches.
                        entry = _processingQueue.Find(match);
                        _processingQueue.Remove(entry);
                    }
                }

                ProcessEntry(entry, (e, sizeLimitation, exportGetter) =>
                    e.Process(e.Cameras, sizeLimitation, exportGetter));

                // The result reports whether an entry was taken, whatever its processing outcome.
                ret = entry != null;
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "ExportManager.ProcessQueue");
            }

            return ret;
        }

        private void ProcessEntry(ExportEntry entry, Action<ExportEntry, ISizeLimitation, IExportOperations> callback)
        {
            // A null entry, or one outside 0 to 100, is not processed at all.
            if (entry != null && entry.State >= 0 && entry.State <= 100)
            {
                var sizeLimitation = GetSizeLimitation();
                if (FolderSizeConditionMet(sizeLimitation))
                {
                    callback(entry, sizeLimitation, ExportOperations);
                }
                else
                {
                    // When the limit is already used up, the entry fails with Error_ExceededSize
                    // instead of being processed.
                    entry.SetState(ExportState.Error_ExceededSize, true);
                }

                // A state below 0 means failed and 101 or more means completed; either way the
                // completion callback runs and the entry is closed.
                if (entry.State < 0 || entry.State >= 101)
                {
                    //completed or failed
                    var wasCompleted = entry.State >= 101;
                    entry.OnCompletedExport?.Invoke(wasCompleted);
                    entry.Close();
                }
            }
        }

        public ISizeLimitation GetSizeLimitation()
        {
            // When limiting is off, MaxSizeBytes is left unset and is ignored by
            // FolderSizeConditionMet.
            var sizeLimitaiton = new SizeLimitation { Enabled = Settings.LimitSize };
            if (sizeLimitaiton.Enabled)
            {
                long allocatedSizeBytes = 0;
                IterateEntries(entry => { allocatedSizeBytes += entry.SizeBytes; });
                // For example, a 1000 MB limit with stored entries totalling 600 MB leaves 400 MB,
                // in bytes; the total can go negative.
                sizeLimitaiton.MaxSizeBytes = Utilities.DirectoryHelper.MegaBytesToBytes(Settings.LimitSizeMBytes) -
                                              allocatedSizeBytes;
            }

            return sizeLimitaiton;
        }

        private bool FolderSizeConditionMet(ISizeLimitation sizeLimitation)
        {
            // A remaining size of zero or less fails the check only while limiting is enabled.
            return !sizeLimitation.Enabled || sizeLimitation.MaxSizeBytes > 0;
        }
    }
}
