/*
 * Turns a rule part's conditions into ConfigurationAPI properties, driven by a static table keyed
 * by property name. Each table entry holds a condition type, a builder delegate, a display name, a
 * translation id and the trigger types for which the entry is left out. Build walks the table,
 * drops the entries that do not fit the part's trigger type, and calls each remaining entry's
 * delegate through BuildSingle. Keys without a dot produce a tick that shows whether the condition
 * is present. Keys with a dot produce the value of one of that condition's parameters, or a
 * default when the condition is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    internal class ConfigurationItemConditionsBuilder : IConfigurationPropertiesBuilder<RulePartModel>
    {
        /// <summary>
        /// Shared lookup table for every builder delegate, which reads its own entry back by key at
        /// call time. It has 14 entries. A RecurringTime trigger hides 8 of them, leaving the four
        /// time-profile entries and the two failover entries. A TimeInterval trigger hides only the
        /// two WithinWindow entries, leaving 12. Any other trigger type keeps all 14.
        /// </summary>
        private static readonly Dictionary<string, ConditionProperty> _properties = new Dictionary<string, ConditionProperty>
        {
            {
                "Always",
                new ConditionProperty(
                    conditionType: ConditionType.Always,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleAlways,
                    translationId: "PropertyRuleAlways",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime })
            },
            {
                "WithinTimeProfile",
                new ConditionProperty(
                    conditionType: ConditionType.WithinTimeProfile,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleWithinSelectedTimeProfile,
                    translationId: "PropertyRuleWithinSelectedTimeProfile")
            },
            {
                "WithinTimeProfile.TimeProfile",
                new ConditionProperty(
                    conditionType: ConditionType.WithinTimeProfile,
                    functionName: GetTimeProfilePathProperty,
                    displayName: ConfigurationApiResources.PropertyRuleWithinTimeProfile,
                    translationId: "PropertyRuleWithinTimeProfile")
            },
            {
                "OutsideTimeProfile",
                new ConditionProperty(
                    conditionType: ConditionType.OutsideTimeProfile,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleOutsideSelectedTimeProfile,
                    translationId: "PropertyRuleOutsideSelectedTimeProfile")
            },
            {
                "OutsideTimeProfile.TimeProfile",
                new ConditionProperty(
                    conditionType: ConditionType.OutsideTimeProfile,
                    functionName: GetTimeProfilePathProperty,
                    displayName: ConfigurationApiResources.PropertyRuleOutsideTimeProfile,
                    translationId: "PropertyRuleOutsideTimeProfile")
            },
            {
                "TimeOfDayBetween",
                new ConditionProperty(
                    conditionType: ConditionType.TimeBetween,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleTimeBetween,
                    translationId: "PropertyRuleTimeBetween",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime })
            },
            {
                "TimeOfDayBetween.StartTime",
                new ConditionProperty(
                    conditionType: ConditionType.TimeBetween,
                    functionName: GetTimeBetweenTimeProperty,
                    displayName: ConfigurationApiResources.PropertyRuleTimeBetweenStartTime,
                    translationId: "PropertyRuleTimeBetweenStartTime",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime })
            },
            {
                "TimeOfDayBetween.EndTime",
                new ConditionProperty(
                    conditionType: ConditionType.TimeBetween,
                    functionName: GetTimeBetweenTimeProperty,
                    displayName: ConfigurationApiResources.PropertyRuleTimeBetweenEndTime,
                    translationId: "PropertyRuleTimeBetweenEndTime",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime })
            },
            {
                "DaysOfWeek",
                new ConditionProperty(
                    conditionType: ConditionType.DaysOfWeek,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleDaysOfWeek,
                    translationId: "PropertyRuleDaysOfWeek",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime })
            },
            {
                "DaysOfWeek.Days",
                new ConditionProperty(
                    conditionType: ConditionType.DaysOfWeek,
                    functionName: GetDaysOfWeekProperty,
                    displayName: ConfigurationApiResources.PropertyRuleDaysOfWeekSelectedDays,
                    translationId: "PropertyRuleDaysOfWeekSelectedDays",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime })
            },
            {
                "WithinWindow",
                new ConditionProperty(
                    conditionType: ConditionType.WithinWindow,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleWithinWindow,
                    translationId: "PropertyRuleWithinWindow",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime, TriggerType.TimeInterval })
            },
            {
                "WithinWindow.Window",
                new ConditionProperty(
                    conditionType: ConditionType.WithinWindow,
                    functionName: GetWindowProperty,
                    displayName: ConfigurationApiResources.PropertyRuleWithinWindowSelectedWindow,
                    translationId: "PropertyRuleWithinWindowSelectedWindow",
                    invalidForTriggerTypes: new[] { TriggerType.RecurringTime, TriggerType.TimeInterval })
            },
            {
                "FailoverActive",
                new ConditionProperty(
                    conditionType: ConditionType.FailoverActive,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleFailoverActive,
                    translationId: "PropertyRuleFailoverActive")
            },
            {
                "FailoverInactive",
                new ConditionProperty(
                    conditionType: ConditionType.FailoverInactive,
                    functionName: GetConditionTickProperty,
                    displayName: ConfigurationApiResources.PropertyRuleFailoverInactive,
                    translationId: "PropertyRuleFailoverInactive")
            }
        };

        /// <summary>
        /// Returns one property per table entry that is valid for the part's trigger type, each
        /// built from the part's conditions.
        /// </summary>
        public IEnumerable<VideoOS.ConfigurationAPI.Property> Build(IGeminiRequestContext requestContext, RulePartModel rulePart)
        {
            rulePart.NullCheck();

            var properties = new List<VideoOS.ConfigurationAPI.Property>();
            // A null Conditions collection is treated as empty, so every tick reads False and
            // every parameter property gets its default value.
            IDictionary<ConditionType, ConditionModel> conditions = rulePart.Conditions
                ?? new Dictionary<ConditionType, ConditionModel>();

            foreach (var sortedProperty in _properties)
            {
                // Entries whose invalid list contains the part's TriggerType are skipped entirely,
                // not sent out empty.
                if (sortedProperty.Value.IsTriggerTypeValid(rulePart.TriggerType))
                {
                    properties.Add(BuildSingle(sortedProperty.Key, conditions));
                }
            }

            return properties.ToArray();
        }

        /// <summary>
        /// The key must be one of the table's keys, because the Dictionary indexer throws for an
        /// unknown key. The call goes through the entry's own delegate, so each key decides how its
        /// property is built.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property BuildSingle(string key, IDictionary<ConditionType, ConditionModel> conditions)
        {
            return _properties[key].FunctionName(key, conditions);
        }

        /// <summary>
        /// Matches on the ConditionType of the condition values, not on the dictionary keys. The
        /// value is "True" if any condition of the entry's type is present and "False" otherwise.
        /// </summary>
        private static VideoOS.ConfigurationAPI.Property GetConditionTickProperty(string propertyName, IDictionary<ConditionType, ConditionModel> conditions)
        {
            string displayName = _properties[propertyName].DisplayName;
            ConditionType conditionType = _properties[propertyName].ConditionType;
            string value = conditions.Values.FirstOrDefault(x => x.ConditionType == conditionType) != null ? bool.TrueString : bool.FalseString;
            string translationId = _properties[propertyName].TranslationId;

            return GeneralPropertyDefinitions.GetTickProperty(propertyName, displayName, value, translationId, true);
        }

        /// <summary>
        /// A path property limited to "TimeProfile" items, left empty when no condition of the
        /// entry's type exists or when it has no profile id.
        /// </summary>
        private static VideoOS.ConfigurationAPI.Property GetTimeProfilePathProperty(string propertyName, IDictionary<ConditionType, ConditionModel> conditions)
        {
            string displayName = _properties[propertyName].DisplayName;
            ConditionType conditionType = _properties[propertyName].ConditionType;
            ConditionModel condition = conditions.Values.FirstOrDefault(x => x.ConditionType == conditionType);
            string selectedTimeProfilePath = condition != null ? GetTimeProfilePath(condition) : string.Empty;
            string translationId = _properties[propertyName].TranslationId;

            return GeneralPropertyDefinitions.GetPathProperty(
                propertyName,
                displayName,
                selectedTimeProfilePath,
                new List<string> { "TimeProfile" },
                translationId,
                true);
        }

        /// <summary>
        /// "TimeOfDayBetween.StartTime" contains "StartTime", so it reads the StartTime parameter,
        /// while the EndTime key reads EndTime. Without a condition, both fall back to "08:00:00".
        /// </summary>
        private static VideoOS.ConfigurationAPI.Property GetTimeBetweenTimeProperty(string propertyName, IDictionary<ConditionType, ConditionModel> conditions)
        {
            string displayName = _properties[propertyName].DisplayName;
            ConditionType conditionType = _properties[propertyName].ConditionType;
            ConditionModel condition = conditions.Values.FirstOrDefault(x => x.ConditionType == conditionType);
            bool isStart = propertyName.Contains("StartTime");
            string value = condition != null ? GetTimeBetweenTime(condition, isStart) : "08:00:00";
            string translationId = _properties[propertyName].TranslationId;

            return GeneralPropertyDefinitions.GetTimeProperty(propertyName, displayName, value, translationId, true);
        }

        /// <summary>
        /// The parameter key is taken from the condition type. Any type other than
        /// WithinTimeProfile reads the "OutsideTimeProfile" parameter. An id that is missing or
        /// empty gives an empty path instead of a path ending in an empty id.
        /// </summary>
        private static string GetTimeProfilePath(ConditionModel condition)
        {
            string key = condition.ConditionType == ConditionType.WithinTimeProfile ? "WithinTimeProfile" : "OutsideTimeProfile";
            string id = condition.Parameters.TryGetValue(key, out RuleParameter value) ? value.Value : string.Empty;

            if (!string.IsNullOrEmpty(id))
            {
                return ConfigurationItemPath.CreateItemPath("TimeProfile", id).Text;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the parameter through the indexer with no fallback, so a TimeBetween condition
        /// passed in here must carry both the StartTime and EndTime parameters.
        /// </summary>
        private static string GetTimeBetweenTime(ConditionModel condition, bool isStart)
        {
            string key = isStart ? "StartTime" : "EndTime";

            return condition.Parameters[key].Value;
        }

        /// <summary>
        /// The condition is found by the fixed type DaysOfWeek, not through the table entry. The
        /// values of "DayOfWeekIsOneOf" are joined with ";", so the values Monday and Friday give
        /// "Monday;Friday". Without a condition, the result is empty.
        /// </summary>
        private static VideoOS.ConfigurationAPI.Property GetDaysOfWeekProperty(string propertyName, IDictionary<ConditionType, ConditionModel> conditions)
        {
            string displayName = _properties[propertyName].DisplayName;
            ConditionModel condition = conditions.Values.FirstOrDefault(x => x.ConditionType == ConditionType.DaysOfWeek);
            string value = condition?.Parameters["DayOfWeekIsOneOf"]?.Values != null
                ? string.Join(";", condition.Parameters["DayOfWeekIsOneOf"].Values)
                : string.Empty;
            string translationId = _properties[propertyName].TranslationId;

            return ConfigurationItemConditionsHelper.GetDaysOfWeekConditionProperty(propertyName, displayName, translationId, value);
        }

        /// <summary>
        /// Reads the "EventIsWithinWindow" parameter with TryGetValue, so a missing condition or a
        /// missing parameter both give an empty string.
        /// </summary>
        private static VideoOS.ConfigurationAPI.Property GetWindowProperty(string propertyName, IDictionary<ConditionType, ConditionModel> conditions)
        {
            string displayName = _properties[propertyName].DisplayName;
            ConditionType conditionType = _properties[propertyName].ConditionType;
            ConditionModel condition = conditions.Values.FirstOrDefault(x => x.ConditionType == conditionType);
            string value = condition != null && condition.Parameters.TryGetValue("EventIsWithinWindow", out RuleParameter window) ? window.Value : string.Empty;
            string translationId = _properties[propertyName].TranslationId;

            return GeneralPropertyDefinitions.GetStringProperty(propertyName, value, displayName, translationId, true);
        }

        /// <summary>
        /// Immutable description of one table entry, holding the data and the delegate the builder
        /// methods need for one property key.
        /// </summary>
        private class ConditionProperty
        {
            /// <summary>
            /// Null means the entry is valid for every trigger type.
            /// </summary>
            private TriggerType[] _invalidForTriggerTypes { get; }

            public string DisplayName { get; }

            public string TranslationId { get; }

            public ConditionType ConditionType { get; }

            /// <summary>
            /// Called as FunctionName(key, conditions), and it must return the finished property
            /// for that key.
            /// </summary>
            public Func<string, IDictionary<ConditionType, ConditionModel>, VideoOS.ConfigurationAPI.Property> FunctionName { get; }

            public ConditionProperty(ConditionType conditionType, Func<string, IDictionary<ConditionType, ConditionModel>, VideoOS.ConfigurationAPI.Property> functionName, string displayName, string translationId, TriggerType[] invalidForTriggerTypes = null)
            {
                DisplayName = displayName;
                TranslationId = translationId;
                ConditionType = conditionType;
                FunctionName = functionName;
                _invalidForTriggerTypes = invalidForTriggerTypes;
            }

            /// <summary>
            /// Example: WithinWindow lists RecurringTime and TimeInterval, so it returns false for
            /// either of those triggers. An entry with a null list returns true for all trigger
            /// types.
            /// </summary>
            public bool IsTriggerTypeValid(TriggerType type)
            {
                return !(_invalidForTriggerTypes?.Contains(type) ?? false);
            }
        }
    }
}
