/*
 * Holds each server's disabled-alarm entries in list-item form and exposes the items of all
 * servers as one flat array. UpdateCache converts the incoming configuration items, replaces that
 * server's whole array under a lock and then raises DisableAlarmItemCacheChangedEvent. Readers
 * call DisableAlarmListItems, which copies the current contents under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class DisableAlarmItemCache
    {
        private readonly object _cacheLock = new object();
        /// <summary>
        /// Keyed by server; an update for a server replaces its previous array rather than merging,
        /// so items do not accumulate across calls.
        /// </summary>
        private Dictionary<VideoOS.Platform.ServerId, UI.Common.WPF.DisableAlarm.DisableAlarmListItem[]> _cache =
            new Dictionary<Platform.ServerId, UI.Common.WPF.DisableAlarm.DisableAlarmListItem[]>();


        public event EventHandler DisableAlarmItemCacheChangedEvent;

        public UI.Common.WPF.DisableAlarm.DisableAlarmListItem[] DisableAlarmListItems
        {
            get 
            {
                lock (_cacheLock)
                {
                    // Builds a new array on every read, so callers can iterate it without holding
                    // the lock; order follows dictionary enumeration.
                    return 
                        _cache.
                        SelectMany(v => v.Value.ToArray()).
                        ToArray();
                }
            }
        }

        /// <summary>
        /// A null disabledAlarms throws in the loop before the cache is touched; an empty array
        /// stores an empty entry for the server, which clears its items.
        /// </summary>
        public void UpdateCache(VideoOS.Platform.ServerId serverId, VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] disabledAlarms)
        {
            List<UI.Common.WPF.DisableAlarm.DisableAlarmListItem> items = new List<UI.Common.WPF.DisableAlarm.DisableAlarmListItem>();

            foreach (Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem disableAlarm in disabledAlarms)
            {
                UI.Common.WPF.DisableAlarm.DisableAlarmListItem item = new VideoOS.UI.Common.WPF.DisableAlarm.DisableAlarmListItem();
                item.DisableAlarmItemId = disableAlarm.DisableAlarmItemId;
                item.Comment = disableAlarm.Comment;
                item.SourceId = disableAlarm.SourceId;
                item.SourceName = disableAlarm.SourceName;
                item.Time = disableAlarm.Time;
                item.ServerId = serverId;

                System.Collections.ObjectModel.Collection<string> messages = new System.Collections.ObjectModel.Collection<string>();
                // A null event type list becomes an empty collection, so the item is still added.
                if(disableAlarm.EventTypes != null)
                    foreach (Event.PlatformPlugin.ConfigurationClient.EventType et in disableAlarm.EventTypes)
                    {
                        messages.Add(et.Message);
                    }

                System.Collections.ObjectModel.Collection<string> messagesAvailable = new System.Collections.ObjectModel.Collection<string>();
                if(disableAlarm.AvailableEventTypes != null)
                    foreach (Event.PlatformPlugin.ConfigurationClient.EventType et in disableAlarm.AvailableEventTypes)
                    {
                        messagesAvailable.Add(et.Message);
                    }
                item.SetEventTypes(messages, messagesAvailable);
                items.Add(item);
            }

            // Conversion runs outside the lock, and only the swap is locked, so readers wait only
            // briefly.
            lock (_cacheLock)
            {
                _cache[serverId] = items.ToArray();
            }
            // Raised after the lock is released and on the caller's thread, so handlers that read
            // DisableAlarmListItems see the new contents.
            OnDisableAlarmItemCacheChange();
        }

        private void OnDisableAlarmItemCacheChange()
        {
            if (DisableAlarmItemCacheChangedEvent != null)
                DisableAlarmItemCacheChangedEvent(this, new EventArgs());
        }
    }
}
