/*
 * Builds event-server events from raw event data. ConvertEventStatusToBaseItem takes an event
 * status and resolves its item, message text and message id through GetBaseItem, GetEventString
 * and GetMessageId, each of which can also be called alone. ConvertBaseItemToBaseEvent takes an
 * item with trigger text, a trigger id, a time and reference ids, and builds a BaseEvent through a
 * SystemEventFactory. ParseMetadata separately splits metadata from a runtime-defined event into
 * target device ids, read from XML and expanded from camera groups, and plain key-value
 * properties. All fields are readonly and set once in the constructor.
 */
extern alias Integration;
using Integration::VideoOS.Event.Server.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Central.Util;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using Microsoft.Extensions.Logging;
using System.Xml;

namespace VideoOS.Event.Server.Utils
{
    public class EventConverter:IEventConverter 
    {
        private readonly ICorporateEventConverter _corporateEventConverter;
        private readonly IItemRepository _itemRepository;
        private readonly ICameraGroupRepository _cameraGroupRepository;
        private readonly ILogger _logger;
        private readonly SystemEventFactory _systemEventFactory;

        public EventConverter(IItemRepository itemRepository, ICameraGroupRepository cameraGroupRepository, ICorporateEventConverter corporateEventConverter, ITypeConverter typeConverter, ILogger logger)
        {
            _itemRepository = itemRepository;
            _cameraGroupRepository = cameraGroupRepository;

            _corporateEventConverter = corporateEventConverter;

            _logger = logger;
            // The cast throws InvalidCastException unless the supplied type converter also
            // implements IFullyQualifiedIdentifierProvider. The one factory built here serves
            // every event this instance creates.
            _systemEventFactory = new SystemEventFactory(new RestResourceConverter((IFullyQualifiedIdentifierProvider)typeConverter));
        }
        /// <summary>
        /// Convert the supplied instance of <see cref="IEventStatus"/> to an instance of <see cref="VideoOS.EventServer.Common.Domain.Items.BaseItem"/>.
        /// </summary>
        /// <param name="eventStatus"></param>
        /// <param name="eventIdToMessage"></param>
        /// <returns>A tuple with a <see cref="VideoOS.EventServer.Common.Domain.Items.BaseItem"/>, a <see cref="string"/> containing the message and a <see cref="Guid"/> with the corresponding MessageId.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="eventStatus"/> or <paramref name="eventIdToMessage"/> is null.</exception>
        public Tuple<BaseItem, string, Guid> ConvertEventStatusToBaseItem(IEventStatus eventStatus, IDictTryGetValue<Guid, string> eventIdToMessage)
        {
            if (eventStatus == null)
            {
                throw new ArgumentNullException("eventStatus");
            }
            if (eventIdToMessage == null)
            {
                throw new ArgumentNullException("eventIdToMessage");
            }

            var eventId = eventStatus.EventId;
            var sourceId = eventStatus.SourceId;

            // The message must be resolved before the message id, because GetMessageId branches on
            // the message text. A null message is allowed and leads to the corporate converter
            // lookup.
            var item = GetBaseItem(sourceId, eventId);
            var message = GetEventString(eventIdToMessage, eventId);
            var messageId = GetMessageId(message, eventId);

            return new Tuple<BaseItem, string, Guid>(item, message, messageId);
        }

        public BaseItem GetBaseItem(Guid? source, Guid type)
        {
            // The item for the source id is preferred. Only when that lookup returns null is the
            // event type id looked up instead, so the result is null only if both lookups return
            // null.
            return _itemRepository.GetItem((source.HasValue ? source.ToString() : null))
                   ?? _itemRepository.GetItem(type.ToString());
        }

        public string GetEventString(IDictTryGetValue<Guid, string> eventIdToMessage, Guid type)
        {
            // The corporate converter's text wins. The caller's dictionary is consulted only when
            // that text is null.
            var eventString = _corporateEventConverter.ConvertToInternalEvent(type);
            if (eventString == null)
            {
                eventIdToMessage.TryGetValue(type, out eventString);
            }
            return eventString;
        }

        public Guid GetMessageId(string eventString, Guid type)
        {
            Guid messageId;
            // Only the exact, case-sensitive text "External Event" maps to the fixed
            // external-event id. Any other text, null included, takes the id from the corporate
            // converter by type.
            if (eventString != null && "External Event" == eventString)
            {
                messageId = EventMessageIds.ExternalEvent;
            }
            else
            {
                messageId = _corporateEventConverter.ConvertToInternalEventId(type);
            }
            if (messageId == Guid.Empty)
            {
                //If no existing messageId exit we create one with the name equal to the type
                messageId = type;
            }
            return messageId;
        }

        public BaseEvent ConvertBaseItemToBaseEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime, IEnumerable<Guid> referenceIds)
        {
            return ConvertBaseItemToBaseEvent(item, triggeringEvent, triggeringEventId, eventTime, referenceIds, null);
        }

        public BaseEvent ConvertBaseItemToBaseEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime, IEnumerable<Guid> referenceIds, Dictionary<string, string> metadata)
        {
            // Returns null rather than throwing when there is no item or the trigger text is null,
            // empty or whitespace, so callers must check the result.
            if (item == null || string.IsNullOrWhiteSpace(triggeringEvent))
            {
                return null;
            }

            // SpecifyKind relabels the value without shifting its ticks: 10:00 Unspecified becomes
            // 10:00 UTC, while Local and Utc times pass through unchanged.
            if (eventTime.Kind == DateTimeKind.Unspecified)
            {
                eventTime = DateTime.SpecifyKind(eventTime, DateTimeKind.Utc);
            }

            var references = new List<FQID>();
            if (referenceIds != null)
            {
                foreach (var referenceId in referenceIds)
                {
                    // Each reference id is resolved to an item so that its FQID can be built with
                    // the item's ParentGuid as the server guid. Ids with no item are logged at
                    // debug level and dropped, and the event is still built.
                    var i = _itemRepository.GetItem(referenceId);
                    if (i != null)
                    {
                        references.Add(TypeConverter.GetItemFQID(i, i.ParentGuid));
                    }
                    else
                    {
                        _logger.LogDebug("EventConverter, Unknown referenceId: {referenceId} found while triggering event: {triggerEvent}, skipping reference", referenceId, triggeringEvent);
                    }
                }
            }

            // The overload that takes references and metadata is used only when at least one of
            // them is non-empty. For example, three reference ids that all miss the repository,
            // with null metadata, leave references empty and select the shorter call.
            if (references.Count > 0 || (metadata != null && metadata.Count > 0))
            {
                return _systemEventFactory.CreateSystemEvent(
                    TypeConverter.GetItemFQID(item, item.ParentGuid),
                    item.Name,
                    triggeringEvent,
                    triggeringEventId,
                    eventTime,
                    references,
                    metadata);
            }
            else
            {
                return _systemEventFactory.CreateSystemEvent(
                    TypeConverter.GetItemFQID(item, item.ParentGuid),
                    item.Name,
                    triggeringEvent,
                    triggeringEventId,
                    eventTime);
            }
        }

        /// <summary>
        /// Parse and validate the metadata of runtime defined event (/api/rest/v1/events/message).
        /// </summary>
        /// <param name="metadata">Metadata in event.</param>
        /// <returns>Returns the resulting target devices and  metadata.</returns>
        public ParseMetadataResult ParseMetadata(string eventName, KeyValuePair<string, string>[] metadata)
        {
            var targetDevices = new List<Guid>();

            var properties = new Dictionary<string, string>();

            if (metadata != null && metadata.Length != 0)
            {
                // Pairs are handled in array order. Every key equal to TARGETDEVICES, ignoring
                // case, is parsed as XML and its devices are appended, so several such keys add
                // up. Every other key is kept once, the first value wins, and these keys are
                // matched case-sensitively.
                foreach (KeyValuePair<string, string> keyValuePair in metadata)
                {
                    // A default pair, with a null key and a null value, is skipped.
                    if (!keyValuePair.Equals(default(KeyValuePair<string, string>)))
                    {
                        if (keyValuePair.Key.Equals("TARGETDEVICES", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            targetDevices.AddRange(ParseTargetDevicesMetadata(eventName, keyValuePair.Key, keyValuePair.Value));
                        }
                        else if (!properties.ContainsKey(keyValuePair.Key))
                        {
                            properties.Add(keyValuePair.Key, keyValuePair.Value);
                        }

                    }
                }
            }

            // Distinct drops ids that appear twice, such as a camera listed directly and again
            // through its group. Null or empty metadata yields no devices and no properties.
            return new ParseMetadataResult(targetDevices.Distinct(), properties);
        }

        /// <summary>
        /// Reads guids from TARGETDEVICES/DEVICEIDS/DEVICEID and
        /// TARGETDEVICES/DEVICEGROUPIDS/DEVICEGROUPID elements. Each group id is expanded into its
        /// camera ids through the camera group repository. Every entry that is not a guid is logged
        /// and skipped on its own, so the valid entries still count.
        /// </summary>
        private List<Guid> ParseTargetDevicesMetadata(string eventName, string key, string value)
        {
            var targetDevices = new List<Guid>();
            try
            {
                var metadataValueXdoc = new XmlDocument();
                // A leading XML declaration is left out, and the rest is upper-cased so element names
                // match the upper-case XPath regardless of input case; Guid parsing is
                // case-insensitive, so ids are unaffected.
                var declarationEnd = value.StartsWith("<?xml", StringComparison.Ordinal) ? value.IndexOf("?>", StringComparison.Ordinal) + 2 : 0;
                metadataValueXdoc.Load(SecureXmlReader.Create(value.Substring(declarationEnd).TrimStart().ToUpperInvariant()));

                var deviceIds = metadataValueXdoc.SelectNodes("/TARGETDEVICES/DEVICEIDS/DEVICEID");
                if (deviceIds != null)
                {
                    foreach (XmlNode deviceId in deviceIds)
                    {
                        if (deviceId != null && deviceId.InnerText != null)
                        {
                            if (Guid.TryParse(deviceId.InnerText, out Guid deviceGuid))
                                targetDevices.Add(deviceGuid);
                            else
                                _logger.LogError("EventConverter, Error parsing metadata: {Key} while triggering event: {Event} deviceId is not a guid: {DeviceId}", key, eventName, deviceId.InnerText);
                        }
                    }
                }

                var deviceGroupIds = metadataValueXdoc.SelectNodes("/TARGETDEVICES/DEVICEGROUPIDS/DEVICEGROUPID");
                if (deviceIds != null)
                {
                    foreach (XmlNode deviceGroupId in deviceGroupIds)
                    {
                        if (deviceGroupId != null && deviceGroupId.InnerText != null)
                        {
                            if (Guid.TryParse(deviceGroupId.InnerText, out Guid deviceGroupGuid))
                                targetDevices.AddRange(_cameraGroupRepository.GetCameraIdsByGroupId(deviceGroupGuid));
                            else
                                _logger.LogError("EventConverter, Error parsing metadata: {Key} while triggering event: {Event} deviceGroupId is not a guid: {DeviceGroupId}", key, eventName, deviceGroupId.InnerText);
                        }
                    }
                }
            }
            catch (XmlException xmlE)
            {
                // Malformed XML is logged rather than thrown. Because Load fails before any id is
                // added, the caller gets an empty list.
                _logger.LogError("EventConverter, Error parsing metadata: {Key} while triggering event: {Event} with error message: {ExceptionMessage}", key, eventName, xmlE.Message);
            }

            return targetDevices;
        }
    }
}
