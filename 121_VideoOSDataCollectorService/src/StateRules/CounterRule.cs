/*
 * Samples one performance counter per call and turns the reading into a threshold state. DoSample
 * reads the counter at the rule's CounterPath through the sampler and drops missing or unknown
 * readings. It stamps each remaining reading with the current UTC time and hands it to the rule's
 * state handler, which returns a change only when the state moves. The factory builds these rules
 * and checks that a counter path was given.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// A threshold rule on a performance counter, read through the engine's collectors.
    /// </summary>
    internal class CounterRule : ThresholdRule
    {
        private readonly ICounterSampler _sampler;

        internal CounterRule(ICounterSampler sampler, IStateChangeSender sender, CounterStateRuleConfiguration ruleConfiguration, bool isDefault,
            bool triggerPerValue, bool counterDirection, IStateHandlerFactory stateHandlerFactory)
            : base(sender, ruleConfiguration, isDefault, triggerPerValue, counterDirection, stateHandlerFactory)
        {
            _sampler = sampler;
        }

        /// <summary>
        /// A counter that is not active (no value), or has no value yet, changes nothing.
        /// </summary>
        protected override StateChange DoSample()
        {
            // The sampler is asked by path on every call, and no reading is kept between calls.
            PerformanceCounterValue value = _sampler.GetCounterSample(CounterPath);
            if (value == null || value is UnknownPerformanceCounterValue)
            {
                return null;
            }
            // The result is null when the handler finds the state unchanged, so the caller gets a
            // change only on a transition.
            return StateHandler.AddCounterValue(new CounterValue(DateTime.UtcNow, value.CalculatedValue));
        }
    }

    internal static class CounterRuleFactory
    {
        internal static CounterRule CreateCounterRule(ICounterSampler sampler, IStateChangeSender sender, CounterStateRuleConfiguration ruleConfiguration,
            bool isDefault, bool triggerPerValue, bool counterDirection, IStateHandlerFactory stateHandlerFactory)
        {
            return new CounterRule(sampler, sender, ruleConfiguration, isDefault, triggerPerValue, counterDirection, stateHandlerFactory);
        }

        internal static bool ValidateCounter(CounterStateRuleConfiguration ruleConfiguration, string counterPath)
        {
            // Only the path is checked: null or "" gives false, and any other text, even
            // whitespace, gives true.
            return !string.IsNullOrEmpty(counterPath);
        }
    }
}
