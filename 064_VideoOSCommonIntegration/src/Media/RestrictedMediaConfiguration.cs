using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Time window of a media restriction; an open end is null.
    /// </summary>
    public class RestrictedMediaConfiguration
    {
        /// <summary>
        /// No check that the end falls after the start; null means the window is open-ended.
        /// </summary>
        public RestrictedMediaConfiguration(DateTime startTime, DateTime? endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTime StartTime { get; set; }

        public DateTime? EndTime { get; set; }
    }
}
