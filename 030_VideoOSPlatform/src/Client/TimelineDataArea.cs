/*
 * Holds one span of time on a timeline with an optional identifier; the interval can be replaced
 * later, while the identifier is fixed once constructed.
 */
using System;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Client
{
	/// <summary>
	/// TimelineDataArea
	/// </summary>
    public class TimelineDataArea
	{
        public TimelineDataArea()
        {
            Interval = new TimeInterval(DateTime.UtcNow, DateTime.UtcNow);
        }

        /// <param name="interval"></param>
        public TimelineDataArea(TimeInterval interval) : this()
        {
            Interval = interval;
        }

        /// <param name="id"></param>
        /// <param name="interval"></param>
        public TimelineDataArea(object id, TimeInterval interval)
        {
            // Id stays null unless this constructor is used.
            Id = id;
            Interval = interval;
        }

        public object Id { get; private set; }

        public TimeInterval Interval { get; set; }


    }
}
