/*
 * Data holder for ITimeLineInformationData; Interval and Data start null until assigned.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class TimeLineInformationData : ITimeLineInformationData
    {
        public Guid DeviceId { get; set; }
        public Guid Type { get; set; }
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// Interval is typed as the ITimeDuration interface, so any implementation fits.
        /// </summary>
        public ITimeDuration Interval { get; set; } = null!;
        public int Count { get; set; }
        public string Data { get; set; } = null!;
    }
}
