using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Pairs a recording storage device row with the device row that holds its archive storage
    /// settings; both rows belong to the owner's private data set copy.
    /// </summary>
    public class RecordingStorageDeviceConfiguration
    {
        public ConfigurationDataSet.DevicesRow Device { get; set; }
        public ConfigurationDataSet.RecordingStorageDeviceRow RecordingStorageDevice { get; set; }
    }

    /// <summary>
    /// Snapshot of recording and archive storage settings; every row is copied into a private
    /// ConfigurationDataSet, so later edits to the source rows do not reach this object.
    /// </summary>
    public class RecordingStorageConfiguration
    {
        private ConfigurationDataSet configurationDataSetCopy;

        private List<RecordingStorageDeviceConfiguration> recordingStorageDeviceList;
        /// <summary>
        /// Returns the live list without a copy; callers must not cast it back and change it.
        /// </summary>
        public IEnumerable<RecordingStorageDeviceConfiguration> RecordingStorageDevices
        {
            get
            {
                return recordingStorageDeviceList;
            }
        }
        
        /// <summary>
        /// Adds a copy of a Recording Storage Device configuration
        /// </summary>
        /// <param name="recordingStorageDeviceRow">
        /// The Recording Storage Device configuration
        /// </param>
        /// <param name="deviceRow">
        /// The device configuration for the video storage device
        /// </param>
        public void AddRecordingStorageDevice(ConfigurationDataSet.RecordingStorageDeviceRow recordingStorageDeviceRow, ConfigurationDataSet.DevicesRow deviceRow)
        {
            if (recordingStorageDeviceRow == null)
            {
                throw new ArgumentNullException("recordingStorageDeviceRow");
            }

            if (deviceRow == null)
            {
                throw new ArgumentNullException("deviceRow");
            }

            // LoadDataRow with acceptChanges true copies the values and marks the row Unchanged;
            // if the table has a primary key, a row with the same key updates the existing copy
            // rather than adding a second one, though the list still gains a new entry.
            var recordingStorageDevice = new RecordingStorageDeviceConfiguration();
            // copy the recording storage row
            recordingStorageDevice.RecordingStorageDevice = (ConfigurationDataSet.RecordingStorageDeviceRow)configurationDataSetCopy.RecordingStorageDevice.LoadDataRow(recordingStorageDeviceRow.ItemArray, true);
            
            // and the device that contains archive storage configuration
            recordingStorageDevice.Device = (ConfigurationDataSet.DevicesRow)configurationDataSetCopy.Devices.LoadDataRow(deviceRow.ItemArray, true);

            recordingStorageDeviceList.Add(recordingStorageDevice);
        }

        private ConfigurationDataSet.RecordingStorageRow recordingStorageRow;
        /// <summary>
        /// Gets or sets the recording storage configuration as a <see cref="ConfigurationDataSet.RecordingStorageRow"/>.
        /// </summary>
        public ConfigurationDataSet.RecordingStorageRow RecordingStorage
        {
            get
            {
                return recordingStorageRow;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Each assignment loads into the same copied table, so the property always refers
                // to the newest copy; a null value throws and the previous row is kept.
                recordingStorageRow = (ConfigurationDataSet.RecordingStorageRow)configurationDataSetCopy.RecordingStorage.LoadDataRow(value.ItemArray, true);
            }
        }

        /// <summary>
        /// Gets the archive storages configuration as a read only collection of <see cref="ConfigurationDataSet.ArchiveStorageRow"/>.
        /// </summary>
        private List<ConfigurationDataSet.ArchiveStorageRow> archiveStorageList;
        /// <summary>
        /// Exposed as read only, but the object returned is the live list.
        /// </summary>
        public IReadOnlyCollection<ConfigurationDataSet.ArchiveStorageRow> ArchiveStorages
        {
            get
            {
                return archiveStorageList;
            }
        }

        /// <summary>
        /// Add a copy of the Archive Storage configuration row to the read only collection <see cref="ArchiveStorages"/>.
        /// </summary>
        /// <param name="archiveStorageRow">
        /// The archive storage configuration.
        /// </param>
        public void AddArchiveStorage(ConfigurationDataSet.ArchiveStorageRow archiveStorageRow)
        {
            if (archiveStorageRow == null)
            {
                throw new ArgumentNullException("archiveStorageRow");
            }

            // copy the archive storage row
            var copy = (ConfigurationDataSet.ArchiveStorageRow)configurationDataSetCopy.ArchiveStorage.LoadDataRow(archiveStorageRow.ItemArray, true);
            
            archiveStorageList.Add(copy);
        }

        public RecordingStorageConfiguration()
        {
            // The data set must exist before any Add method or the RecordingStorage setter runs,
            // because each of them loads rows into it.
            configurationDataSetCopy = new ConfigurationDataSet();
            recordingStorageDeviceList = new List<RecordingStorageDeviceConfiguration>();
            archiveStorageList = new List<ConfigurationDataSet.ArchiveStorageRow>();
        }
    }
}
