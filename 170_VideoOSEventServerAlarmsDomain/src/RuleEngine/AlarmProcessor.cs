/*
 * Turns events into stored alarms and handles callers that submit ready-made alarms. For an event,
 * the configuration manager first runs its enable actions and then reports which definitions
 * match. A positive match builds an alarm through AlarmCreator, and a non-match entry auto-closes
 * existing alarms for that definition. A submitted alarm is checked and given default values
 * first. Both paths end in ProcessAlarm, which resolves the source item, stores the alarm unless
 * the item disables it, starts trigger events without waiting for them, and notifies subscribers.
 * Dispose releases the host resolver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.RuleEngine
{
    /// <summary>
    /// Takes a base event and process it (applies alarm definitions etc.) and invokes the AlarmUpdateService to change the alarm list
    /// </summary>
    public sealed class AlarmProcessor : IAlarmProcessor, IDisposable
    {
        private readonly IEventActivatorClientProvider _eventActivatorClientProvider;
        private readonly IConfigFilterMessageManager _configFilterManager;
        private readonly IAlarmRepository _alarmRepository;
        private readonly IAlarmConfigurationManager _alarmConfigurationManager;
        private readonly IAlarmSettingsRepository _alarmDataSettingsManager;
        private readonly IAccessControlRepository _accessControlRepository;
        private readonly IItemRepository _itemStatus;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;
        /// <summary>
        /// Counts auto-close attempts made while processing events.
        /// </summary>
        private readonly IPerformanceCounter _alarmUpdatesPerSec;
        /// <summary>
        /// Counts every alarm that reaches ProcessAlarm, including alarms later dropped because
        /// their source item is unknown.
        /// </summary>
        private readonly IPerformanceCounter _alarmsPerSec;
        /// <summary>
        /// Created in the constructor from the settings repository and the identifier provider
        /// rather than injected.
        /// </summary>
        private readonly AlarmCreator _alarmCreator;
        private readonly ILogger _logger;
        private readonly IHostResolver _hostResolver;

        private void AlarmNotification(Alarm alarm, BaseEvent baseEvent)
        {
            _alarmChangeNotifier.GeneralAlarmNotification(alarm, baseEvent);
        }

        public AlarmProcessor(IEventActivatorClientProvider eventActivatorClientProvider,
            IConfigFilterMessageManager configFilterManager, IAlarmRepository alarmRepository,
            IAlarmConfigurationManager alarmConfigurationManager, IAlarmSettingsRepository alarmDataSettingsManager,
            IAccessControlRepository accessControlRepository, IItemRepository itemStatus,
            IAlarmChangeNotifier alarmChangeNotifier, IPerformanceCounter alarmUpdatesPerSec,
            IPerformanceCounter alarmsPerSec, IFullyQualifiedIdentifierProvider typeConverter,
            ILogger logger, IHostResolver hostResolver)
        {
            _eventActivatorClientProvider = eventActivatorClientProvider;
            _configFilterManager = configFilterManager;
            _alarmRepository = alarmRepository;
            _alarmConfigurationManager = alarmConfigurationManager;
            _alarmDataSettingsManager = alarmDataSettingsManager;
            _accessControlRepository = accessControlRepository;
            _itemStatus = itemStatus;
            _alarmCreator = new AlarmCreator(alarmDataSettingsManager, typeConverter);
            _alarmChangeNotifier = alarmChangeNotifier;
            _alarmUpdatesPerSec = alarmUpdatesPerSec;
            _alarmsPerSec = alarmsPerSec;
            _logger = logger;
            _hostResolver = hostResolver;
        }

        public void Process(BaseEvent baseEvent)
        {
            string message = baseEvent.EventHeader.Message;
            var messageId = (Guid)baseEvent.EventHeader.MessageId;
            FQID fqid = baseEvent.EventHeader.Source.FQID;
            // For example, an FQID with an empty ObjectId and ObjectIdString "cam-1" gives
            // "cam-1"; with neither set the id is an empty string.
            string sourceId = IdFromFqid(fqid);
            // The opening message id found from the message text is passed both to filter matching
            // and to auto-close.
            Guid messageIdOpen = _configFilterManager.FindOpeningMsgId(message);

            // This will either adjust disabled times for scheduled stuff (if it's a scheduled alarm definition) or disable/enable specific alarm definitions
            _alarmConfigurationManager.PerformAlarmDefinitionEnableActions(messageId, sourceId, fqid.Kind);

            // Access control events are matched by their own rule set, which does not take the
            // message text or message id.
            List<Tuple<ConfigAlarmDetail, bool>> matchingResults = baseEvent is AccessControlEvent accessControlEvent
                ? _alarmConfigurationManager.CheckAlarmFilterOnAccessControlEvent(fqid.ServerId.Id, sourceId,
                    fqid.Kind, accessControlEvent)
                : _alarmConfigurationManager.CheckAlarmFilter(messageId, message, fqid.ServerId.Id, sourceId,
                    fqid.Kind, messageIdOpen);

            foreach (Tuple<ConfigAlarmDetail, bool> matchingResult in matchingResults) // There can be multiple matches
            {
                // A true flag means the definition fires a new alarm; a false flag means the event
                // closes alarms raised earlier by that definition.
                if (matchingResult.Item2)
                {
                    // There is a match - create the alarm...
                    Alarm alarm = _alarmCreator.Create(baseEvent, matchingResult.Item1);
                    ProcessAlarm(alarm, matchingResult.Item1.EventIds, baseEvent); // ... and process it
                }
                else
                {
                    _alarmUpdatesPerSec.Increment();
                    // "AUTO_CLOSED" is sent as the close reason only when reason codes are
                    // enabled; otherwise the reason is null.
                    string closeReason = _alarmDataSettingsManager.ReasonCodeEnabled ? "AUTO_CLOSED" : null;

                    // Match on an opening- or closing event
                    // if it's a closing event and does not exist in config, the alarm will be autocleared. If opening- it will cause an alarm to be created
                    // A source id that is not a Guid, for example an ObjectIdString-only source, is skipped.
                    if (Guid.TryParse(sourceId, out var sourceGuid))
                        _alarmRepository.AutoCloseAlarm(sourceGuid, matchingResult.Item1.Id, messageIdOpen, closeReason);
                }
            }
        }

        /// <summary>
        /// Fills in missing fields on a submitted alarm, then processes it without trigger events
        /// or a source event. Throws ArgumentException when the alarm is null, has no source FQID
        /// or server id after name resolution, or has an empty message.
        /// </summary>
        public void Process(Alarm alarm)
        {
            if (alarm != null)
            {
                // Runs before validation, so an alarm that names its source but has no FQID can
                // gain one and pass the check below.
                UpdateSourceFromNameIfRequired(alarm.EventHeader);
            }

            if (alarm?.EventHeader?.Source?.FQID?.ServerId == null ||
                string.IsNullOrEmpty(alarm.EventHeader.Message))
            {
                throw new ArgumentException(@"Invalid alarm");
            }

            // When the source item is known, its current name replaces the name supplied with the
            // alarm.
            BaseItem item = _itemStatus.GetItem(alarm.EventHeader.Source.FQID.ObjectId);
            if (item != null)
            {
                alarm.EventHeader.Source.Name = item.Name;
            }

            if (alarm.EventHeader.ID == Guid.Empty)
            {
                alarm.EventHeader.ID = Guid.NewGuid();
            }

            if (alarm.EventHeader.Timestamp == DateTime.MinValue)
            {
                alarm.EventHeader.Timestamp = DateTime.Now;
            }

            // A priority above zero without a name gets the name from settings, or an empty name
            // if the lookup fails. A zero priority is replaced by the High priority's number and
            // name.
            if (alarm.EventHeader.Priority > 0)
            {
                if (string.IsNullOrEmpty(alarm.EventHeader.PriorityName))
                {
                    AlarmPriority p = _alarmDataSettingsManager.LookupPriority((int)alarm.EventHeader.Priority);
                    alarm.EventHeader.PriorityName = p?.Name ?? string.Empty;
                }
            }
            else
            {
                // priority is not set, and no priority name -> set to High
                AlarmPriority p = _alarmDataSettingsManager.LookupPriority(VideoOS.Central.Util.Constants.PriorityHigh);
                alarm.EventHeader.Priority = (ushort)p.Number;
                alarm.EventHeader.PriorityName = p.Name;
            }

            // State follows the same rule as priority: a state above zero gets its name looked up,
            // and zero becomes New.
            if (alarm.State > 0)
            {
                if (string.IsNullOrEmpty(alarm.StateName))
                {
                    AlarmState s = _alarmDataSettingsManager.LookupState((int)alarm.State);
                    alarm.StateName = s?.Name ?? string.Empty;
                }
            }
            else
            {
                // state is not set, and no state name -> set to New
                AlarmState s = _alarmDataSettingsManager.LookupState(VideoOS.Central.Util.Constants.StateNew);
                alarm.State = (ushort)s.Number;
                alarm.StateName = s.Name;
            }

            // Only the category name is filled in; category 0 is left as it is, with no default.
            if (alarm.Category > 0 && string.IsNullOrEmpty(alarm.CategoryName))
            {
                // Category needs name
                AlarmCategory c = _alarmDataSettingsManager.LookupCategory((int)alarm.Category);
                alarm.CategoryName = c?.Name ?? string.Empty;
            }

            ProcessAlarm(alarm, null, null);
        }

        /// <summary>
        /// Resolves the alarm's source item and stops when there is none. Access control events
        /// first try the element id mapped from their system and source ids; an empty id falls
        /// through to a lookup by the header's object id.
        /// </summary>
        private void ProcessAlarm(Alarm alarm, Hashtable triggerEvents, BaseEvent baseEvent)
        {
            _alarmsPerSec.Increment();
            BaseItem item = null;

            // The SurveillanceSystemEventSource can be null, in this case we go to the fallback to get the item
            if (baseEvent is AccessControlEvent accessControlEvent)
            {
                // Blocks the calling thread until the asynchronous lookup finishes.
                var accessControlElementId = _accessControlRepository
                    .GetAccessControlElementIdAsync(accessControlEvent.AccessControlSystemId,
                        accessControlEvent.AccessControlEventSourceId)
                    .ConfigureAwait(false)
                    .GetAwaiter()
                    .GetResult();
                if (accessControlElementId != Guid.Empty)
                {
                    item = _itemStatus.GetItem(accessControlElementId);
                }
            }

            // Fallback
            item ??= _itemStatus.GetItem(alarm.EventHeader.Source.FQID.ObjectId.ToString());

            // An alarm with an unknown source is dropped: it is not stored or notified and leaves
            // only a debug log entry.
            if (item == null)
            {
                _logger.LogDebug(
                    string.Format(CultureInfo.InvariantCulture, "RuleEngine, Unknown source item: '{0}'",
                        alarm.EventHeader.Source.FQID.ObjectId));
                return;
            }

            // When the item disables alarms for this header, nothing is stored, triggered or
            // notified.
            if (!item.HasDisableAlarmItem(alarm.EventHeader))
            {
                StoreAlarm(alarm, baseEvent);

                // Handle trigger events
                if (triggerEvents != null)
                {
                    // Each entry must map an event id string to an event server id string, and
                    // both must parse to non-empty GUIDs. An entry such as key "abc" is logged and
                    // skipped.
                    foreach (DictionaryEntry triggerEvent in triggerEvents)
                    {
                        if (triggerEvent.Key is string itemId1 && triggerEvent.Value is string itemId2)
                        {
                            if (Guid.TryParse(itemId1, out Guid eventId) &&
                                !Guid.Empty.Equals(eventId))
                            {
                                if (Guid.TryParse(itemId2, out Guid eventServerId) &&
                                    !Guid.Empty.Equals(eventServerId))
                                {
                                    // The task is discarded, not awaited, so notification goes
                                    // ahead while trigger events are still being activated.
                                    _ = PerformAlarmActionAsync(eventId, eventServerId,
                                        alarm.EventHeader.Source.FQID.ObjectId);
                                    continue;
                                }
                            }
                        }

                        _logger.LogDebug(string.Format(CultureInfo.InvariantCulture,
                            "RuleEngine, Invalid trigger event configuration. Trigger event id = {0}, Trigger event server id = {1}",
                            triggerEvent.Key as string, triggerEvent.Value as string));
                    }
                }

                // Notification also happens when storing failed, because StoreAlarm logs
                // repository exceptions instead of throwing them.
                AlarmNotification(alarm, baseEvent);
            }
        }

        /// <summary>
        /// Sets the last defaults before saving: the current local time, a new ID, and at least
        /// priority 1 and state 1. Repository failures are logged and not passed to the caller.
        /// </summary>
        private void StoreAlarm(Alarm alarm, BaseEvent baseEvent)
        {
            if (alarm == null || alarm.EventHeader == null)
            {
                throw new ArgumentNullException(nameof(alarm));
            }

            if (alarm.EventHeader.Timestamp == DateTime.MinValue)
            {
                alarm.EventHeader.Timestamp = DateTime.Now;
            }

            if (alarm.EventHeader.ID == Guid.Empty)
            {
                alarm.EventHeader.ID = Guid.NewGuid();
            }

            if (alarm.EventHeader.Priority < 1)
            {
                alarm.EventHeader.Priority = 1;
            }

            if (alarm.State < 1)
            {
                alarm.State = 1;
            }

            try
            {
                _alarmRepository.Add(alarm, baseEvent);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex,
                    string.Format(CultureInfo.InvariantCulture, "Failed to store alarm in database with message: {0}",
                        ex.Message));
            }
        }

        /// <summary>
        /// Acts only when the source has a name but no FQID. A successful resolve sets both the
        /// name and the FQID from the host item, and a failure leaves the header unchanged with
        /// only a debug log entry.
        /// </summary>
        private void UpdateSourceFromNameIfRequired(EventHeader eventHeader)
        {
            if (_hostResolver is null ||
                eventHeader is null ||
                eventHeader.Source == null ||
                eventHeader.Source.Name is null ||
                eventHeader.Source.FQID != null)
            {
                return;
            }

            try
            {
                Item item = _hostResolver.GetHostItem(eventHeader.Source.Name);
                if (item != null)
                {
                    eventHeader.Source.Name = item.Name;
                    eventHeader.Source.FQID = item.FQID;
                }
            }
            catch (Exception ex)
            {
                _logger.LogDebug(
                    string.Format(CultureInfo.InvariantCulture,
                        "Failed looking up item based on name '{0}'. Exception: {1}", eventHeader.Source.Name, ex.Message));
            }
        }

        // NOTE: This now runs asynchronous
        private Task PerformAlarmActionAsync(Guid eventId, Guid serverId, Guid sourceGuid)
        {
            // Makes up to three immediate attempts, and only an exception counts as a failed
            // attempt. For example, two throws and then a success make three calls and log
            // nothing. A missing activator is logged once and not retried.
            return Task.Factory.StartNew(() =>
            {
                int count = 3;
                while (count > 0)
                {
                    try
                    {
                        IEventActivator c = _eventActivatorClientProvider.GetEventActivator(serverId);

                        if (c != null)
                        {
                            c.ActivateEvent(eventId, sourceGuid);
                        }
                        else
                        {
                            _logger.LogError(
                                string.Format(CultureInfo.InvariantCulture,
                                    "Failed to trigger event '{0}', image server client lookup failed on server id '{1}'",
                                    eventId, serverId));
                        }

                        break;
                    }
                    catch (Exception ex)
                    {
                        count--;
                        if (count == 0)
                        {
                            _logger.LogError(ex,
                                string.Format(CultureInfo.InvariantCulture,
                                    "Failed to trigger event '{0}': {1}",
                                    eventId, ex.Message));
                        }
                    }
                }
            });
        }

        private static string IdFromFqid(FQID itemFqid)
        {
            // Prefers the GUID object id; the string id is used only when the GUID is empty.
            return itemFqid.ObjectId != Guid.Empty ? itemFqid.ObjectId.ToString() : itemFqid.ObjectIdString ?? "";
        }

        public void Dispose()
        {
            // The processor disposes the host resolver it was given, so that resolver must not be
            // used elsewhere after Dispose.
            _hostResolver?.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
