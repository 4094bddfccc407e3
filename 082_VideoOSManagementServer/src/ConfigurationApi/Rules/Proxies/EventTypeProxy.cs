using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using EventType = VideoOS.Management.Server.BusinessObjects.EventTypes.EventType;
using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Management.Server.Properties;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Event Classification
    /// </summary>
    internal class EventTypeProxy : IEventTypeProxy
    {
        /// <summary>
        /// Maps an event source type to the item types that can raise it. Both Recorder and
        /// Database resolve to RecordingServer. A source type with no entry here gets no item
        /// types, unless it parses as a Guid.
        /// </summary>
        private static readonly IDictionary<string, string[]> _eventToEventSourceItemTypes = new Dictionary<string, string[]>()
        {
            {AccessControlSourceItemKind, new string[] {"AccessControlSystem", "AccessControlUnit", "AccessControlRuleGroup"}},
            {"Camera", new string[] {"Camera", "CameraGroup"}},
            {"AudioInput", new string[] {"Microphone", "MicrophoneGroup"}},
            {"AudioOutput", new string[] {"Speaker", "SpeakerGroup"}},
            {"Metadata", new string[] {"Metadata", "MetadataGroup"}},
            {"Input", new string[] {"InputEvent", "InputEventGroup"}},
            {"Output", new string[] {"Output", "OutputGroup"}},
            {"Hardware", new string[] {"Hardware"}},
            {"Recorder", new string[] {"RecordingServer"}},
            {"Database", new string[] {"RecordingServer"}},
            {"External", new string[] {"External"}},
            {"Server", new string[] {"System"}},
            { "GenericServer", new string[] { "System", "RecordingServer"} },
        };

        /// <summary>
        /// An unknown source type returns an empty array rather than null, so callers can enumerate
        /// the result directly.
        /// </summary>
        internal static string[] GetItemTypesFromEventSource(string surceType)
        {
            return _eventToEventSourceItemTypes.TryGetValue(surceType, out string[] types) ? types : new string[0];
        }

        /// <summary>
        /// Used only for generator types not handled by the DRARIVEL, External and SystemDashboard
        /// branches of GetEventGroupType.
        /// </summary>
        private readonly Dictionary<string, EventGroupType> _eventGroupTypeMapping = new Dictionary<string, EventGroupType>()
        {
            { "DriverDevice", EventGroupType.DeviceConfigurable },
            { "Device", EventGroupType.DevicePredefined },
            { "RecorderPlugin", EventGroupType.DevicePredefined },
            { "Hardware", EventGroupType.HardwarePredefined },
            { "DriverHardware", EventGroupType.HardwareConfigurable },
            { "Recorder", EventGroupType.RecordingServers },
            { "Server", EventGroupType.Other },
        };

        /// <summary>
        /// Looked up with the indexer, so an External event with a subtype not listed here throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, EventGroupType> _externalEventsEventGroupTypeMapping = new Dictionary<string, EventGroupType>()
        {
            { EventGeneratorSubtypeName.System, EventGroupType.PredefinedEvents },
            { EventGeneratorSubtypeName.UserDefined, EventGroupType.UserDefinedEvents },
            { EventGeneratorSubtypeName.Generic, EventGroupType.GenericEvents },
        };

        /// <summary>
        /// Looked up with the indexer as well, so an unlisted SystemDashboard subtype throws.
        /// </summary>
        private readonly Dictionary<string, EventGroupType> _systemDashboardEventsEventGroupTypeMapping = new Dictionary<string, EventGroupType>()
        {
            { SystemDashboardEventGeneratorSubtypeName.Server, EventGroupType.SystemDashboardServer },
            { SystemDashboardEventGeneratorSubtypeName.Device, EventGroupType.SystemDashboardCamera },
            { SystemDashboardEventGeneratorSubtypeName.Disk, EventGroupType.SystemDashboardDisk },
            { SystemDashboardEventGeneratorSubtypeName.Storage, EventGroupType.SystemDashboardStorage },
        };

        private const string EventGroupResourcePrefix = "PropertyRuleEventGroup";
        /// <summary>
        /// These groups are left out of the built-in list. They are either not user-selectable or
        /// are resolved separately per event type.
        /// </summary>
        private static EventGroupType[] HiddenEventGroupTypes = new[] { EventGroupType.None, EventGroupType.NotSupported, EventGroupType.PluginEvent, EventGroupType.AnalyticsEvent };
        internal const string AccessControlSourceItemKind = "6d3bdb33-d913-470f-8784-3dd4ee94db8c";

        /// <summary>
        /// Keys are the enum names. Values come from resources named after the prefix plus the enum
        /// name, for example PropertyRuleEventGroupOther. A missing resource yields a null value.
        /// </summary>
        internal static Dictionary<string, string> GetBuildInEventGroups()
        {
            return Enum.GetValues(typeof(EventGroupType))
                .Cast<EventGroupType>()
                .Where(e => !HiddenEventGroupTypes.Contains(e))
                .ToDictionary(
                    e => e.ToString(),
                    e => ConfigurationApiResources.ResourceManager.GetString(EventGroupResourcePrefix + e.ToString()));
        }

        /// <summary>
        /// Gets the list of event type groups.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The list of event type groups.</returns>
        public Dictionary<string, string> GetEventGroups(IGeminiRequestContext requestContext)
        {
            Dictionary<string, string> eventGroups = GetBuildInEventGroups();
            // Access control event types also come from DRARIVEL generators, but they belong to
            // built-in groups, so they are excluded here.
            foreach (EventTypeInfo et in GetEventTypes(requestContext, new[] { "DRARIVEL", "DRARIVELDevice" }, null, Guid.Empty)
                .Where(et => et.IDGenerator != SourceGuid.AccessControl))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(et.Definition);
                XmlNode generatorNode = doc.SelectSingleNode(".//Generator");
                // SelectSingleNode returns null when a Generator or GroupId node is absent, so the
                // InnerText access throws for a definition that lacks them.
                string eventGroupId = generatorNode.SelectSingleNode(".//GroupId").InnerText;
                string eventGroupName = generatorNode.SelectSingleNode(".//GroupName").InnerText;
                // The first name seen for a group id wins. Built-in keys take precedence over
                // plugin groups with the same id.
                if (!string.IsNullOrEmpty(eventGroupId) && !eventGroups.ContainsKey(eventGroupId))
                {
                    eventGroups.Add(eventGroupId, eventGroupName);
                }
            }

            return eventGroups;
        }

        /// <summary>
        /// Gets the plugin event type identifier generator.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventGroupId">The event group identifier.</param>
        /// <returns>Genertor Id for desired event type.</returns>
        public Guid GetPluginEventTypeIdGenerator(IGeminiRequestContext requestContext, Guid eventGroupId)
        {
            // Returns the generator of the first event type whose group matches. Guid.Empty is
            // returned when none matches.
            foreach (EventTypeInfo et in GetEventTypes(requestContext,
                            new[] { "DRARIVEL", "DRARIVELDevice" },
                            null,
                            Guid.Empty
                        ).Where(et => et.IDGenerator != SourceGuid.AccessControl))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(et.Definition);
                XmlNode generatorNode = doc.SelectSingleNode(".//Generator");
                string id = generatorNode.SelectSingleNode(".//GroupId").InnerText;
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }

                // A GroupId that is not empty but is not a valid Guid throws FormatException here.
                Guid guid = new Guid(id);
                if (guid == eventGroupId)
                {
                    return et.IDGenerator;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Gets the information about an event type.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventTypeId">The event type identifier.</param>
        /// <returns>Event type information.</returns>
        public EventTypeInfo GetEventType(IGeminiRequestContext requestContext, Guid eventTypeId)
        {
            return EventType.GetEventType(requestContext, eventTypeId);
        }

        /// <summary>
        /// Gets the list of event types.
        /// </summary>        
        /// <param name="generatorTypes">The generator types, must not be null.</param>
        /// <param name="eventGroupId">Event group identifier. Use Guid.Empty for no filtering.</param>
        /// <param name="requestContext">The request context.</param>
        /// <param name="idGenerator">The identifier generator, can be null.</param>
        /// <returns>The list of event types.</returns>
        public IEnumerable<EventTypeInfo> GetEventTypes(IGeminiRequestContext requestContext, string[] generatorTypes, string idGenerator, Guid eventGroupId)
        {
            // The filter is lazy, and it parses each definition's GroupId as a Guid whenever
            // eventGroupId is not empty; a definition with an empty GroupId does not match.
            return EventType.GetEventTypes(requestContext, generatorTypes, idGenerator).Where(
                    et => eventGroupId == Guid.Empty || GetDrarivelEventGroupIdFromDefinition(et.Definition) == eventGroupId);
        }

        /// <summary>
        /// Gets the event group type of an event type.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventType">The event type identifier.</param>
        /// <returns>The event group type.</returns>
        public EventGroupType GetEventGroupType(IGeminiRequestContext requestContext, Guid eventType)
        {
            EventTypeInfo et = GetEventType(requestContext, eventType);
            if (et == null)
            {
                return EventGroupType.None;
            }
            // DRARIVEL event types are classified from the ids in their definition, not from the
            // generator type.
            if (et.GeneratorType == "DRARIVEL" || et.GeneratorType == "DRARIVELDevice")
            {
                return GetDrarivelEventGroupTypeFromDefinition(et.Definition);
            }
            if (et.GeneratorType == "External")
            {
                return _externalEventsEventGroupTypeMapping[et.GeneratorSubType];
            }
            if (et.GeneratorType == "SystemDashboard")
            {
                return _systemDashboardEventsEventGroupTypeMapping[et.GeneratorSubType];
            }

            // Unknown generator types map to NotSupported rather than throwing.
            return _eventGroupTypeMapping.ContainsKey(et.GeneratorType) ? _eventGroupTypeMapping[et.GeneratorType] : EventGroupType.NotSupported;
        }

        /// <summary>
        /// Gets event group identifier from plugin event.
        /// </summary>        
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventType">The event type identifier.</param>
        /// <returns>The event group identifier.</returns>
        public Guid GetPluginEventGroupId(IGeminiRequestContext requestContext, Guid eventType)
        {
            EventTypeInfo et = GetEventType(requestContext, eventType);
            // Non-plugin and unknown event types return Guid.Empty instead of attempting to parse
            // a definition.
            if (et == null || (et.GeneratorType != "DRARIVEL" && et.GeneratorType != "DRARIVELDevice"))
            {
                return Guid.Empty;
            }

            return GetDrarivelEventGroupIdFromDefinition(et.Definition);
        }


        /// <inheritdoc />
        public EventSourceData[] GetEventSourceData(IGeminiRequestContext requestContext, Guid eventType)
        {
            EventTypeInfo et = GetEventType(requestContext, eventType);
            if (et == null)
            {
                return new EventSourceData[0];
            }

            var definitionXml = new XmlDocument();
            definitionXml.LoadXml(et.Definition);

            // Sources with a missing, empty or unrecognised Type are skipped, so the result can be
            // empty.
            return definitionXml.SelectNodes("/EventType/Sources/Source")
                .Cast<XmlNode>().Select(ReadSourceTypeData).Where(r => r != null)
                .ToArray();
        }


        /// <inheritdoc />
        public string[] GetEventSourceItemTypes(IGeminiRequestContext requestContext, Guid eventType)
        {
            // A plugin source and a built-in source can list the same item types, so duplicates
            // are removed.
            return GetEventSourceData(requestContext, eventType).SelectMany(s => s.ItemTypes).Distinct().ToArray();
        }

        /// <summary>
        /// Gets handler event group type based on event generator.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="eventGroupType">The evet group type.</param>
        /// <param name="eventType">The evevt type identifier.</param>
        /// <returns>Corresponding handler event group type for handler.</returns>
        public EventGroupType GetHandlerEventGroupType(IGeminiRequestContext requestContext, EventGroupType eventGroupType, Guid eventType)
        {
            EventGroupType handlerEventGroupType = eventGroupType;

            // the handler should not be plugin event if event generator is of DRARIVELDevice type
            if ((eventGroupType == EventGroupType.PluginEvent) && (GetEventType(requestContext, eventType).GeneratorType == "DRARIVELDevice"))
            {
                handlerEventGroupType = EventGroupType.AnalyticsEvent;
            }

            return handlerEventGroupType;
        }

        #region Privates

        /// <summary>
        /// A Type that is a Guid but not in the map is treated as a plugin kind. Its Guid is kept
        /// in PluginType, and other types leave PluginType empty.
        /// </summary>
        private EventSourceData ReadSourceTypeData(XmlNode sourceNode)
        {
            string type = sourceNode["Type"]?.InnerText;
            if (string.IsNullOrEmpty(type))
                return null;

            string[] itemTypes;
            string plugintType = string.Empty;
            if (!_eventToEventSourceItemTypes.TryGetValue(type, out itemTypes))
            {
                if (!Guid.TryParse(type, out Guid _))
                {
                    return null;
                }

                itemTypes = new[] {"DRARIVELItem", "DRARIVELKind"};
                plugintType = type;
            }

            return new EventSourceData
            {
                ItemTypes = itemTypes,
                Filters = sourceNode.SelectNodes("./Filters/Filter/@type").Cast<XmlNode>().Select(n => n.InnerText.Trim()).ToArray(),
                PluginType = plugintType
            };
        }

        /// <summary>
        /// Returns AccessControlCategory or AccessControlEvent only when the generator id is the
        /// access control source. Every other DRARIVEL generator with both ids set counts as
        /// PluginEvent.
        /// </summary>
        internal static EventGroupType GetDrarivelEventGroupTypeFromDefinition(string xmlDefinition)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlDefinition);
            XmlNode generatorNode = doc.SelectSingleNode(".//Generator");
            string id = generatorNode.SelectSingleNode(".//Id").InnerText;
            string groupId = generatorNode.SelectSingleNode(".//GroupId").InnerText;
            // Missing ids give NotSupported. Non-Guid text throws in the Guid constructor below.
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(groupId))
            {
                return EventGroupType.NotSupported;
            }

            Guid eventTypeId = new Guid(id);
            Guid eventGroupId = new Guid(groupId);
            if (SourceGuid.AccessControl.Equals(eventTypeId))
            {
                if (AlarmDefinitionConstants.AccessControlCategoryEventGroup.Equals(eventGroupId))
                {
                    return EventGroupType.AccessControlCategory;
                }

                if (AlarmDefinitionConstants.AccessControlEventGroup.Equals(eventGroupId))
                {
                    return EventGroupType.AccessControlEvent;
                }

                return EventGroupType.NotSupported;
            }

            return EventGroupType.PluginEvent;
        }

        private static Guid GetDrarivelEventGroupIdFromDefinition(string xmlDefinition)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlDefinition);
            string groupIdNode = doc.SelectSingleNode(".//Generator").SelectSingleNode(".//GroupId").InnerText;
            // An empty GroupId yields Guid.Empty, like the callers above that check for
            // empty before parsing.
            return string.IsNullOrEmpty(groupIdNode) ? Guid.Empty : new Guid(groupIdNode);
        }

        #endregion
    }
}
