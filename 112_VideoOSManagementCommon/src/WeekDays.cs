/*
 * Day flags with one bit per day, from Monday 1 up to Sunday 64, that can be combined.
 */
using System;

namespace VideoOS.Management.Common
{
    [Flags]
    public enum WeekDays
    {
        Monday = 1 << 0,

        Tuesday = 1 << 1,

        Wednesday = 1 << 2,

        Thursday = 1 << 3,

        Friday = 1 << 4,

        Saturday = 1 << 5,

        Sunday = 1 << 6,

        WeekDays = Monday | Tuesday | Wednesday | Thursday | Friday,

        WeekEnds = Saturday | Sunday,

        /// <summary>
        /// EveryDay is 31 plus 96, which is 127, with all seven bits set.
        /// </summary>
        EveryDay = WeekDays | WeekEnds
    }
}
