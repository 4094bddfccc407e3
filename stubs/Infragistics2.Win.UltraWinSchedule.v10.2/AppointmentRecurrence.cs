// Stand-in for Infragistics UltraWinSchedule: the recurrence of an appointment, and the
// occurrences that it makes; its pattern is a date recurrence's.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinSchedule
{
    public class DateRecurrence
    {
        public RecurrencePatternFrequency PatternFrequency { get; set; }
        public int PatternInterval { get; set; }
        public RecurrencePatternDaysOfWeek PatternDaysOfWeek { get; set; }
        public int PatternDayOfMonth { get; set; }
        public int PatternMonthOfYear { get; set; }
        public RecurrencePatternOccurrenceOfDayInMonth PatternOccurrenceOfDayInMonth { get; set; }
        public RecurrencePatternType PatternType { get; set; }
    }

    public class AppointmentRecurrence : DateRecurrence
    {
        public AppointmentRecurrence()
        {
            Id = Guid.NewGuid();
            PatternInterval = 1;
            PatternDaysOfWeek = RecurrencePatternDaysOfWeek.All;
            RangeMaxOccurrences = 10;
        }

        internal AppointmentRecurrence(Guid id) : this()
        {
            Id = id;
        }

        public Guid Id { get; }
        public DateTime OccurrenceStartTime { get; set; }
        public TimeSpan OccurrenceDuration { get; set; }
        public RecurrenceRangeLimit RangeLimit { get; set; }
        public int RangeMaxOccurrences { get; set; }
        public DateTime RangeStartDate { get; set; }
        public DateTime RangeEndDate { get; set; }

        /// <summary>
        /// Takes the time of the appointment as the time of each occurrence, and its day as the
        /// day the pattern starts from.
        /// </summary>
        public void InitializeFromAppointment(Appointment appointment)
        {
            OccurrenceStartTime = appointment.StartDateTime;
            OccurrenceDuration = appointment.EndDateTime - appointment.StartDateTime;
            RangeStartDate = appointment.StartDateTime.Date;
            PatternDayOfMonth = appointment.StartDateTime.Day;
            PatternMonthOfYear = appointment.StartDateTime.Month;
        }

        /// <summary>
        /// Copies the pattern, times and range of another recurrence.
        /// </summary>
        public void InitializeFrom(AppointmentRecurrence source, bool copyId)
        {
            OccurrenceStartTime = source.OccurrenceStartTime;
            OccurrenceDuration = source.OccurrenceDuration;
            PatternFrequency = source.PatternFrequency;
            PatternInterval = source.PatternInterval;
            PatternDaysOfWeek = source.PatternDaysOfWeek;
            PatternDayOfMonth = source.PatternDayOfMonth;
            PatternMonthOfYear = source.PatternMonthOfYear;
            PatternOccurrenceOfDayInMonth = source.PatternOccurrenceOfDayInMonth;
            PatternType = source.PatternType;
            RangeLimit = source.RangeLimit;
            RangeMaxOccurrences = source.RangeMaxOccurrences;
            RangeStartDate = source.RangeStartDate;
            RangeEndDate = source.RangeEndDate;
        }

        /// <summary>
        /// Walks the days from the first occurrence to the end of the range, counting the
        /// occurrences so that a limit by number or by date ends the walk.
        /// </summary>
        internal IEnumerable<Appointment> GetOccurrences(DateTime rangeStart, DateTime rangeEnd, Appointment root)
        {
            var result = new List<Appointment>();
            int count = 0;
            for (var day = OccurrenceStartTime.Date; day <= rangeEnd.Date; day = day.AddDays(1))
            {
                if (!IsOccurrenceDay(day))
                {
                    continue;
                }
                count++;
                if ((RangeLimit == RecurrenceRangeLimit.EndAfter && count > RangeMaxOccurrences) || (RangeLimit == RecurrenceRangeLimit.EndByDate && day > RangeEndDate.Date))
                {
                    break;
                }
                var start = day + OccurrenceStartTime.TimeOfDay;
                var end = start + OccurrenceDuration;
                if (end >= rangeStart && start <= rangeEnd)
                {
                    result.Add(new Appointment(start, end, false) { RecurringAppointmentRoot = root, Subject = root?.Subject, OriginalStartDateTime = start });
                }
            }
            return result;
        }

        private bool IsOccurrenceDay(DateTime day)
        {
            var first = OccurrenceStartTime.Date;
            int interval = Math.Max(PatternInterval, 1);
            switch (PatternFrequency)
            {
                case RecurrencePatternFrequency.Daily:
                    return (day - first).Days % interval == 0 && HasDay(day);
                case RecurrencePatternFrequency.Weekly:
                    // Weeks are counted from the Sunday that starts each week.
                    return (day.AddDays(-(int)day.DayOfWeek) - first.AddDays(-(int)first.DayOfWeek)).Days / 7 % interval == 0 && HasDay(day);
                case RecurrencePatternFrequency.Monthly:
                    return ((day.Year - first.Year) * 12 + day.Month - first.Month) % interval == 0 && IsDayOfMonth(day);
                default:
                    return day.Month == PatternMonthOfYear && IsDayOfMonth(day);
            }
        }

        /// <summary>
        /// A fixed day of the month (the last day for a shorter month), or the first to fourth or
        /// the last of the selected week days in the month.
        /// </summary>
        private bool IsDayOfMonth(DateTime day)
        {
            if (PatternType == RecurrencePatternType.ExplicitDayOfMonth)
            {
                return day.Day == Math.Min(PatternDayOfMonth, DateTime.DaysInMonth(day.Year, day.Month));
            }
            if (!HasDay(day))
            {
                return false;
            }
            if (PatternOccurrenceOfDayInMonth == RecurrencePatternOccurrenceOfDayInMonth.Last)
            {
                for (var later = day.AddDays(1); later.Month == day.Month; later = later.AddDays(1))
                {
                    if (HasDay(later))
                    {
                        return false;
                    }
                }
                return true;
            }
            int index = 0;
            for (var earlier = new DateTime(day.Year, day.Month, 1); earlier <= day; earlier = earlier.AddDays(1))
            {
                if (HasDay(earlier))
                {
                    index++;
                }
            }
            return index == (int)PatternOccurrenceOfDayInMonth;
        }

        private bool HasDay(DateTime day)
        {
            return ((int)PatternDaysOfWeek & (1 << (int)day.DayOfWeek)) != 0;
        }
    }
}
