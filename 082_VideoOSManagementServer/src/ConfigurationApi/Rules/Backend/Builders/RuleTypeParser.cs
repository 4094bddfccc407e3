/*
 * Turns the trigger-type XML element of a rule's start or stop part into fields on a
 * RulePartModel, returning false when the element is missing, malformed or not allowed.
 * TryParseRuleType reads the type attribute and checks it against the trigger kinds allowed for a
 * start or a stop part. It then stores the kind and hands off to a per-kind parser: event type and
 * sources for events, ScheduleParser for recurring times, and an integer delay for timers. Event
 * parsing asks the event-type proxy to classify the event and a validator from the factory to
 * label each source with an item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    internal class RuleTypeParser : IRuleTypeParser
    {
        private readonly IEventTypeProxy _eventTypeProxy;
        private readonly IValueValidatorFactory _validatorFactory;
        /// <summary>
        /// Trigger kinds accepted for the start part of a rule; RecurringTime is allowed here but
        /// not for the stop part.
        /// </summary>
        private static readonly List<TriggerType> _startRuleTriggerTypes = new List<TriggerType>
        {
            TriggerType.Event, TriggerType.TimeInterval, TriggerType.RecurringTime
        };

        /// <summary>
        /// Trigger kinds accepted for the stop part; Timer is allowed only here.
        /// </summary>
        private static readonly List<TriggerType> _stopRuleTriggerTypes = new List<TriggerType>
        {
            TriggerType.Event, TriggerType.TimeInterval, TriggerType.Timer
        };

        /// <summary>
        /// Keyed by the isStart flag with both bool values present, so the lookup in
        /// TryParseRuleType always finds a list.
        /// </summary>
        private readonly Dictionary<bool, List<TriggerType>> _ruleTriggerTypes = new Dictionary<bool, List<TriggerType>>
        {
            [true] = _startRuleTriggerTypes, [false] = _stopRuleTriggerTypes
        };

        public RuleTypeParser(IEventTypeProxy eventTypeProxy, IValueValidatorFactory validatorFactory)
        {
            _eventTypeProxy = eventTypeProxy;
            _validatorFactory = validatorFactory;
        }

        /// <summary>
        /// Returns true only when the element and its required children parse; the model can be
        /// partly filled when it returns false, since TriggerType and event data are written before
        /// the later checks.
        /// </summary>
        public bool TryParseRuleType(XmlNode ruleTypeNode, bool isStart, RulePartModel rulePartModel, IGeminiRequestContext requestContext)
        {
            if (ruleTypeNode?.Attributes == null)
            {
                return false;
            }

            // A missing attribute gives null, which maps to TriggerType.None and then fails the
            // allowed-kinds check below.
            var ruleType = GetRuleTriggerTypeFromString(ruleTypeNode.Attributes["type"]?.Value);

            // Example: type="Timer" with isStart true is not in the start list, so the part is
            // rejected.
            if (!_ruleTriggerTypes[isStart].Contains(ruleType))
            {
                return false;
            }

            rulePartModel.TriggerType = ruleType;

            switch (ruleType)
            {
                // A time interval carries no further data, so only the trigger type is stored.
                case TriggerType.TimeInterval:
                    return true;
                case TriggerType.Event:
                    // Order matters: TryParseEventType creates EventModel, which
                    // TryParseEventSources then reads and extends; short-circuiting skips the
                    // sources when the event type is absent.
                    return TryParseEventType(ruleTypeNode, rulePartModel) && TryParseEventSources(ruleTypeNode, rulePartModel, requestContext);
                case TriggerType.RecurringTime:
                    return ScheduleParser.TryParse(ruleTypeNode, rulePartModel);
                case TriggerType.Timer:
                    return TryParseTimer(ruleTypeNode, rulePartModel);
            }

            return false;
        }

        private static TriggerType GetRuleTriggerTypeFromString(string ruleTypeString)
        {
            // Enum.TryParse here is case-sensitive and also accepts numeric text; anything it
            // rejects, including null, becomes TriggerType.None.
            if (Enum.TryParse(ruleTypeString, out TriggerType ruleTriggerType))
            {
                return ruleTriggerType;
            }

            return TriggerType.None;
        }

        /// <summary>
        /// Reads the first EventType descendant as GUID text; empty text stands for Guid.Empty,
        /// while non-empty text must be valid GUID text because new Guid is called on it directly.
        /// </summary>
        private static bool TryParseEventType(XmlNode ruleTypeNode, RulePartModel theRule)
        {
            var eventTypeNode = ruleTypeNode.GetNodeByTagName("EventType");
            if (eventTypeNode == null)
            {
                return false;
            }

            var eventTypeGuid = eventTypeNode.InnerText;

            theRule.EventModel = new EventModel
            {
                EventType = string.IsNullOrEmpty(eventTypeGuid) ? Guid.Empty : new Guid(eventTypeGuid)
            };

            return true;
        }

        /// <summary>
        /// Stores the integer text of the first TimerValue descendant as the part's Delay; empty or
        /// non-integer text fails.
        /// </summary>
        private static bool TryParseTimer(XmlNode ruleTypeNode, RulePartModel theRule)
        {
            var timerNode = ruleTypeNode.GetNodeByTagName("TimerValue");
            if (timerNode == null)
            {
                return false;
            }

            var str = timerNode.InnerText;

            if (string.IsNullOrEmpty(str) || !int.TryParse(str, out var timerValue))
            {
                return false;
            }

            theRule.Delay = timerValue;

            return true;
        }

        /// <summary>
        /// Requires a Sources element holding both SourceList and GroupList; either list may have
        /// no children, which simply yields no entries from it.
        /// </summary>
        private bool TryParseEventSources(XmlNode ruleTypeNode, RulePartModel theRule, IGeminiRequestContext requestContext)
        {
            var sourcesNode = ruleTypeNode.GetNodeByTagName("Sources");
            if (sourcesNode == null)
            {
                return false;
            }

            // Guid.Empty classifies as None, which is not NotSupported, so an event part with an
            // empty event type still goes on to its sources.
            theRule.EventModel.EventGroupType = CreateEventGroupType(theRule.EventModel.EventType, requestContext);

            if (theRule.EventModel.EventGroupType == EventGroupType.NotSupported)
            {
                return false;
            }

            // For plugin events the proxy supplies the plugin's group id and then replaces the
            // group type with the one its handler reports, so validators below are chosen by the
            // handler's type.
            if (theRule.EventModel.EventGroupType == EventGroupType.PluginEvent)
            {
                theRule.EventModel.PluginEventGroupId = _eventTypeProxy.GetPluginEventGroupId(requestContext, theRule.EventModel.EventType);
                theRule.EventModel.EventGroupType = _eventTypeProxy.GetHandlerEventGroupType(requestContext, theRule.EventModel.EventGroupType, theRule.EventModel.EventType);
            }
            
            var sourceListNode = sourcesNode.GetNodeByTagName("SourceList");
            var groupListNode = sourcesNode.GetNodeByTagName("GroupList");

            if (sourceListNode == null || groupListNode == null)
            {
                return false;
            }

            // Each child element contributes its InnerText, one entry per child.
            var sources = sourceListNode.ChildNodes.GenerateArray();
            var groups = groupListNode.ChildNodes.GenerateArray();

            theRule.EventModel.EventSources = CreateEventSources(requestContext, theRule.EventModel.EventGroupType, sources, groups);

            return true;
        }

        private EventGroupType CreateEventGroupType(Guid eventType, IGeminiRequestContext requestContext)
        {
            if (eventType == Guid.Empty)
            {
                return EventGroupType.None;
            }

            return _eventTypeProxy.GetEventGroupType(requestContext, eventType);
        }

        /// <summary>
        /// Each text entry is trimmed and parsed as a GUID; sources come first and groups after,
        /// each flagged by IsGroup. Example: one source and one group give a two-entry array whose
        /// first entry has IsGroup false. The Select queries run only when ToArray is called.
        /// </summary>
        private EventSource[] CreateEventSources(IGeminiRequestContext requestContext, EventGroupType eventGroupType, string[] sources,
            string[] groups)
        {
            IEnumerable<EventSource> temp1 = sources.Select(s => new EventSource
            { Id = new Guid(s.Trim()), ItemType = GetItemType(requestContext, eventGroupType, s.Trim(), false), IsGroup = false });
            IEnumerable<EventSource> temp2 = groups.Select(s => new EventSource
            { Id = new Guid(s.Trim()), ItemType = GetItemType(requestContext, eventGroupType, s.Trim(), true), IsGroup = true });

            return temp1.Concat(temp2).ToArray();
        }

        /// <summary>
        /// Falls back to "Unknown" when the factory gives no validator for this group type and
        /// group flag, when the validator returns null or empty text, or when it throws
        /// InternalServerException; other exceptions propagate.
        /// </summary>
        private string GetItemType(IGeminiRequestContext requestContext, EventGroupType eventGroupType, string id, bool isGroup)
        {
            try
            {
                var validator = _validatorFactory.GetValidator(eventGroupType, isGroup);
                var itemType = validator?.GetItemType(requestContext, id, null);

                if (!string.IsNullOrEmpty(itemType))
                {
                    return itemType;
                }
            }
            catch (InternalServerException)
            {
            }

            return "Unknown";
        }
    }
}
