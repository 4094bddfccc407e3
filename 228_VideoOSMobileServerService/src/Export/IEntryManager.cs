/*
 * Contract for export entry management: load entries from a work folder, switch folders, start and
 * stop with a wait timeout, clear, list entry ids by completion, handle chosen entries with
 * progress, and supply a key updater.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.KeyManagement;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.Export
{
    internal interface IEntryManager
    {
        void LoadFromFileStructure(string workPath);
        void ApplyNewWorkFolder(string workPath);
        void Start();
        void StopAndWait(int waitTimeoutMs);
        void Clear();
        IEnumerable<Guid> GetEntriesByState(bool completed);
        void HandleEntries(IEnumerable<Guid> entries, OldFilesConfig entriesConfig, IProgressSet progressSet);
        IKeyUpdater GetKeyChanger();
    }
}
