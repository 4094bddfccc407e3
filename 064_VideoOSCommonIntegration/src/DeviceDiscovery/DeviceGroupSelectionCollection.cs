using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <seealso cref="System.Collections.ObjectModel.Collection&lt;DeviceGroupSelection&gt;" />
    public class DeviceGroupSelectionCollection : Collection<DeviceGroupSelection>
    {
        /// <summary>
        /// Adds a device group selection to the collection.
        /// </summary>
        /// <param name="type">The type of the item to add.</param>
        /// <param name="name">The name.</param>
        /// <param name="id">The environment ID.</param>
        public void Add(string type, string name, Guid id)
        {
            // Wraps the three values in a new selection; nothing stops a second entry for the same
            // device type, and Update only changes the first such match.
            Add(new DeviceGroupSelection(type, name, id));
        }

        /// <summary>
        /// Determines if the list contains a type of device.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns>True if the device type exists.</returns>
        public bool Contains(string deviceType)
        {
            // Matches on DeviceType alone with ordinal, case-sensitive string equality; name and
            // group id are ignored.
            return this.Any(t => t.DeviceType == deviceType);
        }

        /// <summary>
        /// Updates the specified device type.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="id">The identifier.</param>
        public void Update(string deviceType, Guid id)
        {
            // Only the first entry whose DeviceType matches is changed, so any later duplicates
            // keep their old group id.
            DeviceGroupSelection aDeviceGroupSelection = this.FirstOrDefault(t => t.DeviceType == deviceType);
            // An unknown device type is silently ignored rather than added, so call Add first when
            // the type may be absent.
            if (aDeviceGroupSelection != null)
            {
                aDeviceGroupSelection.IDDeviceGroup = id;
            }
        }
    }
}
