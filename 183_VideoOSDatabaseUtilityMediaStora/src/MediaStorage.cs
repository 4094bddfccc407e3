// The managed face of the media-storage database reader. The native storage engine that reads a
// bank's tables and their media cannot be had, so this is a plain stand-in: a bank shows no tables
// and a database does not open, which the callers report as their own error state.
using System;
using System.Collections.Generic;
using VideoOS.DatabaseUtility;

namespace VideoOS.DatabaseUtility.MediaStorage
{
    /// <summary>
    /// One table of a bank: a device's live table or one of its archives.
    /// </summary>
    public class TableInfo
    {
        public string Name { get; }
        public string Path { get; }

        public TableInfo(string name, string path)
        {
            Name = name;
            Path = path;
        }

        // What the engine reads from a table's header; the stand-in reads none (it creates no tables).
        public string BankPath { get; set; }
        public string Description { get; set; }
        public TimeSlice TimeSlice { get; set; }
        public bool Exists { get; set; }
        public bool IsEmpty { get; set; }
        public bool IsVirtualTable { get; set; }
        public bool NeedsRepair { get; set; }
        public bool ReexportPossible { get; set; }
        public SignStatusType SignStatus { get; set; }

        public string GetMetaDataValue(string key)
        {
            return null;
        }
    }

    /// <summary>
    /// The tables of the bank at a storage location, each live table with its archive tables.
    /// </summary>
    public class BankInfo : IDisposable
    {
        public string Path { get; }
        public bool Encrypted { get; }
        public Dictionary<TableInfo, List<TableInfo>> ArchiveMap { get; } = new Dictionary<TableInfo, List<TableInfo>>();

        public BankInfo(string path)
        {
            Path = path;
        }

        public BankInfo(string path, string password) : this(path)
        {
        }

        /// <summary>
        /// The stand-in's banks are not encrypted, so no password applies (the engine's own error for that).
        /// </summary>
        public static bool IsPasswordValid(string path, string password)
        {
            throw new MediaStorageUtilityException(MediaStorageUtilityException.ErrorCode.BankNotEncrypted, "The bank is not encrypted");
        }

        /// <summary>
        /// Nothing of an unencrypted bank needs decrypting.
        /// </summary>
        public static bool CanDecryptData(string path)
        {
            return true;
        }

        /// <summary>
        /// The key table of the device table of that name; the stand-in's bank holds none, so it does not exist.
        /// </summary>
        public TableInfo FindKeyTable(string tableName)
        {
            return new TableInfo(tableName, Path);
        }

        public bool TableExists(TableInfo table)
        {
            return table != null && table.Exists;
        }

        /// <summary>
        /// The tables of the key table that need repair: none in a bank without tables.
        /// </summary>
        public IList<TableInfo> GetCorruptedTables(TableInfo keyTable)
        {
            return new List<TableInfo>();
        }

        public SignStatusType GetOverallSigningStatus(TableInfo keyTable)
        {
            return keyTable != null ? keyTable.SignStatus : SignStatusType.NotSigned;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Repairs the given tables of a bank; without the engine no table is repaired. TotalProgress is in percent.
    /// </summary>
    public class MediaStorageRepair
    {
        private readonly IList<TableInfo> _tables;

        public MediaStorageRepair(IList<TableInfo> tables)
        {
            _tables = tables;
        }

        public int TotalProgress { get; private set; }

        public void Repair(out IList<TableInfo> repairedTables)
        {
            repairedTables = new List<TableInfo>();
            TotalProgress = 100;
        }
    }

    /// <summary>
    /// The media and sequence database of the given tables, opened with the bank's password.
    /// </summary>
    public class MediaStorageDatabase : IDatabaseMetaData
    {
        private readonly TableInfo[] _tables;

        public MediaStorageDatabase(TableInfo[] tables, bool includeArchives, string password)
        {
            _tables = tables;
        }

        public bool Open()
        {
            return false;
        }

        public bool IsOpen()
        {
            return false;
        }

        public bool Close()
        {
            return true;
        }

        public SequencesResponse[] SequencesGetAroundWithSpan(SequenceType sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            throw new UtilityException("The database is not open");
        }

        public TimelineResponse[] GetTimeLineInformation(MediaType mediaType, TimeLineInformationType activityType, DateTime beginTime, TimeSpan resolution, int count)
        {
            throw new UtilityException("The database is not open");
        }

        public void Dispose()
        {
        }
    }
}
