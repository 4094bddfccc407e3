/*
 * Pairs one recording storage with its archive storages. The collection is created once and cannot
 * be replaced, only filled.
 */
using System.Collections.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class StorageConfigurationBanks
    {
        public RecordingStorageConfigurationInfo RecordingStorage { get; set; }
        public Collection<ArchiveStorageConfigurationInfo> ArchiveStorages { get; } = new Collection<ArchiveStorageConfigurationInfo>();
    }
}
