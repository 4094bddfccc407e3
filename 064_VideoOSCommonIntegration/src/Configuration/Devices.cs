using System.Data;

using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Reprisents a collection of devices. 
    /// Use this collection to display a full list of devices in a container.
    /// </summary>
    public class Devices : CollectionBase
    {
        /// <summary>
        /// Kept only so the filtered view remembers its type; null means every device type is
        /// included.
        /// </summary>
        private string _deviceType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Configuration Manager</param>
        public Devices(ConfigurationManager manager)
            : base(manager, manager.Dataset.Devices, manager.DeviceGroups)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Configuration Manager</param>
        /// <param name="deviceType">Type of device (use null to filter for all types)</param>
        public Devices(ConfigurationManager manager, string deviceType)
        {
            // This constructor skips the base constructor with arguments and sets the shared
            // fields itself, so only devices that match the filter are loaded.
            _configurationManager = manager;
            _table = _configurationManager.Dataset.Devices;
            _groups = manager.DeviceGroups;
            _deviceType = deviceType;

            DataView v = new DataView(_table);
            // Single quotes are doubled so a device type holding an apostrophe cannot break the
            // DataView filter expression.
            v.RowFilter = (deviceType == null) ? ("") : ("DeviceType='" + deviceType.Replace("'", "''") + "'");
            foreach (DataRowView rv in v)
            {
                ConfigurationDataSet.DevicesRow row = (ConfigurationDataSet.DevicesRow)rv.Row;
                // Items are taken from the manager's master Devices collection, so a filtered view
                // shares the same Device objects rather than copies.
                Device dev = _configurationManager.Devices[new System.Guid(row.IDDevice)];
                // Rows that have no entry in the master collection are skipped.
                if (dev != null)
                    Dictionary.Add(dev.ID, dev);
            }
        }

        /// <summary>
        /// Sets the DeviceType filter
        /// </summary>
        /// <param name="deviceType">Type of device (use null to filter for all types)</param>
        public Devices Filter(string deviceType)
        {
            // Always builds a new view from the whole Devices table, not from the devices already
            // in this collection.
            return new Devices(_configurationManager, deviceType);
        }

        /// <summary>
        /// Returns device with this particular Id. If ID not found returns null
        /// </summary>
        public Device this[System.Guid ID]
        {
            get { return base[ID] as Device; }
        }

        /// <summary>
        /// Gets a specific instance of <see cref="Device"/>
        /// </summary>
        /// <param name="row">Data Row</param>
        /// <returns>Device</returns>
        protected override IConfigurationItem GetInstance(DataRow row)
        {
            // The cast yields null for a row from any other table.
            return new Device(_configurationManager, row as ConfigurationDataSet.DevicesRow);
        }

        /// <summary>
        /// Overrides CollectionBase class
        /// </summary>
        protected override void CheckAutoGroupAdd(IConfigurationItem item)
        {
            // Every auto-insert group whose DeviceType matches the new device gets it as a member.
            foreach (DeviceGroup g in _groups)
            {
                Device d = item as Device;
                if (((ConfigurationDataSet.DeviceGroupsRow)g.DataRow).AutoInsertNew && g.DeviceType == d.DeviceType && (!g.Devices.Contains(d)))
                    g.Devices.Add(d);
            }
        }

        /// <summary>
        /// Add a new item in the collection
        /// </summary>
        /// <param name="ID">SystemID</param>
        /// <param name="IDMediaDatabase">MediaDatabaseID</param>
        /// <param name="IDArchiveDatabase">ArchiveDatabaseID</param>
        /// <param name="archiveEnabled">Enable archiving</param>
        /// <param name="name">Device name</param>
        /// <param name="description">Description</param>
        /// <param name="location">Location</param>
        /// <param name="deviceType">DeviceType/DRI</param>
        /// <param name="hardware">Hardware</param>
        /// <param name="settings">Settings</param>
        /// <param name="presets">Presets tied to a device</param>
        /// <param name="locked">Should device be locked for regular users</param>
        /// <param name="dbEnabled">Should db operations be enabled. the DB is tied to the archive</param>
        /// <param name="dbSettings">database specific settings</param>
        /// <param name="shortcut">Shortcut for device</param>
        /// <returns>New device</returns>
        public Device Add(System.Guid ID,
            System.Guid IDMediaDatabase, System.Guid IDArchiveDatabase, bool archiveEnabled, string name, string description, string location,
            string deviceType, IPHardware hardware, string settings, string presets, bool locked, bool dbEnabled, string dbSettings, string shortcut)
        {
            // A filtered view passes the add on to the master collection and then only records the
            // returned device locally, so the dataset row is created exactly once.
            if (!Equals(_configurationManager.Devices))
            {
                Device newDevice = _configurationManager.Devices.Add(ID,
                    IDMediaDatabase, IDArchiveDatabase, archiveEnabled, name, description, location, deviceType, hardware,
                    settings, presets, locked, dbEnabled, dbSettings, shortcut);
                Dictionary.Add(newDevice.ID, newDevice);
                return newDevice;
            }
            // Input and output devices are stored with no video; every other device type is marked
            // as having video.
            DeviceTypeEnum type = RegisteredDeviceType.GetDeviceTypeEnum(deviceType);
            bool hasVideo = (type != DeviceTypeEnum.Input && type != DeviceTypeEnum.Output);
            // hardware must not be null because its ID is read here.
            Device d = Add(_configurationManager.Dataset.Devices.AddDevicesRow(System.DateTime.UtcNow,
                ID.ToString(), hardware.ID.ToString(), IDMediaDatabase.ToString(), IDArchiveDatabase.ToString(), archiveEnabled,
                name, description, location, deviceType, locked, hasVideo, settings, presets, dbEnabled, dbSettings, shortcut)
                ) as Device;
            // The hardware timestamp is touched because it owns the device, so the change counts
            // as a change to the hardware.
            d.IPHardware.LastModified = System.DateTime.UtcNow;
            return d;
        }

        /// <summary>
        /// Overrides base method by removing this device from per device specific arrays first
        /// </summary>
        public override void Remove(System.Guid ID)
        {
            // Only devices held in this collection can be removed through it.
            Device dev = this[ID];
            if (dev == null)
                return;

            // If this collection IS the device collection then just remove, otherwise delegate.
            if (Equals(_configurationManager.Devices))
            {
                // The hardware is marked as modified before the device row disappears, while
                // dev.IPHardware can still be reached.
                dev.IPHardware.LastModified = System.DateTime.UtcNow;
                // Remove this device from any device groups
                foreach (DeviceGroup dg in _configurationManager.DeviceGroups)
                {
                    // Group memberships are cleared first so that no group keeps a member whose
                    // row has been deleted.
                    if (dg.Devices.Contains(dev))
                        dg.Devices.Remove(dev);
                }
                // Remove this device from any patrolling profiles
                _configurationManager.PatrollingProfiles.RemoveProfilesForDevice(ID);

                // Remove relation to DeviceRecorderPlugin
                dev.DeviceRecorderPlugins.Clear();

                // The row is deleted only after all references to it have been removed.
                base.Remove(ID);
            }
            else
            {
                // A filtered view removes through the master collection and then drops its own
                // entry, so the device is taken out of the master collection along with its
                // references.
                _configurationManager.Devices.Remove(ID);
                Dictionary.Remove(ID);
            }
        }
    }
}
