/*
 * Drives the rule-type part of a rule wizard: the rule type property and, when the type is Event,
 * a chain of event group, event type and event sources properties, each depending on the value
 * before it. GetCurrentProperties rebuilds the properties already filled in, in chain order, and
 * reports the deepest one reached as lastPropertyKey. GetNextProperties takes that key and
 * produces the single property that follows it. IsComplete needs a valid rule type and, for Event,
 * values for all three event properties. Subclasses supply which rule types are allowed through
 * GetRuleTypeEnumValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal abstract class RuleTypeStepBase : StepBase
    {
        /// <summary>
        /// Maps trigger names to display resources for stop rule types; None maps to its own name
        /// and, unlike the start set, is offered as a choice.
        /// </summary>
        protected static readonly IDictionary<string, string> StopRuleTypeEnumValues = new Dictionary<string, string>
                                                                                       {
                                                                                           { TriggerType.None.ToString(), TriggerType.None.ToString() },
                                                                                           { TriggerType.TimeInterval.ToString(), ConfigurationApiResources.RuleTypeInterval },
                                                                                           { TriggerType.Event.ToString(), ConfigurationApiResources.RuleTypeEvent },
                                                                                           { TriggerType.Timer.ToString(), ConfigurationApiResources.RuleTypeTimer }
                                                                                       };
        /// <summary>
        /// Start rule types offer RecurringTime instead of None and Timer.
        /// </summary>
        protected static readonly IDictionary<string, string> StartRuleTypeEnumValues = new Dictionary<string, string>
                                                                                        {
                                                                                            { TriggerType.TimeInterval.ToString(), ConfigurationApiResources.RuleTypeInterval },
                                                                                            { TriggerType.Event.ToString(), ConfigurationApiResources.RuleTypeEvent },
                                                                                            { TriggerType.RecurringTime.ToString(), ConfigurationApiResources.RuleTypeRecurringTime }
                                                                                        };
        private readonly IEventTypeProxy _eventTypeProxy;
        private readonly EventTypeProvider _eventTypeProvider;
        private readonly string _eventGroupPropertyKey;
        private readonly string _eventTypePropertyKey;
        private readonly string _eventSourcesPropertyKey;
        /// <summary>
        /// Fixed order of the event chain (group, type, sources), used both to rebuild current
        /// properties and to check completeness.
        /// </summary>
        private readonly List<string> _eventRuleTypePropertyKeys;
        /// <summary>
        /// Rebuilds an already stored event property; each getter returns null when its value is
        /// missing, which ends the chain.
        /// </summary>
        private readonly Dictionary<string, Func<IGeminiRequestContext, ConfigurationItem, Property>> _eventPropertyKeyToMethodMapper;
        /// <summary>
        /// Keyed by the previous property, returning the maker of the property that follows it.
        /// </summary>
        private readonly Dictionary<string, Func<IGeminiRequestContext, ConfigurationItem, string, Property>> _lastPropertyToMethodMapper;
        /// <summary>
        /// Display resource per property key; CreateEnumProperty and CreatePathListProperty fail
        /// with KeyNotFoundException for any key outside these four.
        /// </summary>
        private readonly Dictionary<string, string> _propertyKeyToResourceMapper;
        private readonly string _eventTypePropertyTranslationId;
        private readonly string _eventGroupPropertyTranslationId;
        private readonly string _eventSourcesPropertyTranslationId;
        protected readonly string RuleTypePropertyKey;
        protected readonly string RuleTypePropertyTranslationId;
        protected abstract IDictionary<string, string> GetRuleTypeEnumValues(IGeminiRequestContext requestContext, ConfigurationItem item);

        protected RuleTypeStepBase(
            IEventTypeProxy eventTypeProxy,
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy,
            string ruleTypePropertyKey,
            string eventGroupPropertyKey,
            string eventTypePropertyKey,
            string eventSourcesPropertyKey,
            string ruleTypePropertyResource,
            string eventGroupPropertyResource,
            string eventTypePropertyResource,
            string eventSourcesPropertyResource,
            string ruleTypePropertyTranslationId,
            string eventGroupPropertyTranslationId,
            string eventTypePropertyTranslationId,
            string eventSourcesPropertyTranslationId)
            : base(drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy)
        {
            _eventTypeProxy = eventTypeProxy;
            _eventTypeProvider = new EventTypeProvider(_eventTypeProxy);
            RuleTypePropertyKey = ruleTypePropertyKey;
            _eventGroupPropertyKey = eventGroupPropertyKey;
            _eventTypePropertyKey = eventTypePropertyKey;
            _eventSourcesPropertyKey = eventSourcesPropertyKey;
            RuleTypePropertyTranslationId = ruleTypePropertyTranslationId;
            _eventTypePropertyTranslationId = eventTypePropertyTranslationId;
            _eventGroupPropertyTranslationId = eventGroupPropertyTranslationId;
            _eventSourcesPropertyTranslationId = eventSourcesPropertyTranslationId;
            _eventRuleTypePropertyKeys = new List<string> { _eventGroupPropertyKey, _eventTypePropertyKey, _eventSourcesPropertyKey };
            _eventPropertyKeyToMethodMapper = new Dictionary<string, Func<IGeminiRequestContext, ConfigurationItem, Property>>
                                              {
                                                  { _eventGroupPropertyKey, GetEventGroupProperty },
                                                  { _eventTypePropertyKey, GetEventTypeProperty },
                                                  { _eventSourcesPropertyKey, GetEventSourcesProperty }
                                              };
            _propertyKeyToResourceMapper = new Dictionary<string, string>
                                           {
                                               { RuleTypePropertyKey, ruleTypePropertyResource },
                                               { _eventGroupPropertyKey, eventGroupPropertyResource },
                                               { _eventTypePropertyKey, eventTypePropertyResource },
                                               { _eventSourcesPropertyKey, eventSourcesPropertyResource }
                                           };
            // The empty key stands for "nothing chosen yet", so a blank item starts with the rule
            // type. Event sources has no entry, so nothing follows it.
            _lastPropertyToMethodMapper = new Dictionary<string, Func<IGeminiRequestContext, ConfigurationItem, string, Property>>
                                          {
                                              { _eventTypePropertyKey, MakeEventSourcesProperty },
                                              { _eventGroupPropertyKey, MakeEventTypeProperty },
                                              { RuleTypePropertyKey, MakeEventGroupProperty },
                                              { string.Empty, MakeRuleTypeProperty }
                                          };
        }

        /// <summary>
        /// Completeness means the rule type is one of the item's allowed types and, for Event only,
        /// all three event properties carry values.
        /// </summary>
        public override bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            // The stored value must be among the keys returned for this item, so a type allowed
            // for start rules but not for stop rules counts as incomplete here.
            if (!item.TryGetPropertyValueIfValid(RuleTypePropertyKey, GetRuleTypeEnumValues(requestContext, item).Keys, out TriggerType ruleType))
            {
                return false;
            }

            return CheckRuleTypeSpecificProperties(item, ruleType.ToString(), true);
        }

        /// <summary>
        /// Example: rule type Event, group set, event type unset gives [ruleType, eventGroup] with
        /// lastPropertyKey at the group key. An invalid or missing rule type gives an empty list
        /// and a null key.
        /// </summary>
        public override List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            var properties = new List<Property>();
            lastPropertyKey = null;
            if (item.TryGetPropertyValueIfValid(RuleTypePropertyKey, GetRuleTypeEnumValues(requestContext, item).Keys, out TriggerType ruleType))
            {
                properties.Add(MakeRuleTypeProperty(requestContext, item, ruleType.ToString()));
                lastPropertyKey = RuleTypePropertyKey;
                // This check compares the raw stored string with "Event", separately from the
                // parsed ruleType above.
                if (IsEventRuleType(item))
                {
                    foreach (var ruleTypePropertyKey in _eventRuleTypePropertyKeys)
                    {
                        var eventRuleTypeProperty = _eventPropertyKeyToMethodMapper[ruleTypePropertyKey].Invoke(requestContext, item);
                        // Stops at the first gap, so a later property that happens to be stored is
                        // not shown while an earlier one is missing, and lastPropertyKey stays at
                        // the last continuous property.
                        if (eventRuleTypeProperty == null)
                        {
                            break;
                        }

                        properties.Add(eventRuleTypeProperty);
                        lastPropertyKey = ruleTypePropertyKey;
                    }
                }
            }

            return properties;
        }

        public override List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            // Null and empty keys both map to the rule type maker. A last key of the rule type
            // only leads on to the event group when the type is Event, so non-event types end
            // after one property.
            if (_lastPropertyToMethodMapper.TryGetValue(string.IsNullOrEmpty(lastPropertyKey) ? string.Empty : lastPropertyKey, out var method)
                && (lastPropertyKey != RuleTypePropertyKey || IsEventRuleType(item)))
            {
                // The new property is created with an empty value, for the user to fill in.
                return new List<Property> { method.Invoke(requestContext, item, string.Empty) };
            }

            return new List<Property>();
        }

        private bool CheckRuleTypeSpecificProperties(ConfigurationItem item, string ruleType, bool mustHaveValue)
        {
            // mustHaveValue selects between requiring a value and only requiring the property to
            // exist; IsComplete passes true.
            Func<ConfigurationItem, string, bool> checkFunc = (a, b) => mustHaveValue ? a.IsPropertyValuePresent(b) : a.IsPropertyPresent(b);

            // Non-event rule types need no further properties, so they are complete as soon as the
            // rule type is valid.
            return !IsEventTriggerType(ruleType) || _eventRuleTypePropertyKeys.All(p => checkFunc.Invoke(item, p));
        }

        private static bool IsEventTriggerType(string ruleType)
        {
            return ruleType == TriggerType.Event.ToString();
        }

        private bool IsEventRuleType(ConfigurationItem item)
        {
            return item.TryGetPropertyValue(RuleTypePropertyKey, out var ruleType) && IsEventTriggerType(ruleType);
        }

        /// <summary>
        /// The event group is stored either as an EventGroupType name or as a Guid; both are turned
        /// back into the same string form for the enum property.
        /// </summary>
        private Property GetEventGroupProperty(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            string value = null;
            if (item.TryGetPropertyValue(_eventGroupPropertyKey, out EventGroupType eventGroup))
            {
                value = eventGroup.ToString();
            }
            else if (item.TryGetPropertyValue(_eventGroupPropertyKey, out Guid pluginEvent))
            {
                value = pluginEvent.ToString();
            }

            if (value == null)
            {
                return null;
            }

            return MakeEventGroupProperty(requestContext, item, value);
        }

        /// <summary>
        /// A group that does not parse as EventGroupType is read as a plugin event Guid and treated
        /// as the PluginEvent group, so the provider can look up that plugin's event types.
        /// </summary>
        private Property GetEventTypeProperty(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            var pluginEventGuid = Guid.Empty;
            var eventGroupType = EventGroupType.None;
            try
            {
                eventGroupType = item.GetPropertyValue<EventGroupType>(_eventGroupPropertyKey);
            }
            catch (ArgumentException)
            {
                pluginEventGuid = item.GetPropertyValue<Guid>(_eventGroupPropertyKey);
                eventGroupType = EventGroupType.PluginEvent;
            }

            var eventTypes = _eventTypeProvider.GetEventTypes(requestContext, eventGroupType, pluginEventGuid);

            // When the selected group offers no event types, null is returned even if an event
            // type is stored, which ends the current chain at the group.
            if (item.TryGetPropertyValue(_eventTypePropertyKey, out Guid guidValue) && eventTypes.Any())
            {
                return CreateEnumProperty(_eventTypePropertyKey, guidValue.ToString(), _eventTypePropertyTranslationId, eventTypes);
            }

            return null;
        }

        private Property GetEventSourcesProperty(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (item.TryGetPropertyValue(_eventSourcesPropertyKey, out string value))
            {
                return MakeEventSourcesProperty(requestContext, item, value);
            }

            return null;
        }

        private Property MakeRuleTypeProperty(IGeminiRequestContext requestContext, ConfigurationItem item, string value)
        {
            var ruleTypeMembers = GetRuleTypeEnumValues(requestContext, item);
            return CreateEnumProperty(RuleTypePropertyKey, value, RuleTypePropertyTranslationId, ruleTypeMembers);
        }

        private Property MakeEventGroupProperty(IGeminiRequestContext requestContext, ConfigurationItem item, string value)
        {
            return CreateEnumProperty(_eventGroupPropertyKey, value, _eventGroupPropertyTranslationId, _eventTypeProxy.GetEventGroups(requestContext));
        }

        /// <summary>
        /// Resolves the group the same way as GetEventTypeProperty, so the event type choices
        /// offered always match the stored group.
        /// </summary>
        private Property MakeEventTypeProperty(IGeminiRequestContext requestContext, ConfigurationItem item, string value)
        {
            var pluginEventGuid = Guid.Empty;
            var eventGroupType = EventGroupType.None;
            try 
            {
                eventGroupType = item.GetPropertyValue<EventGroupType>(_eventGroupPropertyKey);
            }
            catch (ArgumentException)
            {
                pluginEventGuid = item.GetPropertyValue<Guid>(_eventGroupPropertyKey);
                eventGroupType = EventGroupType.PluginEvent;
            }
            
            return CreateEnumProperty(_eventTypePropertyKey, value, _eventTypePropertyTranslationId, _eventTypeProvider.GetEventTypes(requestContext, eventGroupType, pluginEventGuid));
        }

        private Property MakeEventSourcesProperty(IGeminiRequestContext requestContext, ConfigurationItem item, string value)
        {
            // The event type must already be stored as a Guid, since the allowed source item types
            // are looked up from it.
            var eventTypeGuid = item.GetPropertyValue<Guid>(_eventTypePropertyKey);
            return CreatePathListProperty(_eventSourcesPropertyKey, value, _eventSourcesPropertyTranslationId, _eventTypeProxy.GetEventSourceItemTypes(requestContext, eventTypeGuid));
        }

        /// <summary>
        /// propertyName must be one of the four keys given to the constructor, because the resource
        /// is looked up by that key.
        /// </summary>
        protected Property CreateEnumProperty(string propertyName, string value, string translationId, IDictionary<string, string> members)
        {
            string resource = _propertyKeyToResourceMapper[propertyName];
            return GeneralPropertyDefinitions.GetEnumProperty(propertyName, value, resource, translationId, string.Empty, members);
        }

        private Property CreatePathListProperty(string propertyName, string value, string translationId, IEnumerable<string> itemTypes)
        {
            string resource = _propertyKeyToResourceMapper[propertyName];
            return GeneralPropertyDefinitions.GetPathListProperty(propertyName, value, resource, translationId, itemTypes);
        }
    }
}
