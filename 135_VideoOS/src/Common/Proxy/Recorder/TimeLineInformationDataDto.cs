using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed.

    internal class TimeLineInformationDataDto : ITimeLineInformationData
    {
        /// <summary>
        /// Each timeline block belongs to one device and one timeline Type.
        /// </summary>
        public Guid DeviceId { get; set; }

        public Guid Type { get; set; }

        public DateTime BeginTime { get; set; }

        /// <summary>
        /// BeginTime, Interval and Count together describe Count slots of length Interval, starting
        /// at BeginTime.
        /// </summary>
        public ITimeDuration Interval { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// Data is carried as one string, and this class does not parse it.
        /// </summary>
        public string Data { get; set; }
    }
}
