/*
 * Holds the localized singular and plural words for minutes through years, read from the
 * time-profile resources. Utilities.FormatTimeSpan uses them to label a number, and
 * Utilities.ParseTimeSpan searches user input for them to pick a unit. The fields are public and
 * writable, so a caller may replace any word after construction.
 */
namespace VideoOS.Administration.AddIn
{
    class TimeSpanTxt
    {
        public string Minutes;
        public string Minute;
        public string Hours;
        public string Hour;
        public string Days;
        public string Day;
        public string Weeks;
        public string Week;
        public string Months;
        public string Month;
        public string Years;
        public string Year;

        /// <summary>
        /// All twelve words are read once here, under the UI culture current at construction. A
        /// culture change later is not picked up by an existing instance.
        /// </summary>
        public TimeSpanTxt()
        {
            Minutes = Properties.TimeProfileResources.MinutePlural;
            Minute = Properties.TimeProfileResources.MinuteSingle;
            Hours = Properties.TimeProfileResources.HourPlural;
            Hour = Properties.TimeProfileResources.HourSingle;
            Days = Properties.TimeProfileResources.DayPlural;
            Day = Properties.TimeProfileResources.DaySingle;
            Weeks = Properties.TimeProfileResources.WeekPlural;
            Week = Properties.TimeProfileResources.WeekSingle;
            Months = Properties.TimeProfileResources.MonthPlural;
            Month = Properties.TimeProfileResources.MonthSingle;
            Years = Properties.TimeProfileResources.YearPlural;
            Year = Properties.TimeProfileResources.YearSingle;
        }
    }
}
