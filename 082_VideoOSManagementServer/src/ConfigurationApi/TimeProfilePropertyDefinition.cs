/*
 * Builds the descriptors that the configuration API shows for each field of a time profile, its
 * appointments, variances, recurrence rules and sun-clock settings. Each public method takes one
 * value, turns it into a string and returns a new Property with its own metadata. That metadata
 * covers the value-type tag, whether the value can be edited, a resource display name, a
 * translation id, its UI importance and a sort key. Enum-typed fields also get their list of
 * allowed choices from ConvertToEnumArray, and the time zone field lists the zones installed on
 * the host. The methods share no state, so callers may build properties in any order and any
 * number of times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Sort keys fall into bands: 100 to 102 for the core appointment fields, 110 to 113 for the
    /// root id, variance and sun-clock fields, and 120 to 133 for recurrence. Several properties
    /// share a key: 102 for the three start and end fields, 110 for the root id and all four
    /// sun-clock fields, 111 for both subjects and 112 for two variance dates. Nothing here sets
    /// their order among themselves, so a new field needs its key chosen with these bands in mind.
    /// </summary>
    internal static class TimeProfilePropertyDefinition
    {
        /// <summary>
        /// The value is the enum member's name from ToString. It therefore matches a Value entry in
        /// the choices list built by ConvertToEnumArray. A value that is not a defined member would
        /// come out as a bare number and would match no listed choice.
        /// </summary>
        public static Property TimeProfileTypeProperty(TimeProfileType timeProfileType, bool isSettable)
        {
            return new Property("TimeProfileType", timeProfileType.ToString())
            {
                ValueType = "Enum",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.TimeProfileTypeName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileTypeName",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = ConvertToEnumArray(typeof(TimeProfileType))
            };
        }

        /// <summary>
        /// The subject is passed through as given, with no trimming, length check or null check
        /// here. Whether the caller may edit it is decided by isSettable, while
        /// VarianceSubjectProperty is always editable.
        /// </summary>
        public static Property SubjectProperty(string subject, bool isSettable)
        {
            return new Property("Subject", subject)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.TimeProfileAppointmentSubjectName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileAppointmentSubjectName",
                UIImportance = UIImportance.Summary,
                SortKey = 111
            };
        }

        /// <summary>
        /// The literal strings "True" and "False" keep the tick value fixed, whatever the current
        /// culture is.
        /// </summary>
        public static Property AllDayEventProperty(bool isAllDay, bool isSettable)
        {
            return new Property("AllDayEvent", isAllDay ? "True" : "False")
            {
                ValueType = "Tick",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.TimeProfileAllDayEventName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileAllDayEventName",
                UIImportance = UIImportance.Summary,
                SortKey = 101
            };
        }

        /// <summary>
        /// This property is always read-only and hidden, unlike the start and end fields. The
        /// format keeps whole seconds in 24-hour time with no zone or offset suffix, so a value at
        /// 13:05:09.750 becomes "...T13:05:09". Invariant culture keeps the digits and separators
        /// the same on every server locale.
        /// </summary>
        public static Property OriginalStartDateTimeProperty(DateTime dateTime)
        {
            return new Property("OriginalStartDateTime", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.TimeProfileOriginalStartDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileOriginalStartDateName",
                UIImportance = UIImportance.Hidden,
                SortKey = 102
            };
        }

        /// <summary>
        /// It uses the same date format and sort key as the original start and end properties. Only
        /// the settable flag comes from the caller.
        /// </summary>
        public static Property StartDateTimeProperty(DateTime dateTime, bool isSettable)
        {
            return new Property("StartDateTime", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.TimeProfileStartDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileStartDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 102
            };
        }

        /// <summary>
        /// Like the start property, it drops fractional seconds and any time zone information when
        /// formatting. A start and end within the same second therefore show as equal.
        /// </summary>
        public static Property EndDateTimeProperty(DateTime dateTime, bool isSettable)
        {
            return new Property("EndDateTime", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.TimeProfileEndDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileEndDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 102
            };
        }

        /// <summary>
        /// This variance subject is always settable and shares sort key 111 with SubjectProperty.
        /// </summary>
        public static Property VarianceSubjectProperty(string subject)
        {
            return new Property("VarianceSubject", subject)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.VarianceSubjectName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "VarianceSubjectName",
                UIImportance = UIImportance.Summary,
                SortKey = 111
            };
        }

        /// <summary>
        /// Guid.ToString with no argument gives the 36-character hyphenated form in lowercase hex.
        /// The property is read-only and hidden, because it identifies the recurring appointment
        /// rather than being edited.
        /// </summary>
        public static Property AppointmentRootIdProperty(Guid id)
        {
            return new Property("AppointmentRootId", id.ToString())
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceAppointmentRootIdName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceAppointmentRootIdName",
                UIImportance = UIImportance.Hidden,
                SortKey = 110
            };
        }
        /// <summary>
        /// This property is always settable. Its sort key 112 is shared with the variance original
        /// start, while the variance end uses 113.
        /// </summary>
        public static Property VarianceStartDateTimeProperty(DateTime dateTime)
        {
            return new Property("VarianceStartDateTime", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileVarianceStartDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileVarianceStartDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 112
            };
        }

        /// <summary>
        /// Unlike the other variance dates, this property leaves editability to the caller. It uses
        /// the same whole-second, zone-less format as the other dates.
        /// </summary>
        public static Property VarianceOriginalStartDateTimeProperty(DateTime dateTime, bool isSettable)
        {
            return new Property("VarianceOriginalStartDateTime", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.TimeProfileVarianceOriginalStartDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileVarianceOriginalStartDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 112
            };
        }

        public static Property VarianceEndDateTimeProperty(DateTime dateTime)
        {
            return new Property("VarianceEndDateTime", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileVarianceEndDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileVarianceEndDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 113
            };
        }

        /// <summary>
        /// The description is read-only text shown in summaries. It is passed through unchanged.
        /// </summary>
        public static Property RecurrenceDescriptionProperty(string description)
        {
            return new Property("RecurrenceDescription", description)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceDescriptionName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceDescriptionName",
                UIImportance = UIImportance.Summary,
                SortKey = 120
            };
        }

        /// <summary>
        /// TimeSpan.ToString with no argument gives the constant "[-][d.]hh:mm:ss[.fffffff]" form.
        /// For example, 90 minutes gives "01:30:00", 26 hours gives "1.02:00:00", and a negative
        /// span keeps its minus sign. It is typed as a string, not as Time, because it can run past
        /// 24 hours.
        /// </summary>
        public static Property RecurrenceOccurrenceDurationProperty(TimeSpan timeSpan)
        {
            return new Property("RecurrenceOccurrenceDuration", timeSpan.ToString())
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceOccurrenceDurationName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceOccurrenceDurationName",
                UIImportance = UIImportance.Summary,
                SortKey = 121
            };
        }

        /// <summary>
        /// Only the time of day is kept, and the date part of dateTime is dropped. An input whose
        /// clock reads 07:30:00 gives "07:30:00", whatever its date.
        /// </summary>
        public static Property RecurrenceOccurrenceStartTimeProperty(DateTime dateTime)
        {
            return new Property("RecurrenceOccurrenceStartTime", dateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "Time",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceOccurrenceStartTimeName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceOccurrenceStartTimeName",
                ToolTipTranslationId = "TimeProfileRecurrenceOccurrenceStartTimeNameTip",
                UIImportance = UIImportance.Summary,
                SortKey = 122
            };
        }

        /// <summary>
        /// The day number is written in invariant digits. No range check is done here, so 0 or 40
        /// would pass through as "0" or "40".
        /// </summary>
        public static Property RecurrencePatternDayOfMonthProperty(int day)
        {
            return new Property("RecurrencePatternDayOfMonth", day.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternDayOfMonthName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternDayOfMonthName",
                ToolTipTranslationId = "TimeProfileRecurrencePatternDayOfMonthTip",
                UIImportance = UIImportance.Summary,
                SortKey = 123
            };
        }

        /// <summary>
        /// The mask is written as a plain decimal integer, not split into separate days. Its bit
        /// layout is left to whoever reads it back.
        /// </summary>
        public static Property RecurrencePatternDaysOfWeekProperty(int dayMask)
        {
            return new Property("RecurrencePatternDaysOfWeek", dayMask.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternDaysOfWeekName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternDaysOfWeekName",
                ToolTipTranslationId = "TimeProfileRecurrencePatternDaysOfWeekTip",
                UIImportance = UIImportance.Summary,
                SortKey = 124
            };
        }

        /// <summary>
        /// The enum name is used as the value, and the choices come from the same enum type, so the
        /// two always line up.
        /// </summary>
        public static Property RecurrencePatternFrequencyProperty(RecurrencePatternFrequencyType frequencyType)
        {
            return new Property("RecurrencePatternFrequency", frequencyType.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternFrequencyName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternFrequencyName",
                UIImportance = UIImportance.Summary,
                SortKey = 125,
                ValueTypeInfos = ConvertToEnumArray(typeof(RecurrencePatternFrequencyType))
            };
        }

        /// <summary>
        /// The month number is written with no range check, in the same way as the day of the
        /// month.
        /// </summary>
        public static Property RecurrencePatternMonthOfYearProperty(int month)
        {
            return new Property("RecurrencePatternMonthOfYear", month.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternMonthOfYearName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternMonthOfYearName",
                ToolTipTranslationId = "TimeProfileRecurrencePatternMonthOfYearTip",
                UIImportance = UIImportance.Summary,
                SortKey = 126
            };
        }

        /// <summary>
        /// This enum field has its own tooltip id. Its value and choices both come from
        /// PatternOccurrenceOfDayInMonthType.
        /// </summary>
        public static Property RecurrencePatternOccurrenceOfDayInMonthProperty(PatternOccurrenceOfDayInMonthType dayInMonth)
        {
            return new Property("RecurrencePatternOccurrenceOfDayInMonth", dayInMonth.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternOccurrenceOfDayInMonthName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternOccurrenceOfDayInMonthName",
                ToolTipTranslationId = "TimeProfileRecurrencePatternOccurrenceOfDayInMonthTip",
                UIImportance = UIImportance.Summary,
                SortKey = 127,
                ValueTypeInfos = ConvertToEnumArray(typeof(PatternOccurrenceOfDayInMonthType))
            };
        }

        /// <summary>
        /// The interval is written as given. Zero or negative values are not rejected here.
        /// </summary>
        public static Property RecurrencePatternIntervalProperty(int interval)
        {
            return new Property("RecurrencePatternInterval", interval.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternIntervalName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternIntervalName",
                UIImportance = UIImportance.Summary,
                SortKey = 128
            };
        }

        /// <summary>
        /// The recurrence pattern type is listed last among the pattern fields, with sort key 129.
        /// </summary>
        public static Property RecurrencePatternTypeProperty(PatternType patternType)
        {
            return new Property("RecurrencePatternType", patternType.ToString())
            {
                ValueType = "Enum", 
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrencePatternTypeName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrencePatternTypeName",
                ToolTipTranslationId = "TimeProfileRecurrencePatternTypeTip",
                UIImportance = UIImportance.Summary,
                SortKey = 129,
                ValueTypeInfos = ConvertToEnumArray(typeof(PatternType))
            };
        }

        /// <summary>
        /// The range end has sort key 130 and the range start has 131. Ordering by key therefore
        /// lists the end date before the start date.
        /// </summary>
        public static Property RecurrenceRangeEndDateProperty(DateTime dateTime)
        {
            return new Property("RecurrenceRangeEndDate", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceRangeEndDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceRangeEndDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 130
            };
        }

        /// <summary>
        /// It uses the same whole-second invariant format as every other date property here.
        /// </summary>
        public static Property RecurrenceRangeStartDateProperty(DateTime dateTime)
        {
            return new Property("RecurrenceRangeStartDate", dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture))
            {
                ValueType = "DateTime",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceRangeStartDateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceRangeStartDateName",
                UIImportance = UIImportance.Summary,
                SortKey = 131
            };
        }

        /// <summary>
        /// The choices come from every name in RangeLimit. The value is the current member's name.
        /// </summary>
        public static Property RecurrenceRangeLimitProperty(RangeLimit rangeLimit)
        {
            return new Property("RecurrenceRangeLimit", rangeLimit.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceRangeLimitName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceRangeLimitName",
                UIImportance = UIImportance.Summary,
                SortKey = 132,
                ValueTypeInfos = ConvertToEnumArray(typeof(RangeLimit))
            };
        }

        /// <summary>
        /// The maximum count is written as a plain invariant integer.
        /// </summary>
        public static Property RecurrenceRangeMaxOccurrencesProperty(int max)
        {
            return new Property("RecurrenceRangeMaxOccurrences", max.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileRecurrenceRangeMaxOccurrencesName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileRecurrenceRangeMaxOccurrencesName",
                UIImportance = UIImportance.Summary,
                SortKey = 133
            };
        }

        /// <summary>
        /// Null is rejected before any Property is built. The value is the coordinate's DisplayName
        /// text, so its format is whatever GPSCoordinate produces, and the property name is spelled
        /// "SunclockGPSCoordinate".
        /// </summary>
        public static Property SunClockGpsCoordinateProperty(GPSCoordinate position)
        {
            if (position == null)
                throw new ArgumentNullException("position");

            return new Property("SunclockGPSCoordinate", position.DisplayName)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileSunclockGPSCoordinateName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileSunclockGPSCoordinateName",
                ToolTipTranslationId = "TimeProfileSunclockGPSCoordinateTip",
                UIImportance = UIImportance.Summary,
                SortKey = 110
            };
        }

        /// <summary>
        /// The offset is written as a plain integer with no unit or range applied here. The
        /// property name is "SunclockSunRise", with a capital R.
        /// </summary>
        public static Property SunClockSunriseOffsetProperty(int sunrise)
        {
            return new Property("SunclockSunRise", sunrise.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileSunclockSunriseName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileSunclockSunriseName",
                ToolTipTranslationId = "TimeProfileSunclockSunriseTip",
                UIImportance = UIImportance.Summary,
                SortKey = 110
            };
        }

        /// <summary>
        /// This mirrors the sunrise property and uses the name "SunclockSunSet".
        /// </summary>
        public static Property SunClockSunsetOffsetProperty(int sunset)
        {
            return new Property("SunclockSunSet", sunset.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileSunclockSunsetName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileSunclockSunsetName",
                ToolTipTranslationId = "TimeProfileSunclockSunsetTip",
                UIImportance = UIImportance.Summary,
                SortKey = 110
            };
        }

        /// <summary>
        /// Null is rejected first. The time zone's Id, not its display name, becomes the value, so
        /// it matches the Value of one entry in the list built below.
        /// </summary>
        public static Property SunClockTimeZoneProperty(TimeZoneInfo timeZoneInfo)
        {
            if (timeZoneInfo == null)
                throw new ArgumentNullException("timeZoneInfo");

            var p = new Property("SunclockTimeZone", timeZoneInfo.Id)
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.TimeProfileSunclockTimeZoneName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "TimeProfileSunclockTimeZoneName",
                ToolTipTranslationId = "TimeProfileSunclockTimeZoneTip",
                UIImportance = UIImportance.Summary,
                SortKey = 110
            };

            // The choices are rebuilt on every call, after the Property itself has been created.
            var tmplist = new System.Collections.Generic.List<VideoOS.ConfigurationAPI.ValueTypeInfo>();
            // GetSystemTimeZones reads the zones installed on this machine, so the list can differ
            // from one server to another. A stored Id missing from the local list still sits in
            // the value but matches no choice.
            foreach (TimeZoneInfo tz in TimeZoneInfo.GetSystemTimeZones())
            {
                // Users see the localized display name, while the stable Id is what gets stored.
                tmplist.Add(new ValueTypeInfo { Name = tz.DisplayName, Value = tz.Id });
            }
            // Setting the choices after the initializer has the same effect as setting them inside
            // it. Here the list had to be built by the loop first.
            p.ValueTypeInfos = tmplist.ToArray();

            return p;
        }

        /// <summary>
        /// This turns an enum type into name and value choice pairs. A type that is not an enum
        /// makes GetEnumNames throw an ArgumentException, and an enum with no members gives an
        /// empty array.
        /// </summary>
        private static ValueTypeInfo[] ConvertToEnumArray(Type type)
        {
            var list = new List<ValueTypeInfo>();
            // GetEnumNames and GetEnumValues return their items in the same order, sorted by
            // underlying value. Index i in one array therefore matches index i in the other.
            var enumNames = type.GetEnumNames();
            // The returned Array holds boxed values of the enum type itself, not plain integers.
            var enumValues = type.GetEnumValues();
            for (int i = 0; i < enumNames.Length; i++)
            {
                // Because each element is a boxed enum, ToString gives its member name rather than
                // its number. So Name and Value usually hold the same string, matching the strings
                // the property methods produce. Where two names share one value, the entries for
                // both carry the same Value string.
                list.Add(new ValueTypeInfo() { Name = enumNames[i], Value = enumValues.GetValue(i).ToString() });
            }
            // A new array is built on every call, so callers never share one choices array between
            // properties.
            return list.ToArray();
        }

    }
}
