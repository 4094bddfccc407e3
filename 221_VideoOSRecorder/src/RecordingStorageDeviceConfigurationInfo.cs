/*
 * Merges per-device recording settings with the device's identity. Id, type and name come from the
 * Devices row, and the three prebuffer settings come from the recording storage device row. Both
 * rows are required. The constructor is internal, so code outside the assembly can get instances
 * only through FromDataRow.
 */
using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class RecordingStorageDeviceConfigurationInfo
    {
        public Guid DeviceId { get; private set; }
        public string DeviceType { get; private set; }
        public string Name { get; private set; }
        public bool PrebufferEnabled { get; private set; }
        public bool PrebufferInMemory { get; private set; }
        public int PrebufferSeconds { get; private set; }

        internal RecordingStorageDeviceConfigurationInfo(Guid deviceId, string deviceType, string name, bool prebufferEnabled, bool prebufferInMemory, int prebufferSeconds)
        {
            this.DeviceId = deviceId;
            this.DeviceType = deviceType;
            this.Name = name;
            this.PrebufferEnabled = prebufferEnabled;
            this.PrebufferInMemory = prebufferInMemory;
            this.PrebufferSeconds = prebufferSeconds;
        }

        public static RecordingStorageDeviceConfigurationInfo FromDataRow(ConfigurationDataSet.RecordingStorageDeviceRow recordingStorageDeviceRow, ConfigurationDataSet.DevicesRow devicesRow)
        {
            // Each row is checked on its own, so the exception names the row that was missing.
            if (recordingStorageDeviceRow == null)
                throw new ArgumentNullException("recordingStorageDeviceRow");
            if (devicesRow == null)
                throw new ArgumentNullException("devicesRow");

            // devicesRow.IDDevice goes through the Guid constructor, which throws on a malformed
            // value.
            return new RecordingStorageDeviceConfigurationInfo(
                new Guid(devicesRow.IDDevice),
                devicesRow.DeviceType,
                devicesRow.Name,
                recordingStorageDeviceRow.prebuffer_enabled,
                recordingStorageDeviceRow.prebuffer_in_memory,
                recordingStorageDeviceRow.prebuffer_seconds);
        }
    }
}
