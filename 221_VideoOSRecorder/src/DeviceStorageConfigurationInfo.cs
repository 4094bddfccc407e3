/*
 * Combines one device's storage settings with the recording storage it belongs to and its tracks.
 * DeviceId, DeviceType and Name are not stored here; they are read through from the
 * RecordingStorageDeviceConfigurationInfo. Tracks keeps the caller's sequence reference as given,
 * without enumerating it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class DeviceStorageConfigurationInfo
    {
        /// <summary>
        /// These delegate to the device info, so a null device info given to the constructor only
        /// shows up when one of them is read.
        /// </summary>
        public Guid DeviceId { get { return this.RecordingStorageDeviceConfigurationInfo.DeviceId; } }
        public string DeviceType { get { return this.RecordingStorageDeviceConfigurationInfo.DeviceType; } }
        public string Name { get { return this.RecordingStorageDeviceConfigurationInfo.Name; } }
        public IEnumerable<Track> Tracks { get; private set; }
        public RecordingStorageConfigurationInfo RecordingStorageConfigurationInfo { get; private set; }
        public RecordingStorageDeviceConfigurationInfo RecordingStorageDeviceConfigurationInfo { get; private set; }

        internal DeviceStorageConfigurationInfo(RecordingStorageConfigurationInfo recordingStorageConfigurationInfo, RecordingStorageDeviceConfigurationInfo recordingStorageDeviceConfigurationInfo, IEnumerable<Track> tracks)
        {
            this.RecordingStorageConfigurationInfo = recordingStorageConfigurationInfo;
            this.RecordingStorageDeviceConfigurationInfo = recordingStorageDeviceConfigurationInfo;
            Tracks = tracks;
        }

        /// <summary>
        /// Builds both parts through their own FromDataRow methods, which throw
        /// ArgumentNullException for a null row. tracks is passed through without a check.
        /// </summary>
        public static DeviceStorageConfigurationInfo FromDataRows(ConfigurationDataSet.RecordingStorageRow recordingStorageRow, ConfigurationDataSet.RecordingStorageDeviceRow recordingStorageDeviceRow, ConfigurationDataSet.DevicesRow devicesRow, IEnumerable<Track> tracks)
        {
            return new DeviceStorageConfigurationInfo(
                RecordingStorageConfigurationInfo.FromDataRow(recordingStorageRow),
                RecordingStorageDeviceConfigurationInfo.FromDataRow(recordingStorageDeviceRow, devicesRow),
                tracks);
        }
    }
}
