/*
 * Names the XML elements and attributes of a serialized schedule as lowercase strings, element
 * names first and attribute names after.
 */
namespace VideoOS.Common.Integration
{
    public static class ScheduleXmlConstants
    {
        /// <summary>
        /// These are static readonly fields rather than const, so they are read at run time and
        /// cannot serve as case labels; several carry the same text the ScheduleTypes converters
        /// produce, such as "daily", "once" and "absoluteday".
        /// </summary>
        public static readonly string ScheduleElementName = "schedule";
        public static readonly string FrequencyElementName = "frequency";
        public static readonly string DailyElementName = "daily";
        public static readonly string WeeklyElementName = "weekly";
        public static readonly string MonthlyElementName = "monthly";
        public static readonly string UnknownElementName = "unknown";
        public static readonly string SubDayElementName = "subday";
        public static readonly string OnceElementName = "once";
        public static readonly string RecurringElementName = "recurring";
        public static readonly string AbsoluteDayElementName = "absoluteday";
        public static readonly string RelativeDayElementName = "relativeday";

        /// <summary>
        /// FrequencyAttributeName has the same text as FrequencyElementName, so which one is meant
        /// depends on whether it is looked up as an element or an attribute.
        /// </summary>
        public static readonly string TypeAttributeName = "type";
        public static readonly string OffsetAttributeName = "offset";
        public static readonly string TimeOfDayAttributeName = "timeofday";
        public static readonly string DayAttributeName = "day";
        public static readonly string EveryAttributeName = "every";
        public static readonly string FrequencyAttributeName = "frequency";
        public static readonly string StartTimeOfDayAttributeName = "starttimeofday";
        public static readonly string EndTimeOfDayAttributeName = "endtimeofday";
        public static readonly string CreationTimeAttributeName = "creationtime";
    }
}
