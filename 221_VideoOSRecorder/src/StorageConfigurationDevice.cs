/*
 * Pairs a recording storage configuration with a storage device configuration as two independently
 * settable properties.
 */
using VideoOS.Common.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class StorageConfigurationDevice
    {
        public RecordingStorageConfigurationInfo RecordingStorage { get; set; }
        public RecordingStorageDeviceConfigurationInfo Device { get; set; }
    }
}
