/*
 * Builds the start-condition part of the rule wizard. It reads the item's StartRuleType, picks
 * which condition ticks apply, and emits those tick properties plus, for each ticked condition,
 * its parameter properties. GetAllowedProperties is the one place that maps a rule type to its
 * allowed conditions, and IsComplete, GetCurrentProperties and GetNextProperties all go through
 * it. _conditionParameterProperties lists each condition's parameters and _conditionFunctionMap
 * turns a parameter into a typed Property. Both tables have the same five keys, so every condition
 * with parameters also has a builder. All these static tables are shared by every instance and are
 * never written after initialisation in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    // Conditions depend on StartRuleType so it has to be a step where
    // the substeps are loaded by the step itself instead of statically
    // through the manager.
    internal class StartConditionsStep : IWizardStep
    {
        // This is byt design all ConditionsType shall always be non-selectable. The following selections are strictly parameters to this top-level condition.
        private static readonly Dictionary<string, DisplayName> _conditionsTypeProperties =
            new Dictionary<string, DisplayName>
            {
                {
                    "Always", new DisplayName(ConfigurationApiResources.PropertyRuleAlways, "PropertyRuleAlways")
                },
                {
                    "WithinTimeProfile", new DisplayName(ConfigurationApiResources.PropertyRuleWithinSelectedTimeProfile, "PropertyRuleWithinSelectedTimeProfile")
                },
                {
                    "OutsideTimeProfile", new DisplayName(ConfigurationApiResources.PropertyRuleOutsideSelectedTimeProfile, "PropertyRuleOutsideSelectedTimeProfile")
                },
                {
                    "TimeOfDayBetween", new DisplayName(ConfigurationApiResources.PropertyRuleTimeBetween, "PropertyRuleTimeBetween")
                },
                {
                    "DaysOfWeek", new DisplayName(ConfigurationApiResources.PropertyRuleDaysOfWeek, "PropertyRuleDaysOfWeek")
                },
                {
                    "WithinWindow", new DisplayName(ConfigurationApiResources.PropertyRuleWithinWindow, "PropertyRuleWithinWindow")
                },
                {
                    "FailoverActive", new DisplayName(ConfigurationApiResources.PropertyRuleFailoverActive, "PropertyRuleFailoverActive")
                },
                {
                    "FailoverInactive", new DisplayName(ConfigurationApiResources.PropertyRuleFailoverInactive, "PropertyRuleFailoverInactive")
                }
            };

        /// <summary>
        /// Only the two time-profile conditions are offered for RecurringTime rules. Their
        /// DisplayName entries duplicate those in _conditionsTypeProperties, and
        /// GetConditionTypeProperty reads that table instead, so display text changes belong there.
        /// </summary>
        private static readonly Dictionary<string, DisplayName> _recurringRuleConditionsTypeProperties =
            new Dictionary<string, DisplayName>
            {
                {
                    "WithinTimeProfile", new DisplayName(ConfigurationApiResources.PropertyRuleWithinSelectedTimeProfile, "PropertyRuleWithinSelectedTimeProfile")
                },
                {
                    "OutsideTimeProfile", new DisplayName(ConfigurationApiResources.PropertyRuleOutsideSelectedTimeProfile, "PropertyRuleOutsideSelectedTimeProfile")
                }
            };

        /// <summary>
        /// Maps a condition key to the builder for its parameter properties, called with (parameter
        /// name, display name, translation id, value). Always, FailoverActive and FailoverInactive
        /// have no entry because they carry no parameters. Lookups here happen only after
        /// _conditionParameterProperties.ContainsKey has passed, so both tables must keep the same
        /// keys.
        /// </summary>
        private static readonly Dictionary<string, Func<string, string, string, string, Property>> _conditionFunctionMap =
            new Dictionary<string, Func<string, string, string, string, Property>>
            {
                { "WithinTimeProfile", GetTimeProfileProperty },
                { "OutsideTimeProfile", GetTimeProfileProperty },
                { "TimeOfDayBetween", GetTimeProperty },
                { "DaysOfWeek", ConfigurationItemConditionsHelper.GetDaysOfWeekConditionProperty },
                { "WithinWindow", GetWindowProperty}
            };

        /// <summary>
        /// Describes one parameter of a condition. ParameterName is the item property key, formed
        /// as condition key, a dot and the parameter, e.g. TimeOfDayBetween.StartTime.
        /// </summary>
        internal struct ConditionParameter
        {
            public string ParameterName;
            public string DisplayName;
            public string DefaultValue;
            public string TranslationId;

            /// <summary>
            /// Argument order is name, display name, translation id, default value, which differs
            /// from the field order, so the table entries below pass the default last.
            /// </summary>
            public ConditionParameter(string name, string displayName, string translationId, string defaultValue)
            {
                ParameterName = name;
                DisplayName = displayName;
                DefaultValue = defaultValue;
                TranslationId = translationId;
            }
        }

        /// <summary>
        /// Parameters per condition; conditions absent here are plain ticks. DefaultValue is what
        /// GetNextProperties offers when the parameter is not yet on the item: both
        /// TimeOfDayBetween bounds default to 08:00:00, while the others start empty.
        /// </summary>
        private static readonly Dictionary<string, IEnumerable<ConditionParameter>> _conditionParameterProperties =
            new Dictionary<string, IEnumerable<ConditionParameter>>
            {
                {
                    "WithinTimeProfile", new List<ConditionParameter>
                    {
                        new ConditionParameter("WithinTimeProfile.TimeProfile", ConfigurationApiResources.PropertyRuleWithinTimeProfile, "PropertyRuleWithinTimeProfile", string.Empty),
                    }
                },
                {
                    "OutsideTimeProfile", new List<ConditionParameter>
                    {
                        new ConditionParameter("OutsideTimeProfile.TimeProfile", ConfigurationApiResources.PropertyRuleOutsideTimeProfile, "PropertyRuleOutsideTimeProfile", string.Empty),
                    }
                },
                {
                    "TimeOfDayBetween", new List<ConditionParameter>
                    {
                        new ConditionParameter("TimeOfDayBetween.StartTime", ConfigurationApiResources.PropertyRuleTimeBetweenStartTime, "PropertyRuleTimeBetweenStartTime", "08:00:00"),
                        new ConditionParameter("TimeOfDayBetween.EndTime", ConfigurationApiResources.PropertyRuleTimeBetweenEndTime, "PropertyRuleTimeBetweenEndTime", "08:00:00"),
                    }
                },
                {
                    "DaysOfWeek", new List<ConditionParameter>
                    {
                        new ConditionParameter("DaysOfWeek.Days", ConfigurationApiResources.PropertyRuleDaysOfWeekSelectedDays, "PropertyRuleDaysOfWeekSelectedDays", string.Empty),
                    }
                },
                {
                    "WithinWindow", new List<ConditionParameter>
                    {
                        new ConditionParameter("WithinWindow.Window", ConfigurationApiResources.PropertyRuleWithinWindowSelectedWindow, "PropertyRuleWithinWindowSelectedWindow", string.Empty),
                    }
                }
            };

        /// <summary>
        /// Pairs the localized resource text with the resource key that is passed on as the
        /// translation id.
        /// </summary>
        private class DisplayName
        {
            public string Value { get; }
            public string TranslationId { get; }

            public DisplayName(string displayName, string translationId)
            {
                Value = displayName;
                TranslationId = translationId;
            }
        }

        /// <summary>
        /// Checks four things in order: the rule type is readable, every allowed condition key is
        /// present, a TimeInterval rule has at least one condition ticked, and every ticked
        /// condition with parameters has each parameter value. For example, an Event rule needs all
        /// eight keys, and ticking TimeOfDayBetween without a TimeOfDayBetween.EndTime value
        /// returns false.
        /// </summary>
        public bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.TryGetPropertyValue("StartRuleType", out TriggerType ruleTypeValue))
            {
                // Without a rule type the allowed set cannot be chosen, so the step counts as
                // incomplete.
                return false;
            }

            Dictionary<string, DisplayName> allowedProperties = GetAllowedProperties(ruleTypeValue);

            // Check that all defined non-parameter values are present
            if (!allowedProperties.Select(p => item.IsPropertyPresent(p.Key)).All(v => v))
            {
                return false;
            } 
            
            // Check that at least one value is selected
            if (ruleTypeValue == TriggerType.TimeInterval &&
                !allowedProperties.Select(p => item.IsPropertySelected(p.Key)).Any(v => v))
            {
                // Only TimeInterval rules demand a ticked condition; other rule types pass this
                // point with every tick cleared.
                return false;
            }

            // Restricts the parameter table to conditions allowed for this rule type, so a
            // TimeInterval rule, for example, never checks WithinWindow.Window.
            var conditionsWithParameters =
                _conditionParameterProperties.Where(p => allowedProperties.ContainsKey(p.Key)).ToDictionary(
                    p => p.Key, p => p.Value);

            // Check that all condition selections have their parameter set
            foreach (var condParams in  conditionsWithParameters)
            {
                if (item.IsPropertySelected(condParams.Key))
                {
                    // conditionsWithParameters[condParams.Key] is the same list as
                    // condParams.Value. A single missing parameter value fails the whole step.
                    if (conditionsWithParameters[condParams.Key].Any(v => !item.IsPropertyValuePresent(v.ParameterName)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// RecurringTime gets the two time-profile conditions and Event gets all eight. Every other
        /// type gets seven, with WithinWindow removed. The first two cases return the shared static
        /// dictionaries themselves; the last builds a new dictionary on each call.
        /// </summary>
        private static Dictionary<string, DisplayName> GetAllowedProperties(TriggerType ruleType)
        {
            if (ruleType == TriggerType.RecurringTime)
            {
                return _recurringRuleConditionsTypeProperties;
            }

            // Rules with triggers different from Recurring, and also Timer
            if (ruleType == TriggerType.Event)
            {
                return _conditionsTypeProperties;
            }
            
            // Also excludes all time-based conditions that are specific to recurring rules
            return _conditionsTypeProperties.Where(kv => kv.Key != "WithinWindow").ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        /// <summary>
        /// Reports the conditions already on the item with their stored values. lastPropertyKey is
        /// always null, and without a readable rule type the list is empty.
        /// </summary>
        public List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            var properties = new List<Property>();

            lastPropertyKey = null;

            if (item.TryGetPropertyValue("StartRuleType", out TriggerType ruleTypeValue))
            {
                var allowedProperties = GetAllowedProperties(ruleTypeValue);
                
                // Always, WithinTimeProfile, OutsideTimeProfile, TimeOfDayBetween
                foreach (var condition in allowedProperties)
                {
                    GetCurrentConditionParameterProperties(condition.Key, item, properties);
                }
            }

            return properties;
        }

        /// <summary>
        /// Adds the tick for the condition only if the item holds a bool for it. Then, for a ticked
        /// condition with parameters, it adds each parameter the item already stores, built through
        /// _conditionFunctionMap with the stored value.
        /// </summary>
        private static void GetCurrentConditionParameterProperties(string condition, ConfigurationItem item, List<Property> properties)
        {
            if (item.TryGetProperty(condition, out bool selected))
            {
                properties.Add(GetConditionTypeProperty(condition, selected));
            }

            // Condition selected, there are parameters for the condition available and translations available
            if (item.IsPropertySelected(condition) && _conditionParameterProperties.ContainsKey(condition))
            {
                // Each condition has parameters associated with it, add them.
                foreach (var param in _conditionParameterProperties[condition])
                {
                    if (item.TryGetProperty(param.ParameterName, out string value))
                    {
                        properties.Add(_conditionFunctionMap[condition](param.ParameterName, param.DisplayName, param.TranslationId, value));
                    }
                }
            }
        }

        /// <summary>
        /// Returns what is still unanswered: false ticks for conditions not yet on the item, and
        /// default-valued fields for the missing parameters of ticked conditions.
        /// </summary>
        public List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            var properties = new List<Property>();

            item.TryGetPropertyValue("StartRuleType", out TriggerType ruleTypeValue);
            var allowedProperties = GetAllowedProperties(ruleTypeValue);

            // Always, WithinTimeProfile, OutsideTimeProfile, TimeOfDayBetween
            foreach (var condition in allowedProperties)
            {
                GetNextConditionParameterProperties(condition.Key, item, properties);
            }

            return properties;
        }

        /// <summary>
        /// A false tick is added only when the condition key is absent, so a condition that is
        /// already answered is not asked again. Parameters get DefaultValue and are added only
        /// while absent from the item.
        /// </summary>
        private static void GetNextConditionParameterProperties(string condition, ConfigurationItem item, List<Property> properties)
        {
            if (!item.IsPropertyPresent(condition))
            {
                properties.Add(GetConditionTypeProperty(condition, false));
            }

            // Condition selected, there are parameters for the condition available and translations available
            if (item.IsPropertySelected(condition) && _conditionParameterProperties.ContainsKey(condition))
            {
                // Each condition has parameters associated with it, add them.
                foreach (var param in _conditionParameterProperties[condition])
                {
                    // Not tryget value, since that would set the value (not only the get the value)
                    if (!item.IsPropertyPresent(param.ParameterName))
                    {
                        properties.Add(_conditionFunctionMap[condition](param.ParameterName, param.DisplayName, param.TranslationId, param.DefaultValue));
                    }
                }
            }
        }

        /// <summary>
        /// Display text and translation id always come from _conditionsTypeProperties, which also
        /// holds the recurring-rule keys, so every allowed condition resolves. A name missing from
        /// that table throws KeyNotFoundException.
        /// </summary>
        private static Property GetConditionTypeProperty(string name, bool value)
        {
            return GeneralPropertyDefinitions.GetTickProperty(name, _conditionsTypeProperties[name].Value, TypeHelper.ToString(value), _conditionsTypeProperties[name].TranslationId, true);
        }

        /// <summary>
        /// Time-profile parameters become path properties, given a one-entry list naming
        /// TimeProfile as the folder override.
        /// </summary>
        private static Property GetTimeProfileProperty(string name, string displayName, string translationId, string value)
        {
            var emptyFolderOverrideList = new List<string> { "TimeProfile" };
            return GeneralPropertyDefinitions.GetPathProperty(name, displayName, value, emptyFolderOverrideList, translationId, true);
        }

        /// <summary>
        /// Start and end times of TimeOfDayBetween become time properties carrying the string
        /// value, e.g. 08:00:00.
        /// </summary>
        private static Property GetTimeProperty(string name, string displayName, string translationId, string value)
        {
            return GeneralPropertyDefinitions.GetTimeProperty(name, displayName, value, translationId, true);
        }

        /// <summary>
        /// GetStringProperty takes the value before the display name, so the arguments are
        /// reordered from the delegate's (name, displayName, translationId, value) order.
        /// </summary>
        private static Property GetWindowProperty(string name, string displayName, string translationId, string value)
        {
            return GeneralPropertyDefinitions.GetStringProperty(name, value, displayName, translationId, true /*readOnly*/);
        }
    }
}
