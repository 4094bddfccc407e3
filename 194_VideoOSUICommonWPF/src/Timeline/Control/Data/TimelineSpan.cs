/*
 * Pairs a TimeSpan with its display text. Equality and the hash code use only the TimeSpan, so two
 * spans with equal duration but different text compare equal and collide as dictionary keys.
 */
using System;

namespace VideoOS.UI.Common.WPF.Timeline.Control.Data
{
    public class TimelineSpan
    {
        #region public properties

        /// <summary>
        /// Timelinespan text e.g. "30s","6h", "1w"
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Associated span as Timespan
        /// </summary>
        public TimeSpan TimeSpan { get; set; }

        #endregion public properties

        #region public methods

        public TimelineSpan(TimeSpan timeSpan, string text)
        {
            TimeSpan = timeSpan;
            Text = text;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimelineSpan;
            // A null argument, or one that is not a TimelineSpan, gives null from the as cast and
            // so returns false.
            return other != null && TimeSpan.Equals(other.TimeSpan);
        }

        public override int GetHashCode()
        {
            return TimeSpan.GetHashCode();
        }
        #endregion public methods
    }
}
