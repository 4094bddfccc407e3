using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Represents an interval between two time instances
    /// </summary>
    [DebuggerDisplay("{StartTime} - {EndTime}")]
    public struct TimeInterval : IEquatable<TimeInterval>
    {
        /// <summary>
        /// A time interval that consists only of <see cref="TimeSpan.Zero"/> at time <see cref="DateTime.MinValue"/> with DateTimeKind = UTC
        /// </summary>
        public static readonly TimeInterval Zero = new TimeInterval(DateTime.MinValue, TimeSpan.Zero);

        private readonly DateTime _startTime;
        private readonly TimeSpan _duration;

        /// <summary>
        /// Creates a new instance of the <see cref="TimeInterval"/> class.
        /// </summary>
        /// <param name="startTime">Start time</param>
        /// <param name="duration">Duration of the interval</param>
        public TimeInterval(DateTime startTime, TimeSpan duration)
        {
            _startTime = startTime;
            _duration = duration;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="TimeInterval"/> class.
        /// </summary>
        /// <param name="startTime">Start time</param>
        /// <param name="endTime">End time</param>
        public TimeInterval(DateTime startTime, DateTime endTime)
        {
            // Subtracting times of different kinds would give a duration with no meaning, so mixed
            // kinds are rejected here; the duration may still come out negative.
            if (startTime.Kind != endTime.Kind)
            {
                throw new ArgumentException("Both start and end time must have the same DateTime.Kind");
            }

            _startTime = startTime;
            _duration = endTime - startTime;
        }

        /// <summary>
        /// Gets the start time.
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
        /// Gets the end time.
        /// </summary>
        public DateTime EndTime
        {
            // End time is derived, not stored, so it carries the start time's Kind and equality
            // only compares start and duration.
            get { return _startTime + _duration; }
        }

        /// <summary>
        /// Gets the kind of the interval.
        /// </summary>
        public DateTimeKind Kind
        {
            get { return _startTime.Kind; }
        }

        /// <summary>
        /// Converts the time interval to UTC.
        /// </summary>
        /// <returns></returns>
        public TimeInterval ToUniversalTime()
        {
            // Only the start is converted; the duration stays as it is, so an interval crossing a
            // daylight-saving change keeps its length in elapsed time.
            return new TimeInterval(StartTime.ToUniversalTime(), Duration);
        }

        /// <summary>
        /// Converts the time interval to local time.
        /// </summary>
        /// <returns></returns>
        public TimeInterval ToLocalTime()
        {
            return new TimeInterval(StartTime.ToLocalTime(), Duration);
        }

        /// <summary>
        /// Determines whether the current interval overlaps with the provided one.
        /// </summary>
        /// <param name="interval">Interval to compare</param>
        /// <returns><see langword="true"/> if the interval overlaps with the provided one; <see langword="false"/> otherwise.</returns>
        public bool OverlapsWith(TimeInterval interval)
        {
            return OverlapsWith(interval.StartTime, interval.EndTime);
        }

        /// <summary>
        /// Determines whether the current interval overlaps with the provided one.
        /// </summary>
        /// <param name="startTime">Other interval's start time to compare</param>
        /// <param name="endTime">Other interval's end time to compare</param>
        /// <returns><see langword="true"/> if the intervals overlap; <see langword="false"/> otherwise.</returns>
        public bool OverlapsWith(DateTime startTime, DateTime endTime)
        {
            if (startTime.Kind != endTime.Kind)
            {
                throw new ArgumentException("Both start and end time must have the same DateTime.Kind");
            }
            // The test is half-open: intervals that only touch at an endpoint do not overlap. The
            // kind of the argument is not compared with this interval's kind.
            return startTime < EndTime && endTime > StartTime;
        }

        /// <summary>
        /// Determines whether the current interval overlaps with the provided interval.
        /// </summary>
        /// <param name="startTime">Other interval's start time to compare</param>
        /// <param name="timeSpan">Other interval's duration to compare</param>
        /// <returns><see langword="true"/> if the intervals overlap; <see langword="false"/> otherwise.</returns>
        public bool OverlapsWith(DateTime startTime, TimeSpan timeSpan)
        {
            return OverlapsWith(startTime, startTime.Add(timeSpan));
        }

        /// <summary>
        /// Compares two time intercals.
        /// </summary>
        /// <param name="first">The first time interval.</param>
        /// <param name="second">The second time interval.</param>
        public static bool operator !=(TimeInterval first, TimeInterval second)
        {
            return !first.Equals(second);
        }

        /// <summary>
        /// Compares two time intercals.
        /// </summary>
        /// <param name="first">The first time interval.</param>
        /// <param name="second">The second time interval.</param>
        public static bool operator ==(TimeInterval first, TimeInterval second)
        {
            return first.Equals(second);
        }

        /// <summary>
        /// Converts the time interval to it's string representation.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", StartTime, EndTime);
        }

        /// <summary>
        /// Determines whether the current object equals the provided one.
        /// </summary>
        /// <param name="other">Object to compare with</param>
        /// <returns>Whether the current object equals the provided one.</returns>
        public bool Equals(TimeInterval other)
        {
            // DateTime equality ignores Kind, so a UTC and a local interval with the same ticks
            // and duration count as equal.
            return StartTime == other.StartTime && Duration == other.Duration;
        }

        /// <summary>
        /// Determines whether the current object equals the provided one.
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>Whether the current object equals the provided one.</returns>
        public override bool Equals(object obj)
        {
            if (obj is TimeInterval)
            {
                var other = (TimeInterval)obj;
                return Equals(other);
            }
            return false;
        }

        /// <summary>
        /// Gets the object's hash code.
        /// </summary>
        /// <returns>An object's hash code.</returns>
        public override int GetHashCode()
        {
            // This hash is consistent with Equals, because both use only the start and the
            // duration.
            return StartTime.GetHashCode() ^ Duration.GetHashCode();
        }

        /// <summary>
        /// Minimizes a collection of <see cref="TimeInterval"/> by combining all the overlapping intervals.
        /// </summary>
        /// <param name="intervals">Time intervals to process</param>
        /// <returns>Minimized collection of intervals</returns>
        public static IEnumerable<TimeInterval> Minimize(IEnumerable<TimeInterval> intervals)
        {
            //we'll be creating unique intervals out of seemingly unique ones (combining them), using their .StartTime to sort them up
            var sortedIntervals = intervals.OrderBy(interval => interval.StartTime);

            // Start and end stay null until the first interval, so an empty input yields nothing
            // rather than a zero interval.
            var start = default(DateTime?);
            var end = default(DateTime?);

            foreach (var interval in sortedIntervals)
            {
                if (!start.HasValue)
                    start = interval.StartTime;

                if (!end.HasValue)
                    end = interval.EndTime;

                // A strict comparison means touching intervals are merged: 10:00-11:00 and
                // 11:00-12:00 become 10:00-12:00, because end equals the next start.
                if (end < interval.StartTime)
                {
                    //This is a good unique interval
                    yield return new TimeInterval(start.Value, end.Value);

                    // The closed run has been yielded; the current interval starts a new run.
                    start = interval.StartTime;
                    end = interval.EndTime;

                    continue;
                }

                // A contained interval can end before the running end, so end only ever grows;
                // 10:00-12:00 followed by 10:30-11:00 stays 10:00-12:00.
                if (end < interval.EndTime)
                    end = interval.EndTime;
            }

            // Both values are set together on the first element, so this only skips the
            // empty-input case.
            if (start != null && end != null)
                //Add last processed interval
                yield return new TimeInterval(start.Value, end.Value);
        }
    }
}
