/*
 * Provides static helpers for the time-profile UI. They cover culture-based date and time patterns
 * and names, conversion of a TimeSpan to and from text using the unit words in TimeSpanTxt,
 * mapping dates to the scheduling library's recurrence enums, and input validators. FormatTimeSpan
 * and ParseTimeSpan both take the same TimeSpanTxt, so text produced by one can be parsed by the
 * other. Months count as 30 days and years as 365 in both directions. The culture-based properties
 * are read on each call, so they follow the current culture.
 */
using System;
using System.Linq;
using Infragistics.Win.UltraWinSchedule;

namespace VideoOS.Administration.AddIn
{
    class Utilities
    {

        internal static string TimeFormatString
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            }
        }
        internal static string DateFormatString
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
        }


        /// <summary>
        /// Uses the Gregorian calendar whatever calendar the current culture uses, so February
        /// gives 29 in a leap year and 28 otherwise.
        /// </summary>
        internal static int GetTotalNumberOfDaysInMonth(DateTime date)
        {
            return (new System.Globalization.GregorianCalendar()).GetDaysInMonth(date.Year, date.Month);            
        }

        /// <summary>
        /// DayNames begins with Sunday, so index n matches the DayOfWeek value n.
        /// </summary>
        internal static string[] DaysOfWeek
        {
            get
            {
                //Uses localized day of week based on OS settings
                return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            }
        }

        /// <summary>
        /// MonthNames always has 13 entries, the last empty for 12-month calendars. Only the first
        /// 12 are copied, so callers get exactly twelve names.
        /// </summary>
        internal static string[] MonthsOfYear
        {
            get
            {
                string[] months = new string[12];
                string[] monthNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
                for (int i = 0; i < 12; i++)
                {
                    months[i] = monthNames[i];
                }
                return months;
            }
        }

        /// <summary>
        /// Gets a string of timeSpan that contains the right time unit or time period hint with a proper number.
        /// </summary>
        /// <param name="timeSpan"></param>
        /// <param name="timeSpanTxt"></param>
        /// <param name="encloseInParentheses"></param>
        /// <returns></returns>
        internal static string FormatTimeSpan(TimeSpan timeSpan, TimeSpanTxt timeSpanTxt, bool encloseInParentheses)
        {
            // Hours, days, weeks and months are absolute values, and a month is taken as 30 days.
            // Example: 10 days gives months 0.33 and weeks 1.43, which are both not formattable,
            // so the result is "10" followed by the plural day word.
            double minutes = timeSpan.TotalMinutes;
            double hours = Math.Abs(timeSpan.TotalHours);
            double days = Math.Abs(timeSpan.TotalDays);
            double weeks = Math.Abs(days/7);
            double months = Math.Abs(days/30);

            string timeString = string.Empty;

            if (minutes == 0.0d)
            {
                timeString = "0 minutes";
            }            

            string formatSpecifier = "f0";
            // Tries the largest unit first and stops at the first that is at least 1 and lands on
            // a whole, half or quarter step. Example: 90 minutes gives months, weeks and days
            // below 1, then hours 1.5, which is formattable with "f1", so the result is "1.5"
            // followed by the plural hour word.
            if (IsFormattable(months, out formatSpecifier))
            {
                // The plural word is chosen only for values strictly above 1, so exactly 1 gets
                // the singular word.
                timeString = months.ToString(formatSpecifier, System.Globalization.CultureInfo.CurrentCulture) + " " + (months > 1 ? timeSpanTxt.Months : timeSpanTxt.Month);
            }
            else if (IsFormattable(weeks, out formatSpecifier))
            {
                timeString = weeks.ToString(formatSpecifier, System.Globalization.CultureInfo.CurrentCulture) + " " + (weeks > 1 ? timeSpanTxt.Weeks : timeSpanTxt.Week);
            }
            else if (IsFormattable(days, out formatSpecifier))
            {
                timeString = days.ToString(formatSpecifier, System.Globalization.CultureInfo.CurrentCulture) + " " + (days > 1 ? timeSpanTxt.Days : timeSpanTxt.Day);
            }
            else if (IsFormattable(hours, out formatSpecifier))
            {
                timeString = hours.ToString(formatSpecifier, System.Globalization.CultureInfo.CurrentCulture) + " " + (hours > 1 ? timeSpanTxt.Hours : timeSpanTxt.Hour);
            }
            else
            {
                // Minutes are the fallback whatever their value, so anything that fits no larger
                // unit, such as 100 minutes, is shown as a whole number of minutes.
                timeString = minutes.ToString("f0", System.Globalization.CultureInfo.CurrentCulture) + " " + (minutes > 1 ? timeSpanTxt.Minutes : timeSpanTxt.Minute);
            }

            if (encloseInParentheses)
            {
                timeString = "(" + timeString + ")";
            }

            return timeString;
        }

        /// <summary>
        /// Returns true only for values of at least 1 that are multiples of 0.25. The format gives
        /// 0, 1 or 2 decimals, so 2 becomes "2", 2.5 becomes "2.5" and 2.25 becomes "2.25".
        /// </summary>
        private static bool IsFormattable(double value, out string formatSpecifier)
        {
            formatSpecifier = "f0";
            bool ret = false;
            // Example: 0.5 hours is rejected here, so FormatTimeSpan falls back to minutes and
            // shows 30.
            if (value < 1)
            {
                //per spec, less than 1 is not formatable" , e.g. hours less than 1
                return false;
            }
            else if (value % 1.0d == 0)
            {
                ret = true;
                formatSpecifier = "f0";
            }
            else if (value % 0.5 == 0)
            {
                ret = true;
                formatSpecifier = "f1";
            }
            else if (value % 0.25 == 0 || value % 0.75 == 0)
            {
                ret = true;
                formatSpecifier = "f2";
            }
            return ret;
        }


        /// <summary>
        /// Validation-only overload that discards the parsed TimeSpan and returns only whether the
        /// text was accepted.
        /// </summary>
        internal static bool ParseTimeSpan(string value, TimeSpanTxt timeSpanTxt)
        {
            TimeSpan timeSpan;
            return ParseTimeSpan(value, timeSpanTxt, out timeSpan );
        }
        
        /// <summary>
        /// Parses a string of time period and convert it to a TimeSpan object
        /// </summary>
        /// <param name="value">Input string of time span</param>
        /// <param name="timeSpan">Out put parsed TimeSpan</param>
        /// <returns></returns>
        internal static bool ParseTimeSpan(string value, TimeSpanTxt timeSpanTxt, out TimeSpan timeSpan)
        {
            // The output is TimeSpan.Zero on every early exit. For a number that parses but is not
            // above zero, the out value is still set even though the method returns false.
            timeSpan = TimeSpan.Zero;
            if (value == null)
                return false;
            // Lowercased with the current culture, and every unit word is lowercased the same way
            // before matching, so the matching ignores case.
            value = value.ToLower();
           
            // Requires at least one unit word anywhere in the text. A bare number such as "5" is
            // rejected.
            if (value.IndexOf(timeSpanTxt.Minute.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Minutes.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Hour.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Hours.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Day.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Days.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Week.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Weeks.ToLower()) > -1 ||
            value.IndexOf(timeSpanTxt.Month.ToLower()) > -1 ||
                value.IndexOf(timeSpanTxt.Months.ToLower()) > -1 ||
                value.IndexOf(timeSpanTxt.Year.ToLower()) > -1 ||
                value.IndexOf(timeSpanTxt.Years.ToLower()) > -1
                )
            {
                string content = value;
                bool isMinutes = false;
                bool isHours = false;
                bool isDays = false;
                bool isWeeks = false;
                bool isMonths = false;
                bool isYears = false;

                // Each plural is tested before its singular, so where the singular text is
                // contained in the plural, the longer word is removed whole. Only the first unit
                // found in this order is used. Replace removes every occurrence of that word, and
                // any other words stay in the text, so the number conversion below fails on them.
                if (value.IndexOf(timeSpanTxt.Minutes.ToLower()) > -1)
                 {
                     content = content.Replace(timeSpanTxt.Minutes.ToLower(), string.Empty);
                     isMinutes = true;
                 }
                else if (value.IndexOf(timeSpanTxt.Minute.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Minute.ToLower(), string.Empty);
                    isMinutes = true;
                }
                else if (value.IndexOf(timeSpanTxt.Hours.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Hours.ToLower(), string.Empty);
                    isHours = true;
                }
                else if (value.IndexOf(timeSpanTxt.Hour.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Hour.ToLower(), string.Empty);
                    isHours = true;
                }
                else if (value.IndexOf(timeSpanTxt.Days.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Days.ToLower(), string.Empty);
                    isDays = true;
                }
                else if (value.IndexOf(timeSpanTxt.Day.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Day.ToLower(), string.Empty);
                    isDays = true;
                }
                else if (value.IndexOf(timeSpanTxt.Weeks.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Weeks.ToLower(), string.Empty);
                    isWeeks = true;
                }
                else if (value.IndexOf(timeSpanTxt.Week.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Week.ToLower(), string.Empty);
                    isWeeks = true;
                }
                else if (value.IndexOf(timeSpanTxt.Months.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Months.ToLower(), string.Empty);
                    isMonths = true;
                }
                else if (value.IndexOf(timeSpanTxt.Month.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Month.ToLower(), string.Empty);
                    isMonths = true;
                }
                else if (value.IndexOf(timeSpanTxt.Years.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Years.ToLower(), string.Empty);
                    isYears = true;
                }
                else if (value.IndexOf(timeSpanTxt.Year.ToLower()) > -1)
                {
                    content = content.Replace(timeSpanTxt.Year.ToLower(), string.Empty);
                    isYears = true;
                }
               
                    // Example: if Weeks were "weeks", then "2 Weeks" leaves "2" here and gives 14
                    // days. The number is read in the current culture, so the decimal separator
                    // follows it.
                    content = content.Trim();
                    double parseValue;
                    try
                    {
                        parseValue = Convert.ToDouble(content, System.Globalization.CultureInfo.CurrentCulture);

                        if (isMinutes)
                        {
                            timeSpan = TimeSpan.FromMinutes(parseValue);
                        }else if (isHours)
                        {
                            timeSpan = TimeSpan.FromHours(parseValue);
                        }else if (isDays)
                        {
                            timeSpan = TimeSpan.FromDays(parseValue);
                        }else if (isWeeks)
                        {
                            timeSpan = TimeSpan.FromDays(parseValue * 7);
                        }else if (isMonths)
                        {
                            // Inverse of FormatTimeSpan's 30-day month, so a formatted month count
                            // parses back to the same span.
                            timeSpan = TimeSpan.FromDays(parseValue * 30); //ok, assuming month is 30 days
                        }
                        else if (isYears)
                        {
                            timeSpan = TimeSpan.FromDays(parseValue * 365); //ok, days, ignore leap year
                        }
                        // Zero and negative numbers are rejected, though timeSpan already holds
                        // the converted value.
                        return (parseValue > 0); //Greater than 0 is considered valid
                    }
                    catch
                    {
                        
                    }
             
            }
            else
            {
                return false;
            }
            // Reached only after the catch, that is, when the number could not be converted or the
            // TimeSpan factory threw, for example on overflow.
            return false;
        }

        /// <summary>
        /// DayOfWeek runs from Sunday = 0 to Saturday = 6, and the result is the flag value with
        /// only bit n set. Example: Wednesday (3) gives 8.
        /// </summary>
        internal static RecurrencePatternDaysOfWeek GetRecurrencePatternDaysOfWeekFromDayOfWeek(DayOfWeek dayOfWeek)
        {
            int n = (int)dayOfWeek;
            return (RecurrencePatternDaysOfWeek)Math.Pow(2, n);
        }

        //This function will return which occruence of a day within a month have passed. (eg. 1st Monday, 3rd thursday, etc). March1st is always 1
        internal static RecurrencePatternOccurrenceOfDayInMonth GetOccurrenceOfDayInMonth(DateTime date)
        {
            // Steps forward from the 1st of the month, at most seven days, to the first day with
            // the same weekday as the date. The time of day is ignored in the comparisons below.
            DateTime firstDay = new DateTime(date.Year,date.Month,1,0,0,0);
            for (int i = 1; i <= 7; i++)
            {
                if (firstDay.DayOfWeek == date.DayOfWeek) break;
                firstDay = firstDay.AddDays(1);
            }
            // The date is compared with the first, eighth, fifteenth and twenty-second day counted
            // from that first match. Example: with Monday on the 1st, the 22nd gives Fourth and
            // the 29th falls through to Last. A fourth occurrence returns Fourth even when it is
            // also the last one in the month.
            if (firstDay.Date == date.Date) return RecurrencePatternOccurrenceOfDayInMonth.First;
            DateTime next = firstDay.Date.AddDays(7);
            if (next.Month != date.Month)
            {
                return RecurrencePatternOccurrenceOfDayInMonth.Last;
            }
            if (next == date.Date) return RecurrencePatternOccurrenceOfDayInMonth.Second;
            next = firstDay.Date.AddDays(14);
            if (next.Month != date.Month)
            {
                return RecurrencePatternOccurrenceOfDayInMonth.Last;
            }
            if (next == date.Date) return RecurrencePatternOccurrenceOfDayInMonth.Third;
            next = firstDay.Date.AddDays(21);
            if (next.Month != date.Month)
            {
                return RecurrencePatternOccurrenceOfDayInMonth.Last;
            }
            if (next == date.Date) return RecurrencePatternOccurrenceOfDayInMonth.Fourth;
            return RecurrencePatternOccurrenceOfDayInMonth.Last;
        }

        /// <summary>
        /// Bits 0 to 6 of the mask are copied into the first week of the array, and that week is
        /// repeated in the second. This way a gap that wraps past Saturday is measured too, for
        /// example Saturday to Sunday is 1 day.
        /// </summary>
        internal static TimeSpan GetShortestDurationFromDaysOfWeek(RecurrencePatternDaysOfWeek daysOfWeek)
        {
            //Two passeses. Will check 2 weeks in lenght or else NA. Figures out the shortest period of duration recurrence is going to occur.
            bool[] daysOfWeekArray = new bool[14];
            for (int i = 0; i < 14; i++)
            {
                daysOfWeekArray[i] = false;
            }
            for (int i = 0; i < 7; i++)
            {
                int n = (int)Math.Pow(2, i);
                daysOfWeekArray[i] = ((int)daysOfWeek & n) == n;
            }

            for (int i = 7; i < 14; i++)
            {
                daysOfWeekArray[i] = daysOfWeekArray[i - 7]; //Duplicate
            }

            //Now scan through and determine the shortest occurange (for when we have multiple days).
            int start = -1;
            // Starting at 7 means a single day, measured against its copy a week later, gives 7
            // days. An empty mask has no entries and also returns 7.
            int min = 7;

            // Measures the gap between each pair of consecutive set entries and keeps the
            // smallest. Example: Monday and Thursday (indices 1, 4, 8, 11) give gaps 3, 4, 3, so
            // the result is 3 days.
            for (int i = 0; i < 14; i++)
            {
                if (daysOfWeekArray[i]) //If the pattern were Sunday/tuesday/Thursday/Saturday, the min duration would be between Sunday/Tuesday (1 day)
                {

                    if (daysOfWeekArray[i]  && start == -1)
                    {
                        start = i;
                        continue;
                    }

                    if (daysOfWeekArray[i] && start >= 0)
                    {
                        int dif = i - start;
                        min = Math.Min(min, dif);
                        start = i;
                    }
                }
            }
            return new TimeSpan(min, 0, 0, 0);
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise the listed occurrence, pattern and
        /// range properties are compared pairwise with ==, and any property not listed is ignored.
        /// </summary>
        internal static bool AreRecurrencesEqual(AppointmentRecurrence recurrence1, AppointmentRecurrence recurrence2)
        {
            if (recurrence1 == null && recurrence2 == null)
            {
                return true;
            }
            else if (recurrence1 == null && recurrence2 != null || recurrence2 == null && recurrence1 != null)
            {
                return false;
            }
            else
            {
                return recurrence1.OccurrenceStartTime == recurrence2.OccurrenceStartTime &&
                    recurrence1.OccurrenceDuration == recurrence2.OccurrenceDuration &&
                    recurrence1.PatternDayOfMonth == recurrence2.PatternDayOfMonth &&
                    recurrence1.PatternDaysOfWeek == recurrence2.PatternDaysOfWeek &&
                    recurrence1.PatternFrequency == recurrence2.PatternFrequency &&
                    recurrence1.PatternInterval == recurrence2.PatternInterval &&
                    recurrence1.PatternMonthOfYear == recurrence2.PatternMonthOfYear &&
                    recurrence1.PatternOccurrenceOfDayInMonth == recurrence2.PatternOccurrenceOfDayInMonth &&
                    recurrence1.PatternType == recurrence2.PatternType &&
                    recurrence1.RangeEndDate == recurrence2.RangeEndDate &&
                    recurrence1.RangeLimit == recurrence2.RangeLimit &&
                    recurrence1.RangeMaxOccurrences == recurrence2.RangeMaxOccurrences &&
                    recurrence1.RangeStartDate == recurrence2.RangeStartDate;
                    
            }
        }

        /// <summary>
        /// Both bounds are inclusive. A null, non-numeric or out-of-Int32-range string makes Parse
        /// throw, and the method returns false. Example: "5" with 1 to 10 gives true, and "11"
        /// gives false.
        /// </summary>
        public static bool ValidateInt(string s, int min, int max)
        {

            try
            {
                int i = Int32.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
                return (i >= min && i <= max);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts any text that DateTime.Parse reads in the current culture, so a date alone or a
        /// date with a time also passes.
        /// </summary>
        public static bool ValidateTime(string s)
        {

            try
            {
                DateTime.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// An exception that escapes ParseTimeSpan, such as from a null timeSpanTxt or a null unit
        /// word, is turned into false here.
        /// </summary>
        public static bool ValidateDuration(string s, TimeSpanTxt timeSpanTxt)
        {

            try
            {
                return Utilities.ParseTimeSpan(s, timeSpanTxt);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the combo's Value is a boxed DateTime. A null or a value of any other
        /// type gives false.
        /// </summary>
        public static bool ValidateIsDate(UltraCalendarCombo calCtl)
        {
            return calCtl.Value is DateTime;
        }

    }
}
