using System;

namespace VideoOS.UI.Common.WPF.TimelineLegacy.Control.Data
{
    /// <summary>
    /// Container for timelime span with text used in dropdown
    /// </summary>
    public class TimelineSpan
    {
        /// <summary>
        /// Creates a new instance of the <see cref="TimelineSpan"/> class
        /// </summary>
        /// <param name="timeSpan">The timespan to use when zooming the timeline</param>
        /// <param name="text">The text to show for the given timespan</param>
        public TimelineSpan(TimeSpan timeSpan, string text)
        {
            TimeSpan = timeSpan;
            Text = text;
        }

        /// <summary>
        /// The timespan to use when zooming the timeline
        /// </summary>
        public TimeSpan TimeSpan { get; set; }

        /// <summary>
        /// The text to show for the given timespan
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Overridden Equals method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var other = obj as TimelineSpan;
            // Only TimeSpan is compared, by ticks, and Text is ignored, so a 60-minute span equals
            // a 1-hour span whatever their labels.
            return other != null && TimeSpan.Equals(other.TimeSpan);
        }

        /// <summary>
        /// Overridden GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Matches Equals on TimeSpan alone. Because the property is settable, changing it
            // while the instance is in a hashed collection breaks lookups.
            return TimeSpan.GetHashCode();
        }
    }
}
