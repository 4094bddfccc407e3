/*
 * Contract for all work against the media database: starting and stopping it, adding, removing and
 * moving banks and tables, and applying storage, distribution, certificate and encryption
 * settings. It also manages evidence locks and stickers and hands out read and write table
 * cursors. Many operations have an overload that takes a RawDbChannel created by CreateChannel,
 * and several overloads without one are marked obsolete in favour of that form. Database events
 * reach subscribers through DatabaseEventReceived, and the live table registry is reachable
 * through LiveTableStorageInfo.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.Integration;
using VideoOS.Database;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for handling interaction with the database
    /// </summary>
    internal interface IMediaDb : IDisposable
    {
        /// <summary>
        /// Receive events from the database.
        /// Events will be passed on to the EventLogManager.
        /// </summary>
        event EventHandler<MediaDbEventArgs> DatabaseEventReceived;

        bool Stopped { get; }

        /* Control */
        void Start(uint eventChannelQueueSize, uint eventChannelWaitTimeout);
        void Stop();

        /// <summary>
        /// Creates the RawDbChannel that the channel overloads below take as their last argument.
        /// </summary>
        RawDbChannel CreateChannel();
        void ApplyCertificate(string certificateXML);
        void ApplyDatabaseDescription(string bankPath, string description);
        /// <summary>
        /// Storage configuration can be applied as a sequence here, or one entry at a time with the
        /// next overload.
        /// </summary>
        void ApplyStorageConfiguration(IEnumerable<StorageConfiguration> storageConfiguration);
        void ApplyStorageConfiguration(StorageConfiguration storageConfiguration);
        /// <summary>
        /// Distribution entries are applied per table name; ClearTableDistributionIfApplied is the
        /// matching call for one table.
        /// </summary>
        void ApplyTableDistribution(string tableName, IEnumerable<TableDistributionEntry> distributionEntries);
        void ClearTableDistributionIfApplied(string tableName);

        /// <summary>
        /// A database is located by storage path plus folder name; the second overload runs the
        /// check on a given channel.
        /// </summary>
        bool DatabaseExists(string storagePath, string folderName);
        bool DatabaseExists(string storagePath, string folderName, RawDbChannel channel);

        /// <summary>
        /// Obsolete channel-less form; new code should call the overload that also takes a
        /// RawDbChannel.
        /// </summary>
        [Obsolete("Use AddDatabase overload with Channel instead")]
        void AddDatabase(StorageConfigurationBanks config, Guid storageId, Guid bankId, string storagePath, string folderName);
        /// <summary>
        /// The bank is identified by both storage id and bank id, and placed at storagePath
        /// combined with folderName using the given bank configuration.
        /// </summary>
        void AddDatabase(StorageConfigurationBanks config, Guid storageId, Guid bankId, string storagePath, string folderName, RawDbChannel channel);

        [Obsolete("Use RemoveDatabase overload with Channel instead")]
        void RemoveDatabase(Guid storageId, string storagePath, string folderName, bool removeContent);
        void RemoveDatabase(Guid storageId, string storagePath, string folderName, bool removeContent, RawDbChannel channel);

        /// <summary>
        /// Failover banks are addressed only by storage path and bank id, with no storage
        /// configuration or folder name.
        /// </summary>
        void AddDatabaseOnFailover(string storagePath, Guid bankId, RawDbChannel channel);

        void RemoveDatabaseOnFailover(string storagePath, Guid bankId, bool removeContent, RawDbChannel channel);

        /// <summary>
        /// Takes a storage path and returns a sequence of Guids; no channel is passed.
        /// </summary>
        IEnumerable<Guid> CheckFailoverBanksForMedia(string storagePath);

        void ActivateArchiving(string archivePath, string folderName);
        bool SetEvidenceLocksCalled
        {
            get;
        }

        [Obsolete("Use RepairInProgress overload with Channel instead")]
        bool RepairInProgress();

        [Obsolete("Use RepairInformationDatabase overload with Channel instead")]
        RepairInfo RepairInformationDatabase();
        /// <summary>
        /// Channel form of the repair information query; the overload without a channel above it is
        /// obsolete.
        /// </summary>
        RepairInfo RepairInformationDatabase(RawDbChannel channel);

        [Obsolete("Use RequestArchiveInfoWithAlternateId overload with Channel instead")]
        ArchiveLinkProgress[] RequestArchiveInfoWithAlternateId();
        ArchiveLinkProgress[] RequestArchiveInfoWithAlternateId(RawDbChannel channel);

        /// <summary>
        /// Returns two results through out parameters: Guid ids of real live tables and string
        /// names of temporary live tables under the bank path.
        /// </summary>
        void ListAndRegisterLiveTables(string bankPath, RawDbChannel channel, out IEnumerable<Guid> realLiveTables, out IEnumerable<string> tempLiveTables);

        [Obsolete("Use DiskUsageInformationBank overload with Channel instead")]
        DatabaseDiskUsage DiskUsageInformationBank(string bankPath, Guid bankID, bool useCache);
        /// <summary>
        /// The caller chooses on each call whether a cached usage figure is acceptable through
        /// useCache.
        /// </summary>
        DatabaseDiskUsage DiskUsageInformationBank(string bankPath, Guid bankID, bool useCache, RawDbChannel channel);

        /// <summary>
        /// Takes an array of table ids and returns per-bank information as an array, with no
        /// channel.
        /// </summary>
        DatabaseBankInfo[] DiskUsageInformationTables(Guid[] tableIds);

        [Obsolete("Use ListFileSystemDiskUsage overload with Channel instead")]
        DatabaseFileSystemDiskUsage[] ListFileSystemDiskUsage(bool useCache);
        DatabaseFileSystemDiskUsage[] ListFileSystemDiskUsage(bool useCache, RawDbChannel channel);

        /// <summary>
        /// Obsolete channel-less bank listing; no channel overload of ListBankStatus is declared
        /// here, while AreAllBanksOnline has both forms.
        /// </summary>
        [Obsolete("Use ListBankStatus overload with Channel instead")]
        BankAvailabilityInfo[] ListBankStatus();
        bool AreAllBanksOnline();
        bool AreAllBanksOnline(RawDbChannel channel);

        /// <summary>
        /// The light creation takes a description, a media data type and recording storage
        /// settings, while the full creation below takes device storage settings and an isEdge
        /// flag.
        /// </summary>
        void CreateAndConfigureTableLight(string tableName, string tableDescription, string tableDataGroupName,
            string mediaDataType, RecordingStorageConfigurationInfo recordingStorageConfigurationInfo, RawDbChannel channel);

        [Obsolete("Use CreateAndConfigureTableFull overload with Channel instead")]
        void CreateAndConfigureTableFull(string tableName, string tableDataGroupName, bool isEdge, DeviceStorageConfigurationInfo deviceStorageConfigurationInfo);
        void CreateAndConfigureTableFull(string tableName, string tableDataGroupName, bool isEdge, DeviceStorageConfigurationInfo deviceStorageConfigurationInfo, RawDbChannel channel);

        /// <summary>
        /// Returns a bool; DeleteTableIncludingLockedData is the variant whose name says locked
        /// data goes too, and it takes a table name rather than an id.
        /// </summary>
        bool DeleteAllRecordingsButKeepLockedData(Guid tableId, RawDbChannel channel);

        void DeleteTableIncludingLockedData(string tableName);

        void CreateLocalArchive(string tableName);

        /// <summary>
        /// Tables are opened by name here, while calls such as MoveTable and TableHasData address
        /// them by Guid id.
        /// </summary>
        ITable OpenTable(string tableName, RawDbChannel channel);

        /// <summary>
        /// Moving one table also sets its target storage id, encryption method and whether signing
        /// is enabled.
        /// </summary>
        void MoveTable(Guid tableId, string storagePath, Guid storageId, DatabaseEncryptionMethod encryptionMethod, bool enableSigning, RawDbChannel channel);

        [Obsolete("Use MoveAllTables overload with Channel instead")]
        void MoveAllTables(string sourcePath, string sourceFolder, string destinationPath, string destinationFolder);
        /// <summary>
        /// Moves every table from one path and folder pair to another.
        /// </summary>
        void MoveAllTables(string sourcePath, string sourceFolder, string destinationPath, string destinationFolder, RawDbChannel channel);

        void CheckAndEnsureTableIsPartOfAnotherTable(string tableName);
        void MakeTableArchiveOfOtherTable(string tableName, string otherTableName);
        long GetEvidenceLockSize(string tableName, string evidenceLockId);
        /// <summary>
        /// Evidence locks are set, created, updated and deleted in batches; GetEvidenceLockSize
        /// takes the table name and lock id as strings.
        /// </summary>
        void SetEvidenceLocks(IEnumerable<EvidenceLocks> evidenceLocks);
        void CreateEvidenceLocks(IEnumerable<EvidenceLock> evidenceLocks);
        void UpdateEvidenceLocks(IEnumerable<EvidenceLock> evidenceLocks);
        void DeleteEvidenceLocks(IEnumerable<EvidenceLock> evidenceLocks);

        /// <summary>
        /// Puts an evidence lock (a sticker) on the tables over the time span and returns its generation.
        /// </summary>
        long CreateSticker(string[] tableIds, string headline, DateTime beginTime, DateTime endTime, DateTime expiryTime, string stickerId, string addedBy);

        /// <summary>
        /// Table ids are strings here and in CreateSticker, while ListStickers takes device Guids.
        /// </summary>
        void RemoveSticker(string[] tableIds, string stickerId);

        /// <summary>
        /// The evidence locks on the tables of the devices.
        /// </summary>
        IEnumerable<StickerInfo> ListStickers(Guid[] deviceIds);

        /// <summary>
        /// One read cursor is built over a sequence of table ids.
        /// </summary>
        IReadTableCursor GetReadTableCursor(IEnumerable<Guid> tableIds);

        /// <summary>
        /// Two write cursor kinds exist: the buffered one takes a committing flag and the
        /// committing one does not. Both take the device id, table name, a storage availability
        /// source and a device log.
        /// </summary>
        WriteTableCursorWithBuffering GetWriteTableCursorWithBuffer(Guid deviceId, string tableName, bool committing, IStorageAvailability storageAvailability, IDeviceLog logger);
        WriteTableCursorCommitting GetWriteTableCursorCommitting(Guid deviceId, string tableName, IStorageAvailability storageAvailability, IDeviceLog logger);

        /// <summary>
        /// The result is nullable, so callers must handle the case where no time is returned.
        /// </summary>
        DateTime? FindFirstMediaAfterTime(Guid tableId, DateTime afterTime);

        void SetEncryptionPassword(string storagePath, string folderName, string password);
        string[] GetAvailableStoragePaths();

        string GetUniqueTableNameForTrack(string tableName, RawDbChannel channel);

        Guid[] FindTrackIdsFromTables();
        bool TableReadyForAllRecorders(Guid tableId);
        DateTime GetEarliestMediaTime(Guid tableId);
        IEnumerable<TimeRange> GetAvailableMediaRanges(string tableName, DateTime startTime, DateTime endTime, TimeSpan maxGopTime, TimeSpan minTimeRange);
        
        [Obsolete("Use LiveTableExists overload with Channel instead")]
        bool LiveTableExists(string tableName);
        bool LiveTableExists(string tableName, RawDbChannel channel);

        /// <summary>
        /// Both TableHasData overloads take forceMdbCheck; only the first one takes a channel.
        /// </summary>
        bool TableHasData(Guid tableId, bool forceMdbCheck, RawDbChannel channel);
        bool TableHasData(Guid tableId, bool forceMdbCheck);
        bool BankHasData(string storagePath, string folderName, RawDbChannel channel);

        string GetStorageDescription(string folderName, RawDbChannel channel);
        void CreateDirectory(string directory);
        string[] ListDirectories(string directory);

        /// <summary>
        /// Path checks and bank verification come in forms with and without a channel;
        /// VerifyStoragePath returns a string and takes a newPath flag.
        /// </summary>
        bool PathExists(string storagePath, string folderName);
        bool PathExists(string storagePath, string folderName, RawDbChannel channel);
        bool VerifyDirectoryAsBank(string storagePath, string folderName);
        bool VerifyDirectoryAsBank(string storagePath, string folderName, RawDbChannel channel);
        string VerifyStoragePath(string storagePath, string folderName, bool newPath);

        void WriteTableMetadataValue(string tableName, string metadataId, string metadataValue, RawDbChannel channel);

        /// <summary>
        /// Returns an object that can be used to lock a table create/open while doing so.
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <returns>A lock object</returns>
        object GetCreateTableLockObject(string tableName);

        /// <summary>
        /// Combines a storage path with a storage id into a path string.
        /// </summary>
        string BuildStoragePath(string storagePath, Guid storageId);
        ILiveTableStorageInfo LiveTableStorageInfo { get; }
    }
}
