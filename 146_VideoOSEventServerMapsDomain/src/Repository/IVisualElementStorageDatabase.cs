/*
 * Shared in-memory store of element storages behind a lock with read, upgradeable-read and write
 * modes. It holds several lookup tables, per-type timestamps, a deleted list, Guid-keyed display
 * data and a save flag. VisualElementAccessManager reads it under the read lock and changes it
 * under the write lock.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementStorageDatabase
    {
        void EnterReadLock();

        void EnterUpgradeableReadLock();

        void EnterWriteLock();

        void ExitReadLock();

        void ExitUpgradeableReadLock();

        void ExitWriteLock();

        /// <summary>
        /// Keyed by element id, then by owner id, so one element id can map to several stored
        /// copies.
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> Elements { get; }

        Dictionary<string, Dictionary<string, IVisualElementStorage>> OwnerElements { get; }

        /// <summary>
        /// Looked up by an element's id to find the elements restamped along with that element.
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> RelationElements { get; }

        Dictionary<string, IVisualElementStorage> RootElements { get; }

        Dictionary<string, Dictionary<string, IVisualElementStorage>> ForeignRelationElements { get; }

        Dictionary<string, Dictionary<string, IVisualElementStorage>> CyclicElements { get; }

        Dictionary<Guid, DateTime> TypeTimestamps { get; }

        List<IVisualElementStorage> DeletedElements { get; }

        void UpdateDisplayData(Guid id, string data);

        void DeleteDisplayData(Guid id);

        string GetDisplayData(Guid id);

        bool ShouldSave { get; set; }
    }
}
