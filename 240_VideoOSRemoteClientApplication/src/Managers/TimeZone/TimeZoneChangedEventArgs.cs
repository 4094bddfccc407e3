#region

using System;

#endregion

namespace VideoOS.RemoteClient.Application.Managers.TimeZone
{
    /// <summary>
    /// Encapsulates data about a change that may have occurred to the selected time zone.
    /// </summary>
    public class TimeZoneChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Represents the initial time zone information before the change occurred. If no change occurred or the time zone has
        /// not been set, both OldTimeZone and NewTimeZone will be the same and represents the initial time zone information.
        /// </summary>
        public TimeZoneInfo OldTimeZone { get; private set; }

        /// <summary>
        /// Represents the final time zone the Remote Client will use when it determines the system time zone. If no
        /// change occurred or the time zone has not been set, both OldTimeZone and NewTimeZone will be the same and represents
        /// the initial time zone information.
        /// </summary>
        public TimeZoneInfo NewTimeZone { get; private set; }

        /// <summary>
        /// Both arguments are stored as given, with no null check.
        /// </summary>
        public TimeZoneChangedEventArgs(TimeZoneInfo oldTimeZone, TimeZoneInfo newTimeZone)
        {
            OldTimeZone = oldTimeZone;
            NewTimeZone = newTimeZone;
        }
    }
}
