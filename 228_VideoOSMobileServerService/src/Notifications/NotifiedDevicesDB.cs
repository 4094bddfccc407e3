/*
 * Reads and writes the notified-device records held in the current server configuration item. Each
 * public operation passes a callback to a shared helper. The helper loads the item, lets the
 * callback change its Properties, and saves the item only when the callback reports a change.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.LoginThread;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// Access to NotifiedDevices stored in DRARIVEL item for Notification plugin.
    /// </summary>
    class NotifiedDevicesDB
    {
        IPribeZoWraper _pribeZoWrapper;
        public NotifiedDevicesDB(IPribeZoWraper pribezoWrapper)
        {
            _pribeZoWrapper = pribezoWrapper;
        }

        /// <summary>
        /// The callback must return true only when it changed the item's properties. Returning
        /// false skips the save.
        /// </summary>
        private void UpdateDrarivelItem(Func<Item,bool> updateItem)
        {
            var mosItem = _pribeZoWrapper.GetCurrentServerConfiguration();
            if (updateItem(mosItem))
                _pribeZoWrapper.SaveUpdatedItemConfiguration(mosItem, false);
        }

        internal void AddOrUpdate(NotifiedDevice device)
        {
            UpdateDrarivelItem((mosItem) =>
            {
                return NotifiedDeviceDbHelper.UpdateDRARIVELSettings(device, mosItem.Properties);
            });
        }

        internal void AddOrUpdate(List<NotifiedDevice> devicesToUpdate)
        {
            // A null or empty list returns before the configuration is read, so nothing is loaded
            // or saved.
            if (devicesToUpdate == null || devicesToUpdate.Count == 0)
                return;

            UpdateDrarivelItem((mosItem) =>
            {
                bool update = false;
                foreach (var d in devicesToUpdate)
                    update = NotifiedDeviceDbHelper.UpdateDRARIVELSettings(d, mosItem.Properties) || update;
                return update;
            });
        }

        public void Delete(IEnumerable<Guid> devices)
        {
            UpdateDrarivelItem((mosItem) =>
            {
                bool deleted = false;
                foreach(var d in devices)
                {
                    var dd = NotifiedDeviceDbHelper.RemoveDRARIVELSettings(d, mosItem.Properties);
                    // The non-short-circuit |= means each id is removed even after an earlier one
                    // succeeded. An empty sequence loads the configuration but does not save it.
                    deleted |= dd;
                }
                return deleted;
            });
        }
    }
}
