/*
 * Filters device ids before passing them to a callback. Ids of devices still in a one-minute grace
 * period are held back, and those devices are resynced instead; the remaining ids go to the action
 * given to the constructor. AddItemInGracePeriod starts or extends a device's grace period, and
 * ClearGracePeriod drops expired entries. All three methods share the dictionary under one lock.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    public class UnrecognizedDevicesHandler
    {
        private Action<IEnumerable<Guid>> _action;
        private TimeSpan _gracePeriod = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Maps a device to the UTC time its grace period ends. Expired entries stay until
        /// ClearGracePeriod removes them, but ApplyAction ignores them.
        /// </summary>
        private Dictionary<NotifiedDevice, DateTime> _devicesInGracePeriod = new Dictionary<NotifiedDevice, DateTime>();
        private object _lockObject = new object();

        public UnrecognizedDevicesHandler(Action<IEnumerable<Guid>> action)
        {
            _action = action;
        }

        public void ApplyAction(IEnumerable<Guid> ids)
        {
            if (ids == null)
            {
                return;
            }
            try
            {
                var notifiedDevices = new List<NotifiedDevice>();
                // Starts as a copy of all ids. Each id matched to an active grace entry is
                // removed, so the action receives only the rest, which may be an empty list.
                var onlyNewIds = new List<Guid>(ids);
                lock (_lockObject)
                {
                    foreach (var id in ids)
                    {
                        var device = _devicesInGracePeriod.FirstOrDefault(kvp => kvp.Key.DeviceId.Equals(id) && kvp.Value > DateTime.UtcNow).Key;
                        if (device != null)
                        {
                            onlyNewIds.Remove(id);
                            notifiedDevices.Add(device);
                        }
                    }
                }
                //don't update in lock - it could cause performance issue.
                notifiedDevices.ForEach(item => item.SyncWithOnSSettingChanged());
                _action?.Invoke(onlyNewIds);
            }
            catch (Exception ex)
            {
                // Any exception from matching, resyncing or the action is logged and swallowed, so
                // callers never see it.
                Log.Instance.LogError(ex, "ApplyAction");
            }
        }

        internal void AddItemInGracePeriod(NotifiedDevice id)
        {
            lock (_lockObject)
            {
                // Looks up by DeviceId, so a second object for the same device refreshes the
                // existing entry and keeps the first object as the key, instead of adding a
                // duplicate.
                var device = _devicesInGracePeriod.FirstOrDefault(d => d.Key.DeviceId.Equals(id.DeviceId)).Key;
                if (device == null)
                {
                    device = id;
                }
                _devicesInGracePeriod[device] = DateTime.UtcNow + _gracePeriod;
            }
        }

        internal void ClearGracePeriod()
        {
            lock (_lockObject)
            {
                DateTime now = DateTime.UtcNow;
                // Expired keys are copied to a list first because removing entries from the
                // dictionary while enumerating it would throw.
                _devicesInGracePeriod.
                    Where(d => d.Value < now).
                    Select(kvp => kvp.Key).
                    ToList().
                    ForEach(d => _devicesInGracePeriod.Remove(d));
            }
        }
    }
}
