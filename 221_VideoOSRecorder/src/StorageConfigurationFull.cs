/*
 * Combines one recording storage with both its archive storages and its device settings. Both
 * collections start empty, and RecordingStorage stays null until it is set.
 */
using System.Collections.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class StorageConfigurationFull
    {
        public RecordingStorageConfigurationInfo RecordingStorage { get; set; }
        public Collection<ArchiveStorageConfigurationInfo> ArchiveStorages { get; } = new Collection<ArchiveStorageConfigurationInfo>();
        public Collection<RecordingStorageDeviceConfigurationInfo> Devices { get; } = new Collection<RecordingStorageDeviceConfigurationInfo>();
    }
}
