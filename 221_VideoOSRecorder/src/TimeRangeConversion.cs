/*
 * Computes the free stretches that a set of occupied time ranges leaves within a period, using a
 * small mutable start and end pair. Occupied ranges are sorted by start and merged where they
 * overlap or touch, and the stretches between them are collected. Each stretch is then trimmed by
 * a time resolution on the sides bordering an occupied range, and stretches shorter than a minimum
 * are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Recorder
{
    internal sealed class TimeRange
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public TimeRange(DateTime start, DateTime end)
        {
            StartTime = start;
            EndTime = end;
        }

        /// <summary>
        /// Copy constructor. JoinOverlaps uses it so that widening a merged range never changes an
        /// input range.
        /// </summary>
        public TimeRange(TimeRange timeRange)
        {
            if (timeRange == null) throw new ArgumentNullException("timeRange");
            StartTime = timeRange.StartTime;
            EndTime = timeRange.EndTime;
        }

        public override string ToString()
        {
            return MakeTimeRangeString(StartTime, EndTime);
        }

        /// <summary>
        /// Formats both ends as invariant-culture yyyy/MM/dd HH:mm:ss.fff, joined by a spaced dash.
        /// </summary>
        internal static string MakeTimeRangeString(DateTime startTime, DateTime endTime)
        {
            return startTime.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) +
                              " - " +
                              endTime.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
    }

    internal static class TimeRangeConversion
    {
        /// <summary>
        /// Generates the gaps in the period between startTime and endTime which are not occupied by the <c>TimeRange</c>s given in the parameter.
        /// </summary>
        /// <param name="occupiedTimeRanges">Time ranges that are occupied.</param>
        /// <param name="startTime">Earliest time in the range that can be occupied.</param>
        /// <param name="endTime">Latest time in the range that can be occupied.</param>
        /// <param name="minTimeRange">Minimum gap length. Only time ranges giving a length at least this value is produced in the return value.</param>
        /// <param name="timeResolution">Gaps are shrunk by this amount at each side bordering an occupied range.</param>
        public static IEnumerable<TimeRange> FindGapsBetweenRanges(
            IEnumerable<TimeRange> occupiedTimeRanges, DateTime startTime, DateTime endTime, TimeSpan minTimeRange, TimeSpan timeResolution)
        {
            if (startTime >= endTime) throw new ArgumentException("Start time must be before end time");
            if (occupiedTimeRanges == null) throw new ArgumentNullException("occupiedTimeRanges");
            // Each range must have positive length and reach the period. A range ending exactly at
            // startTime or starting exactly at endTime is accepted.
            if (occupiedTimeRanges.Any(
                    r => r == null || r.EndTime <= r.StartTime || r.EndTime < startTime ||
                         endTime < r.StartTime)) throw new ArgumentException("Ranges contains invalid elements");
            // The minimum gap length must be at least three resolutions.
            if (minTimeRange < new TimeSpan(3 * timeResolution.Ticks))
                throw new ArgumentException("minimum time range < 3x time resolution");

            var gaps = new List<TimeRange>();

            IEnumerable<TimeRange> joinedRanges = new List<TimeRange>();
            if (occupiedTimeRanges.Count() > 0)
            {
                // Example in seconds: period 0 to 100, occupied [10,20], [15,30] and [50,60],
                // resolution 1, minimum 3. Merging gives [10,30] and [50,60], so the raw gaps are
                // [0,10], [30,50] and [60,100].
                var sortedRanges = occupiedTimeRanges.OrderBy(r => r.StartTime);
                joinedRanges = JoinOverlaps(sortedRanges);
                var current = startTime;
                foreach (var occupied in joinedRanges)
                {
                    if (current < occupied.StartTime)
                    {
                        gaps.Add(new TimeRange(current, occupied.StartTime));
                    }
                    current = occupied.EndTime;
                }
                // A merged range may run past endTime, which leaves no final gap.
                if (current < endTime)
                {
                    gaps.Add(new TimeRange(current, endTime));
                }
            }
            else
            {
                gaps.Add(new TimeRange(startTime, endTime));
            }

            // An outer gap edge is trimmed only when an occupied range touches that period
            // boundary; otherwise the gap keeps the boundary as it is.
            var drawAtStartEnabled = joinedRanges.Any(r => r.EndTime == startTime) == false;
            var drawAtEndEnabled = joinedRanges.Any(r => r.StartTime == endTime) == false;

            var resultList = new List<TimeRange>();
            foreach (var gap in gaps)
            {
                // In the example the gaps become [0,9], [31,49] and [61,100], all at least 3 long,
                // so all are kept.
                var freeStart = gap.StartTime == startTime && drawAtStartEnabled
                    ? gap.StartTime
                    : gap.StartTime.Add(timeResolution);
                var freeEnd = gap.EndTime == endTime && drawAtEndEnabled
                    ? gap.EndTime
                    : gap.EndTime.Subtract(timeResolution);

                if (freeEnd - freeStart >= minTimeRange) resultList.Add(new TimeRange(freeStart, freeEnd));
            }
            return resultList;
        }

        /// <summary>
        /// Expects ranges sorted by start. Overlapping or merely touching ranges merge, since only
        /// a strict gap starts a new range: [10,20] then [20,25] gives [10,25]. A range inside the
        /// current one changes nothing.
        /// </summary>
        private static IEnumerable<TimeRange> JoinOverlaps(IOrderedEnumerable<TimeRange> sortedRanges)
        {
            var helper = new List<TimeRange>();
            TimeRange ongoingRange = null;

            foreach (var range in sortedRanges)
            {
                if (ongoingRange == null)
                {
                    ongoingRange = new TimeRange(range);
                }
                else if (ongoingRange.EndTime < range.StartTime)
                {
                    helper.Add(ongoingRange);
                    ongoingRange = new TimeRange(range);
                }
                else if (ongoingRange.EndTime < range.EndTime)
                {
                    ongoingRange.EndTime = range.EndTime;
                }
            }
            if (ongoingRange != null)
            {
                helper.Add(ongoingRange);
                ongoingRange = null;
            }

            return helper;
        }
    }
}
