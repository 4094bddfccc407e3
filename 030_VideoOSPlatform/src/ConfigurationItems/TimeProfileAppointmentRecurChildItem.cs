/*
 * Presents one recurring appointment under a time profile as typed properties, each a thin view
 * over a named string property held by the base class's Wrapper.
 * TimeProfile.TimeProfileAppointmentRecurChildItems uses the internal constructor to build one
 * instance for every child whose ItemType is "TimeProfileAppointmentRecur", passing the profile's
 * own wrapper as parent. Getters read the stored string and parse it, falling back to false, 0 or
 * DateTime.MinValue when parsing fails. Setters turn the value into a string, store it, then set
 * Wrapper.IsDirty to flag the change. Nothing is cached here, so every read goes back to the
 * wrapper.
 */
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// TimeProfileAppointmentRecurChildItem represents a configured recurring appointment in a time profile in the VMS system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TimeProfileAppointmentRecurChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Create a TimeProfileAppointmentRecurChildItem based on a ConfigurationItem
        /// </summary>
        /// <param name="serverId">The server the item bedongs to</param>
        /// <param name="timeProfileAppointmentRecurChildItem">The ConfigurationItem containing information about the item </param>
        /// <param name="parentWrapper">The method wrapper that returned the information for this item </param>
        internal TimeProfileAppointmentRecurChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem timeProfileAppointmentRecurChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, timeProfileAppointmentRecurChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Create a TimeProfileAppointmentRecurChildItem based on a path
        /// </summary>
        /// <param name="serverId">The server the item bedongs to</param>
        /// <param name="path">Path to where the information for the item can be found</param>
        public TimeProfileAppointmentRecurChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a TimeProfileAppointmentRecurChildItem based on a FQID
        /// </summary>
        /// <param name="fqid">FQID for the item</param>
        public TimeProfileAppointmentRecurChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// AppointmentRootId (Guid). Appointment id for updates
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AppointmentRootId => Wrapper.GetPropertyValue("AppointmentRootId");

        /// <summary>
        /// AllDayEvent (Boolean). True if the whole day is reserved for the appointment. (For example: holiday) Default: False
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllDayEvent
        {
            // AllDayEvent has only a getter, so unlike TimeProfileAppointmentRootChildItem this
            // class cannot change the flag.
            get
            {
                bool value;
                // bool.TryParse accepts "True" or "False" in any letter case, with surrounding
                // whitespace allowed. Anything else, such as "1", "yes", an empty string or null,
                // yields false, which looks the same as a stored false.
                return bool.TryParse(Wrapper.GetPropertyValue("AllDayEvent"), out value) ? value : false;
            }
        }

        /// <summary>
        /// StartDateTime (Date). Appointment start time and date (in UTC time)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime StartDateTime
        {
            // StartDateTime and EndDateTime are also read-only here, although the appointment-root
            // item exposes setters for both.
            get
            {
                DateTime dateTime;
                // DateTime.TryParse without a culture argument uses the current culture, so the
                // same stored text can parse differently under different regional settings.
                // Unparseable or null text yields DateTime.MinValue, which is the only sign that
                // the value was missing or unreadable.
                return DateTime.TryParse(Wrapper.GetPropertyValue("StartDateTime"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// EndDateTime (Date). Appointment end time and date (in UTC time)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime EndDateTime
        {
            get
            {
                DateTime dateTime;
                // The same fallback applies independently of StartDateTime, so an unreadable end
                // gives MinValue even when the start parsed. Nothing here checks that the end
                // follows the start.
                return DateTime.TryParse(Wrapper.GetPropertyValue("EndDateTime"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Subject (String). Required
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Subject
        {
            set
            {
                // The string is stored as given, and null or empty text reaches the wrapper
                // unchecked.
                Wrapper.SetPropertyValue("Subject", value);
                // The value is written first and the dirty flag raised after it, so a setter that
                // left this step out would change the stored text without marking the item as
                // modified.
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("Subject"); }
        }

        /// <summary>
        /// RecurrenceDescription (String). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceDescription => Wrapper.GetPropertyValue("RecurrenceDescription");

        /// <summary>
        /// RecurrenceOccurrenceStartTime (Date string). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceOccurrenceStartTime
        {
            set
            {
                // The occurrence start time is kept as raw text rather than a DateTime, so no
                // parsing or formatting happens in either direction. Any string the caller
                // supplies is stored unchanged.
                Wrapper.SetPropertyValue("RecurrenceOccurrenceStartTime", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("RecurrenceOccurrenceStartTime"); }
        }

        /// <summary>
        /// RecurrenceOccurrenceDuration (Duration). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceOccurrenceDuration
        {
            set
            {
                // The duration is likewise raw text, and nothing here converts it to or from
                // TimeSpan.
                Wrapper.SetPropertyValue("RecurrenceOccurrenceDuration", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("RecurrenceOccurrenceDuration"); }
        }

        /// <summary>
        /// String enumeration of RecurrencePatternType options and possible translations
        /// </summary>
        public Dictionary<string, string> RecurrencePatternTypeValues => Wrapper.GetEnumValues("RecurrencePatternType");

        /// <summary>
        /// RecurrencePatternType. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrencePatternType
        {
            set
            {
                // This and the other enum-backed setters (frequency, occurrence of day in month,
                // range limit) do not compare the value with the keys of their matching ...Values
                // dictionary. Any string is stored.
                Wrapper.SetPropertyValue("RecurrencePatternType", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("RecurrencePatternType"); }
        }

        /// <summary>
        /// String enumeration of RecurrencePatternFrequency options and possible translations
        /// </summary>
        public Dictionary<string, string> RecurrencePatternFrequencyValues => Wrapper.GetEnumValues("RecurrencePatternFrequency");

        /// <summary>
        /// RecurrencePatternFrequency. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrencePatternFrequency
        {
            set
            {
                Wrapper.SetPropertyValue("RecurrencePatternFrequency", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("RecurrencePatternFrequency"); }
        }

        /// <summary>
        /// RecurrencePatternInterval (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternInterval
        {
            set
            {
                // Integers are written with the invariant culture, so the negative sign and digits
                // do not vary with the machine's regional settings. For example, 2 is stored as
                // "2" and -3 as "-3".
                Wrapper.SetPropertyValue("RecurrencePatternInterval", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("RecurrencePatternInterval");
                int value;
                // Reading mirrors the write, so "2" parses back to 2. A missing, empty or
                // non-numeric value such as "abc" returns 0, as does text outside int range such
                // as "3000000000". A stored 0 therefore looks the same as an unreadable value.
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// RecurrencePatternDaysOfWeek (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternDaysOfWeek
        {
            set
            {
                // The whole int is stored as its decimal text, for example 62 becomes "62". No
                // range check is made, so negative values are stored too.
                Wrapper.SetPropertyValue("RecurrencePatternDaysOfWeek", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("RecurrencePatternDaysOfWeek");
                int value;
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// RecurrencePatternDayOfMonth (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternDayOfMonth
        {
            set
            {
                Wrapper.SetPropertyValue("RecurrencePatternDayOfMonth", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("RecurrencePatternDayOfMonth");
                int value;
                // The 0 fallback is not a valid day of month, so a result of 0 shows that no
                // readable day was stored.
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// RecurrencePatternMonthOfYear (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternMonthOfYear
        {
            set
            {
                // Month is written like the other integers, with no check that it lies between 1
                // and 12.
                Wrapper.SetPropertyValue("RecurrencePatternMonthOfYear", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("RecurrencePatternMonthOfYear");
                int value;
                // As with day of month, the 0 fallback lies outside the months 1 to 12, so it
                // marks a missing or unreadable month.
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }

        /// <summary>
        /// String enumeration of RecurrencePatternOccurrenceOfDayInMonth options and possible translations
        /// </summary>
        public Dictionary<string, string> RecurrencePatternOccurrenceOfDayInMonthValues => Wrapper.GetEnumValues("RecurrencePatternOccurrenceOfDayInMonth");

        /// <summary>
        /// RecurrencePatternOccurrenceOfDayInMonth. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrencePatternOccurrenceOfDayInMonth
        {
            set
            {
                // The occurrence name is passed through as text; nothing ties it to
                // RecurrencePatternDaysOfWeek when either one changes.
                Wrapper.SetPropertyValue("RecurrencePatternOccurrenceOfDayInMonth", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("RecurrencePatternOccurrenceOfDayInMonth"); }
        }

        /// <summary>
        /// RecurrenceRangeStartDate (Date). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime RecurrenceRangeStartDate
        {
            set
            {
                // Range dates are formatted with TimeConvert.ToGmtString, the same helper
                // TimeProfile.AddRecurringAppointment uses for these fields. Both paths therefore
                // store the same text for the same DateTime.
                Wrapper.SetPropertyValue("RecurrenceRangeStartDate", VideoOS.Platform.Util.TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
            get
            {
                DateTime dateTime;
                // A stored range start that fails to parse returns DateTime.MinValue instead of
                // throwing.
                return DateTime.TryParse(Wrapper.GetPropertyValue("RecurrenceRangeStartDate"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// RecurrenceRangeEndDate (Date). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime RecurrenceRangeEndDate
        {
            set
            {
                // Writing an end date does not change RecurrenceRangeLimit, so setting a date
                // alone leaves the limit as it was.
                Wrapper.SetPropertyValue("RecurrenceRangeEndDate", VideoOS.Platform.Util.TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
            get
            {
                DateTime dateTime;
                // On a failed parse the end date also becomes MinValue, which sorts before any
                // real start date.
                return DateTime.TryParse(Wrapper.GetPropertyValue("RecurrenceRangeEndDate"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// String enumeration of RecurrenceRangeLimit options and possible translations
        /// </summary>
        public Dictionary<string, string> RecurrenceRangeLimitValues => Wrapper.GetEnumValues("RecurrenceRangeLimit");

        /// <summary>
        /// RecurrenceRangeLimit. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceRangeLimit
        {
            set
            {
                // RecurrenceRangeLimit, RecurrenceRangeEndDate and RecurrenceRangeMaxOccurrences
                // are independent properties here, so changing the limit neither clears nor
                // adjusts the other two.
                Wrapper.SetPropertyValue("RecurrenceRangeLimit", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("RecurrenceRangeLimit"); }
        }

        /// <summary>
        /// RecurrenceRangeMaxOccurrences (Integer). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrenceRangeMaxOccurrences
        {
            set
            {
                // This uses the same invariant-culture write as the other integers, so 10
                // occurrences is stored as "10".
                Wrapper.SetPropertyValue("RecurrenceRangeMaxOccurrences", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("RecurrenceRangeMaxOccurrences");
                int value;
                // Like the other integer getters, this returns 0 when the stored text is missing
                // or not an int.
                if (int.TryParse(propertyValue, out value))
                    return value;
                return 0;
            }
        }
    }
}
