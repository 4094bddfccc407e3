/*
 * Pairs one recording storage with the device settings that use it. Devices is created up front,
 * and only its contents change.
 */
using System.Collections.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class StorageConfigurationFailover
    {
        public RecordingStorageConfigurationInfo RecordingStorage { get; set; }
        public Collection<RecordingStorageDeviceConfigurationInfo> Devices { get; } = new Collection<RecordingStorageDeviceConfigurationInfo>();
    }
}
