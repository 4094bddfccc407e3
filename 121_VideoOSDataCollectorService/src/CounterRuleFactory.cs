/*
 * Builds the rule object for a configured counter and checks counter paths before use.
 * CreateCounterRule sorts by category and counter name, using exact, case-sensitive ordinal
 * matches. The three recording server device categories get camera rule types, with "State"
 * counters and storage "Used Bytes" counters getting their own types. Any other category gets a
 * plain CounterRule, and every rule receives the injected rule options.
 */
using Microsoft.Extensions.Options;
using System;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Entities.DataCollection;


namespace VideoOS.DataCollector.Service
{
    public class CounterRuleFactory : ICounterRuleFactory
    {
        private readonly IOptions<RuleOptions> _options;

        public CounterRuleFactory(IOptions<RuleOptions> options)
        {
            _options = options;
        }

        /// <summary>
        /// The checks run in order, so a "State" counter in any of the three camera categories gets
        /// the state rule before the used-space test is tried. For example, category "VideoOS
        /// Recording Server Drivers" with counter "Used Bytes" falls through to CameraCounterRule,
        /// because the used-space case also requires the storage category.
        /// </summary>
        public CounterRule CreateCounterRule(int datacollectoId, CounterStateRuleConfiguration ruleConfiguration, bool isDefault, bool triggerPerValue, bool counterDirection, IStateHandlerFactory stateHandlerFactory)
        {
            if (IsCameraCounter(ruleConfiguration.CategoryName))
            {
                if (IsCameraStateCounter(ruleConfiguration.CounterName))
                {
                    return new CameraStateCounterRule(datacollectoId, ruleConfiguration, isDefault, triggerPerValue, counterDirection, stateHandlerFactory, _options);
                }
                if (IsCameraUsedSpaceCounter(ruleConfiguration.CategoryName, ruleConfiguration.CounterName))
                {
                    return new CameraUsedSpaceCounterRule(datacollectoId, ruleConfiguration, isDefault, triggerPerValue, counterDirection, stateHandlerFactory, _options);
                }

                return new CameraCounterRule(datacollectoId, ruleConfiguration, isDefault, triggerPerValue, counterDirection, stateHandlerFactory, _options);
            }
            return new CounterRule(datacollectoId, ruleConfiguration, isDefault, triggerPerValue, counterDirection, stateHandlerFactory, _options);
        }

        /// <summary>
        /// Only camera categories have their path checked, by CameraCounterRule.IsValidPath; any
        /// other category is accepted whatever its path.
        /// </summary>
        public bool ValidateCounter(CounterStateRuleConfiguration ruleConfiguration, string counterPath)
        {
            if (IsCameraCounter(ruleConfiguration.CategoryName) && !CameraCounterRule.IsValidPath(counterPath))
            {
                return false;
            }

            return true;
        }

        private static bool IsCameraCounter(string categoryName)
        {
            return 
                String.Compare(categoryName, "VideoOS Recording Server Device", StringComparison.Ordinal) == 0 ||
                String.Compare(categoryName, "VideoOS Recording Server Device Storage", StringComparison.Ordinal) == 0 ||
                String.Compare(categoryName, "VideoOS Recording Server Drivers", StringComparison.Ordinal) == 0;
        }

        private static bool IsCameraStateCounter(string counterName)
        {
            return String.Compare(counterName, "State", StringComparison.Ordinal) == 0;
        }

        private static bool IsCameraUsedSpaceCounter(string categoryName, string counterName)
        {
            return String.Compare(counterName, "Used Bytes", StringComparison.Ordinal) == 0 &&
                    String.Compare(categoryName, "VideoOS Recording Server Device Storage", StringComparison.Ordinal) == 0;
        }
    }
}
