/*
 * Registry of which storage holds each live table. Table ids are registered per storage in
 * batches, removed one at a time, and listed per storage.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for table storage information
    /// </summary>
    internal interface ILiveTableStorageInfo
    {
        void RegisterLiveTablesInStorage(IEnumerable<Guid> tableIds, Guid storageId);
        void RemoveLiveTableRegistration(Guid tableId);
        IEnumerable<Guid> FindLiveTablesInStorage(Guid storageId);
    }
}
