/*
 * Handles the rule-type page for start rules, passing the start-specific property keys, display
 * texts and translation ids to RuleTypeStepBase and otherwise deferring to it. RecurringTime rules
 * are routed to a RecurringTimeSubstep for completion and for property lists. Timer is rejected as
 * a start type when completeness is checked. Every override reads StartRuleType afresh from the
 * item, so the branch taken follows the value stored at call time.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class StartRuleTypeStep : RuleTypeStepBase
    {
        /// <summary>
        /// One substep instance per step, consulted only when StartRuleType is RecurringTime.
        /// </summary>
        private readonly RecurringTimeSubstep _recurringTimeSubstep = new RecurringTimeSubstep();
        /// <summary>
        /// The key and text arguments go to the base in groups of four, in the order rule type,
        /// event group, event type, event sources: first the property keys, then the display texts,
        /// then the translation ids.
        /// </summary>
        public StartRuleTypeStep(
            IEventTypeProxy eventTypeProxy,
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
            : base(
                eventTypeProxy, 
                drarivelActionProxy, 
                drarivelKindProxy, 
                recorderPluginProxy, 
                siteProxy, 
                geminiApplicationCoreProxy,
                "StartRuleType",
                "StartEventGroup",
                "StartEventType",
                "StartEventSources",
                ConfigurationApiResources.PropertyRuleStartRuleType,
                ConfigurationApiResources.PropertyRuleStartEventGroup,
                ConfigurationApiResources.PropertyRuleStartEventType,
                ConfigurationApiResources.PropertyRuleStartEventSources,
                "PropertyRuleStartRuleType",
                "PropertyRuleStartEventGroup",
                "PropertyRuleStartEventType",
                "PropertyRuleStartEventType")
        { }

        /// <summary>
        /// For RecurringTime, completeness is decided wholly by the substep and the base check is
        /// never reached.
        /// </summary>
        public override bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (item.TryGetPropertyValue("StartRuleType", out TriggerType ruleTypeValue) && ruleTypeValue == TriggerType.RecurringTime)
            {
                return _recurringTimeSubstep.IsComplete(requestContext, item);
            }

            // Timer ends the check with an ArgumentException. GetCurrentProperties and
            // GetNextProperties do not test for Timer and pass it on to the base.
            if (item.TryGetPropertyValue("StartRuleType", out ruleTypeValue) && ruleTypeValue == TriggerType.Timer)
            {
                // Timer is valid for stop rules
                throw new System.ArgumentException("Timer is not valid for start rule type");
            }
            
            return base.IsComplete(requestContext, item);
        }

        public override List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            lastPropertyKey = null;

            if (item.TryGetPropertyValue("StartRuleType", out TriggerType ruleTypeValue) && ruleTypeValue == TriggerType.RecurringTime)
            {
                // Puts the rule-type enum property, built from the start-rule values, ahead of the
                // substep's properties.
                var properties = new List<Property>
                {
                    CreateEnumProperty(RuleTypePropertyKey, ruleTypeValue.ToString(), RuleTypePropertyTranslationId, GetRuleTypeEnumValues(requestContext, item))
                };
                properties.AddRange(_recurringTimeSubstep.GetCurrentProperties(requestContext, item, out lastPropertyKey));
                // If the substep reports no last key, the rule type itself is treated as the last
                // answered property.
                lastPropertyKey = lastPropertyKey ?? "StartRuleType";
                return properties;
            }

            return base.GetCurrentProperties(requestContext, item, out lastPropertyKey);
        }

        public override List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            if (item.TryGetPropertyValue("StartRuleType", out TriggerType ruleTypeValue) && ruleTypeValue == TriggerType.RecurringTime)
            {
                // Recurring rules take their next properties only from the substep; the base is
                // not consulted.
                return _recurringTimeSubstep.GetNextProperties(requestContext, item, lastPropertyKey);
            }

            return base.GetNextProperties(requestContext, item, lastPropertyKey);
        }

        /// <summary>
        /// Offers the start-rule set held by the base, whatever the request or the item.
        /// </summary>
        protected override IDictionary<string, string> GetRuleTypeEnumValues(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            return StartRuleTypeEnumValues;
        }
    }
}
