/*
 * Drives the schedule part of a rule wizard: it decides which recurrence properties a
 * configuration item must carry, rebuilds the ones already answered and offers the ones still to
 * come. Two read-only tables map each frequency type and each daily-frequency type to an ordered
 * list of property descriptors, and each descriptor carries the builder that turns it into a
 * Property. The order is the frequency selector, then that frequency's properties, then the
 * daily-frequency selector and its properties. GetCurrentProperties and GetNextProperties both
 * walk this same order, handing over the key of the last answered property, and IsComplete checks
 * that every property in both chosen lists has a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.Properties;
using SubdayType = VideoOS.Rules.Interfaces.ScheduleTypes.SubdayType;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class RecurringTimeSubstep : IWizardStep
    {
        /// <summary>
        /// Maps each DayOfWeek name, for example "Monday", to the display name held in the helper's
        /// table; these are the selectable entries of the weekly Days list.
        /// </summary>
        private static readonly Dictionary<string, string> _daysOfWeekEnumValues = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToDictionary(t => t.ToString(), t => ConfigurationItemConditionsHelper._daysOfWeekNamesByValue[t]);
        /// <summary>
        /// Shared member maps that supply the choices for the monthly-relative Day and Offset enum
        /// properties.
        /// </summary>
        private static readonly IDictionary<string, string> _dayEnumValues = ConfigurationItemRuleTypeBuilder._relativeDayTypeEnumValues;
        private static readonly IDictionary<string, string> _offsetEnumValues = ConfigurationItemRuleTypeBuilder._offsetTypeEnumValues;

        /// <summary>
        /// Each list in these two tables is ordered, and the order is the order in which properties
        /// are offered; GetNextProperties finds what follows the last answered key by its position
        /// in the list.
        /// </summary>
        private readonly IDictionary<FrequencyType, List<RecurringTimeProperty>> _frequencyProperties;
        private readonly IDictionary<SubdayType, List<RecurringTimeProperty>> _subDayProperties;
        private readonly List<RecurringTimeProperty> _dailyProperties = new List<RecurringTimeProperty> { new RecurringTimeProperty(Constants.Properties.Frequency.Daily.Every, ConfigurationApiResources.PropertyRuleFrequencyDailyEvery, nameof(ConfigurationApiResources.PropertyRuleFrequencyDailyEvery), CreateIntProperty) };
        /// <summary>
        /// Days uses the list builder with an empty default, so no weekday is preselected when it
        /// is first offered.
        /// </summary>
        private readonly List<RecurringTimeProperty> _weeklyProperties = new List<RecurringTimeProperty> { new RecurringTimeProperty(Constants.Properties.Frequency.Weekly.Every, ConfigurationApiResources.PropertyRuleFrequencyWeeklyEvery, nameof(ConfigurationApiResources.PropertyRuleFrequencyWeeklyEvery), CreateIntProperty), new RecurringTimeProperty(Constants.Properties.Frequency.Weekly.Days, ConfigurationApiResources.PropertyRuleFrequencyWeeklyDays, nameof(ConfigurationApiResources.PropertyRuleFrequencyWeeklyDays), CreateListProperty, "", _daysOfWeekEnumValues) };
        private readonly List<RecurringTimeProperty> _monthlyProperties = new List<RecurringTimeProperty> { new RecurringTimeProperty(Constants.Properties.Frequency.Monthly.Every, ConfigurationApiResources.PropertyRuleFrequencyMonthlyEvery, nameof(ConfigurationApiResources.PropertyRuleFrequencyMonthlyEvery), CreateIntProperty), new RecurringTimeProperty(Constants.Properties.Frequency.Monthly.Day, ConfigurationApiResources.PropertyRuleFrequencyMonthlyDay, nameof(ConfigurationApiResources.PropertyRuleFrequencyMonthlyDay), CreateIntProperty) };
        private readonly List<RecurringTimeProperty> _monthlyRelativeProperties = new List<RecurringTimeProperty> { new RecurringTimeProperty(Constants.Properties.Frequency.MonthlyRelative.Every, ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeEvery, nameof(ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeEvery), CreateIntProperty), new RecurringTimeProperty(Constants.Properties.Frequency.MonthlyRelative.Day, ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeDay, nameof(ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeDay), CreateEnumProperty, "", _dayEnumValues), new RecurringTimeProperty(Constants.Properties.Frequency.MonthlyRelative.Offset, ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeOffset, nameof(ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeOffset), CreateEnumProperty, "", _offsetEnumValues) };

        /// <summary>
        /// A single run per day needs only a start time, which defaults to midnight.
        /// </summary>
        private readonly List<RecurringTimeProperty> _onceProperties = new List<RecurringTimeProperty> { new RecurringTimeProperty(Constants.Properties.DailyFrequency.Once.StartTime, ConfigurationApiResources.PropertyRuleDailyFrequencyStartTime, nameof(ConfigurationApiResources.PropertyRuleDailyFrequencyStartTime), CreateTimeProperty, "00:00") };
        /// <summary>
        /// A recurring run needs an interval plus a start and end time; the defaults "00:00" and
        /// "23:59" cover the whole day until the user narrows them.
        /// </summary>
        private readonly List<RecurringTimeProperty> _recurringProperties = new List<RecurringTimeProperty> { new RecurringTimeProperty(Constants.Properties.DailyFrequency.Recurring.Every, ConfigurationApiResources.PropertyRuleDailyFrequencyRecurringEvery, nameof(ConfigurationApiResources.PropertyRuleDailyFrequencyRecurringEvery), CreateIntProperty), new RecurringTimeProperty(Constants.Properties.DailyFrequency.Recurring.StartTime, ConfigurationApiResources.PropertyRuleDailyFrequencyStartTime, nameof(ConfigurationApiResources.PropertyRuleDailyFrequencyStartTime), CreateTimeProperty, "00:00"), new RecurringTimeProperty(Constants.Properties.DailyFrequency.Recurring.EndTime, ConfigurationApiResources.PropertyRuleDailyFrequencyEndTime, nameof(ConfigurationApiResources.PropertyRuleDailyFrequencyEndTime), CreateTimeProperty, "23:59") };

        /// <summary>
        /// Member maps for the two selector properties, filled in the constructor from the enum
        /// values and resource strings.
        /// </summary>
        private readonly IDictionary<string, string> _frequencyTypes;
        private readonly IDictionary<string, string> _dailyFrequencyTypes;

        public RecurringTimeSubstep()
        {
            _frequencyProperties = new Dictionary<FrequencyType, List<RecurringTimeProperty>>
            {
                { FrequencyType.Daily, _dailyProperties },
                { FrequencyType.Weekly, _weeklyProperties },
                { FrequencyType.Monthly, _monthlyProperties },
                { FrequencyType.MonthlyRelative, _monthlyRelativeProperties }
            };
            _subDayProperties = new Dictionary<SubdayType, List<RecurringTimeProperty>>
            {
                { SubdayType.Once, _onceProperties },
                { SubdayType.Recurring, _recurringProperties }
            };
            // None and Undefined are left out so they can't be offered as choices; each label is
            // looked up by prefix plus name, so Weekly reads the resource
            // "FrequencyTypeEnumWeekly" and Once reads "SubDayTypeEnumOnce".
            _frequencyTypes = Enum.GetValues(typeof(FrequencyType)).Cast<FrequencyType>().Where(v => v != FrequencyType.None).ToDictionary(t => t.ToString(), t => ConfigurationApiResources.ResourceManager.GetString("FrequencyTypeEnum" + t));
            _dailyFrequencyTypes = Enum.GetValues(typeof(SubdayType)).Cast<SubdayType>().Where(v => v != SubdayType.Undefined).ToDictionary(t => t.ToString(), t => ConfigurationApiResources.ResourceManager.GetString("SubDayTypeEnum" + t));
        }

        /// <summary>
        /// Complete only when both selectors have a value that reads as their enum type and each
        /// property in the two chosen lists has a value; the first missing one makes the result
        /// false.
        /// </summary>
        public bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.TryGetPropertyValue("Schedule.Frequency", out FrequencyType frequency) ||
                !item.TryGetPropertyValue("Schedule.DailyFrequency", out SubdayType subday))
                return false;

            foreach (var recurringTimeProperty in _frequencyProperties[frequency])
            {
                if (!item.TryGetPropertyValue(recurringTimeProperty.Name, out string _))
                    return false;
            }

            foreach (var timeProperty in _subDayProperties[subday])
            {
                if (!item.TryGetPropertyValue(timeProperty.Name, out string _))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the answered properties in wizard order, each carrying its stored value, and
        /// reports in lastPropertyKey the key of the last one added, or null when neither selector
        /// is set, so the caller can resume from there with GetNextProperties.
        /// </summary>
        public List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            var properties = new List<Property>();
            lastPropertyKey = null;

            if (item.TryGetPropertyValue("Schedule.Frequency", out FrequencyType frequency) && frequency != FrequencyType.None)
            {
                properties.Add(CreateEnumProperty("Schedule.Frequency", frequency.ToString(), ConfigurationApiResources.PropertyRuleFrequency, nameof(ConfigurationApiResources.PropertyRuleFrequency), _frequencyTypes));
                lastPropertyKey = "Schedule.Frequency";

                foreach (var recurringTimeProperty in _frequencyProperties[frequency])
                {
                    // Returning here instead of skipping also leaves out the whole daily-frequency
                    // section, so lastPropertyKey stays on the last filled frequency property and
                    // the missing one is the next to be offered.
                    if(!item.TryGetPropertyValue(recurringTimeProperty.Name, out string timeRecurrency)) // check if there is an out of range value that fails tryParse or if value is empty
                        return properties;

                    // The descriptor's own builder chooses the kind of property; Members is passed
                    // along but only the enum and list builders use it.
                    properties.Add(recurringTimeProperty.Function.Invoke(recurringTimeProperty.Name, timeRecurrency, recurringTimeProperty.DisplayName, recurringTimeProperty.TranslationId, recurringTimeProperty.Members));
                    lastPropertyKey = recurringTimeProperty.Name;
                }
            }

            // Reached only when the frequency is unset or every one of its properties had a value.
            if (item.TryGetPropertyValue("Schedule.DailyFrequency", out SubdayType subday) && subday != SubdayType.Undefined)
            {
                properties.Add(CreateEnumProperty("Schedule.DailyFrequency", subday.ToString(), ConfigurationApiResources.PropertyRuleDailyFrequency, nameof(ConfigurationApiResources.PropertyRuleDailyFrequency), _dailyFrequencyTypes));
                lastPropertyKey = "Schedule.DailyFrequency";

                foreach (var recurringTimeProperty in _subDayProperties[subday])
                {
                    if (!item.TryGetPropertyValue(recurringTimeProperty.Name, out string timeRecurrency)) // check if there is an out of range value that fails tryParse or if value is empty
                        return properties;

                    properties.Add(recurringTimeProperty.Function.Invoke(recurringTimeProperty.Name, timeRecurrency, recurringTimeProperty.DisplayName, recurringTimeProperty.TranslationId, recurringTimeProperty.Members));
                    lastPropertyKey = recurringTimeProperty.Name;
                }
            }

            return properties;
        }

        /// <summary>
        /// Returns what should be offered after lastPropertyKey, using default values rather than
        /// stored ones. For Weekly: after "Schedule.Frequency" it returns Every and Days plus an
        /// empty daily-frequency selector; after Every, only Days and the selector; after Days,
        /// only the selector.
        /// </summary>
        public List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            var properties = new List<Property>();
            // When lastPropertyKey is "StartRuleType", only the frequency selector is offered,
            // with no value chosen yet.
            if (lastPropertyKey == "StartRuleType")
            {
                properties.Add(CreateEnumProperty("Schedule.Frequency", string.Empty, ConfigurationApiResources.PropertyRuleFrequency, nameof(ConfigurationApiResources.PropertyRuleFrequency), _frequencyTypes));
                return properties;
            }

            // The frequency branch is tried first and applies when lastPropertyKey is the
            // frequency selector or one of its properties; it adds the daily-frequency selector
            // after whatever remains of the frequency group, so that selector appears as soon as
            // the group is finished.
            if (item.TryGetPropertyValue("Schedule.Frequency", out FrequencyType frequency) && frequency != FrequencyType.None && IsLastPropertyKeyWithinType(lastPropertyKey, "Schedule.Frequency", _frequencyProperties[frequency]))
            {
                properties.AddRange(GetNextProperties(_frequencyProperties[frequency], lastPropertyKey));
                properties.Add(CreateEnumProperty("Schedule.DailyFrequency", string.Empty, ConfigurationApiResources.PropertyRuleDailyFrequency, nameof(ConfigurationApiResources.PropertyRuleDailyFrequency), _dailyFrequencyTypes));
            }
            else if (item.TryGetPropertyValue("Schedule.DailyFrequency", out SubdayType subday) && subday != SubdayType.Undefined && IsLastPropertyKeyWithinType(lastPropertyKey, "Schedule.DailyFrequency", _subDayProperties[subday]))
            {
                // Inside the daily-frequency group only the remaining properties are returned;
                // after its last property the list is empty and nothing further is offered.
                properties.AddRange(GetNextProperties(_subDayProperties[subday], lastPropertyKey));
            }

            // The list is also empty when lastPropertyKey belongs to neither group or the matching
            // selector is unset.
            return properties;
        }

        /// <summary>
        /// True when lastPropertyKey is the group's selector key or the name of any property in the
        /// group.
        /// </summary>
        private static bool IsLastPropertyKeyWithinType(string lastPropertyKey, string typeProperty, List<RecurringTimeProperty> typeProperties)
        {
            return lastPropertyKey == typeProperty || typeProperties.Any(f => f.Name == lastPropertyKey);
        }

        private static List<Property> GetNextProperties(List<RecurringTimeProperty> typeProperties, string lastPropertyKey)
        {
            var properties = new List<Property>();
            // FindIndex gives -1 for the selector key, so the start becomes 0 and the whole list
            // is returned; for the property at index 1 of three the range starts at 2 and holds
            // one item, and for the last property GetRange(Count, 0) yields nothing.
            var nextProperties = typeProperties.FindIndex(f => f.Name == lastPropertyKey) + 1;

            foreach (var recurringTimeProperty in typeProperties.GetRange(nextProperties, typeProperties.Count - nextProperties))
            {
                properties.Add(recurringTimeProperty.Function.Invoke(recurringTimeProperty.Name, recurringTimeProperty.DefaultValue, recurringTimeProperty.DisplayName, recurringTimeProperty.TranslationId, recurringTimeProperty.Members));
            }

            return properties;
        }

        /// <summary>
        /// The four Create methods share one signature so any of them can be stored as a
        /// descriptor's Function; the enum builder passes an empty string as the library's extra
        /// argument and hands members over as the choices.
        /// </summary>
        private static Property CreateEnumProperty(string propertyName, string value, string displayName, string translationId, IDictionary<string, string> members)
        {
            return GeneralPropertyDefinitions.GetEnumProperty(propertyName, value, displayName, translationId, string.Empty, members: members);
        }

        private static Property CreateIntProperty(string propertyName, string value, string displayName, string translationId, IDictionary<string, string> members)
        {
            // Members is ignored here, and the library call takes displayName before value, unlike
            // this wrapper's parameter order.
            return GeneralPropertyDefinitions.GetIntProperty(propertyName, displayName, value, translationId, isSettable: true);
        }

        private static Property CreateTimeProperty(string propertyName, string value, string displayName, string translationId, IDictionary<string, string> members)
        {
            // Members is ignored; value is a time string such as the "00:00" default or the stored
            // answer.
            return GeneralPropertyDefinitions.GetTimeProperty(propertyName, displayName, value, translationId, isSettable: true);
        }

        private static Property CreateListProperty(string propertyName, string values, string displayName, string translationId, IDictionary<string, string> members)
        {
            // values is the stored or default list value, and members supplies the selectable
            // entries, for example the weekday map for the weekly Days property.
            return GeneralPropertyDefinitions.GetListProperty(values, propertyName, displayName, translationId, isSettable: true, valueTypeInfos: members);
        }

        /// <summary>
        /// Describes one wizard property: its key, label and translation id, the builder that makes
        /// it, the value offered before the user answers, and for enum and list properties the
        /// selectable members.
        /// </summary>
        private class RecurringTimeProperty
        {
            public string Name { get; }

            public string DisplayName { get; }

            public string TranslationId { get; }

            public Func<string, string, string, string, IDictionary<string, string>, Property> Function { get; }

            public string DefaultValue { get; }

            public IDictionary<string, string> Members { get; }

            /// <summary>
            /// defaultValue is an empty string unless given, and members stays null for the int and
            /// time properties that never read it.
            /// </summary>
            public RecurringTimeProperty(string name, string displayName, string translationId, Func<string, string, string, string, IDictionary<string, string>, Property> functionName, string defaultValue = "", IDictionary<string, string> members = default)
            {
                Name = name;
                DisplayName = displayName;
                TranslationId = translationId;
                Function = functionName;
                DefaultValue = defaultValue;
                Members = members;
            }
        }
    }
}
