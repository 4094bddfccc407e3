// Stand-in for the recorder's media database, namespace VideoOS.Database (native storage; assembly VideoOS.Database.MediaDb): its types as the
// recording server (221) names them. WIP: members follow from 221's calls.
using System;

namespace VideoOS.Database
{
    /// <summary>Creates the media database's clients and tables.</summary>
    public interface IMediaDbFactory { }

    /// <summary>A connection to the media database.</summary>
    public interface IConnection : IDisposable { }

    /// <summary>The attributes with which a connection is opened.</summary>
    public interface IConnectionAttributes { }

    /// <summary>A client of a database server.</summary>
    public interface IClient : IDisposable { }

    /// <summary>A client of several database servers.</summary>
    public interface IMultiClient : IDisposable { }

    /// <summary>A proxy of several database servers.</summary>
    public interface IMultiProxy : IDisposable { }

    /// <summary>A database server.</summary>
    public interface IServer : IDisposable { }

    /// <summary>A table of a device's recordings.</summary>
    public interface ITable : IDisposable { }

    /// <summary>A record of a table.</summary>
    public interface IRecord : IDisposable { }

    /// <summary>A sub record of a record.</summary>
    public interface ISubRecord { }

    /// <summary>A cursor that reads a table.</summary>
    public interface ITableReadCursor : IDisposable { }

    /// <summary>A cursor that writes a table.</summary>
    public interface ITableWriteCursor : IDisposable
    {
        /// <summary>A record to write: its columns' data.</summary>
        public class RecordInfo { }
    }

    /// <summary>Reads a table's dump.</summary>
    public interface ITableDumpReader : IDisposable { }

    /// <summary>Writes a table's dump.</summary>
    public interface ITableDumpWriter : IDisposable { }

    /// <summary>The stickers (evidence locks) of a table.</summary>
    public interface ITableStickerData { }

    /// <summary>A sticker (evidence lock).</summary>
    public interface IStickerData { }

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

    /// <summary>The kind of a table.</summary>
    public enum TableClass
    {
        Recording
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

        public string Path { get; set; }

        public bool IsOnline { get; set; }

        public Guid RecordingServerId { get; set; }
    }

    /// <summary>The storage configuration of the database.</summary>
    public class StorageConfiguration { }

    /// <summary>The configuration of a table.</summary>
    public class TableConfiguration { }

    /// <summary>A table.</summary>
    public class Table { }

    /// <summary>A sub record.</summary>
    public class SubRecord { }

    /// <summary>An event of the database.</summary>
    public class Event { }

    /// <summary>The schedule of an archiving.</summary>
    public class Schedule
    {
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
            Minutes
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
    }

    /// <summary>The process's database factory.</summary>
    public class MediaDbFactory { }
}
