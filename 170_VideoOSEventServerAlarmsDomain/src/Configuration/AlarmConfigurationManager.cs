/*
 * Keeps every alarm definition of the event server in memory, keyed by its Guid, together with a
 * separate map of enabled flags that mirrors the status table. LoadConfiguration rebuilds the
 * definitions from the XML node, LoadAlarmDefinitionEnabled reads the flags, and SaveConfiguration
 * writes the node back when ShouldSave reports a change. Create, update and delete go through
 * SetCreateAlarm and SetDefinitionEnable, which log, audit and store flags, and then raise
 * AlarmDefinitionModified outside the lock. CheckAlarmFilter and
 * CheckAlarmFilterOnAccessControlEvent decide which definitions an incoming event raises or
 * closes. They match the event's source through CheckAlarmDefinition against the source keys built
 * by AddSourceId. One ReaderWriterLock guards both maps, and the nested calls rely on its
 * reentrancy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Configuration.UserToAlarmDefinitionOwner;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.TimeProfiles;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Util;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// The alarm definitions (configuration node "alarmlist") and whether each is enabled (kept
    /// in the status table): which events of which sources raise or close an alarm, created,
    /// changed and deleted through the configuration services, with an audit entry for each.
    /// </summary>
    public class AlarmConfigurationManager : IAlarmConfigurationManager, IAlarmDefinitionsRepository, IConfigurable
    {
        /// <summary>
        /// Definitions by their Id. UpdateAlarmDefinition stores a new object under the same key
        /// rather than changing the stored one.
        /// </summary>
        private readonly Dictionary<Guid, ConfigAlarmDetail> _alarmDefinitions = new Dictionary<Guid, ConfigAlarmDetail>();
        /// <summary>
        /// Enabled flag by definition Id. A missing entry reads as disabled, through TryGetValue's
        /// default of false.
        /// </summary>
        private readonly Dictionary<Guid, bool> _alarmDefinitionEnabled = new Dictionary<Guid, bool>();
        /// <summary>
        /// Guards both maps. A thread holding the writer lock may take it again or ask for a reader
        /// lock, which is how SetCreateAlarm, SetDefinitionEnable and GetDefinitionEnabled run
        /// inside callers that already hold it. A timeout of -1 waits without limit.
        /// </summary>
        private readonly ReaderWriterLock _alarmDefinitionsLock = new ReaderWriterLock();
        private readonly ITimeProfileManager _timeProfileManager;
        private readonly IUserToAlarmDefinitionOwnerConverter _userToAlarmDefinitionOwnerConverter;
        private readonly IStatusRepository _statusRepository;
        private readonly IFullyQualifiedIdentifierProvider _fqidProvider;
        private readonly IAccessControlRepository _accessControlRepository;
        private readonly IConfigFilterMessageManager _configFilterManager;
        private readonly IEventMessageConverter _eventMessageConverter;
        private readonly IAuditLogger _auditLogger;
        private readonly ILogger _logger;
        /// <summary>
        /// Highest IdNumber seen so far, from which SetCreateAlarm numbers new definitions. It
        /// starts at 0, so the first unnumbered definition on an empty list gets 1.
        /// </summary>
        private int _maxId;

        public AlarmConfigurationManager(ITimeProfileManager timeProfileManager, IUserToAlarmDefinitionOwnerConverter userToAlarmDefinitionOwnerConverter,
            IStatusRepository statusRepository, IFullyQualifiedIdentifierProvider fqidProvider, IAccessControlRepository accessControlRepository,
            IConfigFilterMessageManager configFilterManager, IEventMessageConverter eventMessageConverter, IAuditLogger auditLogger, ILogger logger)
        {
            // Only the time profile manager is checked for null; the other dependencies are stored
            // as given.
            _timeProfileManager = timeProfileManager ?? throw new ArgumentNullException(nameof(timeProfileManager));
            _userToAlarmDefinitionOwnerConverter = userToAlarmDefinitionOwnerConverter;
            _statusRepository = statusRepository;
            _fqidProvider = fqidProvider;
            _accessControlRepository = accessControlRepository;
            _configFilterManager = configFilterManager;
            _eventMessageConverter = eventMessageConverter;
            _auditLogger = auditLogger;
            _logger = logger;
        }

        /// <summary>
        /// Raised after the lock is released, carrying the definition as it stands after the
        /// change.
        /// </summary>
        public event EventHandler<AlarmDefinitionModifiedEventArgs> AlarmDefinitionModified;

        public IEnumerable<AlarmDefinition> GetAlarmDefinitions()
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                // Built into a list inside the lock, so callers get a snapshot.
                // GetDefinitionEnabled takes the reader lock again, which ReaderWriterLock allows.
                return _alarmDefinitions.Values.Select(cad => new AlarmDefinition(cad, GetDefinitionEnabled(cad.Id), _fqidProvider)).ToList();
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        public AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId)
        {
            ConfigAlarmDetail cad = GetConfigAlarmDetail(alarmDefinitionId, out bool enabled);
            if (cad == null)
            {
                // Unlike DeleteAlarmDefinition, this method throws for an unknown id rather than
                // returning null.
                throw new ConfigurationServiceFaultException("Invalid ID", ConfigurationFaultType.InvalidID);
            }
            return new AlarmDefinition(cad, enabled, _fqidProvider);
        }

        public AlarmDefinition UpdateAlarmDefinition(AlarmDefinition alarmDefinition, IUser[] userIds)
        {
            ConfigAlarmDetail cad;
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                if (!_alarmDefinitions.TryGetValue(alarmDefinition.Id, out ConfigAlarmDetail configAlarmDetailConfig))
                {
                    throw new ConfigurationServiceFaultException("Invalid ID", ConfigurationFaultType.InvalidID);
                }
                // The definition is changed on a copy, so readers never see it half updated.
                cad = new ConfigAlarmDetail(configAlarmDetailConfig);
                // The incoming definition fills in the copy and supplies the requested enabled
                // flag.
                alarmDefinition.UpdateConfigAlarmDetail(cad, out bool enabled, _fqidProvider);
                // Replaces the stored definition with the copy and writes a rename or edit audit
                // entry. The copy keeps its IdNumber, since every stored definition already has
                // one of at least 1.
                SetCreateAlarm(cad, true, userIds, true);
                // Runs after the definition is stored, because SetDefinitionEnable looks the
                // definition up and does nothing for an unknown id.
                SetDefinitionEnable(cad.Id, enabled);
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
            // Raised after the writer lock is released, so handlers may call back into this
            // manager.
            return OnModified(cad, AlarmDefinitionModifiedEventArgs.Action.Updated);
        }

        public AlarmDefinition CreateAlarmDefinition(AlarmDefinition alarmDefinition, IUser[] userIds)
        {
            ConfigAlarmDetail cad;
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // An id already in use is rejected as invalid.
                if (_alarmDefinitions.ContainsKey(alarmDefinition.Id))
                {
                    throw new ConfigurationServiceFaultException("Invalid ID", ConfigurationFaultType.InvalidID);
                }
                // The converted definition is used as is. An IdNumber below 1 gets the next free
                // number in SetCreateAlarm.
                cad = alarmDefinition.GetConfigAlarmDetail(out bool enabled, _fqidProvider);
                SetCreateAlarm(cad, true, userIds, true);
                SetDefinitionEnable(cad.Id, enabled);
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
            return OnModified(cad, AlarmDefinitionModifiedEventArgs.Action.Created);
        }

        /// <summary>
        /// Null when no definition has the id.
        /// </summary>
        public AlarmDefinition DeleteAlarmDefinition(Guid alarmDefinitionId, IUser[] userIds)
        {
            ConfigAlarmDetail cad;
            bool enabled;
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                if (!_alarmDefinitions.TryGetValue(alarmDefinitionId, out cad))
                {
                    return null;
                }
                // Read before the removal, so the returned definition reports its last enabled
                // state.
                _alarmDefinitionEnabled.TryGetValue(cad.Id, out enabled);
                _alarmDefinitions.Remove(cad.Id);
                // The status row is keyed by the definition's number in invariant digits, for
                // example "7".
                _statusRepository.DeleteStatus(cad.IdNumber.ToString(CultureInfo.InvariantCulture), AlarmStatusType.AlarmEnable);
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
            // The audit entry, the log line, ShouldSave and the event all follow outside the lock.
            _auditLogger.LogDeleteAlarmDefinition(userIds, cad.IdNumber, cad.Name);
            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Alarm definition deleted {0}", cad.Name));
            ShouldSave = true;
            var alarmDefinition = new AlarmDefinition(cad, enabled, _fqidProvider);
            AlarmDefinitionModified?.Invoke(this, new AlarmDefinitionModifiedEventArgs(alarmDefinition, AlarmDefinitionModifiedEventArgs.Action.Deleted));
            return alarmDefinition;
        }

        private AlarmDefinition OnModified(ConfigAlarmDetail cad, AlarmDefinitionModifiedEventArgs.Action action)
        {
            // Reads the flag again, so the result reflects what SetDefinitionEnable stored.
            var alarmDefinition = new AlarmDefinition(cad, GetDefinitionEnabled(cad.Id), _fqidProvider);
            AlarmDefinitionModified?.Invoke(this, new AlarmDefinitionModifiedEventArgs(alarmDefinition, action));
            return alarmDefinition;
        }

        /// <summary>
        /// Reads whether each definition is enabled from the status table: only a stored 2 means
        /// disabled.
        /// </summary>
        public void LoadAlarmDefinitionEnabled()
        {
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values)
                {
                    // Reads by the invariant-culture IdNumber, the same key that
                    // SetDefinitionEnable writes.
                    long stat = _statusRepository.ReadStatus(cad.IdNumber.ToString(CultureInfo.InvariantCulture), AlarmStatusType.AlarmEnable);
                    _alarmDefinitionEnabled[cad.Id] = stat != 2;
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Adds or replaces the definition; a definition without a number gets the next one.
        /// </summary>
        private void SetCreateAlarm(ConfigAlarmDetail cad, bool log, IUser[] userIds, bool auditLog)
        {
            bool createAlarm;
            string name = "";
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // Example: with _maxId at 5, a definition numbered 0 becomes 6. One loaded with
                // number 9 raises _maxId to 9, so the next new one gets 10.
                if (cad.IdNumber < 1)
                {
                    cad.IdNumber = ++_maxId;
                }
                else if (cad.IdNumber > _maxId)
                {
                    _maxId = cad.IdNumber;
                }
                // The old name is kept so that the audit log can tell a rename from an edit.
                createAlarm = !_alarmDefinitions.TryGetValue(cad.Id, out ConfigAlarmDetail oldCad);
                if (!createAlarm)
                {
                    name = oldCad.Name;
                }
                _alarmDefinitions[cad.Id] = cad;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
            if (createAlarm)
            {
                // LoadConfiguration passes false for both flags, so loading neither audits nor
                // logs.
                if (auditLog)
                    _auditLogger.LogCreateAlarmDefinition(userIds, cad.IdNumber, cad.Name);
                if (log)
                    _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Alarm definition created {0} ", cad.Name));
            }
            else
            {
                if (auditLog)
                {
                    if (name != cad.Name)
                        _auditLogger.LogRenameAlarmDefinition(userIds, cad.IdNumber, name, cad.Name);
                    else
                        _auditLogger.LogEditAlarmDefinition(userIds, cad.IdNumber, cad.Name);
                }
                if (log)
                    _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Alarm definition updated {0}", cad.Name));
            }
            // Set even during loading; LoadConfiguration resets it afterwards.
            ShouldSave = true;
        }

        public ArrayList GetAlarmAll()
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                // Returns a copy of the values, so callers can enumerate it without holding the
                // lock.
                return new ArrayList(_alarmDefinitions.Values);
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        private ConfigAlarmDetail GetConfigAlarmDetail(Guid guid, out bool enabled)
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                // The flag stays false for an unknown id, and also for a known id that has no flag
                // yet.
                enabled = false;
                if (_alarmDefinitions.TryGetValue(guid, out ConfigAlarmDetail cad))
                {
                    _alarmDefinitionEnabled.TryGetValue(guid, out enabled);
                }
                return cad;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// A change is stored in the status table (1 enabled, 2 disabled).
        /// </summary>
        private void SetDefinitionEnable(Guid guid, bool enabled)
        {
            ConfigAlarmDetail cad;
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                cad = GetConfigAlarmDetail(guid, out bool oldEnabled);
                // The status table is written only on a real change, or when the definition has no
                // flag yet, so repeated enables from events do not rewrite the row. Nothing
                // happens for an unknown id.
                if (cad != null && (oldEnabled != enabled || !_alarmDefinitionEnabled.ContainsKey(guid)))
                {
                    _statusRepository.SaveStatus(cad.IdNumber.ToString(CultureInfo.InvariantCulture), AlarmStatusType.AlarmEnable, cad.Name, enabled ? 1 : 2);
                    _alarmDefinitionEnabled[guid] = enabled;
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
            // Logged even when nothing changed or the id is unknown; in that case the name formats
            // as empty.
            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Alarm definition {0} - now {1}", cad?.Name, enabled ? "Enabled" : "Disabled"));
        }

        private bool GetDefinitionEnabled(Guid guid)
        {
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                _alarmDefinitionEnabled.TryGetValue(guid, out bool enabled);
                return enabled;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// The enabled definitions whose event type is a category of the access control event's
        /// type and whose sources hold the event's door or source.
        /// </summary>
        public List<Tuple<ConfigAlarmDetail, bool>> CheckAlarmFilterOnAccessControlEvent(Guid serverGuid, string itemId, Guid kind, AccessControlEvent accessControlEvent)
        {
            List<Tuple<ConfigAlarmDetail, bool>> alarmDefinitions = new List<Tuple<ConfigAlarmDetail, bool>>();
            // With no event or no definitions, no repository lookups are made.
            if (accessControlEvent == null || GetAlarmAll().Count == 0)
            {
                return alarmDefinitions;
            }
            // Blocks on the asynchronous repository, and ConfigureAwait(false) keeps the
            // continuation off the caller's synchronization context. An event type id that is not
            // found yields an empty result.
            var eventType = _accessControlRepository.GetAccessControlEventTypesAsync().ConfigureAwait(false).GetAwaiter().GetResult()
                ?.FirstOrDefault(x => x.Id == accessControlEvent.AccessControlEventTypeId);
            if (eventType?.AccessControlEventTypeCategories == null)
            {
                return alarmDefinitions;
            }
            // Maps the event's source in its access control system to a door element. Guid.Empty
            // means no door, and the door check is skipped.
            Guid doorId = _accessControlRepository.GetAccessControlElementIdAsync(accessControlEvent.AccessControlSystemId, accessControlEvent.AccessControlEventSourceId)
                .ConfigureAwait(false).GetAwaiter().GetResult();

            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                foreach (var configAlarmDetail in _alarmDefinitions.Values)
                {
                    // A definition is considered only when its EventType parses as a Guid equal to
                    // one of the event type's category ids and the definition is enabled now.
                    // Event types stored as text never match here.
                    if (string.IsNullOrEmpty(configAlarmDetail.EventType) || !IsAlarmDefinitionEnabled(configAlarmDetail)
                        || !Guid.TryParse(configAlarmDetail.EventType, out var alarmDefinitionGuid)
                        || !eventType.AccessControlEventTypeCategories.Any(category => category.Id == alarmDefinitionGuid))
                    {
                        continue;
                    }
                    // A definition that matches both the door and the event's own source is added
                    // twice, once for each match.
                    if (doorId != Guid.Empty && CheckDoorAlarmDefinition(configAlarmDetail, doorId.ToString(), CategoryHandler.CategoryUnitTypeDoor.Id))
                    {
                        alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
                    }
                    // The item id must not be null, since CheckAlarmDefinition reads its length.
                    if (CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind))
                    {
                        alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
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
        /// The enabled definitions that the event raises (true), matched by event type id, or by
        /// message text where either has no id; and the auto-closing definitions that the event's
        /// opening event raised, which it closes (false).
        /// </summary>
        public List<Tuple<ConfigAlarmDetail, bool>> CheckAlarmFilter(Guid eventMessageId, string eventMessage, Guid serverGuid, string itemId, Guid kind, Guid openingMsgId)
        {
            List<Tuple<ConfigAlarmDetail, bool>> alarmDefinitions = new List<Tuple<ConfigAlarmDetail, bool>>();
            _alarmDefinitionsLock.AcquireReaderLock(-1);
            try
            {
                foreach (var configAlarmDetail in _alarmDefinitions.Values)
                {
                    if (string.IsNullOrEmpty(configAlarmDetail.EventType))
                    {
                        continue;
                    }
                    // An event type stored as text leaves the Guid empty, which sends the
                    // comparison to the message text below.
                    if (!Guid.TryParse(configAlarmDetail.EventType, out var alarmDefinitionGuid))
                        alarmDefinitionGuid = Guid.Empty;

                    bool matches;
                    // Example: an event with id A and a definition with type A match by id. If the
                    // event has no id, or the definition's type is not a Guid, the definition's
                    // type is looked up as a message text and compared with the event's text,
                    // ignoring case.
                    if (eventMessageId != Guid.Empty && alarmDefinitionGuid != Guid.Empty)
                    {
                        matches = eventMessageId == alarmDefinitionGuid;
                    }
                    else
                    {
                        string eventMessageText = _configFilterManager.LookupMessage(configAlarmDetail.EventType);
                        // If either text is missing, there is no match.
                        matches = !string.IsNullOrEmpty(eventMessage) && !string.IsNullOrEmpty(eventMessageText) && eventMessage.Equals(eventMessageText, StringComparison.OrdinalIgnoreCase);
                    }
                    // The enabled check comes last, so time profiles are evaluated only for
                    // definitions that already match.
                    if (matches && CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind) && IsAlarmDefinitionEnabled(configAlarmDetail))
                    {
                        alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, true));
                    }
                    // Closing ignores the enabled state. An auto-closing definition whose event
                    // type id equals the opening event's message id, and whose sources hold this
                    // source, is reported with false.
                    if (configAlarmDetail.AutoClose && openingMsgId != Guid.Empty && alarmDefinitionGuid != Guid.Empty && openingMsgId == alarmDefinitionGuid
                        && CheckAlarmDefinition(configAlarmDetail, itemId, serverGuid, kind))
                    {
                        alarmDefinitions.Add(new Tuple<ConfigAlarmDetail, bool>(configAlarmDetail, false));
                    }
                }
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseReaderLock();
            }
            return alarmDefinitions;
        }

        private bool IsAlarmDefinitionEnabled(ConfigAlarmDetail cad)
        {
            // Always and EventTriggered depend only on the stored flag. TimeProfile also needs the
            // profile to be active now, and any other rule value counts as disabled.
            switch (cad.EnableRule)
            {
                case EnableRuleType.Always:
                case EnableRuleType.EventTriggered:
                    return GetDefinitionEnabled(cad.Id);
                case EnableRuleType.TimeProfile:
                    return GetDefinitionEnabled(cad.Id) && _timeProfileManager.IsActiveNow(cad.TimeProfileId);
            }
            return false;
        }

        /// <summary>
        /// The definition's sources hold every unit of the kind, or this unit ("id:kind").
        /// </summary>
        public bool CheckDoorAlarmDefinition(ConfigAlarmDetail cad, string objectId, Guid kind)
        {
            if (cad == null)
            {
                throw new ArgumentNullException(nameof(cad));
            }
            if (objectId == null)
            {
                throw new ArgumentNullException(nameof(objectId));
            }
            // Hashtable's indexer returns null for a missing key, so each test is a key lookup.
            // Example: kind K and door d give the keys "00000000-0000-0000-0000-000000000000:K"
            // and "d:K"; an empty objectId tests only the first.
            return cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind)] != null
                || (objectId.Length > 0 && cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", objectId, kind)] != null);
        }

        public void RemoveBasicUserFromAlarmDefinition(string userWithDomain)
        {
            string owner = _userToAlarmDefinitionOwnerConverter.Convert(userWithDomain);
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values)
                {
                    // A definition is cleared only when its whole Operators value equals the
                    // converted owner, ignoring case.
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
        /// The source matches the definition by its own id (or the server's, for a server event),
        /// by every source of its server, by every source of its kind anywhere or on its server,
        /// or, for an LPR server, by every server.
        /// </summary>
        public bool CheckAlarmDefinition(ConfigAlarmDetail cad, string objectId, Guid serverGuid, Guid kind)
        {
            // objectId must not be null. Example with object o on server S of kind K: the keys
            // tried are "o", "S:" plus the empty Guid, the empty Guid plus ":K", "S:K", and for
            // the LPR server kind the empty Guid plus the server kind. With an empty objectId,
            // only the server's own id and the kind-wide key are tried.
            if (cad.Sources[objectId.Length > 0 ? objectId : serverGuid.ToString()] != null)
            {
                return true;
            }
            if (objectId.Length > 0 && cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", serverGuid, Guid.Empty)] != null)
            {
                return true;
            }
            if (cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind)] != null)
            {
                return true;
            }
            if (objectId.Length > 0 && cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", serverGuid, kind)] != null)
            {
                return true;
            }
            return kind == Constants.LprServerKind && objectId.Length > 0
                && cad.Sources[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, Kind.Server)] != null;
        }

        /// <summary>
        /// An external event of an input or user-defined event enables or disables the
        /// definitions that name it.
        /// </summary>
        public void PerformAlarmDefinitionEnableActions(Guid messageId, string sourceId, Guid sourceFqidKind)
        {
            // Only external events whose source kind is an input event or a trigger event change
            // the enabled states.
            if ((sourceFqidKind != Kind.InputEvent && sourceFqidKind != Kind.TriggerEvent) || messageId != EventMessageIds.ExternalEvent)
            {
                return;
            }
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                // Enumerates a copy of the values. SetDefinitionEnable takes the writer lock
                // again, which ReaderWriterLock allows.
                foreach (ConfigAlarmDetail cad in _alarmDefinitions.Values.ToList())
                {
                    if (cad.AlarmEnableEventId != null && cad.AlarmEnableEventId.Contains(sourceId))
                    {
                        SetDefinitionEnable(cad.Id, true);
                    }
                    // Checked after enabling, so a source listed in both lists leaves the
                    // definition disabled.
                    if (cad.AlarmDisableEventId != null && cad.AlarmDisableEventId.Contains(sourceId))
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

        /// <summary>
        /// "source:*" stands for every source of a kind ("00000000-...:kind"), or for the kinds
        /// of sources that the definition's event comes from.
        /// </summary>
        private void AddSourceId(Hashtable ids, string id, string msg)
        {
            // Plain ids are stored as keys with an empty value, since only the keys are looked at.
            if (!id.EndsWith(":*", StringComparison.OrdinalIgnoreCase))
            {
                ids[id] = "";
                return;
            }
            string sourceFilter = id.Substring(0, id.Length - 2);
            // A recognized kind prefix becomes kind-wide keys. A second kind reported by
            // KindProvider is added too, unless it is empty or the same as the first.
            Guid kind = KindProvider.GetKind(sourceFilter, 0);
            if (kind != Guid.Empty)
            {
                ids[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind)] = "";
                Guid kind2 = KindProvider.GetKind(sourceFilter, 1);
                if (kind2 != Guid.Empty && kind2 != kind)
                {
                    ids[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Guid.Empty, kind2)] = "";
                }
                return;
            }
            // Otherwise the prefix is kept and combined with each kind that the event message's
            // filter allows as a source. An unknown message adds nothing.
            ConfigFilterDetail filterDetail = _configFilterManager.GetMsgDetail(msg);
            if (filterDetail != null)
            {
                foreach (Guid k in KindProvider.FilterSourcesToKinds(filterDetail.sources))
                {
                    ids[string.Format(CultureInfo.InvariantCulture, "{0}:{1}", sourceFilter, k)] = "";
                }
            }
        }

        public string ConfigurationName => "alarmlist";

        public void LoadConfiguration(XmlNode configurationNode)
        {
            // A missing node leaves the current definitions as they are.
            if (configurationNode == null)
            {
                return;
            }
            _alarmDefinitionsLock.AcquireWriterLock(-1);
            try
            {
                foreach (Guid guid in _alarmDefinitions.Keys)
                {
                    _statusRepository.DeleteStatus(guid.ToString(), AlarmStatusType.AlarmEnable);
                }
                // _maxId is not reset, so numbering continues from the highest number seen
                // earlier.
                _alarmDefinitions.Clear();
                foreach (XmlNode node in configurationNode)
                {
                    if (node.Name.Equals("alarm"))
                    {
                        // Loading neither logs nor audits. The enabled flags are not read here;
                        // LoadAlarmDefinitionEnabled fills them.
                        SetCreateAlarm(ReadAlarm(node), false, null, false);
                    }
                }
                // Reset because the loaded list matches what is stored.
                ShouldSave = false;
            }
            finally
            {
                _alarmDefinitionsLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Reads one definition, with the names and values of older versions (a message text for
        /// the event type, priorities 1-3, renamed camera events).
        /// </summary>
        private ConfigAlarmDetail ReadAlarm(XmlNode node)
        {
            // Convert.ToInt16 with base 10 throws on non-numeric text and on values outside the
            // Int16 range.
            int idNumber = Convert.ToInt16(NodeUtil.InnerText(node, "id"), 10);
            if (!Guid.TryParse(NodeUtil.InnerText(node, "guid"), out Guid guid))
            {
                // A definition without a valid guid gets a new one on every load.
                guid = Guid.NewGuid();
            }
            string msgId = NodeUtil.InnerText(node, "msgId");
            if (string.IsNullOrEmpty(msgId))
            {
                // Older configuration holds the message text under "msg". It is converted to a
                // message id when the converter knows it, and kept as text otherwise.
                msgId = NodeUtil.InnerText(node, "msg");
                Guid msgGuid = _eventMessageConverter.ConvertToMessageId(msgId);
                if (msgGuid != Guid.Empty)
                    msgId = msgGuid.ToString();
            }
            if (msgId.Equals("Archive Move Failure", StringComparison.OrdinalIgnoreCase))
                msgId = EventMessageIds.ArchiveFailure.ToString();
            string priorityValue = NodeUtil.InnerText(node, "priority");
            // A Guid priority is used as is. The numbers 1, 2 and 3 become high, medium and low,
            // and any other value leaves Guid.Empty; for example, "2" gives
            // Constants.PriorityMedium.
            if (!Guid.TryParse(priorityValue, out Guid priority) && int.TryParse(priorityValue, out int intPriority))
            {
                priority = intPriority == 1 ? Constants.PriorityHigh : intPriority == 2 ? Constants.PriorityMedium : intPriority == 3 ? Constants.PriorityLow : Guid.Empty;
            }
            if (!Guid.TryParse(NodeUtil.InnerText(node, "category"), out Guid category))
            {
                category = Guid.Empty;
            }
            Hashtable sources = new Hashtable();
            foreach (string source in NodeUtil.InnerList(node["sources"]).Keys)
            {
                // Each source is expanded through AddSourceId against the message id, so entries
                // ending in ":*" depend on the event type.
                AddSourceId(sources, source, msgId);
            }
            bool assignableToAdmins = true;
            try
            {
                // A value that cannot be read keeps the default of true.
                assignableToAdmins = NodeUtil.InnerBool(node, "assignableToAdmins", true);
            }
            catch (Exception)
            { }
            // Read as an int, with 1 when the value is missing. A time profile id that is present
            // overrides the rule below.
            EnableRuleType enableRule = (EnableRuleType)NodeUtil.InnerInt(node, "enableRule", 1);
            Guid.TryParse(NodeUtil.InnerText(node, "timeprofileid"), out Guid timeProfileId);
            if (timeProfileId != Guid.Empty)
            {
                enableRule = EnableRuleType.TimeProfile;
            }
            if (!TimeSpan.TryParse(NodeUtil.InnerText(node, "managementTimeoutTime"), CultureInfo.InvariantCulture, out TimeSpan managementTimeoutTime))
            {
                // A missing or unreadable timeout becomes zero.
                managementTimeoutTime = new TimeSpan();
            }
            if (!int.TryParse(NodeUtil.InnerText(node, "mapType"), out int mapType))
                mapType = 0;
            List<ConfigAlarmAction> alarmActionList = new List<ConfigAlarmAction>();
            foreach (XmlNode alarmAction in node.SelectNodes("alarmActions/alarmAction"))
            {
                // Guid.Parse throws on text that is not a Guid. An action without both an id and a
                // type is dropped.
                Guid alarmActionsId = alarmAction["id"]?.HasChildNodes == true ? Guid.Parse(alarmAction["id"].InnerText) : Guid.Empty;
                Guid actionType = alarmAction["actionType"]?.HasChildNodes == true ? Guid.Parse(alarmAction["actionType"].InnerText) : Guid.Empty;
                string data = alarmAction["data"]?.HasChildNodes == true ? alarmAction["data"].InnerText : string.Empty;
                if (alarmActionsId != Guid.Empty && actionType != Guid.Empty)
                {
                    alarmActionList.Add(new ConfigAlarmAction(alarmActionsId, actionType, data));
                }
            }
            // The renamed camera event names are mapped after the message id conversion, so they
            // apply only to values that stayed as text.
            msgId = msgId == "Camera Deleted" ? "Deleted" : msgId == "Stopped" ? "Disabled" : msgId == "Started" ? "Enabled" : msgId;
            // autoClose counts only when it is exactly "True", with that case.
            return new ConfigAlarmDetail(idNumber, guid, NodeUtil.InnerText(node, "name"), NodeUtil.InnerText(node, "descr"), msgId, sources,
                NodeUtil.InnerList(node["links"]), priority, category, NodeUtil.InnerText(node, "oper"), NodeUtil.InnerText(node, "autoClose").Equals("True"),
                assignableToAdmins, NodeUtil.InnerBool(node, "requireReasonOnClose", false), NodeUtil.InnerBool(node, "requireCommentOnClose", false), timeProfileId,
                NodeUtil.InnerListAttr(node["triggers"], "eventid", "serverid"), NodeUtil.InnerStringList(node["alarmEnableEvents"]).AsReadOnly(),
                NodeUtil.InnerStringList(node["alarmDisableEvents"]).AsReadOnly(), enableRule, NodeUtil.InnerListAttr(node["managementTimeoutEvents"], "eventid", "serverid"),
                managementTimeoutTime, alarmActionList.AsReadOnly(), mapType);
        }

        public void CreateDefaultConfiguration()
        {
        }

        public Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter configuration = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                configuration.WriteStartElement("alarmlist");
                // Writes from a copy taken under the reader lock, so the lock is not held while
                // the XML is written.
                foreach (ConfigAlarmDetail cad in GetAlarmAll())
                {
                    cad.WriteConfigurationXml(configuration);
                }
                configuration.WriteEndElement();
            }
            // Cleared once the XML is built; the caller receives it wrapped in a Configuration.
            ShouldSave = false;
            return new Common.Domain.Configuration.Configuration(sb.ToString());
        }

        public void ConfigurationSaved()
        {
        }

        /// <summary>
        /// True after any change since the last load or save.
        /// </summary>
        public bool ShouldSave { get; private set; }

        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
        }
    }
}
