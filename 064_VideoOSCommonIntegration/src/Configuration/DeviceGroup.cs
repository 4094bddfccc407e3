using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration.Properties;
using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Represents a device group. Device groups can contain devices.
    /// </summary>
    public class DeviceGroup : IConfigurationItem, IConfigurationItemRow
    {
        /// <summary>
        /// Lazily created or looked up objects are cached in the fields below for the lifetime of
        /// this instance and are not rebuilt afterwards.
        /// </summary>
        private ConfigurationManager configurationManager;
        private ConfigurationDataSet.DeviceGroupsRow row;

        private DeviceGroup parent;
        private DeviceGroupMembers members;
        private DeviceGroups deviceGroups;

        /// <summary>
        /// Initializes an instance of the DeviceGroup class.
        /// </summary>
        /// <param name="configurationManager">Central class for accessing configuration.</param>
        /// <param name="row">Configuration dataset row for the deviceGroup.</param>
        public DeviceGroup(ConfigurationManager configurationManager, ConfigurationDataSet.DeviceGroupsRow row)
        {
            // The row is kept by reference, so every property below reads and writes the shared
            // configuration data set directly.
            this.configurationManager = configurationManager;
            this.row = row;
        }

        /// <summary>
        /// Access to raw configuration dataset.
        /// </summary>
        public DataRow DataRow { get { return row; } }

        /// <summary>
        /// The device group id.
        /// </summary>
        public Guid ID { [DebuggerStepThrough] get { return new Guid(row.IDDeviceGroup); } }

        /// <summary>
        /// The device group name.
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                // For a built-in group the stored name is a resource key, not display text. The
                // localised string is what gets returned.
                string ret = row.Name;
                // ResourceManager.GetString returns null when the key has no entry, so a built-in
                // group whose key is missing has a null Name.
                if (BuiltIn)
                    ret = BuiltInGroupResources.ResourceManager.GetString(ret);
                return ret;
            }
            [DebuggerStepThrough]
            set
            {
                // Invalid XML characters are stripped before storing, so the stored name can
                // differ from the value that was assigned.
                row.Name = Character.RemoveInvalidXmlChars(value);
            }
        }

        /// <summary>
        /// The device group description.
        /// </summary>
        public string Description
        {
            [DebuggerStepThrough]
            get
            {
                // Built-in descriptions are resource keys too and are resolved the same way as
                // Name.
                string ret = row.Description;
                if (BuiltIn)
                    ret = BuiltInGroupResources.ResourceManager.GetString(ret);
                return ret;
            }
            [DebuggerStepThrough]
            set
            {
                // Stripped of invalid XML characters, like Name.
                row.Description = Character.RemoveInvalidXmlChars(value);
            }
        }

        /// <summary>
        /// Time the configuration was last modified.
        /// </summary>
        public DateTime LastModified { [DebuggerStepThrough] get { return row.LastModified; }
            [DebuggerStepThrough]
            set { row.LastModified = value; } }

        /// <summary>
        /// Type of the devices contained in the device group.
        /// This restricts the operations that can be performed with the device group.
        /// Possible device types are: Camera, Microphone, Speaker, Input, Output, Recorder, Client and Server.
        /// </summary>
        public String DeviceType { [DebuggerStepThrough] get { return row.DeviceType.Trim(); } }

        /// <summary>
        /// The device group is a built-in group.
        /// </summary>
        public Boolean BuiltIn { [DebuggerStepThrough] get { return row.BuiltIn; } }

        /// <summary>
        /// Indicates that the group is editable by a user. When it is not editable a user can not change its membership
        /// </summary>
        public bool IsUserControlled { [DebuggerStepThrough] get { return row.IsUserControlled; } }

        /// <summary>
        /// For a sub-group this gives the device group that is the parent group.
        /// It is possible to construct a tree - but no loop - of device groups as seen in management client.
        /// </summary>
        public DeviceGroup Parent
        {
            get
            {
                // A null parent column marks a top-level group.
                if (row.IsIDParentDeviceGroupNull()) return null;

                // The parent is resolved once and cached. Changing the parent column of the row
                // later is not reflected here.
                if (parent == null)
                    parent = configurationManager.DeviceGroupItems.GetDeviceGroupByDeviceGroupId(new Guid(row.IDParentDeviceGroup));
                return parent;
            }
        }

        /// <summary>
        /// Gets the list of devices contained in this device group and allows access to add or remove devices to this device group.
        /// </summary>
        public DeviceGroupMembers Devices
        {
            get
            {
                // Members are loaded on first access and then kept as this instance's cache.
                if (members == null)
                    members = new DeviceGroupMembers(configurationManager, this);
                return members;
            }
        }

        /// <summary>
        /// Reports whether Devices has been created, without triggering the load that Devices would
        /// cause.
        /// </summary>
        internal bool IsDevicesLoaded { get { return members != null; } }

        /// <summary>
        /// Gets the list of device groups contained in this device group and allows access to add or remove device groups to this device group.
        /// </summary>
        public DeviceGroups DeviceGroups
        {
            get
            {
                // Sub-groups are loaded on first access and cached, the same way as Devices.
                if (deviceGroups == null)
                    deviceGroups = new DeviceGroups(configurationManager, this);
                return deviceGroups;
            }
        }

        /// <summary>
        /// Returns the Name.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the raw stored name. For built-in groups this is the resource key, not the
            // localised Name.
            return row.Name;
        }

        /// <summary>
        /// The sort key should be used to get alphabetic order.
        /// </summary>
        public string DisplaySortKey { [DebuggerStepThrough] get { return Name; } }

    }

    /// <summary>
    /// Represents all members of type Device in a device group.
    /// It does not return any sub-group.
    /// </summary>
    public class DeviceGroupMembers : IEnumerable<Device>
    {
        /// <summary>
        /// Cache of the device-group membership rows of one group. It is filled once at
        /// construction.
        /// </summary>
        private ConfigurationManager configurationManager;
        private DeviceGroup deviceGroup;

        /// <summary>
        /// Set after the first enumeration, so hardware for the members is requested only once per
        /// instance.
        /// </summary>
        private bool hardwareLoaded;

        private RollbackDictionary<DeviceGroupMemberKey, DeviceGroupMember> dictionary;

        /// <summary>
        /// Initializes an instance of the DeviceGroupMembers class.
        /// </summary>
        /// <param name="configurationManager">Central class for accessing configuration.</param>
        /// <param name="deviceGroup">Device group containing this list of members.</param>
        public DeviceGroupMembers(ConfigurationManager configurationManager, DeviceGroup deviceGroup)
        {
            this.configurationManager = configurationManager;
            this.deviceGroup = deviceGroup;
            // Holds a snapshot of the memberships taken at construction. Rows added or removed
            // through other paths are not seen here.
            dictionary = new RollbackDictionary<DeviceGroupMemberKey, DeviceGroupMember>(configurationManager, this);
            foreach (var member in this.configurationManager.DeviceGroupMemberItems.GetDeviceGroupMembersByDeviceGroup(this.deviceGroup.ID))
                dictionary.Add(member.Key, member);
        }

        /// <summary>
        /// Add a device to the device group.
        /// </summary>
        /// <param name="device">Device to add.</param>
        public void Add(Device device)
        {
            if (device == null) throw new ArgumentNullException("device");
            // The row is created in the data set first, then recorded in the local cache under the
            // key of the new row.
            var row = configurationManager.DeviceGroupMemberItems.AddNew(deviceGroup.ID, device.ID);
            dictionary.Add(row.Key, row);
        }

        /// <summary>
        /// Remove a device from the device group.
        /// </summary>
        /// <param name="device">Device to remove.</param>
        public void Remove(Device device)
        {
            if (device == null) throw new ArgumentNullException("device");
            // Removes the data set row, then the cache entry. Both use the same group and device
            // key.
            configurationManager.DeviceGroupMemberItems.Remove(deviceGroup.ID, device.ID);
            dictionary.Remove(new DeviceGroupMemberKey(deviceGroup.ID, device.ID));
        }

        /// <summary>
        /// Removes all devices from the device group.
        /// </summary>
        public void Clear()
        {
            // Removes every membership row of this group in one call before emptying the cache.
            configurationManager.DeviceGroupMemberItems.RemoveByDeviceGroupId(deviceGroup.ID);
            dictionary.Clear();
        }

        /// <summary>
        /// Determines whether a device is in this device group.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <returns>True if the device is a member of this device group.</returns>
        public bool Contains(Device device)
        {
            if (device == null) throw new ArgumentNullException("device");
            // Answers from the cache only, not from the data set.
            return dictionary.ContainsKey(new DeviceGroupMemberKey(deviceGroup.ID, device.ID));
        }

        /// <summary>
        /// Returns the number of devices in this device group.
        /// </summary>
        public int Count { get { return dictionary.Count; } }

        #region IEnumerable<Device> Members

        /// <summary>
        /// Returns an enumerator.
        /// The members are of type Device. 
        /// </summary>
        /// <returns>Enumerator</returns>
        public IEnumerator<Device> GetEnumerator()
        {
            // Device ids come from the cached memberships, so the result follows this instance's
            // view of the membership.
            Guid[] deviceIds = dictionary.Values.Select(dgm => dgm.DeviceId).ToArray();
            // The result is a separate list, so adding or removing members while enumerating does
            // not disturb the enumerator.
            List<Device> ret = new List<Device>(configurationManager.DeviceItems.GetDevicesByDeviceIds(deviceIds, false));

            if (!hardwareLoaded)
            {
                // The HashSet collapses devices that share hardware, so each hardware id is
                // requested once.
                HashSet<Guid> hardwareIds = new HashSet<Guid>(ret.Select(d => d.IPHardwareID));
                configurationManager.HardwareItems.EnsureHardwareItemsLoaded(hardwareIds.ToArray()); // may be subdataset of those already loaded, but latency optimization is more important

                // Devices added after the first enumeration do not trigger a further hardware load
                // through this method.
                hardwareLoaded = true;
            }

            return ret.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
