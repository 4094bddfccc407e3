/*
 * Tracks the recorder's recording and archive storages on top of a media database. It keeps the
 * storages by id and by bank id, links devices to recording storages, and opens or removes each
 * storage's database through the explicit IDatabase methods, which the storages call back into.
 * Initialize creates the media database. Start starts it, sets the disk-usage performance counter
 * timer going and launches a background monitor thread. Stop undoes those steps in reverse. The
 * monitor thread wakes every ten seconds or when signalled, marks offline banks unavailable and
 * retries opening unavailable storages whose monitor option allows it. Storage availability
 * changes are queued and raised by one draining task at a time, so subscribers see them in the
 * order they were reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Admin.Configuration;
using VideoOS.Database;
using VideoOS.Recorder.Diagnostics;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Class that provides media database implementation for VideoOS.Recorders.
    /// </summary>
    internal sealed class MediaDbManager : IMediaDbManager, IStorageAvailability, IDatabase, IDisposable
    {
        /// <summary>
        /// One queued availability notification: the sender, the overall summary computed when it
        /// was queued, and the per-storage arguments, which are null for overall-only updates.
        /// </summary>
        class AvailabilityEventInvokationInfo
        {
            public object Sender { get; }

            public VideoOS.Recorder.ObjectModel.OverallAvailabilityChangeEventArgs OverallAvailabilityChangeEventArgs { get; }

            public VideoOS.Recorder.ObjectModel.AvailabilityChangeEventArgs AvailabilityChangeEventArgs { get; }

            public AvailabilityEventInvokationInfo(object sender, VideoOS.Recorder.ObjectModel.OverallAvailabilityChangeEventArgs overallAvailabilityChangeEventArgs, VideoOS.Recorder.ObjectModel.AvailabilityChangeEventArgs availabilityChangeEventArgs)
            {
                this.Sender = sender;
                this.OverallAvailabilityChangeEventArgs = overallAvailabilityChangeEventArgs;
                this.AvailabilityChangeEventArgs = availabilityChangeEventArgs;
            }
        }

        /// <summary>
        /// True while a task is draining _availabilityEventQueue. It is read and written only under
        /// the queue's lock, so at most one draining task runs at a time.
        /// </summary>
        private bool _eventTaskIsActive;
        /// <summary>
        /// Pending availability notifications in report order. The queue object also serves as the
        /// lock guarding itself and _eventTaskIsActive.
        /// </summary>
        private Queue<AvailabilityEventInvokationInfo> _availabilityEventQueue = new Queue<AvailabilityEventInvokationInfo>();

        /// <summary>
        /// Device-to-recording-storage links. Every access locks on this object.
        /// </summary>
        private readonly RecordingStorageDeviceLinkEntries _recordingStorageDevice = new RecordingStorageDeviceLinkEntries();
        private bool _started;
        private readonly IMediaDbFactory _mediaDbFactory;
        private readonly IDatabaseConfig _databaseConfig;
        private readonly IRecorderEnvironment _environment;
        private readonly ILogger _mediaDbLogger;
        /// <summary>
        /// Signalled by WakeupMonitorThread and StopMonitorThread to end the monitor thread's wait
        /// early, before _threadSleep expires.
        /// </summary>
        private AutoResetEvent _monitorEvent = new AutoResetEvent(false);
        private Thread _monitorThread;
        /// <summary>
        /// Longest wait between two monitor passes when nothing signals _monitorEvent.
        /// </summary>
        private TimeSpan _threadSleep = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Set by StopMonitorThread. It is volatile so the monitor thread and DoMonitorWork see the
        /// change without taking a lock.
        /// </summary>
        private volatile bool _isClosing;
        /// <summary>
        /// Recording storages keyed by storage id. Every access locks on the dictionary itself.
        /// </summary>
        private readonly Dictionary<Guid, VideoOS.Recorder.ObjectModel.RecordingStorage> _recordingStorages = new Dictionary<Guid, VideoOS.Recorder.ObjectModel.RecordingStorage>();
        /// <summary>
        /// Cached snapshot of the recording storages. It is reset to null on every add or remove so
        /// that the next read rebuilds it.
        /// </summary>
        private IReadOnlyCollection<VideoOS.Recorder.ObjectModel.RecordingStorage> _recordingStoragesReadOnly;
        public IReadOnlyCollection<VideoOS.Recorder.ObjectModel.RecordingStorage> RecordingStorages
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                lock (_recordingStorages)
                {
                    // Returns a list copy built under the lock, so callers can enumerate it while
                    // storages are added or removed concurrently. The same copy is handed out
                    // until the next add or remove clears the cache.
                    return _recordingStoragesReadOnly ?? (_recordingStoragesReadOnly = _recordingStorages.Values.ToList());
                }
            }
        }
        /// <summary>
        /// Archive storages keyed by archive id. Every access locks on the dictionary itself.
        /// </summary>
        private readonly Dictionary<Guid, VideoOS.Recorder.ObjectModel.ArchiveStorage> _archiveStorages = new Dictionary<Guid, VideoOS.Recorder.ObjectModel.ArchiveStorage>();
        private IReadOnlyCollection<VideoOS.Recorder.ObjectModel.ArchiveStorage> _archiveStoragesReadOnly;
        public IReadOnlyCollection<VideoOS.Recorder.ObjectModel.ArchiveStorage> ArchiveStorages
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                lock (_archiveStorages)
                {
                    // Same caching scheme as RecordingStorages: a list copy built under the lock
                    // and reused until AddArchiveStorage or RemoveArchiveStorage clears it.
                    return _archiveStoragesReadOnly ?? (_archiveStoragesReadOnly = _archiveStorages.Values.ToList());
                }
            }
        }
        /// <summary>
        /// Maps each bank id to its recording or archive storage. Add, remove and BankIdChanged
        /// keep it in step, and database events, bank status and archive information use it to turn
        /// bank ids into storages.
        /// </summary>
        private readonly Dictionary<Guid, VideoOS.Recorder.ObjectModel.DatabaseStorageBase> _bankIdToStorage = new Dictionary<Guid, VideoOS.Recorder.ObjectModel.DatabaseStorageBase>();
        /// <summary>
        /// Fires IncrementPerformanceCountersTimerCallback. It is created without a schedule, and
        /// Start gives it its due time and period.
        /// </summary>
        private System.Threading.Timer _performanceCounterTimer;

        private IConfigurationLookupProvider ConfigurationLookupProvider => _environment.ConfigurationLookupProvider;
        private IRecorderConfig RecorderConfig => _environment.RecorderConfig;

        /// <summary>
        /// Positions within each three-element counter array in _mediaDbDiskPerformance. They match
        /// the order in which the counters are created.
        /// </summary>
        private const int MediaDataBytesIndex = 0, OtherDataBytesIndex = 1, FreeBytesIndex = 2;

        /// <summary>
        /// The media, other and free byte counters for each file-system path. Only the timer
        /// callback (under _collectingPerfDataSync) and Dispose touch it.
        /// </summary>
        private readonly Dictionary<string, PerformanceCounterHelper[]> _mediaDbDiskPerformance = new Dictionary<string, PerformanceCounterHelper[]>();
        /// <summary>
        /// Lets a timer tick return at once while an earlier tick is still collecting, instead of
        /// queueing behind the lock.
        /// </summary>
        private volatile bool _isCollectingPerfData;

        private readonly object _collectingPerfDataSync = new object();

        /// <inheritdoc />
        public IMediaDbTokenHandler MediaDbTokenHandler { get; private set; }

        public event EventHandler<MediaDbEventArgs> DatabaseEventReceived;
        /// <summary>
        /// Forwards media database events with bank ids translated into storage ids. When BankId
        /// parses as a GUID that a known storage owns, an ArchiveStorageUnavailable event moves
        /// that storage from Added to Unavailable, and BankId is replaced by the storage id before
        /// the event is raised. A GUID bank id that no storage owns is not forwarded. A non-GUID
        /// BankId is forwarded unchanged.
        /// </summary>
        private void MediaDb_DatabaseEventReceived(object sender, MediaDbEventArgs e)
        {
            if (Guid.TryParse(e.BankId, out Guid bankId))
            {
                if (TryGetStorageFromBankId(bankId, out VideoOS.Recorder.ObjectModel.DatabaseStorageBase storage))
                {
                    switch (e.EventType)
                    {
                        // The Added-to-Unavailable change puts the storage in the state
                        // DoMonitorWork looks for, so the monitor thread can try to reopen it if
                        // its monitor option allows.
                        case IEvent.Type.ArchiveStorageUnavailable:
                            // The storage has changed its availability to unavailable
                            storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Added, VideoOS.Recorder.ObjectModel.StorageState.Unavailable);
                            break;
                    }

                    // Changes the event arguments object received from the media database itself,
                    // so subscribers receive the storage id in place of the bank id.
                    e.BankId = storage.Id.ToString();
                    DatabaseEventReceived?.Invoke(this, e);
                }
            }
            else
            {
                DatabaseEventReceived?.Invoke(this, e);
            }
        }
        #region Constructors

        /// <summary>
        /// Constructor for the common code. Hook up into the MediaDatabase.
        /// </summary>
        /// <param name="recorderEnvironment">Settings that are available in the recorder environment</param>
        /// <param name="mediaDbLogger">Logger to use when logging media database events</param>
        /// <param name="mediaDb">Dependency injection for the database, null is fine, the constructor will then create one. </param>
        internal MediaDbManager(IRecorderEnvironment recorderEnvironment, ILogger mediaDbLogger, IMediaDb mediaDb = null)
            : this(recorderEnvironment.RecorderConfig.Database)
        {
            // The chained private constructor has already set the database config, the factory and
            // the initial ids. This constructor adds the environment and the logger.
            _environment = recorderEnvironment;
            _mediaDbLogger = mediaDbLogger;
            // An injected media database is used as given and subscribed to here. Without one,
            // MediaDb stays null until Initialize creates and subscribes it.
            if (mediaDb != null)
            {
                this.MediaDb = mediaDb;
                this.MediaDb.DatabaseEventReceived += MediaDb_DatabaseEventReceived;
            }

            // Created with no due time, so it does not fire until Start sets its period.
            _performanceCounterTimer = new Timer(IncrementPerformanceCountersTimerCallback);
        }

        /// <summary>
        /// The Recorder constructor.
        /// </summary>
        /// <param name="configurationDataSet">Used to construct the database storages from the configuration</param>
        /// <param name="recorderId">The recorder to use when evaluating the input storages</param>
        /// <param name="databaseConfig">Configuration of the Recorder database implementation</param>
        public MediaDbManager(VideoOS.Common.Integration.Configuration.ConfigurationDataSet configurationDataSet, Guid recorderId, IDatabaseConfig databaseConfig)
            : this(databaseConfig)
        {
            if (configurationDataSet == null)
                throw new ArgumentNullException(nameof(configurationDataSet));

            // Adds only the rows whose recordingserver_id equals recorderId. Each gets its device
            // links, moves from Initial to Adding and tries to open its database. A
            // DatabaseException skips just that row, and the loop goes on.
            foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.RecordingStorageRow recordingStorageRow in configurationDataSet.RecordingStorage)
            {
                try
                {
                    if (new Guid(recordingStorageRow.recordingserver_id) != recorderId)
                        continue;
                    VideoOS.Recorder.ObjectModel.RecordingStorage rs = AddRecordingStorage(new Guid(recordingStorageRow.pkid), recordingStorageRow.name, recordingStorageRow.path, recordingStorageRow.bank_id);
                    foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.RecordingStorageDeviceRow recorderStorageDeviceRow in configurationDataSet.RecordingStorageDevice)
                    {
                        if (rs.Id == new Guid(recorderStorageDeviceRow.recordingstorage_id))
                        {
                            AddDevice(new Guid(recorderStorageDeviceRow.device_id), rs.Id);
                        }
                    }
                    // Adding is the only state in which IDatabase.AddDatabase below accepts a
                    // storage.
                    rs.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Initial, VideoOS.Recorder.ObjectModel.StorageState.Adding);
                    rs.OpenDatabase(false);
                }
                catch (DatabaseException) { }
            }

            // Adds archives only when their parent recording storage was added by the loop above,
            // so archives of other recorders' storages are skipped. This loop must therefore run
            // second. Opening is attempted only if SetStorageState reports the Initial-to-Adding
            // change.
            foreach (VideoOS.Common.Integration.Configuration.ConfigurationDataSet.ArchiveStorageRow archiveStorageRow in configurationDataSet.ArchiveStorage)
            {
                try
                {
                    if (_recordingStorages.ContainsKey(new Guid(archiveStorageRow.recordingstorage_id)))
                    {
                        VideoOS.Recorder.ObjectModel.ArchiveStorage als = AddArchiveStorage(new Guid(archiveStorageRow.pkid), archiveStorageRow.name, archiveStorageRow.path, archiveStorageRow.folder, new Guid(archiveStorageRow.recordingstorage_id), archiveStorageRow.bank_id, archiveStorageRow.mounted);
                        if (als.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Initial, VideoOS.Recorder.ObjectModel.StorageState.Adding))
                        {
                            als.OpenDatabase(false);
                        }
                    }
                }
                catch (DatabaseException) { }
            }

        }

        /// <summary>
        /// Ensure default constructor data is created.
        /// </summary>
        /// <param name="databaseConfig"></param>
        private MediaDbManager(IDatabaseConfig databaseConfig)
        {
            // Shared by both public constructors. Each manager gets fresh random initial storage
            // and bank ids, and AddDatabase below lets InitialStorageId through without
            // configuration banks.
            _databaseConfig = databaseConfig;
            _mediaDbFactory = MediaDbFactory.Instance;
            this.InitialStorageId = Guid.NewGuid();
            this.InitialBankId = Guid.NewGuid();

            // Exposes this instance as IDatabase. The storages receive it, so their open and
            // remove requests come back to the explicit IDatabase methods further down.
            Database = this;
        }
        #endregion

        /// <summary>
        /// Initial storage information. They are used when the database do not have any storages configured.
        /// </summary>
        public string InitialStorageName => _databaseConfig.DefaultDatabaseName;

        /// <inheritdoc />
        public string InitialStoragePath => _databaseConfig.DefaultDatabasePath;

        /// <inheritdoc />
        public Guid InitialStorageId { get; }

        /// <inheritdoc />
        public Guid InitialBankId { get; }
        /// <summary>
        /// Passed to MediaDb in Initialize as the timeout for bank disk-usage information.
        /// </summary>
        private TimeSpan DiskUsageInformationBankTimeout => _databaseConfig.Caching.DiskUsageInformationBankTimeout;

        /// <summary>
        /// Passed to MediaDb in Initialize as the timeout for listing file-system disk usage.
        /// </summary>
        private TimeSpan ListFileSystemDiskUsageTimeout => _databaseConfig.Caching.ListFileSystemDiskUsageTimeout;

        /// <summary>
        /// Builds the in-process raw database from the server XML and the tables directory. It uses
        /// a token validator pointed at the configured authorization server address.
        /// </summary>
        private IRawDb CreateMediaDatabase()
        {
            IRawDb db = null;
            try
            {
                db = new RawDbInProcess(_mediaDbFactory, _mediaDbLogger, _databaseConfig.ServerXml, new MediaDbTokenValidator(RecorderConfig.Server.AuthorizationServerAddress, _mediaDbLogger), _databaseConfig.TablesDbDirectory);
            }
            catch (Exception)
            {
                if (db != null) db.Dispose();
                throw;
            }
            return db;
        }

        /// <inheritdoc />
        /// <summary>
        /// Initialize components.
        /// </summary>
        /// <exception cref="T:VideoOS.Database.DatabaseException">If something goes wrong initializing DB part</exception>
        public void Initialize()
        {
            // The token handler is created first because MediaDb takes it as an argument. The raw
            // database and MediaDb follow, and the event subscription comes last. This must run
            // before Start, which calls MediaDb.Start.
            MediaDbTokenHandler = new MediaDbTokenHandler(RecorderConfig, _mediaDbLogger, _environment.RecorderInfo.Secret);
            IRawDb rawDb = CreateMediaDatabase();
            MediaDb = new MediaDb(rawDb, _mediaDbFactory, RecorderConfig.FailoverServer.InstalledAsFailoverServer, RecorderConfig.Files, DiskUsageInformationBankTimeout, ListFileSystemDiskUsageTimeout, MediaDbTokenHandler, _environment.RecorderConfig);
            MediaDb.DatabaseEventReceived += MediaDb_DatabaseEventReceived;
        }

        /// <inheritdoc />
        public IMediaDb MediaDb { get; private set; }

        /// <inheritdoc />
        public IDatabase Database { get; }

        #region Recording and Archive Storage management

        #region AddRecordingStorage
        /// <summary>
        /// Add recording storage
        /// </summary>
        public VideoOS.Recorder.ObjectModel.RecordingStorage AddRecordingStorage(Guid id, string name, string path, Guid bankId)
        {
            // Two config flags choose the monitor option. AllowStart true with KeepFailing true
            // gives Always. True with false gives IfBankAdded. False with true gives
            // UntilBankAdded. False with false gives Never. IDatabase.AddDatabase later turns
            // IfBankAdded into Always and UntilBankAdded into Never once the bank is added, and
            // DoMonitorWork retries only Always and UntilBankAdded.
            StorageMonitorOption monitorOption;
            if (RecorderConfig.Database.AllowStartWithOfflineRecordingStorage)
            {
                monitorOption = RecorderConfig.Database.KeepFailingRecordingStorageOffline ?
                   StorageMonitorOption.Always :
                   StorageMonitorOption.IfBankAdded;
            }
            else
            {
                monitorOption = RecorderConfig.Database.KeepFailingRecordingStorageOffline ?
                   StorageMonitorOption.UntilBankAdded :
                   StorageMonitorOption.Never;
            }

            var rs = new VideoOS.Recorder.ObjectModel.RecordingStorage(id, name, path, bankId, monitorOption, MediaDb, this);
            try
            {
                // Handlers are attached before the storage is published. If either dictionary
                // insert throws, for example on a duplicate id or bank id, the new storage is
                // disposed and the exception rethrown.
                rs.AvailabilityChanged += Storage_AvailabilityChanged;
                rs.BankIdChanged += Storage_BankIdChanged;
                lock (_recordingStorages)
                {
                    _recordingStorages.Add(rs.Id, rs);
                    // Clears the snapshot so the next RecordingStorages read includes the new
                    // storage.
                    _recordingStoragesReadOnly = null;
                }
                lock (_bankIdToStorage)
                {
                    _bankIdToStorage.Add(rs.BankId, rs);
                }

                return rs;
            }
            catch (Exception)
            {
                rs.Dispose();
                throw;
            }
        }
        #endregion

        #region RemoveRecordingStorage
        /// <summary>
        /// Remove the specified recording storage
        /// </summary>
        public void RemoveRecordingStorage(Guid id)
        {
            // Device links are dropped first and unconditionally, so FindStorageIdForDevice
            // returns Guid.Empty for those devices even when no storage with this id exists.
            lock (_recordingStorageDevice)
            {
                IEnumerable<RecordingStorageDeviceLink> links = _recordingStorageDevice.QueryByRecordingStorageId(id);
                foreach (RecordingStorageDeviceLink rsd in links)
                {
                    _recordingStorageDevice.Remove(rsd);
                }
            }

            if (TryGetRecordingStorage(id, out VideoOS.Recorder.ObjectModel.RecordingStorage rs))
            {
                // The bank mapping is removed before the storage itself. The storage is disposed
                // while the dictionary lock is held, after the snapshot is cleared.
                lock (_bankIdToStorage)
                {
                    _bankIdToStorage.Remove(rs.BankId);
                }
                lock (_recordingStorages)
                {
                    _recordingStorages.Remove(rs.Id);
                    _recordingStoragesReadOnly = null;
                    rs.Dispose();
                }

                // Queues a recomputed overall summary, because removing an offline storage can
                // make all remaining storages available.
                SendUpdateOnOverallAvailability();
            }
        }
        #endregion

        #region TryGetRecordingStorage
        /// <summary>
        /// Try to get instance of the recording storage - thread safe
        /// </summary>
        public bool TryGetRecordingStorage(Guid id, out VideoOS.Recorder.ObjectModel.RecordingStorage recordingStorage)
        {
            lock (_recordingStorages)
            {
                // Returns false with a null storage when the id is unknown. Locking keeps lookups
                // consistent with concurrent adds and removes.
                return _recordingStorages.TryGetValue(id, out recordingStorage);
            }
        }
        #endregion

        #region AddArchiveStorage
        /// <summary>
        /// Add an archive storage to the recording storage.
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="name">Name of the device</param>
        /// <param name="path">File system path for the archive device</param> 
        /// <param name="folder">Folder to the parent recording storage</param>
        /// <param name="recordingStorageId">Recording storage identifier</param> 
        /// <param name="bankId">Identifier for this archive</param> 
        /// <param name="mounted">Is this archive storage mounted</param>
        /// <returns></returns>
        public VideoOS.Recorder.ObjectModel.ArchiveStorage AddArchiveStorage(Guid id, string name, string path, string folder, Guid recordingStorageId, Guid bankId, bool mounted)
        {
            // An archive cannot be added before its parent recording storage. Without the parent,
            // an ArgumentException is thrown and nothing is created.
            if (!TryGetRecordingStorage(recordingStorageId, out VideoOS.Recorder.ObjectModel.RecordingStorage rs))
            {
                throw new ArgumentException("Archive storage can't be created without a recording storage as parent.", nameof(id));
            }

            // Mounted archives start in Adding and unmounted ones in ArchiveUnmounted. Archives
            // are always monitored (Always), whatever the recording-storage config flags say.
            var als = new VideoOS.Recorder.ObjectModel.ArchiveStorage(id, name, path, bankId, folder, mounted ? VideoOS.Recorder.ObjectModel.StorageState.Adding : VideoOS.Recorder.ObjectModel.StorageState.ArchiveUnmounted, StorageMonitorOption.Always, rs, MediaDb, Database);
            try
            {
                als.AvailabilityChanged += Storage_AvailabilityChanged;
                als.BankIdChanged += Storage_BankIdChanged;
                lock (_archiveStorages)
                {
                    _archiveStorages.Add(als.Id, als);
                    _archiveStoragesReadOnly = null;
                }
                lock (_bankIdToStorage)
                {
                    _bankIdToStorage.Add(als.BankId, als);
                }

                return als;
            }
            catch (Exception)
            {
                als.Dispose();
                throw;
            }
        }
        #endregion

        #region RemoveArchiveStorage
        /// <summary>
        /// Remove the specified archive storage
        /// </summary>
        public void RemoveArchiveStorage(Guid id)
        {
            // Mirrors RemoveRecordingStorage without device links. An unknown id does nothing and
            // raises no overall-availability update.
            if (TryGetArchiveStorage(id, out VideoOS.Recorder.ObjectModel.ArchiveStorage storage))
            {
                lock (_bankIdToStorage)
                {
                    _bankIdToStorage.Remove(storage.BankId);
                }
                lock (_archiveStorages)
                {
                    _archiveStorages.Remove(storage.Id);
                    _archiveStoragesReadOnly = null;
                    storage.Dispose();
                }

                SendUpdateOnOverallAvailability();
            }
        }
        #endregion

        #region TryGetArchiveStorage
        /// <summary>
        /// Try to get instance of the archive storage
        /// </summary>
        public bool TryGetArchiveStorage(Guid archiveStorageId, out VideoOS.Recorder.ObjectModel.ArchiveStorage archiveStorage)
        {
            // Returns false with a null archive when the id is unknown.
            lock (_archiveStorages)
            {
                return _archiveStorages.TryGetValue(archiveStorageId, out archiveStorage);
            }
        }
        #endregion

        #endregion

        #region AddDevice/RemoveDevice
        /// <inheritdoc />
        public void AddDevice(Guid deviceId, Guid recordingStorage)
        {
            // Adds a link without checking for an existing one. MoveDevice removes the old link
            // first.
            lock (_recordingStorageDevice)
            {
                _recordingStorageDevice.Add(new RecordingStorageDeviceLink(deviceId, recordingStorage));
            }
        }

        /// <inheritdoc />
        public void RemoveDevice(Guid deviceId)
        {
            lock (_recordingStorageDevice)
            {
                // A device with no link is ignored.
                RecordingStorageDeviceLink row = _recordingStorageDevice.QueryByDeviceId(deviceId);
                if (row != null) _recordingStorageDevice.Remove(row);
            }
        }

        public void MoveDevice(Guid deviceId, Guid recordingStorageId)
        {
            // Monitor locks are re-entrant, so the nested locks in RemoveDevice and AddDevice
            // succeed. Holding the outer lock makes the remove-then-add look like a single step to
            // other lock holders.
            lock (_recordingStorageDevice)
            {
                RemoveDevice(deviceId);
                AddDevice(deviceId, recordingStorageId);
            }
        }
        #endregion

        #region SigningCertificate

        /// <inheritdoc />
        public void ApplySigningCertificate(string certificate)
        {
            // Null is rejected. An empty or whitespace certificate is ignored and nothing is
            // applied.
            if (certificate == null) throw new ArgumentNullException(nameof(certificate));
            if (string.IsNullOrWhiteSpace(certificate)) return;

            MediaDb.ApplyCertificate(certificate);
        }

        #endregion

        #region FindStorageIdForDevice/AreAllStoragesOnline/AreAllStoragesAndArchivesOnline/IsArchiveOnline/IsStorageOnline/IsStorageOnlineForDevice

        /// <inheritdoc />
        public Guid FindStorageIdForDevice(Guid deviceId)
        {
            lock (_recordingStorageDevice)
            {
                // With no link the method returns Guid.Empty. IsStorageOnline then finds no
                // storage for that id and reports false.
                RecordingStorageDeviceLink link = _recordingStorageDevice.QueryByDeviceId(deviceId);
                if (link != null)
                {
                    return link.RecordingStorageId;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Whether the media database is rebuilding (repairing) a storage
        /// </summary>
        public bool IsAnyStorageRebuilding()
        {
            // Reports false while no media database exists yet, that is before Initialize or an
            // injected one.
            return MediaDb != null && MediaDb.RepairInProgress();
        }

        /// <summary>
        /// Is all the recording storage online - thread safe
        /// </summary>
        public bool AreAllStoragesOnline()
        {
            lock (_recordingStorages)
            {
                // All returns true on an empty collection, so a recorder with no recording
                // storages counts as all online.
                return _recordingStorages.Values.All(rs => rs.IsAvailable);
            }
        }

        /// <summary>
        /// Is all the recording storage and archive storages online - thread safe
        /// </summary>
        public bool AreAllStoragesAndArchivesOnline()
        {
            // Archives are checked only when every recording storage is online. Each collection is
            // locked separately, so the combined answer is not one atomic snapshot.
            bool rss = AreAllStoragesOnline();
            bool ass;
            if (rss)
            {
                lock (_archiveStorages)
                {
                    // An unmounted archive counts here through its own IsAvailable value, unlike
                    // the overall summary, which ignores unmounted archives.
                    ass = _archiveStorages.Values.All(rs => rs.IsAvailable);
                }
            }
            else return false;
            return ass;
        }

        /// <summary>
        /// Is the <paramref name="deviceId"/>'s storage online - thread safe
        /// </summary>
        public bool IsStorageOnlineForDevice(Guid deviceId)
        {
            // Looks up the device's storage link, then that storage's availability. Devices
            // without a link resolve to Guid.Empty and give false.
            return IsStorageOnline(FindStorageIdForDevice(deviceId));
        }

        /// <summary>
        /// Is the <paramref name="storageId"/>'s storage online - thread safe
        /// </summary>
        public bool IsStorageOnline(Guid storageId)
        {
            return TryGetRecordingStorage(storageId, out VideoOS.Recorder.ObjectModel.RecordingStorage rs) && rs.IsAvailable;
        }

        /// <summary>
        /// Is the <paramref name="archiveId"/>'s archive online - thread safe
        /// </summary>
        public bool IsArchiveOnline(Guid archiveId)
        {
            return TryGetArchiveStorage(archiveId, out VideoOS.Recorder.ObjectModel.ArchiveStorage storage) && storage.IsAvailable;
        }

        #endregion

        #region Performance Counters

        /// <summary>
        /// The flag check skips overlapping ticks without blocking. The lock still serialises a
        /// tick that passes the check just before the flag is set, so counter updates never run in
        /// parallel.
        /// </summary>
        private void IncrementPerformanceCountersTimerCallback(object state)
        {
            if (_isCollectingPerfData) return;
            lock (_collectingPerfDataSync)
            {
                _isCollectingPerfData = true;
                try
                {
                    UpdateDiskUsagePerformanceCounters();
                    UpdateStorageDiskUsagePerformanceCounters();
                }
                finally
                {
                    _isCollectingPerfData = false;
                }
            }
        }

        /// <summary>
        /// Brings the counters in line with the database's current file-system list. Paths already
        /// known get updated values. New paths get three counters named "[path recorderId]".
        /// Counters for paths no longer listed are removed and disposed. A stopped database, or any
        /// database error while listing, skips the whole pass and leaves the counters as they were.
        /// </summary>
        private void UpdateDiskUsagePerformanceCounters()
        {
            if (MediaDb.Stopped)
                return;

            // Update all the MediaDBDiskPerformance counters
            DatabaseFileSystemDiskUsage[] fileSystemUsages;
            try
            {
                fileSystemUsages = MediaDb.ListFileSystemDiskUsage(true);
            }
            catch (DatabaseStoppedException)
            {
                return;
            }
            catch (DatabaseException)
            {
                return;
            }

            foreach (var f in fileSystemUsages)
            {
                PerformanceCounterHelper[] performanceCounterHelpers = null;
                if (_mediaDbDiskPerformance.TryGetValue(f.Path, out performanceCounterHelpers))
                {
                    UpdateCounters(performanceCounterHelpers, f);
                }
                else
                {
                    string instanceName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0} {1}]", f.Path, Recorder.Instance.RecorderId);
                    // A path too long for a counter instance name is logged and skipped. It is not
                    // stored, so the same error is logged again on every tick.
                    if (!PerformanceCounterHelper.ValidateInstanceName(instanceName))
                    {
                        _mediaDbLogger.LogError("Unable to create instance name for RecorderDatabaseDiskPerformance performance counters. Path = '{0}' is too long for an instance name.", f.Path);
                        continue;
                    }

                    _mediaDbDiskPerformance.Add(f.Path, new[]
                    {
                        RecorderDatabaseDiskPerformance.CreateMediaDataBytesCounter(instanceName),
                        RecorderDatabaseDiskPerformance.CreateOtherDataBytesCounter(instanceName),
                        RecorderDatabaseDiskPerformance.CreateFreeBytesCounter(instanceName)
                    });
                    UpdateCounters(_mediaDbDiskPerformance[f.Path], f);
                }
            }

            // Except finds counter paths missing from the current list. ToList fixes that result
            // before the loop removes entries from the dictionary it was computed from.
            IEnumerable<string> paths = fileSystemUsages.Select(f => f.Path);
            List<string> pathsNotInDatabase = _mediaDbDiskPerformance.Keys.Except(paths).ToList();
            foreach (string path in pathsNotInDatabase)
            {
                foreach (PerformanceCounterHelper performanceCounterHelper in _mediaDbDiskPerformance[path])
                {
                    performanceCounterHelper.RemoveInstanceAndDispose();
                }

                _mediaDbDiskPerformance.Remove(path);
            }
        }


        private static void UpdateCounters(PerformanceCounterHelper[] performanceCounterHelpers, DatabaseFileSystemDiskUsage filesystemDiskUsage)
        {
            // Other data is drive usage minus media usage, and free is total minus drive usage.
            // For example, total 1000, used 600 and media 400 give media 400, other 200 and free
            // 400.
            performanceCounterHelpers[MediaDataBytesIndex].RawValue = (long)filesystemDiskUsage.UsedMediaSpace;
            performanceCounterHelpers[OtherDataBytesIndex].RawValue = (long)(filesystemDiskUsage.UsedDriveSpace - filesystemDiskUsage.UsedMediaSpace);
            performanceCounterHelpers[FreeBytesIndex].RawValue = (long)(filesystemDiskUsage.TotalDriveSpace - filesystemDiskUsage.UsedDriveSpace);
        }

        private void UpdateStorageDiskUsagePerformanceCounters()
        {
            // Iterates the snapshot lists, so storages may be added or removed while the counters
            // update.
            foreach (VideoOS.Recorder.ObjectModel.RecordingStorage rs in RecordingStorages)
            {
                rs.UpdateDiskUsagePerformanceCounter();
            }
            foreach (VideoOS.Recorder.ObjectModel.ArchiveStorage als in ArchiveStorages)
            {
                als.UpdateDiskUsagePerformanceCounter();
            }
        }
        #endregion

        #region Bank monitoring
        // Find and update bank status
        private void CheckBanksAvailability()
        {
            // Asks the database for every bank's status. A MediaDbException skips this pass.
            // Offline banks that belong to a storage are moved from Added to Unavailable so that
            // DoMonitorWork can retry them. Online banks and unknown bank ids are left untouched.
            BankAvailabilityInfo[] banksAvailability;
            try
            {
                banksAvailability = MediaDb.ListBankStatus();
            }
            catch (MediaDbException)
            {
                return;
            }

            foreach (BankAvailabilityInfo info in banksAvailability)
            {
                if (TryGetStorageFromBankId(info.BankId, out VideoOS.Recorder.ObjectModel.DatabaseStorageBase storage))
                {
                    if (!info.IsOnline)
                        storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Added, VideoOS.Recorder.ObjectModel.StorageState.Unavailable);
                }
            }
        }
        /// <summary>
        /// Try to get storage from bank id (recording or archive) - thread safe
        /// </summary>
        public bool TryGetStorageFromBankId(Guid bankId, out VideoOS.Recorder.ObjectModel.DatabaseStorageBase storage)
        {
            lock (_bankIdToStorage)
            {
                return _bankIdToStorage.TryGetValue(bankId, out storage);
            }
        }

        #endregion

        #region Start/stop
        /// <summary>
        /// Runs at the start of each drain task. It claims the draining role only if no drain is
        /// active and something is queued. Otherwise the task exits at once and leaves the items to
        /// the active drainer.
        /// </summary>
        bool CheckAndRegisterEventTask()
        {
            lock (_availabilityEventQueue)
            {
                if (_eventTaskIsActive || _availabilityEventQueue.Count == 0)
                    return false;
                _eventTaskIsActive = true;
                return true;
            }
        }

        /// <summary>
        /// Runs after each delivered item. Draining continues while items remain. Otherwise the
        /// flag is cleared under the same lock used for enqueuing, so anything queued afterwards is
        /// picked up by the task started for it.
        /// </summary>
        bool CheckOrUnregisterEventTask()
        {
            lock (_availabilityEventQueue)
            {
                if (_availabilityEventQueue.Count > 0)
                    return true;
                _eventTaskIsActive = false;
                return false;
            }
        }

        /// <summary>
        /// Passing null arguments queues only a recomputed overall summary.
        /// StorageAvailabilityChanged is not raised for such entries.
        /// </summary>
        void SendUpdateOnOverallAvailability()
        {
            Storage_AvailabilityChanged(this, null);
        }

        /// <summary>
        /// The summary is computed at enqueue time under the queue lock, so queued summaries follow
        /// the order in which changes were reported. For example, one available recording storage,
        /// one mounted available archive and one unmounted archive give (true, true, false).
        /// </summary>
        void Storage_AvailabilityChanged(object sender, VideoOS.Recorder.ObjectModel.AvailabilityChangeEventArgs availabilityChangeEventArgs)
        {
            lock (_availabilityEventQueue)
            {
                // The sender is cast to a storage only when per-storage arguments exist, because
                // overall-only updates pass this manager as the sender.
                if (availabilityChangeEventArgs != null)
                    _mediaDbLogger.LogInformation("Storage availability changed. Id: {0}; Available: {1}", ((VideoOS.Recorder.ObjectModel.DatabaseStorageBase)sender).Id, availabilityChangeEventArgs.IsAvailable);
                bool allRecordingStoragesAvailable;
                lock (_recordingStorages)
                {
                    allRecordingStoragesAvailable = _recordingStorages.Values.All(r => r.IsAvailable);
                }
                bool allMountedArchiveStoragesAvailable;
                bool allArchiveStoragesMounted;
                lock (_archiveStorages)
                {
                    // Unmounted archives are left out of the availability check and reported
                    // separately through allArchiveStoragesMounted.
                    allMountedArchiveStoragesAvailable = _archiveStorages.Values.Where(r => r.IsMounted).All(r => r.IsAvailable);
                    allArchiveStoragesMounted = _archiveStorages.Values.All(r => r.IsMounted);
                }
                _availabilityEventQueue.Enqueue(new AvailabilityEventInvokationInfo(sender,
                    new VideoOS.Recorder.ObjectModel.OverallAvailabilityChangeEventArgs(allRecordingStoragesAvailable, allMountedArchiveStoragesAvailable, allArchiveStoragesMounted), 
                    availabilityChangeEventArgs));
            }


            // A task is started for every change, but CheckAndRegisterEventTask lets only one
            // drain at a time. Handlers therefore run on a pool thread, not the caller's, one item
            // after another in queue order.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                bool eventTaskIsActive = CheckAndRegisterEventTask();
                while (eventTaskIsActive)
                {
                    try
                    {
                        AvailabilityEventInvokationInfo vals = null;
                        lock (_availabilityEventQueue)
                        {
                            // The queue cannot be empty here. The draining role is granted or kept
                            // only after seeing a non-empty queue under this lock, and only the
                            // drainer dequeues.
                            vals = _availabilityEventQueue.Dequeue();
                        }

                        // The overall event is raised first, then the per-storage event with the
                        // original storage as sender.
                        OverallStorageAvailabilityChanged?.Invoke(this, vals.OverallAvailabilityChangeEventArgs);
                        if (vals.AvailabilityChangeEventArgs != null)
                            StorageAvailabilityChanged?.Invoke(vals.Sender, vals.AvailabilityChangeEventArgs);
                    }
                    catch (Exception ex)
                    {
                        // A throwing handler is logged, and draining continues with the next item.
                        _mediaDbLogger?.LogError("Storage availability event handler failed. Exception: {0}", ex);
                    }
                    finally
                    {
                        eventTaskIsActive = CheckOrUnregisterEventTask();
                    }
                }
            });
        }

        public event EventHandler<VideoOS.Recorder.ObjectModel.AvailabilityChangeEventArgs> StorageAvailabilityChanged;

        public event EventHandler<VideoOS.Recorder.ObjectModel.OverallAvailabilityChangeEventArgs> OverallStorageAvailabilityChanged;

        /// <summary>
        /// Re-keys the bank map when a storage's bank id changes. If the old id is not mapped,
        /// nothing is added.
        /// </summary>
        void Storage_BankIdChanged(object sender, VideoOS.Recorder.ObjectModel.BankIdChangedEventArgs e)
        {
            lock (_bankIdToStorage)
            {
                if (_bankIdToStorage.TryGetValue(e.BankIdOld, out VideoOS.Recorder.ObjectModel.DatabaseStorageBase as2))
                {
                    _bankIdToStorage.Remove(e.BankIdOld);
                    _bankIdToStorage.Add(e.BankIdNew, as2);
                }
            }
        }

        /// <summary>
        /// Start the MediaDbManager. The monitoring starts now.
        /// </summary>
        public void Start()
        {

            // Needs MediaDb, created by Initialize or injected. The event channel starts with the
            // configured queue size and timeout. Then the counter timer is given the same due time
            // and period, and the monitor thread starts last.
            MediaDb.Start(_databaseConfig.EventChannelQueueSize, _databaseConfig.EventChannelTimeoutMs);
            _started = true;

            _performanceCounterTimer?.Change(
                TimeSpan.FromSeconds(RecorderConfig.PerformanceCounter.MediaDBDiskUsageIncrementIntervalInSeconds),
                TimeSpan.FromSeconds(RecorderConfig.PerformanceCounter.MediaDBDiskUsageIncrementIntervalInSeconds));
            StartMonitorThread();
        }

        /// <summary>
        /// Stop the MediaDbManager. The monitoring stops now.
        /// </summary>
        public void Stop()
        {
            // The monitor thread is stopped and joined first, so no retry opens a database while
            // it is stopping. The timers are stopped next. The database is stopped only if Start
            // ran.
            StopMonitorThread();
            if (MediaDb != null)
            {
                StopAndDisposeTimers();

                if (_started)
                {
                    MediaDb.Stop();
                    _started = false;
                }
            }
        }

        /// <summary>
        /// Halts the timer, then disposes it with a wait handle and blocks until any running
        /// callback has finished, so no counter update runs after this returns. The handle is
        /// disposed in finally. Once the field is null, later calls do nothing.
        /// </summary>
        private void StopAndDisposeTimers()
        {
            _performanceCounterTimer?.Change(Timeout.Infinite, Timeout.Infinite);

            List<WaitHandle> waitHandles = new List<WaitHandle>();
            try
            {
                if (_performanceCounterTimer != null)
                {
                    WaitHandle waitHandle = new AutoResetEvent(false);
                    waitHandles.Add(waitHandle);
                    _performanceCounterTimer.Dispose(waitHandle);
                }

                if (waitHandles.Count > 0)
                {
                    WaitHandle.WaitAll(waitHandles.ToArray());
                }
                _performanceCounterTimer = null;
            }
            finally
            {
                foreach (WaitHandle waitHandle in waitHandles)
                {
                    waitHandle.Dispose();
                }
            }
        }

        /// <summary>
        /// Find storages that should be waited for
        /// </summary>
        internal IEnumerable<OfflineStorageInfo> FindRecordingStoragesToWaitFor()
        {
            // Reports recording storages still in Adding, and Unavailable ones when starting with
            // offline storage is not allowed. OpenAttempted is true for the Unavailable entries.
            // The list is built from a snapshot.
            List<OfflineStorageInfo> info = new List<OfflineStorageInfo>();
            foreach (VideoOS.Recorder.ObjectModel.RecordingStorage rs in RecordingStorages)
            {
                VideoOS.Recorder.ObjectModel.StorageState state = rs.StorageState;
                if (state == VideoOS.Recorder.ObjectModel.StorageState.Adding ||
                    (state == VideoOS.Recorder.ObjectModel.StorageState.Unavailable && !RecorderConfig.Database.AllowStartWithOfflineRecordingStorage))
                {
                    info.Add(new OfflineStorageInfo() { Id = rs.Id, OpenAttempted = (state == VideoOS.Recorder.ObjectModel.StorageState.Unavailable), Path = rs.Path, Name = rs.Name });
                }
            }
            return info;
        }
        #endregion

        #region Add/remove databases
        /// <summary>
        /// Add database - from a true, actually opening up the database
        /// </summary>
        void IDatabase.AddDatabase(VideoOS.Recorder.ObjectModel.DatabaseStorageBase storage)
        {
            // Called back by a storage that must be in Adding. On success it becomes Added. A
            // recording storage is first checked for live and orphan tables, and its monitor
            // option is switched as set in AddRecordingStorage. An AddDatabaseException sets Never
            // and Unavailable, so the monitor stops retrying. Other database failures set
            // Unavailable, and only IfBankAdded becomes Never. Every failure is rethrown.
            if (storage == null)
            {
                throw new ArgumentNullException(nameof(storage));
            }
            if (storage.StorageState != VideoOS.Recorder.ObjectModel.StorageState.Adding)
            {
                throw new InvalidOperationException();
            }

            try
            {
                AddDatabase(storage.StorageType, storage.Id, storage.BankId, storage.Path, storage.InstanceFolderName);
                if (storage.StorageType == VideoOS.Recorder.ObjectModel.StorageType.RecordingStorage)
                {
                    // Runs before the state becomes Added, and only for recording storages.
                    CheckForLiveAndOrphanTables((VideoOS.Recorder.ObjectModel.RecordingStorage)storage);
                }
                storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Adding, VideoOS.Recorder.ObjectModel.StorageState.Added);
                if (storage.MonitorOption == StorageMonitorOption.IfBankAdded)
                {
                    storage.MonitorOption = StorageMonitorOption.Always;
                }
                else if (storage.MonitorOption == StorageMonitorOption.UntilBankAdded)
                {
                    storage.MonitorOption = StorageMonitorOption.Never;
                }
            }
            catch (AddDatabaseException)
            {
                // The missing-configuration failure from AddDatabase below ends monitoring
                // entirely, whatever the storage's option was.
                storage.MonitorOption = StorageMonitorOption.Never;
                storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Adding, VideoOS.Recorder.ObjectModel.StorageState.Unavailable);
                throw;
            }
            catch (VideoOS.Database.DatabaseException)
            {
                if (storage.MonitorOption == StorageMonitorOption.IfBankAdded)
                {
                    storage.MonitorOption = StorageMonitorOption.Never;
                }
                storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Adding, VideoOS.Recorder.ObjectModel.StorageState.Unavailable);
                throw;
            }
        }

        /// <summary>
        /// Recording storages look up configuration banks by storage id, archives by archive id. A
        /// missing configuration is an error unless the storage is InitialStorageId or the recorder
        /// is installed as a failover server. In those cases null banks are passed on.
        /// </summary>
        private void AddDatabase(VideoOS.Recorder.ObjectModel.StorageType storageType, Guid storageId, Guid bankId, string storagePath, string folderName)
        {
            StorageConfigurationBanks configurationBanks = null;
            if (storageType == VideoOS.Recorder.ObjectModel.StorageType.RecordingStorage)
            {
                configurationBanks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(storageId);
            }
            else if (storageType == VideoOS.Recorder.ObjectModel.StorageType.ArchiveStorage)
            {
                configurationBanks = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanksByArchive(storageId);
            }
            if (configurationBanks == null && storageId != InitialStorageId && !RecorderConfig.FailoverServer.InstalledAsFailoverServer)
            {
                throw new AddDatabaseException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Configuration for storage id '{0}' does not exist", storageId));
            }

            MediaDb.AddDatabase(configurationBanks, storageId, bankId, storagePath, folderName);
        }

        /// <summary>
        /// Remove database
        /// </summary>
        void IDatabase.RemoveDatabase(VideoOS.Recorder.ObjectModel.DatabaseStorageBase storage)
        {
            // Accepts only Removing, meaning a recording storage, or ArchiveUnmounting, meaning an
            // archive. That state decides the flag passed to the database. The database is removed
            // only if the previous state was Added. The finally block still moves the storage to
            // Removed or ArchiveUnmounted when removal throws, and the exception then propagates.
            if (storage == null)
            {
                throw new ArgumentNullException(nameof(storage));
            }
            if (storage.StorageState != VideoOS.Recorder.ObjectModel.StorageState.Removing && storage.StorageState != VideoOS.Recorder.ObjectModel.StorageState.ArchiveUnmounting)
            {
                throw new InvalidOperationException();
            }

            bool isRecordingStorage = storage.StorageState == VideoOS.Recorder.ObjectModel.StorageState.Removing;

            try
            {
                if (storage.PreviousStorageState == VideoOS.Recorder.ObjectModel.StorageState.Added)
                {
                    MediaDb.RemoveDatabase(storage.BankId, storage.Path, storage.InstanceFolderName, isRecordingStorage);
                }
            }
            finally
            {
                if (isRecordingStorage)
                {
                    storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Removing, VideoOS.Recorder.ObjectModel.StorageState.Removed);
                }
                else
                {
                    storage.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.ArchiveUnmounting, VideoOS.Recorder.ObjectModel.StorageState.ArchiveUnmounted);
                }
            }
        }

        /// <summary>
        /// Check recording storage for orphan/live tables
        /// </summary>
        public void CheckForLiveAndOrphanTables(VideoOS.Recorder.ObjectModel.RecordingStorage storage)
        {
            // Reconciles the tables found on disk with those the live-table registry expects in
            // this storage. For example, registry {A,B} and disk {B,C} share B, which needs no
            // work. A is missing and is recreated or unregistered. C is registered. The extra
            // tables reported for checking go to the storage's background orphan check. The
            // channel is always closed. A stopped database is ignored, and other database errors
            // are logged.
            try
            {
                // Register the live tables found in the storage
                RawDbChannel rawDbChannel = MediaDb.CreateChannel();
                try
                {
                    if (MediaDb.Stopped)
                        return;
                    string storagePath = MediaDb.BuildStoragePath(storage.Path, storage.Id);
                    MediaDb.ListAndRegisterLiveTables(storagePath, rawDbChannel, out var tablesInStorage, out var tablesToCheck);

                    // check config that tables actually exist (say after a reinstall or backup failure or (add/remove) device failure)
                    // it is possible to just update the configs.
                    List<Guid> tablesCheckedForConfig = new List<Guid>(MediaDb.LiveTableStorageInfo.FindLiveTablesInStorage(storage.Id));
                    List<Guid> tablesFoundOnDisk = new List<Guid>(tablesInStorage);
                    // Tables present in both lists need no work, so each is removed from both
                    // lists before the remaining differences are handled.
                    List<Guid> tablesAlreadyChecked = tablesFoundOnDisk.Intersect(tablesCheckedForConfig).ToList();
                    foreach (Guid tableAlreadyChecked in tablesAlreadyChecked)
                    {
                        tablesCheckedForConfig.Remove(tableAlreadyChecked);
                        tablesFoundOnDisk.Remove(tableAlreadyChecked);
                    }
                    if (tablesCheckedForConfig.Any())
                    {
                        RecordingStorageConfigurationInfo config = null;
                        foreach (Guid tableId in tablesCheckedForConfig)
                        {
                            if (MediaDb.Stopped)
                                return;
                            _mediaDbLogger.LogWarning("Table {0} expected in storage {1}, checking if it should be created", tableId, storage.Id);
                            DeviceStorageConfigurationInfo tableConfiguration = ConfigurationLookupProvider.QueryDatabaseConfigurationByTrackId(tableId);
                            // With full device configuration, the table is recreated only when
                            // that configuration places it in this storage. A track configured for
                            // another storage is left as it is.
                            if (tableConfiguration != null)
                            {
                                if (tableConfiguration.RecordingStorageConfigurationInfo.Id == storage.Id)
                                {
                                    // Selects the configured track for this table to get its group
                                    // name and whether it is an edge track.
                                    Track track = tableConfiguration.Tracks.Single(t => t.Id == tableId);
                                    // There is no table
                                    try
                                    {
                                        MediaDb.CreateAndConfigureTableFull(tableId.ToString(), track.TableGroupName, track.Kind == TrackType.Edge, tableConfiguration, rawDbChannel);
                                    }
                                    catch (DatabaseException ex)
                                    {
                                        _mediaDbLogger.LogError("Failed to CreateAndConfigureTableFull registered in storage {0}: tableName {1}, ex = {2}", storage.Id, tableId.ToString(), ex.ToString());
                                    }
                                }
                            }
                            else
                            {
                                // Without full configuration, known device track info leads to a
                                // light table created with this storage's configuration, which is
                                // looked up once and reused. With no device info at all, the stale
                                // registration is removed.
                                DeviceTrackInfoConfigurationInfo deviceInfo = ConfigurationLookupProvider.FindDeviceTrackInfo(tableId);
                                if (deviceInfo != null)
                                {
                                    if (config == null)
                                    {
                                        config = ConfigurationLookupProvider.QueryRecordingStorageConfigurationInfo(storage.Id);
                                    }

                                    try
                                    {
                                        // The Track is built only to derive the table name and
                                        // group name from the track id and track definition id.
                                        Track track = new Track(deviceInfo.TrackId, deviceInfo.TrackDefinitionId, false, false, false,
                                            DateTime.MinValue);
                                        MediaDb.CreateAndConfigureTableLight(track.TableName, deviceInfo.Name, track.TableGroupName, deviceInfo.DeviceType, config, rawDbChannel);
                                    }
                                    catch (DatabaseException ex)
                                    {
                                        _mediaDbLogger.LogError("Failed to CreateAndConfigureTableLight registered in storage {0}: tableName {1}, ex = {2}", storage.Id, deviceInfo.TrackId.ToString(), ex.ToString());
                                    }
                                }
                                else
                                {
                                    MediaDb.LiveTableStorageInfo.RemoveLiveTableRegistration(tableId);
                                }
                            }
                        }

                    }
                    if (tablesFoundOnDisk.Any())
                    {
                        MediaDb.LiveTableStorageInfo.RegisterLiveTablesInStorage(tablesFoundOnDisk, storage.Id);
                    }

                    if (tablesToCheck.Any())
                    {
                        // The storage's own task runs CheckForOrphanTables with tablesToCheck.
                        // According to its name, the call does nothing if that check is already
                        // running.
                        storage.RunOrphanTableCheckUsingStorageTaskIfNotRunning(tempTables => CheckForOrphanTables(tempTables), tablesToCheck);
                    }
                }
                finally
                {
                    rawDbChannel.Close();
                }
            }
            catch (DatabaseStoppedException)
            {
                // nothing to do
            }
            catch (DatabaseException ex)
            {
                _mediaDbLogger.LogWarning("Failed to CheckForLiveAndOrphanTables. Exception: {0}", ex);
            }
        }

        /// <summary>
        /// Check for tables registered as --live-- that should not be --live-- but actually be tables in another table.
        /// </summary>
        /// <param name="tempLiveTablesObj"></param>
        public void CheckForOrphanTables(object tempLiveTablesObj)
        {
            // Polls every 100 ms until no repair is in progress or the database stops. It then
            // checks each table, returning as soon as the database stops. Per-table failures are
            // logged and skipped. The argument must be an IEnumerable of strings.
            IEnumerable<string> tempLiveTables = (IEnumerable<string>)tempLiveTablesObj;
            while (!MediaDb.Stopped && MediaDb.RepairInProgress())
            {
                Thread.Sleep(100);
            }

            foreach (string tableName in tempLiveTables)
            {
                if (MediaDb.Stopped)
                    return;
                try
                {
                    MediaDb.CheckAndEnsureTableIsPartOfAnotherTable(tableName);
                }
                catch (DatabaseStoppedException)
                {
                    // stopping
                }
                catch (DatabaseException ex)
                {
                    _mediaDbLogger.LogWarning("Failed to CheckOrphanTables. Exception: {0}", ex);
                }
            }
        }
        #endregion

        #region Monitoring
        /// <summary>
        /// A background thread, so it does not keep the process alive on its own.
        /// </summary>
        private void StartMonitorThread()
        {
            _monitorThread = new Thread(MonitorThreadFunction);
            _monitorThread.IsBackground = true;
            _monitorThread.Name = "StorageMonitorThread";
            _monitorThread.Start();
        }

        /// <summary>
        /// Each pass waits up to _threadSleep or until signalled, then refreshes bank status and
        /// retries unavailable storages. _isClosing is checked after the wait and between the
        /// steps, so a stop request does not wait for a full pass.
        /// </summary>
        private void MonitorThreadFunction()
        {
            do
            {
                _monitorEvent.WaitOne(_threadSleep);
                if (_isClosing)
                    break;

                CheckBanksAvailability();

                if (_isClosing)
                    break;

                DoMonitorWork();
            }
            while (!_isClosing);
        }

        private void StopMonitorThread()
        {
            // The flag is set before signalling, so the woken thread sees it and leaves. Join
            // blocks until the thread exits and is skipped if Start never ran.
            _isClosing = true;
            WakeupMonitorThread();
            _monitorThread?.Join();
        }

        /// <summary>
        /// Wakeup the monitoring thread if it is sleeping for the next check of offline storages
        /// </summary>
        public void WakeupMonitorThread()
        {
            _monitorEvent.Set();
        }

        internal void DoMonitorWork()
        {
            // Picks Unavailable recording and archive storages whose option is Always or
            // UntilBankAdded. Storages with Never or IfBankAdded are not retried.
            List<VideoOS.Recorder.ObjectModel.DatabaseStorageBase> storageToMonitor = new List<VideoOS.Recorder.ObjectModel.DatabaseStorageBase>();
            storageToMonitor.AddRange(RecordingStorages.Where(s => s.StorageState == VideoOS.Recorder.ObjectModel.StorageState.Unavailable && (s.MonitorOption == StorageMonitorOption.Always || s.MonitorOption == StorageMonitorOption.UntilBankAdded)));
            storageToMonitor.AddRange(ArchiveStorages.Where(s => s.StorageState == VideoOS.Recorder.ObjectModel.StorageState.Unavailable && (s.MonitorOption == StorageMonitorOption.Always || s.MonitorOption == StorageMonitorOption.UntilBankAdded)));

            foreach (VideoOS.Recorder.ObjectModel.DatabaseStorageBase storageBase in storageToMonitor)
            {
                try
                {
                    // The Unavailable-to-Adding change succeeds only if the state has not changed
                    // since the selection, and only then is an open attempted. Open failures are
                    // swallowed here. IDatabase.AddDatabase has already set the resulting state.
                    if (storageBase.SetStorageState(VideoOS.Recorder.ObjectModel.StorageState.Unavailable, VideoOS.Recorder.ObjectModel.StorageState.Adding))
                    {
                        storageBase.OpenDatabase(false);
                    }

                    if (_isClosing)
                        break;
                }
                catch (DatabaseException)
                {
                }
            }
        }
        #endregion

        #region RequestArchiveInformation
        /// <summary>
        /// Turns a bank id string into a storage id string. The current bank map is tried first,
        /// then storages whose PreviousBankId matches. A GUID that matches neither becomes the
        /// Guid.Empty string. Strings that are not GUIDs are returned unchanged.
        /// </summary>
        private string ConvertAlternateIDToStorageID(string alternateID)
        {
            if (Guid.TryParse(alternateID, out Guid bankId))
            {
                if (TryGetStorageFromBankId(bankId, out VideoOS.Recorder.ObjectModel.DatabaseStorageBase storage1))
                {
                    return storage1.Id.ToString();
                }

                Guid storageId = RecordingStorages.FirstOrDefault(r => r.PreviousBankId == bankId)?.Id ?? ArchiveStorages.FirstOrDefault(r => r.PreviousBankId == bankId)?.Id ?? Guid.Empty;
                return storageId.ToString();
            }

            return alternateID;
        }

        /// <summary>
        /// Request archive information
        /// </summary>
        /// <returns>Information about archive activity</returns>
        public ArchiveLinkProgress[] RequestArchiveInformation()
        {
            // Rewrites the source and destination ids of each entry in place. A null result from
            // the database, or a DatabaseException, gives null.
            try
            {
                var info = MediaDb.RequestArchiveInfoWithAlternateId();
                if (info == null)
                    return null;

                for (int i = 0; i < info.Length; i++)
                {
                    info[i].SourceBankID = ConvertAlternateIDToStorageID(info[i].SourceBankID);
                    info[i].DestinationBankID = ConvertAlternateIDToStorageID(info[i].DestinationBankID);
                }
                return info;
            }
            catch (DatabaseException)
            {
                return null;
            }
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Releases resources in order: the wake event, the timer (waiting for a running callback),
        /// the disk counters, each storage, the token handler, and finally the media database after
        /// the storages that were given it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_monitorEvent != null)
                {
                    _monitorEvent.Dispose();
                    _monitorEvent = null;
                }

                StopAndDisposeTimers();

                // Clean up created performance counters and dispose them
                foreach (var item in _mediaDbDiskPerformance.Values)
                {
                    foreach (var performanceCounter in item)
                    {
                        performanceCounter.RemoveInstanceAndDispose();
                    }
                }
                _mediaDbDiskPerformance.Clear();
                // Clean up the storage instances and dispose them
                foreach (VideoOS.Recorder.ObjectModel.RecordingStorage rs in _recordingStorages.Values)
                {
                    rs.Dispose();
                }
                foreach (VideoOS.Recorder.ObjectModel.ArchiveStorage als in _archiveStorages.Values)
                {
                    als.Dispose();
                }

                MediaDbTokenHandler?.Dispose();
                MediaDbTokenHandler = null;

                MediaDb?.Dispose();
                MediaDb = null;
            }
        }

        /// <summary>
        /// Dispose methods for this instance. Clean up database connection to media database.
        /// </summary>
        public void Dispose()
        {
            // Runs the disposal steps and tells the garbage collector no finalizer call is needed
            // for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
