/*
 * Holds alarm definitions in memory, keyed by Guid, along with a separate enabled flag per
 * definition whose lasting copy is kept in the SQL status store. LoadConfiguration rebuilds the
 * definitions from an "alarmlist" XML node and expands older source, message and priority formats.
 * SaveConfiguration writes the definitions back, and ShouldSave marks edits that are not yet
 * saved. Create, update, delete and the event-driven enable actions change the in-memory maps and
 * the stored status, and write audit and log entries. CheckAlarmFilter and
 * CheckAlarmFilterOnAccessControlEvent match incoming events against definitions by event type,
 * source keys and enabled state, all under one ReaderWriterLock that public methods re-enter
 * through the private helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Alarm.Data;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Util;
using VideoOS.EventServer.Utils;
using VideoOS.Utilities.Validation;

using NodeUtil = VideoOS.Event.Server.Config.NodeUtil;
namespace VideoOS.Event.Server.Alarm
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
    /// <summary>
    /// Alarm Definition xml configuration management.
    /// </summary>
    public class ConfigAlarmManager : IConfigurable
    {
        /// <summary>
        /// Definitions by their Guid. UpdateAlarmDefinition and SetCreateAlarm replace whole
        /// entries, while RemoveOwnerFromAlarmDefinitions edits the Operators of a stored detail in
        /// place.
        /// </summary>
        readonly Dictionary<Guid, ConfigAlarmDetail> _alarmDefinitions = new Dictionary<Guid, ConfigAlarmDetail>();
        /// <summary>
        /// Cached enabled flag per definition Guid, filled by LoadAlarmDefinitionEnabled and
        /// SetDefinitionEnable. LoadConfiguration clears the definitions but not this map. A Guid
        /// without an entry reads as disabled, because TryGetValue yields false.
        /// </summary>
        readonly Dictionary<Guid, bool> _alarmDefinitionEnabled = new Dictionary<Guid, bool>();
        /// <summary>
        /// Guards both dictionaries and maxId. ReaderWriterLock lets the thread holding the writer
        /// lock take it again or ask for a reader lock, and the nested helper calls in this class
        /// rely on that. A timeout of -1 waits without limit.
        /// </summary>
        readonly ReaderWriterLock _alarmDefinitionsLock = new ReaderWriterLock();
        TimeProfileManager _timeProfileManager;
        /// <summary>
        /// Highest IdNumber seen so far. SetCreateAlarm numbers new definitions from it when they
        /// arrive without a positive IdNumber.
        /// </summary>
        int maxId = 0;
        /// <summary>
        /// Turns a user name with domain into the form stored as a definition's owner, for use by
        /// RemoveBasicUserFromAlarmDefinition.
        /// </summary>
        private readonly IUserToAlarmDefinitionOwnerConverter _userToAlarmDefinitionOwnerConverter;

        /// <summary>
        /// set Alarm Definition manager.
        /// </summary>
        /// <param name="timeProfileManager">timeProfile Manager</param>
        public ConfigAlarmManager(TimeProfileManager timeProfileManager)
        {
            timeProfileManager.NullCheck();
            _timeProfileManager = timeProfileManager;
            _userToAlarmDefinitionOwnerConverter = new UserToAlarmDefinitionOwnerFactory();
        }

        /// <summary>
        /// Get all the alarm definition
        /// </summary>
        /// <returns>AlarmDefinition[]</returns>
        public virtual AlarmDefinition[] GetAlarmDefinitions()
        {
            List<AlarmDefinition> alarmDefinitions = new List<AlarmDefinition>();
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values)
                {
                    // is this alarm definition enabled?
                    _alarmDefinitionEnabled.TryGetValue(cad.Id, out var enabled);
                    // The returned AlarmDefinition combines the detail with the cached flag, so a
                    // definition with no cached flag is reported as disabled.
                    alarmDefinitions.Add(new AlarmDefinition(cad, enabled));
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }

            return alarmDefinitions.ToArray();
        }

        /// <summary>
        /// Get an alarm definition with a particular ID.
        /// </summary>
        /// <param name="alarmDefinitionId">The alarm definition ID.</param>
        /// <returns>The alarm definition with the specified ID.</returns>
        /// <exception cref="ConfigurationServiceFaultException">If an invalid ID was specified</exception>
        internal AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId)
        {
            // Reads the detail and its flag under one reader lock. A null result means the Guid is
            // unknown, which becomes an InvalidID fault below.
            ConfigAlarmDetail cad = GetConfigAlarmDetail(alarmDefinitionId, out var enabled);
            if (cad != null)
            {
                return new AlarmDefinition(cad, enabled);
            }

            // Unknown Guids are reported as a configuration fault rather than as a null return.
            throw new ConfigurationServiceFaultException("Invalid ID", ConfigurationFaultType.InvalidID);
        }

        internal void UpdateAlarmDefinition(AlarmDefinition alarmDefinition, UserId[] userIds)
        {
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // Everything runs under the writer lock, so the nested writer acquisitions in
                // SetCreateAlarm and SetDefinitionEnable re-enter it. No other thread sees the
                // definition between the replacement and the enable update.
                if (_alarmDefinitions.TryGetValue(alarmDefinition.Id, out var configAlarmDetailConfig))
                {
                    // Builds a new detail from the stored one and applies the incoming changes to
                    // it. SetCreateAlarm then puts it in place of the stored entry through its
                    // update branch, because the Guid already exists, and audits either a rename
                    // or an edit.
                    ConfigAlarmDetail cad = new ConfigAlarmDetail(configAlarmDetailConfig);
                    alarmDefinition.UpdateConfigAlarmDetail(cad, out var enabled);
                    SetCreateAlarm(cad, true, userIds, true);
                    // The enable state comes out of UpdateConfigAlarmDetail. It reaches the status
                    // store only if it differs from the cached flag or none is cached.
                    SetDefinitionEnable(configAlarmDetailConfig.Id, enabled);
                }
                else
                {
                    throw new ConfigurationServiceFaultException("Invalid ID", ConfigurationFaultType.InvalidID);
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        internal void CreateAlarmDefinition(AlarmDefinition alarmDefinition, UserId[] userIds)
        {
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // An existing Guid is refused with an InvalidID fault instead of being
                // overwritten; changes to existing definitions go through UpdateAlarmDefinition.
                if (!_alarmDefinitions.ContainsKey(alarmDefinition.Id))
                {
                    bool enabled;
                    ConfigAlarmDetail cad = alarmDefinition.GetConfigAlarmDetail(out enabled);
                    // Uses the create branch of SetCreateAlarm, which assigns the next IdNumber
                    // when the detail has none above zero and audits the creation. This must come
                    // before SetDefinitionEnable, which stores a flag only for a Guid already in
                    // the map.
                    SetCreateAlarm(cad, true, userIds, true);
                    SetDefinitionEnable(cad.Id, enabled);
                }
                else
                {
                    throw new ConfigurationServiceFaultException("Invalid ID", ConfigurationFaultType.InvalidID);
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        internal void DeleteAlarmDefinition(Guid guid, UserId[] userIds)
        {
            ConfigAlarmDetail cad;
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // An unknown Guid returns quietly, with no audit entry, no log and ShouldSave
                // unchanged.
                if (!_alarmDefinitions.TryGetValue(guid, out cad))
                {
                    return;
                }

                _alarmDefinitions.Remove(cad.Id);

                // Removes the stored enable status while the writer lock is still held, keyed by
                // the numeric IdNumber as invariant text, the same key SetDefinitionEnable writes.
                Server.Instance.getsqlManager().deleteStatus(cad.IdNumber.ToString(CultureInfo.InvariantCulture) ?? "", AlarmStatusType.AlarmEnable);               
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
            // Audit and log run after the lock is released. cad still holds the removed detail, so
            // its number and name remain available here.
            Server.Instance.AuditLogger().LogDeleteAlarmDefinition(userIds, cad.IdNumber, cad.Name);
            Loggers.Log.Info("ConfigAlarmManager", string.Format(CultureInfo.InvariantCulture, "Alarm definition deleted {0}", cad.Name));
            ShouldSave = true;
        }

        internal void LoadAlarmDefinitionEnabled()
        {
            // Takes the writer lock because it rewrites _alarmDefinitionEnabled. It does one
            // status read per definition present when it runs, so definitions added later are not
            // covered by this call.
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values)
                {
                    long stat = Server.Instance.getsqlManager().readStatus(cad.IdNumber.ToString(CultureInfo.InvariantCulture), AlarmStatusType.AlarmEnable);
                    // Overwrites any flag that SetDefinitionEnable may already have cached for
                    // this Guid with the value from the database.
                    _alarmDefinitionEnabled[cad.Id] = (stat != 2);
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// set Alarm Definition Data
        /// </summary>
        /// <param name="cad">Alarm detail data</param>
        /// <param name="log">store log flag</param>
        /// <param name="userIds">user ids</param>
        /// <param name="auditLog">create audit log flag</param>
        private void SetCreateAlarm(ConfigAlarmDetail cad, bool log, UserId[] userIds, bool auditLog)
        {
            bool createAlarm;
            string name = "";
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // Numbering example: with maxId 5, a detail with IdNumber 0 becomes 6 and maxId
                // becomes 6. A loaded detail with IdNumber 9 keeps 9 and raises maxId to 9.
                // IdNumber 3 is kept and maxId stays 5. The passed detail itself is changed.
                if (cad.IdNumber < 1)
                {
                    ++maxId;
                    cad.IdNumber = maxId;
                }
                else if (cad.IdNumber > maxId)
                {
                    maxId = cad.IdNumber;
                }

                // A known Guid replaces the stored object and keeps the old name for the rename
                // audit; an unknown Guid is added. In both cases the passed detail becomes the
                // stored entry.
                if (_alarmDefinitions.TryGetValue(cad.Id, out var oldCad))
                {
                    // update
                    name = oldCad.Name;
                    _alarmDefinitions[cad.Id] = cad;
                    createAlarm = false;
                }
                else
                {
                    // create
                    _alarmDefinitions.Add(cad.Id, cad);
                    createAlarm = true;
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }

            // Audit and log entries are written after the lock is released. LoadConfiguration
            // passes false for both flags, so loading produces neither.
            if (createAlarm)
            {
                if (auditLog)
                    Server.Instance.AuditLogger().LogCreateAlarmDefinition(userIds, cad.IdNumber, cad.Name);
                if (log)
                    Loggers.Log.Info("ConfigAlarmManager", string.Format(CultureInfo.InvariantCulture, "Alarm definition created {0} ", cad.Name));
            }
            else
            {
                if (auditLog)
                {
                    // A changed name is audited as a rename from the old to the new name;
                    // otherwise it is audited as a plain edit.
                    if (name != cad.Name)
                        Server.Instance.AuditLogger().LogRenameAlarmDefinition(userIds, cad.IdNumber, name, cad.Name);
                    else
                        Server.Instance.AuditLogger().LogEditAlarmDefinition(userIds, cad.IdNumber, cad.Name);
                }

                if (log)
                    Loggers.Log.Info("ConfigAlarmManager", string.Format(CultureInfo.InvariantCulture, "Alarm definition updated {0}", cad.Name));
            }

            // Set on every call, including calls from LoadConfiguration, which resets it once
            // loading ends.
            ShouldSave = true;
        }

        /// <summary>
        /// Get all alarm definitions.
        /// </summary>
        /// <returns>array of objects</returns>
        public ArrayList GetAlarmAll()
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                // Copies the values into a new ArrayList under the reader lock, so callers can
                // iterate without holding the lock. The details in it are the stored objects, so
                // in-place edits such as owner removal show through.
                return new ArrayList(_alarmDefinitions.Values);
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Get a ConfigAlarmDetail for a given alarm definition.
        /// </summary>
        /// <param name="guid">definition ID</param>
        /// <param name="enabled">Is the alarm definition enabled?</param>
        /// <returns>alarm definition retrieved</returns>
        private ConfigAlarmDetail GetConfigAlarmDetail(Guid guid, out bool enabled)
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                // Both maps are read under the same lock so that the detail and its flag belong
                // together. A known Guid with no cached flag gives enabled false.
                if (_alarmDefinitions.TryGetValue(guid, out var cad))
                {
                    _alarmDefinitionEnabled.TryGetValue(guid, out enabled);
                }
                else
                {
                    enabled = false;
                }

                // Null when the Guid is unknown; every caller in this class tests for that.
                return cad;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        private void SetDefinitionEnable(Guid guid, bool enabled)
        {
            // The writer lock is taken before GetConfigAlarmDetail, whose reader request then
            // nests inside it. This keeps the comparison with the old flag and the database write
            // as one step.
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            ConfigAlarmDetail cad;
            try
            {
                cad = GetConfigAlarmDetail(guid, out var oldEnabled);
                if (cad != null && (oldEnabled != enabled || !_alarmDefinitionEnabled.ContainsKey(guid)))
                {
                    // The stored status is 1 for enabled and 2 for disabled;
                    // LoadAlarmDefinitionEnabled reads any value other than 2 as enabled. The
                    // database is written only when the state changes or none is recorded yet.
                    Server.Instance.getsqlManager().saveStatus(cad.IdNumber.ToString(CultureInfo.InvariantCulture) ?? "", AlarmStatusType.AlarmEnable, cad.Name, enabled ? 1 : 2);
                    _alarmDefinitionEnabled[guid] = enabled;
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }

            // Logged on every call, including calls where the state did not change and nothing was
            // written.
            Loggers.Log.Info("ConfigAlarmManager", string.Format(CultureInfo.InvariantCulture, "Alarm definition {0} - now {1}", cad.Name, enabled ? "Enabled" : "Disabled"));
        }

        /// <summary>
        /// returns true if the alarm definition is enabled.
        /// </summary>
        /// <param name="guid">GUID of alarm definition</param>
        /// <returns>true if the alarm definition is enabled.</returns>
        private bool GetDefinitionEnabled(Guid guid)
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                // An unknown Guid, or one never loaded from the status store, reads as disabled.
                _alarmDefinitionEnabled.TryGetValue(guid, out var enabled);
                return enabled;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Check if any of the active alarm definitions matches sources id and returns the IDs that match.
        /// </summary>
        /// <param name="serverGuid">server ID of the device</param>
        /// <param name="itemId">id of device</param>
        /// <param name="kind">device type</param>
        /// <param name="accessControlEvent">access control event</param>
        /// <returns>list of alarm definitions matching, with a bool to indicate if the alarmDefinition triggers an alarm instance. </returns>
        internal List<Tuple<ConfigAlarmDetail, bool>> CheckAlarmFilterOnAccessControlEvent(Guid serverGuid, string itemId, Guid kind, AccessControlEvent accessControlEvent)
        {
            // Each match is paired with true, meaning the event triggers an alarm instance.
            List<Tuple<ConfigAlarmDetail, bool>> alarmDefinitions = new List<Tuple<ConfigAlarmDetail, bool>>();

            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                AccessControlSystem acs = null;
                AccessControlUnit doorUnit = null;
                IEnumerable<Category> acCategories = null;

                // Nothing is resolved when there is no event or no definition. Categories come
                // only from a resolved event type, so a missing system, element or type leaves
                // acCategories null and the method returns an empty list.
                if (accessControlEvent != null && _alarmDefinitions.Count > 0)
                {
                    acs = AccessControlManager.Instance.GetAccessControlSystem(accessControlEvent.AccessControlSystemId);

                    if (acs != null)
                    {
                        // The event source is mapped to a door. An access point unit is replaced
                        // by its door ancestor, a door unit is used directly, and any other unit
                        // leaves doorUnit null, so only the plain source check applies.
                        AccessControlUnit accessControlUnit = acs.GetAccessControlSystemManager().GetAccessControlElement(accessControlEvent.AccessControlEventSourceId) as AccessControlUnit;

                        //Check if its a AccesspointUnit
                        if (DoorHelper.IsAccessPointUnit(accessControlUnit))
                            doorUnit = DoorHelper.GetDoorAncestorUnit(accessControlUnit);
                        else if (DoorHelper.IsDoorUnit(accessControlUnit))
                            doorUnit = accessControlUnit;

                        // A definition refers to an access control category, not to the event type
                        // itself. Its EventType Guid is compared against the Id of each category
                        // of this event type.
                        if (acs.GetAccessControlSystemManager().GetAccessControlElement(accessControlEvent.AccessControlEventTypeId) is AccessControlEventType accessControlEventType)
                        {
                            acCategories = accessControlEventType.Categories;
                        }
                    }
                }

                if (acCategories != null)
                {
                    foreach (var configAlarmDetail in _alarmDefinitions.Values)
                    {
                        // Only definitions with a non-empty EventType that
                        // IsAlarmDefinitionEnabled reports as enabled right now are considered. An
                        // EventType that is not a Guid can never match a category.
                        if (!String.IsNullOrEmpty(configAlarmDetail.EventType) && IsAlarmDefinitionEnabled(configAlarmDetail))
                        {
                            if (Guid.TryParse(configAlarmDetail.EventType, out var alarmDefinitionGuid))
                            {
                                foreach (var category in acCategories)
                                {
                                    if (alarmDefinitionGuid == category.Id)
                                    {
                                        // Check for Doors
                                        if (doorUnit != null)
                                        {
                                            // When a door is involved, the definition is also
                                            // tested against the door unit's id with the door unit
                                            // type as kind. A hit is added here, independently of
                                            // the plain source check below.
                                            if(CheckDoorAlarmDefinition(configAlarmDetail, doorUnit.Id.ToString(), CategoryHandler.CategoryUnitTypeDoor.Id))
                                                alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
                                        }

                                        // The first category whose Id equals the EventType ends
                                        // the category loop, whether or not the source matched.
                                        if (!CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind))
                                            break;
                                        else
                                        {
                                            alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }  
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }

            return alarmDefinitions;
        }

        /// <summary>
        /// Check if any of the active alarm definitions matches sources id and returns the IDs that match.
        /// </summary>
        /// <param name="eventMessageId">idd of event message</param>
        /// <param name="eventMessage">event message</param>
        /// <param name="serverGuid">server ID of the device</param>
        /// <param name="itemId">id of device</param>
        /// <param name="kind">device type</param>
        /// <param name="openingMsgId">alarm opening message id</param>
        /// <returns>list of alarm definitions matching, with a bool to indicate if the alarmDefinition triggers an alarm instance. </returns>
        internal List<Tuple<ConfigAlarmDetail, bool>> CheckAlarmFilter(Guid eventMessageId, string eventMessage, Guid serverGuid, string itemId, Guid kind, Guid openingMsgId)
        {
            // Triggering matches are paired with true and auto-close matches with false. One
            // definition appears twice if the event both triggers it and closes it.
            List<Tuple<ConfigAlarmDetail, bool>> alarmDefinitions = new List<Tuple<ConfigAlarmDetail, bool>>();

            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                foreach (var configAlarmDetail in _alarmDefinitions.Values)
                {
                    // Definitions without an EventType are skipped entirely, including for
                    // auto-close.
                    if (!String.IsNullOrEmpty(configAlarmDetail.EventType))
                    {
                        // An EventType that is not a Guid is treated as Guid.Empty, which sends it
                        // to the text comparison below.
                        if (!Guid.TryParse(configAlarmDetail.EventType, out var alarmDefinitionGuid))
                            alarmDefinitionGuid = Guid.Empty;

                        // When both the incoming id and the EventType are Guids, they are compared
                        // directly. Otherwise the EventType is looked up as message text and
                        // compared with eventMessage ignoring case. For example, when
                        // eventMessageId is Guid.Empty, even a Guid EventType goes through the
                        // text lookup.
                        if (eventMessageId != Guid.Empty && alarmDefinitionGuid != Guid.Empty)
                        {
                            if (eventMessageId == alarmDefinitionGuid)
                            {
                                // Triggering needs both a source match and the enabled state.
                                if (CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind) && IsAlarmDefinitionEnabled(configAlarmDetail))
                                {
                                    alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
                                }
                            }
                        }
                        else
                        {
                            // The text path needs both the incoming message and the looked-up text
                            // to be non-empty, so a null or empty eventMessage never matches here.
                            string eventMessageText = ConfigFilterManager.Instance.LookupMessage(configAlarmDetail.EventType);
                            if (!string.IsNullOrEmpty(eventMessage) && !string.IsNullOrEmpty(eventMessageText) && eventMessage.Equals(eventMessageText, StringComparison.OrdinalIgnoreCase))
                            {
                                if (CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind) && IsAlarmDefinitionEnabled(configAlarmDetail))
                                {
                                    alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
                                }
                            }
                        }

                        // Auto-close applies when the opening message id of the event equals this
                        // definition's EventType Guid. This path checks sources but not the
                        // enabled state, and its result is paired with false.
                        if (configAlarmDetail.AutoClose && openingMsgId != Guid.Empty)
                        {
                            if (alarmDefinitionGuid != Guid.Empty && openingMsgId == alarmDefinitionGuid)
                            {
                                if (CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind))
                                {
                                    alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, false));
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
            return alarmDefinitions;
        }

        /// <summary>
        /// Checks whether the alarm definition is enabled now, according to its enable rule.
        /// </summary>
        /// <param name="cad">alarm detail data</param>
        /// <returns>true if Enabled</returns>
        private bool IsAlarmDefinitionEnabled(ConfigAlarmDetail cad)
        {
            // Always and EventTriggered depend only on the cached flag. TimeProfile also needs its
            // time profile to be active at this moment. Any other rule value counts as disabled.
            switch (cad.EnableRule)
            {
                case EnableRuleType.Always:
                    return GetDefinitionEnabled(cad.Id);

                case EnableRuleType.TimeProfile:
                    return GetDefinitionEnabled(cad.Id) && _timeProfileManager.ActiveNow(cad.TimeProfileId);

                case EnableRuleType.EventTriggered:
                    return GetDefinitionEnabled(cad.Id);
            }

            return false;
        }

        /// <summary>
        /// checks if the source matches the kind and defined id
        /// </summary>
        /// <param name="cad">alarm detail data</param>
        /// <param name="objectId">id of device</param>
        /// <param name="kind">GUID of device kind</param>
        /// <returns>true if the source matches.</returns>
        public static bool CheckDoorAlarmDefinition(ConfigAlarmDetail cad, string objectId, Guid kind)
        {
            // Tries two key forms in cad.Sources: first the Guid.Empty key for any object of the
            // given kind, then the object id combined with the kind. The Hashtable indexer returns
            // null for a missing key, so a miss just fails the test. An empty objectId skips the
            // specific test.
            if (cad == null)
            {
                throw new ArgumentNullException(nameof(cad));
            }
            if (objectId == null)
            {
                throw new ArgumentNullException(nameof(objectId));
            }

            // Any of kind (Empty)" 
            if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind)] != null)
            {
                return true;
            }

            // specific id:kind
            if (objectId.Length > 0)
            {
                if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", objectId, kind)] != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes basic user name from alarm definition owner property
        /// </summary>
        /// <param name="userWithDomain">user name including domain</param>
        public void RemoveBasicUserFromAlarmDefinition(string userWithDomain)
        {
            // Owners are stored in the converted form, so the name is converted before comparing;
            // RemoveOwnerFromAlarmDefinitions does the clearing.
            var convertedOwner = _userToAlarmDefinitionOwnerConverter.Convert(userWithDomain);
            RemoveOwnerFromAlarmDefinitions(convertedOwner);
        }

        /// <summary>
        /// checks if the source matches
        /// </summary>
        /// <param name="cad">alarm detail data</param>
        /// <param name="objectId">id of device</param>
        /// <param name="serverGuid">GUID of server</param>
        /// <param name="kind">GUID of device kind</param>
        /// <returns>true if the source matches.</returns>
        public bool CheckAlarmDefinition(ConfigAlarmDetail cad, string objectId, Guid serverGuid, Guid kind)
        {
            // specific id
            if (objectId.Length > 0)
            {
                // Keys are tried from most to least specific, and the first hit wins. The order
                // is: the object id, or the server Guid when no object id is given; server with
                // Guid.Empty for any object on that server; Guid.Empty with kind; server with
                // kind; and, for the LPR server kind, Guid.Empty with the server kind. The
                // composed keys follow the form AddSourceId builds, and a missing key reads as
                // null.
                if (cad.Sources[objectId] != null)
                {
                    return true;
                }
            }
            else
            {
                // No specific devices, only server.
                if (cad.Sources[serverGuid.ToString()] != null)
                {
                    // With an empty objectId, only this server key and the Guid.Empty-with-kind
                    // key below can match.
                    return true;
                }
            }

            // specific server, any id
            if (objectId.Length > 0)
            {
                if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", serverGuid, Guid.Empty)] != null)
                {
                    return true;
                }
            }

            // Any of Kind (Empty)" 
            if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind)] != null)
            {
                return true;
            }

            // specific server, specific kind
            if (objectId.Length > 0)
            {
                if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", serverGuid, kind)] != null)
                {
                    return true;
                }
            }

            // LPR server sources also match any server
            if (kind == Constants.LprServerKind && objectId.Length > 0)
            { 
                // Any server (Empty) of server kind
                if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, Kind.Server)] != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if the data is triggering any device input activation of alarm definition enabling/dissabling.
        /// </summary>
        /// <param name="messageId">event message Id</param>
        /// <param name="objectId">id of object (event id)</param>
        /// <param name="kind">object kind</param>
        public void PerformAlarmDefinitionEnableActions(Guid messageId, string objectId, Guid kind)
        {
            // Only input or trigger events that carry the external event message id can switch
            // definitions on or off. Any other call returns without taking the lock.
            if (kind == Kind.InputEvent || kind == Kind.TriggerEvent)
            {
                if (messageId == EventMessageIds.ExternalEvent)
                {
                    _alarmDefinitionsLock.AcquireWriterLock(-1);
                    try
                    {
                        foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values)
                        {
                            // objectId is compared by exact string equality with the list entries.
                            // If it appears in both lists, the disable runs second, so the
                            // definition ends disabled. SetDefinitionEnable re-enters the writer
                            // lock and changes only _alarmDefinitionEnabled, so the iteration over
                            // _alarmDefinitions is undisturbed.
                            if (cad.AlarmEnableEventId != null && cad.AlarmEnableEventId.Contains(objectId))
                            {
                                SetDefinitionEnable(cad.Id, true);
                            }

                            if (cad.AlarmDisableEventId != null && cad.AlarmDisableEventId.Contains(objectId))
                            {
                                SetDefinitionEnable(cad.Id, false);
                            }
                        }
                    }
                    finally
                    {
                        _alarmDefinitionsLock.ReleaseWriterLock();
                    }
                }
            }
        }

        /// <summary>
        /// Removes owner from alarm definitions
        /// </summary>
        /// <param name="owner">owner name</param>
        private void RemoveOwnerFromAlarmDefinitions(string owner)
        {
            try
            {
                _alarmDefinitionsLock.AcquireWriterLock(-1);
                foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values)
                {
                    // The comparison ignores case but needs the whole owner value to match.
                    // ShouldSave is set only when an owner was actually cleared.
                    if (!string.IsNullOrEmpty(cad.Operators) && string.Equals(cad.Operators, owner, StringComparison.InvariantCultureIgnoreCase))
                    {
                        cad.Operators = string.Empty;
                        ShouldSave = true;
                    }
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Convert from main manager sources format to used
        /// </summary>
        /// <param name="ids">hashtable where to add the converted source</param>
        /// <param name="id">source</param>
        /// <param name="msg">message used for declared event type.</param>
        private void AddSourceId(Hashtable ids, string id, string msg)
        {
            // Expected format <serverId>:<kind>(";"<serverId>:<kind>)*
            // Supported extra features
            // - "*"
            // - "<serverId>:*"
            // - "<kindGuid>:*"
            // - msg may contain events, where kind is included.

            if (id.EndsWith(":*", StringComparison.OrdinalIgnoreCase))
            {
                // Drops the trailing ":*" and asks TypeConverter whether the rest names a kind.
                // Hashtable.Add throws ArgumentException for a key that is already present, so two
                // sources that expand to the same key abort LoadConfiguration.
                string sourceFilter = id.Substring(0, id.Length - 2);

                Guid kind = TypeConverter.GetKind(sourceFilter, 0);
                if (kind != Guid.Empty)
                {
                    // "<kindGuid>:*""
                    ids.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind), "");
                    // A second kind from the same filter is added only when it is set and differs
                    // from the first, which also keeps Add from getting the same key twice.
                    Guid kind2 = TypeConverter.GetKind(sourceFilter, 1);
                    if (kind2 != Guid.Empty && kind2 != kind)
                    {
                        ids.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind2), "");
                    }
                }
                else
                {
                    // "<serverId>:*"
                    // Find kind by message
                    ConfigFilterDetail filterDetail = ConfigFilterManager.Instance.GetMsgDetail(msg);
                    // If the prefix is not a kind, it is taken as a server id and expanded to one
                    // key per kind that the message filter's sources name. An unknown message adds
                    // nothing, so that source is dropped.
                    if (filterDetail != null)
                    {
                        Guid[] kinds = TypeConverter.FilterSourcesToKinds(filterDetail.sources);
                        foreach (Guid k in kinds)
                        {
                            ids.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", sourceFilter, k), "");
                        }
                    }
                }
            }
            else
            {
                // "*" or
                // specific 
                ids.Add(id, "");
            }
        }

        #region IConfigurable Members

        /// <summary>
        /// Configuration Name / type.
        /// </summary>
        public string ConfigurationName { get { return "alarmlist"; } }

        /// <summary>
        /// Initialize from configuration xml.
        /// </summary>
        /// <param name="configurationNode">XmlNode, can be null</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        public void LoadConfiguration(XmlNode configurationNode)
        {
            // A null node leaves the current definitions and ShouldSave unchanged.
            if (configurationNode == null)
            {
                return;
            }

            // The whole rebuild runs under the writer lock, which SetCreateAlarm re-enters. An
            // exception while parsing keeps the definitions read so far, and the finally block
            // releases the lock.
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // need to clear enable/disable on old definitions (if we can't read them)
                foreach (Guid guid in _alarmDefinitions.Keys)
                {
                    // Stored enable statuses of the current definitions are deleted using their
                    // Guid text as the key, before the map is cleared.
                    Server.Instance.getsqlManager().deleteStatus(guid.ToString(), AlarmStatusType.AlarmEnable);
                }
                _alarmDefinitions.Clear();

                foreach (XmlNode node in configurationNode)
                {
                    if (node.Name.Equals("alarm"))
                    {
                        // Parsed as a 16-bit decimal value. An id of zero or below makes
                        // SetCreateAlarm assign the next free number.
                        int idNumber = Convert.ToInt16(NodeUtil.InnerText(node, "id"), 10);
                        Guid guid;
                        // A missing or unparsable guid is replaced by a new one, so such a
                        // definition gets a different identity on each load.
                        if (!Guid.TryParse(NodeUtil.InnerText(node, "guid"), out guid))
                        {
                            guid = Guid.NewGuid();
                        }
                        string name = NodeUtil.InnerText(node, "name");
                        string description = NodeUtil.InnerText(node, "descr");
                        string msgId = NodeUtil.InnerText(node, "msgId");
                        // When there is no "msgId", the message is read from "msg" instead. It
                        // becomes a message id if the converter knows it; otherwise it stays as
                        // text, and CheckAlarmFilter then matches it by text.
                        if (String.IsNullOrEmpty(msgId))
                        {
                            msgId = NodeUtil.InnerText(node, "msg");
                            Guid msgGuid = EventMessageConverter.ConvertToMessageId(msgId);
                            if (msgGuid != Guid.Empty)
                                msgId = msgGuid.ToString();
                        }

                        if (msgId.Equals("Archive Move Failure", StringComparison.OrdinalIgnoreCase))
                            msgId = EventMessageIds.ArchiveFailure.ToString();

                        string priorityValue = NodeUtil.InnerText(node, "priority");
                        Guid priority;
                        // Priority is either a Guid or an older number: 1 High, 2 Medium, 3 Low.
                        // Any other number or text leaves priority as Guid.Empty, because a failed
                        // TryParse sets it to that.
                        if (!Guid.TryParse(priorityValue, out priority))
                        {
                            int intPriority;
                            if (int.TryParse(priorityValue, out intPriority))
                            {
                                switch (intPriority)
                                {
                                    case 1:
                                        priority = Constants.PriorityHigh;
                                        break;
                                    case 2:
                                        priority = Constants.PriorityMedium;
                                        break;
                                    case 3:
                                        priority = Constants.PriorityLow;
                                        break;
                                }
                            }
                        }

                        string categoryValue = NodeUtil.InnerText(node, "category");
                        Guid category;
                        if (!Guid.TryParse(categoryValue, out category))
                        {
                            category = Guid.Empty;
                        }

                        string owner = NodeUtil.InnerText(node, "oper");
                        // Each raw source is expanded into match keys by AddSourceId, using msgId
                        // as read here, before the renames further down.
                        Hashtable sourcesOld = NodeUtil.InnerList(node["sources"]);
                        Hashtable sources = new Hashtable();
                        foreach (string source in sourcesOld.Keys)
                        {
                            AddSourceId(sources, source, msgId);
                        }
                        Hashtable links = NodeUtil.InnerList(node["links"]);
                        // The comparison is case-sensitive, so only the exact text "True" turns
                        // auto-close on.
                        bool autoClose = NodeUtil.InnerText(node, "autoClose").Equals("True");
                        bool assignableToAdmins = true;
                        try
                        {
                            // Any failure reading the flag keeps the default of true.
                            assignableToAdmins = NodeUtil.InnerBool(node, "assignableToAdmins", true);
                        }
                        catch (Exception)
                        { }
                        // The integer read is cast to EnableRuleType as it is. A value matching
                        // none of the cases makes IsAlarmDefinitionEnabled return false.
                        EnableRuleType enableRule = (EnableRuleType)NodeUtil.InnerInt(node, "enableRule", 1);
                        Guid timeProfileId = Guid.Empty;
                        try
                        {
                            // A non-empty time profile Guid forces the TimeProfile rule, whatever
                            // enableRule was read. Missing or malformed text throws inside the
                            // try, which leaves Guid.Empty and the rule as read.
                            timeProfileId = new Guid(NodeUtil.InnerText(node, "timeprofileid"));
                            if (timeProfileId != Guid.Empty)
                            {
                                enableRule = EnableRuleType.TimeProfile;
                            }
                        }
                        catch (Exception)
                        { }
                        List<string> alarmEnableEventId = NodeUtil.InnerStringList(node["alarmEnableEvents"]);
                        List<string> alarmDisableEventId = NodeUtil.InnerStringList(node["alarmDisableEvents"]);

                        Hashtable triggers = NodeUtil.InnerListAttr(node["triggers"], "eventid", "serverid");
                        Hashtable managementTimeoutEvents = NodeUtil.InnerListAttr(node["managementTimeoutEvents"], "eventid", "serverid");
                        TimeSpan managementTimeoutTime;
                        try
                        {
                            // An absent or malformed time falls back to a zero TimeSpan.
                            managementTimeoutTime = TimeSpan.Parse(NodeUtil.InnerText(node, "managementTimeoutTime"), CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            managementTimeoutTime = new TimeSpan();
                        }

                        string mapTypeValue = NodeUtil.InnerText(node, "mapType");
                        int mapType;
                        if (!int.TryParse(mapTypeValue, out mapType))
                            mapType = 0;

                        List<ConfigAlarmAction> alarmActionList = new List<ConfigAlarmAction>();
                        // An action needs both an id and an action type, and one lacking either is
                        // skipped. Text that is present but not a Guid makes Guid.Parse throw out
                        // of the whole load.
                        XmlNodeList alarmActions = node.SelectNodes("alarmActions/alarmAction");
                        foreach (XmlNode alarmAction in alarmActions)
                        {
                            Guid alarmActionsId = Guid.Empty;
                            Guid actionType = Guid.Empty;
                            string data = string.Empty;
                            XmlNode id = alarmAction["id"];
                            if (id != null && id.HasChildNodes)
                            {
                                alarmActionsId = Guid.Parse(id.InnerText);
                            }

                            XmlNode actionTypeActually = alarmAction["actionType"];
                            if (actionTypeActually != null && actionTypeActually.HasChildNodes)
                            {
                                actionType = Guid.Parse(actionTypeActually.InnerText);
                            }

                            XmlNode dataActually = alarmAction["data"];
                            if (dataActually != null && dataActually.HasChildNodes)
                            {
                                data = dataActually.InnerText;
                            }

                            if (!alarmActionsId.Equals(Guid.Empty) && !actionType.Equals(Guid.Empty))
                            {
                                alarmActionList.Add(new ConfigAlarmAction(alarmActionsId, actionType, data));
                            }
                        }

                        // Backwards compatible change of message id...
                        if (msgId == "Camera Deleted")
                        {
                            // Older message names are mapped to current ones. This happens after
                            // the sources above were already expanded with the old name.
                            msgId = "Deleted";
                        }

                        if (msgId == "Stopped")
                        {
                            msgId = "Disabled";
                        }

                        if (msgId == "Started")
                        {
                            msgId = "Enabled";
                        }

                        ConfigAlarmDetail cad = new ConfigAlarmDetail(idNumber, guid, name, description, msgId, sources, links, priority, category, owner, autoClose, assignableToAdmins, timeProfileId, triggers, alarmEnableEventId.AsReadOnly(), alarmDisableEventId.AsReadOnly(), enableRule, managementTimeoutEvents, managementTimeoutTime, alarmActionList.AsReadOnly(), mapType);

                        // Goes through SetCreateAlarm with logging and auditing off, which numbers
                        // the definition, updates maxId and stores it. A Guid that appears twice
                        // in the XML replaces the earlier entry.
                        SetCreateAlarm(cad, false, null, false);
                    }
                }
                // The definitions now match the loaded XML, so the ShouldSave that SetCreateAlarm
                // set is cleared.
                ShouldSave = false;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Create default configuration.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            // Do not create new.
        }

        /// <summary>
        /// Called to create a configuration that should be saved.
        /// </summary>
        /// <returns>new configuration</returns>
        public Config.Configuration SaveConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            // Writes an XML fragment without a declaration, rooted at an element with the
            // ConfigurationName, which LoadConfiguration reads back.
            using (XmlWriter configuration = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                configuration.WriteStartElement("alarmlist");
                // A snapshot taken under the reader lock. The lock is not held while writing, so
                // edits made during the write are not in this save.
                ArrayList cads = GetAlarmAll();
                foreach (ConfigAlarmDetail cad in cads)
                {
                    // Each detail writes its own element; the element layout is defined in
                    // ConfigAlarmDetail.
                    cad.WriteConfigurationXml(configuration);
                }

                configuration.WriteEndElement();
            }

            // Cleared once the XML is built, before the caller stores it; ConfigurationSaved adds
            // nothing after that.
            ShouldSave = false;
            return new Config.Configuration(sb.ToString());
        }

        /// <summary>
        /// Called when the configuration has been saved.
        /// </summary>
        public void ConfigurationSaved()
        {
        }

        /// <summary>
        /// Should Save Configuration
        /// </summary>
        public bool ShouldSave { get; private set; }

        #endregion

        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
        }
    }
}
