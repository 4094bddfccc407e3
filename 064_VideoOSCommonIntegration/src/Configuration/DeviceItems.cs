using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// The devices of the configuration by id, as the hardware items hold the hardware: a device
    /// that is not in the dataset is loaded from the loader when the configuration loads
    /// dynamically. The Device objects are the ones of <see cref="ConfigurationManager.Devices"/>.
    /// </summary>
    internal class DeviceItems
    {
        private readonly ConfigurationManager configurationManager;

        public DeviceItems(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
        }

        /// <summary>
        /// The devices of the given ids; an id that is found nowhere throws
        /// ConfigurationItemNotFoundException when throwIfMissing is set and is skipped otherwise.
        /// </summary>
        public IEnumerable<Device> GetDevicesByDeviceIds(Guid[] deviceIds, bool throwIfMissing)
        {
            Guid[] missing = deviceIds.Where(id => configurationManager.Devices[id] == null).Distinct().ToArray();
            if (missing.Length > 0 && configurationManager.UseDynamicLoad)
            {
                using (ConfigurationDataSet loaded = configurationManager.dataLoader.GetDevicesByDeviceIds(missing))
                {
                    Import(loaded);
                }
            }

            List<Device> result = new List<Device>();
            foreach (Guid id in deviceIds)
            {
                Device device = configurationManager.Devices[id];
                if (device != null)
                {
                    result.Add(device);
                }
                else if (throwIfMissing)
                {
                    throw ConfigurationItemNotFoundException.CreateWithId(typeof(Device), id);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the devices of a recorder's hardware, when the configuration loads dynamically.
        /// </summary>
        public void LoadDevicesByRecorderId(Guid recorderId)
        {
            if (!configurationManager.UseDynamicLoad)
            {
                return;
            }
            using (ConfigurationDataSet loaded = configurationManager.dataLoader.GetDevicesByRecorderId(recorderId))
            {
                Import(loaded);
            }
        }

        private void Import(ConfigurationDataSet loaded)
        {
            ConfigurationDataSet.DevicesDataTable table = configurationManager.Dataset.Devices;
            configurationManager.DisableEventHandling = true;
            configurationManager.BeginLoadData(table);
            try
            {
                foreach (ConfigurationDataSet.DevicesRow row in loaded.Devices.Rows)
                {
                    if (configurationManager.Devices[new Guid(row.IDDevice)] == null)
                    {
                        table.ImportRow(row);
                        configurationManager.Devices.AddLoaded(table.FindByIDDevice(row.IDDevice));
                    }
                }
            }
            finally
            {
                configurationManager.EndLoadData(table);
                configurationManager.DisableEventHandling = false;
            }
        }
    }
}
