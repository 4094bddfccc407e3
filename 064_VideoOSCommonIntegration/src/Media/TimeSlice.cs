using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// This is a struct for containing a time interval.
    /// Use IsValid flag to see if this is a valid time slice.
    /// </summary>
    public struct TimeSlice
    {
        /// <summary>
        /// Beginning of the time slice.
        /// </summary>
        public DateTime BeginTimestamp;

        /// <summary>
        /// End of the time slice.
        /// </summary>
        public DateTime EndTimestamp;

        /// <summary>
        /// An invalid time slice.
        /// </summary>
        public static TimeSlice Invalid
        {
            // A fresh struct each call; its begin is after its end, so IsValid is false.
            get
            {
                // Using max value as begin and min value as end is designed to produce correct output
                // when combining two slices (take max of the max and take min of the min).
                return new TimeSlice(DateTime.MaxValue, DateTime.MinValue);
            }
        }

        /// <summary>
        /// Flag indicating that begin is smaller or equal to the end.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // A zero-length slice, begin equal to end, counts as valid.
                return BeginTimestamp <= EndTimestamp;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="beginTimestamp">Begin of time slice.</param>
        /// <param name="endTimestamp">End of time slice.</param>
        public TimeSlice(DateTime beginTimestamp, DateTime endTimestamp)
        {
            BeginTimestamp = beginTimestamp;
            EndTimestamp = endTimestamp;
        }

        /// <summary>
        /// Operator comparing two time slices for equality.
        /// </summary>
        /// <param name="left">Left argument in comparison.</param>
        /// <param name="right">Right argument in comparison.</param>
        /// <returns>True if time slices are exactly equal, false if they differ.</returns>
        public static bool operator ==(TimeSlice left, TimeSlice right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Operator comparing two time slices for equality.
        /// </summary>
        /// <param name="left">Left argument in comparison.</param>
        /// <param name="right">Right argument in comparison.</param>
        /// <returns>True if time slices differ, false if they are exactly equal.</returns>
        public static bool operator !=(TimeSlice left, TimeSlice right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Hash of the begin.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // Only the begin is hashed; slices equal under Equals share a begin, so the hash stays
            // consistent.
            return BeginTimestamp.GetHashCode();
        }

        /// <summary>
        /// Comparison for equality.
        /// </summary>
        /// <param name="other">The other time slice.</param>
        /// <returns>True if both begin and end of the two time slices are exactly equal.</returns>
        public bool Equals(TimeSlice other)
        {
            return BeginTimestamp == other.BeginTimestamp && EndTimestamp == other.EndTimestamp;
        }

        /// <summary>
        /// Comparison for equality.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>True if begin and end of both time slices are exactly equal.</returns>
        public override bool Equals(object obj)
        {
            return obj is TimeSlice && Equals((TimeSlice)obj);
        }
    }
}
