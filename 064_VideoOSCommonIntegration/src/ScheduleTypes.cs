/*
 * Converts schedule settings between enum values and lowercase text names, and does the calendar
 * arithmetic a schedule needs: weekday indexing, setting a time of day, stepping by days and by
 * months. Weekdays are numbered with Monday as 0 and Sunday as 6. GetWeekDay produces that index
 * from a DateTime, and GetDayString, IsDayOfType and the seven-slot WeeklyInfo.Days array all read
 * it. Each enum's Get...String method has a Get...Enum partner that maps the same text back, with
 * "undefined" and Undefined as the fallbacks. The nested Info classes are plain mutable holders
 * for daily, weekly, monthly and sub-day settings, starting at -1, TimeSpan.MinValue or an
 * Undefined member.
 */
using System;

namespace VideoOS.Common.Integration
{
    public static class ScheduleTypes
    {
        /// <summary>
        /// Undefined is 0, so a fresh field or default(FrequencyType) reads as Undefined, and it is
        /// also what GetFrequencyTypeEnum returns for unrecognised text.
        /// </summary>
        public enum FrequencyType
        {
            Undefined = 0,
            Daily,
            Weekly,
            Monthly
        }

        public enum MonthlyType
        {
            Undefined = 0,
            AbsoluteDay,
            RelativeDay
        }

        public enum SubdayType
        {
            Undefined = 0,
            Once,
            Recurring
        }

        /// <summary>
        /// Fields of this type, such as MonthlyRelativeDayInfo.Offset, start as Undefined because
        /// it is 0.
        /// </summary>
        public enum MonthlyRelativeOffset
        {
            Undefined = 0,
            First,
            Second,
            Third,
            Fourth,
            Last
        }

        /// <summary>
        /// Monday through Sunday are 1 through 7, one more than the weekday index from GetWeekDay;
        /// Day, WeekDay and WeekendDay are groups that IsDayOfType matches against several indexes.
        /// </summary>
        public enum MonthlyRelativeDay
        {
            Undefined = 0,
            Monday,
            Tuesday,
            Wednesday,
            Thursday,
            Friday,
            Saturday,
            Sunday,
            Day,
            WeekDay,
            WeekendDay
        }

        /// <summary>
        /// Takes the Monday-based index from GetWeekDay (0 = Monday, 6 = Sunday); any other
        /// integer, such as 7 or -1, gives "undefined".
        /// </summary>
        internal static string GetDayString(int weekday)
        {
            switch (weekday)
            {
                case 0:
                    return "monday";
                case 1:
                    return "tuesday";
                case 2:
                    return "wednesday";
                case 3:
                    return "thursday";
                case 4:
                    return "friday";
                case 5:
                    return "saturday";
                case 6:
                    return "sunday";
            }

            return "undefined";
        }

        /// <summary>
        /// Produces the lowercase names GetFrequencyTypeEnum accepts, so a value round-trips;
        /// Undefined or an out-of-range cast falls through to "undefined", which parses back to
        /// Undefined.
        /// </summary>
        internal static string GetFrequencyTypeString(FrequencyType frequencyType)
        {
            switch (frequencyType)
            {
                case FrequencyType.Daily:
                    return "daily";
                case FrequencyType.Weekly:
                    return "weekly";
                case FrequencyType.Monthly:
                    return "monthly";
            }

            return "undefined";
        }

        internal static string GetMonthlyTypeString(MonthlyType monthlyType)
        {
            switch (monthlyType)
            {
                case MonthlyType.AbsoluteDay:
                    return "absoluteday";
                case MonthlyType.RelativeDay:
                    return "relativeday";
            }

            return "undefined";
        }

        internal static string GetSubDayTypeString(SubdayType subdayType)
        {
            switch (subdayType)
            {
                case SubdayType.Once:
                    return "once";
                case SubdayType.Recurring:
                    return "recurring";
            }

            return "undefined";
        }

        internal static string GetMonthlyRelativeOffsetString(MonthlyRelativeOffset monthlyRelativeOffset)
        {
            switch (monthlyRelativeOffset)
            {
                case MonthlyRelativeOffset.First:
                    return "first";
                case MonthlyRelativeOffset.Second:
                    return "second";
                case MonthlyRelativeOffset.Third:
                    return "third";
                case MonthlyRelativeOffset.Fourth:
                    return "fourth";
                case MonthlyRelativeOffset.Last:
                    return "last";
            }

            return "undefined";
        }

        internal static string GetMonthlyRelativeDayString(MonthlyRelativeDay monthlyRelativeDay)
        {
            switch (monthlyRelativeDay)
            {
                case MonthlyRelativeDay.Monday:
                    return "monday";
                case MonthlyRelativeDay.Tuesday:
                    return "tuesday";
                case MonthlyRelativeDay.Wednesday:
                    return "wednesday";
                case MonthlyRelativeDay.Thursday:
                    return "thursday";
                case MonthlyRelativeDay.Friday:
                    return "friday";
                case MonthlyRelativeDay.Saturday:
                    return "saturday";
                case MonthlyRelativeDay.Sunday:
                    return "sunday";
                case MonthlyRelativeDay.Day:
                    return "day";
                case MonthlyRelativeDay.WeekDay:
                    return "weekday";
                case MonthlyRelativeDay.WeekendDay:
                    return "weekendday";
            }

            return "undefined";
        }

        /// <summary>
        /// String == is ordinal and case-sensitive, so "Daily", " daily" or null all yield
        /// Undefined.
        /// </summary>
        internal static FrequencyType GetFrequencyTypeEnum(string frequencyType)
        {
            if (frequencyType == "daily")
                return FrequencyType.Daily;
            if (frequencyType == "weekly")
                return FrequencyType.Weekly;
            if (frequencyType == "monthly")
                return FrequencyType.Monthly;
            return FrequencyType.Undefined;
        }

        internal static MonthlyType GetMonthlyTypeEnum(string monthlyType)
        {
            if (monthlyType == "absoluteday")
                return MonthlyType.AbsoluteDay;
            if (monthlyType == "relativeday")
                return MonthlyType.RelativeDay;
            return MonthlyType.Undefined;
        }

        internal static SubdayType GetSubDayTypeEnum(string subdayType)
        {
            if (subdayType == "once")
                return SubdayType.Once;
            if (subdayType == "recurring")
                return SubdayType.Recurring;
            return SubdayType.Undefined;
        }

        internal static MonthlyRelativeOffset GetMonthlyRelativeOffsetEnum(string monthlyRelativeOffset)
        {
            if (monthlyRelativeOffset == "first")
                return MonthlyRelativeOffset.First;
            if (monthlyRelativeOffset == "second")
                return MonthlyRelativeOffset.Second;
            if (monthlyRelativeOffset == "third")
                return MonthlyRelativeOffset.Third;
            if (monthlyRelativeOffset == "fourth")
                return MonthlyRelativeOffset.Fourth;
            if (monthlyRelativeOffset == "last")
                return MonthlyRelativeOffset.Last;
            return MonthlyRelativeOffset.Undefined;
        }

        /// <summary>
        /// Same text as GetMonthlyRelativeDayString, again case-sensitive; "weekday" maps to the
        /// WeekDay group, which IsDayOfType matches for indexes 0 to 4, not to a single day.
        /// </summary>
        internal static MonthlyRelativeDay GetMonthlyRelativeDayEnum(string monthlyRelativeDay)
        {
            if (monthlyRelativeDay == "monday")
                return MonthlyRelativeDay.Monday;
            if (monthlyRelativeDay == "tuesday")
                return MonthlyRelativeDay.Tuesday;
            if (monthlyRelativeDay == "wednesday")
                return MonthlyRelativeDay.Wednesday;
            if (monthlyRelativeDay == "thursday")
                return MonthlyRelativeDay.Thursday;
            if (monthlyRelativeDay == "friday")
                return MonthlyRelativeDay.Friday;
            if (monthlyRelativeDay == "saturday")
                return MonthlyRelativeDay.Saturday;
            if (monthlyRelativeDay == "sunday")
                return MonthlyRelativeDay.Sunday;
            if (monthlyRelativeDay == "day")
                return MonthlyRelativeDay.Day;
            if (monthlyRelativeDay == "weekday")
                return MonthlyRelativeDay.WeekDay;
            if (monthlyRelativeDay == "weekendday")
                return MonthlyRelativeDay.WeekendDay;
            return MonthlyRelativeDay.Undefined;
        }

        /// <summary>
        /// weekday is the Monday-based index; e.g. Saturday is 5, so it matches Saturday, Day and
        /// WeekendDay but not WeekDay, and Undefined matches nothing.
        /// </summary>
        internal static bool IsDayOfType(int weekday, MonthlyRelativeDay relativeDay)
        {
            switch (relativeDay)
            {
                case MonthlyRelativeDay.Monday:
                    return weekday == 0;
                case MonthlyRelativeDay.Tuesday:
                    return weekday == 1;
                case MonthlyRelativeDay.Wednesday:
                    return weekday == 2;
                case MonthlyRelativeDay.Thursday:
                    return weekday == 3;
                case MonthlyRelativeDay.Friday:
                    return weekday == 4;
                case MonthlyRelativeDay.Saturday:
                    return weekday == 5;
                case MonthlyRelativeDay.Sunday:
                    return weekday == 6;
                case MonthlyRelativeDay.Day:
                    return true;
                case MonthlyRelativeDay.WeekDay:
                    return (weekday >= 0 && weekday <= 4);
                case MonthlyRelativeDay.WeekendDay:
                    return (weekday == 5 || weekday == 6);
            }

            return false;
        }

        internal static int GetWeekDay(DateTime time)
        {
            // DayOfWeek counts Sunday as 0 and Monday as 1, so subtracting 1 gives Monday 0
            // through Saturday 5 and leaves Sunday at -1, which the next step moves to 6.
            var wd = (int) time.DayOfWeek - 1;
            if (wd < 0)
                wd = 6;
            return wd;
        }

        internal static DateTime SetTimeOfDayAndAccountForDST(DateTime time, TimeSpan timeOfDay)
        {
            // Starts from midnight of the given date, discarding its time; the new value has
            // DateTimeKind.Unspecified whatever kind time had.
            var result = new DateTime(time.Year, time.Month, time.Day);

            result = result + timeOfDay;

            // Hours is only the hour component, so whole days in timeOfDay, though added above,
            // are not part of this comparison.
            var hourDesired = timeOfDay.Hours;
            var hourActual = result.Hour;

            // Handle DST edge cases:
            // any attempt to set a time between 2-3am is set to 3am, otherwise the result
            // is shifted one hour towards the desired hour.
            if (hourDesired != hourActual)
            {
                if (hourDesired >= 2 && hourDesired <= 3)
                {
                    // A desired hour of 2 or 3 is pinned to 03:00:00 on the same date, dropping
                    // any minutes and seconds from timeOfDay.
                    result = new DateTime(time.Year, time.Month, time.Day, 3, 0, 0);
                }
                else
                {
                    // If the actual hour is one past the desired one, with 23 wrapping to 0, step
                    // back an hour, e.g. desired 5 and actual 6 gives 5; any other mismatch steps
                    // forward an hour.
                    if ((hourDesired + 1) % 24 == hourActual)
                    {
                        result = result - TimeSpan.FromHours(1);
                    }
                    else
                    {
                        result = result + TimeSpan.FromHours(1);
                    }
                }
            }

            return result;
        }

        internal static DateTime AddDaysAndAccountForDST(DateTime time, int days)
        {
            // Time of day is dropped first, so the sum lands on midnight of the target date, e.g.
            // a 14:30 input plus 3 days gives 00:00 three days on.
            var result = new DateTime(time.Year, time.Month, time.Day);
            if (days >= 0)
            {
                result += TimeSpan.FromDays(days);
            }
            else
            {
                // Negative counts subtract a positive span, so -2 moves back two midnights.
                result -= TimeSpan.FromDays(-days);
            }

            // Handle DST edge cases: add an hour if the result ended one hour before midnight
            // and take away an hour if it ended at 1 am.
            var hour = result.Hour;
            if (hour == 23)
            {
                // day with 23 hours
                result += TimeSpan.FromHours(1);
            }
            else if (hour == 1)
            {
                // day with 25 hours
                result -= TimeSpan.FromHours(1);
            }

            return result;
        }

        internal static DateTime AddMonths(DateTime time, int months)
        {
            // Integer division and % truncate toward zero, so for negative months the remainder is
            // negative too and the checks below carry month back into 1..12. E.g. January with -1:
            // year unchanged, month 0, then December of the year before. November with 14: year
            // +1, month 13, then January two years later.
            int year = time.Year + (months / 12);
            int month = time.Month + (months % 12);

            if (month > 12)
            {
                month -= 12;
                year++;
            }
            else if (month <= 0)
            {
                month += 12;
                year--;
            }

            // Returns the first of the month at midnight; the input's day and time are not kept,
            // so no month-length clamping is needed.
            return new DateTime(year, month, 1);
        }

        internal class DailyInfo
        {
            /// <summary>
            /// Starts at -1 until a value is assigned.
            /// </summary>
            public int Every = -1;
        }

        internal class WeeklyInfo
        {
            public int Every = -1;
            /// <summary>
            /// Seven flags indexed by the Monday-based weekday from GetWeekDay, so Days[6] is
            /// Sunday.
            /// </summary>
            public bool[] Days;

            public WeeklyInfo()
            {
                // All flags start false, so a new WeeklyInfo selects no day.
                Days = new bool[7];
                for (var i = 0; i < 7; i++)
                {
                    Days[i] = false;
                }
            }
        }

        internal class MonthlyAbsoluteDayInfo
        {
            public int Day = -1;
        }

        internal class MonthlyRelativeDayInfo
        {
            public MonthlyRelativeOffset Offset;
            public MonthlyRelativeDay Day;
        }

        internal class MonthlyInfo
        {
            public int Day = -1;
            public MonthlyType Type;

            /// <summary>
            /// Both detail objects are created up front, so AbsoluteDay and RelativeDay are never
            /// null on a new instance, whatever Type holds.
            /// </summary>
            public MonthlyAbsoluteDayInfo AbsoluteDay = new MonthlyAbsoluteDayInfo();
            public MonthlyRelativeDayInfo RelativeDay = new MonthlyRelativeDayInfo();
        }

        internal class SubdayOnceInfo
        {
            /// <summary>
            /// Starts at TimeSpan.MinValue; passing that unchanged to SetTimeOfDayAndAccountForDST
            /// would overflow the DateTime addition and throw ArgumentOutOfRangeException.
            /// </summary>
            public TimeSpan TimeOfDay = TimeSpan.MinValue;
        }

        internal class SubdayRecurringInfo
        {
            public TimeSpan Frequency = TimeSpan.MinValue;
            public TimeSpan StartTimeOfDay = TimeSpan.MinValue;
            public TimeSpan EndTimeOfDay = TimeSpan.MinValue;

            /// <summary>
            /// True when the window wraps past midnight, e.g. start 22:00 and end 02:00; equal
            /// start and end give false.
            /// </summary>
            public bool IsMidnightCrossed()
            {
                return EndTimeOfDay < StartTimeOfDay;
            }
        }

        internal class SubdayInfo
        {
            public SubdayType Type;

            /// <summary>
            /// Like MonthlyInfo, both variants exist from construction, and Type starts as
            /// SubdayType.Undefined.
            /// </summary>
            public SubdayOnceInfo Once = new SubdayOnceInfo();
            public SubdayRecurringInfo Recurring = new SubdayRecurringInfo();
        }
    }
}
