/*
 * Shared string constants for the rules configuration code: property keys, error message formats,
 * item and folder type names, action prefixes and a rule type map. Composite keys join a group
 * name and a postfix with a dot. The Frequency and DailyFrequency nested classes build schedule
 * keys from a common type prefix. Those keys are static readonly fields, computed when each class
 * is initialized, so unlike the const keys they cannot be used as case labels or attribute
 * arguments.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{

    static class Constants
    {

        internal static class Properties
        {
            public const string Id = "Id";
            public const string Name = "Name";
            /// <summary>
            /// The key text "RemoveRulePath" differs from the constant's name; code must use the
            /// stored text.
            /// </summary>
            public const string RuleToRemovePath = "RemoveRulePath";
            public const string StartRuleType = "StartRuleType";
            public const string StopRuleType = "StopRuleType";
            public const string StartEventGroup = "StartEventGroup";
            public const string StartEventType = "StartEventType";
            public const string StartEventSources = "StartEventSources";
            public const string StopEventGroup = "StopEventGroup";
            public const string StopEventType = "StopEventType";
            public const string StopEventSources = "StopEventSources";
            public const string StartActions = "StartActions";
            public const string StopActions = "StopActions";
            /// <summary>
            /// The key text is "ItemSelectionCamera".
            /// </summary>
            public const string CameraSelection = "ItemSelectionCamera";
            public const string WithinTimeProfile = "WithinTimeProfile";
            public const string OutsideTimeProfile = "OutsideTimeProfile";
            public const string TimeBetween = "TimeOfDayBetween";
            public const string DaysOfWeek = "DaysOfWeek";
            /// <summary>
            /// These postfixes are joined to TimeBetween below to form the start and end keys.
            /// </summary>
            public const string StartTimePostfix = "StartTime";
            public const string EndTimePostfix = "EndTime";
            public const string Always = "Always";

            public const string TimeProfilePostfix = "TimeProfile";
            /// <summary>
            /// Default time of day in hh:mm:ss form, unlike the hh:mm defaults in DailyFrequency.
            /// </summary>
            public const string TimeBetweenDefaultTime = "08:00:00";
            public const string DaysOfWeekPostfix = "Days";

            /// <summary>
            /// The key text is "TimerTime".
            /// </summary>
            public const string DelayedStopTriggerTime = "TimerTime";
            public const string WithinWindow = "WithinWindow";
            public const string WithinWindowPostfix = "Window";
            public const string FailoverActive = "FailoverActive";
            public const string FailoverInactive = "FailoverInactive";

            /// <summary>
            /// Gives "DaysOfWeek.Days"; the others follow the same pattern, e.g.
            /// "WithinTimeProfile.TimeProfile".
            /// </summary>
            public const string DaysOfWeekParameterPropertyKey = DaysOfWeek + "." + DaysOfWeekPostfix;
            public const string WithinTimeProfileParameterPropertyKey = WithinTimeProfile + "." + TimeProfilePostfix;
            public const string OutsideTimeProfileParameterPropertyKey = OutsideTimeProfile + "." + TimeProfilePostfix;
            /// <summary>
            /// Gives "TimeOfDayBetween.StartTime", and the next line gives
            /// "TimeOfDayBetween.EndTime".
            /// </summary>
            public const string TimeBetweenStartParameterPropertyKey = TimeBetween + "." + StartTimePostfix;
            public const string TimeBetweenStopParameterPropertyKey = TimeBetween + "." + EndTimePostfix;
            /// <summary>
            /// Gives "WithinWindow.Window".
            /// </summary>
            public const string WithinWindowParameterPropertyKey = WithinWindow + "." + WithinWindowPostfix;

            public static class Frequency
            {
                /// <summary>
                /// Root of every frequency key; changing it changes all the nested keys below.
                /// </summary>
                public const string Type = "Schedule.Frequency";
                public const string EveryPostfix = "Every";

                internal static class Daily
                {
                    public static readonly string Prefix = $"{Type}.Daily";
                    /// <summary>
                    /// Gives "Schedule.Frequency.Daily.Every"; Weekly and Monthly build theirs the
                    /// same way.
                    /// </summary>
                    public static readonly string Every = $"{Prefix}.{EveryPostfix}";
                }

                internal static class Weekly
                {
                    public static readonly string Prefix = $"{Type}.Weekly";
                    public static readonly string Every = $"{Prefix}.{EveryPostfix}";
                    /// <summary>
                    /// Gives "Schedule.Frequency.Weekly.Days"; it does not use EveryPostfix.
                    /// </summary>
                    public static readonly string Days = $"{Prefix}.Days";
                }

                internal static class Monthly
                {
                    public static readonly string Prefix = $"{Type}.Monthly";
                    public static readonly string Every = $"{Prefix}.{EveryPostfix}";
                    public static readonly string Day = $"{Prefix}.Day";
                }

                internal static class MonthlyRelative
                {
                    public static readonly string Prefix = $"{Type}.MonthlyRelative";
                    public static readonly string Every = $"{Prefix}.{EveryPostfix}";
                    public static readonly string Day = $"{Prefix}.Day";
                    /// <summary>
                    /// Gives "Schedule.Frequency.MonthlyRelative.Offset".
                    /// </summary>
                    public static readonly string Offset = $"{Prefix}.Offset";
                }
            }

            #region Time Schedule types

            internal static class DailyFrequency
            {
                public const string Type = "Schedule.DailyFrequency";
                public const string StartTimePostfix = "StartTime";
                public const string EndTimePostFix = "EndTime";
                /// <summary>
                /// Defaults use hh:mm form, covering the whole day from "00:00" to "23:59".
                /// </summary>
                public const string DefaultStartTime = "00:00";
                public const string DefaultEndTime = "23:59";

                internal static class Once
                {
                    public static readonly string Prefix = $"{Type}.Once";
                    /// <summary>
                    /// Gives "Schedule.DailyFrequency.Once.StartTime".
                    /// </summary>
                    public static readonly string StartTime = $"{Prefix}.{StartTimePostfix}";
                }

                internal static class Recurring
                {
                    public static readonly string Prefix = $"{Type}.Recurring";
                    /// <summary>
                    /// These keys use literal "StartTime" and "EndTime" rather than the postfix
                    /// constants above, so editing those constants leaves the Recurring keys
                    /// unchanged.
                    /// </summary>
                    public static readonly string StartTime = $"{Prefix}.StartTime";
                    public static readonly string EndTime = $"{Prefix}.EndTime";
                    public static readonly string Every = $"{Prefix}.Every";
                }
            }

            #endregion
        }

        #region Error messages

        /// <summary>
        /// Takes the property name as {0} and the value as {1}. ConfigurationItemExtensions passes
        /// the same text inline to TypeHelper.FromString, so editing this constant does not change
        /// those conversion messages.
        /// </summary>
        public const string InvalidValueFormat = "Invalid {0}: '{1}'";
        /// <summary>
        /// Used by ConfigurationItemExtensions.MissingValueError with the property name as {0}.
        /// </summary>
        public const string MissingValueFormat = "{0} is empty";
        /// <summary>
        /// Takes the missing key as {0}.
        /// </summary>
        public const string MissingPropertyFormat = "The key: {0} is missing";

        #endregion

        #region Item and folder type

        public const string ItemType = "Rule";
        public const string FolderType = "RuleFolder";

        #endregion

        #region Action type prefixes

        public const string StartActionPrefix = "Start";
        public const string StopActionPrefix = "Stop";

        #endregion

        #region Trigger type

        /// <summary>
        /// Maps each rule type key to its display text from ConfigurationApiResources. The texts
        /// are read once, when the static field is initialized.
        /// </summary>
        public static Dictionary<string, string> RuleTypeEnumValues = new Dictionary<string, string>
        {
            {"TimeInterval", ConfigurationApiResources.RuleTypeInterval},
            {"Event", ConfigurationApiResources.RuleTypeEvent}
        };

        #endregion
    }
}
