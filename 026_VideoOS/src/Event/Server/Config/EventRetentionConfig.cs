/*
 * Keeps event retention in days per event type, per event group and as a default, and persists
 * them as an XML configuration block. One lock guards all maps and the save flag. Mutating paths
 * set the save flag, and loading or saving clears it. Built-in defaults for system groups, access
 * control and a fixed set of read-only event types are merged in at construction and after each
 * load. The two LPR groups are added later, once, when the plugin host reports it has started.
 * Bulk updates write an audit entry for each value they change.
 */
extern alias Integration;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Events.Domain.Retention;
using Integration::VideoOS.Common.Integration.Definition.Event;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Central.Util;
using VideoOS.Event.Server.DRARIVEL.Plugins;

namespace VideoOS.Event.Server.Config
{
    internal class EventRetentionConfig : global::VideoOS.EventServer.Common.Domain.Config.IConfigurable, IEventRetentionConfig
    {
        private readonly IAuditLogger _auditLogger;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly IDrarivelStatusEventReceiver _drarivelStatusEventReceiver;

        private const string ConfigXmlName = "eventRetention";
        private const string ConfigXmlEventGroup = "eventGroup";
        private const string ConfigXmlEventType = "eventType";
        private const string ConfigXmlDefault = "default";

        private const string ConfigXmlId = "id";
        private const string ConfigXmlDays = "days";

        private const int DefaultDefaultRetention = 1;
        private const int DefaultSystemEventRetention = 0;
        private const int DefaultAccessControlRetention = 30;
        private const int DefaultLprRetention = 90;

        /// <summary>
        /// Dirty flag read through IConfigurable.ShouldSave; cleared only by LoadConfiguration and
        /// SaveConfiguration.
        /// </summary>
        private bool _shouldSave;
        private readonly Guid[] _systemEventGroups = new[] { Constants.SystemEventsGroup, Constants.DeviceEventsGroup, Constants.HardwareEventsGroup, Constants.RecordingServerEventsGroup, Constants.SystemMonitorEventsGroup };
        /// <summary>
        /// Types that SetAllEventRetentions will neither change nor remove; each is seeded with a
        /// zero-day entry and reported with IsReadOnly set.
        /// </summary>
        private readonly HashSet<Guid> _readOnlyEventTypes = new HashSet<Guid> { BuiltInEventTypes.EventIDs.RecordingStarted, BuiltInEventTypes.EventIDs.RecordingStopped, EventMessageIds.MotionDetected, EventMessageIds.MotionEnd, BuiltInEventTypes.EventIDs.MotionStartedDriver, BuiltInEventTypes.EventIDs.MotionStoppedDriver };
        private readonly Dictionary<Guid, int> _eventGroupRetentions = new Dictionary<Guid, int>();
        private readonly Dictionary<Guid, int> _eventTypeRetentions = new Dictionary<Guid, int>();
        private int _defaultRetention = DefaultDefaultRetention;
        private readonly object _configLock = new object();

        public EventRetentionConfig(IAuditLogger auditLogger, IConfigFilterManager configFilterManager, IDrarivelStatusEventReceiver drarivelStatusEventReceiver)
        {
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
            _drarivelStatusEventReceiver = drarivelStatusEventReceiver ?? throw new ArgumentNullException(nameof(drarivelStatusEventReceiver));

            AddDefaultRetentions();
        }

        public int DefaultRetention
        {
            get
            {
                lock (_configLock)
                    return _defaultRetention;
            }
            set
            {
                // Negative values are ignored silently. The equality check runs before the lock,
                // so assigning the current value returns without marking the configuration for
                // saving.
                if (value < 0)
                    return;

                if (_defaultRetention == value)
                    return;

                lock (_configLock)
                {
                    _defaultRetention = value;
                    _shouldSave = true;
                }
            }
        }

        public int AccessControlRetention
        {
            get
            {
                // Falls back to 30 days if the access control group has no entry, although
                // AddDefaultRetentions normally seeds one.
                lock (_configLock)
                    return _eventGroupRetentions.TryGetValue(AccessControlEventTypeProvider.EventGroupId, out var value) ? value : DefaultAccessControlRetention;
            }
            set
            {
                if (value < 0)
                    return;

                // Unlike DefaultRetention, an unchanged value still marks the configuration for
                // saving. The nested lock in SetEventGroupRetention is taken again by the same
                // thread, which C# locks allow.
                lock (_configLock)
                {
                    SetEventGroupRetention(AccessControlEventTypeProvider.EventGroupId, value);
                    _shouldSave = true;
                }
            }
        }

        public EventRetentions AllEventRetentions
        {
            get
            {
                lock (_configLock)
                {
                    // The arrays and the entries in them are built inside the lock, so the result
                    // is a snapshot that later changes do not alter. Group entries are never
                    // read-only.
                    return new EventRetentions
                    {
                        EventTypeRetentions = _eventTypeRetentions.Select(item => new EventRetention { Id = item.Key, RetentionDays = item.Value, IsReadOnly = _readOnlyEventTypes.Contains(item.Key) }).ToArray(),
                        EventGroupRetentions = _eventGroupRetentions.Select(item => new EventRetention { Id = item.Key, RetentionDays = item.Value, IsReadOnly = false }).ToArray(),
                        DefaultRetention = _defaultRetention,
                    };
                }
            }
        }

        public EventRetentions DefaultEventRetentions
        {
            // Built fresh on each read and, unlike the defaults merged into the live maps,
            // includes both LPR groups.
            get { return GetDefaultRetentions(); }
        }

        /// <summary>
        /// Treats the event type list as the complete desired state but the group list only as
        /// updates. Each actual change is applied under the lock and audited against the given
        /// users.
        /// </summary>
        public void SetAllEventRetentions(IUser[] userIds, EventRetentions value)
        {
            lock (_configLock)
            {
                foreach (var eventType in value.EventTypeRetentions)
                {
                    if (_readOnlyEventTypes.Contains(eventType.Id))
                        continue;

                    // Unchanged values are skipped so they produce no audit entry.
                    if (_eventTypeRetentions.ContainsKey(eventType.Id) && _eventTypeRetentions[eventType.Id] == eventType.RetentionDays)
                        continue;

                    _eventTypeRetentions[eventType.Id] = eventType.RetentionDays;
                    var eventName = _configFilterManager.LookupMessage(eventType.Id.ToString());
                    _auditLogger.LogRetentionChanged(userIds, eventType.Id, eventName, eventType.RetentionDays);
                }

                // Non-read-only types missing from the input lose their own value. The ids are
                // copied with ToArray first because the dictionary is modified inside the loop.
                // Example: stored {A:5, B:7}, input {A:5}; A stays unchanged and unaudited, and B
                // is removed with a follow-group audit entry.
                foreach (var id in _eventTypeRetentions.Select(t => t.Key).Where(id => !_readOnlyEventTypes.Contains(id)).Where(id => !value.EventTypeRetentions.Any(e => e.Id == id)).ToArray())
                {
                    _eventTypeRetentions.Remove(id);
                    var eventName = _configFilterManager.LookupMessage(id.ToString());
                    _auditLogger.LogRetentionChangedToFollowGroup(userIds, id, eventName);
                }

                // Groups are only added or updated, never removed. An empty group array leaves
                // them all as they are and skips the name lookup.
                if (value.EventGroupRetentions.Length > 0)
                {
                    // Group names come from the en-US group list and are used only for the audit
                    // entry; an id not in that list is logged by its GUID string.
                    var groups = _configFilterManager.GetEventTypeGroups("en-US").ToDictionary(g => g.ID, g => g.Name);
                    foreach (var eventType in value.EventGroupRetentions)
                    {
                        if (_eventGroupRetentions.TryGetValue(eventType.Id, out var days) && days == eventType.RetentionDays)
                            continue;

                        _eventGroupRetentions[eventType.Id] = eventType.RetentionDays;

                        string groupName;
                        if (!groups.TryGetValue(eventType.Id, out groupName))
                            groupName = eventType.Id.ToString();

                        _auditLogger.LogRetentionChanged(userIds, eventType.Id, groupName, eventType.RetentionDays);
                    }
                }

                if (_defaultRetention != value.DefaultRetention)
                {
                    _defaultRetention = value.DefaultRetention;
                    // The default is audited under a fixed group id with the name "Default".
                    _auditLogger.LogRetentionChanged(userIds, Constants.DefaultRetentionGroupId, "Default", value.DefaultRetention);
                }

                // Set even when nothing changed, so every bulk call leads to a save.
                _shouldSave = true;
            }
        }

        /// <summary>
        /// True only when an explicit or seeded entry exists; there is no fallback to the default
        /// here.
        /// </summary>
        public bool TryGetEventGroupRetention(Guid eventGroupId, out int expireTime)
        {
            lock (_configLock)
                return _eventGroupRetentions.TryGetValue(eventGroupId, out expireTime);
        }

        public bool TryGetEventTypeRetention(Guid eventTypeId, out int expireTime)
        {
            lock (_configLock)
                return _eventTypeRetentions.TryGetValue(eventTypeId, out expireTime);
        }

        /// <summary>
        /// Adds or overwrites the entry without a range check; AccessControlRetention filters
        /// negatives before calling this.
        /// </summary>
        public void SetEventGroupRetention(Guid eventGroupId, int expireTime)
        {
            lock (_configLock)
            {
                _eventGroupRetentions[eventGroupId] = expireTime;
                _shouldSave = true;
            }
        }

        #region IConfigurable

        public string ConfigurationName => ConfigXmlName;

        bool global::VideoOS.EventServer.Common.Domain.Config.IConfigurable.ShouldSave
        {
            get
            {
                lock (_configLock)
                    return _shouldSave;
            }
        }

        /// <summary>
        /// Only marks the configuration for saving. The defaults were already seeded in the
        /// constructor, so the next save writes them out.
        /// </summary>
        void global::VideoOS.EventServer.Common.Domain.Config.IConfigurable.CreateDefaultConfiguration()
        {
            lock (_configLock)
                _shouldSave = true;
        }

        /// <summary>
        /// Only the group map is cleared; earlier type entries and the default stay unless an
        /// element overwrites them. Example: &lt;eventType id="{guid}" days="7"/&gt; sets that type
        /// to 7, and &lt;default days="3"/&gt; sets the default to 3.
        /// </summary>
        void global::VideoOS.EventServer.Common.Domain.Config.IConfigurable.LoadConfiguration(XmlNode configurationNode)
        {
            lock (_configLock)
            {
                _eventGroupRetentions.Clear();

                if (configurationNode != null)
                {
                    foreach (XmlNode itemNode in configurationNode.ChildNodes)
                    {
                        var item = itemNode.Attributes[ConfigXmlId];
                        var days = itemNode.Attributes[ConfigXmlDays];

                        // Any child whose days attribute is missing or not an integer is skipped,
                        // whatever its name.
                        if (days == null || !int.TryParse(days.Value, out var retentionDays))
                            continue;

                        if (item == null && itemNode.Name == ConfigXmlDefault)
                        {
                            _defaultRetention = retentionDays;
                            continue;
                        }

                        // A default element that has an id falls through to here and is then
                        // ignored, because its name is neither eventType nor eventGroup.
                        if (item == null || !Guid.TryParse(item.Value, out var guid))
                            continue;

                        if (itemNode.Name == ConfigXmlEventType)
                            _eventTypeRetentions[guid] = retentionDays;
                        else if (itemNode.Name == ConfigXmlEventGroup)
                            _eventGroupRetentions[guid] = retentionDays;
                    }
                }
                // Re-seeds built-in entries the stored XML lacked, then clears the flag. Seeded
                // entries are written only once a later change sets the flag again.
                AddDefaultRetentions();
                _shouldSave = false;
            }
        }

        /// <summary>
        /// Writes groups first, then types, then the default, as
        /// &lt;eventRetention&gt;&lt;eventGroup id=".." days="30"/&gt;…&lt;eventType
        /// …/&gt;&lt;default days="1"/&gt;&lt;/eventRetention&gt;, with no XML declaration.
        /// LoadConfiguration does not rely on this order.
        /// </summary>
        global::VideoOS.EventServer.Common.Domain.Configuration.Configuration global::VideoOS.EventServer.Common.Domain.Config.IConfigurable.SaveConfiguration()
        {
            var sb = new StringBuilder();
            lock (_configLock)
            {
                // The string is read only after the using block has disposed the writer, which
                // flushes the pending output into the builder.
                using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    writer.WriteStartElement(ConfigXmlName);

                    foreach (var item in _eventGroupRetentions)
                    {
                        writer.WriteStartElement(ConfigXmlEventGroup);
                        writer.WriteAttributeString(ConfigXmlId, item.Key.ToString());
                        writer.WriteAttributeString(ConfigXmlDays, item.Value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }

                    foreach (var item in _eventTypeRetentions)
                    {
                        writer.WriteStartElement(ConfigXmlEventType);
                        writer.WriteAttributeString(ConfigXmlId, item.Key.ToString());
                        writer.WriteAttributeString(ConfigXmlDays, item.Value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement(ConfigXmlDefault);
                    writer.WriteAttributeString(ConfigXmlDays, _defaultRetention.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                _shouldSave = false;
            }
            return new global::VideoOS.EventServer.Common.Domain.Configuration.Configuration(sb.ToString());
        }

        void global::VideoOS.EventServer.Common.Domain.Config.IConfigurable.SetConfigurationDataCache(global::VideoOS.EventServer.Common.Domain.Config.Data.ConfigurationDataCache configurationDataCache)
        {
        }

        void global::VideoOS.EventServer.Common.Domain.Config.IConfigurable.ConfigurationSaved()
        {
        }

        #endregion

        /// <summary>
        /// With includeLpr false, the two LPR groups are left out; the other entries are the same
        /// in both cases.
        /// </summary>
        private EventRetentions GetDefaultRetentions(bool includeLpr = true)
        {
            IEnumerable<EventRetention> eventTypeRetentions = _readOnlyEventTypes.Select(item => new EventRetention { Id = item, RetentionDays = DefaultSystemEventRetention, IsReadOnly = true });

            var eventGroupRetention = _systemEventGroups.Select(item => new EventRetention { Id = item, RetentionDays = DefaultSystemEventRetention, IsReadOnly = false }).ToList();
            eventGroupRetention.Add(new EventRetention { Id = AccessControlEventTypeProvider.EventGroupId, IsReadOnly = false, RetentionDays = DefaultAccessControlRetention });
            if (includeLpr)
            {
                eventGroupRetention.Add(new EventRetention { Id = EventRetentionGroupIds.LPRServer, IsReadOnly = false, RetentionDays = DefaultLprRetention });
                eventGroupRetention.Add(new EventRetention { Id = EventRetentionGroupIds.LicensePlateMatchLists, IsReadOnly = false, RetentionDays = DefaultLprRetention });
            }

            return new EventRetentions
            {
                EventTypeRetentions = eventTypeRetentions.ToArray(),
                EventGroupRetentions = eventGroupRetention.ToArray(),
                DefaultRetention = DefaultDefaultRetention
            };
        }

        /// <summary>
        /// Fills only missing keys and never overwrites stored values. It runs without the lock in
        /// the constructor and under the lock from LoadConfiguration.
        /// </summary>
        private void AddDefaultRetentions()
        {
            var defaultRetentions = GetDefaultRetentions(false);

            foreach (var item in defaultRetentions.EventGroupRetentions)
            {
                if (!_eventGroupRetentions.ContainsKey(item.Id))
                {
                    _eventGroupRetentions.Add(item.Id, item.RetentionDays);
                }
            }
            foreach (var item in defaultRetentions.EventTypeRetentions)
            {
                if (!_eventTypeRetentions.ContainsKey(item.Id))
                {
                    _eventTypeRetentions.Add(item.Id, item.RetentionDays);
                }
            }
        }


        /// <summary>
        /// Subscribes only if at least one of the two LPR groups is missing. The check is made
        /// under the lock, but the subscription happens after the lock is released.
        /// </summary>
        public void RegisterLprRetentionUpgrader()
        {
            lock (_configLock)
            {
                if (_eventGroupRetentions.Any(er => er.Key == EventRetentionGroupIds.LPRServer))
                    if (_eventGroupRetentions.Any(er => er.Key == EventRetentionGroupIds.LicensePlateMatchLists))
                        return;
            }

            _drarivelStatusEventReceiver.DrarivelStartedEvent += EventRetentionConfig_DrarivelStartedEvent;
        }

        /// <summary>
        /// Handles the first start signal, then unsubscribes, so the LPR groups are added at most
        /// once per subscription.
        /// </summary>
        private void EventRetentionConfig_DrarivelStartedEvent(object sender, EventArgs e)
        {
            AddLprRetentions();
            _drarivelStatusEventReceiver.DrarivelStartedEvent -= EventRetentionConfig_DrarivelStartedEvent;
        }

        /// <summary>
        /// Uses the LPR plugin's LPREventsExpireTimeSpan setting when the platform configuration
        /// and the item exist and the value parses as a TimeSpan; otherwise uses 90 days.
        /// </summary>
        private void AddLprRetentions()
        {
            var lprRetention = DefaultLprRetention;
            var lprSettingsItem = Platform.Configuration.Instance?.GetItemConfiguration(
                LPRPluginIds.PluginDefinitionIdGuid,
                LPRPluginIds.SettingsItemKindGuid,
                LPRPluginIds.SettingsItemObjectIdGuid);

            if (lprSettingsItem != null && lprSettingsItem.Properties.TryGetValue("LPREventsExpireTimeSpan", out var timeSpanString)
                && TimeSpan.TryParse(timeSpanString, out var timeSpan))
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // number: "2.12:00:00" is 2.5 days and gives 2, while "1.12:00:00" is 1.5 days and
                // gives 2.
                lprRetention = Convert.ToInt32(timeSpan.TotalDays);
            }

            lock (_configLock)
            {
                // Each group is added only if still absent, so a value set in the meantime is
                // kept. This path does not set _shouldSave.
                if (_eventGroupRetentions.All(er => er.Key != EventRetentionGroupIds.LPRServer))
                    _eventGroupRetentions.Add(EventRetentionGroupIds.LPRServer, lprRetention);

                if (_eventGroupRetentions.All(er => er.Key != EventRetentionGroupIds.LicensePlateMatchLists))
                    _eventGroupRetentions.Add(EventRetentionGroupIds.LicensePlateMatchLists, lprRetention);
            }
        }
    }
}
