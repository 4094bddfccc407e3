using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Group of device groups containing the device groups belonging to the group.
    /// This group may be a sub-group of a parent group.
    /// </summary>
    public class DeviceGroups : IEnumerable<DeviceGroup>
    {
        /// <summary>
        /// Initializes an instance of the DeviceGroups class.
        /// </summary>
        /// <param name="configurationManager">Central class for accessing configuration.</param>
        /// <param name="parent">Device group containing this list of members.</param>
        public DeviceGroups(ConfigurationManager configurationManager, DeviceGroup parent)
        {
            this.configurationManager = configurationManager;
            this.parent = parent;
            dictionary = new RollbackDictionary<Guid, DeviceGroup>(configurationManager, this);
            // Guid.Empty stands for "no parent", so a null parent lists the top-level groups.
            Guid guid = parent == null ? Guid.Empty : parent.ID;
            foreach (var item in this.configurationManager.DeviceGroupItems.GetChildGroups(guid))
                dictionary.Add(item.ID, item);
        }

        /// <summary>
        /// Add a new device group.
        /// </summary>
        /// <param name="id">New guid.</param>
        /// <param name="name">The device group name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="description">The device group description.</param>
        /// <param name="builtIn">The device group is a built-in group.</param>
        /// <param name="autoInsertNew">Any new device added will automatically be added to the group.</param>
        /// <param name="isUserControlled">The groups membership is controlled by a user (for a standard user) group</param>
        /// <returns>Newly created device group.</returns>
        public DeviceGroup AddNew(Guid id, String name, String deviceType, String description, Boolean builtIn, Boolean autoInsertNew, Boolean isUserControlled)
        {
            // The group is created in the data set under the parent of this collection before it
            // is added to the cache.
            DeviceGroup dg = configurationManager.DeviceGroupItems.AddNew(id, name, deviceType, parent, description, builtIn, autoInsertNew, isUserControlled);
            dictionary.Add(dg.ID, dg);
            return dg;
        }

        /// <summary>
        /// Delete the device group.
        /// </summary>
        /// <param name="deviceGroup">Device group to delete.</param>
        public void Remove(DeviceGroup deviceGroup)
        {
            // Deletion runs bottom-up: memberships first, then the sub-groups recursively, then
            // this group itself.
            if (deviceGroup == null) throw new ArgumentNullException("deviceGroup");

            // clear members first
            deviceGroup.Devices.Clear();

            // delete sub-device groups
            foreach (var sdg in deviceGroup.DeviceGroups.ToArray())
                deviceGroup.DeviceGroups.Remove(sdg);

            // The group's own entry and row are removed only after everything below it is gone.
            dictionary.Remove(deviceGroup.ID);
            configurationManager.DeviceGroupItems.Remove(deviceGroup.ID);
        }

        /// <summary>
        /// Direct access to device group item by the id.
        /// </summary>
        public DeviceGroup this[Guid id] { get { return dictionary[id]; } }

        /// <summary>
        /// Check if a device group with a matching name already exist
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool HasGroupWithName(string name)
        {
            // Only the direct children are checked, case-insensitively. For built-in groups the
            // comparison uses the localised Name, not the stored key.
            foreach (var item in dictionary.Values)
                if (String.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    return true;

            return false;
        }

        #region IEnumerable<DeviceGroup> Members

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        /// <returns>Enumerator</returns>
        public IEnumerator<DeviceGroup> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// Creates an array with all device groups
        /// </summary>
        /// <returns>Array of device groups</returns>
        public DeviceGroup[] ToArray()
        {
            // The copy lets callers remove groups while iterating over the result.
            DeviceGroup[] ret = new DeviceGroup[dictionary.Count];
            dictionary.Values.CopyTo(ret, 0);
            return ret;
        }

        #endregion

        #region Private

        /// <summary>
        /// Configuration manager.
        /// </summary>
        protected ConfigurationManager configurationManager;

        /// <summary>
        /// Group containing this list of items.
        /// </summary>
        protected DeviceGroup parent;

        private RollbackDictionary<Guid, DeviceGroup> dictionary;

        #endregion
    }
}
