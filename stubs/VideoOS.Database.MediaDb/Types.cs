// Stand-in for the recorder's media database, namespace VideoOS.Database (native storage; assembly VideoOS.Database.MediaDb): its types as the
// recording server (221) names them: called members only.
using System;
using System.Collections.Generic;
using VideoOS.Platform.Primitives;

namespace VideoOS.Database
{
    /// <summary>Creates the media database's clients and tables.</summary>
    public interface IMediaDbFactory
    {
        IClient CreateClient();

        IServer CreateServer();

        IMultiProxy CreateMultiproxy();

        IMultiClient CreateMulticlient(IMultiProxy multiProxy);

        IConnectionAttributes CreateConnectionAttributesDirect(IServer server);

        IConnectionAttributes CreateConnectionAttributesSocketToken(string host, int port, string token, bool encrypted);

        IConnectionAttributes CreateConnectionAttributesSocketAnonymous(string host, int port, bool encrypted);

        IRecord CreateRecord(DateTime beginTimestamp, DateTime endTimestamp);

        IRecord CreateRecord(IEnumerable<SubRecord> subRecords);

        SubRecord CreateSubRecord(DateTime beginTimestamp, DateTime endTimestamp, ReadOnlySharedBuffer data);
    }

    /// <summary>A connection to the media database.</summary>
    public interface IConnection : IDisposable
    {
        bool IsValid { get; }

        bool TableExists(string tableName);

        string[] ListTableNames(string storagePath, bool includeLocalArchives);

        ITable CreateTableExclusively(string tableName, string storagePath);

        void CloseTable(ITable table);

        void DeleteTable(string tableName, TableClass tableClass);

        ITableDumpReader OpenTableDumpReader(string tableName);

        void CloseTableDumpReader(ITableDumpReader dumpReader);

        ITableDumpWriter OpenTableDumpWriter(string tableName);

        void CloseTableDumpWriter(ITableDumpWriter dumpWriter, string tableName, bool removeTable);

        void StartListeningForEvents(uint queueSize);

        /// <summary>The next event, or null when none came within the timeout.</summary>
        IEvent GetEvent(uint timeoutMilliseconds);

        /// <summary>Attaches the bank in the folder, making the folder and its bank file where it holds none.</summary>
        void AddBank(string bankPath, string bankId);

        /// <summary>Attaches the bank as AddBank does and sets its description (the failover service, 127).</summary>
        void AddBank(string bankPath, string bankId, string description);

        /// <summary>Whether the attached bank in the folder holds tables (the failover service, 127).</summary>
        bool HasTables(string bankPath);

        /// <summary>Detaches the bank; removeContent deletes its folder too.</summary>
        void RemoveBank(string bankPath, bool removeContent);

        /// <summary>Whether the folder holds a bank (its bank file).</summary>
        bool BankExists(string bankPath);

        /// <summary>The attached banks: their folder, id, whether online, used, locked and free bytes.</summary>
        DatabaseBankInfo[] ListBanks();

        void SetBankDescription(string bankPath, string description);

        /// <summary>The description of the bank in the folder of that name, or of that path.</summary>
        string GetBankDescription(string bankFolder);

        void SetBankPassword(string bankPath, string password);

        /// <summary>Applies the limits and archive link of the bank at the configuration's path.</summary>
        void ApplyStorageConfiguration(StorageConfiguration configuration);

        void ApplyCertificate(string certificateXml);

        /// <summary>Starts moving, in the background, the records that the archive links into the bank at destinationBankPath let go.</summary>
        void StartArchiving(string destinationBankPath);

        ArchiveLinkProgress[] GetArchiveProgress();

        RepairStatus GetRepairStatus();

        ITable OpenTable(string tableName);

        void ConfigureTable(TableConfiguration configuration);

        /// <summary>The table's bank (path, id, online, free bytes) with the table's own bytes as used space.</summary>
        DatabaseBankInfo GetTableInfo(string tableName);

        /// <summary>Whether the table or its archives hold records.</summary>
        bool TableHasRecords(string tableName);

        /// <summary>Moves the table's folder of that name in the source bank (where null: the live table) to the destination bank.</summary>
        void MoveTable(string tableName, string sourceBankPath, string destinationBankPath);

        /// <summary>Whether a table in the folder (the bank attached or not) holds records.</summary>
        bool BankHasRecords(string bankPath);

        /// <summary>Deletes the table's records; keepStickerLockedData keeps those that a sticker covers.</summary>
        void DeleteRecords(string tableName, bool keepStickerLockedData);

        /// <summary>Turns the live table into a local archive of the same name, freeing the name for a new live table.</summary>
        void CreateLocalArchive(string tableName);

        /// <summary>Makes the table a local archive of the other table (read with it).</summary>
        void SetArchiveSource(string tableName, string sourceTableName);

        string GetArchiveSource(string tableName);

        void WriteTableMetadataValue(string tableName, string metadataId, string metadataValue);

        string ReadTableMetadataValue(string tableName, string metadataId);

        /// <summary>The recorders that hold parts of the table ("id host:port"); none clears it.</summary>
        void SetTableDistribution(string tableName, string[] servers);

        /// <summary>Puts the sticker on the tables and returns the stickers' new generation.</summary>
        long CreateSticker(string[] tableNames, Sticker sticker);

        void RemoveSticker(string[] tableNames, string stickerId);

        /// <summary>Replaces the stickers of all tables with these.</summary>
        void SetStickers(IEnumerable<ITableStickerData> tables);

        Sticker[] ListStickers(string[] tableNames);

        /// <summary>The bytes of the table's records that the sticker covers.</summary>
        long GetStickerSize(string tableName, string stickerId);
    }

    /// <summary>The attributes with which a connection is opened.</summary>
    public interface IConnectionAttributes { }

    /// <summary>A client of a database server.</summary>
    public interface IClient : IDisposable
    {
        void Open();

        void Close();

        IConnection Connect(IConnectionAttributes connectionAttributes);

        void Disconnect(IConnection connection);
    }

    /// <summary>A client of several database servers.</summary>
    public interface IMultiClient : IDisposable
    {
        void Open();
    }

    /// <summary>A proxy of several database servers.</summary>
    public interface IMultiProxy : IDisposable
    {
        void Start(IServer server, string serverId);

        void Stop();

        bool HasAllServersBeenTriedForSynchronization(string tableName);

        bool IsTableBrowsable(string tableName);

        ITableReadCursor OpenTableReadCursor(string[] tableNames);

        /// <summary>The token with which the proxy reaches the servers of distributed tables.</summary>
        void SetToken(string token);
    }

    /// <summary>A database server.</summary>
    public interface IServer : IDisposable
    {
        /// <summary>Starts the server on the storage that the configuration (XML) names.</summary>
        void Start(string configuration, IValidateTokenHandler validateTokenHandler);

        void Stop();
    }

    /// <summary>A table of a device's recordings.</summary>
    public interface ITable : IDisposable
    {
        ITableWriteCursor OpenTableWriteCursor();

        void CloseTableWriteCursor(ITableWriteCursor cursor);

        void BeginBufferingRecords();

        void CommitRecords(ref DateTime timestamp);

        void ClearBuffer(bool commit);

        void BreakSequence(ref DateTime timestamp);
    }

    /// <summary>A record of a table.</summary>
    public interface IRecord : IDisposable
    {
        DateTime BeginTimestamp { get; }

        DateTime EndTimestamp { get; }

        /// <summary>The bytes of the record's sub records.</summary>
        long Size { get; }

        ISubRecord[] GetSubRecords();

        void SetContent(DateTime beginTimestamp, DateTime endTimestamp);

        void SetContent(IEnumerable<SubRecord> subRecords);
    }

    /// <summary>A sub record of a record.</summary>
    public interface ISubRecord
    {
        DateTime BeginTimestamp { get; }

        DateTime EndTimestamp { get; }

        /// <summary>The sub record's data: each call returns its own buffer, which the caller disposes.</summary>
        ReadOnlySharedBuffer GetUnmanagedData();
    }

    /// <summary>A cursor that reads a table.</summary>
    public interface ITableReadCursor : IDisposable
    {
        int GetColumnId(string columnName);

        DateTime GetCursorTime();

        IRecord[] GetRecords(int[] columnIds, bool findPrevNextFirstColumn, out DateTimeSlice previous, out DateTimeSlice next);

        DateTimeSlice GetTimeSlice(int columnId);

        bool MoveFirst(int columnId);

        bool MoveLast(int columnId);

        bool MoveNext(int columnId);

        bool MovePrevious(int columnId);

        bool MoveTo(int columnId, DateTime timestamp, SearchCriteria searchCriteria);
    }

    /// <summary>A cursor that writes a table.</summary>
    public interface ITableWriteCursor : IDisposable
    {
        /// <summary>A record to write, and whether it continues the sequence before it.</summary>
        public class RecordInfo
        {
            public IRecord record;

            public bool inSequence;

            public RecordInfo(IRecord record, bool inSequence)
            {
                this.record = record;
                this.inSequence = inSequence;
            }
        }

        int GetColumnId(string columnName);

        void AddRecords(int[] columnIds, RecordInfo[] records);
    }

    /// <summary>Reads a table's dump.</summary>
    public interface ITableDumpReader : IDisposable
    {
        int GetNumberOfChunks();

        IChunk GetNextChunk();
    }

    /// <summary>A chunk of a table's dump.</summary>
    public interface IChunk : IDisposable { }

    /// <summary>Writes a table's dump.</summary>
    public interface ITableDumpWriter : IDisposable
    {
        void PutNextChunk(IChunk chunk);
    }

    /// <summary>The stickers (evidence locks) of a table.</summary>
    public interface ITableStickerData
    {
        string TableName { get; }

        IEnumerable<IStickerData> Stickers { get; }
    }

    /// <summary>A sticker (evidence lock): its id and the time it locks.</summary>
    public interface IStickerData
    {
        string Id { get; }

        DateTime StartTime { get; }

        DateTime EndTime { get; }
    }

    /// <summary>A sticker on a table, with its headline, expiry and who added it.</summary>
    public class Sticker : IStickerData
    {
        public string Id { get; set; }

        public string TableName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime ExpiryTime { get; set; }

        public string Headline { get; set; }

        public string AddedBy { get; set; }
    }

    /// <summary>An event of the database: its type, the bank (storage) and table it concerns.</summary>
    public interface IEvent
    {
        /// <summary>The kinds of the database's events.</summary>
        public enum Type
        {
            ArchiveStorageUnavailable,
            ArchiverBegin,
            ArchiverDeviceBegin,
            ArchiverDeviceEnd,
            ArchiverEnd,
            ArchiverError,
            ArchiverStopped,
            CbAudioDataArrived,
            CbMetadataArrived,
            CbVideoDataArrived,
            DatabaseArchiveBackupEnded,
            DatabaseArchiveBackupStarted,
            DatabaseCacheFull,
            DatabaseDBFull,
            DeleteAreaEnd,
            DeleteError,
            EVENT_TYPE_TERMINATION,
            EVENT_TYPE_TIMEOUT,
            EndRepair,
            LiveRecording,
            LiveRecordingStopped,
            MinimumDiskSpaceReached,
            MinimumDiskSpaceReachedDeleteBeforeSetRetentionTime,
            MinimumDiskSpaceReachedFullAutoArchive,
            MovingMediaDestFull,
            RebuildCacheBegin,
            RebuildCacheEnd,
            RebuildCacheFailed,
            RecordTimer,
            RepairCacheCacheMissing,
            RepairTableBegin,
            RepairTableEnd,
            RepairTableFailed,
            RepairTableUnrepairable,
            StartRepair,
            StorageIsFullBegin,
            StorageIsFullDeleteBeforeSetRetentionSize,
            StorageIsFullDeleteBeforeSetRetentionTime,
            StorageIsFullDeleteOldest,
            StorageIsFullFullAutoArchive,
            TableSplitBusy,
            TableSplitDone,
            TableSplitTookLong,
            XmlFileMissing
        }

        Type EventType { get; }

        string BankId { get; }

        string BankDirectory { get; }

        string TableName { get; }

        string TableNameOfArchiveSource { get; }
    }

    /// <summary>Validates the tokens of the database's clients.</summary>
    public interface IValidateTokenHandler
    {
        bool ValidateToken(string tokenRawData);
    }

    /// <summary>How a cursor moves to a time.</summary>
    public enum SearchCriteria
    {
        ExactMatch,
        ExactOrNearestMatch,
        NearestMatch,
        Nearest,
        NearestEarlier,
        NearestLater,
        Previous,
        Next,
        AnteceedingAndSkippingDeleted,
        AnteceedingEqualAndSkippingDeleted,
        RecedingAndSkippingDeleted,
        RecedingEqualAndSkippingDeleted
    }

    /// <summary>The kinds of tables a call concerns (flags, the values of the recorder's MediaDbTableClass).</summary>
    [Flags]
    public enum TableClass
    {
        Table = 1,
        LocalArchivesInSameBank = 2,
        LocalArchivesInOtherBanks = 4,
        StickerLockedData = 16,
        /// <summary>A recording: the table with its local archives.</summary>
        Recording = Table | LocalArchivesInSameBank | LocalArchivesInOtherBanks
    }

    /// <summary>The archive pools.</summary>
    public enum ArchivePoolType
    {
        Video,
        LowPriority,
        HighPriority
    }

    /// <summary>The state of a table's repair: whether it runs, how far it is (percent) and when it began.</summary>
    public class RepairStatus
    {
        public bool IsRepairing { get; set; }

        public int Progress { get; set; }

        public DateTime BeginTime { get; set; }
    }

    /// <summary>The kinds of a table's columns.</summary>
    public enum ColumnType
    {
        MediaColumn,
        SequenceColumn,
        DataColumn,
        DataOfFixedSizeColumn,
        LimitedSequenceColumn
    }

    /// <summary>The progress of an archive link: its source and destination banks and the progress of
    /// each of its pools.</summary>
    public class ArchiveLinkProgress
    {
        public string SourceBankPath { get; set; }

        public string SourceBankID { get; set; }

        public string DestinationBankPath { get; set; }

        public string DestinationBankID { get; set; }

        public ArchivePoolProgress[] PoolProgress { get; set; }
    }

    /// <summary>The progress of an archive pool: which pool, how far (percent) and since when.</summary>
    public class ArchivePoolProgress
    {
        public ArchivePoolType Pool { get; set; }

        public int Progress { get; set; }

        public DateTime BeginTime { get; set; }
    }

    /// <summary>A storage bank's use by a table: used and available bytes, its folder, whether it is
    /// online and the recording server that owns it.</summary>
    public class DatabaseBankInfo
    {
        public ulong UsedSpace { get; set; }

        public ulong AvailableSpace { get; set; }

        public ulong LockedSpace { get; set; }

        public string Path { get; set; }

        public string BankId { get; set; }

        public bool IsOnline { get; set; }

        public Guid RecordingServerId { get; set; }
    }

    /// <summary>The storage configuration of the database.</summary>
    public class StorageConfiguration
    {
        public string Description { get; set; }

        public string Path { get; set; }

        public long MaxSizeInMb { get; set; }

        public int MaxMinutes { get; set; }

        public Schedule Schedule { get; set; }

        /// <summary>Where the storage's older data moves to; null where none.</summary>
        public ArchiveLink ArchiveLink { get; set; }
    }

    /// <summary>The move of a bank's data older than SkipMinutes to the next bank, where so set with
    /// only the first sub record of records at least MinimumMillisecsBetweenRecords apart.</summary>
    public class ArchiveLink
    {
        public int SkipMinutes { get; set; }

        public string SourceBank { get; set; }

        public string DestinationBank { get; set; }

        public bool OnlyFirstSubRecord { get; set; }

        public int MinimumMillisecsBetweenRecords { get; set; }
    }

    /// <summary>The configuration of a table.</summary>
    public class TableConfiguration
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string DataGroupName { get; set; }

        public PrebufferSettings Prebuffer { get; set; }

        public bool AllowPruneDataDuringArchiving { get; set; }
    }

    /// <summary>Where a table keeps its prebuffer, and for how long.</summary>
    public class PrebufferSettings
    {
        public PrebufferMode Mode { get; set; }

        public int MillisecsToKeep { get; set; }

        public bool MonitorLiveTableForOldData { get; set; }
    }

    public enum PrebufferMode
    {
        Off,
        MemoryBuffer,
        DiskBuffer
    }

    /// <summary>A table.</summary>
    public class Table
    {
        private readonly string[] _columnNames;

        public Table(params string[] columnNames)
        {
            _columnNames = columnNames;
        }

        public string[] ListColumnNames() => (string[])_columnNames.Clone();
    }

    /// <summary>A sub record.</summary>
    public class SubRecord : ISubRecord
    {
        private readonly ReadOnlySharedBuffer _data;

        public SubRecord(DateTime beginTimestamp, DateTime endTimestamp, ReadOnlySharedBuffer data)
        {
            BeginTimestamp = beginTimestamp;
            EndTimestamp = endTimestamp;
            _data = data == null ? null : new ReadOnlySharedBuffer(data);
        }

        public DateTime BeginTimestamp { get; }

        public DateTime EndTimestamp { get; }

        public long Size => _data == null ? 0 : (long)_data.Length;

        public ReadOnlySharedBuffer GetUnmanagedData() => _data == null ? null : new ReadOnlySharedBuffer(_data);
    }

    /// <summary>An event of the database.</summary>
    public class Event { }

    /// <summary>The schedule of an archiving.</summary>
    public class Schedule
    {
        public DateTime CreationTime { get; set; }

        public FrequencyType Frequency { get; set; }

        public int FrequencyInterval { get; set; }

        public FrequencyRelativeIntervalType FrequencyRelativeInterval { get; set; }

        public int FrequencyRecurrenceFactor { get; set; }

        public FrequencySubDayType FrequencySubDay { get; set; }

        public int FrequencySubDayInterval { get; set; }

        public TimeSpan ActiveStartTime { get; set; }

        public TimeSpan ActiveEndTime { get; set; }

        public enum FrequencyType
        {
            None,
            Once,
            Daily,
            Weekly,
            Monthly
        }

        public enum FrequencySubDayType
        {
            Unassigned,
            Seconds,
            Minutes,
            Hours
        }

        public enum FrequencyRelativeIntervalType
        {
            Unassigned,
            First,
            Second,
            Third,
            Fourth,
            Last
        }
    }

    /// <summary>Event arguments of the database's events: the event itself, whose bank the receiver may
    /// rewrite (the recorder names a bank by its storage).</summary>
    public class MediaDbEventArgs : EventArgs, IEvent
    {
        public MediaDbEventArgs(IEvent.Type eventType, string bankId, string bankDirectory, string tableName, string tableNameOfArchiveSource)
        {
            EventType = eventType;
            BankId = bankId;
            BankDirectory = bankDirectory;
            TableName = tableName;
            TableNameOfArchiveSource = tableNameOfArchiveSource;
        }

        public IEvent.Type EventType { get; }

        public string BankId { get; set; }

        public string BankDirectory { get; }

        public string TableName { get; }

        public string TableNameOfArchiveSource { get; }
    }

    /// <summary>A failure of the database.</summary>
    [Serializable]
    public class DatabaseException : Exception
    {
        public DatabaseException() { }

        public DatabaseException(string message) : base(message) { }

        public DatabaseException(string message, Exception inner) : base(message, inner) { }

        protected DatabaseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>A failure of a table.</summary>
    [Serializable]
    public class TableException : DatabaseException
    {
        public TableException(string message) : base(message) { }
    }

    /// <summary>A failure to read a table's dump.</summary>
    [Serializable]
    public class TableDumpReaderException : DatabaseException
    {
        public TableDumpReaderException(string message) : base(message) { }
    }

    /// <summary>A failure to write a table's dump.</summary>
    [Serializable]
    public class TableDumpWriterException : DatabaseException
    {
        public TableDumpWriterException(string message) : base(message) { }
    }

    /// <summary>A failure to add records to a table.</summary>
    [Serializable]
    public class AddRecordsException : DatabaseException
    {
        public AddRecordsException(string message) : base(message) { }
    }

    /// <summary>A failure to connect to a database server.</summary>
    [Serializable]
    public class ConnectionException : DatabaseException
    {
        public ConnectionException(string message) : base(message) { }
    }
}
