using System;
using System.Data;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Represents a Recorder Plugin enabled or disable for a Device.
    /// </summary>
    public class DeviceRecorderPlugin : IConfigurationItemRow
    {
        private ConfigurationManager configurationManager;
        private ConfigurationDataSet.RecorderPluginDeviceRow datarow;

        /// <summary>
        /// Initializes an instance of the DeviceRecorderPlugin class.
        /// </summary>
        /// <param name="configurationManager">Central class for accessing configuration.</param>
        /// <param name="row">Configuration dataset row for the recorder plugin device.</param>
        public DeviceRecorderPlugin(ConfigurationManager configurationManager, ConfigurationDataSet.RecorderPluginDeviceRow row)
        {
            this.configurationManager = configurationManager;
            // The row is kept by reference. The setters below write straight into the shared data
            // set.
            datarow = row;
        }

        #region IConfigurationItemRow Members

        /// <summary>
        /// Access to raw configuration dataset.
        /// </summary>
        public DataRow DataRow { [DebuggerStepThrough] get { return datarow; } }

        #endregion

        /// <summary>
        /// The order when the recorder plugins are running.
        /// Different plugins can be running for a device (combinations).
        /// </summary>
        public int ProcessOrder { [DebuggerStepThrough] get { return datarow.ProcessOrder; } [DebuggerStepThrough] set { datarow.ProcessOrder = value; } }

        /// <summary>
        /// The device id where the recorder plugin is installed.
        /// </summary>
        public Guid IDDevice { [DebuggerStepThrough] get { return new Guid(datarow.IDDevice); } [DebuggerStepThrough] set { datarow.IDDevice = value.ToString(); } }

        /// <summary>
        /// The recorder plugin id being installed.
        /// </summary>
        public Guid IDRecorderPlugin { [DebuggerStepThrough] get { return new Guid(datarow.IDRecorderPlugin); } [DebuggerStepThrough] set { datarow.IDRecorderPlugin = value.ToString(); } }

        /// <summary>
        /// The recorder plugin is enabled or disabled.
        /// </summary>
        public bool Enabled { [DebuggerStepThrough] get { return datarow.Enabled; } [DebuggerStepThrough] set { datarow.Enabled = value; } }

        /// <summary>
        /// The recorder plugin specific settings.
        /// </summary>
        public string Settings { [DebuggerStepThrough] get { return datarow.Settings; } [DebuggerStepThrough] set { datarow.Settings = value; } }

        /// <summary>
        /// Returns a RecorderPlugin object.
        /// </summary>
        public RecorderPlugin RecorderPlugin
        {
            get
            {
                // Looked up on every access rather than cached.
                return configurationManager.RecorderPlugins[new Guid(datarow.IDRecorderPlugin)];
            }
        }
    }

    /// <summary>
    /// Accessor for recorder plugins installed for a device.
    /// </summary>
    public class DeviceRecorderPluginMembers
    {
        private ConfigurationManager configurationManager;
        private Device device;

        /// <summary>
        /// Initializes an instance of the DeviceRecorderPluginMembers class.
        /// </summary>
        /// <param name="manager">Central class for accessing configuration.</param>
        /// <param name="device">Device.</param>
        public DeviceRecorderPluginMembers(ConfigurationManager manager, Device device)
        {
            configurationManager = manager;
            this.device = device;
        }

        /// <summary>
        /// Dynamic list of recorder plugins used from a device.
        /// </summary>
        /// <param name="recorderPluginID">Recorder plugin ID</param>
        /// <returns>List item</returns>
        public DeviceRecorderPlugin this[Guid recorderPluginID]
        {
            get
            {
                // Queried from the data set on every call. Nothing is cached per device.
                return configurationManager.DeviceRecorderPluginItems.GetDeviceRecorderPlugin(recorderPluginID, device.ID);
            }
        }

        /// <summary>
        /// Verifies that the recorder plugin id is installed for this device.
        /// </summary>
        /// <param name="recorderPluginID">Recorder plugin ID</param>
        /// <returns>True if the recorder plugin is installed.</returns>
        public bool Contains(Guid recorderPluginID)
        {
            return configurationManager.DeviceRecorderPluginItems.Contains(recorderPluginID, device.ID);
        }


        /// <summary>
        /// Adds a recorder plugin for this device, placed after the plugins already installed in processing order.
        /// </summary>
        /// <param name="recorderPluginID">Recorder plugin ID</param>
        /// <param name="activeSettings">The recorder plugin specific settings when the plugin is processing all recordings for the device.</param>
        /// <param name="enabled">True if the recorder plugin is processing.</param>
        /// <returns></returns>
        public DeviceRecorderPlugin Add(Guid recorderPluginID, String activeSettings, Boolean enabled)
        {
            DeviceRecorderPlugin[] records = configurationManager.DeviceRecorderPluginItems.GetDeviceRecorderPluginsByDevice(device.ID);
            // The new plugin gets one more than the highest existing ProcessOrder, or 0 when the
            // device has none. For example, existing orders 0 and 2 give 3. Gaps are kept and the
            // existing entries are not renumbered.
            int orderNumber = 0;
            foreach (DeviceRecorderPlugin oldRecorderPlugin in records)
            {
                if (orderNumber <= oldRecorderPlugin.ProcessOrder)
                {
                    // At int.MaxValue this addition overflows. By default C# does not check the
                    // overflow, so the result wraps to int.MinValue.
                    orderNumber = oldRecorderPlugin.ProcessOrder + 1;
                }
            }
            // The plugin id is not checked against the existing entries before the row is added.
            return configurationManager.DeviceRecorderPluginItems.AddNew(device.ID, recorderPluginID, orderNumber, activeSettings, enabled);
        }

        /// <summary>
        /// Remove all installed recorder plugins from the device.
        /// </summary>
        public void Clear()
        {
            // Removes the device's plugin rows in one call. The next Add then starts again at
            // order 0.
            configurationManager.DeviceRecorderPluginItems.RemoveByDevice(device.ID);
        }
    }
}
