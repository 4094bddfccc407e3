using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// WeekDays represents the possible combinations of days in a week.
    /// </summary>
    /// <remarks>
    /// As an example, WeekDays.EveryDay = WeekDays.Monday | WeekDays.Tuesday | WeekDays.Wednesday | WeekDays.Thursday | 
    /// WeekDays.Friday | WeekDays.Saturday | WeekDays.Sunday.
    /// </remarks>
    [Flags]
    public enum WeekDays
    {
        /// <summary>
        /// Include Monday
        /// </summary>
        Monday = 1,
        /// <summary>
        /// Include Tuesday
        /// </summary>
        Tuesday = 2,
        /// <summary>
        /// Include Wednesday
        /// </summary>
        Wednesday = 4,
        /// <summary>
        /// Include Thursday
        /// </summary>
        Thursday = 8,
        /// <summary>
        /// Include Friday
        /// </summary>
        Friday = 16,
        /// <summary>
        /// Include Saturday
        /// </summary>
        Saturday = 32,
        /// <summary>
        /// Include Sunday
        /// </summary>
        Sunday = 64,
        /// <summary>
        /// Monday Through Friday - combination of Monday | Tuesday | Wednesday | Thursday | Friday
        /// </summary>
        WeekDays = Monday | Tuesday | Wednesday | Thursday | Friday,
        /// <summary>
        /// Saturday and Sunday
        /// </summary>
        WeekEnds = Saturday | Sunday,
        /// <summary>
        /// All days Monday through Sunday
        /// </summary>
        EveryDay = Monday | Tuesday | Wednesday | Thursday | Friday | Saturday | Sunday
    }
}
