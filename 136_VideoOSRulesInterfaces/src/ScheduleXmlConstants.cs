namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Schedule Xml constants
    /// </summary>
    public static class ScheduleXmlConstants
    {
        /// <summary>
        /// Schedule document element name.
        /// </summary>
        public static readonly string ScheduleElementName = "schedule";
        /// <summary>
        /// Schedule element 'frequency' name.
        /// </summary>
        public static readonly string FrequencyElementName = "frequency";
        /// <summary>
        /// Daily frequency element name.
        /// </summary>
        public static readonly string DailyElementName = "daily";
        /// <summary>
        /// Weekly frequency element name.
        /// </summary>
        public static readonly string WeeklyElementName = "weekly";
        /// <summary>
        /// Monthly frequency element name.
        /// </summary>
        public static readonly string MonthlyElementName = "monthly";
        /// <summary>
        /// None as frequency element name.
        /// </summary>
        public static readonly string UnknownElementName = "unknown";
        /// <summary>
        /// SubDay frequency element name.
        /// </summary>
        public static readonly string SubDayElementName = "subday";
        /// <summary>
        /// Once element name.
        /// </summary>
        public static readonly string OnceElementName = "once";
        /// <summary>
        /// Make Recurring element name.
        /// </summary>
        public static readonly string RecurringElementName = "recurring";
        /// <summary>
        /// Absolute Day element name.
        /// </summary>
        public static readonly string AbsoluteDayElementName = "absoluteday";
        /// <summary>
        /// Relative Day element name.
        /// </summary>
        public static readonly string RelativeDayElementName = "relativeday";
        /// <summary>
        /// Type attribute name.
        /// </summary>
        public static readonly string TypeAttributeName = "type";
        /// <summary>
        /// Offset attribute name.
        /// </summary>
        public static readonly string OffsetAttributeName = "offset";
        /// <summary>
        /// TimeOfDay attribute name.
        /// </summary>
        public static readonly string TimeOfDayAttributeName = "timeofday";
        /// <summary>
        /// Day attribute name.
        /// </summary>
        public static readonly string DayAttributeName = "day";
        /// <summary>
        /// Every attribute name.
        /// </summary>
        public static readonly string EveryAttributeName = "every";
        /// <summary>
        /// Frequency attribute name.
        /// </summary>
        public static readonly string FrequencyAttributeName = "frequency";
        /// <summary>
        /// Occurs every attribute name, start.
        /// </summary>
        public static readonly string StartTimeOfDayAttributeName = "starttimeofday";
        /// <summary>
        /// Occurs every attribute name, end.
        /// </summary>
        public static readonly string EndTimeOfDayAttributeName = "endtimeofday";
        /// <summary>
        /// Start date/time attribute name. Not DateTime anymore.
        /// </summary>
        public static readonly string CreationTimeAttributeName = "creationtime";
    }
}
