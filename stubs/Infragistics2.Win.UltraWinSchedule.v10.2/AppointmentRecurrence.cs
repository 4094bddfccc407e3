// Stand-in for Infragistics UltraWinSchedule: the recurrence of an appointment as the calendar XML
// gives it, and the occurrences that it makes.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Infragistics.Win.UltraWinSchedule
{
    internal class AppointmentRecurrence
    {
        private readonly DateTime occurrenceStartTime;
        private readonly TimeSpan occurrenceDuration;
        private readonly string frequency;
        private readonly int interval;
        private readonly int daysOfWeek;
        private readonly int dayOfMonth;
        private readonly int monthOfYear;
        private readonly string occurrenceOfDayInMonth;
        private readonly bool calculated;
        private readonly string rangeLimit;
        private readonly int maxOccurrences;
        private readonly DateTime rangeEndDate;

        internal AppointmentRecurrence(XmlElement element)
        {
            occurrenceStartTime = UltraCalendarInfo.ReadDate(element["OccurrenceStartTime"]);
            occurrenceDuration = XmlConvert.ToTimeSpan(element["OccurrenceDuration"].InnerText);
            frequency = element["PatternFrequency"].InnerText;
            interval = XmlConvert.ToInt32(element["PatternInterval"].InnerText);
            daysOfWeek = ParseDaysOfWeek(element["PatternDaysOfWeek"].InnerText);
            dayOfMonth = XmlConvert.ToInt32(element["PatternDayOfMonth"].InnerText);
            monthOfYear = XmlConvert.ToInt32(element["PatternMonthOfYear"].InnerText);
            occurrenceOfDayInMonth = element["PatternOccurrenceOfDayInMonth"].InnerText;
            calculated = element["PatternType"].InnerText == "Calculated";
            rangeLimit = element["RangeLimit"].InnerText;
            maxOccurrences = XmlConvert.ToInt32(element["RangeMaxOccurrences"].InnerText);
            rangeEndDate = UltraCalendarInfo.ReadDate(element["RangeEndDate"]);
        }

        /// <summary>
        /// Walks the days from the first occurrence to the end of the range, counting the
        /// occurrences so that a limit by number or by date ends the walk.
        /// </summary>
        internal IEnumerable<Appointment> GetOccurrences(DateTime rangeStart, DateTime rangeEnd)
        {
            var result = new List<Appointment>();
            int count = 0;
            for (var day = occurrenceStartTime.Date; day <= rangeEnd.Date; day = day.AddDays(1))
            {
                if (!IsOccurrenceDay(day))
                {
                    continue;
                }
                count++;
                if ((rangeLimit == "LimitByNumberOfOccurrences" && count > maxOccurrences) || (rangeLimit == "LimitByDate" && day > rangeEndDate.Date))
                {
                    break;
                }
                var start = day + occurrenceStartTime.TimeOfDay;
                var end = start + occurrenceDuration;
                if (end >= rangeStart && start <= rangeEnd)
                {
                    result.Add(new Appointment(start, end, false));
                }
            }
            return result;
        }

        private bool IsOccurrenceDay(DateTime day)
        {
            var first = occurrenceStartTime.Date;
            switch (frequency)
            {
                case "Daily":
                    return (day - first).Days % interval == 0 && HasDay(day);
                case "Weekly":
                    // Weeks are counted from the Sunday that starts each week.
                    return (day.AddDays(-(int)day.DayOfWeek) - first.AddDays(-(int)first.DayOfWeek)).Days / 7 % interval == 0 && HasDay(day);
                case "Monthly":
                    return ((day.Year - first.Year) * 12 + day.Month - first.Month) % interval == 0 && IsDayOfMonth(day);
                default:
                    return day.Month == monthOfYear && IsDayOfMonth(day);
            }
        }

        /// <summary>
        /// A fixed day of the month (the last day for a shorter month), or the first to fourth or
        /// the last of the selected week days in the month.
        /// </summary>
        private bool IsDayOfMonth(DateTime day)
        {
            if (!calculated)
            {
                return day.Day == Math.Min(dayOfMonth, DateTime.DaysInMonth(day.Year, day.Month));
            }
            if (!HasDay(day))
            {
                return false;
            }
            if (occurrenceOfDayInMonth == "Last")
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
            return index == Array.IndexOf(new[] { "None", "First", "Second", "Third", "Fourth" }, occurrenceOfDayInMonth);
        }

        /// <summary>
        /// Bit n of the week days stands for DayOfWeek n: Sunday is 1, Saturday 64.
        /// </summary>
        private bool HasDay(DateTime day)
        {
            return (daysOfWeek & (1 << (int)day.DayOfWeek)) != 0;
        }

        private static int ParseDaysOfWeek(string text)
        {
            var names = new[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
            int result = 0;
            foreach (var name in text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int bit = Array.IndexOf(names, name);
                result |= bit >= 0 ? 1 << bit : name == "AllWeekdays" ? 62 : name == "All" ? 127 : 0;
            }
            return result;
        }
    }
}
