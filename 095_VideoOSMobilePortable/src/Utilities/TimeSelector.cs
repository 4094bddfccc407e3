using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;

using SeekType = VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackParamsHelper.SeekType;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Picks one recorded time from a list according to the seek mode. DateTime.MinValue means no
    /// match.
    /// </summary>
    public class TimeSelector
    {
        public static DateTime GetNearestTime(IEnumerable<DateTime> dateTimes, SeekType seekType, DateTime centralTime)
        {
            // A null or empty list returns MinValue for every seek mode.
            if (dateTimes == null || !dateTimes.Any())
            {
                return DateTime.MinValue;
            }

            switch (seekType)
            {
                // here we take the last element
                case SeekType.DatabaseEnd:
                    // Takes the last item in sequence order, not the latest time, so the input is
                    // expected to be sorted.
                    return dateTimes.Last();

                // here we search element, that is closest to the selected time
                case SeekType.Time:
                // here we search element, that is closest to the selected time or before it
                case SeekType.TimeOrBefore:
                // here we search element, that is closest before selected time
                case SeekType.TimeBefore:
                // here we search element, that is closest to the selected time or after it
                case SeekType.TimeOrAfter:
                // here we search element, that is closest after selected time
                case SeekType.TimeAfter:
                    break;

                default:
                    return dateTimes.First();
            }

            var result = DateTime.MinValue;
            // Each diff is centralTime minus item: positive means the item is before the seek
            // point, negative means it is after.
            var dateTimeAndDiffs = dateTimes.Select(dateTime => new DateTimeAndDiffs(dateTime, centralTime - dateTime)).ToArray();
            switch (seekType)
            {
                case SeekType.Time:
                    {
                        // here we search element, that is closest to the selected moment
                        var absDiffs = dateTimeAndDiffs.Select(dateTimeAndDiff => new DateTimeAndDiffs(dateTimeAndDiff.DateTime, TimeSpan.FromTicks(System.Math.Abs(dateTimeAndDiff.TimeSpan.Ticks)))).ToArray();
                        if (absDiffs.Length > 0)
                        {
                            // Ties go to whichever item MinBy yields. Equal distances before and
                            // after are not told apart.
                            result = absDiffs.MinBy(dateTimeAndDiff => dateTimeAndDiff, new DateTimeAndDiffsTimeSpanComparer()).DateTime;
                        }
                    }
                    break;

                case SeekType.TimeAfter:
                    //  here we search element, that is closest after selected time
                    result = SelectFirstNegative(dateTimeAndDiffs, dateTimeAndDiff => dateTimeAndDiff.TimeSpan.Ticks < 0);
                    break;

                case SeekType.TimeOrAfter:
                    //  here we search element, that is closest after selected time or at selected time
                    result = SelectFirstNegative(dateTimeAndDiffs, dateTimeAndDiff => dateTimeAndDiff.TimeSpan.Ticks <= 0);
                    break;

                case SeekType.TimeBefore:
                    //  here we search element, that is closest before selected time
                    result = SelectFirstPositive(dateTimeAndDiffs, dateTimeAndDiff => dateTimeAndDiff.TimeSpan.Ticks > 0);
                    break;

                case SeekType.TimeOrBefore:
                    //  here we search element, that is closest before selected time or at selected time
                    result = SelectFirstPositive(dateTimeAndDiffs, dateTimeAndDiff => dateTimeAndDiff.TimeSpan.Ticks >= 0);
                    break;

                default:
                    // Cannot be reached, because the first switch already returned for all other
                    // modes.
                    Logger.Instance.Log(LogContent.Error, $"{nameof(TimeSelector)}.{nameof(GetNearestTime)}", $"Invalid {nameof(seekType)}: {seekType}");
                    result = dateTimes.First();
                    break;
            }

            return result;
        }
        private static DateTime SelectFirstNegative(DateTimeAndDiffs[] differences, Func<DateTimeAndDiffs, bool> condition)
        {
            var result = DateTime.MinValue;

            var filteredDateTimeAndDiffs = differences.Select(dateTimeAndDiff => dateTimeAndDiff).Where(condition).ToArray();
            if (filteredDateTimeAndDiffs.Length > 0)
            {
                result = filteredDateTimeAndDiffs.MaxBy(dateTimeAndDiff => dateTimeAndDiff, new DateTimeAndDiffsTimeSpanComparer()).DateTime;
            }

            return result;
        }
        private static DateTime SelectFirstPositive(DateTimeAndDiffs[] differences, Func<DateTimeAndDiffs, bool> condition)
        {
            var result = DateTime.MinValue;

            var filteredDateTimeAndDiffs = differences.Select(dateTimeAndDiff => dateTimeAndDiff).Where(condition).ToArray();
            if (filteredDateTimeAndDiffs.Length > 0)
            {
                result = filteredDateTimeAndDiffs.MinBy(dateTimeAndDiff => dateTimeAndDiff, new DateTimeAndDiffsTimeSpanComparer()).DateTime;
            }

            return result;
        }
    }
}
