/*
 * Puts the recorder's bank, table, evidence-lock and cursor operations on top of the raw database
 * client. Start starts that client, opens an event channel whose events are passed on as
 * DatabaseEventReceived, and begins token refreshing; Stop reverses this once and marks the object
 * stopped. Methods without a channel argument open a short-lived channel through WithChannel,
 * while the channel overloads let a caller run several steps on one channel it owns. Table
 * creation, moves, deletes and bank removal keep two shared registries in step with the database,
 * and _cache holds disk-usage results between calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Telemetry;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The recorder's media database: banks (one folder a storage), tables (one a track), evidence locks and
    /// cursors, through the database server's client (<see cref="IRawDb"/>). Calls without a channel open one of
    /// their own; every call after <see cref="Stop"/> throws <see cref="DatabaseStoppedException"/>.
    /// </summary>
    internal sealed class MediaDb : IMediaDb
    {
        /// <summary>
        /// Shared by all instances and created on the first read of Logger.
        /// </summary>
        private static ILogger logger;

        private readonly IRawDb _rawDb;
        private readonly IMediaDbTokenHandler _tokenHandler;
        private readonly IRecorderConfig _recorderConfig;
        private readonly MediaDbCache _cache;
        private readonly MediaDbLiveTableStorageInfo _liveTableStorageInfo;
        /// <summary>
        /// The ids of tables known to exist as live tables. Table creation and listing fill it,
        /// deletes, archiving and bank removal empty it, and TableHasData and the read cursors read
        /// it.
        /// </summary>
        private readonly MediaDbLiveTableRegistration _liveTableRegistration = new MediaDbLiveTableRegistration();
        /// <summary>
        /// One lock object per table name, compared ignoring case so that differently cased names
        /// share a lock; entries are only ever added.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _createTableLocks = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by Start, and still null when Start was never called, which Stop checks.
        /// </summary>
        private RawDbEventChannel _eventChannel;

        public event EventHandler<MediaDbEventArgs> DatabaseEventReceived;

        public static ILogger Logger
        {
            get
            {
                if (logger == null)
                {
                    lock (typeof(MediaDb))
                    {
                        if (logger == null)
                            logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("MediaDb");
                    }
                }
                return logger;
            }
        }

        /// <summary>
        /// The factory creates the records that the cursors write; the token handler keeps the token with which the
        /// database reaches the other recorders of a distributed table.
        /// </summary>
        public MediaDb(IRawDb rawDb, IMediaDbFactory mediaDbFactory, bool installedAsFailoverServer, IFilesConfig filesConfig,
            TimeSpan diskUsageInformationBankTimeout, TimeSpan listFileSystemDiskUsageTimeout, IMediaDbTokenHandler tokenHandler, IRecorderConfig recorderConfig)
        {
            // Only rawDb is required. The token handler may be null, and recorderConfig is read
            // only when the token handler is not null.
            _rawDb = rawDb ?? throw new ArgumentNullException(nameof(rawDb));
            _tokenHandler = tokenHandler;
            _recorderConfig = recorderConfig;
            _cache = new MediaDbCache(diskUsageInformationBankTimeout, listFileSystemDiskUsageTimeout);
            // A failover recorder keeps no file of its live tables.
            _liveTableStorageInfo = installedAsFailoverServer ? new MediaDbLiveTableStorageInfo() : new MediaDbLiveTableStorageInfo(filesConfig, false);
        }

        /// <summary>
        /// Set once by Stop and never cleared; after that, CreateChannel and ReadMedia throw
        /// DatabaseStoppedException.
        /// </summary>
        public bool Stopped { get; private set; }

        /// <summary>
        /// Becomes true only after SetEvidenceLocks has finished without throwing.
        /// </summary>
        public bool SetEvidenceLocksCalled { get; private set; }

        public ILiveTableStorageInfo LiveTableStorageInfo => _liveTableStorageInfo;

        public static string CreateBankPath(string path, string bankId) => Path.Combine(path, bankId);

        /// <summary>
        /// A storage's tables go in a folder under the storage path, named by the storage id in the
        /// hyphenated form of Guid.ToString().
        /// </summary>
        public string BuildStoragePath(string storagePath, Guid storageId) => Path.Combine(storagePath, storageId.ToString());

        #region Control
        public void Start(uint eventChannelQueueSize, uint eventChannelWaitTimeout)
        {
            // Order matters here. The client is started before a channel is taken from it, and the
            // handler is attached before Open so that no event arrives unhandled. Token refreshing
            // starts only when there is a token handler and token authentication is enabled in the
            // configuration.
            _rawDb.Start();
            _eventChannel = _rawDb.GetEventChannel(eventChannelQueueSize, eventChannelWaitTimeout);
            _eventChannel.EventReceived += EventChannel_EventReceived;
            _eventChannel.Open();
            _liveTableStorageInfo.Start();
            if (_tokenHandler != null && _recorderConfig.Database.Authentication.TokenEnabled)
            {
                _tokenHandler.TokenRetrieved += TokenHandler_TokenRetrieved;
                _tokenHandler.StartRefreshing();
            }
            Logger.LogInformation("Media database started");
        }

        public void Stop()
        {
            // A second call returns at once. Stopped is set before anything else, so new calls are
            // refused even when Start never ran; in that case _eventChannel is null and nothing
            // else is stopped.
            if (Stopped)
                return;
            Stopped = true;
            if (_eventChannel == null)
                return;
            if (_tokenHandler != null)
            {
                _tokenHandler.StopRefreshing();
                _tokenHandler.TokenRetrieved -= TokenHandler_TokenRetrieved;
            }
            _eventChannel?.Close();
            _liveTableStorageInfo.Stop();
            _rawDb.Stop();
            Logger.LogInformation("Media database stopped");
        }

        private void EventChannel_EventReceived(object sender, DatabaseEventArgs e)
        {
            // Copies the raw event's fields into MediaDbEventArgs and raises DatabaseEventReceived
            // synchronously, so subscribers run inside the event channel's handler.
            IEvent dbEvent = e.Event;
            DatabaseEventReceived?.Invoke(this, new MediaDbEventArgs(dbEvent.EventType, dbEvent.BankId, dbEvent.BankDirectory, dbEvent.TableName, dbEvent.TableNameOfArchiveSource));
        }

        /// <summary>
        /// Each refreshed token is handed to the multiclient proxy, through which the database
        /// reaches the other recorders of a distributed table.
        /// </summary>
        private void TokenHandler_TokenRetrieved(object sender, TokenRetrievedEventArgs e) => _rawDb.MulticlientProxy.SetToken(e.Token);

        public RawDbChannel CreateChannel()
        {
            if (Stopped)
                throw new DatabaseStoppedException("The media database is stopped");
            // The caller owns the returned channel and must dispose it.
            return _rawDb.GetChannel();
        }

        private T WithChannel<T>(Func<RawDbChannel, T> call)
        {
            // The channel is disposed when call returns or throws. Callers therefore turn query
            // results into lists or arrays inside call, because a lazy sequence would run after
            // the channel is gone.
            using (RawDbChannel channel = CreateChannel())
                return call(channel);
        }

        private void WithChannel(Action<RawDbChannel> call)
        {
            using (RawDbChannel channel = CreateChannel())
                call(channel);
        }
        #endregion

        #region Storage
        public void ApplyCertificate(string certificateXML) => WithChannel(c => c.Connection.ApplyCertificate(certificateXML));

        public void ApplyDatabaseDescription(string bankPath, string description) => WithChannel(c => c.Connection.SetBankDescription(bankPath, description));

        public void ApplyStorageConfiguration(IEnumerable<StorageConfiguration> storageConfiguration)
        {
            // All configurations go through one channel, in order; an exception stops the loop and
            // leaves the earlier configurations applied.
            WithChannel(c =>
            {
                foreach (var configuration in storageConfiguration)
                    c.Connection.ApplyStorageConfiguration(configuration);
            });
        }

        public void ApplyStorageConfiguration(StorageConfiguration storageConfiguration) => ApplyStorageConfiguration(new[] { storageConfiguration });

        public bool DatabaseExists(string storagePath, string folderName) => WithChannel(c => DatabaseExists(storagePath, folderName, c));

        public bool DatabaseExists(string storagePath, string folderName, RawDbChannel channel) => channel.Connection.BankExists(Path.Combine(storagePath, folderName));

        [Obsolete("Use AddDatabase overload with Channel instead")]
        public void AddDatabase(StorageConfigurationBanks config, Guid storageId, Guid bankId, string storagePath, string folderName)
        {
            WithChannel(c => AddDatabase(config, storageId, bankId, storagePath, folderName, c));
        }

        /// <summary>
        /// Attaches the bank (made where new) and applies the storage's configuration with its archives where given.
        /// </summary>
        public void AddDatabase(StorageConfigurationBanks config, Guid storageId, Guid bankId, string storagePath, string folderName, RawDbChannel channel)
        {
            string bankPath = Path.Combine(storagePath, folderName);
            try
            {
                channel.Connection.AddBank(bankPath, bankId.ToString());
                // With config or its RecordingStorage null, the bank is added and left without
                // configuration.
                if (config?.RecordingStorage != null)
                {
                    foreach (var configuration in MediaDbConfigurationWriter.GetDatabaseConfiguration(config.RecordingStorage, config.ArchiveStorages))
                        channel.Connection.ApplyStorageConfiguration(configuration);
                }
            }
            catch (DatabaseException e) when (!(e is MediaDbException))
            {
                // Reached only for a DatabaseException that is not a MediaDbException; a
                // MediaDbException passes through unwrapped.
                throw new AddDatabaseException($"Failed to add the database of storage {storageId} in '{bankPath}'", e);
            }
            Logger.LogInformation("Database of storage {0} added: {1}", storageId, bankPath);
        }

        [Obsolete("Use RemoveDatabase overload with Channel instead")]
        public void RemoveDatabase(Guid storageId, string storagePath, string folderName, bool removeContent)
        {
            WithChannel(c => RemoveDatabase(storageId, storagePath, folderName, removeContent, c));
        }

        public void RemoveDatabase(Guid storageId, string storagePath, string folderName, bool removeContent, RawDbChannel channel)
        {
            channel.Connection.RemoveBank(Path.Combine(storagePath, folderName), removeContent);
            // Only when content is removed are the storage's live tables forgotten in both
            // registries. The ids are copied with ToList first, because the list is used twice and
            // FindLiveTablesInStorage reads the storage info that the removal changes.
            if (removeContent)
            {
                var tableIds = _liveTableStorageInfo.FindLiveTablesInStorage(storageId).ToList();
                tableIds.ForEach(_liveTableStorageInfo.RemoveLiveTableRegistration);
                _liveTableRegistration.RemoveLiveTableRegistration(tableIds);
            }
            Logger.LogInformation("Database of storage {0} removed: {1}", storageId, Path.Combine(storagePath, folderName));
        }

        /// <summary>
        /// On a failover recorder, the bank folder and the bank id are both the bank's Guid, and
        /// neither live-table registry is touched.
        /// </summary>
        public void AddDatabaseOnFailover(string storagePath, Guid bankId, RawDbChannel channel) => channel.Connection.AddBank(CreateBankPath(storagePath, bankId.ToString()), bankId.ToString());

        public void RemoveDatabaseOnFailover(string storagePath, Guid bankId, bool removeContent, RawDbChannel channel) => channel.Connection.RemoveBank(CreateBankPath(storagePath, bankId.ToString()), removeContent);

        /// <summary>
        /// The banks (folders named by a bank id) under the path whose tables hold records.
        /// </summary>
        public IEnumerable<Guid> CheckFailoverBanksForMedia(string storagePath)
        {
            // A missing path gives an empty result without opening a channel.
            if (!Directory.Exists(storagePath))
                return Enumerable.Empty<Guid>();
            // Folder names that are not Guids are skipped. The && chain asks BankExists only for
            // Guid names and BankHasRecords only for existing banks, and ToList runs the query
            // while the channel is open.
            return WithChannel(c => Directory.GetDirectories(storagePath)
                .Where(d => Guid.TryParse(Path.GetFileName(d), out _) && c.Connection.BankExists(d) && c.Connection.BankHasRecords(d))
                .Select(d => Guid.Parse(Path.GetFileName(d))).ToList());
        }

        public void ActivateArchiving(string archivePath, string folderName) => WithChannel(c => c.Connection.StartArchiving(Path.Combine(archivePath, folderName)));

        public bool BankHasData(string storagePath, string folderName, RawDbChannel channel) => channel.Connection.BankHasRecords(Path.Combine(storagePath, folderName));

        public string GetStorageDescription(string folderName, RawDbChannel channel) => channel.Connection.GetBankDescription(folderName);

        public void SetEncryptionPassword(string storagePath, string folderName, string password) => WithChannel(c => c.Connection.SetBankPassword(Path.Combine(storagePath, folderName), password));

        /// <summary>
        /// Only online banks are returned.
        /// </summary>
        public string[] GetAvailableStoragePaths() => WithChannel(c => c.Connection.ListBanks().Where(b => b.IsOnline).Select(b => b.Path).ToArray());

        [Obsolete("Use ListBankStatus overload with Channel instead")]
        public BankAvailabilityInfo[] ListBankStatus()
        {
            // A bank id that is not a Guid is reported as Guid.Empty.
            return WithChannel(c => c.Connection.ListBanks().Select(b => new BankAvailabilityInfo { BankId = Guid.TryParse(b.BankId, out var id) ? id : Guid.Empty, Path = b.Path, IsOnline = b.IsOnline }).ToArray());
        }

        public bool AreAllBanksOnline() => WithChannel(AreAllBanksOnline);

        /// <summary>
        /// All is true for an empty list, so with no banks this reports every bank as online.
        /// </summary>
        public bool AreAllBanksOnline(RawDbChannel channel) => channel.Connection.ListBanks().All(b => b.IsOnline);

        [Obsolete("Use DiskUsageInformationBank overload with Channel instead")]
        public DatabaseDiskUsage DiskUsageInformationBank(string bankPath, Guid bankID, bool useCache) => WithChannel(c => DiskUsageInformationBank(bankPath, bankID, useCache, c));

        public DatabaseDiskUsage DiskUsageInformationBank(string bankPath, Guid bankID, bool useCache, RawDbChannel channel)
        {
            // The cache is keyed by bankPath alone. A fresh result is stored even when useCache is
            // false, so a forced read also refreshes the cache for later cached reads.
            var usage = useCache ? _cache.GetDiskUsageInformationBank(bankPath) : null;
            if (usage == null)
            {
                // A bank matches by its id or by its path, compared with SamePath; when nothing
                // matches, DatabaseException is thrown.
                var bank = channel.Connection.ListBanks().FirstOrDefault(b => b.BankId == bankID.ToString() || SamePath(b.Path, bankPath))
                    ?? throw new DatabaseException("No database in " + bankPath);
                usage = new DatabaseDiskUsage(bank.AvailableSpace, bank.UsedSpace, bank.LockedSpace);
                _cache.SetDiskUsageInformationBank(bankPath, usage);
            }
            return usage;
        }

        public DatabaseBankInfo[] DiskUsageInformationTables(Guid[] tableIds)
        {
            // Tables that do not exist are left out, so the result can be shorter than tableIds;
            // the remaining tables keep their order.
            return WithChannel(c => tableIds.Where(t => c.Connection.TableExists(t.ToString())).Select(t => c.Connection.GetTableInfo(t.ToString())).ToArray());
        }

        [Obsolete("Use ListFileSystemDiskUsage overload with Channel instead")]
        public DatabaseFileSystemDiskUsage[] ListFileSystemDiskUsage(bool useCache) => WithChannel(c => ListFileSystemDiskUsage(useCache, c));

        /// <summary>
        /// The media in the online banks, per file system (the drive that holds them).
        /// </summary>
        public DatabaseFileSystemDiskUsage[] ListFileSystemDiskUsage(bool useCache, RawDbChannel channel)
        {
            // Cached like the per-bank figures, and refreshed even when useCache is false.
            var usages = useCache ? _cache.GetListFileSystemDiskUsage() : null;
            if (usages == null)
            {
                // Online banks are grouped by the drive that holds them, so banks in D:\A and D:\B
                // give one entry for D:\ with their used and locked space summed. Free space is
                // the space the current user may use, while the drive-used figure is the total
                // size minus the total free space.
                usages = channel.Connection.ListBanks().Where(b => b.IsOnline).GroupBy(b => DriveOf(b.Path).Name).Select(g =>
                {
                    DriveInfo drive = DriveOf(g.First().Path);
                    return new DatabaseFileSystemDiskUsage((ulong)drive.AvailableFreeSpace, (ulong)g.Sum(b => (decimal)b.UsedSpace), (ulong)g.Sum(b => (decimal)b.LockedSpace),
                        (ulong)drive.TotalSize, (ulong)(drive.TotalSize - drive.TotalFreeSpace), drive.Name);
                }).ToArray();
                _cache.SetListFileSystemDiskUsage(usages);
            }
            return usages;
        }

        private static DriveInfo DriveOf(string path)
        {
            string fullPath = Path.GetFullPath(path);
            // Takes the drive whose name is the longest prefix of the full path, so a volume
            // mounted at D:\Mount\ wins over D:\ for D:\Mount\Media. When no drive matches, Last
            // throws InvalidOperationException.
            return DriveInfo.GetDrives().Where(d => fullPath.StartsWith(d.Name, StringComparison.OrdinalIgnoreCase)).OrderBy(d => d.Name.Length).Last();
        }

        /// <summary>
        /// Compares full paths ignoring case and trailing separators, so "D:\Media\" and "d:\media"
        /// are the same path.
        /// </summary>
        private static bool SamePath(string a, string b) => string.Equals(Path.GetFullPath(a).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(b).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);

        [Obsolete("Use RepairInProgress overload with Channel instead")]
        public bool RepairInProgress() => WithChannel(c => c.Connection.GetRepairStatus().IsRepairing);

        [Obsolete("Use RepairInformationDatabase overload with Channel instead")]
        public RepairInfo RepairInformationDatabase() => WithChannel(RepairInformationDatabase);

        public RepairInfo RepairInformationDatabase(RawDbChannel channel) => RepairInfo.Convert(channel.Connection.GetRepairStatus());

        [Obsolete("Use RequestArchiveInfoWithAlternateId overload with Channel instead")]
        public ArchiveLinkProgress[] RequestArchiveInfoWithAlternateId() => WithChannel(RequestArchiveInfoWithAlternateId);

        public ArchiveLinkProgress[] RequestArchiveInfoWithAlternateId(RawDbChannel channel) => channel.Connection.GetArchiveProgress();
        #endregion

        #region Folders
        /// <summary>
        /// The drives where the directory is empty, else its subdirectories.
        /// </summary>
        public string[] ListDirectories(string directory)
        {
            // A null or empty directory lists the drive roots, such as C:\.
            return string.IsNullOrEmpty(directory) ? DriveInfo.GetDrives().Select(d => d.Name).ToArray() : Directory.GetDirectories(directory);
        }

        public void CreateDirectory(string directory) => Directory.CreateDirectory(directory);

        public bool PathExists(string storagePath, string folderName) => Directory.Exists(Path.Combine(storagePath, folderName));

        public bool PathExists(string storagePath, string folderName, RawDbChannel channel) => PathExists(storagePath, folderName);

        public bool VerifyDirectoryAsBank(string storagePath, string folderName) => DatabaseExists(storagePath, folderName);

        public bool VerifyDirectoryAsBank(string storagePath, string folderName, RawDbChannel channel) => DatabaseExists(storagePath, folderName, channel);

        /// <summary>
        /// A new path needs its drive, an existing one its bank folder; returns the bank's folder.
        /// </summary>
        public string VerifyStoragePath(string storagePath, string folderName, bool newPath)
        {
            // Relative paths are refused. For a new path only the drive root must exist, because
            // the folder is yet to be made; for an existing path the bank folder itself must
            // exist. With newPath true, E:\Rec and abc check that E:\ exists and return
            // E:\Rec\abc.
            if (!Path.IsPathRooted(storagePath))
                throw new DatabaseException("The storage path is not a full path: " + storagePath);
            string bankPath = Path.Combine(storagePath, folderName);
            if (newPath ? !Directory.Exists(Path.GetPathRoot(bankPath)) : !Directory.Exists(bankPath))
                throw new DatabaseException("The storage path does not exist: " + (newPath ? Path.GetPathRoot(bankPath) : bankPath));
            return bankPath;
        }
        #endregion

        #region Tables
        /// <summary>
        /// The same object is returned for a name on every call, so callers that lock on it are
        /// serialized with CreateAndConfigureTable for that table.
        /// </summary>
        public object GetCreateTableLockObject(string tableName) => _createTableLocks.GetOrAdd(tableName, _ => new object());

        public void CreateAndConfigureTableLight(string tableName, string tableDescription, string tableDataGroupName,
            string mediaDataType, RecordingStorageConfigurationInfo recordingStorageConfigurationInfo, RawDbChannel channel)
        {
            // Light tables never get a prebuffer; the media data type decides whether the table is
            // configured as a camera's table.
            var configuration = MediaDbConfigurationWriter.GetDeviceTableConfigurationNoPrebuffer(tableName, tableDescription, RegisteredDeviceType.IsCamera(mediaDataType));
            CreateAndConfigureTable(configuration, tableDataGroupName, recordingStorageConfigurationInfo, channel);
        }

        [Obsolete("Use CreateAndConfigureTableFull overload with Channel instead")]
        public void CreateAndConfigureTableFull(string tableName, string tableDataGroupName, bool isEdge, DeviceStorageConfigurationInfo deviceStorageConfigurationInfo)
        {
            WithChannel(c => CreateAndConfigureTableFull(tableName, tableDataGroupName, isEdge, deviceStorageConfigurationInfo, c));
        }

        /// <summary>
        /// An edge table keeps no prebuffer; others the device's.
        /// </summary>
        public void CreateAndConfigureTableFull(string tableName, string tableDataGroupName, bool isEdge, DeviceStorageConfigurationInfo deviceStorageConfigurationInfo, RawDbChannel channel)
        {
            var device = deviceStorageConfigurationInfo.RecordingStorageDeviceConfigurationInfo;
            bool isCamera = RegisteredDeviceType.IsCamera(device.DeviceType);
            // An edge table is configured with no prebuffer, whatever the device's settings; any
            // other table uses the device's prebuffer switch, memory choice and length.
            var configuration = isEdge
                ? MediaDbConfigurationWriter.GetDeviceTableConfigurationNoPrebuffer(tableName, device.Name, isCamera)
                : MediaDbConfigurationWriter.GetDeviceTableConfiguration(tableName, device.Name, isCamera, device.PrebufferEnabled, device.PrebufferInMemory, device.PrebufferSeconds);
            CreateAndConfigureTable(configuration, tableDataGroupName, deviceStorageConfigurationInfo.RecordingStorageConfigurationInfo, channel);
        }

        private void CreateAndConfigureTable(TableConfiguration configuration, string tableDataGroupName, RecordingStorageConfigurationInfo storage, RawDbChannel channel)
        {
            configuration.DataGroupName = tableDataGroupName;
            try
            {
                // Within the process, the lock makes the existence check and the exclusive create
                // one step for this name. A new table's handle is closed at once, and the
                // configuration is applied whether the table is new or already existed.
                lock (GetCreateTableLockObject(configuration.Name))
                {
                    if (!channel.Connection.TableExists(configuration.Name))
                        channel.Connection.CloseTable(channel.Connection.CreateTableExclusively(configuration.Name, BuildStoragePath(storage.Path, storage.Id)));
                    channel.Connection.ConfigureTable(configuration);
                }
            }
            catch (DatabaseException e) when (!(e is MediaDbException))
            {
                throw new CreateTableException("Failed to create table " + configuration.Name, e);
            }
            // Registered only after success and only for Guid names, so temporary tables with
            // other names are never registered.
            if (Guid.TryParse(configuration.Name, out Guid tableId))
            {
                _liveTableRegistration.RegisterLiveTableExits(new[] { tableId });
                _liveTableStorageInfo.RegisterLiveTableInStorage(tableId, storage.Id);
            }
        }

        public void ListAndRegisterLiveTables(string bankPath, RawDbChannel channel, out IEnumerable<Guid> realLiveTables, out IEnumerable<string> tempLiveTables)
        {
            // Guid names are real track tables and are registered as live; every other name is
            // returned as a temporary table and is not registered.
            string[] tableNames = channel.Connection.ListTableNames(bankPath, false);
            var realTables = tableNames.Where(t => Guid.TryParse(t, out _)).Select(Guid.Parse).ToList();
            _liveTableRegistration.RegisterLiveTableExits(realTables);
            realLiveTables = realTables;
            tempLiveTables = tableNames.Where(t => !Guid.TryParse(t, out _)).ToList();
        }

        public ITable OpenTable(string tableName, RawDbChannel channel)
        {
            try
            {
                // Every DatabaseException, MediaDbException included, becomes an
                // OpenTableException here; the caller owns the opened table.
                return channel.Connection.OpenTable(tableName);
            }
            catch (DatabaseException e)
            {
                throw new OpenTableException("Failed to open table " + tableName, e);
            }
        }

        [Obsolete("Use LiveTableExists overload with Channel instead")]
        public bool LiveTableExists(string tableName) => WithChannel(c => LiveTableExists(tableName, c));

        public bool LiveTableExists(string tableName, RawDbChannel channel) => channel.Connection.TableExists(tableName);

        public bool TableHasData(Guid tableId, bool forceMdbCheck) => WithChannel(c => TableHasData(tableId, forceMdbCheck, c));

        /// <summary>
        /// Without forceMdbCheck a table that is not registered as live has no data.
        /// </summary>
        public bool TableHasData(Guid tableId, bool forceMdbCheck, RawDbChannel channel)
        {
            // The registry is checked first, so without forceMdbCheck an unregistered table gives
            // false and the database is not asked.
            return (forceMdbCheck || _liveTableRegistration.CheckLiveTableExists(tableId)) && channel.Connection.TableHasRecords(tableId.ToString());
        }

        public bool TableReadyForAllRecorders(Guid tableId)
        {
            // Both checks go to the multiclient proxy without a channel and without checking
            // Stopped.
            return _rawDb.MulticlientProxy.HasAllServersBeenTriedForSynchronization(tableId.ToString()) && _rawDb.MulticlientProxy.IsTableBrowsable(tableId.ToString());
        }

        public string GetUniqueTableNameForTrack(string tableName, RawDbChannel channel)
        {
            // Existing names are compared ignoring case, and numbered suffixes are tried from _1
            // upward. With "cam" and "CAM_1" taken, "cam" becomes "cam_2".
            var existing = new HashSet<string>(channel.Connection.ListTableNames(null, true), StringComparer.OrdinalIgnoreCase);
            string uniqueName = tableName;
            for (int i = 1; existing.Contains(uniqueName); i++)
                uniqueName = tableName + "_" + i;
            return uniqueName;
        }

        public Guid[] FindTrackIdsFromTables()
        {
            // Only tables named by a Guid count as tracks.
            return WithChannel(c => c.Connection.ListTableNames(null, false).Where(t => Guid.TryParse(t, out _)).Select(Guid.Parse).ToArray());
        }

        public void WriteTableMetadataValue(string tableName, string metadataId, string metadataValue, RawDbChannel channel) => channel.Connection.WriteTableMetadataValue(tableName, metadataId, metadataValue);

        public void ApplyTableDistribution(string tableName, IEnumerable<TableDistributionEntry> distributionEntries)
        {
            // Each recorder is written as its id, a space, and then host:port; recorder r1 on host
            // h at port 80 becomes "r1 h:80".
            WithChannel(c => c.Connection.SetTableDistribution(tableName, distributionEntries.Select(d => d.RecorderId + " " + d.HostName + ":" + d.Port).ToArray()));
        }

        public void ClearTableDistributionIfApplied(string tableName)
        {
            WithChannel(c =>
            {
                // A missing table is skipped, so clearing the distribution of a table that was
                // never created is not an error.
                if (c.Connection.TableExists(tableName))
                    c.Connection.SetTableDistribution(tableName, null);
            });
        }

        public bool DeleteAllRecordingsButKeepLockedData(Guid tableId, RawDbChannel channel)
        {
            // Returns true whenever DeleteRecords returns; failures arrive as exceptions.
            channel.Connection.DeleteRecords(tableId.ToString(), true);
            return true;
        }

        public void DeleteTableIncludingLockedData(string tableName)
        {
            // Both the recordings and the sticker-locked data are deleted, and the registries
            // forget the table only after the delete returns.
            WithChannel(c => c.Connection.DeleteTable(tableName, TableClass.Recording | TableClass.StickerLockedData));
            ForgetLiveTable(tableName);
        }

        /// <summary>
        /// The live table becomes a local archive of its name: its media stays readable, and a new live table may be made.
        /// </summary>
        public void CreateLocalArchive(string tableName)
        {
            WithChannel(c => c.Connection.CreateLocalArchive(tableName));
            ForgetLiveTable(tableName);
        }

        private void ForgetLiveTable(string tableName)
        {
            // Names that are not Guids were never registered, so nothing is done for them.
            if (Guid.TryParse(tableName, out Guid tableId))
            {
                _liveTableRegistration.RemoveLiveTableRegistration(new[] { tableId });
                _liveTableStorageInfo.RemoveLiveTableRegistration(tableId);
            }
        }

        public void MoveTable(Guid tableId, string storagePath, Guid storageId, DatabaseEncryptionMethod encryptionMethod, bool enableSigning, RawDbChannel channel)
        {
            string tableName = tableId.ToString();
            // After the move, the table's encryption and signing settings are written as metadata,
            // as the enum name and as "True" or "False". The table is then recorded under the
            // destination storage.
            channel.Connection.MoveTable(tableName, null, BuildStoragePath(storagePath, storageId));
            channel.Connection.WriteTableMetadataValue(tableName, "EncryptionMethod", encryptionMethod.ToString());
            channel.Connection.WriteTableMetadataValue(tableName, "Signing", enableSigning.ToString());
            _liveTableStorageInfo.RegisterLiveTableInStorage(tableId, storageId);
        }

        [Obsolete("Use MoveAllTables overload with Channel instead")]
        public void MoveAllTables(string sourcePath, string sourceFolder, string destinationPath, string destinationFolder)
        {
            WithChannel(c => MoveAllTables(sourcePath, sourceFolder, destinationPath, destinationFolder, c));
        }

        /// <summary>
        /// Moves the tables of the source bank, their local archives too, into the destination bank.
        /// </summary>
        public void MoveAllTables(string sourcePath, string sourceFolder, string destinationPath, string destinationFolder, RawDbChannel channel)
        {
            string sourceBank = Path.Combine(sourcePath, sourceFolder);
            // Tables move one at a time, so a failure partway leaves the earlier tables in the
            // destination.
            foreach (string tableName in channel.Connection.ListTableNames(sourceBank, true))
                channel.Connection.MoveTable(tableName, sourceBank, Path.Combine(destinationPath, destinationFolder));
        }

        /// <summary>
        /// A table that a table writer left (its track id in its metadata) joins its track's table as an archive.
        /// </summary>
        public void CheckAndEnsureTableIsPartOfAnotherTable(string tableName)
        {
            WithChannel(c =>
            {
                string trackId = c.Connection.ReadTableMetadataValue(tableName, TableDatabaseWriter.MetaDataNameTrackId);
                // A table without the track-id metadata, or one that already has an archive
                // source, is left as it is, so the call can be repeated.
                if (trackId != null && c.Connection.GetArchiveSource(tableName) == null)
                {
                    Logger.LogInformation("Table {0} joins table {1} as its archive", tableName, trackId);
                    c.Connection.SetArchiveSource(tableName, trackId);
                }
            });
        }

        public void MakeTableArchiveOfOtherTable(string tableName, string otherTableName) => WithChannel(c => c.Connection.SetArchiveSource(tableName, otherTableName));
        #endregion

        #region Evidence locks
        public long GetEvidenceLockSize(string tableName, string evidenceLockId) => WithChannel(c => c.Connection.GetStickerSize(tableName, evidenceLockId));

        public void SetEvidenceLocks(IEnumerable<EvidenceLocks> evidenceLocks)
        {
            WithChannel(c => c.Connection.SetStickers(evidenceLocks));
            // The flag is set only after the database call has returned.
            SetEvidenceLocksCalled = true;
        }

        public void CreateEvidenceLocks(IEnumerable<EvidenceLock> evidenceLocks)
        {
            WithChannel(c =>
            {
                // Each lock gets its own call for its single table, with the latest possible
                // expiry time.
                foreach (var evidenceLock in evidenceLocks)
                    c.Connection.CreateSticker(new[] { evidenceLock.TableName }, new Sticker { Id = evidenceLock.Id, StartTime = evidenceLock.StartTime, EndTime = evidenceLock.EndTime, ExpiryTime = DateTime.MaxValue });
            });
        }

        /// <summary>
        /// A sticker created again under its id replaces the one before.
        /// </summary>
        public void UpdateEvidenceLocks(IEnumerable<EvidenceLock> evidenceLocks) => CreateEvidenceLocks(evidenceLocks);

        public void DeleteEvidenceLocks(IEnumerable<EvidenceLock> evidenceLocks)
        {
            WithChannel(c =>
            {
                foreach (var evidenceLock in evidenceLocks)
                    c.Connection.RemoveSticker(new[] { evidenceLock.TableName }, evidenceLock.Id);
            });
        }

        public long CreateSticker(string[] tableIds, string headline, DateTime beginTime, DateTime endTime, DateTime expiryTime, string stickerId, string addedBy)
        {
            try
            {
                // The id is lowercased here and in RemoveSticker, so ids that differ only in case
                // name one sticker. Times are converted to UTC, and ToUniversalTime treats
                // Unspecified times as local. Database errors other than MediaDbException become
                // FailedApplyStickerException.
                return WithChannel(c => c.Connection.CreateSticker(tableIds, new Sticker
                {
                    Id = stickerId.ToLowerInvariant(), Headline = headline, StartTime = beginTime.ToUniversalTime(), EndTime = endTime.ToUniversalTime(),
                    ExpiryTime = expiryTime.ToUniversalTime(), AddedBy = addedBy
                }));
            }
            catch (DatabaseException e) when (!(e is MediaDbException))
            {
                throw new FailedApplyStickerException("Create sticker failed: " + e.Message, e);
            }
        }

        public void RemoveSticker(string[] tableIds, string stickerId) => WithChannel(c => c.Connection.RemoveSticker(tableIds, stickerId.ToLowerInvariant()));

        public IEnumerable<StickerInfo> ListStickers(Guid[] deviceIds)
        {
            // Device ids are used as table names, and each sticker's id is reported as its Group;
            // ToList runs while the channel is open.
            return WithChannel(c => c.Connection.ListStickers(deviceIds.Select(d => d.ToString()).ToArray()).Select(s => new StickerInfo
            {
                Group = s.Id, TableName = s.TableName, Headline = s.Headline, BeginTimestamp = s.StartTime, EndTimestamp = s.EndTime,
                ExpiryTimestamp = s.ExpiryTime, AddedBy = s.AddedBy
            }).ToList());
        }
        #endregion

        #region Cursors
        public IReadTableCursor GetReadTableCursor(IEnumerable<Guid> tableIds)
        {
            var tables = tableIds.ToList();
            // The id list is built once and used both for the cursor and for the registry's
            // statuses, which the registry creates for tables it does not know yet.
            return new ReadTableCursor(_rawDb, tables, _liveTableRegistration.FindOrCreateLiveTableStatuses(tables));
        }

        public WriteTableCursorWithBuffering GetWriteTableCursorWithBuffer(Guid deviceId, string tableName, bool committing, IStorageAvailability storageAvailability, IDeviceLog logger)
        {
            // The cursor is given this MediaDb rather than a channel.
            return new WriteTableCursorWithBuffering(this, storageAvailability, deviceId, tableName, committing, logger);
        }

        public WriteTableCursorCommitting GetWriteTableCursorCommitting(Guid deviceId, string tableName, IStorageAvailability storageAvailability, IDeviceLog logger)
        {
            return new WriteTableCursorCommitting(this, storageAvailability, deviceId, tableName, logger);
        }

        /// <summary>
        /// Reads the table and its archives whether or not it is registered as live.
        /// </summary>
        private T ReadMedia<T>(string tableName, Func<ITableReadCursor, int, T> read)
        {
            // Reads go through the multiclient proxy's cursor rather than a channel, so the
            // stopped check is repeated here. The cursor is disposed when read returns, so read
            // must finish its work on the cursor before returning.
            if (Stopped)
                throw new DatabaseStoppedException("The media database is stopped");
            using (ITableReadCursor cursor = _rawDb.MulticlientProxy.OpenTableReadCursor(new[] { tableName }))
                return read(cursor, cursor.GetColumnId(GlobalIDs.MediaColumnGuid.ToString()));
        }

        public DateTime? FindFirstMediaAfterTime(Guid tableId, DateTime afterTime)
        {
            // Moves to the nearest later media after afterTime and returns its time, or null when
            // there is none.
            return ReadMedia<DateTime?>(tableId.ToString(), (cursor, media) => cursor.MoveTo(media, afterTime, SearchCriteria.NearestLater) ? cursor.GetCursorTime() : (DateTime?)null);
        }

        /// <summary>
        /// DateTime.MaxValue where the table holds no media.
        /// </summary>
        public DateTime GetEarliestMediaTime(Guid tableId)
        {
            return ReadMedia(tableId.ToString(), (cursor, media) => cursor.MoveFirst(media) ? cursor.GetCursorTime() : DateTime.MaxValue);
        }

        public IEnumerable<TimeRange> GetAvailableMediaRanges(string tableName, DateTime startTime, DateTime endTime, TimeSpan maxGopTime, TimeSpan minTimeRange)
        {
            // Both bounds are converted to UTC before they are compared with the slice timestamps.
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            return ReadMedia(tableName, (cursor, media) =>
            {
                var ranges = new List<TimeRange>();
                // The search starts at the nearest slice before startTime, so a slice that began
                // earlier but covers startTime counts; when there is none earlier, the search
                // starts at the first later slice.
                bool found = cursor.MoveTo(media, startTime, SearchCriteria.NearestEarlier) || cursor.MoveTo(media, startTime, SearchCriteria.NearestLater);
                for (; found; found = cursor.MoveNext(media))
                {
                    var slice = cursor.GetTimeSlice(media);
                    if (slice.m_BeginTimeStamp > endTime)
                        break;
                    if (slice.m_EndTimeStamp < startTime)
                        continue;
                    var last = ranges.LastOrDefault();
                    // A slice joins the last range when it starts within maxGopTime of that
                    // range's end, and the range is updated in place. Example: start 10:00:00, end
                    // 10:10:00, maxGopTime 2s; slices 09:59:58-10:00:03, 10:00:04-10:00:08 and
                    // 10:00:20-10:00:21 give 10:00:00-10:00:08 (start clamped, 1s gap joined) and
                    // 10:00:20-10:00:21 (12s gap).
                    if (last != null && slice.m_BeginTimeStamp - last.EndTime <= maxGopTime)
                        last.EndTime = slice.m_EndTimeStamp > last.EndTime ? slice.m_EndTimeStamp : last.EndTime;
                    else
                        ranges.Add(new TimeRange(slice.m_BeginTimeStamp < startTime ? startTime : slice.m_BeginTimeStamp, slice.m_EndTimeStamp));
                }
                // Ends are clamped to endTime, and then ranges shorter than minTimeRange are
                // dropped; with minTimeRange 5s, the example keeps only 10:00:00-10:00:08.
                ranges.ForEach(r => r.EndTime = r.EndTime > endTime ? endTime : r.EndTime);
                return ranges.Where(r => r.EndTime - r.StartTime >= minTimeRange).ToList();
            });
        }
        #endregion

        public void Dispose()
        {
            // Stop runs first, so the channel and the client are shut down before they are
            // disposed. When Start never ran, Stop does nothing, but these parts are still
            // disposed.
            Stop();
            _liveTableStorageInfo.Dispose();
            _cache.Dispose();
            _rawDb.Dispose();
        }
    }
}
