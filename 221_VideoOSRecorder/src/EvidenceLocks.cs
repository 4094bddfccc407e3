/*
 * Supplies evidence locks for one table to the VideoOS.Database sticker interface. EvidenceLocks
 * exposes its locks both as EvidenceLock and as IStickerData through Stickers. Each EvidenceLock
 * lower-cases its identifiers when it is built, so comparisons against stored lock data are
 * case-insensitive in effect.
 */
using System;
using System.Collections.Generic;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    internal sealed class EvidenceLocks : ITableStickerData
    {
        public string TableName { get; }

        /// <summary>
        /// Returns the same sequence as Locks, typed as IStickerData through interface covariance,
        /// so no new collection is built.
        /// </summary>
        public IEnumerable<IStickerData> Stickers
        {
            get {
                return Locks;
            }
        }

        public IEnumerable<EvidenceLock> Locks { get; }

        /// <summary>
        /// Keeps the sequence reference as passed, so a lazy sequence is enumerated again on each
        /// read. The table name is not lower-cased here, unlike in EvidenceLock.
        /// </summary>
        public EvidenceLocks(string tableName, IEnumerable<EvidenceLock> evidenceLocks)
        {
            TableName = tableName;
            Locks = evidenceLocks;
        }
    }

    internal sealed class EvidenceLock : IStickerData
    {
        public string Id { get; } // Always lower case
        public DateTime StartTime { get; } // Matching the MediaDB interface
        public DateTime EndTime { get; } // Matching the MediaDB interface
        public string DeviceId { get; } // Always lower case
        public string TableName { get; } // Always lower case

        public EvidenceLock(string id, string deviceId, string tableName, DateTime startTime, DateTime endTime)
        {
            // ToLowerInvariant gives a result that does not depend on the current culture. A null
            // id, device id or table name throws NullReferenceException at these calls.
            Id = id.ToLowerInvariant();
            DeviceId = deviceId.ToLowerInvariant();
            TableName = tableName.ToLowerInvariant();
            StartTime = startTime;
            EndTime = endTime;
        }
    }
}
