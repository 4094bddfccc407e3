/*
 * Keeps the process-wide, in-memory set of investigations in step with their folders on disk, and
 * checks and routes every create, update, query, delete and export request made on them. A
 * singleton owns an ItemManager keyed by investigation id. Three cyclic tasks reload the folder
 * when a shared location is in use, recompute retention expiry and delete expired investigations.
 * Every public operation first goes through CheckFeatureIsEnabled, then looks up the entry and
 * delegates to it. Every successful change calls _stateGuid.OnChange, either through the item
 * manager hook or directly, so callers can detect changes by comparing ChangesStateId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Mobile.Server.Service.Export.Common;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Helpers;
using DictionaryUpdater = VideoOS.Mobile.Utilities.DictionaryUpdater;


namespace VideoOS.Mobile.Server.Service.Investigations
{
    internal class InvestigationsManager : IControl, IEntryManager
    {
        /// <summary>
        /// The constructor is private, so this is the only instance; it is built on first use of
        /// the type and reads InternalConfig and ExportWorkFolder at that moment.
        /// </summary>
        public static readonly InvestigationsManager Instance = new InvestigationsManager();

        private const string KeyFileName = "B0D04892-986D-44DC-8071-BE569234226D.txt";

        public InvestigationManagerSettings Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// Callback shape used by IterateEntries to visit each stored entry.
        /// </summary>
        public delegate void OnEntry(InvestigationEntry entry);
        public delegate void OnEntry<in T>(InvestigationEntry entry, T param);

        private readonly InvestigationManagerSettings _settings;
        private readonly ItemManager<Guid, InvestigationEntry> _itemManager;
        private readonly CycleTaskDealer _processingTasks;
        private readonly StateGuid _stateGuid;
        /// <summary>
        /// Set by Initialize and handed to every KeyProvider built by CreateKeyProvider, so it must
        /// be set before entries are loaded or created.
        /// </summary>
        private IPasswordManager _iPasswordManager;
        /// <summary>
        /// Returned by GetKeyChanger; ApplyNewWorkFolder keeps its folder in step with the settings
        /// folder.
        /// </summary>
        private FileSystemKeyUpdater _fileSystemKeyUpdater;
        /// <summary>
        /// Built with RefreshTimeout and used only by ProcessingSharedLocationSync to gate how
        /// often the folder is rescanned.
        /// </summary>
        private readonly TimeoutUpdateChecker _sharedLocationUpdater;

        /// <summary>
        /// True while ExportWorkFolder is running an action; Start then skips starting the tasks,
        /// and CheckFeatureIsEnabled can refuse requests.
        /// </summary>
        private bool TemporaryDown => ExportWorkFolder.Instance.IsActionInProgress;

        private bool WaitingForExports => ExportWorkFolder.Instance.IsWaitingForEntryManagersToStop;

        /// <summary>
        /// Exposes _stateGuid.Id; every path that changes investigations calls _stateGuid.OnChange,
        /// either through the item manager hook or directly.
        /// </summary>
        public Guid ChangesStateId => _stateGuid.Id;

        private InvestigationsManager()
        {
            _settings = new InvestigationManagerSettings();
            _itemManager = new ItemManager<Guid, InvestigationEntry>();
            _processingTasks = new CycleTaskDealer();
            _stateGuid = new StateGuid();
            _sharedLocationUpdater = new TimeoutUpdateChecker(InternalConfig.Config.ExportSettings.RefreshTimeout.Value);

            _fileSystemKeyUpdater = new FileSystemKeyUpdater(KeyFileName, ExportWorkFolder.Instance.InvestigationsFolder);

            // Adding or removing items through the item manager calls OnChange itself. Paths that
            // only change an existing entry call _stateGuid.OnChange by hand.
            _itemManager.OnChange = _stateGuid.OnChange;

            // Intervals are in milliseconds: the shared-location check runs every second, while
            // expiry recomputation and expired cleanup run once a minute.
            _processingTasks.AddTask(new CycleTaskMember(ProcessingSharedLocationSync, null, null, 1000));
            _processingTasks.AddTask(new CycleTaskMember(UpdateInvestigationsExpirationTime, null, null, (int)TimeSpan.FromMinutes(1).TotalMilliseconds));
            _processingTasks.AddTask(new CycleTaskMember(ProcessExpiredInvestions, null, null, (int)TimeSpan.FromMinutes(1).TotalMilliseconds));
        }

        /// <summary>
        /// Must run before LoadFromFileStructure or CreateInvestigation, since each KeyProvider
        /// gets the password manager stored here.
        /// </summary>
        public void Initialize(IPasswordManager iPasswordManager)
        {
            _iPasswordManager = iPasswordManager;
        }

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            Log.Instance.TraceBegin();
            try
            {
                _settings.InitFromConfigSettings(settings);
                // Expiry is recomputed before Start or Stop, so a changed retention policy applies
                // to loaded entries at once rather than on the next one-minute tick.
                UpdateInvestigationsExpirationTime();

                if (_settings.Enabled)
                {
                    Start();
                }
                else
                {
                    Stop();
                }
            }
            catch (Exception ex)
            {
                // A failure anywhere above is logged and swallowed, so the manager keeps its
                // previous running state.
                Log.Instance.LogError(ex, nameof(InitFromConfigSettings));
            }
            Log.Instance.TraceEnd();
        }

        private IKeyProvider CreateKeyProvider(string path)
        {
            return new KeyProvider(_iPasswordManager, path, KeyFileName);
        }

        /// <summary>
        /// Every entry found on disk but not yet in memory is added.
        /// </summary>
        private DictionaryUpdater.AddOption AddChecker(Guid id, InvestigationEntry entry)
        {
            return DictionaryUpdater.AddOption.Add;
        }

        /// <summary>
        /// An entry missing from the disk scan is kept if it was created less than RefreshTimeout
        /// ago; with a 5-minute timeout, an entry 2 minutes old survives the scan and one 6 minutes
        /// old is removed.
        /// </summary>
        private DictionaryUpdater.DeleteOption DeleteChecker(Guid id, InvestigationEntry entry)
        {
            if (DateTime.UtcNow - entry.CreatedAt < InternalConfig.Config.ExportSettings.RefreshTimeout.Value)
            {
                return DictionaryUpdater.DeleteOption.DoNothing;
            }
            return DictionaryUpdater.DeleteOption.Delete;
        }

        /// <summary>
        /// A stored entry is replaced only when the disk copy has a strictly later ModifiedAt;
        /// equal timestamps keep the in-memory entry.
        /// </summary>
        private DictionaryUpdater.UpdateOption UpdateChecker(InvestigationEntry current, InvestigationEntry other)
        {
            if (other.ModifiedAt > current.ModifiedAt)
            {
                return DictionaryUpdater.UpdateOption.UpdateItem;
            }
            return DictionaryUpdater.UpdateOption.DoNothing;
        }

        /// <summary>
        /// Builds a fresh id-to-entry map from the folders under workPath and merges it into the
        /// item manager using the three checkers above. On any exception the error is only logged
        /// and the stored items stay as they were.
        /// </summary>
        public void LoadFromFileStructure(string workPath)
        {
            try
            {
                Dictionary<Guid, InvestigationEntry> newItems = EntryManagerHelper.LoadFromFileStructure(workPath, (id, path) => new InvestigationEntry(id, path, CreateKeyProvider(path)),
                                                                                                         new[] { "Exports", "Investigations" });
                EntryManagerHelper.CheckCreateNoDownloadFile(newItems.Values, InvestigationEntrySerializer.FileExtension);
                _itemManager.UpdateItems(myItems => DictionaryUpdater.Update(myItems, newItems, AddChecker, DeleteChecker, UpdateChecker));
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "InvestigationManager.LoadFromFileStructure");
            }
        }

        /// <summary>
        /// Runs every second, but only when a shared location is enabled; the checker built with
        /// RefreshTimeout decides whether the reload actually runs on this tick.
        /// </summary>
        private void ProcessingSharedLocationSync()
        {
            if (InternalConfig.Config.ExportSettings.SharedLocation.Enabled)
            {
                _sharedLocationUpdater.Update(() => LoadFromFileStructure(ExportWorkFolder.Instance.InvestigationsFolder));
            }
        }

        /// <summary>
        /// With retention on, expiry is CreatedAt plus RetentionTime: created at 10:00 with a 7-day
        /// retention, it expires seven days later at 10:00 UTC. With retention off, expiry becomes
        /// null.
        /// </summary>
        private void SetExpirationTime(InvestigationEntry entry)
        {
            entry.ExpirationTime = !Settings.RetentionPolicyEnabled ? (DateTime?)null : entry.CreatedAt.Add(Settings.RetentionTime);
        }

        private void UpdateInvestigationsExpirationTime()
        {
            IterateEntries(entry=> SetExpirationTime(entry));
        }

        /// <summary>
        /// Deletes every entry whose expiry has passed, then prunes empty folders under the export
        /// folder whether or not retention is enabled.
        /// </summary>
        private void ProcessExpiredInvestions()
        {
            if (Settings.RetentionPolicyEnabled)
            {
                IterateEntries(entry =>
                {
                    // A null ExpirationTime compares as false, so an entry without expiry is never
                    // deleted here.
                    if (entry.ExpirationTime < DateTime.UtcNow)
                    {
                        // Calls the private three-argument overload directly, which skips the
                        // feature-enabled check and applies no pre- or post-delete callbacks.
                        DeleteInvestigation<object>(entry.Id, null, null);
                    }
                });
            }
            DeleteEmptyDirs(ExportWorkFolder.Instance.ExportFolder);
        }

        /// <summary>
        /// Walks depth-first, so children are pruned before their parent is tested. A parent
        /// emptied in this pass is removed too, provided it is also older than one hour.
        /// </summary>
        private void DeleteEmptyDirs(string dir)
        {
            // One timestamp is taken for the whole recursion level, so all folders at this level
            // are aged against the same instant.
            var now = DateTime.UtcNow;
            if (Directory.Exists(dir))
            {
                try
                {
                    foreach (var subDir in Directory.EnumerateDirectories(dir))
                    {
                        DeleteEmptyDirs(subDir);
                        if (!Directory.EnumerateFileSystemEntries(subDir).Any())
                        {
                            var info = new DirectoryInfo(subDir);
                            // Folders created within the last hour are kept even when empty.
                            if (now.Subtract(info.CreationTimeUtc) > TimeSpan.FromHours(1))
                            {
                                Log.Instance.LogDebug($"{nameof(InvestigationsManager)}.{nameof(DeleteEmptyDirs)}", $"Deleting empty folder: {info.FullName}");
                                Directory.Delete(subDir);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.LogError($"{nameof(InvestigationsManager)}.{nameof(DeleteEmptyDirs)} {ex.Message}");
                }
            }
        }

        public void Start()
        {
            Log.Instance.TraceBegin();

            // While an export-folder action is in progress the tasks are not started; a later
            // Start or InitFromConfigSettings call is needed to start them.
            if (!TemporaryDown)
            {
                _processingTasks.StartTasks();
            }

            Log.Instance.TraceEnd();
        }

        /// <summary>
        /// Only signals the tasks and closes every entry without waiting; StopAndWait does the
        /// waiting.
        /// </summary>
        public void Stop()
        {

            _processingTasks.SignalTasksToStop();
            IterateEntries(entry => entry.Close());
        }
        /// <summary>
        /// Empties only the in-memory set; folders on disk are untouched.
        /// </summary>
        public void Clear()
        {
            _itemManager.ClearItems();
        }

        /// <summary>
        /// Polls once a second until every entry has completed or the deadline passes, then stops
        /// and waits for the tasks, passing them the same timeoutMs.
        /// </summary>
        public void StopAndWait(int timeoutMs)
        {
            // Negative timeouts clamp to 0; with Timeout.Infinite (-1) the deadline is now, but
            // the loop condition's Infinite test keeps it polling until all entries complete.
            var deadline = DateTime.UtcNow.AddMilliseconds(System.Math.Max(timeoutMs, 0));
            while (!AllItems(InvestigationEntryExtensions.HasCompleted) &&
                   (timeoutMs == Timeout.Infinite || DateTime.UtcNow < deadline))
            {
                Thread.Sleep(1000);
            }

            Stop();
            _processingTasks.WaitTasksToStop(timeoutMs);
        }

        /// <summary>
        /// Visits every entry, even after the first failure, and returns true for an empty set.
        /// </summary>
        private bool AllItems(Predicate<InvestigationEntry> predicate)
        {
            bool result = true;
            IterateEntries(item =>
            {
                if (!predicate(item))
                {
                    result = false;
                }
            });
            return result;
        }


        /// <summary>
        /// Returns InvestigationId values from each entry's Params, selected by HasCompleted or
        /// IsInProgress, as a list built at call time.
        /// </summary>
        public IEnumerable<Guid> GetEntriesByState(bool completed)
        {
            var ids = new List<Guid>();
            var condition = completed ? (Func<InvestigationEntry, bool>)InvestigationEntryExtensions.HasCompleted :
                                        InvestigationEntryExtensions.IsInProgress;
            IterateEntries(entry =>
            {
                if (condition(entry))
                {
                    ids.Add(entry.Params.InvestigationId);
                }
            });

            return ids;
        }

        /// <summary>
        /// Entries are moved from _settings.FolderPath, which ApplyNewWorkFolder overwrites, so a
        /// Move sees the previous location only if it runs before ApplyNewWorkFolder.
        /// OldFilesConfig values other than Move and Delete do nothing.
        /// </summary>
        public void HandleEntries(IEnumerable<Guid> entries, OldFilesConfig entriesConfig, IProgressSet progressSet)
        {
            var oldFolder = _settings.FolderPath;
            var newFolder = ExportWorkFolder.Instance.InvestigationsFolder;

            switch (entriesConfig)
            {
                case OldFilesConfig.Move:
                    entries.Foreach(id => MoveInvestigation(id, oldFolder, newFolder), progressSet);
                    break;
                case OldFilesConfig.Delete:
                    entries.Foreach(id => DeleteInvestigation<object>(id, null, null), progressSet);
                    break;
            }
        }

        public IKeyUpdater GetKeyChanger()
        {
            return _fileSystemKeyUpdater;
        }

        public void ApplyNewWorkFolder(string workPath)
        {
            _settings.FolderPath = workPath;
            _fileSystemKeyUpdater.FolderPath = workPath;
        }

        /// <summary>
        /// An id not in the item manager yields a null entry, and the overload below then ends in
        /// its catch block and logs the error.
        /// </summary>
        private void MoveInvestigation(Guid entryId, string oldLocation, string newLocation)
        {
            GetInvestigationEntry(entryId, out InvestigationEntry entry);
            MoveInvestigation(entry, oldLocation, newLocation);
        }

        private void MoveInvestigation(InvestigationEntry entry, string oldLocation, string newLocation)
        {
            try
            {
                EntryManagerHelper.MoveEntry(entry.FilePath, oldLocation, newLocation);
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "InvestigationManager.MoveInvestigation");
            }
        }

        /// <summary>
        /// Runs three checks in order (feature enabled, camera authorization, then applying the
        /// params to a new entry), and each stage runs only if the earlier ones returned NoError.
        /// </summary>
        public ErrorCodes CreateInvestigation(InvestigationParams investigationParams, ItemRetriever cameraRetriever, ExportCredentials credentials, SharedRef<ICommChannelUserContext> userContext)
        {
            // Check if the feature is enabled (looking only at the internal state)
            var res = CheckFeatureIsEnabled(userContext.Reference.UserName);
            // Is the user trying to export cameras (video= is specified) that the user does not have permissions to see.
            if (res == ErrorCodes.NoError)
            {
                res = InvestigationAuthorizationChecker.CheckAuthorization(investigationParams.Cameras, cameraRetriever);
            }

            if (res == ErrorCodes.NoError)
            {
                // The new id is written back into the caller's params object, so the caller can
                // read it after the call.
                investigationParams.InvestigationId = Guid.NewGuid();
                // The entry folder is the settings folder joined with the path generated from the
                // new id, using backslash separators.
                var fullPath = _settings.FolderPath + "\\" + ExportManager.GeneratePath(investigationParams.InvestigationId, "\\");
                Log.Instance.LogTrace("CreateInvestigation, Investigation full path: {PathToResult}", fullPath);
                var entry = new InvestigationEntry(fullPath, CreateKeyProvider(fullPath))
                {
                    Username = credentials.Username,
                    UserSid = credentials.UserSid,
                    ServerId = credentials.ServerId
                };

                // Expiry is set before ApplyParams, so the entry has its retention time from the
                // start.
                SetExpirationTime(entry);
                res = entry.ApplyParams(investigationParams, cameraRetriever, credentials, userContext);
                if (res == ErrorCodes.NoError)
                {
                    // The entry is registered only after ApplyParams succeeds; on failure nothing
                    // is added and the error code is returned.
                    _itemManager.Add(investigationParams.InvestigationId, entry);
                }
            }

            return res;
        }


        /// <summary>
        /// Same gate as creation, but applies the params to an existing entry; an unknown id
        /// returns InvestigationNotFound.
        /// </summary>
        public ErrorCodes UpdateInvestigation(InvestigationParams investigationParams, ItemRetriever cameraRetriever, ExportCredentials exportCredentials, SharedRef<ICommChannelUserContext> userContext)
        {
            // Check if the feature is enabled (looking only at the internal state)
            var res = CheckFeatureIsEnabled(userContext.Reference.UserName);
            // Is the user trying to export cameras (video= is specified) that the user does not have permissions to see.
            if (res == ErrorCodes.NoError)
            {
                res = InvestigationAuthorizationChecker.CheckAuthorization(investigationParams.Cameras, cameraRetriever);
            }

            InvestigationEntry entry = null;
            if (res == ErrorCodes.NoError)
            {
                res = GetInvestigationEntry(investigationParams.InvestigationId, out entry);
            }

            if (res == ErrorCodes.NoError)
            {
                res = entry.ApplyParams(investigationParams, cameraRetriever, exportCredentials, userContext);
            }

            if (res == ErrorCodes.NoError)
            {
                // Changing an entry in place does not go through the item manager, so the state id
                // is bumped here.
                _stateGuid.OnChange();
            }

            return res;
        }

        /// <summary>
        /// Only the username-based feature check applies. Name and State are then changed according
        /// to the param mask, after CorrectParams.
        /// </summary>
        public ErrorCodes UpdateInvestigationData(InvestigationParams investigationParams, ExportCredentials exportCredentials)
        {
            // Check if the feature is enabled (looking only at the internal state)
            var res = CheckFeatureIsEnabled(exportCredentials.Username);

            InvestigationEntry entry = null;
            if (res == ErrorCodes.NoError)
            {
                res = GetInvestigationEntry(investigationParams.InvestigationId, out entry);
            }

            if (res == ErrorCodes.NoError)
            {
                investigationParams.CorrectParams();
                if (investigationParams.CheckForMask(InvestigationParamsHelper.ParamMask.Name))
                {
                    entry.ChangeName(investigationParams.Name);
                }

                if (investigationParams.CheckForMask(InvestigationParamsHelper.ParamMask.State))
                {
                    entry.ChangeState(investigationParams.State);
                }
            }

            if (res == ErrorCodes.NoError)
            {
                // Runs on every successful lookup, even when the mask selects neither Name nor
                // State.
                _stateGuid.OnChange();
            }

            return res;
        }

        /// <summary>
        /// Cancels saving on the found entry; the state id is not bumped.
        /// </summary>
        public ErrorCodes CancelInvestigationUpdate(InvestigationParams investigationParams, ExportCredentials exportCredentials)
        {
            // Check if the feature is enabled (looking only at the internal state)
            var res = CheckFeatureIsEnabled(exportCredentials.Username);

            InvestigationEntry entry = null;
            if (res == ErrorCodes.NoError)
            {
                res = GetInvestigationEntry(investigationParams.InvestigationId, out entry);
            }

            if (res == ErrorCodes.NoError)
            {
                entry.CancelSaving();
            }

            return res;
        }

        /// <summary>
        /// Returns InvestigationNotFound and a null entry when the id is unknown.
        /// </summary>
        internal ErrorCodes GetInvestigationEntry(Guid investigationId, out InvestigationEntry entry)
        {
            entry = _itemManager.GetItem(investigationId);
            if (entry == null)
            {
                return ErrorCodes.InvestigationNotFound;
            }
            return ErrorCodes.NoError;
        }

        /// <summary>
        /// Uses CheckGetCancelDeleteAreEnabled, so reads stay possible during an export-folder
        /// action while ExportWorkFolder waits for entry managers to stop. A single unknown id
        /// returns InvestigationNotFound; a known but not permitted one returns NoError with an
        /// empty list.
        /// </summary>
        public ErrorCodes GetInvestigation(Guid investigationId, ExportCredentials exportCredentials, 
                                           out IEnumerable<IInvestigationEntry> investigations,
                                           bool viewAllInvestigations = false, Func<Guid, bool> itemChecker = null)
        {
            var res = CheckGetCancelDeleteAreEnabled(exportCredentials.Username);
            var foundInvestigations = new List<IInvestigationEntry>();

            if (res == ErrorCodes.NoError)
            {
                // && binds tighter than ||, so this reads as AllInvestigations, or
                // AllInvestigationsAllUsers without viewAllInvestigations; both return only the
                // caller's own investigations on the caller's server.
                if (investigationId == InvestigationParamsHelper.AllInvestigations ||
                    investigationId == InvestigationParamsHelper.AllInvestigationsAllUsers && !viewAllInvestigations)
                {
                    IterateEntries(entry =>
                    {
                        if (CheckUserAndServerInvestigation(entry, exportCredentials)) foundInvestigations.Add(entry);
                    });
                }
                else if (investigationId == InvestigationParamsHelper.AllInvestigationsAllUsers &&
                         viewAllInvestigations && itemChecker != null)
                {
                    IterateEntries(entry =>
                    {
                        if (CheckUserAndServerInvestigation(entry, exportCredentials) || 
                            CheckAllItemsAreAllowed(entry.Params.Cameras, itemChecker))
                        {
                            foundInvestigations.Add(entry);
                        }
                    });
                }
                else if (investigationId == InvestigationParamsHelper.AllInvestigationsAllUsers)
                {
                    // View-all rights without a checker return every entry.
                    IterateEntries(foundInvestigations.Add);
                }
                else
                {
                    InvestigationEntry entry = null;
                    res = GetInvestigationEntry(investigationId, out entry);

                    if (entry != null && 
                        ( CheckUserAndServerInvestigation(entry, exportCredentials) ||
                          (viewAllInvestigations && CheckAllItemsAreAllowed(entry.Params.Cameras, itemChecker))))
                    {
                        foundInvestigations.Add(entry);
                    }
                }
            }

            investigations = foundInvestigations;
            return res;
        }

        /// <summary>
        /// Enumerable.All returns true for an empty sequence, so an investigation with no cameras
        /// passes.
        /// </summary>
        private bool CheckAllItemsAreAllowed(IEnumerable<Guid> items, Func<Guid,bool> itemChecker)
        {
            return items.All(itemChecker);
        }
        
        /// <summary>
        /// AllInvestigations deletes the resolved user's entries, AllInvestigationsAllUsers deletes
        /// every entry, and both return NoError regardless of how many were removed. Any other id
        /// is deleted singly and can return InvestigationNotFound.
        /// </summary>
        public ErrorCodes DeleteInvestigation<T>(Guid investigationId, string username, Func<InvestigationEntry,T> preDelete, Action<T> postDelete) where T: class
        {
            // Check if the feature is enabled (looking only at the internal state)
            var res = CheckFeatureIsEnabled(username);
            if (res == ErrorCodes.NoError)
            {
                var user = UserDomainNameHelper.GetUser(username);
                if (investigationId == InvestigationParamsHelper.AllInvestigations)
                {
                    DeleteAllInvestigations(user, preDelete, postDelete);
                }
                else if (investigationId == InvestigationParamsHelper.AllInvestigationsAllUsers)
                {
                    DeleteAllInvestigations(preDelete, postDelete);
                }
                else
                {
                    res = DeleteInvestigation(investigationId, preDelete, postDelete);
                }
            }

            return res;
        }

        private void DeleteAllInvestigations<T>(Func<InvestigationEntry,T> preDelete, Action<T> postDelete) where T: class
        {
            IterateEntries(entry => DeleteInvestigation(entry.Params.InvestigationId, preDelete, postDelete));
        }

        /// <summary>
        /// Matches on Username only, compared case-insensitively, while reads also match on
        /// UserSid.
        /// </summary>
        private void DeleteAllInvestigations<T>(string username, Func<InvestigationEntry,T> preDelete, Action<T> postDelete) where T: class
        {
            IterateEntries(entry =>
            {
                if (string.Compare(username, entry.Username, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DeleteInvestigation(entry.Params.InvestigationId, preDelete, postDelete);
                }
            });
        }

        /// <summary>
        /// Removes the entry from the item manager before touching disk, so it disappears from
        /// queries even if the file deletion below fails; the result reflects only whether the id
        /// was found.
        /// </summary>
        private ErrorCodes DeleteInvestigation<T>(Guid investigationId, Func<InvestigationEntry,T> preDelete, Action<T> postDelete) where T: class
        {
            InvestigationEntry entry = _itemManager.RemoveItem(investigationId);
            ErrorCodes res = entry != null ? ErrorCodes.NoError : ErrorCodes.InvestigationNotFound;
            DeleteInvestigationEntry(entry, preDelete, postDelete);
            return res;
        }

        private void DeleteInvestigationEntry<T>(InvestigationEntry entry, Func<InvestigationEntry, T> preDelete, Action<T> postDelete) where T : class
        {
            if (entry != null)
            {
                try
                {
                    // preDelete sees the entry before exports and files are removed; its result is
                    // passed unchanged to postDelete, and is null when preDelete is null.
                    T param = preDelete?.Invoke(entry);
                    
                    entry.DeleteExports();
                    entry.Close();

                    // When the folder does not exist yet, the entry is only flagged via
                    // DeleteAferCreation instead of deleting anything.
                    if (!Directory.Exists(entry.FilePath))
                    {
                        entry.DeleteAferCreation = true;
                    }
                    else
                    {
                        Directory.Delete(entry.FilePath, true);
                    }

                    // Skipped if any earlier step throws; the exception is then only logged.
                    postDelete?.Invoke(param);
                }
                catch (Exception ex)
                {
                    Log.Instance.LogError(ex, "InvestigationManager.DeleteInvestigationEntry");
                }
            }
        }

        /// <summary>
        /// The disabled check applies only to a non-empty username other than the system info user,
        /// so calls passing null, such as the export methods, go past it. During an export-folder
        /// action, a null waitingForExports always refuses; a value refuses only when it equals
        /// WaitingForExports.
        /// </summary>
        private ErrorCodes CheckFeatureIsEnabled(string username, bool? waitingForExports = null)
        {
            var res = ErrorCodes.NoError;
            if (!_settings.Enabled &&
                (!string.IsNullOrEmpty(username) && !username.Equals(InternalConfig.Config.SystemInfoUserName)))
            {
                res = ErrorCodes.FeatureHasBeenTurnedOff;
            }
            else if (TemporaryDown)
            {
                if (!waitingForExports.HasValue || waitingForExports.Value == WaitingForExports)
                {
                    res = ErrorCodes.ServerIsNotAvailableSwitching;
                }
            }

            return res;
        }

        /// <summary>
        /// With false, requests are refused during an export-folder action only while
        /// ExportWorkFolder is not waiting for entry managers to stop.
        /// </summary>
        private ErrorCodes CheckGetCancelDeleteAreEnabled(string username)
        {
            return CheckFeatureIsEnabled(username, waitingForExports: false);
        }


        /// <summary>
        /// An entry with a UserSid matches on SID alone; an entry without one falls back to the
        /// username. For example, an entry with no SID and Username "Alice" matches credentials
        /// with Username "alice".
        /// </summary>
        private static bool CheckUserInvestigation(InvestigationEntry entry, ExportCredentials exportCredentials)
        {
            return !string.IsNullOrEmpty(entry.UserSid) && entry.UserSid.Equals(exportCredentials.UserSid, StringComparison.OrdinalIgnoreCase) ||
                   string.IsNullOrEmpty(entry.UserSid) && string.Compare(entry.Username, exportCredentials.Username, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// ServerId must match exactly; an investigation made through another server is not
        /// returned as the caller's own.
        /// </summary>
        private static bool CheckServerInvestigation(InvestigationEntry entry, ExportCredentials exportCredentials)
        {
            return entry.ServerId == exportCredentials.ServerId;
        }

        private static bool CheckUserAndServerInvestigation(InvestigationEntry entry, ExportCredentials exportCredentials)
        {
            return CheckUserInvestigation(entry, exportCredentials) && CheckServerInvestigation(entry, exportCredentials);
        }

        /// <summary>
        /// Adapts the item manager's (id, entry) iteration to entry-only callbacks; all bulk
        /// operations in this class go through it.
        /// </summary>
        private void IterateEntries(OnEntry callback)
        {
            _itemManager.IterateItems((id, entry) => callback(entry));
        }

        /// <summary>
        /// The feature check gets a null username, so only the export-folder action state can
        /// refuse here. exportId stays Guid.Empty unless the entry's StartExport sets it.
        /// </summary>
        public ErrorCodes StartInvestigationExport(Guid investigationId, ExportType exportType,
                                                   ItemRetriever cameraRetriever, ExportCredentials exportCredentials,
                                                   SharedRef<ICommChannelUserContext> userContext, out Guid exportId,
                                                   bool includeAudio, string exportPassword, Action<bool> onExportCreated)
        {
            exportId = Guid.Empty;
            var res = CheckFeatureIsEnabled(null);

            InvestigationEntry entry = null;
            if (res == ErrorCodes.NoError)
            {
                res = GetInvestigationEntry(investigationId, out entry);
            }

            if (res == ErrorCodes.NoError)
            {
                res = entry.StartExport(exportType, cameraRetriever, userContext, exportCredentials,
                                        out exportId, includeAudio, exportPassword, onExportCreated);
            }

            if (res == ErrorCodes.NoError)
            {
                _stateGuid.OnChange();
            }

            return res;
        }

        /// <summary>
        /// Uses the same gate as starting an export and bumps the state id only when the entry
        /// reports a successful deletion.
        /// </summary>
        public ErrorCodes DeleteInvestigationExport(Guid investigationId, ExportType exportType,
            ExportCredentials exportCredentials)
        {
            var res = CheckFeatureIsEnabled(null);

            InvestigationEntry entry = null;
            if (res == ErrorCodes.NoError)
            {
                res = GetInvestigationEntry(investigationId, out entry);
            }

            if (res == ErrorCodes.NoError)
            {
                res = entry.DeleteExport(exportType, exportCredentials);
            }

            if (res == ErrorCodes.NoError)
            {
                _stateGuid.OnChange();
            }

            return res;
        }
    }
}
