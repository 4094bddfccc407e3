/*
 * A TimeInterval stores a begin time plus a length. The end, middle and radius are derived from
 * those two, so setting EndTime or Radius rewrites TimeSpan, and moving BeginTime shifts the end
 * with it. Intersection tests are exclusive at both ends by default, so touching intervals do not
 * overlap. Ordering is by begin time, then length, which is the order that the C5 sorted
 * collections and the fast search in TimeIntervalExtension rely on. Substract cuts one interval,
 * or a sorted list of intervals, out of this one.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    /// <summary>
    /// Represents a time interval.
    /// </summary>
    public class TimeInterval : IComparable<TimeInterval>
    {
        public static readonly TimeInterval Empty = new TimeInterval(DateTime.MinValue, TimeSpan.MinValue);

        public TimeInterval()
        {
        }

        public TimeInterval(DateTime beginTime, TimeSpan timeSpan)
        {
            if (beginTime.Year == 9999)
                System.Diagnostics.Debugger.Break();
            BeginTime = beginTime;
            TimeSpan = timeSpan;
        }

        public TimeInterval(DateTime beginTime, TimeSpan timeSpan, TimeSpan offset)
        {
            if (beginTime.Year == 9999)
                System.Diagnostics.Debugger.Break();
            // The offset shifts only the begin time; the length is kept, so the end moves by the
            // same offset.
            BeginTime = beginTime.Add(offset);
            TimeSpan = timeSpan;
        }

        public TimeInterval(DateTime beginTime, DateTime endTime)
        {
            if (beginTime.Year == 9999)
                System.Diagnostics.Debugger.Break();
            BeginTime = beginTime;
            // BeginTime is assigned first because the EndTime setter computes TimeSpan from the
            // current BeginTime.
            EndTime = endTime;
        }

        public TimeInterval(TimeInterval other) : this(other.BeginTime, other.TimeSpan)
        {
        }

        /// <summary>
        /// Double arguments here and in the constructors below are milliseconds.
        /// </summary>
        public TimeInterval(DateTime beginTime, double timeSpan) : this(beginTime, TimeSpan.FromMilliseconds(timeSpan))
        {
        }

        public TimeInterval(DateTime beginTime, double timeSpan, double offset) : this(beginTime, TimeSpan.FromMilliseconds(timeSpan), TimeSpan.FromMilliseconds(offset))
        {
        }

        public TimeInterval(DateTime beginTime, TimeSpan timeSpan, double offset) : this(beginTime, timeSpan, TimeSpan.FromMilliseconds(offset))
        { 
        }

        /// <summary>
        /// Tick arguments become DateTime values of UTC kind.
        /// </summary>
        public TimeInterval(Int64 beginTimeTicks, double timeSpanMs)
            : this(new DateTime(beginTimeTicks, DateTimeKind.Utc), TimeSpan.FromMilliseconds(timeSpanMs))
        {
        }

        public TimeInterval(Int64 beginTimeTicks, Int64 endTimeTicks)
            : this(new DateTime(beginTimeTicks, DateTimeKind.Utc), new DateTime(endTimeTicks, DateTimeKind.Utc))
        {
        }

        public DateTime BeginTime { get; set; }

        public DateTime MiddleTime
        {
            get
            {
                // Example: a begin of 10:00 with a 10-minute span gives 10:05.
                return BeginTime.AddMilliseconds(TimeSpan.TotalMilliseconds / 2);
            }
        }

        public DateTime EndTime
        {
            get
            {
                // An open-ended interval (TimeSpan.MaxValue, as GetAllIntersecting sets for an
                // item running at now) reports DateTime.MaxValue instead of adding, which would
                // throw as out of range.
                if (TimeSpan == TimeSpan.MaxValue)
                    return DateTime.MaxValue;
                else
                    return BeginTime.Add(TimeSpan);
            }
            set
            {
                TimeSpan = value - BeginTime;
            }
        }

        public TimeSpan Radius
        {
            get
            {
                return TimeSpan.FromTicks(TimeSpan.Ticks / 2);
            }
            set
            {
                // The middle must be read before BeginTime changes, since MiddleTime depends on
                // it. Example: 0 to 10 s with Radius set to 2 s becomes 3 to 7 s.
                DateTime middlePoint = MiddleTime;
                BeginTime = middlePoint - value;
                EndTime = middlePoint + value;
            }
        }

        public TimeSpan TimeSpan { get; set; }

        /// <summary>
        /// Substracts the specified other interval to the remaining intervals (can be multiple)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public IEnumerable<TimeInterval> Substract(TimeInterval other)
        {
            // Example: 10–20 minus 12–15 yields 10–12 and 15–20; minus 5–25 yields nothing; minus
            // a non-overlapping interval yields this very instance, not a copy.
            if (!IntersectsWith(other))
            {
                yield return this;
                yield break;
            }
            if (other.EndTime <= BeginTime)
                yield break;

            if (BeginTime < other.BeginTime)
                yield return new TimeInterval { BeginTime = BeginTime, EndTime = other.BeginTime };
            if (other.EndTime < EndTime)
                yield return new TimeInterval { BeginTime = other.EndTime, EndTime = EndTime };

            yield break;
        }

        public IEnumerable<TimeInterval> Substract(IEnumerable<TimeInterval> intervalList)
        {
            // currentBegin is a cursor over the part of this interval not yet covered; each list
            // interval either pushes it forward or closes a gap before it. Example: 0–10 minus 2–4
            // and 6–8 yields 0–2, 4–6 and 8–10.
            DateTime currentBegin = BeginTime;
            // Assume that intervalList is sorted
            foreach (var interval in intervalList)
            {
                if (IntersectsWith(interval))
                {
                    // An interval that starts before the cursor only moves the cursor to its own
                    // end, clamped to this EndTime, and never moves it back.
                    if (interval.BeginTime < currentBegin)
                        currentBegin = interval.EndTime < currentBegin ? currentBegin : (EndTime < interval.EndTime ? EndTime : interval.EndTime);
                    else 
                    {
                        if (interval.BeginTime >= EndTime)
                            break;
                        if (interval.BeginTime > currentBegin)
                            yield return new TimeInterval() { BeginTime = currentBegin, EndTime = interval.BeginTime };
                        currentBegin = interval.EndTime;
                    }
                }
                if (currentBegin >= EndTime)
                    break;
            }
            // Emits the tail left after the last covering interval, or the whole interval when
            // nothing overlapped.
            if (currentBegin < EndTime)
                yield return new TimeInterval() { BeginTime = currentBegin, EndTime = EndTime };
        }

        /// <summary>
        /// Gets a <see cref="TimeInterval"/> which are the items intersecting with other == overlaps between this and other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public TimeInterval IntersectWith(TimeInterval other)
        {
            // The result starts at the later begin and ends at the earlier end, but never before
            // its own start, so a disjoint interval yields zero length; both times are rebuilt as
            // UTC.
            return this.IntersectWith(other, t => new TimeInterval(t));
        }

        public bool IntersectsWith(DateTime beginTime, DateTime endTime)
        {
            return IntersectsWith(beginTime, endTime, false, false);
        }

        public bool IntersectsWith(DateTime beginTime, DateTime endTime, bool beginInclusive, bool endInclusive)
        {
            // With both flags false, 0–10 and 10–20 do not intersect; setting the matching
            // inclusive flag makes the touching endpoint count.
            return (beginInclusive ? beginTime <= EndTime : beginTime < EndTime) && (endInclusive ? endTime >= BeginTime : endTime > BeginTime);
        }

        public bool IntersectsWith(TimeInterval interval)
        {
            return IntersectsWith(interval.BeginTime, interval.EndTime);
        }

        public bool IntersectsWith(DateTime beginTime, TimeSpan timeSpan)
        {
            return IntersectsWith(beginTime, beginTime.Add(timeSpan));
        }

        #region Implementation of IComparable

        public int CompareTo(TimeInterval other)
        {
            // Begin time is compared first, then length, so a shorter interval sorts before a
            // longer one starting at the same time.
            int cmpResult = BeginTime.CompareTo(other.BeginTime);

            if (cmpResult == 0)
            {
                cmpResult = TimeSpan.CompareTo(other.TimeSpan);
            }

            return cmpResult;
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj is TimeInterval)
            {
                var lobj = obj as TimeInterval;
                return (BeginTime.Equals(lobj.BeginTime)) && (EndTime.Equals(lobj.EndTime));
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashing on BeginTime alone still agrees with Equals, since equal intervals share
            // their begin.
            return BeginTime.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("({0} - {1})", BeginTime, EndTime);
        }

        public void ToUniversalTime()
        {
            // Only BeginTime is converted; the stored length carries the end along with it.
            BeginTime = BeginTime.ToUniversalTime();
        }

        public void ToLocalTime()
        {
            BeginTime = BeginTime.ToLocalTime();
        }
    }
}
