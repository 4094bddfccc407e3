/*
 * Expands a recurring appointment series into concrete Appointment objects for a requested time
 * window, and builds a readable English description of the series. GetAppointmentsInRange first
 * rejects windows that miss the series entirely, using the first occurrence and the end of the
 * last one. It then hands off to a daily, weekly or monthly expander, and yearly series go through
 * the monthly expander with a twelve-month step. Monthly and yearly dates come from
 * CalculateDateTimeForOccurrenceOfDayInMonth, which resolves either a fixed day number or a last
 * or Nth selected weekday in a month, and day filtering goes through the PatternDaysOfWeek bit
 * test in CheckDayOfWeek. Generated occurrences take their length from OccurrenceDuration, and
 * results reflect the mutable properties at the time of each call.
 */
namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// This class models the recurrence information for an appointment, consisting of a recurrence pattern and a range of validity.
    /// </summary>
    /// <remarks>
    /// This class is based on the specifications of outlook recurrence properties, which can be found here:
    /// https://interoperability.blob.core.windows.net/files/MS-OXOCAL/%5BMS-OXOCAL%5D.pdf
    /// </remarks>
    internal class AppointmentRecurrence
    {
        #region Constructors
        /// <summary>
        /// Creates a series with a fresh random identifier; other properties start at their
        /// defaults (interval 1, ten occurrences, weekly frequency).
        /// </summary>
        internal AppointmentRecurrence()
            : this(Guid.NewGuid())
        {
        }

        internal AppointmentRecurrence(Guid id)
        {
            // Writes the backing field directly, so a new series starts with an interval of one
            // without going through the setter.
            _patternInterval = 1;
            this.Id = id;
        }
        #endregion

        #region Properties
        internal Guid Id { get; }

        /// <summary>
        /// Length of each occurrence; it is added to every generated start to get its end, and to
        /// the last occurrence to find where the series ends.
        /// </summary>
        internal TimeSpan OccurrenceDuration { get; set; }
        /// <summary>
        /// For daily and weekly patterns the series begins exactly here; the time-of-day part is
        /// also applied to monthly, yearly and end-date-limited occurrences.
        /// </summary>
        internal DateTime OccurrenceStartTime { get; set; }

        internal RecurrenceRangeLimit RangeLimit { get; set; }
        /// <summary>
        /// Read only when RangeLimit is LimitByNumberOfOccurrences, and counts the first occurrence
        /// too.
        /// </summary>
        internal int RangeMaxOccurrences { get; set; } = 10;

        /// <summary>
        /// Values above the month's length are clamped to its last day, e.g. 31 becomes 30 in a
        /// 30-day month; zero or a negative value makes the DateTime constructor throw.
        /// </summary>
        internal int PatternDayOfMonth { get; set; } // only for RecurrencePatternType.Fixed

        /// <summary>
        /// Bit flags tested by CheckDayOfWeek; daily, weekly and calculated monthly or yearly
        /// patterns only produce days whose flag is set.
        /// </summary>
        internal RecurrencePatternDaysOfWeek PatternDaysOfWeek { get; set; }

        private int _patternInterval;
        internal int PatternInterval
        {
            get
            {
                return _patternInterval;
            }

            set
            {
                // Out-of-range values throw and leave the previous interval in place.
                if (value < 1 || value > 99)
                {
                    throw new ArgumentOutOfRangeException(nameof(PatternInterval), @"Value must be between 1 and 99.");
                }

                _patternInterval = value;
            }
        }

        /// <summary>
        /// One-based month (1 is January) used by yearly patterns both for dates and as an index
        /// into the invariant month names.
        /// </summary>
        internal int PatternMonthOfYear { get; set; }

        /// <summary>
        /// Its numeric value is used as the count N when finding the Nth matching weekday; the Last
        /// member instead searches backward from the month's end.
        /// </summary>
        internal RecurrencePatternOccurrenceOfDayInMonth PatternOccurrenceOfDayInMonth { get; set; } // only for RecurrencePatternType.Calculated

        internal RecurrencePatternType PatternType { get; set; }

        internal RecurrencePatternFrequency PatternFrequency { get; set; } = RecurrencePatternFrequency.Weekly;

        /// <summary>
        /// Within this class it is read only when building the description text.
        /// </summary>
        internal DateTime RangeStartDate { get; set; }
        /// <summary>
        /// Used with LimitByDate; the last occurrence is this value plus the time of day of
        /// OccurrenceStartTime.
        /// </summary>
        internal DateTime RangeEndDate { get; set; }

        /// <summary>
        /// Joins the pattern, date range and time range fragments with single spaces.
        /// </summary>
        internal string Description => this.GetRecurrencePatternString() + @" " + this.GetDateRangeString() + @" " + this.GetTimeRangeString();

        #endregion

        #region Methods
        /// <summary>
        /// Generated appointments get a null Subject because no root appointment is supplied.
        /// </summary>
        internal IReadOnlyCollection<Appointment> GetAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd)
        {
            return GetAppointmentsInRange(rangeStart, rangeEnd, null);
        }

        /// <summary>
        /// Returns occurrences that overlap the window: one is included when its end is at or after
        /// rangeStart and its start is at or before rangeEnd. rootAppointment only supplies the
        /// Subject and may be null.
        /// </summary>
        internal IReadOnlyCollection<Appointment> GetAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd, Appointment rootAppointment)
        {
            // For an unrecognised frequency this call throws NotImplementedException before any
            // dispatch.
            var firstOccurrence = GetFirstOccurrence();
            // Holds the end (start plus duration) of the last occurrence; with no range limit,
            // rangeEnd is used as the last start, so the series is treated as running past the
            // window.
            var lastOccurrenceStart = GetEndOfLastOccurrence(rangeEnd);
            // Early exit when the window ends before the series starts or begins after its last
            // occurrence has ended.
            if (rangeEnd < firstOccurrence || rangeStart > lastOccurrenceStart)
            {
                return new List<Appointment>();
            }

            if (PatternFrequency == RecurrencePatternFrequency.Daily)
            {
                return GetDailyAppointmentsInRange(rangeStart, rangeEnd, rootAppointment);
            }

            if (PatternFrequency == RecurrencePatternFrequency.Weekly)
            {
                return GetWeeklyAppointmentsInRange(rangeStart, rangeEnd, rootAppointment);
            }

            if (PatternFrequency == RecurrencePatternFrequency.Monthly)
            {
                return GetMonthlyAppointmentsInRange(rangeStart, rangeEnd, rootAppointment);
            }

            if (PatternFrequency == RecurrencePatternFrequency.Yearly)
            {
                // Yearly recurrence is handled as monthly recurrence with a 12 month interval
                return GetMonthlyAppointmentsInRange(rangeStart, rangeEnd, rootAppointment);
            }

            return new List<Appointment>();
        }

        /// <summary>
        /// Daily and weekly series start exactly at OccurrenceStartTime; monthly and yearly ones
        /// start at the first pattern date on or after it.
        /// </summary>
        private DateTime GetFirstOccurrence()
        {
            switch (PatternFrequency)
            {
                case RecurrencePatternFrequency.Daily:
                case RecurrencePatternFrequency.Weekly:
                    return OccurrenceStartTime;
                case RecurrencePatternFrequency.Monthly:
                    return GetFirstMonthlyOccurrence();
                case RecurrencePatternFrequency.Yearly:
                    return GetFirstYearlyOccurrence();
                default:
                    throw new NotImplementedException($@"Recurrence frequency '{PatternFrequency}' is not implemented.");
            }
        }

        /// <summary>
        /// Tries the pattern date in the start month and moves to the next month if it falls before
        /// OccurrenceStartTime. Example: a start on the 20th with fixed day 15 gives the 15th of
        /// the following month; a candidate on the start's own date equals the start, since both
        /// carry the same time of day, and is kept.
        /// </summary>
        private DateTime GetFirstMonthlyOccurrence()
        {
            DateTime result;
            var possibleFirstOccurrence = CalculateDateTimeForOccurrenceOfDayInMonth(OccurrenceStartTime.Year, OccurrenceStartTime.Month);
            if (possibleFirstOccurrence < OccurrenceStartTime)
            {
                // Stepping from the 1st keeps AddMonths from clamping the day; only the year and
                // month of this value are used.
                var monthFirstDayInMonth = new DateTime(OccurrenceStartTime.Year, OccurrenceStartTime.Month, 1).AddMonths(1);
                result = CalculateDateTimeForOccurrenceOfDayInMonth(monthFirstDayInMonth.Year, monthFirstDayInMonth.Month);
            }
            else
            {
                result = possibleFirstOccurrence;
            }

            return result;
        }

        /// <summary>
        /// Uses this year's date in PatternMonthOfYear if it is not before the start, otherwise
        /// next year's.
        /// </summary>
        private DateTime GetFirstYearlyOccurrence()
        {
            var possibleFirstOccurrence = CalculateDateTimeForOccurrenceOfDayInMonth(OccurrenceStartTime.Year, PatternMonthOfYear);
            if (possibleFirstOccurrence < OccurrenceStartTime)
            {
                possibleFirstOccurrence = CalculateDateTimeForOccurrenceOfDayInMonth(OccurrenceStartTime.Year + 1, PatternMonthOfYear);
            }

            return possibleFirstOccurrence;
        }

        /// <summary>
        /// Adding OccurrenceDuration lets overlap tests compare against when the final occurrence
        /// ends rather than when it begins.
        /// </summary>
        private DateTime GetEndOfLastOccurrence(DateTime defaultDateTime)
        {
            return GetLastOccurrence(defaultDateTime).Add(this.OccurrenceDuration);
        }

        /// <summary>
        /// Counted series compute the last start per frequency, end-dated series use RangeEndDate
        /// at the start's time of day, and any other limit returns defaultDateTime.
        /// </summary>
        private DateTime GetLastOccurrence(DateTime defaultDateTime)
        {
            DateTime lastOccurrence;
            if (RangeLimit == RecurrenceRangeLimit.LimitByNumberOfOccurrences)
            {
                switch (PatternFrequency)
                {
                    case RecurrencePatternFrequency.Daily:
                        lastOccurrence = this.GetLastDailyOccurrence();
                        break;
                    case RecurrencePatternFrequency.Weekly:
                        lastOccurrence = this.GetLastWeeklyOccurrence();
                        break;
                    case RecurrencePatternFrequency.Monthly:
                        lastOccurrence = this.GetLastMonthlyOccurrence();
                        break;
                    case RecurrencePatternFrequency.Yearly:
                        lastOccurrence = this.GetLastYearlyOccurrence();
                        break;
                    default:
                        throw new NotImplementedException($@"Recurrence frequency '{PatternFrequency}' is not implemented.");
                }
            }
            else if (RangeLimit == RecurrenceRangeLimit.LimitByDate)
            {
                // Adding TimeOfDay keeps an occurrence on the end date itself inside the series.
                lastOccurrence = RangeEndDate + OccurrenceStartTime.TimeOfDay;
            }
            else
            {
                lastOccurrence = defaultDateTime;
            }

            return lastOccurrence;
        }

        /// <summary>
        /// Steps from the start by the interval, counting steps whose weekday passes
        /// CheckDayOfWeek, until the count reaches RangeMaxOccurrences. Example: interval 1, all
        /// days, three occurrences: the count goes from 1 to 2 on the start day and to 3 on the
        /// next, by which time the date has advanced to start plus two days. A limit of 1 or less
        /// returns the start unchanged.
        /// </summary>
        private DateTime GetLastDailyOccurrence()
        {
            var lastOccurrence = OccurrenceStartTime;
            var occurences = 1;

            while (occurences < RangeMaxOccurrences)
            {
                if (CheckDayOfWeek(lastOccurrence.DayOfWeek))
                {
                    occurences++;
                }

                lastOccurrence = lastOccurrence.AddDays(_patternInterval);
            }

            return lastOccurrence;
        }

        /// <summary>
        /// Walks one day at a time, counting matching weekdays only in weeks whose counter is a
        /// multiple of the interval, until RangeMaxOccurrences days are counted. The date advances
        /// after each count, so the result is the day after the last counted one; e.g. a Monday
        /// start with only Monday selected and one occurrence returns the Tuesday.
        /// </summary>
        private DateTime GetLastWeeklyOccurrence()
        {
            var patternInterval = _patternInterval;
            var dayOfWeekIndex = 0;
            var weeks = 0;
            var lastOccurrence = OccurrenceStartTime;
            // Sunday is 0, so the week counter rolls over after each Saturday and weeks run Sunday
            // to Saturday from the start date's week.
            dayOfWeekIndex = (int)OccurrenceStartTime.DayOfWeek;
            var occurences = 0;

            while (occurences < RangeMaxOccurrences)
            {
                if ((weeks % patternInterval == 0) && CheckDayOfWeek(lastOccurrence.DayOfWeek))
                {
                    occurences++;
                }

                dayOfWeekIndex++;
                // True only when the index reaches 7, i.e. after a Saturday has been processed.
                if ((dayOfWeekIndex % 7) == 0)
                {
                    dayOfWeekIndex = 0;
                    weeks++;
                }

                lastOccurrence = lastOccurrence.AddDays(1);
            }

            return lastOccurrence;
        }

        /// <summary>
        /// Adds interval times (count minus one) months to the first occurrence, then re-resolves
        /// the pattern in that month because AddMonths clamps days and calculated weekday patterns
        /// land on different dates each month.
        /// </summary>
        private DateTime GetLastMonthlyOccurrence()
        {
            var firstOccurrence = GetFirstMonthlyOccurrence();
            var months = _patternInterval * (RangeMaxOccurrences - 1);
            var lastOccurence = firstOccurrence.AddMonths(months);
            return CalculateDateTimeForOccurrenceOfDayInMonth(lastOccurence.Year, lastOccurence.Month);
        }

        /// <summary>
        /// Moves count minus one years past the first occurrence and re-resolves the pattern in the
        /// resulting month.
        /// </summary>
        private DateTime GetLastYearlyOccurrence()
        {
            var firstOccurrence = GetFirstYearlyOccurrence();
            var lastOccurrence = firstOccurrence.AddYears(RangeMaxOccurrences - 1);
            return CalculateDateTimeForOccurrenceOfDayInMonth(lastOccurrence.Year, lastOccurrence.Month);
        }

        /// <summary>
        /// Resolves the pattern to a date in the given month. Fixed patterns use PatternDayOfMonth
        /// clamped to the month length; calculated patterns pick the last or the Nth day that
        /// passes CheckDayOfWeek. If PatternType is neither, the result is DateTime.MinValue plus
        /// the time of day.
        /// </summary>
        private DateTime CalculateDateTimeForOccurrenceOfDayInMonth(int year, int month)
        {
            var occurrence = DateTime.MinValue;
            if (this.PatternType == RecurrencePatternType.Fixed)
            {
                var day = Math.Min(DateTime.DaysInMonth(year, month), this.PatternDayOfMonth);
                occurrence = new DateTime(year, month, day);
            }
            else if (this.PatternType == RecurrencePatternType.Calculated)
            {
                // The calculated loops stop only when CheckDayOfWeek matches, so they rely on
                // PatternDaysOfWeek selecting at least one day.
                if (this.PatternOccurrenceOfDayInMonth == RecurrencePatternOccurrenceOfDayInMonth.Last)
                {
                    // Starts at the month's last day and steps back; with only Friday selected it
                    // returns the last Friday.
                    occurrence = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                    while (true)
                    {
                        if (CheckDayOfWeek(occurrence.DayOfWeek))
                        {
                            break;
                        }

                        occurrence = occurrence.AddDays(-1);
                    }
                }
                else
                {
                    // Counts matching days from the 1st until the count reaches N; with Tuesday
                    // selected and N of 2 it stops on the second Tuesday, and with all days and N
                    // of 1 it stops on the 1st.
                    occurrence = new DateTime(year, month, 1);
                    var occurrences = 0;
                    var occurrenceOfDayInMonth = (int)this.PatternOccurrenceOfDayInMonth;
                    while (true)
                    {
                        if (CheckDayOfWeek(occurrence.DayOfWeek))
                        {
                            occurrences++;
                        }

                        if (occurrences >= occurrenceOfDayInMonth)
                        {
                            break;
                        }

                        occurrence = occurrence.AddDays(1);
                    }
                }
            }

            // Gives the resolved date OccurrenceStartTime's time of day.
            occurrence = occurrence.Add(this.OccurrenceStartTime.TimeOfDay);
            return occurrence;
        }

        /// <summary>
        /// Walks from OccurrenceStartTime in steps of the interval: the first loop skips
        /// occurrences ending before rangeStart, the second emits overlapping ones up to the last
        /// occurrence and rangeEnd, keeping only days that pass CheckDayOfWeek. Example: 09:00
        /// start, one hour, interval 2, window from midnight three days later: the start and the +2
        /// day occurrence end before the window, so the first candidate is +4 days.
        /// </summary>
        private List<Appointment> GetDailyAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd, Appointment rootAppointment)
        {
            var appointments = new List<Appointment>();
            var patternInterval = _patternInterval;
            var lastOccurence = GetEndOfLastOccurrence(rangeEnd);
            var occurrenceStartTime = OccurrenceStartTime;
            var occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;
            // Skipped occurrences are not day-filtered; only the stepping matters here.
            while ((occurrenceEndTime < rangeStart) && (occurrenceStartTime <= lastOccurence))
            {
                occurrenceStartTime = occurrenceStartTime.AddDays(patternInterval);
                occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;
            }

            while ((occurrenceEndTime >= rangeStart) && (occurrenceStartTime <= lastOccurence) && (occurrenceStartTime <= rangeEnd))
            {
                if (CheckDayOfWeek(occurrenceStartTime.DayOfWeek))
                {
                    var appointment = new Appointment(occurrenceStartTime, occurrenceEndTime)
                    {
                        Subject = rootAppointment?.Subject,
                        AllDayEvent = false
                    };
                    appointments.Add(appointment);
                }

                occurrenceStartTime = occurrenceStartTime.AddDays(patternInterval);
                // Ends advance by the same step, so each appointment keeps exactly
                // OccurrenceDuration.
                occurrenceEndTime = occurrenceEndTime.AddDays(patternInterval);
            }

            return appointments;
        }

        /// <summary>
        /// Steps one day at a time rather than by the interval; the week counter selects which
        /// weeks are active, and CheckDayOfWeek selects days within them.
        /// </summary>
        private List<Appointment> GetWeeklyAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd, Appointment rootAppointment)
        {
            var appointments = new List<Appointment>();
            var patternInterval = _patternInterval;
            var lastOccurence = GetEndOfLastOccurrence(rangeEnd);
            // The initial week counter is derived from the distance between the start date and the
            // range start, plus the weekday of the start date, so weeks count from the Sunday of the
            // first week. This counter then drives the every-Nth-week test below.
            var daysInRange = (rangeStart.Date - OccurrenceStartTime.Date).Days;
            var dayOfWeekIndex = (int)rangeStart.Date.DayOfWeek;
            // Example: a Wednesday start (DayOfWeek 3) and a window starting 12 days later on a
            // Monday give (12 + 3) / 7 = 2, so with an interval of 2 that week is active.
            var weeks = (daysInRange + (int)OccurrenceStartTime.DayOfWeek) / 7;
            var occurrenceStartTime = OccurrenceStartTime;
            var occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;
            // Advances the date without touching weeks or dayOfWeekIndex; those were already set
            // from rangeStart's date.
            while ((occurrenceEndTime < rangeStart) && (occurrenceStartTime <= lastOccurence))
            {
                occurrenceStartTime = occurrenceStartTime.AddDays(1);
                occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;
            }

            while ((occurrenceEndTime >= rangeStart) && (occurrenceStartTime <= lastOccurence) && (occurrenceStartTime <= rangeEnd))
            {
                // Days in inactive weeks still advance the counters but produce no appointment.
                if ((weeks % patternInterval == 0) && CheckDayOfWeek(occurrenceStartTime.DayOfWeek))
                {
                    var appointment = new Appointment(occurrenceStartTime, occurrenceEndTime)
                    {
                        Subject = rootAppointment?.Subject,
                        AllDayEvent = false
                    };
                    appointments.Add(appointment);
                }

                dayOfWeekIndex++;
                if ((dayOfWeekIndex % 7) == 0)
                {
                    dayOfWeekIndex = 0;
                    weeks++;
                }

                occurrenceStartTime = occurrenceStartTime.AddDays(1);
                occurrenceEndTime = occurrenceEndTime.AddDays(1);
            }

            return appointments;
        }

        /// <summary>
        /// Starts at the first pattern date, skips occurrences ending before rangeStart, then emits
        /// each overlapping one. Each step adds the interval in months and re-resolves the pattern
        /// in the new month, so day filtering happens inside
        /// CalculateDateTimeForOccurrenceOfDayInMonth rather than here.
        /// </summary>
        private List<Appointment> GetMonthlyAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd, Appointment rootAppointment)
        {
            var appointments = new List<Appointment>();
            // Yearly series ignore PatternInterval and always step twelve months.
            var patternInterval = PatternFrequency == RecurrencePatternFrequency.Yearly ? 12 : _patternInterval;
            var lastOccurence = GetEndOfLastOccurrence(rangeEnd);
            var occurrenceStartTime = GetFirstOccurrence();
            var occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;

            while ((occurrenceEndTime < rangeStart) && (occurrenceStartTime <= lastOccurence))
            {
                // Re-resolving restores the pattern day after AddMonths: a fixed day 31 resolved
                // to the 30th comes back to the 31st in a 31-day month.
                var calcStartDate = occurrenceStartTime.AddMonths(patternInterval);
                occurrenceStartTime = CalculateDateTimeForOccurrenceOfDayInMonth(calcStartDate.Year, calcStartDate.Month);
                occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;
            }

            while ((occurrenceEndTime >= rangeStart) && (occurrenceStartTime <= lastOccurence) && (occurrenceStartTime <= rangeEnd))
            {
                var appointment = new Appointment(occurrenceStartTime, occurrenceEndTime)
                {
                    Subject = rootAppointment?.Subject,
                    AllDayEvent = false
                };
                appointments.Add(appointment);
                var calcStartDate = occurrenceStartTime.AddMonths(patternInterval);
                occurrenceStartTime = CalculateDateTimeForOccurrenceOfDayInMonth(calcStartDate.Year, calcStartDate.Month);
                occurrenceEndTime = occurrenceStartTime + OccurrenceDuration;
            }

            return appointments;
        }

        /// <summary>
        /// Tests bit 1 &lt;&lt; DayOfWeek with Sunday as bit 0, e.g. Wednesday tests 1 &lt;&lt; 3 =
        /// 8, so each RecurrencePatternDaysOfWeek flag must sit at that bit for matches to be
        /// correct. None always gives false.
        /// </summary>
        private bool CheckDayOfWeek(DayOfWeek dayOfWeek)
        {
            if (PatternDaysOfWeek == RecurrencePatternDaysOfWeek.None)
            {
                return false;
            }

            return (PatternDaysOfWeek & (RecurrencePatternDaysOfWeek)(1 << (int)dayOfWeek)) != 0;
        }

        #region Description helper methods

        /// <summary>
        /// The default branch serves Yearly; daily text states the interval only when all days are
        /// selected, otherwise it lists the days.
        /// </summary>
        private string GetRecurrencePatternString()
        {
            switch (PatternFrequency)
            {
                case RecurrencePatternFrequency.Daily:
                    if (this.PatternDaysOfWeek == RecurrencePatternDaysOfWeek.All)
                    {
                        return $@"Occurs every {this.PatternInterval} day(s)";
                    }
                    return @"Occurs every " + GetDaysOfWeekString(this.PatternDaysOfWeek);
                case RecurrencePatternFrequency.Weekly:
                    return $@"Occurs every {this.PatternInterval} week(s) on {GetDaysOfWeekString(this.PatternDaysOfWeek)}";
                case RecurrencePatternFrequency.Monthly:
                    if (this.PatternType == RecurrencePatternType.Fixed)
                    {
                        return $@"Occurs day {this.PatternDayOfMonth} of every {this.PatternInterval} month(s)";
                    }
                    return $@"Occurs the {this.PatternOccurrenceOfDayInMonth} {GetDaysOfWeekString(this.PatternDaysOfWeek)} of every {this.PatternInterval} month(s)";
                default:
                    // PatternMonthOfYear is one-based, hence the minus one; it must be 1 to 12 to
                    // yield a month name.
                    var monthOfYear = DateTimeFormatInfo.InvariantInfo.MonthNames[this.PatternMonthOfYear - 1];
                    if (this.PatternType == RecurrencePatternType.Fixed)
                    {
                        return $@"Occurs every {monthOfYear} {this.PatternDayOfMonth}";
                    }
                    return $@"Occurs the {this.PatternOccurrenceOfDayInMonth} {GetDaysOfWeekString(this.PatternDaysOfWeek)} of {monthOfYear}";
            }
        }

        /// <summary>
        /// RangeStartDate is written as a short date in the current culture, followed by the limit;
        /// unlimited series state only the start.
        /// </summary>
        private string GetDateRangeString()
        {
            switch (this.RangeLimit)
            {
                case RecurrenceRangeLimit.LimitByNumberOfOccurrences:
                    return $"effective {this.RangeStartDate:d} for {this.RangeMaxOccurrences} occurrences";
                case RecurrenceRangeLimit.LimitByDate:
                    return $"effective {this.RangeStartDate:d} until {this.RangeEndDate:d}";
                default:
                    return $"effective {this.RangeStartDate:d}";
            }
        }

        /// <summary>
        /// Durations under a day show start and end clock times; longer ones pick a unit: a nonzero
        /// minutes part gives total minutes, else a nonzero hours part gives total hours, else
        /// days. Example: one day and two hours shows "for 26 hours"; one day and 30 minutes shows
        /// "for 1470 minutes".
        /// </summary>
        private string GetTimeRangeString()
        {
            if (this.OccurrenceDuration < TimeSpan.FromDays(1))
            {
                return $@"from {this.OccurrenceStartTime:t} to {this.OccurrenceStartTime + this.OccurrenceDuration:t}";
            }

            if (this.OccurrenceDuration.Minutes != 0)
            {
                return $@"from {this.OccurrenceStartTime:t} for {this.OccurrenceDuration.TotalMinutes} minutes";
            }

            if (this.OccurrenceDuration.Hours != 0)
            {
                return $@"from {this.OccurrenceStartTime:t} for {this.OccurrenceDuration.TotalHours} hours";
            }

            return $@"from {this.OccurrenceStartTime:t} for {this.OccurrenceDuration.TotalDays} days";
        }

        /// <summary>
        /// Named combinations get fixed words; other masks list the set days from Monday to Sunday,
        /// comma-separated with "and" before the last, e.g. "Monday, Wednesday and Friday", and a
        /// single day gives just its name.
        /// </summary>
        private static string GetDaysOfWeekString(RecurrencePatternDaysOfWeek patternDaysOfWeek)
        {
            switch (patternDaysOfWeek)
            {
                case RecurrencePatternDaysOfWeek.None:
                    return @"no days";
                case RecurrencePatternDaysOfWeek.All:
                    return @"all days";
                case RecurrencePatternDaysOfWeek.AllWeekdays:
                    return @"weekdays";
                default:
                    var days = new[]
                               {
                                   RecurrencePatternDaysOfWeek.Monday,
                                   RecurrencePatternDaysOfWeek.Tuesday,
                                   RecurrencePatternDaysOfWeek.Wednesday,
                                   RecurrencePatternDaysOfWeek.Thursday,
                                   RecurrencePatternDaysOfWeek.Friday,
                                   RecurrencePatternDaysOfWeek.Saturday,
                                   RecurrencePatternDaysOfWeek.Sunday
                               }
                               .Where(day => patternDaysOfWeek.HasFlag(day))
                               .ToArray();

                    return days.Length != 1 ? $"{string.Join(@", ", days.Take(days.Length - 1))} and {days.Last()}" : $"{days[0]}";
            }
        }
        #endregion
        #endregion
    }
}
