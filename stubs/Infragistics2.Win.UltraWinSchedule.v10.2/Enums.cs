// Stand-in for Infragistics UltraWinSchedule: the enumerations of recurrences and views.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public enum RecurrencePatternFrequency
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    /// <summary>
    /// A fixed day of the month, or one calculated from the week days and their occurrence.
    /// </summary>
    public enum RecurrencePatternType
    {
        ExplicitDayOfMonth,
        CalculatedDayOfMonth
    }

    /// <summary>
    /// Bit n stands for DayOfWeek n: Sunday is 1, Saturday 64.
    /// </summary>
    [Flags]
    public enum RecurrencePatternDaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        Weekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        Weekend = Saturday | Sunday,
        All = Weekdays | Weekend
    }

    public enum RecurrencePatternOccurrenceOfDayInMonth
    {
        None,
        First,
        Second,
        Third,
        Fourth,
        Last
    }

    public enum RecurrenceRangeLimit
    {
        NoEndDate,
        EndAfter,
        EndByDate
    }

    public enum ViewStyle
    {
        Default,
        Office2007,
        Office2003
    }

    public enum TimeDisplayStyleEnum
    {
        None,
        Time,
        /// <summary>The time in a corner of the appointment (the time profile views' designers).</summary>
        TimeInCorner
    }

    public enum TimeSlotInterval
    {
        FifteenMinutes = 15,
        ThirtyMinutes = 30,
        SixtyMinutes = 60
    }
}
