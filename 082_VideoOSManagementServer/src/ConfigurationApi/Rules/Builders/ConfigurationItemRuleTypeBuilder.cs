/*
 * Turns one start or stop part of a rule into the list of configuration properties shown for it,
 * in a fixed order: the rule type first, then event, timer or recurring-time details depending on
 * the trigger type and on whether the part is a start or a stop. Build records the start/stop flag
 * in an instance field that the private helpers read, so that flag picks every property name,
 * label and member list. Recurring-time details come from two static lookup tables keyed by
 * frequency type and by subday type. Each table entry holds the handler that adds that type's
 * extra properties and the key and label used in the enum member list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;
using SubdayType = VideoOS.Rules.Interfaces.ScheduleTypes.SubdayType;
using MonthlyRelativeDay = VideoOS.Rules.Interfaces.ScheduleTypes.MonthlyRelativeDay;
using MonthlyRelativeOffset = VideoOS.Rules.Interfaces.ScheduleTypes.MonthlyRelativeOffset;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    /// <summary>
    /// One instance can serve many parts, but each Build call overwrites _isStart, so helper output
    /// depends on the part passed to the most recent Build call.
    /// </summary>
    internal class ConfigurationItemRuleTypeBuilder : IConfigurationPropertiesBuilder<RulePartModel>
    {
        /// <summary>
        /// Used directly for the event group member list and for the item types allowed as event
        /// sources; event type members come from _eventTypeProvider instead.
        /// </summary>
        private readonly IEventTypeProxy _eventTypeProxy;
        private readonly EventTypeProvider _eventTypeProvider;
        /// <summary>
        /// True while building a start part, false for a stop part; set at the top of Build and
        /// read by GetRuleTypeProperties, CreateRuleTypeProperty and BuildEventProperties.
        /// </summary>
        private bool _isStart;

        public ConfigurationItemRuleTypeBuilder(IEventTypeProxy eventTypeProxy)
        {
            _eventTypeProxy = eventTypeProxy;
            // The provider is built over the same proxy, so both fields query one backend.
            _eventTypeProvider = new EventTypeProvider(eventTypeProxy);
        }

        /// <summary>
        /// Properties are appended in the order they should appear: rule type, then event
        /// group/type/sources, timer delay, or frequency followed by daily-frequency settings.
        /// </summary>
        public IEnumerable<ConfigurationAPI.Property> Build(IGeminiRequestContext requestContext, RulePartModel rulePart)
        {
            // Checked before any member access, so a null part fails here rather than partway
            // through building the list.
            rulePart.NullCheck();

            // Has to be set before GetRuleTypeProperties runs, because that call and every later
            // helper branch on it.
            _isStart = rulePart.IsStart;

            var properties = new List<ConfigurationAPI.Property>();

            GetRuleTypeProperties(rulePart, properties);

            if (rulePart.TriggerType == TriggerType.Event)
            {
                properties.AddRange(BuildEventProperties(requestContext, rulePart));
            }

            // A timer trigger only gets its delay property on a stop part; a start part with this
            // trigger type gets only the rule type property.
            if (!_isStart && rulePart.TriggerType == TriggerType.Timer)
            {
                GetTimerProperty(rulePart, properties);
            }

            // Recurring-time schedules are only built for start parts; the stop rule type members
            // do not list RecurringTime.
            if (_isStart && rulePart.TriggerType == TriggerType.RecurringTime)
            {
                // With no RecurringTime this falls back to None, which has no entry in
                // _frequencyTypeEnumValues, so the direct RecurringTime access on the handler line
                // is reached only when RecurringTime exists.
                var frequencyType = (FrequencyType?)rulePart.RecurringTime?.Frequency.FrequencyType ?? FrequencyType.None;
                // The frequency enum is always added, even when no handler matches, so the client
                // can still offer the list of frequencies with an empty value.
                GetFrequencyTypeProperties(rulePart, properties);
                if (_frequencyTypeEnumValues.ContainsKey(frequencyType))
                {
                    // For example Weekly runs GetWeeklyProperties, which adds the interval and the
                    // weekday list right after the frequency property.
                    _frequencyTypeEnumValues[rulePart.RecurringTime.Frequency.FrequencyType].ActionName(rulePart, properties);
                }
                // With no RecurringTime this falls back to the enum's default value, which is also
                // treated as 'not set' when the displayed value is formatted.
                var subDayType = rulePart.RecurringTime?.SubDay.SubDayType ?? default(SubdayType);
                
                // Daily-frequency properties follow all of the frequency-specific ones, keeping
                // the two groups apart in the list.
                GetSubDayTypeProperties(rulePart, properties);
                if (_subDayTypeEnumValues.ContainsKey(subDayType))
                {
                    _subDayTypeEnumValues[rulePart.RecurringTime.SubDay.SubDayType].ActionName(rulePart, properties);
                }
            }

            return properties.ToArray();
        }

        private static void GetTimerProperty(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            // Delay is written with the invariant culture so the digits never carry
            // culture-specific grouping or signs.
            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                "TimerTime",
                ConfigurationApiResources.PropertyRuleTimerTime,
                rulePart.Delay.ToString(CultureInfo.InvariantCulture),
                "PropertyRuleTimerTime",
                true));
        }

        private void GetRuleTypeProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            // The property name, label and translation id all switch on _isStart, e.g. a stop part
            // yields StopRuleType with the stop label.
            result.Add(CreateRuleTypeProperty(_isStart ? "StartRuleType" : "StopRuleType",
                rulePart.TriggerType,
                _isStart ? ConfigurationApiResources.PropertyRuleStartRuleType : ConfigurationApiResources.PropertyRuleStopRuleType,
                _isStart ? "PropertyRuleStartRuleType" : "PropertyRuleStopRuleType"));
        }

        /// <summary>
        /// Shared wrapper that adds a required enum property with an empty extra argument, used for
        /// both the frequency and the daily-frequency selectors.
        /// </summary>
        public static void GetRecurringTimeProperties(List<ConfigurationAPI.Property> result, string propertyName,
            string value, string displayName, string translationId, IDictionary<string, string> members)
        {
            result.Add(GeneralPropertyDefinitions.GetEnumProperty(
                propertyName,
                value,
                displayName,
                translationId,
                string.Empty,
                members,
                true));
        }

        public static void GetFrequencyTypeProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            // None stands in for a missing RecurringTime and is later shown as an empty value.
            FrequencyType frequencyType = rulePart.RecurringTime?.Frequency.FrequencyType ?? FrequencyType.None;

            // The current value is the enum name, e.g. FrequencyType.Weekly gives "Weekly", which
            // matches the member key "Weekly" built from the table's TranslationId.
            GetRecurringTimeProperties(result,
                "Schedule.Frequency",
                frequencyType != FrequencyType.None ? frequencyType.ToString() : "",
                ConfigurationApiResources.PropertyRuleFrequency,
                "PropertyRuleFrequency",
                _frequencyTypeEnumValues.ToDictionary(x => x.Value.TranslationId, x => x.Value.DisplayName));
        }

        public static void GetSubDayTypeProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            // The default enum value means 'not set' here and is rendered as an empty string.
            var subdayType = rulePart.RecurringTime?.SubDay.SubDayType ?? default(SubdayType);

            GetRecurringTimeProperties(result,
                "Schedule.DailyFrequency",
                subdayType != default(SubdayType) ? subdayType.ToString() : "",
                ConfigurationApiResources.PropertyRuleDailyFrequency,
                "PropertyRuleDailyFrequency",
                _subDayTypeEnumValues.ToDictionary(x => x.Value.TranslationId, x => x.Value.DisplayName));

        }

        public static void GetDailyProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            // Frequency.Frequency holds the repeat interval count, written with the invariant
            // culture; this and the other frequency handlers assume RecurringTime is present,
            // which Build guarantees.
            var value = rulePart.RecurringTime.Frequency.Frequency.ToString(CultureInfo.InvariantCulture);
            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                Constants.Properties.Frequency.Daily.Every,
                ConfigurationApiResources.PropertyRuleFrequencyDailyEvery,
                value,
                "PropertyRuleFrequencyDailyEvery",
                true));
        }

        public static void GetWeeklyProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            var value = rulePart.RecurringTime.Frequency.Frequency.ToString(CultureInfo.InvariantCulture);
            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                Constants.Properties.Frequency.Weekly.Every,
                ConfigurationApiResources.PropertyRuleFrequencyWeeklyEvery,
                value,
                "PropertyRuleFrequencyWeeklyEvery",
                true));

            // Weekdays come from the DayOfWeekIsOneOf parameter; a missing key gives an empty
            // selection rather than an error.
            var parameters = rulePart.RecurringTime.Frequency.Parameters;
            var values = parameters.ContainsKey("DayOfWeekIsOneOf") ? parameters["DayOfWeekIsOneOf"].Values : null;
            // Values are joined with ';', e.g. two values a and b become "a;b", the format the
            // days-of-week property expects.
            var dayOfWeekValues = values != null
                ? string.Join(";", values)
                : string.Empty;
            result.Add(ConfigurationItemConditionsHelper.GetDaysOfWeekConditionProperty(
                Constants.Properties.Frequency.Weekly.Days,
                ConfigurationApiResources.PropertyRuleFrequencyWeeklyDays,
                "PropertyRuleFrequencyWeeklyDays",
                dayOfWeekValues));
        }

        public static void GetMonthlyAbsoluteProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            var parameters = rulePart.RecurringTime.Frequency.Parameters;
            // A missing AbsoluteDay parameter shows as "0" in the day field.
            var value = parameters.ContainsKey("AbsoluteDay") ? parameters["AbsoluteDay"].Value : "0";
            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                Constants.Properties.Frequency.Monthly.Day,
                ConfigurationApiResources.PropertyRuleFrequencyMonthlyDay,
                value,
                "PropertyRuleFrequencyMonthlyDay",
                true));

            // The day property is added before the interval, so the client shows day then
            // interval.
            var value1 = rulePart.RecurringTime.Frequency.Frequency.ToString(CultureInfo.InvariantCulture);
            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                Constants.Properties.Frequency.Monthly.Every,
                ConfigurationApiResources.PropertyRuleFrequencyMonthlyEvery,
                value1,
                "PropertyRuleFrequencyMonthlyEvery",
                true));
        }

        public static void GetMonthlyRelativeProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            var parameters = rulePart.RecurringTime.Frequency.Parameters;
            var offsetString = parameters.ContainsKey("Offset") ? parameters["Offset"].Value : "";
            // Enum.Parse with ignoreCase maps text to a member and ToString gives its declared
            // name, e.g. "last" comes back in the member's own casing; empty stays empty, and
            // unrecognized text throws ArgumentException, failing the whole Build.
            var offset = string.IsNullOrEmpty(offsetString) ? offsetString : Enum.Parse(typeof(MonthlyRelativeOffset), offsetString, true).ToString();

            var dayString = parameters.ContainsKey("RelativeDay") ? parameters["RelativeDay"].Value : "";
            // Parsed the same way as the offset, so the value lines up with a key of
            // _relativeDayTypeEnumValues.
            var day = string.IsNullOrEmpty(dayString) ? dayString : Enum.Parse(typeof(MonthlyRelativeDay), dayString, true).ToString();

            result.Add(GeneralPropertyDefinitions.GetEnumProperty(
                Constants.Properties.Frequency.MonthlyRelative.Offset,
                offset,
                ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeOffset,
                "PropertyRuleFrequencyMonthlyRelativeOffset",
                string.Empty,
                _offsetTypeEnumValues,
                true));


            result.Add(GeneralPropertyDefinitions.GetEnumProperty(
                Constants.Properties.Frequency.MonthlyRelative.Day,
                day,
                ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeDay,
                "PropertyRuleFrequencyMonthlyRelativeDay",
                string.Empty,
                _relativeDayTypeEnumValues,
                true));

            // The relative interval count is added last, after offset and day.
            var value = rulePart.RecurringTime.Frequency.Frequency.ToString(CultureInfo.InvariantCulture);
            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                Constants.Properties.Frequency.MonthlyRelative.Every,
                ConfigurationApiResources.PropertyRuleFrequencyMonthlyRelativeEvery,
                value,
                "PropertyRuleFrequencyMonthlyRelativeEvery",
                true));
        }

        public static void GetDailyOnceProperty(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            // StartTimeOfDay is in seconds from midnight, e.g. 30600 becomes 08:30:00.
            var startTime = TimeSpan.FromSeconds(rulePart.RecurringTime.SubDay.StartTimeOfDay);

            // The hh specifier writes only the hours part of the TimeSpan, so whole days are
            // dropped: 90000 seconds shows as 01:00:00.
            result.Add(GeneralPropertyDefinitions.GetTimeProperty(
                Constants.Properties.DailyFrequency.Once.StartTime,
                ConfigurationApiResources.PropertyRuleDailyFrequencyStartTime,
                startTime.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                "PropertyRuleDailyFrequencyStartTime",
                true));
        }

        public static void GetDailyRecurringProperties(RulePartModel rulePart, List<ConfigurationAPI.Property> result)
        {
            var startTime = TimeSpan.FromSeconds(rulePart.RecurringTime.SubDay.StartTimeOfDay);
            var endTime = TimeSpan.FromSeconds(rulePart.RecurringTime.SubDay.EndTimeOfDay);
            // SubDay.Frequency is in seconds and is shown as hours, e.g. 7200 gives "2";
            // TotalHours is a double, so 5400 gives "1.5".
            var everyHours = TimeSpan.FromSeconds(rulePart.RecurringTime.SubDay.Frequency).TotalHours;

            result.Add(GeneralPropertyDefinitions.GetIntProperty(
                Constants.Properties.DailyFrequency.Recurring.Every,
                ConfigurationApiResources.PropertyRuleDailyFrequencyRecurringEvery,
                everyHours.ToString(CultureInfo.InvariantCulture),
                "PropertyRuleDailyFrequencyRecurringEvery",
                true));

            // Start and end share the same hh:mm:ss formatting as the once-daily start time.
            result.Add(GeneralPropertyDefinitions.GetTimeProperty(
                Constants.Properties.DailyFrequency.Recurring.StartTime,
                ConfigurationApiResources.PropertyRuleDailyFrequencyStartTime,
                startTime.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                "PropertyRuleDailyFrequencyStartTime",
                true));

            result.Add(GeneralPropertyDefinitions.GetTimeProperty(
                Constants.Properties.DailyFrequency.Recurring.EndTime,
                ConfigurationApiResources.PropertyRuleDailyFrequencyEndTime,
                endTime.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                "PropertyRuleDailyFrequencyEndTime",
                true));
        }

        /// <summary>
        /// The member list switches on _isStart, so a start part offers TimeInterval, Event and
        /// RecurringTime while a stop part offers TimeInterval, Event, Timer and None.
        /// </summary>
        private ConfigurationAPI.Property CreateRuleTypeProperty(string propertyName, TriggerType ruleType, string displayName, string translationId)
        {
            return GeneralPropertyDefinitions.GetEnumProperty(
                propertyName,
                ruleType.ToString(),
                displayName,
                translationId,
                string.Empty,
                _isStart ? _startRuleTypeEnumValues : _stopRuleTypeEnumValues,
                true);
        }

        /// <summary>
        /// Adds group, type and sources in that order; each later list is narrowed by the earlier
        /// choice held in the part's EventModel.
        /// </summary>
        private IEnumerable<ConfigurationAPI.Property> BuildEventProperties(IGeminiRequestContext requestContext, RulePartModel rulePart)
        {
            // The group members are fetched for the caller's request context each time this runs.
            var eventGroups = _eventTypeProxy.GetEventGroups(requestContext);

            var properties = new List<ConfigurationAPI.Property>
            {
                GeneralPropertyDefinitions.GetEnumProperty(
                    _isStart ? "StartEventGroup" : "StopEventGroup",
                    GetEventGroupName(rulePart.EventModel),
                    _isStart ? ConfigurationApiResources.PropertyRuleStartEventGroup : ConfigurationApiResources.PropertyRuleStopEventGroup,
                    _isStart ? "PropertyRuleStartEventGroup" : "PropertyRuleStopEventGroup",
                    string.Empty,
                    eventGroups,
                    true)
            };

            // With no EventModel the value is empty and the event types are requested for group
            // None and an empty plugin group id.
            properties.Add(GeneralPropertyDefinitions.GetEnumProperty(
                _isStart ? "StartEventType" : "StopEventType",
                rulePart.EventModel?.EventType.ToString() ?? "",
                _isStart ? ConfigurationApiResources.PropertyRuleStartEventType : ConfigurationApiResources.PropertyRuleStopEventType,
                _isStart ? "PropertyRuleStartEventType" : "PropertyRuleStopEventType",
                string.Empty,
                _eventTypeProvider.GetEventTypes(
                    requestContext,
                    rulePart.EventModel?.EventGroupType ?? EventGroupType.None,
                    rulePart.EventModel?.PluginEventGroupId ?? Guid.Empty)));

            // The item types offered for sources depend on the selected event type, or on an empty
            // id when no event model exists.
            properties.Add(GeneralPropertyDefinitions.GetPathListProperty(
                _isStart ? "StartEventSources" : "StopEventSources",
                GetRuleSourcePaths(rulePart.EventModel?.EventSources),
                _isStart ? ConfigurationApiResources.PropertyRuleStartEventSources : ConfigurationApiResources.PropertyRuleStopEventSources,
                _isStart ? "PropertyRuleStartEventSources" : "PropertyRuleStopEventSources",
                _eventTypeProxy.GetEventSourceItemTypes(requestContext, rulePart.EventModel?.EventType ?? Guid.Empty)));

            return properties;
        }

        /// <summary>
        /// Turns event sources into one ';'-separated list of configuration item paths, e.g. a
        /// System source and one camera become "&lt;system path&gt;;&lt;item path&gt;".
        /// </summary>
        private static string GetRuleSourcePaths(IEnumerable<EventSource> eventSources)
        {
            // A null sequence gives an empty list instead of throwing.
            if (eventSources == null)
            {
                return string.Empty;
            }

            // Sources whose item type is "System" get the system path, which carries no id; all
            // others use their item type plus id.
            return string.Join(";", eventSources.Select(s =>
                (s.ItemType == "System"
                    ? ConfigurationItemPath.CreateSystemPath()
                    : ConfigurationItemPath.CreateItemPath(s.ItemType, s.Id.ToString())).Text));
        }

        /// <summary>
        /// Produces the value that selects the event group: empty for no model, the plugin group id
        /// for plugin and analytics events, otherwise the group type name.
        /// </summary>
        private static string GetEventGroupName(EventModel eventModel)
        {
            if (eventModel == null)
            {
                return string.Empty;
            }

            // Plugin and analytics events are told apart by their group id, since the group type
            // alone does not identify which plugin group is meant.
            if (eventModel.EventGroupType == EventGroupType.PluginEvent || eventModel.EventGroupType == EventGroupType.AnalyticsEvent)
            {
                return eventModel.PluginEventGroupId.ToString();
            }

            return eventModel.EventGroupType.ToString();
        }

        /// <summary>
        /// Start-part rule type members, keyed by the TriggerType names written by
        /// CreateRuleTypeProperty.
        /// </summary>
        private static readonly IDictionary<string, string> _startRuleTypeEnumValues = new Dictionary<string, string>
        {
            { "TimeInterval", ConfigurationApiResources.RuleTypeInterval },
            { "Event"       , ConfigurationApiResources.RuleTypeEvent },
            {"RecurringTime", ConfigurationApiResources.RuleTypeRecurringTime}
        };

        /// <summary>
        /// Stop-part members add Timer and None; the None entry has a plain label instead of a
        /// resource string.
        /// </summary>
        private readonly IDictionary<string, string> _stopRuleTypeEnumValues = new Dictionary<string, string>
        {
            { "TimeInterval", ConfigurationApiResources.RuleTypeInterval },
            { "Event"       , ConfigurationApiResources.RuleTypeEvent },
            { "Timer"       , ConfigurationApiResources.RuleTypeTimer },
            { "None"        , "None" },
        };
        
        /// <summary>
        /// Drives the frequency step in Build: the key selects the handler, and each entry also
        /// supplies the member key and label for the frequency selector.
        /// </summary>
        private static readonly IDictionary<FrequencyType, RecurringTimeProperty> _frequencyTypeEnumValues =
            new Dictionary<FrequencyType, RecurringTimeProperty>
            {
                {
                    FrequencyType.Daily,
                    new RecurringTimeProperty(GetDailyProperties,
                        ConfigurationApiResources.FrequencyTypeEnumDaily,
                        "Daily")
                },
                {
                    FrequencyType.Weekly,
                    new RecurringTimeProperty(GetWeeklyProperties,
                        ConfigurationApiResources.FrequencyTypeEnumWeekly,
                        "Weekly")
                },
                {
                    FrequencyType.Monthly,
                    new RecurringTimeProperty(GetMonthlyAbsoluteProperties,
                        ConfigurationApiResources.FrequencyTypeEnumMonthly,
                        "Monthly")
                },
                {
                    FrequencyType.MonthlyRelative,
                    new RecurringTimeProperty(GetMonthlyRelativeProperties,
                        ConfigurationApiResources.FrequencyTypeEnumMonthlyRelative,
                        "MonthlyRelative")
                },
            };

        /// <summary>
        /// Offset members for monthly-relative schedules; keys match the names produced by the
        /// case-insensitive parse in GetMonthlyRelativeProperties.
        /// </summary>
        internal static readonly IDictionary<string, string> _offsetTypeEnumValues = new Dictionary<string, string>
        {
            { "First"   , ConfigurationApiResources.OffsetTypeEnumFirst },
            { "Second"  , ConfigurationApiResources.OffsetTypeEnumSecond },
            { "Third"   , ConfigurationApiResources.OffsetTypeEnumThird },
            { "Fourth"  , ConfigurationApiResources.OffsetTypeEnumFourth },
            { "Last"    , ConfigurationApiResources.OffsetTypeEnumLast },
        };
        
        /// <summary>
        /// Day members for monthly-relative schedules: the seven weekdays plus Day, WeekDay and
        /// WeekendDay, keyed by the names the parse yields.
        /// </summary>
        internal static readonly IDictionary<string, string> _relativeDayTypeEnumValues = new Dictionary<string, string>
        {
            { "Sunday"      , ConfigurationApiResources.PropertyDayTypeEnumSunday },
            { "Monday"      , ConfigurationApiResources.PropertyDayTypeEnumMonday },
            { "Tuesday"     , ConfigurationApiResources.PropertyDayTypeEnumTuesday },
            { "Wednesday"   , ConfigurationApiResources.PropertyDayTypeEnumWednesday },
            { "Thursday"    , ConfigurationApiResources.PropertyDayTypeEnumThursday },
            { "Friday"      , ConfigurationApiResources.PropertyDayTypeEnumFriday },
            { "Saturday"    , ConfigurationApiResources.PropertyDayTypeEnumSaturday },
            { "Day"         , ConfigurationApiResources.RelativeDayTypeEnumDay },
            { "WeekDay"     , ConfigurationApiResources.RelativeDayTypeEnumWeekday },
            { "WeekendDay"  , ConfigurationApiResources.RelativeDayTypeEnumWeekendDay },
        };

        /// <summary>
        /// Drives the daily-frequency step in Build, in the same way as the frequency table.
        /// </summary>
        private static readonly IDictionary<SubdayType, RecurringTimeProperty> _subDayTypeEnumValues = new Dictionary<SubdayType, RecurringTimeProperty>
        {
            {
                SubdayType.Once,
                new RecurringTimeProperty(GetDailyOnceProperty,
                    ConfigurationApiResources.SubDayTypeEnumOnce,
                    "Once")
            },
            {
                SubdayType.Recurring,
                new RecurringTimeProperty(GetDailyRecurringProperties,
                    ConfigurationApiResources.SubDayTypeEnumRecurring,
                    "Recurring")
            }
        };

        /// <summary>
        /// Pairs a handler that appends a schedule type's properties with the label and member key
        /// used for that type in its selector.
        /// </summary>
        private class RecurringTimeProperty
        {
            public string DisplayName { get; }
            /// <summary>
            /// Used as the enum member key, so it has to equal the enum's ToString text for the
            /// current value to match a member.
            /// </summary>
            public string TranslationId { get; }
            /// <summary>
            /// Called with the part and the shared result list; each handler appends its properties
            /// to the end of that list.
            /// </summary>
            public Action<RulePartModel, List<ConfigurationAPI.Property>> ActionName { get; }

            public RecurringTimeProperty(Action<RulePartModel, List<ConfigurationAPI.Property>> actionName, string displayName, string translationId)
            {
                DisplayName = displayName;
                ActionName = actionName;
                TranslationId = translationId;
            }
        }
    }
}
