/*
 * Defines a fixed set of search time-range options, each a single static instance with a number,
 * localized display text and a relative flag. ToTimeScope turns an option into a UTC begin and
 * end, calling GetUtcToday for day-aligned ranges. Parse maps a stored number back to an option.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    // Filter time parameters to reduce overload of the request's parameters to search service
    internal sealed class ScopeDuration
    {
        // by default 2 hours scope
        public static ScopeDuration DefaultScopeDuration => TwoHours;

        public static ScopeDuration TwoHours { get; } = new ScopeDuration(0, Strings.ScopeDuration2Hours, true); // by default 2 hours scope

        public static ScopeDuration SixHours { get; } = new ScopeDuration(1, Strings.ScopeDuration6Hours, true);

        public static ScopeDuration TwelveHours { get; } = new ScopeDuration(2, Strings.ScopeDuration12Hours, true);

        public static ScopeDuration TwentyFourHours { get; } =
            new ScopeDuration(3, Strings.ScopeDuration24Hours, true);

        public static ScopeDuration Yesterday { get; } = new ScopeDuration(4, Strings.ScopeDurationYesterday, true);

        public static ScopeDuration LastSevenDays { get; } =
            new ScopeDuration(5, Strings.ScopeDurationLast7Days, true);

        public static ScopeDuration Custom { get; } = new ScopeDuration(6, Strings.ScopeDurationCustomInterval);

        public int ScopeType { get; }

        public string ScopeDisplayText { get; }

        public bool IsRelative { get; }

        /// <summary>
        /// Private, so the seven static instances are the only ones and ToTimeScope can compare
        /// them by reference.
        /// </summary>
        private ScopeDuration(int scopeType, string scopeDisplayText, bool isRelative = false)
        {
            ScopeType = scopeType;
            ScopeDisplayText = scopeDisplayText;
            IsRelative = isRelative;
        }

        /// <summary>
        /// Must stay after the option properties: static initializers run in textual order, so
        /// placing it earlier would fill the list with nulls.
        /// </summary>
        public static List<ScopeDuration> AllDurations { get; } = new List<ScopeDuration>
        {
            TwoHours,
            SixHours,
            TwelveHours,
            TwentyFourHours,
            Yesterday,
            LastSevenDays,
            Custom
        };

        public ViewModels.Data.ITimeScope ToTimeScope(TimeZoneInfo timeZone)
        {
            var scopeEnd = DateTime.UtcNow;

            // Adjust to beginning of the minute (increase by minute)
            if (scopeEnd.Second != 0)
                scopeEnd = scopeEnd.Add(TimeSpan.FromSeconds(60 - scopeEnd.Second));
            // Removes the sub-second fraction: 10:15:42.350 becomes 10:16:00.350 above, then
            // 10:16:00.000; a time already at :00 seconds is truncated instead.
            scopeEnd = scopeEnd.AddTicks(-(scopeEnd.Ticks % (TimeSpan.TicksPerMillisecond * 1000)));

            var scopeEndUtc = scopeEnd;
            // Two hours is the fallback, so both TwoHours and Custom land here.
            var scopeBeginUtc = scopeEnd.AddHours(-2);
            if (Equals(this, SixHours))
                scopeBeginUtc = scopeEnd.AddHours(-6);
            else if (Equals(this, TwelveHours))
                scopeBeginUtc = scopeEnd.AddHours(-12);
            else if (Equals(this, TwentyFourHours))
                scopeBeginUtc = scopeEnd.AddHours(-24);
            else if (Equals(this, Yesterday))
            {
                // Yesterday spans the previous local midnight to today's local midnight and
                // ignores the rounded current time.
                scopeEndUtc = GetUtcToday(timeZone);
                scopeBeginUtc = GetUtcToday(timeZone, -1);
            }
            else if (Equals(this, LastSevenDays))
                scopeBeginUtc = GetUtcToday(timeZone, -7);

            return new ViewModels.Data.TimeScope(scopeBeginUtc, scopeEndUtc);
        }

        /// <summary>
        /// A null timeZone means UTC midnight. Example: in UTC+2, 23:30 UTC on day D is local 01:30
        /// on D+1, so local midnight of D+1 is returned as 22:00 UTC on D.
        /// </summary>
        internal static DateTime GetUtcToday(TimeZoneInfo timeZone, int daysToOffset = 0)
        {
            var localTimeNow = timeZone != null
                ? TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZone)
                : DateTime.UtcNow;
            // Unspecified kind makes ConvertTimeToUtc read the value as a time in timeZone.
            var localTimeToday = new DateTime(localTimeNow.Year, localTimeNow.Month,
                localTimeNow.Day, 0, 0, 0, DateTimeKind.Unspecified);
            localTimeToday = localTimeToday.AddDays(daysToOffset);
            return timeZone != null
                ? TimeZoneInfo.ConvertTimeToUtc(localTimeToday, timeZone)
                : DateTime.SpecifyKind(localTimeToday, DateTimeKind.Utc);
        }

        /// <summary>
        /// Parse(3) gives TwentyFourHours; an unknown number such as 42 gives Custom.
        /// </summary>
        public static ScopeDuration Parse(int scopeType)
        {
            var duration = AllDurations.FirstOrDefault(s => s.ScopeType == scopeType);
            return duration ?? Custom;
        }
    }
}
