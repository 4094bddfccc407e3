using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// A collection of Data distribution objects, available through the ConfigurationManager class
    /// </summary>
    public class DeviceDataDistributionCollection : IEnumerable<DeviceDataDistributionEntry>
    {
        private ConfigurationManager configurationManager;
        private RollbackDictionary<DeviceDataDistributionKey, DeviceDataDistributionEntry> dictionary;

        /// <summary>
        /// Initializes a new instance of the DeviceDataDistributionCollection class.
        /// </summary>
        public DeviceDataDistributionCollection(ConfigurationManager configurationManager)
        {
            // The manager is needed both for the rollback dictionary and to load the table, so
            // null is rejected straight away.
            if (configurationManager == null) throw new ArgumentNullException("configurationManager");

            this.configurationManager = configurationManager;
            // The dictionary is given the manager and this collection, so that it can follow the
            // manager's accept and reject of changes.
            dictionary = new RollbackDictionary<DeviceDataDistributionKey, DeviceDataDistributionEntry>(this.configurationManager, this);

            ConfigurationDataSet.DeviceDataDistributionDataTable table = configurationManager.Dataset.DeviceDataDistribution;
            // The table is made sure to be filled before the rows are read. Otherwise the
            // collection could start out empty.
            this.configurationManager.EnsureTableDataLoaded(table);
            foreach (ConfigurationDataSet.DeviceDataDistributionRow row in table)
            {
                var item = new DeviceDataDistributionEntry(this.configurationManager, row);
                // Entries are keyed by recorder and track, so each pair can appear only once. Two
                // rows with the same pair make Add fail while the collection is being built.
                DeviceDataDistributionKey key = new DeviceDataDistributionKey(item.RecorderId, item.TrackId);
                dictionary.Add(key, item);
            }
        }

        /// <summary>Removes a Data distribution entry from the collection, and from the configuration.</summary>
        /// <param name="item">The item to remove</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the argument is null.</exception>
        public void Remove(DeviceDataDistributionEntry item)
        {
            if (item == null) throw new ArgumentNullException("item");

            // The key is rebuilt from the entry's current row values. It only finds the dictionary
            // slot if those ids are the same as when the entry was added.
            DeviceDataDistributionKey key = new DeviceDataDistributionKey(item.RecorderId, item.TrackId);
            dictionary.Remove(key);
            // The row is marked deleted rather than dropped, so it is written out on accept and
            // can be restored on reject.
            item.DataRow.Delete();
        }

        /// <summary>
        /// Remove all Data distribution entries that target the specified device
        /// </summary>
        /// <param name="device">The device</param>
        public void RemoveByDevice(Device device)
        {
            if (device == null) throw new ArgumentNullException("device");

            // ToArray takes a snapshot of the matches first, because Remove changes the dictionary
            // that this enumeration reads from.
            foreach (DeviceDataDistributionEntry item in this.Where(i => i.DeviceId == device.ID).ToArray())
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Remove all Data distribution entries that target the specified recorder
        /// </summary>
        /// <param name="recorder">The recorder</param>
        public void RemoveByRecorder(Recorder recorder)
        {
            if (recorder == null) throw new ArgumentNullException("recorder");

            // A snapshot is taken here for the same reason as in RemoveByDevice: Remove changes
            // the dictionary while it is being enumerated.
            foreach (DeviceDataDistributionEntry item in this.Where(i => i.RecorderId == recorder.ID).ToArray())
            {
                Remove(item);
            }
        }

        public IEnumerator<DeviceDataDistributionEntry> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        private struct DeviceDataDistributionKey
        {
            private Guid RecorderId;
            private Guid TrackId;

            public DeviceDataDistributionKey(Guid recorderId, Guid trackId)
            {
                this.RecorderId = recorderId;
                this.TrackId = trackId;
            }

            public override int GetHashCode()
            {
                // The recorder hash is multiplied by 397 before the XOR. This way, swapping the
                // recorder and track ids usually gives a different hash: for hashes 1 and 2 the
                // result is 397 ^ 2 = 399, while for 2 and 1 it is 794 ^ 1 = 795.
                return this.RecorderId.GetHashCode() * 397 ^ this.TrackId.GetHashCode();
            }
        }
    }

    /// <summary>
    /// A specialized part of the configuration for how much data a recording track on a device should have
    /// </summary>
    public class DeviceDataDistributionEntry : IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.DeviceDataDistributionRow _datarow;

        public DeviceDataDistributionEntry(ConfigurationManager configurationManager, ConfigurationDataSet.DeviceDataDistributionRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// Gets the Id of the device this data distribution targets
        /// </summary>
        public Guid DeviceId
        {
            [DebuggerStepThrough]
            get { return new Guid(_datarow.device_id); }
        }

        /// <summary>
        /// Gets the Id of the recorder where the data is stored
        /// </summary>
        public Guid RecorderId
        {
            [DebuggerStepThrough]
            get { return new Guid(_datarow.recorder_id); }
        }

        /// <summary>
        /// Gets the Id of the track this data distribution targets
        /// </summary>
        public Guid TrackId
        {
            [DebuggerStepThrough]
            get { return _datarow.track_id; }
        }


        #region Implementation of IConfigurationItemRow

        /// <summary>
        /// Gets the datarow the class is based upon
        /// </summary>
        public System.Data.DataRow DataRow
        {
            get { return _datarow; }
        }

        #endregion
    }
}
