/*
 * Keeps disabled-alarm entries per server, converted into DisableAlarmListItem objects, and
 * exposes them merged across all servers. UpdateCache builds the new items outside the lock, swaps
 * that server's array in under _cacheLock, then raises DisableAlarmItemCacheChangedEvent so
 * listeners can reread DisableAlarmListItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.DisableAlarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class DisableAlarmItemCache
    {
        /// <summary>
        /// One array per server; an update replaces that server's whole array rather than merging,
        /// and an empty update leaves the key present with an empty array.
        /// </summary>
        Dictionary<ServerId, DisableAlarmListItem[]> _cache = new Dictionary<ServerId, DisableAlarmListItem[]>();
        private object _cacheLock = new object();

        public event EventHandler DisableAlarmItemCacheChangedEvent;
        public DisableAlarmListItem[] DisableAlarmListItems
        {
            get
            {
                lock (_cacheLock)
                {
                    // Builds a new flattened array on each read, in dictionary enumeration order;
                    // for example, 2 items for one server and 3 for another give 5.
                    return _cache.SelectMany(v => v.Value.ToArray()).ToArray();
                }
            }
        }

        public void UpdateCache(ServerId serverId, EventServer.Communication.Configuration.DisableAlarmItem[] disabledAlarms)
        {
            List<DisableAlarmListItem> disableAlarmListItems = new List<DisableAlarmListItem>();
            // A null disabledAlarms throws here, before the lock is taken, so the cache keeps its
            // old contents and no event fires.
            foreach (var disabledAlarm in disabledAlarms)
            {
                DisableAlarmListItem disableAlarmListItem = new DisableAlarmListItem();
                disableAlarmListItem.DisableAlarmItemId = disabledAlarm.DisableAlarmItemId;
                disableAlarmListItem.Comment = disabledAlarm.Comment;
                disableAlarmListItem.SourceId = disabledAlarm.SourceId;
                disableAlarmListItem.SourceName = disabledAlarm.SourceName;
                disableAlarmListItem.Time = disabledAlarm.Time;
                disableAlarmListItem.ServerId = serverId;
                Collection<string> disableEventTypes = new Collection<string>();
                // Missing event-type lists become empty collections, so SetEventTypes always
                // receives non-null arguments.
                if (disabledAlarm.EventTypes != null)
                {
                    foreach (var x in disabledAlarm.EventTypes)
                        disableEventTypes.Add(x.Message);
                }
                Collection<string> availableEventTypes = new Collection<string>();
                if (disabledAlarm.AvailableEventTypes != null)
                {
                    foreach (var x in disabledAlarm.AvailableEventTypes)
                        availableEventTypes.Add(x.Message);
                }
                disableAlarmListItem.SetEventTypes(disableEventTypes, availableEventTypes);
                disableAlarmListItems.Add(disableAlarmListItem);
            }
            lock (_cacheLock)
            {
                _cache[serverId] = disableAlarmListItems.ToArray();
            }
            // Raised only after the lock is released, and on every update, even when the contents
            // did not change.
            OnDisableAlarmItemCacheChange();
        }

        private void OnDisableAlarmItemCacheChange()
        {
            if (DisableAlarmItemCacheChangedEvent != null)
            {
                DisableAlarmItemCacheChangedEvent(this, new EventArgs());
            }
        }
    }
}
