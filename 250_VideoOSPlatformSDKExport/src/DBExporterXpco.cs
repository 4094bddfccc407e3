/*
 * Exports recorded video, audio and metadata of the selected devices into a folder, with one
 * worker thread per device and one shared thread for bookmarks. StartExport checks permissions and
 * recorded data and removes duplicate devices. It then creates one toolkit export session per
 * track of each device and starts a DbJob thread (Run) that runs those sessions in order, while
 * eligible bookmarks go to a single BookmarkJob. The job list, guarded by _lock, is shared with
 * Progress, Cancel and EndExport, and each DbJob guards its own session ids with SessionIdsLock.
 * EndExport must follow an export: it waits for all jobs, closes sessions, registers finished
 * sessions in the project file, saves it and detaches the login-token handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using System.IO;
using System.Text;
using System.Globalization;
using VideoOS.Platform.SDK.Export.Resources;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform;

namespace VideoOS.Platform.SDK.Export
{
    /// <summary>
    /// Implementation of IDBExporter interface to export device database
    /// </summary>
    internal class DBExporterXpco : IDBExporter
    {
        /// <summary>
        /// If there is an error this property containts an message stating what happend.
        /// </summary>
        string _lastMessage = "";

        #region DBExporter methods

        /// <summary>
        /// Prepares the exporter for a new run by clearing jobs, token subscriptions and the
        /// finished flag; the device lists, settings and the session-to-track map are left as they
        /// are.
        /// </summary>
        public override void Init()
        {
            _jobs = new List<ExportJob>();
            _tokenEventForRecorders = new Dictionary<Guid, LoginSettings>();
            _hasFinished = false;
        }

        /// <summary>
        /// Delegates to EndExport, so closing blocks until every running job has finished.
        /// </summary>
        public override void Close()
        {
            EndExport();
        }

        public override List<Item> AudioList
        {
            get => _audioList;
            // A null assignment becomes an empty list, so StartExport's Any() checks never see
            // null.
            set => _audioList = value ?? new List<Item>();
        }

        public override List<Item> CameraList
        {
            get => _cameraList;
            set => _cameraList = value ?? new List<Item>();
        }

        public override List<Item> MetadataList
        {
            get => _metadataList;
            set => _metadataList = value ?? new List<Item>();
        }

        public override bool Compression { get; set; }

        public override bool Encryption { get; set; }

        public override string Password { get; set; }

        public override string Path { get; set; }

        public override string[] ViewerPaths { get; set; }

        public override bool PreventReExport { get; set; }

        public bool SignErrorsDetected { get; set; }

        /// <summary>
        /// Passed to every session create call in StartExport.
        /// </summary>
        public bool FailOnInvalidSignature { get; set; } = true;

        public override void Cancel()
        {
            // Cancel does not wait: DbJob sessions are cancelled through the toolkit and the
            // bookmark job is only flagged; the threads end on their own and EndExport waits for
            // them.
            lock (_lock)
            {
                foreach (var job in _jobs)
                {
                    if (job is DbJob)
                    {
                        List<object> sessionIds;
                        // The session ids are copied under the job's lock so that lock is not held
                        // during the toolkit call.
                        lock (((DbJob)job).SessionIdsLock)
                        {
                            sessionIds = ((DbJob)job).SessionIds.ToList();
                        }

                        foreach (object sessionId in sessionIds)
                        {
                            SDKInternalCommandService.ToolkitExportCancel(sessionId);
                        }
                    }
                    else if (job is BookmarkJob)
                    {
                        ((BookmarkJob)job).IsCancelled = true;
                    }
                }
            }
        }

        /// <summary>
        /// When export has finished, this call is used to free up resources.
        /// This call will block until all export jobs have completed after a cancel.
        /// </summary>
        public override void EndExport()
        {
            bool moreToDo;
            // Polls every 500 ms until no job reports ExportInProgress.
            do
            {
                moreToDo = false;
                lock (_lock)
                {
                    foreach (var job in _jobs)
                    {
                        // A job still running is skipped on this pass; its sessions are handled on
                        // a later pass, after Run clears the flag.
                        if (job.ExportInProgress)
                        {
                            moreToDo = true;
                            continue;
                        }

                        if (job is DbJob)
                        {
                            List<object> sessionIds;
                            lock (((DbJob)job).SessionIdsLock)
                            {
                                sessionIds = ((DbJob)job).SessionIds.ToList();
                            }

                            foreach (object sessionId in sessionIds)
                            {
                                ((SDKInternalCommandService)InternalCommandService.Instance).ToolkitExportClose(sessionId);
                            }

                            // SessionIdsConfirmed holds only sessions whose start returned
                            // _exportDone; each is registered with its device folder
                            // ".\<objectId>" and the track recorded for it when the session was
                            // created.
                            sessionIds = ((DbJob)job).SessionIdsConfirmed.ToList();
                            foreach (object sessionId in sessionIds)
                            {
                                Item item = ((DbJob)job).Item;
                                IStreamDevice streamDevice = GetStreamDevice(item);
                                string deviceName = item.FQID.ObjectId.ToString();
                                Guid track = _sessionIdToTrack[sessionId];

                                _scpFileHandler.EnsureSourceDefined(item, streamDevice, ".\\" + deviceName, Password, track);
                            }
                        }
                    }

                    if (!moreToDo)
                    {
                        // The list is cleared only once nothing is in progress, which is also what
                        // ends the loop.
                        _jobs.Clear();
                    }
                }

                Thread.Sleep(500);
            } while (moreToDo);

            // _hasFinished makes the project file password setup and save happen once per
            // StartExport; _scpFileHandler is still null if StartExport never got as far as
            // creating it.
            if (!_hasFinished && _scpFileHandler != null)
            {
                // _itemDataInfoPairs is the number of devices exported by the last StartExport.
                _scpFileHandler.SetupProjectFilePassword(Password, _itemDataInfoPairs);
                _scpFileHandler.Save(true);
                _hasFinished = true;
            }

            ReleaseEventHandlers();
        }

        /// <summary>
        /// If the StartExport returns false, this method could be called to get an error code.
        /// If you want a descriptive string use the LastErrorString
        /// </summary>
        public override int LastError => _lastError;

        /// <summary>
        /// If the StartExport returns false or LastError returns non-zero, this method could be called to get a text.
        /// </summary>
        public override string LastErrorString => _lastMessage;

        /// <summary>
        /// Average progress over all jobs, where a finished DbJob counts as 100 and a bookmark job
        /// reports its own value.
        /// </summary>
        public override int Progress
        {
            get
            {
                int totalProgress = 0, totalCount = 0;
                bool exportInProgress = false;
                lock (_lock)
                {
                    foreach (ExportJob job in _jobs)
                    {
                        // Jobs that are finished count as 100 percent.
                        int jobProgress = 100;
                        if (job is DbJob && job.ExportInProgress)
                        {
                            DbJob dbJob = (DbJob)job;
                            int p2 = 0;
                            lock (dbJob.SessionIdsLock)
                            {
                                var sessionIdsCount = dbJob.SessionIds.Count();
                                foreach (object sessionId in dbJob.SessionIds)
                                {
                                    p2 += SDKInternalCommandService.ToolkitExportPercentCompleted(sessionId);
                                }

                                // Session percentages are averaged by integer division; for
                                // example, tracks at 100, 50 and 0 give 150 / 3 = 50.
                                jobProgress = p2 / sessionIdsCount;
                            }
                        }
                        else if (job is BookmarkJob)
                        {
                            jobProgress = ((BookmarkJob)job).Progress;
                        }

                        totalProgress += jobProgress;
                        exportInProgress |= job.ExportInProgress;
                    }

                    totalCount = _jobs.Count;
                }

                // Example: jobs at 100 and 99 give 199 / 2 = 99, because the division truncates;
                // with no jobs the result is 0.
                int progress = totalCount == 0 ? 0 : totalProgress / totalCount;

                // Capped at 99 while any job is still running, so 100 is reported only after every
                // job has ended.
                if (progress == 100 & exportInProgress)
                {
                    // Even if everything has been exported there may still be exports
                    // waiting for space to be cleared.
                    progress = 99;
                }

                return progress;
            }
        }

        /// <summary>
        /// Export video from the device(s).
        /// Encryption password is required if EncryptionStrength is different from NoEncryption.
        /// </summary>
        /// <param name="start">Start time for the video to export. Only the local time is used.</param>
        /// <param name="end">End time for the video to export. Only the local time is used.</param>
        /// <returns></returns>
        public override bool StartExport(DateTime start, DateTime end)
        {
            // State from an earlier export is reset so that LastError, LastErrorString and
            // SignErrorsDetected describe only this run.
            _hasFinished = false;
            _lastError = 0;
            _lastMessage = string.Empty;
            SignErrorsDetected = false;

            // Returns false without setting any error when all three device lists are empty.
            if (!_cameraList.Any() && !_audioList.Any() && !_metadataList.Any())
                return false;

            if (Path == null)
                throw new DRARIVELException("Path must be filled");

            // Every device needs the ExportDatabase permission; these exceptions are thrown before
            // the try block, so they reach the caller directly.
            if (!CheckExportAuthorization(_cameraList, false) || !CheckExportAuthorization(_audioList, false) ||
                !CheckExportAuthorization(_metadataList, false))
                throw new NotAuthorizedDRARIVELException(
                    "You are not authorized to do export for one or more of the provided devices");

            try
            {
                if (!Directory.Exists(Path))
                    Directory.CreateDirectory(Path);

                var itemComparer = new ItemComparer();
                
                // Create separate lists first
                var videoListFirst = _cameraList.Distinct(itemComparer).ToList();
                var audioListFirst = _audioList.Distinct(itemComparer).ToList();
                var metadataListFirst = _metadataList.Distinct(itemComparer).ToList();

                // Combine audio and metadata for deduplication
                var audioAndMetadataLists = new List<Item>();
                audioAndMetadataLists.AddRange(audioListFirst);

                // Metadata devices whose ObjectId already appears among the audio devices are
                // dropped.
                foreach (var metadataItem in metadataListFirst)
                {
                    // Check if this metadata item is not already in audioAndMetadataLists
                    bool isDuplicate = audioAndMetadataLists.Any(a => a.FQID.ObjectId == metadataItem.FQID.ObjectId);
                    if (!isDuplicate)
                    {
                        audioAndMetadataLists.Add(metadataItem);
                    }
                }

                // Finally, combine video list with the deduplicated audio/metadata list
                var exportList = new List<Item>();
                exportList.AddRange(videoListFirst);

                // Across lists, a device is kept once with priority video, then audio, then
                // metadata; for example, a device present in both the camera and metadata lists is
                // exported only as its camera item.
                foreach (var item in audioAndMetadataLists)
                {
                    // Check if this item is not already in exportList
                    bool isDuplicate = exportList.Any(e => e.FQID.ObjectId == item.FQID.ObjectId);
                    if (!isDuplicate)
                    {
                        exportList.Add(item);
                    }
                }

                var signForExport = SignExport;
                // Per-track sequence signatures are requested only when re-export is not
                // prevented.
                var sequenceSignaturePerTrack = !PreventReExport;

                string firstDataPath = null;
                _scpFileHandler = new ScrFileHandler(Path);

                var dataDirectory = System.IO.Path.Combine(Path, "Data");
                // A share path such as "\\srv\share\Data" is marked here and later rebuilt as an
                // extended-length UNC path.
                var uncNotSupported = dataDirectory.StartsWith(@"\\");

                // The end time is clamped to the current UTC time before the recorded data is
                // inspected.
                if (end > DateTime.UtcNow)
                {
                    end = DateTime.UtcNow;
                }

                bool dbHasData = false;
                bool recorderOffline = false;
                var exportItemsList = new List<KeyValuePair<Item, MediaDataInspector.DataInformation>>();
                foreach (var item in exportList)
                {
                    // Each device's interval is trimmed to its recorded data; the trimmed times
                    // are the ones passed to the export sessions.
                    var dataInfo = MediaDataInspector.TrimStartAndEndTime(item.FQID, start, end);
                    dbHasData |= dataInfo.ContainsData;
                    exportItemsList.Add(new KeyValuePair<Item, MediaDataInspector.DataInformation>(item, dataInfo));
                    if (!dataInfo.RecorderOnline)
                    {
                        recorderOffline = true;
                    }
                }

                // Any offline recorder aborts the whole export even if other devices have data;
                // the "no video" error is raised only when every recorder is online and none has
                // data.
                if (dbHasData == false || recorderOffline)
                {
                    if (recorderOffline)
                    {
                        throw new CommunicationDRARIVELException("Recorder offline");
                    }
                    throw new NoVideoInTimeSpanDRARIVELException("No video in selected time period");
                }

                var itemsWithBookmarks = new List<FQID>();
                // While _initializing is true, token changes are only noted in _initLateUpdate and
                // replayed after all jobs are added.
                _initializing = true;

                // The leading "\\" is removed so the path can take the \\?\UNC\ prefix; for
                // example, "\\srv\share\Data" becomes "\\?\UNC\srv\share\Data\<id>", while
                // "C:\exp\Data" becomes "\\?\C:\exp\Data\<id>".
                if (uncNotSupported)
                    dataDirectory = dataDirectory.Remove(0, 2);

                _itemDataInfoPairs = exportItemsList.Count;

                foreach (var exportItem in exportItemsList)
                {
                    var item = exportItem.Key;
                    var dataInfo = exportItem.Value;
                    var deviceName = item.FQID.ObjectId.ToString();
                    string itemPath;
                    if (uncNotSupported)
                    {
                        itemPath = System.IO.Path.Combine(@"\\?\UNC\" + dataDirectory, deviceName);
                    }
                    else
                    {
                        itemPath = System.IO.Path.Combine(@"\\?\" + dataDirectory, deviceName);
                    }

                    // firstDataPath is assigned only when this call creates the device folder; it
                    // is declared outside the loop, so for a folder that already existed it keeps
                    // an earlier device's value, or null.
                    if (!Directory.Exists(itemPath))
                    {
                        Directory.CreateDirectory(itemPath);
                        var di = new DirectoryInfo(itemPath);
                        // The System attribute on the folder lets Windows Explorer apply the
                        // desktop.ini that Run writes into it.
                        di.Attributes |= FileAttributes.System;
                        firstDataPath = itemPath;
                    }

                    // Bookmarks are included only when BookmarkView is exactly "Yes", ignoring
                    // case; IsAuthorized is not used for this check, so "true" or "on" do not
                    // count here.
                    if (IncludeBookmarks && item.Authorization.TryGetValue("BookmarkView", out var s) &&
                        string.Compare(s, "Yes", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        itemsWithBookmarks.Add(item.FQID);
                    }

                    // Subscribes at most once per parent recorder to its login-token changes.
                    RegisterEventHandler(item);
                    var tracks = GetTracks(GetStreamDevice(item));
                    var sessionIds = new List<object>();
                    foreach (var track in tracks)
                    {
                        // One session is created per track; GetTracks falls back to the device's
                        // own Guid when the device lists no tracks.
                        var sessionId =
                            ((SDKInternalCommandService)InternalCommandService.Instance).ToolkitExportXpcoCreate(item,
                                dataInfo.StartTime,
                                dataInfo.EndTime,
                                itemPath, EncryptionStrength,
                                Password, signForExport,
                                PrivacyMask,
                                sequenceSignaturePerTrack, track, FailOnInvalidSignature);
                        // Returns false without setting LastError; jobs already started for
                        // earlier devices keep running and stay in _jobs.
                        if (sessionId == null)
                        {
                            return false;
                        }

                        sessionIds.Add(sessionId);
                        // Each session is mapped to its track so EndExport can register the source
                        // for the right track.
                        _sessionIdToTrack.Add(sessionId, track);
                    }

                    // ExportInProgress is already true before the thread starts, so Progress and
                    // EndExport treat the job as running from the moment it is listed.
                    var job = new DbJob()
                    {
                        SessionIds = sessionIds,
                        Item = item,
                        ExportInProgress = true,
                        PathForIniFile = firstDataPath,
                        SessionIdsConfirmed = new List<object>()
                    };
                    job.Thread = new Thread(Run);
                    job.Thread.Name = "DBExport Thread - " + item.Name;
                    job.Thread.Start(job);
                    lock (_lock)
                    {
                        _jobs.Add(job);
                    }
                }

                if (IncludeBookmarks && itemsWithBookmarks.Any())
                {
                    // All eligible devices share one bookmark job, which writes into the original,
                    // unprefixed data directory; for UNC paths the "\\" removed above is put back.
                    var job = new BookmarkJob()
                    {
                        ExportInProgress = true,
                        Exporter = new BookmarkExporter(itemsWithBookmarks, start, end, uncNotSupported ? @"\\" + dataDirectory : dataDirectory)
                    };
                    job.Thread = new Thread(RunBookmarkExport);
                    job.Thread.Name = "DBExport Bookmark Thread";
                    job.Thread.Start(job);
                    lock (_lock)
                    {
                        _jobs.Add(job);
                    }
                }

                _initializing = false;
                // A token change that arrived during setup is replayed now, with null arguments,
                // so every listed session gets the current token.
                if (_initLateUpdate)
                {
                    _initLateUpdate = false;
                    TokenChangedEventHandler(null, null);
                }

                return true;
            }
            catch (NoVideoInTimeSpanDRARIVELException)
            {
                // The two known failures are rethrown as they are; any other exception is logged
                // and turned into a false result with error code 1.
                throw;
            }
            catch (CommunicationDRARIVELException)
            {
                throw;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("DBExporterXpco:StartExport", ex);
                _lastError = _exceptionError;
                _lastMessage = ex.Message;
                return false;
            }
        }

        private static IStreamDevice GetStreamDevice(Item item)
        {
            return SDKInternalCommandService.GetStreamDevice(item.FQID);
        }

        /// <summary>
        /// Returns the device's track ids, or the device Guid as the only track when the track list
        /// is null or empty.
        /// </summary>
        private static IEnumerable<Guid> GetTracks(IStreamDevice device)
        {
            var tracks = device.Tracks;
            if (tracks == null || !tracks.Any())
            {
                return new List<Guid> { device.Guid };
            }

            return tracks.Select(t => t.TrackId);
        }

        /// <summary>
        /// Thread body for one device: its sessions are started in order, and a cancel result stops
        /// the remaining ones from being started.
        /// </summary>
        private void Run(object jobParm)
        {
            DbJob job = (DbJob)jobParm;
            job.ExportInProgress = true;

            var doneSessionIds = new List<object>();

            try
            {
                List<object> sessionIds;
                lock (job.SessionIdsLock)
                {
                    sessionIds = job.SessionIds.ToList();
                }

                foreach (var sessionId in sessionIds)
                {
                    int r = SDKInternalCommandService.ToolkitExportStart(sessionId);
                    if (r == _exportCanceled)
                    {
                        _lastError = _cancelledError;
                        break;
                    }

                    if (r == _exportDone)
                    {
                        doneSessionIds.Add(sessionId);
                    }
                    else if (r == _exportExceptionDuringTokenRegistration)
                    {
                        // This only flags the sign error; the session counts as not done and is
                        // not listed in SessionIdsConfirmed.
                        SignErrorsDetected = true;
                    }
                }

                if (job.PathForIniFile != null)
                {
                    var iniFile = System.IO.Path.Combine(job.PathForIniFile, "desktop.ini");
                    // The desktop.ini makes Explorer show the item name as the folder's display
                    // name; it is written as UTF-16 little-endian with a byte order mark.
                    File.WriteAllText(iniFile,
                        string.Format(
                            "[.ShellClassInfo]\r\nConfirmFileOp=0\r\nLocalizedResourceName={0}\r\n\r\n",
                            job.Item.Name), new UnicodeEncoding(false, true));
                    DirectoryInfo di = new DirectoryInfo(iniFile);
                    di.Attributes |= FileAttributes.System;
                    di.Attributes |= FileAttributes.Hidden;
                }
            }
            catch (Exception ex)
            {
                // Failures are appended per device, so errors from several device threads build up
                // in LastErrorString.
                _lastError = _exceptionError;
                AppendErrorString(string.Format(CultureInfo.CurrentUICulture,
                    Strings.DBExporterError_ExportFailed,
                    job.Item.Name, ex.Message));
            }

            // The confirmed list is stored under the job's lock before ExportInProgress is
            // cleared, so EndExport always reads the final list.
            lock (job.SessionIdsLock)
            {
                // SessionIdsConfirmed holds the sessions that returned _exportDone.
                // EndExport registers these as sources in the project file.
                job.SessionIdsConfirmed = doneSessionIds;
            }

            job.ExportInProgress = false;
        }

        /// <summary>
        /// Thread body for the bookmark job; a Progress value of -1 after DoExport marks a failure.
        /// </summary>
        private void RunBookmarkExport(object jobParm)
        {
            var job = jobParm as BookmarkJob;
            job.Exporter.DoExport(job);
            if (job.Progress == -1)
            {
                _lastError = _exceptionError;
                AppendErrorString(job.LastErrorMessage);
            }
        }

        /// <summary>
        /// Joins messages with a newline, so messages from several jobs are all kept.
        /// </summary>
        private void AppendErrorString(string errorString)
        {
            if (string.IsNullOrEmpty(_lastMessage))
            {
                _lastMessage = errorString;
            }
            else
            {
                _lastMessage = _lastMessage + System.Environment.NewLine + errorString;
            }
        }

        /// <summary>
        /// With an empty list this returns true. For database export every item needs
        /// ExportDatabase. For AVI export an item passes if ExportAvi is granted, or if it has no
        /// ExportAvi key and ExportDatabase is granted; for example, {ExportAvi:"No",
        /// ExportDatabase:"Yes"} fails and {ExportDatabase:"Yes"} passes.
        /// </summary>
        internal static bool CheckExportAuthorization(IEnumerable<Item> itemsToCheck, bool aviExport)
        {
            if (aviExport)
            {
                return !itemsToCheck.Any(i => !IsAuthorized(i.Authorization, "ExportAvi") && (i.Authorization.ContainsKey("ExportAvi") || !IsAuthorized(i.Authorization, "ExportDatabase")));
            }

            return !itemsToCheck.Any(i => !IsAuthorized(i.Authorization, "ExportDatabase"));
        }

        /// <summary>
        /// Accepts "yes", "true" or "on" in any case; a missing key or any other value means not
        /// authorized.
        /// </summary>
        private static bool IsAuthorized(Dictionary<string, string> authorizations, string optionName)
        {
            if (authorizations.TryGetValue(optionName, out var s))
            {
                string ss = s.ToLowerInvariant();
                if (ss == "yes" || ss == "true" || ss == "on")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Pushes the recorder's new login token to every session of every DbJob, looking up the
        /// token through the device's parent item.
        /// </summary>
        private void TokenChangedEventHandler(object sender, EventArgs e)
        {
            lock (_lock)
            {
                if (!_initializing)
                {
                    foreach (var job in _jobs.OfType<DbJob>())
                    {
                        List<object> sessionIds;
                        lock (job.SessionIdsLock)
                        {
                            sessionIds = job.SessionIds.ToList();
                        }

                        foreach (object sessionId in sessionIds)
                        {
                            Item item = job.Item;
                            Item parent = item.GetParent();
                            if (parent != null)
                            {
                                LoginSettings loginSettings = item.FQID.ServerId.UserContext.GetLoginSettings(parent.FQID);
                                if (loginSettings != null)
                                {
                                    SDKInternalCommandService.ToolkitExportUpdateToken(sessionId, loginSettings.Token);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Changes during StartExport's setup are deferred, because the job list is
                    // still being built.
                    _initLateUpdate = true;
                }
            }
        }

        /// <summary>
        /// Errors here record a message and error code 3 but do not stop the export.
        /// </summary>
        private void RegisterEventHandler(Item item)
        {
            if (item == null) return;
            try
            {
                Item parent = item.GetParent();
                if (parent != null)
                {
                    LoginSettings loginSettings = item.FQID.ServerId.UserContext.GetLoginSettings(parent.FQID);
                    if (loginSettings != null && !_tokenEventForRecorders.ContainsKey(parent.FQID.ObjectId))
                    {
                        _tokenEventForRecorders.Add(parent.FQID.ObjectId, loginSettings);
                        loginSettings.TokenChangedEvent += TokenChangedEventHandler;
                    }
                }
            }
            catch (Exception e)
            {
                _lastMessage = e.Message;
                _lastError = _exceptionDuringTokenRegistration;
            }
        }

        /// <summary>
        /// Removes every token subscription made by RegisterEventHandler so the exporter no longer
        /// receives token changes.
        /// </summary>
        private void ReleaseEventHandlers()
        {
            foreach (LoginSettings ls in _tokenEventForRecorders.Values)
            {
                ls.TokenChangedEvent -= TokenChangedEventHandler;
            }

            _tokenEventForRecorders.Clear();
        }

        private List<Item> _cameraList = new List<Item>();
        private List<Item> _audioList = new List<Item>();
        private List<Item> _metadataList = new List<Item>();

        private object _lock = new object();
        private Dictionary<Guid, LoginSettings> _tokenEventForRecorders = new Dictionary<Guid, LoginSettings>();

        private List<ExportJob> _jobs = new List<ExportJob>();
        /// <summary>
        /// Filled by StartExport when each session is created and read by EndExport when sources
        /// are registered.
        /// </summary>
        private Dictionary<object, Guid> _sessionIdToTrack = new Dictionary<object, Guid>();

        /// <summary>
        /// Results returned by ToolkitExportStart; any other value leaves the session unconfirmed.
        /// </summary>
        private const int _exportCanceled = 0;
        private const int _exportDone = 1;
        private const int _exportExceptionDuringTokenRegistration = 3;

        // Error codes reported to LastError.
        private const int _exceptionError = 1;
        private const int _cancelledError = 2;
        private const int _exceptionDuringTokenRegistration = 3;
        private int _lastError;

        private bool _initializing;
        private bool _initLateUpdate;

        /// <summary>
        /// Number of exported devices, passed to the project file password setup.
        /// </summary>
        private int _itemDataInfoPairs;

        /// <summary>
        /// Created anew by each StartExport that gets past the data checks.
        /// </summary>
        private ScrFileHandler _scpFileHandler;
        private bool _hasFinished;

        internal class ExportJob
        {
            internal Thread Thread;
            internal bool ExportInProgress;
        }

        internal class DbJob : ExportJob
        {
            /// <summary>
            /// Read only after taking SessionIdsLock.
            /// </summary>
            internal IEnumerable<object> SessionIds;
            /// <summary>
            /// Set by Run to the sessions that completed with _exportDone.
            /// </summary>
            internal IEnumerable<object> SessionIdsConfirmed;
            internal Item Item;
            /// <summary>
            /// Folder that receives desktop.ini; null when the job did not get a folder path.
            /// </summary>
            internal string PathForIniFile;
            internal object SessionIdsLock = new object();
        }

        internal class BookmarkJob : ExportJob
        {
            /// <summary>
            /// Set to -1 when the export fails, in which case LastErrorMessage gives the reason.
            /// </summary>
            internal int Progress;
            internal string LastErrorMessage;
            internal bool IsCancelled;
            internal BookmarkExporter Exporter;
        }

        /// <summary>
        /// Treats items as equal when their FQIDs compare equal with ==; a null item or FQID hashes
        /// to 0.
        /// </summary>
        internal class ItemComparer : IEqualityComparer<Item>
        {
            public bool Equals(Item x, Item y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x is null || y is null) return false;
                return x.FQID == y.FQID;
            }

            public int GetHashCode(Item item)
            {
                if (item is null) return 0;
                return item.FQID == null ? 0 : item.FQID.GetHashCode();
            }
        }

        #endregion DBExporter methods
    }
}
