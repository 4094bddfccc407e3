/*
 * Models one monitored item on the event server: its identity, connection and stream details,
 * named boolean states, and two lists of rules that disable alarms or suppress status for it.
 * Named states live in a concurrent dictionary whose keys are upper-cased. SetState and ClearState
 * raise StateChangedEvent when they change an entry. The related-item set, the uptime and downtime
 * lists, and the two rule lists are changed under one shared lock. Rule edits, removals and expiry
 * cleanup write entries through Server.Instance.AuditLogger(). PresetData keeps a preset's name,
 * and PlugInItem adds a plug-in type Guid and a platform item to the base item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.EventServer.Disable;
using VideoOS.EventServer.Items;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.WebService.Configuration;

namespace VideoOS.Event.Server.Items
{
    /// <summary>
    /// Keeps only the name of a server preset, so a preset stored in BaseItem.Presets holds no
    /// other preset data.
    /// </summary>
    public class PresetData
    {
        public string Name { get; }


        public PresetData(Shared.ServerAPI.Preset preset)
        {
            // A null preset throws here rather than leaving Name null.
            if (preset == null)
                throw new ArgumentNullException("preset");

            Name = preset.Name;
        }
    }


    public class BaseItem
    {
        /// <summary>
        /// Holds the ids of related items, added by AddRelatedItem and read back as a copy by
        /// RelatedItems. Every access takes _lock.
        /// </summary>
        private HashSet<string> _relatedItems;
        /// <summary>
        /// Shared by the related-item set, the Uptimes and Downtimes lists and the two rule lists,
        /// so an edit to one of these blocks edits to the others.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Rules that suppress status for this item, matched by SuppressStatusItemId when they are
        /// modified or deleted.
        /// </summary>
        private List<SuppressStatusItem> _suppressStatusItems = new List<SuppressStatusItem>();
        /// <summary>
        /// Rules that disable alarms for this item. HasDisableAlarmItem checks an alarm type
        /// against their event types.
        /// </summary>
        private List<DisableAlarmItem> _disableAlarmsItems = new List<DisableAlarmItem>();
        /// <summary>
        /// Named boolean states such as "Enabled". Keys are stored upper-cased, so "Enabled" and
        /// "ENABLED" refer to one entry.
        /// </summary>
        readonly ConcurrentDictionary<string, bool> _allStates = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Raised by SetState and ClearState on the calling thread. The args carry the name as the
        /// caller passed it, and a null before or after value means the entry was absent.
        /// </summary>
        public event EventHandler<BaseItemStateChangeEventArgs> StateChangedEvent;

        public BaseItem(Guid parentGuid,
                        ItemType itemType,
                        string id,
                        string name,
                        System.Guid guid)
        {
            ParentGuid = parentGuid;
            Guid = guid;
            Id = id;
            Type = itemType;
            Name = name;
            _relatedItems = new HashSet<string>();
            Uptimes = new List<DateTime>();
            Downtimes = new List<DateTime>();
            NewAlarms = 0;
            InProgressAlarms = 0;
            // Unknown stays true until the first SetState call. Enabled reads null at this point
            // because no state has been set yet.
            Unknown = true;
            Presets = new HashSet<PresetData>();
        }

        private void FireItemStateChangedEvent(string state, bool? before, bool? after)
        {
            // Handlers run outside _lock because the state dictionary never takes it.
            StateChangedEvent?.Invoke(this, new BaseItemStateChangeEventArgs(state, before, after));
        }

        #region public virtual System.Guid ParentGuid

        /// <summary>
        /// Get and set the GUID for the parent of the current item (i.e. the guid for the Recording Server, the Router, etc.)
        /// </summary>
        public virtual System.Guid ParentGuid
        {
            get;
            set;
        }

        #endregion

        #region public virtual System.Guid Guid

        public virtual System.Guid Guid
        {
            get;
            set;
        }

        #endregion

        #region public virtual string Id

        /// <summary>
        /// Get and set the unique Id for the item.
        /// </summary>
        public virtual string Id
        {
            get;
            set;
        }

        #endregion

        #region public virtual ItemType Type

        /// <summary>
        /// Get and set the ItemType for the item.
        /// </summary>
        public virtual ItemType Type
        {
            get;
            set;
        }

        #endregion

        #region public virtual int Subtype

        /// <summary>
        /// Get and set the subtype for the item.
        /// </summary>
        public virtual int Subtype
        {
            get;
            set;
        }

        #endregion

        #region public virtual string Name

        /// <summary>
        /// Get and set the display name for the item.
        /// </summary>
        public virtual string Name
        {
            get;
            set;
        }

        #endregion

        #region public virtual string RelatedItemId

        /// <summary>
        /// Get and set the the related item Id for this item. (i.e. the Icp Device for Recording Server, the Video Device for Media Player, etc.)
        /// </summary>
        public virtual string RelatedItemId
        {
            get;
            set;
        }

        #endregion

        #region public virtual bool? Enabled

        /// <summary>
        /// Get and set the Enabled state of the item.
        /// </summary>
        public virtual bool? Enabled
        {
            // Enabled is stored as the "Enabled" entry of the state dictionary rather than in a
            // field, so it shares SetState's change events.
            get => GetState("Enabled");
            set
            {
                // Setting null removes the entry through ClearState. The event fires with after =
                // null only if a value was stored before.
                if (value.HasValue)
                    SetState("Enabled", value.Value);
                else
                    ClearState("Enabled");
            }
        }

        #endregion

        #region public virtual int NewAlarms

        /// <summary>
        /// Get and set the current number of new alarms.
        /// </summary>
        public virtual int NewAlarms
        {
            get;
            set;
        }

        #endregion

        #region public virtual int InProgressAlarms

        /// <summary>
        /// Get and set the current number of alarms that are in-progress.
        /// </summary>
        public virtual int InProgressAlarms
        {
            get;
            set;
        }

        #endregion

        #region public virtual bool Unknown

        /// <summary>
        /// Get and set the Unknown state of the item.
        /// </summary>
        public virtual bool Unknown
        {
            get;
            set;
        }

        #endregion

        #region public virtual int? ImageResolutionWidth

        /// <summary>
        /// Get the ImageResolutionWidth state of the item.
        /// </summary>
        public virtual int? ImageResolutionWidth
        {
            get;
            private set;
        }

        #endregion

        #region public virtual int? ImageResolutionHeight

        /// <summary>
        /// Get the ImageResolutionHeight state of the item.
        /// </summary>
        public virtual int? ImageResolutionHeight
        {
            get;
            private set;
        }

        #endregion

        #region public virtual double? FPS

        /// <summary>
        /// Get the FPS state of the item.
        /// </summary>
        public virtual double? FPS
        {
            get;
            private set;
        }

        #endregion

        #region public virtual double? RequestedFPS

        /// <summary>
        /// Get the RequestedFPS state of the item.
        /// </summary>
        public virtual double? RequestedFPS
        {
            get;
            private set;
        }

        #endregion

        #region public virtual ulong? ImageSizeInBytes

        /// <summary>
        /// Get the ImageSizeInBytes state of the item.
        /// </summary>
        public virtual ulong? ImageSizeInBytes
        {
            get;
            private set;
        }

        #endregion

        #region public virtual string VideoFormat

        /// <summary>
        /// Get the VideoFormat state of the item.
        /// </summary>
        public virtual string VideoFormat
        {
            get;
            private set;
        }

        #endregion

        #region public virtual List<DateTime> Uptimes

        public virtual List<DateTime> Uptimes
        {
            get;
            private set;
        }

        #endregion

        #region public virtual List<DateTime> Downtimes

        public virtual List<DateTime> Downtimes
        {
            get;
            private set;
        }

        #endregion

        #region public virtual string SchemeAddress

        /// <summary>
        /// Get the SchemeAddress state of the item.
        /// </summary>
        public virtual string SchemeAddress => Uri?.Scheme;

        #endregion

        #region public virtual string IpAddress

        /// <summary>
        /// Get the IpAddress state of the item.
        /// </summary>
        public virtual string IpAddress => Uri?.Host;

        #endregion

        #region public virtual string PortAddress

        /// <summary>
        /// Get the PortAddress state of the item.
        /// </summary>
        public virtual string PortAddress => Uri?.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);

        #endregion

        /// <summary>
        /// Source of SchemeAddress, IpAddress and PortAddress. When Uri is null, all three return
        /// null. PortAddress reports Uri.Port, which is the scheme's default port when the URI has
        /// none.
        /// </summary>
        public virtual Uri Uri { get; set; }

        public virtual int Channel { get; set; }

        public virtual string GisPoint { get; set; }

        public virtual double CoverageDirection { get; set; }

        public virtual double CoverageDepth { get; set; }

        public virtual double CoverageFieldOfView { get; set; }


        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification="Lists are generally used by the class")]
        public virtual HashSet<PresetData> Presets { get; private set; }

        #region public virtual bool Update(BaseItem baseItem)
        /// <summary>
        /// Copies only Name, Type and ParentGuid from the argument, and returns true if any of them
        /// differed. Id, Guid, Uri, states and rule lists are left unchanged. A null argument
        /// returns false and changes nothing.
        /// </summary>
        public virtual bool Update(BaseItem baseItem)
        {
            if (baseItem == null)
            {
                return false;
            }
            bool changed = false;
            if (Name != baseItem.Name)
            {
                Name = baseItem.Name;
                changed = true;
            }
            if (Type != baseItem.Type)
            {
                Type = baseItem.Type;
                changed = true;
            }
            if (ParentGuid != baseItem.ParentGuid)
            {
                ParentGuid = baseItem.ParentGuid;
                changed = true;
            }
            return changed;
        }
        #endregion

        #region public virtual bool DisableItem()
        /// <summary>
        /// Treats an unset Enabled as enabled. For example, with Enabled null, this stores false,
        /// raises StateChangedEvent with (null, false) and returns true. If Enabled is already
        /// false, it returns false and changes nothing.
        /// </summary>
        public virtual bool DisableItem()
        {
            if (Enabled is null || Enabled.Value)
            {
                Enabled = false;
                return true;
            }
            return false;
        }

        #endregion

        #region Up/Down times

        /// <summary>
        /// Keeps a rolling 24-hour history of connection times in local time. Entries are appended
        /// in time order, so old ones sit at the front of the list.
        /// </summary>
        public virtual void MarkConnectionEstablished()
        {
            DateTime now = System.DateTime.Now;
            lock (_lock)
            {
                // Stops at the first entry still inside the window and does not scan the rest;
                // this relies on the list staying in ascending order. For example, at 10:00 an
                // entry from 09:00 yesterday is removed, and one from 11:00 yesterday ends the
                // loop.
                while (Uptimes.Count > 0)
                {
                    DateTime t = Uptimes[0];
                    // Keeps t when t is not earlier than now minus 24 hours.
                    if (now.Subtract(TimeSpan.FromHours(24)).CompareTo(t) <= 0)
                        break;
                    Uptimes.RemoveAt(0);
                }
                Uptimes.Add(now);
            }
        }

        /// <summary>
        /// Mirrors MarkConnectionEstablished for Downtimes, pruning entries older than 24 hours
        /// before appending the current local time.
        /// </summary>
        public virtual void MarkConnectionLost()
        {
            DateTime now = DateTime.Now;
            lock (_lock)
            {
                while (Downtimes.Count > 0)
                {
                    DateTime t = Downtimes[0];
                    if (now.Subtract(TimeSpan.FromHours(24)).CompareTo(t) <= 0)
                        break;
                    Downtimes.RemoveAt(0);
                }
                Downtimes.Add(now);
            }
        }
        #endregion

        #region Related Items

        /// <summary>
        /// Gets a copy of the collection of related items.
        /// </summary>
        public virtual string[] RelatedItems
        {
            get
            {
                lock (_lock)
                {
                    // Returns an array copied under the lock, so callers can enumerate it while
                    // others add items. The order follows HashSet enumeration, which is not
                    // defined.
                    if (_relatedItems != null)
                    {
                        string[] items = new string[_relatedItems.Count];
                        _relatedItems.CopyTo(items);
                        return items;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Clears the collection of related items.
        /// </summary>
        public virtual void ClearRelatedItems()
        {
            lock (_lock)
            {
                _relatedItems.Clear();
            }
        }

        /// <summary>
        /// Adds a new relatable item to the collection of related items.
        /// </summary>
        /// <param name="itemId"></param>
        public virtual void AddRelatedItem(string itemId)
        {
            lock (_lock)
            {
                // Recreates the set if it is null, so adding still works even though the
                // RelatedItems getter allows for a null set.
                if (_relatedItems == null)
                    _relatedItems = new HashSet<string>();
                // Each id is stored once. Adding the same id again has no effect.
                if (!_relatedItems.Contains(itemId))
                    _relatedItems.Add(itemId);
            }
        }

        #endregion

        #region All States
        /// <summary>
        /// A collection of [name, state of name]; useful to store items such as Enabled, lives, etc. The GetState() and SetState() methods are useful for manipulating the this collection.
        /// </summary>
        public virtual bool SetState(string name, bool state)
        {
            // Setting a state marks the item as known and stores the value under the upper-cased
            // name.
            if (name == null)
                throw new ArgumentNullException("name");
            // Unknown is cleared on every call, even when the value does not change, and
            // ClearState never sets it back.
            Unknown = false;
            bool? oldValue = null;
            // The add path leaves oldValue null, and the update delegate captures the previous
            // value. For example, SetState("Live", true) on a fresh item raises (null, true) and
            // returns false. Repeating it raises nothing and returns false. Then SetState("Live",
            // false) raises (true, false) and returns true.
            _allStates.AddOrUpdate(
                name.ToUpperInvariant(),
                state,
                (key, value) => { oldValue = value; return state; });
            if (!oldValue.HasValue)
            {
                FireItemStateChangedEvent(name, null, state);
                // A first-time set still raises the event but reports false, so the return value
                // means "an existing value changed".
                return false;
            }
            bool change = oldValue.Value != state;
            if (change)
                FireItemStateChangedEvent(name, oldValue, state);
            return change;
        }

        /// <summary>
        /// Returns the state of a particular name. The return state might be null... in which case the name could not be found in the collection.
        /// </summary>
        public virtual bool? GetState(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            // Looks up the upper-cased name, so the lookup does not depend on case. Null means the
            // state was never set or was cleared.
            if (_allStates.TryGetValue(name.ToUpperInvariant(), out bool b))
            {
                return b;
            }
            return null;
        }

        /// <summary>
        /// Removes a named state and returns whether it existed. On removal, the event carries the
        /// removed value as before and null as after.
        /// </summary>
        public virtual bool ClearState(string name)
        {
            bool removed = _allStates.TryRemove(name?.ToUpperInvariant(), out bool b);
            if (removed)
                FireItemStateChangedEvent(name, b, null);
            return removed;
        }

        /// <summary>
        /// Overwrites all six stream fields at once; a null argument clears that field. It takes no
        /// lock and raises no event.
        /// </summary>
        public void UpdateStatusDetails(int? imageResolutionWidth, int? imageResolutionHeight, double? fps, double? requestedFPS, ulong? imageSizeInBytes, string videoFormat)
        {
            ImageResolutionWidth = imageResolutionWidth;
            ImageResolutionHeight = imageResolutionHeight;
            FPS = fps;
            RequestedFPS = requestedFPS;
            ImageSizeInBytes = imageSizeInBytes;
            VideoFormat = videoFormat;
        }
        #endregion

        #region Disable alarms
        public virtual ReadOnlyCollection<DisableAlarmItem> DisableAlarmsItems
        {
            get
            {
                lock (_lock)
                {
                    // Returns a snapshot copied under the lock. Later adds or removals are not
                    // reflected in a collection already returned.
                    return _disableAlarmsItems.ToList().AsReadOnly();
                }
            }
        }
        /// <summary>
        /// Appends without checking for an existing DisableAlarmItemId and without audit logging.
        /// </summary>
        public virtual void AddDisableAlarmsItem(DisableAlarmItem item)
        {
            lock (_lock)
            {
                _disableAlarmsItems.Add(item);
            }
        }

        /// <summary>
        /// Appends the whole list under a single lock, with no duplicate check and no audit
        /// logging.
        /// </summary>
        public void AddDisableAlarmsItems(List<DisableAlarmItem> items)
        {
            lock (_lock)
            {
                _disableAlarmsItems.AddRange(items);
            }
        }

        [SuppressMessage("Microsoft.Design",
                         "CA1062:Validate arguments of public methods", MessageId = "0")]
        public virtual void ModifyDisableAlarmItem(DisableAlarmItem modifiedItem, UserId[] userIds)
        {
            // Works as an upsert keyed on DisableAlarmItemId. A match is replaced at the same
            // index, which keeps list order, and the old and new ToString texts are logged.
            // Otherwise the item is appended and logged as an addition.
            lock (_lock)
            {
                foreach (DisableAlarmItem item in _disableAlarmsItems)
                {
                    if (item.DisableAlarmItemId.Equals(modifiedItem.DisableAlarmItemId))
                    {
                        int i = _disableAlarmsItems.IndexOf(item);
                        Server.Instance.AuditLogger().LogModifyDisableAlarm(userIds, item.DisableAlarmItemId, item.SourceName, item.ToString(), modifiedItem.ToString());
                        _disableAlarmsItems.RemoveAt(i);
                        _disableAlarmsItems.Insert(i, modifiedItem);
                        // Returning right after changing the list ends the foreach. Moving the
                        // enumerator on after a change would throw InvalidOperationException.
                        return;
                    }
                }
                Server.Instance.AuditLogger().LogAddDisableAlarm(userIds, modifiedItem.DisableAlarmItemId, modifiedItem.SourceName, modifiedItem.ToString());
                _disableAlarmsItems.Add(modifiedItem);
            }
        }

        public virtual void DeleteDisableAlarmItem(Guid disableAlarmItemId, UserId[] userIds)
        {
            lock (_lock)
            {
                // Removes only the first entry with this id. An unknown id leaves the list
                // unchanged and writes no audit entry.
                foreach (DisableAlarmItem item in _disableAlarmsItems)
                {
                    if (item.DisableAlarmItemId.Equals(disableAlarmItemId))
                    {
                        _disableAlarmsItems.Remove(item);
                        Server.Instance.AuditLogger().LogDeleteDisableAlarm(userIds, item.DisableAlarmItemId, item.SourceName, item.ToString());
                        // The break is required because the list was just changed during
                        // enumeration.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the list without audit entries, unlike delete and cleanup.
        /// </summary>
        public void ClearDisableAlarmItems()
        {
            lock (_lock)
            {
                _disableAlarmsItems.Clear();
            }
        }

        /// <summary>
        /// Drops rules whose Time is earlier than DateTime.UtcNow, which is read again for each
        /// item. Each dropped rule is logged as a deletion with null user ids. The list is replaced
        /// by a new one. Returns true if at least one rule expired.
        /// </summary>
        public bool CleanupDisableAlarmItems()
        {
            bool changed = false;
            lock (_lock)
            {
                List<DisableAlarmItem> newList = new List<DisableAlarmItem>();
                foreach (DisableAlarmItem item in _disableAlarmsItems)
                {
                    if (item.Time >= System.DateTime.UtcNow)
                        newList.Add(item);
                    else
                    {
                        Server.Instance.AuditLogger().LogDeleteDisableAlarm(null, item.DisableAlarmItemId, item.SourceName, item.ToString());
                        changed = true;
                    }
                }
                _disableAlarmsItems = newList;
            }
            return changed;
        }

        /// <summary>
        /// Returns true at the first event type whose message equals alarmType, ignoring case. An
        /// event type with a non-empty ID gets its message from ConfigFilterManager by the ID's
        /// string form. An empty ID uses the event type's own Message.
        /// </summary>
        public virtual bool HasDisableAlarmItem(string alarmType)
        {
            lock (_lock)
            {
                foreach (DisableAlarmItem item in _disableAlarmsItems)
                {
                    foreach (EventType et in item.EventTypes)
                    {
                        if (et.ID != Guid.Empty)
                        {
                            if (ConfigFilterManager.Instance.LookupMessage(et.ID.ToString()).Equals(alarmType, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                        else
                        {
                            if (et.Message.Equals(alarmType, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                    }
                }
                return false;
            }
        }
        #endregion

        #region Suppress status items

        public virtual ReadOnlyCollection<SuppressStatusItem> SuppressStatusItems
        {
            get
            {
                lock (_lock)
                {
                    // Returns a snapshot copied under the lock, like DisableAlarmsItems.
                    return _suppressStatusItems.ToList().AsReadOnly();
                }
            }
        }
        /// <summary>
        /// Appends without a duplicate id check and without audit logging.
        /// </summary>
        public virtual void AddSuppressStatusItem(SuppressStatusItem item)
        {
            lock (_lock)
            {
                _suppressStatusItems.Add(item);
            }
        }

        public void AddSuppressStatusItems(List<SuppressStatusItem> items)
        {
            lock (_lock)
            {
                _suppressStatusItems.AddRange(items);
            }
        }

        [SuppressMessage("Microsoft.Design",
                         "CA1062:Validate arguments of public methods", MessageId = "0")]
        public virtual void ModifySuppressStatusItem(SuppressStatusItem modifiedItem, UserId[] userIds)
        {
            // Works as an upsert keyed on SuppressStatusItemId, with the same in-place
            // replacement, early return and audit logging as ModifyDisableAlarmItem.
            lock (_lock)
            {
                foreach (SuppressStatusItem item in _suppressStatusItems)
                {
                    if (item.SuppressStatusItemId.Equals(modifiedItem.SuppressStatusItemId))
                    {
                        int i = _suppressStatusItems.IndexOf(item);
                        Server.Instance.AuditLogger().LogModifySuppressStatus(userIds, item.SuppressStatusItemId, item.SourceName, item.ToString(), modifiedItem.ToString());
                        _suppressStatusItems.RemoveAt(i);
                        _suppressStatusItems.Insert(i, modifiedItem);
                        return;
                    }
                }
                Server.Instance.AuditLogger().LogAddSuppressStatus(userIds, modifiedItem.SuppressStatusItemId, modifiedItem.SourceName, modifiedItem.ToString());
                _suppressStatusItems.Add(modifiedItem);
            }
        }

        public virtual void DeleteSuppressStatusItem(Guid suppressStatusItemId, UserId[] userIds)
        {
            lock (_lock)
            {
                // Removes the first matching entry and logs it. The break avoids continuing the
                // enumeration over the changed list.
                foreach (SuppressStatusItem item in _suppressStatusItems)
                {
                    if (item.SuppressStatusItemId.Equals(suppressStatusItemId))
                    {
                        _suppressStatusItems.Remove(item);
                        Server.Instance.AuditLogger().LogDeleteSuppressStatus(userIds, item.SuppressStatusItemId, item.SourceName, item.ToString());
                        break;
                    }
                }
            }
        }

        public void ClearSuppressStatusItems()
        {
            lock (_lock)
            {
                // Empties the list without writing audit entries.
                _suppressStatusItems.Clear();
            }
        }

        /// <summary>
        /// Drops and logs suppress rules whose Time is before the current UTC time, then swaps in
        /// the kept list. Returns whether anything was dropped.
        /// </summary>
        public bool CleanupSuppressStatusItems()
        {
            bool changed = false;
            lock (_lock)
            {
                List<SuppressStatusItem> newList = new List<SuppressStatusItem>();
                foreach (SuppressStatusItem item in _suppressStatusItems)
                {
                    if (item.Time >= System.DateTime.UtcNow)
                        newList.Add(item);
                    else
                    {
                        Server.Instance.AuditLogger().LogDeleteSuppressStatus(null, item.SuppressStatusItemId, item.SourceName, item.ToString());
                        changed = true;
                    }
                }
                _suppressStatusItems = newList;
            }
            return changed;
        }

        public virtual bool HasSuppressStatusItem()
        {
            // Counts every stored rule, including ones whose Time has passed, until
            // CleanupSuppressStatusItems removes them.
            return _suppressStatusItems.Count > 0;
        }

        #endregion
    }

    /// <summary>
    /// An item whose ItemType is always PlugIn. It also carries a plug-in type Guid and a platform
    /// Item, which are fixed at construction.
    /// </summary>
    public class PlugInItem : BaseItem
    {
        private System.Guid _type;
        private VideoOS.Platform.Item _drarivelItem;

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "guid")]
        public PlugInItem(System.Guid parentId,
                          System.Guid type,
                          string id,
                          string name,
                          System.Guid guidId,
                          VideoOS.Platform.Item drarivelItem)
            : base(parentId, ItemType.PlugIn, id, name, guidId)
        {
            _type = type;
            _drarivelItem = drarivelItem;
        }

        public override bool Update(BaseItem baseItem)
        {
            bool changed = base.Update(baseItem);
            // Also reports a change when the plug-in types differ. PlugInType has no setter, so
            // this item keeps its own value.
            if (baseItem is PlugInItem i && PlugInType != i.PlugInType)
            {
                changed = true;
            }
            return changed;
        }

        public System.Guid PlugInType => _type;

        public VideoOS.Platform.Item DrarivelItem => _drarivelItem;
    }
}
