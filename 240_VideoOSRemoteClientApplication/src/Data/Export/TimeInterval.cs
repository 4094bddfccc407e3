using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// Represents a time interval.
    /// </summary>
    [DebuggerDisplay("{StartTime} - {EndTime}")]
    public struct TimeInterval : IEquatable<TimeInterval>
    {
        /// <summary>
        /// Represents an empty interval - StartTime and Duration are both zero.
        /// </summary>
        public static readonly TimeInterval Zero = new TimeInterval(DateTime.MinValue, TimeSpan.Zero);

        /// <summary>
        /// Only the start and the duration are stored. The end is always derived from them, so a
        /// negative duration gives an end that lies before the start.
        /// </summary>
        private readonly DateTime _startTime;
        private readonly TimeSpan _duration;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeInterval"/> structure.
        /// </summary>
        /// <param name="startTime">The start time of the interval.</param>
        /// <param name="duration">The duration of the interval.</param>
        public TimeInterval(DateTime startTime, TimeSpan duration)
        {
            // No check is made on either value, so a duration that takes the end past
            // DateTime.MaxValue surfaces only later, when EndTime throws.
            _startTime = startTime;
            _duration = duration;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeInterval"/> structure.
        /// </summary>
        /// <param name="startTime">The start time of the interval.</param>
        /// <param name="endTime">The end time of the interval.</param>
        public TimeInterval(DateTime startTime, DateTime endTime)
            : this(startTime, endTime - startTime)
        {
        }

        /// <summary>
        /// Gets the starting time of the interval.
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
        }

        /// <summary>
        /// Gets the duration of the interval.
        /// </summary>
        public TimeSpan Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// Gets the ending time of the interval.
        /// </summary>
        public DateTime EndTime
        {
            // For example, a start of 10:00 and a duration of 90 minutes gives an end of 11:30.
            // The result keeps the start's Kind.
            get { return _startTime + _duration; }
        }

        /// <summary>
        /// Gets a value indicating whether the time represented by the current instance is based on local time,
        /// Coordinated Universal Time (UTC), or neither.
        /// </summary>
        /// <value>One value from the <see cref="DateTimeKind"/> enumeration.</value>
        public DateTimeKind Kind
        {
            // Only the start carries a Kind. The end inherits it through the DateTime addition.
            get { return _startTime.Kind; }
        }

        /// <summary>
        /// Converts a time interval in local time to a time interval in universal time.
        /// </summary>
        /// <returns>A <see cref="TimeInterval"/> in the universal time corresponding to the current local
        /// time interval.</returns>
        public TimeInterval ToUniversalTime()
        {
            // Only the start is converted and the duration is kept. An interval that crosses a
            // daylight-saving change therefore keeps its real length, not its wall-clock span.
            return new TimeInterval(this.StartTime.ToUniversalTime(), Duration);
        }
        /// <summary>
        /// Converts a time interval in coordinated universal time to a time interval in local time.
        /// </summary>
        /// <returns>A <see cref="TimeInterval"/> in the local time corresponding to the current
        /// coordinated universal time interval.</returns>
        public TimeInterval ToLocalTime()
        {
            return new TimeInterval(this.StartTime.ToLocalTime(), this.Duration);
        }


        /// <summary>
        /// Converts the time interval from one time zone to another time zone.
        /// </summary>
        /// <param name="destinationTimeZone">The time zone to convert the time interval to.</param>
        /// <returns>The time interval in the new time zone.</returns>
        public TimeInterval Convert(TimeZoneInfo destinationTimeZone)
        {
            // The duration is kept as it is, for the same reason as in ToUniversalTime.
            // ConvertTime reads the start's Kind to decide which zone the start is in.
            return new TimeInterval(TimeZoneInfo.ConvertTime(this.StartTime, destinationTimeZone), this.Duration);
        }

        /// <summary>
        /// Indicates whether this instance and a specified other object are equal.
        /// </summary>
        /// <param name="other">The other object to compare to.</param>
        /// <returns>True if the two instances are equal; Otherwise false.</returns>
        public bool Equals(TimeInterval other)
        {
            // DateTime equality compares ticks only and ignores Kind. The same instant stored as
            // Local and as Utc with matching ticks therefore compares equal here.
            return StartTime == other.StartTime && Duration == other.Duration;
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>True if obj and this instance are the same type and represent the same value; Otherwise false.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is TimeInterval)
            {
                TimeInterval other = (TimeInterval)obj;
                return this.Equals(other);
            }

            return false;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Two intervals that are equal under Equals have equal ticks and durations, so they
            // also hash alike. The XOR is only a combiner, and collisions are allowed.
            return unchecked (StartTime.GetHashCode() ^ Duration.GetHashCode());
        }

        /// <summary>
        /// Returns a value indicating whether the passed time interval overlaps the current time interval.
        /// </summary>
        /// <param name="interval">The time interval to check with.</param>
        /// <returns>True if the time interal overlaps the current time interval; Otherwise false.</returns>
        public bool OverlapsWith(TimeInterval interval)
        {
            // Both ends are exclusive, so intervals that only touch do not overlap. For example,
            // 10:00-11:00 and 11:00-12:00 give false. Zero-length intervals can still count as
            // overlapping under this test.
            return !(interval.StartTime >= this.EndTime || interval.EndTime <= this.StartTime);
        }

        /// <summary>
        /// Indicates whether one instance intersects with another instance.
        /// </summary>
        /// <param name="beginTime">The begin time of the time interval to compare to.</param>
        /// <param name="endTime">The end time of the time interval to compare to.</param>
        /// <returns>True if the two instances are intersected; Otherwise false.</returns>
        public bool IntersectsWith(DateTime beginTime, DateTime endTime)
        {
            // This uses the same exclusive-end rule as OverlapsWith. It gives the same answer as
            // OverlapsWith for any pair whose durations are not negative.
            bool result = beginTime < EndTime && endTime > StartTime;
            return result;
        }

        /// <summary>
        /// Indicates whether one instance intersects with another instance.
        /// </summary>
        /// <param name="interval">The time interval to compare to.</param>
        /// <returns>True if the two instances are intersected; Otherwise false.</returns>
        public bool IntersectsWith(TimeInterval interval)
        {
            return IntersectsWith(interval.StartTime, interval.EndTime);
        }

        /// <summary>
        /// Indicates whether one instance intersects with another instance.
        /// </summary>
        /// <param name="beginTime">The time interval to compare to.</param>
        /// <param name="timeSpan">The time interval to compare to.</param>
        /// <returns>True if the two instances are intersected; Otherwise false.</returns>
        public bool IntersectsWith(DateTime beginTime, TimeSpan timeSpan)
        {
            return IntersectsWith(beginTime, beginTime.Add(timeSpan));
        }

        /// <summary>
        /// Returns a value indicating whether two instances of <see cref="TimeInterval"/> are unequal.
        /// </summary>
        /// <param name="first">First instance compared.</param>
        /// <param name="second">Second instance compared.</param>
        /// <returns>True if the two instances are unequal; Otherwise false.</returns>
        public static bool operator !=(TimeInterval first, TimeInterval second)
        {
            return !first.Equals(second);
        }

        /// <summary>
        /// Returns a value indicating whether two instances of <see cref="TimeInterval"/> are equal.
        /// </summary>
        /// <param name="first">First instance compared.</param>
        /// <param name="second">Second instance compared.</param>
        /// <returns>True if the two instances are equal; Otherwise false.</returns>
        public static bool operator ==(TimeInterval first, TimeInterval second)
        {
            return first.Equals(second);
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current object.
        /// </summary>
        /// <returns>A <see cref="String"/> that represents the current object.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the text independent of the user's locale settings.
            return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", this.StartTime, this.EndTime);
        }
    }
}
