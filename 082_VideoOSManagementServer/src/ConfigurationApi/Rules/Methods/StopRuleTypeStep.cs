/*
 * Handles the stop half of a rule's property sequence by giving RuleTypeStepBase the Stop-prefixed
 * keys, texts and translation ids, then overriding three cases. A Timer stop type replaces the
 * usual event properties with a single integer TimerTime delay. A RecurringTime stop type ends the
 * sequence. The stop types offered depend on the start type and selected start actions read from
 * the same item, so those must be set before the choice narrows.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class StopRuleTypeStep : RuleTypeStepBase
    {
        public StopRuleTypeStep(
            IEventTypeProxy eventTypeProxy,
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy
        ) : base(eventTypeProxy,
            drarivelActionProxy,
            drarivelKindProxy,
            recorderPluginProxy,
            siteProxy,
            geminiApplicationCoreProxy,
            "StopRuleType",
            "StopEventGroup",
            "StopEventType",
            "StopEventSources",
            ConfigurationApiResources.PropertyRuleStopRuleType,
            ConfigurationApiResources.PropertyRuleStopEventGroup,
            ConfigurationApiResources.PropertyRuleStopEventType,
            ConfigurationApiResources.PropertyRuleStopEventSources,
            "PropertyRuleStopRuleType",
            "PropertyRuleStopEventGroup",
            "PropertyRuleStopEventType",
            "PropertyRuleStopEventSources")
        {
        }

        /// <summary>
        /// With a Timer stop type, the step is complete as soon as TimerTime reads as an int; the
        /// base checks are skipped.
        /// </summary>
        public override bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (item.TryGetPropertyValue("StopRuleType", out TriggerType ruleType)
                && ruleType == TriggerType.Timer)
            {
                return item.TryGetPropertyValue("TimerTime", out int _);
            }

            return base.IsComplete(requestContext, item);
        }

        public override List<Property> GetCurrentProperties(IGeminiRequestContext requestContext,
            ConfigurationItem item, out string lastPropertyKey)
        {
            // The out key is reset first so it has a defined value on every path.
            lastPropertyKey = null;
            if (item.TryGetPropertyValue("StopRuleType", out TriggerType ruleType)
                && ruleType == TriggerType.Timer)
            {
                return GetTimerProperties(requestContext, item, ruleType, out lastPropertyKey);
            }

            return base.GetCurrentProperties(requestContext, item, out lastPropertyKey);
        }

        public override List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item,
            string lastPropertyKey)
        {
            // A RecurringTime stop type has no further properties to offer.
            if (item.TryGetPropertyValue("StopRuleType", out TriggerType ruleType) &&
                ruleType == TriggerType.RecurringTime)
            {
                return new List<Property>();
            }

            if (item.TryGetPropertyValue("StopRuleType", out ruleType) && ruleType == TriggerType.Timer)
            {
                var properties = new List<Property>();
                // Right after Timer is chosen, TimerTime is offered with a starting value of 0.
                // Any other last key falls through to the base step.
                if (lastPropertyKey == "StopRuleType")
                {
                    CreateDelayProperty(properties, 0);
                    return properties;
                }
            }

            return base.GetNextProperties(requestContext, item, lastPropertyKey);
        }

        protected override IDictionary<string, string> GetRuleTypeEnumValues(IGeminiRequestContext requestContext,
            ConfigurationItem item)
        {
            // The start type counts only if it is one of StartRuleTypeEnumValues' keys. If it is
            // not, or StartActions is missing, the full StopRuleTypeEnumValues is returned.
            if (item.TryGetPropertyValueIfValid(
                    "StartRuleType",
                    StartRuleTypeEnumValues.Keys,
                    out TriggerType startRuleType))
            {
                if (startRuleType == TriggerType.RecurringTime)
                {
                    // A RecurringTime start leaves "None" as the only stop choice.
                    return new Dictionary<string, string> { { "None", "None" } };
                }

                if (item.TryGetPropertyValue("StartActions", out string startActions))
                {
                    return GetAllowedRuleTypes(requestContext, startActions, startRuleType);
                }
            }

            return StopRuleTypeEnumValues;
        }

        private Dictionary<string, string> GetAllowedRuleTypes(IGeminiRequestContext requestContext,
            string actionsProperty, TriggerType triggerType)
        {
            var actionTypes = GetSelectedActionTypes(actionsProperty);
            // Action types without a definition map to null and are treated like actions with no
            // counteraction.
            IEnumerable<IActionDefinition> allActions = actionTypes
                .Select(at => _definitionsProvider.Get(requestContext, at));

            var allowedValues = new Dictionary<string, string>();
            // "None" is offered only when no selected action has a counteraction. All() is true
            // for an empty set, so a start with no actions still gets "None".
            if (allActions.All(action =>
                    action == null || action.CounteractionActionType == ActionType.None.ToString()))
            {
                allowedValues.Add("None", "None");
            }

            // For example, an Event start whose one action has a counteraction offers only Event
            // and Timer. Start types other than TimeInterval and Event leave at most "None".
            if (triggerType == TriggerType.TimeInterval)
            {
                allowedValues.Add("TimeInterval", ConfigurationApiResources.RuleTypeInterval);
            }

            if (triggerType == TriggerType.Event)
            {
                allowedValues.Add("Event", ConfigurationApiResources.RuleTypeEvent);
                allowedValues.Add("Timer", ConfigurationApiResources.RuleTypeTimer);
            }

            return allowedValues;
        }

        private List<Property> GetTimerProperties(IGeminiRequestContext requestContext, ConfigurationItem item,
            TriggerType triggerType, out string lastPropertyKey)
        {
            var properties = new List<Property>();
            properties.Add(CreateEnumProperty(RuleTypePropertyKey, triggerType.ToString(), RuleTypePropertyTranslationId,
                GetRuleTypeEnumValues(requestContext, item)));
            // The out key tracks the last property returned, so GetNextProperties offers TimerTime
            // while it is still unset.
            lastPropertyKey = "StopRuleType";
            if (!item.TryGetPropertyValue("TimerTime", out int value))
            {
                return properties;
            }

            CreateDelayProperty(properties, value);
            lastPropertyKey = "TimerTime";

            return properties;
        }

        private static void CreateDelayProperty(List<Property> properties, int value)
        {
            // Formatting with the invariant culture keeps the delay text independent of the
            // server's culture.
            properties.Add(
                GeneralPropertyDefinitions.GetIntProperty("TimerTime", ConfigurationApiResources.PropertyRuleTimerTime,
                    value.ToString(System.Globalization.CultureInfo.InvariantCulture), "PropertyRuleTimerTime", true));
        }
    }
}
