using System;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// The span of recorded time that a playback keeps to (the request's TimeRangeBegin and TimeRangeEnd).
    /// </summary>
    public class TimeRange
    {
        public DateTime Begin { get; set; }

        public DateTime End { get; set; }
    }
}
