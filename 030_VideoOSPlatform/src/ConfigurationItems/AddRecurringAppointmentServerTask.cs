using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Typed view over a wrapper for the "AddRecurringAppointment" task; every property reads and
    /// writes the wrapper's string values, and each setter marks the wrapper dirty.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddRecurringAppointmentServerTask : ServerTask
    {
        /// <summary>
        /// The constructor is internal, so instances come only from code in this assembly that
        /// already holds a wrapper.
        /// </summary>
        internal AddRecurringAppointmentServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddRecurringAppointment" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            // The call passes no extra arguments; the settings travel through the wrapper
            // properties set beforehand. The result is wrapped as a new ServerTask, not as this
            // type.
            return new ServerTask(Wrapper.ExecuteMethod("AddRecurringAppointment", null));
        }

        /// <summary>
        /// Gets the value of the property "AppointmentRootId".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AppointmentRootId
        {
            // Read-only: there is no setter here, so this value can only come from the wrapper.
            get { return Wrapper.GetPropertyValue("AppointmentRootId"); }
        }

        /// <summary>
        /// Gets or sets the value of the property "Subject".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Subject
        {
            get { return Wrapper.GetPropertyValue("Subject"); }
            set { Wrapper.SetPropertyValue("Subject", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrenceOccurrenceStartTime".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceOccurrenceStartTime
        {
            get { return Wrapper.GetPropertyValue("RecurrenceOccurrenceStartTime"); }
            set { Wrapper.SetPropertyValue("RecurrenceOccurrenceStartTime", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrenceOccurrenceDuration".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceOccurrenceDuration
        {
            get { return Wrapper.GetPropertyValue("RecurrenceOccurrenceDuration"); }
            set { Wrapper.SetPropertyValue("RecurrenceOccurrenceDuration", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets list of possible values for RecurrencePatternFrequency.
        /// The key is the value and the value in the dictionary is the locale text
        /// </summary>
        public Dictionary<string, string> RecurrencePatternFrequencyValues { get { return Wrapper.GetEnumValues("RecurrencePatternFrequency"); } }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternFrequency".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrencePatternFrequency
        {
            get { return Wrapper.GetPropertyValue("RecurrencePatternFrequency"); }
            set { Wrapper.SetPropertyValue("RecurrencePatternFrequency", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternInterval".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternInterval
        {
            get
            {
                // A missing or non-numeric value reads as 0, so 0 cannot be told apart from "not
                // set".
                string value = Wrapper.GetPropertyValue("RecurrencePatternInterval");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            // The invariant culture keeps the text free of culture-specific formatting, so
            // int.TryParse in the getter reads it back; for example 12 is stored as "12".
            set { Wrapper.SetPropertyValue("RecurrencePatternInterval", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternDaysOfWeek".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternDaysOfWeek
        {
            get
            {
                // A missing or non-numeric value reads as 0.
                string value = Wrapper.GetPropertyValue("RecurrencePatternDaysOfWeek");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            set { Wrapper.SetPropertyValue("RecurrencePatternDaysOfWeek", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternDayOfMonth".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternDayOfMonth
        {
            get
            {
                // A missing or non-numeric value reads as 0.
                string value = Wrapper.GetPropertyValue("RecurrencePatternDayOfMonth");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            set { Wrapper.SetPropertyValue("RecurrencePatternDayOfMonth", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternMonthOfYear".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrencePatternMonthOfYear
        {
            get
            {
                // A missing or non-numeric value reads as 0.
                string value = Wrapper.GetPropertyValue("RecurrencePatternMonthOfYear");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            set { Wrapper.SetPropertyValue("RecurrencePatternMonthOfYear", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets list of possible values for RecurrencePatternOccurrenceOfDayInMonth.
        /// The key is the value and the value in the dictionary is the locale text
        /// </summary>
        public Dictionary<string, string> RecurrencePatternOccurrenceOfDayInMonthValues { get { return Wrapper.GetEnumValues("RecurrencePatternOccurrenceOfDayInMonth"); } }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternOccurrenceOfDayInMonth".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrencePatternOccurrenceOfDayInMonth
        {
            get { return Wrapper.GetPropertyValue("RecurrencePatternOccurrenceOfDayInMonth"); }
            set { Wrapper.SetPropertyValue("RecurrencePatternOccurrenceOfDayInMonth", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Gets list of possible values for RecurrencePatternType.
        /// The key is the value and the value in the dictionary is the locale text
        /// </summary>
        public Dictionary<string, string> RecurrencePatternTypeValues { get { return Wrapper.GetEnumValues("RecurrencePatternType"); } }

        /// <summary>
        /// Gets or sets the value of the property "RecurrencePatternType".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrencePatternType
        {
            get { return Wrapper.GetPropertyValue("RecurrencePatternType"); }
            set { Wrapper.SetPropertyValue("RecurrencePatternType", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrenceRangeStartDate".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime RecurrenceRangeStartDate
        {
            get
            {
                DateTime dTime;
                // The parse uses the current culture and keeps no time zone, so a value written by
                // the setter may not read back as the same DateTime. Unparseable text gives
                // DateTime.MinValue.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("RecurrenceRangeStartDate"), out dTime))
                    return dTime;
                return DateTime.MinValue;
            }
            set
            {
                // The value is stored as text by TimeConvert.ToGmtString, not as the raw DateTime.
                Wrapper.SetPropertyValue("RecurrenceRangeStartDate", TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrenceRangeEndDate".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime RecurrenceRangeEndDate
        {
            get
            {
                DateTime dTime;
                // Same as the start date: the parse uses the current culture, and failure gives
                // DateTime.MinValue.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("RecurrenceRangeEndDate"), out dTime))
                    return dTime;
                return DateTime.MinValue;
            }
            set
            {
                Wrapper.SetPropertyValue("RecurrenceRangeEndDate", TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets list of possible values for RecurrenceRangeLimit.
        /// The key is the value and the value in the dictionary is the locale text
        /// </summary>
        public Dictionary<string, string> RecurrenceRangeLimitValues { get { return Wrapper.GetEnumValues("RecurrenceRangeLimit"); } }

        /// <summary>
        /// Gets or sets the value of the property "RecurrenceRangeLimit".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RecurrenceRangeLimit
        {
            get { return Wrapper.GetPropertyValue("RecurrenceRangeLimit"); }
            set { Wrapper.SetPropertyValue("RecurrenceRangeLimit", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "RecurrenceRangeMaxOccurrences".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RecurrenceRangeMaxOccurrences
        {
            get
            {
                // A missing or non-numeric value reads as 0.
                string value = Wrapper.GetPropertyValue("RecurrenceRangeMaxOccurrences");
                int newValue = 0;
                if (int.TryParse(value, out newValue))
                    return newValue;
                return 0;
            }
            set { Wrapper.SetPropertyValue("RecurrenceRangeMaxOccurrences", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }
    }
}
