/*
 * Keeps an in-memory index of device privacy mask rows from the configuration dataset. Entries are
 * keyed by device id plus the row's last-modified time and held in a rollback-aware dictionary.
 * The constructor wraps every row already in the table, and AddNew adds a fresh row and wraps it.
 * When a device has no cached entry and the manager allows dynamic loading, its rows are fetched
 * through the manager's data loader. They are imported into the shared table with event handling
 * off and load mode on, then wrapped. RemoveByDevice deletes each matching row and drops its
 * entry.
 */
using Calbevia.UtilityLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    internal class DevicePrivacyMaskItems
    {
        /// <summary>
        /// Fixed LastModified value for every row created by AddNew; AdjustToUniversal makes it a
        /// UTC DateTime. The key pairs device id with this time, so a second AddNew for the same
        /// device gives a key that already exists, and that call fails instead of adding another
        /// entry.
        /// </summary>
        private DateTime initialTime = DateTime.Parse("1980-01-01T10:00:00Z", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        private ConfigurationManager configurationManager;

        /// <summary>
        /// Key equality comes from the struct's default field-wise Equals, since
        /// DevicePrivacyMaskKey overrides only GetHashCode; one device can own several entries with
        /// different times.
        /// </summary>
        private RollbackDictionary<DevicePrivacyMaskKey, DevicePrivacyMask> dictionary;

        public DevicePrivacyMaskItems(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;

            dictionary = new RollbackDictionary<DevicePrivacyMaskKey, DevicePrivacyMask>(configurationManager, this);

            foreach (ConfigurationDataSet.DevicePrivacyMaskRow row in this.configurationManager.Dataset.DevicePrivacyMask.Rows)
            {
                AddItem(row);
            }
        }

        public void AddNew(Guid IDDevice)
        {
            // The new row gets the device id as a string, and an empty string and false for its
            // other two columns; it goes into the shared table before being wrapped.
            ConfigurationDataSet.DevicePrivacyMaskRow row = configurationManager.Dataset.DevicePrivacyMask.AddDevicePrivacyMaskRow(initialTime, IDDevice.ToString(), string.Empty, false);
            AddItem(row);
        }

        private DevicePrivacyMask AddItem(ConfigurationDataSet.DevicePrivacyMaskRow row)
        {
            var dpm = new DevicePrivacyMask(row);
            dictionary.Add(new DevicePrivacyMaskKey(dpm.IDDevice, dpm.ModifiedTime), dpm);
            return dpm;
        }

        public void RemoveByDevice(Guid deviceId)
        {
            // GetDevicePrivacyMasks returns a separate list, possibly after loading from the
            // server, so entries can be removed from the dictionary while this loop runs.
            foreach (var item in GetDevicePrivacyMasks(deviceId))
            {
                // The key is built before Delete because the wrapper's properties read the row,
                // whose values can no longer be read once deleted.
                DevicePrivacyMaskKey key = new DevicePrivacyMaskKey(item.IDDevice, item.ModifiedTime);
                item.DataRow.Delete();
                dictionary.Remove(key);
            }
        }

        private IEnumerable<DevicePrivacyMask> GetDevicePrivacyMasks(Guid deviceId)
        {
            List<DevicePrivacyMask> result = new List<DevicePrivacyMask>();
            var currentRows = dictionary.Where(kvp => kvp.Key.DeviceId == deviceId).Select(kvp => kvp.Value);
            if (currentRows.Any())
            {
                result.AddRange(currentRows);
                return result;
            }
            // Without dynamic loading an uncached device simply yields an empty list.
            if (configurationManager.UseDynamicLoad == false)
            {
                return result;
            }
            using (var loadedData = configurationManager.dataLoader.GetDevicePrivacyMaskByDeviceIds(new Guid[] { deviceId }))
            {
                // Event handling is off and the table is in load mode only for the import; both
                // are switched back at the end of the block.
                configurationManager.DisableEventHandling = true;
                configurationManager.BeginLoadData(configurationManager.Dataset.DevicePrivacyMask);

                foreach (var row in loadedData.DevicePrivacyMask.Rows.Cast<ConfigurationDataSet.DevicePrivacyMaskRow>())
                {
                    configurationManager.Dataset.DevicePrivacyMask.ImportRow(row);
                    // ImportRow adds a copy, so the copy now in the shared table is found again by
                    // its LastModified and IDDevice key and wrapped, rather than the row of the
                    // loaded set that the using block disposes.
                    ConfigurationDataSet.DevicePrivacyMaskRow existingRow = configurationManager.Dataset.DevicePrivacyMask.FindByLastModifiedIDDevice(row.LastModified, row.IDDevice);
                    var dpm = AddItem(existingRow);
                    result.Add(dpm);
                }
                configurationManager.EndLoadData(configurationManager.Dataset.DevicePrivacyMask);
                configurationManager.DisableEventHandling = false;

            }

            return result;
        }

        /// <summary>
        /// Loads every listed device that is not yet cached; if none are missing it does nothing, but any
        /// uncached ids with dynamic loading off throw ConfigurationItemNotFoundException.
        /// </summary>
        public void EnsureDevicePrivacyMaskItemsLoaded(Guid[] deviceIds)
        {
            // Keeps only ids with no cached entry at all, scanning the whole dictionary per id; a
            // device with any cached mask is skipped.
            List<Guid> toLookupIds = new List<Guid>(deviceIds.Where(id => !dictionary.Any(kvp => kvp.Key.DeviceId == id)));
            if (toLookupIds.Count > 0)
            {
                if (!configurationManager.UseDynamicLoad)
                {
                    throw ConfigurationItemNotFoundException.Create(typeof(DevicePrivacyMask));
                }
                // Ids go to the loader in batches of at most 400: for 950 ids, start runs 0, 400,
                // 800 with sizes 400, 400 and 150, then 1200 ends the loop.
                int batchSize = 400;
                int start = 0;
                while (start < toLookupIds.Count)
                {
                    int count = toLookupIds.Count - start;
                    int size = count > batchSize ? batchSize : count;
                    Guid[] subData = new Guid[size];
                    toLookupIds.CopyTo(start, subData, 0, size);
                    using (var loadedData = configurationManager.dataLoader.GetDevicePrivacyMaskByDeviceIds(subData))
                    {
                        configurationManager.DisableEventHandling = true;
                        configurationManager.BeginLoadData(configurationManager.Dataset.DevicePrivacyMask);

                        foreach (var row in loadedData.DevicePrivacyMask.Rows.Cast<ConfigurationDataSet.DevicePrivacyMaskRow>())
                        {
                            DevicePrivacyMaskKey key = new DevicePrivacyMaskKey(new Guid(row.IDDevice), row.LastModified);
                            // Rows whose key is already cached, such as repeats from an id listed
                            // twice, are not imported again, so AddItem never meets a duplicate
                            // key here.
                            if (!dictionary.ContainsKey(key))
                            {
                                configurationManager.Dataset.DevicePrivacyMask.ImportRow(row);
                                ConfigurationDataSet.DevicePrivacyMaskRow existingRow = configurationManager.Dataset.DevicePrivacyMask.FindByLastModifiedIDDevice(row.LastModified, row.IDDevice);
                                AddItem(existingRow);
                            }
                        }
                        configurationManager.EndLoadData(configurationManager.Dataset.DevicePrivacyMask);
                        configurationManager.DisableEventHandling = false;
                    }
                    start = start + batchSize;
                }
            }
        }

        private struct DevicePrivacyMaskKey
        {
            public Guid DeviceId { get; private set; }
            public DateTime ModifiedTime { get; private set; }

            public DevicePrivacyMaskKey(Guid deviceId, DateTime modifiedTime) : this()
            {
                DeviceId = deviceId;
                ModifiedTime = modifiedTime;
            }

            public override int GetHashCode()
            {
                // Sums the two hashes; int addition wraps on overflow in the default unchecked
                // context.
                return DeviceId.GetHashCode() + ModifiedTime.GetHashCode();
            }
            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{{DeviceId: {0}; Time: {1}}}",
                    DeviceId.ToString(), ModifiedTime.ToString(CultureInfo.InvariantCulture));
            }
        }
        private class DevicePrivacyMask : IConfigurationItemRow
        {
            private ConfigurationDataSet.DevicePrivacyMaskRow datarow;

            public DevicePrivacyMask(ConfigurationDataSet.DevicePrivacyMaskRow row)
            {
                datarow = row;
            }

            public DataRow DataRow
            {
                [DebuggerStepThrough]
                get { return datarow; }
            }

            /// <summary>
            /// Parsed from the row's string column on every read; a value that is not a GUID string
            /// makes the Guid constructor throw FormatException.
            /// </summary>
            public Guid IDDevice
            {
                [DebuggerStepThrough]
                get { return new Guid(datarow.IDDevice); }
            }

            public DateTime ModifiedTime
            {
                [DebuggerStepThrough]
                get
                {
                    return datarow.LastModified;
                }
            }
        }
    }
}
